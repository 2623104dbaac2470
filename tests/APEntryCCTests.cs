/*
 * End-to-end tests of the job-linked supplier invoice entry form, driven through its controls by
 * the Ui helper and checked by reading the database through Db. Each test builds its own rows,
 * fills or finds a document, saves or deletes it, then compares joined column values as one string
 * so a single query checks several fields. The constructor opens the database and switches on the
 * two settings the form depends on. Dispose closes any form a test left open and restores both
 * settings. The tests cover new invoices, credit notes, job lists, other-job details,
 * request-for-payment ties, delivery order import, deletion and refused saves.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using ra.ce.common;
using ra.ce.fin.ap;
using Xunit;

namespace AP.Tests
{
	/// <summary>The CargoCare entry form, reached from the supplier invoice list when jobs are linked to CargoCare.</summary>
	public class APEntryCCTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance of the class for each test, so these fields hold the
		/// settings as they were before that test's constructor changed them, and Dispose writes
		/// them back.
		/// </summary>
		readonly bool jobRelated = SystemSetting.bJobRelated;
		readonly string opLink = SystemSetting.sOpLink;

		public APEntryCCTests()
		{
			// The tests expect the supplier invoice list to open frmAPEntries_NewCC while these
			// two settings hold.
			Db.Open();
			SystemSetting.bJobRelated = true;
			SystemSetting.sOpLink = "CC";
		}

		public void Dispose()
		{
			// ToArray copies the collection first, because closing a form removes it from
			// Application.OpenForms during the loop.
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close();
			SystemSetting.bJobRelated = jobRelated;
			SystemSetting.sOpLink = opLink;
		}

		[Fact]
		public void NewInvoiceFromTheMenuIsSavedFoundAndEdited()
		{
			// This case starts from the main menu so the path through the list's New button is
			// covered as well as the entry form.
			MainForm main = Ui.Open(new MainForm());
			Ui.Menu(main, "&Supplier Invoices").PerformClick();
			Application.DoEvents();
			frmAPList list = Ui.Opened<frmAPList>();
			Ui.Click(list, "butNew");
			frmAPEntries_NewCC form = Ui.Opened<frmAPEntries_NewCC>();
			Assert.Equal("INV", Ui.Find<TextBox>(form, "txtSource").Text);
			// The document number is shown before any save, and it is the key for every later
			// query in this test.
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			// The vendor total is read before saving so the check after the edit can compare
			// against it.
			double before = (double)Db.Value("select coalesce(total_out, 0) from Vendor where code = 'V002'");
			Ui.Run(() => Ui.Click(form, "ButLookVen"), f => Ui.Pick(f, "code", "V002"));
			Assert.Equal("Beta Logistics", Ui.Find<Label>(form, "lblVen").Text);
			Ui.Run(() => Ui.Click(form, "butLookCrd"), f => Ui.Pick(f, "code", "0"));
			Assert.Equal("Cash on delivery", Ui.Find<Label>(form, "lblTerm").Text);
			Ui.Find<DateTimePicker>(form, "DocDate").Value = new DateTime(2026, 3, 10);
			Ui.Tab(form, "payment");
			Ui.Run(() => Ui.Click(form, "butLookCurrency"), f => Ui.Pick(f, "code", "USD"));
			// Picking the USD currency fills the exchange rate, here 4.5, which is saved on the
			// header.
			Assert.Equal("4.5", Ui.Find<TextBox>(form, "NumRate").Text);
			// Two lines of 100 and 25.5 make the header amount 125.5 checked below.
			Ui.Line(form, "5000", 100);
			Ui.Line(form, "5100", 25.5);
			// An extra line with an empty amount is typed, and the saved line count stays at 2, so
			// a blank line is not stored.
			Ui.TypeLine(Ui.Find<UltraGrid>(form, "ug"), "amount", "");
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Contains(Ui.Messages, m => m.Contains("saved"));
			Assert.Equal("V002|0|USD|4.5|125.5|2026-03-10", Db.Value("select vendor || '|' || term_code || '|' || curr || '|' || rate || '|' || amount || '|' || to_char(doc_date, 'YYYY-MM-DD') from APHdr where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal("2:5000 100;5100 25.5", Db.Value("select count(*) || ':' || string_agg(gl_code || ' ' || amount, ';' order by line_no) from APItm where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal("I|125.5|A", Db.Value("select doc_type || '|' || amount || '|' || status from DMAPBoth where source = 'INV' and doc_no = @p0", doc));
			// The document number is the source counter's last_no padded to six digits, for
			// example 42 becomes 000042.
			Assert.Equal(doc, Convert.ToInt32(Db.Value("select last_no from SourceAutoNo where branch = 'HQ' and code = 'INV'")).ToString("000000"));

			Ui.Run(() => Ui.Click(form, "butFind"), f => Ui.Pick(f, "doc_no", doc));
			Assert.Equal("V002", Ui.Find<TextBox>(form, "txtVen").Text);
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			Assert.Equal(2, grid.Rows.Count);
			grid.Rows[1].Cells["amount"].Value = 50.0;
			Ui.Find<TextBox>(form, "txtNarra").Text = "freight corrected";
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Equal("150|freight corrected", Db.Value("select amount || '|' || remark from APHdr where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(150.0, Db.Value("select amount from DMAPBoth where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(before + 150, Db.Value("select total_out from Vendor where code = 'V002'"));
			main.Close();
		}

		[Fact]
		public void CreditNoteTiedToAnInvoiceLowersItsOutstanding()
		{
			// Setup invoice of 200 that the credit note is tied to.
			Ui.Invoice("C-INV1", "V001", 200);
			frmAPEntries_NewCC form = Ui.NewEntry<frmAPEntries_NewCC>();
			// Changing the source to CN turns the entry into a credit note, and the document
			// number is read after the change.
			Ui.Find<TextBox>(form, "txtSource").Text = "CN";
			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Line(form, "5900", 30);
			Ui.Tab(form, "orgDoc");
			// The 30 tied against C-INV1 equals the note's one line of 30. The refused-save test
			// shows a mismatch is not accepted.
			Ui.Run(() => Ui.Click(form, "butNewOrgDoc"), f => Ui.Tie(f, "C-INV1", "30"));
			Assert.Equal(1, Ui.Find<UltraGrid>(form, "ugOrgDoc").Rows.Count);
			Ui.Run(() => Ui.Click(form, "butSave"));
			form.Close();
			// The note is stored negative, as -30, with note_amt 30 and marked paid.
			Assert.Equal("C|-30|30|true", Db.Value("select doc_type || '|' || amount || '|' || note_amt || '|' || paid from DMAPBoth where source = 'CN' and doc_no = @p0", doc));
			Assert.Equal("C-INV1|C|-30", Db.Value("select inv_doc || '|' || doc_type || '|' || amount from DMAPNote where note_source = 'CN' and note_doc = @p0", doc));
			// Outstanding on the invoice is 200 + (-30) - 0 = 170.
			Assert.Equal(170.0, Db.Value("select amount + note_amt - paid_amt from DMAPBoth where source = 'INV' and doc_no = 'C-INV1'"));
		}

		[Fact]
		public void CargoCareJobsAreAttachedSavedAndShownAgain()
		{
			Db.Exec("insert into JCOMBINE values ('C-JOB1', '00', '1', '2026-03-01'), ('C-JOB2', '00', '2', '2026-03-02')");
			frmAPEntries_NewCC form = Ui.NewEntry<frmAPEntries_NewCC>();
			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Line(form, "5000", 70);
			Ui.Tab(form, "jobinfo");
			Ui.Run(() => Ui.Click(form, "butAddJob"), f => Ui.Pick(f, "job_no", "C-JOB1"));
			Ui.Run(() => Ui.Click(form, "butAddJob"), f => Ui.Pick(f, "job_no", "C-JOB2"));
			Assert.Equal(2, Ui.Find<UltraGrid>(form, "ugJobInfo").Rows.Count);
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Equal("C-JOB1 00;C-JOB2 00", Db.Value("select string_agg(job_no || ' ' || sub_job, ';' order by job_no) from DMAPJob where source = 'INV' and doc_no = @p0", doc));

			// Saving again after a reload still leaves two DMAPJob rows, so a save replaces the
			// job list instead of adding to it.
			Ui.Run(() => Ui.Click(form, "butFind"), f => Ui.Pick(f, "doc_no", doc));
			UltraGrid jobs = Ui.Find<UltraGrid>(form, "ugJobInfo");
			// The grid shows a trx_type word for each job, not the raw value stored in JCOMBINE.
			Assert.Equal("C-JOB1 IMPORT;C-JOB2 EXPORT", string.Join(";", new[] { jobs.Rows[0], jobs.Rows[1] }.Select(r => r.Cells["job_no"].Text + " " + r.Cells["trx_type"].Text)));
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Equal(2L, Db.Value("select count(*) from DMAPJob where source = 'INV' and doc_no = @p0", doc));
			form.Close();
		}

		[Fact]
		public void RequestForPaymentTiedAddsItsLinesAndJobsAndPaysTheInvoice()
		{
			Db.Exec("insert into JCOMBINE values ('C-JOB3', '00', '2', '2026-03-03')");
			// A posted payment request of 90 for V003 with lines of 60 and 30 on one job.
			Db.Exec("insert into CBBoth (branch, source, doc_no, cb_type, batch_no, trx_date, doc_date, trx_type, cust_code, curr, rate, amount, posted) values ('HQ', 'PV', 'C-RP1', 'P', '999', current_date, current_date, 'R', 'V003', 'MYR', 1, 90, true)");
			Db.Exec("insert into HCBItmReqPayment values ('HQ', 'PV', 'C-RP1', 1, 'C-JOB3', '5000', 'Haulage', 60), ('HQ', 'PV', 'C-RP1', 2, 'C-JOB3', '5100', 'Handling', 30)");
			frmAPEntries_NewCC form = Ui.NewEntry<frmAPEntries_NewCC>();
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Tab(form, "request");
			// The same request is picked twice, yet the form holds two lines and one job, so the
			// second pick adds nothing. The vendor comes from the request.
			Ui.Run(() => Ui.Click(form, "btnNewReqPayment"), f => Ui.Pick(f, "doc_no", "C-RP1"));
			Ui.Run(() => Ui.Click(form, "btnNewReqPayment"), f => Ui.Pick(f, "doc_no", "C-RP1"));
			Assert.Equal("V003", Ui.Find<TextBox>(form, "txtVen").Text);
			Assert.Equal(2, Ui.Find<UltraGrid>(form, "ug").Rows.Count);
			Assert.Equal(1, Ui.Find<UltraGrid>(form, "ugJobInfo").Rows.Count);
			Ui.Run(() => Ui.Click(form, "butSave"));
			form.Close();
			Assert.Equal("5000 Haulage 60;5100 Handling 30", Db.Value("select string_agg(gl_code || ' ' || gl_desc || ' ' || amount, ';' order by line_no) from APItm where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal("C-JOB3", Db.Value("select string_agg(job_no, ';') from DMAPJob where source = 'INV' and doc_no = @p0", doc));
			// The request is tied as a P note of 90, and the invoice shows paid_amt 90 against its
			// amount of 90, so it is marked paid.
			Assert.Equal("PV C-RP1 P 90", Db.Value("select note_source || ' ' || note_doc || ' ' || doc_type || ' ' || amount from DMAPNote where inv_source = 'INV' and inv_doc = @p0", doc));
			Assert.Equal("PV C-RP1 90", Db.Value("select source || ' ' || doc_no || ' ' || amount from HCBItm where inv_source = 'INV' and inv_doc = @p0", doc));
			Assert.Equal("90|90|true", Db.Value("select amount || '|' || paid_amt || '|' || paid from DMAPBoth where source = 'INV' and doc_no = @p0", doc));
		}

		[Fact]
		public void OtherJobInfoIsRecordedWithTheInvoice()
		{
			frmAPEntries_NewCC form = Ui.NewEntry<frmAPEntries_NewCC>();
			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Line(form, "5000", 45);
			Ui.Tab(form, "jobinfo");
			Ui.Find<CheckBox>(form, "chkOtherJob").Checked = true;
			// Ticking the box shows the group of other-job fields.
			Assert.True(Ui.Find<GroupBox>(form, "grpBoxOthers").Visible);
			Ui.Find<TextBox>(form, "txtOtherJob").Text = "OJ-77";
			Ui.Find<TextBox>(form, "txtCustRefNo").Text = "REF-9";
			Ui.Find<TextBox>(form, "txtCargoDesc1").Text = "2 pallets";
			Ui.Find<TextBox>(form, "txtCargoDesc2").Text = "fragile";
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Equal("OJ-77|REF-9|2 pallets|fragile", Db.Value("select job_no || '|' || cust_ref_no || '|' || cargodesc1 || '|' || cargodesc2 from DMAPOtherJob where source = 'INV' and doc_no = @p0", doc));
			// The header is flagged job_related even though only other-job details were given.
			Assert.Equal(true, Db.Value("select job_related from APHdr where source = 'INV' and doc_no = @p0", doc));

			Ui.Run(() => Ui.Click(form, "butFind"), f => Ui.Pick(f, "doc_no", doc));
			Assert.True(Ui.Find<CheckBox>(form, "chkOtherJob").Checked);
			Assert.Equal("REF-9", Ui.Find<TextBox>(form, "txtCustRefNo").Text);
			form.Close();
		}

		[Fact]
		public void DocumentWithJobsIsDeletedAndArchived()
		{
			// Setup: an invoice of 80 with one job and one other-job row, flagged job_related, so
			// every archived table has something to receive.
			Ui.Invoice("C-DEL1", "V001", 80);
			Db.Exec("insert into DMAPJob values ('HQ', 'INV', 'C-DEL1', 'C-JOB9', '00')");
			Db.Exec("insert into DMAPOtherJob values ('HQ', 'INV', 'C-DEL1', 'OJ-1', 'R-1', 'crates', '')");
			Db.Exec("update APHdr set job_related = true where doc_no = 'C-DEL1'");
			frmAPList list = Ui.Open(new frmAPList { rights = Profile.acessutil.GetMenuAccessRightByKey("APSuppInv") });
			UltraGrid grid = Ui.Find<UltraGrid>(list, "ugList");
			// The loop makes the matching row the active one. The list holds a single C-DEL1 row.
			foreach (UltraGridRow row in grid.Rows) if (row.Cells["doc_no"].Value.ToString() == "C-DEL1") grid.ActiveRow = row;
			Ui.Click(list, "butEdit");
			frmAPEntries_NewCC form = Ui.Opened<frmAPEntries_NewCC>();
			Assert.Equal("C-DEL1", Ui.Find<TextBox>(form, "txtDoc").Text);
			Ui.Run(() => Ui.Click(form, "butDelete"));
			Assert.Contains("Delete: Record deleted.", Ui.Messages);
			form.Close();
			list.Close();
			// Deletion removes the rows from the live tables, copies them into the tables ending
			// in C with the deleting user, and keeps the DMAPBoth row with status R.
			Assert.Equal(0L, Db.Value("select count(*) from APHdr where doc_no = 'C-DEL1'"));
			Assert.Equal(0L, Db.Value("select count(*) from APItm where doc_no = 'C-DEL1'"));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPJob where doc_no = 'C-DEL1'"));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPOtherJob where doc_no = 'C-DEL1'"));
			Assert.Equal("80|Administrator", Db.Value("select amount || '|' || del_by from APHdrC where doc_no = 'C-DEL1'"));
			Assert.Equal("5000 80", Db.Value("select gl_code || ' ' || amount from APItmC where doc_no = 'C-DEL1'"));
			Assert.Equal("C-JOB9", Db.Value("select job_no from DMAPJobC where doc_no = 'C-DEL1'"));
			Assert.Equal("OJ-1 crates", Db.Value("select job_no || ' ' || cargodesc1 from DMAPOtherJobC where doc_no = 'C-DEL1'"));
			Assert.Equal("R", Db.Value("select status from DMAPBoth where doc_no = 'C-DEL1'"));
		}

		[Fact]
		public void LinesAreImportedFromADeliveryOrder()
		{
			// A purchase cost of 360 for PO C-PO1 and a delivery order line of 2 at 180, which
			// match, so 2 × 180 = 360 becomes the invoice line.
			Db.Exec("insert into PRCost (branch, source, doc_no, prod_code, line_no, vendor, curr, rate, unit_price, amount, approved_status, po_source, po_no) values ('HQ', 'PR', 'C-PR1', 'P02', 1, 'V003', 'MYR', 1, 180, 360, 'A', 'PO', 'C-PO1')");
			Db.Exec("insert into DOHdr values ('HQ', 'V003', 'C-DO1', current_date)");
			Db.Exec("insert into DOItm (branch, vendor, do_no, line_no, po_source, po_doc, ref_no, prod_code, del_qty, unit_price) values ('HQ', 'V003', 'C-DO1', 1, 'PO', 'C-PO1', 1, 'P02', 2, 180)");
			frmAPEntries_NewCC form = Ui.NewEntry<frmAPEntries_NewCC>();
			Ui.Find<TextBox>(form, "txtVen").Text = "V003";
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Run(() => Ui.Click(form, "btnGetDO"), f => Ui.Pick(f, "do_no", "C-DO1"));
			Ui.Run(() => Ui.Click(form, "butSave"));
			form.Close();
			Assert.Equal("5000 Purchases 360 C-DO1 1", Db.Value("select gl_code || ' ' || gl_desc || ' ' || amount || ' ' || do_no || ' ' || ref_no from APItm where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(true, Db.Value("select doc_related from APHdr where source = 'INV' and doc_no = @p0", doc));
			// The delivery order line is stamped with the invoice that took it.
			Assert.Equal("INV " + doc, Db.Value("select inv_source || ' ' || inv_doc from DOItm where do_no = 'C-DO1'"));
		}

		[Fact]
		public void AdjustmentHistoryOfATiedInvoiceOpensFromTheNote()
		{
			// Invoice of 300 with -20 in notes and 100 paid. C-ADJC is a credit note already tied
			// to it, and the invoice also carries a PV payment note.
			Ui.Invoice("C-ADJ1", "V001", 300);
			Db.Exec("update DMAPBoth set note_amt = -20, paid_amt = 100 where doc_no = 'C-ADJ1'");
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, due_date, currency, rate, amount, note_amt, paid_amt, paid, fr_module, ap_posted, status)" +
				" values ('HQ', 'CN', 'C-ADJC', '999', 'V001', 'C', current_date, current_date, current_date, 'MYR', 1, -20, 20, 0, true, 'AP', false, 'A')");
			Db.Exec("insert into APHdr (branch, batch_no, source, doc_no, vendor, doc_type, trx_date, doc_date, due_date, curr, rate, amount, paid_amt, completed, fr_module)" +
				" values ('HQ', '999', 'CN', 'C-ADJC', 'V001', 'C', current_date, current_date, current_date, 'MYR', 1, -20, 0, true, 'AP')");
			Db.Exec("insert into DMAPNote (branch, inv_source, inv_doc, note_source, note_doc, vendor, note_doc_date, rate, doc_type, amount, is_open) values" +
				" ('HQ', 'INV', 'C-ADJ1', 'CN', 'C-ADJC', 'V001', current_date, 1, 'C', -20, false), ('HQ', 'INV', 'C-ADJ1', 'PV', 'C-PAY1', 'V001', current_date, 1, 'P', 100, false)");
			frmAPEntries_NewCC form = Ui.NewEntry<frmAPEntries_NewCC>();
			Ui.Run(() => Ui.Click(form, "butFind"), f => Ui.Pick(f, "doc_no", "C-ADJC"));
			Ui.Tab(form, "orgDoc");
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ugOrgDoc");
			Assert.Equal(1, grid.Rows.Count);
			string opened = "";
			int adj = -1, assoc = -1;
			// Clicking the Info cell of the tied row opens a window. The callback records its type
			// and both grid counts, closes it and returns true.
			Ui.Run(() => Ui.ClickCell(grid, 0, "Info"), f =>
			{
				opened = f.GetType().Name;
				adj = Ui.Find<UltraGrid>(f, "ugAdjDoc").Rows.Count;
				assoc = Ui.Find<UltraGrid>(f, "ugAssocDoc").Rows.Count;
				f.Close();
				return true;
			});
			Assert.Equal("frmAdjDoc 1 1", opened + " " + adj + " " + assoc);
		}

		[Fact]
		public void MistakesAreRefusedWithTheCodesMessageAndNothingIsWritten()
		{
			Ui.Invoice("C-REF1", "V003", 100);
			Db.Exec("insert into CBBoth (branch, source, doc_no, cb_type, batch_no, trx_date, doc_date, trx_type, cust_code, curr, rate, amount, posted) values ('HQ', 'PV', 'C-RP2', 'P', '999', current_date, current_date, 'R', 'V003', 'MYR', 1, 40, true)");
			Db.Exec("insert into HCBItmReqPayment values ('HQ', 'PV', 'C-RP2', 1, '', '5000', 'Haulage', 40)");
			frmAPEntries_NewCC form = Ui.NewEntry<frmAPEntries_NewCC>();
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Line(form, "5000", 50);
			// No vendor is set. The "not complete" question is answered No, and the save stops
			// with the vendor message.
			Ui.Run(() => Ui.Click(form, "butSave"), f => Ui.Answer(f, "not complete", DialogResult.No));
			Assert.Contains(Ui.Messages, m => m.Contains("Vendor is mandatory"));

			Ui.Tab(form, "request");
			Ui.Run(() => Ui.Click(form, "btnNewReqPayment"), f => Ui.Pick(f, "doc_no", "C-RP2"));
			// The lines now total 50 + 40 = 90 against the 40 tied by the request. Whichever
			// question appears first is answered No.
			Ui.Run(() => Ui.Click(form, "butSave"), f => Ui.Answer(f, "not tally", DialogResult.No) || Ui.Answer(f, "not complete", DialogResult.No));
			Assert.Contains(Ui.Messages, m => m.Contains("The total amount:90 is not tally with the  total amount:40 you tigh with."));

			// Switched to a credit note whose lines total 50 but which ties only 30, so the note
			// total does not tally and nothing is saved.
			Ui.Find<TextBox>(form, "txtSource").Text = "CN";
			string note = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Tab(form, "orgDoc");
			Ui.Run(() => Ui.Click(form, "butNewOrgDoc"), f => Ui.Tie(f, "C-REF1", "30"));
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Contains(Ui.Messages, m => m.Contains("Total note amount must be tally with total tight amount"));
			form.Close();

			// None of the three refused saves wrote anything: no header or balance for either
			// number, no note for the invoice, and the request line is not consumed.
			Assert.Equal(0L, Db.Value("select count(*) from APHdr where (source = 'INV' and doc_no = @p0) or (source = 'CN' and doc_no = @p1)", doc, note));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPBoth where (source = 'INV' and doc_no = @p0) or (source = 'CN' and doc_no = @p1)", doc, note));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPNote where inv_doc in ('C-REF1', @p0)", doc));
			Assert.Equal(0L, Db.Value("select count(*) from HCBItm where doc_no = 'C-RP2'"));
		}

		[Fact]
		public void AJobIsListedOnceAndOneRemovedFromTheListIsNotSaved()
		{
			// C-JOB5 has two sub jobs, 00 and 01, so adding it a second time can pick a different
			// sub job.
			Db.Exec("insert into JCOMBINE values ('C-JOB5', '00', '1', '2026-03-05'), ('C-JOB5', '01', '1', '2026-03-05'), ('C-JOB6', '00', '5', '2026-03-06')");
			frmAPEntries_NewCC form = Ui.NewEntry<frmAPEntries_NewCC>();
			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Line(form, "5000", 20);
			Ui.Tab(form, "jobinfo");
			Ui.Run(() => Ui.Click(form, "butAddJob"), f => Ui.Pick(f, "job_no", "C-JOB5"));
			// The callback picks sub job 01 only on a window whose text starts with "Cargo Care".
			// The form refuses it because the job number is already listed, whatever the sub job.
			Ui.Run(() => Ui.Click(form, "butAddJob"), f => Ui.Text(f).StartsWith("Cargo Care") && Ui.Pick(f, "sub_job", "01"));
			Assert.Contains(Ui.Messages, m => m.Contains("Job no : C-JOB5 already exist in the job list."));
			Ui.Run(() => Ui.Click(form, "butAddJob"), f => Ui.Pick(f, "job_no", "C-JOB6"));
			UltraGrid jobs = Ui.Find<UltraGrid>(form, "ugJobInfo");
			Assert.Equal(2, jobs.Rows.Count);
			// Ticking the select cell and pressing butDelJob removes that row, so only C-JOB6 is
			// saved.
			jobs.Rows[0].Cells["select"].Value = true;
			Ui.Click(form, "butDelJob");
			Assert.Equal(1, jobs.Rows.Count);
			Ui.Run(() => Ui.Click(form, "butSave"));
			form.Close();
			Assert.Equal("C-JOB6", Db.Value("select string_agg(job_no, ';') from DMAPJob where source = 'INV' and doc_no = @p0", doc));
		}

		[Fact]
		public void OtherJobInfoReplacesTheJobListAndUncheckingItDropsTheRecord()
		{
			// Setup invoice with one job in DMAPJob, which the other-job details must replace.
			Ui.Invoice("C-OJ1", "V001", 60);
			Db.Exec("insert into DMAPJob values ('HQ', 'INV', 'C-OJ1', 'C-JOB7', '00')");
			frmAPEntries_NewCC form = Ui.NewEntry<frmAPEntries_NewCC>();
			Ui.Run(() => Ui.Click(form, "butFind"), f => Ui.Pick(f, "doc_no", "C-OJ1"));
			Assert.Equal(1, Ui.Find<UltraGrid>(form, "ugJobInfo").Rows.Count);
			Ui.Find<CheckBox>(form, "chkOtherJob").Checked = true;
			Ui.Find<TextBox>(form, "txtOtherJob").Text = "OJ-8";
			Ui.Run(() => Ui.Click(form, "butSave"));
			// After the save, job_related is true, the other-job row holds OJ-8 and the invoice
			// has no DMAPJob rows left.
			Assert.Equal("true|OJ-8|0", Db.Value("select h.job_related || '|' || o.job_no || '|' || (select count(*) from DMAPJob j where j.doc_no = h.doc_no) from APHdr h join DMAPOtherJob o on o.source = h.source and o.doc_no = h.doc_no where h.doc_no = 'C-OJ1'"));

			Ui.Run(() => Ui.Click(form, "butFind"), f => Ui.Pick(f, "doc_no", "C-OJ1"));
			Assert.Equal("OJ-8", Ui.Find<TextBox>(form, "txtOtherJob").Text);
			// Unticking and saving removes the DMAPOtherJob row and clears job_related.
			Ui.Find<CheckBox>(form, "chkOtherJob").Checked = false;
			Ui.Run(() => Ui.Click(form, "butSave"));
			form.Close();
			Assert.Equal(false, Db.Value("select job_related from APHdr where doc_no = 'C-OJ1'"));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPOtherJob where doc_no = 'C-OJ1'"));
		}
	}
}
