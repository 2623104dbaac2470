using System.Drawing;
using System.Windows.Forms;

namespace ra.ce.common
{
	/// <summary>Opens forms inside the main window.</summary>
	public static class UIUtility
	{
		/// <summary>
		/// Shows frm as a child of the caller's main window; when a form of the same type is open
		/// already, that one is brought forward instead and frm refers to it.
		/// </summary>
		public static void OpenSingleForm(ref Form frm, Form caller)
		{
			Form main = caller == null ? null : caller.IsMdiContainer ? caller : caller.MdiParent;
			if (main != null)
				foreach (Form open in main.MdiChildren)
					if (open.GetType() == frm.GetType() && !open.IsDisposed)
					{
						frm.Dispose();
						frm = open;
						frm.Activate();
						return;
					}
			if (main != null) frm.MdiParent = main;
			frm.Show();
		}

		public static void OpenSingleForm(ref Form frm, Form caller, bool flag)
		{
			OpenSingleForm(ref frm, caller);
		}
	}

	/// <summary>The shared button images. The art is not part of the module: blank placeholders.</summary>
	public static class frmImage
	{
		public enum eImg32 { Add = 0, Save = 1, Delete = 2, Exit = 4, Lookup = 13, AddLine = 21, Insert = 22, Remove = 23 }

		public static ImageList ImgLst32 = Blank(32, 24);
		public static ImageList ImgLst16 = Blank(16, 8);

		private static ImageList Blank(int size, int count)
		{
			ImageList list = new ImageList();
			list.ImageSize = new Size(size, size);
			for (int i = 0; i < count; i++) list.Images.Add(new Bitmap(size, size));
			return list;
		}
	}

	/// <summary>Indexes into frmImage.ImgLst32.</summary>
	public enum frmImageLst32 { _Exit = 4, _Post = 6, _Find = 12 }

	/// <summary>Indexes into frmImage.ImgLst16.</summary>
	public enum frmImageLst16 { _Info = 0 }

	/// <summary>Indexes into frmImage.ImgLst32.</summary>
	public enum ImgFile32 { IMG_CLOSE = 4 }
}
