/*
 * Runs a two-tab accounts-payable inquiry screen over one shared DataSet. The "Main" tab shows AP
 * headers from DMAPBoth with their APItm items and HAPItm history items as child bands. The
 * "AscDoc" tab shows a second copy of the headers, loaded as DMAPBoth2, with DMAPNote rows matched
 * to each header in two ways. On load, the form styles its controls, queries every table through
 * LoadTable, builds both sets of relations and grid bindings, and then resets the filters. Each
 * Find button re-runs LoadTable, which reads the current filter controls into SQL WHERE suffixes,
 * and then rebuilds only its own tab's relations, counts and totals.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinGrid;
using ra.ce.fin.apLib;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// Windows form behind the AP inquiry. It keeps the queried data in ds and rebinds the two
	/// grids, ug and ugAscDoc, whenever a search runs.
	/// </summary>
	public class frmInqMain : System.Windows.Forms.Form
	{
		#region Private Variables

        /// <summary>
        /// Base caption that InqDocTitle and InqAscDocTitle extend with the name of the active
        /// view.
        /// </summary>
        private string sTitle = "AP - Inquiry";

        /// <summary>
        /// Written as "B" by SetDefaultVal whenever defaults are reloaded.
        /// </summary>
        private string docStatus;

        /// <summary>
        /// Declared internal rather than private, so other code in the same assembly can reach this
        /// label; SetUI styles it like the title bar.
        /// </summary>
        internal System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button butClose;
		private System.Windows.Forms.Button butInqDoc;
		private System.Windows.Forms.Label lblTitle;

		private UltraTabSharedControlsPage ultraTabSharedControlsPage2;
		private UltraTabPageControl ultraTabPageControl3;
		private UltraGrid ug;
		private UltraTabPageControl ultraTabPageControl1;
		private UltraTabControl uTabInq;
		private System.Windows.Forms.Button butAscDoc;
		private Infragistics.Win.UltraWinGrid.UltraGrid ugAscDoc;

        /// <summary>
        /// Holds the DMAPBoth, APItm, HAPItm, DMAPBoth2 and DMAPNote tables and the four named
        /// relations between them. Both grids bind to tables in this set, so column names used in
        /// the layout handlers must match these tables.
        /// </summary>
        private System.Data.DataSet ds = new System.Data.DataSet();
        /// <summary>
        /// FilterDV replaces this with DMAPBoth's DefaultView, so a RowFilter set through it
        /// changes the shared default view of that table, not a private copy.
        /// </summary>
        private System.Data.DataView dvDMAPBothDef = new System.Data.DataView();
        /// <summary>
        /// FilterAsc points this at DMAPBoth2's DefaultView in the same way, so its RowFilter is
        /// shared with anything else using that default view.
        /// </summary>
        private System.Data.DataView dvDMAPBothAsc = new System.Data.DataView();
		private System.Windows.Forms.GroupBox gbBatch2;
		private Infragistics.Win.Misc.UltraButton butAscFind;
		private System.Windows.Forms.GroupBox gbDate2;
		private System.Windows.Forms.DateTimePicker dtpAscTo;
		private System.Windows.Forms.DateTimePicker dtpAscFr;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.ComboBox cmbAscDate;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label lblAscDoc;
		private System.Windows.Forms.Label lblByAscDoc;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox txtAscDoc;
		private System.Windows.Forms.ComboBox cboTypeAsc;
		private System.Windows.Forms.Button butAscDocNo;
		private System.Windows.Forms.Label lblAscTtlAmt;
		private System.Windows.Forms.Label lblBGInvTotalAsc;
		private System.Windows.Forms.Label lblAscTtlRec;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.DateTimePicker dtpTo;
		private System.Windows.Forms.DateTimePicker dtpFr;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox txtFilter;
		private System.Windows.Forms.ComboBox cboType;
		private System.Windows.Forms.GroupBox gbBatch;
		private Infragistics.Win.Misc.UltraButton butFind;
		private System.Windows.Forms.GroupBox gbDate;
		private System.Windows.Forms.Label lblFilter;
		private System.Windows.Forms.Button butLookFilter;
		private System.Windows.Forms.ComboBox cmbDate;
		private System.Windows.Forms.Label lblTotAmt;
		private System.Windows.Forms.Label lblBGInvTotal;
		private System.Windows.Forms.Label lblTotRec;
		private System.Windows.Forms.Label lblTtlRcds;
		private System.Windows.Forms.Label lblFilterCap;

        /// <summary>
        /// Designer component container; Dispose releases it only when it is non-null and disposing
        /// is true.
        /// </summary>
        private System.ComponentModel.Container components = null;
		#endregion

		#region Form Initialization
		
		/// <summary>
		/// Only builds the controls; all data loading waits for frmInqMain_Load.
		/// </summary>
		public frmInqMain()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Releases designer components on explicit disposal and then lets the base Form release
		/// its controls and handle.
		/// </summary>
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
		/// Designer layout. The tab keys "Main" and "AscDoc" set here are the keys the tab-switch
		/// code looks up. cboType and cmbDate keep the editable combo style, while cboTypeAsc and
		/// cmbAscDate are DropDownList. The filter code treats any date-combo index other than 0 as
		/// trx_date and ignores type indexes outside 0 to 2.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInqMain));
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.lblTotAmt = new System.Windows.Forms.Label();
            this.lblBGInvTotal = new System.Windows.Forms.Label();
            this.lblTotRec = new System.Windows.Forms.Label();
            this.lblTtlRcds = new System.Windows.Forms.Label();
            this.gbBatch = new System.Windows.Forms.GroupBox();
            this.cboType = new System.Windows.Forms.ComboBox();
            this.butFind = new Infragistics.Win.Misc.UltraButton();
            this.gbDate = new System.Windows.Forms.GroupBox();
            this.cmbDate = new System.Windows.Forms.ComboBox();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.dtpFr = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblFilter = new System.Windows.Forms.Label();
            this.lblFilterCap = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtFilter = new System.Windows.Forms.TextBox();
            this.butLookFilter = new System.Windows.Forms.Button();
            this.ug = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.lblAscTtlAmt = new System.Windows.Forms.Label();
            this.lblBGInvTotalAsc = new System.Windows.Forms.Label();
            this.lblAscTtlRec = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.gbBatch2 = new System.Windows.Forms.GroupBox();
            this.butAscFind = new Infragistics.Win.Misc.UltraButton();
            this.gbDate2 = new System.Windows.Forms.GroupBox();
            this.dtpAscTo = new System.Windows.Forms.DateTimePicker();
            this.dtpAscFr = new System.Windows.Forms.DateTimePicker();
            this.label12 = new System.Windows.Forms.Label();
            this.cmbAscDate = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.lblAscDoc = new System.Windows.Forms.Label();
            this.lblByAscDoc = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.txtAscDoc = new System.Windows.Forms.TextBox();
            this.cboTypeAsc = new System.Windows.Forms.ComboBox();
            this.butAscDocNo = new System.Windows.Forms.Button();
            this.ugAscDoc = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.butAscDoc = new System.Windows.Forms.Button();
            this.butClose = new System.Windows.Forms.Button();
            this.butInqDoc = new System.Windows.Forms.Button();
            this.uTabInq = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl3.SuspendLayout();
            this.gbBatch.SuspendLayout();
            this.gbDate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ug)).BeginInit();
            this.ultraTabPageControl1.SuspendLayout();
            this.gbBatch2.SuspendLayout();
            this.gbDate2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugAscDoc)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uTabInq)).BeginInit();
            this.uTabInq.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.lblTotAmt);
            this.ultraTabPageControl3.Controls.Add(this.lblBGInvTotal);
            this.ultraTabPageControl3.Controls.Add(this.lblTotRec);
            this.ultraTabPageControl3.Controls.Add(this.lblTtlRcds);
            this.ultraTabPageControl3.Controls.Add(this.gbBatch);
            this.ultraTabPageControl3.Controls.Add(this.ug);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(806, 365);
            // 
            // lblTotAmt
            // 
            this.lblTotAmt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTotAmt.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.lblTotAmt.Location = new System.Drawing.Point(691, 340);
            this.lblTotAmt.Name = "lblTotAmt";
            this.lblTotAmt.Size = new System.Drawing.Size(102, 17);
            this.lblTotAmt.TabIndex = 187;
            this.lblTotAmt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBGInvTotal
            // 
            this.lblBGInvTotal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBGInvTotal.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblBGInvTotal.Location = new System.Drawing.Point(588, 340);
            this.lblBGInvTotal.Name = "lblBGInvTotal";
            this.lblBGInvTotal.Size = new System.Drawing.Size(103, 17);
            this.lblBGInvTotal.TabIndex = 186;
            this.lblBGInvTotal.Text = "Total Amount";
            this.lblBGInvTotal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTotRec
            // 
            this.lblTotRec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTotRec.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.lblTotRec.Location = new System.Drawing.Point(478, 340);
            this.lblTotRec.Name = "lblTotRec";
            this.lblTotRec.Size = new System.Drawing.Size(102, 17);
            this.lblTotRec.TabIndex = 185;
            this.lblTotRec.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTtlRcds
            // 
            this.lblTtlRcds.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTtlRcds.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblTtlRcds.Location = new System.Drawing.Point(375, 340);
            this.lblTtlRcds.Name = "lblTtlRcds";
            this.lblTtlRcds.Size = new System.Drawing.Size(103, 17);
            this.lblTtlRcds.TabIndex = 184;
            this.lblTtlRcds.Text = "Total Records";
            this.lblTtlRcds.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gbBatch
            // 
            this.gbBatch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbBatch.BackColor = System.Drawing.Color.White;
            this.gbBatch.Controls.Add(this.cboType);
            this.gbBatch.Controls.Add(this.butFind);
            this.gbBatch.Controls.Add(this.gbDate);
            this.gbBatch.Controls.Add(this.lblFilter);
            this.gbBatch.Controls.Add(this.lblFilterCap);
            this.gbBatch.Controls.Add(this.label8);
            this.gbBatch.Controls.Add(this.txtFilter);
            this.gbBatch.Controls.Add(this.butLookFilter);
            this.gbBatch.Location = new System.Drawing.Point(17, 9);
            this.gbBatch.Name = "gbBatch";
            this.gbBatch.Size = new System.Drawing.Size(776, 77);
            this.gbBatch.TabIndex = 161;
            this.gbBatch.TabStop = false;
            this.gbBatch.Text = "Filter";
            // 
            // cboType
            // 
            this.cboType.Items.AddRange(new object[] {
            "Document No",
            "Vendor",
            "IRN no"});
            this.cboType.Location = new System.Drawing.Point(94, 17);
            this.cboType.MaxLength = 6;
            this.cboType.Name = "cboType";
            this.cboType.Size = new System.Drawing.Size(111, 21);
            this.cboType.TabIndex = 69;
            this.cboType.SelectedIndexChanged += new System.EventHandler(this.cboType_SelectedIndexChanged);
            // 
            // butFind
            // 
            this.butFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
            this.butFind.Appearance = appearance5;
            this.butFind.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.butFind.ImageSize = new System.Drawing.Size(25, 25);
            this.butFind.Location = new System.Drawing.Point(691, 34);
            this.butFind.Name = "butFind";
            this.butFind.Size = new System.Drawing.Size(77, 34);
            this.butFind.TabIndex = 15;
            this.butFind.Text = "Find";
            this.butFind.Click += new System.EventHandler(this.butFind_Click);
            // 
            // gbDate
            // 
            this.gbDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDate.BackColor = System.Drawing.Color.AliceBlue;
            this.gbDate.Controls.Add(this.cmbDate);
            this.gbDate.Controls.Add(this.dtpTo);
            this.gbDate.Controls.Add(this.dtpFr);
            this.gbDate.Controls.Add(this.label4);
            this.gbDate.Controls.Add(this.label6);
            this.gbDate.Controls.Add(this.label7);
            this.gbDate.Location = new System.Drawing.Point(393, 9);
            this.gbDate.Name = "gbDate";
            this.gbDate.Size = new System.Drawing.Size(290, 59);
            this.gbDate.TabIndex = 13;
            this.gbDate.TabStop = false;
            // 
            // cmbDate
            // 
            this.cmbDate.Items.AddRange(new object[] {
            "Doc Date",
            "Trx Date"});
            this.cmbDate.Location = new System.Drawing.Point(51, 9);
            this.cmbDate.MaxLength = 6;
            this.cmbDate.Name = "cmbDate";
            this.cmbDate.Size = new System.Drawing.Size(111, 21);
            this.cmbDate.TabIndex = 166;
            // 
            // dtpTo
            // 
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTo.Location = new System.Drawing.Point(179, 34);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.ShowCheckBox = true;
            this.dtpTo.Size = new System.Drawing.Size(103, 20);
            this.dtpTo.TabIndex = 159;
            // 
            // dtpFr
            // 
            this.dtpFr.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFr.Location = new System.Drawing.Point(47, 34);
            this.dtpFr.Name = "dtpFr";
            this.dtpFr.ShowCheckBox = true;
            this.dtpFr.Size = new System.Drawing.Size(102, 20);
            this.dtpFr.TabIndex = 158;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(34, 22);
            this.label4.TabIndex = 155;
            this.label4.Text = "By";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(145, 34);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(26, 22);
            this.label6.TabIndex = 4;
            this.label6.Text = "To";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 34);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(34, 22);
            this.label7.TabIndex = 3;
            this.label7.Text = "From";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFilter
            // 
            this.lblFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFilter.Location = new System.Drawing.Point(230, 45);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(154, 17);
            this.lblFilter.TabIndex = 6;
            this.lblFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFilterCap
            // 
            this.lblFilterCap.Location = new System.Drawing.Point(8, 42);
            this.lblFilterCap.Name = "lblFilterCap";
            this.lblFilterCap.Size = new System.Drawing.Size(77, 18);
            this.lblFilterCap.TabIndex = 5;
            this.lblFilterCap.Text = "By Lbl";
            this.lblFilterCap.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(26, 17);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(59, 23);
            this.label8.TabIndex = 4;
            this.label8.Text = "By";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFilter
            // 
            this.txtFilter.Location = new System.Drawing.Point(94, 42);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new System.Drawing.Size(111, 20);
            this.txtFilter.TabIndex = 2;
            this.txtFilter.TextChanged += new System.EventHandler(this.txtFilter_TextChanged);
            // 
            // butLookFilter
            // 
            this.butLookFilter.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butLookFilter.Location = new System.Drawing.Point(205, 42);
            this.butLookFilter.Name = "butLookFilter";
            this.butLookFilter.Size = new System.Drawing.Size(21, 22);
            this.butLookFilter.TabIndex = 9;
            this.butLookFilter.Click += new System.EventHandler(this.butLookFilter_Click);
            // 
            // ug
            // 
            this.ug.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ug.Cursor = System.Windows.Forms.Cursors.Default;
            this.ug.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ug.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ug.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ug.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ug.Location = new System.Drawing.Point(17, 86);
            this.ug.Name = "ug";
            this.ug.Size = new System.Drawing.Size(776, 251);
            this.ug.TabIndex = 147;
            this.ug.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ug_MouseDown);
            this.ug.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ug_InitializeLayout);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.lblAscTtlAmt);
            this.ultraTabPageControl1.Controls.Add(this.lblBGInvTotalAsc);
            this.ultraTabPageControl1.Controls.Add(this.lblAscTtlRec);
            this.ultraTabPageControl1.Controls.Add(this.label11);
            this.ultraTabPageControl1.Controls.Add(this.gbBatch2);
            this.ultraTabPageControl1.Controls.Add(this.ugAscDoc);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 20);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(806, 365);
            // 
            // lblAscTtlAmt
            // 
            this.lblAscTtlAmt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAscTtlAmt.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.lblAscTtlAmt.Location = new System.Drawing.Point(691, 338);
            this.lblAscTtlAmt.Name = "lblAscTtlAmt";
            this.lblAscTtlAmt.Size = new System.Drawing.Size(102, 18);
            this.lblAscTtlAmt.TabIndex = 183;
            this.lblAscTtlAmt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBGInvTotalAsc
            // 
            this.lblBGInvTotalAsc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBGInvTotalAsc.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblBGInvTotalAsc.Location = new System.Drawing.Point(588, 338);
            this.lblBGInvTotalAsc.Name = "lblBGInvTotalAsc";
            this.lblBGInvTotalAsc.Size = new System.Drawing.Size(103, 18);
            this.lblBGInvTotalAsc.TabIndex = 182;
            this.lblBGInvTotalAsc.Text = "Total Amount";
            this.lblBGInvTotalAsc.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAscTtlRec
            // 
            this.lblAscTtlRec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAscTtlRec.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.lblAscTtlRec.Location = new System.Drawing.Point(477, 338);
            this.lblAscTtlRec.Name = "lblAscTtlRec";
            this.lblAscTtlRec.Size = new System.Drawing.Size(103, 18);
            this.lblAscTtlRec.TabIndex = 181;
            this.lblAscTtlRec.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label11
            // 
            this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label11.BackColor = System.Drawing.Color.LightSteelBlue;
            this.label11.Location = new System.Drawing.Point(375, 338);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(102, 18);
            this.label11.TabIndex = 180;
            this.label11.Text = "Total Records";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gbBatch2
            // 
            this.gbBatch2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbBatch2.BackColor = System.Drawing.Color.White;
            this.gbBatch2.Controls.Add(this.butAscFind);
            this.gbBatch2.Controls.Add(this.gbDate2);
            this.gbBatch2.Controls.Add(this.lblAscDoc);
            this.gbBatch2.Controls.Add(this.lblByAscDoc);
            this.gbBatch2.Controls.Add(this.label15);
            this.gbBatch2.Controls.Add(this.txtAscDoc);
            this.gbBatch2.Controls.Add(this.cboTypeAsc);
            this.gbBatch2.Controls.Add(this.butAscDocNo);
            this.gbBatch2.Location = new System.Drawing.Point(17, 9);
            this.gbBatch2.Name = "gbBatch2";
            this.gbBatch2.Size = new System.Drawing.Size(776, 77);
            this.gbBatch2.TabIndex = 161;
            this.gbBatch2.TabStop = false;
            this.gbBatch2.Text = "Filter";
            // 
            // butAscFind
            // 
            this.butAscFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
            this.butAscFind.Appearance = appearance6;
            this.butAscFind.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.butAscFind.ImageSize = new System.Drawing.Size(25, 25);
            this.butAscFind.Location = new System.Drawing.Point(691, 34);
            this.butAscFind.Name = "butAscFind";
            this.butAscFind.Size = new System.Drawing.Size(76, 34);
            this.butAscFind.TabIndex = 15;
            this.butAscFind.Text = "Find";
            this.butAscFind.Click += new System.EventHandler(this.butAscFind_Click);
            // 
            // gbDate2
            // 
            this.gbDate2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDate2.BackColor = System.Drawing.Color.AliceBlue;
            this.gbDate2.Controls.Add(this.dtpAscTo);
            this.gbDate2.Controls.Add(this.dtpAscFr);
            this.gbDate2.Controls.Add(this.label12);
            this.gbDate2.Controls.Add(this.cmbAscDate);
            this.gbDate2.Controls.Add(this.label13);
            this.gbDate2.Controls.Add(this.label14);
            this.gbDate2.Location = new System.Drawing.Point(392, 9);
            this.gbDate2.Name = "gbDate2";
            this.gbDate2.Size = new System.Drawing.Size(290, 59);
            this.gbDate2.TabIndex = 13;
            this.gbDate2.TabStop = false;
            // 
            // dtpAscTo
            // 
            this.dtpAscTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpAscTo.Location = new System.Drawing.Point(179, 34);
            this.dtpAscTo.Name = "dtpAscTo";
            this.dtpAscTo.ShowCheckBox = true;
            this.dtpAscTo.Size = new System.Drawing.Size(103, 20);
            this.dtpAscTo.TabIndex = 159;
            // 
            // dtpAscFr
            // 
            this.dtpAscFr.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpAscFr.Location = new System.Drawing.Point(47, 34);
            this.dtpAscFr.Name = "dtpAscFr";
            this.dtpAscFr.ShowCheckBox = true;
            this.dtpAscFr.Size = new System.Drawing.Size(102, 20);
            this.dtpAscFr.TabIndex = 158;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(8, 9);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(34, 22);
            this.label12.TabIndex = 155;
            this.label12.Text = "By";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbAscDate
            // 
            this.cmbAscDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAscDate.Items.AddRange(new object[] {
            "Doc Date",
            "Trx Date"});
            this.cmbAscDate.Location = new System.Drawing.Point(47, 9);
            this.cmbAscDate.Name = "cmbAscDate";
            this.cmbAscDate.Size = new System.Drawing.Size(102, 21);
            this.cmbAscDate.TabIndex = 1;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(145, 34);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(26, 22);
            this.label13.TabIndex = 4;
            this.label13.Text = "To";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(8, 34);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(34, 22);
            this.label14.TabIndex = 3;
            this.label14.Text = "From";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAscDoc
            // 
            this.lblAscDoc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAscDoc.Location = new System.Drawing.Point(266, 45);
            this.lblAscDoc.Name = "lblAscDoc";
            this.lblAscDoc.Size = new System.Drawing.Size(109, 17);
            this.lblAscDoc.TabIndex = 6;
            this.lblAscDoc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblByAscDoc
            // 
            this.lblByAscDoc.Location = new System.Drawing.Point(8, 42);
            this.lblByAscDoc.Name = "lblByAscDoc";
            this.lblByAscDoc.Size = new System.Drawing.Size(86, 18);
            this.lblByAscDoc.TabIndex = 5;
            this.lblByAscDoc.Text = "By Lbl";
            this.lblByAscDoc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(34, 17);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(60, 23);
            this.label15.TabIndex = 4;
            this.label15.Text = "By";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAscDoc
            // 
            this.txtAscDoc.Location = new System.Drawing.Point(102, 42);
            this.txtAscDoc.Name = "txtAscDoc";
            this.txtAscDoc.Size = new System.Drawing.Size(128, 20);
            this.txtAscDoc.TabIndex = 2;
            // 
            // cboTypeAsc
            // 
            this.cboTypeAsc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTypeAsc.Items.AddRange(new object[] {
            "Document No",
            "Vendor",
            "IRN No"});
            this.cboTypeAsc.Location = new System.Drawing.Point(102, 17);
            this.cboTypeAsc.Name = "cboTypeAsc";
            this.cboTypeAsc.Size = new System.Drawing.Size(154, 21);
            this.cboTypeAsc.TabIndex = 0;
            this.cboTypeAsc.SelectedIndexChanged += new System.EventHandler(this.cboTypeAsc_SelectedIndexChanged);
            // 
            // butAscDocNo
            // 
            this.butAscDocNo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butAscDocNo.Location = new System.Drawing.Point(235, 42);
            this.butAscDocNo.Name = "butAscDocNo";
            this.butAscDocNo.Size = new System.Drawing.Size(21, 22);
            this.butAscDocNo.TabIndex = 9;
            this.butAscDocNo.Click += new System.EventHandler(this.butAscDocNo_Click);
            // 
            // ugAscDoc
            // 
            this.ugAscDoc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ugAscDoc.Cursor = System.Windows.Forms.Cursors.Default;
            this.ugAscDoc.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugAscDoc.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ugAscDoc.Location = new System.Drawing.Point(17, 86);
            this.ugAscDoc.Name = "ugAscDoc";
            this.ugAscDoc.Size = new System.Drawing.Size(776, 252);
            this.ugAscDoc.TabIndex = 148;
            this.ugAscDoc.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugAscDoc_InitializeLayout);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(832, 32);
            this.lblTitle.TabIndex = 125;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUser
            // 
            this.lblUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUser.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblUser.ForeColor = System.Drawing.Color.White;
            this.lblUser.Location = new System.Drawing.Point(551, 0);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(256, 32);
            this.lblUser.TabIndex = 134;
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Silver;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.butAscDoc);
            this.panel1.Controls.Add(this.butClose);
            this.panel1.Controls.Add(this.butInqDoc);
            this.panel1.Location = new System.Drawing.Point(17, 42);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(808, 58);
            this.panel1.TabIndex = 147;
            // 
            // butAscDoc
            // 
            this.butAscDoc.BackColor = System.Drawing.Color.White;
            this.butAscDoc.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butAscDoc.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butAscDoc.Image = ((System.Drawing.Image)(resources.GetObject("butAscDoc.Image")));
            this.butAscDoc.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butAscDoc.Location = new System.Drawing.Point(197, 5);
            this.butAscDoc.Name = "butAscDoc";
            this.butAscDoc.Size = new System.Drawing.Size(145, 47);
            this.butAscDoc.TabIndex = 5;
            this.butAscDoc.Text = "      Associated Documents Inquiry";
            this.butAscDoc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butAscDoc.UseVisualStyleBackColor = false;
            this.butAscDoc.Click += new System.EventHandler(this.butAscDoc_Click);
            // 
            // butClose
            // 
            this.butClose.BackColor = System.Drawing.Color.White;
            this.butClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butClose.Image = ((System.Drawing.Image)(resources.GetObject("butClose.Image")));
            this.butClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butClose.Location = new System.Drawing.Point(367, 4);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(85, 47);
            this.butClose.TabIndex = 4;
            this.butClose.Text = "Close";
            this.butClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butClose.UseVisualStyleBackColor = false;
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // butInqDoc
            // 
            this.butInqDoc.BackColor = System.Drawing.Color.White;
            this.butInqDoc.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butInqDoc.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butInqDoc.Image = ((System.Drawing.Image)(resources.GetObject("butInqDoc.Image")));
            this.butInqDoc.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butInqDoc.Location = new System.Drawing.Point(26, 4);
            this.butInqDoc.Name = "butInqDoc";
            this.butInqDoc.Size = new System.Drawing.Size(145, 47);
            this.butInqDoc.TabIndex = 1;
            this.butInqDoc.Text = "Documents Inquiry";
            this.butInqDoc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butInqDoc.UseVisualStyleBackColor = false;
            this.butInqDoc.Click += new System.EventHandler(this.butInqDoc_Click);
            // 
            // uTabInq
            // 
            this.uTabInq.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uTabInq.Controls.Add(this.ultraTabSharedControlsPage2);
            this.uTabInq.Controls.Add(this.ultraTabPageControl3);
            this.uTabInq.Controls.Add(this.ultraTabPageControl1);
            this.uTabInq.Location = new System.Drawing.Point(17, 77);
            this.uTabInq.Name = "uTabInq";
            appearance10.BackColor = System.Drawing.SystemColors.Control;
            appearance10.ForeColor = System.Drawing.Color.Black;
            this.uTabInq.SelectedTabAppearance = appearance10;
            this.uTabInq.SharedControlsPage = this.ultraTabSharedControlsPage2;
            this.uTabInq.Size = new System.Drawing.Size(808, 386);
            this.uTabInq.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Wizard;
            this.uTabInq.TabIndex = 148;
            this.uTabInq.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.TopRight;
            appearance7.BackColor = System.Drawing.SystemColors.Control;
            ultraTab2.Appearance = appearance7;
            ultraTab2.Key = "Main";
            ultraTab2.TabPage = this.ultraTabPageControl3;
            ultraTab3.Key = "AscDoc";
            ultraTab3.TabPage = this.ultraTabPageControl1;
            this.uTabInq.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab2,
            ultraTab3});
            // 
            // ultraTabSharedControlsPage2
            // 
            this.ultraTabSharedControlsPage2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
            this.ultraTabSharedControlsPage2.Size = new System.Drawing.Size(806, 365);
            // 
            // frmInqMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(832, 475);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.uTabInq);
            this.Name = "frmInqMain";
            this.Text = "AP - Inquiry";
            this.Load += new System.EventHandler(this.frmInqMain_Load);
            this.ultraTabPageControl3.ResumeLayout(false);
            this.gbBatch.ResumeLayout(false);
            this.gbBatch.PerformLayout();
            this.gbDate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ug)).EndInit();
            this.ultraTabPageControl1.ResumeLayout(false);
            this.gbBatch2.ResumeLayout(false);
            this.gbBatch2.PerformLayout();
            this.gbDate2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugAscDoc)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uTabInq)).EndInit();
            this.uTabInq.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
		#endregion

        #region Form Function
        /// <summary>
        /// Order matters here. The tab and title are set before any data access. If LoadTable
        /// fails, the method returns early and the grids stay unbound, because both relation
        /// builders index tables that only LoadTable creates. SetDefaultVal runs last because it
        /// totals the amounts already bound into the grids.
        /// </summary>
        private void frmInqMain_Load(object sender, System.EventArgs e)
        {
            this.SetUI();
            uTabInq.SelectedTab = uTabInq.Tabs["Main"];
            InqDocTitle();

            // The first query runs before SetDefaultVal, so it reads the filter controls in their
            // designer state: txtFilter is empty and the combos have no selection yet.
            if (!this.LoadTable()) return;
            this.SetTableRelation();
            this.SetAscDocTableRelation();
            this.SetDefaultVal(true);
        }

        /// <summary>
        /// Applies the shared look from ce.common.StandardUI to the form, the title bars, all four
        /// date pickers, both lookup buttons (image 0 of ImgLst16), the four group boxes, the
        /// description label and both grids.
        /// </summary>
        private void SetUI()
        {
            ce.common.StandardUI.SetFrmPro(this);

            ce.common.StandardUI.SetLblUsrPro(ref lblTitle);
            ce.common.StandardUI.SetLblUsrPro(ref lblUser);            

            ce.common.StandardUI.SetDtpPro(ref dtpFr);
            ce.common.StandardUI.SetDtpPro(ref dtpAscFr);
            ce.common.StandardUI.SetDtpPro(ref dtpTo);
            ce.common.StandardUI.SetDtpPro(ref dtpAscTo);

            ce.common.StandardUI.SetBtnPro(ref butLookFilter, ref ce.common.frmImage.ImgLst16, 0);
            ce.common.StandardUI.SetBtnPro(ref butAscDocNo, ref ce.common.frmImage.ImgLst16, 0);
            System.Windows.Forms.Control[] groupBoxes = { gbBatch, gbDate, gbBatch2, gbDate2 };
            ce.common.StandardUI.SetGBPro(ref groupBoxes);
            ce.common.StandardUI.SetLblPro(ref lblFilter);

            ce.common.StandardUI.SetUGrid(ref ug);
            ce.common.StandardUI.SetUGrid(ref ugAscDoc);
        }

        /// <summary>
        /// Closes the form, as butClose_Click does.
        /// </summary>
        private void butExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        #region Topic :: Default Value
        /// <summary>
        /// Resets both tabs' filter controls and recomputes both amount totals, but only when
        /// recReload is true; false leaves everything unchanged. Changing cboType.SelectedIndex
        /// fires cboType_SelectedIndexChanged, which sets the caption and clears the text. Changing
        /// cboTypeAsc fires its handler, which clears txtAscDoc. Those events fire only when the
        /// index actually changes.
        /// </summary>
        private void SetDefaultVal(bool recReload)
        {
            if (recReload)
            {
                cboType.SelectedIndex = 0;
                cmbDate.SelectedIndex = 0;
                txtFilter.Text = "";
                lblFilter.Text = "";

                docStatus = "B";

                // Sums the "amount" cells of the grid itself rather than the DataTable. The
                // pattern "#,###,##0.00" shows 1234567.5 as "1,234,567.50" and zero as "0.00".
                lblTotAmt.Text = ce.common.UWinGridUtil.CalTotal(ref ug, "amount").ToString("#,###,##0.00");

                cboTypeAsc.SelectedIndex = 0;
                cmbAscDate.SelectedIndex = 0;
                txtAscDoc.Text = "";

                // Same total for the associated-documents grid, using the same number pattern.
                lblAscTtlAmt.Text = ce.common.UWinGridUtil.CalTotal(ref ugAscDoc, "amount").ToString("#,###,##0.00");
            }
        }
        #endregion

        #region Topic :: Load Table
        /// <summary>
        /// Opens the vendor master for the profile branch first, because the grid layout handlers
        /// build their vendor name lists from that master table. It then runs five queries into ds,
        /// in order. On the first failure it shows the error with the table name and returns false,
        /// and tables loaded before that point stay in ds. APItm, HAPItm and DMAPNote load every
        /// row of the branch; the relations decide which rows show under each header.
        /// </summary>
        private bool LoadTable()
        {
            if (!ce.fin.finMasterLib.MasterOpenTb.Vendor(ce.common.Profile.pBranch))
            {
                ce.common.StdMsgBox.OpenTableErr(ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "MasterOpenTb.Vendor");
                return false;
            }

            // Filtered header query for the Main tab. With branch X and Doc No D1 it reads
            // roughly: Where Branch='X' and fr_module = 'AP' AND status<>'R' AND (DMAPBoth.doc_no
            // = 'D1') order by doc_no.
            string strSQL = "Select * From DMAPBoth Where Branch='" + EscapeQuote(ce.common.Profile.pBranch) + "' and fr_module = 'AP' " +
                GetFilter("DMAPBoth") + " order by doc_no";

            // The DMAPBoth adapter is prepared here and again before DMAPBoth2, because the same
            // adapter field, adDMAPBoth, serves both header tables.
            APAdapter.SetDMAPBothAdapter();
            if (!ce.common.ceSqlMethod.sqlFinance.OpenTable("DMAPBoth", strSQL, ref ds, ref APAdapter.adDMAPBoth))
            {
                ce.common.StdMsgBox.OpenTableErr(ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "DMAPBoth");
                return false;
            }

            // Unfiltered current items for the branch; they become band 1 of ug through the hdrItm
            // relation.
            strSQL = "Select * From APItm where branch = '" + EscapeQuote(ce.common.Profile.pBranch) + "'";
            APAdapter.SetAPItmAdapter();
            if (!ce.common.ceSqlMethod.sqlFinance.OpenTable("APItm", strSQL, ref ds, ref APAdapter.adAPItm))
            {
                ce.common.StdMsgBox.OpenTableErr(ce.common.ceSqlMethod.sqlFinance.GetErrorMsg,"APItm");
                return false;
            }

            // Unfiltered history items for the branch; they become band 2 of ug through the
            // hdrHItm relation.
            strSQL = "Select * From HAPItm where branch = '" + EscapeQuote(ce.common.Profile.pBranch) + "'";
            APAdapter.SetHAPItmAdapter();
            if (!ce.common.ceSqlMethod.sqlFinance.OpenTable("HAPItm", strSQL, ref ds, ref APAdapter.adHAPItm))
            {
                ce.common.StdMsgBox.OpenTableErr(ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "HAPItm");
                return false;
            }

            // Same base query as DMAPBoth, but stored as the table "DMAPBoth2" with the suffix
            // built from the associated-documents controls. This lets the two tabs filter
            // independently.
            strSQL = "Select * From DMAPBoth Where Branch='" + EscapeQuote(ce.common.Profile.pBranch) + "' and fr_module = 'AP'  " +
                GetFilterAsc("DMAPBoth") + " order by doc_no";

            APAdapter.SetDMAPBothAdapter();
            if (!ce.common.ceSqlMethod.sqlFinance.OpenTable("DMAPBoth2", strSQL, ref ds, ref APAdapter.adDMAPBoth))
            {
                ce.common.StdMsgBox.OpenTableErr(ce.common.ceSqlMethod.sqlFinance.GetErrorMsg, "DMAPBoth2");
                return false;
            }


            // All match notes for the branch. SetAscDocTableRelation links each note to a header
            // either by its invoice side or by its note side.
            strSQL = "Select * From DMAPNote where branch = '" + EscapeQuote(ce.common.Profile.pBranch) + "'";
            APAdapter.SetDMAPNoteAdapter();
            if (!ce.common.ceSqlMethod.sqlFinance.OpenTable("DMAPNote", strSQL, ref ds, ref APAdapter.adDMAPNote))
            {
                ce.common.StdMsgBox.OpenTableErr(ce.common.ceSqlMethod.sqlFinance.GetErrorMsg,"DMAPNote");
                return false;
            }            

            return true;
        }
        #endregion
        #region Topic :: Table Relation
        /// <summary>
        /// Rebuilds the links from DMAPBoth headers to their current and history items and binds ug
        /// to them. Existing relations are removed by name first, because Relations.Add throws on a
        /// duplicate name and this runs again on every Find. The last argument, false, creates no
        /// constraints, so item rows without a matching header and duplicate header keys do not
        /// raise errors.
        /// </summary>
        private void SetTableRelation()
        {
            if (ds.Relations.Contains("hdrItm")) ds.Relations.Remove("hdrItm");
            if (ds.Relations.Contains("hdrHItm")) ds.Relations.Remove("hdrHItm");

            // Composite key of five columns. An item belongs to a header only when branch,
            // batch_no, source, doc_no and vendor all match.
            DataColumn[] parentColums = {ds.Tables["DMAPBoth"].Columns["branch"],
                                            ds.Tables["DMAPBoth"].Columns["batch_no"],
                                            ds.Tables["DMAPBoth"].Columns["source"],
                                            ds.Tables["DMAPBoth"].Columns["doc_no"],
                                            ds.Tables["DMAPBoth"].Columns["vendor"]
                                        };

            DataColumn[] childColumns = {ds.Tables["APItm"].Columns["branch"],
                                            ds.Tables["APItm"].Columns["batch_no"],
                                            ds.Tables["APItm"].Columns["source"],
                                            ds.Tables["APItm"].Columns["doc_no"],
                                            ds.Tables["APItm"].Columns["vendor"]
                                        };

            DataColumn[] historyChildColumns = {ds.Tables["HAPItm"].Columns["branch"],
                                            ds.Tables["HAPItm"].Columns["batch_no"],
                                            ds.Tables["HAPItm"].Columns["source"],
                                            ds.Tables["HAPItm"].Columns["doc_no"],
                                            ds.Tables["HAPItm"].Columns["vendor"]
                                        };


            // ug_InitializeLayout reads Bands[1] as the APItm items and Bands[2] as the HAPItm
            // history, in the order these relations are added.
            ds.Relations.Add("hdrItm", parentColums, childColumns, false);
            ds.Relations.Add("hdrHItm", parentColums, historyChildColumns, false);

            ug.DataSource = ds.Tables["DMAPBoth"];
            ug.DataBind();                        

            // Counts the DataTable's rows, not the visible grid rows, so grouping or collapsing in
            // the grid does not change the figure.
            lblTotRec.Text = ds.Tables["DMAPBoth"].Rows.Count.ToString();
        }
        #endregion
        #region Topic :: Filter
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal in SQL or in a
        /// DataView filter; for example, A'B becomes A''B. A null value becomes an empty string.
        /// </summary>
        private static string EscapeQuote(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds a DataView RowFilter from the Main tab controls and points ug at DMAPBoth's
        /// default view. Unlike GetFilter, it adds no status clause and uses bare column names,
        /// because DataColumn expressions cannot take a table prefix. Any error from a bad
        /// expression is caught and shown through ShowCatchErr.
        /// </summary>
        private void FilterDV()
        {
            try
            {
                    string strFilter = "";

                    // Each date piece starts with " AND", relying on the branch clause added at
                    // the end. Index 0 of cmbDate selects doc_date and any other index selects
                    // trx_date. The date is written as day, abbreviated month name and four-digit
                    // year, in the current culture.
                    if (dtpFr.Checked)
                    {
                        if (cmbDate.SelectedIndex == 0)
                            strFilter = strFilter + " AND doc_date >= '" + dtpFr.Value.ToString("dd/MMM/yyyy") + "'";
                        else
                            strFilter = strFilter + " AND trx_date >= '" + dtpFr.Value.ToString("dd/MMM/yyyy") + "'";
                    }

                    if (dtpTo.Checked)
                    {
                        if (cmbDate.SelectedIndex == 0)
                            strFilter = strFilter + " AND doc_date <= '" + dtpTo.Value.ToString("dd/MMM/yyyy") + "'";
                        else
                            strFilter = strFilter + " AND trx_date <= '" + dtpTo.Value.ToString("dd/MMM/yyyy") + "'";
                    }

                    // An empty text adds no key condition; otherwise cboType chooses doc_no,
                    // vendor or irn_no as the column to match exactly.
                    if (txtFilter.Text != "")
                    {
                        switch (cboType.SelectedIndex)
                        {
                            case 0:
                                strFilter = strFilter + " AND (doc_no = '" + EscapeQuote(txtFilter.Text) + "')";
                                break;

                            case 1:
                                strFilter = strFilter + " AND (vendor = '" + EscapeQuote(txtFilter.Text) + "')";
                                break;

                            case 2:
                                strFilter = strFilter + " AND (irn_no = '" + EscapeQuote(txtFilter.Text) + "')";
                                break;
                        }
                    }

                    // Putting the branch term first makes the accumulated string valid. With only
                    // a From date checked, the filter becomes: branch = 'X' AND doc_date >=
                    // '<date>'.
                    strFilter = "branch = '" + EscapeQuote(ce.common.Profile.pBranch) + "'" + strFilter;
                    dvDMAPBothDef = ds.Tables["DMAPBoth"].DefaultView;
                    dvDMAPBothDef.RowFilter = strFilter;
                // The grid switches from the table to the view, so later DataSource changes must
                // take this into account.
                ug.DataSource = dvDMAPBothDef;
            }
            catch (Exception ex)
            {
                ce.common.StdMsgBox.ShowCatchErr(ex);
            }
        }

        /// <summary>
        /// Returns a WHERE suffix for the DMAPBoth SQL, not a complete clause. It always begins
        /// with the exclusion of status 'R', and every term starts with " AND", so it must follow
        /// an existing condition. Column names are prefixed with tablename, which must be the table
        /// or alias used in the FROM clause.
        /// </summary>
        private string GetFilter(string tablename)
        {
            string strFilter = "";

            strFilter += " AND status<>'R' ";

            if (dtpFr.Checked)
            {
                if (cmbDate.SelectedIndex == 0)
                    strFilter = strFilter + " AND " + tablename + ".doc_date >= '" + dtpFr.Value.ToString("dd/MMM/yyyy") + "'";
                else
                    strFilter = strFilter + " AND " + tablename + ".trx_date >= '" + dtpFr.Value.ToString("dd/MMM/yyyy") + "'";
            }

            if (dtpTo.Checked)
            {
                if (cmbDate.SelectedIndex == 0)
                    strFilter = strFilter + " AND " + tablename + ".doc_date <= '" + dtpTo.Value.ToString("dd/MMM/yyyy") + "'";
                else
                    strFilter = strFilter + " AND " + tablename + ".trx_date <= '" + dtpTo.Value.ToString("dd/MMM/yyyy") + "'";
            }

            // The key condition is added only when text is present, and only for type indexes 0, 1
            // and 2; any other index adds nothing.
            if (txtFilter.Text != "")
            {
                switch (cboType.SelectedIndex)
                {
                    case 0:
                        strFilter = strFilter + " AND (" + tablename + ".doc_no = '" + EscapeQuote(txtFilter.Text) + "')";
                        break;

                    case 1:
                        strFilter = strFilter + " AND (" + tablename + ".vendor = '" + EscapeQuote(txtFilter.Text) + "')";
                        break;

                    case 2:
                        strFilter = strFilter + " AND (" + tablename + ".irn_no = '" + EscapeQuote(txtFilter.Text) + "')";
                        break;
                }
            }
            return strFilter;
        }
        #endregion
        #region Topic :: Find
        /// <summary>
        /// Re-runs LoadTable, which re-queries every table including DMAPBoth2, but rebinds and
        /// recounts only the Main tab. With search text present, the vendor column is shown for a
        /// Doc No search and hidden for Vendor or IRN searches. With no text, its visibility stays
        /// as it was.
        /// </summary>
        private void butFind_Click(object sender, System.EventArgs e)
        {
            this.LoadTable();
            SetTableRelation();

            if (txtFilter.Text != "")
            {
                if (cboType.SelectedIndex == 0)
                    ug.DisplayLayout.Bands[0].Columns["vendor"].Hidden = false;
                else
                    ug.DisplayLayout.Bands[0].Columns["vendor"].Hidden = true;
            }

            lblTotRec.Text = ds.Tables["DMAPBoth"].Rows.Count.ToString();
            lblTotAmt.Text = ce.common.UWinGridUtil.CalTotal(ref ug, "amount").ToString("#,###,##0.00");            
        }

        /// <summary>
        /// Walks only the top-level rows, starting from the first row and following sibling links,
        /// and hides every header with no rows in any child band.
        /// </summary>
        private void hideHdrWithoutItm()
        {
            //hide rows that does not have any child
            UltraGridRow ugRow = ug.GetRow(ChildRow.First);
            while (ugRow != null)
            {
                if (!ugRow.ChildBands.HasChildRows)
                    ugRow.Hidden = true;
                ugRow = ugRow.GetSibling(SiblingRow.Next);
            }
        }
        #endregion
        #region Topic :: Document No. Lookup


        /// <summary>
        /// Fills the search text through a lookup that matches the selected type. Doc No and IRN No
        /// open the same AP document lookup and take the same result fields: element 1 goes to the
        /// text box and element 0 to the description label. Setting txtFilter.Text fires
        /// txtFilter_TextChanged, which changes the label only for the vendor type.
        /// </summary>
        private void butLookFilter_Click(object sender, System.EventArgs e)
        {
            switch (cboType.SelectedIndex)
            {
                case 0:
                    ce.fin.finLib.frmULookupDoc lookupDoc = new ce.fin.finLib.frmULookupDoc("AP");
                    lookupDoc.ShowDialog();

                    if (lookupDoc.bSelected)
                    {
                        txtFilter.Text = lookupDoc.sSelected[1];
                        lblFilter.Text = lookupDoc.sSelected[0];
                    }
                    break;
                case 1:
                    // For a vendor, only the code is copied. The resulting TextChanged event then
                    // fetches the vendor's description into lblFilter.
                    if (ce.fin.finMasterLib.MasterLookupTb.Vendor())
                        txtFilter.Text = ce.fin.finMasterLib.MasterLookupTb.sReturn;
                    break;
                case 2:
                    lookupDoc = new ce.fin.finLib.frmULookupDoc("AP");
                    lookupDoc.ShowDialog();

                    if (lookupDoc.bSelected)
                    {
                        txtFilter.Text = lookupDoc.sSelected[1];
                        lblFilter.Text = lookupDoc.sSelected[0];
                    }
                    break;
            }
        }
        #endregion
        /// <summary>
        /// Refreshes the vendor description on every text change, including each keystroke and each
        /// programmatic set, but only when the type index is 1. For the other types the label is
        /// left as it is.
        /// </summary>
        private void txtFilter_TextChanged(object sender, System.EventArgs e)
        {            
            switch (cboType.SelectedIndex)
            { 
                case 1:
                    lblFilter.Text = ce.fin.finMasterLib.MasterGetDescr.Vendor(ce.common.Profile.pBranch, txtFilter.Text);
                    break;
            }
        }

        /// <summary>
        /// Sets the caption for the chosen search type and clears both the value and its
        /// description, so a value entered for one type is never searched under another. Clearing
        /// the text also fires txtFilter_TextChanged.
        /// </summary>
        private void cboType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch (cboType.SelectedIndex)
            {
                case 0:
                    lblFilterCap.Text = "Doc No";
                    break;
                case 1:
                    lblFilterCap.Text = "Vendor";
                    break;
                case 2:
                    lblFilterCap.Text = "IRN No";
                    break;
            }

            txtFilter.Text = "";
            lblFilter.Text = "";
        }

        private void butClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Shapes ug whenever its layout is initialized. Bands[1] and Bands[2] are indexed without
        /// a count check, so both item relations must exist before binding, which SetTableRelation
        /// ensures. The vendor column gets a value list mapping codes to names, rebuilt from the
        /// master vendor table on every call, so the grid shows names while the cell values stay
        /// codes.
        /// </summary>
        private void ug_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            if (txtFilter.Text != "")
            {
                if (cboType.SelectedIndex == 0)
                    ug.DisplayLayout.Bands[0].Columns["vendor"].Hidden = false;
                else
                    ug.DisplayLayout.Bands[0].Columns["vendor"].Hidden = true;
            }

            // Hides key, currency and payment columns; only source, doc_no, irn_no, vendor,
            // doc_date, amount and ap_posted are given positions below.
            ug.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["batch_no"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["doc_type"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["trx_date"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["due_date"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["currency"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["rate"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["note_amt"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["paid"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["paid_amt"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["fr_module"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["full_paid_on"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["dm_posted"].Hidden = true;
            ug.DisplayLayout.Bands[0].Columns["status"].Hidden = true;


            // VisiblePosition values 0 to 6 fix the left-to-right order: source, doc_no, irn_no,
            // vendor, doc_date, amount, ap_posted.
            ug.DisplayLayout.Bands[0].Columns["source"].Header.Caption = "Source";
            ug.DisplayLayout.Bands[0].Columns["source"].Width = 50;
            ug.DisplayLayout.Bands[0].Columns["source"].Header.VisiblePosition = 0;

            ug.DisplayLayout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
            ug.DisplayLayout.Bands[0].Columns["doc_no"].Width = 100;
            ug.DisplayLayout.Bands[0].Columns["doc_no"].Header.VisiblePosition = 1;

            ug.DisplayLayout.Bands[0].Columns["irn_no"].Header.Caption = "IRN No";
            ug.DisplayLayout.Bands[0].Columns["irn_no"].Width = 100;
            ug.DisplayLayout.Bands[0].Columns["irn_no"].Header.VisiblePosition = 2;

            Infragistics.Win.ValueList vlVendor = new Infragistics.Win.ValueList();
            string txVen = "";
            string txDesc = "";
            System.Data.DataRow dRow = null;
            // Reads the vendor table that MasterOpenTb.Vendor loaded in LoadTable; if that table
            // holds no rows, the list is empty and vendor cells show their raw codes.
            for (int i = 0; i < ce.fin.finMasterLib.MasterAdapter.ds.Tables[ce.fin.finMasterLib.MasterTBName.Vendor].Rows.Count; i++)
            {
                dRow = ce.fin.finMasterLib.MasterAdapter.ds.Tables[ce.fin.finMasterLib.MasterTBName.Vendor].Rows[i];
                txVen = dRow["code"].ToString();
                txDesc = dRow["name"].ToString();

                vlVendor.ValueListItems.Add(txVen, txDesc);
            }

            ug.DisplayLayout.Bands[0].Columns["vendor"].ValueList = vlVendor;
            ug.DisplayLayout.Bands[0].Columns["vendor"].Header.Caption = "Vendor";
            ug.DisplayLayout.Bands[0].Columns["vendor"].Width = 350;
            ug.DisplayLayout.Bands[0].Columns["vendor"].Header.VisiblePosition = 3;

            ug.DisplayLayout.Bands[0].Columns["doc_date"].Header.Caption = "Doc Date";
            ug.DisplayLayout.Bands[0].Columns["doc_date"].Width = 70;
            ug.DisplayLayout.Bands[0].Columns["doc_date"].Header.VisiblePosition = 4;
            // Dates use the system-wide display format rather than a fixed pattern.
            ug.DisplayLayout.Bands[0].Columns["doc_date"].Format = ce.common.SystemSetting.DateFormat;

            ug.DisplayLayout.Bands[0].Columns["amount"].Header.Caption = "Amount";
            ug.DisplayLayout.Bands[0].Columns["amount"].Width = 70;
            ug.DisplayLayout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            ug.DisplayLayout.Bands[0].Columns["amount"].Format = "#,##0.00";
            ug.DisplayLayout.Bands[0].Columns["amount"].Header.VisiblePosition = 5;

            ug.DisplayLayout.Bands[0].Columns["ap_posted"].Header.Caption = "Posted";
            ug.DisplayLayout.Bands[0].Columns["ap_posted"].Width = 50;
            ug.DisplayLayout.Bands[0].Columns["ap_posted"].Header.VisiblePosition = 6;
            


            // Item
            ug.DisplayLayout.Bands[1].Columns["branch"].Hidden = true;
            // The APItm band hides the key columns it shares with its header, plus currency, rate,
            // do_no and ref_no.
            ug.DisplayLayout.Bands[1].Columns["batch_no"].Hidden = true;
            ug.DisplayLayout.Bands[1].Columns["source"].Hidden = true;
            ug.DisplayLayout.Bands[1].Columns["doc_no"].Hidden = true;
            ug.DisplayLayout.Bands[1].Columns["vendor"].Hidden = true;
            ug.DisplayLayout.Bands[1].Columns["line_no"].Hidden = true;
            ug.DisplayLayout.Bands[1].Columns["currency"].Hidden = true;
            ug.DisplayLayout.Bands[1].Columns["rate"].Hidden = true;
            ug.DisplayLayout.Bands[1].Columns["do_no"].Hidden = true;
            ug.DisplayLayout.Bands[1].Columns["ref_no"].Hidden = true;

            ug.DisplayLayout.Bands[1].Columns["gl_code"].Header.Caption = "GL Code";
            ug.DisplayLayout.Bands[1].Columns["gl_code"].Width = 50;
            // The GL code uses the configured mask; the raw data mode keeps mask literals out of
            // the stored value, while display and clipboard include literals and prompts.
            ug.DisplayLayout.Bands[1].Columns["gl_code"].MaskInput = ce.fin.finLib.FinancialSetting.GLCodeFormat; 
            ug.DisplayLayout.Bands[1].Columns["gl_code"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            ug.DisplayLayout.Bands[1].Columns["gl_code"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            ug.DisplayLayout.Bands[1].Columns["gl_code"].MaskClipMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
            ug.DisplayLayout.Bands[1].Columns["gl_code"].MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;

            ug.DisplayLayout.Bands[1].Columns["gl_desc"].Header.Caption = "Description";
            ug.DisplayLayout.Bands[1].Columns["gl_desc"].Width = 150;
            
            ug.DisplayLayout.Bands[1].Columns["amount"].Header.Caption = "Amount";
            ug.DisplayLayout.Bands[1].Columns["amount"].Width = 100;
            ug.DisplayLayout.Bands[1].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            ug.DisplayLayout.Bands[1].Columns["amount"].Format = "#,##0.00";

            // Item History
            ug.DisplayLayout.Bands[2].Columns["branch"].Hidden = true;
            // The HAPItm band hides the same shared key columns, plus line_no, currency and rate;
            // it has no do_no or ref_no handling.
            ug.DisplayLayout.Bands[2].Columns["batch_no"].Hidden = true;
            ug.DisplayLayout.Bands[2].Columns["source"].Hidden = true;
            ug.DisplayLayout.Bands[2].Columns["doc_no"].Hidden = true;
            ug.DisplayLayout.Bands[2].Columns["vendor"].Hidden = true;
            ug.DisplayLayout.Bands[2].Columns["line_no"].Hidden = true;
            ug.DisplayLayout.Bands[2].Columns["currency"].Hidden = true;
            ug.DisplayLayout.Bands[2].Columns["rate"].Hidden = true;

            ug.DisplayLayout.Bands[2].Columns["gl_code"].Header.Caption = "GL Code";
            ug.DisplayLayout.Bands[2].Columns["gl_code"].Width = 50;
            ug.DisplayLayout.Bands[2].Columns["gl_code"].MaskInput = ce.fin.finLib.FinancialSetting.GLCodeFormat;
            ug.DisplayLayout.Bands[2].Columns["gl_code"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            ug.DisplayLayout.Bands[2].Columns["gl_code"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            ug.DisplayLayout.Bands[2].Columns["gl_code"].MaskClipMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
            ug.DisplayLayout.Bands[2].Columns["gl_code"].MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;

            ug.DisplayLayout.Bands[2].Columns["gl_desc"].Header.Caption = "Description";
            ug.DisplayLayout.Bands[2].Columns["gl_desc"].Width = 150;

            ug.DisplayLayout.Bands[2].Columns["amount"].Header.Caption = "Amount";
            ug.DisplayLayout.Bands[2].Columns["amount"].Width = 100;
            ug.DisplayLayout.Bands[2].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            ug.DisplayLayout.Bands[2].Columns["amount"].Format = "#,##0.00";

            // Don't allow:
            for (int i = 0; i < ug.DisplayLayout.Bands.Count; i++)
            {
                // Makes every column read-only except those at collection indexes 1 and 2 of each
                // band. These are positions in the Columns collection, not the visible positions
                // set above, so they depend on each table's column order.
                for (int j = 0; j < ug.DisplayLayout.Bands[i].Columns.Count; j++)
                    if (j != 1 && j != 2)
                        ug.DisplayLayout.Bands[i].Columns[j].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;

                ug.DisplayLayout.Bands[i].Override.AllowDelete.Equals(false);
            }
            
        }

        /// <summary>
        /// Shows the Main tab by its designer key and updates the captions to match.
        /// </summary>
        private void butInqDoc_Click(object sender, System.EventArgs e)
        {
            uTabInq.SelectedTab = uTabInq.Tabs["Main"];
            InqDocTitle();
        }

        /// <summary>
        /// Shows the AscDoc tab by its designer key and updates the captions to match.
        /// </summary>
        private void butAscDoc_Click(object sender, System.EventArgs e)
        {
            uTabInq.SelectedTab = uTabInq.Tabs["AscDoc"];
            InqAscDocTitle();
        }

        /// <summary>
        /// Produces "AP - Inquiry &lt;Document Inquiry&gt;" for the window caption; the title label
        /// gets the same text indented by five spaces.
        /// </summary>
        private void InqDocTitle()
        {
            this.Text = sTitle + " <Document Inquiry>";
            lblTitle.Text = "     " + sTitle + " <Document Inquiry>";
        }

        /// <summary>
        /// Same pattern with "&lt;Associated Document Inquiry&gt;".
        /// </summary>
        private void InqAscDocTitle()
        {
            this.Text = sTitle + " <Associated Document Inquiry>";
            lblTitle.Text = "     " + sTitle + " <Associated Document Inquiry>";
        }

        /// <summary>
        /// Lookup for the associated-documents tab. It mirrors butLookFilter_Click but fills only
        /// txtAscDoc; this tab has no description label, and txtAscDoc has no TextChanged handler.
        /// </summary>
        private void butAscDocNo_Click(object sender, System.EventArgs e)
        {
            switch (cboTypeAsc.SelectedIndex)
            {
                case 0:
                    ce.fin.finLib.frmULookupDoc lookupDoc = new ce.fin.finLib.frmULookupDoc("AP");
                    lookupDoc.ShowDialog();

                    if (lookupDoc.bSelected)
                        txtAscDoc.Text = lookupDoc.sSelected[1];

                    break;
                case 1:
                    if (ce.fin.finMasterLib.MasterLookupTb.Vendor())
                        txtAscDoc.Text = ce.fin.finMasterLib.MasterLookupTb.sReturn;

                    break;
                case 2:
                    lookupDoc = new ce.fin.finLib.frmULookupDoc("AP");
                    lookupDoc.ShowDialog();

                    if (lookupDoc.bSelected)
                        txtAscDoc.Text = lookupDoc.sSelected[1];

                    break;
            }
        }

        #region "ugAscDoc_InitializeLayout"
        /// <summary>
        /// Shapes ugAscDoc. Band 0 gets the same header layout as ug. Band 1 comes from bothNoteAd,
        /// the notes whose invoice side matches the header, so the inv_* columns are hidden and the
        /// note_* columns are shown. Band 2 comes from bothNoteAj, matched by the note side, so the
        /// reverse applies. Both child bands are guarded by a band count, unlike ug's handler.
        /// </summary>
        private void ugAscDoc_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Def Doc            
            ugAscDoc.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
            ugAscDoc.DisplayLayout.Bands[0].Columns["batch_no"].Hidden = true;
            ugAscDoc.DisplayLayout.Bands[0].Columns["doc_type"].Hidden = true;
            ugAscDoc.DisplayLayout.Bands[0].Columns["trx_date"].Hidden = true;
            ugAscDoc.DisplayLayout.Bands[0].Columns["due_date"].Hidden = true;
            ugAscDoc.DisplayLayout.Bands[0].Columns["currency"].Hidden = true;
            ugAscDoc.DisplayLayout.Bands[0].Columns["rate"].Hidden = true;
            ugAscDoc.DisplayLayout.Bands[0].Columns["note_amt"].Hidden = true;
            ugAscDoc.DisplayLayout.Bands[0].Columns["paid"].Hidden = true;
            ugAscDoc.DisplayLayout.Bands[0].Columns["paid_amt"].Hidden = true;
            ugAscDoc.DisplayLayout.Bands[0].Columns["fr_module"].Hidden = true;
            ugAscDoc.DisplayLayout.Bands[0].Columns["full_paid_on"].Hidden = true;
            ugAscDoc.DisplayLayout.Bands[0].Columns["dm_posted"].Hidden = true;
            ugAscDoc.DisplayLayout.Bands[0].Columns["status"].Hidden = true;

            ugAscDoc.DisplayLayout.Bands[0].Columns["source"].Header.Caption = "Source";
            ugAscDoc.DisplayLayout.Bands[0].Columns["source"].Width = 50;
            ugAscDoc.DisplayLayout.Bands[0].Columns["source"].Header.VisiblePosition = 0;

            ugAscDoc.DisplayLayout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
            ugAscDoc.DisplayLayout.Bands[0].Columns["doc_no"].Width = 100;
            ugAscDoc.DisplayLayout.Bands[0].Columns["doc_no"].Header.VisiblePosition = 1;

            ugAscDoc.DisplayLayout.Bands[0].Columns["irn_no"].Header.Caption = "IRN No";
            ugAscDoc.DisplayLayout.Bands[0].Columns["irn_no"].Width = 100;
            ugAscDoc.DisplayLayout.Bands[0].Columns["irn_no"].Header.VisiblePosition = 2;

            Infragistics.Win.ValueList vlVendor = new Infragistics.Win.ValueList();
            string txVen = "";
            string txDesc = "";
            System.Data.DataRow dRow = null;
            // Builds its own vendor value list from the master vendor table, separate from the one
            // in ug_InitializeLayout.
            for (int i = 0; i < ce.fin.finMasterLib.MasterAdapter.ds.Tables[ce.fin.finMasterLib.MasterTBName.Vendor].Rows.Count; i++)
            {
                dRow = ce.fin.finMasterLib.MasterAdapter.ds.Tables[ce.fin.finMasterLib.MasterTBName.Vendor].Rows[i];
                txVen = dRow["code"].ToString();
                txDesc = dRow["name"].ToString();

                vlVendor.ValueListItems.Add(txVen, txDesc);
            }

            ugAscDoc.DisplayLayout.Bands[0].Columns["vendor"].ValueList = vlVendor;
            ugAscDoc.DisplayLayout.Bands[0].Columns["vendor"].Header.Caption = "Vendor";
            ugAscDoc.DisplayLayout.Bands[0].Columns["vendor"].Width = 350;
            ugAscDoc.DisplayLayout.Bands[0].Columns["vendor"].Header.VisiblePosition = 3;

            ugAscDoc.DisplayLayout.Bands[0].Columns["doc_date"].Header.Caption = "Doc Date";
            ugAscDoc.DisplayLayout.Bands[0].Columns["doc_date"].Width = 70;
            ugAscDoc.DisplayLayout.Bands[0].Columns["doc_date"].Header.VisiblePosition = 4;
            ugAscDoc.DisplayLayout.Bands[0].Columns["doc_date"].Format = ce.common.SystemSetting.DateFormat;

            ugAscDoc.DisplayLayout.Bands[0].Columns["amount"].Header.Caption = "Amount";
            ugAscDoc.DisplayLayout.Bands[0].Columns["amount"].Width = 70;
            ugAscDoc.DisplayLayout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            ugAscDoc.DisplayLayout.Bands[0].Columns["amount"].Format = "#,##0.00";
            ugAscDoc.DisplayLayout.Bands[0].Columns["amount"].Header.VisiblePosition = 5;

            ugAscDoc.DisplayLayout.Bands[0].Columns["ap_posted"].Header.Caption = "Posted";
            ugAscDoc.DisplayLayout.Bands[0].Columns["ap_posted"].Width = 50;
            ugAscDoc.DisplayLayout.Bands[0].Columns["ap_posted"].Header.VisiblePosition = 6;

            // Note

            if (ugAscDoc.DisplayLayout.Bands.Count > 1)
            {
                ugAscDoc.DisplayLayout.Bands[1].Columns["branch"].Hidden = true;
                ugAscDoc.DisplayLayout.Bands[1].Columns["inv_source"].Hidden = true;
                ugAscDoc.DisplayLayout.Bands[1].Columns["inv_doc"].Hidden = true;                
                ugAscDoc.DisplayLayout.Bands[1].Columns["rate"].Hidden = true;
                ugAscDoc.DisplayLayout.Bands[1].Columns["doc_type"].Hidden = true;                
                ugAscDoc.DisplayLayout.Bands[1].Columns["vendor"].Hidden = true;
                ugAscDoc.DisplayLayout.Bands[1].Columns["match_by"].Hidden = true;
                ugAscDoc.DisplayLayout.Bands[1].Columns["note_source"].Header.Caption = "Source";
                ugAscDoc.DisplayLayout.Bands[1].Columns["note_source"].Width = 50;
                
                ugAscDoc.DisplayLayout.Bands[1].Columns["note_doc"].Header.Caption = "Doc No";
                ugAscDoc.DisplayLayout.Bands[1].Columns["note_doc"].Width = 100;                

                ugAscDoc.DisplayLayout.Bands[1].Columns["note_doc_date"].Header.Caption = "Doc Date";
                ugAscDoc.DisplayLayout.Bands[1].Columns["note_doc_date"].Width = 70;
                ugAscDoc.DisplayLayout.Bands[1].Columns["note_doc_date"].Format = ce.common.SystemSetting.DateFormat;

                // SetUColAmtFormat applies the shared amount caption, width and format in one
                // call, in place of the four separate settings used on band 0.
                ce.common.UWinGridUtil.SetUColAmtFormat(ugAscDoc.DisplayLayout.Bands[1].Columns["amount"], "Amount", 70);

                ugAscDoc.DisplayLayout.Bands[1].Columns["is_open"].Header.Caption = "Open";
                ugAscDoc.DisplayLayout.Bands[1].Columns["is_open"].Width = 70;

                // These two lines set captions on ug's APItm band, not on ugAscDoc. They run
                // whenever ugAscDoc is laid out with a note band, so ug must already be bound with
                // its item band; the load order in frmInqMain_Load ensures this.
                ug.DisplayLayout.Bands[1].Columns["do_no"].Header.Caption = "DO No.";
                ug.DisplayLayout.Bands[1].Columns["ref_no"].Header.Caption = "Ref No.";
            }

            // Matched

            if (ugAscDoc.DisplayLayout.Bands.Count > 2)
            {
                ugAscDoc.DisplayLayout.Bands[2].Columns["branch"].Hidden = true;                
                ugAscDoc.DisplayLayout.Bands[2].Columns["note_source"].Hidden = true;
                ugAscDoc.DisplayLayout.Bands[2].Columns["note_doc"].Hidden = true;                
                ugAscDoc.DisplayLayout.Bands[2].Columns["rate"].Hidden = true;
                ugAscDoc.DisplayLayout.Bands[2].Columns["doc_type"].Hidden = true;                
                ugAscDoc.DisplayLayout.Bands[2].Columns["vendor"].Hidden = true;
                ugAscDoc.DisplayLayout.Bands[2].Columns["match_by"].Hidden = true;
                ugAscDoc.DisplayLayout.Bands[2].Columns["is_open"].Hidden = true;
                ugAscDoc.DisplayLayout.Bands[2].Columns["inv_source"].Header.Caption = "Source";
                ugAscDoc.DisplayLayout.Bands[2].Columns["inv_source"].Width = 50;
                
                ugAscDoc.DisplayLayout.Bands[2].Columns["inv_doc"].Header.Caption = "Doc No";
                ugAscDoc.DisplayLayout.Bands[2].Columns["inv_doc"].Width = 100;                
                
                // In this band note_doc_date is captioned "Matched Date", and the shared helper
                // sets its format and width.
                ce.common.UWinGridUtil.SetUColDateFormat(ugAscDoc.DisplayLayout.Bands[2].Columns["note_doc_date"], "Matched Date", 150);
                ce.common.UWinGridUtil.SetUColAmtFormat(ugAscDoc.DisplayLayout.Bands[2].Columns["amount"], "Amount", 150);
            }


            // Don't allow:
            for (int i = 0; i < ugAscDoc.DisplayLayout.Bands.Count; i++)
            {
                // Same read-only rule as ug: only columns at collection indexes 1 and 2 escape
                // NoEdit in each band.
                for (int j = 0; j < ugAscDoc.DisplayLayout.Bands[i].Columns.Count; j++)
                    if (j != 1 && j != 2)
                        ugAscDoc.DisplayLayout.Bands[i].Columns[j].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;

                ugAscDoc.DisplayLayout.Bands[i].Override.AllowDelete.Equals(false);
            }

        }
        #endregion

        #region "SetAscDocTableRelation"
        /// <summary>
        /// Links each DMAPBoth2 header to DMAPNote rows on a four-column key that leaves out
        /// batch_no, and binds ugAscDoc. Each note is linked twice: once where its inv_source and
        /// inv_doc equal the header's source and doc_no, and once where its note_source and
        /// note_doc do. The same note can therefore appear under two different headers. Relations
        /// are removed by name first, so repeated Find calls do not throw, and false skips
        /// constraints.
        /// </summary>
        private void SetAscDocTableRelation()
        {
            if (ds.Relations.Contains("bothNoteAd")) ds.Relations.Remove("bothNoteAd");
            if (ds.Relations.Contains("bothNoteAj")) ds.Relations.Remove("bothNoteAj");
            

            DataColumn[] parentColums = {ds.Tables["DMAPBoth2"].Columns["branch"],                        
                                         ds.Tables["DMAPBoth2"].Columns["source"],
                                         ds.Tables["DMAPBoth2"].Columns["doc_no"],
                                         ds.Tables["DMAPBoth2"].Columns["vendor"]
                                        };

            DataColumn[] childColums = {ds.Tables["DMAPNote"].Columns["branch"],                        
                                        ds.Tables["DMAPNote"].Columns["inv_source"],
                                        ds.Tables["DMAPNote"].Columns["inv_doc"],
                                        ds.Tables["DMAPNote"].Columns["vendor"]                                        
                                        };

            ds.Relations.Add("bothNoteAd", parentColums, childColums, false);

            // Reuses the same parent column array; both relations share one parent key.
            DataColumn[] parentCls = parentColums;

            DataColumn[] childCls = {ds.Tables["DMAPNote"].Columns["branch"],                                    
                                        ds.Tables["DMAPNote"].Columns["note_source"],
                                        ds.Tables["DMAPNote"].Columns["note_doc"],
                                        ds.Tables["DMAPNote"].Columns["vendor"]                                        
                                        };

            ds.Relations.Add("bothNoteAj", parentCls, childCls, false);

            ugAscDoc.DataSource = ds.Tables["DMAPBoth2"];
            ugAscDoc.DataBind();
            // Must run after DataBind, because it reads the bound grid rows.
            hideHdrWithoutItm_Asc();

            lblAscTtlRec.Text = ds.Tables["DMAPBoth2"].Rows.Count.ToString();
        }

        /// <summary>
        /// Does not hide anything. For top-level rows with no matched notes, it sets the expansion
        /// indicator to check for children on display, so the expand sign appears only where rows
        /// exist.
        /// </summary>
        private void hideHdrWithoutItm_Asc()
        {
            foreach (UltraGridRow ugRow in ugAscDoc.Rows)
                if (!ugRow.ChildBands.HasChildRows)
                    ugRow.ExpansionIndicator = ShowExpansionIndicator.CheckOnDisplay;
        }
        #endregion
        #region "FilterAsc"
        /// <summary>
        /// Associated-documents version of FilterDV. It builds a DataView filter on DMAPBoth2's
        /// default view from the AscDoc controls and rebinds ugAscDoc to that view; errors are
        /// shown rather than thrown.
        /// </summary>
        private void FilterAsc()
        {
            try
            {
                string strFilter = "";

                if (dtpAscFr.Checked)
                {
                    if (cmbAscDate.SelectedIndex == 0)
                        strFilter = strFilter + " AND doc_date >= '" + dtpAscFr.Value.ToString("dd/MMM/yyyy") + "'";
                    else
                        strFilter = strFilter + " AND trx_date >= '" + dtpAscFr.Value.ToString("dd/MMM/yyyy") + "'";
                }

                if (dtpAscTo.Checked)
                {
                    if (cmbAscDate.SelectedIndex == 0)
                        strFilter = strFilter + " AND doc_date <= '" + dtpAscTo.Value.ToString("dd/MMM/yyyy") + "'";
                    else
                        strFilter = strFilter + " AND trx_date <= '" + dtpAscTo.Value.ToString("dd/MMM/yyyy") + "'";
                }


                // The empty-text check sits inside each case, so an unknown index and empty text
                // both leave the key condition out.
                switch (cboTypeAsc.SelectedIndex)
                {
                    case 0:
                        if (txtAscDoc.Text != "")
                            strFilter = strFilter + " AND doc_no = '" + EscapeQuote(txtAscDoc.Text) + "'";

                        break;
                    case 1:
                        if (txtAscDoc.Text != "")
                            strFilter = strFilter + " AND vendor = '" + EscapeQuote(txtAscDoc.Text) + "'";

                        break;
                    case 2:
                        if (txtAscDoc.Text != "")
                            strFilter = strFilter + " AND irn_no = '" + EscapeQuote(txtAscDoc.Text) + "'";

                        break;
                }

                // The branch term goes first, so every piece above can safely start with " AND".
                strFilter = "branch = '" + EscapeQuote(ce.common.Profile.pBranch) + "'" + strFilter;
                dvDMAPBothAsc = ds.Tables["DMAPBoth2"].DefaultView;
                dvDMAPBothAsc.RowFilter = strFilter;
                this.ugAscDoc.DataSource = dvDMAPBothAsc;
            }
            catch (Exception ex)
            {
                ce.common.StdMsgBox.ShowCatchErr(ex);
            }
        }

        /// <summary>
        /// WHERE suffix for the DMAPBoth2 query, built from the AscDoc controls. Like GetFilter, it
        /// always excludes status 'R', prefixes every column with tablename, and starts each term
        /// with " AND".
        /// </summary>
        private string GetFilterAsc(string tablename)
        {
            string strFilter = "";

            strFilter = strFilter + " AND " + tablename + ".status <> 'R' ";            

            if (dtpAscFr.Checked)
            {
                if (cmbAscDate.SelectedIndex == 0)
                    strFilter = strFilter + " AND " + tablename + ".doc_date >= '" + dtpAscFr.Value.ToString("dd/MMM/yyyy") + "'";
                else
                    strFilter = strFilter + " AND " + tablename + ".trx_date >= '" + dtpAscFr.Value.ToString("dd/MMM/yyyy") + "'";
            }

            if (dtpAscTo.Checked)
            {
                if (cmbAscDate.SelectedIndex == 0)
                    strFilter = strFilter + " AND " + tablename + ".doc_date <= '" + dtpAscTo.Value.ToString("dd/MMM/yyyy") + "'";
                else
                    strFilter = strFilter + " AND " + tablename + ".trx_date <= '" + dtpAscTo.Value.ToString("dd/MMM/yyyy") + "'";
            }


            switch (cboTypeAsc.SelectedIndex)
            {
                case 0:
                    if (txtAscDoc.Text != "")
                        strFilter = strFilter + " AND " + tablename + ".doc_no = '" + EscapeQuote(txtAscDoc.Text) + "'";

                    break;
                case 1:
                    if (txtAscDoc.Text != "")
                        strFilter = strFilter + " AND " + tablename + ".vendor = '" + EscapeQuote(txtAscDoc.Text) + "'";

                    break;
                case 2:
                    if (txtAscDoc.Text != "")
                        strFilter = strFilter + " AND " + tablename + ".irn_no = '" + EscapeQuote(txtAscDoc.Text) + "'";

                    break;
            }

            return strFilter;
        }
        #endregion

        /// <summary>
        /// Reloads every table, including DMAPBoth shown on the other tab, but rebuilds only the
        /// associated-document relations, binding, count and total.
        /// </summary>
        private void butAscFind_Click(object sender, System.EventArgs e)
        {            
            this.LoadTable();
            SetAscDocTableRelation();

            lblAscTtlRec.Text = ds.Tables["DMAPBoth2"].Rows.Count.ToString();
            lblAscTtlAmt.Text = ce.common.UWinGridUtil.CalTotal(ref ugAscDoc, "amount").ToString("#,###,##0.00");            
        }

        /// <summary>
        /// Clears the search value whenever the search type changes, so a document number is not
        /// reused as a vendor code.
        /// </summary>
        private void cboTypeAsc_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            txtAscDoc.Text = "";
        }

        #region "Open Entry"
        /// <summary>
        /// Acts only on a left double-click. It hit-tests the click point to find the grid row
        /// under the cursor and returns when the click falls outside any row, such as on a header
        /// or empty space. Item and history rows also carry source and doc_no columns, hidden but
        /// present, so double-clicking a child row opens the document it belongs to.
        /// </summary>
        private void ug_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Clicks == 2 && e.Button == MouseButtons.Left)
            {
                Infragistics.Win.UIElement objUIElem = (ug.DisplayLayout.UIElement).ElementFromPoint(new Point(e.X, e.Y));

                UltraGridRow uGridr = (UltraGridRow) objUIElem.GetContext(typeof(UltraGridRow));
                if (uGridr == null) return;

                string source = uGridr.Cells["source"].Text.Trim();
                string docNo = uGridr.Cells["doc_no"].Text.Trim();                

                this.OpenAPEntry( source, docNo);
            }
        }

        /// <summary>
        /// Opens the AP entry form for the given source and document through OpenSingleForm, with
        /// this form passed as the second argument. Any exception during construction or opening is
        /// shown with its source and message, so the inquiry form stays open.
        /// </summary>
        private void OpenAPEntry(string source, string doc)
        {
            try
            {
                Form frm = new frmAPEntries(false, source, doc);
                ce.common.UIUtility.OpenSingleForm(ref frm, this, false);
            }
            catch(Exception ex)
            {
                ce.common.StdMsgBox.GeneralErr(ex.Source + "\n" + ex.Message, "OpenAPEntry");
            }
        }
        #endregion
        #endregion
    }
}
