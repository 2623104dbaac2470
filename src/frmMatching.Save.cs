/*
 * Records matches between accounts-payable documents by editing rows in the form's shared DataSet
 * `ds` and then writing the changed tables in one database transaction. On the note path,
 * SaveMatchNote works as follows. It opens an empty DMAPNote table. SaveNoteDoc takes the ticked
 * note from ugNote and marks its MatchNote row. SaveInvDoc folds each invoice's TightAmt from
 * ugInv into MatchInv and appends one DMAPNote row per invoice. On the open-payment path,
 * butOpenSave_Click hands over to SaveMatchOpen, which reads the ticked cash-book row from ugOpen.
 * For each invoice in ugOpenInv carrying a MatchAmt, it updates OpenInv (and HAPHdr for posted
 * invoices) and adds DMAPNote and HCBItm rows; UpdateOpenTb then writes everything. All in-memory
 * edits happen before BeginTrans, so a failure before the transaction touches only `ds`. Every
 * helper reports errors through a message box and a false return instead of throwing.
 */
namespace ra.ce.fin.ap {
	using System;
	using System.Windows.Forms;
	using System.Data;
	using System.Drawing.Printing;
	using DevExpress.XtraEditors;
using ra.ce.fin.apLib;

	/// <summary>
	/// Summary description for frmMatching.
	/// </summary>
	public partial class frmMatching:System.Windows.Forms.Form {

        /// <summary>
        /// The DMAPNote table must be opened before SaveInvDoc, because AddDMAPNote adds rows to
        /// it. bFullPaid stays false throughout, so SaveNoteDoc always overwrites the note's
        /// note_amt and SaveInvDoc always adds to each invoice's note_amt. Both MatchNote and
        /// MatchInv are written through adDMAPBoth inside one transaction together with DMAPNote.
        /// </summary>
        private bool SaveMatchNote() {
            bool saveMatchNote = false;
            string noteSource = "";
            string noteDoc = "";
            string noteDocType = "";
            // Today's date is pushed through a "dd/MMM/yyyy" string and parsed back, so it carries
            // no time part. SaveNoteDoc replaces it through its ref parameter with the ticked
            // note's doc_date, and only keeps today's date when no note row is ticked.
            DateTime noteDate = ra.ce.common.ConvertUtil.ConvertStrToDateTime(DateTime.Today.ToString("dd/MMM/yyyy"));
            bool bFullPaid = false;

            try 
            {
                // Passing true loads DMAPNote with "top 0", which gives only the schema, so the
                // rows added later are the only ones the adapter writes.
                if (!OpenDMAPNoteTb(true)) return saveMatchNote;

                if (!SaveNoteDoc(ref noteSource, ref noteDoc, ref noteDate, ref noteDocType, bFullPaid)) return saveMatchNote;

                if (!SaveInvDoc(noteSource, noteDoc, noteDate, noteDocType, bFullPaid)) return saveMatchNote;

                ra.ce.common.ceSqlMethod.sqlFinance.BeginTrans();
                // The adapters that write edited rows (adDMAPBoth) and the adapter for the newly
                // inserted DMAPNote rows get different flag sets, the same pattern UpdateOpenTb
                // uses.
                ra.ce.common.ComSqlUtil.SetTrans(ref APAdapter.adDMAPBoth, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
                ra.ce.common.ComSqlUtil.SetTrans(ref APAdapter.adDMAPNote, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, true, false, false);

                // The three tables are written in a fixed order. If any update fails, the error is
                // shown with that table's name and the whole transaction is rolled back, so no
                // partial match reaches the database.
                if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable("MatchNote", ref APAdapter.adDMAPBoth, ref ds)) {
                    ra.ce.common.StdMsgBox.UpdateError("MatchNote", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg);
                    ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans();
                    return saveMatchNote;
                }
                if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable("MatchInv", ref APAdapter.adDMAPBoth, ref ds)) {
                    ra.ce.common.StdMsgBox.UpdateError("MatchInv", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg);
                    ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans();
                    return saveMatchNote;
                }
                if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable("DMAPNote", ref APAdapter.adDMAPNote, ref ds)) {
                    ra.ce.common.StdMsgBox.UpdateError("DMAPNote", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg);
                    ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans();
                    return saveMatchNote;
                }

                ra.ce.common.ceSqlMethod.sqlFinance.CommitTrans();

