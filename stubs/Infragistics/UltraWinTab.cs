// Stand-in written for this project (not vendor code) for Infragistics.Win.UltraWinTabControl (UltraTabControlBase,
// UltraTabControl, UltraTabsCollection, UltraTab, UltraTabPageControl, UltraTabSharedControlsPage,
// SelectedTabChangedEventArgs/-Handler, UltraTabControlStyle) and Infragistics.Win.UltraWinTabs.TabOrientation.
// A Control that paints a row of tab headers (none in the Wizard style) and shows the selected tab's page below them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabs;

namespace Infragistics.Win.UltraWinTabs
{
    /// <summary>
    /// Only TopRight exists in this stub; the Infragistics enum also offers other placements, such
    /// as TopLeft and BottomLeft.
    /// </summary>
    public enum TabOrientation { TopRight }
}

namespace Infragistics.Win.UltraWinTabControl
{
    public enum UltraTabControlStyle { VisualStudio, Excel, VisualStudio2005, WindowsXPCommandButtons, FlatThin, Wizard, PropertyPageFlat }

    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    /// <summary>
    /// Carries only the newly selected tab, whereas the Infragistics event arguments also give the
    /// previously selected one through PreviousSelectedTab.
    /// </summary>
    public class SelectedTabChangedEventArgs : EventArgs
    {
        readonly UltraTab tab;
        internal SelectedTabChangedEventArgs(UltraTab tab) { this.tab = tab; }
        public UltraTab Tab { get { return tab; } }
    }

    public class UltraTabControlBase : Control, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UltraTabControl : UltraTabControlBase
    {
        int HeaderHeight { get { return Style == UltraTabControlStyle.Wizard ? 0 : 22; } }
        readonly UltraTabsCollection tabs;
        UltraTab selected;
        UltraTabPageControl shownPage;
        UltraTabSharedControlsPage shared;
        List<Control> sharedControls;

