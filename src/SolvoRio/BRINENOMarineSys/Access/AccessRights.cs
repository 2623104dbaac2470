using System;
using System.Data;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;

namespace SolvoRio.BRINENOMarineSys.Access
{
	/// <summary>Access levels; No denies.</summary>
	public enum Access { No = 0 }

	/// <summary>The rights of the current user for one menu key; 0 denies.</summary>
	public class AccessRights
	{
		public int Access;
		public int New;
		public int Edit;
		public int Delete;
	}

	/// <summary>Reads the current user's rights from the MenuAccess table.</summary>
	public class AccessUtil
	{
		public AccessRights GetMenuAccessRightByKey(string menuKey)
		{
			AccessRights rights = new AccessRights();
			try
			{
				using (var cmd = sqlMaster.Db.Command("select can_access, can_new, can_edit, can_delete from MenuAccess where user_id = @u and menu_key = @k"))
				{
					cmd.Parameters.AddWithValue("u", Profile.pUser);
					cmd.Parameters.AddWithValue("k", menuKey);
					using (IDataReader r = cmd.ExecuteReader())
						if (r.Read())
						{
							rights.Access = Convert.ToInt32(r[0]);
							rights.New = Convert.ToInt32(r[1]);
							rights.Edit = Convert.ToInt32(r[2]);
							rights.Delete = Convert.ToInt32(r[3]);
						}
				}
			}
			catch (Exception ex) { sqlMaster.Db.ErrorMsg = ex.Message; }
			return rights;
		}
	}
}
