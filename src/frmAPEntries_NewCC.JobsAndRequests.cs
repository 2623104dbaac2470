using ra.ce.common;
using ra.ce.fin.finLib;
using ra.ce.fin.finMasterLib;
using ra.ce.fin.purchaseLib;
using ra.ce.common.ceSqlMethod;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using System;

namespace ra.ce.fin.ap
{
	public partial class frmAPEntries_NewCC
	{
        /// <summary>
        /// Makes room at the active row. Lines from there on have their values copied to the next
        /// line number, and then the active line is blanked.
        /// </summary>
        private void butInsert_Click(object sender, System.EventArgs e)
        {
            // An Edit right of 0 blocks inserting lines.
            if (rights.Edit == 0)
            {
                StdMsgBox.GeneralInfo("Access Denied...");
                return;
            }

            // Without an active row nRow stays 0, so every line counts as at or after the
            // insertion point.
            int nRow = 0;
            if (ug.ActiveRow != null)
                nRow = int.Parse(ug.ActiveRow.Cells["line_no"].Value.ToString());

            // Lines are walked from the highest line_no down. Each line's values are copied into
            // the next number before that line is itself overwritten.
            foreach (DataRowView drv in new DataView(ds.Tables["APItm"], "", "line_no DESC", DataViewRowState.CurrentRows))
            {
                int nLast = DataUtil.GetMaxLineNo(ds.Tables["APItm"], "line_no");
                if (!(int.Parse(drv.Row["line_no"].ToString()) < nRow))
                {
                    int nLP = int.Parse(drv.Row["line_no"].ToString());
                    int nNewLp = int.Parse(drv.Row["line_no"].ToString()) + 1;

                    DataRow row = null;

                    if (nNewLp == nLast)
                    {
                        row = ds.Tables["APItm"].NewRow();
                        row["branch"] = drv.Row["branch"];
                        row["batch_no"] = drv.Row["batch_no"];
                        row["source"] = drv.Row["source"];
                        row["doc_no"] = drv.Row["doc_no"];
                        row["vendor"] = drv.Row["vendor"];
                        row["line_no"] = nNewLp;

                        row["gl_code"] = drv.Row["gl_code"];
                        row["gl_desc"] = drv.Row["gl_desc"];

                        row["currency"] = drv.Row["currency"];
                        row["rate"] = drv.Row["rate"];

                        row["amount"] = drv.Row["amount"];

                        ds.Tables["APItm"].Rows.Add(row);
                    }

                    DataRow[] ddr = ds.Tables["APItm"].Select("line_no='" + nLP + "'");
                    for (int j = 0; j < ddr.Length; j++)
                    {
                        if (!(nLP < nRow))
                        {
                            DataRow[] ddNew = ds.Tables["APItm"].Select("line_no='" + nNewLp + "'");
                            if (ddNew.Length > 0)
                            {
                                for (int i = 0; i < ddNew.Length; i++)
                                {
                                    ddNew[i]["gl_code"] = ddr[j]["gl_code"];
                                    ddNew[i]["gl_desc"] = ddr[j]["gl_desc"];

                                    ddNew[i]["currency"] = ddr[j]["currency"];
                                    ddNew[i]["rate"] = ddr[j]["rate"];

                                    ddNew[i]["amount"] = ddr[j]["amount"];
                                }
                            }
                            else
                            {
                                nNewLp += 1;
                                ddNew = ds.Tables["APItm"].Select("line_no='" + nNewLp + "'");

                                for (int i = 0; i < ddNew.Length; i++)
                                {
                                    ddNew[i]["gl_code"] = ddr[j]["gl_code"];
                                    ddNew[i]["gl_desc"] = ddr[j]["gl_desc"];

                                    ddNew[i]["currency"] = ddr[j]["currency"];
                                    ddNew[i]["rate"] = ddr[j]["rate"];

                                    ddNew[i]["amount"] = ddr[j]["amount"];
                                }
                            }
                        }
                        // The line at the insertion point becomes the blank line: no GL code, the
                        // default currency at rate 1, and a zero amount.
                        if (nLP == nRow)
                        {
                            ddr[j]["gl_code"] = "";
                            ddr[j]["gl_desc"] = "";

                            ddr[j]["currency"] = FinancialSetting.sDefaultCurr;
                            ddr[j]["rate"] = 1;

                            ddr[j]["amount"] = 0;
                        }
                    }
                }
            }
            // Rebinding to a view sorted by line_no shows the moved and added lines in order.
            DataView dv = new DataView(ds.Tables["APItm"], "", "Line_no ASC", System.Data.DataViewRowState.CurrentRows);
            ug.DataSource = dv;
        }

