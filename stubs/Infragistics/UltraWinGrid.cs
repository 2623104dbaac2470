// Stand-in written for this project (not vendor code) for Infragistics.Win.UltraWinGrid: UltraGridBase, UltraGrid,
// UltraDropDown, UltraGridLayout, UltraGridOverride, GroupByBox, BandsCollection, UltraGridBand, SortedColumnsCollection,
// ColumnsCollection, UltraGridColumn, ColumnHeader, RowsCollection, UltraGridRow, UltraGridGroupByRow,
// ChildBandsCollection, CellsCollection, UltraGridCell, Selected, SelectedRowsCollection, the event args, delegates
// and enums. The model (bands, columns, rows, cells) works on the bound DataView/DataRows; the display is one
// System.Windows.Forms.DataGridView in virtual mode per band (band 0 on top, the active row's child rows below).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinMaskedEdit;

namespace Infragistics.Win.UltraWinGrid
{
    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }
    public enum AllowAddNew { No, Yes, TemplateOnBottom }
    public enum AllowRowSummaries { True }
    public enum CellClickAction { RowSelect }
    public enum CellDisplayStyle { Default }
    public enum ChildRow { First }
    public enum ColumnStyle { Button }
    public enum HeaderClickAction { SortMulti }
    public enum RefreshRow { ReloadData, FireInitializeRow }
    public enum ShowExpansionIndicator { CheckOnDisplay }
    public enum SiblingRow { Next }
    public enum ViewStyleBand { OutlookGroupBy }

    public delegate void BeforeCellUpdateEventHandler(object sender, BeforeCellUpdateEventArgs e);
    public delegate void CancelableCellEventHandler(object sender, CancelableCellEventArgs e);
    public delegate void CellEventHandler(object sender, CellEventArgs e);
    public delegate void InitializeGroupByRowEventHandler(object sender, InitializeGroupByRowEventArgs e);
    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);
    public delegate void RowEventHandler(object sender, RowEventArgs e);
    public delegate void RowSelectedEventHandler(object sender, RowSelectedEventArgs e);

    public class CellEventArgs : EventArgs
    {
        readonly UltraGridCell cell;
        internal CellEventArgs(UltraGridCell cell) { this.cell = cell; }
        public UltraGridCell Cell { get { return cell; } }
    }

    public class CancelableCellEventArgs : CancelEventArgs
    {
        readonly UltraGridCell cell;
        internal CancelableCellEventArgs(UltraGridCell cell) { this.cell = cell; }
        public UltraGridCell Cell { get { return cell; } }
    }

    /// <summary>
    /// These args carry no NewValue in this stub, unlike Infragistics' BeforeCellUpdateEventArgs.
    /// SetCellValue raises the event before it stores anything, so a handler here sees the cell and
    /// its old Value but not the value about to be written.
    /// </summary>
    public class BeforeCellUpdateEventArgs : CancelEventArgs
    {
        readonly UltraGridCell cell;
        internal BeforeCellUpdateEventArgs(UltraGridCell cell) { this.cell = cell; }
        public UltraGridCell Cell { get { return cell; } }
    }

    public class InitializeLayoutEventArgs : EventArgs
    {
        readonly UltraGridLayout layout;
        internal InitializeLayoutEventArgs(UltraGridLayout layout) { this.layout = layout; }
        public UltraGridLayout Layout { get { return layout; } }
    }

    public class InitializeRowEventArgs : EventArgs
    {
        readonly UltraGridRow row;
        internal InitializeRowEventArgs(UltraGridRow row) { this.row = row; }
        public UltraGridRow Row { get { return row; } }
    }

    public class InitializeGroupByRowEventArgs : EventArgs
    {
        readonly UltraGridGroupByRow row;
        internal InitializeGroupByRowEventArgs(UltraGridGroupByRow row) { this.row = row; }
        public UltraGridGroupByRow Row { get { return row; } }
    }

    public class RowEventArgs : EventArgs
    {
        readonly UltraGridRow row;
        internal RowEventArgs(UltraGridRow row) { this.row = row; }
        public UltraGridRow Row { get { return row; } }
    }

    public class RowSelectedEventArgs : EventArgs
    {
        readonly UltraGridRow row;
        internal RowSelectedEventArgs(UltraGridRow row) { this.row = row; }
        public UltraGridRow Row { get { return row; } }
    }

    // ------------------------------------------------------------------ controls

    /// <summary>Common base of UltraGrid and UltraDropDown: binding, bands, top-level rows and the display.</summary>
    public class UltraGridBase : Control, ISupportInitialize
    {
        internal readonly UltraGridLayout layout;
        object source;
        internal DataView view;
        internal List<UltraGridRow> rows = new List<UltraGridRow>();
        internal List<UltraGridGroupByRow> groups = new List<UltraGridGroupByRow>();
        internal bool rowsDirty, columnsDirty, pendingSync;
        bool posted, syncing;
        internal int busy, updateDepth, initDepth;
        readonly List<DataView> hooked = new List<DataView>();
        internal readonly BandView top;
        internal readonly List<BandView> childViews = new List<BandView>();
        internal UltraGridRow active, parentShown;

        public UltraGridBase()
        {
            layout = new UltraGridLayout(this);
            top = new BandView(this, false) { Dock = DockStyle.Fill };
            Controls.Add(top);
        }

        public object DataSource { get { return source; } set { source = value; Bind(); } }
        public UltraGridLayout DisplayLayout { get { return layout; } }
        public event InitializeLayoutEventHandler InitializeLayout;
        public void BeginInit() { }
        public void EndInit() { }

        internal void Bind()
        {
            foreach (var v in hooked) v.ListChanged -= OnListChanged;
            hooked.Clear();
            DataView dv = source as DataView;
            if (dv == null)
            {
                var t = source as DataTable;
                var ds = source as DataSet;
                if (t == null && ds != null && ds.Tables.Count > 0) t = ds.Tables[0];
                if (t != null) dv = t.DefaultView;
            }
            view = dv;
            var old = layout.bands.list;
            var nb = new List<UltraGridBand>();
            if (dv != null && dv.Table != null)
            {
                nb.Add(ReuseBand(old, 0, dv.Table, null));
                foreach (DataRelation r in dv.Table.ChildRelations) nb.Add(ReuseBand(old, nb.Count, r.ChildTable, r));
                Hook(dv);
                foreach (DataRelation r in dv.Table.ChildRelations) Hook(r.ChildTable.DefaultView);
            }
            for (int i = 0; i < nb.Count; i++) { nb[i].index = i; nb[i].cache = new Dictionary<DataRow, UltraGridRow>(); }
            layout.bands.list = nb;
            rows = new List<UltraGridRow>();
            groups = new List<UltraGridGroupByRow>();
            active = parentShown = null;
            rowsDirty = columnsDirty = true;
            BindingChanged();
            var h = InitializeLayout;
            if (h != null) h(this, new InitializeLayoutEventArgs(layout));
            EnsureRows(false);
            SyncNowOrLater();
        }

        UltraGridBand ReuseBand(List<UltraGridBand> old, int i, DataTable t, DataRelation rel)
        {
            UltraGridBand b = null;
            if (i < old.Count && string.Equals(old[i].table.TableName, t.TableName, StringComparison.OrdinalIgnoreCase)
                && (rel == null ? old[i].relation == null : old[i].relation != null && old[i].relation.RelationName == rel.RelationName))
                b = old[i];
            if (b == null) b = new UltraGridBand(layout);
            b.table = t;
            b.relation = rel;
            b.SyncColumns();
            return b;
        }

        void Hook(DataView v)
        {
            if (hooked.Contains(v)) return;
            v.ListChanged += OnListChanged;
            hooked.Add(v);
        }

        void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (sender == view && e.ListChangedType != ListChangedType.ItemChanged) rowsDirty = true;
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted)
            {
                // a column added to or removed from a bound table shows in its band
                foreach (var b in layout.bands.list) b.SyncColumns();
                columnsDirty = true;
            }
            BindingChanged();
            RequestSync();
        }

        internal virtual void BindingChanged() { }

        /// <summary>Rebuilds the top-level row list from the view if it changed; fires InitializeRow for new rows
        /// (or for all rows when reinitAll) and InitializeGroupByRow for each group.</summary>
        internal void EnsureRows(bool reinitAll)
        {
            if (!rowsDirty && !reinitAll) return;
            rowsDirty = false;
            var b0 = layout.bands.list.Count > 0 ? layout.bands.list[0] : null;
            var fresh = new List<UltraGridRow>();
            var list = new List<UltraGridRow>();
            if (b0 != null && view != null)
            {
                var cache = new Dictionary<DataRow, UltraGridRow>();
                foreach (DataRowView drv in view)
                {
                    var dr = drv.Row;
                    if (dr.RowState == DataRowState.Deleted || cache.ContainsKey(dr)) continue;
                    UltraGridRow r;
                    if (!b0.cache.TryGetValue(dr, out r)) { r = new UltraGridRow(b0, dr, null); fresh.Add(r); }
                    cache[dr] = r;
                    list.Add(r);
                }
                foreach (var kv in b0.cache) if (!cache.ContainsKey(kv.Key) && kv.Key.RowState != DataRowState.Deleted && kv.Key.RowState != DataRowState.Detached) cache[kv.Key] = kv.Value;
                b0.cache = cache;
                list = SortRows(b0, list);
            }
            rows = list;
            var oldGroups = groups;
            groups = new List<UltraGridGroupByRow>();
            // Only the first group-by key in band 0 makes group rows in this stub. Infragistics
            // nests a level of group-by rows for each group-by column, in any band. Here any
            // further group keys only take part in SortRows, ordering the rows inside the single
            // level.
            var gk = b0 == null ? null : b0.sorted.FirstOrDefault(k => k.group);
            if (gk != null)
            {
                foreach (var r in list)
                {
                    object v = r.GetValue(gk.column);
                    var g = groups.Count > 0 ? groups[groups.Count - 1] : null;
                    if (g == null || !Equals(g.Value, v))
                    {
                        g = new UltraGridGroupByRow(b0, gk.column, v);
                        var og = oldGroups.FirstOrDefault(o => o.Column == gk.column && Equals(o.Value, v));
                        g.expanded = og != null && og.expanded;
                        groups.Add(g);
                    }
                    g.members.Add(r);
                }
            }
            var grid = this as UltraGrid;
            if (grid == null) return;
            foreach (var r in reinitAll ? list.ToArray() : fresh.ToArray()) grid.FireInitializeRow(r, false);
            foreach (var g in groups.ToArray()) grid.FireInitializeGroupByRow(g);
        }

        static List<UltraGridRow> SortRows(UltraGridBand band, List<UltraGridRow> list)
        {
            IOrderedEnumerable<UltraGridRow> q = null;
            foreach (var k in band.sorted)
            {
                var col = k.column;
                Func<UltraGridRow, object> sel = r => r.GetValue(col);
                if (q == null) q = k.descending ? list.OrderByDescending(sel, ValueComparer.Instance) : list.OrderBy(sel, ValueComparer.Instance);
                else q = k.descending ? q.ThenByDescending(sel, ValueComparer.Instance) : q.ThenBy(sel, ValueComparer.Instance);
            }
            return q == null ? list : q.ToList();
        }

        internal void SortBy(UltraGridColumn col)
        {
            var s = col.band.sorted;
            var k = s.FirstOrDefault(x => x.column == col);
            if (k != null && !k.group) k.descending = !k.descending;
            else if (k == null)
            {
                // A header click keeps a single sort column next to the group keys in this stub,
                // even with HeaderClickAction.SortMulti. In Infragistics, SortMulti adds the
                // clicked column to the existing sort when Ctrl is held.
                s.RemoveAll(x => !x.group);
                s.Add(new SortKey { column = col });
            }
            rowsDirty = true;
            RequestSync();
        }

        internal List<UltraGridRow> TopDisplay()
        {
            var list = new List<UltraGridRow>();
            if (groups.Count > 0)
                foreach (var g in groups)
                {
                    list.Add(g);
                    if (g.expanded) list.AddRange(g.members.Where(r => !r.hidden));
                }
            else list.AddRange(rows.Where(r => !r.hidden));
            return list;
        }

        // ---------------- display synchronisation

        internal void ColumnsChanged() { columnsDirty = true; RequestSync(); }

        internal void RequestSync()
        {
            pendingSync = true;
            if (posted || !IsHandleCreated) return;
            posted = true;
            try { BeginInvoke((MethodInvoker)delegate { posted = false; if (pendingSync) DoSync(); }); }
            catch (InvalidOperationException) { posted = false; }
        }

        internal void SyncNowOrLater()
        {
            if (busy == 0 && !Editing()) DoSync(); else RequestSync();
        }

        bool Editing()
        {
            if (top.IsCurrentCellInEditMode) return true;
            foreach (var v in childViews) if (v.IsCurrentCellInEditMode) return true;
            return false;
        }

        internal void DoSync()
        {
            pendingSync = true;
            if (syncing || Editing() || IsDisposed) return;
            pendingSync = false;
            syncing = true;
            try
            {
                EnsureRows(false);
                var bands = layout.bands.list;
                bool rebuild = columnsDirty;
                columnsDirty = false;
                top.Load(bands.Count > 0 ? bands[0] : null, TopDisplay(), this is UltraGrid && bands.Count > 0 && bands[0].AddNew() == AllowAddNew.TemplateOnBottom, rebuild);
                int need = this is UltraGrid ? Math.Max(0, bands.Count - 1) : 0;
                while (childViews.Count > need)
                {
                    var v = childViews[childViews.Count - 1];
                    childViews.RemoveAt(childViews.Count - 1);
                    Controls.Remove(v);
                    v.Dispose();
                }
                while (childViews.Count < need)
                {
                    var v = new BandView(this, false) { Dock = DockStyle.Bottom };
                    Controls.Add(v);
                    childViews.Add(v);
                }
                SizeChildViews();
                UltraGridRow parent = active;
                while (parent != null && parent.parent != null) parent = parent.parent;
                if (parent == null || parent is UltraGridGroupByRow || !top.Items.Contains(parent))
                    parent = top.Items.FirstOrDefault(r => !(r is UltraGridGroupByRow));
                parentShown = parent;
                for (int i = 0; i < childViews.Count; i++)
                {
                    var kids = parent == null ? new List<UltraGridRow>() : parent.ChildRows(bands[i + 1]).Where(r => !r.hidden).ToList();
                    childViews[i].Load(bands[i + 1], kids, false, rebuild);
                }
                if (active != null && !top.Items.Contains(active) && !childViews.Any(v => v.Items.Contains(active))) active = null;
            }
            finally { syncing = false; }
        }

        void SizeChildViews()
        {
            if (childViews.Count == 0) return;
            int h = Math.Max(40, Height * 2 / 5 / childViews.Count);
            foreach (var v in childViews) v.Height = h;
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); SizeChildViews(); }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (pendingSync) DoSync();
        }

        internal void SetActive(UltraGridRow row, BandView from)
        {
            active = row;
            if (from == top && childViews.Count > 0 && row != null && !(row is UltraGridGroupByRow) && row != parentShown) RequestSync();
        }

        internal IEnumerable<BandView> Views() { yield return top; foreach (var v in childViews) yield return v; }

        internal UltraGridRow RowAtPoint(Point p)
        {
            foreach (var v in Views())
            {
                if (!v.Bounds.Contains(p)) continue;
                var h = v.HitTest(p.X - v.Left, p.Y - v.Top);
                if (h.RowIndex < 0 || (h.Type != DataGridViewHitTestType.Cell && h.Type != DataGridViewHitTestType.RowHeader)) return null;
                var r = v.RowAt(h.RowIndex);
                return r is UltraGridGroupByRow ? null : r;
            }
            return null;
        }

        internal void ForwardMouseDown(Control from, MouseEventArgs e)
        {
            OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X + from.Left, e.Y + from.Top, e.Delta));
        }

        // ---------------- values

        /// <summary>Writes a cell: BeforeCellUpdate (may cancel), the DataRow/unbound value, AfterCellUpdate, InitializeRow.</summary>
        internal bool SetCellValue(UltraGridCell cell, object value)
        {
            object nv = ValueConv.To(cell.column.StoreType(), value);
            var grid = this as UltraGrid;
            bool events = grid != null && updateDepth < 16;
            updateDepth++;
            try
            {
                if (events)
                {
                    var be = new BeforeCellUpdateEventArgs(cell);
                    grid.FireBeforeCellUpdate(be);
                    if (be.Cancel) return false;
                }
                cell.original = cell.Value;
                cell.pending = null;
                cell.row.Store(cell.column, nv);
                if (events)
                {
                    grid.FireAfterCellUpdate(new CellEventArgs(cell));
                    grid.FireInitializeRow(cell.row, true);
                }
            }
            finally { updateDepth--; }
            RequestSync();
            return true;
        }

        internal bool CanEdit(UltraGridRow row, UltraGridColumn col, UltraGridCell cell)
        {
            if (!(this is UltraGrid) || row is UltraGridGroupByRow) return false;
            var b = col.band;
            if (b.Eff(o => o.allowUpdate) == DefaultableBoolean.False) return false;
            if (b.Eff(o => o.cellClickAction) == CellClickAction.RowSelect) return false;
            return (cell != null ? cell.Activation : col.CellActivation) == Activation.AllowEdit;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) foreach (var v in hooked) v.ListChanged -= OnListChanged;
            base.Dispose(disposing);
        }
    }

    /// <summary>The data grid.</summary>
    public class UltraGrid : UltraGridBase
    {
        readonly RowsCollection rowsCollection;
        readonly Selected selected;

        public UltraGrid()
        {
            rowsCollection = new RowsCollection(this);
            selected = new Selected(this);
        }

        public UltraGridRow ActiveRow
        {
            get { return active; }
            set
            {
                // Setting a non-null row here only records it in active. The current cell does not
                // move, nothing scrolls and no sync is requested, whereas Infragistics makes the
                // row active in the display. Null clears the current cell of every view.
                active = value;
                if (value != null) return;
                foreach (var v in Views())
                    try { v.CurrentCell = null; } catch (InvalidOperationException) { }
                active = null;
            }
        }

        public RowsCollection Rows { get { return rowsCollection; } }
        public Selected Selected { get { return selected; } }

        public void DataBind()
        {
            rowsDirty = true;
            EnsureRows(false);
            SyncNowOrLater();
        }

        public UltraGridRow GetRow(ChildRow which)
        {
            EnsureRows(false);
            // The argument is ignored, and the first band-0 data row in sorted order comes back
            // even while the rows are grouped. In Infragistics the first top-level row of a
            // grouped band is a group-by row.
            return rows.Count > 0 ? rows[0] : null;
        }

        public void DeleteSelectedRows() { DeleteSelectedRows(true); }

        public void DeleteSelectedRows(bool displayPrompt)
        {
            var sel = SelectedRows().Where(r => r.dataRow != null && r.band.Eff(o => o.allowDelete) != DefaultableBoolean.False).ToList();
            if (sel.Count == 0) return;
            if (displayPrompt && MessageBox.Show(FindForm(), "You have selected " + sel.Count + " row(s) for deletion.\nChoose Yes to delete the row(s) or No to exit.",
                    "Delete Rows", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            foreach (var r in sel)
                if (r.dataRow.RowState != DataRowState.Deleted && r.dataRow.RowState != DataRowState.Detached) r.dataRow.Delete();
            if (active != null && sel.Contains(active)) active = null;
            rowsDirty = true;
            RequestSync();
        }

        internal List<UltraGridRow> SelectedRows()
        {
            var list = new List<UltraGridRow>();
            foreach (var v in Views())
                foreach (DataGridViewRow dr in v.SelectedRows)
                {
                    var r = v.RowAt(dr.Index);
                    if (r != null && !(r is UltraGridGroupByRow) && !list.Contains(r)) list.Add(r);
                }
            return list;
        }

        /// <summary>The user typed into the add-row: append a DataRow seeded from DefaultCellValue, fire AfterRowInsert.</summary>
        internal UltraGridRow AddFromTemplate()
        {
            var b0 = layout.bands.list[0];
            var dr = b0.table.NewRow();
            foreach (var c in b0.columns.list)
                if (c.dataColumn != null && c.DefaultCellValue != null) dr[c.dataColumn] = ValueConv.To(c.dataColumn.DataType, c.DefaultCellValue);
            b0.table.Rows.Add(dr);
            EnsureRows(false);
            UltraGridRow r;
            if (!b0.cache.TryGetValue(dr, out r)) { r = new UltraGridRow(b0, dr, null); b0.cache[dr] = r; }
            active = r;
            var h = AfterRowInsert;
            if (h != null) h(this, new RowEventArgs(r));
            return r;
        }

        public event CellEventHandler AfterCellListCloseUp;
        public event CellEventHandler AfterCellUpdate;
        public event RowEventHandler AfterRowInsert;
        public event CancelableCellEventHandler BeforeCellListDropDown;
        public event BeforeCellUpdateEventHandler BeforeCellUpdate;
        public event CellEventHandler CellChange;
        public event CellEventHandler ClickCellButton;
        public event InitializeGroupByRowEventHandler InitializeGroupByRow;
        public event InitializeRowEventHandler InitializeRow;

        internal void FireAfterCellListCloseUp(UltraGridCell c) { var h = AfterCellListCloseUp; if (h != null) h(this, new CellEventArgs(c)); }
        internal void FireAfterCellUpdate(CellEventArgs e) { var h = AfterCellUpdate; if (h != null) h(this, e); }
        internal void FireBeforeCellListDropDown(CancelableCellEventArgs e) { var h = BeforeCellListDropDown; if (h != null) h(this, e); }
        internal void FireBeforeCellUpdate(BeforeCellUpdateEventArgs e) { var h = BeforeCellUpdate; if (h != null) h(this, e); }
        internal void FireCellChange(UltraGridCell c) { var h = CellChange; if (h != null) h(this, new CellEventArgs(c)); }
        internal void FireClickCellButton(UltraGridCell c) { var h = ClickCellButton; if (h != null) h(this, new CellEventArgs(c)); }
        internal void FireInitializeGroupByRow(UltraGridGroupByRow g) { var h = InitializeGroupByRow; if (h != null) h(this, new InitializeGroupByRowEventArgs(g)); }

        /// <summary>InitializeRow; a re-initialisation after a cell update is skipped while a handler is running.</summary>
        internal void FireInitializeRow(UltraGridRow r, bool reinit)
        {
            var h = InitializeRow;
            if (h == null || (reinit && initDepth > 0)) return;
            initDepth++;
            try { h(this, new InitializeRowEventArgs(r)); }
            finally { initDepth--; }
        }
    }

    /// <summary>A multi-column list bound to a master table, used as a grid column's editor. Never shown itself.</summary>
    public class UltraDropDown : UltraGridBase, IValueList
    {
        string displayMember = "", valueMember = "";
        Dictionary<string, string> toText;
        Dictionary<string, object> toValue;

        public string DisplayMember { get { return displayMember; } set { displayMember = value ?? ""; toText = null; } }
        public string ValueMember { get { return valueMember; } set { valueMember = value ?? ""; toText = null; } }
        public event RowSelectedEventHandler RowSelected;

        internal void FireRowSelected(UltraGridRow r) { var h = RowSelected; if (h != null) h(this, new RowSelectedEventArgs(r)); }
        internal override void BindingChanged() { toText = null; }

        internal UltraGridColumn Member(string name)
        {
            if (layout.bands.list.Count == 0) return null;
            var cols = layout.bands.list[0].columns;
            return cols.Find(name) ?? (cols.list.Count > 0 ? cols.list[0] : null);
        }

        void BuildMaps()
        {
            EnsureRows(false);
            if (toText != null) return;
            toText = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            toValue = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            var vc = Member(valueMember);
            var dc = string.IsNullOrEmpty(displayMember) ? vc : Member(displayMember);
            if (vc == null) return;
            foreach (var r in rows)
            {
                object v = r.GetValue(vc);
                string key = Convert.ToString(v), text = r.Cells.Get(dc).Text;
                if (!toText.ContainsKey(key)) toText[key] = text;
                if (!toValue.ContainsKey(text)) toValue[text] = v;
            }
            foreach (var r in rows)
            {
                object v = r.GetValue(vc);
                if (!toValue.ContainsKey(Convert.ToString(v))) toValue[Convert.ToString(v)] = v;
            }
        }

        internal bool TextFor(object value, out string text)
        {
            BuildMaps();
            return toText.TryGetValue(Convert.ToString(value), out text);
        }

        internal bool ValueFor(string text, out object value)
        {
            BuildMaps();
            return toValue.TryGetValue(text ?? "", out value);
        }
    }

    // ------------------------------------------------------------------ layout, bands, columns

    public class UltraGridLayout
    {
        internal readonly UltraGridBase grid;
        internal readonly BandsCollection bands = new BandsCollection();
        readonly UltraGridOverride over;
        readonly GroupByBox groupByBox = new GroupByBox();
        readonly UIElement element;
        bool autoFit;

        internal UltraGridLayout(UltraGridBase grid)
        {
            this.grid = grid;
            over = new UltraGridOverride(grid);
            element = new UIElement(grid, null);
        }

        public bool AutoFitColumns { get { return autoFit; } set { autoFit = value; grid.ColumnsChanged(); } }
        public BandsCollection Bands { get { return bands; } }
        public GroupByBox GroupByBox { get { return groupByBox; } }
        public UltraGridOverride Override { get { return over; } }
        public UIElement UIElement { get { return element; } }
        /// <summary>
        /// ViewStyleBand is stored, but nothing in this stub reads it. Grouping comes only from
        /// group keys added through SortedColumns.Add, never from a style setting.
        /// </summary>
        public ViewStyleBand ViewStyleBand { get; set; }
    }

    /// <summary>Layout-wide or per-band behaviour; a band's unset values fall back to the layout's.</summary>
    public class UltraGridOverride
    {
        readonly UltraGridBase grid;
        internal DefaultableBoolean allowDelete, allowGroupBy, allowUpdate;
        internal AllowAddNew? allowAddNew;
        internal CellClickAction? cellClickAction;
        internal HeaderClickAction? headerClickAction;
        internal int maxSelectedRows;
        Appearance cellAppearance;

        internal UltraGridOverride(UltraGridBase grid) { this.grid = grid; }

        public AllowAddNew AllowAddNew { get { return allowAddNew.GetValueOrDefault(); } set { allowAddNew = value; grid.ColumnsChanged(); } }
        public DefaultableBoolean AllowDelete { get { return allowDelete; } set { allowDelete = value; } }
        /// <summary>
        /// AllowGroupBy is stored, but nothing in this stub reads it, and there is no group-by box
        /// to drag headers into. In Infragistics this setting governs whether the user can group
        /// rows that way.
        /// </summary>
        public DefaultableBoolean AllowGroupBy { get { return allowGroupBy; } set { allowGroupBy = value; } }
        public DefaultableBoolean AllowUpdate { get { return allowUpdate; } set { allowUpdate = value; grid.ColumnsChanged(); } }
        /// <summary>
        /// The override's CellAppearance is created on demand but never applied in this stub.
        /// BandView.BuildColumns uses only a column's own appearance (horizontal alignment, back
        /// and fore colour), while Infragistics applies an override's cell appearance to every cell
        /// of the layout or band.
        /// </summary>
        public Appearance CellAppearance { get { return cellAppearance ?? (cellAppearance = new Appearance()); } }
        public CellClickAction CellClickAction { get { return cellClickAction.GetValueOrDefault(); } set { cellClickAction = value; grid.ColumnsChanged(); } }
        public HeaderClickAction HeaderClickAction { get { return headerClickAction.GetValueOrDefault(); } set { headerClickAction = value; grid.ColumnsChanged(); } }
        /// <summary>
        /// Only the value 1 has an effect in this stub: BandView.Load turns multi-select off for
        /// it. Any other value allows any number of selected rows, whereas in Infragistics a value
        /// above zero caps the selection at that many rows.
        /// </summary>
        public int MaxSelectedRows { get { return maxSelectedRows; } set { maxSelectedRows = value; grid.ColumnsChanged(); } }
    }

    public class GroupByBox
    {
        /// <summary>
        /// Hidden is stored but never read in this stub, which draws no group-by box at all. In
        /// Infragistics it shows or hides the box above the rows.
        /// </summary>
        public bool Hidden { get; set; }
    }

    public class BandsCollection : IEnumerable
    {
        internal List<UltraGridBand> list = new List<UltraGridBand>();
        public int Count { get { return list.Count; } }
        public UltraGridBand this[int index] { get { return list[index]; } }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    public class UltraGridBand
    {
        internal readonly UltraGridLayout layout;
        internal readonly ColumnsCollection columns;
        internal readonly List<UltraGridColumn> order = new List<UltraGridColumn>();
        internal readonly List<SortKey> sorted = new List<SortKey>();
        readonly UltraGridOverride over;
        readonly SortedColumnsCollection sortedColumns;
        internal DataTable table;
        internal DataRelation relation;
        internal int index;
        internal Dictionary<DataRow, UltraGridRow> cache = new Dictionary<DataRow, UltraGridRow>();

        internal UltraGridBand(UltraGridLayout layout)
        {
            this.layout = layout;
            columns = new ColumnsCollection(this);
            over = new UltraGridOverride(layout.grid);
            sortedColumns = new SortedColumnsCollection(this);
        }

        public ColumnsCollection Columns { get { return columns; } }
        public int Index { get { return index; } }
        public UltraGridOverride Override { get { return over; } }
        public SortedColumnsCollection SortedColumns { get { return sortedColumns; } }

        internal DefaultableBoolean Eff(Func<UltraGridOverride, DefaultableBoolean> f)
        {
            var v = f(over);
            return v != DefaultableBoolean.Default ? v : f(layout.Override);
        }

        internal T? Eff<T>(Func<UltraGridOverride, T?> f) where T : struct { return f(over) ?? f(layout.Override); }

        /// <summary>
        /// Child bands never get an add row in this stub, and only TemplateOnBottom gives band 0
        /// its template row. In Infragistics the template add-row setting applies to child bands as
        /// well.
        /// </summary>
        internal AllowAddNew AddNew() { return index == 0 ? Eff(o => o.allowAddNew).GetValueOrDefault() : AllowAddNew.No; }

        /// <summary>Bound columns follow the table's columns; unbound columns and settings of kept columns stay.</summary>
        internal void SyncColumns()
        {
            foreach (var c in columns.list.ToArray())
                if (c.dataColumn != null && !table.Columns.Contains(c.Key)) { columns.list.Remove(c); order.Remove(c); }
            foreach (DataColumn dc in table.Columns)
            {
                var c = columns.Find(dc.ColumnName);
                if (c == null) { c = new UltraGridColumn(this, dc.ColumnName); columns.list.Add(c); order.Add(c); }
                c.dataColumn = dc;
            }
            sorted.RemoveAll(k => !columns.list.Contains(k.column));
        }

        internal void Changed() { layout.grid.ColumnsChanged(); }
    }

    internal sealed class SortKey
    {
        public UltraGridColumn column;
        public bool descending, group;
    }

    public class SortedColumnsCollection
    {
        readonly UltraGridBand band;
        internal SortedColumnsCollection(UltraGridBand band) { this.band = band; }

        public int Add(string key, bool descending, bool groupBy)
        {
            var col = band.columns[key];
            band.sorted.RemoveAll(k => k.column == col);
            var k2 = new SortKey { column = col, descending = descending, group = groupBy };
            int at = groupBy ? band.sorted.Count(k => k.group) : band.sorted.Count;
            band.sorted.Insert(at, k2);
            band.layout.grid.rowsDirty = true;
            band.layout.grid.RequestSync();
            return at;
        }
    }

    public class ColumnsCollection : IEnumerable
    {
        readonly UltraGridBand band;
        internal readonly List<UltraGridColumn> list = new List<UltraGridColumn>();
        internal ColumnsCollection(UltraGridBand band) { this.band = band; }

        public int Count { get { return list.Count; } }
        public UltraGridColumn this[int index] { get { return list[index]; } }

        public UltraGridColumn this[string key]
        {
            get
            {
                var c = Find(key);
                if (c == null) throw new ArgumentException("Key not found: " + key, "key");
                return c;
            }
        }

        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }

        internal UltraGridColumn Find(string key)
        {
            foreach (var c in list) if (string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        public bool Contains(string key) { return Find(key) != null; }

        /// <summary>Appends an unbound column; an existing key returns that column (layout set-up may run again).</summary>
        public UltraGridColumn Add(string key, string caption)
        {
            var c = Find(key);
            if (c != null) return c;
            c = new UltraGridColumn(band, key);
            if (caption != null) c.Header.caption = caption;
            list.Add(c);
            band.order.Add(c);
            band.Changed();
            return c;
        }

        /// <summary>Inserts an unbound column at a position; an existing key returns that column.</summary>
        public UltraGridColumn Insert(int index, string key)
        {
            var c = Find(key);
            if (c != null) return c;
            c = new UltraGridColumn(band, key);
            index = Math.Max(0, Math.Min(index, list.Count));
            int pos = index < list.Count ? band.order.IndexOf(list[index]) : band.order.Count;
            list.Insert(index, c);
            band.order.Insert(pos < 0 ? band.order.Count : pos, c);
            band.Changed();
            return c;
        }
    }

    public class UltraGridColumn
    {
        internal readonly UltraGridBand band;
        readonly string key;
        readonly ColumnHeader header;
        internal DataColumn dataColumn;
        Type dataType;
        Appearance cellAppearance;
        Activation activation;
        bool hidden;
        int width;
        string format, maskInput;
        MaskMode maskDisplayMode = MaskMode.IncludeLiterals;
        internal ColumnStyle? style;
        IValueList valueList;

        internal UltraGridColumn(UltraGridBand band, string key)
        {
            this.band = band;
            this.key = key;
            header = new ColumnHeader(this);
        }

        public string Key { get { return key; } }
        public ColumnHeader Header { get { return header; } }
        /// <summary>
        /// AllowRowSummaries, CellDisplayStyle and MaskClipMode are stored but never read in this
        /// stub. There is no summary UI and no clipboard masking. MaskDataMode, by contrast, is
        /// used by ParseText.
        /// </summary>
        public AllowRowSummaries AllowRowSummaries { get; set; }
        public CellDisplayStyle CellDisplayStyle { get; set; }
        public object DefaultCellValue { get; set; }
        public MaskMode MaskClipMode { get; set; }
        public MaskMode MaskDataMode { get; set; }
        public Activation CellActivation { get { return activation; } set { activation = value; band.Changed(); } }
        public bool Hidden { get { return hidden; } set { hidden = value; band.Changed(); } }
        public int Width { get { return width > 0 ? width : 100; } set { width = value; band.Changed(); } }
        public string Format { get { return format; } set { format = value; band.Changed(); } }
        public string MaskInput { get { return maskInput; } set { maskInput = value; band.Changed(); } }
        public MaskMode MaskDisplayMode { get { return maskDisplayMode; } set { maskDisplayMode = value; band.Changed(); } }
        public ColumnStyle Style { get { return style.GetValueOrDefault(); } set { style = value; band.Changed(); } }
        public IValueList ValueList { get { return valueList; } set { valueList = value; band.Changed(); } }

        public Type DataType
        {
            get { return dataColumn != null ? dataColumn.DataType : dataType ?? typeof(string); }
            set { dataType = value; band.Changed(); }
        }

        public Appearance CellAppearance
        {
            get
            {
                if (cellAppearance == null)
                {
                    cellAppearance = new Appearance();
                    cellAppearance.Changed += delegate { band.Changed(); };
                }
                return cellAppearance;
            }
        }

        internal Appearance AppearanceOrNull { get { return cellAppearance; } }
        internal bool IsBool { get { return DataType == typeof(bool); } }
        internal Type StoreType() { return dataColumn != null ? dataColumn.DataType : dataType; }

        /// <summary>Shown text: list display text, mask literals or Format applied.</summary>
        internal string FormatValue(object v)
        {
            if (v == null || v == DBNull.Value) return "";
            string text;
            var vl = valueList as ValueList;
            if (vl != null)
            {
                foreach (var it in vl.ValueListItems.list)
                    if (Equals(it.DataValue, v) || string.Equals(Convert.ToString(it.DataValue), Convert.ToString(v), StringComparison.OrdinalIgnoreCase))
                        return it.DisplayText;
            }
            var dd = valueList as UltraDropDown;
            if (dd != null && dd != band.layout.grid && dd.TextFor(v, out text)) return text;
            if (!string.IsNullOrEmpty(maskInput))
            {
                string raw = MaskText.Strip(maskInput, Convert.ToString(v));
                return maskDisplayMode == MaskMode.Raw ? raw : MaskText.Apply(maskInput, raw);
            }
            var f = v as IFormattable;
            if (!string.IsNullOrEmpty(format) && f != null) return f.ToString(format, CultureInfo.CurrentCulture);
            if (v is DateTime && ((DateTime)v).TimeOfDay == TimeSpan.Zero) return ((DateTime)v).ToShortDateString();
            return Convert.ToString(v, CultureInfo.CurrentCulture);
        }

        /// <summary>Value for text the user typed: list display text to data value, mask literals per MaskDataMode.</summary>
        internal object ParseText(string text)
        {
            text = text ?? "";
            var vl = valueList as ValueList;
            if (vl != null)
            {
                foreach (var it in vl.ValueListItems.list)
                    if (string.Equals(it.DisplayText, text, StringComparison.OrdinalIgnoreCase)) return it.DataValue;
                foreach (var it in vl.ValueListItems.list)
                    if (string.Equals(Convert.ToString(it.DataValue), text, StringComparison.OrdinalIgnoreCase)) return it.DataValue;
            }
            object v;
            var dd = valueList as UltraDropDown;
            if (dd != null && dd.ValueFor(text, out v)) return v;
            if (!string.IsNullOrEmpty(maskInput))
            {
                string raw = MaskText.Strip(maskInput, text);
                return MaskDataMode == MaskMode.Raw ? raw : MaskText.Apply(maskInput, raw);
            }
            DateTime d;
            if (DataType == typeof(DateTime) && !string.IsNullOrEmpty(format)
                && DateTime.TryParseExact(text.Trim(), format, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out d)) return d;
            return text;
        }
    }

    public class ColumnHeader
    {
        readonly UltraGridColumn column;
        internal string caption;
        internal ColumnHeader(UltraGridColumn column) { this.column = column; }

        public string Caption { get { return caption ?? column.Key; } set { caption = value; column.band.Changed(); } }

        /// <summary>Display position among the band's columns; setting it moves the column there.</summary>
        public int VisiblePosition
        {
            get { return column.band.order.IndexOf(column); }
            set
            {
                var o = column.band.order;
                o.Remove(column);
                o.Insert(Math.Max(0, Math.Min(value, o.Count)), column);
                column.band.Changed();
            }
        }
    }

    // ------------------------------------------------------------------ rows and cells

    public class RowsCollection : IEnumerable
    {
        readonly UltraGridBase grid;
        internal RowsCollection(UltraGridBase grid) { this.grid = grid; }

        /// <summary>
        /// Count and the indexer cover band-0 data rows even while they are grouped, because group
        /// rows are kept apart in grid.groups. In Infragistics the top-level rows of a grouped band
        /// are its group-by rows.
        /// </summary>
        public int Count { get { grid.EnsureRows(false); return grid.rows.Count; } }
        public UltraGridRow this[int index] { get { grid.EnsureRows(false); return grid.rows[index]; } }
        public IEnumerator GetEnumerator() { grid.EnsureRows(false); return grid.rows.ToArray().GetEnumerator(); }

        /// <summary>
        /// In this stub, recursive is ignored and only group-by rows are opened. Infragistics
        /// ExpandAll also expands data rows to show their child bands. Here child rows are never
        /// expanded inline: the grids below show the children of the active top-level row whatever
        /// this call does.
        /// </summary>
        public void ExpandAll(bool recursive)
        {
            grid.EnsureRows(false);
            foreach (var g in grid.groups) g.expanded = true;
            grid.RequestSync();
        }

        /// <summary>ReloadData re-reads the rows from the data source; both actions fire InitializeRow for every row.</summary>
        public void Refresh(RefreshRow action)
        {
            if (action == RefreshRow.ReloadData) grid.rowsDirty = true;
            grid.EnsureRows(true);
            grid.RequestSync();
        }
    }

    public class UltraGridRow
    {
        internal readonly UltraGridBand band;
        internal readonly DataRow dataRow;
        internal readonly UltraGridRow parent;
        internal bool hidden;
        Dictionary<UltraGridColumn, object> unbound;
        CellsCollection cells;
        ChildBandsCollection childBands;

        internal UltraGridRow(UltraGridBand band, DataRow dataRow, UltraGridRow parent)
        {
            this.band = band;
            this.dataRow = dataRow;
            this.parent = parent;
        }

        public UltraGridBand Band { get { return band; } }
        public CellsCollection Cells { get { return cells ?? (cells = new CellsCollection(this)); } }
        public ChildBandsCollection ChildBands { get { return childBands ?? (childBands = new ChildBandsCollection(this)); } }
        /// <summary>
        /// ExpansionIndicator is stored but never read in this stub, which draws no expansion
        /// indicators. Child rows appear in separate grids below instead of under an expandable
        /// row.
        /// </summary>
        public ShowExpansionIndicator ExpansionIndicator { get; set; }
        internal UltraGridBase Grid { get { return band.layout.grid; } }

        public bool Hidden
        {
            get { return hidden; }
            set { if (hidden != value) { hidden = value; Grid.RequestSync(); } }
        }

        public UltraGridRow GetSibling(SiblingRow which)
        {
            List<UltraGridRow> list;
            if (this is UltraGridGroupByRow) list = Grid.groups.Cast<UltraGridRow>().ToList();
            else if (parent != null) list = parent.ChildRows(band);
            else { Grid.EnsureRows(false); list = Grid.rows; }
            int i = list.IndexOf(this);
            return i >= 0 && i + 1 < list.Count ? list[i + 1] : null;
        }

        internal List<UltraGridRow> ChildRows(UltraGridBand cb)
        {
            var list = new List<UltraGridRow>();
            if (dataRow == null || cb.relation == null || cb.relation.ParentTable != dataRow.Table
                || dataRow.RowState == DataRowState.Deleted || dataRow.RowState == DataRowState.Detached) return list;
            var fresh = new List<UltraGridRow>();
            foreach (DataRow c in dataRow.GetChildRows(cb.relation))
            {
                if (c.RowState == DataRowState.Deleted || c.RowState == DataRowState.Detached) continue;
                UltraGridRow r;
                if (!cb.cache.TryGetValue(c, out r)) { r = new UltraGridRow(cb, c, this); cb.cache[c] = r; fresh.Add(r); }
                list.Add(r);
            }
            var grid = Grid as UltraGrid;
            if (grid != null) foreach (var r in fresh) grid.FireInitializeRow(r, false);
            return list;
        }

        internal object GetValue(UltraGridColumn c)
        {
            if (c.dataColumn != null && dataRow != null && c.dataColumn.Table == dataRow.Table)
                return dataRow.RowState == DataRowState.Detached ? DBNull.Value // a row the table has dropped since it was shown
                    : dataRow.RowState == DataRowState.Deleted ? dataRow[c.dataColumn, DataRowVersion.Original] : dataRow[c.dataColumn];
            object v;
            if (unbound != null && unbound.TryGetValue(c, out v)) return v;
            return c.DefaultCellValue ?? DBNull.Value;
        }

        internal void Store(UltraGridColumn c, object v)
        {
            if (c.dataColumn != null && dataRow != null && c.dataColumn.Table == dataRow.Table) dataRow[c.dataColumn] = v;
            else (unbound ?? (unbound = new Dictionary<UltraGridColumn, object>()))[c] = v;
        }
    }

    public class UltraGridGroupByRow : UltraGridRow
    {
        readonly UltraGridColumn column;
        readonly object value;
        internal readonly List<UltraGridRow> members = new List<UltraGridRow>();
        internal bool expanded;

        internal UltraGridGroupByRow(UltraGridBand band, UltraGridColumn column, object value) : base(band, null, null)
        {
            this.column = column;
            this.value = value;
        }

        public UltraGridColumn Column { get { return column; } }
        public object Value { get { return value; } }

        internal string Caption()
        {
            return column.Header.Caption + ": " + column.FormatValue(value) + " (" + members.Count + (members.Count == 1 ? " item)" : " items)");
        }
    }

    public class ChildBandsCollection
    {
        readonly UltraGridRow row;
        internal ChildBandsCollection(UltraGridRow row) { this.row = row; }

        public bool HasChildRows
        {
            get
            {
                var g = row as UltraGridGroupByRow;
                if (g != null) return g.members.Count > 0;
                if (row.dataRow == null || row.dataRow.RowState == DataRowState.Deleted || row.dataRow.RowState == DataRowState.Detached) return false;
                foreach (var b in row.band.layout.bands.list)
                    if (b.relation != null && b.relation.ParentTable == row.dataRow.Table
                        && row.dataRow.GetChildRows(b.relation).Any(c => c.RowState != DataRowState.Deleted && c.RowState != DataRowState.Detached))
                        return true;
                return false;
            }
        }
    }

    public class CellsCollection
    {
        readonly UltraGridRow row;
        readonly Dictionary<UltraGridColumn, UltraGridCell> cells = new Dictionary<UltraGridColumn, UltraGridCell>();
        internal CellsCollection(UltraGridRow row) { this.row = row; }

        public UltraGridCell this[string key] { get { return Get(row.band.columns[key]); } }

        internal UltraGridCell Get(UltraGridColumn col)
        {
            UltraGridCell c;
            if (!cells.TryGetValue(col, out c)) cells[col] = c = new UltraGridCell(row, col);
            return c;
        }
    }

    public class UltraGridCell
    {
        internal readonly UltraGridRow row;
        internal readonly UltraGridColumn column;
        internal Activation? activation;
        internal object original;
        internal string pending;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column) { this.row = row; this.column = column; }

        public UltraGridColumn Column { get { return column; } }
        public UltraGridRow Row { get { return row; } }
        public Activation Activation { get { return activation ?? column.CellActivation; } set { activation = value; row.Grid.RequestSync(); } }
        public object OriginalValue { get { return original ?? Value; } }
        public object Value { get { return row.GetValue(column); } set { row.Grid.SetCellValue(this, value); } }
        public string Text { get { return pending ?? column.FormatValue(Value); } }
    }

    public class Selected
    {
        readonly SelectedRowsCollection rows;
        internal Selected(UltraGrid grid) { rows = new SelectedRowsCollection(grid); }
        public SelectedRowsCollection Rows { get { return rows; } }
    }

    public class SelectedRowsCollection
    {
        readonly UltraGrid grid;
        internal SelectedRowsCollection(UltraGrid grid) { this.grid = grid; }
        public int Count { get { return grid.SelectedRows().Count; } }
    }

    // ------------------------------------------------------------------ private helpers

    internal sealed class ValueComparer : IComparer<object>
    {
        internal static readonly ValueComparer Instance = new ValueComparer();
        public int Compare(object a, object b)
        {
            bool na = a == null || a == DBNull.Value, nb = b == null || b == DBNull.Value;
            if (na || nb) return na == nb ? 0 : na ? -1 : 1;
            var ca = a as IComparable;
            if (ca != null && a.GetType() == b.GetType()) return ca.CompareTo(b);
            return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCultureIgnoreCase);
        }
    }

    internal static class ValueConv
    {
        /// <summary>Converts a value (typed text included) to a column's type; empty text becomes DBNull.</summary>
        internal static object To(Type t, object v)
        {
            if (v == null || v == DBNull.Value) return DBNull.Value;
            if (t == null || t == typeof(object) || t.IsInstanceOfType(v)) return v;
            var s = v as string;
            if (s != null)
            {
                s = s.Trim();
                if (s.Length == 0) return t == typeof(string) ? (object)"" : DBNull.Value;
                if (t == typeof(bool))
                {
                    if (s == "1" || s == "-1") return true;
                    if (s == "0") return false;
                    return bool.Parse(s);
                }
                if (t == typeof(decimal)) return decimal.Parse(s, NumberStyles.Any, CultureInfo.CurrentCulture);
                if (t.IsPrimitive && t != typeof(char)) v = double.Parse(s, NumberStyles.Any, CultureInfo.CurrentCulture);
                if (t == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.CurrentCulture);
            }
            if (t.IsPrimitive && t != typeof(bool) && t != typeof(char) && t != typeof(double) && t != typeof(float) && v is double)
                v = Math.Round((double)v);
            return Convert.ChangeType(v, t, CultureInfo.CurrentCulture);
        }

        internal static bool IsTrue(object v)
        {
            if (v is bool) return (bool)v;
            if (v == null || v == DBNull.Value) return false;
            try { return Convert.ToBoolean(v, CultureInfo.InvariantCulture); } catch (FormatException) { return false; } catch (InvalidCastException) { return false; }
        }
    }

    /// <summary>The drop-down of a cell's list. Mono sends the keys to an open drop-down, which hands Up, Down and Enter
    /// to its list; it lets go of the keyboard when dismissed (as by Escape), not on a plain Close.</summary>
    internal sealed class ListPopup : ToolStripDropDown
    {
        internal Action<Keys> ListKey;

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData != Keys.Up && keyData != Keys.Down && keyData != Keys.Enter) return base.ProcessDialogKey(keyData);
            ListKey(keyData);
            return true;
        }

        internal void Dismiss() { if (Visible) base.ProcessDialogKey(Keys.Escape); }
    }

    /// <summary>Shows one band's rows (a list of UltraGridRow) in a virtual-mode DataGridView and turns clicks and
    /// edits into the grid's cell updates and events. In list mode it is the pick list of an UltraDropDown.</summary>
    internal sealed class BandView : DataGridView
    {
        readonly UltraGridBase owner;
        readonly bool listMode;
        internal UltraGridBand Band;
        internal List<UltraGridRow> Items = new List<UltraGridRow>();
        internal UltraGridRow added;
        internal Action<UltraGridRow> Picked;
        bool template, loading;
        TextBox editor;
        Font bold;
        ListPopup openPopup;

        internal BandView(UltraGridBase owner, bool listMode)
        {
            this.owner = owner;
            this.listMode = listMode;
            VirtualMode = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersWidth = 24;
            BackgroundColor = SystemColors.Window;
            HorizontalScrollBar.Scroll += ScrolledToEnd;
            if (listMode)
            {
                ReadOnly = true;
                SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                MultiSelect = false;
                RowHeadersVisible = false;
            }
        }

        UltraGrid Grid { get { return owner as UltraGrid; } }

        internal UltraGridRow RowAt(int r)
        {
            if (r >= 0 && r < Items.Count) return Items[r];
            return r == Items.Count && template ? added : null;
        }

        UltraGridColumn ColAt(int c) { return c >= 0 && c < ColumnCount ? Columns[c].Tag as UltraGridColumn : null; }

        internal void Load(UltraGridBand band, List<UltraGridRow> items, bool withTemplate, bool rebuild)
        {
            loading = true;
            try
            {
                if (rebuild || band != Band) { Band = band; BuildColumns(); }
                Items = items;
                added = null;
                template = withTemplate && ColumnCount > 0;
                if (!listMode && band != null)
                {
                    SelectionMode = band.Eff(o => o.cellClickAction) == CellClickAction.RowSelect
                        ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.RowHeaderSelect;
                    MultiSelect = band.layout.Override.maxSelectedRows != 1;
                }
                int n = ColumnCount == 0 ? 0 : items.Count + (template ? 1 : 0);
                if (RowCount != n)
                {
                    if (n == 0) Rows.Clear(); else RowCount = n;
                }
                if (template) Rows[n - 1].HeaderCell.Value = "*";
                Invalidate();
            }
            finally { loading = false; }
        }

        void BuildColumns()
        {
            Columns.Clear();
            if (Band == null) return;
            bool fill = Band.layout.AutoFitColumns;
            AutoSizeColumnsMode = fill ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            // Only band 0 gets sortable headers in this stub, and never in a drop-down's pick
            // list. In Infragistics a header click can sort child bands too.
            bool sortable = !listMode && Band.index == 0 && Band.Eff(o => o.headerClickAction) == HeaderClickAction.SortMulti;
            foreach (var c in Band.order)
            {
                if (c.Hidden) continue;
                DataGridViewColumn dc;
                if (c.IsBool) dc = new DataGridViewCheckBoxColumn { ReadOnly = true, ValueType = typeof(bool) };
                else if (c.style == ColumnStyle.Button && !listMode) dc = new DataGridViewButtonColumn { ValueType = typeof(string) };
                else dc = new DataGridViewTextBoxColumn { ValueType = typeof(string) };
                dc.Tag = c;
                dc.Name = c.Key;
                dc.HeaderText = c.Header.Caption;
                dc.SortMode = sortable ? DataGridViewColumnSortMode.Programmatic : DataGridViewColumnSortMode.NotSortable;
                if (fill) dc.FillWeight = Math.Max(1, Math.Min(c.Width, 1000)); else dc.Width = c.Width;
                var a = c.AppearanceOrNull;
                if (a != null)
                {
                    if (a.textHAlign == HAlign.Right) dc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    else if (a.textHAlign == HAlign.Center) dc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    if (a.backColor.HasValue) dc.DefaultCellStyle.BackColor = a.backColor.Value;
                    if (a.foreColor.HasValue) dc.DefaultCellStyle.ForeColor = a.foreColor.Value;
                }
                Columns.Add(dc);
            }
            if (sortable)
                foreach (var k in Band.sorted)
                {
                    var dc = Columns.Cast<DataGridViewColumn>().FirstOrDefault(x => x.Tag == k.column);
                    if (dc != null && !k.group) dc.HeaderCell.SortGlyphDirection = k.descending ? SortOrder.Descending : SortOrder.Ascending;
                }
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);
            var row = RowAt(e.RowIndex);
            var col = ColAt(e.ColumnIndex);
            if (row == null || col == null) { e.Value = col != null && col.IsBool ? (object)false : null; return; }
            var g = row as UltraGridGroupByRow;
            if (g != null)
            {
                var first = Columns.Cast<DataGridViewColumn>().FirstOrDefault(x => x is DataGridViewTextBoxColumn);
                e.Value = first != null && first.Index == e.ColumnIndex ? g.Caption() : (col.IsBool ? (object)false : null);
                return;
            }
            var cell = row.Cells.Get(col);
            e.Value = col.IsBool ? (object)ValueConv.IsTrue(cell.Value) : cell.Text;
        }

        protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValuePushed(e);
            var col = ColAt(e.ColumnIndex);
            if (col == null || col.IsBool) return;
            owner.busy++;
            try
            {
                var row = RowAt(e.RowIndex);
                // The bottom row becomes a line only when a value is typed into it.
                if (row == null && template && e.RowIndex == Items.Count && Grid != null && Convert.ToString(e.Value) != "") row = added = Grid.AddFromTemplate();
                if (row == null || row is UltraGridGroupByRow) return;
                var cell = row.Cells.Get(col);
                cell.pending = null;
                owner.SetCellValue(cell, col.ParseText(Convert.ToString(e.Value)));
            }
            catch (Exception ex) { ShowError(ex); }
            finally { owner.busy--; }
        }

        void ShowError(Exception ex)
        {
            MessageBox.Show(FindForm(), "Unable to update the data value: " + ex.Message, "Data Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            var row = RowAt(e.RowIndex);
            var col = ColAt(e.ColumnIndex);
            bool isTemplate = row == null && template && e.RowIndex == Items.Count;
            if (col == null || listMode || col.IsBool || col.style == ColumnStyle.Button
                || (row == null && !isTemplate) || !owner.CanEdit(row, col, row == null ? null : row.Cells.Get(col)))
                e.Cancel = true;
            else if (row != null) row.Cells.Get(col).original = row.Cells.Get(col).Value;
            base.OnCellBeginEdit(e);
        }

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            base.OnEditingControlShowing(e);
            Unhook();
            editor = e.Control as TextBox;
            if (editor != null) editor.TextChanged += EditorTextChanged;
        }

        void Unhook()
        {
            if (editor != null) editor.TextChanged -= EditorTextChanged;
            editor = null;
        }

        void EditorTextChanged(object sender, EventArgs e)
        {
            var cc = CurrentCell;
            if (cc == null || editor == null) return;
            var row = RowAt(cc.RowIndex);
            var col = ColAt(cc.ColumnIndex);
            if (row == null || col == null || row is UltraGridGroupByRow || Grid == null) return;
            var cell = row.Cells.Get(col);
            cell.pending = editor.Text;
            owner.busy++;
            try { Grid.FireCellChange(cell); }
            finally { owner.busy--; }
        }

        protected override void OnLeave(EventArgs e)
        {
            bool editing = IsCurrentCellInEditMode;
            base.OnLeave(e);
            // Mono's grid ends the edit by disposing its editor, which still holds the keyboard: it goes to the control clicked.
            if (!editing) return;
            Control c = FindForm();
            while (c is ContainerControl && ((ContainerControl)c).ActiveControl != null) c = ((ContainerControl)c).ActiveControl;
            if (c != null && c != this && !c.Focused) c.Focus();
        }

        protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
        {
            Unhook();
            var row = RowAt(e.RowIndex);
            var col = ColAt(e.ColumnIndex);
            if (row != null && col != null) row.Cells.Get(col).pending = null;
            base.OnCellEndEdit(e);
            if (owner.pendingSync) owner.RequestSync();
        }

        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseClick(e);
            if (e.Button != MouseButtons.Left || e.RowIndex < 0) return;
            var row = RowAt(e.RowIndex);
            if (listMode)
            {
                if (row != null && Picked != null) Picked(row);
                return;
            }
            var g = row as UltraGridGroupByRow;
            if (g != null) { g.expanded = !g.expanded; owner.RequestSync(); return; }
            var col = ColAt(e.ColumnIndex);
            if (col == null) return;
            if (col.IsBool) Toggle(e.RowIndex, col);
            else if (col.style == ColumnStyle.Button && row != null && Grid != null)
            {
                owner.busy++;
                try { Grid.FireClickCellButton(row.Cells.Get(col)); }
                finally { owner.busy--; }
            }
            else if (col.ValueList != null && e.X >= Columns[e.ColumnIndex].Width - 18) OpenList(e.RowIndex, e.ColumnIndex);
        }

        /// <summary>Check box click or Space: CellChange with the pending text, then the value is committed.</summary>
        void Toggle(int r, UltraGridColumn col)
        {
            var row = RowAt(r);
            bool isTemplate = row == null && template && r == Items.Count;
            if ((row == null && !isTemplate) || !owner.CanEdit(row, col, row == null ? null : row.Cells.Get(col)) || Grid == null) return;
            owner.busy++;
            UltraGridCell cell = null;
            try
            {
                if (row == null) row = added = Grid.AddFromTemplate();
                cell = row.Cells.Get(col);
                bool nv = !ValueConv.IsTrue(cell.Value);
                cell.pending = nv.ToString();
                Grid.FireCellChange(cell);
                // A value the handler set during CellChange stands.
                if (cell.pending != null) { cell.pending = null; owner.SetCellValue(cell, nv); }
            }
            catch (Exception ex) { ShowError(ex); }
            finally
            {
                if (cell != null) cell.pending = null;
                owner.busy--;
            }
            Invalidate();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            var cc = CurrentCell;
            var col = cc == null ? null : ColAt(cc.ColumnIndex);
            if (!listMode && col != null && !IsCurrentCellInEditMode)
            {
                if (e.KeyCode == Keys.Space && col.IsBool) { spaceDown = true; e.Handled = true; return; }
                if (col.ValueList != null && (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down))) { OpenList(cc.RowIndex, cc.ColumnIndex); e.Handled = true; return; }
            }
            base.OnKeyDown(e);
        }

        bool spaceDown;

        /// <summary>Space ticks on its release, as a check box does, so a message the tick opens keeps its key.</summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            var cc = CurrentCell;
            var col = cc == null ? null : ColAt(cc.ColumnIndex);
            bool down = spaceDown;
            if (e.KeyCode == Keys.Space) spaceDown = false;
            if (e.KeyCode == Keys.Space && down && col != null && col.IsBool && !IsCurrentCellInEditMode) { Toggle(cc.RowIndex, col); e.Handled = true; return; }
            base.OnKeyUp(e);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (listMode && keyData == Keys.Enter && CurrentCell != null && Picked != null)
            {
                var r = RowAt(CurrentCell.RowIndex);
                if (r != null) { Picked(r); return true; }
            }
            if (listMode && keyData == Keys.Escape && Parent is ToolStripDropDown) { ((ToolStripDropDown)Parent).Close(); return true; }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>Opens a cell's list: BeforeCellListDropDown, then a pick list; a pick fires RowSelected (drop-down),
        /// commits the value and fires AfterCellListCloseUp.</summary>
        void OpenList(int r, int c)
        {
            var row = RowAt(r);
            var col = ColAt(c);
            bool isTemplate = row == null && template && r == Items.Count;
            if ((row == null && !isTemplate) || col == null || Grid == null || !owner.CanEdit(row, col, row == null ? null : row.Cells.Get(col))) return;
            if (IsCurrentCellInEditMode) EndEdit();
            row = RowAt(r);
            // On the bottom row the line is made only when a value is picked.
            var cell = row == null ? null : row.Cells.Get(col);
            if (cell != null)
            {
                var ce = new CancelableCellEventArgs(cell);
                owner.busy++;
                try { Grid.FireBeforeCellListDropDown(ce); }
                finally { owner.busy--; }
                if (ce.Cancel) return;
            }
            ClosePopup();
            var popup = new ListPopup { Padding = Padding.Empty, AutoClose = true, Font = Font };
            Control list;
            var rect = GetCellDisplayRectangle(c, r, false);
            // However the list closes, the grid takes the keyboard back from it.
            popup.Closed += delegate { Focus(); };
            // The pick runs after the list's own mouse or key handling, which must not find the list closed and disposed.
            Action<object, UltraGridRow> pick = (value, ddRow) => BeginInvoke((Action)(() =>
            {
                popup.Dismiss();
                owner.busy++;
                try
                {
                    if (cell == null) cell = (added = Grid.AddFromTemplate()).Cells.Get(col);
                    var dd = col.ValueList as UltraDropDown;
                    if (dd != null && ddRow != null) dd.FireRowSelected(ddRow);
                    owner.SetCellValue(cell, value);
                    Grid.FireAfterCellListCloseUp(cell);
                }
                catch (Exception ex) { ShowError(ex); }
                finally { owner.busy--; }
                Invalidate();
            }));
            var vl = col.ValueList as ValueList;
            var ddl = col.ValueList as UltraDropDown;
            if (vl != null)
            {
                var items = vl.ValueListItems.list;
                var lb = new ListBox { IntegralHeight = false, BorderStyle = BorderStyle.FixedSingle, Font = Font };
                foreach (var it in items) lb.Items.Add(it.DisplayText);
                lb.Size = new Size(Math.Max(rect.Width, 120), Math.Min(240, items.Count * lb.ItemHeight + 6));
                lb.SelectedIndex = items.FindIndex(it => string.Equals(it.DisplayText, cell == null ? "" : cell.Text, StringComparison.OrdinalIgnoreCase));
                lb.MouseClick += delegate { if (lb.SelectedIndex >= 0) pick(items[lb.SelectedIndex].DataValue, null); };
                popup.ListKey = k =>
                {
                    if (k != Keys.Enter) lb.SelectedIndex = Math.Max(0, Math.Min(lb.Items.Count - 1, lb.SelectedIndex + (k == Keys.Down ? 1 : -1)));
                    else if (lb.SelectedIndex >= 0) pick(items[lb.SelectedIndex].DataValue, null);
                };
                list = lb;
            }
            else if (ddl != null)
            {
                ddl.EnsureRows(false);
                var lv = new BandView(ddl, true);
                var ddRows = ddl.rows.Where(x => !x.hidden).ToList();
                var b0 = ddl.layout.bands.list.Count > 0 ? ddl.layout.bands.list[0] : null;
                lv.Load(b0, ddRows, false, true);
                int w = lv.Columns.Cast<DataGridViewColumn>().Sum(x => x.Width) + SystemInformation.VerticalScrollBarWidth + 4;
                lv.Size = new Size(Math.Max(rect.Width, Math.Min(w, 640)), Math.Min(260, ddRows.Count * lv.RowTemplate.Height + lv.ColumnHeadersHeight + 6));
                var vc = ddl.Member(ddl.ValueMember);
                lv.Picked = x => pick(vc == null ? null : x.GetValue(vc), x);
                popup.ListKey = k => { if (k == Keys.Enter) lv.ProcessDialogKey(k); else lv.ProcessDataGridViewKey(new KeyEventArgs(k)); };
                int at = vc == null ? -1 : ddRows.FindIndex(x => cell != null && Equals(x.GetValue(vc), cell.Value));
                if (at >= 0 && lv.ColumnCount > 0) try { lv.CurrentCell = lv.Rows[at].Cells[0]; } catch (InvalidOperationException) { }
                list = lv;
            }
            else return;
            var host = new ToolStripControlHost(list) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = list.Size };
            popup.Items.Add(host);
            openPopup = popup;
            popup.Show(this, new Point(rect.Left, rect.Bottom));
            list.Focus();
        }

        /// <summary>Mono's grid shows the columns from the one holding the scroll bar's value, and the bar ends up to a
        /// column short: at its end, the columns shown start from the first one from which the rest fit.</summary>
        void ScrolledToEnd(object sender, ScrollEventArgs e)
        {
            var bar = HorizontalScrollBar;
            if (e.NewValue < bar.Maximum - bar.LargeChange + 1) return;
            int room = ClientSize.Width - RowHeadersWidth - (VerticalScrollBar.Visible ? VerticalScrollBar.Width : 0), first = ColumnCount;
            while (first > 0 && room >= Columns[first - 1].Width) room -= Columns[--first].Width;
            var field = typeof(DataGridView).GetField("first_col_index", BindingFlags.NonPublic | BindingFlags.Instance);
            if (field != null) field.SetValue(this, first);
            Invalidate();
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (loading || listMode) return;
            var cc = CurrentCell;
            owner.SetActive(cc == null ? null : RowAt(cc.RowIndex), this);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // After a dialog the form may still name this view its active control without its having the focus.
            if (!Focused) Focus();
            if (listMode) return;
            var h = HitTest(e.X, e.Y);
            if (h.RowIndex >= 0 && (h.Type == DataGridViewHitTestType.Cell || h.Type == DataGridViewHitTestType.RowHeader))
                owner.SetActive(RowAt(h.RowIndex), this);
            owner.ForwardMouseDown(this, e);
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            var col = ColAt(e.ColumnIndex);
            if (col != null && Columns[e.ColumnIndex].SortMode == DataGridViewColumnSortMode.Programmatic)
            {
                owner.SortBy(col);
                owner.columnsDirty = true;
            }
        }

        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            var row = RowAt(e.RowIndex);
            if (row is UltraGridGroupByRow)
            {
                e.CellStyle.Font = bold ?? (bold = new Font(Font, FontStyle.Bold));
                e.CellStyle.BackColor = SystemColors.Control;
                return;
            }
            var col = ColAt(e.ColumnIndex);
            if (row != null && col != null && !listMode && row.Cells.Get(col).Activation == Activation.Disabled) e.CellStyle.ForeColor = SystemColors.GrayText;
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            if (listMode || e.RowIndex < 0 || e.Handled) return;
            var col = ColAt(e.ColumnIndex);
            var row = RowAt(e.RowIndex);
            bool isTemplate = row == null && template && e.RowIndex == Items.Count;
            if (col == null || col.ValueList == null || (row == null && !isTemplate) || !owner.CanEdit(row, col, row == null ? null : row.Cells.Get(col))) return;
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
            var b = e.CellBounds;
            ControlPaint.DrawComboButton(e.Graphics, new Rectangle(b.Right - 17, b.Top + 1, 16, Math.Max(4, b.Height - 3)), ButtonState.Flat);
            e.Handled = true;
        }

        void ClosePopup()
        {
            var p = openPopup;
            openPopup = null;
            if (p != null && !p.IsDisposed) { p.Dismiss(); p.Dispose(); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) ClosePopup();
            if (disposing && bold != null) bold.Dispose();
            base.Dispose(disposing);
        }
    }
}
