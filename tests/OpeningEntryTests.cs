using System;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using ra.ce.fin.ap;
using Xunit;

namespace AP.Tests
{
	public class OpeningEntryTests
	{
		public OpeningEntryTests() { Db.Open(); }

		[Fact]
		public void OpeningInvoiceIsSavedStraightIntoPostedHistory()
		{
			Db.Exec("insert into Vendor (branch, code, name, term_code, gl_code, curr, total_out) values ('HQ', 'T-OPV', 'Opening Vendor', 'C30', '2000', 'MYR', 100)");
			frmUtility hub = Utility.Open();
			Utility.Click(hub, "butAPEntry");
			frmAPEntriesUnClose form = Utility.Opened<frmAPEntriesUnClose>();
			Assert.Equal("INV", Ui.Find<TextBox>(form, "txtSource").Text);
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			Ui.Run(() => Utility.Click(form, "ButLookVen"), f => Ui.Pick(f, "code", "T-OPV"));
			Assert.Equal("C30", Ui.Find<TextBox>(form, "txtTerm").Text);
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			Utility.Click(form, "butNew2");
			PickList(grid, grid.Rows[0], "Gl_Code", "5000");
			grid.Rows[0].Cells["amount"].Value = 400;
			Utility.Click(form, "butNew2");
			PickList(grid, grid.Rows[1], "Gl_Code", "5100");
			grid.Rows[1].Cells["amount"].Value = 50;
			Ui.Run(() => Utility.Click(form, "butSave"));
			Assert.Contains("Are you sure you want to save, once saved data is not allow to edit?", Ui.Messages[0]);

			Assert.Equal("T-OPV 450 C30 admin", Db.Value("select vendor || ' ' || amount || ' ' || term_code || ' ' || created_by from HAPHdr where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal("5000 Purchases 400;5100 Freight Charges 50", Db.Value("select string_agg(gl_code || ' ' || gl_desc || ' ' || amount, ';' order by line_no) from HAPItm where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal("450 true false", Db.Value("select amount || ' ' || ap_posted || ' ' || paid from DMAPBoth where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(0L, Db.Value("select count(*) from APHdr where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(550.0, Db.Value("select total_out from Vendor where code = 'T-OPV'"));
			Assert.NotEqual(doc, Ui.Find<TextBox>(form, "txtDoc").Text);
			form.Close();
			hub.MdiParent.Close();
		}

		[Fact]
		public void OpeningEntryWithoutVendorOrInAClosedPeriodIsRefusedAndNothingIsWritten()
		{
			Db.Exec("insert into Vendor (branch, code, name, term_code, gl_code, curr, total_out) values ('HQ', 'T-OPR', 'Refused Vendor', 'C30', '2000', 'MYR', 100)");
			frmUtility hub = Utility.Open();
			Utility.Click(hub, "butAPEntry");
			frmAPEntriesUnClose form = Utility.Opened<frmAPEntriesUnClose>();
			string doc = Ui.Find<TextBox>(form, "txtDoc").Text;
			UltraGrid grid = Ui.Find<UltraGrid>(form, "ug");
			Utility.Click(form, "butNew2");
			PickList(grid, grid.Rows[0], "Gl_Code", "5000");
			grid.Rows[0].Cells["amount"].Value = 80;
			Ui.Run(() => Utility.Click(form, "butSave"), f =>
			{
				if (!Ui.Text(f).Contains("not complete")) return false;
				f.DialogResult = DialogResult.No;
				f.Close();
				return true;
			});
			Assert.Contains("Vendor is mandatory.", string.Join("|", Ui.Messages));
			Assert.Contains("The entry is not complete. Save it as incomplete?", string.Join("|", Ui.Messages));

			Ui.Find<TextBox>(form, "txtVen").Text = "T-OPR";
			Ui.Find<DateTimePicker>(form, "DocDate").Value = new DateTime(2024, 2, 10);
			Db.Exec("update Period set closed = true where branch = 'HQ' and module = 'AP' and year = 2024 and period = 2");
			try { Ui.Run(() => Utility.Click(form, "butSave")); }
			finally { Db.Exec("update Period set closed = false where branch = 'HQ' and module = 'AP' and year = 2024 and period = 2"); }
			Assert.Contains("Period Feb 2024 of AP is closed.", string.Join("|", Ui.Messages));

			Assert.Equal(0L, Db.Value("select count(*) from HAPHdr where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(0L, Db.Value("select count(*) from HAPItm where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(0L, Db.Value("select count(*) from DMAPBoth where source = 'INV' and doc_no = @p0", doc));
			Assert.Equal(100.0, Db.Value("select total_out from Vendor where code = 'T-OPR'"));
			form.Close();
			hub.MdiParent.Close();
		}

		/// <summary>Opens the drop-down list of a grid cell and chooses the entry holding value.</summary>
		static void PickList(UltraGrid grid, UltraGridRow row, string key, string value)
		{
			BindingFlags any = BindingFlags.NonPublic | BindingFlags.Instance;
			foreach (Control c in grid.Controls)
			{
				DataGridView v = c as DataGridView;
				if (v == null) continue;
				MethodInfo rowAt = v.GetType().GetMethod("RowAt", any);
				for (int i = 0; i < v.RowCount; i++)
				{
					if (rowAt.Invoke(v, new object[] { i }) != row) continue;
					int col = 0;
					while (!string.Equals(((UltraGridColumn)v.Columns[col].Tag).Key, key, StringComparison.OrdinalIgnoreCase)) col++;
					v.GetType().GetMethod("OpenList", any).Invoke(v, new object[] { i, col });
					ToolStripDropDown popup = (ToolStripDropDown)v.GetType().GetField("openPopup", any).GetValue(v);
					DataGridView list = (DataGridView)((ToolStripControlHost)popup.Items[0]).Control;
					foreach (DataGridViewRow r in list.Rows)
						foreach (DataGridViewCell cell in r.Cells)
							if (Convert.ToString(cell.Value) == value)
							{
								list.CurrentCell = r.Cells[0];
								list.GetType().GetMethod("ProcessDialogKey", any).Invoke(list, new object[] { Keys.Enter });
								Application.DoEvents();
								return;
							}
					throw new Exception(value + " is not in the list of " + key);
				}
			}
			throw new Exception("row not shown");
		}
	}
}
