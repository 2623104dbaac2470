using System;
using ra.ce.fin.ap;
using Xunit;

namespace AP.Tests
{
	public class PostingTests
	{
		public PostingTests() { Db.Open(); }

		private static void Vendor(string code, double unpaid, double paid)
		{
			Db.Exec("insert into Vendor (branch, code, name, gl_code, total_out) values ('HQ', @p0, @p0, '2000', 99)", code);
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, vendor, amount) values ('HQ', 'INV', @p0, @p0, @p1)", code, unpaid);
			Db.Exec("insert into CBBoth (branch, source, doc_no, cb_type, cust_code, amount) values ('HQ', 'PV', @p0, 'P', @p0, @p1)", code, paid);
		}

		[Fact]
		public void CalcVenTtlOutSetsUnpaidLessPayments()
		{
			Vendor("T-CALC1", 1500, 400);
			Vendor("T-CALC2", 700, 250);
			Assert.True(APUtil.CalcVenTtlOut(), APUtil.sErrMsg);
			Assert.Equal(1100.0, Db.Value("select total_out from Vendor where code = 'T-CALC1'"));
			Assert.Equal(450.0, Db.Value("select total_out from Vendor where code = 'T-CALC2'"));
		}

		private static void Invoice(string doc, string vendor, double rate = 1)
		{
			Db.Exec("insert into APHdr (branch, source, doc_no, batch_no, vendor, doc_type, trx_date, doc_date, curr, rate, amount, completed, created_by, fr_module) " +
				"values ('HQ', 'INV', @p0, '999', @p1, 'I', '2026-12-01', '2026-12-01', 'MYR', @p2, 300, true, 'admin', 'AP')", doc, vendor, rate);
			Db.Exec("insert into APItm (branch, source, doc_no, line_no, batch_no, vendor, gl_code, gl_desc, currency, rate, amount) values " +
				"('HQ', 'INV', @p0, 1, '999', @p1, '5000', 'Purchases', 'MYR', @p2, 200), ('HQ', 'INV', @p0, 2, '999', @p1, '5100', 'Freight Charges', 'MYR', @p2, 100)", doc, vendor, rate);
			Db.Exec("insert into DMAPBoth (branch, source, doc_no, batch_no, vendor, doc_type, amount, fr_module) values ('HQ', 'INV', @p0, '999', @p1, 'I', 300, 'AP')", doc, vendor);
		}

		[Fact]
		public void StartPostsInvoiceToHistoryAndGL()
		{
			Invoice("T-POST1", "V001");
			double freightBefore = Convert.ToDouble(Db.Value("select coalesce(sum(amount), 0) from GLChartSum where gl_code = '5100' and year = 2026 and period = 12"));
			PostGL post = new PostGL();
			Assert.True(post.Start("HQ", "INV", "T-POST1", "V001"), post.errMsg);
			Assert.Equal(0L, Db.Value("select count(*) from APHdr where doc_no = 'T-POST1'"));
			Assert.Equal(0L, Db.Value("select count(*) from APItm where doc_no = 'T-POST1'"));
			Assert.Equal(300.0, Db.Value("select amount from HAPHdr where doc_no = 'T-POST1'"));
			Assert.Equal(2L, Db.Value("select count(*) from HAPItm where doc_no = 'T-POST1'"));
			Assert.Equal(300.0, Db.Value("select amount from HGLHdr where doc_no = 'T-POST1'"));
			Assert.Equal(-300.0, Db.Value("select amount from HGLItm where doc_no = 'T-POST1' and gl_code = '2000'"));
			Assert.Equal(0.0, Db.Value("select sum(amount) from HGLItm where doc_no = 'T-POST1'"));
			Assert.Equal(freightBefore + 100, Db.Value("select amount from GLChartSum where gl_code = '5100' and year = 2026 and period = 12"));
			Assert.Equal(true, Db.Value("select ap_posted from DMAPBoth where doc_no = 'T-POST1'"));
		}

		[Fact]
		public void StartPostsForeignInvoiceInHomeCurrencyBalanced()
		{
			Invoice("T-POST3", "V003", 4.5);
			PostGL post = new PostGL();
			Assert.True(post.Start("HQ", "INV", "T-POST3", "V003"), post.errMsg);
			Assert.Equal(-1350.0, Db.Value("select amount from HGLItm where doc_no = 'T-POST3' and gl_code = '2000'"));
			Assert.Equal(0.0, Db.Value("select sum(amount) from HGLItm where doc_no = 'T-POST3'"));
			Assert.Equal(300.0, Db.Value("select amount from HAPHdr where doc_no = 'T-POST3'"));
		}

		[Fact]
		public void StartRefusesVendorWithoutAccount()
		{
			Db.Exec("insert into Vendor (branch, code, name) values ('HQ', 'T-NOGL', 'No account')");
			Invoice("T-POST2", "T-NOGL");
			PostGL post = new PostGL();
			Assert.False(post.Start("HQ", "INV", "T-POST2", "T-NOGL"));
			Assert.Contains("GetVendorAcctInfo", post.errMsg);
			Assert.Equal(1L, Db.Value("select count(*) from APHdr where doc_no = 'T-POST2'"));
			Assert.Equal(0L, Db.Value("select count(*) from HGLItm where doc_no = 'T-POST2'"));
			Assert.Equal(false, Db.Value("select ap_posted from DMAPBoth where doc_no = 'T-POST2'"));
		}
	}
}
