/*
 * Sets up an accounts-payable entry form. On load it styles the controls and opens the shared
 * master tables under MasterAdapter.ds. It then opens this entry's transaction tables into ds and
 * binds them: empty tables for a new entry, or tables filtered by branch, source and document
 * number for an existing one. AddMode switches between new and edit state and reopens the
 * transaction tables, so bAdd, txtSource and txtDoc must hold the wanted values before it runs.
 * Any table that fails to open shows an error and stops the chain, and the lookup buttons copy a
 * picked value into a text box.
 */
#region
using System;
using System.Data;
using System.Windows.Forms;
using ce = ra.ce;
using crd = Actuate_ReportLib;
using Microsoft.Win32;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinMaskedEdit;
using System.Windows.Forms.VisualStyles;

#endregion

namespace ra.ce.fin.ap
{
    public partial class frmAPEntries_NewCC : System.Windows.Forms.Form
    {
        /// <summary>
        /// The rights check runs after the base handle exists, so Close can act on a live window.
        /// An Access value of zero closes the form, and the message box is shown after that Close
        /// call.
        /// </summary>
        protected override void CreateHandle()
        {
            base.CreateHandle();
            //For security
            if (this.rights.Access == Int16.Parse("0"))
            {
                this.Close();
                common.StdMsgBox.GeneralInfo("Access Denied...");
            }
        }

        /// <summary>
        /// The order matters. LoadTable fills uDDChart and the currency table that SetMainGrid
        /// binds. OpenTrxTb creates the APItm table whose Gl_Code and currency columns SetMainGrid
        /// configures. LoadRec runs only for an existing entry, after its rows are loaded.
        /// </summary>
        private void frmEntries_Load(object sender, System.EventArgs e)
        {
            SetUI();
            // A failed load closes the form and returns, so the remaining steps are skipped.
            if (!LoadTable()) { Close(); return; }

            // AddMode reopens the transaction tables itself through OpenTrxTb, so on load they are
            // opened once here and again inside AddMode with the same bAdd value.
            if (!OpenTrxTb()) { Close(); return; }
            AddMode(bAdd);
            SetMainGrid();
            if (!bAdd) LoadRec();
        }

        private void butExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Refuses a new entry when the New right is zero. Otherwise it clears the form into new
        /// mode and reloads the master tables.
        /// </summary>
        private void butNew_Click(object sender, System.EventArgs e)
        {
            if (this.rights.New == Int16.Parse("0"))
            {
                common.StdMsgBox.GeneralInfo("Access Denied...");
            }
            else
            {
                AddMode(true);
                // The result of this reload is not checked here. A failure shows LoadTable's own
                // message and leaves the form open in new mode.
                LoadTable();
            }
        }

