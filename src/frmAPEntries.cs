/*
 * Lays out a Windows Forms screen for entering AP invoice transactions. It has a document group
 * (source, doc no, IRN no and batch controls that start hidden), a dates group, and a five-tab
 * control with vendor, original doc, payment/currency, job info and request payment tabs, the last
 * one hidden. Below these sit an item charges grid with two hidden drop-downs and a column of
 * command buttons. InitializeComponent builds the controls and wires their events to the form's
 * handler methods, including frmEntries_Load. The constructor then stores the add flag and
 * prefills source and document number.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

using SolvoRio.BRINENOMarineSys.Access;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// Summary description for frmAPEntries.
	/// </summary>
	public partial class frmAPEntries : System.Windows.Forms.Form
	{
		public double dAmt;
		/// <summary>
		/// This initializer runs when the form object is created, before the constructor body, so
		/// the menu access lookup for key "APSuppInv" happens even if the form is never shown.
		/// </summary>
		public SolvoRio.BRINENOMarineSys.Access.AccessRights rights = ra.ce.common.Profile.acessutil.GetMenuAccessRightByKey("APSuppInv");
		string HardCodeBatchNo = "999";

		string sql;

		/// <summary>
		/// Both start empty at construction and are not filled by anything in this class's setup
		/// code.
		/// </summary>
		System.Data.DataTable dt = new System.Data.DataTable();
		System.Data.DataSet ds = new System.Data.DataSet();

		bool apIrnAuto = false;
		bool apUseIrn = false;

		/// <summary>
		/// Defaults to true, but the constructor always overwrites it with its add argument.
		/// </summary>
		public bool bAdd = true;

		bool checkDO = false;
		string venDO;
		string docnoDO;

		System.Data.DataTable DMAPNoteClone = new System.Data.DataTable();

		double amountOutstd = 0;

		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button butExit;
		private System.Windows.Forms.GroupBox gbDate;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		/// <summary>
		/// The batch label, text box, lookup button, "+" button and description label in this group
		/// all start with Visible set to false.
		/// </summary>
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
		/// <summary>
		/// The tabs are keyed "vendor", "orgDoc", "payment", "jobinfo" and "request"; the "request"
		/// tab starts hidden.
		/// </summary>
		private Infragistics.Win.UltraWinTabControl.UltraTabControl uTab;
		private System.Windows.Forms.Button butNewBatch;
		private System.Windows.Forms.Button butDelete;
		private System.Windows.Forms.Button butSave;
		private System.Windows.Forms.Button butNew;
		private System.Windows.Forms.Label lblVen;
		private System.Windows.Forms.TextBox txtVen;
		private System.Windows.Forms.TextBox txtTerm;
		private System.Windows.Forms.Label lblTerm;
		/// <summary>
		/// This is a plain TextBox that starts as "1.00", so any numeric use has to parse its Text.
		/// </summary>
		private System.Windows.Forms.TextBox NumRate;
		private System.Windows.Forms.TextBox txtIrnNo;
		private System.Windows.Forms.Label label8;
		/// <summary>
		/// InitializeComponent does not create this row field, so it stays null until something
		/// assigns it.
		/// </summary>
		private UltraGridRow uDDRow_Chart;

		private System.Windows.Forms.Label label7;

		/// <summary>
		/// This is internal rather than private, so other classes in the same assembly can set the
		/// user caption.
		/// </summary>
		internal System.Windows.Forms.Label lblUser;

		private System.Windows.Forms.Label lblMode;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label lblTotal;
		private System.Windows.Forms.Label lblBGInvTotal;

		/// <summary>
		/// New rows are added through a template row at the bottom, and inserts, list close-ups and
		/// cell updates are routed to the ug_ handlers.
		/// </summary>
		private Infragistics.Win.UltraWinGrid.UltraGrid ug;
		/// <summary>
		/// Both drop-downs start invisible with empty DisplayMember and ValueMember, so their
		/// bindings have to be set before use.
		/// </summary>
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
		private System.Windows.Forms.Button butDelOrgDoc;
		private System.Windows.Forms.Button butPrint;
		private System.Windows.Forms.Button btnGetDO;

		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
		private System.Windows.Forms.Button butDelJob;
		private System.Windows.Forms.Button butAddJob;
		private Infragistics.Win.UltraWinGrid.UltraGrid ugJobInfo;
		private System.Windows.Forms.Label lblBatch;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
		private Infragistics.Win.UltraWinGrid.UltraGrid ugReqPayment;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button btnDelReqPayment;
		private System.Windows.Forms.Button btnNewReqPayment;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// This is read-only, out of the tab order and starts at "0.00", so only code can change
		/// it.
		/// </summary>
		private System.Windows.Forms.TextBox txtTotal;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.TextBox txtNarra;

		double sAPHdrAmt = 0;
		double sAPHdrRate = 0;

		int bComplete = 0;
		bool creditPass = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run before the assignments below, because txtSource and txtDoc
		/// are null until it creates them.
		/// </summary>
		public frmAPEntries(bool add, string source, string doc)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			bAdd = add;
			// TextChanged is already wired by this point, so a non-empty source fires
			// txtSource_TextChanged during construction; an empty string leaves Text unchanged and
			// raises no event. MaxLength only limits typing, so longer values passed in here are
			// kept as they are.
			txtSource.Text = source;
			txtDoc.Text = doc;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// InitializeComponent never assigns components, so it stays null and this check
				// skips the call.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base Form disposal releases the child controls added to Controls, including the
			// grids and the tab control.
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.label6 = new System.Windows.Forms.Label();
            this.txtVen = new System.Windows.Forms.TextBox();
            this.ButLookVen = new System.Windows.Forms.Button();
            this.lblVen = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtTerm = new System.Windows.Forms.TextBox();
            this.butLookCrd = new System.Windows.Forms.Button();
            this.lblTerm = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtNarra = new System.Windows.Forms.TextBox();
            this.btnGetDO = new System.Windows.Forms.Button();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ugOrgDoc = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.butNewOrgDoc = new System.Windows.Forms.Button();
            this.butDelOrgDoc = new System.Windows.Forms.Button();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gbCurrency = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtCurrency = new System.Windows.Forms.TextBox();
            this.butLookCurrency = new System.Windows.Forms.Button();
            this.NumRate = new System.Windows.Forms.TextBox();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ugJobInfo = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.butAddJob = new System.Windows.Forms.Button();
            this.butDelJob = new System.Windows.Forms.Button();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ugReqPayment = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnNewReqPayment = new System.Windows.Forms.Button();
            this.btnDelReqPayment = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label18 = new System.Windows.Forms.Label();
            this.txtTotal = new System.Windows.Forms.TextBox();
            this.uTab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblMode = new System.Windows.Forms.Label();
            this.gbBatch = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtSource = new System.Windows.Forms.TextBox();
            this.butLookSrc = new System.Windows.Forms.Button();
            this.lblSource = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDoc = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtIrnNo = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtBatchNo = new System.Windows.Forms.TextBox();
            this.butLookup = new System.Windows.Forms.Button();
            this.butNewBatch = new System.Windows.Forms.Button();
            this.lblBatch = new System.Windows.Forms.Label();
            this.gbDate = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.trxDate = new System.Windows.Forms.DateTimePicker();
            this.label17 = new System.Windows.Forms.Label();
            this.DocDate = new System.Windows.Forms.DateTimePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.DueDate = new System.Windows.Forms.DateTimePicker();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.butFind = new System.Windows.Forms.Button();
            this.butNew = new System.Windows.Forms.Button();
            this.butSave = new System.Windows.Forms.Button();
            this.butDelete = new System.Windows.Forms.Button();
            this.butPrint = new System.Windows.Forms.Button();
            this.butExit = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ug = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.uDDChart = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.uDropDownCurr = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.butNew2 = new System.Windows.Forms.Button();
            this.butInsert = new System.Windows.Forms.Button();
            this.butDelete2 = new System.Windows.Forms.Button();
            this.lblTotal = new System.Windows.Forms.Label();
            this.lblBGInvTotal = new System.Windows.Forms.Label();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugOrgDoc)).BeginInit();
            this.ultraTabPageControl3.SuspendLayout();
            this.gbCurrency.SuspendLayout();
            this.ultraTabPageControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugJobInfo)).BeginInit();
            this.ultraTabPageControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugReqPayment)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uTab)).BeginInit();
            this.uTab.SuspendLayout();
            this.gbBatch.SuspendLayout();
            this.gbDate.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ug)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uDDChart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uDropDownCurr)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.label6);
            this.ultraTabPageControl1.Controls.Add(this.txtVen);
            this.ultraTabPageControl1.Controls.Add(this.ButLookVen);
            this.ultraTabPageControl1.Controls.Add(this.lblVen);
            this.ultraTabPageControl1.Controls.Add(this.label4);
            this.ultraTabPageControl1.Controls.Add(this.txtTerm);
            this.ultraTabPageControl1.Controls.Add(this.butLookCrd);
            this.ultraTabPageControl1.Controls.Add(this.lblTerm);
            this.ultraTabPageControl1.Controls.Add(this.label2);
            this.ultraTabPageControl1.Controls.Add(this.txtNarra);
            this.ultraTabPageControl1.Controls.Add(this.btnGetDO);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(654, 126);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(60, 20);
            this.label6.TabIndex = 0;
            this.label6.Text = "Vendor";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtVen
            // 
            this.txtVen.Location = new System.Drawing.Point(72, 8);
            this.txtVen.MaxLength = 6;
            this.txtVen.Name = "txtVen";
            this.txtVen.Size = new System.Drawing.Size(72, 20);
            this.txtVen.TabIndex = 1;
            this.txtVen.TextChanged += new System.EventHandler(this.txtVen_TextChanged);
            // 
            // ButLookVen
            // 
            this.ButLookVen.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ButLookVen.Location = new System.Drawing.Point(148, 8);
            this.ButLookVen.Name = "ButLookVen";
            this.ButLookVen.Size = new System.Drawing.Size(22, 22);
            this.ButLookVen.TabIndex = 2;
            this.ButLookVen.Text = "...";
            this.ButLookVen.Click += new System.EventHandler(this.ButLookVen_Click);
            // 
            // lblVen
            // 
            this.lblVen.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblVen.BackColor = System.Drawing.SystemColors.Window;
            this.lblVen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblVen.Location = new System.Drawing.Point(176, 8);
            this.lblVen.Name = "lblVen";
            this.lblVen.Size = new System.Drawing.Size(376, 20);
            this.lblVen.TabIndex = 3;
            this.lblVen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 34);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 20);
            this.label4.TabIndex = 4;
            this.label4.Text = "Terms";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTerm
            // 
            this.txtTerm.Location = new System.Drawing.Point(72, 34);
            this.txtTerm.MaxLength = 6;
            this.txtTerm.Name = "txtTerm";
            this.txtTerm.Size = new System.Drawing.Size(72, 20);
            this.txtTerm.TabIndex = 5;
            this.txtTerm.TextChanged += new System.EventHandler(this.txtTerm_TextChanged);
            // 
            // butLookCrd
            // 
            this.butLookCrd.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butLookCrd.Location = new System.Drawing.Point(148, 34);
            this.butLookCrd.Name = "butLookCrd";
            this.butLookCrd.Size = new System.Drawing.Size(22, 22);
            this.butLookCrd.TabIndex = 6;
            this.butLookCrd.Text = "...";
            this.butLookCrd.Click += new System.EventHandler(this.butLookCrd_Click);
            // 
            // lblTerm
            // 
            this.lblTerm.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblTerm.BackColor = System.Drawing.SystemColors.Window;
            this.lblTerm.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTerm.Location = new System.Drawing.Point(176, 34);
            this.lblTerm.Name = "lblTerm";
            this.lblTerm.Size = new System.Drawing.Size(376, 20);
            this.lblTerm.TabIndex = 7;
            this.lblTerm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 20);
            this.label2.TabIndex = 8;
            this.label2.Text = "Remarks";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNarra
            // 
            this.txtNarra.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtNarra.Location = new System.Drawing.Point(72, 60);
            this.txtNarra.MaxLength = 50;
            this.txtNarra.Multiline = true;
            this.txtNarra.Name = "txtNarra";
            this.txtNarra.Size = new System.Drawing.Size(480, 52);
            this.txtNarra.TabIndex = 9;
            // 
            // btnGetDO
            // 
            this.btnGetDO.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnGetDO.Location = new System.Drawing.Point(564, 8);
            this.btnGetDO.Name = "btnGetDO";
            this.btnGetDO.Size = new System.Drawing.Size(80, 24);
            this.btnGetDO.TabIndex = 10;
            this.btnGetDO.Text = "Get DO";
            this.btnGetDO.Click += new System.EventHandler(this.btnGetDO_Click);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ugOrgDoc);
            this.ultraTabPageControl2.Controls.Add(this.butNewOrgDoc);
            this.ultraTabPageControl2.Controls.Add(this.butDelOrgDoc);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(654, 126);
            // 
            // ugOrgDoc
            // 
            this.ugOrgDoc.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ugOrgDoc.Cursor = System.Windows.Forms.Cursors.Default;
            this.ugOrgDoc.Location = new System.Drawing.Point(8, 8);
            this.ugOrgDoc.Name = "ugOrgDoc";
            this.ugOrgDoc.Size = new System.Drawing.Size(572, 110);
            this.ugOrgDoc.TabIndex = 0;
            this.ugOrgDoc.ClickCellButton += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ugOrgDoc_ClickCellButton);
            this.ugOrgDoc.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugOrgDoc_InitializeLayout);
            // 
            // butNewOrgDoc
            // 
            this.butNewOrgDoc.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.butNewOrgDoc.Location = new System.Drawing.Point(588, 8);
            this.butNewOrgDoc.Name = "butNewOrgDoc";
            this.butNewOrgDoc.Size = new System.Drawing.Size(56, 24);
            this.butNewOrgDoc.TabIndex = 1;
            this.butNewOrgDoc.Text = "Add";
            this.butNewOrgDoc.Click += new System.EventHandler(this.butNewOrgDoc_Click);
            // 
            // butDelOrgDoc
            // 
            this.butDelOrgDoc.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.butDelOrgDoc.Location = new System.Drawing.Point(588, 36);
            this.butDelOrgDoc.Name = "butDelOrgDoc";
            this.butDelOrgDoc.Size = new System.Drawing.Size(56, 24);
            this.butDelOrgDoc.TabIndex = 2;
            this.butDelOrgDoc.Text = "Remove";
            this.butDelOrgDoc.Click += new System.EventHandler(this.butDelOrgDoc_Click);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.gbCurrency);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(654, 126);
            // 
            // gbCurrency
            // 
            this.gbCurrency.Controls.Add(this.label14);
            this.gbCurrency.Controls.Add(this.txtCurrency);
            this.gbCurrency.Controls.Add(this.butLookCurrency);
            this.gbCurrency.Controls.Add(this.NumRate);
            this.gbCurrency.Location = new System.Drawing.Point(8, 8);
            this.gbCurrency.Name = "gbCurrency";
            this.gbCurrency.Size = new System.Drawing.Size(272, 56);
            this.gbCurrency.TabIndex = 0;
            this.gbCurrency.TabStop = false;
            this.gbCurrency.Text = "Currency";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(8, 22);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(64, 20);
            this.label14.TabIndex = 0;
            this.label14.Text = "Curr/ Rate";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCurrency
            // 
            this.txtCurrency.Location = new System.Drawing.Point(76, 22);
            this.txtCurrency.MaxLength = 3;
            this.txtCurrency.Name = "txtCurrency";
            this.txtCurrency.Size = new System.Drawing.Size(54, 20);
            this.txtCurrency.TabIndex = 1;
            this.txtCurrency.TextChanged += new System.EventHandler(this.txtCurrency_TextChanged);
            // 
            // butLookCurrency
            // 
            this.butLookCurrency.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butLookCurrency.Location = new System.Drawing.Point(134, 22);
            this.butLookCurrency.Name = "butLookCurrency";
            this.butLookCurrency.Size = new System.Drawing.Size(22, 22);
            this.butLookCurrency.TabIndex = 2;
            this.butLookCurrency.Text = "...";
            this.butLookCurrency.Click += new System.EventHandler(this.butLookCurrency_Click);
            // 
            // NumRate
            // 
            this.NumRate.Location = new System.Drawing.Point(164, 22);
            this.NumRate.Name = "NumRate";
            this.NumRate.Size = new System.Drawing.Size(96, 20);
            this.NumRate.TabIndex = 3;
            this.NumRate.Text = "1.00";
            this.NumRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.ugJobInfo);
            this.ultraTabPageControl4.Controls.Add(this.butAddJob);
            this.ultraTabPageControl4.Controls.Add(this.butDelJob);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(654, 126);
            // 
            // ugJobInfo
            // 
            this.ugJobInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ugJobInfo.Cursor = System.Windows.Forms.Cursors.Default;
            this.ugJobInfo.Location = new System.Drawing.Point(8, 8);
            this.ugJobInfo.Name = "ugJobInfo";
            this.ugJobInfo.Size = new System.Drawing.Size(572, 110);
            this.ugJobInfo.TabIndex = 0;
            this.ugJobInfo.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugJobInfo_InitializeLayout);
            // 
            // butAddJob
            // 
            this.butAddJob.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.butAddJob.Location = new System.Drawing.Point(588, 8);
            this.butAddJob.Name = "butAddJob";
            this.butAddJob.Size = new System.Drawing.Size(56, 24);
            this.butAddJob.TabIndex = 1;
            this.butAddJob.Text = "Add";
            this.butAddJob.Click += new System.EventHandler(this.butAddJob_Click);
            // 
            // butDelJob
            // 
            this.butDelJob.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.butDelJob.Location = new System.Drawing.Point(588, 36);
            this.butDelJob.Name = "butDelJob";
            this.butDelJob.Size = new System.Drawing.Size(56, 24);
            this.butDelJob.TabIndex = 2;
            this.butDelJob.Text = "Remove";
            this.butDelJob.Click += new System.EventHandler(this.butDelJob_Click);
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Controls.Add(this.ugReqPayment);
            this.ultraTabPageControl5.Controls.Add(this.panel2);
            this.ultraTabPageControl5.Controls.Add(this.panel1);
            this.ultraTabPageControl5.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.Size = new System.Drawing.Size(654, 126);
            // 
            // ugReqPayment
            // 
            this.ugReqPayment.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ugReqPayment.Cursor = System.Windows.Forms.Cursors.Default;
            this.ugReqPayment.Location = new System.Drawing.Point(8, 8);
            this.ugReqPayment.Name = "ugReqPayment";
            this.ugReqPayment.Size = new System.Drawing.Size(572, 82);
            this.ugReqPayment.TabIndex = 0;
            this.ugReqPayment.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugReqPayment_InitializeLayout);
            // 
            // panel2
            // 
            this.panel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.panel2.Controls.Add(this.btnNewReqPayment);
            this.panel2.Controls.Add(this.btnDelReqPayment);
            this.panel2.Location = new System.Drawing.Point(584, 4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(64, 60);
            this.panel2.TabIndex = 1;
            // 
            // btnNewReqPayment
            // 
            this.btnNewReqPayment.Location = new System.Drawing.Point(4, 4);
            this.btnNewReqPayment.Name = "btnNewReqPayment";
            this.btnNewReqPayment.Size = new System.Drawing.Size(56, 24);
            this.btnNewReqPayment.TabIndex = 0;
            this.btnNewReqPayment.Text = "Add";
            this.btnNewReqPayment.Click += new System.EventHandler(this.btnNewReqPayment_Click);
            // 
            // btnDelReqPayment
            // 
            this.btnDelReqPayment.Location = new System.Drawing.Point(4, 32);
            this.btnDelReqPayment.Name = "btnDelReqPayment";
            this.btnDelReqPayment.Size = new System.Drawing.Size(56, 24);
            this.btnDelReqPayment.TabIndex = 1;
            this.btnDelReqPayment.Text = "Remove";
            this.btnDelReqPayment.Click += new System.EventHandler(this.btnDelReqPayment_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel1.Controls.Add(this.label18);
            this.panel1.Controls.Add(this.txtTotal);
            this.panel1.Location = new System.Drawing.Point(8, 94);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(572, 26);
            this.panel1.TabIndex = 2;
            // 
            // label18
            // 
            this.label18.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.label18.Location = new System.Drawing.Point(360, 3);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(80, 20);
            this.label18.TabIndex = 0;
            this.label18.Text = "Total";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTotal
            // 
            this.txtTotal.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtTotal.Location = new System.Drawing.Point(444, 3);
            this.txtTotal.Name = "txtTotal";
            this.txtTotal.ReadOnly = true;
            this.txtTotal.Size = new System.Drawing.Size(124, 20);
            this.txtTotal.TabIndex = 1;
            this.txtTotal.TabStop = false;
            this.txtTotal.Text = "0.00";
            this.txtTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // uTab
            // 
            this.uTab.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.uTab.Controls.Add(this.ultraTabSharedControlsPage1);
            this.uTab.Controls.Add(this.ultraTabPageControl1);
            this.uTab.Controls.Add(this.ultraTabPageControl2);
            this.uTab.Controls.Add(this.ultraTabPageControl3);
            this.uTab.Controls.Add(this.ultraTabPageControl4);
            this.uTab.Controls.Add(this.ultraTabPageControl5);
            this.uTab.Location = new System.Drawing.Point(8, 156);
            this.uTab.Name = "uTab";
            this.uTab.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.uTab.Size = new System.Drawing.Size(656, 150);
            this.uTab.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Excel;
            this.uTab.TabIndex = 2;
            ultraTab1.Key = "vendor";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Vendor Info";
            ultraTab2.Key = "orgDoc";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Original Doc";
            ultraTab3.Key = "payment";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "Payment Info";
            ultraTab4.Key = "jobinfo";
            ultraTab4.TabPage = this.ultraTabPageControl4;
            ultraTab4.Text = "Job Info";
            ultraTab5.Key = "request";
            ultraTab5.TabPage = this.ultraTabPageControl5;
            ultraTab5.Text = "Request Payment";
            ultraTab5.Visible = false;
            this.uTab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(654, 126);
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(752, 30);
            this.lblTitle.TabIndex = 10;
            this.lblTitle.Text = "   AP - Invoice Transaction Entries";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUser
            // 
            this.lblUser.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblUser.Location = new System.Drawing.Point(496, 0);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(248, 30);
            this.lblUser.TabIndex = 11;
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMode
            // 
            this.lblMode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblMode.Location = new System.Drawing.Point(672, 36);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(72, 20);
            this.lblMode.TabIndex = 12;
            this.lblMode.Text = "Mode";
            this.lblMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gbBatch
            // 
            this.gbBatch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbBatch.Controls.Add(this.label1);
            this.gbBatch.Controls.Add(this.txtSource);
            this.gbBatch.Controls.Add(this.butLookSrc);
            this.gbBatch.Controls.Add(this.lblSource);
            this.gbBatch.Controls.Add(this.label3);
            this.gbBatch.Controls.Add(this.txtDoc);
            this.gbBatch.Controls.Add(this.label8);
            this.gbBatch.Controls.Add(this.txtIrnNo);
            this.gbBatch.Controls.Add(this.label13);
            this.gbBatch.Controls.Add(this.txtBatchNo);
            this.gbBatch.Controls.Add(this.butLookup);
            this.gbBatch.Controls.Add(this.butNewBatch);
            this.gbBatch.Controls.Add(this.lblBatch);
            this.gbBatch.Location = new System.Drawing.Point(8, 34);
            this.gbBatch.Name = "gbBatch";
            this.gbBatch.Size = new System.Drawing.Size(448, 118);
            this.gbBatch.TabIndex = 0;
            this.gbBatch.TabStop = false;
            this.gbBatch.Text = "Document";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Source";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSource
            // 
            this.txtSource.Location = new System.Drawing.Point(76, 18);
            this.txtSource.MaxLength = 3;
            this.txtSource.Name = "txtSource";
            this.txtSource.Size = new System.Drawing.Size(64, 20);
            this.txtSource.TabIndex = 1;
            this.txtSource.TextChanged += new System.EventHandler(this.txtSource_TextChanged);
            // 
            // butLookSrc
            // 
            this.butLookSrc.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butLookSrc.Location = new System.Drawing.Point(144, 18);
            this.butLookSrc.Name = "butLookSrc";
            this.butLookSrc.Size = new System.Drawing.Size(22, 22);
            this.butLookSrc.TabIndex = 2;
            this.butLookSrc.Text = "...";
            this.butLookSrc.Click += new System.EventHandler(this.butLookSrc_Click);
            // 
            // lblSource
            // 
            this.lblSource.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblSource.BackColor = System.Drawing.SystemColors.Window;
            this.lblSource.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSource.Location = new System.Drawing.Point(172, 18);
            this.lblSource.Name = "lblSource";
            this.lblSource.Size = new System.Drawing.Size(264, 20);
            this.lblSource.TabIndex = 3;
            this.lblSource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 20);
            this.label3.TabIndex = 4;
            this.label3.Text = "Doc. No";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDoc
            // 
            this.txtDoc.Location = new System.Drawing.Point(76, 42);
            this.txtDoc.MaxLength = 20;
            this.txtDoc.Name = "txtDoc";
            this.txtDoc.Size = new System.Drawing.Size(168, 20);
            this.txtDoc.TabIndex = 5;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 66);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(64, 20);
            this.label8.TabIndex = 6;
            this.label8.Text = "Irn No";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtIrnNo
            // 
            this.txtIrnNo.Location = new System.Drawing.Point(76, 66);
            this.txtIrnNo.MaxLength = 10;
            this.txtIrnNo.Name = "txtIrnNo";
            this.txtIrnNo.Size = new System.Drawing.Size(168, 20);
            this.txtIrnNo.TabIndex = 7;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(8, 90);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(64, 20);
            this.label13.TabIndex = 8;
            this.label13.Text = "Batch No";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label13.Visible = false;
            // 
            // txtBatchNo
            // 
            this.txtBatchNo.Location = new System.Drawing.Point(76, 90);
            this.txtBatchNo.MaxLength = 5;
            this.txtBatchNo.Name = "txtBatchNo";
            this.txtBatchNo.Size = new System.Drawing.Size(64, 20);
            this.txtBatchNo.TabIndex = 9;
            this.txtBatchNo.Visible = false;
            this.txtBatchNo.TextChanged += new System.EventHandler(this.txtBatchNo_TextChanged);
            // 
            // butLookup
            // 
            this.butLookup.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butLookup.Location = new System.Drawing.Point(144, 90);
            this.butLookup.Name = "butLookup";
            this.butLookup.Size = new System.Drawing.Size(22, 22);
            this.butLookup.TabIndex = 10;
            this.butLookup.Text = "...";
            this.butLookup.Visible = false;
            this.butLookup.Click += new System.EventHandler(this.butLookup_Click);
            // 
            // butNewBatch
            // 
            this.butNewBatch.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butNewBatch.Location = new System.Drawing.Point(168, 90);
            this.butNewBatch.Name = "butNewBatch";
            this.butNewBatch.Size = new System.Drawing.Size(22, 22);
            this.butNewBatch.TabIndex = 11;
            this.butNewBatch.Text = "+";
            this.butNewBatch.Visible = false;
            this.butNewBatch.Click += new System.EventHandler(this.butNewBatch_Click);
            // 
            // lblBatch
            // 
            this.lblBatch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblBatch.BackColor = System.Drawing.SystemColors.Window;
            this.lblBatch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblBatch.Location = new System.Drawing.Point(196, 90);
            this.lblBatch.Name = "lblBatch";
            this.lblBatch.Size = new System.Drawing.Size(240, 20);
            this.lblBatch.TabIndex = 12;
            this.lblBatch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblBatch.Visible = false;
            // 
            // gbDate
            // 
            this.gbDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.gbDate.Controls.Add(this.label16);
            this.gbDate.Controls.Add(this.trxDate);
            this.gbDate.Controls.Add(this.label17);
            this.gbDate.Controls.Add(this.DocDate);
            this.gbDate.Controls.Add(this.label7);
            this.gbDate.Controls.Add(this.DueDate);
            this.gbDate.Location = new System.Drawing.Point(464, 34);
            this.gbDate.Name = "gbDate";
            this.gbDate.Size = new System.Drawing.Size(200, 118);
            this.gbDate.TabIndex = 1;
            this.gbDate.TabStop = false;
            this.gbDate.Text = "Dates";
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(8, 18);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(64, 20);
            this.label16.TabIndex = 0;
            this.label16.Text = "Trx. Date";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // trxDate
            // 
            this.trxDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.trxDate.Location = new System.Drawing.Point(76, 18);
            this.trxDate.Name = "trxDate";
            this.trxDate.Size = new System.Drawing.Size(112, 20);
            this.trxDate.TabIndex = 1;
            this.trxDate.TextChanged += new System.EventHandler(this.trxDate_TextChanged);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(8, 42);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(64, 20);
            this.label17.TabIndex = 2;
            this.label17.Text = "Doc Date";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DocDate
            // 
            this.DocDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DocDate.Location = new System.Drawing.Point(76, 42);
            this.DocDate.Name = "DocDate";
            this.DocDate.Size = new System.Drawing.Size(112, 20);
            this.DocDate.TabIndex = 3;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 66);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(64, 20);
            this.label7.TabIndex = 4;
            this.label7.Text = "Due Date";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DueDate
            // 
            this.DueDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DueDate.Location = new System.Drawing.Point(76, 66);
            this.DueDate.Name = "DueDate";
            this.DueDate.Size = new System.Drawing.Size(112, 20);
            this.DueDate.TabIndex = 5;
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.groupBox3.Controls.Add(this.butFind);
            this.groupBox3.Controls.Add(this.butNew);
            this.groupBox3.Controls.Add(this.butSave);
            this.groupBox3.Controls.Add(this.butDelete);
            this.groupBox3.Controls.Add(this.butPrint);
            this.groupBox3.Controls.Add(this.butExit);
            this.groupBox3.Location = new System.Drawing.Point(672, 56);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(72, 298);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            // 
            // butFind
            // 
            this.butFind.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butFind.Location = new System.Drawing.Point(8, 14);
            this.butFind.Name = "butFind";
            this.butFind.Size = new System.Drawing.Size(56, 44);
            this.butFind.TabIndex = 0;
            this.butFind.Text = "Find";
            this.butFind.Click += new System.EventHandler(this.butFind_Click);
            // 
            // butNew
            // 
            this.butNew.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butNew.Location = new System.Drawing.Point(8, 60);
            this.butNew.Name = "butNew";
            this.butNew.Size = new System.Drawing.Size(56, 44);
            this.butNew.TabIndex = 1;
            this.butNew.Text = "New";
            this.butNew.Click += new System.EventHandler(this.butNew_Click);
            // 
            // butSave
            // 
            this.butSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butSave.Location = new System.Drawing.Point(8, 106);
            this.butSave.Name = "butSave";
            this.butSave.Size = new System.Drawing.Size(56, 44);
            this.butSave.TabIndex = 2;
            this.butSave.Text = "Save";
            this.butSave.Click += new System.EventHandler(this.butSave_Click);
            // 
            // butDelete
            // 
            this.butDelete.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butDelete.Location = new System.Drawing.Point(8, 152);
            this.butDelete.Name = "butDelete";
            this.butDelete.Size = new System.Drawing.Size(56, 44);
            this.butDelete.TabIndex = 3;
            this.butDelete.Text = "Delete";
            this.butDelete.Click += new System.EventHandler(this.butDelete_Click);
            // 
            // butPrint
            // 
            this.butPrint.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butPrint.Location = new System.Drawing.Point(8, 198);
            this.butPrint.Name = "butPrint";
            this.butPrint.Size = new System.Drawing.Size(56, 44);
            this.butPrint.TabIndex = 4;
            this.butPrint.Text = "Print";
            this.butPrint.Click += new System.EventHandler(this.butPrint_Click);
            // 
            // butExit
            // 
            this.butExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butExit.Location = new System.Drawing.Point(8, 244);
            this.butExit.Name = "butExit";
            this.butExit.Size = new System.Drawing.Size(56, 44);
            this.butExit.TabIndex = 5;
            this.butExit.Text = "Exit";
            this.butExit.Click += new System.EventHandler(this.butExit_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupBox2.Controls.Add(this.uDDChart);
            this.groupBox2.Controls.Add(this.uDropDownCurr);
            this.groupBox2.Controls.Add(this.ug);
            this.groupBox2.Controls.Add(this.groupBox1);
            this.groupBox2.Controls.Add(this.lblTotal);
            this.groupBox2.Controls.Add(this.lblBGInvTotal);
            this.groupBox2.Location = new System.Drawing.Point(8, 310);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(656, 282);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Item Charges";
            // 
            // ug
            // 
            this.ug.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ug.Cursor = System.Windows.Forms.Cursors.Default;
            this.ug.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnBottom;
            this.ug.Location = new System.Drawing.Point(8, 18);
            this.ug.Name = "ug";
            this.ug.Size = new System.Drawing.Size(568, 228);
            this.ug.TabIndex = 0;
            this.ug.AfterRowInsert += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.ug_AfterRowInsert);
            this.ug.AfterCellListCloseUp += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ug_AfterCellListCloseUp);
            this.ug.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ug_AfterCellUpdate);
            this.ug.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ug_InitializeLayout);
            // 
            // uDDChart
            // 
            this.uDDChart.Cursor = System.Windows.Forms.Cursors.Default;
            this.uDDChart.DisplayMember = "";
            this.uDDChart.Location = new System.Drawing.Point(72, 40);
            this.uDDChart.Name = "uDDChart";
            this.uDDChart.Size = new System.Drawing.Size(424, 64);
            this.uDDChart.TabIndex = 4;
            this.uDDChart.ValueMember = "";
            this.uDDChart.Visible = false;
            this.uDDChart.RowSelected += new Infragistics.Win.UltraWinGrid.RowSelectedEventHandler(this.uDDChart_RowSelected);
            this.uDDChart.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uDDChart_InitializeLayout);
            // 
            // uDropDownCurr
            // 
            this.uDropDownCurr.Cursor = System.Windows.Forms.Cursors.Default;
            this.uDropDownCurr.DisplayMember = "";
            this.uDropDownCurr.Location = new System.Drawing.Point(72, 112);
            this.uDropDownCurr.Name = "uDropDownCurr";
            this.uDropDownCurr.Size = new System.Drawing.Size(424, 64);
            this.uDropDownCurr.TabIndex = 5;
            this.uDropDownCurr.ValueMember = "";
            this.uDropDownCurr.Visible = false;
            this.uDropDownCurr.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uDropDownCurr_InitializeLayout);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.butNew2);
            this.groupBox1.Controls.Add(this.butInsert);
            this.groupBox1.Controls.Add(this.butDelete2);
            this.groupBox1.Location = new System.Drawing.Point(584, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(64, 152);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // butNew2
            // 
            this.butNew2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butNew2.Location = new System.Drawing.Point(6, 12);
            this.butNew2.Name = "butNew2";
            this.butNew2.Size = new System.Drawing.Size(52, 44);
            this.butNew2.TabIndex = 0;
            this.butNew2.Text = "New";
            this.butNew2.Click += new System.EventHandler(this.butNew2_Click);
            // 
            // butInsert
            // 
            this.butInsert.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butInsert.Location = new System.Drawing.Point(6, 58);
            this.butInsert.Name = "butInsert";
            this.butInsert.Size = new System.Drawing.Size(52, 44);
            this.butInsert.TabIndex = 1;
            this.butInsert.Text = "Insert";
            this.butInsert.Click += new System.EventHandler(this.butInsert_Click);
            // 
            // butDelete2
            // 
            this.butDelete2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butDelete2.Location = new System.Drawing.Point(6, 104);
            this.butDelete2.Name = "butDelete2";
            this.butDelete2.Size = new System.Drawing.Size(52, 44);
            this.butDelete2.TabIndex = 2;
            this.butDelete2.Text = "Delete";
            this.butDelete2.Click += new System.EventHandler(this.butDelete2_Click);
            // 
            // lblTotal
            // 
            this.lblTotal.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblTotal.BackColor = System.Drawing.SystemColors.Window;
            this.lblTotal.Location = new System.Drawing.Point(440, 252);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(132, 20);
            this.lblTotal.TabIndex = 2;
            this.lblTotal.Text = "0.00";
            this.lblTotal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBGInvTotal
            // 
            this.lblBGInvTotal.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblBGInvTotal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblBGInvTotal.Location = new System.Drawing.Point(8, 250);
            this.lblBGInvTotal.Name = "lblBGInvTotal";
            this.lblBGInvTotal.Size = new System.Drawing.Size(568, 24);
            this.lblBGInvTotal.TabIndex = 3;
            this.lblBGInvTotal.Text = "Total";
            this.lblBGInvTotal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmAPEntries
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(752, 600);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.lblMode);
            this.Controls.Add(this.gbBatch);
            this.Controls.Add(this.gbDate);
            this.Controls.Add(this.uTab);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.lblTitle);
            this.Name = "frmAPEntries";
            this.Text = "AP - Entries";
            this.Load += new System.EventHandler(this.frmEntries_Load);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl1.PerformLayout();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugOrgDoc)).EndInit();
            this.ultraTabPageControl3.ResumeLayout(false);
            this.gbCurrency.ResumeLayout(false);
            this.gbCurrency.PerformLayout();
            this.ultraTabPageControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugJobInfo)).EndInit();
            this.ultraTabPageControl5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugReqPayment)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uTab)).EndInit();
            this.uTab.ResumeLayout(false);
            this.gbBatch.ResumeLayout(false);
            this.gbBatch.PerformLayout();
            this.gbDate.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ug)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uDDChart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uDropDownCurr)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
