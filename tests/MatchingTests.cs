/*
 * Drives the AP matching form through its note, open-payment and request-payment panels against
 * seeded rows, then queries the tables to see what each save wrote or left alone; two further
 * tests check that denied rights keep the matching, adjustment and supplier-invoice screens shut.
 * Each test seeds a vendor code of its own with documents through Doc and Request, opens the form
 * from the hub, ticks grid rows and reads cells and labels, and closes the main form before
 * querying. Steps expected to raise a message run inside Ui.Run, and the assertions then read
 * Ui.Messages, expecting it to hold only what that run gathered. CargoCare switches two static
 * settings for the request-payment tests and puts them back afterwards.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using ra.ce.common;
using ra.ce.fin.ap;
using Xunit;

namespace AP.Tests
{
	public class MatchingTests
	{
		/// <summary>
		/// xUnit builds a fresh instance for each test, so the database is opened before every test
		/// method.
		/// </summary>
		public MatchingTests() { Db.Open(); }

		/// <summary>
		/// Seeds one posted, active open item in DMAPBoth for a vendor; type "I", "C" or anything
		/// else selects the source INV, CN or DN, and the amount keeps its sign, so notes are
		/// passed negative.
		/// </summary>
		static void Doc(string doc, string vendor, string type, double amount, string date = "current_date")
		{
			// The date argument is spliced in as SQL text rather than bound, so callers can pass
			// an expression such as current_date - 400; the same source code is written to
			// doc_type here and replaced on the next line.
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, due_date, currency, rate, amount, fr_module, ap_posted, status)" +
				" values ('HQ', @p2, @p0, '999', @p1, @p2, " + date + ", " + date + ", " + date + ", 'MYR', 1, @p3, 'AP', true, 'A')",
				doc, vendor, type == "I" ? "INV" : type == "C" ? "CN" : "DN", amount);
			// Sets the one-letter document type over the source code the insert put there; it
			// matches on doc_no alone, so test document numbers must not repeat across sources.
			Db.Exec("update DMAPBoth set doc_type = @p1 where doc_no = @p0", doc, type);
		}

		[Fact]
		public void CreditNoteMatchedToTwoInvoicesIsSaved()
		{
			// Invoices 100 and 50 are both open in full, and the credit note of -120 covers all of
			// the first and 20 of the second.
			Db.Exec("insert into Vendor (branch, code, name, gl_code, curr) values ('HQ', 'V6N', 'Note Vendor', '2000', 'MYR')");
			Doc("N6-INV1", "V6N", "I", 100);
			Doc("N6-INV2", "V6N", "I", 50);
			Doc("N6-CN1", "V6N", "C", -120, "date_trunc('month', current_date) + interval '13 days'");    // the 14th: read day first
			// N6-CN0 is already fully matched by the DMAPNote row below for 10, so it must not be
			// listed at all.
			Doc("N6-CN0", "V6N", "C", -10);
			// Dated 400 days back, so it is listed until the date filter is switched on and Find
			// is clicked.
			Doc("N6-CNOLD", "V6N", "C", -5, "current_date - 400");
			// Links N6-CN0 to an invoice that is not in DMAPBoth; only the note side is used to
			// hide the fully matched note.
			Db.Exec("insert into DMAPNote (branch, inv_source, inv_doc, note_source, note_doc, vendor, doc_type, amount) values ('HQ', 'INV', 'N6-OLD', 'CN', 'N6-CN0', 'V6N', 'C', 10)");

			frmMatching form = HubForms.Press<frmMatching>(HubForms.Open(), "butTransMatch");
			Ui.Find<TextBox>(form, "txtNoteVen").Text = "V6N";
			UltraGrid notes = Ui.Find<UltraGrid>(form, "ugNote"), invs = Ui.Find<UltraGrid>(form, "ugInv");
			Assert.Null(Ui.Row(notes, "N6-CN0"));
			Assert.NotNull(Ui.Row(notes, "N6-CNOLD"));
			Ui.Find<CheckBox>(form, "chkNoteDate").Checked = true;
			Ui.Find<Button>(form, "butFindNote").PerformClick();
			Assert.Null(Ui.Row(notes, "N6-CNOLD"));

			// Ticking order matters: the note is ticked first so that each invoice ticked after it
			// takes as much of the remaining note as it can.
			HubForms.Tick(notes, Ui.Row(notes, "N6-CN1"), "Select");
			HubForms.Tick(invs, Ui.Row(invs, "N6-INV1"), "Select");
			HubForms.Tick(invs, Ui.Row(invs, "N6-INV2"), "Select");
			// INV1 takes its full 100 of the 120, leaving 20 for INV2 even though 50 is open on
			// it; tight amounts carry the note's negative sign.
			Assert.Equal(-100.0, Ui.Row(invs, "N6-INV1").Cells["TightAmt"].Value);
			Assert.Equal(-20.0, Ui.Row(invs, "N6-INV2").Cells["TightAmt"].Value);
			Assert.Equal("-120.00", Ui.Find<Label>(form, "lblTotalNoteMatch").Text);
			Ui.Run(() => Ui.Find<Button>(form, "butNoteSave").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("saved"));
			HubForms.Main.Close();

			// After the save INV1 has all 100 covered and is marked paid, while INV2 still has 30
			// of its 50 open and stays unpaid.
			Assert.Equal("-100|true", Db.Value("select note_amt || '|' || paid from DMAPBoth where doc_no = 'N6-INV1'"));
			Assert.Equal("-20|false", Db.Value("select note_amt || '|' || paid from DMAPBoth where doc_no = 'N6-INV2'"));
			// The note's own note_amt is stored positive at 120 and the note is marked paid since
			// nothing of it is left.
			Assert.Equal("120|true", Db.Value("select note_amt || '|' || paid from DMAPBoth where doc_no = 'N6-CN1'"));
			// DMAPNote holds one row per invoice with positive amounts, sorted by invoice number
			// so the string is stable.
			Assert.Equal("N6-INV1 100;N6-INV2 20", Db.Value("select string_agg(inv_doc || ' ' || amount, ';' order by inv_doc) from DMAPNote where note_doc = 'N6-CN1'"));
			// The fully matched note, hidden from the grid, must still be in DMAPBoth after the
			// save.
			Assert.Equal(1L, Db.Value("select count(*) from DMAPBoth where doc_no = 'N6-CN0'"));
			// The match date written for INV1 equals its full-paid date and keeps day 14, which
			// cannot be a month number, so swapped day and month would fail here.
			Assert.Equal(true, Db.Value("select n.note_doc_date = i.full_paid_on and extract(day from n.note_doc_date) = 14 from DMAPNote n join DMAPBoth i on i.doc_no = n.inv_doc where n.note_doc = 'N6-CN1' and n.inv_doc = 'N6-INV1'"));
		}

		[Fact]
		public void OpenPaymentAllocatedToTwoInvoicesIsSaved()
		{
			// PV1 pays 500 with 100 already allocated to P6-OLD, leaving 400; PV2 only exists to
			// test that a second voucher is refused.
			Db.Exec("insert into Vendor (branch, code, name, gl_code, curr) values ('HQ', 'V6P', 'Payment Vendor', '2000', 'MYR')");
			Doc("P6-INV1", "V6P", "I", 300);
			Doc("P6-INV2", "V6P", "I", 250);
			Doc("P6-INV3", "V6P", "I", 20);
			// Only INV1 has a HAPHdr row, so the later full_paid_on check covers that invoice
			// alone.
			Db.Exec("insert into HAPHdr (branch, source, doc_no, batch_no, vendor, doc_type, curr, rate, amount, paid_amt) values ('HQ', 'INV', 'P6-INV1', '999', 'V6P', 'I', 'MYR', 1, 300, 0)");
			// Both vouchers start with trx_type 'O'; the save is expected to change PV1 to 'I'.
			Db.Exec("insert into CBBoth (branch, source, doc_no, cb_type, batch_no, doc_date, trx_type, cust_code, curr, rate, amount, posted) values ('HQ', 'PV', 'P6-PV1', 'P', '999', current_date, 'O', 'V6P', 'MYR', 1, 500, true), ('HQ', 'PV', 'P6-PV2', 'P', '999', current_date, 'O', 'V6P', 'MYR', 1, 50, true)");
			Db.Exec("insert into HCBItm (branch, source, doc_no, cb_type, inv_source, inv_doc, amount) values ('HQ', 'PV', 'P6-PV1', 'P', 'INV', 'P6-OLD', 100)");

			frmMatching form = HubForms.Press<frmMatching>(HubForms.Open(), "butTransMatch");
			Ui.Find<Button>(form, "butInquiry").PerformClick();
			Ui.Find<TextBox>(form, "txtOpenVen").Text = "V6P";
			UltraGrid pays = Ui.Find<UltraGrid>(form, "ugOpen"), invs = Ui.Find<UltraGrid>(form, "ugOpenInv");
			// Balance is the voucher amount less what HCBItm already allocates: 500 - 100 = 400.
			Assert.Equal(400.0, Ui.Row(pays, "P6-PV1").Cells["balance"].Value);
			HubForms.Tick(pays, Ui.Row(pays, "P6-PV1"), "Select");
			Ui.Run(() => HubForms.Tick(pays, Ui.Row(pays, "P6-PV2"), "Select"));
			Assert.Equal(new[] { "Information: Cannot select more than 1 Payment Voucher." }, Ui.Messages);
			// INV1 takes 300 of the 400; INV2 then gets the remaining 100 even though 250 is open
			// on it, and neither tick raises a message.
			Ui.Run(() => { HubForms.Tick(invs, Ui.Row(invs, "P6-INV1"), "Select"); HubForms.Tick(invs, Ui.Row(invs, "P6-INV2"), "Select"); });
			Assert.Empty(Ui.Messages);
			Assert.Equal(100.0, Ui.Row(invs, "P6-INV2").Cells["MatchAmt"].Value);
			// A second amount for the matched invoice replaces its first; one over what is left of the payment is refused.
			Ui.Run(() => Ui.Type(invs, Ui.Row(invs, "P6-INV2"), "MatchAmt", "90"));
			Assert.Empty(Ui.Messages);
			// With 90 typed the invoice's balance reads 250 - 90 = 160.
			Assert.Equal(160.0, Ui.Row(invs, "P6-INV2").Cells["balance"].Value);
			// 120 is more than the 100 left after INV1's 300, so the change is refused and the
			// balance goes back to 250.
			Ui.Run(() => Ui.Type(invs, Ui.Row(invs, "P6-INV2"), "MatchAmt", "120"));
			Assert.Equal(new[] { "Information: Not enought paid amount. Changes is cancelled." }, Ui.Messages);
			Assert.Equal(250.0, Ui.Row(invs, "P6-INV2").Cells["balance"].Value);
			// Ticking INV2 again gives it the 100 still left of the voucher.
			HubForms.Tick(invs, Ui.Row(invs, "P6-INV2"), "Select");
			Assert.Equal(100.0, Ui.Row(invs, "P6-INV2").Cells["MatchAmt"].Value);
			// Unticks PV1 so the next invoice tick has no payment to draw from.
			HubForms.Tick(pays, Ui.Row(pays, "P6-PV1"), "Select");
			Ui.Run(() => HubForms.Tick(invs, Ui.Row(invs, "P6-INV3"), "Select"));    // nothing of a payment is left when none is ticked
			Assert.Equal(new[] { "Information: Not enought paid amount. Changes is cancelled." }, Ui.Messages);
			// PV1 is ticked again before the save; the total label shows the 300 + 100 matched.
			HubForms.Tick(pays, Ui.Row(pays, "P6-PV1"), "Select");
			Assert.Equal("400.00", Ui.Find<Label>(form, "lblTtlOpen").Text);
			Ui.Run(() => Ui.Find<Button>(form, "butOpenSave").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("saved"));
			HubForms.Main.Close();

			// INV1 is fully paid at 300, INV2 has 100 of its 250 paid and stays unpaid.
			Assert.Equal("300|true", Db.Value("select paid_amt || '|' || paid from DMAPBoth where doc_no = 'P6-INV1'"));
			Assert.Equal("100|false", Db.Value("select paid_amt || '|' || paid from DMAPBoth where doc_no = 'P6-INV2'"));
			Assert.Equal("300|true", Db.Value("select paid_amt || '|' || (full_paid_on is not null) from HAPHdr where doc_no = 'P6-INV1'"));
			// Payment matches go into DMAPNote with doc_type 'P' and the voucher as the note
			// document.
			Assert.Equal("P6-INV1 P 300;P6-INV2 P 100", Db.Value("select string_agg(inv_doc || ' ' || doc_type || ' ' || amount, ';' order by inv_doc) from DMAPNote where note_doc = 'P6-PV1'"));
			// The new HCBItm allocations are added next to the earlier P6-OLD row, which stays
			// untouched.
			Assert.Equal("P6-INV1 300;P6-INV2 100;P6-OLD 100", Db.Value("select string_agg(inv_doc || ' ' || amount, ';' order by inv_doc) from HCBItm where doc_no = 'P6-PV1'"));
			Assert.Equal("I", Db.Value("select trx_type from CBBoth where doc_no = 'P6-PV1'"));
		}
			[Fact]
		public void NoteMatchThatDoesNotTallyIsRefusedAndNothingIsSaved()
		{
			// Open balance is amount + note_amt - paid_amt, as the comment on the update below
			// works out.
			Db.Exec("insert into Vendor (branch, code, name, gl_code, curr) values ('HQ', 'V6T', 'Tally Vendor', '2000', 'MYR')");
			Doc("T6-INV1", "V6T", "I", 150);
			Db.Exec("update DMAPBoth set note_amt = -20, paid_amt = 30 where doc_no = 'T6-INV1'");    // open balance 100
			Doc("T6-CN1", "V6T", "C", -120);

			frmMatching form = HubForms.Press<frmMatching>(HubForms.Open(), "butTransMatch");
			Ui.Find<TextBox>(form, "txtNoteVen").Text = "V6T";
			UltraGrid notes = Ui.Find<UltraGrid>(form, "ugNote"), invs = Ui.Find<UltraGrid>(form, "ugInv");
			HubForms.Tick(notes, Ui.Row(notes, "T6-CN1"), "Select");
			HubForms.Tick(invs, Ui.Row(invs, "T6-INV1"), "Select");
			// The tight amount is capped at the invoice's open 100 rather than the note's full
			// 120.
			UltraGridCell tight = Ui.Row(invs, "T6-INV1").Cells["TightAmt"];
			Assert.Equal(-100.0, Convert.ToDouble(tight.Value));
			// -110 is beyond the open 100, so the edit is refused.
			Ui.Run(() => tight.Value = -110.0);
			Assert.Contains(Ui.Messages, m => m.Contains("Amount Exceed Balance. Changes is cancelled."));
			// A positive tight amount is refused and the cell is reset to 0, as the next assertion
			// checks.
			Ui.Run(() => tight.Value = 50.0);
			Assert.Contains(Ui.Messages, m => m.Contains("Tight Amount must be in negative. Changes is cancelled."));
			Assert.Equal(0.0, tight.Value);
			// Set outside Ui.Run since no message is expected; -100 against a -120 note leaves 20
			// unmatched.
			tight.Value = -100.0;
			// The save must refuse because the matched total does not equal the note amount.
			Ui.Run(() => Ui.Find<Button>(form, "butNoteSave").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("Document being matched is not tally."));
			Assert.DoesNotContain(Ui.Messages, m => m.Contains("saved"));
			HubForms.Main.Close();

			// Only the -20 seeded on the invoice remains, so the refused save changed no note_amt.
			Assert.Equal(-20.0, Db.Value("select sum(note_amt) from DMAPBoth where vendor = 'V6T'"));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPNote where vendor = 'V6T'"));
		}

		[Fact]
		public void NoteMatchThatTalliesInCentsIsSaved()
		{
			Db.Exec("insert into Vendor (branch, code, name, gl_code, curr) values ('HQ', 'V6E', 'Cents Vendor', '2000', 'MYR')");
			// 10.1, 20.2 and 30.3 have no exact binary double form, so their sum can differ from
			// the note amount in its last digits; the test expects the tally check to accept them
			// anyway.
			Doc("E6-INV1", "V6E", "I", 10.1);
			Doc("E6-INV2", "V6E", "I", 20.2);
			Doc("E6-CN1", "V6E", "C", -30.3);
			frmMatching form = HubForms.Press<frmMatching>(HubForms.Open(), "butTransMatch");
			Ui.Find<TextBox>(form, "txtNoteVen").Text = "V6E";
			UltraGrid notes = Ui.Find<UltraGrid>(form, "ugNote"), invs = Ui.Find<UltraGrid>(form, "ugInv");
			HubForms.Tick(notes, Ui.Row(notes, "E6-CN1"), "Select");
			HubForms.Tick(invs, Ui.Row(invs, "E6-INV1"), "Select");
			HubForms.Tick(invs, Ui.Row(invs, "E6-INV2"), "Select");
			Ui.Run(() => Ui.Find<Button>(form, "butNoteSave").PerformClick());
			Assert.DoesNotContain(Ui.Messages, m => m.Contains("not tally"));
			Assert.Contains(Ui.Messages, m => m.Contains("saved"));
			HubForms.Main.Close();
			Assert.Equal(2L, Db.Value("select count(*) from DMAPNote where note_doc = 'E6-CN1'"));
		}

		[Fact]
		public void RequestPaymentMatchedToTwoInvoicesInCargoCareMode()
		{
			Db.Exec("insert into Vendor (branch, code, name, gl_code, curr) values ('HQ', 'V6Q', 'Request Vendor', '2000', 'MYR')");
			Doc("Q6-INV1", "V6Q", "I", 300);
			Doc("Q6-INV2", "V6Q", "I", 250);
			Doc("Q6-INV3", "V6Q", "I", 20);
			// As in the open-payment test, only Q6-INV1 has a HAPHdr row.
			Db.Exec("insert into HAPHdr (branch, source, doc_no, batch_no, vendor, doc_type, curr, rate, amount, paid_amt) values ('HQ', 'INV', 'Q6-INV1', '999', 'V6Q', 'I', 'MYR', 1, 300, 0)");
			// RP1 keeps 400 after the 100 allocated below; RP0 has its whole 50 allocated; PV1 is
			// of type 'O', not a request.
			Request("Q6-RP1", "V6Q", 500, "R");
			Request("Q6-RP0", "V6Q", 50, "R");
			Request("Q6-PV1", "V6Q", 80, "O");
			// These allocations carry trx_type 'R', which the new rows written by the save are
			// expected to share.
			Db.Exec("insert into HCBItm (branch, source, doc_no, cb_type, batch_no, trx_type, inv_source, inv_doc, amount) values ('HQ', 'PV', 'Q6-RP1', 'P', '999', 'R', 'INV', 'Q6-OLD', 100), ('HQ', 'PV', 'Q6-RP0', 'P', '999', 'R', 'INV', 'Q6-OLD', 50)");

			CargoCare(() =>
			{
				frmMatching form = HubForms.Press<frmMatching>(HubForms.Open(), "butTransMatch");
				// The request-payment button is checked only inside CargoCare, where both settings
				// are switched on.
				Assert.True(Ui.Find<Button>(form, "btnReqPayment").Visible);
				Ui.Find<Button>(form, "btnReqPayment").PerformClick();
				Ui.Find<TextBox>(form, "txtReqVendor").Text = "V6Q";
				// Typing the vendor code fills the vendor name label without a further click.
				Assert.Equal("Request Vendor", Ui.Find<Label>(form, "lblReqVendor").Text);
				Ui.Find<Button>(form, "butReqFind").PerformClick();
				UltraGrid reqs = Ui.Find<UltraGrid>(form, "ugReqPayment"), invs = Ui.Find<UltraGrid>(form, "ugReqInvoice");
				// Only RP1 is listed: RP0 has nothing left and PV1 is not a request.
				Assert.Equal(1, reqs.Rows.Count);
				Assert.Equal(400.0, Ui.Row(reqs, "Q6-RP1").Cells["balance"].Value);
				HubForms.Tick(reqs, Ui.Row(reqs, "Q6-RP1"), "Select");
				HubForms.Tick(invs, Ui.Row(invs, "Q6-INV1"), "Select");
				HubForms.Tick(invs, Ui.Row(invs, "Q6-INV2"), "Select");
				// INV1 takes 300 of RP1's 400, so INV2 gets the remaining 100.
				Assert.Equal(100.0, Ui.Row(invs, "Q6-INV2").Cells["MatchAmt"].Value);
				// Nothing of RP1 is left for INV3, so the tick is refused and the row stays
				// unselected.
				Ui.Run(() => HubForms.Tick(invs, Ui.Row(invs, "Q6-INV3"), "Select"));
				Assert.Equal(new[] { "Information: Not enought paid amount. Changes is cancelled." }, Ui.Messages);
				Assert.Equal(false, Ui.Row(invs, "Q6-INV3").Cells["Select"].Value);
				Assert.Equal("400.00", Ui.Find<Label>(form, "lblTotalReq").Text);
				Ui.Run(() => Ui.Find<Button>(form, "butReqSave").PerformClick());
				Assert.Contains(Ui.Messages, m => m.Contains("saved"));
				// RP1 has nothing left after the save and drops out of the request grid.
				Assert.Null(Ui.Row(reqs, "Q6-RP1"));
				HubForms.Main.Close();
			});

			Assert.Equal("300|true", Db.Value("select paid_amt || '|' || paid from DMAPBoth where doc_no = 'Q6-INV1'"));
			Assert.Equal("100|false", Db.Value("select paid_amt || '|' || paid from DMAPBoth where doc_no = 'Q6-INV2'"));
			Assert.Equal("300|true", Db.Value("select paid_amt || '|' || (full_paid_on is not null) from HAPHdr where doc_no = 'Q6-INV1'"));
			Assert.Equal("Q6-INV1 P 300;Q6-INV2 P 100", Db.Value("select string_agg(inv_doc || ' ' || doc_type || ' ' || amount, ';' order by inv_doc) from DMAPNote where note_doc = 'Q6-RP1'"));
			// The two new allocations keep trx_type 'R' alongside the earlier Q6-OLD row.
			Assert.Equal("Q6-INV1 R 300;Q6-INV2 R 100;Q6-OLD R 100", Db.Value("select string_agg(inv_doc || ' ' || trx_type || ' ' || amount, ';' order by inv_doc) from HCBItm where doc_no = 'Q6-RP1'"));
		}

		[Fact]
		public void ASecondRequestPaymentCannotBeTickedAndAMatchOverTheOutstandingIsCancelled()
		{
			Db.Exec("insert into Vendor (branch, code, name, gl_code, curr) values ('HQ', 'V6W', 'Second Vendor', '2000', 'MYR')");
			// Both invoices are far below RP1's 500, so only the outstanding amounts can limit a
			// match here.
			Doc("W6-INV1", "V6W", "I", 100);
			Doc("W6-INV2", "V6W", "I", 40);
			Request("W6-RP1", "V6W", 500, "R");
			Request("W6-RP2", "V6W", 200, "R");
			CargoCare(() =>
			{
				frmMatching form = HubForms.Press<frmMatching>(HubForms.Open(), "butTransMatch");
				Ui.Find<Button>(form, "btnReqPayment").PerformClick();
				Ui.Find<TextBox>(form, "txtReqVendor").Text = "V6W";
				Ui.Find<Button>(form, "butReqFind").PerformClick();
				UltraGrid reqs = Ui.Find<UltraGrid>(form, "ugReqPayment"), invs = Ui.Find<UltraGrid>(form, "ugReqInvoice");
				HubForms.Tick(reqs, Ui.Row(reqs, "W6-RP1"), "Select");
				HubForms.Tick(invs, Ui.Row(invs, "W6-INV1"), "Select");
				UltraGridCell match = Ui.Row(invs, "W6-INV1").Cells["MatchAmt"];
				Assert.Equal(100.0, match.Value);
				// 150 is more than INV1's outstanding 100, so the edit is refused, the match falls
				// to 0 and the balance returns to the full 100.
				Ui.Run(() => match.Value = 150.0);
				Assert.Equal(new[] { "Information: Paid Amount exceed outstanding amount.Changes is cancelled." }, Ui.Messages);
				Assert.Equal(0.0, Convert.ToDouble(match.Value));
				Assert.Equal(100.0, Ui.Row(invs, "W6-INV1").Cells["balance"].Value);
				// RP1 is still ticked, so ticking a second request must be refused.
				Ui.Run(() => HubForms.Tick(reqs, Ui.Row(reqs, "W6-RP2"), "Select"));
				Assert.Equal(new[] { "Information: Cannot select more than 1 Payment Voucher." }, Ui.Messages);
				Assert.Equal(false, Ui.Row(reqs, "W6-RP2").Cells["Select"].Value);
				// INV2's 40 fits in RP1's 500 and raises no message.
				Ui.Run(() => HubForms.Tick(invs, Ui.Row(invs, "W6-INV2"), "Select"));
				Assert.Empty(Ui.Messages);
				HubForms.Main.Close();
			});
			// The form is closed without a save, so neither DMAPNote nor HCBItm may hold rows for
			// this vendor.
			Assert.Equal(0L, Db.Value("select count(*) from DMAPNote where vendor = 'V6W'"));
			Assert.Equal(0L, Db.Value("select count(*) from HCBItm where doc_no like 'W6-%'"));
		}

		/// <summary>
		/// Seeds a posted cash-book payment voucher with cb_type 'P'; trxType 'R' makes it a
		/// request payment, while 'O' is used for an open payment.
		/// </summary>
		static void Request(string doc, string vendor, double amount, string trxType)
		{
			// Parameters are bound by position: @p2 is the amount and @p3 the transaction type, in
			// that order in the values list.
			Db.Exec("insert into CBBoth (branch, source, doc_no, cb_type, batch_no, doc_date, trx_type, cust_code, curr, rate, amount, posted) values ('HQ', 'PV', @p0, 'P', '999', current_date, @p3, @p1, 'MYR', 1, @p2, true)", doc, vendor, amount, trxType);
		}

		/// <summary>Runs an action with the CargoCare settings (job related, operations link "CC").</summary>
		static void CargoCare(Action action)
		{
			// The current values are kept so they can be put back whatever the action does.
			bool jobRelated = SystemSetting.bJobRelated;
			string opLink = SystemSetting.sOpLink;
			SystemSetting.bJobRelated = true;
			SystemSetting.sOpLink = "CC";
			// The finally block restores both static settings even when an assertion in the action
			// throws, so later tests start with the values they found.
			try { action(); }
			finally { SystemSetting.bJobRelated = jobRelated; SystemSetting.sOpLink = opLink; }
		}

		[Fact]
		public void DeniedRightsOpenNeitherMatchingNorAdjustment()
		{
			// Two nested denials remove both rights for the whole action.
			HubForms.Denied("APMatching", () => HubForms.Denied("APAdjustment", () =>
			{
				frmUtility hub = HubForms.Open();
				// Pressing a denied button yields no form, and each press is expected to raise
				// exactly one access message.
				Ui.Run(() => Assert.Null(HubForms.Press<frmMatching>(hub, "butTransMatch")));
				Assert.Equal(new[] { "Information: Access Denied..." }, Ui.Messages);
				Ui.Run(() => Assert.Null(HubForms.Press<frmAPAdj>(hub, "butAdjustment")));
				Assert.Equal(new[] { "Information: Access Denied..." }, Ui.Messages);
				HubForms.Main.Close();
			}));
		}

		[Fact]
		public void DeniedRightsOpenNeitherDocumentMatchingNorSupplierInvoicesFromTheMainMenu()
		{
			HubForms.Denied("APMatching", () => HubForms.Denied("APSuppInv", () =>
			{
				MainForm main = Ui.Open(new MainForm());
				// Captions carry the ampersand of their menu access key, as Ui.Menu is given them.
				foreach (string caption in new[] { "Document &Matching", "&Supplier Invoices" })
				{
					Ui.Run(() => Ui.Menu(main, caption).PerformClick());
					Assert.Equal(new[] { "Information: Access Denied..." }, Ui.Messages);
				}
				// Neither denied menu item may leave a child window open in the main form.
				Assert.Empty(main.MdiChildren);
				main.Close();
			}));
		}
	}
}
