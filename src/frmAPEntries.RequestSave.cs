/*
 * Saves request-payment entries of the AP entry form into the in-memory DataSet `ds`, and keeps
 * the grid total current when payment rows are deleted. For the current branch, source and doc,
 * SaveReqDMAPNote and SaveHcbItm each delete the existing DMAPNote or HCBItm rows and rebuild them
 * from the CBClone rows. SaveReqDMAPNote also brings each matching DMAPBoth invoice's paid_amt,
 * paid flag and full_paid_on into line, through UpdateTightReqInvoice or
 * UpdateTightReqInvFullPaidDate. The state shared across these methods is the `ds` tables, the ug
 * and ugReqPayment grids, the header text boxes, DocDate and bAdd. Apart from one count query,
 * every change here lands in DataSet rows, not in the database.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraRichEdit;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinMaskedEdit;
using System.Data.SqlClient;
using ra.ce.common;
using ra.ce.fin.finLib;
using ra.ce.fin;
using ra.ce.fin.apLib;

namespace ra.ce.fin.ap {
	public partial class frmAPEntries: System.Windows.Forms.Form {
		
		/// <summary>
		/// Returns false after showing a message when a lookup, the query or an update fails, or
		/// when an exception is thrown; rows changed before that point stay changed.
		/// </summary>
		private bool SaveReqDMAPNote() {
			bool	Success				= false;
			DataRow foundRow			= null;
			string	strBranch			= "";
			string	strInvSource		= "";
			string	strInvDoc			= "";
			string	strSource			= "";
			string	strDoc				= "";
			double	dblRate				= 0;
			double	dblAmt				= 0;
			double	dblPaidAmt			= 0;
			double	dblBalAfterPaid		= 0;
			double	dblFullPaidCheck	= 0;

			try {
				// A "C" document type skips all note and invoice work and still counts as success.
				if(ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text) == "C")
					return true;


				//firstly delete all DMAPNote records for this source & this doc
				DataRow[] foundBothRows1;
				string filter1 = 
					"branch='" +
					ra.ce.common.Profile.pBranch + 
					"' and inv_source='" +
					txtSource.Text +
					"' and inv_doc='" +
					txtDoc.Text +
					"'";
 
				// Deleting first means a re-save replaces the notes instead of doubling them; rows
				// added since the last AcceptChanges are removed at once, and the others stay
				// marked Deleted.
				foundBothRows1 = ds.Tables["DMAPNote"].Select(filter1);
 
				foreach (DataRow r in foundBothRows1) {
					r.Delete(); 
				}


				int iCount			= 0;
				double dblTotalAmt	= 0;
				// Each CBClone row adds one note; an empty CBClone leaves only the deletions.
				for(iCount=0;iCount<ds.Tables["CBClone"].Rows.Count;iCount++) {
					strBranch	= ds.Tables["CBClone"].Rows[iCount]["branch"].ToString();
					strInvSource= ds.Tables["CBClone"].Rows[iCount]["inv_source"].ToString();
					strInvDoc	= ds.Tables["CBClone"].Rows[iCount]["inv_doc"].ToString();
					dblAmt		= ra.ce.common.ConvertUtil.ConvertObjToDouble(ds.Tables["CBClone"].Rows[iCount]["amount"]);
					strSource	= ds.Tables["CBClone"].Rows[iCount]["source"].ToString();
					strDoc		= ds.Tables["CBClone"].Rows[iCount]["doc_no"].ToString();

					// This total is taken over the whole ug grid, so it is the same for every loop
					// pass and not this row's amount.
					dblTotalAmt	= ra.ce.common.UWinGridUtil.CalTotal(ref ug,"amount");
					//check if this invoice will be fully paid
					string strSQL1	= 
						"Select count(*) from DMAPBoth"
						+ " where doc_no ='"
						+ SqlText(strInvDoc)
						+ "' AND source = '"
						+ SqlText(strInvSource)
						+ "' AND branch ='"
						+ SqlText(strBranch)
						+ "' AND vendor = '"
						+ SqlText(txtVen.Text)
						+ "' and paid = 0";

					int iCount1 = 0;

					// A failed count query stops the save with false.
					if (ra.ce.common.ceSqlMethod.sqlFinance.ExecuteScalarNumRec(strSQL1, ref iCount1) == false) 
					{
						ra.ce.common.StdMsgBox.GeneralErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg,"Checking Full Paid");
						return Success;
					}

					bool IsPaid = true;
					IsPaid = ds.Tables["DMAPBoth"].Rows.Count > 0 ? ra.ce.common.ConvertUtil.ConvertObjToDouble(ds.Tables["DMAPBoth"].Rows[0]["paid_amt"]) != 0 : true;

					DataRow newRow	= ds.Tables["DMAPNote"].NewRow();
					newRow["branch"]			= ra.ce.common.Profile.pBranch;			
					newRow["inv_source"]		= strInvSource;		
					newRow["inv_doc"]			= strInvDoc;		
					newRow["vendor"]			= txtVen.Text;		
					newRow["note_source"]		= strSource;	
					newRow["note_doc"]			= strDoc;			
					newRow["note_doc_date"]		= DocDate.Value.ToString("dd/MMM/yyyy");
					// A single-currency setting always stores rate 1; otherwise the value of the
					// rate text box is used.
					newRow["rate"]				= ra.ce.fin.finLib.FinancialSetting.bSingleCurr.Equals(true) 
						? 1
						: ra.ce.common.ConvertUtil.ConvertStrToDouble(NumRate.Text.ToString());			
					newRow["doc_type"]			= "P";
					newRow["amount"]			= dblAmt;		
					newRow["is_open"]			= false;			
					newRow["match_by"]			= ra.ce.common.Profile.pUser;			
					ds.Tables["DMAPNote"].Rows.Add(newRow);
				

					// bAdd picks the path: a new entry updates the invoice straight away, while an
					// edit first looks up the matching note for this invoice and vendor.
					if(bAdd) {	//new record will be tightened whole amt readily
						if(UpdateTightReqInvoice(strBranch, strInvSource, strInvDoc, dblAmt, 0) == false) 
							return Success;
					}
					else {	//jump in edit mode, new record may added in edit
							//old record may editted
						DataTable dtFindTableName = ds.Tables["DMAPNote"];
						string filter			="branch='"
							+ ra.ce.common.Profile.pBranch
							+"' and inv_source='"
							+ strInvSource
							+"' and inv_doc='"
							+ strInvDoc
							+ "' and vendor='"
							+ txtVen.Text
							+ "'";
						// FindRec returning false means the lookup itself failed; true with a null
						// foundRow means no match, and then the invoice is left as it is.
						if(ra.ce.common.DataUtil.FindRec(ref foundRow, dtFindTableName, filter) == false) {
							ra.ce.common.StdMsgBox.GeneralErr(ra.ce.common.DataUtil.errMsg,"FindRec");
							return Success;
						}
						if(foundRow != null) {
							dblPaidAmt			= dblTotalAmt;
							dblBalAfterPaid		+= dblPaidAmt;
							// Example: a row amount of 50 against a grid total of 50 takes the
							// full-paid path; 50 against 80 goes to UpdateTightReqInvoice.
							if(round2d(dblAmt) != round2d(dblPaidAmt)) {								
								//not fully paid yet, so just update the paid amt
								if(UpdateTightReqInvoice(strBranch, strInvSource, strInvDoc, dblAmt, dblPaidAmt) == false)
									return Success;
							}
							else {
								//make the invoice to ispaid=true and tightened the last payment amount
								//so update paid amt and full_paid_on also
								if(UpdateTightReqInvFullPaidDate(strBranch, strInvSource, strInvDoc, txtVen.Text) == false) 
									return Success;
							}
							
							//for old record, only the full paid date can be updated
							foundRow["note_doc_date"]	= DocDate.Value.ToString("dd/MMM/yyyy");
						}
					}
				} //loop bank entry
				// Reached only when every CBClone row got through without an early return.
				Success	= true;
			}
			catch(Exception err) {
				ra.ce.common.StdMsgBox.GeneralErr(err.Source + "\n" + err.Message,"SaveDMAPNote");
				Success	= false;
			}

			return Success;
		}
		
		/// <summary>
		/// Replaces the HCBItm rows for the current source and doc with one copy of each CBCLONE
		/// row, twelve columns each, using the same delete-then-add order as SaveReqDMAPNote.
		/// </summary>
		private bool SaveHcbItm() {
			bool Success		= false;
			try {
				DataRow[] oldFoundRows;
				string filter;
				filter 	= "branch='"+ra.ce.common.Profile.pBranch+"' and inv_source='"
					+txtSource.Text+"' and inv_doc='"
					+txtDoc.Text+"'";

				oldFoundRows = ds.Tables["HCBItm"].Select(filter); 
				foreach (DataRow r in oldFoundRows) { 
					r.Delete(); 
				}			 
				// DataSet table lookup by name falls back to a case-insensitive match, so
				// "CBCLONE" reaches the same table as "CBClone" when only one such table exists.
				foreach (DataRow cloneRow in ds.Tables["CBCLONE"].Rows) {
					DataRow newRow				= ds.Tables["HCBItm"].NewRow();
					newRow["branch"]			= cloneRow["branch"];
					newRow["Inv_source"]		= cloneRow["inv_source"];
					newRow["inv_doc"]			= cloneRow["inv_doc"];
					newRow["source"]			= cloneRow["source"];
					newRow["doc_no"]			= cloneRow["doc_no"];
					newRow["cb_type"]			= cloneRow["cb_type"];
					newRow["batch_no"]			= cloneRow["batch_no"];
					newRow["inv_rate"]			= cloneRow["inv_rate"];
					newRow["inv_curr"]			= cloneRow["inv_curr"];
					newRow["amount"]			= cloneRow["amount"];
					newRow["gainloss"]			= cloneRow["gainloss"];
					newRow["trx_type"]			= cloneRow["trx_type"];
					ds.Tables["HCBItm"].Rows.Add(newRow);
				}	//loop bank entry
				Success				= true;
			}
			catch(Exception err) {
				ra.ce.common.StdMsgBox.GeneralErr(err.Source + "\n" + err.Message,"SaveHcbItm");
				Success	= false;
			}

			return Success;
		}

		/// <summary>
		/// Finds the DMAPBoth invoice by branch, source and doc_no, sets its paid_amt, and
		/// recomputes paid and full_paid_on from the stored amounts.
		/// </summary>
		private bool UpdateTightReqInvoice(string invBranch, string invSource, string invDoc, double oldAmt, double newAmt) {
			bool Success = false;
			DataRow foundRow		= null;
			try {
				DataTable dtFindTableName = ds.Tables["DMAPBoth"];
				string filter		="branch = '"
					+ invBranch 
					+"' and source='"
					+ invSource 
					+"' and doc_no='"
					+ invDoc
					+"'";
				if(ra.ce.common.DataUtil.FindRec(ref foundRow, dtFindTableName, filter) == false) {
					ra.ce.common.StdMsgBox.GeneralErr(ra.ce.common.DataUtil.errMsg,"FindRec");
					return Success;
				}
				if(foundRow != null) {
					// paid_amt is overwritten with the whole ugReqPayment total, not added to.
					double dblNewPaidAmt	= ra.ce.common.UWinGridUtil.CalTotal(ref ugReqPayment, "amount");
					foundRow["paid_amt"]	= dblNewPaidAmt;
					// Compare rounded to 2 decimals: amount 100 + note_amt -20 - paid_amt 80 = 0 marks the
					// invoice paid. Any remainder of a cent or more leaves it open.
					if(Round2d(ra.ce.common.ConvertUtil.ConvertObjToDouble(foundRow["amount"])
						+ ra.ce.common.ConvertUtil.ConvertObjToDouble(foundRow["note_amt"]) 
						- ra.ce.common.ConvertUtil.ConvertObjToDouble(foundRow["paid_amt"]))
						== 0) {
						foundRow["paid"]			= true;
						foundRow["full_paid_on"]	= DocDate.Value.ToString("dd/MMM/yyyy");
					}
					else {
						// A balance still open clears full_paid_on to DBNull, so an earlier
						// full-paid date does not remain on an unpaid invoice.
						foundRow["paid"]			= false;
						foundRow["full_paid_on"]	= System.DBNull.Value;
					}
				}
				else {
					// A missing invoice returns false, which also stops SaveReqDMAPNote.
					ra.ce.common.StdMsgBox.GeneralInformation("Unable to find Invoice " + invDoc + " in DMAPBothTb.","FindRec");
					return Success;
				}
				Success	= true;
			}
			catch(Exception err) {
				ra.ce.common.StdMsgBox.GeneralErr(err.Source + "\n" + err.Message,"UpdateTightInvoice");
				Success	= false;
			}

			return Success;
		}
		/// <summary>
		/// Marks an invoice fully paid without touching paid_amt. An unpaid invoice is closed only
		/// if its stored balance already rounds to 0. An invoice already paid only has its
		/// full_paid_on moved forward: a later DocDate replaces the date, and an earlier or equal
		/// one keeps it.
		/// </summary>
		private bool UpdateTightReqInvFullPaidDate(string invBranch, string invSource, string invDoc, string vendor) {
			bool Success		= false;
			DataRow foundRow	= null;
			try {
				DataTable dtFindTableName = ds.Tables["DMAPBoth"];
				string filter		="branch = '"
					+ invBranch 
					+"' and source='"
					+ invSource 
					+"' and doc_no='"
					+ invDoc
					+"'";
				if(ra.ce.common.DataUtil.FindRec(ref foundRow, dtFindTableName, filter) == false) {
					ra.ce.common.StdMsgBox.GeneralErr(ra.ce.common.DataUtil.errMsg,"FindRec");
					return Success;
				}
				// When FindRec finds no row, the method shows a message and returns false.
				if(foundRow != null) {
					// An unpaid invoice gets its date only when amount + note_amt - paid_amt is
					// 0 once rounded to 2 decimals.
					if(ra.ce.common.ConvertUtil.ConvertObjToBool(foundRow["paid"]) == false) {
						if(Round2d(ra.ce.common.ConvertUtil.ConvertObjToDouble(foundRow["amount"])
							+ ra.ce.common.ConvertUtil.ConvertObjToDouble(foundRow["note_amt"]) 
							- ra.ce.common.ConvertUtil.ConvertObjToDouble(foundRow["paid_amt"]))
							== 0) 
						{
							foundRow["paid"]			= true;
							foundRow["full_paid_on"]	= DocDate.Value.ToString("dd/MMM/yyyy");
						}
					}
					else {		//paid=true, CN saved before this payment
                                //update to the latest date
						if(DocDate.Value > ra.ce.common.ConvertUtil.ConvertObjToDateTime(foundRow["full_paid_on"])) 
							foundRow["full_paid_on"]	= DocDate.Value.ToString("dd/MMM/yyyy");
					}
				}
				else {
					ra.ce.common.StdMsgBox.GeneralInformation("Unable to find Invoice " + invDoc + " in DMAPBothTb.","FindRec");
					return Success;
				}
				Success	= true;
			}
			catch(Exception err) {
				ra.ce.common.StdMsgBox.GeneralErr(err.Source + "\n" + err.Message,"UpdateTightInvoice");
				Success	= false;
			}

			return Success;
		}
		
		/// <summary>
		/// Removes the selected payment rows together with any JobInfoClone rows tied to them, then
		/// refreshes the displayed total.
		/// </summary>
		private void btnDelReqPayment_Click(object sender, System.EventArgs e) {
			string source					= "";
			DataRow[] foundDOs				= null;

			if(ugReqPayment.Selected.Rows.Count == 0) {
				MessageBox.Show("Please select record to delete","Information",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
			}
			else if (ugReqPayment.Selected.Rows.Count > 0) {
				// The job lookup uses the active row's doc_no, while the deletion below removes
				// every selected row.
				source		= ugReqPayment.ActiveRow.Cells["doc_no"].Value.ToString().Trim();

				if(ds.Tables["JobInfoClone"].Rows.Count > 0) {
					// CheckJobNo fills foundDOs; when it stays null, no job rows are removed.
					CheckJobNo(source, ref foundDOs);
					if(foundDOs != null) {
						for(int i = 0; i < foundDOs.Length; i++) {
							// Each matched job_no removes every JobInfoClone row with that job
							// number for this branch.
							DataRow[] foundRows = ds.Tables["JobInfoClone"].Select("branch='"
								+ ra.ce.common.Profile.pBranch
								+ "' and job_no='"
								+ foundDOs[i]["job_no"].ToString().Trim()
								+ "'");
							if(foundRows.Length > 0) {
								foreach(DataRow row in foundRows) {
									row.Delete();
								}
							}
						}
					}
				}

				// Passing false stops the grid from showing its own delete confirmation prompt.
				ugReqPayment.DeleteSelectedRows(false);
                // The total is recomputed after the deletion, so txtTotal shows only the remaining
                // rows in the amount format.
                double dblTotal = ra.ce.common.UWinGridUtil.CalTotal(ref ugReqPayment, "amount");
				txtTotal.Text 	= dblTotal.ToString(ra.ce.fin.finLib.FinancialSetting.AmountFormat);
			}
		}
		
		/// <summary>
		/// Math.Round to two digits uses banker's rounding by default: 0.125 becomes 0.12, while
		/// 0.375 becomes 0.38.
		/// </summary>
		private double Round2d(double num) {return System.Math.Round(num, 2);}

		private static string SqlText(string value) {
			// Doubles each apostrophe so the value can sit inside a quoted SQL literal, so a'b
			// becomes a''b; null gives an empty string.
			return value == null ? "" : value.Replace("'", "''");
		}
	}
}
