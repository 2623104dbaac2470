/*
 * Drives the two request grids of the matching form. The payment grid picks one payment voucher,
 * and its balance, rate and currency are kept in the form fields dCBOrgAmt, dCBOrgRate and
 * sCBOrgCurr. The invoice grid spreads that amount across invoices. InitializeLayout shapes the
 * invoice grid and adds the Select, balance, Gain_Loss and MatchAmt columns that the handlers
 * below read and write. Ticking an invoice fills MatchAmt from what is left of the payment, and
 * editing MatchAmt recomputes the row balance and gain or loss; CalcTtlReqAmt then re-sums
 * MatchAmt into dCBMatchAmt, which the next tick treats as the amount already taken. ChkDMApNote
 * looks up DMAPNote to tell whether an invoice and a note document are already linked in the
 * current branch.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

using ra.ce.common;
using ra.ce.fin.finLib;
using Infragistics.Win;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
    #region  ## ClassMenu ##
    /// <summary>
    /// Summary description for frmMatching.
    /// </summary>
    public partial class frmMatching : System.Windows.Forms.Form
    {
        #region  Init Layout

        /// <summary>
        /// Runs when the invoice grid lays out its data. It hides bookkeeping columns, captions and
        /// formats the shown ones, then adds the editable columns. Vendor is hidden once txtOpenVen
        /// has text, and currency and rate are hidden when FinancialSetting.bSingleCurr is set.
        /// </summary>
        private void ugReqInvoice_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            #region  Hide Column
            e.Layout.Bands[0].Columns["branch"].Hidden = true;
            e.Layout.Bands[0].Columns["batch_no"].Hidden = true;
            e.Layout.Bands[0].Columns["doc_type"].Hidden = true;
            e.Layout.Bands[0].Columns["trx_date"].Hidden = true;
            e.Layout.Bands[0].Columns["due_date"].Hidden = true;

            e.Layout.Bands[0].Columns["paid_amt"].Hidden = true;
            e.Layout.Bands[0].Columns["full_paid_on"].Hidden = true;
            e.Layout.Bands[0].Columns["paid"].Hidden = true;
            e.Layout.Bands[0].Columns["fr_module"].Hidden = true;
            e.Layout.Bands[0].Columns["dm_posted"].Hidden = true;
            e.Layout.Bands[0].Columns["ap_posted"].Hidden = true;
            e.Layout.Bands[0].Columns["note_amt"].Hidden = true;
            e.Layout.Bands[0].Columns["status"].Hidden = true;
            e.Layout.Bands[0].Columns["irn_no"].Hidden = true;
            #endregion

            #region  Source
            e.Layout.Bands[0].Columns["source"].Header.Caption = "Source";
            e.Layout.Bands[0].Columns["source"].Width = 50;
            #endregion

            #region  Invoice
            e.Layout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
            e.Layout.Bands[0].Columns["doc_no"].Width = 100;
            #endregion

            #region  Vendor
            if (this.txtOpenVen.Text != "")
                e.Layout.Bands[0].Columns["vendor"].Hidden = true;
            else
            {
                e.Layout.Bands[0].Columns["vendor"].Header.Caption = "Vendor";
                e.Layout.Bands[0].Columns["vendor"].Width = 150;
            }
            #endregion

            #region  Invoice Date
            e.Layout.Bands[0].Columns["doc_date"].Header.Caption = "Doc Date";
            e.Layout.Bands[0].Columns["doc_date"].Width = 100;
            e.Layout.Bands[0].Columns["doc_date"].Format = SystemSetting.DateFormat;
            #endregion

            #region   Currency Rate
            if (FinancialSetting.bSingleCurr)
            {
                e.Layout.Bands[0].Columns["currency"].Hidden = true;
                e.Layout.Bands[0].Columns["rate"].Hidden = true;
            }
            else
            {
                e.Layout.Bands[0].Columns["currency"].Header.Caption = "Curr";
                e.Layout.Bands[0].Columns["currency"].Width = 60;
                e.Layout.Bands[0].Columns["rate"].Header.Caption = "Rate";
                e.Layout.Bands[0].Columns["rate"].Width = 120;
                e.Layout.Bands[0].Columns["rate"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
                e.Layout.Bands[0].Columns["rate"].Format = "0.0000";
            }
            #endregion

            #region  Amount
            e.Layout.Bands[0].Columns["amount"].Header.Caption = "Amount";
            e.Layout.Bands[0].Columns["amount"].Width = 100;
            e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["amount"].Format = "0.00";
            #endregion

            // Locks every column that came from the data source. This runs before Select, balance,
            // Gain_Loss and MatchAmt are added, so those columns set their own activation below.
            for (int i = 0; i < e.Layout.Bands[0].Columns.Count; i++) e.Layout.Bands[0].Columns[i].CellActivation = Activation.NoEdit;

            #region  Select

            // Position 0 puts the tick box first. It defaults to false, and it is one of only two
            // editable columns, the other being MatchAmt.
            e.Layout.Bands[0].Columns.Insert(00, "Select");
            e.Layout.Bands[0].Columns["Select"].DataType = (System.Type)System.Type.GetType("System.Boolean");
            e.Layout.Bands[0].Columns["Select"].DefaultCellValue = false;
            e.Layout.Bands[0].Columns["Select"].CellActivation = Activation.AllowEdit;

            #endregion

            #region  Add Columns


            #region  Add Column Balance
            // Unbound column that is not filled here. The handlers below read it as the invoice's
            // remaining outstanding amount and write it back after each match.
            e.Layout.Bands[0].Columns.Add("balance", "Balance");
            e.Layout.Bands[0].Columns["balance"].DataType = (System.Type)System.Type.GetType("System.Double");
            e.Layout.Bands[0].Columns["balance"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["balance"].Width = 100;
            e.Layout.Bands[0].Columns["balance"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["balance"].Format = "0.00";
            #endregion

            #region  Add Column GainLoss
            // Hidden and unbound; holds the exchange difference worked out when MatchAmt is
            // accepted.
            e.Layout.Bands[0].Columns.Add("Gain_Loss", "Gain Loss");
            e.Layout.Bands[0].Columns["Gain_Loss"].DataType = (System.Type)System.Type.GetType("System.Double");
            e.Layout.Bands[0].Columns["Gain_Loss"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["Gain_Loss"].Hidden = true;
            #endregion

            #region  Add Column Match Amt
            // The part of the chosen payment applied to this invoice; CalcTtlReqAmt sums this
            // column over all rows.
            e.Layout.Bands[0].Columns.Add("MatchAmt", "Match Amt");
            e.Layout.Bands[0].Columns["MatchAmt"].DataType = (System.Type)System.Type.GetType("System.Double");
            e.Layout.Bands[0].Columns["MatchAmt"].CellActivation = Activation.AllowEdit;
            e.Layout.Bands[0].Columns["MatchAmt"].Width = 100;
            e.Layout.Bands[0].Columns["MatchAmt"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["MatchAmt"].Format = "0.00";
            #endregion

            #endregion
        }
        #endregion

        #region  After CellUpdate

        /// <summary>
        /// Keeps at most one payment voucher ticked and records the ticked voucher's balance, rate
        /// and curr values for the invoice handlers. A second tick is set back to false with a
        /// message, so the stored values stay those of the first voucher.
        /// </summary>
        private void ugReqPayment_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            if (e.Cell.Column.Key == "Select")
            {
                int rowscount = 0;

                // Counts ticked rows by reading each Select cell's text through ConvertObjToBool.
                foreach (UltraGridRow row in ugReqPayment.Rows)
                {
                    if (ConvertUtil.ConvertObjToBool(row.Cells["Select"].Text) == true) rowscount = rowscount + 1;
                }

                if (rowscount > 1)
                {
                    e.Cell.Value = false;
                    StdMsgBox.GeneralInformation("Cannot select more than 1 Payment Voucher.", "Information");
                    return;
                }

                if (ConvertUtil.ConvertObjToBool(e.Cell.Text) == true)
                {
                    dCBOrgAmt = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["balance"].Value);
                    dCBOrgRate = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["rate"].Value);
                    sCBOrgCurr = e.Cell.Row.Cells["curr"].Text;
                }
                else if (rowscount == 0)
                {
                    // Values are reset only when no voucher is left ticked. A rate of 1 rather
                    // than 0 keeps the division by dCBOrgRate in ugReqInvoice_CellChange finite.
                    dCBOrgAmt = 0;
                    dCBOrgRate = 1;
                    sCBOrgCurr = "";
                }
            }
        }

        /// <summary>
        /// Handles an edit of MatchAmt. It converts the amount to the invoice currency when that
        /// differs from the payment's and checks it against what is still owed. It then writes the
        /// new balance, gain or loss and tick state, and refreshes the total.
        /// </summary>
        private void ugReqInvoice_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "MatchAmt")
                {
                    double dTBalance = 0;
                    double dTBal = 0;
                    double dTBAmt = 0;


                    dTBal = ConvertUtil.ConvertStrToDouble((e.Cell.Row.Cells["balance"].Value).ToString());
                    dTBAmt = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["MatchAmt"].Value);


                    // Outstanding amount from the data columns: amount plus note_amt less
                    // paid_amt, each rounded and the result rounded again. For example, amount
                    // 1000, note_amt 50 and paid_amt 200 give 850.
                    dTBalance =
                        Round2d(Round2d(ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["amount"].Value))
                        + Round2d(ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["note_amt"].Value))
                        - Round2d(ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["paid_amt"].Value)));

                    // When payment and invoice currencies differ, MatchAmt is rescaled by the
                    // payment rate over the invoice rate. With dCBOrgRate 35, row rate 1 and
                    // MatchAmt 10, dTBAmt becomes 350.
                    if (sCBOrgCurr != e.Cell.Row.Cells["currency"].Text)
                    {
                        dTBAmt = ConvertUtil.ConvertObjToDouble(dCBOrgRate) / ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["rate"].Value)
                            * ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["MatchAmt"].Value);
                    }

                    double dTPayAmt =0;
                    
                    // The limit is the outstanding amount worked out above. When that is zero or
                    // below, the current balance cell is used instead.
                    if (dTBalance>0)
                        dTPayAmt=dTBalance;
                    else
                        dTPayAmt=dTBal;

                        // Over the limit, the edit is undone by setting MatchAmt back to 0.
                        // Balance, gain or loss and the total are then left untouched by this
                        // call.
                        if (dTBAmt > dTPayAmt)
                        {
                            //ไม่ให้รายการเกิน Outstanding
                            if (dTBAmt != 0)
                            {
                                StdMsgBox.GeneralInformation("Paid Amount exceed outstanding amount." + "Changes is cancelled.", "Information");
                                e.Cell.Value = 0;
                                return;
                            }
                        }
                        // A zero match unticks the row, clears its gain or loss and gives the
                        // balance back its limit.
                        if (dTBAmt == 0) //ถ้าเป็น 0
                        {
                            e.Cell.Row.Cells["balance"].Value = dTPayAmt;
                            e.Cell.Row.Cells["Gain_Loss"].Value = 0;
                            e.Cell.Row.Cells["Select"].Value = false;
                        }
                        else
                        {
                            // Example: a limit of 850 and dTBAmt 300 leave a balance of 550. With
                            // dCBOrgRate 35 and row rate 34, Gain_Loss is 300*35 - 300*34 = 300.
                            e.Cell.Row.Cells["balance"].Value = dTPayAmt - dTBAmt;
                            e.Cell.Row.Cells["Gain_Loss"].Value = ((dTBAmt * ConvertUtil.ConvertObjToDouble(dCBOrgRate)) - (dTBAmt * ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["rate"].Value)));
                            e.Cell.Row.Cells["Select"].Value = true;
                        }
                        // Runs after every accepted change, so dCBMatchAmt and lblTotalReq agree
                        // with the grid before the next tick.
                        CalcTtlReqAmt();
                }
            }
            catch (Exception er)
            {
                // Any conversion or cell-lookup error is shown under this handler's name, and the
                // row keeps whatever values were already written.
                StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "ugReqInvoice_AfterCellUpdate");
            }
        }
        #endregion

        #region  Calc. Total of Grid Request

        /// <summary>
        /// Sums the nonzero MatchAmt texts of every invoice row into the form field dCBMatchAmt.
        /// ugReqInvoice_CellChange subtracts that total from dCBOrgAmt to find what the payment
        /// still has left.
        /// </summary>
        private void CalcTtlReqAmt()
        {
            try
            {
                dCBMatchAmt = 0;
                foreach (UltraGridRow row in ugReqInvoice.Rows)
                {
                    if (ConvertUtil.ConvertStrToDouble(row.Cells["MatchAmt"].Text) != 0)// if Matching Amount Have Data
                        dCBMatchAmt = dCBMatchAmt + ConvertUtil.ConvertStrToDouble(row.Cells["MatchAmt"].Text);
                }
                // Shows the total with thousands separators and two decimals, so 1234.5 appears as
                // 1,234.50.
                lblTotalReq.Text = dCBMatchAmt.ToString("#,###,###,##0.00");
            }
            catch (Exception er)
            {
                // On error the label keeps its previous text, while dCBMatchAmt may hold a partial
                // sum.
                StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "CalcTtlReqAmt");
            }
        }
        #endregion

        #region.................  CellChange  ...................

        /// <summary>
        /// Reacts to the Select tick while it is being edited. Ticking proposes a MatchAmt, and
        /// unticking hands the matched amount back to the balance.
        /// </summary>
        private void ugReqInvoice_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {

            // Every other column is ignored, including MatchAmt, whose edits are handled in
            // ugReqInvoice_AfterCellUpdate.
            if (e.Cell.Column.Key.ToString() != "Select") return;

            try
            {
                if (ConvertUtil.ConvertObjToBool(e.Cell.Text) == true)
                {
                    // When currencies differ, the balance is turned into the payment currency
                    // using the invoice rate over the payment rate. This is the inverse of the
                    // conversion in ugReqInvoice_AfterCellUpdate.
                    double dTBalance = ConvertUtil.ConvertStrToDouble((e.Cell.Row.Cells["balance"].Value).ToString());
                    if (sCBOrgCurr != e.Cell.Row.Cells["Currency"].Text)
                    {
                        dTBalance = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["rate"].Value) / ConvertUtil.ConvertObjToDouble(dCBOrgRate)
                        * dTBalance;
                    }
                    // The row takes its whole balance when that is less than what the payment has
                    // left, and otherwise only the remainder. With dCBOrgAmt 1000, dCBMatchAmt 700
                    // and balance 500, the remainder 300 is smaller, so MatchAmt becomes 300.
                    if (dTBalance < (dCBOrgAmt - dCBMatchAmt))
                        e.Cell.Row.Cells["MatchAmt"].Value = dTBalance;
                    else
                    {
                        // When nothing of the payment remains, the tick is undone rather than
                        // matching zero or less.
                        if ((dCBOrgAmt - dCBMatchAmt) <= 0)
                        {
                            e.Cell.Row.Cells["Select"].Value = false;
                            StdMsgBox.GeneralInformation("Not enought paid amount. Changes is cancelled.", "Information");
                            return;
                        }
                        e.Cell.Row.Cells["MatchAmt"].Value = (dCBOrgAmt - dCBMatchAmt);
                    }
                }
                else
                {

                    // Unticking adds MatchAmt back to the balance, converted by the payment rate
                    // over the invoice rate when currencies differ, and then clears MatchAmt.
                    if (sCBOrgCurr != e.Cell.Row.Cells["currency"].Text)
                    {
                        //ให้นำจำนวนเงิน มาที่ balance เหมือนเดิม
                        e.Cell.Row.Cells["balance"].Value = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["balance"].Value)
                            + (ConvertUtil.ConvertObjToDouble(dCBOrgRate) / ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["rate"].Value)
                            * ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["MatchAmt"].Value));
                    }
                    else
                    {
                        e.Cell.Row.Cells["Balance"].Value = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["balance"].Value)
                                                                 + ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["MatchAmt"].Value);
                    }
                    e.Cell.Row.Cells["MatchAmt"].Value = 0;
                }
            }
            catch (Exception er)
            {
                StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "ugReqInvoice_CellChange");
            }

        }
        #endregion

        #region  Check DMApNote

        /// <summary>
        /// Returns true only when the query runs and finds no DMAPNote row that links this invoice
        /// source and document to this note source and document in the branch Profile.pBranch. A
        /// found link, a failed query or an exception each return false after a message to the
        /// user.
        /// </summary>
        private bool ChkDMApNote(string sInvSource, string sInvDoc, string sNoteSource, string sNoteDoc)
        {
            bool bRetVal = false;
            bool bReturn = false;
            string sSQLCmd = "";

            try
            {
                // Each value goes through SqlQuote before it is placed inside the quoted literals.
                sSQLCmd = "select inv_doc,note_doc from DMAPNote "
                       + "where inv_doc='" + SqlQuote(sInvDoc) + "' "
                       + "and inv_source='" + SqlQuote(sInvSource) + "' "
                       + " and note_source='" + SqlQuote(sNoteSource) + "' "
                       + "and note_doc='" + SqlQuote(sNoteDoc) + "' "
                       + "and branch='" + SqlQuote(Profile.pBranch) + "'";
                // RecordExist reports a failed query through its return value and a found row
                // through bRetVal. On failure its error text is shown.
                if (!ceSqlMethod.sqlFinance.RecordExist(sSQLCmd, ref bRetVal))
                {
                    StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "ChkDMApNote");
                    return bReturn;
                }

                if (bRetVal)
                {
                    StdMsgBox.GeneralInfo("This invoice no: " + sInvDoc + " already tight with reciept no: " + sNoteDoc);
                    bReturn = false;
                }
                else
                {
                    bReturn = true;
                }
            }
            catch (Exception er)
            {
                StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "AddInvArOrgDoc");
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a SQL string literal, turning A'B
        /// into A''B. Null comes back as null, which the string concatenation above renders as
        /// empty text.
        /// </summary>
        private static string SqlQuote(string sValue)
        {
            return sValue == null ? sValue : sValue.Replace("'", "''");
        }
        #endregion
    }
    #endregion
}
