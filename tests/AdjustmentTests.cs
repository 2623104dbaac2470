/*
 * Drives the AP adjustment screen end to end against the test database. Each test seeds a vendor
 * and posted invoices, opens the adjustment form from the hub, ticks or keys amounts in its
 * document grid, then saves, looks up or runs reports. It then checks the screen, the adjustment
 * tables, the invoices' paid state and the GL history by SQL. The Ui and HubForms helpers find
 * controls by name, answer the dialogs a click opens and collect the messages shown. Each test
 * closes the hub's main form; the report test does so in a finally block.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using ra.ce.fin.ap;
using ra.ce.fin.apRpt;
using Xunit;

namespace AP.Tests
{
	public class AdjustmentTests
	{
		/// <summary>
		/// Opens the database before every test, since xUnit builds a new instance of the class for
		/// each test method.
		/// </summary>
		public AdjustmentTests() { Db.Open(); }

		/// <summary>A posted invoice: its history header and its open item.</summary>
		static void Posted(string doc, string vendor, double amount, double paid = 0)
		{
			// Writes the same invoice number, vendor, amount and paid amount to both tables, so
			// the balance the screen offers is amount minus paid: 100 with 40 paid leaves 60.
			Db.Exec("insert into HAPHdr (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, curr, rate, amount, paid_amt, fr_module) " +
				"values ('HQ', 'INV', @p0, '999', @p1, 'I', current_date, current_date, 'MYR', 1, @p2, @p3, 'AP')", doc, vendor, amount, paid);
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, currency, rate, amount, paid_amt, fr_module, ap_posted, status) " +
				"values ('HQ', 'INV', @p0, '999', @p1, 'I', current_date, current_date, 'MYR', 1, @p2, @p3, 'AP', true, 'A')", doc, vendor, amount, paid);
		}

		[Fact]
		public void AdjustmentIsSavedPostedToGLAndFoundInItsInquiry()
		{
			Db.Exec("insert into Vendor (branch, code, name, gl_code, curr) values ('HQ', 'V6A', 'Adjust Vendor', '2000', 'MYR')");
			Posted("A6-INV1", "V6A", 100, 40);
			Posted("A6-INV2", "V6A", 80);
			// Takes the discount account's GL total before the adjustment, so the later check
			// measures only this adjustment's 90, whatever the table already holds.
			double discount = Convert.ToDouble(Db.Value("select coalesce(sum(amount), 0) from GLChartSum where gl_code = '5900'"));

			// Opening the screen fills txtDoc with a new document number, which every database
			// check below uses as its key.
			frmAPAdj form = HubForms.Press<frmAPAdj>(HubForms.Open(), "butAdjustment");
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Assert.NotEqual("", doc);
			// Picks the vendor through its lookup dialog by choosing the row whose code is V6A,
			// after which ugDoc holds that vendor's invoices.
			Ui.Run(() => Ui.Find<Button>(form, "butVen").PerformClick(), f => Ui.Pick(f, "code", "V6A"));
			Ui.Find<TextBox>(form, "txtRemark").Text = "small balances";
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ugDoc");
			// Ticking Select fills MatchAmt with the whole balance, 100 − 40 = 60, while INV2 gets
			// a typed part amount of its 80, so the total label reads 60 + 30 = 90.00.
			HubForms.Tick(grid, Ui.Row(grid, "A6-INV1"), "Select");
			Assert.Equal(60.0, Ui.Row(grid, "A6-INV1").Cells["MatchAmt"].Value);
			Ui.Row(grid, "A6-INV2").Cells["MatchAmt"].Value = 30.0;
			Assert.Equal("90.00", Ui.Find<Label>(form, "lblTtlAdj").Text);
			Ui.Run(() => Ui.Find<Button>(form, "butSave").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("saved"));

			// The save also posts: the header and both items are flagged posted, and the discount
			// account 5900 is stored as adj_acct.
			Assert.Equal("V6A|5900|small balances|true", Db.Value("select cust_code || '|' || adj_acct || '|' || remark || '|' || posted from AdjHdr where doc_no = @p0", doc));
			Assert.Equal("A6-INV1 60 true;A6-INV2 30 true", Db.Value("select string_agg(ref_doc || ' ' || adj_amt || ' ' || posted, ';' order by ref_doc) from AdjItm where doc_no = @p0", doc));
			// INV1 is now fully paid (40 + 60 = 100) and INV2 only partly (30 of 80), and HAPHdr
			// mirrors this with a full-paid date only on INV1.
			Assert.Equal("100|true;30|false", Db.Value("select string_agg(paid_amt || '|' || paid, ';' order by doc_no) from DMAPBoth where vendor = 'V6A'"));
			Assert.Equal("100|true;30|false", Db.Value("select string_agg(paid_amt || '|' || (full_paid_on is not null), ';' order by doc_no) from HAPHdr where vendor = 'V6A'"));
			// The GL lines put each item negative on the vendor account 2000 (−60, −30) and the 90
			// total on 5900, and the same 90 reaches the GL header and the chart summary.
			Assert.Equal("2000 -60;2000 -30;5900 90", Db.Value("select string_agg(gl_code || ' ' || amount, ';' order by line_no) from HGLItm where source = 'ADJ' and doc_no = @p0", doc));
			Assert.Equal(90.0, Db.Value("select amount from HGLHdr where source = 'ADJ' and doc_no = @p0", doc));
			Assert.Equal(discount + 90, Db.Value("select sum(amount) from GLChartSum where gl_code = '5900'"));
			// Each adjusted invoice gets a note of type A carrying its adjusted amount as a
			// negative.
			Assert.Equal("A6-INV1 A -60;A6-INV2 A -30", Db.Value("select string_agg(inv_doc || ' ' || doc_type || ' ' || amount, ';' order by inv_doc) from DMAPNote where note_source = 'ADJ' and note_doc = @p0", doc));

			// Looking the saved document up again reloads its vendor, remark and item amounts and
			// leaves Save disabled.
			Ui.Run(() => Ui.Find<Button>(form, "butLook").PerformClick(), f => Ui.Pick(f, "doc_no", doc));
			Assert.Equal("V6A|small balances|False", Ui.Find<TextBox>(form, "txtVen").Text + "|" + Ui.Find<TextBox>(form, "txtRemark").Text + "|" + Ui.Find<Button>(form, "butSave").Enabled);
			Assert.Equal(60.0, Ui.Row(grid, "A6-INV1").Cells["MatchAmt"].Value);

			// The inquiry, filtered on the vendor, finds just this adjustment; after a second
			// search, PurchasingTests.Items returns two entries for its row, one per adjusted
			// invoice.
			Ui.Find<Button>(form, "butInquiry").PerformClick();
			Ui.Find<TextBox>(form, "txtInqVen").Text = "V6A";
			Ui.Find<Button>(form, "butInqFind").PerformClick();
			UltraGrid inq = Ui.Find<UltraGrid>(form, "ugInq");
			Assert.Equal(1, inq.Rows.Count);
			Assert.Equal("small balances", Ui.Row(inq, doc).Cells["remark"].Value);
			Ui.Find<Button>(form, "butInqFind").PerformClick();
			Assert.Equal(2, PurchasingTests.Items(inq, Ui.Row(inq, doc)).Length);
			HubForms.Main.Close();
		}
		[Fact]
		public void SecondAdjustmentKeyedAfterASaveLeavesTheFirstOneAlone()
		{
			Db.Exec("insert into Vendor (branch, code, name, gl_code, curr) values ('HQ', 'V6C', 'Second Adj Vendor', '2000', 'MYR')");
			Posted("C6-INV1", "V6C", 100, 40);
			Posted("C6-INV2", "V6C", 80);

			frmAPAdj form = HubForms.Press<frmAPAdj>(HubForms.Open(), "butAdjustment");
			string first = Ui.Find<TextBox>(form, "txtDoc").Text;
			// The vendor code is typed straight into txtVen here instead of being chosen through
			// the lookup, and the grid still offers that vendor's invoices.
			Ui.Find<TextBox>(form, "txtVen").Text = "V6C";
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ugDoc");
			HubForms.Tick(grid, Ui.Row(grid, "C6-INV1"), "Select");
			Ui.Run(() => Ui.Find<Button>(form, "butSave").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("saved"));
			// After a save the form moves to a new document number; the second adjustment is then
			// keyed for INV2 only.
			string second = Ui.Find<TextBox>(form, "txtDoc").Text;
			Assert.NotEqual(first, second);
			Ui.Find<TextBox>(form, "txtVen").Text = "V6C";
			Ui.Row(grid, "C6-INV2").Cells["MatchAmt"].Value = 30.0;
			Ui.Run(() => Ui.Find<Button>(form, "butSave").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("saved"));
			HubForms.Main.Close();

			// doc_no = @p0 is true only for the first document's items, so INV1's 60 must stay on
			// the first adjustment and INV2's 30 on the second, and each invoice's paid amount
			// shows a single adjustment.
			Assert.Equal("C6-INV1 60 true;C6-INV2 30 false", Db.Value("select string_agg(ref_doc || ' ' || adj_amt || ' ' || (doc_no = @p0), ';' order by ref_doc) from AdjItm where doc_no in (@p0, @p1)", first, second));
			Assert.Equal("100|true;30|false", Db.Value("select string_agg(paid_amt || '|' || paid, ';' order by doc_no) from DMAPBoth where vendor = 'V6C'"));
		}

			[Fact]
		public void AdjustmentOverTheBalanceOrWithNothingToAdjustIsRefused()
		{
			Db.Exec("insert into Vendor (branch, code, name, gl_code, curr) values ('HQ', 'V6B', 'Refused Vendor', '2000', 'MYR')");
			Posted("B6-INV1", "V6B", 100, 40);

			frmAPAdj form = HubForms.Press<frmAPAdj>(HubForms.Open(), "butAdjustment");
			Ui.Find<TextBox>(form, "txtVen").Text = "V6B";
			UltraGridCell amt = Ui.Row(Ui.Find<UltraGrid>(form, "ugDoc"), "B6-INV1").Cells["MatchAmt"];
			// The balance is 100 − 40 = 60, so 70 is refused with a message and the cell falls
			// back to 0.
			Ui.Run(() => amt.Value = 70.0);
			Assert.Equal(new[] { "Information: Amount Exceed Balance. Changes is cancelled." }, Ui.Messages);
			Assert.Equal(0.0, amt.Value);
			// With every amount at 0 nothing is selected, so Save warns instead of saving.
			Ui.Run(() => Ui.Find<Button>(form, "butSave").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("Please select at least one document to do adjustment."));
			HubForms.Main.Close();

			// Nothing was written: the vendor has no adjustment header and the invoice's paid
			// amount is still 40.
			Assert.Equal(0L, Db.Value("select count(*) from AdjHdr where cust_code = 'V6B'"));
			Assert.Equal(40.0, Db.Value("select paid_amt from DMAPBoth where doc_no = 'B6-INV1'"));
		}

		[Fact]
		public void BothAdjustmentReportsRunFromTheReportButtonsMenu()
		{
			Db.Exec("insert into Vendor (branch, code, name, gl_code, curr) values ('HQ', 'V6J', 'Report Adj Vendor', '2000', 'MYR')");
			// Seeds one saved adjustment with items of 12 and 8 straight into the tables, so both
			// reports have known data without going through the screen.
			Db.Exec("insert into AdjHdr (branch, source, doc_no, type, cust_code, trx_date, doc_date, adj_acct, remark) values ('HQ', 'ADJ', 'R6-ADJ1', 'AP', 'V6J', current_date, current_date, '5900', 'menu')");
			Db.Exec("insert into AdjItm (branch, source, doc_no, type, ref_source, ref_doc, adj_amt) values ('HQ', 'ADJ', 'R6-ADJ1', 'AP', 'INV', 'R6-X1', 12), ('HQ', 'ADJ', 'R6-ADJ1', 'AP', 'INV', 'R6-X2', 8)");
			frmAPAdj form = HubForms.Press<frmAPAdj>(HubForms.Open(), "butAdjustment");
			try
			{
			// Runs each entry of butReport's context menu; the callback sets both ends of the
			// vendor range on the filter form to V6J.
			foreach (MenuItem item in Ui.Find<Button>(form, "butReport").ContextMenu.MenuItems)
			{
				Ui.Run(() => item.PerformClick(), f =>
				{
					f.Controls.Find("cboVendFr", true)[0].Text = "V6J";
					f.Controls.Find("cboVendTo", true)[0].Text = "V6J";
					return false;
				});
				// The report form must exist, carry the menu entry's text as its title and be an
				// MDI child of the hub's main form; the assert message lists any messages shown,
				// to explain a missing report.
				Form report = APRptMaster.fReport;
				Assert.True(report != null, string.Join("|", Ui.Messages));
				Assert.Equal(item.Text, report.Controls.Find("lblTitle", true)[0].Text);
				Assert.Same(HubForms.Main, report.MdiParent);
				// The first menu entry reports per adjustment, so its single row is R6-ADJ1 with
				// total 12 + 8 = 20; the second lists the items one by one.
				DataGridView rows = (DataGridView)report.Controls.Find("tabTables", true)[0].Controls[0].Controls[0];
				Assert.Equal(item.Index == 0 ? "R6-ADJ1 20" : "R6-X1 12;R6-X2 8", string.Join(";", rows.Rows.Cast<DataGridViewRow>().Select(r =>
					item.Index == 0 ? r.Cells["doc_no"].Value + " " + r.Cells["adj_total"].Value : r.Cells["ref_doc"].Value + " " + r.Cells["adj_amt"].Value)));
				report.Close();
			}
			}
			finally { HubForms.Main.Close(); }
		}
	}
}
