/*
 * Drives the single-entry invoice forms end to end against the database. The entry form saves
 * documents into a pending group, and the generate form turns ticked groups into AP documents or
 * deletes them. Tests set up data either through the entry form or with direct inserts. They press
 * buttons inside Ui.Run, which answers any dialog and records its text in Ui.Messages, and then
 * check the tables and vendor totals. Messages is cleared at the start of each Run, so an
 * assertion on it sees only the dialogs of the last press.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using ra.ce.fin.ap;
using Xunit;

namespace AP.Tests
{
	/// <summary>
	/// No test removes the rows it creates, so each uses its own document and group numbers and
	/// compares vendor totals as differences.
	/// </summary>
	public class SingleInvoiceTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so the database is opened before every test.
		/// </summary>
		public SingleInvoiceTests() { Db.Open(); }

		/// <summary>
		/// Builds the entry form in NEW mode without the main menu; the constructor reports through
		/// ok whether it could open, and the test stops if it could not.
		/// </summary>
		static SingleEntryInvoice OpenEntry()
		{
			bool ok = false;
			SingleEntryInvoice form = new SingleEntryInvoice("NEW", ref ok);
			Assert.True(ok);
			// Open shows the form and pumps messages so its load handlers have run before fields
			// are set.
			return Ui.Open(form);
		}

		/// <summary>The entry form from the main menu, for V001's Freight on Single Entry Invoice.</summary>
		static SingleEntryInvoice OpenEntry(MainForm main)
		{
			Ui.Menu(main, "Single &Entry Invoice").PerformClick();
			// Opened returns the newest visible, undisposed SingleEntryInvoice, so a second call
			// finds the newly opened form.
			SingleEntryInvoice form = Ui.Opened<SingleEntryInvoice>();
			Ui.Find<LookUpEdit>(form, "txtVendor").EditValue = "V001";
			Ui.Find<LookUpEdit>(form, "txtDocType").EditValue = "SI";
			Ui.Find<LookUpEdit>(form, "txtExpensesType").EditValue = "5100";
			return form;
		}

		/// <summary>
		/// Saves one document of amount 10 into the open group;
		/// PickedLineWithoutJobIsRemovedAndNotSaved counts these 10s in its vendor total.
		/// </summary>
		static void SaveDoc(SingleEntryInvoice form, string doc)
		{
			Ui.Find<TextEdit>(form, "txtDocNo").Text = doc;
			Ui.Find<TextEdit>(form, "txtAmount").Text = "10";
			Ui.Run(() => Ui.Find<SimpleButton>(form, "SaveButton").PerformClick());
		}

		static GenerateSingleInvoice OpenGenerate()
		{
			bool ok = false;
			GenerateSingleInvoice form = new GenerateSingleInvoice(ref ok);
			Assert.True(ok);
			return Ui.Open(form);
		}

		/// <summary>
		/// Reads the bound rows of the first DataGridView found depth-first inside the named grid
		/// control; each row must be bound to a DataRowView or the cast throws.
		/// </summary>
		static DataRowView[] Rows(Form form, string grid)
		{
			DataGridView g = Ui.Find<DataGridView>(Ui.Find<GridControl>(form, grid));
			DataRowView[] rows = new DataRowView[g.Rows.Count];
			for (int i = 0; i < rows.Length; i++) rows[i] = (DataRowView)g.Rows[i].DataBoundItem;
			return rows;
		}

		/// <summary>Ticks the pending group's row in the grid and presses the button.</summary>
		static void TickAndPress(GenerateSingleInvoice form, string singleInvNo, string button)
		{
			// Cell returns the SELECT cell of the row whose singleinvno equals the key; Tick makes
			// that row current before clicking its box.
			Ui.Tick(Ui.Cell(Ui.Find<GridControl>(form, "gridListing"), "singleinvno", singleInvNo, "SELECT"));
			Ui.Run(() => Ui.Find<SimpleButton>(form, button).PerformClick());
		}

		/// <summary>A pending group of one document, as SingleEntryInvoice saves it.</summary>
		static void InsertGroup(string singleInvNo, string docNo, double amount)
		{
			// The generate tests rely on this group being listed as pending, under vendor V002 and
			// purchase code E02 in batch 999.
			Db.Exec("insert into DMAPSingleInv values ('HQ', @p0, 'SI', '999', 'V002', current_date, 'E02', '', false)", singleInvNo);
			// The group number goes into the header as its last value, which is how a document
			// joins its group.
			Db.Exec("insert into DMHeader values ('HQ', 'SI', @p0, '999', 'V002', current_date, current_date, current_date, 'MYR', 1, @p1, '', @p2, false)", docNo, amount, singleInvNo);
			// A single item line carries the full amount, so header and items agree.
			Db.Exec("insert into DMItem values ('HQ', 'SI', @p0, '999', 1, 'E02', 'Purchases', 'MYR', 1, @p1)", docNo, amount);
		}

		static double Outstanding(string vendor)
		{
			// coalesce turns a null total into 0, but the vendor row must exist, since unboxing a
			// missing result to double throws.
			return (double)Db.Value("select coalesce(total_out, 0) from Vendor where code = @p0", vendor);
		}

		[Fact]
		public void DocumentsAreSavedAsOneGroupAndListedAsPending()
		{
			// Totals are read first so the final checks compare differences rather than values
			// left by other tests.
			double v1 = Outstanding("V001"), v2 = Outstanding("V002");
			SingleEntryInvoice form = OpenEntry();
			Ui.Find<LookUpEdit>(form, "txtVendor").EditValue = "V001";
			Ui.Find<LookUpEdit>(form, "txtDocType").EditValue = "SI";
			Ui.Find<LookUpEdit>(form, "txtExpensesType").EditValue = "5100";
			// Two documents of 100 and 50 go into one group, which therefore sums to 150.
			foreach (string[] doc in new[] { new[] { "SE8-001", "100" }, new[] { "SE8-002", "50" } })
			{
				Ui.Find<TextEdit>(form, "txtDocNo").Text = doc[0];
				Ui.Find<TextEdit>(form, "txtAmount").Text = doc[1];
				Ui.Run(() => Ui.Find<SimpleButton>(form, "SaveButton").PerformClick());
				// Empty because Run cleared Messages and the save raised no dialog.
				Assert.Empty(Ui.Messages);
			}
			Assert.Equal("100.00", Ui.Cell(Ui.Find<GridControl>(form, "gridListing"), "doc_no", "SE8-001", "totalamount").FormattedValue);
			Ui.Run(() => Ui.Find<SimpleButton>(form, "UpdateButton").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("Record saved"));

			// A second group in the same window: leaving Vendor and Expenses Type checks them, not the first group's Doc No.
			LookUpEdit vendor = Ui.Find<LookUpEdit>(form, "txtVendor"), expenses = Ui.Find<LookUpEdit>(form, "txtExpensesType");
			TextEdit docNo = Ui.Find<TextEdit>(form, "txtDocNo");
			vendor.Focus();
			vendor.EditValue = "V002";
			expenses.Focus();
			expenses.EditValue = "5100";
			docNo.Focus();
			// Confirms that the leave checks let the focus reach Doc No.
			Assert.True(docNo.ContainsFocus);
			Ui.Find<LookUpEdit>(form, "txtDocType").EditValue = "SI";
			docNo.Text = "SE8-010";
			Ui.Find<TextEdit>(form, "txtAmount").Text = "25";
			Ui.Run(() => Ui.Find<SimpleButton>(form, "SaveButton").PerformClick());
			Ui.Run(() => Ui.Find<SimpleButton>(form, "UpdateButton").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("Record saved"));
			form.Close();
			// V001 gains 100 + 50 from the first group, while the second group's 25 goes to V002
			// only.
			Assert.Equal(v1 + 150, Outstanding("V001"));
			Assert.Equal(v2 + 25, Outstanding("V002"));
			Assert.Equal("V002 25", Db.Value("select s.vendor || ' ' || h.amount from DMAPSingleInv s join DMHeader h on h.singleinvno = s.singleinvno where h.doc_no = 'SE8-010'"));

			string no = (string)Db.Value("select singleinvno from DMHeader where doc_no = 'SE8-001'");
			// The group number is the current two-digit year and month followed by four digits.
			Assert.Matches("^" + DateTime.Today.ToString("yyMM") + @"\d{4}$", no);
			Assert.Equal(150.0, Db.Value("select sum(amount) from DMHeader where singleinvno = @p0", no));
			// Expenses type 5100 is stored on the group as purchase code E01.
			Assert.Equal("V001 E01", Db.Value("select vendor || ' ' || purchasecode from DMAPSingleInv where singleinvno = @p0", no));
			// The single wildcard after SE8-00 matches SE8-001 and SE8-002 but not SE8-010, so
			// only the first group's two items are counted.
			Assert.Equal(2L, Db.Value("select count(*) from DMItem where doc_no like 'SE8-00_' and purchasecode = 'E01' and totalamount > 0"));

			GenerateSingleInvoice gen = OpenGenerate();
			Assert.Contains(Rows(gen, "gridListing"), r => r["singleinvno"].ToString() == no && r["vendor"].ToString() == "V001");
			gen.Close();
		}

		[Fact]
		public void GeneratingAPendingGroupMakesApDocumentsAndListsItAsGenerated()
		{
			InsertGroup("G8000000", "GS8-000", 5);    // listed first; its document number is taken already
			// An existing AP row already holding GS8-000 makes the first group fail its duplicate
			// check.
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, amount) values ('HQ', 'SI', 'GS8-000', '999', 'V002', 'I', 5)");
			InsertGroup("G8000001", "GS8-001", 75);
			GenerateSingleInvoice form = OpenGenerate();
			// Both groups are ticked before one press, so the refused group must not stop the
			// other.
			Ui.Tick(Ui.Cell(Ui.Find<GridControl>(form, "gridListing"), "singleinvno", "G8000000", "SELECT"));
			TickAndPress(form, "G8000001", "GenerateButton");
			// Exactly one dialog appears, the refusal; the successful group raises none.
			Assert.Equal(new[] { "Checking Doc: Doc No:GS8-000 already created on Account Payable Module!" }, Ui.Messages);
			Assert.Equal(false, Db.Value("select generated from DMAPSingleInv where singleinvno = 'G8000000'"));

			// The generated document is an invoice of the group's amount, marked as coming from
			// the AP module.
			Assert.Equal("V002 I 75 AP", Db.Value("select vendor || ' ' || doc_type || ' ' || amount || ' ' || fr_module from DMAPBoth where source = 'SI' and doc_no = 'GS8-001'"));
			Assert.Equal(75.0, Db.Value("select amount from APHdr where source = 'SI' and doc_no = 'GS8-001'"));
			Assert.Equal("5000 75", Db.Value("select gl_code || ' ' || amount from APItm where source = 'SI' and doc_no = 'GS8-001'"));
			Assert.Equal(true, Db.Value("select generated from DMAPSingleInv where singleinvno = 'G8000001'"));
			// A generated group leaves the pending listing.
			Assert.DoesNotContain(Rows(form, "gridListing"), r => r["singleinvno"].ToString() == "G8000001");

			Ui.Find<DevExpress.XtraTab.XtraTabControl>(form, "xtraTabControl1").SelectedTabPage = Ui.Find<DevExpress.XtraTab.XtraTabPage>(form, "xtraTabPage2");
			// The date filter finds the group because InsertGroup dated its rows with
			// current_date.
			Ui.Find<CheckEdit>(form, "chkTrxDate").Checked = true;
			Ui.Run(() => Ui.Find<SimpleButton>(form, "FilterButton").PerformClick());
			Assert.Empty(Ui.Messages);
			Assert.Contains(Rows(form, "gridGeneratedListing"), r => r["singleinvno"].ToString() == "G8000001");
			form.Close();
		}

		[Fact]
		public void DeletingAPendingGroupRemovesItsDocuments()
		{
			InsertGroup("D8000001", "DS8-001", 20);
			InsertGroup("D8000002", "DS8-002", 30);
			InsertGroup("D8000003", "DS8-003", 40);
			InsertGroup("D8000004", "DS8-004", 50);
			InsertGroup("D8000005", "DS8-005", 60);
			GenerateSingleInvoice form = OpenGenerate();
			// D8000002 is generated first, so it is no longer pending when the delete runs.
			TickAndPress(form, "D8000002", "GenerateButton");
			Ui.Tick(Ui.Cell(Ui.Find<GridControl>(form, "gridListing"), "singleinvno", "D8000001", "SELECT"));
			// D8000001 and D8000005 are deleted together, while D8000003 and D8000004 stay
			// unticked.
			TickAndPress(form, "D8000005", "DeleteButton");
			Assert.Contains(Ui.Messages, m => m.Contains("Successfully delete the records!"));
			Application.DoEvents();    // the detail shows the documents of the master's current row
			// The grid control holds two views: the master of groups first and its detail of
			// documents second.
			DataGridView[] views = Ui.Find<GridControl>(form, "gridListing").Controls.OfType<DataGridView>().ToArray();
			// After the delete, the detail's first document must belong to the master's current
			// group.
			Assert.Equal(((DataRowView)views[0].CurrentRow.DataBoundItem)["singleinvno"], ((DataRowView)views[1].Rows[0].DataBoundItem)["singleinvno"]);
			form.Close();

			// Deletion removes the group row, headers and items of both ticked groups.
			Assert.Equal(0L, Db.Value("select count(*) from DMAPSingleInv where singleinvno in ('D8000001', 'D8000005')"));
			Assert.Equal(0L, Db.Value("select count(*) from DMHeader where doc_no in ('DS8-001', 'DS8-005')"));
			Assert.Equal(0L, Db.Value("select count(*) from DMItem where doc_no in ('DS8-001', 'DS8-005')"));
			// The generated group's item is left in place.
			Assert.Equal(1L, Db.Value("select count(*) from DMItem where doc_no = 'DS8-002'"));
		}

		[Fact]
		public void PickedLineWithoutJobIsRemovedAndNotSaved()
		{
			double before = Outstanding("V001");
			MainForm main = Ui.Open(new MainForm());
			SingleEntryInvoice form = OpenEntry(main);
			SaveDoc(form, "SE6-000");
			Ui.Run(() => Ui.Find<SimpleButton>(form, "ExitButton").PerformClick());    // leaves SE6-000 unsaved
			form = OpenEntry(main);
			SaveDoc(form, "SE6-001");
			SaveDoc(form, "SE6-002");
			// Pressing a cell of SE6-001 makes its row current, so Remove acts on it.
			Ui.Press(Ui.Cell(Ui.Find<GridControl>(form, "gridListing"), "doc_no", "SE6-001", "doc_no"));
			Ui.Run(() => Ui.Find<SimpleButton>(form, "RemoveButton").PerformClick());
			Assert.Empty(Ui.Messages);
			Ui.Run(() => Ui.Find<SimpleButton>(form, "UpdateButton").PerformClick());
			main.Close();
			// string_agg joins every remaining SE6 header, so a surviving SE6-000 or SE6-001 would
			// appear beside SE6-002.
			Assert.Equal("SE6-002", Db.Value("select string_agg(doc_no, ' ') from DMHeader where doc_no like 'SE6-%'"));
			// Only SE6-002's amount of 10 reaches the vendor total.
			Assert.Equal(before + 10, Outstanding("V001"));
		}

		[Fact]
		public void GroupWithoutVendorOrExpenseTypeIsRefused()
		{
			// The group count is compared at the end to show that nothing was written.
			object before = Db.Value("select count(*) from DMAPSingleInv");
			SingleEntryInvoice form = OpenEntry();
			Ui.Find<LookUpEdit>(form, "txtDocType").EditValue = "SI";
			Ui.Find<LookUpEdit>(form, "txtExpensesType").EditValue = "5100";
			// No vendor has been set, so Update must refuse.
			Ui.Run(() => Ui.Find<SimpleButton>(form, "UpdateButton").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("Vendor cannot blank."));

			Ui.Find<LookUpEdit>(form, "txtVendor").EditValue = "V001";
			// Clearing the expenses type while a vendor is set makes Update reach the second
			// check.
			Ui.Find<LookUpEdit>(form, "txtExpensesType").EditValue = "";
			Ui.Run(() => Ui.Find<SimpleButton>(form, "UpdateButton").PerformClick());
			Assert.Contains(Ui.Messages, m => m.Contains("Expenses Code cannot blank."));
			// Messages holds only the second press's dialogs, since Run clears it first.
			Assert.DoesNotContain(Ui.Messages, m => m.Contains("Record saved"));
			form.Close();
			Assert.Equal(before, Db.Value("select count(*) from DMAPSingleInv"));
		}
	}
}
