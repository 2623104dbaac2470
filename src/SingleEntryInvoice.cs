/*
 * Keys a batch of accounts-payable documents that share one vendor, expense code, document type,
 * transaction date and header remark, then writes them out together under one generated
 * single-invoice number. The runtime constructor opens the database connection and checks the
 * required tables. Load binds the lookup editors and, for entry mode NEW, reads the document
 * tables into TableDBDataset. Save copies the editors into the Fields_DMHeader, Fields_DMItem and
 * Fields_APItm holders, stages item, header and optional job rows in TableDBDataset, moves the
 * vendor's outstanding total, and locks the header editors so later documents join the same batch.
 * Update adds the single-invoice row, writes the staged tables in one transaction, optionally
 * posts to the general ledger, and resets the form for a new batch, while clicking a grid row
 * loads a document back for editing or removal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;

using DevExpress.XtraEditors.DXErrorProvider;

using RankAlpha.Library.DBComponents;

using ra.ce.common;
using ra.ce.common.ceSqlMethod;
using ra.ce.fin.finLib;
using ra.ce.fin.finMasterLib;
using ra.ce.fin.apLib;
using ra.ce.fin.CargoCareJob;
using SolvoRio.ERMS.FinanceTableCenter;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// A batch lives in this instance's TableDBDataset and Fields_ holders from its first Save to
	/// Update. EntryMode and the two DBMethods objects are static, so every open instance of the
	/// form shares them.
	/// </summary>
	public class SingleEntryInvoice : System.Windows.Forms.Form
	{
		#region Variable Definition
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.LookUpEdit txtDocType;
		private DevExpress.XtraEditors.GroupControl groupControl3;
		private DevExpress.XtraEditors.TextEdit txtExRate;
		private DevExpress.XtraEditors.LabelControl labelControl12;
		private DevExpress.XtraEditors.LookUpEdit txtCurrency;
		private DevExpress.XtraEditors.LabelControl labelControl11;
		private DevExpress.XtraEditors.TextEdit txtDocNo;
		private DevExpress.XtraEditors.LabelControl labelControl9;
		private DevExpress.XtraEditors.TextEdit txtAmount;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.SimpleButton SaveButton;
		private DevExpress.XtraEditors.TextEdit txtJobNo;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.DateEdit txtDocDate;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.LookUpEdit txtExpensesType;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.MemoEdit txtRemark;
		private DevExpress.XtraEditors.DateEdit txtTrxDate;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LookUpEdit txtVendor;
		private DevExpress.XtraEditors.GroupControl groupListing;
		private DevExpress.XtraGrid.GridControl gridListing;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Holds every table the form works on: the Vendor and ExpensesCode lookups, copies of
		/// Currency and XRate, the document tables read by LoadTables, and the SingleInvoiceNew
		/// query of GetSingleInvoiceNo. UpdateAllTb writes the staged document rows back from here.
		/// </summary>
		private DataSet TableDBDataset = new DataSet();

		/// <summary>
		/// Working values of the current document. SaveClassAllFieldsToInputFields fills them from
		/// the editors and MouseFetchRecord from a grid row, and the Save methods build their rows
		/// from them.
		/// </summary>
		private DMInfo.Fields_DMHeader Fields_DMHeader;
		private DMInfo.Fields_DMItem Fields_DMItem;
		private DMInfo.Fields_APItm Fields_APItm;

		/// <summary>
		/// Static, so one connection object serves every instance of the form; the runtime
		/// constructor opens it and the loaders read through it.
		/// </summary>
		private static RankAlpha.Library.DBComponents.DBMethods SystemDBAccess = new RankAlpha.Library.DBComponents.DBMethods ();
		private static RankAlpha.Library.DBComponents.DBMethods RefDBConnection = new RankAlpha.Library.DBComponents.DBMethods();

		private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxValidationProvider1;
		private DevExpress.XtraEditors.SimpleButton UpdateButton;

		/// <summary>
		/// Static mode compared with "NEW" in Load, SaveButton_Click and SaveRec.
		/// NewItemButton_Click sets it back to "NEW", and each new instance overwrites it for any
		/// instance still open.
		/// </summary>
		private static string EntryMode = "";

		private SqlDataAdapter DBAdapter = new SqlDataAdapter();
		/// <summary>
		/// Receives a copy of the shared Vendor table, renamed Vendor_Clone and placed in ds, which
		/// UpdateAllTb writes through MasterAdapter.adVendor.
		/// </summary>
		private DataTable dt = new DataTable();
		
		/// <summary>
		/// Holds only Vendor_Clone, which is added once, so later saves in the same form keep the
		/// first copy.
		/// </summary>
		private DataSet ds = new DataSet();

		private bool checkDO = false;
		private bool apIrnAuto = false;
		private bool apUseIrn = false;
		/// <summary>
		/// While false, SaveClassAllFieldsToInputFields draws a new single-invoice number. A
		/// successful Save sets it true and locks the header, and a successful Update sets it back
		/// to false.
		/// </summary>
		private bool bUpdateHeader = false;

		private DevExpress.XtraGrid.Columns.GridColumn gridDocNo;
		private DevExpress.XtraGrid.Columns.GridColumn gridSource;
		private DevExpress.XtraGrid.Columns.GridColumn gridPurchaseCode;
		private DevExpress.XtraGrid.Columns.GridColumn gridItemDesc;
		private DevExpress.XtraGrid.Columns.GridColumn gridExRate;
		private DevExpress.XtraGrid.Columns.GridColumn gridTotalAmt;
		private DevExpress.XtraEditors.SimpleButton NewItemButton;
        private DevExpress.XtraEditors.SimpleButton RemoveButton;
		private DevExpress.XtraGrid.Columns.GridColumn gridbatch_no;
		private DevExpress.XtraGrid.Columns.GridColumn gridCurrency;
		private DevExpress.XtraEditors.SimpleButton ExitButton;
        private System.Windows.Forms.Button LookupJobButton;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.MemoEdit txtRemarkDoc;

		#endregion Variable Definition

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer-built layout: header editors sit in the Entries group, per-document editors and
		/// the New, Save and Remove buttons in Document Info, and the grid is bound at run time to
		/// DMItem. It also wires the Click, Leave, EditValueChanged, MouseDown and Load handlers
		/// below. The Batch No column is in the view but not visible, and MouseFetchRecord reads
		/// its batch_no field.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleEntryInvoice));
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.txtDocType = new DevExpress.XtraEditors.LookUpEdit();
			this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
			this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
			this.txtRemarkDoc = new DevExpress.XtraEditors.MemoEdit();
			this.LookupJobButton = new System.Windows.Forms.Button();
			this.RemoveButton = new DevExpress.XtraEditors.SimpleButton();
			this.NewItemButton = new DevExpress.XtraEditors.SimpleButton();
			this.txtDocNo = new DevExpress.XtraEditors.TextEdit();
			this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
			this.txtAmount = new DevExpress.XtraEditors.TextEdit();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.SaveButton = new DevExpress.XtraEditors.SimpleButton();
			this.txtJobNo = new DevExpress.XtraEditors.TextEdit();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.txtDocDate = new DevExpress.XtraEditors.DateEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.txtExRate = new DevExpress.XtraEditors.TextEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
			this.txtExpensesType = new DevExpress.XtraEditors.LookUpEdit();
			this.txtCurrency = new DevExpress.XtraEditors.LookUpEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
			this.txtRemark = new DevExpress.XtraEditors.MemoEdit();
			this.txtTrxDate = new DevExpress.XtraEditors.DateEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.txtVendor = new DevExpress.XtraEditors.LookUpEdit();
			this.groupListing = new DevExpress.XtraEditors.GroupControl();
			this.gridListing = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridDocNo = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridSource = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridPurchaseCode = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridItemDesc = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridExRate = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridTotalAmt = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridbatch_no = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridCurrency = new DevExpress.XtraGrid.Columns.GridColumn();
			this.dxValidationProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
			this.UpdateButton = new DevExpress.XtraEditors.SimpleButton();
			this.ExitButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtDocType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
			this.groupControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtRemarkDoc.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDocNo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAmount.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtJobNo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDocDate.Properties.VistaTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDocDate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtExRate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtExpensesType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCurrency.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtRemark.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTrxDate.Properties.VistaTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTrxDate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtVendor.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupListing)).BeginInit();
			this.groupListing.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridListing)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// groupControl1
			// 
			this.groupControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupControl1.Controls.Add(this.labelControl6);
			this.groupControl1.Controls.Add(this.txtDocType);
			this.groupControl1.Controls.Add(this.groupControl3);
			this.groupControl1.Controls.Add(this.txtExRate);
			this.groupControl1.Controls.Add(this.labelControl5);
			this.groupControl1.Controls.Add(this.labelControl12);
			this.groupControl1.Controls.Add(this.txtExpensesType);
			this.groupControl1.Controls.Add(this.txtCurrency);
			this.groupControl1.Controls.Add(this.labelControl4);
			this.groupControl1.Controls.Add(this.labelControl11);
			this.groupControl1.Controls.Add(this.txtRemark);
			this.groupControl1.Controls.Add(this.txtTrxDate);
			this.groupControl1.Controls.Add(this.labelControl3);
			this.groupControl1.Controls.Add(this.labelControl1);
			this.groupControl1.Controls.Add(this.txtVendor);
			this.groupControl1.Location = new System.Drawing.Point(12, 12);
			this.groupControl1.Name = "groupControl1";
			this.groupControl1.Size = new System.Drawing.Size(784, 239);
			this.groupControl1.TabIndex = 1;
			this.groupControl1.Text = "Entries";
			// 
			// labelControl6
			// 
			this.labelControl6.Location = new System.Drawing.Point(32, 86);
			this.labelControl6.Name = "labelControl6";
			this.labelControl6.Size = new System.Drawing.Size(59, 13);
			this.labelControl6.TabIndex = 12;
			this.labelControl6.Text = "Doc. Type : ";
			// 
			// txtDocType
			// 
			this.txtDocType.EnterMoveNextControl = true;
			this.txtDocType.Location = new System.Drawing.Point(97, 79);
			this.txtDocType.Name = "txtDocType";
			this.txtDocType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.txtDocType.Properties.NullText = "";
			this.txtDocType.Size = new System.Drawing.Size(140, 20);
			this.txtDocType.TabIndex = 11;
			// 
			// groupControl3
			// 
			this.groupControl3.Controls.Add(this.labelControl10);
			this.groupControl3.Controls.Add(this.txtRemarkDoc);
			this.groupControl3.Controls.Add(this.LookupJobButton);
			this.groupControl3.Controls.Add(this.RemoveButton);
			this.groupControl3.Controls.Add(this.NewItemButton);
			this.groupControl3.Controls.Add(this.txtDocNo);
			this.groupControl3.Controls.Add(this.labelControl9);
			this.groupControl3.Controls.Add(this.txtAmount);
			this.groupControl3.Controls.Add(this.labelControl8);
			this.groupControl3.Controls.Add(this.SaveButton);
			this.groupControl3.Controls.Add(this.txtJobNo);
			this.groupControl3.Controls.Add(this.labelControl7);
			this.groupControl3.Controls.Add(this.txtDocDate);
			this.groupControl3.Controls.Add(this.labelControl2);
			this.groupControl3.Location = new System.Drawing.Point(411, 23);
			this.groupControl3.Name = "groupControl3";
			this.groupControl3.Size = new System.Drawing.Size(364, 199);
			this.groupControl3.TabIndex = 14;
			this.groupControl3.Text = "Document Info";
			// 
			// labelControl10
			// 
			this.labelControl10.Location = new System.Drawing.Point(27, 143);
			this.labelControl10.Name = "labelControl10";
			this.labelControl10.Size = new System.Drawing.Size(46, 13);
			this.labelControl10.TabIndex = 160;
			this.labelControl10.Text = "Remark : ";
			// 
			// txtRemarkDoc
			// 
			this.txtRemarkDoc.EnterMoveNextControl = true;
			this.txtRemarkDoc.Location = new System.Drawing.Point(79, 141);
			this.txtRemarkDoc.Name = "txtRemarkDoc";
			this.txtRemarkDoc.Size = new System.Drawing.Size(243, 43);
			this.txtRemarkDoc.TabIndex = 161;
			// 
			// LookupJobButton
			// 
			this.LookupJobButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.LookupJobButton.Location = new System.Drawing.Point(185, 109);
			this.LookupJobButton.Name = "LookupJobButton";
			this.LookupJobButton.Size = new System.Drawing.Size(20, 20);
			this.LookupJobButton.TabIndex = 159;
			this.LookupJobButton.Click += new System.EventHandler(this.LookupJobButton_Click);
			// 
			// RemoveButton
			// 
			this.RemoveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.RemoveButton.Enabled = false;
			this.RemoveButton.Location = new System.Drawing.Point(297, 91);
			this.RemoveButton.Name = "RemoveButton";
			this.RemoveButton.Size = new System.Drawing.Size(62, 27);
			this.RemoveButton.TabIndex = 29;
			this.RemoveButton.Text = "Remove";
			this.RemoveButton.Click += new System.EventHandler(this.RemoveButton_Click);
			// 
			// NewItemButton
			// 
			this.NewItemButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.NewItemButton.Location = new System.Drawing.Point(297, 25);
			this.NewItemButton.Name = "NewItemButton";
			this.NewItemButton.Size = new System.Drawing.Size(62, 27);
			this.NewItemButton.TabIndex = 28;
			this.NewItemButton.Text = "New";
			this.NewItemButton.Click += new System.EventHandler(this.NewItemButton_Click);
			// 
			// txtDocNo
			// 
			this.txtDocNo.EnterMoveNextControl = true;
			this.txtDocNo.Location = new System.Drawing.Point(79, 30);
			this.txtDocNo.Name = "txtDocNo";
			this.txtDocNo.Properties.MaxLength = 20;
			this.txtDocNo.Size = new System.Drawing.Size(100, 20);
			this.txtDocNo.TabIndex = 15;
			// 
			// labelControl9
			// 
			this.labelControl9.Location = new System.Drawing.Point(26, 32);
			this.labelControl9.Name = "labelControl9";
			this.labelControl9.Size = new System.Drawing.Size(44, 13);
			this.labelControl9.TabIndex = 9;
			this.labelControl9.Text = "Doc No : ";
			// 
			// txtAmount
			// 
			this.txtAmount.EnterMoveNextControl = true;
			this.txtAmount.Location = new System.Drawing.Point(79, 83);
			this.txtAmount.Name = "txtAmount";
			this.txtAmount.Properties.Mask.EditMask = "n2";
			this.txtAmount.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
			this.txtAmount.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.txtAmount.Size = new System.Drawing.Size(100, 20);
			this.txtAmount.TabIndex = 19;
			// 
			// labelControl8
			// 
			this.labelControl8.Location = new System.Drawing.Point(26, 86);
			this.labelControl8.Name = "labelControl8";
			this.labelControl8.Size = new System.Drawing.Size(47, 13);
			this.labelControl8.TabIndex = 7;
			this.labelControl8.Text = "Amount : ";
			// 
			// SaveButton
			// 
			this.SaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.SaveButton.Location = new System.Drawing.Point(297, 58);
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.Size = new System.Drawing.Size(62, 27);
			this.SaveButton.TabIndex = 24;
			this.SaveButton.Text = "Save";
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			// 
			// txtJobNo
			// 
			this.txtJobNo.EnterMoveNextControl = true;
			this.txtJobNo.Location = new System.Drawing.Point(79, 109);
			this.txtJobNo.Name = "txtJobNo";
			this.txtJobNo.Size = new System.Drawing.Size(100, 20);
			this.txtJobNo.TabIndex = 20;
			// 
			// labelControl7
			// 
			this.labelControl7.Location = new System.Drawing.Point(30, 112);
			this.labelControl7.Name = "labelControl7";
			this.labelControl7.Size = new System.Drawing.Size(43, 13);
			this.labelControl7.TabIndex = 4;
			this.labelControl7.Text = "Job No : ";
			// 
			// txtDocDate
			// 
			this.txtDocDate.EditValue = null;
			this.txtDocDate.EnterMoveNextControl = true;
			this.txtDocDate.Location = new System.Drawing.Point(79, 56);
			this.txtDocDate.Name = "txtDocDate";
			this.txtDocDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.txtDocDate.Properties.DisplayFormat.FormatString = "dd/MM/yyyy";
			this.txtDocDate.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.txtDocDate.Properties.Mask.EditMask = "dd/MM/yyyy";
			this.txtDocDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.txtDocDate.Size = new System.Drawing.Size(84, 20);
			this.txtDocDate.TabIndex = 16;
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(16, 58);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(58, 13);
			this.labelControl2.TabIndex = 2;
			this.labelControl2.Text = "Doc. Date : ";
			// 
			// txtExRate
			// 
			this.txtExRate.EnterMoveNextControl = true;
			this.txtExRate.Location = new System.Drawing.Point(243, 158);
			this.txtExRate.Name = "txtExRate";
			this.txtExRate.Properties.Mask.EditMask = "n3";
			this.txtExRate.Size = new System.Drawing.Size(62, 20);
			this.txtExRate.TabIndex = 18;
			// 
			// labelControl5
			// 
			this.labelControl5.Location = new System.Drawing.Point(8, 60);
			this.labelControl5.Name = "labelControl5";
			this.labelControl5.Size = new System.Drawing.Size(83, 13);
			this.labelControl5.TabIndex = 9;
			this.labelControl5.Text = "Expenses Type : ";
			// 
			// labelControl12
			// 
			this.labelControl12.Location = new System.Drawing.Point(188, 161);
			this.labelControl12.Name = "labelControl12";
			this.labelControl12.Size = new System.Drawing.Size(49, 13);
			this.labelControl12.TabIndex = 27;
			this.labelControl12.Text = "Ex. Rate :";
			// 
			// txtExpensesType
			// 
			this.txtExpensesType.EnterMoveNextControl = true;
			this.txtExpensesType.Location = new System.Drawing.Point(97, 53);
			this.txtExpensesType.Name = "txtExpensesType";
			this.txtExpensesType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.txtExpensesType.Properties.NullText = "";
			this.txtExpensesType.Size = new System.Drawing.Size(303, 20);
			this.txtExpensesType.TabIndex = 8;
			this.txtExpensesType.Leave += new System.EventHandler(this.txtExpensesType_Leave);
			// 
			// txtCurrency
			// 
			this.txtCurrency.EnterMoveNextControl = true;
			this.txtCurrency.Location = new System.Drawing.Point(97, 158);
			this.txtCurrency.Name = "txtCurrency";
			this.txtCurrency.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.txtCurrency.Properties.NullText = "";
			this.txtCurrency.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
			this.txtCurrency.Properties.ValidateOnEnterKey = true;
			this.txtCurrency.Size = new System.Drawing.Size(80, 20);
			this.txtCurrency.TabIndex = 17;
			this.txtCurrency.EditValueChanged += new System.EventHandler(this.txtCurrency_EditValueChanged);
			// 
			// labelControl4
			// 
			this.labelControl4.Location = new System.Drawing.Point(45, 111);
			this.labelControl4.Name = "labelControl4";
			this.labelControl4.Size = new System.Drawing.Size(46, 13);
			this.labelControl4.TabIndex = 7;
			this.labelControl4.Text = "Remark : ";
			// 
			// labelControl11
			// 
			this.labelControl11.Location = new System.Drawing.Point(40, 161);
			this.labelControl11.Name = "labelControl11";
			this.labelControl11.Size = new System.Drawing.Size(51, 13);
			this.labelControl11.TabIndex = 26;
			this.labelControl11.Text = "Currency :";
			// 
			// txtRemark
			// 
			this.txtRemark.EnterMoveNextControl = true;
			this.txtRemark.Location = new System.Drawing.Point(97, 109);
			this.txtRemark.Name = "txtRemark";
			this.txtRemark.Size = new System.Drawing.Size(303, 43);
			this.txtRemark.TabIndex = 13;
			// 
			// txtTrxDate
			// 
			this.txtTrxDate.EditValue = null;
			this.txtTrxDate.EnterMoveNextControl = true;
			this.txtTrxDate.Location = new System.Drawing.Point(317, 79);
			this.txtTrxDate.Name = "txtTrxDate";
			this.txtTrxDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.txtTrxDate.Properties.DisplayFormat.FormatString = "dd/MM/yyyy";
			this.txtTrxDate.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.txtTrxDate.Properties.Mask.EditMask = "dd/MM/yyyy";
			this.txtTrxDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.txtTrxDate.Size = new System.Drawing.Size(83, 20);
			this.txtTrxDate.TabIndex = 12;
			// 
			// labelControl3
			// 
			this.labelControl3.Location = new System.Drawing.Point(255, 86);
			this.labelControl3.Name = "labelControl3";
			this.labelControl3.Size = new System.Drawing.Size(56, 13);
			this.labelControl3.TabIndex = 4;
			this.labelControl3.Text = "Trx. Date : ";
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(49, 30);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(44, 13);
			this.labelControl1.TabIndex = 1;
			this.labelControl1.Text = "Vendor : ";
			// 
			// txtVendor
			// 
			this.txtVendor.EnterMoveNextControl = true;
			this.txtVendor.Location = new System.Drawing.Point(97, 23);
			this.txtVendor.Name = "txtVendor";
			this.txtVendor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.txtVendor.Properties.NullText = "";
			this.txtVendor.Size = new System.Drawing.Size(303, 20);
			this.txtVendor.TabIndex = 0;
			this.txtVendor.Leave += new System.EventHandler(this.txtVendor_Leave);
			// 
			// groupListing
			// 
			this.groupListing.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupListing.Controls.Add(this.gridListing);
			this.groupListing.Location = new System.Drawing.Point(12, 257);
			this.groupListing.Name = "groupListing";
			this.groupListing.Size = new System.Drawing.Size(863, 314);
			this.groupListing.TabIndex = 2;
			this.groupListing.Text = "Listing";
			// 
			// gridListing
			// 
			this.gridListing.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridListing.Location = new System.Drawing.Point(2, 22);
			this.gridListing.MainView = this.gridView1;
			this.gridListing.Name = "gridListing";
			this.gridListing.Size = new System.Drawing.Size(859, 290);
			this.gridListing.TabIndex = 0;
			this.gridListing.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
				this.gridView1});
			this.gridListing.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridListing_MouseDown);
			// 
			// gridView1
			// 
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.gridDocNo,
				this.gridSource,
				this.gridPurchaseCode,
				this.gridItemDesc,
				this.gridExRate,
				this.gridTotalAmt,
				this.gridbatch_no,
				this.gridCurrency});
			this.gridView1.GridControl = this.gridListing;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsView.ShowAutoFilterRow = true;
			// 
			// gridDocNo
			// 
			this.gridDocNo.Caption = "Doc No";
			this.gridDocNo.FieldName = "doc_no";
			this.gridDocNo.Name = "gridDocNo";
			this.gridDocNo.OptionsColumn.AllowEdit = false;
			this.gridDocNo.Visible = true;
			this.gridDocNo.VisibleIndex = 1;
			this.gridDocNo.Width = 97;
			// 
			// gridSource
			// 
			this.gridSource.Caption = "Source";
			this.gridSource.FieldName = "source";
			this.gridSource.Name = "gridSource";
			this.gridSource.OptionsColumn.AllowEdit = false;
			this.gridSource.Visible = true;
			this.gridSource.VisibleIndex = 0;
			this.gridSource.Width = 56;
			// 
			// gridPurchaseCode
			// 
			this.gridPurchaseCode.Caption = "Purchase Code";
			this.gridPurchaseCode.FieldName = "PurchaseCode";
			this.gridPurchaseCode.Name = "gridPurchaseCode";
			this.gridPurchaseCode.OptionsColumn.AllowEdit = false;
			this.gridPurchaseCode.Visible = true;
			this.gridPurchaseCode.VisibleIndex = 2;
			this.gridPurchaseCode.Width = 111;
			// 
			// gridItemDesc
			// 
			this.gridItemDesc.Caption = "Description";
			this.gridItemDesc.FieldName = "ItemDesc";
			this.gridItemDesc.Name = "gridItemDesc";
			this.gridItemDesc.OptionsColumn.AllowEdit = false;
			this.gridItemDesc.Visible = true;
			this.gridItemDesc.VisibleIndex = 3;
			this.gridItemDesc.Width = 325;
			// 
			// gridExRate
			// 
			this.gridExRate.Caption = "Ex. Rate";
			this.gridExRate.FieldName = "rate";
			this.gridExRate.Name = "gridExRate";
			this.gridExRate.OptionsColumn.AllowEdit = false;
			this.gridExRate.Visible = true;
			this.gridExRate.VisibleIndex = 5;
			this.gridExRate.Width = 71;
			// 
			// gridTotalAmt
			// 
			this.gridTotalAmt.Caption = "Total Amount";
			this.gridTotalAmt.DisplayFormat.FormatString = "c";
			this.gridTotalAmt.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridTotalAmt.FieldName = "Totalamount";
			this.gridTotalAmt.Name = "gridTotalAmt";
			this.gridTotalAmt.OptionsColumn.AllowEdit = false;
			this.gridTotalAmt.Visible = true;
			this.gridTotalAmt.VisibleIndex = 6;
			this.gridTotalAmt.Width = 161;
			// 
			// gridbatch_no
			// 
			this.gridbatch_no.Caption = "Batch No";
			this.gridbatch_no.FieldName = "batch_no";
			this.gridbatch_no.Name = "gridbatch_no";
			this.gridbatch_no.OptionsColumn.AllowEdit = false;
			// 
			// gridCurrency
			// 
			this.gridCurrency.Caption = "Curr";
			this.gridCurrency.FieldName = "currency";
			this.gridCurrency.Name = "gridCurrency";
			this.gridCurrency.OptionsColumn.AllowEdit = false;
			this.gridCurrency.Visible = true;
			this.gridCurrency.VisibleIndex = 4;
			// 
			// UpdateButton
			// 
			this.UpdateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.UpdateButton.Image = ((System.Drawing.Image)(resources.GetObject("UpdateButton.Image")));
			this.UpdateButton.Location = new System.Drawing.Point(802, 12);
			this.UpdateButton.Name = "UpdateButton";
			this.UpdateButton.Size = new System.Drawing.Size(73, 43);
			this.UpdateButton.TabIndex = 25;
			this.UpdateButton.Text = "Update";
			this.UpdateButton.Click += new System.EventHandler(this.UpdateButton_Click);
			// 
			// ExitButton
			// 
			this.ExitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ExitButton.Image = ((System.Drawing.Image)(resources.GetObject("ExitButton.Image")));
			this.ExitButton.Location = new System.Drawing.Point(802, 60);
			this.ExitButton.Name = "ExitButton";
			this.ExitButton.Size = new System.Drawing.Size(73, 43);
			this.ExitButton.TabIndex = 26;
			this.ExitButton.Text = "Exit";
			this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
			// 
			// SingleEntryInvoice
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(878, 596);
			this.Controls.Add(this.ExitButton);
			this.Controls.Add(this.UpdateButton);
			this.Controls.Add(this.groupListing);
			this.Controls.Add(this.groupControl1);
			this.Name = "SingleEntryInvoice";
			this.Text = "AP - Single Entry Invoice";
			this.Load += new System.EventHandler(this.SingleEntryInvoice_Load);
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			this.groupControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtDocType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
			this.groupControl3.ResumeLayout(false);
			this.groupControl3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtRemarkDoc.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDocNo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAmount.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtJobNo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDocDate.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDocDate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtExRate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtExpensesType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCurrency.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtRemark.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTrxDate.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTrxDate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtVendor.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupListing)).EndInit();
			this.groupListing.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridListing)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Builds the controls only; it skips the connection opening and table check that the other
		/// constructor performs.
		/// </summary>
		public SingleEntryInvoice()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// lTrue tells the caller whether the form is usable. It is false when the TableDB
		/// connection fails or CheckDBTable rejects the ExpensesCode, Vendor or Source tables. In
		/// both cases InitializeComponent is not run, so the caller should not show the form.
		/// </summary>
		public SingleEntryInvoice(string FormEntryMode, ref bool lTrue)
		{
			lTrue = true;
			EntryMode = FormEntryMode.ToUpper();

			if (!SystemDBAccess.OpenDBConnection("TableDB"))
			{
				MessageBox.Show("Fail to connect SystemDB to database","Open Connection");
				lTrue = false;
			}
			else
			{
				string[] sTableChkLst = {TableCenter.TableName.ExpensesCode, TableCenter.TableName.Vendor
												,TableCenter.TableName.Source 
										};
				
				if (!SystemDBAccess.CheckDBTable(sTableChkLst))
				{
					lTrue = false;
                }
				else
				{
					InitializeComponent();
					// Replaces the upper-cased value with the caller's text as given, so Load's
					// exact comparison with "NEW" matches only when the caller passes it in upper
					// case.
					EntryMode = FormEntryMode;
				}
			}
		}

		#region "Windows Function"
		private void SingleEntryInvoice_Load(object sender, System.EventArgs e)
		{
            // Styles the job lookup button from the shared image list at index 0.
            ra.ce.common.StandardUI.SetBtnPro(ref LookupJobButton, ref ra.ce.common.frmImage.ImgLst16, 0);

			// Lookups are bound in every mode, but the document tables are read only for NEW.
			LoadLookupTables();

			if (EntryMode == "NEW")
			{
				InitInputHeaderVariable();
				InitInputItemVariable();
				OnOffFunctionButton(true);
				// LoadTables has already shown its own message on failure, so returning only ends
				// the handler.
				if (!LoadTables())
				{
					return;
				}
			}
		}

		/// <summary>
		/// Binds the four lookup editors. Each query adds a ReturnValue column of the form code -
		/// description, used as the editor's text, and CodeValue later splits that text on '-' to
		/// get the code back; "INV - Invoice" gives "INV". Each step runs only when the one before
		/// it loaded, so a failure leaves the later editors unbound.
		/// </summary>
		private void LoadLookupTables()
		{

			//load lookup
			if (MasterAdapter.ds.Tables.Contains("Source"))
			{
				// MasterAdapter.ds is shared, so a Source table from an earlier load is dropped
				// before this one is read.
				MasterAdapter.ds.Tables.Remove("Source");
			}

			string sSQL = "";
			
			// Only sources the AP module may use (ModuleAccess type 'S', module 'AP') in the
			// current branch, and only with doc_ctrl '0'.
			sSQL = "Select S.*, S.code +' - '+ S.descr as " + TableCenterFields.ReturnValue 
				+ " from Source S "
				+ " INNER JOIN ModuleAccess M ON S.branch=M.branch and S.code=M.code and M.Type = 'S' "
				+ " and Module_id ='AP'"
				+ " WHERE S.branch='" + Profile.pBranch + "'"
				+" AND S.doc_ctrl = '0' "; //for period, doc_Ctrl = 1 mean not use in this period

			if (!SystemDBAccess.GetTableRecords("Source",sSQL,ref MasterAdapter.ds))
			{
				MessageBox.Show("Fail to open Source table!", "Fail Open Table",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			else
			{
				txtDocType.Properties.DataSource = MasterAdapter.ds.Tables["Source"];
				// The value is the source code, but SaveClassAllFieldsToInputFields reads the code
				// from the text through CodeValue.
				txtDocType.Properties.ValueMember ="code";
				txtDocType.Properties.DisplayMember = TableCenterFields.ReturnValue; 
				DevExpress.XtraEditors.Controls.LookUpColumnInfoCollection coll = txtDocType.Properties.Columns;
				coll.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("code", "Code", 10));
				coll.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("descr", "Description", 35));
				txtDocType.Properties.PopupWidth = 400;
				// F1 closes the open popup.
				this.txtDocType.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.F1);

				sSQL = "Select *, code +' - '+ name as " + TableCenterFields.ReturnValue + " from Vendor  WHERE branch='" + Profile.pBranch + "'";

				if (!SystemDBAccess.GetTableRecords("Vendor",sSQL,ref TableDBDataset))
				{
				MessageBox.Show("Fail to open Vendor table!", "Fail Open Table",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
				else
				{
					this.txtVendor.Properties.DataSource = TableDBDataset.Tables["Vendor"];
					this.txtVendor.Properties.ValueMember = "code";
					this.txtVendor.Properties.DisplayMember = TableCenterFields.ReturnValue; 
					DevExpress.XtraEditors.Controls.LookUpColumnInfoCollection coll_Ven = this.txtVendor.Properties.Columns;
					coll_Ven.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("code", "Code", 10));
					coll_Ven.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("name", "Name", 35));
					this.txtVendor.Properties.PopupWidth = 400;
					this.txtVendor.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.F1);

				// The text shows code - description - gl_code while the value member is GL_Code.
				// EditValue yields the GL account and the text yields the expense code and
				// description: "FRT - Freight - 5000" gives value "5000", PurchaseCode "FRT" and
				// ItemDesc "Freight".
				sSQL = "Select *, code +' - '+ description +' - '+ gl_code  as " + TableCenterFields.ReturnValue +" from ExpensesCode  WHERE branch='" + Profile.pBranch + "'";

				if (!SystemDBAccess.GetTableRecords("ExpensesCode",sSQL,ref TableDBDataset))
				{
				MessageBox.Show("Fail to open ExpensesCode table!", "Fail Open Table",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
				else
				{
					this.txtExpensesType.Properties.DataSource = TableDBDataset.Tables["ExpensesCode"];
					this.txtExpensesType.Properties.ValueMember = "GL_Code";
					this.txtExpensesType.Properties.DisplayMember = TableCenterFields.ReturnValue; 
					DevExpress.XtraEditors.Controls.LookUpColumnInfoCollection coll_Exp = this.txtExpensesType.Properties.Columns;
					coll_Exp.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Expenses Code", 10));
					coll_Exp.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", "Description", 25));
					coll_Exp.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("GL_Code", "GL Code", 10));
					this.txtExpensesType.Properties.PopupWidth = 400;
					this.txtExpensesType.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.F1);

					// MasterOpenTb loads XRate and Currency into the shared MasterAdapter.ds, and
					// they are copied below.
					if (!MasterOpenTb.XRate())
					{
						MessageBox.Show("Fail to open " + MasterAdapter.ds.Tables[MasterTBName.Source] + " table!", "Fail Open Table",MessageBoxButtons.OK,MessageBoxIcon.Error);
					}
					else
					{
						if (!MasterOpenTb.Currency())
						{
							MessageBox.Show("Fail to open " + MasterAdapter.ds.Tables[MasterTBName.Currency] + " table!", "Fail Open Table",MessageBoxButtons.OK,MessageBoxIcon.Error);
						}
						else
						{

							//must copy table, other wise 'Exit' and go 'New' again will not have records
							DataTable dtCurrency = new DataTable(MasterTBName.Currency);
							// The DataTable created above is discarded. Copy keeps the source
							// table's name, so the copy is found in TableDBDataset under
							// MasterTBName.Currency, and the XRate copy likewise.
							dtCurrency = MasterAdapter.ds.Tables[MasterTBName.Currency].Copy();
							TableDBDataset.Tables.Add(dtCurrency);

							DataTable dtXRate = new DataTable(MasterTBName.XRate);
							dtXRate = MasterAdapter.ds.Tables[MasterTBName.XRate].Copy();
							TableDBDataset.Tables.Add(dtXRate);

							// txtCurrency_EditValueChanged reads the XRate copy from
							// TableDBDataset to fill in the exchange rate.
							txtCurrency.Properties.DataSource = TableDBDataset.Tables[MasterTBName.Currency];
							txtCurrency.Properties.ValueMember = "CODE";
							txtCurrency.Properties.DisplayMember = "CODE";
							DevExpress.XtraEditors.Controls.LookUpColumnInfoCollection coll_Cur = txtCurrency.Properties.Columns;
							coll_Cur.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("CODE", "Code", 10));
							coll_Cur.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DESCRIPTION", "Description", 35));
							txtCurrency.Properties.PopupWidth = 400;
							this.txtCurrency.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.F1);
						}
					}
				}
				}
			}
		}

		/// <summary>
		/// check whether Doc Type - Doc No exist or not
		/// </summary>
		private bool CheckDataExits()
		{
			bool bExits = false;

			string sSQL = "";
			// Counts DMAPBoth rows with this branch, source and doc_no, with the text values
			// quoted through SqlText, and returns whatever FetchRecord makes of the query.
			sSQL = "SELECT COUNT(doc_no) from " + TableName.DMAPBoth + " WHERE doc_no='" + SqlText(Fields_DMHeader.doc_no) 
					+ "' AND branch='" + Profile.pBranch
					+ "'  AND source ='" + SqlText(Fields_DMHeader.source) + "' ";

			return bExits = SystemDBAccess.FetchRecord(sSQL);

		}

		/// <summary>
		/// Reads one document's rows, chosen by Fields_DMHeader source and doc_no within the
		/// branch, into TableDBDataset: DMAPBoth, DMAPJob, DMHeader and DMItem, then the AP header
		/// and item tables, then an empty DMAPSingleInv. The matching APAdapter setup runs before
		/// each read, and the vendor master is refreshed after the first one. Any failure shows a
		/// message and returns false, leaving the tables read so far in place.
		/// </summary>
		private bool LoadTables()
		{
			string sSQL = "";

			bool hData = false;

			sSQL = "Select * From " + TableName.DMAPBoth 
					+" where branch='" + Profile.pBranch + "'"
					+" and source = '" + SqlText(Fields_DMHeader.source) + "'"		//from grid
					+" and doc_no = '" + SqlText(Fields_DMHeader.doc_no) + "'";		//select from grid

			APAdapter.SetDMAPBothAdapter();
			if (!SystemDBAccess.GetTableRecords(TableName.DMAPBoth, sSQL, ref TableDBDataset))
			{
				MessageBox.Show("Fail to open " + TableName.DMAPBoth + " table.", "Error");
				return false;
			}
			else 
			{
				if (!MasterOpenTb.Vendor(Profile.pBranch))
				{
					StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, "MasterOpenTb.Vendor");
					return false;
				}

				sSQL = "Select * From " + TableName.DMAPJob 
					+" where branch='" + Profile.pBranch + "'"
					+" and source = '" + SqlText(Fields_DMHeader.source) + "'"		//from grid
					+" and doc_no = '" + SqlText(Fields_DMHeader.doc_no) + "'";		//select from grid

				APAdapter.SetDMAPJobAdapter();
				if (!SystemDBAccess.GetTableRecords(TableName.DMAPJob, sSQL, ref TableDBDataset))
				{
					MessageBox.Show("Fail to open " + TableName.DMItem + " table.", "Error");
					return false;
				}
				else 
				{
					sSQL = "Select * From " + TableName.DMHeader 
						+" where branch='" + Profile.pBranch + "'"
						+" and source = '" + SqlText(Fields_DMHeader.source) + "'"		//from grid
						+" and doc_no = '" + SqlText(Fields_DMHeader.doc_no) + "'";		//select from grid

					APAdapter.SetDMHeaderAdapter();
					if (!SystemDBAccess.GetTableRecords(TableName.DMHeader, sSQL, ref TableDBDataset))
					{
						MessageBox.Show("Fail to open " + TableName.DMAPBoth + " table.", "Error");
						return false;
					}
					else 
					{
						sSQL = "Select * From " + TableName.DMItem 
							+" where branch='" + Profile.pBranch + "'"
							+" and source = '" + SqlText(Fields_DMHeader.source) + "'"		//from grid
							+" and doc_no = '" + SqlText(Fields_DMHeader.doc_no) + "'";		//select from grid

						APAdapter.SetDMItemAdapter();
						if (!SystemDBAccess.GetTableRecords(TableName.DMItem, sSQL, ref TableDBDataset))
						{
							MessageBox.Show("Fail to open " + TableName.DMItem + " table.", "Error");
							return false;
						}
						else
						{
							// Binding the grid to DMItem makes every item staged by SaveDMItem or
							// deleted by RemoveButton_Click show at once.
							gridListing.DataSource = TableDBDataset.Tables[TableName.DMItem];

							// ap_posted on the first DMAPBoth row decides which tables the AP rows
							// come from; with no row it stays false.
							if (TableDBDataset.Tables[TableName.DMAPBoth].Rows.Count > 0)
								hData = ConvertUtil.ConvertObjToBool(TableDBDataset.Tables[TableName.DMAPBoth].Rows[0]["ap_posted"]);

							if (hData)
							{
								// A posted document is read from HAPHdr, but the result is stored
								// under the APHdr name either way, so the code below finds it in
								// one place.
								sSQL = "Select * from " + TableName.HAPHdr
									   + " where branch = '" + Profile.pBranch + "'"
									   + " AND source = '" + SqlText(Fields_DMHeader.source) + "'"
									   + " and doc_no = '" + SqlText(Fields_DMHeader.doc_no) + "'";
							}
							else
							{
								sSQL = "Select * from " + TableName.APHdr
									+ " where branch = '" + Profile.pBranch + "'"
									+ " AND source = '" + SqlText(Fields_DMHeader.source) + "'"
									+ " and doc_no = '" + SqlText(Fields_DMHeader.doc_no) + "'";
							}

							APAdapter.SetAPHdrAdapter();
							if (!SystemDBAccess.GetTableRecords(TableName.APHdr, sSQL, ref TableDBDataset))
							{
								MessageBox.Show("Fail to open " + TableName.APHdr + " table.", "Error");
								return false;
							}
							else
							{
                                //get APItm
								if (hData)
								{
									// The same choice applies to items: HAPItm when posted, stored
									// under the APItm name in both cases.
									sSQL = "Select * from " + TableName.HAPItm
										+ " where branch = '" + Profile.pBranch + "'"
										+ " AND source = '" + SqlText(Fields_DMHeader.source) + "'"
										+ " and doc_no = '" + SqlText(Fields_DMHeader.doc_no) + "'";
								}
								else
								{
									sSQL = "Select * from " + TableName.APItm
										+ " where branch = '" + Profile.pBranch + "'"
										+ " AND source = '" + SqlText(Fields_DMHeader.source) + "'"
										+ " and doc_no = '" + SqlText(Fields_DMHeader.doc_no) + "'";
								}

								APAdapter.SetAPItmAdapter();
								if (!SystemDBAccess.GetTableRecords(TableName.APItm, sSQL, ref TableDBDataset))
								{
									MessageBox.Show("Fail to open " + TableName.APItm + " table.", "Error");
									return false;
								}
								else
								{
									// top 0 fetches only the column layout, so the DMAPSingleInv
									// rows afterwards are the ones SaveDMAPSingleInv adds.
									sSQL = "Select top 0 * from " + TableName.DMAPSingleInv;

									APAdapter.SetDMAPSingleInvAdapter();
									if (!SystemDBAccess.GetTableRecords(TableName.DMAPSingleInv, sSQL, ref TableDBDataset))
									{
										MessageBox.Show("Fail to open " + TableName.DMAPSingleInv + " table.", "Error");
										return false;
									}
								}
								return true;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the header editors that stay locked for a whole batch, and sets the transaction
		/// date to today.
		/// </summary>
		private void InitInputHeaderVariable()
		{
			txtVendor.EditValue		= "";
			txtExpensesType.EditValue= "";
			txtDocType.EditValue		= "";
			txtTrxDate.DateTime= System.DateTime.Today;
			txtRemark.Text			= "";
		}

		/// <summary>
		/// Clears the per-document editors and re-enables Doc No, which a grid click disables.
		/// </summary>
		private void InitInputItemVariable()
		{
			txtDocNo.Enabled		= true;
			txtDocNo.Text		= "";
			txtDocDate.DateTime		= System.DateTime.Today;
			// Setting the currency fires txtCurrency_EditValueChanged, which may look up a rate,
			// but the "1.00" assigned next is the value the box keeps.
			txtCurrency.EditValue	= FinancialSetting.sDefaultCurr;
			txtExRate.Text		= "1.00";
			txtAmount.Text		= "0.00";
			txtJobNo.Text = "";
			txtRemarkDoc.Text = "";
		}

		/// <summary>
		/// Registers a not-blank rule for this editor on the shared validation provider, then
		/// validates. Validate checks every editor registered so far, not only this one, so once
		/// txtDocNo and txtDocType are both registered a blank Doc No also fails the Doc Type
		/// check.
		/// </summary>
		private bool CheckNotEmpty(DevExpress.XtraEditors.TextEdit mInput)
		{
			bool blnIsValid = false; 

			ConditionValidationRule notEmptyRule = new ConditionValidationRule();
			notEmptyRule.ConditionOperator = ConditionOperator.IsNotBlank;
			notEmptyRule.ErrorText = "Enter Mandatory .. Please enter a value";
			dxValidationProvider1.SetValidationRule(mInput, notEmptyRule);
			blnIsValid = dxValidationProvider1.Validate();
			return blnIsValid;
		}

		/// <summary>
		/// Checks Doc No, Doc Type, Expenses Type, Vendor, then Amount, in that order. It shows a
		/// message and focuses the first input that fails, and returns true only when all pass.
		/// </summary>
		private bool CheckMandantory()
		{
			bool returnValue = false;
			if (CheckNotEmpty(txtDocNo) != true)
			{
				MessageBox.Show("Document No cannot blank.","Document No",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				this.txtDocNo.Focus();
				return returnValue;
			}
			else if (CheckNotEmpty(txtDocType) != true)
			{
				MessageBox.Show("Document Type cannot blank.","Document Type",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				this.txtDocType.Focus();
				return returnValue;
			}
			else if (CheckNotEmpty(txtExpensesType) !=true)
			{
				MessageBox.Show("Expenses Type cannot blank.","Expenses Type",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				this.txtExpensesType.Focus();
				return returnValue;
			}
			else if (CheckNotEmpty(txtVendor) != true)
			{
				MessageBox.Show("Vendor cannot blank.","Vendor",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				this.txtVendor.Focus();			
				return returnValue;
			}
			else if (txtAmount.Text.Trim() == "")
			{
				MessageBox.Show("Amount cannot blank","Amount",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				txtAmount.Focus();	
				return returnValue;
			}
			else if (ConvertUtil.ConvertStrToDouble(this.txtAmount.Text.ToString().Trim()) <= 0)
			{
				txtAmount.Text = "0.00";
				MessageBox.Show("Amount must more than 0.","Amount",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				this.txtAmount.Focus();	
				return returnValue;
			}
			else
			{
				returnValue = true;
				return returnValue;	
			}

		}

		private void OnOffFunctionButton(bool bEnable)
		{
		}

		/// <summary>
		/// Returns the trimmed text before the first '-' of a lookup's display text, or "" when the
		/// text is empty. This works because the display columns built in LoadLookupTables start
		/// with the code; a code that itself holds a '-' is cut at it.
		/// </summary>
		private string CodeValue(DevExpress.XtraEditors.LookUpEdit LookupEditor)
		{
			string strID = "";

			if (LookupEditor.Text != ""  )
			{		
				string[] strVal = LookupEditor.Text.ToString().Split('-');
				strID = strVal[0].Trim().ToString();
			}
			
			return strID;
		}

		/// <summary>
		/// Doubles single quotes for use inside a quoted SQL literal, so it's becomes it''s; null
		/// becomes empty.
		/// </summary>
		private string SqlText(string sValue)
		{
			return (sValue == null) ? "" : sValue.Replace("'", "''");
		}

		/// <summary>
		/// check whether code is new, and also keep checking use of new code until user choose new used code
		/// </summary>
		private bool ChkPrimary(DevExpress.XtraEditors.TextEdit txtField, string docSource)
		{
			bool bPrimary = false;
			string sNewCode = "";
			bool bNewCodeUsed = false;

			// ChkDocNoPrimary reports through its ref arguments. If bNewCodeUsed is false and
			// sNewCode is empty, the typed number is taken and there is no substitute. If a
			// substitute exists, the user may accept it and it replaces the field's text;
			// otherwise the save stops. A false return means the check itself failed.
			try
			{

				//==================================================================
				if(!SqlUtil.ChkDocNoPrimary(Profile.pBranch, docSource 
					, txtField.Text, "", "AP", ref sNewCode, ref bNewCodeUsed))
				{
					StdMsgBox.GeneralInformation(SqlUtil.sErrMsg,"ChkDocNoPrimary");
					return bPrimary;
				}
			
				if (!bNewCodeUsed)
				{
					if (sNewCode == "")
					{
						StdMsgBox.PrimaryKeyExist("Document No");
						this.txtDocNo.Focus();
						return bPrimary;
					}
					else
					{
						if (!StdMsgBox.UseNewDoc(sNewCode))   
						{
							return bPrimary;
						}
						else
						{
							txtField.Text = sNewCode;
						}
					}
				}

				//==================================================================

				string sSQL ;
				bool sFind;

				// This second check looks at DMHeader only, by doc_no and source without branch,
				// using the number as it stands after any replacement above. sqlFinance.ChkPrimary
				// returning false leads to the number-exists message.
				sSQL = "SELECT COUNT(*) FROM "+ TableName.DMHeader +" WHERE doc_no ='" 
					+ SqlText(txtField.Text.Trim().ToString()) + "' and source ='" + SqlText(docSource) + "' ";
			
				sFind = false;
				if (!sqlFinance.ChkPrimary(sSQL))
				{

					StdMsgBox.PrimaryKeyExist("Document No");
					sFind = false;
					bPrimary = false;
				}
				else
				{
					sFind = true;
					bPrimary = true;
				}
		
			}
			catch (Exception ex)
			{
				// Any exception in either check is shown and counts as a failed check.
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message  ,"ChkPrimary");
				bPrimary = false;
			}

			return bPrimary;
		}


		/// <summary>
		/// Stages one document in TableDBDataset. It copies the editors into the holders and
		/// upserts the DMItem and DMHeader rows, plus the DMAPJob row when job linking is on with
		/// link type CC. Each step edits the tables in place, so an early return keeps the rows
		/// staged by earlier steps. Conversion errors thrown while copying the editors land in the
		/// catch and are reported as an update error.
		/// </summary>
		private bool SaveRec(bool bComplete)
		{
			bool bResult = false;
			double dOldAmt = 0;
			double dNewAmt = 0;
			double dTightAmt = 0;
			bool bUpdateNote = true;


			try
			{

				// Copying first means every step below reads the holders rather than the editors.
				SaveClassAllFieldsToInputFields();

				if (!SaveDMItem())
				{
					return bResult;
				}

				// Also supplies the old and new amounts that move the vendor's outstanding total
				// below.
				if (!SaveDMHeader(bComplete, ref dOldAmt, ref dNewAmt))
				{
					return bResult;
				}

				// Job link rows are kept only when the system is job related and the link setting
				// is "CC".
				if(SystemSetting.bJobRelated)
				{
					if (SystemSetting.sOpLink != "N")
					{
						if (SystemSetting.sOpLink == "CC")
						{						
							if (!SaveDMAPJob())
							{
								return bResult;
							}
						}
					}
				}
				//update Vendor Tbl given the Vendor the amount outstanding
				dt= MasterAdapter.ds.Tables[MasterTBName.Vendor].Copy();
				dt.TableName ="Vendor_Clone";
				if( !ds.Tables.Contains("Vendor_Clone"))
				ds.Tables.Add(dt);

				// The outstanding total moves by the difference between the old and new amounts.
				if (!SqlUtil.UpdateVenTtlOut(Profile.pBranch,this.txtVendor.EditValue.ToString().Trim(),dOldAmt, dNewAmt))
				{
					StdMsgBox.GeneralInfo(SqlUtil.sErrMsg);
					return bResult;
				}
				if (EntryMode == "NEW")
				{
					if(apUseIrn.Equals(true))
					{
						if(apIrnAuto.Equals(true))
						{
							System.Data.DataRow dr = null;
							if(!DataUtil.FindRec(ref dr, MasterAdapter.ds.Tables[MasterTBName.DefValueSetting]
								, "type = 'APIRNNO'"))
							{
								StdMsgBox.GeneralInformation(DataUtil.errMsg,"FindRec");
								return false;
							}
							dr["Def_Value"] = int.Parse(dr["Def_Value"].ToString()) + 1;
						}
					}
				}
				bResult = true;
			}
			catch (Exception ex)
			{
				StdMsgBox.UpdateError("SaveRec",ex.Source + "\n"+ex.Message);
				bResult = false;
			}

			return bResult;

		}

		/// <summary>
		/// Upserts line_no 1 of the AP item table. It finds the row by branch, source and doc_no
		/// from the editors, or else creates one with batch 999 and the keys, then overwrites
		/// vendor, GL account, currency, rate and amount from the holders. A new row is added to
		/// the table only after all its fields are set.
		/// </summary>
		private bool SaveAPItm()
		{
			bool bResult = false;
			DataRow drNew = null;

			try
			{
				string sExp;

				//datarows[0] is the newly found record in the table
				DataRow[] RelDR;
	
				sExp = "branch='"+ Profile.pBranch + "'"
					+ " and source='"+ CodeValue(txtDocType) +"'" 
					+ " and doc_no ='" + txtDocNo.Text.Trim().ToString() + "'" 
					+ " and line_no='1'";	

				RelDR = TableDBDataset.Tables[TableName.APItm].Select(sExp);
			
				if(RelDR.Length == 0)
				{
					// means no record, create new record
					drNew = TableDBDataset.Tables[TableName.APItm].NewRow();
					drNew["branch"] = Profile.pBranch;
					drNew["batch_no"] = "999";
					drNew["source"] =Fields_DMHeader.source;	
					drNew["doc_no"] = Fields_DMHeader.doc_no;	
				}
				else
				{
					drNew = RelDR[0]; 
				}


				drNew["vendor"] =Fields_DMHeader.vendor;
				drNew["line_no"] = "1";
				drNew["gl_code"] =Fields_APItm.gl_code;
                drNew["gl_desc"] = Fields_APItm.gl_desc;	
				drNew["currency"] = Fields_DMHeader.currency;
				drNew["rate"] = Fields_DMHeader.rate;
				drNew["amount"] =Fields_DMHeader.amount;
				drNew["do_no"] = "";
				drNew["ref_no"] = 0;

				if(RelDR.Length == 0) 
					TableDBDataset.Tables[TableName.APItm].Rows.Add(drNew);

				bResult = true;
			}
			catch (Exception ex)
			{
				bResult = false;
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "SaveAPItm");
			}
			return	bResult;
		}

		/// <summary>
		/// Same upsert for the AP header. created_by, paid_amt, po_related and doc_type are set
		/// only when the row is created, the remaining fields on every call, and completed takes
		/// bComplete.
		/// </summary>
		private bool SaveAPHdr(bool bComplete, ref double dOldAmt, double dNewAmt)
		{
			bool bResult = false;
			DataRow drNew = null;

			try
			{
				string sExp;

				//datarows[0] is the newly found record in the table
				DataRow[] RelDR;
	
				sExp = "branch='"+ Profile.pBranch + "'"
					+ " and source='"+ CodeValue(txtDocType) +"'" 
					+ " and doc_no ='" + txtDocNo.Text.Trim().ToString() + "'";	

				RelDR = TableDBDataset.Tables[TableName.APHdr].Select(sExp);
			
				if(RelDR.Length == 0)
				{
					// means no record, create new record
					drNew = TableDBDataset.Tables[TableName.APHdr].NewRow();
					drNew["branch"] = Profile.pBranch;
					drNew["batch_no"] = "999";
					drNew["source"] =Fields_DMHeader.source;	
					drNew["doc_no"] = Fields_DMHeader.doc_no;	
					drNew["created_by"]	= Profile.pUser;	
					drNew["paid_amt"]	= 0;	
					drNew["po_related"]	= false;
					drNew["doc_type"]	= Fields_DMHeader.doc_type;		
				}
				else
				{
					drNew = RelDR[0]; 
				}


				drNew["vendor"] 		= Fields_DMHeader.vendor;
				drNew["trx_date"]		= Fields_DMHeader.trx_date;
				drNew["doc_date"]		= Fields_DMHeader.doc_date;
				drNew["term_code"]		= ""; 
				drNew["due_date"]		= Fields_DMHeader.due_date;
				drNew["job_related"]	= 1;	
				drNew["curr"]			= Fields_DMHeader.currency;
				drNew["rate"]			= Fields_DMHeader.rate;
				drNew["amount"]			= Fields_DMHeader.amount;
				drNew["irn_no"]			= Fields_DMHeader.irn_no;
				drNew["remark"]			= Fields_DMHeader.remark;
				drNew["completed"]		= bComplete;
				drNew["fr_module"]		= "AP";		

				dNewAmt = Fields_DMHeader.amount;

				drNew["doc_related"]	= true;


				if(RelDR.Length == 0) 
					TableDBDataset.Tables[TableName.APHdr].Rows.Add(drNew);

				
				bResult = true;
			}
			catch (Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "SaveAPHdr");
				bResult = false;
			}

			return bResult;

		}

		/// <summary>
		/// Same upsert for the combined DMAPBoth row. paid, paid_amt, note_amt, fr_module and
		/// ap_posted start at zero or false only when the row is created.
		/// </summary>
		private bool SaveDMAPBoth(double dNewAmt,ref double dTightAmt, ref bool bUpdateNote)
		{
			bool bResult = false;
			DataRow drNew = null;

			try
			{
				string sExp;

				//datarows[0] is the newly found record in the table
				DataRow[] RelDR;
	
				sExp = "branch='"+ Profile.pBranch + "'"
					+ " and source='"+ CodeValue(txtDocType) +"'" 
					+ " and doc_no ='" + txtDocNo.Text.Trim().ToString() + "'"; 

				RelDR = TableDBDataset.Tables[TableName.DMAPBoth].Select(sExp);
			
				if(RelDR.Length == 0)
				{
					// means no record, create new record
					drNew = TableDBDataset.Tables[TableName.DMAPBoth].NewRow();
					drNew["branch"] = Profile.pBranch;
					drNew["batch_no"] = "999";
					drNew["source"] = Fields_DMHeader.source;
					drNew["doc_no"] = Fields_DMHeader.doc_no;
					drNew["paid"] = 0;
					drNew["paid_amt"] = 0;
					drNew["note_amt"] = 0;
					drNew["fr_module"] = "AP";
					drNew["ap_posted"] = 0;	
				}
				else
				{
					drNew = RelDR[0]; 
				}


				drNew["vendor"] =Fields_DMHeader.vendor;
				drNew["doc_type"]	= Fields_DMHeader.doc_type;		
				drNew["trx_date"]		= Fields_DMHeader.trx_date;
				drNew["doc_date"]		= Fields_DMHeader.doc_date;
				drNew["due_date"]		= Fields_DMHeader.due_date;
				drNew["currency"]		= Fields_DMHeader.currency;
				drNew["rate"]			= Fields_DMHeader.rate;
				drNew["amount"]			= Fields_DMHeader.amount;
				drNew["status"]  = "A";
				drNew["Irn_no"]  = Fields_DMHeader.irn_no;

					// note_amt is rewritten for any doc type other than I. With bUpdateNote set
					// and type C or D it is the negated dTightAmt, so 150 gives -150; otherwise it
					// is 0.
					if (Fields_DMHeader.doc_type != "I")
					{
						double newNAmt = 0.00;

						if (bUpdateNote == true)
						{
                            if (Fields_DMHeader.doc_type == "C" || Fields_DMHeader.doc_type == "D")
								newNAmt = -dTightAmt;
						}
                        
						drNew["note_amt"] = newNAmt;
					}

				if (!Fields_DMHeader.paid)
				{
					//paid = false,
					if (Fields_DMHeader.amount + Fields_DMHeader.note_amt - Fields_DMHeader.paid_amt == 0)
					{
						drNew["paid"] = true;
						drNew["full_paid_on"] = this.txtDocDate.EditValue;
					}
				}

				if(RelDR.Length == 0) 
					TableDBDataset.Tables[TableName.DMAPBoth].Rows.Add(drNew);

				bResult = true;
			}
			catch (Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "SaveDMAPBoth");
				bResult = false;
			}

			return	bResult;
		}

		/// <summary>
		/// Upserts the document's single job link. Only job_no, from the Job No box, and sub_job
		/// "00" are rewritten on each save.
		/// </summary>
		private bool SaveDMAPJob()
		{
			bool bResult = false;
			DataRow drNew = null;

			try
			{
				string sExp;

				//datarows[0] is the newly found record in the table
				DataRow[] RelDR;
	
				sExp = "branch='"+ Profile.pBranch + "'"
					+ " and source='"+ CodeValue(txtDocType) +"'" 
					+ " and doc_no ='" + txtDocNo.Text.Trim().ToString() + "'"; 

				RelDR = TableDBDataset.Tables[TableName.DMAPJob].Select(sExp);
			
				if(RelDR.Length == 0)
				{
					// means no record, create new record
					drNew = TableDBDataset.Tables[TableName.DMAPJob].NewRow();
					drNew["branch"] = Profile.pBranch;
					drNew["source"] = Fields_DMHeader.source;
					drNew["doc_no"] = Fields_DMHeader.doc_no;
				}
				else
				{
					drNew = RelDR[0]; 
				}


				drNew["job_no"] = Fields_DMItem.JobNo;
				drNew["sub_job"] = "00";

				if(RelDR.Length == 0) 
					TableDBDataset.Tables[TableName.DMAPJob].Rows.Add(drNew);


				
				bResult = true;
			}
			catch (Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "SaveDMAPJob");
				bResult = false;
			}

			return	bResult;

		}

		/// <summary>
		/// Upserts the document's only item line, line_no 1. The lookup keys come from the editors
		/// and the new-row keys from Fields_DMHeader, which SaveClassAllFieldsToInputFields has
		/// just filled from the same editors, so both name the same document. A matching row, such
		/// as one reached by clicking the grid, is updated in place, and the grid shows it through
		/// its binding.
		/// </summary>
		private bool SaveDMItem()
		{
			bool bResult = false;
			DataRow drNew = null;

			try
			{
				string sExp;

				//datarows[0] is the newly found record in the table
				DataRow[] RelDR;
	
				sExp = "branch='"+ Profile.pBranch + "'"
					+ " and source='"+ CodeValue(txtDocType) +"'" 
					+ " and doc_no ='" + txtDocNo.Text.Trim().ToString() + "'" 
					+ " and line_no='1'";	

				RelDR = TableDBDataset.Tables[TableName.DMItem].Select(sExp);
			
				if(RelDR.Length == 0)
				{
					// means no record, create new record
					drNew = TableDBDataset.Tables[TableName.DMItem].NewRow();
					drNew["branch"] = Profile.pBranch;
					drNew["batch_no"] = "999";
					drNew["source"] = Fields_DMHeader.source;
					drNew["doc_no"] = Fields_DMHeader.doc_no;	
				}
				else
				{
					drNew = RelDR[0]; 
				}

				drNew["line_no"] = "1";
				drNew["Purchasecode"] = Fields_DMItem.PurchaseCode;
				drNew["Itemdesc"] = Fields_DMItem.ItemDesc;
				drNew["currency"] = Fields_DMHeader.currency;
				drNew["rate"] = Fields_DMHeader.rate;
				// totalamount is the full document amount, since each document has one line.
				drNew["totalamount"] = Fields_DMHeader.amount;

				if(RelDR.Length == 0) 
					TableDBDataset.Tables[TableName.DMItem].Rows.Add(drNew);

				bResult = true;
			}
			catch (Exception ex)
			{
				bResult = false;
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "SaveAPItm");
			}
			return	bResult;
		}

		/// <summary>
		/// Adds one batch row per Update without looking for an existing one. Its SingleInvNo,
		/// source, vendor and trx_date are still in Fields_DMHeader, because InitFieldsVariable
		/// after each Save clears only the per-document values. PurchaseCode stays from the last
		/// Save.
		/// </summary>
		private bool SaveDMAPSingleInv()
		{
			bool bResult = false;
			DataRow drNew = null;
            string sNewDoc = "";

			try
			{
				drNew = TableDBDataset.Tables[TableName.DMAPSingleInv].NewRow();
				drNew["branch"] = Profile.pBranch;
				drNew["batch_no"] = "999";
				drNew["SingleInvNo"] = Fields_DMHeader.SingleInvNo;
				drNew["source"] = Fields_DMHeader.source;
				drNew["vendor"] = Fields_DMHeader.vendor;
                drNew["trx_date"] = Fields_DMHeader.trx_date;
				drNew["Purchasecode"] = Fields_DMItem.PurchaseCode;
				drNew["remark"] = "";
				drNew["Generated"] = false;
				TableDBDataset.Tables[TableName.DMAPSingleInv].Rows.Add(drNew);

				bResult = true;
			}
			catch (Exception ex)
			{
				bResult = false;
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "SaveDMAPSingleInv");
			}
			return	bResult;
		}

		/// <summary>
		/// Upserts the header and reports amounts for the vendor's outstanding total. dOldAmt is
		/// read from an existing row before it is overwritten and stays 0 for a new one, and
		/// dNewAmt is the new amount. Editing a 500.00 document to 650.00 gives 500 and 650, while
		/// a new 650.00 document gives 0 and 650.
		/// </summary>
		private bool SaveDMHeader(bool bComplete, ref double dOldAmt, ref double dNewAmt)
		{
			bool bResult = false;
			DataRow drNew = null;

			try
			{
				string sExp;

				//datarows[0] is the newly found record in the table
				DataRow[] RelDR;
	
				sExp = "branch='"+ Profile.pBranch + "'"
					+ " and source='"+ CodeValue(txtDocType) +"'" 
					+ " and doc_no ='" + txtDocNo.Text.Trim().ToString() + "'";	

				RelDR = TableDBDataset.Tables[TableName.DMHeader].Select(sExp);
			
				if(RelDR.Length == 0)
				{
					// means no record, create new record
					drNew = TableDBDataset.Tables[TableName.DMHeader].NewRow();
					drNew["branch"] = Profile.pBranch;
					drNew["batch_no"] = "999";
					drNew["source"] = Fields_DMHeader.source;
					drNew["doc_no"] = Fields_DMHeader.doc_no;	
				}
				else
				{
					drNew = RelDR[0]; 
					dOldAmt = ConvertUtil.ConvertObjToDouble(drNew["amount"]);
				}


				drNew["vendor"] 		= Fields_DMHeader.vendor;
				drNew["trx_date"]		= Fields_DMHeader.trx_date;
				drNew["doc_date"]		= Fields_DMHeader.doc_date;
				drNew["due_date"]		= Fields_DMHeader.due_date;
				drNew["currency"]		= Fields_DMHeader.currency;
				drNew["rate"]			= Fields_DMHeader.rate;
				drNew["amount"]			= Fields_DMHeader.amount;
				dNewAmt = Fields_DMHeader.amount;
				drNew["remark"]			= Fields_DMHeader.remark;
				// Every document saved in a batch carries the same number, drawn on the batch's
				// first Save.
				drNew["SingleInvNo"]	= Fields_DMHeader.SingleInvNo;
				drNew["Generated"]		= false;		

				if(RelDR.Length == 0) 
					TableDBDataset.Tables[TableName.DMHeader].Rows.Add(drNew);
								
				bResult = true;
			}
			catch (Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "SaveAPHdr");
				bResult = false;
			}

			return bResult;
		}

		/// <summary>
		/// Writes the staged tables back inside one sqlFinance transaction, in this order: APItm,
		/// DMAPJob when job linking is CC, DMAPSingleInv, the vendor copy in ds when present,
		/// DMHeader, then DMItem. The first failure rolls the transaction back, shows the error and
		/// returns false, so none of these writes is committed. An exception does the same in the
		/// catch.
		/// </summary>
		private bool UpdateAllTb()
		{
			bool bResult = false;

			try
			{
				sqlFinance.BeginTrans();

				ComSqlUtil.SetTrans(ref APAdapter.adAdAPJob, sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref APAdapter.adDMHeader, sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref APAdapter.adDMItem, sqlFinance.GetTransaction, true, true, true);
				ComSqlUtil.SetTrans(ref APAdapter.adDMAPSingleInv, sqlFinance.GetTransaction, true, true, true);

				ComSqlUtil.SetTrans(ref MasterAdapter.adVendor, sqlFinance.GetTransaction, false, true, false);

				if (!sqlFinance.UpdateTable(TableName.APItm, ref APAdapter.adAPItm, ref TableDBDataset))
				{
					sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("APItm",sqlFinance.GetErrorMsg);
					return bResult;
				}

				if(SystemSetting.bJobRelated)
				{
					if (SystemSetting.sOpLink != "N")
					{
						if (SystemSetting.sOpLink == "CC")
						{
							if (!sqlFinance.UpdateTable("DMAPJob", ref APAdapter.adAdAPJob, ref TableDBDataset))
							{
								sqlFinance.RollbackTrans();
								StdMsgBox.UpdateError("DMAPJob",sqlFinance.GetErrorMsg);
								return bResult;
							}
						}
					}
				}
				if (!sqlFinance.UpdateTable(TableName.DMAPSingleInv, ref APAdapter.adDMAPSingleInv, ref TableDBDataset))
				{
					sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("DMAPSingleInv",sqlFinance.GetErrorMsg);
					return bResult;
				}
	
				if( ds.Tables.Contains("Vendor_Clone"))
				{
					if (!sqlFinance.UpdateTable("Vendor_Clone", ref MasterAdapter.adVendor, ref ds))
					{
						sqlFinance.RollbackTrans();
						StdMsgBox.UpdateError("Vendor",sqlFinance.GetErrorMsg);
						return bResult;
					}
				}
			
				if (!sqlFinance.UpdateTable(TableName.DMHeader, ref APAdapter.adDMHeader, ref TableDBDataset))
				{
					sqlFinance.RollbackTrans();
				  StdMsgBox.UpdateError(TableName.DMHeader,sqlFinance.GetErrorMsg);
					return bResult;
				}

				if (!sqlFinance.UpdateTable(TableName.DMItem, ref APAdapter.adDMItem, ref TableDBDataset))
				{
					sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError(TableName.DMItem,sqlFinance.GetErrorMsg);
					return bResult;
				}

				sqlFinance.CommitTrans();
				bResult = true;
			}
			catch (Exception ex)
			{
				sqlFinance.RollbackTrans();
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message,"UpdateAllTb");
				bResult = false;
			}
			finally
			{
				// The adapters' transaction is released whether the update committed, rolled back
				// or threw.
				ComSqlUtil.FreeTrans(ref APAdapter.adDMAPBoth);
				ComSqlUtil.FreeTrans(ref APAdapter.adDMHeader);
				ComSqlUtil.FreeTrans(ref APAdapter.adDMItem);
				ComSqlUtil.FreeTrans(ref APAdapter.adDMAPSingleInv);
			}
			return bResult;
		}
	
		/// <summary>
		/// Despite its name, copies the editors into the holders. Dates, rate and amount are
		/// converted directly, so empty or unparsable text throws; SaveRec calls this inside its
		/// try, and such input ends as an update error message. Status, paid and posted values are
		/// reset to new-document defaults on every call.
		/// </summary>
		private void SaveClassAllFieldsToInputFields()
		{
			Fields_DMHeader.branch		= Profile.pBranch;
			Fields_DMHeader.source		= CodeValue(txtDocType);
			Fields_DMHeader.batch_no	="999";
			Fields_DMHeader.doc_no		=txtDocNo.Text.ToString().Trim();
			// The vendor is taken from EditValue, the lookup's code value, not from its text.
			Fields_DMHeader.vendor		=this.txtVendor.EditValue.ToString().Trim();
			Fields_DMHeader.trx_date	=System.Convert.ToDateTime(this.txtTrxDate.EditValue.ToString());
			Fields_DMHeader.doc_date		=System.Convert.ToDateTime(this.txtDocDate.EditValue.ToString());
            // The due date is today, whatever the document date.
            Fields_DMHeader.due_date		= System.DateTime.Today;
            Fields_DMHeader.currency		= this.txtCurrency.Text.ToString().Trim();
			Fields_DMHeader.rate		= System.Convert.ToDouble(txtExRate.Text.ToString().Trim());
			Fields_DMHeader.amount		= System.Convert.ToDouble(txtAmount.Text.ToString());
			Fields_DMHeader.remark		= txtRemarkDoc.Text.ToString().Trim();

			// SqlUtil.GetDocType derives doc_type from the source code, and SaveDMAPBoth branches
			// on I, C and D.
			Fields_DMHeader.doc_type		= SqlUtil.GetDocType(Fields_DMHeader.source);
			Fields_DMHeader.note_amt		= 0;
			Fields_DMHeader.paid_amt		= 0;
			Fields_DMHeader.paid = false;
			Fields_DMHeader.fr_module	="AP";
			Fields_DMHeader.dm_posted	= false;
			Fields_DMHeader.ap_posted	= false;
			Fields_DMHeader.status		="";
			Fields_DMHeader.irn_no		= "";
			if(this.txtJobNo.Text.ToString() != "")
			{
				Fields_DMHeader.job_related = true;
				Fields_DMItem.JobNo  = this.txtJobNo.Text.ToString().Trim();
			}
			else
			{
				Fields_DMItem.JobNo = "";
				Fields_DMHeader.job_related = false;
			}

			Fields_DMItem.PurchaseCode  = CodeValue(this.txtExpensesType); 

			string sExpenses = this.txtExpensesType.Text.ToString();
			string[] sExpParts = sExpenses.Split('-');
			// The description is the second '-'-separated part of the expense text, so "FRT -
			// Freight - 5000" gives "Freight". A description that contains '-' keeps only its
			// first part.
			Fields_DMItem.ItemDesc  = sExpParts[1].ToString().Trim();

			Fields_APItm.gl_code	= this.txtExpensesType.EditValue.ToString().Trim();
			// The GL description is looked up through MasterGetDescr.Chart by the GL code from
			// EditValue.
			Fields_APItm.gl_desc	= MasterGetDescr.Chart(Profile.pBranch, this.txtExpensesType.EditValue.ToString().Trim(), "");

			// Only the first Save of a batch draws a number; later Saves keep it, so the whole
			// batch shares it.
			if(!bUpdateHeader)
			{
				Fields_DMHeader.SingleInvNo = GetSingleInvoiceNo();
			}


		}

		/// <summary>
		/// Stages the current document. The AP period of the document date must be open. An
		/// incomplete entry may still be saved if the user confirms, and in NEW mode the document
		/// number must be unused, where ChkPrimary may swap in a suggested number. On success the
		/// document inputs are cleared and the header is locked, so the next document joins the
		/// batch.
		/// </summary>
		private void SaveButton_Click(object sender, System.EventArgs e)
		{


			// The period check runs before validation, so a closed period stops the save at once.
			if (SqlUtil.IsPeriodClose("AP", ConvertUtil.ConvertObjToDateTime(this.txtDocDate.EditValue)))
			{
				StdMsgBox.GeneralErr(SqlUtil.sErrMsg, "IsPeriodClose");
				return ;
			}
			
			bool bCheckResult = CheckMandantory();
			if (bCheckResult == false)
			{
				if (!StdMsgBox.SaveEntryNotCompleted())
					return;
			}

			if (EntryMode == "NEW")
			{
				if (!ChkPrimary(txtDocNo, CodeValue(txtDocType)))
					return;
			}
			if (!SaveRec(bCheckResult))
			{
				MessageBox.Show("Fail to save the record!","SaveRec");
			}
			else
			{
				InitInputItemVariable();
				InitFieldsVariable();
				dxValidationProvider1.Dispose();
				bUpdateHeader = true;

				if(bUpdateHeader)
				{
					OnOffFunctionControl(true);
				}
			}

          
		}
		/// <summary>
		/// true disables the five header editors that define a batch; false enables them again.
		/// </summary>
		private void OnOffFunctionControl(bool bEnable)
		{
			txtVendor.Enabled = !bEnable;
			txtExpensesType.Enabled = !bEnable;
			txtDocType.Enabled = !bEnable;
			txtRemark.Enabled = !bEnable;
			txtTrxDate.Enabled = !bEnable;
		}

		/// <summary>
		/// Fills the rate from the first XRate row, in table order, for the chosen currency whose
		/// ENDDATE is today or later. With no such row, or no XRate table, the rate becomes 0.00;
		/// for example, a USD rate that ended before today is ignored.
		/// </summary>
		private void txtCurrency_EditValueChanged(object sender, System.EventArgs e)
		{
			if (this.txtCurrency.EditValue.ToString().Trim() != "")
			{
				if(TableDBDataset.Tables.Contains(MasterTBName.XRate))
				{
				DataTable dt  = TableDBDataset.Tables[MasterTBName.XRate];
				DataRow[] dr = dt.Select("CURRENCY='" + this.txtCurrency.EditValue.ToString().Trim() + "' and ENDDATE >='" + System.DateTime.Today + "'");
				if(dr.Length > 0)
				{
					this.txtExRate.EditValue = System.Convert.ToDouble(dr[0]["IMPRate"].ToString());
				}
				else
				{
					this.txtExRate.EditValue = "0.00";
				}

				}
				else
				{
					this.txtExRate.EditValue = "0.00";
				}
			}
		}

		/// <summary>
		/// Commits the staged batch after confirmation. ChkMandatory fails when a header field is
		/// blank or no item row is staged. With all three header boxes filled, only the empty item
		/// list can be the failure, and the user may still go on. Then one single-invoice row is
		/// added and UpdateAllTb writes everything. On success the form may post to the ledger,
		/// then is reset, unlocked and reloaded.
		/// </summary>
		private void UpdateButton_Click(object sender, System.EventArgs e)
		{
			if ( !StandardMsgBox.SaveConfirmation() )
			{
				return;
			}

			bool bCheckResult = ChkMandatory();
			if (bCheckResult == false)
			{
				if (this.txtVendor.Text.Trim() != "" && this.txtDocType.Text.Trim() != "" && this.txtExpensesType.Text.Trim() != "" )
				{
					if (!StdMsgBox.SaveEntryNotCompleted())
						return;
				}
				else
				{
					return;
				}
			}

			if (!SaveDMAPSingleInv())
			{
				return;
			}

			if (!UpdateAllTb())
			{
				MessageBox.Show("Fail to update database!","UpdateButton");
			}
			else
			{
				StdMsgBox.SaveSuccess();

				// Posting is offered only when AP auto update is on and the user confirms. A
				// posting failure is only reported, and the saved data stays committed.
				if (DefaultAP.APAutoUpdate)
				{
					bool AUTH_POST = StdMsgBox.PostingDocConfirm();
					if (AUTH_POST == true)
					{
						string sBranch = Profile.pBranch;
						string sSource = CodeValue(txtDocType);
						string sDocNo = this.txtDocNo.Text;
						string sVendorCode = this.txtVendor.EditValue.ToString().Trim();
						PostGL obj = new PostGL();

						bool lSuccess = obj.Start(sBranch, sSource, sDocNo, sVendorCode);
						if (!lSuccess)
						{
							StdMsgBox.GeneralErr("There is and error found during posting of \n\n"
								+ sSource + " - " + sDocNo + "\n\nError Message : " + obj.errMsg, "PostDoc");
						}
					}
                }
				// Clearing both parts of the holders and the bUpdateHeader flag makes the next
				// Save draw a new single-invoice number.
				InitInputHeaderVariable();
				InitInputItemVariable();
				this.InitMainFieldsVariable();
				InitFieldsVariable();
				bUpdateHeader = false;

				if(!bUpdateHeader)
				{
					OnOffFunctionControl(false);
				}
				bUpdateHeader = false;
				// The reload uses the cleared source and doc_no as its filter keys.
				if (!LoadTables())
				{
					return;
				}
			}
		}

		/// <summary>
		/// Sets the shared entry mode to NEW, so the next Save checks the number with ChkPrimary,
		/// and clears the document inputs; the header and its lock stay.
		/// </summary>
		private void NewItemButton_Click(object sender, System.EventArgs e)
		{
			EntryMode = "NEW";
			this.InitInputItemVariable();
			InitFieldsVariable();
		}

		/// <summary>
		/// Clears only the per-document holder values; vendor, source, SingleInvNo and the other
		/// header values survive, so the batch continues.
		/// </summary>
		private void InitFieldsVariable()
		{
			Fields_DMHeader.doc_no = "";
			Fields_DMHeader.doc_date = System.DateTime.Today;
			Fields_DMHeader.currency = "";
			Fields_DMHeader.rate = 0;
			Fields_DMHeader.amount = 0;
			Fields_DMItem.JobNo = "";
		}

		/// <summary>
		/// Clears the header holder values; Update calls this together with InitFieldsVariable when
		/// a batch ends.
		/// </summary>
		private void InitMainFieldsVariable()
		{
			Fields_DMHeader.vendor = "";
			Fields_DMHeader.source = "";
			Fields_DMHeader.status = "A";
			Fields_DMHeader.remark = "";
			Fields_DMHeader.doc_type = "";
		}

		/// <summary>
		/// Unstages the document picked in the grid. Rows are matched by the branch, source, doc_no
		/// and batch_no that MouseFetchRecord read, and deleted from DMAPBoth, DMHeader, DMItem and
		/// the AP header and item tables, and from DMAPJob under CC job linking. Deleting an added
		/// row drops it at once; deleting a loaded row marks it Deleted, so an adapter update
		/// issues the delete.
		/// </summary>
		private void RemoveButton_Click(object sender, System.EventArgs e)
		{
			string sExp ;
			// An empty doc_no means no grid row has been clicked since the last reset.
			if(Fields_DMHeader.doc_no == "")
			{
				MessageBox.Show("Please select 1 of the record!","Remove Record",
					MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
			}
			else
			{
				sExp = "doc_no='" + Fields_DMHeader.doc_no 
					+ "' and source='" + Fields_DMHeader.source +"'" 
					+ "  AND branch='"+ Profile.pBranch + "'" 
					+ " AND batch_no='" + Fields_DMHeader.batch_no +"'";

				//remove record form AP Both Table
				DataRow[] dr;
				dr =TableDBDataset.Tables[TableName.DMAPBoth].Select(sExp);
				if(dr.Length > 0)
				{
					dr[0].Delete();
				}

				//remove record from Document Table Header Table
				dr = null;
				dr = TableDBDataset.Tables[TableName.DMHeader].Select(sExp);
				if(dr.Length > 0)
				{
					// The vendor's outstanding total gives back what saving this document added.
					SqlUtil.UpdateVenTtlOut(Profile.pBranch, this.txtVendor.EditValue.ToString().Trim(), ConvertUtil.ConvertObjToDouble(dr[0]["amount"]), 0);
					dr[0].Delete();
				}

				//remove record from Document Item Table 
				dr = null;
				dr = TableDBDataset.Tables[TableName.DMItem].Select(sExp);
				if(dr.Length > 0)
				{
					for (int count = 0; count < dr.Length; count++)
					{
						dr[count].Delete();
					}
				}

				dr = null;
				dr = TableDBDataset.Tables[TableName.APHdr].Select(sExp);
				if(dr.Length > 0)
				{
					dr[0].Delete();
				}

				dr = null;
				dr = TableDBDataset.Tables[TableName.APItm].Select(sExp);
				if(dr.Length > 0)
				{
					for (int count = 0; count < dr.Length; count++)
					{
						dr[count].Delete();
					}
				}

				if (SystemSetting.bJobRelated)
				{
					if (SystemSetting.sOpLink != "N")
					{
						if (SystemSetting.sOpLink == "CC")
						{
							// The job filter leaves out batch_no, since SaveDMAPJob creates job
							// rows without one.
							sExp = "doc_no='" + Fields_DMHeader.doc_no 
								+ "' and source='" + Fields_DMHeader.source +"'" 
								+ "  AND branch='"+ Profile.pBranch  + "' ";
							
				dr = null;
							dr = TableDBDataset.Tables[TableName.DMAPJob].Select(sExp);
							if(dr.Length > 0)
							{
								for (int count = 0; count < dr.Length; count++)
								{
									dr[count].Delete();
								}
							}						
						}
					}
				}
				
				// Remove stays disabled until another row is clicked, so it always acts on a grid
				// selection.
				this.RemoveButton.Enabled = false;
				this.txtDocNo.Enabled = true;
			}
		}

		/// <summary>
		/// A click outside a data cell resets the document inputs; that covers a header, the
		/// auto-filter row or empty space, giving no column or a negative row handle. A click on a
		/// row loads that document into the inputs, locks Doc No so the next Save finds the same
		/// rows, and enables Remove.
		/// </summary>
		private void gridListing_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo CHI = this.gridView1.CalcHitInfo(new Point(e.X,e.Y));
			DevExpress.XtraGrid.Views.Base.ColumnView cgv  = (DevExpress.XtraGrid.Views.Base.ColumnView)gridListing.MainView;

			if (      CHI.Column == null || CHI.RowHandle < 0)
			{
				this.InitFieldsVariable();
				this.InitInputItemVariable();
			}
			else
			{
				MouseFetchRecord(cgv, CHI.RowHandle);
				this.SaveClassItemFieldsToInputFields();
				this.txtDocNo.Enabled = false;
				this.RemoveButton.Enabled = true;
			}

		}

		/// <summary>
		/// Reads the clicked DMItem row's keys, currency, amount and rate into Fields_DMHeader, and
		/// a blank amount or rate cell becomes 0. The job number comes from the staged DMAPJob row
		/// of the same document, when there is one.
		/// </summary>
		private void MouseFetchRecord(DevExpress.XtraGrid.Views.Base.ColumnView cgv,  int RowHandle)
		{
			Fields_DMHeader.source = cgv.GetRowCellValue(RowHandle,"source").ToString().Trim();
			Fields_DMHeader.batch_no = cgv.GetRowCellValue(RowHandle,"batch_no").ToString().Trim();
			Fields_DMHeader.doc_no = cgv.GetRowCellValue(RowHandle,"doc_no").ToString().Trim();
			Fields_DMHeader.currency = cgv.GetRowCellValue(RowHandle,"currency").ToString().Trim();

			if (cgv.GetRowCellValue(RowHandle,"Totalamount").ToString().Trim() != "")
			{
				Fields_DMHeader.amount = ConvertUtil.ConvertStrToDouble(cgv.GetRowCellValue(RowHandle,"Totalamount").ToString().Trim());
			}
			else
			{
				Fields_DMHeader.amount = 0;
			}
			if (cgv.GetRowCellValue(RowHandle,"rate").ToString().Trim() != "")
			{
				Fields_DMHeader.rate = ConvertUtil.ConvertStrToDouble(cgv.GetRowCellValue(RowHandle,"rate").ToString().Trim());
			}
			else
			{
				Fields_DMHeader.rate = 0;
			}

			//get JobNo
			string sExp;

			sExp =  "branch='"+ Profile.pBranch + "'" 
				+ " and source='"+ Fields_DMHeader.source +"'"
				+ " and doc_no='" + Fields_DMHeader.doc_no +"'";	

			DataRow[] RelDR;
			RelDR = TableDBDataset.Tables[TableName.DMAPJob].Select(sExp);

			if (RelDR.Length > 0)
			{
				Fields_DMItem.JobNo = RelDR[0]["job_no"].ToString().Trim();
			}
		}

		private void SaveClassItemFieldsToInputFields()
		{
			this.txtDocNo.Text = Fields_DMHeader.doc_no;
			this.txtJobNo.Text = Fields_DMItem.JobNo;
			this.txtDocDate.DateTime = Fields_DMHeader.doc_date;
			this.txtCurrency.EditValue = Fields_DMHeader.currency;
			this.txtExRate.Text = System.Convert.ToDouble(Fields_DMHeader.rate).ToString();
			this.txtAmount.Text = System.Convert.ToDouble(Fields_DMHeader.amount).ToString();
			this.txtRemarkDoc.Text = Fields_DMHeader.remark;
		}

		/// <summary>
		/// Batch-level check used by Update. Vendor, expense code and document type must have text,
		/// checked in that order, and at least one item row must be staged in DMItem.
		/// </summary>
		private bool ChkMandatory()
		{
			if (this.txtVendor.Text.Trim() == "")
			{
				MessageBox.Show("Vendor cannot blank.","Vendor",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				this.txtVendor.Focus();
				return false;
			}
			else if (this.txtExpensesType.Text.Trim() == "")
			{
				MessageBox.Show("Expenses Code cannot blank.","Expenses Code",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				this.txtExpensesType.Focus();
				return false;
			}
			else if (this.txtDocType.Text.Trim() == "")
			{
				MessageBox.Show("Document Type cannot blank.","Document Type",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				this.txtDocType.Focus();
				return false;
			}

			else if (TableDBDataset.Tables[TableName.DMItem].Rows.Count == 0)
			{
				MessageBox.Show("Please key in at least 1 document!","Document",
					MessageBoxButtons.OKCancel, MessageBoxIcon.Stop);
				return false;
			}
			else
				return true;
		}

        /// <summary>
        /// Requires a document number, then shows the job search dialog modally and copies the
        /// first selected value into Job No. Without a selection the box is left unchanged. Any
        /// JobListing rows left in TableDBDataset are cleared first.
        /// </summary>
        private void LookupJobButton_Click(object sender, EventArgs e)
        {
            if(TableDBDataset.Tables.Contains("JobListing"))
                TableDBDataset.Tables["JobListing"].Rows.Clear();

            if (txtDocNo.Text == "")
            {
                MessageBox.Show("Doc No cannot be blank!","Error");
            }
            else
            {
                CCJobSearchForm mFormList = new CCJobSearchForm();

                mFormList.title = "Cargo Care- Job Listing ";
                mFormList.criteria = "";
                mFormList.ShowDialog();

                if (mFormList.bSelected == true)
                {
                    txtJobNo.Text = mFormList.sSelected[0];
                }
            }
        }

		private void ExitButton_Click(object sender, System.EventArgs e)
		{
			// Asks only when DMHeader holds rows and DMAPSingleInv holds none, as after Save
			// without Update.
			if (TableDBDataset.Tables[TableName.DMHeader].Rows.Count > 0 && TableDBDataset.Tables[TableName.DMAPSingleInv].Rows.Count == 0)
			{
				DialogResult result = MessageBox.Show("Are you sure you want to exit without save records?"
							,"Confirmation",MessageBoxButtons.YesNo,MessageBoxIcon.Question);

				if(result == DialogResult.No)
				{
					return;
				}
			}
			this.Close();
		}

		/// <summary>
		/// Documents saved into the batch but never updated are dropped with the window, so they
		/// give back what saving them added to the vendor's outstanding total.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			// Only rows in the Added state are reversed, meaning rows SaveDMHeader created that
			// have not been accepted. A document removed through RemoveButton_Click is already
			// Deleted, so it is not matched and reversed twice.
			if (TableDBDataset.Tables.Contains(TableName.DMHeader))
				foreach (DataRow dr in TableDBDataset.Tables[TableName.DMHeader].Select("", "", DataViewRowState.Added))
					SqlUtil.UpdateVenTtlOut(Profile.pBranch, dr["vendor"].ToString(), ConvertUtil.ConvertObjToDouble(dr["amount"]), 0);
			base.OnClosed(e);
		}

		/// <summary>
		/// Builds the next batch number as yymm plus a four-digit counter from this branch's
		/// DMAPSingleInv rows of the current month. Rows are ordered by numeric value, highest
		/// first, and the counter is characters five to eight of the top row plus one. A top number
		/// yymm0041 gives yymm0042, and with no rows the result ends in 0001. On a read failure it
		/// shows a message and returns "".
		/// </summary>
		private string GetSingleInvoiceNo()
		{
			string sSQL = "";
			
			string sNewDoc = "";
			int iMyNo = 0;

			// Substring(2) keeps the last two digits of the four-digit year, and the month is
			// padded to two digits.
			string nowYear = System.DateTime.Today.Year.ToString().Substring(2) ;
			string nowMonth = System.DateTime.Today.Month.ToString().PadLeft(2,'0');

			sSQL = "Select * From " + TableName.DMAPSingleInv 
				+" where branch='" + Profile.pBranch + "'" 
				+"  AND SingleInvNo like '" + nowYear + nowMonth +"%' "
				+" Order by floor(SingleInvNo) DESC ";	

			// The query result goes into a table named SingleInvoiceNew in TableDBDataset.
			if (!SystemDBAccess.GetTableRecords("SingleInvoiceNew",sSQL,ref TableDBDataset))
			{
				MessageBox.Show("Fail to open " + TableName.DMAPSingleInv + " table."
					, "Error");

				sNewDoc = "";
				return sNewDoc;
			}
			else
			{
				if (TableDBDataset.Tables["SingleInvoiceNew"].Rows.Count > 0)
				{
					iMyNo = ConvertUtil.ConvertStrToInt(TableDBDataset.Tables["SingleInvoiceNew"].Rows[0]["SingleInvNo"].ToString().Substring(4,4)) ;
				}
				

				iMyNo += 1;

				// PadLeft never shortens, so past 9999 the counter gains a fifth digit.
				sNewDoc  = nowYear + nowMonth 
					+ iMyNo.ToString().PadLeft(4,'0');

				return sNewDoc;
			}
		}
		#endregion

		/// <summary>
		/// Leaving the expense editor while validation fails sends focus back to it. Validate
		/// checks every registered editor, so a blank one registered earlier also holds focus here.
		/// </summary>
		private void txtExpensesType_Leave(object sender, System.EventArgs e)
		{
			bool bCheckResult = CheckNotEmpty(txtExpensesType);
			if (bCheckResult == false)
			{
				this.txtExpensesType.Focus();
			}
		}

        /// <summary>
        /// Same focus hold for the vendor editor, with the same check across all registered
        /// editors.
        /// </summary>
        private void txtVendor_Leave(object sender, System.EventArgs e)
        {
            bool bCheckResult = CheckNotEmpty(txtVendor);
            if (bCheckResult == false)
            {
                this.txtVendor.Focus();
            }
        }
	}
}
