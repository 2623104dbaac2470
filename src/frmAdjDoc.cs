/*
 * Shows a read-only dialog listing the DMApNote rows recorded against one AP document, which is
 * identified by a source and a document number. On load it styles the controls and then runs two
 * queries filtered by the current branch, the source and the document number. Doc types P and A
 * fill the Associated Documents tab, and D and C fill the Adjusting Documents tab. Both result
 * sets share one DataSet under separate table names. Once both are bound, the grid columns are
 * captioned, hidden or formatted. If either query fails, an error is shown and the form closes
 * during load.
 */
namespace ra.ce.fin.ap
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using ra.ce.common;
	using ra.ce.fin.apLib;
	using ra.ce.fin.finLib;
	using Infragistics.Win.UltraWinGrid;
	using ceSqlMethod = ra.ce.common.ceSqlMethod;

	public class frmAdjDoc : System.Windows.Forms.Form
	{
		#region windows form desgin scope
		internal System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.Label lblTitle;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl uTabMain;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button butExit;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugAdjDoc;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugAssocDoc;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        #endregion

		/// <summary>
		/// Source and document number given to the constructor; every query filter reads them.
		/// </summary>
		private string			sSrc = "";
		private string			sDoc = "";
		/// <summary>
		/// One DataSet holds both tables, DMApBothAssoc and DMApBothAdj, and each grid binds to one
		/// of them by name.
		/// </summary>
		private DataSet				ds = new DataSet();
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The keys are stored before InitializeComponent and are read only later, in the Load
		/// handler, so the form needs them at construction.
		/// </summary>
		public frmAdjDoc(string source,string docno)
		{
			sDoc = docno;
			sSrc = source;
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
		private void InitializeComponent()
		{
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ugAdjDoc = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.uTabMain = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.butExit = new System.Windows.Forms.Button();
            this.ugAssocDoc = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugAdjDoc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uTabMain)).BeginInit();
            this.uTabMain.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugAssocDoc)).BeginInit();
            this.ultraTabPageControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.ugAdjDoc);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(2, 21);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(612, 257);
            // 
            // ugAdjDoc
            // 
            this.ugAdjDoc.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ugAdjDoc.Cursor = System.Windows.Forms.Cursors.Default;
            this.ugAdjDoc.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugAdjDoc.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.True;
            this.ugAdjDoc.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ugAdjDoc.Location = new System.Drawing.Point(6, 9);
            this.ugAdjDoc.Name = "ugAdjDoc";
            this.ugAdjDoc.Size = new System.Drawing.Size(600, 240);
            this.ugAdjDoc.TabIndex = 22;
            this.ugAdjDoc.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugAdjDoc_InitializeLayout);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(704, 30);
            this.lblTitle.TabIndex = 130;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUser
            // 
            this.lblUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUser.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUser.ForeColor = System.Drawing.Color.White;
            this.lblUser.Location = new System.Drawing.Point(440, -1);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(240, 30);
            this.lblUser.TabIndex = 131;
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(612, 257);
            // 
            // uTabMain
            // 
            this.uTabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uTabMain.Controls.Add(this.ultraTabPageControl3);
            this.uTabMain.Controls.Add(this.ultraTabSharedControlsPage1);
            this.uTabMain.Controls.Add(this.ultraTabPageControl1);
            this.uTabMain.Location = new System.Drawing.Point(8, 40);
            this.uTabMain.Name = "uTabMain";
            this.uTabMain.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.uTabMain.Size = new System.Drawing.Size(616, 280);
            this.uTabMain.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VisualStudio;
            this.uTabMain.TabIndex = 129;
            ultraTab1.Key = "AdjDoc";
            ultraTab1.TabPage = this.ultraTabPageControl3;
            ultraTab1.Text = "Adjusting Documents";
            ultraTab2.Key = "AssoDoc";
            ultraTab2.TabPage = this.ultraTabPageControl1;
            ultraTab2.Text = "Associated Documents";
            this.uTabMain.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.butExit);
            this.groupBox3.Location = new System.Drawing.Point(632, 56);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(64, 61);
            this.groupBox3.TabIndex = 132;
            this.groupBox3.TabStop = false;
            // 
            // butExit
            // 
            this.butExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butExit.Location = new System.Drawing.Point(8, 12);
            this.butExit.Name = "butExit";
            this.butExit.Size = new System.Drawing.Size(47, 40);
            this.butExit.TabIndex = 13;
            this.butExit.Click += new System.EventHandler(this.butExit_Click);
            // 
            // ugAssocDoc
            // 
            this.ugAssocDoc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ugAssocDoc.Cursor = System.Windows.Forms.Cursors.Default;
            this.ugAssocDoc.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugAssocDoc.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.True;
            this.ugAssocDoc.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ugAssocDoc.Location = new System.Drawing.Point(6, 9);
            this.ugAssocDoc.Name = "ugAssocDoc";
            this.ugAssocDoc.Size = new System.Drawing.Size(600, 240);
            this.ugAssocDoc.TabIndex = 22;
            this.ugAssocDoc.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugAssocDoc_InitializeLayout);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ugAssocDoc);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(612, 257);
            // 
            // frmAdjDoc
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(704, 326);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.uTabMain);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAdjDoc";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Adjustment History";
            this.Load += new System.EventHandler(this.frmInquiry_Load);
            this.ultraTabPageControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugAdjDoc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uTabMain)).EndInit();
            this.uTabMain.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugAssocDoc)).EndInit();
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

		#region private sub
		/// <summary>
		/// SetUI runs before LoadTable, so both grids are styled before they are bound. A false
		/// result from LoadTable closes the form. An exception from SetUI is reported, but the form
		/// stays open and unbound.
		/// </summary>
		private void frmInquiry_Load(object sender, System.EventArgs e)
		{
			try
			{
				SetUI();
				if (!LoadTable()) Close();
			}
			catch (Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "FormLoad");
			}
		}
		private void SetUI()
		{
			this.Text = "Adjustment History";
			lblTitle.Text = "Adjustment History";
			StandardUI.SetLblUsrPro(ref lblTitle);
			StandardUI.SetLblUsrPro(ref lblUser);
			StandardUI.SetBtnPro(ref butExit, ref frmImage.ImgLst32, (int) ImgFile32.IMG_CLOSE);
			StandardUI.SetUGrid(ref ugAdjDoc);
			StandardUI.SetUGrid(ref ugAssocDoc);
		}
		/// <summary>
		/// Doubles each single quote so the value stays one SQL string literal, e.g. O'Neil becomes
		/// O''Neil. Null becomes an empty string.
		/// </summary>
		private static string SqlStr(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}
		/// <summary>
		/// With sSrc "AP" and sDoc "1001", this returns " AND source = 'AP' AND doc_no = '1001'",
		/// ready to append after an existing WHERE condition.
		/// </summary>
		private string GetHdrFilter(string frm)		
		{
			string func = "";

			func += " AND source = '" + SqlStr(sSrc) + "'";
			func += " AND doc_no = '" + SqlStr(sDoc) + "'";
			
			return func;
		}
		/// <summary>
		/// The associated table is loaded first, then the adjusting one. A failure in either
		/// returns before any binding, so neither grid gets a DataSource. SetUGrid must follow the
		/// binding, because the columns it addresses exist only once a table is bound.
		/// </summary>
		private bool LoadTable()
		{
			bool result = false;
			try
			{
				if (!GetOpenAssoDocTbl()) return false;
				if (!GetOpenAdjDocTbl()) return false;
				
				ugAdjDoc.DataSource = ds.Tables["DMApBothAdj"];
				ugAssocDoc.DataSource = ds.Tables["DMApBothAssoc"];
				SetUGrid();
				result = true;			
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message,"LoadTable");
				result = false;
			}
			return result;
		}
		private bool GetOpenAssoDocTbl()
		{
			bool result = false;
			try 
			{
				string sFrm;
				sFrm = "Select * From DMApNote " +
					" where branch = '" + SqlStr(Profile.pBranch) + "' " +
					" and inv_source = '" + SqlStr(sSrc) + "'" +
					" and inv_doc = '" + SqlStr(sDoc) + "'" +
					" and (doc_type = 'P' OR doc_type = 'A') " +
					" order by note_doc_date";
				// Both loaders call SetGeneralAd before OpenTable because they pass the same
				// shared adapter, APAdapter.adGeneral, by reference.
				APAdapter.SetGeneralAd();

				// On failure, the message from sqlFinance.GetErrorMsg is shown under the table
				// name, and the method returns false so LoadTable stops.
				if (!ceSqlMethod.sqlFinance.OpenTable("DMApBothAssoc", sFrm, ref ds, ref APAdapter.adGeneral ))
				{
					StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg,"DMApBothAssoc");
					return result;
				}
				result = true;
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message,"GetOpenAssoDocTbl");
				result = false;
			}
			return result;
		}
		private bool GetOpenAdjDocTbl()
		{
			bool result = false;
			try 
			{
				string sFrm;
				// This differs from the associated query only in the doc_type pair (D or C here, P
				// or A there) and in the target table name.
				sFrm = "Select * From DMApNote " +
					" where branch = '" + SqlStr(Profile.pBranch) + "' " +
					" and inv_source = '" + SqlStr(sSrc) + "'" +
					" and inv_doc = '" + SqlStr(sDoc) + "'" +
					" and (doc_type = 'D' OR doc_type = 'C')" +
					" order by note_doc_date";
				APAdapter.SetGeneralAd();
				
				if (!ceSqlMethod.sqlFinance.OpenTable("DMApBothAdj", sFrm, ref ds, ref APAdapter.adGeneral ))
				{
					StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg,"DMApBothAdj");
					return result;
				}
				result = true;
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message,"GetOpenAdjDocTbl");
				result = false;
			}
			return result;
		}
		private void SetUGrid()
		{
			SetAdjDocUGrid();
			SetAssDocUGrid();
		}
		/// <summary>
		/// Shows or hides the curr and rate columns together in the given band; passing false hides
		/// both.
		/// </summary>
		private void ShowMultiRate(bool show,UltraGrid uGrid,int bandNo)
		{
			uGrid.DisplayLayout.Bands[bandNo].Columns["curr"].Hidden = !show;
			uGrid.DisplayLayout.Bands[bandNo].Columns["rate"].Hidden = !show;
		}
		private void SetAdjDocUGrid()
		{
			try
			{
				// Branch, inv_source and inv_doc are hidden because the query already fixes them
				// to the form's keys. If any named column is missing from the result, the catch
				// reports it under "Lookup", and the settings applied before that point remain.
				ugAdjDoc.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
				ugAdjDoc.DisplayLayout.Bands[0].Columns["inv_source"].Hidden = true;
				ugAdjDoc.DisplayLayout.Bands[0].Columns["inv_doc"].Hidden = true;
				ugAdjDoc.DisplayLayout.Bands[0].Columns["doc_type"].Hidden = true;
				ugAdjDoc.DisplayLayout.Bands[0].Columns["match_by"].Hidden = true;
				ugAdjDoc.DisplayLayout.Bands[0].Columns["vendor"].Hidden = true;

				// In single-currency mode the rate column is hidden. Otherwise it is shown and
				// formatted with the caption Rate and a width of 70.
				if (FinancialSetting.bSingleCurr)
				{
					ugAdjDoc.DisplayLayout.Bands[0].Columns["rate"].Hidden = true;
				}
				else
				{
					ugAdjDoc.DisplayLayout.Bands[0].Columns["rate"].Hidden = false;
					UWinGridUtil.SetUColRateFormat(ugAdjDoc.DisplayLayout.Bands[0].Columns["rate"],"Rate",70);
				}
				ugAdjDoc.DisplayLayout.Bands[0].Columns["note_source"].Header.Caption = "Doc Source";
				ugAdjDoc.DisplayLayout.Bands[0].Columns["note_source"].Width = 80;
				ugAdjDoc.DisplayLayout.Bands[0].Columns["note_doc"].Header.Caption = "Doc No.";
				ugAdjDoc.DisplayLayout.Bands[0].Columns["note_doc"].Width = 200;
				UWinGridUtil.SetUColDateFormat(ugAdjDoc.DisplayLayout.Bands[0].Columns["note_doc_date"],"Matched Date",150);
				UWinGridUtil.SetUColAmtFormat(ugAdjDoc.DisplayLayout.Bands[0].Columns["amount"],"Amount",150);
				ugAdjDoc.DisplayLayout.Bands[0].Columns["is_open"].Header.Caption = "Open";
				ugAdjDoc.DisplayLayout.Bands[0].Columns["is_open"].Width = 70;

				// Sets every column in every band to NoEdit, which makes the whole grid view-only.
				for (int i = 0; i < ugAdjDoc.DisplayLayout.Bands.Count;i++)
				{
					for (int j = 0; j < ugAdjDoc.DisplayLayout.Bands[i].Columns.Count;j++)
					{
						ugAdjDoc.DisplayLayout.Bands[i].Columns[j].CellActivation = Activation.NoEdit;
					}
				}
				
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message,"Lookup");
			}
		}
		/// <summary>
		/// Mirrors SetAdjDocUGrid for the associated grid. Changes to one should be repeated in the
		/// other so the two tabs stay consistent.
		/// </summary>
		private void SetAssDocUGrid()
		{
			try
			{
				ugAssocDoc.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
				ugAssocDoc.DisplayLayout.Bands[0].Columns["inv_source"].Hidden = true;
				ugAssocDoc.DisplayLayout.Bands[0].Columns["inv_doc"].Hidden = true;
				ugAssocDoc.DisplayLayout.Bands[0].Columns["doc_type"].Hidden = true;
				ugAssocDoc.DisplayLayout.Bands[0].Columns["match_by"].Hidden = true;
				ugAssocDoc.DisplayLayout.Bands[0].Columns["vendor"].Hidden = true;

				if (FinancialSetting.bSingleCurr)
				{
					ugAssocDoc.DisplayLayout.Bands[0].Columns["rate"].Hidden = true;
				}
				else
				{
					ugAssocDoc.DisplayLayout.Bands[0].Columns["rate"].Hidden = false;
					UWinGridUtil.SetUColRateFormat(ugAssocDoc.DisplayLayout.Bands[0].Columns["rate"],"Rate",70);
				}
				ugAssocDoc.DisplayLayout.Bands[0].Columns["note_source"].Header.Caption = "Doc Source";
				ugAssocDoc.DisplayLayout.Bands[0].Columns["note_source"].Width = 80;
				ugAssocDoc.DisplayLayout.Bands[0].Columns["note_doc"].Header.Caption = "Doc No.";
				ugAssocDoc.DisplayLayout.Bands[0].Columns["note_doc"].Width = 200;
				UWinGridUtil.SetUColDateFormat(ugAssocDoc.DisplayLayout.Bands[0].Columns["note_doc_date"],"Matched Date",150);
				UWinGridUtil.SetUColAmtFormat(ugAssocDoc.DisplayLayout.Bands[0].Columns["amount"],"Amount",150);
				ugAssocDoc.DisplayLayout.Bands[0].Columns["is_open"].Header.Caption = "Open";
				ugAssocDoc.DisplayLayout.Bands[0].Columns["is_open"].Width = 70;

				for (int i = 0; i < ugAssocDoc.DisplayLayout.Bands.Count;i++)
				{
					for (int j = 0; j < ugAssocDoc.DisplayLayout.Bands[i].Columns.Count;j++)
					{
						ugAssocDoc.DisplayLayout.Bands[i].Columns[j].CellActivation = Activation.NoEdit;
					}
				}
				
			}
			catch(Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message,"Lookup");
			}
		}
		#endregion
		#region ultra grid
		/// <summary>
		/// The grid raises this when its DataSource is assigned. It lets the user add summaries,
		/// such as a total, on the amount column.
		/// </summary>
		private void ugAdjDoc_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			ugAdjDoc.DisplayLayout.Bands[0].Columns["amount"].AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.True;
		}
		/// <summary>
		/// Same row-summary setting on amount, for the associated grid.
		/// </summary>
		private void ugAssocDoc_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			ugAssocDoc.DisplayLayout.Bands[0].Columns["amount"].AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.True;
		}
		#endregion

		#region toolbar
		/// <summary>
		/// Closes the dialog; nothing is saved, since both grids are read-only.
		/// </summary>
		private void butExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		#endregion
    }
}
