/*
 * Lists approved purchase request headers (approved_status 'A') for the user's branch in two
 * tabbed grids: headers with ready = 0 go under Incoming, and headers with ready = 1 go under
 * Processing. On load the form styles its controls, reads four tables into one DataSet, links each
 * header table to its item table on branch, source and doc_no, binds the grids, and hides headers
 * that have no item rows. The grids' InitializeLayout handlers set captions, widths and edit rules
 * when data is bound. Double-clicking a header row in either grid opens frmPRAcct for that
 * document and closes this list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Infragistics.Win.UltraWinGrid;
using ra.ce.common;
using ra.ce.fin.apLib;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap {
	public class frmPRAcctLst : System.Windows.Forms.Form {
		/// <summary>
		/// Holds the tables PRHdr, PRHdrProcess, PRItm and PRItmProcess and the relations hdrItm
		/// and hdrItm2; both grids bind to tables in this set, so it must be filled before
		/// SetTableRelation runs.
		/// </summary>
		private System.Data.DataSet ds = new DataSet();
		private System.Data.DataTable PurchaseReqHdrClone = new DataTable();
		private System.Data.DataView dvPurchaseReqHdrDef = new DataView();

		internal System.Windows.Forms.Button butEdit;
		internal System.Windows.Forms.Button butExit;
		private System.ComponentModel.Container components = null;
		internal System.Windows.Forms.GroupBox gbMain;
		internal System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.Label lblTitle;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl uTab;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private Infragistics.Win.UltraWinGrid.UltraGrid ugIncom;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private Infragistics.Win.UltraWinGrid.UltraGrid ugProcess;

		public frmPRAcctLst() {
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if(disposing) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.gbMain = new System.Windows.Forms.GroupBox();
			this.butEdit = new System.Windows.Forms.Button();
			this.butExit = new System.Windows.Forms.Button();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblUser = new System.Windows.Forms.Label();
			this.uTab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ugIncom = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ugProcess = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.gbMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uTab)).BeginInit();
			this.uTab.SuspendLayout();
			this.ultraTabPageControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ugIncom)).BeginInit();
			this.ultraTabPageControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ugProcess)).BeginInit();
			this.SuspendLayout();
			// 
			// gbMain
			// 
			this.gbMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.gbMain.Controls.AddRange(new System.Windows.Forms.Control[] {this.butEdit,
																				 this.butExit});
			this.gbMain.Location = new System.Drawing.Point(624, 43);
			this.gbMain.Name = "gbMain";
			this.gbMain.Size = new System.Drawing.Size(60, 61);
			this.gbMain.TabIndex = 150;
			this.gbMain.TabStop = false;
			// 
			// butEdit
			// 
			this.butEdit.BackColor = System.Drawing.Color.Silver;
			this.butEdit.Cursor = System.Windows.Forms.Cursors.Hand;
			this.butEdit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butEdit.Location = new System.Drawing.Point(8, 256);
			this.butEdit.Name = "butEdit";
			this.butEdit.Size = new System.Drawing.Size(44, 35);
			this.butEdit.TabIndex = 23;
			this.butEdit.Visible = false;
			// 
			// butExit
			// 
			this.butExit.BackColor = System.Drawing.Color.Silver;
			this.butExit.Cursor = System.Windows.Forms.Cursors.Hand;
			this.butExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butExit.Location = new System.Drawing.Point(8, 16);
			this.butExit.Name = "butExit";
			this.butExit.Size = new System.Drawing.Size(44, 35);
			this.butExit.TabIndex = 23;
			this.butExit.Click += new System.EventHandler(this.butExit_Click);
			// 
			// lblTitle
			// 
			this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.ForeColor = System.Drawing.Color.White;
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(696, 30);
			this.lblTitle.TabIndex = 152;
			this.lblTitle.Text = "   AP - Accountant Pricing List";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblUser
			// 
			this.lblUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblUser.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblUser.ForeColor = System.Drawing.Color.White;
			this.lblUser.Location = new System.Drawing.Point(408, 0);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(272, 30);
			this.lblUser.TabIndex = 153;
			this.lblUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// uTab
			// 
			this.uTab.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.uTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																			   this.ultraTabSharedControlsPage1,
																			   this.ultraTabPageControl1,
																			   this.ultraTabPageControl2});
			this.uTab.Location = new System.Drawing.Point(8, 40);
			this.uTab.Name = "uTab";
			this.uTab.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.uTab.Size = new System.Drawing.Size(608, 415);
			this.uTab.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.PropertyPageFlat;
			this.uTab.TabIndex = 162;
			ultraTab1.Key = "incoming";
			ultraTab1.TabPage = this.ultraTabPageControl1;
			ultraTab1.Text = "Incoming";
			ultraTab2.Key = "processing";
			ultraTab2.TabPage = this.ultraTabPageControl2;
			ultraTab2.Text = "Processing";
			this.uTab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
																						   ultraTab1,
																						   ultraTab2});
			// 
			// ultraTabSharedControlsPage1
			// 
			this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(604, 392);
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																							   this.ugIncom});
			this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			this.ultraTabPageControl1.Size = new System.Drawing.Size(604, 392);
			// 
			// ugIncom
			// 
			this.ugIncom.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ugIncom.Cursor = System.Windows.Forms.Cursors.Default;
			this.ugIncom.Location = new System.Drawing.Point(8, 8);
			this.ugIncom.Name = "ugIncom";
			this.ugIncom.Size = new System.Drawing.Size(592, 375);
			this.ugIncom.TabIndex = 152;
			this.ugIncom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugIncom_MouseDown);
			this.ugIncom.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugIncom_InitializeLayout);
			// 
			// ultraTabPageControl2
			// 
			this.ultraTabPageControl2.Controls.AddRange(new System.Windows.Forms.Control[] {
																							   this.ugProcess});
			this.ultraTabPageControl2.Location = new System.Drawing.Point(2, 21);
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			this.ultraTabPageControl2.Size = new System.Drawing.Size(604, 392);
			// 
			// ugProcess
			// 
			this.ugProcess.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ugProcess.Cursor = System.Windows.Forms.Cursors.Default;
			this.ugProcess.Location = new System.Drawing.Point(8, 8);
			this.ugProcess.Name = "ugProcess";
			this.ugProcess.Size = new System.Drawing.Size(592, 375);
			this.ugProcess.TabIndex = 161;
			this.ugProcess.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugProcess_MouseDown);
			this.ugProcess.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugProcess_InitializeLayout);
			// 
			// frmPRAcctLst
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(696, 461);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.uTab,
																		  this.lblUser,
																		  this.lblTitle,
																		  this.gbMain});
			this.Name = "frmPRAcctLst";
			this.Text = "AP - Accountant Pricing List";
			this.Load += new System.EventHandler(this.frmPRAcctLst_Load);
			this.gbMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uTab)).EndInit();
			this.uTab.ResumeLayout(false);
			this.ultraTabPageControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ugIncom)).EndInit();
			this.ultraTabPageControl2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ugProcess)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/******************************************************************************/
		// UI
		/******************************************************************************/
		private void butExit_Click(object sender, System.EventArgs e) {
			// close the form
			this.Close();
		} // end method

		#region Load
		/// <summary>
		/// The steps must run in this order: relations need all four tables loaded, and hiding rows
		/// needs the grids already bound through those relations.
		/// </summary>
		private void frmPRAcctLst_Load(object sender, System.EventArgs e) {
			SetUI();
			// Clears any active row before data is bound.
			ugIncom.ActiveRow = null;
			// If any query fails, its error has already been shown; the form then stays open with
			// empty grids and no relations.
			if(!LoadTable()) return;
			SetTableRelation();
			// Runs after binding, because before that the grids have no rows to walk.
			hideHdrWithoutItm();

			// Cleared again after binding so that both data loading and row hiding end with no row
			// active in the Incoming grid.
			ugIncom.ActiveRow = null;
		}

		/// <summary>
		/// Applies the shared look from StandardUI to the form, labels, exit button, group box and
		/// both grids; the exit button takes image 4 of the shared 32-pixel image list.
		/// </summary>
		private void SetUI() {
			StandardUI.SetFrmPro(this);
			StandardUI.SetLblUsrPro(ref lblTitle);
			StandardUI.SetLblUsrPro(ref lblUser);
			StandardUI.SetBtnPro(ref butExit, ref frmImage.ImgLst32,4);
			Control[] ctr = {gbMain};
			StandardUI.SetGBPro(ref ctr);
			StandardUI.SetUGrid(ref ugIncom); StandardUI.SetUGrid(ref ugProcess);
		}

		// Hide Hdr that Every Canvass row have been process
		private void hideHdrWithoutItm() {
			// Walks only the top-level header rows of the Incoming grid, from the first row
			// through its siblings, and hides any header that has no child item row under relation
			// hdrItm.
			UltraGridRow thisRow = ugIncom.GetRow(ChildRow.First);
			while (thisRow != null) {
				// An Incoming header is hidden when PRItm has no row with its branch, source and
				// doc_no.
				if (thisRow.ChildBands.HasChildRows == false) {
					thisRow.Hidden = true;
				}
				thisRow = thisRow.GetSibling(SiblingRow.Next);
			}

			// Repeats the same pass on the Processing grid; its child rows come from PRItmProcess,
			// which holds only items with a matching vendor and cost row.
			thisRow = ugProcess.GetRow(ChildRow.First);
			while (thisRow != null) {
				if (thisRow.ChildBands.HasChildRows == false) {
					thisRow.Hidden = true;
				}
				thisRow = thisRow.GetSibling(SiblingRow.Next);
			}
		}

		/// <summary>
		/// Turns null into an empty string and doubles each single quote so the value fits inside a
		/// quoted SQL literal; for example A'B becomes A''B.
		/// </summary>
		private static string SqlText(string value) {
			return value == null ? "" : value.Replace("'", "''");
		}

		// Initial & Table Relation
		private bool LoadTable() {
			// Incoming headers are those approved with ready = 0; the ready = 1 set is read next
			// into its own table.
			string sSQLCmd = "Select * From PRHdr Where Branch='" + SqlText(Profile.pBranch) + "' and approved_status = 'A' and ready = 0";
			APAdapter.SetPRHdrAdapter();
			// Each OpenTable call fills one named table in ds through the adapter prepared just
			// before it; on failure the error message is shown and the remaining tables are not
			// read.
			if (!ceSqlMethod.sqlFinance.OpenTable("PRHdr", sSQLCmd, ref ds, ref APAdapter.adPRHdr)) {
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "PRHdr");
				return false;
			}

			// Reuses the header adapter, prepared again, but fills a separate table name so the
			// two header sets stay apart.
			sSQLCmd = "Select * From PRHdr Where Branch='" + SqlText(Profile.pBranch) + "' and approved_status = 'A' and ready = 1";
			APAdapter.SetPRHdrAdapter();
			if (!ceSqlMethod.sqlFinance.OpenTable("PRHdrProcess", sSQLCmd, ref ds, ref APAdapter.adPRHdr)) {
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "PRHdrProcess");
				return false;
			}

			// Item rows for the whole branch, whatever their header's ready flag; the right outer
			// join keeps items whose vendor has no Vendor match, leaving name null.
			sSQLCmd = "SELECT Vendor.name, PRItm.branch, PRItm.source, PRItm.doc_no, PRItm.prod_code, " +
						"PRItm.prod_descr, PRItm.qty " +
						"FROM Vendor RIGHT OUTER JOIN PRItm ON Vendor.branch = " +
						"PRItm.branch AND Vendor.code = PRItm.vendor WHERE PRItm.branch = '" + SqlText(Profile.pBranch) + "'";

			APAdapter.SetGeneralAd();
			if (!ceSqlMethod.sqlFinance.OpenTable("PRItm", sSQLCmd, ref ds, ref APAdapter.adGeneral)) {
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "PRItm");
				return false;
			}

			// Processing items come from inner joins, so an item appears only if it has both a
			// matching vendor and a PRCost row on branch, source, doc_no and prod_code; each cost
			// row adds its unit price, amount and quotation number.
			sSQLCmd = "SELECT Vendor.name, PRItm.branch, PRItm.source, PRItm.doc_no, PRItm.prod_code, PRItm.prod_descr, " +
						" PRItm.qty, PRCost.unit_price, PRCost.amount, PRCost.quotation_no " +
						"FROM Vendor INNER JOIN PRItm ON " +
						" Vendor.branch = PRItm.branch AND Vendor.code = PRItm.vendor INNER JOIN PRCost ON " +
						" Vendor.branch = PRCost.branch AND PRItm.source = PRCost.source AND PRItm.doc_no = " +
						" PRCost.doc_no AND PRItm.prod_code = PRCost.prod_code " +
						"Where PRItm.Branch = '" + SqlText(Profile.pBranch) + "'";
			APAdapter.SetGeneralAd();
			if (!ceSqlMethod.sqlFinance.OpenTable("PRItmProcess", sSQLCmd, ref ds, ref APAdapter.adGeneral)) {
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "PRItmProcess");
				return false;
			}

			// True only when all four tables loaded.
			return true;
		}

		/// <summary>
		/// Links each header table to its item table on the three-column key branch, source,
		/// doc_no, so each grid shows items as a child band under their header.
		/// </summary>
		private void SetTableRelation() {
			DataColumn[] dColParent = new DataColumn[3];
			dColParent[0] = ds.Tables["PRHdr"].Columns["branch"];
			dColParent[1] = ds.Tables["PRHdr"].Columns["source"];
			dColParent[2] = ds.Tables["PRHdr"].Columns["doc_no"];

			DataColumn[] dColChild = new DataColumn[3];
			dColChild[0] = ds.Tables["PRItm"].Columns["branch"];
			dColChild[1] = ds.Tables["PRItm"].Columns["source"];
			dColChild[2] = ds.Tables["PRItm"].Columns["doc_no"];
			// The relation is made without constraints because the item tables hold rows for every
			// header in the branch, including headers not in this parent table; a foreign key
			// constraint would reject those rows.
			ds.Relations.Add("hdrItm", dColParent, dColChild, false);

			// The relation is added before the DataSource is set, so the grid sees a second band
			// when it lays itself out.
			ugIncom.DataSource = ds.Tables["PRHdr"];


			DataColumn[] dColParent2 = new DataColumn[3];
			dColParent2[0] = ds.Tables["PRHdrProcess"].Columns["branch"];
			dColParent2[1] = ds.Tables["PRHdrProcess"].Columns["source"];
			dColParent2[2] = ds.Tables["PRHdrProcess"].Columns["doc_no"];

			DataColumn[] dColChild2 = new DataColumn[3];
			dColChild2[0] = ds.Tables["PRItmProcess"].Columns["branch"];
			dColChild2[1] = ds.Tables["PRItmProcess"].Columns["source"];
			dColChild2[2] = ds.Tables["PRItmProcess"].Columns["doc_no"];
			// Same key and the same constraint-free rule for the Processing tables.
			ds.Relations.Add("hdrItm2", dColParent2, dColChild2, false);

			ugProcess.DataSource = ds.Tables["PRHdrProcess"];

		}
		#endregion

		#region InitializeLayout
		/// <summary>
		/// Fires when ugIncom is bound; band 0 shows PRHdr columns and band 1, if present, shows
		/// the PRItm query columns.
		/// </summary>
		private void ugIncom_InitializeLayout(object sender,Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e) {
			ugIncom.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["trx_date"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["approved_by"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["approved_on"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["ready"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["process"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["remark"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["approved_status"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["dept"].Hidden = true;

			ugIncom.DisplayLayout.Bands[0].Columns["source"].Header.Caption = "Source";
			ugIncom.DisplayLayout.Bands[0].Columns["source"].Width = 60;
			ugIncom.DisplayLayout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
			ugIncom.DisplayLayout.Bands[0].Columns["doc_no"].Width = 120;
			ugIncom.DisplayLayout.Bands[0].Columns["req_date"].Header.Caption = "Request Date";
			ugIncom.DisplayLayout.Bands[0].Columns["req_date"].Width = 80;
			ugIncom.DisplayLayout.Bands[0].Columns["req_date"].Format = SystemSetting.DateFormat;
			ugIncom.DisplayLayout.Bands[0].Columns["condition"].Header.Caption = "Condition";
			ugIncom.DisplayLayout.Bands[0].Columns["condition"].Width = 70;
			Infragistics.Win.ValueList vl = new Infragistics.Win.ValueList();
			vl.ValueListItems.Add("U", "Urgent");
			vl.ValueListItems.Add("D", "Direct Offer");
			vl.ValueListItems.Add("O", "Others");
			// Shows the stored condition codes U, D and O as their descriptions in the grid.
			ugIncom.DisplayLayout.Bands[0].Columns["condition"].ValueList = vl;
			ugIncom.DisplayLayout.Bands[0].Columns["request_by"].Header.Caption = "Request By";
			ugIncom.DisplayLayout.Bands[0].Columns["request_by"].Width = 120;
			ugIncom.DisplayLayout.Bands[0].Columns["approved_remark"].Header.Caption = "Approval Remark";
			ugIncom.DisplayLayout.Bands[0].Columns["approved_remark"].Width = 150;

			// Band 1 exists only when relation hdrItm was added before binding.
			if (ugIncom.DisplayLayout.Bands.Count > 1) {
				ugIncom.DisplayLayout.Bands[1].Columns["branch"].Hidden = true;
				ugIncom.DisplayLayout.Bands[1].Columns["source"].Hidden = true;
				ugIncom.DisplayLayout.Bands[1].Columns["doc_no"].Hidden = true;
				
				ugIncom.DisplayLayout.Bands[1].Columns["name"].Header.Caption = "Vendor";
				ugIncom.DisplayLayout.Bands[1].Columns["name"].Width = 200;
				ugIncom.DisplayLayout.Bands[1].Columns["prod_code"].Header.Caption = "Code";
				ugIncom.DisplayLayout.Bands[1].Columns["prod_code"].Width = 100;
				ugIncom.DisplayLayout.Bands[1].Columns["prod_descr"].Header.Caption = "Description";
				ugIncom.DisplayLayout.Bands[1].Columns["prod_descr"].Width = 300;
				ugIncom.DisplayLayout.Bands[1].Columns["qty"].Header.Caption = "Quantity";
				ugIncom.DisplayLayout.Bands[1].Columns["qty"].Width = 70;
				ugIncom.DisplayLayout.Bands[1].Columns["qty"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			}

			// Each column except those at positions 1 and 2 of every band is set to NoEdit; in the
			// item band those positions are the hidden branch and source columns of the query.
			for(int i = 0; i<ugIncom.DisplayLayout.Bands.Count; i++) {
				for(int j = 0; j<ugIncom.DisplayLayout.Bands[i].Columns.Count; j++) {
					if(j!=1 && j!=2) e.Layout.Bands[i].Columns[j].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
				}
				ugIncom.DisplayLayout.Bands[i].Override.AllowDelete.Equals(false);
			}

		}

		/// <summary>
		/// Same layout as the Incoming grid, with the extra cost columns from the PRItmProcess
		/// query in band 1.
		/// </summary>
		private void ugProcess_InitializeLayout(object sender,Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e) {
			ugProcess.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["trx_date"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["approved_by"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["approved_on"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["ready"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["process"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["remark"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["approved_status"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["dept"].Hidden = true;

			ugProcess.DisplayLayout.Bands[0].Columns["source"].Header.Caption = "Source";
			ugProcess.DisplayLayout.Bands[0].Columns["source"].Width = 60;
			ugProcess.DisplayLayout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
			ugProcess.DisplayLayout.Bands[0].Columns["doc_no"].Width = 120;
			ugProcess.DisplayLayout.Bands[0].Columns["req_date"].Header.Caption = "Request Date";
			ugProcess.DisplayLayout.Bands[0].Columns["req_date"].Width = 80;
			ugProcess.DisplayLayout.Bands[0].Columns["req_date"].Format = SystemSetting.DateFormat;
			ugProcess.DisplayLayout.Bands[0].Columns["condition"].Header.Caption = "Condition";
			ugProcess.DisplayLayout.Bands[0].Columns["condition"].Width = 70;
			Infragistics.Win.ValueList vl = new Infragistics.Win.ValueList();
			vl.ValueListItems.Add("U", "Urgent");
			vl.ValueListItems.Add("D", "Direct Offer");
			vl.ValueListItems.Add("O", "Others");
			ugProcess.DisplayLayout.Bands[0].Columns["condition"].ValueList = vl;
			ugProcess.DisplayLayout.Bands[0].Columns["request_by"].Header.Caption = "Request By";
			ugProcess.DisplayLayout.Bands[0].Columns["request_by"].Width = 120;
			ugProcess.DisplayLayout.Bands[0].Columns["approved_remark"].Header.Caption = "Approval Remark";
			ugProcess.DisplayLayout.Bands[0].Columns["approved_remark"].Width = 150;

			if (ugProcess.DisplayLayout.Bands.Count > 1) {
				ugProcess.DisplayLayout.Bands[1].Columns["branch"].Hidden = true;
				ugProcess.DisplayLayout.Bands[1].Columns["source"].Hidden = true;
				ugProcess.DisplayLayout.Bands[1].Columns["doc_no"].Hidden = true;
				// The quotation number is loaded but kept hidden; unit price and amount below show
				// with thousands separators and two decimals.
				ugProcess.DisplayLayout.Bands[1].Columns["quotation_no"].Hidden = true;
				
				ugProcess.DisplayLayout.Bands[1].Columns["name"].Header.Caption = "Vendor";
				ugProcess.DisplayLayout.Bands[1].Columns["name"].Width = 200;
				ugProcess.DisplayLayout.Bands[1].Columns["prod_code"].Header.Caption = " Product Code";
				ugProcess.DisplayLayout.Bands[1].Columns["prod_code"].Width = 120;
				ugProcess.DisplayLayout.Bands[1].Columns["prod_descr"].Header.Caption = "Description";
				ugProcess.DisplayLayout.Bands[1].Columns["prod_descr"].Width = 300;
				ugProcess.DisplayLayout.Bands[1].Columns["qty"].Header.Caption = "Quantity";
				ugProcess.DisplayLayout.Bands[1].Columns["qty"].Width = 80;
				ugProcess.DisplayLayout.Bands[1].Columns["qty"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
				ugProcess.DisplayLayout.Bands[1].Columns["unit_price"].Header.Caption = "Unit Price";
				ugProcess.DisplayLayout.Bands[1].Columns["unit_price"].Width = 120;
				ugProcess.DisplayLayout.Bands[1].Columns["unit_price"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
				ugProcess.DisplayLayout.Bands[1].Columns["unit_price"].Format = "#,##0.00";
				ugProcess.DisplayLayout.Bands[1].Columns["amount"].Header.Caption = "Amount";
				ugProcess.DisplayLayout.Bands[1].Columns["amount"].Width = 120;
				ugProcess.DisplayLayout.Bands[1].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
				ugProcess.DisplayLayout.Bands[1].Columns["amount"].Format = "#,##0.00";
			}
			
			// As in the Incoming grid, each column except positions 1 and 2 of every band is made
			// read-only.
			for(int i = 0; i<ugProcess.DisplayLayout.Bands.Count; i++) {
				for(int j = 0; j<ugProcess.DisplayLayout.Bands[i].Columns.Count; j++) {
					if(j!=1 && j!=2) e.Layout.Bands[i].Columns[j].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
				}
				ugProcess.DisplayLayout.Bands[i].Override.AllowDelete.Equals(false);
			}
		}
		#endregion

		#region Mouse Double Click
		private void ugIncom_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			// More than one click with the left button counts as a double click here.
			if(e.Button == MouseButtons.Left && e.Clicks > 1) 	{
				Infragistics.Win.UltraWinGrid.UltraGridRow row = null;
				Infragistics.Win.UIElement UIElement = ugIncom.DisplayLayout.UIElement.ElementFromPoint(new System.Drawing.Point(e.X, e.Y));
				// Finds the grid row under the pointer; null when the click lands on a header,
				// scroll area or empty space.
				row = (Infragistics.Win.UltraWinGrid.UltraGridRow)UIElement.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridRow));
				if (row == null) {return;} //no valid data

				// Only header rows open a document; double-clicking an item row in band 1 does
				// nothing.
				if (row.Band.Index == 0) {
					string sBranch = row.Cells["branch"].Value.ToString();
					string sSource = row.Cells["source"].Value.ToString();
					string nPRNumber = row.Cells["doc_no"].Value.ToString();
					// The document key passed to the detail form is the header's branch, source
					// and doc_no, read as strings.
					Form form = new frmPRAcct(sBranch, sSource, nPRNumber, false);
					UIUtility.OpenSingleForm(ref form, this, true);
					// The list closes once the detail form is opened, so it shows fresh data only
					// when it is opened again.
					this.Close();
				}
			}
		}

		/// <summary>
		/// Same double-click handling as the Incoming grid, for headers already marked ready.
		/// </summary>
		private void ugProcess_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			if(e.Button == System.Windows.Forms.MouseButtons.Left && e.Clicks > 1) 	{
				Infragistics.Win.UltraWinGrid.UltraGridRow row = null;
				Infragistics.Win.UIElement UIElement = ugProcess.DisplayLayout.UIElement.ElementFromPoint(new System.Drawing.Point(e.X, e.Y));
				row = (Infragistics.Win.UltraWinGrid.UltraGridRow)UIElement.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridRow));
				if (row == null) {return;} //no valid data

				if (row.Band.Index == 0) {
                    string sBranch = row.Cells["branch"].Value.ToString();
                    string sSource = row.Cells["source"].Value.ToString();
					string nPRNumber = row.Cells["doc_no"].Value.ToString();
					Form form = new frmPRAcct(sBranch, sSource, nPRNumber, false);
					UIUtility.OpenSingleForm(ref form, this, true);
					this.Close();
				}
			}
		}
		#endregion
	}
}
