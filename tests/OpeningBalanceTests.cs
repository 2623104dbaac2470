/*
 * Tests the vendor opening balance form: entering, saving and printing a balance; transferring a
 * ticked balance into an OB document in DMAPBoth and HAPHdr; refusing a transfer when no opening
 * source is set; changing a transferred balance only through Edit; and refusing an edit below what
 * has already been settled against its document. Row finds a grid row by vendor code and returns
 * null when there is none.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using ra.ce.fin.ap;
using ra.ce.fin.apRpt;
using ra.ce.fin.finLib;
using Xunit;

namespace AP.Tests
{
	public class OpeningBalanceTests
	{
		public OpeningBalanceTests() { Db.Open(); }

		static UltraGridRow Row(frmVendOpenBal form, string vendor)
		{
			foreach (UltraGridRow r in Ui.Find<UltraGrid>(form, "ugBalance").Rows)
				if (r.Cells["cust_code"].Value.ToString() == vendor) return r;
			return null;
		}

		[Fact]
		public void BalancesAreEnteredSavedAndPrinted()
		{
			frmVendOpenBal form = Ui.Open(new frmVendOpenBal());
			// V002 is not seeded here, so the test relies on a vendor row already present in the
			// grid.
			Row(form, "V002").Cells["open_bal"].Value = 1250.5;
			Ui.Run(() => Ui.Find<Button>(form, "butSave").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("Record saved"));
			Assert.Equal(1250.5, Db.Value("select open_bal from OpenBal where branch = 'HQ' and type = 'V' and cust_code = 'V002'"));

			Ui.Run(() => Ui.Find<Button>(form, "butPrint").PerformClick());
			// The printed report is reached through APRptMaster.fReport rather than by searching
			// the open forms.
			Form report = APRptMaster.fReport;
			Assert.Equal("Vendor Opening Balance", report.Controls.Find("lblTitle", true)[0].Text);
			Assert.Contains("User = admin", report.Controls.Find("lblFormulas", true)[0].Text);
			DataGridView rows = Ui.Find<DataGridView>(report);
			// At least one printed row must carry V002 with the saved 1250.5.
			Assert.Contains(rows.Rows.Cast<DataGridViewRow>(), r => r.Cells["cust_code"].Value.ToString() == "V002" && (double)r.Cells["open_bal"].Value == 1250.5);
			report.Close();
			form.Close();
		}

		[Fact]
		public void SelectedBalanceIsTransferredToAnApInvoiceOfItsDateAndCurrency()
		{
			Db.Exec("insert into Vendor (branch, code, name, term_code, gl_code, curr) values ('HQ', 'V8T', 'Transfer Vendor', '30', '2000', 'MYR')");
			MainForm main = Ui.Open(new MainForm());
			Ui.Menu(main, "Vendor &Opening Balance").PerformClick();
			frmVendOpenBal form = Ui.Opened<frmVendOpenBal>();
			// The transferred document is expected to carry this date as its doc_date in both
			// tables checked below.
			Ui.Find<DateTimePicker>(form, "dtpDate").Value = new DateTime(2026, 1, 31);
			UltraGridRow row = Row(form, "V8T");
			row.Cells["open_bal"].Value = 80.0;
			HubForms.Tick(Ui.Find<UltraGrid>(form, "ugBalance"), row, "Select");
			Ui.Run(() => Ui.Find<Button>(form, "butUpdate").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("Updated Success"));
			main.Close();

			// The generated document number is read back from the OpenBal row marked as
			// transferred with source OB, then bound as @p0 in the next two queries.
			string doc = (string)Db.Value("select doc_no from OpenBal where cust_code = 'V8T' and source = 'OB' and transfer");
			// Expected as one string: type I, amount 80, posted true, dated 2026-01-31, currency
			// MYR, rate 1.
			Assert.Equal("I 80 true 2026-01-31 MYR 1", Db.Value("select doc_type || ' ' || amount || ' ' || ap_posted || ' ' || doc_date::date || ' ' || currency || ' ' || rate from DMAPBoth where source = 'OB' and doc_no = @p0 and vendor = 'V8T'", doc));
			Assert.Equal("80 2026-01-31 MYR 1", Db.Value("select amount || ' ' || doc_date::date || ' ' || curr || ' ' || rate from HAPHdr where source = 'OB' and doc_no = @p0 and vendor = 'V8T'", doc));
		}

		[Fact]
		public void TransferWithoutOpeningSourceIsRefused()
		{
			Db.Exec("insert into Vendor (branch, code, name, term_code, gl_code, curr) values ('HQ', 'V8O', 'Opening Vendor', '30', '2000', 'MYR')");
			string source = DefaultAP.OpenBalSource;
			// OpenBalSource is static and shared by every test, so its original value is kept and
			// restored in finally even if an assertion inside fails.
			DefaultAP.OpenBalSource = "";
			try
			{
				frmVendOpenBal form = Ui.Open(new frmVendOpenBal());
				UltraGridRow row = Row(form, "V8O");
				row.Cells["open_bal"].Value = 80.0;
				row.Cells["Select"].Value = true;
				Ui.Run(() => Ui.Find<Button>(form, "butUpdate").PerformClick());
				Assert.Contains(Ui.Messages, m => m.Contains("Please set the customer opening balance source first."));
				form.Close();
			}
			finally { DefaultAP.OpenBalSource = source; }
			Assert.Equal(0L, Db.Value("select count(*) from DMAPBoth where vendor = 'V8O'"));
			Assert.Equal(0L, Db.Value("select count(*) from HAPHdr where vendor = 'V8O'"));
			// "transfer is not true" matches both false and null, so the 80 is saved but remains
			// untransferred.
			Assert.Equal(80.0, Db.Value("select open_bal from OpenBal where cust_code = 'V8O' and transfer is not true"));
		}

		[Fact]
		public void TransferredBalanceIsEditedIntoItsDocument()
		{
			Db.Exec("insert into Vendor (branch, code, name, term_code, gl_code, curr) values ('HQ', 'V8E', 'Edit Vendor', '30', '2000', 'MYR')");
			// The insert has no column list, so the values follow the table's column order; the
			// true, 'OB', 'E8-OB1' values point this balance at the OB document that the next two
			// inserts create.
			Db.Exec("insert into OpenBal values ('HQ', 'V', 'V8E', now(), now(), 'MYR', 1, 100, true, 'OB', 'E8-OB1')");
			Db.Exec("insert into HAPHdr (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, curr, rate, amount, paid_amt, fr_module) values ('HQ', 'OB', 'E8-OB1', '999', 'V8E', 'I', now(), now(), 'MYR', 1, 100, 0, 'AP')");
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, currency, rate, amount, note_amt, paid_amt, fr_module, ap_posted, status) values ('HQ', 'OB', 'E8-OB1', '999', 'V8E', 'I', now(), now(), 'MYR', 1, 100, 0, 0, 'AP', true, 'A')");
			frmVendOpenBal form = Ui.Open(new frmVendOpenBal());
			UltraGridRow row = Row(form, "V8E");
			// Before Edit is pressed, the assignment alone must raise the message that a
			// transferred balance cannot change.
			Ui.Run(() => row.Cells["open_bal"].Value = 150.0);
			Assert.Contains(Ui.Messages, m => m.Contains("This opening balance has been transfered. Cannot change."));
			Ui.Find<Button>(form, "butEdit").PerformClick();
			Assert.False(Ui.Find<Button>(form, "butUpdate").Enabled);
			row.Cells["open_bal"].Value = 150.0;
			row.Cells["Select"].Value = true;
			Ui.Run(() => Ui.Find<Button>(form, "butSave").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("Record saved"));
			// Update is disabled during the edit and is enabled again once the save finishes.
			Assert.True(Ui.Find<Button>(form, "butUpdate").Enabled);
			form.Close();

			// The edit must reach all three copies, so DMAPBoth, HAPHdr and OpenBal each hold 150.
			Assert.Equal(150.0, Db.Value("select amount from DMAPBoth where source = 'OB' and doc_no = 'E8-OB1'"));
			Assert.Equal(150.0, Db.Value("select amount from HAPHdr where source = 'OB' and doc_no = 'E8-OB1'"));
			Assert.Equal(150.0, Db.Value("select open_bal from OpenBal where cust_code = 'V8E'"));
		}

		[Fact]
		public void EditedBalanceBelowWhatIsPaidIsRefused()
		{
			Db.Exec("insert into Vendor (branch, code, name, term_code, gl_code, curr) values ('HQ', 'V8F', 'Floor Vendor', '30', '2000', 'MYR')");
			Db.Exec("insert into OpenBal values ('HQ', 'V', 'V8F', now(), now(), 'MYR', 1, 100, true, 'OB', 'F8-OB1')");
			// The document is 100 with a note_amt of -10 and a paid_amt of 70, so the floor of 60
			// in the expected message equals 70 plus -10.
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, currency, rate, amount, note_amt, paid_amt, fr_module, ap_posted, status) values ('HQ', 'OB', 'F8-OB1', '999', 'V8F', 'I', now(), now(), 'MYR', 1, 100, -10, 70, 'AP', true, 'A')");
			frmVendOpenBal form = Ui.Open(new frmVendOpenBal());
			Ui.Find<Button>(form, "butEdit").PerformClick();
			UltraGridRow row = Row(form, "V8F");
			Ui.Run(() => row.Cells["open_bal"].Value = 50.0);
			Assert.Contains(Ui.Messages, m => m.Contains("This opening balance could not less than 60"));
			// The refused value is rolled back, leaving 100 in the cell.
			Assert.Equal(100.0, row.Cells["open_bal"].Value);
			row.Cells["Select"].Value = true;
			Ui.Run(() => Ui.Find<Button>(form, "butSave").PerformClick());
			form.Close();
			// Saving afterwards must leave the 100 unchanged in both DMAPBoth and OpenBal.
			Assert.Equal(100.0, Db.Value("select amount from DMAPBoth where source = 'OB' and doc_no = 'F8-OB1'"));
			Assert.Equal(100.0, Db.Value("select open_bal from OpenBal where cust_code = 'V8F'"));
		}
	}
}
