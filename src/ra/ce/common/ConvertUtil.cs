using System;
using System.Globalization;

namespace ra.ce.common
{
	/// <summary>Null- and DBNull-safe conversions: empty or bad input gives the type's default.</summary>
	public static class ConvertUtil
	{
		public static double ConvertObjToDouble(object o)
		{
			return o == null || o == DBNull.Value ? 0 : ConvertStrToDouble(o.ToString());
		}

		public static double ConvertStrToDouble(string s)
		{
			double d;
			return double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out d) ? d : 0;
		}

		public static int ConvertObjToInt(object o)
		{
			return o == null || o == DBNull.Value ? 0 : ConvertStrToInt(o.ToString());
		}

		public static int ConvertStrToInt(string s)
		{
			int i;
			return int.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out i) ? i : (int)ConvertStrToDouble(s);
		}

		public static bool ConvertObjToBool(object o)
		{
			return o != null && o != DBNull.Value && ConvertStrToBool(o.ToString());
		}

		public static bool ConvertStrToBool(string s)
		{
			s = (s ?? "").Trim();
			return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("y", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>What an empty or unreadable date converts to: a date that date pickers can show.</summary>
		public static readonly DateTime NoDate = new DateTime(1900, 1, 1);

		public static DateTime ConvertObjToDateTime(object o)
		{
			if (o is DateTime) return (DateTime)o;
			return o == null || o == DBNull.Value ? NoDate : ConvertStrToDateTime(o.ToString());
		}

		/// <summary>Text in the branch's date format (SystemSetting.DateFormat), or else in any form that reads as a date.</summary>
		public static DateTime ConvertStrToDateTime(string s)
		{
			DateTime d;
			return DateTime.TryParseExact(s, SystemSetting.DateFormat, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out d) || DateTime.TryParse(s, out d) ? d : NoDate;
		}
	}
}
