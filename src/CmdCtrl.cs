	/*
	 * A user control where the user types a database command, picks its command type and how to
	 * execute it, runs it against a GDataSource and sees the result in a grid. A query fills a
	 * DataSet through a GAdapter and shows it through a DataView, whose row-state filter the user
	 * can switch. Grid edits can be written back with Update or undone with Reject. The command
	 * text is loaded from and saved to plain-text files. CanCloseCmd asks about unsaved data and
	 * text, as Singleton flags allow. Each query replaces myCommand, myAdapter, myBuilder,
	 * myDataSet and myDataView together, and Update and Watch use the set left by the last query.
	 */
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using System.IO;
	using System.Data.SqlClient;
	using PelroLio.Data;
	using System.Resources;
	namespace PelroLio.WinQry
	{
		/// <summary>
		/// Summary description for CmdCtrl.
		/// </summary>
		public class CmdCtrl : System.Windows.Forms.UserControl
		{
			
			/// <summary>
			/// Used only to build the default save name, so a count of 3 suggests "Command3".
			/// </summary>
			private int myCmdCount = 0 ;
			private GDataSource myDataSource = null;
			private GAdapter myAdapter = null;
			private GCommand myCommand = null;
			private DataSet myDataSet = null;
			private DataView myDataView;
			private GBuilder myBuilder;
			/// <summary>
			/// Fill and Update both use this table name, so they work on the same table.
			/// </summary>
			private string myTableId = "MyTable"; 
			/// <summary>
			/// Stays null until Open sets it. Saving through the dialog does not set it, so each
			/// later save asks for a name again.
			/// </summary>
			private string myFileName = null;
			/// <summary>
			/// These match the positions of the CB_CMDTYPE items: CommandText, TableDirect,
			/// StoredProcedure.
			/// </summary>
			private const int CmdTypeText = 0 ;
			private const int CmdTypeTable = 1 ;
			private const int CmdTypeProc = 2 ;

			/// <summary>
			/// These match the positions of the CB_EXECTYPE items: Query, Non-Query, Scalar.
			/// </summary>
			private const int CmdExecQuery = 0 ;
			private const int CmdExecNonQuery = 1 ;
			private const int CmdExecScalar = 2 ;

			/// <summary>
			/// These match the positions of the seven CB_ROWSTATE items, in the order they are
			/// added.
			/// </summary>
			private const int RowStateCurrent = 0;
			private const int RowStateOriginal = 1;
			private const int RowStateUnChanged = 2;
			private const int RowStateAdded = 3;
			private const int RowStateModifiedCurrent = 4;
			private const int RowStateModifiedOriginal = 5;
			private const int RowStateDeleted = 6;
			private System.ComponentModel.IContainer components;
			private System.Windows.Forms.ImageList imageList1;
			private System.Windows.Forms.SaveFileDialog saveFileDialog1;
			private System.Windows.Forms.ComboBox CB_EXECTYPE;
			private System.Windows.Forms.Panel PANEL_TITLE;
			private System.Windows.Forms.Panel PANEL_FILL_TOP;
			private System.Windows.Forms.ComboBox CB_CMDTYPE;
			private System.Windows.Forms.Label label1;
			private System.Windows.Forms.Label label2;
			private System.Windows.Forms.Label label3;
			private System.Windows.Forms.Label label4;
			private System.Windows.Forms.Panel PANEL_CLIENT;
			private System.Windows.Forms.Button BTN_UPDATE;
			private System.Windows.Forms.Button BTN_REJECT;
			private System.Windows.Forms.RichTextBox TEXTBOX_CMD;
			private System.Windows.Forms.Splitter splitter1;
			private System.Windows.Forms.Panel PANEL_FILL_CENTER;
			private System.Windows.Forms.Panel PANEL_FILL_CLIENT;
			private System.Windows.Forms.Button BTN_EXECUTE;
			private System.Windows.Forms.Button BTN_WATCH;
			private System.Windows.Forms.ComboBox CB_ROWSTATE;
			private System.Windows.Forms.DataGrid GRID_RESULT;
			private System.Windows.Forms.GroupBox groupBox3;
			private System.Windows.Forms.GroupBox groupBox2;
			private System.Windows.Forms.GroupBox groupBox1;

			/// <summary>
			/// The data source is kept and used for every command this control builds.
			/// </summary>
			public CmdCtrl(GDataSource dataSource, int cmdCnt)
			{
				InitializeComponent();
				myDataSource = dataSource;
				myCmdCount = cmdCnt ;
			}

			private void InitializeComponent()
			{
					this.components = new System.ComponentModel.Container();
					ResourceManager resources = new ResourceManager(typeof(CmdCtrl));
					this.imageList1 = new System.Windows.Forms.ImageList(this.components);
					this.CB_EXECTYPE = new System.Windows.Forms.ComboBox();
					this.PANEL_TITLE = new System.Windows.Forms.Panel();
					this.PANEL_FILL_TOP = new System.Windows.Forms.Panel();
					this.label1 = new System.Windows.Forms.Label();
					this.label2 = new System.Windows.Forms.Label();
					this.label3 = new System.Windows.Forms.Label();
					this.label4 = new System.Windows.Forms.Label();
					this.PANEL_CLIENT = new System.Windows.Forms.Panel();
					this.BTN_UPDATE = new System.Windows.Forms.Button();
					this.groupBox1 = new System.Windows.Forms.GroupBox();
					this.groupBox2 = new System.Windows.Forms.GroupBox();
					this.groupBox3 = new System.Windows.Forms.GroupBox();
					this.GRID_RESULT = new System.Windows.Forms.DataGrid();
					this.CB_ROWSTATE = new System.Windows.Forms.ComboBox();
					this.BTN_WATCH = new System.Windows.Forms.Button();
					this.BTN_EXECUTE = new System.Windows.Forms.Button();
					this.PANEL_FILL_CLIENT = new System.Windows.Forms.Panel();
					this.PANEL_FILL_CENTER = new System.Windows.Forms.Panel();
					this.splitter1 = new System.Windows.Forms.Splitter();
					this.TEXTBOX_CMD = new System.Windows.Forms.RichTextBox();
					this.BTN_REJECT = new System.Windows.Forms.Button();
					this.CB_CMDTYPE = new System.Windows.Forms.ComboBox();
					this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
					this.PANEL_TITLE.SuspendLayout();
					this.PANEL_FILL_TOP.SuspendLayout();
					this.PANEL_CLIENT.SuspendLayout();
					this.groupBox1.SuspendLayout();
					this.groupBox2.SuspendLayout();
					this.groupBox3.SuspendLayout();
					((System.ComponentModel.ISupportInitialize)(this.GRID_RESULT)).BeginInit();
					this.PANEL_FILL_CLIENT.SuspendLayout();
					this.SuspendLayout();
					// 
					// imageList1
					// 
					this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
					this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
					this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
					this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
					// 
					// CB_EXECTYPE
					// 
					this.CB_EXECTYPE.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
					this.CB_EXECTYPE.Items.AddRange(new object[] {
					"Query",
					"Non-Query",
					"Scalar"});
					this.CB_EXECTYPE.Location = new System.Drawing.Point(88, 56);
					this.CB_EXECTYPE.Name = "CB_EXECTYPE";
					this.CB_EXECTYPE.Size = new System.Drawing.Size(152, 21);
					this.CB_EXECTYPE.TabIndex = 3;
					// 
					// PANEL_TITLE
					// 
					this.PANEL_TITLE.Controls.Add(this.groupBox3);
					this.PANEL_TITLE.Controls.Add(this.groupBox2);
					this.PANEL_TITLE.Controls.Add(this.groupBox1);
					this.PANEL_TITLE.Dock = System.Windows.Forms.DockStyle.Top;
					this.PANEL_TITLE.Location = new System.Drawing.Point(0, 0);
					this.PANEL_TITLE.Name = "PANEL_TITLE";
					this.PANEL_TITLE.Size = new System.Drawing.Size(648, 136);
					this.PANEL_TITLE.TabIndex = 1;
					// 
					// PANEL_FILL_TOP
					// 
					this.PANEL_FILL_TOP.Controls.Add(this.TEXTBOX_CMD);
					this.PANEL_FILL_TOP.Dock = System.Windows.Forms.DockStyle.Top;
					this.PANEL_FILL_TOP.Location = new System.Drawing.Point(0, 0);
					this.PANEL_FILL_TOP.Name = "PANEL_FILL_TOP";
					this.PANEL_FILL_TOP.Size = new System.Drawing.Size(648, 72);
					this.PANEL_FILL_TOP.TabIndex = 0;
					// 
					// label1
					// 
					this.label1.Location = new System.Drawing.Point(8, 32);
					this.label1.Name = "label1";
					this.label1.Size = new System.Drawing.Size(72, 23);
					this.label1.TabIndex = 0;
					this.label1.Text = "Cmd T&ype";
					// 
					// label2
					// 
					this.label2.Location = new System.Drawing.Point(8, 19);
					this.label2.Name = "label2";
					this.label2.Size = new System.Drawing.Size(104, 23);
					this.label2.TabIndex = 5;
					this.label2.Text = "RowState&Filter";
					// 
					// label3
					// 
					this.label3.Location = new System.Drawing.Point(16, 56);
					this.label3.Name = "label3";
					this.label3.Size = new System.Drawing.Size(64, 23);
					this.label3.TabIndex = 2;
					this.label3.Text = "Exec&ute";
					// 
					// label4
					// 
					this.label4.Location = new System.Drawing.Point(6, 92);
					this.label4.Name = "label4";
					this.label4.Size = new System.Drawing.Size(162, 23);
					this.label4.TabIndex = 8;
					this.label4.Text = "See Update Commands ->";
					// 
					// PANEL_CLIENT
					// 
					this.PANEL_CLIENT.Controls.Add(this.PANEL_FILL_CLIENT);
					this.PANEL_CLIENT.Controls.Add(this.PANEL_FILL_CENTER);
					this.PANEL_CLIENT.Controls.Add(this.splitter1);
					this.PANEL_CLIENT.Controls.Add(this.PANEL_FILL_TOP);
					this.PANEL_CLIENT.Dock = System.Windows.Forms.DockStyle.Fill;
					this.PANEL_CLIENT.Location = new System.Drawing.Point(0, 136);
					this.PANEL_CLIENT.Name = "PANEL_CLIENT";
					this.PANEL_CLIENT.Size = new System.Drawing.Size(648, 320);
					this.PANEL_CLIENT.TabIndex = 2;
					// 
					// BTN_UPDATE
					// 
					this.BTN_UPDATE.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
					this.BTN_UPDATE.ImageIndex = 1;
					this.BTN_UPDATE.ImageList = this.imageList1;
					this.BTN_UPDATE.Location = new System.Drawing.Point(24, 40);
					this.BTN_UPDATE.Name = "BTN_UPDATE";
					this.BTN_UPDATE.TabIndex = 8;
					this.BTN_UPDATE.Text = "U&pdate";
					this.BTN_UPDATE.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
					this.BTN_UPDATE.Click += new System.EventHandler(this.BTN_UPDATEClick);
					// 
					// groupBox1
					// 
					this.groupBox1.Controls.Add(this.CB_CMDTYPE);
					this.groupBox1.Controls.Add(this.label1);
					this.groupBox1.Controls.Add(this.label3);
					this.groupBox1.Controls.Add(this.CB_EXECTYPE);
					this.groupBox1.Controls.Add(this.BTN_EXECUTE);
					this.groupBox1.Location = new System.Drawing.Point(7, 2);
					this.groupBox1.Name = "groupBox1";
					this.groupBox1.Size = new System.Drawing.Size(248, 128);
					this.groupBox1.TabIndex = 10;
					this.groupBox1.TabStop = false;
					this.groupBox1.Text = "Entered your Command ?";
					// 
					// groupBox2
					// 
					this.groupBox2.Controls.Add(this.label4);
					this.groupBox2.Controls.Add(this.CB_ROWSTATE);
					this.groupBox2.Controls.Add(this.label2);
					this.groupBox2.Controls.Add(this.BTN_WATCH);
					this.groupBox2.Location = new System.Drawing.Point(259, 2);
					this.groupBox2.Name = "groupBox2";
					this.groupBox2.Size = new System.Drawing.Size(248, 128);
					this.groupBox2.TabIndex = 11;
					this.groupBox2.TabStop = false;
					this.groupBox2.Text = "Obtained Results ?";
					// 
					// groupBox3
					// 
					this.groupBox3.Controls.Add(this.BTN_REJECT);
					this.groupBox3.Controls.Add(this.BTN_UPDATE);
					this.groupBox3.Location = new System.Drawing.Point(512, 2);
					this.groupBox3.Name = "groupBox3";
					this.groupBox3.Size = new System.Drawing.Size(128, 128);
					this.groupBox3.TabIndex = 12;
					this.groupBox3.TabStop = false;
					this.groupBox3.Text = "Made Changes ?";
					// 
					// GRID_RESULT
					// 
					this.GRID_RESULT.CaptionForeColor = System.Drawing.SystemColors.ActiveCaptionText;
					this.GRID_RESULT.DataMember = "";
					this.GRID_RESULT.Dock = System.Windows.Forms.DockStyle.Fill;
					this.GRID_RESULT.HeaderForeColor = System.Drawing.SystemColors.ControlText;
					this.GRID_RESULT.Location = new System.Drawing.Point(0, 0);
					this.GRID_RESULT.Name = "GRID_RESULT";
					this.GRID_RESULT.Size = new System.Drawing.Size(648, 224);
					this.GRID_RESULT.TabIndex = 11;
					// 
					// CB_ROWSTATE
					// 
					this.CB_ROWSTATE.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
					this.CB_ROWSTATE.Items.AddRange(new object[] {
					"Current",
					"Original",
					"UnChanged",
					"Added",
					"ModifiedCurrent",
					"ModifiedOriginal",
					"Deleted"});
					this.CB_ROWSTATE.Location = new System.Drawing.Point(64, 44);
					this.CB_ROWSTATE.Name = "CB_ROWSTATE";
					this.CB_ROWSTATE.Size = new System.Drawing.Size(152, 21);
					this.CB_ROWSTATE.TabIndex = 6;
					this.CB_ROWSTATE.SelectedIndexChanged += new System.EventHandler(this.CB_ROWSTATESelectedIndexChanged);
					// 
					// BTN_WATCH
					// 
					this.BTN_WATCH.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
					this.BTN_WATCH.ImageIndex = 3;
					this.BTN_WATCH.ImageList = this.imageList1;
					this.BTN_WATCH.Location = new System.Drawing.Point(168, 92);
					this.BTN_WATCH.Name = "BTN_WATCH";
					this.BTN_WATCH.TabIndex = 7;
					this.BTN_WATCH.Text = "&Watch";
					this.BTN_WATCH.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
					this.BTN_WATCH.Click += new System.EventHandler(this.BTN_WATCHClick);
					// 
					// BTN_EXECUTE
					// 
					this.BTN_EXECUTE.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
					this.BTN_EXECUTE.ImageIndex = 0;
					this.BTN_EXECUTE.ImageList = this.imageList1;
					this.BTN_EXECUTE.Location = new System.Drawing.Point(112, 96);
					this.BTN_EXECUTE.Name = "BTN_EXECUTE";
					this.BTN_EXECUTE.TabIndex = 4;
					this.BTN_EXECUTE.Text = " E&xecute";
					this.BTN_EXECUTE.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
					this.BTN_EXECUTE.Click += new System.EventHandler(this.BTN_EXECUTEClick);
					// 
					// PANEL_FILL_CLIENT
					// 
					this.PANEL_FILL_CLIENT.Controls.Add(this.GRID_RESULT);
					this.PANEL_FILL_CLIENT.Dock = System.Windows.Forms.DockStyle.Fill;
					this.PANEL_FILL_CLIENT.Location = new System.Drawing.Point(0, 96);
					this.PANEL_FILL_CLIENT.Name = "PANEL_FILL_CLIENT";
					this.PANEL_FILL_CLIENT.Size = new System.Drawing.Size(648, 224);
					this.PANEL_FILL_CLIENT.TabIndex = 3;
					// 
					// PANEL_FILL_CENTER
					// 
					this.PANEL_FILL_CENTER.Dock = System.Windows.Forms.DockStyle.Top;
					this.PANEL_FILL_CENTER.Location = new System.Drawing.Point(0, 75);
					this.PANEL_FILL_CENTER.Name = "PANEL_FILL_CENTER";
					this.PANEL_FILL_CENTER.Size = new System.Drawing.Size(648, 21);
					this.PANEL_FILL_CENTER.TabIndex = 2;
					// 
					// splitter1
					// 
					this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
					this.splitter1.Location = new System.Drawing.Point(0, 72);
					this.splitter1.Name = "splitter1";
					this.splitter1.Size = new System.Drawing.Size(648, 3);
					this.splitter1.TabIndex = 1;
					this.splitter1.TabStop = false;
					// 
					// TEXTBOX_CMD
					// 
					this.TEXTBOX_CMD.AcceptsTab = true;
					this.TEXTBOX_CMD.DetectUrls = false;
					this.TEXTBOX_CMD.Dock = System.Windows.Forms.DockStyle.Fill;
					this.TEXTBOX_CMD.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
					this.TEXTBOX_CMD.Location = new System.Drawing.Point(0, 0);
					this.TEXTBOX_CMD.Name = "TEXTBOX_CMD";
					this.TEXTBOX_CMD.Size = new System.Drawing.Size(648, 72);
					this.TEXTBOX_CMD.TabIndex = 10;
					this.TEXTBOX_CMD.Text = "";
					// 
					// BTN_REJECT
					// 
					this.BTN_REJECT.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
					this.BTN_REJECT.ImageIndex = 2;
					this.BTN_REJECT.ImageList = this.imageList1;
					this.BTN_REJECT.Location = new System.Drawing.Point(24, 72);
					this.BTN_REJECT.Name = "BTN_REJECT";
					this.BTN_REJECT.TabIndex = 9;
					this.BTN_REJECT.Text = "Re&ject";
					this.BTN_REJECT.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
					this.BTN_REJECT.Click += new System.EventHandler(this.BTN_REJECTClick);
					// 
					// CB_CMDTYPE
					// 
					this.CB_CMDTYPE.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
					this.CB_CMDTYPE.Items.AddRange(new object[] {
					"CommandText",
					"TableDirect",
					"StoredProcedure"});
					this.CB_CMDTYPE.Location = new System.Drawing.Point(88, 24);
					this.CB_CMDTYPE.Name = "CB_CMDTYPE";
					this.CB_CMDTYPE.Size = new System.Drawing.Size(152, 21);
					this.CB_CMDTYPE.TabIndex = 1;
					this.CB_CMDTYPE.SelectedIndexChanged += new System.EventHandler(this.CB_CMDTYPESelectedIndexChanged);
					// 
					// CmdCtrl
					// 
					this.Controls.Add(this.PANEL_CLIENT);
					this.Controls.Add(this.PANEL_TITLE);
					this.Name = "CmdCtrl";
					this.Size = new System.Drawing.Size(648, 456);
					this.Load += new System.EventHandler(this.CmdCtrlLoad);
					this.PANEL_TITLE.ResumeLayout(false);
					this.PANEL_FILL_TOP.ResumeLayout(false);
					this.PANEL_CLIENT.ResumeLayout(false);
					this.groupBox1.ResumeLayout(false);
					this.groupBox2.ResumeLayout(false);
					this.groupBox3.ResumeLayout(false);
					((System.ComponentModel.ISupportInitialize)(this.GRID_RESULT)).EndInit();
					this.PANEL_FILL_CLIENT.ResumeLayout(false);
					this.ResumeLayout(false);

			}
			
		
			/// <summary>
			/// Selecting index 0 in CB_ROWSTATE raises its handler, which returns at once because
			/// no DataSet exists yet.
			/// </summary>
			private void CmdCtrlLoad(object sender, System.EventArgs e)
			{
				CB_CMDTYPE.SelectedIndex = 0 ;
				CB_EXECTYPE.SelectedIndex = 0 ;
				CB_ROWSTATE.SelectedIndex = 0 ;
			}

			public GCommand Command
			{
				get {return myCommand;}
				set {myCommand = value;}
			}
			
			private void ExecuteCmd()
			{
				// Resets the filter to Current before running. If a DataSet exists, the handler
				// applies that filter to the old view.
				CB_ROWSTATE.SelectedIndex = 0;
				try
				{
					// A new command is built on every run, so nothing carries over from the last
					// one.
					myCommand = new GCommand(this.myDataSource);
					myCommand.CommandText=TEXTBOX_CMD.Text;
					int type=CB_CMDTYPE.SelectedIndex;
					// Any index that is not 0 or 1 falls to StoredProcedure.
					if(type==CmdTypeText)
						myCommand.CommandType=CommandType.Text;
					else if(type==CmdTypeTable)
						myCommand.CommandType=CommandType.TableDirect;
					else
						myCommand.CommandType=CommandType.StoredProcedure;
					// Non-Query is the fall-through branch, so any index other than 0 or 2 runs
					// ExecuteNonQuery.
					int exectype=CB_EXECTYPE.SelectedIndex;
					if(exectype==CmdExecQuery)
						this.ExecQuery();
					else if(exectype==CmdExecScalar)
					{
						object result=myCommand.ExecuteScalar();
						// An anonymous-type array lets the grid show one row with a single column
						// named Scalar.
						GRID_RESULT.DataSource= new[] {new {Scalar=result}} ;
					}
					else
						myCommand.ExecuteNonQuery();
				}
				catch(SystemException ex)
				{
					Utils.ShowError(ex.Message,"Command Execution Failed");
				}
			}

			/// <summary>
			/// Builds and runs the command as ExecuteCmd does, but leaves the row-state filter
			/// alone and binds a scalar as a one-element object array.
			/// </summary>
			private void BTN_RUNClick(object sender, System.EventArgs e)
			{
				try
				{
					myCommand = new GCommand(this.myDataSource);
					myCommand.CommandText=TEXTBOX_CMD.Text;
					int type=CB_CMDTYPE.SelectedIndex;
					if(type==CmdTypeText)
						myCommand.CommandType=CommandType.Text;
					else if(type==CmdTypeTable)
						myCommand.CommandType=CommandType.TableDirect;
					else
						myCommand.CommandType=CommandType.StoredProcedure;
					int exectype=CB_EXECTYPE.SelectedIndex;
					if(exectype==CmdExecQuery)
						this.ExecQuery();
					else if(exectype==CmdExecScalar)
					{
						object result=myCommand.ExecuteScalar();
						GRID_RESULT.DataSource= new object[] {result};
					}
					else
						myCommand.ExecuteNonQuery();
				}
				catch(SystemException ex)
				{
					Utils.ShowError(ex.Message,"Command Execution Failed");
				}
			}

			/// <summary>
			/// The builder is attached to the adapter before Fill. The view wraps Tables[0], the
			/// table Fill created under myTableId.
			/// </summary>
			public void ExecQuery()
			{
				try
				{
					myDataSet = new DataSet();
					myAdapter = new GAdapter(myCommand);
					myBuilder = new GBuilder(myAdapter);
					myAdapter.Fill(myDataSet,myTableId);
					myDataView = new DataView(myDataSet.Tables[0]);
					GRID_RESULT.DataSource=myDataView;
				}
				catch
				{
					// Rethrows unchanged, so ExecuteCmd's catch reports the failure.
					throw;
				}
			}

			private void CB_ROWSTATESelectedIndexChanged(object sender, System.EventArgs e)
			{
				// The view exists only after a query has run, and until then there is nothing to
				// filter.
				if(myDataSet==null)
					return ;
				int index=CB_ROWSTATE.SelectedIndex;
				if(index==RowStateAdded)
					myDataView.RowStateFilter=DataViewRowState.Added;
				else if(index==RowStateCurrent)
                    myDataView.RowStateFilter=DataViewRowState.CurrentRows;
				else if(index==RowStateDeleted)
					myDataView.RowStateFilter=DataViewRowState.Deleted;
				else if(index==RowStateModifiedCurrent)
					myDataView.RowStateFilter=DataViewRowState.ModifiedCurrent;
				else if(index==RowStateModifiedOriginal)
					myDataView.RowStateFilter=DataViewRowState.ModifiedOriginal;
				else if(index==RowStateOriginal)
					myDataView.RowStateFilter=DataViewRowState.OriginalRows;
				else if(index==RowStateUnChanged)
					myDataView.RowStateFilter=DataViewRowState.Unchanged;
			}

			/// <summary>
			/// Needs a query to have run first so that myAdapter and myDataSet exist. After Update
			/// succeeds, AcceptChanges marks all rows Unchanged, so the Added or Modified filters
			/// then show nothing.
			/// </summary>
			private void UpdateCmd()
			{
				try
				{
					myAdapter.Update(myDataSet,myTableId);
					myDataSet.AcceptChanges();
				}
				catch(SystemException ex)
				{
					Utils.ShowError(ex.Message,"Update Failed !!");
				}
			}

			/// <summary>
			/// Writes changes back and accepts them, the same steps as UpdateCmd.
			/// </summary>
			private void BTN_ACCEPTClick(object sender, System.EventArgs e)
			{
				try
				{
					myAdapter.Update(myDataSet,myTableId);
					myDataSet.AcceptChanges();
				}
				catch(SystemException ex)
				{
					Utils.ShowError(ex.Message,"Update Failed !!");
				}
			}

			private void RejectCmd()
			{
				if(myDataSet==null)
					return ;
				// Restores original values and drops added rows. Refresh then redraws the grid.
				myDataSet.RejectChanges();
				GRID_RESULT.Refresh();
			}

			private void BTN_REJECTClick(object sender, System.EventArgs e)
			{
				RejectCmd();
			}

			public void Open(string path)
			{
				TEXTBOX_CMD.LoadFile(path,RichTextBoxStreamType.PlainText);
				TEXTBOX_CMD.Refresh();
				myFileName=path;
			}



			public bool SaveCmd()
			{
				// With no unsaved edits the text counts as saved, so the result is true and no
				// dialog appears.
				if(!TEXTBOX_CMD.Modified)
					return true ;
				bool status=false;
				if(myFileName==null)
				{
					this.saveFileDialog1.DefaultExt					= "sql";
					this.saveFileDialog1.Filter						= "Sql Commands File (*.sql, *.txt) |*.sql;*.txt|All Files (*.*)|*.*";
					this.saveFileDialog1.FileName					= "Command" + myCmdCount;

					// If the dialog is cancelled, status stays false and Modified stays true.
					DialogResult result=saveFileDialog1.ShowDialog();
					if(result==DialogResult.OK)
					{
						TEXTBOX_CMD.SaveFile(saveFileDialog1.FileName,RichTextBoxStreamType.PlainText);
						status=true;
						TEXTBOX_CMD.Modified=false;
					}
				}
				else
				{
					TEXTBOX_CMD.SaveFile(myFileName,RichTextBoxStreamType.PlainText);
					status=true;
					TEXTBOX_CMD.Modified=false;
				}
				return status;
			}

			private void BTN_WATCHClick(object sender, System.EventArgs e)
			{
				// myBuilder is whatever the last query made, and it is null if no query has run.
				ProbeCmdDlg probe=new ProbeCmdDlg(myBuilder);
				probe.ShowDialog();
				probe.Close();
			}

			public bool CanCloseCmd()
			{
				// The && stops early, so the text-save prompt appears only if the data check
				// allows closing.
				if(CanCloseDataSet() && CanCloseCmdFile())
					return true;
				return false;
			}

			private bool CanCloseDataSet()
			{
				if(!Singleton.WarnDataChange)
					return true ;

				bool status=true ;
				if((myDataSet!=null) && myDataSet.HasChanges())
				{
					// Yes and No both leave status true. Only Cancel stops the close, and the
					// changes are never written back here.
					DialogResult result=Utils.Confirm("Do you want to Reject the Data Changes ?");
					if(result==DialogResult.Yes)
						status=true;
					else if(result==DialogResult.Cancel)
						status=false;
				}
				return status;
			}

		
			private bool CanCloseCmdFile()
			{
				if(!Singleton.WarnFileChange)
					return true;
				bool status=true;
				if(TEXTBOX_CMD.Modified)
				{
					// Yes makes the result depend on SaveCmd, so cancelling its dialog also stops
					// the close. No allows the close without saving.
					DialogResult result=Utils.Confirm("Save changes to command file/text ?");
					if(result==DialogResult.Yes)
						status=SaveCmd();
					else if(result==DialogResult.Cancel)
						status=false;
				}
				return status;
			}

			private void BTN_EXECUTEClick(object sender, System.EventArgs e)
			{
				ExecuteCmd();
			}

			private void BTN_UPDATEClick(object sender, System.EventArgs e)
			{
				UpdateCmd();
			}

			private void CB_CMDTYPESelectedIndexChanged(object sender, System.EventArgs e)
			{
			
			}

		}
	}
