/*
 * Opens the accounts payable entry form and its data in a fixed order. SetUI styles the controls.
 * LoadTable then fills the shared master dataset. OpenTrxTb fills the form's own transaction
 * tables, and SetMainGrid binds the item grid to them. The flag bAdd drives the whole path: in add
 * mode each transaction query is a "top 0" select, which gives empty tables that keep the schema.
 * In edit mode the queries filter on branch, txtSource and txtDoc, so those two boxes must be
 * filled before the tables are reopened. AddMode, LoadDefaultValue and SetIrnNoText reset the
 * header fields for a new entry and read settings from the master tables.
 */
#region nDeveloper.Utility.DLLCode
using System;
using System.Data;
using System.Windows.Forms;


using ra.ce.common;
using ra.ce.fin.finLib;
using ra.ce.fin.finMasterLib;
using ra.ce.fin.apLib;
using System.Collections.Generic;
using System.ComponentModel;

using ra.ce.fin.cbLib;
using ceSqlMethod = ra.ce.common.ceSqlMethod;
#endregion

namespace ra.ce.fin.ap
{
	public partial class frmAPEntries : System.Windows.Forms.Form
	{

        /// <summary>
        /// The base handle is created first. When the user's Access right is zero, the form is then
        /// closed and the denial message is shown.
        /// </summary>
        protected override void CreateHandle()
        {
            base.CreateHandle();
            if (rights.Access == 0)
            {
                this.Close();
                StdMsgBox.GeneralInfo("Access Denied..."); 
            }
        }

        #region nDeveloper.Utility.FormMainCode

        #region Start From Here
        /// <summary>
        /// The order matters. Master tables must load before the transaction tables, and
        /// SetMainGrid needs both the APItm table and the ChartDetail table. A failure in either
        /// loader closes the form. LoadRec runs only for an existing record.
        /// </summary>
        private void frmEntries_Load(object sender, System.EventArgs e)
        {
            SetUI();
            if (!LoadTable()) { this.Close(); return; }
            if (!OpenTrxTb()) { this.Close(); return; }
            // AddMode calls OpenTrxTb again, so the transaction tables are opened twice during
            // load.
            AddMode(bAdd);
            this.SetMainGrid();
            if (!bAdd)
            {
                LoadRec();
            }
        }
    
        #endregion 

         #region Button ENdge / Exit , without Find, Save, Print
	
		//Exit 
		private void butExit_Click(object sender, System.EventArgs e)
		{ 
			 
				this.Close(); 
		} 

		//Create New
		private void butNew_Click(object sender, System.EventArgs e)
		{
			// A New right of zero blocks the action. Otherwise the form switches to add mode,
			// which clears the fields and empties the tables, and then the master tables are
			// reloaded.
			if (rights.New == 0)
			{
				StdMsgBox.GeneralInfo("Access Denied...");
				return;
			}
			this.AddMode(true);
			this.LoadTable();
		}

        #endregion 

		#region ShowHouse - SetUI()

