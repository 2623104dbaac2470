using System;
using System.Data;
using System.Data.Common;
using Npgsql;
using ra.ce.common.ceSqlMethod;

namespace RankAlpha.Library.DBComponents
{
	/// <summary>
	/// Data access over its own connection, named in App.config (the single-invoice screens use
	/// "TableDB"). Each call returns false when it fails.
	/// </summary>
	public class DBMethods
	{
		private SqlDb db;

		public bool OpenDBConnection(string connKey)
		{
			try
			{
				db = new SqlDb(connKey);
				return db.Connection != null;
			}
			catch (Exception) { db = null; return false; }
		}

		/// <summary>True when every table (or view) exists.</summary>
		public bool CheckDBTable(string[] tables)
		{
			try
			{
				foreach (string t in tables)
				{
					NpgsqlCommand cmd = db.Command("select to_regclass(@t) is not null");
					cmd.Parameters.AddWithValue("t", t);
					if (!(bool)cmd.ExecuteScalar()) return false;
				}
				return true;
			}
			catch (Exception) { return false; }
		}

		/// <summary>Fills ds.Tables[table] with the rows of sql, replacing its rows.</summary>
		public bool GetTableRecords(string table, string sql, ref DataSet ds)
		{
			if (db == null) return false;
			DbDataAdapter ad = null;
			return db.Fill(table, sql, ref ds, ref ad, false);
		}

		/// <summary>True when sql finds a record; for a COUNT query, when the count is not 0.</summary>
		public bool FetchRecord(string sql)
		{
			try
			{
				object o = db.Scalar(sql);
				if (o == null || o == DBNull.Value) return false;
				return o is long || o is int || o is decimal || o is double ? Convert.ToDouble(o) != 0 : true;
			}
			catch (Exception) { return false; }
		}
	}
}
