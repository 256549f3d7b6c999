/*
 * Finds a DataSource element by id in the config XML, loads the factory type named by its Provider
 * attribute, and creates one connection from that factory. Open, Close and BeginTransaction all
 * act on that connection. Commit and Rollback clear the transaction, so GCommands created
 * afterwards run outside it.
 */
namespace PelroLio.Data {
using System;
using System.Xml;
using System.Data.Common;
	/// <summary>
	/// A DataSource of PelroLio.Xml : its connection and open transaction, both made by the
	/// DbProviderFactory that its Provider attribute names (an assembly-qualified type name).
	/// </summary>
	public class GDataSource {
		private string myDataSourceId;
		private DbProviderFactory myFactory;
		private DbConnection myConnection;
		private DbTransaction myTransaction=null;
		public GDataSource(XmlNode configNode, string dataSourceId) {
			myDataSourceId=dataSourceId;
			// If no element has this id, node is null and the next line throws a
			// NullReferenceException.
			XmlNode node=configNode.SelectSingleNode("PelroLio/DataSources/DataSource[@DataSourceId='"+dataSourceId+"']");
			// Passing true makes an unloadable type name throw instead of returning null.
			Type factoryType=Type.GetType(node.Attributes["Provider"].InnerText, true);
			myFactory=(DbProviderFactory)factoryType.GetField("Instance").GetValue(null);
			myConnection=myFactory.CreateConnection();
		}
		public string DataSourceId {
			get {return myDataSourceId;}
		}
		public string ConnectionString {
			get {return myConnection.ConnectionString;}
			set {myConnection.ConnectionString=value;}
		}
		internal DbProviderFactory Factory {
			get {return myFactory;}
		}
		internal DbConnection Connection {
			get {return myConnection;}
		}
		internal DbTransaction Transaction {
			get {return myTransaction;}
		}
		public void Open() {
			myConnection.Open();
		}
		public void Close() {
			myConnection.Close();
		}
		public void BeginTransaction() {
			myTransaction=myConnection.BeginTransaction();
		}
		public void Commit() {
			// With no open transaction, myTransaction is null and this call throws.
			myTransaction.Commit();
			myTransaction=null;
		}
		public void Rollback() {
			myTransaction.Rollback();
			myTransaction=null;
		}
	}
}
