// The report catalogue entries a report list shows (APRptMaster.GetRptLst fills them for frmReport).
using System.Collections;

namespace ra.ce.common
{
	/// <summary>One report of a report list; RptTitle is also the key that starts it.</summary>
	public class RptDtls
	{
		public string RptTitle = "";
		public string RptSize = "";
		public string RptVers = "";
		public string RptMofDate = "";
	}

	/// <summary>The reports of a list, in the order added.</summary>
	public class RptCollection : CollectionBase
	{
		public int Add(RptDtls rpt) { return List.Add(rpt); }
	}
}
