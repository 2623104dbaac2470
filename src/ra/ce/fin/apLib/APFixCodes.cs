namespace ra.ce.fin.apLib
{
	/// <summary>Codes of AdjHdr.type.</summary>
	public static class FixCodeAdjHdrTb
	{
		public const string AP = "AP";
	}

	/// <summary>Codes of DMAPNote.doc_type (the doc_type of the note's source).</summary>
	public static class DMAPNoteTbFixCode
	{
		public const string sCrNote = "C";
		public const string sDbNote = "D";
		public const string sAdjust = "A";
	}
}
