/*
 * Grid helpers that sum a column, count ticked rows to check a selection, and set column captions,
 * widths and formats. Both the sums and the tick counts go through ConvertUtil, so empty or
 * unreadable cells count as 0 or unticked. The amount and date formats are read from the settings
 * at call time.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ra.ce.fin.finLib;

namespace ra.ce.common
{
	/// <summary>Grid helpers: column totals, tick checks and column formats.</summary>
	public static class UWinGridUtil
	{
		public static double CalTotal(ref UltraGrid grid, string column)
		{
			double total = 0;
			// Null, DBNull and unparsable cells add 0; cells of 10, DBNull and 5 total 15.
			foreach (UltraGridRow row in grid.Rows) total += ConvertUtil.ConvertObjToDouble(row.Cells[column].Value);
			return total;
		}

		private static int Ticked(UltraGrid grid, string checkColumn)
		{
			int n = 0;
			foreach (UltraGridRow row in grid.Rows) if (ConvertUtil.ConvertObjToBool(row.Cells[checkColumn].Value)) n++;
			return n;
		}

		public static bool ChkSelectOneRecord(ref UltraGrid grid, string checkColumn)
		{
			// Exactly one row must be ticked; both zero and two ticked rows fail with the same
			// message.
			if (Ticked(grid, checkColumn) == 1) return true;
			StdMsgBox.GeneralInformation("Please select one record.", "Selection");
			return false;
		}

		public static bool ChkSelectAtLeastOne(ref UltraGrid grid, string checkColumn)
		{
			if (Ticked(grid, checkColumn) > 0) return true;
			StdMsgBox.GeneralInformation("Please select at least one record.", "Selection");
			return false;
		}

		private static void Set(UltraGridColumn col, string caption, int width, string format, bool right)
		{
			col.Header.Caption = caption;
			col.Width = width;
			col.Format = format;
			// When right is false, the alignment is left as it was rather than reset.
			if (right) col.CellAppearance.TextHAlign = HAlign.Right;
		}

		public static void SetUColAmtFormat(UltraGridColumn col, string caption, int width) { Set(col, caption, width, FinancialSetting.AmountFormat, true); }
		public static void SetUColDateFormat(UltraGridColumn col, string caption, int width) { Set(col, caption, width, SystemSetting.DateFormat, false); }
		/// <summary>
		/// Six decimal places, so 1.5 shows as "1.500000".
		/// </summary>
		public static void SetUColRateFormat(UltraGridColumn col, string caption, int width) { Set(col, caption, width, "#,##0.000000", true); }
		public static void SetUColIntFormat(UltraGridColumn col, string caption, int width) { Set(col, caption, width, "#,##0", true); }
	}
}
