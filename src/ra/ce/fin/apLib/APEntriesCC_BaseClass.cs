using System;
using System.Data;
using System.Data.Common;
using Npgsql;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.apLib
{
	/// <summary>Field records of the AP entry forms.</summary>
	public static class APEntries_Fields
	{
		/// <summary>One DMAPOtherJob record: the "other job" of a CargoCare AP document.</summary>
		public struct OtherJobInfo
		{
			public string source, doc_no, job_no, cust_ref_no, CargoDesc1, CargoDesc2;
		}
	}

	/// <summary>Gives an empty other-job record.</summary>
	public interface APOtherJob_Properties
	{
		APEntries_Fields.OtherJobInfo InitFields();
	}

	/// <summary>
	/// The other-job record (DMAPOtherJob) of the CargoCare AP entry form, kept in the form's
	/// DataSet: loaded with its archive DMAPOtherJobC, changed there, saved by the form's update
	/// through APAdapter.adAPOtherJob / adAPOtherJobC. Failures leave the reason in sqlFinance.GetErrorMsg.
	/// </summary>
	public class APEntriesCC_BaseClass : APOtherJob_Properties
	{
		private const string Tb = "DMAPOtherJob", TbC = "DMAPOtherJobC";

		public APEntries_Fields.OtherJobInfo InitFields()
		{
			APEntries_Fields.OtherJobInfo info = new APEntries_Fields.OtherJobInfo();
			info.source = info.doc_no = info.job_no = info.cust_ref_no = info.CargoDesc1 = info.CargoDesc2 = "";
			return info;
		}

		/// <summary>Copies the table's first record into info and returns it.</summary>
		public APEntries_Fields.OtherJobInfo FetchRecord(DataTable table, ref APEntries_Fields.OtherJobInfo info)
		{
			DataRow[] rows = table == null ? new DataRow[0] : table.Select();
			if (rows.Length == 0) return info;
			DataRow r = rows[0];
			info.source = r["source"].ToString();
			info.doc_no = r["doc_no"].ToString();
			info.job_no = r["job_no"].ToString();
			info.cust_ref_no = r["cust_ref_no"].ToString();
			info.CargoDesc1 = r["cargodesc1"].ToString();
			info.CargoDesc2 = r["cargodesc2"].ToString();
			return info;
		}

		/// <summary>Opens DMAPOtherJob and DMAPOtherJobC of the document (key.source, key.doc_no) into ds.</summary>
		public bool LoadAPOtherJobTable(APEntries_Fields.OtherJobInfo key, ref DataSet ds)
		{
			APAdapter.SetDMAPOtherJob();
			APAdapter.SetDMAPOtherJobC();
			if (ds == null) ds = new DataSet();
			return Open(Tb, key, ds, APAdapter.adAPOtherJob) && Open(TbC, key, ds, APAdapter.adAPOtherJobC);
		}

		/// <summary>Adds or changes the document's record in ds; removes it when hasOtherJob is false.</summary>
		public bool SaveAPOtherJob_Records(APEntries_Fields.OtherJobInfo info, bool hasOtherJob, ref DataSet ds)
		{
			if ((ds == null || !ds.Tables.Contains(Tb)) && !LoadAPOtherJobTable(info, ref ds)) return false;
			DataTable t = ds.Tables[Tb];
			DataRow[] rows = t.Select(Filter(info));
			if (!hasOtherJob)
			{
				foreach (DataRow r in rows) r.Delete();
				return true;
			}
			DataRow row = rows.Length > 0 ? rows[0] : t.NewRow();
			row["branch"] = Profile.pBranch;
			row["source"] = info.source;
			row["doc_no"] = info.doc_no;
			row["job_no"] = info.job_no;
			row["cust_ref_no"] = info.cust_ref_no;
			row["cargodesc1"] = info.CargoDesc1;
			row["cargodesc2"] = info.CargoDesc2;
			if (rows.Length == 0) t.Rows.Add(row);
			return true;
		}

		/// <summary>Copies the document's saved record to DMAPOtherJobC (del_id = now) and deletes it, both in ds.</summary>
		public bool DeleteAPOtherJob(APEntries_Fields.OtherJobInfo key, ref DataSet ds)
		{
			if ((ds == null || !ds.Tables.Contains(Tb) || !ds.Tables.Contains(TbC)) && !LoadAPOtherJobTable(key, ref ds)) return false;
			DataTable arc = ds.Tables[TbC];
			foreach (DataRow r in ds.Tables[Tb].Select(Filter(key)))
			{
				if (r.RowState != DataRowState.Added)
				{
					DataRow a = arc.NewRow();
					foreach (DataColumn c in r.Table.Columns)
						if (arc.Columns.Contains(c.ColumnName)) a[c.ColumnName] = r[c];
					a["del_id"] = DateTime.Now;
					arc.Rows.Add(a);
				}
				r.Delete();
			}
			return true;
		}

		private static string Filter(APEntries_Fields.OtherJobInfo key)
		{
			return "source = '" + (key.source ?? "").Replace("'", "''") + "' and doc_no = '" + (key.doc_no ?? "").Replace("'", "''") + "'";
		}

		private static bool Open(string table, APEntries_Fields.OtherJobInfo key, DataSet ds, DbDataAdapter ad)
		{
			try
			{
				NpgsqlCommand cmd = sqlFinance.Db.Command("select * from " + table + " where branch = @b and source = @s and doc_no = @d");
				cmd.Parameters.AddWithValue("b", Profile.pBranch);
				cmd.Parameters.AddWithValue("s", key.source ?? "");
				cmd.Parameters.AddWithValue("d", key.doc_no ?? "");
				if (ds.Tables.Contains(table)) ds.Tables[table].Clear();
				ad.SelectCommand = cmd;
				ad.Fill(ds, table);
				return true;
			}
			catch (Exception ex) { sqlFinance.Db.ErrorMsg = table + "\n" + ex.Message; return false; }
		}
	}
}
