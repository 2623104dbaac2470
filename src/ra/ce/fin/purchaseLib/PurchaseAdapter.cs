/*
 * Holds the delivery-order header and item adapters as shared fields, each Set method replacing
 * its field with a new sqlFinance.Db adapter.
 */
using System.Data;
using System.Data.Common;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.purchaseLib
{
	/// <summary>Delivery-order adapters.</summary>
	public static class PurchaseAdapter
	{
		public static DbDataAdapter adDOHdr;
		public static DbDataAdapter adDOItm;

		public static void SetDOHdrAdapter() { adDOHdr = sqlFinance.Db.Adapter("DOHdr"); }
		public static void SetDOItmAdapter() { adDOItm = sqlFinance.Db.Adapter("DOItm"); }
	}
}
