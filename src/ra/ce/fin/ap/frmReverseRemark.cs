/*
 * A fixed-size dialog that collects a free-text remark. The title depends on whether type is "R",
 * and the trimmed text is stored when OK is pressed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ra.ce.fin.ap
{
	/// <summary>Asks for the remark of a reversal ("R"); sRemarkReverse is "" when cancelled or left empty.</summary>
	public class frmReverseRemark : Form
	{
		public Form mdiParent;
		public string sRemarkReverse = "";
		private TextBox txtRemark = new TextBox();

		public frmReverseRemark(ref string type)
		{
			Text = type == "R" ? "Reverse Remark" : "Remark";
			ClientSize = new Size(400, 170);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = false;
			Controls.Add(new Label { Text = "Remark", Location = new Point(12, 12), AutoSize = true });
			txtRemark.Multiline = true;
			txtRemark.Location = new Point(12, 32);
			txtRemark.Size = new Size(376, 90);
			Button ok = new Button { Text = "OK", Location = new Point(232, 132) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(313, 132) };
			// The text is trimmed, so a remark of only spaces is stored as "". Setting
			// DialogResult closes the dialog when it is shown modally.
			ok.Click += (o, e) => { sRemarkReverse = txtRemark.Text.Trim(); DialogResult = DialogResult.OK; };
			CancelButton = cancel;
			Controls.AddRange(new Control[] { txtRemark, ok, cancel });
		}
	}
}
