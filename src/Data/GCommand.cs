/*
 * Pairs a provider DbCommand with the GDataSource that owns it and forwards text, type and
 * execution to that command. The public constructor creates the command on the source's connection
 * and ties it to the transaction open at that moment. The internal constructor wraps an existing
 * command, as GBuilder does with the commands it generates.
 */
namespace PelroLio.Data {
using System.Data;
using System.Data.Common;
	/// <summary>
	/// A command on a GDataSource's connection; one made while a transaction is open runs in it.
	/// </summary>
	public class GCommand {
		private GDataSource myDataSource;
		private DbCommand myCommand;
		public GCommand(GDataSource dataSource) : this(dataSource, dataSource.Connection.CreateCommand()) {
			// The transaction is read only once, here. It is null when none is open, and a
			// transaction begun later is not attached to this command.
			myCommand.Transaction=dataSource.Transaction;
		}
		internal GCommand(GDataSource dataSource, DbCommand command) {
			myDataSource=dataSource;
			myCommand=command;
		}
		internal GDataSource DataSource {
			get {return myDataSource;}
		}
		internal DbCommand Command {
			get {return myCommand;}
		}
		public string CommandText {
			get {return myCommand.CommandText;}
			set {myCommand.CommandText=value;}
		}
		public CommandType CommandType {
			get {return myCommand.CommandType;}
			set {myCommand.CommandType=value;}
		}
		public object ExecuteScalar() {
			return myCommand.ExecuteScalar();
		}
		public int ExecuteNonQuery() {
			return myCommand.ExecuteNonQuery();
		}
	}
}
