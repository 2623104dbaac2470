using System;
using System.Data;
using System.Reflection;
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
		public APEntryTests() { Db.Open(); }

		[Fact]
		public void NewInvoiceWithTwoLinesIsSavedFoundAndEdited()
		{
			frmAPEntries form = NewEntry();
			Ui.Run(() => Click(form, "ButLookVen"), f => Ui.Pick(f, "code", "V002"));
			Assert.Equal("Beta Logistics", Ui.Find<Label>(form, "lblVen").Text);
			Ui.Run(() => Click(form, "butLookCrd"), f => Ui.Pick(f, "code", "C30"));
			Tab(form, "payment");
			Ui.Run(() => Click(form, "butLookCurrency"), f => Ui.Pick(f, "code", "USD"));
			Assert.Equal("4.5", Ui.Find<TextBox>(form, "NumRate").Text);
			Ui.Find<DateTimePicker>(form, "DocDate").Value = new DateTime(2026, 3, 10);
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Line(form, "5000", 100);
			Line(form, "5100", 25.5);
			Ui.Run(() => Click(form, "butSave"));
			Assert.Contains(Ui.Messages, m => m.Contains("saved"));
			Assert.Equal("V002|USD|4.5|125.5|2026-03-10", Db.Value("select vendor || '|' || curr || '|' || rate || '|' || amount || '|' || to_char(doc_date, 'YYYY-MM-DD') from APHdr where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal("5000 100;5100 25.5", Db.Value("select string_agg(gl_code || ' ' || amount, ';' order by line_no) from APItm where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(doc, Convert.ToInt32(Db.Value("select last_no from SourceAutoNo where branch = 'HQ' and code = 'INV'")).ToString("000000"));
			Assert.Equal("I|125.5|A", Db.Value("select doc_type || '|' || amount || '|' || status from DMAPBoth where source = 'INV' and doc_no = @p0", doc));

			Ui.Run(() => Click(form, "butFind"), f => Ui.Pick(f, "doc_no", doc));
			Assert.Equal("V002", Ui.Find<TextBox>(form, "txtVen").Text);
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			Assert.Equal(2, grid.Rows.Count);
			grid.Rows[1].Cells["amount"].Value = 50.0;
			Ui.Find<TextBox>(form, "txtNarra").Text = "freight corrected";
			Ui.Run(() => Click(form, "butSave"));
			Assert.Equal("150|freight corrected", Db.Value("select amount || '|' || remark from APHdr where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(150.0, Db.Value("select amount from DMAPBoth where source = 'INV' and doc_no = @p0", doc));
			form.Close();
		}

		[Fact]
		public void CreditNoteTiedToAnInvoiceLowersItsOutstanding()
		{
			Invoice("E-INV1", "V001", 200);
			frmAPEntries form = NewEntry();
			Ui.Find<TextBox>(form, "txtSource").Text = "CN";
			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			Line(form, "5900", 30);
			Tab(form, "orgDoc");
			Ui.Run(() => Click(form, "butNewOrgDoc"), f => Tie(f, "E-INV1", "30"));
			Assert.Equal(1, Ui.Find<UltraGrid>(form, "ugOrgDoc").Rows.Count);
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Run(() => Click(form, "butSave"));
			form.Close();

			Assert.Equal("C|-30|30|true", Db.Value("select doc_type || '|' || amount || '|' || note_amt || '|' || paid from DMAPBoth where source = 'CN' and doc_no = @p0", doc));
			Assert.Equal("E-INV1|C|-30", Db.Value("select inv_doc || '|' || doc_type || '|' || amount from DMAPNote where note_source = 'CN' and note_doc = @p0", doc));
			Assert.Equal(170.0, Db.Value("select amount + note_amt - paid_amt from DMAPBoth where source = 'INV' and doc_no = 'E-INV1'"));
		}

		[Fact]
		public void DocumentOpenedFromTheListIsDeletedAndArchived()
		{
			Invoice("E-DEL1", "V001", 80);
			frmAPList list = Ui.Open(new frmAPList { rights = Profile.acessutil.GetMenuAccessRightByKey("APSuppInv") });
			UltraGrid grid = Ui.Find<UltraGrid>(list, "ugList");
			foreach (UltraGridRow row in grid.Rows) if (row.Cells["doc_no"].Value.ToString() == "E-DEL1") grid.ActiveRow = row;
			Click(list, "butEdit");
			frmAPEntries form = Opened<frmAPEntries>();
			Assert.Equal("E-DEL1", Ui.Find<TextBox>(form, "txtDoc").Text);
			Ui.Run(() => Click(form, "butDelete"));
			Assert.Contains(Ui.Messages, m => m.ToLower().Contains("delete"));
			form.Close();
			list.Close();

			Assert.Equal(0L, Db.Value("select count(*) from APHdr where doc_no = 'E-DEL1'"));
			Assert.Equal(0L, Db.Value("select count(*) from APItm where doc_no = 'E-DEL1'"));
			Assert.Equal("80|Administrator", Db.Value("select amount || '|' || del_by from APHdrC where doc_no = 'E-DEL1'"));
			Assert.Equal("5000 80", Db.Value("select gl_code || ' ' || amount from APItmC where doc_no = 'E-DEL1'"));
			Assert.Equal("R", Db.Value("select status from DMAPBoth where doc_no = 'E-DEL1'"));
		}

		[Fact]
		public void WithAutoUpdateASavedInvoiceIsPostedToGL()
		{
			bool auto = DefaultAP.APAutoUpdate;
			DefaultAP.APAutoUpdate = true;
			try
			{
				frmAPEntries form = NewEntry();
				Ui.Find<TextBox>(form, "txtVen").Text = "V001";
				Line(form, "5000", 60);
				string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
				Ui.Run(() => Click(form, "butSave"));
				form.Close();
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
			Db.Exec("insert into PRCost (branch, source, doc_no, prod_code, line_no, vendor, curr, rate, unit_price, amount, approved_status, po_source, po_no) values ('HQ', 'PR', 'E-PR1', 'P01', 1, 'V001', 'MYR', 1, 12.5, 50, 'A', 'PO', 'E-PO1')");
			Db.Exec("insert into DOHdr values ('HQ', 'V001', 'E-DO1', current_date)");
			Db.Exec("insert into DOItm (branch, vendor, do_no, line_no, po_source, po_doc, ref_no, prod_code, del_qty, unit_price) values ('HQ', 'V001', 'E-DO1', 1, 'PO', 'E-PO1', 1, 'P01', 4, 12.5)");
			frmAPEntries form = NewEntry();
			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			Ui.Run(() => Click(form, "btnGetDO"), f => Ui.Pick(f, "do_no", "E-DO1"));
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Run(() => Click(form, "butSave"));
			form.Close();
			Assert.Equal("5000 Purchases 50 E-DO1 1", Db.Value("select gl_code || ' ' || gl_desc || ' ' || amount || ' ' || do_no || ' ' || ref_no from APItm where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(true, Db.Value("select doc_related from APHdr where source = 'INV' and doc_no = @p0", doc));
		}

		[Fact]
		public void WithBatchPostingTheInvoiceIsSavedInThePickedBatch()
		{
			string method = DefaultAP.APPostingMethod;
			DefaultAP.APPostingMethod = "1";
			try
			{
				Db.Exec("insert into APBatch (branchid, batchno, financeperiod, description, postedyn) values ('HQ', 'E-B1', '202603', 'March batch', 'N')");
				frmAPEntries form = NewEntry();
				Ui.Run(() => Click(form, "butLookup"), f => Ui.Pick(f, "batchno", "E-B1"));
				Assert.Equal("March batch", Ui.Find<Label>(form, "lblBatch").Text);
				Ui.Find<TextBox>(form, "txtVen").Text = "V001";
				Line(form, "5000", 40);
				string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
				Ui.Run(() => Click(form, "butSave"));
				form.Close();
				Assert.Equal("E-B1", Db.Value("select batch_no from APHdr where source = 'INV' and doc_no = @p0", doc));
				Assert.Equal("E-B1", Db.Value("select batch_no from DMAPBoth where source = 'INV' and doc_no = @p0", doc));
			}
			finally { DefaultAP.APPostingMethod = method; }
		}

		[Fact]
		public void AdjustmentHistoryOfATiedInvoiceOpensFromTheNote()
		{
			Invoice("E-ADJ1", "V001", 300);
			Db.Exec("update DMAPBoth set note_amt = -20, paid_amt = 100 where doc_no = 'E-ADJ1'");
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, due_date, currency, rate, amount, note_amt, paid_amt, paid, fr_module, ap_posted, status)" +
				" values ('HQ', 'CN', 'E-ADJC', '999', 'V001', 'C', current_date, current_date, current_date, 'MYR', 1, -20, 20, 0, true, 'AP', false, 'A')");
			Db.Exec("insert into APHdr (branch, batch_no, source, doc_no, vendor, doc_type, trx_date, doc_date, due_date, curr, rate, amount, paid_amt, completed, fr_module)" +
				" values ('HQ', '999', 'CN', 'E-ADJC', 'V001', 'C', current_date, current_date, current_date, 'MYR', 1, -20, 0, true, 'AP')");
			Db.Exec("insert into DMAPNote (branch, inv_source, inv_doc, note_source, note_doc, vendor, note_doc_date, rate, doc_type, amount, is_open) values" +
				" ('HQ', 'INV', 'E-ADJ1', 'CN', 'E-ADJC', 'V001', current_date, 1, 'C', -20, false), ('HQ', 'INV', 'E-ADJ1', 'PV', 'E-PAY1', 'V001', current_date, 1, 'P', 100, false)");
			frmAPEntries form = NewEntry();
			Ui.Run(() => Click(form, "butFind"), f => Ui.Pick(f, "doc_no", "E-ADJC"));
			Tab(form, "orgDoc");
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ugOrgDoc");
			Assert.Equal(1, grid.Rows.Count);
			int adj = -1, assoc = -1;
			string opened = "";
			Ui.Run(() => ClickCell(grid, 0, "Info"), f =>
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
			Db.Exec("update Period set closed = true where branch = 'HQ' and module = 'AP' and year = 2024 and period = 5");
			Invoice("E-REF1", "V001", 100);
			frmAPEntries form = NewEntry();
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Line(form, "5000", 50);
			Ui.Run(() => Click(form, "butSave"), f => Answer(f, "not complete", DialogResult.No));
			Assert.Contains(Ui.Messages, m => m.Contains("Vendor is mandatory"));

			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			Ui.Find<DateTimePicker>(form, "DocDate").Value = new DateTime(2024, 5, 15);
			Ui.Run(() => Click(form, "butSave"));
			Assert.Contains(Ui.Messages, m => m.Contains("closed"));
			Ui.Find<DateTimePicker>(form, "DocDate").Value = DateTime.Today;

			Ui.Find<TextBox>(form, "txtSource").Text = "CN";
			string note = Ui.Find<TextBox>(form, "txtDoc").Text;
			Tab(form, "orgDoc");
			Ui.Run(() => Click(form, "butNewOrgDoc"), f => Tie(f, "E-REF1", "30"));
			Ui.Run(() => Click(form, "butSave"));
			Assert.Contains(Ui.Messages, m => m.Contains("Total note amount must be tally with total tight amount"));
			form.Close();

			Assert.Equal(0L, Db.Value("select count(*) from APHdr where (source = 'INV' and doc_no = @p0) or (source = 'CN' and doc_no = @p1)", doc, note));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPBoth where (source = 'INV' and doc_no = @p0) or (source = 'CN' and doc_no = @p1)", doc, note));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPNote where inv_doc = 'E-REF1'"));
			Assert.Equal(0.0, Db.Value("select note_amt from DMAPBoth where doc_no = 'E-REF1'"));
		}

		[Fact]
		public void ANumberTakenMeanwhileIsReplacedByTheNextFreeOne()
		{
			frmAPEntries form = NewEntry();
			string taken = Ui.Find<TextBox>(form, "txtDoc").Text;
			Invoice(taken, "V002", 10);
			string next = (int.Parse(taken) + 1).ToString("000000");
			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			Line(form, "5000", 20);
			Ui.Run(() => Click(form, "butSave"));
			form.Close();
			Assert.Contains(Ui.Messages, m => m.Contains("Use " + next + " instead?"));
			Assert.Equal("V002", Db.Value("select string_agg(vendor, ',') from DMAPBoth where source = 'INV' and doc_no = @p0", taken));
			Assert.Equal("V001|20", Db.Value("select vendor || '|' || amount from APHdr where source = 'INV' and doc_no = @p0", next));
		}

		[Fact]
		public void ANoteMayTieNoMoreThanTheOutstandingAndTyingAllOfItMarksTheInvoicePaid()
		{
			Invoice("E-OUT1", "V001", 50);
			frmAPEntries form = NewEntry();
			Ui.Find<TextBox>(form, "txtSource").Text = "CN";
			Ui.Find<TextBox>(form, "txtVen").Text = "V001";
			Ui.Find<DateTimePicker>(form, "DocDate").Value = new DateTime(2026, 4, 2);
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Line(form, "5900", 80);
			Tab(form, "orgDoc");
			Ui.Run(() => Click(form, "butNewOrgDoc"), f => Tie(f, "E-OUT1", "30"));
			UltraGrid tied = Ui.Find<UltraGrid>(form, "ugOrgDoc");
			tied.Rows[0].Cells["amount"].Value = -80.0;
			Ui.Run(() => Click(form, "butSave"));
			Assert.Contains(Ui.Messages, m => m.Contains("Tigh amount limit more than actual amount limit"));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPBoth where source = 'CN' and doc_no = @p0", doc));

			tied.Rows[0].Cells["amount"].Value = -50.0;
			Ui.Find<UltraGrid>(form, "ug").Rows[0].Cells["amount"].Value = 50.0;
			Ui.Run(() => Click(form, "butSave"));
			form.Close();
			Assert.Equal("-50|true|2026-04-02", Db.Value("select note_amt || '|' || paid || '|' || to_char(full_paid_on, 'YYYY-MM-DD') from DMAPBoth where source = 'INV' and doc_no = 'E-OUT1'"));
		}

		// ---- helpers

		/// <summary>Answers the message box whose text holds words with answer; other dialogs get the default.</summary>
		static bool Answer(Form f, string words, DialogResult answer)
		{
			if (!Ui.Text(f).Contains(words)) return false;
			f.DialogResult = answer;
			f.Close();
			return true;
		}

		/// <summary>Clicks the cell of a top-band row, as on a cell button.</summary>
		internal static void ClickCell(UltraGrid grid, int index, string key)
		{
			foreach (Control c in grid.Controls)
			{
				DataGridView v = c as DataGridView;
				if (v == null) continue;
				foreach (DataGridViewColumn col in v.Columns)
					if (((UltraGridColumn)col.Tag).Key == key)
					{
						v.CurrentCell = v.Rows[index].Cells[col.Index];
						typeof(DataGridView).GetMethod("OnCellMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
							.Invoke(v, new object[] { new DataGridViewCellMouseEventArgs(col.Index, index, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
						Application.DoEvents();
						return;
					}
			}
			throw new Exception(key + " is not a column of the grid");
		}

		static void Invoice(string doc, string vendor, double amount)
		{
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, due_date, currency, rate, amount, note_amt, paid_amt, paid, fr_module, ap_posted, status)" +
				" values ('HQ', 'INV', @p0, '999', @p1, 'I', current_date, current_date, current_date, 'MYR', 1, @p2, 0, 0, false, 'AP', false, 'A')", doc, vendor, amount);
			Db.Exec("insert into APHdr (branch, batch_no, source, doc_no, vendor, doc_type, trx_date, doc_date, due_date, term_code, curr, rate, amount, paid_amt, completed, fr_module, created_by)" +
				" values ('HQ', '999', 'INV', @p0, @p1, 'I', current_date, current_date, current_date, 'C30', 'MYR', 1, @p2, 0, true, 'AP', 'admin')", doc, vendor, amount);
			Db.Exec("insert into APItm (branch, batch_no, source, doc_no, line_no, vendor, gl_code, gl_desc, currency, rate, amount) values ('HQ', '999', 'INV', @p0, 1, @p1, '5000', 'Purchases', 'MYR', 1, @p2)", doc, vendor, amount);
		}

		static frmAPEntries NewEntry()
		{
			frmAPList list = Ui.Open(new frmAPList { rights = Profile.acessutil.GetMenuAccessRightByKey("APSuppInv") });
			Click(list, "butNew");
			return Opened<frmAPEntries>();
		}

		static void Line(frmAPEntries form, string gl, double amount)
		{
			Click(form, "butNew2");
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			UltraGridRow row = grid.Rows[grid.Rows.Count - 1];
			row.Cells["gl_code"].Value = gl;
			row.Cells["amount"].Value = amount;
		}

		/// <summary>Chooses the invoice in frmOrgDoc, enters the amount to tie and presses OK.</summary>
		internal static bool Tie(Form orgDoc, string invoice, string amount)
		{
			DataGridView grid = Ui.Find<DataGridView>(orgDoc);
			foreach (DataGridViewRow row in grid.Rows)
				if (((DataRowView)row.DataBoundItem)["doc_no"].ToString() == invoice) grid.CurrentCell = row.Cells[0];
			Ui.Find<TextBox>(orgDoc, "txtAmt").Text = amount;
			((Button)orgDoc.AcceptButton).PerformClick();
			return true;
		}

		static void Tab(Form form, string key)
		{
			Infragistics.Win.UltraWinTabControl.UltraTabControl tab = Ui.Find<Infragistics.Win.UltraWinTabControl.UltraTabControl>(form, "uTab");
			tab.SelectedTab = tab.Tabs[key];
			Application.DoEvents();
		}

		static void Click(Form form, string button)
		{
			Ui.Find<Button>(form, button).PerformClick();
			Application.DoEvents();
		}

		static T Opened<T>() where T : Form
		{
			Application.DoEvents();
			foreach (Form f in Application.OpenForms) if (f is T && f.Visible) return (T)f;
			throw new Exception(typeof(T).Name + " is not open");
		}
	}
}
