// The deleted (cancelled) AP documents report: APHdrC headers with their APItmC lines. In the original a class
// generated from an .rpt; here it only declares the report's formula fields for the viewer (APRptMaster.ShowReport).
using CrystalDecisions.CrystalReports.Engine;

namespace ra.ce.fin.apRpt.Reports
{
	/// <summary>Deleted AP documents; formula fields DateRange and CompanyName, empty until the caller sets them.</summary>
	public class RptDeletedDocumentList : ReportClass
	{
		public RptDeletedDocumentList()
		{
			DataDefinition.FormulaFields["DateRange"].Text = "''";
			DataDefinition.FormulaFields["CompanyName"].Text = "''";
		}
	}
}
