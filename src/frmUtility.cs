/*
 * Hosts the AP utility screens as buttons on one maximized form. Load styles the header labels and
 * shows the batch button only when DefaultAP.APPostingMethod is "1". The same setting picks the
 * batch or regular closing screen. Hovering over a button fills txtDesc through GetDesc with a
 * short text code. Most screens open through UIUtility.OpenSingleForm with this form as owner. The
 * vendor recalculation runs APUtil.CalcVenTtlOut directly and then shows a modal result form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ra.ce.fin.Utilities;
using ra.ce.common;
using ra.ce.fin.finLib;
using SolvoRio.BRINENOMarineSys.Access;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// AP utilities hub. Matching, adjustment, closing, recalculation, deleted documents and the
	/// reversed posting list check their AccessRights
	/// first: Access.No shows "Access Denied..." and stops, and any other level proceeds. The
	/// remaining buttons open their screens with no check.
	/// </summary>
	public class frmUtility : Form
	{
        public Form fMdiForm;
        /// <summary>
        /// Handlers read only the Access value of these objects, so a caller must assign them
        /// before a click for a level other than the one a new AccessRights carries to apply.
        /// </summary>
        public AccessRights rights_match = new AccessRights();
        public AccessRights rights_adjust = new AccessRights();
        public AccessRights rights_recal = new AccessRights();
        public AccessRights rights_close = new AccessRights();
        public AccessRights rights_DeletedDoc = new AccessRights();
        public AccessRights rights_ReversedPostList = new AccessRights();
        private Button butPosting;
        private TextBox txtDesc;
        internal Label lblUser;
        internal Label lblTitle;
        private Button butClose;
		private System.ComponentModel.Container components = null;
		private Button butTransMatch;
        private Button butAdjustment;
        private Button butCalcVen;
        private Button butAPEntry;
        private Infragistics.Win.Misc.UltraButton butARBatch;
        private Button butUnpstSI;
        private Button butDeletedDoc;
        private Button butReversedPostList;

		public frmUtility()
		{
			InitializeComponent();		
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUtility));
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.butPosting = new System.Windows.Forms.Button();
            this.txtDesc = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.butClose = new System.Windows.Forms.Button();
            this.butTransMatch = new System.Windows.Forms.Button();
            this.butAdjustment = new System.Windows.Forms.Button();
            this.butCalcVen = new System.Windows.Forms.Button();
            this.butAPEntry = new System.Windows.Forms.Button();
            this.butARBatch = new Infragistics.Win.Misc.UltraButton();
            this.butUnpstSI = new System.Windows.Forms.Button();
            this.butDeletedDoc = new System.Windows.Forms.Button();
            this.butReversedPostList = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // butPosting
            // 
            this.butPosting.BackColor = System.Drawing.Color.White;
            this.butPosting.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butPosting.Image = ((System.Drawing.Image)(resources.GetObject("butPosting.Image")));
            this.butPosting.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butPosting.Location = new System.Drawing.Point(64, 144);
            this.butPosting.Name = "butPosting";
            this.butPosting.Size = new System.Drawing.Size(88, 80);
            this.butPosting.TabIndex = 88;
            this.butPosting.Text = "Closing";
            this.butPosting.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.butPosting.UseVisualStyleBackColor = false;
            this.butPosting.Click += new System.EventHandler(this.butPosting_Click);
            this.butPosting.MouseEnter += new System.EventHandler(this.butPosting_MouseEnter);
            // 
            // txtDesc
            // 
            this.txtDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDesc.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.txtDesc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDesc.Location = new System.Drawing.Point(64, 232);
            this.txtDesc.Multiline = true;
            this.txtDesc.Name = "txtDesc";
            this.txtDesc.Size = new System.Drawing.Size(662, 251);
            this.txtDesc.TabIndex = 139;
            // 
            // lblUser
            // 
            this.lblUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUser.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUser.ForeColor = System.Drawing.Color.White;
            this.lblUser.Location = new System.Drawing.Point(256, 0);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(522, 30);
            this.lblUser.TabIndex = 138;
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(806, 30);
            this.lblTitle.TabIndex = 137;
            this.lblTitle.Text = "   AP - Utilities";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // butClose
            // 
            this.butClose.BackColor = System.Drawing.Color.Silver;
            this.butClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butClose.Image = ((System.Drawing.Image)(resources.GetObject("butClose.Image")));
            this.butClose.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butClose.Location = new System.Drawing.Point(502, 48);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(88, 80);
            this.butClose.TabIndex = 141;
            this.butClose.Text = "Close";
            this.butClose.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.butClose.UseVisualStyleBackColor = false;
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            this.butClose.MouseEnter += new System.EventHandler(this.butClose_MouseEnter);
            // 
            // butTransMatch
            // 
            this.butTransMatch.BackColor = System.Drawing.Color.White;
            this.butTransMatch.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butTransMatch.Image = ((System.Drawing.Image)(resources.GetObject("butTransMatch.Image")));
            this.butTransMatch.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butTransMatch.Location = new System.Drawing.Point(64, 48);
            this.butTransMatch.Name = "butTransMatch";
            this.butTransMatch.Size = new System.Drawing.Size(88, 80);
            this.butTransMatch.TabIndex = 142;
            this.butTransMatch.Text = "Documents Matching";
            this.butTransMatch.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.butTransMatch.UseVisualStyleBackColor = false;
            this.butTransMatch.Click += new System.EventHandler(this.butTransMatch_Click);
            this.butTransMatch.MouseEnter += new System.EventHandler(this.butTransMatch_MouseEnter);
            // 
            // butAdjustment
            // 
            this.butAdjustment.BackColor = System.Drawing.Color.White;
            this.butAdjustment.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butAdjustment.Image = ((System.Drawing.Image)(resources.GetObject("butAdjustment.Image")));
            this.butAdjustment.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butAdjustment.Location = new System.Drawing.Point(170, 48);
            this.butAdjustment.Name = "butAdjustment";
            this.butAdjustment.Size = new System.Drawing.Size(88, 80);
            this.butAdjustment.TabIndex = 143;
            this.butAdjustment.Text = "Documents Adjustment";
            this.butAdjustment.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.butAdjustment.UseVisualStyleBackColor = false;
            this.butAdjustment.Click += new System.EventHandler(this.butAdjustment_Click);
            this.butAdjustment.MouseEnter += new System.EventHandler(this.butAdjustment_MouseEnter);
            // 
            // butCalcVen
            // 
            this.butCalcVen.BackColor = System.Drawing.Color.White;
            this.butCalcVen.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butCalcVen.Image = ((System.Drawing.Image)(resources.GetObject("butCalcVen.Image")));
            this.butCalcVen.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butCalcVen.Location = new System.Drawing.Point(280, 48);
            this.butCalcVen.Name = "butCalcVen";
            this.butCalcVen.Size = new System.Drawing.Size(88, 80);
            this.butCalcVen.TabIndex = 144;
            this.butCalcVen.Text = "Re-Calculate Vendor Outstanding";
            this.butCalcVen.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.butCalcVen.UseVisualStyleBackColor = false;
            this.butCalcVen.Click += new System.EventHandler(this.butCalcVen_Click);
            this.butCalcVen.MouseEnter += new System.EventHandler(this.butCalcVen_MouseEnter);
            // 
            // butAPEntry
            // 
            this.butAPEntry.BackColor = System.Drawing.Color.White;
            this.butAPEntry.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butAPEntry.Image = ((System.Drawing.Image)(resources.GetObject("butAPEntry.Image")));
            this.butAPEntry.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butAPEntry.Location = new System.Drawing.Point(170, 145);
            this.butAPEntry.Name = "butAPEntry";
            this.butAPEntry.Size = new System.Drawing.Size(88, 80);
            this.butAPEntry.TabIndex = 145;
            this.butAPEntry.Text = "AP Entries";
            this.butAPEntry.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.butAPEntry.UseVisualStyleBackColor = false;
            this.butAPEntry.Click += new System.EventHandler(this.butAPEntry_Click);
            this.butAPEntry.MouseEnter += new System.EventHandler(this.butAPEntry_MouseEnter);
            // 
            // butARBatch
            // 
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            appearance3.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance3.ImageVAlign = Infragistics.Win.VAlign.Top;
            appearance3.TextVAlign = Infragistics.Win.VAlign.Bottom;
            this.butARBatch.Appearance = appearance3;
            this.butARBatch.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPButton;
            this.butARBatch.ImageSize = new System.Drawing.Size(30, 30);
            this.butARBatch.Location = new System.Drawing.Point(502, 145);
            this.butARBatch.Name = "butARBatch";
            this.butARBatch.Size = new System.Drawing.Size(96, 80);
            this.butARBatch.TabIndex = 160;
            this.butARBatch.Text = "New Batch";
            this.butARBatch.Visible = false;
            this.butARBatch.Click += new System.EventHandler(this.butARBatch_Click);
            // 
            // butUnpstSI
            // 
            this.butUnpstSI.BackColor = System.Drawing.Color.White;
            this.butUnpstSI.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butUnpstSI.Image = ((System.Drawing.Image)(resources.GetObject("butUnpstSI.Image")));
            this.butUnpstSI.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butUnpstSI.Location = new System.Drawing.Point(280, 144);
            this.butUnpstSI.Name = "butUnpstSI";
            this.butUnpstSI.Size = new System.Drawing.Size(88, 82);
            this.butUnpstSI.TabIndex = 161;
            this.butUnpstSI.Text = "Reverse For Supplier Invoice";
            this.butUnpstSI.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.butUnpstSI.UseVisualStyleBackColor = false;
            this.butUnpstSI.Click += new System.EventHandler(this.butUnpstSI_Click);
            // 
            // butDeletedDoc
            // 
            this.butDeletedDoc.BackColor = System.Drawing.Color.White;
            this.butDeletedDoc.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butDeletedDoc.Image = ((System.Drawing.Image)(resources.GetObject("butDeletedDoc.Image")));
            this.butDeletedDoc.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butDeletedDoc.Location = new System.Drawing.Point(392, 48);
            this.butDeletedDoc.Name = "butDeletedDoc";
            this.butDeletedDoc.Size = new System.Drawing.Size(88, 80);
            this.butDeletedDoc.TabIndex = 162;
            this.butDeletedDoc.Text = "Deleted Documents";
            this.butDeletedDoc.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.butDeletedDoc.UseVisualStyleBackColor = false;
            this.butDeletedDoc.Click += new System.EventHandler(this.butDeletedDoc_Click);
            // 
            // butReversedPostList
            // 
            this.butReversedPostList.BackColor = System.Drawing.Color.White;
            this.butReversedPostList.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butReversedPostList.Image = ((System.Drawing.Image)(resources.GetObject("butReversedPostList.Image")));
            this.butReversedPostList.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butReversedPostList.Location = new System.Drawing.Point(392, 146);
            this.butReversedPostList.Name = "butReversedPostList";
            this.butReversedPostList.Size = new System.Drawing.Size(88, 80);
            this.butReversedPostList.TabIndex = 163;
            this.butReversedPostList.Text = "Reversed Posting Documents";
            this.butReversedPostList.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.butReversedPostList.UseVisualStyleBackColor = false;
            this.butReversedPostList.Click += new System.EventHandler(this.butReversedPostList_Click);
            // 
            // frmUtility
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(806, 512);
            this.Controls.Add(this.butReversedPostList);
            this.Controls.Add(this.butDeletedDoc);
            this.Controls.Add(this.butUnpstSI);
            this.Controls.Add(this.butARBatch);
            this.Controls.Add(this.butAPEntry);
            this.Controls.Add(this.butCalcVen);
            this.Controls.Add(this.butAdjustment);
            this.Controls.Add(this.butTransMatch);
            this.Controls.Add(this.butClose);
            this.Controls.Add(this.txtDesc);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.butPosting);
            this.Name = "frmUtility";
            this.Text = "AP Utilities";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmUtilities_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private void frmUtilities_Load(object sender, EventArgs e)
        {
            SetUI();
        }

        private void SetUI()
        {
            StandardUI.SetLblUsrPro(ref this.lblTitle);
            StandardUI.SetLblUsrPro(ref this.lblUser);
            StandardUI.SetFrmPro(this);
            // Hidden by default in the designer, so any other posting method leaves the New Batch
            // button invisible.
            if (DefaultAP.APPostingMethod == "1")
            {
                this.butARBatch.Visible = true;  
            }
        }

        private void butTransMatch_Click(object sender, EventArgs e)
        {
            if (rights_match.Access == (int)Access.No)
            {
                StdMsgBox.GeneralInfo("Access Denied...");
                return;
            }

            Form frmM = new frmMatching();
            UIUtility.OpenSingleForm(ref frmM, this); 
        }

        private void butAdjustment_Click(object sender, EventArgs e)
        {
            if (rights_adjust.Access == (int)Access.No)
            {
                StdMsgBox.GeneralInfo("Access Denied...");
                return;
            }

            Form frmA = new frmAPAdj();
            UIUtility.OpenSingleForm(ref frmA, this);      
        }

        private void butPosting_Click(object sender, EventArgs e)
        {
            if (rights_close.Access == (int)Access.No)
            {
                StdMsgBox.GeneralInfo("Access Denied...");
                return;
            }

            Form frmC;
            // Method "1" opens the batch closing screen; any other value opens the regular closing
            // screen.
            if (DefaultAP.APPostingMethod == "1")
            {
                frmClosingPRByBatch f = new frmClosingPRByBatch();
                // Both closing screens receive this form's MDI parent, not this form, as their
                // parentForm.
                f.parentForm = this.MdiParent;
                frmC = f;
                UIUtility.OpenSingleForm(ref frmC, this);    

            }
            else
            {
                frmClosing f = new frmClosing();
                f.parentForm = this.MdiParent;
                frmC = f; 
                UIUtility.OpenSingleForm(ref frmC, this);          
            }
        }

        private void butReverse_Click(object sender, EventArgs e)
        {
        }

        private void butPosting_MouseEnter(object sender, EventArgs e)
        {
            GetDesc("P");
        }

        /// <summary>
        /// Maps a short code to help text. A code not listed leaves the previous text in place.
        /// Buttons without a MouseEnter handler, such as the reverse, deleted and reversed-list
        /// buttons, keep whatever text was shown last.
        /// </summary>
        private void GetDesc(string type)
        {
            switch(type)
            {
                case "A":
                   txtDesc.Text = "Provide features to adjust the documents amount.";
                    break;
                case "M":
                   txtDesc.Text = "Provide features to match the Invoice with the Credit/Debit Note or top match the open receipt with the document.";
                    break;
                case "P":
                   txtDesc.Text = "Supplier's Invoices / Debit Note / Credit Note Posting.";
                    break;
                case "R":
                   txtDesc.Text = "Reverse Supplier's Invoices / Debit Note / Credit Note Posting.";
                    break;
                case "OI":
                  txtDesc.Text = "Opening AP Documents.";
                   break;
                case "E":
                  txtDesc.Text = "Close the Utilities form.";
                    break;
                case "CV":
                    txtDesc.Text = "Re-calculating the vendor outstanding.";
                    break;
            }
        }
  
        /// <summary>
        /// Uses code "R", the reverse-posting text.
        /// </summary>
        private void butReverse_MouseEnter(object sender, EventArgs e)
        {
            GetDesc("R");
        }

        private void butClose_Click(object sender, EventArgs e)
        {
            this.Close();            
        }
 
        private void butClose_MouseEnter(object sender, EventArgs e)
        {
            GetDesc("E");
        }
 
        private void butTransMatch_MouseEnter(object sender, EventArgs e)
        {
            GetDesc("M");
        }

        private void butAdjustment_MouseEnter(object sender, EventArgs e)
        {
            GetDesc("A");

        }

        private void butCalcVen_Click(object sender, EventArgs e)
        {

            if (rights_recal.Access == (int)Access.No)
            {
                StdMsgBox.GeneralInfo("Access Denied...");
                return;
            }

            // The result of CalcVenTtlOut is not checked here, and the dialog opens afterward
            // whatever the call returned.
            APUtil.CalcVenTtlOut();
            Form recalculateV = new RecalculateVendorOutstanding();
            recalculateV.ShowDialog();
        }

        private void butCalcVen_MouseEnter(object sender, EventArgs e)
        {
            GetDesc("CV");
        }

        private void butAPEntry_Click(object sender, EventArgs e)
        {
            // Opens the AP entries screen with true and two empty strings as its arguments.
            Form fAPEntry = new frmAPEntriesUnClose(true, "", "");
			UIUtility.OpenSingleForm(ref fAPEntry, this);

        }

        private void butAPEntry_MouseEnter(object sender, EventArgs e)
        {
            // Uses code "OI", the opening documents text.
            GetDesc("OI");
        }

        private void butARBatch_Click(object sender, EventArgs e)
        {
            bool saveFlag = false;
            // The batch form's constructor sets saveFlag through the ref argument, and the form
            // opens only when the flag comes back true.
            Form frmBatch = new NewBatchForm(TableName_Batch.APBatch, ref saveFlag);
			if (saveFlag) UIUtility.OpenSingleForm(ref frmBatch, this);

        }

        private void butUnpstSI_Click(object sender, EventArgs e)
        {
            Form fUnPstSI = new frmAPUnPstPV();
            UIUtility.OpenSingleForm(ref fUnPstSI, this);
        }

        private void butDeletedDoc_Click(object sender, EventArgs e)
        {
            if (rights_DeletedDoc.Access == (int)Access.No)
            {
                StdMsgBox.GeneralInfo("Access Denied...");
                return;
            }

            Form inv = new frmDeletedInvInquiry();
            UIUtility.OpenSingleForm(ref inv, this);

        }

        private void butReversedPostList_Click(object sender, EventArgs e)
        {
            if (rights_ReversedPostList.Access == (int)Access.No)
            {
                StdMsgBox.GeneralInfo("Access Denied...");
                return;
            }

            Form f = new frmReversedPostingList();
            UIUtility.OpenSingleForm(ref f, this);
        }

		
	}
}
