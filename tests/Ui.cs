using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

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
	}
}
