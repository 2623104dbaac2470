/*
 * Stages deletion of an AP document and drives the entry form's grids and header fields, all
 * working on the shared dataset ds and on master tables in MasterAdapter.ds. The delete methods
 * copy header and job rows into matching "C" tables, stamp them with deletion details and then
 * mark the originals deleted; the DMAPBoth row is flagged with status "R" instead. Grid
 * InitializeLayout handlers hide key columns and set captions, masks and formats. The cell events
 * rely on those captions to check GL codes and fill exchange rates. Text-change handlers look up
 * descriptions, document numbers, credit terms and rates, and butFind_Click loads a chosen
 * document into the controls through LoadRec.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using ra.ce.common;
using ra.ce.fin.finMasterLib;
using ra.ce.fin.finLib;
using ra.ce.fin.apLib;
using ra.ce.fin.glLib;
using System.Linq;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// Summary description for frmAPEntries.
	/// </summary>
	public partial class frmAPEntries_NewCC : System.Windows.Forms.Form
	{
		#region APHdr
		/// <summary>
		/// Works only on the first APHdr row. dOldAmt receives amount times rate, so amount 200 at
		/// rate 1.5 gives 300; it is left untouched when APHdr is empty. Returns true both after a
		/// delete and when there is no row, and false after showing the error when an exception is
		/// raised.
		/// </summary>
		private  bool DeleteAPHdr(ref double dOldAmt)
		{
			bool result = false;
			try
			{
				if (ds.Tables["APHdr"].Rows.Count >0)
				{
					dOldAmt = ConvertUtil.ConvertObjToDouble(ds.Tables["APHdr"].Rows[0]["amount"]) * ConvertUtil.ConvertObjToDouble(ds.Tables["APHdr"].Rows[0]["rate"]);
					DataRow myrow = null;
					myrow = ds.Tables["APHdrC"].NewRow();
					myrow["branch"] = ds.Tables["APHdr"].Rows[0]["branch"];
					myrow["batch_no"] = ds.Tables["APHdr"].Rows[0]["batch_no"];
					myrow["source"] = ds.Tables["APHdr"].Rows[0]["source"];
					myrow["created_by"] = ds.Tables["APHdr"].Rows[0]["created_by"];
					myrow["Doc_No"] = ds.Tables["APHdr"].Rows[0]["doc_no"];
					myrow["paid_amt"] = ds.Tables["APHdr"].Rows[0]["paid_amt"];
					myrow["po_related"] = ds.Tables["APHdr"].Rows[0]["po_related"];
					myrow["doc_type"] = ds.Tables["APHdr"].Rows[0]["doc_type"];
					myrow["vendor"] = ds.Tables["APHdr"].Rows[0]["vendor"];
					myrow["trx_date"] = ds.Tables["APHdr"].Rows[0]["trx_date"];
					myrow["doc_date"] = ds.Tables["APHdr"].Rows[0]["doc_date"];
					myrow["term_code"] = ds.Tables["APHdr"].Rows[0]["term_code"];
					myrow["due_date"] = ds.Tables["APHdr"].Rows[0]["due_date"];
					myrow["job_related"] = ds.Tables["APHdr"].Rows[0]["job_related"];
					myrow["curr"] = ds.Tables["APHdr"].Rows[0]["curr"];
					myrow["rate"] = ds.Tables["APHdr"].Rows[0]["rate"];
					myrow["amount"] = ds.Tables["APHdr"].Rows[0]["amount"];
					myrow["irn_no"] = ds.Tables["APHdr"].Rows[0]["irn_no"];
					myrow["remark"] = ds.Tables["APHdr"].Rows[0]["remark"];
					myrow["completed"] = ds.Tables["APHdr"].Rows[0]["completed"];
					myrow["fr_module"] = ds.Tables["APHdr"].Rows[0]["fr_module"];
					myrow["doc_related"] = ds.Tables["APHdr"].Rows[0]["doc_related"];
					// Deletion stamp is the full current date and time, while DeleteDMAPJob stamps
					// only today's date.
					myrow["del_id"] = DateTime.Now;
					myrow["del_by"] = Profile.pUserName;

					// The copy is added first and the original deleted last, because the current
					// values of a row cannot be read once it is marked Deleted.
					ds.Tables["APHdrC"].Rows.Add(myrow);
					ds.Tables["APHdr"].Rows[0].Delete();
				}
				result = true;
			}
			catch (Exception err)
			{
				StdMsgBox.GeneralErr(err.Source + "\n" + err.Message,"DeleteAPHdr");
				result = false;
			}
			return result;
		}
		#endregion APHdr
		

		#region DMAPBoth
		/// <summary>
		/// Does not remove the row: the first DMAPBoth row gets status "R" and stays in the table.
		/// Returns true when the table is empty.
		/// </summary>
		private bool DeleteDMAPBoth()
		{
			bool result=false;
			try
			{
				if (ds.Tables["DMAPBoth"].Rows.Count >0)
					ds.Tables["DMAPBoth"].Rows[0]["status"]= "R";
				result=true;
			}
			catch (Exception err)
			{
				StdMsgBox.GeneralErr(err.Source + "\n" + err.Message,"DeleteDMAPBoth");
				result=false;
			}
			return result;
		}
		#endregion DMAPBoth

		#region DMAPOtherJob
		/// <summary>
		/// Prepares the DMAPOtherJob table and its C counterpart through APAdapter, then hands the
		/// doc number and source typed on the form to the base class, which works on ds by
		/// reference. There is no try/catch here, so an exception, including a failed cast of
		/// APEntries_BaseClass to APOtherJob_Properties, reaches the caller.
		/// </summary>
		private  bool DeleteDMAPOtherJob()
		{
			bool result = false;

			APAdapter.SetDMAPOtherJob();
			APAdapter.SetDMAPOtherJobC();

			ra.ce.fin.apLib.APEntries_Fields.OtherJobInfo aInfo = ((APOtherJob_Properties)this.APEntries_BaseClass).InitFields();
			aInfo.doc_no = this.txtDoc.Text.ToString();
			aInfo.source = this.txtSource.Text.ToString();

			if (! this.APEntries_BaseClass.DeleteAPOtherJob(aInfo, ref ds))
			{
				result=false;
				return  result;
			}
			else
			{
				result=true;
				return  result;
			}
		}
		#endregion DMAPOtherJob

		#region DMAPJob
		/// <summary>
		/// Before copying, it removes any DMAPJobC rows already held for this branch, source and
		/// doc number, so running the delete twice leaves one set of copies. Each DMAPJob row is
		/// then copied with del_id set to today's date and marked deleted.
		/// </summary>
		private  bool DeleteDMAPJob()
		{
			bool result = false;
			try
			{
				// DataTable.Select filter built from the user's branch and the source and doc
				// number text boxes, with each value wrapped in single quotes.
				string sSearch="branch ='" + Profile.pBranch + "' and source = '" + txtSource.Text + "' and doc_no='" + txtDoc.Text + "'";
				DataRow[] myrows = ds.Tables["DMAPJobC"].Select(sSearch);
				if (myrows.Length > 0)
				{
					foreach (DataRow myEach in myrows)
					{
						myEach.Delete();
					}
				}

				if (ds.Tables["DMAPJob"].Rows.Count > 0)
				{
					// Delete on rows loaded from the database only marks them Deleted, so they
					// stay in Rows while the loop goes on.
					foreach (DataRow myrow in ds.Tables["DMAPJob"].Rows)
					{
						DataRow newrow = ds.Tables["DMAPJobC"].NewRow();
						newrow["branch"] = myrow["branch"];
						newrow["source"] = myrow["source"];
						newrow["doc_no"] = myrow["doc_no"];
						newrow["job_no"] = myrow["job_no"];
						newrow["sub_job"] = myrow["sub_job"];
						newrow["del_id"] = DateTime.Today;
						ds.Tables["DMAPJobC"].Rows.Add(newrow);
						//delete record
						myrow.Delete();
					}
				}
				result = true;
			}
			catch (Exception err)
			{
				StdMsgBox.GeneralErr(err.Source + "\n" + err.Message,"DeleteDMAPJob");
				result = false;
			}
			return result;
		}
		#endregion DMAPJob		

		/// <summary>
		/// Layout for the line-item grid ug. The captions set here ("GL Code", "Currency") are what
		/// the cell event handlers switch on, so renaming a caption silently turns off that
		/// handler's checks.
		/// </summary>
		private void ug_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns["branch"].Hidden = true;
			e.Layout.Bands[0].Columns["batch_no"].Hidden = true;
			e.Layout.Bands[0].Columns["source"].Hidden = true;
			e.Layout.Bands[0].Columns["doc_no"].Hidden = true;
			e.Layout.Bands[0].Columns["vendor"].Hidden = true;
			e.Layout.Bands[0].Columns["line_no"].Hidden = true;
			e.Layout.Bands[0].Columns["do_no"].Hidden = true;
			e.Layout.Bands[0].Columns["ref_no"].Hidden = true;

			e.Layout.Bands[0].Columns["Gl_Code"].Header.Caption = "GL Code";
			e.Layout.Bands[0].Columns["Gl_Code"].Width = 100;

			e.Layout.Bands[0].Columns["Gl_Desc"].Header.Caption = "Description";
			e.Layout.Bands[0].Columns["Gl_Desc"].Width = 300;
			// In single-currency mode the currency and rate columns are hidden. Otherwise new
			// lines default to the system currency and a rate of 1.
			if (FinancialSetting.bSingleCurr)
				ShowMultiRate(false);
			else
			{
				e.Layout.Bands[0].Columns["currency"].Header.Caption = "Currency";
				e.Layout.Bands[0].Columns["currency"].DefaultCellValue = FinancialSetting.sDefaultCurr;

				e.Layout.Bands[0].Columns["rate"].Header.Caption = "Rate";
				e.Layout.Bands[0].Columns["rate"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
				e.Layout.Bands[0].Columns["rate"].DefaultCellValue = 1d;
			}

			e.Layout.Bands[0].Columns["amount"].Header.Caption = "Amount";
			e.Layout.Bands[0].Columns["amount"].Width = 100;
			e.Layout.Bands[0].Columns["amount"].Format = "#0.00";
			e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

			// Raw data mode stores the code without mask literals, while IncludeBoth shows
			// literals and prompts on screen.
			e.Layout.Bands[0].Columns["Gl_Code"].MaskInput = FinancialSetting.GLCodeFormat;
			e.Layout.Bands[0].Columns["Gl_Code"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			e.Layout.Bands[0].Columns["Gl_Code"].MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
		}

		/// <summary>
		/// Acts on ug's own layout rather than on event arguments, so it can be called from outside
		/// an InitializeLayout event.
		/// </summary>
		private void ShowMultiRate(bool show)
		{
			ug.DisplayLayout.Bands[0].Columns["currency"].Hidden = ! show;
			ug.DisplayLayout.Bands[0].Columns["rate"].Hidden = ! show;
		}

		/// <summary>
		/// Gives the GL chart drop-down the same mask as ug's Gl_Code column, so codes look the
		/// same in both. Clip mode IncludeBoth keeps the literals in copied text.
		/// </summary>
		private void uDDChart_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			uDDChart.DisplayLayout.Bands[0].Columns["code"].Header.Caption = "GL Code";
			uDDChart.DisplayLayout.Bands[0].Columns["code"].Width = 100;
			uDDChart.DisplayLayout.Bands[0].Columns["descr"].Header.Caption = "Description";
			uDDChart.DisplayLayout.Bands[0].Columns["descr"].Width = 300;

			uDDChart.DisplayLayout.Bands[0].Columns["code"].MaskInput = FinancialSetting.GLCodeFormat;
			uDDChart.DisplayLayout.Bands[0].Columns["code"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			uDDChart.DisplayLayout.Bands[0].Columns["code"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			uDDChart.DisplayLayout.Bands[0].Columns["code"].MaskClipMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
			uDDChart.DisplayLayout.Bands[0].Columns["code"].MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
		}

		/// <summary>
		/// Only the currency code is shown. ActivateOnly lets the cell be selected but not edited.
		/// </summary>
		private void uDropDownCurr_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns["Description"].Hidden = true;
			e.Layout.Bands[0].Columns["sign"].Hidden = true;
			e.Layout.Bands[0].Columns["Code"].Header.Caption = "Code";
			e.Layout.Bands[0].Columns["Code"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
			e.Layout.Bands[0].Columns["Code"].Width = 100;
		}

		/// <summary>
		/// Long cell text is cut off with an ellipsis. The unbound "Info" button column is added
		/// only when missing, so initializing the layout again does not try to add the same key a
		/// second time.
		/// </summary>
		private void ugOrgDoc_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			ugOrgDoc.DisplayLayout.Override.CellAppearance.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["branch"].Hidden =true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["note_source"].Hidden =true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["note_doc"].Hidden =true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["note_doc_date"].Hidden =true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["rate"].Hidden =true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["doc_type"].Hidden =true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["vendor"].Hidden =true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["is_open"].Hidden =true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["match_by"].Hidden =true;

			ugOrgDoc.DisplayLayout.Bands[0].Columns["inv_source"].Header.Caption ="Source";
			ugOrgDoc.DisplayLayout.Bands[0].Columns["inv_source"].Width =40;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["inv_doc"].Header.Caption ="Doc No";
			ugOrgDoc.DisplayLayout.Bands[0].Columns["inv_doc"].Width =130;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["amount"].Header.Caption ="Amount";
			ugOrgDoc.DisplayLayout.Bands[0].Columns["amount"].Width =100;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["amount"].Format="#0.00";

			if (!ugOrgDoc.DisplayLayout.Bands[0].Columns.Contains("Info"))
			{
				ugOrgDoc.DisplayLayout.Bands[0].Columns.Add("Info","Details");
				ugOrgDoc.DisplayLayout.Bands[0].Columns["Info"].DataType = Type.GetType("System.String");
				ugOrgDoc.DisplayLayout.Bands[0].Columns["Info"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Button;
				ugOrgDoc.DisplayLayout.Bands[0].Columns["Info"].Width = 80;
			}
		}
	
		/// <summary>
		/// Remembers the last row chosen in the GL chart drop-down. ug's cell handlers skip GL
		/// validation until this is set.
		/// </summary>
		private void uDDChart_RowSelected(object sender, Infragistics.Win.UltraWinGrid.RowSelectedEventArgs e)
		{
			uDDRow_Chart = e.Row;
		}
		
		#region ug AfterCellListCloseup
		/// <summary>
		/// Runs when a cell's drop-down list closes, and chooses its action by column caption.
		/// Empty cell text ends it at once.
		/// </summary>
		private void ug_AfterCellListCloseUp(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			if (e.Cell.Text == "") return;

			switch (e.Cell.Column.Header.Caption)
			{
				case "GL Code":
					if (uDDRow_Chart == null) return;
					//check valid account
					e.Cell.Row.Cells["Gl_Desc"].Value=MasterGetDescr.Chart(Profile.pBranch, e.Cell.Text.Replace("-", ""),"AP");

					// Dashes are removed before the lookup, so a displayed "1000-01" is searched
					// as "100001".
					DataRow[] myrows=MasterAdapter.ds.Tables[MasterTBName.Chart].Select("Code='" + e.Cell.Text.Replace("-", "") + "'");
					// An unknown code shows an error and clears the cell. A code that exists but
					// has no description for the "AP" module only gets a warning and keeps its
					// value.
					if (myrows.Length == 0)
					{
						StdMsgBox.GeneralErr("Invalid GL Code:" + e.Cell.Text.ToString() + "!\n\nPlease key in correct GL Code.","Invalid GL Code");
						e.Cell.Row.Cells["GL_Code"].Value = "";
						return;
					}
					else
					{
						if (e.Cell.Row.Cells["Gl_Desc"].Value.ToString()=="")
						{
							StdMsgBox.GeneralErr("GL Code:" + e.Cell.Text.ToString() + " not exist on AP Module !\n\nPlease key in correct GL Code.","Invalid GL Code");
						}
					}
					//end check valid account
					break;
				case "Currency":
					if (uDropDownCurr == null) return;
					// The rate comes from the first XRate row for the currency, and falls back to
					// 1 when the currency is not listed.
					DataRow[] currencyrows=MasterAdapter.ds.Tables[MasterTBName.XRate].Select("currency = '" + e.Cell.Text + "'");
					if (currencyrows.Length > 0)
					{
						DataRow currencyrow=currencyrows[0];
						e.Cell.Row.Cells["rate"].Value = currencyrow["exprate"].ToString();
					}
					else
						e.Cell.Row.Cells["rate"].Value = 1;
					break;
			}
		}
		#endregion

		#region ug_AfterRowInsert
		/// <summary>
		/// line_no comes from DataUtil.GetMaxLineNo over APItm. ug_AfterCellUpdate later uses this
		/// number to find the DataRow that belongs to a grid row.
		/// </summary>
		private void ug_AfterRowInsert(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			e.Row.Cells["line_no"].Value = DataUtil.GetMaxLineNo(ds.Tables["APItm"], "line_no");
		}
		#endregion

		/// <summary>
		/// Repeats the GL code check from the close-up handler for typed edits, then recalculates
		/// the document total.
		/// </summary>
		private void ug_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			if (e.Cell.Text == "") return;

			switch (e.Cell.Column.Header.Caption)
			{
				case "GL Code":
					if (uDDRow_Chart == null) return;
					//check valid account
					e.Cell.Row.Cells["Gl_Desc"].Value=MasterGetDescr.Chart(Profile.pBranch, e.Cell.Text.Replace("-", ""),"AP");
					DataRow[] myrows=MasterAdapter.ds.Tables[MasterTBName.Chart].Select("Code='" + e.Cell.Text.Replace("-", "") + "'");
					if (myrows.Length == 0)
					{
						StdMsgBox.GeneralErr("Invalid GL Code:" + e.Cell.Text.ToString() + "!\n\nPlease key in correct GL Code.","Invalid GL Code");
						e.Cell.Row.Cells["GL_Code"].Value = "";
						return;
					}
					else
					{
						if (e.Cell.Row.Cells["Gl_Desc"].Value.ToString()=="")
						{
							StdMsgBox.GeneralErr("GL Code:" + e.Cell.Text.ToString() + " not exist on AP Module !\n\nPlease key in correct GL Code.","Invalid GL Code");
						}
					}
					//end check valid account
					break;
			}
			// Finds the edited line in APItm by line_no. A line with a GL code makes
			// FinUtil.calculateAmount total the grid at the header rate and document type, and
			// lblTotal is refreshed only when that call reports success. A line without a GL code
			// has its amount reset to 0.
			double gTotal =0;
			DataRow myrow=null;
			if (DataUtil.FindRec(ref myrow, ds,"APItm", "line_no=" + ConvertUtil.ConvertObjToInt( e.Cell.Row.Cells["line_no"].Value)))
			{
				if (myrow["gl_code"].ToString()!="")
				{
					if (FinUtil.calculateAmount(ref ug,ref gTotal, ConvertUtil.ConvertStrToDouble(NumRate.Text), SqlUtil.GetDocType(txtSource.Text)))
					{
						lblTotal.Text = gTotal.ToString(FinancialSetting.AmountFormat);
					}
				}
				else myrow["amount"]=0;
			}
		}
	
		/// <summary>
		/// HardCodeBatchNo is updated only when the typed batch exists in APBatch, so an unknown
		/// batch keeps the previous value.
		/// </summary>
		private void txtBatchNo_TextChanged(object sender, System.EventArgs e)
		{
			DataRow myrow = null;
			if (DataUtil.FindRec(ref myrow, ds.Tables["APBatch"], "batchno='" + txtBatchNo.Text + "'"))
			{
				if (myrow != null)
				{
					lblBatch.Text = myrow["description"].ToString();
					HardCodeBatchNo = txtBatchNo.Text.ToString().Trim();
				}
			}
		}

		/// <summary>
		/// Loads the Source master table on first use and stops with an error message if loading
		/// fails. An empty description means an unknown source, and then nothing else on the form
		/// changes.
		/// </summary>
		private void txtSource_TextChanged(object sender, System.EventArgs e)
		{
			if (!MasterAdapter.ds.Tables.Contains("Source"))
			{
				if (!MasterOpenTb.Source(Profile.pBranch))
				{
					StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Source");
					return;
				}
			}
			lblSource.Text = MasterGetDescr.Source(Profile.pBranch, txtSource.Text, "AP");

			if (lblSource.Text!="")
			{
				//this is for: when user type invalid source, the for each text after (user type valid source)will be empty
				string sNewDocNo="";
				// A new document number replaces txtDoc whenever one is produced, and txtDoc is
				// locked for auto-numbered sources.
				if (SqlUtil.GetNewDocNo(ref sNewDocNo,txtSource.Text))
					txtDoc.Text = sNewDocNo;
				if (SqlUtil.IsSourceAuto(txtSource.Text))
					txtDoc.Enabled=false;
				else txtDoc.Enabled=true;

				// Doc type "I" hides the original-document tab. When jobs are linked with op link
				// "CC" it shows the job and request tabs, and any other type does the reverse.
				if (SqlUtil.GetDocType(txtSource.Text).Equals("I"))
				{
					uTab.Tabs["orgDoc"].Visible=false;
					if (SystemSetting.bJobRelated && SystemSetting.sOpLink != "N" && SystemSetting.sOpLink == "CC")
					{
						uTab.Tabs["jobinfo"].Visible=true;
                        uTab.Tabs["request"].Visible = true;
					}
				}
				else
				{
					uTab.Tabs["orgDoc"].Visible=true;
					if (SystemSetting.bJobRelated && SystemSetting.sOpLink != "N" && SystemSetting.sOpLink == "CC")
					{
						uTab.Tabs["jobinfo"].Visible=false;
                        uTab.Tabs["request"].Visible = false;
					}
				}
			}
		}
		
		/// <summary>
		/// Setting txtTerm.Text also fires txtTerm_TextChanged. The due date is the transaction
		/// date plus the term read as days, so a term of "30" gives trxDate plus 30 days.
		/// </summary>
		private void txtVen_TextChanged(object sender, System.EventArgs e)
		{
			lblVen.Text = MasterGetDescr.Vendor(Profile.pBranch, txtVen.Text);

			txtTerm.Text = MasterGetOthers.VenCreditTerm(Profile.pBranch, txtVen.Text);
            DueDate.Value = trxDate.Value.AddDays(ConvertUtil.ConvertStrToDouble(txtTerm.Text));
		}

		private void txtTerm_TextChanged(object sender, System.EventArgs e)
		{
			lblTerm.Text = MasterGetDescr.CreditTerm( txtTerm.Text);
		}

		/// <summary>
		/// A currency not found in XRate gets the rate "1.00".
		/// </summary>
		private void txtCurrency_TextChanged(object sender, System.EventArgs e)
		{
			DataRow[] myrows=MasterAdapter.ds.Tables[MasterTBName.XRate].Select("Currency='" + txtCurrency.Text +"'");
			if (myrows.Length > 0)
				NumRate.Text = myrows[0]["ExpRate"].ToString();
			else 
				NumRate.Text = "1.00";
		}

		/// <summary>
		/// txtSource is set before txtDoc because the source handler may overwrite txtDoc with a
		/// new number. The form then leaves add mode, fills the controls from ds and, when a
		/// DMAPBoth row exists, locks editing if ap_posted is set.
		/// </summary>
		private void butFind_Click(object sender, System.EventArgs e)
		{
			frmULookupDoc myfrm = new frmULookupDoc("AP");
			myfrm.ShowDialog();
			if (myfrm.bSelected)
			{
				txtSource.Text = myfrm.sSelected[0];
				txtDoc.Text = myfrm.sSelected[1];

				bAdd = false;
				AddMode(false);
				LoadRec();
                DocBeenUsed();

                if(ds.Tables["DMAPBoth"].Rows.Count > 0)
				    DisablePosted(ConvertUtil.ConvertObjToBool(ds.Tables["DMAPBoth"].Rows[0]["ap_posted"]));
			}
		}
		
		/// <summary>
		/// Copies the first APHdr row into the controls. Order matters: setting txtVen recomputes
		/// the term and due date from the vendor master, and setting txtCurrency sets the rate from
		/// XRate. The later assignments then restore the saved term, rate and due date.
		/// </summary>
		private void LoadRec()
		{
			try
			{
				DataRow myrow = null;

				if (ds.Tables["APHdr"].Rows.Count > 0)
				{
					myrow = ds.Tables["APHdr"].Rows[0];
					txtVen.Text = myrow["vendor"].ToString();
					txtCurrency.Text = myrow["curr"].ToString();
					NumRate.Text = myrow["rate"].ToString();
					txtTerm.Text = myrow["term_code"].ToString();
					txtNarra.Text = myrow["remark"].ToString();
			
					trxDate.Value = Convert.ToDateTime(myrow["trx_date"].ToString());
					DocDate.Value =  Convert.ToDateTime(myrow["doc_date"].ToString());
                    txtIrnNo.Text = myrow["irn_no"].ToString();
					// With an empty due_date the value computed from the vendor term is kept.
					if (myrow["due_date"].ToString()!="")
					{
						DueDate.Value =  Convert.ToDateTime(myrow["due_date"].ToString());
					}

					double gTotal = 0;
					// The total is built from APItm with the saved rate and the header's doc type,
					// before any credit sign change below.
					if (FinUtil.calculateAmount(ds.Tables["APItm"], ref gTotal, ConvertUtil.ConvertStrToDouble(NumRate.Text), myrow["doc_type"].ToString()))
					{
						lblTotal.Text = gTotal.ToString(FinancialSetting.AmountFormat);
					}

					// Posting method "1" shows the batch in txtBatchNo. Otherwise lblMode shows
					// the batch alone, or the mode, batch, month name and year when the GL posting
					// method is not "1".
					if (DefaultAP.APPostingMethod == "1")
					{
						txtBatchNo.Text = myrow["batch_no"].ToString();
					}
					else
					{
						//mode label append batch_no / period / year
						string sBatchNo;
						int iPeriod,iYear;
						sBatchNo=myrow["batch_no"].ToString();
						iPeriod=ConvertUtil.ConvertObjToInt(myrow["period"]);
						iYear=ConvertUtil.ConvertObjToInt(myrow["year"]);
						if (GLSetting.GLPostingMethod == "1")
							lblMode.Text = sBatchNo;
						else
							lblMode.Text = StdLblMode.Mode + " - " + sBatchNo  + " / " + DateTimeUtil.GetMonth(iPeriod.ToString()) + "  " + iYear.ToString();
					}
				}

				//reverse/credit doc amt x -1
				if (SqlUtil.GetDocType(txtSource.Text).Equals("C"))
				{
					// Flips the sign of every APItm amount for credit documents, so a stored 250
					// shows as -250 and a stored -250 shows as 250.
					for (int i=0; i < ds.Tables["APItm"].Rows.Count; i++)
						ds.Tables["APItm"].Rows[i]["amount"] = -ConvertUtil.ConvertObjToDouble(ds.Tables["APItm"].Rows[i]["amount"]);
				}

                DocBeenUsed();
			}
			catch (Exception err)
			{
				StdMsgBox.GeneralErr(err.Source + "\n" + err.Message,"LoadRec");
			}
		}

        /// <summary>
        /// A posted document cannot be saved or deleted. Passing false enables both buttons again
        /// but leaves lblMode as it is.
        /// </summary>
        private void DisablePosted(bool bPosted)
		{
			butSave.Enabled = ! bPosted;
			butDelete.Enabled = ! bPosted;
			if (bPosted)
                lblMode.Text = StdLblMode.Posted;
		}

        /// <summary>
        /// Returns at once when DMAPBoth is empty. Otherwise the document counts as used when the
        /// first row's paid_amt is not zero.
        /// </summary>
        private void DocBeenUsed()
		{
			if (ds.Tables["DMAPBoth"].Rows.Count == 0)	return;

			bool bUsed = ConvertUtil.ConvertObjToDouble(ds.Tables["DMAPBoth"].Rows[0]["paid_amt"]) == 0 ? false : true;
		}
	
	}
}