        public UltraTabControl()
        {
            tabs = new UltraTabsCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public UltraTabsCollection Tabs { get { return tabs; } }
        public Appearance SelectedTabAppearance { get; set; }
        public UltraTabControlStyle Style { get; set; }
        public TabOrientation TabOrientation { get { return orientation.GetValueOrDefault(); } set { orientation = value; Invalidate(); } }
        TabOrientation? orientation;

        public UltraTabSharedControlsPage SharedControlsPage
        {
            get { return shared; }
            set { shared = value; if (shared != null) shared.Visible = false; }
        }

        /// <summary>Selects a tab (from code or a click); SelectedTabChanged fires when the selection changes.</summary>
        public UltraTab SelectedTab
        {
            get { return selected; }
            set { Select(value, true); }
        }

        public event SelectedTabChangedEventHandler SelectedTabChanged;

        internal void Select(UltraTab tab, bool fire)
        {
            if (tab == selected || (tab != null && tab.owner != this)) return;
            selected = tab;
            ShowPage();
            Invalidate();
            var h = SelectedTabChanged;
            if (fire && h != null && tab != null) h(this, new SelectedTabChangedEventArgs(tab));
        }

        internal void TabsChanged()
        {
            if (selected == null || !selected.visible)
            {
                var next = tabs.list.FirstOrDefault(t => t.visible);
                if (next != selected) Select(next, selected != null);
            }
            ShowPage();
            Invalidate();
        }

        Rectangle PageBounds { get { return new Rectangle(1, HeaderHeight + 1, Math.Max(0, Width - 2), Math.Max(0, Height - HeaderHeight - 2)); } }

        internal void ShowPage()
        {
            var page = selected == null ? null : selected.page;
            bool moved = page != shownPage;
            shownPage = page;
            foreach (var t in tabs.list)
                if (t.page != null && t.page != page) t.page.Visible = false;
            if (page == null) return;
            if (page.Parent != this) Controls.Add(page);
            page.Bounds = PageBounds;
            page.Visible = true;
            page.BringToFront();
            if (shared != null && moved)
            {
                if (sharedControls == null) sharedControls = shared.Controls.Cast<Control>().ToList();
                foreach (var c in sharedControls) page.Controls.Add(c);
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (shownPage != null) shownPage.Bounds = PageBounds;
            foreach (var t in tabs.list)
                if (t.page != null && t.page != shownPage && t.page.Visible) t.page.Visible = false;
        }

        List<KeyValuePair<UltraTab, Rectangle>> HeaderRects()
        {
            var list = new List<KeyValuePair<UltraTab, Rectangle>>();
            int x = 2;
            foreach (var t in tabs.list.Where(t => t.visible && Style != UltraTabControlStyle.Wizard))
            {
                int w = TextRenderer.MeasureText(t.Text ?? "", Font).Width + 16;
                list.Add(new KeyValuePair<UltraTab, Rectangle>(t, new Rectangle(x, 2, w, HeaderHeight - 2)));
                x += w;
            }
            if (orientation == TabOrientation.TopRight)
            {
                int shift = Math.Max(0, Width - 2 - x);
                for (int i = 0; i < list.Count; i++) { var r = list[i].Value; r.Offset(shift, 0); list[i] = new KeyValuePair<UltraTab, Rectangle>(list[i].Key, r); }
            }
            return list;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.Clear(BackColor);
            ControlPaint.DrawBorder(g, new Rectangle(0, HeaderHeight, Width, Height - HeaderHeight), SystemColors.ControlDark, ButtonBorderStyle.Solid);
            foreach (var kv in HeaderRects())
            {
                var t = kv.Key;
                var r = kv.Value;
                bool sel = t == selected;
                var a = sel && SelectedTabAppearance != null ? SelectedTabAppearance : t.Appearance;
                if (sel) r = new Rectangle(r.X, r.Y - 2, r.Width, r.Height + 3);
                Color back = a != null && a.backColor.HasValue ? a.backColor.Value : sel ? SystemColors.Window : SystemColors.Control;
                Color fore = a != null && a.foreColor.HasValue ? a.foreColor.Value : ForeColor;
                using (var b = new SolidBrush(back)) g.FillRectangle(b, r);
                ControlPaint.DrawBorder(g, r, SystemColors.ControlDark, ButtonBorderStyle.Solid);
                TextRenderer.DrawText(g, t.Text ?? "", Font, r, fore, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            foreach (var kv in HeaderRects())
                if (kv.Value.Contains(e.Location)) { Select(kv.Key, true); break; }
        }

        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); Invalidate(); }
    }

    public class UltraTabsCollection
    {
        readonly UltraTabControl owner;
        internal readonly List<UltraTab> list = new List<UltraTab>();
        internal UltraTabsCollection(UltraTabControl owner) { this.owner = owner; }

        public UltraTab this[int index] { get { return list[index]; } }

        public UltraTab this[string key]
        {
            get
            {
                var t = list.FirstOrDefault(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase));
                if (t == null) throw new ArgumentException("Key not found: " + key, "key");
                return t;
            }
        }

        public void AddRange(UltraTab[] tabs)
        {
            foreach (var t in tabs) { t.owner = owner; list.Add(t); }
            owner.TabsChanged();
        }
    }

    public class UltraTab
    {
        internal UltraTabControl owner;
        internal UltraTabPageControl page;
        internal bool visible = true;
        string text;

        public Appearance Appearance { get; set; }
        public string Key { get; set; }
        public bool Active { get { return owner != null && owner.SelectedTab == this; } }
        public string Text { get { return text; } set { text = value; if (owner != null) owner.Invalidate(); } }

        public UltraTabPageControl TabPage
        {
            get { return page; }
            set { page = value; if (owner != null) owner.TabsChanged(); }
        }

        /// <summary>Hides or shows the tab's header; hiding the selected tab selects the first visible one.</summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; if (owner != null) owner.TabsChanged(); }
        }
    }

    /// <summary>
    /// Empty in this stub, while the Infragistics page control also exposes the UltraTab it belongs
    /// to through its Tab property.
    /// </summary>
    public class UltraTabPageControl : Control
    {
    }

    public class UltraTabSharedControlsPage : Control
    {
    }
}
