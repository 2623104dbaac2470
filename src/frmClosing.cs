/*
 * Shows completed AP header documents for the current branch in a grid, lets the user tick some,
 * and posts each ticked document through PostGL when Transfer is pressed. On load the form styles
 * its controls, opens the chart, source, vendor and sale-code master tables, then queries ApHdr
 * with a WHERE clause built from the branch, an optional date range and an optional vendor code.
 * The result is copied into an ApHdr_Clone table, which gains a boolean Select column and is bound
 * to the grid. The count and amount of ticked rows live in two fields that the mark buttons, the
 * reload and the cell-change handler keep in step. Posting failures collect in an error list that
 * the Print button hands to a separate error form.
 */
using System;

using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;

using ra.ce.common;
using ra.ce.common.ceSqlMethod;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
    public class frmClosing : System.Windows.Forms.Form
    {
        #region Declaration
        public SolvoRio.BRINENOMarineSys.Access.AccessRights rights = new SolvoRio.BRINENOMarineSys.Access.AccessRights();
        public int Option;
        /// <summary>
        /// Becomes the MDI parent of the error form opened by the Print button.
        /// </summary>
        public System.Windows.Forms.Form parentForm = null;
        public System.Windows.Forms.Form fMdi;

        /// <summary>
        /// Holds the ApHdr query result and its ApHdr_Clone copy; the grid is bound to the copy,
        /// which is the only one with the Select column.
        /// </summary>
        private System.Data.DataSet ds = new System.Data.DataSet();
        /// <summary>
        /// Collects one entry per document whose posting failed; entries are only added in this
        /// form, so the count covers every transfer run since the form opened.
        /// </summary>
        private ra.ce.fin.finLib.ClosingErrMsgLst ErrMsgLst = new ra.ce.fin.finLib.ClosingErrMsgLst();

        /// <summary>
        /// Running count and amount of ticked rows: reset on each reload and by Unmark All, rebuilt
        /// by Mark All, and moved one row at a time by ug_CellChange.
        /// </summary>
        private int totalMark = 0;
        private double totalMarkAmt = 0;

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

        private System.Data.DataTable dtApHdrClone = new System.Data.DataTable();
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblTxt;
        private Infragistics.Win.Misc.UltraButton butFilter;
        private Infragistics.Win.Misc.UltraButton butClose;
        private Infragistics.Win.Misc.UltraButton butOK;
        private Infragistics.Win.Misc.UltraButton butPrint;
        internal System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.Label lblSelected;
        private System.Windows.Forms.Label lblDAmount;
        private System.Windows.Forms.Label lblSAmount;
        private Infragistics.Win.Misc.UltraButton btnUnmark;
        private Infragistics.Win.Misc.UltraButton btnMark;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtVen;
        private System.Windows.Forms.Button butVendLookup;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Order matters: Filtering treats the first entry as doc_date and any other entry as
        /// trx_date.
        /// </summary>
        string[] DateTypeLst = { "Doc Date", "Trx Date" };
        #endregion

        #region Constructor
        public frmClosing()
        {
            InitializeComponent();
        }
        #endregion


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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmClosing));
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            this.butClose = new Infragistics.Win.Misc.UltraButton();
            this.butPrint = new Infragistics.Win.Misc.UltraButton();
            this.butOK = new Infragistics.Win.Misc.UltraButton();
            this.ttpCtrl = new System.Windows.Forms.ToolTip(this.components);
            this.gbxDateFilter = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtVen = new System.Windows.Forms.TextBox();
            this.butVendLookup = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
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
            appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
            this.butClose.Appearance = appearance5;
            this.butClose.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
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
            appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
            this.butPrint.Appearance = appearance6;
            this.butPrint.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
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
            appearance7.Image = ((object)(resources.GetObject("appearance7.Image")));
            this.butOK.Appearance = appearance7;
            this.butOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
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
            this.gbxDateFilter.Controls.Add(this.groupBox1);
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
            this.groupBox1.Controls.Add(this.txtVen);
            this.groupBox1.Controls.Add(this.butVendLookup);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.butFilter);
            this.groupBox1.Controls.Add(this.chkByDate);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.udteDateTo);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.udteDateFr);
            this.groupBox1.Controls.Add(this.cbxDateType);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(848, 64);
            this.groupBox1.TabIndex = 158;
            this.groupBox1.TabStop = false;
            // 
            // txtVen
            // 
            this.txtVen.Location = new System.Drawing.Point(572, 32);
            this.txtVen.MaxLength = 6;
            this.txtVen.Name = "txtVen";
            this.txtVen.Size = new System.Drawing.Size(75, 20);
            this.txtVen.TabIndex = 173;
            // 
            // butVendLookup
            // 
            this.butVendLookup.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butVendLookup.Location = new System.Drawing.Point(653, 32);
            this.butVendLookup.Name = "butVendLookup";
            this.butVendLookup.Size = new System.Drawing.Size(21, 22);
            this.butVendLookup.TabIndex = 174;
            this.butVendLookup.Click += new System.EventHandler(this.butVendLookup_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(483, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 21);
            this.label2.TabIndex = 172;
            this.label2.Text = "Vendor Code";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // butFilter
            // 
            this.butFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance8.Image = ((object)(resources.GetObject("appearance8.Image")));
            this.butFilter.Appearance = appearance8;
            this.butFilter.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Popup;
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
            this.chkByDate.UseVisualStyleBackColor = false;
            this.chkByDate.CheckedChanged += new System.EventHandler(this.chkByDate_CheckedChanged);
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.BackColor = System.Drawing.Color.LightSteelBlue;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.ug.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ug.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ug.Location = new System.Drawing.Point(8, 112);
            this.ug.Name = "ug";
            this.ug.Size = new System.Drawing.Size(864, 408);
            this.ug.TabIndex = 107;
            this.ug.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ug_InitializeLayout);
            this.ug.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ug_CellChange);
            // 
            // lblTxt
            // 
            this.lblTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTxt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblTxt.ForeColor = System.Drawing.Color.Red;
            this.lblTxt.Location = new System.Drawing.Point(10, 16);
            this.lblTxt.Name = "lblTxt";
            this.lblTxt.Size = new System.Drawing.Size(406, 32);
            this.lblTxt.TabIndex = 108;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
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
            this.groupBox2.Controls.Add(this.lblSAmount);
            this.groupBox2.Controls.Add(this.lblDAmount);
            this.groupBox2.Controls.Add(this.lblSelected);
            this.groupBox2.Controls.Add(this.lblTotal);
            this.groupBox2.Controls.Add(this.lblTxt);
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
            this.btnUnmark.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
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
            this.btnMark.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007ScrollbarButton;
            this.btnMark.ImageSize = new System.Drawing.Size(20, 20);
            this.btnMark.Location = new System.Drawing.Point(472, 584);
            this.btnMark.Name = "btnMark";
            this.btnMark.Size = new System.Drawing.Size(78, 35);
            this.btnMark.TabIndex = 179;
            this.btnMark.Text = "Mark All";
            this.btnMark.Click += new System.EventHandler(this.btnMark_Click);
            // 
            // frmClosing
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(880, 630);
            this.Controls.Add(this.btnMark);
            this.Controls.Add(this.btnUnmark);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.ug);
            this.Controls.Add(this.gbxDateFilter);
            this.Controls.Add(this.butPrint);
            this.Controls.Add(this.butClose);
            this.Controls.Add(this.butOK);
            this.MinimumSize = new System.Drawing.Size(664, 300);
            this.Name = "frmClosing";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AP - Closing";
            this.Load += new System.EventHandler(this.frmInvPreparation_Load);
            this.gbxDateFilter.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ug)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        #region Private Function

        /// <summary>
        /// SetCboDateType must run before LoadDefaultValue, which selects the first combo item. The
        /// master tables must open before the grid is filled, because ug_InitializeLayout reads the
        /// vendor master table. Any failure there closes the form.
        /// </summary>
        private void frmInvPreparation_Load(object sender, System.EventArgs e)
        {
            SetUI();
            SetCboDateType();
            LoadDefaultValue();

            if (!LoadMasterTb()) { this.Close(); return; }
        }

        /// <summary>
        /// Opens the four master tables for the current branch in a fixed order and stops at the
        /// first failure with a message naming that table. Only after all four succeed does it fill
        /// the grid.
        /// </summary>
        private bool LoadMasterTb()
        {
            try
            {
                if (!finMasterLib.MasterOpenTb.Chart(Profile.pBranch))
                {
                    StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Chart"); return false;
                }

                if (!finMasterLib.MasterOpenTb.Source(Profile.pBranch))
                {
                    StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Source"); return false;
                }

                if (!finMasterLib.MasterOpenTb.Vendor(Profile.pBranch))
                {
                    StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Vendor"); return false;
                }

                if (!finMasterLib.MasterOpenTb.SaleCode(Profile.pBranch))
                {
                    StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.SaleCode"); return false;
                }

                LoadTrxTb();

                return true;
            }
            catch (Exception err)
            {
                StdMsgBox.GeneralErr(err.TargetSite.ToString() + "\n" + err.Source + "\n" + err.Message, "OpenMasterTb");
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the grid data from a fresh query. On the first call the result is copied into a
        /// new ApHdr_Clone table. On later calls the existing clone is emptied and the fresh copy
        /// is merged into it by table name, so ds keeps a single ApHdr_Clone table.
        /// </summary>
        private bool LoadTrxTb()
        {
            // On query failure this returns before touching the clone, so the grid keeps its
            // previous rows.
            if (!sqlFinance.OpenTable("ApHdr", GenerateHdrSql("ApHdr"), ref ds)) { StdMsgBox.GeneralErr(ceSqlMethod.sqlFinance.GetErrorMsg, "ApHdr"); return false; }

			if (!ds.Tables.Contains("ApHdr_Clone"))
			{
				//duplicate 1 copy of table
				this.dtApHdrClone = ds.Tables["ApHdr"].Copy();
				this.dtApHdrClone.TableName = "ApHdr_Clone";
			    this.ds.Tables.Add(this.dtApHdrClone);
			}
            else
			{
				this.dtApHdrClone = ds.Tables["ApHdr"].Copy();
				this.dtApHdrClone.TableName = "ApHdr_Clone";
				this.ds.Tables["ApHdr_Clone"].Clear();
				this.ds.Tables["ApHdr_Clone"].DataSet.Merge(this.dtApHdrClone);
			}

			// The Select column is added only once. On later calls the merged rows carry no value
			// in it, which is why the loop below sets every row to false.
			if (!this.ds.Tables["ApHdr_Clone"].Columns.Contains("Select"))
			{
				DataColumn dtc = new DataColumn("Select", Type.GetType("System.Boolean"));
			    this.ds.Tables["ApHdr_Clone"].Columns.Add(dtc);
			}

			// Example: amounts 100, 0 and 50 give a Total of 150 and a document count of 3;
			// zero-amount rows are counted but add nothing.
			Double Total = 0;
			foreach( DataRow dr in ds.Tables["ApHdr_Clone"].Rows)
			{
				dr["Select"] = false;
				if (ConvertUtil.ConvertStrToDouble(dr["amount"].ToString()) != 0)
				{
						Total = Total + ConvertUtil.ConvertStrToDouble(dr["amount"].ToString());
				}
			}

            ((UltraGridBase)ug).DataSource = this.ds.Tables["ApHdr_Clone"];

            // Every row was just unticked, so the selection totals restart at zero to match.
            this.totalMark = 0;
            this.totalMarkAmt = 0;
            lblTotal.Text = "Total Document : " + (this.ds.Tables["ApHdr_Clone"].Rows.Count).ToString();
            lblDAmount.Text = "Total Amount     : " + (Total).ToString();
            lblSelected.Text = "Selected Document : " + (this.totalMark).ToString();
            lblSAmount.Text = "Selected Amount     : " + (this.totalMarkAmt).ToString();
			
            return true;
        }

        /// <summary>
        /// Selects vendor twice. The vendor column is shown with vendor names through a value list
        /// in ug_InitializeLayout, while the hidden vencode column keeps the raw code for CloseDoc.
        /// The word tbname is a placeholder that is replaced by the table name.
        /// </summary>
        private string GenerateHdrSql(string tbname)
        {
            string sql = "" +
						"SELECT tbname.branch as branch, tbname.source AS source, "+
						"tbname.doc_no AS doc_no, "+
						"tbname.doc_date AS doc_date , "+
						"tbname.trx_date as trx_date ,"+
						"tbname.amount AS amount, "+
						"tbname.curr AS curr, " +
						"tbname.rate AS rate " +
						", tbname.vendor AS vendor, "+
                        "tbname.vendor AS vencode  " +
						"FROM tbname  "+
						"WHERE " + Filtering(tbname) + " order by tbname.doc_date ";

			sql = sql.Replace("tbname", tbname);

			return sql;
		}

		/// <summary>
		/// Builds the WHERE body. It always filters on branch and completed = 1. It adds a date
		/// range on doc_date or trx_date when Date Search is ticked, and an exact vendor match when
		/// a code is typed. Date columns are written with a ? prefix that is swapped for tb at the
		/// end.
		/// </summary>
		private string Filtering(string tb)
		{
			//tb is the alias in the sql query
			string filter    = "";

			filter = " (branch = '" + Profile.pBranch + "') and (completed = 1) ";

			if (this.chkByDate.Checked.Equals(true)) 
			{
				string dtxCol;					
				// Example: with Trx Date chosen this yields ?.trx_date, which becomes
				// ApHdr.trx_date after the replace below. Both bounds are inclusive and formatted
				// as dd/MMM/yyyy.
				dtxCol = this.cbxDateType.SelectedItem.ToString() == this.DateTypeLst[0] ? "?.doc_date" : "?.trx_date";
				filter = filter + " AND " + dtxCol + ">='" + this.udteDateFr.Value.ToString("dd/MMM/yyyy")  + "' AND " + dtxCol + "<='" + this.udteDateTo.Value.ToString("dd/MMM/yyyy")  + "'";
            }

            #region Vendor
            if (this.txtVen.Text != "")
            {
                // The code is trimmed and any single quote is doubled, so the text stays inside
                // one SQL string literal.
                filter = filter + " AND vendor ='" + this.txtVen.Text.ToString().Trim().Replace("'", "''") + "' ";
            }
            #endregion

			// Removes an AND found within the first five characters, so a filter that starts with
			// a joining AND stays valid. The match is case-sensitive, so the lowercase "and" after
			// the branch clause is not touched.
			string op   = "AND";
			int index = filter.IndexOf(op);
			if ((index > -1) && (index < 5)) filter = filter.Remove(index, op.Length);

			filter = filter.Replace("?", tb);

			return filter;
		}

        private void SetCboDateType()
        {
            // Clearing first lets the list be rebuilt without duplicate entries.
            if (this.cbxDateType.Items.Count > 0) this.cbxDateType.Items.Clear();

            foreach (string str in DateTypeLst) this.cbxDateType.Items.Add(str);
        }


        #region UI

        /// <summary>
        /// Applies shared styling and shows the expected date format as a tooltip on both pickers.
        /// It also makes the date-type combo pick-only, so the user cannot type a value outside
        /// DateTypeLst.
        /// </summary>
        private void SetUI()
        {
            StandardUI.SetLblUsrPro(ref lblTitle);
            StandardUI.SetUGrid(ref ug);
            StandardUI.SetDtpPro(ref udteDateFr);
            StandardUI.SetDtpPro(ref udteDateTo);

            ttpCtrl.SetToolTip(udteDateFr, SystemSetting.DateFormat);
            ttpCtrl.SetToolTip(udteDateTo, SystemSetting.DateFormat);

            this.BackColor = System.Drawing.Color.Gainsboro;
            this.chkByDate.BackColor = System.Drawing.Color.LightSteelBlue;
            this.chkByDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.gbxDateFilter.BackColor = System.Drawing.Color.AliceBlue;

            this.cbxDateType.DropDownStyle = ComboBoxStyle.DropDownList;

            StandardUI.SetBtnPro(ref this.butVendLookup, ref frmImage.ImgLst16, 0);
        }

        /// <summary>
        /// Resets the filter to Doc Date and to the first through last day of the current month. It
        /// then syncs the enabled state of the date controls with the checkbox without changing the
        /// checkbox. CloseDoc also calls this, so if Date Search is still ticked, the reload after
        /// a transfer uses this default range.
        /// </summary>
        private void LoadDefaultValue()
        {
            cbxDateType.SelectedItem = DateTypeLst[0];
            cbxDateType.SelectedIndex = 0;

            udteDateFr.Value = CommonUtil.GetFirstDay(DateTime.Today);            
            udteDateTo.Value = CommonUtil.GetLastDay(DateTime.Today);

            chkByDate_CheckedChanged(null, null);
        }

        /// <summary>
        /// Only the filter group is locked while posting runs; the grid and buttons stay enabled.
        /// </summary>
        private void EnabledMode(bool InProcess)
        {
            gbxDateFilter.Enabled = !InProcess;
        }

        #endregion UI

        #endregion Private Function


        #region Event Handler

        /// <summary>
        /// The combo and both pickers follow the checkbox, and Filtering ignores them when it is
        /// unticked.
        /// </summary>
        private void chkByDate_CheckedChanged(object sender, System.EventArgs e)
        {
            cbxDateType.Enabled = chkByDate.Checked;
            udteDateFr.Enabled = chkByDate.Checked;
            udteDateTo.Enabled = chkByDate.Checked;
        }

        /// <summary>
        /// Posts every row whose Select is true, one document at a time, using the branch, source,
        /// doc number and vendor code taken from the row. A failed post does not stop the loop; its
        /// source, number and PostGL error text go to ErrMsgLst instead. The red label then reports
        /// the size of that list and the filter defaults are reset. butOK_Click reloads the grid
        /// afterwards.
        /// </summary>
        private void CloseDoc()
        {
            try
            {
                EnabledMode(true);

				DataRow[] drAp = null;
				// Rows whose Select is false or empty are not returned, so an empty result means
				// nothing was ticked.
				drAp = this.ds.Tables["ApHdr_Clone"].Select("[Select] = true");

				if (drAp.Length > 0)
				{
					for (int i = 0; i < drAp.Length; i++)
					{
                        #region
                        string branch = drAp[i]["branch"].ToString();
                        string source = drAp[i]["source"].ToString();
                        string doc_no = drAp[i]["doc_no"].ToString();
                        string vencode = drAp[i]["vencode"].ToString();

                        //Start.PostGLProcess
                        #region GL post
                        PostGL L = new PostGL();

                        if (!L.Start(branch, source, doc_no, vencode))
                        {
                            finLib.ClosingErrMsg newErrMsg = new finLib.ClosingErrMsg();
                            newErrMsg.source = source;
                            newErrMsg.doc_no = doc_no;
                            newErrMsg.Descr = L.errMsg;
                            this.ErrMsgLst.Add(newErrMsg);
                        }
                        #endregion

                        #endregion
                    }

                    // Example: if two selected documents fail here and one failed in an earlier
                    // run, the label reports 3, because the list keeps entries from earlier runs.
                    if (this.ErrMsgLst.Count > 0)
                    {
                        lblTxt.Text = "There are " + (this.ErrMsgLst.Count).ToString() + " documents encountered error while posting. Please view the error reports for detail.";
                        lblTxt.Visible = true;
                    }
                    else
                    {
                        lblTxt.Text = "";
                        lblTxt.Visible = false;
                    }

                    StdMsgBox.GeneralInformation("Transfering process completed.", "Information");
                    LoadDefaultValue();
                }
                else
                {
                    StdMsgBox.GeneralInformation("No Document Selected.", "Information");
                }
                EnabledMode(false);
            }
            catch (Exception err)
            {
                // The filter group is re-enabled on failure too, so the form is not left locked.
                StdMsgBox.GeneralErr(err.Source + "\n" + err.Message, "CloseDoc");
                EnabledMode(false);
                return;
            }
        }

        #endregion

        /// <summary>
        /// Runs when the grid binds to data. It hides currency, rate, branch, trx_date and vencode
        /// and sets captions and widths. It makes every column read-only except Select, so ticking
        /// is the only edit the grid allows.
        /// </summary>
        private void ug_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            ug.DisplayLayout.Bands[0].Columns["curr"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["rate"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["trx_date"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["vencode"].Hidden = true;

            #region set column Source
            ug.DisplayLayout.Bands[0].Columns["source"].Header.Caption = "Source";
            ug.DisplayLayout.Bands[0].Columns["source"].Width = 50;
            #endregion

            #region set column Doc No
            ug.DisplayLayout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
            ug.DisplayLayout.Bands[0].Columns["doc_no"].Width = 100;
            #endregion

            #region set column Supplier Code & Name

            int i;
            // Maps each vendor code to its name, so the vendor cell, which holds the code,
            // displays the name. An empty vendor master table gives an empty list.
            Infragistics.Win.ValueList resultsValueList = new Infragistics.Win.ValueList();
            string VcodeData = "";
            string VcodeDisplay = "";
            DataRow drV = null;

            if (finMasterLib.MasterAdapter.ds.Tables[finMasterLib.MasterTBName.Vendor].Rows.Count > 0)
            {
                for (i = 0; i < finMasterLib.MasterAdapter.ds.Tables[finMasterLib.MasterTBName.Vendor].Rows.Count; i++)
                {
                    drV = finMasterLib.MasterAdapter.ds.Tables[finMasterLib.MasterTBName.Vendor].Rows[i];
                    VcodeData = drV["code"].ToString();
                    VcodeDisplay = drV["name"].ToString();
                    resultsValueList.ValueListItems.Add(VcodeData, VcodeDisplay);
                }
            }
            ug.DisplayLayout.Bands[0].Columns["vendor"].ValueList = resultsValueList;
            ug.DisplayLayout.Bands[0].Columns["vendor"].Header.Caption = "Supplier";
            ug.DisplayLayout.Bands[0].Columns["vendor"].Width = 150;
            #endregion

            #region Set Column Doc Date
            ug.DisplayLayout.Bands[0].Columns["doc_date"].Header.Caption = "Doc Date";
            ug.DisplayLayout.Bands[0].Columns["doc_date"].Width = 70;
            #endregion

            #region Set Column Amount
            UWinGridUtil.SetUColDateFormat(ug.DisplayLayout.Bands[0].Columns["doc_date"], "Doc Date", 50);
            UWinGridUtil.SetUColAmtFormat(ug.DisplayLayout.Bands[0].Columns["amount"], "Amount", 70);
            #endregion

            for (i = 0; i < e.Layout.Bands[0].Columns.Count; i++)
                e.Layout.Bands[0].Columns[i].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["Select"].CellActivation = Activation.AllowEdit;

        }

        #region Event OK, Cancel, Filter Click

        private void butFilter_Click(object sender, EventArgs e)
        {
            LoadTrxTb();
        }

        /// <summary>
        /// Reloading after the transfer refreshes the grid from the database and resets the
        /// selection totals.
        /// </summary>
        private void butOK_Click(object sender, EventArgs e)
        {
            CloseDoc();
            LoadTrxTb();
        }

        private void butClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion


        /// <summary>
        /// Does nothing until at least one posting failure has been recorded. Otherwise it opens
        /// the error form with the list, closes this form, and shows the error form as an MDI child
        /// of parentForm.
        /// </summary>
        private void butPrint_Click(object sender, EventArgs e)
        {
            if (ErrMsgLst.Count <= 0) return;

            Form f = new finLib.frmClosingErr(this.ErrMsgLst);
            this.Close();
            f.MdiParent = this.parentForm;
            f.Show();
        }

        /// <summary>
        /// Ticks every row and recounts from zero, so the totals equal the row count and the sum of
        /// all amounts. For example, rows of 100 and 50 give 2 documents and 150.
        /// </summary>
        private void btnMark_Click(object sender, EventArgs e)
        {
            this.totalMark = 0;
            this.totalMarkAmt = 0;
            foreach (DataRow  newVoucher in ds.Tables["ApHdr_Clone"].Rows)
            {
                newVoucher["Select"] = true;
                totalMark = totalMark + 1;
                totalMarkAmt = totalMarkAmt + ConvertUtil.ConvertStrToDouble(newVoucher["amount"].ToString());
                lblSelected.Text = "Selected Document : " + (this.totalMark).ToString();
                lblSAmount.Text = "Selected Amount     : " + (this.totalMarkAmt).ToString();
            }
            
        }

        /// <summary>
        /// Unticks every row and zeroes both totals before the labels are refreshed.
        /// </summary>
        private void btnUnmark_Click(object sender, EventArgs e)
        {
            this.totalMark = 0;
            this.totalMarkAmt = 0;
            foreach (DataRow newVoucher in ds.Tables["ApHdr_Clone"].Rows)
            {
                newVoucher["Select"] = false;
            }

            lblSelected.Text = "Selected Document : " + (this.totalMark).ToString();
            lblSAmount.Text = "Selected Amount     : " + (this.totalMarkAmt).ToString();

        }

        /// <summary>
        /// Keeps the totals in step with a single tick or untick of Select. It reads the cell's
        /// Text, which reflects the edit in progress, then adds or subtracts that row's amount.
        /// Example: with rows of 100 and 50 both ticked, unticking the 50 row gives 1 document and
        /// 100.
        /// </summary>
        private void ug_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            try
            {
               if (e.Cell.Column.Key == "Select")
                {
                    if (ConvertUtil.ConvertStrToBool(e.Cell.Row.Cells["Select"].Text.ToString()) == true)
                    {
                        totalMark = totalMark + 1;
                        totalMarkAmt = totalMarkAmt + ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["amount"].Value.ToString());
                        lblSelected.Text = "Selected Document : " + (this.totalMark).ToString();
                        lblSAmount.Text = "Selected Amount     : " + (this.totalMarkAmt).ToString();
                    }
                    else
                    {
                        totalMark = totalMark - 1;
                        totalMarkAmt = totalMarkAmt - ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells["amount"].Value.ToString());
                        lblSelected.Text = "Selected Document : " + (this.totalMark).ToString();
                        lblSAmount.Text = "Selected Amount     : " + (this.totalMarkAmt).ToString();
                    }
                }
            }
            catch (Exception err)
            {
                StdMsgBox.GeneralErr(err.Source + "\n" + err.Message, "ug_CellChange");
                return;
            }
        }

		/// <summary>
		/// Fills the vendor box only when the lookup returns a choice; the code takes effect on the
		/// next Filter click.
		/// </summary>
		private void butVendLookup_Click(object sender, System.EventArgs e)
		{
			if (finMasterLib.MasterLookupTb.Vendor())
				this.txtVen.Text = finMasterLib.MasterLookupTb.sReturn;
		}

	}
}
