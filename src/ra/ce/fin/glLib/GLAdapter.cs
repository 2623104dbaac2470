/*
 * Holds the GL header, item and period-sum adapters as shared fields; each Set method replaces its
 * field with a new adapter from sqlFinance.Db.
 */
using System.Data;
using System.Data.Common;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.glLib
{
	/// <summary>GL adapters.</summary>
	public static class GLAdapter
	{
		public static DbDataAdapter adHGLHdr;
		public static DbDataAdapter adHGLItm;
		public static DbDataAdapter adGLChartSum;

		public static void SetHGLHdrAdapter() { adHGLHdr = sqlFinance.Db.Adapter("HGLHdr"); }
		public static void SetHGLItmAdapter() { adHGLItm = sqlFinance.Db.Adapter("HGLItm"); }
		public static void SetGLChartSumAd() { adGLChartSum = sqlFinance.Db.Adapter("GLChartSum"); }
	}
}
