using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ra.ce.fin.finLib
{
	/// <summary>One document that failed to post during closing.</summary>
	public class ClosingErrMsg
	{
		public string source = "";
		public string doc_no = "";
		public string Descr = "";
	}

	/// <summary>The posting errors collected during a closing run.</summary>
	public class ClosingErrMsgLst : List<ClosingErrMsg>
	{
	}

	/// <summary>Lists the posting errors of a closing run: source, document and error text.</summary>
	public class frmClosingErr : Form
	{
		public frmClosingErr(ClosingErrMsgLst errors)
		{
			Text = "Closing - Posting Errors";
			Size = new Size(720, 420);
			DataTable dt = new DataTable();
			dt.Columns.Add("Source");
			dt.Columns.Add("Doc No");
			dt.Columns.Add("Error");
			foreach (ClosingErrMsg m in errors) dt.Rows.Add(m.source, m.doc_no, m.Descr);
			DataGridView grid = new DataGridView
			{
				Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
				AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, DataSource = dt
			};
			Button close = new Button { Text = "Close", Dock = DockStyle.Bottom };
			close.Click += (o, e) => Close();
			Controls.Add(grid);
			Controls.Add(close);
		}
	}
}
