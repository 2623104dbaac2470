/*
 * Gathers table name strings in one class, each a public static field whose text matches the
 * field's own name.
 */
namespace ra.ce.fin.ap
{
	public class TableName
	{
		/// <summary>
		/// Does no setup; every member besides this constructor is static, so the fields are read
		/// through the class name without an instance.
		/// </summary>
		public TableName()
		{

		}
		public static string OpenReceipt = "OpenReceipt";
		public static string OpenInv = "OpenInv";
		public static string MatchNote = "MatchNote";
		public static string CBBoth = "CBBoth";
		public static string MatchInv = "MatchInv";
		public static string MatchInvNoteRel = "MatchInvNoteRel";
		public static string DMAPBoth = "DMAPBoth";
		public static string APHdr = "APHdr";
		public static string HAPHdr = "HAPHdr";
		public static string APItm = "APItm";
		public static string HAPItm = "HAPItm";
		public static string DMAPJob = "DMAPJob";
		public static string DMHeader = "DMHeader";
		public static string DMItem = "DMItem";
		public static string DMAPSingleInv = "DMAPSingleInv";

	}//end of class TableName
}//end of namespace ra.ce.fin.ap
