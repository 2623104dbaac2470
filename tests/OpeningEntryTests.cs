/*
 * Exercises the AP opening-entry form, which saves invoices and notes directly as posted history
 * and a posted open item instead of an unposted entry. Tests seed documents with Opening, open the
 * form through OpenForm or the hub, fill vendor, lines and note ties through lookups and grids,
 * save, and then query HAPHdr, HAPItm, DMAPBoth, DMAPNote and Vendor. Refusal tests check both the
 * messages and that no row was written and no running total moved. Lambdas passed to Ui.Run handle
 * the dialogs a click opens and return whether they dealt with them.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using ra.ce.fin.ap;
using Xunit;

namespace AP.Tests
{
	public class OpeningEntryTests
	{
		/// <summary>
		/// xUnit creates a new instance per test, so the database is opened before each one.
		/// </summary>
		public OpeningEntryTests() { Db.Open(); }

		[Fact]
		public void OpeningInvoiceIsSavedStraightIntoPostedHistory()
		{
			// total_out starts at 100 so the save can be seen adding the new document's amount.
			Db.Exec("insert into Vendor (branch, code, name, term_code, gl_code, curr, total_out) values ('HQ', 'T-OPV', 'Opening Vendor', '30', '2000', 'MYR', 100)");
			frmUtility hub = HubForms.Open();
			Ui.Click(hub, "butAPEntry");
			frmAPEntriesUnClose form = Ui.Opened<frmAPEntriesUnClose>();
			// The form starts on source INV, and the document number is read before saving so the
			// rows can be found afterwards.
			Assert.Equal("INV", Ui.Find<TextBox>(form, "txtSource").Text);
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Run(() => Ui.Click(form, "ButLookVen"), f => Ui.Pick(f, "code", "T-OPV"));
			// Picking the vendor copies its term code onto the form.
			Assert.Equal("30", Ui.Find<TextBox>(form, "txtTerm").Text);
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			Ui.Click(form, "butNew2");
			Ui.PickList(grid, grid.Rows[0], "Gl_Code", "5000");
			grid.Rows[0].Cells["amount"].Value = 400;
			Ui.Click(form, "butNew2");
			// Lines total 400 + 50 = 450, which the header amount must show.
			Ui.PickList(grid, grid.Rows[1], "Gl_Code", "5100", true);
			grid.Rows[1].Cells["amount"].Value = 50;
			Ui.Run(() => Ui.Click(form, "butSave"));
			// The first message is the save confirmation; the assertions below show the save went
			// ahead.
			Assert.Contains("Are you sure you want to save, once saved data is not allow to edit?", Ui.Messages[0]);

			Assert.Equal("T-OPV 450 30 admin", Db.Value("select vendor || ' ' || amount || ' ' || term_code || ' ' || created_by from HAPHdr where source = 'INV' and doc_no = @p0", doc));
			// Each line's GL description is filled in from the account picked.
			Assert.Equal("5000 Purchases 400;5100 Freight Charges 50", Db.Value("select string_agg(gl_code || ' ' || gl_desc || ' ' || amount, ';' order by line_no) from HAPItm where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal("450 true false A", Db.Value("select amount || ' ' || ap_posted || ' ' || paid || ' ' || status from DMAPBoth where source = 'INV' and doc_no = @p0", doc));
			// Nothing is left in APHdr, so the document goes straight to history and is not
			// waiting for posting.
			Assert.Equal(0L, Db.Value("select count(*) from APHdr where source = 'INV' and doc_no = @p0", doc));
			// The vendor's outstanding total goes from 100 to 100 + 450 = 550.
			Assert.Equal(550.0, Db.Value("select total_out from Vendor where code = 'T-OPV'"));
			// After a save the form moves on to a new document number.
			Assert.NotEqual(doc, Ui.Find<TextBox>(form, "txtDoc").Text);
			form.Close();
			hub.MdiParent.Close();
		}

		[Fact]
		public void OpeningEntryWithoutVendorOrInAClosedPeriodIsRefusedAndNothingIsWritten()
		{
			Db.Exec("insert into Vendor (branch, code, name, term_code, gl_code, curr, total_out) values ('HQ', 'T-OPR', 'Refused Vendor', '30', '2000', 'MYR', 100)");
			frmUtility hub = HubForms.Open();
			Ui.Click(hub, "butAPEntry");
			frmAPEntriesUnClose form = Ui.Opened<frmAPEntriesUnClose>();
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			Ui.Click(form, "butNew2");
			Ui.PickList(grid, grid.Rows[0], "Gl_Code", "5000");
			grid.Rows[0].Cells["amount"].Value = 80;
			// The handler answers No only to the incomplete-entry prompt and returns false for any
			// other dialog.
			Ui.Run(() => Ui.Click(form, "butSave"), f =>
			{
				if (!Ui.Text(f).Contains("not complete")) return false;
				f.DialogResult = DialogResult.No;
				f.Close();
				return true;
			});
			// Messages are joined because the test only asks that each text appears somewhere
			// among them.
			Assert.Contains("Vendor is mandatory.", string.Join("|", Ui.Messages));
			Assert.Contains("The entry is not complete. Save it as incomplete?", string.Join("|", Ui.Messages));

			Ui.Find<TextBox>(form, "txtVen").Text = "T-OPR";
			// Setting the vendor and dating the document 10 Feb 2024 leave the closed period as
			// the one reason to refuse.
			Ui.Find<DateTimePicker>(form, "DocDate").Value = new DateTime(2024, 2, 10);
			Db.Exec("update Period set closed = true where branch = 'HQ' and module = 'AP' and year = 2024 and period = 2");
			// The period is reopened in finally so a failed save cannot leave it closed for other
			// tests.
			try { Ui.Run(() => Ui.Click(form, "butSave")); }
			finally { Db.Exec("update Period set closed = false where branch = 'HQ' and module = 'AP' and year = 2024 and period = 2"); }
			Assert.Contains("Period Feb 2024 of AP is closed.", string.Join("|", Ui.Messages));

			// Neither refused save may write history, lines or an open item, and total_out stays
			// at its seeded 100.
			Assert.Equal(0L, Db.Value("select count(*) from HAPHdr where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(0L, Db.Value("select count(*) from HAPItm where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPBoth where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(100.0, Db.Value("select total_out from Vendor where code = 'T-OPR'"));
			form.Close();
			hub.MdiParent.Close();
		}

		[Fact]
		public void SavedOpeningDocumentIsFoundAndShownPosted()
		{
			// Opening seeds vendor V001 with remark "opening balance" and date 31 Dec 2025, which
			// the form must load back.
			Opening("INV", "T-OPF1", "I", 250);
			frmAPEntriesUnClose form = OpenForm();
			Ui.Run(() => Ui.Click(form, "butFind"), f => Ui.Pick(f, "doc_no", "T-OPF1"));
			Assert.Equal("V001", Ui.Find<TextBox>(form, "txtVen").Text);
			Assert.Equal("Alpha Supplies", Ui.Find<Label>(form, "lblVen").Text);
			Assert.Equal("opening balance", Ui.Find<TextBox>(form, "txtNarra").Text);
			Assert.Equal(new DateTime(2025, 12, 31), Ui.Find<DateTimePicker>(form, "DocDate").Value.Date);
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			Assert.Equal("5000 250", grid.Rows[0].Cells["gl_code"].Value + " " + grid.Rows[0].Cells["amount"].Value);
			Assert.Equal("250.00", Ui.Find<Label>(form, "lblTotal").Text.Trim());
			// A found opening document is shown as posted and cannot be saved again.
			Assert.Equal("Posted", Ui.Find<Label>(form, "lblMode").Text);
			Assert.False(Ui.Find<Button>(form, "butSave").Enabled);
			form.MdiParent.Close();
		}

		[Fact]
		public void ASavedOpeningNoteIsPostedSoDeleteIsLockedAndNothingIsRemoved()
		{
			Opening("INV", "T-OPD1", "I", 100);
			Opening("CN", "T-OPD2", "C", -40);
			// Ties the note to the invoice with is_open false, so the note shows one tied row when
			// found.
			Db.Exec("insert into DMAPNote (branch, inv_source, inv_doc, note_source, note_doc, vendor, note_doc_date, rate, doc_type, amount, is_open) values ('HQ', 'INV', 'T-OPD1', 'CN', 'T-OPD2', 'V001', current_date, 1, 'C', -40, false)");
			frmAPEntriesUnClose form = OpenForm();
			Ui.Run(() => Ui.Click(form, "butFind"), f => Ui.Pick(f, "doc_no", "T-OPD2"));
			Assert.Equal(1, Ui.Find<UltraGrid>(form, "ugOrgDoc").Rows.Count);
			// Delete is disabled for the posted note, and clicking it anyway raises no message.
			Assert.False(Ui.Find<Button>(form, "butDelete").Enabled);
			Ui.Run(() => Ui.Click(form, "butDelete"));
			Assert.Empty(Ui.Messages);
			form.MdiParent.Close();
			// The header, line, active open item and tie all still count one each.
			Assert.Equal("1 1 1 1", Db.Value("select (select count(*) from HAPHdr where doc_no = 'T-OPD2') || ' ' || (select count(*) from HAPItm where doc_no = 'T-OPD2') || ' ' ||" +
				" (select count(*) from DMAPBoth where doc_no = 'T-OPD2' and status = 'A') || ' ' || (select count(*) from DMAPNote where note_doc = 'T-OPD2')"));
		}

		[Fact]
		public void OpeningCreditNoteTiedToAnInvoiceLowersItsOutstanding()
		{
			Opening("INV", "T-OPT1", "I", 300);
			frmAPEntriesUnClose form = OpenForm();
			// Switching the source to CN makes the entry a credit note, whose tie tab is then
			// used.
			Ui.Find<TextBox>(form, "txtSource").Text = "CN";
			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			Ui.Click(form, "butNew2");
			Ui.PickList(grid, grid.Rows[0], "Gl_Code", "5900");
			// The line amount is typed positive; the saved note amounts come out negative.
			grid.Rows[0].Cells["amount"].Value = 70;
			Ui.Tab(form, "orgDoc");
			// Ties the note to T-OPT1 for 70, the whole line amount, so the totals tally.
			Ui.Run(() => Ui.Click(form, "butNewOrgDoc"), f => Ui.Tie(f, "T-OPT1", "70"));
			Assert.Equal(1, Ui.Find<UltraGrid>(form, "ugOrgDoc").Rows.Count);
			Ui.Run(() => Ui.Click(form, "butSave"));
			form.MdiParent.Close();

			// The note is stored with doc_type C, amount -70, note_amt 70 and marked paid and
			// posted.
			Assert.Equal("C|-70|70|true|true", Db.Value("select doc_type || '|' || amount || '|' || note_amt || '|' || paid || '|' || ap_posted from DMAPBoth where source = 'CN' and doc_no = @p0", doc));
			// string_agg shows one HAPHdr row for the note, at -70.
			Assert.Equal("-70", Db.Value("select string_agg(amount::text, ';') from HAPHdr where source = 'CN' and doc_no = @p0", doc));
			Assert.Equal("T-OPT1|C|-70", Db.Value("select inv_doc || '|' || doc_type || '|' || amount from DMAPNote where note_source = 'CN' and note_doc = @p0", doc));
			// The invoice's open amount is 300 + (-70) - 0 = 230.
			Assert.Equal(230.0, Db.Value("select amount + note_amt - paid_amt from DMAPBoth where source = 'INV' and doc_no = 'T-OPT1'"));
		}

		[Fact]
		public void OpeningNoteTiesThatRepeatDoNotTallyOrExceedTheOutstandingAreRefusedAndNothingIsWritten()
		{
			Opening("INV", "T-OPX1", "I", 100);
			frmAPEntriesUnClose form = OpenForm();
			Ui.Find<TextBox>(form, "txtSource").Text = "CN";
			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug"), tied = Ui.Find<UltraGrid>(form, "ugOrgDoc");
			Ui.Click(form, "butNew2");
			Ui.PickList(grid, grid.Rows[0], "Gl_Code", "5900");
			grid.Rows[0].Cells["amount"].Value = 60;
			Ui.Tab(form, "orgDoc");
			// First tie of 40 against the note line of 60, which leaves the totals short by 20.
			Ui.Run(() => Ui.Click(form, "butNewOrgDoc"), f => Ui.Tie(f, "T-OPX1", "40"));
			// The second attempt reuses the invoice; the handler leaves the duplicate warning
			// alone and ties 20 otherwise.
			Ui.Run(() => Ui.Click(form, "butNewOrgDoc"), f => Ui.Text(f).StartsWith("Existing Data") ? false : Ui.Tie(f, "T-OPX1", "20"));
			Assert.Contains(Ui.Messages, m => m.Contains("The selected Invoice is already existed in the list"));
			// The duplicate is refused, so only the first tie remains.
			Assert.Equal(1, tied.Rows.Count);
			Ui.Run(() => Ui.Click(form, "butSave"));
			// 60 on the note line against 40 tied does not tally, so the save is refused.
			Assert.Contains(Ui.Messages, m => m.Contains("Total note amount must be tally with total tight amount."));
			grid.Rows[0].Cells["amount"].Value = 150;
			// Both sides now read 150, but the invoice only has 100 outstanding, so this save is
			// refused too.
			tied.Rows[0].Cells["amount"].Value = -150.0;
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Contains(Ui.Messages, m => m.Contains("Tigh amount limit more than actual amount limit"));
			form.MdiParent.Close();

			// No note header, open item or tie is written, and the invoice's note_amt stays at 0.
			Assert.Equal(0L, Db.Value("select count(*) from HAPHdr where source = 'CN' and doc_no = @p0", doc));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPBoth where source = 'CN' and doc_no = @p0", doc));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPNote where inv_doc = 'T-OPX1'"));
			Assert.Equal(0.0, Db.Value("select note_amt from DMAPBoth where doc_no = 'T-OPX1'"));
		}

		[Fact]
		public void AdjustmentHistoryOfATiedInvoiceOpensFromTheOpeningNote()
		{
			Opening("INV", "T-OPA1", "I", 300);
			Opening("CN", "T-OPA2", "C", -20);
			// The invoice has two ties, a credit note of type C and a payment of type P, so the
			// history has one of each to show.
			Db.Exec("insert into DMAPNote (branch, inv_source, inv_doc, note_source, note_doc, vendor, note_doc_date, rate, doc_type, amount, is_open) values" +
				" ('HQ', 'INV', 'T-OPA1', 'CN', 'T-OPA2', 'V001', current_date, 1, 'C', -20, false), ('HQ', 'INV', 'T-OPA1', 'PV', 'T-OPAP', 'V001', current_date, 1, 'P', 100, false)");
			frmAPEntriesUnClose form = OpenForm();
			Ui.Run(() => Ui.Click(form, "butFind"), f => Ui.Pick(f, "doc_no", "T-OPA2"));
			Ui.Tab(form, "orgDoc");
			string shown = "";
			// Clicking the tied row's Info cell opens a dialog; the handler records its type and
			// both grid counts and closes it.
			Ui.Run(() => Ui.ClickCell(Ui.Find<UltraGrid>(form, "ugOrgDoc"), 0, "Info"), f =>
			{
				shown = f.GetType().Name + " " + Ui.Find<UltraGrid>(f, "ugAdjDoc").Rows.Count + " " + Ui.Find<UltraGrid>(f, "ugAssocDoc").Rows.Count;
				f.Close();
				return true;
			});
			form.MdiParent.Close();
			// The history form lists one adjustment document and one associated document.
			Assert.Equal("frmAdjDoc 1 1", shown);
		}

		[Fact]
		public void OpeningInvoiceLinesAreImportedFromADeliveryOrder()
		{
			// An approved priced requisition line points to purchase order T-OPPO1, to which the
			// delivery order line refers.
			Db.Exec("insert into PRCost (branch, source, doc_no, prod_code, line_no, vendor, curr, rate, unit_price, amount, approved_status, po_source, po_no) values ('HQ', 'PR', 'T-OPR1', 'P01', 1, 'V001', 'MYR', 1, 7.5, 30, 'A', 'PO', 'T-OPPO1')");
			Db.Exec("insert into DOHdr values ('HQ', 'V001', 'T-OPDO1', current_date)");
			// Delivered quantity 4 at unit price 7.5 gives 4 × 7.5 = 30, the total expected after
			// import.
			Db.Exec("insert into DOItm (branch, vendor, do_no, line_no, po_source, po_doc, ref_no, prod_code, del_qty, unit_price) values ('HQ', 'V001', 'T-OPDO1', 1, 'PO', 'T-OPPO1', 1, 'P01', 4, 7.5)");
			frmAPEntriesUnClose form = OpenForm();
			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			Ui.Run(() => Ui.Click(form, "btnGetDO"), f => Ui.Pick(f, "do_no", "T-OPDO1"));
			Assert.Equal("30.00", Ui.Find<Label>(form, "lblTotal").Text.Trim());
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Run(() => Ui.Click(form, "butSave"));
			form.MdiParent.Close();
			// The imported line keeps the delivery order number and reference, and is booked to
			// 5000 Purchases.
			Assert.Equal("5000 Purchases 30 T-OPDO1 1", Db.Value("select gl_code || ' ' || gl_desc || ' ' || amount || ' ' || do_no || ' ' || ref_no from HAPItm where source = 'INV' and doc_no = @p0", doc));
			// The header is flagged doc_related once lines came from a delivery order.
			Assert.Equal("30|true", Db.Value("select amount || '|' || doc_related from HAPHdr where source = 'INV' and doc_no = @p0", doc));
			// The delivery order line is linked back to the new invoice.
			Assert.Equal("INV " + doc, Db.Value("select inv_source || ' ' || inv_doc from DOItm where do_no = 'T-OPDO1'"));
		}

		/// <summary>An opening document as this form saves it: posted history and a posted open item.</summary>
		static void Opening(string source, string doc, string type, double amount)
		{
			// The header is written completed with zero paid, dated 31 Dec 2025 and due 30 Jan
			// 2026 on term 30.
			Db.Exec("insert into HAPHdr (branch, batch_no, source, doc_no, vendor, doc_type, trx_date, doc_date, due_date, term_code, curr, rate, amount, paid_amt, remark, completed, fr_module, created_by)" +
				" values ('HQ', '999', @p0, @p1, 'V001', @p2, '2025-12-31', '2025-12-31', '2026-01-30', '30', 'MYR', 1, @p3, 0, 'opening balance', true, 'AP', 'admin')", source, doc, type, amount);
			// A single line on account 5000 carries the whole amount.
			Db.Exec("insert into HAPItm (branch, batch_no, source, doc_no, line_no, vendor, gl_code, gl_desc, currency, rate, amount) values ('HQ', '999', @p0, @p1, 1, 'V001', '5000', 'Purchases', 'MYR', 1, @p2)", source, doc, amount);
			// The open item starts with nothing noted or paid and is already posted and active.
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, due_date, currency, rate, amount, note_amt, paid_amt, paid, fr_module, ap_posted, status)" +
				" values ('HQ', @p0, @p1, '999', 'V001', @p2, '2025-12-31', '2025-12-31', '2026-01-30', 'MYR', 1, @p3, 0, 0, false, 'AP', true, 'A')", source, doc, type, amount);
		}

		/// <summary>
		/// Opens the hub, clicks its entry button and returns the opening-entry form that click
		/// opened.
		/// </summary>
		static frmAPEntriesUnClose OpenForm()
		{
			Ui.Click(HubForms.Open(), "butAPEntry");
			return Ui.Opened<frmAPEntriesUnClose>();
		}
	}
}
