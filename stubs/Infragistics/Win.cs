// Stand-in written for this project (not vendor code) for the Infragistics WinForms types that are not grids or tabs:
// Infragistics.Win (Appearance, UIElement, IValueList, ValueList, ValueListItemsCollection, ValueListItem and the
// enums DefaultableBoolean, HAlign, VAlign, TextTrimming, UIElementButtonStyle), Infragistics.Win.Misc.UltraButton,
// Infragistics.Win.UltraWinMaskedEdit (UltraMaskedEdit, EditAsType, MaskMode), and one marker type for each
// Infragistics namespace the code only names in `using` directives. Built on plain System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    /// <summary>
    /// HAlign and VAlign lack the Default, Left and Middle values of Infragistics, so an Appearance
    /// whose TextHAlign or TextVAlign was never set reads back Right or Top here, where
    /// Infragistics gives Default.
    /// </summary>
    public enum HAlign { Right, Center }
    public enum VAlign { Top, Bottom }
    public enum TextTrimming { EllipsisCharacter, Word }
    public enum UIElementButtonStyle
    {
        FlatBorderless = 1, Popup = 2, PopupBorderless = 3, WindowsXPButton = 4, WindowsXPCommandButton = 5,
        OfficeXPButton = 6, VisualStudio2005Button = 7, Office2007RibbonButton = 8, Office2007ScrollbarButton = 9
    }

    /// <summary>Style bag; owners listen to Changed and re-apply it.</summary>
    public class Appearance
    {
        internal Color? backColor, foreColor;
        internal HAlign? textHAlign, imageHAlign;
        internal VAlign? textVAlign, imageVAlign;
        object image;
        TextTrimming trimming;
        internal event EventHandler Changed;
        void Touch() { var h = Changed; if (h != null) h(this, EventArgs.Empty); }

        public Color BackColor { get { return backColor ?? Color.Empty; } set { backColor = value; Touch(); } }
        public Color ForeColor { get { return foreColor ?? Color.Empty; } set { foreColor = value; Touch(); } }
        public object Image { get { return image; } set { image = value; Touch(); } }
        public HAlign ImageHAlign { get { return imageHAlign.GetValueOrDefault(); } set { imageHAlign = value; Touch(); } }
        public VAlign ImageVAlign { get { return imageVAlign.GetValueOrDefault(); } set { imageVAlign = value; Touch(); } }
        public HAlign TextHAlign { get { return textHAlign.GetValueOrDefault(); } set { textHAlign = value; Touch(); } }
        public VAlign TextVAlign { get { return textVAlign.GetValueOrDefault(); } set { textVAlign = value; Touch(); } }
        public TextTrimming TextTrimming { get { return trimming; } set { trimming = value; Touch(); } }

        internal static ContentAlignment Align(HAlign? h, VAlign? v, ContentAlignment dflt)
        {
            if (h == null && v == null) return dflt;
            int col = h == HAlign.Right ? 2 : h == HAlign.Center ? 1 : 0;
            int row = v == VAlign.Top ? 0 : v == VAlign.Bottom ? 2 : 1;
            return (ContentAlignment)(1 << (row * 4 + col));
        }
    }

    /// <summary>Hit-test result: the grid row (if any) under a point.</summary>
    public class UIElement
    {
        readonly UltraWinGrid.UltraGridBase grid;
        readonly object context;
        internal UIElement(UltraWinGrid.UltraGridBase grid, object context) { this.grid = grid; this.context = context; }

        public UIElement ElementFromPoint(Point clientPoint)
        {
            return new UIElement(grid, grid == null ? null : grid.RowAtPoint(clientPoint));
        }

        public object GetContext(Type contextType)
        {
            return context != null && contextType != null && contextType.IsInstanceOfType(context) ? context : null;
        }
    }

    /// <summary>A list a grid column can use as its editor (ValueList or UltraDropDown).</summary>
    public interface IValueList { }

    public class ValueList : IValueList
    {
        readonly ValueListItemsCollection items = new ValueListItemsCollection();
        public ValueListItemsCollection ValueListItems { get { return items; } }
    }

    public class ValueListItemsCollection
    {
        internal readonly List<ValueListItem> list = new List<ValueListItem>();
        public ValueListItem Add(object dataValue, string displayText)
        {
            var item = new ValueListItem(dataValue, displayText);
            list.Add(item);
            return item;
        }
    }

    public class ValueListItem
    {
        /// <summary>
        /// DataValue and DisplayText are internal fields in this stub, whereas Infragistics exposes
        /// them as public properties of the item.
        /// </summary>
        internal readonly object DataValue;
        internal readonly string DisplayText;
        internal ValueListItem(object dataValue, string displayText) { DataValue = dataValue; DisplayText = displayText ?? ""; }
    }

    /// <summary>Input-mask helper shared by UltraMaskedEdit and grid columns (MaskInput).
    /// Placeholders: # 9 0 (digit), A a (letter or digit), ? L (letter), &amp; C (any); &gt; &lt; switch case; \x is a literal.</summary>
    internal static class MaskText
    {
        internal struct Slot { public char Ch; public bool Place; public int Case; }

        internal static List<Slot> Parse(string mask)
        {
            var slots = new List<Slot>();
            int cs = 0;
            for (int i = 0; mask != null && i < mask.Length; i++)
            {
                char c = mask[i];
                if (c == '>') { cs = 1; continue; }
                if (c == '<') { cs = -1; continue; }
                if (c == '\\' && i + 1 < mask.Length) { slots.Add(new Slot { Ch = mask[++i] }); continue; }
                slots.Add(new Slot { Ch = c, Place = "#90Aa?L&C".IndexOf(c) >= 0, Case = cs });
            }
            return slots;
        }

        internal static bool Fits(Slot s, char c)
        {
            switch (s.Ch)
            {
                case '#': case '9': case '0': return char.IsDigit(c) || (s.Ch == '#' && (c == '-' || c == '+'));
                case 'A': case 'a': return char.IsLetterOrDigit(c);
                case '?': case 'L': return char.IsLetter(c);
                default: return true;
            }
        }

        /// <summary>Text without the mask's literal characters.</summary>
        internal static string Strip(string mask, string text)
        {
            if (string.IsNullOrEmpty(mask) || string.IsNullOrEmpty(text)) return text ?? "";
            var lits = new HashSet<char>();
            foreach (var s in Parse(mask)) if (!s.Place) lits.Add(s.Ch);
            var sb = new StringBuilder();
            foreach (char c in text) if (!lits.Contains(c) && c != '_') sb.Append(c);
            return sb.ToString().Trim();
        }

        /// <summary>Raw characters laid into the mask, with literals between them.</summary>
        internal static string Apply(string mask, string raw)
        {
            if (string.IsNullOrEmpty(mask) || string.IsNullOrEmpty(raw)) return raw ?? "";
            var sb = new StringBuilder();
            var lit = new StringBuilder();
            int k = 0;
            foreach (var s in Parse(mask))
            {
                if (k >= raw.Length) break;
                if (!s.Place) { lit.Append(s.Ch); continue; }
                sb.Append(lit); lit.Length = 0;
                char c = raw[k++];
                sb.Append(s.Case > 0 ? char.ToUpper(c) : s.Case < 0 ? char.ToLower(c) : c);
            }
            if (k < raw.Length) sb.Append(raw.Substring(k));
            return sb.ToString();
        }
    }

    // Marker type: Infragistics.Win.UltraWinChart is only named in using directives.
    namespace UltraWinChart { public static class NamespaceMarker { } }
    // Marker type: Infragistics.Win.UltraWinComboEditor is only named in using directives.
    namespace UltraWinComboEditor { public static class NamespaceMarker { } }
}

