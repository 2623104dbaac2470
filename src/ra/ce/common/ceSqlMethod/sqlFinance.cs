/*
 * Three static facades each wrap one SqlDb instance, named after its class, and forward table
 * fills, updates, transactions and scalar queries to it. sqlFinance has the full set. Its
 * OpenTable variants differ in two ways: whether a caller's adapter is kept, and whether rows are
 * appended, which is the bool passed to Fill. Its scalar, reader and non-query helpers catch every
 * exception into Db.ErrorMsg and return false. sqlMaster and sqlWork offer only reads. Each facade
 * holds one static Db, so all of its callers share the error text and the transaction.
 */
using System;
using System.Data;
using System.Data.Common;

namespace ra.ce.common.ceSqlMethod
{
	/// <summary>
	/// The finance database: tables, one transaction at a time. Every call returns false and
	/// leaves the reason in GetErrorMsg when it fails.
	/// </summary>
	public static class sqlFinance
	{
		public static readonly SqlDb Db = new SqlDb("sqlFinance");

		/// <summary>
		/// The helpers below overwrite this single shared text on every failure, so read it right
		/// after the call that failed.
		/// </summary>
		public static string GetErrorMsg { get { return Db.ErrorMsg; } }
		public static DbTransaction GetTransaction { get { return Db.Transaction; } }

		public static bool OpenTable(string table, string sql, ref DataSet ds, params object[] values)
		{
			// The adapter is local and dropped after the fill; use the ref-adapter overload when
			// the rows will later be saved with UpdateTable.
			DbDataAdapter ad = null;
			return Db.Fill(table, sql, ref ds, ref ad, false, values);
		}

		public static bool OpenTable(string table, string sql, ref DataSet ds, ref DbDataAdapter ad, params object[] values)
		{
			return Db.Fill(table, sql, ref ds, ref ad, false, values);
		}

		public static bool OpenTableAppend(string table, string sql, ref DataSet ds, params object[] values)
		{
			DbDataAdapter ad = null;
			return Db.Fill(table, sql, ref ds, ref ad, true, values);
		}

		public static bool OpenTableAppend(string table, string sql, ref DataSet ds, ref DbDataAdapter ad)
		{
			return Db.Fill(table, sql, ref ds, ref ad, true);
		}

		public static bool UpdateTable(string table, ref DbDataAdapter ad, ref DataSet ds)
		{
			return Db.Update(table, ad, ds);
		}

		/// <summary>
		/// Only CommitTrans reports failure; BeginTrans and RollbackTrans return nothing.
		/// </summary>
		public static void BeginTrans() { Db.Begin(); }
		public static bool CommitTrans() { return Db.Commit(); }
		public static void RollbackTrans() { Db.Rollback(); }

		public static bool ExecuteScalar(string sql, ref double value)
		{
			try
			{
				object o = Db.Scalar(sql);
				// A null result (no row) or DBNull (for example a SUM over no rows) becomes 0, so
				// callers cannot tell an empty result from a real zero.
				value = o == null || o == DBNull.Value ? 0 : Convert.ToDouble(o);
				return true;
			}
			catch (Exception ex) { Db.ErrorMsg = ex.Message; return false; }
		}

		public static bool ExecuteScalarNumRec(string sql, ref int count)
		{
			try
			{
				object o = Db.Scalar(sql);
				// Convert.ToInt32 throws on a non-numeric value or one outside the int range; the
				// exception lands in the catch and the method returns false.
				count = o == null || o == DBNull.Value ? 0 : Convert.ToInt32(o);
				return true;
			}
			catch (Exception ex) { Db.ErrorMsg = ex.Message; return false; }
		}

		public static bool RecordExist(string sql, ref bool exists)
		{
			try
			{
				// exists is true when the query yields at least one row; only the first row is
				// read.
				using (DbDataReader r = Db.Command(sql).ExecuteReader()) exists = r.Read();
				return true;
			}
			catch (Exception ex) { Db.ErrorMsg = ex.Message; return false; }
		}

		public static bool ExecuteNonQuery(string sql)
		{
			try { Db.Command(sql).ExecuteNonQuery(); return true; }
			catch (Exception ex) { Db.ErrorMsg = ex.Message; return false; }
		}

		/// <summary>Runs a COUNT query; true when the key is free.</summary>
		public static bool ChkPrimary(string sql)
		{
			int count = 0;
			// A taken key and a failed query both give false, so check GetErrorMsg to tell them
			// apart. For example, a count of 0 gives true and a count of 1 gives false.
			return ExecuteScalarNumRec(sql, ref count) && count == 0;
		}
	}

	/// <summary>The master (users) database.</summary>
	public static class sqlMaster
	{
		public static readonly SqlDb Db = new SqlDb("sqlMaster");
		public static string GetErrorMsg { get { return Db.ErrorMsg; } }

		public static bool OpenTable(string table, string sql, ref DataSet ds, params object[] values)
		{
			DbDataAdapter ad = null;
			return Db.Fill(table, sql, ref ds, ref ad, false, values);
		}

		public static bool OpenTable(string table, string sql, ref DataSet ds, ref DbDataAdapter ad)
		{
			return Db.Fill(table, sql, ref ds, ref ad, false);
		}
	}

	/// <summary>The operations (CargoCare job) database.</summary>
	public static class sqlWork
	{
		public static readonly SqlDb Db = new SqlDb("sqlWork");
		public static string GetErrorMsg { get { return Db.ErrorMsg; } }

		public static bool OpenTable(string table, string sql, ref DataSet ds)
		{
			DbDataAdapter ad = null;
			return Db.Fill(table, sql, ref ds, ref ad, false);
		}
	}
}