		/// <summary>
		/// The number passed with each button picks an icon by its index in the shared 32 or 16
		/// pixel image list.
		/// </summary>
		private void SetUI()
		{
            StandardUI.SetLblUsrPro(ref lblTitle);
            StandardUI.SetLblUsrPro(ref lblUser);
            StandardUI.SetLblModePro(ref lblMode);
            StandardUI.SetLblTotal(ref lblTotal);
            StandardUI.SetLblTotalText(ref lblBGInvTotal);

			StandardUI.SetFrmPro(this);
			StandardUI.SetBtnPro(ref butNew, ref frmImage.ImgLst32, 0);
			StandardUI.SetBtnPro(ref butFind, ref frmImage.ImgLst32, 12);
			StandardUI.SetBtnPro(ref butSave, ref frmImage.ImgLst32, 1);
			StandardUI.SetBtnPro(ref butDelete, ref frmImage.ImgLst32, 2);
			StandardUI.SetBtnPro(ref butPrint, ref frmImage.ImgLst32, 5);
			StandardUI.SetBtnPro(ref butExit, ref frmImage.ImgLst32, 4);
			StandardUI.SetBtnPro(ref ButLookVen, ref frmImage.ImgLst16, 0);
			StandardUI.SetBtnPro(ref butLookCurrency, ref frmImage.ImgLst16, 0);
			StandardUI.SetBtnPro(ref butLookSrc, ref frmImage.ImgLst16, 0);
			StandardUI.SetBtnPro(ref butLookCrd, ref frmImage.ImgLst16, 0);
			StandardUI.SetBtnPro(ref butNew2, ref frmImage.ImgLst32, 0);
			StandardUI.SetBtnPro(ref butDelete2, ref frmImage.ImgLst32, 2);
            StandardUI.SetBtnPro(ref btnNewReqPayment, ref frmImage.ImgLst16, 4);
            StandardUI.SetBtnPro(ref btnDelReqPayment, ref frmImage.ImgLst16, 5);
			
			Control[] ctrlGB = {gbDate, gbCurrency, gbBatch, groupBox1, groupBox2 ,groupBox3} ;
			StandardUI.SetGBPro( ref ctrlGB) ;

			StandardUI.SetUGrid(ref ug);
			StandardUI.SetUGrid(ref ugOrgDoc);

			StandardUI.SetUDropDown(ref uDDChart);
			StandardUI.SetUDropDown(ref uDropDownCurr);

			StandardUI.SetDtpPro(ref trxDate);
			StandardUI.SetDtpPro(ref DocDate);
			StandardUI.SetDtpPro(ref DueDate);

			Label[] ctrlLbl = {lblVen, lblTerm, lblSource, lblBatch};
			StandardUI.SetLblPro( ref ctrlLbl);

			// These five fields are tinted with the mandatory colour: source, document number,
			// vendor, currency and rate.
			Control[] ctrlMP = {txtSource, txtDoc, txtVen, txtCurrency, NumRate};
			StandardUI.SetMandatoryField(ref ctrlMP, StandardUI.clrMand);

            // The payment tab is hidden when only one currency is in use. The job tab shows only
            // for job-related setups with OpLink "CC", the same test OpenTrxTb uses to load the
            // job tables.
            uTab.Tabs["payment"].Visible = !FinancialSetting.bSingleCurr;
            uTab.Tabs["jobinfo"].Visible = SystemSetting.bJobRelated && SystemSetting.sOpLink == "CC";

			// When IRN numbers are assigned automatically, the box is read-only and SetIrnNoText
			// fills it.
			txtIrnNo.ReadOnly = DefaultAP.AutoIRN;

			// Posting method "1" turns on the batch controls. LoadTable opens APBatch and
			// butLookup_Click acts only under this same value.
			if(DefaultAP.APPostingMethod == "1")
			{
				label13.Visible = true;
				txtBatchNo.Visible = true;
				butLookup.Visible = true;
				lblBatch.Visible = true;
				StandardUI.SetBtnPro(ref butLookup, ref frmImage.ImgLst16, 0);	
			}
		}
		#endregion


		#region Global GridSet

