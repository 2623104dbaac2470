using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

using SolvoRio.BRINENOMarineSys.Access;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// Summary description for frmAPEntries.
	/// </summary>
	public partial class frmAPEntries : System.Windows.Forms.Form
	{
		/// <summary>
		/// Public so code that creates this form can read or set it; its meaning is not fixed by
		/// anything in this part of the class.
		/// </summary>
		public double dAmt;
		/// <summary>
		/// Rights are looked up once per form instance, by the "APSuppInv" menu key, when the field
		/// initializers run before the constructor body.
		/// </summary>
		public SolvoRio.BRINENOMarineSys.Access.AccessRights rights = ra.ce.common.Profile.acessutil.GetMenuAccessRightByKey("APSuppInv");
		/// <summary>
		/// Kept as a string so it compares directly with batch numbers typed into txtBatchNo.
		/// </summary>
		string HardCodeBatchNo = "999";

		string sql;

		System.Data.DataTable dt = new System.Data.DataTable();
		System.Data.DataSet ds = new System.Data.DataSet();

		/// <summary>
		/// Both flags start false, so IRN handling stays off until something sets them.
		/// </summary>
		bool apIrnAuto = false;
		bool apUseIrn = false;

		public bool bAdd = true;

		/// <summary>
		/// checkDO starts false; venDO and docnoDO start null until they are assigned.
		/// </summary>
		bool checkDO = false;
		string venDO;
		string docnoDO;

		/// <summary>
		/// A separate table from dt and ds, so rows held here are not touched when those are
		/// refilled.
		/// </summary>
		System.Data.DataTable DMAPNoteClone = new System.Data.DataTable();

		double amountOutstd = 0;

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
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private System.Windows.Forms.Button butLookCrd;
		private System.Windows.Forms.Button ButLookVen;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private Infragistics.Win.UltraWinGrid.UltraGrid ugOrgDoc;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl uTab;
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

		private Infragistics.Win.UltraWinGrid.UltraGrid ug;
		private Infragistics.Win.UltraWinGrid.UltraDropDown uDDChart;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button butDelete2;
		private System.Windows.Forms.Button butNew2;
		private System.Windows.Forms.Button butInsert;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label2;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
		private Infragistics.Win.UltraWinGrid.UltraDropDown uDropDownCurr;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.DateTimePicker trxDate;
		private System.Windows.Forms.DateTimePicker DocDate;
		private System.Windows.Forms.DateTimePicker DueDate;
		private System.Windows.Forms.Button butNewOrgDoc;
		private System.Windows.Forms.Button butDelOrgDoc;
		private System.Windows.Forms.Button butPrint;
		private System.Windows.Forms.Button btnGetDO;

		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
		private System.Windows.Forms.Button butDelJob;
		private System.Windows.Forms.Button butAddJob;
		private Infragistics.Win.UltraWinGrid.UltraGrid ugJobInfo;
		private System.Windows.Forms.Label lblBatch;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
		private Infragistics.Win.UltraWinGrid.UltraGrid ugReqPayment;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button btnDelReqPayment;
		private System.Windows.Forms.Button btnNewReqPayment;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox txtTotal;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.TextBox txtNarra;

		/// <summary>
		/// Header amount and rate start at zero. Anything that divides by sAPHdrRate has to deal
		/// with the zero case.
		/// </summary>
		double sAPHdrAmt = 0;
		double sAPHdrRate = 0;

		/// <summary>
		/// An int rather than a bool, so it can hold more than two states.
		/// </summary>
		int bComplete = 0;
		bool creditPass = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// add sets bAdd, which picks new-entry or existing-entry mode. source and doc fill the key
		/// text boxes.
		/// </summary>
		public frmAPEntries(bool add, string source, string doc)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// These assignments come after InitializeComponent, because the text boxes do not
			// exist before it runs. Any designer defaults in them are overwritten here.
			bAdd = add;
			txtSource.Text = source;
			txtDoc.Text = doc;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit Dispose, not on the finalizer
			// path. components stays null when the designer added no non-control components.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Always called, so the base Form releases its own handle and child controls whether
			// or not disposing is true.
			base.Dispose(disposing);
		}
	}
}
