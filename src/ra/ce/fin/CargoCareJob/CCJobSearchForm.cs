using System;
using System.Data;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.CargoCareJob
{
	/// <summary>
	/// Lookup of the CargoCare jobs (JCOMBINE in the operations database), newest first; criteria
	/// is an extra row filter. sSelected: [0] job_no, [1] sub_job, [2] date, [3] trx_type.
	/// </summary>
	public class CCJobSearchForm : frmULookup
	{
		public string criteria = "";

		public CCJobSearchForm()
		{
			DataSet ds = new DataSet();
			if (!sqlWork.OpenTable("JCOMBINE", "select job_no, sub_job, date, trx_type from JCOMBINE order by date desc, job_no, sub_job", ref ds))
				StdMsgBox.OpenTableErr(sqlWork.GetErrorMsg, "JCOMBINE");
			dt = ds.Tables.Contains("JCOMBINE") ? ds.Tables["JCOMBINE"] : new DataTable();
			colList.Add("job_no", "Job No", 120, "", true, "");
			colList.Add("sub_job", "Sub Job", 70, "", true, "");
			colList.Add("date", "Date", 90, SystemSetting.DateFormat, true, "");
			colList.Add("trx_type", "Trx Type", 70, "", true, "");
		}

		protected override void OnLoad(EventArgs e)
		{
			filter = criteria;
			base.OnLoad(e);
		}
	}
}
