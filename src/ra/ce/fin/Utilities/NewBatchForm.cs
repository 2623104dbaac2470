/*
 * Builds a small batch-entry dialog over one batch table, whose name is joined into the SQL text.
 * The constructor lays out three inputs and, only for the AP batch table, scans the branch's
 * existing batch numbers to propose the next one; ok reports whether that succeeded. Save checks
 * that the branch, number and period are not already stored, then inserts an empty, unposted batch
 * stamped with the current user and time. The dialog closes only on success.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Npgsql;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.Utilities
{
	/// <summary>Posting batch tables.</summary>
	public static class TableName_Batch
	{
		public const string APBatch = "APBatch";
	}

	/// <summary>
	/// Creates a posting batch (branch, batch no, finance period yyyyMM, description) in the
	/// batch table, not yet posted. The constructor proposes the next batch number and sets ok
	/// when the table can take one; Save writes the row.
	/// </summary>
	public class NewBatchForm : Form
	{
		private readonly string table;
		private TextBox txtBatchNo = new TextBox(), txtDescr = new TextBox();
		private DateTimePicker dtpPeriod = new DateTimePicker();

		public NewBatchForm(string batchTable, ref bool ok)
		{
			table = batchTable;
			Text = "New Batch";
			ClientSize = new Size(380, 150);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			dtpPeriod.Format = DateTimePickerFormat.Custom;
			dtpPeriod.CustomFormat = "MM/yyyy";
			dtpPeriod.ShowUpDown = true;
			txtDescr.Width = 250;
			int y = 12;
			// The three inputs are laid out top to bottom in this order, each with a label to its
			// left, 30 pixels apart.
			foreach (Control c in new Control[] { txtBatchNo, dtpPeriod, txtDescr })
			{
				string caption = c == txtBatchNo ? "Batch No" : c == dtpPeriod ? "Period" : "Description";
				Controls.Add(new Label { Text = caption, Location = new Point(12, y + 3), AutoSize = true });
				c.Location = new Point(110, y);
				Controls.Add(c);
				y += 30;
			}
			Button save = new Button { Text = "Save", Location = new Point(200, y + 8) };
			Button close = new Button { Text = "Close", Location = new Point(285, y + 8) };
			save.Click += (o, e) => Save();
			close.Click += (o, e) => Close();
			Controls.Add(save);
			Controls.Add(close);
			// For any other table ProposeBatchNo is not run and ok is false; ok is also false when
			// reading the table fails.
			ok = table == TableName_Batch.APBatch && ProposeBatchNo();
		}

		/// <summary>One more than the highest numeric batch number of the branch.</summary>
		private bool ProposeBatchNo()
		{
			try
			{
				// Every stored number of the branch counts, whatever its period, and non-numeric
				// ones are skipped. For example, "0007", "0012" and "A3" give 13, shown as "0013";
				// no rows give "0001".
				int next = 1, n;
				NpgsqlCommand cmd = sqlFinance.Db.Command("select batchno from " + table + " where branchid = @b");
				cmd.Parameters.AddWithValue("b", Profile.pBranch);
				using (NpgsqlDataReader r = cmd.ExecuteReader())
					while (r.Read())
						if (int.TryParse(r[0].ToString(), out n) && n >= next) next = n + 1;
				txtBatchNo.Text = next.ToString("0000");
				return true;
			}
			catch (Exception ex) { StdMsgBox.OpenTableErr(ex.Message, table); return false; }
		}

		private void Save()
		{
			// The period is stored as a four-digit year followed by a two-digit month; the
			// picker's day is ignored.
			string batchNo = txtBatchNo.Text.Trim(), period = dtpPeriod.Value.ToString("yyyyMM");
			if (batchNo == "") { StdMsgBox.MandatoryFail(ref txtBatchNo, "Batch No"); return; }
			try
			{
				NpgsqlCommand cmd = sqlFinance.Db.Command("select count(*) from " + table + " where branchid = @b and batchno = @n and financeperiod = @p");
				cmd.Parameters.AddWithValue("b", Profile.pBranch);
				cmd.Parameters.AddWithValue("n", batchNo);
				cmd.Parameters.AddWithValue("p", period);
				// The duplicate check covers branch, number and period together, so the same
				// number can exist in another period.
				if (Convert.ToInt32(cmd.ExecuteScalar()) > 0) { StdMsgBox.PrimaryKeyExist("Batch No " + batchNo); return; }
				cmd = sqlFinance.Db.Command("insert into " + table + " (branchid, batchno, financeperiod, description, batchtotalamt, totaltrx, " +
					"printedyn, createdby, datecreated, postedyn) values (@b, @n, @p, @d, 0, 0, 'N', @u, @t, 'N')");
				cmd.Parameters.AddWithValue("b", Profile.pBranch);
				cmd.Parameters.AddWithValue("n", batchNo);
				cmd.Parameters.AddWithValue("p", period);
				cmd.Parameters.AddWithValue("d", txtDescr.Text.Trim());
				cmd.Parameters.AddWithValue("u", Profile.pUser);
				cmd.Parameters.AddWithValue("t", DateTime.Now);
				cmd.ExecuteNonQuery();
			}
			catch (Exception ex) { StdMsgBox.UpdateError(table, ex.Message); return; }
			StdMsgBox.SaveSuccess();
			Close();
		}
	}
}
