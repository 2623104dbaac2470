/*
 * Moves request-payment data between the form's DataSet tables and the grids. On edit,
 * AssignRequestinfo copies the stored HCBItm rows into the CBClone working table. GetItemRequest
 * folds HCBItmReqpayment rows into APItm lines. At save time, SaveReqDMAPNote and SaveHcbItm
 * rebuild DMAPNote and HCBItm from CBClone. Along the way, UpdateTightReqInvoice or
 * UpdateTightReqInvFullPaidDate sets the paid state of the matching DMAPBoth invoice row. All of
 * them share the ds DataSet, the bAdd flag and the form's text boxes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

using DevExpress.XtraGrid;
using DevExpress.XtraEditors;

using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinTabControl;
using ra.ce.fin.finLib;
using ra.ce.common;
using ra.ce.fin.ap;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	public partial class frmAPEntries_NewCC : System.Windows.Forms.Form
	{

		/// <summary>
		/// In add mode, returns true and leaves CBClone alone. Otherwise it appends one CBClone row
		/// per HCBItm row, copying twelve columns. It does not clear CBClone first, so each call
		/// adds to whatever rows are already there. Any exception is shown in a message box and the
		/// method returns false.
		/// </summary>
		private bool AssignRequestinfo()
		{
			bool bSuccess = false;
			System.Data.DataRow[] drarrCBItm  = null;

			try
			{
				if(bAdd)
					return true;

				
				DataRow drCBClone;
				foreach(DataRow drCBItmReq in ds.Tables["HCBItm"].Rows)
				{
					drCBClone = ds.Tables["CBClone"].NewRow();
					drCBClone["branch"] = drCBItmReq["branch"];
					drCBClone["Inv_source"] = drCBItmReq["inv_source"];
					drCBClone["inv_doc"] = drCBItmReq["inv_doc"];
					drCBClone["source"] = drCBItmReq["source"];
					drCBClone["doc_no"] = drCBItmReq["doc_no"];
					drCBClone["cb_type"] = drCBItmReq["cb_type"];
					drCBClone["batch_no"] = drCBItmReq["batch_no"];
					drCBClone["inv_rate"] = drCBItmReq["inv_rate"];
					drCBClone["inv_curr"] = drCBItmReq["inv_curr"];
					drCBClone["amount"] = drCBItmReq["amount"];
					drCBClone["gainloss"] = drCBItmReq["gainloss"];
					drCBClone["trx_type"] = drCBItmReq["trx_type"];

					ds.Tables["CBClone"].Rows.Add(drCBClone);
					
				}
				bSuccess = true;
			}
			catch(Exception err)
			{
				StdMsgBox.GeneralErr(err.Source+"\n"+err.Message,"AssignRequestinfo");
				bSuccess = false;
			}
			return bSuccess;
		}


		/// <summary>
		/// Allows one selected row and multi-column sorting by header click. It hides nine
		/// bookkeeping columns and leaves source, doc_no and amount visible with captions. These
		/// take visible positions 0, 1 and 3 among themselves.
		/// </summary>
		private void ugReqPayment_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Override.HeaderClickAction       = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			e.Layout.Override.MaxSelectedRows         = 1;
			e.Layout.AutoFitColumns					 = true;
			e.Layout.Override.CellAppearance.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
		
			e.Layout.Bands[0].Columns["branch"].Hidden = true;
			e.Layout.Bands[0].Columns["inv_source"].Hidden = true;
			e.Layout.Bands[0].Columns["inv_doc"].Hidden = true;
			e.Layout.Bands[0].Columns["batch_no"].Hidden = true;
			e.Layout.Bands[0].Columns["cb_type"].Hidden = true;
			e.Layout.Bands[0].Columns["trx_type"].Hidden = true;
            e.Layout.Bands[0].Columns["inv_curr"].Hidden = true;
            e.Layout.Bands[0].Columns["inv_rate"].Hidden = true;
            e.Layout.Bands[0].Columns["gainloss"].Hidden = true;

			e.Layout.Bands[0].Columns["source"].Header.Caption = "Source";
			e.Layout.Bands[0].Columns["source"].Width = 40;
			e.Layout.Bands[0].Columns["source"].Header.VisiblePosition = 0;

			e.Layout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
			e.Layout.Bands[0].Columns["doc_no"].Width = 130;
			e.Layout.Bands[0].Columns["doc_no"].Header.VisiblePosition = 1;

			e.Layout.Bands[0].Columns["amount"].Header.Caption = "Amount Outstanding";
			e.Layout.Bands[0].Columns["amount"].Width = 100;
			e.Layout.Bands[0].Columns["amount"].Format = "#,##0.00";
            e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			e.Layout.Bands[0].Columns["amount"].Header.VisiblePosition = 3;

			// Setting NoEdit on every column of every band makes the grid display-only, so rows
			// change only through code such as btnDelReqPayment_Click.
			foreach(Infragistics.Win.UltraWinGrid.UltraGridBand band in e.Layout.Bands)
			{
				foreach(Infragistics.Win.UltraWinGrid.UltraGridColumn col in band.Columns) 
				{ 
					col.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit; 
 				} 
			}
		}


		/// <summary>
		/// Merges the stored request-payment lines for the current branch, document and source into
		/// APItm. Each line is keyed by gl_code and added to the matching APItm line if there is
		/// one.
		/// </summary>
		private void GetItemRequest(string docno,string source)
		{
			string strSql="";
            // Single quotes in each value are doubled so they stay inside the SQL string literals.
            strSql = "Select * from HCBItmReqpayment where branch='" + (ra.ce.common.Profile.pBranch ?? "").Replace("'", "''") + "' and doc_no='" + (docno ?? "").Replace("'", "''") + "' and source='"+(source ?? "").Replace("'", "''")+"'";
			// OpenTable fills HCBItmReqpayment inside ds through the ref argument. On failure the
			// error text is shown and APItm is left unchanged.
			if (!ceSqlMethod.sqlFinance.OpenTable("HCBItmReqpayment", strSql, ref this.ds))
			{				
				StdMsgBox.GeneralInfo(ceSqlMethod.sqlFinance.GetErrorMsg);
			}
			else
			{
				if (ds.Tables["HCBItmReqpayment"].Rows.Count > 0)
				{
					foreach(DataRow drReqItm in  ds.Tables["HCBItmReqpayment"].Rows)
					{
						DataRow drEditItm = null;
                         
						// The filter matches on the fixed batch, the form's source and doc, and
						// the trimmed gl_code. A row added in an earlier pass of this loop is
						// found too.
						System.Data.DataRow[] drarrAPItmEdit  = ds.Tables["APItm"].Select("branch='"+ra.ce.common.Profile.pBranch+"' and batch_no='"+HardCodeBatchNo+"' and source='"+txtSource.Text+"' and doc_no='"+txtDoc.Text+"' and gl_code='"+drReqItm["gl_code"].ToString().Trim()+"'");						
						// Example: two request lines with the same gl_code and amounts 100 and 50.
						// The first pass creates an APItm line of 100, and the second pass finds
						// it and raises it to 150.
						if (drarrAPItmEdit.Length == 0)
						{
							drEditItm  = ds.Tables["APItm"].NewRow();
							drEditItm["branch"] = ra.ce.common.Profile.pBranch;
							drEditItm["batch_no"]		= HardCodeBatchNo;//HardCode
							drEditItm["source"]		= txtSource.Text ;
							drEditItm["doc_no"]		= txtDoc.Text ;
							drEditItm["vendor"]			= txtVen.Text;
							// GetMaxLineNo supplies the line number from the existing line_no
							// values in APItm.
							drEditItm["line_no"]		= ra.ce.common.DataUtil.GetMaxLineNo(ds.Tables["APItm"], "line_no");
							drEditItm["currency"]		= txtCurrency.Text;
							drEditItm["rate"]			= ra.ce.common.ConvertUtil.ConvertStrToDouble(NumRate.Text);
							drEditItm["gl_code"]		= drReqItm["gl_code"].ToString().Trim();
							drEditItm["gl_desc"]		= drReqItm["descr"].ToString().Trim();
							// The amount is parsed from trimmed text, so an empty or non-numeric
							// value throws. This method has no catch, so the exception reaches the
							// caller.
							drEditItm["amount"]			= System.Convert.ToDouble(drReqItm["amount"].ToString().Trim());

							ds.Tables["APItm"].Rows.Add(drEditItm);
						}
						else
						{
							drEditItm = drarrAPItmEdit[0];
							double dAmt = System.Convert.ToDouble(drEditItm["amount"]) + System.Convert.ToDouble(drReqItm["amount"].ToString().Trim());
							drEditItm["amount"] = dAmt;							
						}												
					}
				}	
			}
		}


		/// <summary>
		/// Rebuilds the DMAPNote rows for this document from CBClone and updates each referenced
		/// invoice in DMAPBoth. It returns true at once when GetDocType reports "C" for the source.
		/// Any lookup or update failure returns false part way. Rows already added or deleted in ds
		/// are not rolled back.
		/// </summary>
		private bool SaveReqDMAPNote()
		{
			bool bSuccess = false;
			DataRow drInvoice=null;
			string C_Branch = "";
			string C_invSource = "";
			string C_invDoc = "";
			string C_NoteSource = "";
			string C_NoteDoc = "";
			double dAmt = 0;
			double dNewAmt = 0;
			double dTotalAmt = 0;		
			double dTotalNewAmt = 0;
			try
			{
				//if AR note dun save
				if (finLib.SqlUtil.GetDocType(txtSource.Text)=="C")
					return true;

				//Delete all the records
				string strWhere = "branch='"+ra.ce.common.Profile.pBranch+"' and inv_source='"+txtSource.Text+"' and inv_doc='"+txtDoc.Text+"'";		
				// Delete only marks rows already loaded from the database, while rows added since
				// the last AcceptChanges are removed outright.
				DataRow[] drarrRows = ds.Tables["DMAPNote"].Select(strWhere);
				foreach (DataRow dr in drarrRows) dr.Delete();

				
				for(int i=0; i < ds.Tables["CBClone"].Rows.Count; i++)
				{
					C_Branch	= ds.Tables["CBClone"].Rows[i]["branch"].ToString();
					C_invSource	= ds.Tables["CBClone"].Rows[i]["inv_source"].ToString();					
					C_invDoc	= ds.Tables["CBClone"].Rows[i]["inv_doc"].ToString();					
					dAmt		= ra.ce.common.ConvertUtil.ConvertObjToDouble(ds.Tables["CBClone"].Rows[i]["amount"]);
					C_NoteSource= ds.Tables["CBClone"].Rows[i]["source"].ToString();					
					C_NoteDoc	= ds.Tables["CBClone"].Rows[i]["doc_no"].ToString();	
					// This total is taken from the ug grid's amount column, not from ugReqPayment.
					dTotalAmt	= ra.ce.common.UWinGridUtil.CalTotal(ref ug, "amount");
					//check is it a full pay or overpaid?
					string strCheckPaid = "Select count(*) from DMAPBoth where doc_no ='" + C_invDoc.Replace("'", "''") + "' AND source = '" + C_invSource.Replace("'", "''") + "' AND branch ='" + C_Branch.Replace("'", "''") + "' AND vendor = '" + (txtVen.Text ?? "").Replace("'", "''") + "' and paid = 0";
					int iCountFullPaid = 0;
					// If the count query fails, the error is shown and the save stops with false.
					if (!ceSqlMethod.sqlFinance.ExecuteScalarNumRec(strCheckPaid, ref iCountFullPaid))
					{
						StdMsgBox.GeneralErr(ceSqlMethod.sqlFinance.GetErrorMsg,"Checking Full Paid");
						return bSuccess;
					}
					bool bFullPaid = true;
					if (ds.Tables["DMAPBoth"].Rows.Count > 0)
						bFullPaid = (ra.ce.common.ConvertUtil.ConvertObjToDouble(ds.Tables["DMAPBoth"].Rows[0]["paid_amt"])==0 ? false: true);
					

					DataRow drDetNote = ds.Tables["DMAPNote"].NewRow();
					drDetNote["branch"]    = ra.ce.common.Profile.pBranch;
					drDetNote["inv_source"]= C_invSource;
					drDetNote["inv_doc"]   = C_invDoc;
					drDetNote["vendor"]    = txtVen.Text;
					drDetNote["note_source"]  = C_NoteSource;
					drDetNote["note_doc"]     = C_NoteDoc;
					// The date is stored as text in dd/MMM/yyyy form, and the month abbreviation
					// follows the current culture.
					drDetNote["note_doc_date"]= DocDate.Value.ToString("dd/MMM/yyyy");
					// Single-currency setups always store a rate of 1.0, otherwise the rate box
					// text is parsed.
					drDetNote["rate"]	      = (finLib.FinancialSetting.bSingleCurr.Equals(true)? 1.0 : ra.ce.common.ConvertUtil.ConvertStrToDouble(NumRate.Text.ToString()));
                    drDetNote["doc_type"]     = "P";
					drDetNote["amount"]    = dAmt;
					drDetNote["is_open"]   = false;
					drDetNote["match_by"]  = ra.ce.common.Profile.pUser;
					
					ds.Tables["DMAPNote"].Rows.Add(drDetNote);
					
					// In add mode the invoice update always runs. UpdateTightReqInvoice ignores
					// its two amount arguments and takes paid_amt from the ugReqPayment total.
					if (bAdd)
					{
						if (!UpdateTightReqInvoice(C_Branch, C_invSource,C_invDoc,dAmt,0))
                            return bSuccess;
					}
					else
					{
						// This search runs over DMAPNote, which by now holds the row just added
						// for this invoice and vendor.
						if (!ra.ce.common.DataUtil.FindRec(ref drInvoice, ds.Tables["DMAPNote"], "branch='"+ra.ce.common.Profile.pBranch+"' and inv_source='"+C_invSource+"' and inv_doc='"+C_invDoc+"' and vendor='"+txtVen.Text+"'"))
						{
							StdMsgBox.GeneralErr(ra.ce.common.DataUtil.errMsg, "FindRec");
							return bSuccess;
						}
					
						if(drInvoice != null)
						{
							dTotalNewAmt = dTotalAmt;
								
							dNewAmt += dTotalNewAmt;
			
							// Both sides are rounded to two decimals before comparing. Example: a
							// CBClone amount of 500.004 and a ug total of 500.00 both become
							// 500.00. That takes the full-paid-date branch and leaves paid_amt
							// alone.
							if (round2d(dAmt) != round2d(dTotalNewAmt))
							{
								if (!UpdateTightReqInvoice(C_Branch, C_invSource,C_invDoc,dAmt, dTotalNewAmt))
									return bSuccess;
							}
						
							else
							{
								if (!UpdateTightReqInvFullPaidDate(C_Branch, C_invSource, C_invDoc, txtVen.Text))
									return bSuccess;
							}

							// Only the found DMAPNote row's date is refreshed here. The other
							// columns keep the values set above.
							drInvoice["note_doc_date"]= DocDate.Value.ToString("dd/MMM/yyyy");
						}
					}
				}
				bSuccess = true;
			}
			catch(Exception exc)
			{
				StdMsgBox.GeneralErr(exc.Source+"\n"+exc.Message,"SaveDMAPNote");
				bSuccess = false;
			}
			return bSuccess;
		}


        /// <summary>
        /// Replaces this document's HCBItm rows with copies of the CBClone rows, mirroring
        /// AssignRequestinfo in the other direction. This means CBClone must hold the final set of
        /// lines before it is called.
        /// </summary>
        private bool SaveHcbItm()
        {
            bool bSuccess = false;
            try
            {
                string strWhere = "branch='" + ra.ce.common.Profile.pBranch + "' and inv_source='" + txtSource.Text + "' and inv_doc='" + txtDoc.Text + "'";
                DataRow[] drarrHcbItm = ds.Tables["HCBItm"].Select(strWhere);
                foreach (DataRow dr in drarrHcbItm)
                    dr.Delete();

                DataRow drEditHcbItm;
                // DataTableCollection lookup falls back to a case-insensitive match, so "CBCLONE"
                // resolves to CBClone as long as no other table differs from it only by case.
                foreach (DataRow dr in ds.Tables["CBCLONE"].Rows)
                {
                    drEditHcbItm = ds.Tables["HCBItm"].NewRow();
                    drEditHcbItm["branch"] = dr["branch"];
                    drEditHcbItm["Inv_source"] = dr["inv_source"];
                    drEditHcbItm["inv_doc"] = dr["inv_doc"];
                    drEditHcbItm["source"] = dr["source"];
                    drEditHcbItm["doc_no"] = dr["doc_no"];
                    drEditHcbItm["cb_type"] = dr["cb_type"];
                    drEditHcbItm["batch_no"] = dr["batch_no"];
                    drEditHcbItm["inv_rate"] = dr["inv_rate"];
                    drEditHcbItm["inv_curr"] = dr["inv_curr"];
                    drEditHcbItm["amount"] = dr["amount"];
                    drEditHcbItm["gainloss"] = dr["gainloss"];
                    drEditHcbItm["trx_type"] = dr["trx_type"];
                    
                    ds.Tables["HCBItm"].Rows.Add(drEditHcbItm);
                }

                bSuccess = true;
            }
            catch (Exception exc)
            {
                StdMsgBox.GeneralErr(exc.Source + "\n" + exc.Message, "SaveHcbItm");
                bSuccess = false;
            }
            return bSuccess;
        }



        /// <summary>
        /// Finds the DMAPBoth row by branch, source and doc number and sets its paid_amt and paid
        /// state. It returns false with a message when the lookup fails or no row matches.
        /// </summary>
        private bool UpdateTightReqInvoice(string invBranch, string invSource, string invDoc, double oldAmt, double newAmt)
        {
            bool bSuccess = false;
            DataRow drRow = null;
            try
            {
                if (!ra.ce.common.DataUtil.FindRec(ref drRow, ds.Tables["DMAPBoth"], "branch = '" + invBranch + "' and source='" + invSource + "' and doc_no='" + invDoc + "'"))
                {
                    StdMsgBox.GeneralErr(ra.ce.common.DataUtil.errMsg, "FindRec");
                    return bSuccess;
                }

                if (drRow != null)
                {
                    // paid_amt is replaced with the current ugReqPayment total, not increased by
                    // it, so repeated calls give the same result.
                    double dAmt = ra.ce.common.UWinGridUtil.CalTotal(ref ugReqPayment, "amount");

                    drRow["paid_amt"] = dAmt;

                    // Fully paid means amount plus note_amt minus paid_amt is zero,
                    // compared after rounding to 2 decimals. For example, 1000 + (-200) - 800 = 0
                    // sets paid and stamps the document date; any remainder clears paid and nulls
                    // full_paid_on.
                    if (Round2d(ra.ce.common.ConvertUtil.ConvertObjToDouble(drRow["amount"]) + ra.ce.common.ConvertUtil.ConvertObjToDouble(drRow["note_amt"]) - ra.ce.common.ConvertUtil.ConvertObjToDouble(drRow["paid_amt"])) == 0)
                    {
                        drRow["paid"] = true;
                        drRow["full_paid_on"] = DocDate.Value.ToString("dd/MMM/yyyy");
                    }
                    else
                    {
                        drRow["paid"] = false;
                        drRow["full_paid_on"] = System.DBNull.Value;
                    }
                }
                else
                {
                    StdMsgBox.GeneralInformation("Unable to find Invoice " + invDoc + " in DMAPBothTb.", "FindRec");
                    return bSuccess;
                }
                bSuccess = true;
            }
            catch (Exception exc)
            {
                StdMsgBox.GeneralErr(exc.Source + "\n" + exc.Message, "UpdateTightInvoice");
                bSuccess = false;
            }
            return bSuccess;

        }


        /// <summary>
        /// Marks the DMAPBoth invoice fully paid or moves its full-paid date forward, without
        /// touching paid_amt. Missing rows and lookup failures return false with a message, as in
        /// UpdateTightReqInvoice.
        /// </summary>
        private bool UpdateTightReqInvFullPaidDate(string invBranch, string invSource, string invDoc, string vendor)
        {
            bool bSuccess = false;

            DataRow drRow = null;
            try
            {
                if (!ra.ce.common.DataUtil.FindRec(ref drRow, ds.Tables["DMAPBoth"], "branch = '" + invBranch + "' and source='" + invSource + "' and doc_no='" + invDoc + "'"))
                {
                    StdMsgBox.GeneralErr(ra.ce.common.DataUtil.errMsg, "FindRec");
                    return bSuccess;
                }

                if (drRow != null)
                {
                    if (ra.ce.common.ConvertUtil.ConvertObjToBool(drRow["paid"]) == false)
                    {
                        // This balance is compared exactly, without the two-decimal rounding
                        // UpdateTightReqInvoice applies. Any tiny floating remainder therefore
                        // leaves the invoice unpaid.
                        if (ra.ce.common.ConvertUtil.ConvertObjToDouble(drRow["amount"]) + ra.ce.common.ConvertUtil.ConvertObjToDouble(drRow["note_amt"]) - ra.ce.common.ConvertUtil.ConvertObjToDouble(drRow["paid_amt"]) == 0)
                        {
                            drRow["paid"] = true;
                            drRow["full_paid_on"] = DocDate.Value.ToString("dd/MMM/yyyy");
                        }
                    }
                    else
                    {
                        // For an invoice already marked paid, full_paid_on only moves later: it
                        // takes the document date when that date is after the stored one, and is
                        // never moved back.
                        if (DocDate.Value > ra.ce.common.ConvertUtil.ConvertObjToDateTime(drRow["full_paid_on"]))
                            drRow["full_paid_on"] = DocDate.Value.ToString("dd/MMM/yyyy");
                    }

                }
                else
                {
                    StdMsgBox.GeneralInformation("Unable to find Invoice " + invDoc + " in DMAPBothTb.", "FindRec");
                    return bSuccess;
                }
                bSuccess = true;
            }
            catch (Exception exc)
            {
                StdMsgBox.GeneralErr(exc.Source + "\n" + exc.Message, "UpdateTightInvoice");
                bSuccess = false;
            }
            return bSuccess;
        }

        #region Event Function

        /// <summary>
        /// Removes the selected request-payment row from the grid along with any JobInfoClone rows
        /// tied to its document, then refreshes the total box.
        /// </summary>
        private void btnDelReqPayment_Click(object sender, System.EventArgs e)
        {

            string strDocNo = "";
            DataRow[] drJob = null;
            
            if (ugReqPayment.Selected.Rows.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Please select record to delete", "Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            if (ugReqPayment.Selected.Rows.Count > 0)
            {
                // The document number comes from the active row. With one row selectable this is
                // normally the selected row.
                strDocNo = ugReqPayment.ActiveRow.Cells["doc_no"].Value.ToString().Trim();

                if (ds.Tables["JobInfoClone"].Rows.Count > 0)
                {
                    // CheckJobNo returns the job rows for this document through drJob. Every
                    // JobInfoClone row in this branch carrying one of those job numbers is then
                    // marked deleted.
                    CheckJobNo(strDocNo, ref drJob);
                    if(drJob != null)
                    {
                        for (int i = 0; i < drJob.Length; i++)
                        {
                            DataRow[] drArrYes = ds.Tables["JobInfoClone"].Select("branch='" + ra.ce.common.Profile.pBranch + "' and job_no='" + drJob[i]["job_no"].ToString().Trim() + "'");
                            if (drArrYes.Length > 0)
                            {
                                foreach (DataRow drDel in drArrYes)
                                {
                                    drDel.Delete();
                                }
                            }
                        }
                    }
                }


                // Passing false suppresses the grid's own delete confirmation prompt.
                ugReqPayment.DeleteSelectedRows(false);
                // The total is recomputed from the remaining rows and shown in the configured
                // amount format.
                double dAmt = ra.ce.common.UWinGridUtil.CalTotal(ref ugReqPayment, "amount");
                txtTotal.Text = dAmt.ToString(FinancialSetting.AmountFormat);
            }
        }

        
        #endregion

        /// <summary>
        /// Math.Round without a mode rounds midpoints to even. For example, 0.125 becomes 0.12, not
        /// 0.13.
        /// </summary>
        private double Round2d(double num)
        {
            return System.Math.Round(num, 2);
        }

        /// <summary>
        /// The other-job group box is shown only while the checkbox is ticked.
        /// </summary>
        private void chkOtherJob_CheckedChanged(object sender, EventArgs e)
        {
            grpBoxOthers.Visible = chkOtherJob.Checked;
        }

	

	}//end class frmAPEntries_NewCC
}//end namespace
