/*
 * Runs the AP transfer to GL through the posting screens opened from the utility hub, both per
 * document and per batch. It then checks what moves from the live AP tables to the history and GL
 * tables. The static helpers at the end seed a completed 300 invoice with items of 200 and 100,
 * seed an open batch, and find rows in a screen's grid. A vendor inserted without a GL code makes
 * a transfer fail, so the error listing and a batch left unposted can be checked. Tests that
 * change APPostingMethod restore it in finally.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using ra.ce.fin.ap;
using ra.ce.common;
using ra.ce.fin.finLib;
using Xunit;

namespace AP.Tests
{
	public class ClosingTests
	{
		/// <summary>
		/// xUnit creates a new instance for every test, so the connection is opened before each
		/// one.
		/// </summary>
		public ClosingTests() { Db.Open(); }

		[Fact]
		public void ClosingPostsTheMarkedDocumentsToGLAndListsTheFailures()
		{
			Db.Exec("insert into Vendor (branch, code, name) values ('HQ', 'T-CLNOGL', 'No account')");
			// The apostrophe in T-CL'1 has to survive the transfer; the checks below pass it as
			// the parameter @p0.
			Invoice("T-CL'1", "V001", null);
			Invoice("T-CL2", "T-CLNOGL", null);
			frmUtility hub = HubForms.Open();
			Ui.Click(hub, "butPosting");
			frmClosing form = Ui.Opened<frmClosing>();
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			Ui.Row(grid, "T-CL'1").Cells["Select"].Value = true;
			Ui.Row(grid, "T-CL2").Cells["Select"].Value = true;
			Ui.Run(() => Ui.Click(form, "butOK"));
			Assert.Contains("Transfering process completed.", string.Join("|", Ui.Messages));

			Assert.Equal(0L, Db.Value("select count(*) from APHdr where doc_no = @p0", "T-CL'1"));
			Assert.Equal(300.0, Db.Value("select amount from HAPHdr where doc_no = @p0", "T-CL'1"));
			// The GL history holds 200 on 5000 and 100 on 5100 against -300 on 2000, which sums to
			// zero.
			Assert.Equal("2000 -300;5000 200;5100 100", Db.Value("select string_agg(gl_code || ' ' || amount, ';' order by gl_code) from HGLItm where doc_no = @p0", "T-CL'1"));
			Assert.Equal(true, Db.Value("select ap_posted from DMAPBoth where doc_no = @p0", "T-CL'1"));
			// T-CL2's vendor has no GL code, so it stays in APHdr and is reported as the one
			// error. Only the transferred document leaves the grid.
			Assert.Equal(1L, Db.Value("select count(*) from APHdr where doc_no = 'T-CL2'"));
			Assert.Null(Ui.Row(grid, "T-CL'1"));
			Assert.Contains("There are 1 documents encountered error", Ui.Find<Label>(form, "lblTxt").Text);

			// butPrint opens the error list, and its second column holds the failed document
			// number.
			Ui.Click(form, "butPrint");
			frmClosingErr errors = Ui.Opened<frmClosingErr>();
			DataGridView list = Ui.Find<DataGridView>(errors);
			Assert.Equal(1, list.Rows.Count);
			Assert.Equal("T-CL2", list.Rows[0].Cells[1].Value);
			errors.Close();
			hub.MdiParent.Close();
		}

		[Fact]
		public void BatchClosingPostsTheMarkedBatchAndFlagsItPosted()
		{
			Batch("T-B1");
			Invoice("T-BC'1", "V001", "T-B1");
			Invoice("T-BC2", "V002", "T-B1");
			string method = DefaultAP.APPostingMethod;
			DefaultAP.APPostingMethod = "1";
			try
			{
				frmUtility hub = HubForms.Open();
				Ui.Click(hub, "butPosting");
				frmClosingPRByBatch form = Ui.Opened<frmClosingPRByBatch>();
				UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
				Assert.Equal(grid.Rows.Count, Ui.Find<DataGridView>(grid).Rows.Count);
				// After btnMark and OK, both T-B1 documents are still in APHdr. The transfer
				// happens only once the batch's own Select cell is set.
				Ui.Click(form, "btnMark");
				Ui.Run(() => Ui.Click(form, "butOK"));
				Assert.Equal(2L, Db.Value("select count(*) from APHdr where batch_no = 'T-B1'"));
				Batch(grid, "T-B1").Cells["Select"].Value = true;
				Ui.Run(() => Ui.Click(form, "butOK"));
				Assert.Contains("Transfering process completed.", string.Join("|", Ui.Messages));
				// Posting flags the batch Y with the posting user and creates a GL batch of the
				// same number, still N, whose description comes from the APBatch seed.
				Assert.Equal("Y admin", Db.Value("select postedyn || ' ' || postedby from APBatch where batchno = 'T-B1'"));
				Assert.Equal("Batch T-B1 N", Db.Value("select description || ' ' || postedyn from GLBatch where batchno = 'T-B1'"));
				Assert.Equal(0L, Db.Value("select count(*) from APHdr where batch_no = 'T-B1'"));
				Assert.Equal(2L, Db.Value("select count(*) from HAPHdr where batch_no = 'T-B1'"));
				// The GL lines of both invoices together sum to zero, and the posted batch drops
				// off the grid.
				Assert.Equal(0.0, Db.Value("select sum(amount) from HGLItm where doc_no in (@p0, 'T-BC2')", "T-BC'1"));
				Assert.Null(Batch(grid, "T-B1"));

				Db.Exec("insert into Vendor (branch, code, name) values ('HQ', 'T-BNOGL', 'No account')");
				Batch("T-B3");
				// A batch whose only invoice belongs to a vendor with no GL code; butFilter
				// reloads the grid so the batch shows.
				Invoice("T-B3F", "T-BNOGL", "T-B3");
				Ui.Click(form, "butFilter");
				Batch(grid, "T-B3").Cells["Select"].Value = true;
				Ui.Run(() => Ui.Click(form, "butOK"));
				Assert.Contains("There are 1 documents encountered error", Ui.Find<Label>(form, "lblTxt").Text);
				// One failed document keeps the whole batch at N.
				Assert.Equal("N", Db.Value("select postedyn from APBatch where batchno = 'T-B3'"));
				Assert.NotNull(Batch(grid, "T-B3"));    // listed again, so it can be transferred once mended
				hub.MdiParent.Close();
			}
			finally { DefaultAP.APPostingMethod = method; }
		}

		[Fact]
		public void ClosingListsCompletedDocumentsByVendorAndDateAndRefusesATransferWithNoneMarked()
		{
			// Unlike the no-GL vendors, this one has GL code 2000.
			Db.Exec("insert into Vendor (branch, code, name, gl_code) values ('HQ', 'T-CLF', 'Filter Vendor', '2000')");
			Invoice("T-CLF1", "T-CLF", null);
			// T-CLF2 is not completed and T-CLF3 is moved three months back. With the vendor
			// filter and chkByDate on, only T-CLF1 remains, totalling 300.
			Invoice("T-CLF2", "T-CLF", null, false);
			Invoice("T-CLF3", "T-CLF", null);
			Db.Exec("update APHdr set doc_date = doc_date - interval '3 months' where doc_no = 'T-CLF3'");
			frmUtility hub = HubForms.Open();
			Ui.Click(hub, "butPosting");
			frmClosing form = Ui.Opened<frmClosing>();
			Ui.Find<TextBox>(form, "txtVen").Text = "T-CLF";
			Ui.Find<CheckBox>(form, "chkByDate").Checked = true;
			Ui.Click(form, "butFilter");
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			Assert.Equal(new[] { "T-CLF1" }, Docs(grid));
			Assert.Equal("Total Amount     : 300", Ui.Find<Label>(form, "lblDAmount").Text);

			// OK with nothing marked is refused with a message. All three headers stay in APHdr,
			// and no GL header exists for the vendor.
			Ui.Run(() => Ui.Click(form, "butOK"));
			Assert.Contains("No Document Selected.", string.Join("|", Ui.Messages));
			Assert.Equal(3L, Db.Value("select count(*) from APHdr where vendor = 'T-CLF'"));
			Assert.Equal(0L, Db.Value("select count(*) from HGLHdr where cust_ven = 'T-CLF'"));
			hub.MdiParent.Close();
		}

		[Fact]
		public void BatchWithPendingDocumentsIsClosedOnlyWhenTheUserProceedsAndStaysOpenUntilTheyArePosted()
		{
			Batch("T-B2");
			Invoice("T-BP1", "V001", "T-B2");
			// T-BP2 is left incomplete, so the batch has one pending document.
			Invoice("T-BP2", "V001", "T-B2", false);
			string method = DefaultAP.APPostingMethod;
			DefaultAP.APPostingMethod = "1";
			try
			{
				frmUtility hub = HubForms.Open();
				Ui.Click(hub, "butPosting");
				frmClosingPRByBatch form = Ui.Opened<frmClosingPRByBatch>();
				UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
				Batch(grid, "T-B2").Cells["Select"].Value = true;
				// The handler acts only on the question that mentions pending: it answers No and
				// returns true. For any other form it returns false.
				Ui.Run(() => Ui.Click(form, "butOK"), f => { if (!Ui.Text(f).Contains("pending")) return false; f.DialogResult = DialogResult.No; f.Close(); return true; });
				Assert.Contains("Batch No :T-B2  still have 1 pending document to be approved.Do you still want to proceed?", string.Join("|", Ui.Messages));
				// Answering No changes nothing: both headers stay, the batch is N with no
				// postedby, and no GL batch exists.
				Assert.Equal(2L, Db.Value("select count(*) from APHdr where batch_no = 'T-B2'"));
				Assert.Equal("N", Db.Value("select postedyn || coalesce(postedby, '') from APBatch where batchno = 'T-B2'"));
				Assert.Equal(0L, Db.Value("select count(*) from GLBatch where batchno = 'T-B2'"));

				Batch(grid, "T-B2").Cells["Select"].Value = true;
				// Without a handler the run goes ahead. T-BP1 moves to history and T-BP2 stays,
				// and the batch gets postedby admin but remains N, with one GL batch row.
				Ui.Run(() => Ui.Click(form, "butOK"));
				Assert.Equal("T-BP2", Db.Value("select string_agg(doc_no, ';') from APHdr where batch_no = 'T-B2'"));
				Assert.Equal(1L, Db.Value("select count(*) from HAPHdr where doc_no = 'T-BP1'"));
				Assert.Equal("Nadmin", Db.Value("select postedyn || coalesce(postedby, '') from APBatch where batchno = 'T-B2'"));
				Assert.Equal(1L, Db.Value("select count(*) from GLBatch where batchno = 'T-B2'"));

				// Once T-BP2 is completed and the grid is refreshed, the batch posts with only the
				// completion message. It becomes Y, gains a second GL batch row and leaves the
				// grid.
				Db.Exec("update APHdr set completed = true where doc_no = 'T-BP2'");
				Ui.Click(form, "butFilter");
				Batch(grid, "T-B2").Cells["Select"].Value = true;
				Ui.Run(() => Ui.Click(form, "butOK"));
				Assert.Equal(new[] { "Information: Transfering process completed." }, Ui.Messages);
				Assert.Equal(0L, Db.Value("select count(*) from APHdr where batch_no = 'T-B2'"));
				Assert.Equal("Yadmin", Db.Value("select postedyn || coalesce(postedby, '') from APBatch where batchno = 'T-B2'"));
				Assert.Equal(2L, Db.Value("select count(*) from GLBatch where batchno = 'T-B2'"));
				Assert.Null(Batch(grid, "T-B2"));
				hub.MdiParent.Close();
			}
			finally { DefaultAP.APPostingMethod = method; }
		}

		// ---- test data: a completed invoice of 300 (items 200 on 5000 and 100 on 5100), in a batch or not

		internal static void Invoice(string doc, string vendor, string batch, bool completed = true)
		{
			// A null batch falls back to "999". The parameters are @p0 doc, @p1 vendor, @p2 batch
			// and @p3 completed, and the header, both items and the DMAPBoth row share them.
			Db.Exec("insert into APHdr (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, curr, rate, amount, completed, created_by, fr_module) " +
				"values ('HQ', 'INV', @p0, @p2, @p1, 'I', now(), now(), 'MYR', 1, 300, @p3, 'admin', 'AP')", doc, vendor, batch ?? "999", completed);
			Db.Exec("insert into APItm (branch, source, doc_no, line_no, batch_no, vendor, gl_code, gl_desc, currency, rate, amount) values " +
				"('HQ', 'INV', @p0, 1, @p2, @p1, '5000', 'Purchases', 'MYR', 1, 200), ('HQ', 'INV', @p0, 2, @p2, @p1, '5100', 'Freight Charges', 'MYR', 1, 100)", doc, vendor, batch ?? "999");
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, amount, fr_module) values ('HQ', 'INV', @p0, @p2, @p1, 'I', 300, 'AP')", doc, vendor, batch ?? "999");
		}

		internal static void Batch(string batch)
		{
			// The batch is seeded with a total of 600 over 2 transactions, the size of two seeded
			// invoices, and posted N. Its description is "Batch " plus its number, which the GL
			// batch later shows.
			Db.Exec("insert into APBatch (branchid, batchno, financeperiod, description, batchtotalamt, totaltrx, printedyn, createdby, datecreated, postedyn) " +
				"values ('HQ', @p0, to_char(now(), 'YYYYMM'), 'Batch ' || @p0, 600, 2, 'N', 'admin', now(), 'N')", batch);
		}

		internal static UltraGridRow Batch(UltraGrid grid, string batch)
		{
			// Returns the first row whose batchno matches, or null; the tests use null to confirm
			// a batch has left the grid.
			foreach (UltraGridRow row in grid.Rows)
				if (row.Cells["batchno"].Value.ToString() == batch) return row;
			return null;
		}

		internal static string[] Docs(UltraGrid grid)
		{
			// Collects doc_no values in grid order so they can be compared against an expected
			// array.
			var docs = new System.Collections.Generic.List<string>();
			foreach (UltraGridRow row in grid.Rows) docs.Add(row.Cells["doc_no"].Value.ToString());
			return docs.ToArray();
		}
	}
}
