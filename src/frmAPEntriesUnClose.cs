/*
 * Enters, reloads, saves and deletes one accounts-payable document for the current branch. The
 * document is an invoice, debit note or credit note, as the doc type of its source returns "I",
 * "D" or "C". On load the form opens the shared master tables, then reads the document's open-item
 * row (DMAPBoth), header (HAPHdr), lines (HAPItm), note ties (DMAPNote) and the delivery-order
 * tables into the form's DataSet `ds`. Grids and handlers edit those tables in memory. Saving
 * checks the input, has SaveRec change every affected row in `ds`, including the tied invoices
 * loaded into a "TightInvoice" table, and then has UpdateAllTb write them all inside one
 * transaction. OpenTrxTb must run before SetMainGrid, LoadRec or any save, because those read
 * tables from `ds` by name.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// One instance holds one document at a time; `bAdd` decides whether the queries and writes
	/// treat it as new or existing, and the static adapters on APAdapter, MasterAdapter and
	/// PurchaseAdapter are shared with the rest of the program.
	/// </summary>
	public class frmAPEntriesUnClose : System.Windows.Forms.Form
	{
         /// <summary>
         /// Public field filled from the displayed total when the Original Doc "Add" button is
         /// clicked; DeleteRec declares a local of the same name, so deleting does not touch this
         /// field.
         /// </summary>
         public double dAmt = 0;

         /// <summary>
         /// Access flags for the "APSuppInv" menu key, read once when the form is constructed; a
         /// value of 0 in Access, New, Edit or Delete denies that action in CreateHandle and the
         /// button handlers.
         /// </summary>
         public SolvoRio.BRINENOMarineSys.Access.AccessRights rights = ra.ce.common.Profile.acessutil.GetMenuAccessRightByKey("APSuppInv");

         /// <summary>
         /// Holds a copy of the vendor master table, renamed "Vendor_Clone" before SaveRec or
         /// DeleteRec adds it to `ds`.
         /// </summary>
         System.Data.DataTable dt = new System.Data.DataTable();
         /// <summary>
         /// Shared DataSet in which every transaction table is kept by name ("DMAPBoth", "HAPHdr",
         /// "HAPItm", "DMAPNote", "DOHdr", "DOItm", "inv", "TightInvoice", "Vendor_Clone"); grids
         /// bind directly to its tables, so grid edits change these rows.
         /// </summary>
         System.Data.DataSet ds = new System.Data.DataSet();
         /// <summary>
         /// Query text shared by LoadPOHdrTable, LoadDOHdrTable and LoadDOItmTable; the other
         /// methods build their queries in locals of the same name.
         /// </summary>
         string sql = "";
         /// <summary>
         /// Vendor of the delivery order last picked in btnGetDO_Click; it is used to filter the
         /// DOItm lines to import.
         /// </summary>
         private string venDO;
         /// <summary>
         /// Delivery-order number last picked in btnGetDO_Click, used together with venDO.
         /// </summary>
         private string docnoDO;
         /// <summary>
         /// Set by SetIrnNoText from the APIRNAUTO setting; when it and apUseIrn are true, SaveRec
         /// raises the APIRNNO counter on a new save.
         /// </summary>
         private bool apIrnAuto = false;
         /// <summary>
         /// Set by SetIrnNoText from the APUSEIRN setting; when false, the IRN box and its label
         /// are hidden.
         /// </summary>
         private bool apUseIrn = false;
         /// <summary>
         /// True while the form holds a new document. OpenTrxTb then opens empty tables,
         /// UpdateAllTb also writes the Source, DefValueSetting and SourceAutoNo master tables, and
         /// SaveRec and butSave_Click run their new-document checks.
         /// </summary>
         public bool bAdd = true;
         private System.Windows.Forms.GroupBox groupBox3;
         private System.Windows.Forms.Button butExit;
         private System.Windows.Forms.GroupBox gbDate;
         private System.Windows.Forms.Label label16;
         private System.Windows.Forms.Label label17;
         private System.Windows.Forms.GroupBox gbBatch;
         private System.Windows.Forms.Label label13;
         private System.Windows.Forms.TextBox txtBatchNo;
         private System.Windows.Forms.Button butLookup;
         private System.Windows.Forms.Button butFind;
         private System.Windows.Forms.TextBox txtSource;
         private System.Windows.Forms.Label label3;
         private System.Windows.Forms.Label label1;
         private System.Windows.Forms.Label lblSource;
         private System.Windows.Forms.Button butLookSrc;
         private System.Windows.Forms.TextBox txtDoc;
         private System.Windows.Forms.Button butLookCurrency;
         private System.Windows.Forms.TextBox txtCurrency;
         private System.Windows.Forms.Label label14;
         private System.Windows.Forms.GroupBox gbCurrency;
         private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
         private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
         private System.Windows.Forms.Button butLookCrd;
         private System.Windows.Forms.Button ButLookVen;
         private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
         private Infragistics.Win.UltraWinGrid.UltraGrid ugOrgDoc;
         private Infragistics.Win.UltraWinTabControl.UltraTabControl uTab;
         private System.Windows.Forms.Button butNewBatch;
         private System.Windows.Forms.Button butDelete;
         private System.Windows.Forms.Button butSave;
         private System.Windows.Forms.Button butNew;
         private System.Windows.Forms.Label lblVen;
         private System.Windows.Forms.TextBox txtVen;
         private System.Windows.Forms.TextBox txtTerm;
         private System.Windows.Forms.Label lblTerm;
         private System.Windows.Forms.TextBox NumRate;
         private System.Windows.Forms.TextBox txtIrnNo;
         private System.Windows.Forms.Label label8;
         /// <summary>
         /// Last row chosen in the chart drop-down; ug_AfterCellListCloseUp skips the GL
         /// description lookup while it is still null.
         /// </summary>
         private Infragistics.Win.UltraWinGrid.UltraGridRow uDDRow_Chart;
         private System.Windows.Forms.Label label7;
         private System.Windows.Forms.Label txtBatchDesc;
         internal System.Windows.Forms.Label lblUser;
         private System.Windows.Forms.Label lblMode;
         private System.Windows.Forms.GroupBox groupBox2;
         private System.Windows.Forms.Label lblTotal;
         private System.Windows.Forms.Label lblBGInvTotal;
         private Infragistics.Win.UltraWinGrid.UltraGrid ug;
         private Infragistics.Win.UltraWinGrid.UltraDropDown uDDChart;
         private System.Windows.Forms.GroupBox groupBox1;
         private System.Windows.Forms.Button butDelete2;
         private System.Windows.Forms.Button butNew2;
         private System.Windows.Forms.Button butInsert;
         private System.Windows.Forms.Label label6;
         private System.Windows.Forms.Label label4;
         private System.Windows.Forms.Label label2;
         private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
         private Infragistics.Win.UltraWinGrid.UltraDropDown uDropDownCurr;
         private System.Windows.Forms.Label lblTitle;
         private System.Windows.Forms.DateTimePicker trxDate;
         private System.Windows.Forms.DateTimePicker DocDate;
         private System.Windows.Forms.DateTimePicker DueDate;
         private System.Windows.Forms.Button butNewOrgDoc;
         private int bComplete=0;
         private bool creditPass=false;

         private System.Windows.Forms.Button butDelOrgDoc;
         private System.Windows.Forms.Button butPrint;
         private System.Windows.Forms.Button btnGetDO;
         private System.Windows.Forms.TextBox txtNarra;
         /// <summary>
         /// Set by btnGetDO_Click once delivery-order lines are imported. AddMode(true) keeps the
         /// header boxes while it is set and then clears it. SaveAPHdr marks the header doc_related
         /// when it is true.
         /// </summary>
         private bool checkDO=false;
         /// <summary>
         /// Snapshot of the DMAPNote rows as loaded, independent of later edits. SaveDMAPNote,
         /// IsAllowTigh and DeleteDMAPNote compare against it to find ties that were changed,
         /// removed or added since the load.
         /// </summary>
         private System.Data.DataTable DMAPNoteClone=new System.Data.DataTable();

         private double amountOutstd=0;
         private double sAPHdrAmt = 0;
         private double sAPHdrRate = 0;

		/// <summary>
		/// Designer container for non-visual components; Dispose releases it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only stores the mode and the key values; loading waits for the Load event, where an
		/// existing document is read by these source and doc numbers. The source is assigned before
		/// the doc number because setting txtSource fires txtSource_TextChanged, which can write a
		/// freshly generated number into txtDoc; the later assignment then puts back the number
		/// that was passed in.
		/// </summary>
		public frmAPEntriesUnClose(bool add, string source, string doc)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			bAdd = add;
			txtSource.Text = source;
			txtDoc.Text = doc;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container is released only on an explicit Dispose, not on the finalizer path,
			// following the standard pattern.
			if( disposing )
			{
                if (components != null)
                {
					components.Dispose();
				}
			}
			// The base form releases its own window handle and controls.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmAPEntries));
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.btnGetDO = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtTerm = new System.Windows.Forms.TextBox();
            this.butLookCrd = new System.Windows.Forms.Button();
            this.lblTerm = new System.Windows.Forms.Label();
            this.lblVen = new System.Windows.Forms.Label();
            this.txtNarra = new System.Windows.Forms.TextBox();
            this.txtVen = new System.Windows.Forms.TextBox();
            this.ButLookVen = new System.Windows.Forms.Button();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.butDelOrgDoc = new System.Windows.Forms.Button();
            this.butNewOrgDoc = new System.Windows.Forms.Button();
            this.ugOrgDoc = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gbCurrency = new System.Windows.Forms.GroupBox();
            this.NumRate = new System.Windows.Forms.TextBox();
            this.butLookCurrency = new System.Windows.Forms.Button();
            this.txtCurrency = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtIrnNo = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.butPrint = new System.Windows.Forms.Button();
            this.butFind = new System.Windows.Forms.Button();
            this.butExit = new System.Windows.Forms.Button();
            this.butDelete = new System.Windows.Forms.Button();
            this.butSave = new System.Windows.Forms.Button();
            this.butNew = new System.Windows.Forms.Button();
            this.gbDate = new System.Windows.Forms.GroupBox();
            this.DueDate = new System.Windows.Forms.DateTimePicker();
            this.DocDate = new System.Windows.Forms.DateTimePicker();
            this.trxDate = new System.Windows.Forms.DateTimePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.gbBatch = new System.Windows.Forms.GroupBox();
            this.lblSource = new System.Windows.Forms.Label();
            this.txtSource = new System.Windows.Forms.TextBox();
            this.butLookSrc = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDoc = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtBatchDesc = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.txtBatchNo = new System.Windows.Forms.TextBox();
            this.butNewBatch = new System.Windows.Forms.Button();
            this.butLookup = new System.Windows.Forms.Button();
            this.uTab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblMode = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.uDropDownCurr = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.butInsert = new System.Windows.Forms.Button();
            this.butDelete2 = new System.Windows.Forms.Button();
            this.butNew2 = new System.Windows.Forms.Button();
            this.uDDChart = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.lblTotal = new System.Windows.Forms.Label();
            this.lblBGInvTotal = new System.Windows.Forms.Label();
            this.ug = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugOrgDoc)).BeginInit();
            this.ultraTabPageControl3.SuspendLayout();
            this.gbCurrency.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.gbDate.SuspendLayout();
            this.gbBatch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uTab)).BeginInit();
            this.uTab.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uDropDownCurr)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uDDChart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ug)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
															   this.btnGetDO,
															   this.label2,
															   this.label4,
															   this.label6,
															   this.txtTerm,
															   this.butLookCrd,
															   this.lblTerm,
															   this.lblVen,
															   this.txtNarra,
															   this.txtVen,
															   this.ButLookVen});
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(652, 98);
            // 
            // btnGetDO
            // 
            this.btnGetDO.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnGetDO.Location = new System.Drawing.Point(560, 56);
            this.btnGetDO.Name = "btnGetDO";
            this.btnGetDO.Size = new System.Drawing.Size(80, 24);
            this.btnGetDO.TabIndex = 59;
            this.btnGetDO.Text = "Get DO";
            this.btnGetDO.Click += new System.EventHandler(this.btnGetDO_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 21);
            this.label2.TabIndex = 56;
            this.label2.Text = "Remarks";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 32);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 21);
            this.label4.TabIndex = 55;
            this.label4.Text = "Terms";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 21);
            this.label6.TabIndex = 54;
            this.label6.Text = "Vendor";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTerm
            // 
            this.txtTerm.Location = new System.Drawing.Point(72, 33);
            this.txtTerm.MaxLength = 6;
            this.txtTerm.Name = "txtTerm";
            this.txtTerm.Size = new System.Drawing.Size(72, 20);
            this.txtTerm.TabIndex = 10;
            this.txtTerm.Text = "";
            this.txtTerm.TextChanged += new System.EventHandler(this.txtTerm_TextChanged);
            // 
            // butLookCrd
            // 
            this.butLookCrd.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butLookCrd.Location = new System.Drawing.Point(152, 33);
            this.butLookCrd.Name = "butLookCrd";
            this.butLookCrd.Size = new System.Drawing.Size(20, 20);
            this.butLookCrd.TabIndex = 11;
            this.butLookCrd.Click += new System.EventHandler(this.butLookCrd_Click);
            // 
            // lblTerm
            // 
            this.lblTerm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.lblTerm.BackColor = System.Drawing.SystemColors.Window;
            this.lblTerm.Location = new System.Drawing.Point(184, 33);
            this.lblTerm.Name = "lblTerm";
            this.lblTerm.Size = new System.Drawing.Size(344, 20);
            this.lblTerm.TabIndex = 53;
            this.lblTerm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblVen
            // 
            this.lblVen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.lblVen.BackColor = System.Drawing.SystemColors.Window;
            this.lblVen.Location = new System.Drawing.Point(184, 9);
            this.lblVen.Name = "lblVen";
            this.lblVen.Size = new System.Drawing.Size(344, 20);
            this.lblVen.TabIndex = 52;
            this.lblVen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtNarra
            // 
            this.txtNarra.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.txtNarra.Location = new System.Drawing.Point(72, 57);
            this.txtNarra.MaxLength = 50;
            this.txtNarra.Multiline = true;
            this.txtNarra.Name = "txtNarra";
            this.txtNarra.Size = new System.Drawing.Size(456, 31);
            this.txtNarra.TabIndex = 12;
            this.txtNarra.Text = "";
            // 
            // txtVen
            // 
            this.txtVen.Location = new System.Drawing.Point(72, 9);
            this.txtVen.MaxLength = 6;
            this.txtVen.Name = "txtVen";
            this.txtVen.Size = new System.Drawing.Size(72, 20);
            this.txtVen.TabIndex = 8;
            this.txtVen.Text = "";
            this.txtVen.TextChanged += new System.EventHandler(this.txtVen_TextChanged);
            // 
            // ButLookVen
            // 
            this.ButLookVen.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ButLookVen.Location = new System.Drawing.Point(152, 9);
            this.ButLookVen.Name = "ButLookVen";
            this.ButLookVen.Size = new System.Drawing.Size(20, 20);
            this.ButLookVen.TabIndex = 9;
            this.ButLookVen.Click += new System.EventHandler(this.ButLookVen_Click);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                                this.butDelOrgDoc,
                                                                                                this.butNewOrgDoc,
                                                                                                this.ugOrgDoc});
            this.ultraTabPageControl2.Location = new System.Drawing.Point(2, 21);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(652, 98);
            // 
            // butDelOrgDoc
            // 
            this.butDelOrgDoc.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.butDelOrgDoc.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butDelOrgDoc.Image = ((System.Drawing.Bitmap)(resources.GetObject("butDelOrgDoc.Image")));
            this.butDelOrgDoc.Location = new System.Drawing.Point(602, 34);
            this.butDelOrgDoc.Name = "butDelOrgDoc";
            this.butDelOrgDoc.Size = new System.Drawing.Size(48, 24);
            this.butDelOrgDoc.Text = "Remove";
            this.butDelOrgDoc.TabIndex = 6;
            this.butDelOrgDoc.Click += new System.EventHandler(this.butDelOrgDoc_Click);
            // 
            // butNewOrgDoc
            // 
            this.butNewOrgDoc.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.butNewOrgDoc.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butNewOrgDoc.Image = ((System.Drawing.Bitmap)(resources.GetObject("butNewOrgDoc.Image")));
            this.butNewOrgDoc.Location = new System.Drawing.Point(602, 8);
            this.butNewOrgDoc.Name = "butNewOrgDoc";
            this.butNewOrgDoc.Size = new System.Drawing.Size(48, 24);
            this.butNewOrgDoc.Text = "Add";
            this.butNewOrgDoc.TabIndex = 5;
            this.butNewOrgDoc.Click += new System.EventHandler(this.butNewOrgDoc_Click);
            // 
            // ugOrgDoc
            // 
            this.ugOrgDoc.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.ugOrgDoc.Location = new System.Drawing.Point(16, 8);
            this.ugOrgDoc.Name = "ugOrgDoc";
            this.ugOrgDoc.Size = new System.Drawing.Size(584, 84);
            this.ugOrgDoc.TabIndex = 2;
            this.ugOrgDoc.ClickCellButton += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ugOrgDoc_ClickCellButton);
            this.ugOrgDoc.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugOrgDoc_InitializeLayout);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.AddRange(new System.Windows.Forms.Control[] {
               this.gbCurrency});
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(652, 98);
            // 
            // gbCurrency
            // 
            this.gbCurrency.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.NumRate,
                                                                                      this.butLookCurrency,
                                                                                      this.txtCurrency,
                                                                                      this.label14});
            this.gbCurrency.Location = new System.Drawing.Point(144, 16);
            this.gbCurrency.Name = "gbCurrency";
            this.gbCurrency.Size = new System.Drawing.Size(352, 61);
            this.gbCurrency.TabIndex = 12;
            this.gbCurrency.TabStop = false;
            // 
            // NumRate
            // 
            this.NumRate.Location = new System.Drawing.Point(192, 24);
            this.NumRate.Name = "NumRate";
            this.NumRate.Size = new System.Drawing.Size(80, 20);
            this.NumRate.TabIndex = 18;
            this.NumRate.Text = "1.00";
            this.NumRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // butLookCurrency
            // 
            this.butLookCurrency.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butLookCurrency.Location = new System.Drawing.Point(160, 24);
            this.butLookCurrency.Name = "butLookCurrency";
            this.butLookCurrency.Size = new System.Drawing.Size(20, 20);
            this.butLookCurrency.TabIndex = 17;
            this.butLookCurrency.Click += new System.EventHandler(this.butLookCurrency_Click);
            // 
            // txtCurrency
            // 
            this.txtCurrency.Location = new System.Drawing.Point(104, 24);
            this.txtCurrency.MaxLength = 3;
            this.txtCurrency.Name = "txtCurrency";
            this.txtCurrency.Size = new System.Drawing.Size(54, 20);
            this.txtCurrency.TabIndex = 16;
            this.txtCurrency.Text = "MYR";
            this.txtCurrency.TextChanged += new System.EventHandler(this.txtCurrency_TextChanged);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(40, 24);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(56, 21);
            this.label14.TabIndex = 0;
            this.label14.Text = "Curr/ Rate ";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtIrnNo
            // 
            this.txtIrnNo.Location = new System.Drawing.Point(80, 72);
            this.txtIrnNo.MaxLength = 10;
            this.txtIrnNo.Name = "txtIrnNo";
            this.txtIrnNo.Size = new System.Drawing.Size(168, 20);
            this.txtIrnNo.TabIndex = 19;
            this.txtIrnNo.Text = "";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(24, 72);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(48, 21);
            this.label8.TabIndex = 23;
            this.label8.Text = "Irn No ";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
              this.butPrint,
              this.butFind,
              this.butExit,
              this.butDelete,
              this.butSave,
              this.butNew});
            this.groupBox3.Location = new System.Drawing.Point(685, 68);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(64, 268);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            // 
            // butPrint
            // 
            this.butPrint.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butPrint.Location = new System.Drawing.Point(8, 175);
            this.butPrint.Name = "butPrint";
            this.butPrint.Size = new System.Drawing.Size(48, 39);
            this.butPrint.TabIndex = 28;
            this.butPrint.Click += new System.EventHandler(this.butPrint_Click);
            // 
            // butFind
            // 
            this.butFind.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butFind.Location = new System.Drawing.Point(8, 16);
            this.butFind.Name = "butFind";
            this.butFind.Size = new System.Drawing.Size(48, 39);
            this.butFind.TabIndex = 23;
            this.butFind.Click += new System.EventHandler(this.butFind_Click);
            // 
            // butExit
            // 
            this.butExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butExit.Location = new System.Drawing.Point(8, 216);
            this.butExit.Name = "butExit";
            this.butExit.Size = new System.Drawing.Size(48, 39);
            this.butExit.TabIndex = 27;
            this.butExit.Click += new System.EventHandler(this.butExit_Click);
            // 
            // butDelete
            // 
            this.butDelete.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butDelete.Location = new System.Drawing.Point(8, 137);
            this.butDelete.Name = "butDelete";
            this.butDelete.Size = new System.Drawing.Size(48, 37);
            this.butDelete.TabIndex = 25;
            this.butDelete.Click += new System.EventHandler(this.butDelete_Click);
            // 
            // butSave
            // 
            this.butSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butSave.Location = new System.Drawing.Point(8, 96);
            this.butSave.Name = "butSave";
            this.butSave.Size = new System.Drawing.Size(48, 40);
            this.butSave.TabIndex = 24;
            this.butSave.Click += new System.EventHandler(this.butSave_Click);
            // 
            // butNew
            // 
            this.butNew.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butNew.Location = new System.Drawing.Point(8, 56);
            this.butNew.Name = "butNew";
            this.butNew.Size = new System.Drawing.Size(48, 39);
            this.butNew.TabIndex = 22;
            this.butNew.Click += new System.EventHandler(this.butNew_Click);
            // 
            // gbDate
            // 
            this.gbDate.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.gbDate.Controls.AddRange(new System.Windows.Forms.Control[] {
              this.DueDate,
              this.DocDate,
              this.trxDate,
              this.label7,
              this.label16,
              this.label17});
            this.gbDate.Location = new System.Drawing.Point(472, 40);
            this.gbDate.Name = "gbDate";
            this.gbDate.Size = new System.Drawing.Size(200, 96);
            this.gbDate.TabIndex = 15;
            this.gbDate.TabStop = false;
            // 
            // DueDate
            // 
            this.DueDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DueDate.Location = new System.Drawing.Point(80, 64);
            this.DueDate.Name = "DueDate";
            this.DueDate.Size = new System.Drawing.Size(104, 20);
            this.DueDate.TabIndex = 161;
            // 
            // DocDate
            // 
            this.DocDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DocDate.Location = new System.Drawing.Point(80, 40);
            this.DocDate.Name = "DocDate";
            this.DocDate.Size = new System.Drawing.Size(104, 20);
            this.DocDate.TabIndex = 160;
            // 
            // trxDate
            // 
            this.trxDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.trxDate.Location = new System.Drawing.Point(80, 16);
            this.trxDate.Name = "trxDate";
            this.trxDate.Size = new System.Drawing.Size(104, 20);
            this.trxDate.TabIndex = 159;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 64);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(64, 21);
            this.label7.TabIndex = 13;
            this.label7.Text = "Due Date ";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(8, 14);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(64, 21);
            this.label16.TabIndex = 9;
            this.label16.Text = "Trx. Date ";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(16, 38);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(56, 21);
            this.label17.TabIndex = 8;
            this.label17.Text = "Doc Date ";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // gbBatch
            // 
            this.gbBatch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.gbBatch.Controls.AddRange(new System.Windows.Forms.Control[] {
              this.lblSource,
              this.txtSource,
              this.butLookSrc,
              this.label1,
              this.txtDoc,
              this.label3,
              this.label8,
              this.txtIrnNo});
            this.gbBatch.Location = new System.Drawing.Point(16, 40);
            this.gbBatch.Name = "gbBatch";
            this.gbBatch.Size = new System.Drawing.Size(448, 96);
            this.gbBatch.TabIndex = 14;
            this.gbBatch.TabStop = false;
            // 
            // lblSource
            // 
            this.lblSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.lblSource.BackColor = System.Drawing.SystemColors.Window;
            this.lblSource.Location = new System.Drawing.Point(176, 24);
            this.lblSource.Name = "lblSource";
            this.lblSource.Size = new System.Drawing.Size(256, 20);
            this.lblSource.TabIndex = 51;
            this.lblSource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSource
            // 
            this.txtSource.Location = new System.Drawing.Point(80, 24);
            this.txtSource.MaxLength = 3;
            this.txtSource.Name = "txtSource";
            this.txtSource.Size = new System.Drawing.Size(64, 20);
            this.txtSource.TabIndex = 4;
            this.txtSource.Text = "";
            this.txtSource.TextChanged += new System.EventHandler(this.txtSource_TextChanged);
            // 
            // butLookSrc
            // 
            this.butLookSrc.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butLookSrc.Location = new System.Drawing.Point(152, 24);
            this.butLookSrc.Name = "butLookSrc";
            this.butLookSrc.Size = new System.Drawing.Size(20, 20);
            this.butLookSrc.TabIndex = 5;
            this.butLookSrc.Click += new System.EventHandler(this.butLookSrc_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "Source ";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDoc
            // 
            this.txtDoc.Location = new System.Drawing.Point(80, 48);
            this.txtDoc.MaxLength = 20;
            this.txtDoc.Name = "txtDoc";
            this.txtDoc.Size = new System.Drawing.Size(168, 20);
            this.txtDoc.TabIndex = 6;
            this.txtDoc.Text = "";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 21);
            this.label3.TabIndex = 0;
            this.label3.Text = "Doc. No ";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBatchDesc
            // 
            this.txtBatchDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.txtBatchDesc.BackColor = System.Drawing.SystemColors.Window;
            this.txtBatchDesc.Location = new System.Drawing.Point(480, 8);
            this.txtBatchDesc.Name = "txtBatchDesc";
            this.txtBatchDesc.Size = new System.Drawing.Size(232, 20);
            this.txtBatchDesc.TabIndex = 52;
            this.txtBatchDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtBatchDesc.Visible = false;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(296, 8);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(56, 21);
            this.label13.TabIndex = 1;
            this.label13.Text = "Batch No";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label13.Visible = false;
            // 
            // txtBatchNo
            // 
            this.txtBatchNo.Location = new System.Drawing.Point(360, 8);
            this.txtBatchNo.MaxLength = 5;
            this.txtBatchNo.Name = "txtBatchNo";
            this.txtBatchNo.Size = new System.Drawing.Size(64, 20);
            this.txtBatchNo.TabIndex = 1;
            this.txtBatchNo.Text = "";
            this.txtBatchNo.Visible = false;
            this.txtBatchNo.TextChanged += new System.EventHandler(this.txtBatchNo_TextChanged);
            // 
            // butNewBatch
            // 
            this.butNewBatch.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butNewBatch.Location = new System.Drawing.Point(456, 8);
            this.butNewBatch.Name = "butNewBatch";
            this.butNewBatch.Size = new System.Drawing.Size(20, 20);
            this.butNewBatch.TabIndex = 3;
            this.butNewBatch.Visible = false;
            this.butNewBatch.Click += new System.EventHandler(this.butNewBatch_Click);
            // 
            // butLookup
            // 
            this.butLookup.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butLookup.Location = new System.Drawing.Point(432, 8);
            this.butLookup.Name = "butLookup";
            this.butLookup.Size = new System.Drawing.Size(20, 20);
            this.butLookup.TabIndex = 2;
            this.butLookup.Visible = false;
            this.butLookup.Click += new System.EventHandler(this.butLookup_Click);
            // 
            // uTab
            // 
            this.uTab.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.uTab.Controls.AddRange(new System.Windows.Forms.Control[] {
															   this.ultraTabSharedControlsPage1,
															   this.ultraTabPageControl1,
															   this.ultraTabPageControl2,
															   this.ultraTabPageControl3});
            this.uTab.Location = new System.Drawing.Point(16, 143);
            this.uTab.Name = "uTab";
            this.uTab.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.uTab.Size = new System.Drawing.Size(656, 121);
            this.uTab.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Excel;
            this.uTab.TabIndex = 17;
            ultraTab1.Key = "vendor";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Vendor Info";
            ultraTab2.Key = "orgDoc";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Original Doc";
            ultraTab3.Key = "payment";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "Payment Info";
            this.uTab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
                                                                                           ultraTab1,
                                                                                           ultraTab2,
                                                                                           ultraTab3});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(652, 98);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(760, 30);
            this.lblTitle.TabIndex = 125;
            this.lblTitle.Text = "   AP - Invoice Transaction Entries";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUser
            // 
            this.lblUser.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.lblUser.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblUser.ForeColor = System.Drawing.Color.White;
            this.lblUser.Location = new System.Drawing.Point(528, 0);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(216, 30);
            this.lblUser.TabIndex = 133;
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMode
            // 
            this.lblMode.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.lblMode.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblMode.ForeColor = System.Drawing.Color.White;
            this.lblMode.Location = new System.Drawing.Point(685, 48);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(64, 20);
            this.lblMode.TabIndex = 134;
            this.lblMode.Text = "Mode";
            this.lblMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
              this.uDropDownCurr,
              this.groupBox1,
              this.uDDChart,
              this.lblTotal,
              this.lblBGInvTotal,
              this.ug});
            this.groupBox2.Location = new System.Drawing.Point(16, 264);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(656, 264);
            this.groupBox2.TabIndex = 141;
            this.groupBox2.TabStop = false;
            // 
            // uDropDownCurr
            // 
            this.uDropDownCurr.Cursor = System.Windows.Forms.Cursors.Default;
            this.uDropDownCurr.DisplayMember = "";
            this.uDropDownCurr.Location = new System.Drawing.Point(72, 104);
            this.uDropDownCurr.Name = "uDropDownCurr";
            this.uDropDownCurr.Size = new System.Drawing.Size(424, 64);
            this.uDropDownCurr.TabIndex = 148;
            this.uDropDownCurr.Text = "ultraDropDown1";
            this.uDropDownCurr.ValueMember = "";
            this.uDropDownCurr.Visible = false;
            this.uDropDownCurr.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uDropDownCurr_InitializeLayout);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
              this.butInsert,
              this.butDelete2,
              this.butNew2});
            this.groupBox1.Location = new System.Drawing.Point(584, 16);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(64, 136);
            this.groupBox1.TabIndex = 147;
            this.groupBox1.TabStop = false;
            // 
            // butInsert
            // 
            this.butInsert.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            this.butInsert.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butInsert.Image = ((System.Drawing.Bitmap)(resources.GetObject("butInsert.Image")));
            this.butInsert.Location = new System.Drawing.Point(8, 48);
            this.butInsert.Name = "butInsert";
            this.butInsert.Size = new System.Drawing.Size(48, 40);
            this.butInsert.Text = "Insert";
            this.butInsert.TabIndex = 68;
            this.butInsert.Click += new System.EventHandler(this.butInsert_Click);
            // 
            // butDelete2
            // 
            this.butDelete2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butDelete2.Location = new System.Drawing.Point(8, 88);
            this.butDelete2.Name = "butDelete2";
            this.butDelete2.Size = new System.Drawing.Size(48, 39);
            this.butDelete2.TabIndex = 21;
            this.butDelete2.Click += new System.EventHandler(this.butDelete2_Click);
            // 
            // butNew2
            // 
            this.butNew2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butNew2.Location = new System.Drawing.Point(8, 11);
            this.butNew2.Name = "butNew2";
            this.butNew2.Size = new System.Drawing.Size(48, 39);
            this.butNew2.TabIndex = 20;
            this.butNew2.Click += new System.EventHandler(this.butNew2_Click);
            // 
            // uDDChart
            // 
            this.uDDChart.Cursor = System.Windows.Forms.Cursors.Default;
            this.uDDChart.DisplayMember = "";
            this.uDDChart.Location = new System.Drawing.Point(72, 32);
            this.uDDChart.Name = "uDDChart";
            this.uDDChart.Size = new System.Drawing.Size(424, 64);
            this.uDDChart.TabIndex = 146;
            this.uDDChart.Text = "uDDChart";
            this.uDDChart.ValueMember = "";
            this.uDDChart.Visible = false;
            this.uDDChart.RowSelected += new Infragistics.Win.UltraWinGrid.RowSelectedEventHandler(this.uDDChart_RowSelected);
            this.uDDChart.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uDDChart_InitializeLayout);
            // 
            // lblTotal
            // 
            this.lblTotal.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.lblTotal.BackColor = System.Drawing.Color.Gold;
            this.lblTotal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblTotal.ForeColor = System.Drawing.Color.Black;
            this.lblTotal.Location = new System.Drawing.Point(456, 224);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(120, 20);
            this.lblTotal.TabIndex = 144;
            this.lblTotal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBGInvTotal
            // 
            this.lblBGInvTotal.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.lblBGInvTotal.BackColor = System.Drawing.Color.SteelBlue;
            this.lblBGInvTotal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblBGInvTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblBGInvTotal.ForeColor = System.Drawing.Color.White;
            this.lblBGInvTotal.Location = new System.Drawing.Point(8, 224);
            this.lblBGInvTotal.Name = "lblBGInvTotal";
            this.lblBGInvTotal.Size = new System.Drawing.Size(560, 20);
            this.lblBGInvTotal.TabIndex = 143;
            this.lblBGInvTotal.Text = "                                                                     Total";
            this.lblBGInvTotal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ug
            // 
            this.ug.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
			this.ug.Cursor = System.Windows.Forms.Cursors.Default;
			this.ug.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnBottom;
            this.ug.Location = new System.Drawing.Point(8, 16);
            this.ug.Name = "ug";
            this.ug.Size = new System.Drawing.Size(568, 208);
            this.ug.TabIndex = 141;
            this.ug.AfterRowInsert += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.ug_AfterRowInsert);
            this.ug.AfterCellListCloseUp += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ug_AfterCellListCloseUp);
            this.ug.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ug_AfterCellUpdate);
            this.ug.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ug_InitializeLayout);
            // 
            // frmAPEntries
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(760, 541);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.txtBatchNo,
            this.label13,
            this.butLookup,
            this.butNewBatch,
            this.txtBatchDesc,
            this.lblMode,
            this.lblUser,
            this.lblTitle,
            this.groupBox3,
            this.groupBox2,
            this.gbBatch,
            this.gbDate,
            this.uTab});
            this.Name = "frmAPEntries";
            this.Text = "AP - Entries";
            this.Load += new System.EventHandler(this.frmEntries_Load);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugOrgDoc)).EndInit();
            this.ultraTabPageControl3.ResumeLayout(false);
            this.gbCurrency.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.gbDate.ResumeLayout(false);
            this.gbBatch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uTab)).EndInit();
            this.uTab.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uDropDownCurr)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uDDChart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ug)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The access check waits until the window handle exists. When the menu grants no access,
		/// the form closes itself and then shows the message, so a caller that opened it sees it
		/// close at once.
		/// </summary>
		protected override void CreateHandle()
		{
			// The handle is created before the check runs.
			base.CreateHandle();
			// Access of 0 means no right to open this entry screen at all.
			if(rights.Access==0)
			{
				this.Close();
				ra.ce.common.StdMsgBox.GeneralInfo("Access Denied...");
			}
		}

		/// <summary>
		/// Doubles each single quote so that a value can sit inside a '...' SQL literal; for
		/// example AB'C becomes AB''C. Null becomes an empty string, so a missing value matches
		/// only empty columns.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		#region Form Loader
		/// <summary>
		/// The startup order matters. LoadTable fills the master tables and binds the chart
		/// drop-down, and OpenTrxTb creates the transaction tables. AddMode sets the mode and
		/// reopens those tables. SetMainGrid then binds columns that exist only after both loads.
		/// LoadRec copies the loaded header into the controls only when an existing document was
		/// passed to the constructor.
		/// </summary>
		private void frmEntries_Load(object sender, System.EventArgs e)
		{
			SetUI();
			if (!LoadTable()) Close();
			if (!OpenTrxTb()) Close();
			AddMode(bAdd);
			SetMainGrid();
			if (!bAdd) LoadRec();
		}
		private void butExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		/// <summary>
		/// Starts a blank document only when the user has the New right. AddMode(true) drops the
		/// current rows by reopening empty tables, and the master tables are then loaded again.
		/// </summary>
		private void butNew_Click(object sender, System.EventArgs e)
		{
            if(rights.New==0) 
			{
				ra.ce.common.StdMsgBox.GeneralInfo("Access Denied...");
			}
			else
			{
                AddMode(true);
                LoadTable();
			}
		}
		/// <summary>
		/// Applies the shared look to labels, buttons, group boxes, grids and date pickers, and
		/// marks the key text boxes as mandatory by colour.
		/// </summary>
		private void SetUI()
		{
			ra.ce.common.StandardUI.SetLblUsrPro(ref lblTitle);
			ra.ce.common.StandardUI.SetLblUsrPro(ref lblUser);
			ra.ce.common.StandardUI.SetLblModePro(ref lblMode);
			ra.ce.common.StandardUI.SetLblTotal(ref lblTotal);
			ra.ce.common.StandardUI.SetLblTotalText(ref lblBGInvTotal);
			ra.ce.common.StandardUI.SetFrmPro(this);
			ra.ce.common.StandardUI.SetBtnPro(ref butNew, ref ra.ce.common.frmImage.ImgLst32, 0);
			ra.ce.common.StandardUI.SetBtnPro(ref butFind, ref ra.ce.common.frmImage.ImgLst32, 12);
			ra.ce.common.StandardUI.SetBtnPro(ref butSave, ref ra.ce.common.frmImage.ImgLst32, 1);
			ra.ce.common.StandardUI.SetBtnPro(ref butDelete, ref ra.ce.common.frmImage.ImgLst32, 2);
            ra.ce.common.StandardUI.SetBtnPro(ref butPrint, ref ra.ce.common.frmImage.ImgLst32, 5);
			ra.ce.common.StandardUI.SetBtnPro(ref butExit, ref ra.ce.common.frmImage.ImgLst32, 4);
			ra.ce.common.StandardUI.SetBtnPro(ref ButLookVen, ref ra.ce.common.frmImage.ImgLst16, 0);
			ra.ce.common.StandardUI.SetBtnPro(ref butLookCurrency, ref ra.ce.common.frmImage.ImgLst16, 0);
			ra.ce.common.StandardUI.SetBtnPro(ref butLookSrc, ref ra.ce.common.frmImage.ImgLst16, 0);
			ra.ce.common.StandardUI.SetBtnPro(ref butLookCrd, ref ra.ce.common.frmImage.ImgLst16, 0);
			ra.ce.common.StandardUI.SetBtnPro(ref butNew2, ref ra.ce.common.frmImage.ImgLst32, 0);
			ra.ce.common.StandardUI.SetBtnPro(ref butDelete2, ref ra.ce.common.frmImage.ImgLst32, 2);
			// The group boxes are passed together so that one call styles them all.
			System.Windows.Forms.Control[] gbArr = {gbDate, gbCurrency, gbBatch, groupBox1, groupBox2, groupBox3};
			ra.ce.common.StandardUI.SetGBPro(ref gbArr);
			ra.ce.common.StandardUI.SetUGrid(ref ug);
			ra.ce.common.StandardUI.SetUGrid(ref ugOrgDoc);
			ra.ce.common.StandardUI.SetUDropDown(ref uDDChart);
			ra.ce.common.StandardUI.SetUDropDown(ref uDropDownCurr);
			ra.ce.common.StandardUI.SetDtpPro(ref trxDate);
			ra.ce.common.StandardUI.SetDtpPro(ref DocDate);
            ra.ce.common.StandardUI.SetDtpPro(ref DueDate);
			System.Windows.Forms.Label[] lblArr = {lblVen, lblTerm, lblSource};
			ra.ce.common.StandardUI.SetLblPro(ref lblArr);
			// These six boxes are painted with the mandatory colour; the actual checks are in
			// ChkMustMandatory and ChkMandatory.
			System.Windows.Forms.Control[] txtArr = {txtSource, txtDoc, txtVen, txtTerm, txtCurrency, NumRate};
			ra.ce.common.StandardUI.SetMandatoryField(ref txtArr, ra.ce.common.StandardUI.clrMand);
			// The payment tab holds currency and rate, so it is hidden when the company works in a
			// single currency.
			uTab.Tabs["payment"].Visible = (!ra.ce.fin.finLib.FinancialSetting.bSingleCurr);
			// When IRN numbers are generated automatically, the user cannot type one.
			txtIrnNo.ReadOnly=ra.ce.fin.finLib.DefaultAP.AutoIRN;
		}
				
		/// <summary>
		/// Binds the item grid to HAPItm and attaches two drop-downs. The GL code column draws its
		/// values from the chart list, and the currency column from the currency master table.
		/// LoadTable has already set the chart drop-down's data source, so its "code" column exists
		/// here.
		/// </summary>
		private void SetMainGrid()
		{
			ug.DataSource = ds.Tables["HAPItm"];
			uDDChart.DisplayLayout.Bands[0].Columns["code"].Width = 120;
			uDDChart.DisplayLayout.Bands[0].Columns["code"].Header.Caption = "Code";
			uDDChart.ValueMember = "code";
			uDDChart.DisplayMember = "code";
			// Choosing from the drop-down fills Gl_Code with the chart "code" value, because both
			// ValueMember and DisplayMember are "code".
			ug.DisplayLayout.Bands[0].Columns["Gl_Code"].ValueList = uDDChart;
			ug.DisplayLayout.Bands[0].Columns["Gl_Code"].MaskInput = ra.ce.fin.finLib.FinancialSetting.GLCodeFormat;
			// In Raw mode the cell stores the code without the mask's literal characters, while
			// IncludeBoth shows and copies them.
			ug.DisplayLayout.Bands[0].Columns["Gl_Code"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			ug.DisplayLayout.Bands[0].Columns["Gl_Code"].MaskDataMode=Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			ug.DisplayLayout.Bands[0].Columns["Gl_Code"].MaskClipMode=Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
			ug.DisplayLayout.Bands[0].Columns["Gl_Code"].MaskDisplayMode=Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
			// The currency list is the shared master Currency table, so it needs the Currency()
			// load in LoadTable.
			uDropDownCurr.DataSource = ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.Currency];
			uDropDownCurr.DisplayLayout.Bands[0].Columns["code"].Width = 120;
			uDropDownCurr.DisplayLayout.Bands[0].Columns["code"].Header.Caption = "Currency";	
			uDropDownCurr.ValueMember = "code";
			uDropDownCurr.DisplayMember = "code";
			ug.DisplayLayout.Bands[0].Columns["currency"].ValueList = uDropDownCurr;
		}

        /// <summary>
        /// Switches between new and edit mode, and always reopens the transaction tables first so
        /// that they match the new mode. For edit mode txtSource and txtDoc must already hold the
        /// document's keys, because OpenTrxTb queries by them. The key fields are locked in edit
        /// mode, since they identify the record that was loaded.
        /// </summary>
        private void AddMode(bool add)
        {
            bAdd = add;
            // With `bAdd` just set, new mode gets empty tables and edit mode gets the rows of the
            // current keys; any unsaved rows in `ds` are replaced.
            OpenTrxTb();
            if (add)
            {
                lblMode.Text = ra.ce.common.StdLblMode.New;
                // When a Get DO import has set checkDO, the header boxes keep their values instead
                // of being blanked.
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
                // The DO flag lasts for one reset only.
                checkDO = false;
                butSave.Enabled = true;
                // Refills dates, source, IRN and currency. Setting the source here fires
                // txtSource_TextChanged, which generates the next document number.
                LoadDefaultValue();
            }
            else
            {
                lblMode.Text =  ra.ce.common.StdLblMode.Edit;
                // Tab index 1 is the "Original Doc" tab, the second tab added to uTab.
                if (checkDO == true)
                    uTab.Tabs[1].Visible = false;
            }
            // Delete is offered only for a loaded document; DisablePosted and DocBeenUsed may turn
            // it off again.
            butDelete.Enabled = !add;
            txtSource.ReadOnly = !add;
            txtDoc.ReadOnly = !add;
            butLookSrc.Enabled = add;
        }
        /// <summary>
        /// Reads three rows of the DefValueSetting master table, selected by type: APIRNAUTO
        /// (automatic numbering), APIRNPRE (prefix) and APUSEIRN (IRN in use). When IRN is not
        /// used, the box and label are hidden. When it is used and automatic, the next number is
        /// fetched using the prefix as its key. A missing row shows a message and returns early, so
        /// the flags keep their earlier values.
        /// </summary>
        private void SetIrnNoText()
        {
            System.Data.DataRow dr = null;
            string autoDocTb = "",apIrnPrefix="";

            try
            {
                if (!ra.ce.common.DataUtil.FindRec(ref dr, ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.DefValueSetting], "type = 'APIRNAUTO'"))
                { ra.ce.common.StdMsgBox.GeneralInformation(ra.ce.common.DataUtil.errMsg, "FindRec"); return; }
                // ConvertStrToBool turns the stored setting text into the flag.
                apIrnAuto = ra.ce.common.ConvertUtil.ConvertStrToBool(dr["Def_Value"].ToString());
                if (!ra.ce.common.DataUtil.FindRec(ref dr, ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.DefValueSetting], "type = 'APIRNPRE'"))
                { ra.ce.common.StdMsgBox.GeneralInformation(ra.ce.common.DataUtil.errMsg, "FindRec"); return; }
                apIrnPrefix=dr["Def_Value"].ToString();
                if (!ra.ce.common.DataUtil.FindRec(ref dr, ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.DefValueSetting], "type = 'APUSEIRN'"))
                { ra.ce.common.StdMsgBox.GeneralInformation(ra.ce.common.DataUtil.errMsg, "FindRec"); return; }
                apUseIrn = ra.ce.common.ConvertUtil.ConvertStrToBool(dr["Def_Value"].ToString());

                // Hidden controls stay hidden for the life of the form; nothing in the shown code
                // makes them visible again.
                if (apUseIrn.Equals(false))
                {
                    txtIrnNo.Visible = false;
                    label8.Visible = false;
                    return;
                }
                else
                {
                    // With manual IRN the user types the number, so nothing is generated.
                    if (!apIrnAuto) return;
                    string sPreNo = "";
                    // The prefix is passed where a source code normally goes, so the number comes
                    // from the prefix's own counter; the box is filled only when the call
                    // succeeds.
                    if (ra.ce.fin.finLib.SqlUtil.GetNewDocNo(ref sPreNo, apIrnPrefix))
                        txtIrnNo.Text = sPreNo;
                }
            }
            catch (Exception)
            {
                
            }            
        }

        /// <summary>
        /// Resets a new document to today's dates, a zero total, the default AP source, the IRN
        /// number and the default currency at rate 1.
        /// </summary>
        private void LoadDefaultValue()
        {
            trxDate.Value = System.DateTime.Today;
            DocDate.Value = System.DateTime.Today;
            DueDate.Value = System.DateTime.Today;
            lblTotal.Text = "0.00";
            // Assigning the source fires txtSource_TextChanged, which looks up its description and
            // may write the next document number into txtDoc.
            txtSource.Text = ra.ce.fin.finLib.DefaultAP.EntrySource;
            SetIrnNoText();
            // In single-currency mode the currency controls are hidden but still hold the default
            // currency and rate 1.00.
            bool b = ra.ce.fin.finLib.FinancialSetting.bSingleCurr;
            txtCurrency.Visible = !b;
            NumRate.Visible = !b;
            label14.Visible = !b;
            butLookCurrency.Visible = !b;
            // Setting the currency fires txtCurrency_TextChanged, which may copy a rate from
            // XRate. The next line then sets the rate to 1.00 whatever that lookup returned.
            txtCurrency.Text = ra.ce.fin.finLib.FinancialSetting.sDefaultCurr;
            NumRate.Text = "1.00";
        }

		/// <summary>
		/// Opens the master tables into MasterAdapter.ds in a fixed order: source, AP chart detail,
		/// vendor, chart, exchange rate, currency, finance table, product and default settings. The
		/// first failure shows its error and returns false, so the later tables are not loaded.
		/// </summary>
		private bool LoadTable()
		{
			if (!ra.ce.fin.finMasterLib.MasterOpenTb.Source(ra.ce.common.Profile.pBranch))
			{	ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Source"); return false; }
			// Only chart accounts for "AP" are loaded, and they become the list behind the GL code
			// drop-down.
			if (!ra.ce.fin.finMasterLib.MasterOpenTb.ChartDetail(ra.ce.common.Profile.pBranch, "AP"))
			{	ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.fin.finMasterLib.MasterOpenTb.errMsg); return false; }
			uDDChart.DataSource = ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.ChartDetail];

			if (!ra.ce.fin.finMasterLib.MasterOpenTb.Vendor(ra.ce.common.Profile.pBranch))
			{	ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Vendor"); return false; }
			if (!ra.ce.fin.finMasterLib.MasterOpenTb.Chart(ra.ce.common.Profile.pBranch))
			{	ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Chart"); return false; }
			if (!ra.ce.fin.finMasterLib.MasterOpenTb.XRate())
			{	ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlMaster.GetErrorMsg, "MasterOpenTb.XRate"); return false; }
			if (!ra.ce.fin.finMasterLib.MasterOpenTb.Currency())
			{	ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Currency"); return false; }
			if (!ra.ce.fin.finMasterLib.MasterOpenTb.FinTable())
			{	ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Fin_Table"); return false; }
			if (!ra.ce.fin.finMasterLib.MasterOpenTb.Product(ra.ce.common.Profile.pBranch ))
			{	ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Product"); return false;}
			// The default settings loaded here are what SetIrnNoText and SaveRec search for the
			// IRN rows.
			if (!ra.ce.fin.finMasterLib.MasterOpenTb.DefValueSetting(ra.ce.common.Profile.pBranch))
			{	ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.ParaSetting"); return false; }
			return true;
		}

		/// <summary>
		/// Reloads the four transaction tables and the delivery-order tables into `ds`, returning
		/// false at the first table that fails to open. In new mode each query uses "top 0", which
		/// returns no rows but still gives the table its columns, so NewRow and the adapters work.
		/// In edit mode each query selects the rows of this branch, source and document number.
		/// </summary>
		private bool OpenTrxTb()
		{
			string sql;
            bool bPosted = false;
			if (bAdd) sql = "Select top 0 * from DMAPBoth";
			else sql = "Select * From DMAPBoth where branch='" + ra.ce.common.Profile.pBranch + "'  and source = '" + SqlText(txtSource.Text) + "' and doc_no = '" + SqlText(txtDoc.Text) + "'";
            // Each Set...Adapter call prepares the shared adapter that OpenTable fills and that
            // UpdateAllTb later uses to write the same table.
            ra.ce.fin.apLib.APAdapter.SetDMAPBothAdapter();
            if(!ra.ce.common.ceSqlMethod.sqlFinance.OpenTable("DMAPBoth", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adDMAPBoth) )
				{ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "DMAPBoth"); return false; }
            else
            {
                if (ds.Tables["DMAPBoth"].Rows.Count > 0)
                    bPosted = ra.ce.common.ConvertUtil.ConvertObjToBool(ds.Tables["DMAPBoth"].Rows[0]["ap_posted"]);               
            }
			if (bAdd) sql = "Select top 0 * From HAPHdr";
			else sql = "Select * from HAPHdr where branch = '" + ra.ce.common.Profile.pBranch + "' AND source = '" + SqlText(txtSource.Text) + "' and doc_no = '" + SqlText(txtDoc.Text) + "'";
            ra.ce.fin.apLib.APAdapter.SetHAPHdrAdapter();
            if(!ra.ce.common.ceSqlMethod.sqlFinance.OpenTable("HAPHdr", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adHAPHdr) )
				{ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "HAPHdr"); return false; }
			// Lines come back in line_no order, so the grid shows them in entry order.
			if (bAdd) sql = "Select top 0 * from HAPItm";
            else sql = "Select * from HAPItm where branch = '" + ra.ce.common.Profile.pBranch + "' AND source = '" + SqlText(txtSource.Text) + "' and doc_no = '" + SqlText(txtDoc.Text) + "' order by line_no ASC";
            ra.ce.fin.apLib.APAdapter.SetHAPItmAdapter();
            if (!ra.ce.common.ceSqlMethod.sqlFinance.OpenTable("HAPItm", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adHAPItm))
			{ ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "HAPItm"); return false; }
			// The grid is rebound because OpenTable may have replaced the table object that the
			// grid was bound to.
			ug.DataSource = ds.Tables["HAPItm"];

             if (bAdd) sql = "Select top 0 * from DMAPNote";
            else
            {
                // An invoice looks up the notes tied to it through inv_source and inv_doc. A debit
                // or credit note looks up the invoices it is tied to through note_source and
                // note_doc. Both queries keep only doc_type D or C.
                if (ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text).Equals("I"))
                {
                    sql = "Select * from DMAPNote where branch = '" + ra.ce.common.Profile.pBranch + "' AND " +
                        "inv_source = '" + SqlText(txtSource.Text) + "' and inv_doc = '" + SqlText(txtDoc.Text) + "' and (doc_type='D' or doc_type='C')";
                }
                else
                {
                    sql = "Select * from DMAPNote where branch = '" + ra.ce.common.Profile.pBranch + "' AND " +
                        "note_source = '" + SqlText(txtSource.Text) + "' and note_doc = '" + SqlText(txtDoc.Text) + "' and (doc_type='D' or doc_type='C')";
                }

            }
            ra.ce.fin.apLib.APAdapter.SetDMAPNoteAdapter();
            if (!ra.ce.common.ceSqlMethod.sqlFinance.OpenTable("DMAPNote", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adDMAPNote))
			{ ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "DMAPNote"); return false; }
			ugOrgDoc.DataSource = ds.Tables["DMAPNote"];
             // Copy takes the schema and the data as loaded, so this baseline keeps the original
             // tie amounts while the grid edits the live table.
             DMAPNoteClone=ds.Tables["DMAPNote"].Copy();
             // The delivery-order tables are reloaded each time, so Get DO lists only lines that
             // are still uninvoiced in the database.
             if(!LoadDOHdrTable()) return false;
             if(!LoadDOItmTable()) return false;
			
             return true;
			
		}

        /// <summary>
        /// Loads this branch's purchase-order headers that have no invoice yet, meaning inv_source
        /// and inv_docno are both null or empty.
        /// </summary>
        private bool LoadPOHdrTable()
        {
            sql = "Select * From POHdr Where Branch='" + ra.ce.common.Profile.pBranch + "' and (inv_source is null or inv_source = '') and (inv_docno is null or inv_docno = '')";
            ra.ce.fin.apLib.APAdapter.SetPOHdrAdapter();
            if (!ra.ce.common.ceSqlMethod.sqlFinance.OpenTable("POHdr", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adPOHdr))
            { ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "POHdr"); return false;}
            return true;
        }
		#endregion

		#region Button Events
		private void butLookup_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Offers only this branch's AP sources. Writing the choice into txtSource fires
		/// txtSource_TextChanged, which refreshes the description and the document number.
		/// </summary>
		private void butLookSrc_Click(object sender, System.EventArgs e)
		{
			if (ra.ce.fin.finMasterLib.MasterLookupTb.Source(ra.ce.common.Profile.pBranch, "AP")) txtSource.Text = ra.ce.fin.finMasterLib.MasterLookupTb.sReturn;
		}
		
        /// <summary>
        /// A chosen currency fires txtCurrency_TextChanged, which replaces the rate with the XRate
        /// entry or 1.00.
        /// </summary>
        private void butLookCurrency_Click(object sender, System.EventArgs e)
        {
            if (ra.ce.fin.finMasterLib.MasterLookupTb.Currency()) txtCurrency.Text = ra.ce.fin.finMasterLib.MasterLookupTb.sReturn;
        }

        /// <summary>
        /// A chosen vendor fires txtVen_TextChanged, which also replaces the credit term with the
        /// vendor's default.
        /// </summary>
        private void ButLookVen_Click(object sender, System.EventArgs e)
        {
            if (ra.ce.fin.finMasterLib.MasterLookupTb.Vendor()) txtVen.Text = ra.ce.fin.finMasterLib.MasterLookupTb.sReturn;
        }
		
		/// <summary>
		/// A chosen credit term fires txtTerm_TextChanged, which shows its description.
		/// </summary>
		private void butLookCrd_Click(object sender, System.EventArgs e)
		{
			if (ra.ce.fin.finMasterLib.MasterLookupTb.CreditTerm()) txtTerm.Text = ra.ce.fin.finMasterLib.MasterLookupTb.sReturn;
		}

		private void butNewBatch_Click(object sender, System.EventArgs e)
		{
		}

        /// <summary>
        /// Ties another document to this one. frmOrgDoc is filtered by the current vendor and doc
        /// type. When the chosen source and doc number are not yet in DMAPNote, a new tie row is
        /// added with this document as the note side. The rate is taken from the chosen document's
        /// DMAPBoth row when that read succeeds, and is 1 when it fails. A successful read that
        /// finds no row leaves it at 0.
        /// </summary>
        private void butNewOrgDoc_Click(object sender, System.EventArgs e)
        {
            dAmt = System.Convert.ToDouble(lblTotal.Text);
            string docType = ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text);
            frmOrgDoc fo = new frmOrgDoc();
            fo.sVendor1 = txtVen.Text;
            fo.sSourceChk = ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text);
            fo.ShowDialog();
            if(fo.bSelected)
            {				
                string select = " inv_source = '" + fo.sSource + "' and inv_doc = '" + fo.sDoc + "'";

                System.Data.DataRow[] Rows = ds.Tables["DMAPNote"].Select(select);
                // The same source and doc pair is tied only once; a repeat pick is reported and
                // not added.
                if(Rows.Length==0)
                {
                    System.Data.DataRow  row = ds.Tables["DMAPNote"].NewRow();
                    row["branch"] = ra.ce.common.Profile.pBranch;
                    row["inv_source"] = fo.sSource;
                    row["inv_doc"] = fo.sDoc;
                    row["vendor"] = txtVen.Text;
                    row["note_source"] = txtSource.Text;
                    row["note_doc"] = txtDoc.Text;
                    // The note date is stored as text in day/abbreviated-month/year form, the same
                    // form used for note_doc_date elsewhere in this form.
                    row["note_doc_date"]=DocDate.Value.ToString("dd/MMM/yyyy");
                    string selectDate="";
                    double invRate = 0;
                    if(GetInvDocDateRate(fo.sSource,fo.sDoc,ref selectDate,ref invRate)) 
                    {
                        row["rate"] = invRate;
                    }
                    else
                    {
                        row["rate"] = 1;
                    }
                    row["doc_type"]=docType;
                    // For a credit note the tie is stored negative, so a picked amount of 150
                    // becomes -150; for other types it keeps the picked sign.
                    if(ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text).Equals("C")) row["amount"] = -fo.dNoteAmt; else row["amount"]=fo.dNoteAmt;
                    bool bFullPaid=false;
                    // When the outstanding query fails, the method returns and no tie row is
                    // added.
                    if(!IsInvFullyPaid(ra.ce.common.Profile.pBranch,fo.sSource,fo.sDoc,txtVen.Text,ref bFullPaid)) return;
                    // is_open receives the fully-paid result: true when the tied document had
                    // nothing outstanding at the time of the pick.
                    row["is_open"]=bFullPaid;
                    row["match_by"]=ra.ce.common.Profile.pUser;
                    ds.Tables["DMAPNote"].Rows.Add(row);
                }
                else
                    ra.ce.common.StdMsgBox.GeneralErr("The selected Invoice is already existed in the list","Existing Data");

            }
        }
        /// <summary>
        /// Computes the outstanding balance of one document as amount + note_amt - paid_amt in
        /// DMAPBoth. For example 1000 + (-200) - 800 = 0, so bFullPaid becomes true. The test is
        /// exact, so any remainder at all counts as unpaid. The result goes back through bFullPaid,
        /// and the return value only reports whether the query ran.
        /// </summary>
        private bool IsInvFullyPaid(string branch,string source,string doc,string vendor,ref bool bFullPaid)
        {
            bool bOk = false;
            double amount = 0;
            try
            {
                string sql="";
                sql="Select (amount + note_amt - paid_amt) from DMAPBoth "+
                    "where branch = '"+ ra.ce.common.Profile.pBranch +"' and "+
                    "source = '"+ SqlText(source) +"' and doc_no = '"+ SqlText(doc)+"' and vendor = '"+SqlText(vendor) +"'";

                // ExecuteScalar writes the single value of the query into `amount`.
                if (!ra.ce.common.ceSqlMethod.sqlFinance.ExecuteScalar(sql, ref amount))
                {
                    ra.ce.common.StdMsgBox.GeneralErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "GetOutstand");
                    return bOk;
                }
                bFullPaid=(amount==0);//paid=true when theres no outstd amt
                bOk=true;
            }
            catch(Exception x)
            {
                ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "IsInvFullyPaid");
                bOk = false;
            }
            return bOk;
        }
        /// <summary>
        /// Reads the tied document's DMAPBoth row into a `ds` table named "inv" and returns its
        /// document date, formatted with the system date format, and its rate. It returns true even
        /// when no row matches, leaving both outputs as they were passed in.
        /// </summary>
        private bool GetInvDocDateRate(string Source,string Doc,ref string docDate,ref double rate)
        {
            bool bOk = false;
            try
            {
                string sql="Select * from DMAPBoth "+
                    "where source = '"+ SqlText(Source) +"' and doc_no='"+ SqlText(Doc)+"'";
                // The general adapter is prepared for this ad-hoc read so that it does not take
                // over the DMAPBoth adapter used for saving.
                ra.ce.fin.apLib.APAdapter.SetGeneralAd();
                if (!ra.ce.common.ceSqlMethod.sqlFinance.OpenTable("inv", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adGeneral))
                {
                    ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "inv");
                    return bOk;
                }
                if(ds.Tables["inv"].Rows.Count>0) 
                {
                    docDate=ra.ce.common.ConvertUtil.ConvertObjToDateTime(ds.Tables["inv"].Rows[0]["doc_date"]).ToString(ra.ce.common.SystemSetting.DateFormat);
                    rate=ra.ce.common.ConvertUtil.ConvertObjToDouble(ds.Tables["inv"].Rows[0]["rate"]);
                }
                bOk=true;
            }
            catch(Exception x)
            {
                ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "GetInvDocDateRate");
                bOk = false;
            }
            return bOk;
        }
        /// <summary>
        /// Removes the selected ties. The rows they are bound to are deleted from DMAPNote, and
        /// SaveDMAPNote later treats those ties as removed because it no longer finds them in the
        /// live table.
        /// </summary>
        private void butDelOrgDoc_Click(object sender, System.EventArgs e)
        {
            ugOrgDoc.DeleteSelectedRows();
        }

        /// <summary>
        /// Adds an empty item line when the user has the New right and both source and doc number
        /// are filled. The line takes the next line number, the vendor and the header currency and
        /// rate. "999" is the fixed batch number this form gives to every item, header and
        /// open-item row.
        /// </summary>
        private void butNew2_Click(object sender, System.EventArgs e)
        {
            if(rights.New==0)
            {
                ra.ce.common.StdMsgBox.GeneralInfo("Access Denied...");
            }
            else
            {
                // Without a source and doc number the line would have no keys to link it to the
                // header.
                if (!ChkMustMandatory()) return;
            System.Data.DataRow row = ds.Tables["HAPItm"].NewRow();
            row["branch"] = ra.ce.common.Profile.pBranch;
            row["batch_no"] = "999";
            row["source"] = txtSource.Text;
            row["doc_no"] = txtDoc.Text;
            row["vendor"] = txtVen.Text;
            row["line_no"] = ra.ce.common.DataUtil.GetMaxLineNo(ds.Tables["HAPItm"], "line_no");
            row["currency"] = txtCurrency.Text;
            row["rate"]=ra.ce.common.ConvertUtil.ConvertStrToDouble(NumRate.Text);
            row["amount"] = 0;
            ds.Tables["HAPItm"].Rows.Add(row);
            }
        }

        /// <summary>
        /// Removes the selected item lines after the grid's own confirmation prompt, when the user
        /// has the Delete right; the bound HAPItm rows are deleted with them.
        /// </summary>
        private void butDelete2_Click(object sender, System.EventArgs e)
        {
            if(rights.Delete==0)
            {
                ra.ce.common.StdMsgBox.GeneralInfo("Access Denied...");
            }
            else        
            ug.DeleteSelectedRows(true);
        }
        #endregion

        #region Method
        private int GetMaxLineNo()
        {
            int mpline = 0;
            for (int i = 0; i < ds.Tables["HAPItm"].Rows.Count; i++)
            {
                if (ds.Tables["HAPItm"].Rows[i].RowState == System.Data.DataRowState.Deleted) continue;
                if (mpline < int.Parse(ds.Tables["HAPItm"].Rows[i]["line_no"].ToString()))
                    mpline = int.Parse(ds.Tables["HAPItm"].Rows[i]["line_no"].ToString());
            }
            return mpline + 1;
        }
        #endregion

        #region Save Function
        /// <summary>
        /// Runs the save in order: confirmation, Edit right, closed-period check on the document
        /// date, key fields, completeness, unique keys for a new document, tie total, then SaveRec.
        /// An incomplete entry can still be saved after the user agrees, but posting is then not
        /// offered. After a successful save the form resets to a blank new document.
        /// </summary>
        private void butSave_Click(object sender, System.EventArgs e)
        {
            if (DialogResult.No == MessageBox.Show("Are you sure you want to save, once saved data is not allow to edit?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question)) return;
            else if (rights.Edit == 0)
            {
                ra.ce.common.StdMsgBox.GeneralInfo("Access Denied...");
                return;
            }
            // The accounting period is judged by the document date, not the transaction date.
            if (ra.ce.fin.finLib.SqlUtil.IsPeriodClose("AP", ra.ce.common.ConvertUtil.ConvertObjToDateTime(DocDate.Value)))
            {
                ra.ce.common.StdMsgBox.GeneralErr(ra.ce.fin.finLib.SqlUtil.sErrMsg, "IsPeriodClose");
                return;
            }
            if (!ChkMustMandatory()) return;
            bool complete = ChkMandatory();
            if (!complete)
            {
                // The user may choose to save an entry that failed the completeness check.
                if (!ra.ce.common.StdMsgBox.SaveEntryNotCompleted()) return;
            }

            if (bAdd)
            {
                // ChkPrimary may replace the typed document number with the next free one when the
                // user accepts it, and the saved rows then carry that number.
                if (!ChkPrimary(txtDoc, txtSource.Text.Trim())) return;
                // The IRN number is checked against the IRN prefix in the same way, when the AP
                // defaults use IRN numbers.
                if (ra.ce.fin.finLib.DefaultAP.UseIRNNo) if (!ChkPrimary(txtIrnNo, ra.ce.fin.finLib.DefaultAP.IRNPre.Trim())) return;
            }
            // Item and tie totals are compared only when the document has at least one tie.
            if (ugOrgDoc.Rows.Count > 0)
            {
                if (!ChkTightTotal()) return;
            }
            if (SaveRec(complete))
            {
                ra.ce.common.StdMsgBox.SaveSuccess();
                // Posting is offered straight after saving only when AP auto-update is on and the
                // entry passed ChkMandatory.
                if (ra.ce.fin.finLib.DefaultAP.APAutoUpdate)
                {
                    if (complete)
                    {
                        bool b = ra.ce.common.StdMsgBox.PostingDocConfirm();
                        if (b)
                        {
                            string sBranch = ra.ce.common.Profile.pBranch;
                            string sSrc = txtSource.Text;
                            string sDoc = txtDoc.Text;
                            string sVendor = txtVen.Text;
                            PostGL pos = new PostGL();
                            // Posting works from the saved keys, not from the rows in `ds`, and a
                            // failure is reported without undoing the save.
                            if (!pos.Start(sBranch, sSrc, sDoc, sVendor))
                                ra.ce.common.StdMsgBox.GeneralErr("There is and error found during posting of \n\n" + sSrc + " - " + sDoc + "\n\nError Message : " + pos.errMsg, "PostDoc");
                        }
                    }
                }
                // The form is reset even when posting failed, because the document itself is
                // already saved.
                AddMode(true);
            }
        }

        /// <summary>
        /// Builds every pending change in memory first (items, note ties, header, open-item row,
        /// vendor outstanding) and only then writes them in one transaction through UpdateAllTb. If
        /// any step returns false, nothing has reached the database, but rows already changed in ds
        /// stay changed in memory, except the credit-note item negation, which is reversed.
        /// </summary>
        private bool SaveRec(bool bComplete)
        {
            bool bOk = false;
            double dOldAmt = 0;
            double dHdrAmt = 0;
            double dTightAmt =0;
            bool bUpdateNote=true;
            bool bItmNegated = false;
            try
            {
                 // For a debit or credit note, every tie is first checked so that it does not take
                 // more than its invoice still owes.
                 if (!ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text).Equals("I"))
                     if (!checkBudget()) return false;

                 // The header amount is worked out from the item grid using the header rate and
                 // the doc type; a false result stops the save before anything changes.
                 if (!ra.ce.fin.finLib.FinUtil.calculateAmount(ref ug, ref dHdrAmt, ra.ce.common.ConvertUtil.ConvertStrToDouble(NumRate.Text), ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text)))
                {
                    bOk = false; return bOk;
                }
                 // Formatting with AmountFormat and parsing back rounds the amount the way it will
                 // be shown. With a two-decimal format, 100.456 becomes "100.46" and then 100.46.
                 string stAmt = dHdrAmt.ToString(ra.ce.fin.finLib.FinancialSetting.AmountFormat);
                 dHdrAmt = ra.ce.common.ConvertUtil.ConvertStrToDouble(stAmt);
                if (!SaveAPItm()) return bOk;
                // From here on, credit-note item amounts in `ds` have been negated, so the finally
                // block must turn them back if the save fails.
                bItmNegated = true;
                // OpenTableAppend adds rows to TightInvoice, so it is emptied first; only the
                // invoices touched by this attempt are then written.
                if (ds.Tables.Contains("TightInvoice")) ds.Tables["TightInvoice"].Clear();
                if (!SaveDMAPNote(ref dTightAmt,ref bUpdateNote)) return bOk;
                // dOldAmt receives the previously saved amount, so the vendor's
                // outstanding total can be moved by the difference.
                if (!SaveAPHdr(bComplete, ref dOldAmt, dHdrAmt)) return bOk;
                // SaveDMAPNote has summed the tie amounts into dTightAmt, and SaveDMAPBoth turns
                // that sum into this note's note_amt unless bUpdateNote was cleared.
                if (!SaveDMAPBoth(dHdrAmt,ref dTightAmt,ref bUpdateNote)) return bOk;
                // The vendor table is copied into `ds` so that UpdateAllTb can write the vendor
                // changes inside the same transaction. When a clone from an earlier save is
                // already in `ds`, that older table is the one kept.
                dt = ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.Vendor].Copy();
                dt.TableName="Vendor_Clone";
                if (!ds.Tables.Contains("Vendor_Clone"))
                    ds.Tables.Add(dt);
                if (!ra.ce.fin.finLib.SqlUtil.UpdateVenTtlOut(ra.ce.common.Profile.pBranch, txtVen.Text, dOldAmt, dHdrAmt))
                { ra.ce.common.StdMsgBox.GeneralInfo(ra.ce.fin.finLib.SqlUtil.sErrMsg); return bOk; }
                if (bAdd)
                {
                    if (apUseIrn.Equals(true))
                    {
                        if (apIrnAuto.Equals(true))
                        {
                            System.Data.DataRow dr = null;
                            if (!ra.ce.common.DataUtil.FindRec(ref dr, ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.DefValueSetting], "type = 'APIRNNO'"))
                            { ra.ce.common.StdMsgBox.GeneralInformation(ra.ce.common.DataUtil.errMsg, "FindRec"); return false; }
                            // Raises the stored IRN counter by one on the master settings row.
                            // UpdateAllTb writes DefValueSetting only for a new document. A
                            // counter that is not a whole number throws and is caught below.
                            dr["Def_Value"] = int.Parse(dr["Def_Value"].ToString()) + 1;
                        }
                    }
                }
                // Nothing reaches the database before this call, and its transaction either writes
                // every table or rolls back.
                bOk = UpdateAllTb();
            }
            catch (Exception x)
            {
                ra.ce.common.StdMsgBox.UpdateError("SaveRec", x.Source + "\n" + x.Message);
                bOk = false;
            }
            finally
            {
                // The amounts are negated back only when SaveAPItm has already run, the save
                // failed and the document is a credit note, so the grid again shows the amounts
                // the user typed.
                if (!bOk && bItmNegated && ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text).Equals("C"))
                {
                    for (int i = 0; i < ds.Tables["HAPItm"].Rows.Count; i++)
                    {
                        if (ds.Tables["HAPItm"].Rows[i].RowState == System.Data.DataRowState.Deleted) continue;
                        ds.Tables["HAPItm"].Rows[i]["amount"] = -ra.ce.common.ConvertUtil.ConvertObjToDouble(ds.Tables["HAPItm"].Rows[i]["amount"]);
                    }
                }
            }
            
            return bOk;
        }
        /// <summary>
        /// Checks that a tie amount does not push its invoice below zero. When editing, the amount
        /// this note had already tied to that invoice, taken from DMAPNoteClone, is added back into
        /// the outstanding so that the note is not counted twice. For example, the database shows
        /// 500 outstanding including an earlier tie of -200, so the test uses 700: a tie of -700
        /// passes and a tie of -750 fails. bFullPaid is not changed.
        /// </summary>
        private bool IsAllowTigh(string branch,string source,string doc,string vendor, double valueAMt,ref bool bFullPaid)
        {
            bool bOk = false;
            double amount = 0;
            double orgAmt = 0;
            System.Data.DataRow[] Rows=null;
            try
            {
                string sql="";
                if(!bAdd)
                {
                    System.Data.DataTable dTb=DMAPNoteClone;
                    Rows = dTb.Select("inv_source = '" + source + "' and inv_doc='" + doc +
                        "' and note_source='" + txtSource.Text +
                        "' and note_doc ='" + txtDoc.Text +
                        "' and branch ='" + ra.ce.common.Profile.pBranch +
                        "' and vendor ='" + vendor + "'");
                    // A tie that was added after loading has no baseline row, so nothing is added
                    // back for it.
                    if (Rows.Length > 0) orgAmt = ra.ce.common.ConvertUtil.ConvertStrToDouble(Rows[0]["amount"].ToString());
                    else orgAmt = 0;

                }
                sql="Select (amount + note_amt - paid_amt-("+ orgAmt +")) from DMAPBoth "+
                    "where branch = '"+ ra.ce.common.Profile.pBranch +"' and "+
                    "source = '"+ SqlText(source) +"' and doc_no = '"+ SqlText(doc)+"' and vendor = '"+SqlText(vendor) +"'";
                if (!ra.ce.common.ceSqlMethod.sqlFinance.ExecuteScalar(sql, ref amount))
                {
                    ra.ce.common.StdMsgBox.GeneralErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "GetOutstand");
                    return bOk;
                }
                // The tie amount and the remaining balance must add up to zero or more for the tie
                // to pass.
                if (valueAMt + amount < 0)
                {
                    ra.ce.common.StdMsgBox.GeneralErr("Tigh amount limit more than actual amount limit", "Amount");
                }
                else
                    bOk = true;
            }
            catch(Exception x)
            {
                ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "IsInvFullyPaid");
                bOk = false;
            }
            return bOk;
        }
        /// <summary>
        /// Runs IsAllowTigh on each row of the ties grid and stops at the first one that fails; a
        /// note with no ties passes. The values are read from the cells' display text.
        /// </summary>
        private bool checkBudget()
        {
            bool bOk = false;
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow r in ugOrgDoc.Rows)
            {
                bool bFullPaid=false;
                if(!IsAllowTigh(ra.ce.common.Profile.pBranch ,r.Cells["inv_source"].Text,r.Cells["inv_doc"].Text,txtVen.Text,ra.ce.common.ConvertUtil.ConvertStrToDouble(r.Cells["amount"].Text),ref bFullPaid)) return false;
            }
            bOk = true ;
            return bOk;
        }
        /// <summary>
        /// Stamps the header keys, the vendor, the branch and batch "999" onto every live item
        /// line, so lines entered before the keys changed still belong to this document.
        /// Credit-note amounts are negated so that they are stored negative, for example 100
        /// becomes -100. LoadRec reverses this on load.
        /// </summary>
        private bool SaveAPItm()
        {
            bool bOk = false;
            try
            {
                for (int i = 0; i < ds.Tables["HAPItm"].Rows.Count; i++)
                {
                    if (ds.Tables["HAPItm"].Rows[i].RowState == System.Data.DataRowState.Deleted) continue;
                    if (ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text).Equals("C")) ds.Tables["HAPItm"].Rows[i]["amount"] = -ra.ce.common.ConvertUtil.ConvertObjToDouble(ds.Tables["HAPItm"].Rows[i]["amount"]);
                    ds.Tables["HAPItm"].Rows[i]["source"] = txtSource.Text;
                    ds.Tables["HAPItm"].Rows[i]["doc_no"] = txtDoc.Text;
                    ds.Tables["HAPItm"].Rows[i]["batch_no"] = "999";
                    ds.Tables["HAPItm"].Rows[i]["vendor"] = txtVen.Text;
                    ds.Tables["HAPItm"].Rows[i]["branch"] = ra.ce.common.Profile.pBranch;
                }
                bOk = true;
            }
            catch (Exception x)
            { bOk = false; ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "SaveAPItm"); }
            return bOk;
        }
		
        /// <summary>
        /// Creates the header row on first save or updates the one already loaded. dOldAmt is the
        /// amount before this change, and stays 0 for a new document.
        /// </summary>
        private bool SaveAPHdr(bool bComplete, ref double dOldAmt,double dNewAmt )
        {
            bool bOk = false;
            try
            {
                System.Data.DataRow dr = null;
                if (ds.Tables["HAPHdr"].Rows.Count > 0) { dr = ds.Tables["HAPHdr"].Rows[0]; 
                    // The old amount is in document currency, the same terms as the new one.
                    dOldAmt = ra.ce.common.ConvertUtil.ConvertObjToDouble(dr["amount"]); }
                else
                {
                    // A new header starts with nothing paid, no PO link, the creating user and the
                    // doc type of its source.
                    dr = ds.Tables["HAPHdr"].NewRow();
                    dr["branch"] = ra.ce.common.Profile.pBranch;
                    dr["batch_no"] = "999";
                    dr["source"] = txtSource.Text;
                    dr["created_by"] = ra.ce.common.Profile.pUser;
                    dr["Doc_No"] = txtDoc.Text;
                    dr["paid_amt"] = 0;
                    dr["po_related"] = false;
                    dr["doc_type"] = ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text);
                }
                // The fields below are overwritten on every save, so an edit replaces them with
                // the values in the controls.
                dr["vendor"] = txtVen.Text;
                dr["trx_date"] = trxDate.Value;
                dr["doc_date"] = DocDate.Value;
                dr["term_code"] = txtTerm.Text;
                dr["due_date"] = DueDate.Value;
                dr["job_related"] = 0;
                dr["curr"] = txtCurrency.Text;
                // The rate is stored from the text box, so whatever the box holds goes into the
                // column.
                dr["rate"] = NumRate.Text;
                dr["amount"] = dNewAmt;
                dr["irn_no"] = txtIrnNo.Text;
                dr["remark"] = txtNarra.Text;
                dr["fr_module"] = "AP";
                // doc_related is set only after a DO import; otherwise the column keeps its loaded
                // or default value.
                if (checkDO) dr["doc_related"] = true;
                // Only a new row needs adding; a loaded row was changed in place.
                if (ds.Tables["HAPHdr"].Rows.Count == 0) ds.Tables["HAPHdr"].Rows.Add(dr);
                bOk = true;
            }
            catch (Exception x)
            {
                ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "SaveAPHdr"); bOk = false;
            }
            return bOk;
        }
        
        /// <summary>
        /// Keeps this document's open-item row in step with the header. A new row starts unpaid
        /// with no payments or notes and ap_posted set. For a debit or credit note, note_amt
        /// becomes the negative of the tie total, or 0 when SaveDMAPNote cleared bUpdateNote. The
        /// row is then marked paid once amount + note_amt - paid_amt reaches exactly 0; for example
        /// -300 + 300 - 0 = 0 sets paid and stamps the document date.
        /// </summary>
        private bool SaveDMAPBoth(double dNewAmt,ref double dTightAmt,ref bool bUpdateNote)
		{
			bool bOk = false;
			try
			{
				System.Data.DataRow dr = null;
                if (ds.Tables["DMAPBoth"].Rows.Count > 0) dr = ds.Tables["DMAPBoth"].Rows[0];
				else
				{
					dr = ds.Tables["DMAPBoth"].NewRow();
                    dr["branch"] = ra.ce.common.Profile.pBranch;
					dr["batch_no"] = "999";
					dr["source"] = txtSource.Text;
					dr["doc_no"] = txtDoc.Text;
					dr["paid"] = 0;
					dr["paid_amt"] = 0;
					dr["note_amt"] = 0;
					dr["fr_module"] = "AP";
					dr["ap_posted"] = 1;
				}
				dr["vendor"] = txtVen.Text;
                dr["doc_type"] = ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text);
				dr["trx_date"] = trxDate.Value;
                dr["doc_date"] = DocDate.Value;
                dr["due_date"] = DueDate.Value;
				dr["currency"] = txtCurrency.Text;
				dr["rate"] = NumRate.Text;
					dr["amount"] = dNewAmt;
				// An invoice's note_amt is left alone here, because notes change it through
				// UpdateTightInvoice when they are saved.
				if (!ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text).Equals("I"))
				{
                    double dNote_Amt=0;
                    if(bUpdateNote){
                    if (ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text).Equals("C") || ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text).Equals("D"))
                        dNote_Amt=-dTightAmt;
                    }
                    dr["note_amt"] = dNote_Amt;
				}
                // A row that is already paid keeps its paid flag and date.
                if (ra.ce.common.ConvertUtil.ConvertObjToBool(dr["paid"]) == false)
                {
                    if (ra.ce.common.ConvertUtil.ConvertObjToDouble(dr["amount"]) + ra.ce.common.ConvertUtil.ConvertObjToDouble(dr["note_amt"])
                        - ra.ce.common.ConvertUtil.ConvertObjToDouble(dr["paid_amt"]) == 0) 
                    {
                        dr["paid"] = true ;
                        dr["full_paid_on"] = DocDate.Value.ToString("dd/MMM/yyyy");
                    }
                }
                if (ds.Tables["DMAPBoth"].Rows.Count == 0) ds.Tables["DMAPBoth"].Rows.Add(dr);
				bOk = true;
			}
			catch (Exception x)
			{
				ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "SaveDMAPBoth");
				bOk = false;
			}
			return bOk;
		}

        /// <summary>
        /// Reconciles the ties in two passes and sums their amounts into TightAmt. The first pass
        /// walks the ties as loaded. An unchanged tie only refreshes the invoice's full-paid date.
        /// A changed tie moves the invoice's note_amt by the difference. A removed tie takes back
        /// its old amount. The second pass walks the live ties, points each one at this note, and
        /// adds to its invoice the full amount of any tie that is new. An invoice document skips
        /// all of this.
        /// </summary>
        private bool SaveDMAPNote(ref double TightAmt,ref bool bUpdateNote)
        {
            bool bOk = false;
            System.Data.DataRow dr = null;
            string invSource = "";
            string invDoc = "";
            string invBranch="";
            double oldAmt = 0;
            double newAmt = 0;
            string sql;
            int digit;
            try
            {
                // Ties are written from the note side only; an invoice never changes its ties
                // here.
                if (ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text) == "I") return true;
                for (int i = 0; i < DMAPNoteClone.Rows.Count; i++)
                {
                    invBranch = DMAPNoteClone.Rows[i]["branch"].ToString(); 
                    invSource = DMAPNoteClone.Rows[i]["inv_source"].ToString(); 
                    invDoc = DMAPNoteClone.Rows[i]["inv_doc"].ToString(); 
                    oldAmt = ra.ce.common.ConvertUtil.ConvertObjToDouble(DMAPNoteClone.Rows[i]["amount"]);
                    // Counts this vendor's unpaid rows for the tied invoice. The count is not used
                    // again in this pass.
                    sql = "Select count(*) from DMAPBoth where doc_no ='" + SqlText(invDoc) + "' AND source = '" + SqlText(invSource) + "' AND branch ='" + SqlText(invBranch) + "' AND vendor = '" + SqlText(txtVen.Text) + "' and paid = 0";
                    digit = 0;
                    if (!ra.ce.common.ceSqlMethod.sqlFinance.ExecuteScalarNumRec(sql, ref digit))
                    {
                        ra.ce.common.StdMsgBox.GeneralErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "Checking Full Paid");
                        return bOk; 
                    }
                    // FullPaid is true when this note has no open-item row yet or its stored
                    // note_amt is not zero. Only then, in edit mode, are the invoice's note
                    // amounts corrected here.
                    bool FullPaid = true;
                    if (ds.Tables["DMAPBoth"].Rows.Count > 0)
                        FullPaid = ra.ce.common.ConvertUtil.ConvertObjToDouble(ds.Tables["DMAPBoth"].Rows[0]["note_amt"])==0D ? false : true;
                    // DataTable.Select skips deleted rows, so a tie removed in the grid comes back
                    // null and is handled as removed.
                    if (!ra.ce.common.DataUtil.FindRec(ref dr, ds.Tables["DMAPNote"], "branch='" + ra.ce.common.Profile.pBranch  +
                        "' and inv_source='" + invSource +
                        "' and inv_doc='" + invDoc+
                         "' and vendor='" + txtVen.Text +
                        "'"))
                    { ra.ce.common.StdMsgBox.GeneralErr(ra.ce.common.DataUtil.errMsg, "FindRec"); return bOk; }
                    if (dr != null)
                    {
                        newAmt=ra.ce.common.ConvertUtil.ConvertObjToDouble(dr["amount"]);
                        TightAmt=TightAmt +newAmt;
                        // For example, an old tie of -200 edited to -250 moves the invoice's
                        // note_amt by -250 - (-200) = -50.
                        if (oldAmt != newAmt)
                        {
                            if (!bAdd && FullPaid)
                            {
                                if (!
                                    UpdateTightInvoice(invBranch, invSource,
                                    invDoc, oldAmt, newAmt)) return bOk;
                            }
                            else
                            {
                                // When the adjustment is not made here, this note's note_amt is
                                // later written as 0 instead of the tie total.
                                bUpdateNote = false;
                                if (!UpdateTightInvFullPaidDate(invBranch,
                                    invSource, invDoc,
                                    txtVen.Text)) return bOk;
                            }
                        }
                        else
                        {
                            if(!UpdateTightInvFullPaidDate(invBranch,
                                    invSource, invDoc,
                                    txtVen.Text)) return bOk;
                        }
                        // A kept tie takes the note's current document date.
                        dr["note_doc_date"]=DocDate.Value.ToString("dd/MMM/yyyy");
                    }
                    else
                    {
                        // A removed tie gives back its full old amount by moving to 0.
                        if (!bAdd && FullPaid)
                        {
                            if (!
                              UpdateTightInvoice(invBranch, invSource,
                              invDoc, oldAmt, 0)) return bOk;
                        }
                        else bUpdateNote = false;
                    }
                }

                for (int i = 0; i < ds.Tables["DMAPNote"].Rows.Count; i++)
                {
                    if (ds.Tables["DMAPNote"].Rows[i].RowState == System.Data.DataRowState.Deleted)
                    {
                        continue;
                    } 
                    invBranch = ds.Tables["DMAPNote"].Rows[i]["branch"].ToString(); 
                    invSource = ds.Tables["DMAPNote"].Rows[i]["inv_source"].ToString(); 
                    invDoc = ds.Tables["DMAPNote"].Rows[i]["inv_doc"].ToString(); 
                    newAmt = ra.ce.common.ConvertUtil.ConvertObjToDouble(ds.Tables["DMAPNote"].Rows[i]["amount"]);

                    // Every live tie is pointed at the current note keys, which may have changed
                    // since the tie was added, for example when ChkPrimary replaced the document
                    // number.
                    ds.Tables["DMAPNote"].Rows[i]["note_source"] = txtSource.Text;
                    ds.Tables["DMAPNote"].Rows[i]["note_doc"] = txtDoc.Text;
                    // add the tie when it is not in the original list
                    if (!ra.ce.common.DataUtil.FindRec(ref dr,DMAPNoteClone , "branch='" + ra.ce.common.Profile.pBranch  +
                        "' and inv_source='" + invSource +
                        "' and inv_doc='" + invDoc +
                        
                        "'"))
                    { ra.ce.common.StdMsgBox.GeneralErr(ra.ce.common.DataUtil.errMsg, "FindRec"); return bOk; }
                    // A tie not found in the baseline is new, so its whole amount applies to the
                    // invoice.
                    if (dr == null)
                    {
                        TightAmt = TightAmt + newAmt;
                        sql = "Select count(*) from DMAPBoth where doc_no ='" + SqlText(invDoc) + "' AND source = '" + SqlText(invSource) + "' AND branch ='" + SqlText(invBranch) + "' AND paid = 0";
                        digit=0;
                        if (!ra.ce.common.ceSqlMethod.sqlFinance.ExecuteScalarNumRec(sql, ref digit))
                        { ra.ce.common.StdMsgBox.GeneralErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "Checking Full Paid"); return bOk; }                        
                        // The amount is added only when the invoice still has an unpaid row; a
                        // settled invoice leaves the tie unapplied and clears bUpdateNote.
                        if (digit > 0)
                        {
                            if(!UpdateTightInvoice(invBranch, invSource,
                              invDoc, 0, newAmt))
                            return bOk;
                        }
                        else bUpdateNote = false;
                    }
                    ds.Tables["DMAPNote"].Rows[i]["note_doc_date"] = DocDate.Value.ToString("dd/MMM/yyyy");
                }
                bOk = true;
            }
            catch (Exception x)
            {
                ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "SaveDMAPNote");
                bOk = false;
            }
            return bOk;
        }
        /// <summary>
        /// Loads one invoice's DMAPBoth row into TightInvoice and moves its note_amt by newAmt -
        /// oldAmt. An unpaid invoice that reaches exactly 0 outstanding is marked paid with the
        /// note's document date. For one already paid, full_paid_on moves forward to the note date
        /// when that date is later. For example, amount 1000, note_amt 0 and paid_amt 700, with a
        /// tie changing from 0 to -300, gives note_amt -300 and 1000 - 300 - 700 = 0, so the
        /// invoice becomes paid.
        /// </summary>
        private bool UpdateTightInvoice(string invBranch, string invSource, string invDoc, double oldAmt, double newAmt)
        {
            bool bOk = false;
            System.Data.DataRow dr = null;
            try
            {
                string sql = "Select * from DMAPBoth where branch = '" + SqlText(invBranch) + "' and source='" + SqlText(invSource) + "' and doc_no='" + SqlText(invDoc) + "'";
                // The rows are appended with the DMAPBoth adapter, because TightInvoice has
                // DMAPBoth's layout and UpdateAllTb writes it back through that same adapter.
                if (!ra.ce.common.ceSqlMethod.sqlFinance.OpenTableAppend("TightInvoice", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adDMAPBoth))
                { ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "TightInvoice"); return bOk; }
                System.Data.DataTable dt = ds.Tables["TightInvoice"];
                if (!ra.ce.common.DataUtil.FindRec(ref dr,dt , "[branch] = '" + invBranch +
                    "' and [source]='" + invSource +
                    "' and [doc_no]='" + invDoc +
                    "'"))
                {
                    ra.ce.common.StdMsgBox.GeneralErr(ra.ce.common.DataUtil.errMsg, "FindRec"); return bOk;
                }
                if (dr != null)
                {
                    dr["note_amt"] = ra.ce.common.ConvertUtil.ConvertObjToDouble(dr["note_amt"]) -
                                    oldAmt + newAmt;
                    if (ra.ce.common.ConvertUtil.ConvertObjToBool(dr["paid"]) == false)
                    {
                        if (ra.ce.common.ConvertUtil.ConvertObjToDouble(dr["amount"]) + ra.ce.common.ConvertUtil.ConvertObjToDouble(dr["note_amt"])
                            - ra.ce.common.ConvertUtil.ConvertObjToDouble(dr["paid_amt"]) == 0) 
                        {
                            dr["paid"] = true ;
                            dr["full_paid_on"] = DocDate.Value.ToString("dd/MMM/yyyy");
                        }
                    }
                    else
                    {
                        if (DocDate.Value > ra.ce.common.ConvertUtil.ConvertObjToDateTime(dr["full_paid_on"]))
                            dr["full_paid_on"] = DocDate.Value.ToString("dd/MMM/yyyy");
                    }
                }
                else
                {
                    // An invoice that cannot be found stops the save with a message.
                    ra.ce.common.StdMsgBox.GeneralInformation("Unable to find Invoice " + invDoc + " in DMAPBothTb.", "FindRec");
                    return bOk;
                }
                bOk = true;
            }
            catch (Exception x)
            {
                ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "UpdateTightInvoice");
                bOk = false;
            }
            return bOk;
        }
        /// <summary>
        /// Does the same paid check and date update as UpdateTightInvoice without changing
        /// note_amt. It is used when a tie's amount is unchanged or is not applied. The vendor
        /// argument is not used in the query.
        /// </summary>
        private bool UpdateTightInvFullPaidDate(string invBranch, string invSource, string invDoc,string vendor)
        {
            bool bOk = false;
            System.Data.DataRow dr = null;
            try
            {
                string sql = "Select * from DMAPBoth where branch = '" + SqlText(invBranch) + "' and source='" + SqlText(invSource) + "' and doc_no='" + SqlText(invDoc) + "'";
                if (!ra.ce.common.ceSqlMethod.sqlFinance.OpenTableAppend("TightInvoice", sql, ref ds, ref ra.ce.fin.apLib.APAdapter.adDMAPBoth))
                { ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "TightInvoice"); return bOk; }
                System.Data.DataTable dt = ds.Tables["TightInvoice"];

                if (!ra.ce.common.DataUtil.FindRec(ref dr, dt, "[branch] = '" + invBranch +
                    "' and [source]='" + invSource +
                    "' and [doc_no]='" + invDoc +
                    "'"))
                {
                    ra.ce.common.StdMsgBox.GeneralErr(ra.ce.common.DataUtil.errMsg, "FindRec"); return bOk;
                }
                if (dr != null)
                {
                    if (ra.ce.common.ConvertUtil.ConvertObjToBool(dr["paid"]) == false)
                    {
                        if (ra.ce.common.ConvertUtil.ConvertObjToDouble(dr["amount"]) + ra.ce.common.ConvertUtil.ConvertObjToDouble(dr["note_amt"])
                            - ra.ce.common.ConvertUtil.ConvertObjToDouble(dr["paid_amt"]) == 0) 
                        {
                            dr["paid"] = true ;
                            dr["full_paid_on"] = DocDate.Value.ToString("dd/MMM/yyyy");
                        }
                    }
                    else
                    {
                        if (DocDate.Value > ra.ce.common.ConvertUtil.ConvertObjToDateTime(dr["full_paid_on"]))
                            dr["full_paid_on"] = DocDate.Value.ToString("dd/MMM/yyyy");
                    }
                }
                else
                {
                    ra.ce.common.StdMsgBox.GeneralInformation("Unable to find Invoice " + invDoc + " in DMAPBothTb.", "FindRec");
                    return bOk;
                }
                bOk = true;
            }
            catch (Exception x)
            {
                ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "UpdateTightInvoice");
                bOk = false;
            }
            return bOk;
        }
		#endregion

		#region Check Function
		/// <summary>
		/// Completeness check, separate from the must-have check. It needs a vendor, at least one
		/// item row and a non-zero grid total, and no line may have a GL code with a zero amount. A
		/// zero-amount line with no GL code passes.
		/// </summary>
		private bool ChkMandatory()
		{
			if (txtVen.Text.Trim() == "") return ra.ce.common.StandardMsgBox.MandatoryFail(ref txtVen, "Vendor");
			else if (ds.Tables["HAPItm"].Rows.Count == 0) return ra.ce.common.StdMsgBox.MandatoryFail(ref butNew2, "Item");
			else
			{
				// The total is summed from the grid's "amount" column, so a positive line and a
				// negative line that cancel out fail as "Charges".
				double dTotal = ra.ce.common.UWinGridUtil.CalTotal(ref ug, "amount");
				if (dTotal == 0) return ra.ce.common.StdMsgBox.MandatoryFail(ref butNew2, "Charges");
				for (int i = 0; i < ds.Tables["HAPItm"].Rows.Count; i ++) 
				{
					if (ds.Tables["HAPItm"].Rows[i].RowState == System.Data.DataRowState.Deleted) continue;
					if (ra.ce.common.ConvertUtil.ConvertStrToDouble(ds.Tables["HAPItm"].Rows[i]["amount"].ToString()) == 0 && ds.Tables["HAPItm"].Rows[i]["Gl_Code"].ToString() != "") 
						return ra.ce.common.StdMsgBox.MandatoryFail(ref butNew2, "Item Charges");
				}
				return true;
			}
		}

        /// <summary>
        /// The minimum needed before lines can be added or anything saved: a source and a document
        /// number, compared as exact text without trimming.
        /// </summary>
        private bool ChkMustMandatory()
        {
            if (txtSource.Text == "") return ra.ce.common.StdMsgBox.MandatoryFail(ref txtSource, "Source");
            else if (txtDoc.Text == "") return ra.ce.common.StdMsgBox.MandatoryFail(ref txtDoc, "Doc No");
            return true;
        }
        /// <summary>
        /// Asks whether txtField's number is still free for this branch, source and the "AP"
        /// document type. If it is taken and a next free number comes back, the user may accept it
        /// and the box is overwritten. If no number comes back, the duplicate key is reported.
        /// Declining or failing returns false and stops the save.
        /// </summary>
        private bool ChkPrimary(System.Windows.Forms.TextBox txtField,string docSource)
        {
            bool bOk = false;
            string sMax = "";
            bool bPrimary = false;
            try
            {
                string sDocType="AP".ToString();
                if (!ra.ce.fin.finLib.SqlUtil.ChkDocNoPrimary(ra.ce.common.Profile.pBranch, docSource, txtField.Text, "", sDocType, ref sMax, ref bPrimary))
                { ra.ce.common.StdMsgBox.GeneralInformation(ra.ce.fin.finLib.SqlUtil.sErrMsg, "ChkDocNoPrimary"); return bOk; }
                if (!bPrimary)
                {
                    if (sMax == "") { ra.ce.common.StdMsgBox.PrimaryKeyExist("Document No"); return bOk; }
                    if (!ra.ce.common.StdMsgBox.UseNewDoc(sMax)) return bOk;
                    txtField.Text = sMax;
                }
                bOk = true;
            }
            catch (Exception x)
            {
                ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "ChkPrimary");
                bOk = false;
            }
            return bOk;
        }
        /// <summary>
        /// For a debit or credit note, the item total must equal the tie total ignoring sign; item
        /// total 300 with ties of -300 passes. Invoices always pass. The comparison is exact, so
        /// totals that differ in the last decimal fail.
        /// </summary>
        private bool ChkTightTotal()
        {
            double dInv = ra.ce.common.UWinGridUtil.CalTotal(ref ug, "amount");
            double dTigh = ra.ce.common.UWinGridUtil.CalTotal(ref ugOrgDoc, "amount");
            if (dTigh < 0) dTigh = -dTigh;
            string docType = ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text);
            if (dInv != dTigh && docType != "I")
            {
                ra.ce.common.StdMsgBox.GeneralInformation("Total note amount must be tally with total tight amount.", "Information");
                return false;
            }
            return true;
        }
		#endregion

		#region UpdateTb
		/// <summary>
		/// Writes every changed table inside one database transaction. The shared adapters are
		/// attached to the transaction first, then updated in a fixed order: items, header, ties,
		/// open item, tied invoices, the numbering master tables (new documents only), DO lines and
		/// the vendor clone. The first failure rolls back and returns false. The finally block
		/// detaches the adapters whether the write succeeded or not, so that later reads do not run
		/// inside a finished transaction.
		/// </summary>
		private bool UpdateAllTb()
		{
			bool bOk = false;
			try
			{
				ra.ce.common.ceSqlMethod.sqlFinance.BeginTrans();
                ra.ce.common.ComSqlUtil.SetTrans(ref ra.ce.fin.apLib.APAdapter.adHAPItm, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
                ra.ce.common.ComSqlUtil.SetTrans(ref ra.ce.fin.apLib.APAdapter.adHAPHdr, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
                ra.ce.common.ComSqlUtil.SetTrans(ref ra.ce.fin.apLib.APAdapter.adDMAPBoth, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
                ra.ce.common.ComSqlUtil.SetTrans(ref ra.ce.fin.apLib.APAdapter.adDMAPNote, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
				// The numbering tables change only when a new number was issued, which happens
				// only for a new document.
				if (bAdd)
				{
	                ra.ce.common.ComSqlUtil.SetTrans(ref ra.ce.fin.finMasterLib.MasterAdapter.adSource, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
		            ra.ce.common.ComSqlUtil.SetTrans(ref ra.ce.fin.finMasterLib.MasterAdapter.adDefValueSetting, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
					if (ra.ce.fin.finMasterLib.MasterAdapter.adSourceAutoNo!=null)// only if sourceautono is opened
                        ra.ce.common.ComSqlUtil.SetTrans(ref ra.ce.fin.finMasterLib.MasterAdapter.adSourceAutoNo, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, true, true, false);
				}
				ra.ce.common.ComSqlUtil.SetTrans(ref ra.ce.fin.finMasterLib.MasterAdapter.adVendor, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
				ra.ce.common.ComSqlUtil.SetTrans(ref ra.ce.fin.purchaseLib.PurchaseAdapter.adDOItm, ra.ce.common.ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
				// Items are written before the header and the open-item row, and each step stops
				// the sequence as soon as it fails.
				if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable("HAPItm", ref ra.ce.fin.apLib.APAdapter.adHAPItm, ref ds)) 
				{ ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans();  ra.ce.common.StdMsgBox.UpdateError("HAPItm", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg); return bOk; }
                if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable("HAPHdr", ref ra.ce.fin.apLib.APAdapter.adHAPHdr, ref ds))
				{ ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans(); ra.ce.common.StdMsgBox.UpdateError("HAPHdr", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg); return bOk; }
                if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable("DMAPNote", ref ra.ce.fin.apLib.APAdapter.adDMAPNote, ref ds))
                { ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans(); ra.ce.common.StdMsgBox.UpdateError("DMAPNote", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg); return bOk; }
                if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable("DMAPBoth", ref ra.ce.fin.apLib.APAdapter.adDMAPBoth, ref ds))
                { ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans(); ra.ce.common.StdMsgBox.UpdateError("DMAPBoth", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg); return bOk; }
                // TightInvoice exists only when a tie touched an invoice during this save or
                // delete.
                if (ds.Tables.Contains("TightInvoice"))
                {
                    if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable("TightInvoice", ref ra.ce.fin.apLib.APAdapter.adDMAPBoth, ref ds)) { ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans(); ra.ce.common.StdMsgBox.UpdateError("TightInvoice", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg); return bOk; }
                }
				if (bAdd)
				{
                    // These master tables live in MasterAdapter.ds, not in `ds`, so they are
                    // written from that shared set.
                    if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable(ra.ce.fin.finMasterLib.MasterTBName.Source, ref ra.ce.fin.finMasterLib.MasterAdapter.adSource, ref ra.ce.fin.finMasterLib.MasterAdapter.ds))
                    { ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans(); ra.ce.common.StdMsgBox.UpdateError("Source", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg); return bOk; }
                    // Like the other branches, this failure rolls back before returning.
                    if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable(ra.ce.fin.finMasterLib.MasterTBName.DefValueSetting, ref ra.ce.fin.finMasterLib.MasterAdapter.adDefValueSetting, ref ra.ce.fin.finMasterLib.MasterAdapter.ds))
                    { ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans(); ra.ce.common.StandardMsgBox.UpdateError(ra.ce.fin.finMasterLib.MasterTBName.DefValueSetting, ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg); return false; }
					if (ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables.Contains(ra.ce.fin.finMasterLib.MasterTBName.sourceAutoNo))
                        if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable(ra.ce.fin.finMasterLib.MasterTBName.sourceAutoNo, ref ra.ce.fin.finMasterLib.MasterAdapter.adSourceAutoNo, ref ra.ce.fin.finMasterLib.MasterAdapter.ds))
                        { ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans(); ra.ce.common.StdMsgBox.UpdateError("SourceAutoNo", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg); return bOk; }
				}
				// Delivery-order lines taken by Get DO keep the invoice that took them.
				if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable("DOItm", ref ra.ce.fin.purchaseLib.PurchaseAdapter.adDOItm, ref ds))
                { ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans(); ra.ce.common.StdMsgBox.UpdateError("DOItm", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg); return bOk; }
				// Vendor changes are written from the clone in `ds` through the vendor master
				// adapter.
				if (!ra.ce.common.ceSqlMethod.sqlFinance.UpdateTable("Vendor_Clone", ref ra.ce.fin.finMasterLib.MasterAdapter.adVendor, ref ds))
                { ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans(); ra.ce.common.StdMsgBox.UpdateError("Vendor", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg); return bOk; }
				// Only when every update above has succeeded is the transaction committed.
				ra.ce.common.ceSqlMethod.sqlFinance.CommitTrans();
				bOk = true;
			}
			catch (Exception x)
			{
				// An unexpected exception also rolls back, so no part of the save remains in the
				// database.
				ra.ce.common.ceSqlMethod.sqlFinance.RollbackTrans();
				ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "UpdateAllTb");
				bOk = false;
			}
			finally
			{
                // Detaching mirrors the attach above, including the tables used only in new mode
                // and the optional SourceAutoNo adapter.
                ra.ce.common.ComSqlUtil.FreeTrans(ref ra.ce.fin.apLib.APAdapter.adHAPItm);
                ra.ce.common.ComSqlUtil.FreeTrans(ref ra.ce.fin.apLib.APAdapter.adHAPHdr);
                ra.ce.common.ComSqlUtil.FreeTrans(ref ra.ce.fin.apLib.APAdapter.adDMAPBoth);
                ra.ce.common.ComSqlUtil.FreeTrans(ref ra.ce.fin.apLib.APAdapter.adDMAPNote);
				if (bAdd)
				{
                    ra.ce.common.ComSqlUtil.FreeTrans(ref ra.ce.fin.finMasterLib.MasterAdapter.adSource);
                    ra.ce.common.ComSqlUtil.FreeTrans(ref ra.ce.fin.finMasterLib.MasterAdapter.adDefValueSetting);
                    if (ra.ce.fin.finMasterLib.MasterAdapter.adSourceAutoNo != null)
                    ra.ce.common.ComSqlUtil.FreeTrans(ref ra.ce.fin.finMasterLib.MasterAdapter.adSourceAutoNo);
				}
				ra.ce.common.ComSqlUtil.FreeTrans(ref ra.ce.fin.finMasterLib.MasterAdapter.adVendor);
				ra.ce.common.ComSqlUtil.FreeTrans(ref ra.ce.fin.purchaseLib.PurchaseAdapter.adDOItm);
			}
			return bOk;
		}
		#endregion

		#region Delete Function
		/// <summary>
		/// Deletes the loaded document when the user has the Delete right and confirms. A new
		/// document has nothing stored, so the click does nothing. After success the form becomes a
		/// blank new document.
		/// </summary>
		private void butDelete_Click(object sender, System.EventArgs e)
		{
			if (rights.Delete == 0)
			{
				ra.ce.common.StdMsgBox.GeneralInfo("Access Denied...");
			}
			else
			{
				if (bAdd) return;
				if (!ra.ce.common.StdMsgBox.DeleteConfirm()) return;
				if (DeleteRec())
				{
					ra.ce.common.StdMsgBox.DeleteSuccess();
					AddMode(true);
				}
			}
		}

		/// <summary>
		/// Marks this document's ties, lines, header and open-item row as deleted in `ds`, then
		/// moves the vendor's outstanding from the old header amount to 0, and writes everything
		/// through UpdateAllTb in one transaction. Since `bAdd` is false here, the numbering master
		/// tables are not written.
		/// </summary>
		private bool DeleteRec()
		{
			bool bOk = false;
			// Receives the header amount from DeleteAPHdr for the vendor adjustment.
			double dAmt = 0;
			try
			{
                if (!DeleteDMAPNote()) return bOk;
				if (!DeleteAPItm()) return bOk;
				if (!DeleteAPHdr(ref dAmt)) return bOk;
                if (!DeleteDMAPBoth()) return bOk;
                dt = ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.Vendor].Copy();
                dt.TableName="Vendor_Clone";
                if (!ds.Tables.Contains("Vendor_Clone"))
                    ds.Tables.Add(dt);
                if (!ra.ce.fin.finLib.SqlUtil.UpdateVenTtlOut(ra.ce.common.Profile.pBranch, txtVen.Text, dAmt, 0))
                { ra.ce.common.StdMsgBox.GeneralInfo(ra.ce.fin.finLib.SqlUtil.sErrMsg); return bOk; }
                bOk = UpdateAllTb();
            }
            catch (Exception x)
            {
                ra.ce.common.StdMsgBox.UpdateError("DeleteRec", x.Source + "\n" + x.Message);
                bOk = false;
            }
                return bOk;
        }
        /// <summary>
        /// Removes the ties of the document being deleted. An invoice that still has note ties
        /// listed in DMAPNote may not be deleted. For a note whose open-item note_amt is not zero,
        /// each original tie is first taken back from its invoice, moving from its old amount to 0.
        /// All tie rows are then marked deleted.
        /// </summary>
        private bool DeleteDMAPNote()
        {
            bool bOk = false;
            string invBranch = "";
            string invSource = "";
            string invDoc = "";
            double dAmt0 = 0;
            try
            {
                string sql = "";
                if (ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text).Equals("I"))
                {
                    sql = " Inv_source ='" + txtSource.Text + "' and Inv_doc ='" + txtDoc.Text +
                        "' and vendor = '" + txtVen.Text + "'";
                    // For an invoice, DMAPNote holds the notes tied to it, so any matching row
                    // blocks the delete.
                    System.Data.DataRow[] dr1 = ds.Tables["DMAPNote"].Select(sql);
                    if (dr1.Length > 0)
                    {
                        ra.ce.common.StandardMsgBox.GeneralError("This Invoice cannot be DELETED. It has been tied to Credit or Debit Note(s)", "Record Tied to Notes");
                        return false;
                    }
                }                 
                
                if(ds.Tables["DMAPBoth"].Rows.Count>0)
                {
                    // A note whose note_amt is 0 never applied its ties, so its invoices are left
                    // unchanged.
                    if(!(ra.ce.common.ConvertUtil.ConvertObjToDouble(ds.Tables["DMAPBoth"].Rows[0]["note_amt"])==0))
                    for(int i=0;i<DMAPNoteClone.Rows.Count;i++)
                    {
                        invBranch = DMAPNoteClone.Rows[i]["branch"].ToString();
                        invSource = DMAPNoteClone.Rows[i]["inv_source"].ToString();
                        invDoc = DMAPNoteClone.Rows[i]["inv_doc"].ToString();
                        dAmt0 = ra.ce.common.ConvertUtil.ConvertObjToDouble(DMAPNoteClone.Rows[i]["amount"]);
                        if (!UpdateTightInvoice(invBranch, invSource,
                            invDoc, dAmt0, 0)) return bOk;
                    }
                }
                for (int i = 0; i < ds.Tables["DMAPNote"].Rows.Count; i++)
                        ds.Tables["DMAPNote"].Rows[i].Delete();
                bOk = true;
            }
            catch (Exception x)
            {
                ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "DeleteDMAPNote");
                bOk = false;
            }
            return bOk;
        }
        
        /// <summary>
        /// Marks every item line of this branch, source and document deleted. The selection is made
        /// with the current keys, so lines added in this session are removed too.
        /// </summary>
        private bool DeleteAPItm()
        {
            bool bOk = false;
            try
            {
                System.Data.DataRow dr = null;
                string select = " branch ='" + ra.ce.common.Profile.pBranch + "' and source = '" + txtSource.Text + "' and doc_no='" + txtDoc.Text + "'";

                System.Data.DataRow[] Rows = ds.Tables["HAPItm"].Select(select);
                if (Rows.Length > 0)
                {
                    for (int t = 0; t < Rows.Length; t++)
                    {
                        dr = Rows[t];
                        if (dr.RowState == System.Data.DataRowState.Deleted)
                        {
                            continue;
                        }
                        else
                            dr.Delete();
                    }
                }

                bOk = true;
            }
            catch (Exception x)
            { 
                bOk = false; 
                ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "DeleteAPItm");
            }
            return bOk;
        }

        /// <summary>
        /// Marks the header row deleted and returns its amount; dOldAmt stays 0 when no header is
        /// loaded.
        /// </summary>
        private bool DeleteAPHdr(ref double dOldAmt)
        {
            bool bOk = false;
            try
            {
                // dOldAmt is computed here, and DeleteRec uses it to reduce the vendor
                // outstanding, kept in document currency as SaveRec keeps it.
                if (ds.Tables["HAPHdr"].Rows.Count > 0) 
                { dOldAmt = ra.ce.common.ConvertUtil.ConvertObjToDouble(ds.Tables["HAPHdr"].Rows[0]["amount"]);
                ds.Tables["HAPHdr"].Rows[0].Delete(); 
            }
                bOk = true;
            }
            catch (Exception x)
            { 
                ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "DeleteAPHdr"); 
                bOk = false;
            }
            return bOk;
        }
        /// <summary>
        /// Marks the open-item row deleted when one is loaded; with none loaded nothing happens and
        /// the call still succeeds.
        /// </summary>
        private bool DeleteDMAPBoth()
        {
            bool bOk = false;
            try
            {
                if (ds.Tables["DMAPBoth"].Rows.Count > 0) ds.Tables["DMAPBoth"].Rows[0].Delete();
                bOk = true;
            }
            catch (Exception x)
            {
                ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "DeleteDMAPBoth");
                bOk = false;
            }
            return bOk;
        }
		#endregion

		/// <summary>
		/// Hides the key and link columns of the item grid and sets captions, widths and number
		/// formats. In multi-currency mode the currency and rate columns are shown, and new rows
		/// default to the default currency and rate 1.0. The "GL Code" and "Currency" captions set
		/// here are what ug_AfterCellListCloseUp switches on.
		/// </summary>
		private void ug_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns["branch"].Hidden = true;
			e.Layout.Bands[0].Columns["batch_no"].Hidden = true;
			e.Layout.Bands[0].Columns["source"].Hidden = true;
			e.Layout.Bands[0].Columns["doc_no"].Hidden = true;
			e.Layout.Bands[0].Columns["vendor"].Hidden = true;
			e.Layout.Bands[0].Columns["line_no"].Hidden = true;
			e.Layout.Bands[0].Columns["do_no"].Hidden = true;

			e.Layout.Bands[0].Columns["ref_no"].Hidden = true;
			e.Layout.Bands[0].Columns["Gl_Code"].Header.Caption = "GL Code";
			e.Layout.Bands[0].Columns["Gl_Code"].Width = 100;
			e.Layout.Bands[0].Columns["Gl_Desc"].Header.Caption = "Description";
            e.Layout.Bands[0].Columns["Gl_Desc"].Width = 300;
            // ShowMultiRate works on the same band through ug.DisplayLayout.
            if (ra.ce.fin.finLib.FinancialSetting.bSingleCurr)
				ShowMultiRate(false);
			else
			{
				e.Layout.Bands[0].Columns["currency"].Header.Caption = "Currency";
				e.Layout.Bands[0].Columns["currency"].DefaultCellValue = ra.ce.fin.finLib.FinancialSetting.sDefaultCurr;
				e.Layout.Bands[0].Columns["rate"].Header.Caption = "Rate";
				e.Layout.Bands[0].Columns["rate"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
				e.Layout.Bands[0].Columns["rate"].DefaultCellValue = 1.0;
			}
			e.Layout.Bands[0].Columns["amount"].Header.Caption = "Amount";
			e.Layout.Bands[0].Columns["amount"].Width = 100;
			e.Layout.Bands[0].Columns["amount"].Format = "#0.00";
			e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			e.Layout.Bands[0].Columns["Gl_Code"].MaskInput = ra.ce.fin.finLib.FinancialSetting.GLCodeFormat;
			e.Layout.Bands[0].Columns["Gl_Code"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			e.Layout.Bands[0].Columns["Gl_Code"].MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
		}

		/// <summary>
		/// Shows or hides the per-line currency and rate columns together.
		/// </summary>
		private void ShowMultiRate(bool show)
		{
			ug.DisplayLayout.Bands[0].Columns["currency"].Hidden = (!show);
			ug.DisplayLayout.Bands[0].Columns["rate"].Hidden = (!show);
		}

		/// <summary>
		/// Sets the chart drop-down's captions and widths and gives its code column the same GL
		/// mask as the grid, so codes look the same in both.
		/// </summary>
		private void uDDChart_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			uDDChart.DisplayLayout.Bands[0].Columns["code"].Header.Caption = "GL Code";
			uDDChart.DisplayLayout.Bands[0].Columns["code"].Width = 100;
			uDDChart.DisplayLayout.Bands[0].Columns["descr"].Header.Caption = "Description";
            uDDChart.DisplayLayout.Bands[0].Columns["descr"].Width = 300;
			uDDChart.DisplayLayout.Bands[0].Columns["code"].MaskInput = ra.ce.fin.finLib.FinancialSetting.GLCodeFormat;
			uDDChart.DisplayLayout.Bands[0].Columns["code"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			uDDChart.DisplayLayout.Bands[0].Columns["code"].MaskDataMode=Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			uDDChart.DisplayLayout.Bands[0].Columns["code"].MaskClipMode=Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
			uDDChart.DisplayLayout.Bands[0].Columns["code"].MaskDisplayMode=Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
		}

		/// <summary>
		/// Only the code column is shown in the currency drop-down, and it is read-only.
		/// </summary>
		private void uDropDownCurr_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns["Description"].Hidden = true;
			e.Layout.Bands[0].Columns["sign"].Hidden = true;
			e.Layout.Bands[0].Columns["Code"].Header.Caption = "Code";
			e.Layout.Bands[0].Columns["Code"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			e.Layout.Bands[0].Columns["Code"].Width = 100;
		}

		/// <summary>
		/// Hides the note-side and bookkeeping columns of the ties grid and adds an unbound "Info"
		/// button column. The Contains check stops a repeat layout event from adding a second
		/// "Info" column.
		/// </summary>
		private void ugOrgDoc_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			ugOrgDoc.DisplayLayout.Override.CellAppearance.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["note_source"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["note_doc"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["note_doc_date"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["rate"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["doc_type"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["vendor"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["is_open"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["match_by"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["inv_source"].Header.Caption = "Source";
            ugOrgDoc.DisplayLayout.Bands[0].Columns["inv_source"].Width = 40;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["inv_doc"].Header.Caption = "Doc No";
            ugOrgDoc.DisplayLayout.Bands[0].Columns["inv_doc"].Width = 130;
            ugOrgDoc.DisplayLayout.Bands[0].Columns["amount"].Header.Caption = "Amount";
            ugOrgDoc.DisplayLayout.Bands[0].Columns["amount"].Width = 100;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["amount"].Format = "#0.00";
            if (!ugOrgDoc.DisplayLayout.Bands[0].Columns.Contains("Info"))
            {
                ugOrgDoc.DisplayLayout.Bands[0].Columns.Add("Info", "Details");
                ugOrgDoc.DisplayLayout.Bands[0].Columns["Info"].DataType = System.Type.GetType("System.String");
                // Clicks on this button column reach ugOrgDoc_ClickCellButton.
                ugOrgDoc.DisplayLayout.Bands[0].Columns["Info"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Button;
                ugOrgDoc.DisplayLayout.Bands[0].Columns["Info"].Width = 80;
            }
		}

		/// <summary>
		/// Kept so that the close-up handler can tell whether a chart row was chosen.
		/// </summary>
		private void uDDChart_RowSelected(object sender, Infragistics.Win.UltraWinGrid.RowSelectedEventArgs e)
		{
			uDDRow_Chart = e.Row;
		}

		/// <summary>
		/// Runs when a drop-down closes on an item cell and picks the action by the column caption.
		/// For a GL code, the description is looked up with the dashes removed, so "100-200" is
		/// looked up as "100200". For a currency, the row's rate is taken from XRate, or set to 1
		/// when that currency has no rate.
		/// </summary>
		private void ug_AfterCellListCloseUp(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			// Closing a drop-down without a choice leaves the cell empty, and then nothing is
			// looked up.
			if (e.Cell.Text == "")
				return;
			switch (e.Cell.Column.Header.Caption)
			{
				case "GL Code":
                    if (uDDRow_Chart == null) return;
					e.Cell.Row.Cells["Gl_Desc"].Value = ra.ce.fin.finMasterLib.MasterGetDescr.Chart(ra.ce.common.Profile.pBranch, e.Cell.Text.Replace("-", ""), "AP");
					break;
				case "Currency":
					if (uDropDownCurr == null) return;
					System.Data.DataRow[] drCury = ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.XRate].Select("currency = '" + e.Cell.Text + "'");
					if (drCury.Length > 0)
					{
						System.Data.DataRow dr = drCury[0];
						e.Cell.Row.Cells["rate"].Value = dr["exprate"].ToString();
					}
					else 
						e.Cell.Row.Cells["rate"].Value = 1;
					break;
			}
		}

		/// <summary>
		/// A row added through the grid's bottom template gets its line number here, because the
		/// template row has none.
		/// </summary>
		private void ug_AfterRowInsert(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			e.Row.Cells["line_no"].Value = ra.ce.common.DataUtil.GetMaxLineNo(ds.Tables["HAPItm"], "line_no");
		}

		/// <summary>
		/// Any cell edit recalculates the total with the header rate and doc type; when the
		/// calculation fails, the label keeps its last value.
		/// </summary>
		private void ug_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			double total = 0;
			if (ra.ce.fin.finLib.FinUtil.calculateAmount(ref ug, ref total, ra.ce.common.ConvertUtil.ConvertStrToDouble(NumRate.Text), ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text)))
			{
				lblTotal.Text = total.ToString(ra.ce.fin.finLib.FinancialSetting.AmountFormat);
			}

		}

		private void txtBatchNo_TextChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// When the source changes and is a known AP source, this handler fetches the next document
		/// number into txtDoc. It locks txtDoc when the source numbers itself, and shows the
		/// Original Doc tab only for debit and credit notes. An unknown source leaves the document
		/// number and the tab as they were.
		/// </summary>
		private void txtSource_TextChanged(object sender, System.EventArgs e)
		{
			lblSource.Text = ra.ce.fin.finMasterLib.MasterGetDescr.Source(ra.ce.common.Profile.pBranch, txtSource.Text, "AP");
            if (lblSource.Text != "")
            {
                string sNewNo = "";
                if (ra.ce.fin.finLib.SqlUtil.GetNewDocNo(ref sNewNo, txtSource.Text)) txtDoc.Text = sNewNo;
                if (ra.ce.fin.finLib.SqlUtil.IsSourceAuto(txtSource.Text)) txtDoc.Enabled = false;
                else txtDoc.Enabled = true;

                if (ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text).Equals("I"))
                    this.uTab.Tabs["orgDoc"].Visible = false;
                else
                    this.uTab.Tabs["orgDoc"].Visible = true;
            }

		}
		/// <summary>
		/// A vendor change also replaces the credit term with the vendor's default, which in turn
		/// fires txtTerm_TextChanged.
		/// </summary>
		private void txtVen_TextChanged(object sender, System.EventArgs e)
		{
			lblVen.Text = ra.ce.fin.finMasterLib.MasterGetDescr.Vendor(ra.ce.common.Profile.pBranch, txtVen.Text);
			txtTerm.Text = ra.ce.fin.finMasterLib.MasterGetOthers.VenCreditTerm(ra.ce.common.Profile.pBranch, txtVen.Text);
		}
		private void txtTerm_TextChanged(object sender, System.EventArgs e)
		{
			lblTerm.Text = ra.ce.fin.finMasterLib.MasterGetDescr.CreditTerm(txtTerm.Text); 
		}
        /// <summary>
        /// Takes the rate of the chosen currency from XRate, or 1.00 when the currency has no rate
        /// row, including when the box is empty.
        /// </summary>
        private void txtCurrency_TextChanged(object sender, System.EventArgs e)
        {

            System.Data.DataRow[] drCurr = ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.XRate].Select("Currency='" + txtCurrency.Text + "'");
            if (drCurr.Length > 0)
            {
                NumRate.Text = drCurr[0]["ExpRate"].ToString(); 
            }
            else NumRate.Text = "1.00";
        }


		/// <summary>
		/// Picks an existing AP document and switches to edit mode on it. The keys must be in place
		/// before AddMode(false), because OpenTrxTb queries by them. Save and Delete are then
		/// disabled when the document has payments or is posted.
		/// </summary>
		private void butFind_Click(object sender, System.EventArgs e)
		{
            ra.ce.fin.finLib.frmULookupDoc fLookup = new ra.ce.fin.finLib.frmULookupDoc("AP");

			fLookup.ShowDialog();
			if (fLookup.bSelected)
			{
				// The source is set first because its change handler may write a generated number
				// into txtDoc, which the next line then replaces with the chosen one.
				txtSource.Text = fLookup.sSelected[0];
				txtDoc.Text = fLookup.sSelected[1];
				bAdd = false;
                AddMode(false);
                LoadRec();
				DocBeenUsed();
				if (ds.Tables["DMAPBoth"].Rows.Count > 0) 
                    DisablePosted(ra.ce.common.ConvertUtil.ConvertObjToBool(ds.Tables["DMAPBoth"].Rows[0]["ap_posted"]));
			}
		}

        /// <summary>
        /// Copies the loaded header into the controls and shows the total. The order matters:
        /// setting txtVen overwrites txtTerm with the vendor's default and setting txtCurrency
        /// overwrites NumRate from XRate, so the stored term and rate are assigned after those.
        /// Credit-note lines are negated back to positive for display, undoing SaveAPItm. Errors
        /// are shown and the form stays open.
        /// </summary>
        private void LoadRec()
        {
            try
            {
                DataRow dr = null;
                if (ds.Tables["HAPHdr"].Rows.Count > 0)
                {
                    dr = ds.Tables["HAPHdr"].Rows[0];
                    txtVen.Text = dr["vendor"].ToString();
                    txtCurrency.Text = dr["curr"].ToString();
                    NumRate.Text = dr["rate"].ToString();
                    txtTerm.Text = dr["term_code"].ToString();
                    txtNarra.Text = dr["remark"].ToString();
                    trxDate.Value = Convert.ToDateTime(dr["trx_date"].ToString());
                    DocDate.Value = Convert.ToDateTime(dr["doc_date"].ToString());
                    txtIrnNo.Text = dr["irn_no"].ToString();
                    DueDate.Value = Convert.ToDateTime(dr["due_date"].ToString());
                    double total = 0;
                    // The total is worked out from the table rather than the grid, using the
                    // header's own doc type.
                    if (ra.ce.fin.finLib.FinUtil.calculateAmount(ds.Tables["HAPItm"], ref total, ra.ce.common.ConvertUtil.ConvertStrToDouble(NumRate.Text), dr["doc_type"].ToString()))
                    {
                        lblTotal.Text = total.ToString(ra.ce.fin.finLib.FinancialSetting.AmountFormat);
                    }
                }
                if (ra.ce.fin.finLib.SqlUtil.GetDocType(txtSource.Text).Equals("C"))
                {
                    for (int i = 0; i < ds.Tables["HAPItm"].Rows.Count; i++) ds.Tables["HAPItm"].Rows[i]["amount"] = -ra.ce.common.ConvertUtil.ConvertObjToDouble(ds.Tables["HAPItm"].Rows[i]["amount"]);
                }
                DocBeenUsed();
            }
            catch (Exception x)
            { ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "LoadRec"); }
        }
        /// <summary>
        /// A posted document can no longer be saved or deleted, and the mode label says so.
        /// </summary>
        private void DisablePosted(bool bPosted)
        {
            butSave.Enabled = !bPosted;
            butDelete.Enabled = !bPosted;
            if(bPosted)
                lblMode.Text = ra.ce.common.StdLblMode.Posted;
        }
		/// <summary>
		/// A document with any amount paid against it is locked for save and delete; for example
		/// paid_amt 50 disables both. Without an open-item row nothing changes.
		/// </summary>
		private void DocBeenUsed()
		{
            if (ds.Tables["DMAPBoth"].Rows.Count == 0) return;
            bool bUsed = ra.ce.common.ConvertUtil.ConvertObjToDouble(ds.Tables["DMAPBoth"].Rows[0]["paid_amt"])==0 ? false : true;
            butSave.Enabled = !bUsed;
            butDelete.Enabled = !bUsed;
		}

        #region New Split Cost
        private void butInsert_Click(object sender, System.EventArgs e)
        {
            if (rights.Edit == 0)
            {
                ra.ce.common.StdMsgBox.GeneralInfo("Access Denied...");
            }
            else
            {
            int line_no=0;
            if (ug.ActiveRow != null)
                line_no = int.Parse(ug.ActiveRow.Cells["line_no"].Value.ToString());
            DataView view = new DataView(ds.Tables["HAPItm"],
                    "", "line_no DESC", DataViewRowState.CurrentRows);

            int total_rows = 0;

            total_rows = (ug.Rows.Count) - (line_no);
            foreach (DataRowView dr in view)
            {
                if (int.Parse( dr.Row["line_no"].ToString()) > line_no )
                {
                    dr.Row["line_no"] = int.Parse(dr.Row["line_no"].ToString()) + 1;
                }
                else
                {
                    break;
                }
            }
            
            System.Data.DataRow row = ds.Tables["HAPItm"].NewRow();
            row["branch"] = ra.ce.common.Profile.pBranch;
            row["batch_no"] = "999";
            row["source"] = txtSource.Text;
            row["doc_no"] = txtDoc.Text;
            row["vendor"] = txtVen.Text;
            row["line_no"] = line_no+1;
            row["gl_code"]="";
            row["gl_desc"]="";
            // The inserted line takes the default currency and rate 1, not the header's currency
            // and rate.
            row["currency"] = ra.ce.fin.finLib.FinancialSetting.sDefaultCurr;
            row["rate"] = 1;
            row["amount"] = 0;
            ds.Tables["HAPItm"].Rows.Add(row);


            // The grid is rebound to a view sorted by line number, so the new line shows in its
            // place rather than at the end.
            view.Sort = "Line_no ASC";
            view.RowStateFilter = DataViewRowState.CurrentRows;
            ug.DataSource = view;
            ug.Rows.Refresh(Infragistics.Win.UltraWinGrid.RefreshRow.ReloadData);
            }
        }

        /// <summary>
        /// Imports the uninvoiced lines of one delivery order for the current vendor. Each line
        /// becomes an item whose GL code comes from its product and whose amount is del_qty ×
        /// unit_price, so 4 × 12.50 gives 50. do_no and ref_no keep the link back to the DO line.
        /// The DO line is then stamped with this document's source and number, so it cannot be
        /// imported twice, and UpdateAllTb writes that stamp.
        /// </summary>
        private void btnGetDO_Click(object sender, System.EventArgs e)
        {
            ra.ce.common.frmULookup fMLookup = new ra.ce.common.frmULookup();
            fMLookup.colList.Add("do_no", "Do No", 150, "", true, "");
            fMLookup.colList.Add("vendor", "Vendor", 150, "", true, "");
            fMLookup.colList.Add("do_date", "Do Date", 120, ra.ce.common.SystemSetting.DateFormat, true, "");
            fMLookup.title = "Documents Listing";
            fMLookup.filter = "branch = '" + ra.ce.common.Profile.pBranch + "' and vendor = '" + txtVen.Text + "'";
            // Only headers loaded by LoadDOHdrTable are offered, which are those with at least one
            // uninvoiced line.
            fMLookup.dt = ds.Tables["DOHdr"];
            fMLookup.ShowDialog();
            if (fMLookup.bSelected)
            {
                docnoDO = fMLookup.sSelected[0];
                venDO = fMLookup.sSelected[1];
                System.Data.DataTable dTb = ds.Tables["DOItm"];
                System.Data.DataRow[] DORows = dTb.Select("vendor = '" + venDO +
                    "' and do_no = '" + docnoDO + "'");
                if (DORows.Length > 0)
                {
                    for (int i = 0; i < DORows.Length; i++)
                    {
                        // Lines that already carry an invoice source or number are skipped.
                        if (DORows[i]["inv_doc"].ToString() == "" && DORows[i]["inv_source"].ToString() == "")
                        {
                            System.Data.DataRow row = ds.Tables["HAPItm"].NewRow();
                            row["branch"] = ra.ce.common.Profile.pBranch;
                            row["batch_no"] = "999";
                            row["source"] = txtSource.Text;
                            row["doc_no"] = txtDoc.Text;
                            row["vendor"] = txtVen.Text;
                            // This form's own GetMaxLineNo skips deleted rows, so each imported
                            // line gets a new number after the last live one.
                            row["Line_No"] = GetMaxLineNo();
                            row["currency"] = txtCurrency.Text;
                            row["rate"] = ra.ce.common.ConvertUtil.ConvertStrToDouble(NumRate.Text);
                            System.Data.DataRow dr = null;
                            System.Data.DataRow[] dr2 = ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.product].Select("code = '" + DORows[i]["prod_code"].ToString() + "'", "");
                            // When the product is unknown, the line keeps no GL code or
                            // description, and ChkMandatory does not object to it.
                            if (dr2.Length > 0)
                            {
                                dr = dr2[0];
                                string code = dr["gl_code"].ToString();
                                row["Gl_Code"] = code;
                                System.Data.DataRow[] dr1 = ra.ce.fin.finMasterLib.MasterAdapter.ds.Tables[ra.ce.fin.finMasterLib.MasterTBName.Chart].Select("code = '" + code + "'", "");
                                if (dr1.Length > 0) row["Gl_Desc"] = dr1[0]["descr"];
                            }
                            row["amount"] = ra.ce.common.ConvertUtil.ConvertStrToDouble(DORows[i]["del_qty"].ToString()) * ra.ce.common.ConvertUtil.ConvertStrToDouble(DORows[i]["unit_price"].ToString());
                            row["do_no"] = DORows[i]["do_no"];
                            row["ref_no"] = DORows[i]["line_no"];
                            ds.Tables["HAPItm"].Rows.Add(row);
                            DORows[i]["inv_source"] = txtSource.Text;
                            DORows[i]["inv_doc"] = txtDoc.Text;
                            checkDO = true;
                            refreshTot();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sums the grid's amount column and shows it with negatives in brackets, so -1234.5
        /// displays as "(1,234.50) " with a trailing space.
        /// </summary>
        private void refreshTot()
        {
            double totalprice = 0;
            totalprice = ra.ce.common.UWinGridUtil.CalTotal(ref ug, "amount");
            lblTotal.Text = totalprice.ToString("#,##0.00;(#,##0.00)") + " "; 
        }

        /// <summary>
        /// Loads this branch's DO headers that have at least one line with no invoice source and no
        /// invoice number.
        /// </summary>
        private bool LoadDOHdrTable()
        {
            sql = "Select * From DOHdr Where " +
                "EXISTS(SELECT * FROM DOItm WHERE DoItm.VenDor = Dohdr.Vendor "+
                "and DoItm.Do_no = DOHdr.Do_no and doitm.branch = Dohdr.branch and (doitm.inv_source is null or doitm.inv_source = '') and (doitm.inv_doc is null or doitm.inv_doc = '')" +

                ") and Branch='" + ra.ce.common.Profile.pBranch + "'";
            ra.ce.fin.purchaseLib.PurchaseAdapter.SetDOHdrAdapter();
            if (!ra.ce.common.ceSqlMethod.sqlFinance.OpenTable("DOHdr", sql, ref ds, ref ra.ce.fin.purchaseLib.PurchaseAdapter.adDOHdr)) { ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "DOHdr"); return false; }
            return true;
        }
        private bool LoadDOItmTable()
        {
            // Every DO line of the branch is loaded with its unit price, matched to the cost row
            // by vendor, PO source, PO number and line reference. Lines already invoiced are
            // loaded too, and btnGetDO_Click filters them out.
            sql = "Select *,PRCost.Unit_price From DOItm INNER JOIN PRCost ON DoItm.Vendor = PrCost.Vendor and DOItm.po_source = PrCost.Po_source and DoItm.PO_doc = PrCost.Po_No and DoItm.Ref_no = PRCost.Line_no where DoItm.branch = '" + ra.ce.common.Profile.pBranch + "' Order by DOItm.line_no";
            ra.ce.fin.purchaseLib.PurchaseAdapter.SetDOItmAdapter();
            if (!ra.ce.common.ceSqlMethod.sqlFinance.OpenTable("DOItm", sql, ref ds, ref ra.ce.fin.purchaseLib.PurchaseAdapter.adDOItm)) { ra.ce.common.StdMsgBox.OpenTableErr(ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "DOItm"); return false; }
            return true;
        }
        private void butPrint_Click(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// Opens the detail window for the source and number of the tie in the active row. Any
        /// error, such as no active row, is shown as a message.
        /// </summary>
        private void GetDocDetail()
        {           
            string sDocType = "";
            string sDocNo = "";
            try
            {
                sDocType = ugOrgDoc.ActiveRow.Cells["inv_source"].Value.ToString();
                sDocNo = ugOrgDoc.ActiveRow.Cells["inv_doc"].Value.ToString();
                frmAdjDoc fAdjDoc = new frmAdjDoc(sDocType, sDocNo);
                fAdjDoc.ShowDialog();
            }
            catch (System.Exception x)
            {
                ra.ce.common.StdMsgBox.GeneralErr(x.Source + "\n" + x.Message, "GetJobDetail");
            }
        }

        /// <summary>
        /// Only the "Info" button on a top-band row opens the detail window.
        /// </summary>
        private void ugOrgDoc_ClickCellButton(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            if (ugOrgDoc.ActiveRow == null) return;
            if (ugOrgDoc.ActiveRow.Band.Index != 0) return;
            if (e.Cell.Column.Key == "Info")
                GetDocDetail();

        }

        #endregion
    }
}
