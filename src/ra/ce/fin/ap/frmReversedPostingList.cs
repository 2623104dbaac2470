/*
 * Fills a read-only grid on load from ReversedPosting for the current branch, using display
 * aliases as column headers, with a Close button below.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Npgsql;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	/// <summary>Lists the AP postings reversed in this branch (ReversedPosting, fr_module 'AP'), latest first.</summary>
	public class frmReversedPostingList : Form
	{
		private DataGridView grid = new DataGridView();

		public frmReversedPostingList()
		{
			Text = "Reversed Posting List";
			Size = new Size(900, 450);
			grid.Dock = DockStyle.Fill;
			grid.ReadOnly = true;
			grid.AllowUserToAddRows = grid.AllowUserToDeleteRows = false;
			grid.DataBindingComplete += (o, e) =>
			{
				foreach (DataGridViewColumn c in grid.Columns)
					if (c.ValueType == typeof(DateTime)) c.DefaultCellStyle.Format = SystemSetting.DateFormat;
			};
			Button close = new Button { Text = "Close", Dock = DockStyle.Bottom };
			close.Click += (o, e) => Close();
			// The grid is added before the Bottom button, so its Fill dock takes the remaining
			// space.
			Controls.Add(grid);
			Controls.Add(close);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			DataTable dt = new DataTable();
			try
			{
				NpgsqlCommand cmd = sqlFinance.Db.Command("select source as \"Source\", doc_no as \"Doc No\", doc_type as \"Doc Type\", batch_no as \"Batch No\", " +
					"doc_date as \"Doc Date\", reversed_date as \"Reversed On\", reversed_by as \"Reversed By\", reversed_remark as \"Remark\" " +
					"from ReversedPosting where branch = @b and fr_module = 'AP' order by reversed_date desc, source, doc_no");
				cmd.Parameters.AddWithValue("b", Profile.pBranch);
				new NpgsqlDataAdapter(cmd).Fill(dt);
			}
			catch (Exception ex) { StdMsgBox.OpenTableErr(ex.Message, "ReversedPosting"); }
			grid.DataSource = dt;
		}
	}
}