namespace Infragistics.Win.Misc
{
    /// <summary>A push button that shows Appearance.Image (null tolerated) next to its text.</summary>
    public class UltraButton : Button
    {
        Appearance appearance;
        UIElementButtonStyle style;
        Size imageSize;

        public Appearance Appearance
        {
            get { return appearance; }
            set
            {
                if (appearance != null) appearance.Changed -= OnAppearanceChanged;
                appearance = value;
                if (appearance != null) appearance.Changed += OnAppearanceChanged;
                ApplyLook();
            }
        }

        /// <summary>
        /// Only FlatBorderless, Popup and PopupBorderless change the drawing here; every other
        /// style, which Infragistics draws in a look of its own, shows as a standard Windows
        /// button.
        /// </summary>
        public UIElementButtonStyle ButtonStyle
        {
            get { return style; }
            set
            {
                style = value;
                FlatStyle = value == UIElementButtonStyle.FlatBorderless || value == UIElementButtonStyle.PopupBorderless ? FlatStyle.Flat
                    : value == UIElementButtonStyle.Popup ? FlatStyle.Popup : FlatStyle.Standard;
                if (FlatStyle == FlatStyle.Flat) FlatAppearance.BorderSize = 0;
            }
        }

        public Size ImageSize { get { return imageSize; } set { imageSize = value; ApplyLook(); } }

