/*
 * Records accounts-payable adjustments against a vendor's open payable documents, lists saved
 * adjustments on an inquiry tab, and posts each saved adjustment to the general ledger. On load
 * the form styles its controls, builds the in-memory dtDoc grid table, opens the master tables,
 * enters add mode and loads AdjHdr and AdjItm. It then fills dtDoc from HAPHdr joined to DMAPBoth
 * for the chosen vendor. The user ticks rows or types adjustment amounts. Save stages the header,
 * reverses and reapplies item amounts on DMAPBoth and HAPHdr, and commits them in one transaction.
 * StartPosting then reloads the unposted adjustment and commits GL, summary and note rows in a
 * second transaction; every step shares the one DataSet ds, and the bAdd flag chooses between the
 * new-document and existing-document paths.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Data.SqlClient;


namespace ra.ce.fin.ap
{
	/// <summary>
	/// Methods share their working tables only through ds, by table name ("dtDoc", "HAPHdr",
	/// "PostHdr" and others). Renaming a table in one method therefore breaks every other method
	/// that looks it up by that name. The adapters are static fields on library types and are
	/// passed by ref, so the same adapter object is re-targeted from one query to the next.
	/// </summary>
	public class frmAPAdj : System.Windows.Forms.Form
	{
    #region "Private Var"
    /// <summary>
    /// Read once when the form object is built, using the menu key "APAdjustment". CreateHandle
    /// checks Access to refuse the form, butNew_Click checks New, and butSave_Click checks Edit. A
    /// zero in any of these blocks that action.
    /// </summary>
    public SolvoRio.BRINENOMarineSys.Access.AccessRights rights = ra.ce.common.Profile.acessutil.GetMenuAccessRightByKey("APAdjustment");
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.TextBox txtDoc;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label11;
    private Infragistics.Win.UltraWinTabControl.UltraTabControl uTab;
    private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.Button butExit;
    private System.Windows.Forms.Button butSave;
    private System.Windows.Forms.Button butLook;
    private System.Windows.Forms.Button butNew;
    private System.Windows.Forms.GroupBox gbSource;
    private System.Windows.Forms.GroupBox gbDate;
    private System.Windows.Forms.GroupBox gbCust;
    private System.Windows.Forms.TextBox txtSource;
    private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage2;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
    private System.Windows.Forms.Button butSource;
    private System.Windows.Forms.Label lblSource;
    private System.Windows.Forms.TextBox txtRemark;
    private System.Windows.Forms.DateTimePicker dtpTrx;
    private System.Windows.Forms.DateTimePicker dtpDoc;
    private System.Windows.Forms.Button butCode;
    private System.Windows.Forms.Label lblCode;
    private Infragistics.Win.UltraWinGrid.UltraGrid ugDoc;
    private System.Windows.Forms.Label lblUser;
    private System.Windows.Forms.Label lblTitle;
    private System.Windows.Forms.Label lblMode;
    private System.Windows.Forms.Label lblTtlAdj;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.GroupBox groupBox3;
    private Infragistics.Win.UltraWinGrid.UltraGrid ugInq;
    private System.Windows.Forms.Button butInqFind;
    private System.Windows.Forms.DateTimePicker dtpInqTo;
    private System.Windows.Forms.DateTimePicker dtpInqFr;
    private Infragistics.Win.UltraWinTabControl.UltraTabControl uTabMain;
    private System.Windows.Forms.GroupBox gbInq;
    private System.Windows.Forms.Label lblInqTtlRec;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.TextBox txtVen;
    private System.Windows.Forms.Button butVen;
    private System.Windows.Forms.Label lblVen;
    private System.Windows.Forms.Button butInqVen;
    private System.Windows.Forms.Label lblInqVen;
    private System.Windows.Forms.TextBox txtInqVen;
    private System.Windows.Forms.Button butClose;
    private System.Windows.Forms.Button butReport;
    private System.Windows.Forms.Button butInquiry;
    private System.Windows.Forms.Button butEntry;
    private System.Windows.Forms.ContextMenu ctxmnuViews;
    private System.Windows.Forms.MenuItem mnuItmLIcons;
    private System.Windows.Forms.MenuItem mnuItmSIcons;
    private System.Windows.Forms.MenuItem mnuItmList;
    private System.Windows.Forms.MenuItem mnuItmDetails;
    private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit umeAccCode;
    private System.Data.DataView dvPost = new System.Data.DataView();
    private System.Windows.Forms.ContextMenu contextMenu1;
    private System.Windows.Forms.MenuItem mnuAdjReport;
    private System.Windows.Forms.MenuItem mnuAdjTrxLstRpt;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label lblTotalText;
    private System.Windows.Forms.CheckBox chkInqDate;

    /// <summary>
    /// A view over dtDoc, set up in CreateTb to sort by the Select flag (false before true). The
    /// entry grid is bound to the table itself, not to this view.
    /// </summary>
    private System.Data.DataView dv = new System.Data.DataView();
    /// <summary>
    /// The single DataSet holding every table this form uses: dtDoc, AdjHdr, AdjItm, HAPHdr,
    /// DMAPBoth, the inquiry tables, and the posting tables loaded by LoadPostingTb.
    /// </summary>
    private System.Data.DataSet ds = new System.Data.DataSet();
    /// <summary>
    /// True while a new document is being entered, false after an existing one is picked in
    /// butLook_Click. LoadTrxTb uses it to choose a schema-only query or a keyed query. SaveAdjHdr
    /// uses it to choose a new row or Rows[0]. SaveRec runs the document-number check only when it
    /// is true, and GetNewDoc only acts when it is true.
    /// </summary>
    private bool bAdd = true;
    /// <summary>
    /// Posting dates. They start at today, and AssignVar overwrites both from the PostHdr row
    /// before the items are posted.
    /// </summary>
    private System.DateTime docDate = System.DateTime.Today;
    private System.DateTime trxDate = System.DateTime.Today;
    private string sTitle = "AP - Adjustment";

    /// <summary>
    /// Posting context filled by AssignVar: the vendor code, that vendor's GL account code and
    /// description, and the debit account with its chart description. StartPosting passes them on
    /// to ProcessItm and InsertHGLItm.
    /// </summary>
    private string venCode = "";
    private string venGLCode = "";
    private string venGLDesc = "";
    private string debitAcct = "";
    private string debitAcctDesc = "";
    private string branch = "";
    private string source = "";
    private string doc = "";
    /// <summary>
    /// Line counter for new HGLItm rows. It starts at 1 and goes by ref through ProcessItm into
    /// InsertHGLItm, which raises it by one for each row it adds.
    /// </summary>
    private int iLineNo = 1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
    #endregion


    public frmAPAdj()
		{
			InitializeComponent();

		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// disposing is true only when Dispose is called from code. Only then are the designer
			// components released before the base class cleans up.
			if( disposing ) {
				if (components != null) {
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
      Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
      Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
      Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmAPAdj));
      this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
      this.umeAccCode = new Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit();
      this.lblTtlAdj = new System.Windows.Forms.Label();
      this.lblTotalText = new System.Windows.Forms.Label();
      this.ugDoc = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.label13 = new System.Windows.Forms.Label();
      this.lblCode = new System.Windows.Forms.Label();
      this.butCode = new System.Windows.Forms.Button();
      this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
      this.lblMode = new System.Windows.Forms.Label();
      this.gbSource = new System.Windows.Forms.GroupBox();
      this.txtDoc = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.txtSource = new System.Windows.Forms.TextBox();
      this.butSource = new System.Windows.Forms.Button();
      this.lblSource = new System.Windows.Forms.Label();
      this.label10 = new System.Windows.Forms.Label();
      this.gbCust = new System.Windows.Forms.GroupBox();
      this.txtRemark = new System.Windows.Forms.TextBox();
      this.label11 = new System.Windows.Forms.Label();
      this.txtVen = new System.Windows.Forms.TextBox();
      this.butVen = new System.Windows.Forms.Button();
      this.lblVen = new System.Windows.Forms.Label();
      this.label9 = new System.Windows.Forms.Label();
      this.gbDate = new System.Windows.Forms.GroupBox();
      this.dtpDoc = new System.Windows.Forms.DateTimePicker();
      this.dtpTrx = new System.Windows.Forms.DateTimePicker();
      this.label5 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.butExit = new System.Windows.Forms.Button();
      this.butSave = new System.Windows.Forms.Button();
      this.butLook = new System.Windows.Forms.Button();
      this.butNew = new System.Windows.Forms.Button();
      this.uTab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
      this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
      this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
      this.lblInqTtlRec = new System.Windows.Forms.Label();
      this.label14 = new System.Windows.Forms.Label();
      this.gbInq = new System.Windows.Forms.GroupBox();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.label6 = new System.Windows.Forms.Label();
      this.chkInqDate = new System.Windows.Forms.CheckBox();
      this.label1 = new System.Windows.Forms.Label();
      this.dtpInqFr = new System.Windows.Forms.DateTimePicker();
      this.dtpInqTo = new System.Windows.Forms.DateTimePicker();
      this.butInqFind = new System.Windows.Forms.Button();
      this.butInqVen = new System.Windows.Forms.Button();
      this.lblInqVen = new System.Windows.Forms.Label();
      this.txtInqVen = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.ugInq = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.lblUser = new System.Windows.Forms.Label();
      this.lblTitle = new System.Windows.Forms.Label();
      this.uTabMain = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
      this.ultraTabSharedControlsPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
      this.panel1 = new System.Windows.Forms.Panel();
      this.butClose = new System.Windows.Forms.Button();
      this.butReport = new System.Windows.Forms.Button();
      this.contextMenu1 = new System.Windows.Forms.ContextMenu();
      this.mnuAdjReport = new System.Windows.Forms.MenuItem();
      this.mnuAdjTrxLstRpt = new System.Windows.Forms.MenuItem();
      this.butInquiry = new System.Windows.Forms.Button();
      this.butEntry = new System.Windows.Forms.Button();
      this.ctxmnuViews = new System.Windows.Forms.ContextMenu();
      this.mnuItmLIcons = new System.Windows.Forms.MenuItem();
      this.mnuItmSIcons = new System.Windows.Forms.MenuItem();
      this.mnuItmList = new System.Windows.Forms.MenuItem();
      this.mnuItmDetails = new System.Windows.Forms.MenuItem();
      this.ultraTabPageControl1.SuspendLayout();
      this.ugDoc.BeginInit();
      this.ultraTabPageControl2.SuspendLayout();
      this.gbSource.SuspendLayout();
      this.gbCust.SuspendLayout();
      this.gbDate.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.uTab.BeginInit();
      this.uTab.SuspendLayout();
      this.ultraTabPageControl3.SuspendLayout();
      this.gbInq.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.ugInq.BeginInit();
      this.uTabMain.BeginInit();
      this.uTabMain.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // ultraTabPageControl1
      // 
      this.ultraTabPageControl1.Controls.Add(this.umeAccCode);
      this.ultraTabPageControl1.Controls.Add(this.lblTtlAdj);
      this.ultraTabPageControl1.Controls.Add(this.lblTotalText);
      this.ultraTabPageControl1.Controls.Add(this.ugDoc);
      this.ultraTabPageControl1.Controls.Add(this.label13);
      this.ultraTabPageControl1.Controls.Add(this.lblCode);
      this.ultraTabPageControl1.Controls.Add(this.butCode);
      this.ultraTabPageControl1.Location = new System.Drawing.Point(2, 21);
      this.ultraTabPageControl1.Name = "ultraTabPageControl1";
      this.ultraTabPageControl1.Size = new System.Drawing.Size(576, 297);
      // 
      // umeAccCode
      // 
      this.umeAccCode.DataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
      this.umeAccCode.EditAs = Infragistics.Win.UltraWinMaskedEdit.EditAsType.Integer;
      this.umeAccCode.Location = new System.Drawing.Point(112, 8);
      this.umeAccCode.Name = "umeAccCode";
      this.umeAccCode.Size = new System.Drawing.Size(88, 20);
      this.umeAccCode.TabIndex = 91;
      this.umeAccCode.TextChanged += new System.EventHandler(this.umeAccCode_TextChanged);
      // 
      // lblTtlAdj
      // 
      this.lblTtlAdj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.lblTtlAdj.BackColor = System.Drawing.Color.Gold;
      this.lblTtlAdj.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblTtlAdj.Location = new System.Drawing.Point(427, 267);
      this.lblTtlAdj.Name = "lblTtlAdj";
      this.lblTtlAdj.Size = new System.Drawing.Size(136, 23);
      this.lblTtlAdj.TabIndex = 89;
      this.lblTtlAdj.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblTotalText
      // 
      this.lblTotalText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblTotalText.BackColor = System.Drawing.Color.SteelBlue;
      this.lblTotalText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblTotalText.Location = new System.Drawing.Point(8, 267);
      this.lblTotalText.Name = "lblTotalText";
      this.lblTotalText.Size = new System.Drawing.Size(544, 23);
      this.lblTotalText.TabIndex = 88;
      this.lblTotalText.Text = "Total Adjust Amount";
      this.lblTotalText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // ugDoc
      // 
      this.ugDoc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ugDoc.Location = new System.Drawing.Point(8, 40);
      this.ugDoc.Name = "ugDoc";
      this.ugDoc.Size = new System.Drawing.Size(556, 227);
      this.ugDoc.TabIndex = 1;
      this.ugDoc.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ugDoc_CellChange);
      this.ugDoc.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ugDoc_AfterCellUpdate);
      this.ugDoc.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugDoc_InitializeLayout);
      // 
      // label13
      // 
      this.label13.Location = new System.Drawing.Point(24, 8);
      this.label13.Name = "label13";
      this.label13.Size = new System.Drawing.Size(88, 21);
      this.label13.TabIndex = 9;
      this.label13.Text = "Debited Account";
      this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblCode
      // 
      this.lblCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblCode.Location = new System.Drawing.Point(240, 10);
      this.lblCode.Name = "lblCode";
      this.lblCode.Size = new System.Drawing.Size(320, 16);
      this.lblCode.TabIndex = 8;
      this.lblCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // butCode
      // 
      this.butCode.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.butCode.Location = new System.Drawing.Point(208, 10);
      this.butCode.Name = "butCode";
      this.butCode.Size = new System.Drawing.Size(20, 20);
      this.butCode.TabIndex = 10;
      this.butCode.Click += new System.EventHandler(this.butCode_Click);
      // 
      // ultraTabPageControl2
      // 
      this.ultraTabPageControl2.Controls.Add(this.lblMode);
      this.ultraTabPageControl2.Controls.Add(this.gbSource);
      this.ultraTabPageControl2.Controls.Add(this.gbCust);
      this.ultraTabPageControl2.Controls.Add(this.gbDate);
      this.ultraTabPageControl2.Controls.Add(this.groupBox2);
      this.ultraTabPageControl2.Controls.Add(this.uTab);
      this.ultraTabPageControl2.Location = new System.Drawing.Point(0, 16);
      this.ultraTabPageControl2.Name = "ultraTabPageControl2";
      this.ultraTabPageControl2.Size = new System.Drawing.Size(664, 496);
      this.ultraTabPageControl2.Paint += new System.Windows.Forms.PaintEventHandler(this.ultraTabPageControl2_Paint);
      // 
      // lblMode
      // 
      this.lblMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblMode.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
      this.lblMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.lblMode.ForeColor = System.Drawing.Color.White;
      this.lblMode.Location = new System.Drawing.Point(594, 16);
      this.lblMode.Name = "lblMode";
      this.lblMode.Size = new System.Drawing.Size(62, 24);
      this.lblMode.TabIndex = 129;
      this.lblMode.Text = "Mode";
      this.lblMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // gbSource
      // 
      this.gbSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.gbSource.Controls.Add(this.txtDoc);
      this.gbSource.Controls.Add(this.label3);
      this.gbSource.Controls.Add(this.txtSource);
      this.gbSource.Controls.Add(this.butSource);
      this.gbSource.Controls.Add(this.lblSource);
      this.gbSource.Controls.Add(this.label10);
      this.gbSource.Location = new System.Drawing.Point(8, 8);
      this.gbSource.Name = "gbSource";
      this.gbSource.Size = new System.Drawing.Size(376, 64);
      this.gbSource.TabIndex = 103;
      this.gbSource.TabStop = false;
      // 
      // txtDoc
      // 
      this.txtDoc.Location = new System.Drawing.Point(64, 40);
      this.txtDoc.Name = "txtDoc";
      this.txtDoc.Size = new System.Drawing.Size(168, 20);
      this.txtDoc.TabIndex = 9;
      this.txtDoc.Text = "";
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(8, 40);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(56, 21);
      this.label3.TabIndex = 8;
      this.label3.Text = "Doc. No";
      this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtSource
      // 
      this.txtSource.Location = new System.Drawing.Point(65, 16);
      this.txtSource.Name = "txtSource";
      this.txtSource.Size = new System.Drawing.Size(39, 20);
      this.txtSource.TabIndex = 7;
      this.txtSource.Text = "";
      this.txtSource.TextChanged += new System.EventHandler(this.txtSource_TextChanged);
      // 
      // butSource
      // 
      this.butSource.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.butSource.Location = new System.Drawing.Point(107, 16);
      this.butSource.Name = "butSource";
      this.butSource.Size = new System.Drawing.Size(20, 20);
      this.butSource.TabIndex = 6;
      this.butSource.Click += new System.EventHandler(this.butSource_Click);
      // 
      // lblSource
      // 
      this.lblSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblSource.Location = new System.Drawing.Point(136, 18);
      this.lblSource.Name = "lblSource";
      this.lblSource.Size = new System.Drawing.Size(232, 16);
      this.lblSource.TabIndex = 4;
      this.lblSource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label10
      // 
      this.label10.Location = new System.Drawing.Point(16, 16);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(48, 21);
      this.label10.TabIndex = 5;
      this.label10.Text = "Source";
      this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // gbCust
      // 
      this.gbCust.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.gbCust.Controls.Add(this.txtRemark);
      this.gbCust.Controls.Add(this.label11);
      this.gbCust.Controls.Add(this.txtVen);
      this.gbCust.Controls.Add(this.butVen);
      this.gbCust.Controls.Add(this.lblVen);
      this.gbCust.Controls.Add(this.label9);
      this.gbCust.Location = new System.Drawing.Point(8, 72);
      this.gbCust.Name = "gbCust";
      this.gbCust.Size = new System.Drawing.Size(576, 88);
      this.gbCust.TabIndex = 106;
      this.gbCust.TabStop = false;
      // 
      // txtRemark
      // 
      this.txtRemark.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.txtRemark.Location = new System.Drawing.Point(88, 40);
      this.txtRemark.Multiline = true;
      this.txtRemark.Name = "txtRemark";
      this.txtRemark.Size = new System.Drawing.Size(472, 40);
      this.txtRemark.TabIndex = 9;
      this.txtRemark.Text = "";
      // 
      // label11
      // 
      this.label11.Location = new System.Drawing.Point(16, 40);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(64, 21);
      this.label11.TabIndex = 8;
      this.label11.Text = "Remark";
      this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtVen
      // 
      this.txtVen.Location = new System.Drawing.Point(88, 16);
      this.txtVen.Name = "txtVen";
      this.txtVen.Size = new System.Drawing.Size(72, 20);
      this.txtVen.TabIndex = 7;
      this.txtVen.Text = "";
      this.txtVen.TextChanged += new System.EventHandler(this.txtVen_TextChanged);
      // 
      // butVen
      // 
      this.butVen.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.butVen.Location = new System.Drawing.Point(162, 16);
      this.butVen.Name = "butVen";
      this.butVen.Size = new System.Drawing.Size(20, 20);
      this.butVen.TabIndex = 6;
      this.butVen.Click += new System.EventHandler(this.butVen_Click);
      // 
      // lblVen
      // 
      this.lblVen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblVen.Location = new System.Drawing.Point(192, 18);
      this.lblVen.Name = "lblVen";
      this.lblVen.Size = new System.Drawing.Size(368, 16);
      this.lblVen.TabIndex = 4;
      this.lblVen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label9
      // 
      this.label9.Location = new System.Drawing.Point(16, 16);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(64, 21);
      this.label9.TabIndex = 5;
      this.label9.Text = "Vendor";
      this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // gbDate
      // 
      this.gbDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.gbDate.Controls.Add(this.dtpDoc);
      this.gbDate.Controls.Add(this.dtpTrx);
      this.gbDate.Controls.Add(this.label5);
      this.gbDate.Controls.Add(this.label4);
      this.gbDate.Location = new System.Drawing.Point(392, 8);
      this.gbDate.Name = "gbDate";
      this.gbDate.Size = new System.Drawing.Size(192, 64);
      this.gbDate.TabIndex = 104;
      this.gbDate.TabStop = false;
      // 
      // dtpDoc
      // 
      this.dtpDoc.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dtpDoc.Location = new System.Drawing.Point(80, 40);
      this.dtpDoc.Name = "dtpDoc";
      this.dtpDoc.Size = new System.Drawing.Size(88, 20);
      this.dtpDoc.TabIndex = 9;
      // 
      // dtpTrx
      // 
      this.dtpTrx.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dtpTrx.Location = new System.Drawing.Point(80, 16);
      this.dtpTrx.Name = "dtpTrx";
      this.dtpTrx.Size = new System.Drawing.Size(88, 20);
      this.dtpTrx.TabIndex = 8;
      // 
      // label5
      // 
      this.label5.Location = new System.Drawing.Point(16, 16);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(56, 21);
      this.label5.TabIndex = 7;
      this.label5.Text = "Trx Date";
      this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(8, 40);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(64, 21);
      this.label4.TabIndex = 5;
      this.label4.Text = "Doc Date";
      this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // groupBox2
      // 
      this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBox2.Controls.Add(this.butExit);
      this.groupBox2.Controls.Add(this.butSave);
      this.groupBox2.Controls.Add(this.butLook);
      this.groupBox2.Controls.Add(this.butNew);
      this.groupBox2.Location = new System.Drawing.Point(594, 40);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(64, 192);
      this.groupBox2.TabIndex = 102;
      this.groupBox2.TabStop = false;
      // 
      // butExit
      // 
      this.butExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.butExit.Location = new System.Drawing.Point(8, 144);
      this.butExit.Name = "butExit";
      this.butExit.Size = new System.Drawing.Size(48, 37);
      this.butExit.TabIndex = 4;
      this.butExit.Click += new System.EventHandler(this.butExit_Click);
      // 
      // butSave
      // 
      this.butSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.butSave.Location = new System.Drawing.Point(8, 101);
      this.butSave.Name = "butSave";
      this.butSave.Size = new System.Drawing.Size(48, 40);
      this.butSave.TabIndex = 3;
      this.butSave.Click += new System.EventHandler(this.butSave_Click);
      // 
      // butLook
      // 
      this.butLook.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.butLook.Location = new System.Drawing.Point(8, 12);
      this.butLook.Name = "butLook";
      this.butLook.Size = new System.Drawing.Size(48, 40);
      this.butLook.TabIndex = 1;
      this.butLook.Click += new System.EventHandler(this.butLook_Click);
      // 
      // butNew
      // 
      this.butNew.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.butNew.Location = new System.Drawing.Point(8, 56);
      this.butNew.Name = "butNew";
      this.butNew.Size = new System.Drawing.Size(48, 39);
      this.butNew.TabIndex = 0;
      this.butNew.Click += new System.EventHandler(this.butNew_Click);
      // 
      // uTab
      // 
      this.uTab.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.uTab.Controls.Add(this.ultraTabSharedControlsPage1);
      this.uTab.Controls.Add(this.ultraTabPageControl1);
      this.uTab.Location = new System.Drawing.Point(8, 168);
      this.uTab.Name = "uTab";
      this.uTab.SharedControlsPage = this.ultraTabSharedControlsPage1;
      this.uTab.Size = new System.Drawing.Size(580, 320);
      this.uTab.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VisualStudio;
      this.uTab.TabIndex = 107;
      ultraTab1.TabPage = this.ultraTabPageControl1;
      ultraTab1.Text = "Adjustment Details";
      this.uTab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
                                                                                    ultraTab1});
      // 
      // ultraTabSharedControlsPage1
      // 
      this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
      this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
      this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(576, 297);
      // 
      // ultraTabPageControl3
      // 
      this.ultraTabPageControl3.Controls.Add(this.lblInqTtlRec);
      this.ultraTabPageControl3.Controls.Add(this.label14);
      this.ultraTabPageControl3.Controls.Add(this.gbInq);
      this.ultraTabPageControl3.Controls.Add(this.ugInq);
      this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
      this.ultraTabPageControl3.Name = "ultraTabPageControl3";
      this.ultraTabPageControl3.Size = new System.Drawing.Size(664, 496);
      // 
      // lblInqTtlRec
      // 
      this.lblInqTtlRec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblInqTtlRec.BackColor = System.Drawing.Color.Gold;
      this.lblInqTtlRec.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblInqTtlRec.Location = new System.Drawing.Point(528, 104);
      this.lblInqTtlRec.Name = "lblInqTtlRec";
      this.lblInqTtlRec.Size = new System.Drawing.Size(136, 23);
      this.lblInqTtlRec.TabIndex = 91;
      this.lblInqTtlRec.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // label14
      // 
      this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label14.BackColor = System.Drawing.Color.SteelBlue;
      this.label14.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.label14.Location = new System.Drawing.Point(384, 104);
      this.label14.Name = "label14";
      this.label14.Size = new System.Drawing.Size(144, 23);
      this.label14.TabIndex = 90;
      this.label14.Text = "Total Record(s)";
      this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // gbInq
      // 
      this.gbInq.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.gbInq.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
      this.gbInq.Controls.Add(this.groupBox3);
      this.gbInq.Controls.Add(this.butInqFind);
      this.gbInq.Controls.Add(this.butInqVen);
      this.gbInq.Controls.Add(this.lblInqVen);
      this.gbInq.Controls.Add(this.txtInqVen);
      this.gbInq.Controls.Add(this.label7);
      this.gbInq.Location = new System.Drawing.Point(0, 8);
      this.gbInq.Name = "gbInq";
      this.gbInq.Size = new System.Drawing.Size(664, 96);
      this.gbInq.TabIndex = 86;
      this.gbInq.TabStop = false;
      this.gbInq.Text = "Filter";
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.label6);
      this.groupBox3.Controls.Add(this.chkInqDate);
      this.groupBox3.Controls.Add(this.label1);
      this.groupBox3.Controls.Add(this.dtpInqFr);
      this.groupBox3.Controls.Add(this.dtpInqTo);
      this.groupBox3.Location = new System.Drawing.Point(16, 40);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(360, 48);
      this.groupBox3.TabIndex = 45;
      this.groupBox3.TabStop = false;
      // 
      // label6
      // 
      this.label6.Location = new System.Drawing.Point(64, 24);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(32, 16);
      this.label6.TabIndex = 48;
      this.label6.Text = "From";
      // 
      // chkInqDate
      // 
      this.chkInqDate.Location = new System.Drawing.Point(8, 0);
      this.chkInqDate.Name = "chkInqDate";
      this.chkInqDate.Size = new System.Drawing.Size(88, 28);
      this.chkInqDate.TabIndex = 47;
      this.chkInqDate.Text = "Date Search";
      this.chkInqDate.CheckedChanged += new System.EventHandler(this.chkInqDate_CheckedChanged);
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(208, 24);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(24, 16);
      this.label1.TabIndex = 45;
      this.label1.Text = "To";
      // 
      // dtpInqFr
      // 
      this.dtpInqFr.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dtpInqFr.Location = new System.Drawing.Point(104, 21);
      this.dtpInqFr.Name = "dtpInqFr";
      this.dtpInqFr.Size = new System.Drawing.Size(88, 20);
      this.dtpInqFr.TabIndex = 43;
      this.dtpInqFr.Value = new System.DateTime(2004, 7, 22, 11, 28, 20, 857);
      // 
      // dtpInqTo
      // 
      this.dtpInqTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dtpInqTo.Location = new System.Drawing.Point(232, 21);
      this.dtpInqTo.Name = "dtpInqTo";
      this.dtpInqTo.Size = new System.Drawing.Size(88, 20);
      this.dtpInqTo.TabIndex = 44;
      this.dtpInqTo.Value = new System.DateTime(2004, 7, 22, 11, 28, 20, 857);
      // 
      // butInqFind
      // 
      this.butInqFind.Location = new System.Drawing.Point(384, 48);
      this.butInqFind.Name = "butInqFind";
      this.butInqFind.Size = new System.Drawing.Size(48, 34);
      this.butInqFind.TabIndex = 39;
      this.butInqFind.Text = "OK";
      this.butInqFind.Click += new System.EventHandler(this.butInqFind_Click);
      // 
      // butInqVen
      // 
      this.butInqVen.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.butInqVen.Location = new System.Drawing.Point(160, 16);
      this.butInqVen.Name = "butInqVen";
      this.butInqVen.Size = new System.Drawing.Size(20, 20);
      this.butInqVen.TabIndex = 34;
      this.butInqVen.Click += new System.EventHandler(this.butInqVen_Click);
      // 
      // lblInqVen
      // 
      this.lblInqVen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblInqVen.Location = new System.Drawing.Point(192, 18);
      this.lblInqVen.Name = "lblInqVen";
      this.lblInqVen.Size = new System.Drawing.Size(408, 16);
      this.lblInqVen.TabIndex = 33;
      this.lblInqVen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // txtInqVen
      // 
      this.txtInqVen.Location = new System.Drawing.Point(80, 16);
      this.txtInqVen.Name = "txtInqVen";
      this.txtInqVen.Size = new System.Drawing.Size(72, 20);
      this.txtInqVen.TabIndex = 1;
      this.txtInqVen.Text = "";
      this.txtInqVen.TextChanged += new System.EventHandler(this.txtInqVen_TextChanged);
      // 
      // label7
      // 
      this.label7.Location = new System.Drawing.Point(16, 16);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(100, 16);
      this.label7.TabIndex = 0;
      this.label7.Text = "Vendor";
      // 
      // ugInq
      // 
      this.ugInq.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ugInq.Location = new System.Drawing.Point(0, 128);
      this.ugInq.Name = "ugInq";
      this.ugInq.Size = new System.Drawing.Size(664, 368);
      this.ugInq.TabIndex = 2;
      this.ugInq.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugInq_InitializeLayout);
      // 
      // lblUser
      // 
      this.lblUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblUser.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
      this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.lblUser.ForeColor = System.Drawing.Color.White;
      this.lblUser.Location = new System.Drawing.Point(456, 0);
      this.lblUser.Name = "lblUser";
      this.lblUser.Size = new System.Drawing.Size(208, 30);
      this.lblUser.TabIndex = 128;
      this.lblUser.Text = "User";
      this.lblUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblTitle
      // 
      this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
      this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.lblTitle.ForeColor = System.Drawing.Color.White;
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new System.Drawing.Size(688, 30);
      this.lblTitle.TabIndex = 127;
      this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // uTabMain
      // 
      this.uTabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.uTabMain.Controls.Add(this.ultraTabSharedControlsPage2);
      this.uTabMain.Controls.Add(this.ultraTabPageControl2);
      this.uTabMain.Controls.Add(this.ultraTabPageControl3);
      this.uTabMain.Location = new System.Drawing.Point(8, 64);
      this.uTabMain.Name = "uTabMain";
      this.uTabMain.SharedControlsPage = this.ultraTabSharedControlsPage2;
      this.uTabMain.Size = new System.Drawing.Size(664, 512);
      this.uTabMain.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VisualStudio2005;
      this.uTabMain.TabIndex = 129;
      ultraTab2.Key = "entry";
      ultraTab2.TabPage = this.ultraTabPageControl2;
      ultraTab2.Text = "Entries";
      ultraTab3.Key = "inquiry";
      ultraTab3.TabPage = this.ultraTabPageControl3;
      ultraTab3.Text = "Inquiry";
      this.uTabMain.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
                                                                                       ultraTab2,
                                                                                       ultraTab3});
      this.uTabMain.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.uTabMain_SelectedTabChanged);
      // 
      // ultraTabSharedControlsPage2
      // 
      this.ultraTabSharedControlsPage2.Location = new System.Drawing.Point(-10000, -10000);
      this.ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
      this.ultraTabSharedControlsPage2.Size = new System.Drawing.Size(664, 496);
      // 
      // panel1
      // 
      this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.panel1.BackColor = System.Drawing.Color.Silver;
      this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panel1.Controls.Add(this.butClose);
      this.panel1.Controls.Add(this.butReport);
      this.panel1.Controls.Add(this.butInquiry);
      this.panel1.Controls.Add(this.butEntry);
      this.panel1.Location = new System.Drawing.Point(4, 34);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(668, 54);
      this.panel1.TabIndex = 130;
      // 
      // butClose
      // 
      this.butClose.BackColor = System.Drawing.Color.White;
      this.butClose.Cursor = System.Windows.Forms.Cursors.Hand;
      this.butClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.butClose.Image = (System.Drawing.Image)(resources.GetObject("butClose.Image"));
      this.butClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.butClose.Location = new System.Drawing.Point(368, 6);
      this.butClose.Name = "butClose";
      this.butClose.Size = new System.Drawing.Size(80, 40);
      this.butClose.TabIndex = 9;
      this.butClose.Text = "Close";
      this.butClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.butClose.Click += new System.EventHandler(this.butClose_Click);
      // 
      // butReport
      // 
      this.butReport.BackColor = System.Drawing.Color.White;
      this.butReport.ContextMenu = this.contextMenu1;
      this.butReport.Cursor = System.Windows.Forms.Cursors.Hand;
      this.butReport.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.butReport.Image = (System.Drawing.Image)(resources.GetObject("butReport.Image"));
      this.butReport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.butReport.Location = new System.Drawing.Point(256, 6);
      this.butReport.Name = "butReport";
      this.butReport.Size = new System.Drawing.Size(88, 40);
      this.butReport.TabIndex = 8;
      this.butReport.Text = "Reports";
      this.butReport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.butReport.Click += new System.EventHandler(this.butReport_Click);
      // 
      // contextMenu1
      // 
      this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                  this.mnuAdjReport,
                                                                                  this.mnuAdjTrxLstRpt});
      // 
      // mnuAdjReport
      // 
      this.mnuAdjReport.Index = 0;
      this.mnuAdjReport.Text = "Adjustment Report";
      this.mnuAdjReport.Click += new System.EventHandler(this.mnuAdjReport_Click);
      // 
      // mnuAdjTrxLstRpt
      // 
      this.mnuAdjTrxLstRpt.Index = 1;
      this.mnuAdjTrxLstRpt.Text = "Adjustment Transaction Listing Report";
      this.mnuAdjTrxLstRpt.Click += new System.EventHandler(this.mnuAdjTrxLstRpt_Click);
      // 
      // butInquiry
      // 
      this.butInquiry.BackColor = System.Drawing.Color.White;
      this.butInquiry.Cursor = System.Windows.Forms.Cursors.Hand;
      this.butInquiry.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.butInquiry.Image = (System.Drawing.Image)(resources.GetObject("butInquiry.Image"));
      this.butInquiry.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.butInquiry.Location = new System.Drawing.Point(136, 6);
      this.butInquiry.Name = "butInquiry";
      this.butInquiry.Size = new System.Drawing.Size(88, 40);
      this.butInquiry.TabIndex = 6;
      this.butInquiry.Text = "Inquiry";
      this.butInquiry.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.butInquiry.Click += new System.EventHandler(this.butInquiry_Click);
      // 
      // butEntry
      // 
      this.butEntry.BackColor = System.Drawing.Color.White;
      this.butEntry.Cursor = System.Windows.Forms.Cursors.Hand;
      this.butEntry.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.butEntry.Image = (System.Drawing.Image)(resources.GetObject("butEntry.Image"));
      this.butEntry.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.butEntry.Location = new System.Drawing.Point(24, 6);
      this.butEntry.Name = "butEntry";
      this.butEntry.Size = new System.Drawing.Size(88, 40);
      this.butEntry.TabIndex = 5;
      this.butEntry.Text = "Entries";
      this.butEntry.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.butEntry.Click += new System.EventHandler(this.butEntry_Click);
      // 
      // ctxmnuViews
      // 
      this.ctxmnuViews.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                 this.mnuItmLIcons,
                                                                                 this.mnuItmSIcons,
                                                                                 this.mnuItmList,
                                                                                 this.mnuItmDetails});
      // 
      // mnuItmLIcons
      // 
      this.mnuItmLIcons.Index = 0;
      this.mnuItmLIcons.Text = "Large Icons";
      // 
      // mnuItmSIcons
      // 
      this.mnuItmSIcons.Index = 1;
      this.mnuItmSIcons.Text = "Small Icons";
      // 
      // mnuItmList
      // 
      this.mnuItmList.Index = 2;
      this.mnuItmList.Text = "List";
      // 
      // mnuItmDetails
      // 
      this.mnuItmDetails.Index = 3;
      this.mnuItmDetails.Text = "Details";
      // 
      // frmAPAdj
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(688, 581);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.uTabMain);
      this.Controls.Add(this.lblUser);
      this.Controls.Add(this.lblTitle);
      this.Name = "frmAPAdj";
      this.Text = "frmAdjustment";
      this.Load += new System.EventHandler(this.frmAPAdj_Load);
      this.ultraTabPageControl1.ResumeLayout(false);
      this.ugDoc.EndInit();
      this.ultraTabPageControl2.ResumeLayout(false);
      this.gbSource.ResumeLayout(false);
      this.gbCust.ResumeLayout(false);
      this.gbDate.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.uTab.EndInit();
      this.uTab.ResumeLayout(false);
      this.ultraTabPageControl3.ResumeLayout(false);
      this.gbInq.ResumeLayout(false);
      this.groupBox3.ResumeLayout(false);
      this.ugInq.EndInit();
      this.uTabMain.EndInit();
      this.uTabMain.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
		#endregion

    #region "On Top Level Control Events"
    protected override void CreateHandle()
    {
      // The window handle must exist before Close can act on it. Closing right after it is created
      // keeps the form from being shown to a user whose Access right is zero. The message box is
      // shown after the close request.
      base.CreateHandle ();
      if (rights.Access == 0)
      {
        this.Close ();
        common.StdMsgBox.GeneralInfo ("Access Denied...");
        return;
      }
    }

    /// <summary>
    /// Each step depends on the one before it. SetUI styles ugDoc before CreateTb binds it.
    /// CreateTb must create dtDoc before AddMode, because InitRec clears its rows. AddMode sets
    /// bAdd before LoadTrxTb reads it to build its queries. If either table load fails, the form
    /// closes.
    /// </summary>
    private void frmAPAdj_Load(object sender, System.EventArgs e)
    {
      try
      {
        SetUI ();
        CreateTb ();
        if (!LoadMasterTb()) { this.Close (); return;}
			
        AddMode (true);
        if (!LoadTrxTb()) { this.Close (); return;}
      }
      catch (Exception err)
      {
        // Any exception escaping the steps above is only reported, tagged "FormLoad"; the form
        // stays open with whatever state was reached.
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "FormLoad");
      }
    }
    #endregion

    #region "Form User Interface"

    /// <summary>
    /// The form caption and the banner label get the same text. The label text is padded with
    /// leading spaces to indent it inside the dark title bar.
    /// </summary>
    private void EntryTitle()
    {
      this.Text = sTitle + " <Entry>";
      lblTitle.Text = "     " + sTitle + " <Entry>";
    }

    private void InquiryTitle()
    {
      this.Text = sTitle + " <Inquiry>";
      lblTitle.Text = "     " + sTitle + " <Inquiry>";
    }

    /// <summary>
    /// Applies the shared look to labels, buttons, grids, date pickers and group boxes. It paints
    /// the key entry fields in the mandatory colour and sets the inquiry date range. Image indexes
    /// select icons from the shared 16- and 32-pixel image lists.
    /// </summary>
    private void SetUI()
    {
      EntryTitle ();

      common.StandardUI.SetLblUsrPro (ref lblTitle);
      common.StandardUI.SetLblUsrPro (ref lblUser);
      common.StandardUI.SetLblTotal (ref lblTtlAdj);
      common.StandardUI.SetLblTotalText (ref lblTotalText);
      common.StandardUI.SetFrmPro (this);
      common.StandardUI.SetUGrid (ref ugDoc);
      common.StandardUI.SetBtnPro (ref butNew, ref common.frmImage.ImgLst32, 0);
      common.StandardUI.SetBtnPro (ref butLook, ref common.frmImage.ImgLst32, 13);
      common.StandardUI.SetBtnPro (ref butSave, ref common.frmImage.ImgLst32, 1);
      common.StandardUI.SetBtnPro (ref butExit, ref common.frmImage.ImgLst32, 4);
      common.StandardUI.SetBtnPro (ref butVen, ref common.frmImage.ImgLst16, 0);
      common.StandardUI.SetBtnPro (ref butSource, ref common.frmImage.ImgLst16, 0);
      common.StandardUI.SetBtnPro (ref butCode, ref common.frmImage.ImgLst16, 0);
      common.StandardUI.SetDtpPro (ref dtpDoc);
      common.StandardUI.SetDtpPro (ref dtpInqFr);
      common.StandardUI.SetDtpPro (ref dtpInqTo);
      common.StandardUI.SetDtpPro (ref dtpTrx);
      

      System.Windows.Forms.Control[] ctlGb = {gbSource, gbDate, gbCust, gbInq};
      common.StandardUI.SetGBPro (ref ctlGb);
      
      // The GL code mask comes from the financial settings. With DataMode IncludeBoth,
      // umeAccCode.Value keeps the mask literals and prompt characters. That masked text is what
      // gets saved to adj_acct and passed to the chart description lookups.
      umeAccCode.InputMask = fin.finLib.FinancialSetting.GLCodeFormat;
      umeAccCode.DataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;

      System.Windows.Forms.Control[] ctlMandTab1 = {
                                                      txtSource,
                                                      txtDoc,
                                                      txtVen,
                                                      umeAccCode };
      
  
      // Only the four key fields get the mandatory colour. Remark, the dates and the grid are
      // optional; ChkMandatory checks the same four fields plus a non-zero adjustment total.
      common.StandardUI.SetMandatoryField (ref ctlMandTab1, common.StandardUI.clrMand);

      common.StandardUI.SetUGrid (ref ugInq);
      common.StandardUI.SetBtnPro (ref butInqVen, ref common.frmImage.ImgLst16, 0);
      common.StandardUI.SetBtnPro (ref butInqFind, ref common.frmImage.ImgLst32, 12);
      // The inquiry range starts as the values returned by the common first-day and last-day
      // helpers for today. The range is only applied to the query when chkInqDate is ticked.
      dtpInqFr.Value = common.CommonUtil.GetFirstDay (System.DateTime.Today);
      dtpInqTo.Value = common.CommonUtil.GetLastDay (System.DateTime.Today);
    }

    /// <summary>
    /// Builds dtDoc, the table behind the entry grid. It has one row per candidate payable
    /// document: a Select tick, document fields copied from HAPHdr, balance, MatchAmt (the
    /// adjustment amount entered) and the hidden note_amt and paid_amt used for limit checks.
    /// Adding it to ds lets other methods reach it as ds.Tables["dtDoc"]. A second call would fail,
    /// because a DataSet rejects a duplicate table name, so it runs only from Load.
    /// </summary>
    private void CreateTb()
    {
      System.Data.DataTable dt = new System.Data.DataTable ("dtDoc" );      
      dt.Columns.Add ("Select",					    System.Type.GetType("System.Boolean"));
      dt.Columns.Add ("doc_type",           System.Type.GetType("System.String"));
      dt.Columns.Add ("source",             System.Type.GetType("System.String"));			
      dt.Columns.Add ("doc_no",             System.Type.GetType("System.String"));			
      dt.Columns.Add ("doc_date",           System.Type.GetType("System.DateTime"));
      dt.Columns.Add ("amount",             System.Type.GetType("System.Double"));			
    	dt.Columns.Add ("curr",				        System.Type.GetType("System.String"));
	    dt.Columns.Add ("rate",				        System.Type.GetType("System.Double"));
      dt.Columns.Add ("balance",				    System.Type.GetType("System.Double"));	
      dt.Columns.Add ("MatchAmt",           System.Type.GetType("System.Double"));
      dt.Columns.Add ("note_amt", System.Type.GetType("System.Double"));
      dt.Columns.Add ("paid_amt", System.Type.GetType("System.Double"));
      ds.Tables.Add (dt);
			
      dv.Table=dt;
      dv.Sort="Select asc";

      // The grid binds to the table directly. ugDoc_InitializeLayout then runs against these
      // columns, so the column names here must match the keys used there.
      ugDoc.DataSource = ds.Tables ["dtDoc"];
    }

    /// <summary>
    /// Opens the Source, Vendor and Chart master tables for the current branch, stopping at the
    /// first one that fails. It returns false on any failure or exception, and Load then closes the
    /// form. GetNewDoc calls it again before each request for a new document number.
    /// </summary>
    private bool LoadMasterTb()
    {
      bool bRet = false;
      try
      {
        if (!fin.finMasterLib.MasterOpenTb.Source (common.Profile.pBranch))
        {
          common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, fin.finMasterLib.MasterTBName.Customer);
          return false;
        }

        if (!fin.finMasterLib.MasterOpenTb.Vendor (common.Profile.pBranch))
        {
          common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, fin.finMasterLib.MasterTBName.Vendor);
          return false;
        }

        if (!fin.finMasterLib.MasterOpenTb.Chart (common.Profile.pBranch))
        {
          common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, fin.finMasterLib.MasterTBName.Chart);
          return false;
        }

        bRet = true;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "LoadMasterTb");
        bRet =false;
      }
      return bRet;
    }
    
    /// <summary>
    /// Switches between entering a new adjustment and viewing or editing a saved one. Setting bAdd
    /// comes first, because clearing and defaulting the fields below raises TextChanged handlers
    /// that read it. In edit mode only the key fields are locked and the label changes; the caller
    /// decides whether Save is enabled.
    /// </summary>
    private void AddMode (bool mode)
    {
      bAdd = mode;
      txtSource.ReadOnly = !mode;
      butSource.Enabled = mode;
      txtDoc.ReadOnly = !mode;

      txtVen.ReadOnly = !mode;
      butVen.Enabled = mode;

      if (mode)
      {
        // The inquiry date pickers are disabled here; only chkInqDate_CheckedChanged turns them
        // back on.
        dtpInqFr.Enabled = false;
        dtpInqTo.Enabled = false;
        lblMode.Text = common.StdLblMode.New;
        butSave.Enabled = mode;
        // InitRec must come before LoadDefaultValue. Clearing txtVen empties the vendor label
        // without rebuilding the list. Setting the default source then raises
        // txtSource_TextChanged, which fetches a new document number while bAdd is already true.
        InitRec ();
        LoadDefaultValue ();
      }
      else lblMode.Text = common.StdLblMode.Edit;
    }

    /// <summary>
    /// Resets the dates to today and clears the remark, the vendor and every dtDoc row. Source and
    /// document number are left alone, because LoadDefaultValue and GetNewDoc refill them in add
    /// mode.
    /// </summary>
    private void InitRec()
    {
      dtpTrx.Value = System.DateTime.Today;
      dtpDoc.Value = System.DateTime.Today ;
      
      txtRemark.Text ="";
      // Clearing the vendor raises txtVen_TextChanged. With empty text it only blanks the vendor
      // name and does not query the database.
      txtVen.Text ="";
      ds.Tables ["dtDoc"].Rows.Clear();
    }
    
    /// <summary>
    /// Fills the default adjustment source and debit account from the AP defaults. Both assignments
    /// raise change handlers: the source handler can fetch a new document number, and the account
    /// handler refreshes the account description label.
    /// </summary>
    private void LoadDefaultValue()
    {
      try
      {
        txtSource.Text = fin.finLib.DefaultAP.AdjSource;    
        umeAccCode.Value = fin.finLib.DefaultAP.APAdjDebitCode;   
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "LoadDefaultValue");
      }
    }
    
    /// <summary>
    /// Prepares AdjHdr and AdjItm in ds and then rebuilds dtDoc. In add mode "top 0" loads only the
    /// schema, so new rows can be added and later saved through the same adapters. In edit mode it
    /// loads the header and items matching branch, source, document number and the AP type. Text
    /// box values go through SqlEsc; a failed open reports the table and returns false.
    /// </summary>
    private bool LoadTrxTb()
    {
      bool bRet = false;
      string strSel = "";
      try
      {
        fin.apLib.APAdapter.SetAdjHdrAdapter ();

        if (bAdd) strSel = "Select top 0 * from AdjHdr";
        else
          strSel = "Select * from AdjHdr where branch = '" + 
            common.Profile.pBranch +
            "' and source = '" + SqlEsc(txtSource.Text) +
            "' and doc_no ='" + SqlEsc(txtDoc.Text) +
            "' and type = '" + fin.apLib.FixCodeAdjHdrTb.AP + "'";

        if (!common.ceSqlMethod.sqlFinance.OpenTable ("AdjHdr", strSel, ref ds, ref fin.apLib.APAdapter.adAdjHdr))
        {
          common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, "AdjHdr");
          return bRet;
        } 

        // AdjItm must be loaded before SetDocList, which walks its rows to mark the documents
        // already adjusted by this adjustment.
        fin.apLib.APAdapter.SetAdjItmAdapter ();
        if (bAdd) strSel = "Select top 0 * from AdjItm";
        else
          strSel = "Select * from AdjItm where branch = '" + 
            common.Profile.pBranch +
            "' and source = '" + SqlEsc(txtSource.Text) +
            "' and doc_no ='" + SqlEsc(txtDoc.Text) +
            "' and type = '" + fin.apLib.FixCodeAdjHdrTb.AP + "'";

        if (!common.ceSqlMethod.sqlFinance.OpenTable ("AdjItm", strSel, ref ds, ref fin.apLib.APAdapter.adAdjItm))
        {
          common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, "AdjItm");
          return bRet;
        } 
        
        // The HAPHdr adapter is prepared here because SetDocList and the later save steps read and
        // write HAPHdr through it.
        fin.apLib.APAdapter.SetHAPHdrAdapter ();
        bRet = SetDocList ();
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "LoadTrxTb");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// Rebuilds dtDoc for the vendor in txtVen in two passes. The first copies every open document
    /// (amount + note_amt - paid_amt &gt; 0) into unticked rows, oldest document date first. The
    /// second walks the saved AdjItm rows, ticks the matching documents and restores each saved
    /// amount. The second pass finds a document that no longer counts as open by fetching it from
    /// HAPHdr directly. It returns false after reporting the first failed query or lookup.
    /// </summary>
    private bool SetDocList()
    {
      bool bRet = false;
      System.Data.DataRow dr = null;
      string sel; 
      try
      {
        ds.Tables ["dtDoc"].Rows.Clear();

        // The WHERE clause drops documents with nothing left to settle. Example: amount 1000,
        // note_amt -200, paid_amt 300 gives 500 and the document is listed; with paid_amt 800 it
        // gives 0 and is not.
        sel = "SELECT HAPHdr.*, DMAPBoth.note_amt AS note_amt FROM HAPHdr INNER JOIN " +
                                          "DMAPBoth ON " + 
                                          " HAPHdr.branch = DMAPBoth.branch AND HAPHdr.source = DMAPBoth.source AND HAPHdr.doc_no =  " +
                                          "DMAPBoth.doc_no AND HAPHdr.vendor = DMAPBoth.vendor" +
                                          " WHERE (HAPHdr.amount + DMAPBoth.note_amt  - HAPHdr.paid_amt > 0)" +
                                          " and HAPHdr.branch = '" + common.Profile.pBranch + "' and HAPHdr.vendor =  '" + 
                                          SqlEsc(txtVen.Text) + "' ORDER BY HAPHdr.doc_date";

        if (!common.ceSqlMethod.sqlFinance.OpenTable ("HAPHdr", sel, ref ds, ref fin.apLib.APAdapter.adHAPHdr))
        {
          common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, "HAPHdr");
          return bRet;
        }
        for (int i=0; i<ds.Tables ["HAPHdr"].Rows.Count; i++)
        {
          dr = ds.Tables["dtDoc"].NewRow();
          
          dr["Select"] = false;
          dr["doc_type"] = ds.Tables["HAPHdr"].Rows[i]["doc_type"];
          dr["source"] = ds.Tables["HAPHdr"].Rows[i]["source"];
          dr["doc_no"] = ds.Tables["HAPHdr"].Rows[i]["doc_no"];
          dr["doc_date"] = ds.Tables["HAPHdr"].Rows[i]["doc_date"];
          dr["amount"] = ds.Tables["HAPHdr"].Rows[i]["amount"];
          dr["curr"] = ds.Tables["HAPHdr"].Rows[i]["curr"];
          dr["rate"] = ds.Tables["HAPHdr"].Rows[i]["rate"];

          dr["note_amt"] = ds.Tables["HAPHdr"].Rows[i]["note_amt"];
          dr["paid_amt"] = ds.Tables["HAPHdr"].Rows[i]["paid_amt"];
          // The same formula as the query filter, so each listed row starts with a positive
          // balance. Example: 1000 + (-200) - 300 = 500.
          dr["balance"] = common.ConvertUtil.ConvertObjToDouble(ds.Tables["HAPHdr"].Rows[i]["amount"]) + 
                                         common.ConvertUtil.ConvertObjToDouble(ds.Tables["HAPHdr"].Rows[i]["note_amt"]) -
                                         common.ConvertUtil.ConvertObjToDouble(ds.Tables["HAPHdr"].Rows[i]["paid_amt"]);
          ds.Tables["dtDoc"].Rows.Add(dr);
        }

        System.Data.DataRow drfind = null;
        bool b = false;

        for (int i=0; i<ds.Tables ["AdjItm"].Rows.Count; i++)
        {
          // Reset before each search. FindRec fills the row by ref, and the null check below
          // treats a still-null row as "not in the open list".
          dr = null;
          if (!common.DataUtil.FindRec(ref dr, ds.Tables["dtDoc"], 
            "source='" + ds.Tables["AdjItm"].Rows[i]["ref_source"].ToString() +
            "' and Doc_no='" + ds.Tables["AdjItm"].Rows[i]["ref_doc"].ToString() + "'"))
          {
            common.StdMsgBox.GeneralErr (common.DataUtil.errMsg, "FindRec");
            return bRet;
          }
          
          // A saved item can point at a document the open-list query dropped, for example one
          // whose balance this adjustment itself brought to zero. Such a row is rebuilt from
          // HAPHdr, first from rows already in memory, then from the database.
          if (dr == null)
          {
            dr = ds.Tables["dtDoc"].NewRow();
            dr["source"] = ds.Tables["AdjItm"].Rows[i]["ref_source"];
            dr["doc_no"] = ds.Tables["AdjItm"].Rows[i]["ref_doc"];
            
            if (!common.DataUtil.FindRec(ref drfind, ds.Tables["HAPHdr"], 
              "branch='" + common.Profile.pBranch +
              "' AND source='" + dr["source"].ToString() +
              "' and doc_no='" + dr["doc_no"].ToString() + "'"))
            {
              common.StdMsgBox.GeneralErr (common.DataUtil.errMsg, "FindRec");
              return bRet;
            }
          
            if (drfind == null)
            {
              // This query has no vendor or balance filter, so it can fetch a document the
              // open-list query skipped. OpenTableAppend loads it into the same HAPHdr table, and
              // the search below looks again.
              sel = "SELECT HAPHdr.*, DMAPBoth.note_amt AS note_amt FROM HAPHdr INNER JOIN " +
                "DMAPBoth ON " + 
                " HAPHdr.branch = DMAPBoth.branch AND HAPHdr.source = DMAPBoth.source AND HAPHdr.doc_no  = " +
                "DMAPBoth.doc_no AND HAPHdr.vendor = DMAPBoth.vendor where HAPHdr.branch = '" +
                common.Profile.pBranch +
                "' AND HAPHdr.source ='" + SqlEsc(dr["source"].ToString()) +
                "' and HAPHdr.doc_no ='" + SqlEsc(dr["doc_no"].ToString()) + "'"; 

              if (!common.ceSqlMethod.sqlFinance.OpenTableAppend ("HAPHdr", sel, ref ds, ref fin.apLib.APAdapter.adHAPHdr))
              {
                common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, "HAPHdr");
                return bRet;
              }
              if (!common.DataUtil.FindRec(ref drfind, ds.Tables["HAPHdr"], 
                "branch='" + common.Profile.pBranch +
                "' AND source='" + dr["source"].ToString() +
                "' and doc_no='" + dr["doc_no"].ToString() + "'"))
              {
                common.StdMsgBox.GeneralErr (common.DataUtil.errMsg, "FindRec");
                return bRet;
              }
              // If the document cannot be found even in the database, the saved item is skipped
              // and gets no grid row.
              if (drfind == null) continue;
            }
            
            dr["doc_type"] = drfind["doc_type"];
            dr["doc_date"] = drfind["doc_date"];
            dr["amount"] = drfind["amount"];
            dr["curr"] = drfind["curr"];
            dr["rate"] = drfind["rate"];
            dr["note_amt"] = drfind["note_amt"];
            dr["paid_amt"] = drfind["paid_amt"];
            dr["balance"] = common.ConvertUtil.ConvertObjToDouble(drfind["amount"]) + 
              common.ConvertUtil.ConvertObjToDouble(drfind["note_amt"]) -
              common.ConvertUtil.ConvertObjToDouble(drfind["paid_amt"]);

            // b marks a row built here that is not yet in dtDoc; rows found by the first search
            // already belong to the table and must not be added twice.
            b = true;
          }
          else
          {
            b = false;
          }

          // The item amount is put back into MatchAmt. Balance keeps the value computed from
          // HAPHdr, which already includes the saved paid_amt.
          // The grid's paid_amt leaves out this item's saved amount, so the allowed limit counts it
          // as available again.
          dr["paid_amt"] = common.ConvertUtil.ConvertObjToDouble(dr["paid_amt"]) -
            common.ConvertUtil.ConvertObjToDouble(ds.Tables["AdjItm"].Rows[i]["adj_amt"]);
          // Example: a saved item of 150 on a document with amount 1000, note_amt 0 and paid_amt
          // 450. The row keeps balance 550, shows MatchAmt 150 and carries paid_amt 300. The later
          // limit check then allows up to 1000 + 0 - 300 = 700.
          dr["Select"] = true;
          dr["MatchAmt"] = ds.Tables["AdjItm"].Rows[i]["adj_amt"] ;

          if (b) ds.Tables["dtDoc"].Rows.Add(dr);
        }
        
        // Refreshes the total label so it matches the restored MatchAmt values.
        CalcTtlAmt ();
        bRet = true;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "SetDocList");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// Marks the three key text boxes and the account editor through the shared mandatory-field
    /// helpers.
    /// </summary>
    private void SetMandatory()
    {
      common.MandatoryField.SetTextbox (ref txtSource);
      common.MandatoryField.SetTextbox (ref txtDoc);
      common.MandatoryField.SetTextbox (ref txtVen);

      common.MandatoryField.SetMaskEdit (ref umeAccCode);
    }

    private void butExit_Click(object sender, System.EventArgs e)
    {
      this.Close ();
    }

    /// <summary>
    /// The lookup is limited to the current branch and "AP". Putting the chosen code into txtSource
    /// raises its TextChanged handler, which refreshes the description and, in add mode, the
    /// document number.
    /// </summary>
    private void butSource_Click(object sender, System.EventArgs e)
    {
      if (fin.finMasterLib.MasterLookupTb.Source (common.Profile.pBranch, "AP"))
        txtSource.Text = fin.finMasterLib.MasterLookupTb.sReturn;
    }

    /// <summary>
    /// Only acts in add mode with a source filled in. It reopens the master tables and asks for the
    /// next document number for that source; if that call returns false, txtDoc keeps its old text.
    /// The local doc hides the field of the same name inside this method.
    /// </summary>
    private void GetNewDoc()
    {
      if (bAdd)
      {
        if (txtSource.Text != "") 
        {
          LoadMasterTb();
          string doc = "";
          if (fin.finLib.SqlUtil.GetNewDocNo (ref doc, txtSource.Text))
            txtDoc.Text = doc;
        }
      }
    }

    /// <summary>
    /// Setting txtVen raises txtVen_TextChanged, which rebuilds the document list for the chosen
    /// vendor.
    /// </summary>
    private void butVen_Click(object sender, System.EventArgs e)
    {
      if (fin.finMasterLib.MasterLookupTb.Vendor ()) 
        txtVen.Text = fin.finMasterLib.MasterLookupTb.sReturn;
    }

    /// <summary>
    /// Setting Value raises umeAccCode_TextChanged, which shows the account's chart description in
    /// lblCode.
    /// </summary>
    private void butCode_Click(object sender, System.EventArgs e)
    {
      if (fin.finMasterLib.MasterLookupTb.Chart (common.Profile.pBranch, "AP"))
        umeAccCode.Value = fin.finMasterLib.MasterLookupTb.sReturn;
    }

    /// <summary>
    /// Needs the New right. AddMode(true) clears the entry, and LoadTrxTb reloads empty AdjHdr and
    /// AdjItm tables. The explicit GetNewDoc covers the case where txtSource already held the
    /// default source: assigning the same text raises no TextChanged, so no number would have been
    /// fetched.
    /// </summary>
    private void butNew_Click(object sender, System.EventArgs e)
    {
      if (rights.New == 0)
      {
        common.StdMsgBox.GeneralInfo ("Access Denied...");
      }
      else
      {
        AddMode (true);
        LoadTrxTb();
        GetNewDoc ();
      }
    }

    /// <summary>
    /// Lists every AP adjustment header of the branch, newest document date first, in the shared
    /// lookup dialog. Picking one loads it for viewing or editing. The query result goes into the
    /// "AllAdj" table through the general adapter; a failed open shows nothing.
    /// </summary>
    private void butLook_Click(object sender, System.EventArgs e)
    {
      string sel = "Select * from AdjHdr where branch = '" + 
        common.Profile.pBranch +
        "' and type = '" + fin.apLib.FixCodeAdjHdrTb.AP + 
        "' Order by doc_date desc"; 
      
      try
      {
        fin.apLib.APAdapter.SetGeneralAd ();
        if (common.ceSqlMethod.sqlFinance.OpenTable ("AllAdj", sel, ref ds, ref fin.apLib.APAdapter.adGeneral))
        {
          common.frmULookup fLook = new common.frmULookup();
          fLook.colList.Add("source", "Source", 100, "", true, "");
          fLook.colList.Add("doc_no", "Doc No", 150, "", true, "");
          fLook.colList.Add("doc_date", "Doc Date", 120, common.SystemSetting.DateFormat, true, "");
          fLook.title = "Adjustment Listing";
          fLook.dt = ds.Tables ["AllAdj"];
          fLook.ShowDialog();
          if (fLook.bSelected)
          {
            // Source is set before the document number because, while bAdd is still true, a source
            // change can fill txtDoc with a fresh number. The next line then overwrites it with
            // the chosen document.
            txtSource.Text = fLook.sSelected [0];
            txtDoc.Text = fLook.sSelected [1];

            // AddMode(false) only locks the keys and relabels, so Save is enabled here by hand.
            // LoadRec may disable it again if the document turns out to be posted. LoadRec runs
            // only when the tables loaded.
            AddMode (false);
            butSave.Enabled =true;
            if (LoadTrxTb()) LoadRec ();
          }
        }
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message,"Lookup");
      }
    }

    /// <summary>
    /// Copies the loaded AdjHdr row into the entry controls. If no row matches, the entry fields
    /// are cleared instead. The row filter uses the text box values as typed.
    /// </summary>
    private void LoadRec()
    {
      try
      {
        System.Data.DataRow[] dr;
        dr = ds.Tables["AdjHdr"].Select(
          "branch='" + common.Profile.pBranch +
          "' and source='" + txtSource.Text +
          "' and doc_no='" + txtDoc.Text +
          "' and type='" + fin.apLib.FixCodeAdjHdrTb.AP + "'");
        
        if (dr.Length>0) 
        {
          // Blanking the vendor first forces TextChanged to fire even when the code equals the
          // previous one. SetDocList then rebuilds the list for this vendor with this adjustment's
          // saved items merged in.
          txtVen.Text = "";
          txtVen.Text = dr[0]["cust_code"].ToString();

          dtpDoc.Value = common.ConvertUtil.ConvertObjToDateTime(dr[0]["doc_date"]);

          dtpTrx.Value = common.ConvertUtil.ConvertObjToDateTime(dr[0]["trx_date"]);
          
          txtRemark.Text = dr[0]["remark"].ToString();

          // adj_acct is stored in masked form, so it is assigned straight back to the masked
          // editor.
          umeAccCode.Value = dr[0]["adj_acct"].ToString ();

          if (common.ConvertUtil.ConvertObjToBool(dr[0]["posted"])) PostedMode (true);
          else PostedMode (false);
        }
        else InitRec ();
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "LoadRec");
      }
    }
    
    /// <summary>
    /// Only the true case does anything: it shows the posted label and disables Save. Passing false
    /// leaves the label and Save as the caller set them.
    /// </summary>
    private void PostedMode (bool post)
    {
      if (post) 
      {
        lblMode.Text = common.StdLblMode.Posted;
        butSave.Enabled =!post;
      }
    }
    
    /// <summary>
    /// Needs the Edit right, then asks for confirmation and checks the mandatory fields. Saving and
    /// posting are separate steps, each committed in its own transaction. If posting fails, the
    /// saved adjustment stays in the database with posted false and the form keeps its current
    /// entry.
    /// </summary>
    private void butSave_Click(object sender, System.EventArgs e)
    {
      if (rights.Edit == 0)
      {
        common.StdMsgBox.GeneralInfo ("Access Denied...");
      }
      else
      {
        if (!common.StandardMsgBox.SaveConfirmation ()) {return;}
        if (!ChkMandatory()) return;      
        
        if (SaveRec ())
        {
          // Posting reads the document back by source and number, so it uses the text box values.
          // ChkPrimary may have replaced the number during SaveRec.
          if (StartPosting (common.Profile.pBranch, txtSource.Text, txtDoc.Text))
          {
            common.StdMsgBox.SaveSuccess ();
            // After a successful post the form starts a fresh document. LoadTrxTb sets up the
            // header and item adapters again and reloads empty tables, and GetNewDoc fetches the
            // next number.
            AddMode (true);
            LoadTrxTb();
            GetNewDoc ();
          }
          else
            common.StdMsgBox.GeneralErr ("Posting failed", "StartPosting");
        }
      }
    }

    /// <summary>
    /// Asks the shared SQL helper whether the source and document number can be used, passing the
    /// code "PJ". If the helper fails, its error is shown. When useNew comes back false, an empty
    /// suggestion means the number is taken and saving stops. A suggested number is offered to the
    /// user and, if accepted, replaces txtDoc. When useNew comes back true the current number is
    /// kept.
    /// </summary>
    private bool ChkPrimary()
    {
      bool bRet = false;
      string newDoc ="";
      bool useNew = false;
      try
      {
        if (!fin.finLib.SqlUtil.ChkDocNoPrimary (common.Profile.pBranch, txtSource.Text, txtDoc.Text, "", "PJ", ref newDoc, ref useNew))
        {
          common.StdMsgBox.GeneralInformation (fin.finLib.SqlUtil.sErrMsg,"ChkDocNoPrimary");
          return bRet;
        }
        if (!useNew)
        {
          if (newDoc == "")
          {
            common.StdMsgBox.PrimaryKeyExist ("Document No"); 
            return bRet;
          }
          if (!common.StdMsgBox.UseNewDoc (newDoc)) return bRet;
          txtDoc.Text = newDoc;
        }
        bRet = true;
      }
      catch(Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "ChkPrimary");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// Runs in a fixed order. It prepares the DMAPBoth adapter and, for new documents only, checks
    /// the number. It then stages the header row and the item rows, which adjust paid amounts in
    /// memory, and writes everything in one transaction through UpdateTb. Any false step stops the
    /// save and leaves the staged changes in ds.
    /// </summary>
    private bool SaveRec()
    {
      bool bRet = false;
      string oldDoc = txtDoc.Text;
      
      try
      {
        fin.apLib.APAdapter.SetDMAPBothAdapter ();

        if (bAdd)
        {
          if (!ChkPrimary()) return bRet;
        }

        if (!SaveAdjHdr ())  return bRet;
        if (!SaveAdjItm ()) return bRet;
        if (!UpdateTb()) return bRet;
             
        bRet = true;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "SaveRec");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// Writes the staged changes in one database transaction: AdjHdr, AdjItm, HAPHdr, DMAPBoth, the
    /// Source master table and, when it is loaded, SourceAutoNo. The first failed write rolls back
    /// and reports that table. The finally block detaches the transaction from every adapter,
    /// whatever the outcome.
    /// </summary>
    private bool UpdateTb()
    {
      bool bRet = false;
      try
      {
        common.ceSqlMethod.sqlFinance.BeginTrans ();
        // Each adapter is bound to the same open transaction. The three flags passed to SetTrans
        // differ per adapter and are passed through to the common helper unchanged.
        common.ComSqlUtil.SetTrans(ref fin.finMasterLib.MasterAdapter.adSource, common.ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
        common.ComSqlUtil.SetTrans(ref fin.apLib.APAdapter.adAdjHdr, common.ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
        common.ComSqlUtil.SetTrans(ref fin.apLib.APAdapter.adAdjItm, common.ceSqlMethod.sqlFinance.GetTransaction, true, true, true);
        common.ComSqlUtil.SetTrans(ref fin.apLib.APAdapter.adHAPHdr, common.ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
        common.ComSqlUtil.SetTrans(ref fin.apLib.APAdapter.adDMAPBoth, common.ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
        if (fin.finMasterLib.MasterAdapter.adSourceAutoNo != null)
          common.ComSqlUtil.SetTrans(ref fin.finMasterLib.MasterAdapter.adSourceAutoNo, common.ceSqlMethod.sqlFinance.GetTransaction, true, true, false);
          
        if (!common.ceSqlMethod.sqlFinance.UpdateTable ("AdjHdr", ref fin.apLib.APAdapter.adAdjHdr, ref ds))
        {
          common.ceSqlMethod.sqlFinance.RollbackTrans ();
          common.StdMsgBox.UpdateError ("AdjHdr", common.ceSqlMethod.sqlFinance.GetErrorMsg);
          return bRet;
        }

        if (!common.ceSqlMethod.sqlFinance.UpdateTable ("AdjItm", ref fin.apLib.APAdapter.adAdjItm, ref ds))
        {
          common.ceSqlMethod.sqlFinance.RollbackTrans ();
          common.StdMsgBox.UpdateError ("AdjItm", common.ceSqlMethod.sqlFinance.GetErrorMsg);
          return bRet;
        }
        
        if (!common.ceSqlMethod.sqlFinance.UpdateTable ("HAPHdr", ref fin.apLib.APAdapter.adHAPHdr, ref ds))
        {
          common.ceSqlMethod.sqlFinance.RollbackTrans ();
          common.StdMsgBox.UpdateError ("HAPHdr", common.ceSqlMethod.sqlFinance.GetErrorMsg);
          return bRet;
        }
      
        if (!common.ceSqlMethod.sqlFinance.UpdateTable ("DMAPBoth", ref fin.apLib.APAdapter.adDMAPBoth, ref ds))
        {
          common.ceSqlMethod.sqlFinance.RollbackTrans ();
          common.StdMsgBox.UpdateError ("adDMAPBoth", common.ceSqlMethod.sqlFinance.GetErrorMsg);
          return bRet;
        }

        // The Source table comes from the master library's own DataSet, not from ds, but it is
        // written inside the same transaction.
        if (!common.ceSqlMethod.sqlFinance.UpdateTable (fin.finMasterLib.MasterTBName.Source, ref fin.finMasterLib.MasterAdapter.adSource, ref fin.finMasterLib.MasterAdapter.ds))
        {
          common.ceSqlMethod.sqlFinance.RollbackTrans ();
          common.StdMsgBox.UpdateError (fin.finMasterLib.MasterTBName.Source, common.ceSqlMethod.sqlFinance.GetErrorMsg);
          return bRet;
        }   
        
        if (fin.finMasterLib.MasterAdapter.ds.Tables.Contains (fin.finMasterLib.MasterTBName.sourceAutoNo ))
        {
          if (!common.ceSqlMethod.sqlFinance.UpdateTable (fin.finMasterLib.MasterTBName.sourceAutoNo, ref fin.finMasterLib.MasterAdapter.adSourceAutoNo, ref fin.finMasterLib.MasterAdapter.ds))
          {
            common.ceSqlMethod.sqlFinance.RollbackTrans ();
            common.StdMsgBox.UpdateError ("SourceAutoNo", common.ceSqlMethod.sqlFinance.GetErrorMsg);
            return bRet;
          }    
        }

        // Commit happens only after every table write above succeeded.
        common.ceSqlMethod.sqlFinance.CommitTrans ();

        bRet = true;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "UpdateTb");
        bRet = false;
      }
      finally
      {
        common.ComSqlUtil.FreeTrans(ref fin.finMasterLib.MasterAdapter.adSource);
        common.ComSqlUtil.FreeTrans(ref fin.apLib.APAdapter.adAdjHdr);
        common.ComSqlUtil.FreeTrans(ref fin.apLib.APAdapter.adAdjItm);
        common.ComSqlUtil.FreeTrans(ref fin.apLib.APAdapter.adHAPHdr);
        common.ComSqlUtil.FreeTrans(ref fin.apLib.APAdapter.adDMAPBoth);
        if (fin.finMasterLib.MasterAdapter.adSourceAutoNo != null)
          common.ComSqlUtil.FreeTrans(ref fin.finMasterLib.MasterAdapter.adSourceAutoNo);
      }
      return bRet;
    }

    /// <summary>
    /// Stages the one AdjHdr row: a new row in add mode, otherwise Rows[0], the single header
    /// LoadTrxTb loaded for this key. posted is reset to false on every save, and LoadPostingTb
    /// only picks up headers with posted = 0. is_cust false marks the row as vendor-side, and
    /// created_by is overwritten with the current user.
    /// </summary>
    private bool SaveAdjHdr()
    {
      bool bRet = false;
      try
      {
        System.Data.DataRow dr = null;
        if (bAdd) dr = ds.Tables ["AdjHdr"].NewRow();
        else dr = ds.Tables ["AdjHdr"].Rows[0];

        dr["branch"] = common.Profile.pBranch;
        dr["source"] = txtSource.Text;
        dr["doc_no"] = txtDoc.Text;
        dr["type"] = fin.apLib.FixCodeAdjHdrTb.AP;

        dr["cust_code"] = txtVen.Text ;
        dr["trx_date"] = dtpTrx.Value;
        dr["doc_date"] = dtpDoc.Value;

        dr["remark"] = txtRemark.Text;
        dr["is_cust"] = false;

        dr["adj_acct"] = umeAccCode.Value;

        dr["created_by"] = common.Profile.pUser;

        dr["batch_no"] = "999";
        dr["posted"] = false;
        if (bAdd) ds.Tables["AdjHdr"].Rows.Add(dr);
        
        bRet = true;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "SaveAdjHdr");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// Replaces the item rows. The first loop undoes every previously saved item: it subtracts its
    /// amount from paid_amt in DMAPBoth and HAPHdr and deletes the row. The second loop adds an
    /// item for each dtDoc row with a non-zero MatchAmt and adds that amount back. Example: editing
    /// an item from 150 to 200 moves paid_amt from 450 to 300 and then to 500.
    /// </summary>
    private bool SaveAdjItm()
    {
      bool bRet = false;
      string refSource = "", refDoc = "";
      double adjAmt = 0;
      try
      {
        for (int i=0; i<ds.Tables ["AdjItm"].Rows.Count; i++ )
        {
          refSource = ds.Tables["AdjItm"].Rows[i]["ref_source"].ToString();
          refDoc = ds.Tables["AdjItm"].Rows[i]["ref_doc"].ToString();
          // "adj_Amt" still reaches the adj_amt column, because a DataTable column lookup falls
          // back to a case-insensitive match.
          adjAmt = common.ConvertUtil.ConvertObjToDouble(ds.Tables["AdjItm"].Rows[i]["adj_Amt"]);
          if (!UpdateDMAPBothTb (true, refSource, refDoc, adjAmt)) return bRet;
          if (!UpdateHAPHdrTb (true, refSource, refDoc, adjAmt)) return bRet;
          // Rows loaded from the database stay in the collection marked Deleted, so the index loop
          // still visits each one and the adapter later deletes them.
          ds.Tables["AdjItm"].Rows[i].Delete ();
        }

        // Only rows with a non-zero adjustment become items, so a ticked row reset to 0 by
        // validation is left out.
        System.Data.DataRow[] dr = ds.Tables ["dtDoc"].Select ("MatchAmt <> 0");
        System.Data.DataRow dr1 = null;
        foreach (System.Data.DataRow drTmp in dr)
        {
          refSource = drTmp["source"].ToString();
          refDoc= drTmp["doc_no"].ToString();
          adjAmt = common.ConvertUtil.ConvertStrToDouble(drTmp["MatchAmt"].ToString());
          dr1 = ds.Tables["AdjItm"].NewRow();
          
          dr1["branch"] = common.Profile.pBranch;
          dr1["source"] = txtSource.Text;
          dr1["doc_no"] = txtDoc.Text;
          dr1["type"] = fin.apLib.FixCodeAdjHdrTb.AP;

          dr1["ref_source"] = drTmp["source"];
          dr1["ref_doc"] = drTmp["doc_no"];
          dr1["ref_curr"] = drTmp["curr"];
          dr1["ref_rate"] = drTmp["rate"];
          dr1["adj_amt"] = drTmp["MatchAmt"];

          dr1["batch_no"] = "999";
          dr1["posted"] = false;
          ds.Tables["AdjItm"].Rows.Add(dr1);

          if (!UpdateDMAPBothTb (false, refSource, refDoc, adjAmt)) return bRet;
          if (!UpdateHAPHdrTb (false, refSource, refDoc, adjAmt)) return bRet;
        }
        bRet = true;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "SaveAdjHdr");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// Finds the DMAPBoth row for the document and changes its paid amount, loading the row from
    /// the database on first use. With bRemove the amount is taken off and the fully-paid marks are
    /// cleared. Otherwise the amount is added and the row is flagged paid when amount equals
    /// paid_amt exactly. Example: amount 1000, paid 850, adding 150 gives 1000, so paid becomes
    /// true and full_paid_on gets the document date.
    /// </summary>
    private bool UpdateDMAPBothTb(bool bRemove, string invSource, string invDoc, double adjAmt)
    {
      bool bRet = false;
      try
      {
        // The first call of a save creates the DMAPBoth table by loading this document's row.
        // Later calls append rows for other documents into the same table.
        if (!ds.Tables.Contains ("DMAPBoth"))
        {
          if (!AppendDMAPBothTb (common.Profile.pBranch, invSource, invDoc)) return bRet;
        }
        System.Data.DataRow dr = null;
        if (!common.DataUtil.FindRec(ref dr, ds.Tables["DMAPBoth"], 
          "branch='" + common.Profile.pBranch +
          "' and source='" + invSource + "' and doc_no = '" + invDoc + "'"))
        {
          common.StdMsgBox.GeneralErr (common.DataUtil.errMsg, "FindRec");
          return bRet;
        }

        if (dr == null)
        {
          if (!AppendDMAPBothTb (common.Profile.pBranch, invSource, invDoc)) return bRet;
          if (!common.DataUtil.FindRec(ref dr, ds.Tables["DMAPBoth"], 
            "branch='" + common.Profile.pBranch +
            "' and source='" + invSource + "' and doc_no = '" + invDoc + "'"))
          {
            common.StdMsgBox.GeneralErr (common.DataUtil.errMsg, "FindRec");
            return bRet;
          }
          // Still missing after a direct load means the document has no DMAPBoth row; the save
          // stops with a message.
          if (dr == null)
          {
            common.StdMsgBox.GeneralInformation ("Unable to find the record in DMAPBoth Table.", "FindRec");
            return bRet;
          }
        }
        
        if (bRemove)
        {
          dr["paid_amt"] = common.ConvertUtil.ConvertObjToDouble(dr["paid_amt"]) - adjAmt;
          dr["full_paid_on"] = System.DBNull.Value;
          dr["paid"] = false;
        }
        else
        {
          dr["paid_amt"] = common.ConvertUtil.ConvertObjToDouble(dr["paid_amt"]) + adjAmt;
          if (common.ConvertUtil.ConvertObjToDouble(dr["amount"])==common.ConvertUtil.ConvertObjToDouble(dr["paid_amt"]))
          {
            dr["full_paid_on"] = dtpDoc.Value;
            dr["paid"] = true; 
          }
          else
          {
            dr["full_paid_on"] = System.DBNull.Value;
            dr["paid"] = false; 
          }
        }
        bRet = true ;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "UpdateDMAPBothTb");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// Does the same paid-amount change on the HAPHdr row, using the same equality test for
    /// full_paid_on, but HAPHdr has no paid flag. SetDocList has already created the HAPHdr table,
    /// so only a missing row needs a database load.
    /// </summary>
    private bool UpdateHAPHdrTb(bool bRemove, string invSource, string invDoc, double adjAmt)
    {
      bool bRet = false;
      try
      {
        System.Data.DataRow dr = null;
        if (!common.DataUtil.FindRec(ref dr, ds.Tables["HAPHdr"], 
          "branch='" + common.Profile.pBranch +
          "' and source='" + invSource + "' and doc_no = '" + invDoc  + "'"))
        {
          common.StdMsgBox.GeneralErr (common.DataUtil.errMsg, "FindRec");
          return bRet;
        }

        if (dr == null)
        {
          if (!AppendHAPHdrTb (common.Profile.pBranch, invSource, invDoc)) return bRet;
          
          if (!common.DataUtil.FindRec(ref dr, ds.Tables["HAPHdr"], 
            "branch='" + common.Profile.pBranch +
            "' and source='" + invSource + "' and doc_no = '" + invDoc  + "'"))
          {
            common.StdMsgBox.GeneralErr (common.DataUtil.errMsg, "FindRec");
            return bRet;
          }
          if (dr == null)
          {
            common.StdMsgBox.GeneralInformation ("Unable to find the record in HAPHdrTb.", "FindRec");
            return bRet;
          }
        }

        if (bRemove)
        {
          dr["paid_amt"] = common.ConvertUtil.ConvertObjToDouble(dr["paid_amt"]) - adjAmt;
          dr["full_paid_on"] = System.DBNull.Value;
        }
        else
        {
          dr["paid_amt"] = common.ConvertUtil.ConvertObjToDouble(dr["paid_amt"]) + adjAmt;
          if (common.ConvertUtil.ConvertObjToDouble(dr["amount"])==common.ConvertUtil.ConvertObjToDouble(dr["paid_amt"]))
            dr["full_paid_on"] = dtpDoc.Value;
          else
            dr["full_paid_on"] = System.DBNull.Value;
        }
        bRet = true;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "UpdateHAPHdrTb");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// Loads one document's DMAPBoth row into ds by branch, source and document number.
    /// OpenTableAppend keeps rows already loaded for other documents.
    /// </summary>
    private bool AppendDMAPBothTb(string branch, string source, string doc)
    {
      bool bRet = false;
      try
      {
        string sel = "Select * from DMAPBoth where branch = '" + 
          branch +
          "' and source='" + SqlEsc(source) +
          "' and doc_no = '" + SqlEsc(doc) + "'"; 

        if (!common.ceSqlMethod.sqlFinance.OpenTableAppend ("DMAPBoth", sel, ref ds, ref fin.apLib.APAdapter.adDMAPBoth))
        {
          common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, "DMAPBoth");
          return  bRet;
        } 

        bRet = true;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "AppendDMAPBothTb");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// Loads one document's HAPHdr row into the shared HAPHdr table, so later searches by branch,
    /// source and number can find it.
    /// </summary>
    private bool AppendHAPHdrTb(string branch, string source, string doc)
    {
      bool bRet = false;
      try
      {
        string sel = "Select * from HAPHdr where branch = '" + 
          branch +
          "' and source='" + SqlEsc(source) +
          "' and doc_no = '" + SqlEsc(doc) + "'"; 

        if (!common.ceSqlMethod.sqlFinance.OpenTableAppend ("HAPHdr", sel, ref ds, ref fin.apLib.APAdapter.adHAPHdr))
        {
          common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, "HAPHdr");
          return  bRet;
        } 
        bRet = true;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "AppendHAPHdrTb");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// Only a loaded document can be deleted; in add mode nothing happens.
    /// </summary>
    private void butDelete_Click(object sender, System.EventArgs e)
    {
      if (bAdd) return;
      if (DeleteRec ()) common.StdMsgBox.DeleteSuccess ();
    }

    /// <summary>
    /// Marks the header deleted and reverses every item the same way the first loop of SaveAdjItm
    /// does. It then writes the deletion and the restored paid amounts in one transaction through
    /// UpdateTb.
    /// </summary>
    private bool DeleteRec()
    {
      bool bRet = false;
      string refSource = "", refDoc = "";
      double adjAmt = 0;
      try
      {
        fin.apLib.APAdapter.SetDMAPBothAdapter ();

        if (ds.Tables ["AdjHdr"].Rows.Count >0)
          ds.Tables ["AdjHdr"].Rows[0].Delete ();
        for (int i=0; i<ds.Tables ["AdjItm"].Rows.Count; i++ )
        {
          refSource = ds.Tables["AdjItm"].Rows[i]["ref_source"].ToString();
          refDoc = ds.Tables["AdjItm"].Rows[i]["ref_doc"].ToString();
          adjAmt = common.ConvertUtil.ConvertObjToDouble(ds.Tables["AdjItm"].Rows[i]["adj_Amt"]);
          if (!UpdateDMAPBothTb (true, refSource, refDoc, adjAmt)) return bRet;
          if (!UpdateHAPHdrTb (true, refSource, refDoc, adjAmt)) return bRet;
          ds.Tables["AdjItm"].Rows[i].Delete ();
        }
        bRet = UpdateTb ();
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "DeleteRec");
        bRet = false;
      }
      return bRet;
    }

    #endregion

    #region "Doc Routines"
    /// <summary>
    /// Sets captions, widths and number formats for the entry grid. doc_type, note_amt and paid_amt
    /// are hidden but stay in the rows, because the cell handlers read them. In single-currency
    /// setups the currency and rate columns are hidden as well.
    /// </summary>
    private void ugDoc_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
    {
      e.Layout.Bands[0].Columns["Select"].Width = 60;
      e.Layout.Bands[0].Columns["doc_type"].Hidden = true;
      e.Layout.Bands[0].Columns["note_amt"].Hidden = true;
      e.Layout.Bands[0].Columns["paid_amt"].Hidden = true;
      
      e.Layout.Bands[0].Columns["source"].Header.Caption = "Source";
      e.Layout.Bands[0].Columns["source"].Width = 80;

      e.Layout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
      e.Layout.Bands[0].Columns["doc_no"].Width = 120;

      e.Layout.Bands[0].Columns["doc_date"].Header.Caption = "Doc Date";
      e.Layout.Bands[0].Columns["doc_date"].Width = 120;
      
      e.Layout.Bands[0].Columns["amount"].Header.Caption = "Amount";
      e.Layout.Bands[0].Columns["amount"].Width = 120;
      e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right; 
      e.Layout.Bands[0].Columns["amount"].Format = "#,###,###,##0.00";

      if (fin.finLib.FinancialSetting.bSingleCurr)
      {
        e.Layout.Bands[0].Columns["curr"].Hidden = true;
        e.Layout.Bands[0].Columns["rate"].Hidden = true;
      }
      else
      {
        e.Layout.Bands[0].Columns["curr"].Header.Caption = "Curr";
        e.Layout.Bands[0].Columns["curr"].Width = 60;
        e.Layout.Bands[0].Columns["rate"].Header.Caption = "Rate";
        e.Layout.Bands[0].Columns["rate"].Width = 120;
        e.Layout.Bands[0].Columns["rate"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right; 
      }

      e.Layout.Bands[0].Columns["balance"].Header.Caption = "Balance";
      e.Layout.Bands[0].Columns["balance"].Width = 120;
      e.Layout.Bands[0].Columns["balance"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right; 
      e.Layout.Bands[0].Columns["balance"].Format = "#,###,###,##0.00";

      e.Layout.Bands[0].Columns["MatchAmt"].Header.Caption = "Adjust Amt";
      e.Layout.Bands[0].Columns["MatchAmt"].Width = 120;
      e.Layout.Bands[0].Columns["MatchAmt"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right; 
      e.Layout.Bands[0].Columns["MatchAmt"].Format = "#,###,###,##0.00";

      // Locks every column except Select and MatchAmt. The next two lines open Select and MatchAmt by
      // name, so those remain the editable columns.
      for (int i=0; i<ugDoc.DisplayLayout.Bands.Count; i++)
      {
        for (int j=0; j<ugDoc.DisplayLayout.Bands[i].Columns.Count; j++)
          if (e.Layout.Bands[i].Columns[j].Key != "Select" && e.Layout.Bands[i].Columns[j].Key != "MatchAmt")
            e.Layout.Bands[i].Columns[j].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
      }
      // These two lines reopen Select and MatchAmt after the lock loop so they stay editable.
      e.Layout.Bands[0].Columns["Select"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
      e.Layout.Bands[0].Columns["MatchAmt"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
    }

    /// <summary>
    /// Reacts only to the Select checkbox, as it is edited. Ticking fills MatchAmt with the full
    /// remaining amount and sets balance to 0. Example: 1000 + (-200) - 300 = 500, so MatchAmt is
    /// 500 and balance is 0. Unticking adds MatchAmt back to balance and resets MatchAmt to 0.
    /// </summary>
    private void ugDoc_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
    {
      if (e.Cell.Column.Key != "Select") return;
    
      try
      {
        if (common.ConvertUtil.ConvertObjToBool(e.Cell.Text))
        {
          double v = common.ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells ["amount"].Value.ToString ()) +
                           common.ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells ["note_amt"].Value.ToString ()) -
                           common.ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells ["paid_amt"].Value.ToString ());
          double v1 = common.ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells ["amount"].Value.ToString ());
          double v2 = common.ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells ["MatchAmt"].Value.ToString ());

          e.Cell.Row.Cells ["MatchAmt"].Value = v;
          e.Cell.Row.Cells ["balance"].Value = v - common.ConvertUtil.ConvertObjToDouble (e.Cell.Row.Cells ["MatchAmt"].Value);
        }
        else
        {
          e.Cell.Row.Cells ["balance"].Value = common.ConvertUtil.ConvertObjToDouble (e.Cell.Row.Cells ["balance"].Value) + 
            common.ConvertUtil.ConvertObjToDouble (e.Cell.Row.Cells ["MatchAmt"].Value);
          e.Cell.Row.Cells ["MatchAmt"].Value = 0;
        }
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "ugInv_CellChange");
      }
    }
    
    /// <summary>
    /// Checks a typed MatchAmt. For doc_type "C" it must not be positive, and for "D" it must not
    /// be negative. Its magnitude must not exceed amount + note_amt - paid_amt. A rejected entry is
    /// reset to 0. An accepted one sets balance to that limit minus MatchAmt and refreshes the
    /// total. Example: a "D" document with amount 1000, note_amt 0, paid_amt 300 has limit 700;
    /// entering 250 gives balance 450, while 800 is refused.
    /// </summary>
    private void ugDoc_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
    {
      if (e.Cell.Column.Key == "MatchAmt")
      {
        double v = common.ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells ["amount"].Value.ToString ()) +
                         common.ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells ["note_amt"].Value.ToString ()) -
                         common.ConvertUtil.ConvertStrToDouble(e.Cell.Row.Cells ["paid_amt"].Value.ToString ());
        double v1 = common.ConvertUtil.ConvertObjToDouble(e.Cell.Row.Cells["MatchAmt"].Value);
        string typ = e.Cell.Row.Cells["doc_type"].Text;
        if (typ=="C" && v1>0)
        {
          common.StdMsgBox.GeneralInformation ("Adjustment Amount must be in negative. Changes is cancelled.", "Information");
          e.Cell.Value = 0;
        }
        else if (typ=="D" && v1<0)
        {
          common.StdMsgBox.GeneralInformation ("Adjustment Amount must be in positive. Changes is cancelled.", "Information");
          e.Cell.Value = 0;
        }
        else
        {
          if (v1<0) v1 = -v1;
          if (v < v1)
          {
            common.StdMsgBox.GeneralInformation ("Amount Exceed Balance. Changes is cancelled.", "Information");
            e.Cell.Value = 0;
          }
          else 
          {
            e.Cell.Row.Cells ["balance"].Value = v - common.ConvertUtil.ConvertObjToDouble (e.Cell.Row.Cells ["MatchAmt"].Value);
          
            CalcTtlAmt ();
          }
        }
      }
    }
    /// <summary>
    /// Sums MatchAmt over the grid rows through the shared grid helper and shows it with two
    /// decimals.
    /// </summary>
    private void CalcTtlAmt()
    {
      lblTtlAdj.Text = common.UWinGridUtil.CalTotal (ref ugDoc, "MatchAmt").ToString("#,###,##0.00");
    }
		#endregion

    #region "Inquiry Routine"

    /// <summary>
    /// Lays out the inquiry grid. Band 0 is the InqList header query; band 1 is InqItm, reached
    /// through the "Inq" relation, and is only set up once that table exists. Rate gets four
    /// decimals and amounts get two.
    /// </summary>
    private void ugInq_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
    {
      e.Layout.Bands[0].Columns["branch"].Hidden = true;
      e.Layout.Bands[0].Columns["source"].Hidden = true;
      e.Layout.Bands[0].Columns["type"].Hidden = true;
      e.Layout.Bands[0].Columns["cust_code"].Hidden = true;
      e.Layout.Bands[0].Columns["trx_date"].Hidden = true;
      e.Layout.Bands[0].Columns["is_cust"].Hidden = true;
      e.Layout.Bands[0].Columns["posted"].Hidden = true;
      e.Layout.Bands[0].Columns["descr"].Hidden = true;  

      e.Layout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
      e.Layout.Bands[0].Columns["doc_no"].Width = 120;

      e.Layout.Bands[0].Columns["name"].Header.Caption = "Vendor";
      e.Layout.Bands[0].Columns["name"].Width = 250;

      e.Layout.Bands[0].Columns["doc_date"].Header.Caption = "Doc Date";
      e.Layout.Bands[0].Columns["doc_date"].Width = 120;
      
      e.Layout.Bands[0].Columns["remark"].Header.Caption = "Remark";
      e.Layout.Bands[0].Columns["remark"].Width = 300;
      
      e.Layout.Bands[0].Columns["adj_acct"].Header.Caption = "Adj Acct";
      e.Layout.Bands[0].Columns["adj_acct"].Width = 250;
      e.Layout.Bands[0].Columns["adj_acct"].MaskInput = fin.finLib.FinancialSetting.GLCodeFormat;
      e.Layout.Bands[0].Columns["adj_acct"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
      e.Layout.Bands[0].Columns["adj_acct"].MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;

      if (ds.Tables.Contains ("InqItm"))
      {
        e.Layout.Bands[1].Columns["branch"].Hidden = true;
        e.Layout.Bands[1].Columns["source"].Hidden = true;
        e.Layout.Bands[1].Columns["doc_no"].Hidden = true;
        e.Layout.Bands[1].Columns["type"].Hidden = true;
        e.Layout.Bands[1].Columns["posted"].Hidden = true;
        e.Layout.Bands[1].Columns["batch_no"].Hidden = true;

        e.Layout.Bands[1].Columns["ref_source"].Header.Caption = "Source";
        e.Layout.Bands[1].Columns["ref_source"].Width = 70;

        e.Layout.Bands[1].Columns["ref_doc"].Header.Caption = "Doc No";
        e.Layout.Bands[1].Columns["ref_doc"].Width = 120;

        if (fin.finLib.FinancialSetting.bSingleCurr)
        {
          e.Layout.Bands[1].Columns["ref_curr"].Hidden = true;
          e.Layout.Bands[1].Columns["ref_rate"].Hidden = true;
        }
        else
        {
          e.Layout.Bands[1].Columns["ref_curr"].Header.Caption = "Curr";
          e.Layout.Bands[1].Columns["ref_curr"].Width = 60;
          e.Layout.Bands[1].Columns["ref_rate"].Header.Caption = "Rate";
          e.Layout.Bands[1].Columns["ref_rate"].Width = 120;
          e.Layout.Bands[1].Columns["ref_rate"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right; 
          e.Layout.Bands[1].Columns["ref_rate"].Format = "#,##0.0000";
        }
        e.Layout.Bands[1].Columns["adj_amt"].Header.Caption = "Adjustment Amt";
        e.Layout.Bands[1].Columns["adj_amt"].Width = 120;
        e.Layout.Bands[1].Columns["adj_amt"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right; 
        e.Layout.Bands[1].Columns["adj_amt"].Format = "#,###,###,##0.00";
      }
      
      // Locking goes by column position, not key: only positions 1 and 2 of each band stay
      // editable. In band 0 those are source and doc_no, in the order the inquiry SELECT lists
      // them.
      for (int i=0; i<ugInq.DisplayLayout.Bands.Count; i++)
      {
        for (int j=0; j<ugInq.DisplayLayout.Bands[i].Columns.Count; j++)
          if (j!=1 && j!=2)
            e.Layout.Bands[i].Columns[j].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
      }
    }

    /// <summary>
    /// Checks source, document number, vendor and debit account in that order, and returns the
    /// result of the first failure message. Then the MatchAmt total must be non-zero. The test is
    /// on the sum, so entries of 100 and -100 also count as zero.
    /// </summary>
    private bool ChkMandatory()
    {
      if(txtSource.Text == "")
        return common.StdMsgBox.MandatoryFail (ref txtSource, "Source");
      else if (txtDoc.Text=="")
        return common.StdMsgBox.MandatoryFail (ref txtDoc, "Doc No");
      else if (txtVen.Text == "")
        return common.StdMsgBox.MandatoryFail (ref txtVen, "Vendor");
      else if (umeAccCode.Text=="")
        return common.StdMsgBox.MandatoryFail (ref umeAccCode, "Debited Account");
      else
      {
        double ttl = common.UWinGridUtil.CalTotal (ref ugDoc, "MatchAmt");
        if (ttl==0)
        {
        common.StdMsgBox.GeneralInformation ("Please select at least one document to do adjustment.", "Information");
          return false;
        }
        else
          return true;
      }
    }

    /// <summary>
    /// Only the inquiry tab triggers work: selecting it reruns the inquiry with the current filter.
    /// </summary>
    private void uTabMain_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
    {
      string key = e.Tab.Key;
      switch (key)
      {
        case "inquiry":
          GetInqList ();
          break;
      }
    }
    
    /// <summary>
    /// Switching the tab raises SelectedTabChanged, which refreshes the inquiry list; the title is
    /// then updated to match.
    /// </summary>
    private void butInquiry_Click(object sender, System.EventArgs e)
    {
      uTabMain.SelectedTab = uTabMain.Tabs ["inquiry"];
      InquiryTitle();
    }

    private void butEntry_Click(object sender, System.EventArgs e)
    {
     uTabMain.SelectedTab = uTabMain.Tabs ["entry"];
     EntryTitle();
    }
    
    private void butClose_Click(object sender, System.EventArgs e)
    {
      this.Close ();
    }

    /// <summary>
    /// The vendor name label follows every change, including a cleared box. The document list is
    /// only rebuilt for a non-empty code, so clearing the vendor does not empty dtDoc here.
    /// </summary>
    private void txtVen_TextChanged(object sender, System.EventArgs e)
    {
      lblVen.Text = fin.finMasterLib.MasterGetDescr.Vendor (common.Profile.pBranch, txtVen.Text);
      if (txtVen.Text != "")
        SetDocList();
    }
    
    private void txtInqVen_TextChanged(object sender, System.EventArgs e)
    {
      lblInqVen.Text = fin.finMasterLib.MasterGetDescr.Vendor(common.Profile.pBranch, txtInqVen.Text);
    }
    
    /// <summary>
    /// Reads umeAccCode.Value, the same lookup umeAccCode_TextChanged performs.
    /// </summary>
    private void txtCode_TextChanged(object sender, System.EventArgs e)
    {
      lblCode.Text = fin.finMasterLib.MasterGetDescr.Chart (common.Profile.pBranch, umeAccCode.Value.ToString (), "AP");
    }
    
    /// <summary>
    /// GetNewDoc ignores the call outside add mode, so editing an existing document keeps its
    /// number.
    /// </summary>
    private void txtSource_TextChanged(object sender, System.EventArgs e)
    {
      lblSource.Text = fin.finMasterLib.MasterGetDescr.Source (common.Profile.pBranch, txtSource.Text, "AP");
      GetNewDoc();
    }

    /// <summary>
    /// The pickers follow the checkbox, and GetInqFilterStr adds the date range only while it is
    /// ticked.
    /// </summary>
    private void chkInqDate_CheckedChanged(object sender, System.EventArgs e)
    {
      dtpInqFr.Enabled = chkInqDate.Checked ;
      dtpInqTo.Enabled = chkInqDate.Checked;
    }

    private void butInqVen_Click(object sender, System.EventArgs e)
    {
      if (fin.finMasterLib.MasterLookupTb.Vendor ()) 
        txtInqVen.Text = fin.finMasterLib.MasterLookupTb.sReturn;
    }

    private void butInqFind_Click(object sender, System.EventArgs e)
    {
      GetInqList ();
    }

    /// <summary>
    /// Loads the filtered AdjHdr headers, with the Chart description and Vendor name joined in,
    /// into InqList, ordered by document date. For each header it appends that document's AdjItm
    /// rows into InqItm. It links the two tables once through the "Inq" relation on source and
    /// document number, then binds InqList to the grid and shows the header count.
    /// </summary>
    private bool GetInqList()
    {
      bool bRet = false;
      try
      {
        string strSel = "SELECT AdjHdr.branch, AdjHdr.source, AdjHdr.doc_no, AdjHdr.type, AdjHdr.cust_code, Vendor.name, AdjHdr.trx_date, " +
          "AdjHdr.doc_date, AdjHdr.remark, AdjHdr.is_cust, AdjHdr.adj_acct, " +
          "AdjHdr.posted, Chart.descr FROM AdjHdr LEFT OUTER JOIN " +
                          "Chart ON AdjHdr.branch = Chart.branch AND AdjHdr.adj_acct = Chart.code LEFT OUTER JOIN " +
                          "Vendor ON AdjHdr.branch = Vendor.branch AND AdjHdr.cust_code = Vendor.code " +
                          GetInqFilterStr() + " Order by doc_date";
        
        fin.apLib.APAdapter.SetGeneralAd ();
        if (!common.ceSqlMethod.sqlFinance.OpenTable("InqList", strSel, ref ds, ref fin.apLib.APAdapter.adGeneral))
        {
          common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, "InqList");
          return bRet;
        }
        string refsource = "";
        string refDoc = "";
        // InqItm is filled by appending, so it is emptied first; otherwise each search would add
        // the items again.
        if (ds.Tables.Contains ("InqItm")) ds.Tables ["InqItm"].Rows.Clear ();
        for (int i=0; i<ds.Tables ["InqList"].Rows.Count; i++)
        {
          refsource = ds.Tables["InqList"].Rows[i]["source"].ToString();
          refDoc = ds.Tables ["InqList"].Rows[i]["doc_no"].ToString();
          strSel = "Select * from AdjItm where branch = '" + 
            common.Profile.pBranch +
            "' and source='" + SqlEsc(refsource) +
            "' and doc_no='" + SqlEsc(refDoc) + "'"; 

          if (!common.ceSqlMethod.sqlFinance.OpenTableAppend ("InqItm", strSel, ref ds, ref fin.apLib.APAdapter.adGeneral))
          {
            common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, "InqList");
            return bRet;
          } 
        }

        // The relation is created without constraints (the last argument is false).
        // Relations.Contains stops it being added a second time on later searches.
        if (!ds.Relations.Contains ("Inq"))
        {
          if (ds.Tables.Contains ("InqItm"))
          {
            System.Data.DataColumn [] parCol = new System.Data.DataColumn[2];
            parCol [0] = ds.Tables ["InqList"].Columns ["source"];
            parCol [1] = ds.Tables ["InqList"].Columns ["doc_no"];

            System.Data.DataColumn [] chiCol = new System.Data.DataColumn[2];
            chiCol [0] = ds.Tables ["InqItm"].Columns ["source"];
            chiCol [1] = ds.Tables ["InqItm"].Columns ["doc_no"];

            ds.Relations.Add ("Inq", parCol , chiCol, false);
          }
        }
        // Constraint checking is turned off for the whole DataSet before the inquiry tables are
        // bound.
        ds.EnforceConstraints = false;
        ugInq.DataSource = ds.Tables ["InqList"];
        lblInqTtlRec.Text = ds.Tables ["InqList"].Rows.Count.ToString();
        bRet = true;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "GetInqList");
        bRet = false;
      }
      return bRet;
    }
    
    /// <summary>
    /// Always restricts to the current branch. It adds the vendor code when one is entered and the
    /// date range when chkInqDate is ticked. Dates use the "dd/MMM/yyyy" pattern: two-digit day,
    /// abbreviated month name from the current culture, four-digit year.
    /// </summary>
    private string GetInqFilterStr()
    {
      string str = " Where AdjHdr.branch = '" + common.Profile.pBranch + "'";
      if (txtInqVen.Text != "") str = str + " AND cust_code='" + SqlEsc(txtInqVen.Text) + "'";
      if (chkInqDate.Checked) 
        str = str + " AND doc_date>='" + dtpInqFr.Value.ToString ("dd/MMM/yyyy") + 
          "' AND doc_date <= '" + dtpInqTo.Value.ToString ("dd/MMM/yyyy") + "'";
      return str;
    }

    /// <summary>
    /// Doubles each single quote so the value stays inside a quoted SQL literal, e.g. it's becomes
    /// it''s; null becomes an empty string.
    /// </summary>
    private string SqlEsc(string s)
    {
      if (s == null) return "";
      return s.Replace ("'", "''");
    }
    #endregion

    #region "Posting"

    /// <summary>
    /// Posts one saved adjustment in order. It loads the unposted header and items and empty GL
    /// tables, then reads the header into the posting fields. Each item gets a note row and a
    /// vendor-account GL line of minus its amount, and the items add up to amt. One debit-account
    /// line of +amt is then added in the default currency at rate 1. The header is marked posted
    /// with a GL header carrying amt, and everything is committed. Example: items 100 at rate 1 and
    /// 50 at rate 4 give amt = 100 + 200 = 300.
    /// </summary>
    public bool StartPosting(string sBranch, string sSource, string sDocNo)
    {
      bool bRet = false;
      double amt = 0;
      try
      {
        if (!LoadPostingTb (sBranch, sSource, sDocNo)) return bRet;
        if (!AssignVar()) return bRet;
        if (!ProcessItm (sSource, sDocNo, ref amt, docDate, trxDate, venCode, venGLCode, 
          venGLDesc, ref iLineNo)) return bRet;
        if (!InsertHGLItm (common.Profile.pBranch, sSource, sDocNo, venCode, ref iLineNo, trxDate, docDate, 
          debitAcct, debitAcctDesc ,fin.finLib.FinancialSetting.sDefaultCurr, 1, amt)) return bRet; 
        if (!ProcessHdr(sSource, sDocNo, amt)) return bRet;
        bRet = UpdatePostTb ();
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "StartPosting");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// Requires at least one PostHdr row and reads the first. It sets both dates and the vendor
    /// code, then fetches the vendor's GL account and description from the shared SQL helper. The
    /// debit account and its chart description come from the header's adj_acct.
    /// </summary>
    public bool AssignVar()
    {
      bool bRet = false;
      try
      {
        if (ds.Tables ["PostHdr"].Rows.Count == 0)
        {
          common.StdMsgBox.GeneralErr ("No records found in PostHdr", "AssignVar");
          return bRet;
        }
        System.Data.DataRow dr = ds.Tables ["PostHdr"].Rows [0];
        trxDate = common.ConvertUtil.ConvertObjToDateTime(dr["trx_date"]);
        docDate = common.ConvertUtil.ConvertObjToDateTime(dr["doc_date"]);
        venCode = dr["cust_code"].ToString();

        if (!fin.finLib.SqlUtil.GetVendorAcctInfo (venCode, ref venGLCode, ref venGLDesc))
        {
          common.StdMsgBox.GeneralErr (fin.finLib.SqlUtil.sErrMsg, "GetCustAcctInfo");
          return bRet;
        }

        debitAcct = dr ["adj_acct"].ToString();
        debitAcctDesc = fin.finMasterLib.MasterGetDescr.Chart (common.Profile.pBranch, debitAcct, "AP");
        bRet = true;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "AssignVar");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// Second transaction, used only for posting. It writes HGLItm, HGLHdr, GLChartSum, PostHdr,
    /// PostItm and DMAPNote in that order. PostHdr and PostItm hold AdjHdr and AdjItm rows, so they
    /// are written through those tables' adapters to save the posted flags. The return value is the
    /// commit result.
    /// </summary>
    private bool UpdatePostTb()
    {
      bool bRet = false;
      try
      {
        common.ceSqlMethod.sqlFinance.BeginTrans ();
        common.ComSqlUtil.SetTrans(ref fin.glLib.GLAdapter.adHGLHdr, common.ceSqlMethod.sqlFinance.GetTransaction, true, false, false);
        common.ComSqlUtil.SetTrans(ref fin.glLib.GLAdapter.adHGLItm, common.ceSqlMethod.sqlFinance.GetTransaction, true, false, false);
        common.ComSqlUtil.SetTrans(ref fin.glLib.GLAdapter.adGLChartSum, common.ceSqlMethod.sqlFinance.GetTransaction, true, true, false);
        common.ComSqlUtil.SetTrans(ref fin.apLib.APAdapter.adAdjHdr, common.ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
        common.ComSqlUtil.SetTrans(ref fin.apLib.APAdapter.adAdjItm, common.ceSqlMethod.sqlFinance.GetTransaction, false, true, false);
        common.ComSqlUtil.SetTrans(ref fin.apLib.APAdapter.adDMAPNote, common.ceSqlMethod.sqlFinance.GetTransaction, true, false, false);
      
        if (!common.ceSqlMethod.sqlFinance.UpdateTable ("HGLItm", ref fin.glLib.GLAdapter.adHGLItm, ref ds))
        {
          common.ceSqlMethod.sqlFinance.RollbackTrans ();
          common.StdMsgBox.UpdateError ("HGLItm", common.ceSqlMethod.sqlFinance.GetErrorMsg);
          return bRet;
        }
        
        if (!common.ceSqlMethod.sqlFinance.UpdateTable ("HGLHdr", ref fin.glLib.GLAdapter.adHGLHdr, ref ds))
        {
          common.ceSqlMethod.sqlFinance.RollbackTrans ();
          common.StdMsgBox.UpdateError ("HGLHdr", common.ceSqlMethod.sqlFinance.GetErrorMsg);
          return bRet;
        }

        if (!common.ceSqlMethod.sqlFinance.UpdateTable ("GLChartSum", ref fin.glLib.GLAdapter.adGLChartSum, ref ds))
        {
          common.ceSqlMethod.sqlFinance.RollbackTrans ();
          common.StandardMsgBox.UpdateError ("GLChartSum", common.ceSqlMethod.sqlFinance.GetErrorMsg);
          return bRet;
        }
      
        if (!common.ceSqlMethod.sqlFinance.UpdateTable ("PostHdr", ref fin.apLib.APAdapter.adAdjHdr, ref ds))
        {
          common.ceSqlMethod.sqlFinance.RollbackTrans ();
          common.StdMsgBox.UpdateError ("PostHdr", common.ceSqlMethod.sqlFinance.GetErrorMsg);
          return bRet;
        }
        
        if (!common.ceSqlMethod.sqlFinance.UpdateTable ("PostItm", ref fin.apLib.APAdapter.adAdjItm, ref ds))
        {
          common.ceSqlMethod.sqlFinance.RollbackTrans ();
          common.StdMsgBox.UpdateError ("PostItm", common.ceSqlMethod.sqlFinance.GetErrorMsg);
          return bRet;
        }
        if (!common.ceSqlMethod.sqlFinance.UpdateTable ("DMAPNote", ref fin.apLib.APAdapter.adDMAPNote, ref ds))
        {
          common.ceSqlMethod.sqlFinance.RollbackTrans ();
          common.StdMsgBox.UpdateError ("DMAPNote", common.ceSqlMethod.sqlFinance.GetErrorMsg);
          return bRet;
        }
        
        bRet = common.ceSqlMethod.sqlFinance.CommitTrans ();
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "GetInqList");
        bRet = false;
      }
      finally
      {
        common.ComSqlUtil.FreeTrans(ref fin.glLib.GLAdapter.adHGLHdr);
        common.ComSqlUtil.FreeTrans(ref fin.glLib.GLAdapter.adHGLItm);
        common.ComSqlUtil.FreeTrans(ref fin.glLib.GLAdapter.adGLChartSum);
        common.ComSqlUtil.FreeTrans(ref fin.apLib.APAdapter.adAdjHdr);
        common.ComSqlUtil.FreeTrans(ref fin.apLib.APAdapter.adAdjItm);
        common.ComSqlUtil.FreeTrans(ref fin.apLib.APAdapter.adDMAPNote); 
      }
      return bRet;
    }

    /// <summary>
    /// Handles every PostItm row of the document. It marks the row posted, records a DMAPNote
    /// entry, and adds a GL line to the vendor account of minus the item amount in the item's own
    /// currency and rate. It adds amount times rate to amt, which becomes the debit total. The
    /// parameters hide the form fields of the same names.
    /// </summary>
    private bool ProcessItm(string source, string doc, ref double amt, System.DateTime docDate, System.DateTime trxDate, string venCode, 
      string venGLCode, string venGLDesc, ref int iLineNo)
    {
      bool bRet = false;
      try
      {
        System.Data.DataRow[] dr = ds.Tables ["PostItm"].Select ("branch='" + common.Profile.pBranch + "' and source='" + source + "' and doc_no='" + doc + "'");
        
        string branch="", curr="";
        double rate = 0, adjAmt = 0;
        for (int i=0; i<dr.Length; i++)
        {
          branch = dr[i]["branch"].ToString();
          curr = dr[i]["ref_curr"].ToString();
          rate = common.ConvertUtil.ConvertObjToDouble(dr[i]["ref_rate"]);
          adjAmt = common.ConvertUtil.ConvertObjToDouble (dr[i]["adj_amt"]);
          dr[i]["posted"] = true;
          if (!InsertDMAPNote (dr[i], docDate, venCode)) return bRet;
          if (!InsertHGLItm (branch, source, doc, venCode, ref iLineNo, trxDate, docDate, venGLCode, venGLDesc, curr, rate, -adjAmt)) return bRet; 
          amt = amt + adjAmt * rate;
        }
        bRet = true;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "ProcessItm");
        bRet = false;
      }
      return bRet;
    }
    
    /// <summary>
    /// Adds a GL line or, when bGLPostSummary is on, merges into an existing line with the same
    /// source, document and GL code. Example: -100 and -50 on the same vendor account become one
    /// -150 line with a single line number. Only newly added rows take a line number and advance
    /// the counter. The GL summary table is updated with each amount. The local bAdd hides the
    /// form's mode flag here.
    /// </summary>
    private bool InsertHGLItm(string branch, string source, string docNo, string venCode, ref int iLineNo, 
      System.DateTime trxDate, System.DateTime docDate, string glCode, string glDescr, 
      string curr, double rate, double amt)
    {
      bool bRet = false;
      bool bAdd = false;
      try
      {
        System.Data.DataRow dr = null;
        System.Data.DataRow[] drs = null;
        if (fin.finLib.FinancialSetting.bGLPostSummary)
        {
          drs = ds.Tables ["HGLItm"].Select ("source = '" + source + "' and doc_no = '" + docNo + "' AND gl_code='" + glCode + "'");
          if (drs.Length == 0)
          {
            bAdd = true;
            dr = ds.Tables ["HGLItm"].NewRow();
            // New rows start at 0 so the cast and addition below have a value to add to.
            dr["amount"] = 0;
            dr["line_no"] = iLineNo;
          }
          else
            dr = drs [0];
        }
        else
        {
          bAdd= true;
          dr = ds.Tables ["HGLItm"].NewRow();
          dr["amount"] = 0;
          dr["line_no"] = iLineNo;
        }
      
        dr["branch"] = branch;
        dr["source"] = source;
        dr["doc_no"] = docNo;
        dr["cust_code"] = venCode;
        dr["batch_no"] = "999";
        dr["trx_date"] = trxDate;
      
        dr["doc_date"] = docDate;
        dr["gl_code"] = glCode;
        dr["gl_descr"] = glDescr;
        dr["curr"] = curr;
        dr["rate"] = rate;
        dr["amount"] = amt + (double) dr["amount"];

        dr["fr_module"] = "PJ";

        if (bAdd)
        {
          ds.Tables["HGLItm"].Rows.Add(dr);
          iLineNo = iLineNo + 1;
        }

        // The summary update receives this call's amount, not the merged line total, so merged
        // lines are not counted twice.
        bRet = fin.glLib.GLSqlUtil.UpdateGLSumTb (branch, glCode, trxDate, ref ds, amt);
        if (!bRet) common.StdMsgBox.GeneralErr (fin.glLib.GLSqlUtil.errMsg, "UpdateGLSumTb");
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "InsertHGLItm");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// Links the adjusted document (ref_source, ref_doc) to this adjustment (source, doc_no) with
    /// the item amount negated. Example: adj_amt 150 is stored as -150. The row is created with
    /// is_open false and the adjustment note type.
    /// </summary>
    private bool InsertDMAPNote(System.Data.DataRow dr, System.DateTime docDate, string venCode)
    {
      bool bRet = false;
      try
      {
        System.Data.DataRow dr1 = ds.Tables["DMAPNote"].NewRow();

        dr1["branch"] = dr["branch"];
        dr1["inv_source"] = dr["ref_source"];
        dr1["inv_doc"] = dr["ref_doc"];

        dr1["note_source"] = dr["source"];
        dr1["note_doc"] = dr["doc_no"];
        dr1["note_doc_date"] = docDate;
        dr1["vendor"] = venCode;
        dr1["rate"] = dr["ref_rate"];
        dr1["amount"] = -common.ConvertUtil.ConvertObjToDouble(dr["adj_amt"]);
        dr1["doc_type"] = fin.apLib.DMAPNoteTbFixCode.sAdjust;
        dr1["is_open"] = false;
        ds.Tables["DMAPNote"].Rows.Add(dr1);
        bRet = true;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "InsertDMAPNote");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// Finds the PostHdr row for the document, marks it posted and adds the GL header with the
    /// total from ProcessItm. A missing row stops posting with a message.
    /// </summary>
    private bool ProcessHdr(string source, string doc, double amt)
    {
      bool bRet = false;
      try
      {
        System.Data.DataRow dr = null;
        if (!common.DataUtil.FindRec(ref dr, ds.Tables["PostHdr"], "branch='" + common.Profile.pBranch +
          "' and source='" + source +
          "' and doc_no='" + doc + "'"))
        {
          common.StdMsgBox.GeneralErr (common.DataUtil.errMsg, "FindRec");
          return bRet;
        }
        if (dr == null)
        {
          common.StdMsgBox.GeneralErr ("Cannot find " + doc + " in HdrTb.", "FindRec");
          return bRet;
        }
        dr["posted"] = true;
        bRet = InsertHGLHdr (dr, amt);
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "ProcessHdr");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// The GL header uses the default currency at rate 1, because ProcessItm already converted each
    /// item by its rate when it built the total.
    /// </summary>
    private bool InsertHGLHdr(System.Data.DataRow dr, double amt)
    {
      bool bRet = false;
      try
      {
        System.Data.DataRow drGL = (System.Data.DataRow) ds.Tables ["HGLHdr"].NewRow();

        drGL ["branch"] = dr ["branch"];
        drGL ["batch_no"] = "999";
        drGL ["source"] = dr ["source"];
        drGL ["doc_no"] = dr ["doc_no"];
        drGL ["trx_date"] = dr["trx_date"];
        drGL ["doc_date"] = dr ["doc_date"];
        drGL ["cust_ven"] = dr ["cust_code"];
        drGL ["curr"] = fin.finLib.FinancialSetting.sDefaultCurr;
        drGL ["rate"] = 1;
        drGL ["amount"] = amt;
        drGL ["remark"] = dr ["remark"];
        drGL ["created_by"] = dr ["created_by"];
        drGL ["fr_module"] = "PJ";
        
        ds.Tables ["HGLHdr"].Rows.Add (drGL);
        bRet = true;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "InsertHGLHdr");
        bRet = false;
      }
      return bRet;
    }

    /// <summary>
    /// Loads the unposted AP header and items for one document into PostHdr and PostItm, through
    /// the AdjHdr and AdjItm adapters. It loads empty schemas for HGLHdr, HGLItm, GLChartSum and
    /// DMAPNote, each with its own adapter. SaveAdjHdr resets posted to false, so a document just
    /// saved qualifies.
    /// </summary>
    private bool LoadPostingTb(string branch, string source, string doc)
    {
      bool bRet = true;
      
      try
      {
        string strSel;
        strSel = "Select * from AdjHdr where branch = '" + 
          branch +
          "' and posted = 0 and type = '" + fin.apLib.FixCodeAdjHdrTb.AP + "'"+
          " and source='" + SqlEsc(source) +
          "' and doc_no='" + SqlEsc(doc) + "'" +
          " order by doc_no";

        if (!common.ceSqlMethod.sqlFinance.OpenTable ("PostHdr", strSel, ref ds, ref fin.apLib.APAdapter.adAdjHdr))
        {
          common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, "PostHdr");
          return  bRet;
        } 

        strSel = "Select * from AdjItm where branch = '" + 
          common.Profile.pBranch +
          "' and posted = 0 and type = '" + fin.apLib.FixCodeAdjHdrTb.AP + "'"+
          " and source='" + SqlEsc(source) +
          "' and doc_no='" + SqlEsc(doc) + "'" +
          " order by doc_no";

        if (!common.ceSqlMethod.sqlFinance.OpenTable ("PostItm", strSel, ref ds, ref fin.apLib.APAdapter.adAdjItm))
        {
          common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, "PostHItm");
          return  bRet;
        } 

        strSel = "Select top 0 * from HGLHdr";
        fin.glLib.GLAdapter.SetHGLHdrAdapter ();
        if (!common.ceSqlMethod.sqlFinance.OpenTable ("HGLHdr", strSel, ref ds, ref fin.glLib.GLAdapter.adHGLHdr))
        {
          common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, "HGLHdr");
          return false;
        } 
          
        strSel = "Select top 0 * from HGLItm";
        fin.glLib.GLAdapter.SetHGLItmAdapter ();
        if (!common.ceSqlMethod.sqlFinance.OpenTable ("HGLItm", strSel, ref ds, ref fin.glLib.GLAdapter.adHGLItm))
        {
          common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, "HGLItm");
          return false;
        } 

        strSel = "Select top 0 * from GLChartSum";
        fin.glLib.GLAdapter.SetGLChartSumAd ();
        if (!common.ceSqlMethod.sqlFinance.OpenTable ("GLChartSum", strSel, ref ds, ref fin.glLib.GLAdapter.adGLChartSum))
        {
          common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, "GLChartSum");
          return bRet;
        } 

        strSel = "Select top 0 * from DMAPNote";
        fin.apLib.APAdapter.SetDMAPNoteAdapter ();
        if (!common.ceSqlMethod.sqlFinance.OpenTable ("DMAPNote", strSel, ref ds, ref fin.apLib.APAdapter.adDMAPNote))
        {
          common.StdMsgBox.OpenTableErr (common.ceSqlMethod.sqlFinance.GetErrorMsg, "DMAPNote");
          return false;
        } 

        bRet = true;
      }
      catch (Exception err)
      {
        common.StdMsgBox.GeneralErr (err.Source + "\n" + err.Message, "OpenPostingTb");
        bRet = false;
      }
      return bRet;
    }

    #endregion

    /// <summary>
    /// The report master takes this form as its static fMdi before starting; the title text given
    /// to StartAdjReporting picks the report.
    /// </summary>
    private void mnuAdjReport_Click(object sender, System.EventArgs e)
    {
      fin.apRpt.APRptMaster.fMdi = this;
      fin.apRpt.APRptMaster m = new fin.apRpt.APRptMaster ();
      m.StartAdjReporting ("Adjustment Report");	
    }

    private void mnuAdjTrxLstRpt_Click(object sender, System.EventArgs e)
    {
      fin.apRpt.APRptMaster.fMdi = this;
      fin.apRpt.APRptMaster m = new fin.apRpt.APRptMaster ();
      m.StartAdjReporting ("Adjustment Transaction Listing Report");		
    }

    /// <summary>
    /// The chart description is looked up on each change. Value includes the mask literals,
    /// matching how adj_acct is stored.
    /// </summary>
    private void umeAccCode_TextChanged(object sender, System.EventArgs e)
    {
      lblCode.Text = fin.finMasterLib.MasterGetDescr.Chart (common.Profile.pBranch, umeAccCode.Value.ToString (), "AP");
    }

    private void butReport_Click(object sender, System.EventArgs e)
    {
      	
    }


    private void ultraTabPageControl2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      
    }
    
  }
}
