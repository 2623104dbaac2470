/*
 * Specializes the lookup dialog to pick one open vendor invoice and an amount to tie. The caller
 * sets sVendor1 and sSourceChk before showing it. OnLoad queries the invoices and defines six
 * columns before the base Load runs, and the selection handler pre-fills the amount. When a row
 * was chosen, OnFormClosing checks that amount and either cancels the close or publishes the
 * source, document number and amount.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Npgsql;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;
using ra.ce.fin.finLib;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// Picks the invoice a credit or debit note is tied to: the vendor's open invoices in DMAPBoth
	/// (outstanding = amount + note_amt - paid_amt above 0, not deleted) and the amount to tie,
	/// which starts at the invoice's outstanding. A credit note ("C") may not tie more than that.
	/// Gives sSource, sDoc and dNoteAmt when bSelected.
	/// </summary>
	public class frmOrgDoc : frmULookup
	{
		public string sVendor1 = "", sSourceChk = "";
		public string sSource = "", sDoc = "";
		public double dNoteAmt;
		private TextBox txtAmt = new TextBox();

		public frmOrgDoc()
		{
			title = "Original Invoice";
			Controls.Add(new Label { Text = "Amount to tie", Location = new Point(8, 350), AutoSize = true, Anchor = AnchorStyles.Bottom | AnchorStyles.Left });
			txtAmt.Location = new Point(100, 346);
			txtAmt.Width = 120;
			txtAmt.TextAlign = HorizontalAlignment.Right;
			txtAmt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			Controls.Add(txtAmt);
			grid.SelectionChanged += (o, e) =>
			{
				// Each row change overwrites the amount with that invoice's outstanding rounded to
				// two decimals, so a typed amount is lost when the selection moves.
				if (grid.CurrentRow != null && grid.CurrentRow.DataBoundItem is DataRowView)
					txtAmt.Text = ConvertUtil.ConvertObjToDouble(((DataRowView)grid.CurrentRow.DataBoundItem)["outstanding"]).ToString("0.00");
			};
		}

		protected override void OnLoad(EventArgs e)
		{
			// The data and columns must exist before base.OnLoad raises Load, which builds the
			// grid from them.
			dt = new DataTable();
			try
			{
				NpgsqlCommand cmd = sqlFinance.Db.Command("select * from (select source, doc_no, doc_date, currency, amount, " +
					"coalesce(amount, 0) + coalesce(note_amt, 0) - coalesce(paid_amt, 0) as outstanding from DMAPBoth " +
					"where branch = @b and vendor = @v and doc_type = 'I' and coalesce(status, '') <> 'R') d where outstanding > 0 order by doc_date, source, doc_no");
				cmd.Parameters.AddWithValue("b", Profile.pBranch);
				cmd.Parameters.AddWithValue("v", sVendor1 ?? "");
				new NpgsqlDataAdapter(cmd).Fill(dt);
			}
			catch (Exception ex) { StdMsgBox.OpenTableErr(ex.Message, "DMAPBoth"); }
			colList.Add("source", "Source", 70, "", true, "");
			colList.Add("doc_no", "Doc No", 110, "", true, "");
			colList.Add("doc_date", "Doc Date", 90, SystemSetting.DateFormat, true, "");
			colList.Add("currency", "Curr", 50, "", true, "");
			colList.Add("amount", "Amount", 110, FinancialSetting.AmountFormat, true, "");
			// Outstanding is the sixth column, which is why the closing check reads sSelected[5].
			colList.Add("outstanding", "Outstanding", 110, FinancialSetting.AmountFormat, true, "");
			base.OnLoad(e);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK && bSelected)
			{
				// Both values are rounded to two decimals before comparing; for example, an
				// outstanding of 150.004 allows 150.00 but rejects 150.01.
				double amt = Math.Round(ConvertUtil.ConvertStrToDouble(txtAmt.Text), 2);
				double outstanding = Math.Round(ConvertUtil.ConvertStrToDouble(sSelected[5]), 2);
				// Any note needs an amount above zero; only "C" is also capped at the outstanding.
				string err = amt <= 0 ? "The amount to tie must be above zero."
					: sSourceChk == "C" && amt > outstanding ? "The amount to tie cannot exceed the invoice's outstanding " + outstanding.ToString("0.00") + "." : "";
				if (err != "")
				{
					StdMsgBox.GeneralInformation(err, "Amount to tie");
					bSelected = false;
					// Cancelling the close keeps the dialog open, and bSelected is reset so that a
					// later Cancel reports no choice.
					e.Cancel = true;
					txtAmt.Focus();
					return;
				}
				sSource = sSelected[0];
				sDoc = sSelected[1];
				dNoteAmt = amt;
			}
			base.OnFormClosing(e);
		}
	}
}
