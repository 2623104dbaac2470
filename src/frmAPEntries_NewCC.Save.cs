/*
 * Handles saving of one AP document: grid buttons add linked original documents (DMAPNote) and
 * item lines (APItm), and the save path fills the in-memory tables of ds before UpdateAllTb writes
 * them. The order is APItm, then DMAPNote, then APHdr and DMAPBoth, then the job tables for
 * job-linked setups. DMAPNoteClone holds the links as loaded and is compared against the current
 * DMAPNote rows to adjust the linked invoices. For doc type C, item amounts are negated in place
 * during a save and flipped back if the save fails. A complete save can be followed by GL posting.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using DevExpress.XtraEditors;

using SolvoRio.BRINENOMarineSys.Access;
using ra.ce.common;
using ra.ce.fin.finLib;
using ra.ce.fin.apLib;
using ra.ce.fin.glLib;
using ra.ce.fin.finMasterLib;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// Summary description for frmAPEntries.
	/// </summary>
	public partial class frmAPEntries_NewCC : System.Windows.Forms.Form
	{
		#region Grid Event

		/// <summary>
		/// Opens frmOrgDoc, filtered by vendor and doc type, and adds one DMAPNote row linking the
		/// picked document to this one. Nothing is added if the dialog ends without a selection, if
		/// the link is already listed, or if the outstanding lookup fails.
		/// </summary>
		private void butNewOrgDoc_Click(object sender, System.EventArgs e)
		{
			dAmt = Convert.ToDouble(lblTotal.Text);

			string docType = SqlUtil.GetDocType(txtSource.Text);

			frmOrgDoc frmOrgDoc = new frmOrgDoc();
			frmOrgDoc.sVendor1 = txtVen.Text;
			frmOrgDoc.sSourceChk = SqlUtil.GetDocType(txtSource.Text);
			frmOrgDoc.ShowDialog();

			if (frmOrgDoc.bSelected)
			{
				//Check
				string sFilter = " inv_source = '" + frmOrgDoc.sSource + "' and inv_doc = '" + frmOrgDoc.sDoc + "'";
				DataRow[] rFilter = ds.Tables["DMAPNote"].Select(sFilter);

				if (rFilter.Length == 0 )
				{
					DataRow nRow = ds.Tables["DMAPNote"].NewRow();
					nRow["branch"] = Profile.pBranch;
					nRow["inv_source"] = frmOrgDoc.sSource;
					nRow["inv_doc"] = frmOrgDoc.sDoc;
					nRow["vendor"] = this.txtVen.Text;
					nRow["note_source"] = txtSource.Text;
					nRow["note_doc"] = txtDoc.Text;
					nRow["note_doc_date"] = this.DocDate.Value.ToString("dd/MMM/yyyy");

					string document_date = "";
					double rate = 0;

					// Rate falls back to 1 only when the lookup itself fails; if no DMAPBoth row
					// matches, the call still returns true and rate stays 0.
					if (GetInvDocDateRate(frmOrgDoc.sSource, frmOrgDoc.sDoc, ref document_date, ref rate))
					{
						nRow["rate"] = rate;
					}
					else nRow["rate"] = 1;

					nRow["doc_type"] = docType;

					// For doc type C the picked amount is stored negated, e.g. 150 becomes -150;
					// other types keep the sign.
					if (SqlUtil.GetDocType(txtSource.Text).Equals("C"))		//part cn
					{
						nRow["amount"] = -frmOrgDoc.dNoteAmt;
					}
					else nRow["amount"] = frmOrgDoc.dNoteAmt;

					bool IsFullPaid = false;

					// On a failed lookup the prepared row is abandoned without being added; the
					// error message has already been shown.
					if (!IsInvFullyPaid(Profile.pBranch, frmOrgDoc.sSource, frmOrgDoc.sDoc, txtVen.Text, ref IsFullPaid))
						return;

					nRow["is_open"] = IsFullPaid;
					nRow["match_by"] = Profile.pUser;
					ds.Tables["DMAPNote"].Rows.Add(nRow);
				}
				else
					StdMsgBox.GeneralErr("The selected Invoice is already existed in the list", "Existing Data");

			}
		}

		/// <summary>
		/// Reads amount + note_amt - paid_amt for the invoice from DMAPBoth and sets bFullPaid only
		/// when that is exactly zero, e.g. 100 + (-40) - 60 = 0 gives true. The return value
		/// reports whether the query ran, not the paid state.
		/// </summary>
		private bool IsInvFullyPaid(string branch, string source, string doc, string vendor, ref bool bFullPaid)
		{
			bool sBln = false;
			double val = 0;

			try
			{
				string sSql ="Select (amount + note_amt - paid_amt) from DMAPBoth where branch = '"+ EscapeSql(Profile.pBranch) +"' and source = '"+ EscapeSql(source) +
					"' and doc_no = '"+ EscapeSql(doc) +"' and vendor = '"+ EscapeSql(vendor) +"'";

				if (!ceSqlMethod.sqlFinance.ExecuteScalar(sSql, ref val))
				{
					StdMsgBox.GeneralErr(ceSqlMethod.sqlFinance.GetErrorMsg, "GetOutstand");
					return sBln;
				}

				bFullPaid = val == 0 ? true : false;

				sBln = true;
			}
			catch(Exception x)
			{
				StdMsgBox.GeneralErr(x.Source +"\n"+ x.Message, "IsInvFullyPaid");
				sBln = false;
			}

			return sBln;
		}

		/// <summary>
		/// Loads the matching DMAPBoth row into ds table "inv" through APAdapter.adGeneral and
		/// copies doc_date (formatted with SystemSetting.DateFormat) and rate from its first row.
		/// When no row matches, both ref values are left as passed in and true is still returned.
		/// </summary>
		private bool GetInvDocDateRate(string Source, string Doc, ref string docDate, ref double rate)
		{
			bool sBln = false;

			try
			{
				string sql = "Select * from DMAPBoth where source = '"+ EscapeSql(Source) +"' and doc_no='"+ EscapeSql(Doc) +"' and branch='"+ EscapeSql(Profile.pBranch) +"'";
				
				APAdapter.SetGeneralAd();
				if (!ceSqlMethod.sqlFinance.OpenTable("inv", sql, ref ds, ref APAdapter.adGeneral))
				{
					StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "inv");
					return sBln;
				}

				if (ds.Tables["inv"].Rows.Count > 0)
				{
					docDate = ConvertUtil.ConvertObjToDateTime(ds.Tables["inv"].Rows[0]["doc_date"]).ToString(SystemSetting.DateFormat);
					rate = ConvertUtil.ConvertObjToDouble(ds.Tables["inv"].Rows[0]["rate"]);
				}
				sBln = true;
			}
			catch(Exception x)
			{
				StdMsgBox.GeneralErr(x.Source +"\n"+ x.Message, "GetInvDocDateRate");
				sBln = false;
			}

			return sBln;
		}

		private void butDelOrgDoc_Click(object sender, System.EventArgs e)
		{
			ugOrgDoc.DeleteSelectedRows();
		}

		/// <summary>
		/// Adds a blank APItm line carrying the header keys and the current currency and rate. It
		/// needs the New right and the must-have fields; line_no comes from DataUtil.GetMaxLineNo,
		/// not from the local GetMaxLineNo.
		/// </summary>
		private void butNew2_Click(object sender, System.EventArgs e)
		{
			if (rights.New == 0)
			{
				StdMsgBox.GeneralInfo("Access Denied...");
				return;
			}

			if (!ChkMustMandatory())
				return;
			
			DataRow nRow2 = ds.Tables["APItm"].NewRow();
				
			nRow2["branch"] = Profile.pBranch;
			nRow2["batch_no"] = HardCodeBatchNo;
			nRow2["source"] = txtSource.Text;
			nRow2["doc_no"] = txtDoc.Text;
			nRow2["vendor"] = txtVen.Text;
			nRow2["line_no"] = DataUtil.GetMaxLineNo(ds.Tables["APItm"],"line_no");
			nRow2["currency"] = txtCurrency.Text;
			nRow2["rate"] = ConvertUtil.ConvertStrToDouble(NumRate.Text);
			nRow2["amount"] = 0;

			ds.Tables["APItm"].Rows.Add(nRow2);
		}

		private void butDelete2_Click(object sender, System.EventArgs e)
		{
			// Requires the Delete right; passing true to DeleteSelectedRows asks the grid to show
			// its delete prompt.
			if (rights.Delete == 0 )
			{
				StdMsgBox.GeneralInfo("Access Denied...");
				return;
			}

	
			ug.DeleteSelectedRows(true);
		}

		private int GetMaxLineNo()
		{
			int no = 0;
			for (int i=0; i<ds.Tables["APItm"].Rows.Count; i++)
			{
				if (no < int.Parse(ds.Tables["APItm"].Rows[i]["line_no"].ToString())) no = int.Parse(ds.Tables["APItm"].Rows[i]["line_no"].ToString());
			}

			return no + 1;
		}


		#endregion

		#region Save Record

		/// <summary>
		/// Checks run in a fixed order: Edit right, user confirmation, closed AP period for
		/// DocDate, must-have fields, then the optional completeness check. For new records the doc
		/// number is checked and, when IRN numbers are in use, the IRN number too. The tight-total
		/// check runs only when links exist. Only after all of these does SaveRec run.
		/// </summary>
		private void butSave_Click(object sender, System.EventArgs e)
		{
			if (rights.Edit == 0)
			{
                StdMsgBox.GeneralInfo("Access Denied...");
                return;
			}

			if (!StandardMsgBox.SaveConfirmation())
			{
				return;
			}

			if (SqlUtil.IsPeriodClose("AP", ConvertUtil.ConvertObjToDateTime(this.DocDate.Value)))
			{
				StdMsgBox.GeneralErr(SqlUtil.sErrMsg, "IsPeriodClose");
				return;
			}

			if (!ChkMustMandatory())
				return;

			// An incomplete entry can still be saved if the user agrees; bComplete is then stored
			// as the header's completed flag, and it also gates auto-posting.
			bool bComplete = ChkMandatory();

			if (!bComplete)
				if (!StdMsgBox.SaveEntryNotCompleted()) return;

			if (bAdd)
			{				
				if (!ChkPrimary(txtDoc, txtSource.Text.Trim()))
					return;

				if (DefaultAP.UseIRNNo)
				if (!ChkPrimary(txtIrnNo, DefaultAP.IRNPre.Trim()))
					return;
			}

			if (this.ugOrgDoc.Rows.Count > 0)
				if (!ChkTightTotal()) return;

			//First Saving
            if (!SaveRec(bComplete))
			{
				return;
			}

			StdMsgBox.SaveSuccess();

			// Posting happens only with APAutoUpdate on, a complete entry and user consent. A
			// posting failure only shows a message, because the record is already saved.
			if(DefaultAP.APAutoUpdate)
			{
				if(bComplete)
				{
					bool _UpdateAll = StdMsgBox.PostingDocConfirm();

					if(_UpdateAll)
					{
						string _Branch = Profile.pBranch;
						string _Source = txtSource.Text;
						string _Doc = txtDoc.Text;
						string _Vendor = txtVen.Text;
				
						PostGL _PostGL = new PostGL();
						if (!_PostGL.Start(_Branch, _Source, _Doc, _Vendor))
						{
							StdMsgBox.GeneralErr("There is and error found during posting of \n\n"+ _Source +" - "+ _Doc +"\n\nError Message : "+ _PostGL.errMsg, "PostDoc");
						}
					}
				}
			}

            // The form resets to add mode after any successful save, whether or not posting ran or
            // succeeded.
            AddMode(true);
		}


		/// <summary>
		/// Math.Round with two digits uses midpoint-to-even rounding, so 0.125 becomes 0.12.
		/// </summary>
		private double round2d(double num)
		{
			return Math.Round(num, 2);
		}

		/// <summary>
		/// Flips the sign of every live APItm amount; deleted rows are skipped because their values
		/// cannot be read. SaveRec's finally block uses it to undo the negation made by SaveAPItm.
		/// </summary>
		private void NegateAPItmAmounts()
		{
			foreach (DataRow row in ds.Tables["APItm"].Rows)
			{
				if (row.RowState == DataRowState.Deleted)
					continue;
				row["amount"] = 0 - ConvertUtil.ConvertObjToDouble(row["amount"]);
			}
		}



		/// <summary>
		/// Builds every table change for the document and commits through UpdateAllTb, returning
		/// true only if that write succeeds. Any exception is shown and turned into false.
		/// SaveDMAPNote must run before SaveDMAPBoth, because it produces _TightAmt and
		/// bUpdateNote. SaveAPHdr must run before UpdateVenTtlOut, because it captures the old
		/// amount.
		/// </summary>
		private bool SaveRec(bool bComplete)
		{
			bool bRec = false;
			double _OldAmt = 0;
			double _NewAmt = 0;
			double _TightAmt = 0;
			bool bUpdateNote = true;
			bool bItmNegated = false;

			try
			{
				if (!SqlUtil.GetDocType(txtSource.Text).Equals("I"))
					if (!checkBudget()) return false;

				if (!FinUtil.calculateAmount(ref ug, ref _NewAmt, ConvertUtil.ConvertStrToDouble(NumRate.Text), SqlUtil.GetDocType(txtSource.Text)))
				{					
					bRec = false;
					return bRec;
				}
			
				// Formatting with AmountFormat and parsing back rounds _NewAmt to the precision
				// that format shows.
				string sAmt = _NewAmt.ToString(FinancialSetting.AmountFormat);
		
				if (SqlUtil.GetDocType(txtSource.Text).Equals("C"))
				{
					// For type C only a positive total is negated; a total that is already
					// negative or zero is left as calculated.
					if (_NewAmt > 0) 
						_NewAmt = -ConvertUtil.ConvertStrToDouble(sAmt);
				}
				else _NewAmt = ConvertUtil.ConvertStrToDouble(sAmt);
				
				if(!SaveAPItm())
					return bRec;
				// The flag is set only after SaveAPItm returns, so the finally block restores the
				// signs on any later failure, including early returns.
				bItmNegated = SqlUtil.GetDocType(txtSource.Text).Equals("C");

				if (!SaveDMAPNote(ref _TightAmt, ref bUpdateNote)) 
					return bRec;

				if(!SaveAPHdr(bComplete, ref _OldAmt, _NewAmt))
					return bRec;

				if (!SaveDMAPBoth(_NewAmt, ref _TightAmt, ref bUpdateNote))
					return bRec;

				// The condition amounts to bJobRelated with sOpLink equal to "CC"; the "N" test
				// adds nothing once "CC" matches.
				if (SystemSetting.bJobRelated && (SystemSetting.sOpLink != "N") && SystemSetting.sOpLink == "CC")
				{
					if(!SaveDMAPJob())
						return bRec;

					if(!SaveDMAPOtherJob())
						return bRec;

					if(!SaveReqDMAPNote())
						return bRec;

					if(!SaveHcbItm())
						return bRec;
				}

				//Create APVendorClone for Updating
				dt = ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.Vendor].Copy();
				dt.TableName = "Vendor_Clone";

				if(!ds.Tables.Contains("Vendor_Clone"))
					ds.Tables.Add(dt);
			

				// The vendor's outstanding total is adjusted from the header's previous amount to
				// the new one; for a new header the old amount is 0.
				if(!(SqlUtil.UpdateVenTtlOut(Profile.pBranch, txtVen.Text, _OldAmt, _NewAmt)))
				{
					StdMsgBox.GeneralInfo(SqlUtil.sErrMsg);
					return bRec;
				}

				//Update With IRN No
				if (bAdd)
				{
					// For a new document with automatic IRN numbers, the APIRNNO counter in the
					// master dataset is bumped, e.g. 41 becomes 42.
					if (apUseIrn.Equals(true))
					{
						if (apIrnAuto.Equals(true))
						{
							DataRow drr=null;
							if (! DataUtil.FindRec(ref drr, ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.DefValueSetting], "type = 'APIRNNO'"))
							{
								StdMsgBox.GeneralInformation(DataUtil.errMsg, "FindRec");
								return false;
							}
							drr["Def_Value"] = int.Parse(drr["Def_Value"].ToString()) + 1;		
						}
					}
				}
		
				bRec=UpdateAllTb();

				// The activity record is written only for new documents after a successful write,
				// taken from the first APHdr row.
				if ((bRec) && (bAdd))
				{
					FinanceTransActv finTrnsActv=new FinanceTransActv();
					finTrnsActv.SaveTransActivities(ds.Tables["APHdr"].Rows[0],"AP",TransActv_Tables.APActivities,true,false);
				}
			}
			catch (Exception x)
			{
				StdMsgBox.UpdateError("SaveRec", x.Source +"\n"+ x.Message);				
				bRec = false;
			}
			finally
			{
				// The finally block runs on early returns as well, so any failed save puts the
				// credit-note item amounts back to the signs shown in the grid.
				if (!bRec && bItmNegated)
					NegateAPItmAmounts();
			}

			return bRec;
		}


		/// <summary>
		/// Rejects a link when the linked amount would drive the invoice's outstanding below zero.
		/// Outstanding is amount + note_amt - paid_amt minus this document's previously saved link,
		/// so an edit does not count its own earlier link twice. For example, 200 + (-30) - 70 =
		/// 100, less -30 gives 130; a new link of -140 gives -10 and is refused.
		/// </summary>
		private bool IsAllowTigh(string branch, string source, string doc, string vendor, double valueAMt, ref bool bFullPaid)
		{
			bool sBln = false;
			double val = 0;

			DataRow[] r=null;

			double db_tigh_amt = 0;

			try
			{
				// New documents have no saved link yet, so db_tigh_amt stays 0.
				if(!bAdd)
				{
					r = DMAPNoteClone.Select("inv_source = '"+source+"' and inv_doc='"+doc+"' and note_source='"+ txtSource.Text +"' and note_doc ='"+txtDoc.Text+"' and branch ='"+ Profile.pBranch +"' and vendor ='"+ vendor +"'");

					if (r.Length > 0)
						db_tigh_amt = round2d(ConvertUtil.ConvertStrToDouble(r[0]["amount"].ToString()));
					else
						db_tigh_amt = 0;
				}
				
				string sSql ="Select (amount + note_amt - paid_amt-("+ db_tigh_amt +")) from DMAPBoth where branch = '"+ EscapeSql(Profile.pBranch) +"' and source = '"+ EscapeSql(source) +
					"' and doc_no = '"+ EscapeSql(doc) +"' and vendor = '"+ EscapeSql(vendor) +"'";

				if (!ceSqlMethod.sqlFinance.ExecuteScalar(sSql, ref val))
				{
					StdMsgBox.GeneralErr(ceSqlMethod.sqlFinance.GetErrorMsg, "GetOutstand");
					return sBln;
				}

				// Both sides are rounded to two decimals before the sign test, so tiny
				// floating-point remainders do not cause a rejection.
				if (round2d(valueAMt) + round2d(val) < 0)	
				{
					StdMsgBox.GeneralErr("Tigh amount limit more than actual amount limit", "Amount");
					return false;
				}
				else
					sBln = true;
			}
			catch(Exception x)
			{
				StdMsgBox.GeneralErr(x.Source +"\n"+ x.Message, "IsInvFullyPaid");
				sBln = false;
			}

			return sBln;
		}

		/// <summary>
		/// Runs IsAllowTigh for every linked row in ugOrgDoc and stops at the first refusal; with
		/// no rows it returns true.
		/// </summary>
		private bool checkBudget()
		{
			bool sBln = false;

			foreach(UltraGridRow r in ugOrgDoc.Rows)
			{
				bool bFullPaid = false;

				if (!IsAllowTigh(Profile.pBranch, r.Cells["inv_source"].Text, r.Cells["inv_doc"].Text, txtVen.Text, ConvertUtil.ConvertStrToDouble(r.Cells["amount"].Text), ref bFullPaid)) 
					return false;
			}

			sBln = true;

			return sBln;
		}

		/// <summary>
		/// Stamps each live APItm row with the current source, doc number, batch, vendor and
		/// branch, so lines added before those fields changed still match the header. Deleted rows
		/// are skipped because their values cannot be read.
		/// </summary>
		private bool SaveAPItm()
		{
			bool bRec=false;

			try
			{
				for (int i = 0; i < ds.Tables["APItm"].Rows.Count; i++)
				{
					if (ds.Tables["APItm"].Rows[i].RowState == DataRowState.Deleted)
					{
						continue;
					}
					
					// Line amounts are negated in place on each save for a credit note; SaveRec
					// negates them back when the save fails, so a retry starts from the grid's signs.
					if (SqlUtil.GetDocType(txtSource.Text).Equals("C"))
					{
						ds.Tables["APItm"].Rows[i]["amount"] = 0 - ConvertUtil.ConvertObjToDouble(ds.Tables["APItm"].Rows[i]["amount"]);
					}

					ds.Tables["APItm"].Rows[i]["source"] = txtSource.Text;
					ds.Tables["APItm"].Rows[i]["doc_no"] = txtDoc.Text;
					ds.Tables["APItm"].Rows[i]["batch_no"] = HardCodeBatchNo;
					ds.Tables["APItm"].Rows[i]["vendor"] = txtVen.Text;
					ds.Tables["APItm"].Rows[i]["branch"] = Profile.pBranch;

				}
				bRec = true;
			}
			catch(Exception x)
			{
				bRec = false;
				StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "SaveAPItm");
			}
			return bRec;
		}

		/// <summary>
		/// Reuses the first APHdr row or creates one with creation defaults, then overwrites the
		/// editable fields from the form. paid_amt is always replaced by the total of ugReqPayment,
		/// and doc_related is only ever set to true here, never cleared.
		/// </summary>
		private bool SaveAPHdr(bool bComplete, ref double dOldAmt, double dNewAmt)
		{
			bool bRec=false;

			try
			{
				DataRow r = null;
				if (ds.Tables["APHdr"].Rows.Count > 0)
				{
					r = ds.Tables["APHdr"].Rows[0];
					// The old amount, in document currency as the new one, is passed to
					// UpdateVenTtlOut together with the new amount.
					dOldAmt = ConvertUtil.ConvertObjToDouble(r["amount"]);
				}
				else
				{
					r = ds.Tables["APHdr"].NewRow();
					r["branch"] = Profile.pBranch;
					r["batch_no"] = HardCodeBatchNo;
					r["source"] = txtSource.Text;
					r["created_by"] = Profile.pUser;
					r["Doc_No"] = txtDoc.Text;
					r["paid_amt"] = 0;
					r["po_related"] = false;
					r["doc_type"] = SqlUtil.GetDocType(txtSource.Text);
				}

				double decPaid_Amt = UWinGridUtil.CalTotal(ref ugReqPayment, "amount");
                r["paid_amt"] = decPaid_Amt;		
				r["vendor"] = txtVen.Text;
				r["trx_date"]=trxDate.Value;
				r["doc_date"]=DocDate.Value;
				r["term_code"]=txtTerm.Text;
				r["due_date"]=DueDate.Value;

				if(chkOtherJob.Checked)
				{
					r["job_related"] = 1;
				}
				else
				{
					r["job_related"] = 0;
				}
								
				r["curr"]=txtCurrency.Text;
				// The rate is assigned as the text of NumRate, leaving the conversion to the
				// column's type.
				r["rate"]=NumRate.Text;
				r["amount"]=dNewAmt;			
				r["irn_no"] = txtIrnNo.Text;
				r["remark"]=this.txtNarra.Text;
				r["completed"] = bComplete;
				r["fr_module"] = "AP";
				if(this.checkDO)
					r["doc_related"] = true;

				// An empty table means r is the new row, which is added only after all its fields
				// are set.
				if (ds.Tables["APHdr"].Rows.Count == 0)
					ds.Tables["APHdr"].Rows.Add(r);

				bRec=true;
			}
			catch(Exception x)
			{
				StdMsgBox.GeneralErr(x.Source +"\n"+ x.Message, "SaveAPHdr");
				bRec = false;
			}

			return bRec;
		}


		/// <summary>
		/// Reuses or creates the single DMAPBoth row for this document and refreshes its fields.
		/// For types C and D, note_amt becomes -dTightAmt while bUpdateNote holds, and other non-I
		/// types get 0. The row is then marked paid when amount + note_amt - paid_amt is zero, e.g.
		/// -150 + 150 - 0.
		/// </summary>
		private bool SaveDMAPBoth(double dNewAmt, ref double dTightAmt, ref bool bUpdateNote)
		{
			bool bRec = false;

			try
			{
				DataRow r = null;
				if (ds.Tables["DMAPBoth"].Rows.Count > 0)
				{
					r = ds.Tables["DMAPBoth"].Rows[0];
				}
				else
				{
					r = ds.Tables["DMAPBoth"].NewRow();
					r["branch"] = Profile.pBranch;
					r["batch_no"] = HardCodeBatchNo;
					r["source"] = txtSource.Text;
					r["doc_no"] = txtDoc.Text;
					r["paid"] = 0;
					r["paid_amt"] = 0;
					r["note_amt"] = 0;
					r["fr_module"] = "AP";
					r["ap_posted"] = 0;
				}

				r["vendor"] = txtVen.Text;
				r["doc_type"] = SqlUtil.GetDocType(txtSource.Text);
				r["trx_date"] = trxDate.Value;
				r["doc_date"] = DocDate.Value;
				r["due_date"] = DueDate.Value;
				r["currency"] = txtCurrency.Text;
				r["rate"] = NumRate.Text;
				r["amount"] = dNewAmt;	
				r["status"]	= "A";
				r["Irn_no"] = txtIrnNo.Text;	

				if (!SqlUtil.GetDocType(txtSource.Text).Equals("I"))
				{
					double dNoteAmt = 0;

					if (bUpdateNote)
					{
						if (SqlUtil.GetDocType(txtSource.Text).Equals("C") || SqlUtil.GetDocType(txtSource.Text).Equals("D"))
							dNoteAmt = -dTightAmt;
					}

					r["note_amt"] = dNoteAmt;
				}

				// A row already marked paid is never reset here, even if the amounts no longer net
				// to zero.
				if (!ConvertUtil.ConvertObjToBool(r["paid"]))
				{
					if (ConvertUtil.ConvertObjToDouble(r["amount"]) + ConvertUtil.ConvertObjToDouble(r["note_amt"]) - ConvertUtil.ConvertObjToDouble(r["paid_amt"]) == 0)
					{
						r["paid"] = true;
						r["full_paid_on"] = DocDate.Value.ToString("dd/MMM/yyyy");
					}
				}

				if (ds.Tables["DMAPBoth"].Rows.Count == 0)
					ds.Tables["DMAPBoth"].Rows.Add(r);

				bRec = true;
			}
			catch(Exception x)
			{
				StdMsgBox.GeneralErr(x.Source +"\n"+ x.Message, "SaveDMAPBoth");
				bRec=false;
			}

			return bRec;
		}

		/// <summary>
		/// Removes this document's DMAPJob rows, then either stops when the other-job box is
		/// checked or re-adds one row per JobInfoClone entry with sub_job "00".
		/// </summary>
		private bool SaveDMAPJob()
		{
			bool bRec=false;

			try
			{
				//Delete all DMAPJob for the invoice
				string sFilter = "branch='"+Profile.pBranch+"' and source='"+txtSource.Text+"' and doc_no='"+txtDoc.Text+"'";
                DataRow[] rFilter = ds.Tables["DMAPJob"].Select(sFilter);
				foreach (DataRow r in rFilter) r.Delete();

				if(this.chkOtherJob.Checked)
				{					
					if(bAdd == true)
					{
						// For a new document, AcceptChanges drops the pending DMAPJob changes, so
						// no job rows are sent for it.
						this.ds.Tables["DMAPJob"].AcceptChanges();
					}

					return true;
				}

				//Add Back Job
				if(ds.Tables["JobInfoClone"].Rows.Count > 0)
				{
					foreach(DataRow mRow in ds.Tables["JobInfoClone"].Rows)
					{
						DataRow _Job = ds.Tables["DMAPJob"].NewRow();

						_Job["branch"] = Profile.pBranch;
						_Job["doc_no"] = mRow["doc_no"].ToString();
						_Job["source"] = mRow["source"].ToString();
						_Job["job_no"] = mRow["job_no"].ToString();
						_Job["sub_job"] = "00";

						ds.Tables["DMAPJob"].Rows.Add(_Job);
					}
				}

				bRec=true;
			}
			catch(Exception x)
			{
				StdMsgBox.GeneralErr(x.Source +"\n"+ x.Message, "SaveDMAPBoth");
				bRec=false;
			}

			return bRec;
		}

		/// <summary>
		/// Skipped for type I. Adjusts linked invoices for every change in this document's links
		/// and sums the current link amounts into TightAmt. The first pass walks the links as
		/// loaded: a changed or removed link on an edit, with nonzero note_amt, is re-applied
		/// through UpdateTightInvoice; otherwise the full-paid date is refreshed or bUpdateNote is
		/// cleared. The second pass handles links added since loading.
		/// </summary>
		private bool SaveDMAPNote(ref double TightAmt, ref bool bUpdateNote)
		{
			bool bRec = false;
			DataRow r = null;

			string sBranch = "";
			string sNoteSource = "";
			string sNoteDoc = "";
			double dNoteAmt = 0;

			double dPreAmt = 0;

			try
			{
				if (SqlUtil.GetDocType(txtSource.Text) == "I")
					return true;

				//Start from original Doc
				for (int v = 0; v < DMAPNoteClone.Rows.Count; v++)
				{
					sBranch = DMAPNoteClone.Rows[v]["branch"].ToString();
					sNoteSource = DMAPNoteClone.Rows[v]["inv_source"].ToString();
					sNoteDoc = DMAPNoteClone.Rows[v]["inv_doc"].ToString();
					dPreAmt = ConvertUtil.ConvertObjToDouble(DMAPNoteClone.Rows[v]["amount"]);
						
					//Check if the doc_no is full paid
					string sSqlQ = "Select count(*) from DMAPBoth where doc_no ='"+ EscapeSql(sNoteDoc) +"' AND source = '"+ EscapeSql(sNoteSource) +"' AND branch ='"+ EscapeSql(sBranch) +"' AND vendor = '"+ EscapeSql(txtVen.Text) +"' and paid = 0";
					int iFullPaid = 0;

					if (!ceSqlMethod.sqlFinance.ExecuteScalarNumRec(sSqlQ, ref iFullPaid))
					{
						StdMsgBox.GeneralErr(ceSqlMethod.sqlFinance.GetErrorMsg, "Checking Full Paid");
						return bRec;
					}

					bool bAllowTight = true;

					// Tightening is allowed only when the saved DMAPBoth row already carries a
					// nonzero note_amt; with no row yet it stays allowed.
					if (ds.Tables["DMAPBoth"].Rows.Count > 0)
						bAllowTight = (ConvertUtil.ConvertObjToDouble(ds.Tables["DMAPBoth"].Rows[0]["note_amt"]) == 0 ? false : true);

					//Check paid==0, meaning data stays in DMAPNote but fullpaid=1, it will may updating the full paid date
					string sFilter = "branch='"+ Profile.pBranch +"' and inv_source='"+ sNoteSource +"' and inv_doc='"+ sNoteDoc +"' and vendor='"+ txtVen.Text +"'";
					if (!DataUtil.FindRec(ref r, ds.Tables["DMAPNote"], sFilter))
					{
						StdMsgBox.GeneralErr(DataUtil.errMsg, "FindRec");
						return bRec;
					}

					// FindRec succeeding with r null means the original link is no longer in
					// DMAPNote; on an edit that link is re-applied with a new amount of 0.
					if (r != null)
					{
						dNoteAmt = ConvertUtil.ConvertObjToDouble(r["amount"]);
						TightAmt += dNoteAmt;

						if (round2d(dPreAmt) != round2d(dNoteAmt))
						{
							if (!bAdd && bAllowTight)
							{
								if (!UpdateTightInvoice(sBranch, sNoteSource, sNoteDoc, dPreAmt, dNoteAmt)) 
									return bRec;
							}
							else
							{
								bUpdateNote = false;
								//Update Full Paid Date
								if (!UpdateTightInvFullPaidDate(sBranch, sNoteSource, sNoteDoc, txtVen.Text)) 
									return bRec;
							}

						}
						else
						{
							//Update Full Paid Date
							if (!UpdateTightInvFullPaidDate(sBranch, sNoteSource, sNoteDoc, txtVen.Text)) 
								return bRec;
						}
						r["note_doc_date"] = DocDate.Value.ToString("dd/MMM/yyyy");
					}
					else
					{
						if (!bAdd && bAllowTight)
						{
							if (!UpdateTightInvoice(sBranch, sNoteSource, sNoteDoc, dPreAmt, 0))
								return bRec;
						}
						else
							bUpdateNote = false;
					}
				}

				// Second pass: every live link is stamped with this document's source and number.
				// Links missing from DMAPNoteClone are new, so their amounts are added here,
				// avoiding a double count with the first pass.
				for (int i = 0; i < ds.Tables["DMAPNote"].Rows.Count; i++)
				{

					if (ds.Tables["DMAPNote"].Rows[i].RowState == DataRowState.Deleted)
					{
						continue;
					}

					sBranch = ds.Tables["DMAPNote"].Rows[i]["branch"].ToString();
					sNoteSource = ds.Tables["DMAPNote"].Rows[i]["inv_source"].ToString();
					sNoteDoc = ds.Tables["DMAPNote"].Rows[i]["inv_doc"].ToString();
					dNoteAmt = ConvertUtil.ConvertObjToDouble(ds.Tables["DMAPNote"].Rows[i]["amount"]);
					
					ds.Tables["DMAPNote"].Rows[i]["note_source"] = txtSource.Text;
					ds.Tables["DMAPNote"].Rows[i]["note_doc"] = txtDoc.Text;

					//Search for new document with not existing in the cloned table
					string sFilter = "branch='"+ Profile.pBranch +"' and inv_source='"+ sNoteSource +"' and inv_doc='"+ sNoteDoc +"'";
					
					if (!DataUtil.FindRec(ref r, DMAPNoteClone, sFilter))
					{
						StdMsgBox.GeneralErr(DataUtil.errMsg, "FindRec");
						return bRec;
					}

					//if r==null, meaning the document is not exist in original screen, to update black ball will be fine
					if (r == null)
					{
						TightAmt += dNoteAmt;
						
						//Check if the doc_no is full paid
						string sSqlQ = "Select count(*) from DMAPBoth where doc_no ='"+ EscapeSql(sNoteDoc) +"' AND source = '"+ EscapeSql(sNoteSource) +"' AND branch ='"+ EscapeSql(sBranch) +"' AND paid = 0";
						int iFullPaid = 0;

						if (!ceSqlMethod.sqlFinance.ExecuteScalarNumRec(sSqlQ, ref iFullPaid))
						{
							StdMsgBox.GeneralErr(ceSqlMethod.sqlFinance.GetErrorMsg, "Checking Full Paid");
							return bRec;
						}

						// A nonzero count means the invoice is still unpaid, so the new link is
						// applied in full; a paid invoice clears bUpdateNote instead.
						if (round2d(iFullPaid) > 0 )
						{
							if (!UpdateTightInvoice(sBranch, sNoteSource, sNoteDoc, 0, dNoteAmt)) 
								return bRec;
						}
						else
						{
							bUpdateNote = false;
						}
					}

					ds.Tables["DMAPNote"].Rows[i]["note_doc_date"] = DocDate.Value.ToString("dd/MMM/yyyy");

				}
				bRec = true;
			}
			catch(Exception x)
			{
				StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "SaveDMAPNote");
				bRec=false;
			}

			return bRec;
		}

		/// <summary>
		/// Copies the other-job fields from the form into an OtherJobInfo and passes it, with the
		/// checkbox state, to SaveAPOtherJob_Records, which updates ds. It returns false if that
		/// call fails.
		/// </summary>
		private bool SaveDMAPOtherJob()
		{
			bool sBln = false;

			APAdapter.SetDMAPOtherJob();

			ra.ce.fin.apLib.APEntries_Fields.OtherJobInfo nRow = APEntries_BaseClass.InitFields();

			nRow.doc_no = this.txtDoc.Text;
			nRow.source = this.txtSource.Text;
			nRow.job_no = txtOtherJob.Text.ToString().Trim();
			nRow.cust_ref_no = txtCustRefNo.Text.ToString().Trim();
			nRow.CargoDesc1 = txtCargoDesc1.Text.ToString().Trim();
			nRow.CargoDesc2 = txtCargoDesc2.Text.ToString().Trim();

			if(!APEntries_BaseClass.SaveAPOtherJob_Records(nRow, this.chkOtherJob.Checked, ref ds))
			{
				sBln = false;
				return sBln;
			}

			sBln = true;

			return sBln;
		}
		#endregion
	}
}
