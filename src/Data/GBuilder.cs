namespace PelroLio.Data {
using System.Data.Common;
	/// <summary>
	/// Generates the insert, update and delete commands of a GAdapter's query, which its Update runs.
	/// </summary>
	public class GBuilder {
		private GDataSource myDataSource;
		private DbCommandBuilder myBuilder;
		public GBuilder(GAdapter adapter) {
			myDataSource=adapter.DataSource;
			myBuilder=myDataSource.Factory.CreateCommandBuilder();
			myBuilder.DataAdapter=adapter.Adapter;
		}
		public GCommand GetInsertCommand() {
			return new GCommand(myDataSource, myBuilder.GetInsertCommand());
		}
		public GCommand GetUpdateCommand() {
			return new GCommand(myDataSource, myBuilder.GetUpdateCommand());
		}
		public GCommand GetDeleteCommand() {
			return new GCommand(myDataSource, myBuilder.GetDeleteCommand());
		}
	}
}
