using System;
using System.Windows.Forms;
using System.Data;
using Infragistics.Win.UltraWinGrid;

using ra.ce.common;
using ra.ce.fin.apLib;
using ra.ce.fin.finLib;
using ra.ce.fin.finMasterLib;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	public partial class frmAPEntries : System.Windows.Forms.Form
	{
		/// <summary>
		/// Check if any invoice is full paid
		/// </summary>
		/// <param name="branch"></param>
		/// <param name="source"></param>
		/// <param name="doc"></param>
		/// <param name="vendor"></param>
		/// <returns></returns>
		private bool IsInvFullyPaid(string branch,string source,string doc,string vendor,ref bool bFullPaid)
		{
			// The return value reports only whether the query ran. The paid state is returned
			// through bFullPaid, which stays unchanged on failure.
			bool IsInvFullyPaid = false;
			double outstand = 0;

			try
			{
				string strSql ="Select (amount + note_amt - paid_amt) "+
					"from DMAPBoth where branch = '"+ ra.ce.common.Profile.pBranch +
					"' and source = '"+SqlText(source)+"' and doc_no = '"+SqlText(doc)+"' and vendor = '"+SqlText(vendor)+"'";
				
				if (!ra.ce.common.ceSqlMethod.sqlFinance.ExecuteScalar(strSql,ref outstand))
				{
					StdMsgBox.GeneralErr(ceSqlMethod.sqlFinance.GetErrorMsg,"GetOutstand");
					return(IsInvFullyPaid);
				}				

				//true if no balance amount, false if still outstand
				bFullPaid = (outstand == 0);
				IsInvFullyPaid = true;
			}
			catch(Exception ex)
			{
				ra.ce.common.StdMsgBox.GeneralErr(ex.Source +"\n" + ex.Message,"IsInvFullyPaid");
				IsInvFullyPaid = false;
			}
			return(IsInvFullyPaid);
		}

		/// <summary>
		/// Get Invoice document date and rate
		/// </summary>
		/// <param name="Source"></param>
		/// <param name="Doc"></param>
		/// <param name="docDate"></param>
		/// <returns></returns>
		private bool GetInvDocDateRate(string Source,string Doc,ref string docDate, ref double rate)
		{
			// When no matching row exists, this still returns true and leaves docDate and rate
			// unchanged.
			bool GetInvDocDateRate = false;

			try
			{
				//access db
				string strSql="Select * from DMAPBoth where source = '"+SqlText(Source) +"' and doc_no='"+SqlText(Doc)+"' and branch='"+ra.ce.common.Profile.pBranch+"'";
				
				ra.ce.fin.apLib.APAdapter.SetGeneralAd();
				if (!ra.ce.common.ceSqlMethod.sqlFinance.OpenTable("inv", strSql,ref ds, ref ra.ce.fin.apLib.APAdapter.adGeneral))
				{
					ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg,"inv");
					return(GetInvDocDateRate);
				}

				
				if (ds.Tables["inv"].Rows.Count > 0)
				{
					docDate = ConvertUtil.ConvertObjToDateTime(ds.Tables["inv"].Rows[0]["doc_date"]).ToString(SystemSetting.DateFormat);
					rate = ra.ce.common.ConvertUtil.ConvertObjToDouble(ds.Tables["inv"].Rows[0]["rate"]);
				}

				GetInvDocDateRate = true;
			}
			catch(Exception ex)
			{
				ra.ce.common.StdMsgBox.GeneralErr(ex.Source +"\n" + ex.Message,"GetInvDocDateRate");
				GetInvDocDateRate = false;
			}
			return(GetInvDocDateRate);
		}
	
		private void butDelOrgDoc_Click(object sender, System.EventArgs e)
		{
			ugOrgDoc.DeleteSelectedRows();
		}

		private void butNew2_Click(object sender, EventArgs e)
		{
			if(rights.New==0)
			{
				StdMsgBox.GeneralInfo("Access Denied...");
				return;
			}

			if(!ChkMustMandatory()) return;

			// New lines take the header fields currently shown on the form. SaveAPItm overwrites
			// source, doc, batch and vendor again at save time.
			DataRow dr = this.ds.Tables["APItm"].NewRow();
			dr["branch"] = Profile.pBranch;
			dr["batch_no"] = HardCodeBatchNo;
			dr["source"] = this.txtSource.Text;
			dr["doc_no"] = this.txtDoc.Text;
			dr["vendor"] = txtVen.Text;
			dr["line_no"] = DataUtil.GetMaxLineNo(ds.Tables["APItm"],"line_no");
			dr["currency"] = txtCurrency.Text;
			dr["rate"] = ra.ce.common.ConvertUtil.ConvertStrToDouble(NumRate.Text);
			dr["amount"] = 0;
			ds.Tables["APItm"].Rows.Add(dr);
		}

		private void butDelete2_Click(object sender, EventArgs e)
		{
			if(rights.Delete==0)
			{
				StdMsgBox.GeneralInfo("Access Denied...");
				return;
			}
			else
				ug.DeleteSelectedRows(true);

		}
		
		private int GetMaxLineNo()
		{
			int max = 0;

			// Returns one more than the highest line_no, or 1 for an empty table. int.Parse throws
			// on a blank or non-numeric value.
			for ( int i = 0 ; i < ds.Tables["APItm"].Rows.Count ; i++ )
			{
				if ( max < int.Parse(ds.Tables["APItm"].Rows[i]["line_no"].ToString()) )
					max = int.Parse(ds.Tables["APItm"].Rows[i]["line_no"].ToString());
			}

			return max + 1;
		}

		private void butSave_Click(object sender, System.EventArgs e)
		{	
			//check access right
			if(rights.Edit==0)
			{
				StdMsgBox.GeneralInfo("Access Denied...");
				return;
			}

			//ask if sure to save
			if(!StandardMsgBox.SaveConfirmation())
			{
				return;
			}

			//check if period had been closed
			if(SqlUtil.IsPeriodClose("AP",ConvertUtil.ConvertObjToDateTime(DocDate.Value)))
			{
				StdMsgBox.GeneralErr(SqlUtil.sErrMsg,"IsPeriodClose");
				return;
			}

			//check if the mandatory fields had been entered
			if(!ChkMustMandatory()) return;

			//allow saving an incomplete entry when confirmed
			bool bcomplete = ChkMandatory();
			if(!bcomplete)
			{
				if(!StdMsgBox.SaveEntryNotCompleted())
					return;
			}
			
			//when adding, check is source and document number had been entered before
			if(bAdd)
			{
				// Duplicate source and document numbers, and IRN numbers when enabled, are checked
				// only for new entries.
				if(!ChkPrimary(txtDoc,txtSource.Text.Trim())) return;

				if(DefaultAP.UseIRNNo)
				{
					if(!ChkPrimary(txtIrnNo,DefaultAP.IRNPre.Trim())) return;
				}
			}
			
			//if the original documnet are at the document panel, check is the document total amount tight with the payment amount
			if(ugOrgDoc.Rows.Count > 0)
			{
				// Linked documents must match the entered total before saving.
				if(!ChkTightTotal()) return;
			}

			//save rec, update tb
			if (SaveRec(bcomplete))
			{
				StdMsgBox.SaveSuccess();
				if (DefaultAP.APAutoUpdate)
				{
					// Posting to GL is offered only for complete entries when auto update is on. A
					// posting failure is reported but does not undo the save.
					if (bcomplete)
					{
						bool doPosting = StdMsgBox.PostingDocConfirm();
						if (doPosting)
						{
							/* Post document into GL */
							string branch	= Profile.pBranch;
							string source	= txtSource.Text;
							string doc		= txtDoc.Text;
							string vendor	= txtVen.Text;

							PostGL pg = new PostGL();
							bool suc = pg.Start(branch,source,doc,vendor);
							if (!suc)
							{
								StdMsgBox.GeneralErr("There is and error found during posting of \n\n" + 
									source + " - " + doc + "\n\nError Message : " + pg.errMsg,
									"PostDoc");
							}
						}
					}
				}
				// After a successful save the form returns to add mode, whether or not posting
				// ran.
				AddMode(true);
			}
		}

		private double round2d(double num)
		{
			return (Math.Round(num,2));
		}

		/// <summary>
		/// To save record
		/// </summary>
		/// <param name="bComplete"></param>
		/// <returns></returns>
		private bool SaveRec(bool bComplete)
		{
			bool SaveRec = false;
			double OldAmt = 0;
			double TightAmt = 0;

			double ttl = 0;
			bool updateNote = true;

			try
			{
			
				//step 1
				if (!SqlUtil.GetDocType(txtSource.Text).Equals("I"))
					if(!checkBudget()) return false;
				
				// Step order matters. SaveDMAPNote runs before SaveDMAPBoth because it accumulates
				// TightAmt and may clear updateNote, and SaveDMAPBoth reads both. SaveAPHdr must
				// read the old header amount into OldAmt before overwriting it, because
				// UpdateVenTtlOut needs the old and new amounts.
				if (!FinUtil.calculateAmount(ref ug, ref ttl, ConvertUtil.ConvertStrToDouble(NumRate.Text), SqlUtil.GetDocType(txtSource.Text)))
				{
					SaveRec = false;
					return SaveRec;
				}				

				//Only take .00 to avoid cent different when calculate rounding
				string tempttl = ttl.ToString(FinancialSetting.AmountFormat);

				// A credit note is stored as a negative total. 123.46 becomes -123.46, and a total
				// that is already zero or negative stays unchanged.
				if (SqlUtil.GetDocType(txtSource.Text).Equals("C"))
				{
					if (ttl >0)
						ttl = -(ConvertUtil.ConvertStrToDouble(tempttl));
				}
				else
					ttl = ConvertUtil.ConvertStrToDouble(tempttl);

				//Step 2
				if(!SaveAPItm()) return SaveRec;

				//Step 3
				if (!SaveDMAPNote(ref TightAmt, ref updateNote)) return SaveRec;

				//Step 4
				if (!SaveAPHdr(bComplete, ref OldAmt, ttl)) return SaveRec;

				//Step 5
				if (!SaveDMAPBoth(ttl, ref TightAmt, ref updateNote)) return SaveRec;

				//Save data into DMAPJob and DMAPReqNote table
				if (SystemSetting.bJobRelated && (SystemSetting.sOpLink != "N") && (SystemSetting.sOpLink == "CC"))
				{
					//Step 5.1
					if(!SaveDMAPJob()) return SaveRec;

					//Step 6
					if(!SaveReqDMAPNote()) return SaveRec;

					//Step 7
					if(!SaveHcbItm()) return SaveRec;
				}

				//then get Vendor
				dt = MasterAdapter.ds.Tables[MasterTBName.Vendor].Copy();
				dt.TableName = "Vendor_Clone";
				if(!ds.Tables.Contains("Vendor_Clone")) 
					ds.Tables.Add(dt);

				//step 8
				//update the vendor total
				if(!SqlUtil.UpdateVenTtlOut
					(Profile.pBranch,txtVen.Text,OldAmt,ttl))
				{
					StdMsgBox.GeneralInfo(SqlUtil.sErrMsg);
					return SaveRec;
				}

				
				// The automatic IRN counter advances only in the dataset. It is written by
				// UpdateAllTb together with the entry.
				if (bAdd)
				{
					if (apUseIrn.Equals(true))
					{
						if (apIrnAuto.Equals(true))
						{
							DataRow drDefaultValueSetting=null;
							if(!DataUtil.FindRec(ref drDefaultValueSetting,MasterAdapter.ds.Tables[MasterTBName.DefValueSetting],"type = 'APIRNNO'")) 
							{
								StdMsgBox.GeneralInformation(DataUtil.errMsg,"FindRec");
								return false;
							}
							drDefaultValueSetting["Def_Value"] = int.Parse(drDefaultValueSetting["Def_Value"].ToString()) + 1;
						}
					}
				}
				
				//step 12
				//let all the tb update
				SaveRec = UpdateAllTb();


				// The activity log uses the header row, so it runs only after a successful save of
				// a new entry.
				if(SaveRec && bAdd)
				{				
				    FinanceTransActv ta = new FinanceTransActv();
					ta.SaveTransActivities(ds.Tables["APHdr"].Rows[0],"AP",TransActv_Tables.APActivities,true,false);
				}
				
			}
			catch (Exception ex)
			{
				// Shows the error and returns false. Anything already changed in the dataset stays
				// pending until the next UpdateAllTb.
				StdMsgBox.UpdateError ("SaveRec",ex.Source + "\n" + ex.Message); 
				SaveRec = false;
			}
			return SaveRec;
		}

		/// <summary>
		/// Check whether tighten exceed remain pay balance amount.
		/// </summary>
		/// <returns></returns>
		private bool IsAllowTigh(string branch,string source,string doc,string vendor,double valueAMt,ref bool bFullPaid)
		{
			bool IsAllowTigh = false;
			double outstand = 0;
			double modifiedAmount = 0;

			DataRow[] dr=null;

			try
			{
				
				//find value from Value Table first
				if (!bAdd)
				{
					// This reads the saved links (the clone), not the edited grid, so it returns
					// the amount as it was before this edit.
					dr = DMAPNoteClone.Select("inv_source = '"+source+"' and inv_doc='"+doc+"' and note_source='"
						  +txtSource.Text+"' and note_doc ='"+txtDoc.Text+"' and branch ='"
						  + Profile.pBranch + "' and vendor ='" + vendor +"'");

					if (dr.Length >0)
						modifiedAmount = round2d(ConvertUtil.ConvertStrToDouble(dr[0]["amount"].ToString()));
					else
						modifiedAmount = 0;
				}
			

				// In edit mode, this note's previously saved amount for the invoice is taken out
				// of the outstanding amount. The entry's own earlier link would otherwise be
				// counted twice.
				string strSql ="Select (amount + note_amt - paid_amt-(" + modifiedAmount + ")) "+
					"from DMAPBoth where branch = '"+ ra.ce.common.Profile.pBranch +
					"' and source = '"+SqlText(source)+"' and doc_no = '"+SqlText(doc)+"' and vendor = '"+SqlText(vendor)+"'";
				
				if (!ceSqlMethod.sqlFinance.ExecuteScalar(strSql, ref outstand))
				{
					StdMsgBox.GeneralErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg,"GetOutstand");
					return(IsAllowTigh);
				}				

				//when amount is minus, more minus more smaller outstand
				if (round2d(valueAMt) + round2d(outstand) < 0)
				{
					StdMsgBox.GeneralErr("Tigh amount limit more than actual amount limit","Amount");
				}
				else
					IsAllowTigh = true;
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source +"\n" + ex.Message,"IsInvFullyPaid");
				IsAllowTigh = false;
			}
			return(IsAllowTigh);
		}
		
		/// <summary>
		/// Check that no tightened amount exceeds the outstanding amount of its document
		/// </summary>
		/// <returns></returns>
		private bool checkBudget()
		{
			bool checkBudget=false;
			bool bFullPaid = false;

			// This stops at the first linked document that fails. IsAllowTigh has already shown
			// its message by then.
			foreach(UltraGridRow dr in ugOrgDoc.Rows)
				{
					if (!IsAllowTigh(Profile.pBranch, dr.Cells["inv_source"].Text,dr.Cells["inv_doc"].Text,txtVen.Text,ConvertUtil.ConvertStrToDouble(dr.Cells["amount"].Text),ref bFullPaid)) return(checkBudget);
				}

			checkBudget = true;

			return checkBudget;
		}
		
		/// <summary>
		/// Function to save APItm into dataset
		/// </summary>		
		/// <returns></returns>
		private bool SaveAPItm()
		{
			bool SaveAPItm = false;
			try
			{
				//save APItm
				for(int i=0;i<ds.Tables["APItm"].Rows.Count;i++)
				{
					// Deleted rows are skipped because reading their current values throws.
					if (ds.Tables["APItm"].Rows[i].RowState == DataRowState.Deleted)
						continue;

					//check if this transaction is credit, mean need to convert to minus value
					if (SqlUtil.GetDocType(txtSource.Text).Equals("C"))
					{
						ds.Tables["APItm"].Rows[i]["amount"]=0-Math.Abs(ConvertUtil.ConvertObjToDouble(ds.Tables["APItm"].Rows[i]["amount"]));
					}

					ds.Tables["APItm"].Rows[i]["source"]=txtSource.Text;
					ds.Tables["APItm"].Rows[i]["doc_no"]=txtDoc.Text;
					ds.Tables["APItm"].Rows[i]["batch_no"]=HardCodeBatchNo;
					ds.Tables["APItm"].Rows[i]["vendor"]=txtVen.Text;
					ds.Tables["APItm"].Rows[i]["branch"]=Profile.pBranch;
				}
				SaveAPItm = true;
			}
			catch (Exception ex)
			{
				SaveAPItm = false;
				StdMsgBox.GeneralErr( ex.Source + "\n" + ex.Message, "SaveAPItm");				
			}
			return SaveAPItm;
		}

		/// <summary>
		/// Function to save the APHdr Information.
		/// </summary>
		/// <param name="bComplete"></param>
		/// <returns></returns>
		private bool SaveAPHdr(bool bComplete, ref double dOldAmt, double dNewAmt)
		{
			bool SaveAPHdr =false;

			DataRow drAPHdr=null;
			try
			{

				if(ds.Tables["APHdr"].Rows.Count>0)
				{
					drAPHdr=ds.Tables["APHdr"].Rows[0];
					// The old amount is taken in document currency, as the new one, before the header
					// is overwritten.
					dOldAmt = ConvertUtil.ConvertObjToDouble(drAPHdr["amount"]);
				}
				else
				{
					drAPHdr=ds.Tables["APHdr"].NewRow();
					drAPHdr["branch"]=Profile.pBranch;
					drAPHdr["batch_no"]=this.HardCodeBatchNo;
					drAPHdr["source"]=this.txtSource.Text;
					drAPHdr["created_by"]=ra.ce.common.Profile.pUser;
					drAPHdr["Doc_No"]=this.txtDoc.Text;
					drAPHdr["paid_amt"]=0;
					drAPHdr["po_related"]=false;
					drAPHdr["doc_type"]=SqlUtil.GetDocType(this.txtSource.Text);
				}

				// The header's paid amount always equals the sum of the requested-payment grid. A
				// new row's initial 0 is replaced here.
				double totalTick = UWinGridUtil.CalTotal(ref ugReqPayment, "amount");
				drAPHdr["paid_amt"] = totalTick;
			
				drAPHdr["vendor"]=this.txtVen.Text;
				drAPHdr["trx_date"]=this.trxDate.Value;
				drAPHdr["doc_date"]=this.DocDate.Value;
				drAPHdr["term_code"]=this.txtTerm.Text;
				drAPHdr["due_date"]=this.DueDate.Value;
				drAPHdr["job_related"]=0;
				drAPHdr["curr"]=this.txtCurrency.Text;
				drAPHdr["rate"]=this.NumRate.Text;
				drAPHdr["amount"]=dNewAmt;
				drAPHdr["irn_no"]=this.txtIrnNo.Text;
				drAPHdr["remark"]=this.txtNarra.Text;
				drAPHdr["completed"]=bComplete;
				drAPHdr["fr_module"]="AP";
				
				// doc_related is only ever set to true here, never cleared.
				if (checkDO) 
					drAPHdr["doc_related"]=true;

				if(ds.Tables["APHdr"].Rows.Count == 0) 
					ds.Tables["APHdr"].Rows.Add(drAPHdr);

				SaveAPHdr = true;
			}
			catch (Exception ex)
			{			
				ra.ce.common.StdMsgBox.GeneralErr(ex.Source +"\n" + ex.Message, "SaveAPHdr");
				SaveAPHdr = false;
			}
			return SaveAPHdr;
		}

		/// <summary>
		/// Update DMAPBoth table, tighten might eq to 0 for adding, previous_paid_amt for modify
		/// </summary>
		/// <param name="dNewAmt"></param>
		/// <param name="dTightAmt"></param>
		/// <returns></returns>
		private bool SaveDMAPBoth(double dNewAmt, ref double dTightAmt, ref bool bUpdateNote)
		{
			bool SaveDMAPBoth =false;
			DataRow drDMAPBoth=null;

			try
			{

				if(this.ds.Tables["DMAPBoth"].Rows.Count>0)
					drDMAPBoth = ds.Tables["DMAPBoth"].Rows[0];
				else
				{
					drDMAPBoth = ds.Tables["DMAPBoth"].NewRow();

					drDMAPBoth["branch"]=Profile.pBranch;
					drDMAPBoth["batch_no"]=this.HardCodeBatchNo;
					drDMAPBoth["source"]=this.txtSource.Text;
					drDMAPBoth["doc_no"]=this.txtDoc.Text;


					//when adding, set whether the document is paid before or not 
					//this value won't be changed during modify
					drDMAPBoth["paid"]=0;
					drDMAPBoth["paid_amt"]=0;
					drDMAPBoth["note_amt"]=0;

					//entered payment into the DMAP which is same as the APHdr Table so that we can view it 
					//from the AP Module.
					drDMAPBoth["fr_module"]="AP";
					drDMAPBoth["ap_posted"]=0;
				}
			
				drDMAPBoth["vendor"]=this.txtVen.Text;
				drDMAPBoth["doc_type"]=SqlUtil.GetDocType(this.txtSource.Text);
				drDMAPBoth["trx_date"]=this.trxDate.Value;
				drDMAPBoth["doc_date"]=this.DocDate.Value;
				drDMAPBoth["due_date"]=this.DueDate.Value;
				drDMAPBoth["currency"]=this.txtCurrency.Text;
				drDMAPBoth["rate"]=this.NumRate.Text;
				drDMAPBoth["amount"]=dNewAmt;
				drDMAPBoth["status"]="A";
				drDMAPBoth["Irn_no"]=this.txtIrnNo.Text;
				

				//except those Invoice entered Debit note or Credit note amt
				if (!SqlUtil.GetDocType(this.txtSource.Text).Equals("I"))
				{
					double nTempNoteAmt = 0;
					if (bUpdateNote)
					{
						if ((SqlUtil.GetDocType(txtSource.Text).Equals("C")) || (SqlUtil.GetDocType(txtSource.Text).Equals("D")))
							nTempNoteAmt  = -dTightAmt;
					}
					
					drDMAPBoth["note_amt"]=nTempNoteAmt;
				}

				// The paid flag is only ever set, never cleared. full_paid_on is recorded once,
				// when amount + note_amt − paid_amt reaches exactly 0.
				if (!ConvertUtil.ConvertObjToBool(drDMAPBoth["paid"]))
				{
					if ((ConvertUtil.ConvertObjToDouble(drDMAPBoth["amount"]) + ConvertUtil.ConvertObjToDouble(drDMAPBoth["note_amt"])) - ConvertUtil.ConvertObjToDouble(drDMAPBoth["paid_amt"]) == 0)
					{
						drDMAPBoth["paid"]=true;
						drDMAPBoth["full_paid_on"]=this.DocDate.Value.ToString("dd/MMM/yyyy");
					}
				}

				if(ds.Tables["DMAPBoth"].Rows.Count == 0)
					ds.Tables["DMAPBoth"].Rows.Add(drDMAPBoth);

				SaveDMAPBoth = true;
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message,"SaveDMAPBoth");
				SaveDMAPBoth = false;
			}
			return SaveDMAPBoth;
		}
		
		/// <summary>
		/// Function to save the Job related records into DMAPJob.
		/// </summary>
		private bool SaveDMAPJob()
		{
			bool SaveDMAPJob =false;
			DataRow drDMAPJob;
			
			try
			{
				//delete all the records.
				string sfilter = "branch='"+Profile.pBranch+"' and source='"+this.txtSource.Text+"' and doc_no='"+this.txtDoc.Text+"'";
				DataRow[] deleteRows = this.ds.Tables["DMAPJob"].Select(sfilter);

				foreach(DataRow dr in deleteRows)
					dr.Delete();
			
				if (this.ds.Tables["JobInfoClone"].Rows.Count>0)
				{
				
					foreach(DataRow dr in ds.Tables["JobInfoClone"].Rows)
					{
						drDMAPJob = this.ds.Tables["DMAPJob"].NewRow();
						drDMAPJob["branch"] = ra.ce.common.Profile.pBranch;
						drDMAPJob["doc_no"] = dr["doc_no"].ToString();
						drDMAPJob["source"]=dr["source"].ToString();
						drDMAPJob["job_no"]= dr["job_no"].ToString();
						// Every job link is stored with sub job "00".
						drDMAPJob["sub_job"]="00";

						this.ds.Tables["DMAPJob"].Rows.Add(drDMAPJob);
					}
				}

				SaveDMAPJob = true;
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message,"SaveDMAPBoth");
				SaveDMAPJob = false;
			}
			return SaveDMAPJob;
		}

		private bool SaveDMAPNote(ref double TightAmt, ref bool bUpdateNote)
		{
			bool SaveDMAPNote = false;

			DataRow drAP = null;
			string tempbranch="",tempsource="",tempdoc="";
			double tempTighttotal = 0;
			double tempOldAmt = 0;

			try
			{
				//if DEBIT or CREDIT NOTE, update Invoice DMAPBoth
				if (SqlUtil.GetDocType(txtSource.Text)=="I") return true;

				// The first pass walks the links as originally saved, so that invoices whose link
				// changed or was removed have their note totals adjusted.
				for(int i = 0;i < this.DMAPNoteClone.Rows.Count;i++)
				{
					tempbranch = this.DMAPNoteClone.Rows[i]["branch"].ToString();
					tempsource = this.DMAPNoteClone.Rows[i]["inv_source"].ToString();
					tempdoc = this.DMAPNoteClone.Rows[i]["inv_doc"].ToString();
					tempTighttotal = ConvertUtil.ConvertObjToDouble(this.DMAPNoteClone.Rows[i]["amount"]);

					//check for full paid Invoice
					string temsql="Select count(*) from DMAPBoth where doc_no ='" +  SqlText(tempdoc)  + "' AND source = '" + SqlText(tempsource) + "' AND branch ='" + SqlText(tempbranch) + "' AND vendor = '"+SqlText(txtVen.Text)+"' and paid = 0";
				
					int nrec=0;
					if (!ceSqlMethod.sqlFinance.ExecuteScalarNumRec(temsql,ref nrec))
					{
						StdMsgBox.GeneralErr(ceSqlMethod.sqlFinance.GetErrorMsg,"Checking Full Paid");
						return SaveDMAPNote;
					}

					Boolean NotFullPaid = (nrec > 0);

					//only need to incl amount from DMAPBoth if the document have been updated before
					if (this.ds.Tables["DMAPBoth"].Rows.Count > 0)
					{
						if (nrec == 0)
							NotFullPaid = false;
						else 
							NotFullPaid = true;
					}

					//filter the note with invoice no and source
					DataTable dt = this.ds.Tables["DMAPNote"];
					
					if(!DataUtil.FindRec(ref drAP,dt,"branch='" + Profile.pBranch + "' and inv_source='"+tempsource+"' and inv_doc='"+tempdoc+"' and vendor='"+txtVen.Text+"'"))
					{
						StdMsgBox.GeneralErr(DataUtil.errMsg,"FindRec");
						return SaveDMAPNote;
					}
				
					//update DMAPnote, DMAPBoth
					//for DMAPnote
					if(drAP != null)
					{
						//the original note amt
						tempOldAmt = ConvertUtil.ConvertObjToDouble(drAP["amount"]);

						// TightAmt adds up the saved amounts of links that still exist. The second
						// pass adds only links that are new.
						TightAmt = TightAmt + tempOldAmt;

						//update new note amt when original note amount not equal to new note amt
						//this is when editing the current or another note that tighten to this document
						//so this will update the same document twice
						if (round2d(tempTighttotal) != round2d(tempOldAmt))
						{
							//this will update the invoice with the tight differen when the invoice is previously full paid
							if (!bAdd && NotFullPaid)
							{
								if(! UpdateTightInvoice(tempbranch, tempsource, tempdoc, tempTighttotal, tempOldAmt)) return SaveDMAPNote;		
							}
							else
							{
								bUpdateNote = false;
								if(!UpdateTightInvFullPaidDate(tempbranch,tempsource,tempdoc,txtVen.Text)) return SaveDMAPNote;
							}
						}
						else
						{
							//even the value not changed, need to update back the full paid date.
							if(!UpdateTightInvFullPaidDate(tempbranch,tempsource,tempdoc,txtVen.Text)) return SaveDMAPNote;
						}
							
						drAP["note_doc_date"] = this.DocDate.Value.ToString("dd/MMM/yyyy");
					}
					else
					{
						if (!bAdd && NotFullPaid)
						{
							if(! UpdateTightInvoice(tempbranch, tempsource, tempdoc, tempTighttotal, 0)) return SaveDMAPNote;
						}
						else
						{
							bUpdateNote = false;
						}
						
					}
				}

				//at the same time, update the tightened document
				for (int i=0;i < this.ds.Tables["DMAPNote"].Rows.Count;i++)
				{
					if (ds.Tables["DMAPNote"].Rows[i].RowState == DataRowState.Deleted) continue;

					tempbranch = this.ds.Tables["DMAPNote"].Rows[i]["branch"].ToString();
					tempsource = this.ds.Tables["DMAPNote"].Rows[i]["inv_source"].ToString();
					tempdoc = this.ds.Tables["DMAPNote"].Rows[i]["inv_doc"].ToString();
					tempTighttotal = ConvertUtil.ConvertObjToDouble(this.ds.Tables["DMAPNote"].Rows[i]["amount"]);

					//assign the source and document no, so that if user create new document and tighten it to some other document 
					//to replace the currently editing document, it will link to the proper source and document no
					//which not like before that leave them as blank space.
					//Not that this must be in the database, so that if need to delete if only need to delete by the key which is the note_source and note_doc.
					//delete use separate object so that by right all modified column now should be same as original
					ds.Tables["DMAPNote"].Rows[i]["note_source"]=txtSource.Text;
					ds.Tables["DMAPNote"].Rows[i]["note_doc"]=txtDoc.Text;
	
					DataTable dt = this.DMAPNoteClone;
					// A link is new when no saved row exists for the same invoice. Only new links
					// are added to TightAmt and applied to the invoice here.
					if(!DataUtil.FindRec(ref drAP,dt,"branch='" + Profile.pBranch + "' and inv_source='"+tempsource+"' and inv_doc='"+tempdoc+"'"))
							{
								StdMsgBox.GeneralErr(DataUtil.errMsg,"FindRec");
								return SaveDMAPNote;
							}
				
					//update DMAPnote, DMAPBoth
					//for DMAPnote
					if (drAP == null)
					{							
						//update new note amt
						//update when this is new tighten
						TightAmt = TightAmt + tempTighttotal;

						//Before update, need to make sure the invoice had not been full paid.
						string sqlTemp = "Select count(*) from DMAPBoth where doc_no ='" +  SqlText(tempdoc)  + "' AND source = '" + SqlText(tempsource) + "' AND branch ='" + SqlText(tempbranch) + "' AND paid = 0";
				
						int ntempRec=0;
						if (!ceSqlMethod.sqlFinance.ExecuteScalarNumRec(sqlTemp,ref ntempRec))
						{
							StdMsgBox.GeneralErr(ceSqlMethod.sqlFinance.GetErrorMsg,"Checking Full Paid");
							return SaveDMAPNote;
						}

						//if this is full paid, no need update
						if (round2d(ntempRec) > 0)
						{
							if (!UpdateTightInvoice(tempbranch, tempsource, tempdoc, 0, tempTighttotal)) return SaveDMAPNote;
						}
						else
						{
							bUpdateNote = false;
						}
					}

					ds.Tables["DMAPNote"].Rows[i]["note_doc_date"]= this.DocDate.Value.ToString("dd/MMM/yyyy");
				}
				SaveDMAPNote = true;
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "SaveDMAPNote");
				SaveDMAPNote = false;
			}
			return SaveDMAPNote;
		}			

		/// <summary>
		/// Update the total note amount by adding difference of oldAmt and newAmt, pass newAmt as 0 if deleting
		/// Update invoice full paid date
		/// </summary>
		/// <param name="invBranch"></param>
		/// <param name="invSource"></param>
		/// <param name="invDoc"></param>
		/// <param name="oldAmt"></param>
		/// <param name="newAmt"></param>
		/// <returns></returns>
		private bool UpdateTightInvoice(string invBranch, string invSource, string invDoc, 
											double oldAmt, double newAmt)
		{
			bool UpdateTightInvoice = false;
			DataRow dr = null;

			try
			{
				//access data from db
				string strSql = "Select * from DMAPBoth where branch = '"+SqlText(invBranch)+"' and source='"+SqlText(invSource)+"' and doc_no='"+SqlText(invDoc)+"'";
				// This appends to the TightInvoice table, so repeated calls for several invoices
				// build up rows in the same table. The search below then picks the right one.
				if(!ceSqlMethod.sqlFinance.OpenTableAppend("TightInvoice",strSql,ref ds, ref APAdapter.adDMAPBoth))
				{
					StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg,"TightInvoice");
					return(UpdateTightInvoice);
				}

				//filter Invoice record
				DataTable dt = ds.Tables["TightInvoice"];
				if(!DataUtil.FindRec(ref dr,dt,"branch = '"+invBranch+"' and source='"+invSource+"' and doc_no='"+invDoc+"'")) 
				{
					StdMsgBox.GeneralErr(DataUtil.errMsg,"FindRec");
					return(UpdateTightInvoice);
				}		
				
				if(dr != null)
				{
					//update Invoice value
					dr["note_amt"] = ConvertUtil.ConvertObjToDouble(dr["note_amt"])-oldAmt+newAmt;
								
					//current paid = 0 for full paid - not yet full paid and
					//pay_amt + amt = note (both + and - values)

					if (!ConvertUtil.ConvertObjToBool(dr["paid"]))
					{
						if ((ConvertUtil.ConvertObjToDouble(dr["amount"]) + ConvertUtil.ConvertObjToDouble(dr["note_amt"])) - ConvertUtil.ConvertObjToDouble(dr["paid_amt"]) == 0)
						{
							dr["paid"]=true;
							dr["full_paid_on"] = this.DocDate.Value.ToString("dd/MMM/yyyy");
						}
					}
					else
					{
						//re-check whether the date is the last date of full paid
						if(this.DocDate.Value > ConvertUtil.ConvertObjToDateTime(dr["full_paid_on"]))
							dr["full_paid_on"] = this.DocDate.Value.ToString("dd/MMM/yyyy");
					}
				}
				else
				{
					StdMsgBox.GeneralInformation("Unable to find Invoice " + invDoc + " in DMAPBothTb.","FindRec");
					return (UpdateTightInvoice);
				}
				UpdateTightInvoice = true;
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source +"\n" + ex.Message,"UpdateTightInvoice");
				UpdateTightInvoice = false;
			}
			return(UpdateTightInvoice);
		}
	

	}
}
