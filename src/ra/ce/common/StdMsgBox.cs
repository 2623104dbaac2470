/*
 * Wraps MessageBox.Show with fixed titles, buttons and icons. Information and error boxes have
 * only OK, and the question helpers return true only when the user picks Yes. The mandatory-field
 * helpers show a message, move focus to the control and return false, so validation code can
 * report a problem and fail in one statement. StandardMsgBox keeps older method names and forwards
 * them to the same helpers, so both sets show identical boxes.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinMaskedEdit;

namespace ra.ce.common
{
	/// <summary>The module's standard message boxes.</summary>
	public static class StdMsgBox
	{
		/// <summary>
		/// MessageBox.Show is modal and blocks until the box is dismissed.
		/// </summary>
		public static void GeneralErr(string msg, string title) { MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error); }
		public static void GeneralInfo(string msg) { MessageBox.Show(msg, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information); }
		public static void GeneralInformation(string msg, string title) { MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Information); }
		/// <summary>
		/// For example, OpenTableErr("timeout", "Vendor") shows "Cannot open table Vendor." with
		/// "timeout" on the next line.
		/// </summary>
		public static void OpenTableErr(string errMsg, string table) { GeneralErr("Cannot open table " + table + ".\n" + errMsg, "Open Table"); }
		public static void OpenTableErr(string errMsg) { GeneralErr("Cannot open table.\n" + errMsg, "Open Table"); }
		public static void UpdateError(string table, string errMsg) { GeneralErr("Cannot update table " + table + ".\n" + errMsg, "Update Table"); }

		public static bool MandatoryFail(ref TextBox ctl, string fieldName) { return Mandatory(ctl, fieldName); }
		public static bool MandatoryFail(ref Button ctl, string fieldName) { return Mandatory(ctl, fieldName); }
		public static bool MandatoryFail(ref UltraMaskedEdit ctl, string fieldName) { return Mandatory(ctl, fieldName); }

		/// <summary>
		/// Always returns false. Focus moves only when the control exists and CanFocus is true, so
		/// hidden or disabled controls are skipped.
		/// </summary>
		internal static bool Mandatory(Control ctl, string fieldName)
		{
			GeneralInformation(fieldName + " is mandatory.", "Mandatory Field");
			if (ctl != null && ctl.CanFocus) ctl.Focus();
			return false;
		}

		public static void PrimaryKeyExist(string fieldName) { GeneralInformation(fieldName + " already exists.", "Duplicate"); }

		/// <summary>
		/// Yes means the caller should switch to newDocNo.
		/// </summary>
		public static bool UseNewDoc(string newDocNo)
		{
			return Ask("This document number is already used. Use " + newDocNo + " instead?", "Document No");
		}

		public static bool DeleteConfirm() { return Ask("Delete this record?", "Delete"); }
		public static void DeleteSuccess() { GeneralInformation("Record deleted.", "Delete"); }
		public static void SaveSuccess() { GeneralInformation("Record saved.", "Save"); }
		public static bool SaveEntryNotCompleted() { return Ask("The entry is not complete. Save it as incomplete?", "Save"); }
		public static bool PostingDocConfirm() { return Ask("Post this document now?", "Posting"); }

		/// <summary>
		/// The control's text is read for the message, so ctl must not be null.
		/// </summary>
		public static void InvalidCode(TextBox ctl)
		{
			GeneralInformation("Invalid code: " + ctl.Text, "Invalid Code");
			ctl.Focus();
		}

		/// <summary>
		/// The exception's source goes on the first line and its message on the second.
		/// </summary>
		public static void ShowCatchErr(Exception ex) { GeneralErr(ex.Source + "\n" + ex.Message, "Error"); }

		internal static bool Ask(string msg, string title)
		{
			return MessageBox.Show(msg, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}
	}

	/// <summary>The older names of the standard message boxes.</summary>
	public static class StandardMsgBox
	{
		public static void GeneralError(string msg, string title) { StdMsgBox.GeneralErr(msg, title); }
		public static void GeneralInformation(string msg, string title) { StdMsgBox.GeneralInformation(msg, title); }
		/// <summary>
		/// Unlike the other question helpers, this returns the raw DialogResult, either Yes or No.
		/// </summary>
		public static DialogResult GeneralQuestion(string msg, string title) { return MessageBox.Show(msg, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question); }
		public static bool MandatoryFail(ref TextBox ctl, string fieldName) { return StdMsgBox.Mandatory(ctl, fieldName); }
		public static bool SaveConfirmation() { return StdMsgBox.Ask("Save this record?", "Save"); }
		public static void UpdateError(string table, string errMsg) { StdMsgBox.UpdateError(table, errMsg); }
	}
}
