/*
 * Handles the job and payment-request parts of an AP document, using the shared DataSet ds as
 * common state. JobInfoClone holds the document's jobs and CBClone holds its payment requests;
 * LoadUgJobInfo and LoadUgRequestInfo rebuild them from the saved DMAPJob and HCBItm rows (or
 * leave them empty while adding) and bind them to the grids. The add buttons pick jobs, or posted
 * payment requests that still have an outstanding amount, through lookup dialogs. Picking a
 * request also adds its linked jobs from JCOMBINE and merges its lines into APItm by GL code.
 * LoadDOItmTable separately loads the branch's DOItm rows joined to their PRCost lines.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using ra.ce.common;
using ra.ce.fin.finLib;
using ra.ce.fin.purchaseLib;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using ra.ce.fin.glLib;
using Infragistics.Win;
using ra.ce.fin.CargoCareJob;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	public partial class frmAPEntries : System.Windows.Forms.Form
	{
        /// <summary>
        /// Escapes a value for a single-quoted SQL literal by doubling each quote, so O'Neil
        /// becomes O''Neil; null becomes an empty string rather than throwing.
        /// </summary>
        private static string QuoteSql(string value)
        {
            if (value == null) return "";
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Loads the current branch's DOItm rows into ds, keeping only rows with a PRCost line that
        /// matches on vendor, PO source, PO number, line number and product code. Returns false
        /// after showing the database error, so callers can stop loading.
        /// </summary>
        private bool LoadDOItmTable()
		{
			sql = "Select *,PRCost.Unit_price From DOItm INNER JOIN PRCost ON DoItm.Vendor = PrCost.Vendor and DOItm.po_source = PrCost.Po_source and DoItm.PO_doc = PrCost.Po_No and DoItm.Ref_no = PRCost.Line_no " +
						" AND PRCost.prod_code = DOItm.prod_code " + 
						" where DoItm.branch = '" + QuoteSql(Profile.pBranch) + "' Order by DOItm.line_no";
			// The DOItm adapter is prepared before OpenTable, which receives it by ref together
			// with the table.
			PurchaseAdapter.SetDOItmAdapter();
			if (!ceSqlMethod.sqlFinance.OpenTable("DOItm", sql, ref ds, ref PurchaseAdapter.adDOItm))
			{
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "DOItm");
				return false;
			}
			return true;
		}

        private void butPrint_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the adjustment document dialog for the invoice source and number in the active
        /// ugOrgDoc row. Any exception, such as a missing active row or cell, is shown in a message
        /// box and not passed on.
        /// </summary>
        private void GetDocDetail()
        {
            string source = "";
            string doc = "";

            try
            {
                source = ugOrgDoc.ActiveRow.Cells["inv_source"].Value.ToString() ;
                doc = ugOrgDoc.ActiveRow.Cells["inv_doc"].Value.ToString();

                frmAdjDoc form = new frmAdjDoc(source, doc);
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "GetJobDetail");
            }
        }
			
		/// <summary>
		/// Opens the detail dialog only for the Info cell button on a top-band row; clicks in child
		/// bands or other button columns do nothing.
		/// </summary>
		private void ugOrgDoc_ClickCellButton(object sender, CellEventArgs e)
		{
			if(ugOrgDoc.ActiveRow == null) return;
			if (ugOrgDoc.ActiveRow.Band.Index != 0) return;
            if (e.Cell.Column.Key == "Info")
            {
                GetDocDetail();
            }
		}

		/// <summary>
		/// Sets the due date to the transaction date plus the term in days. For example, a term of
		/// 30 puts the due date 30 days after the transaction date. A blank term leaves the due
		/// date unchanged.
		/// </summary>
		private void trxDate_TextChanged(object sender, System.EventArgs e)
		{
			if(txtTerm.Text != "")
				DueDate.Value = trxDate.Value.AddDays(ConvertUtil.ConvertStrToDouble(txtTerm.Text)) ;		
		}

        /// <summary>
        /// Adds a job chosen in the job search dialog to JobInfoClone for the current document.
        /// This runs only when the job-related setting is on and the operation link is CC.
        /// JobInfoClone must already exist, which CreateTable ensures.
        /// </summary>
        private void butAddJob_Click(object sender, EventArgs e)
        {
            if (SystemSetting.bJobRelated == true && SystemSetting.sOpLink != "N" && SystemSetting.sOpLink == "CC")
            {
                // Leftover JobListing rows from an earlier lookup are cleared before the search.
                if (ds.Tables.Contains("JobListing"))
                    ds.Tables["JobListing"].Rows.Clear();

                // Each job row is keyed to the document number, so a document number is required
                // before a job can be attached.
                if (txtDoc.Text == "")
                {
                    MessageBox.Show("Doc No cannot be blank!", "Error");
                    return;
                }

                CCJobSearchForm form = new CCJobSearchForm();
                form.title = "Cargo Care- Job Listing ";
                form.criteria = "";
                form.ShowDialog();

                if (form.bSelected == true)
                {
                    // The search dialog returns job number, sub job and transaction type at
                    // positions 0, 1 and 3 of sSelected.
                    string job_no = form.sSelected[0];
                    string sub_job = form.sSelected[1];
                    string transactiontype = form.sSelected[3];

                    DataRow rDelete = null;

                    // A job is a duplicate only when job, sub job, document and source all match.
                    // The same job with another sub job is added as a separate row.
                    if (!DataUtil.FindRec(ref rDelete, ds, "JobInfoClone", "job_no='" + job_no + "' and sub_job='" + sub_job + "' and doc_no='" + txtDoc.Text + "' and source='" + txtSource.Text + "' "))
                    {
                        DataRow r = ds.Tables["JobInfoClone"].NewRow();

                        r["branch"] = Profile.pBranch;
                        r["source"] = txtSource.Text;
                        r["doc_no"] = txtDoc.Text;
                        r["job_no"] = job_no;
                        r["sub_job"] = sub_job;
                        r["trx_type"] = transactiontype;
                        // Rows start unticked; the select flag only marks rows for
                        // butDelJob_Click.
                        r["select"] = false;
                        ds.Tables["JobInfoClone"].Rows.Add(r);
                    }
                    else
                        StdMsgBox.GeneralInfo("Job no : " + job_no + " already exist in the job list.");
                }
            }
        }

        /// <summary>
        /// Deletes every ticked JobInfoClone row, together with the DMAPJob rows for the same
        /// document, source, job number and branch. The DMAPJob match does not include sub job, so
        /// every sub job of that job is removed from DMAPJob. With nothing ticked, only a notice is
        /// shown.
        /// </summary>
        private void butDelJob_Click(object sender, EventArgs e)
        {
            DataRow[] aryDelJob;
            DataRow[] aryAPJob;

            // Select returns an array, so rows can be deleted inside the loop without changing the
            // collection being iterated.
            aryDelJob = ds.Tables["JobInfoClone"].Select("select=true");

            if (aryDelJob.Length > 0)
            {
                foreach (DataRow rDelJob in aryDelJob)
                {
                        aryAPJob = ds.Tables["DMAPJob"].Select("doc_no='" + rDelJob["doc_no"].ToString() + "' and source='" + rDelJob["source"].ToString() + "' and job_no='" + rDelJob["job_no"].ToString() + "' and branch='" + Profile.pBranch + "'");

                        if (aryAPJob.Length > 0)
                        {
                            foreach (DataRow r in aryAPJob)
                                r.Delete();
                        }

                        // The JobInfoClone row is deleted after its DMAPJob rows, because its
                        // field values are needed to build the DMAPJob filter.
                        rDelJob.Delete();
                }
            }
            else
            {
                StdMsgBox.GeneralInformation("Please select record to delete!", "Information");
            }
        }

        /// <summary>
        /// Rebuilds JobInfoClone from scratch and binds it to ugJobInfo. When AssignJobinfo fails,
        /// the grid keeps its previous data source.
        /// </summary>
        private void LoadUgJobInfo()
        {
            try
            {
                CreateTable();

                if (!AssignJobinfo())
                    return;

                ugJobInfo.DataSource = ds.Tables["JobInfoClone"];
            }
            catch (Exception ex)
            {
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message , "LoadUgAdvPayment");
            }
        }

        /// <summary>
        /// Creates JobInfoClone with its seven columns the first time; on later calls it keeps the
        /// schema and only empties the rows, so grid bindings stay valid.
        /// </summary>
        private void CreateTable()
        {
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
        /// Copies each saved DMAPJob row into JobInfoClone and fills in its transaction type from
        /// JCOMBINE. In add mode it returns true without copying, so a new document starts with no
        /// jobs. Returns false on a query failure or exception.
        /// </summary>
        private bool AssignJobinfo()
        {
            bool bChange = false;

            DataRow[] aryVesRef = null;

            try
            {
                if (bAdd)
                    return true;

                foreach (DataRow dr in ds.Tables["DMAPJob"].Rows)
                {

                    DataRow r = ds.Tables["JobInfoClone"].NewRow();
                    r["branch"] = dr["branch"];
                    r["source"] = dr["source"];
                    r["doc_no"] = dr["doc_no"];
                    r["job_no"] = dr["job_no"];
                    r["sub_job"] = dr["sub_job"];

                    // Rows with a blank job number skip the lookup, so their trx_type stays null.
                    if (r["job_no"].ToString() != "")
                    {
                        // Only the job number is matched, not the sub job. The query has no ORDER
                        // BY, so the type is read from whichever row comes back first.
                        String TrxTypeStr = "Select Job_No, SUB_JOB,Trx_Type  from JCOMBINE where job_no='" + QuoteSql(r["job_no"].ToString()) + "' ";

                        if (!ceSqlMethod.sqlWork.OpenTable("TrxTypeJob", TrxTypeStr, ref ds))
                        {
                            StdMsgBox.OpenTableErr(ceSqlMethod.sqlWork.GetErrorMsg, "JobListing");
                            return false;
                        }

                        
                        DataRow[] aryCheck = ds.Tables["TrxTypeJob"].Select();
                        if (aryCheck.Length > 0)
                        {
                            // This mapping knows only two codes. Code 1 becomes IMPORT, code 2
                            // becomes EXPORT, any other code becomes OTHERS, and a job with no
                            // JCOMBINE rows gets an empty type.
                            if (aryCheck[0]["Trx_Type"].ToString() == "1")
                            {
                                r["trx_type"] = "IMPORT";
                            }
                            else if (aryCheck[0]["Trx_Type"].ToString() == "2")
                            {
                                r["trx_type"] = "EXPORT";
                            }
                            else
                            {
                                r["trx_type"] = "OTHERS";
                            }
                        }
                        else
                        {
                            r["trx_type"] = "";
                        }
                    }

                    r["select"] = false;
                    ds.Tables["JobInfoClone"].Rows.Add(r);
                }

                bChange = true;
            }
            catch (Exception ex)
            {
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "AssignJobinfo");
                bChange = false;
            }
            return bChange;
        }

        /// <summary>
        /// Sets up the job grid: branch, source and document number are hidden, and sorting by
        /// several columns is allowed.
        /// </summary>
        private void ugJobInfo_InitializeLayout(object sender, InitializeLayoutEventArgs e)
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

            // Every column is locked here first. The select checkbox is unlocked afterwards, so
            // that step must stay after this loop or the checkbox becomes read-only too.
            foreach (UltraGridBand band in e.Layout.Bands)
            {
                foreach (UltraGridColumn col in band.Columns)
                {
                    col.CellActivation = Activation.NoEdit;
                }
            }

            e.Layout.Bands[0].Columns["select"].Header.Caption = "Select";
            e.Layout.Bands[0].Columns["select"].Width = 60;
            e.Layout.Bands[0].Columns["Select"].CellActivation = Activation.AllowEdit;
        }

        /// <summary>
        /// Lets the user attach a posted payment request to the invoice. It needs a document number
        /// and runs only when the job-related setting is on and the operation link is CC. A chosen
        /// request adds one CBClone row, its linked jobs and its GL lines, and then refreshes the
        /// total.
        /// </summary>
        private void btnNewReqPayment_Click(object sender, EventArgs e)
        {
            string sql = "";

            if (txtDoc.Text == "")
            {
                MessageBox.Show("Doc No cannot be blank!", "Error");
                return;
            }

            if (SystemSetting.bJobRelated == true && SystemSetting.sOpLink != "N" && SystemSetting.sOpLink == "CC")
            {
                string strCustCode = "";
                // When a vendor is already entered, the lookup is limited to requests for that
                // vendor.
                if (txtVen.Text.ToString().Trim() != "")
                {
                    strCustCode = " and c.cust_code='" + QuoteSql(txtVen.Text.ToString().Trim()) + "' ";
                }

                // Outstanding amount is the request amount minus the sum of its HCBItm lines, both
                // rounded to two decimals. For example, a 500.00 request with 200.00 already
                // applied shows 300.00, and one with 500.00 applied drops out through the > 0
                // condition. Only posted requests with cb_type P and trx_type R that have lines in
                // HCBItmReqPayment are listed.
                sql = " select c.doc_no,c.source,c.batch_no,c.cb_type,c.curr,c.cust_code,c.doc_date, c.rate,cast(c.amount " +
                      " as decimal(10,2)) -cast(isnull(h.amount,0)  as decimal(10,2)) as amount " +
                      " from cbboth c  left outer JOIN " +
                                  " (select distinct doc_no,batch_no,source,cb_type,branch,trx_type, " +
                                  " sum(amount) as amount " +
                                  " from hcbitm " +
                                  " group by doc_no,batch_no,source,cb_type,branch,trx_type " +
                                  " )  h on h.branch=c.branch and h.doc_no = c.doc_no and h.source=c.source and h.batch_no=c.batch_no and h.trx_type=c.trx_type " +
                      " where c.branch='" + QuoteSql(Profile.pBranch) + "' " +
                      " AND (c.cb_type = 'P') AND (c.trx_type='R') and c.posted='1'  and c.doc_no in (select doc_no from HCBItmReqPayment) " +
                      "  and ((cast(c.amount  as decimal(10,2)) -cast(isnull(h.amount,0)  as decimal(10,2))) > 0) " + strCustCode +
                      " order by c.doc_date ";

                if (!ceSqlMethod.sqlFinance.OpenTable("RequestHdr", sql, ref ds))
                {
                    StdMsgBox.GeneralInfo(ceSqlMethod.sqlFinance.GetErrorMsg);
                }
                else
                {
                    frmLookup frmSearch = new frmLookup();
                    // The lookup's column order fixes the sSelected positions used below: 0
                    // source, 1 doc_no, 2 doc_date, 3 cust_code and 4 amount.
                    frmSearch.FillList("Lookup Table - Document Files", ds.Tables["RequestHdr"], "",
                        "source,doc_no,doc_date,cust_code,amount",
                        "Source,Doc No,Doc Date,Vendor,Amount",
                        "25,25,30,15,25",",,,,,");

                    frmSearch.ShowDialog();

                    if (frmSearch.bSelect == true)
                    {
                        // The request's vendor code overwrites the vendor box, so the invoice
                        // follows the chosen request.
                        txtVen.Text = frmSearch.sSelected[3].ToString().Trim();

                        DataRow[] aryDelCBClone = ds.Tables["CBClone"].Select("doc_no='" + frmSearch.sSelected[1].ToString().Trim() + "' and source='" + frmSearch.sSelected[0].ToString().Trim() + "' and branch='" + Profile.pBranch + "' and inv_source='" + txtSource.Text.ToString().Trim() + "' and inv_doc='" + txtDoc.Text.ToString().Trim() + "'");
                        // Only one CBClone row is kept per request and invoice pair. When the row
                        // already exists, the job and line steps after this block are skipped.
                        if (aryDelCBClone.Length == 0)
                        {
                            DataRow r = ds.Tables["CBClone"].NewRow();
                            r["branch"] = Profile.pBranch;
                            r["inv_source"] = txtSource.Text.ToString().Trim();
                            r["inv_doc"] = txtDoc.Text.ToString().Trim();
                            r["doc_no"] = frmSearch.sSelected[1].ToString().Trim();
                            r["source"] = frmSearch.sSelected[0].ToString().Trim();
                            r["trx_type"] = "R";
                            r["cb_type"] = "P";  
                            // With a single-currency setup, the row uses rate 1 and the default
                            // currency; otherwise it takes the invoice's rate and currency from
                            // the form.
                            r["inv_rate"] = FinancialSetting.bSingleCurr == true ? 1 : ConvertUtil.ConvertStrToDouble(NumRate.Text.ToString());
                            r["inv_curr"] = FinancialSetting.bSingleCurr == true ? FinancialSetting.sDefaultCurr : txtCurrency.Text.ToString().Trim();
                            // The outstanding amount comes back from the lookup as text and is
                            // converted when stored in the Double amount column.
                            r["amount"] = frmSearch.sSelected[4].ToString().Trim();
                            r["batch_no"] = "999";
                            r["gainloss"] = "0";
                            ds.Tables["CBClone"].Rows.Add(r);
                        }
                        else
                            return;

                        DataRow[] aryCheck = null;
                        // Jobs linked to the request are found by document number only. aryCheck
                        // stays null when the query fails or finds nothing, and then no jobs are
                        // added.
                        CheckJobNo(frmSearch.sSelected[1], ref aryCheck);
                        if(aryCheck != null)
                        {
                            int counter = 0;
                            while (counter < aryCheck.Length)
                            {
                                GetJobinfo(aryCheck[counter]["job_no"].ToString().Trim());
                                counter++;
                            }
                        }

                        // Adds the request's lines to APItm and merges lines that share a GL code.
                        GetItemRequest(frmSearch.sSelected[1].ToString().Trim(), frmSearch.sSelected[0].ToString().Trim());

                        // The total is recomputed from the grid's amount column, so it covers
                        // every request attached so far.
                        Double total = UWinGridUtil.CalTotal(ref ugReqPayment, "amount");
                        txtTotal.Text = total.ToString(FinancialSetting.AmountFormat);                        
                    }
                }
            }
        }

        /// <summary>
        /// Fills dr with the HCBItmReqPayment rows of the given document in the current branch,
        /// each carrying its job number. The query does not filter by source. On a query error it
        /// shows the message, and when no rows are found it leaves dr unchanged.
        /// </summary>
        private void CheckJobNo(string docno, ref DataRow[] dr)
        {
            string sql = "";
            sql = "Select job_no,doc_no from HCBItmReqPayment where branch='" + QuoteSql(Profile.pBranch) + "' and doc_no='" + QuoteSql(docno) + "'";
            if (!ceSqlMethod.sqlFinance.OpenTable("JobCheck", sql, ref ds))
            {
                StdMsgBox.GeneralInfo(ceSqlMethod.sqlFinance.GetErrorMsg);
            }
            else
            {
                if (ds.Tables["JobCheck"].Rows.Count > 0)
                {
                    dr = ds.Tables["JobCheck"].Select();
                }   
            }
        }

        /// <summary>
        /// Adds a job linked to a payment request to JobInfoClone. It loads the job's JCOMBINE rows
        /// into JobListing by date, labels their type codes, and adds a row with sub job 00 when
        /// the job is not yet listed for this document. Errors are shown, not thrown.
        /// </summary>
        private void GetJobinfo(string jobno)
        {
            string sql = "";
            DataRow rDelete = null;

            try
            {
                sql = "Select Job_No, SUB_JOB, [Date] as CreateDate, Trx_Type  from JCOMBINE where job_no='" + QuoteSql(jobno) + "'  order by [Date]";

                if (!ceSqlMethod.sqlWork.OpenTable("JobListing", sql, ref ds))
                {
                    StdMsgBox.OpenTableErr(ceSqlMethod.sqlWork.GetErrorMsg, "JobListing");
                    return;
                }

                // The label column is added only once, because JobListing can be reused across
                // calls.
                if (!ds.Tables["JobListing"].Columns.Contains("transactiontype"))
                    ds.Tables["JobListing"].Columns.Add("transactiontype", System.Type.GetType("System.String"));

                foreach (DataRow dr in ds.Tables["JobListing"].Rows)
                {
                    // Codes 1 to 9 get readable labels. Any other code leaves transactiontype
                    // null, which reads back as an empty string below.
                    switch (dr["trx_type"].ToString().Trim())
                    {
                        case "1":
                            dr["transactiontype"] = "IMPORT";
                            break;

                        case "2":
                            dr["transactiontype"] = "EXPORT";
                            break;

                        case "3":
                            dr["transactiontype"] = "T/SHIPMENT";
                            break;

                        case "4":
                            dr["transactiontype"] = "TRANSIT";
                            break;

                        case "5":
                            dr["transactiontype"] = "LOCAL";
                            break;

                        case "6":
                            dr["transactiontype"] = "WAREHOUSE";
                            break;

                        case "7":
                            dr["transactiontype"] = "FORWANDING";
                            break;

                        case "8":
                            dr["transactiontype"] = "BONDED";
                            break;

                        case "9":
                            dr["transactiontype"] = "BONDED WITH";
                            break;
                    }
                }

                // This duplicate check ignores sub job. A job already added by hand under any sub
                // job therefore blocks this automatic row.
                if (!DataUtil.FindRec(ref rDelete, ds, "JobInfoClone", "job_no='" + jobno + "' and doc_no='" + txtDoc.Text.ToString().Trim() + "' and source='" + txtSource.Text.ToString().Trim() + "' "))
                {
                    DataRow r = ds.Tables["JobInfoClone"].NewRow();

                    r["branch"] = Profile.pBranch;
                    r["source"] = txtSource.Text;
                    r["doc_no"] = txtDoc.Text;
                    r["job_no"] = jobno;
                    r["sub_job"] = "00";

                    DataRow rTrxType = null;

                    // The transaction type comes from the JobListing row that FindRec matches for
                    // this job; when none is found, the type is blank.
                    if(DataUtil.FindRec(ref rTrxType, ds, "JobListing", "job_no='" + jobno + "'"))
                    {
                        r["trx_type"] = rTrxType["transactiontype"].ToString();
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

        /// <summary>
        /// Rebuilds CBClone from the saved request rows, binds it to ugReqPayment and recalculates
        /// the total. When AssignRequestinfo fails, the binding and total are left unchanged.
        /// </summary>
        private void LoadUgRequestInfo()
        {
            try
            {
                CreateReqTable();

                if (!AssignRequestinfo())
                    return;
                ugReqPayment.DataSource = ds.Tables["CBClone"];
                Double total = UWinGridUtil.CalTotal(ref ugReqPayment, "amount");
                txtTotal.Text = total.ToString(FinancialSetting.AmountFormat);
            }
            catch (Exception ex)
            {
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message , "LoadUgRequestInfo");
            }
        }


        /// <summary>
        /// Creates CBClone the first time with rate and amount typed as Double; on later calls it
        /// only clears the rows. btnNewReqPayment_Click needs this table to exist before it adds
        /// rows.
        /// </summary>
        private void CreateReqTable()
        {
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
                ds.Tables["CBClone"].Columns.Add("gainloss", System.Type.GetType("System.String"));
                ds.Tables["CBClone"].Columns.Add("trx_type", System.Type.GetType("System.String"));
            }
            else
                ds.Tables["CBClone"].Rows.Clear();
        }

        /// <summary>
        /// Copies each saved HCBItm row into CBClone field by field. In add mode it returns true
        /// with no rows, so a new document starts with no requests.
        /// </summary>
        private bool AssignRequestinfo()
        {
            bool bChange = false;

            DataRow[] aryVesRef = null;
            try
            {
                if (bAdd)
                    return true;
                foreach (DataRow dr in ds.Tables["HCBItm"].Rows)
                {

                    DataRow r = ds.Tables["CBClone"].NewRow();
                    r["branch"] = dr["branch"];                    
                    // Inv_source still finds the inv_source column, because DataTable column
                    // lookup falls back to a case-insensitive match.
                    r["Inv_source"] = dr["inv_source"];
                    r["inv_doc"] = dr["inv_doc"];
                    r["source"] = dr["source"];
                    r["doc_no"] = dr["doc_no"];
                    r["cb_type"] = dr["cb_type"];
                    r["batch_no"] = dr["batch_no"];
                    r["inv_rate"] = dr["inv_rate"];
                    r["inv_curr"] = dr["inv_curr"];
                    r["amount"] = dr["amount"];
                    r["gainloss"] = dr["gainloss"];
                    r["trx_type"] = dr["trx_type"];
                    ds.Tables["CBClone"].Rows.Add(r);                    
                }

                bChange = true;
            }
            catch (Exception ex)
            {
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "AssignRequestinfo");
                bChange = false;
            }
            return bChange;
        }

        /// <summary>
        /// Shows only source, document number and outstanding amount, with the amount right-aligned
        /// in #,##0.00 format. All other columns are hidden and every column is read-only, so
        /// requests can be added but not edited in place.
        /// </summary>
        private void ugReqPayment_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            e.Layout.Override.MaxSelectedRows = 1;
            e.Layout.AutoFitColumns = true;
            e.Layout.Override.CellAppearance.TextTrimming = TextTrimming.Word;

            e.Layout.Bands[0].Columns["branch"].Hidden = true;
            e.Layout.Bands[0].Columns["inv_source"].Hidden = true;
            e.Layout.Bands[0].Columns["inv_doc"].Hidden = true;
            e.Layout.Bands[0].Columns["batch_no"].Hidden = true;
            e.Layout.Bands[0].Columns["cb_type"].Hidden = true;
            e.Layout.Bands[0].Columns["trx_type"].Hidden = true;
            e.Layout.Bands[0].Columns["inv_curr"].Hidden = true;
            e.Layout.Bands[0].Columns["inv_rate"].Hidden = true;
            e.Layout.Bands[0].Columns["gainloss"].Hidden = true;

            e.Layout.Bands[0].Columns["source"].Header.Caption = "Source";
            e.Layout.Bands[0].Columns["source"].Width = 40;
            e.Layout.Bands[0].Columns["source"].Header.VisiblePosition = 0;

            e.Layout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
            e.Layout.Bands[0].Columns["doc_no"].Width = 130;
            e.Layout.Bands[0].Columns["doc_no"].Header.VisiblePosition = 1;

            e.Layout.Bands[0].Columns["amount"].Header.Caption = "Amount Outstanding";
            e.Layout.Bands[0].Columns["amount"].Width = 100;
            e.Layout.Bands[0].Columns["amount"].Format = "#,##0.00";
            e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["amount"].Header.VisiblePosition = 3;

            foreach (UltraGridBand band in e.Layout.Bands)
            {
                foreach (UltraGridColumn col in band.Columns)
                {
                    col.CellActivation = Activation.NoEdit;
                }
            }
        }

        /// <summary>
        /// Loads the lines of one payment request and merges them into the invoice's APItm lines,
        /// keeping one line per GL code. For example, request lines of 100 and 50 on the same GL
        /// code, or on a GL code already on the invoice, end up as one line whose amount grows by
        /// 150.
        /// </summary>
        private void GetItemRequest(string docno, string source)
        {
            string sql = "";

            sql = "Select * from HCBItmReqpayment where branch='" + QuoteSql(Profile.pBranch) + "' and doc_no='" + QuoteSql(docno) + "' and source='" + QuoteSql(source) + "'";
            if (!ceSqlMethod.sqlFinance.OpenTable("HCBItmReqpayment", sql, ref ds))
            {
                StdMsgBox.GeneralInfo(ceSqlMethod.sqlFinance.GetErrorMsg);
            }
            else
            {
                if (ds.Tables["HCBItmReqpayment"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables["HCBItmReqpayment"].Rows) 
                    {
                        DataRow[] r;
                        Double amount;
                        DataRow dr1 = null;
                        // The match uses the invoice's branch, batch, source, document and GL
                        // code, so lines from different requests that share a GL code are
                        // combined.
                        r = ds.Tables["APItm"].Select("branch='" + Profile.pBranch + "' and batch_no='" + this.HardCodeBatchNo + "' and source='" + this.txtSource.Text + "' and doc_no='" + this.txtDoc.Text + "' and gl_code='" + dr["gl_code"].ToString().Trim() + "'");
                        if (r.Length == 0)
                        {
                            dr1 = ds.Tables["APItm"].NewRow();
                            dr1["branch"] = Profile.pBranch;
                            dr1["batch_no"] = this.HardCodeBatchNo;
                            dr1["source"] = this.txtSource.Text;
                            dr1["doc_no"] = this.txtDoc.Text;
                            dr1["vendor"] = this.txtVen.Text;
                            // A new line takes its number from DataUtil.GetMaxLineNo over the
                            // current APItm rows. Vendor, currency and rate are copied from the
                            // form as they are at the time of the click.
                            dr1["line_no"] = DataUtil.GetMaxLineNo(ds.Tables["APItm"], "line_no");
                            dr1["currency"] = this.txtCurrency.Text;
                            dr1["rate"] = ConvertUtil.ConvertStrToDouble(this.NumRate.Text) ;
                            dr1["gl_code"] = dr["gl_code"].ToString().Trim();
                            dr1["gl_desc"] = dr["descr"].ToString().Trim();
                            dr1["amount"] = Convert.ToDouble(dr["amount"].ToString().Trim());
                            ds.Tables["APItm"].Rows.Add(dr1);
                        }
                        else
                        {
                            dr1 = r[0];
                            // An existing line keeps its description and line number; only the
                            // request amount is added to its amount.
                            amount = Convert.ToDouble(dr1["amount"]) + Convert.ToDouble(dr["amount"].ToString().Trim());
                            dr1["amount"] = amount;
                        }
                    }                    
                }
            }
        }
    }
}
