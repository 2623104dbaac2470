/*
 * Loads master tables into the shared MasterAdapter.ds through sqlFinance.OpenTable, returning
 * true on success. Every load passes through the private Open overloads, which copy
 * sqlFinance.GetErrorMsg into errMsg on failure. Source, Vendor, DefValueSetting and
 * ReversedPosting first store a new adapter in their MasterAdapter field and pass that field by
 * ref; the other tables keep no adapter.
 */
using System.Data;
using System.Data.Common;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.finMasterLib
{
	/// <summary>Master table names: the keys in MasterAdapter.ds.</summary>
	public static class MasterTBName
	{
		public const string Chart = "Chart";
		public const string ChartDetail = "ChartDetail";
		public const string Currency = "Currency";
		public const string Customer = "Customer";
		public const string DefValueSetting = "DefValueSetting";
		public const string ReversedPosting = "ReversedPosting";
		public const string Source = "Source";
		public const string Vendor = "Vendor";
		public const string Vendor_Product = "Vendor_Product";
		public const string XRate = "XRate";
		public const string product = "Product";
		public const string sourceAutoNo = "SourceAutoNo";
	}

	/// <summary>Loads master tables into MasterAdapter.ds; false and errMsg on failure.</summary>
	public static class MasterOpenTb
	{
		/// <summary>
		/// Holds the text of the last failure; a later success does not clear it, so read it only
		/// right after a false return.
		/// </summary>
		public static string errMsg = "";

		private static bool Open(string table, string sql, ref DbDataAdapter ad, params object[] values)
		{
			if (sqlFinance.OpenTable(table, sql, ref MasterAdapter.ds, ref ad, values)) return true;
			errMsg = sqlFinance.GetErrorMsg;
			return false;
		}

		/// <summary>
		/// The ref goes to a local, so no MasterAdapter field changes.
		/// </summary>
		private static bool Open(string table, string sql, params object[] values)
		{
			DbDataAdapter ad = null;
			return Open(table, sql, ref ad, values);
		}

		public static bool Chart(string branch) { return Open(MasterTBName.Chart, "select * from Chart where branch = @p0 order by code", branch); }

		public static bool ChartDetail(string branch, string module)
		{
			// The join adds each account's descr from Chart; detail rows with no matching Chart
			// row in the branch are dropped.
			return Open(MasterTBName.ChartDetail, "select d.*, c.descr from ChartDetail d join Chart c on c.branch = d.branch and c.code = d.code where d.branch = @p0 " +
				"and d.module = @p1 order by d.code", branch, module);
		}

		public static bool Currency() { return Open(MasterTBName.Currency, "select * from Currency order by code"); }
		public static bool XRate() { return Open(MasterTBName.XRate, "select * from XRate order by currency"); }

		public static bool DefValueSetting(string branch)
		{
			// Each call replaces the earlier adapter with a new one.
			MasterAdapter.adDefValueSetting = sqlFinance.Db.Adapter("DefValueSetting");
			return Open(MasterTBName.DefValueSetting, "select * from DefValueSetting where branch = @p0", ref MasterAdapter.adDefValueSetting, branch);
		}

		public static bool FinTable() { return Open("Fin_Table", "select * from Fin_Table"); }
		public static bool Product(string branch) { return Open(MasterTBName.product, "select * from Product where branch = @p0 order by code", branch); }
		public static bool SaleCode(string branch) { return Open("SaleCode", "select * from SaleCode where branch = @p0 order by code", branch); }

		public static bool Source(string branch)
		{
			MasterAdapter.adSource = sqlFinance.Db.Adapter("Source");
			return Open(MasterTBName.Source, "select * from Source where branch = @p0 order by code", ref MasterAdapter.adSource, branch);
		}

		public static bool Vendor(string branch)
		{
			MasterAdapter.SetVendorAdapter();
			return Open(MasterTBName.Vendor, "select * from Vendor where branch = @p0 order by code", ref MasterAdapter.adVendor, branch);
		}

		/// <summary>
		/// Fills the caller's DataSet instead and keeps no adapter, yet a failure still sets the
		/// shared errMsg.
		/// </summary>
		public static bool Vendor(string branch, ref DataSet ds)
		{
			if (sqlFinance.OpenTable(MasterTBName.Vendor, "select * from Vendor where branch = @p0 order by code", ref ds, branch)) return true;
			errMsg = sqlFinance.GetErrorMsg;
			return false;
		}

		/// <summary>
		/// whereClause follows the table name as given, so it carries its own where keyword; an
		/// empty string reads every row.
		/// </summary>
		public static bool ReversedPosting(string whereClause)
		{
			MasterAdapter.adReversedPosting = sqlFinance.Db.Adapter("ReversedPosting");
			return Open(MasterTBName.ReversedPosting, "select * from ReversedPosting " + whereClause, ref MasterAdapter.adReversedPosting);
		}
	}
}
