/*
 * Modal dialog that lists data-source ids from the config and tries to connect to the chosen one.
 * On OK it builds a GDataSource, takes the DefConnStr attribute of the matching config entry, and
 * asks the user to fill in placeholders when there are any. It then opens the data source and sets
 * DialogResult to OK only if Open succeeded; on failure it shows the error and stays open.
 */
namespace PelroLio.WinQry {
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;
using PelroLio.Data;

	public class CnxDlg : System.Windows.Forms.Form
	{
		#region Windows Form Designer generated code
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button BTN_OK;
		private System.Windows.Forms.ComboBox COMBOBOX_DS;
		private System.Windows.Forms.Button BTN_CANCEL;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label LABEL_DATASOURCE;
		private XmlNode myConfigNode;
		#endregion

		private GDataSource myDataSource=null;

		public CnxDlg(XmlNode configNode)
		{
			InitializeComponent();
			myConfigNode=configNode;
		}

		private void InitializeComponent() {
			this.LABEL_DATASOURCE=new System.Windows.Forms.Label();
			this.panel1=new System.Windows.Forms.Panel();
			this.panel2=new System.Windows.Forms.Panel();
			this.panel3=new System.Windows.Forms.Panel();
			this.BTN_CANCEL=new System.Windows.Forms.Button();
			this.COMBOBOX_DS=new System.Windows.Forms.ComboBox();
			this.BTN_OK=new System.Windows.Forms.Button();
			this.label1=new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// LABEL_DATASOURCE
			// 
			this.LABEL_DATASOURCE.Font=new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
			this.LABEL_DATASOURCE.ForeColor=SystemColors.ActiveCaptionText;
			this.LABEL_DATASOURCE.Location=new Point(152, 16);
			this.LABEL_DATASOURCE.Name="LABEL_DATASOURCE";
			this.LABEL_DATASOURCE.Size=new Size(168, 23);
			this.LABEL_DATASOURCE.TabIndex=1;
			this.LABEL_DATASOURCE.Text="Select a Data Source";
			// 
			// panel1
			// 
			this.panel1.BackColor=SystemColors.ActiveCaption;
			this.panel1.Controls.Add(this.LABEL_DATASOURCE);
			this.panel1.Dock=System.Windows.Forms.DockStyle.Top;
			this.panel1.Location=new Point(0, 0);
			this.panel1.Name="panel1";
			this.panel1.Size=new Size(450, 48);
			this.panel1.TabIndex=0;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.COMBOBOX_DS);
			this.panel2.Dock=System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location=new Point(0, 48);
			this.panel2.Name="panel2";
			this.panel2.Size=new Size(450, 116);
			this.panel2.TabIndex=1;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.BTN_CANCEL);
			this.panel3.Controls.Add(this.BTN_OK);
			this.panel3.Dock=System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location=new Point(0, 116);
			this.panel3.Name="panel3";
			this.panel3.Size=new Size(450, 48);
			this.panel3.TabIndex=2;
			// 
			// BTN_CANCEL
			// 
			this.BTN_CANCEL.DialogResult=System.Windows.Forms.DialogResult.Cancel;
			this.BTN_CANCEL.Location=new Point(280, 16);
			this.BTN_CANCEL.Name="BTN_CANCEL";
			this.BTN_CANCEL.TabIndex=4;
			this.BTN_CANCEL.Text="Cancel";
			this.BTN_CANCEL.Click+=new EventHandler(this.BTN_CANCELClick);
			// 
			// COMBOBOX_DS
			// 
			this.COMBOBOX_DS.DropDownStyle=System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.COMBOBOX_DS.Font=new Font("Tahoma", 9.75F, FontStyle.Bold);
			this.COMBOBOX_DS.ItemHeight=16;
			this.COMBOBOX_DS.Location=new Point(160, 32);
			this.COMBOBOX_DS.Name="COMBOBOX_DS";
			this.COMBOBOX_DS.Size=new Size(184, 24);
			this.COMBOBOX_DS.TabIndex=2;
			// 
			// BTN_OK
			// 
			this.BTN_OK.Location=new Point(160, 16);
			this.BTN_OK.Name="BTN_OK";
			this.BTN_OK.TabIndex=3;
			this.BTN_OK.Text="OK";
			this.BTN_OK.Click+=new EventHandler(this.BUTTON_OKClick);
			// 
			// label1
			// 
			this.label1.Font=new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
			this.label1.Location=new Point(52, 32);
			this.label1.Name="label1";
			this.label1.TabIndex=1;
			this.label1.Text="&Data Source :";
			// 
			// CnxDlg
			// 
			this.AcceptButton=this.BTN_OK;
			this.AutoScaleBaseSize=new Size(6, 16);
			this.CancelButton=this.BTN_CANCEL;
			this.ClientSize=new Size(450, 164);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox=false;
			this.MinimizeBox=false;
			this.Name="CnxDlg";
			this.Text="Data Sources";
			this.Load+=new EventHandler(this.CnxDlgLoad);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void BUTTON_OKClick(object sender, System.EventArgs e) {
			// The field is set before the connect attempt, so DataSource is non-null even after a
			// failure, and the caller must check DialogResult as well.
			myDataSource=new GDataSource(myConfigNode, this.COMBOBOX_DS.Text);
			try {
				this.Cursor=Cursors.WaitCursor;
				myDataSource.ConnectionString=GetConnStr();
				myDataSource.Open();
				// This is reached only when Open did not throw, and setting DialogResult closes
				// the modal dialog.
				this.DialogResult=DialogResult.OK;
			}
			catch (SystemException ex) {
				Utils.ShowError(ex.Message, "Connection Failed ");
			}
			finally {
				this.Cursor=Cursors.Default;
			}
		}

