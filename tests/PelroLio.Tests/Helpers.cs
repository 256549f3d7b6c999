using System;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using PelroLio.Data;
using PelroLio.WinQry;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PelroLio.Tests
{
	/// <summary>
	/// The shipped PelroLio.Xml and the database, user and password that the README sets up on loopback.
	/// </summary>
	static class Db
	{
		public const string Answer = "pelrolio";

		static Db()
		{
			// Runs before the first use of Db, so the relative "PelroLio.Xml" loads from the test
			// output folder.
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
		}

		public static XmlDocument Config()
		{
			XmlDocument dom = new XmlDocument();
			dom.Load("PelroLio.Xml");
			return dom;
		}

		public static string ConnStr(string dataSourceId, string password)
		{
			// With no DataSource of this id, node is null and the next line throws.
			XmlNode node = Config().SelectSingleNode("PelroLio/DataSources/DataSource[@DataSourceId='" + dataSourceId + "']");
			ConnStrMaker maker = new ConnStrMaker(node.Attributes["DefConnStr"].Value);
			StringCollection answers = new StringCollection();
			foreach (string prompt in maker.GetPrompts())
				answers.Add(prompt.StartsWith("*") ? password : Answer);
			return maker.GetConnStr(answers);
		}

		public static GDataSource Open(string dataSourceId)
		{
			GDataSource dataSource = new GDataSource(Config(), dataSourceId);
			dataSource.ConnectionString = ConnStr(dataSourceId, Answer);
			dataSource.Open();
			return dataSource;
		}

		public static object Scalar(GDataSource dataSource, string sql)
		{
			GCommand command = new GCommand(dataSource);
			command.CommandText = sql;
			return command.ExecuteScalar();
		}

		public static void Exec(GDataSource dataSource, params string[] sqls)
		{
			foreach (string sql in sqls)
			{
				GCommand command = new GCommand(dataSource);
				command.CommandText = sql;
				command.ExecuteNonQuery();
			}
		}

		/// <summary>A table (id, name) holding rows 1 Ann and 2 Bob.</summary>
		public static void People(GDataSource dataSource, string table)
		{
			// Dropped first, so each test starts from the same two rows whatever earlier runs
			// left.
			Exec(dataSource, "DROP TABLE IF EXISTS " + table,
				"CREATE TABLE " + table + " (id int PRIMARY KEY, name varchar(40))",
				"INSERT INTO " + table + " VALUES (1, 'Ann'), (2, 'Bob')");
		}
	}

	/// <summary>
	/// Finds the program's controls by their designer names, and answers its modal boxes as a user would.
	/// </summary>
	static class Ui
	{
		public static T Find<T>(Control root, string name) where T : Control
		{
			// Searches all descendants; throws when no control has the name.
			return (T)root.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Does what a user does, and answers each modal form that it opens, the newest first:
		/// by answer where given, else with OK. Returns what the forms answered showed, a line each.
		/// </summary>
		public static string Answer(Action act, Action<Form> answer = null)
		{
			string seen = "";
			Timer timer = new Timer();
			timer.Interval = 50;
			// The timer ticks on the UI thread while act's modal loop runs, every 50 ms.
			timer.Tick += delegate {
				// The newest visible modal form not yet answered; one whose DialogResult is set is
				// closing and is skipped, so no form is answered twice.
				Form top = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal && form.Visible && form.DialogResult == DialogResult.None);
				if (top == null)
					return;
				seen += Describe(top) + "\n";
				if (answer != null)
					answer(top);
				else
					top.DialogResult = DialogResult.OK;
			};
			timer.Start();
			act();
			timer.Dispose();
			return seen;
		}

		/// <summary>A form's caption, with what a user reads there first: a message box's text (as Mono holds it), a prompt, a probed insert command.</summary>
		static string Describe(Form form)
		{
			// Present only on Mono's message box form; null for every other form.
			FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			if (message != null)
				return form.Text + ": " + message.GetValue(form);
			if (form is InputBoxDlg)
				return form.Text + ": " + ((InputBoxDlg)form).InputLabel;
			if (form is ProbeCmdDlg)
				return form.Text + ": " + Find<TextBox>(form, "TEXTBOX_INSERT").Text;
			return form.Text;
		}

		public static string Click(Control root, string name, Action<Form> answer = null)
		{
			return Answer(Find<Button>(root, name).PerformClick, answer);
		}

		public static CnxPage Connect(AppForm app, string dataSourceId)
		{
			app.Show();
			app.AddCnxPage(Db.Open(dataSourceId));
			return (CnxPage)Find<TabControl>(app, "TAB_CONNECTIONS").SelectedTab;
		}

		/// <summary>Ticks or unticks the two "Warn ..." boxes, as a click does (under Mono, setting Checked alone raises no CheckStateChanged).</summary>
		public static void Warn(AppForm app, bool file, bool data)
		{
			Find<CheckBox>(app, "CHKBOX_WARN_FILE_CHANGE").CheckState = file ? CheckState.Checked : CheckState.Unchecked;
			Find<CheckBox>(app, "CHKBOX_WARN_DATA_CHANGE").CheckState = data ? CheckState.Checked : CheckState.Unchecked;
		}

		public static TabControl Commands(CnxPage page)
		{
			return Find<TabControl>(page, "TAB_COMMANDS");
		}

		public static CmdCtrl Command(CnxPage page)
		{
			return ((CmdPage)Commands(page).SelectedTab).CmdControl;
		}

		/// <summary>Replaces the command text as typing does, which marks it modified.</summary>
		public static void Type(CmdCtrl cmd, string text)
		{
			RichTextBox box = Find<RichTextBox>(cmd, "TEXTBOX_CMD");
			box.Text = text;
			box.Modified = true;
		}

		public static string Execute(CmdCtrl cmd, string text, int cmdType, int execType)
		{
			Type(cmd, text);
			Find<ComboBox>(cmd, "CB_CMDTYPE").SelectedIndex = cmdType;
			Find<ComboBox>(cmd, "CB_EXECTYPE").SelectedIndex = execType;
			return Click(cmd, "BTN_EXECUTE");
		}
	}
}
