// Stand-in written for this project (not DevExpress code) for the DevExpress XtraEditors, XtraTab and Utils
// types that src/ uses: XtraForm, SimpleButton, LabelControl, GroupControl, TextEdit, MemoEdit, DateEdit,
// LookUpEdit, ComboBoxEdit, CheckEdit, their repository items, DXValidationProvider, XtraTabControl/XtraTabPage,
// FormatInfo and KeyShortcut. Built on plain System.Windows.Forms; only the members the code uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils
{
    public enum FormatType { Numeric, DateTime }

    public class FormatInfo
    {
        public string FormatString { get; set; }
        /// <summary>
        /// FormatType is stored but never read: Format applies FormatString to any formattable
        /// value, while in DevExpress FormatType decides whether the string is read as a numeric or
        /// a date format.
        /// </summary>
        public FormatType FormatType { get; set; }

        internal string Format(object v)
        {
            var ci = CultureInfo.CurrentCulture;
            if (ci.NumberFormat.CurrencySymbol == "\u00A4")       // a culture without a currency (invariant): "c" shows a plain number
            {
                ci = (CultureInfo)ci.Clone();
                ci.NumberFormat.CurrencySymbol = "";
                ci.NumberFormat.CurrencyNegativePattern = 1;
            }
            if (!string.IsNullOrEmpty(FormatString) && v is IFormattable f)
                try { return f.ToString(FormatString, ci); } catch (FormatException) { }
            return Convert.ToString(v);
        }
    }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        internal Keys Key { get; }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { Numeric }

    public class MaskProperties
    {
        public string EditMask { get; set; }
        /// <summary>
        /// MaskType is stored but never read; this stub treats an editor as numeric when EditMask
        /// is n, c or f with optional digits, whereas DevExpress goes by MaskType.
        /// </summary>
        public MaskType MaskType { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }
    public enum StyleIndeterminate { Unchecked }
    public enum TextEditStyles { Standard }

    public class EditorButton
    {
        public EditorButton() { }
        /// <summary>
        /// The kind is dropped here and no EditorButton is ever drawn; in DevExpress the kind sets
        /// the button's Kind, such as the combo arrow.
        /// </summary>
        public EditorButton(ButtonPredefines kind) { }
    }

    public class EditorButtonCollection
    {
        readonly List<EditorButton> items = new List<EditorButton>();
        public void AddRange(EditorButton[] b) { items.AddRange(b); }
    }

    public class ComboBoxItemCollection
    {
        internal readonly List<object> Items = new List<object>();
        public void AddRange(object[] items) { Items.AddRange(items); }
    }

    public class LookUpColumnInfo
    {
        internal readonly string FieldName, Caption;
        internal readonly int Width;
        public LookUpColumnInfo(string fieldName, string caption, int width) { FieldName = fieldName; Caption = caption; Width = width; }
    }

    public class LookUpColumnInfoCollection
    {
        internal readonly List<LookUpColumnInfo> Items = new List<LookUpColumnInfo>();
        public int Add(LookUpColumnInfo c) { Items.Add(c); return Items.Count - 1; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        /// <summary>
        /// Stored but never read in this stub; in DevExpress AutoHeight makes the editor fit its
        /// height to its font.
        /// </summary>
        public bool AutoHeight { get; set; } = true;
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public string Name { get; set; }

        internal event EventHandler Changed;
        internal void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { OnChanged(); }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        int maxLength;
        public MaskProperties Mask { get; } = new MaskProperties();
        public int MaxLength { get { return maxLength; } set { maxLength = value; OnChanged(); } }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get; set; }
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        RepositoryItemDateEdit time;
        /// <summary>
        /// A separate settings object that no editor in this stub reads, so time settings made
        /// through it change nothing; in DevExpress they set up the time editor in the Vista-style
        /// drop-down calendar.
        /// </summary>
        public RepositoryItemDateEdit VistaTimeProperties { get { return time ?? (time = new RepositoryItemDateEdit()); } }
    }

    /// <summary>Code -> text look-up over a DataTable; also builds the pick list shown in the popup.</summary>
    public class RepositoryItemLookUpEditBase : RepositoryItemButtonEdit
    {
        object source; string display, value, nullText = "";
        public object DataSource { get { return source; } set { source = value; OnChanged(); } }
        public string DisplayMember { get { return display; } set { display = value; OnChanged(); } }
        public string ValueMember { get { return value; } set { this.value = value; OnChanged(); } }
        public string NullText { get { return nullText; } set { nullText = value; OnChanged(); } }

        internal DataView Data
        {
            get
            {
                var ds = source as DataSet;
                return source as DataView ?? (source as DataTable)?.DefaultView ?? (ds != null && ds.Tables.Count > 0 ? ds.Tables[0].DefaultView : null);
            }
        }

        internal static object Field(DataRowView r, string field)
        {
            return r != null && !string.IsNullOrEmpty(field) && r.Row.Table.Columns.Contains(field) ? r[field] : null;
        }

        internal string TextOf(DataRowView r) { return Convert.ToString(Field(r, string.IsNullOrEmpty(display) ? value : display)); }

        internal DataRowView Find(object v)
        {
            var dv = Data;
            if (dv == null || v == null || v is DBNull) return null;
            string s = v.ToString().Trim();
            foreach (DataRowView r in dv)
                if (string.Equals(Convert.ToString(Field(r, value)).Trim(), s, StringComparison.OrdinalIgnoreCase)) return r;
            return null;
        }

        /// <summary>Display text for a code: DisplayMember of the matching row, NullText when there is none.</summary>
        internal string GetText(object v) { var r = Find(v); return r != null ? TextOf(r) : nullText ?? ""; }

        /// <summary>Row for typed text: same display text, same code, or first display text starting with it.</summary>
        internal DataRowView Match(string typed)
        {
            var dv = Data;
            string s = typed.Trim();
            if (dv == null || s == "") return null;
            DataRowView prefix = null;
            foreach (DataRowView r in dv)
            {
                string t = TextOf(r).Trim();
                if (string.Equals(t, s, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Convert.ToString(Field(r, value)).Trim(), s, StringComparison.OrdinalIgnoreCase)) return r;
                if (prefix == null && t.StartsWith(s, StringComparison.OrdinalIgnoreCase)) prefix = r;
            }
            return prefix;
        }

        /// <summary>The popup list: one line per row, the popup columns (or the display member) as columns.</summary>
        internal ListView CreateList(int width, object current, Action<DataRowView> pick)
        {
            var lv = new ListView { View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, Size = new Size(width, 200) };
            var fields = new List<string>();
            var lk = this as RepositoryItemLookUpEdit;
            if (lk != null && lk.Columns.Items.Count > 0)
            {
                int total = 0;
                foreach (var c in lk.Columns.Items) total += Math.Max(1, c.Width);
                foreach (var c in lk.Columns.Items) { lv.Columns.Add(c.Caption, Math.Max(30, (width - 24) * Math.Max(1, c.Width) / total)); fields.Add(c.FieldName); }
            }
            else
            {
                string f = string.IsNullOrEmpty(display) ? value : display;
                lv.Columns.Add(f ?? "", width - 24);
                fields.Add(f);
            }
            var dv = Data;
            var now = Find(current);
            if (dv != null)
                foreach (DataRowView r in dv)
                {
                    var it = new ListViewItem(Convert.ToString(Field(r, fields[0]))) { Tag = r };
                    for (int i = 1; i < fields.Count; i++) it.SubItems.Add(Convert.ToString(Field(r, fields[i])));
                    lv.Items.Add(it);
                    if (now != null && r.Row == now.Row) { it.Selected = it.Focused = true; }
                }
            Action go = () => { if (lv.SelectedItems.Count > 0) pick((DataRowView)lv.SelectedItems[0].Tag); };
            lv.MouseClick += (s, e) => go();
            lv.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter || (lk?.CloseUpKey != null && e.KeyCode == lk.CloseUpKey.Key)) { e.Handled = true; go(); }
            };
            if (lv.SelectedItems.Count > 0) lv.SelectedItems[0].EnsureVisible();
            return lv;
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        public KeyShortcut CloseUpKey { get; set; }
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public int PopupWidth { get; set; }
        /// <summary>
        /// Stored but never read: Enter always commits typed text in this stub, while in DevExpress
        /// this flag makes the Enter key validate the editor.
        /// </summary>
        public bool ValidateOnEnterKey { get; set; }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption;
        public string Caption { get { return caption; } set { caption = value; OnChanged(); } }
        /// <summary>
        /// Stored but never read in this stub; DevExpress uses it to draw a null value.
        /// </summary>
        public StyleIndeterminate NullStyle { get; set; }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
    }

    public class RepositoryItemCollection
    {
        readonly List<RepositoryItem> items = new List<RepositoryItem>();
        public void AddRange(RepositoryItem[] items) { this.items.AddRange(items); }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>Shows a control in a drop-down under an owner control (editor popups, grid look-up cells).</summary>
    internal static class PopupHost
    {
        internal static ToolStripDropDown Show(Control owner, Point at, Control content)
        {
            var dd = new ToolStripDropDown { Padding = Padding.Empty };
            dd.Items.Add(new ToolStripControlHost(content) { AutoSize = false, Size = content.Size, Margin = Padding.Empty, Padding = Padding.Empty });
            dd.Show(owner, at);
            content.Focus();
            return dd;
        }
    }

    public class XtraForm : Form { }

    public class SimpleButton : Button
    {
        public SimpleButton() { TextImageRelation = TextImageRelation.ImageBeforeText; }   // Image (may be null) beside the text

        /// <summary>The images are blank placeholders, so an image-only button is captioned from its name
        /// (MoveRightButton: "Move Right"), the text over the image and in a font small enough to fit.</summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (Text != "") return;
            Text = Regex.Replace(Regex.Replace(Name, "Button$", ""), "(?<=[a-z])(?=[A-Z])", " ");
            TextImageRelation = TextImageRelation.Overlay;
            while (Font.Size > 6 && TextRenderer.MeasureText(Text, Font, new Size(Width - 10, 0), TextFormatFlags.WordBreak).Height > Height - 6)
                Font = new Font(Font.FontFamily, Font.Size - 0.5f);
        }
    }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>Base of the editors: a container around one inner control that gets the focus.</summary>
    public class BaseEdit : Control
    {
        object editValue;
        internal Control Inner;

        public BaseEdit() { SetStyle(ControlStyles.Selectable, false); }

        public virtual object EditValue
        {
            get { return editValue; }
            set { if (Equals(editValue, value)) return; editValue = value; OnEditValueChanged(); }
        }

        public bool EnterMoveNextControl { get; set; }
        public event EventHandler EditValueChanged;

        internal void OnEditValueChanged() { EditValueChanged?.Invoke(this, EventArgs.Empty); }

        /// <summary>Enter key with EnterMoveNextControl: focus the next control in tab order.</summary>
        internal void MoveNext(KeyEventArgs e)
        {
            Control root = (Control)FindForm() ?? Parent;
            if (root != null) root.SelectNextControl(Inner ?? this, true, true, true, true);
            e.Handled = e.SuppressKeyPress = true;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (Inner != null && Inner.CanFocus) Inner.Focus();
        }
    }

    /// <summary>A text box. EditValue is the value set (or the typed text); Text is what the box shows.</summary>
    public class TextEdit : BaseEdit
    {
        internal readonly TextBox Box = new TextBox();
        readonly RepositoryItemTextEdit props;
        object value;
        bool busy, typed;
        ToolStripDropDown drop;
        static readonly Regex NumberMask = new Regex(@"^[nNcCfF]\d*$");

        public TextEdit() : this(new RepositoryItemTextEdit(), false) { }

        internal TextEdit(RepositoryItemTextEdit properties, bool dropButton)
        {
            props = properties;
            Inner = Box;
            Box.Dock = DockStyle.Fill;
            Controls.Add(Box);
            if (dropButton)
            {
                var b = new Button { Dock = DockStyle.Right, Width = 18, Text = "\u25BE", TabStop = false, FlatStyle = FlatStyle.Flat };
                b.Click += (s, e) => ToggleDrop();
                Controls.Add(b);
                Box.BringToFront();
            }
            Box.TextChanged += (s, e) =>
            {
                if (!busy)
                {
                    if (Immediate) { value = Box.Text; OnEditValueChanged(); }
                    else typed = true;
                }
                OnTextChanged(e);
            };
            Box.KeyDown += (s, e) => OnBoxKey(e);
            Box.KeyPress += (s, e) =>
            {
                // Any mix of digits, '.', ',' and '-' gets through, so text such as 1-2.3.4 can be
                // typed; a DevExpress numeric mask lets in only text that fits the mask.
                if (Numeric && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && ".,-".IndexOf(e.KeyChar) < 0) e.Handled = true;
            };
            Box.Leave += (s, e) => { Commit(); Reformat(); };
            props.Changed += (s, e) => ApplyProperties();
            Size = new Size(100, 20);
            ApplyProperties();
        }

        public RepositoryItemTextEdit Properties { get { return props; } }

        public override object EditValue { get { return value; } set { SetValue(Normalize(value)); } }

        public override string Text
        {
            get { return Box.Text; }
            set { Box.Text = value ?? ""; if (props != null) Commit(); }
        }

        // What the derived editors change.
        internal virtual bool Immediate { get { return true; } }
        internal virtual Keys DropKey { get { return Keys.None; } }
        internal virtual object Normalize(object v) { return v; }
        internal virtual object Parse(string text, out bool ok) { ok = true; return text; }
        internal virtual Control CreateDrop() { return null; }
        internal virtual string Display(object v)
        {
            if (Numeric && v is IFormattable f && !(v is string))
                try { return f.ToString(props.Mask.EditMask, CultureInfo.CurrentCulture); } catch (FormatException) { }
            return Convert.ToString(v);
        }

        bool Numeric { get { return props != null && props.Mask.EditMask != null && NumberMask.IsMatch(props.Mask.EditMask) && !(this is DateEdit); } }

        void ApplyProperties()
        {
            // A MaxLength of 0 becomes 32767, the TextBox default, whereas in DevExpress 0 means
            // no limit.
            Box.MaxLength = props.MaxLength > 0 ? props.MaxLength : 32767;
            ShowValue();
        }

        void ShowValue()
        {
            busy = true;
            try { Box.Text = Display(value); } finally { busy = false; }
            typed = false;
        }

        internal void SetValue(object v)
        {
            bool changed = !Equals(value, v);
            value = v;
            ShowValue();
            if (changed) OnEditValueChanged();
        }

        /// <summary>Turns typed text into the value (look-up and date editors); bad text goes back to the value's text.</summary>
        internal void Commit()
        {
            if (!typed) return;
            typed = false;
            bool ok;
            object v = Parse(Box.Text, out ok);
            if (ok) SetValue(v); else ShowValue();
        }

        void Reformat()
        {
            double d;
            if (Numeric && double.TryParse(Box.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out d))
                Box.Text = d.ToString(props.Mask.EditMask, CultureInfo.CurrentCulture);
        }

        void OnBoxKey(KeyEventArgs e)
        {
            bool dropKey = e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down) || (DropKey != Keys.None && e.KeyCode == DropKey);
            if (dropKey && (drop != null || this is LookUpEdit || this is DateEdit || this is ComboBoxEdit))
            {
                ToggleDrop();
                e.Handled = e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Enter)
            {
                Commit();
                if (EnterMoveNextControl && (!Box.Multiline || e.Control)) MoveNext(e);
            }
        }

        internal void ToggleDrop()
        {
            if (drop != null && drop.Visible) { drop.Close(); return; }
            Commit();
            var c = CreateDrop();
            if (c == null) return;
            drop?.Dispose();
            drop = PopupHost.Show(this, new Point(0, Height), c);
        }

        internal void Picked(object v)
        {
            drop?.Close();
            SetValue(v);
            if (Box.CanFocus) Box.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) drop?.Dispose();
            base.Dispose(disposing);
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Box.Multiline = true;
            Box.AcceptsReturn = true;
            Box.ScrollBars = ScrollBars.Vertical;
            Size = new Size(100, 96);
        }
    }

    /// <summary>Date box with a calendar drop-down. EditValue is a DateTime or null.</summary>
    public class DateEdit : TextEdit
    {
        public DateEdit() : base(new RepositoryItemDateEdit(), true) { }

        public new RepositoryItemDateEdit Properties { get { return (RepositoryItemDateEdit)base.Properties; } }

        public System.DateTime DateTime
        {
            get { return EditValue is System.DateTime ? (System.DateTime)EditValue : System.DateTime.MinValue; }
            set { EditValue = value; }
        }

        string Format
        {
            get
            {
                var p = Properties;
                return !string.IsNullOrEmpty(p.DisplayFormat.FormatString) ? p.DisplayFormat.FormatString
                    : !string.IsNullOrEmpty(p.Mask.EditMask) ? p.Mask.EditMask : "d";
            }
        }

        internal override bool Immediate { get { return false; } }

        internal override string Display(object v)
        {
            if (!(v is System.DateTime)) return "";
            try { return ((System.DateTime)v).ToString(Format, CultureInfo.CurrentCulture); }
            catch (FormatException) { return v.ToString(); }
        }

        internal override object Normalize(object v)
        {
            if (v == null || v is DBNull || v is System.DateTime) return v is DBNull ? null : v;
            bool ok;
            object d = Parse(Convert.ToString(v), out ok);
            return ok ? d : null;
        }

        internal override object Parse(string text, out bool ok)
        {
            ok = true;
            if (string.IsNullOrWhiteSpace(text)) return null;
            System.DateTime d;
            ok = System.DateTime.TryParseExact(text.Trim(), new[] { Format, "d", "dd/MM/yyyy" }, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out d)
                 || System.DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out d);
            return ok ? (object)d : null;
        }

        internal override Control CreateDrop()
        {
            var cal = new MonthCalendar { MaxSelectionCount = 1 };
            if (EditValue is System.DateTime) cal.SetDate((System.DateTime)EditValue);
            cal.DateSelected += (s, e) => Picked(e.Start);
            cal.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Picked(cal.SelectionStart); };
            return cal;
        }
    }

    /// <summary>Look-up box: EditValue is the ValueMember code, Text the DisplayMember text of that row.</summary>
    public class LookUpEdit : TextEdit
    {
        public LookUpEdit() : base(new RepositoryItemLookUpEdit(), true) { }

        public new RepositoryItemLookUpEdit Properties { get { return (RepositoryItemLookUpEdit)base.Properties; } }

        internal override bool Immediate { get { return false; } }
        internal override Keys DropKey { get { return Properties.CloseUpKey != null ? Properties.CloseUpKey.Key : Keys.None; } }
        internal override string Display(object v) { return Properties.GetText(v); }

        internal override object Parse(string text, out bool ok)
        {
            ok = true;
            if (text.Trim() == "") return "";
            var r = Properties.Match(text);
            ok = r != null;
            return RepositoryItemLookUpEditBase.Field(r, Properties.ValueMember);
        }

        internal override Control CreateDrop()
        {
            return Properties.CreateList(Math.Max(Width, Properties.PopupWidth), EditValue,
                r => Picked(RepositoryItemLookUpEditBase.Field(r, Properties.ValueMember)));
        }
    }

    /// <summary>Text box with a list of items to pick from; Text and EditValue are the chosen item.</summary>
    public class ComboBoxEdit : TextEdit
    {
        public ComboBoxEdit() : base(new RepositoryItemComboBox(), true) { }

        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }

        internal override Control CreateDrop()
        {
            var items = Properties.Items.Items;
            var lb = new ListBox { IntegralHeight = false };
            lb.Items.AddRange(items.ToArray());
            lb.Size = new Size(Math.Max(Width, 60), Math.Min(200, 4 + lb.ItemHeight * Math.Max(1, items.Count)));
            if (EditValue != null && items.Contains(EditValue)) lb.SelectedItem = EditValue;
            Action go = () => { if (lb.SelectedItem != null) Picked(lb.SelectedItem); };
            lb.MouseClick += (s, e) => go();
            lb.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) go(); };
            return lb;
        }
    }

    public class CheckEdit : BaseEdit
    {
        readonly CheckBox box = new CheckBox { Dock = DockStyle.Fill };

        public CheckEdit()
        {
            Inner = box;
            Controls.Add(box);
            Properties.Changed += (s, e) => box.Text = Properties.Caption;
            box.CheckedChanged += (s, e) => { OnEditValueChanged(); CheckedChanged?.Invoke(this, EventArgs.Empty); };
            box.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter && EnterMoveNextControl) MoveNext(e); };
            Size = new Size(75, 19);
        }

        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();
        public bool Checked { get { return box.Checked; } set { box.Checked = value; } }
        /// <summary>
        /// Any value other than true, null included, unchecks the box, so there is no third state
        /// as in DevExpress.
        /// </summary>
        public override object EditValue { get { return box.Checked; } set { box.Checked = value is bool && (bool)value; } }
        public event EventHandler CheckedChanged;
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ConditionOperator { IsNotBlank }

    public class ValidationRuleBase
    {
        public string ErrorText { get; set; }
        internal virtual bool Validate(Control c) { return true; }
    }

    public class ConditionValidationRule : ValidationRuleBase
    {
        public ConditionOperator ConditionOperator { get; set; }

        internal override bool Validate(Control c)
        {
            object v = c is BaseEdit ? ((BaseEdit)c).EditValue : c.Text;
            return v != null && !(v is DBNull) && Convert.ToString(v).Trim() != "";
        }
    }

    /// <summary>Keeps one rule per editor; Validate checks them all and marks the failing editors.</summary>
    public class DXValidationProvider : Component, ISupportInitialize
    {
        readonly Dictionary<Control, ValidationRuleBase> rules = new Dictionary<Control, ValidationRuleBase>();
        ErrorProvider errors;

        public DXValidationProvider(IContainer container) { container?.Add(this); }

        public void SetValidationRule(Control editor, ValidationRuleBase rule)
        {
            if (rule == null) rules.Remove(editor); else rules[editor] = rule;
        }

        public bool Validate()
        {
            if (errors == null) errors = new ErrorProvider();
            bool all = true;
            foreach (var kv in rules)
            {
                if (kv.Key.IsDisposed) continue;
                bool ok = kv.Value.Validate(kv.Key);
                errors.SetError(kv.Key, ok ? "" : kv.Value.ErrorText ?? "");
                all &= ok;
            }
            return all;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { rules.Clear(); errors?.Clear(); errors?.Dispose(); errors = null; }   // a disposed provider keeps no rule and no mark
            base.Dispose(disposing);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage { }

    public class XtraTabPageCollection
    {
        readonly XtraTabControl owner;
        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }
        public void AddRange(XtraTabPage[] p) { owner.Add(p); }
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        XtraTabPage pending;

        public XtraTabControl() { TabPages = new XtraTabPageCollection(this); }

        public new XtraTabPageCollection TabPages { get; }

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { if (value != null && base.TabPages.Contains(value)) SelectedTab = value; else pending = value; }
        }

        internal void Add(XtraTabPage[] pages)
        {
            base.TabPages.AddRange(pages);
            if (pending != null && base.TabPages.Contains(pending)) { SelectedTab = pending; pending = null; }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
