/*
 * Reverses posted accounts-payable documents. A search lists the current branch's posted documents
 * with their history items, the user moves chosen rows into a separate selection table, and
 * confirming with a reverse remark processes each selected document in turn. For each document,
 * Start stores its keys in form fields and loads its live, history and GL rows into the shared
 * DataSet. It then copies the history rows back to the live AP tables, negates the GL amounts in
 * the chart summary, deletes the history, clears the posted flag and logs a reversal row.
 * UpdateAllTb writes every table inside one transaction.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

using ra.ce.common;
using ra.ce.common.ceSqlMethod;
using ra.ce.fin.apLib;
using ra.ce.fin.cbLib;
using ra.ce.fin.glLib;
using ra.ce.fin.finLib;
using ra.ce.fin.finMasterLib;

namespace ra.ce.fin.ap
{
	public class frmAPUnPstPV : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button butExit;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Shared by every step. It holds the search tables CBBothGrid and HCBItmGrid, plus the
		/// per-document tables that LoadPostingTb opens under fixed names. The Process and Update
		/// methods find the rows they edit here, by those names.
		/// </summary>
		private System.Data.DataSet ds = new DataSet();
		private bool bRCPosting = false;
		/// <summary>
		/// Each step that fails writes its own text here, prefixed with the step name.
		/// butConfirm_Click shows it after Start returns false.
		/// </summary>
		public string errMsg = "";
		private System.Windows.Forms.GroupBox gbMain;
		private System.Windows.Forms.Label lblMode;
		private System.Windows.Forms.Label lblTitle1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox cbSelect;
		private System.Windows.Forms.Button butConfirm;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraGrid.GridControl ugListing;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraGrid.Columns.GridColumn gridSource;
		private DevExpress.XtraGrid.Columns.GridColumn gridDocNo;
		private DevExpress.XtraGrid.Columns.GridColumn gridTrxDate;
		private DevExpress.XtraGrid.Columns.GridColumn gridDocDate;
		private DevExpress.XtraGrid.Columns.GridColumn gridCustCode;
		private DevExpress.XtraGrid.Columns.GridColumn gridName;
		private DevExpress.XtraGrid.Columns.GridColumn gridCurr;
		private DevExpress.XtraGrid.Columns.GridColumn gridRate;
		private DevExpress.XtraGrid.Columns.GridColumn gridAmount;
		private DevExpress.XtraGrid.Columns.GridColumn gridSelect;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private System.Windows.Forms.Button ButLookupDocNo;
		private System.Windows.Forms.Button ButLookupCust;
		private System.Windows.Forms.TextBox txtDocNo;
		private System.Windows.Forms.TextBox txtCustomer;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkByDate;
		private System.Windows.Forms.DateTimePicker udteDateTo;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.DateTimePicker udteDateFr;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button butFind;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
		private DevExpress.XtraGrid.Columns.GridColumn gridcSOURCE;
		private DevExpress.XtraGrid.Columns.GridColumn gridbranch;
		private DevExpress.XtraGrid.Columns.GridColumn gridCCurr;
		private DevExpress.XtraGrid.Columns.GridColumn gridCRate;
		private DevExpress.XtraGrid.Columns.GridColumn gridCAmount;
		private DevExpress.XtraEditors.GroupControl groupControl2;
		private DevExpress.XtraEditors.SimpleButton MoveRightButton;
		private DevExpress.XtraEditors.SimpleButton MoveLeftButton;
		private DevExpress.XtraGrid.GridControl gridSelectionListing;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
		private DevExpress.XtraGrid.Columns.GridColumn gridSelectSource;
		private DevExpress.XtraGrid.Columns.GridColumn gridSelectDocNo;
		private DevExpress.XtraGrid.Columns.GridColumn gridSelection;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit4;
		private DevExpress.XtraGrid.Columns.GridColumn gridCglcODE;
		private DevExpress.XtraGrid.Columns.GridColumn gridCGLDesc;
		/// <summary>
		/// Start sets branch, source, doc and vendor for the document being reversed.
		/// LoadPostingTb, UpdateReversedPosting and DeleteHGLItm read them, so they hold the last
		/// document processed.
		/// </summary>
		private string branch = "";
		private string source = "";
		private string doc = "";
		private string user = "";
		private string vendor = "";
		/// <summary>
		/// Filled from the remark dialog once per confirm. UpdateReversedPosting copies it into the
		/// reversal row of every document in that batch.
		/// </summary>
		public static string reverseRemark = "";
		private string trxType = "";
		private string bankCode = "";
		private string bankAcctNo = "";
		/// <summary>
		/// Filled only by AssignVar and used as a filter value in DeleteHGLItm.
		/// </summary>
		private string custCode = "";
		/// <summary>
		/// ProcessHdr overwrites this with each HGLItm row's doc_date, and AssignVar overwrites it
		/// as well. Its value is then passed to the chart-summary update.
		/// </summary>
		private System.DateTime docDate = System.DateTime.Today;
		private System.DateTime trxDate = System.DateTime.Today;
		private string curr = "";
		private double rate = 1;
		private double amount = 0;
		private double bankChgrAmt = 0;
		private string bankChgrCode = "";
		private string custGLCode = "";
		private string custGLDesc = "";
		private string bankGLCode = "";
		/// <summary>
		/// Holds the selection list. LoadData resets it to an empty copy of CBBothGrid's columns,
		/// and the move buttons transfer rows between it and CBBothGrid. butConfirm_Click reverses
		/// every row it holds.
		/// </summary>
		System.Data.DataTable dt = null;
		private string bankGLDesc = "";

		public frmAPUnPstPV()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAPUnPstPV));
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridCglcODE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridCGLDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridbranch = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridcSOURCE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridCCurr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridCRate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridCAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ugListing = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridSource = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridDocNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridTrxDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridDocDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridCustCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridCurr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridRate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridSelect = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.butConfirm = new System.Windows.Forms.Button();
            this.butExit = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.cbSelect = new System.Windows.Forms.CheckBox();
            this.gbMain = new System.Windows.Forms.GroupBox();
            this.butFind = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.udteDateTo = new System.Windows.Forms.DateTimePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.udteDateFr = new System.Windows.Forms.DateTimePicker();
            this.chkByDate = new System.Windows.Forms.CheckBox();
            this.ButLookupDocNo = new System.Windows.Forms.Button();
            this.ButLookupCust = new System.Windows.Forms.Button();
            this.txtDocNo = new System.Windows.Forms.TextBox();
            this.txtCustomer = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblMode = new System.Windows.Forms.Label();
            this.lblTitle1 = new System.Windows.Forms.Label();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.gridSelectionListing = new DevExpress.XtraGrid.GridControl();
            this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridSelectSource = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridSelectDocNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridSelection = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.MoveRightButton = new DevExpress.XtraEditors.SimpleButton();
            this.MoveLeftButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugListing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.gbMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSelectionListing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit4)).BeginInit();
            this.SuspendLayout();
            // 
            // gridView2
            // 
            this.gridView2.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridCglcODE,
            this.gridCGLDesc,
            this.gridbranch,
            this.gridcSOURCE,
            this.gridCCurr,
            this.gridCRate,
            this.gridCAmount});
            this.gridView2.GridControl = this.ugListing;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsView.ShowGroupPanel = false;
            // 
            // gridCglcODE
            // 
            this.gridCglcODE.Caption = "GL Code";
            this.gridCglcODE.FieldName = "GL_CODE";
            this.gridCglcODE.Name = "gridCglcODE";
            this.gridCglcODE.Visible = true;
            this.gridCglcODE.VisibleIndex = 0;
            this.gridCglcODE.Width = 83;
            // 
            // gridCGLDesc
            // 
            this.gridCGLDesc.Caption = "GL Description";
            this.gridCGLDesc.FieldName = "GL_DESC";
            this.gridCGLDesc.Name = "gridCGLDesc";
            this.gridCGLDesc.Visible = true;
            this.gridCGLDesc.VisibleIndex = 1;
            this.gridCGLDesc.Width = 237;
            // 
            // gridbranch
            // 
            this.gridbranch.Caption = "Branch";
            this.gridbranch.FieldName = "BRANCH";
            this.gridbranch.Name = "gridbranch";
            // 
            // gridcSOURCE
            // 
            this.gridcSOURCE.Caption = "Source";
            this.gridcSOURCE.FieldName = "SOURCE";
            this.gridcSOURCE.Name = "gridcSOURCE";
            // 
            // gridCCurr
            // 
            this.gridCCurr.Caption = "Currency";
            this.gridCCurr.FieldName = "CURRENCY";
            this.gridCCurr.Name = "gridCCurr";
            this.gridCCurr.Visible = true;
            this.gridCCurr.VisibleIndex = 2;
            this.gridCCurr.Width = 84;
            // 
            // gridCRate
            // 
            this.gridCRate.Caption = "Rate";
            this.gridCRate.DisplayFormat.FormatString = "n4";
            this.gridCRate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridCRate.FieldName = "RATE";
            this.gridCRate.Name = "gridCRate";
            this.gridCRate.Visible = true;
            this.gridCRate.VisibleIndex = 3;
            this.gridCRate.Width = 84;
            // 
            // gridCAmount
            // 
            this.gridCAmount.Caption = "Amount";
            this.gridCAmount.DisplayFormat.FormatString = "n2";
            this.gridCAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridCAmount.FieldName = "AMOUNT";
            this.gridCAmount.Name = "gridCAmount";
            this.gridCAmount.Visible = true;
            this.gridCAmount.VisibleIndex = 4;
            this.gridCAmount.Width = 89;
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
            this.ugListing.Size = new System.Drawing.Size(598, 324);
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
            this.gridTrxDate,
            this.gridDocDate,
            this.gridCustCode,
            this.gridName,
            this.gridCurr,
            this.gridRate,
            this.gridAmount,
            this.gridSelect});
            this.gridView1.GridControl = this.ugListing;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsDetail.ShowDetailTabs = false;
            this.gridView1.OptionsView.ShowAutoFilterRow = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // gridSource
            // 
            this.gridSource.Caption = "Source";
            this.gridSource.FieldName = "SOURCE";
            this.gridSource.Name = "gridSource";
            this.gridSource.Visible = true;
            this.gridSource.VisibleIndex = 1;
            this.gridSource.Width = 56;
            // 
            // gridDocNo
            // 
            this.gridDocNo.Caption = "Doc No";
            this.gridDocNo.FieldName = "DOC_NO";
            this.gridDocNo.Name = "gridDocNo";
            this.gridDocNo.Visible = true;
            this.gridDocNo.VisibleIndex = 2;
            this.gridDocNo.Width = 71;
            // 
            // gridTrxDate
            // 
            this.gridTrxDate.Caption = "Trx Date";
            this.gridTrxDate.DisplayFormat.FormatString = "dd/MM/yyyy";
            this.gridTrxDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridTrxDate.FieldName = "TRX_DATE";
            this.gridTrxDate.Name = "gridTrxDate";
            this.gridTrxDate.Width = 61;
            // 
            // gridDocDate
            // 
            this.gridDocDate.Caption = "Doc Date";
            this.gridDocDate.DisplayFormat.FormatString = "dd/MM/yyyy";
            this.gridDocDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridDocDate.FieldName = "DOC_DATE";
            this.gridDocDate.Name = "gridDocDate";
            this.gridDocDate.Visible = true;
            this.gridDocDate.VisibleIndex = 3;
            this.gridDocDate.Width = 74;
            // 
            // gridCustCode
            // 
            this.gridCustCode.Caption = "Vendor Code";
            this.gridCustCode.FieldName = "vendor";
            this.gridCustCode.Name = "gridCustCode";
            this.gridCustCode.Visible = true;
            this.gridCustCode.VisibleIndex = 4;
            this.gridCustCode.Width = 58;
            // 
            // gridName
            // 
            this.gridName.Caption = "Vendor Name";
            this.gridName.FieldName = "NAME";
            this.gridName.Name = "gridName";
            this.gridName.Visible = true;
            this.gridName.VisibleIndex = 5;
            this.gridName.Width = 127;
            // 
            // gridCurr
            // 
            this.gridCurr.Caption = "Curr";
            this.gridCurr.FieldName = "CURRENCY";
            this.gridCurr.Name = "gridCurr";
            this.gridCurr.Width = 41;
            // 
            // gridRate
            // 
            this.gridRate.Caption = "Rate";
            this.gridRate.DisplayFormat.FormatString = "d3";
            this.gridRate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridRate.FieldName = "RATE";
            this.gridRate.Name = "gridRate";
            this.gridRate.Width = 36;
            // 
            // gridAmount
            // 
            this.gridAmount.Caption = "Total Amount";
            this.gridAmount.DisplayFormat.FormatString = "c";
            this.gridAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridAmount.FieldName = "AMOUNT";
            this.gridAmount.Name = "gridAmount";
            this.gridAmount.Visible = true;
            this.gridAmount.VisibleIndex = 6;
            this.gridAmount.Width = 96;
            // 
            // gridSelect
            // 
            this.gridSelect.Caption = "Select";
            this.gridSelect.ColumnEdit = this.repositoryItemCheckEdit1;
            this.gridSelect.FieldName = "SELECT";
            this.gridSelect.Name = "gridSelect";
            this.gridSelect.Visible = true;
            this.gridSelect.VisibleIndex = 0;
            this.gridSelect.Width = 52;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.butConfirm);
            this.groupBox3.Controls.Add(this.butExit);
            this.groupBox3.Location = new System.Drawing.Point(816, 40);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(64, 104);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            // 
            // butConfirm
            // 
            this.butConfirm.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butConfirm.Location = new System.Drawing.Point(8, 16);
            this.butConfirm.Name = "butConfirm";
            this.butConfirm.Size = new System.Drawing.Size(48, 39);
            this.butConfirm.TabIndex = 5;
            this.butConfirm.Click += new System.EventHandler(this.butConfirm_Click);
            // 
            // butExit
            // 
            this.butExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butExit.Location = new System.Drawing.Point(8, 56);
            this.butExit.Name = "butExit";
            this.butExit.Size = new System.Drawing.Size(48, 39);
            this.butExit.TabIndex = 4;
            this.butExit.Click += new System.EventHandler(this.butExit_Click);
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(103, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(384, 21);
            this.label3.TabIndex = 13;
            this.label3.Text = "Warning : Posted Data In GL will be DELETED !";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbSelect
            // 
            this.cbSelect.Location = new System.Drawing.Point(6, 74);
            this.cbSelect.Name = "cbSelect";
            this.cbSelect.Size = new System.Drawing.Size(72, 24);
            this.cbSelect.TabIndex = 12;
            this.cbSelect.Text = "Select All";
            this.cbSelect.CheckedChanged += new System.EventHandler(this.cbSelect_CheckedChanged);
            // 
            // gbMain
            // 
            this.gbMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbMain.Controls.Add(this.butFind);
            this.gbMain.Controls.Add(this.groupBox1);
            this.gbMain.Controls.Add(this.ButLookupDocNo);
            this.gbMain.Controls.Add(this.ButLookupCust);
            this.gbMain.Controls.Add(this.txtDocNo);
            this.gbMain.Controls.Add(this.txtCustomer);
            this.gbMain.Controls.Add(this.label2);
            this.gbMain.Controls.Add(this.label1);
            this.gbMain.Controls.Add(this.cbSelect);
            this.gbMain.Controls.Add(this.label3);
            this.gbMain.Location = new System.Drawing.Point(8, 35);
            this.gbMain.Name = "gbMain";
            this.gbMain.Size = new System.Drawing.Size(802, 109);
            this.gbMain.TabIndex = 1;
            this.gbMain.TabStop = false;
            // 
            // butFind
            // 
            this.butFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butFind.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butFind.Location = new System.Drawing.Point(747, 66);
            this.butFind.Name = "butFind";
            this.butFind.Size = new System.Drawing.Size(48, 39);
            this.butFind.TabIndex = 21;
            this.butFind.Click += new System.EventHandler(this.butFind_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.udteDateTo);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.udteDateFr);
            this.groupBox1.Controls.Add(this.chkByDate);
            this.groupBox1.Location = new System.Drawing.Point(224, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(409, 59);
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            // 
            // udteDateTo
            // 
            this.udteDateTo.CustomFormat = "dd/MM/yyyy";
            this.udteDateTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.udteDateTo.Location = new System.Drawing.Point(252, 29);
            this.udteDateTo.Name = "udteDateTo";
            this.udteDateTo.Size = new System.Drawing.Size(112, 20);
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
            this.label6.Location = new System.Drawing.Point(220, 29);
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
            this.udteDateFr.Size = new System.Drawing.Size(112, 20);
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
            this.ButLookupDocNo.Location = new System.Drawing.Point(186, 35);
            this.ButLookupDocNo.Name = "ButLookupDocNo";
            this.ButLookupDocNo.Size = new System.Drawing.Size(27, 25);
            this.ButLookupDocNo.TabIndex = 19;
            this.ButLookupDocNo.UseVisualStyleBackColor = true;
            this.ButLookupDocNo.Click += new System.EventHandler(this.ButLookupDocNo_Click);
            // 
            // ButLookupCust
            // 
            this.ButLookupCust.Location = new System.Drawing.Point(186, 7);
            this.ButLookupCust.Name = "ButLookupCust";
            this.ButLookupCust.Size = new System.Drawing.Size(27, 25);
            this.ButLookupCust.TabIndex = 18;
            this.ButLookupCust.UseVisualStyleBackColor = true;
            this.ButLookupCust.Click += new System.EventHandler(this.ButLookupCust_Click);
            // 
            // txtDocNo
            // 
            this.txtDocNo.Location = new System.Drawing.Point(80, 38);
            this.txtDocNo.Name = "txtDocNo";
            this.txtDocNo.Size = new System.Drawing.Size(100, 20);
            this.txtDocNo.TabIndex = 17;
            // 
            // txtCustomer
            // 
            this.txtCustomer.Location = new System.Drawing.Point(80, 12);
            this.txtCustomer.Name = "txtCustomer";
            this.txtCustomer.Size = new System.Drawing.Size(100, 20);
            this.txtCustomer.TabIndex = 16;
            this.txtCustomer.TextChanged += new System.EventHandler(this.txtCustomer_TextChanged);
            this.txtCustomer.Leave += new System.EventHandler(this.txtCustomer_Leave);
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(19, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 21);
            this.label2.TabIndex = 15;
            this.label2.Text = "Doc No :";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(19, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 21);
            this.label1.TabIndex = 14;
            this.label1.Text = "Vendor :";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMode
            // 
            this.lblMode.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblMode.ForeColor = System.Drawing.Color.White;
            this.lblMode.Location = new System.Drawing.Point(584, 0);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(80, 24);
            this.lblMode.TabIndex = 126;
            this.lblMode.Text = "Mode";
            this.lblMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTitle1
            // 
            this.lblTitle1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblTitle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblTitle1.ForeColor = System.Drawing.Color.White;
            this.lblTitle1.Location = new System.Drawing.Point(0, 0);
            this.lblTitle1.Name = "lblTitle1";
            this.lblTitle1.Size = new System.Drawing.Size(880, 32);
            this.lblTitle1.TabIndex = 125;
            this.lblTitle1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupControl1
            // 
            this.groupControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl1.Controls.Add(this.ugListing);
            this.groupControl1.Location = new System.Drawing.Point(8, 150);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(602, 346);
            this.groupControl1.TabIndex = 127;
            this.groupControl1.Text = "Listing";
            // 
            // groupControl2
            // 
            this.groupControl2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl2.Controls.Add(this.gridSelectionListing);
            this.groupControl2.Location = new System.Drawing.Point(647, 150);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(225, 346);
            this.groupControl2.TabIndex = 128;
            this.groupControl2.Text = "Selection Listing";
            // 
            // gridSelectionListing
            // 
            this.gridSelectionListing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridSelectionListing.Location = new System.Drawing.Point(2, 22);
            this.gridSelectionListing.MainView = this.gridView3;
            this.gridSelectionListing.Name = "gridSelectionListing";
            this.gridSelectionListing.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit2,
            this.repositoryItemCheckEdit3,
            this.repositoryItemCheckEdit4});
            this.gridSelectionListing.Size = new System.Drawing.Size(221, 322);
            this.gridSelectionListing.TabIndex = 0;
            this.gridSelectionListing.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView3});
            // 
            // gridView3
            // 
            this.gridView3.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridSelectSource,
            this.gridSelectDocNo,
            this.gridSelection});
            this.gridView3.GridControl = this.gridSelectionListing;
            this.gridView3.Name = "gridView3";
            this.gridView3.OptionsView.ShowGroupPanel = false;
            // 
            // gridSelectSource
            // 
            this.gridSelectSource.Caption = "Source";
            this.gridSelectSource.FieldName = "SOURCE";
            this.gridSelectSource.Name = "gridSelectSource";
            this.gridSelectSource.Visible = true;
            this.gridSelectSource.VisibleIndex = 1;
            this.gridSelectSource.Width = 54;
            // 
            // gridSelectDocNo
            // 
            this.gridSelectDocNo.Caption = "Doc No";
            this.gridSelectDocNo.FieldName = "DOC_NO";
            this.gridSelectDocNo.Name = "gridSelectDocNo";
            this.gridSelectDocNo.Visible = true;
            this.gridSelectDocNo.VisibleIndex = 2;
            this.gridSelectDocNo.Width = 91;
            // 
            // gridSelection
            // 
            this.gridSelection.Caption = "Select";
            this.gridSelection.ColumnEdit = this.repositoryItemCheckEdit2;
            this.gridSelection.FieldName = "SELECT";
            this.gridSelection.Name = "gridSelection";
            this.gridSelection.Visible = true;
            this.gridSelection.VisibleIndex = 0;
            this.gridSelection.Width = 55;
            // 
            // repositoryItemCheckEdit2
            // 
            this.repositoryItemCheckEdit2.AutoHeight = false;
            this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            this.repositoryItemCheckEdit2.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            // 
            // repositoryItemCheckEdit3
            // 
            this.repositoryItemCheckEdit3.AutoHeight = false;
            this.repositoryItemCheckEdit3.Name = "repositoryItemCheckEdit3";
            // 
            // repositoryItemCheckEdit4
            // 
            this.repositoryItemCheckEdit4.AutoHeight = false;
            this.repositoryItemCheckEdit4.Name = "repositoryItemCheckEdit4";
            this.repositoryItemCheckEdit4.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            // 
            // MoveRightButton
            // 
            this.MoveRightButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.MoveRightButton.Image = ((System.Drawing.Image)(resources.GetObject("MoveRightButton.Image")));
            this.MoveRightButton.Location = new System.Drawing.Point(609, 150);
            this.MoveRightButton.Name = "MoveRightButton";
            this.MoveRightButton.Size = new System.Drawing.Size(35, 33);
            this.MoveRightButton.TabIndex = 129;
            this.MoveRightButton.Click += new System.EventHandler(this.MoveRightButton_Click);
            // 
            // MoveLeftButton
            // 
            this.MoveLeftButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.MoveLeftButton.Image = ((System.Drawing.Image)(resources.GetObject("MoveLeftButton.Image")));
            this.MoveLeftButton.Location = new System.Drawing.Point(609, 189);
            this.MoveLeftButton.Name = "MoveLeftButton";
            this.MoveLeftButton.Size = new System.Drawing.Size(35, 33);
            this.MoveLeftButton.TabIndex = 130;
            this.MoveLeftButton.Click += new System.EventHandler(this.MoveLeftButton_Click);
            // 
            // frmAPUnPstPV
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(880, 508);
            this.Controls.Add(this.MoveLeftButton);
            this.Controls.Add(this.MoveRightButton);
            this.Controls.Add(this.groupControl2);
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.lblMode);
            this.Controls.Add(this.lblTitle1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.gbMain);
            this.Name = "frmAPUnPstPV";
            this.Load += new System.EventHandler(this.frmReqForPayment_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugListing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.gbMain.ResumeLayout(false);
            this.gbMain.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridSelectionListing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit4)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Sets the captions and styling, and leaves the date pickers disabled until the date
		/// search box is ticked. If the vendor master cannot be opened, the form closes straight
		/// after the message.
		/// </summary>
		private void frmReqForPayment_Load(object sender, System.EventArgs e)
		{
			this.Text = "Account Payable / Reverse for Supplier Invoice";
			string formTitle = " Reverse for Supplier Invoice ";
			this.lblTitle1.Text = formTitle;
			SetUI();
			// These pickers match chkByDate being unchecked; LoadData applies their values only
			// while the box is ticked.
			udteDateFr.Enabled = false;
			udteDateTo.Enabled = false;
			cbSelect.Checked = false;

			if (!OpenMasterTb())
			{
				Close();
				return;
			}
		}

		/// <summary>
		/// Builds an empty "PstCsh" table with six untyped columns and adds it to ds.
		/// DataSet.Tables.Add throws on a duplicate table name, so a second call on the same ds
		/// would fail.
		/// </summary>
		private void SetGrid()
		{	
			System.Data.DataTable dTable= new DataTable("PstCsh");
			dTable.Columns.Add("Pick");
			dTable.Columns.Add("Batch No");
			dTable.Columns.Add("Description");
			dTable.Columns.Add("Total");
			dTable.Columns.Add("Printed");
			dTable.Columns.Add("Count");
			ds.Tables.Add(dTable);
		}

		private void SetUI()
		{

			StandardUI.SetFrmPro(this);

			// Each button gets its image by index from the shared image list, using the 32-pixel
			// set for the main buttons and the 16-pixel set for the lookups.
			StandardUI.SetBtnPro(ref butConfirm, ref frmImage.ImgLst32, (int) frmImageLst32._Post);
			StandardUI.SetBtnPro(ref butExit, ref frmImage.ImgLst32, (int) frmImageLst32._Exit);
			StandardUI.SetBtnPro(ref butFind, ref frmImage.ImgLst32, (int) frmImageLst32._Find);

			Control [] gbList = {gbMain};
			StandardUI.SetGBPro(ref gbList);

			StandardUI.SetBtnPro(ref ButLookupCust, ref frmImage.ImgLst16, (int) frmImageLst16._Info);
			StandardUI.SetBtnPro(ref ButLookupDocNo, ref frmImage.ImgLst16, (int) frmImageLst16._Info);

			// The tooltip shows the configured date-format string, while the pickers themselves
			// use the fixed dd/MM/yyyy custom format.
			toolTip1.SetToolTip(udteDateFr, SystemSetting.DateFormat);
			toolTip1.SetToolTip(udteDateTo, SystemSetting.DateFormat);


		}

		private void butExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}		
		private void chkByDate_CheckedChanged(object sender, System.EventArgs e)
		{	
			// Both pickers follow the checkbox, so a date range is editable only while it will be
			// used in the search.
			udteDateFr.Enabled = chkByDate.Checked;
			udteDateTo.Enabled = chkByDate.Checked;
		}	

		private void ButLookupCust_Click(object sender, System.EventArgs e)
		{
			// The text box is overwritten only when the lookup reports a selection, so cancelling
			// keeps the typed value.
			if (MasterLookupTb.Vendor())txtCustomer.Text = MasterLookupTb.sReturn;

		}

		private void ButLookupDocNo_Click(object sender, System.EventArgs e)
		{
			frmULookupDoc vendLook = new frmULookupDoc("AP");
			vendLook.ShowDialog();
			if(vendLook.bSelected == true)
			{
				// Element 1 of sSelected is taken as the document number; the other elements are
				// ignored.
				txtDocNo.Text = vendLook.sSelected[1];
			}
		}

		private void butFind_Click(object sender, System.EventArgs e)
		{
			// LoadData has already shown its own message on failure, so nothing more is done here.
			if (!LoadData())
			{
				return;
			}
		}

		// doubles single quotes so a value can sit inside a quoted SQL literal or filter
		private static string QuoteSql(string value)
		{
			// A null input gives an empty string. Otherwise each quote is doubled, so a'b becomes
			// a''b and the value ends at the closing quote the caller adds.
			if (value == null) return "";
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Builds optional filters from the vendor, document number and date range, then loads
		/// matching posted headers as CBBothGrid and the branch's history items as HCBItmGrid. It
		/// relates the two tables and binds the headers to the listing grid. Returns false after
		/// showing a message if either load fails.
		/// </summary>
		private bool LoadData()
		{
			string sqlCond = "";
			string sql = "";
			bool bReturn = false;

			if (txtCustomer.Text.ToString().Trim() != "")
			{
				// An exact match on the trimmed vendor code. For example, typing " V01 " adds "and
				// a.vendor='V01'".
				sqlCond += " and a.vendor='" + QuoteSql(txtCustomer.Text.ToString().Trim()) + "'";
			}

			if (txtDocNo.Text.ToString().Trim() != "")
			{
				sqlCond += " and a.doc_no='" + QuoteSql(txtDocNo.Text.ToString().Trim()) + "'";
			}
			// DateTime.ToString never returns an empty string, so once the box is ticked both
			// bounds are added. Both bounds are inclusive on doc_date.
			if(chkByDate.Checked)
			{
				if(udteDateFr.Value.ToString() != "")
				{
					// The dd/MMM/yyyy format spells the month as an abbreviation in the current
					// culture, so the database must accept that culture's month names.
					sqlCond += " and a.doc_date >='" + udteDateFr.Value.ToString("dd/MMM/yyyy") + "'";
				}
				if(udteDateTo.Value.ToString() != "")
				{
					sqlCond += " and a.doc_date <='" + udteDateTo.Value.ToString("dd/MMM/yyyy") + "'";
				}
			}

			// Only documents flagged ap_posted='1' in the login branch are listed. The CASE turns
			// DOC_TYPE I, C and D into readable names and any other value into 'Payment'. The left
			// join keeps documents with no vendor record, leaving NAME null.
			sql = "Select a.SOURCE,a.BRANCH,a.DOC_NO,a.TRX_DATE,a.DOC_DATE,a.vendor,t.NAME, a.CURRENCY,a.RATE, a.AMOUNT, DOC_TYPE =" +
				  "case a.DOC_TYPE when 'I' then 'Supplier Invoice'  when 'C' then 'Credit Note'  when 'D' then 'Debit Note'  else  'Payment' end" +
				  " from DMAPBOTH a" +
				  " left outer join vendor t" +
				  " on  t.branch = a.branch and t.code = a.vendor " +
				  " where a.branch='" + Profile.pBranch + "' and a.ap_posted='1' "  + sqlCond;
			
			if(!sqlFinance.OpenTable("CBBothGrid",sql,ref ds))
			{
				StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"CBBothGrid");
				return bReturn;
			}

			// Adds the Boolean tick column only when the loaded table lacks it, so a table that
			// already has it does not get a duplicate, which would throw.
			if (!ds.Tables["CBBothGrid"].Columns.Contains("SELECT"))
			{
				ds.Tables["CBBothGrid"].Columns.Add("SELECT", System.Type.GetType("System.Boolean"));
			}

			// Loads every history item of the branch, not only those of the listed documents. The
			// relation then shows each header only its own items.
			sql = "Select BRANCH,SOURCE,DOC_NO,GL_CODE,GL_DESC,CURRENCY,RATE,AMOUNT " +
				  " from HAPITM where branch='" + Profile.pBranch + "' ";
			if(!sqlFinance.OpenTable("HCBItmGrid",sql,ref ds))
			{
				StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"HCBItmGrid");
				return bReturn;
			}
			// Both tables must already be in ds, because the relation is built from their columns.
			SetTableRelation();

			// Clearing and then replacing the selection table drops any pending selection on every
			// search, including the reload after a successful reversal.
			if(dt != null)
			{
				dt.Clear();
			}

			dt = ds.Tables["CBBothGrid"].Clone();
			// The grid's detail level is tied to the relation named "Relation", so binding after
			// SetTableRelation gives each header expandable item rows.
			ugListing.DataSource = ds.Tables["CBBothGrid"];
			bReturn = true;
			return bReturn;
		}

		/// <summary>
		/// Opens the vendor master for the login branch. A false result or an exception is shown
		/// here, and the method returns false so the Load handler closes the form.
		/// </summary>
		private bool OpenMasterTb()
		{
			bool bReturn = false;
			try
			{
				if (!MasterOpenTb.Vendor(Profile.pBranch))
				{
					StdMsgBox.GeneralInfo(MasterOpenTb.errMsg);
					return bReturn;
				}
				bReturn = true;
			}
				
			catch (Exception e)
			{
				StdMsgBox.GeneralErr(e.Source + "\n" + e.Message, "OpenMasterTb");
				bReturn = false;
			}

			return bReturn;
		}

		private void SetTableRelation()
		{
			
			// Relations.Add throws on a duplicate name, so the relation from the previous search
			// is removed first.
			if (ds.Relations.Contains("Relation")) ds.Relations.Remove("Relation");
			// master table column
			System.Data.DataColumn[] relationPar = new System.Data.DataColumn[3];
			relationPar[0] = ds.Tables["CBBothGrid"].Columns["DOC_NO"];
			relationPar[1] = ds.Tables["CBBothGrid"].Columns["BRANCH"];
			relationPar[2] = ds.Tables["CBBothGrid"].Columns["SOURCE"];
			// child table column
			System.Data.DataColumn[] relationChild = new System.Data.DataColumn[3];
			relationChild[0] = ds.Tables["HCBItmGrid"].Columns["DOC_NO"];
			relationChild[1] = ds.Tables["HCBItmGrid"].Columns["BRANCH"];
			relationChild[2] = ds.Tables["HCBItmGrid"].Columns["SOURCE"];
			// Passing false creates no constraints. Items without a header and headers without
			// unique keys are allowed, and the relation only drives the detail view.
			ds.Relations.Add("Relation", relationPar, relationChild, false);

		}

		/// <summary>
		/// Reverses every row in the selection table, whatever its tick state, after asking for a
		/// remark. An empty selection or an empty remark stops before any document is touched.
		/// </summary>
		private void butConfirm_Click(object sender, System.EventArgs e)
		{
			if (dt == null) return;
			// This physically removes rows marked deleted by MoveLeftButton_Click and commits
			// edits. The rows processed are exactly those shown in the selection grid.
			dt.AcceptChanges();
			DataRow[] rows = dt.Select();
			if(rows.Length == 0)
			{
				MessageBox.Show("Please select doc to unpost!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else if (rows.Length > 0)
			{                
                
                string sType = "R";
                frmReverseRemark frmForm = new frmReverseRemark(ref sType);
                frmForm.mdiParent = this;
                frmForm.ShowDialog(this);

                // The remark goes into the static field because UpdateReversedPosting reads it
                // there rather than through a parameter.
                reverseRemark = frmForm.sRemarkReverse;
                if (reverseRemark == "")				
				{
					StdMsgBox.GeneralInfo("Please key in the reverse receipt Remark.");
					return;
				}

				else
				{
					// Each document commits in its own transaction inside Start. A failure stops
					// the loop, but documents earlier in the list stay reversed.
					for (int i=0; i<rows.Length; i++)
					{
						// DataRow lookups by column name fall back to a case-insensitive match, so
						// "branch" finds the BRANCH column.
						string branch = rows[i]["branch"].ToString();
						string source = rows[i]["source"].ToString();
						string doc = rows[i]["doc_no"].ToString();
						string cust = rows[i]["vendor"].ToString();

						if (!Start(branch, source, doc, cust))
						{
							MessageBox.Show("Error:" + errMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}

					}

					MessageBox.Show("Successfully Unpost", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
					// Reloading refreshes the listing and also empties the selection table.
					if (!LoadData())
					{
						return;
					}

				}
			}
		}

		/// <summary>
		/// Sets the shared document fields, then runs the steps in order, stopping at the first one
		/// that returns false. LoadPostingTb must come first because every later step works on the
		/// tables it opens. UpdateAllTb comes last and sends the accumulated in-memory changes to
		/// the database.
		/// </summary>
		private bool Start(string sBranch, string sSource, string sDocNo, string sVendor)
		{
			bool bReturn = false;
			branch = sBranch;
			source = sSource;
			doc = sDocNo;
			vendor = sVendor;
			try
			{
				if (!LoadPostingTb()) return bReturn;
				if (!UpdateReversedPosting()) return bReturn;
				if (!ProcessItm()) return bReturn;
				if (!ProcessHdr()) return bReturn;
				if (!UpdateDMAPBoth()) return bReturn;
				bReturn = UpdateAllTb();
			}
			catch (Exception e)
			{
				// Catches anything a step throws without handling itself, so the caller always
				// gets false plus a message instead of an exception.
				errMsg = "PostingProcess\n" + e.Source + "\n" + e.Message;
				bReturn = false;
			}
			return bReturn;
		}

		/// <summary>
		/// Opens each table the reversal touches, restricted to the current document, and prepares
		/// the matching shared adapter before each open. That lets UpdateAllTb write the edited
		/// rows back through the same adapters. Returns false with errMsg set at the first table
		/// that fails to open.
		/// </summary>
		private bool LoadPostingTb()
		{
			bool bReturn = false;
			string sql = "";

			try
			{
				// DMAPBoth
				sql = "Select * From DMAPBoth where branch='" + Profile.pBranch + "' and source = '" + QuoteSql(source) + "' and doc_no ='" + QuoteSql(doc) + "'  and vendor = '" + QuoteSql(vendor) + "'";				
				// Each Set...Adapter call comes before its OpenTable because the adapter is passed
				// by reference and used for the fill.
				APAdapter.SetDMAPBothAdapter();
				if (!sqlFinance.OpenTable("DMAPBoth", sql, ref ds, ref APAdapter.adDMAPBoth))
				{
					errMsg = "DMAPBoth\n" + sqlFinance.GetErrorMsg;
					return bReturn;
				}

				// APHdr
				sql = "Select * From APHdr Where Branch='" + Profile.pBranch + "' and source = '" + QuoteSql(source) + "' and doc_no ='" + QuoteSql(doc) + "' and vendor = '" + QuoteSql(vendor) + "'";
				APAdapter.SetAPHdrAdapter();
				if (!sqlFinance.OpenTable("APHdr", sql, ref ds, ref APAdapter.adAPHdr))
				{
					errMsg = "APHdr\n" + sqlFinance.GetErrorMsg;
					return bReturn;
				}

				// APItm
				sql = "Select * From APItm where branch = '" + Profile.pBranch + "' and source = '" + QuoteSql(source) + "' and doc_no ='" + QuoteSql(doc) + "' and vendor = '" + QuoteSql(vendor) + "'";
				APAdapter.SetAPItmAdapter();
				if (!sqlFinance.OpenTable("APItm", sql, ref ds, ref APAdapter.adAPItm))
				{
					errMsg = "APItm\n" + sqlFinance.GetErrorMsg;
					return bReturn;
				}

                // HAPHdr 
				sql = "Select * From HAPHdr Where Branch='" + Profile.pBranch + "' and source = '" + QuoteSql(source) + "' and doc_no ='" + QuoteSql(doc) + "' and vendor = '" + QuoteSql(vendor) + "'"; 
				APAdapter.SetHAPHdrAdapter();
				if (!sqlFinance.OpenTable("HAPHdr", sql, ref ds, ref APAdapter.adHAPHdr))
				{
					errMsg = "APHdr\n" + sqlFinance.GetErrorMsg;
					return bReturn;
				}

				// HAPItm
				sql = "Select * From HAPItm where branch = '" + Profile.pBranch + "' and source = '" + QuoteSql(source) + "' and doc_no ='" + QuoteSql(doc) + "' and vendor = '" + QuoteSql(vendor) + "'";
				APAdapter.SetHAPItmAdapter();
				if (!sqlFinance.OpenTable("HAPItm", sql, ref ds, ref APAdapter.adHAPItm))
				{
					errMsg = "APItm\n" + sqlFinance.GetErrorMsg;
					return bReturn;
				}

				// HGLHdr
				sql = "Select * from HGLHdr where branch = '" + QuoteSql(branch) + "' and source='" + QuoteSql(source) + "' and doc_no='" + QuoteSql(doc) + "'";
				GLAdapter.SetHGLHdrAdapter();
				if (!sqlFinance.OpenTable("HGLHdr", sql, ref ds, ref GLAdapter.adHGLHdr))
				{
					errMsg = "HGLHdr\n" + sqlFinance.GetErrorMsg;
					return bReturn;
				}
				
				// HGLItm
				sql = "Select * from HGLItm  where branch = '" + QuoteSql(branch) + "' and source='" + QuoteSql(source) + "' and doc_no='" + QuoteSql(doc) + "'";
				GLAdapter.SetHGLItmAdapter();
				if (!sqlFinance.OpenTable("HGLItm", sql, ref ds, ref GLAdapter.adHGLItm))
				{
					errMsg = "HGLItm\n" + sqlFinance.GetErrorMsg;
					return bReturn;
				}

				// All summary rows of the branch are loaded because the chart-summary update in
				// ProcessHdr adjusts rows inside ds for any GL code the document used.
				sql = "Select * from GLChartSum  where branch ='" + QuoteSql(branch) + "' "; 
				GLAdapter.SetGLChartSumAd();
				if(!sqlFinance.OpenTable("GLChartSum",sql, ref ds, ref GLAdapter.adGLChartSum))
				{
					errMsg = "GLChartSum\n" + sqlFinance.GetErrorMsg;
					return bReturn;
				}

				// Only reversal records of this document that came from the AP module are opened
				// into the master dataset. UpdateReversedPosting then searches that set.
				string reversed = " where doc_no ='" + QuoteSql(doc) + "' and source='"+ QuoteSql(source) + "' and  fr_module='AP' AND BRANCH ='" + Profile.pBranch + "'";
                if (!MasterOpenTb.ReversedPosting(reversed))
				{
					errMsg = "ReversedPosting\n" + sqlFinance.GetErrorMsg;
					return bReturn;
				}

				bReturn = true;
			}
			catch (Exception e)
			{
				errMsg = "OpenPostingTb\n" + e.Source + "\n" + e.Message;
				bReturn = false;
			}
			return bReturn;
			
		}

		// 1# copy APItm	(HAPItm->APItm)
		public bool ProcessItm()
		{
			// A thin wrapper, so an exception escaping the item copy is reported under this step's
			// name.
			bool bReturn = false;
			try
			{
				bReturn = ProcessAPItm();
			}
			catch (Exception e)
			{
				errMsg = "ProcessItm\n" + e.Source + "\n" + e.Message;
				bReturn = false;
			}
			return bReturn;

			
		}

		/// <summary>
		/// Moves each history item back to the live item table. It copies the key and amount
		/// columns, writes the fixed batch number "999", and marks the history row deleted.
		/// </summary>
		private bool ProcessAPItm()
		{
			bool bReturn = false;

			try
			{
				foreach(DataRow row in ds.Tables["HAPItm"].Rows)
				{
					DataRow newRow = ds.Tables["APItm"].NewRow();
					newRow["branch"] = row["branch"];
					newRow["batch_no"] = "999";
					newRow["source"] = row["source"];
					newRow["doc_no"] = row["doc_no"];
					newRow["vendor"] = row["vendor"];
					newRow["line_no"] = row["line_no"];
					newRow["gl_code"] = row["gl_code"];
					newRow["gl_desc"] = row["gl_desc"];
					newRow["currency"] = row["currency"];
					newRow["rate"] = row["rate"];
					newRow["amount"] = row["amount"];
					newRow["do_no"] = row["do_no"];
					newRow["ref_no"] = row["ref_no"];

					ds.Tables["APItm"].Rows.Add(newRow);
					// For a row read from the database, Delete only marks it Deleted, so it stays
					// in Rows and the foreach can continue. The adapter's delete command removes
					// it when UpdateAllTb runs.
					row.Delete();
				}

				bReturn = true;
			}
			catch (Exception e)
			{
				errMsg = "ProcessCBItm\n" + e.Source + "\n" + e.Message;
				bReturn = false;
			}

			return bReturn;
		}

		/// <summary>
		/// Follows the same copy-and-delete pattern for GL item lines, stamping fr_module "CB".
		/// Both tables must already be in ds: a missing name makes the table indexer return null,
		/// and the catch reports the resulting exception.
		/// </summary>
		private bool ProcessCBItmGL()
		{
			bool bReturn = false;

			try
			{
				foreach(DataRow row in ds.Tables["HCBItmGL"].Rows)
				{
					DataRow newRow = ds.Tables["CBItmGL"].NewRow();
					newRow["branch"] = row["branch"];
					newRow["batch_no"] = "999";
					newRow["source"] = row["source"];
					newRow["doc_no"] = row["doc_no"];
					newRow["cb_type"] = row["cb_type"];
					newRow["line_no"] = row["line_no"];
					newRow["seq_no"] = row["seq_no"];
					newRow["misc_code"] = row["misc_code"];
					newRow["gl_code"] = row["gl_code"];
					newRow["descr"] = row["descr"];
					newRow["curr"] = row["curr"];
					newRow["rate"] = row["rate"];
					newRow["amount"] = row["amount"];
					newRow["fr_module"] = "CB";

					ds.Tables["CBItmGL"].Rows.Add(newRow);
					row.Delete();
				}

				bReturn = true;
			}
			catch (Exception e)
			{
				errMsg = "ProcessCBItmGL\n" + e.Source + "\n" + e.Message;
				bReturn = false;
			}

			return bReturn;
		}

		/// <summary>
		/// Applies the same copy-and-delete pattern to advance-payment lines, also carrying the
		/// oc_ref_no, job_no and task_id columns.
		/// </summary>
		private bool ProcessCBItmAdvPayment()
		{
			bool bReturn = false;

			try
			{
				foreach(DataRow row in ds.Tables["HCBItmAdvPayment"].Rows)
				{
					DataRow newRow = ds.Tables["CBItmAdvPayment"].NewRow();
					newRow["branch"] = row["branch"];
					newRow["batch_no"] = "999";
					newRow["source"] = row["source"];
					newRow["doc_no"] = row["doc_no"];
					newRow["cb_type"] = row["cb_type"];
					newRow["line_no"] = row["line_no"];
					newRow["seq_no"] = row["seq_no"];
					newRow["sales_code"] = row["sales_code"];
					newRow["descr"] = row["descr"];
					newRow["curr"] = row["curr"];
					newRow["rate"] = row["rate"];
					newRow["amount"] = row["amount"];
					newRow["fr_module"] = "CB";
					newRow["oc_ref_no"] = row["oc_ref_no"];
					newRow["job_no"] = row["job_no"];
					newRow["task_id"] = row["task_id"];

					ds.Tables["CBItmAdvPayment"].Rows.Add(newRow);
					row.Delete();
				}

				bReturn = true;
			}
			catch (Exception e)
			{
				errMsg = "ProcessCBItmAdvPayment\n" + e.Source + "\n" + e.Message;
				bReturn = false;
			}

			return bReturn;
		}

		/// <summary>
		/// Applies the same copy-and-delete pattern to request-for-payment lines, also carrying the
		/// request_no, job_no and act_code columns.
		/// </summary>
		private bool ProcessCBItmReqPayment()
		{
			bool bReturn = false;

			try
			{
				foreach(DataRow row in ds.Tables["HCBItmReqPayment"].Rows)
				{
					DataRow newRow = ds.Tables["CBItmReqPayment"].NewRow();
					newRow["branch"] = row["branch"];
					newRow["batch_no"] = "999";
					newRow["source"] = row["source"];
					newRow["doc_no"] = row["doc_no"];
					newRow["cb_type"] = row["cb_type"];
					newRow["line_no"] = row["line_no"];
					newRow["seq_no"] = row["seq_no"];
					newRow["gl_code"] = row["gl_code"];
					newRow["descr"] = row["descr"];
					newRow["curr"] = row["curr"];
					newRow["rate"] = row["rate"];
					newRow["amount"] = row["amount"];
					newRow["fr_module"] = "CB";
					newRow["request_no"] = row["request_no"];
					newRow["job_no"] = row["job_no"];
					newRow["act_code"] = row["act_code"];

					ds.Tables["CBItmReqPayment"].Rows.Add(newRow);
					row.Delete();
				}

				bReturn = true;
			}
			catch (Exception e)
			{
				errMsg = "ProcessCBItmReqPayment\n" + e.Source + "\n" + e.Message;
				bReturn = false;
			}

			return bReturn;
		}


		// restore APHdr from HAPHdr; reverse HGLItm/HGLHdr and update GLChartSum

		private bool ProcessHdr()
		{
			bool bReturn = false;
			double amt;
			string gl;

			try
			{
				foreach(DataRow row in ds.Tables["HAPHdr"].Rows)
				{
					DataRow newRow = ds.Tables["APHdr"].NewRow();
					newRow["branch"] = row["branch"];
					newRow["source"] = row["source"];
					newRow["doc_no"] = row["doc_no"];
					newRow["doc_type"] = row["doc_type"];
					newRow["batch_no"] = "999";
					newRow["vendor"] = row["vendor"];
					newRow["trx_date"] = row["trx_date"];
					newRow["doc_date"] = row["doc_date"];
					newRow["term_code"] = row["term_code"];
					newRow["due_date"] = row["due_date"];
					newRow["job_related"] = row["job_related"];
					newRow["curr"] = row["curr"];
					newRow["rate"] = row["rate"];
					newRow["amount"] = row["amount"];
					newRow["irn_no"] = row["irn_no"];
					newRow["remark"] = row["remark"];
					// The restored header is always marked completed, whatever value the history
					// row held.
					newRow["completed"] = true;
					newRow["created_by"] = row["created_by"];
					newRow["fr_module"] = row["fr_module"];
					newRow["po_related"] = row["po_related"];
					newRow["paid_amt"] = row["paid_amt"];
					ds.Tables["APHdr"].Rows.Add(newRow);
					row.Delete();
				}

				// Each GL line is reversed by passing its negated amount. For example, a line of
				// 150.00 on a GL code takes 150.00 off that code's summary for the line's
				// doc_date.
				foreach(DataRow row in ds.Tables["HGLItm"].Rows) // reverse history glItm
				{
					amt = 0;
					gl = "";
					gl = row["gl_code"].ToString().Trim();
					docDate = Convert.ToDateTime(row["doc_date"].ToString().Trim());
					amt = Convert.ToDouble(row["amount"].ToString().Trim());

					// The first summary update that fails stops the loop. Lines after it keep
					// their history rows and summary values in ds.
					bReturn = GLSqlUtil.UpdateGLSumTb(branch, gl, docDate, ref ds, -amt);
					if (!bReturn)
					{
						errMsg = GLSqlUtil.errMsg;
						return bReturn;
					}
					row.Delete();
				}

				foreach(DataRow row in ds.Tables["HGLHdr"].Rows) // reverse history glHdr
				{
					row.Delete();
				}

				bReturn = true;
			}
			catch (Exception e)
			{
				errMsg = "ProcessHdr\n" + e.Source + "\n" + e.Message;
				bReturn = false;
			}
			return bReturn;
		}

		/// <summary>
		/// Builds one GL history header from a cash-book style header row. It maps cust_code to
		/// cust_ven and stamps fr_module "CB". A source row lacking any of these columns throws,
		/// and the method returns false.
		/// </summary>
		private bool SaveHGLHdr(DataRow cbHdr)
		{
			bool bReturn = false;
			try
			{
				DataRow newRow = ds.Tables["HGLHdr"].NewRow();
				newRow["branch"] = cbHdr["branch"];
				newRow["batch_no"] = "999";
				newRow["source"] = cbHdr["source"];
				newRow["doc_no"] = cbHdr["doc_no"];
				newRow["trx_date"] = cbHdr["trx_date"];
				newRow["doc_date"] = cbHdr["doc_date"];
				newRow["cust_ven"] = cbHdr["cust_code"];
				newRow["cheque_no"] = cbHdr["cheque_no"];
				newRow["curr"] = cbHdr["curr"];
				newRow["rate"] = cbHdr["rate"];
				newRow["amount"] = cbHdr["amount"];
				newRow["remark"] = cbHdr["remark"];
				newRow["created_by"] = cbHdr["created_by"];
				newRow["fr_module"] = "CB";
				ds.Tables["HGLHdr"].Rows.Add(newRow);
				bReturn = true;

			}
			catch (Exception e)
			{
				errMsg = "SaveHGLHdr\n" + e.Source + "\n" + e.Message;
				bReturn = false;
				return bReturn;
			}
			return bReturn;


		}

		/// <summary>
		/// Copies each cash-book header column into a new row, replacing batch_no with the fixed
		/// "999" and keeping all other values as they are.
		/// </summary>
		private bool SaveCBHdr(DataRow cbHdr)
		{
			bool bReturn = false;
			try
			{
				DataRow newRow = ds.Tables["CBHdr"].NewRow();
				newRow["branch"] = cbHdr["branch"];
				newRow["source"] = cbHdr["source"];
				newRow["doc_no"] = cbHdr["doc_no"];
				newRow["cb_type"] = cbHdr["cb_type"];
				newRow["batch_no"] = "999";
				newRow["trx_type"] = cbHdr["trx_type"];
				newRow["pay_type"] = cbHdr["pay_type"];
				newRow["cust_code"] = cbHdr["cust_code"];
				newRow["trx_date"] = cbHdr["trx_date"];
				newRow["doc_date"] = cbHdr["doc_date"];
				newRow["bank_code"] = cbHdr["bank_code"];
				newRow["acct_no"] = cbHdr["acct_no"];
				newRow["cust_bank"] = cbHdr["cust_bank"];
				newRow["cheque_no"] = cbHdr["cheque_no"];
				newRow["cheque_date"] = cbHdr["cheque_date"];
				newRow["bank_slip"] = cbHdr["bank_slip"];
				newRow["curr"] = cbHdr["curr"];
				newRow["rate"] = cbHdr["rate"];
				newRow["amount"] = cbHdr["amount"];
				newRow["bank_chgr"] = cbHdr["bank_chgr"];
				newRow["bank_chgr_code"] = cbHdr["bank_chgr_code"];
				newRow["remark"] = cbHdr["remark"];
				newRow["completed"] = cbHdr["completed"];
				newRow["created_by"] = cbHdr["created_by"];
				newRow["fr_module"] = cbHdr["fr_module"];
				ds.Tables["HCBHdr"].Rows.Add(newRow);
				bReturn = true;

			}
			catch (Exception e)
			{
				errMsg = "SaveCBHdr\n" + e.Source + "\n" + e.Message;
				bReturn = false;
			}
			return bReturn;

		}

		/// <summary>
		/// Clears the posted flag on every loaded DMAPBoth row of the document. Once committed,
		/// LoadData's ap_posted='1' filter stops listing it.
		/// </summary>
		private bool UpdateDMAPBoth()
		{
			bool bReturn = false;
			try
			{
				foreach (DataRow row in ds.Tables["DMAPBoth"].Rows) 
				{
					row["ap_posted"] = false;
				}
				bReturn = true;
			}
			catch (Exception e)
			{
				errMsg = "UpdateDMAPBoth\n" + e.Source + "\n" + e.Message;
				bReturn = false;
			}

			return bReturn;

		}
		
		// update/insert/delete posting tb
		private bool UpdateAllTb()
		{
			bool bReturn = false;

			try
			{
				sqlFinance.BeginTrans();

				ComSqlUtil.SetTrans(ref APAdapter.adDMAPBoth, sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref APAdapter.adAPHdr, sqlFinance.GetTransaction, true, true, true);
                ComSqlUtil.SetTrans(ref APAdapter.adHAPHdr, sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref APAdapter.adAPItm, sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref APAdapter.adHAPItm, sqlFinance.GetTransaction, true, true, true);

				ComSqlUtil.SetTrans(ref CBAdapter.adHCBItm, sqlFinance.GetTransaction, true, true, true);

				ComSqlUtil.SetTrans(ref GLAdapter.adHGLHdr, sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref GLAdapter.adHGLItm, sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref GLAdapter.adGLChartSum, sqlFinance.GetTransaction, true, true, true);

                ComSqlUtil.SetTrans(ref MasterAdapter.adReversedPosting, sqlFinance.GetTransaction, true, true, false);

				// The reversal log lives in the master dataset, not ds, so it is written with the
				// master adapter and dataset.
				if (!sqlFinance.UpdateTable(MasterTBName.ReversedPosting, ref MasterAdapter.adReversedPosting, ref MasterAdapter.ds))
				{
					sqlFinance.RollbackTrans();
					errMsg = MasterTBName.ReversedPosting + '\n' + sqlFinance.GetErrorMsg;
					return bReturn;
				}

				if (!sqlFinance.UpdateTable("HGLItm", ref GLAdapter.adHGLItm, ref ds))
				{
					sqlFinance.RollbackTrans();
					errMsg = sqlFinance.GetErrorMsg;
					return bReturn;
				}
			
				if (!sqlFinance.UpdateTable("HGLHdr", ref GLAdapter.adHGLHdr, ref ds))
				{
					sqlFinance.RollbackTrans();
					errMsg = sqlFinance.GetErrorMsg;
					return bReturn;
				}
			
				if (!sqlFinance.UpdateTable("GLChartSum", ref GLAdapter.adGLChartSum, ref ds))
				{
					sqlFinance.RollbackTrans();
					errMsg = sqlFinance.GetErrorMsg;
					return bReturn;
				}
				
				if (!sqlFinance.UpdateTable("APItm", ref APAdapter.adAPItm, ref ds))
				{
					sqlFinance.RollbackTrans();
					errMsg = sqlFinance.GetErrorMsg;
					return bReturn;
				}

				if (!sqlFinance.UpdateTable("APHdr", ref APAdapter.adAPHdr, ref ds))
				{
					sqlFinance.RollbackTrans();
					errMsg = sqlFinance.GetErrorMsg;
					return bReturn;
				}

                if (!sqlFinance.UpdateTable("HAPItm", ref APAdapter.adHAPItm, ref ds))
				{
					sqlFinance.RollbackTrans();
					errMsg = sqlFinance.GetErrorMsg;
					return bReturn;
				}
			
				if (!sqlFinance.UpdateTable("HAPHdr", ref APAdapter.adHAPHdr, ref ds))
				{
					sqlFinance.RollbackTrans();
					errMsg = sqlFinance.GetErrorMsg;
					return bReturn;
				}

				if (!sqlFinance.UpdateTable("DMAPBoth", ref APAdapter.adDMAPBoth, ref ds))
				{
					sqlFinance.RollbackTrans();
					errMsg = sqlFinance.GetErrorMsg;
					return bReturn;
				}

				bReturn = sqlFinance.CommitTrans();
			}
			catch (Exception e)
			{
				errMsg = "UpdateAllTb\n" + e.Source + "\n" + e.Message;
				bReturn = false;
			}
			finally
			{
				// Runs whether the method returns, fails or throws, so the adapters are always
				// released from this transaction before the next document.
				FreeTrans();
			}
			return bReturn;
		}

		/// <summary>
		/// Deletes the first GL history line matching the GL code, custCode and the current
		/// document keys, then reverses amt in the chart summary. The summary is adjusted by -amt
		/// even when no line matched.
		/// </summary>
		private bool DeleteHGLItm(string glCode, string glDescr, double amt)
		{
			bool bReturn = false;
			bool bFind = false;

			try
			{
				DataRow rowToDelete=null;
				DataRow [] glRow=null;
				glRow = ds.Tables["HGLItm"].Select("gl_code='" + glCode + "' and cust_code='" + custCode + "' and branch='" + branch + "' and source='" + source +"' and doc_no='" + doc +"'");
				if (glRow.Length > 0)
				{
					rowToDelete = glRow[0];
					rowToDelete.Delete();
				}

				bReturn = GLSqlUtil.UpdateGLSumTb(branch, glCode, docDate, ref ds, -amt);
				if(!bReturn) errMsg = GLSqlUtil.errMsg;
			}
			catch (Exception e)
			{
				errMsg = "DeleteHGLItm\n" + e.Source + "\n" + e.Message;
				bReturn = false;
			}
			return bReturn;

		}


		/// <summary>
		/// Copies the first row of the CBBoth table into the form's fields. An empty table returns
		/// false with a message naming the document. Values are converted with ConvertUtil, so each
		/// field takes whatever that helper returns for null or blank input.
		/// </summary>
		public bool AssignVar()
		{
			bool bReturn = false;

			try
			{
				if(ds.Tables["CBBoth"].Rows.Count == 0)
				{
					errMsg = "AssignVar\nUnable to find " + doc + " in CBBothTb.";
					return bReturn;
				}

				DataRow row = ds.Tables["CBBoth"].Rows[0];
				trxType = row["trx_type"].ToString();
				bankCode = row["bank_code"].ToString();
				bankAcctNo = row["acct_no"].ToString();
				custCode = row["cust_code"].ToString();
				docDate = ConvertUtil.ConvertObjToDateTime(row["doc_date"]);
				trxDate = ConvertUtil.ConvertObjToDateTime(row["trx_date"]);
				curr = row["curr"].ToString();
				rate = ConvertUtil.ConvertObjToDouble(row["rate"]);
				amount = ConvertUtil.ConvertObjToDouble(row["amount"]);
				bankChgrAmt = ConvertUtil.ConvertObjToDouble(row["bank_chgr"]);
				bankChgrCode = row["bank_chgr_code"].ToString();
				bReturn = true;
			}
			catch(Exception e)
			{
				errMsg = "AssignVar\n" + e.Source + "\n" + e.Message;
				bReturn = false;
			}

			return bReturn;
		}

		/// <summary>
		/// Moves ticked listing rows into the selection table. Nothing happens before the first
		/// search, because the table or the selection copy would be missing.
		/// </summary>
		private void MoveRightButton_Click(object sender, System.EventArgs e)
		{
			if (!ds.Tables.Contains("CBBothGrid") || dt == null) return;
			DataRow[] rowSelected = ds.Tables["CBBothGrid"].Select("SELECT = 1");
			if(rowSelected.Length == 0)
			{
				MessageBox.Show("Please select doc to unpost!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				DataRow row;
				DataRow sRow;

				DataRow[] rowToMove = ds.Tables["CBBothGrid"].Select("SELECT = 1");
				for(int i=0; i<rowToMove.Length; i++)
				{
					row = rowToMove[i];
					// ImportRow copies the row with its values and row state. The copy arrives
					// still ticked, and Delete then hides the original from the listing.
					dt.ImportRow(row);
					row.Delete();
				}

				// The moved rows are unticked by setting DBNull. The selection grid's check editor
				// draws null as unchecked.
				rowToMove = dt.Select("SELECT = 1");
				for(int i=0; i<rowToMove.Length; i++)
				{
					sRow = rowToMove[i];
					sRow["SELECT"] = System.DBNull.Value;
				}

				gridSelectionListing.DataSource = dt;
			}


		}

		/// <summary>
		/// Moves rows ticked in the selection grid back to the listing. Their copies in the
		/// selection table are marked deleted until butConfirm_Click's AcceptChanges removes them.
		/// </summary>
		private void MoveLeftButton_Click(object sender, System.EventArgs e)
		{
			if (dt == null) return;
			DataRow[] rowSelected = dt.Select("SELECT = 1");

			if (rowSelected.Length == 0)
			{
				return;
			}
			else
			{
				DataRow row;

				DataRow[] rowToMove = dt.Select("SELECT = 1");
				for (int i=0; i<rowToMove.Length; i++)
				{
					row = rowToMove[i];
					ds.Tables["CBBothGrid"].ImportRow(row);
					row.Delete();
				}

				// This unticks every ticked listing row, both the rows just returned and any
				// ticked earlier that were never moved.
				rowToMove = ds.Tables["CBBothGrid"].Select("SELECT = 1");
				for(int i=0; i<rowToMove.Length; i++)
				{
					row = rowToMove[i];
					row["SELECT"] = false;
				}

				// The listing is refreshed rather than rebound, because its data source still
				// points at the same table.
				ugListing.Refresh();
				gridSelectionListing.DataSource = dt;
			}
		}

		/// <summary>
		/// Sets the tick on every current listing row to match the checkbox. Rows already moved are
		/// deleted in the listing, so Select() skips them. Before the first search the table does
		/// not exist and nothing happens.
		/// </summary>
		private void cbSelect_CheckedChanged(object sender, System.EventArgs e)
		{
			if (ds.Tables.Contains("CBBothGrid"))
			{
				if(cbSelect.Checked == true) 
				{
					DataRow[] row = ds.Tables["CBBothGrid"].Select();
					for (int i=0; i<row.Length; i++)
					{
						DataRow r = row[i];
						r["SELECT"] = true;
					}

				} 
				if(cbSelect.Checked == false)
		
					{
						DataRow[] row = ds.Tables["CBBothGrid"].Select();
						for (int i=0; i<row.Length; i++)
						{
							DataRow r = row[i];
							r["SELECT"] = false;
						}
					}
			}		
		}

		/// <summary>
		/// Applies the same copy-and-delete pattern to job links, copying job, sub-job and
		/// transaction type with batch "999".
		/// </summary>
		private bool ProcessCBJob()
		{
			bool bReturn = false;

			try
			{
				foreach(DataRow row in ds.Tables["HCBJob"].Rows)
				{
					DataRow newRow = ds.Tables["CBJob"].NewRow();
					newRow["branch"] = row["branch"];
					newRow["batch_no"] = "999";
					newRow["source"] = row["source"];
					newRow["doc_no"] = row["doc_no"];
					newRow["cb_type"] = row["cb_type"];
					newRow["job_no"] = row["job_no"];
					newRow["sub_job"] = row["sub_job"];
					newRow["trx_type"] = row["trx_type"];

					ds.Tables["CBJob"].Rows.Add(newRow);
					row.Delete();
				}

				bReturn = true;
			}
			catch (Exception e)
			{
				errMsg = "ProcessCBItmGL\n" + e.Source + "\n" + e.Message;
				bReturn = false;
			}

			return bReturn;
		}

		private void txtCustomer_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Checks a typed vendor code against the vendor master when the box loses focus. An empty
		/// box is skipped, and an unknown code is reported through StdMsgBox.InvalidCode.
		/// </summary>
		private void txtCustomer_Leave(object sender, System.EventArgs e)
		{
			if(txtCustomer.Text == "") return;
			DataRow rowInfo=null;
			if(!DataUtil.FindRec(ref rowInfo, MasterAdapter.ds.Tables["Vendor"],"code='" + QuoteSql(txtCustomer.Text) + "'"))
			{
				StdMsgBox.InvalidCode(txtCustomer);
			}
		}

		/// <summary>
		/// Releases the eight AP and GL adapters from the transaction. UpdateAllTb's finally block
		/// calls it after every commit, rollback or exception.
		/// </summary>
		private bool FreeTrans()
		{
			 try
			{
				
				ComSqlUtil.FreeTrans(ref APAdapter.adDMAPBoth);
				ComSqlUtil.FreeTrans(ref APAdapter.adAPHdr);
				ComSqlUtil.FreeTrans(ref APAdapter.adAPItm);
				ComSqlUtil.FreeTrans(ref APAdapter.adHAPHdr);
				ComSqlUtil.FreeTrans(ref APAdapter.adHAPItm);
				ComSqlUtil.FreeTrans(ref GLAdapter.adHGLHdr);
				ComSqlUtil.FreeTrans(ref GLAdapter.adHGLItm);
				ComSqlUtil.FreeTrans(ref GLAdapter.adGLChartSum);
				
				return true;
			}
			catch(Exception ex)
			{
				errMsg = "FreeTrans\n" + ex.Source + "\n" + ex.Message;
				return false;

			}

		}

		/// <summary>
		/// Creates or updates one reversal-log row for each loaded DMAPBoth row, in the master
		/// table opened by LoadPostingTb. A row found by the filter is updated in place. Otherwise
		/// a new row gets the document keys and is added only after its remaining fields are set.
		/// </summary>
		private bool UpdateReversedPosting()
		{
			bool bReturn = false;
			try
			{
				//update GL_Reversed_Posting table
				DataRow rowToReversed = null;
				string finder;
				DataRow[] foundRows;
				foreach(DataRow row in ds.Tables["DMAPBoth"].Rows)
				{
					rowToReversed = null;

					finder = "doc_no ='" + doc + "' and source='" + source + "' and  batch_no ='" + row["batch_no"].ToString().Trim() + "' and doc_type='" + row["doc_type"].ToString().Trim() + "' AND BRANCH='" + branch + "' and reversed_date = '" + DateTime.Now + "'";

					foundRows = MasterAdapter.ds.Tables[MasterTBName.ReversedPosting].Select(finder);

					if (foundRows.Length == 0)
					{
						rowToReversed = MasterAdapter.ds.Tables[MasterTBName.ReversedPosting].NewRow();
						rowToReversed["branch"] = row["branch"];
						rowToReversed["batch_no"] = row["batch_no"];
						rowToReversed["source"] = row["source"];
						rowToReversed["doc_no"] = row["doc_no"];
						rowToReversed["doc_type"] = row["doc_type"];

					}
					else
					{
						rowToReversed = foundRows[0];
					}

					// These fields are refreshed on both new and found rows. They record the
					// document date, the current time, the remark from the dialog, the login user
					// and the module "AP".
					rowToReversed["doc_date"] = row["doc_date"];
					rowToReversed["reversed_date"] = DateTime.Now;
					rowToReversed["reversed_remark"] = reverseRemark;
					rowToReversed["reversed_by"] = Profile.pUser;
					rowToReversed["fr_module"] = "AP";
					if(foundRows.Length == 0) 
					{
						MasterAdapter.ds.Tables[MasterTBName.ReversedPosting].Rows.Add(rowToReversed);
					}
				}
				
				bReturn = true;
			}
			catch (Exception e)
			{
				errMsg = "UpdateReversedPosting\n" + e.Source + "\n" + e.Message;
				bReturn = false;
			}

			return bReturn;

		}	

    }

}
