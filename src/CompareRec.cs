/*
 * A window that takes a database, a table and a condition, loads the table's matching rows from
 * that database, and passes them to dsUpdate with "COMPARE". The server, login and password always
 * come from DBConnectionInfo.Instance; only the database is typed in.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Common;

namespace dbprocessUI
{
    /// <summary>
    /// puts the records of a table in a database of the current server through dsUpdate "COMPARE",
    /// which stores each field value under the database's name for comparing
    /// </summary>
    public class CompareRec : Form
    {
        private TextBox txtDbName;
        private TextBox txtTableName;
        private TextBox txtCondi;
        private Button cmdCompare;

        public CompareRec()
        {
            this.Text = "Compare Records (database, table, condition)";
            this.txtDbName = new TextBox();
            this.txtDbName.SetBounds(8, 8, 360, 23);
            // Starts at the current database, so comparing there needs only the table name.
            this.txtDbName.Text = DBConnectionInfo.Instance.dataBaseName;
            this.txtTableName = new TextBox();
            this.txtTableName.SetBounds(8, 38, 360, 23);
            this.txtCondi = new TextBox();
            this.txtCondi.SetBounds(8, 68, 360, 23);
            // "1=1" holds for every row, so by default the condition does not narrow the records.
            this.txtCondi.Text = "1=1";
            this.cmdCompare = new Button();
            this.cmdCompare.SetBounds(8, 98, 100, 26);
            this.cmdCompare.Text = "Compare";
            this.cmdCompare.Click += new EventHandler(this.cmdCompare_Click);
            this.ClientSize = new System.Drawing.Size(376, 132);
            this.Controls.AddRange(new Control[] { this.txtDbName, this.txtTableName, this.txtCondi, this.cmdCompare });
        }

        private void cmdCompare_Click(object sender, EventArgs e)
        {
            DBConnectionInfo info = DBConnectionInfo.Instance;
            // Builds a connection string for the typed database while keeping the current server
            // and login; Instance itself is not changed.
            string strCon = new DBConnectionInfo(info.dataSourceName, this.txtDbName.Text.Trim(), info.userID, info.password).getConnectionString();
            DbProcessDataHelper helper = new DbProcessDataHelper();
            DataSet recDs = new DataSet();
            // Nothing is written unless addTableToDs reports success.
            if (helper.addTableToDs(recDs, this.txtTableName.Text.Trim(), this.txtCondi.Text, strCon))
            {
                // The database name is passed as the last argument as well as inside strCon.
                helper.dsUpdate(recDs, "COMPARE", "INSERT", strCon, string.Empty, this.txtDbName.Text.Trim());
            }
        }
    }
}
