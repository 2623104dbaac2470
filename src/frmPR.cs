/*
 * A Windows Forms screen for creating, viewing, approving and deleting purchase requisitions. Each
 * one is held in the DataSet ds as one PRHdr header row plus PRItm line rows. On load the form
 * styles its controls and opens the master, user and transaction tables. It then either fills the
 * controls from an existing header, when the constructor received a branch, source and document
 * number, or prepares a blank document through AddMode(true). The item grid is bound to PRItm, and
 * its product and vendor drop-downs read tables held in the static MasterAdapter.ds. Saving stamps
 * the document key onto every row, then UpdateAllTb writes items, then the header, inside one
 * finance-database transaction.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// Summary description for frmPR.
	/// </summary>
	public class frmPR : System.Windows.Forms.Form
	{
		#region declaration
		internal System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.Label lblTitle;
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
		private System.Windows.Forms.Button butDelete;
		private System.Windows.Forms.Button butSave;
		private System.Windows.Forms.Button butNew;
		private System.Windows.Forms.Button butLookup;
		private System.Windows.Forms.GroupBox gbDoc;
		private System.Windows.Forms.GroupBox gbDate;
		private System.Windows.Forms.GroupBox gbMain;
		private System.Windows.Forms.DateTimePicker dtpReqDate;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button butAdd;
		private System.Windows.Forms.Button butInsert;
		private System.Windows.Forms.Button butRemove;
		private Infragistics.Win.UltraWinGrid.UltraGrid ugItm;
		private System.Windows.Forms.GroupBox gbUG;
		private Infragistics.Win.UltraWinGrid.UltraDropDown uddProduct;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl uTab;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private System.Windows.Forms.GroupBox gbCondition;
		private System.Windows.Forms.RadioButton optOthers;
		private System.Windows.Forms.RadioButton optDirect;
		private System.Windows.Forms.RadioButton optUrgent;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RichTextBox rtbRemark;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.RichTextBox rtbAppRemark;
		private System.Windows.Forms.ComboBox cboUser;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.ComboBox cboStatus;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.DateTimePicker dtpApproved;
		private System.Windows.Forms.Label label5;
		private Infragistics.Win.UltraWinGrid.UltraDropDown uddVendor;

		/// <summary>
		/// Holds the PRHdr and PRItm tables opened by OpenTrxTb; the item grid is bound to PRItm,
		/// and UpdateAllTb writes both tables back from here.
		/// </summary>
		DataSet ds = new DataSet();
		DataTable PRItmClone = new DataTable();
		/// <summary>
		/// True while the form holds a new document. It decides whether OpenTrxTb loads empty
		/// tables or the keyed record, whether SaveRec checks the document number, and whether
		/// UpdateAllTb also writes the source tables.
		/// </summary>
		public bool bAdd = true;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The record passed to the constructor. When all three are non-empty the form opens on
		/// that record, and AddMode then skips reopening the tables; butLookup_Click clears all
		/// three.
		/// </summary>
		private string sBranch = "";
		private string sSource = "";
		private string sDoc = "";
		/// <summary>
		/// Set only in frmPR_Load when the form opens on a given record; SavePRHdr writes the
		/// approval status, approver, remark and date only while this is true.
		/// </summary>
		private bool bLoadRec = false;
		/// <summary>
		/// When the form opens on a given record, this decides whether the status combo and
		/// approval remark can be edited.
		/// </summary>
		private bool bApproval = false;
		#endregion

		#region Constructor
		/// <summary>
		/// Passing empty strings for branch, source and doc opens the form on a new document.
		/// </summary>
		public frmPR(
				string branch, 
				string source, 
				string doc,
				bool approval)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.sBranch = branch;
			this.sSource = source;
			this.sDoc = doc;
			this.bApproval = approval;
		}
		#endregion

		#region dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmPR));
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.cboUser = new System.Windows.Forms.ComboBox();
			this.label25 = new System.Windows.Forms.Label();
			this.gbCondition = new System.Windows.Forms.GroupBox();
			this.optOthers = new System.Windows.Forms.RadioButton();
			this.optDirect = new System.Windows.Forms.RadioButton();
			this.optUrgent = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.rtbRemark = new System.Windows.Forms.RichTextBox();
			this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.dtpApproved = new System.Windows.Forms.DateTimePicker();
			this.label5 = new System.Windows.Forms.Label();
			this.cboStatus = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.rtbAppRemark = new System.Windows.Forms.RichTextBox();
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
			this.butExit = new System.Windows.Forms.Button();
			this.butDelete = new System.Windows.Forms.Button();
			this.butSave = new System.Windows.Forms.Button();
			this.butNew = new System.Windows.Forms.Button();
			this.butLookup = new System.Windows.Forms.Button();
			this.gbUG = new System.Windows.Forms.GroupBox();
			this.uddVendor = new Infragistics.Win.UltraWinGrid.UltraDropDown();
			this.uddProduct = new Infragistics.Win.UltraWinGrid.UltraDropDown();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.butAdd = new System.Windows.Forms.Button();
			this.butInsert = new System.Windows.Forms.Button();
			this.butRemove = new System.Windows.Forms.Button();
			this.ugItm = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.uTab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.ultraTabPageControl1.SuspendLayout();
			this.gbCondition.SuspendLayout();
			this.ultraTabPageControl2.SuspendLayout();
			this.gbDoc.SuspendLayout();
			this.gbDate.SuspendLayout();
			this.gbMain.SuspendLayout();
			this.gbUG.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uddVendor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uddProduct)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ugItm)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uTab)).BeginInit();
			this.uTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																							   this.cboUser,
																							   this.label25,
																							   this.gbCondition,
																							   this.label1,
																							   this.label2,
																							   this.rtbRemark});
			this.ultraTabPageControl1.Location = new System.Drawing.Point(2, 21);
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			this.ultraTabPageControl1.Size = new System.Drawing.Size(612, 113);
			// 
			// cboUser
			// 
			this.cboUser.Location = new System.Drawing.Point(80, 16);
			this.cboUser.MaxLength = 6;
			this.cboUser.Name = "cboUser";
			this.cboUser.Size = new System.Drawing.Size(184, 21);
			this.cboUser.TabIndex = 150;
			// 
			// label25
			// 
			this.label25.Location = new System.Drawing.Point(0, 16);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(72, 16);
			this.label25.TabIndex = 149;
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
			this.gbCondition.Location = new System.Drawing.Point(80, 35);
			this.gbCondition.Name = "gbCondition";
			this.gbCondition.Size = new System.Drawing.Size(520, 32);
			this.gbCondition.TabIndex = 74;
			this.gbCondition.TabStop = false;
			// 
			// optOthers
			// 
			this.optOthers.Location = new System.Drawing.Point(248, 12);
			this.optOthers.Name = "optOthers";
			this.optOthers.Size = new System.Drawing.Size(64, 13);
			this.optOthers.TabIndex = 3;
			this.optOthers.Text = "Others";
			// 
			// optDirect
			// 
			this.optDirect.Location = new System.Drawing.Point(120, 12);
			this.optDirect.Name = "optDirect";
			this.optDirect.Size = new System.Drawing.Size(88, 16);
			this.optDirect.TabIndex = 2;
			this.optDirect.Text = "Direct Offer";
			// 
			// optUrgent
			// 
			this.optUrgent.Location = new System.Drawing.Point(24, 12);
			this.optUrgent.Name = "optUrgent";
			this.optUrgent.Size = new System.Drawing.Size(60, 16);
			this.optUrgent.TabIndex = 1;
			this.optUrgent.Text = "Urgent";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 21);
			this.label1.TabIndex = 73;
			this.label1.Text = "Condition";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 21);
			this.label2.TabIndex = 72;
			this.label2.Text = "Remark";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// rtbRemark
			// 
			this.rtbRemark.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.rtbRemark.Location = new System.Drawing.Point(80, 72);
			this.rtbRemark.MaxLength = 50;
			this.rtbRemark.Name = "rtbRemark";
			this.rtbRemark.Size = new System.Drawing.Size(520, 32);
			this.rtbRemark.TabIndex = 71;
			this.rtbRemark.Text = "";
			// 
			// ultraTabPageControl2
			// 
			this.ultraTabPageControl2.Controls.AddRange(new System.Windows.Forms.Control[] {
																							   this.dtpApproved,
																							   this.label5,
																							   this.cboStatus,
																							   this.label4,
																							   this.label3,
																							   this.rtbAppRemark});
			this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			this.ultraTabPageControl2.Size = new System.Drawing.Size(612, 105);
			// 
			// dtpApproved
			// 
			this.dtpApproved.Enabled = false;
			this.dtpApproved.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpApproved.Location = new System.Drawing.Point(112, 40);
			this.dtpApproved.Name = "dtpApproved";
			this.dtpApproved.Size = new System.Drawing.Size(112, 20);
			this.dtpApproved.TabIndex = 154;
			this.dtpApproved.Value = new System.DateTime(2004, 10, 21, 0, 0, 0, 0);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(32, 38);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(72, 23);
			this.label5.TabIndex = 153;
			this.label5.Text = "Approved On";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboStatus
			// 
			this.cboStatus.Items.AddRange(new object[] {
														   "Pending",
														   "Approve",
														   "Reject"});
			this.cboStatus.Location = new System.Drawing.Point(112, 16);
			this.cboStatus.MaxLength = 6;
			this.cboStatus.Name = "cboStatus";
			this.cboStatus.Size = new System.Drawing.Size(112, 21);
			this.cboStatus.TabIndex = 152;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(32, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 16);
			this.label4.TabIndex = 151;
			this.label4.Text = "Status";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 21);
			this.label3.TabIndex = 150;
			this.label3.Text = "Approved Remark";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// rtbAppRemark
			// 
			this.rtbAppRemark.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.rtbAppRemark.Location = new System.Drawing.Point(112, 64);
			this.rtbAppRemark.MaxLength = 50;
			this.rtbAppRemark.Name = "rtbAppRemark";
			this.rtbAppRemark.Size = new System.Drawing.Size(488, 24);
			this.rtbAppRemark.TabIndex = 149;
			this.rtbAppRemark.Text = "";
			// 
			// lblUser
			// 
			this.lblUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblUser.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblUser.ForeColor = System.Drawing.Color.White;
			this.lblUser.Location = new System.Drawing.Point(552, 0);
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
			this.lblTitle.Size = new System.Drawing.Size(736, 28);
			this.lblTitle.TabIndex = 60;
			this.lblTitle.Text = "   AP - Purchase Requisition";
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
			this.gbDoc.Location = new System.Drawing.Point(8, 32);
			this.gbDoc.Name = "gbDoc";
			this.gbDoc.Size = new System.Drawing.Size(400, 72);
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
			this.lblSource.Size = new System.Drawing.Size(224, 16);
			this.lblSource.TabIndex = 51;
			this.lblSource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtSource
			// 
			this.txtSource.Location = new System.Drawing.Point(80, 16);
			this.txtSource.MaxLength = 3;
			this.txtSource.Name = "txtSource";
			this.txtSource.Size = new System.Drawing.Size(64, 20);
			this.txtSource.TabIndex = 4;
			this.txtSource.Text = "";
			this.txtSource.TextChanged += new System.EventHandler(this.txtSource_TextChanged);
			// 
			// butSource
			// 
			this.butSource.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butSource.Location = new System.Drawing.Point(144, 16);
			this.butSource.Name = "butSource";
			this.butSource.Size = new System.Drawing.Size(20, 20);
			this.butSource.TabIndex = 5;
			this.butSource.Click += new System.EventHandler(this.butSource_Click);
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
			this.gbDate.Location = new System.Drawing.Point(416, 32);
			this.gbDate.Name = "gbDate";
			this.gbDate.Size = new System.Drawing.Size(208, 72);
			this.gbDate.TabIndex = 62;
			this.gbDate.TabStop = false;
			// 
			// dtpReqDate
			// 
			this.dtpReqDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpReqDate.Location = new System.Drawing.Point(80, 40);
			this.dtpReqDate.Name = "dtpReqDate";
			this.dtpReqDate.Size = new System.Drawing.Size(112, 20);
			this.dtpReqDate.TabIndex = 27;
			// 
			// dtpTrxDate
			// 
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
			this.lblMode.Location = new System.Drawing.Point(632, 40);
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
																				 this.butExit,
																				 this.butDelete,
																				 this.butSave,
																				 this.butNew,
																				 this.butLookup});
			this.gbMain.Location = new System.Drawing.Point(632, 64);
			this.gbMain.Name = "gbMain";
			this.gbMain.Size = new System.Drawing.Size(64, 216);
			this.gbMain.TabIndex = 129;
			this.gbMain.TabStop = false;
			// 
			// butExit
			// 
			this.butExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butExit.Location = new System.Drawing.Point(9, 172);
			this.butExit.Name = "butExit";
			this.butExit.Size = new System.Drawing.Size(44, 36);
			this.butExit.TabIndex = 13;
			this.butExit.Click += new System.EventHandler(this.butExit_Click);
			// 
			// butDelete
			// 
			this.butDelete.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butDelete.Location = new System.Drawing.Point(9, 132);
			this.butDelete.Name = "butDelete";
			this.butDelete.Size = new System.Drawing.Size(44, 36);
			this.butDelete.TabIndex = 11;
			this.butDelete.Click += new System.EventHandler(this.butDelete_Click);
			// 
			// butSave
			// 
			this.butSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butSave.Location = new System.Drawing.Point(9, 92);
			this.butSave.Name = "butSave";
			this.butSave.Size = new System.Drawing.Size(44, 36);
			this.butSave.TabIndex = 10;
			this.butSave.Click += new System.EventHandler(this.butSave_Click);
			// 
			// butNew
			// 
			this.butNew.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butNew.Location = new System.Drawing.Point(9, 52);
			this.butNew.Name = "butNew";
			this.butNew.Size = new System.Drawing.Size(44, 36);
			this.butNew.TabIndex = 9;
			this.butNew.Click += new System.EventHandler(this.butNew_Click);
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
																			   this.uddVendor,
																			   this.uddProduct,
																			   this.groupBox1,
																			   this.ugItm});
			this.gbUG.Location = new System.Drawing.Point(8, 248);
			this.gbUG.Name = "gbUG";
			this.gbUG.Size = new System.Drawing.Size(616, 288);
			this.gbUG.TabIndex = 133;
			this.gbUG.TabStop = false;
			// 
			// uddVendor
			// 
			this.uddVendor.Cursor = System.Windows.Forms.Cursors.Default;
			this.uddVendor.DisplayMember = "";
			this.uddVendor.Location = new System.Drawing.Point(116, 96);
			this.uddVendor.Name = "uddVendor";
			this.uddVendor.Size = new System.Drawing.Size(384, 96);
			this.uddVendor.TabIndex = 140;
			this.uddVendor.Text = "ultraDropDown1";
			this.uddVendor.ValueMember = "";
			this.uddVendor.Visible = false;
			this.uddVendor.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uddVendor_InitializeLayout);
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
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.butAdd,
																					this.butInsert,
																					this.butRemove});
			this.groupBox1.Location = new System.Drawing.Point(554, 9);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(56, 143);
			this.groupBox1.TabIndex = 138;
			this.groupBox1.TabStop = false;
			// 
			// butAdd
			// 
			this.butAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butAdd.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butAdd.Location = new System.Drawing.Point(5, 16);
			this.butAdd.Name = "butAdd";
			this.butAdd.Size = new System.Drawing.Size(44, 36);
			this.butAdd.TabIndex = 14;
			this.butAdd.Click += new System.EventHandler(this.butAdd_Click);
			// 
			// butInsert
			// 
			this.butInsert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butInsert.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butInsert.Image = ((System.Drawing.Bitmap)(resources.GetObject("butInsert.Image")));
			this.butInsert.Location = new System.Drawing.Point(5, 56);
			this.butInsert.Name = "butInsert";
			this.butInsert.Size = new System.Drawing.Size(44, 36);
			this.butInsert.TabIndex = 67;
			this.butInsert.Click += new System.EventHandler(this.butInsert_Click);
			// 
			// butRemove
			// 
			this.butRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butRemove.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butRemove.Location = new System.Drawing.Point(5, 96);
			this.butRemove.Name = "butRemove";
			this.butRemove.Size = new System.Drawing.Size(44, 36);
			this.butRemove.TabIndex = 15;
			this.butRemove.Click += new System.EventHandler(this.butRemove_Click);
			// 
			// ugItm
			// 
			this.ugItm.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ugItm.Cursor = System.Windows.Forms.Cursors.Default;
			this.ugItm.Location = new System.Drawing.Point(9, 16);
			this.ugItm.Name = "ugItm";
			this.ugItm.Size = new System.Drawing.Size(543, 264);
			this.ugItm.TabIndex = 74;
			this.ugItm.AfterRowInsert += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.ugItm_AfterRowInsert);
			this.ugItm.BeforeCellListDropDown += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.ugItm_BeforeCellListDropDown);
			this.ugItm.AfterCellListCloseUp += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ugItm_AfterCellListCloseUp);
			this.ugItm.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugItm_InitializeLayout);
			// 
			// uTab
			// 
			this.uTab.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.uTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																			   this.ultraTabSharedControlsPage1,
																			   this.ultraTabPageControl1,
																			   this.ultraTabPageControl2});
			this.uTab.Location = new System.Drawing.Point(8, 112);
			this.uTab.Name = "uTab";
			this.uTab.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.uTab.Size = new System.Drawing.Size(616, 136);
			this.uTab.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VisualStudio;
			this.uTab.TabIndex = 134;
			ultraTab2.Key = "details";
			ultraTab2.TabPage = this.ultraTabPageControl1;
			ultraTab2.Text = "Details";
			ultraTab3.Key = "appInfo";
			ultraTab3.TabPage = this.ultraTabPageControl2;
			ultraTab3.Text = "Approved Info";
			this.uTab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
																						   ultraTab2,
																						   ultraTab3});
			// 
			// ultraTabSharedControlsPage1
			// 
			this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(612, 113);
			// 
			// frmPR
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(704, 541);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.uTab,
																		  this.gbUG,
																		  this.lblMode,
																		  this.gbMain,
																		  this.gbDoc,
																		  this.gbDate,
																		  this.lblUser,
																		  this.lblTitle});
			this.Name = "frmPR";
			this.Text = "AP - Purchase Requisition";
			this.Load += new System.EventHandler(this.frmPR_Load);
			this.ultraTabPageControl1.ResumeLayout(false);
			this.gbCondition.ResumeLayout(false);
			this.ultraTabPageControl2.ResumeLayout(false);
			this.gbDoc.ResumeLayout(false);
			this.gbDate.ResumeLayout(false);
			this.gbMain.ResumeLayout(false);
			this.gbUG.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uddVendor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uddProduct)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ugItm)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uTab)).EndInit();
			this.uTab.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Form
		/// <summary>
		/// Order matters here: the text boxes must hold the keys before LoadTable runs, because
		/// OpenTrxTb builds its queries from them. LoadRec needs the loaded header, and SetMainGrid
		/// needs the grid already bound so its band columns exist.
		/// </summary>
		private void frmPR_Load(object sender, System.EventArgs e)
		{
			try
			{
				SetUI();

				// The form opens on an existing record only when all three keys are non-empty; any
				// empty one means a new document.
				if((sBranch != "")&&(sSource != "")&&(sDoc != ""))
				{
					bLoadRec = true;
					bAdd = false;
					// Setting txtSource fires txtSource_TextChanged, which may put a freshly
					// generated number into txtDoc. Assigning txtDoc afterwards replaces that with
					// the requested number, so these two lines must stay in this order.
					txtSource.Text = sSource;
					txtDoc.Text = sDoc;
				}

				if(!LoadTable())
					this.Close();

				if(bLoadRec)
				{
					LoadRec();
					// Tab 1 is the "Approved Info" page, the second tab added in
					// InitializeComponent; it is shown only for an existing record.
					uTab.Tabs[1].Visible = true;
					cboStatus.Enabled = bApproval;
					rtbAppRemark.Enabled = bApproval;
				}
				else
					uTab.Tabs[1].Visible = false;		

				// Fills the approver combo with user names. SavePRHdr later maps the chosen name
				// back to a user_id.
				SetUserCbo();

				// When bAdd is false, AddMode does not reopen the tables because the three keys
				// are set. When true, it reopens empty tables and applies defaults.
				AddMode(bAdd);

				SetMainGrid();
			}

			catch(Exception ex)
			{
				ce.common.StdMsgBox.GeneralErr(ex.Source+"\n"+ex.Message,"FormLoad");
			}
		}
		#endregion

		#region User Defined Function

		#region SqlEsc
		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
		/// O'Neil becomes O''Neil. A null value yields an empty string.
		/// </summary>
		private static string SqlEsc(string value)
		{
			if(value == null)
				return "";
			return value.Replace("'","''");
		}
		#endregion

		#region SetUI
		/// <summary>
		/// Applies the shared standard styling. Every button gets an icon from the 32-pixel image
		/// list except butSource, which gets index 0 of the 16-pixel list, and txtSource and txtDoc
		/// get the mandatory-field colour.
		/// </summary>
		private void SetUI()
		{
			ce.common.StandardUI.SetFrmPro(this);
			ce.common.StandardUI.SetLblUsrPro(ref lblTitle);
			ce.common.StandardUI.SetLblUsrPro(ref lblUser);
			ce.common.StandardUI.SetLblModePro(ref lblMode);

			ce.common.StandardUI.SetBtnPro(ref butLookup, 
											ref ce.common.frmImage.ImgLst32,
											(int)ce.common.frmImage.eImg32.Lookup);
			ce.common.StandardUI.SetBtnPro(ref butNew, 
											ref ce.common.frmImage.ImgLst32,
											(int)ce.common.frmImage.eImg32.Add);
			ce.common.StandardUI.SetBtnPro(ref butSave, 
											ref ce.common.frmImage.ImgLst32,
											(int)ce.common.frmImage.eImg32.Save);
			ce.common.StandardUI.SetBtnPro(ref butDelete, 
											ref ce.common.frmImage.ImgLst32,
											(int)ce.common.frmImage.eImg32.Delete);
			ce.common.StandardUI.SetBtnPro(ref butExit, 
											ref ce.common.frmImage.ImgLst32,
											(int)ce.common.frmImage.eImg32.Exit);
			ce.common.StandardUI.SetBtnPro(ref butAdd, 
											ref ce.common.frmImage.ImgLst32,
											(int)ce.common.frmImage.eImg32.AddLine);
			ce.common.StandardUI.SetBtnPro(ref butInsert, 
											ref ce.common.frmImage.ImgLst32,
											(int)ce.common.frmImage.eImg32.Insert);
			ce.common.StandardUI.SetBtnPro(ref butRemove, 
											ref ce.common.frmImage.ImgLst32,
											(int)ce.common.frmImage.eImg32.Remove);
			ce.common.StandardUI.SetBtnPro(ref butSource, 
											ref ce.common.frmImage.ImgLst16,
											0);

			Control[] ctrl = {txtSource,txtDoc};
			ce.common.StandardUI.SetMandatoryField(ref ctrl,ce.common.StandardUI.clrMand);

			Label[] lbl = {lblSource};
			ce.common.StandardUI.SetLblPro(ref lbl);

			Control[] gb = {gbDoc,gbDate,
							gbMain,gbCondition,
							groupBox1,gbUG};
			ce.common.StandardUI.SetGBPro(ref gb);
			ce.common.StandardUI.SetUGrid(ref ugItm);
			ce.common.StandardUI.SetUDropDown(ref uddProduct);
			ce.common.StandardUI.SetUDropDown(ref uddVendor);
			ce.common.StandardUI.SetDtpPro(ref dtpTrxDate);
			ce.common.StandardUI.SetDtpPro(ref dtpReqDate);
			ce.common.StandardUI.SetDtpPro(ref dtpApproved);
		}
		#endregion

		#region LoadTable
		/// <summary>
		/// Opens, in order, the Source and Product master tables for the profile branch, the
		/// user_login table, the vendor-product list and the PRHdr/PRItm tables. A failure in any
		/// of the first three shows an error and returns false at once. The value returned
		/// otherwise comes from OpenTrxTb, the last assignment to bSuccess.
		/// </summary>
		private bool LoadTable()
		{
			bool bSuccess = false;
			try
			{
				if(!ce.fin.finMasterLib.MasterOpenTb.Source(ce.common.Profile.pBranch))
				{
					ce.common.StdMsgBox.OpenTableErr(
						ce.common.ceSqlMethod.sqlFinance.GetErrorMsg,
						ce.fin.finMasterLib.MasterTBName.Source);
					return bSuccess;
				}

				if(!ce.fin.finMasterLib.MasterOpenTb.Product(ce.common.Profile.pBranch))
				{
					ce.common.StdMsgBox.OpenTableErr(
						ce.common.ceSqlMethod.sqlFinance.GetErrorMsg,
						ce.fin.finMasterLib.MasterTBName.product);
					return bSuccess;
				}

				//User_Login
				string sSQL = "Select * From user_login order by user_id";
				ce.common.CommonAdapter.SetUser_LoginAdapter();
				if(!ce.common.ceSqlMethod.sqlMaster.OpenTable("user_login",
					sSQL,
					ref ce.common.CommonAdapter.ds,
					ref ce.common.CommonAdapter.adUser_Login))
				{
					ce.common.StdMsgBox.OpenTableErr(
						ce.common.ceSqlMethod.sqlMaster.GetErrorMsg,
						"user_login");
					return bSuccess;
				}

				bSuccess = LoadVen_ProdTable("");

				bSuccess = OpenTrxTb();
			}

			catch(Exception ex)
			{
				ce.common.StdMsgBox.GeneralErr(ex.Source+"\n"+ex.Message,"LoadTable");
				bSuccess = false;
			}

			return bSuccess;
		}
		#endregion

		#region OpenTrxTb
		/// <summary>
		/// In new-document mode, "top 0" returns the table schema with no rows, so new rows can be
		/// added with the right columns. Otherwise the query selects the one document keyed by the
		/// profile branch and the current text-box values, with items ordered by line_no. The grid
		/// is rebound to PRItm each time.
		/// </summary>
		private bool OpenTrxTb()
		{
			string sSQL = "";
			
			if(bAdd)
				sSQL = "Select top 0 * from PRHdr";
			else
				sSQL = "Select * from PRHdr where branch = '"+SqlEsc(ce.common.Profile.pBranch)+
					"' AND source = '"+SqlEsc(txtSource.Text)+
					"' and doc_no = '"+SqlEsc(txtDoc.Text)+"'";
			ce.fin.apLib.APAdapter.SetPRHdrAdapter();
			if(!ce.common.ceSqlMethod.sqlFinance.OpenTable("PRHdr",sSQL,ref ds,
							ref ce.fin.apLib.APAdapter.adPRHdr))
			{
				ce.common.StdMsgBox.OpenTableErr(
					ce.common.ceSqlMethod.sqlFinance.GetErrorMsg,
					"PRHdr");
				return false;
			}

			if(bAdd)
				sSQL = "Select top 0 * from PRItm";
			else
				sSQL = "Select * from PRItm where branch = '"+SqlEsc(ce.common.Profile.pBranch)+
					"' AND source = '"+SqlEsc(txtSource.Text)+
					"' and doc_no = '"+SqlEsc(txtDoc.Text)+"' order by line_no ASC";

			ce.fin.apLib.APAdapter.SetPRItmAdapter();
			if(!ce.common.ceSqlMethod.sqlFinance.OpenTable("PRItm",sSQL,ref ds,
							ref ce.fin.apLib.APAdapter.adPRItm))
			{
				ce.common.StdMsgBox.OpenTableErr(
					ce.common.ceSqlMethod.sqlFinance.GetErrorMsg,
					"PRItm");
				return false;
			}
			
			ugItm.DataSource = ds.Tables["PRItm"];

			return true;
		}
		#endregion

		#region LoadVen_ProdTable
		/// <summary>
		/// Fills "VenProd" in MasterAdapter.ds with vendor-product rows joined to vendor names for
		/// the profile branch. With an empty pCode the whole branch list loads. With pCode "P1",
		/// the clause " and Vendor_Product.prod_code = 'P1'" limits it to vendors of that product.
		/// </summary>
		private bool LoadVen_ProdTable(string pCode)
		{
			bool bSuccess = false;
			try
			{
				string sSQL = "";
				string sCode = "";
				if(pCode != "")
					sCode = " and Vendor_Product.prod_code = '"+SqlEsc(pCode)+"'";

				sSQL = "SELECT Vendor.name, Vendor_Product.prod_code, Vendor_Product.vendor, "+
				" Vendor_Product.unit_price, Vendor_Product.rate, "+
				"Vendor_Product.curr, Vendor_Product.prod_descr FROM "+
				ce.fin.finMasterLib.MasterTBName.Vendor_Product+" INNER JOIN "+
				" Vendor ON Vendor_Product.branch = Vendor.branch AND"+
				" Vendor_Product.vendor = Vendor.code " + 
				" where Vendor_Product.branch = '"+
				SqlEsc(ce.common.Profile.pBranch)+"'"+sCode+
				" order by vendor_Product.vendor ";
				
				ce.fin.finMasterLib.MasterAdapter.SetGeneralAdapter();
				if(!ce.common.ceSqlMethod.sqlFinance.OpenTable("VenProd",
					sSQL,
					ref ce.fin.finMasterLib.MasterAdapter.ds,
					ref ce.fin.finMasterLib.MasterAdapter.adGeneral))
				{
					ce.common.StdMsgBox.OpenTableErr(
						ce.common.ceSqlMethod.sqlFinance.GetErrorMsg,
						"VenProd");
					return false;
				}
			}

			catch(Exception ex)
			{
				ce.common.StdMsgBox.GeneralErr(ex.Source+"\n"+ex.Message,"LoadTable");
				bSuccess = false;
			}

			return bSuccess;
		}
		#endregion

		#region SetMainGrid
		/// <summary>
		/// Binds each drop-down and attaches it to a grid column as its ValueList, so those cells
		/// pick from it. Both store and show the code column: product "code" and VenProd "vendor".
		/// </summary>
		private void SetMainGrid()
		{
			uddProduct.DataSource = ce.fin.finMasterLib.MasterAdapter.ds.Tables[ce.fin.finMasterLib.MasterTBName.product];
			uddProduct.DisplayLayout.Bands[0].Columns["code"].Width = 120;
			uddProduct.DisplayLayout.Bands[0].Columns["code"].Header.Caption = "Code";
			uddProduct.ValueMember = "code";
			uddProduct.DisplayMember = "code";
			ugItm.DisplayLayout.Bands[0].Columns["prod_code"].ValueList = uddProduct;

			uddVendor.DataSource = ce.fin.finMasterLib.MasterAdapter.ds.Tables["VenProd"];
			uddVendor.DisplayLayout.Bands[0].Columns["vendor"].Width = 120;
			uddVendor.DisplayLayout.Bands[0].Columns["vendor"].Header.Caption = "Vendor";
			uddVendor.ValueMember = "vendor";
			uddVendor.DisplayMember = "vendor";
			ugItm.DisplayLayout.Bands[0].Columns["vendor"].ValueList = uddVendor;
		}
		#endregion

		#region SetUserCbo
		/// <summary>
		/// Appends one item per user_login row, in the user_id order of the load query; it runs
		/// once from frmPR_Load.
		/// </summary>
		private void SetUserCbo()
		{
			DataRow[] dr = ce.common.CommonAdapter.ds.Tables["user_login"].Select();
			foreach (DataRow r in dr)
				cboUser.Items.Add(r["name"]);
		}
		#endregion

		#region AddMode
		/// <summary>
		/// Assigning bAdd first matters: the OpenTrxTb call below reads it to choose between the
		/// empty-schema query and the keyed query.
		/// </summary>
		private void AddMode(bool Add)
		{
			bAdd = Add;
			DataRow dr=null;
			bool bEnableButSV = true;

			// The transaction tables are reopened for a new document, and otherwise only when the
			// form was not started on a given record, whose tables were loaded in form load.
			if(Add || ((sBranch == "")&&(sSource == "")&&(sDoc == "")))
				OpenTrxTb();

			// InitRec clears txtSource, then LoadDefaultValue sets it to the default AP source.
			// That change fires txtSource_TextChanged, which fetches the next document number into
			// txtDoc.
			if(Add)
			{
				butSave.Enabled = true;
				lblMode.Text = ce.common.StdLblMode.New;
				InitRec();
				LoadDefaultValue();
				uTab.Tabs[1].Visible = false;
			}
			else
			{
				lblMode.Text = ce.common.StdLblMode.Edit;	
				butDelete.Enabled = !Add;		
	
				// Looks up the loaded header by the text-box keys. If it is missing, the method
				// returns early with the save and delete buttons and the key fields left as they
				// were.
				if(!ce.common.DataUtil.FindRec(ref dr,
					ds.Tables["PRHdr"],
					"source = '"+txtSource.Text+
					"' and doc_no = '"+txtDoc.Text+"'"))
				{
					ce.common.StdMsgBox.GeneralInformation(
						ce.common.DataUtil.errMsg,"FindRec");
					return;
				}

				if(dr!=null)
				{
					// Only a pending ("P") requisition can be saved or deleted; an approved ("A")
					// or rejected ("R") one disables both buttons.
					if(dr["approved_status"].ToString()=="P")
						bEnableButSV = true;
					else
						bEnableButSV = false;
				}

				butSave.Enabled = bEnableButSV;
				butDelete.Enabled = bEnableButSV;
			}

			// The key fields and the source lookup can be changed only on a new document, so an
			// existing record keeps its key.
			butSource.Enabled = Add;
			txtSource.ReadOnly = !Add;
			txtDoc.ReadOnly = !Add;
		}
		#endregion

		#region InitRec
		private void InitRec()
		{
			txtSource.Text = "";
			txtDoc.Text = "";
			lblSource.Text = "";
			rtbRemark.Text = "";
		}
		#endregion

		#region LoadDefaultValue
		/// <summary>
		/// Index 0 of cboStatus is "Pending". Setting cboUser to index 0 requires SetUserCbo to
		/// have added at least one user.
		/// </summary>
		private void LoadDefaultValue()
		{
			dtpTrxDate.Value = DateTime.Today;
			dtpReqDate.Value = DateTime.Today;
			txtSource.Text = ce.fin.finLib.DefaultAP.APPOSource;
			optUrgent.Checked = true;
			cboUser.SelectedIndex = 0;
			cboStatus.SelectedIndex = 0;
		}
		#endregion

		#endregion

		#region Event

		#region ButExit
		private void butExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Grid Event
		#region ugItm_InitializeLayout
		/// <summary>
		/// The key columns are hidden because SavePRItm fills them from the form, and line_no only
		/// orders the rows. The captions set here are matched by the two cell-list handlers below.
		/// </summary>
		private void ugItm_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns["branch"].Hidden = true;
			e.Layout.Bands[0].Columns["source"].Hidden = true;
			e.Layout.Bands[0].Columns["doc_no"].Hidden = true;
			e.Layout.Bands[0].Columns["line_no"].Hidden = true;
				
			e.Layout.Bands[0].Columns["prod_code"].Header.Caption = "Product Code";
			e.Layout.Bands[0].Columns["prod_code"].Width = 100;
			
			e.Layout.Bands[0].Columns["prod_descr"].Header.Caption = "Description";
			e.Layout.Bands[0].Columns["prod_descr"].Width = 300;

			e.Layout.Bands[0].Columns["qty"].Header.Caption = "Quantity";
			e.Layout.Bands[0].Columns["qty"].Width = 100;
			e.Layout.Bands[0].Columns["qty"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

			e.Layout.Bands[0].Columns["vendor"].Header.Caption = "Vendor";
			e.Layout.Bands[0].Columns["vendor"].Width = 100;

		}
		#endregion

		#region ugItm_AfterCellListCloseUp
		/// <summary>
		/// Dispatches on the header caption set in ugItm_InitializeLayout, so renaming "Product
		/// Code" there stops the description lookup. Choosing a product copies its master
		/// description into prod_descr.
		/// </summary>
		private void ugItm_AfterCellListCloseUp(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			if(e.Cell.Text=="")
				return;

			switch (e.Cell.Column.Header.Caption)
			{
				case "Product Code"	:
					if(uddProduct==null)
						return;
					e.Cell.Row.Cells["prod_descr"].Value = 
						ce.fin.finMasterLib.MasterGetDescr.Product(ce.common.Profile.pBranch,e.Cell.Text);
					break;
			}
		}
		#endregion

		#region ugItm_AfterRowInsert
		private void ugItm_AfterRowInsert(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			// A row added through the grid itself takes its line number from DataUtil.GetMaxLineNo
			// over PRItm, the same call butAdd_Click uses.
			e.Row.Cells["line_no"].Value = ce.common.DataUtil.GetMaxLineNo(ds.Tables["PRItm"],"line_no");
		}
		#endregion

		#region uddProduct_InitializeLayout
		/// <summary>
		/// The column names come from the product master table; only code and descr stay visible.
		/// </summary>
		private void uddProduct_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns["branch"].Hidden = true;
			e.Layout.Bands[0].Columns["gl_code"].Hidden = true;

			e.Layout.Bands[0].Columns["code"].Header.Caption = "Product Code";
			e.Layout.Bands[0].Columns["code"].Width = 100;

			e.Layout.Bands[0].Columns["descr"].Header.Caption = "Description";
			e.Layout.Bands[0].Columns["descr"].Width = 300;
		}
		#endregion

		#region uddVendor_InitializeLayout
		/// <summary>
		/// The columns are those of the VenProd query in LoadVen_ProdTable; only the vendor code
		/// and name stay visible.
		/// </summary>
		private void uddVendor_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns["prod_code"].Hidden = true;
			e.Layout.Bands[0].Columns["prod_descr"].Hidden = true;
			e.Layout.Bands[0].Columns["curr"].Hidden = true;
			e.Layout.Bands[0].Columns["rate"].Hidden = true;
			e.Layout.Bands[0].Columns["unit_price"].Hidden = true;
			
			e.Layout.Bands[0].Columns["vendor"].Header.Caption = "Vendor Code";
			e.Layout.Bands[0].Columns["vendor"].Width = 100;

			e.Layout.Bands[0].Columns["name"].Header.Caption = "Name";
			e.Layout.Bands[0].Columns["name"].Width = 150;
		}
		#endregion

		#region ugItm_BeforeCellListDropDown
		/// <summary>
		/// Before the vendor list opens, VenProd is requeried for the row's product code so that
		/// only vendors of that product are offered. An empty product code reloads every vendor of
		/// the branch.
		/// </summary>
		private void ugItm_BeforeCellListDropDown(object sender, Infragistics.Win.UltraWinGrid.CancelableCellEventArgs e)
		{
			string sCode;
			switch (e.Cell.Column.Header.Caption)
			{
				case "Vendor":
					if(uddProduct==null)
						return;
					sCode = e.Cell.Row.Cells["prod_code"].Text;
					LoadVen_ProdTable(sCode);
					break;
			}
		}
		#endregion
		#endregion

		#region TextBox Event

		#region txtSource_TextChanged
		/// <summary>
		/// This runs on every change, including the programmatic ones from InitRec,
		/// LoadDefaultValue and the lookups. A non-empty description means the code is a known AP
		/// source, and only then is a new document number fetched into txtDoc.
		/// </summary>
		private void txtSource_TextChanged(object sender, System.EventArgs e)
		{
			lblSource.Text = 
				ce.fin.finMasterLib.MasterGetDescr.Source(
					ce.common.Profile.pBranch,txtSource.Text,"AP");
			if(lblSource.Text != "")
			{
				string sNewDoc = "";
				if(ce.fin.finLib.SqlUtil.GetNewDocNo(ref sNewDoc,
					txtSource.Text))
					txtDoc.Text = sNewDoc;
			}
		}
		#endregion

		#endregion

		#region Button Event

		#region butSource_Click
		private void butSource_Click(object sender, System.EventArgs e)
		{
			// A chosen source is written to txtSource, which fires txtSource_TextChanged and so
			// refreshes the description and document number.
			if(ce.fin.finMasterLib.MasterLookupTb.Source(ce.common.Profile.pBranch,"AP")) 
				txtSource.Text = ce.fin.finMasterLib.MasterLookupTb.sReturn;		
		}
		#endregion

		#region butRemove_Click
		private void butRemove_Click(object sender, System.EventArgs e)
		{
			// The grid marks the selected rows deleted in PRItm; the database rows are removed at
			// the next UpdateAllTb.
			this.ugItm.DeleteSelectedRows(true);
		}
		#endregion
		
		#region butAdd_Click
		private void butAdd_Click(object sender, System.EventArgs e)
		{
			// A line can be added only when source and document number are filled and every
			// existing row has a product code.
			if(!this.ChkMustMandatory())
				return;

			DataRow dtrow = ds.Tables["PRItm"].NewRow();
			dtrow["branch"] = ce.common.Profile.pBranch;
			dtrow["source"] = txtSource.Text;
			dtrow["doc_no"] = txtDoc.Text;
			// The key is copied now so the row is complete, and SavePRItm overwrites it again at
			// save time with the final values.
			dtrow["line_no"]= ce.common.DataUtil.GetMaxLineNo(ds.Tables["PRItm"],"line_no");
			dtrow["qty"] = 1;
			ds.Tables["PRItm"].Rows.Add(dtrow);
		}
		#endregion

		#region butInsert_Click
		private void butInsert_Click(object sender, System.EventArgs e)
		{
			int intInsertAfterRow = 0;

			if(ugItm.ActiveRow != null)
				intInsertAfterRow = int.Parse(ugItm.ActiveRow.Cells["line_no"].Value.ToString());
			
			DataView dv;
			// Walking in descending order raises the largest number first, so each changed row
			// stays above the rest. The sort the loop relies on never shifts, and no two rows
			// share a number along the way.
			dv = new DataView(ds.Tables["PRItm"], "", "line_no DESC", DataViewRowState.CurrentRows);

			foreach (DataRowView r in dv)
			{
				if(int.Parse(r.Row["line_no"].ToString())>intInsertAfterRow)
				{
					r.Row["line_no"] = int.Parse(r.Row["line_no"].ToString())+1;
				}
				else
					break;
			}
	
			DataRow dtrow = ds.Tables["PRItm"].NewRow();
			dtrow["branch"] = ce.common.Profile.pBranch;
			dtrow["source"] = txtSource.Text;
			dtrow["doc_no"] = txtDoc.Text;
			dtrow["line_no"]= intInsertAfterRow + 1;
			dtrow["qty"] = 1;
			ds.Tables["PRItm"].Rows.Add(dtrow);

			// The grid is rebound to the view sorted ascending so the new row appears at its
			// position instead of at the end; OpenTrxTb later rebinds it to the table.
			dv.Sort = "Line_no ASC";
			dv.RowStateFilter= DataViewRowState.CurrentRows;
			ugItm.DataSource = dv;
			ugItm.Rows.Refresh(Infragistics.Win.UltraWinGrid.RefreshRow.FireInitializeRow);
		}
		#endregion

		#region butNew_Click
		private void butNew_Click(object sender, System.EventArgs e)
		{
			// Switches to a new document, reopens the master, lookup and transaction tables
			// through LoadTable, then resets the default values.
			AddMode(true);
			LoadTable();
			LoadDefaultValue();
		}
		#endregion

		#region butLookup_Click
		private void butLookup_Click(object sender, System.EventArgs e)
		{
			// Clearing these keys makes AddMode(false) below reopen PRHdr/PRItm with the selected
			// document, because AddMode reopens only when they are all empty.
			sBranch = "";
			sSource = "";
			sDoc = "";

			DataRow selectedRow = null;
			string dept = "";

			// The current user's department, read from user_login, limits which requisitions the
			// lookup dialog offers.
			if(!ce.common.DataUtil.FindRec(
					ref selectedRow,
					ce.common.CommonAdapter.ds.Tables["user_login"], "user_id = '"+ce.common.Profile.pUser+"'"))
			{
				ce.common.StdMsgBox.GeneralInformation(ce.common.DataUtil.errMsg,"FindRec");
				return;
			}
			dept = selectedRow["dept"].ToString();

			ce.fin.finLib.frmULookupDoc lookup = new ce.fin.finLib.frmULookupDoc("PR",dept);
			lookup.ShowDialog();

			if(lookup.bSelected)
			{
				// As in form load, source is set before doc so the number generated by
				// txtSource_TextChanged is replaced by the selected one.
				txtSource.Text = lookup.sSelected[0];
				txtDoc.Text = lookup.sSelected[1];
				AddMode(false);
				LoadRec();
			}
		}
		#endregion

		#region LoadRec
		/// <summary>
		/// Fills the header controls from the first PRHdr row and does nothing when no row is
		/// loaded. The item lines need no copying because the grid is bound to PRItm.
		/// </summary>
		private void LoadRec()
		{
			try
			{
				DataRow dr=null;

				if(ds.Tables["PRHdr"].Rows.Count > 0)
				{
					dr = ds.Tables["PRHdr"].Rows[0];
					{
						//hdr
						dtpTrxDate.Value = ce.common.ConvertUtil.ConvertObjToDateTime(dr["trx_date"]);
						dtpReqDate.Value = ce.common.ConvertUtil.ConvertObjToDateTime(dr["req_date"]);					
						rtbRemark.Text = dr["remark"].ToString();
						// approved_by holds a user_id that is shown as that user's name; the combo
						// is left blank when no user_login row matches.
						DataRow[] approver = ce.common.CommonAdapter.ds.Tables["user_login"].Select("user_id = '" + dr["approved_by"].ToString().Replace("'", "''") + "'");
						cboUser.Text = approver.Length > 0 ? approver[0]["name"].ToString() : "";
						
						// The condition codes U, D and O map to the three radio buttons; any other
						// value leaves all three unchecked.
						string sType = dr["condition"].ToString();
						optUrgent.Checked = false;
						optDirect.Checked = false;
						optOthers.Checked = false;
						switch (sType)
						{
							case "U": optUrgent.Checked = true;
								break;
							case "D": optDirect.Checked = true;
								break;
							case "O": optOthers.Checked = true;
								break;
						}
						
						string sStatus = dr["approved_status"].ToString();
						// P, A and R map to combo indexes 0, 1 and 2, matching the item order
						// Pending, Approve, Reject; any other code leaves the selection unchanged.
						switch (sStatus)
						{
							case "P":
								cboStatus.SelectedIndex = 0;
								break;
							case "A":
								cboStatus.SelectedIndex = 1;
								break;
							case "R":
								cboStatus.SelectedIndex = 2;
								break;
						}

						dtpApproved.Value = ce.common.ConvertUtil.ConvertStrToDateTime(dr["approved_on"].ToString());
						rtbAppRemark.Text = dr["approved_Remark"].ToString();
					}	
				}
			}

			catch(Exception ex)
			{
				ce.common.StdMsgBox.GeneralErr(ex.Source+"\n"+ex.Message,"LoadRec");
			}
		}
		#endregion
		
		#region butDelete_Click
		/// <summary>
		/// Deletion applies only to a saved document; after success the form switches to a new
		/// document.
		/// </summary>
		private void butDelete_Click(object sender, System.EventArgs e)
		{
			if(bAdd)
				return;
			
			if(!ce.common.StdMsgBox.DeleteConfirm())
				return;

			if(DeleteRec())
			{
				ce.common.StdMsgBox.DeleteSuccess();
				AddMode(true);
				LoadDefaultValue();
			}
		}
		#endregion

		#region DeleteRec
		/// <summary>
		/// Both steps only mark rows deleted in ds, header first and then its items; nothing
		/// reaches the database until UpdateAllTb. Because bAdd is false here, UpdateAllTb leaves
		/// the source tables alone.
		/// </summary>
		private bool DeleteRec()
		{
			bool bSuccess = false;
			try
			{

				if(!this.DeletePRHdr())
					return bSuccess;

				if(!this.DeletePRItm())
					return bSuccess;

				bSuccess = this.UpdateAllTb();
			}

			catch(Exception ex)
			{
				ce.common.StdMsgBox.UpdateError("DeleteRec",ex.Source+"\n"+ex.Message);
				bSuccess = false;
			}

			return bSuccess;
		}
		#endregion

		#region DeletePR_Itm
		/// <summary>
		/// Marks every PRItm row whose key matches the profile branch and the current text boxes,
		/// skipping rows already marked deleted.
		/// </summary>
		private bool DeletePRItm()
		{
			bool bSuccess = false;
			try
			{
				DataRow dr=null;
				string sSortFilter = " branch ='"+ce.common.Profile.pBranch+"'"+
					" and source = '"+txtSource.Text +"'"+
					" and doc_no='"+txtDoc.Text+"'";
				DataRow[] selectedRow = ds.Tables["PRItm"].Select(sSortFilter);
				if(selectedRow.Length>0)
				{
					for(int i=0;i<selectedRow.Length;i++)
					{
						dr = selectedRow[i];
						if(dr.RowState==DataRowState.Deleted)
							continue;
						dr.Delete();
					}
				}

				bSuccess = true;
			}

			catch(Exception ex)
			{
				bSuccess = false;
				ce.common.StdMsgBox.GeneralErr(ex.Source+"\n"+ex.Message,"DeletePRItm");
			}

			return bSuccess;
		}
		#endregion

		#region DeletePR_Hdr
		private bool DeletePRHdr()
		{
			bool bSuccess = false;
			try
			{
				// When no header row is loaded, the indexer throws; the error is shown and false
				// is returned.
				ds.Tables["PRHdr"].Rows[0].Delete();
				bSuccess = true;
					
			}

			catch(Exception ex)
			{
				ce.common.StdMsgBox.GeneralErr(ex.Source+"\n"+ex.Message,"DeletePRHdr");
				bSuccess = false;
			}

			return bSuccess;	
		}
		#endregion

		#region ChkMustMandatory
		/// <summary>
		/// The item check compares against DBNull.Value.ToString(), which is an empty string. An
		/// empty or null product code in any row fails and puts focus on butAdd.
		/// </summary>
		private bool ChkMustMandatory()
		{
			if(txtSource.Text=="")
				return ce.common.StdMsgBox.MandatoryFail(ref txtSource,"Source");

			else if(txtDoc.Text=="")
				return ce.common.StdMsgBox.MandatoryFail(ref txtDoc,"Doc No");

			string sProdCode = "";

			foreach (Infragistics.Win.UltraWinGrid.UltraGridRow r in ugItm.Rows)
			{
				sProdCode = r.Cells["prod_code"].Value.ToString();
				if(sProdCode==System.DBNull.Value.ToString())
					return ce.common.StdMsgBox.MandatoryFail(ref butAdd,"Product Code");
			}		
			return true;
		}
		#endregion

		#region butSave_Click
		/// <summary>
		/// Asks for confirmation before validating. After a successful save the form switches to a
		/// new document.
		/// </summary>
		private void butSave_Click(object sender, System.EventArgs e)
		{		
			if(!ce.common.StandardMsgBox.SaveConfirmation())
				return;

			if(!ChkMustMandatory())
				return;

			if(SaveRec())
			{
				ce.common.StdMsgBox.SaveSuccess();
				AddMode(true);
			}
		}
		#endregion

		#region SaveRec
		/// <summary>
		/// The order matters. ChkPrimary may replace txtDoc with a new number, and only afterwards
		/// do SavePRItm and SavePRHdr copy the key into the rows. Items and header therefore always
		/// carry the final document number.
		/// </summary>
		private bool SaveRec()
		{
			bool bSuccess = false;
			try
			{			
				if(bAdd)
					if(!ChkPrimary())
						return bSuccess;

				if(!SavePRItm())
					return bSuccess;

				if(!SavePRHdr())
					return bSuccess;

				bSuccess = UpdateAllTb();
			}

			catch(Exception ex)
			{
				ce.common.StdMsgBox.UpdateError("SaveRec",ex.Source+"\n"+ex.Message);
				bSuccess = false;
			}

			return bSuccess;
		}
		#endregion

		#region ChkPrimary
		/// <summary>
		/// Asks SqlUtil.ChkDocNoPrimary about the branch, source and document number for AP. When
		/// bChange comes back false, an empty sNewDocNo means the key already exists and the save
		/// stops. Otherwise the user may accept sNewDocNo, which then replaces txtDoc. When bChange
		/// is true, the current number is kept.
		/// </summary>
		private bool ChkPrimary()
		{
			bool bSuccess = false;
			
			string sNewDocNo = "";
			bool bChange = false;

			try
			{
				if(!ce.fin.finLib.SqlUtil.ChkDocNoPrimary(ce.common.Profile.pBranch,
					txtSource.Text,txtDoc.Text,"","AP",
					ref sNewDocNo,ref bChange))
				{
					ce.common.StdMsgBox.GeneralInformation(
						ce.fin.finLib.SqlUtil.sErrMsg,"ChkDocNoPrimary");
					return bSuccess;
				}
						
				if(!bChange)
				{
					if(sNewDocNo=="")
					{
						ce.common.StdMsgBox.PrimaryKeyExist("Document No");
						return bSuccess;
					}

					if(!ce.common.StdMsgBox.UseNewDoc(sNewDocNo))
						return bSuccess;
					else
						txtDoc.Text = sNewDocNo;
				}

				bSuccess = true;
			}

			catch(Exception ex)
			{
				ce.common.StdMsgBox.GeneralErr(ex.Source+"\n"+ex.Message,"ChkPrimary");
				bSuccess = false;
			}
			
			return bSuccess;
		}
		#endregion

		#region SavePR_Itm
		/// <summary>
		/// Stamps the current key on every live item row. Deleted rows are skipped because reading
		/// or writing their fields throws.
		/// </summary>
		private bool SavePRItm()
		{
			bool bSuccess = false;
			try
			{
				for(int i =0;i<ds.Tables["PRItm"].Rows.Count;i++)
				{
					if(ds.Tables["PRItm"].Rows[i].RowState==DataRowState.Deleted)
						continue;

					ds.Tables["PRItm"].Rows[i]["branch"] = ce.common.Profile.pBranch;
					ds.Tables["PRItm"].Rows[i]["source"] = txtSource.Text;
					ds.Tables["PRItm"].Rows[i]["doc_no"] = txtDoc.Text;
				}
				bSuccess = true;
			}

			catch(Exception ex)
			{
				bSuccess = false;
				ce.common.StdMsgBox.GeneralErr(ex.Source+"\n"+ex.Message,"SavePRItm");
			}
			return bSuccess;
		}
		#endregion

		#region SavePR_Hdr
		private bool SavePRHdr()
		{
			bool bSuccess = false;
			try
			{
				#region Hdr Table
				DataRow dr = null;
				// A new header starts pending ("P"), requested by the current user, with ready and
				// process set to 0. An existing document reuses its single loaded row.
				if(ds.Tables["PRHdr"].Rows.Count == 0)
				{
					dr = ds.Tables["PRHdr"].NewRow();
					dr["branch"] = ce.common.Profile.pBranch;
					dr["source"] = txtSource.Text;
					dr["doc_no"] = txtDoc.Text;
					dr["request_by"] = ce.common.Profile.pUser;
					dr["approved_status"] = "P";
					dr["ready"] = 0;
					dr["process"] = 0;
				}
				else
					dr = ds.Tables["PRHdr"].Rows[0];

				dr["trx_date"] = dtpTrxDate.Value;
				dr["req_date"] = dtpReqDate.Value;
				dr["remark"] = rtbRemark.Text;

				DataRow foundRow = null;
				// The approver name chosen in the combo is mapped back to its user_id, and that
				// user's department becomes the header's dept; an unknown name stops the save.
				if(!ce.common.DataUtil.FindRec(
					ref foundRow,
					ce.common.CommonAdapter.ds.Tables["user_login"], "name = '"+cboUser.Text+"'"))
				{
					ce.common.StdMsgBox.GeneralInformation(ce.common.DataUtil.errMsg,"FindRec");
					return false;
				}
				dr["approved_by"] = foundRow["user_id"];
				dr["dept"] = foundRow["dept"];

				// Any state other than Urgent or Direct Offer, including none checked, is stored
				// as "O".
				if(optUrgent.Checked.Equals(true))
					dr["condition"] = "U";
				else
					if(optDirect.Checked.Equals(true))
					dr["condition"] = "D";
				else
					dr["condition"] = "O";

				// For a record opened directly, status index 0, 1 or 2 becomes P, A or R. The
				// approver is replaced by the current user, and today's date is recorded.
				if(bLoadRec)
				{
					switch (cboStatus.SelectedIndex)
					{
						case 0:
							dr["approved_status"] = "P";
							break;
						case 1:
							dr["approved_status"] = "A";
							break;
						case 2:
							dr["approved_status"] = "R";
							break;
					}

					dr["approved_by"] = ce.common.Profile.pUser;
					dr["approved_remark"] = rtbAppRemark.Text;
					dr["approved_on"] = DateTime.Today;
				}

				// The new row is added only at the end, so this count is still zero exactly when
				// the row was created above.
				if(ds.Tables["PRHdr"].Rows.Count == 0)
					ds.Tables["PRHdr"].Rows.Add(dr);
				#endregion

				bSuccess = true;
			}

			catch(Exception ex)
			{
				ce.common.StdMsgBox.GeneralErr(ex.Source+"\n"+ex.Message,"SavePRHdr");
				bSuccess = false;
			}

			return bSuccess;
		}
		#endregion

		#region UpdateAllTb
		/// <summary>
		/// Runs every write in one finance transaction: items first, then the header, then, for a
		/// new document, the Source table and, if loaded, the source auto-number table from
		/// MasterAdapter.ds. Any failed write or exception rolls the whole transaction back and
		/// returns false.
		/// </summary>
		private bool UpdateAllTb()
		{
			bool bSuccess = false;
			try
			{
				try
				{
					ce.common.ceSqlMethod.sqlFinance.BeginTrans();

					ce.common.ComSqlUtil.SetTrans(ref ce.fin.apLib.APAdapter.adPRItm, ce.common.ceSqlMethod.sqlFinance.GetTransaction,
						true,true,true);
					ce.common.ComSqlUtil.SetTrans(ref ce.fin.apLib.APAdapter.adPRHdr, ce.common.ceSqlMethod.sqlFinance.GetTransaction,
						true, true, true);
		
					// The source adapters join the transaction only for new documents, because
					// only then does UpdateAllTb write those tables below.
					if(bAdd)
					{
						ce.common.ComSqlUtil.SetTrans(ref ce.fin.finMasterLib.MasterAdapter.adSource,
							ce.common.ceSqlMethod.sqlFinance.GetTransaction,
							false,true,false);
						if(ce.fin.finMasterLib.MasterAdapter.adSourceAutoNo!=null)
							ce.common.ComSqlUtil.SetTrans(ref ce.fin.finMasterLib.MasterAdapter.adSourceAutoNo,
								ce.common.ceSqlMethod.sqlFinance.GetTransaction,
								true,true,false);
					}

					if(!ce.common.ceSqlMethod.sqlFinance.UpdateTable("PRItm",ref ce.fin.apLib.APAdapter.adPRItm,
						ref ds))
					{
						ce.common.ceSqlMethod.sqlFinance.RollbackTrans();
						ce.common.StdMsgBox.UpdateError("PRItm",ce.common.ceSqlMethod.sqlFinance.GetErrorMsg);
						return bSuccess;
					}

					if(!ce.common.ceSqlMethod.sqlFinance.UpdateTable("PRHdr",ref ce.fin.apLib.APAdapter.adPRHdr,
						ref ds))
					{
						ce.common.ceSqlMethod.sqlFinance.RollbackTrans();
						ce.common.StdMsgBox.UpdateError("PRHdr",ce.common.ceSqlMethod.sqlFinance.GetErrorMsg);
						return bSuccess;
					}

					if(bAdd)
					{
						if(!ce.common.ceSqlMethod.sqlFinance.UpdateTable(
							ce.fin.finMasterLib.MasterTBName.Source,
							ref ce.fin.finMasterLib.MasterAdapter.adSource,
							ref ce.fin.finMasterLib.MasterAdapter.ds))
						{
							ce.common.ceSqlMethod.sqlFinance.RollbackTrans();
							ce.common.StdMsgBox.UpdateError("Source",
								ce.common.ceSqlMethod.sqlFinance.GetErrorMsg);
							return bSuccess;
						}
						
						if(ce.fin.finMasterLib.MasterAdapter.ds.Tables.Contains(
						ce.fin.finMasterLib.MasterTBName.sourceAutoNo))
						{
							if(!ce.common.ceSqlMethod.sqlFinance.UpdateTable(
								ce.fin.finMasterLib.MasterTBName.sourceAutoNo,
								ref ce.fin.finMasterLib.MasterAdapter.adSourceAutoNo,
								ref ce.fin.finMasterLib.MasterAdapter.ds))
							{
								ce.common.ceSqlMethod.sqlFinance.RollbackTrans();
								ce.common.StdMsgBox.UpdateError("SourceAutoNo",
									ce.common.ceSqlMethod.sqlFinance.GetErrorMsg);
								return bSuccess;
							}
						}
					}
		
					ce.common.ceSqlMethod.sqlFinance.CommitTrans();
			
					bSuccess = true;
				}

				catch(Exception ex)
				{
					ce.common.ceSqlMethod.sqlFinance.RollbackTrans();
					ce.common.StdMsgBox.GeneralErr(ex.Source+"\n"+ex.Message,"UpdateAllTb");
					bSuccess = false;
				}
			}

			finally
			{
				// The finally block detaches the transaction from every adapter it was attached
				// to, on every path, including the early returns after a rollback.
				ce.common.ComSqlUtil.FreeTrans(ref ce.fin.apLib.APAdapter.adPRHdr);
				ce.common.ComSqlUtil.FreeTrans(ref ce.fin.apLib.APAdapter.adPRItm);
				
				if(bAdd)
				{
					ce.common.ComSqlUtil.FreeTrans(ref ce.fin.finMasterLib.MasterAdapter.adSource);
					if(ce.fin.finMasterLib.MasterAdapter.adSourceAutoNo!=null)
						ce.common.ComSqlUtil.FreeTrans(ref ce.fin.finMasterLib.MasterAdapter.adSourceAutoNo);
				}
			}
			return bSuccess;
		}
		#endregion
		#endregion
		#endregion
	}
}
