// Stand-in written for this project (not DevExpress code) for the DevExpress XtraGrid types that src/ uses:
// GridControl, GridView/ColumnView/BaseView, GridColumn, the level tree (master-detail by relation name),
// GridHitInfo and the designer collections. A GridControl hosts System.Windows.Forms.DataGridViews: the main view
// shows the bound rows, and when a level node names a DataRelation of the bound table a second grid below it
// shows the child rows of the current row.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils;

namespace DevExpress.XtraGrid
{
    public class GridLevelNode
    {
        public BaseView LevelTemplate { get; set; }
        public GridLevelNodeCollection Nodes { get; } = new GridLevelNodeCollection();
        public string RelationName { get; set; }
    }

    public class GridLevelNodeCollection
    {
        internal readonly List<GridLevelNode> Items = new List<GridLevelNode>();
        public void AddRange(GridLevelNode[] n) { Items.AddRange(n); }
    }

    public class ViewRepositoryCollection
    {
        readonly List<BaseView> items = new List<BaseView>();
        public void AddRange(BaseView[] v) { items.AddRange(v); }
    }

    public class GridControl : Control, ISupportInitialize
    {
        readonly DataGridView master = NewGrid(), detail = NewGrid();
        readonly Splitter splitter = new Splitter { Dock = DockStyle.Bottom };
        object source;
        BaseView mainView, detailView;
        bool initializing;

