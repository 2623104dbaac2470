/*
 * Holds shared adapter fields, one per AP-related table, each null until its Set method runs. A
 * Set call asks sqlFinance.Db for an adapter by table name and replaces the field's previous
 * value. Code that fills a table and later saves it must therefore save through the same adapter
 * instance it filled with. The fields are static, so every form in the process shares them.
 */
using System.Data;
using System.Data.Common;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.apLib
{
	/// <summary>Adapters of the AP tables; each Set method makes the adapter of its table (adGeneral only reads).</summary>
	public static class APAdapter
	{
		public static DbDataAdapter adAPHdr;
		public static DbDataAdapter adAPItm;
		public static DbDataAdapter adAPHdrC;
		public static DbDataAdapter adAPItmC;
		public static DbDataAdapter adHAPHdr;
		public static DbDataAdapter adHAPItm;
		public static DbDataAdapter adDMAPBoth;
		public static DbDataAdapter adDMAPNote;
		/// <summary>
		/// adAdAPJob and adAdAPJobC are set from tables DMAPJob and DMAPJobC by SetDMAPJobAdapter
		/// and SetDMAPJobCAdapter.
		/// </summary>
		public static DbDataAdapter adAdAPJob;
		public static DbDataAdapter adAdAPJobC;
		/// <summary>
		/// These two are set by SetDMAPOtherJob and SetDMAPOtherJobC, whose names lack the Adapter
		/// suffix.
		/// </summary>
		public static DbDataAdapter adAPOtherJob;
		public static DbDataAdapter adAPOtherJobC;
		public static DbDataAdapter adAdjHdr;
		public static DbDataAdapter adAdjItm;
		public static DbDataAdapter adDMAPSingleInv;
		public static DbDataAdapter adDMHeader;
		public static DbDataAdapter adDMItem;
		public static DbDataAdapter adPOHdr;
		public static DbDataAdapter adPRHdr;
		public static DbDataAdapter adPRItm;
		public static DbDataAdapter adPRCost;
		public static DbDataAdapter adGeneral;

		/// <summary>
		/// Calling a Set method again replaces the field; any reference taken earlier still points
		/// to the old adapter.
		/// </summary>
		public static void SetAPHdrAdapter() { adAPHdr = sqlFinance.Db.Adapter("APHdr"); }
		public static void SetAPItmAdapter() { adAPItm = sqlFinance.Db.Adapter("APItm"); }
		public static void SetAPHdrCAdapter() { adAPHdrC = sqlFinance.Db.Adapter("APHdrC"); }
		public static void SetAPItmCAdapter() { adAPItmC = sqlFinance.Db.Adapter("APItmC"); }
		public static void SetHAPHdrAdapter() { adHAPHdr = sqlFinance.Db.Adapter("HAPHdr"); }
		public static void SetHAPItmAdapter() { adHAPItm = sqlFinance.Db.Adapter("HAPItm"); }
		public static void SetDMAPBothAdapter() { adDMAPBoth = sqlFinance.Db.Adapter("DMAPBoth"); }
		public static void SetDMAPNoteAdapter() { adDMAPNote = sqlFinance.Db.Adapter("DMAPNote"); }
		public static void SetDMAPJobAdapter() { adAdAPJob = sqlFinance.Db.Adapter("DMAPJob"); }
		public static void SetDMAPJobCAdapter() { adAdAPJobC = sqlFinance.Db.Adapter("DMAPJobC"); }
		public static void SetDMAPOtherJob() { adAPOtherJob = sqlFinance.Db.Adapter("DMAPOtherJob"); }
		public static void SetDMAPOtherJobC() { adAPOtherJobC = sqlFinance.Db.Adapter("DMAPOtherJobC"); }
		public static void SetAdjHdrAdapter() { adAdjHdr = sqlFinance.Db.Adapter("AdjHdr"); }
		public static void SetAdjItmAdapter() { adAdjItm = sqlFinance.Db.Adapter("AdjItm"); }
		public static void SetDMAPSingleInvAdapter() { adDMAPSingleInv = sqlFinance.Db.Adapter("DMAPSingleInv"); }
		public static void SetDMHeaderAdapter() { adDMHeader = sqlFinance.Db.Adapter("DMHeader"); }
		public static void SetDMItemAdapter() { adDMItem = sqlFinance.Db.Adapter("DMItem"); }
		public static void SetPOHdrAdapter() { adPOHdr = sqlFinance.Db.Adapter("POHdr"); }
		public static void SetPRHdrAdapter() { adPRHdr = sqlFinance.Db.Adapter("PRHdr"); }
		public static void SetPRItmAdapter() { adPRItm = sqlFinance.Db.Adapter("PRItm"); }
		public static void SetPRCostAdapter() { adPRCost = sqlFinance.Db.Adapter("PRCost"); }
		/// <summary>
		/// Unlike the other Set methods, this one passes no table name.
		/// </summary>
		public static void SetGeneralAd() { adGeneral = sqlFinance.Db.Adapter(null); }
	}
}
