/*
 * Loads two grids for the current branch and applies a user's match between them. ugReqPayment
 * shows posted CBBoth rows with cb_type 'P' and trx_type 'R' whose amount still exceeds their
 * HCBItm items. ugReqInvoice shows unpaid, ap_posted DMAPBoth documents. On save, butReqSave_Click
 * validates the selection, and SaveMatchReq stages changes per invoice row in the shared dataset
 * ds. UpdateReqTb then writes every staged table through the CBAdapter/APAdapter adapters inside
 * one transaction. On failure, RejectReqChanges discards the staged edits, and the grids are
 * reloaded either way.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using ra.ce.common ;
using ra.ce.fin.apLib;
using ra.ce.fin.cbLib;
using ra.ce.fin.glLib ;
using ra.ce.fin.finLib ;
using ra.ce.fin.purchaseLib ;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	public partial class frmMatching : System.Windows.Forms.Form
	{
		#region Request for Payment
		/// <summary>
		/// Fills ugReqPayment and computes each row's balance. Returns false after showing a
		/// message if the table open or any per-row sum fails. A false return can come partway
		/// through the loop, leaving earlier rows already updated.
		/// </summary>
		private bool GetReqReceiptTb()
		{
			bool functionReturnValue = false;
			string sCmd = "";
			try
			{
				// Prepares adCBBoth before OpenTable uses it; UpdateReqTb later writes the
				// "RequestRC" table back through this same adapter.
				CBAdapter.SetCBBothAdapter();

				// The grouped HCBItm subquery keeps only documents with an open amount. isnull
				// makes a document with no items count its full amount. Example: amount 500.00
				// with items summing 200.00 gives 300.00 > 0, so it is listed; items summing
				// 500.00 give 0, so it is dropped. GetReqFilter adds the optional customer filter
				// on alias c.
				sCmd = "SELECT c.branch, c.source, c.doc_no, c.cb_type, c.batch_no, c.trx_date, c.doc_date, " + 
					" c.trx_type, c.pay_type, c.cust_code, c.bank_code, c.acct_no, c.cheque_no, c.cheque_date,  " + 
					" c.bank_slip, c.cust_bank, c.curr, c.rate,c.amount, c.bank_chgr, c.bank_chgr_code,  " + 
					" c.remark, c.completed, c.created_by, c.bank_recon, c.stmt_year, c.stmt_mth, c.posted,  " + 
					" c.fr_module, c.preprint_no, c.printed, c.status  " + 
					" FROM CBBoth c  " +
					" left outer JOIN (select distinct doc_no,batch_no,source,cb_type,branch,trx_type,sum(amount) as amount "+
					" from hcbitm group by doc_no,batch_no,source,cb_type,branch,trx_type ) h on h.branch=c.branch and h.doc_no = c.doc_no and h.source=c.source "+
					" and h.batch_no=c.batch_no and h.trx_type=c.trx_type "+ 
					" WHERE (c.branch = '" + Profile.pBranch + "') AND (c.cb_type = 'P') AND (c.trx_type='R') "  + 
					" AND (c.posted=1)" + GetReqFilter("c") +
					" and ((cast(c.amount  as decimal(10,2)) -cast(isnull(h.amount,0)  as decimal(10,2))) > 0) order by c.doc_date"; 

				// OpenTable loads the rows into ds under "RequestRC", the name UpdateReqTb saves
				// from.
				if (!ceSqlMethod.sqlFinance.OpenTable("RequestRC", sCmd, ref ds, ref CBAdapter.adCBBoth))
				{
					StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "RequestRC");
					return functionReturnValue;
				}
                double dBal = 0;
				// The loop writes the Select and Balance cells, which
				// ugReqPayment_InitializeLayout adds as extra grid columns.
				ugReqPayment.DataSource = ds.Tables["RequestRC"];
				foreach (UltraGridRow thisRow in ugReqPayment.Rows)
				{
					//Select
					thisRow.Cells["Select"].Value = false;

					// This per-row sum keys on source, doc_no, cb_type and branch only, without
					// the batch_no and trx_type used in the grid query's join. Quotes are doubled
					// before concatenation.
					sCmd = "SELECT SUM(amount) AS dBal FROM HCBItm WHERE (source = '" + thisRow.Cells["source"].Text.Replace("'", "''") + "') AND (doc_no = '" + 
						thisRow.Cells["doc_no"].Text.Replace("'", "''") + "') AND (cb_type = 'P') AND (branch = '" + Profile.pBranch + "')";
					if (!ceSqlMethod.sqlFinance.ExecuteScalar(sCmd, ref dBal))
					{
						StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "GetOpenBal");
						return functionReturnValue;
					}
					//balance
                    thisRow.Cells["balance"].Value = ConvertUtil.ConvertObjToDouble(thisRow.Cells["amount"].Value) - dBal;
				}
				functionReturnValue = true;
			}
			catch (Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "GetReqReceiptTb");
				functionReturnValue = false;
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Fills ugReqInvoice with DMAPBoth rows that are unpaid, not doc_type 'C', and ap_posted
		/// from either the 'DM' or 'AP' module. The rows can be narrowed to the vendor typed in
		/// txtReqVendor.
		/// </summary>
		private bool GetReqInvTb()
		{
			bool functionReturnValue = false;
			string sCmd = "";
			try
			{
				string sFilter = "";
				// The invoice grid filters on the vendor column, while GetReqFilter applies the
				// same text to cust_code for the payment grid.
				if (this.txtReqVendor.Text != "")
				{
					sFilter = " AND (vendor = '" + this.txtReqVendor.Text.Replace("'", "''") + "')";
				}

				sCmd = "SELECT * FROM DMAPBoth WHERE (branch = '" + Profile.pBranch + "') " + 
					" AND  (doc_type <> 'C') AND (paid = 0) AND (((ap_posted=1) and   (fr_module='DM')) OR ((ap_posted=1) and  fr_module = 'AP'))" + sFilter + " order by doc_date";
					

				// The table name "ReqInv" is shared with UpdateReqInvPaidAmt, RejectReqChanges and
				// UpdateReqTb.
				if (!ceSqlMethod.sqlFinance.OpenTable("ReqInv", sCmd, ref ds, ref APAdapter.adDMAPBoth))
				{
					StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "ReqInv");
					return functionReturnValue;
				}

				ugReqInvoice.DataSource = ds.Tables["ReqInv"];
				foreach (UltraGridRow thisRow in ugReqInvoice.Rows)
				{
					thisRow.Cells["Select"].Value = false;
					// The outstanding balance is amount plus note_amt minus paid_amt; e.g. 1000 +
					// 50 - 300 gives 750. UpdateReqInvPaidAmt uses the same formula to decide when
					// a document is fully paid.
					thisRow.Cells["balance"].Value = ConvertUtil.ConvertObjToDouble(thisRow.Cells["amount"].Value) + 
						ConvertUtil.ConvertObjToDouble(thisRow.Cells["note_amt"].Value) - ConvertUtil.ConvertObjToDouble(thisRow.Cells["paid_amt"].Value);
				}
				functionReturnValue = true;
			}
			catch (Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "GetReqInvTb");
				functionReturnValue = false;
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Returns "" when no vendor is entered. Otherwise it returns an AND clause on the given
		/// alias, with quotes doubled. For example, alias "c" and text A'B give " AND (c.cust_code
		/// = 'A''B')".
		/// </summary>
		private string GetReqFilter(string tablename)
		{
			string sFilter = "";

			if (this.txtReqVendor.Text != "")
			{
				sFilter = sFilter + " AND (" + tablename + ".cust_code = '" + this.txtReqVendor.Text.Replace("'", "''") + "')";
			}
			return sFilter;
		}

		/// <summary>
		/// The checks run in order: user confirmation, exactly one payment row selected, at least
		/// one invoice selected, then a matching vendor. Each failing check returns before anything
		/// is staged.
		/// </summary>
		private void butReqSave_Click(System.Object sender, System.EventArgs e)
		{
			if (!StandardMsgBox.SaveConfirmation())
			{
				return;
			}

			if (! UWinGridUtil.ChkSelectOneRecord(ref this.ugReqPayment, "Select"))
				return;

			if (! UWinGridUtil.ChkSelectAtLeastOne(ref this.ugReqInvoice, "Select"))
				return ;

			if (!ChkReqSameVen(ref this.ugReqPayment, ref this.ugReqInvoice))
				return;

			//save 
			if (SaveMatchReq())
			{
				StdMsgBox.SaveSuccess();
				this.LoadReqTrxTb(true);
			}
			else
			{
				// Staged edits are rejected before reloading, so the failed save's partial changes
				// are not carried into the next attempt.
				RejectReqChanges();
				this.LoadReqTrxTb(true);
			}
		}

		/// <summary>
		/// Discards uncommitted row changes in the dataset tables that SaveMatchReq and
		/// UpdateReqInvPaidAmt stage. It skips any that were never loaded.
		/// </summary>
		private void RejectReqChanges()
		{
			foreach (string sTb in new string[] { "ReqInv", "HAPHdr", "DMAPNote", "HCBItm" })
			{
				if (ds.Tables.Contains(sTb))
					ds.Tables[sTb].RejectChanges();
			}
		}

		/// <summary>
		/// Stages the whole match in ds and then calls UpdateReqTb, which is the only step here
		/// that writes to the database. Any helper returning false stops the loop, and the caller
		/// then rejects the staged changes.
		/// </summary>
		private bool SaveMatchReq()
		{
			bool functionReturnValue = false;
			string CBSource = "";
			string CBDoc = "";
			string CBBatchNo = "";
			double Rate = 0;
			// This value is overwritten by GetCBReqInfo with the selected row's doc_date, and then
			// reset to today before the loop.
			DateTime CBDate = ConvertUtil.ConvertStrToDateTime(System.DateTime.Today.ToString("dd/MMM/yyyy"));
			
			try
			{
				//set table Adapter
				APAdapter.SetHAPHdrAdapter();

				//open
				if (! OpenHCBItmTb())
					return functionReturnValue;

				//get header information
				if (! GetCBReqInfo(ref CBSource, ref CBDoc, ref CBBatchNo, ref CBDate, ref Rate))
					return functionReturnValue;
				
				// The DMAPNote table must be open before ChkDMApNote and AddDMAPNote run in the
				// loop. Likewise, HCBItm must be open before InsertReqHCBItm adds rows.
				if (! OpenDMAPNoteTb(true))
					return functionReturnValue;

				//create new record for HCBItm and maintain all Inv table
				CBDate = System.DateTime.Today;

				// CBDate is today at this point, so paid dates and note dates below use today
				// rather than the payment row's doc_date.
				foreach (UltraGridRow thisRow in this.ugReqInvoice.Rows)
				{
					// Only MatchAmt decides whether an invoice row is processed. Rows with a zero
					// match amount are skipped, whether or not Select is ticked.
					if (ConvertUtil.ConvertObjToDouble(thisRow.Cells["MatchAmt"].Value) == 0)
					{
					}
					else
					{
						//Inv Src & Doc
						string InvSource = thisRow.Cells["source"].Text;
						string InvDoc = thisRow.Cells["doc_no"].Text;
						string InvCurr = thisRow.Cells["currency"].Text;
						double InvRate = ConvertUtil.ConvertObjToDouble(thisRow.Cells["rate"].Value);
						double Amt = ConvertUtil.ConvertObjToDouble(thisRow.Cells["MatchAmt"].Value);
						// Gain_Loss is read from the grid as-is and stored on the HCBItm row.
						double GainLoss = ConvertUtil.ConvertObjToDouble(thisRow.Cells["Gain_Loss"].Value);
						//INV Vendor
						string InvVendor = thisRow.Cells["vendor"].Text;

						//Check Inv Note
						if (!ChkDMApNote( InvSource,  InvDoc,  CBSource,  CBDoc))
							return functionReturnValue;

						//update inv Paid Amt
						if (! UpdateReqInvPaidAmt( InvSource,  InvDoc,  Amt, CBDate))
							return functionReturnValue;
							
						//update inv Note RefTable 
						if (!AddDMAPNote( InvSource,  InvDoc,  CBSource,  CBDoc,  CBDate, 
							Rate, - Amt, CBTbCbType.payment, InvVendor, false)) 
							return functionReturnValue;

						
						//HCBItm - insert
						if (!InsertReqHCBItm( CBSource,  CBDoc,  CBBatchNo,  InvSource,  InvDoc, InvCurr, InvRate, Amt, GainLoss))
							return functionReturnValue;
					}
				}
				// The save result is the transaction outcome. The loop only succeeds when every
				// matched row was staged.
				functionReturnValue = UpdateReqTb();
			}
			catch (Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "saveMatchDoc");
				functionReturnValue = false;
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Takes the code from the first selected master row. That is cust_code when the master
		/// grid is ugReqPayment, otherwise vendor. Every selected row in the match grid must then
		/// have exactly that vendor string.
		/// </summary>
		private bool ChkReqSameVen(ref Infragistics.Win.UltraWinGrid.UltraGrid ugMaster, ref Infragistics.Win.UltraWinGrid.UltraGrid ugMatch)
		{
			bool functionReturnValue = false;
			string sCustomer = "";
			try
			{
				foreach (UltraGridRow thisRow in ugMaster.Rows)
				{
					// If no master row is selected, sCustomer stays "". Any selected match row
					// with a non-empty vendor then fails the check.
					if (ConvertUtil.ConvertStrToBool(thisRow.Cells["Select"].Text.ToString()))
					{
						if (ugMaster == this.ugReqPayment)
							sCustomer = thisRow.Cells["cust_code"].Text;
						else
							sCustomer = thisRow.Cells["vendor"].Text;
						break;
					}
				}

				foreach (UltraGridRow thisRow in ugMatch.Rows)
				{
					if (ConvertUtil.ConvertStrToBool(thisRow.Cells["Select"].Text.ToString()))
					{
						// Value.ToString() throws on a null value, which the catch turns into a
						// false result.
						if (sCustomer != thisRow.Cells["vendor"].Value.ToString())
						{
							StdMsgBox.GeneralInformation("Documents been matched must belong to the same vendor.", "Information");
							return functionReturnValue;
						}
					}
				}
				functionReturnValue = true;
			}
			catch (Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source +"\n"+ex.Message, "ChkSameVen");
				functionReturnValue = false;
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Copies source, doc_no, batch_no, doc_date and rate from the first selected payment row.
		/// If no row is selected it still returns true and leaves the ref values unchanged.
		/// butReqSave_Click ensures exactly one row is selected beforehand.
		/// </summary>
		private bool GetCBReqInfo(ref string CBSource, ref string CBDoc, ref string CBBatchNo, ref DateTime CBDate, ref double Rate)
		{
			bool functionReturnValue = false;
			try
			{
				foreach (UltraGridRow thisRow in ugReqPayment.Rows)
				{
					if (ConvertUtil.ConvertStrToBool( thisRow.Cells["Select"].Text.ToString()))
					{
						CBSource = thisRow.Cells["source"].Text;
						CBDoc = thisRow.Cells["doc_no"].Text;
						CBBatchNo = thisRow.Cells["batch_no"].Text;
                        CBDate = ConvertUtil.ConvertStrToDateTime(thisRow.Cells["doc_date"].Value.ToString());
                        Rate = ConvertUtil.ConvertObjToDouble(thisRow.Cells["rate"].Value);

						return true;
					}
				}
				functionReturnValue = true;
			}
			catch (Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source +"\n"+ex.Message, "GetCBReqInfo");
				functionReturnValue = false;
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Adds Amt to paid_amt on the in-memory ReqInv row matched by source and doc_no. If no row
		/// matches, nothing changes and true is returned.
		/// </summary>
		private bool UpdateReqInvPaidAmt(string InvSource, string InvDoc, double Amt, DateTime PaidDate)
		{
			bool functionReturnValue = false;
			try
			{
				DataRow[] DRs;
				System.Data.DataTable tb = this.ds.Tables["ReqInv"];
				DRs = tb.Select("source = '" + InvSource + "' AND doc_no = '" + InvDoc + "'");
				if (DRs.Length > 0)
				{
					DRs[0]["paid_amt"] = ConvertUtil.ConvertObjToDouble(DRs[0]["paid_amt"]) + Amt;
					// Rounding to two decimals avoids floating residue. Example: amount 1000,
					// note_amt 0, paid 400, Amt 600 gives 0, so the row is marked paid with
					// PaidDate.
					if (Math.Round(ConvertUtil.ConvertObjToDouble(DRs[0]["amount"]) + ConvertUtil.ConvertObjToDouble(DRs[0]["note_amt"]) - ConvertUtil.ConvertObjToDouble(DRs[0]["paid_amt"]), 2) == 0)
					{
						DRs[0]["paid"] = true;
						DRs[0]["full_paid_on"] = PaidDate;
					}
					
					// update ap if dm is posted
					if (ConvertUtil.ConvertObjToBool(DRs[0]["ap_posted"]))
					{
						// OpenTableAppend adds this document's HAPHdr row to the shared "HAPHdr"
						// table. Several matched invoices therefore accumulate rows there, and the
						// Select below picks this document's row.
						string sCmd = "Select * from HAPHdr where branch = '" +  Profile.pBranch + 
							"' and source = '" + InvSource.Replace("'", "''") + "' and doc_no = '" + InvDoc.Replace("'", "''") + "'"; 
						if (! ceSqlMethod.sqlFinance.OpenTableAppend("HAPHdr", sCmd, ref this.ds, ref APAdapter.adHAPHdr))
						{
							StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "HAPHdr");
							return functionReturnValue;
						}
						System.Data.DataTable tbl = this.ds.Tables["HAPHdr"];
						DRs = tbl.Select("branch = '" + Profile.pBranch + "' and source = '" + InvSource + "' AND doc_no = '" + InvDoc + "'");
						if (DRs.Length > 0)
						{
							DRs[0]["paid_amt"] = ConvertUtil.ConvertObjToDouble(DRs[0]["paid_amt"]) + Amt;
							// Unlike the ReqInv check, this compares amount and paid_amt exactly.
							// It ignores note_amt and does no rounding, and it only sets
							// full_paid_on.
							if ((double) DRs[0]["amount"] == (double) DRs[0]["paid_amt"])
								DRs[0]["full_paid_on"] = PaidDate;
						}
					}
				}				
				functionReturnValue = true;
			}
			catch (Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "UpdateInvPaidAmt");
				functionReturnValue = false;
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Builds one HCBItm row per matched invoice and adds it to ds only. The row is keyed by
		/// the payment's source, doc and batch with cb_type payment and trx_type "R", and carries
		/// the invoice reference, currency, rate, amount and gain/loss. UpdateReqTb inserts it.
		/// OpenHCBItmTb must have created the table first.
		/// </summary>
		private bool InsertReqHCBItm(string CBSource, string CBDoc, string CBBatch, string InvSource, string InvDoc, 
			string InvCurr, double InvRate, double Amt, double GainLoss)
		{
			bool functionReturnValue = false;
			try
			{
				DataRow DR;
				DR = this.ds.Tables["HCBItm"].NewRow();
				DR["branch"] = Profile.pBranch;
				DR["source"] = CBSource;
				DR["doc_no"] = CBDoc;
				DR["cb_type"] = CBTbCbType.payment;
				DR["batch_no"] = CBBatch;
				DR["trx_type"] = "R";
				DR["inv_source"] = InvSource;
				DR["inv_doc"] = InvDoc;

                DR["inv_curr"] = InvCurr;
                DR["inv_rate"] = InvRate;
                DR["amount"] = Amt;
                DR["gainloss"] = GainLoss;
                this.ds.Tables["HCBItm"].Rows.Add(DR);

				functionReturnValue = true;
			}
			catch (Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source +"\n"+ex.Message, "InsertHCBItm");
				functionReturnValue = false;
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Attaches one transaction to all five adapters and saves RequestRC, ReqInv, HAPHdr,
		/// DMAPNote and HCBItm in that order. A failed update rolls back and returns false. The
		/// commit happens only after all of them succeed.
		/// </summary>
		private bool UpdateReqTb()
		{
			bool functionReturnValue = false;
			try
			{
				ceSqlMethod.sqlFinance.BeginTrans();
				ComSqlUtil.SetTrans(ref APAdapter.adHAPHdr, ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
				ComSqlUtil.SetTrans(ref APAdapter.adDMAPBoth, ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
				ComSqlUtil.SetTrans(ref APAdapter.adDMAPNote, ceSqlMethod.sqlFinance.GetTransaction, true, false, false);
				ComSqlUtil.SetTrans(ref CBAdapter.adCBBoth, ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
				ComSqlUtil.SetTrans(ref CBAdapter.adHCBItm, ceSqlMethod.sqlFinance.GetTransaction, true, false, false);

				//CB
				if (! ceSqlMethod.sqlFinance.UpdateTable("RequestRC", ref CBAdapter.adCBBoth, ref ds))
				{
					StdMsgBox.UpdateError("RequestRC", ceSqlMethod.sqlFinance.GetErrorMsg);
					ceSqlMethod.sqlFinance.RollbackTrans();
					return functionReturnValue;
				}
				
				//DMAPBoth
				if (! ceSqlMethod.sqlFinance.UpdateTable("ReqInv", ref APAdapter.adDMAPBoth, ref ds))
				{
					StdMsgBox.UpdateError("ReqInv", ceSqlMethod.sqlFinance.GetErrorMsg);
					ceSqlMethod.sqlFinance.RollbackTrans();
					return functionReturnValue;
				}

				// update open table
				if (ds.Tables.Contains("HAPHdr"))
				{
					if (! ceSqlMethod.sqlFinance.UpdateTable("HAPHdr", ref APAdapter.adHAPHdr, ref ds))
					{
						StdMsgBox.UpdateError("HAPHdr", ceSqlMethod.sqlFinance.GetErrorMsg);
						ceSqlMethod.sqlFinance.RollbackTrans();
						return functionReturnValue;
					}
				}

				//DMAPNote
				if (! ceSqlMethod.sqlFinance.UpdateTable("DMAPNote", ref APAdapter.adDMAPNote, ref ds))
				{
					StdMsgBox.UpdateError("DMAPNote", ceSqlMethod.sqlFinance.GetErrorMsg);
					ceSqlMethod.sqlFinance.RollbackTrans();
					return functionReturnValue;
				}
				//HCBItm
				if (! ceSqlMethod.sqlFinance.UpdateTable("HCBItm", ref CBAdapter.adHCBItm, ref ds))
				{
					StdMsgBox.UpdateError("HCBItm", ceSqlMethod.sqlFinance.GetErrorMsg);
					ceSqlMethod.sqlFinance.RollbackTrans();
					return functionReturnValue;
				}
				ceSqlMethod.sqlFinance.CommitTrans();
				functionReturnValue = true;
			}
			catch (Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "UpdateOpenTb");
				functionReturnValue = false;
			}
			finally
			{
				// The finally block detaches the transaction from every adapter on each path, so
				// later loads and saves do not run on a finished transaction.
				ComSqlUtil.FreeTrans(ref APAdapter.adHAPHdr);
				ComSqlUtil.FreeTrans(ref APAdapter.adDMAPBoth);
				ComSqlUtil.FreeTrans(ref APAdapter.adDMAPNote);
				ComSqlUtil.FreeTrans(ref CBAdapter.adCBBoth);
				ComSqlUtil.FreeTrans(ref CBAdapter.adHCBItm);
			}
			return functionReturnValue;
		}
		#endregion

		/// <summary>
		/// Sets captions, widths and formats, and hides the internal columns. It then makes every
		/// bound column read-only before adding the Select and Balance columns that GetReqReceiptTb
		/// fills.
		/// </summary>
		private void ugReqPayment_InitializeLayout(System.Object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns["branch"].Hidden = true;
			e.Layout.Bands[0].Columns["cb_type"].Hidden = true;
			e.Layout.Bands[0].Columns["batch_no"].Hidden = true;
			e.Layout.Bands[0].Columns["trx_date"].Hidden = true;
			e.Layout.Bands[0].Columns["trx_type"].Hidden = true;
			e.Layout.Bands[0].Columns["cheque_date"].Hidden = true;
			e.Layout.Bands[0].Columns["bank_chgr"].Hidden = true;
			e.Layout.Bands[0].Columns["bank_recon"].Hidden = true;
			e.Layout.Bands[0].Columns["stmt_year"].Hidden = true;
			e.Layout.Bands[0].Columns["stmt_mth"].Hidden = true;
			e.Layout.Bands[0].Columns["posted"].Hidden = true;
			e.Layout.Bands[0].Columns["fr_module"].Hidden = true;
			e.Layout.Bands[0].Columns["preprint_no"].Hidden = true;
			e.Layout.Bands[0].Columns["printed"].Hidden = true;
			e.Layout.Bands[0].Columns["pay_type"].Hidden = true;
			e.Layout.Bands[0].Columns["cust_bank"].Hidden = true;
			e.Layout.Bands[0].Columns["bank_chgr_code"].Hidden = true;
			e.Layout.Bands[0].Columns["remark"].Hidden = true;
			e.Layout.Bands[0].Columns["completed"].Hidden = true;
			e.Layout.Bands[0].Columns["created_by"].Hidden = true;
			e.Layout.Bands[0].Columns["completed"].Hidden = true;
			e.Layout.Bands[0].Columns["bank_slip"].Hidden = true;
			e.Layout.Bands[0].Columns["acct_no"].Hidden = true;
			e.Layout.Bands[0].Columns["status"].Hidden = true;

			//Source
			e.Layout.Bands[0].Columns["source"].Header.Caption = "Source";
			e.Layout.Bands[0].Columns["source"].Width = 70;

			//Doc No
			e.Layout.Bands[0].Columns["doc_no"].Header.Caption = "Rec No";
			e.Layout.Bands[0].Columns["doc_no"].Width = 120;

			//doc_date
			e.Layout.Bands[0].Columns["doc_date"].Header.Caption = "Rec Date";
			e.Layout.Bands[0].Columns["doc_date"].Width = 120;
			UWinGridUtil.SetUColDateFormat(e.Layout.Bands[0].Columns["doc_date"], "Rec Date", 120);

			//cust_code
			if (this.txtReqVendor.Text != "")
				e.Layout.Bands[0].Columns["cust_code"].Hidden = true;
			else
			{
				e.Layout.Bands[0].Columns["cust_code"].Header.Caption = "Customer";
				e.Layout.Bands[0].Columns["cust_code"].Width = 150;
			}

			//Bank Code
			e.Layout.Bands[0].Columns["bank_code"].Header.Caption = "Bank";
			e.Layout.Bands[0].Columns["bank_code"].Width = 50;

			//Cheque
			e.Layout.Bands[0].Columns["cheque_no"].Header.Caption = "Cheque No";
			e.Layout.Bands[0].Columns["cheque_no"].Width = 120;

			// In single-currency mode the currency and rate carry no information and are hidden.
			if (FinancialSetting.bSingleCurr)
			{
				//Currency Code
				e.Layout.Bands[0].Columns["curr"].Hidden = true ;

				//Curr Rate
				e.Layout.Bands[0].Columns["rate"].Hidden = true;
			}
			else
			{
				//Currency Code
				e.Layout.Bands[0].Columns["curr"].Header.Caption = "Curr";
				e.Layout.Bands[0].Columns["curr"].Width = 50;

				//Curr Rate
				e.Layout.Bands[0].Columns["rate"].Header.Caption = "Rate";
				e.Layout.Bands[0].Columns["rate"].Width = 100;
				e.Layout.Bands[0].Columns["rate"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
				e.Layout.Bands[0].Columns["rate"].Format = "0.0000";
			}

			//Amt
			e.Layout.Bands[0].Columns["amount"].Header.Caption = "Amount";
			e.Layout.Bands[0].Columns["amount"].Width = 120;
			e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			e.Layout.Bands[0].Columns["amount"].Format = "0.00";

			//activation
			for (int i = 0; i <= e.Layout.Bands[0].Columns.Count - 1; i++)
				e.Layout.Bands[0].Columns[i].CellActivation = Activation.NoEdit;

			//Select
			e.Layout.Bands[0].Columns.Insert(0, "Select");
			// Select is a boolean defaulting to false. GetReqReceiptTb also resets it per row, and
			// the save checks read it.
			e.Layout.Bands[0].Columns["Select"].DataType = System.Type.GetType("System.Boolean");
			e.Layout.Bands[0].Columns["Select"].DefaultCellValue = false;
			e.Layout.Bands[0].Columns["Select"].CellActivation = Activation.AllowEdit;
			e.Layout.Bands[0].Columns["Select"].Width = 50;


			//balance
			e.Layout.Bands[0].Columns.Add("Balance", "Balance");
			e.Layout.Bands[0].Columns["Balance"].DataType = System.Type.GetType("System.Double");
			e.Layout.Bands[0].Columns["balance"].Width = 120;
			e.Layout.Bands[0].Columns["balance"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["balance"].Format = "0.00";
		}
	}
}
