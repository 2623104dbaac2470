/*
 * Lets a user pick unposted AP batches for the current branch and post their completed documents
 * to the general ledger in one run. LoadTrxTb fills the shared DataSet ds with the APBatch list
 * and a copy of the matching document headers (ApHdr_Clone). It relates the two on branch and
 * batch number and binds the batch table to the grid, so each batch row expands to its documents.
 * On Transfer, SelectCloseDoc turns ticked batches into ticked documents and writes the
 * batch-table changes, CloseDoc posts each ticked document through PostGL and collects failures in
 * ErrMsgLst, and LoadTrxTb reloads the list. Print hands the collected failures to a separate
 * error form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using ceCommon = ra.ce.common;
using ceSqlMethod = ra.ce.common.ceSqlMethod;
using APLib = ra.ce.fin.finLib;

namespace ra.ce.fin.ap
{
	public class frmClosingPRByBatch : System.Windows.Forms.Form
	{
		public SolvoRio.BRINENOMarineSys.Access.AccessRights rights = new SolvoRio.BRINENOMarineSys.Access.AccessRights();
		public int Option;
		/// <summary>
		/// MDI parent given to the error-report form opened by butPrint_Click.
		/// </summary>
		public Form parentForm = null;
		public Form fMdi;

		/// <summary>
		/// Holds the APBatch, ApHdr and ApHdr_Clone tables and the "Relation" between batches and
		/// headers; every loader and handler below reads or writes these tables by name.
		/// </summary>
		System.Data.DataSet ds = new DataSet();
		/// <summary>
		/// Collects one entry per document that failed to post. Nothing in this form clears it, so
		/// its count covers every failure since the form was opened.
		/// </summary>
		ra.ce.fin.finLib.ClosingErrMsgLst ErrMsgLst = new ra.ce.fin.finLib.ClosingErrMsgLst();
		/// <summary>
		/// Running count and amount sum of marked documents, shown in lblSelected and lblSAmount;
		/// reset to zero by LoadTrxTb, btnMark_Click and btnUnmark_Click.
		/// </summary>
		int totalMark = 0;
		Double totalMarkAmt = 0;

		#region "Windows Form Variable"
		private System.Windows.Forms.ToolTip ttpCtrl;
		private System.Windows.Forms.GroupBox gbxDateFilter;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbxDateType;
		private System.Windows.Forms.CheckBox chkByDate;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.DateTimePicker udteDateFr;
        private System.Windows.Forms.DateTimePicker udteDateTo;
		private Infragistics.Win.UltraWinGrid.UltraGrid ug;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label8;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		#endregion

		#region "Windows Form Controls"
		private System.Windows.Forms.Label lblTxt;
		private Infragistics.Win.Misc.UltraButton butFilter;
		private Infragistics.Win.Misc.UltraButton butClose;
		private Infragistics.Win.Misc.UltraButton butOK;
		private Infragistics.Win.Misc.UltraButton butPrint;
		internal System.Windows.Forms.Label lblTitle;
		/// <summary>
		/// Order matters: Filtering treats index 0 as the document date and any other selection as
		/// the transaction date, and LoadDefaultValue selects index 0.
		/// </summary>
		private string[] DateTypeLst = {"Doc Date","Trx Date"};
        /// <summary>
        /// Working copy of ApHdr that carries the extra Select flag and is the child side of the
        /// relation the grid shows.
        /// </summary>
        private System.Data.DataTable dtApHdrClone = new DataTable();

        private GroupBox groupBox2;
        private Label lblTotal;
        private Label lblSelected;
        private Label lblDAmount;
        private Label lblSAmount;
        private Infragistics.Win.Misc.UltraButton btnUnmark;
        private Infragistics.Win.Misc.UltraButton btnMark;

		#endregion

		public frmClosingPRByBatch()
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
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmClosingPRByBatch));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.butClose = new Infragistics.Win.Misc.UltraButton();
            this.butPrint = new Infragistics.Win.Misc.UltraButton();
            this.butOK = new Infragistics.Win.Misc.UltraButton();
            this.ttpCtrl = new System.Windows.Forms.ToolTip(this.components);
            this.gbxDateFilter = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.butFilter = new Infragistics.Win.Misc.UltraButton();
            this.chkByDate = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.udteDateTo = new System.Windows.Forms.DateTimePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.udteDateFr = new System.Windows.Forms.DateTimePicker();
            this.cbxDateType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ug = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.lblTxt = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblSAmount = new System.Windows.Forms.Label();
            this.lblDAmount = new System.Windows.Forms.Label();
            this.lblSelected = new System.Windows.Forms.Label();
            this.lblTotal = new System.Windows.Forms.Label();
            this.btnUnmark = new Infragistics.Win.Misc.UltraButton();
            this.btnMark = new Infragistics.Win.Misc.UltraButton();
            this.gbxDateFilter.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ug)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // butClose
            // 
            this.butClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            this.butClose.Appearance = appearance1;
            this.butClose.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPButton;
            this.butClose.ImageSize = new System.Drawing.Size(20, 20);
            this.butClose.Location = new System.Drawing.Point(792, 584);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(78, 35);
            this.butClose.TabIndex = 172;
            this.butClose.Text = "Close";
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // butPrint
            // 
            this.butPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            this.butPrint.Appearance = appearance2;
            this.butPrint.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPButton;
            this.butPrint.ImageSize = new System.Drawing.Size(20, 20);
            this.butPrint.Location = new System.Drawing.Point(712, 584);
            this.butPrint.Name = "butPrint";
            this.butPrint.Size = new System.Drawing.Size(78, 35);
            this.butPrint.TabIndex = 174;
            this.butPrint.Text = "Print";
            this.butPrint.Click += new System.EventHandler(this.butPrint_Click);
            // 
            // butOK
            // 
            this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            this.butOK.Appearance = appearance3;
            this.butOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPButton;
            this.butOK.ImageSize = new System.Drawing.Size(20, 20);
            this.butOK.Location = new System.Drawing.Point(632, 584);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(78, 35);
            this.butOK.TabIndex = 175;
            this.butOK.Text = "Transfer";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // gbxDateFilter
            // 
            this.gbxDateFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxDateFilter.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                         this.groupBox1});
            this.gbxDateFilter.Location = new System.Drawing.Point(8, 32);
            this.gbxDateFilter.Name = "gbxDateFilter";
            this.gbxDateFilter.Size = new System.Drawing.Size(864, 76);
            this.gbxDateFilter.TabIndex = 104;
            this.gbxDateFilter.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.BackColor = System.Drawing.Color.AliceBlue;
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.butFilter,
                                                                                    this.chkByDate,
                                                                                    this.label8,
                                                                                    this.udteDateTo,
                                                                                    this.label7,
                                                                                    this.label6,
                                                                                    this.udteDateFr,
                                                                                    this.cbxDateType,
                                                                                    this.label1});
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(848, 64);
            this.groupBox1.TabIndex = 158;
            this.groupBox1.TabStop = false;
            // 
            // butFilter
            // 
            this.butFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            this.butFilter.Appearance = appearance4;
            this.butFilter.ButtonStyle = Infragistics.Win.UIElementButtonStyle.PopupBorderless;
            this.butFilter.ImageSize = new System.Drawing.Size(20, 20);
            this.butFilter.Location = new System.Drawing.Point(760, 27);
            this.butFilter.Name = "butFilter";
            this.butFilter.Size = new System.Drawing.Size(80, 32);
            this.butFilter.TabIndex = 171;
            this.butFilter.Text = "Filter";
            this.butFilter.Click += new System.EventHandler(this.butFilter_Click);
            // 
            // chkByDate
            // 
            this.chkByDate.BackColor = System.Drawing.Color.LightSteelBlue;
            this.chkByDate.Location = new System.Drawing.Point(8, 8);
            this.chkByDate.Name = "chkByDate";
            this.chkByDate.Size = new System.Drawing.Size(88, 16);
            this.chkByDate.TabIndex = 152;
            this.chkByDate.Text = "Date Search ";
            this.chkByDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkByDate.CheckedChanged += new System.EventHandler(this.chkByDate_CheckedChanged);
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.BackColor = System.Drawing.Color.LightSteelBlue;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.White;
            this.label8.Location = new System.Drawing.Point(3, 8);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(840, 16);
            this.label8.TabIndex = 151;
            // 
            // udteDateTo
            // 
            this.udteDateTo.Location = new System.Drawing.Point(352, 32);
            this.udteDateTo.Name = "udteDateTo";
            this.udteDateTo.Size = new System.Drawing.Size(112, 20);
            this.udteDateTo.TabIndex = 157;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(168, 32);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(32, 21);
            this.label7.TabIndex = 3;
            this.label7.Text = "From";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(320, 32);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(24, 21);
            this.label6.TabIndex = 4;
            this.label6.Text = "To";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udteDateFr
            // 
            this.udteDateFr.Location = new System.Drawing.Point(208, 32);
            this.udteDateFr.Name = "udteDateFr";
            this.udteDateFr.Size = new System.Drawing.Size(112, 20);
            this.udteDateFr.TabIndex = 156;
            // 
            // cbxDateType
            // 
            this.cbxDateType.Location = new System.Drawing.Point(48, 32);
            this.cbxDateType.Name = "cbxDateType";
            this.cbxDateType.Size = new System.Drawing.Size(112, 21);
            this.cbxDateType.TabIndex = 154;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 21);
            this.label1.TabIndex = 155;
            this.label1.Text = "By";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ug
            // 
            this.ug.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ug.Cursor = System.Windows.Forms.Cursors.Default;
            this.ug.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.ug.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ug.Location = new System.Drawing.Point(8, 112);
            this.ug.Name = "ug";
            this.ug.Size = new System.Drawing.Size(864, 408);
            this.ug.TabIndex = 107;
            this.ug.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ug_CellChange);
            this.ug.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ug_InitializeLayout);
            // 
            // lblTxt
            // 
            this.lblTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTxt.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            this.lblTxt.ForeColor = System.Drawing.Color.Red;
            this.lblTxt.Location = new System.Drawing.Point(10, 16);
            this.lblTxt.Name = "lblTxt";
            this.lblTxt.Size = new System.Drawing.Size(406, 32);
            this.lblTxt.TabIndex = 108;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(880, 32);
            this.lblTitle.TabIndex = 176;
            this.lblTitle.Text = "     AP - Closing";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.lblSAmount,
                                                                                    this.lblDAmount,
                                                                                    this.lblSelected,
                                                                                    this.lblTotal,
                                                                                    this.lblTxt});
            this.groupBox2.Location = new System.Drawing.Point(8, 520);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(864, 56);
            this.groupBox2.TabIndex = 177;
            this.groupBox2.TabStop = false;
            // 
            // lblSAmount
            // 
            this.lblSAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSAmount.Location = new System.Drawing.Point(640, 34);
            this.lblSAmount.Name = "lblSAmount";
            this.lblSAmount.Size = new System.Drawing.Size(208, 16);
            this.lblSAmount.TabIndex = 110;
            this.lblSAmount.Text = "Selected Amount     : ";
            // 
            // lblDAmount
            // 
            this.lblDAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDAmount.Location = new System.Drawing.Point(424, 34);
            this.lblDAmount.Name = "lblDAmount";
            this.lblDAmount.Size = new System.Drawing.Size(208, 16);
            this.lblDAmount.TabIndex = 109;
            this.lblDAmount.Text = "Total Amount     : ";
            // 
            // lblSelected
            // 
            this.lblSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSelected.Location = new System.Drawing.Point(640, 13);
            this.lblSelected.Name = "lblSelected";
            this.lblSelected.Size = new System.Drawing.Size(200, 16);
            this.lblSelected.TabIndex = 1;
            this.lblSelected.Text = "Selected Document : ";
            // 
            // lblTotal
            // 
            this.lblTotal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTotal.Location = new System.Drawing.Point(424, 13);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(200, 16);
            this.lblTotal.TabIndex = 0;
            this.lblTotal.Text = "Total Document : ";
            // 
            // btnUnmark
            // 
            this.btnUnmark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUnmark.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPButton;
            this.btnUnmark.ImageSize = new System.Drawing.Size(20, 20);
            this.btnUnmark.Location = new System.Drawing.Point(552, 584);
            this.btnUnmark.Name = "btnUnmark";
            this.btnUnmark.Size = new System.Drawing.Size(78, 35);
            this.btnUnmark.TabIndex = 178;
            this.btnUnmark.Text = "Unmark All";
            this.btnUnmark.Click += new System.EventHandler(this.btnUnmark_Click);
            // 
            // btnMark
            // 
            this.btnMark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMark.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            this.btnMark.ImageSize = new System.Drawing.Size(20, 20);
            this.btnMark.Location = new System.Drawing.Point(472, 584);
            this.btnMark.Name = "btnMark";
            this.btnMark.Size = new System.Drawing.Size(78, 35);
            this.btnMark.TabIndex = 179;
            this.btnMark.Text = "Mark All";
            this.btnMark.Click += new System.EventHandler(this.btnMark_Click);
            // 
            // frmClosingPRByBatch
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(880, 630);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnMark,
                                                                          this.btnUnmark,
                                                                          this.groupBox2,
                                                                          this.lblTitle,
                                                                          this.ug,
                                                                          this.gbxDateFilter,
                                                                          this.butPrint,
                                                                          this.butClose,
                                                                          this.butOK});
            this.MinimumSize = new System.Drawing.Size(664, 300);
            this.Name = "frmClosingPRByBatch";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AP - Closing";
            this.Load += new System.EventHandler(this.frmInvPreparation_Load);
            this.gbxDateFilter.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ug)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

		#region "Form OnLoad Event Handler"
		private void frmInvPreparation_Load(object sender, System.EventArgs e)
		{
			// SetCboDateType must run before LoadDefaultValue, because selecting index 0 needs the
			// items, and both must run before LoadMasterTb, whose call to LoadTrxTb reads the
			// combo selection through Filtering.
			SetUI();
			SetCboDateType();
			LoadDefaultValue();
			if(!LoadMasterTb())		Close();
		}

		/// <summary>
		/// Opens the Chart, Source, Vendor and SaleCode master tables for the current branch in
		/// that order, stopping at the first failure with a message naming that step; on success it
		/// loads the batch and header data. A false return makes the load handler close the form.
		/// </summary>
		private bool LoadMasterTb()
		{
			try
			{
				if(!finMasterLib.MasterOpenTb.Chart(ceCommon.Profile.pBranch))
				{ceCommon.StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg,"MasterOpenTb.Chart");return false;}

				if(!finMasterLib.MasterOpenTb.Source(ceCommon.Profile.pBranch))
				{ceCommon.StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg,"MasterOpenTb.Source");return false;}

				// The Vendor master must be open before the grid is bound, because
				// ug_InitializeLayout builds the supplier name list from it.
				if(!finMasterLib.MasterOpenTb.Vendor(ceCommon.Profile.pBranch))
				{ceCommon.StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg,"MasterOpenTb.Vendor");return false;}

				if(!finMasterLib.MasterOpenTb.SaleCode(ceCommon.Profile.pBranch))
				{ceCommon.StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg,"MasterOpenTb.SaleCode");return false;}
				LoadTrxTb();

				return true;
			}
			catch(System.Exception ex)
			{ceCommon.StdMsgBox.GeneralErr(ex.TargetSite.ToString() + "\n" + ex.Source +"\n" + ex.Message,"OpenMasterTb");
				return false;
			}
		}

		private bool LoadTrxTb()
		{
			// Reads the branch's batches that are still unposted; after a transfer, batches set to
			// posted drop out of this list.
			if(!ceSqlMethod.sqlFinance.OpenTable("APBatch",GenerateBatchSql(), ref ds))
			{
				ceCommon.StdMsgBox.GeneralErr(ceSqlMethod.sqlFinance.GetErrorMsg,"APBatch");
				return false;
			}

			DataColumn dcSelect;
			// The Select column is added only once, because later reloads refill the same table;
			// every row starts unticked.
			if(!ds.Tables["APBatch"].Columns.Contains("Select"))
			{
				dcSelect = new DataColumn("Select",System.Type.GetType("System.Boolean"));
				ds.Tables["APBatch"].Columns.Add(dcSelect);
			}

			foreach(DataRow dr in ds.Tables["APBatch"].Rows)
			{
				dr["Select"] = false;
			}
			                    
			// Headers come from GenerateHdrSql, so they are limited to completed documents of the
			// branch and, when date search is on, to the chosen date range.
			if(!ceSqlMethod.sqlFinance.OpenTable("ApHdr",GenerateHdrSql("ApHdr"), ref ds))
			{
				ceCommon.StdMsgBox.GeneralErr(ceSqlMethod.sqlFinance.GetErrorMsg,"ApHdr");
				return false;
			}
            // On the first load the copy itself becomes ApHdr_Clone in ds. On later loads the
            // existing table is emptied and the new rows are merged into it by table name, so the
            // table object stays the same.
            if (!ds.Tables.Contains("ApHdr_Clone"))
            {
                dtApHdrClone = ds.Tables["ApHdr"].Copy();
                dtApHdrClone.TableName = "ApHdr_Clone";
                ds.Tables.Add(dtApHdrClone);
            }
            else
            {
                dtApHdrClone = ds.Tables["ApHdr"].Copy();
                dtApHdrClone.TableName = "ApHdr_Clone";
                ds.Tables["ApHdr_Clone"].Clear();
                ds.Tables["ApHdr_Clone"].DataSet.Merge(dtApHdrClone);
            }

            // The merged copy has no Select column, so the column is added only when the table is
            // first created; rows merged in later get their flag set to false by the loop below.
            if (!ds.Tables["ApHdr_Clone"].Columns.Contains("Select"))
            {
                dcSelect = new DataColumn("Select", System.Type.GetType("System.Boolean"));
                ds.Tables["ApHdr_Clone"].Columns.Add(dcSelect);
            }
            // Sums the header amounts for the total label, e.g. amounts 100 and 250.5 give 350.5;
            // zero amounts are skipped because they add nothing.
            Double amt = 0;
            foreach (DataRow dr in ds.Tables["ApHdr_Clone"].Rows)
            {
                dr["Select"] = false;
                if (ceCommon.ConvertUtil.ConvertStrToDouble(dr["amount"].ToString()) != 0)
                    amt += ceCommon.ConvertUtil.ConvertStrToDouble(dr["amount"].ToString());
            }
			// The relation is built before binding so the grid gets the header rows as a second
			// band under each batch.
			SetTableRelation();
			ug.DataSource = ds.Tables["APBatch"];
			ug.DataBind();

			// Every reload starts with no marked documents, matching the Select flags just reset
			// to false.
			totalMark = 0;
			totalMarkAmt = 0;
			// The totals count every row in ApHdr_Clone, including headers whose batch is not in
			// the unposted list and so appear under no batch row.
			this.lblTotal.Text = "Total Document : " + ds.Tables["ApHdr_Clone"].Rows.Count.ToString();
			this.lblDAmount.Text = "Total Amount     : " + amt.ToString();
			this.lblSelected.Text = "Selected Document : " + totalMark.ToString();
			this.lblSAmount.Text = "Selected Amount     : " + totalMarkAmt.ToString();
			return true;
		}

		/// <summary>
		/// Builds the header query from a template in which every "tbname" is replaced by the given
		/// table name. Vendor is selected twice: the grid turns "vendor" into a supplier name
		/// through a value list, while "vencode" keeps the raw code that CloseDoc passes to PostGL.
		/// </summary>
		private string GenerateHdrSql(string tbname)
		{
            string rtn = "SELECT tbname.branch as branch,tbname.batch_no as batch_no, tbname.source AS source, tbname.doc_no AS doc_no, tbname.doc_date AS doc_date , tbname.trx_date as trx_date ,tbname.amount AS amount, tbname.curr AS curr, tbname.rate AS rate , tbname.vendor AS vendor, tbname.vendor AS vencode "
                            + " FROM tbname "
                            + " WHERE " + Filtering(tbname)
                            + " order by tbname.doc_date ";
			rtn =	rtn.Replace("tbname",tbname);
			return rtn;
		}

		private string Filtering(string tb)
		{
			string rtn = "";
			// Always restricts to the current branch and to completed documents; the date range is
			// appended only when date search is ticked.
			rtn = " (branch = '" + ceCommon.Profile.pBranch + "') and (completed = 1) ";
			if(chkByDate.Checked.Equals(true))
			{
				string DateFilter;
				// Relies on the combo having a selection, which LoadDefaultValue and the
				// DropDownList style in SetUI ensure; "?" stands for the table name and is
				// replaced further down.
				if(cbxDateType.SelectedItem.ToString() == DateTypeLst[0]) DateFilter = "?.doc_date"; else DateFilter = "?.trx_date";
				// Both dates are written as text in dd/MMM/yyyy form, and the range includes both
				// ends.
				rtn = rtn + " AND " + DateFilter + ">='" + udteDateFr.Value.ToString("dd/MMM/yyyy") + "' AND " + DateFilter + ""
					+ "<='" + udteDateTo.Value.ToString("dd/MMM/yyyy") + "'";
			}

			// Removes an "AND" only when it starts within the first five characters of the clause,
			// so a condition string that begins with it still gives a valid WHERE.
			string sSrcStr = "AND";
			int SrcInt = rtn.IndexOf(sSrcStr); 
			if(SrcInt > -1 && SrcInt < 5) 
				rtn = rtn.Remove(SrcInt,sSrcStr.Length);
			rtn = rtn.Replace("?",tb) ;
			return rtn;
		}

		/// <summary>
		/// Clearing first keeps the list from doubling if this is called again.
		/// </summary>
		private void SetCboDateType()
		{
			if(cbxDateType.Items.Count > 0) cbxDateType.Items.Clear();
			foreach(string cboItem in this.DateTypeLst)				cbxDateType.Items.Add(cboItem);
		}
		#endregion

		#region "Set Ctrl"
		private void SetUI()
		{
			ceCommon.StandardUI.SetLblUsrPro(ref lblTitle);

			//Grid setting
			ceCommon.StandardUI.SetUGrid(ref ug);

			//Control Setting
			ceCommon.StandardUI.SetDtpPro(ref udteDateFr);
			ceCommon.StandardUI.SetDtpPro(ref udteDateTo);
			ttpCtrl.SetToolTip(udteDateFr,ceCommon.SystemSetting.DateFormat);
			ttpCtrl.SetToolTip(udteDateTo,ceCommon.SystemSetting.DateFormat);

			//Color Scheme Setting
			this.BackColor 	= System.Drawing.Color.Gainsboro;
			this.chkByDate.BackColor = System.Drawing.Color.LightSteelBlue;
			this.chkByDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.gbxDateFilter.BackColor = System.Drawing.Color.AliceBlue;

			// DropDownList stops free text, so SelectedItem is always one of the DateTypeLst
			// entries.
			this.cbxDateType.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		/// <summary>
		/// Resets the filter to the document date over the range returned by GetFirstDay and
		/// GetLastDay for today. CloseDoc also calls it after a transfer, so the reload that
		/// follows uses these values.
		/// </summary>
		private void LoadDefaultValue()
		{
			this.cbxDateType.SelectedItem = DateTypeLst[0];
			this.cbxDateType.SelectedIndex = 0;
			this.udteDateFr.Value = ceCommon.CommonUtil.GetFirstDay(System.DateTime.Today);
			this.udteDateTo.Value = ceCommon.CommonUtil.GetLastDay(System.DateTime.Today);
			// Called directly so the date controls' enabled state matches the checkbox without
			// waiting for a change event.
			chkByDate_CheckedChanged(null,null);
		}

		/// <summary>
		/// Disables the whole filter group while a transfer runs, so the filter cannot change
		/// mid-process.
		/// </summary>
		private void EnabledMode(bool InProcess)
		{
			gbxDateFilter.Enabled = !InProcess;
		}

		/// <summary>
		/// Filtering reads the date type and range only while this box is checked, so disabling
		/// them here matches what the query uses.
		/// </summary>
		private void chkByDate_CheckedChanged(object sender, System.EventArgs e)
		{
			this.cbxDateType.Enabled = chkByDate.Checked;
			this.udteDateFr.Enabled 	= chkByDate.Checked;
			this.udteDateTo.Enabled 	= chkByDate.Checked;
		}

		/// <summary>
		/// Posts every document whose Select flag is true in ApHdr_Clone; these flags are set by
		/// SelectCloseDoc, so it must run first. Failures go to ErrMsgLst and lblTxt shows their
		/// count; if nothing is selected, only a message is shown.
		/// </summary>
		private void CloseDoc()
		{
			try
			{
				EnabledMode(true);
                DataRow[] drSelDoc = null;
                drSelDoc = ds.Tables["ApHdr_Clone"].Select("[Select] = true");
				if(drSelDoc.Length > 0)
				{
					for(int i = 0; i < drSelDoc.Length; i++)
					{
						string recBranch = drSelDoc[i]["branch"].ToString();
						string recSource = drSelDoc[i]["source"].ToString();

						string recDocNo = drSelDoc[i]["doc_no"].ToString();
                        string recVendor = drSelDoc[i]["vencode"].ToString();
						PostGL postGL = new PostGL();
						// A failure on one document is recorded and the loop goes on, so one bad
						// document never stops the others. Its batch stays open to be transferred
						// again.
						if(!postGL.Start(recBranch,recSource,recDocNo,recVendor))
						{
							// Sets the document's batch back to unposted, undoing a 'Y' that
							// UpdateBatchTable may have written, so the batch is listed again
							// after the reload.
							ceCommon.ceSqlMethod.sqlFinance.Db.Command("update APBatch set postedyn = 'N' where branchid = @p0 and batchno = @p1", recBranch, drSelDoc[i]["batch_no"].ToString()).ExecuteNonQuery();
							finLib.ClosingErrMsg tmpErrMsg = new finLib.ClosingErrMsg();
							tmpErrMsg.source = recSource;
							tmpErrMsg.doc_no  = recDocNo;
							tmpErrMsg.Descr	  = postGL.errMsg;
							ErrMsgLst.Add(tmpErrMsg);
						}
					}
					// Because ErrMsgLst is never reset, this count and the message also include
					// failures from earlier transfers in the same session.
					if(ErrMsgLst.Count>0)
					{
						this.lblTxt.Text = "There are " + ErrMsgLst.Count.ToString() +
							" documents encountered error while posting. Please view the error reports for detail.";
						lblTxt.Visible = true;
					}
					else
					{
						this.lblTxt.Text = "";
						lblTxt.Visible = false;
					}

					ceCommon.StdMsgBox.GeneralInformation("Transfering process completed.","Information");
					// Resets the filter fields; the caller's LoadTrxTb then reloads with these
					// defaults.
					LoadDefaultValue();
				}
				else
				{
					ceCommon.StdMsgBox.GeneralInformation("No Document Selected.","Information");
				}
				EnabledMode(false);
			}
			catch(System.Exception ex)
			{ceCommon.StdMsgBox.GeneralErr(ex.Source +"\n" + ex.Message,"CloseDoc");}
		}

        /// <summary>
        /// Band 0 is the APBatch table and band 1 is ApHdr_Clone through the relation. Columns are
        /// looked up by name, so renaming a column in GenerateBatchSql or GenerateHdrSql means
        /// changing it here too.
        /// </summary>
        private void ug_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {

            ug.DisplayLayout.Bands[0].Columns["branchid"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["financeperiod"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["batchtotalamt"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["totaltrx"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["printedyn"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["createdby"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["postedyn"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["posteddate"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["postedby"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["datecreated"].Hidden = true;

            ug.DisplayLayout.Bands[0].Columns["Select"].Header.Caption = "Select";
            ug.DisplayLayout.Bands[0].Columns["Select"].Width = 20;
            ug.DisplayLayout.Bands[0].Columns["Select"].Header.VisiblePosition = 0;
            ug.DisplayLayout.Bands[0].Columns["Select"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit ;

            ug.DisplayLayout.Bands[0].Columns["BatchNo"].Header.Caption = "Batch No";
            ug.DisplayLayout.Bands[0].Columns["BatchNo"].Width = 50;
            ug.DisplayLayout.Bands[0].Columns["BatchNo"].Header.VisiblePosition = 1;

            ug.DisplayLayout.Bands[0].Columns["Description"].Header.Caption = "Description";
            ug.DisplayLayout.Bands[0].Columns["Description"].Width = 100;
            ug.DisplayLayout.Bands[0].Columns["Description"].Header.VisiblePosition = 2;

            // This loop makes every batch column read-only, including Select, which is why the
            // Select settings are applied again right after it.
            for (int i = 0; i < e.Layout.Bands[0].Columns.Count; i++)
                e.Layout.Bands[0].Columns[i].CellActivation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;

            // Re-enables editing on Select after the loop above; without this the user could not
            // tick a batch.
            ug.DisplayLayout.Bands[0].Columns["Select"].Header.Caption = "Select";
            ug.DisplayLayout.Bands[0].Columns["Select"].Width = 20;
            ug.DisplayLayout.Bands[0].Columns["Select"].Header.VisiblePosition = 0;
            ug.DisplayLayout.Bands[0].Columns["Select"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;

            ug.DisplayLayout.Bands[1].Columns["curr"].Hidden = true;
            ug.DisplayLayout.Bands[1].Columns["rate"].Hidden = true;
            ug.DisplayLayout.Bands[1].Columns["branch"].Hidden = true;
            ug.DisplayLayout.Bands[1].Columns["trx_date"].Hidden = true;
            ug.DisplayLayout.Bands[1].Columns["vencode"].Hidden = true;
            ug.DisplayLayout.Bands[1].Columns["batch_no"].Hidden = true;
            // The header-level Select flag is hidden, so the user ticks only at batch level and
            // SelectCloseDoc sets the header flags.
            ug.DisplayLayout.Bands[1].Columns["select"].Hidden = true;


            ug.DisplayLayout.Bands[1].Columns["source"].Header.Caption = "Source";
            ug.DisplayLayout.Bands[1].Columns["source"].Width = 50;

            ug.DisplayLayout.Bands[1].Columns["doc_no"].Header.Caption = "Doc No";
            ug.DisplayLayout.Bands[1].Columns["doc_no"].Width = 100;

            Infragistics.Win.ValueList VendorVlist = new Infragistics.Win.ValueList();
            String vCode = "";
            String vName = "";
            DataRow drSCode = null;

            // Maps each vendor code to its name so the vendor column shows the supplier name while
            // the stored value stays the code.
            if (finMasterLib.MasterAdapter.ds.Tables[finMasterLib.MasterTBName.Vendor].Rows.Count > 0)
            {
                for (int i = 0; i < finMasterLib.MasterAdapter.ds.Tables[finMasterLib.MasterTBName.Vendor].Rows.Count; i++)
                {
                    drSCode = finMasterLib.MasterAdapter.ds.Tables[finMasterLib.MasterTBName.Vendor].Rows[i];
                    vCode = drSCode["code"].ToString();
                    vName = drSCode["name"].ToString();
                    VendorVlist.ValueListItems.Add(vCode, vName);
                }
            }
            ug.DisplayLayout.Bands[1].Columns["vendor"].ValueList = VendorVlist;
            ug.DisplayLayout.Bands[1].Columns["vendor"].Header.Caption = "Supplier";
            ug.DisplayLayout.Bands[1].Columns["vendor"].Width = 150;

            ug.DisplayLayout.Bands[1].Columns["doc_date"].Header.Caption = "Doc Date";
            ug.DisplayLayout.Bands[1].Columns["doc_date"].Width = 70;
            ceCommon.UWinGridUtil.SetUColDateFormat(ug.DisplayLayout.Bands[1].Columns["doc_date"], "Doc Date", 50);


            ceCommon.UWinGridUtil.SetUColAmtFormat(ug.DisplayLayout.Bands[1].Columns["amount"], "Amount", 70);

            // All header columns, including the supplier list, are read-only.
            for (int i = 0; i < e.Layout.Bands[1].Columns.Count; i++)
                e.Layout.Bands[1].Columns[i].CellActivation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
            return;


        }

		private void butFilter_Click(object sender, System.EventArgs e)
		{
			LoadTrxTb();
		}

		/// <summary>
		/// The order is required: SelectCloseDoc turns ticked batches into ticked documents and
		/// updates the batch tables, CloseDoc posts those documents, and LoadTrxTb rebuilds the
		/// lists so posted batches drop out.
		/// </summary>
		private void butOK_Click(object sender, System.EventArgs e)
		{
            SelectCloseDoc();
            CloseDoc();
			LoadTrxTb();
		}

		private void butClose_Click(object sender, System.EventArgs e)
		{
			this.Close();		
		}

		/// <summary>
		/// Does nothing when there are no errors. Otherwise it passes the error list to a new
		/// report form, closes this form and shows the report as a child of parentForm.
		/// </summary>
		private void butPrint_Click(object sender, System.EventArgs e)
		{
			if(ErrMsgLst.Count == 0)
				return;
			Form fClosingErr = new finLib.frmClosingErr(ErrMsgLst);
			this.Close();
			fClosingErr.MdiParent = parentForm;
			fClosingErr.Show();			
		}

		/// <summary>
		/// Ticks every loaded header and recounts from zero, e.g. two headers of 100 and 250.5 give
		/// 2 documents and 350.5.
		/// </summary>
		private void btnMark_Click(object sender, System.EventArgs e)
		{
			totalMark = 0;
			totalMarkAmt = 0;
			// The header flags set here are cleared again by SelectCloseDoc at the start of a
			// transfer, so they change only the selection labels and not what Transfer posts.
			foreach(DataRow dr in ds.Tables["ApHdr_Clone"].Rows)
			{
				dr["Select"] = true;
				totalMark++;
				totalMarkAmt += ceCommon.ConvertUtil.ConvertStrToDouble(dr["amount"].ToString());
				this.lblSelected.Text = "Selected Document : " + totalMark.ToString();
				this.lblSAmount.Text = "Selected Amount     : " + totalMarkAmt.ToString();
			}
		}

		/// <summary>
		/// Clears only the header flags and counters; the batch ticks in the APBatch grid rows stay
		/// as they are.
		/// </summary>
		private void btnUnmark_Click(object sender, System.EventArgs e)
		{
			totalMark = 0;
			totalMarkAmt = 0;
			foreach(DataRow dr in ds.Tables["ApHdr_Clone"].Rows)
			{
				dr["Select"] = false;
			}
			this.lblSelected.Text = "Selected Document : " + totalMark.ToString();
			this.lblSAmount.Text = "Selected Amount     : " + totalMarkAmt.ToString();
		}

		private void ug_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			try
			{
			}
			catch(System.Exception ex)
			{ceCommon.StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message,"ug_CellChange");}
		}
        #endregion
        #region
        /// <summary>
        /// Lists the branch's batches with PostedYN 'N'; LoadTrxTb adds the Select column
        /// afterwards.
        /// </summary>
        private string GenerateBatchSql()
		{
			string rtn = "Select BranchID,BatchNo,FinancePeriod,Description,BatchTotalAmt,TotalTrx,PrintedYN,CreatedBY  ,DateCreated,PostedYN,PostedDate,PostedBy from APBatch where BranchID='" 
				+ ra.ce.common.Profile.pBranch + "' and PostedYN='N'";
           
			return rtn;
		}

		/// <summary>
		/// Links each batch to its headers by branch and batch number. The old relation is removed
		/// first because adding a second one with the same name would fail on reload.
		/// </summary>
		private void SetTableRelation()
		{
			if(ds.Relations.Contains("Relation")) 
				ds.Relations.Remove("Relation");

			DataColumn[] pcs = new DataColumn[2];
			pcs[0]=ds.Tables["APBatch"].Columns["branchid"];      
			pcs[1]=ds.Tables["APBatch"].Columns["batchno"];      
      
			DataColumn[] ccs = new DataColumn[2];
			ccs[0]=ds.Tables["APHdr_Clone"].Columns["branch"];      
			ccs[1]=ds.Tables["APHdr_Clone"].Columns["batch_no"];      
      
			// No constraints are created, so headers whose batch is not in the batch list are
			// allowed and simply show under no batch.
			ds.Relations.Add("Relation",pcs,ccs,false);
      
		}

        /// <summary>
        /// Puts into count the number of headers in the batch named by filter that are not
        /// completed. It returns false only when an exception is thrown, and that makes
        /// SelectCloseDoc stop.
        /// </summary>
        private bool CalculatePending(ref int count, string filter)
        {
            try
            {
                string cmdStr = "";
                // Quotes in the batch number are doubled so the value stays inside its literal,
                // and a null batch number becomes an empty string.
                cmdStr = "select count(doc_no) from APhdr where  completed <>'1' and branch='"
                    + ceCommon.Profile.pBranch + "' and batch_no='" + (filter ?? "").Replace("'", "''") + "'";
                if (!ceCommon.ceSqlMethod.sqlFinance.ExecuteScalarNumRec(cmdStr, ref count))
                {
                    ceCommon.StdMsgBox.GeneralInformation(ceCommon.ceSqlMethod.sqlFinance.GetErrorMsg, "PendingApproved");
                    return true;

                }
                return true;
            }

            catch (System.Exception ex)
            { ceCommon.StdMsgBox.GeneralErr(ex.TargetSite.ToString() + "\n" + ex.Source + "\n" + ex.Message, "OpenMasterTb"); return false; }
        }

        /// <summary>
        /// Updates the batch row and copies it into GLBatch. When count is above 0 only postedby is
        /// set and the batch stays unposted; when count is 0 it is also marked posted with today's
        /// date. Any failure shows a message and returns false.
        /// </summary>
        private bool UpdateBatchTable(int count, DataRow dr)
        {
            try
            {
                string cmdStr = "";
                double totalamt = 0;
                int totaltrx = 0;
                if (count > 0)
                {
                    cmdStr = "Update APbatch set postedby='" + ra.ce.common.Profile.pUser + "' where branchID='"
                         + dr["branchID"].ToString().Replace("'", "''") + "' and BatchNo='" + dr["batchno"].ToString().Replace("'", "''") + "' and FinancePeriod='"
                         + dr["FinancePeriod"].ToString().Replace("'", "''") + "'";
                    if (!ra.ce.common.ceSqlMethod.sqlFinance.ExecuteNonQuery(cmdStr))
                        {ra.ce.common.StdMsgBox.UpdateError("APbatch", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg);return false;}
                }

                if (count == 0)
                {
                    cmdStr = "Update APbatch set postedby='" + ra.ce.common.Profile.pUser + "',postedyn='Y',postedDate='" + System.DateTime.Today.ToString("MM/dd/yyyy") + "' where branchID='"
                        + dr["branchID"].ToString().Replace("'", "''") + "' and BatchNo='" + dr["batchno"].ToString().Replace("'", "''") + "' and FinancePeriod='"
                        + dr["FinancePeriod"].ToString().Replace("'", "''") + "'";
                    if (!ra.ce.common.ceSqlMethod.sqlFinance.ExecuteNonQuery(cmdStr))
                        { ra.ce.common.StdMsgBox.UpdateError("APbatch", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg); return false; }
                }

                // Blank total fields become 0; a non-blank value is parsed, e.g. "1500.50" becomes
                // 1500.5 and "3" becomes 3.
                if (dr["BatchTotalAmt"].ToString().Trim() != "")
                {
                    totalamt = System.Convert.ToDouble(dr["BatchTotalAmt"].ToString().Trim());
                }

                if (dr["Totaltrx"].ToString().Trim() != "")
                {
                    totaltrx = System.Convert.ToInt32(dr["TotalTrx"].ToString().Trim());
                }

                // The GLBatch row always starts with PostedYN 'N', whatever happened to the
                // APBatch row above.
                cmdStr = "INSERT INTO GLBatch (BranchID, BatchNo, FinancePeriod, Description,  BatchTotalAmt, TotalTrx," +
                " CreatedBy, DateCreated, PostedYN" +
                " ) VALUES ('" + dr["BranchID"].ToString().Trim().Replace("'", "''") + "', '" + dr["BatchNo"].ToString().Trim().Replace("'", "''") +
                "', '" + dr["FinancePeriod"].ToString().Trim().Replace("'", "''") + "', '" + dr["Description"].ToString().Trim().Replace("'", "''") + "',  " +
                totalamt + ", " +
                totaltrx + ", '" + dr["CreatedBy"].ToString().Trim().Replace("'", "''") +
                "','" + dr["DateCreated"] + "','N')";      
                if (!ra.ce.common.ceSqlMethod.sqlFinance.ExecuteNonQuery(cmdStr))
                    {ra.ce.common.StdMsgBox.UpdateError("GLbatch", ra.ce.common.ceSqlMethod.sqlFinance.GetErrorMsg);return false;}

                return true;

            }

            catch (System.Exception ex)
            { ra.ce.common.StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "UpdateBatchTable"); return false; }

        }
		#endregion       

        /// <summary>
        /// Turns batch ticks into header ticks for CloseDoc. For each ticked batch it counts the
        /// documents that are not completed, asks before going on when there are any, ticks the
        /// batch's headers and updates the batch tables. A batch the user declines keeps its
        /// headers unticked.
        /// </summary>
        private void SelectCloseDoc()
        {
            try
            {
                string criStr = "";
                // Clearing every header flag first means only the batch ticks decide what CloseDoc
                // posts; flags left by Mark All or an earlier run do not carry over.
                foreach (DataRow drDoc in ds.Tables["ApHdr_Clone"].Rows)
                    drDoc["Select"] = false;
                DataRow[] drSelDoc = ds.Tables["APBatch"].Select("[Select] = true");
                if (drSelDoc.Length > 0)
                {
                    for (int i = 0; i < drSelDoc.Length; i++)
                    {
                        int totalcount = 0;
                        string filter = drSelDoc[i]["batchno"].ToString();

                        // An exception while counting ends the whole selection. Batches already
                        // handled keep their ticked headers, so CloseDoc still posts them.
                        if (!CalculatePending(ref totalcount, filter)) return;

                        if (totalcount > 0)
                        {
                            if (System.Windows.Forms.DialogResult.Yes == (System.Windows.Forms.MessageBox.Show("Batch No :" + filter + " " + " still have " + totalcount + " pending document to be approved.Do you still want to proceed?", "Information", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question)))
                            {
                                // Quotes in the batch number are doubled for the DataTable filter
                                // expression.
                                DataRow[] drSelBatch = ds.Tables["APHdr_Clone"].Select("batch_no='" + filter.Replace("'", "''") + "'");

                                if (drSelBatch.Length > 0)
                                {
                                    foreach (DataRow drHdr in drSelBatch)
                                    {
                                        // Setting 1 on the Boolean column is stored as true, and
                                        // "select" finds the "Select" column because column names
                                        // are matched without regard to case.
                                        drHdr["select"] = 1;
                                    }                                   
                                }

                                // Batch-table changes are made before any document is posted;
                                // CloseDoc opens the batch again for a document that fails.
                                if (!UpdateBatchTable(totalcount, drSelDoc[i]))
                                {
                                    // Only this batch's headers are unticked before stopping;
                                    // headers of batches handled earlier stay ticked and are still
                                    // posted by CloseDoc.
                                    foreach (DataRow drHdr in drSelBatch) drHdr["select"] = false;
                                    return;
                                }
                            }
                        }

                        // With nothing pending, the batch is processed without asking, and
                        // UpdateBatchTable marks it posted.
                        if (totalcount == 0)
                        {
                            DataRow[] drSelBatch = ds.Tables["APHdr_Clone"].Select("batch_no='" + filter.Replace("'", "''") + "'");
                            if (drSelBatch.Length > 0)
                            {
                                foreach (DataRow drHdr in drSelBatch)
                                {
                                    drHdr["select"] = 1;
                                }
                            }

                            // A failed batch update unticks this batch's headers and stops,
                            // leaving the remaining ticked batches unprocessed.
                            if (!UpdateBatchTable(totalcount, drSelDoc[i]))
                            {
                                foreach (DataRow drHdr in drSelBatch) drHdr["select"] = false;
                                return;
                            }
                        }
                    }
                }

            }

            catch (System.Exception ex)
            { ceCommon.StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "SelectCloseDoc"); }
        }
  }
}
