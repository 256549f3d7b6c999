/*
 * Main window that keeps one tab per open data-source connection. Connect opens a CnxDlg built
 * from the XML config loaded in AppFormLoad, and on OK the dialog's data source becomes a new
 * CnxPage tab. Disconnect and window closing ask each page through CanCloseCnx before removing and
 * disposing it. The two check boxes are copied into Singleton flags at load and again on every
 * state change.
 */
namespace PelroLio.WinQry {
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using PelroLio.Data;
	public class AppForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		#region Windows Form Designer generated code
		private System.Windows.Forms.Panel PANEL_CLIENT_LEFT;
		private System.Windows.Forms.Panel PANEL_CLIENT_RIGHT;
		private System.Windows.Forms.Button BTN_CONNECT;
		private System.Windows.Forms.Panel PANEL_TITLE;
		private System.Windows.Forms.Panel PANEL_CLIENT_BOTTOM;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.TabControl TAB_CONNECTIONS;
		private System.Windows.Forms.CheckBox CHKBOX_WARN_FILE_CHANGE;
		private System.Windows.Forms.Panel PANEL_CLIENT;
		private System.Windows.Forms.CheckBox CHKBOX_WARN_DATA_CHANGE;
		private System.Windows.Forms.Button BTN_DISCONNECT;
		private System.Windows.Forms.Splitter splitter1;
		#endregion

		private string ConfigFile="PelroLio.Xml";

