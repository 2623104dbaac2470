/*
 * Tests the AP inquiry form through its controls: a vendor's documents filtered by a date range
 * and opened into the entry form, the notes tied to an invoice in the associated document view,
 * and the filter lookup switching between vendors and documents. Doc seeds one invoice across
 * DMAPBoth, APHdr and APItm, so both the list and the entry form have rows to show.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using ra.ce.fin.ap;
using Xunit;

namespace AP.Tests
{
	public class InquiryTests
	{
		public InquiryTests() { Db.Open(); }

		[Fact]
		public void InquiryListsAVendorsDocumentsInADateRangeAndOpensOne()
		{
			Db.Exec("insert into Vendor (branch, code, name, term_code, gl_code, curr) values ('HQ', 'V5Q', 'Inquiry Vendor', '30', '2000', 'MYR')");
			// Of the three seeded documents only Q5-INV1 should pass the filters: Q5-INV2 falls
			// after the 31 March end date, and Q5-INV3 has status R instead of A.
			Doc("Q5-INV1", "I", "2025-02-10", "A");
			Doc("Q5-INV2", "I", "2025-06-01", "A");
			Doc("Q5-INV3", "I", "2025-02-12", "R");
			frmInqMain form = Ui.Open(new frmInqMain());
			// Index 1 is the type under which the lookup offers vendor codes, as the lookup test
			// below shows, where index 0 offers document numbers.
			Ui.Find<ComboBox>(form, "cboType").SelectedIndex = 1;
			Ui.Find<TextBox>(form, "txtFilter").Text = "V5Q";
			Ui.Find<ComboBox>(form, "cmbDate").SelectedIndex = 0;
			DateTimePicker from = Ui.Find<DateTimePicker>(form, "dtpFr"), to = Ui.Find<DateTimePicker>(form, "dtpTo");
			from.Value = new DateTime(2025, 1, 1);
			from.Checked = true;
			to.Value = new DateTime(2025, 3, 31);
			to.Checked = true;
			Ui.Find<Button>(form, "butFind").PerformClick();
			// Processes pending window messages, so whatever the find queued has run before the
			// grid is read.
			Application.DoEvents();

			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			Assert.Equal(1, grid.Rows.Count);
			Assert.Equal("Q5-INV1", grid.Rows[0].Cells["doc_no"].Value.ToString());
			Ui.DoubleClick(grid, grid.Rows[0]);
			frmAPEntries entry = null;
			// The last visible entry form among the open forms is taken; if there is none, entry
			// stays null and the next assertion fails.
			foreach (Form f in Application.OpenForms) if (f is frmAPEntries && f.Visible) entry = (frmAPEntries)f;
			Assert.NotNull(entry);
			Assert.Equal("Q5-INV1", Ui.Find<TextBox>(entry, "txtDoc").Text);
			Assert.Equal("V5Q", Ui.Find<TextBox>(entry, "txtVen").Text);
			// One grid line, matching the single APItm line that Doc inserts.
			Assert.Equal(1, Ui.Find<UltraGrid>(entry, "ug").Rows.Count);
			entry.Close();
			form.Close();
		}

		[Fact]
		public void AssociatedDocumentsOfAnInvoiceShowItsTiedNotes()
		{
			Db.Exec("insert into Vendor (branch, code, name, term_code, gl_code, curr) values ('HQ', 'V5A', 'Associated Vendor', '30', '2000', 'MYR')");
			// The invoice carries a note_amt of -30 and the credit note an amount of -30; the
			// DMAPNote row below links the two.
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, currency, rate, amount, note_amt, paid_amt, fr_module, ap_posted, status) values " +
				"('HQ', 'INV', 'A5-INV1', '999', 'V5A', 'I', current_date, current_date, 'MYR', 1, 100, -30, 0, 'AP', true, 'A'), ('HQ', 'CN', 'A5-CN1', '999', 'V5A', 'C', current_date, current_date, 'MYR', 1, -30, 0, 0, 'AP', true, 'A')");
			Db.Exec("insert into DMAPNote (branch, inv_source, inv_doc, note_source, note_doc, vendor, note_doc_date, rate, doc_type, amount) values ('HQ', 'INV', 'A5-INV1', 'CN', 'A5-CN1', 'V5A', current_date, 1, 'C', -30)");
			frmInqMain form = Ui.Open(new frmInqMain());
			Ui.Click(form, "butAscDoc");
			Assert.EndsWith("<Associated Document Inquiry>", form.Text);
			Ui.Find<ComboBox>(form, "cboTypeAsc").SelectedIndex = 0;
			Ui.Run(() => Ui.Click(form, "butAscDocNo"), f => Ui.Pick(f, "doc_no", "A5-INV1"));
			Assert.Equal("A5-INV1", Ui.Find<TextBox>(form, "txtAscDoc").Text);
			Ui.Click(form, "butAscFind");

			UltraGrid grid = Ui.Find<UltraGrid>(form, "ugAscDoc");
			Assert.Equal(1, grid.Rows.Count);
			// The total shows the invoice's own 100 to two decimals, not 100 less the 30 of the
			// note.
			Assert.Equal("100.00", Ui.Find<Label>(form, "lblAscTtlAmt").Text);
			UltraGridRow[] notes = PurchasingTests.Items(grid, grid.Rows[0]);
			// Each row that Items returns for the invoice row is rendered as source, document and
			// amount, and the rows are joined with semicolons, so exactly one note, CN A5-CN1 -30,
			// is expected.
			Assert.Equal("CN A5-CN1 -30", string.Join(";", Array.ConvertAll(notes, n => n.Cells["note_source"].Value + " " + n.Cells["note_doc"].Value + " " + n.Cells["amount"].Value)));
			form.Close();
		}

		[Fact]
		public void FilterValueIsLookedUpAsVendorOrDocument()
		{
			Db.Exec("insert into Vendor (branch, code, name, term_code, gl_code, curr) values ('HQ', 'V5L', 'Lookup Vendor', '30', '2000', 'MYR')");
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, currency, rate, amount, note_amt, paid_amt, fr_module, ap_posted, status) values " +
				"('HQ', 'INV', 'L5-INV1', '999', 'V5L', 'I', current_date, current_date, 'MYR', 1, 40, 0, 0, 'AP', true, 'A')");
			frmInqMain form = Ui.Open(new frmInqMain());
			Ui.Find<ComboBox>(form, "cboType").SelectedIndex = 1;
			Ui.Run(() => Ui.Click(form, "butLookFilter"), f => Ui.Pick(f, "code", "V5L"));
			Assert.Equal("V5L Lookup Vendor", Ui.Find<TextBox>(form, "txtFilter").Text + " " + Ui.Find<Label>(form, "lblFilter").Text);
			Ui.Find<ComboBox>(form, "cboType").SelectedIndex = 0;
			// Changing the type must clear the filter text left over from the vendor lookup.
			Assert.Equal("", Ui.Find<TextBox>(form, "txtFilter").Text);
			Ui.Run(() => Ui.Click(form, "butLookFilter"), f => Ui.Pick(f, "doc_no", "L5-INV1"));
			// For a document the label shows its source, INV, where the vendor lookup showed the
			// vendor's name.
			Assert.Equal("L5-INV1 INV", Ui.Find<TextBox>(form, "txtFilter").Text + " " + Ui.Find<Label>(form, "lblFilter").Text);
			Ui.Click(form, "butFind");
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			Assert.Equal(1, grid.Rows.Count);
			Assert.Equal("L5-INV1", grid.Rows[0].Cells["doc_no"].Value);
			form.Close();
		}

		/// <summary>
		/// The date string is cast to timestamp and used alike as trx, doc and due date. Status is
		/// written only to DMAPBoth, and every document gets an amount of 75 and a single 75 line
		/// in APItm.
		/// </summary>
		static void Doc(string doc, string type, string date, string status)
		{
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, due_date, currency, rate, amount, note_amt, paid_amt, paid, fr_module, ap_posted, status)" +
				" values ('HQ', 'INV', @p0, '999', 'V5Q', @p1, @p2::timestamp, @p2::timestamp, @p2::timestamp, 'MYR', 1, 75, 0, 0, false, 'AP', false, @p3)", doc, type, date, status);
			Db.Exec("insert into APHdr (branch, batch_no, source, doc_no, vendor, doc_type, trx_date, doc_date, due_date, term_code, curr, rate, amount, paid_amt, completed, fr_module)" +
				" values ('HQ', '999', 'INV', @p0, 'V5Q', @p1, @p2::timestamp, @p2::timestamp, @p2::timestamp, '30', 'MYR', 1, 75, 0, true, 'AP')", doc, type, date);
			Db.Exec("insert into APItm (branch, batch_no, source, doc_no, line_no, vendor, gl_code, gl_desc, currency, rate, amount) values ('HQ', '999', 'INV', @p0, 1, 'V5Q', '5000', 'Purchases', 'MYR', 1, 75)", doc);
		}
	}
}
