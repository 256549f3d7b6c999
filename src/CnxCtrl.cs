/*
 * Hosts a tab strip of numbered command pages that all share one data source, plus a button bar
 * for creating, opening, saving and closing pages and for beginning, committing or aborting a
 * transaction on that source. Page numbers come from a running counter, and the Load event creates
 * the first page. Each transaction handler calls the data source first and flips the button state
 * only if that call succeeds. Bulk save and close walk the pages in tab order and stop at the
 * first page that refuses.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using PelroLio.Data;

namespace PelroLio.WinQry
{
	public class CnxCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Counts pages ever created and is never decremented, so numbers are not reused: after
		/// creating pages 1 to 3 and closing page 2, the next page is "Command# 4".
		/// </summary>
		private int CmdCnt = 0;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button BTN_BEGIN;
		private System.Windows.Forms.Panel PANEL_CLIENT;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.Button BTN_ABORT;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.Button BTN_OPEN;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.Button BTN_COMMIT;
		private System.Windows.Forms.Button BTN_SAVE;
		private System.Windows.Forms.TabControl TAB_COMMANDS;
		private System.Windows.Forms.Button BTN_SAVE_ALL;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.Panel PANEL_CLIENT_FILL;
		private System.Windows.Forms.Button BTN_CLOSE;
		private System.Windows.Forms.ToolBarButton toolBarButton6;
		private System.Windows.Forms.ToolBarButton toolBarButton7;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel PANEL_CLIENT_LEFT;
		private System.Windows.Forms.Button BTN_CLOSE_ALL;
		private System.Windows.Forms.Panel PANEL_FILL;
		private System.Windows.Forms.Button BTN_NEW;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.ImageList imageList1;
		private PelroLio.Data.GDataSource myDataSource;
		private DataSet myDataSet = new DataSet();

		public CnxCtrl( PelroLio.Data.GDataSource dataSource )
		{
			InitializeComponent();
			myDataSource = dataSource;
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( CnxCtrl ) );
			this.imageList1 = new System.Windows.Forms.ImageList( this.components );
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.BTN_NEW = new System.Windows.Forms.Button();
			this.PANEL_FILL = new System.Windows.Forms.Panel();
			this.BTN_CLOSE_ALL = new System.Windows.Forms.Button();
			this.PANEL_CLIENT_LEFT = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBarButton7 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
			this.BTN_CLOSE = new System.Windows.Forms.Button();
			this.PANEL_CLIENT_FILL = new System.Windows.Forms.Panel();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.BTN_SAVE_ALL = new System.Windows.Forms.Button();
			this.TAB_COMMANDS = new System.Windows.Forms.TabControl();
			this.BTN_SAVE = new System.Windows.Forms.Button();
			this.BTN_COMMIT = new System.Windows.Forms.Button();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.BTN_OPEN = new System.Windows.Forms.Button();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.BTN_ABORT = new System.Windows.Forms.Button();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.PANEL_CLIENT = new System.Windows.Forms.Panel();
			this.BTN_BEGIN = new System.Windows.Forms.Button();
			this.PANEL_FILL.SuspendLayout();
			this.panel1.SuspendLayout();
			this.PANEL_CLIENT_FILL.SuspendLayout();
			this.PANEL_CLIENT.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageList1.ImageSize = new System.Drawing.Size( 16, 16 );
			this.imageList1.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageList1.ImageStream" ) ) );
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// BTN_NEW
			// 
			this.BTN_NEW.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.BTN_NEW.ImageIndex = 0;
			this.BTN_NEW.ImageList = this.imageList1;
			this.BTN_NEW.Location = new System.Drawing.Point( 8, 8 );
			this.BTN_NEW.Name = "BTN_NEW";
			this.BTN_NEW.Size = new System.Drawing.Size( 75, 25 );
			this.BTN_NEW.TabIndex = 5;
			this.BTN_NEW.Text = "&New";
			this.BTN_NEW.Click += new System.EventHandler( this.BTN_NEWClick );
			// 
			// PANEL_FILL
			// 
			this.PANEL_FILL.Controls.Add( this.PANEL_CLIENT_LEFT );
			this.PANEL_FILL.Controls.Add( this.PANEL_CLIENT );
			this.PANEL_FILL.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PANEL_FILL.Location = new System.Drawing.Point( 0, 0 );
			this.PANEL_FILL.Name = "PANEL_FILL";
			this.PANEL_FILL.Size = new System.Drawing.Size( 720, 448 );
			this.PANEL_FILL.TabIndex = 2;
			// 
			// BTN_CLOSE_ALL
			// 
			this.BTN_CLOSE_ALL.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.BTN_CLOSE_ALL.ImageIndex = 2;
			this.BTN_CLOSE_ALL.ImageList = this.imageList1;
			this.BTN_CLOSE_ALL.Location = new System.Drawing.Point( 236, 8 );
			this.BTN_CLOSE_ALL.Name = "BTN_CLOSE_ALL";
			this.BTN_CLOSE_ALL.Size = new System.Drawing.Size( 75, 25 );
			this.BTN_CLOSE_ALL.TabIndex = 8;
			this.BTN_CLOSE_ALL.Text = "Clos&eAll";
			this.BTN_CLOSE_ALL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.BTN_CLOSE_ALL.Click += new System.EventHandler( this.BTN_CLOSE_ALLClick );
			// 
			// PANEL_CLIENT_LEFT
			// 
			this.PANEL_CLIENT_LEFT.Dock = System.Windows.Forms.DockStyle.Left;
			this.PANEL_CLIENT_LEFT.Location = new System.Drawing.Point( 0, 0 );
			this.PANEL_CLIENT_LEFT.Name = "PANEL_CLIENT_LEFT";
			this.PANEL_CLIENT_LEFT.Size = new System.Drawing.Size( 0, 448 );
			this.PANEL_CLIENT_LEFT.TabIndex = 2;
			// 
			// panel1
			// 
			this.panel1.Controls.Add( this.BTN_ABORT );
			this.panel1.Controls.Add( this.BTN_COMMIT );
			this.panel1.Controls.Add( this.BTN_BEGIN );
			this.panel1.Controls.Add( this.BTN_SAVE_ALL );
			this.panel1.Controls.Add( this.BTN_SAVE );
			this.panel1.Controls.Add( this.BTN_CLOSE_ALL );
			this.panel1.Controls.Add( this.BTN_CLOSE );
			this.panel1.Controls.Add( this.BTN_OPEN );
			this.panel1.Controls.Add( this.BTN_NEW );
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point( 0, 0 );
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size( 720, 40 );
			this.panel1.TabIndex = 2;
			// 
			// toolBarButton7
			// 
			this.toolBarButton7.Text = "Close All";
			// 
			// toolBarButton6
			// 
			this.toolBarButton6.Text = "Close";
			// 
			// BTN_CLOSE
			// 
			this.BTN_CLOSE.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.BTN_CLOSE.ImageIndex = 2;
			this.BTN_CLOSE.ImageList = this.imageList1;
			this.BTN_CLOSE.Location = new System.Drawing.Point( 160, 8 );
			this.BTN_CLOSE.Name = "BTN_CLOSE";
			this.BTN_CLOSE.Size = new System.Drawing.Size( 75, 25 );
			this.BTN_CLOSE.TabIndex = 7;
			this.BTN_CLOSE.Text = "C&lose";
			this.BTN_CLOSE.Click += new System.EventHandler( this.BTN_CLOSEClick );
			// 
			// PANEL_CLIENT_FILL
			// 
			this.PANEL_CLIENT_FILL.Controls.Add( this.TAB_COMMANDS );
			this.PANEL_CLIENT_FILL.Controls.Add( this.panel1 );
			this.PANEL_CLIENT_FILL.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PANEL_CLIENT_FILL.Location = new System.Drawing.Point( 0, 0 );
			this.PANEL_CLIENT_FILL.Name = "PANEL_CLIENT_FILL";
			this.PANEL_CLIENT_FILL.Size = new System.Drawing.Size( 720, 448 );
			this.PANEL_CLIENT_FILL.TabIndex = 1;
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Text = "Open";
			// 
			// BTN_SAVE_ALL
			// 
			this.BTN_SAVE_ALL.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.BTN_SAVE_ALL.ImageIndex = 4;
			this.BTN_SAVE_ALL.ImageList = this.imageList1;
			this.BTN_SAVE_ALL.Location = new System.Drawing.Point( 395, 8 );
			this.BTN_SAVE_ALL.Name = "BTN_SAVE_ALL";
			this.BTN_SAVE_ALL.Size = new System.Drawing.Size( 75, 25 );
			this.BTN_SAVE_ALL.TabIndex = 10;
			this.BTN_SAVE_ALL.Text = "Sa&ve All";
			this.BTN_SAVE_ALL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.BTN_SAVE_ALL.Click += new System.EventHandler( this.BTN_SAVE_ALLClick );
			// 
			// TAB_COMMANDS
			// 
			this.TAB_COMMANDS.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TAB_COMMANDS.Font = new System.Drawing.Font( "Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.TAB_COMMANDS.Location = new System.Drawing.Point( 0, 40 );
			this.TAB_COMMANDS.Name = "TAB_COMMANDS";
			this.TAB_COMMANDS.SelectedIndex = 0;
			this.TAB_COMMANDS.Size = new System.Drawing.Size( 720, 408 );
			this.TAB_COMMANDS.TabIndex = 3;
			// 
			// BTN_SAVE
			// 
			this.BTN_SAVE.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.BTN_SAVE.ImageIndex = 4;
			this.BTN_SAVE.ImageList = this.imageList1;
			this.BTN_SAVE.Location = new System.Drawing.Point( 320, 8 );
			this.BTN_SAVE.Name = "BTN_SAVE";
			this.BTN_SAVE.Size = new System.Drawing.Size( 75, 25 );
			this.BTN_SAVE.TabIndex = 9;
			this.BTN_SAVE.Text = "&Save";
			this.BTN_SAVE.Click += new System.EventHandler( this.BTN_SAVEClick );
			// 
			// BTN_COMMIT
			// 
			this.BTN_COMMIT.Enabled = false;
			this.BTN_COMMIT.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.BTN_COMMIT.ImageIndex = 6;
			this.BTN_COMMIT.ImageList = this.imageList1;
			this.BTN_COMMIT.Location = new System.Drawing.Point( 556, 8 );
			this.BTN_COMMIT.Name = "BTN_COMMIT";
			this.BTN_COMMIT.Size = new System.Drawing.Size( 75, 25 );
			this.BTN_COMMIT.TabIndex = 12;
			this.BTN_COMMIT.Text = "Com&mit";
			this.BTN_COMMIT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.BTN_COMMIT.Click += new System.EventHandler( this.BTN_COMMITClick );
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Text = "Save All";
			// 
			// BTN_OPEN
			// 
			this.BTN_OPEN.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.BTN_OPEN.ImageIndex = 1;
			this.BTN_OPEN.ImageList = this.imageList1;
			this.BTN_OPEN.Location = new System.Drawing.Point( 84, 8 );
			this.BTN_OPEN.Name = "BTN_OPEN";
			this.BTN_OPEN.Size = new System.Drawing.Size( 75, 25 );
			this.BTN_OPEN.TabIndex = 6;
			this.BTN_OPEN.Text = "&Open";
			this.BTN_OPEN.Click += new System.EventHandler( this.BTN_OPENClick );
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Text = "Save As";
			// 
			// BTN_ABORT
			// 
			this.BTN_ABORT.Enabled = false;
			this.BTN_ABORT.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.BTN_ABORT.ImageIndex = 7;
			this.BTN_ABORT.ImageList = this.imageList1;
			this.BTN_ABORT.Location = new System.Drawing.Point( 632, 8 );
			this.BTN_ABORT.Name = "BTN_ABORT";
			this.BTN_ABORT.Size = new System.Drawing.Size( 75, 25 );
			this.BTN_ABORT.TabIndex = 13;
			this.BTN_ABORT.Text = "Abo&rt";
			this.BTN_ABORT.Click += new System.EventHandler( this.BTN_ABORTClick );
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Text = "Save";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Text = "New";
			// 
			// PANEL_CLIENT
			// 
			this.PANEL_CLIENT.Controls.Add( this.PANEL_CLIENT_FILL );
			this.PANEL_CLIENT.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PANEL_CLIENT.Location = new System.Drawing.Point( 0, 0 );
			this.PANEL_CLIENT.Name = "PANEL_CLIENT";
			this.PANEL_CLIENT.Size = new System.Drawing.Size( 720, 448 );
			this.PANEL_CLIENT.TabIndex = 1;
			// 
			// BTN_BEGIN
			// 
			this.BTN_BEGIN.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.BTN_BEGIN.ImageIndex = 5;
			this.BTN_BEGIN.ImageList = this.imageList1;
			this.BTN_BEGIN.Location = new System.Drawing.Point( 480, 8 );
			this.BTN_BEGIN.Name = "BTN_BEGIN";
			this.BTN_BEGIN.Size = new System.Drawing.Size( 75, 25 );
			this.BTN_BEGIN.TabIndex = 11;
			this.BTN_BEGIN.Text = "&Begin";
			this.BTN_BEGIN.Click += new System.EventHandler( this.BTN_BEGINClick );
			// 
			// CnxCtrl
			// 
			this.Controls.Add( this.PANEL_FILL );
			this.Name = "CnxCtrl";
			this.Size = new System.Drawing.Size( 720, 448 );
			this.Load += new System.EventHandler( this.CnxCtrlLoad );
			this.PANEL_FILL.ResumeLayout( false );
			this.panel1.ResumeLayout( false );
			this.PANEL_CLIENT_FILL.ResumeLayout( false );
			this.PANEL_CLIENT.ResumeLayout( false );
			this.ResumeLayout( false );

		}

		private CmdPage AddCmdPage()
		{
			// Incrementing first makes the first page number 1.
			CmdCnt++;
			CmdPage cmdPage = new CmdPage( myDataSource, CmdCnt );
			TAB_COMMANDS.Controls.Add( cmdPage );
			cmdPage.Text = "Command# " + CmdCnt;
			// Add appends the page at the end, so the last index selects the page just created.
			TAB_COMMANDS.SelectedIndex = TAB_COMMANDS.Controls.Count - 1;
			return cmdPage;
		}

		private void AddCmdPage( string[] files )
		{
			foreach( string file in files )
				AddCmdPage( file );
		}

		private CmdPage AddCmdPage( string file )
		{
			// The page is numbered, added and selected before the file is read into it.
			CmdPage cmdPage = AddCmdPage();
			cmdPage.Open( file );
			return cmdPage;
		}

		private void CnxCtrlLoad( object sender, System.EventArgs e )
		{
			// The control starts out with one empty page.
			AddCmdPage();
		}

		public PelroLio.Data.GDataSource DataSource
		{
			get
			{
				return myDataSource;
			}
			set
			{
				// Pages built earlier keep the source they were given at construction; this setter
				// does not update them.
				myDataSource = value;
			}
		}

		/// <summary>
		/// If BeginTransaction throws a SystemException, the error is shown and the buttons keep
		/// their state; other exception types are not caught here.
		/// </summary>
		private void BeginTran()
		{
			try
			{
				myDataSource.BeginTransaction();
				EnableTranBtns( true );
			}
			catch( SystemException exc )
			{
				Utils.ShowError( exc.Message, "Cannot Begin Transaction" );
			}
		}

		private void CommitTran()
		{
			try
			{
				myDataSource.Commit();
				EnableTranBtns( false );
			}
			catch( SystemException exc )
			{
				Utils.ShowError( exc.Message, "Cannot Commit Transaction" );
			}
		}
		private void AbortTran()
		{
			try
			{
				myDataSource.Rollback();
				EnableTranBtns( false );
			}
			catch( SystemException exc )
			{
				Utils.ShowError( exc.Message, "Cannot Abort Transaction" );
			}
		}

		/// <summary>
		/// Begin is enabled exactly when Commit and Abort are disabled, so the bar shows either the
		/// in-transaction state or the idle state.
		/// </summary>
		private void EnableTranBtns( bool bInTran )
		{
			BTN_BEGIN.Enabled = ! bInTran;
			BTN_COMMIT.Enabled = bInTran;
			BTN_ABORT.Enabled = bInTran;
		}

		private void Open()
		{
			openFileDialog1.Multiselect = true;
			openFileDialog1.DefaultExt = "sql";
			openFileDialog1.Filter = "Sql Commands File (*.sql, *.txt) |*.sql;*.txt|All Files (*.*)|*.*" ;
			if( openFileDialog1.ShowDialog() == DialogResult.OK )
				AddCmdPage( openFileDialog1.FileNames );
		}

		private void SaveCurrCmd()
		{
			// SelectedTab is null when no pages are open, which the check below handles.
			CmdPage cmdPage = ( CmdPage ) TAB_COMMANDS.SelectedTab;
			if( cmdPage != null )
				cmdPage.SaveCmd();
		}

		/// <summary>
		/// Stops at the first page whose SaveCmd returns false, so pages after it are not saved.
		/// </summary>
		private void SaveAllCmd()
		{
			foreach( CmdPage cmdPage in TAB_COMMANDS.TabPages )
				if( ! cmdPage.SaveCmd() )
					break;
		}

		private void BTN_SAVE_ALLClick( object sender, System.EventArgs e )
		{
			SaveAllCmd();
		}

		private void BTN_NEWClick( object sender, System.EventArgs e )
		{
			AddCmdPage();
		}

		private void BTN_OPENClick( object sender, System.EventArgs e )
		{
			Open();
		}

		private void BTN_CLOSEClick( object sender, System.EventArgs e )
		{
			CmdPage cmdPage = ( CmdPage ) TAB_COMMANDS.SelectedTab;
			if( cmdPage != null && cmdPage.CanCloseCmd() )
				Remove( cmdPage );
		}

		private void BTN_CLOSE_ALLClick( object sender, System.EventArgs e )
		{
			// The pages are copied into a list first because Remove changes TabPages while the
			// loop runs. Pages before a refusing page are already closed when the loop stops.
			foreach( CmdPage cmdPage in new System.Collections.ArrayList( TAB_COMMANDS.TabPages ) )
				if( cmdPage.CanCloseCmd() )
					Remove( cmdPage );
				else
					break;
		}

		private void BTN_SAVEClick( object sender, System.EventArgs e )
		{
			SaveCurrCmd();
		}

		private void BTN_BEGINClick( object sender, System.EventArgs e )
		{
			BeginTran();
		}

		private void BTN_COMMITClick( object sender, System.EventArgs e )
		{
			CommitTran();
		}

		private void BTN_ABORTClick( object sender, System.EventArgs e )
		{
			AbortTran();
		}

		/// <summary>
		/// Returns false at the first page that refuses to close; pages before it have already been
		/// removed even then.
		/// </summary>
		public bool CanCloseCnx()
		{
			bool canClose = true;
			foreach( CmdPage cmdPage in new System.Collections.ArrayList( TAB_COMMANDS.TabPages ) )
				if( cmdPage.CanCloseCmd() )
					Remove( cmdPage );
				else
				{
					canClose = false;
					break;
				}
			return canClose;
		}

		private void Remove( CmdPage cmdPage )
		{
			TAB_COMMANDS.TabPages.Remove( cmdPage );
		}
	}
}