        /// <summary>
        /// Copies the uninvoiced lines of a chosen delivery order into the AP lines and stamps them
        /// with this document.
        /// </summary>
        private void btnGetDO_Click(object sender, System.EventArgs e)
        {
            frmULookup f = new frmULookup();

            f.colList.Add("do_no", "Do No", 150, "", true ,"");
            f.colList.Add("vendor", "Vendor", 150, "", true, "");
            f.colList.Add("do_date", "Do Date", 120, SystemSetting.DateFormat, true,"");
            f.title = "Documents Listing";

            // Only delivery orders of this branch for the vendor on screen are offered. DOHdr
            // already holds only orders that have uninvoiced items.
            f.filter = "branch = '" + Profile.pBranch + "' and vendor = '" + txtVen.Text + "'";
            f.dt = ds.Tables["DOHdr"];
            f.ShowDialog();

            if (f.bSelected == true)
            {
                // sSelected follows the column order added above: 0 is do_no and 1 is vendor.
                this.docnoDO = f.sSelected[0];
                this.venDO = f.sSelected[1]; 

                DataRow[] df = ds.Tables["DOItm"].Select("vendor = '" + this.venDO
                    + "' and do_no = '" + this.docnoDO + "'");

                if (df.Length > 0)
                {
                    for (int i = 0; i < df.Length; i++)
                    {
                        // Only DO lines not yet tied to an invoice are copied. Stamping inv_source
                        // and inv_doc below stops the same lines being added twice if the order is
                        // picked again.
                        if (df[i]["inv_doc"].ToString() == "" && df[i]["inv_source"].ToString() == "")
                        {
                            DataRow row = ds.Tables["APItm"].NewRow();

                            row["branch"] = Profile.pBranch;
                            row["batch_no"] = this.HardCodeBatchNo;
                            row["source"] = this.txtSource.Text;
                            row["doc_no"] = this.txtDoc.Text;
                            row["vendor"] = this.txtVen.Text;
                            row["Line_No"] = GetMaxLineNo();
                            row["currency"] = txtCurrency.Text;
                            row["rate"] = ConvertUtil.ConvertStrToDouble(NumRate.Text);

                            DataRow mtr = null;



                            // The GL code comes from the product master. When the product is not
                            // found, the line is added without a GL code or description.
                            DataRow[] m = MasterAdapter.ds.Tables[MasterTBName.product].Select("code = '" + df[i]["prod_code"].ToString() + "'", "");
                            if (m.Length > 0)
                            {
                                mtr = m[0];
                                string GL_Code = mtr["gl_code"].ToString();
                                row["Gl_Code"] = GL_Code;

                                DataRow[] r = MasterAdapter.ds.Tables[MasterTBName.Chart].Select("code = '" + GL_Code + "'", "");
                                if (r.Length > 0)
                                    row["Gl_Desc"] = r[0]["descr"];
                            }

                            // The amount is the delivered quantity times the PRCost unit price,
                            // for example 4 × 12.50 = 50.00.
                            row["amount"] = ConvertUtil.ConvertStrToDouble(df[i]["del_qty"].ToString())
                                * ConvertUtil.ConvertStrToDouble(df[i]["unit_price"].ToString());

                            // do_no and ref_no, which holds the DO line number, tie the AP line
                            // back to its delivery line.
                            row["do_no"] = df[i]["do_no"];
                            row["ref_no"] = df[i]["line_no"];

                            ds.Tables["APItm"].Rows.Add(row);

                            df[i]["inv_source"] = this.txtSource.Text;
                            df[i]["inv_doc"] = this.txtDoc.Text;
                            checkDO = true;

                            refreshTot();
                        }
                    }
                }

            }
        }

