/*
 * Builds the lookup's table and columns in its constructor: the module code picks one select, run
 * for the current branch and ordered by source and document number, and picks either the purchase
 * column set or the requisition one.
 */
using System;
using System.Data;
using Npgsql;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.finLib
{
	/// <summary>
	/// Lookup of a module's documents in the current branch: "AP" invoices and notes (DMAPBoth, not
	/// deleted), "PO" purchase orders, "PR" requisitions of one department, "PRApp" approved
	/// requisitions. sSelected[0] is the source, sSelected[1] the document number.
	/// </summary>
	public class frmULookupDoc : frmULookup
	{
		public frmULookupDoc(string module) : this(module, "") { }

		public frmULookupDoc(string module, string dept)
		{
			bool purchase = module == "AP" || module == "PO";
			// Any module other than AP, PO or PR falls through to the approved-requisition select.
			string sql = module == "AP" ? "select source, doc_no, vendor, doc_date, amount from DMAPBoth where branch = @b and coalesce(status, '') <> 'R'"
				: module == "PO" ? "select source, doc_no, vendor, doc_date, amount from POHdr where branch = @b"
				: module == "PR" ? "select source, doc_no, dept, trx_date, request_by from PRHdr where branch = @b and dept = @d"
				: "select source, doc_no, dept, trx_date, request_by from PRHdr where branch = @b and approved_status = 'A'";
			title = "Lookup - " + (module == "AP" ? "AP Documents" : module == "PO" ? "Purchase Orders" : module == "PR" ? "Purchase Requisitions" : "Approved Purchase Requisitions");
			dt = new DataTable();
			// When the select fails, the error is shown and dt may stay empty, but the columns
			// below are still set up.
			try
			{
				NpgsqlCommand cmd = sqlFinance.Db.Command(sql + " order by source, doc_no");
				cmd.Parameters.AddWithValue("b", Profile.pBranch);
				// @d is always added, though only the PR select uses it.
				cmd.Parameters.AddWithValue("d", dept ?? "");
				new NpgsqlDataAdapter(cmd).Fill(dt);
			}
			catch (Exception ex) { StdMsgBox.OpenTableErr(ex.Message, module); }
			colList.Add("source", "Source", 70, "", true, "");
			colList.Add("doc_no", "Doc No", 110, "", true, "");
			if (purchase)
			{
				colList.Add("vendor", "Vendor", 80, "", true, "");
				colList.Add("doc_date", "Doc Date", 90, SystemSetting.DateFormat, true, "");
				colList.Add("amount", "Amount", 110, FinancialSetting.AmountFormat, true, "");
			}
			else
			{
				colList.Add("dept", "Dept", 80, "", true, "");
				colList.Add("trx_date", "Date", 90, SystemSetting.DateFormat, true, "");
				colList.Add("request_by", "Requested By", 140, "", true, "");
			}
		}
	}
}
