using System;
using System.Data;
using Npgsql;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;
using ra.ce.fin.finMasterLib;

namespace ra.ce.fin.finLib
{
	/// <summary>Source codes, document numbering, periods and vendor figures; failures set sErrMsg.</summary>
	public static class SqlUtil
	{
		public static string sErrMsg = "";

		private static DataRow SourceRow(string source)
		{
			DataTable src = MasterAdapter.ds.Tables[MasterTBName.Source];
			if (src != null)
			{
				DataRow[] rows = src.Select("code = '" + (source ?? "").Replace("'", "''") + "'");
				if (rows.Length > 0) return rows[0];
			}
			DataSet ds = new DataSet();
			NpgsqlCommand cmd = sqlFinance.Db.Command("select * from Source where branch = @b and code = @c");
			cmd.Parameters.AddWithValue("b", Profile.pBranch);
			cmd.Parameters.AddWithValue("c", source ?? "");
			new NpgsqlDataAdapter(cmd).Fill(ds);
			return ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0] : null;
		}

		/// <summary>"I" invoice, "C" credit note, "D" debit note; "" for an unknown source.</summary>
		public static string GetDocType(string source)
		{
			try
			{
				DataRow row = SourceRow(source);
				return row == null ? "" : row["doc_type"].ToString().Trim();
			}
			catch (Exception ex) { sErrMsg = ex.Message; return ""; }
		}

		public static bool IsSourceAuto(string source)
		{
			try
			{
				DataRow row = SourceRow(source);
				return row != null && ConvertUtil.ConvertObjToBool(row["auto_no"]);
			}
			catch (Exception ex) { sErrMsg = ex.Message; return false; }
		}

		/// <summary>
		/// The next number of the source: one above its counter (SourceAutoNo, in MasterAdapter.ds),
		/// past the numbers that saved documents hold. Asking does not use a number up: the counter
		/// moves only to numbers in use or checked for a save (ChkDocNoPrimary), and the caller
		/// saves it with its document.
		/// </summary>
		public static bool GetNewDocNo(ref string docNo, string source)
		{
			try
			{
				if (SourceRow(source) == null) { sErrMsg = "Source " + source + " not found."; return false; }
				DataRow row = AutoNo(Profile.pBranch, source);
				int next = ConvertUtil.ConvertObjToInt(row["last_no"]) + 1;
				while (Taken(Profile.pBranch, source, next.ToString("000000"))) row["last_no"] = next++;
				docNo = next.ToString("000000");
				return true;
			}
			catch (Exception ex) { sErrMsg = "GetNewDocNo\n" + ex.Message; return false; }
		}

		/// <summary>The counter row of the source in MasterAdapter.ds, read from SourceAutoNo or added at 0.</summary>
		private static DataRow AutoNo(string branch, string source)
		{
			DataSet ds = MasterAdapter.ds;
			string filter = "branch = '" + branch.Replace("'", "''") + "' and code = '" + source.Replace("'", "''") + "'";
			if (MasterAdapter.adSourceAutoNo == null) MasterAdapter.adSourceAutoNo = sqlFinance.Db.Adapter("SourceAutoNo");
			if (!ds.Tables.Contains(MasterTBName.sourceAutoNo) || ds.Tables[MasterTBName.sourceAutoNo].Select(filter).Length == 0)
			{
				NpgsqlCommand cmd = sqlFinance.Db.Command("select * from SourceAutoNo where branch = @b and code = @c");
				cmd.Parameters.AddWithValue("b", branch);
				cmd.Parameters.AddWithValue("c", source);
				MasterAdapter.adSourceAutoNo.SelectCommand = cmd;
				MasterAdapter.adSourceAutoNo.Fill(ds, MasterTBName.sourceAutoNo);
			}
			DataTable auto = ds.Tables[MasterTBName.sourceAutoNo];
			DataRow[] rows = auto.Select(filter);
			if (rows.Length > 0) return rows[0];
			DataRow row = auto.NewRow();
			row["branch"] = branch;
			row["code"] = source;
			row["last_no"] = 0;
			auto.Rows.Add(row);
			return row;
		}

		/// <summary>Bumps the source's control number in MasterAdapter.ds (saved later).</summary>
		public static void IncreaseSourceCtrlNo(string source)
		{
			DataTable src = MasterAdapter.ds.Tables[MasterTBName.Source];
			if (src == null) return;
			foreach (DataRow row in src.Select("code = '" + source.Replace("'", "''") + "'"))
				row["ctrl_no"] = ConvertUtil.ConvertObjToInt(row["ctrl_no"]) + 1;
		}

		/// <summary>True (with sErrMsg) when the module's period holding date is closed.</summary>
		public static bool IsPeriodClose(string module, DateTime date)
		{
			try
			{
				NpgsqlCommand cmd = sqlFinance.Db.Command("select count(*) from Period where branch = @b and module = @m and year = @y and period = @p and closed");
				cmd.Parameters.AddWithValue("b", Profile.pBranch);
				cmd.Parameters.AddWithValue("m", module);
				cmd.Parameters.AddWithValue("y", date.Year);
				cmd.Parameters.AddWithValue("p", date.Month);
				if (Convert.ToInt32(cmd.ExecuteScalar()) == 0) return false;
				sErrMsg = "Period " + date.ToString("MMM yyyy") + " of " + module + " is closed.";
				return true;
			}
			catch (Exception ex) { sErrMsg = ex.Message; return true; }
		}

