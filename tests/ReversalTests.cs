/*
 * Tests unposting a posted AP invoice from the utility hub. PostedInvoice writes the history, GL
 * and chart-sum rows of a posted invoice. A test then lists the vendor's documents, moves one into
 * the selection, and confirms with a remark typed into the remark dialog. It checks which rows
 * return to APHdr and APItm, which are removed, and what ReversedPosting and the reversed posting
 * list record. The second test expects nothing to change when no document or no remark is given.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ra.ce.fin.ap;
using Xunit;

namespace AP.Tests
{
	public class ReversalTests
	{
		public ReversalTests() { Db.Open(); }

		/// <summary>An invoice of 300 (200 purchases, 100 freight) posted on the 15th of a month of 2029, with its GL lines and chart sums.</summary>
		static void PostedInvoice(string doc, string vendor, int month)
		{
			// Month must be 1 to 12, since DateTime throws otherwise; it also becomes the
			// GLChartSum period.
			DateTime date = new DateTime(2029, month, 15);
			Db.Exec("insert into HAPHdr (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, curr, rate, amount, created_by, fr_module) " +
				"values ('HQ', 'INV', @p0, '999', @p1, 'I', @p2, @p2, 'MYR', 1, 300, 'admin', 'AP')", doc, vendor, date);
			Db.Exec("insert into HAPItm (branch, source, doc_no, line_no, batch_no, vendor, gl_code, gl_desc, currency, rate, amount) values " +
				"('HQ', 'INV', @p0, 1, '999', @p1, '5000', 'Purchases', 'MYR', 1, 200), ('HQ', 'INV', @p0, 2, '999', @p1, '5100', 'Freight Charges', 'MYR', 1, 100)", doc, vendor);
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, currency, rate, amount, fr_module, ap_posted, status) " +
				"values ('HQ', 'INV', @p0, '999', @p1, 'I', @p2, @p2, 'MYR', 1, 300, 'AP', true, 'A')", doc, vendor, date);
			Db.Exec("insert into HGLHdr (branch, source, doc_no, batch_no, trx_date, doc_date, cust_ven, curr, rate, amount, fr_module) " +
				"values ('HQ', 'INV', @p0, '999', @p2, @p2, @p1, 'MYR', 1, 300, 'AP')", doc, vendor, date);
			// The GL lines, 200 and 100 against -300 on 2000, sum to zero.
			Db.Exec("insert into HGLItm (branch, source, doc_no, line_no, cust_code, batch_no, trx_date, doc_date, gl_code, curr, rate, amount, fr_module) values " +
				"('HQ', 'INV', @p0, 1, @p1, '999', @p2, @p2, '5000', 'MYR', 1, 200, 'AP'), " +
				"('HQ', 'INV', @p0, 2, @p1, '999', @p2, @p2, '5100', 'MYR', 1, 100, 'AP'), " +
				"('HQ', 'INV', @p0, 3, @p1, '999', @p2, @p2, '2000', 'MYR', 1, -300, 'AP')", doc, vendor, date);
			// On conflict the amounts are added, so invoices in the same month accumulate. If the
			// period was empty, R6-INV1 and R6-INV2 in month 3 make 400, 200 and -600, and the
			// check after the reversal expects one invoice's 200, 100 and -300 to remain.
			Db.Exec("insert into GLChartSum (branch, gl_code, year, period, amount) values ('HQ', '5000', 2029, @p0, 200), ('HQ', '5100', 2029, @p0, 100), ('HQ', '2000', 2029, @p0, -300) " +
				"on conflict (branch, gl_code, year, period) do update set amount = GLChartSum.amount + excluded.amount", month);
		}

		/// <summary>Types the remark into the reverse remark dialog and presses OK.</summary>
		static bool Remark(Form dialog, string remark)
		{
			// Other dialogs are left untouched and reported with false.
			if (!(dialog is frmReverseRemark)) return false;
			Ui.Find<TextBox>(dialog).Text = remark;
			// Every child button captioned OK is clicked, confirming the dialog.
			foreach (Control c in dialog.Controls)
				if (c is Button && c.Text == "OK") ((Button)c).PerformClick();
			return true;
		}

		[Fact]
		public void PostedInvoiceIsReversedWithARemarkAndListed()
		{
			Db.Exec("insert into Vendor (branch, code, name, gl_code, curr) values ('HQ', 'V6R', 'Reversal Vendor', '2000', 'MYR')");
			PostedInvoice("R6-INV1", "V6R", 3);
			PostedInvoice("R6-INV2", "V6R", 3);

			frmUtility hub = HubForms.Open();
			frmAPUnPstPV form = HubForms.Press<frmAPUnPstPV>(hub, "butUnpstSI");
			Ui.Find<TextBox>(form, "txtCustomer").Text = "V6R";
			Ui.Find<Button>(form, "butFind").PerformClick();
			// Both invoices are listed, but only R6-INV1 is ticked and moved into the selection.
			Assert.NotNull(Ui.Row(form, "ugListing", "R6-INV2"));
			DataRowView row = Ui.Row(form, "ugListing", "R6-INV1");
			Assert.Equal("Supplier Invoice", row["doc_type"]);
			row["SELECT"] = true;
			// Commits the edit to the underlying row, so the SELECT flag is set when the move
			// reads it.
			row.EndEdit();
			Ui.Find<Button>(form, "MoveRightButton").PerformClick();
			Assert.NotNull(Ui.Row(form, "gridSelectionListing", "R6-INV1"));
			Ui.Run(() => Ui.Find<Button>(form, "butConfirm").PerformClick(), f => Remark(f, "wrong vendor invoice"));
			Assert.Contains(Ui.Messages, m => m.Contains("Successfully Unpost"));

			// The invoice is back in APHdr as completed with its 300, and its two lines are back
			// in APItm.
			Assert.Equal("true|300", Db.Value("select completed || '|' || amount from APHdr where doc_no = 'R6-INV1'"));
			Assert.Equal("5000 200;5100 100", Db.Value("select string_agg(gl_code || ' ' || amount, ';' order by line_no) from APItm where doc_no = 'R6-INV1'"));
			// All four history and GL tables must be empty of R6-INV1, so the summed counts are 0.
			Assert.Equal(0L, Db.Value("select (select count(*) from HAPHdr where doc_no = 'R6-INV1') + (select count(*) from HAPItm where doc_no = 'R6-INV1') + " +
				"(select count(*) from HGLHdr where doc_no = 'R6-INV1') + (select count(*) from HGLItm where doc_no = 'R6-INV1')"));
			Assert.Equal(1L, Db.Value("select count(*) from HAPHdr where doc_no = 'R6-INV2'"));
			Assert.Equal("2000 -300;5000 200;5100 100", Db.Value("select string_agg(gl_code || ' ' || amount, ';' order by gl_code) from GLChartSum where year = 2029 and period = 3"));
			// The DMAPBoth row stays but is marked unposted.
			Assert.Equal(false, Db.Value("select ap_posted from DMAPBoth where doc_no = 'R6-INV1'"));
			Assert.Equal("I|wrong vendor invoice|admin", Db.Value("select doc_type || '|' || reversed_remark || '|' || reversed_by from ReversedPosting where doc_no = 'R6-INV1' and fr_module = 'AP'"));

			frmReversedPostingList list = HubForms.Press<frmReversedPostingList>(hub, "butReversedPostList");
			DataGridViewRow listed = null;
			// The last matching row wins; with none, listed stays null and the next line fails.
			foreach (DataGridViewRow r in Ui.Find<DataGridView>(list).Rows)
				if (r.Cells["Doc No"].Value.ToString() == "R6-INV1") listed = r;
			Assert.Equal("wrong vendor invoice", listed.Cells["Remark"].Value);
			HubForms.Main.Close();
		}
			[Fact]
		public void ReversalWithoutADocumentOrARemarkIsRefused()
		{
			Db.Exec("insert into Vendor (branch, code, name, gl_code, curr) values ('HQ', 'V6S', 'Kept Vendor', '2000', 'MYR')");
			PostedInvoice("S6-INV1", "V6S", 4);

			frmAPUnPstPV form = HubForms.Press<frmAPUnPstPV>(HubForms.Open(), "butUnpstSI");
			Ui.Find<TextBox>(form, "txtCustomer").Text = "V6S";
			Ui.Find<Button>(form, "butFind").PerformClick();
			Ui.Run(() => Ui.Find<Button>(form, "butConfirm").PerformClick());
			// The array must match exactly, so with nothing in the selection this one message, and
			// no other, must appear.
			Assert.Equal(new[] { "Information: Please select doc to unpost!" }, Ui.Messages);
			DataRowView row = Ui.Row(form, "ugListing", "S6-INV1");
			row["SELECT"] = true;
			row.EndEdit();
			Ui.Find<Button>(form, "MoveRightButton").PerformClick();
			// An empty remark is typed and OK is pressed.
			Ui.Run(() => Ui.Find<Button>(form, "butConfirm").PerformClick(), f => Remark(f, ""));
			Assert.Contains(Ui.Messages, m => m.Contains("Please key in the reverse receipt Remark."));
			Assert.DoesNotContain(Ui.Messages, m => m.Contains("Successfully Unpost"));
			HubForms.Main.Close();

			// One HAPHdr row, one HGLHdr row and ap_posted true, so the invoice is still fully
			// posted.
			Assert.Equal("1|1|true", Db.Value("select (select count(*) from HAPHdr where doc_no = 'S6-INV1') || '|' || (select count(*) from HGLHdr where doc_no = 'S6-INV1') || '|' || " +
				"(select ap_posted from DMAPBoth where doc_no = 'S6-INV1')"));
			Assert.Equal(0L, Db.Value("select count(*) from ReversedPosting where doc_no = 'S6-INV1'"));
		}
	}
}
