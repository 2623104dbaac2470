/*
 * Sets up the Infragistics grids of an accounts-payable entry form and reacts to user edits on
 * them and on the header fields. Grid cell events check GL codes against the master chart table,
 * fill exchange rates from the XRate table and recompute the document total. Header text changes
 * fill description labels, document numbers, credit terms and due dates. The form's dataset ds is
 * shared state: its tables APHdr, APItm, DMAPBoth, APBatch, DOHdr and DOItm are read and written
 * here. Delivery-order items can be pulled into APItm lines and are then marked with the invoice
 * source and document number.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinGrid;
using SolvoRio.BRINENOMarineSys.Access;
using ra.ce.common;
using ra.ce.common.ceSqlMethod;
using finLib = ra.ce.fin.finLib;
using purchaseLib = ra.ce.fin.purchaseLib;
using finMasterLib = ra.ce.fin.finMasterLib;

namespace ra.ce.fin.ap
{
	public partial class frmAPEntries : System.Windows.Forms.Form
{
		/// <summary>
		/// Hides the key columns (branch, batch, source, doc, vendor, line number, delivery order
		/// and reference), which this form fills in code, so the user sees only the GL code,
		/// description, optional currency and rate, and amount.
		/// </summary>
		private void ug_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			//hide coloumn
			e.Layout.Bands[0].Columns["branch"].Hidden = true;
			e.Layout.Bands[0].Columns["batch_no"].Hidden = true;
			e.Layout.Bands[0].Columns["source"].Hidden = true;
			e.Layout.Bands[0].Columns["doc_no"].Hidden = true;
			e.Layout.Bands[0].Columns["vendor"].Hidden = true;
			e.Layout.Bands[0].Columns["line_no"].Hidden = true;
            e.Layout.Bands[0].Columns["do_no"].Hidden = true;
            e.Layout.Bands[0].Columns["ref_no"].Hidden = true;


			//set the header caption and style
            e.Layout.Bands[0].Columns["Gl_Code"].Header.Caption = "GL Code";
			e.Layout.Bands[0].Columns["Gl_Code"].Width = 100;
			e.Layout.Bands[0].Columns["Gl_Desc"].Header.Caption = "Description";
			e.Layout.Bands[0].Columns["Gl_Desc"].Width = 300;

			// In single-currency setups the currency and rate columns are hidden through
			// ShowMultiRate, which works on ug.DisplayLayout rather than e.Layout. Otherwise new
			// rows default to the default currency at rate 1.
			if(finLib.FinancialSetting.bSingleCurr)
				ShowMultiRate(false);
			else
			{
				e.Layout.Bands[0].Columns["currency"].Header.Caption = "Currency";
				e.Layout.Bands[0].Columns["currency"].DefaultCellValue = finLib.FinancialSetting.sDefaultCurr;
				e.Layout.Bands[0].Columns["rate"].Header.Caption = "Rate";
				e.Layout.Bands[0].Columns["rate"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
				e.Layout.Bands[0].Columns["rate"].DefaultCellValue = 1.0000;
			}//if

			e.Layout.Bands[0].Columns["amount"].Header.Caption = "Amount";
			e.Layout.Bands[0].Columns["amount"].Width = 100;
			// "#0.00" has no thousands separator, so 1234.5 shows as 1234.50, unlike the grouped
			// format used for lblTotal.
			e.Layout.Bands[0].Columns["amount"].Format = "#0.00";
			e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

			//set masked
			e.Layout.Bands[0].Columns["Gl_Code"].MaskInput = finLib.FinancialSetting.GLCodeFormat;
			// Raw data mode stores the value without the mask's literal characters, while the
			// display includes them. For this reason the handlers below strip "-" from the cell
			// text before searching the chart's Code column.
			e.Layout.Bands[0].Columns["Gl_Code"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			e.Layout.Bands[0].Columns["Gl_Code"].MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
		}
		/// <summary>
		/// Shows or hides the currency and rate columns together; false hides both.
		/// </summary>
		private void ShowMultiRate(bool show)
		{
			//hide coloumn currency and rate
			ug.DisplayLayout.Bands[0].Columns["currency"].Hidden = !show;
			ug.DisplayLayout.Bands[0].Columns["rate"].Hidden = !show;
		}

		/// <summary>
		/// Gives the chart dropdown the same captions and GL mask as the entry grid, so codes look
		/// the same in the list and in the cell. Clip mode IncludeBoth keeps literals in copied
		/// text.
		/// </summary>
		private void uDDChart_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			//set the header caption and width
			uDDChart.DisplayLayout.Bands[0].Columns["code"].Header.Caption = "GL Code";
			uDDChart.DisplayLayout.Bands[0].Columns["code"].Width = 100;
			uDDChart.DisplayLayout.Bands[0].Columns["descr"].Header.Caption = "Description";
			uDDChart.DisplayLayout.Bands[0].Columns["descr"].Width = 300;

			//set masked
			uDDChart.DisplayLayout.Bands[0].Columns["code"].MaskInput = finLib.FinancialSetting.GLCodeFormat;
			uDDChart.DisplayLayout.Bands[0].Columns["code"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			uDDChart.DisplayLayout.Bands[0].Columns["code"].MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			uDDChart.DisplayLayout.Bands[0].Columns["code"].MaskClipMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
			uDDChart.DisplayLayout.Bands[0].Columns["code"].MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeBoth;
		}

		/// <summary>
		/// Shows only the currency code in the dropdown; ActivateOnly lets the cell take focus
		/// without being edited.
		/// </summary>
		private void uDropDownCurr_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns["Description"].Hidden = true;
			e.Layout.Bands[0].Columns["sign"].Hidden = true;
			e.Layout.Bands[0].Columns["Code"].Header.Caption = "Code";
			e.Layout.Bands[0].Columns["Code"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
			e.Layout.Bands[0].Columns["Code"].Width = 100;
		}

		/// <summary>
		/// Lays out the original-document grid: word trimming in cells, hidden key columns, and
		/// captions for source, document number and amount.
		/// </summary>
		private void ugOrgDoc_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			ugOrgDoc.DisplayLayout.Override.CellAppearance.TextTrimming = Infragistics.Win.TextTrimming.Word;

			//hide fields
			ugOrgDoc.DisplayLayout.Bands[0].Columns["branch"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["note_source"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["note_doc"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["note_doc_date"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["rate"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["doc_type"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["vendor"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["is_open"].Hidden = true;

			//set the header caption and width
			ugOrgDoc.DisplayLayout.Bands[0].Columns["match_by"].Hidden = true;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["inv_source"].Header.Caption = "Source";
			ugOrgDoc.DisplayLayout.Bands[0].Columns["inv_source"].Width = 40;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["inv_doc"].Header.Caption = "Doc No";
			ugOrgDoc.DisplayLayout.Bands[0].Columns["inv_doc"].Width = 130;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["amount"].Header.Caption = "Amount";
			ugOrgDoc.DisplayLayout.Bands[0].Columns["amount"].Width = 100;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			ugOrgDoc.DisplayLayout.Bands[0].Columns["amount"].Format = "#0.00";

			// Adds an unbound button column captioned "Details". The Contains check stops a second
			// "Info" column from being added when the layout is initialized again.
			if (!ugOrgDoc.DisplayLayout.Bands[0].Columns.Contains("Info"))
			{
				ugOrgDoc.DisplayLayout.Bands[0].Columns.Add("Info","Details");
				ugOrgDoc.DisplayLayout.Bands[0].Columns["Info"].DataType =	System.Type.GetType("System.String");
				ugOrgDoc.DisplayLayout.Bands[0].Columns["Info"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Button;
				ugOrgDoc.DisplayLayout.Bands[0].Columns["Info"].Width = 80;
			}

		}

		/// <summary>
		/// Remembers the last chart row picked. The GL Code checks in the two ug handlers run only
		/// after this has been set once.
		/// </summary>
		private void uDDChart_RowSelected(object sender, Infragistics.Win.UltraWinGrid.RowSelectedEventArgs e)
		{
			uDDRow_Chart = e.Row;
		}

		/// <summary>
		/// Dispatches on the header caption set in ug_InitializeLayout, so renaming a caption there
		/// silently disables its case here. Empty cell text is ignored.
		/// </summary>
		private void ug_AfterCellListCloseUp(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			if (e.Cell.Text.Equals("")) return;

			switch (e.Cell.Column.Header.Caption)
			{
				case "GL Code":
				{
					if (uDDRow_Chart == null) return;

					// The description is fetched for the branch and the "AP" module. An empty
					// result means the code is not available to AP, while the Select below tells
					// whether the code exists at all. For example, text "1000-01" is searched as
					// Code='100001'.
					e.Cell.Row.Cells["Gl_Desc"].Value = finMasterLib.MasterGetDescr.Chart(common.Profile.pBranch,e.Cell.Text.Replace("-",""),"AP"); 
		
					DataRow[] dBranchRow = finMasterLib.MasterAdapter.ds.Tables[finMasterLib.MasterTBName.Chart].Select("Code='" + e.Cell.Text.Replace("-","") + "'");
					if (dBranchRow.Length == 0) 
					{
						StdMsgBox.GeneralErr("Invalid GL Code:" + e.Cell.Text.ToString() + "!\n\nPlease key in correct GL Code.","Invalid GL Code");
						// An unknown code is cleared and handling stops. A code that exists but is
						// not in AP only gets a warning and stays in the cell.
						e.Cell.Row.Cells["GL_Code"].Value = "";
						return;
					}
					else if (e.Cell.Row.Cells["Gl_Desc"].Value.ToString()=="")
					{	
						StdMsgBox.GeneralErr("GL Code:" + e.Cell.Text.ToString() + " not exist on AP Module !\n\nPlease key in correct GL Code.","Invalid GL Code");
					}
					break;
				}
				case "Currency":
				{
					// Takes the rate from the first XRate row for the chosen currency and writes
					// it as text; if none matches, the rate becomes 1.
					if (uDropDownCurr == null) return;

					DataRow[] dBranchRow = finMasterLib.MasterAdapter.ds.Tables[finMasterLib.MasterTBName.XRate].Select("currency = '" + e.Cell.Text +"'");
					if (dBranchRow.Length > 0)
					{
						DataRow row = dBranchRow[0];
						e.Cell.Row.Cells["rate"].Value = row["exprate"].ToString();
					}
					else
						e.Cell.Row.Cells["rate"].Value = 1;
					break;
				}
			}
		}

		private void ug_AfterRowInsert(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			// Numbers a new line from DataUtil.GetMaxLineNo over APItm. ug_AfterCellUpdate finds
			// the line's data row by this number.
			e.Row.Cells["line_no"].Value = DataUtil.GetMaxLineNo(ds.Tables["APItm"],"line_no");	
		}

		/// <summary>
		/// Repeats the GL code check from the close-up handler, then recalculates the total. An
		/// unknown code returns early, so the total is not refreshed in that case.
		/// </summary>
		private void ug_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{

			if (e.Cell.Text.Equals("")) return;

			switch (e.Cell.Column.Header.Caption)
			{
				case "GL Code":
				{
					if (uDDRow_Chart == null) return;
					
					
					e.Cell.Row.Cells["Gl_Desc"].Value = finMasterLib.MasterGetDescr.Chart(common.Profile.pBranch,e.Cell.Text.Replace("-",""),"AP"); 

					DataRow[] dBranchRow = finMasterLib.MasterAdapter.ds.Tables[finMasterLib.MasterTBName.Chart].Select("Code='" + e.Cell.Text.Replace("-","") + "'");
					if (dBranchRow.Length == 0) 
					{
						StdMsgBox.GeneralErr("Invalid GL Code:" + e.Cell.Text.ToString() + "!\n\nPlease key in correct GL Code.","Invalid GL Code");
						e.Cell.Row.Cells["GL_Code"].Value = "";
						return;
					}
					else if (e.Cell.Row.Cells["Gl_Desc"].Value.ToString()=="")
					{	
						StdMsgBox.GeneralErr("GL Code:" + e.Cell.Text.ToString() + " not exist on AP Module !\n\nPlease key in correct GL Code.","Invalid GL Code");
					}
					break;
				}
			}

			// After any non-empty edit, the matching APItm row is found by line_no. If it has a GL
			// code, the total is recomputed over the grid using the header rate and the document
			// type of the current source. A line without a GL code has its amount forced to 0.
			double totalAmount = 0.0;
			DataRow drFind = null;

			if (DataUtil.FindRec(ref drFind,ds,"APItm","line_no="+DataUtil.myInt(e.Cell.Row.Cells["line_no"].Value)))
			{
				if (drFind["gl_code"].ToString() != "")
				{
					// lblTotal changes only when calculateAmount returns true; otherwise the
					// previous total stays.
					if (finLib.FinUtil.calculateAmount(ref ug, ref totalAmount, DataUtil.myDbl(NumRate.Text), finLib.SqlUtil.GetDocType(txtSource.Text)))
					{
						lblTotal.Text = totalAmount.ToString(finLib.FinancialSetting.AmountFormat);
					}
				}
				else
					drFind["amount"] = 0;
			}
		}

		/// <summary>
		/// When the typed batch number matches an APBatch row, its description is shown and the
		/// trimmed number is kept in HardCodeBatchNo. btnGetDO_Click later stamps that number on
		/// the lines it creates. A non-matching batch number leaves both unchanged.
		/// </summary>
		private void txtBatchNo_TextChanged(object sender, System.EventArgs e)
		{
			//find batch
			DataRow dFind = null;
			if (DataUtil.FindRec(ref dFind,ds.Tables["APBatch"],"batchno='"+txtBatchNo.Text+"'")) 
			{
				if (dFind != null) 
				{
					lblBatch.Text = dFind["description"].ToString();
					HardCodeBatchNo = txtBatchNo.Text.ToString().Trim();
				}
			}
		}

		/// <summary>
		/// Opens the Source master table on first use. If that fails, an error is shown and nothing
		/// else runs.
		/// </summary>
		private void txtSource_TextChanged(object sender, System.EventArgs e)
		{
			if (!finMasterLib.MasterAdapter.ds.Tables.Contains(finMasterLib.MasterTBName.Source))
			{
				if (!finMasterLib.MasterOpenTb.Source(common.Profile.pBranch))
				{
					StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg ,"MasterOpenTb.Source");
					return;
				}
			}

			// An empty description means the source is unknown for AP, and then the document
			// number and tabs are left as they were.
			lblSource.Text = finMasterLib.MasterGetDescr.Source(common.Profile.pBranch,txtSource.Text,"AP");
			if (lblSource.Text != "")
			{
				//auto generate doc no
				string sDocNo = "";
				// A new document number is filled in when one can be generated. Auto-numbered
				// sources then lock the field so the generated number is kept.
				if (finLib.SqlUtil.GetNewDocNo(ref sDocNo, txtSource.Text))
					txtDoc.Text = sDocNo;

				if (finLib.SqlUtil.IsSourceAuto(txtSource.Text))
					txtDoc.Enabled = false;
				else
					txtDoc.Enabled = true;

				// Invoices ("I") hide the original-document tab; every other type shows it. The
				// job and request tabs are switched the opposite way, but only when job linking is
				// on and sOpLink is "CC" (the "N" test is implied by that).
				if (finLib.SqlUtil.GetDocType(txtSource.Text).Equals("I")) //invoice
				{
					uTab.Tabs["orgDoc"].Visible = false;
					if (common.SystemSetting.bJobRelated && common.SystemSetting.sOpLink != "N" && common.SystemSetting.sOpLink == "CC")
					{
						uTab.Tabs["jobinfo"].Visible = true;
						uTab.Tabs["request"].Visible = true;
					}
				}
				else
				{
					uTab.Tabs["orgDoc"].Visible = true;
					if (common.SystemSetting.bJobRelated && common.SystemSetting.sOpLink != "N" && common.SystemSetting.sOpLink == "CC")
					{
						uTab.Tabs["jobinfo"].Visible = false;
						uTab.Tabs["request"].Visible = false;
					}
				}
			}
		}
		/// <summary>
		/// Picking a vendor fills its name and credit term. The due date is the transaction date
		/// plus the term read as days, e.g. a term of "30" on 1 March gives 31 March. A term that
		/// does not convert is handled by ConvertStrToDouble.
		/// </summary>
		private void txtVen_TextChanged(object sender, System.EventArgs e)
		{
			lblVen.Text = finMasterLib.MasterGetDescr.Vendor(common.Profile.pBranch,txtVen.Text);
			txtTerm.Text = finMasterLib.MasterGetOthers.VenCreditTerm(common.Profile.pBranch, txtVen.Text);
			DueDate.Value = trxDate.Value.AddDays(ConvertUtil.ConvertStrToDouble(txtTerm.Text));
		}

		private void txtTerm_TextChanged(object sender, System.EventArgs e)
		{
			lblTerm.Text = finMasterLib.MasterGetDescr.CreditTerm(txtTerm.Text);
		}

		/// <summary>
		/// Takes the header rate from the first XRate row for the currency, or "1.00" when there is
		/// none.
		/// </summary>
		private void txtCurrency_TextChanged(object sender, System.EventArgs e)
		{
			DataRow[] dBranchRow = finMasterLib.MasterAdapter.ds.Tables[finMasterLib.MasterTBName.XRate].Select("Currency='" + txtCurrency.Text + "'");
			if (dBranchRow.Length > 0)
			{
				NumRate.Text = dBranchRow[0]["ExpRate"].ToString();
			}
			else
				NumRate.Text = "1.00";
		}

		/// <summary>
		/// Opens the AP document lookup. sSelected[0] is the source and sSelected[1] the document
		/// number. The form is put in edit mode and the record is shown. Save and delete are then
		/// locked when the first DMAPBoth row is flagged ap_posted, which is skipped when that
		/// table is empty.
		/// </summary>
		private void butFind_Click(object sender, System.EventArgs e)
		{
			finLib.frmULookupDoc frm = new finLib.frmULookupDoc("AP");
			frm.ShowDialog();
			if (!frm.bSelected) return;

			txtSource.Text = frm.sSelected[0];
			txtDoc.Text = frm.sSelected[1];

			bAdd = false;
			AddMode(false);
			LoadRec();
			DocBeenUsed();
			if (ds.Tables["DMAPBoth"].Rows.Count > 0) DisablePosted(ConvertUtil.ConvertObjToBool(ds.Tables["DMAPBoth"].Rows[0]["ap_posted"]));
		}

		/// <summary>
		/// Copies the first APHdr row into the header controls. due_date is assigned after vendor
		/// and term, so a stored date replaces any date set while those fields change. An empty
		/// due_date leaves the control as it is.
		/// </summary>
		private void LoadRec()
		{
			try
			{
				DataRow dr = null;
				if (ds.Tables["APHdr"].Rows.Count > 0)
				{
					dr = ds.Tables["APHdr"].Rows[0];

					txtVen.Text = dr["vendor"].ToString();
					txtCurrency.Text = dr["curr"].ToString();
					NumRate.Text = dr["rate"].ToString();
					txtTerm.Text = dr["term_code"].ToString();
					txtNarra.Text = dr["remark"].ToString();
					trxDate.Value = Convert.ToDateTime(dr["trx_date"].ToString());
					DocDate.Value = Convert.ToDateTime(dr["doc_date"].ToString());
					txtIrnNo.Text = dr["irn_no"].ToString();
					if (dr["due_date"].ToString() != "")
					{
						DueDate.Value = Convert.ToDateTime(dr["due_date"].ToString());
					}

					double totalAmount=0.0;
					// The total uses the stored doc_type and is computed before the credit-note
					// sign flip below.
					if (finLib.FinUtil.calculateAmount(ds.Tables["APItm"],ref totalAmount, DataUtil.myDbl(NumRate.Text),dr["doc_type"].ToString()))
					{
						lblTotal.Text = totalAmount.ToString(finLib.FinancialSetting.AmountFormat);
					}

					// The batch number is taken from the header only under posting method "1".
					if (finLib.DefaultAP.APPostingMethod == "1")
					{
						txtBatchNo.Text = dr["batch_no"].ToString();
					}
				}

				//if credit note
				if (finLib.SqlUtil.GetDocType(txtSource.Text).Equals("C"))
				{
					// Credit notes have every APItm amount negated for display, e.g. 150.00
					// becomes -150.00.
					for (int j=0;j<ds.Tables["APItm"].Rows.Count;j++)
						ds.Tables["APItm"].Rows[j]["amount"] = -DataUtil.myDoubleObj(ds.Tables["APItm"].Rows[j]["amount"]); 
				}

				DocBeenUsed();
				return;
			}
			catch (Exception err)
			{
				// Any exception is shown with its source and message instead of being passed up.
				ra.ce.common.StdMsgBox.GeneralErr(err.Source + "\n" 
					+ err.Message,"LoadRec"); 
			}
		}

		/// <summary>
		/// Posted documents lose Save and Delete and show the posted mode label. Passing false
		/// re-enables the buttons but leaves the label unchanged.
		/// </summary>
		private void DisablePosted(bool bPosted)
		{
			butSave.Enabled = !bPosted;
			butDelete.Enabled = !bPosted;
			if (bPosted) lblMode.Text = StdLblMode.Posted;
		}

		/// <summary>
		/// Returns at once when DMAPBoth is empty. Otherwise a nonzero paid_amt on the first row
		/// counts as used.
		/// </summary>
		private void DocBeenUsed()
		{
			if (ds.Tables["DMAPBoth"].Rows.Count == 0) return;
			bool bUsed = ConvertUtil.ConvertObjToDouble(ds.Tables["DMAPBoth"].Rows[0]["paid_amt"]) == 0 ? false:true;
		}
		

		#region CRU

		/// <summary>
		/// Opens a blank line at the active row; without the Edit right it only shows "Access
		/// Denied...". With no active row, sel is 0, so every line takes part in the shift.
		/// </summary>
		private void butInsert_Click(object sender, System.EventArgs e)
		{
			if (rights.Edit == 0)
			{
				StdMsgBox.GeneralInfo("Access Denied...");
			}
			else
			{
				int sel = 0;
				if (ug.ActiveRow != null) sel = int.Parse(ug.ActiveRow.Cells["line_no"].Value.ToString());			
				DataView oDataView; 
				// The lines are walked from the highest line_no down, so each line's values are
				// copied into the next number before that number is overwritten in turn.
				oDataView = new DataView(ds.Tables["APItm"],"","line_no DESC",DataViewRowState.CurrentRows);
				int diff=0;
				diff = ug.Rows.Count - sel;
				foreach (DataRowView drv in oDataView)
				{
					int iMax = DataUtil.GetMaxLineNo(ds.Tables["APItm"],"line_no");
					if (int.Parse(drv.Row["line_no"].ToString()) >= sel) 
					{
						int i = int.Parse(drv.Row["line_no"].ToString());
						int ii = int.Parse(drv.Row["line_no"].ToString())+1;
						DataRow drvChild=null;
						
						// When the next number equals what GetMaxLineNo reports, a new row copying
						// the current line is appended first to hold the last shifted values.
						if (ii == iMax) 
						{ 
							DataRow dr = ds.Tables["APItm"].NewRow();
							dr["branch"] = drv.Row["branch"]; 
							dr["batch_no"] = drv.Row["batch_no"]; 
							dr["source"] = drv.Row["source"];
							dr["doc_no"] = drv.Row["doc_no"];
							dr["vendor"] = drv.Row["vendor"];
							dr["line_no"] = ii;
							dr["gl_code"] = drv.Row["gl_code"];
							dr["gl_desc"] = drv.Row["gl_desc"];
							dr["currency"] = drv.Row["currency"];
							dr["rate"] = drv.Row["rate"];
							dr["amount"] = drv.Row["amount"];
							ds.Tables["APItm"].Rows.Add(dr);
						}
						
						DataRow[] dr2 = ds.Tables["APItm"].Select("line_no='"+i+"'");
						for (int j=0;j<dr2.Length;j++) 
						{ 
							if (i >= sel) 
							{
								DataRow[] dr3 = ds.Tables["APItm"].Select("line_no='"+ii+"'");
								if (dr3.Length > 0) {
									for (int jj=0; jj < dr3.Length; jj++) 
									{
										dr3[jj]["gl_code"] = dr2[j]["gl_code"]; 
										dr3[jj]["gl_desc"] = dr2[j]["gl_desc"];
										dr3[jj]["currency"] = dr2[j]["currency"];
										dr3[jj]["rate"] = dr2[j]["rate"];
										dr3[jj]["amount"] = dr2[j]["amount"];
									}
								} else {
									// If no row carries the next number, the values go to the one
									// after it, bridging a single gap in numbering.
									ii += 1;
									dr3 = ds.Tables["APItm"].Select("line_no='"+ii+"'");
									for (int jj=0; jj < dr3.Length; jj++) 
									{
										dr3[jj]["gl_code"] = dr2[j]["gl_code"];
										dr3[jj]["gl_desc"] = dr2[j]["gl_desc"];
										dr3[jj]["currency"] = dr2[j]["currency"];
										dr3[jj]["rate"] = dr2[j]["rate"];
										dr3[jj]["amount"] = dr2[j]["amount"];
									}
								}
							}
							
							if (i == sel) 
							{
								dr2[j]["gl_code"] = "";
								dr2[j]["gl_desc"] = ""; 
								dr2[j]["currency"] = finLib.FinancialSetting.sDefaultCurr;
								dr2[j]["rate"] = 1;
								dr2[j]["amount"] = 0;
							}
						} 
					}//if
				}//foreach

				// The view is re-sorted ascending and rebound, so the grid shows the shifted lines
				// in order.
				oDataView.Sort = "Line_no ASC";
				oDataView.RowStateFilter = DataViewRowState.CurrentRows;
				ug.DataSource = oDataView;
			}//if
		}
		#endregion


		/// <summary>
		/// Lists delivery orders for the branch and the current vendor from DOHdr, which
		/// LoadDOHdrTable fills. sSelected[0] is the DO number and sSelected[1] the vendor.
		/// </summary>
		private void btnGetDO_Click(object sender, System.EventArgs e)
		{
			var frm = new ra.ce.common.frmULookup();
			frm.colList.Add("do_no", "Do No", 150, "", true, "");
            frm.colList.Add("vendor", "Vendor", 150, "", true, "");
			frm.colList.Add("do_date","Do Date",120, common.SystemSetting.DateFormat,true,"");
			frm.title = "Documents Listing";
			frm.filter = "branch = '" + common.Profile.pBranch + "' and vendor = '" + txtVen.Text + "'";
			frm.dt = ds.Tables["DOHdr"];
			frm.ShowDialog();

			if (frm.bSelected)
			{
				docnoDO = frm.sSelected[0];
				venDO = frm.sSelected[1];
				DataRow[] dr2 = ds.Tables["DOItm"].Select("vendor = '" + venDO + "' and do_no = '" + docnoDO + "'");
				if (dr2.Length>0)
				{
					for (int i=0; i < dr2.Length; i++)
					{
						// Only items with both inv_doc and inv_source empty are imported. Each
						// imported item is stamped with the current source and document below, so
						// importing the same DO again skips it.
						if (dr2[i]["inv_doc"].ToString() == "" && dr2[i]["inv_source"].ToString() == "")
						{
							DataRow dr = ds.Tables["APItm"].NewRow();
                            dr["branch"] = Profile.pBranch;
							dr["batch_no"] = HardCodeBatchNo;
							dr["source"] = txtSource.Text;
							dr["doc_no"] = txtDoc.Text;
							dr["vendor"] = txtVen.Text;
							dr["Line_No"] = GetMaxLineNo();
							dr["currency"] = txtCurrency.Text;
							dr["rate"] = ConvertUtil.ConvertStrToDouble(NumRate.Text);

							DataRow prodRow = null;
							// The GL code comes from the product master and the description from
							// the chart. An unknown product leaves both empty.
							DataRow[] proddr = finMasterLib.MasterAdapter.ds.Tables[finMasterLib.MasterTBName.product].Select("code = '" + dr2[i]["prod_code"].ToString() + "'","");
							if (proddr.Length>0)
							{
								prodRow = proddr[0];
								var glcode = prodRow["gl_code"].ToString(); 
								dr["Gl_Code"] = glcode;
								DataRow[] glRow = finMasterLib.MasterAdapter.ds.Tables[finMasterLib.MasterTBName.Chart].Select("code = '" + glcode + "'","");
								if (glRow.Length>0)
									dr["Gl_Desc"] = glRow[0]["descr"]; 
							}
							// Amount is delivered quantity times unit price, e.g. 12 × 2.50 =
							// 30.00. ref_no keeps the DO line number so the AP line can be traced
							// back to its item.
							dr["amount"] = ConvertUtil.ConvertStrToDouble(dr2[i]["del_qty"].ToString()) * ConvertUtil.ConvertStrToDouble(dr2[i]["unit_price"].ToString());

							dr["do_no"] = dr2[i]["do_no"];
							dr["ref_no"] = dr2[i]["line_no"];
							ds.Tables["APItm"].Rows.Add(dr);

							dr2[i]["inv_source"] = txtSource.Text;
							dr2[i]["inv_doc"] = txtDoc.Text;
							checkDO = true;
							refreshTot();
						}
					}
				}
			}
		}
		/// <summary>
		/// refresh total
		/// </summary>
		private void refreshTot()
		{
			//sum total
			double tot = 0;
			// Sums the grid's amount column. The format puts negatives in brackets, e.g. -1234.5
			// shows as "(1,234.50) " with a trailing space.
			tot = UWinGridUtil.CalTotal(ref ug,"amount");
			lblTotal.Text = tot.ToString("#,##0.00;(#,##0.00)") + " ";		
		}

		private bool LoadDOHdrTable()
		{
			// Single quotes in the branch are doubled before it goes into the SQL text, so O'B
			// becomes O''B.
			string branch = common.Profile.pBranch == null ? null : common.Profile.pBranch.Replace("'", "''");

			// Selects the branch's DO headers that have at least one item of the same vendor, DO
			// number and branch whose inv_source and inv_doc are both null or empty, i.e. not yet
			// invoiced.
			sql = 
@"Select * From DOHdr Where 
EXISTS(SELECT * FROM DOItm WHERE DoItm.VenDor = Dohdr.Vendor and DoItm.Do_no = DOHdr.Do_no and doitm.branch = Dohdr.branch and (doitm.inv_source is null or doitm.inv_source = '') and (doitm.inv_doc is null or doitm.inv_doc = '')) and Branch='" + branch + "'"; 		

			// The adapter is prepared before OpenTable fills ds's DOHdr table through it. On
			// failure an error is shown and false is returned.
			purchaseLib.PurchaseAdapter.SetDOHdrAdapter();

			if(!sqlFinance.OpenTable("DOHdr",sql,ref ds,ref purchaseLib.PurchaseAdapter.adDOHdr))
			{
				StdMsgBox.OpenTableErr(sqlFinance.GetErrorMsg , "DOHdr");
				return false;
			}

			return true;
		}

	}
}
