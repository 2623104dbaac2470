using System;
using CrystalDecisions.CrystalReports.Engine;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// Holds no instance state; only the nested structs carry data.
	/// </summary>
	public class DMInfo
	{
		/// <summary>
   /// Constructor
   /// </summary>
		public DMInfo()
		{

		}

		/// <summary>
		/// AP's GL Code
		/// </summary>
		public struct Fields_APItm
		{
			public string gl_code;
			public string gl_desc;
		}

		/// <summary>
		/// Debit Memo Header Informations
		/// </summary>
		public struct Fields_DMHeader //Debit Memo Header
		{
			public string branch;
			public string source;
			public string doc_no;
			public string batch_no;
			public DateTime trx_date;
			public DateTime doc_date;
			public DateTime due_date;
			public string currency;
			public double rate;
			public double amount;
			public string remark;
			public string vendor;
			public string doc_type;
			/// <summary>
			/// These two are float while rate and amount are double, so mixing them in arithmetic
			/// widens to double.
			/// </summary>
			public float note_amt, paid_amt;
			public bool paid;
			public string fr_module;
			public bool dm_posted, ap_posted;
			public string status;
			public string irn_no;
			public bool job_related;
			public string SingleInvNo;
		}

		/// <summary>
		/// Debit Memo Item Informations
		/// </summary>
		public struct Fields_DMItem//Debit Memo
		{
			public string PurchaseCode;
			public string ItemDesc;
			public string JobNo;
		}

	}

}
