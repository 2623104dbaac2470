/*
 * Opens the upload form, checks its caption and two upload choices, and expects Exit to dispose
 * it.
 */
using System.Windows.Forms;
using ra.ce.fin.ap;
using Xunit;

namespace AP.Tests
{
	public class UploadTests
	{
		public UploadTests() { Db.Open(); }

		[Fact]
		public void UploadOpensAndCloses()
		{
			frmUpload form = Ui.Open(new frmUpload());
			Assert.Equal("Account Payable / Upload", form.Text);
			Assert.Equal(2, Ui.Find<ComboBox>(form, "cboUploadFrm").Items.Count);
			Ui.Find<Button>(form, "butExit").PerformClick();
			Assert.True(form.IsDisposed);
		}
	}
}
