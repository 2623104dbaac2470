/*
 * Shows one purchase order read-only. The header comes from POHdr, and the cost lines come from
 * PRCost joined with PRItm and are bound to a grid. On load the form styles its controls, opens
 * the master tables and fills the shared DataSet for the source and document keys from the
 * constructor. It then locks every input and copies the first header row into the fields. The Find
 * button swaps in another key pair from a lookup dialog and repeats the load-and-fill steps.
 * Text-change handlers on source, vendor and currency fill the description labels and the rate
 * whenever those fields are set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using CrystalDecisions.CrystalReports.Engine;

using ra.ce.fin.finLib;
using ra.ce.fin.finMasterLib;
using ra.ce.fin.apLib;
using ra.ce.common;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	public class frmPO : System.Windows.Forms.Form
	{
		#region Declarations

		/// <summary>
		/// Holds the POHdr and PRCost tables that LoadTrxTables fills and that LoadRec and the grid
		/// read.
		/// </summary>
		private DataSet ds = new DataSet();
		
		internal System.Windows.Forms.Label lblUser;
		/// <summary>
		/// sSource and sDoc key both transaction queries and are replaced when a record is picked
		/// through Find.
		/// </summary>
		private string sBranch, sSource, sDoc;
		private System.Windows.Forms.GroupBox gbMain;
		private System.Windows.Forms.Button butFind;
		private System.Windows.Forms.Button butExit;
		private System.Windows.Forms.TextBox txtRemark;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox NumRate;
		private System.Windows.Forms.TextBox txtCurrency;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.GroupBox gbDate;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.GroupBox gbBatch;
		private System.Windows.Forms.Label lblSource;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtSource;
		private System.Windows.Forms.GroupBox gbRemark;
		private System.Windows.Forms.TextBox txtPONo;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtVen;
		private System.Windows.Forms.Label lblVen;
		private System.Windows.Forms.DateTimePicker dtpDoc;
		private System.Windows.Forms.DateTimePicker dtpTrx;

		private Infragistics.Win.UltraWinGrid.UltraGrid ug;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblTotal;
		private System.Windows.Forms.Label lblBGInvTotal;
		private System.Windows.Forms.GroupBox gbItm;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor

		public frmPO(string branch, string source, string doc) {
			InitializeComponent();

			sBranch = branch;
			sSource = source;
			sDoc = doc;
		}
		#endregion

		#region Dispose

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

		#region WInform Designer generated code
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblUser = new System.Windows.Forms.Label();
			this.gbMain = new System.Windows.Forms.GroupBox();
			this.butFind = new System.Windows.Forms.Button();
			this.butExit = new System.Windows.Forms.Button();
			this.gbRemark = new System.Windows.Forms.GroupBox();
			this.label6 = new System.Windows.Forms.Label();
			this.lblVen = new System.Windows.Forms.Label();
			this.txtVen = new System.Windows.Forms.TextBox();
			this.txtRemark = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.NumRate = new System.Windows.Forms.TextBox();
			this.txtCurrency = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.gbDate = new System.Windows.Forms.GroupBox();
			this.dtpTrx = new System.Windows.Forms.DateTimePicker();
			this.dtpDoc = new System.Windows.Forms.DateTimePicker();
			this.label5 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.gbBatch = new System.Windows.Forms.GroupBox();
			this.lblSource = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.txtPONo = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtSource = new System.Windows.Forms.TextBox();
			this.gbItm = new System.Windows.Forms.GroupBox();
			this.lblTotal = new System.Windows.Forms.Label();
			this.lblBGInvTotal = new System.Windows.Forms.Label();
			this.ug = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.gbMain.SuspendLayout();
			this.gbRemark.SuspendLayout();
			this.gbDate.SuspendLayout();
			this.gbBatch.SuspendLayout();
			this.gbItm.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ug)).BeginInit();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.ForeColor = System.Drawing.Color.White;
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(672, 30);
			this.lblTitle.TabIndex = 137;
			this.lblTitle.Text = "   AP - Purchase Order";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblUser
			// 
			this.lblUser.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.lblUser.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblUser.ForeColor = System.Drawing.Color.White;
			this.lblUser.Location = new System.Drawing.Point(488, 0);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(160, 30);
			this.lblUser.TabIndex = 154;
			this.lblUser.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// gbMain
			// 
			this.gbMain.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.gbMain.Controls.AddRange(new System.Windows.Forms.Control[] {
																																				 this.butFind,
																																				 this.butExit});
			this.gbMain.Location = new System.Drawing.Point(600, 40);
			this.gbMain.Name = "gbMain";
			this.gbMain.Size = new System.Drawing.Size(64, 104);
			this.gbMain.TabIndex = 159;
			this.gbMain.TabStop = false;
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
			this.butExit.Location = new System.Drawing.Point(8, 56);
			this.butExit.Name = "butExit";
			this.butExit.Size = new System.Drawing.Size(48, 39);
			this.butExit.TabIndex = 27;
			this.butExit.Click += new System.EventHandler(this.butExit_Click);
			// 
			// gbRemark
			// 
			this.gbRemark.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.gbRemark.Controls.AddRange(new System.Windows.Forms.Control[] {
																																						this.label6,
																																						this.lblVen,
																																						this.txtVen,
																																						this.txtRemark,
																																						this.label1,
																																						this.NumRate,
																																						this.txtCurrency,
																																						this.label14});
			this.gbRemark.Location = new System.Drawing.Point(16, 120);
			this.gbRemark.Name = "gbRemark";
			this.gbRemark.Size = new System.Drawing.Size(576, 80);
			this.gbRemark.TabIndex = 16;
			this.gbRemark.TabStop = false;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 16);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 21);
			this.label6.TabIndex = 75;
			this.label6.Text = "Vendor";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblVen
			// 
			this.lblVen.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lblVen.BackColor = System.Drawing.SystemColors.Window;
			this.lblVen.Location = new System.Drawing.Point(136, 16);
			this.lblVen.Name = "lblVen";
			this.lblVen.Size = new System.Drawing.Size(192, 20);
			this.lblVen.TabIndex = 74;
			this.lblVen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtVen
			// 
			this.txtVen.Location = new System.Drawing.Point(72, 16);
			this.txtVen.MaxLength = 6;
			this.txtVen.Name = "txtVen";
			this.txtVen.Size = new System.Drawing.Size(56, 20);
			this.txtVen.TabIndex = 72;
			this.txtVen.Text = "";
			this.txtVen.TextChanged += new System.EventHandler(this.txtVen_TextChanged);
			// 
			// txtRemark
			// 
			this.txtRemark.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.txtRemark.Location = new System.Drawing.Point(72, 40);
			this.txtRemark.MaxLength = 3000;
			this.txtRemark.Multiline = true;
			this.txtRemark.Name = "txtRemark";
			this.txtRemark.Size = new System.Drawing.Size(488, 32);
			this.txtRemark.TabIndex = 71;
			this.txtRemark.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 21);
			this.label1.TabIndex = 70;
			this.label1.Text = "Remark";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// NumRate
			// 
			this.NumRate.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.NumRate.Location = new System.Drawing.Point(496, 16);
			this.NumRate.Name = "NumRate";
			this.NumRate.Size = new System.Drawing.Size(64, 20);
			this.NumRate.TabIndex = 67;
			this.NumRate.Text = "1.00";
			this.NumRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtCurrency
			// 
			this.txtCurrency.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.txtCurrency.Location = new System.Drawing.Point(440, 16);
			this.txtCurrency.MaxLength = 3;
			this.txtCurrency.Name = "txtCurrency";
			this.txtCurrency.Size = new System.Drawing.Size(54, 20);
			this.txtCurrency.TabIndex = 12;
			this.txtCurrency.Text = "MYR";
			this.txtCurrency.TextChanged += new System.EventHandler(this.txtCurrency_TextChanged);
			// 
			// label14
			// 
			this.label14.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.label14.Location = new System.Drawing.Point(376, 16);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(56, 18);
			this.label14.TabIndex = 64;
			this.label14.Text = "Curr/ Rate ";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// gbDate
			// 
			this.gbDate.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.gbDate.Controls.AddRange(new System.Windows.Forms.Control[] {
																																					this.dtpTrx,
																																					this.dtpDoc,
																																					this.label5,
																																					this.label16});
			this.gbDate.Location = new System.Drawing.Point(368, 40);
			this.gbDate.Name = "gbDate";
			this.gbDate.Size = new System.Drawing.Size(224, 80);
			this.gbDate.TabIndex = 15;
			this.gbDate.TabStop = false;
			// 
			// dtpTrx
			// 
			this.dtpTrx.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpTrx.Location = new System.Drawing.Point(96, 40);
			this.dtpTrx.Name = "dtpTrx";
			this.dtpTrx.Size = new System.Drawing.Size(104, 20);
			this.dtpTrx.TabIndex = 13;
			// 
			// dtpDoc
			// 
			this.dtpDoc.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpDoc.Location = new System.Drawing.Point(96, 16);
			this.dtpDoc.Name = "dtpDoc";
			this.dtpDoc.Size = new System.Drawing.Size(104, 20);
			this.dtpDoc.TabIndex = 12;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(16, 40);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(64, 21);
			this.label5.TabIndex = 11;
			this.label5.Text = "Trx Date";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(16, 16);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(64, 21);
			this.label16.TabIndex = 9;
			this.label16.Text = "Doc Date ";
			this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// gbBatch
			// 
			this.gbBatch.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.gbBatch.Controls.AddRange(new System.Windows.Forms.Control[] {
																																					this.lblSource,
																																					this.label13,
																																					this.txtPONo,
																																					this.label3,
																																					this.txtSource});
			this.gbBatch.Location = new System.Drawing.Point(16, 40);
			this.gbBatch.Name = "gbBatch";
			this.gbBatch.Size = new System.Drawing.Size(344, 80);
			this.gbBatch.TabIndex = 14;
			this.gbBatch.TabStop = false;
			// 
			// lblSource
			// 
			this.lblSource.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lblSource.BackColor = System.Drawing.SystemColors.Window;
			this.lblSource.Location = new System.Drawing.Point(136, 24);
			this.lblSource.Name = "lblSource";
			this.lblSource.Size = new System.Drawing.Size(200, 20);
			this.lblSource.TabIndex = 52;
			this.lblSource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(8, 24);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(56, 21);
			this.label13.TabIndex = 1;
			this.label13.Text = "Source";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtPONo
			// 
			this.txtPONo.Location = new System.Drawing.Point(72, 48);
			this.txtPONo.MaxLength = 20;
			this.txtPONo.Name = "txtPONo";
			this.txtPONo.Size = new System.Drawing.Size(120, 20);
			this.txtPONo.TabIndex = 6;
			this.txtPONo.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(48, 21);
			this.label3.TabIndex = 0;
			this.label3.Text = "PO No ";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtSource
			// 
			this.txtSource.Location = new System.Drawing.Point(72, 24);
			this.txtSource.MaxLength = 5;
			this.txtSource.Name = "txtSource";
			this.txtSource.Size = new System.Drawing.Size(56, 20);
			this.txtSource.TabIndex = 1;
			this.txtSource.Text = "";
			this.txtSource.TextChanged += new System.EventHandler(this.txtSource_TextChanged);
			// 
			// gbItm
			// 
			this.gbItm.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.gbItm.Controls.AddRange(new System.Windows.Forms.Control[] {
																																				this.lblTotal,
																																				this.lblBGInvTotal,
																																				this.ug});
			this.gbItm.Location = new System.Drawing.Point(16, 200);
			this.gbItm.Name = "gbItm";
			this.gbItm.Size = new System.Drawing.Size(576, 216);
			this.gbItm.TabIndex = 164;
			this.gbItm.TabStop = false;
			// 
			// lblTotal
			// 
			this.lblTotal.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.lblTotal.BackColor = System.Drawing.Color.Gold;
			this.lblTotal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTotal.ForeColor = System.Drawing.Color.Black;
			this.lblTotal.Location = new System.Drawing.Point(440, 192);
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
			this.lblBGInvTotal.Location = new System.Drawing.Point(8, 192);
			this.lblBGInvTotal.Name = "lblBGInvTotal";
			this.lblBGInvTotal.Size = new System.Drawing.Size(552, 20);
			this.lblBGInvTotal.TabIndex = 143;
			this.lblBGInvTotal.Text = "                                                                     Total";
			this.lblBGInvTotal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ug
			// 
			this.ug.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.ug.Cursor = System.Windows.Forms.Cursors.Default;
			this.ug.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.ug.Location = new System.Drawing.Point(8, 16);
			this.ug.Name = "ug";
			this.ug.Size = new System.Drawing.Size(552, 176);
			this.ug.TabIndex = 141;
			this.ug.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ug_InitializeLayout);
			// 
			// frmPO
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(672, 421);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	this.gbItm,
																																	this.gbMain,
																																	this.lblUser,
																																	this.lblTitle,
																																	this.gbRemark,
																																	this.gbBatch,
																																	this.gbDate});
			this.Name = "frmPO";
			this.Text = "AP- Purchase Order";
			this.Load += new System.EventHandler(this.frmPO_Load);
			this.gbMain.ResumeLayout(false);
			this.gbRemark.ResumeLayout(false);
			this.gbDate.ResumeLayout(false);
			this.gbBatch.ResumeLayout(false);
			this.gbItm.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ug)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region System events

		/// <summary>
		/// LoadTables must run before LoadRec, because setting the text boxes fires handlers that
		/// read the master source, vendor and rate tables. If loading fails, the error has already
		/// been shown and the form stays open with empty fields.
		/// </summary>
		private void frmPO_Load(object sender, System.EventArgs e) {
			SetUI();
			if (!LoadTables()) return;
			SetUneditable();
			LoadRec();
		}
		#endregion

		#region Set UI

		private void SetUI() {
			StandardUI.SetFrmPro(this);
			StandardUI.SetLblUsrPro(ref lblTitle);
			StandardUI.SetLblUsrPro(ref lblUser);
			StandardUI.SetLblTotal(ref lblTotal);
			StandardUI.SetLblTotalText(ref lblBGInvTotal);
			StandardUI.SetBtnPro(ref butFind, ref frmImage.ImgLst32, 12);
			StandardUI.SetBtnPro(ref butExit, ref frmImage.ImgLst32, 4);
			
			Control[] grp = new Control[] {gbMain, gbBatch, gbDate, gbRemark, gbItm};
			StandardUI.SetGBPro(ref grp);
			Label[] lbl = new Label[] {lblSource, lblVen};
			StandardUI.SetLblPro(ref lbl);

			StandardUI.SetUGrid(ref ug);
			StandardUI.SetDtpPro(ref dtpDoc);
			StandardUI.SetDtpPro(ref dtpTrx);
		}
		/// <summary>
		/// Opens each master table in turn. The first failure shows an error naming that table and
		/// returns false, so later tables are not opened and the caller stops.
		/// </summary>
		private bool LoadTables() {
			if (!MasterOpenTb.Source(Profile.pBranch)) {
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Source");
				return false;
			}
			if (!MasterOpenTb.Vendor(Profile.pBranch)) {
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Vendor");
				return false;
			}
			if (!MasterOpenTb.XRate()) {
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlMaster.GetErrorMsg, "MasterOpenTb.XRate");
				return false;
			}
			if (!MasterOpenTb.Currency()) {
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Currency");
				return false;
			}
			if (!LoadTrxTables()) return false;
			return true;
		}
		/// <summary>
		/// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'Neil
		/// becomes O''Neil. A null passes through and concatenates as an empty string.
		/// </summary>
		private static string SqlText(string value) {
			return value == null ? value : value.Replace("'", "''");
		}
		private bool LoadTrxTables() {
			// Matches the header on branch, source and doc_no, so at most the rows for this exact
			// document come back.
			string sComd = "Select * from POHdr where branch = '" + SqlText(Profile.pBranch) + "' and source = '" 
				+ SqlText(sSource) + "' and doc_no = '" + SqlText(sDoc) + "'";
			APAdapter.SetPOHdrAdapter();
			if (!ceSqlMethod.sqlFinance.OpenTable("POHdr", sComd, ref ds, ref APAdapter.adPOHdr)) {
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "POHdr");
				return false;
			}
			// Cost lines are found through po_source and po_no, the fields that point a cost row
			// at this PO. The join on all four key columns pulls description and quantity from the
			// item rows, and these column names are what ug_InitializeLayout addresses.
			sComd = "SELECT PRCost.branch, PRCost.source, PRCost.doc_no, PRCost.prod_code, PRItm.prod_descr, "
				+" PRCost.quotation_no, PRItm.qty, PRCost.unit_price, PRCost.amount, PRCost.po_source, "
				+" PRCost.po_no FROM PRCost INNER JOIN PRItm ON PRCost.branch = PRItm.branch AND PRCost.source "
				+" = PRItm.source AND PRCost.doc_no = PRItm.doc_no AND PRCost.prod_code = PRItm.prod_code where "
				+" PRCost.branch = '" + SqlText(Profile.pBranch) + "' and po_source = '" + SqlText(sSource) + "' and po_no = '" + SqlText(sDoc) + "'";
			APAdapter.SetGeneralAd();
			if (!ceSqlMethod.sqlFinance.OpenTable("PRCost", sComd, ref ds, ref APAdapter.adGeneral)) {
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "PRCost");
				return false;
			}
			// Binding raises InitializeLayout, which looks up columns by name and so depends on
			// the select list above.
			ug.DataSource = ds.Tables["PRCost"];
			return true;
		}
	
		//Set UnEditable
		private void SetUneditable() {
			// Every field is display-only; the grid is bound but never written back.
			txtSource.ReadOnly = true;
			txtPONo.ReadOnly = true;
			txtVen.ReadOnly = true;
			txtRemark.ReadOnly = true;
			txtCurrency.ReadOnly = true;
			NumRate.ReadOnly = true;	
			dtpDoc.Enabled = false;
			dtpTrx.Enabled = false;

			//Price display
			bool bSgl = FinancialSetting.bSingleCurr;
			// Under a single-currency setting, the currency label, code and rate boxes are hidden,
			// though LoadRec still sets their text.
			label14.Visible = !bSgl;
			txtCurrency.Visible = !bSgl;
			NumRate.Visible = !bSgl;
		}
		#endregion

		#region UControl events

		private void butExit_Click(object sender, System.EventArgs e) {
			this.Close();
		}
		private void ug_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			// Hides the key columns so only product and price data show.
			this.ug.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
			this.ug.DisplayLayout.Bands[0].Columns["source"].Hidden = true;
			this.ug.DisplayLayout.Bands[0].Columns["doc_no"].Hidden = true;
			this.ug.DisplayLayout.Bands[0].Columns["po_source"].Hidden = true;
			this.ug.DisplayLayout.Bands[0].Columns["po_no"].Hidden = true;

			this.ug.DisplayLayout.Bands[0].Columns["prod_code"].Header.Caption = "Product Code";
			this.ug.DisplayLayout.Bands[0].Columns["prod_code"].Width = 150;
			this.ug.DisplayLayout.Bands[0].Columns["prod_descr"].Header.Caption = "Description";
			this.ug.DisplayLayout.Bands[0].Columns["prod_descr"].Width = 300;
			this.ug.DisplayLayout.Bands[0].Columns["quotation_no"].Header.Caption = "Quotation No";
			this.ug.DisplayLayout.Bands[0].Columns["quotation_no"].Width = 120;
			this.ug.DisplayLayout.Bands[0].Columns["qty"].Header.Caption = "Quantity";
			this.ug.DisplayLayout.Bands[0].Columns["qty"].Width = 100;
			this.ug.DisplayLayout.Bands[0].Columns["qty"].CellAppearance.TextHAlign = HAlign.Right;
			this.ug.DisplayLayout.Bands[0].Columns["unit_price"].Header.Caption = "Unit Price";
			this.ug.DisplayLayout.Bands[0].Columns["unit_price"].Width = 150;
			this.ug.DisplayLayout.Bands[0].Columns["unit_price"].Format = "#0.00";
			this.ug.DisplayLayout.Bands[0].Columns["unit_price"].CellAppearance.TextHAlign = HAlign.Right;
			this.ug.DisplayLayout.Bands[0].Columns["amount"].Header.Caption = "Amount";
			this.ug.DisplayLayout.Bands[0].Columns["amount"].Width = 150;
			this.ug.DisplayLayout.Bands[0].Columns["amount"].Format = "#0.00";
			this.ug.DisplayLayout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = HAlign.Right;
			//Make driver columns uneditable
			for (int i = 0; i < this.ug.DisplayLayout.Bands.Count; i++) {
				// Every column except indexes 1 and 2 becomes NoEdit. In the query's column order,
				// those two are source and doc_no.
				for (int j = 0; j < this.ug.DisplayLayout.Bands[i].Columns.Count; j++)
					if (j != 1 && j != 2) e.Layout.Bands[i].Columns[j].CellActivation = Activation.NoEdit;
				// Rows cannot be deleted in any band.
				this.ug.DisplayLayout.Bands[i].Override.AllowDelete = DefaultableBoolean.False;
			}
		}
		
		#endregion

		#region Lookup

		/// <summary>
		/// The dialog is opened with the "PO" type. On a pick, sSelected[0] becomes the source and
		/// sSelected[1] the document number, and the tables are reloaded before the fields are
		/// refilled. If the reload fails, the fields keep the earlier record.
		/// </summary>
		private void butFind_Click(object sender, System.EventArgs e) {
			try {
				frmULookupDoc frmLD = new frmULookupDoc("PO");
				frmLD.ShowDialog();
				if (frmLD.bSelected) {
					this.sSource = frmLD.sSelected[0];
					this.sDoc = frmLD.sSelected[1];
					if (!LoadTrxTables()) return;
					LoadRec();
				}
			}
			catch (Exception exc) {
				StdMsgBox.GeneralErr(exc.Source + "\n" + exc.Message, "Lookup");	
			}
		}

		private void LoadRec() {
			try {
				txtSource.Text = sSource;
				txtPONo.Text = sDoc;
				DataRow row = null;
				// With no header row, only the source and PO number change, and the other fields
				// keep whatever they showed before. With a header row, the grid's amount column is
				// totalled, so 1234.5 displays as 1,234.50.
				if (ds.Tables["POHdr"].Rows.Count > 0) {
					row = ds.Tables["POHdr"].Rows[0];
					dtpTrx.Value = ConvertUtil.ConvertObjToDateTime(row["trx_date"]);
					dtpDoc.Value = ConvertUtil.ConvertObjToDateTime(row["doc_date"]);
					txtRemark.Text = row["remark"].ToString();
					txtVen.Text = row["vendor"].ToString();
					txtCurrency.Text = row["curr"].ToString();
					lblTotal.Text = UWinGridUtil.CalTotal(ref ug, "amount").ToString("#,###,##0.00");
				}
			}
			catch (Exception exc) {
				StdMsgBox.GeneralErr(exc.Source + "\n" + exc.Message, "LoadRec");
			}
		}
		#endregion

		private void txtSource_TextChanged(object sender, System.EventArgs e)
		{
			// Runs on every change, including the one LoadRec makes, and passes the "AP" argument
			// for the source description lookup.
			lblSource.Text = MasterGetDescr.Source(Profile.pBranch, txtSource.Text
				, "AP");
		}

		private void txtVen_TextChanged(object sender, System.EventArgs e)
		{
			// Refreshes the vendor name for the code, which the load fills from the header's
			// vendor column.
			lblVen.Text = MasterGetDescr.Vendor(Profile.pBranch, txtVen.Text);
		}

		private void txtCurrency_TextChanged(object sender, System.EventArgs e)
		{
			// Finds exchange-rate rows whose Currency equals the typed code, doubling quotes for
			// the DataTable filter syntax. The first match's ExpRate is shown; if no row matches,
			// the rate falls back to 1.00.
			DataRow[] r = MasterAdapter.ds.Tables[MasterTBName.XRate].Select("Currency='" 
				+ txtCurrency.Text.Replace("'", "''") + "'");
			if (r.Length > 0) NumRate.Text = r[0]["ExpRate"].ToString();
			else NumRate.Text = "1.00";
		}

	}
}
