/*
 * Modal prompt with a label, a text box and an OK button that is also the accept button, so Enter
 * or OK closes it with DialogResult.OK and the caller then reads InputText.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PelroLio.Data;

namespace PelroLio.WinQry
{
	public class InputBoxDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label		InLabel;
		private System.Windows.Forms.Button		BTN_OK;
		private System.Windows.Forms.TextBox	InTextBox;

		public InputBoxDlg(string inLabel)
		{
			InitializeComponent();

			InputLabel = inLabel;
		}

		public InputBoxDlg(string inLabel, char pwdChar) : this(inLabel, "", pwdChar) {}

		/// <summary>
		/// Chaining to the label constructor runs InitializeComponent first, so the text box exists
		/// before its text and mask are set; a pwdChar of '\0' leaves input unmasked.
		/// </summary>
		public InputBoxDlg(string inLabel, string inDefText, char pwdChar) : this(inLabel)
		{   
			InputText = inDefText;

			InTextBox.PasswordChar = pwdChar;
		}

		#region Windows Forms Designer generated code
		
		private void InitializeComponent()
		{
			this.InTextBox = new System.Windows.Forms.TextBox();
			this.BTN_OK = new System.Windows.Forms.Button();
			this.InLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// InTextBox
			// 
			this.InTextBox.Location = new System.Drawing.Point(32, 72);
			this.InTextBox.Name = "InTextBox";
			this.InTextBox.Size = new System.Drawing.Size(304, 20);
			this.InTextBox.TabIndex = 1;
			this.InTextBox.Text = "";
			// 
			// BTN_OK
			// 
			this.BTN_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.BTN_OK.Location = new System.Drawing.Point(152, 136);
			this.BTN_OK.Name = "BTN_OK";
			this.BTN_OK.TabIndex = 2;
			this.BTN_OK.Text = "&OK";
			this.BTN_OK.Click += new System.EventHandler(this.BTN_OKClick);
			// 
			// InLabel
			// 
			this.InLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.InLabel.Location = new System.Drawing.Point(32, 32);
			this.InLabel.Name = "InLabel";
			this.InLabel.Size = new System.Drawing.Size(336, 24);
			this.InLabel.TabIndex = 0;
			this.InLabel.Text = "InputLabel";
			// 
			// InputBoxDlg
			// 
			this.AcceptButton = this.BTN_OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(384, 178);
			this.Controls.Add(this.BTN_OK);
			this.Controls.Add(this.InTextBox);
			this.Controls.Add(this.InLabel);
			this.MaximizeBox = false;
			this.Name = "InputBoxDlg";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Please Enter";
			this.ResumeLayout(false);

		}
		#endregion

		private void BTN_OKClick(object sender, System.EventArgs e)
		{
		}


		public string InputLabel 
		{
			get {return InLabel.Text;}
			set {InLabel.Text = value;}
		}

		public string InputText
		{
			get {return InTextBox.Text;}
			set {InTextBox.Text = value;}
		}

	}
}
