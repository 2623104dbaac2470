// The AP report host: the report catalogue frmReport lists, a criteria window and the select of each catalogue
// report, and the one report window for every report (its name, formula fields and the rows of each DataTable);
// the Crystal stand-in only keeps a report's data and formulas, so this window is the renderer.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using Npgsql;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;
using ra.ce.fin.apLib;
using ra.ce.fin.apRpt.Reports;
using ra.ce.fin.finLib;

namespace ra.ce.fin.apRpt
{
	/// <summary>
	/// AP reports. Callers set fMdi first: a report window becomes an MDI child of fMdi's main window,
	/// or a plain window owned by fMdi when there is none; fReport is the window the last call opened.
	/// </summary>
	public class APRptMaster
	{
		public static Form fMdi;
		public static Form fReport;
		public string ErrMsg = "";

		/// <summary>A catalogue report: its criteria and the tables it selects (name, select).</summary>
		private class RptDef
		{
			public string Title;
			public bool ByDate, ByVendor;
			public string[] Tables, Sqls;
		}

		private const string DeletedDocs = "Cancellation Account Payable Documents";

		private static string Vend(string col) { return " and (@vfr = '' or " + col + " >= @vfr) and (@vto = '' or " + col + " <= @vto)"; }

		private static readonly string DelWhere = " where a.branch = @branch and a.doc_date >= @dfr and a.doc_date < @dto" + Vend("a.vendor");
		private static readonly string AdjWhere = " where h.branch = @branch and h.type = '" + FixCodeAdjHdrTb.AP + "' and h.trx_date >= @dfr and h.trx_date < @dto" + Vend("h.cust_code");
		private const string AdjJoin = " join AdjHdr h on h.branch = i.branch and h.source = i.source and h.doc_no = i.doc_no and h.type = i.type";

		private static readonly RptDef[] Catalogue =
		{
			new RptDef { Title = "Vendor Opening Balance", ByVendor = true, Tables = new[] { "OpenBal" }, Sqls = new[] {
				"select o.*, v.name as vend_name from OpenBal o left join Vendor v on v.branch = o.branch and v.code = o.cust_code" +
				" where o.branch = @branch and o.type = 'V'" + Vend("o.cust_code") + " order by o.cust_code" } },
			new RptDef { Title = DeletedDocs, ByDate = true, ByVendor = true, Tables = new[] { "APHdrC", "APItmC" }, Sqls = new[] {
				"select a.*, case a.doc_type when 'I' then 'Invoice' when 'C' then 'Credit Note' when 'D' then 'Debit Note' else '' end as doctype," +
				" v.name as vend_name from APHdrC a left join Vendor v on v.branch = a.branch and v.code = a.vendor" + DelWhere +
				" order by a.doc_date, a.source, a.doc_no",
				"select i.* from APItmC i where exists (select 1 from APHdrC a" + DelWhere +
				" and a.branch = i.branch and a.source = i.source and a.doc_no = i.doc_no) order by i.source, i.doc_no, i.line_no" } },
			new RptDef { Title = "Adjustment Report", ByDate = true, ByVendor = true, Tables = new[] { "AdjHdr", "AdjItm" }, Sqls = new[] {
				"select h.*, v.name as vend_name, c.descr as adj_acct_descr, (select sum(i.adj_amt) from AdjItm i where i.branch = h.branch" +
				" and i.source = h.source and i.doc_no = h.doc_no and i.type = h.type) as adj_total from AdjHdr h" +
				" left join Vendor v on v.branch = h.branch and v.code = h.cust_code left join Chart c on c.branch = h.branch and c.code = h.adj_acct" +
				AdjWhere + " order by h.trx_date, h.source, h.doc_no",
				"select i.* from AdjItm i" + AdjJoin + AdjWhere + " order by i.source, i.doc_no, i.ref_source, i.ref_doc" } },
			new RptDef { Title = "Adjustment Transaction Listing Report", ByDate = true, ByVendor = true, Tables = new[] { "AdjTrx" }, Sqls = new[] {
				"select h.trx_date, h.source, h.doc_no, h.cust_code, v.name as vend_name, i.ref_source, i.ref_doc, i.ref_curr, i.ref_rate," +
				" i.adj_amt, h.adj_acct, h.remark, h.posted from AdjItm i" + AdjJoin +
				" left join Vendor v on v.branch = h.branch and v.code = h.cust_code" + AdjWhere +
				" order by h.trx_date, h.source, h.doc_no, i.ref_source, i.ref_doc" } },
		};

