namespace SolvoRio.ERMS.FinanceTableCenter
{
	/// <summary>Finance table names.</summary>
	public static class TableCenter
	{
		public static class TableName
		{
			public const string ExpensesCode = "ExpensesCode";
			public const string Vendor = "Vendor";
			public const string Source = "Source";
		}
	}

	/// <summary>Column aliases shared by the finance screens.</summary>
	public static class TableCenterFields
	{
		/// <summary>Alias of the "code - description" display column.</summary>
		public const string ReturnValue = "ReturnValue";
	}
}
