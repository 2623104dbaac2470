using System;
using System.Data;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.glLib
{
	/// <summary>GL settings, loaded at start.</summary>
	public static class GLSetting
	{
		public static string GLPostingMethod = "";
	}

	/// <summary>Keeps the GL period balances (GLChartSum) in step with posted lines.</summary>
	public static class GLSqlUtil
	{
		public static string errMsg = "";

		/// <summary>
		/// Adds amount to the branch / GL code / period row of ds's GLChartSum table: the row held
		/// there, else the stored one (appended from the database), else a new row.
		/// </summary>
		public static bool UpdateGLSumTb(string branch, string glCode, DateTime date, ref DataSet ds, double amount)
		{
			try
			{
				string filter = "branch = '" + branch.Replace("'", "''") + "' and gl_code = '" + glCode.Replace("'", "''") +
					"' and year = " + date.Year + " and period = " + date.Month;
				DataTable sum = ds.Tables["GLChartSum"];
				DataRow[] rows = sum.Select(filter);
				if (rows.Length == 0)
				{
					if (!sqlFinance.OpenTableAppend("GLChartSum", "select * from GLChartSum where branch = @p0 and gl_code = @p1 and year = @p2 and period = @p3",
						ref ds, branch, glCode, date.Year, date.Month))
					{
						errMsg = sqlFinance.GetErrorMsg;
						return false;
					}
					rows = sum.Select(filter);
				}
				DataRow row = rows.Length > 0 ? rows[0] : null;
				if (row == null)
				{
					row = sum.NewRow();
					row["branch"] = branch;
					row["gl_code"] = glCode;
					row["year"] = date.Year;
					row["period"] = date.Month;
					row["amount"] = 0.0;
					sum.Rows.Add(row);
				}
				row["amount"] = Convert.ToDouble(row["amount"]) + amount;
				return true;
			}
			catch (Exception ex)
			{
				errMsg = "UpdateGLSumTb\n" + ex.Message;
				return false;
			}
		}
	}
}
