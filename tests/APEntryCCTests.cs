using System;
using System.Data;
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
		readonly bool jobRelated = SystemSetting.bJobRelated;
		readonly string opLink = SystemSetting.sOpLink;

		public APEntryCCTests()
		{
			Db.Open();
			SystemSetting.bJobRelated = true;
			SystemSetting.sOpLink = "CC";
		}

		public void Dispose()
		{
			SystemSetting.bJobRelated = jobRelated;
			SystemSetting.sOpLink = opLink;
		}

		[Fact]
		public void NewInvoiceFromTheMenuIsSavedFoundAndEdited()
		{
			MainForm main = Ui.Open(new MainForm());
			MenuItem(main, "&Payables", "&Supplier Invoices").PerformClick();
			Application.DoEvents();
			frmAPList list = Opened<frmAPList>();
			Click(list, "butNew");
			frmAPEntries_NewCC form = Opened<frmAPEntries_NewCC>();
			Assert.Equal("INV", Ui.Find<TextBox>(form, "txtSource").Text);
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Assert.Equal((Convert.ToInt32(Db.Value("select coalesce(max(last_no), 0) from SourceAutoNo where branch = 'HQ' and code = 'INV'")) + 1).ToString("000000"), doc);
			Ui.Run(() => Click(form, "ButLookVen"), f => Ui.Pick(f, "code", "V002"));
			Assert.Equal("Beta Logistics", Ui.Find<Label>(form, "lblVen").Text);
			Ui.Run(() => Click(form, "butLookCrd"), f => Ui.Pick(f, "code", "COD"));
			Assert.Equal("Cash on delivery", Ui.Find<Label>(form, "lblTerm").Text);
			Ui.Find<DateTimePicker>(form, "DocDate").Value = new DateTime(2026, 3, 10);
			Tab(form, "payment");
			Ui.Run(() => Click(form, "butLookCurrency"), f => Ui.Pick(f, "code", "USD"));
			Assert.Equal("4.5", Ui.Find<TextBox>(form, "NumRate").Text);
			Line(form, "5000", 100);
			Line(form, "5100", 25.5);
			Ui.Run(() => Click(form, "butSave"));
			Assert.Contains(Ui.Messages, m => m.Contains("saved"));
			Assert.Equal("V002|COD|USD|4.5|125.5|2026-03-10", Db.Value("select vendor || '|' || term_code || '|' || curr || '|' || rate || '|' || amount || '|' || to_char(doc_date, 'YYYY-MM-DD') from APHdr where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal("5000 100;5100 25.5", Db.Value("select string_agg(gl_code || ' ' || amount, ';' order by line_no) from APItm where source = 'INV' and doc_no = @p0", doc));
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
			main.Close();
		}

		// ---- helpers

		static ToolStripMenuItem MenuItem(MainForm main, string menu, string caption)
		{
			foreach (ToolStripMenuItem top in main.MainMenuStrip.Items)
				if (top.Text == menu)
					foreach (ToolStripItem i in top.DropDownItems) if (i.Text == caption) return (ToolStripMenuItem)i;
			throw new Exception(caption + " is not on the menu");
		}

		static void Line(Form form, string gl, double amount)
		{
			Click(form, "butNew2");
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			UltraGridRow row = grid.Rows[grid.Rows.Count - 1];
			row.Cells["gl_code"].Value = gl;
			row.Cells["amount"].Value = amount;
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
