using SolvoRio.BRINENOMarineSys.Access;

namespace ra.ce.common
{
	/// <summary>The signed-in session: user, branch and their rights (set by the start).</summary>
	public static class Profile
	{
		public static string pBranch = "";
		public static string pUser = "";
		public static string pUserName = "";
		public static string pCompanyName = "";
		public static AccessUtil acessutil = new AccessUtil();
	}

	/// <summary>System-wide settings, loaded at start.</summary>
	public static class SystemSetting
	{
		public static string DateFormat = "dd/MM/yyyy";
		public static bool bJobRelated = false;
		public static string sOpLink = "N";
	}
}
