/*
 * A connection dialog: the public str fields fill the text boxes when the form loads. OK builds a
 * DBConnectionInfo from the boxes and opens and closes a connection with it. Only then does it
 * install that info as DBConnectionInfo.Instance and close with DialogResult.OK. A failed open
 * shows the error and keeps the dialog open; Cancel closes with DialogResult.Cancel and changes
 * nothing.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Common;
using DataAccess;

namespace dbprocessUI
{
    /// <summary>
    /// Asks for server, database, login and password. OK tests the connection and, when it
    /// opens, makes it the current one (DBConnectionInfo.Instance).
    /// </summary>
    public class DbConne : Form
    {
        public string strServer;
        public string strDatabase;
        public string strUsr;
        public string strPwd;
        /// <summary>
        /// Set only after a successful OK; until then it stays null.
        /// </summary>
        public string strConString;

        private Label lblServer;
        private Label lblDatabase;
        private Label lblUsr;
        private Label lblPwd;
        private TextBox txtServer;
        private TextBox txtDatabase;
        private TextBox txtUsr;
        private TextBox txtPwd;
        private Button cmdOk;
        private Button cmdCancel;

        /// <summary>
        /// Every field starts from the current connection, so callers change only what differs.
        /// </summary>
        public DbConne()
        {
            this.InitializeComponent();
            this.strServer = DBConnectionInfo.Instance.dataSourceName;
            this.strDatabase = DBConnectionInfo.Instance.dataBaseName;
            this.strUsr = DBConnectionInfo.Instance.userID;
            this.strPwd = DBConnectionInfo.Instance.password;
        }

        /// <summary>
        /// Replaces the server and database; the login and password stay those of the current
        /// connection.
        /// </summary>
        public DbConne(string server, string database)
            : this()
        {
            this.strServer = server;
            this.strDatabase = database;
        }

        private void InitializeComponent()
        {
            this.lblServer = new Label();
            this.lblDatabase = new Label();
            this.lblUsr = new Label();
            this.lblPwd = new Label();
            this.txtServer = new TextBox();
            this.txtDatabase = new TextBox();
            this.txtUsr = new TextBox();
            this.txtPwd = new TextBox();
            this.cmdOk = new Button();
            this.cmdCancel = new Button();
            this.SuspendLayout();
            this.lblServer.Location = new Point(16, 16);
            this.lblServer.Size = new Size(80, 20);
            this.lblServer.Text = "Server";
            this.lblDatabase.Location = new Point(16, 44);
            this.lblDatabase.Size = new Size(80, 20);
            this.lblDatabase.Text = "Database";
            this.lblUsr.Location = new Point(16, 72);
            this.lblUsr.Size = new Size(80, 20);
            this.lblUsr.Text = "LogIn";
            this.lblPwd.Location = new Point(16, 100);
            this.lblPwd.Size = new Size(80, 20);
            this.lblPwd.Text = "Password";
            this.txtServer.Location = new Point(104, 16);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new Size(160, 20);
            this.txtDatabase.Location = new Point(104, 44);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new Size(160, 20);
            this.txtUsr.Location = new Point(104, 72);
            this.txtUsr.Name = "txtUsr";
            this.txtUsr.Size = new Size(160, 20);
            this.txtPwd.Location = new Point(104, 100);
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.PasswordChar = '*';
            this.txtPwd.Size = new Size(160, 20);
            this.cmdOk.Location = new Point(104, 136);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new Size(75, 24);
            this.cmdOk.Text = "&OK";
            this.cmdOk.Click += new EventHandler(this.cmdOk_Click);
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Location = new Point(189, 136);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(75, 24);
            this.cmdCancel.Text = "&Cancel";
            this.AcceptButton = this.cmdOk;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(284, 176);
            this.Controls.AddRange(new Control[] { this.lblServer, this.lblDatabase, this.lblUsr, this.lblPwd,
                this.txtServer, this.txtDatabase, this.txtUsr, this.txtPwd, this.cmdOk, this.cmdCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "DbConne";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Connection";
            this.Load += new EventHandler(this.DbConne_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The fields are read at Load, not in the constructor, so callers can set them after
        /// construction and before showing the form.
        /// </summary>
        private void DbConne_Load(object sender, EventArgs e)
        {
            this.txtServer.Text = this.strServer;
            this.txtDatabase.Text = this.strDatabase;
            this.txtUsr.Text = this.strUsr;
            this.txtPwd.Text = this.strPwd;
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            // The password is taken untrimmed, so spaces in it are kept.
            DBConnectionInfo info = new DBConnectionInfo(this.txtServer.Text.Trim(), this.txtDatabase.Text.Trim(), this.txtUsr.Text.Trim(), this.txtPwd.Text);
            string conString = info.getConnectionString();
            try
            {
                // Opening and disposing at once tests the settings without keeping a connection.
                using (IDbConnection conn = new DataBase(DataBase.getDefaultProviderName(), conString).GetConnection())
                {
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Connection failed: " + ex.Message);
                return;
            }
            // From here on, every DataBase made with the default constructor uses the new
            // settings; instances already made keep their old string.
            DBConnectionInfo.Instance = info;
            this.strConString = conString;
            this.DialogResult = DialogResult.OK;
        }
    }
}
