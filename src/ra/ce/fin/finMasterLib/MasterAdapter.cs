using System.Data;
using System.Data.Common;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.finMasterLib
{
	/// <summary>The shared DataSet of master tables and their adapters (adSource, adSourceAutoNo, adDefValueSetting and adReversedPosting are made by MasterOpenTb and SqlUtil).</summary>
	public static class MasterAdapter
	{
		public static DataSet ds = new DataSet();
		public static DbDataAdapter adVendor;
		public static DbDataAdapter adSource;
		public static DbDataAdapter adSourceAutoNo;
		public static DbDataAdapter adDefValueSetting;
		public static DbDataAdapter adReversedPosting;
		public static DbDataAdapter adOpenBal;
		public static DbDataAdapter adGeneral;

		public static void SetVendorAdapter() { adVendor = sqlFinance.Db.Adapter("Vendor"); }
		public static void SetOpenBalAdapter() { adOpenBal = sqlFinance.Db.Adapter("OpenBal"); }
		public static void SetGeneralAdapter() { adGeneral = sqlFinance.Db.Adapter(null); }
	}
}
