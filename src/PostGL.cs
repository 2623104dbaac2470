/*
 * Posts one accounts-payable document into history and general-ledger tables. Start loads the AP
 * header, item and DMAPBoth rows, plus empty GL and history tables, into the shared DataSet. It
 * then checks the document, turns each item into an HAPItm row and an HGLItm line, and builds the
 * GL and AP history headers with a balancing vendor line. All of this is done on in-memory
 * DataTables until UpdateAllTb writes every table inside one finance transaction, rolling back on
 * the first failed update. The steps share state through instance fields and the static
 * HardCodeBatch, so they rely on the call order in Start, and they report failure by returning
 * false, mostly with a message in errMsg.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using ra.ce.fin.glLib;
using ra.ce.common;
using ra.ce.fin.finLib;
using ra.ce.fin.apLib;
using ra.ce.fin.finMasterLib;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// Holds the state of one posting run: Start and the steps it calls fill the fields as the
	/// document moves through them.
	/// </summary>
	public class PostGL{ 
        /// <summary>
        /// Shared working set: every source, history and GL table is opened into it under its table
        /// name, and the steps read and add rows by those names.
        /// </summary>
        public DataSet ds = new DataSet();
        /// <summary>
        /// Static, so one value is shared by all instances; AssignVar overwrites it with the
        /// document's batch_no before any history or GL row is built.
        /// </summary>
        private static string HardCodeBatch = "999";
        /// <summary>
        /// Read by the caller after Start returns false; most steps put their own name in front of
        /// the exception text.
        /// </summary>
        public string errMsg = "";
        /// <summary>
        /// Taken from the sBranch argument of Start and written into HGLItm rows, while the source
        /// queries in LoadTrxTable filter on Profile.pBranch.
        /// </summary>
        private string branch = "";
        private string source = "";
        private string doc = "";
        private string vendor = "";
        /// <summary>
        /// Defaults to today until AssignVar reads doc_date from the header; it is also the date
        /// passed to GLSqlUtil.UpdateGLSumTb.
        /// </summary>
        private DateTime docDate = DateTime.Today;      // Post  At Doc Date
        private DateTime trxDate = DateTime.Today;
        private string curr = "";        // Curr or HomeCurr
        private double rate = 1;          // Rate or 1
        /// <summary>
        /// Recomputed by AssignVar, SaveHGLHdr and SaveHAPHdr in turn; the value left by SaveHGLHdr
        /// is the one negated for the vendor line.
        /// </summary>
        private double amount = 0;        // Total Add Amount from Itm

        // Vendor G/L Account Info
        private string custGLCode = "";
        /// <summary>
        /// Filled together with custGLCode by GetAccountInfo and used by ProcessHdr for the
        /// vendor's balancing ledger line.
        /// </summary>
        private string custGLDesc = "";
        /// <summary>
        /// Next line_no for HGLItm; it advances only when InsertHGLItm adds a new row, so lines
        /// merged in summary mode do not use up numbers.
        /// </summary>
        private int iLineNo = 1;
                         
        #region Default
        public PostGL()
        {
        }
        #endregion
        
        #region Start
        /// <summary>
        /// Runs the posting in a fixed order, because each step depends on tables or fields set by
        /// the earlier ones: ProcessHdr needs the HAPItm rows built by ProcessItm and the vendor
        /// account fetched by GetAccountInfo. It returns false at the first failed step, and
        /// nothing is written to the database before UpdateAllTb.
        /// </summary>
        public bool Start(string sBranch, string sSource, string sDocNo,
                     string sVendor){
            bool result = false;
            branch = sBranch;
            source = sSource;
            doc = sDocNo;
            vendor = sVendor;
            try{
                if (!LoadTable()) return result;
                if (!AssignVar()) return result;
                if (!ChkValidate()) return result;
                if (!GetAccountInfo()) return result;
                if (!ProcessItm()) return result;
                if (!ProcessHdr()) return result;
                result = UpdateAllTb();
                if (result)
                {
                    // Activity logging runs only after a successful commit, and it uses the
                    // history header row that SaveHAPHdr added.
                    FinanceTransActv transActv = new FinanceTransActv();
                    transActv.SaveTransActivities(ds.Tables["HAPHdr"].Rows[0], "AP", TransActv_Tables.APActivities, false, true);
                }
            }
            catch (Exception err){
                errMsg = "PostingProcess\n" + err.Source + "\n" + err.Message;
                result = false;
            }
            return result;
        }
        #endregion
        
        #region LoadTable
        /// <summary>
        /// Opens the transaction tables first and then the empty target tables; either failure
        /// stops the load, with errMsg already set by the inner method.
        /// </summary>
        private bool LoadTable(){
            bool result = false;
            try{
                if (!LoadTrxTable()) return result;
                if (!LoadGLTable()) return result;
                result = true;
            }
            catch (Exception err){
                errMsg = "LoadTable\n" + err.Source + "\n" + err.Message;
                result = false;
            }
            return result;
        }
        #endregion

        #region SqlQuote
        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted literal, both in the SQL text
        /// and in DataTable.Select filters; null becomes an empty string. Example: O'Neil becomes
        /// O''Neil.
        /// </summary>
        private static string SqlQuote(string value){
            return value == null ? "" : value.Replace("'", "''");
        }
        #endregion
       
        #region LoadTrxTable
        /// <summary>
        /// Loads the header, item and DMAPBoth rows that match the document's source, number and
        /// vendor within Profile.pBranch. It then makes sure the chart of accounts is open in
        /// MasterAdapter for the code check in ProcessItm. An empty result is not an error here;
        /// AssignVar is the step that catches a missing header.
        /// </summary>
        private bool LoadTrxTable(){
            bool result = false;
            try{
                string strSql;
                strSql = "Select * From APHdr Where Branch='" + SqlQuote(Profile.pBranch) +
                         "' and source = '" + SqlQuote(source) + "' and doc_no ='" + SqlQuote(doc) + 
                         "' and vendor = '" + SqlQuote(vendor) + "'";
                // Each adapter is set up before OpenTable so that the same adapter can write the
                // changes back in UpdateAllTb.
                APAdapter.SetAPHdrAdapter();
                if (!ceSqlMethod.sqlFinance.OpenTable("APHdr", strSql, ref ds, ref APAdapter.adAPHdr)){
                    errMsg = "APHdr\n" + ceSqlMethod.sqlFinance.GetErrorMsg;
                    return result;
                }
                strSql = "Select * From APItm where branch = '" + SqlQuote(Profile.pBranch) +
                         "' and source = '" + SqlQuote(source) + "' and doc_no ='" + SqlQuote(doc) +
                         "' and vendor = '" + SqlQuote(vendor) + "'";
                APAdapter.SetAPItmAdapter();
                if (!ceSqlMethod.sqlFinance.OpenTable("APItm", strSql, ref ds, ref APAdapter.adAPItm)){
                    errMsg = "APItm\n" + ceSqlMethod.sqlFinance.GetErrorMsg;
                    return result;
                }
                strSql = "Select * From DMAPBoth where branch='" + SqlQuote(Profile.pBranch) +
                         "' and source = '" + SqlQuote(source) + "' and doc_no ='" + SqlQuote(doc) +
                         "'  and vendor = '" + SqlQuote(vendor) + "'";
				APAdapter.SetDMAPBothAdapter();
				if (!ceSqlMethod.sqlFinance.OpenTable("DMAPBoth", strSql, ref ds, ref APAdapter.adDMAPBoth)){
					errMsg = "DMAPBoth\n" + ceSqlMethod.sqlFinance.GetErrorMsg;
					return result;
				}
				// On this failure the message goes to a message box instead of errMsg.
				if (!MasterOpenTb.Chart(Profile.pBranch)){
					StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Chart");
					return false;
				}
                result = true;
            }
            catch (Exception err){
                errMsg = "LoadTrxTable\n" + err.Source + "\n" + err.Message;
                result = false;
            }
            return result;
        }
        #endregion

        #region LoadGLTable
        /// <summary>
        /// Each query uses top 0, so only the columns come back; this gives empty tables with the
        /// right schema, to which the posting adds new rows.
        /// </summary>
        private bool LoadGLTable(){
            bool result = false;
            try{
                // HGLHdr
                string strSql = "Select top 0 * From HGLHdr";
                GLAdapter.SetHGLHdrAdapter();
                if (!ceSqlMethod.sqlFinance.OpenTable("HGLHdr", strSql, ref ds, ref GLAdapter.adHGLHdr))
                {
                    errMsg = "HGLHdr\n" + ceSqlMethod.sqlFinance.GetErrorMsg;
                    return result;
                }
                // HGLItm
                strSql = "Select top 0 * From HGLItm";
                GLAdapter.SetHGLItmAdapter();
                if (!ceSqlMethod.sqlFinance.OpenTable("HGLItm", strSql, ref ds, ref GLAdapter.adHGLItm))
                {
                    errMsg = "HGLItm\n" + ceSqlMethod.sqlFinance.GetErrorMsg;
                    return result;
                }
                // HAPHdr
                strSql = "Select top 0 * From HAPHdr";
                APAdapter.SetHAPHdrAdapter();
                if (!ceSqlMethod.sqlFinance.OpenTable("HAPHdr", strSql, ref ds, ref APAdapter.adHAPHdr))
                {
                    errMsg = "HAPHdr\n" + ceSqlMethod.sqlFinance.GetErrorMsg;
                    return result;
                }
                // HAPItm
                strSql = "Select top 0 * From HAPItm";
                APAdapter.SetHAPItmAdapter();
                if (!ceSqlMethod.sqlFinance.OpenTable("HAPItm", strSql, ref ds, ref APAdapter.adHAPItm))
                {
                    errMsg = "HAPItm\n" + ceSqlMethod.sqlFinance.GetErrorMsg;
                    return result;
                }
                // GLChartSum
                strSql = "Select top 0 * from GLChartSum";
                // Starts empty; ds is handed to GLSqlUtil.UpdateGLSumTb during InsertHGLItm, and
                // UpdateAllTb writes this table back.
                GLAdapter.SetGLChartSumAd();
                if (!ceSqlMethod.sqlFinance.OpenTable("GLChartSum", strSql, ref ds, ref GLAdapter.adGLChartSum))
                {
                    errMsg = "GLChartSum\n" + ceSqlMethod.sqlFinance.GetErrorMsg;
                    return result;
                }
                result = true;
            }
            catch (Exception err){
                errMsg = "LoadGLTable\n" + err.Source + "\n" + err.Message;
                result = false;
            }
            return result;
        }
        #endregion
       
        #region AssignVar
        /// <summary>
        /// Copies header values into fields and sums the item amounts, each converted by its own
        /// line rate and then rounded to 2 places. Example: lines of 10.004 at rate 1 and 5 at rate
        /// 1.5 give 17.504, stored as 17.5. Rows with a null amount are skipped.
        /// </summary>
        public bool AssignVar(){
            bool result = false;
            try{
                if (ds.Tables["APHdr"].Rows.Count == 0){
                    errMsg = "AssignVar\nUnable to find " + doc + " in APHdrTb.";
                    return result;
                }
                DataRow hdr = ds.Tables["APHdr"].Rows[0];
                // The vendor from the row replaces the one passed to Start, and GetAccountInfo and
                // the HGLItm rows use this value.
                vendor = hdr["vendor"].ToString();
                docDate = ConvertUtil.ConvertObjToDateTime(hdr["doc_date"]);
                trxDate = ConvertUtil.ConvertObjToDateTime(hdr["trx_date"]);
                curr = hdr["curr"].ToString();
                rate = ConvertUtil.ConvertObjToDouble(hdr["rate"]);

                #region Hard Code Batch
                // From here on, every history and GL row carries this document's batch number.
                HardCodeBatch = hdr["batch_no"].ToString().Trim();
                #endregion

                // Get Amount
                foreach (DataRow itm in ds.Tables["APItm"].Rows){
                    if (itm["amount"] != DBNull.Value){
                        amount += ConvertUtil.ConvertObjToDouble(itm["amount"]) * ConvertUtil.ConvertObjToDouble(itm["rate"]);
                    }
                }
                amount = Math.Round(amount, 2);
                result = true;
            }
            catch (Exception err){
                errMsg = "AssignVar\n" + err.Source + "\n" + err.Message;
                result = false;
            }
            return result;
        }
        #endregion

        #region ChkValidate
        /// <summary>
        /// Rejects a document that is not flagged completed or that has no item rows. It runs after
        /// AssignVar, which has already made sure a header row exists.
        /// </summary>
        private bool ChkValidate(){
            if (!ConvertUtil.ConvertObjToBool(ds.Tables["APHdr"].Rows[0]["completed"])){
                errMsg = doc + " is not complete.";
                return false;
            }
            if (ds.Tables["APItm"].Rows.Count < 1){
                errMsg = doc + " not contains any GL Code, must at least 1 charges.";
                return false;
            }
            return true;
        }
        #endregion

        #region GetAccountInfo
        /// <summary>
        /// Looks up the vendor's control account and writes it into custGLCode and custGLDesc by
        /// reference; a failed lookup passes on SqlUtil's message.
        /// </summary>
        public bool GetAccountInfo(){
            bool result = false;
            try{
                if (!SqlUtil.GetVendorAcctInfo(vendor, 
                        ref custGLCode, ref custGLDesc)){
                    errMsg = "GetVendorAcctInfo\n" + SqlUtil.sErrMsg;
                    return result;
                }
                result = true;
            }
            catch (Exception err){
                errMsg = "GetAcctInfo\n" + err.Source + "\n" + err.Message;
                result = false;
            }
            return result;
        }
        #endregion
        
        #region SetTrans
        /// <summary>
        /// Binds every adapter that UpdateAllTb uses to the open transaction of the finance
        /// connection, so it must run after BeginTrans. The three flags are set per table as listed
        /// and passed straight to ComSqlUtil.SetTrans.
        /// </summary>
        private bool SetTrans(){
            bool result = false;
            try{
                //DMAPBoth
                ComSqlUtil.SetTrans(ref APAdapter.adDMAPBoth, ceSqlMethod.sqlFinance.GetTransaction,
                    false, true, false);
                //APHdr
                ComSqlUtil.SetTrans(ref APAdapter.adAPHdr, ceSqlMethod.sqlFinance.GetTransaction,
                    false, false, true);
                //APItm
                ComSqlUtil.SetTrans(ref APAdapter.adAPItm, ceSqlMethod.sqlFinance.GetTransaction,
                    false, false, true);
                //HAPHdr
                ComSqlUtil.SetTrans(ref APAdapter.adHAPHdr, ceSqlMethod.sqlFinance.GetTransaction,
                    true, false, false);
                //HAPItm
                ComSqlUtil.SetTrans(ref APAdapter.adHAPItm, ceSqlMethod.sqlFinance.GetTransaction,
                    true, false, false);
                //HGLHdr
                ComSqlUtil.SetTrans(ref GLAdapter.adHGLHdr, ceSqlMethod.sqlFinance.GetTransaction,
                    true, false, false);
                //HGLItm
                ComSqlUtil.SetTrans(ref GLAdapter.adHGLItm, ceSqlMethod.sqlFinance.GetTransaction,
                    true, false, false);
                //GLChartSum
                ComSqlUtil.SetTrans(ref GLAdapter.adGLChartSum, ceSqlMethod.sqlFinance.GetTransaction,
                    true, true, false);
                result = true;
            }
            catch (Exception err) {
                errMsg = "SetTrans\n" + err.Source + "\n" + err.Message;
                result = false;
            }
            return result;
        }
        #endregion

        #region FreeTrans
        /// <summary>
        /// Releases the transaction from the same adapters that SetTrans bound; UpdateAllTb calls
        /// it in finally, so it runs after a commit, a rollback or an exception.
        /// </summary>
        private bool FreeTrans(){
            try{
                //DMAPBoth
                ComSqlUtil.FreeTrans(ref APAdapter.adDMAPBoth);
                //APHdr
                ComSqlUtil.FreeTrans(ref APAdapter.adAPHdr);
                //APItm
                ComSqlUtil.FreeTrans(ref APAdapter.adAPItm);
                //HAPHdr
                ComSqlUtil.FreeTrans(ref APAdapter.adHAPHdr);
                //HAPItm
                ComSqlUtil.FreeTrans(ref APAdapter.adHAPItm);
                //HGLHdr
                ComSqlUtil.FreeTrans(ref GLAdapter.adHGLHdr);
                //HGLItm
                ComSqlUtil.FreeTrans(ref GLAdapter.adHGLItm);
                //GLChartSum
                ComSqlUtil.FreeTrans(ref GLAdapter.adGLChartSum);
                return true;
            }
            catch (Exception err){
                errMsg = "FreeTrans\n" + err.Source + "\n" + err.Message;
                return false;
            }
        }
        #endregion
        
        #region ProcessItm
        /// <summary>
        /// Walks the items by index: each row is checked against the chart, posted to HGLItm,
        /// copied into HAPItm and then marked deleted. Delete on a row loaded from the database
        /// only marks it, so the row count stays the same and the index still moves on. The pending
        /// deletion reaches the database when UpdateAllTb updates APItm.
        /// </summary>
        private bool ProcessItm(){
            bool result = false;
            int i = 0;

			try{
				while (i < ds.Tables["APItm"].Rows.Count){
					DataRow itm = ds.Tables["APItm"].Rows[i];
					// Assign Variable
					string code = itm["gl_code"].ToString();
				    string descr = itm["gl_desc"].ToString();
					double itmAmt = 0;
					if (itm["amount"] != DBNull.Value){
						// The amount is converted by the line rate, e.g. 40 at rate 2.5 gives 100;
						// a null amount leaves 0.
						itmAmt = ConvertUtil.ConvertObjToDouble(itm["amount"]) * ConvertUtil.ConvertObjToDouble(itm["rate"]);
					}
					//check gl enquiry......
					DataRow[] foundRows;
					foundRows = MasterAdapter.ds.Tables[MasterTBName.Chart].Select("Code='" + SqlQuote(code) + "'");

					// A code missing from the chart is rejected only when its line carries a
					// value; a zero-amount line with an unknown or blank code still passes.
					if (foundRows.Length == 0 && itmAmt != 0){
						errMsg = " Invalid GL Code:" + code + "! Please key in correct GL Code.";
						return result;
					}
					// A blank code produces no ledger line, but the item is still copied to
					// HAPItm.
					if (code != ""){
						if (!InsertHGLItm(code, descr, itmAmt)) return result;
					}
					// The copy must come before Delete, since the current values of a deleted row
					// can no longer be read.
					if (!SaveHAPItm(itm)) return result;
					itm.Delete();
					i++;
				}
				result = true;
			}
            catch (Exception err){
                errMsg = "ProcessItm\n" + err.Source + "\n" + err.Message;
                result = false;
            }
            return result;
        }
        #endregion

        #region InsertHGLItm
        /// <summary>
        /// Adds amt to an HGLItm line and passes amt to GLSqlUtil.UpdateGLSumTb. With
        /// FinancialSetting.bGLPostSummary on, lines with the same source, document and code are
        /// merged: items with code A for 30 and A for 20 give one line of 50 with line_no 1. With
        /// it off, they give two lines numbered 1 and 2. Either way, the summary update receives
        /// each amt separately.
        /// </summary>
        private bool InsertHGLItm(string glCode, string glDescr, double amt) {
            bool result = false;
            bool addNewRow = false;
            try {
                DataRow glItm = null;
                DataRow[] foundRow = null;
                if (FinancialSetting.bGLPostSummary) {
                    foundRow = ds.Tables["HGLItm"].Select("source = '" + SqlQuote(source) + "' and doc_no = '" + SqlQuote(doc) + "' AND gl_code='" + SqlQuote(glCode) + "'");
                    if (foundRow.Length == 0) {
                        addNewRow = true;
                        glItm = ds.Tables["HGLItm"].NewRow();
                        // A new row starts at 0 so that the addition below works the same way for
                        // new and merged rows.
                        glItm["amount"] = 0;
                        glItm["line_no"] = iLineNo;
                    }
                    else {
                        glItm = foundRow[0];
                    }
                }
                else {
                    addNewRow = true;
                    glItm = ds.Tables["HGLItm"].NewRow();
                    glItm["amount"] = 0;
                    glItm["line_no"] = iLineNo;
                }
                // Every field except amount is rewritten on each call, so on a merged row the
                // description of the last merged item is the one kept.
                glItm["branch"] = branch;
                glItm["source"] = source;
                glItm["doc_no"] = doc;
                glItm["cust_code"] = vendor;
                glItm["batch_no"] = HardCodeBatch;
                glItm["trx_date"] = trxDate;
                glItm["doc_date"] = docDate;
                glItm["gl_code"] = glCode;
                glItm["gl_descr"] = glDescr;
                glItm["curr"] = curr;
                glItm["rate"] = rate;
                // The cast needs the amount column to hold a double.
                glItm["amount"] = amt + (double)glItm["amount"];
                glItm["fr_module"] = "AP";
                if (addNewRow) {
                    ds.Tables["HGLItm"].Rows.Add(glItm);
                    iLineNo++;
                }
                result = (GLSqlUtil.UpdateGLSumTb(branch, glCode, docDate, ref ds, amt));
                if (!result) errMsg = GLSqlUtil.errMsg;
            }
            catch (Exception err) {
                errMsg = "InsertHGLItm\n" + err.Source + "\n" + err.Message;
                result = false;
            }
            return result;
        }
        #endregion

        #region SaveHAPItm
        /// <summary>
        /// Copies one item field by field into a new HAPItm row, keeping its original amount and
        /// rate so that later sums can either apply or ignore the rate.
        /// </summary>
        private bool SaveHAPItm(DataRow apItm) {
            bool result = false;
            try {
                DataRow newItm = ds.Tables["HAPItm"].NewRow();
                newItm["branch"] = apItm["branch"];
                newItm["batch_no"] = apItm["batch_no"];
                newItm["source"] = apItm["source"];
                newItm["doc_no"] = apItm["doc_no"];
                newItm["vendor"] = apItm["vendor"];
                newItm["line_no"] = apItm["line_no"];
                newItm["gl_code"] = apItm["gl_code"];
                newItm["gl_desc"] = apItm["gl_desc"];
                newItm["currency"] = apItm["currency"];
                newItm["rate"] = apItm["rate"];
                newItm["amount"] = apItm["amount"];
                ds.Tables["HAPItm"].Rows.Add(newItm);
                result = true;
            }
            catch (Exception err) {
                errMsg = "SaveHAPItm\n" + err.Source + "\n" + err.Message;
                result = false;
            }
            return result;
        }
        #endregion

        #region ProcessHdr
        /// <summary>
        /// Builds the GL header, which also recomputes amount, marks DMAPBoth as posted, adds the
        /// vendor line and then the AP history header, and finally marks the APHdr row deleted. A
        /// document without a DMAPBoth row fails at UpdateDMAPBoth, and that check is also what
        /// lets SaveHAPHdr read that row.
        /// </summary>
        private bool ProcessHdr() {
            bool result = false;
            try {
                DataRow apHdr = ds.Tables["APHdr"].Rows[0];
                if (!SaveHGLHdr(apHdr)) return result;
                if (!UpdateDMAPBoth()) return result;
                // The vendor control line is the negative of the summed line amounts, so the
                // ledger lines for this document net to zero. Example: items 100 x 1 and 50 x 2
                // give amount 200, and the vendor line gets -200. This runs before SaveHAPHdr,
                // which leaves amount as the unconverted total.
                if (!InsertHGLItm(custGLCode, custGLDesc, -amount)) return result;
                if (!SaveHAPHdr(apHdr)) return result;
                // Delete comes last because both SaveHGLHdr and SaveHAPHdr read this row.
                apHdr.Delete();
                result = true;
            }
            catch (Exception err) {
                errMsg = "ProcessHdr\n" + err.Source + "\n" + err.Message;
                result = false;
            }
            return result;
        }
        #endregion
        
        #region SaveHGLHdr
        /// <summary>
        /// Creates the single HGLHdr row. Its amount is the rate-converted total of HAPItm, rounded
        /// to 2 places, taken from the rows ProcessItm has just added.
        /// </summary>
        private bool SaveHGLHdr(DataRow apHdr) {
            bool result = false;
            try {
                DataRow hdr = ds.Tables["HGLHdr"].NewRow();
                hdr["branch"] = apHdr["branch"];
                hdr["batch_no"] = HardCodeBatch;
                hdr["source"] = apHdr["source"];
                hdr["doc_no"] = apHdr["doc_no"];
                hdr["trx_date"] = apHdr["trx_date"];
                hdr["doc_date"] = apHdr["doc_date"];
                hdr["cust_ven"] = apHdr["vendor"];
                hdr["curr"] = apHdr["curr"];
                hdr["rate"] = apHdr["rate"];
                // Reset so the total is rebuilt from HAPItm instead of being added onto the sum
                // from AssignVar.
                amount = 0;
                foreach (DataRow itm in ds.Tables["HAPItm"].Rows){
                    if (itm["amount"] != DBNull.Value){
                        amount += ConvertUtil.ConvertObjToDouble(itm["amount"]) * ConvertUtil.ConvertObjToDouble(itm["rate"]);
                    }
                }
                amount = Math.Round(amount, 2);
                hdr["amount"] = amount;
                hdr["remark"] = apHdr["remark"];
                hdr["created_by"] = apHdr["created_by"];
                hdr["fr_module"] = apHdr["fr_module"];
                ds.Tables["HGLHdr"].Rows.Add(hdr);
                result = true;
            }
            catch (Exception err) {
                errMsg = "SaveHGLHdr\n" + err.Source + "\n" + err.Message;
                result = false;
            }
            return result;
        }
        #endregion

        #region UpdateDMAPBoth
        /// <summary>
        /// Sets ap_posted on the first DMAPBoth row; with no rows it returns false without setting
        /// errMsg.
        /// </summary>
        private bool UpdateDMAPBoth() {
            bool result = false;
            try {
                if (ds.Tables["DMAPBoth"].Rows.Count > 0)
                {
                    ds.Tables["DMAPBoth"].Rows[0]["ap_posted"] = true;
                    result = true;
                }
            }
            catch (Exception err) {
                errMsg = "UpdateDMAPBoth\n" + err.Source + "\n" + err.Message;
                result = false;
            }
            return result;
        }
        #endregion
        
        #region SaveHAPHdr
        /// <summary>
        /// Builds the HAPHdr row from the AP header, plus paid_amt and full_paid_on taken from the
        /// first DMAPBoth row.
        /// </summary>
        private bool SaveHAPHdr(DataRow apHdr) {
            bool result = false;
            try {
                DataRow hdr = ds.Tables["HAPHdr"].NewRow();
                hdr["branch"] = apHdr["branch"];
                hdr["batch_no"] = HardCodeBatch;
                hdr["source"] = apHdr["source"];
                hdr["doc_no"] = apHdr["doc_no"];
                hdr["vendor"] = apHdr["vendor"];
                hdr["doc_type"] = apHdr["doc_type"];
                hdr["trx_date"] = apHdr["trx_date"];
                hdr["doc_date"] = apHdr["doc_date"];
                hdr["term_code"] = apHdr["term_code"];
                hdr["due_date"] = apHdr["due_date"];
                hdr["job_related"] = apHdr["job_related"];
                hdr["curr"] = apHdr["curr"];
                hdr["rate"] = apHdr["rate"];
                hdr["irn_no"] = apHdr["irn_no"];
                hdr["remark"] = apHdr["remark"];
                hdr["po_related"] = apHdr["po_related"];
                hdr["created_by"] = apHdr["created_by"];
                hdr["paid_amt"] = ds.Tables["DMAPBoth"].Rows[0]["paid_amt"];
                hdr["fr_module"] = apHdr["fr_module"];
                hdr["full_paid_on"] = ds.Tables["DMAPBoth"].Rows[0]["full_paid_on"];
                // Unlike SaveHGLHdr, this sum does not apply the line rate, so the history header
                // keeps the amount in document currency.
                amount = 0;
                foreach (DataRow itm in ds.Tables["HAPItm"].Rows){
                    if (itm["amount"] != DBNull.Value){
                        amount += ConvertUtil.ConvertObjToDouble(itm["amount"]);
                    }
                }
                amount = Math.Round(amount, 2);
                hdr["amount"] = amount;
                ds.Tables["HAPHdr"].Rows.Add(hdr);
                result = true;
            }
            catch (Exception err) {
                errMsg = "SaveHAPHdr\n" + err.Source + "\n" + err.Message;
                result = false;
            }
            return result;
        }
        #endregion
        
        #region UpdateAllTb
        /// <summary>
        /// Writes every table in one transaction: first the GL lines, GL header and summary, then
        /// the AP item and header changes, then the AP history rows and DMAPBoth. Any failed update
        /// rolls back and returns the connection's error, and the final result is whatever
        /// CommitTrans reports.
        /// </summary>
        private bool UpdateAllTb() {
            bool result = false;
            try {
                ceSqlMethod.sqlFinance.BeginTrans();
                // Must follow BeginTrans so there is a transaction to bind the adapters to.
                SetTrans();
                //HGLItm
                if (!ceSqlMethod.sqlFinance.UpdateTable("HGLItm", ref GLAdapter.adHGLItm, ref ds)){
                    ceSqlMethod.sqlFinance.RollbackTrans();
                    errMsg = ceSqlMethod.sqlFinance.GetErrorMsg;
                    return result;
                }
                //HGLHdr
                if (!ceSqlMethod.sqlFinance.UpdateTable("HGLHdr", ref GLAdapter.adHGLHdr, ref ds)){
                    ceSqlMethod.sqlFinance.RollbackTrans();
                    errMsg = ceSqlMethod.sqlFinance.GetErrorMsg;
                    return result;
                }
                //GLChartSum
                if (!ceSqlMethod.sqlFinance.UpdateTable("GLChartSum", ref GLAdapter.adGLChartSum, ref ds)){
                    ceSqlMethod.sqlFinance.RollbackTrans();
                    errMsg = ceSqlMethod.sqlFinance.GetErrorMsg;
                    return result;
                }
                //APItm
                if (!ceSqlMethod.sqlFinance.UpdateTable("APItm", ref APAdapter.adAPItm, ref ds)){
                    ceSqlMethod.sqlFinance.RollbackTrans();
                    errMsg = ceSqlMethod.sqlFinance.GetErrorMsg;
                    return result;
                }
                //APHdr
                if (!ceSqlMethod.sqlFinance.UpdateTable("APHdr", ref APAdapter.adAPHdr, ref ds)){
                    ceSqlMethod.sqlFinance.RollbackTrans();
                    errMsg = ceSqlMethod.sqlFinance.GetErrorMsg;
                    return result;
                }
                //HAPItm
                if (!ceSqlMethod.sqlFinance.UpdateTable("HAPItm", ref APAdapter.adHAPItm, ref ds)){
                    ceSqlMethod.sqlFinance.RollbackTrans();
                    errMsg = ceSqlMethod.sqlFinance.GetErrorMsg;
                    return result;
                }
                //HAPHdr
                if (!ceSqlMethod.sqlFinance.UpdateTable("HAPHdr", ref APAdapter.adHAPHdr, ref ds)){
                    ceSqlMethod.sqlFinance.RollbackTrans();
                    errMsg = ceSqlMethod.sqlFinance.GetErrorMsg;
                    return result;
                }
                //DMAPBoth
                if (!ceSqlMethod.sqlFinance.UpdateTable("DMAPBoth", ref APAdapter.adDMAPBoth, ref ds)){
                    ceSqlMethod.sqlFinance.RollbackTrans();
                    errMsg = ceSqlMethod.sqlFinance.GetErrorMsg;
                    return result;
                }
                result = ceSqlMethod.sqlFinance.CommitTrans();
            }
            catch (Exception err) {
                // An exception after BeginTrans also rolls back, undoing the updates already made
                // in this transaction.
                ceSqlMethod.sqlFinance.RollbackTrans();
                errMsg = "UpdateAllTb\n" + err.Source + "\n" + err.Message;
                result = false;
            }
		    finally {
                FreeTrans();
            }
            return result;
        }
        #endregion

    }
}
