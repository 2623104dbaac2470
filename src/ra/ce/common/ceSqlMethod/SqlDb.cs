/*
 * A PostgreSQL wrapper keyed by connection-string name. The connection opens on first use and
 * reopens whenever it is not open, and each command it builds joins the current transaction. Fill,
 * Update and Commit report failure by returning false and putting the text in ErrorMsg.
 * TableAdapter builds its write SQL at save time from information_schema and pg_index, and the
 * results are cached per table by Schema. Commands held in Pending run at the start of the next
 * Begin, so a save runs in the order Begin, Update calls, then Commit or Rollback.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace ra.ce.common.ceSqlMethod
{
	/// <summary>
	/// One database named in App.config's connectionStrings: one open connection, at most one open
	/// transaction, and the last error text. Queries written for SQL Server get "top N",
	/// "[name]" and a select list's "name = case ... end" rewritten before they are sent.
	/// </summary>
	public class SqlDb
	{
		private readonly string name;
		private NpgsqlConnection conn;
		private NpgsqlTransaction trans;
		public string ErrorMsg = "";

		public SqlDb(string connectionName) { name = connectionName; }

		public NpgsqlConnection Connection
		{
			get
			{
				if (conn == null)
					conn = new NpgsqlConnection(ConfigurationManager.ConnectionStrings[name].ConnectionString);
				// Any state other than Open makes the getter call Open, so callers never open the
				// connection themselves.
				if (conn.State != ConnectionState.Open) conn.Open();
				return conn;
			}
		}

		public NpgsqlTransaction Transaction { get { return trans; } }

		public static string Rewrite(string sql)
		{
			// Only a "top N" at the very start is rewritten: "select top 5 * from Vendor;" becomes
			// "Select * from Vendor limit 5".
			Match top = Regex.Match(sql, @"^\s*select\s+top\s+(\d+)\s+", RegexOptions.IgnoreCase);
			if (top.Success)
				sql = "Select " + sql.Substring(top.Length).TrimEnd().TrimEnd(';') + " limit " + top.Groups[1].Value;
			// "select code, status = case when x then 'A' else 'B' end from t" becomes "select
			// code, case when x then 'A' else 'B' end as status from t". Only the first such item
			// is changed, and only when it follows a comma and no "=" comes before it.
			sql = Regex.Replace(sql, @"^(\s*select\s[^=]*?,\s*)(\w+)\s*=\s*(case\s.*?\send)\b", "$1$3 as $2", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			return Regex.Replace(sql, @"\[(\w+)\]", "$1");
		}

		/// <summary>An adapter that saves DataSet tables into the database table named.</summary>
		public DbDataAdapter Adapter(string table) { return new TableAdapter(this, table); }

		/// <summary>A command of the query; values, if any, are its parameters @p0, @p1, ...</summary>
		public NpgsqlCommand Command(string sql, params object[] values)
		{
			// Values bind by position as @p0, @p1 and so on; trans is null outside a transaction.
			NpgsqlCommand cmd = new NpgsqlCommand(Rewrite(sql), Connection, trans);
			for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("p" + i, values[i]);
			return cmd;
		}

		public bool Fill(string table, string sql, ref DataSet ds, ref DbDataAdapter ad, bool append, params object[] values)
		{
			try
			{
				if (ds == null) ds = new DataSet();
				// An adapter created here has no table name, so Prepare gives it no write commands
				// and it can only read.
				if (ad == null) ad = new TableAdapter(this, null);
				ad.SelectCommand = Command(sql, values);
				// Clear removes rows without marking them deleted, so a later Update sends no
				// deletes for them.
				if (!append && ds.Tables.Contains(table)) ds.Tables[table].Clear();
				ad.Fill(ds, table);
				return true;
			}
			catch (Exception ex) { ErrorMsg = table + "\n" + ex.Message; return false; }
		}

		public bool Update(string table, DbDataAdapter ad, DataSet ds)
		{
			try
			{
				TableAdapter ta = ad as TableAdapter;
				// The write commands are rebuilt on every Update from the DataTable's current
				// columns.
				if (ta != null) ta.Prepare(ds.Tables[table]);
				foreach (DbCommand cmd in new DbCommand[] { ad.InsertCommand, ad.UpdateCommand, ad.DeleteCommand })
					if (cmd != null) { cmd.Connection = Connection; cmd.Transaction = trans; }
				ad.Update(ds, table);
				return true;
			}
			catch (Exception ex) { ErrorMsg = table + "\n" + ex.Message; return false; }
		}

		public object Scalar(string sql)
		{
			// Exceptions are not caught here and reach the caller; a query with no rows returns
			// null.
			using (NpgsqlCommand cmd = Command(sql)) return cmd.ExecuteScalar();
		}

		/// <summary>Writes held for the next transaction, which runs them first (its rollback undoes them).</summary>
		public List<NpgsqlCommand> Pending = new List<NpgsqlCommand>();

		public void Begin()
		{
			trans = Connection.BeginTransaction();
			// The list is swapped for an empty one before the held commands run, so each runs only
			// once, inside the new transaction and ahead of later work.
			List<NpgsqlCommand> held = Pending;
			Pending = new List<NpgsqlCommand>();
			foreach (NpgsqlCommand cmd in held) { cmd.Transaction = trans; cmd.ExecuteNonQuery(); }
		}

		public bool Commit()
		{
			// trans is cleared after a commit or a failed commit, so the next Begin starts fresh.
			try { if (trans != null) trans.Commit(); trans = null; return true; }
			catch (Exception ex) { ErrorMsg = ex.Message; trans = null; return false; }
		}

		public void Rollback()
		{
			try { if (trans != null) trans.Rollback(); }
			catch (Exception ex) { ErrorMsg = ex.Message; }
			// trans is cleared even when the rollback throws.
			trans = null;
		}

		/// <summary>Columns (name, type) and primary key of a database table, read once.</summary>
		private readonly Dictionary<string, KeyValuePair<DataTable, List<string>>> schemas =
			new Dictionary<string, KeyValuePair<DataTable, List<string>>>(StringComparer.OrdinalIgnoreCase);

		public KeyValuePair<DataTable, List<string>> Schema(string table)
		{
			KeyValuePair<DataTable, List<string>> s;
			// The cache lasts as long as this SqlDb and ignores case, so schema changes after the
			// first read are not seen.
			if (schemas.TryGetValue(table, out s)) return s;
			DataTable cols = new DataTable();
			using (NpgsqlCommand cmd = new NpgsqlCommand("select column_name, data_type from information_schema.columns " +
				"where table_name = @t and table_schema = current_schema() order by ordinal_position", Connection, trans))
			{
				// PostgreSQL folds unquoted names to lower case, so "Vendor" is looked up as
				// vendor.
				cmd.Parameters.AddWithValue("t", table.ToLower());
				new NpgsqlDataAdapter(cmd).Fill(cols);
			}
			List<string> key = new List<string>();
			// The regclass cast throws for a table that does not exist.
			using (NpgsqlCommand cmd = new NpgsqlCommand("select a.attname from pg_index i join pg_attribute a on a.attrelid = i.indrelid " +
				"and a.attnum = any(i.indkey) where i.indisprimary and i.indrelid = @t::regclass", Connection, trans))
			{
				cmd.Parameters.AddWithValue("t", table.ToLower());
				using (DbDataReader r = cmd.ExecuteReader()) while (r.Read()) key.Add(r.GetString(0));
			}
			s = new KeyValuePair<DataTable, List<string>>(cols, key);
			schemas[table] = s;
			return s;
		}
	}

	/// <summary>
	/// Adapter for one database table. Its insert, update and delete commands are made from the
	/// table's columns and primary key, limited to the columns the saved DataTable holds, so a
	/// DataSet table under another name or with fewer columns saves into the right table.
	/// </summary>
	public class TableAdapter : DbDataAdapter
	{
		private readonly SqlDb db;
		public readonly string DbTable;

		public TableAdapter(SqlDb db, string dbTable) { this.db = db; DbTable = dbTable; }

		public void Prepare(DataTable dt)
		{
			// With no table name or no DataTable, the commands are left as they were.
			if (DbTable == null || dt == null) return;
			KeyValuePair<DataTable, List<string>> schema = db.Schema(DbTable);
			List<string> cols = new List<string>();
			Dictionary<string, string> types = new Dictionary<string, string>();
			foreach (DataRow c in schema.Key.Rows)
			{
				string col = c["column_name"].ToString();
				types[col] = c["data_type"].ToString();
				// Only database columns that also exist in the DataTable are written; extra
				// display columns in the DataTable are ignored.
				if (dt.Columns.Contains(col)) cols.Add(col);
			}
			// Updates and deletes need a primary key whose columns are all in the DataTable;
			// otherwise only inserts are possible.
			bool keyed = schema.Value.Count > 0 && schema.Value.TrueForAll(k => dt.Columns.Contains(k));
			NpgsqlCommand ins = new NpgsqlCommand(), upd = new NpgsqlCommand(), del = new NpgsqlCommand();
			List<string> names = new List<string>(), values = new List<string>(), sets = new List<string>(), where = new List<string>();
			foreach (string col in cols)
			{
				names.Add(col); values.Add("@" + col); sets.Add(col + " = @" + col);
				// DataColumnCollection looks up names ignoring case, so SourceColumn takes the
				// DataTable's own spelling, for example Vend_Code for the database column
				// vend_code.
				ins.Parameters.Add(Param(col, dt.Columns[col].ColumnName, types[col], DataRowVersion.Current));
				upd.Parameters.Add(Param(col, dt.Columns[col].ColumnName, types[col], DataRowVersion.Current));
			}
			foreach (string k in schema.Value)
			{
				if (!keyed) break;
				where.Add(k + " = @o_" + k);
				// The key's original value finds the row even when its key was edited, and the o_
				// prefix keeps key parameters apart from SET parameters.
				upd.Parameters.Add(Param("o_" + k, dt.Columns[k].ColumnName, types[k], DataRowVersion.Original));
				del.Parameters.Add(Param("o_" + k, dt.Columns[k].ColumnName, types[k], DataRowVersion.Original));
			}
			ins.CommandText = "insert into " + DbTable + " (" + string.Join(", ", names) + ") values (" + string.Join(", ", values) + ")";
			InsertCommand = ins;
			UpdateCommand = keyed ? upd : null;
			DeleteCommand = keyed ? del : null;
			if (keyed)
			{
				upd.CommandText = "update " + DbTable + " set " + string.Join(", ", sets) + " where " + string.Join(" and ", where);
				del.CommandText = "delete from " + DbTable + " where " + string.Join(" and ", where);
			}
		}

		private static NpgsqlParameter Param(string name, string sourceColumn, string dbType, DataRowVersion version)
		{
			// Only double precision, boolean, integer and timestamp types get a matching parameter
			// type; any other type, such as numeric or date, is sent as varchar.
			NpgsqlDbType t = dbType == "double precision" ? NpgsqlDbType.Double : dbType == "boolean" ? NpgsqlDbType.Boolean
				: dbType == "integer" ? NpgsqlDbType.Integer : dbType.StartsWith("timestamp") ? NpgsqlDbType.Timestamp : NpgsqlDbType.Varchar;
			NpgsqlParameter p = new NpgsqlParameter(name, t);
			p.SourceColumn = sourceColumn;
			p.SourceVersion = version;
			return p;
		}

		/// <summary>Values kept as text in a DataTable (dates, amounts) are converted to the column's type.</summary>
		protected override void OnRowUpdating(RowUpdatingEventArgs e)
		{
			// String values bound to non-varchar parameters are converted: blank becomes DBNull,
			// "12.5" for a double column becomes 12.5, and "1" or "true" becomes true for a
			// boolean.
			if (e.Command != null)
				foreach (NpgsqlParameter p in e.Command.Parameters)
				{
					string s = p.Value as string;
					if (s == null || p.NpgsqlDbType == NpgsqlDbType.Varchar) continue;
					if (s.Trim() == "") p.Value = DBNull.Value;
					else if (p.NpgsqlDbType == NpgsqlDbType.Double) p.Value = Convert.ToDouble(s);
					else if (p.NpgsqlDbType == NpgsqlDbType.Integer) p.Value = Convert.ToInt32(s);
					else if (p.NpgsqlDbType == NpgsqlDbType.Boolean) p.Value = s == "1" || s.ToLower() == "true";
					else p.Value = Convert.ToDateTime(s);
				}
			// A new row's column left empty takes the column's default.
			if (e.Command != null && e.StatementType == System.Data.StatementType.Insert)
			{
				// The insert is rebuilt per row, and any parameter whose value is DBNull is
				// written as default; a row with a null created_on, for example, gets the column's
				// default.
				List<string> names = new List<string>(), values = new List<string>();
				foreach (NpgsqlParameter p in e.Command.Parameters)
				{
					names.Add(p.ParameterName);
					values.Add(p.Value == DBNull.Value ? "default" : "@" + p.ParameterName);
				}
				e.Command.CommandText = "insert into " + DbTable + " (" + string.Join(", ", names) + ") values (" + string.Join(", ", values) + ")";
			}
			// The base call raises RowUpdating after these changes, so handlers see the converted
			// values.
			base.OnRowUpdating(e);
		}
	}
}
