/*
 * Sets up an Accounts Payable upload screen: a combo box picks the source, and an Infragistics
 * grid lists rows from a DataSet that the form owns. On load, the form sets its caption and title,
 * applies shared StandardUI styling, fills the combo box, and then binds the grid to a new empty
 * table.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinChart;
using DevExpress.XtraRichEdit;
using ra.ce.common;
using CrystalDecisions.CrystalReports.Engine;

using RankAlpha.Library.DBComponents;



namespace ra.ce.fin.ap 
{
	public class frmUpload : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button butExit;
		private Infragistics.Win.UltraWinGrid.UltraGrid ug;
		
		/// <summary>
		/// SetGrid adds a table named "Upload" to this set. DataSet rejects a second table with the
		/// same name, so SetGrid must run only once per form instance.
		/// </summary>
		private System.Data.DataSet ds = new DataSet();

		private System.Windows.Forms.GroupBox gbMain;
		private System.Windows.Forms.Label lblTitle1;
		private System.Windows.Forms.CheckBox cbBydate;
		private System.Windows.Forms.Button butConfirm;
		
		private System.Windows.Forms.ComboBox cboUploadFrm;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmUpload()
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

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.butConfirm = new System.Windows.Forms.Button();
			this.butExit = new System.Windows.Forms.Button();
			this.ug = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.cbBydate = new System.Windows.Forms.CheckBox();
			this.gbMain = new System.Windows.Forms.GroupBox();
			this.cboUploadFrm = new System.Windows.Forms.ComboBox();
			this.lblTitle1 = new System.Windows.Forms.Label();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ug)).BeginInit();
			this.gbMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.butConfirm,
				this.butExit});
			this.groupBox3.Location = new System.Drawing.Point(584, 40);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(64, 104);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			// 
			// butConfirm
			// 
			this.butConfirm.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butConfirm.Location = new System.Drawing.Point(8, 16);
			this.butConfirm.Name = "butConfirm";
			this.butConfirm.Size = new System.Drawing.Size(48, 39);
			this.butConfirm.TabIndex = 5;
			// 
			// butExit
			// 
			this.butExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butExit.Location = new System.Drawing.Point(8, 56);
			this.butExit.Name = "butExit";
			this.butExit.Size = new System.Drawing.Size(48, 39);
			this.butExit.TabIndex = 4;
			this.butExit.Click += new System.EventHandler(this.butExit_Click);
			// 
			// ug
			// 
			this.ug.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ug.Location = new System.Drawing.Point(8, 96);
			this.ug.Name = "ug";
			this.ug.Size = new System.Drawing.Size(568, 376);
			this.ug.TabIndex = 95;
			this.ug.Text = "ultraGrid1";
			// 
			// cbBydate
			// 
			this.cbBydate.Location = new System.Drawing.Point(480, 16);
			this.cbBydate.Name = "cbBydate";
			this.cbBydate.Size = new System.Drawing.Size(72, 24);
			this.cbBydate.TabIndex = 12;
			this.cbBydate.Text = "Select All";
			// 
			// gbMain
			// 
			this.gbMain.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.cboUploadFrm,
				this.cbBydate});
			this.gbMain.Location = new System.Drawing.Point(8, 40);
			this.gbMain.Name = "gbMain";
			this.gbMain.Size = new System.Drawing.Size(568, 48);
			this.gbMain.TabIndex = 1;
			this.gbMain.TabStop = false;
			// 
			// cboUploadFrm
			// 
			this.cboUploadFrm.Location = new System.Drawing.Point(8, 16);
			this.cboUploadFrm.MaxLength = 6;
			this.cboUploadFrm.Name = "cboUploadFrm";
			this.cboUploadFrm.Size = new System.Drawing.Size(296, 21);
			this.cboUploadFrm.TabIndex = 38;
			// 
			// lblTitle1
			// 
			this.lblTitle1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.lblTitle1.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblTitle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle1.ForeColor = System.Drawing.Color.White;
			this.lblTitle1.Name = "lblTitle1";
			this.lblTitle1.Size = new System.Drawing.Size(664, 32);
			this.lblTitle1.TabIndex = 125;
			this.lblTitle1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmUpload
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(664, 508);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblTitle1,
				this.ug,
				this.groupBox3,
				this.gbMain});
			this.Name = "frmUpload";
			this.Text = "frmUpload";
			this.Load += new System.EventHandler(this.frmUpload_Load);
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ug)).EndInit();
			this.gbMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmUpload_Load(object sender, System.EventArgs e)
		{
			this.Text = "Account Payable / Upload";
			lblTitle1.Text = "    Upload";
			SetUI();
			SetGrid();
		}


		private void SetGrid()
		{
			DataTable dt = new DataTable("Upload");
			// Columns added without a type default to string, so "Select" and "Count" hold text
			// rather than bool or int values.
			dt.Columns.Add("Select");
			dt.Columns.Add("Batch");
			dt.Columns.Add("Description");
			dt.Columns.Add("printed");
			dt.Columns.Add("Count");
			ds.Tables.Add(dt);

			// The grid looks up its source by table name, so that name must match the name given
			// to the DataTable above.
			ug.DataSource = ds.Tables["Upload"];

		}


		private void SetUI()
		{
			StandardUI.SetFrmPro(this);
			StandardUI.SetBtnPro(ref butConfirm, ref frmImage.ImgLst32, 6);
			StandardUI.SetBtnPro(ref butExit, ref frmImage.ImgLst32, 4);
			System.Windows.Forms.Control[] gbControls = new System.Windows.Forms.Control[]{this.gbMain};
			StandardUI.SetGBPro(ref gbControls);
			StandardUI.SetUGrid(ref ug);
		
			// Items keep their insertion order. Index 0 is the disbursement source and index 1 is
			// the cash book source. MaxLength limits typed text only, not these longer items.
			this.cboUploadFrm.Items.Add("Upload Data From Disbursment Manager");
			this.cboUploadFrm.Items.Add("Upload Data From CashBook");

		}

		private void butExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
