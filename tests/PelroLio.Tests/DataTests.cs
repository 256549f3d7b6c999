/*
 * Exercises the data layer directly on both data sources, with no forms: connecting with the
 * generated connection string, filling a DataSet through GAdapter, reading GBuilder's generated
 * commands, writing changes back, and transactions. Query builds the chain in order: a GCommand, a
 * GAdapter on it, then a GBuilder attached to that adapter. It then fills the table that every
 * Update call names.
 */
using System;
using System.Data;
using PelroLio.Data;
using Xunit;

namespace PelroLio.Tests
{
	/// <summary>
	/// PelroLio.Data against the real servers, through each data source of the shipped PelroLio.Xml.
	/// </summary>
	public class DataTests
	{
		/// <summary>Fills the DataSet from a query, with a GBuilder for its adapter, as CmdCtrl.ExecQuery does.</summary>
		static GAdapter Query(GDataSource dataSource, string sql, DataSet dataSet, out GBuilder builder)
		{
			GCommand query = new GCommand(dataSource);
			query.CommandText = sql;
			GAdapter adapter = new GAdapter(query);
			// Attaching the builder to the adapter is what lets a later adapter.Update generate
			// insert, update and delete statements for changed rows.
			builder = new GBuilder(adapter);
			// Every Update call in these tests passes this same source table name.
			adapter.Fill(dataSet, "MyTable");
			return adapter;
		}

		[Theory, InlineData("PostgreSQL"), InlineData("MariaDB")]
		public void DefConnStr_FilledByConnStrMaker_Connects_AndAWrongPasswordIsRefused(string id)
		{
			GDataSource dataSource = Db.Open(id);
			Assert.Equal(1, Convert.ToInt32(Db.Scalar(dataSource, "SELECT 1")));
			dataSource.Close();

			GDataSource wrong = new GDataSource(Db.Config(), id);
			wrong.ConnectionString = Db.ConnStr(id, "wrong");
			// Open must fail with the wrong password; the exception type differs by provider,
			// hence ThrowsAny.
			Assert.ThrowsAny<SystemException>(() => wrong.Open());
		}

		[Theory, InlineData("PostgreSQL"), InlineData("MariaDB")]
		public void Query_FillsTheDataSet_TheBuilderGivesItsCommands_AndUpdateWritesBack(string id)
		{
			GDataSource dataSource = Db.Open(id);
			Db.People(dataSource, "t_update");
			DataSet dataSet = new DataSet();
			GBuilder builder;
			GAdapter adapter = Query(dataSource, "SELECT id, name FROM t_update ORDER BY id", dataSet, out builder);
			DataTable table = dataSet.Tables["MyTable"];
			Assert.Equal(2, table.Rows.Count);
			Assert.StartsWith("INSERT", builder.GetInsertCommand().CommandText);
			Assert.StartsWith("UPDATE", builder.GetUpdateCommand().CommandText);
			Assert.StartsWith("DELETE", builder.GetDeleteCommand().CommandText);

			table.Rows[0]["name"] = "Annie";
			table.Rows[1].Delete();
			// One modified, one deleted and one added row, so Update needs all three generated
			// commands.
			table.Rows.Add(3, "Cid");
			adapter.Update(dataSet, "MyTable");
			Assert.Equal("Annie", Db.Scalar(dataSource, "SELECT name FROM t_update WHERE id = 1"));
			// Only ids 1 and 3 remain, because 2 was deleted and 3 inserted; the aggregate syntax
			// differs per server.
			Assert.Equal("1,3", Db.Scalar(dataSource, id == "MariaDB"
				? "SELECT GROUP_CONCAT(id ORDER BY id) FROM t_update"
				: "SELECT string_agg(id::text, ',' ORDER BY id) FROM t_update"));
			dataSource.Close();
		}

		[Theory, InlineData("PostgreSQL"), InlineData("MariaDB")]
		public void Transaction_RollbackUndoes_CommitKeeps_CommandsAndUpdate(string id)
		{
			GDataSource dataSource = Db.Open(id);
			Db.People(dataSource, "t_tran");
			DataSet dataSet = new DataSet();
			GBuilder builder;
			GAdapter adapter = Query(dataSource, "SELECT id, name FROM t_tran ORDER BY id", dataSet, out builder);

			dataSource.BeginTransaction();
			Db.Exec(dataSource, "UPDATE t_tran SET name = 'Xena' WHERE id = 1");
			// The update inside the rolled-back transaction leaves row 1 as Ann.
			dataSource.Rollback();
			Assert.Equal("Ann", Db.Scalar(dataSource, "SELECT name FROM t_tran WHERE id = 1"));

			dataSource.BeginTransaction();
			Db.Exec(dataSource, "UPDATE t_tran SET name = 'Xena' WHERE id = 1");
			// The grid edit and the command are both made between BeginTransaction and Commit, and
			// a second connection then sees both.
			dataSet.Tables[0].Rows[1]["name"] = "Bobby";
			adapter.Update(dataSet, "MyTable");
			dataSource.Commit();
			dataSource.Close();

			GDataSource other = Db.Open(id);
			Assert.Equal("Xena", Db.Scalar(other, "SELECT name FROM t_tran WHERE id = 1"));
			Assert.Equal("Bobby", Db.Scalar(other, "SELECT name FROM t_tran WHERE id = 2"));
			other.Close();
		}

		[Theory, InlineData("PostgreSQL"), InlineData("MariaDB")]
		public void AFailingCommand_AndAQueryWithNoKeyForTheBuilder_Throw(string id)
		{
			GDataSource dataSource = Db.Open(id);
			Db.People(dataSource, "t_fail");
			Assert.ThrowsAny<SystemException>(() => Db.Exec(dataSource, "UPDATE t_nosuch SET name = 'x'"));

			GBuilder builder;
			// COUNT(*) has no key column, so Fill works but asking for an update command throws.
			Query(dataSource, "SELECT COUNT(*) AS n FROM t_fail", new DataSet(), out builder);
			Assert.ThrowsAny<Exception>(() => builder.GetUpdateCommand());
			dataSource.Close();
		}
	}
}
