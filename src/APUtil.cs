/*
 * Recomputes each vendor's outstanding balance for the current branch and saves it back to the
 * Vendor table. It loads every Vendor row for Profile.pBranch into the shared MasterAdapter.ds.
 * For each vendor it sums that vendor's DMAPBoth amounts as unpaid, and sums the CBBoth amounts
 * with cb_type 'P' whose cust_code matches the vendor code as paid. It stores unpaid minus paid in
 * total_out. One UpdateTable call then writes all edited rows. Failures are reported through
 * sErrMsg or a message box, and the method returns false.
 */
using System;
using System.Data;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;
using ra.ce.fin.apLib;
using ra.ce.fin.cbLib;
using ra.ce.fin.finLib;
using ra.ce.fin.finMasterLib;


namespace ra.ce.fin.ap
{
	public class APUtil
	{
		public APUtil()
		{
		}
		 /// <summary>
		 /// Set only on a failed open or an exception, and never cleared on success, so read it
		 /// only after CalcVenTtlOut returns false.
		 /// </summary>
		 public static string sErrMsg = "";

		public static bool CalcVenTtlOut()
        {
            bool _bRet = false;
            string sSql = "";                        
            string sVenCode = "";
            double dUnPaidAmtTot = 0.0, dPaidAmtTtl = 0.0;
            DataSet ds = new DataSet();           
            try
            {
                // Single quotes in the branch are doubled so the value stays inside the SQL string
                // literal; the vendor code gets the same treatment below.
                sSql = "Select * from Vendor where branch = '" + Convert.ToString(Profile.pBranch).Replace("'", "''") + "'";
                MasterAdapter.SetVendorAdapter();
                if (!sqlFinance.OpenTable("Vendor", sSql, ref MasterAdapter.ds, ref MasterAdapter.adVendor))
                {
                    sErrMsg = "OpenVendorTb\n" + sqlFinance.GetErrorMsg;
                    return _bRet;
                }
                if (MasterAdapter.ds.Tables["Vendor"].Rows.Count > 0)
                {
                    DataRow[] dr = MasterAdapter.ds.Tables["Vendor"].Select();
                    foreach (DataRow drU in dr)
                    {
                        sVenCode = drU["code"].ToString();
                        //Checking for DM/AP Unpaid amt
                        sSql = "Select SUM(amount) AS ttlUnpaid from DMAPBoth where branch = '" + Convert.ToString(Profile.pBranch).Replace("'", "''") + "' and vendor = '" + sVenCode.Replace("'", "''") + "'";
                        APAdapter.SetDMAPBothAdapter();
                        // One local DataSet is reused for every vendor, and it holds both the
                        // DMAPBoth and CBBoth results.
                        if (!sqlFinance.OpenTable("DMAPBoth", sSql, ref ds, ref APAdapter.adDMAPBoth))
                        {
                            sErrMsg = "OpenDMAPBothTb\n" + sqlFinance.GetErrorMsg;
                            return _bRet;
                        }

                        if (ds.Tables["DMAPBoth"].Rows.Count > 0)
                        {
                            sSql = "Select SUM(amount) AS ttlpaid from CBBoth where branch = '" + Convert.ToString(Profile.pBranch).Replace("'", "''") + "' and cust_code = '" + sVenCode.Replace("'", "''") + "' and cb_type = 'P'";
                            CBAdapter.SetCBBothAdapter();
                            if (!sqlFinance.OpenTable("CBBoth", sSql, ref ds, ref CBAdapter.adCBBoth))
                            {
                                sErrMsg = "OpenCBBothTb\n" + sqlFinance.GetErrorMsg;
                                return _bRet;
                            }
                            // total_out changes only when both sum queries return a row; otherwise
                            // the vendor keeps its stored value.
                            if (ds.Tables["CBBoth"].Rows.Count > 0)
                            {
                                dUnPaidAmtTot = ConvertUtil.ConvertStrToDouble(ds.Tables["DMAPBoth"].Rows[0]["ttlUnpaid"].ToString());
                                dPaidAmtTtl = ConvertUtil.ConvertStrToDouble(ds.Tables["CBBoth"].Rows[0]["ttlpaid"].ToString());
                                // Example: DMAPBoth sum 1500 and paid CBBoth sum 400 give
                                // total_out 1100.
                                drU["total_out"] = dUnPaidAmtTot - dPaidAmtTtl;
                            }
                        }
                    }
                    // A failed update rolls back and shows a message box instead of setting
                    // sErrMsg.
                    if (!sqlFinance.UpdateTable("Vendor", ref MasterAdapter.adVendor, ref MasterAdapter.ds)) 
                    { 
                        sqlFinance.RollbackTrans(); 
                        StdMsgBox.UpdateError("Vendor", sqlFinance.GetErrorMsg); 
                        return _bRet; 
                    }
                }
                // An empty Vendor result skips the update and still counts as success.
                _bRet = true;
            }
			catch (Exception ex)
			{
                sErrMsg = "CalcVenTtlOut\n" + ex.Source + "\n" + ex.Message;
                _bRet = false;
			}
			return _bRet;

		}
	}
}
