/*
 * Static message-box helpers for errors, information and Yes/No/Cancel confirmation; the
 * one-argument overloads only add a default caption, and the private constructor keeps the class
 * from being instantiated.
 */
using System;
using System.Windows.Forms;

namespace PelroLio.WinQry
{
	public class Utils
	{
		private Utils()
		{ }

		public static void ShowError(string msg, string caption)
		{
			MessageBox.Show(msg, caption , MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		
		public static void ShowError(string msg)
		{
			Utils.ShowError(msg, "Error / Exception ");
		}

		public static void Inform(string msg, string caption)
		{
			MessageBox.Show(msg, caption , MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static void Inform(string msg)
		{
			Utils.Inform(msg, "Information");
		}

		/// <summary>
		/// Returns the button pressed, so callers must handle Cancel as well as Yes and No.
		/// </summary>
		public static DialogResult Confirm(string msg, string caption)
		{
			return MessageBox.Show(msg, caption, MessageBoxButtons.YesNoCancel,
								  MessageBoxIcon.Question);
		}

		public static DialogResult Confirm(string msg)
		{
			return Utils.Confirm(msg, "Please Confirm ");
		}
	}
}