		public bool GetRptLst(ref RptCollection list)
		{
			ErrMsg = "";
			if (list == null) list = new RptCollection();
			list.Clear();
			foreach (RptDef d in Catalogue) list.Add(new RptDtls { RptTitle = d.Title });
			return true;
		}

		/// <summary>Asks the range of a catalogue report, selects its rows for the branch and shows them.</summary>
		public void StartReporting(string reportTitle)
		{
			fReport = null;
			RptDef def = Array.Find(Catalogue, d => d.Title == reportTitle);
			if (def == null)
			{
				StdMsgBox.GeneralErr("There is no report named " + reportTitle + ".", "Report");
				return;
			}
			using (frmRptCriteria crit = new frmRptCriteria(def.Title, def.ByDate, def.ByVendor))
			{
				if (crit.ShowDialog() != DialogResult.OK) return;
				DataSet ds = new DataSet("AP");
				for (int i = 0; i < def.Tables.Length; i++)
					if (!crit.Open(ds, def.Tables[i], def.Sqls[i])) return;
				if (ds.Tables[0].Rows.Count == 0)
				{
					StdMsgBox.GeneralInformation("No records found.", def.Title);
					return;
				}
				ReportDocument rpt = def.Title == DeletedDocs ? new RptDeletedDocumentList() : new ReportDocument();
				rpt.SetDataSource(ds);
				FormulaFieldDefinitions f = rpt.DataDefinition.FormulaFields;
				f["CompanyName"].Text = Literal(Profile.pCompanyName);
				f["User"].Text = Literal(Profile.pUser);
				if (def.ByDate)
					f["DateRange"].Text = Literal("From Date: " + crit.DateFr.ToString(SystemSetting.DateFormat) + " To: " + crit.DateTo.ToString(SystemSetting.DateFormat));
				if (def.ByVendor)
					f["VendorRange"].Text = Literal(crit.VendFr == "" && crit.VendTo == "" ? "ALL Vendors"
						: "From Vendor: " + (crit.VendFr == "" ? "(first)" : crit.VendFr) + " To: " + (crit.VendTo == "" ? "(last)" : crit.VendTo));
				ShowReport(def.Title, rpt, false);
			}
		}

		/// <summary>The adjustment reports ("Adjustment Report", "Adjustment Transaction Listing Report") of frmAPAdj.</summary>
		public void StartAdjReporting(string reportTitle) { StartReporting(reportTitle); }

		/// <summary>Shows rpt (its DataSource tables and formula fields) in a report window; flag is not used (callers pass false).</summary>
		public static void ShowReport(string title, ReportDocument rpt, bool flag)
		{
			frmRptViewer f = new frmRptViewer(title, rpt);
			f.FormClosed += (o, e) => { if (ReferenceEquals(fReport, o)) fReport = null; };
			Form main = fMdi == null ? null : fMdi.IsMdiContainer ? fMdi : fMdi.MdiParent;
			if (main != null)
			{
				f.MdiParent = main;
				f.Show();
			}
			else f.Show(fMdi);
			fReport = f;
		}

		/// <summary>s as a Crystal string literal.</summary>
		private static string Literal(string s) { return "'" + (s ?? "").Replace("'", "''") + "'"; }
	}

	/// <summary>The range a catalogue report asks for: dates and/or vendor codes (a blank code is no limit).</summary>
	internal class frmRptCriteria : Form
	{
		private readonly DateTimePicker dtpDateFr = new DateTimePicker { Name = "dtpDateFr" }, dtpDateTo = new DateTimePicker { Name = "dtpDateTo" };
		private readonly ComboBox cboVendFr = new ComboBox { Name = "cboVendFr" }, cboVendTo = new ComboBox { Name = "cboVendTo" };

		public DateTime DateFr { get { return dtpDateFr.Value.Date; } }
		public DateTime DateTo { get { return dtpDateTo.Value.Date; } }
		public string VendFr { get { return cboVendFr.Text.Trim(); } }
		public string VendTo { get { return cboVendTo.Text.Trim(); } }