        /// <summary>
        /// Applies the shared look to labels, buttons, group boxes, grids, drop-downs and date
        /// pickers. The numbers passed with each button pick an entry from the named image list. It
        /// then shows or hides parts of the form from the financial and AP settings.
        /// </summary>
        private void SetUI()
        {
            common.StandardUI.SetLblUsrPro(ref lblTitle);
            common.StandardUI.SetLblUsrPro(ref lblUser);
            common.StandardUI.SetLblModePro(ref lblMode);
            common.StandardUI.SetLblTotal(ref lblTotal);
            common.StandardUI.SetLblTotalText(ref lblBGInvTotal);
            common.StandardUI.SetFrmPro(this);
            common.StandardUI.SetBtnPro(ref butNew, ref common.frmImage.ImgLst32, 0);
            common.StandardUI.SetBtnPro(ref butFind, ref common.frmImage.ImgLst32, 12);
            common.StandardUI.SetBtnPro(ref butSave, ref common.frmImage.ImgLst32, 1);
            common.StandardUI.SetBtnPro(ref butDelete, ref common.frmImage.ImgLst32, 2);
            common.StandardUI.SetBtnPro(ref butPrint, ref common.frmImage.ImgLst32, 5);
            common.StandardUI.SetBtnPro(ref butExit, ref common.frmImage.ImgLst32, 4);

            common.StandardUI.SetBtnPro(ref ButLookVen, ref common.frmImage.ImgLst16, 0);
			common.StandardUI.SetBtnPro(ref butLookCurrency, ref common.frmImage.ImgLst16, 0);
			common.StandardUI.SetBtnPro(ref butLookSrc, ref common.frmImage.ImgLst16, 0);
			common.StandardUI.SetBtnPro(ref butLookCrd, ref common.frmImage.ImgLst16, 0);
            common.StandardUI.SetBtnPro(ref butNew2, ref common.frmImage.ImgLst32, 0);
            common.StandardUI.SetBtnPro(ref butDelete2, ref common.frmImage.ImgLst32, 2);
            common.StandardUI.SetBtnPro(ref btnNewReqPayment, ref common.frmImage.ImgLst16,4);
            common.StandardUI.SetBtnPro(ref btnDelReqPayment, ref common.frmImage.ImgLst16, 5);
            // The group boxes are collected into one array so that a single SetGBPro call styles
            // them all.
            Control[] ctlGrpBox = 
			{
				gbDate,	//group box master
				gbCurrency,
				gbBatch,
                groupBox1,
                groupBox2,
                groupBox3
			};
            
            common.StandardUI.SetGBPro(ref ctlGrpBox);
            common.StandardUI.SetUGrid(ref ug);
            common.StandardUI.SetUGrid(ref ugOrgDoc);
            common.StandardUI.SetUDropDown(ref uDDChart);
            common.StandardUI.SetUDropDown(ref uDropDownCurr);
            common.StandardUI.SetDtpPro(ref trxDate);
            common.StandardUI.SetDtpPro(ref DocDate);
            common.StandardUI.SetDtpPro(ref DueDate);

            Label[] ctrLblTitle = { 
									lblVen,
									lblTerm,
									lblSource,
                                    lblBatch};
            common.StandardUI.SetLblPro(ref ctrLblTitle);
            Control[] ctrField = 
			{
                txtSource,
                txtDoc,
                txtVen,
                txtCurrency,
                NumRate
			};

            // These fields are coloured with clrMand, so the user can tell which ones must be
            // filled before saving.
            common.StandardUI.SetMandatoryField(ref ctrField, common.StandardUI.clrMand);


            // The payment tab is hidden when the system runs in single-currency mode. The job info
            // tab shows only when the system is job related and sOpLink is "CC", which matches the
            // condition under which OpenTrxTb loads the job tables.
            uTab.Tabs["payment"].Visible = !global::ra.ce.fin.finLib.FinancialSetting.bSingleCurr;
            uTab.Tabs["jobinfo"].Visible = common.SystemSetting.bJobRelated && common.SystemSetting.sOpLink == "CC";
            // When AutoIRN is set, the IRN number is produced by SetIrnNoText rather than typed,
            // so the box is read-only.
            txtIrnNo.ReadOnly = ra.ce.fin.finLib.DefaultAP.AutoIRN;

            // The batch label, text box and lookup button stay hidden unless APPostingMethod is
            // "1". That is also the only case in which LoadTable opens APBatch for butLookup.
            if (ra.ce.fin.finLib.DefaultAP.APPostingMethod == "1")
            {
                label13.Visible = true;
                txtBatchNo.Visible = true;
                butLookup.Visible = true;
                lblBatch.Visible = true;
                common.StandardUI.SetBtnPro(ref butLookup, ref common.frmImage.ImgLst16, 0);
            }


        }