        private void refreshTot()
        {
            double d = 0;
            d = UWinGridUtil.CalTotal(ref ug, "amount");
            // Negatives are shown in parentheses, so -1234.5 becomes "(1,234.50)". The trailing
            // space is part of the label text.
            lblTotal.Text = d.ToString("#,##0.00;(#,##0.00)") + " ";
        }

       private  bool LoadDOHdrTable()
        {
            // Keeps only headers that have at least one item of the same branch, vendor and DO
            // number whose invoice source and document are both null or empty.
            sql = "Select * From DOHdr "
                + "Where EXISTS(SELECT * FROM DOItm WHERE DoItm.VenDor = Dohdr.Vendor and DoItm.Do_no = DOHdr.Do_no and doitm.branch = Dohdr.branch and (doitm.inv_source is null or doitm.inv_source = '') and (doitm.inv_doc is null or doitm.inv_doc = '')) "
                + "and Branch='" + EscapeSql(Profile.pBranch) + "'";

            PurchaseAdapter.SetDOHdrAdapter();
            if (!sqlFinance.OpenTable("DOHdr", sql, ref ds, ref PurchaseAdapter.adDOHdr))
            {
                StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, "DOHdr");
                return false;
            }
            return true;
        }

        private bool LoadDOItmTable()
        {
            // The inner join takes unit_price from the matching PRCost line. DO items with no
            // matching cost line are left out and cannot be invoiced here.
            sql = "Select *,PRCost.Unit_price From DOItm INNER JOIN PRCost ON DoItm.Vendor = PrCost.Vendor and DOItm.po_source = PrCost.Po_source and DoItm.PO_doc = PrCost.Po_No and DoItm.Ref_no = PRCost.Line_no AND PRCost.prod_code = DOItm.prod_code "
                + "where DoItm.branch = '" + EscapeSql(Profile.pBranch) + "' Order by DOItm.line_no";

            PurchaseAdapter.SetDOItmAdapter();
            if (!sqlFinance.OpenTable("DOItm", sql, ref ds, ref PurchaseAdapter.adDOItm))
            {
                StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, "DOItm");
                return false;
            }
            return true;
        }

        private void butPrint_Click(object sender, System.EventArgs e)
        {

        }

        private void GetDocDetail()
        {
            string source = "";
            string docno = "";
           try
            {
               source = this.ugOrgDoc.ActiveRow.Cells["inv_source"].Value.ToString();
               docno = this.ugOrgDoc.ActiveRow.Cells["inv_doc"].Value.ToString();

                // Opens the adjustment document named by the active row's invoice source and doc.
                // Any failure is shown instead of thrown.
                frmAdjDoc frm = new frmAdjDoc(source, docno);
                frm.ShowDialog();
            }
            catch (System.Exception err)
            {
                StdMsgBox.GeneralErr(err.Source + "\n" + err.Message, "GetJobDetail");
            }
        }

        private void ugOrgDoc_ClickCellButton(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            if (ugOrgDoc.ActiveRow == null)
                return;
		

			// Only rows of the top band open the document detail, and only from the Info column.
			if (ugOrgDoc.ActiveRow.Band.Index != 0)
				return;


			if (e.Cell.Column.Key == "Info")
                GetDocDetail();
        }

        private void trxDate_TextChanged(object sender, System.EventArgs e)
        {
            // With a term, the due date is the transaction date plus that many days; a term of 30
            // gives 30 days later. An empty term leaves the due date unchanged.
            if(this.txtTerm.Text != "")
                this.DueDate.Value = this.trxDate.Value.AddDays(ConvertUtil.ConvertStrToDouble(this.txtTerm.Text));
        }

        private void butAddJob_Click(object sender, System.EventArgs e)
        {

           
            // Runs only when jobs are enabled and sOpLink is "CC".
            if (SystemSetting.bJobRelated && (SystemSetting.sOpLink != "N"  && SystemSetting.sOpLink=="CC"))
            {
                if (ds.Tables.Contains("JobListing")) ds.Tables["JobListing"].Rows.Clear();

                // Job rows are keyed by doc no, so a doc no must be entered first.
                if (txtDoc.Text == "")
                {
                    System.Windows.Forms.MessageBox.Show("Doc No cannot be blank!", "Error");
                    return;
                }

                ra.ce.fin.CargoCareJob.CCJobSearchForm form = new ra.ce.fin.CargoCareJob.CCJobSearchForm();
              
                form.title = "Cargo Care- Job Listing ";
                form.criteria = "";
                form.ShowDialog();


                if (form.bSelected)
                {
                    string jobno = form.sSelected[0];
                    string subjobno = form.sSelected[1];
                    // Index 3 of the selection holds the transaction type; index 2 is not used.
                    string trx_type = form.sSelected[3];


                    DataRow pDR = null;

                    // A job counts as already listed by job_no, doc_no and source alone. The same
                    // job with another sub job is therefore reported as existing.
                    if (!DataUtil.FindRec(ref pDR, ds, "JobInfoClone", "job_no='" + jobno + "' and doc_no='" + txtDoc.Text + "' and source='" + txtSource.Text + "' "))
                    {
                        DataRow dr = ds.Tables["JobInfoClone"].NewRow();
                        dr["branch"] = Profile.pBranch;
                        dr["source"] = txtSource.Text;
                        dr["doc_no"] = txtDoc.Text;
                        dr["job_no"] = jobno;
                        dr["sub_job"] = subjobno;
                        dr["trx_type"] = trx_type;
                        dr["select"] = false;
                        ds.Tables["JobInfoClone"].Rows.Add(dr);
                    }
                    else
                        StdMsgBox.GeneralInfo("Job no : " + jobno + " already exist in the job list.");


                }

            
            }



        }

        private void butDelJob_Click(object sender, System.EventArgs e)
        {
            // Select returns current rows only, so rows already deleted are not picked again.
            DataRow[] pDR = ds.Tables["JobInfoClone"].Select("select=true");
            if (pDR.Length > 0)
            {
                foreach (DataRow dr in pDR)
                {
                    // Removing a job also removes its DMAPJob rows for the same document and
                    // branch. Delete marks loaded rows for removal at the next update and drops
                    // rows added since the last accept.
                    DataRow[] drr = ds.Tables["DMAPJob"].Select("doc_no='" + dr["doc_no"].ToString() + "' and source='" + dr["source"].ToString() + "' and job_no='" + dr["job_no"].ToString() + "' and branch='" + Profile.pBranch + "'");
                    if (drr.Length > 0)
                    {
                        foreach (DataRow ddr in drr)
                        {
                            ddr.Delete();
                        }
                    }

                    dr.Delete();

                }
            }
            else
            {
                StdMsgBox.GeneralInformation("Please select record to delete!", "Information");
                return;

            }
        }

        private void LoadUgJobInfo()
        {
            try
            {
                CreateTable();

                // The grid is bound only after the job rows have loaded.
                if (!AssignJobinfo()) return;


                this.ugJobInfo.DataSource = ds.Tables["JobInfoClone"];

            }
            catch (Exception ex)
            {
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "LoadUgAdvPayment");
            }
        }

        private void CreateTable()
        {
            // The table is built once per DataSet. Later calls only clear its rows, so the bound
            // grid keeps its columns.
            if (!ds.Tables.Contains("JobInfoClone"))
            {
                ds.Tables.Add("JobInfoClone");

                ds.Tables["JobInfoClone"].Columns.Add("branch", System.Type.GetType("System.String"));
                ds.Tables["JobInfoClone"].Columns.Add("source", System.Type.GetType("System.String"));
                ds.Tables["JobInfoClone"].Columns.Add("doc_no", System.Type.GetType("System.String"));
                ds.Tables["JobInfoClone"].Columns.Add("job_no", System.Type.GetType("System.String"));
                ds.Tables["JobInfoClone"].Columns.Add("sub_job", System.Type.GetType("System.String"));
                ds.Tables["JobInfoClone"].Columns.Add("trx_type", System.Type.GetType("System.String"));
                ds.Tables["JobInfoClone"].Columns.Add("select", System.Type.GetType("System.Boolean"));


            }
            else
                ds.Tables["JobInfoClone"].Rows.Clear();
        }
        /// <summary>
        /// Fills the job list from the document's saved DMAPJob rows. A false return stops the grid
        /// from being bound.
        /// </summary>
        private bool AssignJobinfo()
        {

            try
            {
                // A new document has no saved jobs, so the list stays empty.
                if (bAdd)
                    return true;

                foreach (DataRow drow in ds.Tables["DMAPJob"].Rows)
                {
                    DataRow drnew = ds.Tables["JobInfoClone"].NewRow();
                    drnew["branch"] = drow["branch"];
                    drnew["source"] = drow["source"];
                    drnew["doc_no"] = drow["doc_no"];
                    drnew["job_no"] = drow["job_no"];
                    drnew["sub_job"] = drow["sub_job"];

                    if (drnew["job_no"].ToString() != "")
                    {
                       string sqlTrx="Select Job_No, SUB_JOB,Trx_Type  from JCOMBINE where job_no='" + EscapeSql(drnew["job_no"].ToString()) + "' ";

                     if ( !sqlWork.OpenTable("TrxTypeJob",sqlTrx, ref ds))
                     {
                         StdMsgBox.OpenTableErr(sqlWork.GetErrorMsg,"JobListing");
                         return false;
                     }

                        // Only the first JCOMBINE row's Trx_Type is used. 1 gives IMPORT, 2 gives
                        // EXPORT, any other code gives OTHERS, and no row leaves it empty. This is
                        // coarser than the mapping in GetJobinfo.
                        DataRow[] DRtr=ds.Tables["TrxTypeJob"].Select();

                        if (DRtr.Length > 0)
                        {
                            if (DRtr[0]["Trx_Type"].ToString() == "1")
                            {
                                drnew["trx_type"] = "IMPORT";
                            }
                            else if (DRtr[0]["Trx_Type"].ToString() == "2")
                            {
                                drnew["trx_type"] = "EXPORT";
                            }
                            else
                            {
                                drnew["trx_type"] = "OTHERS";
                            }
                        }
                        else
                        {
                              drnew["trx_type"] = "";
                        }


                    }
                    drnew["select"] = false;
                    ds.Tables["JobInfoClone"].Rows.Add(drnew);
                }

                return true;
            }
            catch (Exception ex)
            {
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "AssignJobinfo");
                return false;
            }

        }

        private void ugJobInfo_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            e.Layout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            e.Layout.Override.MaxSelectedRows = 1;
            e.Layout.AutoFitColumns = true;

            e.Layout.Bands[0].Columns["branch"].Hidden = true;

            e.Layout.Bands[0].Columns["source"].Hidden = true;
            e.Layout.Bands[0].Columns["doc_no"].Hidden = true;

            e.Layout.Bands[0].Columns["job_no"].Header.Caption = "Job No";
            e.Layout.Bands[0].Columns["job_no"].Width = 130;

            e.Layout.Bands[0].Columns["sub_job"].Header.Caption = "Sub Job";
            e.Layout.Bands[0].Columns["sub_job"].Width = 40;

            e.Layout.Bands[0].Columns["trx_type"].Header.Caption = "Transaction Type";
            e.Layout.Bands[0].Columns["trx_type"].Width = 40;

            // Every column is made activate-only first, and the select column is opened for
            // editing afterwards. That line must stay after this loop.
            foreach (UltraGridBand bnd in e.Layout.Bands)
            {
                foreach (UltraGridColumn col in bnd.Columns)
                    col.CellActivation = Activation.ActivateOnly;
            }

            e.Layout.Bands[0].Columns["select"].Header.Caption = "Select";
            e.Layout.Bands[0].Columns["select"].Width = 60;
            e.Layout.Bands[0].Columns["Select"].CellActivation = Activation.AllowEdit;





        }

        private void btnNewReqPayment_Click(object sender, System.EventArgs e)
        {

            string sql = "";

            // A request link is keyed by this document's doc no, so a doc no must be entered
            // first.
            if (txtDoc.Text == "")
            {
                System.Windows.Forms.MessageBox.Show("Doc No cannot be blank!", "Error");
                return;
            }

            if (SystemSetting.bJobRelated && (SystemSetting.sOpLink != "N" && SystemSetting.sOpLink == "CC"))
            {
                string strvendor = "";
                if (txtVen.Text.ToString().Trim() != "")
                {
                            strvendor = " and c.cust_code='" + EscapeSql(txtVen.Text.ToString().Trim()) + "' ";
                  
                }

                // Lists posted payment requests (cb_type P, trx_type R) that appear in
                // HCBItmReqPayment and still have an open amount. The open amount is the header
                // amount less what hcbitm already holds, both cast to decimal(10,2). For example,
                // 500.00 with 320.00 used shows 180.00, and a fully used request is left out.
                sql = " select c.doc_no,c.source,c.batch_no,c.cb_type,c.curr,c.cust_code,c.doc_date, c.rate,cast(c.amount  as decimal(10,2)) -cast(isnull(h.amount,0)  as decimal(10,2)) as amount "
		            + " from cbboth c "
                    + " left outer JOIN (select distinct doc_no,batch_no,source,cb_type,branch,trx_type,  sum(amount) as amount "
                    + " from hcbitm group by doc_no,batch_no,source,cb_type,branch,trx_type ) " +
                         "h on h.branch=c.branch and h.doc_no = c.doc_no and h.source=c.source and h.batch_no=c.batch_no and h.trx_type=c.trx_type " +
                    " where c.branch='" + EscapeSql(Profile.pBranch) + "'" +
                    " AND (c.cb_type = 'P') AND (c.trx_type='R') and c.posted='1' "
                    + " and c.doc_no in (select doc_no from HCBItmReqPayment) " +
                    " and ((cast(c.amount  as decimal(10,2)) -cast(isnull(h.amount,0)  as decimal(10,2))) > 0) "
                    + strvendor
                    + " order by c.doc_date ";

                if (!sqlFinance.OpenTable("RequestHdr", sql, ref ds))
                {
                    StdMsgBox.GeneralInfo(sqlFinance.GetErrorMsg);
                    return;
                }


                ra.ce.common.frmLookup f = new ra.ce.common.frmLookup();
              
                // The field order fixes the sSelected indices used below: 0 source, 1 doc no, 2
                // doc date, 3 vendor, 4 open amount.
                f.FillList("Lookup Table - Document Files", ds.Tables["RequestHdr"],
                    "", "source,doc_no,doc_date,cust_code,amount",
                    "Source,Doc No,Doc Date,Vendor,Amount",
                    "25,25,30,15,25", ",,,,,");
             
                f.ShowDialog();

                if (f.bSelect)
                {

                    // The vendor on screen is replaced by the request's vendor.
                    txtVen.Text = f.sSelected[3].ToString().Trim();

                    DataRow[] dr = ds.Tables["CBClone"].Select("doc_no='" + f.sSelected[1].ToString().Trim() + "' and source='" + f.sSelected[0].ToString().Trim() + "' and branch='" + Profile.pBranch + "' and inv_source='" + txtSource.Text.ToString().Trim() + "' and inv_doc='" + txtDoc.Text.ToString().Trim() + "'");
                    // A request already linked to this invoice ends the click here, so its jobs
                    // and items are not loaded again.
                    if (dr.Length == 0)
                    {
                        DataRow r = ds.Tables["CBClone"].NewRow();
                        r["branch"] = Profile.pBranch;
                        r["inv_source"] = txtSource.Text.ToString().Trim();
                        r["inv_doc"] = txtDoc.Text.ToString().Trim();
                        r["doc_no"] = f.sSelected[1].ToString().Trim();
                        r["source"] = f.sSelected[0].ToString().Trim();
                        r["trx_type"] = "R";
                        r["cb_type"] = "P";
                        // In single-currency mode the link always uses rate 1 and the default
                        // currency, whatever the screen shows.
                        r["inv_rate"] = (FinancialSetting.bSingleCurr.Equals(true) ? 1 : ConvertUtil.ConvertStrToDouble(NumRate.Text.ToString()));
                        r["inv_curr"] = (FinancialSetting.bSingleCurr.Equals(true) ? FinancialSetting.sDefaultCurr : txtCurrency.Text.ToString().Trim());
                        r["amount"] = f.sSelected[4].ToString().Trim();
                        r["batch_no"] = "999";
                        r["gainloss"] = "0";
                        ds.Tables["CBClone"].Rows.Add(r);
                    }
                    else
                        return;

                    DataRow[] dlist = null;
                    // dlist stays null when the request has no job rows or the query fails.
                    CheckJobNo(f.sSelected[1], ref dlist);
                    if (dlist != null)
                    {
                        for (int i = 0; i < dlist.Length; i++)
                        {
                            GetJobinfo(dlist[i]["job_no"].ToString().Trim());
                        }
                    }


                    GetItemRequest(f.sSelected[1].ToString().Trim(), f.sSelected[0].ToString().Trim());
                    double amt = UWinGridUtil.CalTotal(ref ugReqPayment, "amount");
                    txtTotal.Text = amt.ToString(FinancialSetting.AmountFormat);

                }



            }
        }

        private void CheckJobNo(string docno, ref DataRow[] dr)
        {
            string sql = "";

            sql = "Select job_no,doc_no from HCBItmReqPayment where branch='" + EscapeSql(Profile.pBranch) + "' and doc_no='" + EscapeSql(docno) + "'";

            if (!sqlFinance.OpenTable("JobCheck", sql, ref ds))
            {
                StdMsgBox.GeneralInfo(sqlFinance.GetErrorMsg);
                return;
            }

            // dr is set only when rows exist; otherwise the caller's value is left as it was.
            if (ds.Tables["JobCheck"].Rows.Count > 0)
            {
                dr = ds.Tables["JobCheck"].Select();
            }



        }

        /// <summary>
        /// Adds one job from a payment request to the job list, with its transaction type read from
        /// JCOMBINE.
        /// </summary>
        private void GetJobinfo(string jobno)
        {
            string sql = "";

            DataRow pDR = null;

            try
            {

                sql = "Select Job_No, SUB_JOB, [Date] as CreateDate, Trx_Type  from JCOMBINE where job_no='" + EscapeSql(jobno) + "'  order by [Date]";

                if (!sqlWork.OpenTable("JobListing", sql, ref ds))
                {
                    StdMsgBox.OpenTableErr(sqlWork.GetErrorMsg, "JobListing");
                    return;
                }

                //------Specify trx_type Into Text.------------
                if (!ds.Tables["JobListing"].Columns.Contains("transactiontype")) ds.Tables["JobListing"].Columns.Add("transactiontype", System.Type.GetType("System.String"));

                foreach (DataRow ddr in ds.Tables["JobListing"].Rows)
                {
                    // Codes 1 to 9 get a name. Any other code leaves transactiontype empty, which
                    // becomes an empty trx_type below.
                    switch (ddr["trx_type"].ToString().Trim())
                    {
                        case "1": ddr["transactiontype"] = "IMPORT";
                            break;

                        case "2": ddr["transactiontype"] = "EXPORT";
                            break;

                        case "3": ddr["transactiontype"] = "T/SHIPMENT";
                            break;

                        case "4": ddr["transactiontype"] = "TRANSIT";
                            break;

                        case "5": ddr["transactiontype"] = "LOCAL";
                            break;

                        case "6": ddr["transactiontype"] = "WAREHOUSE";
                            break;

                        case "7": ddr["transactiontype"] = "FORWANDING";
                            break;

                        case "8": ddr["transactiontype"] = "BONDED";
                            break;

                        case "9": ddr["transactiontype"] = "BONDED WITH";
                            break;
                    }
                }

                // Check Job No is already exist in this list or not.
                if (!DataUtil.FindRec(ref pDR, ds, "JobInfoClone", "job_no='" + jobno + "' and doc_no='" + txtDoc.Text.ToString().Trim() + "' and source='" + txtSource.Text.ToString().Trim() + "' "))
                {
                    DataRow r = ds.Tables["JobInfoClone"].NewRow();
                    r["branch"] = Profile.pBranch;
                    r["source"] = txtSource.Text;
                    r["doc_no"] = txtDoc.Text;
                    r["job_no"] = jobno;
                    r["sub_job"] = "00";

                    DataRow dr = null;
                    if (DataUtil.FindRec(ref dr, ds, "JobListing", "job_no='" + jobno + "'" ))
                    {

                        r["trx_type"] = dr["transactiontype"].ToString();

                    }
                    else
                    {
                        r["trx_type"] = "";
                    }
                    r["select"] = false;
                    ds.Tables["JobInfoClone"].Rows.Add(r);
                }

            }
            catch (Exception ex)
            {
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "GetJobinfo");
            }
        }

        private void LoadUgRequestInfo()
        {
            try
            {
                CreateReqTable();
                if (!AssignRequestinfo()) return;

                // Bound after the rows load, and the total is then taken from the grid.
                ugReqPayment.DataSource = ds.Tables["CBClone"];


                double amt = UWinGridUtil.CalTotal(ref ugReqPayment, "amount");
                txtTotal.Text = amt.ToString(FinancialSetting.AmountFormat);


            }
            catch (System.Exception err)
            {
                StdMsgBox.GeneralErr(err.Source + "\n" + err.Message, "LoadUgRequestInfo");
            }

        }
        private void CreateReqTable()
        {
            // Built once like JobInfoClone; later calls only clear the rows, so the bound grid
            // keeps its columns.
            if (!ds.Tables.Contains("CBClone"))
            {

                ds.Tables.Add("CBClone");

                ds.Tables["CBClone"].Columns.Add("branch", System.Type.GetType("System.String"));
                ds.Tables["CBClone"].Columns.Add("inv_source", System.Type.GetType("System.String"));
                ds.Tables["CBClone"].Columns.Add("inv_doc", System.Type.GetType("System.String"));
                ds.Tables["CBClone"].Columns.Add("source", System.Type.GetType("System.String"));
                ds.Tables["CBClone"].Columns.Add("doc_no", System.Type.GetType("System.String"));
                ds.Tables["CBClone"].Columns.Add("cb_type", System.Type.GetType("System.String"));
                ds.Tables["CBClone"].Columns.Add("batch_no", System.Type.GetType("System.String"));
                ds.Tables["CBClone"].Columns.Add("inv_rate", System.Type.GetType("System.Double"));
                ds.Tables["CBClone"].Columns.Add("inv_curr", System.Type.GetType("System.String"));
                ds.Tables["CBClone"].Columns.Add("amount", System.Type.GetType("System.Double"));
                //--------additional Columns-------
                ds.Tables["CBClone"].Columns.Add("gainloss", System.Type.GetType("System.String"));
                ds.Tables["CBClone"].Columns.Add("trx_type", System.Type.GetType("System.String"));

            }
            else
                ds.Tables["CBClone"].Rows.Clear();
        }
	}
}
