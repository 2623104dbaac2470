/*
 * Drives the accounts-payable entry form and list form end to end through the Ui helper, then
 * checks the rows they leave in the database with Db.Value queries. Each test builds its own data,
 * either with Ui.Invoice or with direct inserts, and looks it up later by source and document
 * number. The number read from txtDoc before saving is therefore the key that ties the screen to
 * the rows. Ui.Run wraps a click that may raise a further form, and its optional second argument
 * acts on that form, for example picking a lookup row or answering a question. Tests that change a
 * static DefaultAP setting restore the old value in a finally block.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using ra.ce.common;
using ra.ce.fin.ap;
using ra.ce.fin.apLib;
using ra.ce.fin.finLib;
using Xunit;

namespace AP.Tests
{
	public class APEntryTests
	{
		/// <summary>
		/// xUnit creates a new instance for every test, so the database connection is opened before
		/// each one.
		/// </summary>
		public APEntryTests() { Db.Open(); }

		[Fact]
		public void NewInvoiceWithTwoLinesIsSavedFoundAndEdited()
		{
			frmAPEntries form = Ui.NewEntry<frmAPEntries>();
			Ui.Run(() => Ui.Click(form, "ButLookVen"), f => Ui.Pick(f, "code", "V002"));
			Assert.Equal("Beta Logistics", Ui.Find<Label>(form, "lblVen").Text);
			Ui.Run(() => Ui.Click(form, "butLookCrd"), f => Ui.Pick(f, "code", "30"));
			Ui.Tab(form, "payment");
			Ui.Run(() => Ui.Click(form, "butLookCurrency"), f => Ui.Pick(f, "code", "USD"));
			// The rate 4.5 is not typed here, so it must come from the currency lookup picked just
			// above.
			Assert.Equal("4.5", Ui.Find<TextBox>(form, "NumRate").Text);
			Ui.Find<DateTimePicker>(form, "DocDate").Value = new DateTime(2026, 3, 10);
			// The number is read before saving because the form proposes it, and every query below
			// finds the saved rows by it.
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			Ui.TypeLine(grid, "gl_code", "5000", "amount", "100");
			// The first line is typed in full, and the second is started from a pick list on
			// gl_code with its amount typed into row 1 afterwards. That gives 100 on 5000 plus
			// 25.5 on 5100, so the header total checked below is 125.5.
			Ui.PickList(grid, null, "gl_code", "5100");
			Ui.Type(Ui.Find<DataGridView>(grid).Rows[1].Cells["amount"], "25.5");
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Contains(Ui.Messages, m => m.Contains("saved"));
			Assert.Equal("V002|USD|4.5|125.5|2026-03-10", Db.Value("select vendor || '|' || curr || '|' || rate || '|' || amount || '|' || to_char(doc_date, 'YYYY-MM-DD') from APHdr where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal("5000 100;5100 25.5", Db.Value("select string_agg(gl_code || ' ' || amount, ';' order by line_no) from APItm where source = 'INV' and doc_no = @p0", doc));
			// The branch counter for INV, padded to six digits, must equal the saved number; a
			// last_no of 42 gives "000042".
			Assert.Equal(doc, Convert.ToInt32(Db.Value("select last_no from SourceAutoNo where branch = 'HQ' and code = 'INV'")).ToString("000000"));
			// Saving also writes a DMAPBoth row with type I, the same 125.5 total and status A.
			Assert.Equal("I|125.5|A", Db.Value("select doc_type || '|' || amount || '|' || status from DMAPBoth where source = 'INV' and doc_no = @p0", doc));

			// Reloading through butFind shows that the saved document reads back with both lines
			// before it is edited.
			Ui.Run(() => Ui.Click(form, "butFind"), f => Ui.Pick(f, "doc_no", doc));
			Assert.Equal("V002", Ui.Find<TextBox>(form, "txtVen").Text);
			Assert.Equal(2, grid.Rows.Count);
			grid.Rows[1].Cells["amount"].Value = 50.0;
			Ui.Find<TextBox>(form, "txtNarra").Text = "freight corrected";
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Equal("150|freight corrected", Db.Value("select amount || '|' || remark from APHdr where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(150.0, Db.Value("select amount from DMAPBoth where source = 'INV' and doc_no = @p0", doc));
			form.Close();
		}

		[Fact]
		public void CreditNoteTiedToAnInvoiceLowersItsOutstanding()
		{
			// A 200 invoice for V001 gives the credit note something to tie against.
			Ui.Invoice("E-INV1", "V001", 200);
			frmAPEntries form = Ui.NewEntry<frmAPEntries>();
			Ui.Find<TextBox>(form, "txtSource").Text = "CN";
			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			Ui.Line(form, "5900", 30);
			Ui.Tab(form, "orgDoc");
			// The tie dialog links the note to E-INV1 for 30, and that must show as one row in
			// ugOrgDoc.
			Ui.Run(() => Ui.Click(form, "butNewOrgDoc"), f => Ui.Tie(f, "E-INV1", "30"));
			Assert.Equal(1, Ui.Find<UltraGrid>(form, "ugOrgDoc").Rows.Count);
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Run(() => Ui.Click(form, "butSave"));
			form.Close();

			// The note's own row carries amount -30, note_amt 30 and paid true, and DMAPNote
			// records the link with the same -30.
			Assert.Equal("C|-30|30|true", Db.Value("select doc_type || '|' || amount || '|' || note_amt || '|' || paid from DMAPBoth where source = 'CN' and doc_no = @p0", doc));
			Assert.Equal("E-INV1|C|-30", Db.Value("select inv_doc || '|' || doc_type || '|' || amount from DMAPNote where note_source = 'CN' and note_doc = @p0", doc));
			// amount + note_amt - paid_amt for the invoice must come to 170, which is its 200 less
			// the 30 tied by the note.
			Assert.Equal(170.0, Db.Value("select amount + note_amt - paid_amt from DMAPBoth where source = 'INV' and doc_no = 'E-INV1'"));
		}

		[Fact]
		public void ListShowsUnpostedDocumentsFilteredByVendorAndCompletion()
		{
			// Two unposted headers for a vendor code used nowhere else: 120 completed and 80 not,
			// so the totals below can be worked out by hand.
			Db.Exec("insert into APHdr (branch, source, doc_no, vendor, doc_date, amount, completed) values " +
				"('HQ', 'INV', 'L-1', 'T-LIST', now(), 120, true), ('HQ', 'INV', 'L-2', 'T-LIST', now(), 80, false)");
			frmAPList list = Ui.Open(new frmAPList { rights = Profile.acessutil.GetMenuAccessRightByKey("APSuppInv") });
			Ui.Find<ComboBox>(list, "cboFillerBy").SelectedIndex = 1;
			// No record matches "T-%IST" while the exact code matches both, so the % in the filter
			// does not act as a wildcard here.
			Ui.Find<TextBox>(list, "txtFillter").Text = "T-%IST";
			Ui.Click(list, "butFilter");
			Assert.Equal("0", Ui.Find<Label>(list, "lblTtlRec").Text);
			Ui.Find<TextBox>(list, "txtFillter").Text = "T-LIST";
			Ui.Click(list, "butFilter");
			Assert.Equal("2", Ui.Find<Label>(list, "lblTtlRec").Text);
			// With both rows listed the total is 120 + 80 = 200.00. Narrowing to completed
			// documents leaves only the 120 one.
			Assert.Equal("200.00", Ui.Find<Label>(list, "lblTtlAmt").Text);
			Ui.Find<CheckBox>(list, "chkComplete").Checked = true;
			Ui.Find<RadioButton>(list, "rbCompleteY").Checked = true;
			Ui.Click(list, "butFilter");
			Assert.Equal("1", Ui.Find<Label>(list, "lblTtlRec").Text);
			Assert.Equal("120.00", Ui.Find<Label>(list, "lblTtlAmt").Text);
			list.Close();
			// These rows were inserted directly, so the test removes them itself.
			Db.Exec("delete from APHdr where vendor = 'T-LIST'");
		}

		[Fact]
		public void DocumentOpenedFromTheListIsDeletedAndArchived()
		{
			Ui.Invoice("E-DEL1", "V001", 80);
			frmAPList list = Ui.Open(new frmAPList { rights = Profile.acessutil.GetMenuAccessRightByKey("APSuppInv") });
			UltraGrid grid = Ui.Find<UltraGrid>(list, "ugList");
			// The loop leaves the matching row active, and butEdit then opens the entry form on
			// it, which Ui.Opened fetches.
			foreach (UltraGridRow row in grid.Rows) if (row.Cells["doc_no"].Value.ToString() == "E-DEL1") grid.ActiveRow = row;
			Ui.Click(list, "butEdit");
			frmAPEntries form = Ui.Opened<frmAPEntries>();
			Assert.Equal("E-DEL1", Ui.Find<TextBox>(form, "txtDoc").Text);
			Ui.Run(() => Ui.Click(form, "butDelete"));
			Assert.Contains(Ui.Messages, m => m.ToLower().Contains("delete"));
			form.Close();
			list.Close();

			// Deleting removes the header and items from APHdr and APItm but keeps copies in
			// APHdrC and APItmC with del_by set. It also sets the DMAPBoth status to R.
			Assert.Equal(0L, Db.Value("select count(*) from APHdr where doc_no = 'E-DEL1'"));
			Assert.Equal(0L, Db.Value("select count(*) from APItm where doc_no = 'E-DEL1'"));
			Assert.Equal("80|Administrator", Db.Value("select amount || '|' || del_by from APHdrC where doc_no = 'E-DEL1'"));
			Assert.Equal("5000 80", Db.Value("select gl_code || ' ' || amount from APItmC where doc_no = 'E-DEL1'"));
			Assert.Equal("R", Db.Value("select status from DMAPBoth where doc_no = 'E-DEL1'"));
		}

		[Fact]
		public void WithAutoUpdateASavedInvoiceIsPostedToGL()
		{
			// The old value is kept so it can be restored in finally even if an assert fails.
			bool auto = DefaultAP.APAutoUpdate;
			DefaultAP.APAutoUpdate = true;
			try
			{
				frmAPEntries form = Ui.NewEntry<frmAPEntries>();
				Ui.Find<TextBox>(form, "txtVen").Text = "V001";
				Ui.Line(form, "5000", 60);
				string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
				Ui.Run(() => Ui.Click(form, "butSave"));
				form.Close();
				// With auto update the save posts at once. The header moves from APHdr to HAPHdr,
				// DMAPBoth is flagged ap_posted, and the GL history gets two lines whose amounts
				// sum to zero.
				Assert.Equal(true, Db.Value("select ap_posted from DMAPBoth where source = 'INV' and doc_no = @p0", doc));
				Assert.Equal(60.0, Db.Value("select amount from HAPHdr where source = 'INV' and doc_no = @p0", doc));
				Assert.Equal(0L, Db.Value("select count(*) from APHdr where source = 'INV' and doc_no = @p0", doc));
				Assert.Equal(0.0, Db.Value("select sum(amount) from HGLItm where source = 'INV' and doc_no = @p0", doc));
				Assert.Equal(2L, Db.Value("select count(*) from HGLItm where source = 'INV' and doc_no = @p0", doc));
			}
			finally { DefaultAP.APAutoUpdate = auto; }
		}

		[Fact]
		public void LinesAreImportedFromADeliveryOrder()
		{
			// A priced purchase line at unit price 12.5 and a delivery of 4 units of the same
			// product against E-PO1, so the imported line should be 4 × 12.5 = 50.
			Db.Exec("insert into PRCost (branch, source, doc_no, prod_code, line_no, vendor, curr, rate, unit_price, amount, approved_status, po_source, po_no) values ('HQ', 'PR', 'E-PR1', 'P01', 1, 'V001', 'MYR', 1, 12.5, 50, 'A', 'PO', 'E-PO1')");
			Db.Exec("insert into DOHdr values ('HQ', 'V001', 'E-DO1', current_date)");
			Db.Exec("insert into DOItm (branch, vendor, do_no, line_no, po_source, po_doc, ref_no, prod_code, del_qty, unit_price) values ('HQ', 'V001', 'E-DO1', 1, 'PO', 'E-PO1', 1, 'P01', 4, 12.5)");
			frmAPEntries form = Ui.NewEntry<frmAPEntries>();
			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			Ui.Run(() => Ui.Click(form, "btnGetDO"), f => Ui.Pick(f, "do_no", "E-DO1"));
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Run(() => Ui.Click(form, "butSave"));
			form.Close();
			// The imported line keeps the delivery number and its ref_no. The header is flagged
			// doc_related, and the delivery item points back at the new invoice through inv_source
			// and inv_doc.
			Assert.Equal("5000 Purchases 50 E-DO1 1", Db.Value("select gl_code || ' ' || gl_desc || ' ' || amount || ' ' || do_no || ' ' || ref_no from APItm where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(true, Db.Value("select doc_related from APHdr where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal("INV " + doc, Db.Value("select inv_source || ' ' || inv_doc from DOItm where do_no = 'E-DO1'"));
		}

		[Fact]
		public void WithBatchPostingTheInvoiceIsSavedInThePickedBatch()
		{
			string method = DefaultAP.APPostingMethod;
			// Posting method "1" is set before the batch lookup is used, and the old value is
			// restored in finally.
			DefaultAP.APPostingMethod = "1";
			try
			{
				// An unposted batch (postedyn N) for the lookup to offer; its description must
				// then show in lblBatch.
				Db.Exec("insert into APBatch (branchid, batchno, financeperiod, description, postedyn) values ('HQ', 'E-B1', '202603', 'March batch', 'N')");
				frmAPEntries form = Ui.NewEntry<frmAPEntries>();
				Ui.Run(() => Ui.Click(form, "butLookup"), f => Ui.Pick(f, "batchno", "E-B1"));
				Assert.Equal("March batch", Ui.Find<Label>(form, "lblBatch").Text);
				Ui.Find<TextBox>(form, "txtVen").Text = "V001";
				Ui.Line(form, "5000", 40);
				string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
				Ui.Run(() => Ui.Click(form, "butSave"));
				form.Close();
				// The picked batch is stored on both the AP header and the DMAPBoth row.
				Assert.Equal("E-B1", Db.Value("select batch_no from APHdr where source = 'INV' and doc_no = @p0", doc));
				Assert.Equal("E-B1", Db.Value("select batch_no from DMAPBoth where source = 'INV' and doc_no = @p0", doc));
			}
			finally { DefaultAP.APPostingMethod = method; }
		}

		[Fact]
		public void AdjustmentHistoryOfATiedInvoiceOpensFromTheNote()
		{
			Ui.Invoice("E-ADJ1", "V001", 300);
			// The invoice is given a note of -20 and a payment of 100. The credit note E-ADJC is
			// then written to DMAPBoth and APHdr so butFind can load it, and DMAPNote gets one C
			// row and one P row against the invoice.
			Db.Exec("update DMAPBoth set note_amt = -20, paid_amt = 100 where doc_no = 'E-ADJ1'");
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, due_date, currency, rate, amount, note_amt, paid_amt, paid, fr_module, ap_posted, status)" +
				" values ('HQ', 'CN', 'E-ADJC', '999', 'V001', 'C', current_date, current_date, current_date, 'MYR', 1, -20, 20, 0, true, 'AP', false, 'A')");
			Db.Exec("insert into APHdr (branch, batch_no, source, doc_no, vendor, doc_type, trx_date, doc_date, due_date, curr, rate, amount, paid_amt, completed, fr_module)" +
				" values ('HQ', '999', 'CN', 'E-ADJC', 'V001', 'C', current_date, current_date, current_date, 'MYR', 1, -20, 0, true, 'AP')");
			Db.Exec("insert into DMAPNote (branch, inv_source, inv_doc, note_source, note_doc, vendor, note_doc_date, rate, doc_type, amount, is_open) values" +
				" ('HQ', 'INV', 'E-ADJ1', 'CN', 'E-ADJC', 'V001', current_date, 1, 'C', -20, false), ('HQ', 'INV', 'E-ADJ1', 'PV', 'E-PAY1', 'V001', current_date, 1, 'P', 100, false)");
			frmAPEntries form = Ui.NewEntry<frmAPEntries>();
			Ui.Run(() => Ui.Click(form, "butFind"), f => Ui.Pick(f, "doc_no", "E-ADJC"));
			Ui.Tab(form, "orgDoc");
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ugOrgDoc");
			Assert.Equal(1, grid.Rows.Count);
			int adj = -1, assoc = -1;
			string opened = "";
			// The Info cell opens a second form. The handler records its type and the row counts
			// of its two grids, closes it and returns true, and those values are asserted only
			// after Ui.Run returns.
			Ui.Run(() => Ui.ClickCell(grid, 0, "Info"), f =>
			{
				opened = f.GetType().Name;
				adj = Ui.Find<UltraGrid>(f, "ugAdjDoc").Rows.Count;
				assoc = Ui.Find<UltraGrid>(f, "ugAssocDoc").Rows.Count;
				f.Close();
				return true;
			});
			form.Close();
			Assert.Equal("frmAdjDoc", opened);
			Assert.Equal(1, adj);
			Assert.Equal(1, assoc);
		}

		[Fact]
		public void MistakesAreRefusedWithTheCodesMessageAndNothingIsWritten()
		{
			// Closes AP period 5 of 2024 so that a document dated inside it is refused below.
			Db.Exec("update Period set closed = true where branch = 'HQ' and module = 'AP' and year = 2024 and period = 5");
			Ui.Invoice("E-REF1", "V001", 100);
			frmAPEntries form = Ui.NewEntry<frmAPEntries>();
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Line(form, "5000", 50);
			// With no vendor the save first asks whether to continue with an incomplete document.
			// Answering No must still lead to the mandatory-vendor message.
			Ui.Run(() => Ui.Click(form, "butSave"), f => Ui.Answer(f, "not complete", DialogResult.No));
			Assert.Contains(Ui.Messages, m => m.Contains("Vendor is mandatory"));

			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			Ui.Find<DateTimePicker>(form, "DocDate").Value = new DateTime(2024, 5, 15);
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Contains(Ui.Messages, m => m.Contains("closed"));
			Ui.Find<DateTimePicker>(form, "DocDate").Value = DateTime.Today;

			// Switching the source to CN gives a new number, which is read again as note.
			Ui.Find<TextBox>(form, "txtSource").Text = "CN";
			string note = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Tab(form, "orgDoc");
			// The tie is for 30 against a line of 50, so the two totals differ and the save is
			// refused.
			Ui.Run(() => Ui.Click(form, "butNewOrgDoc"), f => Ui.Tie(f, "E-REF1", "30"));
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Contains(Ui.Messages, m => m.Contains("Total note amount must be tally with total tight amount"));
			form.Close();

			// None of the three refused saves wrote anything. There is no header or DMAPBoth row
			// under either number, no DMAPNote link, and the invoice's note_amt is still 0.
			Assert.Equal(0L, Db.Value("select count(*) from APHdr where (source = 'INV' and doc_no = @p0) or (source = 'CN' and doc_no = @p1)", doc, note));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPBoth where (source = 'INV' and doc_no = @p0) or (source = 'CN' and doc_no = @p1)", doc, note));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPNote where inv_doc = 'E-REF1'"));
			Assert.Equal(0.0, Db.Value("select note_amt from DMAPBoth where doc_no = 'E-REF1'"));
		}

		[Fact]
		public void ANumberTakenMeanwhileIsReplacedByTheNextFreeOne()
		{
			frmAPEntries form = Ui.NewEntry<frmAPEntries>();
			string taken = Ui.Find<TextBox>(form, "txtDoc").Text;
			// Another invoice takes the proposed number before this form saves.
			Ui.Invoice(taken, "V002", 10);
			// The expected replacement is the next number, padded the same way; "000041" becomes
			// "000042".
			string next = (int.Parse(taken) + 1).ToString("000000");
			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			Ui.Line(form, "5000", 20);
			Ui.Run(() => Ui.Click(form, "butSave"));
			form.Close();
			// The save offers the next number. The other invoice keeps the old number alone, and
			// this one is stored under the new number.
			Assert.Contains(Ui.Messages, m => m.Contains("Use " + next + " instead?"));
			Assert.Equal("V002", Db.Value("select string_agg(vendor, ',') from DMAPBoth where source = 'INV' and doc_no = @p0", taken));
			Assert.Equal("V001|20", Db.Value("select vendor || '|' || amount from APHdr where source = 'INV' and doc_no = @p0", next));
		}

		[Fact]
		public void AFailedSaveLeavesTheVendorsOutstanding()
		{
			frmAPEntries form = Ui.NewEntry<frmAPEntries>();
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			// A bare header takes the form's number in APHdr first, so the save's write to APHdr
			// fails.
			Db.Exec("insert into APHdr (branch, source, doc_no, vendor, amount) values ('HQ', 'INV', @p0, 'V001', 1)", doc);
			// total_out for V002 is read before the save and must be unchanged after the failure,
			// so nothing from the failed save reaches the vendor.
			object before = Db.Value("select total_out from Vendor where code = 'V002'");
			Ui.Find<TextBox>(form, "txtVen").Text = "V002";
			Ui.Line(form, "5000", 290.5);
			Ui.Run(() => Ui.Click(form, "butSave"));
			form.Close();
			// The blocking row is removed before the asserts, so a failing assert cannot leave it
			// behind.
			Db.Exec("delete from APHdr where source = 'INV' and doc_no = @p0", doc);
			Assert.Contains(Ui.Messages, m => m.Contains("Cannot update table APHdr"));
			Assert.Equal(before, Db.Value("select total_out from Vendor where code = 'V002'"));
		}

		[Fact]
		public void ANoteMayTieNoMoreThanTheOutstandingAndTyingAllOfItMarksTheInvoicePaid()
		{
			Ui.Invoice("E-OUT1", "V001", 50);
			frmAPEntries form = Ui.NewEntry<frmAPEntries>();
			Ui.Find<TextBox>(form, "txtSource").Text = "CN";
			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			Ui.Find<DateTimePicker>(form, "DocDate").Value = new DateTime(2026, 4, 2);
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Line(form, "5900", 80);
			Ui.Tab(form, "orgDoc");
			Ui.Run(() => Ui.Click(form, "butNewOrgDoc"), f => Ui.Tie(f, "E-OUT1", "30"));
			UltraGrid tied = Ui.Find<UltraGrid>(form, "ugOrgDoc");
			// A tie of -80 against an invoice of 50 exceeds its outstanding, so the save is
			// refused and no note row is written.
			tied.Rows[0].Cells["amount"].Value = -80.0;
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Contains(Ui.Messages, m => m.Contains("Tigh amount limit more than actual amount limit"));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPBoth where source = 'CN' and doc_no = @p0", doc));

			// A tie of -50 with the note line set to 50 uses up the invoice's whole 50. Its
			// note_amt becomes -50, it is marked paid, and full_paid_on takes the note's document
			// date set above.
			tied.Rows[0].Cells["amount"].Value = -50.0;
			Ui.Find<UltraGrid>(form, "ug").Rows[0].Cells["amount"].Value = 50.0;
			Ui.Run(() => Ui.Click(form, "butSave"));
			form.Close();
			Assert.Equal("-50|true|2026-04-02", Db.Value("select note_amt || '|' || paid || '|' || to_char(full_paid_on, 'YYYY-MM-DD') from DMAPBoth where source = 'INV' and doc_no = 'E-OUT1'"));
		}
	}
}
