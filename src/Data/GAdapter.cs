namespace PelroLio.Data {
using System.Data;
using System.Data.Common;
	/// <summary>
	/// Fills a DataSet from a query GCommand and writes its changes back with the commands of a GBuilder.
	/// </summary>
	public class GAdapter {
		private GDataSource myDataSource;
		private DbDataAdapter myAdapter;
		public GAdapter(GCommand command) {
			myDataSource=command.DataSource;
			myAdapter=myDataSource.Factory.CreateDataAdapter();
			myAdapter.SelectCommand=command.Command;
		}
		internal GDataSource DataSource {
			get {return myDataSource;}
		}
		internal DbDataAdapter Adapter {
			get {return myAdapter;}
		}
		public int Fill(DataSet dataSet, string srcTable) {
			return myAdapter.Fill(dataSet, srcTable);
		}
		public int Update(DataSet dataSet, string srcTable) {
			return myAdapter.Update(dataSet, srcTable);
		}
	}
}
