namespace ra.ce.fin.finLib
{
	/// <summary>Finance settings, loaded at start.</summary>
	public static class FinancialSetting
	{
		public static string AmountFormat = "#,##0.00";
		public static string GLCodeFormat = "";
		public static bool bSingleCurr = true;
		public static string sDefaultCurr = "";
		public static bool bGLPostSummary = false;
	}

	/// <summary>AP module defaults (DefValueSetting), loaded at start.</summary>
	public static class DefaultAP
	{
		public static string APPostingMethod = "";
		public static bool APAutoUpdate = false;
		public static bool AutoIRN = false;
		public static bool UseIRNNo = false;
		public static string IRNPre = "";
		public static string EntrySource = "";
		public static string AdjSource = "";
		public static string APAdjDebitCode = "";
		public static string APPOSource = "";
		public static string OpenBalSource = "";
	}

	/// <summary>AR module defaults used by the AP forms.</summary>
	public static class DefaultAR
	{
		public static string OpenBalSource = "";
	}

	/// <summary>Activity table names.</summary>
	public static class TransActv_Tables
	{
		public const string APActivities = "APActivities";
	}
}