        void OnAppearanceChanged(object sender, EventArgs e) { ApplyLook(); }

        void ApplyLook()
        {
            var a = appearance;
            var img = a == null ? null : a.Image as Image;
            if (img != null && imageSize.Width > 0 && imageSize.Height > 0 && img.Size != imageSize) img = new Bitmap(img, imageSize);
            Image = img;
            if (a == null) return;
            ImageAlign = Appearance.Align(a.imageHAlign, a.imageVAlign, ContentAlignment.MiddleLeft);
            TextAlign = Appearance.Align(a.textHAlign, a.textVAlign, ContentAlignment.MiddleCenter);
            TextImageRelation = img != null && a.imageHAlign == null && a.imageVAlign == null ? TextImageRelation.ImageBeforeText : TextImageRelation.Overlay;
            if (a.backColor.HasValue) BackColor = a.backColor.Value;
            if (a.foreColor.HasValue) ForeColor = a.foreColor.Value;
        }
    }
}

namespace Infragistics.Win.UltraWinMaskedEdit
{
    /// <summary>
    /// Only Integer exists here and EditAs is never read by this stub, whereas in Infragistics it
    /// chooses the type of value the control edits, so Value here is always a string.
    /// </summary>
    public enum EditAsType { Integer }
    /// <summary>
    /// This stub lacks the IncludePromptChars and IncludeLiteralsWithPadding modes of Infragistics,
    /// and its Value treats IncludeBoth exactly like IncludeLiterals.
    /// </summary>
    public enum MaskMode { Raw, IncludeLiterals, IncludeBoth }

    /// <summary>A text box with an input mask: literals are typed in for the user, Value gives the entry
    /// with literals (DataMode IncludeLiterals/IncludeBoth) or without them (Raw). Text is "" when empty.</summary>
    public class UltraMaskedEdit : TextBox
    {
        string mask = "";
        public MaskMode DataMode { get; set; }
        public EditAsType EditAs { get; set; }

        public string InputMask
        {
            get { return mask; }
            set
            {
                mask = value ?? "";
                if (Text.Length > 0) Text = MaskText.Apply(mask, MaskText.Strip(mask, Text));
            }
        }

        public object Value
        {
            get { return DataMode == MaskMode.Raw ? MaskText.Strip(mask, Text) : Text.Trim(); }
            set
            {
                string s = value == null || value == DBNull.Value ? "" : Convert.ToString(value);
                Text = mask.Length == 0 ? s : MaskText.Apply(mask, MaskText.Strip(mask, s));
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (mask.Length > 0 && !char.IsControl(e.KeyChar) && SelectionStart == Text.Length && SelectionLength == 0)
            {
                var slots = MaskText.Parse(mask);
                int pos = Text.Length;
                string lits = "";
                while (pos < slots.Count && !slots[pos].Place && slots[pos].Ch != e.KeyChar) lits += slots[pos++].Ch;
                if (pos >= slots.Count || (slots[pos].Place && !MaskText.Fits(slots[pos], e.KeyChar)))
                {
                    e.Handled = true;
                    return;
                }
                if (lits.Length > 0) { Text += lits; SelectionStart = Text.Length; }
                if (slots[pos].Place && slots[pos].Case != 0)
                {
                    e.KeyChar = slots[pos].Case > 0 ? char.ToUpper(e.KeyChar) : char.ToLower(e.KeyChar);
                }
            }
            base.OnKeyPress(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            if (mask.Length > 0 && Text.Length > 0)
            {
                string t = MaskText.Apply(mask, MaskText.Strip(mask, Text));
                if (t != Text) Text = t;
            }
            base.OnLeave(e);
        }
    }
}

// Marker types: these Infragistics namespaces are only named in using directives.
namespace Infragistics.Shared { public static class NamespaceMarker { } }
namespace Infragistics.UltraChart.Data.Image { public static class NamespaceMarker { } }
namespace Infragistics.UltraChart.Core.Layout { public static class NamespaceMarker { } }
namespace Infragistics.UltraChart.Core.Primitives { public static class NamespaceMarker { } }
namespace Infragistics.UltraChart.Resources.Appearance { public static class NamespaceMarker { } }
