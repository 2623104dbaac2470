/*
 * Lists pending single-invoice groups for the current branch, turns the selected groups' document
 * headers into accounts payable records, and lets the user delete groups or browse groups already
 * generated. One DataSet, TableDBDataset, holds every table the form uses: the lookups, the
 * pending DMAPSingleInv groups with their DMHeader rows joined by the InvRel relation, the DMItem
 * lines, the DMAPBoth, APHdr and APItm tables being written, and the generated listing. Generate
 * walks each selected group's headers, copies a header and its item into the Fields_ scratch
 * records, runs two existence checks built on DMAPBoth queries, then stages DMAPBoth, APHdr and
 * APItm rows and marks the header and the group generated. Nothing reaches the database until
 * UpdateAllTb writes all five tables in one transaction; Delete stages its removals the same way
 * and UpdateDeletedTable commits them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using Infragistics.Win.UltraWinGrid;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using ra.ce;
using ra.ce.common;
using ra.ce.fin;
using ra.ce.fin.apLib;
using ra.ce.fin.finLib;
using ra.ce.fin.finMasterLib;
using FinTableName = SolvoRio.ERMS.FinanceTableCenter.TableCenter.TableName;
using RankAlpha.Library.DBComponents;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap 
{
	public class GenerateSingleInvoice : System.Windows.Forms.Form
	{
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.GroupControl groupControl2;
		/// <summary>
		/// Pending listing: its main view shows DMAPSingleInv groups, and through the InvRel
		/// relation gridView1 shows each group's DMHeader rows as the detail level.
		/// </summary>
		private DevExpress.XtraGrid.GridControl gridListing;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraEditors.SimpleButton GenerateButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Static, so every instance of this form shares one DBMethods object and the TableDB
		/// connection opened through it in the constructor.
		/// </summary>
		private static DBMethods SystemDBAccess = new DBMethods();
		/// <summary>
		/// Holds every table and relation the form works with; the grids, lookups, Save methods and
		/// adapter updates all find their tables by name in this one DataSet, so a table name must
		/// stay the same in all of them.
		/// </summary>
		private System.Data.DataSet TableDBDataset = new System.Data.DataSet();

		private DevExpress.XtraGrid.Columns.GridColumn gridVendor;
		private DevExpress.XtraGrid.Columns.GridColumn gridDocNo;
		private DevExpress.XtraGrid.Columns.GridColumn gridsource;
		private DevExpress.XtraGrid.Columns.GridColumn gridTrxDate;
		private DevExpress.XtraGrid.Columns.GridColumn gridDocDate;
		private DevExpress.XtraGrid.Columns.GridColumn gridCurrency;
		private DevExpress.XtraGrid.Columns.GridColumn gridRate;
		private DevExpress.XtraGrid.Columns.GridColumn gridAmount;
		private DevExpress.XtraGrid.Columns.GridColumn gridRemark;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
		private DevExpress.XtraGrid.Columns.GridColumn gridHdrTrxDate;
		private DevExpress.XtraGrid.Columns.GridColumn gridHdrRemark;
		private DevExpress.XtraGrid.Columns.GridColumn gridHdrSelect;
		private DevExpress.XtraGrid.Columns.GridColumn gridHdrItemDesc;
		private DevExpress.XtraGrid.Columns.GridColumn gridHdrVendorName;

		/// <summary>
		/// Scratch records for the document being generated: SaveClassAllFieldsToInputFields fills
		/// them, and CheckDataExits, LoadUpdateTables and the three Save methods read them, so they
		/// must be filled first for each header.
		/// </summary>
		private DMInfo.Fields_DMHeader Fields_DMHeader = new DMInfo.Fields_DMHeader();
		private DMInfo.Fields_DMItem Fields_DMItem = new DMInfo.Fields_DMItem();
		private DMInfo.Fields_APItm Fields_APItm = new DMInfo.Fields_APItm();

		private DevExpress.XtraEditors.SimpleButton ExitButton;
		private DevExpress.XtraEditors.SimpleButton DeleteButton;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpVendor;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemVendorName;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpItemDesc;
		private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
		private DevExpress.XtraEditors.GroupControl groupControl3;
		private DevExpress.XtraEditors.SimpleButton FilterButton;
		/// <summary>
		/// Generated listing: bound to DMSingleInvGenerated, with DMHeaderGenerated rows as its
		/// detail level through the InvItm relation.
		/// </summary>
		private DevExpress.XtraGrid.GridControl gridGeneratedListing;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn8;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn9;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView4;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn10;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn11;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn12;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn13;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpItem;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn14;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpVend;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
		private DevExpress.XtraEditors.GroupControl groupControl5;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.DateEdit TxtFrmTrxDate;
		private DevExpress.XtraEditors.GroupControl groupControl4;
		private DevExpress.XtraEditors.DateEdit TxtToTrxDate;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		/// <summary>
		/// When ticked, FilterString adds the From and To trx_date range to both generated-listing
		/// queries; chkTrxDate_CheckedChanged enables the two date editors to match.
		/// </summary>
		private DevExpress.XtraEditors.CheckEdit chkTrxDate;

		/// <summary>
		/// Builds the controls only; unlike the ref-bool constructor it neither opens the TableDB
		/// connection nor checks the tables.
		/// </summary>
		public GenerateSingleInvoice()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Reports through lTrue whether the form is usable: it becomes false when the TableDB
		/// connection fails or CheckDBTable rejects the three table names, and in both cases
		/// InitializeComponent is skipped, so the form then has no controls.
		/// </summary>
		public GenerateSingleInvoice(ref bool lTrue)
		{
			lTrue = true;
			if ( !SystemDBAccess.OpenDBConnection("TableDB") )
			{
				MessageBox.Show("Fail to connect SystemDB to database", "Open Connection");
				lTrue = false;
			}
			else
			{
				string [] pTableName = { FinTableName.ExpensesCode, FinTableName.Vendor, TableName.DMAPSingleInv };
				
				if ( !SystemDBAccess.CheckDBTable(pTableName) )
				{
					lTrue = false;
				}
				else
					InitializeComponent();
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				components.Dispose();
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
			DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
			DevExpress.XtraGrid.GridLevelNode gridLevelNode2 = new DevExpress.XtraGrid.GridLevelNode();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenerateSingleInvoice));
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridVendor = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridDocNo = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridsource = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridTrxDate = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridDocDate = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridCurrency = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridRate = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridAmount = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridRemark = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridListing = new DevExpress.XtraGrid.GridControl();
			this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridHdrTrxDate = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridHdrRemark = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridHdrSelect = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.gridHdrItemDesc = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemLookUpItemDesc = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.gridHdrVendorName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemLookUpVendor = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.repositoryItemVendorName = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn8 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn9 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridGeneratedListing = new DevExpress.XtraGrid.GridControl();
			this.gridView4 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn10 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn11 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn12 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.gridColumn13 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemLookUpItem = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.gridColumn14 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemLookUpVend = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.repositoryItemCheckEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
			this.DeleteButton = new DevExpress.XtraEditors.SimpleButton();
			this.GenerateButton = new DevExpress.XtraEditors.SimpleButton();
			this.ExitButton = new DevExpress.XtraEditors.SimpleButton();
			this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
			this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
			this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
			this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
			this.groupControl5 = new DevExpress.XtraEditors.GroupControl();
			this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
			this.chkTrxDate = new DevExpress.XtraEditors.CheckEdit();
			this.TxtToTrxDate = new DevExpress.XtraEditors.DateEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.TxtFrmTrxDate = new DevExpress.XtraEditors.DateEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.FilterButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridListing)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpItemDesc)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpVendor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemVendorName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridGeneratedListing)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpVend)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
			this.groupControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
			this.xtraTabControl1.SuspendLayout();
			this.xtraTabPage1.SuspendLayout();
			this.xtraTabPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
			this.groupControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl5)).BeginInit();
			this.groupControl5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl4)).BeginInit();
			this.groupControl4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkTrxDate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TxtToTrxDate.Properties.VistaTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TxtToTrxDate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TxtFrmTrxDate.Properties.VistaTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TxtFrmTrxDate.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// gridView1
			// 
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																							 this.gridVendor,
																							 this.gridDocNo,
																							 this.gridsource,
																							 this.gridTrxDate,
																							 this.gridDocDate,
																							 this.gridCurrency,
																							 this.gridRate,
																							 this.gridAmount,
																							 this.gridRemark});
			this.gridView1.GridControl = this.gridListing;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsView.ShowGroupPanel = false;
			// 
			// gridVendor
			// 
			this.gridVendor.Caption = "Vendor";
			this.gridVendor.FieldName = "vendor";
			this.gridVendor.Name = "gridVendor";
			this.gridVendor.OptionsColumn.AllowEdit = false;
			this.gridVendor.Visible = true;
			this.gridVendor.VisibleIndex = 0;
			this.gridVendor.Width = 71;
			// 
			// gridDocNo
			// 
			this.gridDocNo.Caption = "Doc No";
			this.gridDocNo.FieldName = "doc_no";
			this.gridDocNo.Name = "gridDocNo";
			this.gridDocNo.OptionsColumn.AllowEdit = false;
			this.gridDocNo.Visible = true;
			this.gridDocNo.VisibleIndex = 2;
			// 
			// gridsource
			// 
			this.gridsource.Caption = "Source";
			this.gridsource.FieldName = "source";
			this.gridsource.Name = "gridsource";
			this.gridsource.OptionsColumn.AllowEdit = false;
			this.gridsource.Visible = true;
			this.gridsource.VisibleIndex = 1;
			this.gridsource.Width = 71;
			// 
			// gridTrxDate
			// 
			this.gridTrxDate.Caption = "Trx. Date";
			this.gridTrxDate.DisplayFormat.FormatString = "dd/MM/yyyy";
			this.gridTrxDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.gridTrxDate.FieldName = "trx_date";
			this.gridTrxDate.Name = "gridTrxDate";
			this.gridTrxDate.OptionsColumn.AllowEdit = false;
			this.gridTrxDate.Visible = true;
			this.gridTrxDate.VisibleIndex = 3;
			this.gridTrxDate.Width = 66;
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
			this.gridDocDate.VisibleIndex = 4;
			this.gridDocDate.Width = 63;
			// 
			// gridCurrency
			// 
			this.gridCurrency.Caption = "Curr.";
			this.gridCurrency.FieldName = "currency";
			this.gridCurrency.Name = "gridCurrency";
			this.gridCurrency.OptionsColumn.AllowEdit = false;
			this.gridCurrency.Visible = true;
			this.gridCurrency.VisibleIndex = 5;
			this.gridCurrency.Width = 47;
			// 
			// gridRate
			// 
			this.gridRate.Caption = "Ex. Rate";
			this.gridRate.DisplayFormat.FormatString = "d3";
			this.gridRate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridRate.FieldName = "rate";
			this.gridRate.Name = "gridRate";
			this.gridRate.OptionsColumn.AllowEdit = false;
			this.gridRate.Visible = true;
			this.gridRate.VisibleIndex = 6;
			this.gridRate.Width = 56;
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
			this.gridAmount.VisibleIndex = 7;
			this.gridAmount.Width = 97;
			// 
			// gridRemark
			// 
			this.gridRemark.Caption = "Remark";
			this.gridRemark.FieldName = "remark";
			this.gridRemark.Name = "gridRemark";
			this.gridRemark.OptionsColumn.AllowEdit = false;
			this.gridRemark.Visible = true;
			this.gridRemark.VisibleIndex = 8;
			this.gridRemark.Width = 98;
			// 
			// gridListing
			// 
			this.gridListing.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			gridLevelNode1.LevelTemplate = this.gridView1;
			gridLevelNode1.RelationName = "InvRel";
			this.gridListing.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
																								  gridLevelNode1});
			this.gridListing.Location = new System.Drawing.Point(5, 25);
			this.gridListing.MainView = this.gridView2;
			this.gridListing.Name = "gridListing";
			this.gridListing.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																												 this.repositoryItemCheckEdit1,
																												 this.repositoryItemVendorName,
																												 this.repositoryItemLookUpVendor,
																												 this.repositoryItemLookUpItemDesc});
			this.gridListing.Size = new System.Drawing.Size(733, 456);
			this.gridListing.TabIndex = 0;
			this.gridListing.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
																									   this.gridView2,
																									   this.gridView1});
			// 
			// gridView2
			// 
			this.gridView2.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																							 this.gridHdrTrxDate,
																							 this.gridHdrRemark,
																							 this.gridHdrSelect,
																							 this.gridHdrItemDesc,
																							 this.gridHdrVendorName});
			this.gridView2.GridControl = this.gridListing;
			this.gridView2.Name = "gridView2";
			this.gridView2.OptionsDetail.ShowDetailTabs = false;
			// 
			// gridHdrTrxDate
			// 
			this.gridHdrTrxDate.Caption = "Trx. Date";
			this.gridHdrTrxDate.DisplayFormat.FormatString = "dd/MM/yyyy";
			this.gridHdrTrxDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.gridHdrTrxDate.FieldName = "trx_date";
			this.gridHdrTrxDate.Name = "gridHdrTrxDate";
			this.gridHdrTrxDate.OptionsColumn.AllowEdit = false;
			this.gridHdrTrxDate.Visible = true;
			this.gridHdrTrxDate.VisibleIndex = 1;
			this.gridHdrTrxDate.Width = 114;
			// 
			// gridHdrRemark
			// 
			this.gridHdrRemark.Caption = "Remark";
			this.gridHdrRemark.FieldName = "remark";
			this.gridHdrRemark.Name = "gridHdrRemark";
			this.gridHdrRemark.OptionsColumn.AllowEdit = false;
			this.gridHdrRemark.Width = 187;
			// 
			// gridHdrSelect
			// 
			this.gridHdrSelect.Caption = "Select";
			this.gridHdrSelect.ColumnEdit = this.repositoryItemCheckEdit1;
			this.gridHdrSelect.FieldName = "SELECT";
			this.gridHdrSelect.Name = "gridHdrSelect";
			this.gridHdrSelect.Visible = true;
			this.gridHdrSelect.VisibleIndex = 0;
			this.gridHdrSelect.Width = 60;
			// 
			// repositoryItemCheckEdit1
			// 
			this.repositoryItemCheckEdit1.AutoHeight = false;
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			this.repositoryItemCheckEdit1.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
			// 
			// gridHdrItemDesc
			// 
			this.gridHdrItemDesc.Caption = "Expenses Code";
			this.gridHdrItemDesc.ColumnEdit = this.repositoryItemLookUpItemDesc;
			this.gridHdrItemDesc.FieldName = "PurchaseCode";
			this.gridHdrItemDesc.Name = "gridHdrItemDesc";
			this.gridHdrItemDesc.OptionsColumn.AllowEdit = false;
			this.gridHdrItemDesc.Visible = true;
			this.gridHdrItemDesc.VisibleIndex = 3;
			this.gridHdrItemDesc.Width = 300;
			// 
			// repositoryItemLookUpItemDesc
			// 
			this.repositoryItemLookUpItemDesc.AutoHeight = false;
			this.repositoryItemLookUpItemDesc.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																													  new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemLookUpItemDesc.Name = "repositoryItemLookUpItemDesc";
			this.repositoryItemLookUpItemDesc.NullText = "";
			// 
			// gridHdrVendorName
			// 
			this.gridHdrVendorName.Caption = "Vendor Name";
			this.gridHdrVendorName.ColumnEdit = this.repositoryItemLookUpVendor;
			this.gridHdrVendorName.FieldName = "vendor";
			this.gridHdrVendorName.Name = "gridHdrVendorName";
			this.gridHdrVendorName.OptionsColumn.AllowEdit = false;
			this.gridHdrVendorName.Visible = true;
			this.gridHdrVendorName.VisibleIndex = 2;
			this.gridHdrVendorName.Width = 238;
			// 
			// repositoryItemLookUpVendor
			// 
			this.repositoryItemLookUpVendor.AutoHeight = false;
			this.repositoryItemLookUpVendor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																													new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemLookUpVendor.Name = "repositoryItemLookUpVendor";
			this.repositoryItemLookUpVendor.NullText = "";
			// 
			// repositoryItemVendorName
			// 
			this.repositoryItemVendorName.AutoHeight = false;
			this.repositoryItemVendorName.Name = "repositoryItemVendorName";
			// 
			// gridView3
			// 
			this.gridView3.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																							 this.gridColumn1,
																							 this.gridColumn2,
																							 this.gridColumn3,
																							 this.gridColumn4,
																							 this.gridColumn5,
																							 this.gridColumn6,
																							 this.gridColumn7,
																							 this.gridColumn8,
																							 this.gridColumn9});
			this.gridView3.GridControl = this.gridGeneratedListing;
			this.gridView3.Name = "gridView3";
			this.gridView3.OptionsView.ShowGroupPanel = false;
			// 
			// gridColumn1
			// 
			this.gridColumn1.Caption = "Vendor";
			this.gridColumn1.FieldName = "vendor";
			this.gridColumn1.Name = "gridColumn1";
			this.gridColumn1.OptionsColumn.AllowEdit = false;
			this.gridColumn1.Visible = true;
			this.gridColumn1.VisibleIndex = 0;
			this.gridColumn1.Width = 71;
			// 
			// gridColumn2
			// 
			this.gridColumn2.Caption = "Doc No";
			this.gridColumn2.FieldName = "doc_no";
			this.gridColumn2.Name = "gridColumn2";
			this.gridColumn2.OptionsColumn.AllowEdit = false;
			this.gridColumn2.Visible = true;
			this.gridColumn2.VisibleIndex = 2;
			// 
			// gridColumn3
			// 
			this.gridColumn3.Caption = "Source";
			this.gridColumn3.FieldName = "source";
			this.gridColumn3.Name = "gridColumn3";
			this.gridColumn3.OptionsColumn.AllowEdit = false;
			this.gridColumn3.Visible = true;
			this.gridColumn3.VisibleIndex = 1;
			this.gridColumn3.Width = 71;
			// 
			// gridColumn4
			// 
			this.gridColumn4.Caption = "Trx. Date";
			this.gridColumn4.DisplayFormat.FormatString = "dd/MM/yyyy";
			this.gridColumn4.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.gridColumn4.FieldName = "trx_date";
			this.gridColumn4.Name = "gridColumn4";
			this.gridColumn4.OptionsColumn.AllowEdit = false;
			this.gridColumn4.Visible = true;
			this.gridColumn4.VisibleIndex = 3;
			this.gridColumn4.Width = 66;
			// 
			// gridColumn5
			// 
			this.gridColumn5.Caption = "Doc Date";
			this.gridColumn5.DisplayFormat.FormatString = "dd/MM/yyyy";
			this.gridColumn5.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.gridColumn5.FieldName = "doc_date";
			this.gridColumn5.Name = "gridColumn5";
			this.gridColumn5.OptionsColumn.AllowEdit = false;
			this.gridColumn5.Visible = true;
			this.gridColumn5.VisibleIndex = 4;
			this.gridColumn5.Width = 63;
			// 
			// gridColumn6
			// 
			this.gridColumn6.Caption = "Curr.";
			this.gridColumn6.FieldName = "currency";
			this.gridColumn6.Name = "gridColumn6";
			this.gridColumn6.OptionsColumn.AllowEdit = false;
			this.gridColumn6.Visible = true;
			this.gridColumn6.VisibleIndex = 5;
			this.gridColumn6.Width = 47;
			// 
			// gridColumn7
			// 
			this.gridColumn7.Caption = "Ex. Rate";
			this.gridColumn7.DisplayFormat.FormatString = "d3";
			this.gridColumn7.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn7.FieldName = "rate";
			this.gridColumn7.Name = "gridColumn7";
			this.gridColumn7.OptionsColumn.AllowEdit = false;
			this.gridColumn7.Visible = true;
			this.gridColumn7.VisibleIndex = 6;
			this.gridColumn7.Width = 56;
			// 
			// gridColumn8
			// 
			this.gridColumn8.Caption = "Total Amount";
			this.gridColumn8.DisplayFormat.FormatString = "c";
			this.gridColumn8.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn8.FieldName = "amount";
			this.gridColumn8.Name = "gridColumn8";
			this.gridColumn8.OptionsColumn.AllowEdit = false;
			this.gridColumn8.Visible = true;
			this.gridColumn8.VisibleIndex = 7;
			this.gridColumn8.Width = 97;
			// 
			// gridColumn9
			// 
			this.gridColumn9.Caption = "Remark";
			this.gridColumn9.FieldName = "remark";
			this.gridColumn9.Name = "gridColumn9";
			this.gridColumn9.OptionsColumn.AllowEdit = false;
			this.gridColumn9.Visible = true;
			this.gridColumn9.VisibleIndex = 8;
			this.gridColumn9.Width = 98;
			// 
			// gridGeneratedListing
			// 
			this.gridGeneratedListing.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			gridLevelNode2.LevelTemplate = this.gridView3;
			gridLevelNode2.RelationName = "InvItm";
			this.gridGeneratedListing.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
																										   gridLevelNode2});
			this.gridGeneratedListing.Location = new System.Drawing.Point(5, 116);
			this.gridGeneratedListing.MainView = this.gridView4;
			this.gridGeneratedListing.Name = "gridGeneratedListing";
			this.gridGeneratedListing.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																														  this.repositoryItemCheckEdit2,
																														  this.repositoryItemCheckEdit3,
																														  this.repositoryItemLookUpVend,
																														  this.repositoryItemLookUpItem});
			this.gridGeneratedListing.Size = new System.Drawing.Size(821, 381);
			this.gridGeneratedListing.TabIndex = 0;
			this.gridGeneratedListing.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
																												this.gridView4,
																												this.gridView3});
			// 
			// gridView4
			// 
			this.gridView4.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																							 this.gridColumn10,
																							 this.gridColumn11,
																							 this.gridColumn12,
																							 this.gridColumn13,
																							 this.gridColumn14});
			this.gridView4.GridControl = this.gridGeneratedListing;
			this.gridView4.Name = "gridView4";
			this.gridView4.OptionsDetail.ShowDetailTabs = false;
			this.gridView4.OptionsView.ShowAutoFilterRow = true;
			this.gridView4.OptionsView.ShowGroupPanel = false;
			// 
			// gridColumn10
			// 
			this.gridColumn10.Caption = "Trx. Date";
			this.gridColumn10.DisplayFormat.FormatString = "dd/MM/yyyy";
			this.gridColumn10.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.gridColumn10.FieldName = "trx_date";
			this.gridColumn10.Name = "gridColumn10";
			this.gridColumn10.OptionsColumn.AllowEdit = false;
			this.gridColumn10.Visible = true;
			this.gridColumn10.VisibleIndex = 0;
			this.gridColumn10.Width = 88;
			// 
			// gridColumn11
			// 
			this.gridColumn11.Caption = "Remark";
			this.gridColumn11.FieldName = "remark";
			this.gridColumn11.Name = "gridColumn11";
			this.gridColumn11.OptionsColumn.AllowEdit = false;
			this.gridColumn11.Width = 187;
			// 
			// gridColumn12
			// 
			this.gridColumn12.Caption = "Select";
			this.gridColumn12.ColumnEdit = this.repositoryItemCheckEdit2;
			this.gridColumn12.FieldName = "SELECT";
			this.gridColumn12.Name = "gridColumn12";
			this.gridColumn12.Width = 71;
			// 
			// repositoryItemCheckEdit2
			// 
			this.repositoryItemCheckEdit2.AutoHeight = false;
			this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
			this.repositoryItemCheckEdit2.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
			// 
			// gridColumn13
			// 
			this.gridColumn13.Caption = "Expenses Code";
			this.gridColumn13.ColumnEdit = this.repositoryItemLookUpItem;
			this.gridColumn13.FieldName = "PurchaseCode";
			this.gridColumn13.Name = "gridColumn13";
			this.gridColumn13.OptionsColumn.AllowEdit = false;
			this.gridColumn13.Visible = true;
			this.gridColumn13.VisibleIndex = 2;
			this.gridColumn13.Width = 352;
			// 
			// repositoryItemLookUpItem
			// 
			this.repositoryItemLookUpItem.AutoHeight = false;
			this.repositoryItemLookUpItem.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemLookUpItem.Name = "repositoryItemLookUpItem";
			this.repositoryItemLookUpItem.NullText = "";
			// 
			// gridColumn14
			// 
			this.gridColumn14.Caption = "Vendor Name";
			this.gridColumn14.ColumnEdit = this.repositoryItemLookUpVend;
			this.gridColumn14.FieldName = "vendor";
			this.gridColumn14.Name = "gridColumn14";
			this.gridColumn14.OptionsColumn.AllowEdit = false;
			this.gridColumn14.Visible = true;
			this.gridColumn14.VisibleIndex = 1;
			this.gridColumn14.Width = 279;
			// 
			// repositoryItemLookUpVend
			// 
			this.repositoryItemLookUpVend.AutoHeight = false;
			this.repositoryItemLookUpVend.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemLookUpVend.Name = "repositoryItemLookUpVend";
			this.repositoryItemLookUpVend.NullText = "";
			// 
			// repositoryItemCheckEdit3
			// 
			this.repositoryItemCheckEdit3.AutoHeight = false;
			this.repositoryItemCheckEdit3.Name = "repositoryItemCheckEdit3";
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this.groupControl2);
			this.groupControl1.Controls.Add(this.gridListing);
			this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupControl1.Location = new System.Drawing.Point(0, 0);
			this.groupControl1.Name = "groupControl1";
			this.groupControl1.Size = new System.Drawing.Size(831, 486);
			this.groupControl1.TabIndex = 0;
			this.groupControl1.Text = "Listing";
			// 
			// groupControl2
			// 
			this.groupControl2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupControl2.Controls.Add(this.DeleteButton);
			this.groupControl2.Controls.Add(this.GenerateButton);
			this.groupControl2.Location = new System.Drawing.Point(739, 25);
			this.groupControl2.Name = "groupControl2";
			this.groupControl2.Size = new System.Drawing.Size(87, 128);
			this.groupControl2.TabIndex = 1;
			// 
			// DeleteButton
			// 
			this.DeleteButton.Image = ((System.Drawing.Image)(resources.GetObject("DeleteButton.Image")));
			this.DeleteButton.Location = new System.Drawing.Point(3, 74);
			this.DeleteButton.Name = "DeleteButton";
			this.DeleteButton.Size = new System.Drawing.Size(82, 42);
			this.DeleteButton.TabIndex = 1;
			this.DeleteButton.Text = "Delete";
			this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
			// 
			// GenerateButton
			// 
			this.GenerateButton.Image = ((System.Drawing.Image)(resources.GetObject("GenerateButton.Image")));
			this.GenerateButton.Location = new System.Drawing.Point(3, 23);
			this.GenerateButton.Name = "GenerateButton";
			this.GenerateButton.Size = new System.Drawing.Size(82, 45);
			this.GenerateButton.TabIndex = 0;
			this.GenerateButton.Text = "Generate";
			this.GenerateButton.Click += new System.EventHandler(this.GenerateButton_Click);
			// 
			// ExitButton
			// 
			this.ExitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ExitButton.Image = ((System.Drawing.Image)(resources.GetObject("ExitButton.Image")));
			this.ExitButton.Location = new System.Drawing.Point(770, 11);
			this.ExitButton.Name = "ExitButton";
			this.ExitButton.Size = new System.Drawing.Size(75, 35);
			this.ExitButton.TabIndex = 2;
			this.ExitButton.Text = "Exit";
			this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
			// 
			// xtraTabControl1
			// 
			this.xtraTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.xtraTabControl1.Location = new System.Drawing.Point(12, 28);
			this.xtraTabControl1.Name = "xtraTabControl1";
			this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
			this.xtraTabControl1.Size = new System.Drawing.Size(838, 515);
			this.xtraTabControl1.TabIndex = 1;
			this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
																							 this.xtraTabPage1,
																							 this.xtraTabPage2});
			// 
			// xtraTabPage1
			// 
			this.xtraTabPage1.Controls.Add(this.groupControl1);
			this.xtraTabPage1.Name = "xtraTabPage1";
			this.xtraTabPage1.Size = new System.Drawing.Size(831, 486);
			this.xtraTabPage1.Text = "Pending Generate Listing";
			// 
			// xtraTabPage2
			// 
			this.xtraTabPage2.Controls.Add(this.groupControl3);
			this.xtraTabPage2.Name = "xtraTabPage2";
			this.xtraTabPage2.Size = new System.Drawing.Size(831, 502);
			this.xtraTabPage2.Text = "Generated Supplier Invoices Listing";
			// 
			// groupControl3
			// 
			this.groupControl3.Controls.Add(this.groupControl5);
			this.groupControl3.Controls.Add(this.gridGeneratedListing);
			this.groupControl3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupControl3.Location = new System.Drawing.Point(0, 0);
			this.groupControl3.Name = "groupControl3";
			this.groupControl3.Size = new System.Drawing.Size(831, 502);
			this.groupControl3.TabIndex = 1;
			this.groupControl3.Text = "Listing";
			// 
			// groupControl5
			// 
			this.groupControl5.Controls.Add(this.groupControl4);
			this.groupControl5.Controls.Add(this.FilterButton);
			this.groupControl5.Location = new System.Drawing.Point(5, 25);
			this.groupControl5.Name = "groupControl5";
			this.groupControl5.Size = new System.Drawing.Size(740, 85);
			this.groupControl5.TabIndex = 2;
			this.groupControl5.Text = "Filter";
			// 
			// groupControl4
			// 
			this.groupControl4.Controls.Add(this.chkTrxDate);
			this.groupControl4.Controls.Add(this.TxtToTrxDate);
			this.groupControl4.Controls.Add(this.labelControl2);
			this.groupControl4.Controls.Add(this.TxtFrmTrxDate);
			this.groupControl4.Controls.Add(this.labelControl1);
			this.groupControl4.Location = new System.Drawing.Point(56, 25);
			this.groupControl4.Name = "groupControl4";
			this.groupControl4.Size = new System.Drawing.Size(301, 54);
			this.groupControl4.TabIndex = 4;
			// 
			// chkTrxDate
			// 
			this.chkTrxDate.Location = new System.Drawing.Point(18, 0);
			this.chkTrxDate.Name = "chkTrxDate";
			this.chkTrxDate.Properties.Caption = "Trx Date";
			this.chkTrxDate.Size = new System.Drawing.Size(75, 19);
			this.chkTrxDate.TabIndex = 5;
			this.chkTrxDate.CheckedChanged += new System.EventHandler(this.chkTrxDate_CheckedChanged);
			// 
			// TxtToTrxDate
			// 
			this.TxtToTrxDate.EditValue = null;
			this.TxtToTrxDate.Enabled = false;
			this.TxtToTrxDate.Location = new System.Drawing.Point(182, 29);
			this.TxtToTrxDate.Name = "TxtToTrxDate";
			this.TxtToTrxDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.TxtToTrxDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																	 new DevExpress.XtraEditors.Controls.EditorButton()});
			this.TxtToTrxDate.Size = new System.Drawing.Size(83, 20);
			this.TxtToTrxDate.TabIndex = 4;
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(157, 32);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(19, 13);
			this.labelControl2.TabIndex = 3;
			this.labelControl2.Text = "To :";
			// 
			// TxtFrmTrxDate
			// 
			this.TxtFrmTrxDate.EditValue = null;
			this.TxtFrmTrxDate.Enabled = false;
			this.TxtFrmTrxDate.Location = new System.Drawing.Point(57, 29);
			this.TxtFrmTrxDate.Name = "TxtFrmTrxDate";
			this.TxtFrmTrxDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												   new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.TxtFrmTrxDate.Properties.Mask.EditMask = "dd/MM/yyyy";
			this.TxtFrmTrxDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																	   new DevExpress.XtraEditors.Controls.EditorButton()});
			this.TxtFrmTrxDate.Size = new System.Drawing.Size(83, 20);
			this.TxtFrmTrxDate.TabIndex = 1;
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(20, 32);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(31, 13);
			this.labelControl1.TabIndex = 2;
			this.labelControl1.Text = "From :";
			// 
			// FilterButton
			// 
			this.FilterButton.Image = ((System.Drawing.Image)(resources.GetObject("FilterButton.Image")));
			this.FilterButton.Location = new System.Drawing.Point(651, 25);
			this.FilterButton.Name = "FilterButton";
			this.FilterButton.Size = new System.Drawing.Size(75, 35);
			this.FilterButton.TabIndex = 0;
			this.FilterButton.Text = "Filter";
			this.FilterButton.Click += new System.EventHandler(this.FilterButton_Click);
			// 
			// GenerateSingleInvoice
			// 
			this.ClientSize = new System.Drawing.Size(857, 543);
			this.Controls.Add(this.ExitButton);
			this.Controls.Add(this.xtraTabControl1);
			this.Name = "GenerateSingleInvoice";
			this.Text = "AP - Generate Single Invoices ";
			this.Load += new System.EventHandler(this.GenerateSingleInvoice_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridListing)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpItemDesc)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpVendor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemVendorName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridGeneratedListing)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpVend)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
			this.groupControl2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
			this.xtraTabControl1.ResumeLayout(false);
			this.xtraTabPage1.ResumeLayout(false);
			this.xtraTabPage2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
			this.groupControl3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl5)).EndInit();
			this.groupControl5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl4)).EndInit();
			this.groupControl4.ResumeLayout(false);
			this.groupControl4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkTrxDate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TxtToTrxDate.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TxtToTrxDate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TxtFrmTrxDate.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TxtFrmTrxDate.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Load Data Adapter and DataGrid
		/// <summary>
		/// Both date editors default to today, but they only filter once chkTrxDate is ticked. A
		/// failed LoadGridListing has already shown its own message, so the return adds nothing
		/// more.
		/// </summary>
		private void GenerateSingleInvoice_Load(object sender, System.EventArgs e)
		{
			TxtFrmTrxDate.DateTime = DateTime.Today;
			TxtToTrxDate.DateTime = DateTime.Today;

			if ( !LoadGridListing() ) return;
		}

		/// <summary>
		/// Reloads the lookups and the pending listing for Profile.pBranch, returning false after a
		/// message at the first table that fails to load. Source and the expense codes are removed
		/// before reloading, while the vendor, DMAPSingleInv and DMHeader tables are passed to
		/// GetTableRecords without being removed first.
		/// </summary>
		private bool LoadGridListing()
		{
			bool lTrue = false;
			string SqlText = "";
			
			// Source lives in the shared MasterAdapter.ds, not in TableDBDataset; it is dropped so
			// GetTableRecords does not meet an existing table of that name.
			if ( MasterAdapter.ds.Tables.Contains(MasterTBName.Source) )
			{
				MasterAdapter.ds.Tables.Remove(MasterTBName.Source);
			}
			//Load Source table for Modify part
			SqlText = "Select * from " + MasterTBName.Source + " WHERE branch ='" + EscapeSql(Profile.pBranch) + "' ";

			if ( !SystemDBAccess.GetTableRecords(MasterTBName.Source, SqlText, ref MasterAdapter.ds) )
			{
				MessageBox.Show("Fail to open " + MasterTBName.Source + " table.", "Error");
				return lTrue;
			}

			//Load Vendor table
			SqlText = "Select code, name, code+' - '+name as ReturnValue from " + MasterTBName.Vendor + " WHERE branch ='" + EscapeSql(Profile.pBranch) + "' ";

			// ReturnValue joins code and name, so a vendor with code A1 and name B shows as "A1 -
			// B" in the vendor lookups; the expense code query builds the same kind of text.
			if ( !SystemDBAccess.GetTableRecords(MasterTBName.Vendor, SqlText, ref TableDBDataset) )
			{
				MessageBox.Show("Fail to open " + MasterTBName.Vendor + " table.", "Error");
				return lTrue;
			}

			//Load ExpensesCode table
			if ( TableDBDataset.Tables.Contains(FinTableName.ExpensesCode) )
			{
				TableDBDataset.Tables.Remove(FinTableName.ExpensesCode);
			}

			SqlText = "Select code, description, code+' - '+description as ReturnValue from " + FinTableName.ExpensesCode + " WHERE branch ='" + EscapeSql(Profile.pBranch) + "' ";

			if ( !SystemDBAccess.GetTableRecords(FinTableName.ExpensesCode, SqlText, ref TableDBDataset) )
			{
				MessageBox.Show("Fail to open " + FinTableName.ExpensesCode + " table.", "Error");
				return lTrue;
			}

			//Load DMAPSingleInv table
			SqlText = "Select * from " + TableName.DMAPSingleInv + " WHERE branch ='" + EscapeSql(Profile.pBranch) + "' AND Generated ='0'" ;

			// Only groups still marked Generated '0' are pending; generated groups are read by the
			// second tab's query instead.
			if ( !SystemDBAccess.GetTableRecords(TableName.DMAPSingleInv, SqlText, ref TableDBDataset) )
			{
				MessageBox.Show("Fail to open " + TableName.DMAPSingleInv + " table.", "Error");
				return lTrue;
			}

			// SELECT is a client-only Boolean column behind the grid's Select checkbox, and
			// Generate and Delete pick rows with SELECT='true'. The check matters because adding a
			// column name that already exists throws.
			if (!TableDBDataset.Tables[TableName.DMAPSingleInv].Columns.Contains("SELECT") )
			{
				DataColumn myDataColumn = new DataColumn("SELECT", Type.GetType("System.Boolean"));
				TableDBDataset.Tables[TableName.DMAPSingleInv].Columns.Add(myDataColumn);
			}

			//Load DMHeader table
			SqlText = "Select * from " + TableName.DMHeader + " WHERE BRANCH = '" + EscapeSql(Profile.pBranch) +
				"' AND EXISTS (Select S.* FROM " + TableName.DMAPSingleInv + " S WHERE " + TableName.DMHeader + ".branch = S.branch AND " +
				TableName.DMHeader + ".source = S.source  AND " + TableName.DMHeader + ".SingleInvNo = S.SingleInvNo AND " +
				" Generated = '0' and BRANCH='"+ EscapeSql(Profile.pBranch) +"') and (" + TableName.DMHeader +
				".Generated = '0' or " + TableName.DMHeader + ".Generated is null ) " ;

			// Keeps only headers of this branch that belong to a pending group, matching a
			// DMAPSingleInv row with Generated '0' on branch, source and SingleInvNo, and that are
			// not generated themselves; a null Generated counts as not generated.
			if ( !SystemDBAccess.GetTableRecords(TableName.DMHeader, SqlText, ref TableDBDataset) )
			{
				MessageBox.Show("Fail to open " + TableName.DMHeader + " table.", "Error");
				return lTrue;
			}

			//Load Detail Grid Layout
			gridHdrVendorName.ColumnEdit = repositoryItemLookUpVendor;
			// The lookups store the code and show ReturnValue, so the Vendor Name and Expenses
			// Code cells display "code - name" text for the code held in the row.
			repositoryItemLookUpVendor.DataSource = TableDBDataset.Tables[MasterTBName.Vendor];
			repositoryItemLookUpVendor.ValueMember = "code";
			repositoryItemLookUpVendor.DisplayMember = "ReturnValue";

			gridHdrItemDesc.ColumnEdit = repositoryItemLookUpItemDesc;
			repositoryItemLookUpItemDesc.DataSource = TableDBDataset.Tables[FinTableName.ExpensesCode];
			repositoryItemLookUpItemDesc.ValueMember = "code";
			repositoryItemLookUpItemDesc.DisplayMember = "ReturnValue";

			SetGridRelation();  //** query the Relation to InvRel 
			// Binding follows SetGridRelation so the InvRel relation exists when the grid builds
			// its detail level of that name.
			gridListing.DataSource = TableDBDataset.Tables[TableName.DMAPSingleInv];
			lTrue = true;
			return lTrue;
		}

		//Dbconfig for update table
		private bool LoadUpdateTables() 
		{
		
			// Loads the DMAPBoth, APHdr and APItm rows for the current Fields_DMHeader source and
			// doc_no into TableDBDataset, each with its APAdapter adapter prepared first, and
			// returns false at the first table that fails.
			string SqlText;
			
			//Load DMAPBoth table
			SqlText = "Select * From " + TableName.DMAPBoth + " where branch='" + EscapeSql(Profile.pBranch) + "' and source = '" + EscapeSql(Fields_DMHeader.source) + 
				"'  and doc_no = '" + EscapeSql(Fields_DMHeader.doc_no) + "'";

			// The adapter is set before OpenTableAppend because it is passed by ref into that call
			// and is the same adapter UpdateAllTb later uses to write the table.
			APAdapter.SetDMAPBothAdapter();

			if ( !ceSqlMethod.sqlFinance.OpenTableAppend(TableName.DMAPBoth, SqlText, ref TableDBDataset, ref APAdapter.adDMAPBoth) )
			{
				MessageBox.Show("Fail to open " + TableName.DMAPBoth + " table.", "Error");
				return false;
			}
			
			//Load APHdr table
			SqlText = "Select * from " + TableName.APHdr + " where branch = '" + EscapeSql(Profile.pBranch) +
				"' AND source = '" + EscapeSql(Fields_DMHeader.source) + "'  and doc_no = '" + EscapeSql(Fields_DMHeader.doc_no) + "'";

			APAdapter.SetAPHdrAdapter();

			if ( !ceSqlMethod.sqlFinance.OpenTableAppend(TableName.APHdr, SqlText, ref TableDBDataset, ref APAdapter.adAPHdr) )
			{
				MessageBox.Show("Fail to open " + TableName.APHdr +" table.", "Error");
				return false;
			}
			
			//Load APItm table
			SqlText = "Select * from " + TableName.APItm + " where branch = '" + EscapeSql(Profile.pBranch) +
				"' AND source = '" + EscapeSql(Fields_DMHeader.source) + "'  and doc_no = '" + EscapeSql(Fields_DMHeader.doc_no) + "'";

			APAdapter.SetAPItmAdapter();

			if ( !ceSqlMethod.sqlFinance.OpenTableAppend(TableName.APItm, SqlText, ref TableDBDataset, ref APAdapter.adAPItm) )
			{
				MessageBox.Show("Fail to open " + TableName.APItm + " table.", "Error");
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// mFilter is appended after the branch clause, so it must start with " and"; Generate
		/// passes source, doc_no and batch_no conditions such as " and source='X' and  doc_no ='1'
		/// and batch_no='2' ".
		/// </summary>
		private bool LoadDMItemTable(string mFilter)
		{
			bool lTrue = false;
			string SqlText = "";

			SqlText = "Select * from " + TableName.DMItem + " WHERE branch ='" + EscapeSql(Profile.pBranch) + "' " + mFilter;

			if ( !SystemDBAccess.GetTableRecords(TableName.DMItem, SqlText, ref TableDBDataset) )
			{
				MessageBox.Show("Fail to open " + TableName.DMItem + " table.", "Error");
				return lTrue;
			}

			lTrue = true;
			return lTrue;
		}
		#endregion

		#region Set DataGrid Relation
		/// <summary>
		/// Links each DMAPSingleInv group to its DMHeader rows on SingleInvNo, branch, batch_no and
		/// source; the name InvRel matches the pending grid's detail level. The final false creates
		/// no constraints, so headers without a matching group, or repeated group keys, raise no
		/// error. The Contains check keeps a reload from adding the same relation name twice, which
		/// would throw.
		/// </summary>
		private void SetGridRelation()
		{
			if ( !TableDBDataset.Relations.Contains ("InvRel") )
			{
				DataColumn [] columns = new DataColumn[4];
				columns[0] = TableDBDataset.Tables[TableName.DMAPSingleInv].Columns["SingleInvNo"];
				columns[1] = TableDBDataset.Tables[TableName.DMAPSingleInv].Columns["branch"];
				columns[2] = TableDBDataset.Tables[TableName.DMAPSingleInv].Columns["batch_no"];
				columns[3] = TableDBDataset.Tables[TableName.DMAPSingleInv].Columns["source"];


				DataColumn [] columns2 = new DataColumn[4];
				columns2[0] = TableDBDataset.Tables[TableName.DMHeader].Columns["SingleInvNo"];
				columns2[1] = TableDBDataset.Tables[TableName.DMHeader].Columns["branch"];
				columns2[2] = TableDBDataset.Tables[TableName.DMHeader].Columns["batch_no"];
				columns2[3] = TableDBDataset.Tables[TableName.DMHeader].Columns["source"];

				TableDBDataset.Relations.Add("InvRel", columns, columns2, false);
			}
		}
		#endregion

		#region Data Class

		/// <summary>
		/// Copies one DMHeader row and one DMItem row into the scratch records; the status, posting
		/// and paid fields that are not read from the row get fixed defaults.
		/// </summary>
		private void SaveClassAllFieldsToInputFields(DataRow drHdr, DataRow drItm)
		{
			Fields_DMHeader.branch		= drHdr["branch"].ToString().Trim();
			Fields_DMHeader.source		= drHdr["source"].ToString().Trim();
			Fields_DMHeader.batch_no	= drHdr["batch_no"].ToString().Trim();
			Fields_DMHeader.doc_no		= drHdr["doc_no"].ToString().Trim();
			Fields_DMHeader.vendor		= drHdr["vendor"].ToString().Trim();
			Fields_DMHeader.trx_date	= Convert.ToDateTime(drHdr["trx_date"].ToString().Trim());
			Fields_DMHeader.doc_date	= Convert.ToDateTime(drHdr["doc_date"].ToString().Trim());
			Fields_DMHeader.due_date	= Convert.ToDateTime(drHdr["due_date"].ToString().Trim());
			Fields_DMHeader.currency	= drHdr["currency"].ToString().Trim();
			Fields_DMHeader.rate		= Convert.ToDouble(drHdr["rate"].ToString().Trim());
			Fields_DMHeader.amount		= Convert.ToDouble(drHdr["amount"].ToString().Trim());
			Fields_DMHeader.remark		= drHdr["remark"].ToString().Trim();
			// doc_type is derived from the source through SqlUtil.GetDocType rather than read from
			// the row.
			Fields_DMHeader.doc_type	= SqlUtil.GetDocType(Fields_DMHeader.source);
			Fields_DMHeader.note_amt	= 0.00F;
			Fields_DMHeader.paid_amt	= 0.00F;
			Fields_DMHeader.paid		= false;
			Fields_DMHeader.fr_module	= "AP";
			Fields_DMHeader.dm_posted	= false;
			Fields_DMHeader.ap_posted	= false;
			Fields_DMHeader.status		= "A";
			Fields_DMHeader.irn_no		= "";
			
			Fields_DMItem.PurchaseCode	= drItm["PurchaseCode"].ToString().Trim();
			Fields_DMItem.ItemDesc		= drItm["ItemDesc"].ToString().Trim();
			// GetGLCode reads Fields_DMItem.PurchaseCode, so this line must stay after the one
			// that sets it; gl_desc then uses the code just found.
			Fields_APItm.gl_code		= GetGLCode();
			Fields_APItm.gl_desc		= MasterGetDescr.Chart(Profile.pBranch, Fields_APItm.gl_code, "");
		}

		/// <summary>
		/// Queries the expense code row matching Fields_DMItem.PurchaseCode and returns its
		/// GL_Code, or an empty string after a message when the query fails.
		/// </summary>
		private string GetGLCode()
		{
			string ReturnValue = "";
			string SqlText = "";
			SqlText = "Select * From " + FinTableName.ExpensesCode + " where branch='" + EscapeSql(Profile.pBranch) + "' and Code = '" + EscapeSql(Fields_DMItem.PurchaseCode) + "' ";
			
			if ( !SystemDBAccess.GetTableRecords(FinTableName.ExpensesCode, SqlText, ref TableDBDataset) )
			{
				MessageBox.Show("Fail to open " + FinTableName.ExpensesCode + " table.", "Error");
				return ReturnValue;
			}

			// Reads the first row of the ExpensesCode table in TableDBDataset, the same table
			// LoadGridListing binds to the expense code lookups; if that table holds no rows,
			// Rows[0] throws IndexOutOfRangeException.
			ReturnValue = TableDBDataset.Tables[FinTableName.ExpensesCode].Rows[0]["GL_Code"].ToString().Trim();
			return ReturnValue;
		}

		#endregion 

		#region Generate
		
		/// <summary>
		/// Stages the AP records for every selected group and then writes them all with
		/// UpdateAllTb. A DMHeader is skipped with lpass false when ChkPrimary or CheckDataExits
		/// reports it already exists; otherwise its items are loaded, its records staged and the
		/// header marked Generated. A return from inside the loop leaves without calling
		/// UpdateAllTb, so nothing is written to the database and the staged rows stay only in
		/// TableDBDataset.
		/// </summary>
		private void GenerateButton_Click(object sender, System.EventArgs e)
		{
			bool lpass = true;
			// Rows never ticked hold null in SELECT and do not match, so only ticked groups are
			// taken.
			DataRow[] pDRSelect = this.TableDBDataset.Tables [TableName.DMAPSingleInv].Select("SELECT='true'");
			if ( pDRSelect.Length == 0 )
			{
				MessageBox.Show("Please select at least 1 record!", "Selected", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			for ( int i = 0; i < pDRSelect.Length; i++ )
			{
				// lpass restarts for each group; a group with no matching DMHeader rows keeps true
				// and is still flagged generated.
				lpass = true;
				string DocSource = pDRSelect [i]["source"].ToString().Trim();
				string SingleInvNo = pDRSelect[i]["SingleInvNo"].ToString().Trim();

				String SelectExpression;
				string DocNo;
				string Source;
                
				// Headers are matched on source and SingleInvNo only, within the DMHeader rows
				// LoadGridListing already limited to this branch.
				SelectExpression = "source='" + DocSource + "' and SingleInvNo='" + SingleInvNo + "'" ;
				foreach(DataRow dr in TableDBDataset.Tables[TableName.DMHeader].Select(SelectExpression))
				{
					DocNo = dr["doc_no"].ToString().Trim();
					Source = dr["source"].ToString().Trim();

					// ChkPrimary shows its own message when it returns false, so only lpass is
					// changed here.
					if(!ChkPrimary(DocNo,Source))
					{
						lpass = false;
					}
					else
					{
						string SqlText = "";
						SqlText = " and source='" + EscapeSql(dr["source"].ToString().Trim()) + "' and  doc_no ='" + EscapeSql(dr["doc_no"].ToString().Trim()) + "' and batch_no='" + EscapeSql(dr["batch_no"].ToString().Trim()) + "' " ;
						if(!LoadDMItemTable(SqlText)) return;

						// Each pass overwrites the scratch records, so with several item rows the
						// values of the last row iterated are the ones saved; with no rows the
						// records keep the values of the previous document.
						foreach(DataRow drItm in TableDBDataset.Tables[TableName.DMItem].Rows)
						{
							SaveClassAllFieldsToInputFields(dr, drItm);
						}
						
						// Must follow SaveClassAllFieldsToInputFields, since the count query uses
						// Fields_DMHeader doc_no and source.
						if(CheckDataExits())
						{
							MessageBox.Show("Doc No:" + Fields_DMHeader.doc_no + " already exists!", "Checking Doc", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							lpass = false;
						}
						else
						{
							if ( !LoadUpdateTables() ) return;

							if ( !SaveRecord() )
							{
								MessageBox.Show("Save the tables!", "Generate", MessageBoxButtons.OK, MessageBoxIcon.Error );
								return;
							}
							// Marks the DMHeader row so UpdateAllTb writes it back and the header
							// drops out of the pending query.
							dr["Generated"] = true;
						}

					}
				}

				// The group is flagged generated only if every one of its headers passed.
				pDRSelect[i]["Generated"] = lpass ;
			}

			// One transaction covers everything the loop staged; on success the pending listing is
			// reloaded so generated groups leave it.
			if(UpdateAllTb())
			{
				if ( !LoadGridListing() ) return;
			}
			else
			{
				MessageBox.Show("Fail to update tables!", "Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Stages DMAPBoth, then APHdr, then APItm for the current scratch records and stops at the
		/// first that fails; rows already staged by an earlier step stay in the DataSet.
		/// </summary>
		private bool SaveRecord()
		{
			bool lTrue = false;
			if ( !SaveDMAPBoth() ) return lTrue;

			if ( !SaveAPHdr() )	return lTrue;

			if ( !SaveAPItm() )	return lTrue;

			lTrue = true;
			return lTrue;
		}

		/// <summary>
		/// Updates the DMAPBoth row with the same branch, source and doc_no if the DataSet holds
		/// one, or builds a new one with batch_no "999" and zeroed paid and note amounts. Either
		/// way the vendor, dates, currency, rate and amount come from Fields_DMHeader. Any
		/// exception is reported and turns into false.
		/// </summary>
		private bool SaveDMAPBoth()
		{
			bool lTrue = false;
			DataRow dr = null;

			try
			{
				string SelExpr;
				DataRow[] drDocumentHdrs;

				SelExpr =	"branch='" + Profile.pBranch +  
					"' and source='" + Fields_DMHeader.source + 
					"'  and doc_no ='" + Fields_DMHeader.doc_no + "'" ;

				drDocumentHdrs = TableDBDataset.Tables[TableName.DMAPBoth].Select(SelExpr);

				if ( drDocumentHdrs.Length == 0 )
				{
					dr = TableDBDataset.Tables[TableName.DMAPBoth].NewRow();

					dr["branch"]	= Profile.pBranch;
					dr["batch_no"]	= "999";
					dr["source"]	= Fields_DMHeader.source;
					dr["doc_no"]	= Fields_DMHeader.doc_no;
					dr["paid"]		= 0;
					dr["paid_amt"]	= 0;
					dr["note_amt"]	= 0;
					dr["fr_module"] = "AP";
					dr["ap_posted"] = 0;
				}
				else
				{
					dr = drDocumentHdrs[0];
				}
				dr["vendor"]	= Fields_DMHeader.vendor;
				dr["doc_type"]	= Fields_DMHeader.doc_type;
				dr["trx_date"]	= Fields_DMHeader.trx_date;
				dr["doc_date"]	= Fields_DMHeader.doc_date;
				dr["due_date"]	= Fields_DMHeader.due_date;
				dr["currency"]	= Fields_DMHeader.currency;
				dr["rate"]		= Fields_DMHeader.rate;
				dr["amount"]	= Fields_DMHeader.amount;
				dr["status"]	= "A";
				dr["Irn_no"]	= Fields_DMHeader.irn_no;
				dr["paid"]		= false;

				// The row is added only when it was created here; a reused row is already in the
				// table.
				if ( drDocumentHdrs.Length == 0 )
					TableDBDataset.Tables[TableName.DMAPBoth].Rows.Add(dr);

				lTrue = true;
			}
			catch (Exception err)
			{
				StdMsgBox.GeneralErr(err.Source + "\n" + err.Message, "SaveDMAPBoth");
				lTrue = false;
			}
			return lTrue;
		}

		/// <summary>
		/// Same find-or-create pattern as SaveDMAPBoth for the APHdr row. created_by, paid_amt,
		/// po_related and doc_type are set only on a new row, while term_code is cleared and
		/// completed, doc_related and job_related are set on every save.
		/// </summary>
		private bool SaveAPHdr()
		{
			bool lTrue = false;
			DataRow dr = null;

			try
			{
				string SelExpr;
				DataRow[] drDocumentHdrs;

				SelExpr =	"branch='" + Profile.pBranch +  
					"' and source='" + Fields_DMHeader.source + 
					"'  and doc_no ='" + Fields_DMHeader.doc_no + "'" ;

				drDocumentHdrs = TableDBDataset.Tables[TableName.APHdr].Select(SelExpr);

				if ( drDocumentHdrs.Length == 0 )
				{
					dr = TableDBDataset.Tables[TableName.APHdr].NewRow();

					dr["branch"]		= Profile.pBranch;
					dr["batch_no"]		= "999";
					dr["source"]		= Fields_DMHeader.source;
					dr["doc_no"]		= Fields_DMHeader.doc_no;
					dr["created_by"]	= Profile.pUser;
					dr["paid_amt"]		= 0;
					dr["po_related"]	= false;
					dr["doc_type"]		= Fields_DMHeader.doc_type;
				}
				else
				{
					dr = drDocumentHdrs[0];
				}
				dr["vendor"]		= Fields_DMHeader.vendor;
				dr["trx_date"]		= Fields_DMHeader.trx_date;
				dr["doc_date"]		= Fields_DMHeader.doc_date;
				dr["term_code"]		= "";
				dr["due_date"]		= Fields_DMHeader.due_date;
				dr["job_related"]	= 1;
				dr["curr"]			= Fields_DMHeader.currency;
				dr["rate"]			= Fields_DMHeader.rate;
				dr["amount"]		= Fields_DMHeader.amount;
				dr["irn_no"]		= Fields_DMHeader.irn_no;
				dr["remark"]		= Fields_DMHeader.remark;
				dr["completed"]		= true;
				dr["fr_module"]		= "AP";
				dr["doc_related"]	= true;

				if ( drDocumentHdrs.Length == 0 )
					TableDBDataset.Tables[TableName.APHdr].Rows.Add(dr);

				lTrue = true;
			}
			catch (Exception err)
			{
				StdMsgBox.GeneralErr(err.Source + "\n" + err.Message, "SaveAPHdr");
				lTrue = false;
			}
			return lTrue;
		}

		private bool SaveAPItm()
		{
			bool lTrue = false;
			DataRow dr = null;

			try
			{
				string SelExpr;
				DataRow[] drDocumentHdrs;

				SelExpr = "branch='" + Profile.pBranch +  
					"' and source='" + Fields_DMHeader.source + 
					"'  and doc_no ='" + Fields_DMHeader.doc_no +  
					"' and line_no='1'" ;

				drDocumentHdrs = TableDBDataset.Tables[TableName.APItm].Select(SelExpr);

				if ( drDocumentHdrs.Length == 0 )
				{
					dr = TableDBDataset.Tables[TableName.APItm].NewRow();

					dr["branch"]	= Profile.pBranch;
					dr["batch_no"]	= "999";
					dr["source"]	= Fields_DMHeader.source;
					dr["doc_no"]	= Fields_DMHeader.doc_no;
				}
				else
				{
					dr = drDocumentHdrs[0];
				}
				dr["vendor"]	= Fields_DMHeader.vendor;
				dr["line_no"]	= "1";
				dr["gl_code"]	= Fields_APItm.gl_code;
				dr["gl_desc"]	= Fields_APItm.gl_desc;
				dr["currency"]	= Fields_DMHeader.currency;
				dr["rate"]		= Fields_DMHeader.rate;
				dr["amount"]	= Fields_DMHeader.amount;
				dr["do_no"]		= "";
				dr["ref_no"]	= 0;

				if ( drDocumentHdrs.Length == 0 )
					TableDBDataset.Tables[TableName.APItm].Rows.Add(dr);

				lTrue = true;
			}
			catch (Exception err)
			{
				lTrue = false;
				StdMsgBox.GeneralErr(err.Source + "\n" + err.Message, "SaveAPItm");
			}
			return lTrue;
		}
		
		/// <summary>
		/// Writes APItm, APHdr, DMAPBoth, DMHeader and DMAPSingleInv in that order inside one
		/// finance transaction, rolling back and returning false at the first table that fails. The
		/// first three adapters are the ones LoadUpdateTables prepared; the DMAPSingleInv and
		/// DMHeader adapters are set here. The finally block calls FreeTrans on all five adapters
		/// whether the update commits, fails or throws.
		/// </summary>
		private bool UpdateAllTb()
		{
			bool lTrue = false;
			try
			{
				// BeginTrans must come first, since each SetTrans call hands its adapter the
				// transaction from GetTransaction.
				ceSqlMethod.sqlFinance.BeginTrans();

				ComSqlUtil.SetTrans(ref APAdapter.adAPItm, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref APAdapter.adAPHdr, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref APAdapter.adDMAPBoth, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);

				APAdapter.SetDMAPSingleInvAdapter();
				ComSqlUtil.SetTrans(ref APAdapter.adDMAPSingleInv , ceSqlMethod.sqlFinance.GetTransaction, true, true, true);

				APAdapter.SetDMHeaderAdapter();
				ComSqlUtil.SetTrans(ref APAdapter.adDMHeader , ceSqlMethod.sqlFinance.GetTransaction, true, true, true);

				if ( !ceSqlMethod.sqlFinance.UpdateTable(TableName.APItm, ref APAdapter.adAPItm, ref TableDBDataset) )
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("APItm", ceSqlMethod.sqlFinance.GetErrorMsg);
					return lTrue;
				}

				if ( !ceSqlMethod.sqlFinance.UpdateTable(TableName.APHdr, ref APAdapter.adAPHdr, ref TableDBDataset) )
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("APHdr", ceSqlMethod.sqlFinance.GetErrorMsg);
					return lTrue;
				}

				if ( !ceSqlMethod.sqlFinance.UpdateTable(TableName.DMAPBoth, ref APAdapter.adDMAPBoth, ref TableDBDataset) )
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("DMAPBoth", ceSqlMethod.sqlFinance.GetErrorMsg);
					return lTrue;
				}

				if ( !ceSqlMethod.sqlFinance.UpdateTable(TableName.DMHeader, ref APAdapter.adDMHeader, ref TableDBDataset) )
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError(TableName.DMHeader, ceSqlMethod.sqlFinance.GetErrorMsg);
					return lTrue;
				}

				if ( !ceSqlMethod.sqlFinance.UpdateTable(TableName.DMAPSingleInv, ref APAdapter.adDMAPSingleInv, ref TableDBDataset) )
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError(TableName.DMAPSingleInv, ceSqlMethod.sqlFinance.GetErrorMsg);
					return lTrue;
				}

				ceSqlMethod.sqlFinance.CommitTrans();
				lTrue = true;
			}
			catch (Exception e)
			{
				// An exception from any step also rolls the transaction back before the message is
				// shown.
				ceSqlMethod.sqlFinance.RollbackTrans();
				StdMsgBox.GeneralErr(e.Source + "\n" + e.Message, "UpdateAllTb");
				lTrue = false;
			}
			finally
			{
				ComSqlUtil.FreeTrans(ref APAdapter.adAPItm);
				ComSqlUtil.FreeTrans(ref APAdapter.adAPHdr);
				ComSqlUtil.FreeTrans(ref APAdapter.adDMAPBoth);
				ComSqlUtil.FreeTrans(ref APAdapter.adDMAPSingleInv);
				ComSqlUtil.FreeTrans(ref APAdapter.adDMHeader);
			}
			return lTrue;
		}

		/// <summary>
		/// Counts DMAPBoth rows for the current doc_no, branch and source and returns what
		/// FetchRecord reports for that count query; Generate treats true as "document already
		/// exists".
		/// </summary>
		private bool CheckDataExits()
		{
			bool Returnvalue = false;
			string SqlText;

			SqlText = "SELECT COUNT(doc_no) from " + TableName.DMAPBoth + " WHERE doc_no='" + 
				EscapeSql(Fields_DMHeader.doc_no) + "' AND branch='" + EscapeSql(Profile.pBranch) +  "'  AND source ='" + EscapeSql(Fields_DMHeader.source) + "' ";
			
			return Returnvalue = SystemDBAccess.FetchRecord(SqlText);

		}

		/// <summary>
		/// Returns false after a message when SqlUtil.ChkDocExist returns false for this branch,
		/// source and doc no against DMAPBOTH, and false as well when it throws; otherwise true.
		/// docNo is passed by ref, so the message shows whatever value ChkDocExist leaves in it.
		/// </summary>
		private bool ChkPrimary(string docNo, string docSource)
		{
			bool Returnvalue = false;
			bool lTrue = false;
			string SqlText = "";

			try
			{
				if(!SqlUtil.ChkDocExist(Profile.pBranch, "SELECT * FROM DMAPBOTH ", docSource,ref docNo))
				{
					MessageBox.Show("Doc No:" + docNo + " already created on Account Payable Module!", "Checking Doc", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					// lTrue is still false here, so this returns false.
					return Returnvalue = lTrue;
				}
				Returnvalue = true;
            }
			catch (Exception err)
			{
				StdMsgBox.GeneralErr(err.Source + "\n" + err.Message, "ChkPrimary");
				Returnvalue = false;
			}
			return Returnvalue;
		}
		#endregion

		#region Extra Function

		private void ExitButton_Click(object sender, System.EventArgs e)
		{
			this.Close ();
		}

		/// <summary>
		/// Doubles each single quote so a value can sit inside a quoted SQL literal, for example
		/// ab'c becomes ab''c; null becomes an empty string.
		/// </summary>
		private static string EscapeSql(string value)
		{
			if ( value == null ) return "";
			return value.Replace("'", "''");
		}
		#endregion

		#region Delete Function

		/// <summary>
		/// For each ticked group, removes the group's DMHeader rows not yet generated together with
		/// their DMItem lines, and keeps headers already generated. The group row is deleted when
		/// none of its headers was generated, and otherwise only marked Generated so it leaves the
		/// pending list. UpdateDeletedTable writes all deletions; an early return on a load failure
		/// writes nothing.
		/// </summary>
		private void DeleteButton_Click(object sender, System.EventArgs e)
		{
			DataRow [] GridData = this.TableDBDataset.Tables [TableName.DMAPSingleInv].Select("SELECT='true'");
			if ( GridData.Length == 0 )
			{
				MessageBox.Show("Please select at least 1 record!", "Selected", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			string SqlText;
			foreach (DataRow dr in this.TableDBDataset.Tables [TableName.DMAPSingleInv].Select("SELECT='true'"))
			{
					
				//Load Vendor Document Header
				SqlText = "Select * from " + TableName.DMHeader + " where branch = '" + EscapeSql(Profile.pBranch) +
					"' and SingleInvNo='" + EscapeSql(dr["SingleInvNo"].ToString().Trim()) + "'"  ;
					
				// Headers load under the name DMHeader_Deleted, apart from the DMHeader table
				// behind the pending grid; UpdateDeletedTable writes this table through the
				// DMHeader adapter.
				if ( !ceSqlMethod.sqlFinance.OpenTableAppend("DMHeader_Deleted", SqlText, ref TableDBDataset) )
				{
					MessageBox.Show("Fail to open DMHeader_Deleted table." , "Error");
					return;
				}

				bool hasgenerated;
				hasgenerated=false;

				// The filter matches SingleInvNo only; the query above already limits the rows to
				// this branch.
				foreach (DataRow dtHdr in TableDBDataset.Tables["DMHeader_Deleted"].Select("SingleInvNo='" + EscapeSql(dr["SingleInvNo"].ToString().Trim()) + "'"))
				{
					// A header already generated keeps its row and items and sets hasgenerated,
					// which later keeps the group row as well.
					if(ConvertUtil.ConvertObjToBool(dtHdr["Generated"]))
					{
						hasgenerated = true;
					}
					else
					{
						SqlText = "Select * from " + TableName.DMItem + " where branch = '" + EscapeSql(Profile.pBranch) +
							"' and doc_no='" + EscapeSql(dtHdr["doc_no"].ToString().Trim()) +
							"' and source='" + EscapeSql(dtHdr["source"].ToString().Trim()) +
							"' and batch_no ='" + EscapeSql(dtHdr["batch_no"].ToString().Trim()) +  "' " ;

						//Load Vendor Document Item
						if ( !ceSqlMethod.sqlFinance.OpenTableAppend(TableName.DMItem, SqlText, ref TableDBDataset) )
						{
							MessageBox.Show("Fail to open " + TableName.DMItem + " table." , "Error");
							return;
						}

						// Deletes the DMItem rows of this header only; the table may still hold the
						// lines of a document generated before.
						foreach (DataRow drItem in TableDBDataset.Tables[TableName.DMItem].Select("doc_no='" + EscapeSql(dtHdr["doc_no"].ToString().Trim()) +
							"' and source='" + EscapeSql(dtHdr["source"].ToString().Trim()) + "' and batch_no='" + EscapeSql(dtHdr["batch_no"].ToString().Trim()) + "'"))
						{
							// Items are marked deleted before their header, the same order in
							// which UpdateDeletedTable writes the two tables.
							drItem.Delete();
						}

						// Delete on a loaded row only marks it; the database delete happens when
						// UpdateDeletedTable runs.
						dtHdr.Delete();
					}
				}
		
				string selStrHdr;
				selStrHdr = "branch='" + Profile.pBranch + 
					"' and SingleInvNo='" + dr["SingleInvNo"].ToString().Trim() + "'" ;

				// Looks the group up again by branch and SingleInvNo; when several rows match,
				// only the first is deleted or flagged.
				DataRow [] drDMHeader = TableDBDataset.Tables [TableName.DMAPSingleInv].Select(selStrHdr);

				if(hasgenerated == false)
				{
					if ( drDMHeader.Length > 0 )
					{
						drDMHeader[0].Delete(); 
					}
				}
				else
				{
					if ( drDMHeader.Length > 0)
					{
						drDMHeader[0]["Generated"]=true;
					}
				}
			}

			// The success message appears only after the deletions have been committed.
			if ( !UpdateDeletedTable() ) return;
			
			MessageBox.Show("Successfully delete the records!", "Delete", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Writes the staged deletions in one transaction: DMItem lines, then the DMHeader_Deleted
		/// rows through the DMHeader adapter, then DMAPSingleInv, so item lines go before their
		/// headers. Any failure rolls back and returns false, and the finally block calls FreeTrans
		/// on the three adapters.
		/// </summary>
		private bool UpdateDeletedTable()
		{
			bool lTrue = false;
			try
			{
				ceSqlMethod.sqlFinance.BeginTrans();

				APAdapter.SetDMAPSingleInvAdapter();
				ComSqlUtil.SetTrans(ref APAdapter.adDMAPSingleInv , ceSqlMethod.sqlFinance.GetTransaction, true, true, true);

				APAdapter.SetDMItemAdapter();
				ComSqlUtil.SetTrans(ref APAdapter.adDMItem , ceSqlMethod.sqlFinance.GetTransaction, true, true, true);

				APAdapter.SetDMHeaderAdapter();
				ComSqlUtil.SetTrans(ref APAdapter.adDMHeader , ceSqlMethod.sqlFinance.GetTransaction, true, true, true);

				if ( !ceSqlMethod.sqlFinance.UpdateTable(TableName.DMItem, ref APAdapter.adDMItem, ref TableDBDataset) )
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError(TableName.DMItem, ceSqlMethod.sqlFinance.GetErrorMsg);
					return lTrue;
				}

				if ( !ceSqlMethod.sqlFinance.UpdateTable("DMHeader_Deleted", ref APAdapter.adDMHeader, ref TableDBDataset) )
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError(TableName.DMHeader, ceSqlMethod.sqlFinance.GetErrorMsg);
					return lTrue;
				}

				if ( !ceSqlMethod.sqlFinance.UpdateTable(TableName.DMAPSingleInv, ref APAdapter.adDMAPSingleInv, ref TableDBDataset) )
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError(TableName.DMAPSingleInv, ceSqlMethod.sqlFinance.GetErrorMsg);
					return lTrue;
				}
				
				ceSqlMethod.sqlFinance.CommitTrans();
				lTrue = true;
			}
			catch (Exception e)
			{
				ceSqlMethod.sqlFinance.RollbackTrans();
				StdMsgBox.GeneralErr(e.Source + "\n" + e.Message, "UpdateDeletedTable");
				lTrue = false;
			}
			finally
			{
				ComSqlUtil.FreeTrans(ref APAdapter.adDMAPSingleInv);
				ComSqlUtil.FreeTrans(ref APAdapter.adDMHeader);
				ComSqlUtil.FreeTrans(ref APAdapter.adDMItem);
			}

			return lTrue;
		}
		#endregion

		#region Generated
		/// <summary>
		/// Keeps both date editors enabled exactly while the filter is on.
		/// </summary>
		private void chkTrxDate_CheckedChanged(object sender, EventArgs e)
		{
			TxtFrmTrxDate.Enabled = chkTrxDate.Checked;
			TxtToTrxDate.Enabled = chkTrxDate.Checked;
		}
		private void FilterButton_Click(object sender, EventArgs e)
		{
			LoadGeneratedGridListing();
		}

		/// <summary>
		/// Loads generated groups, Generated '1', ordered by trx_date into DMSingleInvGenerated and
		/// their generated headers into DMHeaderGenerated, applying the same FilterString to both,
		/// then binds the second tab. The lookups reuse the vendor and expense code tables that
		/// LoadGridListing loaded.
		/// </summary>
		private bool LoadGeneratedGridListing()
		{
			bool lTrue = false;
			string SqlText = "";


			//Load DMAPSingleInv table
			SqlText = "Select * from " + TableName.DMAPSingleInv + 
				" WHERE branch ='" + EscapeSql(Profile.pBranch) + "' AND Generated ='1' " + FilterString() + " Order by Trx_Date " ;

			if ( !SystemDBAccess.GetTableRecords("DMSingleInvGenerated", SqlText, ref TableDBDataset) )
			{
				MessageBox.Show("Fail to open " + TableName.DMAPSingleInv + " table.", "Error");
				return lTrue;
			}
			
			//Load DMHeader table
			SqlText = "Select * from " + TableName.DMHeader + " WHERE BRANCH='" + EscapeSql(Profile.pBranch) +
				"' AND EXISTS (Select S.* FROM " + TableName.DMAPSingleInv + " S WHERE " + TableName.DMHeader + 
				".branch = S.branch AND " + TableName.DMHeader + ".source = S.source  AND " + 
				TableName.DMHeader + ".SingleInvNo = S.SingleInvNo AND " +
				" Generated = '1') and (" + TableName.DMHeader + ".Generated = '1') " + FilterString();

			// The trx_date condition from FilterString lands outside the EXISTS subquery, so it
			// filters the DMHeader rows here; a header outside the range is left out even when its
			// group is shown.
			if ( !SystemDBAccess.GetTableRecords("DMHeaderGenerated", SqlText, ref TableDBDataset) )
			{
				MessageBox.Show("Fail to open " + TableName.DMHeader + " table.", "Error");
				return lTrue;
			}

			//Load Detail Grid Layout
			gridColumn14.ColumnEdit = repositoryItemLookUpVend;
			repositoryItemLookUpVend.DataSource = TableDBDataset.Tables[MasterTBName.Vendor];
			repositoryItemLookUpVend.ValueMember = "code";
			repositoryItemLookUpVend.DisplayMember = "ReturnValue";

			gridColumn13.ColumnEdit = repositoryItemLookUpItem;
			repositoryItemLookUpItem.DataSource = TableDBDataset.Tables[FinTableName.ExpensesCode];
			repositoryItemLookUpItem.ValueMember = "code";
			repositoryItemLookUpItem.DisplayMember = "ReturnValue";

			// The relation is added before binding so the grid finds the InvItm detail level.
			SetGeneratedGridRelation();  
			gridGeneratedListing.DataSource = TableDBDataset.Tables["DMSingleInvGenerated"];
			lTrue = true;
			return lTrue;
		}

		/// <summary>
		/// Returns an empty string when chkTrxDate is off, otherwise an inclusive " AND trx_date
		/// &gt;= ... AND trx_date &lt;= ..." range. Dates are written as day, abbreviated month
		/// name and four-digit year in the current culture, and any time of day in the editors is
		/// dropped.
		/// </summary>
		private string FilterString()
		{
			string strReturn = "";

			if ( chkTrxDate.Checked ) 
			{
				strReturn = strReturn + " AND trx_date >= '" + Convert.ToDateTime(TxtFrmTrxDate.DateTime).ToString("dd/MMM/yyyy") +
					"' AND trx_date <= '" + Convert.ToDateTime(TxtToTrxDate.DateTime).ToString("dd/MMM/yyyy") + "' ";
			}
			return strReturn;
		}

		/// <summary>
		/// Same four-column relation without constraints as SetGridRelation, between
		/// DMSingleInvGenerated and DMHeaderGenerated, named InvItm to match the generated grid's
		/// detail level and added only once.
		/// </summary>
		private void SetGeneratedGridRelation()
		{
			if ( !TableDBDataset.Relations.Contains ("InvItm") )
			{
				DataColumn [] columns = new DataColumn[4];
				columns[0] = TableDBDataset.Tables["DMSingleInvGenerated"].Columns["SingleInvNo"];
				columns[1] = TableDBDataset.Tables["DMSingleInvGenerated"].Columns["branch"];
				columns[2] = TableDBDataset.Tables["DMSingleInvGenerated"].Columns["batch_no"];
				columns[3] = TableDBDataset.Tables["DMSingleInvGenerated"].Columns["source"];


				DataColumn [] columns2 = new DataColumn[4];
				columns2[0] = TableDBDataset.Tables["DMHeaderGenerated"].Columns["SingleInvNo"];
				columns2[1] = TableDBDataset.Tables["DMHeaderGenerated"].Columns["branch"];
				columns2[2] = TableDBDataset.Tables["DMHeaderGenerated"].Columns["batch_no"];
				columns2[3] = TableDBDataset.Tables["DMHeaderGenerated"].Columns["source"];

				TableDBDataset.Relations.Add("InvItm", columns, columns2, false);
			}
		}
		#endregion 		  
	}

}