		/// <summary>Whether docNo stands for the branch and source in the table that the source's module keeps its documents in.</summary>
		private static bool Taken(string branch, string source, string docNo)
		{
			DataRow row = SourceRow(source);
			string module = row == null ? "AP" : row["module"].ToString().Trim();
			string table = module == "PR" ? "PRHdr" : module == "PO" ? "POHdr" : module == "PJ" ? "AdjHdr" : module == "SI" ? "DMHeader" : "DMAPBoth";
			NpgsqlCommand cmd = sqlFinance.Db.Command(module == "IRN" ? "select count(*) from DMAPBoth where branch = @b and irn_no = @d"
				: "select count(*) from " + table + " where branch = @b and source = @s and doc_no = @d");
			cmd.Parameters.AddWithValue("b", branch);
			cmd.Parameters.AddWithValue("s", source);
			cmd.Parameters.AddWithValue("d", docNo);
			return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
		}

		/// <summary>
		/// Whether docNo is still free for the branch and source (see Taken). When it is taken,
		/// suggestedDocNo is the next free number ("" when docNo is not a number). The number
		/// checked for a save, or the one suggested, is used up: the source's counter moves to it.
		/// </summary>
		public static bool ChkDocNoPrimary(string branch, string source, string docNo, string extra, string docType, ref string suggestedDocNo, ref bool isFree)
		{
			try
			{
				Func<string, bool> free = d => !Taken(branch, source, d);
				isFree = free(docNo);
				suggestedDocNo = "";
				long n;
				if (!isFree && long.TryParse(docNo, out n))
					for (int i = 0; i < 1000 && suggestedDocNo == ""; i++)
					{
						string next = (++n).ToString(new string('0', docNo.Length));
						if (free(next)) suggestedDocNo = next;
					}
				int no;
				DataRow auto = AutoNo(branch, source);
				if (int.TryParse(isFree ? docNo : suggestedDocNo, out no) && no > ConvertUtil.ConvertObjToInt(auto["last_no"])) auto["last_no"] = no;
				return true;
			}
			catch (Exception ex) { sErrMsg = ex.Message; return false; }
		}

		/// <summary>False when branch/source/docNo already stands in the table of selectSql.</summary>
		public static bool ChkDocExist(string branch, string selectSql, string source, ref string docNo)
		{
			try
			{
				DataSet ds = new DataSet();
				if (!sqlFinance.OpenTable("DocExist", selectSql, ref ds)) { sErrMsg = sqlFinance.GetErrorMsg; return false; }
				return ds.Tables["DocExist"].Select("branch = '" + branch.Replace("'", "''") + "' and source = '" + source.Replace("'", "''") +
					"' and doc_no = '" + docNo.Replace("'", "''") + "'").Length == 0;
			}
			catch (Exception ex) { sErrMsg = ex.Message; return false; }
		}

		/// <summary>The vendor's AP control account and its description; false when it has none.</summary>
		public static bool GetVendorAcctInfo(string vendor, ref string glCode, ref string glDesc)
		{
			try
			{
				NpgsqlCommand cmd = sqlFinance.Db.Command("select v.gl_code, c.descr from Vendor v left join Chart c on c.branch = v.branch and c.code = v.gl_code where v.branch = @b and v.code = @v");
				cmd.Parameters.AddWithValue("b", Profile.pBranch);
				cmd.Parameters.AddWithValue("v", vendor);
				using (IDataReader r = cmd.ExecuteReader())
				{
					if (r.Read() && r[0] != DBNull.Value && r[0].ToString().Trim() != "")
					{
						glCode = r[0].ToString();
						glDesc = r[1].ToString();
						return true;
					}
				}
				sErrMsg = "Vendor " + vendor + " has no AP account.";
				return false;
			}
			catch (Exception ex) { sErrMsg = ex.Message; return false; }
		}

		/// <summary>Vendor's total_out += newAmt - oldAmt, written in the save's transaction (the next BeginTrans).</summary>
		public static bool UpdateVenTtlOut(string branch, string vendor, double oldAmt, double newAmt)
		{
			try
			{
				NpgsqlCommand cmd = sqlFinance.Db.Command("update Vendor set total_out = coalesce(total_out, 0) + @d where branch = @b and code = @v");
				cmd.Parameters.AddWithValue("d", newAmt - oldAmt);
				cmd.Parameters.AddWithValue("b", branch);
				cmd.Parameters.AddWithValue("v", vendor);
				sqlFinance.Db.Pending.Add(cmd);
				return true;
			}
			catch (Exception ex) { sErrMsg = ex.Message; return false; }
		}
	}
}
