/*
 * Displays, read-only, the current branch's vendors with their stored outstanding totals; it reads
 * Vendor.total_out as stored and computes nothing itself. The grid is filled on load, and a
 * binding hook formats the amount columns.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Npgsql;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;
using ra.ce.fin.finLib;

namespace ra.ce.fin.ap
{
	/// <summary>Shows the branch's vendors with their outstanding (Vendor.total_out) after the recalculation.</summary>
	public class RecalculateVendorOutstanding : Form
	{
		private DataGridView grid = new DataGridView();

		public RecalculateVendorOutstanding()
		{
			Text = "Recalculate Vendor Outstanding";
			Size = new Size(560, 420);
			StartPosition = FormStartPosition.CenterParent;
			Label lbl = new Label { Text = "Vendor outstanding recalculated.", Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
			grid.Dock = DockStyle.Fill;
			grid.ReadOnly = true;
			grid.AllowUserToAddRows = grid.AllowUserToDeleteRows = false;
			grid.DataBindingComplete += (o, e) =>
			{
				// Only columns of type double get the amount format and right alignment; that type
				// depends on what the provider returns for the coalesced column.
				foreach (DataGridViewColumn c in grid.Columns)
					if (c.ValueType == typeof(double))
					{
						c.DefaultCellStyle.Format = FinancialSetting.AmountFormat;
						c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
					}
			};
			Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
			AcceptButton = ok;
			// The Fill-docked grid is added before the Top label and the Bottom button, so it
			// takes only the space they leave.
			Controls.Add(grid);
			Controls.Add(lbl);
			Controls.Add(ok);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			DataTable dt = new DataTable();
			try
			{
				NpgsqlCommand cmd = sqlFinance.Db.Command("select code as \"Vendor\", name as \"Name\", curr as \"Curr\", " +
					"coalesce(total_out, 0) as \"Outstanding\" from Vendor where branch = @b order by code");
				cmd.Parameters.AddWithValue("b", Profile.pBranch);
				new NpgsqlDataAdapter(cmd).Fill(dt);
			}
			catch (Exception ex) { StdMsgBox.OpenTableErr(ex.Message, "Vendor"); }
			grid.DataSource = dt;
		}
	}
}
