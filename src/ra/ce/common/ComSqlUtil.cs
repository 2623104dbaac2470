/*
 * Attaches an adapter's write commands to a transaction, or detaches them, so DataAdapter.Update
 * runs inside it. Call SetTrans before Update and FreeTrans after commit or rollback.
 */
using System.Data.Common;

namespace ra.ce.common
{
	/// <summary>Binds an adapter's insert, update and delete commands to the finance transaction.</summary>
	public static class ComSqlUtil
	{
		public static void SetTrans(ref DbDataAdapter ad, DbTransaction tr, bool insert, bool update, bool delete)
		{
			if (ad == null) return;
			if (insert) Bind(ad.InsertCommand, tr);
			if (update) Bind(ad.UpdateCommand, tr);
			if (delete) Bind(ad.DeleteCommand, tr);
		}

		public static void FreeTrans(ref DbDataAdapter ad)
		{
			if (ad == null) return;
			foreach (DbCommand cmd in new DbCommand[] { ad.InsertCommand, ad.UpdateCommand, ad.DeleteCommand })
				if (cmd != null) cmd.Transaction = null;
		}

		private static void Bind(DbCommand cmd, DbTransaction tr)
		{
			if (cmd == null || tr == null) return;
			// A command must use the connection its transaction belongs to, so the connection is
			// taken from the transaction.
			cmd.Connection = tr.Connection;
			cmd.Transaction = tr;
		}
	}
}
