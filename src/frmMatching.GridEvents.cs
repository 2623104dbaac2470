/*
 * Handles the grid events of two matching flows on the form: a credit or debit note against
 * invoices, and a payment against open invoices. Ticking a note in ugNote records its balance size
 * and type in dNoteOrg and noteType. Ticking invoices in ugInv then proposes a signed TightAmt,
 * and CalcTtlNoteAmt totals these into dTtlNoteMatch, so each new proposal uses only what the note
 * has left. The payment flow works the same way: dCBOrgAmt, dCBOrgRate and sCBOrgCurr are captured
 * when a single row in ugOpen is ticked, and dCBMatchAmt holds the MatchAmt total of ugOpenInv.
 * The open-invoice handlers convert and cap against these fields, so the payment row must be
 * picked before invoices are ticked. butNoteSave_Click checks the selection, the tally and the
 * vendor before saving a note match.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using ra.ce.common;
using ra.ce.fin.finLib;
using SolvoRio.BRINENOMarineSys.Access;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// Credit Note / Debit Note Matching.
	/// </summary>
	public partial class frmMatching : System.Windows.Forms.Form
	{		
		/// <summary>
		/// Captures the ticked note's balance and type for the invoice handlers. Unticking clears
		/// both and resets the total label. Edits to other columns are ignored.
		/// </summary>
		private void ugNote_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			try
			{
				if(e.Cell.Column.Key != "Select")
					return;
				if(ConvertUtil.ConvertStrToBool(e.Cell.Text))
				{
					dNoteOrg = ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["Balance"].Value.ToString());
					noteType = e.Cell.Row.Cells["doc_type"].Value.ToString();
				}
				else
				{
					dNoteOrg = 0;
					noteType = "";
					lblTotalNoteMatch.Text = "0.00";
				}
				// The sign is dropped so that dNoteOrg - dTtlNoteMatch in ugInv_CellChange works
				// on sizes. Whether a tight amount is negative or positive is decided by noteType
				// instead.
				if(dNoteOrg < 0)
					dNoteOrg = -dNoteOrg;
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source+ "\n" + ex.Message, "ugNote_AfterCellUpdate");
			}
		}
		/// <summary>
		/// On ticking an invoice, proposes a TightAmt equal to the smaller of the invoice's
		/// outstanding amount and what the note has left. It is negative for noteType "C" and
		/// positive for "D". For any other noteType, for example an empty one after a note is
		/// unticked, the cell is left as it is. Example: a note of 500 with 200 already matched
		/// leaves 300. An invoice owing 120 gets -120 under "C", and one owing 400 gets -300.
		/// </summary>
		private void ugInv_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			if(e.Cell.Column.Key != "Select")
				return;
			try
			{
				if(ConvertUtil.ConvertObjToBool(e.Cell.Text))
				{
					// Outstanding amount of the invoice: amount plus earlier note amounts less
					// what has been paid.
					double Bal = ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["amount"].Value.ToString()) +
						ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["note_amt"].Value.ToString()) - ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["paid_amt"].Value.ToString());
					if(Bal < dNoteOrg - dTtlNoteMatch)
					{
						if(noteType == "C")
							e.Cell.Row.Cells["TightAmt"].Value = -Bal;
						else if(noteType == "D")
							e.Cell.Row.Cells["TightAmt"].Value = Bal;
					}
					else
					{
						if(noteType == "C")
							e.Cell.Row.Cells["TightAmt"].Value = -(dNoteOrg - dTtlNoteMatch);
						else if(noteType == "D")
							e.Cell.Row.Cells["TightAmt"].Value = dNoteOrg - dTtlNoteMatch;
					}
				}
				else
				{
					// Unticking withdraws the row's proposed amount.
					e.Cell.Row.Cells["TightAmt"].Value = 0;
				}
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source+ "\n" + ex.Message, "ugInv_CellChange");
			}
		}
		/// <summary>
		/// Sums TightAmt over every row of ugInv, ticked or not, and shows the signed sum. Its
		/// absolute value is kept in dTtlNoteMatch. Example: tight amounts -120 and -300 show as
		/// -420.00 and leave dTtlNoteMatch at 420, the size that is compared against dNoteOrg.
		/// </summary>
		private void CalcTtlNoteAmt()
		{
			try
			{
				dTtlNoteMatch =0;
				foreach (UltraGridRow r in ugInv.Rows)
				{
					if(ConvertUtil.ConvertStrToDouble(r.Cells["TightAmt"].Text) != 0)
						dTtlNoteMatch += ConvertUtil.ConvertStrToDouble(r.Cells["TightAmt"].Text) ;				
				}
				lblTotalNoteMatch.Text = dTtlNoteMatch.ToString("#,###,###,##0.00");
				if(dTtlNoteMatch < 0)
					dTtlNoteMatch = -dTtlNoteMatch;
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "CalcTtlNoteAmt");
			}
		}
		/// <summary>
		/// A note's balance is its amount less note_amt, whereas the invoice balances add note_amt.
		/// </summary>
		private void ugNote_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
		{
			e.Row.Cells["Balance"].Value = ConvertUtil.ConvertStrToDouble(e.Row.Cells["amount"].Text) - ConvertUtil.ConvertStrToDouble(e.Row.Cells["note_amt"].Text);
		}

		/// <summary>
		/// Validates an edited TightAmt. Its sign must suit the note type: negative for credit
		/// notes and positive for debit notes. Its size may not exceed the invoice's outstanding
		/// amount. A rejected value is reset to 0, and the handler returns before the total is
		/// recomputed. An accepted value, including zero, refreshes dTtlNoteMatch. Example: with
		/// noteType "C", -150 against an invoice owing 100 fails the size check, while -80 passes.
		/// </summary>
		private void ugInv_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			try
			{
				if(e.Cell.Column.Key == "TightAmt")
				{
					double dBal = ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["amount"].Value.ToString()) + 
						ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["note_amt"].Value.ToString()) - ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["paid_amt"].Value.ToString());
					double dtight = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["TightAmt"].Value);

					if(noteType == "C" && dtight > 0)
					{
						StdMsgBox.GeneralInformation("Tight Amount must be in negative. Changes is cancelled.","Information");
						e.Cell.Value = 0;
						return;
					}
					else if(noteType == "D" && dtight < 0)
					{
						StdMsgBox.GeneralInformation("Tight Amount must be in positive. Changes is cancelled.","Information");
						e.Cell.Value = 0;
						return;
					}
					// From here the amount is compared as a size, so one check covers both note
					// types.
					if(dtight < 0)
						dtight = -dtight;

	
					if(dBal < dtight)
					{
						StdMsgBox.GeneralInformation("Amount Exceed Balance. Changes is cancelled.","Information");
						e.Cell.Value = 0;
						return;
					}
					CalcTtlNoteAmt();
				}
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source+ "\n" + ex.Message, "ugInv_BeforeCellUpdate");
			}
		}

		/// <summary>
		/// Lays out the payment grid. Bookkeeping columns are hidden and the bound columns made
		/// read-only. Then an editable Select tick box is put first and a Balance column is added.
		/// </summary>
		private void ugOpen_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns["branch"].Hidden = true;
			e.Layout.Bands[0].Columns["cb_type"].Hidden = true;
            e.Layout.Bands[0].Columns["batch_no"].Hidden = true;
			e.Layout.Bands[0].Columns["trx_date"].Hidden= true;
			e.Layout.Bands[0].Columns["pay_type"].Hidden= true;
			e.Layout.Bands[0].Columns["trx_type"].Hidden= true;
            e.Layout.Bands[0].Columns["cheque_date"].Hidden = true;
            e.Layout.Bands[0].Columns["cust_bank"].Hidden = true;
            e.Layout.Bands[0].Columns["bank_chgr"].Hidden = true;
            e.Layout.Bands[0].Columns["bank_chgr_code"].Hidden = true;
			e.Layout.Bands[0].Columns["remark"].Hidden= true;
			e.Layout.Bands[0].Columns["completed"].Hidden= true;
			e.Layout.Bands[0].Columns["created_by"].Hidden= true;
			e.Layout.Bands[0].Columns["bank_recon"].Hidden= true;
			e.Layout.Bands[0].Columns["stmt_year"].Hidden= true;
			e.Layout.Bands[0].Columns["stmt_mth"].Hidden= true;
			e.Layout.Bands[0].Columns["posted"].Hidden= true;
			e.Layout.Bands[0].Columns["fr_module"].Hidden= true;
			e.Layout.Bands[0].Columns["bank_slip"].Hidden= true;
			e.Layout.Bands[0].Columns["source"].Header.Caption= "Source";
			e.Layout.Bands[0].Columns["source"].Width = 70;
			e.Layout.Bands[0].Columns["doc_no"].Header.Caption= "Rec No";
			e.Layout.Bands[0].Columns["doc_no"].Width = 120;
			e.Layout.Bands[0].Columns["doc_date"].Header.Caption= "Rec Date";
			e.Layout.Bands[0].Columns["doc_date"].Width = 120;
			e.Layout.Bands[0].Columns["doc_date"].Format= SystemSetting.DateFormat;
			// A filled txtOpenVen hides the vendor column; otherwise the column is shown with a
			// caption.
			if(txtOpenVen.Text != "")
				e.Layout.Bands[0].Columns["cust_code"].Hidden= true;
			else
			{
				e.Layout.Bands[0].Columns["cust_code"].Header.Caption= "Vendor";
				e.Layout.Bands[0].Columns["cust_code"].Width = 150;
			}
			e.Layout.Bands[0].Columns["bank_code"].Header.Caption= "Bank";
			e.Layout.Bands[0].Columns["bank_code"].Width = 120;
			e.Layout.Bands[0].Columns["cheque_no"].Header.Caption= "Cheque No";
			e.Layout.Bands[0].Columns["cheque_no"].Width = 120;

			// In a single-currency setup the currency and rate columns are hidden.
			if(FinancialSetting.bSingleCurr)
			{
				e.Layout.Bands[0].Columns["curr"].Hidden= true;
				e.Layout.Bands[0].Columns["rate"].Hidden= true;
			}
			else
			{
				e.Layout.Bands[0].Columns["curr"].Header.Caption= "Curr";
				e.Layout.Bands[0].Columns["curr"].Width = 50;
				e.Layout.Bands[0].Columns["rate"].Header.Caption= "Rate";
				e.Layout.Bands[0].Columns["rate"].Width = 100;
				e.Layout.Bands[0].Columns["rate"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
				e.Layout.Bands[0].Columns["rate"].Format= "0.0000";
			}
			e.Layout.Bands[0].Columns["amount"].Header.Caption= "Amount";
			e.Layout.Bands[0].Columns["amount"].Width = 120;
			e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			e.Layout.Bands[0].Columns["amount"].Format= "0.00";

			// This runs before Select and Balance are added, so it locks only the bound columns;
			// Select is made editable explicitly below.
			for(int i=0; i< e.Layout.Bands[0].Columns.Count;i++)
				e.Layout.Bands[0].Columns[i].CellActivation =Activation.NoEdit;

			// Select and Balance are added as unbound columns of the layout.
			e.Layout.Bands[0].Columns.Insert(0,"Select");
			e.Layout.Bands[0].Columns["Select"].DataType = System.Type.GetType("System.Boolean");
			e.Layout.Bands[0].Columns["Select"].DefaultCellValue = false;
			e.Layout.Bands[0].Columns["Select"].CellActivation =Activation.AllowEdit;
			e.Layout.Bands[0].Columns["Select"].Width = 50;

			e.Layout.Bands[0].Columns.Add("Balance","Balance");
			e.Layout.Bands[0].Columns["Balance"].DataType = System.Type.GetType("System.Double");
			e.Layout.Bands[0].Columns["balance"].Width = 120;
			e.Layout.Bands[0].Columns["balance"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			e.Layout.Bands[0].Columns["balance"].Format= "0.00";

		}

		/// <summary>
		/// Lays out the open-invoice grid the same way. It adds a read-only balance, a hidden
		/// Gain_Loss that ugOpenInv_AfterCellUpdate fills, and an editable MatchAmt where the
		/// matched portion of the payment is entered.
		/// </summary>
		private void ugOpenInv_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns["branch"].Hidden = true;
			e.Layout.Bands[0].Columns["batch_no"].Hidden = true;
			e.Layout.Bands[0].Columns["doc_type"].Hidden = true;
			e.Layout.Bands[0].Columns["trx_date"].Hidden= true;
			e.Layout.Bands[0].Columns["due_date"].Hidden= true;
			e.Layout.Bands[0].Columns["paid_amt"].Hidden= true;
			e.Layout.Bands[0].Columns["full_paid_on"].Hidden= true;
			e.Layout.Bands[0].Columns["paid"].Hidden= true;
			e.Layout.Bands[0].Columns["fr_module"].Hidden= true;
			e.Layout.Bands[0].Columns["dm_posted"].Hidden= true;
			e.Layout.Bands[0].Columns["ap_posted"].Hidden= true;
			e.Layout.Bands[0].Columns["note_amt"].Hidden= true;

			e.Layout.Bands[0].Columns["source"].Header.Caption= "Source";
			e.Layout.Bands[0].Columns["source"].Width = 70;
			e.Layout.Bands[0].Columns["doc_no"].Header.Caption= "Doc No";
			e.Layout.Bands[0].Columns["doc_no"].Width = 120;

			if(txtOpenVen.Text != "")
				e.Layout.Bands[0].Columns["vendor"].Hidden= true;
			else
			{
				e.Layout.Bands[0].Columns["vendor"].Header.Caption= "Vendor";
				e.Layout.Bands[0].Columns["vendor"].Width = 150;
			}
			e.Layout.Bands[0].Columns["doc_date"].Header.Caption= "Doc Date";
			e.Layout.Bands[0].Columns["doc_date"].Width = 120;
			e.Layout.Bands[0].Columns["doc_date"].Format= SystemSetting.DateFormat;

			if(FinancialSetting.bSingleCurr)
			{
				e.Layout.Bands[0].Columns["currency"].Hidden= true;
				e.Layout.Bands[0].Columns["rate"].Hidden= true;
			}
			else
			{
				e.Layout.Bands[0].Columns["currency"].Header.Caption= "Curr";
				e.Layout.Bands[0].Columns["currency"].Width = 60;
				e.Layout.Bands[0].Columns["rate"].Header.Caption= "Rate";
				e.Layout.Bands[0].Columns["rate"].Width = 120;
				e.Layout.Bands[0].Columns["rate"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
				e.Layout.Bands[0].Columns["rate"].Format= "0.0000";
			}
			e.Layout.Bands[0].Columns["amount"].Header.Caption= "Amount";
			e.Layout.Bands[0].Columns["amount"].Width = 150;
			e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			e.Layout.Bands[0].Columns["amount"].Format= "0.00";

			// As above, this locks only the bound columns; the columns added below set their own
			// activation.
			for(int i=0; i< e.Layout.Bands[0].Columns.Count;i++)
			    e.Layout.Bands[0].Columns[i].CellActivation =Activation.NoEdit;


			e.Layout.Bands[0].Columns.Insert(0,"Select");
			e.Layout.Bands[0].Columns["Select"].DataType = System.Type.GetType("System.Boolean");
			e.Layout.Bands[0].Columns["Select"].DefaultCellValue = false;
			e.Layout.Bands[0].Columns["Select"].CellActivation =Activation.AllowEdit;

			e.Layout.Bands[0].Columns.Add("balance","Balance");
			e.Layout.Bands[0].Columns["balance"].DataType = System.Type.GetType("System.Double");
			e.Layout.Bands[0].Columns["balance"].CellActivation = Activation.NoEdit;
			e.Layout.Bands[0].Columns["balance"].Width = 150;
			e.Layout.Bands[0].Columns["balance"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			e.Layout.Bands[0].Columns["balance"].Format= "0.00";

			e.Layout.Bands[0].Columns.Add("Gain_Loss","Gain Loss");
			e.Layout.Bands[0].Columns["Gain_Loss"].DataType = System.Type.GetType("System.Double");
			e.Layout.Bands[0].Columns["Gain_Loss"].CellActivation = Activation.NoEdit;
			e.Layout.Bands[0].Columns["Gain_Loss"].Hidden = true;

			e.Layout.Bands[0].Columns.Add("MatchAmt","Match Amt");
			e.Layout.Bands[0].Columns["MatchAmt"].DataType = System.Type.GetType("System.Double");
			e.Layout.Bands[0].Columns["MatchAmt"].CellActivation = Activation.AllowEdit;
			e.Layout.Bands[0].Columns["MatchAmt"].Width = 150;
			e.Layout.Bands[0].Columns["MatchAmt"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			e.Layout.Bands[0].Columns["MatchAmt"].Format= "0.00";
		
		}

		/// <summary>
		/// On ticking an invoice, proposes a MatchAmt equal to the smaller of the row's balance,
		/// taken in the payment's currency, and what the payment has left. Unticking adds the match
		/// back to the balance and clears it.
		/// </summary>
		private void ugOpenInv_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			if(e.Cell.Column.Key != "Select")
				return;
			try
			{
				if(ConvertUtil.ConvertObjToBool(e.Cell.Text))
				{
					double dBal = ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["balance"].Value.ToString());
					if(sCBOrgCurr != e.Cell.Row.Cells["Currency"].Text)
					{
						// Converts the balance into the payment's currency by the ratio of the two
						// rates. Example: a balance of 100 at a row rate of 4.0, with a payment
						// rate of 2.0, gives 4.0 / 2.0 * 100 = 200.
						dBal = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["rate"].Value)/ConvertUtil.ConvertObjToDouble(dCBOrgRate)*dBal;

					}

					// The proposal is capped at what remains of the payment.
					if(dBal < dCBOrgAmt - dCBMatchAmt)
						e.Cell.Row.Cells["MatchAmt"].Value =dBal;							
					else
					{
						// Nothing is left of the payment, so the tick is undone rather than
						// suggesting a zero or negative match.
						if(dCBOrgAmt - dCBMatchAmt <= 0)
						{
							e.Cell.Row.Cells["Select"].Value =false;
							StdMsgBox.GeneralInformation("Not enought paid amount. Changes is cancelled.","Information");
							return;
						}
						e.Cell.Row.Cells["MatchAmt"].Value = dCBOrgAmt - dCBMatchAmt;
					}
				}
				else
				{
					// Reverses the conversion so the match returns to the balance in the invoice's
					// own currency. Example: 200 at rates 2.0 and 4.0 returns 2.0 / 4.0 * 200 =
					// 100.
					if(sCBOrgCurr != e.Cell.Row.Cells["currency"].Text)
					{
						e.Cell.Row.Cells["balance"].Value = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["balance"].Value) + 	
							ConvertUtil.ConvertObjToDouble(dCBOrgRate)/ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["rate"].Value)*ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["MatchAmt"].Value);
					}
					else
					e.Cell.Row.Cells["Balance"].Value = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["balance"].Value) + 
						ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["MatchAmt"].Value);
					
					e.Cell.Row.Cells["MatchAmt"].Value = 0;
				}
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source+ "\n" + ex.Message, "ugOpenInv_CellChange");
			}
		}

		/// <summary>
		/// Rounds a value to two decimal places.
		/// </summary>
		/// <param name="num"></param>
		/// <returns></returns>
		private double Round2d(double num)
		{
			return Math.Round(num,2);
		}
		/// <summary>
		/// Validates an edited MatchAmt against the invoice's outstanding amount and against what
		/// remains of the payment. It then sets the row's balance, gain or loss, and tick to agree
		/// with the amount.
		/// </summary>
		private void ugOpenInv_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			try
			{

				if(e.Cell.Column.Key == "MatchAmt")
				{
					// The row's whole open balance, as loaded: a new match amount replaces the
					// row's earlier one rather than adding to it.
					double dBal = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["amount"].Value) +
						ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["note_amt"].Value) - ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["paid_amt"].Value);
					double dMatch = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["MatchAmt"].Value);

					// For a row in another currency, dMatch is the entry turned into the invoice's
					// currency, the reverse of the conversion in ugOpenInv_CellChange.
					if(sCBOrgCurr != e.Cell.Row.Cells["currency"].Text)
					{
						dMatch = ConvertUtil.ConvertObjToDouble(dCBOrgRate)/ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["rate"].Value)*ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["MatchAmt"].Value);
					}

					if(dMatch > dBal)
					{
						if(dMatch != 0)
						{
							StdMsgBox.GeneralInformation("Paid Amount exceed outstanding amount.Changes is cancelled.","Information");
							e.Cell.Value= 0;
							return;
						}
					}

					// Rejects a match larger than what the other rows leave of the selected payment.
					CalcTtlMatchAmt();
					// dCBMatchAmt has just been recomputed including this cell, so subtracting the
					// cell leaves the other rows' total. Example: payment 1000, other rows 700,
					// this entry 400 gives 1000 - (1100 - 400) = 300. That is less than 400, so
					// the entry is refused.
					if(dCBOrgAmt - (dCBMatchAmt - ConvertUtil.ConvertObjToDouble(e.Cell.Value)) < dMatch)
					{
						e.Cell.Row.Cells["Select"].Value =false;
						e.Cell.Row.Cells["MatchAmt"].Value = 0;
						StdMsgBox.GeneralInformation("Not enought paid amount. Changes is cancelled.","Information");
						return;
					}
					// A zero match counts as not matched, so the row is unticked, has no gain or
					// loss and keeps its whole balance.
					if(dMatch == 0)
					{
						e.Cell.Row.Cells["balance"].Value = dBal;
						e.Cell.Row.Cells["Gain_Loss"].Value = 0;
						e.Cell.Row.Cells["Select"].Value =false;
					}
					else
					{
						e.Cell.Row.Cells["balance"].Value = dBal - dMatch;
						// The gain or loss is the match valued at the payment's rate less its
						// value at the invoice's rate. Example: 100 at rates 2.0 and 1.8 gives 200
						// - 180 = 20.
						e.Cell.Row.Cells["Gain_Loss"].Value = dMatch*ConvertUtil.ConvertObjToDouble(dCBOrgRate) - dMatch*ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["rate"].Value);
						e.Cell.Row.Cells["Select"].Value =true;
					}
					// Recomputed again so that the total reflects the accepted value and the row's
					// tick.
					CalcTtlMatchAmt();
				}
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source+ "\n" + ex.Message, "ugInv_BeforeCellUpdate");
			}
			
		}
		/// <summary>
		/// Sums MatchAmt over every row of ugOpenInv into dCBMatchAmt and shows the total. Unlike
		/// CalcTtlNoteAmt, the sign is kept.
		/// </summary>
		private void CalcTtlMatchAmt()
		{
			try
			{
				dCBMatchAmt =0;
				foreach (UltraGridRow r in ugOpenInv.Rows)
				{
					if(ConvertUtil.ConvertStrToDouble(r.Cells["MatchAmt"].Text) != 0)
						dCBMatchAmt += ConvertUtil.ConvertStrToDouble(r.Cells["MatchAmt"].Text) ;				
				}
				lblTtlOpen.Text = dCBMatchAmt.ToString("#,###,###,##0.00");
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "CalcTtlNoteAmt");
			}
		}
		/// <summary>
		/// Allows only one ticked payment. A second tick is undone, and the values captured from
		/// the first row are left in place. A valid tick captures the row's balance, rate and
		/// currency for the open-invoice handlers. When no row is ticked, these values are reset.
		/// </summary>
		private void ugOpen_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			if(e.Cell.Column.Key == "Select")
			{
				int i=0;
				foreach (UltraGridRow r in ugOpen.Rows)
				{
					if(ConvertUtil.ConvertObjToBool(r.Cells["Select"].Text))
						i++;
				}
				if(i > 1)
				{
					e.Cell.Value = false;
					StdMsgBox.GeneralInformation("Cannot select more than 1 Payment Voucher.","Information");
				}
				else if(ConvertUtil.ConvertObjToBool(e.Cell.Text))
				{
					dCBOrgAmt = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["balance"].Value);
					dCBOrgRate = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["rate"].Value);
					sCBOrgCurr = e.Cell.Row.Cells["curr"].Text;
				}
				else if(i == 0)
				{
					dCBOrgAmt = 0;
					// A rate of 1 rather than 0 keeps the division by dCBOrgRate in
					// ugOpenInv_CellChange finite.
					dCBOrgRate = 1.00;
					sCBOrgCurr = "";
				}
			}
		}

		/// <summary>
		/// Saves a note match after a chain of checks, each of which stops the save when it fails.
		/// The checks are edit rights (lacking them also closes the form), user confirmation,
		/// exactly one note and at least one invoice ticked, amounts that tally, and a single
		/// vendor throughout. On success LoadTrxTb is called.
		/// </summary>
		private void butNoteSave_Click(object sender, System.EventArgs e)
		{
			if(rights.Edit == 0)
			{
				StdMsgBox.GeneralInfo("Access Denied...");
				Close();
				return;
			}
			if(!StandardMsgBox.SaveConfirmation())
				return;
			if(!UWinGridUtil.ChkSelectOneRecord(ref ugNote,"Select"))
				return;
			if(!UWinGridUtil.ChkSelectAtLeastOne(ref ugInv,"Select"))
				return;
			if(!ChkNoteTally())
				return;
			if(!ChkSameVen(ref ugNote,ref ugInv))
				return;

			if(SaveMatchNote())
			{
				StdMsgBox.SaveSuccess();
				LoadTrxTb(true,false);
			}
		}
		/// <summary>
		/// Compares the balance of the first ticked note with the sum of TightAmt over the ticked
		/// invoices. Example: a note of 250.004 against tight amounts of 100 and 150.001 rounds to
		/// 250.00 on both sides and passes. Any exception counts as not tallied.
		/// </summary>
		private bool ChkNoteTally()
		{
			bool bSuccess = false;
			double dNote=0;
			double dInvTight = 0;
			try
			{
				foreach (UltraGridRow r in ugNote.Rows)
				{
					if(ConvertUtil.ConvertStrToBool(r.Cells["Select"].Text.ToString()))
					{
						dNote = ConvertUtil.ConvertStrToDouble(r.Cells["Balance"].Text);
						break;
					}
				}
				foreach (UltraGridRow r in ugInv.Rows)
				{
					if(ConvertUtil.ConvertStrToBool(r.Cells["Select"].Text.ToString()))
						dInvTight += ConvertUtil.ConvertStrToDouble(r.Cells["TightAmt"].Text);
				}

				// The note balance must equal the sum of the selected tight amounts, both taken to
				// the cent.
				if(!Round2d(dNote).Equals(Round2d(dInvTight))) 
				{
					StdMsgBox.GeneralErr("Document being matched is not tally.","Information");
					bSuccess = false;
				}
				else
					bSuccess = true;
                
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" +ex.Message,"ChkSelectOneNote");
				bSuccess = false;
			}
			return bSuccess;

		}
		/// <summary>
		/// Checks that every ticked row of ugMatch has the same vendor as the first ticked row of
		/// ugMaster. The master's vendor is read from cust_code when ugMaster is the same grid
		/// object as ugOpen, and from vendor otherwise. The first ticked row whose vendor differs
		/// stops the check with a message.
		/// </summary>
		private bool ChkSameVen(ref UltraGrid ugMaster, ref UltraGrid ugMatch)
		{
			bool bSuccess = false;
			string sCustCode = "";

			try
			{
				foreach (UltraGridRow r in ugMaster.Rows)
				{
					if(ConvertUtil.ConvertStrToBool(r.Cells["Select"].Text.ToString()))
					{
						if(ugMaster == ugOpen)
							sCustCode = r.Cells["cust_code"].Text;
						else
							sCustCode = r.Cells["vendor"].Text;
						break;
					}
				}
				foreach (UltraGridRow r in ugMatch.Rows)
				{
					if(ConvertUtil.ConvertStrToBool(r.Cells["Select"].Text.ToString()))
					{
						if(sCustCode != r.Cells["vendor"].Value.ToString())
						{
							StdMsgBox.GeneralInformation("Documents been matched must belong to the same vendor.","Information");
							return bSuccess;
						}
					}
				}
				bSuccess = true;
                
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" +ex.Message,"ChkSameVen");
				bSuccess = false;
			}
			return bSuccess;


		}
	}
}
