/*
 * Holds a shared DataSet and a user_login adapter, which stays null until SetUser_LoginAdapter has
 * run.
 */
using System.Data;
using System.Data.Common;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.common
{
	/// <summary>Adapters over the master database's tables.</summary>
	public static class CommonAdapter
	{
		public static DataSet ds = new DataSet();
		public static DbDataAdapter adUser_Login;

		public static void SetUser_LoginAdapter() { adUser_Login = sqlMaster.Db.Adapter("user_login"); }
	}
}