        private void SetMainGrid()
        {
            // For Expense Account
            ug.DataSource = ds.Tables["APItm"];

            uDDChart.DisplayLayout.Bands[0].Columns["code"].Width = 120;
            uDDChart.DisplayLayout.Bands[0].Columns["code"].Header.Caption = "Code";
            uDDChart.ValueMember = "code";
            uDDChart.DisplayMember = "code";

            // The Gl_Code cells pick codes from the chart dropdown and are masked by GLCodeFormat.
            // Raw data mode keeps the stored value free of mask literals and prompt characters,
            // while display and clipboard include both.
            ug.DisplayLayout.Bands[0].Columns["Gl_Code"].ValueList = uDDChart;
            ug.DisplayLayout.Bands[0].Columns["Gl_Code"].MaskInput = FinancialSetting.GLCodeFormat;
            ug.DisplayLayout.Bands[0].Columns["Gl_Code"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            ug.DisplayLayout.Bands[0].Columns["Gl_Code"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            ug.DisplayLayout.Bands[0].Columns["Gl_Code"].MaskClipMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
            ug.DisplayLayout.Bands[0].Columns["Gl_Code"].MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;

            // For Currency
            uDropDownCurr.DataSource = MasterAdapter.ds.Tables[MasterTBName.Currency];
            uDropDownCurr.DisplayLayout.Bands[0].Columns["code"].Width = 120;
            uDropDownCurr.DisplayLayout.Bands[0].Columns["code"].Header.Caption = "Currency";
            uDropDownCurr.ValueMember = "code";
            uDropDownCurr.DisplayMember = "code";
            // The currency column offers the codes from the master Currency table.
            ug.DisplayLayout.Bands[0].Columns["currency"].ValueList = uDropDownCurr;
        }
		
		#endregion

        #region Main Code : Important

        /// <summary>
        /// bAdd is set before OpenTrxTb because OpenTrxTb picks empty or filtered queries from it.
        /// The return value of OpenTrxTb is not checked here.
        /// </summary>
        private void AddMode(bool add)
        {
            bAdd = add;
            OpenTrxTb();

            if (add)
            {
                lblMode.Text = StdLblMode.New;
                // A true checkDO keeps the current header values for this one call. The flag is
                // then cleared, so the next new entry blanks the fields again.
                if (checkDO == false)
                {
                    txtSource.Text = "";
                    lblSource.Text = "";
                    txtDoc.Text = "";
                    txtVen.Text = "";
                    lblVen.Text = "";
                    txtTerm.Text = "";
                    lblTerm.Text = "";
                    txtNarra.Text = "";
                    lblTotal.Text = "0.00";
                    txtIrnNo.Text = "";
                    txtCurrency.Text = "";
                    NumRate.Text = "";
                }
                checkDO = false;
                butSave.Enabled = true;
                // LoadDefaultValue runs even when checkDO kept the fields. It still overwrites the
                // dates, source, currency, rate and total.
                LoadDefaultValue();
            }

            else
            {
                lblMode.Text = StdLblMode.Edit;
                if (checkDO == true)
                    uTab.Tabs[1].Visible = false;

            }

            // Delete is enabled only for an existing record. Source and document number are locked
            // in edit mode because they are the keys OpenTrxTb uses to find the record.
            butDelete.Enabled = add ? false : true;
            txtSource.ReadOnly = add ? false : true;
            txtDoc.ReadOnly = add ? false : true;
            butLookSrc.Enabled = add;
        }

        /// <summary>
        /// Reads three default-setting rows in turn: APIRNAUTO, APIRNPRE and APUSEIRN. If any row
        /// is missing, an error is shown and the method stops, leaving later settings unread. The
        /// same DataRow variable is reused for each lookup.
        /// </summary>
        private void SetIrnNoText()
        {
            DataRow dr = null;
            string sAPIRNSource = "";
            string sStringIRN = "";

            try
            {
                if (!DataUtil.FindRec(ref dr, MasterAdapter.ds.Tables[MasterTBName.DefValueSetting], "type = 'APIRNAUTO'"))
                {
                    StdMsgBox.GeneralInformation(DataUtil.errMsg, "FindRec");
                    return;
                }
                // The flag is stored in a field, so other code on the form can read it after this
                // method runs.
                apIrnAuto = ConvertUtil.ConvertStrToBool(dr["Def_Value"].ToString());

                if (!DataUtil.FindRec(ref dr, MasterAdapter.ds.Tables[MasterTBName.DefValueSetting], "type = 'APIRNPRE'"))
                {
                    StdMsgBox.GeneralInformation(DataUtil.errMsg, "FindRec");
                    return;
                }
                sAPIRNSource = dr["Def_Value"].ToString();

                if (!DataUtil.FindRec(ref dr, MasterAdapter.ds.Tables[MasterTBName.DefValueSetting], "type = 'APUSEIRN'"))
                {
                    StdMsgBox.GeneralInformation(DataUtil.errMsg, "FindRec");
                    return;
                }
                apUseIrn = ConvertUtil.ConvertStrToBool(dr["Def_Value"].ToString());

                // Example: when APUSEIRN is false, the IRN box and its label are hidden and the
                // method ends, whatever APIRNAUTO holds.
                if (apUseIrn.Equals(false))
                {
                    txtIrnNo.Visible = false;
                    label8.Visible = false;
                    return;
                }

                if (apIrnAuto.Equals(true))
                {
                    string sIRNNo = "";
                    // APIRNPRE names the source whose numbering supplies the new IRN. If no number
                    // is returned, the box keeps its earlier text.
                    if (SqlUtil.GetNewDocNo(ref sIRNNo, sAPIRNSource))
                        txtIrnNo.Text = sIRNNo;
                }
                else
                    return;
            }
            catch (Exception)
            {
                // Any exception ends the method silently, with whatever visibility and text it had
                // reached.
                return;
            }

        }


		private void LoadDefaultValue()
		{
			DataRow dr;

			//Default Date 
			trxDate.Value = System.DateTime.Today;
			DocDate.Value = System.DateTime.Today;
			DueDate.Value = System.DateTime.Today;

			//Default Textbox
			lblTotal.Text = "0.00";
			txtSource.Text = DefaultAP.EntrySource;
            SetIrnNoText();
            // In single-currency mode the currency controls are hidden. The default currency and a
            // rate of 1.00 are still written so those fields hold values.
            bool bSingleCurr = FinancialSetting.bSingleCurr;

            txtCurrency.Visible = !bSingleCurr;
            NumRate.Visible = !bSingleCurr;
            label14.Visible = !bSingleCurr;
            butLookCurrency.Visible = !bSingleCurr;
			txtCurrency.Text = FinancialSetting.sDefaultCurr;
			NumRate.Text = "1.00";
			
		}
		#endregion

        /// <summary>
        /// Opens each master table in turn and stops at the first failure, after showing its error.
        /// The Source table is removed before it is reopened. ChartDetail is opened for "AP" and
        /// feeds the GL dropdown. DefValueSetting must load here because SetIrnNoText reads from
        /// it.
        /// </summary>
        private bool LoadTable()
        {
            if (MasterAdapter.ds.Tables.Contains("Source"))
            {
                MasterAdapter.ds.Tables.Remove("Source");
            }
            if (!MasterOpenTb.Source(Profile.pBranch))
            {
                StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Source");
                return false;
            }

            if (!MasterOpenTb.ChartDetail(Profile.pBranch,"AP"))
            {
                StdMsgBox.OpenTableErr(MasterOpenTb.errMsg);
                return false;
            }
            uDDChart.DataSource = MasterAdapter.ds.Tables[MasterTBName.ChartDetail];

            if (!MasterOpenTb.Vendor(Profile.pBranch))
            {
                StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Vendor");
                return false;

            }

            if (!MasterOpenTb.Chart(Profile.pBranch))
            {
                StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Chart");
                return false;
            }

            if (!MasterOpenTb.XRate())
            {
                StdMsgBox.OpenTableErr(ceSqlMethod.sqlMaster.GetErrorMsg, "MasterOpenTb.XRate");
                return false;
            }

            if (!MasterOpenTb.Currency())
            {
                StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Currency");
                return false;
            }

            if (!MasterOpenTb.FinTable())
            {
                StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Fin_Table");
                return false;
            }

            if (!MasterOpenTb.Product(Profile.pBranch))
            {
                StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Product");
                return false;
            }

            if (!MasterOpenTb.DefValueSetting(Profile.pBranch))
            {
                StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.ParaSetting");
                return false;
            }

            if (DefaultAP.APPostingMethod == "1")
            {
                // Only unposted batches of the current branch are loaded, ordered by batch number,
                // into the form's dataset for the batch lookup.
                string sql = "Select * from APBatch where BranchID ='" + QuoteSql(Profile.pBranch) + "' and postedyn = 'N' order by batchno";
                if (!ceSqlMethod.sqlFinance.OpenTable("APBatch", sql, ref ds, ref MasterAdapter.adGeneral))
                {
                    StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "APBatch");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Every query is built from branch, source and document number, or is an empty "top 0"
        /// select in add mode. Any failed open shows its error and returns false, skipping the
        /// tables after it.
        /// </summary>
        private bool OpenTrxTb()
        {
            string sql;
            bool bAPPosted = false;
			if(bAdd)
				sql = "Select top 0 * from DMAPBoth";
			else
				sql = "Select * From DMAPBoth where branch='"+QuoteSql(Profile.pBranch)+"'  and source = '"+QuoteSql(txtSource.Text) 
					+ "' and doc_no = '"+QuoteSql(txtDoc.Text)+"'";
	
            APAdapter.SetDMAPBothAdapter();
            if (!ceSqlMethod.sqlFinance.OpenTable("DMAPBoth", sql, ref ds, ref APAdapter.adDMAPBoth))
            {
                StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "DMAPBoth");
                return false;
            }

            // With no DMAPBoth row, bAPPosted stays false and the live APHdr and APItm tables are
            // read.
            if (ds.Tables["DMAPBoth"].Rows.Count > 0)
                bAPPosted = ConvertUtil.ConvertObjToBool(ds.Tables["DMAPBoth"].Rows[0]["ap_posted"]);
		
		if(bAdd)
			sql ="Select top 0 * From APHdr";
		else
		{
            // For a posted document the header is read from HAPHdr, but it is stored under the
            // name "APHdr". The rest of the form then works the same for posted and unposted
            // records.
            if (bAPPosted == true)
            {
                sql = "Select * from HAPHdr where branch = '" + QuoteSql(Profile.pBranch) + "' " +
                      "AND source = '" + QuoteSql(txtSource.Text) + "' and doc_no = '" + QuoteSql(txtDoc.Text) + "'";
            }
            else
            {
                sql = "Select * from APHdr where branch = '" + QuoteSql(Profile.pBranch) + "' " +
                      "AND source = '" + QuoteSql(txtSource.Text) + "' and doc_no = '" + QuoteSql(txtDoc.Text) + "'";
            }
		}
            APAdapter.SetAPHdrAdapter();
		if (!ceSqlMethod.sqlFinance.OpenTable("APHdr", sql, ref ds, ref APAdapter.adAPHdr))
        {
            StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "APHdr");
			return false;
		}
        
		// APHdrC is opened empty in both modes, which gives only its schema.
		sql = "Select top 0 * From APHdrC";
		APAdapter.SetAPHdrCAdapter();
		if (!ceSqlMethod.sqlFinance.OpenTable("APHdrC", sql, ref ds, ref APAdapter.adAPHdrC))
        {
            StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "APHdrC");
			return false;
		}

		if(bAdd)
			sql ="Select top 0 * from APItm";
		else
		{

            // Posted items come from HAPItm and unposted ones from APItm, both ordered by line
            // number and stored as "APItm".
            if (bAPPosted == true)
            {
                sql = "Select * from HAPItm where branch = '" + QuoteSql(Profile.pBranch) + "' " +
                    "AND source = '" + QuoteSql(txtSource.Text) + "' and doc_no = '" + QuoteSql(txtDoc.Text) + "' " +
                    "order by line_no ASC";
            }
            else
            {
                sql = "Select * from APItm where branch = '" + QuoteSql(Profile.pBranch) + "' " +
                "AND source = '" + QuoteSql(txtSource.Text) + "' and doc_no = '" + QuoteSql(txtDoc.Text) + "' " +
                "order by line_no ASC";
            }
		}
		APAdapter.SetAPItmAdapter();  
        if (!ceSqlMethod.sqlFinance.OpenTable("APItm", sql, ref ds, ref APAdapter.adAPItm))
        {
			StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "APItm");
			return false;
		}
        // The grid is rebound because the APItm table has just been replaced.
        ug.DataSource = ds.Tables["APItm"];
        
		sql = "Select top 0 * from APItmC";
        APAdapter.SetAPItmCAdapter();
		if (!ceSqlMethod.sqlFinance.OpenTable("APItmC", sql, ref ds, ref APAdapter.adAPItmC))
        {
            StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "APItmC");
			return false;
		}

