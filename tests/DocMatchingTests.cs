using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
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
			Db.Exec("insert into DMAPNote (branch, inv_source, inv_doc, note_source, note_doc, vendor, doc_type, amount) values ('HQ', 'INV', 'M8-OLD', 'CN', 'M8-CN0', 'V8M', 'C', -10)");
			frmAPDocMatching form = Ui.Open(new frmAPDocMatching());
			Ui.Find<ComboBoxEdit>(form, "cmbDocType").EditValue = "Credit Note";
			Ui.Find<TextBox>(form, "txtNoteVen").Text = "V8M";

			DataRowView note = Ui.Row(form, "gridNoteList", "M8-CN1"), inv = Ui.Row(form, "gridInvoiceList", "M8-INV1");
			Assert.NotNull(note);
			Assert.Null(Ui.Row(form, "gridNoteList", "M8-CN0"));
			Assert.NotNull(inv);
			inv["SELECT"] = true;
			inv["note_amt"] = -30.0;
			inv.EndEdit();
			note["note_amt"] = -30.0;
			note.EndEdit();
			Ui.Run(() => Ui.Find<Button>(form, "butNoteSave").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("Record saved"));
			form.Close();

			Assert.Equal(-30.0, Db.Value("select note_amt from DMAPBoth where doc_no = 'M8-INV1'"));
			Assert.Equal(-30.0, Db.Value("select note_amt from DMAPBoth where doc_no = 'M8-CN1'"));
			Assert.Equal(1L, Db.Value("select count(*) from DMAPBoth where doc_no = 'M8-CN0'"));
		}
	}
}
