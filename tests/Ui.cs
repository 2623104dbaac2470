using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Infragistics.Win.UltraWinGrid;
using ra.ce.common;
using ra.ce.fin.ap;
using Xunit;

namespace AP.Tests
{
	/// <summary>
	/// Answers the dialogs a form opens as a user would: a timer finds the open modal window, notes
	/// its text, and lets the test's handler act on it (default: Yes / OK).
	/// </summary>
	public static class Ui
	{
		public static List<string> Messages = new List<string>();

		public static void Run(Action action, Func<Form, bool> onDialog = null)
		{
			Timer timer = new Timer { Interval = 150 };
			timer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms)
				{
					if (!f.Modal || !f.Visible) continue;
					timer.Stop();
					Messages.Add(Text(f));
					if (onDialog == null || !onDialog(f))
					{
						f.DialogResult = f.GetType().Name == "MessageBoxForm" && Text(f).Contains("?") ? DialogResult.Yes : DialogResult.OK;
						f.Close();
					}
					timer.Start();
					return;
				}
			};
			Messages.Clear();
			timer.Start();
			try { action(); }
			finally { timer.Stop(); }
		}

		/// <summary>The caption and message of a message box, or a dialog's title.</summary>
		public static string Text(Form f)
		{
			FieldInfo msg = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			return f.Text + ": " + (msg != null ? msg.GetValue(f) : "");
		}

		/// <summary>Chooses the row of a lookup dialog whose column holds value, and presses OK.</summary>
		public static bool Pick(Form lookup, string column, string value)
		{
			DataGridView grid = Find<DataGridView>(lookup);
			foreach (DataGridViewRow row in grid.Rows)
				foreach (DataGridViewColumn col in grid.Columns)
					if (col.DataPropertyName.Equals(column, StringComparison.OrdinalIgnoreCase) && row.Cells[col.Index].Value.ToString() == value)
					{
						grid.CurrentCell = row.Cells[col.Index];
						((Button)lookup.AcceptButton).PerformClick();
						return true;
					}
			throw new Exception(column + " " + value + " is not listed in " + lookup.Text);
		}

		/// <summary>A control of the form by its field name.</summary>
		public static T Find<T>(Form form, string name) where T : Control
		{
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
		}

		public static T Find<T>(Control parent) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				if (c is T) return (T)c;
				T inner = Find<T>(c);
				if (inner != null) return inner;
			}
			return null;
		}

		/// <summary>Shows a form as the main window would, and lets it load.</summary>
		public static T Open<T>(T form) where T : Form
		{
			form.Show();
			Application.DoEvents();
			return form;
		}

		/// <summary>The item of the main window's menus with the caption.</summary>
		public static ToolStripItem Menu(Form main, string caption)
		{
			foreach (ToolStripMenuItem top in main.MainMenuStrip.Items)
				foreach (ToolStripItem item in top.DropDownItems) if (item.Text == caption) return item;
			throw new Exception(caption + " is not on the menu");
		}

		/// <summary>A new document from the supplier invoice list, in the entry form T that its New opens.</summary>
		public static T NewEntry<T>() where T : Form
		{
			frmAPList list = Open(new frmAPList { rights = Profile.acessutil.GetMenuAccessRightByKey("APSuppInv") });
			Click(list, "butNew");
			return Opened<T>();
		}

		/// <summary>Presses a button of the form by its field name.</summary>
		public static void Click(Form form, string button)
		{
			Find<Button>(form, button).PerformClick();
			Application.DoEvents();
		}

		/// <summary>The open, visible form of type T.</summary>
		public static T Opened<T>() where T : Form
		{
			Application.DoEvents();
			for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
			{
				Form f = Application.OpenForms[i];
				if (f is T && f.Visible && !f.IsDisposed) return (T)f;
			}
			throw new Exception(typeof(T).Name + " is not open");
		}

		/// <summary>Answers the message box whose text holds words with answer; other dialogs get the default.</summary>
		public static bool Answer(Form f, string words, DialogResult answer)
		{
			if (!Text(f).Contains(words)) return false;
			f.DialogResult = answer;
			f.Close();
			return true;
		}

		/// <summary>Chooses the tab of the form's uTab by its key.</summary>
		public static void Tab(Form form, string key)
		{
			Infragistics.Win.UltraWinTabControl.UltraTabControl tab = Find<Infragistics.Win.UltraWinTabControl.UltraTabControl>(form, "uTab");
			tab.SelectedTab = tab.Tabs[key];
			Application.DoEvents();
		}

		/// <summary>Chooses the invoice in frmOrgDoc, enters the amount to tie and presses OK.</summary>
		public static bool Tie(Form orgDoc, string invoice, string amount)
		{
			DataGridView grid = Find<DataGridView>(orgDoc);
			foreach (DataGridViewRow row in grid.Rows)
				if (((DataRowView)row.DataBoundItem)["doc_no"].ToString() == invoice) grid.CurrentCell = row.Cells[0];
			Find<TextBox>(orgDoc, "txtAmt").Text = amount;
			((Button)orgDoc.AcceptButton).PerformClick();
			return true;
		}

		/// <summary>A new line of the entry form's grid ug, on gl with amount.</summary>
		public static void Line(Form form, string gl, double amount)
		{
			Click(form, "butNew2");
			UltraGrid grid = Find<UltraGrid>(form, "ug");
			UltraGridRow row = grid.Rows[grid.Rows.Count - 1];
			row.Cells["gl_code"].Value = gl;
			row.Cells["amount"].Value = amount;
		}

		/// <summary>An unposted AP invoice of one line (5000 Purchases), completed in batch 999.</summary>
		public static void Invoice(string doc, string vendor, double amount)
		{
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, due_date, currency, rate, amount, note_amt, paid_amt, paid, fr_module, ap_posted, status)" +
				" values ('HQ', 'INV', @p0, '999', @p1, 'I', current_date, current_date, current_date, 'MYR', 1, @p2, 0, 0, false, 'AP', false, 'A')", doc, vendor, amount);
			Db.Exec("insert into APHdr (branch, batch_no, source, doc_no, vendor, doc_type, trx_date, doc_date, due_date, term_code, curr, rate, amount, paid_amt, completed, fr_module, created_by)" +
				" values ('HQ', '999', 'INV', @p0, @p1, 'I', current_date, current_date, current_date, '30', 'MYR', 1, @p2, 0, true, 'AP', 'admin')", doc, vendor, amount);
			Db.Exec("insert into APItm (branch, batch_no, source, doc_no, line_no, vendor, gl_code, gl_desc, currency, rate, amount) values ('HQ', '999', 'INV', @p0, 1, @p1, '5000', 'Purchases', 'MYR', 1, @p2)", doc, vendor, amount);
		}

		/// <summary>The top row of a grid whose doc_no is doc.</summary>
		public static UltraGridRow Row(UltraGrid grid, string doc)
		{
			foreach (UltraGridRow row in grid.Rows)
				if (row.Cells["doc_no"].Value.ToString() == doc) return row;
			return null;
		}

		/// <summary>The row of the form's grid control whose doc_no is docNo.</summary>
		public static DataRowView Row(Form form, string grid, string docNo)
		{
			foreach (DataGridViewRow r in Find<DataGridView>(Find<GridControl>(form, grid)).Rows)
				if (((DataRowView)r.DataBoundItem)["doc_no"].ToString() == docNo) return (DataRowView)r.DataBoundItem;
			return null;
		}

		/// <summary>Clicks the cell of a top-band row, as on a cell button.</summary>
		public static void ClickCell(UltraGrid grid, int index, string key)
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

		/// <summary>The grid's band view showing row, and the row's index in it.</summary>
		public static DataGridView ViewOf(UltraGrid grid, UltraGridRow row, out int index)
		{
			foreach (Control c in grid.Controls)
			{
				DataGridView v = c as DataGridView;
				if (v == null) continue;
				MethodInfo rowAt = v.GetType().GetMethod("RowAt", BindingFlags.NonPublic | BindingFlags.Instance);
				for (index = 0; index < v.RowCount; index++)
					if (rowAt.Invoke(v, new object[] { index }) == row) return v;
			}
			throw new Exception("row not shown");
		}

		/// <summary>Double-clicks a row of the grid.</summary>
		public static void DoubleClick(UltraGrid grid, UltraGridRow row)
		{
			int i;
			DataGridView v = ViewOf(grid, row, out i);
			v.FirstDisplayedScrollingRowIndex = i;
			// Mono's grid ignores its scrolling when it finds a row's place: a row below the view is reached by enlarging the window.
			for (Form form = grid.FindForm(); v.GetRowDisplayRectangle(i, false).Bottom > v.Height && form.Height < 4000; form.Height += 200) Application.DoEvents();
			System.Drawing.Rectangle r = v.GetRowDisplayRectangle(i, true);
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 2, v.Left + 40, v.Top + r.Top + r.Height / 2, 0);
			typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { e });
			Application.DoEvents();
		}

		/// <summary>Opens the drop-down list of a grid cell (key in any case; row null: the empty bottom row) by a click on its
		/// button and picks the entry holding value: by a mouse click on it, or byKeys, by Up/Down and Enter sent to the open
		/// drop-down as Mono's message loop sends keys to it. The drop-down must then have let go of the keyboard, or the next click fails.</summary>
		public static void PickList(UltraGrid grid, UltraGridRow row, string key, string value, bool byKeys = false)
		{
			int i = 0;
			DataGridView v = row == null ? Find<DataGridView>(grid) : ViewOf(grid, row, out i);
			if (row == null) i = v.RowCount - 1;
			int c = 0;
			while (!string.Equals(((UltraGridColumn)v.Columns[c].Tag).Key, key, StringComparison.OrdinalIgnoreCase)) c++;
			BindingFlags any = BindingFlags.NonPublic | BindingFlags.Instance;
			v.CurrentCell = v.Rows[i].Cells[c];
			typeof(DataGridView).GetMethod("OnCellMouseClick", any).Invoke(v, new object[] { new DataGridViewCellMouseEventArgs(c, i, v.Columns[c].Width - 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
			ToolStripDropDown popup = (ToolStripDropDown)v.GetType().GetField("openPopup", any).GetValue(v);
			Control list = ((ToolStripControlHost)popup.Items[0]).Control;
			ListBox box = list as ListBox;
			DataGridView rows = list as DataGridView;
			int count = box != null ? box.Items.Count : rows.RowCount, at = 0;
			Func<int, bool> holds = n => box != null ? box.Items[n].ToString() == value : rows.Rows[n].Cells.Cast<DataGridViewCell>().Any(x => Convert.ToString(x.Value) == value);
			while (at < count && !holds(at)) at++;
			if (at == count) throw new Exception(value + " is not in the list of " + key);
			if (byKeys)
			{
				int n = box != null ? box.SelectedIndex : rows.CurrentCell == null ? -1 : rows.CurrentCell.RowIndex;
				for (; n != at; n += at > n ? 1 : -1) Key(popup, at > n ? Keys.Down : Keys.Up);
				Key(popup, Keys.Enter);
			}
			else
			{
				System.Drawing.Rectangle r = box != null ? box.GetItemRectangle(at) : rows.GetCellDisplayRectangle(0, at, false);
				MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, r.X + 5, r.Y + r.Height / 2, 0);
				foreach (string m in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
					typeof(Control).GetMethod(m, any).Invoke(list, new object[] { e });
			}
			Application.DoEvents();
			Assert.Null(typeof(Application).GetProperty("KeyboardCapture", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
		}

		static void Key(Control c, Keys k)
		{
			Message m = Message.Create(c.Handle, 0x100, (IntPtr)(int)k, IntPtr.Zero);
			c.PreProcessControlMessage(ref m);
		}

		/// <summary>Clicks into a box (into the middle of at, a part of it, if given) and types text with the X server's mouse and
		/// keyboard (xdotool), as a user does; waits up to three seconds for the text to arrive in it or in a grid's cell editor.</summary>
		public static void TypeInto(Control box, string text, System.Drawing.Rectangle? at = null)
		{
			System.Drawing.Rectangle r = at ?? box.ClientRectangle;
			System.Drawing.Point p = box.PointToScreen(new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2));
			System.Diagnostics.Process.Start("xdotool", "mousemove " + p.X + " " + p.Y + " click 1 sleep 0.3 type --delay 30 \"" + text + "\"").WaitForExit();
			DataGridView grid = box as DataGridView;
			for (DateTime end = DateTime.Now.AddSeconds(3); DateTime.Now < end && !(box.Text + (grid != null && grid.EditingControl != null ? grid.EditingControl.Text : "")).Contains(text); System.Threading.Thread.Sleep(20))
				Application.DoEvents();
		}

		/// <summary>Presses the mouse on a grid control's cell.</summary>
		public static void Press(DataGridViewCell cell)
		{
			System.Drawing.Rectangle r = cell.DataGridView.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
			typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(cell.DataGridView, new object[] { new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0) });
			Application.DoEvents();
		}

		/// <summary>The cell of field in the row of a grid control's main view whose keyField holds key.</summary>
		public static DataGridViewCell Cell(GridControl grid, string keyField, string key, string field)
		{
			DataGridView g = Find<DataGridView>(grid);
			foreach (DataGridViewRow r in g.Rows)
				if (((DataRowView)r.DataBoundItem)[keyField].ToString() == key)
					foreach (DataGridViewColumn c in g.Columns) if (c.DataPropertyName == field) return r.Cells[c.Index];
			throw new Exception(key + " " + field + " is not in the grid");
		}

		/// <summary>Types text into a grid cell as a user does: the cell becomes current, its editor takes the text, the edit ends.</summary>
		public static void Type(DataGridViewCell cell, string text)
		{
			DataGridView g = cell.DataGridView;
			g.CurrentCell = cell;
			g.BeginEdit(true);
			g.EditingControl.Text = text;
			g.EndEdit();
			Application.DoEvents();
		}

		/// <summary>Types text into the cell of a grid's row (key in any case) as a user does.</summary>
		public static void Type(UltraGrid grid, UltraGridRow row, string key, string text)
		{
			int i;
			DataGridView v = ViewOf(grid, row, out i);
			foreach (DataGridViewColumn c in v.Columns)
				if (string.Equals(((UltraGridColumn)c.Tag).Key, key, StringComparison.OrdinalIgnoreCase)) { Type(v.Rows[i].Cells[c.Index], text); return; }
			throw new Exception(key + " is not a column of the grid");
		}

		/// <summary>Ticks a grid cell's check box as a mouse click on the box does, the cell's row being current.</summary>
		public static void Tick(DataGridViewCell cell)
		{
			DataGridView g = cell.DataGridView;
			g.CurrentCell = cell;
			System.Drawing.Rectangle r = g.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false), box = cell.ContentBounds;
			typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(g, new object[] { new MouseEventArgs(MouseButtons.Left, 1, r.X + box.X + box.Width / 2, r.Y + box.Y + box.Height / 2, 0) });
		}

		/// <summary>Types a line into the grid's empty bottom row as a user does: each cell (key, text pairs) made current, edited and left with Tab.</summary>
		public static void TypeLine(UltraGrid grid, params string[] cells)
		{
			DataGridView v = Find<DataGridView>(grid);
			int row = v.RowCount - 1;
			for (int i = 0; i < cells.Length; i += 2)
			{
				foreach (DataGridViewColumn col in v.Columns)
					if (((UltraGridColumn)col.Tag).Key == cells[i]) v.CurrentCell = v.Rows[row].Cells[col.Index];
				v.BeginEdit(false);
				v.EditingControl.Text = cells[i + 1];
				v.EndEdit();
				Application.DoEvents();
			}
		}
	}

	/// <summary>The AP utilities hub as the main menu opens it, and the forms its buttons open.</summary>
	public static class HubForms
	{
		public static MainForm Main;

		public static frmUtility Open()
		{
			Main = Ui.Open(new MainForm());
			Ui.Menu(Main, "U&tilities").PerformClick();
			Application.DoEvents();
			return Child<frmUtility>();
		}

		/// <summary>Presses a button of the hub and returns the form it opened, or null.</summary>
		public static T Press<T>(frmUtility hub, string button) where T : Form
		{
			Ui.Find<Button>(hub, button).PerformClick();
			Application.DoEvents();
			return Child<T>();
		}

		public static T Child<T>() where T : Form
		{
			foreach (Form f in Main.MdiChildren) if (f is T && !f.IsDisposed && f.Visible) return (T)f;
			return null;
		}

		/// <summary>Ticks or unticks a check box cell with the mouse: CellChange, then the value.</summary>
		public static void Tick(UltraGrid grid, UltraGridRow row, string column)
		{
			Application.DoEvents();
			foreach (Control c in grid.Controls)
			{
				DataGridView v = c as DataGridView;
				if (v == null) continue;
				MethodInfo rowAt = v.GetType().GetMethod("RowAt", BindingFlags.NonPublic | BindingFlags.Instance);
				for (int i = 0; i < v.RowCount; i++)
					if (rowAt.Invoke(v, new object[] { i }) == row)
					{
						v.GetType().GetMethod("Toggle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(v, new object[] { i, row.Cells[column].Column });
						return;
					}
			}
			throw new Exception("row not shown");
		}

		/// <summary>Sets a user's right to a menu key for the duration of an action.</summary>
		public static void Denied(string key, Action action)
		{
			Db.Exec("update MenuAccess set can_access = 0 where user_id = 'admin' and menu_key = @p0", key);
			try { action(); }
			finally { Db.Exec("update MenuAccess set can_access = 1 where user_id = 'admin' and menu_key = @p0", key); }
		}
	}
}
