/*
 * Collects a short remark in a dialog. Pressing Save copies the text into sRemark and closes the
 * form, so the caller reads sRemark after the dialog ends.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ra.ce.fin.ap
{
	public class frmAppRemark : Form
	{
		private Label lblTitle;
		private System.ComponentModel.Container components = null;
		public RichTextBox rtbRemark;
		private Label label2;
        /// <summary>
        /// Stays empty if the form is closed without Save.
        /// </summary>
        public string sRemark = "";
        private GroupBox groupBox1;
        public Button butSave;

		public frmAppRemark()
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.rtbRemark = new System.Windows.Forms.RichTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.butSave = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(416, 28);
            this.lblTitle.TabIndex = 147;
            this.lblTitle.Text = "Purchase Requisition Approval Remark";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rtbRemark
            // 
            this.rtbRemark.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbRemark.Location = new System.Drawing.Point(72, 56);
            this.rtbRemark.MaxLength = 50;
            this.rtbRemark.Name = "rtbRemark";
            this.rtbRemark.Size = new System.Drawing.Size(256, 40);
            this.rtbRemark.TabIndex = 160;
            this.rtbRemark.Text = "";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 21);
            this.label2.TabIndex = 159;
            this.label2.Text = "Remark";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.butSave});
            this.groupBox1.Location = new System.Drawing.Point(336, 46);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(64, 58);
            this.groupBox1.TabIndex = 161;
            this.groupBox1.TabStop = false;
            // 
            // butSave
            // 
            this.butSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butSave.Location = new System.Drawing.Point(8, 11);
            this.butSave.Name = "butSave";
            this.butSave.Size = new System.Drawing.Size(48, 39);
            this.butSave.TabIndex = 0;
            this.butSave.Click += new System.EventHandler(this.butSave_Click);
            // 
            // frmAppRemark
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(416, 125);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.groupBox1,
                                                                          this.rtbRemark,
                                                                          this.label2,
                                                                          this.lblTitle});
            this.Name = "frmAppRemark";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = " Purchase Requisition Approval Remark";
            this.Load += new System.EventHandler(this.frmAppRemark_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        private void frmAppRemark_Load(object sender, System.EventArgs e)
        {
            // Gives the Save button image 10 from the shared image list at the large button size.
            ra.ce.common.StandardUI.SetBtnPro(ref butSave, ref  ra.ce.common.frmImage.ImgLst32, 10, common.StandardUI.LargeBtnSize);
        }

        private void butSave_Click(object sender, System.EventArgs e)
        {
            // The text is at most 50 characters because of the box's MaxLength.
            sRemark = rtbRemark.Text;
            this.Close();
        }
	}	
}