		public frmRptCriteria(string title, bool byDate, bool byVendor)
		{
			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			int y = 12;
			if (byDate)
			{
				foreach (DateTimePicker d in new[] { dtpDateFr, dtpDateTo })
				{
					d.Format = DateTimePickerFormat.Custom;
					d.CustomFormat = SystemSetting.DateFormat;
				}
				dtpDateFr.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
				dtpDateTo.Value = DateTime.Today;
				AddRow(ref y, "Date from", dtpDateFr, dtpDateTo);
			}
			if (byVendor)
			{
				DataSet ds = new DataSet();
				if (Open(ds, "Vendor", "select code from Vendor where branch = @branch order by code"))
					foreach (DataRow r in ds.Tables["Vendor"].Rows)
					{
						cboVendFr.Items.Add(r["code"].ToString());
						cboVendTo.Items.Add(r["code"].ToString());
					}
				AddRow(ref y, "Vendor from", cboVendFr, cboVendTo);
			}
			Button ok = new Button { Name = "butOK", Text = "OK", Location = new Point(236, y + 8) };
			Button cancel = new Button { Name = "butCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(320, y + 8) };
			ok.Click += butOK_Click;
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.AddRange(new Control[] { ok, cancel });
			ClientSize = new Size(410, y + 44);
		}

		private void AddRow(ref int y, string caption, Control from, Control to)
		{
			from.SetBounds(90, y, 130, 21);
			to.SetBounds(260, y, 130, 21);
			Controls.AddRange(new Control[] { new Label { Text = caption, Location = new Point(12, y + 3), AutoSize = true }, from,
				new Label { Text = "to", Location = new Point(232, y + 3), AutoSize = true }, to });
			y += 30;
		}

		private void butOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		/// <summary>Adds table to ds from sql, which may use @branch, @dfr, @dto (the day after the to date), @vfr and @vto.</summary>
		public bool Open(DataSet ds, string table, string sql)
		{
			try
			{
				NpgsqlCommand cmd = sqlFinance.Db.Command(sql);
				cmd.Parameters.AddWithValue("branch", Profile.pBranch);
				cmd.Parameters.AddWithValue("dfr", DateFr);
				cmd.Parameters.AddWithValue("dto", DateTo.AddDays(1));
				cmd.Parameters.AddWithValue("vfr", VendFr);
				cmd.Parameters.AddWithValue("vto", VendTo);
				new NpgsqlDataAdapter(cmd).Fill(ds, table);
				return true;
			}
			catch (Exception ex)
			{
				StdMsgBox.OpenTableErr(ex.Message, table);
				return false;
			}
		}
	}

	/// <summary>A report on screen: its name, its formula fields (name = value) and one read-only grid per table of its data.</summary>
	public class frmRptViewer : Form
	{
		public frmRptViewer(string title, ReportDocument rpt)
		{
			Text = title;
			Size = new Size(900, 600);
			TabControl tabs = new TabControl { Name = "tabTables", Dock = DockStyle.Fill };
			if (rpt.DataSource != null)
				foreach (DataTable dt in rpt.DataSource.Tables)
				{
					DataGridView grid = new DataGridView { Name = "grid" + dt.TableName, Dock = DockStyle.Fill, ReadOnly = true,
						AllowUserToAddRows = false, AllowUserToDeleteRows = false, DataSource = dt };
					grid.ColumnAdded += (o, e) => Format(e.Column);
					TabPage page = new TabPage(dt.TableName + " (" + dt.Rows.Count + ")") { Name = dt.TableName };
					page.Controls.Add(grid);
					tabs.TabPages.Add(page);
				}
			string formulas = "";
			foreach (FormulaFieldDefinition f in rpt.DataDefinition.FormulaFields)
				formulas += (formulas == "" ? "" : "\n") + f.Name + " = " + Unquote(f.Text);
			Label lblFormulas = new Label { Name = "lblFormulas", Text = formulas, Dock = DockStyle.Top, Padding = new Padding(8, 0, 0, 0),
				Height = formulas == "" ? 0 : (formulas.Split('\n').Length * (Font.Height + 2) + 6) };
			Label lblTitle = new Label { Name = "lblTitle", Text = title, Dock = DockStyle.Top, Height = 32, Padding = new Padding(8, 0, 0, 0),
				Font = new Font(Font.FontFamily, 12F, FontStyle.Bold), TextAlign = ContentAlignment.MiddleLeft };
			// Docking runs from the last control added: the title first, then the formulas, the tables fill the rest.
			Controls.AddRange(new Control[] { tabs, lblFormulas, lblTitle });
		}

		private static void Format(DataGridViewColumn col)
		{
			if (col.ValueType == typeof(double) || col.ValueType == typeof(decimal))
			{
				col.DefaultCellStyle.Format = FinancialSetting.AmountFormat;
				col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			}
			else if (col.ValueType == typeof(DateTime)) col.DefaultCellStyle.Format = SystemSetting.DateFormat;
		}

		/// <summary>The value of a Crystal string literal ('text', quotes doubled inside); other formulas as written.</summary>
		private static string Unquote(string text)
		{
			if (text == null) return "";
			return text.Length >= 2 && text[0] == '\'' && text[text.Length - 1] == '\'' ? text.Substring(1, text.Length - 2).Replace("''", "'") : text;
		}
	}
}
