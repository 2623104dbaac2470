/*
 * Lets a user search the branch's APHdrC header rows by vendor code, document number and an
 * optional document-date range, and shows them in a grid whose detail level lists the linked
 * APItmC item rows. On load the form copies the branch vendor master into its own DataSet and
 * closes itself if that fails. Each search refills the same DataSet and rebuilds the header/item
 * relation that the grid's detail level is bound to by name. Printing hands that whole DataSet to
 * a Crystal report, so a search has to run first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using ra.ce.common;
using ra.ce.common.ceSqlMethod;
using ra.ce.fin.finLib;
using ra.ce.fin.finMasterLib;
using ra.ce.fin.apRpt;
using ra.ce.fin.apRpt.Reports;
using CrystalDecisions.CrystalReports.Engine;


namespace ra.ce.fin.ap
{
	public class frmDeletedInvInquiry : DevExpress.XtraEditors.XtraForm
	{
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraGrid.GridControl ugListing;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraGrid.Columns.GridColumn gridcSOURCE;
        private DevExpress.XtraGrid.Columns.GridColumn gridbranch;
        private DevExpress.XtraGrid.Columns.GridColumn gridCInvDoc;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridCCurr;
        private DevExpress.XtraGrid.Columns.GridColumn gridCRate;
        private DevExpress.XtraGrid.Columns.GridColumn gridCAmount;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn gridSource;
        private DevExpress.XtraGrid.Columns.GridColumn gridDocNo;
        private DevExpress.XtraGrid.Columns.GridColumn gridTrxType;
        private DevExpress.XtraGrid.Columns.GridColumn gridTrxDate;
        private DevExpress.XtraGrid.Columns.GridColumn gridDocDate;
        private DevExpress.XtraGrid.Columns.GridColumn gridVendor;
        private DevExpress.XtraGrid.Columns.GridColumn gridName;
        private DevExpress.XtraGrid.Columns.GridColumn gridCurr;
        private DevExpress.XtraGrid.Columns.GridColumn gridRate;
        private DevExpress.XtraGrid.Columns.GridColumn gridAmount;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private GroupBox gbMain;
        private GroupBox groupBox1;
        private DateTimePicker udteDateTo;
        private Label label7;
        private Label label6;
        private DateTimePicker udteDateFr;
        private CheckBox chkByDate;
        private Button ButLookupDocNo;
        private Button ButLookupVend;
        private TextBox txtDocNo;
        private TextBox txtVendor;
        private Label label2;
        private Label label1;
        private DevExpress.XtraEditors.SimpleButton PrintButton;
        private DevExpress.XtraEditors.SimpleButton SearchButton;
        private DevExpress.XtraEditors.SimpleButton ExitButton;
        private System.Windows.Forms.ToolTip toolTip1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        
		/// <summary>
		/// Shared by every step: it holds the Vendor copy made at load, the APHdrC and APItmC
		/// tables and the "Relation" built by each search, and it is the report's data source.
		/// </summary>
		private DataSet DBDataset = new DataSet();
		private ReportDocument oRpt = null;
        private System.ComponentModel.IContainer components = null;

        public frmDeletedInvInquiry()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}
		
        #region Event Proccedure

        private void frmDeletedInvInquiry_Load(object sender, System.EventArgs e)
        {
            Text = "Account Payable - Deleted Documents";
            SetUI();
            // The pickers start disabled to match the unchecked date-search box, and
            // chkByDate_CheckedChanged toggles them from then on.
            udteDateFr.Enabled = false;
            udteDateTo.Enabled = false;
            // OpenMasterTb shows its own message on failure, so the form simply closes.
            if (!OpenMasterTb())
            {
                this.Close();
                return;
            }            
        }

        private void SetUI()
        {
            // button lookup
            StandardUI.SetBtnPro(ref ButLookupVend, ref frmImage.ImgLst16, 0);
            StandardUI.SetBtnPro(ref ButLookupDocNo, ref frmImage.ImgLst16, 0);

            // tool tip
            toolTip1.SetToolTip(udteDateFr, SystemSetting.DateFormat);
            // The tooltips show the system date format, while the pickers themselves display
            // dd/MM/yyyy as the designer sets it.
            toolTip1.SetToolTip(udteDateTo, SystemSetting.DateFormat);
        }

        // open master table
        bool OpenMasterTb()
        {
            bool Success = false;
			try
			{
				// Loads the vendor master for the current branch into MasterAdapter.ds; on false,
				// errMsg holds the reason and the method returns false.
				if (!MasterOpenTb.Vendor(Profile.pBranch))
				{
					StdMsgBox.GeneralInfo(MasterOpenTb.errMsg);
					return Success;
				}

                // copy data from masteradaptor to DBDataset
				DataTable tempTable = new DataTable(MasterTBName.Vendor);
				// A copy is needed because a DataTable can belong to only one DataSet, so
				// DBDataset gets its own Vendor table apart from the shared master adapter.
				tempTable = MasterAdapter.ds.Tables[MasterTBName.Vendor].Copy();
				
				// On a repeated call the existing Vendor table is kept and the new copy is
				// dropped.
				if (!DBDataset.Tables.Contains(MasterTBName.Vendor))
				{
					DBDataset.Tables.Add(tempTable);
				}
                
				Success = true;
			}
			catch(Exception er)
			{
				// Any exception is shown with its source and message and becomes a false result,
				// which makes Load close the form.
				StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "OpenMasterTb");
				Success = false; 
			}
			return Success;
        }

        // close form
        private void ExitButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void SearchButton_Click(object sender, System.EventArgs e)
        {
            // LoadData shows its own error messages, so the click handler ignores the result.
            if (!LoadData())
            {
            }
        }

        // load listing data
        bool LoadData()
        {
            // sql collects optional " and ..." clauses that go after the fixed branch condition;
            // sql1 holds each full statement in turn.
            string sql = "";
            string sql1 = "";
            bool Success = false;

            // seek condition
            if (txtVendor.Text.ToString().Trim() != "")
            {
                // Embedded quotes are doubled so the value stays inside the SQL string literal,
                // e.g. vendor A'B becomes 'A''B'. A blank or all-space field adds no condition.
                sql = sql + " and A.vendor='" + txtVendor.Text.ToString().Trim().Replace("'", "''") + "'";
            }
            if (txtDocNo.Text.ToString().Trim() != "")
            {
                sql = sql + " and A.doc_no='" + txtDocNo.Text.ToString().Trim().Replace("'", "''") + "'";
            }
            // Date bounds apply only while the checkbox is on, and both bounds are inclusive. They
            // are written as MM/dd/yyyy text, e.g. a picker showing day 5 of month 3 yields
            // '03/05/' followed by the year.
            if (chkByDate.Checked)
            {
                if (udteDateFr.Value.ToString() != "")
                {
                    sql = sql + " and A.doc_date >='" + udteDateFr.Value.ToString("MM/dd/yyyy") + "'";
                }
                if (udteDateTo.Value.ToString() != "")
                {
                    sql = sql + " and A.doc_date <='" + udteDateTo.Value.ToString("MM/dd/yyyy") + "'";
                }
            }

            // load header
            sql1 = "Select A.*,  " +
                            "DocType =case A.doc_type " +
                            "when 'I' then 'Invoice' " +
                            " when 'C' then 'Credit Note' " +
                            " when 'D' then 'Debit Note' " +
                            " else  '' end, " +
                            "T.name as vend_name " +
                 " from APHdrC A " +
                 " left outer join Vendor T " +
                 " on  T.branch = A.branch and T.code = A.vendor " +  
                 "  where A.branch='" + Profile.pBranch + "' " + sql;

            if (!sqlFinance.OpenTable("APHdrC", sql1, ref DBDataset))
            {
                StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, "APHdrC");
                return Success;
            }

            // load item
            sql1 = "Select I.*" +
                "  from APItmC I " +
                " where I.branch='" + Profile.pBranch + "' " +
                " Order by I.line_no ";

            // The item query filters only by branch and sorts by line_no, so every item of the
            // branch is loaded. The relation decides which items appear under each listed header.
            if (!sqlFinance.OpenTable("APItmC", sql1, ref DBDataset))
            {
                StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, "APItmC");
                return Success;
            }

            // set relation table
            SetTableRelation();

            // populate header
            ugListing.DataSource = DBDataset.Tables["APHdrC"];

            Success = true;
            return Success;
        }

        // Set Relation Table
        private void SetTableRelation()
        {
            // header/item relation
            if (DBDataset.Relations.Contains("Relation")) DBDataset.Relations.Remove("Relation");
            // Headers and items are matched on four columns: document number, branch, source and
            // batch number. A header's detail rows are the items that are equal on all four. The
            // old relation is removed first because adding a second relation with the same name
            // would throw, and each search runs this again.
            DataColumn[] ParentRelationColumns = new DataColumn[4];
            ParentRelationColumns[0] = DBDataset.Tables["APHdrC"].Columns["DOC_NO"];
            ParentRelationColumns[1] = DBDataset.Tables["APHdrC"].Columns["BRANCH"];
            ParentRelationColumns[2] = DBDataset.Tables["APHdrC"].Columns["SOURCE"];
            ParentRelationColumns[3] = DBDataset.Tables["APHdrC"].Columns["batch_no"];

            DataColumn[] ChildRelationColumns = new DataColumn[4];
            ChildRelationColumns[0] = DBDataset.Tables["APItmC"].Columns["DOC_NO"];
            ChildRelationColumns[1] = DBDataset.Tables["APItmC"].Columns["BRANCH"];
            ChildRelationColumns[2] = DBDataset.Tables["APItmC"].Columns["SOURCE"];
            ChildRelationColumns[3] = DBDataset.Tables["APItmC"].Columns["batch_no"];
            // Passing false adds no unique key on the headers and no foreign key on the items, so
            // items without a listed header, which the branch-wide item query returns, raise no
            // error. The name "Relation" must match the grid level node's RelationName, which
            // shows gridView2 as the detail of each header row.
            DBDataset.Relations.Add("Relation", ParentRelationColumns, ChildRelationColumns, false);
        }

        // lookup for vendor
        private void ButLookupVend_Click(object sender, System.EventArgs e)
        {
            // The selection is copied only when Vendor() returns true, so a cancelled lookup
            // leaves the text box unchanged.
            if (MasterLookupTb.Vendor()) txtVendor.Text = MasterLookupTb.sReturn;
        }

        // lookup for doc no
        private void ButLookupDocNo_Click(object sender, EventArgs e)
        {
            frmULookupDoc fDoc = new frmULookupDoc("AP");
            fDoc.ShowDialog();
            if (fDoc.bSelected)
            {
                // Element 1 of the selected lookup row is taken as the document number; nothing
                // changes when no row was selected.
                txtDocNo.Text = fDoc.sSelected[1];
            }
        }

        // Print
        private void PrintButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                string sReportTitle = "Cancellation Account Payable Documents";
                // Both checks stop printing when no search has created the header table yet, or
                // when the last search returned no headers.
                if (!DBDataset.Tables.Contains("APHdrC"))
                {
                    StandardMsgBox.GeneralInformation("No records found! Please search records before printing.", "Cancellation Billing Document Listing");
                    return;
                }
                if (DBDataset.Tables["APHdrC"].Rows.Count == 0)
                {
                    StandardMsgBox.GeneralInformation("No records found! Please search records before printing.", "Cancellation Billing Document Listing");
                    return;
                }
                
                oRpt = new ReportDocument();
                oRpt = new RptDeletedDocumentList();
                // The report receives the whole DBDataset, including Vendor and every loaded item,
                // not only the rows left visible by the grid's filter row.
                oRpt.SetDataSource(DBDataset);
                
                //parameter list
                string xDate = "";
                if (chkByDate.Checked)
                {
                    // Crystal formula text has to be a quoted string literal, hence the
                    // surrounding single quotes. The dates here use the system format, unlike the
                    // MM/dd/yyyy used in the SQL filter.
                    xDate = "'From Date: " + udteDateFr.Value.ToString(ra.ce.common.SystemSetting.DateFormat) + " To: " + udteDateTo.Value.ToString(ra.ce.common.SystemSetting.DateFormat) + "'";
                }
                else
                {
                    xDate = "'ALL Documents'";
                }
                oRpt.DataDefinition.FormulaFields["DateRange"].Text = xDate;
                // Quotes in the company name are doubled so the name stays inside the literal.
                oRpt.DataDefinition.FormulaFields["CompanyName"].Text = "'" + Profile.pCompanyName.Replace("'", "''") + "'";

                // APRptMaster.fMdi is set to this form before ShowReport opens the preview under
                // sReportTitle.
                APRptMaster.fMdi = this;
                APRptMaster.ShowReport(sReportTitle, oRpt, false);
            }
			catch (Exception er)
            {
                // Errors from creating the report, setting its formulas or showing it are reported
                // here instead of propagating out of the click handler.
                StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "Print");
            }
        }
        #endregion

        #region Control Event Procedure
        private void chkByDate_CheckedChanged(object sender, EventArgs e)
        {
            // The pickers follow the checkbox; LoadData and the print handler read the same
            // Checked value, so disabled pickers never filter or label anything.
            udteDateFr.Enabled = chkByDate.Checked;
            udteDateTo.Enabled = chkByDate.Checked;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {

            // Disposes the designer's component container, which owns the tooltip, before the base
            // form releases its controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDeletedInvInquiry));
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridcSOURCE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridbranch = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridCInvDoc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridCCurr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridCRate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridCAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ugListing = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridSource = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridDocNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridTrxType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridTrxDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridDocDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridVendor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridCurr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridRate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.gbMain = new System.Windows.Forms.GroupBox();
            this.SearchButton = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.udteDateTo = new System.Windows.Forms.DateTimePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.udteDateFr = new System.Windows.Forms.DateTimePicker();
            this.chkByDate = new System.Windows.Forms.CheckBox();
            this.ButLookupDocNo = new System.Windows.Forms.Button();
            this.ButLookupVend = new System.Windows.Forms.Button();
            this.txtDocNo = new System.Windows.Forms.TextBox();
            this.txtVendor = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.PrintButton = new DevExpress.XtraEditors.SimpleButton();
            this.ExitButton = new DevExpress.XtraEditors.SimpleButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugListing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            this.gbMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridView2
            // 
            this.gridView2.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridcSOURCE,
            this.gridbranch,
            this.gridCInvDoc,
            this.gridColumn1,
            this.gridColumn2,
            this.gridCCurr,
            this.gridCRate,
            this.gridCAmount});
            this.gridView2.GridControl = this.ugListing;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsView.ShowGroupPanel = false;
            // 
            // gridcSOURCE
            // 
            this.gridcSOURCE.Caption = "Source";
            this.gridcSOURCE.FieldName = "SOURCE";
            this.gridcSOURCE.Name = "gridcSOURCE";
            this.gridcSOURCE.OptionsColumn.AllowEdit = false;
            // 
            // gridbranch
            // 
            this.gridbranch.Caption = "Branch";
            this.gridbranch.FieldName = "BRANCH";
            this.gridbranch.Name = "gridbranch";
            // 
            // gridCInvDoc
            // 
            this.gridCInvDoc.Caption = "Doc No";
            this.gridCInvDoc.FieldName = "INV_DOC";
            this.gridCInvDoc.Name = "gridCInvDoc";
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "Sales Code";
            this.gridColumn1.FieldName = "gl_code";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowEdit = false;
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 0;
            // 
            // gridColumn2
            // 
            this.gridColumn2.Caption = "Description";
            this.gridColumn2.FieldName = "gl_desc";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.OptionsColumn.AllowEdit = false;
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 1;
            // 
            // gridCCurr
            // 
            this.gridCCurr.Caption = "Currency";
            this.gridCCurr.FieldName = "currency";
            this.gridCCurr.Name = "gridCCurr";
            this.gridCCurr.OptionsColumn.AllowEdit = false;
            this.gridCCurr.Visible = true;
            this.gridCCurr.VisibleIndex = 2;
            // 
            // gridCRate
            // 
            this.gridCRate.Caption = "Rate";
            this.gridCRate.DisplayFormat.FormatString = "f4";
            this.gridCRate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridCRate.FieldName = "rate";
            this.gridCRate.Name = "gridCRate";
            this.gridCRate.OptionsColumn.AllowEdit = false;
            this.gridCRate.Visible = true;
            this.gridCRate.VisibleIndex = 3;
            // 
            // gridCAmount
            // 
            this.gridCAmount.Caption = "Amount";
            this.gridCAmount.DisplayFormat.FormatString = "c";
            this.gridCAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridCAmount.FieldName = "amount";
            this.gridCAmount.Name = "gridCAmount";
            this.gridCAmount.OptionsColumn.AllowEdit = false;
            this.gridCAmount.Visible = true;
            this.gridCAmount.VisibleIndex = 4;
            // 
            // ugListing
            // 
            this.ugListing.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            gridLevelNode1.LevelTemplate = this.gridView2;
            gridLevelNode1.RelationName = "Relation";
            this.ugListing.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.ugListing.Location = new System.Drawing.Point(2, 20);
            this.ugListing.MainView = this.gridView1;
            this.ugListing.Name = "ugListing";
            this.ugListing.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            this.ugListing.Size = new System.Drawing.Size(714, 411);
            this.ugListing.TabIndex = 0;
            this.ugListing.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1,
            this.gridView2});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridSource,
            this.gridDocNo,
            this.gridTrxType,
            this.gridTrxDate,
            this.gridDocDate,
            this.gridVendor,
            this.gridName,
            this.gridCurr,
            this.gridRate,
            this.gridAmount,
            this.gridColumn4,
            this.gridColumn5});
            this.gridView1.GridControl = this.ugListing;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsDetail.ShowDetailTabs = false;
            this.gridView1.OptionsView.ShowAutoFilterRow = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // gridSource
            // 
            this.gridSource.Caption = "Source";
            this.gridSource.FieldName = "source";
            this.gridSource.Name = "gridSource";
            this.gridSource.OptionsColumn.AllowEdit = false;
            this.gridSource.Visible = true;
            this.gridSource.VisibleIndex = 0;
            this.gridSource.Width = 43;
            // 
            // gridDocNo
            // 
            this.gridDocNo.Caption = "Doc No";
            this.gridDocNo.FieldName = "doc_no";
            this.gridDocNo.Name = "gridDocNo";
            this.gridDocNo.OptionsColumn.AllowEdit = false;
            this.gridDocNo.Visible = true;
            this.gridDocNo.VisibleIndex = 1;
            this.gridDocNo.Width = 74;
            // 
            // gridTrxType
            // 
            this.gridTrxType.Caption = "Doc Type";
            this.gridTrxType.FieldName = "DocType";
            this.gridTrxType.Name = "gridTrxType";
            this.gridTrxType.OptionsColumn.AllowEdit = false;
            this.gridTrxType.Visible = true;
            this.gridTrxType.VisibleIndex = 2;
            this.gridTrxType.Width = 61;
            // 
            // gridTrxDate
            // 
            this.gridTrxDate.Caption = "Trx Date";
            this.gridTrxDate.DisplayFormat.FormatString = "dd/MM/yyyy";
            this.gridTrxDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridTrxDate.FieldName = "TRX_DATE";
            this.gridTrxDate.Name = "gridTrxDate";
            this.gridTrxDate.OptionsColumn.AllowEdit = false;
            this.gridTrxDate.Width = 61;
            // 
            // gridDocDate
            // 
            this.gridDocDate.Caption = "Doc Date";
            this.gridDocDate.DisplayFormat.FormatString = "dd/MM/yyyy";
            this.gridDocDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridDocDate.FieldName = "doc_date";
            this.gridDocDate.Name = "gridDocDate";
            this.gridDocDate.OptionsColumn.AllowEdit = false;
            this.gridDocDate.Visible = true;
            this.gridDocDate.VisibleIndex = 3;
            this.gridDocDate.Width = 64;
            // 
            // gridVendor
            // 
            this.gridVendor.Caption = "Vendor";
            this.gridVendor.FieldName = "vendor";
            this.gridVendor.Name = "gridVendor";
            this.gridVendor.OptionsColumn.AllowEdit = false;
            this.gridVendor.Visible = true;
            this.gridVendor.VisibleIndex = 4;
            this.gridVendor.Width = 61;
            // 
            // gridName
            // 
            this.gridName.Caption = "Vendor Name";
            this.gridName.FieldName = "vend_name";
            this.gridName.Name = "gridName";
            this.gridName.OptionsColumn.AllowEdit = false;
            this.gridName.Visible = true;
            this.gridName.VisibleIndex = 5;
            this.gridName.Width = 129;
            // 
            // gridCurr
            // 
            this.gridCurr.Caption = "Curr";
            this.gridCurr.FieldName = "CURR";
            this.gridCurr.Name = "gridCurr";
            this.gridCurr.OptionsColumn.AllowEdit = false;
            this.gridCurr.Width = 41;
            // 
            // gridRate
            // 
            this.gridRate.Caption = "Rate";
            this.gridRate.DisplayFormat.FormatString = "d3";
            this.gridRate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridRate.FieldName = "RATE";
            this.gridRate.Name = "gridRate";
            this.gridRate.OptionsColumn.AllowEdit = false;
            this.gridRate.Width = 36;
            // 
            // gridAmount
            // 
            this.gridAmount.Caption = "Total Amount";
            this.gridAmount.DisplayFormat.FormatString = "c";
            this.gridAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridAmount.FieldName = "amount";
            this.gridAmount.Name = "gridAmount";
            this.gridAmount.OptionsColumn.AllowEdit = false;
            this.gridAmount.Visible = true;
            this.gridAmount.VisibleIndex = 6;
            this.gridAmount.Width = 78;
            // 
            // gridColumn4
            // 
            this.gridColumn4.Caption = "Deleted Date";
            this.gridColumn4.DisplayFormat.FormatString = "dd/MM/yyyy hh:mm:ss tt";
            this.gridColumn4.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumn4.FieldName = "del_id";
            this.gridColumn4.Name = "gridColumn4";
            this.gridColumn4.Visible = true;
            this.gridColumn4.VisibleIndex = 7;
            this.gridColumn4.Width = 93;
            // 
            // gridColumn5
            // 
            this.gridColumn5.Caption = "Deleted By";
            this.gridColumn5.FieldName = "del_by";
            this.gridColumn5.Name = "gridColumn5";
            this.gridColumn5.Visible = true;
            this.gridColumn5.VisibleIndex = 8;
            this.gridColumn5.Width = 90;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            // 
            // groupControl1
            // 
            this.groupControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl1.Controls.Add(this.ugListing);
            this.groupControl1.Location = new System.Drawing.Point(8, 108);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(718, 433);
            this.groupControl1.TabIndex = 129;
            this.groupControl1.Text = "Listing";
            // 
            // gbMain
            // 
            this.gbMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbMain.Controls.Add(this.SearchButton);
            this.gbMain.Controls.Add(this.groupBox1);
            this.gbMain.Controls.Add(this.ButLookupDocNo);
            this.gbMain.Controls.Add(this.ButLookupVend);
            this.gbMain.Controls.Add(this.txtDocNo);
            this.gbMain.Controls.Add(this.txtVendor);
            this.gbMain.Controls.Add(this.label2);
            this.gbMain.Controls.Add(this.label1);
            this.gbMain.Location = new System.Drawing.Point(8, 3);
            this.gbMain.Name = "gbMain";
            this.gbMain.Size = new System.Drawing.Size(642, 99);
            this.gbMain.TabIndex = 128;
            this.gbMain.TabStop = false;
            // 
            // SearchButton
            // 
            this.SearchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SearchButton.Image = ((System.Drawing.Image)(resources.GetObject("SearchButton.Image")));
            this.SearchButton.Location = new System.Drawing.Point(563, 20);
            this.SearchButton.Name = "SearchButton";
            this.SearchButton.Size = new System.Drawing.Size(73, 33);
            this.SearchButton.TabIndex = 130;
            this.SearchButton.Text = "Search";
            this.SearchButton.Click += new System.EventHandler(this.SearchButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.udteDateTo);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.udteDateFr);
            this.groupBox1.Controls.Add(this.chkByDate);
            this.groupBox1.Location = new System.Drawing.Point(223, 14);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(313, 59);
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            // 
            // udteDateTo
            // 
            this.udteDateTo.CustomFormat = "dd/MM/yyyy";
            this.udteDateTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.udteDateTo.Location = new System.Drawing.Point(211, 29);
            this.udteDateTo.Name = "udteDateTo";
            this.udteDateTo.Size = new System.Drawing.Size(85, 21);
            this.udteDateTo.TabIndex = 161;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(44, 29);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(32, 21);
            this.label7.TabIndex = 158;
            this.label7.Text = "From";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(181, 29);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(24, 21);
            this.label6.TabIndex = 159;
            this.label6.Text = "To";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udteDateFr
            // 
            this.udteDateFr.CustomFormat = "dd/MM/yyyy";
            this.udteDateFr.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.udteDateFr.Location = new System.Drawing.Point(84, 29);
            this.udteDateFr.Name = "udteDateFr";
            this.udteDateFr.Size = new System.Drawing.Size(91, 21);
            this.udteDateFr.TabIndex = 160;
            // 
            // chkByDate
            // 
            this.chkByDate.BackColor = System.Drawing.Color.LightSteelBlue;
            this.chkByDate.Location = new System.Drawing.Point(6, 9);
            this.chkByDate.Name = "chkByDate";
            this.chkByDate.Size = new System.Drawing.Size(88, 16);
            this.chkByDate.TabIndex = 153;
            this.chkByDate.Text = "Date Search ";
            this.chkByDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkByDate.UseVisualStyleBackColor = false;
            this.chkByDate.CheckedChanged += new System.EventHandler(this.chkByDate_CheckedChanged);
            // 
            // ButLookupDocNo
            // 
            this.ButLookupDocNo.Location = new System.Drawing.Point(181, 51);
            this.ButLookupDocNo.Name = "ButLookupDocNo";
            this.ButLookupDocNo.Size = new System.Drawing.Size(27, 25);
            this.ButLookupDocNo.TabIndex = 19;
            this.ButLookupDocNo.UseVisualStyleBackColor = true;
            this.ButLookupDocNo.Visible = false;
            this.ButLookupDocNo.Click += new System.EventHandler(this.ButLookupDocNo_Click);
            // 
            // ButLookupVend
            // 
            this.ButLookupVend.Location = new System.Drawing.Point(181, 23);
            this.ButLookupVend.Name = "ButLookupVend";
            this.ButLookupVend.Size = new System.Drawing.Size(27, 25);
            this.ButLookupVend.TabIndex = 18;
            this.ButLookupVend.UseVisualStyleBackColor = true;
            this.ButLookupVend.Click += new System.EventHandler(this.ButLookupVend_Click);
            // 
            // txtDocNo
            // 
            this.txtDocNo.Location = new System.Drawing.Point(75, 54);
            this.txtDocNo.Name = "txtDocNo";
            this.txtDocNo.Size = new System.Drawing.Size(100, 21);
            this.txtDocNo.TabIndex = 17;
            // 
            // txtVendor
            // 
            this.txtVendor.Location = new System.Drawing.Point(75, 28);
            this.txtVendor.Name = "txtVendor";
            this.txtVendor.Size = new System.Drawing.Size(100, 21);
            this.txtVendor.TabIndex = 16;
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(26, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 21);
            this.label2.TabIndex = 15;
            this.label2.Text = "Doc No :";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(26, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 21);
            this.label1.TabIndex = 14;
            this.label1.Text = "Vendor :";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PrintButton
            // 
            this.PrintButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PrintButton.Image = ((System.Drawing.Image)(resources.GetObject("PrintButton.Image")));
            this.PrintButton.Location = new System.Drawing.Point(653, 12);
            this.PrintButton.Name = "PrintButton";
            this.PrintButton.Size = new System.Drawing.Size(73, 33);
            this.PrintButton.TabIndex = 131;
            this.PrintButton.Text = "Printer";
            this.PrintButton.Click += new System.EventHandler(this.PrintButton_Click);
            // 
            // ExitButton
            // 
            this.ExitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ExitButton.Image = ((System.Drawing.Image)(resources.GetObject("ExitButton.Image")));
            this.ExitButton.Location = new System.Drawing.Point(653, 51);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.Size = new System.Drawing.Size(73, 33);
            this.ExitButton.TabIndex = 132;
            this.ExitButton.Text = "Exit";
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // frmDeletedInvInquiry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(731, 540);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.PrintButton);
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.gbMain);
            this.Name = "frmDeletedInvInquiry";
            this.Text = "Deleted Invoices Inquiry";
            this.Load += new System.EventHandler(this.frmDeletedInvInquiry_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugListing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.gbMain.ResumeLayout(false);
            this.gbMain.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
