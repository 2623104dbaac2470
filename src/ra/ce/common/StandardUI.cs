/*
 * Static setters that give forms and controls one font, fixed colours and a standard layout. Each
 * setter changes only the properties it names. Buttons take their image from a shared ImageList
 * and get a caption when they have none, date pickers follow the branch date format, and mandatory
 * fields use one highlight colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinMaskedEdit;

namespace ra.ce.common
{
	/// <summary>The house look of forms, buttons, labels and grids.</summary>
	public static class StandardUI
	{
		public static readonly Color clrMand = Color.LightYellow;
		public static readonly Size LargeBtnSize = new Size(80, 56);
		/// <summary>
		/// One shared Font instance; the bold variants below each build a new Font from it on every
		/// call.
		/// </summary>
		private static readonly Font font = new Font("Tahoma", 8.25F);

		public static void SetFrmPro(Form frm) { frm.Font = font; }

		public static void SetBtnPro(ref Button btn, ref ImageList imgs, int imageIndex)
		{
			btn.ImageList = imgs;
			btn.ImageIndex = imageIndex;
			// Image on top and caption below, a layout that suits the 80x56 LargeBtnSize.
			btn.ImageAlign = ContentAlignment.TopCenter;
			btn.TextAlign = ContentAlignment.BottomCenter;
			// The images are blank placeholders, so an image-only button is captioned from its name; a small one, a lookup,
			// as "..." on a face big enough for Mono to draw it.
			if (btn.Text == "" && btn.Width < 30) { btn.Text = "..."; btn.Size = new Size(Math.Max(btn.Width, 22), Math.Max(btn.Height, 22)); }
			// The name loses a leading but/btn prefix, matched case-insensitively and only at the
			// start: "btnSave" becomes "Save" and "butPrint" becomes "Print".
			if (btn.Text == "") btn.Text = System.Text.RegularExpressions.Regex.Replace(btn.Name, "^(but|btn|Button)", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		}

		public static void SetBtnPro(ref Button btn, ref ImageList imgs, int imageIndex, Size size)
		{
			SetBtnPro(ref btn, ref imgs, imageIndex);
			// The size is set after the base overload runs, so it replaces the 22x22 enlargement
			// given to a small lookup button.
			btn.Size = size;
		}

		public static void SetDtpPro(ref DateTimePicker dtp)
		{
			dtp.Format = DateTimePickerFormat.Custom;
			// DateFormat is read at call time, so a picker set up before OpenSession keeps the
			// default format.
			dtp.CustomFormat = SystemSetting.DateFormat;
		}

		public static void SetGBPro(ref Control[] groups)
		{
			foreach (Control g in groups) g.ForeColor = Color.Navy;
		}

		public static void SetLblPro(ref Label lbl) { lbl.ForeColor = Color.Black; }

		public static void SetLblPro(ref Label[] lbls)
		{
			for (int i = 0; i < lbls.Length; i++) SetLblPro(ref lbls[i]);
		}

		public static void SetLblModePro(ref Label lbl)
		{
			lbl.ForeColor = Color.DarkRed;
			lbl.Font = new Font(font, FontStyle.Bold);
		}

		public static void SetLblTotal(ref Label lbl)
		{
			lbl.Font = new Font(font, FontStyle.Bold);
			lbl.TextAlign = ContentAlignment.MiddleRight;
		}

		public static void SetLblTotalText(ref Label lbl) { lbl.Font = new Font(font, FontStyle.Bold); }

		public static void SetLblUsrPro(ref Label lbl)
		{
			lbl.ForeColor = Color.Navy;
			lbl.Font = new Font("Tahoma", 9.75F, FontStyle.Bold);
		}

		public static void SetLVPro(ref ListView lv)
		{
			lv.View = View.Details;
			lv.FullRowSelect = true;
		}

		public static void SetMandatoryField(ref Control[] ctls, Color colour)
		{
			// Callers choose the colour here; MandatoryField below always uses clrMand.
			foreach (Control c in ctls) c.BackColor = colour;
		}

		public static void SetUDropDown(ref UltraDropDown dd) { dd.Font = font; }
		public static void SetUGrid(ref UltraGrid grid) { grid.Font = font; }

		public static void SetUGrid(ref UltraGrid[] grids)
		{
			foreach (UltraGrid g in grids) g.Font = font;
		}
	}

	/// <summary>Marks single controls of a form as mandatory.</summary>
	public static class MandatoryField
	{
		public static void SetTextbox(ref TextBox txt) { txt.BackColor = StandardUI.clrMand; }
		public static void SetMaskEdit(ref UltraMaskedEdit me) { me.BackColor = StandardUI.clrMand; }
	}
}