        public GridControl()
        {
            Controls.Add(master);     // docking goes from the last control to the first: detail, splitter, then master fills
            Controls.Add(splitter);
            Controls.Add(detail);
            detail.Dock = DockStyle.Bottom;
            detail.Visible = splitter.Visible = false;
            foreach (var g in new[] { master, detail })
            {
                g.CellFormatting += FormatCell;
                g.DataError += (s, e) => e.ThrowException = false;
                // The row's edit lands in its DataRow when a cell edit ends, a check box changes (click or Space) and the grid
                // loses focus (Mono's grid ends the cell edit first).
                g.CellEndEdit += (s, e) => (g.Rows[e.RowIndex].DataBoundItem as DataRowView)?.EndEdit();
                g.CellContentClick += (s, e) => { if (g.CurrentCell is DataGridViewCheckBoxCell) g.EndEdit(); };
                g.Leave += (s, e) => (g.CurrentRow?.DataBoundItem as DataRowView)?.EndEdit();
                g.CellDoubleClick += (s, e) => PickLookup(g, e.ColumnIndex, e.RowIndex);
                g.CurrentCellChanged += (s, e) => Sync(g);
                g.MouseDown += (s, e) =>
                {
                    var o = Offset(g);
                    OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X + o.X, e.Y + o.Y, e.Delta));
                };
            }
            Size = new Size(400, 200);
        }

        public object DataSource { get { return source; } set { source = value; Bind(); } }
        public BaseView MainView { get { return mainView; } set { mainView = value; Bind(); } }
        public GridLevelNode LevelTree { get; } = new GridLevelNode();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();

        void ISupportInitialize.BeginInit() { initializing = true; }
        void ISupportInitialize.EndInit() { initializing = false; Bind(); }

        static DataGridView NewGrid()
        {
            return new DataGridView
            {
                Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false,
                AllowUserToDeleteRows = false, RowHeadersWidth = 24
            };
        }

        /// <summary>The DataGridView that shows a view (main view or the detail level), or null.</summary>
        internal DataGridView GridFor(BaseView v)
        {
            return v == null ? null : v == mainView ? master : v == detailView && detail.Visible ? detail : null;
        }

        /// <summary>Position of an inner grid in this control's client coordinates.</summary>
        internal Point Offset(Control c)
        {
            var p = Point.Empty;
            for (; c != null && c != this; c = c.Parent) p.Offset(c.Left, c.Top);
            return p;
        }

        void Bind()
        {
            if (initializing) return;
            master.DataSource = null;
            detail.DataSource = null;
            detailView = null;
            var ds = source as DataSet;
            DataTable t = source as DataTable ?? (source as DataView)?.Table ?? (ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : null);
            BuildColumns(master, mainView, t);
            DataRelation rel = null;
            if (t != null)
            {
                var bs = new BindingSource(source, ds != null ? t.TableName : "");
                master.DataSource = bs;
                foreach (var n in LevelTree.Nodes.Items)
                    foreach (DataRelation r in t.ChildRelations)
                        if (rel == null && string.Equals(r.RelationName, n.RelationName, StringComparison.OrdinalIgnoreCase)) { rel = r; detailView = n.LevelTemplate; }
                if (rel != null)
                {
                    BuildColumns(detail, detailView, rel.ChildTable);
                    EventHandler follow = (s, e) =>         // child rows of the current master row
                    {
                        if (master.DataSource == bs) detail.DataSource = (bs.Current as DataRowView)?.CreateChildView(rel);
                    };
                    bs.CurrentChanged += follow;
                    // rows gone from under the current one move the position: once the master shows the change, it is its current row again
                    bs.ListChanged += (s, e) => { if (e.ListChangedType != ListChangedType.ItemChanged && IsHandleCreated) BeginInvoke((Action)(() => Sync(master))); };
                    follow(bs, EventArgs.Empty);
                    if (!detail.Visible) detail.Height = Math.Max(60, Height * 2 / 5);
                }
            }
            detail.Visible = splitter.Visible = rel != null;
        }

        /// <summary>Keeps the binding position (and so the detail rows) on the grid's current row.</summary>
        static void Sync(DataGridView g)
        {
            var bs = g.DataSource as BindingSource;
            if (bs != null && g.CurrentRow != null && g.CurrentRow.Index < bs.Count) bs.Position = g.CurrentRow.Index;
        }

        /// <summary>Grid columns from the view's visible columns in VisibleIndex order, or one per data column if it has none.</summary>
        static void BuildColumns(DataGridView g, BaseView v, DataTable t)
        {
            g.Columns.Clear();
            if (t == null) return;
            var cols = (v as ColumnView)?.Columns.Items ?? new List<GridColumn>();
            if (cols.Count == 0)
                cols = t.Columns.Cast<DataColumn>().Select(c => new GridColumn { FieldName = c.ColumnName, Caption = c.ColumnName, Visible = true }).ToList();
            foreach (var c in cols.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                var dc = !string.IsNullOrEmpty(c.FieldName) && t.Columns.Contains(c.FieldName) ? t.Columns[c.FieldName] : null;
                DataGridViewColumn col = c.ColumnEdit is RepositoryItemCheckEdit || (dc != null && dc.DataType == typeof(bool))
                    ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                col.DataPropertyName = dc != null ? dc.ColumnName : c.FieldName;
                col.HeaderText = c.Caption ?? c.FieldName;
                col.Width = c.Width > 0 ? c.Width : 75;
                col.ReadOnly = !c.OptionsColumn.AllowEdit;
                col.Tag = c;
                g.Columns.Add(col);
            }
        }

        /// <summary>Look-up columns show the DisplayMember text for the code; other columns use DisplayFormat.</summary>
        static void FormatCell(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var g = (DataGridView)sender;
            var c = g.Columns[e.ColumnIndex].Tag as GridColumn;
            if (c == null || g.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn) return;
            var lk = c.ColumnEdit as RepositoryItemLookUpEditBase;
            if (lk != null) { e.Value = lk.GetText(e.Value); e.FormattingApplied = true; }
            else if (e.Value is IFormattable && !string.IsNullOrEmpty(c.DisplayFormat.FormatString)) { e.Value = c.DisplayFormat.Format(e.Value); e.FormattingApplied = true; }
        }

        /// <summary>Double-click on an editable look-up cell: pick a row from the list; its code goes into the data row.</summary>
        void PickLookup(DataGridView g, int col, int row)
        {
            if (col < 0 || row < 0 || g.Columns[col].ReadOnly) return;
            var c = g.Columns[col].Tag as GridColumn;
            var lk = c?.ColumnEdit as RepositoryItemLookUpEditBase;
            var drv = g.Rows[row].DataBoundItem as DataRowView;
            string field = g.Columns[col].DataPropertyName;
            if (lk == null || drv == null || !drv.Row.Table.Columns.Contains(field)) return;
            var rect = g.GetCellDisplayRectangle(col, row, false);
            ToolStripDropDown dd = null;
            var list = lk.CreateList(Math.Max(rect.Width, (lk as RepositoryItemLookUpEdit)?.PopupWidth ?? 0), drv[field], r =>
            {
                dd?.Close();
                drv[field] = RepositoryItemLookUpEditBase.Field(r, lk.ValueMember) ?? DBNull.Value;
                drv.EndEdit();
                g.InvalidateRow(row);
            });
            dd = PopupHost.Show(g, new Point(rect.Left, rect.Bottom), list);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
    }

    public class GridColumn
    {
        int visibleIndex = -1;
        public string Caption { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public string FieldName { get; set; }
        public string Name { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public int Width { get; set; } = 75;

        /// <summary>A column shows when Visible or given a VisibleIndex; without an index it goes last.</summary>
        public bool Visible
        {
            get { return visibleIndex >= 0; }
            set { if (!value) visibleIndex = -1; else if (visibleIndex < 0) visibleIndex = int.MaxValue; }
        }

        public int VisibleIndex { get { return visibleIndex; } set { visibleIndex = value < 0 ? -1 : value; } }
    }

    public class GridColumnCollection
    {
        internal readonly List<GridColumn> Items = new List<GridColumn>();
        public void AddRange(GridColumn[] c) { Items.AddRange(c); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        public GridControl GridControl { get; set; }
        public string Name { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class ColumnView : BaseView
    {
        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        /// <summary>Value of a field (any column of the bound table) in the row at that handle (display position); null if none.</summary>
        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            var g = GridControl?.GridFor(this);
            if (g == null || rowHandle < 0 || rowHandle >= g.Rows.Count) return null;
            var r = g.Rows[rowHandle].DataBoundItem as DataRowView;
            return r != null && fieldName != null && r.Row.Table.Columns.Contains(fieldName) ? r[fieldName] : null;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsView
    {
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowGroupPanel { get; set; } = true;
    }

    public class GridOptionsDetail
    {
        public bool ShowDetailTabs { get; set; } = true;
    }

    public class GridView : ColumnView
    {
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        /// <summary>Row and column under a point given in GridControl client coordinates.</summary>
        public GridHitInfo CalcHitInfo(Point clientPoint)
        {
            var g = GridControl?.GridFor(this);
            if (g == null) return new GridHitInfo(null, int.MinValue);
            var o = GridControl.Offset(g);
            var h = g.HitTest(clientPoint.X - o.X, clientPoint.Y - o.Y);
            bool onRow = h.RowIndex >= 0 && h.RowIndex < g.Rows.Count && !g.Rows[h.RowIndex].IsNewRow;
            var col = onRow && h.ColumnIndex >= 0 ? g.Columns[h.ColumnIndex].Tag as GridColumn : null;
            return new GridHitInfo(col, onRow ? h.RowIndex : int.MinValue);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        internal GridHitInfo(GridColumn column, int rowHandle) { Column = column; RowHandle = rowHandle; }
        public GridColumn Column { get; }
        public int RowHandle { get; }
    }
}
