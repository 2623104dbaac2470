using System;
using System.Data;
using Npgsql;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.finMasterLib
{
	/// <summary>
	/// Modal lookups over the master tables: true when the user picked a row, its code in sReturn.
	/// Sources are those of the branch and module;
	/// accounts are those that ChartDetail opens to the module.
	/// </summary>
	public static class MasterLookupTb
	{
		public static string sReturn = "";

		public static bool Vendor() { return Pick("Vendor", "select code, name from Vendor where branch = @b order by code", Profile.pBranch, "", "Name"); }
		public static bool Source(string branch, string module) { return Pick("Source", "select code, descr from Source where branch = @b and module = @m order by code", branch, module, "Description"); }
		public static bool Currency() { return Pick("Currency", "select code, description from Currency order by code", "", "", "Description"); }
		public static bool CreditTerm() { return Pick("Credit Term", "select code, descr from CreditTerm order by code", "", "", "Description"); }

		public static bool Chart(string branch, string module)
		{
			return Pick("GL Account", "select c.code, c.descr from ChartDetail d join Chart c on c.branch = d.branch and c.code = d.code " +
				"where d.branch = @b and d.module = @m order by c.code", branch, module, "Description");
		}

		private static bool Pick(string title, string sql, string branch, string module, string caption)
		{
			sReturn = "";
			DataTable dt = new DataTable();
			try
			{
				NpgsqlCommand cmd = sqlFinance.Db.Command(sql);
				cmd.Parameters.AddWithValue("b", branch ?? "");
				cmd.Parameters.AddWithValue("m", module ?? "");
				new NpgsqlDataAdapter(cmd).Fill(dt);
			}
			catch (Exception ex) { StdMsgBox.OpenTableErr(ex.Message, title); return false; }
			using (frmULookup f = new frmULookup())
			{
				f.title = "Lookup - " + title;
				f.dt = dt;
				f.colList.Add(dt.Columns[0].ColumnName, "Code", 100, "", true, "");
				f.colList.Add(dt.Columns[1].ColumnName, caption, 300, "", true, "");
				f.ShowDialog();
				if (!f.bSelected) return false;
				sReturn = f.sSelected[0];
				return true;
			}
		}
	}

	/// <summary>Code to description from the master tables; "" (or 0) when the code is not found. A source is looked up in the branch whatever the module.</summary>
	public static class MasterGetDescr
	{
		public static string Vendor(string branch, string code) { return Text("select name from Vendor where branch = @p0 and code = @p1", branch, code); }
		public static string Source(string branch, string code, string module) { return Text("select descr from Source where branch = @p0 and code = @p1", branch, code); }
		public static string CreditTerm(string code) { return Text("select descr from CreditTerm where code = @p0", code); }
		public static string Product(string branch, string code) { return Text("select descr from Product where branch = @p0 and code = @p1", branch, code); }

		/// <summary>The account's description; the code may carry the "-" of the GL code mask.</summary>
		public static string Chart(string branch, string glCode, string module)
		{
			return Text("select descr from Chart where branch = @p0 and code = @p1", branch, (glCode ?? "").Replace("-", "").Trim());
		}

		/// <summary>The vendor's unit price of the product.</summary>
		public static double Vendor_Product(string branch, string vendor, string prodCode)
		{
			return ConvertUtil.ConvertObjToDouble(Value("select unit_price from Vendor_Product where branch = @p0 and vendor = @p1 and prod_code = @p2", branch, vendor, prodCode));
		}

		internal static string Text(string sql, params string[] values)
		{
			object o = Value(sql, values);
			return o == null || o == DBNull.Value ? "" : o.ToString();
		}

		private static object Value(string sql, params string[] values)
		{
			try
			{
				NpgsqlCommand cmd = sqlFinance.Db.Command(sql);
				for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("p" + i, (values[i] ?? "").Trim());
				return cmd.ExecuteScalar();
			}
			catch (Exception) { return null; }
		}
	}

	/// <summary>Other values read from the master tables.</summary>
	public static class MasterGetOthers
	{
		/// <summary>The vendor's default credit term code.</summary>
		public static string VenCreditTerm(string branch, string vendor) { return MasterGetDescr.Text("select term_code from Vendor where branch = @p0 and code = @p1", branch, vendor); }
	}
}
