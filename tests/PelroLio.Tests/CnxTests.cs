using System;
using System.Data;
using System.IO;
using System.Linq;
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
				Assert.Equal(new object[] { "PostgreSQL", "MariaDB" }, dataSources.Items.Cast<object>());
				dataSources.SelectedItem = id;
				string password = "wrong";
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
				Assert.StartsWith(prompts + "Connection Failed : ", Ui.Click(dlg, "BTN_OK", answer));
				Assert.Equal(DialogResult.None, dlg.DialogResult);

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
				Ui.Execute(cmd, "SELECT id, name FROM t_btn ORDER BY id", 0, 0);
				Button begin = Ui.Find<Button>(page, "BTN_BEGIN"), commit = Ui.Find<Button>(page, "BTN_COMMIT"), abort = Ui.Find<Button>(page, "BTN_ABORT");

				Assert.Equal("", Ui.Click(page, "BTN_BEGIN"));
				Assert.False(begin.Enabled);
				Assert.True(commit.Enabled && abort.Enabled);
				Assert.Equal("", Ui.Execute(cmd, "UPDATE t_btn SET name = 'Xena' WHERE id = 1", 0, 1));
				Assert.Equal("", Ui.Click(page, "BTN_ABORT"));
				Assert.True(begin.Enabled);
				Assert.False(commit.Enabled || abort.Enabled);
				Assert.Equal("Ann", Db.Scalar(page.DataSource, "SELECT name FROM t_btn WHERE id = 1"));

				Ui.Click(page, "BTN_BEGIN");
				DataView view = (DataView)Ui.Find<DataGrid>(cmd, "GRID_RESULT").DataSource;
				view[1]["name"] = "Bobby";
				view[1].EndEdit();
				Assert.Equal("", Ui.Click(cmd, "BTN_UPDATE"));
				Assert.Equal("", Ui.Execute(cmd, "UPDATE t_btn SET name = 'Xena' WHERE id = 1", 0, 1));
				Assert.Equal("", Ui.Click(page, "BTN_COMMIT"));
				Ui.Answer(app.Close);
			}
			GDataSource other = Db.Open("MariaDB");
			Assert.Equal("Xena,Bobby", Db.Scalar(other, "SELECT GROUP_CONCAT(name ORDER BY id) FROM t_btn"));
			other.Close();
		}
	}
}