                saveMatchNote = true;
                return saveMatchNote;
            } 
            catch(System.Exception exception) 
            {
                ra.ce.common.StdMsgBox.GeneralErr(exception.Source + "\n" + exception.Message, "saveMatchDoc");
                saveMatchNote = false;
                return saveMatchNote;
            }
            finally 
            {
                // The finally block runs on every return, including the early returns taken before
                // BeginTrans, so FreeTrans is called even when SetTrans never ran.
                ra.ce.common.ComSqlUtil.FreeTrans(ref APAdapter.adDMAPBoth);
                ra.ce.common.ComSqlUtil.FreeTrans(ref APAdapter.adDMAPNote);
            }
        }

        /// <summary>
        /// Only the first ticked row in ugNote is used, because the loop breaks on it. If no row is
        /// ticked, the four ref values stay as the caller passed them and the filter below is built
        /// from those values. Returns false only when an exception is caught.
        /// </summary>
        private bool SaveNoteDoc(ref string sNoteSource, ref string sNoteDoc, ref DateTime dNoteDate, ref string sNoteDocType, bool bFullPaid) 
        {
            bool saveNoteDoc = false;
            DateTime noteDate = ra.ce.common.ConvertUtil.ConvertStrToDateTime(DateTime.Today.ToString("dd/MMM/yyyy"));

            try 
            {
                Infragistics.Win.UltraWinGrid.UltraGridRow row;
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow tempLoopVar_row in this.ugNote.Rows) 
                {
                    row = tempLoopVar_row;
                    if (ra.ce.common.ConvertUtil.ConvertStrToBool(row.Cells["Select"].Text.ToString())) 
                    {
                        sNoteSource = row.Cells["source"].Value.ToString();
                        sNoteDoc = row.Cells["doc_no"].Value.ToString();
                        dNoteDate = ra.ce.common.ConvertUtil.ConvertStrToDateTime(row.Cells["doc_date"].Text);
                        sNoteDocType = row.Cells["doc_type"].Value.ToString();
                        break;
                    }
                }

                DataTable table = ds.Tables["MatchNote"];
                DataRow[] dr = table.Select("source = '" + sNoteSource + "' AND doc_no = '" + sNoteDoc + "'");
                if (dr.Length > 0) 
                {
                    if (!bFullPaid) 
                    {
                        // When the note is not fully paid, note_amt becomes the negated amount.
                        // For example, amount 500 gives note_amt -500, which makes amount +
                        // note_amt equal zero before paid_amt is counted.
                        dr[0]["note_amt"] = -ra.ce.common.ConvertUtil.ConvertStrToDouble(dr[0]["amount"].ToString());
                    }
                    // The balance is compared with zero exactly, with no rounding. With amount
                    // 500, note_amt -500 and paid_amt 0 the balance is 0 and the note is marked
                    // paid; with paid_amt 100 the balance is -100 and the note stays open.
                    if ((ra.ce.common.ConvertUtil.ConvertObjToDouble(dr[0]["amount"]) + ra.ce.common.ConvertUtil.ConvertObjToDouble(dr[0]["note_amt"]) - ra.ce.common.ConvertUtil.ConvertObjToDouble(dr[0]["paid_amt"])) == 0) 
                    {
                        // The paid date is the local today value, not the note's doc_date that was
                        // handed back through dNoteDate.
                        dr[0]["full_paid_on"] = noteDate;
                        dr[0]["paid"] = true;
                    }
                }

                saveNoteDoc = true;
                return saveNoteDoc;
            } 
            catch(System.Exception exception) 
            {
                ra.ce.common.StdMsgBox.GeneralErr(exception.Source + "\n" + exception.Message, "SaveNoteDoc");
                saveNoteDoc = false;
                return saveNoteDoc;
            }
        }

        /// <summary>
        /// Walks ugInv and skips rows whose TightAmt is zero. The first remaining row whose amount
        /// + note_amt - paid_amt equals zero sets bFullPaid to true and stops the walk. If no row
        /// qualifies, the caller's bFullPaid is left unchanged. The method returns true on both
        /// normal paths and false only when an exception is caught.
        /// </summary>
        private bool NeedUpdateNoteAmt(ref bool bFullPaid) 
        {
            bool needUpdateNoteAmt = true;
            try 
            {
                Infragistics.Win.UltraWinGrid.UltraGridRow row;
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow tempLoopVar_row in this.ugInv.Rows)
                {
                    row = tempLoopVar_row;
                    if (ra.ce.common.ConvertUtil.ConvertStrToDouble(row.Cells["TightAmt"].Text) == 0) 
                    {
                    }
                    else if ((ra.ce.common.ConvertUtil.ConvertObjToDouble(row.Cells["amount"].Value) + ra.ce.common.ConvertUtil.ConvertObjToDouble(row.Cells["note_amt"].Value) - ra.ce.common.ConvertUtil.ConvertObjToDouble(row.Cells["paid_amt"].Value)) == 0) 
                    {
                        bFullPaid = true;
                        needUpdateNoteAmt = true;
                        return needUpdateNoteAmt;
                    }
                }
                needUpdateNoteAmt = true;
                return needUpdateNoteAmt;
            }
            catch(System.Exception exception) 
            {
                ra.ce.common.StdMsgBox.GeneralErr(exception.Source + "\n" + exception.Message, "NeedUpdateNoteAmt");
                needUpdateNoteAmt = false;
                return needUpdateNoteAmt;
            }
        }

        /// <summary>
        /// Handles every ugInv row with a nonzero TightAmt. Each such row is folded into its
        /// MatchInv row, and one DMAPNote row is appended for it that links the invoice to the
        /// note. If AddDMAPNote fails partway through the grid, the method returns false and the
        /// rows already edited stay changed in ds.
        /// </summary>
        private bool SaveInvDoc(string sNoteSource, string sNoteDoc, DateTime noteDate, string sNoteDocType, bool bFullPaid) 
        {
            bool saveInvDoc = false;
            string sInvSource = "";
            string sInvDoc = "";
            double dInvRate = 1;
            double dInvAmt = 0;
            string vendor = "";
            // vend is never changed, so every DMAPNote row added from here gets is_open = false.
            bool vend = false;

            try {
                Infragistics.Win.UltraWinGrid.UltraGridRow row;
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow tempLoopVar_row in this.ugInv.Rows) {
                    row = tempLoopVar_row;
                    if (ra.ce.common.ConvertUtil.ConvertStrToDouble(row.Cells["TightAmt"].Text) != 0) {
                        sInvSource = row.Cells["source"].Text;
                        sInvDoc = row.Cells["doc_no"].Text;
                        dInvRate = ra.ce.common.ConvertUtil.ConvertStrToDouble(row.Cells["rate"].Text);
                        dInvAmt = ra.ce.common.ConvertUtil.ConvertStrToDouble(row.Cells["TightAmt"].Text);
                        vendor = row.Cells["vendor"].Text;

                        DataTable table = ds.Tables["MatchInv"];
                        DataRow[] dr = table.Select("source = '" + sInvSource + "' AND doc_no = '" + sInvDoc + "'");
                        // TightAmt is signed and is added to note_amt as it stands. For example,
                        // with amount 1000, note_amt 0 and paid_amt 0, a TightAmt of -1000 brings
                        // the balance to 0 and marks the invoice paid. This step is skipped when
                        // no MatchInv row matches or when bFullPaid is true.
                        if (dr.Length > 0 && !bFullPaid) {
                            dr[0]["note_amt"] =
                                ra.ce.common.ConvertUtil.ConvertObjToDouble(dr[0]["note_amt"]) +
                                ra.ce.common.ConvertUtil.ConvertStrToDouble(row.Cells["TightAmt"].Text);
                            if ((ra.ce.common.ConvertUtil.ConvertObjToDouble(dr[0]["amount"]) + ra.ce.common.ConvertUtil.ConvertObjToDouble(dr[0]["note_amt"]) - ra.ce.common.ConvertUtil.ConvertObjToDouble(dr[0]["paid_amt"])) == 0) {
                                dr[0]["paid"] = true;
                                dr[0]["full_paid_on"] = noteDate;
                            }
                        }

                        // The DMAPNote row is added even when no MatchInv row was found.
                        // AddDMAPNote negates the amount, so the stored link amount is -TightAmt.
                        if (!this.AddDMAPNote(sInvSource, sInvDoc, sNoteSource, sNoteDoc, noteDate, dInvRate, dInvAmt, sNoteDocType, vendor, vend)) {
                            return saveInvDoc;
                        }
                    }
                }
                saveInvDoc = true;
                return saveInvDoc;
            } catch (Exception exception) {
                ra.ce.common.StdMsgBox.GeneralErr(exception.Source + "\n" + exception.Message, "SaveNoteDoc");
                saveInvDoc = false;
                return saveInvDoc;
            }
        }

        /// <summary>
        /// Builds one in-memory DMAPNote row and adds it to the table, where it becomes a pending
        /// insert for the next DMAPNote update. Branch and match_by come from the current profile.
        /// The bFullPaid parameter is stored in is_open, and both callers in this file pass false.
        /// </summary>
        private bool AddDMAPNote(string sInvSource, string sInvDoc, string sNoteSource, string sNoteDoc, DateTime noteDocDate, double rate, double amount, string docType, string vendor, bool bFullPaid) {
            bool addDMAPNote = false;

            try {
                DataRow row = ds.Tables["DMAPNote"].NewRow();
                row["branch"] = ra.ce.common.Profile.pBranch;
                row["inv_source"] = sInvSource;
                row["inv_doc"] = sInvDoc;
                row["note_source"] = sNoteSource;
                row["note_doc"] = sNoteDoc;
                row["vendor"] = vendor;
                // The date is stored as text in "dd/MMM/yyyy", so the month abbreviation follows
                // the current culture.
                row["note_doc_date"] = noteDocDate.ToString("dd/MMM/yyyy");
                row["rate"] = rate;
                // The sign flips here. SaveMatchOpen passes -matchAmt, so its rows store
                // +matchAmt; SaveInvDoc passes TightAmt, so its rows store -TightAmt.
                row["amount"] = -amount;
                row["doc_type"] = docType;
                row["is_open"] = bFullPaid;
                row["match_by"] = ra.ce.common.Profile.pUser;
                
                ds.Tables["DMAPNote"].Rows.Add(row);

                addDMAPNote = true;
                return addDMAPNote;
            } catch (Exception exception) {
                ra.ce.common.StdMsgBox.GeneralErr(exception.Source + "\n" + exception.Message, "AddDMAPNote");
                addDMAPNote = false;
                return addDMAPNote;
            }
        }

        /// <summary>
        /// With bInsert true this loads an empty schema-only table, ready for new rows. With false
        /// it loads every DMAPNote row for the profile's branch, with the branch value
        /// quote-escaped by SqlEsc. The DMAPNote adapter is reset before each open.
        /// </summary>
        private bool OpenDMAPNoteTb(bool bInsert)
        {
            bool openDMAPNoteTb = false;
            string noteCondition = "";
            try 
            {
                if (bInsert) noteCondition = "SELECT top 0 * FROM DMAPNote"; else noteCondition = "SELECT * FROM DMAPNote" + " WHERE branch ='" + SqlEsc(ra.ce.common.Profile.pBranch) + "'";
                ra.ce.fin.apLib.APAdapter.SetDMAPNoteAdapter();
                if (!ra.ce.common.ceSqlMethod.sqlFinance.OpenTable("DMAPNote", noteCondition, ref ds, ref APAdapter.adDMAPNote)) 
                {
                    ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "DMAPNote");
                    return openDMAPNoteTb;
                }
                openDMAPNoteTb = true;
                return openDMAPNoteTb;
            }
            catch(System.Exception exception)
            {
                ra.ce.common.StdMsgBox.GeneralErr(exception.Source + "\n" + exception.Message, "OpenDMAPNoteTb");
                openDMAPNoteTb = false;
                return openDMAPNoteTb;
            }
        }

        /// <summary>
        /// Loads only the HCBItm schema, using "top 0". The column list is exactly the set of
        /// fields InsertHCBItm fills, so the only rows written later are the ones inserted during
        /// this save.
        /// </summary>
        private bool OpenHCBItmTb() {
            bool openHCBItmTb = false;
            string cbItmCondition = "";

            try {
                cbItmCondition = "SELECT top 0 branch, source, doc_no, cb_type, batch_no, trx_type, inv_source, inv_doc, inv_curr, inv_rate, amount, gainloss FROM HCBItm";

                ra.ce.fin.cbLib.CBAdapter.SetHCBItmAdapter();

                if (!ra.ce.common.ceSqlMethod.sqlFinance.OpenTable("HCBItm", cbItmCondition, ref ds, ref ra.ce.fin.cbLib.CBAdapter.adHCBItm)) {
                    ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "HCBItm");
                    return openHCBItmTb;
                }
                openHCBItmTb = true;
                return openHCBItmTb;
            } catch (System.Exception exception) {
                ra.ce.common.StdMsgBox.GeneralErr(exception.Source + "\n" + exception.Message, "OpenHCBItmTb");
                openHCBItmTb = false;
                return openHCBItmTb;
            }

        }

        /// <summary>
        /// Saving needs exactly one ticked cash-book payment, at least one ticked invoice, and both
        /// from the same vendor. The screen reloads after each save attempt; a failed one first
        /// drops the invoice headers it gathered, which the reload does not refill.
        /// </summary>
        private void butOpenSave_Click(object sender, System.EventArgs e) {
            if (ra.ce.common.StandardMsgBox.SaveConfirmation()) {
                if (ra.ce.common.UWinGridUtil.ChkSelectOneRecord(ref this.ugOpen, "Select")) {
                    if (ra.ce.common.UWinGridUtil.ChkSelectAtLeastOne(ref this.ugOpenInv, "Select")) {
                        if (this.ChkSameVen(ref this.ugOpen, ref this.ugOpenInv)) {
                            if (this.SaveMatchOpen()) {
                                ra.ce.common.StdMsgBox.SaveSuccess();
                                this.LoadTrxTb(false, true);
                            } else {
                                if (this.ds.Tables.Contains("HAPHdr")) this.ds.Tables["HAPHdr"].Clear();
                                this.LoadTrxTb(false, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The order of steps matters. The HAPHdr adapter is set first so that UpdateInvPaidAmt can
        /// append posted invoice headers through it. HCBItm and DMAPNote are then opened empty so
        /// the loop can add rows to them. Any false return before UpdateOpenTb leaves the in-memory
        /// edits made so far in ds.
        /// </summary>
        private bool SaveMatchOpen() {
            bool saveMatchOpen = false;
            string CBSource = "";
            string CBDoc = "";
            string CBBatchNo = "";
            double CBRate = 0;
            DateTime paidDate = ra.ce.common.ConvertUtil.ConvertStrToDateTime(System.DateTime.Today.ToString("dd/MMM/yyyy"));

            try {
                ra.ce.fin.apLib.APAdapter.SetHAPHdrAdapter();
                
                if (!this.OpenHCBItmTb()) {
                    return saveMatchOpen;
                }
                // GetCBInfo fills the cash-book source, document, batch and rate from the ticked
                // ugOpen row. The date it returns is replaced just below.
                if (!this.GetCBInfo(ref CBSource, ref CBDoc, ref CBBatchNo, ref paidDate, ref CBRate)) {
                    return saveMatchOpen;
                }
                if (!this.OpenDMAPNoteTb(true)) {
                    return saveMatchOpen;
                }
                // From here on, today's date is used for paid_amt updates, full_paid_on,
                // note_doc_date and the DMAPNote rows, instead of the cash-book doc_date.
                paidDate = System.DateTime.Today;

                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in this.ugOpenInv.Rows) {
                    // Rows are picked by a nonzero MatchAmt, not by their Select tick, so an
                    // invoice without a match amount is skipped even when it is ticked.
                    if (ra.ce.common.ConvertUtil.ConvertObjToDouble(row.Cells["MatchAmt"].Value) == 0) {
                        continue;
                    }
                    string InvSource = row.Cells["source"].Text;
                    string InvDoc = row.Cells["doc_no"].Text;
                    string InvCurr = row.Cells["currency"].Text;
                    double InvRate = ra.ce.common.ConvertUtil.ConvertObjToDouble(row.Cells["rate"].Value);
                    double matchAmt = ra.ce.common.ConvertUtil.ConvertObjToDouble(row.Cells["MatchAmt"].Value);
                    double GainLoss = ra.ce.common.ConvertUtil.ConvertObjToDouble(row.Cells["Gain_Loss"].Value);
                    string vendor = row.Cells["vendor"].Text;

                    if (!this.UpdateInvPaidAmt(InvSource, InvDoc, matchAmt, paidDate)) {
                        return saveMatchOpen;
                    }

                    // Passing -matchAmt means AddDMAPNote stores +matchAmt. The link row takes the
                    // cash-book rate, uses the payment cb_type as its doc_type, and gets is_open
                    // false.
                    if (!this.AddDMAPNote(InvSource, InvDoc, CBSource, CBDoc, paidDate, CBRate, -matchAmt, ra.ce.fin.cbLib.CBTbCbType.payment, vendor, false)) {
                        return saveMatchOpen;
                    }
                    // The HCBItm row keeps the invoice's own currency and rate, the unnegated
                    // matchAmt, and the grid's Gain_Loss value.
                    if (!this.InsertHCBItm(CBSource, CBDoc, CBBatchNo, InvSource, InvDoc, InvCurr, InvRate, matchAmt, GainLoss)) {
                        return saveMatchOpen;
                    }
                }

                // The form fields dCBOrgAmt and dCBMatchAmt are compared exactly. Only when the
                // whole payment amount has been matched is the OpenRC payment row switched to
                // trx_type "I".
                if ((this.dCBOrgAmt - this.dCBMatchAmt) == 0) {
                    if (!this.UpdateCBBothTrxType(CBSource, CBDoc)) {
                        return saveMatchOpen;
                    }
                }
                saveMatchOpen = this.UpdateOpenTb();
                return saveMatchOpen;
            } catch (Exception exception) {
                ra.ce.common.StdMsgBox.GeneralErr(exception.Source + "\n" + exception.Message, "saveMatchDoc");
                saveMatchOpen = false;
                return saveMatchOpen;
            }
        }

        /// <summary>
        /// Copies the fields of the first ticked ugOpen row into the ref parameters and returns
        /// true straight away. If no row is ticked, it still returns true and leaves the parameters
        /// as they were passed. It returns false only when an exception is caught.
        /// </summary>
        private bool GetCBInfo(ref string CBSource, ref string CBDoc, ref string CBBatchNo, ref DateTime CBDate, ref double Rate)
        {
            bool getCBInfo = false;
            try 
            {
                Infragistics.Win.UltraWinGrid.UltraGridRow row;
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow tempLoopVar_row in this.ugOpen.Rows) 
                {
                    row = tempLoopVar_row;
                    if (ra.ce.common.ConvertUtil.ConvertStrToBool(row.Cells["Select"].Text.ToString())) 
                    {
                        CBSource = row.Cells["source"].Text;
                        CBDoc = row.Cells["doc_no"].Text;
                        CBBatchNo = row.Cells["batch_no"].Text;
                        // The date is read from the cell's Value as a string and parsed, not from
                        // its display Text as the other fields are.
                        CBDate = ra.ce.common.ConvertUtil.ConvertStrToDateTime(row.Cells["doc_date"].Value.ToString());
                        Rate = ra.ce.common.ConvertUtil.ConvertObjToDouble(row.Cells["rate"].Value);
                        return true;
                    }
                }
                getCBInfo = true;
                return getCBInfo;
            }
            catch(System.Exception exception) 
            {
                ra.ce.common.StdMsgBox.GeneralErr(exception.Source + "\n" + exception.Message, "GetCBInfo");
                getCBInfo = false;
                return getCBInfo;
            }
        }

        /// <summary>
        /// Writes the open-payment match as a single transaction across five adapters. The two
        /// tables that were opened empty, DMAPNote and HCBItm, get the insert-style flag set; the
        /// other three get the update-style set. Tables are written in this order: OpenRC, OpenInv,
        /// HAPHdr, DMAPNote, HCBItm. The first failure shows the table name and rolls back the
        /// whole transaction.
        /// </summary>
        private bool UpdateOpenTb() {
            bool updateOpenTb = false;

            try {
                ra.ce.common.ceSqlMethod.sqlFinance.BeginTrans();

                ra.ce.common.ComSqlUtil.SetTrans(ref APAdapter.adHAPHdr, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
                ra.ce.common.ComSqlUtil.SetTrans(ref APAdapter.adDMAPBoth, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
                ra.ce.common.ComSqlUtil.SetTrans(ref APAdapter.adDMAPNote, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, true, false, false);
                ra.ce.common.ComSqlUtil.SetTrans(ref ra.ce.fin.cbLib.CBAdapter.adCBBoth, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
                ra.ce.common.ComSqlUtil.SetTrans(ref ra.ce.fin.cbLib.CBAdapter.adHCBItm, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, true, false, false);

                // OpenRC is written through the cash-book adapter adCBBoth, while OpenInv is
                // written through adDMAPBoth.
                if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable("OpenRC", ref ra.ce.fin.cbLib.CBAdapter.adCBBoth, ref this.ds)) {
                    ra.ce.common.StdMsgBox.UpdateError("OpenRC", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg);
                    ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans();
                    return updateOpenTb;
                }
                if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable("OpenInv", ref APAdapter.adDMAPBoth, ref this.ds)) {
                    ra.ce.common.StdMsgBox.UpdateError("OpenInv", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg);
                    ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans();
                    return updateOpenTb;
                }
                // HAPHdr exists in ds only after UpdateInvPaidAmt has appended a posted invoice's
                // header. Without it, this update is skipped.
                if (ds.Tables.Contains("HAPHdr")) {
                    if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable("HAPHdr", ref APAdapter.adHAPHdr, ref this.ds)) {
                        ra.ce.common.StdMsgBox.UpdateError("HAPHdr", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg);
                        ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans();
                        return updateOpenTb;
                    }
                }
                if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable("DMAPNote", ref APAdapter.adDMAPNote, ref this.ds)) {
                    ra.ce.common.StdMsgBox.UpdateError("DMAPNote", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg);
                    ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans();
                    return updateOpenTb;
                }
                if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable("HCBItm", ref ra.ce.fin.cbLib.CBAdapter.adHCBItm, ref this.ds)) {
                    ra.ce.common.StdMsgBox.UpdateError("HCBItm", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg);
                    ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans();
                    return updateOpenTb;
                }
                ra.ce.common.ceSqlMethod.sqlFinance.CommitTrans();

                updateOpenTb = true;
                return updateOpenTb;
            } catch (Exception exception) {
                ra.ce.common.StdMsgBox.GeneralErr(exception.Source + "\n" + exception.Message, "UpdateOpenTb");
                updateOpenTb = false;
                return updateOpenTb;
            } finally {
                ra.ce.common.ComSqlUtil.FreeTrans(ref APAdapter.adHAPHdr);
                ra.ce.common.ComSqlUtil.FreeTrans(ref APAdapter.adDMAPBoth);
                ra.ce.common.ComSqlUtil.FreeTrans(ref APAdapter.adDMAPNote);
                ra.ce.common.ComSqlUtil.FreeTrans(ref ra.ce.fin.cbLib.CBAdapter.adCBBoth);
                ra.ce.common.ComSqlUtil.FreeTrans(ref ra.ce.fin.cbLib.CBAdapter.adHCBItm);
            }
        }

        /// <summary>
        /// Adds one pending HCBItm insert that ties the cash-book payment to one invoice. cb_type
        /// is always the payment constant and trx_type is always "I".
        /// </summary>
        private bool InsertHCBItm(string CBSource, string CBDoc, string CBBatch, string InvSource, string InvDoc, string InvCurr, double InvRate, double Amt, double GainLoss) {
            bool insertHCBItm = false;
            try 
            {
                DataRow row = ds.Tables["HCBItm"].NewRow();
                row["branch"] = ra.ce.common.Profile.pBranch;
                row["source"] = CBSource;
                row["doc_no"] = CBDoc;
                row["cb_type"] = ra.ce.fin.cbLib.CBTbCbType.payment;
                row["batch_no"] = CBBatch;
                row["trx_type"] = "I";
                row["inv_source"] = InvSource;
                row["inv_doc"] = InvDoc;
                row["inv_curr"] = InvCurr;
                row["inv_rate"] = InvRate;
                row["amount"] = Amt;
                row["gainloss"] = GainLoss;
                ds.Tables["HCBItm"].Rows.Add(row);

                insertHCBItm = true;
                return insertHCBItm;
            } 
            catch(System.Exception exception) 
            {
                ra.ce.common.StdMsgBox.GeneralErr(exception.Source + "\n" + exception.Message, "InsertHCBItm");
                insertHCBItm = false;
                return insertHCBItm;
            }
        }

        /// <summary>
        /// Adds Amt to the OpenInv row's paid_amt. If no OpenInv row matches, nothing changes and
        /// the method still returns true.
        /// </summary>
        private bool UpdateInvPaidAmt(string InvSource, string InvDoc, double Amt, DateTime PaidDate) {
            bool updateInvPaidAmt = false;

            try 
            {
                DataTable table = ds.Tables["OpenInv"];
                DataRow[] dr = table.Select("source = '" + InvSource + "' AND doc_no = '" + InvDoc + "'");
                if (dr.Length > 0) 
                {
                    dr[0]["paid_amt"] = ra.ce.common.ConvertUtil.ConvertObjToDouble(dr[0]["paid_amt"]) + Amt;
                    // The balance is rounded to two decimals before it is compared with zero. For
                    // example, amount 100, note_amt -10 and paid_amt 89.999999 give 0.000001,
                    // which rounds to 0, so the invoice is marked paid.
                    if (System.Math.Round(ra.ce.common.ConvertUtil.ConvertObjToDouble(dr[0]["amount"]) + ra.ce.common.ConvertUtil.ConvertObjToDouble(dr[0]["note_amt"]) - ra.ce.common.ConvertUtil.ConvertObjToDouble(dr[0]["paid_amt"]), 2) == 0) 
                    {
                        dr[0]["paid"] = true;
                        dr[0]["full_paid_on"] = PaidDate;
                    }
                    // A posted invoice also has its header updated. OpenTableAppend adds the
                    // header to any HAPHdr rows already loaded, so several posted invoices in one
                    // save collect their headers in the same table.
                    if (ra.ce.common.ConvertUtil.ConvertObjToBool(dr[0]["ap_posted"])) 
                    {
                        string hAP = "Select * from HAPHdr where branch = '" + SqlEsc(ra.ce.common.Profile.pBranch) + "' and source = '" + SqlEsc(InvSource) + "' and doc_no = '" + SqlEsc(InvDoc) + "'";
                        if (!ra.ce.common.ceSqlMethod.sqlFinance.OpenTableAppend("HAPHdr", hAP, ref ds, ref APAdapter.adHAPHdr))
                        {
                            ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "HAPHdr");
                            return updateInvPaidAmt;
                        }
                        table = ds.Tables["HAPHdr"];
                        dr = table.Select("branch = '" + ra.ce.common.Profile.pBranch + "' and source = '" + InvSource + "' AND doc_no = '" + InvDoc + "'");
                        if (dr.Length > 0) 
                        {
                            dr[0]["paid_amt"] = ra.ce.common.ConvertUtil.ConvertObjToDouble(dr[0]["paid_amt"]) + Amt;
                            // The header's paid state does not count note_amt and uses no
                            // rounding. The direct double casts throw if either column is null or
                            // not a double, and the catch below turns that into a false return.
                            if ((double)dr[0]["amount"] == (double)dr[0]["paid_amt"]) dr[0]["full_paid_on"] = PaidDate;
                        }
                    }
                }
                updateInvPaidAmt = true;
                return updateInvPaidAmt;
            } 
            catch(System.Exception exception) 
            {
                ra.ce.common.StdMsgBox.GeneralErr(exception.Source + "\n" + exception.Message, "UpdateInvPaidAmt");
                updateInvPaidAmt = false;
                return updateInvPaidAmt;
            }
        }

        /// <summary>
        /// Sets trx_type to "I" on the in-memory OpenRC payment row; UpdateOpenTb writes the change
        /// later. If no row matches, the method returns true with nothing changed.
        /// </summary>
        private bool UpdateCBBothTrxType(string source, string docNo) {
            bool updateCBBothTrxType = false;

            try {
                DataTable table = ds.Tables["OpenRC"];
                DataRow[] dr = table.Select("source = '" + source + "' and doc_no = '" + docNo + "' and cb_type ='" + ra.ce.fin.cbLib.CBTbCbType.payment + "'");
                if (dr.Length > 0) dr[0]["trx_type"] = "I";
                updateCBBothTrxType = true;
                return updateCBBothTrxType;
            } catch (Exception exception) {
                ra.ce.common.StdMsgBox.GeneralErr(exception.Source + "\n" + exception.Message, "UpdateCBBothTrxType");
                updateCBBothTrxType = false;
                return updateCBBothTrxType;
            }
        }

        /// <summary>
        /// Loads the branch's matching HCBHdr payment header and sets its trx_type to "I" in ds
        /// only. Nothing here writes the change to the database.
        /// </summary>
        private bool UpdateHCBHdrTrxType(string source, string docNo) {
            bool updateCBBothTrxType = false;
            string condition = "";

            try {
                ra.ce.fin.cbLib.CBAdapter.SetHCBHdrAdapter();
                
                condition = "Select " +
                    " branch, source, doc_no, cb_type, batch_no, trx_date, doc_date, trx_type, pay_type, " +
                    " cust_code, bank_code, acct_no, cust_bank, cheque_no, " +
                    " cheque_date, bank_slip, curr, rate, amount, bank_chgr, bank_chgr_code, remark, completed, created_by, fr_module " +
                    " from HCBHdr where branch = '" + SqlEsc(ra.ce.common.Profile.pBranch) + "' AND source = '" + SqlEsc(source) + "' and doc_no ='" + SqlEsc(docNo) + "' " +
                    " and cb_type ='" + ra.ce.fin.cbLib.CBTbCbType.payment + "'";
                if (!ra.ce.common.ceSqlMethod.sqlFinance.OpenTable("HCBHdr", condition, ref ds, ref ra.ce.fin.cbLib.CBAdapter.adHCBHdr)) {
                    ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "HCBHdr");
                    return updateCBBothTrxType;
                }
                DataTable table = ds.Tables["HCBHdr"];
                DataRow[] dr = table.Select("source = '" + source + "' and doc_no = '" + docNo + "' and cb_type ='" + ra.ce.fin.cbLib.CBTbCbType.payment + "'");
                if (dr.Length > 0) dr[0]["trx_type"] = "I";

                updateCBBothTrxType = true;
                return updateCBBothTrxType;
            } catch (Exception exception) {
                ra.ce.common.StdMsgBox.GeneralErr(exception.Source + "\n" + exception.Message, "UpdateCBBothTrxType");
                updateCBBothTrxType = false;
                return updateCBBothTrxType;
            }
        }

        /// <summary>
        /// Escapes text for a SQL string literal by doubling each single quote, so AB'C becomes
        /// AB''C. A null value becomes an empty string.
        /// </summary>
        private static string SqlEsc(string value) {
            return value == null ? "" : value.Replace("'", "''");
        }

        private void butRefresh_Click(object sender, System.EventArgs e) {
            // Reloads the screen with the same arguments the open-payment save uses after each
            // attempt.
            LoadTrxTb(false, true);
        }



        private void butEntry_Click(object sender, System.EventArgs e) {
            // Switches to the note tab and retitles the window.
            this.uTabMain.SelectedTab = this.uTabMain.Tabs["tabNote"];
            this.NoteTitle();
        }



        private void butInquiry_Click(object sender, System.EventArgs e) {
            // Switches to the tabRC tab and sets the title through OpenPVTitle.
            this.uTabMain.SelectedTab = this.uTabMain.Tabs["tabRC"];
            this.OpenPVTitle();
        }

        private void btnReqPayment_Click(object sender, System.EventArgs e) {
            this.uTabMain.SelectedTab = this.uTabMain.Tabs["tabRequest"];
            this.OpenRequestTitle();
        }

        private void OpenRequestTitle() {
			// The window caption and the header label show the same text, and the label gets five
			// leading spaces.
			this.Text = this.sTitle + " <Open Request Payment>";
			this.lblTitle.Text = "     " + this.sTitle + " <Open Request Payment>";
		}

		private void btnLookupVendor_Click(object sender, System.EventArgs e) {
			// The text box changes only when the lookup returns true. Setting it fires the
			// TextChanged handler below, which refreshes the vendor description.
			if(ra.ce.fin.finMasterLib.MasterLookupTb.Vendor()) txtReqVendor.Text = ra.ce.fin.finMasterLib.MasterLookupTb.sReturn; 
		}

		private void txtReqVendor_TextChanged(object sender, System.EventArgs e) {
			// Runs on every text change, so typing a code fetches a description for each partial
			// value along the way.
			lblReqVendor.Text = ra.ce.fin.finMasterLib.MasterGetDescr.Vendor(ra.ce.common.Profile.pBranch, txtReqVendor.Text);
		}

		private void butReqFind_Click(object sender, System.EventArgs e) {
			LoadReqTrxTb(true);
		}

        /// <summary>
        /// With matchRequest true, this loads the request receipt table and then the invoice table,
        /// stopping at the first failure. It then resets dCBMatchAmt to 0, the running total
        /// SaveMatchOpen compares with dCBOrgAmt. With false, it does nothing and returns true.
        /// </summary>
        private bool LoadReqTrxTb(bool matchRequest) {
            bool loadReqTrxTb = false;

            if (matchRequest) {
                if (!GetReqReceiptTb()) return loadReqTrxTb;
                if (!GetReqInvTb()) return loadReqTrxTb;
                dCBMatchAmt = 0;
            }

            return true;
        }
	}
}
