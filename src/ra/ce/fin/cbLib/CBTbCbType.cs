namespace ra.ce.fin.cbLib
{
	/// <summary>Codes of CBBoth.cb_type.</summary>
	public static class CBTbCbType
	{
		public const string payment = "P";
	}
}