		private void CnxDlgLoad(object sender, System.EventArgs e) {
			FillDataSources();
		}

		private void FillDataSources() {
			// Every child element of DataSources is listed whatever its name. Each one needs a
			// DataSourceId attribute, or the loop throws.
			XmlNodeList nodes=myConfigNode.SelectNodes("PelroLio/DataSources/*");
			this.COMBOBOX_DS.Items.Clear();
			foreach(XmlElement node in nodes){
				string dataSourceId=node.Attributes["DataSourceId"].InnerText;
				this.COMBOBOX_DS.Items.Add(dataSourceId);
			}
			// This throws when the config lists no data sources, because index 0 does not exist.
			COMBOBOX_DS.SelectedIndex=0;
		}

		public GDataSource DataSource {
			get {
				return myDataSource;
			}
		}

		private void BTN_CANCELClick(object sender, System.EventArgs e) {
			this.DialogResult=DialogResult.Cancel;
		}

		private string GetConnStr() {
			string connStr="";
			try {
				// Only elements named DataSource match. When there is no match or no DefConnStr
				// attribute, the exception is swallowed and connStr stays empty.
				XmlNode node=myConfigNode.SelectSingleNode("PelroLio/DataSources/DataSource[@DataSourceId='"+this.COMBOBOX_DS.Text+"']");
				connStr=node.Attributes.GetNamedItem("DefConnStr").InnerText;
			}
			catch {
			}
			// The test needs "~~" after position 0. "Server=~~Host~~" finds it at index 7 and
			// prompts; a string starting with "~~" is returned unchanged.
			if (connStr.IndexOf("~~")>0)
				return MakeConnStr(connStr);
			else 
				return connStr;
		}
		private string MakeConnStr(string connStr) {
			ConnStrMaker myConnStrMaker=new ConnStrMaker(connStr);
			StringCollection Prompts=myConnStrMaker.GetPrompts();
			StringCollection UserInputs=new StringCollection();
			foreach (string prompt in Prompts) {
				InputBoxDlg myInputBoxDlg;
				// A prompt starting with "*" gets the extra '*' argument.
				if (prompt.StartsWith("*"))
					myInputBoxDlg=new InputBoxDlg(prompt, '*');
				else
					myInputBoxDlg=new InputBoxDlg(prompt);
				myInputBoxDlg.ShowDialog();
				// One input is added per prompt, in prompt order, however the box was dismissed.
				UserInputs.Add(myInputBoxDlg.InputText);
				myInputBoxDlg.Close();
			}
			return myConnStrMaker.GetConnStr(UserInputs);
		}
	}
}
