/*
 * Lists purchase requisition headers for the logged-in user's branch and department. Each header
 * can expand to its item lines and shows a computed status level. On load, SetUI styles the
 * controls and LoadTable reads the user's department, then fills this form's dataset with PRHdr
 * and PRItm rows. SetTableRelation links the two tables on branch, source and doc_no and binds the
 * grid, and hideHdrWithoutItm then hides headers that have no items. The grid's layout and row
 * handlers set captions, hidden columns and the status text, and a double-click on a header opens
 * frmPR for that document and closes this list.
 */
namespace ra.ce.fin.ap
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using ra.ce.common;
	using ra.ce.fin.apLib;
	using Infragistics.Win;
	using Infragistics.Win.UltraWinGrid;
	using ceSqlMethod = ra.ce.common.ceSqlMethod;

	/// <summary>
	/// Purchase requisition status level list.
	/// </summary>
	public class frmPOStatusLst : System.Windows.Forms.Form
	{
		#region var

		#region Form
		/// <summary>
		/// Holds PRHdr, PRItm and the "hdrItm" relation between them; the grid is bound to its
		/// PRHdr table.
		/// </summary>
		DataSet ds = new DataSet();
		#endregion

		DataTable PurchaseReqHdrClone = new DataTable();
		DataView dvPurchaseReqHdrDef = new DataView();
		#endregion
		#region Windows Form Designer generated code
		internal System.Windows.Forms.Button butEdit;
		internal System.Windows.Forms.Button butExit;
		public Infragistics.Win.UltraWinGrid.UltraGrid ug;
		internal System.Windows.Forms.GroupBox gbMain;
		internal System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.Label lblTitle;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmPOStatusLst()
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
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbMain = new System.Windows.Forms.GroupBox();
			this.butEdit = new System.Windows.Forms.Button();
			this.butExit = new System.Windows.Forms.Button();
			this.ug = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblUser = new System.Windows.Forms.Label();
			this.gbMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ug)).BeginInit();
			this.SuspendLayout();
			// 
			// gbMain
			// 
			this.gbMain.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.gbMain.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.butEdit,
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
			// ug
			// 
			this.ug.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ug.Cursor = System.Windows.Forms.Cursors.Default;
			this.ug.Location = new System.Drawing.Point(16, 48);
			this.ug.Name = "ug";
			this.ug.Size = new System.Drawing.Size(600, 384);
			this.ug.TabIndex = 151;
			this.ug.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.ug_InitializeRow);
			this.ug.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ug_MouseDown);
			this.ug.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ug_InitializeLayout);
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
			this.lblTitle.Text = "   AP - Purchase Requisition Status Level";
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
			// frmPOStatusLst
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(696, 446);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblUser,
																		  this.lblTitle,
																		  this.ug,
																		  this.gbMain});
			this.Name = "frmPOStatusLst";
			this.Text = "AP - Purchase Requisition Status Level";
			this.Load += new System.EventHandler(this.frmPOStatusLst_Load);
			this.gbMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ug)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Procedure
		/// <summary>
		/// Form Layout
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void frmPOStatusLst_Load(object sender, System.EventArgs e)
		{
			SetUI();
			this.ug.ActiveRow = null;
			// LoadTable has already shown its own message on failure; returning here skips the
			// relation and binding, so the grid stays empty.
			if(!LoadTable())
				return;
			// Must follow LoadTable because it reads column objects from both tables; hiding must
			// follow binding because child rows exist only once the grid is bound.
			SetTableRelation();
			hideHdrWithoutItm();
			// Cleared again after binding so that no header starts out as the active row.
			this.ug.ActiveRow = null;
		}
		private void SetUI()
		{
			StandardUI.SetFrmPro(this);
			Control[] gbGroup = {gbMain};

			StandardUI.SetLblUsrPro(ref lblTitle);
			StandardUI.SetLblUsrPro(ref lblUser);
			StandardUI.SetBtnPro(ref butExit,ref frmImage.ImgLst32,4);
			StandardUI.SetGBPro(ref gbGroup);
			StandardUI.SetUGrid(ref ug);
		}
		/// <summary>
		/// Walks only the top band, starting at the first row and following the Next sibling chain.
		/// Child rows are not visited, and a header is hidden when no PRItm row shares its branch,
		/// source and doc_no.
		/// </summary>
		private void hideHdrWithoutItm()
		{
			
			//hide header which no items...
			UltraGridRow ugrRef;
			for(ugrRef = ug.GetRow(ChildRow.First);
				ugrRef!=null;
				ugrRef = ugrRef.GetSibling(SiblingRow.Next))
			{
				if(!ugrRef.ChildBands.HasChildRows)
					ugrRef.Hidden = true;
			}
		}
		/// <summary>
		/// Doubles single quotes so the value stays inside its SQL literal, e.g. O'Neil becomes
		/// O''Neil. Null is passed through, and concatenating null into the query adds no text.
		/// </summary>
		private static string SqlQuote(string value)
		{
			if(value == null)
				return null;
			return value.Replace("'", "''");
		}
		private bool LoadTable()
		{
			// The whole user_login table goes into the shared CommonAdapter.ds; it is only used
			// here to look up the current user's dept.
			string sql = "Select * From user_login order by user_id";
			CommonAdapter.SetUser_LoginAdapter();
			if(!ceSqlMethod.sqlMaster.OpenTable("user_login",sql,ref CommonAdapter.ds,ref CommonAdapter.adUser_Login))
			{
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlMaster.GetErrorMsg,"user_login");
				return false;
			}
			//--
			DataRow drUserLogin = null;
			string sDept = "";
			// Fails when no row has user_id equal to Profile.pUser, in which case nothing else is
			// loaded.
			if(!DataUtil.FindRec(ref drUserLogin, CommonAdapter.ds.Tables["user_login"], "user_id = '" + SqlQuote(Profile.pUser) + "'"))
			{
				StdMsgBox.GeneralInformation(DataUtil.errMsg,"FindRec");
				return false;
			}
			//--
			sDept = drUserLogin["dept"].ToString();

			// Headers are filtered by both branch and the user's dept.
			sql = "Select * From PRHdr " +
				"Where Branch='" + SqlQuote(Profile.pBranch) + "' and dept = '" + SqlQuote(sDept) + "'";
			APAdapter.SetPRHdrAdapter();
			if(!ceSqlMethod.sqlFinance.OpenTable("PRHdr",sql,ref ds,ref APAdapter.adPRHdr))
			{
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg,"PRHdr");
				return false;
			}

			// Items are filtered by branch only, so items whose header belongs to another
			// department are loaded too; they simply have no parent row in the grid.
			sql = "Select * From PRItm " +
				"Where Branch='" + SqlQuote(Profile.pBranch) + "'";
			APAdapter.SetPRItmAdapter();
			if(!ceSqlMethod.sqlFinance.OpenTable("PRItm",sql,ref ds,ref APAdapter.adPRItm))
			{
				StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg,"PRItm");
				return false;
			}
			return true;
		}
		private void SetTableRelation()
		{
			DataColumn[] parCol,chiCol;
			parCol = new DataColumn[3];
			parCol[0] = ds.Tables["PRHdr"].Columns["branch"];
			parCol[1] = ds.Tables["PRHdr"].Columns["source"];
			parCol[2] = ds.Tables["PRHdr"].Columns["doc_no"];

			chiCol = new DataColumn[3];
			chiCol[0] = ds.Tables["PRItm"].Columns["branch"];
			chiCol[1] = ds.Tables["PRItm"].Columns["source"];
			chiCol[2] = ds.Tables["PRItm"].Columns["doc_no"];
			
			// Passing false creates no unique or foreign key constraints, so PRItm rows with no
			// matching loaded header do not raise an error.
			ds.Relations.Add( "hdrItm", parCol, chiCol, false);
			// Bound after the relation is added so the grid builds a second band from "hdrItm".
			ug.DataSource = ds.Tables["PRHdr"];
		}
		private void butExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		private void ug_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			#region Band 0
			// Hides key and workflow columns; approved_status, ready and process still feed the
			// "Status Level" text computed in ug_InitializeRow.
			this.ug.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
			this.ug.DisplayLayout.Bands[0].Columns["trx_date"].Hidden = true;
			this.ug.DisplayLayout.Bands[0].Columns["approved_by"].Hidden = true;
			this.ug.DisplayLayout.Bands[0].Columns["approved_on"].Hidden = true;
			this.ug.DisplayLayout.Bands[0].Columns["ready"].Hidden = true;
			this.ug.DisplayLayout.Bands[0].Columns["process"].Hidden = true;
			this.ug.DisplayLayout.Bands[0].Columns["remark"].Hidden = true;
			//v4.1
			this.ug.DisplayLayout.Bands[0].Columns["approved_status"].Hidden = true;
			this.ug.DisplayLayout.Bands[0].Columns["approved_on"].Hidden = true;
			this.ug.DisplayLayout.Bands[0].Columns["approved_by"].Hidden = true;
			this.ug.DisplayLayout.Bands[0].Columns["ready"].Hidden = true;
			this.ug.DisplayLayout.Bands[0].Columns["process"].Hidden = true;
			this.ug.DisplayLayout.Bands[0].Columns["dept"].Hidden = true;
			//--

			this.ug.DisplayLayout.Bands[0].Columns["source"].Header.Caption = "Source";
			this.ug.DisplayLayout.Bands[0].Columns["source"].Width = 60;
			this.ug.DisplayLayout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
			this.ug.DisplayLayout.Bands[0].Columns["doc_no"].Width = 120;
			this.ug.DisplayLayout.Bands[0].Columns["req_date"].Header.Caption = "Request Date";
			this.ug.DisplayLayout.Bands[0].Columns["req_date"].Width = 90;
			this.ug.DisplayLayout.Bands[0].Columns["req_date"].Format = SystemSetting.DateFormat;
			this.ug.DisplayLayout.Bands[0].Columns["request_by"].Header.Caption = "Request By";
			this.ug.DisplayLayout.Bands[0].Columns["request_by"].Width = 120;
			//v4.1
			this.ug.DisplayLayout.Bands[0].Columns["approved_remark"].Header.Caption = "Status Level";
			this.ug.DisplayLayout.Bands[0].Columns["approved_remark"].Width = 120;
			//--
			this.ug.DisplayLayout.Bands[0].Columns["condition"].Header.Caption = "Condition";
			this.ug.DisplayLayout.Bands[0].Columns["condition"].Width = 90;
			// Maps stored codes to display text, so a cell holding "U" shows "Urgent".
			ValueList vlCond = new ValueList();
			vlCond.ValueListItems.Add("U","Urgent");
			vlCond.ValueListItems.Add("D","Direct Offer");
			vlCond.ValueListItems.Add("O","Others");
			this.ug.DisplayLayout.Bands[0].Columns["condition"].ValueList = vlCond;
			#endregion

			// Band 1 exists only when the grid was bound with the relation in place.
			if(this.ug.DisplayLayout.Bands.Count > 1)
			{
				#region Band 1
				this.ug.DisplayLayout.Bands[1].Columns["branch"].Hidden = true;
				this.ug.DisplayLayout.Bands[1].Columns["source"].Hidden = true;
				this.ug.DisplayLayout.Bands[1].Columns["doc_no"].Hidden = true;
				this.ug.DisplayLayout.Bands[1].Columns["line_no"].Hidden = true;
				this.ug.DisplayLayout.Bands[1].Columns["prod_code"].Header.Caption = "Code";
				this.ug.DisplayLayout.Bands[1].Columns["prod_code"].Width = 150;
				this.ug.DisplayLayout.Bands[1].Columns["prod_descr"].Header.Caption = "Description";
				this.ug.DisplayLayout.Bands[1].Columns["prod_descr"].Width = 300;
				this.ug.DisplayLayout.Bands[1].Columns["qty"].Header.Caption = "Quantity";
				this.ug.DisplayLayout.Bands[1].Columns["qty"].Width = 100;
				this.ug.DisplayLayout.Bands[1].Columns["qty"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
				#endregion
			}

			// Enabled state is chosen by column position, not by name. In every band, only the
			// columns at positions 1 and 2 stay activatable, so reordering a table's columns
			// changes which columns stay enabled.
			for(int b = 0; b < this.ug.DisplayLayout.Bands.Count; b++)
			{
				for(int c = 0; c < this.ug.DisplayLayout.Bands[b].Columns.Count; c++)
					if(c!=1 && c!=2)	//except doc_no
						e.Layout.Bands[b].Columns[c].CellActivation = Activation.Disabled;
			}
		}
		private void ug_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
		{
			//v4.1
			if(e.Row.Band == this.ug.DisplayLayout.Bands[0])
			{
				// The rules run in order and a later match overwrites an earlier one. For example,
				// status "A" with ready false and process false gives "Section Approval", while
				// ready true and process true gives "CEO Approval" whatever the status. Ready
				// false with process true matches no rule and stays empty, as does a null flag,
				// because DBNull never equals true or false.
				e.Row.Cells["approved_remark"].Value = "";
				if(e.Row.Cells["approved_status"].Text == "P" &&
					e.Row.Cells["ready"].Value.Equals(false) &&
					e.Row.Cells["process"].Value.Equals(false))
					e.Row.Cells["approved_remark"].Value = "Requisition";
				if((e.Row.Cells["approved_status"].Text == "A" || e.Row.Cells["approved_status"].Text == "R") &&
					e.Row.Cells["ready"].Value.Equals(false) &&
					e.Row.Cells["process"].Value.Equals(false))
					e.Row.Cells["approved_remark"].Value = "Section Approval";
				if(e.Row.Cells["ready"].Value.Equals(true) &&
					e.Row.Cells["process"].Value.Equals(false))
					e.Row.Cells["approved_remark"].Value = "Pricing";
				if(e.Row.Cells["ready"].Value.Equals(true) &&
					e.Row.Cells["process"].Value.Equals(true))
					e.Row.Cells["approved_remark"].Value = "CEO Approval";
			}
			//--
		}
		private void ug_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				// Only a left double-click acts; single clicks keep the grid's normal behaviour.
				if(e.Clicks == 2)
				{
					Infragistics.Win.UltraWinGrid.UltraGridRow ugrRef = null;
					Infragistics.Win.UIElement uiE = this.ug.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X,e.Y));
					// GetContext yields the row under the pointer, or null when the click lands on
					// a header, scrollbar or empty area.
					ugrRef = (UltraGridRow) uiE.GetContext(typeof(UltraGridRow));
					if(ugrRef == null)
						return;

					// Only header rows open a document; double-clicks on item rows are ignored.
					if(ugrRef.Band.Index == 0)//parent
					{
						string sBranch = ugrRef.Cells["branch"].Value.ToString();
						string sSource = ugrRef.Cells["source"].Value.ToString();
						string sDocNo = ugrRef.Cells["doc_no"].Value.ToString();

						// The three values passed are the same key the relation uses, identifying
						// a single requisition.
						Form frm = new frmPR( sBranch , sSource, sDocNo,false);
						UIUtility.OpenSingleForm(ref frm,this,true);
						// This list closes once the requisition form has been opened.
						Close();
					}
				}
			}
		}
		#endregion
	}
}
