/*
 * Shows one purchase request read-only: the load handler styles the item grid, then GetPR fills a
 * shared DataSet with user, header and item tables and stops at the first load that fails. LoadRec
 * copies the first header row into the text boxes before the item table is bound to the grid, and
 * binding raises the layout handler that hides key columns and formats the rest. New and View
 * Detail both close this window and open the editable request form, with empty keys or with this
 * request's keys.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap.PR
{
	/// <summary>
	/// Read-only summary of one purchase request, identified by branch, source and doc number, with
	/// its item lines in a grid.
	/// </summary>
	public class frmSumPR : System.Windows.Forms.Form
	{
		#region constant
		#endregion
		
		#region windows form designer generated
		private System.Windows.Forms.TextBox txtSource;
		private System.Windows.Forms.TextBox txtDoc;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtApplyBy;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox txtApplyOn;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox txtRequiredOn;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtCond;
		private System.Windows.Forms.TextBox txtRemark;
		private System.Windows.Forms.Label label8;
		private Infragistics.Win.Misc.UltraButton butDetail;
		private Infragistics.Win.Misc.UltraButton butNew;
		private Infragistics.Win.UltraWinGrid.UltraGrid ugItm;
		private Infragistics.Win.Misc.UltraButton butClose;
		#endregion
		
		#region local variable
		/// <summary>
		/// Shared by GetPR and LoadRec: OpenTable gets it by reference and adds tables named User,
		/// PRHdr and PRItm, which LoadRec and the grid binding then read by name.
		/// </summary>
		private System.Data.DataSet ds = new DataSet();
		/// <summary>
		/// Besides feeding the queries, these keys are passed unchanged to the request form when
		/// View Detail is clicked.
		/// </summary>
		private string sBranch ="";
		private string sSource ="";
		private string sDoc ="";

		private System.ComponentModel.Container components = null;
		#endregion
		
		#region constructor and destructor
		public frmSumPR()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// These three keys drive every query in GetPR. The parameterless constructor leaves them
		/// empty.
		/// </summary>
		public frmSumPR(string branch, string source, string doc)
		{
			sBranch = branch;
			sSource = source;
			sDoc = doc; 
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are disposed only on an explicit Dispose, not during finalization;
			// the base call always runs.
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

		
		private void InitializeComponent()
		{
			this.txtSource = new System.Windows.Forms.TextBox();
			this.txtDoc = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.txtApplyBy = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.txtApplyOn = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.txtRequiredOn = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtCond = new System.Windows.Forms.TextBox();
			this.txtRemark = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.butDetail = new Infragistics.Win.Misc.UltraButton();
			this.butNew = new Infragistics.Win.Misc.UltraButton();
			this.ugItm = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.butClose = new Infragistics.Win.Misc.UltraButton();
			((System.ComponentModel.ISupportInitialize)(this.ugItm)).BeginInit();
			this.SuspendLayout();
			// 
			// txtSource
			// 
			this.txtSource.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.txtSource.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtSource.Location = new System.Drawing.Point(64, 13);
			this.txtSource.MaxLength = 3;
			this.txtSource.Name = "txtSource";
			this.txtSource.Size = new System.Drawing.Size(32, 13);
			this.txtSource.TabIndex = 4;
			this.txtSource.Text = "";
			// 
			// txtDoc
			// 
			this.txtDoc.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.txtDoc.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtDoc.Location = new System.Drawing.Point(104, 13);
			this.txtDoc.MaxLength = 20;
			this.txtDoc.Name = "txtDoc";
			this.txtDoc.ReadOnly = true;
			this.txtDoc.Size = new System.Drawing.Size(104, 13);
			this.txtDoc.TabIndex = 6;
			this.txtDoc.Text = "";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(0, 8);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 21);
			this.label6.TabIndex = 143;
			this.label6.Text = "Source ";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(216, 14);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(64, 16);
			this.label9.TabIndex = 145;
			this.label9.Text = "Apply By";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtApplyBy
			// 
			this.txtApplyBy.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.txtApplyBy.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtApplyBy.Location = new System.Drawing.Point(288, 16);
			this.txtApplyBy.MaxLength = 3;
			this.txtApplyBy.Name = "txtApplyBy";
			this.txtApplyBy.ReadOnly = true;
			this.txtApplyBy.Size = new System.Drawing.Size(104, 13);
			this.txtApplyBy.TabIndex = 144;
			this.txtApplyBy.Text = "";
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(224, 32);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(56, 16);
			this.label10.TabIndex = 147;
			this.label10.Text = "Apply On";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtApplyOn
			// 
			this.txtApplyOn.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.txtApplyOn.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtApplyOn.Location = new System.Drawing.Point(288, 34);
			this.txtApplyOn.MaxLength = 3;
			this.txtApplyOn.Name = "txtApplyOn";
			this.txtApplyOn.ReadOnly = true;
			this.txtApplyOn.Size = new System.Drawing.Size(104, 13);
			this.txtApplyOn.TabIndex = 146;
			this.txtApplyOn.Text = "";
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(208, 50);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(72, 16);
			this.label11.TabIndex = 149;
			this.label11.Text = "Required On";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtRequiredOn
			// 
			this.txtRequiredOn.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.txtRequiredOn.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtRequiredOn.Location = new System.Drawing.Point(288, 53);
			this.txtRequiredOn.MaxLength = 3;
			this.txtRequiredOn.Name = "txtRequiredOn";
			this.txtRequiredOn.ReadOnly = true;
			this.txtRequiredOn.Size = new System.Drawing.Size(104, 13);
			this.txtRequiredOn.TabIndex = 148;
			this.txtRequiredOn.Text = "";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(0, 26);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(56, 21);
			this.label7.TabIndex = 150;
			this.label7.Text = "Condition";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtCond
			// 
			this.txtCond.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.txtCond.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtCond.Location = new System.Drawing.Point(64, 32);
			this.txtCond.MaxLength = 3;
			this.txtCond.Name = "txtCond";
			this.txtCond.ReadOnly = true;
			this.txtCond.Size = new System.Drawing.Size(144, 13);
			this.txtCond.TabIndex = 151;
			this.txtCond.Text = "";
			// 
			// txtRemark
			// 
			this.txtRemark.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.txtRemark.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtRemark.Location = new System.Drawing.Point(64, 50);
			this.txtRemark.MaxLength = 3;
			this.txtRemark.Multiline = true;
			this.txtRemark.Name = "txtRemark";
			this.txtRemark.ReadOnly = true;
			this.txtRemark.Size = new System.Drawing.Size(144, 24);
			this.txtRemark.TabIndex = 153;
			this.txtRemark.Text = "";
			// 
			// label8
			// 
            this.label8.Location = new System.Drawing.Point(0, 46);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(56, 16);
			this.label8.TabIndex = 152;
			this.label8.Text = "Remark";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// butDetail
			// 
			this.butDetail.BackColor = System.Drawing.SystemColors.Control;
			this.butDetail.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
			this.butDetail.Location = new System.Drawing.Point(208, 184);
			this.butDetail.Name = "butDetail";
			this.butDetail.Size = new System.Drawing.Size(88, 23);
			this.butDetail.TabIndex = 154;
			this.butDetail.Text = "View Detail";
			this.butDetail.Click += new System.EventHandler(this.butDetail_Click);
			// 
			// butNew
			// 
			this.butNew.BackColor = System.Drawing.SystemColors.Control;
			this.butNew.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
			this.butNew.Location = new System.Drawing.Point(112, 184);
			this.butNew.Name = "butNew";
			this.butNew.Size = new System.Drawing.Size(88, 23);
			this.butNew.TabIndex = 155;
			this.butNew.Text = "New";
			this.butNew.Click += new System.EventHandler(this.butNew_Click);
			// 
			// ugItm
			// 
			this.ugItm.Cursor = System.Windows.Forms.Cursors.Default;
			this.ugItm.Location = new System.Drawing.Point(8, 80);
			this.ugItm.Name = "ugItm";
			this.ugItm.Size = new System.Drawing.Size(384, 96);
			this.ugItm.TabIndex = 156;
			this.ugItm.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugItm_InitializeLayout);
			// 
			// butClose
			// 
			this.butClose.BackColor = System.Drawing.SystemColors.Control;
			this.butClose.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
			this.butClose.Location = new System.Drawing.Point(304, 184);
			this.butClose.Name = "butClose";
			this.butClose.Size = new System.Drawing.Size(88, 23);
			this.butClose.TabIndex = 157;
			this.butClose.Text = "Close";
			this.butClose.Click += new System.EventHandler(this.butClose_Click);
			// 
			// frmSumPR
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(402, 213);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.butClose,
																		  this.ugItm,
																		  this.butNew,
																		  this.butDetail,
																		  this.txtRemark,
																		  this.label8,
																		  this.txtCond,
																		  this.label7,
																		  this.label11,
																		  this.txtRequiredOn,
																		  this.label10,
																		  this.txtApplyOn,
																		  this.label9,
																		  this.txtApplyBy,
																		  this.label6,
																		  this.txtDoc,
																		  this.txtSource});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MinimizeBox = false;
			this.Name = "frmSumPR";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.frmSumPR_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ugItm)).EndInit();
            this.ResumeLayout(false);

		}

		#region Load
		/// <summary>
		/// A failure during load is reported in a message box, and the window still opens.
		/// </summary>
		private void frmSumPR_Load(object sender, System.EventArgs e)
		{
			try
			{
				// The shared grid setup is applied before GetPR binds data, so it is in place when
				// the layout handler fires.
				SetUI();
				GetPR();
			}
			catch (Exception ex)
			{
				// GetPR catches its own exceptions, so this handler mostly sees failures from
				// SetUI.
				ra.ce.common.StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message,"FormLoad");

			}
		}
		private void SetUI()
		{
			common.StandardUI.SetUGrid(ref ugItm);
		}
		/// <summary>
		/// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'Neil
		/// becomes O''Neil. Null becomes an empty string.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}
		private void GetPR()
		{
			string sql ="";
			try
			{	
				// load all user
				sql = "Select * from user_login";
				// Each OpenTable fills a named table in the shared ds. If any load fails, the
				// method returns early and the grid is never bound.
				if(!ceSqlMethod.sqlMaster.OpenTable("User", sql, ref ds))
				{
					ra.ce.common.StdMsgBox.GeneralInfo(ceSqlMethod.sqlFinance.GetErrorMsg);
					return;
				}
				
				
				// load data from database
				sql ="Select * from PRHdr where branch = '" + SqlText(sBranch) 
					+ "' and source = '" + SqlText(sSource) 
					+ "' and doc_no = '" + SqlText(sDoc)
					+ "'";
				// Every value in the WHERE clause goes through SqlText, so a key holding a quote
				// such as O'Neil still forms a valid literal.
				if(!ceSqlMethod.sqlFinance.OpenTable("PRHdr", sql, ref ds))
				{
					ra.ce.common.StdMsgBox.GeneralInfo(ceSqlMethod.sqlFinance.GetErrorMsg);
					return;
				}
				// Ordering by line_no keeps the grid rows in the request's line order.
				sql ="Select * from PRItm where branch = '" + SqlText(sBranch) 
					+ "' and source = '" + SqlText(sSource) 
					+ "' and doc_no = '" + SqlText(sDoc)
					+ "' order by line_no";
				if(!ceSqlMethod.sqlFinance.OpenTable("PRItm", sql, ref ds))
				{
					ra.ce.common.StdMsgBox.GeneralInfo(ceSqlMethod.sqlFinance.GetErrorMsg);
					return;
				}
				// The header fields are filled before the grid is bound. Binding raises
				// ugItm_InitializeLayout.
				LoadRec();
				// This line still runs if LoadRec fails, because LoadRec catches its own
				// exceptions.
				ugItm.DataSource = ds.Tables["PRItm"];

			}
			catch (Exception ex)
			{
				ra.ce.common.StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message,"GetPR");
			}
		}
		private void LoadRec()
		{
			System.Data.DataRow dr = null;
			try
			{
				// With no matching header, the text boxes stay empty while the grid still shows
				// whatever item rows were found.
				if(ds.Tables["PRHdr"].Rows.Count == 0) return;

				// Only the first header row is shown; any further rows matching the same three
				// keys are ignored.
				dr = ds.Tables["PRHdr"].Rows[0];
				txtSource.Text = dr["source"].ToString();
				txtDoc.Text = dr["doc_no"].ToString();
				txtApplyBy.Text = this.GetUser(dr["request_by"].ToString());
				txtCond.Text = this.GetCondition(dr["condition"].ToString());
				txtRemark.Text = dr["remark"].ToString();
				// Dates are shown in the system-wide date format, not the machine culture.
				txtApplyOn.Text = common.ConvertUtil.ConvertObjToDateTime(dr["trx_date"]).ToString(common.SystemSetting.DateFormat);
				txtRequiredOn.Text = common.ConvertUtil.ConvertObjToDateTime(dr["req_date"]).ToString(common.SystemSetting.DateFormat);
				
			}
			catch (Exception ex)
			{
				// Because the error stops here, a bad header value leaves the later text boxes
				// unfilled while GetPR goes on to bind the grid.
				ra.ce.common.StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message,"LoadRec");
			}
		}
		private string GetUser(string code)
		{
			return "";
		}
		private string GetCondition(string code)
		{
			return "";
		}
		private void butNew_Click(object sender, System.EventArgs e)
		{
			OpenPR(true);
		}

		private void butDetail_Click(object sender, System.EventArgs e)
		{
			OpenPR(false);
		}
		/// <summary>
		/// The add flag is the only difference between the two buttons. True passes three empty
		/// keys, false passes sBranch, sSource and sDoc, and the last argument is false in both
		/// cases.
		/// </summary>
		private void OpenPR(bool add)
		{
			// This window closes before the request form opens, and the new form is shown modeless
			// with no owner. New passes empty keys, while View Detail passes this request's keys.
			this.Close();
			Form frm = null;
			if(add)
				frm = new frmPR("","","", false);
			else
				frm = new frmPR(sBranch,sSource ,sDoc, false);
			// With no owner, the request form does not depend on this window, which is already
			// closing.
			frm.Show();
		}
		#endregion

		private void butClose_Click(object sender, System.EventArgs e)
		{
			this.Close();		
		}

		/// <summary>
		/// Each column key named here must exist in PRItm. A missing one throws while the grid is
		/// being bound.
		/// </summary>
		private void ugItm_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			// Band 0 is the PRItm table. The six key and code columns are hidden, leaving the
			// product description and quantity as the main visible data. Columns not named here
			// keep the grid's default look.
			e.Layout.Bands[0].Columns["branch"].Hidden = true;
			e.Layout.Bands[0].Columns["source"].Hidden = true;					
			e.Layout.Bands[0].Columns["doc_no"].Hidden = true;
			e.Layout.Bands[0].Columns["line_no"].Hidden = true;					
			e.Layout.Bands[0].Columns["prod_code"].Hidden = true;
			e.Layout.Bands[0].Columns["vendor"].Hidden = true;					
			e.Layout.Bands[0].Columns["prod_descr"].Header.Caption = "Product";					
			e.Layout.Bands[0].Columns["prod_descr"].Width = 300;					
			// The qty column is handed to the shared integer-column formatter with the caption Qty
			// and a width of 80.
			common.UWinGridUtil.SetUColIntFormat(e.Layout.Bands[0].Columns["qty"],"Qty",80);					
		}

	}
}
