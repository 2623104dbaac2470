using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

using CrystalDecisions.CrystalReports.Engine;

using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinGrid;

namespace ra.ce.fin.ap
{
    public partial class frmAPEntries_NewCC : System.Windows.Forms.Form
    {
        public double dAmt;
        /// <summary>
        /// This field initializer runs for each new form before the constructor body, so the access
        /// rights for the "APSuppInv" key are fetched once per instance, even before the controls
        /// exist.
        /// </summary>
        public SolvoRio.BRINENOMarineSys.Access.AccessRights rights =
            ra.ce.common.Profile.acessutil.GetMenuAccessRightByKey("APSuppInv");
        string sql;
        string HardCodeBatchNo = "999";
        /// <summary>
        /// dt and ds are created empty with the form and are shared by every method of this
        /// instance rather than created per call.
        /// </summary>
        DataTable dt = new DataTable();
        DataSet ds = new DataSet();
        bool apIrnAuto = false;
        bool apUseIrn = false;
        public bool bAdd = true;
        bool checkDO = false;
        DataTable DMAPNoteClone = new DataTable();
        /// <summary>
        /// The outstanding amount starts at zero for every new form instance.
        /// </summary>
        double amountOutstd = 0.00;
        double sAPHdrAmt = 0;
        double sAPHdrRate = 0;
        /// <summary>
        /// bComplete is an int rather than a bool, so it can hold more than two states.
        /// </summary>
        int bComplete = 0;
        bool creditPass = false;
        bool bDelete = false;
        /// <summary>
        /// Each form instance gets its own base-class object, created with the other field
        /// initializers before InitializeComponent runs.
        /// </summary>
        ra.ce.fin.apLib.APEntriesCC_BaseClass APEntries_BaseClass = new apLib.APEntriesCC_BaseClass();
        
        //IRN 
        string venDO, docnoDO;

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button butExit;
        private System.Windows.Forms.GroupBox gbDate;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.GroupBox gbBatch;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtBatchNo;
        private System.Windows.Forms.Button butLookup;
        private System.Windows.Forms.Button butFind;
        private System.Windows.Forms.TextBox txtSource;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblSource;
        private System.Windows.Forms.Button butLookSrc;
        private System.Windows.Forms.TextBox txtDoc;
        private System.Windows.Forms.Button butLookCurrency;
        private System.Windows.Forms.TextBox txtCurrency;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.GroupBox gbCurrency;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private UltraTabPageControl ultraTabPageControl1;
        private System.Windows.Forms.Button butLookCrd;
        private System.Windows.Forms.Button ButLookVen;
        private UltraTabPageControl ultraTabPageControl2;
        private UltraGrid ugOrgDoc;
        private UltraTabControl uTab;
        private System.Windows.Forms.Button butNewBatch;
        private System.Windows.Forms.Button butDelete;
        private System.Windows.Forms.Button butSave;
        private System.Windows.Forms.Button butNew;
        private System.Windows.Forms.Label lblVen;
        private System.Windows.Forms.TextBox txtVen;
        private System.Windows.Forms.TextBox txtTerm;
        private System.Windows.Forms.Label lblTerm;
        private System.Windows.Forms.TextBox NumRate;
        private System.Windows.Forms.TextBox txtIrnNo;
        private System.Windows.Forms.Label label8;
        private UltraGridRow uDDRow_Chart;
        private System.Windows.Forms.Label label7;
        internal System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label lblMode;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.Label lblBGInvTotal;
        private UltraGrid ug;
        private UltraDropDown uDDChart;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button butDelete2;
        private System.Windows.Forms.Button butNew2;
        private System.Windows.Forms.Button butInsert;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private UltraTabPageControl ultraTabPageControl3;
        private UltraDropDown uDropDownCurr;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.DateTimePicker trxDate;
        private System.Windows.Forms.DateTimePicker DocDate;
        private System.Windows.Forms.DateTimePicker DueDate;
        private System.Windows.Forms.Button butNewOrgDoc;
        private System.Windows.Forms.Button butDelOrgDoc;
        private System.Windows.Forms.Button butPrint;
        private System.Windows.Forms.Button btnGetDO;
        private UltraTabPageControl ultraTabPageControl4;
        private System.Windows.Forms.Button butDelJob;
        private System.Windows.Forms.Button butAddJob;
        private UltraGrid ugJobInfo;
        private System.Windows.Forms.Label lblBatch;
        private UltraTabPageControl ultraTabPageControl5;
        private UltraGrid ugReqPayment;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnDelReqPayment;
        private System.Windows.Forms.Button btnNewReqPayment;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtTotal;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.CheckBox chkOtherJob;
        private System.Windows.Forms.GroupBox grpBoxOthers;
        private System.Windows.Forms.Button butLkpJobOther;
        private System.Windows.Forms.TextBox txtCargoDesc2;
        private System.Windows.Forms.TextBox txtCargoDesc1;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtCustRefNo;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtOtherJob;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtNarra;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent must run first: txtSource and txtDoc are created there and are null
        /// until it returns, so setting their text earlier would throw.
        /// </summary>
        public frmAPEntries_NewCC(bool add, string source, string doc)
        {
            InitializeComponent();
            // bAdd starts as true from its field initializer and is always replaced here by the
            // caller's flag, so a form opened with add false keeps that value.
            bAdd = add;
            // Source and document number are only written into the text boxes here; no lookup or
            // validation runs in the constructor.
            txtSource.Text = source;
            txtDoc.Text = doc;
        }
        #region Dispose
        /// <summary>
        /// Only a disposing call releases the designer components; a finalizer call skips them and
        /// still reaches base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components stays null when the designer created nothing that needs disposal, so
                // this check avoids a null reference.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // base.Dispose is always called, whether or not disposing is true, so the form's own
            // resources are still released.
            base.Dispose(disposing);
        }
        #endregion
    }
}
