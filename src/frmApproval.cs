/*
 * Shows the purchase requisition headers of the logged-in user's branch and department in two
 * tabbed grids, with each header's item lines nested under it. Incoming holds headers whose
 * approved_status is 'P', and Processing holds all other statuses. On load the form styles its
 * controls, finds the user's department in user_login, fills three tables into ds, relates headers
 * to items and hides headers that have no items. In the Incoming grid the user sets a status and
 * remark, the row is stamped with approver and date, and Save writes the PRHdr table back and
 * reloads. Double-clicking a header row opens that requisition in frmPR and closes this form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using ra.ce.common;
using ra.ce.fin.apLib;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// Summary description for frmApproval.
	/// </summary>
	public class frmApproval : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.Button butEdit;
		internal System.Windows.Forms.Button butExit;
		internal System.Windows.Forms.Button butSave;
		internal System.Windows.Forms.GroupBox gbMain;
		internal System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.Label lblTitle;
		/// <summary>
		/// Tab control with the "incoming" and "processing" tabs, each holding one grid.
		/// </summary>
		private Infragistics.Win.UltraWinTabControl.UltraTabControl uTab;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		/// <summary>
		/// Grid bound to PRHdrProcess (non-pending headers), read-only apart from cell positions 1
		/// and 2.
		/// </summary>
		private Infragistics.Win.UltraWinGrid.UltraGrid ugProcess;
		/// <summary>
		/// Grid bound to PRHdr (pending headers), where approved_status and approved_remark can be
		/// edited.
		/// </summary>
		private Infragistics.Win.UltraWinGrid.UltraGrid ugIncom;
		/// <summary>
		/// Holds the tables filled by LoadTable (PRHdr, PRHdrProcess, PRItm) and the two relations
		/// that SetTableRelation adds between them.
		/// </summary>
		private DataSet ds = new DataSet();
		private System.Data.DataTable PurchaseReqHdrClone = new System.Data.DataTable();
		private System.Data.DataView dvPurchaseReqHdrDef = new System.Data.DataView();
		private System.ComponentModel.Container components = null;

		public frmApproval()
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
			// Owned components are released only on an explicit Dispose, not when called from the
			// finalizer.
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
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ugIncom = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ugProcess = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.gbMain = new System.Windows.Forms.GroupBox();
            this.butEdit = new System.Windows.Forms.Button();
            this.butExit = new System.Windows.Forms.Button();
            this.butSave = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.uTab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugIncom)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugProcess)).BeginInit();
            this.gbMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uTab)).BeginInit();
            this.uTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ugIncom);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(2, 21);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(580, 465);
            // 
            // ugIncom
            // 
            this.ugIncom.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ugIncom.Cursor = System.Windows.Forms.Cursors.Default;
            this.ugIncom.Location = new System.Drawing.Point(8, 8);
            this.ugIncom.Name = "ugIncom";
            this.ugIncom.Size = new System.Drawing.Size(568, 448);
            this.ugIncom.TabIndex = 152;
            this.ugIncom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugIncom_MouseDown);
            this.ugIncom.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ugIncom_AfterCellUpdate);
            this.ugIncom.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugIncom_InitializeLayout);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ugProcess);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(580, 465);
            // 
            // ugProcess
            // 
            this.ugProcess.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ugProcess.Cursor = System.Windows.Forms.Cursors.Default;
            this.ugProcess.Location = new System.Drawing.Point(8, 8);
            this.ugProcess.Name = "ugProcess";
            this.ugProcess.Size = new System.Drawing.Size(568, 448);
            this.ugProcess.TabIndex = 161;
            this.ugProcess.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugProcess_MouseDown);
            this.ugProcess.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugProcess_InitializeLayout);
            // 
            // gbMain
            // 
            this.gbMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbMain.Controls.Add(this.butEdit);
            this.gbMain.Controls.Add(this.butExit);
            this.gbMain.Controls.Add(this.butSave);
            this.gbMain.Location = new System.Drawing.Point(600, 43);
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
            this.lblTitle.Size = new System.Drawing.Size(672, 30);
            this.lblTitle.TabIndex = 152;
            this.lblTitle.Text = "   AP - PR Section Head Approval";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUser
            // 
            this.lblUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUser.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblUser.ForeColor = System.Drawing.Color.White;
            this.lblUser.Location = new System.Drawing.Point(384, 0);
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
            this.uTab.Controls.Add(this.ultraTabSharedControlsPage1);
            this.uTab.Controls.Add(this.ultraTabPageControl1);
            this.uTab.Controls.Add(this.ultraTabPageControl2);
            this.uTab.Location = new System.Drawing.Point(8, 40);
            this.uTab.Name = "uTab";
            this.uTab.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.uTab.Size = new System.Drawing.Size(584, 488);
            this.uTab.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.WindowsXPCommandButtons;
            this.uTab.TabIndex = 161;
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
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(580, 465);
            // 
            // frmApproval
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(672, 533);
            this.Controls.Add(this.uTab);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.gbMain);
            this.Name = "frmApproval";
            this.Text = "AP - PR Section Head Approval";
            this.Load += new System.EventHandler(this.frmApproval_Load);
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugIncom)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugProcess)).EndInit();
            this.gbMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uTab)).EndInit();
            this.uTab.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void butExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The steps depend on each other: relations need the tables that LoadTable creates, and
		/// hiding rows needs the grids to be bound by SetTableRelation.
		/// </summary>
		private void frmApproval_Load(object sender, System.EventArgs e)
		{
			SetUI(); 
			// If any query or the user lookup fails, a message has already been shown and the
			// grids are left unbound.
			if( ! LoadTable() ) return;
			SetTableRelation(); 
			hideHdrWithoutItm();
		}

		/// <summary>
		/// Applies the shared look to the form, labels, buttons, group box and both grids; image
		/// indexes 1 and 4 pick the save and exit icons from the 32-pixel image list.
		/// </summary>
		private void SetUI() 
		{
			StandardUI.SetFrmPro( (Form)this );
			StandardUI.SetLblUsrPro( ref lblTitle );
			StandardUI.SetLblUsrPro( ref lblUser);
			StandardUI.SetBtnPro(ref butSave, ref frmImage.ImgLst32, 1);
			StandardUI.SetBtnPro(ref butExit, ref frmImage.ImgLst32, 4);
			Control[] ctrlArray ={gbMain};
			StandardUI.SetGBPro(ref ctrlArray);
            StandardUI.SetUGrid(ref this.ugIncom);
            StandardUI.SetUGrid(ref this.ugProcess);
		}

		/// <summary>
		/// Hides top-level header rows with no item rows under them, in both grids. It only walks
		/// band-0 siblings, starting from the first root row, so child rows are never touched.
		/// </summary>
		private void hideHdrWithoutItm()
		{
            for (Infragistics.Win.UltraWinGrid.UltraGridRow cr1 = ugIncom.GetRow(Infragistics.Win.UltraWinGrid.ChildRow.First);
                cr1 != null;
                cr1 = cr1.GetSibling(Infragistics.Win.UltraWinGrid.SiblingRow.Next))
            {
                if (cr1.ChildBands.HasChildRows == false)
                    cr1.Hidden = true;
            }

            for (Infragistics.Win.UltraWinGrid.UltraGridRow cr1 = ugProcess.GetRow(Infragistics.Win.UltraWinGrid.ChildRow.First);
                cr1 != null;
                cr1 = cr1.GetSibling(Infragistics.Win.UltraWinGrid.SiblingRow.Next))
            {
                if (cr1.ChildBands.HasChildRows == false)
                    cr1.Hidden = true;
            }

		}

		/// <summary>
		/// Fills the tables needed by the form and returns false at the first failure, after
		/// showing the matching error message. The user's department must be found first because
		/// both header queries filter on it.
		/// </summary>
		private bool LoadTable()
		{
			// The whole user_login table is loaded into the shared CommonAdapter data set and then
			// searched in memory for the current user.
			string strSQL ="Select * From user_login order by user_id";
			CommonAdapter.SetUser_LoginAdapter();
			if(!ceSqlMethod.sqlMaster.OpenTable("user_login", strSQL, ref CommonAdapter.ds, 
				ref CommonAdapter.adUser_Login)) 
			{
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlMaster.GetErrorMsg, "user_login");
				return false;
			}

			// Department
			DataRow dr=null;
			string sDept = "";
			// A missing user_login row for Profile.pUser stops the load, because without a
			// department neither header query can be built.
			if(!DataUtil.FindRec(ref dr, CommonAdapter.ds.Tables["user_login"], "user_id = '" + EscapeQuote(Profile.pUser) + "'"))
			{
				StdMsgBox.GeneralInformation(DataUtil.errMsg, "FindRec");
				return false;
			}
			sDept = dr["dept"].ToString();

			// Incoming headers are those of this branch and department still pending, that is,
			// with approved_status 'P'.
			strSQL ="Select * From PRHdr Where Branch='" + EscapeQuote(Profile.pBranch) + "' and approved_status = 'P' and dept = '" + EscapeQuote(sDept) + "'";
			APAdapter.SetPRHdrAdapter();
			if(! ceSqlMethod.sqlFinance.OpenTable("PRHdr", strSQL, ref ds, ref APAdapter.adPRHdr))
			{
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "PRHdr");
				return false;
			}

			// Same filter with the status negated, so every header of the branch and department
			// lands in exactly one of the two tables.
			strSQL ="Select * From PRHdr Where Branch='" + EscapeQuote(Profile.pBranch) + "' and approved_status <> 'P' and dept = '" + EscapeQuote(sDept) + "'";
			APAdapter.SetPRHdrAdapter();
			// Loaded under its own table name in ds, so it can be bound and related separately
			// from PRHdr.
			if(! ceSqlMethod.sqlFinance.OpenTable("PRHdrProcess", strSQL, ref ds, ref APAdapter.adPRHdr))
			{
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "PRHdrProcess");
				return false;
			}

			// Items are loaded for the whole branch without a department filter. Items whose
			// header is not in either header table simply appear under no row.
			strSQL = "Select * From PRItm Where Branch='" + EscapeQuote(Profile.pBranch) + "'";
			APAdapter.SetPRItmAdapter();
			if(! ceSqlMethod.sqlFinance.OpenTable("PRItm", strSQL, ref ds, ref APAdapter.adPRItm))
			{
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "PRItm");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Doubles each single quote so the value stays inside a quoted SQL or DataTable filter
		/// literal, for example ab'c becomes ab''c. A null input is returned as null.
		/// </summary>
		private static string EscapeQuote(string value)
		{
			return value == null ? value : value.Replace("'", "''");
		}

		/// <summary>
		/// Links each header table to PRItm on branch, source and doc_no, then binds the grids. The
		/// relations must exist before DataSource is set so the grids build the child item band.
		/// </summary>
		private void SetTableRelation()
		{
			DataColumn[] parent ={ds.Tables["PRHdr"].Columns["branch"], 
									 ds.Tables["PRHdr"].Columns["source"], 
									 ds.Tables["PRHdr"].Columns["doc_no"]};
			DataColumn[] child ={ds.Tables["PRItm"].Columns["branch"], 
									ds.Tables["PRItm"].Columns["source"], 
									ds.Tables["PRItm"].Columns["doc_no"]};
            // The last argument false creates no constraints, so the header key columns need not
            // be unique and items without a matching header are allowed.
            ds.Relations.Add("hdrItm", parent, child, false);
            this.ugIncom.DataSource = ds.Tables["PRHdr"];


			DataColumn[] parent2 ={ds.Tables["PRHdrProcess"].Columns["branch"], 
									 ds.Tables["PRHdrProcess"].Columns["source"], 
									 ds.Tables["PRHdrProcess"].Columns["doc_no"]};
			DataColumn[] child2 ={ds.Tables["PRItm"].Columns["branch"], 
									ds.Tables["PRItm"].Columns["source"], 
									ds.Tables["PRItm"].Columns["doc_no"]};
			// PRItm is the child of both relations, so one item table feeds the nested rows of
			// both grids.
			ds.Relations.Add("hdrItm2", parent2, child2, false);
            this.ugProcess.DataSource = ds.Tables["PRHdrProcess"];

		}

		/// <summary>
		/// Asks for confirmation, saves, and reports success. Any exception thrown along the way is
		/// shown as its source and message instead of propagating.
		/// </summary>
		private void butSave_Click(object sender, System.EventArgs e)
		{
			try
			{				
				// Answering No returns without saving anything.
				if (DialogResult.No == MessageBox.Show("Are you sure you want to approve the following Purchase Requisition(s)?", "Confirmation", MessageBoxButtons.YesNo)) 
				{
					return;
				}

				if( ! savePRHdr() ) return;
    
				StandardMsgBox.GeneralInformation("Purchase Requisition(s) successfully Approved", "Information");

			}
			catch( Exception ex )
			{
				MessageBox.Show(ex.Source + "\n" + ex.Message);
			}
		}

		/// <summary>
		/// Writes only the PRHdr table (the Incoming headers) back through the PR header adapter.
		/// PRHdrProcess is never saved from this form.
		/// </summary>
		private bool savePRHdr()
		{
			if(! ceSqlMethod.sqlFinance.UpdateTable("PRHdr", ref APAdapter.adPRHdr, ref ds)) 
			{
				StdMsgBox.UpdateError("PRHdr", ceSqlMethod.sqlFinance.GetErrorMsg);
				return false;
			}

			// Reloads the tables so they reflect the saved statuses.
			LoadTable(); 
			return true;
		}

        /// <summary>
        /// Runs when the grid binds. It hides key and audit columns, sets captions and widths, and
        /// maps coded values to readable labels. All cells end up read-only except those at column
        /// positions 1 and 2 of each band.
        /// </summary>
        private void ugProcess_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            #region Set Table Style
            this.ugProcess.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
            this.ugProcess.DisplayLayout.Bands[0].Columns["trx_date"].Hidden = true;
            this.ugProcess.DisplayLayout.Bands[0].Columns["approved_by"].Hidden = true;
            this.ugProcess.DisplayLayout.Bands[0].Columns["approved_on"].Hidden = true;
            this.ugProcess.DisplayLayout.Bands[0].Columns["ready"].Hidden = true;
            this.ugProcess.DisplayLayout.Bands[0].Columns["process"].Hidden = true;
            this.ugProcess.DisplayLayout.Bands[0].Columns["dept"].Hidden = true;

            this.ugProcess.DisplayLayout.Bands[0].Columns["source"].Header.Caption = "Source";
            this.ugProcess.DisplayLayout.Bands[0].Columns["source"].Width = 60;

            this.ugProcess.DisplayLayout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
            this.ugProcess.DisplayLayout.Bands[0].Columns["doc_no"].Width = 120;

            this.ugProcess.DisplayLayout.Bands[0].Columns["req_date"].Header.Caption = "Request Date";
            this.ugProcess.DisplayLayout.Bands[0].Columns["req_date"].Width = 90;
            // Request dates use the application-wide date format.
            this.ugProcess.DisplayLayout.Bands[0].Columns["req_date"].Format = SystemSetting.DateFormat;

            this.ugProcess.DisplayLayout.Bands[0].Columns["remark"].Header.Caption = "Remark";
            this.ugProcess.DisplayLayout.Bands[0].Columns["remark"].Width = 150;

            this.ugProcess.DisplayLayout.Bands[0].Columns["condition"].Header.Caption = "Condition";
            this.ugProcess.DisplayLayout.Bands[0].Columns["condition"].Width = 90;

            // The cell shows the label while the stored value stays the one-letter code, e.g. 'U'
            // displays as Urgent.
            Infragistics.Win.ValueList valueListCondition = new Infragistics.Win.ValueList();
            valueListCondition.ValueListItems.Add("U", "Urgent");
            valueListCondition.ValueListItems.Add("D", "Direct Offer");
            valueListCondition.ValueListItems.Add("O", "Others");
            this.ugProcess.DisplayLayout.Bands[0].Columns["condition"].ValueList = valueListCondition;

            this.ugProcess.DisplayLayout.Bands[0].Columns["request_by"].Header.Caption = "Request By";
            this.ugProcess.DisplayLayout.Bands[0].Columns["request_by"].Width = 120;

            this.ugProcess.DisplayLayout.Bands[0].Columns["approved_remark"].Header.Caption = "Approval Remark";
            this.ugProcess.DisplayLayout.Bands[0].Columns["approved_remark"].Width = 150;

            this.ugProcess.DisplayLayout.Bands[0].Columns["approved_status"].Header.Caption = "Status";
            this.ugProcess.DisplayLayout.Bands[0].Columns["approved_status"].Width = 80;

            // Processing uses past-tense labels, while the Incoming grid shows the same codes as
            // Approve, Reject and Pending.
            Infragistics.Win.ValueList valueListStatus = new Infragistics.Win.ValueList();
            valueListStatus.ValueListItems.Add("A", "Approved");
            valueListStatus.ValueListItems.Add("R", "Rejected");
            valueListStatus.ValueListItems.Add("P", "Pending");
            this.ugProcess.DisplayLayout.Bands[0].Columns["approved_status"].ValueList = valueListStatus;

            // Band 1 is the PRItm child band and exists only when the bound table has a relation.
            // Its key columns are hidden because they repeat the parent header's values.
            if (this.ugProcess.DisplayLayout.Bands.Count > 1)
            {
                this.ugProcess.DisplayLayout.Bands[1].Columns["branch"].Hidden = true;
                this.ugProcess.DisplayLayout.Bands[1].Columns["source"].Hidden = true;
                this.ugProcess.DisplayLayout.Bands[1].Columns["doc_no"].Hidden = true;
                this.ugProcess.DisplayLayout.Bands[1].Columns["line_no"].Hidden = true;

                this.ugProcess.DisplayLayout.Bands[1].Columns["prod_code"].Header.Caption = "Code";
                this.ugProcess.DisplayLayout.Bands[1].Columns["prod_code"].Width = 150;
                this.ugProcess.DisplayLayout.Bands[1].Columns["prod_descr"].Header.Caption = "Description";
                this.ugProcess.DisplayLayout.Bands[1].Columns["prod_descr"].Width = 300;
                this.ugProcess.DisplayLayout.Bands[1].Columns["qty"].Header.Caption = "Quantity";
                this.ugProcess.DisplayLayout.Bands[1].Columns["qty"].Width = 100;
                this.ugProcess.DisplayLayout.Bands[1].Columns["qty"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            }

            // Cells at positions 1 and 2 keep their default activation. Which fields those are
            // depends on the column order of the loaded table.
            for (int iBand = 0; iBand < this.ugProcess.DisplayLayout.Bands.Count; iBand++)
            {
                for (int iCol = 0; iCol < this.ugProcess.DisplayLayout.Bands[iBand].Columns.Count; iCol++)
                    if (iCol != 1 && iCol != 2)
                        this.ugProcess.DisplayLayout.Bands[iBand].Columns[iCol].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;

                this.ugProcess.DisplayLayout.Bands[iBand].Override.AllowDelete.Equals(false);
            }
            #endregion
        }

        /// <summary>
        /// Same layout as the Processing grid, except that the status labels read as actions and
        /// the approval status and remark are made editable.
        /// </summary>
        private void ugIncom_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            #region Set Table Style
            this.ugIncom.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
            this.ugIncom.DisplayLayout.Bands[0].Columns["trx_date"].Hidden = true;
            this.ugIncom.DisplayLayout.Bands[0].Columns["approved_by"].Hidden = true;
            this.ugIncom.DisplayLayout.Bands[0].Columns["approved_on"].Hidden = true;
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

            this.ugIncom.DisplayLayout.Bands[0].Columns["condition"].Header.Caption = "Condition";
            this.ugIncom.DisplayLayout.Bands[0].Columns["condition"].Width = 90;

            Infragistics.Win.ValueList valueListCondition = new Infragistics.Win.ValueList();
            valueListCondition.ValueListItems.Add("U", "Urgent");
            valueListCondition.ValueListItems.Add("D", "Direct Offer");
            valueListCondition.ValueListItems.Add("O", "Others");
            this.ugIncom.DisplayLayout.Bands[0].Columns["condition"].ValueList = valueListCondition;

            this.ugIncom.DisplayLayout.Bands[0].Columns["request_by"].Header.Caption = "Request By";
            this.ugIncom.DisplayLayout.Bands[0].Columns["request_by"].Width = 120;

            this.ugIncom.DisplayLayout.Bands[0].Columns["approved_remark"].Header.Caption = "Approval Remark";
            this.ugIncom.DisplayLayout.Bands[0].Columns["approved_remark"].Width = 150;

            this.ugIncom.DisplayLayout.Bands[0].Columns["approved_status"].Header.Caption = "Status";
            this.ugIncom.DisplayLayout.Bands[0].Columns["approved_status"].Width = 80;

            Infragistics.Win.ValueList valueListStatus = new Infragistics.Win.ValueList();
            valueListStatus.ValueListItems.Add("A", "Approve");
            valueListStatus.ValueListItems.Add("R", "Reject");
            valueListStatus.ValueListItems.Add("P", "Pending");
            this.ugIncom.DisplayLayout.Bands[0].Columns["approved_status"].ValueList = valueListStatus;

            if (this.ugIncom.DisplayLayout.Bands.Count > 1)
            {
                this.ugIncom.DisplayLayout.Bands[1].Columns["branch"].Hidden = true;
                this.ugIncom.DisplayLayout.Bands[1].Columns["source"].Hidden = true;
                this.ugIncom.DisplayLayout.Bands[1].Columns["doc_no"].Hidden = true;
                this.ugIncom.DisplayLayout.Bands[1].Columns["line_no"].Hidden = true;

                this.ugIncom.DisplayLayout.Bands[1].Columns["prod_code"].Header.Caption = "Code";
                this.ugIncom.DisplayLayout.Bands[1].Columns["prod_code"].Width = 150;
                this.ugIncom.DisplayLayout.Bands[1].Columns["prod_descr"].Header.Caption = "Description";
                this.ugIncom.DisplayLayout.Bands[1].Columns["prod_descr"].Width = 300;
                this.ugIncom.DisplayLayout.Bands[1].Columns["qty"].Header.Caption = "Quantity";
                this.ugIncom.DisplayLayout.Bands[1].Columns["qty"].Width = 100;
                this.ugIncom.DisplayLayout.Bands[1].Columns["qty"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            }

            for (int iBand = 0; iBand < this.ugIncom.DisplayLayout.Bands.Count; iBand++)
            {
                for (int iCol = 0; iCol < this.ugIncom.DisplayLayout.Bands[iBand].Columns.Count; iCol++)
                    if (iCol != 1 && iCol != 2)
                        this.ugIncom.DisplayLayout.Bands[iBand].Columns[iCol].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;

                // Rows cannot be deleted from any band of this grid.
                this.ugIncom.DisplayLayout.Bands[iBand].Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            }

            // These must come after the loop above, which would otherwise leave both columns
            // NoEdit. The Cornsilk background marks them as the editable fields.
            this.ugIncom.DisplayLayout.Bands[0].Columns["approved_status"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
            this.ugIncom.DisplayLayout.Bands[0].Columns["approved_remark"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
            this.ugIncom.DisplayLayout.Bands[0].Columns["approved_status"].CellAppearance.BackColor = Color.Cornsilk;
            this.ugIncom.DisplayLayout.Bands[0].Columns["approved_remark"].CellAppearance.BackColor = Color.Cornsilk;
            #endregion
        }

        #region Grid
        /// <summary>
        /// After a status edit, stamps the matching PRHdr row with the current user, the remark
        /// text shown in the grid and today's date, but only when the new status is 'A' or 'R'.
        /// Setting the status back to 'P' leaves any earlier stamp in place.
        /// </summary>
        private void ugIncom_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            if (e.Cell.Column.Key == "approved_status")
            {
                DataTable targetTable = ds.Tables["PRHdr"];
                DataRow[] targRow;
                // Looks up the row by its three-part key with a filter expression, escaping quotes
                // the same way as the SQL. The filter may return several rows, and each one is
                // stamped.
                targRow = targetTable.Select("branch = '" + EscapeQuote(e.Cell.Row.Cells["branch"].Text) + "' and source = '" + EscapeQuote(e.Cell.Row.Cells["source"].Text) + "' and doc_no = '" + EscapeQuote(e.Cell.Row.Cells["doc_no"].Text) + "'");

                foreach (DataRow dr in targRow)
                {
                    if (dr["approved_status"].ToString() == "A" || dr["approved_status"].ToString() == "R")
                    {
                        dr["approved_by"] = Profile.pUser;
                        dr["approved_remark"] = e.Cell.Row.Cells["approved_remark"].Text;
                        dr["approved_on"] = DateTime.Today;
                    }
                }
            }
        }

        /// <summary>
        /// A left double-click on a header row opens frmPR for that document, passing branch,
        /// source and doc_no, and then closes this form.
        /// </summary>
        private void ugIncom_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicks equal to 2 means a double-click, so single clicks still just select and edit
            // cells.
            if (e.Button.Equals(MouseButtons.Left) && e.Clicks.Equals(2))
            {
                Infragistics.Win.UltraWinGrid.UltraGridRow eventRow = null;

                //Get the specific row you clicked on
                Infragistics.Win.UIElement element = this.ugIncom.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
                //Make sure the element in the context is a row
                eventRow = (Infragistics.Win.UltraWinGrid.UltraGridRow)element.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridRow));
                // A click that lands on no row, such as a header or empty grid area, resolves to
                // no row context and is ignored.
                if (eventRow == null)
                {
                    return;
                }
                // Only band-0 header rows open the form. Double-clicks on item rows do nothing.
                if (eventRow.Band.Index == 0)
                {
                    string brch = eventRow.Cells["branch"].Value.ToString();
                    string source = eventRow.Cells["source"].Value.ToString();
                    string no = eventRow.Cells["doc_no"].Value.ToString();
                    string dept = eventRow.Cells["dept"].Value.ToString();
                    Form frm = new frmPR(brch, source, no, true);
                    UIUtility.OpenSingleForm(ref frm, this, true);
                    this.Close();
                }

            }

        }

        /// <summary>
        /// Same double-click behavior as the Incoming grid, applied to the Processing grid's header
        /// rows.
        /// </summary>
        private void ugProcess_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button.Equals(MouseButtons.Left) && e.Clicks.Equals(2))
            {
                Infragistics.Win.UltraWinGrid.UltraGridRow eventRow = null;

                //Get the specific row you clicked on
                Infragistics.Win.UIElement element = this.ugProcess.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
                //Make sure the element in the context is a row
                eventRow = (Infragistics.Win.UltraWinGrid.UltraGridRow)element.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridRow));
                // Clicks outside any row are ignored.
                if (eventRow == null)
                {
                    return;
                }
                if (eventRow.Band.Index == 0)
                {
                    string brch = eventRow.Cells["branch"].Value.ToString();
                    string source = eventRow.Cells["source"].Value.ToString();
                    string no = eventRow.Cells["doc_no"].Value.ToString();
                    // The document is identified only by branch, source and doc_no, the same key
                    // used by the relations.
                    Form frm = new frmPR(brch, source, no, true);
                    UIUtility.OpenSingleForm(ref frm, this, true);
                    this.Close();
                }

            }
        }
        #endregion
    }
}
