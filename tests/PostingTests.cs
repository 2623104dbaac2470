/*
 * Posts an invoice at rate 4.5 through PostGL.Start and checks that the GL lines come out
 * converted and balanced.
 */
using System;
using ra.ce.fin.ap;
using Xunit;

namespace AP.Tests
{
	public class PostingTests
	{
		public PostingTests() { Db.Open(); }

		[Fact]
		public void StartPostsForeignInvoiceInHomeCurrencyBalanced()
		{
			ClosingTests.Invoice("T-POST3", "V003", null);
			Db.Exec("update APHdr set rate = 4.5 where doc_no = 'T-POST3'");
			Db.Exec("update APItm set rate = 4.5 where doc_no = 'T-POST3'");
			PostGL post = new PostGL();
			Assert.True(post.Start("HQ", "INV", "T-POST3", "V003"), post.errMsg);
			// -1350 is the header's 300, checked below in HAPHdr, times 4.5 on account 2000, and
			// all the lines must sum to 0.
			Assert.Equal(-1350.0, Db.Value("select amount from HGLItm where doc_no = 'T-POST3' and gl_code = '2000'"));
			Assert.Equal(0.0, Db.Value("select sum(amount) from HGLItm where doc_no = 'T-POST3'"));
			Assert.Equal(300.0, Db.Value("select amount from HAPHdr where doc_no = 'T-POST3'"));
		}
	}
}
