/*
 * Checks that the report list holds exactly the four expected titles in order, then runs each
 * report for vendor V8R and checks its title, vendor range formula and data rows. The inserts give
 * V8R one opening balance, one cancelled document and one adjustment with an item, and each report
 * is expected to show exactly one row.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ra.ce.fin.ap;
using ra.ce.fin.apRpt;
using Xunit;

namespace AP.Tests
{
	public class ReportTests
	{
		public ReportTests() { Db.Open(); }

		[Fact]
		public void EachListedReportRunsAndShowsItsRows()
		{
			Db.Exec("insert into Vendor (branch, code, name, term_code, gl_code, curr) values ('HQ', 'V8R', 'Report Vendor', '30', '2000', 'MYR')");
			Db.Exec("insert into OpenBal values ('HQ', 'V', 'V8R', current_date, current_date, 'MYR', 1, 321, false, null, null)");
			Db.Exec("insert into APHdrC (branch, source, doc_no, vendor, doc_type, doc_date, amount, del_id, del_by) values ('HQ', 'INV', 'R8-DEL1', 'V8R', 'I', current_date, 45, now(), 'admin')");
			Db.Exec("insert into AdjHdr (branch, source, doc_no, type, cust_code, trx_date, doc_date, adj_acct) values ('HQ', 'ADJ', 'R8-ADJ1', 'AP', 'V8R', current_date, current_date, '5900')");
			Db.Exec("insert into AdjItm (branch, source, doc_no, type, ref_source, ref_doc, adj_amt) values ('HQ', 'ADJ', 'R8-ADJ1', 'AP', 'INV', 'R8-X', 12)");
			string[] expected = { "Vendor Opening Balance", "Cancellation Account Payable Documents", "Adjustment Report", "Adjustment Transaction Listing Report" };

			frmReport form = Ui.Open(new frmReport());
			ListView list = Ui.Find<ListView>(form, "lvReport");
			Assert.Equal(expected, list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
			foreach (ListViewItem item in list.Items)
			{
				// Only the current item stays selected, so the double click acts on it alone.
				list.SelectedItems.Clear();
				item.Selected = true;
				// OnDoubleClick is protected on Control, so reflection calls it to raise the
				// list's DoubleClick. The second lambda fills both vendor range boxes with V8R and
				// returns false.
				Ui.Run(() => typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty }),
					f => { f.Controls.Find("cboVendFr", true)[0].Text = "V8R"; f.Controls.Find("cboVendTo", true)[0].Text = "V8R"; return false; });
				Form report = APRptMaster.fReport;
				Assert.NotNull(report);
				Assert.Equal(item.Text, report.Controls.Find("lblTitle", true)[0].Text);
				Assert.Contains("VendorRange = From Vendor: V8R To: V8R", report.Controls.Find("lblFormulas", true)[0].Text);
				// The data grid is the first control on the first page of tabTables.
				DataGridView rows = (DataGridView)report.Controls.Find("tabTables", true)[0].Controls[0].Controls[0];
				Assert.Equal(1, rows.Rows.Count);
				report.Close();
			}
			form.Close();
		}
	}
}
