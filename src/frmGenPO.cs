/*
 * Lists approved purchase requisition cost lines that have no purchase order yet, lets the user
 * tick them, and turns each vendor's ticked lines into one purchase order header. LoadTable fills
 * the shared DataSet ds with four tables: the pending lines (PRCostView, bound to the Incoming
 * grid and grouped by vendor), an empty POHdr schema for new headers, and the existing headers and
 * their linked lines (POHdrProcess and PRCostProcess). SetTableRelation joins those last two for
 * the Processing grid. On save, saveHdr walks the ticked rows vendor by vendor, savePRCost stamps
 * each matching PRCost row with the new order number, and UpdateAllTb writes each vendor's header
 * and lines in a transaction before the lists reload. Double-clicking an order header on the
 * Processing tab opens it in frmPO and closes this form.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using ra.ce.common;
using ra.ce.fin.finLib;
using ra.ce.fin.apLib;
using ra.ce.fin.finMasterLib;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// Summary description for frmGenPO.
	/// </summary>
	public class frmGenPO : System.Windows.Forms.Form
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
		/// Holds every table the form works with; LoadTable, savePRCost and UpdateAllTb all read
		/// and write this one instance, so table names such as PRCostView, POHdr and PRCost are the
		/// link between the methods.
		/// </summary>
		private System.Data.DataSet ds = new System.Data.DataSet();
		/// <summary>
		/// Distinct vendor values seen as group rows in the Incoming grid, added by
		/// ugIncom_InitializeGroupByRow; it is never cleared, so it keeps vendors across reloads.
		/// </summary>
		private System.Collections.ArrayList	aryLsVen = new ArrayList();
        private System.ComponentModel.Container components = null;

		/// <summary>
		/// <family>Utilities</family>
		/// </summary>
		public frmGenPO()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// <family>Utilities</family>
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a disposing call releases the designer's component container; the base call
			// runs either way.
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
		/// Designer-built layout: the Incoming tab holds ugIncom with its group-by box hidden, the
		/// Processing tab holds ugProcess, and the side group box holds Save and Exit, while
		/// butEdit is created hidden with no click handler.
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
			this.ultraTabPageControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																								this.ugIncom});
			this.ultraTabPageControl1.Location = new System.Drawing.Point(2, 21);
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			this.ultraTabPageControl1.Size = new System.Drawing.Size(604, 377);
			// 
			// ugIncom
			// 
			this.ugIncom.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ugIncom.Cursor = System.Windows.Forms.Cursors.Default;
			this.ugIncom.DisplayLayout.GroupByBox.Hidden = true;
			this.ugIncom.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.ugIncom.Location = new System.Drawing.Point(8, 8);
			this.ugIncom.Name = "ugIncom";
			this.ugIncom.Size = new System.Drawing.Size(592, 360);
			this.ugIncom.TabIndex = 152;
			this.ugIncom.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugIncom_InitializeLayout);
			this.ugIncom.InitializeGroupByRow += new Infragistics.Win.UltraWinGrid.InitializeGroupByRowEventHandler(this.ugIncom_InitializeGroupByRow);
			// 
			// ultraTabPageControl2
			// 
			this.ultraTabPageControl2.Controls.AddRange(new System.Windows.Forms.Control[] {
																								this.ugProcess});
			this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			this.ultraTabPageControl2.Size = new System.Drawing.Size(604, 377);
			// 
			// ugProcess
			// 
			this.ugProcess.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ugProcess.Cursor = System.Windows.Forms.Cursors.Default;
			this.ugProcess.Location = new System.Drawing.Point(8, 8);
			this.ugProcess.Name = "ugProcess";
			this.ugProcess.Size = new System.Drawing.Size(592, 360);
			this.ugProcess.TabIndex = 161;
			this.ugProcess.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugProcess_MouseDown);
			this.ugProcess.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugProcess_InitializeLayout);
			// 
			// gbMain
			// 
			this.gbMain.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.gbMain.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.butEdit,
																				 this.butExit,
																				 this.butSave});
			this.gbMain.Location = new System.Drawing.Point(624, 40);
			this.gbMain.Name = "gbMain";
			this.gbMain.Size = new System.Drawing.Size(60, 104);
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
			this.lblTitle.Text = "   AP - Purchase Order";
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
			this.uTab.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.uTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																			   this.ultraTabSharedControlsPage1,
																			   this.ultraTabPageControl1,
																			   this.ultraTabPageControl2});
			this.uTab.Location = new System.Drawing.Point(8, 40);
			this.uTab.Name = "uTab";
			this.uTab.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.uTab.Size = new System.Drawing.Size(608, 400);
			this.uTab.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Excel;
			this.uTab.TabIndex = 164;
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
			this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(604, 377);
			// 
			// frmGenPO
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(696, 446);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.uTab,
																		  this.lblUser,
																		  this.lblTitle,
																		  this.gbMain});
			this.Name = "frmGenPO";
			this.Text = "AP - Purchase Requisitions Approval";
			this.Load += new System.EventHandler(this.frmGenPO_Load);
			this.ultraTabPageControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ugIncom)).EndInit();
			this.ultraTabPageControl2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ugProcess)).EndInit();
			this.gbMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uTab)).EndInit();
			this.uTab.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#region method

		private void butExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void frmGenPO_Load(object sender, System.EventArgs e)
		{
			// SetUI runs first so styling is in place before the grids are bound; if any table
			// fails to load, the error is already shown and the relation and expansion are
			// skipped, since SetTableRelation needs both POHdrProcess and PRCostProcess.
			SetUI();
			if(!LoadTable())
				return;

			// Expands the vendor group rows so every pending line is visible without clicking.
			ugIncom.Rows.ExpandAll(true);
			// Called only here, so the hdrItm relation is added once per form; butSave_Click
			// reloads tables without adding it again.
			SetTableRelation();
		}

		/// <summary>
		/// <N>1.4.7  SetUI</N>
		/// </summary>
		private void SetUI()
		{
			// Applies the shared styling to the form, both labels, both buttons, the group box and
			// both grids.
			StandardUI.SetFrmPro(this);
			StandardUI.SetLblUsrPro(ref this.lblTitle);
			StandardUI.SetLblUsrPro(ref this.lblUser);
			// Indexes 1 and 4 pick the Save and Exit images from frmImage.ImgLst32.
			StandardUI.SetBtnPro(ref this.butSave, ref frmImage.ImgLst32, 1);
			StandardUI.SetBtnPro(ref this.butExit, ref frmImage.ImgLst32, 4);
			Control[] gbList = new Control[]{this.gbMain};
			StandardUI.SetGBPro(ref gbList);	
			StandardUI.SetUGrid(ref this.ugIncom);
			StandardUI.SetUGrid(ref this.ugProcess);
		}

		/// <summary>
		/// Doubles each single quote so a value can sit inside a quoted SQL or DataTable filter
		/// literal, e.g. O'Neil becomes O''Neil; null passes through as null, which string
		/// concatenation then treats as empty.
		/// </summary>
		private static string SqlText(string sValue)
		{
			return sValue == null ? null : sValue.Replace("'", "''");
		}

		/// <summary>
		/// <N>1.5.1.2 LoadTable</N>
		/// </summary>
		private bool LoadTable()
		{
			// Each load step shows its own error and returns false at the first failure, so tables
			// after a failed step are not reloaded.
			if(!finMasterLib.MasterOpenTb.Source(Profile.pBranch))
			{
				StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"MasterOpenTb.Source");
				return false;
			}

			// Pending lines are those with approved_status 'A' and no po_no; the joins add the
			// product description and vendor name for display, and ordering by vendor keeps each
			// vendor's lines together for the run handling in saveHdr.
			string sCmd = "SELECT PRItm.prod_descr, PRCost.*, Vendor.name FROM PRCost INNER JOIN" + 
				" PRItm ON  PRCost.branch = PRItm.branch AND PRCost.source = PRItm.source" + 
				" AND PRCost.doc_no = PRItm.doc_no  AND PRCost.prod_code = PRItm.prod_code" + 
				" INNER JOIN Vendor ON PRCost.branch = Vendor.branch " + 
				" AND PRCost.vendor = Vendor.code" + 
				" WHERE PRCost.Branch='" + SqlText(Profile.pBranch) + "' and " + 
				" PRCost.approved_status = 'A' and (PRCost.po_no is null or po_no = '')" + 
				" order by PRCost.vendor";

			// Each joined view reuses the general adapter, reset before every read; POHdr and
			// PRCost get their own adapters, and those are the adapters UpdateAllTb writes
			// through.
			APAdapter.SetGeneralAd();
			if(!sqlFinance.OpenTable("PRCostView",sCmd,
				ref ds,ref APAdapter.adGeneral))
			{
				StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"PRCostView");
				return false;
			}

			this.ugIncom.DataSource = ds.Tables["PRCostView"];

			// The Select column is added only on the first load; after a save it already exists,
			// and the loop below resets every row to unticked either way.
			if (!ds.Tables["PRCostView"].Columns.Contains("Select")) 
			{
				ds.Tables["PRCostView"].Columns.Add("Select", System.Type.GetType("System.Boolean"));
				ds.Tables["PRCostView"].Columns["Select"].DefaultValue = false;
			}

			foreach(DataRow dr in ds.Tables["PRCostView"].Rows)
				dr["Select"]=false;

			// TOP 0 returns no rows, only POHdr's columns, giving saveHdr an empty table whose new
			// rows the POHdr adapter later inserts.
			sCmd = "Select top 0 * from POHdr";
			APAdapter.SetPOHdrAdapter();
			if(!sqlFinance.OpenTable("POHdr", sCmd,
				ref ds,ref APAdapter.adPOHdr))
			{
				StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"POHdr");
				return false;
			}

			// Existing order headers for the branch, with the vendor name, form the parent band of
			// the Processing grid.
			sCmd = "SELECT Vendor.name, POHdr.* FROM Vendor INNER JOIN POHdr ON" +
				" Vendor.branch  = POHdr.branch AND Vendor.code = POHdr.vendor" +
				" where POHdr.branch = '" + SqlText(Profile.pBranch) + "'";
			
			APAdapter.SetGeneralAd();
			if(!sqlFinance.OpenTable("POHdrProcess",sCmd,
				ref ds,ref APAdapter.adGeneral))
			{
				StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"POHdrProcess");
				return false;
			}
			// Lines already tied to an order, carrying po_source and po_no, form the child band
			// under each header.
			sCmd = "SELECT PRCost.branch, PRCost.source, PRCost.doc_no, PRCost.prod_code, PRItm.prod_descr, " + 
				" PRItm.qty, PRCost.amount, PRCost.po_source, PRCost.po_no FROM PRCost INNER " + 
				" JOIN PRItm ON PRCost.branch = PRItm.branch AND PRCost.source = PRItm.source " + 
				" AND PRCost.doc_no = PRItm.doc_no AND PRCost.prod_code = PRItm.prod_code where " + 
				" PRCost.branch = '" + SqlText(Profile.pBranch) + "' and (PRCost.po_no is not null or PRCost.po_no <> '')";
			
			APAdapter.SetGeneralAd();
			if(!sqlFinance.OpenTable("PRCostProcess",sCmd,
				ref ds,ref APAdapter.adGeneral))
			{
				StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"PRCostProcess");
				return false;
			}
			return true;
		}

		private bool LoadPRCost(string sSource, string sDocNo, string sProdCode)
		{
			// Selects the PRCost row for one requisition line by its four key columns, so the
			// updatable PRCost table holds real rows rather than the joined view when UpdateAllTb
			// writes them.
			string sCmd = "Select * from PRCost where branch = '" + SqlText(Profile.pBranch) +
				"' and source = '" + SqlText(sSource) + "' and doc_no = '" + SqlText(sDocNo) +
				"' and prod_code = '" + SqlText(sProdCode) + "'";

			APAdapter.SetPRCostAdapter();
			if(!sqlFinance.OpenTableAppend("PRCost",sCmd,
				ref ds,ref APAdapter.adPRCost))
			{
				StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"PRCost");
				return false;
			}
			return true;
		}

		private void SetTableRelation()
		{
			// Parent key: a header's branch, source and doc_no.
			DataColumn[] dcHdr = new DataColumn[3];
			dcHdr[0] = ds.Tables["POHdrProcess"].Columns["branch"];
			dcHdr[1] = ds.Tables["POHdrProcess"].Columns["source"];
			dcHdr[2] = ds.Tables["POHdrProcess"].Columns["doc_no"];

			// Child key: the same branch plus po_source and po_no, which savePRCost sets to the
			// header's source and doc_no.
			DataColumn[] dcJob = new DataColumn[3];
			dcJob[0] = ds.Tables["PRCostProcess"].Columns["branch"];
			dcJob[1] = ds.Tables["PRCostProcess"].Columns["po_source"];
			dcJob[2] = ds.Tables["PRCostProcess"].Columns["po_no"];

			// Passing false creates no constraints, so a line whose order has no loaded header
			// raises no error; the relation gives ugProcess the second band that
			// ugProcess_InitializeLayout formats.
			ds.Relations.Add("hdrItm",dcHdr,dcJob, false);
			this.ugProcess.DataSource = ds.Tables["POHdrProcess"];
		}

		/// <summary>
		/// <N>1.6.1.1 butSave</N>
		/// </summary>
		private void butSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Answering No leaves everything untouched.
				if(DialogResult.No==MessageBox.Show("Are you sure to generate the following items as Purchase Order?","Confirmation",
					MessageBoxButtons.YesNo))
				{
					return;
				}
				// False means nothing was ticked or a step failed with its own message already
				// shown; vendors committed before a failure stay saved.
				if(!saveHdr())
					return;

				ra.ce.common.StandardMsgBox.GeneralInformation("Purchase Order successfully Generated","Information");

				// Reloading drops the saved lines from the Incoming list, since they now carry a
				// po_no, and refreshes the Processing tables.
				if(!LoadTable())
					return;

				ugIncom.Rows.ExpandAll(true);

			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Source + "\n" + ex.Message);
			}
		}

		/// <summary>
		/// Walks the ticked lines as runs of equal vendor values. Each line's amount is added to
		/// dHdrAmount; on a run's last line a POHdr row is built with the run total and that line's
		/// currency, rate and remark, then saved. Example: ticked A 100, A 50, B 30 gives i=0
		/// adding 100, i=1 seeing B next so header A is written with 150, and i=2 being last so
		/// header B is written with 30.
		/// </summary>
		private bool saveHdr()
		{
			bool bResult = false;
			try
			{
				//Insert / Update in POHdr
				DataRow drHdr = null;
				string sVenTmp = "";
				string sVenTmp1 = "";				
				string sSource = "";
				string sDoc = "";
				double dHdrAmount = 0;
				
				// Only rows whose Select box is ticked take part.
				DataRow[] drList = ds.Tables["PRCostView"].Select("Select = 1");
				if(drList.Length>0)
				{
					for(int i=0; i<drList.Length; i++)
					{
						// Every header uses DefaultAP.APPOSource, so all generated orders draw
						// numbers from that one source.
						sSource = DefaultAP.APPOSource;
						// A new document number is fetched when a vendor's run of lines starts, so
						// every line of that vendor is linked to the header written at its end.
						if(i == 0 || drList[i-1]["vendor"].ToString() != drList[i]["vendor"].ToString())
							SqlUtil.GetNewDocNo(ref sDoc, sSource);

						if(i== drList.Length-1)
							sVenTmp1 = "";
						else
							sVenTmp1 = drList[i+1]["vendor"].ToString();
						sVenTmp = drList[i]["vendor"].ToString();
				
						// True on the last line of a vendor's run: the header is written here,
						// after every earlier line of the run has added its amount.
						if(sVenTmp!=sVenTmp1)
						{
							dHdrAmount = dHdrAmount + ra.ce.common.ConvertUtil.ConvertStrToDouble(drList[i]["amount"].ToString());
							drHdr = ds.Tables["POHdr"].NewRow();
							drHdr["branch"]		= Profile.pBranch;
							drHdr["source"]		= sSource;
							drHdr["doc_no"]		= sDoc;
							drHdr["vendor"]		= drList[i]["vendor"];
							drHdr["trx_date"]	= DateTime.Today;
							drHdr["doc_date"]	= DateTime.Today;
							drHdr["curr"]		= drList[i]["curr"];
							drHdr["rate"]		= drList[i]["rate"];
							// The run total, including this line's amount added just above.
							drHdr["amount"]		= dHdrAmount;
							drHdr["remark"]		= drList[i]["approved_remark"];
							drHdr["created_by"]	= Profile.pUser;
							SqlUtil.IncreaseSourceCtrlNo(sSource);
							ds.Tables["POHdr"].Rows.Add(drHdr);
							// Reset so the next vendor's total starts from zero.
							dHdrAmount = 0;

							if(!savePRCost(sSource,sDoc,drList[i]["source"].ToString(),drList[i]["doc_no"].ToString(),
								drList[i]["prod_code"].ToString()))
								return false;

							// A vendor's order and all its lines are saved together in one
							// transaction, so a failure leaves no line pointing to an order that
							// was never written.
							if(!UpdateAllTb())
								return false;
						}
						else
						{
							// Lines before a run's last only add to the total and stamp their
							// PRCost row; they are written with the header at the run's end.
							dHdrAmount = dHdrAmount + ra.ce.common.ConvertUtil.ConvertStrToDouble(drList[i]["amount"].ToString());
							if(!savePRCost(sSource,sDoc,drList[i]["source"].ToString(),drList[i]["doc_no"].ToString(),
								drList[i]["prod_code"].ToString()))
								return false;
						}

					}

					// Set only after the orders save; with no selected rows the method returns
					// false and butSave_Click shows no success message.
					bResult = true;
				}
			}
			catch(Exception ex) 
			{
				// Any exception is reported here and yields false; vendors already committed by
				// UpdateAllTb stay saved.
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "SavePRHdr");
				bResult = false;
			}
			return bResult;
		}

		/// <summary>
		/// Loads the PRCost row for one requisition line and sets its po_source and po_no to the
		/// new order, leaving the change in the dataset for UpdateAllTb to write; returns false
		/// only when the load fails.
		/// </summary>
		private bool savePRCost(string sPOSource, string sPODoc, string sPRSource, string sPRDoc, string sProd_code)
		{
			if(!LoadPRCost(sPRSource,sPRDoc,sProd_code))
				return false;

			// The PRCost table gathers a row per call; only the row for this line is stamped, so
			// rows kept from earlier calls keep their own order number.
			DataRow[] drPRCost = ds.Tables["PRCost"].Select("source = '" + SqlText(sPRSource) +
				"' and doc_no = '" + SqlText(sPRDoc) + "' and prod_code = '" + SqlText(sProd_code) + "'");
			// Normally one row matches; if none does, nothing is stamped and the method still
			// returns true.
			foreach(DataRow drTemp in drPRCost)
			{
				drTemp["po_source"] = sPOSource;
				drTemp["po_no"] = sPODoc;
			}
			return true;
		}

		/// <summary>
		/// Writes POHdr, PRCost and the source counter tables inside one transaction; any failed
		/// update rolls back and returns false, and the transaction is committed only when every
		/// update succeeds.
		/// </summary>
		private bool UpdateAllTb()
		{
			bool bResult = false;
			try
			{
				// All adapters are bound to the same transaction before any update, so the writes
				// commit or roll back together.
				sqlFinance.BeginTrans();
				ComSqlUtil.SetTrans(ref APAdapter.adPOHdr, sqlFinance.GetTransaction,true,true,true);
				ComSqlUtil.SetTrans(ref APAdapter.adPRCost, sqlFinance.GetTransaction,true,true,true);
				ComSqlUtil.SetTrans(ref MasterAdapter.adSource, sqlFinance.GetTransaction,false,true,false);
				// The auto-number adapter may be null, so it is bound here and released in finally
				// only when present.
				if(MasterAdapter.adSourceAutoNo!=null)
					ComSqlUtil.SetTrans(ref MasterAdapter.adSourceAutoNo, sqlFinance.GetTransaction,true,true,false);

				if(!sqlFinance.UpdateTable("POHdr", ref APAdapter.adPOHdr,ref ds))
				{
					sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("POHdr", sqlFinance.GetErrorMsg);
					return bResult;
				}

				if(!sqlFinance.UpdateTable("PRCost", ref APAdapter.adPRCost,ref ds))
				{
					sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("PRCost", sqlFinance.GetErrorMsg);
					return bResult;
				}

				if(!sqlFinance.UpdateTable(MasterTBName.Source, ref MasterAdapter.adSource,ref MasterAdapter.ds))
				{
					sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("Source", sqlFinance.GetErrorMsg);
					return bResult;
				}

				// The auto-number table is written only if MasterAdapter.ds holds it.
				if(MasterAdapter.ds.Tables.Contains(MasterTBName.sourceAutoNo))
				{
					if(!sqlFinance.UpdateTable(MasterTBName.sourceAutoNo, ref MasterAdapter.adSourceAutoNo,ref MasterAdapter.ds))
					{
						sqlFinance.RollbackTrans();
						StdMsgBox.UpdateError("SourceAutoNo", sqlFinance.GetErrorMsg);
						return bResult;
					}
				}
				
				//Klo udah semua, baru di komit
				sqlFinance.CommitTrans();
				bResult = true;
			}
			catch(Exception err) 
			{
				// An exception in any step also rolls back, so no partial write is kept.
				sqlFinance.RollbackTrans();
				StdMsgBox.GeneralErr(err.Source + "\n" + err.Message, "UpdateAllTb");
				bResult = false;
			}
			finally
			{
				// Runs on every exit, including the early returns after a rollback, to release the
				// transaction that SetTrans set on each adapter.
				ComSqlUtil.FreeTrans(ref APAdapter.adPRCost);
				ComSqlUtil.FreeTrans(ref APAdapter.adPOHdr);
				ComSqlUtil.FreeTrans(ref MasterAdapter.adSource);
				if(MasterAdapter.adSourceAutoNo!=null)
					ComSqlUtil.FreeTrans(ref MasterAdapter.adSourceAutoNo);
			}

			return bResult;
		}

		#endregion

		#region Grid_UpCreditInvoice
		private void ugIncom_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			// Sorting on vendor with group-by on gives ugIncom one group row per vendor and raises
			// ugIncom_InitializeGroupByRow for each.
			ugIncom.DisplayLayout.Bands[0].SortedColumns.Add("vendor",false,true);
			// Hides key, currency, approval and document link columns; the captions, widths and
			// positions below lay out the columns left visible.
			ugIncom.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["source"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["doc_no"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["vendor"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["curr"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["rate"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["unit_price"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["approved_on"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["approved_by"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["approved_status"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["po_source"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["po_no"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["inv_source"].Hidden = true;
			ugIncom.DisplayLayout.Bands[0].Columns["inv_docno"].Hidden = true;

			ugIncom.DisplayLayout.Bands[0].Columns["prod_code"].Header.Caption = "Product Code";
			ugIncom.DisplayLayout.Bands[0].Columns["prod_code"].Width = 80;
			ugIncom.DisplayLayout.Bands[0].Columns["prod_code"].Header.VisiblePosition = 0;
			ugIncom.DisplayLayout.Bands[0].Columns["prod_descr"].Header.Caption = "Description";
			ugIncom.DisplayLayout.Bands[0].Columns["prod_descr"].Width = 150;
			ugIncom.DisplayLayout.Bands[0].Columns["prod_descr"].Header.VisiblePosition = 1;
			ugIncom.DisplayLayout.Bands[0].Columns["amount"].Header.Caption = "Amount";
			ugIncom.DisplayLayout.Bands[0].Columns["amount"].Width = 100;
			ugIncom.DisplayLayout.Bands[0].Columns["amount"].Format = "#0.00";
			ugIncom.DisplayLayout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			ugIncom.DisplayLayout.Bands[0].Columns["amount"].Header.VisiblePosition = 2;
			ugIncom.DisplayLayout.Bands[0].Columns["name"].Header.Caption = "Vendor";
			ugIncom.DisplayLayout.Bands[0].Columns["name"].Width = 90;
			ugIncom.DisplayLayout.Bands[0].Columns["name"].Header.VisiblePosition = 3;
			ugIncom.DisplayLayout.Bands[0].Columns["quotation_no"].Header.Caption = "Quotation No";
			ugIncom.DisplayLayout.Bands[0].Columns["quotation_no"].Width = 80;
			ugIncom.DisplayLayout.Bands[0].Columns["quotation_no"].Header.VisiblePosition = 4;
			ugIncom.DisplayLayout.Bands[0].Columns["approved_remark"].Header.Caption = "Approved Remark";
			ugIncom.DisplayLayout.Bands[0].Columns["approved_remark"].Width = 150;
			ugIncom.DisplayLayout.Bands[0].Columns["approved_remark"].Header.VisiblePosition = 5;

			// Only the columns at positions 1 and 2 of each band stay enabled; every other cell is
			// disabled.
			for(int i = 0; i < ugIncom.DisplayLayout.Bands.Count; i ++)
			{
				for (int iIndex =0; iIndex < ugIncom.DisplayLayout.Bands[i].Columns.Count;iIndex++)
				{
					if(iIndex !=1 && iIndex !=2)
						e.Layout.Bands[i].Columns[iIndex].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
				}
				ugIncom.DisplayLayout.Bands[i].Override.AllowDelete.Equals(false);
			}
		}


		private void ugIncom_InitializeGroupByRow(object sender, Infragistics.Win.UltraWinGrid.InitializeGroupByRowEventArgs e)
		{
			// Only vendor group rows are recorded, and each vendor is added once however often its
			// group row is initialised.
			if(e.Row.Column.Key == "vendor")
			{
				string sVen = e.Row.Value.ToString();
				if(!aryLsVen.Contains(sVen))
					aryLsVen.Add(sVen);
			}
		}

		#endregion Grid_UpCreditInvoice

		private void ugProcess_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			// Parent band: order headers from POHdrProcess.
			ugProcess.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["vendor"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["trx_date"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["req_date"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["curr"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["rate"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["remark"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["inv_source"].Hidden = true;
			ugProcess.DisplayLayout.Bands[0].Columns["inv_docno"].Hidden = true;

			ugProcess.DisplayLayout.Bands[0].Columns["source"].Header.Caption = "Source";
			ugProcess.DisplayLayout.Bands[0].Columns["source"].Width = 80;
			ugProcess.DisplayLayout.Bands[0].Columns["source"].Header.VisiblePosition = 0;
			ugProcess.DisplayLayout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
			ugProcess.DisplayLayout.Bands[0].Columns["doc_no"].Width = 100;
			ugProcess.DisplayLayout.Bands[0].Columns["doc_no"].Header.VisiblePosition = 1;
			ugProcess.DisplayLayout.Bands[0].Columns["name"].Header.Caption = "Vendor";
			ugProcess.DisplayLayout.Bands[0].Columns["name"].Width = 150;
			ugProcess.DisplayLayout.Bands[0].Columns["name"].Header.VisiblePosition = 2;
			ugProcess.DisplayLayout.Bands[0].Columns["doc_date"].Header.Caption = "Doc Date";
			ugProcess.DisplayLayout.Bands[0].Columns["doc_date"].Width = 90;
			ugProcess.DisplayLayout.Bands[0].Columns["doc_date"].Header.VisiblePosition = 3;
			ugProcess.DisplayLayout.Bands[0].Columns["doc_date"].Format = SystemSetting.DateFormat;
			ugProcess.DisplayLayout.Bands[0].Columns["amount"].Header.Caption = "Amount";
			ugProcess.DisplayLayout.Bands[0].Columns["amount"].Width = 150;
			ugProcess.DisplayLayout.Bands[0].Columns["amount"].Format = "#0.00";
			ugProcess.DisplayLayout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			ugProcess.DisplayLayout.Bands[0].Columns["amount"].Header.VisiblePosition = 4;
			ugProcess.DisplayLayout.Bands[0].Columns["created_by"].Header.Caption = "Generated By";
			ugProcess.DisplayLayout.Bands[0].Columns["created_by"].Width = 120;
			ugProcess.DisplayLayout.Bands[0].Columns["created_by"].Header.VisiblePosition = 5;
			
			// The second band exists only once SetTableRelation has added hdrItm, so it is
			// formatted only when present.
			if(ugProcess.DisplayLayout.Bands.Count >1)
			{
				ugProcess.DisplayLayout.Bands[1].Columns["branch"].Hidden = true;
				ugProcess.DisplayLayout.Bands[1].Columns["po_source"].Hidden = true;
				ugProcess.DisplayLayout.Bands[1].Columns["po_no"].Hidden = true;
				ugProcess.DisplayLayout.Bands[1].Columns["source"].Header.Caption = "PR Source";
				ugProcess.DisplayLayout.Bands[1].Columns["source"].Width = 80;
				ugProcess.DisplayLayout.Bands[1].Columns["doc_no"].Header.Caption = "PR Doc No";
				ugProcess.DisplayLayout.Bands[1].Columns["doc_no"].Width = 120;
				ugProcess.DisplayLayout.Bands[1].Columns["prod_code"].Header.Caption = "Product Code";
				ugProcess.DisplayLayout.Bands[1].Columns["prod_code"].Width = 100;
				ugProcess.DisplayLayout.Bands[1].Columns["prod_descr"].Header.Caption = "Description";
				ugProcess.DisplayLayout.Bands[1].Columns["prod_descr"].Width = 200;
				ugProcess.DisplayLayout.Bands[1].Columns["qty"].Header.Caption = "Quantity";
				ugProcess.DisplayLayout.Bands[1].Columns["qty"].Width = 80;
				ugProcess.DisplayLayout.Bands[1].Columns["qty"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
				ugProcess.DisplayLayout.Bands[1].Columns["amount"].Header.Caption = "Amount";
				ugProcess.DisplayLayout.Bands[1].Columns["amount"].Width = 150;
				ugProcess.DisplayLayout.Bands[1].Columns["amount"].Format = "#0.00";
				ugProcess.DisplayLayout.Bands[1].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			}

			// Same rule as the Incoming grid: positions 1 and 2 of each band stay enabled, the
			// rest are disabled.
			for(int i = 0; i < ugProcess.DisplayLayout.Bands.Count; i ++)
			{
				for (int iIndex =0; iIndex < ugProcess.DisplayLayout.Bands[i].Columns.Count;iIndex++)
				{
					if(iIndex !=1 && iIndex !=2)
						e.Layout.Bands[i].Columns[iIndex].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
				}
				ugProcess.DisplayLayout.Bands[i].Override.AllowDelete.Equals(false);
			}
		}

		private void ugProcess_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only a left double-click acts.
			if(e.Button== MouseButtons.Left && e.Clicks==2)
			{
				UltraGridRow ugRow = null;
			
				Infragistics.Win.UIElement oUIElement = this.ugProcess.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X,e.Y));
				// Hit-tests the click point to find the row under the cursor; a click with no row
				// under it is ignored.
				ugRow = (UltraGridRow) oUIElement.GetContext(typeof(UltraGridRow));

				if(ugRow == null)
				{
					return;
				}
				
				// Only header rows open an order; child line rows in the second band do nothing.
				if(ugRow.Band.Index == 0)
				{
					string sBranch = ugRow.Cells["branch"].Value.ToString();
					string sSource = ugRow.Cells["source"].Value.ToString();
					string sDocNo = ugRow.Cells["doc_no"].Value.ToString();

					// Opens the order by its branch, source and number, then closes this form.
					Form frmAP2 = new frmPO(sBranch,sSource,sDocNo);
					UIUtility.OpenSingleForm(ref frmAP2, this,true);					
					this.Close();

				}
			}
		}
	}
}
