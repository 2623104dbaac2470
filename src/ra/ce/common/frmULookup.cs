/*
 * A reusable lookup dialog fed through public fields. The caller sets dt and, optionally, colList,
 * filter and title, then shows it modally. On Load it builds grid columns from colList and binds a
 * DataView, and each search keystroke then rebuilds that view's RowFilter. Choosing a row copies
 * its values into sSelected by colList position and closes the dialog with OK. frmLookup is the
 * older entry point: it fills the same fields from comma-separated lists and sizes the columns
 * proportionally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ra.ce.common
{
	/// <summary>The columns a lookup lists: field, caption, width, format, shown.</summary>
	public class ULookupColumns : List<ULookupColumns.Column>
	{
		public class Column
		{
			public string Field, Caption, Format;
			public int Width;
			public bool Visible;
		}

		/// <summary>
		/// The sixth argument is accepted but not stored.
		/// </summary>
		public void Add(string field, string caption, int width, string format, bool visible, string extra)
		{
			Add(new Column { Field = field, Caption = caption, Width = width, Format = format, Visible = visible });
		}
	}

	/// <summary>
	/// Lookup dialog: lists the rows of dt that filter selects, in the columns of colList, with a
	/// search box over the shown text. Choosing a row (double-click, Enter or OK) sets bSelected and
	/// sSelected, that row's values in colList order.
	/// </summary>
	public class frmULookup : Form
	{
		public ULookupColumns colList = new ULookupColumns();
		public string title = "";
		public DataTable dt;
		public string filter = "";
		public bool bSelected;
		public string[] sSelected = new string[0];

		protected DataGridView grid = new DataGridView();
		protected TextBox txtSearch = new TextBox();
		private DataView view;

		public frmULookup()
		{
			Size = new Size(640, 420);
			StartPosition = FormStartPosition.CenterParent;
			Label lbl = new Label { Text = "Search", Location = new Point(8, 11), AutoSize = true };
			txtSearch.Location = new Point(60, 8);
			txtSearch.Width = 300;
			// This fires on every keystroke; ApplyFilter ignores it until Fill has created the
			// view.
			txtSearch.TextChanged += (o, e) => ApplyFilter();
			grid.Location = new Point(8, 36);
			grid.Size = new Size(608, 300);
			grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			grid.ReadOnly = true;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			grid.MultiSelect = false;
			grid.AutoGenerateColumns = false;
			// Header cells report RowIndex -1, so double-clicking a header does not choose a row.
			grid.CellDoubleClick += (o, e) => { if (e.RowIndex >= 0) Choose(); };
			Button ok = new Button { Text = "OK", Location = new Point(456, 346), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(540, 346), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			ok.Click += (o, e) => Choose();
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.AddRange(new Control[] { lbl, txtSearch, grid, ok, cancel });
			// Everything is built on Load, so dt, colList, filter and title can still be set after
			// construction, up to the moment the form is shown. Subclasses set them in OnLoad
			// before calling base.OnLoad.
			Load += (o, e) => Fill();
		}

		private void Fill()
		{
			Text = title;
			if (dt == null) return;
			// With no columns configured, every table column is listed at width 100, with its name
			// as caption.
			if (colList.Count == 0)
				foreach (DataColumn c in dt.Columns) colList.Add(c.ColumnName, c.ColumnName, 100, "", true, "");
			foreach (ULookupColumns.Column c in colList)
			{
				DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
				// DataColumnCollection.Contains ignores case, so the binding uses the table's own
				// spelling; for example, field "JOB_NO" binds to column "job_no".
				col.DataPropertyName = dt.Columns.Contains(c.Field) ? dt.Columns[c.Field].ColumnName : c.Field;
				col.HeaderText = c.Caption;
				col.Width = c.Width > 0 ? c.Width : 100;
				// FillWeight matters only in Fill autosize mode (frmLookup), where widths become
				// relative shares; for example, 120 and 60 give two-thirds and one-third of the
				// width.
				col.FillWeight = col.Width;
				col.Visible = c.Visible;
				if (!string.IsNullOrEmpty(c.Format)) col.DefaultCellStyle.Format = c.Format;
				grid.Columns.Add(col);
			}
			view = new DataView(dt);
			// The filter is applied before binding, so the grid never shows the unfiltered rows.
			ApplyFilter();
			grid.DataSource = view;
		}

		private void ApplyFilter()
		{
			if (view == null) return;
			string f = string.IsNullOrEmpty(filter) ? "" : "(" + filter + ")";
			// Characters special to RowFilter LIKE are neutralised: a quote is doubled, and [, *
			// and % are each wrapped in brackets. So typing 50% searches for the literal text
			// "50%".
			string s = txtSearch.Text.Trim().Replace("'", "''").Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]");
			if (s != "")
			{
				List<string> any = new List<string>();
				foreach (ULookupColumns.Column c in colList)
					if (c.Visible && dt.Columns.Contains(c.Field))
						any.Add("Convert([" + dt.Columns[c.Field].ColumnName + "], 'System.String') like '%" + s + "%'");
				// The fixed filter and the search are joined with "and"; if no visible column
				// exists in dt, the search text has no effect.
				if (any.Count > 0) f += (f == "" ? "" : " and ") + "(" + string.Join(" or ", any) + ")";
			}
			view.RowFilter = f;
		}

		private void Choose()
		{
			if (grid.CurrentRow == null) return;
			DataRowView row = (DataRowView)grid.CurrentRow.DataBoundItem;
			sSelected = new string[colList.Count];
			for (int i = 0; i < colList.Count; i++)
				sSelected[i] = dt.Columns.Contains(colList[i].Field) ? row[colList[i].Field].ToString() : "";
			bSelected = true;
			// Setting DialogResult closes a modal form, which runs FormClosing (overridable in
			// subclasses) before the dialog returns.
			DialogResult = DialogResult.OK;
		}
	}

	/// <summary>The older lookup: FillList gives the columns as comma lists, bSelect tells a choice.</summary>
	public class frmLookup : frmULookup
	{
		public bool bSelect { get { return bSelected; } }

		public void FillList(string title, DataTable dt, string filter, string fields, string captions, string widths, string formats)
		{
			this.title = title;
			this.dt = dt;
			this.filter = filter;
			grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;  // the widths are shares of the list's width
			string[] f = fields.Split(','), c = captions.Split(','), w = widths.Split(','), m = formats.Split(',');
			// A missing caption falls back to the field name, a missing width to 100 and a missing
			// format to none. Only field names are trimmed, not captions or formats.
			for (int i = 0; i < f.Length; i++)
				colList.Add(f[i].Trim(), i < c.Length ? c[i] : f[i], i < w.Length ? ConvertUtil.ConvertStrToInt(w[i]) : 100, i < m.Length ? m[i] : "", true, "");
		}
	}
}
