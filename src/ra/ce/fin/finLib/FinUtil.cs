using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ra.ce.common;
using ra.ce.fin.finMasterLib;

namespace ra.ce.fin.finLib
{
	/// <summary>Document totals: the sum of the line amounts, negative for a credit note.</summary>
	public static class FinUtil
	{
		public static bool calculateAmount(ref UltraGrid grid, ref double total, double rate, string docType)
		{
			total = UWinGridUtil.CalTotal(ref grid, "amount");
			if (docType == "C" && total > 0) total = -total;
			return true;
		}

		public static bool calculateAmount(DataTable items, ref double total, double rate, string docType)
		{
			total = 0;
			foreach (DataRow r in items.Rows)
				if (r.RowState != DataRowState.Deleted) total += ConvertUtil.ConvertObjToDouble(r["amount"]);
			if (docType == "C" && total > 0) total = -total;
			return true;
		}
	}

	/// <summary>Finance grid helpers.</summary>
	public static class FinUWinGridUtil
	{
		/// <summary>Shows the vendor's name in col for its code, with the vendors as the column's list.</summary>
		public static void SetVenValueList(UltraGridColumn col, int width)
		{
			ValueList list = new ValueList();
			if (MasterAdapter.ds.Tables.Contains(MasterTBName.Vendor) || MasterOpenTb.Vendor(Profile.pBranch))
				foreach (DataRow r in MasterAdapter.ds.Tables[MasterTBName.Vendor].Rows)
					list.ValueListItems.Add(r["code"], r["name"].ToString());
			col.ValueList = list;
			col.Width = width;
		}
	}
}
