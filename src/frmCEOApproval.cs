/*
 * Shows one branch's purchase requisitions in two master-detail grids and lets the user approve or
 * reject their cost lines. The Incoming tab holds unprocessed headers with their pending lines,
 * and the Processing tab holds processed headers with their approved or rejected lines. On load,
 * five tables go into one shared DataSet, header and item tables are linked on branch, source and
 * doc_no, and headers with no pending lines are hidden. A status or remark edited in the incoming
 * grid is copied into the matching PRCost row. Save writes PRCost, flags finished headers as
 * processed, writes PRHdr and reloads.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;
using ra.ce.fin.apLib;

namespace ra.ce.fin.ap
{
	public class frmCEOApproval : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.Button butEdit;
		internal System.Windows.Forms.Button butExit;
		internal System.Windows.Forms.Button butSave;
		internal System.Windows.Forms.GroupBox gbMain;
		internal System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.Label lblTitle;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl uTab;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private Infragistics.Win.UltraWinGrid.UltraGrid ugIncom;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private Infragistics.Win.UltraWinGrid.UltraGrid ugProcess;
		/// <summary>
		/// Holds the PRHdr, PRItm, PRCost, PRHdrProcess and PRItmProcess tables and the two
		/// relations between them; the grids bind to it, the cell handler edits it, and savePRHdr
		/// writes it back through the APAdapter adapters.
		/// </summary>
		private System.Data.DataSet ds = new System.Data.DataSet();
		private System.ComponentModel.Container components = null;

		public frmCEOApproval()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		
		/// <summary>
		/// The Incoming tab holds ugIncom and the Processing tab holds ugProcess; butEdit is
		/// created hidden and gets no click handler.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.gbMain = new System.Windows.Forms.GroupBox();
			this.butEdit = new System.Windows.Forms.Button();
			this.butExit = new System.Windows.Forms.Button();
			this.butSave = new System.Windows.Forms.Button();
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
			this.gbMain.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.gbMain.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.butEdit,
                                                                                 this.butExit,
                                                                                 this.butSave});
			this.gbMain.Location = new System.Drawing.Point(624, 43);
			this.gbMain.Name = "gbMain";
			this.gbMain.Size = new System.Drawing.Size(60, 101);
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
			this.butExit.Location = new System.Drawing.Point(8, 56);
			this.butExit.Name = "butExit";
			this.butExit.Size = new System.Drawing.Size(44, 35);
			this.butExit.TabIndex = 23;
			this.butExit.Click += new System.EventHandler(this.butExit_Click);
			// 
			// butSave
			// 
			this.butSave.BackColor = System.Drawing.Color.Silver;
			this.butSave.Cursor = System.Windows.Forms.Cursors.Hand;
			this.butSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butSave.Location = new System.Drawing.Point(8, 16);
			this.butSave.Name = "butSave";
			this.butSave.Size = new System.Drawing.Size(44, 35);
			this.butSave.TabIndex = 20;
			this.butSave.Click += new System.EventHandler(this.butSave_Click);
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
			this.lblTitle.Text = "   AP - Purchase Requisitions CEO Approval";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblUser
			// 
			this.lblUser.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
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
			this.uTab.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.uTab.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                               this.ultraTabSharedControlsPage1,
                                                                               this.ultraTabPageControl1,
                                                                               this.ultraTabPageControl2});
			this.uTab.Location = new System.Drawing.Point(8, 40);
			this.uTab.Name = "uTab";
			this.uTab.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.uTab.Size = new System.Drawing.Size(608, 400);
			this.uTab.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.FlatThin;
			this.uTab.TabIndex = 163;
			ultraTab1.Key = "incoming";
			ultraTab1.TabPage = this.ultraTabPageControl1;
			ultraTab1.Text = "Incoming";
			ultraTab2.Key = "processing";
			ultraTab2.TabPage = this.ultraTabPageControl2;
			ultraTab2.Text = "Processing";
			this.uTab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
                                                                                            ultraTab1,
                                                                                            ultraTab2});
			this.uTab.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.uTab_SelectedTabChanged);
			// 
			// ultraTabSharedControlsPage1
			// 
			this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(604, 377);
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                               this.ugIncom});
			this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			this.ultraTabPageControl1.Size = new System.Drawing.Size(604, 377);
			// 
			// ugIncom
			// 
			this.ugIncom.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ugIncom.Cursor = System.Windows.Forms.Cursors.Default;
			this.ugIncom.Location = new System.Drawing.Point(8, 8);
			this.ugIncom.Name = "ugIncom";
			this.ugIncom.Size = new System.Drawing.Size(592, 360);
			this.ugIncom.TabIndex = 152;
			this.ugIncom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugIncom_MouseDown);
			this.ugIncom.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ugIncom_AfterCellUpdate);
			this.ugIncom.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugIncom_InitializeLayout);
			// 
			// ultraTabPageControl2
			// 
			this.ultraTabPageControl2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                               this.ugProcess});
			this.ultraTabPageControl2.Location = new System.Drawing.Point(2, 21);
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			this.ultraTabPageControl2.Size = new System.Drawing.Size(604, 377);
			// 
			// ugProcess
			// 
			this.ugProcess.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ugProcess.Cursor = System.Windows.Forms.Cursors.Default;
			this.ugProcess.Location = new System.Drawing.Point(8, 8);
			this.ugProcess.Name = "ugProcess";
			this.ugProcess.Size = new System.Drawing.Size(592, 360);
			this.ugProcess.TabIndex = 161;
			this.ugProcess.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugProcess_MouseDown);
			this.ugProcess.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugProcess_InitializeLayout);
			// 
			// frmCEOApproval
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(696, 446);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.uTab,
                                                                          this.lblUser,
                                                                          this.lblTitle,
                                                                          this.gbMain});
			this.Name = "frmCEOApproval";
			this.Text = "AP - Purchase Requisitions CEO Approval";
			this.Load += new System.EventHandler(this.frmCEOApproval_Load);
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

		private void butExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The order matters: SetTableRelation looks up PRHdr, PRItm, PRHdrProcess and PRItmProcess
		/// columns by name, so it must not run when LoadTable stopped early. hideHdrWithoutItm
		/// needs the grid rows that only exist once the DataSource is bound.
		/// </summary>
		private void frmCEOApproval_Load(object sender, System.EventArgs e)
		{
			this.SetUI();
			if (!this.LoadTable()) return;
			this.SetTableRelation();
			this.hideHdrWithoutItm();
		}

		#region StandardUI
		/// <summary>
		/// Applies the shared StandardUI styling; the save and exit buttons take images 1 and 4
		/// from frmImage.ImgLst32, and butEdit is left unstyled.
		/// </summary>
		private void SetUI()
		{
			StandardUI.SetFrmPro(this);
			StandardUI.SetLblUsrPro(ref this.lblTitle);
			StandardUI.SetLblUsrPro(ref this.lblUser);
			StandardUI.SetBtnPro(ref this.butSave, ref frmImage.ImgLst32, 1);
			StandardUI.SetBtnPro(ref this.butExit, ref frmImage.ImgLst32, 4);
			System.Windows.Forms.Control [] ctlr ={this.gbMain};
			StandardUI.SetGBPro(ref ctlr);
			StandardUI.SetUGrid(ref this.ugIncom);
			StandardUI.SetUGrid(ref this.ugProcess);
		}
		#endregion

		#region Custom Methods
		/// <summary>
		/// Doubles each single quote so a value stays inside its SQL string literal, for example
		/// O'Neil becomes O''Neil; null is returned unchanged.
		/// </summary>
		private static string QuoteSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
		/// <summary>
		/// Walks the top-level ugIncom rows from the first row through each next sibling and hides
		/// every header with no child rows, that is, with no pending cost line. Rows are only
		/// hidden, so they remain in PRHdr and savePRHdr still visits them.
		/// </summary>
		private void hideHdrWithoutItm()
		{
			for (Infragistics.Win.UltraWinGrid.UltraGridRow ugRow =this.ugIncom.GetRow(Infragistics.Win.UltraWinGrid.ChildRow.First);ugRow != null;ugRow = ugRow.GetSibling(Infragistics.Win.UltraWinGrid.SiblingRow.Next))
			{
				if(!ugRow.ChildBands.HasChildRows)
					ugRow.Hidden = true;
			}
		}
		/// <summary>
		/// Fills the five tables in order and returns false at the first one that fails, after
		/// showing the error; tables filled before that point stay in ds. Every query is limited to
		/// the user's branch from Profile.pBranch.
		/// </summary>
		private bool LoadTable()
		{		
			// Incoming headers: status 'A', ready = 1 and process = 0.
			string SQL1 = "Select * From PRHdr Where Branch='" + QuoteSql(Profile.pBranch) + "' and approved_status = 'A' and ready = 1 and process = 0";
			
			// adPRHdr is set up again before each header load; it is also the adapter savePRHdr
			// uses to write PRHdr.
			APAdapter.SetPRHdrAdapter();

			if(!sqlFinance.OpenTable("PRHdr",SQL1,ref ds,ref APAdapter.adPRHdr))
			{
				StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"PRHdr");
				return false;
			}

			// Joins items to costs on branch, source, doc_no and prod_code and keeps only cost
			// lines with status 'P'. An item with two matching cost rows would appear twice.
			SQL1 = "SELECT PRItm.branch, PRItm.source, PRItm.doc_no, PRItm.line_no, PRItm.prod_code, " +
				   " PRItm.prod_descr, PRItm.qty, PRCost.unit_price, PRCost.amount, PRCost.approved_status, " +
				   " PRCost.approved_on, PRCost.approved_by, PRCost.approved_remark FROM PRItm INNER JOIN " +
				   " PRCost ON PRItm.branch = PRCost.branch AND PRItm.source = PRCost.source AND PRItm.doc_no " +
				   " = PRCost.doc_no AND PRItm.prod_code = PRCost.prod_code WHERE PRItm.Branch " +
				   " ='" + QuoteSql(Profile.pBranch) + "' and PRCost.approved_status = 'P'";

			APAdapter.SetGeneralAd();

			if(!sqlFinance.OpenTable("PRItm",SQL1,ref ds,ref APAdapter.adGeneral))
			{
				StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"PRItm");
				return false;
			}

			// PRCost is loaded for the branch with every status. The cell handler writes approvals
			// into this table, and savePRHdr saves it and counts open lines in it.
			SQL1 = "Select * From PRCost Where Branch='" + QuoteSql(Profile.pBranch) + "'";
			
			APAdapter.SetPRCostAdapter();

			if(!sqlFinance.OpenTable("PRCost",SQL1,ref ds,ref APAdapter.adPRCost))
			{
				StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"PRCost");
				return false;
			}

			// The same header filter as the incoming query, except that process = 1.
			SQL1 = "Select * From PRHdr Where Branch='" + QuoteSql(Profile.pBranch) + "' and approved_status = 'A' and ready = 1 and process = 1";
			
			APAdapter.SetPRHdrAdapter();

			if(!sqlFinance.OpenTable("PRHdrProcess",SQL1,ref ds,ref APAdapter.adPRHdr))
			{
				StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"PRHdrProcess");
				return false;
			}

			// Processed-side lines are the ones already decided, with status 'A' or 'R'.
			SQL1 = "SELECT PRItm.branch, PRItm.source, PRItm.doc_no, PRItm.line_no, PRItm.prod_code, " +
				" PRItm.prod_descr, PRItm.qty, PRCost.unit_price, PRCost.amount, PRCost.approved_status, " +
				" PRCost.approved_on, PRCost.approved_by, PRCost.approved_remark FROM PRItm INNER JOIN " +
				" PRCost ON PRItm.branch = PRCost.branch AND PRItm.source = PRCost.source AND PRItm.doc_no " +
				" = PRCost.doc_no AND PRItm.prod_code = PRCost.prod_code WHERE PRItm.Branch " +
				" ='" + QuoteSql(Profile.pBranch) + "' and (PRCost.approved_status = 'A' or PRCost.approved_status = 'R')";

			APAdapter.SetGeneralAd();

			if(!sqlFinance.OpenTable("PRItmProcess",SQL1,ref ds,ref APAdapter.adGeneral))
			{
				StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"PRItmProcess");
				return false;
			}

			return true;
		}
		/// <summary>
		/// Each header matches items that share all three key columns; for example, header (B1, PR,
		/// 0001) gets every PRItm row with those three values. Passing false creates no
		/// constraints, so item rows without a header are allowed.
		/// </summary>
		private void SetTableRelation()
		{
			DataColumn[] masterCol = new DataColumn[]{ds.Tables["PRHdr"].Columns["branch"],ds.Tables["PRHdr"].Columns["source"],ds.Tables["PRHdr"].Columns["doc_no"]};
			DataColumn[] childCol = new DataColumn[]{ds.Tables["PRItm"].Columns["branch"],ds.Tables["PRItm"].Columns["source"],ds.Tables["PRItm"].Columns["doc_no"]};
			this.ds.Relations.Add("hdrItm",masterCol,childCol,false);

			// The relation is added before binding so the grid builds band 1 from it.
			this.ugIncom.DataSource = this.ds.Tables["PRHdr"];

			DataColumn[] masterCol2 = new DataColumn[]{ds.Tables["PRHdrProcess"].Columns["branch"],ds.Tables["PRHdrProcess"].Columns["source"],ds.Tables["PRHdrProcess"].Columns["doc_no"]};
			DataColumn[] childCol2 = new DataColumn[]{ds.Tables["PRItmProcess"].Columns["branch"],ds.Tables["PRItmProcess"].Columns["source"],ds.Tables["PRItmProcess"].Columns["doc_no"]};
			this.ds.Relations.Add("hdrItm2", masterCol2, childCol2, false);
			
			this.ugProcess.DataSource = this.ds.Tables["PRHdrProcess"];
		}
		#endregion

		#region Form event handler
		/// <summary>
		/// A No answer leaves everything unsaved. Any exception thrown while saving is shown with
		/// its source and message instead of being rethrown.
		/// </summary>
		private void butSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (DialogResult.No == MessageBox.Show("Are you sure you want to approve the following Purchase Requisition(s)?",
					"Confirmation",MessageBoxButtons.YesNo))
				{
					return;
				}

				if(!this.savePRHdr()) return;

				StandardMsgBox.GeneralInformation("Purchase Requisition(s) successfully Approved","Information"); 
			}
			catch(Exception er)
			{
				MessageBox.Show(er.Source +  "\n" + er.Message);
			}
		}
		/// <summary>
		/// PRCost is written first. Header flags are then worked out from the in-memory PRCost,
		/// which already holds the user's edits, and PRHdr is written last. If the PRHdr write
		/// fails, the PRCost changes are already stored.
		/// </summary>
		private bool savePRHdr()
		{
			if(!sqlFinance.UpdateTable("PRCost",ref APAdapter.adPRCost,ref ds))
			{
				StdMsgBox.UpdateError("PRCost",sqlFinance.GetErrorMsg);
				return false;
			}

			// Select() with no filter returns every PRHdr row, including those hidden in the grid.
			DataRow [] dr = ds.Tables["PRHdr"].Select();
			foreach(DataRow d in dr)
			{
				// Finds this document's cost lines that are still rejected or pending. For
				// example, a document with lines A and P gets one match and keeps process = 0.
				// Once both lines are A there are no matches and process becomes 1. A single R
				// line keeps the header unprocessed.
				string filter = "branch = '" +  d["branch"].ToString() + "' and source = '" +
								d["source"].ToString()  + "' and doc_no = '" +
								d["doc_no"].ToString()  + "' and (approved_status = 'R' or approved_status = 'P')";

				DataRow[] rItm = ds.Tables["PRCost"].Select(filter);

				if(rItm.Length <= 0) d["process"] = 1;

			}

			if(!sqlFinance.UpdateTable("PRHdr",ref APAdapter.adPRHdr,ref ds))
			{
				StdMsgBox.UpdateError("PRHdr",sqlFinance.GetErrorMsg);
				return false;
			}

			// Reloads the tables so the grids reflect the saved state; the result of LoadTable is
			// ignored, so this method still returns true.
			LoadTable();
			
			return true;
		}
		#endregion
		#region ugIncom event handler
		/// <summary>
		/// Band 0 shows PRHdr columns. Band 1 shows the joined item and cost lines and exists only
		/// once the relation is bound. The condition and status columns show their one-letter codes
		/// through value lists as readable text.
		/// </summary>
		private void ugIncom_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			this.ugIncom.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
			this.ugIncom.DisplayLayout.Bands[0].Columns["trx_date"].Hidden = true;
			this.ugIncom.DisplayLayout.Bands[0].Columns["approved_by"].Hidden = true;
			this.ugIncom.DisplayLayout.Bands[0].Columns["approved_on"].Hidden = true;
			this.ugIncom.DisplayLayout.Bands[0].Columns["approved_status"].Hidden = true;
			this.ugIncom.DisplayLayout.Bands[0].Columns["approved_remark"].Hidden = true;
			this.ugIncom.DisplayLayout.Bands[0].Columns["ready"].Hidden = true;
			this.ugIncom.DisplayLayout.Bands[0].Columns["process"].Hidden = true;
			this.ugIncom.DisplayLayout.Bands[0].Columns["dept"].Hidden = true;


			this.ugIncom.DisplayLayout.Bands[0].Columns["source"].Header.Caption = "Source";
			this.ugIncom.DisplayLayout.Bands[0].Columns["source"].Width = 60;
			this.ugIncom.DisplayLayout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
			this.ugIncom.DisplayLayout.Bands[0].Columns["doc_no"].Width = 120;
			this.ugIncom.DisplayLayout.Bands[0].Columns["req_date"].Header.Caption = "Request Date";
			this.ugIncom.DisplayLayout.Bands[0].Columns["req_date"].Width = 90;
			this.ugIncom.DisplayLayout.Bands[0].Columns["req_date"].Format = SystemSetting.DateFormat;
			this.ugIncom.DisplayLayout.Bands[0].Columns["remark"].Header.Caption = "Remark";
			this.ugIncom.DisplayLayout.Bands[0].Columns["remark"].Width = 150;
			this.ugIncom.DisplayLayout.Bands[0].Columns["request_by"].Header.Caption = "Request By";
			this.ugIncom.DisplayLayout.Bands[0].Columns["request_by"].Width = 120;
			this.ugIncom.DisplayLayout.Bands[0].Columns["condition"].Header.Caption = "Condition";
			this.ugIncom.DisplayLayout.Bands[0].Columns["condition"].Width = 90;

			Infragistics.Win.ValueList VList = new Infragistics.Win.ValueList ();
			VList.ValueListItems.Add("U", "Urgent");
			VList.ValueListItems.Add("D", "Direct Offer");
			VList.ValueListItems.Add("O", "Others");
			this.ugIncom.DisplayLayout.Bands[0].Columns["condition"].ValueList = VList;


			if (this.ugIncom.DisplayLayout.Bands.Count > 1)
			{
				this.ugIncom.DisplayLayout.Bands[1].Columns["branch"].Hidden = true;
				this.ugIncom.DisplayLayout.Bands[1].Columns["source"].Hidden = true;
				this.ugIncom.DisplayLayout.Bands[1].Columns["doc_no"].Hidden = true;

				this.ugIncom.DisplayLayout.Bands[1].Columns["line_no"].Hidden = true;
				this.ugIncom.DisplayLayout.Bands[1].Columns["approved_on"].Hidden = true;
				this.ugIncom.DisplayLayout.Bands[1].Columns["approved_by"].Hidden = true;
				
				this.ugIncom.DisplayLayout.Bands[1].Columns["prod_code"].Header.Caption = "Code";
				this.ugIncom.DisplayLayout.Bands[1].Columns["prod_code"].Width = 100;
				this.ugIncom.DisplayLayout.Bands[1].Columns["prod_descr"].Header.Caption = "Description";
				this.ugIncom.DisplayLayout.Bands[1].Columns["prod_descr"].Width = 200;
				this.ugIncom.DisplayLayout.Bands[1].Columns["qty"].Header.Caption = "Quantity";
				this.ugIncom.DisplayLayout.Bands[1].Columns["qty"].Width = 80;
				this.ugIncom.DisplayLayout.Bands[1].Columns["qty"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

				this.ugIncom.DisplayLayout.Bands[1].Columns["unit_price"].Header.Caption = "Unit Price";
				this.ugIncom.DisplayLayout.Bands[1].Columns["unit_price"].Width = 120;
				this.ugIncom.DisplayLayout.Bands[1].Columns["unit_price"].Format = "#0.00";
				this.ugIncom.DisplayLayout.Bands[1].Columns["unit_price"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

				this.ugIncom.DisplayLayout.Bands[1].Columns["amount"].Header.Caption = "Amount";
				this.ugIncom.DisplayLayout.Bands[1].Columns["amount"].Width = 150;
				this.ugIncom.DisplayLayout.Bands[1].Columns["amount"].Format = "#0.00";
				this.ugIncom.DisplayLayout.Bands[1].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

				this.ugIncom.DisplayLayout.Bands[1].Columns["approved_status"].Header.Caption = "Status";
				this.ugIncom.DisplayLayout.Bands[1].Columns["approved_status"].Width = 90;

				Infragistics.Win.ValueList VList2 = new Infragistics.Win.ValueList ();
				VList2.ValueListItems.Add("A", "Approve");
				VList2.ValueListItems.Add("R", "Reject");
				VList2.ValueListItems.Add("P", "Pending");
				this.ugIncom.DisplayLayout.Bands[1].Columns["approved_status"].ValueList = VList2;

				this.ugIncom.DisplayLayout.Bands[1].Columns["approved_remark"].Header.Caption = "Approval Remark";
				this.ugIncom.DisplayLayout.Bands[1].Columns["approved_remark"].Width = 150;
			}
			// Every column is made read-only except those at positions 1 and 2 of each band. In
			// band 1 these are source and doc_no, following the SELECT column order, and both are
			// hidden. Deleting rows is turned off for all bands.
			for(int i = 0; i < this.ugIncom.DisplayLayout.Bands.Count; i ++)
			{
				for(int j = 0; j < this.ugIncom.DisplayLayout.Bands[i].Columns.Count; j ++)
					if (j != 1 && j != 2) e.Layout.Bands[i].Columns[j].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;

				this.ugIncom.DisplayLayout.Bands[i].Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			}
			// In band 1, only the status and approval remark are opened for editing and tinted,
			// marking the fields the user is meant to change.
			this.ugIncom.DisplayLayout.Bands[1].Columns["approved_status"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
			this.ugIncom.DisplayLayout.Bands[1].Columns["approved_remark"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
			this.ugIncom.DisplayLayout.Bands[1].Columns["approved_status"].CellAppearance.BackColor = System.Drawing.Color.Cornsilk;
			this.ugIncom.DisplayLayout.Bands[1].Columns["approved_remark"].CellAppearance.BackColor = System.Drawing.Color.Cornsilk;
		}
		/// <summary>
		/// Runs after a grid cell value is committed. The grid edit itself lands in the joined
		/// PRItm row, which is never saved, so this handler copies it into PRCost, the table
		/// savePRHdr writes.
		/// </summary>
		private void ugIncom_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			try
			{
				DataRow[] r;

				if(e.Cell.Column.Key == "approved_status")
				{
					// Band-1 rows carry the hidden branch, source and doc_no, so this checks that
					// a PRHdr row with that key is loaded.
					r = ds.Tables["PRHdr"].Select("branch = '" + e.Cell.Row.Cells["branch"].Text + 
						"' and source = '" + e.Cell.Row.Cells["source"].Text + 
						"' and doc_no = '" + e.Cell.Row.Cells["doc_no"].Text + "'");

					if(r.Length > 0)
					{
						DataRow rcost = null;
						// PRCost is found by source, doc_no and prod_code. Branch is left out
						// because the table was loaded for one branch only. A false return shows
						// DataUtil.errMsg and stops; when no row is found, nothing changes.
						if(!DataUtil.FindRec(ref rcost,ds.Tables["PRCost"],"source = '" + e.Cell.Row.Cells["source"].Text +
							"' and doc_no = '" + e.Cell.Row.Cells["doc_no"].Text + 
							"' and prod_code = '" + e.Cell.Row.Cells["prod_code"].Text + "'"))
						{
							StdMsgBox.GeneralErr(DataUtil.errMsg,"FindRec");
							return;
						}
						if(rcost != null)
						{
							// Only 'A' or 'R' are copied, together with the current user, today's
							// date and the remark; setting a line back to 'P' leaves PRCost as it
							// was.
							if(e.Cell.Row.Cells["approved_status"].Value.ToString() == "A" || e.Cell.Row.Cells["approved_status"].Value.ToString() == "R")
							{
								rcost["approved_status"] = e.Cell.Row.Cells["approved_status"].Value.ToString();
								rcost["approved_by"] = Profile.pUser;
								rcost["approved_on"] = DateTime.Today;
								rcost["approved_remark"] = e.Cell.Row.Cells["approved_remark"].Text;
							}
						}
					}
				}

				// A remark edit is copied into the same PRCost row, found in the same way, when
				// the status check passes.
				if(e.Cell.Column.Key == "approved_remark")
				{
					if((object)e.Cell.Row.Cells["approved_status"].Value == (object)"A" || (object)e.Cell.Row.Cells["approved_status"].Value == (object)"R")
					{
						DataRow rcost = null;
						if(!DataUtil.FindRec(ref rcost,ds.Tables["PRCost"],"source = '" + e.Cell.Row.Cells["source"].Text +
							"' and doc_no = '" + e.Cell.Row.Cells["doc_no"].Text + 
							"' and prod_code = '" + e.Cell.Row.Cells["prod_code"].Text + "'"))
						{
							StdMsgBox.GeneralErr(DataUtil.errMsg,"FindRec");
							return;
						}
						if(rcost != null)
							rcost["approved_remark"] = e.Cell.Row.Cells["approved_remark"].Text;
					}
				}
			}
			catch (System.Exception x)
			{
				// The error is reported and not rethrown, so the edited value stays in the grid.
				StdMsgBox.GeneralErr(x.Source,x.Message);
			}
		}
		#endregion

		#region ugProcess event handler
		/// <summary>
		/// Uses the same layout pattern as ugIncom, but band 0 shows the approval date, status and
		/// remark in place of remark and condition. No column is reopened after the read-only loop,
		/// and this grid has no AfterCellUpdate handler.
		/// </summary>
		private void ugProcess_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			this.ugProcess.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
			this.ugProcess.DisplayLayout.Bands[0].Columns["trx_date"].Hidden = true;
			this.ugProcess.DisplayLayout.Bands[0].Columns["approved_by"].Hidden = true;
			this.ugProcess.DisplayLayout.Bands[0].Columns["ready"].Hidden = true;
			this.ugProcess.DisplayLayout.Bands[0].Columns["process"].Hidden = true;
			this.ugProcess.DisplayLayout.Bands[0].Columns["dept"].Hidden = true;
			this.ugProcess.DisplayLayout.Bands[0].Columns["remark"].Hidden = true;
			this.ugProcess.DisplayLayout.Bands[0].Columns["condition"].Hidden = true;


			this.ugProcess.DisplayLayout.Bands[0].Columns["source"].Header.Caption = "Source";
			this.ugProcess.DisplayLayout.Bands[0].Columns["source"].Width = 60;
			this.ugProcess.DisplayLayout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
			this.ugProcess.DisplayLayout.Bands[0].Columns["doc_no"].Width = 120;
			this.ugProcess.DisplayLayout.Bands[0].Columns["req_date"].Header.Caption = "Request Date";
			this.ugProcess.DisplayLayout.Bands[0].Columns["req_date"].Width = 90;
			this.ugProcess.DisplayLayout.Bands[0].Columns["req_date"].Format = SystemSetting.DateFormat;
			this.ugProcess.DisplayLayout.Bands[0].Columns["request_by"].Header.Caption = "Request By";
			this.ugProcess.DisplayLayout.Bands[0].Columns["request_by"].Width = 120;
			this.ugProcess.DisplayLayout.Bands[0].Columns["approved_on"].Header.Caption = "Approved On";
			this.ugProcess.DisplayLayout.Bands[0].Columns["approved_on"].Width = 90;
			this.ugProcess.DisplayLayout.Bands[0].Columns["approved_on"].Format = SystemSetting.DateFormat;
			this.ugProcess.DisplayLayout.Bands[0].Columns["approved_status"].Header.Caption = "Status";
			this.ugProcess.DisplayLayout.Bands[0].Columns["approved_status"].Width = 120;
			this.ugProcess.DisplayLayout.Bands[0].Columns["approved_remark"].Header.Caption = "Approval Remark";
			this.ugProcess.DisplayLayout.Bands[0].Columns["approved_remark"].Width = 120;

			if (this.ugProcess.DisplayLayout.Bands.Count > 1)
			{
				this.ugProcess.DisplayLayout.Bands[1].Columns["branch"].Hidden = true;
				this.ugProcess.DisplayLayout.Bands[1].Columns["source"].Hidden = true;
				this.ugProcess.DisplayLayout.Bands[1].Columns["doc_no"].Hidden = true;

				this.ugProcess.DisplayLayout.Bands[1].Columns["line_no"].Hidden = true;
				this.ugProcess.DisplayLayout.Bands[1].Columns["approved_on"].Hidden = true;
				this.ugProcess.DisplayLayout.Bands[1].Columns["approved_by"].Hidden = true;
				
				this.ugProcess.DisplayLayout.Bands[1].Columns["prod_code"].Header.Caption = "Code";
				this.ugProcess.DisplayLayout.Bands[1].Columns["prod_code"].Width = 100;
				this.ugProcess.DisplayLayout.Bands[1].Columns["prod_descr"].Header.Caption = "Description";
				this.ugProcess.DisplayLayout.Bands[1].Columns["prod_descr"].Width = 200;
				this.ugProcess.DisplayLayout.Bands[1].Columns["qty"].Header.Caption = "Quantity";
				this.ugProcess.DisplayLayout.Bands[1].Columns["qty"].Width = 80;
				this.ugProcess.DisplayLayout.Bands[1].Columns["qty"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

				this.ugProcess.DisplayLayout.Bands[1].Columns["unit_price"].Header.Caption = "Unit Price";
				this.ugProcess.DisplayLayout.Bands[1].Columns["unit_price"].Width = 120;
				this.ugProcess.DisplayLayout.Bands[1].Columns["unit_price"].Format = "#0.00";
				this.ugProcess.DisplayLayout.Bands[1].Columns["unit_price"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

				this.ugProcess.DisplayLayout.Bands[1].Columns["amount"].Header.Caption = "Amount";
				this.ugProcess.DisplayLayout.Bands[1].Columns["amount"].Width = 150;
				this.ugProcess.DisplayLayout.Bands[1].Columns["amount"].Format = "#0.00";
				this.ugProcess.DisplayLayout.Bands[1].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

				this.ugProcess.DisplayLayout.Bands[1].Columns["approved_status"].Header.Caption = "Status";
				this.ugProcess.DisplayLayout.Bands[1].Columns["approved_status"].Width = 90;

				Infragistics.Win.ValueList VList2 = new Infragistics.Win.ValueList ();
				VList2.ValueListItems.Add("A", "Approve");
				VList2.ValueListItems.Add("R", "Reject");
				VList2.ValueListItems.Add("P", "Pending");
				this.ugProcess.DisplayLayout.Bands[1].Columns["approved_status"].ValueList = VList2;

				this.ugProcess.DisplayLayout.Bands[1].Columns["approved_remark"].Header.Caption = "Approval Remark";
				this.ugProcess.DisplayLayout.Bands[1].Columns["approved_remark"].Width = 150;
			}
			for(int i = 0; i < this.ugProcess.DisplayLayout.Bands.Count; i ++)
			{
				for(int j = 0; j < this.ugProcess.DisplayLayout.Bands[i].Columns.Count; j ++)
					if (j != 1 && j != 2) e.Layout.Bands[i].Columns[j].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
				
				this.ugProcess.DisplayLayout.Bands[i].Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			}
		}
		#endregion

		#region uTab event handler
		/// <summary>
		/// Save is enabled only while the first tab, Incoming, is active, so approvals are saved
		/// only from ugIncom.
		/// </summary>
		private void uTab_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
		{
			if(this.uTab.Tabs[0].Active.Equals(true)) this.butSave.Enabled = true;
			else this.butSave.Enabled = false;
		}
		#endregion
		#region ugIncom
		/// <summary>
		/// A left double-click is detected through Clicks == 2. The hit test finds the element
		/// under the mouse, and GetContext yields the row containing it, or null when the click is
		/// not on a row.
		/// </summary>
		private void ugIncom_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left && e.Clicks == 2 )
			{
				Infragistics.Win.UltraWinGrid.UltraGridRow ugRow=null;
				Infragistics.Win.UIElement uiElement = this.ugIncom.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
				ugRow = (Infragistics.Win.UltraWinGrid.UltraGridRow)(uiElement.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridRow)));
				if(ugRow == null){return;}

				int lv = ugRow.Band.Index;//get level of event

				// Only header rows open frmPRAcct, with the document key; this form then closes,
				// and edits not yet saved are not written.
				if(lv == 0)//level 0 is HDR
				{
					string branch = ugRow.Cells["branch"].Value.ToString();
					string source = ugRow.Cells["source"].Value.ToString();
					string doc_no = ugRow.Cells["doc_no"].Value.ToString();

					Form frm = new frmPRAcct(branch,source,doc_no,true);
							
					UIUtility.OpenSingleForm(ref frm,this,true);
					this.Close();
				}
			}
		}
		#endregion

		#region ugProcess
		/// <summary>
		/// Works like the ugIncom handler, opening frmPRAcct for a processed header and then
		/// closing this form.
		/// </summary>
		private void ugProcess_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left && e.Clicks == 2 )
			{
				Infragistics.Win.UltraWinGrid.UltraGridRow ugRow=null;
				Infragistics.Win.UIElement uiElement = this.ugProcess.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
				ugRow = (Infragistics.Win.UltraWinGrid.UltraGridRow)(uiElement.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridRow)));
				if(ugRow == null){return;}

				int lv = ugRow.Band.Index;//get level of event

				if(lv == 0)//level 0 is HDR
				{
					string branch = ugRow.Cells["branch"].Value.ToString();
					string source = ugRow.Cells["source"].Value.ToString();
					string doc_no = ugRow.Cells["doc_no"].Value.ToString();

					Form frm = new frmPRAcct(branch,source,doc_no,true);
							
					UIUtility.OpenSingleForm(ref frm,this,true);
					this.Close();
				}
			}
		}
		#endregion
	}
}
