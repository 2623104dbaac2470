/*
 * Lists the accounts-payable header rows of the current branch in a read-only grid, with a text
 * filter on document number or vendor and an optional completed-flag filter. On load the form
 * styles itself, opens the vendor master for the branch, then queries APHdr into the shared
 * DataSet and binds it to the grid through one DataView. Filtering only changes that view's
 * RowFilter, so Filter works on rows already loaded while Refresh queries the database again. New,
 * Edit and a double-click open an entry form, chosen by system settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Text.RegularExpressions;
using Infragistics.Win.UltraWinGrid;
using ra.ce.common;
using ra.ce.fin.finLib;
using ra.ce.fin.finMasterLib;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	public class frmAPList : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label lblTtlAmt;
        private System.Windows.Forms.Label label2;
        private Infragistics.Win.Misc.UltraButton butRefresh;
        private System.Windows.Forms.GroupBox gbSearch;
        private Infragistics.Win.Misc.UltraButton butFilter;
        private System.Windows.Forms.TextBox txtFillter;
        private System.Windows.Forms.ComboBox cboFillerBy;
        private Infragistics.Win.Misc.UltraButton butClose;
        private Infragistics.Win.Misc.UltraButton butEdit;
        private Infragistics.Win.Misc.UltraButton butNew;
        private System.Windows.Forms.Label lblTtlRec;
        private System.Windows.Forms.Label lblTtlRecCap;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugList;
        internal System.Windows.Forms.Label lblUser;
        internal System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.GroupBox gbComplete;
        private System.Windows.Forms.RadioButton rbCompleteN;
        private System.Windows.Forms.RadioButton rbCompleteY;
        private System.Windows.Forms.CheckBox chkComplete;

        /// <summary>
        /// Handed on to each entry form this list opens, so the entry form works under the same
        /// rights.
        /// </summary>
        public SolvoRio.BRINENOMarineSys.Access.AccessRights rights = new SolvoRio.BRINENOMarineSys.Access.AccessRights();
		/// <summary>
		/// Holds the "APHdr" table that GetList fills by reference on every load and refresh.
		/// </summary>
		private DataSet  ds = new DataSet();
		/// <summary>
		/// The one view the grid binds to; GetList points it at the freshly loaded table and
		/// SetDataView sets its row filter.
		/// </summary>
		private DataView dv = new DataView();

		private System.ComponentModel.Container components = null;

		public frmAPList()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmAPList));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            this.lblTtlAmt = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.butRefresh = new Infragistics.Win.Misc.UltraButton();
            this.gbSearch = new System.Windows.Forms.GroupBox();
            this.gbComplete = new System.Windows.Forms.GroupBox();
            this.rbCompleteN = new System.Windows.Forms.RadioButton();
            this.rbCompleteY = new System.Windows.Forms.RadioButton();
            this.chkComplete = new System.Windows.Forms.CheckBox();
            this.butFilter = new Infragistics.Win.Misc.UltraButton();
            this.txtFillter = new System.Windows.Forms.TextBox();
            this.cboFillerBy = new System.Windows.Forms.ComboBox();
            this.butClose = new Infragistics.Win.Misc.UltraButton();
            this.butEdit = new Infragistics.Win.Misc.UltraButton();
            this.butNew = new Infragistics.Win.Misc.UltraButton();
            this.lblTtlRec = new System.Windows.Forms.Label();
            this.lblTtlRecCap = new System.Windows.Forms.Label();
            this.ugList = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.gbSearch.SuspendLayout();
            this.gbComplete.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugList)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTtlAmt
            // 
            this.lblTtlAmt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTtlAmt.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.lblTtlAmt.Location = new System.Drawing.Point(616, 472);
            this.lblTtlAmt.Name = "lblTtlAmt";
            this.lblTtlAmt.Size = new System.Drawing.Size(96, 16);
            this.lblTtlAmt.TabIndex = 187;
            this.lblTtlAmt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.BackColor = System.Drawing.Color.LightSteelBlue;
            this.label2.Location = new System.Drawing.Point(520, 472);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 16);
            this.label2.TabIndex = 186;
            this.label2.Text = "Total Amount";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // butRefresh
            // 
            this.butRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            this.butRefresh.Appearance = appearance1;
            this.butRefresh.ButtonStyle = ((Infragistics.Win.UIElementButtonStyle)(14));
            this.butRefresh.ImageSize = new System.Drawing.Size(20, 20);
            this.butRefresh.Location = new System.Drawing.Point(432, 88);
            this.butRefresh.Name = "butRefresh";
            this.butRefresh.Size = new System.Drawing.Size(80, 32);
            this.butRefresh.TabIndex = 185;
            this.butRefresh.Text = "Refresh";
            this.butRefresh.Click += new System.EventHandler(this.butRefresh_Click);
            // 
            // gbSearch
            // 
            this.gbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbSearch.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.gbComplete,
                                                                                    this.chkComplete,
                                                                                    this.butFilter,
                                                                                    this.txtFillter,
                                                                                    this.cboFillerBy});
            this.gbSearch.Location = new System.Drawing.Point(8, 40);
            this.gbSearch.Name = "gbSearch";
            this.gbSearch.Size = new System.Drawing.Size(408, 80);
            this.gbSearch.TabIndex = 184;
            this.gbSearch.TabStop = false;
            this.gbSearch.Text = "Fillter By";
            // 
            // gbComplete
            // 
            this.gbComplete.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.rbCompleteN,
                                                                                      this.rbCompleteY});
            this.gbComplete.Enabled = false;
            this.gbComplete.Location = new System.Drawing.Point(112, 40);
            this.gbComplete.Name = "gbComplete";
            this.gbComplete.Size = new System.Drawing.Size(152, 32);
            this.gbComplete.TabIndex = 180;
            this.gbComplete.TabStop = false;
            // 
            // rbCompleteN
            // 
            this.rbCompleteN.Checked = true;
            this.rbCompleteN.Location = new System.Drawing.Point(88, 10);
            this.rbCompleteN.Name = "rbCompleteN";
            this.rbCompleteN.Size = new System.Drawing.Size(56, 16);
            this.rbCompleteN.TabIndex = 1;
            this.rbCompleteN.TabStop = true;
            this.rbCompleteN.Text = "No";
            // 
            // rbCompleteY
            // 
            this.rbCompleteY.Location = new System.Drawing.Point(24, 11);
            this.rbCompleteY.Name = "rbCompleteY";
            this.rbCompleteY.Size = new System.Drawing.Size(56, 16);
            this.rbCompleteY.TabIndex = 0;
            this.rbCompleteY.Text = "Yes";
            // 
            // chkComplete
            // 
            this.chkComplete.Location = new System.Drawing.Point(24, 51);
            this.chkComplete.Name = "chkComplete";
            this.chkComplete.Size = new System.Drawing.Size(80, 16);
            this.chkComplete.TabIndex = 181;
            this.chkComplete.Text = "Completed";
            this.chkComplete.CheckedChanged += new System.EventHandler(this.chkComplete_CheckedChanged);
            // 
            // butFilter
            // 
            this.butFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            this.butFilter.Appearance = appearance2;
            this.butFilter.ButtonStyle = ((Infragistics.Win.UIElementButtonStyle)(7));
            this.butFilter.ImageSize = new System.Drawing.Size(20, 20);
            this.butFilter.Location = new System.Drawing.Point(328, 48);
            this.butFilter.Name = "butFilter";
            this.butFilter.Size = new System.Drawing.Size(64, 23);
            this.butFilter.TabIndex = 170;
            this.butFilter.Text = "Filter";
            this.butFilter.Click += new System.EventHandler(this.butFilter_Click);
            // 
            // txtFillter
            // 
            this.txtFillter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFillter.Location = new System.Drawing.Point(112, 18);
            this.txtFillter.Name = "txtFillter";
            this.txtFillter.Size = new System.Drawing.Size(208, 20);
            this.txtFillter.TabIndex = 11;
            this.txtFillter.Text = "";
            // 
            // cboFillerBy
            // 
            this.cboFillerBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFillerBy.Items.AddRange(new object[] {
                                                             "Document No",
                                                             "Vendor"});
            this.cboFillerBy.Location = new System.Drawing.Point(10, 18);
            this.cboFillerBy.Name = "cboFillerBy";
            this.cboFillerBy.Size = new System.Drawing.Size(102, 21);
            this.cboFillerBy.TabIndex = 10;
            // 
            // butClose
            // 
            this.butClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            this.butClose.Appearance = appearance3;
            this.butClose.ButtonStyle = ((Infragistics.Win.UIElementButtonStyle)(14));
            this.butClose.ImageSize = new System.Drawing.Size(20, 20);
            this.butClose.Location = new System.Drawing.Point(641, 88);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(71, 32);
            this.butClose.TabIndex = 183;
            this.butClose.Text = "Close";
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // butEdit
            // 
            this.butEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            this.butEdit.Appearance = appearance4;
            this.butEdit.ButtonStyle = ((Infragistics.Win.UIElementButtonStyle)(14));
            this.butEdit.ImageSize = new System.Drawing.Size(20, 20);
            this.butEdit.Location = new System.Drawing.Point(577, 88);
            this.butEdit.Name = "butEdit";
            this.butEdit.Size = new System.Drawing.Size(64, 32);
            this.butEdit.TabIndex = 182;
            this.butEdit.Text = "Edit";
            this.butEdit.Click += new System.EventHandler(this.butEdit_Click);
            // 
            // butNew
            // 
            this.butNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
            this.butNew.Appearance = appearance5;
            this.butNew.ButtonStyle = ((Infragistics.Win.UIElementButtonStyle)(14));
            this.butNew.ImageSize = new System.Drawing.Size(20, 20);
            this.butNew.Location = new System.Drawing.Point(513, 88);
            this.butNew.Name = "butNew";
            this.butNew.Size = new System.Drawing.Size(64, 32);
            this.butNew.TabIndex = 181;
            this.butNew.Text = "New";
            this.butNew.Click += new System.EventHandler(this.butNew_Click);
            // 
            // lblTtlRec
            // 
            this.lblTtlRec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTtlRec.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.lblTtlRec.Location = new System.Drawing.Point(416, 472);
            this.lblTtlRec.Name = "lblTtlRec";
            this.lblTtlRec.Size = new System.Drawing.Size(96, 16);
            this.lblTtlRec.TabIndex = 180;
            this.lblTtlRec.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTtlRecCap
            // 
            this.lblTtlRecCap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTtlRecCap.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblTtlRecCap.Location = new System.Drawing.Point(320, 472);
            this.lblTtlRecCap.Name = "lblTtlRecCap";
            this.lblTtlRecCap.Size = new System.Drawing.Size(96, 16);
            this.lblTtlRecCap.TabIndex = 179;
            this.lblTtlRecCap.Text = "Total Records";
            this.lblTtlRecCap.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ugList
            // 
            this.ugList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ugList.Cursor = System.Windows.Forms.Cursors.Default;
            this.ugList.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ugList.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugList.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.ugList.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ugList.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugList.Location = new System.Drawing.Point(8, 128);
            this.ugList.Name = "ugList";
            this.ugList.Size = new System.Drawing.Size(704, 344);
            this.ugList.TabIndex = 178;
            this.ugList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugList_MouseDown);
            this.ugList.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugList_InitializeLayout);
            // 
            // lblUser
            // 
            this.lblUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUser.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblUser.ForeColor = System.Drawing.Color.White;
            this.lblUser.Location = new System.Drawing.Point(504, 0);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(232, 32);
            this.lblUser.TabIndex = 177;
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(736, 32);
            this.lblTitle.TabIndex = 176;
            this.lblTitle.Text = "   AP - Current Invoices Listing";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmAPList
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(736, 493);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.lblTtlAmt,
                                                                          this.label2,
                                                                          this.butRefresh,
                                                                          this.gbSearch,
                                                                          this.butClose,
                                                                          this.butEdit,
                                                                          this.butNew,
                                                                          this.lblTtlRec,
                                                                          this.lblTtlRecCap,
                                                                          this.ugList,
                                                                          this.lblUser,
                                                                          this.lblTitle});
            this.Name = "frmAPList";
            this.Text = "AP - Current Invoices Listing";
            this.Load += new System.EventHandler(this.frmAPList_Load);
            this.gbSearch.ResumeLayout(false);
            this.gbComplete.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugList)).EndInit();
            this.ResumeLayout(false);

        }
        #region Form Loading
        protected override void CreateHandle()
        {
            base.CreateHandle();
            // Runs before Load, so a user with no access never sees the list; the form is closed
            // and the message is shown afterwards.
            if (rights.Access == 0) 
            {
                Close();
                StdMsgBox.GeneralInfo("Access Denied...");
            }
        }
        private void frmAPList_Load(object sender, System.EventArgs e)
        {
            try 
            {
                this.SetUI();
                // If the vendor master cannot be opened the form closes without querying the list.
                if (!this.OpenMasterTb()) 
                {
                    Close();
                    return;
                }	

                this.GetList();
            }
            catch(Exception ex)
            {
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "FormLoad");
            }
        }
        private void SetUI()
        {
            StandardUI.SetFrmPro(this);
            StandardUI.SetLblUsrPro(ref this.lblTitle);
            StandardUI.SetLblUsrPro(ref this.lblUser);
            StandardUI.SetUGrid(ref this.ugList);
            cboFillerBy.SelectedIndex = 0;
        }
        private bool OpenMasterTb()
        {
            bool bFlag = false;
			// Both a reported failure and an exception end as false, so the caller only has the
			// flag to act on.
			try 
			{
				if (!MasterOpenTb.Vendor(Profile.pBranch)) 
				{
					StdMsgBox.GeneralInfo(MasterOpenTb.errMsg);
					return bFlag;
				}
				bFlag = true;

			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "OpenMasterTb");
				bFlag = false;
			}
			return bFlag;
        }
        private void GetList()
        {
            string sStmt = "";
			try 
			{
                // The branch is quoted with single quotes doubled, and adding "" turns a null
                // branch into an empty string; rows come back in document-date order.
                sStmt = "Select branch,source,doc_no,irn_no,vendor,doc_date,completed,curr,rate,amount " + 
					    " from APHdr where (branch = '" + (Profile.pBranch + "").Replace("'", "''") + "') order by doc_date";

                // On failure the view keeps whatever table it had before, so the grid shows the
                // previous rows.
                if (!ceSqlMethod.sqlFinance.OpenTable("APHdr", sStmt, ref ds))
				{
					StdMsgBox.GeneralInfo(ceSqlMethod.sqlFinance.GetErrorMsg);
					return;
				}
				
				// Reassigned after each load so the view follows the table just filled rather than
				// an earlier one.
				dv.Table = ds.Tables["APHdr"];
				this.SetDataView();
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "GetList");
			}
        }
        private void SetDataView()
        {
            string sStmt = "";
            if (txtFillter.Text == "")
                sStmt = "";
            else
            {
                // Doubling quotes and wrapping [ ] % * in brackets makes the LIKE treat them as
                // literal characters; for example 50%'a becomes 50[%]''a.
                string sText = Regex.Replace(txtFillter.Text.Replace("'", "''"), @"[\[\]%*]", "[$0]");
                // Index 0 is "Document No"; any other choice filters on vendor.
                if (cboFillerBy.SelectedIndex == 0)
                    sStmt = "doc_no like '%" + sText + "%'";
                else
                    sStmt = "vendor like '%" + sText + "%'";
            }
            if (chkComplete.Checked) {
                // The leading space left when no text filter exists does not disturb the
                // expression.
                if (sStmt == "")
                    sStmt = sStmt + " completed = " + (rbCompleteY.Checked ? "1" : "0");
                else
                    sStmt = sStmt + " AND completed = " + (rbCompleteY.Checked ? "1" : "0");
            }

            // For text A12 on Document No with Completed checked and Yes chosen, the filter is
            // "doc_no like '%A12%' AND completed = 1"; empty text with Completed unchecked gives
            // an empty filter showing every row.
            dv.RowFilter = sStmt;
            this.ugList.DataSource = dv;
			this.lblTtlRec.Text = dv.Count.ToString();

			
			// Uses the same filter as the view so the total matches the rows shown; with no
			// matching rows the sum can be DBNull, which goes through ConvertObjToDouble before
			// formatting.
			object objTot   = dv.Table.Compute("sum(amount)", sStmt);
			this.lblTtlAmt.Text   = ConvertUtil.ConvertObjToDouble(objTot).ToString(FinancialSetting.AmountFormat);
        }
        #endregion
        #region User Actions
        private void butClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }
        private void ugList_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // These column keys must match the select list in GetList.
            e.Layout.Bands[0].Columns["branch"].Hidden = true;

            e.Layout.Bands[0].Columns["source"].Header.Caption = "Source";
            e.Layout.Bands[0].Columns["source"].Width = 80;
            e.Layout.Bands[0].Columns["doc_no"].Header.Caption = "Document No";
            e.Layout.Bands[0].Columns["doc_no"].Width = 120;
            e.Layout.Bands[0].Columns["irn_no"].Header.Caption = "IRN No";
            e.Layout.Bands[0].Columns["irn_no"].Width = 80;
			UWinGridUtil.SetUColDateFormat(e.Layout.Bands[0].Columns["doc_date"], "Doc Date", 120);
			// In single-currency mode currency and rate carry no information, so both columns are
			// hidden.
			if (FinancialSetting.bSingleCurr) {
				e.Layout.Bands[0].Columns["curr"].Hidden = true;
				e.Layout.Bands[0].Columns["rate"].Hidden = true;
			}
			else {
				e.Layout.Bands[0].Columns["curr"].Header.Caption = "Curr";
				e.Layout.Bands[0].Columns["curr"].Width = 80;
				UWinGridUtil.SetUColRateFormat(e.Layout.Bands[0].Columns["rate"], "Rate", 80);
			}
			e.Layout.Bands[0].Columns["completed"].Header.Caption = "Completed";
			e.Layout.Bands[0].Columns["completed"].Width = 60;
            UWinGridUtil.SetUColAmtFormat(e.Layout.Bands[0].Columns["amount"], "Amount", 120);
            finLib.FinUWinGridUtil.SetVenValueList(e.Layout.Bands[0].Columns["vendor"], 350);
            this.ugList.DisplayLayout.Bands[0].Columns["amount"].AllowRowSummaries = AllowRowSummaries.True;
        }

        /// <summary>
        /// GetList reloads from the database and then reapplies the current filter through
        /// SetDataView.
        /// </summary>
        private void butRefresh_Click(object sender, System.EventArgs e)
        {
            this.GetList();
        }

        private void butNew_Click(object sender, System.EventArgs e)
        {
            if (rights.New == 0)
            {
                StdMsgBox.GeneralInfo("Access Denied...");
                return;
            }
            // Empty source and document number signal a new entry.
            this.OpenAPEntry(true, "", "");
        }
        private void OpenAPEntry(bool add, string source, string doc)
        {
            try
            {
                // The CC entry form is used only when the system is job-related and its link
                // setting is "CC"; both branches pass the same arguments and rights.
                if (ra.ce.common.SystemSetting.bJobRelated && ra.ce.common.SystemSetting.sOpLink == "CC")
                {
                    frmAPEntries_NewCC frm = new frmAPEntries_NewCC(add, source, doc);
                    frm.rights = rights;
                    System.Windows.Forms.Form frmChd = frm;
                    UIUtility.OpenSingleForm(ref frmChd, this, false);
                }
                else
                {
                    frmAPEntries frm = new frmAPEntries(add, source, doc);
                    frm.rights = rights;
                    System.Windows.Forms.Form frmChd = frm;
                    UIUtility.OpenSingleForm(ref frmChd, this, false);
                }
            }
            catch (Exception ex)
            {
                StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "OpenAPEntry");
            }
        }

        private void ugList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Clicks == 2 && e.Button == MouseButtons.Left)
            {
                // Hit-tests the click point to find the row under the pointer; clicks on headers
                // or empty space give no row and are ignored.
                Infragistics.Win.UIElement uielem = this.ugList.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
                UltraGridRow row = (UltraGridRow)uielem.GetContext(typeof(UltraGridRow));
                if (row == null)
                    return;

                // Takes the displayed cell text, trimmed, as the key for the entry form.
                string source = row.Cells["source"].Text.Trim();
                string doc = row.Cells["doc_no"].Text.Trim();
                this.OpenAPEntry(false, source, doc);
            }
        }

        private void butEdit_Click(object sender, System.EventArgs e)
        {
            // With no active row nothing happens.
            if (this.ugList.ActiveRow == null)
                return;
            string source = this.ugList.ActiveRow.Cells["source"].Value.ToString();
            string doc = this.ugList.ActiveRow.Cells["doc_no"].Value.ToString();
            this.OpenAPEntry(false, source, doc);
        }

        private void butFilter_Click(object sender, System.EventArgs e)
        {
            // Re-filters the rows already loaded without querying again.
            this.SetDataView();
        }

        private void chkComplete_CheckedChanged(object sender, System.EventArgs e)
        {
            // The Yes/No choice only counts while Completed is checked; the new state takes effect
            // the next time Filter is pressed.
            if (chkComplete.Checked)
                gbComplete.Enabled = true;
            else
                gbComplete.Enabled = false;
        }

        #endregion
	}
}
