/*
 * Keeps each vendor's opening balance for the current branch and turns selected balances into AP
 * documents under the configured opening-balance source. On load, the vendor master list is merged
 * with the saved OpenBal rows of type "V" into the grid table dt. Save writes the grid amounts
 * back to OpenBal. Update saves first, then adds matching DMAPBoth and HAPHdr rows and flags the
 * balance as transferred, writing everything in one transaction. Edit mode lets already
 * transferred rows be selected, and the next save pushes their new amounts into the existing
 * documents. All these steps share the static DataSet ds and the mblnEdit flag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using ra.ce.fin.finLib;
using ra.ce.fin.finMasterLib;
using ra.ce.fin.apLib;
using ra.ce.fin.apRpt;
using ra.ce.common;
using Infragistics.Win.UltraWinGrid;


using CrystalDecisions.CrystalReports.Engine;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// The grid row for each vendor carries an unbound Select checkbox; every transfer and
	/// edit-adjust step acts on checked rows.
	/// </summary>
	public class frmVendOpenBal : System.Windows.Forms.Form
	{
        /// <summary>
        /// Built anew on each print and handed to the report viewer.
        /// </summary>
        private CrystalDecisions.CrystalReports.Engine.ReportDocument oRpt;

		#region stdButton
        internal System.Windows.Forms.Button butExit;
        internal System.Windows.Forms.Button butPrint;
        internal System.Windows.Forms.Button butSave;
        internal System.Windows.Forms.Button butUpdate;
        private System.Windows.Forms.GroupBox gbxButton;
		#endregion

		#region stdTextBox
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox chkAll;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugBalance;
        internal System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblTotalRec;
        private System.Windows.Forms.Label label1;
		#endregion

        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dtpDate;
        internal System.Windows.Forms.Button butEdit;
        /// <summary>
        /// Grid-backing table with one row per vendor. CreateTb gives it its columns and adds it to
        /// ds, and LoadSqlTable fills it.
        /// </summary>
        private System.Data.DataTable dt = new System.Data.DataTable("OpenBalGrid");
        /// <summary>
        /// Static, so every open instance of this form shares the same tables; CreateTb clears them
        /// when a form loads.
        /// </summary>
        private static System.Data.DataSet ds = new DataSet();
        /// <summary>
        /// Type code used to filter OpenBal rows and written into every OpenBal row this form
        /// creates.
        /// </summary>
        private string sType = "V";
        /// <summary>
        /// True from the Edit button until a successful save. While set, transferred rows can be
        /// changed, SaveRec rewrites them and adjusts their documents, and AfterCellUpdate checks
        /// the paid amounts.
        /// </summary>
        private bool mblnEdit = false;
        /// <summary>
        /// Caption passed to the report viewer; set just before the report is shown.
        /// </summary>
        private string rptTitle = "";

		public frmVendOpenBal()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.gbxButton = new System.Windows.Forms.GroupBox();
            this.butEdit = new System.Windows.Forms.Button();
            this.butUpdate = new System.Windows.Forms.Button();
            this.butExit = new System.Windows.Forms.Button();
            this.butPrint = new System.Windows.Forms.Button();
            this.butSave = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.lblTotalRec = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.chkAll = new System.Windows.Forms.CheckBox();
            this.ugBalance = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.gbxButton.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugBalance)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxButton
            // 
            this.gbxButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxButton.Controls.Add(this.butEdit);
            this.gbxButton.Controls.Add(this.butUpdate);
            this.gbxButton.Controls.Add(this.butExit);
            this.gbxButton.Controls.Add(this.butPrint);
            this.gbxButton.Controls.Add(this.butSave);
            this.gbxButton.Location = new System.Drawing.Point(624, 32);
            this.gbxButton.Name = "gbxButton";
            this.gbxButton.Size = new System.Drawing.Size(64, 224);
            this.gbxButton.TabIndex = 65;
            this.gbxButton.TabStop = false;
            // 
            // butEdit
            // 
            this.butEdit.BackColor = System.Drawing.Color.Silver;
            this.butEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butEdit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butEdit.Location = new System.Drawing.Point(8, 96);
            this.butEdit.Name = "butEdit";
            this.butEdit.Size = new System.Drawing.Size(44, 36);
            this.butEdit.TabIndex = 26;
            this.butEdit.UseVisualStyleBackColor = false;
            this.butEdit.Click += new System.EventHandler(this.butEdit_Click);
            // 
            // butUpdate
            // 
            this.butUpdate.BackColor = System.Drawing.Color.Silver;
            this.butUpdate.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butUpdate.Location = new System.Drawing.Point(8, 56);
            this.butUpdate.Name = "butUpdate";
            this.butUpdate.Size = new System.Drawing.Size(44, 36);
            this.butUpdate.TabIndex = 25;
            this.butUpdate.UseVisualStyleBackColor = false;
            this.butUpdate.Click += new System.EventHandler(this.butUpdate_Click);
            // 
            // butExit
            // 
            this.butExit.BackColor = System.Drawing.Color.Silver;
            this.butExit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butExit.Location = new System.Drawing.Point(8, 176);
            this.butExit.Name = "butExit";
            this.butExit.Size = new System.Drawing.Size(44, 36);
            this.butExit.TabIndex = 24;
            this.butExit.UseVisualStyleBackColor = false;
            this.butExit.Click += new System.EventHandler(this.butExit_Click);
            // 
            // butPrint
            // 
            this.butPrint.BackColor = System.Drawing.Color.Silver;
            this.butPrint.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butPrint.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butPrint.Location = new System.Drawing.Point(8, 136);
            this.butPrint.Name = "butPrint";
            this.butPrint.Size = new System.Drawing.Size(44, 36);
            this.butPrint.TabIndex = 23;
            this.butPrint.UseVisualStyleBackColor = false;
            this.butPrint.Click += new System.EventHandler(this.butPrint_Click);
            // 
            // butSave
            // 
            this.butSave.BackColor = System.Drawing.Color.Silver;
            this.butSave.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butSave.Location = new System.Drawing.Point(8, 16);
            this.butSave.Name = "butSave";
            this.butSave.Size = new System.Drawing.Size(44, 36);
            this.butSave.TabIndex = 21;
            this.butSave.UseVisualStyleBackColor = false;
            this.butSave.Click += new System.EventHandler(this.butSave_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox5.Controls.Add(this.lblTotalRec);
            this.groupBox5.Controls.Add(this.label1);
            this.groupBox5.Controls.Add(this.chkAll);
            this.groupBox5.Location = new System.Drawing.Point(8, 72);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(608, 32);
            this.groupBox5.TabIndex = 135;
            this.groupBox5.TabStop = false;
            // 
            // lblTotalRec
            // 
            this.lblTotalRec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTotalRec.BackColor = System.Drawing.Color.BlanchedAlmond;
            this.lblTotalRec.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTotalRec.Location = new System.Drawing.Point(520, 10);
            this.lblTotalRec.Name = "lblTotalRec";
            this.lblTotalRec.Size = new System.Drawing.Size(80, 16);
            this.lblTotalRec.TabIndex = 154;
            this.lblTotalRec.Text = "0";
            this.lblTotalRec.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(432, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 153;
            this.label1.Text = "Total Record(s)";
            // 
            // chkAll
            // 
            this.chkAll.Location = new System.Drawing.Point(8, 10);
            this.chkAll.Name = "chkAll";
            this.chkAll.Size = new System.Drawing.Size(72, 16);
            this.chkAll.TabIndex = 8;
            this.chkAll.Text = "Select All";
            this.chkAll.CheckedChanged += new System.EventHandler(this.chkAll_CheckedChanged);
            // 
            // ugBalance
            // 
            this.ugBalance.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ugBalance.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            this.ugBalance.Location = new System.Drawing.Point(8, 104);
            this.ugBalance.Name = "ugBalance";
            this.ugBalance.Size = new System.Drawing.Size(608, 392);
            this.ugBalance.TabIndex = 137;
            this.ugBalance.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.ugBalance_InitializeRow);
            this.ugBalance.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugBalance_InitializeLayout);
            this.ugBalance.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.ugBalance_BeforeCellUpdate);
            this.ugBalance.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ugBalance_AfterCellUpdate);
            // 
            // lblUser
            // 
            this.lblUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUser.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblUser.ForeColor = System.Drawing.Color.White;
            this.lblUser.Location = new System.Drawing.Point(440, 0);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(240, 30);
            this.lblUser.TabIndex = 139;
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(696, 30);
            this.lblTitle.TabIndex = 138;
            this.lblTitle.Text = "     Vendor Opening Balance";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 24);
            this.label2.TabIndex = 150;
            this.label2.Text = "Opening Balance Date";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dtpDate
            // 
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDate.Location = new System.Drawing.Point(144, 48);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(104, 20);
            this.dtpDate.TabIndex = 149;
            // 
            // frmVendOpenBal
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(696, 509);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.ugBalance);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.gbxButton);
            this.Name = "frmVendOpenBal";
            this.Text = "Vendor Opening Balance";
            this.Load += new System.EventHandler(this.frmOpenBal_Load);
            this.gbxButton.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugBalance)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		#region Standard Control Event
		/// <summary>
		/// CreateTb must run before LoadSqlTable, because LoadSqlTable adds rows using dt's
		/// columns. If LoadTable reports a failure, the form closes and the grid is never filled.
		/// </summary>
		private void frmOpenBal_Load(object sender, System.EventArgs e)
		{
			SetUI();      
			CreateTb();
			if(!LoadTable())
			{
				this.Close();
			}
			else
				LoadSqlTable();
		}

        /// <summary>
        /// Applies the shared styling to the labels, grid, date picker and buttons. Each button
        /// takes its icon by index from the shared 32-pixel image list.
        /// </summary>
        private void SetUI()
        {
            StandardUI.SetLblUsrPro(ref lblTitle);
            StandardUI.SetLblUsrPro(ref lblUser);

            StandardUI.SetUGrid(ref ugBalance);
            StandardUI.SetBtnPro(ref butSave, ref frmImage.ImgLst32, 1);
            StandardUI.SetBtnPro(ref butUpdate, ref frmImage.ImgLst32, 11);
            StandardUI.SetBtnPro(ref butEdit, ref frmImage.ImgLst32, 20);
            StandardUI.SetBtnPro(ref butPrint, ref frmImage.ImgLst32, 5);
            StandardUI.SetBtnPro(ref butExit, ref frmImage.ImgLst32, 4);
            StandardUI.SetDtpPro(ref dtpDate);
        }

		/// <summary>
		/// Column names and types here are the ones the grid layout, SaveRec and the transfer
		/// methods read by name. The dates are DateTime, rate and open_bal are Double, transfer is
		/// Boolean, and the rest are strings.
		/// </summary>
		private void CreateTb()
		{
            ds.Tables.Clear();
            dt.Columns.Add("cust_code");
            dt.Columns.Add("name");
            dt.Columns.Add("doc_date", System.Type.GetType("System.DateTime"));
            dt.Columns.Add("trx_date", System.Type.GetType("System.DateTime"));
            dt.Columns.Add("curr");
            dt.Columns.Add("rate", System.Type.GetType("System.Double"));
            dt.Columns.Add("open_bal", System.Type.GetType("System.Double"));
            dt.Columns.Add("transfer", System.Type.GetType("System.Boolean"));
            ds.Tables.Add(dt);
		}

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; a null value
        /// becomes an empty string. For example, A'B becomes A''B.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

		/// <summary>
		/// Loads, in order, the branch's OpenBal rows of this form's type and the opening-balance
		/// DMAPBoth rows (kept in ds as "Paid"), then the master Source, Vendor and XRate tables
		/// into MasterAdapter.ds. The first failure shows a message and returns false.
		/// </summary>
		private bool LoadTable()
		{
			string sql = "";

			try 
			{
                // Prepares the OpenBal adapter that later writes use through
                // MasterAdapter.adOpenBal. The reads below pass adGeneral.
                MasterAdapter.SetOpenBalAdapter();
                sql = "Select * from OpenBal where branch = '" + SqlText(Profile.pBranch) + "' AND type = '" + sType + "'";

				if(!ceSqlMethod.sqlFinance.OpenTable("OpenBal",sql, ref ds, ref MasterAdapter.adGeneral)) 
				{ 
					StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg,"OpenBal"); 
					return false;
				}

                // These rows become the "Paid" table; AfterCellUpdate reads their note_amt and
                // paid_amt to set a floor on edited balances.
                sql = "Select * from DMAPBoth where branch = '" + SqlText(Profile.pBranch) + "' AND source = '" + SqlText(DefaultAP.OpenBalSource) + "'";

				if(!ceSqlMethod.sqlFinance.OpenTable("Paid",sql, ref ds, ref MasterAdapter.adGeneral)) 
				{ 
					StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg,"DMAPBoth"); 
					return false;
				}

                if (!MasterOpenTb.Source(Profile.pBranch))
				{
                    StdMsgBox.OpenTableErr(MasterTBName.Source); return false;
				}

                if (!MasterOpenTb.Vendor(Profile.pBranch))
				{
                    StdMsgBox.OpenTableErr(MasterTBName.Vendor); return false;
				}

				if(!MasterOpenTb.XRate()) 
				{ 
					StdMsgBox.GeneralErr(MasterOpenTb.errMsg,MasterTBName.XRate);
					return false;
				}
			}
			catch(Exception er)
			{
				StdMsgBox.GeneralErr(er.Source+"\n"+er.Message,"LoadTable");
			}
			return true;

		}

		/// <summary>
		/// Builds the grid in three passes. It adds one row per vendor, overlays any saved balance,
		/// and then gives every row a definite transfer flag. It returns false after a message if
		/// any step throws.
		/// </summary>
		private bool LoadSqlTable()
		{
			try
			{
                foreach(DataRow myRow in MasterAdapter.ds.Tables["Vendor"].Rows)
				{
					DataRow newRow;
					newRow = dt.NewRow();

                    // Only code and name come from the vendor master; the other columns stay
                    // DBNull until a saved OpenBal row fills them.
                    newRow["cust_code"] = myRow["code"];
                    newRow["name"] = myRow["name"];
					dt.Rows.Add(newRow);
				}

                // The picker shows the doc_date of the first saved row, or today when nothing is
                // saved yet. SaveRec later writes this one date to every vendor.
                if (ds.Tables["OpenBal"].Rows.Count > 0)
                    dtpDate.Value = ConvertUtil.ConvertObjToDateTime(ds.Tables["OpenBal"].Rows[0]["doc_date"]);
                else
                    dtpDate.Value = System.DateTime.Today.Date;

				// Saved rows are matched to grid rows by cust_code. A saved row for a code missing
				// from the vendor list is ignored. If two saved rows share a code, the later one
				// wins.
				foreach(DataRow myRow in ds.Tables["OpenBal"].Rows)
				{
					DataRow[] foundRow;
					foundRow = dt.Select("cust_code = '"+myRow["cust_code"].ToString()+"'");

					if(foundRow.Length >0)
					{
						foundRow[0]["doc_date"] = myRow["doc_date"];
						foundRow[0]["trx_date"] = myRow["trx_date"];
						foundRow[0]["curr"] = myRow["curr"];
						foundRow[0]["rate"] = myRow["rate"];
                        foundRow[0]["open_bal"] = myRow["open_bal"];
                        foundRow[0]["transfer"] = ConvertUtil.ConvertObjToBool(myRow["transfer"]);
					}
				}

				// Rows are bound before their transfer flags are defaulted.
				ugBalance.DataSource = dt;

				DataRow myDataRow = null;
				foreach( DataRow row in dt.Select())
				{
					myDataRow = row;
					// A DBNull transfer becomes false, so the checkbox and the later Equals(true)
					// tests see a boolean.
					if(myDataRow["transfer"] == System.DBNull.Value)
					{
						myDataRow["transfer"] = false;
					}
                }

                // Count of vendor rows, including those without a balance.
                lblTotalRec.Text = dt.Rows.Count.ToString();
                return true;
			}
			catch(Exception er)
			{
                StdMsgBox.GeneralErr(er.TargetSite.ToString() + "\n" + er.Source + "\n" + er.Message, "Bank");
                return false;
			}

		}

        /// <summary>
        /// Opens HAPHdr and DMAPBoth with "top 0", which gives their columns but no rows.
        /// updateDMAPBoth and updateHAPHdr then add new rows, and UpdateAllTb inserts them. Returns
        /// false after a message on the first failure.
        /// </summary>
        private bool OpenUpdateTb()
        {
            bool flgResult = false;
            string sql;
            try
            {

                sql = "Select top 0 * From HAPHdr";
                APAdapter.SetHAPHdrAdapter();
                if (!ceSqlMethod.sqlFinance.OpenTable("HAPHdr", sql, ref ds, ref APAdapter.adHAPHdr)) { StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "HAPHdr"); return flgResult; }

                sql = "Select top 0 * From DMAPBoth ";
                APAdapter.SetDMAPBothAdapter();
                if (!ceSqlMethod.sqlFinance.OpenTable("DMAPBoth", sql, ref ds, ref APAdapter.adDMAPBoth)) { StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "DMAPBoth"); return flgResult; }

                flgResult = true;
            

            }
            catch (Exception er)
            {
                StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "OpenUpdateTb");
                flgResult = false;
            }
            return flgResult;
        }

        /// <summary>
        /// Loads every existing HAPHdr and DMAPBoth row under the opening-balance source into the
        /// separate tables HAPHdrEdit and DMAPBothEdit. It reuses the same two adapters, which the
        /// edit methods then write through.
        /// </summary>
        private bool OpenUpdateTbEdit()
        {
            bool flgResult = false;
            string sql;
            try
            {
                sql = "Select * From HAPHdr WHERE Source = '" + SqlText(DefaultAP.OpenBalSource) + "'";
                APAdapter.SetHAPHdrAdapter();
                if (!ceSqlMethod.sqlFinance.OpenTable("HAPHdrEdit", sql, ref ds, ref APAdapter.adHAPHdr)) { StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "HAPHdr"); return flgResult; }

                sql = "Select * From DMAPBoth WHERE Source = '" + SqlText(DefaultAP.OpenBalSource) + "'";
                APAdapter.SetDMAPBothAdapter();
                if (!ceSqlMethod.sqlFinance.OpenTable("DMAPBothEdit", sql, ref ds, ref APAdapter.adDMAPBoth)) { StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg, "DMAPBoth"); return flgResult; }

                flgResult = true;


            }
            catch (Exception er)
            {
                StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "OpenUpdateTb");
                flgResult = false;
            }
            return flgResult;
        }

        /// <summary>
        /// Copies the checkbox state into Select only for rows that are not transferred and have a
        /// nonzero balance. For example, a transferred row keeps its own Select value whether the
        /// box is checked or cleared.
        /// </summary>
        private void chkAll_CheckedChanged(object sender, System.EventArgs e)
        {
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in ugBalance.Rows)
            {
                if (!ConvertUtil.ConvertObjToBool(row.Cells["transfer"].Value) && ConvertUtil.ConvertObjToDouble(row.Cells["open_bal"].Value) != 0)
                    row.Cells["Select"].Value = chkAll.Checked;
            }
        }

        /// <summary>
        /// Detaches the shared transaction from the four adapters. It runs in the finally blocks
        /// after every transactional write.
        /// </summary>
        private void FreeTrans()
        {
            try
            {
                ComSqlUtil.FreeTrans(ref MasterAdapter.adOpenBal);
                ComSqlUtil.FreeTrans(ref MasterAdapter.adSource);
                ComSqlUtil.FreeTrans(ref APAdapter.adDMAPBoth);
                ComSqlUtil.FreeTrans(ref APAdapter.adHAPHdr);
            }
            catch (Exception er)
            {
                StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "FreeTrans");
            }
        }

        /// <summary>
        /// Starts one transaction on the finance connection and attaches it to the OpenBal, Source,
        /// HAPHdr and DMAPBoth adapters, so their updates commit or roll back together.
        /// </summary>
        private bool SetTrans()
        {
            bool flgResult = false;
            try
            {
                ceSqlMethod.sqlFinance.BeginTrans(); 
                ComSqlUtil.SetTrans(ref MasterAdapter.adOpenBal, ceSqlMethod.sqlFinance.GetTransaction, true, true, false);
                ComSqlUtil.SetTrans(ref MasterAdapter.adSource, ceSqlMethod.sqlFinance.GetTransaction, false, true, false);

                ComSqlUtil.SetTrans(ref APAdapter.adHAPHdr, ceSqlMethod.sqlFinance.GetTransaction, true, true, false);
                ComSqlUtil.SetTrans(ref APAdapter.adDMAPBoth, ceSqlMethod.sqlFinance.GetTransaction, true, true, false);
                flgResult = true;
            }
            catch (Exception er)
            {
                StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "SetTrans");
                flgResult = false;
            }
            return flgResult;
        }

        /// <summary>
        /// Writes four tables inside one transaction, then commits. OpenBal holds the new transfer
        /// flags, source and doc_no; Source is the master table; HAPHdr and DMAPBoth hold the new
        /// documents. The result is CommitTrans's return value, or false on any failed step.
        /// </summary>
        public bool UpdateAllTb()
        {
            bool flgResult = false;

            try
            {
                SetTrans();

                if (!ceSqlMethod.sqlFinance.UpdateTable("OpenBal", ref MasterAdapter.adOpenBal, ref ds))
                {
                    ceSqlMethod.sqlFinance.RollbackTrans();
                    StdMsgBox.UpdateError("OpenBal", ceSqlMethod.sqlFinance.GetErrorMsg);
                    return false;
                }

                // The Source table lives in MasterAdapter.ds rather than ds, but it is written in
                // the same transaction.
                if (!ceSqlMethod.sqlFinance.UpdateTable(MasterTBName.Source, ref MasterAdapter.adSource, ref MasterAdapter.ds))
                {
                    ceSqlMethod.sqlFinance.RollbackTrans();
                    StdMsgBox.UpdateError("OpenBal", ceSqlMethod.sqlFinance.GetErrorMsg);
                    return false;
                }

                if (!ceSqlMethod.sqlFinance.UpdateTable("HAPHdr", ref APAdapter.adHAPHdr, ref ds))
                {
                    StandardMsgBox.UpdateError("HAPHdr", ceSqlMethod.sqlFinance.GetErrorMsg);
                    return false;
                }

                if (!ceSqlMethod.sqlFinance.UpdateTable("DMAPBoth", ref APAdapter.adDMAPBoth, ref ds))
                {
                    StandardMsgBox.UpdateError("DMAPBoth", ceSqlMethod.sqlFinance.GetErrorMsg);
                    return false;
                }

                flgResult = ceSqlMethod.sqlFinance.CommitTrans();
            }
            catch (Exception er)
            {
                StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "UpdateAllTb");
                flgResult = false;
            }
            finally
            {
                // Runs on every exit, including the early returns, so the adapters never keep a
                // finished transaction.
                FreeTrans();
            }
            return flgResult;
        }

		#endregion

		#region button

		private void butSave_Click(object sender, System.EventArgs e)
		{
            if (SaveRec())
                StdMsgBox.SaveSuccess();
		}

		/// <summary>
		/// Copies each grid row into its OpenBal row, creating one when none exists. It saves
		/// OpenBal, and in edit mode it then adjusts the documents of selected transferred rows. It
		/// returns true only when it reaches the end.
		/// </summary>
		private bool SaveRec()
		{
			bool flgResult=false;
			DataRow myDataRow=null;
            DataRow[] getOpenBal = null;
            DataRow DataAR = null;

			try
			{
				DataRow[] drTemp = null;
				drTemp = dt.Select();

                // drTemp only supplies the count. Rows are read from dt by the same index, and
                // nothing is removed from dt here.
                for (int currentDataRowInDTCopyIsAt = 0; currentDataRowInDTCopyIsAt < drTemp.Length; currentDataRowInDTCopyIsAt++)
				{
                    myDataRow = dt.Rows[currentDataRowInDTCopyIsAt];

                    // At most one row is expected per branch, vendor and type; later steps use
                    // only the first match.
                    getOpenBal = ds.Tables["OpenBal"].Select("branch ='" + Profile.pBranch + "'AND cust_code = '" + myDataRow["cust_code"].ToString() + "' AND type = '" + sType + "'");

					// A null flag is set to false so the transferred check below reads a real
					// boolean.
					for(int i=0; i<getOpenBal.Length; i++)
					{
                        DataAR = getOpenBal[i];
                        if (DataAR["transfer"] == DBNull.Value)
						{
                            DataAR["transfer"] = false;
						}
					}
                    if (getOpenBal.Length > 0)
					{
                        // Outside edit mode, a balance already transferred is left exactly as
                        // saved; in edit mode it is rewritten with the grid amount.
                        if (!mblnEdit && ConvertUtil.ConvertObjToBool(getOpenBal[0]["transfer"]))
						{
							continue;
						}

                        DataAR = getOpenBal[0];
						
					}
					else
					{
                        // A new row gets the branch and today's date. The date is formatted with
                        // the system format and parsed back, so any part the format drops is lost.
                        // The row is added to the table only after all its fields are set.
                        DataAR = ds.Tables["OpenBal"].NewRow();
                        DataAR["branch"] = Profile.pBranch;
                        DataAR["trx_date"] = ConvertUtil.ConvertStrToDateTime(DateTime.Now.ToString(SystemSetting.DateFormat));
					}
					

                    // Formatting to day/month/year and parsing back strips the time of day from
                    // the picker value.
                    DataAR["doc_date"] = ConvertUtil.ConvertStrToDateTime(dtpDate.Value.ToString("dd/MMM/yyyy"));
                    DataAR["open_bal"] = myDataRow["open_bal"];

                    // Currency is always the default one. In single-currency mode the rate is 1.
                    // Otherwise it is the XRate Imprate for that currency, falling back to the
                    // grid's own rate when XRate has no row for it.
                    if (FinancialSetting.bSingleCurr)
					{
                        DataAR["curr"] = FinancialSetting.sDefaultCurr;
                        DataAR["rate"] = 1;
					}
					else
					{
                        DataAR["curr"] = FinancialSetting.sDefaultCurr;

						DataRow[] drCur = MasterAdapter.ds.Tables["XRate"].Select("Currency='"+FinancialSetting.sDefaultCurr+"'");
						if(drCur.Length>0)
						{
							DataAR["rate"] = drCur[0]["Imprate"];
						}
						else
						{
                            DataAR["rate"] = myDataRow["rate"];
						}
					}

                    DataAR["cust_code"] = myDataRow["cust_code"];
                    DataAR["type"] = sType;
                    // The grid row takes the saved date, currency and rate, which the transfer reads.
                    myDataRow["doc_date"] = DataAR["doc_date"];
                    myDataRow["curr"] = DataAR["curr"];
                    myDataRow["rate"] = DataAR["rate"];

                    DataAR["open_bal"] = myDataRow["open_bal"];
						
                    // Only new rows are added; a matched row was edited in place.
                    if(getOpenBal.Length==0)
                        ds.Tables["OpenBal"].Rows.Add(DataAR);
						
				}

                // A failure here is reported and stops the method, which then returns false.
                if (!ceSqlMethod.sqlFinance.UpdateTable("OpenBal", ref MasterAdapter.adOpenBal, ref ds))
				{
					StdMsgBox.UpdateError("OpenBal",ceSqlMethod.sqlFinance.GetErrorMsg);
					return false;
				}

				// Edit mode: push changed balances into the documents already created for
				// transferred vendors.
				if(mblnEdit)
				{
					if(!OpenUpdateTbEdit())
					{
						return flgResult;
					}

                    foreach (Infragistics.Win.UltraWinGrid.UltraGridRow ugrid02 in ugBalance.Rows)
					{
						// Only rows that are both selected and already transferred have documents
						// to adjust.
						if(ConvertUtil.ConvertObjToBool(ugrid02.Cells["Select"].Value) && ConvertUtil.ConvertObjToBool(ugrid02.Cells["transfer"].Value))
						{
							string strCode = ugrid02.Cells["cust_code"].Value.ToString();
							double dbl_bal = ConvertUtil.ConvertObjToDouble(ugrid02.Cells["open_bal"].Value);

							// Each call commits its own transaction, so when a later vendor fails,
							// the changes already committed for earlier vendors stay in the
							// database.
							if(!updateDMAPBothEdit(strCode,dbl_bal))
							{
								return flgResult;
							}
							if(!updateHAPHdrEdit(strCode,dbl_bal))
							{
								return flgResult;
							}
						}
					}
					// Re-reads OpenBal, Paid and the master tables into ds; the grid table dt is
					// not rebuilt.
					LoadTable();
				}

				// After any successful save, Update is enabled again, transferred rows are locked,
				// and edit mode ends.
				setButUpdate(true);
				setTransfer();
				mblnEdit = false;
				flgResult = true;
			}
			catch(Exception er)
			{
                StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "Save Record");
				flgResult = false;
			}

			return flgResult;
		}

		/// <summary>
		/// Checks the proposed document number for this branch, source and module. If the number is
		/// taken and no replacement is offered, it fails. If a replacement is offered, the user
		/// must accept it and doc is overwritten with it. On success doc holds the number to use.
		/// </summary>
		private bool ChkPrimary(string source , ref string doc)
		{
			bool flgResult=false;
			string sErrDocNo = "";
			bool flgUseProDoc=false;


			try
			{
				if(!SqlUtil.ChkDocNoPrimary(Profile.pBranch,source,doc,"","AP",ref sErrDocNo, ref flgUseProDoc))
				{
					StdMsgBox.GeneralInformation(SqlUtil.sErrMsg,"ChkDocNoPrimary"); return flgResult;
				}

				if(!flgUseProDoc)
				{
					if(sErrDocNo=="")
					{
						StdMsgBox.PrimaryKeyExist("Document No"); return flgResult;
					}
					else
						if(!StdMsgBox.UseNewDoc(sErrDocNo))return flgResult;
					doc = sErrDocNo;
				}
				flgResult = true;
			}
			catch(Exception er)
			{
				StdMsgBox.GeneralErr(er.Source+"\n"+er.Message,"ChkPrimary");
				flgResult = false;
			}
			return flgResult;
		}

		/// <summary>
		/// SaveRec runs first so OpenBal holds the grid's current amounts before the transfer. Its
		/// result does not stop UpdateRec.
		/// </summary>
		private void butUpdate_Click(object sender, System.EventArgs e)
        {
            if(System.Windows.Forms.DialogResult.No == StandardMsgBox.GeneralQuestion("Do you want to update this record?", "Save Confirmation"))
                return;

            SaveRec();

            if (UpdateRec())
            {
                StdMsgBox.GeneralInformation("Updated Success......", "Message");
            }
		}

        /// <summary>
        /// The transfer needs a configured opening-balance source. An empty setting stops it with a
        /// message.
        /// </summary>
        private bool ChkValidate()
        {
            if (DefaultAP.OpenBalSource == "")
            {
                StdMsgBox.GeneralInformation("Please set the customer opening balance source first.", "Message"); 
                return false;
            }
            else
                return true;
        }

		/// <summary>
		/// Each selected row that is not yet transferred and has a nonzero balance gets a new
		/// document number. It is checked with ChkPrimary and receives one DMAPBoth row and one
		/// HAPHdr row, and its OpenBal row is flagged. All the rows are then written through
		/// UpdateAllTb.
		/// </summary>
		private bool UpdateRec()
		{
            bool Result = false;
            DataTable dtOpenBalSaved = null;

            try
            {
                if (!ChkValidate()) return Result;

                #region UpdateAll

                if (!OpenUpdateTb())
                {
                    return Result;
                }
                // Snapshot taken before any flags change. The finally block uses it to undo the
                // in-memory flags when the transfer does not commit.
                dtOpenBalSaved = ds.Tables["OpenBal"].Copy();

                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow grid in ugBalance.Rows)
                {
                    if (ConvertUtil.ConvertObjToBool(grid.Cells["Select"].Value))
                    {
                        System.Data.DataRow[] foundRow;

                        // Skips vendors whose OpenBal row is already flagged as transferred.
                        foundRow = ds.Tables["OpenBal"].Select("branch = '"+Profile.pBranch+"' and cust_code = '"+ grid.Cells["cust_code"].Value.ToString() +"' and  type = '"+sType+"' and transfer = 1");

                        if (foundRow.Length > 0)
                        {
                            continue;
                        }

                        double dblCredit = ConvertUtil.ConvertObjToDouble(grid.Cells["open_bal"].Value);
                        // A zero balance creates no document. For example, a selected row with
                        // open_bal 0 is passed over silently.
                        if (dblCredit == 0)
                            continue;

                        string pstrNewDocNo = "";
                        string source = "";
                        source = DefaultAP.OpenBalSource;

                        // A failure here only shows a message; ChkPrimary still checks whatever
                        // number pstrNewDocNo holds.
                        if(!SqlUtil.GetNewDocNo(ref pstrNewDocNo,DefaultAP.OpenBalSource))
                            StdMsgBox.GeneralInformation(SqlUtil.sErrMsg,"GetNewDoc");
                            
                        if (!ChkPrimary(source, ref pstrNewDocNo))
                            return Result;	
                        

                        if (!updateDMAPBoth(grid,source,pstrNewDocNo))
                            return Result;
                        if (!updateHAPHdr(grid,source,pstrNewDocNo))
                            return Result;
                    }
                }

                #endregion

                // Assigning Result lets the finally block see whether the write succeeded.
                return Result = UpdateAllTb();
            }
            catch (Exception er)
            {
                StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "Start Transfer");
                return false;
            }
            finally
            {
                // Runs on failure and on exceptions, so OpenBal in memory does not claim a
                // transfer that was never committed.
                if (!Result && dtOpenBalSaved != null)
                    RestoreTransferFlags(ds.Tables["OpenBal"], dtOpenBalSaved);
            }

		}

        /// <summary>
        /// Copies transfer, source and doc_no back by row position. This lines up because UpdateRec
        /// adds and removes no OpenBal rows between the snapshot and the restore. The loop stops at
        /// the shorter of the two tables.
        /// </summary>
        private static void RestoreTransferFlags(DataTable target, DataTable saved)
        {
            for (int i = 0; i < target.Rows.Count && i < saved.Rows.Count; i++)
            {
                target.Rows[i]["transfer"] = saved.Rows[i]["transfer"];
                target.Rows[i]["source"] = saved.Rows[i]["source"];
                target.Rows[i]["doc_no"] = saved.Rows[i]["doc_no"];
            }
        }

        /// <summary>
        /// Adds one DMAPBoth document for the grid row with zero note and paid amounts. It then
        /// flags every OpenBal row of this vendor and type as transferred with the given source and
        /// number. Returns false after a message if anything throws.
        /// </summary>
        private bool updateDMAPBoth(Infragistics.Win.UltraWinGrid.UltraGridRow grid, string source, string doc)
        {
            bool flgResult = false;
            DataRow DR = null;
            try
            {

                DR = ds.Tables["DMAPBoth"].NewRow();
                DR["branch"] = Profile.pBranch;
                DR["trx_date"] = ConvertUtil.ConvertStrToDateTime(System.DateTime.Now.ToString(SystemSetting.DateFormat));
                DR["batch_no"] = "999";
                DR["doc_type"] = "I";
                DR["fr_module"] = "AP";
                DR["source"] = source;
                DR["doc_no"] = doc;
                // doc_date comes from the grid row, which SaveRec set from the picker before the
                // transfer.
                DR["doc_date"] = ConvertUtil.ConvertObjToDateTime(grid.Cells["doc_date"].Value);
                DR["vendor"] = grid.Cells["cust_code"].Value;
                // In multi-currency mode the currency and rate come from the grid row, which
                // SaveRec filled from the saved OpenBal row.
                if (FinancialSetting.bSingleCurr)
                {
                    DR["currency"] = FinancialSetting.sDefaultCurr;
                    DR["rate"] = 1;
                }
                else
                {
                    DR["currency"] = grid.Cells["curr"].Value;
                    DR["rate"] = grid.Cells["rate"].Value;
                }

                DR["amount"] = grid.Cells["open_bal"].Value;
                DR["note_amt"] = 0;
                DR["paid_amt"] = 0;
                DR["paid"] = false;
                DR["dm_posted"] = 0;
                DR["ap_posted"] = 1;
                DR["status"] = "A";
                ds.Tables["DMAPBoth"].Rows.Add(DR);

                DataRow[] foundRow = null; DataRow myRow = null;
                // This filter has no transfer condition, so every OpenBal row for the vendor and
                // type is marked.
                foundRow = ds.Tables["OpenBal"].Select("branch = '" + Profile.pBranch + "' and cust_code = '" + grid.Cells["cust_code"].Value.ToString() + "' and  type = '" + sType + "' ");

                for (int i = 0; i < foundRow.Length; i++)
                {
                    myRow = foundRow[i];

                    myRow["transfer"] = true;
                    myRow["source"] = source;
                    myRow["doc_no"] = doc;
                }

                flgResult = true;
            }
            catch (Exception er)
            {
                StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "DMAPBoth");
                flgResult = false;
            }
            return flgResult;
        }

        /// <summary>
        /// Adds the matching HAPHdr header with the same branch, source, number, dates, vendor and
        /// amount as the DMAPBoth row. This table names its currency column curr, and the current
        /// user goes into created_by.
        /// </summary>
        private bool updateHAPHdr(Infragistics.Win.UltraWinGrid.UltraGridRow grid, string source, string doc)
        {
            bool flgResult = false;
            DataRow DR = null;
            try
            {
                DR = ds.Tables["HAPHdr"].NewRow();
                DR["branch"] = Profile.pBranch;
                DR["trx_date"] = ConvertUtil.ConvertStrToDateTime(System.DateTime.Now.ToString(SystemSetting.DateFormat));
                DR["batch_no"] = "999";
                DR["doc_type"] = "I";
                DR["fr_module"] = "AP";
                DR["source"] = source;
                DR["doc_no"] = doc;
                DR["doc_date"] = ConvertUtil.ConvertObjToDateTime(grid.Cells["doc_date"].Value);
                DR["vendor"] = grid.Cells["cust_code"].Value;

                DR["curr"] = FinancialSetting.bSingleCurr ? FinancialSetting.sDefaultCurr : grid.Cells["curr"].Value.ToString();
                // In multi-currency mode the rate is read from the cell's text and parsed, rather
                // than taken as a number.
                DR["rate"] = FinancialSetting.bSingleCurr ? 1 : ConvertUtil.ConvertStrToDouble(grid.Cells["rate"].Value.ToString());

                DR["amount"] = grid.Cells["open_bal"].Value;
                DR["created_by"] = Profile.pUser;
                DR["paid_amt"] = 0;
                DR["po_related"] = 0;

                ds.Tables["HAPHdr"].Rows.Add(DR);

                flgResult = true;
            }
            catch (Exception er)
            {
                StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "HAPHdr");
                flgResult = false;
            }
            return flgResult;
        }

		#endregion

        #region uGrid

        /// <summary>
        /// Hides doc_date and inserts an unbound Select column first, defaulting to false, then
        /// sets captions and widths. The lock loop near the end overrides every earlier activation,
        /// leaving only Select and open_bal editable.
        /// </summary>
        private void ugBalance_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            ugBalance.DisplayLayout.Bands[0].Columns["doc_date"].Hidden = true;

            ugBalance.DisplayLayout.Bands[0].Columns.Insert(0, "Select");
            ugBalance.DisplayLayout.Bands[0].Columns["Select"].DataType = System.Type.GetType("System.Boolean");
            ugBalance.DisplayLayout.Bands[0].Columns["Select"].DefaultCellValue = false;

            ugBalance.DisplayLayout.Bands[0].Columns["cust_code"].Width = 80;
            ugBalance.DisplayLayout.Bands[0].Columns["cust_code"].Header.Caption = "Vendor";
            ugBalance.DisplayLayout.Bands[0].Columns["cust_code"].CellActivation = Activation.NoEdit;

            ugBalance.DisplayLayout.Bands[0].Columns["name"].Width = 100;
            ugBalance.DisplayLayout.Bands[0].Columns["name"].Header.Caption = "Name";
            ugBalance.DisplayLayout.Bands[0].Columns["name"].CellActivation = Activation.NoEdit;

            ugBalance.DisplayLayout.Bands[0].Columns["trx_date"].Width = 80;
            ugBalance.DisplayLayout.Bands[0].Columns["trx_date"].Header.Caption = "Trx Date";
            ugBalance.DisplayLayout.Bands[0].Columns["trx_date"].Format = SystemSetting.DateFormat;

            ugBalance.DisplayLayout.Bands[0].Columns["open_bal"].Header.Caption = "Open Balance";
            ugBalance.DisplayLayout.Bands[0].Columns["open_bal"].Width = 80;
            ugBalance.DisplayLayout.Bands[0].Columns["open_bal"].CellDisplayStyle = Infragistics.Win.UltraWinGrid.CellDisplayStyle.Default;
            ugBalance.DisplayLayout.Bands[0].Columns["open_bal"].Format = FinancialSetting.AmountFormat;
            ugBalance.DisplayLayout.Bands[0].Columns["open_bal"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

            ugBalance.DisplayLayout.Bands[0].Columns["transfer"].Width = 30;
            ugBalance.DisplayLayout.Bands[0].Columns["transfer"].Header.Caption = "Transfer";

            // With a single currency, curr and rate are hidden, because SaveRec fixes them to the
            // default currency and rate 1.
            if (FinancialSetting.bSingleCurr)
            {
                ugBalance.DisplayLayout.Bands[0].Columns["curr"].Hidden = true;
                ugBalance.DisplayLayout.Bands[0].Columns["rate"].Hidden = true;
            }
            else
            {
                ugBalance.DisplayLayout.Bands[0].Columns["curr"].Header.Caption = "Curr";
                ugBalance.DisplayLayout.Bands[0].Columns["curr"].Width = 30;
                ugBalance.DisplayLayout.Bands[0].Columns["curr"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
                ugBalance.DisplayLayout.Bands[0].Columns["curr"].CellActivation = Activation.NoEdit;
                UWinGridUtil.SetUColRateFormat(ugBalance.DisplayLayout.Bands[0].Columns["rate"], "Rate", 80);
            }

            // Must follow the per-column settings above, and must come before the two unlocks
            // below.
            for (int i = 0; i < ugBalance.DisplayLayout.Bands[0].Columns.Count; i++)
                ugBalance.DisplayLayout.Bands[0].Columns[i].CellActivation = Activation.NoEdit;
            ugBalance.DisplayLayout.Bands[0].Columns["Select"].CellActivation = Activation.AllowEdit;
            ugBalance.DisplayLayout.Bands[0].Columns["open_bal"].CellActivation = Activation.AllowEdit;
        }

        private void butExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Ignores the row in the event arguments and rescans every row on each call. Any row
        /// already transferred has its transfer and Select cells locked.
        /// </summary>
        private void ugBalance_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
			foreach (Infragistics.Win.UltraWinGrid.UltraGridRow gridRow in ugBalance.Rows)
			{
                if (gridRow.Cells["transfer"].Value.Equals(true))
                {
                    gridRow.Cells["transfer"].Activation = Activation.NoEdit; 
                    gridRow.Cells["select"].Activation = Activation.NoEdit;
                }
			}
        }
		#endregion
	
		/// <summary>
		/// Builds a report data set from a copy of ds, so the live tables are untouched. Rows with
		/// a null or zero balance are dropped, the remainder is ordered by grid row, and the Vendor
		/// table is added before the Crystal report is shown. Errors only show a message.
		/// </summary>
		private void butPrint_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Copy dataset
				DataSet dsCopy = ds.Copy();
				DataSet dsCopy02 = new DataSet();

				// Copied before the deletions below, so this copy still holds every OpenBal row
				// until its rows are cleared.
				dsCopy02 = dsCopy.Copy();
				foreach(DataRow dr in dsCopy.Tables["OpenBal"].Rows)
			    {
                    if (dr["open_bal"] == DBNull.Value)
                    {
                        dr.Delete();
                    }
				    else if(ConvertUtil.ConvertObjToDouble(dr["open_bal"]) == 0)
				    {
				        dr.Delete();
				    }
				}

				// When the copy has no OpenBal table, one is built with the columns the report
				// reads. Otherwise its rows are cleared so only the filtered rows are copied back
				// in.
				if(!dsCopy02.Tables.Contains("OpenBal"))
				{
					dsCopy02.Tables.Add("OpenBal");
					dsCopy02.Tables["OpenBal"].Columns.Add("branch");
					dsCopy02.Tables["OpenBal"].Columns.Add("type");
					dsCopy02.Tables["OpenBal"].Columns.Add("cust_code");
					dsCopy02.Tables["OpenBal"].Columns.Add("source");
					dsCopy02.Tables["OpenBal"].Columns.Add("doc_no");
					dsCopy02.Tables["OpenBal"].Columns.Add("trx_date", System.Type.GetType("System.DateTime"));
					dsCopy02.Tables["OpenBal"].Columns.Add("doc_date", System.Type.GetType("System.DateTime"));
					dsCopy02.Tables["OpenBal"].Columns.Add("curr");
					dsCopy02.Tables["OpenBal"].Columns.Add("rate", System.Type.GetType("System.Double"));
					dsCopy02.Tables["OpenBal"].Columns.Add("open_bal", System.Type.GetType("System.Double"));
					dsCopy02.Tables["OpenBal"].Columns.Add("transfer", System.Type.GetType("System.Boolean"));
				}
				else
					dsCopy02.Tables["OpenBal"].Rows.Clear();
			
				int ii=0;

				for(ii=0;ii<ugBalance.Rows.Count;ii++)
				{
					string strCode = ugBalance.Rows[ii].Cells["cust_code"].Value.ToString();
					// Select skips the rows deleted above, so vendors with a zero or empty balance
					// are left out.
					DataRow[] drCopy = dsCopy.Tables["OpenBal"].Select("cust_code = '"+strCode+"'");
					for(int i=0;i<drCopy.Length;i++)
					{
						DataRow dr=dsCopy02.Tables["OpenBal"].NewRow();
                        dr["branch"] = drCopy[i]["branch"];
                        dr["type"] = drCopy[i]["type"];
                        dr["cust_code"] = drCopy[i]["cust_code"];
                        dr["source"] = drCopy[i]["source"];
                        dr["doc_no"] = drCopy[i]["doc_no"];
                        dr["trx_date"] = drCopy[i]["trx_date"];
                        dr["doc_date"] = drCopy[i]["doc_date"];
                        dr["curr"] = drCopy[i]["curr"];
                        dr["rate"] = drCopy[i]["rate"];
                        dr["open_bal"] = drCopy[i]["open_bal"];
                        dr["transfer"] = drCopy[i]["transfer"];
						dsCopy02.Tables["OpenBal"].Rows.Add(dr);	
					}
			
				}
				// Marks the copied rows as unchanged before they are handed to the report.
				dsCopy02.AcceptChanges();
		
				rptTitle = "Vendor Opening Balance";
				// Adds the Vendor table to the copy; if that fails, nothing is printed and no
				// message is shown here.
				if(!MasterOpenTb.Vendor(Profile.pBranch, ref dsCopy02))
				{
					return; 
				}

				oRpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

				// Load report
                string pstrPath = AppDomain.CurrentDomain.BaseDirectory + @"Reports\AP\RptOpenBalVen.rpt";
				oRpt.Load(pstrPath);

				// Set Report Data Source
				oRpt.SetDataSource(dsCopy02);
                // Wrapped in single quotes so the formula sees the user as a string literal.
                oRpt.DataDefinition.FormulaFields["User"].Text = "'"+Profile.pUser+"'";
				// Print Report
				APRptMaster.fMdi = this;
				APRptMaster.ShowReport(this.rptTitle,oRpt,false);
			}
			catch(Exception er)
			{
                StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "Message");
			}
		}

        #region ColorChange
        /// <summary>
        /// Outside edit mode, any cell change on a transferred row is cancelled with a message; in
        /// edit mode the change goes through.
        /// </summary>
        private void ugBalance_BeforeCellUpdate(object sender, Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventArgs e)
		{
            if (!mblnEdit)
            {
                if (ConvertUtil.ConvertObjToBool(e.Cell.Row.Cells["transfer"].Value))
                {
                    StdMsgBox.GeneralInformation("This opening balance has been transfered. Cannot change.", "Information");
                    e.Cancel = true;
                }
            }
		}

		private void setButUpdate(bool bEnable)
		{
			butUpdate.Enabled = bEnable;
		}

		/// <summary>
		/// Locks the transfer and Select cells of transferred rows. It is called after a save to
		/// undo what setTransferEdit opened.
		/// </summary>
		private void setTransfer()
		{
			foreach (Infragistics.Win.UltraWinGrid.UltraGridRow gridRow in ugBalance.Rows)
			{
				if(gridRow.Cells["transfer"].Value.Equals(true))
				{
					gridRow.Cells["transfer"].Activation = Activation.NoEdit; 
					gridRow.Cells["select"].Activation = Activation.NoEdit;
				}
			}
		}

		/// <summary>
		/// Same scan as setTransfer, but it leaves Select editable on transferred rows so the user
		/// can choose which ones to adjust.
		/// </summary>
		private void setTransferEdit()
		{
			foreach (Infragistics.Win.UltraWinGrid.UltraGridRow gridRow in ugBalance.Rows)
			{
				if(gridRow.Cells["transfer"].Value.Equals(true))
				{
					gridRow.Cells["transfer"].Activation = Activation.NoEdit; 
					gridRow.Cells["select"].Activation = Activation.AllowEdit;
				}
			}
		}

		/// <summary>
		/// Update is disabled while editing, so no new transfer can start until a save ends edit
		/// mode.
		/// </summary>
		private void butEdit_Click(object sender, System.EventArgs e)
		{
			setButUpdate(false);
			setTransferEdit();
			mblnEdit = true;
		}

		/// <summary>
		/// Sets the vendor's balance on the first matching DMAPBothEdit row and commits that
		/// change. It then sets the first matching OpenBal row's open_bal and commits that in a
		/// second transaction. Returns false after a message if either write fails or anything
		/// throws.
		/// </summary>
		private bool updateDMAPBothEdit(string pstr_cust, double pdbl_bal)
		{
			bool flgResult = false;
			DataRow[] foundRow = null;

			try
			{
				// Only the first matching document is changed; if none match, the update still
				// runs and writes nothing for this vendor.
				foundRow = ds.Tables["DMAPBothEdit"].Select("branch = '" + Profile.pBranch + "' AND Vendor = '" + pstr_cust + "' AND Source = '" + DefaultAP.OpenBalSource + "'");
				if (foundRow.Length > 0) 
				{ 
					foundRow[0]["amount"] = pdbl_bal;
				}
				SetTrans();
				if(!ceSqlMethod.sqlFinance.UpdateTable("DMAPBothEdit", ref APAdapter.adDMAPBoth , ref ds))
				{
					StandardMsgBox.UpdateError("DMAPBoth",ceSqlMethod.sqlFinance.GetErrorMsg);
					return false;
				}
				flgResult = ceSqlMethod.sqlFinance.CommitTrans();

				foundRow = ds.Tables["OpenBal"].Select("cust_code = '" + pstr_cust + "' AND Source = '" + DefaultAR.OpenBalSource + "'");
				if(foundRow.Length > 0 ) 
				{ 	
					foundRow[0]["open_bal"] = pdbl_bal;
				}
				SetTrans();
				if(!ceSqlMethod.sqlFinance.UpdateTable("OpenBal", ref MasterAdapter.adOpenBal , ref ds))
				{
					ceSqlMethod.sqlFinance.RollbackTrans();
					StdMsgBox.UpdateError("OpenBal",ceSqlMethod.sqlFinance.GetErrorMsg);
					return false;
				}
				flgResult = ceSqlMethod.sqlFinance.CommitTrans();
			}
			catch(Exception er)
			{
				StdMsgBox.GeneralErr(er.Source + "\n" + er.Message,"UpdateAllTb");
				flgResult = false;
			}

			finally
			{
				FreeTrans();
			}

			return flgResult;
		}

		/// <summary>
		/// Same as the DMAPBoth step but for the HAPHdrEdit header row, in its own transaction.
		/// </summary>
		private bool updateHAPHdrEdit(string pstr_cust, double pdbl_bal)
		{
			bool flgResult = false;
			DataRow[] foundRow = null;

			try
			{
				foundRow = ds.Tables["HAPHdrEdit"].Select("branch = '" + Profile.pBranch + "' AND Vendor = '" + pstr_cust+ "' AND Source = '" + DefaultAP.OpenBalSource + "'");
				if (foundRow.Length > 0) 
				{ 
					foundRow[0]["amount"] = pdbl_bal;
				}
				SetTrans();
				if(!ceSqlMethod.sqlFinance.UpdateTable("HAPHdrEdit", ref APAdapter.adHAPHdr , ref ds))
				{
					StandardMsgBox.UpdateError("HAPHdr",ceSqlMethod.sqlFinance.GetErrorMsg);
					return false;
				}
				flgResult = ceSqlMethod.sqlFinance.CommitTrans();
			}
			catch(Exception er)
			{
				StdMsgBox.GeneralErr(er.Source + "\n" + er.Message,"UpdateAllTb");
				flgResult = false;
			}

			finally
			{
				FreeTrans();
			}

			return flgResult;
		}
		#endregion

		/// <summary>
		/// In edit mode a balance may not drop below what has already been settled on the vendor's
		/// opening document. For example, note_amt 30 plus paid_amt 20 gives 50, so entering 40
		/// shows a message and restores the cell's original value.
		/// </summary>
		private void ugBalance_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			if(mblnEdit)
			{
				// Paid 内容
                DataRow[] foundRow = ds.Tables["Paid"].Select("Vendor = '" + e.Cell.Row.Cells["cust_code"].Value + "'");
			
				// Paid 内容 > 0
				if(foundRow.Length > 0)
				{
					double dbl_empty = Convert.ToDouble(foundRow[0]["note_amt"]) + Convert.ToDouble(foundRow[0]["paid_amt"]);
					if(dbl_empty > 0)
					{
						if(System.Convert.ToDouble(e.Cell.Row.Cells["open_bal"].Text) < dbl_empty)
						{
							StdMsgBox.GeneralInformation("This opening balance could not less than " + dbl_empty + "\nCannot change.","Information");
                            e.Cell.Value = e.Cell.OriginalValue;
						}
					}
				}
			}
		}
	}
}
