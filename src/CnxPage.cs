/*
 * Tab page that holds one GDataSource and a CnxCtrl filling the page, titled with the source's
 * DataSourceId. The page asks the control whether it may close, and disposing the page closes the
 * data source.
 */
namespace PelroLio.WinQry {
using System.Windows.Forms;
using PelroLio.Data;
	public class CnxPage : TabPage {
		private GDataSource myDataSource;
		private CnxCtrl myCnxCtrl=null;
		public CnxPage(GDataSource dataSource) {
			this.myDataSource=dataSource;
			myCnxCtrl=new CnxCtrl(dataSource);
			myCnxCtrl.Dock=System.Windows.Forms.DockStyle.Fill;
			this.Controls.Add(myCnxCtrl);
			this.Text=dataSource.DataSourceId;
		}
		public GDataSource DataSource {
			get {return myDataSource;}
			set {myDataSource=value;}
		}
		/// <summary>
		/// The data source is closed only on an explicit Dispose, not from a finalizer, and after
		/// the base cleanup.
		/// </summary>
		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
			if (disposing)
				this.DataSource.Close();
		}
		public CnxCtrl CnxControl {
			get {return myCnxCtrl;}
			set {myCnxCtrl=value;}
		}
		public bool CanCloseCnx() {
			return myCnxCtrl.CanCloseCnx();
		}
	}
}
