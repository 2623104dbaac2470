/*
 * Validates an accounts-payable entry before it is saved, writes every changed table in one
 * database transaction, and deletes a saved entry. All methods share the form's dataset ds, the
 * table adapters and the bAdd and bDelete flags. A delete first marks rows as deleted in ds
 * through DeleteDMAPNote, DeleteAPItm and the other Delete helpers, adjusting any tied invoice
 * rows on the way. Only then does UpdateAllTb push all pending changes together, and it rolls
 * everything back if any table fails. bDelete must be set before UpdateAllTb runs so the
 * DMAPOtherJobC changes are written.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using ra.ce.fin.finLib;
using ra.ce.fin.finMasterLib;
using ra.ce.fin.glLib;
using ra.ce.fin.cbLib;
using ra.ce.fin.apLib;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	public partial class frmAPEntries_NewCC : System.Windows.Forms.Form
	{
		/// <summary>
		/// Doubles each single quote so the value can sit inside a single-quoted SQL literal, for
		/// example O'Neil becomes O''Neil; null gives an empty string.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		#region UpdateTightInvoice
		/// <summary>
		/// Moves a note's effect on a tied invoice by taking oldAmt out of note_amt and adding
		/// newAmt. The invoice row is loaded into the "TightInvoice" table of ds and changed only
		/// there; UpdateAllTb writes it later. Returns false if the table cannot be opened, FindRec
		/// fails or no row matches.
		/// </summary>
		private bool UpdateTightInvoice(string invBranch, string invSource, string invDoc,double oldAmt,double newAmt)
		{
			bool functionReturnValue = false;
			DataRow r = null;

            try
            {
                string strFind = "Select * from DMAPBoth where branch = '"+ EscapeSql(invBranch) 
				+"' and source='"+ EscapeSql(invSource)
				+"' and doc_no='"+ EscapeSql(invDoc)
                +"'";

			
				// The rows are loaded under the name "TightInvoice" with the DMAPBoth adapter,
				// which is why UpdateAllTb later saves "TightInvoice" through adDMAPBoth.
				if (!sqlFinance.OpenTableAppend("TightInvoice",strFind ,ref ds,ref APAdapter.adDMAPBoth))
				{
                    StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "TightInvoice");
					return functionReturnValue;
				}

				DataTable dtMasDoc = ds.Tables["TightInvoice"];

				 
				// The query above fetches the invoice from the database, and this filter then
				// picks the matching row out of the local table into r.
				if (!DataUtil.FindRec(ref r, dtMasDoc,"branch = '"+ invBranch 
					+"' and source='"+ invSource
					+"' and doc_no='"+ invDoc
					+"'")) 
				{
                    StdMsgBox.GeneralErr(DataUtil.errMsg, "FindRec");
					return functionReturnValue;
				}


			
				if (r != null)
				{

					// Replacing the old amount with the new one lets the same call handle edits
					// and removals. For example, note_amt -200, oldAmt -200 and newAmt 0 gives 0,
					// which takes the note off the invoice.
					r["note_amt"] = ConvertUtil.ConvertObjToDouble(r["note_amt"]) - oldAmt + newAmt;

					if (!ConvertUtil.ConvertObjToBool(r["paid"]))
					{
						// The outstanding balance is amount + note_amt - paid_amt. The invoice is
						// marked paid only when this is zero once rounded to two decimals. For example, 1000 + (-200) -
						// 800 = 0 sets paid. A balance of 0.01 leaves paid unchanged.
						if (round2d(ConvertUtil.ConvertObjToDouble(r["amount"]) + ConvertUtil.ConvertObjToDouble(r["note_amt"])
							- ConvertUtil.ConvertObjToDouble(r["paid_amt"])) == 0)
						{
							r["paid"] = true;
							r["full_paid_on"] = DocDate.Value.ToString("dd/MMM/yyyy");
						}
					}
					else
					{
						// An invoice that is already paid keeps its paid flag, and its full-paid
						// date only moves forward, to DocDate, when DocDate is later than the
						// stored date.
						if (DocDate.Value > ConvertUtil.ConvertObjToDateTime(r["full_paid_on"])) 
							r["full_paid_on"] = DocDate.Value.ToString("dd/MMM/yyyy");
					}



				}
				else
				{
                    StdMsgBox.GeneralInformation("Unable to find Invoice " + invDoc + " in DMAPBothTb.", "FindRec");
					return functionReturnValue ;
				}

			functionReturnValue = true;

			}
			catch (Exception ex)
			{
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message,"UpdateTightInvoice");
				functionReturnValue = false;
			}
			return functionReturnValue;
		}
		#endregion

		#region UpdateTightInvFullPaidDate
		/// <summary>
		/// Re-checks the paid state of an invoice without changing note_amt, using the same lookup
		/// and the same "TightInvoice" table as UpdateTightInvoice. Here the balance amount +
		/// note_amt - paid_amt is compared with zero without rounding to two decimals. When it is
		/// exactly zero, paid is set and the full-paid date becomes DocDate.
		/// </summary>
		private bool UpdateTightInvFullPaidDate(string invBranch, string invSource, string invDoc, string vendor)
		{
			bool functionReturnValue = false;
			DataRow r = null;

			try
			{
					
				string strFind = "Select * from DMAPBoth where branch = '"+ EscapeSql(invBranch) 
					+"' and source='"+ EscapeSql(invSource)
					+"' and doc_no='"+ EscapeSql(invDoc)
					+"'";

				
                if (!sqlFinance.OpenTableAppend("TightInvoice", strFind, ref ds, ref APAdapter.adDMAPBoth))
				{
                    StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "TightInvoice");
					return functionReturnValue;
				}

				DataTable dtMasDoc = ds.Tables["TightInvoice"];

				 
				if (!DataUtil.FindRec(ref r, dtMasDoc,"branch = '"+ invBranch 
					+"' and source='"+ invSource
					+"' and doc_no='"+ invDoc
					+"'")) 
				{
                    StdMsgBox.GeneralErr(DataUtil.errMsg, "FindRec");
					return functionReturnValue;
				}

			
				if (r != null)
				{


					if (!ConvertUtil.ConvertObjToBool(r["paid"]))
					{
						if ((ConvertUtil.ConvertObjToDouble(r["amount"]) + ConvertUtil.ConvertObjToDouble(r["note_amt"])
							- ConvertUtil.ConvertObjToDouble(r["paid_amt"])) == 0)
						{
							r["paid"] = true;
							r["full_paid_on"] = DocDate.Value.ToString("dd/MMM/yyyy");
						}
					}
					else
					{
						if (DocDate.Value > ConvertUtil.ConvertObjToDateTime(r["full_paid_on"])) 
							r["full_paid_on"] = DocDate.Value.ToString("dd/MMM/yyyy");
					}



				}
				else
				{
                    StdMsgBox.GeneralInformation("Unable to find Invoice " + invDoc + " in DMAPBothTb.", "FindRec");
					return functionReturnValue ;
				}

			functionReturnValue = true;

			}
			catch (Exception ex)
			{
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "UpdateTightInvoice");
				functionReturnValue = false;
			}
			return functionReturnValue;
		}
		#endregion 

		#region ChkMandatory
		/// <summary>
		/// Checks the fields a user must fill before saving and returns false after showing the
		/// mandatory-field message. A vendor is required, APItm must have rows, and the grid's
		/// amount total must not be zero. No live item may have a GL code with a zero amount.
		/// </summary>
		private bool ChkMandatory()
		{
            if (txtVen.Text.Trim() == "") return StandardMsgBox.MandatoryFail(ref txtVen, "Vendor");
            else if (ds.Tables["APItm"].Rows.Count == 0) return StdMsgBox.MandatoryFail(ref butNew2, "Item");
            else
            {
                double totalItm = UWinGridUtil.CalTotal(ref ug, "amount");
                if (totalItm == 0) return StdMsgBox.MandatoryFail(ref butNew2, "Charges");
                else
                {
                    for (int i = 0; i < ds.Tables["APItm"].Rows.Count; i++)
                    {
                        // Deleted rows are skipped because their fields cannot be read through the
                        // current row version.
                        if (ds.Tables["APItm"].Rows[i].RowState == DataRowState.Deleted) continue;
                        else if (ConvertUtil.ConvertStrToDouble(ds.Tables["APItm"].Rows[i]["amount"].ToString()) == 0 && ds.Tables["APItm"].Rows[i]["Gl_Code"].ToString() != "")
                        {
                            return StdMsgBox.MandatoryFail(ref butNew2, "Item Charges");
                        }
                    }

                    // Condition : Total amount of Item level must tally with Tight Invoice in Request for Payment
                    if (SystemSetting.bJobRelated && SystemSetting.sOpLink != "N")
                    {
                        // In "CC" mode, when the header total is positive, the item total is
                        // compared with the request-for-payment grid after rounding both to two
                        // decimals. For example, 100.004 and 100.00 both round to 100.00 and pass.
                        // On a mismatch the user decides whether the save goes on: Yes returns
                        // true and No returns false.
                        if (SystemSetting.sOpLink == "CC")
                        {
                            if (Convert.ToDouble(txtTotal.Text) > 0)
                            {
                                double totalReq = UWinGridUtil.CalTotal(ref ugReqPayment, "amount");

                                if (Round2d(totalItm) != Round2d(totalReq))
                                {
                                    if (DialogResult.Yes == MessageBox.Show("The total amount:" +Round2d(totalItm)+ " is not tally with the  total amount:" +Round2d(totalReq)+" you tigh with.\nDo you still want to proceed save? ", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                    {

                                        return true;

                                    }
                                    else
                                    {
                                        return false;

                                    }
                                }
                            }
                        }
                    }

                    // Also reached when the job link is off or the totals agree.
                    return true;
                }
            }
		}
		#endregion
		 
		#region ChkMustMandatory
		/// <summary>
		/// Checks the fields that are always required, Source and Doc No, and then validates each
		/// live item's GL code against the master chart tables held in MasterAdapter.ds.
		/// </summary>
		private bool ChkMustMandatory()
		{
            if (txtSource.Text == "") return StdMsgBox.MandatoryFail(ref txtSource, "Source");
            else if (txtDoc.Text == "") return StdMsgBox.MandatoryFail(ref txtDoc, "Doc No");
            else
            {
                for (int i = 0; i < ds.Tables["APItm"].Rows.Count; i++)
                {
                    if (ds.Tables["APItm"].Rows[i].RowState == DataRowState.Deleted) continue;

                    // An empty amount cell counts as 0, so a row with neither a GL code nor an
                    // amount is ignored below.
                    string glCode = ds.Tables["APItm"].Rows[i]["gl_code"].ToString().Trim();
                    double amount = 0;
                    if (ds.Tables["APItm"].Rows[i]["amount"].ToString() != "")
                    {
                        amount = Convert.ToDouble(ds.Tables["APItm"].Rows[i]["amount"]);
                    }
                    //allow the record amount 0 and glcode return no value
                    if ((glCode == "") && (amount == 0))
                    {
                        continue;
                    }

                    // A row that has an amount but a blank GL code still reaches this lookup,
                    // where it searches for Code='' and is normally rejected as an invalid code.
                    System.Data.DataRow[] rowArr = MasterAdapter.ds.Tables[MasterTBName.Chart].Select("Code='" + glCode + "'");

                    if (rowArr.Length == 0)
                    {
                        StdMsgBox.GeneralErr("Invalid GL Code:" + glCode + "!\n\nPlease key in correct GL Code.", "Invalid GL Code");
                        return false;
                    }

                    // Besides being in the chart of accounts, the code must also have a row in the
                    // chart detail table, or the save is refused.
                    rowArr = MasterAdapter.ds.Tables[MasterTBName.ChartDetail].Select("Code='" + glCode + "'");

                    if (rowArr.Length == 0)
                    {
                        StdMsgBox.GeneralErr("GL Code:" + glCode + " not exists on AP!\n\nPlease refer to Master->Chart of Account to checking.", "GL Code not exists");
                        return false;
                    }



                }
                return true;
            }
		}
		#endregion

		#region ChkPrimary
		/// <summary>
		/// Asks SqlUtil.ChkDocNoPrimary whether the document number in txtField is free for this
		/// branch, source and the "AP" module. On a clash it may offer a replacement number.
		/// Returns true when the number can be used, either as typed or as the accepted
		/// replacement.
		/// </summary>
		private bool ChkPrimary(TextBox txtField,string docSource)
		{
			bool functionReturnValue = false;
			string sUseDoc= "";
			bool bUse = false;
			try
			{


				// sUseDoc and bUse come back by reference: bUse says whether the typed number can
				// be used, and sUseDoc holds any suggested alternative.
				if (!SqlUtil.ChkDocNoPrimary (Profile.pBranch,docSource,txtField.Text,"", "AP",ref sUseDoc,ref bUse))
				{
                    StdMsgBox.GeneralInformation(SqlUtil.sErrMsg, "ChkDocNoPrimary");
					return functionReturnValue;
				}

				// When the number is taken and no alternative is offered, the save stops with a
				// duplicate-key message. When an alternative exists, the user is asked whether to
				// take it.
				if (!bUse)
				{
					if (sUseDoc == "")
					{
                        StdMsgBox.PrimaryKeyExist("Document No");
						return functionReturnValue;
					}
					if (!StdMsgBox.UseNewDoc (sUseDoc))
						return functionReturnValue;

					// The accepted number is written back into the text box, so later saves use
					// it.
					txtField.Text = sUseDoc;
				}


				functionReturnValue = true;

			}
			catch (Exception ex)
			{
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message,"ChkPrimary");
				functionReturnValue = false;
			}
			return functionReturnValue;
		}
		#endregion
		 
		#region ChkTightTotal
		private bool ChkTightTotal()
		{
            // Compares the item total with the total of the tied original documents, both rounded
            // to two decimals. A negative tied total is flipped first so a credit-side total can
            // match positive items; for example, items of 500 against a tied total of -500 pass.
            double total = round2d(UWinGridUtil.CalTotal(ref ug, "amount"));
            double totalTight = round2d(UWinGridUtil.CalTotal(ref ugOrgDoc, "amount"));

			// if creditnote only check
			if (totalTight < 0)
				totalTight = -totalTight;
			string docType = SqlUtil.GetDocType(txtSource.Text);
			
			// A mismatch is allowed only for doc type "I"; every other type must tally exactly.
			if (round2d(total) != round2d(totalTight) && docType != "I")  //Allow wright off
			{
                StdMsgBox.GeneralInformation("Total note amount must be tally with total tight amount.", "Information");
				return false;
			}
			else
				return true;
						
		}
		#endregion

		#region UpdateAllTb
		/// <summary>
		/// Saves all pending changes in ds and MasterAdapter.ds in one transaction. Each adapter is
		/// first attached to the transaction, then the tables are written in a fixed order. The
		/// first failure rolls back, shows the table name and returns false. Adapters are released
		/// from the transaction in the finally block on every path.
		/// </summary>
		private bool UpdateAllTb()
		{
			bool functionReturnValue = false;
			try
			{
				
				// The transaction must be open before SetTrans, since each call takes the current
				// transaction from sqlFinance.
				ceSqlMethod.sqlFinance.BeginTrans();
			
                ComSqlUtil.SetTrans(ref APAdapter.adAPItmC, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
                ComSqlUtil.SetTrans(ref APAdapter.adAPItm, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
                ComSqlUtil.SetTrans(ref APAdapter.adAPHdr, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
                ComSqlUtil.SetTrans(ref APAdapter.adAPHdrC, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
                ComSqlUtil.SetTrans(ref APAdapter.adDMAPBoth, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
                ComSqlUtil.SetTrans(ref APAdapter.adDMAPNote, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
                ComSqlUtil.SetTrans(ref APAdapter.adAdAPJob, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
                ComSqlUtil.SetTrans(ref APAdapter.adAdAPJobC, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
                ComSqlUtil.SetTrans(ref CBAdapter.adHCBItm, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
                ComSqlUtil.SetTrans(ref APAdapter.adAPOtherJob, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
				 
				
				
				// The source, default-value and auto-number master tables take part only when a
				// new record is added, matching the bAdd-only updates further down.
				if (bAdd)
				{
                    ComSqlUtil.SetTrans(ref MasterAdapter.adSource, ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
                    ComSqlUtil.SetTrans(ref MasterAdapter.adDefValueSetting, ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
                    if (MasterAdapter.adSourceAutoNo != null) ComSqlUtil.SetTrans(ref MasterAdapter.adSourceAutoNo, ceSqlMethod.sqlFinance.GetTransaction, true, true, false);
				}
				
                ComSqlUtil.SetTrans(ref MasterAdapter.adVendor, ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
                ComSqlUtil.SetTrans(ref ra.ce.fin.purchaseLib.PurchaseAdapter.adDOItm, ceSqlMethod.sqlFinance.GetTransaction, false, true, false);

				
				// Items are written before the header. The copies of deleted rows that DeleteAPItm
				// adds to APItmC are written right after.
				if (!ceSqlMethod.sqlFinance.UpdateTable("APItm", ref APAdapter.adAPItm,ref ds))
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
                    StdMsgBox.UpdateError("APItm", ceSqlMethod.sqlFinance.GetErrorMsg);
					return functionReturnValue;
				}
                if (!ceSqlMethod.sqlFinance.UpdateTable("APItmC", ref APAdapter.adAPItmC, ref ds))
                {
                    ceSqlMethod.sqlFinance.RollbackTrans();
                    StdMsgBox.UpdateError("APItmC", ceSqlMethod.sqlFinance.GetErrorMsg);
                    return functionReturnValue;
                }

                if (!ceSqlMethod.sqlFinance.UpdateTable("APHdr", ref APAdapter.adAPHdr, ref ds))
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
                    StdMsgBox.UpdateError("APHdr", ceSqlMethod.sqlFinance.GetErrorMsg);
					return functionReturnValue;
				}

                if (!ceSqlMethod.sqlFinance.UpdateTable("APHdrC", ref APAdapter.adAPHdrC, ref ds))
                {
                    ceSqlMethod.sqlFinance.RollbackTrans();
                    StdMsgBox.UpdateError("APHdrC", ceSqlMethod.sqlFinance.GetErrorMsg);
                    return functionReturnValue;
                }

				if (!ceSqlMethod.sqlFinance.UpdateTable("DMAPNote", ref APAdapter.adDMAPNote, ref ds))
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
                    StdMsgBox.UpdateError("DMAPNote", ceSqlMethod.sqlFinance.GetErrorMsg);
					return functionReturnValue;
				}
				
				if (!ceSqlMethod.sqlFinance.UpdateTable("DMAPBoth",ref APAdapter.adDMAPBoth, ref ds))
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
                    StdMsgBox.UpdateError("DMAPBoth", ceSqlMethod.sqlFinance.GetErrorMsg);
					return functionReturnValue;
				}
				
				// for clone tight invoice
				if (ds.Tables.Contains("TightInvoice"))
				{
					// The tied invoice rows changed by UpdateTightInvoice live in the separate
					// "TightInvoice" table and are saved with the same DMAPBoth adapter.
					if (!ceSqlMethod.sqlFinance.UpdateTable("TightInvoice",ref APAdapter.adDMAPBoth, ref ds))
					{
						ceSqlMethod.sqlFinance.RollbackTrans();
                        StdMsgBox.UpdateError("TightInvoice", ceSqlMethod.sqlFinance.GetErrorMsg);
						return functionReturnValue;
					}
				}


			
				// Job tables and HCBItm are written only when jobs are linked in "CC" mode, the
				// same condition ChkMandatory and DeleteRec use.
				if (SystemSetting.bJobRelated && SystemSetting.sOpLink != "N")
				{
					if (SystemSetting.sOpLink == "CC")
					{
						if (!ceSqlMethod.sqlFinance.UpdateTable("DMAPJob", ref APAdapter.adAdAPJob, ref ds))
						{
							ceSqlMethod.sqlFinance.RollbackTrans();
                            StdMsgBox.UpdateError("DMAPJob", ceSqlMethod.sqlFinance.GetErrorMsg);
							return functionReturnValue;
						}
						if (!ceSqlMethod.sqlFinance.UpdateTable("DMAPJobC", ref APAdapter.adAdAPJobC, ref ds))
						{
							ceSqlMethod.sqlFinance.RollbackTrans();
                            StdMsgBox.UpdateError("DMAPJobC", ceSqlMethod.sqlFinance.GetErrorMsg);
							return functionReturnValue;
						}
						if (!ceSqlMethod.sqlFinance.UpdateTable("HCBItm", ref CBAdapter.adHCBItm, ref ds))
						{
							ceSqlMethod.sqlFinance.RollbackTrans();
                            StdMsgBox.UpdateError("HCBItm", ceSqlMethod.sqlFinance.GetErrorMsg);
							return functionReturnValue;
						}

                        if (!ceSqlMethod.sqlFinance.UpdateTable("DMAPOtherJob", ref APAdapter.adAPOtherJob, ref ds))
						{
							ceSqlMethod.sqlFinance.RollbackTrans();
                            StdMsgBox.UpdateError("DMAPOtherJob", ceSqlMethod.sqlFinance.GetErrorMsg);
							return functionReturnValue;
						}
					}
				}
				
				// Saves the master rows changed while the new document was numbered. The
				// auto-number table is written only if it was loaded into MasterAdapter.ds.
				if (bAdd)
				{
                    if (!ceSqlMethod.sqlFinance.UpdateTable(MasterTBName.Source, ref MasterAdapter.adSource, ref MasterAdapter.ds))
                    {
                        ceSqlMethod.sqlFinance.RollbackTrans();
                        StdMsgBox.UpdateError("Source", ceSqlMethod.sqlFinance.GetErrorMsg);
                        return functionReturnValue;
                    }

					if (!ceSqlMethod.sqlFinance.UpdateTable(MasterTBName.DefValueSetting , ref MasterAdapter.adDefValueSetting, ref MasterAdapter.ds))
					{ 
						ceSqlMethod.sqlFinance.RollbackTrans();
						StandardMsgBox.UpdateError (MasterTBName.DefValueSetting, ceSqlMethod.sqlFinance.GetErrorMsg);
						return false;
					}
					if (MasterAdapter.ds.Tables.Contains (MasterTBName.sourceAutoNo))
					{
						if (!ceSqlMethod.sqlFinance.UpdateTable(MasterTBName.sourceAutoNo , ref MasterAdapter.adSourceAutoNo, ref MasterAdapter.ds))
						{
							ceSqlMethod.sqlFinance.RollbackTrans();
                            StdMsgBox.UpdateError("SourceAutoNo", ceSqlMethod.sqlFinance.GetErrorMsg);
							return functionReturnValue;
						}
					}
				}
				
				// DMAPOtherJobC is attached and written only during a delete, which is why
				// butDelete_Click sets bDelete before calling DeleteRec.
				if (bDelete)
				{
                    ComSqlUtil.SetTrans(ref APAdapter.adAPOtherJobC, ceSqlMethod.sqlFinance.GetTransaction, true, true, false);
					if (!ceSqlMethod.sqlFinance.UpdateTable("DMAPOtherJobC", ref APAdapter.adAPOtherJobC, ref ds))
					{
						ceSqlMethod.sqlFinance.RollbackTrans();
                        StdMsgBox.UpdateError("DMAPOtherJobC", ceSqlMethod.sqlFinance.GetErrorMsg);
						return functionReturnValue;
					}

				}

				
				// Delivery-order lines taken by Get DO keep the invoice that took them.
				if (!ceSqlMethod.sqlFinance.UpdateTable("DOItm", ref ra.ce.fin.purchaseLib.PurchaseAdapter.adDOItm, ref ds))
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
                    StdMsgBox.UpdateError("DOItm", ceSqlMethod.sqlFinance.GetErrorMsg);
					return functionReturnValue;
				}

				// Vendor changes are saved only when a "Vendor_Clone" table has been put into ds.
				if (ds.Tables.Contains("Vendor_Clone"))
				{
					if (!ceSqlMethod.sqlFinance.UpdateTable("Vendor_Clone", ref MasterAdapter.adVendor, ref ds))
					{
						ceSqlMethod.sqlFinance.RollbackTrans();
                        StdMsgBox.UpdateError("Vendor", ceSqlMethod.sqlFinance.GetErrorMsg);
						return functionReturnValue;
					}
				}

				// Reached only after every table above has been written without error, so all
				// changes commit together.
				ceSqlMethod.sqlFinance.CommitTrans();
				functionReturnValue = true;

			}
			catch (Exception ex)
			{
				// Any exception after BeginTrans undoes everything written so far in this call.
				ceSqlMethod.sqlFinance.RollbackTrans();
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "UpdateAllTb");
				functionReturnValue = false;
			}
			finally
			{
                // Every adapter that gets freed here was attached above under the same bAdd and
                // bDelete conditions, so the flags must not change while the save runs.
                ComSqlUtil.FreeTrans(ref APAdapter.adAPItm);
                ComSqlUtil.FreeTrans(ref APAdapter.adAPHdr);
                ComSqlUtil.FreeTrans(ref APAdapter.adAPItmC);
                ComSqlUtil.FreeTrans(ref APAdapter.adAPHdrC);
                ComSqlUtil.FreeTrans(ref APAdapter.adDMAPBoth);
                ComSqlUtil.FreeTrans(ref APAdapter.adDMAPNote);
                ComSqlUtil.FreeTrans(ref APAdapter.adAPOtherJob);

				if (bAdd)
				{
                    ComSqlUtil.FreeTrans(ref MasterAdapter.adSource);
                    ComSqlUtil.FreeTrans(ref MasterAdapter.adDefValueSetting);
                    if (MasterAdapter.adSourceAutoNo != null) ComSqlUtil.FreeTrans(ref MasterAdapter.adSourceAutoNo);
				}

                ComSqlUtil.FreeTrans(ref MasterAdapter.adVendor);
                ComSqlUtil.FreeTrans(ref ra.ce.fin.purchaseLib.PurchaseAdapter.adDOItm);


				
				if (bDelete)
				{
					ComSqlUtil.FreeTrans (ref APAdapter.adAPOtherJobC);
				}

			
			}
			return functionReturnValue;
		}
		#endregion

		#region butDelete_Click
		/// <summary>
		/// Deletes the loaded entry after a rights check and a confirmation. On success the form
		/// switches back to add mode.
		/// </summary>
		private void butDelete_Click(object sender, System.EventArgs e)
		{
            if (rights.Delete == 0)
            {
                StdMsgBox.GeneralInfo("Access Denied...");
                return;
            }
			// Nothing happens while bAdd is set.
			if (bAdd)
				return;

			if (!StdMsgBox.DeleteConfirm())
				return;

			
			// Set before DeleteRec because UpdateAllTb reads it to decide whether DMAPOtherJobC is
			// written.
			bDelete = true;

			if (DeleteRec())
			{
                StdMsgBox.DeleteSuccess();
				AddMode(true);
			}
		}
		#endregion

		#region Delete
		/// <summary>
		/// Builds the whole deletion in ds, in order: notes and their effect on tied invoices,
		/// items, header, DMAPBoth, then job rows in "CC" mode. It then commits it all through
		/// UpdateAllTb. If any helper returns false, UpdateAllTb is not called, so nothing reaches
		/// the database.
		/// </summary>
		private bool DeleteRec()
		{
			bool functionReturnValue = false;
			double amount = 0; // amount of Note 
			try
			{
				if (!DeleteDMAPNote())
					return functionReturnValue;



				if (!DeleteAPItm())
					return functionReturnValue;
				
	
				if (!DeleteAPHdr(ref amount))
					return functionReturnValue;

				if (!DeleteDMAPBoth())
					return functionReturnValue;

			
			
				if (SystemSetting.bJobRelated && SystemSetting.sOpLink != "N")
				{
					if (SystemSetting.sOpLink == "CC")
					{
						if (!DeleteDMAPJob())
							return functionReturnValue;

						if (!DeleteDMAPOtherJob())
							return functionReturnValue;
					}
				}
			
				// The result of the delete is the result of the single transactional save.
				functionReturnValue = UpdateAllTb();
			}
			catch (Exception ex)
			{
                StdMsgBox.UpdateError("DeleteRec", ex.Source + "\n" + ex.Message);
				functionReturnValue = false;
			}


			return functionReturnValue;
		}
		#endregion
		#region DeleteDMAPNote
		/// <summary>
		/// Refuses to delete an invoice that still has notes tied to it. For a note, it reverses
		/// the note's amounts on each tied invoice. Every DMAPNote row in ds is then marked for
		/// deletion.
		/// </summary>
		private bool DeleteDMAPNote()
		{
			bool functionReturnValue = false;
			string invBranch = "";
			string invSource = "";
			string invDoc = "";
			double oldAmt =0;
			try
			{
				string invDocFilter = "";
				// For doc type "I", any DMAPNote row naming this source, doc and vendor as its
				// invoice blocks the delete.
				if (SqlUtil.GetDocType(txtSource.Text).Equals("I"))
				{
					// check no note this invoice tie with
					invDocFilter = " Inv_source ='"
						+ txtSource.Text + "' and Inv_doc ='" + txtDoc.Text
						+ "' and vendor = '"+txtVen.Text+"'";

					DataRow [] r1 = ds.Tables["DMAPNote"].Select (invDocFilter);

					if (r1.Length > 0)
					{
						StandardMsgBox.GeneralError("This Invoice cannot be DELETED. It has been tied to Credit or Debit Note(s)", "Record Tied to Notes");
						return false;
					}
				}
                    // Runs only when the first DMAPBoth row carries a nonzero note_amt, meaning
                    // this document has applied amounts to invoices.
                    if (ds.Tables["DMAPBoth"].Rows.Count > 0)
                    {
                        if (ConvertUtil.ConvertObjToDouble(ds.Tables["DMAPBoth"].Rows[0]["note_amt"]) != 0)
                        {
                            for (int i = 0; i < DMAPNoteClone.Rows.Count; i++)
                            {
                                invBranch = DMAPNoteClone.Rows[i]["branch"].ToString();
                                invSource = DMAPNoteClone.Rows[i]["inv_source"].ToString();
                                invDoc = DMAPNoteClone.Rows[i]["inv_doc"].ToString();

                                oldAmt = ConvertUtil.ConvertObjToDouble(DMAPNoteClone.Rows[i]["amount"]);

                                // Passing 0 as the new amount takes the note's whole amount off
                                // the invoice. For example, an invoice with note_amt -200 and a
                                // note line of -200 ends at 0, and its paid state is checked
                                // again.
                                if (!UpdateTightInvoice(invBranch, invSource, invDoc, oldAmt, 0)) return functionReturnValue;
                            }
                        }
                    }
               // The rows are only marked here; UpdateAllTb performs the actual delete.
               for (int i=0;i<ds.Tables["DMAPNote"].Rows.Count;i++)
					ds.Tables["DMAPNote"].Rows[i].Delete();

				functionReturnValue = true;
			}
			catch (Exception ex)
			{
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "DeleteDMAPNote");
				functionReturnValue = false;
			}
		
			
			return functionReturnValue;

		}
		#endregion

		#region DeleteAPItm
		/// <summary>
		/// For each item of the current document, adds a copy to APItmC and then marks the original
		/// as deleted. UpdateAllTb then writes the copies as new APItmC rows next to the deleted
		/// APItm rows.
		/// </summary>
		private bool DeleteAPItm()
		{
			bool functionReturnValue = false;
			try
			{
				DataRow r = null;

				string currFilter ="";
				// The filter limits the delete to the current branch, source and document number,
				// so item rows of other documents that may be in the table are left alone.
				currFilter = " branch ='" + Profile.pBranch + "' and source = '"+ txtSource.Text + "' and doc_no='" + txtDoc.Text + "'";

				System.Data.DataRow[] rArr =  ds.Tables["APItm"].Select(currFilter);

				#region Find process
				if (rArr.Length > 0)
				{
				
					for (int i=0; i < rArr.Length; i++)
					{
						r = rArr[i];
						if (r.RowState == DataRowState.Deleted)
							continue;
						
						// The copy carries the key, batch, vendor, GL, currency, rate, amount, DO
						// and reference fields of the item.
						DataRow rNewOtherJobC = ds.Tables["APItmC"].NewRow();
						rNewOtherJobC["branch"] = r["branch"];
						rNewOtherJobC["source"] = r["source"];
						rNewOtherJobC["doc_no"] = r["doc_no"];
						rNewOtherJobC["line_no"] = r["line_no"];
						rNewOtherJobC["batch_no"] = r["batch_no"];
						rNewOtherJobC["vendor"] = r["vendor"];
						rNewOtherJobC["gl_code"] = r["gl_code"];
						rNewOtherJobC["gl_desc"] = r["gl_desc"];
						rNewOtherJobC["currency"] = r["currency"];
						rNewOtherJobC["rate"] = r["rate"];
						rNewOtherJobC["amount"] = r["amount"];
                        rNewOtherJobC["do_no"] = r["do_no"];
                        rNewOtherJobC["ref_no"] = r["ref_no"];
						ds.Tables["APItmC"].Rows.Add(rNewOtherJobC);
						  
						// The copy is added before the delete, because a deleted row's current
						// values can no longer be read.
						r.Delete();
					}

				}
				#endregion

				functionReturnValue = true;

			}
			catch (Exception ex)
			{
				functionReturnValue = false;
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "DeleteAPItm");
			}		
			return functionReturnValue;

		}
		#endregion
	}
}
