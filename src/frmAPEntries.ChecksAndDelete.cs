/*
 * Validates an accounts-payable entry before saving, and deletes one by archiving its rows. All
 * changes are staged in the form's shared DataSet `ds`, then written to the finance database in
 * one transaction. The check methods (`ChkMandatory`, `ChkMustMandatory`, `ChkPrimary`,
 * `ChkTightTotal`) each return false after showing their own message. Deletion runs `DeleteRec`,
 * whose helpers edit `ds` in memory: they copy items, the header and job links into the matching
 * "C" tables, mark rows deleted and flag the DMAPBoth status. `UpdateAllTb` then pushes every
 * staged table, rolling back on the first failure. `UpdateTightInvFullPaidDate` loads the DMAPBoth
 * row of a tied invoice into a "TightInvoice" table, which `UpdateAllTb` writes back when that
 * table exists.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using Infragistics.Win.UltraWinComboEditor;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinMaskedEdit;
using System.Drawing.Design;
using SolvoRio;
using SolvoRio.BRINENOMarineSys.Access;

using ra.ce.common;
using ra.ce.fin.finLib;
using ra.ce.fin.finMasterLib;
using ra.ce.fin.apLib;
using ra.ce.fin.cbLib;
using ceSqlMethod = ra.ce.common.ceSqlMethod;


namespace ra.ce.fin.ap
{
	/// <summary>
	/// Summary description for frmAPEntries.
	/// </summary>
	public partial class frmAPEntries : System.Windows.Forms.Form
	{
		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. A'B
		/// becomes A''B; null becomes an empty string.
		/// </summary>
		private static string EscapeSqlValue(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// Marks a tied invoice as fully paid once its balance reaches zero, or moves its full-paid
		/// date forward. The edited row stays in `ds` and is written later by the TightInvoice step
		/// of `UpdateAllTb`. Returns false after showing a message when loading or lookup fails.
		/// </summary>
		private bool UpdateTightInvFullPaidDate(string invBranch, 
											  string invSource, 
											  string invDoc, 
											  string vendor )
		{
			bool flag = false;
			DataRow DocRow=null;
			try
			{
				// The invoice is keyed by branch, source and doc number; the same three values are
				// reused below as a DataTable filter without the Select prefix.
				string filter="Select * from DMAPBoth where branch = '" + EscapeSqlValue(invBranch) +
							"' and source='" + EscapeSqlValue(invSource) +
							"' and doc_no='" + EscapeSqlValue(invDoc) + 
							"'";

                // Loads the matching DMAPBoth row into a table named TightInvoice inside `ds`,
                // through the DMAPBoth adapter that `UpdateAllTb` later uses to save it.
                if (!ceSqlMethod.sqlFinance.OpenTableAppend("TightInvoice", filter, ref ds, ref APAdapter.adDMAPBoth))
				{
					StdMsgBox.OpenTableErr( ceSqlMethod.sqlFinance.GetErrorMsg, "TightInvoice");
					return flag;
				}

				DataTable TightInvTb=ds.Tables["TightInvoice"];
				filter="branch = '" + EscapeSqlValue(invBranch) +
							"' and source='" + EscapeSqlValue(invSource) +
							"' and doc_no='" + EscapeSqlValue(invDoc) + 
							"'";
				// A false return means the lookup itself failed; a missing row is reported
				// separately below when `DocRow` stays null.
				if (!DataUtil.FindRec(ref DocRow, TightInvTb, filter ))
				{
					StdMsgBox.GeneralErr(DataUtil.errMsg, "FindRec");
					return flag;
				}
				
				if(DocRow !=null)
				{
					// Balance is amount plus note amount minus paid amount, compared exactly to
					// zero. For example, 100 + (-20) - 80 = 0 sets paid and stamps the entry's
					// document date.
					if (!ConvertUtil.ConvertObjToBool(DocRow["paid"])) 
					{
						if (ConvertUtil.ConvertObjToDouble(DocRow["amount"])+
							ConvertUtil.ConvertObjToDouble(DocRow["note_amt"])-                          
							ConvertUtil.ConvertObjToDouble(DocRow["paid_amt"])==0)
						{
							DocRow["paid"]=true;
							// The date is stored as text in dd/MMM/yyyy form, not as a DateTime
							// value.
							DocRow["full_paid_on"]=DocDate.Value.ToString("dd/MMM/yyyy");
						}
						
					}
					else
					{
						// For an invoice already paid, the full-paid date only ever moves later.
						// An entry dated before the stored date leaves it unchanged.
						if ( DocDate.Value > ConvertUtil.ConvertObjToDateTime(DocRow["full_paid_on"]))
							DocRow["full_paid_on"]=DocDate.Value.ToString("dd/MMM/yyyy");
					}
				}
				else
				{
					StdMsgBox.GeneralInformation("Unable to find Invoice " + invDoc +" in DMAPBothTb.", "FindRec");
					return flag;
				}
				flag=true;
			}
			catch (Exception e)
			{
				StdMsgBox.GeneralErr(e.Source + "\n" + e.Message, "UpdateTightInvoice");
				flag=false;
			}
			return flag;
		}
		
		/// <summary>
		/// Basic save checks: a vendor, at least one item line, a nonzero grid total, and no line
		/// with a GL code but a zero amount. Each failure returns whatever `MandatoryFail` returns,
		/// after it has shown its message.
		/// </summary>
		private bool ChkMandatory()
		{
			if (txtVen.Text.Trim()=="")
				return StandardMsgBox.MandatoryFail(ref txtVen,"Vendor");
			else if (ds.Tables["APItm"].Rows.Count == 0) 
				return StdMsgBox.MandatoryFail(ref butNew2,"Item");
			else
			{
                //Check total charges is 0 or not
                double nTot = UWinGridUtil.CalTotal(ref ug, "amount");
                if (nTot == 0)
					return StdMsgBox.MandatoryFail(ref butNew2,"Charges");

				//check error value like line 1 charges by not do_no or ge_cd
				for (int i=0;i<ds.Tables["APItm"].Rows.Count;i++)
				{
					// Rows already marked deleted are skipped; reading their fields would throw.
					if (ds.Tables["APItm"].Rows[i].RowState==DataRowState.Deleted)
						continue;
					// A line with a GL code and a zero amount is rejected, while a line with no GL
					// code and zero amount passes.
					if (ConvertUtil.ConvertStrToDouble  (ds.Tables["APItm"].Rows[i]["amount"].ToString())==0 && ds.Tables["APItm"].Rows[i]["Gl_Code"].ToString()!="")
						return StdMsgBox.MandatoryFail(ref butNew2,"Item Charges");
				}
                //IF Job Related and OPLink is CargoCare,should check total charges once equal to request payment amount,otherwise will a message to confirm
                if (SystemSetting.bJobRelated && SystemSetting.sOpLink != "N")
                {
                    // Only for the CC op link is the item total compared with the total of the
                    // requested-payment grid.
                    if(SystemSetting.sOpLink == "CC")
                    {
                        if(Convert.ToDouble(txtTotal.Text)>0)
                        {
                            double nReqTotal = UWinGridUtil.CalTotal(ref ugReqPayment, "amount");
                            // Both totals are rounded to two places before comparing, so 100.004
                            // and 100.00 count as equal.
                            if (this.Round2d(nTot) != Round2d(nReqTotal))
                            {
                                // A mismatch does not block the save; the user's Yes/No answer
                                // becomes the result.
                                if (DialogResult.Yes == MessageBox.Show("The total amount:" + this.Round2d(nTot) + " is not tally with the  total amount:" + this.Round2d(nReqTotal) + " you tigh with.\nDo you still want to proceed save? ", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                {
                                    return true;
                                }
                                else
                                    return false;
                            }
                        }
                    }
                }
				return true;
			}
		}
		
		/// <summary>
		/// Stricter checks: source and doc number must be filled, and every live item's GL code
		/// must exist in both the Chart and ChartDetail master tables.
		/// </summary>
		private bool ChkMustMandatory()
		{
			if (txtSource.Text=="")
				return StdMsgBox.MandatoryFail(ref txtSource,"Source");
			else if (txtDoc.Text=="")
				return StdMsgBox.MandatoryFail(ref txtDoc,"Doc No");
			else
			{
                //Check the Charges entered availiable on AP-> View GL Code.If not exists,show a message
                for (int i=0;i<ds.Tables["APItm"].Rows.Count;i++)
				{
                    if (ds.Tables["APItm"].Rows[i].RowState == DataRowState.Deleted)
                        continue;
                    string sGLCode = ds.Tables["APItm"].Rows[i]["gl_code"].ToString().Trim();
                    double nAmount = 0;
                    if(ds.Tables["APItm"].Rows[i]["amount"].ToString()!="")
                    {
                        nAmount = Convert.ToDouble(ds.Tables["APItm"].Rows[i]["amount"]);
                    }
                    // Only fully blank lines (no code, zero amount) are skipped. A blank code with
                    // a nonzero amount is still looked up.
                    if (sGLCode == "" && nAmount == 0)
                        continue;
                    // The code is first looked up in the chart of accounts; a miss gives the
                    // Invalid GL Code message.
                    DataRow[] rows = MasterAdapter.ds.Tables[MasterTBName.Chart].Select("Code='" + sGLCode + "'");
                    if (rows.Length == 0)
                    {
                        StdMsgBox.GeneralErr("Invalid GL Code:" + sGLCode + "!\n\nPlease key in correct GL Code.", "Invalid GL Code");
                        return false;
                    }
                    else
                    {
                        // A code present in Chart but absent from ChartDetail gets the separate
                        // not-on-AP message.
                        rows = MasterAdapter.ds.Tables[MasterTBName.ChartDetail].Select("Code='" + sGLCode + "'");
                        if (rows.Length == 0)
                        {
                            StdMsgBox.GeneralErr("GL Code:" + sGLCode + " not exists on AP!" + "\n\nPlease refer to Master->Chart of Account to checking.", "GL Code not exists");
                            return false;
                        }
                    }
				}
				return true;
			}
		}

        /// <summary>
        /// Confirms the document number in `txtField` is free for `docSource` in the current
        /// branch. If it is taken and a new number is offered and accepted, the text box is
        /// overwritten with that number and the check passes.
        /// </summary>
        private bool ChkPrimary(TextBox txtField, string docSource)
        {
            bool flag = false;
            string sNewNo = "";
            bool bPrimaryFlag = false;

            try
            {
                // A false return means the check itself failed; whether the number is free comes
                // back through `bPrimaryFlag`.
                if (!SqlUtil.ChkDocNoPrimary(Profile.pBranch, docSource, txtField.Text, "", "AP", ref sNewNo, ref bPrimaryFlag))
                {
                    StdMsgBox.GeneralInformation(SqlUtil.sErrMsg, "ChkDocNoPrimary");
                    return flag;
                }
                if (!bPrimaryFlag)
                {
                    // No suggested number means there is no alternative, so the save is refused.
                    if (sNewNo == "")
                    {
                        StdMsgBox.PrimaryKeyExist("Document No");
                        return flag;
                    }
                    // Declining the suggested number keeps the original text and returns false.
                    if (StdMsgBox.UseNewDoc(sNewNo))
                    {
                        txtField.Text = sNewNo;
                    }
                    else
                        return flag;
                }
                flag = true;
            }
            catch (Exception e)
            {
                StdMsgBox.GeneralErr(e.Source + "\n" + e.Message, "ChkPrimary");
                flag = false;
            }
            return flag;
        }
		
		/// <summary>
		/// Checks that a note's item total matches the total of the original documents it is tied
		/// to. Invoices skip this check.
		/// </summary>
		private bool ChkTightTotal() 
		{	
			
			double nNoteTotal=round2d(UWinGridUtil.CalTotal(ref ug,"amount"));
			double nTightTotal=round2d(UWinGridUtil.CalTotal(ref ugOrgDoc,"amount"));
			// The tied total is compared as a positive value; a tied grid summing to -150.00
			// matches a note total of 150.00.
			if (nTightTotal < 0)
				nTightTotal = -nTightTotal;
			string strDocType=SqlUtil.GetDocType(txtSource.Text);
			// Doc type comes from the source code; for type "I" the totals may differ.
			if (round2d(nNoteTotal) != round2d(nTightTotal) && strDocType!= "I")
				{
					StdMsgBox.GeneralInformation("Total note amount must be tally with total tight amount.","Information");
					return false;
				}		
			return true;
		}

		/// <summary>
		/// Writes every staged table in `ds` and `MasterAdapter.ds` inside one finance transaction.
		/// The first failed update rolls back, shows which table failed and returns false; commit
		/// happens only after all succeed.
		/// </summary>
		private bool UpdateAllTb()
		{
			bool flag=false;
			
			try
			{
				// The transaction must be open before the adapters are bound to it with `SetTrans`
				// below.
				ceSqlMethod.sqlFinance.BeginTrans();
				
				// Each adapter used below is attached to the open transaction so its commands run
				// inside it.
				ComSqlUtil.SetTrans(ref APAdapter.adAPItmC, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref APAdapter.adAPItm, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref APAdapter.adAPHdr, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref APAdapter.adAPHdrC, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref APAdapter.adDMAPBoth, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref APAdapter.adDMAPNote, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref APAdapter.adAdAPJob, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref APAdapter.adAdAPJobC, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref CBAdapter.adHCBItm, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
				// Source, default-value and auto-number master tables are bound and saved only for
				// a new record, where a document number may have been issued.
				if (bAdd)
				{
					ComSqlUtil.SetTrans(ref MasterAdapter.adSource, ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
					ComSqlUtil.SetTrans(ref MasterAdapter.adDefValueSetting, ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
					if (MasterAdapter.adSourceAutoNo != null)
						ComSqlUtil.SetTrans(ref MasterAdapter.adSourceAutoNo, ceSqlMethod.sqlFinance.GetTransaction, true, true, false);
				}
				ComSqlUtil.SetTrans(ref MasterAdapter.adVendor, ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
				ComSqlUtil.SetTrans(ref ra.ce.fin.purchaseLib.PurchaseAdapter.adDOItm, ceSqlMethod.sqlFinance.GetTransaction, false, true, false);

				// Order matters: items and their archive copies first, then header and header
				// copies, then notes and DMAPBoth.
				if (!ceSqlMethod.sqlFinance.UpdateTable("APItm", ref APAdapter.adAPItm, ref ds))
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("APItm", ceSqlMethod.sqlFinance.GetErrorMsg);
					return flag;
				}
				if (!ceSqlMethod.sqlFinance.UpdateTable("APItmC", ref APAdapter.adAPItmC, ref ds))
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("APItmC", ceSqlMethod.sqlFinance.GetErrorMsg);
					return flag;
				}
				if (!ceSqlMethod.sqlFinance.UpdateTable("APHdr", ref APAdapter.adAPHdr, ref ds))
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("APHdr", ceSqlMethod.sqlFinance.GetErrorMsg);
					return flag;
				}
				if (!ceSqlMethod.sqlFinance.UpdateTable("APHdrC", ref APAdapter.adAPHdrC, ref ds))
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("APHdrC", ceSqlMethod.sqlFinance.GetErrorMsg);
					return flag;
				}
				if (!ceSqlMethod.sqlFinance.UpdateTable("DMAPNote", ref APAdapter.adDMAPNote, ref ds))
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("DMAPNote", ceSqlMethod.sqlFinance.GetErrorMsg);
					return flag;
				}
				if (!ceSqlMethod.sqlFinance.UpdateTable("DMAPBoth", ref APAdapter.adDMAPBoth, ref ds))
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("DMAPBoth", ceSqlMethod.sqlFinance.GetErrorMsg);
					return flag;
				}
				// TightInvoice exists only if `UpdateTightInvFullPaidDate` loaded it. It is saved
				// through the same DMAPBoth adapter because it holds DMAPBoth rows.
				if (ds.Tables.Contains("TightInvoice"))
				{
					// The adapter stays bound to the transaction from the DMAPBoth step above.
					if (!ceSqlMethod.sqlFinance.UpdateTable("TightInvoice", ref APAdapter.adDMAPBoth, ref ds))
					{
						ceSqlMethod.sqlFinance.RollbackTrans();
						StdMsgBox.UpdateError("TightInvoice", ceSqlMethod.sqlFinance.GetErrorMsg);
						return flag;
					}
				}
				// Job links, their archive copies and HCBItm are saved only when the record is job
				// related and the op link is CC, matching the branch used by `DeleteRec`.
				if (SystemSetting.bJobRelated && SystemSetting.sOpLink != "N" && SystemSetting.sOpLink == "CC")
				{
					if (!ceSqlMethod.sqlFinance.UpdateTable("DMAPJob", ref APAdapter.adAdAPJob, ref ds))
					{
						ceSqlMethod.sqlFinance.RollbackTrans();
						StdMsgBox.UpdateError("DMAPJob", ceSqlMethod.sqlFinance.GetErrorMsg);
						return flag;
					}
					if (!ceSqlMethod.sqlFinance.UpdateTable("DMAPJobC", ref APAdapter.adAdAPJobC, ref ds))
					{
						ceSqlMethod.sqlFinance.RollbackTrans();
						StdMsgBox.UpdateError("DMAPJobC", ceSqlMethod.sqlFinance.GetErrorMsg);
						return flag;
					}
					if (!ceSqlMethod.sqlFinance.UpdateTable("HCBItm", ref CBAdapter.adHCBItm, ref ds))
					{
						ceSqlMethod.sqlFinance.RollbackTrans();
						StdMsgBox.UpdateError("HCBItm", ceSqlMethod.sqlFinance.GetErrorMsg);
						return flag;
					}
				}
				// Saved against `MasterAdapter.ds`, not the form's `ds`.
				if (bAdd)
				{
					if (!ceSqlMethod.sqlFinance.UpdateTable(MasterTBName.Source, ref MasterAdapter.adSource, ref MasterAdapter.ds))
					{
						ceSqlMethod.sqlFinance.RollbackTrans();
						StdMsgBox.UpdateError("Source", ceSqlMethod.sqlFinance.GetErrorMsg);
						return flag;
					}
					if (!ceSqlMethod.sqlFinance.UpdateTable(MasterTBName.DefValueSetting, ref MasterAdapter.adDefValueSetting, ref MasterAdapter.ds))
					{
						ceSqlMethod.sqlFinance.RollbackTrans();
						StandardMsgBox.UpdateError(MasterTBName.DefValueSetting, ceSqlMethod.sqlFinance.GetErrorMsg);
						return flag;
					}
					// The auto-number table is saved only if it was loaded into the master
					// DataSet.
					if (MasterAdapter.ds.Tables.Contains(MasterTBName.sourceAutoNo))
					{
						if (!ceSqlMethod.sqlFinance.UpdateTable(MasterTBName.sourceAutoNo, ref MasterAdapter.adSourceAutoNo, ref MasterAdapter.ds))
						{
							ceSqlMethod.sqlFinance.RollbackTrans();
							StdMsgBox.UpdateError("SourceAutoNo", ceSqlMethod.sqlFinance.GetErrorMsg);
							return flag;
						}
					}
				}
				// Delivery-order lines taken by Get DO keep the invoice that took them.
				if (!ceSqlMethod.sqlFinance.UpdateTable("DOItm", ref ra.ce.fin.purchaseLib.PurchaseAdapter.adDOItm, ref ds))
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("DOItm", ceSqlMethod.sqlFinance.GetErrorMsg);
					return flag;
				}
				// Vendor changes are saved only when a Vendor_Clone table has been added to `ds`.
				if (ds.Tables.Contains("Vendor_Clone"))
				{
					if (!ceSqlMethod.sqlFinance.UpdateTable("Vendor_Clone", ref MasterAdapter.adVendor, ref ds))
					{
						ceSqlMethod.sqlFinance.RollbackTrans();
						StdMsgBox.UpdateError("Vendor", ceSqlMethod.sqlFinance.GetErrorMsg);
						return flag;
					}
				}

                // Reached only after every update above succeeded.
                ceSqlMethod.sqlFinance.CommitTrans();
				flag=true;
			}
			catch (Exception e)
			{
				// An exception at any step also rolls back, so no partial write is committed.
				ceSqlMethod.sqlFinance.RollbackTrans();
				StdMsgBox.GeneralErr(e.Source + "\n" + e.Message, "UpdateAllTb");
				flag=false;
			}
			finally
			{
				// Transactions are released whether the save committed, rolled back or threw; the
				// new-record adapters are freed under the same `bAdd` test used to bind them.
				ComSqlUtil.FreeTrans(ref APAdapter.adAPItm );
				ComSqlUtil.FreeTrans(ref APAdapter.adAPHdr );
				ComSqlUtil.FreeTrans(ref APAdapter.adAPItmC );
				ComSqlUtil.FreeTrans(ref APAdapter.adAPHdrC );
				ComSqlUtil.FreeTrans(ref APAdapter.adDMAPBoth );
				ComSqlUtil.FreeTrans(ref APAdapter.adDMAPNote );
				if (bAdd)
				{
					ComSqlUtil.FreeTrans(ref MasterAdapter.adSource );
					ComSqlUtil.FreeTrans(ref MasterAdapter.adDefValueSetting );
					if (MasterAdapter.adSourceAutoNo != null)
						ComSqlUtil.FreeTrans(ref MasterAdapter.adSourceAutoNo );
				}
				ComSqlUtil.FreeTrans(ref MasterAdapter.adVendor);
				ComSqlUtil.FreeTrans(ref ra.ce.fin.purchaseLib.PurchaseAdapter.adDOItm);
			}
			return flag;
		}
		
		/// <summary>
		/// Delete is refused without delete rights and ignored for an unsaved new record. After the
		/// user confirms and `DeleteRec` succeeds, the form returns to add mode.
		/// </summary>
		private void butDelete_Click(object sender, System.EventArgs e)
		{
			// A delete right of 0 means no permission.
			if (rights.Delete == 0)
			{
				StdMsgBox.GeneralInfo("Access Denied...");
				return;
			}
			// In add mode there is no stored record to delete, so the click does nothing.
			if (bAdd)
				return;
			if(StdMsgBox.DeleteConfirm()) 
				if (DeleteRec())
				{	
					StdMsgBox.DeleteSuccess();
					// Clears the form for a fresh entry after the deleted record is gone.
					AddMode(true);
				}
		}

		/// <summary>
		/// Stages the whole deletion in `ds`, then saves it with `UpdateAllTb`. Any step returning
		/// false stops the sequence; in-memory changes made by earlier steps are not reverted here.
		/// </summary>
		private bool DeleteRec()
		{
			bool flag = false;
			double dOldAmt=0;

			try
			{
                // Runs first so an invoice tied to notes is refused before any item or header row
                // is touched.
                if (!DeleteDMAPNote()) return flag;
				// Items go before the header; each helper archives its rows into the matching C
				// table before marking them deleted.
				if (!DeleteAPItm()) return flag;
				if (!DeleteAPHdr(ref dOldAmt)) 	return flag;
				if (!DeleteDMAPBoth()) return flag;

				// Job links are removed only under the same job-related CC condition that
				// `UpdateAllTb` uses to save them.
				if (SystemSetting.bJobRelated && SystemSetting.sOpLink != "N" && SystemSetting.sOpLink == "CC")
				{
					if (!DeleteDMAPJob()) return flag;
				}

				// Nothing reaches the database until this call; all the steps above change only
				// `ds`.
				if (!UpdateAllTb())
					return flag;
				flag=true ;
			}				
			catch (Exception e)
			{
				StdMsgBox.UpdateError("DeleteRec", e.Source + "\n" + e.Message);
				flag = false;
			}
			return flag ;
		}

        /// <summary>
        /// Refuses to delete an invoice that notes are tied to. For other documents that carry a
        /// note amount, it adjusts each tied invoice, then marks every DMAPNote row deleted.
        /// </summary>
        private bool DeleteDMAPNote()
        {
            bool flag = false;
            string docBranch = "";
            string docSource = "";
            string docNo = "";
            double noteAmount = 0;

            try
            {
                // For an invoice, any DMAPNote row naming this source, doc and vendor as its
                // invoice blocks the delete.
                if (SqlUtil.GetDocType(txtSource.Text).Equals("I"))// If Invoice then check any note have been tight or not
                {
                    string sFilter = " Inv_source ='" + txtSource.Text + "' and Inv_doc ='" + txtDoc.Text + "' and vendor = '" + txtVen.Text + "'";
                    DataRow[] rows = ds.Tables["DMAPNote"].Select(sFilter);
                    if (rows.Length > 0)
                    {
                        StandardMsgBox.GeneralError("This Invoice cannot be DELETED. It has been tied to Credit or Debit Note(s)", "Record Tied to Notes");
                        return false;
                    }
                }


                // Only the first DMAPBoth row is read. A zero note amount means no tied invoice
                // needs adjusting.
                if (ds.Tables["DMAPBoth"].Rows.Count > 0)  // For updating paid on fields in the note
                    if (ConvertUtil.ConvertObjToDouble(ds.Tables["DMAPBoth"].Rows[0]["note_amt"]) != 0)
                    {
                        // `DMAPNoteClone` supplies the invoices this note was tied to and the
                        // amount applied to each.
                        for (int i = 0; i < DMAPNoteClone.Rows.Count; i++)
                        {
                            docBranch = DMAPNoteClone.Rows[i]["branch"].ToString();
                            docSource = DMAPNoteClone.Rows[i]["inv_source"].ToString();
                            docNo = DMAPNoteClone.Rows[i]["inv_doc"].ToString();
                            noteAmount = ConvertUtil.ConvertObjToDouble(DMAPNoteClone.Rows[i]["amount"]);
                            // Each tied invoice is updated with its note amount and 0; a failure
                            // on any one stops the delete.
                            if (!UpdateTightInvoice(docBranch, docSource, docNo, noteAmount, 0))
                                return flag;
                        }
                    }

                // `Delete` on loaded rows only marks them, so the rows stay in the collection and
                // the index loop visits each one.
                for (int i = 0; i < ds.Tables["DMAPNote"].Rows.Count; i++)
                    ds.Tables["DMAPNote"].Rows[i].Delete();

                flag = true;
            }
            catch (Exception e)
            {
                StdMsgBox.GeneralErr(e.Source + "\n" + e.Message, "DeleteDMAPNote");
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Archives each item of the current document into APItmC, copying its key and value
        /// columns, then marks the original deleted.
        /// </summary>
        private bool DeleteAPItm()
        {
            bool flag = false;
            try
            {
                DataRow lRow = null;
                // Filter keys are the current branch plus the source and doc number shown on the
                // form.
                string filter = " branch ='" + Profile.pBranch + "' and source = '" + txtSource.Text + "' and doc_no='" + txtDoc.Text + "'";
                DataRow[] rows = ds.Tables["APItm"].Select(filter);
                if (rows.Length > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        lRow = rows[i];
                        if (lRow.RowState == DataRowState.Deleted)
                            continue;
                        // The archive row copies the listed columns only; any other APItm columns
                        // are not carried over.
                        DataRow newRow = ds.Tables["APItmC"].NewRow();
                        newRow["branch"] = lRow["branch"];
                        newRow["source"] = lRow["source"];
                        newRow["doc_no"] = lRow["doc_no"];
                        newRow["line_no"] = lRow["line_no"];
                        newRow["batch_no"] = lRow["batch_no"];
                        newRow["vendor"] = lRow["vendor"];
                        newRow["gl_code"] = lRow["gl_code"];
                        newRow["gl_desc"] = lRow["gl_desc"];
                        newRow["currency"] = lRow["currency"];
                        newRow["rate"] = lRow["rate"];
                        newRow["amount"] = lRow["amount"];
                        newRow["do_no"] = lRow["do_no"];
                        newRow["ref_no"] = lRow["ref_no"];
                        ds.Tables["APItmC"].Rows.Add(newRow);
                        // The original row is marked deleted only after its copy has been added.
                        lRow.Delete();
                    }
                }
                flag = true;
            }
            catch (Exception e)
            {
                flag = false;
                StdMsgBox.GeneralErr(e.Source + "\n" + e.Message, "DeleteAPItm");
            }
            return flag;
        }

		/// <summary>
		/// Archives the single header row into APHdrC with deletion time and user, then marks it
		/// deleted. `dOldAmt` receives the header amount in local terms.
		/// </summary>
		private bool DeleteAPHdr(ref double dOldAmt)
		{
			bool flag = false;
		
			try
			{
				if (ds.Tables["APHdr"].Rows.Count > 0)
				{
					// Amount times rate, e.g. 200 at rate 1.5 gives 300. It stays 0 when there is
					// no header row.
					dOldAmt = ConvertUtil.ConvertObjToDouble(ds.Tables["APHdr"].Rows[0]["amount"]) * ConvertUtil.ConvertObjToDouble(ds.Tables["APHdr"].Rows[0]["rate"]);

					DataRow lRow = null;
					// Only the first header row is archived; the header is expected to be one row
					// per document.
					lRow = ds.Tables["APHdrC"].NewRow();
					lRow["branch"] = ds.Tables["APHdr"].Rows[0]["branch"];
					lRow["batch_no"] = ds.Tables["APHdr"].Rows[0]["batch_no"];
					lRow["source"] = ds.Tables["APHdr"].Rows[0]["source"];
					lRow["created_by"] = ds.Tables["APHdr"].Rows[0]["created_by"];
					lRow["Doc_No"] = ds.Tables["APHdr"].Rows[0]["doc_no"];
					lRow["paid_amt"] = ds.Tables["APHdr"].Rows[0]["paid_amt"];
					lRow["po_related"] = ds.Tables["APHdr"].Rows[0]["po_related"];
					lRow["doc_type"] = ds.Tables["APHdr"].Rows[0]["doc_type"];
					lRow["vendor"] = ds.Tables["APHdr"].Rows[0]["vendor"];
					lRow["trx_date"] = ds.Tables["APHdr"].Rows[0]["trx_date"];
					lRow["doc_date"] = ds.Tables["APHdr"].Rows[0]["doc_date"];
					lRow["term_code"] = ds.Tables["APHdr"].Rows[0]["term_code"];
					lRow["due_date"] = ds.Tables["APHdr"].Rows[0]["due_date"];
					lRow["job_related"] = ds.Tables["APHdr"].Rows[0]["job_related"];
					lRow["curr"] = ds.Tables["APHdr"].Rows[0]["curr"];
					lRow["rate"] = ds.Tables["APHdr"].Rows[0]["rate"];
					lRow["amount"] = ds.Tables["APHdr"].Rows[0]["amount"];
					lRow["irn_no"] = ds.Tables["APHdr"].Rows[0]["irn_no"];
					lRow["remark"] = ds.Tables["APHdr"].Rows[0]["remark"];
					lRow["completed"] = ds.Tables["APHdr"].Rows[0]["completed"];
					lRow["fr_module"] = ds.Tables["APHdr"].Rows[0]["fr_module"];
					lRow["doc_related"] = ds.Tables["APHdr"].Rows[0]["doc_related"];
					// `del_id` takes the full current timestamp here, unlike the job archive,
					// which uses today's date.
					lRow["del_id"] = DateTime.Now;
					lRow["del_by"] = Profile.pUserName;
					ds.Tables["APHdrC"].Rows.Add(lRow);
					// With no header row loaded, nothing is archived and the method still returns
					// true.
					ds.Tables["APHdr"].Rows[0].Delete();
				}
				flag = true;
			}
			catch (Exception e)
			{
				{
					StdMsgBox.GeneralErr(e.Source + "\n" + e.Message, "DeleteAPHdr");
					flag = false;
				}
			}
			return flag;
		}

		/// <summary>
		/// The DMAPBoth row is kept and its status set to "R", rather than deleted.
		/// </summary>
		private bool DeleteDMAPBoth()
		{
			bool flag = false;
		
			try
			{
				// Only the first row is changed; with no rows the method returns true without
				// changes.
				if (ds.Tables["DMAPBoth"].Rows.Count > 0)
					ds.Tables["DMAPBoth"].Rows[0]["status"]="R";
				
				flag = true;
			}
			catch (Exception e)
			{
				StdMsgBox.GeneralErr(e.Source + "\n" + e.Message, "DeleteDMAPBoth");
				flag = false;
			}
			return flag;
		}

		/// <summary>
		/// Archives the document's job links: it first removes archive rows already held for this
		/// document, then copies each DMAPJob row into DMAPJobC and marks the original deleted.
		/// </summary>
		private bool DeleteDMAPJob()
		{
			bool flag = false;

			try
			{
				// Clearing existing archive rows with the same branch, source and doc first means
				// the copies added below do not sit beside older ones.
				string filter="branch ='" + Profile.pBranch + "' and source = '" + txtSource.Text + "' and doc_no='" + txtDoc.Text + "'";
				DataRow[] rows = ds.Tables["DMAPJobC"].Select(filter);
				if (rows.Length > 0) 
				{
					foreach(DataRow row in rows)
					{
						row.Delete();
					}
				}

				// Every DMAPJob row in `ds` is copied, with no filter, so the table is expected to
				// hold only this document's jobs.
				if(ds.Tables["DMAPJob"].Rows.Count>0)
				{
					DataRow newRow;
					foreach(DataRow row in ds.Tables["DMAPJob"].Rows)
					{
						newRow = ds.Tables["DMAPJobC"].NewRow();
						newRow["branch"]=row["branch"];
						newRow["source"]=row["source"];
						newRow["doc_no"]=row["doc_no"];
						newRow["job_no"]=row["job_no"];
						newRow["sub_job"]=row["sub_job"];
						// The job archive stamp is the date alone.
						newRow["del_id"]=DateTime.Today;
						ds.Tables["DMAPJobC"].Rows.Add(newRow);

						// Each original is marked deleted after its archive copy has been added.
						row.Delete();
					}
				}
				
				flag = true;
			}
			catch (Exception e)
			{
				StdMsgBox.GeneralErr(e.Source + "\n" + e.Message, "DeleteDMAPJob");
				flag = false;
			}
			return flag;
		}

	}
}
