/*
 * Tests connecting and the connection tab against live servers: the connect dialog's prompts, the
 * transaction buttons, opening and saving command files, disconnecting, and the closing warnings.
 * Modal boxes are answered by callbacks passed to Ui.Click or Ui.Answer, and the returned text
 * lists each box in the order it appeared. Files are written to the temp folder and read back to
 * check saves. Server sessions are counted from a separate connection, so a test can see that
 * closing really ends them.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PelroLio.Data;
using PelroLio.WinQry;
using Xunit;

namespace PelroLio.Tests
{
	/// <summary>
	/// Connecting, and a connection tab (CnxCtrl) of AppForm: its command tabs, transactions and closing.
	/// </summary>
	public class CnxTests
	{
		[Theory, InlineData("PostgreSQL"), InlineData("MariaDB")]
		public void CnxDlg_AsksEachPrompt_MasksThePassword_StaysOnAWrongOne_AndOpensTheDataSource(string id)
		{
			using (CnxDlg dlg = new CnxDlg(Db.Config()))
			{
				dlg.Show();
				ComboBox dataSources = Ui.Find<ComboBox>(dlg, "COMBOBOX_DS");
				// Lists the data sources of the loaded configuration in file order.
				Assert.Equal(new object[] { "PostgreSQL", "MariaDB" }, dataSources.Items.Cast<object>());
				dataSources.SelectedItem = id;
				string password = "wrong";
				// Answers every form: only the prompt labelled "*Password" may have a masked text
				// box, and it gets the current password while other prompts get Db.Answer; each
				// form, prompt or message box, is then closed with OK.
				Action<Form> answer = form => {
					InputBoxDlg input = form as InputBoxDlg;
					if (input != null)
					{
						bool masked = Ui.Find<TextBox>(input, "InTextBox").PasswordChar == '*';
						Assert.Equal(input.InputLabel == "*Password", masked);
						input.InputText = masked ? password : Db.Answer;
					}
					form.DialogResult = DialogResult.OK;
				};
				const string prompts = "Please Enter: Database\nPlease Enter: User Id\nPlease Enter: *Password\n";
				// With the wrong password a failure box follows the three prompts, and the dialog
				// result stays None, so the dialog remains open for another try.
				Assert.StartsWith(prompts + "Connection Failed : ", Ui.Click(dlg, "BTN_OK", answer));
				Assert.Equal(DialogResult.None, dlg.DialogResult);

				// The retry in the same dialog asks the prompts again, raises no failure, and
				// leaves an opened data source that answers a query.
				password = Db.Answer;
				Assert.Equal(prompts, Ui.Click(dlg, "BTN_OK", answer));
				Assert.Equal(DialogResult.OK, dlg.DialogResult);
				Assert.Equal(1, Convert.ToInt32(Db.Scalar(dlg.DataSource, "SELECT 1")));
				dlg.DataSource.Close();
			}
		}

		[Fact]
		public void BeginAbortCommit_RunTheCommandsAndTheGridsUpdateInTheTransaction()
		{
			using (AppForm app = new AppForm())
			{
				CnxPage page = Ui.Connect(app, "MariaDB");
				Ui.Warn(app, false, false);
				Db.People(page.DataSource, "t_btn");
				CmdCtrl cmd = Ui.Command(page);
				// Type 0 with exec 0 is a text query, which fills the grid for the later update.
				Ui.Execute(cmd, "SELECT id, name FROM t_btn ORDER BY id", 0, 0);
				Button begin = Ui.Find<Button>(page, "BTN_BEGIN"), commit = Ui.Find<Button>(page, "BTN_COMMIT"), abort = Ui.Find<Button>(page, "BTN_ABORT");

				Assert.Equal("", Ui.Click(page, "BTN_BEGIN"));
				Assert.False(begin.Enabled);
				Assert.True(commit.Enabled && abort.Enabled);
				Assert.Equal("", Ui.Execute(cmd, "UPDATE t_btn SET name = 'Xena' WHERE id = 1", 0, 1));
				// Abort rolls back the update, so row 1 is still Ann and only Begin is enabled
				// again.
				Assert.Equal("", Ui.Click(page, "BTN_ABORT"));
				Assert.True(begin.Enabled);
				Assert.False(commit.Enabled || abort.Enabled);
				Assert.Equal("Ann", Db.Scalar(page.DataSource, "SELECT name FROM t_btn WHERE id = 1"));

				// The second transaction covers both the grid's Update and a NonQuery, and Commit
				// keeps both.
				Ui.Click(page, "BTN_BEGIN");
				DataView view = (DataView)Ui.Find<DataGrid>(cmd, "GRID_RESULT").DataSource;
				view[1]["name"] = "Bobby";
				view[1].EndEdit();
				Assert.Equal("", Ui.Click(cmd, "BTN_UPDATE"));
				Assert.Equal("", Ui.Execute(cmd, "UPDATE t_btn SET name = 'Xena' WHERE id = 1", 0, 1));
				Assert.Equal("", Ui.Click(page, "BTN_COMMIT"));
				Ui.Answer(app.Close);
			}
			// Read from a new connection after the form is disposed, so only committed work is
			// visible: row 1 from the command and row 2 from the grid.
			GDataSource other = Db.Open("MariaDB");
			Assert.Equal("Xena,Bobby", Db.Scalar(other, "SELECT GROUP_CONCAT(name ORDER BY id) FROM t_btn"));
			other.Close();
		}

		static string[] Titles(TabControl tabs)
		{
			return tabs.TabPages.Cast<TabPage>().Select(tab => tab.Text).ToArray();
		}

		/// <summary>Opens files into command tabs as BTN_OPEN does with the files chosen in its dialog.</summary>
		static void Open(CnxPage page, params string[] files)
		{
			// Calls the private AddCmdPage(string[]) on the tab's CnxCtrl; each file becomes a tab
			// titled by its name without extension.
			typeof(CnxCtrl).GetMethod("AddCmdPage", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string[]) }, null)
				.Invoke(page.CnxControl, new object[] { files });
		}

		static string File(string name, string text)
		{
			// Fixed names in the temp folder with .sql appended, overwritten each run; the path is
			// returned so the test can read the file back.
			string path = Path.Combine(Path.GetTempPath(), name + ".sql");
			System.IO.File.WriteAllText(path, text);
			return path;
		}

		[Fact]
		public void CommandTabs_NewOpenSaveSaveAllCloseAndCloseAll()
		{
			string a = File("pelrolio_a", "SELECT 1"), b = File("pelrolio_b", "SELECT 2");
			using (AppForm app = new AppForm())
			{
				CnxPage page = Ui.Connect(app, "PostgreSQL");
				Ui.Warn(app, false, false);
				TabControl tabs = Ui.Commands(page);
				Ui.Click(page, "BTN_NEW");
				Open(page, a, b);
				// Connecting gives one tab, BTN_NEW a second, then the two files; the last one
				// opened is selected.
				Assert.Equal(new[] { "Command# 1", "Command# 2", "pelrolio_a", "pelrolio_b" }, Titles(tabs));
				Assert.Equal("SELECT 2", Ui.Find<RichTextBox>(tabs.SelectedTab, "TEXTBOX_CMD").Text);

				Ui.Type(Ui.Command(page), "SELECT 22");
				// BTN_SAVE writes only the selected tab's file.
				Ui.Click(page, "BTN_SAVE");
				Assert.Equal("SELECT 22", System.IO.File.ReadAllText(b));
				Ui.Type(Ui.Command(page), "SELECT 222");
				tabs.SelectedIndex = 2;
				Ui.Type(Ui.Command(page), "SELECT 11");
				// Both file tabs are modified (b again, unsaved), and BTN_SAVE_ALL writes each of
				// them while tab a is selected.
				Ui.Click(page, "BTN_SAVE_ALL");
				Assert.Equal("SELECT 11", System.IO.File.ReadAllText(a));
				Assert.Equal("SELECT 222", System.IO.File.ReadAllText(b));

				tabs.SelectedIndex = 1;
				Ui.Click(page, "BTN_CLOSE");
				Assert.Equal(new[] { "Command# 1", "pelrolio_a", "pelrolio_b" }, Titles(tabs));
				Ui.Click(page, "BTN_CLOSE_ALL");
				Assert.Empty(Titles(tabs));
				Ui.Answer(app.Close);
			}
		}

		[Theory]
		[InlineData("PostgreSQL", "SELECT pg_backend_pid()", "SELECT COUNT(*) FROM pg_stat_activity WHERE pid = ")]
		[InlineData("MariaDB", "SELECT CONNECTION_ID()", "SELECT COUNT(*) FROM information_schema.PROCESSLIST WHERE ID = ")]
		public void DisConnect_ClosesTheTab_AndItsConnectionOnTheServer_AsDoesDisposingTheForm(string id, string session, string sessions)
		{
			GDataSource other = Db.Open(id);
			// Counts server sessions with a given process id, queried through a second connection;
			// session returns this connection's id.
			Func<object, int> count = pid => Convert.ToInt32(Db.Scalar(other, sessions + pid));
			Action<object> gone = pid => {
				// The server may end a session shortly after the client closes, so this polls up
				// to 50 times at 100 ms, about 5 seconds, before asserting zero.
				for (int wait = 0; wait < 50 && count(pid) > 0; wait++)
					System.Threading.Thread.Sleep(100);
				Assert.Equal(0, count(pid));
			};
			object left;
			using (AppForm app = new AppForm())
			{
				CnxPage page = Ui.Connect(app, id);
				Ui.Warn(app, false, false);
				object pid = Db.Scalar(page.DataSource, session);
				Assert.Equal(1, count(pid));
				Ui.Click(app, "BTN_DISCONNECT");
				Assert.Empty(Ui.Find<TabControl>(app, "TAB_CONNECTIONS").TabPages);
				gone(pid);
				// A new connection is left open so that only disposing the form ends it.
				left = Db.Scalar(Ui.Connect(app, id).DataSource, session);
			}
			gone(left);
			other.Close();
		}

		[Fact]
		public void ClosingWarnings_AskWhileTicked_CancelKeepsItOpen_YesSaves()
		{
			string file = File("pelrolio_warn", "SELECT 1");
			using (AppForm app = new AppForm())
			{
				// No Ui.Warn here, so both warnings keep their initial ticked state.
				CnxPage page = Ui.Connect(app, "PostgreSQL");
				Db.People(page.DataSource, "t_warn");
				TabControl tabs = Ui.Commands(page);
				Open(page, file);
				Ui.Type(Ui.Command(page), "SELECT 2");
				Action<Form> cancel = form => form.DialogResult = DialogResult.Cancel;
				const string saveText = "Please Confirm : Save changes to command file/text ?\n";
				// Cancel on the save question stops closing the tab, disconnecting and closing the
				// form, so the tab and the file stay unchanged.
				Assert.Equal(saveText, Ui.Click(page, "BTN_CLOSE", cancel));
				Assert.Equal(saveText, Ui.Click(app, "BTN_DISCONNECT", cancel));
				Assert.Equal(saveText, Ui.Answer(app.Close, cancel));
				Assert.Equal(new[] { "pelrolio_warn" }, Titles(tabs));
				Assert.Equal("SELECT 1", System.IO.File.ReadAllText(file));
				// Yes saves the typed text, then the tab closes.
				Assert.Equal(saveText, Ui.Click(page, "BTN_CLOSE", form => form.DialogResult = DialogResult.Yes));
				Assert.Empty(Titles(tabs));
				Assert.Equal("SELECT 2", System.IO.File.ReadAllText(file));

				Ui.Click(page, "BTN_NEW");
				Ui.Execute(Ui.Command(page), "SELECT id, name FROM t_warn", 0, 0);
				DataView view = (DataView)Ui.Find<DataGrid>(Ui.Command(page), "GRID_RESULT").DataSource;
				// A deleted grid row is an unsaved data change; closing asks to reject it, and
				// Cancel keeps the form visible.
				view[0].Delete();
				Assert.Equal("Please Confirm : Do you want to Reject the Data Changes ?\n", Ui.Answer(app.Close, cancel));
				Assert.True(app.Visible);
				// With both warnings off, the same close asks nothing and hides the form.
				Ui.Warn(app, false, false);
				Assert.Equal("", Ui.Answer(app.Close));
				Assert.False(app.Visible);
			}
		}
	}
}