		public AppForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(new AppForm());
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components=new System.ComponentModel.Container();
			System.Resources.ResourceManager resources=new System.Resources.ResourceManager(typeof(AppForm));
			this.PANEL_CLIENT_LEFT=new System.Windows.Forms.Panel();
			this.PANEL_CLIENT_RIGHT=new System.Windows.Forms.Panel();
			this.TAB_CONNECTIONS=new System.Windows.Forms.TabControl();
			this.BTN_CONNECT=new System.Windows.Forms.Button();
			this.imageList1=new System.Windows.Forms.ImageList(this.components);
			this.PANEL_TITLE=new System.Windows.Forms.Panel();
			this.CHKBOX_WARN_DATA_CHANGE=new System.Windows.Forms.CheckBox();
			this.CHKBOX_WARN_FILE_CHANGE=new System.Windows.Forms.CheckBox();
			this.BTN_DISCONNECT=new System.Windows.Forms.Button();
			this.PANEL_CLIENT=new System.Windows.Forms.Panel();
			this.PANEL_CLIENT_BOTTOM=new System.Windows.Forms.Panel();
			this.statusBar1=new System.Windows.Forms.StatusBar();
			this.splitter1=new System.Windows.Forms.Splitter();
			this.PANEL_TITLE.SuspendLayout();
			this.PANEL_CLIENT_RIGHT.SuspendLayout();
			this.PANEL_CLIENT.SuspendLayout();
			this.SuspendLayout();
			// 
			// PANEL_CLIENT_LEFT
			// 
			this.PANEL_CLIENT_LEFT.Dock=System.Windows.Forms.DockStyle.Left;
			this.PANEL_CLIENT_LEFT.Location=new Point(0, 0);
			this.PANEL_CLIENT_LEFT.Name="PANEL_CLIENT_LEFT";
			this.PANEL_CLIENT_LEFT.Size=new Size(0, 308);
			this.PANEL_CLIENT_LEFT.TabIndex=1;
			this.PANEL_CLIENT_LEFT.Visible=false;
			// 
			// PANEL_CLIENT_RIGHT
			// 
			this.PANEL_CLIENT_RIGHT.Controls.Add(this.TAB_CONNECTIONS);
			this.PANEL_CLIENT_RIGHT.Dock=System.Windows.Forms.DockStyle.Fill;
			this.PANEL_CLIENT_RIGHT.Location=new Point(0, 0);
			this.PANEL_CLIENT_RIGHT.Name="PANEL_CLIENT_RIGHT";
			this.PANEL_CLIENT_RIGHT.Size=new Size(688, 308);
			this.PANEL_CLIENT_RIGHT.TabIndex=2;
			// 
			// TAB_CONNECTIONS
			// 
			this.TAB_CONNECTIONS.Dock=System.Windows.Forms.DockStyle.Fill;
			this.TAB_CONNECTIONS.Font=new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.TAB_CONNECTIONS.ItemSize=new Size(0, 18);
			this.TAB_CONNECTIONS.Location=new Point(0, 0);
			this.TAB_CONNECTIONS.Name="TAB_CONNECTIONS";
			this.TAB_CONNECTIONS.SelectedIndex=0;
			this.TAB_CONNECTIONS.Size=new Size(688, 308);
			this.TAB_CONNECTIONS.TabIndex=1;
			// 
			// BTN_CONNECT
			// 
			this.BTN_CONNECT.BackColor=SystemColors.Control;
			this.BTN_CONNECT.Font=new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
			this.BTN_CONNECT.ImageAlign=System.Drawing.ContentAlignment.MiddleLeft;
			this.BTN_CONNECT.ImageIndex=0;
			this.BTN_CONNECT.ImageList=this.imageList1;
			this.BTN_CONNECT.Location=new Point(24, 16);
			this.BTN_CONNECT.Name="BTN_CONNECT";
			this.BTN_CONNECT.Size=new Size(120, 30);
			this.BTN_CONNECT.TabIndex=0;
			this.BTN_CONNECT.Text="&Connect";
			this.BTN_CONNECT.Click+=new EventHandler(this.BTN_CONNECTClick);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth=System.Windows.Forms.ColorDepth.Depth16Bit;
			this.imageList1.ImageSize=new Size(16, 16);
			this.imageList1.ImageStream=((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor=System.Drawing.Color.Transparent;
			// 
			// PANEL_TITLE
			// 
			this.PANEL_TITLE.BackColor=SystemColors.ActiveCaption;
			this.PANEL_TITLE.Controls.Add(this.CHKBOX_WARN_DATA_CHANGE);
			this.PANEL_TITLE.Controls.Add(this.CHKBOX_WARN_FILE_CHANGE);
			this.PANEL_TITLE.Controls.Add(this.BTN_DISCONNECT);
			this.PANEL_TITLE.Controls.Add(this.BTN_CONNECT);
			this.PANEL_TITLE.Dock=System.Windows.Forms.DockStyle.Top;
			this.PANEL_TITLE.Location=new Point(0, 0);
			this.PANEL_TITLE.Name="PANEL_TITLE";
			this.PANEL_TITLE.Size=new Size(688, 56);
			this.PANEL_TITLE.TabIndex=0;
			// 
			// CHKBOX_WARN_DATA_CHANGE
			// 
			this.CHKBOX_WARN_DATA_CHANGE.Checked=true;
			this.CHKBOX_WARN_DATA_CHANGE.CheckState=System.Windows.Forms.CheckState.Checked;
			this.CHKBOX_WARN_DATA_CHANGE.ForeColor=SystemColors.ActiveCaptionText;
			this.CHKBOX_WARN_DATA_CHANGE.Location=new Point(400, 32);
			this.CHKBOX_WARN_DATA_CHANGE.Name="CHKBOX_WARN_DATA_CHANGE";
			this.CHKBOX_WARN_DATA_CHANGE.Size=new Size(248, 24);
			this.CHKBOX_WARN_DATA_CHANGE.TabIndex=3;
			this.CHKBOX_WARN_DATA_CHANGE.Text="Warn Data Changes On Closing.";
			this.CHKBOX_WARN_DATA_CHANGE.CheckStateChanged+=new EventHandler(this.CHKBOX_WARN_DATA_CHANGECheckStateChanged);
			this.CHKBOX_WARN_DATA_CHANGE.CheckedChanged+=new EventHandler(this.CHKBOX_WARN_DATA_CHANGECheckedChanged);
			// 
			// CHKBOX_WARN_FILE_CHANGE
			// 
			this.CHKBOX_WARN_FILE_CHANGE.Checked=true;
			this.CHKBOX_WARN_FILE_CHANGE.CheckState=System.Windows.Forms.CheckState.Checked;
			this.CHKBOX_WARN_FILE_CHANGE.ForeColor=SystemColors.ActiveCaptionText;
			this.CHKBOX_WARN_FILE_CHANGE.Location=new Point(400, 8);
			this.CHKBOX_WARN_FILE_CHANGE.Name="CHKBOX_WARN_FILE_CHANGE";
			this.CHKBOX_WARN_FILE_CHANGE.Size=new Size(248, 24);
			this.CHKBOX_WARN_FILE_CHANGE.TabIndex=2;
			this.CHKBOX_WARN_FILE_CHANGE.Text="Warn File Changes On Closing";
			this.CHKBOX_WARN_FILE_CHANGE.CheckStateChanged+=new EventHandler(this.CHKBOX_WARN_FILE_CHANGECheckStateChanged);
			this.CHKBOX_WARN_FILE_CHANGE.CheckedChanged+=new EventHandler(this.CHKBOX_WARN_FILE_CHANGECheckedChanged);
			// 
			// BTN_DISCONNECT
			// 
			this.BTN_DISCONNECT.BackColor=SystemColors.Control;
			this.BTN_DISCONNECT.Font=new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
			this.BTN_DISCONNECT.ImageAlign=System.Drawing.ContentAlignment.MiddleLeft;
			this.BTN_DISCONNECT.ImageIndex=1;
			this.BTN_DISCONNECT.ImageList=this.imageList1;
			this.BTN_DISCONNECT.Location=new Point(200, 16);
			this.BTN_DISCONNECT.Name="BTN_DISCONNECT";
			this.BTN_DISCONNECT.Size=new Size(120, 30);
			this.BTN_DISCONNECT.TabIndex=1;
			this.BTN_DISCONNECT.Text="&DisConnect";
			this.BTN_DISCONNECT.TextAlign=System.Drawing.ContentAlignment.MiddleRight;
			this.BTN_DISCONNECT.Click+=new EventHandler(this.BTN_DISCONNECTClick);
			// 
			// PANEL_CLIENT
			// 
			this.PANEL_CLIENT.BackColor=Color.DarkSeaGreen;
			this.PANEL_CLIENT.Controls.Add(this.splitter1);
			this.PANEL_CLIENT.Controls.Add(this.PANEL_CLIENT_BOTTOM);
			this.PANEL_CLIENT.Controls.Add(this.PANEL_CLIENT_RIGHT);
			this.PANEL_CLIENT.Controls.Add(this.PANEL_CLIENT_LEFT);
			this.PANEL_CLIENT.Dock=System.Windows.Forms.DockStyle.Fill;
			this.PANEL_CLIENT.Location=new Point(0, 56);
			this.PANEL_CLIENT.Name="PANEL_CLIENT";
			this.PANEL_CLIENT.Size=new Size(688, 308);
			this.PANEL_CLIENT.TabIndex=2;
			// 
			// PANEL_CLIENT_BOTTOM
			// 
			this.PANEL_CLIENT_BOTTOM.Dock=System.Windows.Forms.DockStyle.Bottom;
			this.PANEL_CLIENT_BOTTOM.Location=new Point(0, 308);
			this.PANEL_CLIENT_BOTTOM.Name="PANEL_CLIENT_BOTTOM";
			this.PANEL_CLIENT_BOTTOM.Size=new Size(688, 0);
			this.PANEL_CLIENT_BOTTOM.TabIndex=3;
			// 
			// statusBar1
			// 
			this.statusBar1.ImeMode=System.Windows.Forms.ImeMode.NoControl;
			this.statusBar1.Location=new Point(0, 364);
			this.statusBar1.Name="statusBar1";
			this.statusBar1.Size=new Size(688, 22);
			this.statusBar1.TabIndex=1;
			this.statusBar1.Text="Suggest a feature : feedback@query-analyzer.example";
			// 
			// splitter1
			// 
			this.splitter1.BackColor=SystemColors.Control;
			this.splitter1.Enabled=false;
			this.splitter1.ImeMode=System.Windows.Forms.ImeMode.NoControl;
			this.splitter1.Location=new Point(0, 0);
			this.splitter1.Name="splitter1";
			this.splitter1.Size=new Size(1, 308);
			this.splitter1.TabIndex=4;
			this.splitter1.TabStop=false;
			// 
			// AppForm
			// 
			this.AutoScaleBaseSize=new Size(6, 16);
			this.ClientSize=new Size(688, 386);
			this.Controls.Add(this.PANEL_CLIENT);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.PANEL_TITLE);
			this.Icon=((Icon)(resources.GetObject("$this.Icon")));
			this.Name="AppForm";
			this.Text="PelroLio : Universal Query Analyzer";
			this.Closing+=new System.ComponentModel.CancelEventHandler(this.AppFormClosing);
			this.Load+=new EventHandler(this.AppFormLoad);
			this.PANEL_TITLE.ResumeLayout(false);
			this.PANEL_CLIENT_RIGHT.ResumeLayout(false);
			this.PANEL_CLIENT.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public void AddCnxPage(GDataSource myDataSource) {
			TAB_CONNECTIONS.Controls.Add(new CnxPage(myDataSource));
			// The new page is the last tab, so Count-1 selects it: with two tabs open, the third
			// goes in at index 2.
			TAB_CONNECTIONS.SelectedIndex=TAB_CONNECTIONS.Controls.Count-1;
		}

		private void MI_CONN_NEWClick(object sender, System.EventArgs e) {
			AddCnx();
		}

		/// <summary>
		/// Stays null until AppFormLoad runs LoadConfigNode, and CnxDlg reads it, so Connect
		/// depends on the form having loaded.
		/// </summary>
		private XmlNode ConfigNode=null;

		private void AddCnx() {
			CnxDlg myCnxDlg=new CnxDlg(ConfigNode);
			// A tab is added only when the dialog returned OK and holds a data source; Cancel or
			// closing the dialog adds nothing.
			if (myCnxDlg.ShowDialog()==DialogResult.OK && myCnxDlg.DataSource!=null)
				AddCnxPage(myCnxDlg.DataSource);
			myCnxDlg.Close();
		}

		private void MI_CONN_CLOSEClick(object sender, System.EventArgs e) {
			TAB_CONNECTIONS.Controls.Remove(TAB_CONNECTIONS.SelectedTab);
		}

		private void BTN_CONNECTClick(object sender, System.EventArgs e) {
			AddCnx();
		}

		private void BTN_DISCONNECTClick(object sender, System.EventArgs e) {
			// SelectedTab is null when no tabs are open, so the null check makes Disconnect do
			// nothing then.
			CnxPage cnxPage=(CnxPage)TAB_CONNECTIONS.SelectedTab;
			if (cnxPage!=null)
				if (cnxPage.CanCloseCnx())
					Remove(cnxPage);
		}

		private void AppFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling the event keeps the window open when any page refuses to close.
			if (!this.CanCloseApp())
				e.Cancel=true;
		}

