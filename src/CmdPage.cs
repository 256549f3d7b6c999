/*
 * Hosts one command editor control, filled to the page, inside a tab page; loading, saving and
 * close checks are forwarded to that control, and the page itself keeps only the file name and tab
 * caption.
 */
using System.IO;
using System.Windows.Forms;
using PelroLio.Data;

namespace PelroLio.WinQry {
    public class CmdPage : TabPage {
        GDataSource myDataSource;
		CmdCtrl		myCmdCtrl = null;
        string		myFileName = null;

        public CmdPage(GDataSource dataSource, int cmdCnt) {
            myDataSource = dataSource;
            myCmdCtrl = new CmdCtrl(dataSource, cmdCnt);
            myCmdCtrl.Dock = DockStyle.Fill;
            this.Controls.Add(myCmdCtrl);
        }

        
        public GDataSource DataSource {
            get {return myDataSource;}
            set {myDataSource = value;}
        }

        public CmdCtrl CmdControl {
            get {return myCmdCtrl;}
            set {myCmdCtrl = value;}
        }

        /// <summary>
        /// The control loads first, so if its Open throws, the stored name and tab caption stay as
        /// they were; for "orders.sql" the caption becomes "orders".
        /// </summary>
        public void Open(string file) {
            myCmdCtrl.Open(file);
            myFileName = file;

            this.Text = Path.GetFileNameWithoutExtension(file);
        }

        public bool SaveCmd() {
            return myCmdCtrl.SaveCmd();
        }

        public bool CanCloseCmd() {
            return myCmdCtrl.CanCloseCmd();
        }
    }
}
