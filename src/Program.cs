/*
 * Starts the Accounts Payable program. Main turns on visual styles and opens the session, and it
 * runs the MDI main window only if that succeeds. OpenSession must run before MainForm is built,
 * because the window's caption and every rights lookup read the Profile fields it sets.
 * OpenSession reads the user's name from the master database and the branch's DefValueSetting rows
 * from the finance database, then copies each setting into static setting classes. Each menu entry
 * builds its form only when clicked, and AddItem shows any non-null form the entry returns as a
 * child of the main window.
 */
using System;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;
using ra.ce.fin.finLib;
using ra.ce.fin.glLib;
using ra.ce.fin.ap.PR;
using SolvoRio.BRINENOMarineSys.Access;
using Npgsql;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// The start: opens the session for the user and branch named in App.config (sign-in is not
	/// rebuilt), then runs the AP main window, whose menu opens the module's forms.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			// Any failure here, such as an unknown user or a query error, shows the message and
			// returns before Application.Run, so no window opens on a half-loaded session.
			try { OpenSession(); }
			catch (Exception ex)
			{
				StdMsgBox.GeneralErr(ex.Message, "Cannot open the session");
				return;
			}
			// Application.Run blocks until MainForm closes, and closing it ends the program.
			Application.Run(new MainForm());
		}

		/// <summary>Sets Profile from App.config and loads the branch's settings from DefValueSetting.</summary>
		public static void OpenSession()
		{
			// User and branch come from appSettings, not from a sign-in, and every later query
			// scoped by user or branch reads these fields.
			Profile.pUser = ConfigurationManager.AppSettings["User"];
			Profile.pBranch = ConfigurationManager.AppSettings["Branch"];
			// One DataSet receives both user_login and DefValueSetting, each under its own table
			// name.
			DataSet ds = new DataSet();
			if (!sqlMaster.OpenTable("user_login", "select * from user_login where user_id = @p0", ref ds, Profile.pUser))
				throw new Exception(sqlMaster.GetErrorMsg);
			if (ds.Tables["user_login"].Rows.Count == 0) throw new Exception("Unknown user " + Profile.pUser);
			Profile.pUserName = ds.Tables["user_login"].Rows[0]["name"].ToString();
			// Zero rows is not treated as an error: every lookup below then returns "", so string
			// settings become "" and flags become false.
			if (!sqlFinance.OpenTable("DefValueSetting", "select * from DefValueSetting where branch = @p0", ref ds, Profile.pBranch))
				throw new Exception(sqlFinance.GetErrorMsg);
			// s returns def_value of the first row whose type equals key, or "" when there is
			// none; with no DATEFORMAT row, SystemSetting.DateFormat becomes "" and its
			// "dd/MM/yyyy" default is lost.
			Func<string, string> s = key =>
			{
				DataRow[] rows = ds.Tables["DefValueSetting"].Select("type = '" + key + "'");
				return rows.Length > 0 ? rows[0]["def_value"].ToString() : "";
			};
			Profile.pCompanyName = s("COMPANYNAME");
			SystemSetting.DateFormat = s("DATEFORMAT");
			// ConvertStrToBool treats only "1", "true" or "y" (trimmed, any case) as true, so a
			// missing setting means false.
			SystemSetting.bJobRelated = ConvertUtil.ConvertStrToBool(s("JOBRELATED"));
			SystemSetting.sOpLink = s("OPLINK");
			FinancialSetting.AmountFormat = s("AMOUNTFORMAT");
			FinancialSetting.GLCodeFormat = s("GLCODEFORMAT");
			FinancialSetting.bSingleCurr = ConvertUtil.ConvertStrToBool(s("SINGLECURR"));
			FinancialSetting.sDefaultCurr = s("DEFAULTCURR");
			FinancialSetting.bGLPostSummary = ConvertUtil.ConvertStrToBool(s("GLPOSTSUMMARY"));
			GLSetting.GLPostingMethod = s("GLPOSTINGMETHOD");
			DefaultAP.APPostingMethod = s("APPOSTINGMETHOD");
			DefaultAP.APAutoUpdate = ConvertUtil.ConvertStrToBool(s("APAUTOUPDATE"));
			DefaultAP.AutoIRN = ConvertUtil.ConvertStrToBool(s("APIRNAUTO"));
			DefaultAP.UseIRNNo = ConvertUtil.ConvertStrToBool(s("APUSEIRN"));
			DefaultAP.IRNPre = s("APIRNPRE");
			DefaultAP.EntrySource = s("APENTRYSOURCE");
			DefaultAP.AdjSource = s("APADJSOURCE");
			DefaultAP.APAdjDebitCode = s("APADJDEBITCODE");
			DefaultAP.APPOSource = s("APPOSOURCE");
			DefaultAP.OpenBalSource = s("APOPENBALSOURCE");
			DefaultAR.OpenBalSource = s("AROPENBALSOURCE");
		}
	}

	/// <summary>The AP main window: an MDI parent whose menu opens each top-level form.</summary>
	public class MainForm : Form
	{
		public MainForm()
		{
			// The caption uses values set by OpenSession, so this constructor must run after it.
			Text = "Accounts Payable - " + Profile.pCompanyName + " (" + Profile.pBranch + " / " + Profile.pUserName + ")";
			IsMdiContainer = true;
			StartPosition = FormStartPosition.Manual;
			// With a manual start position and the primary screen's working area as bounds, the
			// window still fills the screen when restored from maximised.
			Bounds = Screen.PrimaryScreen.WorkingArea;
			WindowState = FormWindowState.Maximized;
			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem file = new ToolStripMenuItem("&File");
			file.DropDownItems.Add("E&xit", null, (o, e) => Close());
			menu.Items.Add(file);
			// MainMenuStrip must be set before any AddItem call, because AddItem searches
			// MainMenuStrip.Items for the top-level menu.
			MainMenuStrip = menu;
			Controls.Add(menu);
			// Rights are read from MenuAccess inside each click handler, so a rights change takes
			// effect on the next click without rebuilding the menu.
			AccessUtil rights = Profile.acessutil;
			// A user with no MenuAccess row gets Access 0, which equals Access.No and is denied;
			// returning null makes AddItem open nothing.
			AddItem("&Payables", "&Supplier Invoices", () => { if (rights.GetMenuAccessRightByKey("APSuppInv").Access != (int)Access.No) return new frmAPList { rights = rights.GetMenuAccessRightByKey("APSuppInv") }; StdMsgBox.GeneralInfo("Access Denied..."); return null; });
			AddItem("&Payables", "&Inquiry", () => new frmInqMain());
			// This entry has no access check of its own; the form is given the rights for six menu
			// keys.
			AddItem("&Payables", "U&tilities", () => new frmUtility
			{
				rights_match = rights.GetMenuAccessRightByKey("APMatching"),
				rights_adjust = rights.GetMenuAccessRightByKey("APAdjustment"),
				rights_close = rights.GetMenuAccessRightByKey("APClosing"),
				rights_recal = rights.GetMenuAccessRightByKey("APRecalculate"),
				rights_DeletedDoc = rights.GetMenuAccessRightByKey("APDeletedDoc"),
				rights_ReversedPostList = rights.GetMenuAccessRightByKey("APReversedPosting")
			});
			AddItem("&Payables", "Document &Matching", () => { if (rights.GetMenuAccessRightByKey("APMatching").Access != (int)Access.No) return new frmAPDocMatching(); StdMsgBox.GeneralInfo("Access Denied..."); return null; });
			// The constructor reports through ok whether it set itself up; when ok is false the
			// new form is never shown.
			AddItem("&Payables", "Single &Entry Invoice", () => { bool ok = false; Form f = new SingleEntryInvoice("NEW", ref ok); return ok ? f : null; });
			AddItem("&Payables", "&Generate Single Invoices", () => { bool ok = false; Form f = new GenerateSingleInvoice(ref ok); return ok ? f : null; });
			AddItem("&Payables", "Vendor &Opening Balance", () => new frmVendOpenBal());
			AddItem("&Payables", "&Reports", () => new frmReport());
			AddItem("&Payables", "&Upload", () => new frmUpload());
			AddItem("P&urchasing", "&New Requisition", () => new frmPR("", "", "", false));
			AddItem("P&urchasing", "Requisition &Summary", () => Requisition("PR", (b, src, doc) => new frmSumPR(b, src, doc)));
			AddItem("P&urchasing", "Section Head &Approval", () => new frmApproval());
			AddItem("P&urchasing", "Accountant &Pricing", () => new frmPRAcctLst());
			AddItem("P&urchasing", "&CEO Approval", () => new frmCEOApproval());
			AddItem("P&urchasing", "&Generate Purchase Orders", () => new frmGenPO());
			AddItem("P&urchasing", "Requisition S&tatus", () => new frmPOStatusLst());
			AddItem("P&urchasing", "P&rice Summary", () => Requisition("PRApp", (b, src, doc) => new frmSumPrice(b, src, doc)));
		}

		/// <summary>
		/// The summaries show one requisition: it is chosen first, from the user's department's
		/// requisitions ("PR") or the approved ones ("PRApp").
		/// </summary>
		private static Form Requisition(string module, Func<string, string, string, Form> open)
		{
			// The department is read from the same user_login table OpenSession uses, and
			// Convert.ToString turns a null result into "".
			NpgsqlCommand cmd = sqlMaster.Db.Command("select dept from user_login where user_id = @u");
			cmd.Parameters.AddWithValue("u", Profile.pUser);
			frmULookupDoc lookup = new frmULookupDoc(module, Convert.ToString(cmd.ExecuteScalar()));
			// ShowDialog is modal, so bSelected and sSelected are read only after the lookup has
			// closed.
			lookup.ShowDialog();
			// The first two selected values go to the form factory after the branch; cancelling
			// returns null, so nothing opens.
			return lookup.bSelected ? open(Profile.pBranch, lookup.sSelected[0], lookup.sSelected[1]) : null;
		}

		/// <summary>Adds a menu entry that opens a new form as a child of this window.</summary>
		public void AddItem(string menu, string caption, Func<Form> open)
		{
			ToolStripMenuItem top = null;
			// The match is on the exact text, including the & accelerator, so "&Payables" and
			// "P&urchasing" stay separate menus and every entry with the same menu text lands
			// under one top item.
			foreach (ToolStripMenuItem item in MainMenuStrip.Items) if (item.Text == menu) top = item;
			// New top-level menus are appended, so menus appear in order of first use: File, then
			// Payables, then Purchasing.
			if (top == null) MainMenuStrip.Items.Insert(MainMenuStrip.Items.Count, top = new ToolStripMenuItem(menu));
			ToolStripMenuItem entry = new ToolStripMenuItem(caption);
			entry.Click += (o, e) =>
			{
				// The factory runs on every click, so repeated clicks open separate copies of the
				// same form.
				Form f = open();
				if (f == null) return;
				// MdiParent is set before Show so the form opens inside the main window.
				f.MdiParent = this;
				f.Show();
			};
			top.DropDownItems.Add(entry);
		}
	}
}
