/*
 * Runs tests' SQL on the program's shared connection, binding arguments by position as @p0, @p1
 * and so on.
 */
using System;
using Npgsql;
using ra.ce.common.ceSqlMethod;
using ra.ce.fin.ap;
using Xunit;

namespace AP.Tests
{
	/// <summary>Opens the program's session once, and runs the tests' own SQL against its database.</summary>
	public static class Db
	{
		static Db() { Program.OpenSession(); }

		/// <summary>
		/// The body is empty, but calling it makes the static constructor run first, so the session
		/// is open before any query.
		/// </summary>
		public static void Open() { }

		public static object Value(string sql, params object[] args)
		{
			using (NpgsqlCommand cmd = Command(sql, args)) return cmd.ExecuteScalar();
		}

		public static void Exec(string sql, params object[] args)
		{
			using (NpgsqlCommand cmd = Command(sql, args)) cmd.ExecuteNonQuery();
		}

		private static NpgsqlCommand Command(string sql, object[] args)
		{
			NpgsqlCommand cmd = new NpgsqlCommand(sql, sqlFinance.Db.Connection);
			for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("p" + i, args[i]);
			return cmd;
		}
	}
}
