/*
 * Tests of the AP utilities hub, which each test opens from the main window's Utilities menu
 * before pressing one of its buttons and checking the forms, dialogs and database rows that
 * follow. xUnit builds a new instance per test, so the constructor's Db.Open runs before each one.
 * Tests seed their own rows under T- codes and use Ui.Run to answer dialogs and record their text
 * in Ui.Messages. Static settings a test changes, the posting method and the current user, are
 * restored in finally blocks.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ra.ce.common;
using ra.ce.fin.ap;
using ra.ce.fin.apRpt;
using ra.ce.fin.finLib;
using ra.ce.fin.Utilities;
using Xunit;

namespace AP.Tests
{
	public class UtilityTests
	{
		public UtilityTests() { Db.Open(); }

		[Fact]
		public void RecalculationSetsEachVendorsOutstandingAndShowsIt()
		{
			Db.Exec("insert into Vendor (branch, code, name, gl_code, total_out) values ('HQ', 'T-RCV', 'Recalc Vendor', '2000', 99)");
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, vendor, amount) values ('HQ', 'INV', 'T-RCV1', 'T-RCV', 1500), ('HQ', 'INV', 'T-RCV2', 'T-RCV', 250)");
			// The expected outstanding for T-RCV is 1500 + 250 invoiced minus 400 paid, which is
			// 1350 and replaces the seeded 99.
			Db.Exec("insert into CBBoth (branch, source, doc_no, cb_type, cust_code, amount) values ('HQ', 'PV', 'T-RCV1', 'P', 'T-RCV', 400)");
			frmUtility hub = HubForms.Open();
			object shown = null;
			// The handler reads the result grid while the recalculation form is modal, then
			// returns false so the default answer closes it.
			Ui.Run(() => Ui.Click(hub, "butCalcVen"), f =>
			{
				if (!(f is RecalculateVendorOutstanding)) return false;
				foreach (DataGridViewRow row in Ui.Find<DataGridView>(f).Rows)
					if (row.Cells["Vendor"].Value.ToString() == "T-RCV") shown = row.Cells["Outstanding"].Value;
				return false;
			});
			Assert.Equal(1350.0, Db.Value("select total_out from Vendor where code = 'T-RCV'"));
			Assert.Equal(1350.0, shown);
			hub.MdiParent.Close();
		}

		[Fact]
		public void NewBatchButtonOfBatchModeSavesAnOpenBatch()
		{
			string method = DefaultAP.APPostingMethod;
			// With posting method "1" the hub must show the batch button, which the next assertion
			// checks.
			DefaultAP.APPostingMethod = "1";
			try
			{
				frmUtility hub = HubForms.Open();
				Assert.True(Ui.Find<Button>(hub, "butARBatch").Visible);
				Ui.Click(hub, "butARBatch");
				NewBatchForm form = Ui.Opened<NewBatchForm>();
				string batch = Ui.Find<TextBox>(form, "txtBatchNo").Text;
				Ui.Find<TextBox>(form, "txtDescr").Text = "December purchases";
				// The local Click finds Save by its caption rather than by field name, and Ui.Run
				// answers any dialog that saving opens.
				Ui.Run(() => Click(form, "Save"));
				// The saved batch must hold the typed description, the current month as yyyyMM,
				// posted flag N and creator admin.
				Assert.Equal("December purchases|" + DateTime.Today.ToString("yyyyMM") + "|N|admin",
					Db.Value("select description || '|' || financeperiod || '|' || postedyn || '|' || createdby from APBatch where branchid = 'HQ' and batchno = @p0", batch));
				Assert.True(form.IsDisposed);
				hub.MdiParent.Close();
			}
			finally { DefaultAP.APPostingMethod = method; }
		}

		[Fact]
		public void DeletedDocumentsAreFoundByVendorAndPrinted()
		{
			Db.Exec("insert into Vendor (branch, code, name) values ('HQ', 'T-DLV', 'Deleted Vendor')");
			Db.Exec("insert into APHdrC (branch, source, doc_no, batch_no, vendor, doc_type, doc_date, amount, del_id, del_by) values " +
				"('HQ', 'INV', 'T-DL1', '999', 'T-DLV', 'I', now(), 75, now(), 'admin'), ('HQ', 'CN', 'T-DL2', '999', 'T-DLV', 'C', now(), 20, now(), 'admin')");
			Db.Exec("insert into APItmC (branch, source, doc_no, line_no, batch_no, vendor, gl_code, amount, del_id) values ('HQ', 'INV', 'T-DL1', 1, '999', 'T-DLV', '5000', 75, now())");
			frmUtility hub = HubForms.Open();
			Ui.Click(hub, "butDeletedDoc");
			frmDeletedInvInquiry form = Ui.Opened<frmDeletedInvInquiry>();
			// Printing before any search must warn and leave no report open.
			Ui.Run(() => Ui.Click(form, "PrintButton"));
			Assert.Contains("No records found! Please search records before printing.", string.Join("|", Ui.Messages));
			Assert.Null(APRptMaster.fReport);
			Ui.Find<TextBox>(form, "txtVendor").Text = "T-DLV";
			Ui.Run(() => Ui.Click(form, "SearchButton"));
			// Ui.Run clears Messages before each action, so an empty list means the search opened
			// no dialog.
			Assert.Empty(Ui.Messages);
			DataGridView list = Ui.Find<DataGridView>(Ui.Find<DevExpress.XtraGrid.GridControl>(form, "ugListing"));
			Assert.Equal(2, list.Rows.Count);
			string shown = "";
			foreach (DataGridViewRow row in list.Rows)
			{
				DataRowView doc = (DataRowView)row.DataBoundItem;
				shown += doc["doc_no"] + " " + doc["DocType"] + " " + doc["vend_name"] + ";";
			}
			Assert.Contains("T-DL1 Invoice Deleted Vendor;", shown);
			Assert.Contains("T-DL2 Credit Note Deleted Vendor;", shown);

			// This print runs outside Ui.Run, since once rows are listed it is expected to open
			// the report without a dialog.
			Ui.Click(form, "PrintButton");
			Form report = APRptMaster.fReport;
			Assert.Equal("Cancellation Account Payable Documents", report.Controls.Find("lblTitle", true)[0].Text);
			Assert.Contains("DateRange = ALL Documents", report.Controls.Find("lblFormulas", true)[0].Text);
			Assert.Equal(2, ((DataTable)((DataGridView)report.Controls.Find("gridAPHdrC", true)[0]).DataSource).Rows.Count);
			report.Close();
			hub.MdiParent.Close();
		}

		[Fact]
		public void DeniedRightsShowAccessDeniedAndOpenNothing()
		{
			// Seeds user T-DENY with can_access 0 on six menu keys.
			Db.Exec("insert into MenuAccess (user_id, menu_key, can_access) select 'T-DENY', k, 0 from unnest(array['APClosing', 'APRecalculate', 'APMatching', 'APAdjustment', 'APDeletedDoc', 'APReversedPosting']) k");
			Db.Exec("insert into Vendor (branch, code, name, total_out) values ('HQ', 'T-DNV', 'Denied Vendor', 99)");
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, vendor, amount) values ('HQ', 'INV', 'T-DNV1', 'T-DNV', 500)");
			string user = Profile.pUser;
			Profile.pUser = "T-DENY";
			try
			{
				frmUtility hub = HubForms.Open();
				foreach (string button in new[] { "butPosting", "butCalcVen", "butTransMatch", "butAdjustment", "butDeletedDoc", "butReversedPostList" })
				{
					// Each press must show exactly one dialog, the access-denied notice.
					Ui.Run(() => Ui.Click(hub, button));
					Assert.Equal(new[] { "Information: Access Denied..." }, Ui.Messages);
				}
				// No form beyond the hub opened, and the vendor's seeded 99 shows that no
				// recalculation ran.
				Assert.Equal(new[] { hub }, hub.MdiParent.MdiChildren);
				Assert.Equal(99.0, Db.Value("select total_out from Vendor where code = 'T-DNV'"));
				hub.MdiParent.Close();
			}
			finally { Profile.pUser = user; }
		}

		/// <summary>
		/// Searches only the form's direct child controls and clicks every button whose caption
		/// matches.
		/// </summary>
		static void Click(Form form, string caption)
		{
			foreach (Control c in form.Controls) if (c is Button && c.Text == caption) ((Button)c).PerformClick();
			Application.DoEvents();
		}
	}
}
