using ra.ce.fin.ap;
using Xunit;

namespace AP.Tests
{
	public class PurchasingTests
	{
		public PurchasingTests() { Db.Open(); }

		[Fact]
		public void NewRequisitionTakesSourceFromLookupAndNumbersIt()
		{
			frmPR form = Ui.Open(new frmPR("", "", "", false));
			Ui.Run(() => Ui.Find<System.Windows.Forms.Button>(form, "butSource").PerformClick(), f => Ui.Pick(f, "code", "PR"));
			Assert.Equal("PR", Ui.Find<System.Windows.Forms.TextBox>(form, "txtSource").Text);
			Assert.Equal("000001", Ui.Find<System.Windows.Forms.TextBox>(form, "txtDoc").Text);
			form.Close();
		}
	}
}
