/*
 * Walks purchase requisitions through raising, section-head approval, accountant pricing, CEO
 * approval and purchase-order generation, plus the summary, status and PO lookup screens. NewPR
 * seeds a requisition at a given stage with "product:vendor" lines, Cost seeds a priced line and
 * sets its quantity, and Items reveals the item rows under a top row of a grid. Each test opens
 * forms directly or from the main menu, acts through grids, lookups and buttons, and checks the
 * PRHdr, PRItm, PRCost and POHdr rows as well as what the forms show.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using ra.ce.fin.ap;
using ra.ce.fin.ap.PR;
using Xunit;

namespace AP.Tests
{
	public class PurchasingTests
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so this opens the database before every test.
		/// </summary>
		public PurchasingTests() { Db.Open(); }

		[Fact]
		public void RequisitionWithTwoProductsIsRaisedFoundAndOpenedFromItsSummary()
		{
			frmPR form = Ui.Open(new frmPR("", "", "", false));
			Ui.Find<TextBox>(form, "txtSource").Text = "PR";
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			// The proposed number is the highest last_no for PR plus one in six digits, so a
			// last_no of 41 gives "000042", or "000001" when there is none.
			Assert.Equal(Convert.ToInt32(Db.Value("select coalesce(max(last_no), 0) + 1 from SourceAutoNo where branch = 'HQ' and code = 'PR'")).ToString("000000"), doc);
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ugItm");
			Ui.Click(form, "butAdd");
			Ui.PickList(grid, grid.Rows[0], "prod_code", "P01");
			Ui.Click(form, "butAdd");
			Ui.PickList(grid, grid.Rows[1], "prod_code", "P02");
			// Only the second line gets a vendor, which is why the first line's vendor is saved
			// empty.
			Ui.PickList(grid, grid.Rows[1], "vendor", "V001", true);
			// Remark, a read-only cell, Quantity typed into, Remark again: each click's keys go where it was made.
			RichTextBox remark = Ui.Find<RichTextBox>(form, "rtbRemark");
			// The item grid is reached through its DataGridView to aim keystrokes at cell
			// positions.
			DataGridView lines = Ui.Find<DataGridView>(grid);
			Ui.TypeInto(remark, "office");
			// Typing nothing into the read-only description cell checks that its click sends no
			// keys to the remark.
			Ui.TypeInto(lines, "", lines.GetCellDisplayRectangle(lines.Columns["prod_descr"].Index, 0, false));
			Ui.TypeInto(lines, "5", lines.GetCellDisplayRectangle(lines.Columns["qty"].Index, 0, false));
			Ui.TypeInto(remark, " stock");
			Ui.Run(() => Ui.Click(form, "butSave"));

			// Remark "office" plus " stock" must be saved as one text; the header defaults to the
			// user, department ACC, status P and condition U.
			Assert.Equal("admin|ACC|P|U|office stock", Db.Value("select request_by || '|' || dept || '|' || approved_status || '|' || condition || '|' || remark from PRHdr where source = 'PR' and doc_no = @p0", doc));
			// The first line keeps the typed quantity 5 and an empty vendor; the second keeps its
			// quantity of 1 and V001.
			Assert.Equal("P01 Printer paper 5 ;P02 Toner 1 V001", Db.Value("select string_agg(prod_code || ' ' || prod_descr || ' ' || qty || ' ' || coalesce(vendor, ''), ';' order by line_no) from PRItm where source = 'PR' and doc_no = @p0", doc));

			Ui.Run(() => Ui.Click(form, "butLookup"), f => Ui.Pick(f, "doc_no", doc));
			Assert.Equal(doc, Ui.Find<TextBox>(form, "txtDoc").Text);
			Assert.Equal("office stock", Ui.Find<RichTextBox>(form, "rtbRemark").Text);
			Assert.Equal(2, grid.Rows.Count);
			form.Close();

			// The summary form opens for branch, source and number, and its detail button opens
			// the same requisition in full.
			frmSumPR sum = Ui.Open(new frmSumPR("HQ", "PR", doc));
			Assert.Equal(doc, Ui.Find<TextBox>(sum, "txtDoc").Text);
			Assert.Equal(2, Ui.Find<UltraGrid>(sum, "ugItm").Rows.Count);
			Ui.Click(sum, "butDetail");
			frmPR detail = Ui.Opened<frmPR>();
			Assert.Equal(doc, Ui.Find<TextBox>(detail, "txtDoc").Text);
			Assert.Equal(2, Ui.Find<UltraGrid>(detail, "ugItm").Rows.Count);
			detail.Close();
		}

		[Fact]
		public void MainMenuOpensTheSummaryOfAChosenRequisition()
		{
			// Seeded at status P, neither ready nor in process.
			NewPR("T-SUMM", "P", false, false, "P01:V001", "P02:V002");
			MainForm main = Ui.Open(new MainForm());
			ToolStripItem item = Ui.Menu(main, "Requisition &Summary");
			Ui.Run(() => item.PerformClick(), f => Ui.Pick(f, "doc_no", "T-SUMM"));
			frmSumPR sum = (frmSumPR)main.ActiveMdiChild;
			Assert.Equal("T-SUMM", Ui.Find<TextBox>(sum, "txtDoc").Text);
			Assert.Equal(2, Ui.Find<UltraGrid>(sum, "ugItm").Rows.Count);
			main.Close();
		}

		[Fact]
		public void SectionHeadApprovesARequisitionWithARemark()
		{
			NewPR("T-APP1", "P", false, false, "P01:V001", "P02:V001");
			frmApproval form = Ui.Open(new frmApproval());
			// The remark is set before the status so both are part of the approval saved.
			UltraGridRow row = Ui.Row(Ui.Find<UltraGrid>(form, "ugIncom"), "T-APP1");
			row.Cells["approved_remark"].Value = "ok, buy";
			Ui.PickList(Ui.Find<UltraGrid>(form, "ugIncom"), row, "approved_status", "Approve");
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Contains("Purchase Requisition(s) successfully Approved", string.Join("|", Ui.Messages));
			Assert.Equal("A|admin|ok, buy", Db.Value("select approved_status || '|' || approved_by || '|' || approved_remark from PRHdr where doc_no = 'T-APP1'"));
			// The approved requisition moves from the incoming grid to the processing grid.
			Assert.NotNull(Ui.Row(Ui.Find<UltraGrid>(form, "ugProcess"), "T-APP1"));
			form.Close();
		}

		[Fact]
		public void RequisitionOpenedFromApprovalListIsApprovedInItsForm()
		{
			NewPR("T-APP2", "P", false, false, "P01:V001");
			frmApproval list = Ui.Open(new frmApproval());
			Ui.DoubleClick(Ui.Find<UltraGrid>(list, "ugIncom"), Ui.Row(Ui.Find<UltraGrid>(list, "ugIncom"), "T-APP2"));
			frmPR form = Ui.Opened<frmPR>();
			Assert.Equal("Administrator", Ui.Find<ComboBox>(form, "cboUser").Text);
			// Index 1 of the status list approves, as the saved 'A' below shows.
			Ui.Find<ComboBox>(form, "cboStatus").SelectedIndex = 1;
			Ui.Find<RichTextBox>(form, "rtbAppRemark").Text = "approved in form";
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Equal("A|admin|approved in form", Db.Value("select approved_status || '|' || approved_by || '|' || approved_remark from PRHdr where doc_no = 'T-APP2'"));

			// Setting the source afterwards starts a new requisition in the same form with an
			// empty grid.
			Ui.Find<TextBox>(form, "txtSource").Text = "PR";
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ugItm");
			Assert.Equal(0, grid.Rows.Count);
			Ui.Click(form, "butAdd");
			Ui.PickList(grid, grid.Rows[0], "prod_code", "P02");
			Ui.Run(() => Ui.Click(form, "butSave"));
			// The new requisition is saved pending with its own line, while T-APP2 keeps its
			// approval and its P01 line.
			Assert.Equal("P|P02", Db.Value("select h.approved_status || '|' || string_agg(i.prod_code, ';') from PRHdr h join PRItm i on i.doc_no = h.doc_no where h.doc_no = @p0 group by h.approved_status", doc));
			Assert.Equal("A|P01", Db.Value("select h.approved_status || '|' || string_agg(i.prod_code, ';') from PRHdr h join PRItm i on i.doc_no = h.doc_no where h.doc_no = 'T-APP2' group by h.approved_status"));
			form.Close();
			list.Close();
		}

		[Fact]
		public void AccountantPricesAnApprovedRequisitionAgainstVendorPrices()
		{
			NewPR("T-PRC1", "A", false, false, "P01:V001", "P02:V001");
			// The approval date is set so the pricing form can show it.
			Db.Exec("update PRHdr set approved_on = '2026-03-09' where doc_no = 'T-PRC1'");
			MainForm main = Ui.Open(new MainForm());
			Ui.Menu(main, "Accountant &Pricing").PerformClick();
			frmPRAcctLst list = Ui.Opened<frmPRAcctLst>();
			Ui.DoubleClick(Ui.Find<UltraGrid>(list, "ugIncom"), Ui.Row(Ui.Find<UltraGrid>(list, "ugIncom"), "T-PRC1"));
			frmPRAcct form = Ui.Opened<frmPRAcct>();
			Assert.Equal(new DateTime(2026, 3, 9), Ui.Find<DateTimePicker>(form, "dtpApprove").Value);
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ugItm");
			// The first line is moved from V001 to V002 and the second keeps V001.
			Ui.PickList(grid, grid.Rows[0], "vendor", "V002");
			Ui.PickList(grid, grid.Rows[1], "vendor", "V001");
			grid.Rows[0].Cells["quotation_no"].Value = "Q-17";
			Ui.Run(() => Ui.Click(form, "butSubmit"));
			// NewPR gives line one quantity 1 and line two quantity 3, so P01 costs 11.9 × 1 =
			// 11.9 and P02 180 × 3 = 540; quotation_no is set on the first line only.
			Assert.Equal("P01 V002 11.9 11.9 Q-17 P MYR 1;P02 V001 180 540  P MYR 1", Db.Value("select string_agg(prod_code || ' ' || vendor || ' ' || unit_price || ' ' || amount || ' ' || coalesce(quotation_no, '') || ' ' || approved_status || ' ' || coalesce(curr || ' ' || rate, '-'), ';' order by prod_code) from PRCost where doc_no = 'T-PRC1'"));
			// Submitting pricing marks the requisition ready for the next stage.
			Assert.Equal(true, Db.Value("select ready from PRHdr where doc_no = 'T-PRC1'"));
			main.Close();
		}

		[Fact]
		public void CeoApprovesPricedItemsAndTheRequisitionMovesToProcessing()
		{
			NewPR("T-CEO1", "A", true, false, "P01:V002", "P02:V001");
			// Priced at status P, waiting for the CEO; Cost sets quantity 3, giving 11.9 × 3 =
			// 35.7.
			Cost("T-CEO1", "P01", "V002", 11.9, 3, "P");
			Cost("T-CEO1", "P02", "V001", 180, 1, "P");
			frmCEOApproval form = Ui.Open(new frmCEOApproval());
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ugIncom");
			UltraGridRow hdr = Ui.Row(grid, "T-CEO1");
			// Items opens the top row's item rows so each priced line can be given a status and a
			// remark.
			foreach (UltraGridRow item in Items(grid, hdr))
			{
				item.Cells["approved_remark"].Value = "fine";
				item.Cells["approved_status"].Value = "A";
			}
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Equal("A admin fine;A admin fine", Db.Value("select string_agg(approved_status || ' ' || approved_by || ' ' || approved_remark, ';') from PRCost where doc_no = 'T-CEO1'"));
			// With every item approved the requisition is flagged for processing.
			Assert.Equal(true, Db.Value("select process from PRHdr where doc_no = 'T-CEO1'"));
			form.Close();
		}

		[Fact]
		public void PurchaseOrdersAreGeneratedOnePerVendorAndShownInThePOForm()
		{
			NewPR("T-GPO1", "A", true, true, "P01:V001", "P02:V001", "P03:V002");
			// P03 is added only if no product of that code exists yet.
			Db.Exec("insert into Product values ('HQ', 'P03', 'Stapler', '5000') on conflict do nothing");
			// V001 gets 12.5 × 2 + 180 × 1 = 205 over two lines; V002 gets 8 × 3 = 24 on one line.
			Cost("T-GPO1", "P01", "V001", 12.5, 2, "A");
			Cost("T-GPO1", "P02", "V001", 180, 1, "A");
			Cost("T-GPO1", "P03", "V002", 8, 3, "A");
			frmGenPO form = Ui.Open(new frmGenPO());
			foreach (UltraGridRow row in Ui.Find<UltraGrid>(form, "ugIncom").Rows)
				if (!(row is UltraGridGroupByRow) && row.Cells["doc_no"].Value.ToString() == "T-GPO1") row.Cells["Select"].Value = true;
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Contains("Purchase Order successfully Generated", string.Join("|", Ui.Messages));
			// One PO per vendor is expected, each with its amount and the count of cost lines
			// pointing at it.
			Assert.Equal("V001 205 2;V002 24 1", Db.Value("select string_agg(h.vendor || ' ' || h.amount || ' ' || (select count(*) from PRCost c where c.po_source = h.source and c.po_no = h.doc_no), ';' order by h.vendor) from POHdr h where h.doc_no in (select po_no from PRCost where doc_no = 'T-GPO1')"));
			string po = (string)Db.Value("select po_no from PRCost where doc_no = 'T-GPO1' and prod_code = 'P01'");
			// The second tab holds the processing grid where the generated POs are listed.
			Ui.Find<Infragistics.Win.UltraWinTabControl.UltraTabControl>(form, "uTab").SelectedTab = Ui.Find<Infragistics.Win.UltraWinTabControl.UltraTabControl>(form, "uTab").Tabs[1];
			Ui.DoubleClick(Ui.Find<UltraGrid>(form, "ugProcess"), Ui.Row(Ui.Find<UltraGrid>(form, "ugProcess"), po));
			frmPO order = Ui.Opened<frmPO>();
			Assert.Equal(po, Ui.Find<TextBox>(order, "txtPONo").Text);
			Assert.Equal("V001", Ui.Find<TextBox>(order, "txtVen").Text);
			Assert.Equal(2, Ui.Find<UltraGrid>(order, "ug").Rows.Count);
			Assert.Equal("205.00", Ui.Find<Label>(order, "lblTotal").Text);
			order.Close();
		}

		[Fact]
		public void StatusListShowsEachRequisitionsStageAndOpensIt()
		{
			NewPR("T-STA1", "P", false, false, "P01:V001");
			NewPR("T-STA2", "A", true, false, "P01:V001");
			frmPOStatusLst form = Ui.Open(new frmPOStatusLst());
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			// A pending requisition reads as "Requisition" and an approved, ready one as
			// "Pricing".
			Assert.Equal("Requisition", Ui.Row(grid, "T-STA1").Cells["approved_remark"].Text);
			Assert.Equal("Pricing", Ui.Row(grid, "T-STA2").Cells["approved_remark"].Text);
			Ui.DoubleClick(grid, Ui.Row(grid, "T-STA2"));
			frmPR pr = Ui.Opened<frmPR>();
			Assert.Equal("T-STA2", Ui.Find<TextBox>(pr, "txtDoc").Text);
			// A requisition opened from the status list cannot be saved.
			Assert.False(Ui.Find<Button>(pr, "butSave").Enabled);
			pr.Close();
		}

		[Fact]
		public void PriceSummaryShowsTheProductsPricesAndTotal()
		{
			NewPR("T-SUM1", "A", true, true, "P01:V002", "P02:V001");
			Cost("T-SUM1", "P01", "V002", 11.9, 2, "A");
			Cost("T-SUM1", "P02", "V001", 180, 1, "A");
			frmSumPrice form = Ui.Open(new frmSumPrice("HQ", "PR", "T-SUM1"));
			Assert.Equal(2, Ui.Find<UltraGrid>(form, "ugItm").Rows.Count);
			// 11.9 × 2 + 180 × 1 = 23.8 + 180 = 203.80.
			Assert.Equal("203.80", Ui.Find<TextBox>(form, "txtTotal").Text);
			form.Close();
		}

		[Fact]
		public void RequisitionLineWithoutProductIsRefusedAndNothingIsWritten()
		{
			frmPR form = Ui.Open(new frmPR("", "", "", false));
			Ui.Find<TextBox>(form, "txtSource").Text = "PR";
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Click(form, "butAdd");
			// The only line has no product, so the save is refused with a message naming the
			// product code.
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Contains("Product Code", string.Join("|", Ui.Messages));
			Assert.Equal(0L, Db.Value("select count(*) from PRItm where source = 'PR' and doc_no = @p0", doc));
			Assert.Equal(0L, Db.Value("select count(*) from PRHdr where source = 'PR' and doc_no = @p0", doc));
			form.Close();
		}

		[Fact]
		public void PricingWithoutAVendorIsRefusedAndNothingIsWritten()
		{
			// Both lines are seeded with no vendor, stored as NULL, and only the first is given
			// one below.
			NewPR("T-PRC2", "A", false, false, "P01:", "P02:");
			frmPRAcct form = Ui.Open(new frmPRAcct("HQ", "PR", "T-PRC2", false));
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ugItm");
			Ui.PickList(grid, grid.Rows[0], "vendor", "V001");
			Ui.Run(() => Ui.Click(form, "butSubmit"));
			Assert.Contains("Please check that all vendor has been selected accordingly", string.Join("|", Ui.Messages));
			// The refused submit writes no cost lines and leaves ready false.
			Assert.Equal(0L, Db.Value("select count(*) from PRCost where doc_no = 'T-PRC2'"));
			Assert.Equal(false, Db.Value("select ready from PRHdr where doc_no = 'T-PRC2'"));
			form.Close();
		}

		[Fact]
		public void CeoRejectingOneItemKeepsTheRequisitionPending()
		{
			NewPR("T-CEO2", "A", true, false, "P01:V002", "P02:V001");
			Cost("T-CEO2", "P01", "V002", 11.9, 3, "P");
			Cost("T-CEO2", "P02", "V001", 180, 1, "P");
			frmCEOApproval form = Ui.Open(new frmCEOApproval());
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ugIncom");
			UltraGridRow[] items = Items(grid, Ui.Row(grid, "T-CEO2"));
			items[0].Cells["approved_status"].Value = "A";
			// One rejection among the items keeps the requisition out of processing.
			items[1].Cells["approved_status"].Value = "R";
			Ui.Run(() => Ui.Click(form, "butSave"));
			Assert.Equal("P01 A;P02 R", Db.Value("select string_agg(prod_code || ' ' || approved_status, ';' order by prod_code) from PRCost where doc_no = 'T-CEO2'"));
			Assert.Equal(false, Db.Value("select process from PRHdr where doc_no = 'T-CEO2'"));
			form.Close();
		}

		[Fact]
		public void RequisitionFoundInTheFormIsDeletedWithItsLines()
		{
			NewPR("T-DEL1", "P", false, false, "P01:V001", "P02:V002");
			frmPR form = Ui.Open(new frmPR("", "", "", false));
			Ui.Run(() => Ui.Click(form, "butLookup"), f => Ui.Pick(f, "doc_no", "T-DEL1"));
			Assert.Equal(2, Ui.Find<UltraGrid>(form, "ugItm").Rows.Count);
			// The confirmation is answered No, so both lines must still be there.
			Ui.Run(() => Ui.Click(form, "butDelete"), f => { f.DialogResult = DialogResult.No; f.Close(); return true; });
			Assert.Equal(2L, Db.Value("select count(*) from PRItm where doc_no = 'T-DEL1'"));
			// A second delete is let through and removes the header and both lines; the form then
			// moves off the deleted number.
			Ui.Run(() => Ui.Click(form, "butDelete"));
			Assert.Equal(0L, Db.Value("select count(*) from PRHdr where doc_no = 'T-DEL1'"));
			Assert.Equal(0L, Db.Value("select count(*) from PRItm where doc_no = 'T-DEL1'"));
			Assert.NotEqual("T-DEL1", Ui.Find<TextBox>(form, "txtDoc").Text);
			form.Close();
		}

		[Fact]
		public void CeoWritesAnItemRemarkReadsTheSectionHeadsAndOpensAnotherRequisition()
		{
			NewPR("T-REM1", "A", true, false, "P01:V002");
			NewPR("T-REM2", "A", true, false, "P01:V001", "P02:V001");
			// The section head's remark is what the CEO's remark button must show.
			Db.Exec("update PRHdr set approved_remark = 'urgent' where doc_no = 'T-REM1'");
			Cost("T-REM1", "P01", "V002", 11.9, 2, "P");
			frmCEOApproval list = Ui.Open(new frmCEOApproval());
			Ui.DoubleClick(Ui.Find<UltraGrid>(list, "ugIncom"), Ui.Row(Ui.Find<UltraGrid>(list, "ugIncom"), "T-REM1"));
			frmPRAcct form = Ui.Opened<frmPRAcct>();
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ugItm");
			// Double-clicking an item opens a remark dialog; the handler types the CEO's remark
			// and saves it.
			Ui.Run(() => Ui.DoubleClick(grid, grid.Rows[0]), f =>
			{
				Ui.Find<RichTextBox>(f, "rtbRemark").Text = "cheaper elsewhere";
				Ui.Find<Button>(f, "butSave").PerformClick();
				return true;
			});
			// The saved remark is written back into the item row's cell.
			Assert.Equal("cheaper elsewhere", grid.Rows[0].Cells["approved_remark"].Value);
			string shown = null;
			// The handler returns false, leaving the dialog it only reads from.
			Ui.Run(() => Ui.Click(form, "butRemark"), f => { shown = Ui.Find<RichTextBox>(f, "rtbRemark").Text + "|" + Ui.Find<RichTextBox>(f, "rtbRemark").ReadOnly; return false; });
			// The section head's remark is shown read-only.
			Assert.Equal("urgent|True", shown);

			// Looking up another requisition replaces the lines in the same grid.
			Ui.Run(() => Ui.Click(form, "butLookup"), f => Ui.Pick(f, "doc_no", "T-REM2"));
			Assert.Equal("T-REM2", Ui.Find<TextBox>(form, "txtDoc").Text);
			Assert.Equal(2, grid.Rows.Count);
			form.Close();
			list.Close();
		}

		[Fact]
		public void AnotherPurchaseOrderIsFoundFromThePOForm()
		{
			Db.Exec("insert into POHdr (branch, source, doc_no, vendor, trx_date, doc_date, req_date, curr, rate, amount, remark) values " +
				"('HQ', 'PO', 'T-PO1', 'V001', now(), now(), now(), 'MYR', 1, 25, 'first'), ('HQ', 'PO', 'T-PO2', 'V002', now(), now(), now(), 'MYR', 1, 36, 'second')");
			NewPR("T-POR", "A", true, true, "P01:V001", "P02:V002", "P03:V002");
			Db.Exec("insert into Product values ('HQ', 'P03', 'Stapler', '5000') on conflict do nothing");
			Cost("T-POR", "P01", "V001", 12.5, 2, "A");
			Cost("T-POR", "P02", "V002", 10, 3, "A");
			Cost("T-POR", "P03", "V002", 2, 3, "A");
			// Links the V001 line to T-PO1 and both V002 lines to T-PO2: 12.5 × 2 = 25 and 10 × 3
			// + 2 × 3 = 36, the seeded PO amounts.
			Db.Exec("update PRCost set po_source = 'PO', po_no = case vendor when 'V001' then 'T-PO1' else 'T-PO2' end where doc_no = 'T-POR'");
			frmPO form = Ui.Open(new frmPO("HQ", "PO", "T-PO1"));
			// T-PO1 has one linked cost line, so one grid row.
			Assert.Equal(1, Ui.Find<UltraGrid>(form, "ug").Rows.Count);
			Ui.Run(() => Ui.Click(form, "butFind"), f => Ui.Pick(f, "doc_no", "T-PO2"));
			// Finding T-PO2 loads its header, its two lines and a total of 36.00.
			Assert.Equal("T-PO2 V002 second", Ui.Find<TextBox>(form, "txtPONo").Text + " " + Ui.Find<TextBox>(form, "txtVen").Text + " " + Ui.Find<TextBox>(form, "txtRemark").Text);
			Assert.Equal(2, Ui.Find<UltraGrid>(form, "ug").Rows.Count);
			Assert.Equal("36.00", Ui.Find<Label>(form, "lblTotal").Text);
			form.Close();
		}

		// ---- test data: a requisition of the user's department at a given stage, with lines "product:vendor"

		static void NewPR(string doc, string status, bool ready, bool process, params string[] lines)
		{
			// Requisitions are always made by admin in department ACC with condition U; the stage
			// comes from status, ready and process.
			Db.Exec("insert into PRHdr (branch, source, doc_no, trx_date, req_date, remark, request_by, approved_by, dept, condition, approved_status, ready, process) " +
				"values ('HQ', 'PR', @p0, now(), now(), 'test', 'admin', 'admin', 'ACC', 'U', @p1, @p2, @p3)", doc, status, ready, process);
			// Line i gets line number i + 1 and quantity 1 + 2i, so the quantities run 1, 3, 5.
			for (int i = 0; i < lines.Length; i++)
			{
				string[] pv = lines[i].Split(':');
				// Values are inserted by position; the product code fills two consecutive columns,
				// and an empty vendor after the colon becomes NULL.
				Db.Exec("insert into PRItm values ('HQ', 'PR', @p0, @p1, @p2, @p2, @p3, nullif(@p4, ''))", doc, i + 1, pv[0], 1.0 + i * 2, pv[1]);
			}
		}

		/// <summary>
		/// Sets the line's quantity first and then writes the cost with amount price × qty, for
		/// example 11.9 × 3 = 35.7.
		/// </summary>
		static void Cost(string doc, string product, string vendor, double price, double qty, string status)
		{
			Db.Exec("update PRItm set qty = @p2 where doc_no = @p0 and prod_code = @p1", doc, product, qty);
			Db.Exec("insert into PRCost (branch, source, doc_no, prod_code, vendor, curr, rate, unit_price, amount, approved_status) " +
				"values ('HQ', 'PR', @p0, @p1, @p2, 'MYR', 1, @p3, @p4, @p5)", doc, product, vendor, price, price * qty, status);
		}

		// ---- helpers: what a user does with the mouse

		/// <summary>Clicks a top row so that the grid shows its item rows, and returns them.</summary>
		internal static UltraGridRow[] Items(UltraGrid grid, UltraGridRow row)
		{
			// ViewOf gives the DataGridView holding the row and the row's index in it.
			int i;
			DataGridView v = Ui.ViewOf(grid, row, out i);
			// Making the first visible cell of the row current is what brings up its item rows.
			foreach (DataGridViewColumn col in v.Columns) if (col.Visible) { v.CurrentCell = v.Rows[i].Cells[col.Index]; break; }
			// Pending window messages are handled here so the item views exist before they are
			// read.
			Application.DoEvents();
			System.Collections.Generic.List<UltraGridRow> items = new System.Collections.Generic.List<UltraGridRow>();
			// Item rows are collected from every DataGridView child other than the one holding the
			// top row.
			foreach (Control c in grid.Controls)
			{
				DataGridView child = c as DataGridView;
				if (child == null || child == v) continue;
				// RowAt is a non-public instance method reached through reflection; a null result
				// is skipped, so only rows it maps to an UltraGridRow are kept.
				MethodInfo rowAt = child.GetType().GetMethod("RowAt", BindingFlags.NonPublic | BindingFlags.Instance);
				for (int r = 0; r < child.RowCount; r++) if (rowAt.Invoke(child, new object[] { r }) != null) items.Add((UltraGridRow)rowAt.Invoke(child, new object[] { r }));
			}
			// Rows come out in child-control order and then row order, which is the order tests
			// index them by.
			return items.ToArray();
		}
	}
}
