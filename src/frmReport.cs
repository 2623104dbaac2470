/*
 * Shows a list of AP reports and opens the one the user picks. On Load it checks the static access
 * right and closes the form if access is zero. Otherwise it styles the controls, builds four list
 * columns and fills one row per entry that APRptMaster.GetRptLst returns. Double-clicking a row
 * passes that row's title to APRptMaster.StartReporting and brings the resulting report form
 * forward. The context menu switches the list view and keeps one menu item checked, and clicking
 * any column header toggles the sort direction.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using SolvoRio.BRINENOMarineSys.Access;
using System.Data.OleDb;
using ra.ce.common;


namespace ra.ce.fin.ap
{
	/// <summary>
	/// Summary description for frmReport.
	/// </summary>
	public class frmReport : System.Windows.Forms.Form
	{
		/// <summary>
		/// Static, so it is read once when the type is first used and shared by every instance of
		/// the form; Load only reads its Access value.
		/// </summary>
		public static SolvoRio.BRINENOMarineSys.Access.AccessRights rights =ra.ce.common.Profile.acessutil.GetMenuAccessRightByKey("APReport");

        #region Variable declaration

		private System.Windows.Forms.ListView lvReport;
		private System.Windows.Forms.ContextMenu ctxmnuViews;
		private System.Windows.Forms.MenuItem mnuItmLIcons;
		private System.Windows.Forms.MenuItem mnuItmSIcons;
		private System.Windows.Forms.MenuItem mnuItmList;
		private System.Windows.Forms.MenuItem mnuItmDetails;
		internal System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button butClose;
		private System.ComponentModel.Container components = null  ;

        #endregion

        #region Constructors and Destructors

		public frmReport()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only an explicit dispose releases the designer container, which is null unless
            // components were added to it; the base form is disposed in both cases.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Web Form Designer generated code

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmReport));
            this.lvReport = new System.Windows.Forms.ListView();
            this.ctxmnuViews = new System.Windows.Forms.ContextMenu();
            this.mnuItmLIcons = new System.Windows.Forms.MenuItem();
            this.mnuItmSIcons = new System.Windows.Forms.MenuItem();
            this.mnuItmList = new System.Windows.Forms.MenuItem();
            this.mnuItmDetails = new System.Windows.Forms.MenuItem();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.butClose = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvReport
            // 
            this.lvReport.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.lvReport.Location = new System.Drawing.Point(24, 96);
            this.lvReport.Name = "lvReport";
            this.lvReport.Size = new System.Drawing.Size(656, 416);
            this.lvReport.TabIndex = 0;
            this.lvReport.DoubleClick += new System.EventHandler(this.lvReport_DoubleClick);
            this.lvReport.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvReport_ColumnClick);
            this.lvReport.SelectedIndexChanged += new System.EventHandler(this.lvReport_SelectedIndexChanged);
            // 
            // ctxmnuViews
            // 
            this.ctxmnuViews.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                         this.mnuItmLIcons,
                                                                                         this.mnuItmSIcons,
                                                                                         this.mnuItmList,
                                                                                         this.mnuItmDetails});
            // 
            // mnuItmLIcons
            // 
            this.mnuItmLIcons.Index = 0;
            this.mnuItmLIcons.Text = "Large Icons";
            this.mnuItmLIcons.Click += new System.EventHandler(this.mnuItmLIcons_Click);
            // 
            // mnuItmSIcons
            // 
            this.mnuItmSIcons.Index = 1;
            this.mnuItmSIcons.Text = "Small Icons";
            this.mnuItmSIcons.Click += new System.EventHandler(this.mnuItmSIcons_Click);
            // 
            // mnuItmList
            // 
            this.mnuItmList.Index = 2;
            this.mnuItmList.Text = "List";
            this.mnuItmList.Click += new System.EventHandler(this.mnuItmList_Click);
            // 
            // mnuItmDetails
            // 
            this.mnuItmDetails.Index = 3;
            this.mnuItmDetails.Text = "Details";
            this.mnuItmDetails.Click += new System.EventHandler(this.mnuItmDetails_Click);
            // 
            // lblUser
            // 
            this.lblUser.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUser.BackColor = System.Drawing.Color.FromArgb(((System.Byte) (64)), ((System.Byte) (64)), ((System.Byte) (64)));
            this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.lblUser.ForeColor = System.Drawing.Color.White;
            this.lblUser.Location = new System.Drawing.Point(440, 0);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(248, 28);
            this.lblUser.TabIndex = 140;
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((System.Byte) (64)), ((System.Byte) (64)), ((System.Byte) (64)));
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(712, 28);
            this.lblTitle.TabIndex = 139;
            this.lblTitle.Text = "   AP - Reports";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Silver;
            this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.butClose});
            this.panel1.Location = new System.Drawing.Point(8, 32);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(696, 48);
            this.panel1.TabIndex = 141;
            // 
            // butClose
            // 
            this.butClose.BackColor = System.Drawing.Color.White;
            this.butClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butClose.Image = ((System.Drawing.Image) (resources.GetObject("butClose.Image")));
            this.butClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butClose.Location = new System.Drawing.Point(16, 8);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(80, 32);
            this.butClose.TabIndex = 55;
            this.butClose.Text = "Close";
            this.butClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // frmReport
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(712, 566);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.lblUser,
                                                                          this.panel1,
                                                                          this.lvReport,
                                                                          this.lblTitle});
            this.Name = "frmReport";
            this.Text = "frmReport";
            this.Load += new System.EventHandler(this.frmReport_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Local Methods

        private void frmReport_Load(object sender, System.EventArgs e)
        {
			// An Access value of zero denies the user: a message is shown, the form is closed, and
			// the return stops the setup calls below from running on a closing form.
			if (rights.Access == 0)
			{
				ra.ce.common.StdMsgBox.GeneralInfo("Access Denied...");
				this.Close() ;
				return;
			}

            this.Text = "AP - Reports";
            lblTitle.Text = "     AP - Reports";
            // SetLVRpt sizes the Name column from the list's current width, and SetReport adds
            // subitems that must match the columns it creates.
            SetUI();
            SetLVRpt();
            SetReport();
        }

        private void SetLVRpt()
        {
            System.Windows.Forms.ColumnHeader hdrSize;
            System.Windows.Forms.ColumnHeader hdrVersion;
            System.Windows.Forms.ColumnHeader hdrMofDate;
            System.Windows.Forms.ColumnHeader hdrName;

            hdrSize         = new ColumnHeader();
            hdrSize.Text    = "Size";
            hdrSize.Width   = 100;
            hdrSize.TextAlign = HorizontalAlignment.Right;

            hdrVersion          = new ColumnHeader();
            hdrVersion.Text     = "Version";
            hdrVersion.Width    = 100;
            hdrVersion.TextAlign    = HorizontalAlignment.Right;

            hdrMofDate          = new ColumnHeader();
            hdrMofDate.Text     = "Date Modified";
            hdrMofDate.Width    = 150;

            hdrName         = new ColumnHeader();
            hdrName.Text    = "Name";
            // The Name column takes the width the other columns leave, minus 25; at the designer
            // width of 656 that is 656 - 100 - 100 - 150 - 25 = 281.
            hdrName.Width   = lvReport.Width - hdrSize.Width - hdrVersion.Width - hdrMofDate.Width - 25;

            lvReport.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { hdrName, hdrSize, hdrVersion,hdrMofDate});
        }

        private void SetUI()
        {
            StandardUI.SetLblUsrPro(ref lblUser);
            StandardUI.SetLblUsrPro(ref lblTitle);

            StandardUI.SetFrmPro(this);
            StandardUI.SetLblUsrPro(ref lblTitle);
            StandardUI.SetLblUsrPro(ref lblUser);
            StandardUI.SetLVPro(ref lvReport);
        }
		
        private void SetReport()
        {
            RptCollection rc = new RptCollection();
            ra.ce.fin.apRpt.APRptMaster ap = new ra.ce.fin.apRpt.APRptMaster();

            // GetRptLst fills rc through the ref parameter and reports success. On failure its
            // ErrMsg is shown and the list stays empty with no context menu attached.
            if (ap.GetRptLst(ref rc))
            {
                lvReport.LargeImageList = ra.ce.common.frmImage.ImgLst32;
                lvReport.SmallImageList = ra.ce.common.frmImage.ImgLst32;
                foreach (ra.ce.common.RptDtls rd in rc)
                {
                    System.Windows.Forms.ListViewItem lvItm;
                    // Every row uses image 19 from ImgLst32, and that list serves as both the
                    // large and the small image list.
                    lvItm = new ListViewItem(rd.RptTitle, 19);
                    // Subitems are added as size, version and date, the same order as the columns
                    // built in SetLVRpt, so each value lands under its header.
                    lvItm.SubItems.Add(rd.RptSize);
                    lvItm.SubItems.Add(rd.RptVers);
                    lvItm.SubItems.Add(rd.RptMofDate);
                    lvReport.Items.Add(lvItm);
                }
                lvReport.ContextMenu = ctxmnuViews;
                CallMenu(mnuItmLIcons, System.Windows.Forms.View.List);
            }
            else
                ra.ce.common.StdMsgBox.GeneralErr(ap.ErrMsg, "Message");
        }

        /// <summary>
        /// Unchecks every menu item and then checks only the given one, so the menu always marks a
        /// single view, then applies the requested view to the list.
        /// </summary>
        private void CallMenu(System.Windows.Forms.MenuItem Para_mnuItm, System.Windows.Forms.View viewType)
        {
            foreach (System.Windows.Forms.MenuItem mnuItm in ctxmnuViews.MenuItems)
                mnuItm.Checked = false;
            Para_mnuItm.Checked = true;
            lvReport.View = viewType;
        }

        private void mnuItmLIcons_Click(object sender, System.EventArgs e)
        {
            CallMenu(mnuItmLIcons, System.Windows.Forms.View.LargeIcon);
        }

        private void mnuItmSIcons_Click(object sender, System.EventArgs e)
        {
            CallMenu(mnuItmSIcons, System.Windows.Forms.View.SmallIcon);
        }

        private void mnuItmList_Click(object sender, System.EventArgs e)
        {
            CallMenu(mnuItmList, System.Windows.Forms.View.List);
        }

        private void mnuItmDetails_Click(object sender, System.EventArgs e)
        {
            CallMenu(mnuItmDetails, System.Windows.Forms.View.Details);
        }

        private void butExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void lvReport_DoubleClick(object sender, System.EventArgs e)
        {
            if(lvReport.SelectedItems.Count == 0)
                return;
            else
            {
                // The static fMdi is set before the master is created. After StartReporting, a
                // non-null static fReport is activated to bring the report window to the front.
                ra.ce.fin.apRpt.APRptMaster.fMdi = this;
                ra.ce.fin.apRpt.APRptMaster arm = new ra.ce.fin.apRpt.APRptMaster();
                // Takes the last entry in SelectedItems and looks up its Text through Items by
                // index, so the report is started by its title.
                arm.StartReporting(lvReport.Items[lvReport.SelectedItems[lvReport.SelectedItems.Count-1].Index].Text);
                if (ra.ce.fin.apRpt.APRptMaster.fReport != null) 
                {
                    ra.ce.fin.apRpt.APRptMaster.fReport.Activate();
                }
            }
            return;
        }

        private void lvReport_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Sorting starts at None, so the first click gives Descending and later clicks
            // alternate. The ListView sorts by item text only, whichever column was clicked.
            if ( lvReport.Sorting == System.Windows.Forms.SortOrder.Descending )	        
                lvReport.Sorting = System.Windows.Forms.SortOrder.Ascending;
            else
                lvReport.Sorting = System.Windows.Forms.SortOrder.Descending;
        }

        private void butClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region ReportViewers

        /// <summary>
        /// Hooked to SelectedIndexChanged in InitializeComponent and has no body; the selection is
        /// read only on double-click.
        /// </summary>
        private void lvReport_SelectedIndexChanged(object sender, System.EventArgs e)
        {
		
        }

        #endregion

    }
}
