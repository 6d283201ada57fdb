/*
 * Lets the user attach a data file as a database, or detach a database, on a given server, in a
 * small window built in code. The constructor keeps the server, database and login, and sets the
 * caption and button text by mode. The button's click hands these to DbProcessHelper; the window
 * closes when the call returns and otherwise shows the error and stays open.
 */
using System;
using System.Windows.Forms;

namespace dbprocessUI
{
    /// <summary>attaches (mode "A") the data file as the database, or detaches (mode "D") the database, on the server</summary>
    public class AttachDb : Form
    {
        private string mode;
        private string server;
        private string database;
        private string usr;
        private string pwd;
        private TextBox txtMdfFile;
        private Button cmdProcess;

        public AttachDb(string mode, string server, string database, string usr, string pwd, string mdfFile)
        {
            this.mode = mode;
            this.server = server;
            this.database = database;
            this.usr = usr;
            this.pwd = pwd;
            this.Text = (mode == "A" ? "Attach " : "Detach ") + database + " on " + server;
            this.txtMdfFile = new TextBox();
            this.txtMdfFile.SetBounds(8, 8, 360, 23);
            this.txtMdfFile.Text = mdfFile;
            // The file path matters only for attaching, so the box is editable only in mode "A".
            this.txtMdfFile.Enabled = mode == "A";
            this.cmdProcess = new Button();
            this.cmdProcess.SetBounds(8, 40, 100, 26);
            this.cmdProcess.Text = mode == "A" ? "Attach" : "Detach";
            this.cmdProcess.Click += new EventHandler(this.cmdProcess_Click);
            this.ClientSize = new System.Drawing.Size(376, 74);
            this.Controls.Add(this.txtMdfFile);
            this.Controls.Add(this.cmdProcess);
        }

        private void cmdProcess_Click(object sender, EventArgs e)
        {
            DbProcessHelper helper = new DbProcessHelper();
            try
            {
                // Any mode other than "A", not only "D", takes the detach path.
                if (this.mode == "A")
                {
                    helper.attachDb(this.database, this.txtMdfFile.Text, this.server, this.usr, this.pwd, "MSSQL");
                }
                else
                {
                    helper.ditachDb(this.database, this.server, this.usr, this.pwd, "MSSQL");
                }
                // Reached only when the helper call did not throw.
                this.Close();
            }
            catch (Exception ex)
            {
                // The button text, "Attach" or "Detach", names the failed step in the message.
                MessageBox.Show("Database :" + this.database + " " + this.cmdProcess.Text + " Process  Failure ! " + ex.Message);
            }
        }
    }
}