        /// <summary>
        /// Binds the APItm table to ug and attaches the drop-downs as value lists. Gl_Code cells
        /// then pick from chart codes, and currency cells pick from currency codes. uDDChart gets
        /// its DataSource in LoadTable, so this must run after LoadTable has succeeded.
        /// </summary>
        private void SetMainGrid()
        {
            ug.DataSource = ds.Tables["APItm"];
            uDDChart.DisplayLayout.Bands[0].Columns["code"].Width = 120;
            uDDChart.DisplayLayout.Bands[0].Columns["code"].Header.Caption = "Code";
            uDDChart.ValueMember = "code";
            uDDChart.DisplayMember = "code";
            ug.DisplayLayout.Bands[0].Columns["Gl_Code"].ValueList = uDDChart;

            // GLCodeFormat becomes the input mask. In Raw data mode the stored cell value keeps
            // only the typed characters, without the mask's literals. IncludeBoth keeps literals
            // and prompt characters when copying and displaying.
            ug.DisplayLayout.Bands[0].Columns["Gl_Code"].MaskInput = global::ra.ce.fin.finLib.FinancialSetting.GLCodeFormat;
            ug.DisplayLayout.Bands[0].Columns["Gl_Code"].MaskDataMode = MaskMode.Raw;

            ug.DisplayLayout.Bands[0].Columns["Gl_Code"].MaskDataMode = MaskMode.Raw;
			ug.DisplayLayout.Bands[0].Columns["Gl_Code"].MaskClipMode = MaskMode.IncludeBoth;
			ug.DisplayLayout.Bands[0].Columns["Gl_Code"].MaskDisplayMode = MaskMode.IncludeBoth;

            // The currency list comes from the master Currency table opened in LoadTable, and the
            // code column serves as both the stored value and the shown text.
            uDropDownCurr.DataSource = ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.Currency];
            uDropDownCurr.DisplayLayout.Bands[0].Columns["code"].Width = 120;
            uDropDownCurr.DisplayLayout.Bands[0].Columns["code"].Header.Caption = "Currency";
            uDropDownCurr.ValueMember = "code";
            uDropDownCurr.DisplayMember = "code";
            ug.DisplayLayout.Bands[0].Columns["currency"].ValueList = uDropDownCurr;
        }

        /// <summary>
        /// bAdd is set before OpenTrxTb because every query there branches on it. New mode opens
        /// empty tables; edit mode reloads the entry named by txtSource and txtDoc.
        /// </summary>
        private void AddMode(bool add)
        {
            bAdd = add;
            OpenTrxTb();
            if (add)
            {
                lblMode.Text = common.StdLblMode.New;
                // While checkDO is true, one pass keeps the typed fields instead of clearing them.
                // The flag is reset right after, so the next new entry clears normally.
                if (!checkDO)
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
                // The defaults are applied after clearing, so dates, source, currency, rate and
                // IRN number end up filled even though the lines above blanked them.
                LoadDefaultValue();
            }
            else
            {
                lblMode.Text = common.StdLblMode.Edit;
                // In edit mode a set checkDO hides the tab at index 1.
                if (checkDO) uTab.Tabs[1].Visible = false;
            }

            // Source and document number identify the loaded record in every OpenTrxTb query, so
            // they are locked in edit mode. Delete is only possible for an existing entry.
            butDelete.Enabled = !add;
            txtSource.ReadOnly = !add;
            txtDoc.ReadOnly = !add;
            butLookSrc.Enabled = add;
        }

        /// <summary>
        /// Reads three DefValueSetting rows in order: the auto flag, the prefix, then the usage
        /// flag. A missing row shows the FindRec error and returns, so the flags not yet read keep
        /// their earlier values. If IRN is not used, the box and its label are hidden. If it is
        /// used and auto, a new number is requested with the prefix as the document source. Any
        /// exception ends the method with no message.
        /// </summary>
        private void SetIrnNoText()
        {
            DataRow dr = null;
            string sDocSource = "";
            try
            {
                //First check automatic generate
                if (!common.DataUtil.FindRec(ref dr, ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.DefValueSetting], "type = 'APIRNAUTO'"))
                {
                    common.StdMsgBox.GeneralInformation(common.DataUtil.errMsg, "FindRec");
                    return;
                }
                apIrnAuto = common.ConvertUtil.ConvertStrToBool(dr["Def_Value"].ToString());

                //Second get the irn preffix
                if (!common.DataUtil.FindRec(ref dr, ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.DefValueSetting], "type = 'APIRNPRE'"))
                {
                    common.StdMsgBox.GeneralInformation(common.DataUtil.errMsg, "FindRec");
                    return;
                }
                sDocSource = dr["Def_Value"].ToString();


