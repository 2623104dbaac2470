using System;
using System.Data;

namespace ra.ce.common
{
	/// <summary>DataTable helpers; a failure leaves its reason in errMsg.</summary>
	public static class DataUtil
	{
		public static string errMsg = "";

		/// <summary>row = the first row that filter selects, or null; false only on error.</summary>
		public static bool FindRec(ref DataRow row, DataTable table, string filter)
		{
			row = null;
			try
			{
				if (table == null) { errMsg = "FindRec: table not loaded."; return false; }
				DataRow[] rows = table.Select(filter);
				if (rows.Length > 0) row = rows[0];
				return true;
			}
			catch (Exception ex) { errMsg = "FindRec\n" + ex.Message; return false; }
		}

		/// <summary>Like FindRec on ds.Tables[table], but true only when a row is found.</summary>
		public static bool FindRec(ref DataRow row, DataSet ds, string table, string filter)
		{
			return FindRec(ref row, ds.Tables[table], filter) && row != null;
		}

		/// <summary>The largest value of column plus one (1 for an empty table).</summary>
		public static int GetMaxLineNo(DataTable table, string column)
		{
			int max = 0;
			foreach (DataRow r in table.Rows)
				if (r.RowState != DataRowState.Deleted) max = Math.Max(max, ConvertUtil.ConvertObjToInt(r[column]));
			return max + 1;
		}

		public static double myDbl(string s) { return ConvertUtil.ConvertStrToDouble(s); }
		public static double myDoubleObj(object o) { return ConvertUtil.ConvertObjToDouble(o); }
		public static int myInt(object o) { return ConvertUtil.ConvertObjToInt(o); }
	}

	/// <summary>Month helpers.</summary>
	public static class CommonUtil
	{
		public static DateTime GetFirstDay(DateTime d) { return new DateTime(d.Year, d.Month, 1); }
		public static DateTime GetLastDay(DateTime d) { return GetFirstDay(d).AddMonths(1).AddDays(-1); }
	}

	/// <summary>Month names.</summary>
	public static class DateTimeUtil
	{
		/// <summary>"1".."12" to the month's name; "" for anything else.</summary>
		public static string GetMonth(string monthNo)
		{
			int m = ConvertUtil.ConvertStrToInt(monthNo);
			return m >= 1 && m <= 12 ? new DateTime(2000, m, 1).ToString("MMMM") : "";
		}
	}

	/// <summary>Captions of the mode label.</summary>
	public static class StdLblMode
	{
		public const string New = "New";
		public const string Edit = "Edit";
		public const string Posted = "Posted";
		public const string Mode = "Mode";
	}
}
