/*
 * Inserts one activity row for a document header into a table the caller names, stamped with the
 * current user and time; the insert runs at once, and a failure is shown in a message box rather
 * than thrown.
 */
using System;
using System.Data;
using Npgsql;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.finLib
{
	/// <summary>Writes the activity log: one row for each entry or posting of a document.</summary>
	public class FinanceTransActv
	{
		public void SaveTransActivities(DataRow hdr, string module, string activityTable, bool isEntry, bool isPost)
		{
			try
			{
				NpgsqlCommand cmd = sqlFinance.Db.Command("insert into " + activityTable +
					" (branch, source, doc_no, module, activity, done_by, done_on) values (@b, @s, @d, @m, @a, @u, @t)");
				cmd.Parameters.AddWithValue("b", hdr["branch"].ToString());
				cmd.Parameters.AddWithValue("s", hdr["source"].ToString());
				cmd.Parameters.AddWithValue("d", hdr["doc_no"].ToString());
				cmd.Parameters.AddWithValue("m", module);
				// Posting wins when both flags are set; with neither flag set, the activity is an
				// empty string.
				cmd.Parameters.AddWithValue("a", isPost ? "POST" : isEntry ? "ENTRY" : "");
				cmd.Parameters.AddWithValue("u", Profile.pUser);
				cmd.Parameters.AddWithValue("t", DateTime.Now);
				cmd.ExecuteNonQuery();
			}
			catch (Exception ex) { StdMsgBox.GeneralErr(ex.Message, "SaveTransActivities"); }
		}
	}
}