                //Third get the usage
                if (!common.DataUtil.FindRec(ref dr, ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.DefValueSetting], "type = 'APUSEIRN'"))
                {
                    common.StdMsgBox.GeneralInformation(common.DataUtil.errMsg, "FindRec");
                    return;
                }
                apUseIrn = common.ConvertUtil.ConvertStrToBool(dr["Def_Value"].ToString());

                if (apUseIrn.Equals(false))
                {
                    txtIrnNo.Visible = false;
                    label8.Visible = false;
                }
                else
                {
                    if (apIrnAuto)
                    {
                        string DocNoGen = "";

                        // txtIrnNo changes only when GetNewDocNo reports success. Otherwise it
                        // keeps the empty text AddMode gave it.
                        if (ra.ce.fin.finLib.SqlUtil.GetNewDocNo(ref DocNoGen, sDocSource)) txtIrnNo.Text = DocNoGen;
                    }
                }


            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Fills the fields of a new entry. All three dates are set to today and the total to 0.00.
        /// The currency is the default one at a rate of 1.00, with the currency controls hidden in
        /// single-currency mode. The other-job fields are blanked.
        /// </summary>
        private void LoadDefaultValue()
        {
            trxDate.Value = System.DateTime.Today;
            DocDate.Value = System.DateTime.Today;
            DueDate.Value = System.DateTime.Today;
            lblTotal.Text = "0.00";
            txtSource.Text = ra.ce.fin.finLib.DefaultAP.EntrySource;
            // This must follow the clearing in AddMode, because it may write a newly generated IRN
            // number into txtIrnNo.
            SetIrnNoText();

            bool singleCurr = global::ra.ce.fin.finLib.FinancialSetting.bSingleCurr;
			txtCurrency.Visible = !singleCurr;
			NumRate.Visible = !singleCurr;
			label14.Visible = !singleCurr;
			butLookCurrency.Visible = !singleCurr;
			txtCurrency.Text = global::ra.ce.fin.finLib.FinancialSetting.sDefaultCurr;
			NumRate.Text = "1.00";

            chkOtherJob.Checked = false;
            txtOtherJob.Text = "";
            txtCustRefNo.Text = "";
            txtCargoDesc1.Text = "";
            txtCargoDesc2.Text = "";
        }

        /// <summary>
        /// Opens every master table the form needs for the profile's branch, stopping at the first
        /// failure with an error box. The tables after the failing one stay unopened, and the
        /// form's load closes the form.
        /// </summary>
        private bool LoadTable()
        {
            if (ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables.Contains("Source"))	//if AR and AP are open together
            {
                // Dropping an existing Source table first lets MasterOpenTb.Source fill it again
                // for this branch, rather than keeping rows already held under that name.
                ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables.Remove("Source");
            }
            if (!ra.ce.fin.finMasterLib.MasterOpenTb.Source(common.Profile.pBranch))
            {
                common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Source");
                return false;
            }
            if (!ra.ce.fin.finMasterLib.MasterOpenTb.ChartDetail(common.Profile.pBranch, "AP"))
            {
                common.StdMsgBox.OpenTableErr(ra.ce.fin.finMasterLib.MasterOpenTb.errMsg);
                return false;
            }
            // The chart detail table is opened with "AP" and bound to uDDChart at once, before
            // SetMainGrid sets its columns.
            uDDChart.DataSource = ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.ChartDetail];

            if (!ra.ce.fin.finMasterLib.MasterOpenTb.Vendor(common.Profile.pBranch))
            {
                common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Vendor");
                return false;
            }
            if (!ra.ce.fin.finMasterLib.MasterOpenTb.Chart(common.Profile.pBranch))
            {
                common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Chart");
                return false;
            }
            if (!ra.ce.fin.finMasterLib.MasterOpenTb.XRate())
            {
                common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlMaster.GetErrorMsg, "MasterOpenTb.XRate");
                return false;
            }

            if (!ra.ce.fin.finMasterLib.MasterOpenTb.Currency())
            {
                common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Currency");
                return false;
            }
            
            if (!ra.ce.fin.finMasterLib.MasterOpenTb.FinTable())
            {
                common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Fin_Table");
                return false;
            }
            if (!ra.ce.fin.finMasterLib.MasterOpenTb.Product(common.Profile.pBranch))
            {
                common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Product");
                return false;
            }

            if (!ra.ce.fin.finMasterLib.MasterOpenTb.DefValueSetting(common.Profile.pBranch))
            {
                common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.ParaSetting");
                return false;
            }

            // APBatch is opened only when APPostingMethod is "1". It holds this branch's batches
            // with postedyn 'N', in batchno order, for the batch lookup.
            if (ra.ce.fin.finLib.DefaultAP.APPostingMethod == "1")
            {
                // SqlQuote doubles each single quote, so a branch value A'B is written into the
                // query as 'A''B'.
                sql = "Select * from APBatch where BranchID ='" + SqlQuote(common.Profile.pBranch) + "' and postedyn = 'N' order by batchno";
                if (!common.ceSqlMethod.sqlFinance.OpenTable("APBatch", sql, ref ds,
                                                                ref ra.ce.fin.finMasterLib.MasterAdapter.adGeneral))
                {
                    common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "APBatch");
                    return false;
                }
            }

            return true;
        }

        //Opens DO, Hdr & Itm table
        private bool OpenTrxTb()
        {
            // DMAPBoth is read first because its ap_posted flag decides which tables hold the
            // header and items. In add mode each "top 0" query returns no rows but the table's
            // columns, so grids and new rows have a schema. The tax tables APHdrC and APItmC are
            // always opened empty.
            string Suffix;
            bool Posted = false;
            ra.ce.fin.apLib.APEntries_Fields.OtherJobInfo Field_OtherJob;
            bool chkOtherjobHdr;

            //DMAPBoth is for fractching exist of DM in AP
            if (bAdd)
                sql = "Select top 0 * from DMAPBoth";
            else
                sql = "Select * From DMAPBoth where branch='" + SqlQuote(common.Profile.pBranch) + "'  and source = '"
                    + SqlQuote(txtSource.Text) + "' and doc_no = '" + SqlQuote(txtDoc.Text) + "'";

            ra.ce.fin.apLib.APAdapter.SetDMAPBothAdapter();
            if (!common.ceSqlMethod.sqlFinance.OpenTable("DMAPBoth", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adDMAPBoth))
            {
                common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "DMAPBoth");
                return false;
            }
            // With no DMAPBoth row, as in add mode, Posted stays false and the AP tables are used.
            if (ds.Tables["DMAPBoth"].Rows.Count > 0) Posted = common.ConvertUtil.ConvertObjToBool(ds.Tables["DMAPBoth"].Rows[0]["ap_posted"]);

            //Open Hdr Table
            Suffix = Posted ? "HAP" : "AP";
            // With Posted true the query reads from HAPHdr, and with Posted false from APHdr.
            // Either way the rows land in the table named APHdr, so the rest of the form uses one
            // name.
            if (bAdd)
                sql = "Select top 0 * From APHdr";
            else
                sql = "Select * from " + Suffix + "Hdr where branch = '" + SqlQuote(common.Profile.pBranch)
                   + "' AND source = '" + SqlQuote(txtSource.Text) + "' and doc_no = '" + SqlQuote(txtDoc.Text) + "'";

            ra.ce.fin.apLib.APAdapter.SetAPHdrAdapter();
            if (!common.ceSqlMethod.sqlFinance.OpenTable("APHdr", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adAPHdr))
            {
                common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "APHdr");
                return false;
            }

            //Open tax Table
            sql = "Select top 0 * From APHdrC";
            ra.ce.fin.apLib.APAdapter.SetAPHdrCAdapter();
            if (!common.ceSqlMethod.sqlFinance.OpenTable("APHdrC", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adAPHdrC))
            {
                common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "APHdrC");
                return false;
            }

            //Open Itm table
            if (bAdd)
                sql = "Select top 0 * from APItm";
            else
                sql = "Select * from " + Suffix + "Itm where branch = '" + SqlQuote(common.Profile.pBranch)
                    + "' AND source = '" + SqlQuote(txtSource.Text) + "' and doc_no = '" + SqlQuote(txtDoc.Text) + "' order by line_no ASC";

            ra.ce.fin.apLib.APAdapter.SetAPItmAdapter();
            if (!common.ceSqlMethod.sqlFinance.OpenTable("APItm", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adAPItm))
            {
                common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "APItm");
                return false;
            }
            //Bind Grid
            ug.DataSource = ds.Tables["APItm"];

            //Open Itm Tax Table
            sql = "Select top 0 * from APItmC";
            ra.ce.fin.apLib.APAdapter.SetAPItmCAdapter();
            if (!common.ceSqlMethod.sqlFinance.OpenTable("APItmC", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adAPItmC))
            {
                common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "APItmC");
                return false;
            }

            //Open Note Table
            if (bAdd)
                sql = "Select top 0 * from DMAPNote";
            else
            {
                // For an invoice source, where GetDocType returns "I", notes are matched on the
                // invoice columns. For any other source they are matched on the note columns,
                // limited to doc_type D or C.
                if (ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text).Equals("I"))
                    sql = "Select * from DMAPNote where branch = '" + SqlQuote(common.Profile.pBranch)
                        + "' AND inv_source = '" + SqlQuote(txtSource.Text) + "' and inv_doc = '" + SqlQuote(txtDoc.Text) + "'";
                else
                    sql = "Select * from DMAPNote where branch = '" + SqlQuote(common.Profile.pBranch)
                    + "' AND note_source = '" + SqlQuote(txtSource.Text) + "' and note_doc = '" + SqlQuote(txtDoc.Text) + "' and (doc_type='D' or doc_type='C')";
            }

            ra.ce.fin.apLib.APAdapter.SetDMAPNoteAdapter();
            if (!common.ceSqlMethod.sqlFinance.OpenTable("DMAPNote", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adDMAPNote))
            {
                common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "DMAPNote");
                return false;
            }

            ugOrgDoc.DataSource = ds.Tables["DMAPNote"];
            // The copy is taken right after loading, so DMAPNoteClone holds the note rows as they
            // were read, apart from later edits to the bound table.
            DMAPNoteClone = ds.Tables["DMAPNote"].Copy();

            //Open DO Hdr and Itm table
            if (!LoadDOHdrTable()) return false;
            if (!LoadDOItmTable()) return false;
          

            // The job tables are opened only when the system is job related and sOpLink is "CC".
            // In every other case the other-job group box keeps its current visibility.
            if (common.SystemSetting.bJobRelated && common.SystemSetting.sOpLink != "N")
            {
                if (common.SystemSetting.sOpLink == "CC")
                {
                    if (bAdd)
                        sql = "Select  branch, source, doc_no, job_no, sub_job from DMAPJob";
                    else
                        sql = "Select branch, source, doc_no, job_no, sub_job from DMAPJob where branch = '" + SqlQuote(common.Profile.pBranch) + "' AND source = '" + SqlQuote(txtSource.Text) + "' AND doc_no = '" + SqlQuote(txtDoc.Text) + "'";

                    ra.ce.fin.apLib.APAdapter.SetDMAPJobAdapter();
                    if (!common.ceSqlMethod.sqlFinance.OpenTable("DMAPJob", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adAdAPJob))
                    {
                        common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "DMAPJob");
                        return false;
                    }

                    // LoadUgJobInfo runs after DMAPJob has been opened, so the job info it loads
                    // already holds this entry's rows.
                    LoadUgJobInfo();

                    //Open JobInfo C Table
                    sql = "Select * from DMAPJobC";
                    ra.ce.fin.apLib.APAdapter.SetDMAPJobCAdapter();
                    if (!common.ceSqlMethod.sqlFinance.OpenTable("DMAPJobC", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adAdAPJobC))
                    {
                        common.StdMsgBox.GeneralInfo(common.ceSqlMethod.sqlFinance.GetErrorMsg);
                        return false;
                    }

                    //Open temporary table for getting gainloss posted amount
                    if (bAdd)
                        sql = "Select top 0 branch,inv_source,inv_doc,source,doc_no,cb_type,batch_no,trx_type,inv_curr,inv_rate,amount,gainloss from HCBItm";
                    else
                    sql = "Select  branch,inv_source,inv_doc,source,doc_no,cb_type,batch_no,trx_type,inv_curr,inv_rate,amount,gainloss from HCBItm where inv_source = '"
                       + SqlQuote(txtSource.Text) + "' and inv_doc = '" + SqlQuote(txtDoc.Text) + "' and branch='" + SqlQuote(common.Profile.pBranch) + "'";

                    ra.ce.fin.cbLib.CBAdapter.SetHCBItmAdapter();
                    if (!common.ceSqlMethod.sqlFinance.OpenTable("HCBItm", sql, ref ds, ref ra.ce.fin.cbLib.CBAdapter.adHCBItm))
                    {
                        common.StdMsgBox.GeneralInfo(common.ceSqlMethod.sqlFinance.GetErrorMsg);
                        return false;
                    }

                    //Set gainloss amount into uDGRequestInfo
                    LoadUgRequestInfo();

                    // Only source and doc_no are set. They select the other-job rows that
                    // LoadAPOtherJobTable loads into ds.
                    Field_OtherJob = new ra.ce.fin.apLib.APEntries_Fields.OtherJobInfo();
                    Field_OtherJob.source = txtSource.Text;
                    Field_OtherJob.doc_no = txtDoc.Text;

                    // SetOtherJobInfo later reads the DMAPOtherJob table from ds, so this load
                    // must succeed before the group box is filled.
                    if (!APEntries_BaseClass.LoadAPOtherJobTable(Field_OtherJob, ref ds))
                    {
                        common.StdMsgBox.GeneralInfo(common.ceSqlMethod.sqlFinance.GetErrorMsg);
                        return false;
                    }

                    if (bAdd)
                    {
                        grpBoxOthers.Visible = false;
                    }
                    else
                    {
                        // chkOtherjobHdr stays false when APHdr has no row, which hides the
                        // other-job group box.
                        chkOtherjobHdr = false;
                        if (Posted)
                        {
                            if (ds.Tables["APHdr"].Rows.Count > 0) chkOtherjobHdr = common.ConvertUtil.ConvertObjToBool(ds.Tables["APHdr"].Rows[0]["job_related"]);
                        }
                        else
                        {
                            if (ds.Tables["APHdr"].Rows.Count > 0) chkOtherjobHdr = common.ConvertUtil.ConvertObjToBool(ds.Tables["APHdr"].Rows[0]["job_related"]);
                        }
                        chkOtherJob.Checked = chkOtherjobHdr;

                        if (chkOtherjobHdr == true)
                        {
                            grpBoxOthers.Visible = true;
                            SetOtherJobInfo(Field_OtherJob);
                        }
                        else
                        {
                            grpBoxOthers.Visible = false;
                        }
                    }
                }

            }

            return true;
        }

        /// <summary>
        /// FetchRecord fills the passed structure from DMAPOtherJob, and its job number, customer
        /// reference and two cargo descriptions are copied into the text boxes. The caller sets
        /// source and doc_no on the structure beforehand.
        /// </summary>
        private void SetOtherJobInfo(ra.ce.fin.apLib.APEntries_Fields.OtherJobInfo Field_OtherJob)
        {

            Field_OtherJob = APEntries_BaseClass.FetchRecord(ds.Tables["DMAPOtherJob"], ref Field_OtherJob);
            txtOtherJob.Text = Field_OtherJob.job_no;
            txtCustRefNo.Text = Field_OtherJob.cust_ref_no;
            txtCargoDesc1.Text = Field_OtherJob.CargoDesc1;
            txtCargoDesc2.Text = Field_OtherJob.CargoDesc2;
        }

        /// <summary>
        /// Opens this branch's POHdr rows that have no invoice source and no invoice document
        /// number. A null value and an empty string both count as missing.
        /// </summary>
        private bool LoadPOHdrTable()
        {
            sql = "Select * From POHdr Where Branch='" + SqlQuote(common.Profile.pBranch)
                + "' and (inv_source is null or inv_source = '') and (inv_docno is null or inv_docno = '')";

            ra.ce.fin.apLib.APAdapter.SetPOHdrAdapter();
            if (!common.ceSqlMethod.sqlFinance.OpenTable("POHdr", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adPOHdr))
            {
                common.StdMsgBox.OpenTableErr(common.ceSqlMethod.sqlFinance.GetErrorMsg, "POHdr");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Acts only when APPostingMethod is "1", the same case in which LoadTable opens APBatch.
        /// The columns batchno and description are listed in that order, at widths 100 and 200, so
        /// sSelected[0] is the batch number and sSelected[1] its description.
        /// </summary>
        private void butLookup_Click(object sender, System.EventArgs e)
        {
            if (ra.ce.fin.finLib.DefaultAP.APPostingMethod == "1")
            {
                common.frmLookup frmLook = new common.frmLookup();
                frmLook.FillList("Lookup Table - Batch",
                    ds.Tables["APBatch"],
                    "", "batchno,description",
                    "Batch No,Description",
                    "100,200", ",");
                frmLook.ShowDialog();
                if (frmLook.bSelect)
                {
                    txtBatchNo.Text = frmLook.sSelected[0];
                    lblBatch.Text = frmLook.sSelected[1];
                    txtBatchNo.Focus();
                    txtBatchNo.SelectAll();
                    // The trimmed batch number is kept in HardCodeBatchNo as well as in the text
                    // box.
                    HardCodeBatchNo = txtBatchNo.Text.ToString().Trim();
                }
            }
        }

        /// <summary>
        /// The source lookup lists AP sources for the profile's branch. The text box changes only
        /// when the lookup returns true.
        /// </summary>
        private void butLookSrc_Click(object sender, System.EventArgs e)
        {
            if (ra.ce.fin.finMasterLib.MasterLookupTb.Source(common.Profile.pBranch, "AP"))
                txtSource.Text = ra.ce.fin.finMasterLib.MasterLookupTb.sReturn;
        }

        /// <summary>
        /// The currency box changes only when a currency is chosen, because Currency() returning
        /// false leaves it as it was.
        /// </summary>
        private void butLookCurrency_Click(object sender, System.EventArgs e)
        {
            if (ra.ce.fin.finMasterLib.MasterLookupTb.Currency())
                txtCurrency.Text = ra.ce.fin.finMasterLib.MasterLookupTb.sReturn;
        }

        /// <summary>
        /// The vendor box changes only when Vendor() returns true with a selection in sReturn.
        /// </summary>
        private void ButLookVen_Click(object sender, System.EventArgs e)
        {
            if (ra.ce.fin.finMasterLib.MasterLookupTb.Vendor())
                txtVen.Text = ra.ce.fin.finMasterLib.MasterLookupTb.sReturn;
        }

        /// <summary>
        /// The credit term box changes only when CreditTerm() returns true.
        /// </summary>
        private void butLookCrd_Click(object sender, System.EventArgs e)
        {
            if (ra.ce.fin.finMasterLib.MasterLookupTb.CreditTerm())
                txtTerm.Text = ra.ce.fin.finMasterLib.MasterLookupTb.sReturn;
        }

        private void butNewBatch_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside the quoted literal it is
        /// concatenated into, turning A'B into A''B. A null value comes back as null, and
        /// concatenating null adds nothing to the query.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }

};
