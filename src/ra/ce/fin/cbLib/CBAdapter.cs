/*
 * Keeps one shared data adapter per cash-book table (CBBoth, HCBHdr, HCBItm); each field stays
 * null until its Set method asks sqlFinance.Db.Adapter for that table by name.
 */
using System.Data;
using System.Data.Common;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.cbLib
{
	/// <summary>Cash-book adapters.</summary>
	public static class CBAdapter
	{
		public static DbDataAdapter adCBBoth;
		public static DbDataAdapter adHCBHdr;
		public static DbDataAdapter adHCBItm;

		public static void SetCBBothAdapter() { adCBBoth = sqlFinance.Db.Adapter("CBBoth"); }
		public static void SetHCBHdrAdapter() { adHCBHdr = sqlFinance.Db.Adapter("HCBHdr"); }
		public static void SetHCBItmAdapter() { adHCBItm = sqlFinance.Db.Adapter("HCBItm"); }
	}
}