		private bool CanCloseApp() {
			bool CloseApp=true;
			// The tabs are copied into an ArrayList because Remove changes TabPages during the
			// loop. The loop stops at the first page that refuses, so pages before it are already
			// removed and disposed, and later ones stay open.
			foreach (CnxPage cnxPage in new System.Collections.ArrayList(TAB_CONNECTIONS.TabPages))
				if (cnxPage.CanCloseCnx())
					Remove(cnxPage);
				else{
					CloseApp=false;
					break;
				}
			return CloseApp;
		}

		/// <summary>
		/// The page is taken out of the tab control before Dispose, which also closes its data
		/// source.
		/// </summary>
		private void Remove(CnxPage cnxPage) {
			TAB_CONNECTIONS.TabPages.Remove(cnxPage);
			cnxPage.Dispose();
		}

		private void LoadConfigNode() {
			XmlDocument dom=new XmlDocument();
			// With no resolver, the config's external references are not fetched.
			dom.XmlResolver=null;
			// The relative name is resolved against the working directory, and a missing or
			// malformed file throws inside the Load handler.
			dom.Load(this.ConfigFile);
			ConfigNode=dom;
		}

		private void AppFormLoad(object sender, System.EventArgs e)
		{
			this.LoadConfigNode();
			// The check boxes are set to checked before their handlers are attached, so no change
			// event fires for that state; these lines copy it into the flags.
			Singleton.WarnFileChange=(CHKBOX_WARN_FILE_CHANGE.Checked==true);
			Singleton.WarnDataChange=(CHKBOX_WARN_DATA_CHANGE.Checked==true);
		}

		private void CHKBOX_WARN_FILE_CHANGECheckedChanged(object sender, System.EventArgs e)
		{
		}
		private void CHKBOX_WARN_DATA_CHANGECheckedChanged(object sender, System.EventArgs e)
		{
		}
		private void CHKBOX_WARN_FILE_CHANGECheckStateChanged(object sender, System.EventArgs e)
		{
			Singleton.WarnFileChange=(CHKBOX_WARN_FILE_CHANGE.Checked==true);
		}

		private void CHKBOX_WARN_DATA_CHANGECheckStateChanged(object sender, System.EventArgs e)
		{
			Singleton.WarnDataChange=(CHKBOX_WARN_DATA_CHANGE.Checked==true);
		}
	}
}
