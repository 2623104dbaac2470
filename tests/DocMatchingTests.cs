/*
 * Drives the document matching form through its controls and checks both its grids and the saved
 * rows: a credit note matched to an invoice, and a payment matched to one of two invoices. Each
 * test seeds its vendor and documents with SQL, presses Save, then reads DMAPBoth back to see
 * which note_amt or paid_amt values were written.
 */
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using ra.ce.fin.ap;
using Xunit;

namespace AP.Tests
{
	public class DocMatchingTests
	{
		public DocMatchingTests() { Db.Open(); }

		[Fact]
		public void CreditNoteMatchedToInvoiceIsSaved()
		{
			Db.Exec("insert into Vendor (branch, code, name, term_code, gl_code, curr) values ('HQ', 'V8M', 'Matching Vendor', '30', '2000', 'MYR')");
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, due_date, currency, rate, amount, fr_module, status)" +
				" values ('HQ', 'INV', 'M8-INV1', '999', 'V8M', 'I', current_date, current_date, current_date, 'MYR', 1, 100, 'AP', 'A')," +
				" ('HQ', 'CN', 'M8-CN1', '999', 'V8M', 'C', current_date, current_date, current_date, 'MYR', 1, 30, 'AP', 'A')," +
				" ('HQ', 'CN', 'M8-CN0', '999', 'V8M', 'C', current_date, current_date, current_date, 'MYR', 1, 10, 'AP', 'A')");
			// M8-CN0 already has a DMAPNote row against another invoice, and the test expects it
			// to be left out of the note list while M8-CN1, which has no such row, is shown.
			Db.Exec("insert into DMAPNote (branch, inv_source, inv_doc, note_source, note_doc, vendor, doc_type, amount) values ('HQ', 'INV', 'M8-OLD', 'CN', 'M8-CN0', 'V8M', 'C', -10)");
			frmAPDocMatching form = Ui.Open(new frmAPDocMatching());
			Ui.Find<ComboBoxEdit>(form, "cmbDocType").EditValue = "Credit Note";
			Ui.Click(form, "butFindNote");
			Assert.NotNull(Ui.Row(form, "gridNoteList", "M8-CN1"));
			Ui.Find<TextBox>(form, "txtNoteVen").Text = "V8M";

			DataRowView note = Ui.Row(form, "gridNoteList", "M8-CN1"), inv = Ui.Row(form, "gridInvoiceList", "M8-INV1");
			Assert.NotNull(note);
			Assert.Null(Ui.Row(form, "gridNoteList", "M8-CN0"));
			Assert.NotNull(inv);
			// The same -30 is typed on the invoice and on the credit note, and the checks below
			// expect exactly that figure in each row's note_amt after saving.
			Ui.Type(Ui.Cell(Ui.Find<GridControl>(form, "gridInvoiceList"), "doc_no", "M8-INV1", "note_amt"), "-30");
			Ui.Type(Ui.Cell(Ui.Find<GridControl>(form, "gridNoteList"), "doc_no", "M8-CN1", "note_amt"), "-30");
			Ui.Run(() => Ui.Find<Button>(form, "butNoteSave").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("Record saved"));
			form.Close();

			Assert.Equal(-30.0, Db.Value("select note_amt from DMAPBoth where doc_no = 'M8-INV1'"));
			Assert.Equal(-30.0, Db.Value("select note_amt from DMAPBoth where doc_no = 'M8-CN1'"));
			// The already tied note must still exist as a single row, so saving neither removes
			// nor duplicates it.
			Assert.Equal(1L, Db.Value("select count(*) from DMAPBoth where doc_no = 'M8-CN0'"));
		}

		[Fact]
		public void PaymentIsListedWithItsInvoicesAndTheMatchIsSaved()
		{
			Db.Exec("insert into Vendor (branch, code, name) values ('HQ', 'V8P', 'Paid Vendor')");
			Ui.Invoice("M8-INV2", "V8P", 100);
			Ui.Invoice("M8-INV3", "V8P", 50);
			// A posted payment of 100 for the vendor, which must appear in the note list once the
			// Payment type and the vendor are set.
			Db.Exec("insert into CBBoth (branch, source, doc_no, cb_type, trx_type, cust_code, curr, rate, amount, posted, doc_date) values ('HQ', 'PV', 'M8-PAY1', 'P', 'O', 'V8P', 'MYR', 1, 100, true, current_date)");
			MainForm main = Ui.Open(new MainForm());
			Ui.Menu(main, "Document &Matching").PerformClick();
			frmAPDocMatching form = Ui.Opened<frmAPDocMatching>();
			Ui.Find<ComboBoxEdit>(form, "cmbDocType").EditValue = "Payment";
			Ui.Find<TextBox>(form, "txtNoteVen").Text = "V8P";

			Assert.NotNull(Ui.Row(form, "gridNoteList", "M8-PAY1"));
			Ui.Type(Ui.Cell(Ui.Find<GridControl>(form, "gridInvoiceList"), "doc_no", "M8-INV2", "paid_amt"), "100");
			Ui.Run(() => Ui.Find<Button>(form, "butNoteSave").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("Record saved"));
			main.Close();
			// Rows are joined in doc_no order, so "100 0" means M8-INV2 took the whole 100 and
			// M8-INV3, which had nothing typed, kept 0.
			Assert.Equal("100 0", Db.Value("select string_agg(paid_amt::text, ' ' order by doc_no) from DMAPBoth where doc_no in ('M8-INV2', 'M8-INV3')"));
		}
	}
}
