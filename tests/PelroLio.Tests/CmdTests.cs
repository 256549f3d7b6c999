/*
 * Drives a command tab against a live server. Each test connects an AppForm through Ui.Connect,
 * turns both closing warnings off, and builds a fresh two-row table with Db.People. It then sets
 * the command text and combo boxes and clicks buttons, checking what the grid binds and what the
 * server holds afterwards. Ui.Execute and Ui.Click return the text of every modal box they
 * answered, so an empty string means none opened. Each test ends with Ui.Answer(app.Close) so that
 * any closing prompt gets answered and cannot block.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PelroLio.WinQry;
using Xunit;

namespace PelroLio.Tests
{
	/// <summary>
	/// A command tab (CmdCtrl) of a connection that AppForm holds, driven through its controls.
	/// </summary>
	public class CmdTests
	{
		/// <summary>
		/// Item indexes for CB_CMDTYPE, passed to Ui.Execute; the names give the meaning each test
		/// relies on.
		/// </summary>
		const int Text = 0, TableDirect = 1, StoredProcedure = 2;
		/// <summary>
		/// Item indexes for CB_EXECTYPE, Ui.Execute's last argument.
		/// </summary>
		const int Query = 0, NonQuery = 1, Scalar = 2;

		/// <summary>
		/// Joins the name column of the rows the view currently exposes, in view order, so each
		/// row-state filter gives its own string; an empty view gives "".
		/// </summary>
		static string Names(DataView view)
		{
			return string.Join(",", view.Cast<DataRowView>().Select(row => row["name"]));
		}

		[Fact]
		public void Execute_QueryTableDirectScalarNonQueryAndStoredProcedure_AndAFailureIsShown()
		{
			using (AppForm app = new AppForm())
			{
				CnxPage page = Ui.Connect(app, "PostgreSQL");
				Ui.Warn(app, false, false);
				Db.People(page.DataSource, "t_exec");
				// The procedure renames only row 2, so the later 'Proc' proves it ran.
				Db.Exec(page.DataSource, "CREATE OR REPLACE PROCEDURE p_exec() LANGUAGE sql AS $$ UPDATE t_exec SET name = 'Proc' WHERE id = 2 $$");
				CmdCtrl cmd = Ui.Command(page);
				DataGrid grid = Ui.Find<DataGrid>(cmd, "GRID_RESULT");

				// The grid then binds a DataView of the result, read back through Names.
				Assert.Equal("", Ui.Execute(cmd, "SELECT id, name FROM t_exec ORDER BY id", Text, Query));
				Assert.Equal("Ann,Bob", Names((DataView)grid.DataSource));
				// Table-direct takes the bare table name as command text and returns every row,
				// here the two from Db.People.
				Assert.Equal("", Ui.Execute(cmd, "t_exec", TableDirect, Query));
				Assert.Equal(2, ((DataView)grid.DataSource).Count);

				Assert.Equal("", Ui.Execute(cmd, "SELECT COUNT(*) FROM t_exec", Text, Scalar));
				// A scalar result is bound too; the first property of the current item holds
				// COUNT(*), 2.
				CurrencyManager shown = (CurrencyManager)grid.BindingContext[grid.DataSource];
				Assert.Equal("2", Convert.ToString(shown.GetItemProperties()[0].GetValue(shown.Current)));

				Assert.Equal("", Ui.Execute(cmd, "UPDATE t_exec SET name = 'Annie' WHERE id = 1", Text, NonQuery));
				Assert.Equal("", Ui.Execute(cmd, "p_exec", StoredProcedure, NonQuery));
				// Read straight from the server: row 1 shows the NonQuery update and row 2 shows
				// the stored procedure.
				Assert.Equal("Annie,Proc", Db.Scalar(page.DataSource, "SELECT string_agg(name, ',' ORDER BY id) FROM t_exec"));

				// A failed query opens a message box whose text starts with the prefix, the
				// server's error code and its message.
				Assert.StartsWith("Command Execution Failed: 42P01: relation \"t_nosuch\" does not exist", Ui.Execute(cmd, "SELECT * FROM t_nosuch", Text, Query));
				Ui.Answer(app.Close);
			}
		}

		[Fact]
		public void RowStateFilter_ShowsEachState_UpdateWritesTheGridBack_AndRejectUndoesIt()
		{
			using (AppForm app = new AppForm())
			{
				CnxPage page = Ui.Connect(app, "PostgreSQL");
				Ui.Warn(app, false, false);
				Db.People(page.DataSource, "t_grid");
				CmdCtrl cmd = Ui.Command(page);
				Ui.Execute(cmd, "SELECT id, name FROM t_grid ORDER BY id", Text, Query);
				DataView view = (DataView)Ui.Find<DataGrid>(cmd, "GRID_RESULT").DataSource;
				view[0]["name"] = "Annie";
				view[0].EndEdit();
				// Three pending edits: row 0 modified (Ann to Annie), row 1 deleted (Bob), and id
				// 3 added (Cid).
				view[1].Delete();
				DataRowView added = view.AddNew();
				added["id"] = 3;
				added["name"] = "Cid";
				added.EndEdit();

				ComboBox rowState = Ui.Find<ComboBox>(cmd, "CB_ROWSTATE");
				// One string per filter index, following from the edits: remaining rows, the rows
				// as fetched, none, the added row, the modified row's current and original value,
				// and the deleted row.
				string[] shown = { "Annie,Cid", "Ann,Bob", "", "Cid", "Annie", "Ann", "Bob" };
				// Going downwards ends with index 0 selected after index 1, which leaves the view
				// on the filter that shows "Annie,Cid".
				for (int index = shown.Length - 1; index >= 0; index--)
				{
					rowState.SelectedIndex = index;
					Assert.Equal(shown[index], Names(view));
				}

				// The update writes all three edits back, so the server's names now match the
				// grid.
				Assert.Equal("", Ui.Click(cmd, "BTN_UPDATE"));
				Assert.Equal("Annie,Cid", Db.Scalar(page.DataSource, "SELECT string_agg(name, ',' ORDER BY id) FROM t_grid"));

				view[0]["name"] = "Zed";
				view[0].EndEdit();
				// Reject goes back only to what the update accepted, not to the fetched values.
				Ui.Click(cmd, "BTN_REJECT");
				Assert.Equal("Annie,Cid", Names(view));
				Ui.Answer(app.Close);
			}
		}

		/// <summary>What the screen shows of the grid.</summary>
		static byte[] Shown(DataGrid grid)
		{
			// Runs pending paint messages first, so the capture shows what the grid has drawn.
			Application.DoEvents();
			Rectangle area = grid.RectangleToScreen(grid.ClientRectangle);
			using (Bitmap shot = new Bitmap(area.Width, area.Height))
			{
				using (Graphics graphics = Graphics.FromImage(shot))
					graphics.CopyFromScreen(area.Location, Point.Empty, area.Size);
				// Converting the bitmap to bytes lets Assert.Equal compare two captures by
				// content.
				return (byte[])new ImageConverter().ConvertTo(shot, typeof(byte[]));
			}
		}

		/// <summary>Mono's DataGrid does not repaint on its own when the data set's changes are rejected while a cell is edited.</summary>
		[Fact]
		public void Reject_RedrawsTheGridWithTheRowsAsTheyWere()
		{
			using (AppForm app = new AppForm())
			{
				CnxPage page = Ui.Connect(app, "PostgreSQL");
				Ui.Warn(app, false, false);
				app.Height = 700;
				Db.People(page.DataSource, "t_reject");
				CmdCtrl cmd = Ui.Command(page);
				Ui.Execute(cmd, "SELECT id, name FROM t_reject ORDER BY id", Text, Query);
				DataGrid grid = Ui.Find<DataGrid>(cmd, "GRID_RESULT");
				grid.Focus();
				// Writes 'Zed' into row 0's name column, then moves to row 1, leaving the edit
				// drawn.
				grid[0, 1] = "Zed";
				grid.CurrentCell = new DataGridCell(1, 1);
				byte[] edited = Shown(grid);
				Ui.Click(cmd, "BTN_REJECT");
				byte[] rejected = Shown(grid);
				grid.Invalidate();
				// The capture after reject must equal one taken after a forced redraw, which shows
				// the grid repainted by itself, and must differ from the edited capture.
				Assert.Equal(Shown(grid), rejected);
				Assert.NotEqual(edited, rejected);
				Ui.Answer(app.Close);
			}
		}

		[Fact]
		public void Watch_ShowsTheBuildersCommands_OrThatItCouldNotProbeThem()
		{
			using (AppForm app = new AppForm())
			{
				CnxPage page = Ui.Connect(app, "MariaDB");
				Ui.Warn(app, false, false);
				Db.People(page.DataSource, "t_watch");
				CmdCtrl cmd = Ui.Command(page);
				Ui.Execute(cmd, "SELECT id, name FROM t_watch", Text, Query);
				// With a keyed query, the probe dialog shows the insert command on the
				// schema-qualified, quoted table.
				Assert.StartsWith("Probe Update Commands: INSERT INTO `pelrolio`.`t_watch`", Ui.Click(cmd, "BTN_WATCH"));

				Ui.Execute(cmd, "SELECT COUNT(*) FROM t_watch", Text, Query);
				// COUNT(*) gives the builder no key, so an exception box comes first and then an
				// empty probe dialog.
				Assert.Equal("Exception: Could not probe Commands for this Query\nProbe Update Commands: \n", Ui.Click(cmd, "BTN_WATCH"));
				Ui.Answer(app.Close);
			}
		}
	}
}
