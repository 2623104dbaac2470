/*
 * Loads and shows the data for matching supplier notes to invoices and open payments to unpaid
 * invoices. On load the form checks access, applies the standard styling, opens the vendor master
 * table, then fills four grids from the shared DataSet ds: notes and posted invoices on one side,
 * open payment receipts and unpaid invoices on the other. The vendor text boxes, lookup buttons
 * and find buttons rerun the same loaders, which build their WHERE clauses from the vendor text
 * and, when ticked, a date range. The grid layout handlers hide bookkeeping columns, make bound
 * columns read-only and add unbound Select, Balance and TightAmt columns.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;
using ra.ce.fin.finMasterLib;
using ra.ce.fin.finLib;
using ra.ce.fin.apLib;
using ra.ce.fin.cbLib;
using SolvoRio.BRINENOMarineSys.Access;
using ceSqlMethod = ra.ce.common.ceSqlMethod;

namespace ra.ce.fin.ap
{
	/// <summary>
	/// Summary description for frmMatching.
	/// </summary>
	public partial class frmMatching : System.Windows.Forms.Form
	{
		/// <summary>
		/// Checks rights once the window handle exists; with Access equal to 0 the form is closed
		/// and then the denial message is shown.
		/// </summary>
		protected override void CreateHandle()
		{
			base.CreateHandle();
			if(rights.Access==0)
			{
				Close();
				ra.ce.common.StdMsgBox.GeneralInfo("Access Denied...");
			}
		}

		/// <summary>
		/// SetUI runs first so titles and the default date ranges are in place before the loaders
		/// build their filters. If either loader fails the form closes. An exception only shows a
		/// message and leaves the form open.
		/// </summary>
		private void frmMatching_Load(object sender, System.EventArgs e)
		{
			try
			{
				SetUI();
				if(!LoadMasterTb())
				{
					this.Close();
					return;
				}
				if(!LoadTrxTb(true,true))
				{
					this.Close();
					return;
				}
			}
			catch(Exception err)
			{
				StdMsgBox.GeneralErr(err.Source+"\n"+err.Message,"FormLoad");
				return;
			}
		}
		#region SetUI
		private void NoteTitle()
		{
			this.Text=sTitle+" <Note>";
			// The label text is the title with five leading spaces added.
			lblTitle.Text="     "+sTitle+" <Note>";
		}
		private void OpenPVTitle()
		{
			this.Text=sTitle+" <Open Payment>";
			lblTitle.Text="     "+sTitle+" <Open Payment>";
		}
		private void SetUI()
		{
			NoteTitle();

			StandardUI.SetFrmPro(this);
			StandardUI.SetLblUsrPro(ref lblUser);
			StandardUI.SetLblUsrPro(ref lblTitle);
			StandardUI.SetLblTotal(ref lblTotalNoteMatch);
			StandardUI.SetLblTotal(ref lblTtlOpen);
			StandardUI.SetLblTotalText(ref lblTotalText2);
			StandardUI.SetLblTotalText(ref lblTtlText);

			Control[] gbctrl={this.groupBox1,this.groupBox2,this.groupBox3,this.groupBox6};
			StandardUI.SetGBPro(ref gbctrl);

			Infragistics.Win.UltraWinGrid.UltraGrid[] ugctrl ={ugInv,ugNote,ugOpen,ugOpenInv};
			StandardUI.SetUGrid(ref ugctrl);

			StandardUI.SetBtnPro(ref this.butNoteVen,ref frmImage.ImgLst16,0);
			StandardUI.SetBtnPro(ref this.butOpenVen,ref frmImage.ImgLst16,0);
			StandardUI.SetBtnPro(ref this.butNoteSave,ref frmImage.ImgLst32,1);
			StandardUI.SetBtnPro(ref this.butOpenSave,ref frmImage.ImgLst32,1);
			StandardUI.SetBtnPro(ref this.butRefresh,ref frmImage.ImgLst32,12);
			StandardUI.SetBtnPro(ref this.btnLookupVendor,ref frmImage.ImgLst16,0);
			StandardUI.SetBtnPro(ref this.butReqSave,ref frmImage.ImgLst32,1);
			StandardUI.SetBtnPro(ref this.butReqFind,ref frmImage.ImgLst32,12);

			// Both ranges start from today's date; they only reach the queries when the matching
			// date check box is ticked (see GetNoteFilter).
			this.dtpNoteFr.Value = CommonUtil.GetFirstDay(DateTime.Today);
			this.dtpNoteTo.Value = CommonUtil.GetLastDay(DateTime.Today);
			this.dtpInvFr.Value = CommonUtil.GetFirstDay(DateTime.Today);
			this.dtpInvTo.Value = CommonUtil.GetLastDay(DateTime.Today);

			// The request-payment button is shown only when job-related mode is on and the
			// operation link setting is "CC".
			btnReqPayment.Visible = SystemSetting.bJobRelated && SystemSetting.sOpLink=="CC";
		}
		#endregion
		
		#region LoadTable
		/// <summary>
		/// Opens the vendor master for the current branch and returns false after showing the
		/// error, which makes the load handler close the form.
		/// </summary>
		private bool LoadMasterTb()
		{
			bool Success=false;

			try
			{
				if(!MasterOpenTb.Vendor(Profile.pBranch))
				{
					StdMsgBox.OpenTableErr(ceSqlMethod.sqlFinance.GetErrorMsg,"MasterOpenTb.Vendor");
					return false;
				}

				Success=true;
			}
			catch(Exception err)
			{
				StdMsgBox.GeneralErr(err.Source+"\n"+err.Message,"LoadTable");	
				Success=false;
			}
			return Success;
		}
		/// <summary>
		/// Loads each requested side in order and stops at the first failure, so the tables after
		/// it keep their previous contents. A side's running total is zeroed only after both of its
		/// tables have loaded.
		/// </summary>
		private bool LoadTrxTb(bool matchNote,bool matchOpen)
		{
			bool Success=false;
			
			if(matchNote)
			{
				if(!GetNoteMatchTb())
					return Success;
				if(!GetInvMatchTb())
					return Success;
				dTtlNoteMatch=0;
			}
			if(matchOpen)
			{
				if(!GetOpenReceiptTb())
					return Success;
				if(!GetOpenInvTb())
					return Success;
				dCBMatchAmt=0;
			}
			return true;
		}
		private bool GetNoteMatchTb()
		{
			bool Success=false;

			try
			{
				// The adapter is prepared here because OpenTable below is given
				// APAdapter.adDMAPBoth.
				APAdapter.SetDMAPBothAdapter();

				string sql="SELECT * FROM DMAPBoth ";
				sql += "WHERE (branch = '"+Profile.pBranch+"') AND ";
				sql += "(doc_type = 'D' OR doc_type = 'C') AND ";
				// Keeps only documents that still have something outstanding; for example amount
				// 500, note_amt 0 and paid_amt 500 give 0, so that row is left out.
				sql += "(amount + note_amt - paid_amt <> 0)";
				sql += GetNoteFilter("N");
				if(!sqlFinance.OpenTable("MatchNote",sql,ref ds,ref APAdapter.adDMAPBoth))
				{
					StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"MatchNote");
					return Success;
				}
				for(int i=0; i < ds.Tables["MatchNote"].Rows.Count; i++)
				{
					bool flag = false;
					
					string branch = ds.Tables["MatchNote"].Rows[i]["branch"].ToString();
					string source = ds.Tables["MatchNote"].Rows[i]["source"].ToString();
					string doc_no = ds.Tables["MatchNote"].Rows[i]["doc_no"].ToString();
					string vendor = ds.Tables["MatchNote"].Rows[i]["vendor"].ToString();
					string doc_type = ds.Tables["MatchNote"].Rows[i]["doc_type"].ToString();
					
					// A note counts as already linked when DMAPNOTE has a row with the same
					// branch, note source, note document and doc type.
					sql="Select * from DMAPNOTE where branch = '"+SqlStr(branch)+"' and note_source = '"+SqlStr(source)+"' and note_doc = '"+SqlStr(doc_no)+"' and doc_type = '"+SqlStr(doc_type)+"'";
					// On a lookup error this returns before AcceptChanges and before the grid is
					// bound.
					if(!sqlFinance.RecordExist(sql,ref flag))
					{
						StdMsgBox.GeneralErr(sqlFinance.GetErrorMsg,"RecordExist");
					    return Success;
					}
					else
					{
						// Delete only marks the row as deleted and does not remove it from Rows,
						// so the index and Count stay valid inside this loop. The grid's default
						// view no longer shows the row, so notes already linked are hidden.
						// AcceptChanges below drops it, so saving sends no DELETE for it.
						if(flag)
						{  ds.Tables["MatchNote"].Rows[i].Delete(); }
					}
				}
				ds.Tables["MatchNote"].AcceptChanges();
				// Binding after AcceptChanges means the grid only sees notes without a DMAPNOTE
				// link.
				ugNote.DataSource=ds.Tables["MatchNote"];
				Success=true;
			}
			catch(Exception err)
			{
				StdMsgBox.GeneralErr(err.Source+"\n"+err.Message,"GetNoteMatchTb");	
				Success=false;
			}
			return Success;
		}
		
		
		/// <summary>
		/// Fills MatchInv with posted invoices for the branch, then gathers the credit and debit
		/// note links for each invoice into MatchInvNoteRel. A DataSet relation joins the two, so
		/// the invoice grid can show an invoice's linked notes as a child band.
		/// </summary>
		private bool GetInvMatchTb()
		{
			bool Success=false;

			try
			{
				string sql="SELECT * FROM DMAPBoth ";
				sql += " WHERE (branch = '"+Profile.pBranch+"')";
				sql += " AND (doc_type = 'I') AND ";
				sql += " (((ap_posted=1) and (fr_module='DM')) OR ";
				sql += "((ap_posted=1) and  fr_module = 'AP'))";
				sql += GetNoteFilter("I");
				if(!sqlFinance.OpenTable("MatchInv",sql,ref ds,ref APAdapter.adDMAPBoth))
				{
					StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"MatchInv");
					return Success;
				}

				// The general adapter is used by OpenTableAppend below.
				APAdapter.SetGeneralAd();
				// The loop below appends rows, so earlier rows are cleared first; without this
				// each refresh would add the same child notes again.
				if (ds.Tables.Contains("MatchInvNoteRel"))
					ds.Tables["MatchInvNoteRel"].Rows.Clear();

				for(int i=0;i<ds.Tables["MatchInv"].Rows.Count;i++ )
				{
					
					string branch=ds.Tables["MatchInv"].Rows[i]["branch"].ToString();
					string source=ds.Tables["MatchInv"].Rows[i]["source"].ToString();
					string doc_no=ds.Tables["MatchInv"].Rows[i]["doc_no"].ToString();
					string vendor=ds.Tables["MatchInv"].Rows[i]["vendor"].ToString();

          			sql="SELECT * FROM DMAPNote WHERE (branch = '"+SqlStr(branch)+"') AND "+
						"inv_source='"+SqlStr(source)+"' and inv_doc = '"+SqlStr(doc_no)+"' and (doc_type = '"+DMAPNoteTbFixCode.sCrNote+"' OR "+
						"doc_type = '"+DMAPNoteTbFixCode.sDbNote+"') and vendor ='"+SqlStr(vendor)+"'";
					// One query runs per invoice; with 50 invoices loaded, 50 appends run.
					if(!sqlFinance.OpenTableAppend("MatchInvNoteRel",sql,ref ds,ref APAdapter.adGeneral))
					{
						StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"MatchInv");
						return Success;
					}
				}
				
				// The relation is added once and reused on later calls. Parent and child are
				// matched on four columns: branch, invoice source, invoice doc number and vendor.
				if(!ds.Relations.Contains("NoteMatchRel"))
				{
					// If no invoice rows were loaded the loop never ran, so the child table may
					// not exist yet; the relation is then added on a later call.
					if (ds.Tables.Contains("MatchInv")&&ds.Tables.Contains("MatchInvNoteRel"))
					{
						
						DataColumn col1=ds.Tables["MatchInv"].Columns["branch"];
						DataColumn col2=ds.Tables["MatchInv"].Columns["source"];
						DataColumn col3=ds.Tables["MatchInv"].Columns["doc_no"];
						DataColumn col4=ds.Tables["MatchInv"].Columns["vendor"];

						DataColumn col1a=ds.Tables["MatchInvNoteRel"].Columns["branch"];
						DataColumn col2a=ds.Tables["MatchInvNoteRel"].Columns["inv_source"];
						DataColumn col3a=ds.Tables["MatchInvNoteRel"].Columns["inv_doc"];
						DataColumn col4a=ds.Tables["MatchInvNoteRel"].Columns["vendor"];
						
						DataColumn[] dcParant = {col1,col2,col3,col4};
						DataColumn[] dcChild = {col1a,col2a,col3a,col4a};
						// Passing false creates no unique or foreign-key constraints, so duplicate
						// invoice keys or notes without a loaded invoice do not throw.
						ds.Relations.Add("NoteMatchRel",dcParant,dcChild,false);
					}
				}

                // Bound after the relation exists so the grid builds the second band that
                // ugInv_InitializeLayout checks for.
                ugInv.DataSource = ds.Tables["MatchInv"];

					// Select is an unbound column added in the layout handler, so it is reset
					// here, after binding has created it.
					foreach(Infragistics.Win.UltraWinGrid.UltraGridRow ugRow in ugInv.Rows)
					   ugRow.Cells["Select"].Value = false;

				Success=true;
			}
			catch(Exception err)
			{
				StdMsgBox.GeneralErr(err.Source+"\n"+err.Message,"GetNoteMatchTb");	
				Success=false;
			}
			return Success;
		}

		/// <summary>
		/// Loads posted open payments for the vendor typed in txtOpenVen, ordered by document date.
		/// Each row's balance is its amount less the sum of HCBItm amounts on the same source and
		/// document number.
		/// </summary>
		private bool GetOpenReceiptTb()
		{
			bool Success=false;
			string sql="";

			try
			{
				CBAdapter.SetCBBothAdapter();
				if (SystemSetting.bJobRelated && SystemSetting.sOpLink=="CC")
				{
					sql="SELECT branch, source, doc_no, cb_type, batch_no, trx_date, doc_date, trx_type, " +
						" pay_type, cust_code, bank_code, acct_no, cheque_no, cheque_date, bank_slip, cust_bank, " +
						" curr, rate, amount, bank_chgr, bank_chgr_code, remark, completed, created_by, bank_recon, " +
						" stmt_year, stmt_mth, posted, fr_module, preprint_no, printed, status " +
						" FROM CBBoth WHERE (branch = '"+Profile.pBranch+"') AND (cb_type = 'P') AND "+
						" (trx_type='O') AND (posted=1) "+GetOpenFilter()+" order by doc_date";
				}
				else
				{
					sql="SELECT branch, source, doc_no, cb_type, batch_no, trx_date, doc_date, trx_type, " +
						" pay_type, cust_code, bank_code, acct_no, cheque_no, cheque_date,  bank_slip, cust_bank, " +
						" curr, rate, amount, bank_chgr, bank_chgr_code, remark, completed, created_by, bank_recon, " +
						" stmt_year, stmt_mth, posted,  fr_module, preprint_no, printed, status "+
						" FROM CBBoth WHERE (branch = '"+Profile.pBranch+"') AND (cb_type = 'P') AND (trx_type='O') AND (posted=1) "+
						GetOpenFilter()+" order by doc_date";
				}

				// The adapter was prepared above by CBAdapter.SetCBBothAdapter.
				if(!sqlFinance.OpenTable("OpenRC",sql,ref ds,ref CBAdapter.adCBBoth))
				{
					StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"OpenRC");
					return Success;
				}
                // dBal is filled by ExecuteScalar for each row in turn.
                double dBal = 0;
				ugOpen.DataSource=ds.Tables["OpenRC"];
				foreach(Infragistics.Win.UltraWinGrid.UltraGridRow ugRow in ugOpen.Rows)
				{
					ugRow.Cells["Select"].Value=false;
						
					sql = "SELECT SUM(amount) AS dBal FROM HCBItm WHERE (source = '"+SqlStr(ugRow.Cells["source"].Text)+
						"') AND (doc_no = '"+SqlStr(ugRow.Cells["doc_no"].Text)+"') AND (cb_type = 'P') AND (branch = '"+Profile.pBranch+"')";
					if(!sqlFinance.ExecuteScalar(sql,ref dBal))
					{
						StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"GetOpenBal");
						return Success;
					}
					// For example an amount of 1000 with item amounts summing to 300 gives a
					// balance of 700.
					ugRow.Cells["balance"].Value = ConvertUtil.ConvertObjToDouble(ugRow.Cells["amount"].Value)-dBal; 
				}
				Success=true;
			}
			catch(Exception err)
			{
				StdMsgBox.GeneralErr(err.Source+"\n"+err.Message,"GetNoteMatchTb");	
				Success=false;
			}
			return Success;
		}
		/// <summary>
		/// Loads unpaid, posted, non-credit documents for the vendor in txtOpenVen, ordered by
		/// document date, and computes each row's balance.
		/// </summary>
		private bool GetOpenInvTb()
		{
			bool Success=false;
			string sql="";

			try
			{
				string sqlFilter = "";
				// An empty vendor box still adds this condition, matching vendor = ''.
				sqlFilter+=" AND (vendor = '"+SqlStr(txtOpenVen.Text)+"')";

				sql="SELECT * FROM DMAPBoth WHERE (branch = '"+Profile.pBranch+"') ";
				sql += " AND  (doc_type <> 'C') AND (paid = 0) AND ";
				sql += "(((ap_posted=1) and   (fr_module='DM')) OR ";
				sql += "((ap_posted=1) and  fr_module = 'AP'))"+
					  sqlFilter+" order by doc_date";
				if(!sqlFinance.OpenTable("OpenInv",sql,ref ds,ref APAdapter.adDMAPBoth))
				{
					StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg,"OpenInv");
					return Success;
				}

				ugOpenInv.DataSource=ds.Tables["OpenInv"];
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow ugRow in ugOpenInv.Rows)
				{
					ugRow.Cells["Select"].Value=false;
					// Balance is amount plus note_amt minus paid_amt, the same sum the note query
					// tests; for example 1000 + 0 - 200 gives 800.
					ugRow.Cells["balance"].Value = ConvertUtil.ConvertObjToDouble(ugRow.Cells["amount"].Value)+
												   ConvertUtil.ConvertObjToDouble(ugRow.Cells["note_amt"].Value)-
											       ConvertUtil.ConvertObjToDouble(ugRow.Cells["paid_amt"].Value);
				}
				Success=true;
			}
			catch(Exception err)
			{
				StdMsgBox.GeneralErr(err.Source+"\n"+err.Message,"GetOpenInvTb");	
				Success=false;
			}
			return Success;
		}
		#endregion

		/// <summary>
		/// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. A'B
		/// becomes A''B; null becomes an empty string.
		/// </summary>
		private static string SqlStr(string value)
		{
			return value==null ? "" : value.Replace("'","''");
		}

		/// <summary>
		/// The vendor code is compared against the cust_code column of the payment records.
		/// </summary>
		private string GetOpenFilter()
		{
			string sqlFilter = "";
			sqlFilter+=" AND (cust_code = '"+SqlStr(txtOpenVen.Text)+"')";
			return sqlFilter;
		}
		/// <summary>
		/// Builds the extra WHERE conditions for the note grid ("N") or the invoice grid (any other
		/// value). The vendor condition is always added; the date condition only when that grid's
		/// check box is ticked.
		/// </summary>
		private string GetNoteFilter(string source)
		{
			string sqlFilter = "";
			
			sqlFilter+=" AND (vendor = '"+SqlStr(txtNoteVen.Text)+"')";
						
			if(source == "N" ? chkNoteDate.Checked : chkInvDate.Checked)
			{
				// Dates are written with the dd/MMM/yyyy pattern, and both ends of the range are
				// inclusive.
				if(source == "N")
					sqlFilter+=" AND ((doc_date >= '"+dtpNoteFr.Value.ToString("dd/MMM/yyyy")+
						"') AND (doc_date <= '"+dtpNoteTo.Value.ToString("dd/MMM/yyyy")+"'))"; 
				else
					sqlFilter+=" AND ((doc_date >= '"+dtpInvFr.Value.ToString("dd/MMM/yyyy")+
						"') AND (doc_date <= '"+dtpInvTo.Value.ToString("dd/MMM/yyyy")+"'))"; 
			}
			return sqlFilter;
		}

		#region Event
		private void butClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		/// <summary>
		/// Runs on every change to the text, so each keystroke requeries both the notes and the
		/// invoices; the loaders are called directly, so their results are not checked here.
		/// </summary>
		private void txtNoteVen_TextChanged(object sender, System.EventArgs e)
		{
			lblNoteVen.Text = MasterGetDescr.Vendor(Profile.pBranch,txtNoteVen.Text);
			
			GetNoteMatchTb();
			GetInvMatchTb();
		}
		/// <summary>
		/// Setting the text fires txtNoteVen_TextChanged, which reloads both grids.
		/// </summary>
		private void butNoteVen_Click(object sender, System.EventArgs e)
		{
			if(MasterLookupTb.Vendor())
				txtNoteVen.Text=MasterLookupTb.sReturn;
		}
		/// <summary>
		/// Like the note vendor handler, every change reloads the open payments and the open
		/// invoices.
		/// </summary>
		private void txtOpenVen_TextChanged(object sender, System.EventArgs e)
		{
			lblOpenVen.Text = MasterGetDescr.Vendor(Profile.pBranch,txtOpenVen.Text);
			
			GetOpenReceiptTb();
			GetOpenInvTb();
		}
		private void butOpenVen_Click(object sender, System.EventArgs e)
		{
			if(MasterLookupTb.Vendor())
				txtOpenVen.Text=MasterLookupTb.sReturn;
		}
		/// <summary>
		/// The pickers are only enabled or disabled here; GetNoteFilter reads the check box itself.
		/// </summary>
		private void chkInvDate_CheckedChanged(object sender, System.EventArgs e)
		{
			dtpInvFr.Enabled=chkInvDate.Checked;
			dtpInvTo.Enabled=chkInvDate.Checked;
		}
		private void chkNoteDate_CheckedChanged(object sender, System.EventArgs e)
		{
			dtpNoteFr.Enabled=chkNoteDate.Checked;
			dtpNoteTo.Enabled=chkNoteDate.Checked;
		}

		private void butFindNote_Click(object sender, System.EventArgs e)
		{
			GetNoteMatchTb();
		}
		private void butFindInv_Click(object sender, System.EventArgs e)
		{
			GetInvMatchTb();
		}

		#endregion
		
		#region NoteTable
		/// <summary>
		/// Shapes the note grid when it is bound: bookkeeping columns are hidden and amounts are
		/// right-aligned with two decimals. Select and Balance are added after the read-only loop,
		/// so Select stays editable.
		/// </summary>
		private void ugNote_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns["branch"].Hidden = true;
			e.Layout.Bands[0].Columns["batch_no"].Hidden = true;
			e.Layout.Bands[0].Columns["doc_type"].Hidden = true;
			e.Layout.Bands[0].Columns["trx_date"].Hidden = true;
			e.Layout.Bands[0].Columns["due_date"].Hidden = true;
			e.Layout.Bands[0].Columns["paid_amt"].Hidden = true;
			e.Layout.Bands[0].Columns["full_paid_on"].Hidden = true;
			e.Layout.Bands[0].Columns["paid"].Hidden = true;
			e.Layout.Bands[0].Columns["fr_module"].Hidden = true;
			e.Layout.Bands[0].Columns["dm_posted"].Hidden = true;
			e.Layout.Bands[0].Columns["ap_posted"].Hidden = true;
			
			
			e.Layout.Bands[0].Columns["source"].Header.Caption = "Source";
			e.Layout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
			// When a vendor is entered every row shares it, so the column is hidden.
			if(txtNoteVen.Text=="")
				e.Layout.Bands[0].Columns["vendor"].Header.Caption = "Vendor";
			else
				e.Layout.Bands[0].Columns["vendor"].Hidden=true;
			e.Layout.Bands[0].Columns["doc_date"].Header.Caption = "Doc date";
			e.Layout.Bands[0].Columns["doc_date"].Format=SystemSetting.DateFormat;
			// Single-currency mode hides currency and rate; otherwise the rate is shown to four
			// decimals.
			if (FinancialSetting.bSingleCurr )
			{
				e.Layout.Bands[0].Columns["currency"].Hidden=true;
				e.Layout.Bands[0].Columns["rate"].Hidden=true;
			}
			else 
			{
				e.Layout.Bands[0].Columns["currency"].Header.Caption = "Currency";
				e.Layout.Bands[0].Columns["rate"].Header.Caption = "Rate";
				e.Layout.Bands[0].Columns["rate"].CellAppearance.TextHAlign=Infragistics.Win.HAlign.Right;
				e.Layout.Bands[0].Columns["rate"].Format = "0.0000"; 
			}
			e.Layout.Bands[0].Columns["amount"].Header.Caption = "Amount";
			e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign=Infragistics.Win.HAlign.Right;
			e.Layout.Bands[0].Columns["amount"].Format = "0.00"; 
			
			e.Layout.Bands[0].Columns["note_amt"].Header.Caption = "Tight Amount";
			e.Layout.Bands[0].Columns["note_amt"].CellAppearance.TextHAlign=Infragistics.Win.HAlign.Right;
			e.Layout.Bands[0].Columns["note_amt"].Format = "0.00"; 

			// Every bound column becomes read-only before the unbound columns are added.
			for (int colIdx =0; colIdx < e.Layout.Bands[0].Columns.Count; colIdx++)
			{
				e.Layout.Bands[0].Columns[colIdx].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			}
            e.Layout.Bands[0].Columns.Insert(0,"Select");
			e.Layout.Bands[0].Columns["Select"].DataType=System.Type.GetType("System.Boolean");
			e.Layout.Bands[0].Columns["Select"].DefaultCellValue=false;
			e.Layout.Bands[0].Columns["Select"].CellActivation= Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
			
			e.Layout.Bands[0].Columns.Add("Balance","Balance");
			e.Layout.Bands[0].Columns["Balance"].DataType=System.Type.GetType("System.Double");
			e.Layout.Bands[0].Columns["Balance"].CellAppearance.TextHAlign=Infragistics.Win.HAlign.Right;
			e.Layout.Bands[0].Columns["Balance"].Format = "0.00"; 
			
		}

		/// <summary>
		/// Shapes the invoice grid: the invoice band like the note grid, plus the child band of
		/// linked notes when the relation produced one.
		/// </summary>
		private void ugInv_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns["branch"].Hidden = true;
			e.Layout.Bands[0].Columns["batch_no"].Hidden = true;
			e.Layout.Bands[0].Columns["doc_type"].Hidden = true;
			e.Layout.Bands[0].Columns["trx_date"].Hidden = true;
			e.Layout.Bands[0].Columns["due_date"].Hidden = true;
			e.Layout.Bands[0].Columns["paid_amt"].Hidden = true;
			e.Layout.Bands[0].Columns["full_paid_on"].Hidden = true;
			e.Layout.Bands[0].Columns["paid"].Hidden = true;
			e.Layout.Bands[0].Columns["fr_module"].Hidden = true;
			e.Layout.Bands[0].Columns["dm_posted"].Hidden = true;
			e.Layout.Bands[0].Columns["ap_posted"].Hidden = true;

			e.Layout.Bands[0].Columns["source"].Header.Caption = "Source";
			e.Layout.Bands[0].Columns["doc_no"].Header.Caption = "Doc No";
			// The invoice grid is filtered by the same note vendor box, so the vendor column
			// follows txtNoteVen.
			if(txtNoteVen.Text=="")
				e.Layout.Bands[0].Columns["vendor"].Header.Caption = "Vendor";
			else
				e.Layout.Bands[0].Columns["vendor"].Hidden=true;
			e.Layout.Bands[0].Columns["doc_date"].Header.Caption = "Doc date";
			e.Layout.Bands[0].Columns["doc_date"].Format=SystemSetting.DateFormat;

			if (FinancialSetting.bSingleCurr )
			{
				e.Layout.Bands[0].Columns["currency"].Hidden=true;
				e.Layout.Bands[0].Columns["rate"].Hidden=true;
			}
			else 
			{
				e.Layout.Bands[0].Columns["currency"].Header.Caption = "Currency";
				UWinGridUtil.SetUColRateFormat(e.Layout.Bands[0].Columns["rate"],"Rate",100);
			}
			UWinGridUtil.SetUColAmtFormat(e.Layout.Bands[0].Columns["amount"],"Amount",120);

			// Tight amounts are entered in the unbound TightAmt column added below, not in
			// note_amt.
			e.Layout.Bands[0].Columns["note_amt"].Hidden = true;

			// Only two bands exist when the NoteMatchRel relation was in place at binding time.
			if(e.Layout.Bands.Count == 2)
			{
				e.Layout.Bands[1].Columns["branch"].Hidden = true;
				e.Layout.Bands[1].Columns["inv_source"].Hidden = true;
				e.Layout.Bands[1].Columns["inv_doc"].Hidden = true;
				e.Layout.Bands[1].Columns["doc_type"].Hidden = true;
				e.Layout.Bands[1].Columns["vendor"].Hidden = true;
                e.Layout.Bands[1].Columns["is_open"].Hidden = true;

				e.Layout.Bands[1].Columns["note_source"].Header.Caption = "Note Source";
				e.Layout.Bands[1].Columns["note_source"].Width=80;
				e.Layout.Bands[1].Columns["note_doc"].Header.Caption = "Note Doc";
				e.Layout.Bands[1].Columns["note_doc"].Width=150;
				e.Layout.Bands[1].Columns["note_doc_date"].Header.Caption = "Doc Date";
				e.Layout.Bands[1].Columns["note_doc_date"].Width=150;
				e.Layout.Bands[1].Columns["note_doc_date"].Format=SystemSetting.DateFormat;

				if (FinancialSetting.bSingleCurr )e.Layout.Bands[1].Columns["rate"].Hidden=true;
				else UWinGridUtil.SetUColRateFormat(e.Layout.Bands[1].Columns["rate"],"Rate",100);
				UWinGridUtil.SetUColAmtFormat(e.Layout.Bands[1].Columns["amount"],"Amount",150);
			}
			
			// Both bands are made read-only before Select and TightAmt are added, so only those
			// two accept input.
			for (int bandIdx =0; bandIdx < e.Layout.Bands.Count; bandIdx++)
			{
				for (int colIdx =0; colIdx < e.Layout.Bands[bandIdx].Columns.Count; colIdx++)
					e.Layout.Bands[bandIdx].Columns[colIdx].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			}
			e.Layout.Bands[0].Columns.Insert(0,"Select");
			e.Layout.Bands[0].Columns["Select"].DataType=System.Type.GetType("System.Boolean");
			e.Layout.Bands[0].Columns["Select"].DefaultCellValue=false;
			e.Layout.Bands[0].Columns["Select"].CellActivation= Infragistics.Win.UltraWinGrid.Activation.AllowEdit;

			// TightAmt is unbound, editable, and shown with two decimals.
			e.Layout.Bands[0].Columns.Add("TightAmt","Tight Amt");
			e.Layout.Bands[0].Columns["TightAmt"].DataType=System.Type.GetType("System.Double");
			e.Layout.Bands[0].Columns["TightAmt"].CellActivation= Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
			e.Layout.Bands[0].Columns["TightAmt"].CellAppearance.TextHAlign=Infragistics.Win.HAlign.Right;
			e.Layout.Bands[0].Columns["TightAmt"].Format = "0.00"; 
		}
		#endregion
	}
}
