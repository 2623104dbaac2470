/*
 * Loads AP documents for matching on one screen and saves the matches. After the vendor master is
 * loaded, the doc type combo decides what the two grids hold: invoices on the left with open
 * credit or debit notes on the right, or unpaid invoices on the left with posted open payments on
 * the right. Every table, including the invoice-to-note relation shown as a child level, lives in
 * the one DataSet ds; each load method fills a table there and binds a grid to it. The UltraGrid
 * cell handlers share the chosen note's type and balance through noteType, dNoteOrg and
 * dTtlNoteMatch to work out and check each invoice's allocated amount. Saving opens schema-only
 * tables for new rows, writes the changed tables in one transaction, then reloads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using DevExpress.XtraEditors;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ra.ce.fin.cbLib;
using ra.ce.fin;
using ra.ce.fin.cbLib;
using ra.ce.fin.finMasterLib;
using ra.ce.fin.finLib;
using ra.ce.fin.apLib;

using ra.ce.common;
using ra.ce.common.ceSqlMethod;

using SolvoRio.BRINENOMarineSys.Access;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// Summary description for frmMatching.
	/// </summary>
	public class frmAPDocMatching : System.Windows.Forms.Form
	{
        /// <summary>
        /// Read once, when the form is constructed, from the menu key "APMatching". CreateHandle
        /// checks Access and closes the form when it is 0. butNoteSave_Click checks Edit before any
        /// save is attempted.
        /// </summary>
        public SolvoRio.BRINENOMarineSys.Access.AccessRights rights = ra.ce.common.Profile.acessutil.GetMenuAccessRightByKey("APMatching");
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblTitle;
        /// <summary>
        /// End of the note date range. It is added to the note query only while chkNoteDate is
        /// checked.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtpNoteTo;
        /// <summary>
        /// Start of the note date range. SetUI sets it from today's date when the form loads.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtpNoteFr;
        private System.Windows.Forms.Button butNoteSave;
        private System.Windows.Forms.Label lblUser;
        
        private System.Windows.Forms.Label lblTotalNoteMatch;
        /// <summary>
        /// Vendor code typed or picked by lookup. Every change reloads the tables for the current
        /// combo text. When it is non-empty, GetNoteFilter and GetOpenFilter add a vendor condition
        /// to the queries.
        /// </summary>
        private System.Windows.Forms.TextBox txtNoteVen;
        private System.Windows.Forms.Label lblNoteVen;
        private System.Windows.Forms.Button butNoteVen;

        private System.Windows.Forms.Label lblTtlText;
        private System.Windows.Forms.Label label6;
        
        /// <summary>
        /// End of the invoice date range. GetNoteFilter("I") reads it only while chkInvDate is
        /// checked.
        /// </summary>
        private DateTimePicker dtpInvTo;
        private DateTimePicker dtpInvFr;
        private Label label9;
        private CheckBox chkInvDate;
        private Label label3;

        private GroupControl groupControl1;

        private GroupControl groupInvoice;

        private GroupControl groupControl2;


        private GroupControl groupControl3;
        private GroupControl groupControl4;
        private SimpleButton butFindInv;
        private GroupControl groupControl5;
        private SimpleButton butFindNote;
        private GroupControl groupControl6;
        private Label label1;
        private Label label2;
        /// <summary>
        /// Shows either the note table (MatchNote) or, in payment mode, the open receipt table
        /// (OpenReceipt), depending on which load method ran last.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridNoteList;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        /// <summary>
        /// Shows MatchInv or OpenInv. The level node built in InitializeComponent uses gridView3 to
        /// display child rows of the relation named "NoteMatchRel" under each invoice.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridInvoiceList;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private LabelControl labelControl1;
        /// <summary>
        /// Its three items, "Credit Note", "Debit Note" and "Payment", are compared in upper case
        /// by LoadTrxTb, txtNoteVen_TextChanged and butNoteSave_Click to choose the mode.
        /// </summary>
        private ComboBoxEdit cmbDocType;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
        /// <summary>
        /// Base caption that NoteTitle and OpenPVTitle extend with the mode name for both the
        /// window text and the title label.
        /// </summary>
        private string sTitle = "AP - Documents Matching";
        
        //Currency in CB transaction
		double dCBOrgRate = 0;
		/// <summary>
		/// Currency and amount figures of the cash book document in payment mode. SaveMatchOpen
		/// compares dCBOrgAmt with dCBMatchAmt to decide whether the receipt is fully used.
		/// </summary>
		string sCBOrgCurr = "";
		double dCBOrgAmt = 0;
		/// <summary>
		/// Amount of the receipt matched so far. LoadTrxTb resets it to 0 after a payment-mode
		/// load. For example, with dCBOrgAmt 500, SaveMatchOpen marks the receipt only when this
		/// value reaches 500.
		/// </summary>
		double dCBMatchAmt = 0;
        /// <summary>
        /// Part of the selected note's balance already allocated to invoices. ugInv_CellChange
        /// subtracts it from dNoteOrg to get what is left. LoadTrxTb resets it to 0 after each
        /// note-mode load.
        /// </summary>
        double dTtlNoteMatch = 0;
        /// <summary>
        /// doc_type of the note ticked in the note grid. "C" makes TightAmt negative and "D" keeps
        /// it positive. It is empty when no note is ticked.
        /// </summary>
        string noteType = "";
        /// <summary>
        /// Absolute balance of the ticked note. ugNote_AfterCellUpdate stores -250 as 250, so later
        /// comparisons work on magnitudes.
        /// </summary>
        double dNoteOrg = 0;
        /// <summary>
        /// Shared store for every table this form loads or saves. It holds MatchNote, MatchInv,
        /// MatchInvNoteRel, OpenReceipt, OpenInv, DMAPNote, HCBItm and HAPHdr, plus the
        /// "NoteMatchRel" relation. Tables stay in it between reloads.
        /// </summary>
        DataSet ds = new DataSet();
        /// <summary>
        /// Selection holds the trimmed combo text captured at load or on Search. LoadTrxTb switches
        /// on this value, not on the combo itself.
        /// </summary>
        Fields_MatchDoc fields_matchDoc = new Fields_MatchDoc();
        /// <summary>
        /// Checked by default. It enables the note date pickers and turns the note date condition
        /// in GetNoteFilter("N") on or off.
        /// </summary>
        private CheckBox chkNoteDate;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only builds the controls. Titles, default dates and data are set later by
		/// frmMatching_Load.
		/// </summary>
		public frmAPDocMatching()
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
			// Disposes the designer container only when called from Dispose(), not from a
			// finalizer. The base class then releases the form's own handle.
			if( disposing )
			{
				if(components != null)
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
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.lblTotalNoteMatch = new System.Windows.Forms.Label();
            this.lblTtlText = new System.Windows.Forms.Label();
            this.dtpNoteTo = new System.Windows.Forms.DateTimePicker();
            this.dtpNoteFr = new System.Windows.Forms.DateTimePicker();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.lblNoteVen = new System.Windows.Forms.Label();
            this.butNoteVen = new System.Windows.Forms.Button();
            this.txtNoteVen = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.butNoteSave = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.chkInvDate = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.dtpInvFr = new System.Windows.Forms.DateTimePicker();
            this.dtpInvTo = new System.Windows.Forms.DateTimePicker();
            this.label6 = new System.Windows.Forms.Label();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.gridNoteList = new DevExpress.XtraGrid.GridControl();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.groupControl5 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.cmbDocType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.butFindNote = new DevExpress.XtraEditors.SimpleButton();
            this.groupControl6 = new DevExpress.XtraEditors.GroupControl();
            this.label1 = new System.Windows.Forms.Label();
            this.chkNoteDate = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupInvoice = new DevExpress.XtraEditors.GroupControl();
            this.gridInvoiceList = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            this.butFindInv = new DevExpress.XtraEditors.SimpleButton();
            this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
            this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.groupBox6.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridNoteList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).BeginInit();
            this.groupControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDocType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl6)).BeginInit();
            this.groupControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupInvoice)).BeginInit();
            this.groupInvoice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridInvoiceList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).BeginInit();
            this.groupControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTotalNoteMatch
            // 
            this.lblTotalNoteMatch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTotalNoteMatch.BackColor = System.Drawing.Color.Gold;
            this.lblTotalNoteMatch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTotalNoteMatch.Location = new System.Drawing.Point(646, 632);
            this.lblTotalNoteMatch.Name = "lblTotalNoteMatch";
            this.lblTotalNoteMatch.Size = new System.Drawing.Size(136, 23);
            this.lblTotalNoteMatch.TabIndex = 87;
            this.lblTotalNoteMatch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTtlText
            // 
            this.lblTtlText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTtlText.BackColor = System.Drawing.Color.SteelBlue;
            this.lblTtlText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTtlText.Location = new System.Drawing.Point(13, 632);
            this.lblTtlText.Name = "lblTtlText";
            this.lblTtlText.Size = new System.Drawing.Size(636, 23);
            this.lblTtlText.TabIndex = 86;
            this.lblTtlText.Text = "Total Matched Amount";
            this.lblTtlText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dtpNoteTo
            // 
            this.dtpNoteTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNoteTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpNoteTo.Location = new System.Drawing.Point(162, 20);
            this.dtpNoteTo.Name = "dtpNoteTo";
            this.dtpNoteTo.Size = new System.Drawing.Size(88, 20);
            this.dtpNoteTo.TabIndex = 33;
            this.dtpNoteTo.Value = new System.DateTime(2004, 7, 22, 11, 28, 20, 857);
            // 
            // dtpNoteFr
            // 
            this.dtpNoteFr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNoteFr.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpNoteFr.Location = new System.Drawing.Point(48, 22);
            this.dtpNoteFr.Name = "dtpNoteFr";
            this.dtpNoteFr.Size = new System.Drawing.Size(80, 20);
            this.dtpNoteFr.TabIndex = 32;
            this.dtpNoteFr.Value = new System.DateTime(2004, 7, 22, 11, 28, 20, 857);
            // 
            // groupBox6
            // 
            this.groupBox6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox6.Controls.Add(this.lblNoteVen);
            this.groupBox6.Controls.Add(this.butNoteVen);
            this.groupBox6.Controls.Add(this.txtNoteVen);
            this.groupBox6.Controls.Add(this.label5);
            this.groupBox6.Location = new System.Drawing.Point(10, 23);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(692, 48);
            this.groupBox6.TabIndex = 74;
            this.groupBox6.TabStop = false;
            // 
            // lblNoteVen
            // 
            this.lblNoteVen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNoteVen.Location = new System.Drawing.Point(176, 19);
            this.lblNoteVen.Name = "lblNoteVen";
            this.lblNoteVen.Size = new System.Drawing.Size(500, 16);
            this.lblNoteVen.TabIndex = 29;
            // 
            // butNoteVen
            // 
            this.butNoteVen.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butNoteVen.Location = new System.Drawing.Point(144, 16);
            this.butNoteVen.Name = "butNoteVen";
            this.butNoteVen.Size = new System.Drawing.Size(24, 23);
            this.butNoteVen.TabIndex = 28;
            this.butNoteVen.Click += new System.EventHandler(this.butNoteVen_Click);
            // 
            // txtNoteVen
            // 
            this.txtNoteVen.Location = new System.Drawing.Point(64, 16);
            this.txtNoteVen.Name = "txtNoteVen";
            this.txtNoteVen.Size = new System.Drawing.Size(76, 20);
            this.txtNoteVen.TabIndex = 27;
            this.txtNoteVen.TextChanged += new System.EventHandler(this.txtNoteVen_TextChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 23);
            this.label5.TabIndex = 26;
            this.label5.Text = "Vendor";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.butNoteSave);
            this.groupBox2.Location = new System.Drawing.Point(718, 23);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(64, 56);
            this.groupBox2.TabIndex = 69;
            this.groupBox2.TabStop = false;
            // 
            // butNoteSave
            // 
            this.butNoteSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butNoteSave.Location = new System.Drawing.Point(8, 12);
            this.butNoteSave.Name = "butNoteSave";
            this.butNoteSave.Size = new System.Drawing.Size(44, 36);
            this.butNoteSave.TabIndex = 11;
            this.butNoteSave.Click += new System.EventHandler(this.butNoteSave_Click);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.BackColor = System.Drawing.Color.SteelBlue;
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(-5, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(383, 24);
            this.label4.TabIndex = 78;
            this.label4.Text = "NOTE / PAYMENT";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUser
            // 
            this.lblUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUser.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblUser.ForeColor = System.Drawing.Color.White;
            this.lblUser.Location = new System.Drawing.Point(591, 0);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(209, 30);
            this.lblUser.TabIndex = 128;
            this.lblUser.Text = "Mode";
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(812, 30);
            this.lblTitle.TabIndex = 127;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.BackColor = System.Drawing.Color.SteelBlue;
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(391, 24);
            this.label3.TabIndex = 77;
            this.label3.Text = "  INVOICES";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkInvDate
            // 
            this.chkInvDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkInvDate.BackColor = System.Drawing.Color.LightBlue;
            this.chkInvDate.Checked = true;
            this.chkInvDate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkInvDate.Location = new System.Drawing.Point(0, 0);
            this.chkInvDate.Name = "chkInvDate";
            this.chkInvDate.Size = new System.Drawing.Size(269, 19);
            this.chkInvDate.TabIndex = 80;
            this.chkInvDate.Text = "Doc Date";
            this.chkInvDate.UseVisualStyleBackColor = false;
            this.chkInvDate.CheckedChanged += new System.EventHandler(this.chkInvDate_CheckedChanged);
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label9.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.label9.Location = new System.Drawing.Point(10, 27);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(32, 16);
            this.label9.TabIndex = 81;
            this.label9.Text = "From";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dtpInvFr
            // 
            this.dtpInvFr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpInvFr.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpInvFr.Location = new System.Drawing.Point(48, 25);
            this.dtpInvFr.Name = "dtpInvFr";
            this.dtpInvFr.Size = new System.Drawing.Size(80, 20);
            this.dtpInvFr.TabIndex = 83;
            this.dtpInvFr.Value = new System.DateTime(2004, 7, 22, 11, 28, 20, 857);
            // 
            // dtpInvTo
            // 
            this.dtpInvTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpInvTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpInvTo.Location = new System.Drawing.Point(164, 25);
            this.dtpInvTo.Name = "dtpInvTo";
            this.dtpInvTo.Size = new System.Drawing.Size(88, 20);
            this.dtpInvTo.TabIndex = 84;
            this.dtpInvTo.Value = new System.DateTime(2004, 7, 22, 11, 28, 20, 857);
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.label6.Location = new System.Drawing.Point(134, 25);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(24, 16);
            this.label6.TabIndex = 82;
            this.label6.Text = "To";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.groupControl2);
            this.groupControl1.Controls.Add(this.groupInvoice);
            this.groupControl1.Controls.Add(this.lblTotalNoteMatch);
            this.groupControl1.Controls.Add(this.lblTtlText);
            this.groupControl1.Controls.Add(this.groupBox6);
            this.groupControl1.Controls.Add(this.groupBox2);
            this.groupControl1.Location = new System.Drawing.Point(4, 42);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(796, 692);
            this.groupControl1.TabIndex = 129;
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.gridNoteList);
            this.groupControl2.Controls.Add(this.label4);
            this.groupControl2.Controls.Add(this.groupControl5);
            this.groupControl2.Location = new System.Drawing.Point(408, 85);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(383, 544);
            this.groupControl2.TabIndex = 94;
            this.groupControl2.Text = "groupControl2";
            // 
            // gridNoteList
            // 
            this.gridNoteList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridNoteList.Location = new System.Drawing.Point(7, 131);
            this.gridNoteList.MainView = this.gridView2;
            this.gridNoteList.Name = "gridNoteList";
            this.gridNoteList.Size = new System.Drawing.Size(371, 408);
            this.gridNoteList.TabIndex = 95;
            this.gridNoteList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView2});
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.gridNoteList;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsView.ShowFooter = true;
            this.gridView2.OptionsView.ShowGroupPanel = false;
            // 
            // groupControl5
            // 
            this.groupControl5.Controls.Add(this.labelControl1);
            this.groupControl5.Controls.Add(this.cmbDocType);
            this.groupControl5.Controls.Add(this.butFindNote);
            this.groupControl5.Controls.Add(this.groupControl6);
            this.groupControl5.Location = new System.Drawing.Point(7, 27);
            this.groupControl5.Name = "groupControl5";
            this.groupControl5.Size = new System.Drawing.Size(371, 98);
            this.groupControl5.TabIndex = 94;
            this.groupControl5.Text = "Filter by";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(14, 79);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(52, 13);
            this.labelControl1.TabIndex = 3;
            this.labelControl1.Text = "Doc Type :";
            // 
            // cmbDocType
            // 
            this.cmbDocType.Location = new System.Drawing.Point(82, 74);
            this.cmbDocType.Name = "cmbDocType";
            this.cmbDocType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbDocType.Properties.Items.AddRange(new object[] {
            "Credit Note",
            "Debit Note",
            "Payment"});
            this.cmbDocType.Size = new System.Drawing.Size(201, 20);
            this.cmbDocType.TabIndex = 2;
            // 
            // butFindNote
            // 
            this.butFindNote.Location = new System.Drawing.Point(289, 25);
            this.butFindNote.Name = "butFindNote";
            this.butFindNote.Size = new System.Drawing.Size(75, 30);
            this.butFindNote.TabIndex = 1;
            this.butFindNote.Text = "Search";
            this.butFindNote.Click += new System.EventHandler(this.butFindNote_Click);
            // 
            // groupControl6
            // 
            this.groupControl6.Controls.Add(this.label1);
            this.groupControl6.Controls.Add(this.chkNoteDate);
            this.groupControl6.Controls.Add(this.label2);
            this.groupControl6.Controls.Add(this.dtpNoteFr);
            this.groupControl6.Controls.Add(this.dtpNoteTo);
            this.groupControl6.Location = new System.Drawing.Point(14, 23);
            this.groupControl6.Name = "groupControl6";
            this.groupControl6.Size = new System.Drawing.Size(269, 50);
            this.groupControl6.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.label1.Location = new System.Drawing.Point(10, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 16);
            this.label1.TabIndex = 81;
            this.label1.Text = "From";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkNoteDate
            // 
            this.chkNoteDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkNoteDate.BackColor = System.Drawing.Color.LightSkyBlue;
            this.chkNoteDate.Checked = true;
            this.chkNoteDate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkNoteDate.Location = new System.Drawing.Point(0, 0);
            this.chkNoteDate.Name = "chkNoteDate";
            this.chkNoteDate.Size = new System.Drawing.Size(269, 17);
            this.chkNoteDate.TabIndex = 0;
            this.chkNoteDate.Text = "Doc Date";
            this.chkNoteDate.UseVisualStyleBackColor = false;
            this.chkNoteDate.CheckedChanged += new System.EventHandler(this.chkNoteDate_CheckedChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.label2.Location = new System.Drawing.Point(134, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 16);
            this.label2.TabIndex = 82;
            this.label2.Text = "To";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupInvoice
            // 
            this.groupInvoice.Controls.Add(this.gridInvoiceList);
            this.groupInvoice.Controls.Add(this.groupControl3);
            this.groupInvoice.Controls.Add(this.label3);
            this.groupInvoice.Location = new System.Drawing.Point(13, 85);
            this.groupInvoice.Name = "groupInvoice";
            this.groupInvoice.Size = new System.Drawing.Size(391, 544);
            this.groupInvoice.TabIndex = 93;
            this.groupInvoice.Text = "Invoice";
            // 
            // gridInvoiceList
            // 
            this.gridInvoiceList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            gridLevelNode1.LevelTemplate = this.gridView3;
            gridLevelNode1.RelationName = "NoteMatchRel";
            this.gridInvoiceList.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridInvoiceList.Location = new System.Drawing.Point(5, 131);
            this.gridInvoiceList.MainView = this.gridView1;
            this.gridInvoiceList.Name = "gridInvoiceList";
            this.gridInvoiceList.Size = new System.Drawing.Size(381, 408);
            this.gridInvoiceList.TabIndex = 94;
            this.gridInvoiceList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1,
            this.gridView3});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridInvoiceList;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowFooter = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // groupControl3
            // 
            this.groupControl3.Controls.Add(this.butFindInv);
            this.groupControl3.Controls.Add(this.groupControl4);
            this.groupControl3.Location = new System.Drawing.Point(5, 27);
            this.groupControl3.Name = "groupControl3";
            this.groupControl3.Size = new System.Drawing.Size(381, 98);
            this.groupControl3.TabIndex = 93;
            this.groupControl3.Text = "Filter by";
            // 
            // butFindInv
            // 
            this.butFindInv.Location = new System.Drawing.Point(301, 29);
            this.butFindInv.Name = "butFindInv";
            this.butFindInv.Size = new System.Drawing.Size(75, 30);
            this.butFindInv.TabIndex = 1;
            this.butFindInv.Text = "Search";
            this.butFindInv.Click += new System.EventHandler(this.butFindInv_Click);
            // 
            // groupControl4
            // 
            this.groupControl4.Controls.Add(this.chkInvDate);
            this.groupControl4.Controls.Add(this.dtpInvTo);
            this.groupControl4.Controls.Add(this.dtpInvFr);
            this.groupControl4.Controls.Add(this.label9);
            this.groupControl4.Controls.Add(this.label6);
            this.groupControl4.Location = new System.Drawing.Point(14, 23);
            this.groupControl4.Name = "groupControl4";
            this.groupControl4.Size = new System.Drawing.Size(269, 62);
            this.groupControl4.TabIndex = 0;
            // 
            // gridView3
            // 
            this.gridView3.GridControl = this.gridInvoiceList;
            this.gridView3.Name = "gridView3";
            // 
            // frmAPDocMatching
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(812, 746);
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.lblTitle);
            this.Name = "frmAPDocMatching";
            this.Load += new System.EventHandler(this.frmMatching_Load);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridNoteList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).EndInit();
            this.groupControl5.ResumeLayout(false);
            this.groupControl5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDocType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl6)).EndInit();
            this.groupControl6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupInvoice)).EndInit();
            this.groupInvoice.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridInvoiceList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).EndInit();
            this.groupControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Access is checked once the window handle exists. A rights value with Access 0 closes the
        /// form and shows "Access Denied..." before it is used.
        /// </summary>
        protected override void CreateHandle()
        {
            base.CreateHandle();

            if (rights.Access == 0)
            {
                this.Close();
                StdMsgBox.GeneralInfo("Access Denied...");
            }
        }

        #region Load Form
        /// <summary>
        /// Order matters here. Selection is copied from the combo first, because LoadTrxTb switches
        /// on it. SetUI sets captions and default dates before the loads read the date pickers. A
        /// failed master or transaction load closes the form. If the combo has no text yet,
        /// Selection is empty, LoadTrxTb matches no case and the grids stay unbound.
        /// </summary>
        private void frmMatching_Load(object sender, System.EventArgs e)
		{
            try
            {
                fields_matchDoc.Selection = cmbDocType.Text.ToString().Trim();
                SetUI();
                if (!LoadMasterTb()) { this.Close(); return; }
                if (!LoadTrxTb()) { this.Close(); return; }
            }
            catch (Exception ex)
            {
                // Exceptions from any step are shown with their source and message. The form stays
                // open in that case.
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "FormLoad");
            }
		}

		private void NoteTitle()
		{
			this.Text = sTitle + " <Note>";
			// The leading spaces indent the caption inside the docked title label.
			lblTitle.Text = "     " + sTitle + " <Note>";
		}

		private void OpenPVTitle()
		{
			this.Text = sTitle + " <Open Payment>";
			lblTitle.Text = "     " + sTitle + " <Open Payment>";
		}

		/// <summary>
		/// Styles the form, labels and the two buttons (vendor lookup and save) using shared UI
		/// helpers and image lists.
		/// </summary>
		private void SetUI()
		{
			NoteTitle();
			StandardUI.SetFrmPro(this);
			StandardUI.SetLblUsrPro(ref lblUser);
			StandardUI.SetLblUsrPro(ref lblTitle);
			StandardUI.SetLblTotal(ref lblTotalNoteMatch);
			StandardUI.SetLblTotalText(ref lblTtlText);
			StandardUI.SetBtnPro(ref butNoteVen, ref frmImage.ImgLst16, 0);
			StandardUI.SetBtnPro(ref butNoteSave, ref frmImage.ImgLst32, 1);

            // Both date ranges start from what CommonUtil.GetFirstDay and GetLastDay return for
            // today, so the note and invoice filters begin on the same range.
            dtpNoteFr.Value = CommonUtil.GetFirstDay(DateTime.Today);
			dtpNoteTo.Value = CommonUtil.GetLastDay(DateTime.Today);
			dtpInvFr.Value = CommonUtil.GetFirstDay(DateTime.Today);
			dtpInvTo.Value = CommonUtil.GetLastDay(DateTime.Today);			
		}

		//Loading master from database
		//returns true if load sucessful else false
		private bool LoadMasterTb()
		{
			// Returns false both when the vendor open call fails and when it throws.
			// frmMatching_Load then closes the form.
			bool status = false;
			try
			{
                // Loads the vendor master for the current branch. MasterGetDescr.Vendor and the
                // vendor lookup in this form read from it later.
                if (!MasterOpenTb.Vendor(Profile.pBranch))
                {
                    StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, "MasterOpenTb.Vendor");
                    return (status);
                }
                status = true;
			}
			catch (Exception mex)
			{
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "LoadMasterTb");
				status = false;
			}
			return (status);
		}


		//Loading transaction from database
		//returns true if load sucessful else false
		private bool LoadTrxTb()
		{
			// Starts as false, so each early return inside the switch reports failure to
			// frmMatching_Load, which then closes the form.
			bool status = false;

            // Selection is compared in upper case, so a value other than the combo items matches no
            // case, nothing is loaded, and the method still returns true.
            switch (fields_matchDoc.Selection.ToUpper())
            {
                // Credit and debit modes load notes first, passing the upper-case doc_type letter,
                // and then invoices. If either load fails, the other grid is left with whatever it
                // held before.
                case "CREDIT NOTE":
                    if (!GetNoteMatchTb("C"))
                        return status;
                    if (!GetInvMatchTb())
                        return status;

                    // A fresh note list means nothing has been allocated yet, so the running
                    // allocation total starts from zero.
                    dTtlNoteMatch = 0;
                    break;

                case "DEBIT NOTE":
                    if (!GetNoteMatchTb("D"))
                        return status;
                    if (!GetInvMatchTb())
                        return status;

                    dTtlNoteMatch = 0;
                    break;

                // Payment mode puts open receipts in the note grid and unpaid invoices in the
                // invoice grid. It resets the matched receipt amount rather than the note total.
                case "PAYMENT":
                    if (!GetOpenReceiptTb())
                        return status;
                    if (!GetOpenInvTb())
                        return status;

                    this.dCBMatchAmt = 0;
                    break;
            }
			return (true);
		}

        /// <summary>
        /// Loads notes of one doc_type for the branch that still have a balance, then drops those
        /// that already appear in DMAPNote. For example, amount 100, note_amt -30 and paid_amt 70
        /// give 100 - 30 - 70 = 0, so that row is excluded by the query. Returns false on any open
        /// or lookup failure.
        /// </summary>
        private bool GetNoteMatchTb(string DocType)
		{
			bool status = false;
			try
			{
                // The DMAPBoth adapter is set up before OpenTable, which receives it by ref and
                // fills MatchNote through it. SaveMatchNote later writes MatchNote back through
                // the same adapter.
                APAdapter.SetDMAPBothAdapter();
				string sql = "SELECT * FROM DMAPBoth " +
					"WHERE (branch = '" + Profile.pBranch + "') " +
					" AND (doc_type = '" + SqlText(DocType) + "') " +
					"AND (amount + note_amt - paid_amt <> 0)" + GetNoteFilter("N");

                //Note: if table is DMAPBoth --> matchNote
                if (!sqlFinance.OpenTable(TableName.MatchNote, sql, ref ds, ref  APAdapter.adDMAPBoth))
                {
                    StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, TableName.MatchNote);
                    return (status);
                }

                //Remove notes that have already been matched
                int iLoop; 
                bool recExist;
                string branch, docSource, docNo, vendor, docType;

                // Indexing works even though rows are deleted inside the loop. Delete on a freshly
                // filled Unchanged row only marks it Deleted and leaves it in Rows, so Count and
                // the positions of later rows do not shift until AcceptChanges.
                for (iLoop = 0; iLoop < ds.Tables[TableName.MatchNote].Rows.Count; iLoop++)
                {
                    recExist = false;
                    
                    branch = ds.Tables[TableName.MatchNote].Rows[iLoop]["branch"].ToString();
                    docSource = ds.Tables[TableName.MatchNote].Rows[iLoop]["source"].ToString();
                    docNo = ds.Tables[TableName.MatchNote].Rows[iLoop]["doc_no"].ToString();
                    vendor = ds.Tables[TableName.MatchNote].Rows[iLoop]["vendor"].ToString();
                    docType = ds.Tables[TableName.MatchNote].Rows[iLoop]["doc_type"].ToString();
                    // Looks for an existing match record for this note: same branch, note source,
                    // note number and doc_type. Any hit means the note is already matched and is
                    // hidden from the list.
                    sql = "Select * from DMAPNOTE where branch = '" + SqlText(branch) + "' and " +
                                        " note_source = '" + SqlText(docSource) + "' and " +
                                        " note_doc = '" + SqlText(docNo) + "' and " +
                                        " doc_type = '" + SqlText(docType) + "'";
                    // A failed existence check returns false straight away. Rows already marked
                    // Deleted stay that way, because AcceptChanges is never reached.
                    if (!sqlFinance.RecordExist (sql, ref recExist))
                    {
                        StdMsgBox.GeneralErr(sqlFinance.GetErrorMsg, "RecordExist");
                        return (status);
                    }
                    else
                    {
                        // Delete leaves the row in the table as Deleted; AcceptChanges below drops
                        // it, so a later UpdateTable on MatchNote sends no DELETE for it.
                        if (recExist) ds.Tables[TableName.MatchNote].Rows[iLoop].Delete();
                    }
                }
                ds.Tables[TableName.MatchNote].AcceptChanges();

                // The grid shows only the surviving rows, since Deleted rows were removed by
                // AcceptChanges.
                gridNoteList.DataSource = ds.Tables[TableName.MatchNote];
				status = true;
			}
            catch (Exception mex)
			{
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "GetNoteMatchTb");
				status = false;
			}
			return (status);
		}

		/// <summary>
		/// Loads the branch's invoices (doc_type 'I'), filtered by vendor and by the invoice date
		/// range. It adds an unbound SELECT flag and rebuilds MatchInvNoteRel with each invoice's
		/// existing credit and debit note matches. It links the two tables through "NoteMatchRel"
		/// so the grid can show the notes under each invoice.
		/// </summary>
		private bool GetInvMatchTb()
		{
			bool status = false;
			try
			{
                string sql = "SELECT * FROM DMAPBoth " +
                           "WHERE (branch = '" + Profile.pBranch + "') " +
                           " AND (doc_type = 'I') " +
                           GetNoteFilter("I");
                if (!sqlFinance.OpenTable(TableName.MatchInv, sql, ref ds, ref APAdapter.adDMAPBoth))
                {
                    StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, TableName.MatchInv);
                    return (status);
                }

                // The column is added only when missing, so a repeat call on a table that already
                // has it does not throw a duplicate-column error.
                if (ds.Tables.Contains(TableName.MatchInv))
                {
                    if (!ds.Tables[TableName.MatchInv].Columns.Contains("SELECT"))
                    {
                        ds.Tables[TableName.MatchInv].Columns.Add("SELECT", Type.GetType("System.Boolean"));
                    }
                }

                //Get table relation between open invoice and note
                APAdapter.SetGeneralAd();
                // Child rows from a previous search are cleared before appending. Without this,
                // notes of invoices no longer listed would stay in the table.
                if (ds.Tables.Contains(TableName.MatchInvNoteRel))
                    ds.Tables[TableName.MatchInvNoteRel].Rows.Clear();

                int iLoop;
                string branch, invSource, invDoc,vendor;
                // Runs one DMAPNote query per invoice. With 40 invoices that is 40 round trips,
                // each appending its rows into MatchInvNoteRel.
                for (iLoop = 0; iLoop < ds.Tables[TableName.MatchInv].Rows.Count; iLoop++)
                {
                    //collect current row field value
                    branch = ds.Tables[TableName.MatchInv].Rows[iLoop]["branch"].ToString();
                    invSource = ds.Tables[TableName.MatchInv].Rows[iLoop]["source"].ToString();
                    invDoc = ds.Tables[TableName.MatchInv].Rows[iLoop]["doc_no"].ToString();
                    vendor = ds.Tables[TableName.MatchInv].Rows[iLoop]["vendor"].ToString();
                    // Selects only matches whose doc_type is one of the two note codes from
                    // DMAPNoteTbFixCode, for this invoice's branch, source, number and vendor.
                    sql = "SELECT * FROM DMAPNote WHERE (branch = '" + SqlText(branch) + "') " +
                        "AND  inv_source='" + SqlText(invSource) + 
                        "' and inv_doc = '" + SqlText(invDoc) + "'" +
                        "  and (doc_type = '" + DMAPNoteTbFixCode.sCrNote +
                        "' OR   doc_type = '" + DMAPNoteTbFixCode.sDbNote + "')" +
                    " and vendor ='"+SqlText(vendor)+"'";

                    // Append mode adds each invoice's rows to the same table instead of replacing
                    // them. A failure is reported under the MatchInv table name.
                    if (!sqlFinance.OpenTableAppend(
                              TableName.MatchInvNoteRel,
                              sql,
                              ref ds,
                              ref APAdapter.adGeneral))
                    {
                        StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, TableName.MatchInv);
                        return (status);
                    }
                }

                // The relation is created once and then reused, because both tables stay in ds
                // across reloads.
                if (!ds.Relations.Contains("NoteMatchRel"))
                {

                    if (ds.Tables.Contains(TableName.MatchInv) &&
                       ds.Tables.Contains(TableName.MatchInvNoteRel))
                    {
                        // Parent key: branch, source, doc_no and vendor of the invoice. The child
                        // columns below line up by position with branch, inv_source, inv_doc and
                        // vendor.
                        DataColumn[] inv =
                            new DataColumn[4] {
                    ds.Tables[TableName.MatchInv].Columns["branch"],
                    ds.Tables[TableName.MatchInv].Columns["source"],
                    ds.Tables[TableName.MatchInv].Columns["doc_no"],
                    ds.Tables[TableName.MatchInv].Columns["vendor"]
                        };

                        DataColumn[] rel =
                        new DataColumn[4] {
                    ds.Tables[TableName.MatchInvNoteRel].Columns["branch"],
                    ds.Tables[TableName.MatchInvNoteRel].Columns["inv_source"],
                    ds.Tables[TableName.MatchInvNoteRel].Columns["inv_doc"],
                    ds.Tables[TableName.MatchInvNoteRel].Columns["vendor"]
                        };

                        // createConstraints is false, so no unique key is forced on the invoices
                        // and no foreign key on the notes; child rows without a parent are
                        // allowed. The name must equal the RelationName of the grid level node for
                        // gridView3 to show the child rows.
                        ds.Relations.Add("NoteMatchRel", inv, rel, false);

                    }
                }

				gridInvoiceList.DataSource = ds.Tables[TableName.MatchInv];
				
                status = true;
			}
			catch (Exception mex)
			{
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "GetNoteMatchTb");
				status = false;
			}
			return (status);
		}

		/// <summary>
		/// Loads posted payment-type cash book documents ('P') with trx_type 'O' or 'R' for the
		/// branch, filtered by cust_code and ordered by doc_date. For each one it computes balance
		/// as amount minus the sum of its HCBItm item amounts. Returns false when the open or any
		/// sum query fails.
		/// </summary>
		private bool GetOpenReceiptTb()
		{
			bool status = false;

			try
			{
                CBAdapter.SetCBBothAdapter();
				string sql = "SELECT branch, source, doc_no, cb_type, batch_no, trx_date, doc_date, trx_type, pay_type, cust_code, bank_code, acct_no, " +
					"cheque_no, cheque_date,  bank_slip, cust_bank, curr, rate, amount, bank_chgr, bank_chgr_code, remark, completed,  created_by, bank_recon, " +
					"stmt_year, stmt_mth, posted,  fr_module, preprint_no, printed, status FROM " + TableName.CBBoth +
					" WHERE (branch = '" + Profile.pBranch + "') AND (cb_type = 'P') AND (trx_type='O' or trx_type='R') " +
					" AND (posted=1)" + GetOpenFilter() + " order by doc_date";
                if (!sqlFinance.OpenTable(TableName.OpenReceipt, sql, ref ds, ref CBAdapter.adCBBoth))
                {
                    StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, TableName.OpenReceipt);
                    return (status);
                }

                double dBal;
                
                dBal = 0;
                if (ds.Tables.Contains(TableName.OpenReceipt))
                {
                    if (!ds.Tables[TableName.OpenReceipt].Columns.Contains("SELECT"))
                    {
                        // SELECT and balance are unbound helper columns. Adding them only when
                        // missing lets a reload reuse the table's existing schema.
                        ds.Tables[TableName.OpenReceipt].Columns.Add("SELECT", Type.GetType("System.Boolean"));
                    }
                    if (!ds.Tables[TableName.OpenReceipt].Columns.Contains("balance"))
                    {
                        ds.Tables[TableName.OpenReceipt].Columns.Add("balance", Type.GetType("System.Double"));
                    }
                    foreach (DataRow dr in ds.Tables[TableName.OpenReceipt].Rows)
                    {
                        // Sums the amounts already itemised against this receipt: same source,
                        // number, cb_type 'P' and branch.
                        sql = "SELECT SUM(amount) AS dBal " +
                        "FROM HCBItm " +
                        " WHERE (source = '" + SqlText(dr["source"].ToString().Trim()) + "') " +
                        " AND (doc_no = '" + SqlText(dr["doc_no"].ToString().Trim()) + "') " +
                        "AND (cb_type = 'P') " +
                        " AND (branch = '" + Profile.pBranch + "')";
                        //if fail
                        if (!sqlFinance.ExecuteScalar(sql, ref dBal))
                        {
                            StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, "GetOpenBal");
                            return (status);
                        }
                        else
                        {
                            // For example, a receipt of 500 with items totalling 200 gets a
                            // balance of 300.
                            dr["balance"] = ConvertUtil.ConvertObjToDouble(dr["amount"]) - dBal;
                        }

                    }

                }
				// Receipts take the place of notes in the right-hand grid during payment mode.
				gridNoteList.DataSource = ds.Tables[TableName.OpenReceipt];
             
				status = true;
			}
			catch (Exception mex)
			{
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "GetNoteMatchTb");
				status = false;
			}
			return (status);
		}

		/// <summary>
		/// Loads the branch's unpaid documents of any doc_type except 'C'. Rows from module 'DM'
		/// are included only when AP-posted; rows from 'AP' are included in every case. Each row
		/// gets balance = amount + note_amt - paid_amt, so 1000 + (-150) - 300 gives 550.
		/// </summary>
		private bool GetOpenInvTb()
		{
			bool status = false;
			try
			{
				APAdapter.SetDMAPBothAdapter();
				string sql1 = "";
				// Unlike GetNoteFilter and GetOpenFilter, this vendor condition trims the text
				// before using it.
				if (txtNoteVen.Text.ToString().Trim() != "")
					sql1 = " AND (vendor = '" + SqlText(txtNoteVen.Text.ToString().Trim()) + "')";
				string sql = "SELECT * FROM DMAPBoth WHERE (branch = '" + Profile.pBranch + "') " +
					"AND  (doc_type <> 'C') AND (paid = 0) AND (((ap_posted=1) and  (fr_module='DM')) OR (fr_module = 'AP'))" + sql1 + " order by doc_date";
				if (!sqlFinance.OpenTable(TableName.OpenInv, sql, ref ds, ref  APAdapter.adDMAPBoth))
				{
					StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, TableName.OpenInv);
                    return (status);
				}
                if (ds.Tables.Contains(TableName.OpenInv))
                {
                    if (!ds.Tables[TableName.OpenInv].Columns.Contains("SELECT"))
                    {
                        ds.Tables[TableName.OpenInv].Columns.Add("SELECT", Type.GetType("System.Boolean"));
                    }
                    if (!ds.Tables[TableName.OpenInv].Columns.Contains("balance"))
                    {
                        ds.Tables[TableName.OpenInv].Columns.Add("balance", Type.GetType("System.Double"));
                    }
                }
                // The loop writes into balance, which exists after the block above has run. It
                // reads null amounts through ConvertObjToDouble.
                foreach (DataRow dr in ds.Tables[TableName.OpenInv].Rows)
                {
                    dr["balance"] = ConvertUtil.ConvertObjToDouble(dr["amount"]) + ConvertUtil.ConvertObjToDouble(dr["note_amt"]) - ConvertUtil.ConvertObjToDouble(dr["paid_amt"]);

                }
				gridInvoiceList.DataSource = ds.Tables[TableName.OpenInv];
				status = true;
			}
			catch (Exception mex)
			{
				StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "GetOpenInvTb");
				status = false;
			}
			return (status);
		}

		/// <summary>
		/// In payment mode the vendor code is compared with cust_code, the party column of the cash
		/// book table.
		/// </summary>
		private string GetOpenFilter()
		{
			string sFilter = "";
            if (txtNoteVen.Text != "")
                sFilter = sFilter + " AND (cust_code = '" + SqlText(txtNoteVen.Text) + "')";
			return (sFilter);
		}

        /// <summary>
        /// Builds the extra WHERE text for DMAPBoth queries. It adds the vendor when the text box
        /// is non-empty, then adds a date range when the relevant checkbox is ticked. source "N"
        /// uses the note pickers; any other value uses the invoice pickers. An empty result adds no
        /// condition.
        /// </summary>
        private string GetNoteFilter(string source)
		{
			string sFilter = "";
            if (txtNoteVen.Text != "")
                sFilter = sFilter + " AND (vendor = '" + SqlText(txtNoteVen.Text) + "')";

            // The note date range depends on chkNoteDate and the invoice date range on
            // chkInvDate.
            if (source == "N" ? chkNoteDate.Checked : chkInvDate.Checked)
            {
                if (source == "N")
                {
                    // Both ends are inclusive. Dates are written as day, abbreviated month name in
                    // the current culture, and four-digit year, for the database to convert.
                    sFilter = sFilter + " AND ((doc_date >= '" + dtpNoteFr.Value.ToString("dd/MMM/yyyy") + "') " +
                        "AND (doc_date <= '" + dtpNoteTo.Value.ToString("dd/MMM/yyyy") + "'))";
                }
                else
                {
                    sFilter = sFilter + " AND ((doc_date >= '" + dtpInvFr.Value.ToString("dd/MMM/yyyy") + "') " +
                        "AND (doc_date <= '" + dtpInvTo.Value.ToString("dd/MMM/yyyy") + "'))";
                }

            }
			return (sFilter);
		}

        //Doubles single quotes so a value can be placed inside a SQL string literal
        private static string SqlText(string value)
        {
            // A null value becomes an empty string, so the callers can concatenate the result
            // without a null check.
            if (value == null)
                return "";
            return value.Replace("'", "''");
        }

		#endregion

		#region 

		private void butClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Vendor filter

        /// <summary>
        /// Runs on every change of the vendor text, including the change made by the lookup button.
        /// The description label is refreshed first. Payment mode reloads receipts and open
        /// invoices and stops there. Both note modes, and any other combo text, fall through to
        /// reload the invoice matches. Return values are not checked, so load errors only show
        /// their message box.
        /// </summary>
        private void txtNoteVen_TextChanged(object sender, System.EventArgs e)
        {
            lblNoteVen.Text = MasterGetDescr.Vendor(Profile.pBranch, txtNoteVen.Text);
            // The note type passed here is a lowercase single letter, while the load path passes
            // an upper-case letter, so the two paths can filter on different doc_type values.
            switch (cmbDocType.Text.ToString().Trim().ToUpper())
            {
                case "CREDIT NOTE":
                    GetNoteMatchTb("c");

                    break;
                case "DEBIT NOTE":
                    GetNoteMatchTb("d");

                    break;
                case "PAYMENT":
                    GetOpenReceiptTb();
                    GetOpenInvTb();
                    return;
            }
            GetInvMatchTb();
        }
        /// <summary>
        /// Picking a vendor sets the text box, which raises TextChanged and so triggers the reload
        /// above.
        /// </summary>
        private void butNoteVen_Click(object sender, System.EventArgs e)
        {
            if (MasterLookupTb.Vendor())
                txtNoteVen.Text = MasterLookupTb.sReturn;
        }
        #endregion

        #region Matching common function
        /// <summary>
        /// Only enables or disables the pickers. GetNoteFilter reads chkInvDate.Checked directly
        /// when it builds the next invoice query.
        /// </summary>
        private void chkInvDate_CheckedChanged(object sender, System.EventArgs e)
        {
            dtpInvFr.Enabled = chkInvDate.Checked;
            dtpInvTo.Enabled = chkInvDate.Checked;
        }

        private void chkNoteDate_CheckedChanged(object sender, System.EventArgs e)
        {
            dtpNoteFr.Enabled = chkNoteDate.Checked;
            dtpNoteTo.Enabled = chkNoteDate.Checked;
        }



        /// <summary>
        /// Search is the only place besides form load that refreshes Selection from the combo. A
        /// changed combo has no effect on saves or reloads until this runs.
        /// </summary>
        private void butFindNote_Click(object sender, System.EventArgs e)
        {
            fields_matchDoc.Selection = cmbDocType.Text.ToString().Trim();
            LoadTrxTb();
        }

        /// <summary>
        /// Requeries only the invoice side with the current invoice date range and vendor filter,
        /// and rebuilds its note relation rows.
        /// </summary>
        private void butFindInv_Click(object sender, System.EventArgs e)
        {
            GetInvMatchTb();
        }


        #endregion

        #region Initialize layout
        /// <summary>
        /// Sets up the note grid's first band: hides bookkeeping columns, sets captions and number
        /// formats, and hides the vendor column when one vendor is filtered. Every bound column is
        /// made read-only before the unbound Select and Balance columns are added, so only Select
        /// stays editable.
        /// </summary>
        private void ugNote_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            e.Layout.Bands[0].Columns["branch"].Hidden = true;
            e.Layout.Bands[0].Columns["batch_no"].Hidden = true;
            e.Layout.Bands[0].Columns["doc_type"].Hidden = true;
            e.Layout.Bands[0].Columns["trx_date"].Hidden = true;
            e.Layout.Bands[0].Columns["due_date"].Hidden = true;
            e.Layout.Bands[0].Columns["paid_amt"].Hidden = true;
            e.Layout.Bands[0].Columns["full_paid_on"].Hidden = true;
            e.Layout.Bands[0].Columns["paid"].Hidden = true;
            e.Layout.Bands[0].Columns["fr_module"].Hidden = true;
            e.Layout.Bands[0].Columns["dm_posted"].Hidden = true;
            e.Layout.Bands[0].Columns["ap_posted"].Hidden = true;

            e.Layout.Bands[0].Columns["source"].Header.Caption = "Source";
            e.Layout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
            if (txtNoteVen.Text == "")
                e.Layout.Bands[0].Columns["vendor"].Header.Caption = "Vendor";
            else
                e.Layout.Bands[0].Columns["vendor"].Hidden = true;

            e.Layout.Bands[0].Columns["doc_date"].Header.Caption = "Doc date";
            e.Layout.Bands[0].Columns["doc_date"].Format = SystemSetting.DateFormat;

            // With a single-currency setting the currency and rate columns are hidden, since they
            // carry nothing to show.
            if (FinancialSetting.bSingleCurr)
            {
                e.Layout.Bands[0].Columns["currency"].Hidden = true;
                e.Layout.Bands[0].Columns["rate"].Hidden = true;
            }
            else
            {
                e.Layout.Bands[0].Columns["currency"].Header.Caption = "Currency";
                e.Layout.Bands[0].Columns["rate"].Header.Caption = "Rate";
                e.Layout.Bands[0].Columns["rate"].CellAppearance.TextHAlign = HAlign.Right;
                e.Layout.Bands[0].Columns["rate"].Format = "0.0000";
            }

            e.Layout.Bands[0].Columns["amount"].Header.Caption = "Amount";
            e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["amount"].Format = "0.00";

            e.Layout.Bands[0].Columns["note_amt"].Header.Caption = "Tight Amount";
            e.Layout.Bands[0].Columns["note_amt"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["note_amt"].Format = "0.00";

            // This runs before Select is inserted; otherwise the loop would also make the Select
            // checkbox read-only.
            for (int iLoop = 0; iLoop < e.Layout.Bands[0].Columns.Count; iLoop++)
                e.Layout.Bands[0].Columns[iLoop].CellActivation = Activation.ActivateOnly;

            // Select is inserted at position 0 as an unbound column, so it shows first and
            // defaults to false on each row.
            e.Layout.Bands[0].Columns.Insert(0, "Select");
            e.Layout.Bands[0].Columns["Select"].DataType = Type.GetType("System.Boolean");
            e.Layout.Bands[0].Columns["Select"].DefaultCellValue = false;
            e.Layout.Bands[0].Columns["Select"].CellActivation = Activation.AllowEdit;

            e.Layout.Bands[0].Columns.Add("Balance", "Balance");
            e.Layout.Bands[0].Columns["Balance"].DataType = Type.GetType("System.Double");
            e.Layout.Bands[0].Columns["Balance"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["Balance"].Format = "0.00";

        }

        /// <summary>
        /// Sets up the invoice grid's layout for the parent band and, when the relation gives a
        /// second band, for the child note rows. All bound columns in every band become read-only.
        /// Then an editable Select checkbox and an editable TightAmt amount are added to the parent
        /// band only.
        /// </summary>
        private void ugInv_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            e.Layout.Bands[0].Columns["branch"].Hidden = true;
            e.Layout.Bands[0].Columns["batch_no"].Hidden = true;
            e.Layout.Bands[0].Columns["doc_type"].Hidden = true;
            e.Layout.Bands[0].Columns["trx_date"].Hidden = true;
            e.Layout.Bands[0].Columns["due_date"].Hidden = true;
            e.Layout.Bands[0].Columns["paid_amt"].Hidden = true;
            e.Layout.Bands[0].Columns["full_paid_on"].Hidden = true;
            e.Layout.Bands[0].Columns["paid"].Hidden = true;
            e.Layout.Bands[0].Columns["fr_module"].Hidden = true;
            e.Layout.Bands[0].Columns["dm_posted"].Hidden = true;
            e.Layout.Bands[0].Columns["ap_posted"].Hidden = true;

            e.Layout.Bands[0].Columns["source"].Header.Caption = "Source";
            e.Layout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
            if (txtNoteVen.Text == "")
                e.Layout.Bands[0].Columns["vendor"].Header.Caption = "Vendor";
            else
                e.Layout.Bands[0].Columns["vendor"].Hidden = true;

            e.Layout.Bands[0].Columns["doc_date"].Header.Caption = "Doc date";
            e.Layout.Bands[0].Columns["doc_date"].Format = SystemSetting.DateFormat;

            if (FinancialSetting.bSingleCurr)
            {
                e.Layout.Bands[0].Columns["currency"].Hidden = true;
                e.Layout.Bands[0].Columns["rate"].Hidden = true;
            }
            else
            {
                e.Layout.Bands[0].Columns["currency"].Header.Caption = "Currency";
                UWinGridUtil.SetUColRateFormat(e.Layout.Bands[0].Columns["rate"], "Rate", 100);
            }

            UWinGridUtil.SetUColAmtFormat(e.Layout.Bands[0].Columns["amount"], "Amount", 120);

            e.Layout.Bands[0].Columns["note_amt"].Hidden = true;

            // A second band exists only when the bound table has a child relation. Its inv_ and
            // key columns repeat the parent's values, so they are hidden.
            if (e.Layout.Bands.Count == 2)
            {
                e.Layout.Bands[1].Columns["branch"].Hidden = true;
                e.Layout.Bands[1].Columns["inv_source"].Hidden = true;
                e.Layout.Bands[1].Columns["inv_doc"].Hidden = true;
                e.Layout.Bands[1].Columns["doc_type"].Hidden = true;
                e.Layout.Bands[1].Columns["vendor"].Hidden = true;
                e.Layout.Bands[1].Columns["is_open"].Hidden = true;

                e.Layout.Bands[1].Columns["note_source"].Header.Caption = "Note Source";
                e.Layout.Bands[1].Columns["note_source"].Width = 80;
                e.Layout.Bands[1].Columns["note_doc"].Header.Caption = "Note Doc";
                e.Layout.Bands[1].Columns["note_doc"].Width = 150;
                e.Layout.Bands[1].Columns["note_doc_date"].Header.Caption = "Doc Date";
                e.Layout.Bands[1].Columns["note_doc_date"].Width = 150;
                e.Layout.Bands[1].Columns["note_doc_date"].Format = SystemSetting.DateFormat;

                if (FinancialSetting.bSingleCurr)
                    e.Layout.Bands[1].Columns["rate"].Hidden = true;
                else
                    UWinGridUtil.SetUColRateFormat(e.Layout.Bands[1].Columns["rate"], "Rate", 100);
                    
                UWinGridUtil.SetUColAmtFormat(e.Layout.Bands[1].Columns["amount"], "Amount", 150);
            }
            
            // Locks every column of both bands before the editable unbound columns are added
            // below.
            for (int iLoop = 0; iLoop < e.Layout.Bands.Count; iLoop++)
            {
                for (int iLoop1 = 0; iLoop1 < e.Layout.Bands[iLoop].Columns.Count; iLoop1++)
                    e.Layout.Bands[iLoop].Columns[iLoop1].CellActivation = Activation.ActivateOnly;
            }

            e.Layout.Bands[0].Columns.Insert(0, "Select");
            e.Layout.Bands[0].Columns["Select"].DataType = Type.GetType("System.Boolean");
            e.Layout.Bands[0].Columns["Select"].DefaultCellValue = false;
            e.Layout.Bands[0].Columns["Select"].CellActivation = Activation.AllowEdit;

            // TightAmt holds the amount of the selected note to allocate to this invoice.
            // ugInv_CellChange fills it and ugInv_AfterCellUpdate validates edits to it.
            e.Layout.Bands[0].Columns.Add("TightAmt", "Tight Amt");
            e.Layout.Bands[0].Columns["TightAmt"].DataType = Type.GetType("System.Double");
            e.Layout.Bands[0].Columns["TightAmt"].CellActivation = Activation.AllowEdit;
            e.Layout.Bands[0].Columns["TightAmt"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["TightAmt"].Format = "0.00";
        }

        #endregion

        /// <summary>
        /// Only the Select column matters here. Ticking a note records its Balance and doc_type for
        /// the invoice handlers. Unticking clears both and shows 0.00 as the total. The stored
        /// balance is made positive, so a credit note with Balance -250 gives dNoteOrg 250.
        /// </summary>
        private void ugNote_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key != "Select")
                    return;

                if (ConvertUtil.ConvertStrToBool(e.Cell.Text))
                {
                    // Balance is the unbound column filled by ugNote_InitializeRow, so the value
                    // read here is amount minus note_amt of that row.
                    dNoteOrg = ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["Balance"].Value.ToString());

                    noteType = e.Cell.Row.Cells["doc_type"].Value.ToString();
                }
                else
                {

                    dNoteOrg = 0;
                    noteType = "";
                    lblTotalNoteMatch.Text = "0.00";
                }
                if (dNoteOrg < 0) 
                    dNoteOrg = -dNoteOrg;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "ugNote_AfterCellUpdate");
            }
        }

        /// <summary>
        /// When an invoice's Select is ticked, TightAmt is set to the smaller of the invoice
        /// balance (amount - note_amt) and the note's remaining amount (dNoteOrg - dTtlNoteMatch).
        /// The value is negated for credit notes. With a 250 credit note and nothing matched, an
        /// invoice of 400 gets -250 and one of 100 gets -100. When noteType is empty, TightAmt is
        /// left as it was.
        /// </summary>
        private void ugInv_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            if (e.Cell.Column.Key != "Select")
                return;

            try
            {

                if (ConvertUtil.ConvertObjToBool(e.Cell.Text))
                {
                    double dBal;
                    dBal = ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["amount"].Value.ToString()) -
                        ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["note_amt"].Value.ToString());
                    if (dBal < (dNoteOrg - dTtlNoteMatch))
                    {
                        if (noteType == "C")
                            e.Cell.Row.Cells["TightAmt"].Value = -dBal;
                        else if (noteType == "D")
                            e.Cell.Row.Cells["TightAmt"].Value = dBal;
                    }
                    else
                    {
                        if (noteType == "C")
                            e.Cell.Row.Cells["TightAmt"].Value = -(dNoteOrg - dTtlNoteMatch);

                        else if (noteType == "D")
                            e.Cell.Row.Cells["TightAmt"].Value = (dNoteOrg - dTtlNoteMatch);
                    }
                }
                else
                {
                    // Unticking an invoice clears its allocation.
                    e.Cell.Row.Cells["TightAmt"].Value = 0;
                }
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "ugInv_CellChange");
            }
        }

        private void CalcTtlNoteAmt()
        {
            try
            {
                
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "CalcTtlNoteAmt");
            }
        }

        /// <summary>
        /// Fills the unbound Balance column whenever a note row is initialised. For example, amount
        /// 300 and note_amt -50 give 350.
        /// </summary>
        private void ugNote_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            e.Row.Cells["Balance"].Value=
                ConvertUtil.ConvertStrToDouble(e.Row.Cells["amount"].Text) - ConvertUtil.ConvertStrToDouble(e.Row.Cells["note_amt"].Text);
        }

        /// <summary>
        /// Checks a hand-edited TightAmt. Credit notes need a value of 0 or less and debit notes 0
        /// or more. The magnitude must not exceed the invoice balance (amount - note_amt). Any
        /// breach shows a message and resets the cell to 0. For example, a credit note entry of
        /// -120 on an invoice with balance 100 is rejected, and -80 is kept.
        /// </summary>
        private void ugInv_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            
            try
            {
                
                if (e.Cell.Column.Key != "TightAmt")
                    return;
                

                double dBal, dTiAmt;
                dBal = ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["amount"].Value.ToString())-
                    ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["note_amt"].Value.ToString());
                dTiAmt = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["TightAmt"].Value);
                
                if (noteType == "C" && dTiAmt > 0)
                {
                    StdMsgBox.GeneralInformation("Tight Amount must be in negative. Changes is cancelled.", "Information");
                    e.Cell.Value = 0;
                    return;
                }
                if (noteType == "D" && dTiAmt < 0)
                {
                    StdMsgBox.GeneralInformation("Tight Amount must be in positive. Changes is cancelled.", "Information");
                    e.Cell.Value = 0;
                    return;
                }
                // Sign is settled above, so the balance check works on the magnitude alone.
                if (dTiAmt < 0) dTiAmt = -dTiAmt;

                if (dBal < dTiAmt)
                {
                    StdMsgBox.GeneralInformation("Amount Exceed Balance. Changes is cancelled.", "Information");
                    e.Cell.Value = 0;
                    return;
                }

                CalcTtlNoteAmt();

            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "ugInv_BeforeCellUpdate");
            }
        }

        private void CalcTtlMatchAmt()
        {
            try
            {
                
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "CalcTtlNoteAmt");
            }
        }

        private void ugOpen_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
        }

        /// <summary>
        /// Nothing is saved without Edit rights or the user's confirmation. The combo text picks
        /// the save path: "PAYMENT" goes to SaveMatchOpen, and everything else to SaveMatchNote. On
        /// success LoadTrxTb reloads using the stored Selection, which is the combo text from the
        /// last load or Search.
        /// </summary>
        private void butNoteSave_Click(object sender, System.EventArgs e)
        {
            if (rights.Edit == 0)
            {
                StdMsgBox.GeneralInfo("Access Denied...");
                this.Close();
                return;
            }
            if (!StandardMsgBox.SaveConfirmation())
                return;
            if (cmbDocType.Text.Trim().ToUpper() == "PAYMENT" ? SaveMatchOpen() : SaveMatchNote())
            {
                StdMsgBox.SaveSuccess();
                LoadTrxTb();
            }
        }

        private bool ChkNoteTally()
        {
            bool status = false;

            try
            {
                status = true;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "ChkSelectOneNote");
                status = false;
            }
            return (status);
        }

        private bool ChkSameVen(ref Infragistics.Win.UltraWinGrid.UltraGrid ugMaster, ref Infragistics.Win.UltraWinGrid.UltraGrid ugMatch)
        {
            bool status = false;
            try
            {
                status = true;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "ChkSameVen");
                status = false;
            }
            return (status);
        }

        /// <summary>
        /// Order of work: open an empty DMAPNote table for new rows, prepare note and invoice
        /// changes, then write in one transaction. MatchNote, MatchInv and DMAPNote are written in
        /// turn, and a failure at any step rolls back and returns false. The finally block frees
        /// the adapters' transactions whether the save commits, rolls back or throws.
        /// </summary>
        private bool SaveMatchNote()
        {
            bool status = false;
            string sNSource = "";
            string sNDoc = "";
            string sNDocType = "";
            // The default note date is today, passed through the same day/month/year string form
            // used for the other dates here.
            DateTime dNDate = ConvertUtil.ConvertStrToDateTime(DateTime.Today.ToString("dd/MMM/yyyy"));
            bool bFullPaid = false;

            try
            {
                // Passing true opens DMAPNote with no rows, so the later UpdateTable sends only
                // inserts for rows added in this save.
                if (!OpenDMAPNoteTb(true))
                    return (status);

                if (!SaveNoteDoc(ref sNSource, ref sNDoc, ref dNDate, ref sNDocType, bFullPaid))
                    return (status);

                if (!SaveInvDoc(sNSource, sNDoc, dNDate, sNDocType, bFullPaid))
                    return (status);

                // Both adapters are attached to the one transaction before any update, so the
                // three updates commit or roll back together.
                sqlFinance.BeginTrans();
                ComSqlUtil.SetTrans(ref APAdapter.adDMAPBoth, sqlFinance.GetTransaction, false, true, false);
                ComSqlUtil.SetTrans(ref APAdapter.adDMAPNote, sqlFinance.GetTransaction, true, false, false);

                // MatchNote and MatchInv both came from DMAPBoth, so both are written through the
                // DMAPBoth adapter.
                if (!sqlFinance.UpdateTable(TableName.MatchNote, ref APAdapter.adDMAPBoth, ref ds))
                {
                    StdMsgBox.UpdateError(TableName.MatchNote, sqlFinance.GetErrorMsg);
                    sqlFinance.RollbackTrans();
                    return (status);
                }

                if (!sqlFinance.UpdateTable(TableName.MatchInv, ref APAdapter.adDMAPBoth, ref ds))
                {
                    StdMsgBox.UpdateError(TableName.MatchInv, sqlFinance.GetErrorMsg);
                    sqlFinance.RollbackTrans();
                    return (status);
                }

                if (!sqlFinance.UpdateTable("DMAPNote", ref APAdapter.adDMAPNote, ref ds))
                {
                    StdMsgBox.UpdateError("DMAPNote", sqlFinance.GetErrorMsg);
                    sqlFinance.RollbackTrans();
                    return (status);
                }

                sqlFinance.CommitTrans();
                status = true;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "saveMatchDoc");
                status = false;
            }
            finally
            {
                // Runs after commit, rollback or an exception, detaching both adapters from the
                // transaction.
                ComSqlUtil.FreeTrans(ref APAdapter.adDMAPBoth);
                ComSqlUtil.FreeTrans(ref APAdapter.adDMAPNote);
            }
            return (status);
        }

        private bool SaveNoteDoc(ref string sNoteSource, ref string sNoteDoc, ref DateTime dNoteDate, ref string sNoteDocType, bool bFullPaid)
        {
            bool status = false;

            try
            {
                status = true;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "SaveNoteDoc");
                status = false;
            }
            return (status);
        }

        private bool NeedUpdateNoteAmt(ref bool bFullPaid)
        {
            bool status = true;
            try
            {
                status = true;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "NeedUpdateNoteAmt");
                status = false;
            }
            return (status);
        }

        private bool SaveInvDoc(string sNoteSource, string sNoteDoc, DateTime noteDate, string sNoteDocType, bool bFullPaid)
        {
            bool status = false;

            try
            {
                status = true;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "SaveNoteDoc");
                status = false;
            }
            return (status);
        }

        /// <summary>
        /// Adds one match row to the DMAPNote table in ds for the current branch and user. It needs
        /// OpenDMAPNoteTb to have loaded that table first. The amount is stored negated, so 120 is
        /// written as -120. The note date is stored as a day/month/year string, and is_open takes
        /// the bFullPaid value.
        /// </summary>
        private bool AddDMAPNote(
            string sInvSource,
            string sInvDoc,
            string sNoteSource,
            string sNoteDoc,
            DateTime noteDocDate,
            double rate,
            double amount,
            string docType,
            string vendor,
            bool bFullPaid
            )
        {
            bool status = false;
            try
            {
                DataRow drNew = ds.Tables["DMAPNote"].NewRow();
                drNew["branch"] = Profile.pBranch;
                drNew["inv_source"] = sInvSource;
                drNew["inv_doc"] = sInvDoc;
                drNew["note_source"] = sNoteSource;
                drNew["note_doc"] = sNoteDoc;
                drNew["vendor"] = vendor;
                drNew["note_doc_date"] = noteDocDate.ToString("dd/MMM/yyyy");
                drNew["rate"] = rate;
                drNew["amount"] = -amount;
                drNew["doc_type"] = docType;
                drNew["is_open"] = bFullPaid;
                drNew["match_by"] = Profile.pUser;

                // The row is only added to the in-memory table. It reaches the database when a
                // save method calls UpdateTable on "DMAPNote" within its transaction.
                ds.Tables["DMAPNote"].Rows.Add(drNew);
                status = true;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "AddDMAPNote");
                status = false;
            }
            return (status);
        }

        #region Function method not use
        /// <summary>
        /// With bInsert true, "top 0" returns the columns but no rows, giving an empty table to add
        /// match records to. With false, every DMAPNote row of the branch is loaded.
        /// </summary>
        private bool OpenDMAPNoteTb(bool bInsert)
        {
            bool status = false;
            string sql = "";

            try
            {
                if (bInsert)
                    sql = "SELECT top 0 * FROM DMAPNote";
                else
                {
                    sql = "SELECT * FROM DMAPNote where branch ='" + Profile.pBranch + "'";
                }
                // Prepares the DMAPNote adapter that OpenTable fills through. SaveMatchNote and
                // UpdateOpenTb later write through the same adapter.
                APAdapter.SetDMAPNoteAdapter();

                if (!sqlFinance.OpenTable("DMAPNote", sql, ref ds, ref APAdapter.adDMAPNote))
                {
                    StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, "DMAPNote");
                    return (status);
                }
                status = true;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "OpenDMAPNoteTb");
                status = false;
            }
            return (status);
        }

        /// <summary>
        /// Opens HCBItm with the listed columns and no rows, giving InsertHCBItm a table shaped for
        /// new payment item rows.
        /// </summary>
        private bool OpenHCBItmTb()
        {
            bool status = false;
            try
            {
                string sql = "SELECT top 0 branch, source, doc_no, cb_type, batch_no, trx_type, inv_source, inv_doc, inv_curr, " +
                    "inv_rate, amount, gainloss FROM HCBItm";
                CBAdapter.SetHCBItmAdapter();
                if (!sqlFinance.OpenTable("HCBItm", sql, ref ds, ref CBAdapter.adHCBItm))
                {
                    StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, "HCBItm");
                    return (status);
                }
                status = true;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "OpenHCBItmTb");
                status = false;
            }
            return (status);
        }

        private void butOpenSave_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Payment-mode save. It sets the HAPHdr adapter, opens empty HCBItm and DMAPNote tables,
        /// and gets the cash book document details. If the receipt's matched amount equals its
        /// original amount it is marked fully used. Then all tables are written by UpdateOpenTb.
        /// For example, 500 - 500 = 0 marks it, while 500 - 300 leaves it open.
        /// </summary>
        private bool SaveMatchOpen()
        {
            bool status = false;

            string CBSource = "";
            string CBDoc = "";
            string CBBatchNo = "";
            double dRateOpen = 0;
            DateTime CBExDate = ConvertUtil.ConvertStrToDateTime(DateTime.Today.ToString("dd/MMM/yyyy"));

            try
            {
                APAdapter.SetHAPHdrAdapter();

                if (!OpenHCBItmTb())
                    return (status);
                if (!GetCBInfo(ref CBSource, ref CBDoc, ref CBBatchNo, ref CBExDate, ref dRateOpen))
                    return (status);
                if (!OpenDMAPNoteTb(true))
                    return (status);

                // Setting trx_type to "I" takes the receipt out of the 'O' or 'R' set that
                // GetOpenReceiptTb loads, so it no longer appears after the reload.
                if (dCBOrgAmt - dCBMatchAmt == 0)
                {
                    if (!UpdateCBBothTrxType(CBSource, CBDoc))
                        return (status);
                }

                status = UpdateOpenTb();
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "saveMatchDoc");
                status = false;
            }


            return (status);
        }


        private bool GetCBInfo(
            ref string CBSource,
            ref string CBDoc,
            ref string CBBatchNo,
            ref DateTime CBDate,
            ref double Rate)
        {
            bool status = false;
            try
            {
                status = true;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "GetCBInfo");
                status = false;
            }
            return (status);
        }

        /// <summary>
        /// Attaches five adapters to one transaction and writes in a fixed order: receipts, open
        /// invoices, HAPHdr only if loaded, then DMAPNote and HCBItm. The first failure shows its
        /// error, rolls back and returns false. The finally block detaches all five adapters in
        /// every case.
        /// </summary>
        private bool UpdateOpenTb()
        {
            bool status = false;

            try
            {
                sqlFinance.BeginTrans();
                ComSqlUtil.SetTrans(ref APAdapter.adHAPHdr, sqlFinance.GetTransaction, false, true, false);
                ComSqlUtil.SetTrans(ref APAdapter.adDMAPBoth, sqlFinance.GetTransaction, false, true, false);
                ComSqlUtil.SetTrans(ref APAdapter.adDMAPNote, sqlFinance.GetTransaction, true, false, false);
                ComSqlUtil.SetTrans(ref CBAdapter.adCBBoth, sqlFinance.GetTransaction, false, true, false);
                ComSqlUtil.SetTrans(ref CBAdapter.adHCBItm, sqlFinance.GetTransaction, true, false, false);

                if (!sqlFinance.UpdateTable(TableName.OpenReceipt, ref CBAdapter.adCBBoth, ref ds))
                {
                    StdMsgBox.UpdateError(TableName.OpenReceipt, sqlFinance.GetErrorMsg);
                    sqlFinance.RollbackTrans();
                    return (status);
                }

                if (!sqlFinance.UpdateTable(TableName.OpenInv, ref APAdapter.adDMAPBoth, ref ds))
                {
                    StdMsgBox.UpdateError(TableName.OpenInv, sqlFinance.GetErrorMsg);
                    sqlFinance.RollbackTrans();
                    return (status);
                }

                // HAPHdr exists in ds only after UpdateInvPaidAmt has appended header rows for
                // AP-posted invoices, so it is skipped when no such invoice was touched.
                if (ds.Tables.Contains("HAPHdr"))
                {
                    if (!sqlFinance.UpdateTable("HAPHdr", ref APAdapter.adHAPHdr, ref ds))
                    {
                        StdMsgBox.UpdateError("HAPHdr", sqlFinance.GetErrorMsg);
                        sqlFinance.RollbackTrans();
                        return (status);
                    }
                }

                if (!sqlFinance.UpdateTable("DMAPNote", ref APAdapter.adDMAPNote, ref ds))
                {
                    StdMsgBox.UpdateError("DMAPNote", sqlFinance.GetErrorMsg);
                    sqlFinance.RollbackTrans();
                    return (status);
                }

                if (!sqlFinance.UpdateTable("HCBItm", ref CBAdapter.adHCBItm, ref ds))
                {
                    StdMsgBox.UpdateError("HCBItm", sqlFinance.GetErrorMsg);
                    sqlFinance.RollbackTrans();
                    return (status);
                }

                sqlFinance.CommitTrans();

                status = true;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "UpdateOpenTb");
                status = false;
            }
            finally
            {
                ComSqlUtil.FreeTrans(ref APAdapter.adHAPHdr);
                ComSqlUtil.FreeTrans(ref APAdapter.adDMAPBoth);
                ComSqlUtil.FreeTrans(ref APAdapter.adDMAPNote);
                ComSqlUtil.FreeTrans(ref CBAdapter.adCBBoth);
                ComSqlUtil.FreeTrans(ref CBAdapter.adHCBItm);
            }
            return (status);
        }

        /// <summary>
        /// Adds one payment item row to the HCBItm table opened by OpenHCBItmTb. It ties the cash
        /// book document to an invoice with trx_type "I", the invoice's currency and rate, the
        /// amount and the gain or loss. The row is written later by UpdateOpenTb.
        /// </summary>
        private bool InsertHCBItm(
            string CBSource,
            string CBDoc,
            string CBBatch,
            string InvSource,
            string InvDoc,
            string InvCurr,
            double InvRate,
            double Amt,
            double GainLoss)
        {
            bool status = false;
            try
            {
                DataRow drNew = ds.Tables["HCBItm"].NewRow();
                drNew["branch"] = Profile.pBranch;
                drNew["source"] = CBSource;
                drNew["doc_no"] = CBDoc;
                drNew["cb_type"] = CBTbCbType.payment;
                drNew["batch_no"] = CBBatch;
                drNew["trx_type"] = "I";
                drNew["inv_source"] = InvSource;
                drNew["inv_doc"] = InvDoc;
                drNew["inv_curr"] = InvCurr;
                drNew["inv_rate"] = InvRate;
                drNew["amount"] = Amt;
                drNew["gainloss"] = GainLoss;

                ds.Tables["HCBItm"].Rows.Add(drNew);
                status = true;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "InsertHCBItm");
                status = false;
            }
            return (status);
        }

        /// <summary>
        /// Adds Amt to paid_amt of the first OpenInv row with this source and number. When amount
        /// then equals paid_amt the row is marked paid with PaidDate; for example, amount 1000 with
        /// paid_amt 600 plus 400 becomes paid. For AP-posted invoices the same amount goes to the
        /// matching HAPHdr row. The (double) casts need both columns to hold doubles; otherwise the
        /// exception is caught and false is returned.
        /// </summary>
        private bool UpdateInvPaidAmt(string InvSource, string InvDoc, double Amt, DateTime PaidDate)
        {
            bool status = false;

            try
            {
                DataRow[] dRowArr = ds.Tables[TableName.OpenInv].Select("source = '" + InvSource + "' AND doc_no = '" + InvDoc + "'");

                if (dRowArr.Length > 0)
                {
                    dRowArr[0]["paid_amt"] = ConvertUtil.ConvertObjToDouble(dRowArr[0]["paid_amt"]) + Amt;
                    if ((double)dRowArr[0]["amount"] == (double)dRowArr[0]["paid_amt"])
                    {
                        dRowArr[0]["paid"] = true;
                        dRowArr[0]["full_paid_on"] = PaidDate;
                    }

                    if (ConvertUtil.ConvertObjToBool(dRowArr[0]["ap_posted"]))
                    {
                        string sql = "Select * from HAPHdr where branch = '" + Profile.pBranch + "' and source = '" + SqlText(InvSource) +
                            "' and doc_no = '" + SqlText(InvDoc) + "'";
                        // Append mode lets several invoices add their header rows to one HAPHdr
                        // table within the same save.
                        if (!sqlFinance.OpenTableAppend("HAPHdr", sql, ref ds, ref APAdapter.adHAPHdr))
                        {
                            StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, "HAPHdr");
                            return (status);
                        }

                        DataRow[] dRowArr1 = ds.Tables["HAPHdr"].Select(
                            "branch = '" + Profile.pBranch + "' and source = '" + InvSource + "' AND doc_no = '" + InvDoc + "'");
                        if (dRowArr1.Length > 0)
                        {
                            dRowArr1[0]["paid_amt"] = ConvertUtil.ConvertObjToDouble(dRowArr1[0]["paid_amt"]) + Amt;

                            if ((double)dRowArr1[0]["amount"] == (double)dRowArr1[0]["paid_amt"])
                                dRowArr1[0]["full_paid_on"] = PaidDate;
                        }
                    }
                }
                status = true;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "UpdateInvPaidAmt");
                status = false;
            }
            return (status);
        }

        /// <summary>
        /// Marks the receipt with this source and number as "I" in the in-memory OpenReceipt table.
        /// UpdateOpenTb then writes the change through the CB adapter. No matching row leaves the
        /// table unchanged and still returns true.
        /// </summary>
        private bool UpdateCBBothTrxType(string source, string docNo)
        {
            bool status = false;

            try
            {
                DataRow[] drArr = ds.Tables[TableName.OpenReceipt].Select("source = '" + source + "' and doc_no = '" + docNo + "' and cb_type ='" + CBTbCbType.payment + "'");
                if (drArr.Length > 0)
                    drArr[0]["trx_type"] = "I";
                status = true;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "UpdateCBBothTrxType");
                status = false;
            }

            return (status);
        }

        /// <summary>
        /// Loads the matching HCBHdr payment header for the branch and sets its trx_type to "I" in
        /// the in-memory table. It returns false only when the open call fails or throws.
        /// </summary>
        private bool UpdateHCBHdrTrxType(string source, string docNo)
        {
            bool status = false;

            try
            {
                CBAdapter.SetHCBHdrAdapter();
                string sql = "Select  branch, source, doc_no, cb_type, batch_no, trx_date, doc_date, trx_type, pay_type, cust_code, bank_code, acct_no, cust_bank, cheque_no, " +
                              " cheque_date, bank_slip, curr, rate, amount, bank_chgr, bank_chgr_code, remark, completed, created_by, fr_module " +
                              "from HCBHdr where branch = '" + Profile.pBranch + "' AND source = '" + SqlText(source) + "' and doc_no ='" + SqlText(docNo) + "' and cb_type ='" + CBTbCbType.payment + "'";
                if (!sqlFinance.OpenTable("HCBHdr", sql, ref ds, ref CBAdapter.adHCBHdr))
                {
                    StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg, "HCBHdr");
                    return (status);
                }

                DataRow[] drArr = ds.Tables["HCBHdr"].Select("source = '" + source + "' and doc_no = '" + docNo + "' and cb_type ='" + CBTbCbType.payment + "'");
                if (drArr.Length > 0) drArr[0]["trx_type"] = "I";

                status = true;
            }
            catch (Exception mex)
            {
                StdMsgBox.GeneralErr(mex.Source + "\n" + mex.Message, "UpdateCBBothTrxType");
                status = false;
            }
            return (status);
        }

        private void butRefresh_Click(object sender, System.EventArgs e)
        {

        }

        private void butEntry_Click(object sender, System.EventArgs e)
        {

        }

        private void butInquiry_Click(object sender, System.EventArgs e)
        {

        }

        #endregion

    }
}