		// For an invoice source (doc type "I"), the notes matched against this invoice are loaded.
		// For any other source, the rows where this document is the note are loaded, limited to
		// types D and C.
		if(bAdd)  // Its is for original doc
			sql = "Select top 0 * from DMAPNote";
		else
		{
            if (SqlUtil.GetDocType(txtSource.Text).Equals("I"))
            {
                sql = "Select * from DMAPNote where branch = '" + QuoteSql(Profile.pBranch) + "' "
                        + "AND inv_source = '" + QuoteSql(txtSource.Text) + "' and inv_doc = '" + QuoteSql(txtDoc.Text) + "'";
            }
            else
            {
                sql = "Select * from DMAPNote where branch = '" + QuoteSql(Profile.pBranch) + "' "
                    + "AND note_source = '" + QuoteSql(txtSource.Text) + "' and note_doc = '" + QuoteSql(txtDoc.Text) +
                        "' and (doc_type='D' or doc_type='C')";
            }
		}
        APAdapter.SetDMAPNoteAdapter();
		if(!ceSqlMethod.sqlFinance.OpenTable("DMAPNote", sql, ref ds, ref APAdapter.adDMAPNote))
		{
            StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "DMAPNote");
			return false;
		}
        ugOrgDoc.DataSource = ds.Tables["DMAPNote"];
        // DMAPNoteClone keeps a separate copy of the notes as loaded, with both structure and
        // rows.
        DMAPNoteClone = ds.Tables["DMAPNote"].Copy();
        if(!LoadPOHdrTable())
			return false;
		if(!LoadDOHdrTable())
			return false;
		if(!LoadDOItmTable())
			return false;
			
			
		// Job tables load only when jobs are enabled and OpLink is "CC". OpLink "N" or any other
		// value skips this whole block.
		if(SystemSetting.bJobRelated && SystemSetting.sOpLink != "N")
		{
			if(SystemSetting.sOpLink == "CC")
			{
				if(bAdd)
					sql = "Select  branch, source, doc_no, job_no, sub_job from DMAPJob";
				else
					sql = "Select branch, source, doc_no, job_no, sub_job from DMAPJob where branch = '"
						+ QuoteSql(Profile.pBranch) + "' AND source = '" 
						+ QuoteSql(txtSource.Text) + "' AND doc_no = '" + QuoteSql(txtDoc.Text) + "'"; 
                APAdapter.SetDMAPJobAdapter();
                if (!ceSqlMethod.sqlFinance.OpenTable("DMAPJob", sql, ref ds, ref APAdapter.adAdAPJob))
                {
                    StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "DMAPJob");
					return false;
				}
				LoadUgJobInfo();
				
				sql = "Select * from DMAPJobC";
                APAdapter.SetDMAPJobCAdapter();
                if (!ceSqlMethod.sqlFinance.OpenTable("DMAPJobC", sql, ref ds, ref APAdapter.adAdAPJobC))
                {
                    StdMsgBox.GeneralInfo(ceSqlMethod.sqlFinance.GetErrorMsg);
					return false;
				}

                // Loads the cash-book history items that settled this document, matched on invoice
                // source, document number and branch. A new document has none.
                if (bAdd)
                    sql = "Select top 0 branch,inv_source,inv_doc,source,doc_no,cb_type,batch_no,trx_type,inv_curr,inv_rate,amount,gainloss from HCBItm";
                else
                sql = "Select  branch,inv_source,inv_doc,source,doc_no,cb_type,batch_no,trx_type,inv_curr,inv_rate,amount,gainloss from HCBItm where inv_source = '"                    
                + QuoteSql(this.txtSource.Text)+"' and inv_doc = '"+QuoteSql(this.txtDoc.Text)+"' and branch='"+QuoteSql(Profile.pBranch)+"'";
                CBAdapter.SetHCBItmAdapter();
				if(!ceSqlMethod.sqlFinance.OpenTable("HCBItm", sql, ref ds, ref CBAdapter.adHCBItm))
				{
                    StdMsgBox.GeneralInfo(ceSqlMethod.sqlFinance.GetErrorMsg);
					return false;
				}
				
				// LoadUgRequestInfo runs after HCBItm is open.
				LoadUgRequestInfo();
			}
		}
			
		return true;
	}

		#region DO Combo

		/// <summary>
		/// Loads the branch's purchase order headers that have no invoice linked yet, meaning both
		/// inv_source and inv_docno are null or empty.
		/// </summary>
		private bool LoadPOHdrTable()
		{
            sql = "Select * From POHdr Where Branch='" + QuoteSql(Profile.pBranch)
                + "' and (inv_source is null or inv_source = '') and (inv_docno is null or inv_docno = '')";
            APAdapter.SetPOHdrAdapter();
			if(!ceSqlMethod.sqlFinance.OpenTable("POHdr", sql, ref ds, ref APAdapter.adPOHdr))
			{
                StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "POHdr");
				return false;}
			return true;
		}


		#endregion
		#region Form Event

        /// <summary>
        /// Acts only under posting method "1". The lookup returns batchno and description in that
        /// order. HardCodeBatchNo keeps the trimmed batch number.
        /// </summary>
        private void butLookup_Click(object sender, System.EventArgs e)
        {
            if (DefaultAP.APPostingMethod == "1")
            {
                frmLookup frmLkup = new frmLookup();
                frmLkup.FillList("Lookup Table - Batch", ds.Tables["APBatch"], "", "batchno,description", "Batch No,Description", "100,200", ",");
                frmLkup.ShowDialog();
                if (frmLkup.bSelect)
                {
                    txtBatchNo.Text = frmLkup.sSelected[0];
                    lblBatch.Text = frmLkup.sSelected[1];
                    txtBatchNo.Focus();
                    txtBatchNo.SelectAll();
                    this.HardCodeBatchNo = this.txtBatchNo.Text.ToString().Trim();
                }
            }
        }
		/// <summary>
		/// Only AP sources of the current branch are offered. The text changes only when the lookup
		/// reports a selection.
		/// </summary>
		private void butLookSrc_Click(object sender, System.EventArgs e)
		{
            if (MasterLookupTb.Source(Profile.pBranch, "AP"))
                txtSource.Text = MasterLookupTb.sReturn;
		}

		private void butLookCurrency_Click(object sender, System.EventArgs e)
		{
			if(MasterLookupTb.Currency())
				txtCurrency.Text = MasterLookupTb.sReturn;
		}

		private void ButLookVen_Click(object sender, System.EventArgs e)
		{
			if(MasterLookupTb.Vendor())
				txtVen.Text = MasterLookupTb.sReturn;
		}

		private void butLookCrd_Click(object sender, System.EventArgs e)
		{
			if(MasterLookupTb.CreditTerm())
				txtTerm.Text = MasterLookupTb.sReturn;
		}

        private void butNewBatch_Click(object sender, System.EventArgs e)
        {
        }

    private void butNewOrgDoc_Click(object sender, EventArgs e)
    {
        dAmt = Convert.ToDouble(lblTotal.Text);
        string sSourceLabel = SqlUtil.GetDocType(txtSource.Text);
        frmOrgDoc frmOrgDoc = new frmOrgDoc();
        frmOrgDoc.sVendor1 = txtVen.Text;
        frmOrgDoc.sSourceChk = SqlUtil.GetDocType(txtSource.Text);

        frmOrgDoc.ShowDialog();

        if (frmOrgDoc.bSelected)
        {
            string sfilter;
            DataRow[] drs;
            sfilter = " inv_source = '" + frmOrgDoc.sSource + "' and inv_doc = '" + frmOrgDoc.sDoc + "'";
            drs = ds.Tables["DMAPNote"].Select(sfilter);
            if (drs.Length > 0)
            {
                StdMsgBox.GeneralErr("The selected Invoice is already existed in the list", "Existing Data");
            }
            else
            {
                DataRow dr = ds.Tables["DMAPNote"].NewRow();

                dr["branch"] = Profile.pBranch;
                dr["inv_source"] = frmOrgDoc.sSource;
                dr["inv_doc"] = frmOrgDoc.sDoc;
                dr["vendor"] = txtVen.Text;
                dr["note_source"] = txtSource.Text;
                dr["note_doc"] = txtDoc.Text;
                // The note date is stored as text in dd/MMM/yyyy form.
                dr["note_doc_date"] = DocDate.Value.ToString("dd/MMM/yyyy");
                string docCurr ="";
                double docExRate = 0;
                // The rate comes from the invoice document. If it cannot be found, the rate falls
                // back to 1.
                if (GetInvDocDateRate(frmOrgDoc.sSource, frmOrgDoc.sDoc, ref docCurr, ref docExRate))
                {
                    dr["rate"] = docExRate; 
                }
                else
                {
                    dr["rate"] = 1;
                }
               
                dr["doc_type"] = sSourceLabel;
                // Credit notes store a negative amount. Example: a note amount of 150 from source
                // type "C" is saved as -150, and any other type stores 150.
                if (SqlUtil.GetDocType(txtSource.Text).Equals("C"))
                dr["amount"] = 0-frmOrgDoc.dNoteAmt;
                else
                dr["amount"] = frmOrgDoc.dNoteAmt;
                bool bIsOpen = false;

                if (!IsInvFullyPaid(Profile.pBranch, frmOrgDoc.sSource,
                frmOrgDoc.sDoc, txtVen.Text, ref bIsOpen))
                    return;

                // is_open holds the open or paid state that IsInvFullyPaid reported for the
                // invoice. match_by records the current user.
                dr["is_open"] = bIsOpen;
                dr["match_by"] = Profile.pUser;
                ds.Tables["DMAPNote"].Rows.Add(dr);
            }
        }
    }

		#endregion

        #endregion

	}
} // End of namespace AP
