/*
 * Shows the cost lines of one document, picked by branch, source and document number, in a grid
 * with product description, vendor name and a total. The three-argument constructor stores those
 * keys. The Load handler then styles the grid and runs GetPR. GetPR reads the rows into the shared
 * DataSet table "PRCost", binds the grid and calls CalcTotal. CalcTotal sums rate times amount
 * into txtTotal. The grid's layout handler hides the key columns, sets captions and formats, and
 * hides currency and rate in single-currency mode.
 */
#region using

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ra.ce;
using ra.ce.common;
using ra.ce.fin;
using ra.ce.fin.finLib;

using System.Data.SqlClient;
using System.Data.OleDb;

using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinGrid;
using Infragistics.UltraChart;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Layout;
using Infragistics.UltraChart.Data.Image;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Resources.Appearance;
using System.Data;
using ceSqlMethod = ra.ce.common.ceSqlMethod;
#endregion

namespace ra.ce.fin.ap.PR
{
	public class frmSumPrice : System.Windows.Forms.Form
	{
		private Infragistics.Win.Misc.UltraButton butClose;
		private Infragistics.Win.UltraWinGrid.UltraGrid ugItm;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtCheckOn;
		private System.Windows.Forms.TextBox txtCheckBy;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtTotal;
		/// <summary>
		/// These key values are set only by the three-argument constructor and go into GetPR's
		/// WHERE clause.
		/// </summary>
		private string sBranch = "";
		private string sSource = "";
		private string sDoc = "";
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmSumPrice()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The keys are stored here but not read until the Load event runs GetPR.
		/// </summary>
		public frmSumPrice(string branch, string source, string doc)
		{
			sBranch = branch;
			sSource = source;
			sDoc = doc;

			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
            this.butClose = new Infragistics.Win.Misc.UltraButton();
            this.ugItm = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.label10 = new System.Windows.Forms.Label();
            this.txtCheckOn = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtCheckBy = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtTotal = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.ugItm)).BeginInit();
            this.SuspendLayout();
            // 
            // butClose
            // 
            this.butClose.BackColor = System.Drawing.SystemColors.Control;
            this.butClose.ButtonStyle = Infragistics.Win.UIElementButtonStyle.OfficeXPButton;
            this.butClose.Location = new System.Drawing.Point(312, 212);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(88, 23);
            this.butClose.TabIndex = 161;
            this.butClose.Text = "Close";
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // ugItm
            // 
            this.ugItm.Cursor = System.Windows.Forms.Cursors.Default;
            this.ugItm.Location = new System.Drawing.Point(16, 48);
            this.ugItm.Name = "ugItm";
            this.ugItm.Size = new System.Drawing.Size(384, 136);
            this.ugItm.TabIndex = 160;
            this.ugItm.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugItm_InitializeLayout);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(16, 24);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(72, 16);
            this.label10.TabIndex = 180;
            this.label10.Text = "Check On";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCheckOn
            // 
            this.txtCheckOn.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            this.txtCheckOn.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCheckOn.Location = new System.Drawing.Point(112, 24);
            this.txtCheckOn.MaxLength = 3;
            this.txtCheckOn.Name = "txtCheckOn";
            this.txtCheckOn.ReadOnly = true;
            this.txtCheckOn.Size = new System.Drawing.Size(104, 13);
            this.txtCheckOn.TabIndex = 179;
            this.txtCheckOn.Text = "";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(8, 8);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(80, 16);
            this.label9.TabIndex = 178;
            this.label9.Text = "Check By";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCheckBy
            // 
            this.txtCheckBy.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            this.txtCheckBy.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCheckBy.Location = new System.Drawing.Point(112, 8);
            this.txtCheckBy.MaxLength = 3;
            this.txtCheckBy.Name = "txtCheckBy";
            this.txtCheckBy.ReadOnly = true;
            this.txtCheckBy.Size = new System.Drawing.Size(296, 13);
            this.txtCheckBy.TabIndex = 177;
            this.txtCheckBy.Text = "";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(224, 186);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 182;
            this.label1.Text = "Total";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTotal
            // 
            this.txtTotal.BackColor = System.Drawing.Color.Khaki;
            this.txtTotal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTotal.Location = new System.Drawing.Point(296, 184);
            this.txtTotal.MaxLength = 3;
            this.txtTotal.Name = "txtTotal";
            this.txtTotal.ReadOnly = true;
            this.txtTotal.Size = new System.Drawing.Size(104, 20);
            this.txtTotal.TabIndex = 181;
            this.txtTotal.Text = "";
            this.txtTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // frmSumPrice
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(416, 245);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtTotal);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txtCheckOn);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtCheckBy);
            this.Controls.Add(this.butClose);
            this.Controls.Add(this.ugItm);
            this.Name = "frmSumPrice";
            this.Text = "frmSumPrice";
            this.Load += new System.EventHandler(this.frmSumPrice_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ugItm)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		private void butClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		#region Initialize

		/// <summary>
		/// The DataSet is shared by GetPR, which fills the "PRCost" table, and CalcTotal, which
		/// reads it.
		/// </summary>
		private DataSet ds = new DataSet();

		/// <summary>
		/// Any exception from SetUI or GetPR that escapes their own handling is shown in a message
		/// box instead of stopping the form from opening.
		/// </summary>
		private void frmSumPrice_Load(object sender, System.EventArgs e)
		{
			try
			{
				SetUI();
				GetPR();
			}
			catch(Exception er)
			{
				StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "FormLoad");
			}
		}

		#endregion

		#region SetUI

		private void SetUI()
		{
			StandardUI.SetUGrid(ref ugItm);
		}

		#endregion

		#region GetPR

		/// <summary>
		/// Doubles each single quote so the value stays inside a quoted SQL literal, so O'Neil
		/// becomes O''Neil, and turns null into an empty string.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		private void GetPR()
		{
			string strSqlCmd = "";

			try
			{
				// LEFT OUTER JOINs keep every PRCost row even without a matching product or
				// vendor, and then descr or name comes back null. Both joins also match on branch.
				strSqlCmd = "SELECT     PRCost.branch, PRCost.source, PRCost.doc_no, Product.descr, Vendor.name, " + 
							"PRCost.curr, PRCost.rate, PRCost.unit_price, PRCost.amount " + 
							"FROM         PRCost LEFT OUTER JOIN " +
							"Product ON PRCost.prod_code = Product.code AND PRCost.branch = Product.branch LEFT OUTER JOIN " +
							"Vendor ON PRCost.branch = Vendor.branch AND PRCost.vendor = Vendor.code " + 
							"where PRCost.branch = '" + SqlText(sBranch) + "' and PRCost.source = '" + SqlText(sSource) +
							"' and PRCost.doc_no = '" + SqlText(sDoc) + "'";

				// If the read fails, the error text is shown and the method returns before
				// binding, so the grid stays empty and no total is computed.
				if(!ceSqlMethod.sqlFinance.OpenTable("PRCost", strSqlCmd, ref ds))
				{
					StdMsgBox.GeneralInfo(ceSqlMethod.sqlFinance.GetErrorMsg);
					return;
				}

				// Binding raises InitializeLayout, which looks up columns by the names selected
				// above.
				ugItm.DataSource = ds.Tables["PRCost"];
				CalcTotal();
			}
			catch(Exception er)
			{
				StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "GetPR");
			}
		}

		#endregion

		#region CalcTotal

		private void CalcTotal()
		{
			double dTotal = 0;

			try
			{
				// Each row adds rate times amount, so rows with rate 1.5 and amount 200, and rate
				// 1 and amount 50, give 300 + 50 = 350. The unit_price column is not used in the
				// total.
				foreach(DataRow dr in ds.Tables["PRCost"].Rows)
					dTotal += ConvertUtil.ConvertObjToDouble(dr["rate"]) * ConvertUtil.ConvertObjToDouble(dr["amount"]);

				txtTotal.Text = dTotal.ToString(FinancialSetting.AmountFormat);
			}
			catch(Exception er)
			{
				StdMsgBox.GeneralErr(er.Source + "\n" + er.Message, "CalcTotal");
			}
		}

		#endregion

		#region UGrid InitializeLayout

		/// <summary>
		/// The column keys here must match the SELECT column names, or the lookups fail.
		/// </summary>
		private void ugItm_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns["branch"].Hidden = true;
			e.Layout.Bands[0].Columns["source"].Hidden = true;
			e.Layout.Bands[0].Columns["doc_no"].Hidden = true;

			e.Layout.Bands[0].Columns["descr"].Header.Caption = "Product";
			e.Layout.Bands[0].Columns["descr"].Width = 200;

			e.Layout.Bands[0].Columns["name"].Header.Caption = "Vendor";
			e.Layout.Bands[0].Columns["name"].Width = 200;

			// In single-currency mode the currency and rate columns are hidden; otherwise they are
			// shown with a caption and a rate format.
			if(FinancialSetting.bSingleCurr)
			{
				e.Layout.Bands[0].Columns["curr"].Hidden = true;
				e.Layout.Bands[0].Columns["rate"].Hidden = true;
			}
			else
			{
				e.Layout.Bands[0].Columns["curr"].Header.Caption = "Currency";
				e.Layout.Bands[0].Columns["curr"].Width = 60;
				
				UWinGridUtil.SetUColRateFormat(e.Layout.Bands[0].Columns["rate"], "Rate", 100);
			}

			UWinGridUtil.SetUColAmtFormat(e.Layout.Bands[0].Columns["unit_price"], "Rate", 100);
			UWinGridUtil.SetUColAmtFormat(e.Layout.Bands[0].Columns["amount"], "Rate", 120);
		}

		#endregion
	}
}
