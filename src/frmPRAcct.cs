/*
 * Lets an accountant pick a vendor, quotation and price for each line of one purchase requisition.
 * When opened with frCEO set, it lets an approver accept or reject each priced line instead. On
 * load it opens the master tables, a vendor-product list (VenProd) and the PRHdr, PRItm and PRCost
 * rows of one document, binds PRItm to the grid, and copies saved PRCost vendor, price and
 * quotation values into unbound grid columns. Picking a vendor fills the unit price, and the
 * amount is recomputed whenever the unit price cell updates. Save writes only PRCost; Submit also
 * flags the header as ready or processed, and both write inside one transaction.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using ra.ce.common;
using ra.ce.fin.apLib;
using ra.ce.fin.finLib;
using ra.ce.fin.finMasterLib;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	public class frmPRAcct : System.Windows.Forms.Form
	{		
		/// <summary>
		/// Key of the document on screen; sSource and sDoc are replaced when another document is
		/// picked through the lookup, and OpenTrxTb builds its PRHdr and PRItm queries from these
		/// fields.
		/// </summary>
		private string sBranch,sSource,sDoc;
        /// <summary>
        /// True for the approval step: the grid gets approval columns and most cells are locked,
        /// saving records approve or reject decisions instead of vendor prices, and Exit returns to
        /// the approval form.
        /// </summary>
        private bool bfrCEO;

        /// <summary>
        /// Holds the PRHdr, PRItm and PRCost tables of the current document; the grid is bound to
        /// PRItm, and the save path changes PRCost and PRHdr here before writing them back.
        /// </summary>
        DataSet ds = new DataSet();
		DataTable PRItmClone = new DataTable();

		internal System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.Label lblTitle;
		/// <summary>
		/// Set by AddMode: true when the form is opened directly, false after a document is chosen
		/// through the lookup.
		/// </summary>
		public bool bAdd=true;
		private System.Windows.Forms.Label lblSource;
		private System.Windows.Forms.TextBox txtSource;
		private System.Windows.Forms.Button butSource;
		private System.Windows.Forms.Label lblSourceTxt;
		private System.Windows.Forms.TextBox txtDoc;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.DateTimePicker dtpTrxDate;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label lblMode;
		private System.Windows.Forms.Button butExit;
		private System.Windows.Forms.Button butSave;
		private System.Windows.Forms.Button butLookup;
		private System.Windows.Forms.GroupBox gbDoc;
		private System.Windows.Forms.GroupBox gbDate;
		private System.Windows.Forms.GroupBox gbMain;
        private System.Windows.Forms.DateTimePicker dtpReqDate;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugItm;
        private System.Windows.Forms.GroupBox gbUG;
        private Infragistics.Win.UltraWinGrid.UltraDropDown uddProduct;
        private System.Windows.Forms.Button butSubmit;
        private System.Windows.Forms.GroupBox gbDetails;
        private System.Windows.Forms.Button butRemark;
        private System.Windows.Forms.DateTimePicker dtpApprove;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cboUser;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.RadioButton optOthers;
        private System.Windows.Forms.RadioButton optDirect;
        private System.Windows.Forms.RadioButton optUrgent;
        private System.Windows.Forms.GroupBox gbCondition;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private RichTextBox rtbRemark;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only stores the document key and mode; nothing is queried until the Load event, which
		/// relies on these fields.
		/// </summary>
		public frmPRAcct(string branch, string source, string doc, bool frCEO)
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();
			  
			sBranch = branch;
			sSource = source;
			sDoc = doc;
            bfrCEO = frCEO;
		}

		/// <summary>
		/// Clean up any resources being used
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);	
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// </summary>
        private void InitializeComponent() {
            this.lblUser = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.gbDoc = new System.Windows.Forms.GroupBox();
            this.lblSource = new System.Windows.Forms.Label();
            this.txtSource = new System.Windows.Forms.TextBox();
            this.butSource = new System.Windows.Forms.Button();
            this.lblSourceTxt = new System.Windows.Forms.Label();
            this.txtDoc = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.gbDate = new System.Windows.Forms.GroupBox();
            this.dtpReqDate = new System.Windows.Forms.DateTimePicker();
            this.dtpTrxDate = new System.Windows.Forms.DateTimePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblMode = new System.Windows.Forms.Label();
            this.gbMain = new System.Windows.Forms.GroupBox();
            this.butSubmit = new System.Windows.Forms.Button();
            this.butExit = new System.Windows.Forms.Button();
            this.butSave = new System.Windows.Forms.Button();
            this.butLookup = new System.Windows.Forms.Button();
            this.gbUG = new System.Windows.Forms.GroupBox();
            this.uddProduct = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.ugItm = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.gbDetails = new System.Windows.Forms.GroupBox();
            this.rtbRemark = new System.Windows.Forms.RichTextBox();
            this.dtpApprove = new System.Windows.Forms.DateTimePicker();
            this.butRemark = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.cboUser = new System.Windows.Forms.ComboBox();
            this.label25 = new System.Windows.Forms.Label();
            this.gbCondition = new System.Windows.Forms.GroupBox();
            this.optOthers = new System.Windows.Forms.RadioButton();
            this.optDirect = new System.Windows.Forms.RadioButton();
            this.optUrgent = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.gbDoc.SuspendLayout();
            this.gbDate.SuspendLayout();
            this.gbMain.SuspendLayout();
            this.gbUG.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uddProduct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugItm)).BeginInit();
            this.gbDetails.SuspendLayout();
            this.gbCondition.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblUser
            // 
            this.lblUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUser.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblUser.ForeColor = System.Drawing.Color.White;
            this.lblUser.Location = new System.Drawing.Point(512, 0);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(152, 28);
            this.lblUser.TabIndex = 61;
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(-4, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(696, 28);
            this.lblTitle.TabIndex = 60;
            this.lblTitle.Text = "   AP - PR Accountant Pricing";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbDoc
            // 
            this.gbDoc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDoc.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.lblSource,
            this.txtSource,
            this.butSource,
            this.lblSourceTxt,
            this.txtDoc,
            this.label15});
            this.gbDoc.Location = new System.Drawing.Point(8, 40);
            this.gbDoc.Name = "gbDoc";
            this.gbDoc.Size = new System.Drawing.Size(360, 72);
            this.gbDoc.TabIndex = 63;
            this.gbDoc.TabStop = false;
            // 
            // lblSource
            // 
            this.lblSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSource.BackColor = System.Drawing.SystemColors.Window;
            this.lblSource.Location = new System.Drawing.Point(168, 18);
            this.lblSource.Name = "lblSource";
            this.lblSource.Size = new System.Drawing.Size(184, 16);
            this.lblSource.TabIndex = 51;
            this.lblSource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSource
            // 
            this.txtSource.Location = new System.Drawing.Point(80, 16);
            this.txtSource.MaxLength = 3;
            this.txtSource.Name = "txtSource";
            this.txtSource.ReadOnly = true;
            this.txtSource.Size = new System.Drawing.Size(64, 20);
            this.txtSource.TabIndex = 4;
            this.txtSource.Text = "";
            // 
            // butSource
            // 
            this.butSource.Enabled = false;
            this.butSource.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butSource.Location = new System.Drawing.Point(144, 16);
            this.butSource.Name = "butSource";
            this.butSource.Size = new System.Drawing.Size(20, 20);
            this.butSource.TabIndex = 5;
            // 
            // lblSourceTxt
            // 
            this.lblSourceTxt.Location = new System.Drawing.Point(16, 16);
            this.lblSourceTxt.Name = "lblSourceTxt";
            this.lblSourceTxt.Size = new System.Drawing.Size(56, 21);
            this.lblSourceTxt.TabIndex = 0;
            this.lblSourceTxt.Text = "Source ";
            this.lblSourceTxt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDoc
            // 
            this.txtDoc.Location = new System.Drawing.Point(80, 40);
            this.txtDoc.MaxLength = 20;
            this.txtDoc.Name = "txtDoc";
            this.txtDoc.ReadOnly = true;
            this.txtDoc.Size = new System.Drawing.Size(120, 20);
            this.txtDoc.TabIndex = 6;
            this.txtDoc.Text = "";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(16, 40);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(56, 21);
            this.label15.TabIndex = 0;
            this.label15.Text = "Doc. No ";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // gbDate
            // 
            this.gbDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDate.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.dtpReqDate,
            this.dtpTrxDate,
            this.label7,
            this.label8});
            this.gbDate.Location = new System.Drawing.Point(376, 40);
            this.gbDate.Name = "gbDate";
            this.gbDate.Size = new System.Drawing.Size(208, 72);
            this.gbDate.TabIndex = 62;
            this.gbDate.TabStop = false;
            // 
            // dtpReqDate
            // 
            this.dtpReqDate.Enabled = false;
            this.dtpReqDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpReqDate.Location = new System.Drawing.Point(80, 40);
            this.dtpReqDate.Name = "dtpReqDate";
            this.dtpReqDate.Size = new System.Drawing.Size(112, 20);
            this.dtpReqDate.TabIndex = 27;
            // 
            // dtpTrxDate
            // 
            this.dtpTrxDate.Enabled = false;
            this.dtpTrxDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTrxDate.Location = new System.Drawing.Point(80, 16);
            this.dtpTrxDate.Name = "dtpTrxDate";
            this.dtpTrxDate.Size = new System.Drawing.Size(112, 20);
            this.dtpTrxDate.TabIndex = 26;
            this.dtpTrxDate.Value = new System.DateTime(2004, 10, 21, 0, 0, 0, 0);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 39);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(64, 23);
            this.label7.TabIndex = 4;
            this.label7.Text = "Request On";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(16, 15);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(56, 23);
            this.label8.TabIndex = 3;
            this.label8.Text = "Trx. Date";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMode
            // 
            this.lblMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMode.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblMode.ForeColor = System.Drawing.Color.White;
            this.lblMode.Location = new System.Drawing.Point(592, 40);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(64, 24);
            this.lblMode.TabIndex = 130;
            this.lblMode.Text = "Mode";
            this.lblMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gbMain
            // 
            this.gbMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbMain.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.butSubmit,
            this.butExit,
            this.butSave,
            this.butLookup});
            this.gbMain.Location = new System.Drawing.Point(592, 64);
            this.gbMain.Name = "gbMain";
            this.gbMain.Size = new System.Drawing.Size(64, 176);
            this.gbMain.TabIndex = 129;
            this.gbMain.TabStop = false;
            // 
            // butSubmit
            // 
            this.butSubmit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butSubmit.Location = new System.Drawing.Point(9, 92);
            this.butSubmit.Name = "butSubmit";
            this.butSubmit.Size = new System.Drawing.Size(44, 36);
            this.butSubmit.TabIndex = 14;
            this.butSubmit.Click += new System.EventHandler(this.butSubmit_Click);
            // 
            // butExit
            // 
            this.butExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butExit.Location = new System.Drawing.Point(9, 132);
            this.butExit.Name = "butExit";
            this.butExit.Size = new System.Drawing.Size(44, 36);
            this.butExit.TabIndex = 13;
            this.butExit.Click += new System.EventHandler(this.butExit_Click);
            // 
            // butSave
            // 
            this.butSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butSave.Location = new System.Drawing.Point(9, 52);
            this.butSave.Name = "butSave";
            this.butSave.Size = new System.Drawing.Size(44, 36);
            this.butSave.TabIndex = 10;
            this.butSave.Click += new System.EventHandler(this.butSave_Click);
            // 
            // butLookup
            // 
            this.butLookup.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butLookup.Location = new System.Drawing.Point(9, 12);
            this.butLookup.Name = "butLookup";
            this.butLookup.Size = new System.Drawing.Size(44, 36);
            this.butLookup.TabIndex = 8;
            this.butLookup.Click += new System.EventHandler(this.butLookup_Click);
            // 
            // gbUG
            // 
            this.gbUG.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbUG.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.uddProduct,
            this.ugItm});
            this.gbUG.Location = new System.Drawing.Point(8, 240);
            this.gbUG.Name = "gbUG";
            this.gbUG.Size = new System.Drawing.Size(576, 232);
            this.gbUG.TabIndex = 133;
            this.gbUG.TabStop = false;
            // 
            // uddProduct
            // 
            this.uddProduct.Cursor = System.Windows.Forms.Cursors.Default;
            this.uddProduct.DisplayMember = "";
            this.uddProduct.Location = new System.Drawing.Point(72, 48);
            this.uddProduct.Name = "uddProduct";
            this.uddProduct.Size = new System.Drawing.Size(384, 96);
            this.uddProduct.TabIndex = 139;
            this.uddProduct.Text = "ultraDropDown1";
            this.uddProduct.ValueMember = "";
            this.uddProduct.Visible = false;
            this.uddProduct.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uddProduct_InitializeLayout);
            // 
            // ugItm
            // 
            this.ugItm.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ugItm.Cursor = System.Windows.Forms.Cursors.Default;
            this.ugItm.Location = new System.Drawing.Point(9, 16);
            this.ugItm.Name = "ugItm";
            this.ugItm.Size = new System.Drawing.Size(559, 208);
            this.ugItm.TabIndex = 74;
            this.ugItm.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugItm_MouseDown);
            this.ugItm.BeforeCellListDropDown += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.ugItm_BeforeCellListDropDown);
            this.ugItm.AfterCellListCloseUp += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ugItm_AfterCellListCloseUp);
            this.ugItm.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ugItm_AfterCellUpdate);
            this.ugItm.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugItm_InitializeLayout);
            // 
            // gbDetails
            // 
            this.gbDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDetails.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.rtbRemark,
            this.dtpApprove,
            this.butRemark,
            this.label3,
            this.cboUser,
            this.label25,
            this.gbCondition,
            this.label1,
            this.label2});
            this.gbDetails.Location = new System.Drawing.Point(8, 112);
            this.gbDetails.Name = "gbDetails";
            this.gbDetails.Size = new System.Drawing.Size(576, 128);
            this.gbDetails.TabIndex = 132;
            this.gbDetails.TabStop = false;
            // 
            // rtbRemark
            // 
            this.rtbRemark.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbRemark.Location = new System.Drawing.Point(80, 24);
            this.rtbRemark.MaxLength = 50;
            this.rtbRemark.Name = "rtbRemark";
            this.rtbRemark.ReadOnly = true;
            this.rtbRemark.Size = new System.Drawing.Size(472, 24);
            this.rtbRemark.TabIndex = 158;
            this.rtbRemark.Text = "";
            // 
            // dtpApprove
            // 
            this.dtpApprove.Enabled = false;
            this.dtpApprove.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpApprove.Location = new System.Drawing.Point(384, 96);
            this.dtpApprove.Name = "dtpApprove";
            this.dtpApprove.Size = new System.Drawing.Size(112, 20);
            this.dtpApprove.TabIndex = 157;
            this.dtpApprove.Value = new System.DateTime(2004, 10, 21, 0, 0, 0, 0);
            // 
            // butRemark
            // 
            this.butRemark.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butRemark.Location = new System.Drawing.Point(504, 96);
            this.butRemark.Name = "butRemark";
            this.butRemark.Size = new System.Drawing.Size(20, 20);
            this.butRemark.TabIndex = 150;
            this.butRemark.Click += new System.EventHandler(this.butRemark_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(312, 96);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 16);
            this.label3.TabIndex = 149;
            this.label3.Text = "Approved On";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboUser
            // 
            this.cboUser.Enabled = false;
            this.cboUser.ItemHeight = 13;
            this.cboUser.Location = new System.Drawing.Point(80, 96);
            this.cboUser.MaxLength = 6;
            this.cboUser.Name = "cboUser";
            this.cboUser.Size = new System.Drawing.Size(104, 21);
            this.cboUser.TabIndex = 146;
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(8, 96);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(72, 16);
            this.label25.TabIndex = 145;
            this.label25.Text = "Approved By";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // gbCondition
            // 
            this.gbCondition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbCondition.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.optOthers,
            this.optDirect,
            this.optUrgent});
            this.gbCondition.Location = new System.Drawing.Point(80, 48);
            this.gbCondition.Name = "gbCondition";
            this.gbCondition.Size = new System.Drawing.Size(472, 40);
            this.gbCondition.TabIndex = 70;
            this.gbCondition.TabStop = false;
            // 
            // optOthers
            // 
            this.optOthers.Enabled = false;
            this.optOthers.Location = new System.Drawing.Point(280, 16);
            this.optOthers.Name = "optOthers";
            this.optOthers.Size = new System.Drawing.Size(64, 16);
            this.optOthers.TabIndex = 3;
            this.optOthers.Text = "Others";
            // 
            // optDirect
            // 
            this.optDirect.Enabled = false;
            this.optDirect.Location = new System.Drawing.Point(136, 16);
            this.optDirect.Name = "optDirect";
            this.optDirect.Size = new System.Drawing.Size(88, 16);
            this.optDirect.TabIndex = 2;
            this.optDirect.Text = "Direct Offer";
            // 
            // optUrgent
            // 
            this.optUrgent.Enabled = false;
            this.optUrgent.Location = new System.Drawing.Point(24, 16);
            this.optUrgent.Name = "optUrgent";
            this.optUrgent.Size = new System.Drawing.Size(60, 16);
            this.optUrgent.TabIndex = 1;
            this.optUrgent.Text = "Urgent";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 21);
            this.label1.TabIndex = 69;
            this.label1.Text = "Condition";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(24, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 21);
            this.label2.TabIndex = 68;
            this.label2.Text = "Remark";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmPRAcct
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(664, 485);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.gbUG,
            this.gbDetails,
            this.lblMode,
            this.gbMain,
            this.gbDoc,
            this.gbDate,
            this.lblUser,
            this.lblTitle});
            this.Name = "frmPRAcct";
            this.Text = "AP - PR Accountant Pricing";
            this.Load += new System.EventHandler(this.frmPR_Load);
            this.gbDoc.ResumeLayout(false);
            this.gbDate.ResumeLayout(false);
            this.gbMain.ResumeLayout(false);
            this.gbUG.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uddProduct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugItm)).EndInit();
            this.gbDetails.ResumeLayout(false);
            this.gbCondition.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion

        /// <summary>
        /// Order matters: the text boxes get the source and document before LoadTable because the
        /// PRCost query reads them, the grid must be bound before SetMainGrid reaches its vendor
        /// column, and LoadRec runs last so it has grid rows to fill.
        /// </summary>
        private void frmPR_Load(object sender, System.EventArgs e) {
            try {
                SetUI();
                txtSource.Text = sSource;
                txtDoc.Text = sDoc;
                butRemark.Visible = false;

                if (!LoadTable()) Close();
                SetMainGrid();
                // AddMode reopens the transaction tables, so LoadRec reads freshly queried rows.
                AddMode(true);
                LoadRec();
            } catch (Exception ex) {
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "FormLoad");
            }
        }

        /// <summary>
        /// Applies the shared StandardUI styling to the form's labels, buttons, group boxes, date
        /// pickers, grid and dropdown, and marks the source and document boxes with the mandatory
        /// colour.
        /// </summary>
        private void SetUI() {
            StandardUI.SetFrmPro(this);
            StandardUI.SetLblUsrPro(ref lblTitle);
            StandardUI.SetLblUsrPro(ref lblUser);
            StandardUI.SetLblModePro(ref lblMode);
            StandardUI.SetBtnPro(ref butLookup, ref frmImage.ImgLst32, 13);
            StandardUI.SetBtnPro(ref butSave, ref frmImage.ImgLst32, 1);
            StandardUI.SetBtnPro(ref butExit, ref frmImage.ImgLst32, 4);
            StandardUI.SetBtnPro(ref butSubmit, ref frmImage.ImgLst32, 11);
            StandardUI.SetBtnPro(ref butRemark, ref frmImage.ImgLst16, 1);
            StandardUI.SetBtnPro(ref butSource, ref frmImage.ImgLst16, 0);
            Control[] contL;
            Label[] lblL;
            contL = new Control[] { txtSource, txtDoc };
            StandardUI.SetMandatoryField(ref contL, StandardUI.clrMand);
            lblL = new Label[] { lblSource };
            StandardUI.SetLblPro(ref lblL);
            contL = new Control[] { gbDoc, gbDate, gbMain, gbDetails, gbCondition, gbUG };
            StandardUI.SetGBPro(ref contL);
            StandardUI.SetUGrid(ref ugItm);
            StandardUI.SetUDropDown(ref uddProduct);
            StandardUI.SetDtpPro(ref dtpTrxDate);
            StandardUI.SetDtpPro(ref dtpReqDate);
            StandardUI.SetDtpPro(ref dtpApprove);
        }

		/// <summary>
		/// Opens the master Source and Product tables for the session branch, then the
		/// vendor-product list, then the document's transaction tables. An error on either master
		/// table shows a message and returns false at once; otherwise the result is that of
		/// OpenTrxTb, because it is assigned last.
		/// </summary>
		private bool LoadTable()
		{
            bool bSuccess = false;
			try
			{
				//Open all the source tables
				if (!MasterOpenTb.Source(Profile.pBranch)) 
				{
					StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, MasterTBName.Source);
					return bSuccess;
				}
				
				if (!MasterOpenTb.Product(Profile.pBranch))
				{
					StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, MasterTBName.product);
					return bSuccess;
				}

                bSuccess = LoadVen_ProdTable("");
                //Open the transaction table
                bSuccess = OpenTrxTb();
			}
            catch (Exception Err) {
				StdMsgBox.GeneralErr(Err.Source + "\n" + Err.Message, "LoadTable");
				bSuccess = false;
			}

            return bSuccess;
		}

		/// <summary>
		/// Escapes a value for a single-quoted SQL literal by doubling each quote, so a'b becomes
		/// a''b; null becomes an empty string.
		/// </summary>
		private static string SqlText(string value)
		{
			if (value == null) return "";
			return value.Replace("'", "''");
		}

        /// <summary>
        /// Fills VenProd in the shared MasterAdapter dataset with one row per vendor offering of a
        /// product. Each row is joined to Vendor for the name, limited to the session branch and
        /// ordered by vendor. VenProd feeds both the vendor dropdown and the currency, rate and
        /// price lookup in SavePRCost.
        /// </summary>
        private bool LoadVen_ProdTable(string pCode) {
            bool bSuccess = false;
            try {
                string sSql, Cond;
                sSql = ""; Cond = "";

                // An empty pCode loads every product; for example, pCode P1 appends a filter on
                // prod_code = 'P1'.
                if (pCode != "") Cond = " and Vendor_Product.prod_code = '" + SqlText(pCode) + "'";
                sSql = "SELECT Vendor.name, Vendor_Product.prod_code, Vendor_Product.vendor,  Vendor_Product.unit_price, Vendor_Product.rate, Vendor_Product.curr, Vendor_Product.prod_descr " +
                    "FROM " + MasterTBName.Vendor_Product + " INNER JOIN  Vendor ON Vendor_Product.branch = Vendor.branch AND Vendor_Product.vendor = Vendor.code  " +
                    "where Vendor_Product.branch = '" + SqlText(Profile.pBranch) + "'" + Cond + " order by vendor_Product.vendor ";

                MasterAdapter.SetGeneralAdapter();
                if (!ceSqlMethod.sqlFinance.OpenTable("VenProd", sSql, ref MasterAdapter.ds, ref MasterAdapter.adGeneral)) {
                    StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "VenProd");
                    return false;
                }
            } catch (Exception Err) {
                StdMsgBox.GeneralErr(Err.Source + "\n" + Err.Message, "LoadTable");
                bSuccess = false;
            }

            return bSuccess;
        }

		/// <summary>
		/// Queries the header, item and cost rows of one document into ds, each through its own
		/// APAdapter adapter so it can be written back later. PRHdr and PRItm use the sBranch,
		/// sSource and sDoc fields, while PRCost uses the session branch and the text boxes, so
		/// both must name the same document. The first failure shows a message and returns false.
		/// </summary>
		private bool OpenTrxTb()
		{
			string sSql = "Select * from PRHdr where branch = '" + SqlText(sBranch) + "' AND source = '" + SqlText(sSource) + "' and doc_no = '" + SqlText(sDoc) + "'";
			APAdapter.SetPRHdrAdapter();
			if(!ceSqlMethod.sqlFinance.OpenTable("PRHdr", sSql, ref ds, ref APAdapter.adPRHdr))
			{
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "PRHdr");
				return false;
			}
			
			sSql = "Select * from PRItm where branch = '" + SqlText(sBranch) + "' AND source = '" + SqlText(sSource) + "' and doc_no = '" + SqlText(sDoc) + "' order by line_no ASC"; 
			APAdapter.SetPRItmAdapter(); 
			if(!ceSqlMethod.sqlFinance.OpenTable("PRItm", sSql, ref ds, ref APAdapter.adPRItm))
			{
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "PRItm");
				return false;
			}
			// Setting the data source raises the grid's InitializeLayout, where the key columns
			// are hidden and the unbound price and approval columns are added.
			ugItm.DataSource = ds.Tables["PRItm"];

			sSql = "Select * from PRCost where branch = '" + SqlText(Profile.pBranch) + "' AND source = '" + SqlText(txtSource.Text) + "' and doc_no = '" + SqlText(txtDoc.Text) + "'"; 
			APAdapter.SetPRCostAdapter(); 
			if(!ceSqlMethod.sqlFinance.OpenTable("PRCost", sSql, ref ds, ref APAdapter.adPRCost))
			{
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "PRCost");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Turns the grid's vendor column into a dropdown over VenProd that shows vendors and
		/// stores the chosen vendor code in the cell. The grid must already be bound, since its
		/// vendor column is looked up by key.
		/// </summary>
		private void SetMainGrid()
		{
			uddProduct.DataSource = MasterAdapter.ds.Tables["VenProd"];
			uddProduct.DisplayLayout.Bands[0].Columns["vendor"].Width = 120;
			uddProduct.DisplayLayout.Bands[0].Columns["vendor"].Header.Caption = "Vendor";
			uddProduct.ValueMember = "vendor";
			uddProduct.DisplayMember = "vendor";
    
			ugItm.DisplayLayout.Bands[0].Columns["vendor"].ValueList = uddProduct;
		}

		/// <summary>
		/// Sets the new or edit label and reopens the transaction tables from the current sBranch,
		/// sSource and sDoc, so callers set those fields first. It re-enables Save and Submit;
		/// LoadRec may then disable them from the header's flags.
		/// </summary>
		private void AddMode(bool Add)
		{
			bAdd = Add;
			OpenTrxTb();
			if (Add) {
				lblMode.Text = StdLblMode.New;
				butRemark.Visible = false;
			} else lblMode.Text = StdLblMode.Edit;

			butSave.Enabled = true;
			butSubmit.Enabled = true;
		}

		/// <summary>
		/// Opens the list this form was reached from, the approval form in approval mode or else
		/// the accountant's PR list, then closes itself.
		/// </summary>
		private void butExit_Click(object sender, System.EventArgs e)
		{
            Form frm;
            if (bfrCEO.Equals(true)) frm = new frmCEOApproval();
            else frm = new frmPRAcctLst();
			UIUtility.OpenSingleForm(ref frm, this, true);
            this.Close();
		}

        /// <summary>
        /// Hides the document key columns and inserts unbound columns for quotation number, unit
        /// price and amount. In approval mode it also adds an approval checkbox and a hidden
        /// approval remark. LoadRec fills these columns from PRCost and SavePRCost reads them back.
        /// Insert indexes only place a column in the collection; the order shown comes from
        /// VisiblePosition: approval, vendor, quotation, product code, description, quantity, unit
        /// price, amount.
        /// </summary>
        private void ugItm_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            e.Layout.Bands[0].Columns["branch"].Hidden = true;
			e.Layout.Bands[0].Columns["source"].Hidden = true;
			e.Layout.Bands[0].Columns["doc_no"].Hidden = true;
			e.Layout.Bands[0].Columns["line_no"].Hidden = true;

            if (bfrCEO.Equals(true))
            {
                e.Layout.Bands[0].Columns.Insert(7, "approved_status");
                e.Layout.Bands[0].Columns["approved_status"].DataType = Type.GetType("System.Boolean");
                e.Layout.Bands[0].Columns["approved_status"].Header.Caption = "Approval";
                e.Layout.Bands[0].Columns["approved_status"].Width = 50;
                e.Layout.Bands[0].Columns["approved_status"].Header.VisiblePosition = 0;

                e.Layout.Bands[0].Columns.Insert(8, "approved_remark");
                e.Layout.Bands[0].Columns["approved_remark"].DataType = Type.GetType("System.String");
                e.Layout.Bands[0].Columns["approved_remark"].Hidden = true;
            }

			e.Layout.Bands[0].Columns["vendor"].Header.Caption="Vendor";
			e.Layout.Bands[0].Columns["vendor"].Width=100;
			e.Layout.Bands[0].Columns["vendor"].Header.VisiblePosition=1;

            e.Layout.Bands[0].Columns.Insert(5, "quotation_no");
            e.Layout.Bands[0].Columns["quotation_no"].DataType = Type.GetType("System.String");
            e.Layout.Bands[0].Columns["quotation_no"].Header.Caption = "Quotation No";
            e.Layout.Bands[0].Columns["quotation_no"].Width = 130;
            e.Layout.Bands[0].Columns["quotation_no"].Header.VisiblePosition = 2;
			
			e.Layout.Bands[0].Columns["prod_code"].Header.Caption="Product Code";
			e.Layout.Bands[0].Columns["prod_code"].Width=105;
			// Product, description and quantity come from the requisition and are locked; vendor
			// and quotation number are not locked here.
			e.Layout.Bands[0].Columns["prod_code"].CellActivation=Activation.NoEdit;
			e.Layout.Bands[0].Columns["prod_code"].Header.VisiblePosition=3;
			e.Layout.Bands[0].Columns["prod_code"].CellActivation=Activation.NoEdit;

			e.Layout.Bands[0].Columns["prod_descr"].Header.Caption="Description";
			e.Layout.Bands[0].Columns["prod_descr"].Width=300;
			e.Layout.Bands[0].Columns["prod_descr"].Header.VisiblePosition=4;
			e.Layout.Bands[0].Columns["prod_descr"].CellActivation=Activation.NoEdit;

			e.Layout.Bands[0].Columns["qty"].Header.Caption="Quantity";
			e.Layout.Bands[0].Columns["qty"].Width=100;
			e.Layout.Bands[0].Columns["qty"].CellActivation=Activation.NoEdit;
			e.Layout.Bands[0].Columns["qty"].CellAppearance.TextHAlign=Infragistics.Win.HAlign.Right;
			e.Layout.Bands[0].Columns["qty"].Header.VisiblePosition=5;
			e.Layout.Bands[0].Columns["qty"].CellActivation=Activation.NoEdit;
			
            // Unit price is locked against typing; it is filled by the vendor dropdown and by
            // LoadRec.
            e.Layout.Bands[0].Columns.Insert(6, "unit_price");
            e.Layout.Bands[0].Columns["unit_price"].DataType = Type.GetType("System.Double"); 
            e.Layout.Bands[0].Columns["unit_price"].Header.Caption = "Unit Price";
            e.Layout.Bands[0].Columns["unit_price"].Width = 100;
            e.Layout.Bands[0].Columns["unit_price"].Format = "#0.00";
            e.Layout.Bands[0].Columns["unit_price"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["unit_price"].Header.VisiblePosition = 6;
            e.Layout.Bands[0].Columns["unit_price"].CellActivation = Activation.NoEdit;

            // Amount is computed in ugItm_AfterCellUpdate as unit price times quantity and is
            // stored on the PRCost line.
            e.Layout.Bands[0].Columns.Insert(3, "amount");
            e.Layout.Bands[0].Columns["amount"].DataType = Type.GetType("System.Double"); 
            e.Layout.Bands[0].Columns["amount"].Header.Caption = "Amount";
            e.Layout.Bands[0].Columns["amount"].Width = 100;
            e.Layout.Bands[0].Columns["amount"].Format = "#0.00";
            e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["amount"].Header.VisiblePosition = 7;
            e.Layout.Bands[0].Columns["amount"].CellActivation = Activation.NoEdit;

            // In approval mode only the approval column stays editable
            if (bfrCEO.Equals(true))
            {
                // This loop goes by column collection index, not by key, so which two columns stay
                // editable depends on the column order after the inserts above; approved_status is
                // then made editable by key, whatever its index.
                for (int i = 0; i < ugItm.DisplayLayout.Bands.Count; i++)
                {
                    for (int j = 0; j < ugItm.DisplayLayout.Bands[i].Columns.Count; j++)
                    {
                        if (j != 1 && j != 2) e.Layout.Bands[i].Columns[j].CellActivation = Activation.NoEdit;
                    }
                }

                ugItm.DisplayLayout.Bands[0].Columns["approved_status"].CellActivation = Activation.AllowEdit;
            }
        }

		/// <summary>
		/// After a vendor is picked, fetches that vendor's master price for the row's product into
		/// the unit price cell; an empty pick leaves the row unchanged. The handler matches on the
		/// header caption, so the captions set in ugItm_InitializeLayout must not change.
		/// </summary>
		private void ugItm_AfterCellListCloseUp(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
            if (e.Cell.Text == "") return;
			
			if (e.Cell.Column.Header.Caption != "Vendor") return;
			if (uddProduct == null) return;

            string prod_code, vendor;
			prod_code = e.Cell.Row.Cells["prod_code"].Text;
			vendor = e.Cell.Row.Cells["vendor"].Text;

            e.Cell.Row.Cells["unit_price"].Value = MasterGetDescr.Vendor_Product(Profile.pBranch, vendor, prod_code);
		}

		private void ugItm_BeforeCellListDropDown(object sender, Infragistics.Win.UltraWinGrid.CancelableCellEventArgs e)
		{
			if (e.Cell.Column.Header.Caption != "Vendor") return;
			if (uddProduct == null) return;

			string pCode;
			pCode = e.Cell.Row.Cells["prod_code"].Text;	
			// VenProd is reloaded with only this row's product, so the dropdown lists just its
			// vendors. SavePRCost reloads it whole before it searches it for currency, rate and
			// price.
			LoadVen_ProdTable(pCode);
		}

        /// <summary>
        /// Recomputes amount when the Unit Price cell updates; for example, unit price 12.5 and
        /// quantity 4 give 50, shown as 50.00.
        /// </summary>
        private void ugItm_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e) {
			if (e.Cell.Column.Header.Caption != "Unit Price") return;
			if (uddProduct == null) return;

			double unit_price, qty, amount;

			unit_price = ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["unit_price"].Value);
			qty = ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["qty"].Value.ToString());

			amount = unit_price * qty;
			e.Cell.Row.Cells["amount"].Value = amount;
        }

		/// <summary>
		/// The dropdown shows vendor code, name and price; product, description, currency and rate
		/// stay hidden in VenProd for the save-time lookup.
		/// </summary>
		private void uddProduct_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
            e.Layout.Bands[0].Columns["prod_code"].Hidden = true;
			e.Layout.Bands[0].Columns["prod_descr"].Hidden = true;
			e.Layout.Bands[0].Columns["curr"].Hidden = true;
			e.Layout.Bands[0].Columns["rate"].Hidden = true;
			
			e.Layout.Bands[0].Columns["vendor"].Header.Caption="Vendor Code";
			e.Layout.Bands[0].Columns["vendor"].Width=100;

			e.Layout.Bands[0].Columns["name"].Header.Caption="Name";
			e.Layout.Bands[0].Columns["name"].Width=150;

			e.Layout.Bands[0].Columns["unit_price"].Header.Caption="Unit Price";
            e.Layout.Bands[0].Columns["unit_price"].Width = 150;
			e.Layout.Bands[0].Columns["unit_price"].Format="#0.00";
			e.Layout.Bands[0].Columns["unit_price"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
		}

		private void ugItm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            // In approval mode a double click opens the approval remark of the row
            if (bfrCEO.Equals(true))
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left && e.Clicks == 2)
                {

                    UltraGridRow curRow = null;

                    // Finds the grid element under the pointer and gets its row; a double click
                    // that lands on no row is ignored.
                    Infragistics.Win.UIElement element = ugItm.DisplayLayout.UIElement.ElementFromPoint(
                        new Point(e.X, e.Y));

                    curRow = (Infragistics.Win.UltraWinGrid.UltraGridRow)element.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridRow));

                    if (curRow == null)
                    {
                        return;
                    }

                    if (curRow.Band.Index == 0)
                    {
                        string remark = "";
                        if (curRow.Cells["approved_remark"].Value != null) remark = (curRow.Cells["approved_remark"].Value).ToString();

                        // The dialog opens editable, and whatever sRemark holds after it closes
                        // goes into the hidden approved_remark cell, which SavePRCost later stores
                        // on the PRCost line.
                        frmAppRemark frm = new frmAppRemark();
                        frm.rtbRemark.Text = remark;
                        frm.rtbRemark.ReadOnly = false;
                        frm.butSave.Enabled = true;
                        frm.ShowDialog();

                        curRow.Cells["approved_remark"].Value = frm.sRemark;

                    }
                }
            }
        }

        /// <summary>
        /// The lookup's first selected value is the source and the second the document number. The
        /// fields are updated before AddMode because OpenTrxTb builds its queries from them.
        /// </summary>
        private void butLookup_Click(object sender, System.EventArgs e) {
            frmULookupDoc lookU = new frmULookupDoc("PRApp");
            lookU.ShowDialog();
            if (lookU.bSelected) {
                txtSource.Text = lookU.sSelected[0];
                txtDoc.Text = lookU.sSelected[1];
                sSource = txtSource.Text;
                sDoc = txtDoc.Text;
                AddMode(false);
                LoadRec();
            }
        }

        /// <summary>
        /// Copies the header into the read-only controls and sets the buttons from its flags, then
        /// copies each saved PRCost line into the grid rows with the same product code. With no
        /// header row only the cost copy runs, and a grid row with no PRCost line keeps empty
        /// vendor, price and quotation cells.
        /// </summary>
        private void LoadRec() {
            try {
                DataRow dr = null;

                if (ds.Tables["PRHdr"].Rows.Count > 0) {
                    dr = ds.Tables["PRHdr"].Rows[0];
                    dtpTrxDate.Value = ConvertUtil.ConvertObjToDateTime(dr["trx_date"]);
                    dtpReqDate.Value = ConvertUtil.ConvertObjToDateTime(dr["req_date"]);
                    rtbRemark.Text = dr["remark"].ToString();
                    cboUser.Text = dr["approved_by"].ToString();
                    dtpApprove.Value = ConvertUtil.ConvertObjToDateTime(dr["approved_on"]);

                    string Cond;
                    Cond = dr["condition"].ToString();

                    optUrgent.Checked = false;
                    optDirect.Checked = false;
                    optOthers.Checked = false;
                    // Codes U, D and O select urgent, direct offer or others; any other value
                    // leaves all three unchecked.
                    switch (Cond) {
                        case "U":
                            optUrgent.Checked = true;
                            break;
                        case "D":
                            optDirect.Checked = true;
                            break;
                        case "O":
                            optOthers.Checked = true;
                            break;
                    }

                    // In approval mode Save is turned off, and Submit stays off once the header is
                    // processed; for the accountant, a header already marked ready locks both
                    // buttons. Equals(true) is false for a DBNull flag, so an unset flag counts as
                    // not done.
                    if (bfrCEO.Equals(true))
                    {
                        butSave.Enabled = false;
                        if (dr["process"].Equals(true)) butSubmit.Enabled = false;
                        else butSubmit.Enabled = true;
                    }
                    else
                    {   
                        if (dr["ready"].Equals(true))
                        {
                            butSave.Enabled = false;
                            butSubmit.Enabled = false;
                        }
                    }

                    // The remark button appears only when the header carries an approval remark;
                    // butRemark_Click shows it read-only.
                    if (dr["approved_remark"].ToString() != "") butRemark.Visible = true;
                }

                // Each PRCost line is matched against every grid row, so several grid rows with
                // the same product all receive that line's vendor, price and quotation.
                for (int i = 0; i < ds.Tables["PRCost"].Rows.Count; i++) {
                    foreach (UltraGridRow gRow in ugItm.Rows) {
                        if (gRow.Cells["prod_code"].Value.ToString() == ds.Tables["PRCost"].Rows[i]["prod_code"].ToString()) {
                            string vendor;
                            string unitPrice;
                            vendor = ds.Tables["PRCost"].Rows[i]["vendor"].ToString();
                            unitPrice = ds.Tables["PRCost"].Rows[i]["unit_price"].ToString();

                            string quotationNo;
                            quotationNo = ds.Tables["PRCost"].Rows[i]["quotation_no"].ToString();

                            gRow.Cells["vendor"].Value = vendor;
                            gRow.Cells["unit_price"].Value = unitPrice;
                            gRow.Cells["quotation_no"].Value = quotationNo;
                            
                            if (bfrCEO.Equals(true))
                            {
                                bool bValue = false;
                                // Only status A shows as ticked; P, R or any other value shows
                                // unticked.
                                if (ds.Tables["PRCost"].Rows[i]["approved_status"].ToString() == "A")
                                    bValue = true;

                                gRow.Cells["approved_status"].Value = bValue;

                                string sValue = ds.Tables["PRCost"].Rows[i]["approved_remark"].ToString();

                                gRow.Cells["approved_remark"].Value = sValue;
                            }
                        }
                    }
                }

            } catch (Exception Err) {
				StdMsgBox.GeneralErr(Err.Source + "\n" + Err.Message, "LoadRec");
			}
        }

        private void butSave_Click(object sender, System.EventArgs e) {
            // Every row needs a vendor and an amount
            foreach (UltraGridRow gRow in ugItm.Rows)
            {                
                if (gRow.Cells["vendor"].Value == null || ConvertUtil.ConvertObjToDouble(gRow.Cells["amount"].Value) == 0)
                {
                    StdMsgBox.GeneralInformation("Please check that all vendor has been selected accordingly", "Incomplete Data");
                    return;
                }
            }

            // SaveRec(true) writes only PRCost, leaving the header flags and buttons as they are
            // so the accountant can keep editing.
            if (SaveRec(true)) {
                StdMsgBox.SaveSuccess();
                lblMode.Text = StdLblMode.New;
            }
        }

        /// <summary>
        /// Submit also sets the header's ready or process flag, then disables both buttons so the
        /// document is not sent again from this form.
        /// </summary>
        private void butSubmit_Click(object sender, System.EventArgs e) {
            // Every row needs a vendor and an amount
            foreach (UltraGridRow gRow in ugItm.Rows)
            {
                if (gRow.Cells["vendor"].Value == null || ConvertUtil.ConvertObjToDouble(gRow.Cells["amount"].Value) == 0)
                {
                    StdMsgBox.GeneralInformation("Please check that all vendor has been selected accordingly", "Incomplete Data");
                    return;
                }
            }

            if (SaveRec(false)) {
                StdMsgBox.SaveSuccess();
                lblMode.Text = StdLblMode.Edit;
                butSave.Enabled = false;
                butSubmit.Enabled = false;
            }
        }

        /// <summary>
        /// SavePRCost runs first because SavePRHdr's ready check searches the PRCost table it has
        /// just filled. Both only change ds; UpdateAllTb then writes to the database, leaving PRHdr
        /// out when recSaveOnly is true. Any failing step returns false.
        /// </summary>
        private bool SaveRec(bool recSaveOnly) {
            bool bSuccess = false;
            try {
                if (!SavePRCost()) return bSuccess;
                if (!recSaveOnly) {
                    if (!SavePRHdr()) return bSuccess;
                }
                bSuccess = UpdateAllTb(recSaveOnly);

            } catch (Exception Err) {
                StdMsgBox.UpdateError("SaveRec", Err.Source + "\n" + Err.Message);
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Moves the grid into PRCost rows in ds. The accountant path finds or creates the row for
        /// each product, with new rows starting at approval status P, and copies vendor, amount,
        /// quotation and unit price. The approval path only updates existing rows with the
        /// approver, today's date, A or R and the remark, skipping products without a row. A
        /// FindRec failure returns false.
        /// </summary>
        private bool SavePRCost() {
            bool bSuccess = false;
            DataRow drResult = null;
            DataRow drNew = null;

            try {
                LoadVen_ProdTable("");
                foreach (UltraGridRow gRow in ugItm.Rows) {
                    string prod_code, vendor;

                    prod_code = gRow.Cells["prod_code"].Value.ToString();
                    vendor = gRow.Cells["vendor"].Value.ToString();

                    if (bfrCEO.Equals(false)){
                    if (!DataUtil.FindRec(ref drResult, ds.Tables["PRCost"],
                        "source= '" + txtSource.Text + "' and Doc_no='" + txtDoc.Text + "' and prod_code = '" + prod_code + "'")) {
                        StdMsgBox.GeneralErr(DataUtil.errMsg, "FindRec");
                        return bSuccess;
                    }

                    // A null drResult means no row matched; the new row is added only after it is
                    // filled, at the end of this branch.
                    if (drResult == null) {
                        drNew = ds.Tables["PRCost"].NewRow();
                        drNew["branch"] = Profile.pBranch;
                        drNew["source"] = txtSource.Text;
                        drNew["doc_no"] = txtDoc.Text;
                        drNew["prod_code"] = prod_code;
                        drNew["approved_status"] = "P";
                    }
                    else drNew = drResult;

                    string br = drNew["Branch"].ToString();
                    drNew["vendor"] = vendor;
                    drNew["amount"] = gRow.Cells["amount"].Value;
                    drNew["quotation_no"] = gRow.Cells["quotation_no"].Value;
                    drNew["unit_price"] = gRow.Cells["unit_price"].Value;

                    DataRow drLook = null;

                    if (!DataUtil.FindRec(ref drLook, MasterAdapter.ds.Tables["VenProd"],
                        "vendor ='" + vendor + "' and prod_code = '" + prod_code + "'"))
                    {
                        StdMsgBox.GeneralErr(DataUtil.errMsg, "FindRec");
                        return bSuccess;
                    }

                    // When the vendor-product pair exists in VenProd, its currency and rate are
                    // copied and its unit price replaces the grid's, while amount keeps the grid
                    // value; for example, grid price 12.00 and master price 11.50 store 11.50.
                    if (drLook != null) {
                        drNew["curr"] = drLook["curr"];
                        drNew["rate"] = drLook["rate"];
                        drNew["unit_price"] = drLook["unit_price"];
                    }
                    if (drResult == null) ds.Tables["PRCost"].Rows.Add(drNew);
                   }
            else
            {
                        // Approval mode: record the decision on the cost line
                        if (!DataUtil.FindRec(ref drResult, ds.Tables["PRCost"],
                        "source= '" + txtSource.Text + "' and Doc_no='" + txtDoc.Text + "' and prod_code = '" + prod_code + "'"))
                        {
                            StdMsgBox.GeneralErr(DataUtil.errMsg, "FindRec");
                            return bSuccess;
                        }
                        
                        if (drResult != null) {
                            drResult["approved_by"] = Profile.pUser;
                            drResult["approved_on"] = System.DateTime.Today;
                            
                            // A ticked box stores A; any other cell value stores R.
                            if (ConvertUtil.ConvertObjToBool(gRow.Cells["approved_status"].Value))
                                drResult["approved_status"] = "A";
                            else drResult["approved_status"] = "R";

                            drResult["approved_remark"] = gRow.Cells["approved_remark"].Value;
                        } 

                    }
                }
                bSuccess = true;
            } catch (Exception Err) {
                bSuccess = false;
                StdMsgBox.GeneralErr(Err.Source + "\n" + Err.Message, "SavePRCost");
            }

            return bSuccess;
        }

        /// <summary>
        /// Sets the Submit flags on each PRHdr row in ds with this source and document number. The
        /// accountant sets ready to 1 only when no PRCost line of the document lacks both an amount
        /// and a vendor; the approver sets process to 1 without a check. Nothing reaches the
        /// database until UpdateAllTb.
        /// </summary>
        private bool SavePRHdr() {
            bool bSuccess;
            try {
                DataRow[] dr = ds.Tables["PRHdr"].Select("source = '" + txtSource.Text + "' and doc_no = '" + txtDoc.Text + "'");

                foreach (DataRow drHdr in dr) {
                    if (bfrCEO.Equals(false))
                    {
                        DataRow[] drnull = ds.Tables["PRCost"].Select("branch = '" + drHdr["branch"].ToString() + "' and source = '" + drHdr["source"].ToString() + "' and doc_no = '" + drHdr["doc_no"].ToString() + "' and (amount is null or amount = 0) and (vendor is null or vendor = '')");

                        if (drnull.Length <= 0) drHdr["ready"] = 1;
                    }
                    else drHdr["process"] = 1;
                }
                bSuccess = true;
            }catch (Exception Err) {
                StdMsgBox.GeneralErr(Err.Source + "\n" + Err.Message, "SavePRHdr");
                bSuccess = false;
            }

            return bSuccess;
        }

		/// <summary>
		/// Writes PRCost, and PRHdr when submitting, inside one database transaction. The adapters
		/// are enlisted before the first update, a failure on either table rolls back both, and the
		/// finally block detaches them whether or not the commit happened. For example, if PRCost
		/// updates and then PRHdr fails, the PRCost changes are undone too.
		/// </summary>
		private bool UpdateAllTb(bool recSaveOnly)
		{
			bool bSuccess = false;
			try{
				ceSqlMethod.sqlFinance.BeginTrans();
				ComSqlUtil.SetTrans(ref APAdapter.adPRCost, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);

				if (!recSaveOnly) ComSqlUtil.SetTrans(ref APAdapter.adPRHdr, ceSqlMethod.sqlFinance.GetTransaction, true, true, true);

				if(!ceSqlMethod.sqlFinance.UpdateTable("PRCost", ref APAdapter.adPRCost, ref ds))
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("PRCost", ceSqlMethod.sqlFinance.GetErrorMsg);
					return bSuccess;
				}

				if (!recSaveOnly)
				{
					if(!ceSqlMethod.sqlFinance.UpdateTable("PRHdr", ref APAdapter.adPRHdr, ref ds))
					{
						ceSqlMethod.sqlFinance.RollbackTrans();
						StdMsgBox.UpdateError("PRHdr", ceSqlMethod.sqlFinance.GetErrorMsg);
						return bSuccess;
					}
				}

				ceSqlMethod.sqlFinance.CommitTrans();
				bSuccess = true;
			} catch (Exception Err) {
				ceSqlMethod.sqlFinance.RollbackTrans();
				StdMsgBox.GeneralErr(Err.Source + "\n" + Err.Message, "UpdateAllTb");
				bSuccess = false;
			}finally
			{
				ComSqlUtil.FreeTrans(ref APAdapter.adPRCost);
				if (!recSaveOnly) ComSqlUtil.FreeTrans(ref APAdapter.adPRHdr);
			}

            return bSuccess;
		}

        /// <summary>
        /// Shows the header's approval remark with editing and saving turned off; nothing is
        /// written back.
        /// </summary>
        private void butRemark_Click(object sender, EventArgs e) {
            string remark = "";
            DataRow dr = null;
            if (ds.Tables["PRHdr"].Rows.Count > 0) {
                dr = ds.Tables["PRHdr"].Rows[0];
                remark = dr["approved_remark"].ToString();

                frmAppRemark frm = new frmAppRemark();
                frm.rtbRemark.Text = remark;
                frm.rtbRemark.ReadOnly = true;
                frm.butSave.Enabled = false;
                frm.ShowDialog();
            }
        }

    }
}
