/*
 * Lets a user pull rows from one table into a grid, then turn each row into insert,
 * insert-plus-update and select script text, or save the rows to an XML file. Get Record builds a
 * select from the typed table name and filter, runs it through DataBase and stores the result in
 * recDs. The script and XML handlers need recDs and show a message instead of running while it is
 * null. Script generation walks the first table of recDs row by row, asks DbProcessHelper for each
 * script and appends the results to three text boxes.
 */
namespace dbprocessUI
{
    using Common;
    using DataAccess;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class RecScript : Form
    {
        private Button button1;
        private Button button2;
        private Button cmdExit;
        private Button cmdGenScript;
        private Button cmdGetRec;
        private CheckBox chkInsertWithCheck;
        private IContainer components;
        /// <summary>
        /// Holds the last query result and stays null until a Get Record call succeeds. Only its
        /// first table is used by the grid, the scripts and the XML export.
        /// </summary>
        public DataSet recDs;
        private DataGrid grdRec;
        private Label label1;
        private Label label2;
        private Label label6;
        private Label label7;
        private Label lblDatabase;
        private Label lblFilterCondi;
        private Label lblInsertScript;
        private Label lblInsertUpdate;
        private Label lblRecords;
        private Label lblServer;
        private Label lblTableName;
        private RadioButton rbOracle;
        private RadioButton rbSqlSer;
        public string strDatabaseName;
        public string strPassword;
        public string strServerName;
        public string strUsername;
        private TextBox txtDatabase;
        private TextBox txtfilterCondi;
        private TextBox txtInsertScript;
        private TextBox txtInsertUpdate;
        private TextBox txtPassword;
        private TextBox txtSelectStatement;
        private TextBox txtServer;
        private TextBox txtTableName;
        private TextBox txtUserName;

        public RecScript()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (this.recDs == null)
            {
                MessageBox.Show(" Please get the records first ");
                return;
            }
            // Renaming the table makes the written XML use the typed table name for its row
            // elements instead of whatever name the query result carried.
            this.recDs.Tables[0].TableName = this.txtTableName.Text;
            string tempFileName = Utility.getTempFileName(this.txtTableName.Text, "xml");
            // WriteSchema puts the schema ahead of the data, so reading the file back with ReadXml
            // restores column types as well as values.
            this.recDs.WriteXml(tempFileName, XmlWriteMode.WriteSchema);
            MessageBox.Show("file is stored in:" + tempFileName);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            DbConne conne = new DbConne();
            conne.strServer = this.txtServer.Text;
            conne.strDatabase = this.txtDatabase.Text;
            conne.strUsr = this.txtUserName.Text;
            conne.strPwd = this.txtPassword.Text;
            // Only an OK result changes the fields. The four boxes are refilled from the shared
            // DBConnectionInfo.Instance, not from the dialog's own fields.
            if (conne.ShowDialog() == DialogResult.OK)
            {
                this.txtServer.Text = DBConnectionInfo.Instance.dataSourceName;
                this.txtDatabase.Text = DBConnectionInfo.Instance.dataBaseName;
                this.txtUserName.Text = DBConnectionInfo.Instance.userID;
                this.txtPassword.Text = DBConnectionInfo.Instance.password;
            }
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void cmdCreateScript_Click(object sender, EventArgs e)
        {
            this.createScipt();
        }

        private void createScipt()
        {
        }

        private void cmdExit_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void cmdGenScript_Click(object sender, EventArgs e)
        {
            if (this.recDs == null)
            {
                MessageBox.Show(" Please get the records first ");
                return;
            }
            string insertString = string.Empty;
            string updateString = string.Empty;
            string selectString = string.Empty;
            // recDs is assigned by a successful Get Record.
            for (int i = 0; i < this.recDs.Tables[0].Rows.Count; i++)
            {
                // The table name is read at click time, so it is the name currently typed, which
                // can differ from the one used by the last Get Record.
                DataRow row = this.recDs.Tables[0].Rows[i];
                insertString = string.Empty;
                updateString = string.Empty;
                selectString = string.Empty;
                string tableName = this.txtTableName.Text.ToString().Trim();
                DbProcessHelper helper = new DbProcessHelper();
                insertString = helper.getInsertStringByDataRow(row, tableName, this.chkInsertWithCheck.Checked);
                updateString = helper.getUpdateStringByDataRow(row, tableName);
                string scriptString = insertString + "  " + updateString;
                selectString = helper.getSelectStringByDataRow(row, tableName);
                // A blank-line separator is added only when a box already holds text, so the first
                // script has no leading blank lines. Later clicks append to earlier output rather
                // than replace it: for rows giving I1 and I2, the insert box ends as I1, a blank
                // line, then I2.
                if (this.txtInsertScript.Text.Trim() != string.Empty)
                {
                    this.txtInsertScript.Text = this.txtInsertScript.Text + "\r\n\r\n";
                }
                if (this.txtInsertUpdate.Text.Trim() != string.Empty)
                {
                    this.txtInsertUpdate.Text = this.txtInsertUpdate.Text + "\r\n\r\n";
                }
                if (this.txtSelectStatement.Text.Trim() != string.Empty)
                {
                    this.txtSelectStatement.Text = this.txtSelectStatement.Text + "\r\n\r\n";
                }
                this.txtInsertScript.Text = this.txtInsertScript.Text + insertString;
                this.txtInsertUpdate.Text = this.txtInsertUpdate.Text + scriptString;
                this.txtSelectStatement.Text = this.txtSelectStatement.Text + selectString;
            }
            MessageBox.Show(" Save Process is Over  ");
        }

        private void cmdGetRec_Click(object sender, EventArgs e)
        {
            DataBase dataBase = new DataBase();
            string tableName = this.txtTableName.Text.ToString().Trim();
            if ((this.txtTableName.Text == null) || (tableName == ""))
            {
                MessageBox.Show(" Please enter tablename ");
            }
            else
            {
                string filterText;
                string sqlstr = "";
                // An empty filter falls back to 1=1, which matches every row. With table Orders
                // and no filter the query is " select * from Orders where 1=1".
                if ((this.txtfilterCondi.Text == null) || (this.txtfilterCondi.Text.ToString().Trim() == string.Empty))
                {
                    filterText = "1=1";
                }
                else
                {
                    filterText = this.txtfilterCondi.Text.ToString().Trim();
                }
                sqlstr = " select * from " + tableName + " where " + filterText;
                dataBase = new DataBase();
                try
                {
                    // The using block disposes the connection even if ExecuteDataset throws. On an
                    // exception the message is shown and the method returns before binding, so the
                    // grid and recDs keep what they held before.
                    using (IDbConnection connection = dataBase.GetConnection())
                    {
                        this.recDs = dataBase.ExecuteDataset(connection, CommandType.Text, sqlstr);
                        connection.Close();
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.ToString());
                    return;
                }
                this.grdRec.DataSource = this.recDs.Tables[0];
            }
        }

        private string getConString()
        {
            string strCon = " Server = " + this.txtServer.Text + ";UID = " + this.txtUserName.Text + ";PWD = " + this.txtPassword.Text + ";database = " + this.txtDatabase.Text + ";persist security info=True;Timeout=1000";
            if (this.rbOracle.Checked)
            {
                strCon = "Data Source=" + this.txtServer.Text + "; Persist Security Info=True;User ID=" + this.txtUserName.Text + ";Password=" + this.txtPassword.Text;
            }
            return strCon;
        }

        /// <summary>
        /// Designer layout. The login and password boxes and the server, database, login and
        /// password labels start hidden. Gen. Script is the Accept button, so Enter generates
        /// scripts, and Exit is the Cancel button, so Escape closes the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtPassword = new TextBox();
            this.txtUserName = new TextBox();
            this.txtDatabase = new TextBox();
            this.txtServer = new TextBox();
            this.label1 = new Label();
            this.lblDatabase = new Label();
            this.lblServer = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this.txtTableName = new TextBox();
            this.lblTableName = new Label();
            this.lblFilterCondi = new Label();
            this.txtfilterCondi = new TextBox();
            this.txtInsertScript = new TextBox();
            this.txtInsertUpdate = new TextBox();
            this.lblInsertScript = new Label();
            this.lblInsertUpdate = new Label();
            this.grdRec = new DataGrid();
            this.cmdGenScript = new Button();
            this.cmdGetRec = new Button();
            this.chkInsertWithCheck = new CheckBox();
            this.txtSelectStatement = new TextBox();
            this.label2 = new Label();
            this.rbOracle = new RadioButton();
            this.rbSqlSer = new RadioButton();
            this.cmdExit = new Button();
            this.lblRecords = new Label();
            this.button1 = new Button();
            this.button2 = new Button();
            this.grdRec.BeginInit();
            base.SuspendLayout();
            this.txtPassword.Location = new Point(102, 94);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(152, 20);
            this.txtPassword.TabIndex = 10;
            this.txtPassword.Text = "<password>";
            this.txtPassword.Visible = false;
            this.txtUserName.Location = new Point(102, 74);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new Size(152, 20);
            this.txtUserName.TabIndex = 8;
            this.txtUserName.Text = "sa";
            this.txtUserName.Visible = false;
            this.txtDatabase.Location = new Point(102, 54);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new Size(152, 20);
            this.txtDatabase.TabIndex = 6;
            this.txtServer.Location = new Point(102, 34);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new Size(152, 20);
            this.txtServer.TabIndex = 4;
            this.txtServer.Text = "(local)\\sqlserver2008";
            this.label1.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label1.Location = new Point(3, -3);
            this.label1.Name = "label1";
            this.label1.Size = new Size(144, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Customer DataBase :";
            this.lblDatabase.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblDatabase.Location = new Point(14, 55);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new Size(80, 16);
            this.lblDatabase.TabIndex = 5;
            this.lblDatabase.Text = "Database";
            this.lblDatabase.Visible = false;
            this.lblServer.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblServer.Location = new Point(14, 34);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new Size(64, 16);
            this.lblServer.TabIndex = 3;
            this.lblServer.Text = "Server";
            this.lblServer.Visible = false;
            this.label6.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label6.Location = new Point(14, 77);
            this.label6.Name = "label6";
            this.label6.Size = new Size(80, 16);
            this.label6.TabIndex = 7;
            this.label6.Text = "LogIn";
            this.label6.Visible = false;
            this.label7.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label7.Location = new Point(14, 98);
            this.label7.Name = "label7";
            this.label7.Size = new Size(80, 16);
            this.label7.TabIndex = 9;
            this.label7.Text = "Password";
            this.label7.Visible = false;
            this.txtTableName.Location = new Point(352, 24);
            this.txtTableName.Name = "txtTableName";
            this.txtTableName.Size = new Size(350, 20);
            this.txtTableName.TabIndex = 12;
            this.txtTableName.TextChanged += new EventHandler(this.txtTableName_TextChanged);
            this.lblTableName.Location = new Point(280, 24);
            this.lblTableName.Name = "lblTableName";
            this.lblTableName.Size = new Size(73, 16);
            this.lblTableName.TabIndex = 11;
            this.lblTableName.Text = "Table Name :";
            this.lblFilterCondi.Location = new Point(272, 58);
            this.lblFilterCondi.Name = "lblFilterCondi";
            this.lblFilterCondi.Size = new Size(104, 16);
            this.lblFilterCondi.TabIndex = 13;
            this.lblFilterCondi.Text = "&Filter Condition:";
            this.txtfilterCondi.Location = new Point(352, 54);
            this.txtfilterCondi.Multiline = true;
            this.txtfilterCondi.Name = "txtfilterCondi";
            this.txtfilterCondi.Size = new Size(448, 60);
            this.txtfilterCondi.TabIndex = 14;
            this.txtfilterCondi.Enter += new EventHandler(this.txtfilterCondi_Enter);
            this.txtInsertScript.Location = new Point(17, 289);
            this.txtInsertScript.Multiline = true;
            this.txtInsertScript.Name = "txtInsertScript";
            this.txtInsertScript.ScrollBars = ScrollBars.Both;
            this.txtInsertScript.Size = new Size(790, 82);
            this.txtInsertScript.TabIndex = 20;
            this.txtInsertUpdate.Location = new Point(17, 392);
            this.txtInsertUpdate.Multiline = true;
            this.txtInsertUpdate.Name = "txtInsertUpdate";
            this.txtInsertUpdate.ScrollBars = ScrollBars.Both;
            this.txtInsertUpdate.Size = new Size(783, 96);
            this.txtInsertUpdate.TabIndex = 22;
            this.lblInsertScript.Location = new Point(8, 270);
            this.lblInsertScript.Name = "lblInsertScript";
            this.lblInsertScript.Size = new Size(88, 16);
            this.lblInsertScript.TabIndex = 17;
            this.lblInsertScript.Text = "Insert Script";
            this.lblInsertUpdate.Location = new Point(1, 374);
            this.lblInsertUpdate.Name = "lblInsertUpdate";
            this.lblInsertUpdate.Size = new Size(112, 16);
            this.lblInsertUpdate.TabIndex = 21;
            this.lblInsertUpdate.Text = "Insert/Update Script";
            this.grdRec.DataMember = "";
            this.grdRec.HeaderForeColor = SystemColors.ControlText;
            this.grdRec.Location = new Point(6, 141);
            this.grdRec.Name = "grdRec";
            this.grdRec.Size = new Size(796, 122);
            this.grdRec.TabIndex = 16;
            this.cmdGenScript.Location = new Point(728, 264);
            this.cmdGenScript.Name = "cmdGenScript";
            this.cmdGenScript.Size = new Size(72, 24);
            this.cmdGenScript.TabIndex = 19;
            this.cmdGenScript.Text = "&Gen. Script";
            this.cmdGenScript.Click += new EventHandler(this.cmdGenScript_Click);
            this.cmdGetRec.Location = new Point(730, 118);
            this.cmdGetRec.Name = "cmdGetRec";
            this.cmdGetRec.Size = new Size(72, 24);
            this.cmdGetRec.TabIndex = 15;
            this.cmdGetRec.Text = "Get &Record";
            this.cmdGetRec.Click += new EventHandler(this.cmdGetRec_Click);
            this.chkInsertWithCheck.Checked = true;
            this.chkInsertWithCheck.CheckState = CheckState.Checked;
            this.chkInsertWithCheck.Location = new Point(120, 269);
            this.chkInsertWithCheck.Name = "chkInsertWithCheck";
            this.chkInsertWithCheck.Size = new Size(432, 16);
            this.chkInsertWithCheck.TabIndex = 18;
            this.chkInsertWithCheck.Text = "Insert with Check (eg. if not found then insert)";
            this.txtSelectStatement.Location = new Point(17, 510);
            this.txtSelectStatement.Multiline = true;
            this.txtSelectStatement.Name = "txtSelectStatement";
            this.txtSelectStatement.ScrollBars = ScrollBars.Both;
            this.txtSelectStatement.Size = new Size(790, 65);
            this.txtSelectStatement.TabIndex = 24;
            this.label2.Location = new Point(8, 491);
            this.label2.Name = "label2";
            this.label2.Size = new Size(188, 16);
            this.label2.TabIndex = 23;
            this.label2.Text = "Select Statement with Values";
            this.rbOracle.AutoSize = true;
            this.rbOracle.Location = new Point(82, 12);
            this.rbOracle.Name = "rbOracle";
            this.rbOracle.Size = new Size(56, 17);
            this.rbOracle.TabIndex = 2;
            this.rbOracle.TabStop = true;
            this.rbOracle.Text = "&Oracle";
            this.rbOracle.UseVisualStyleBackColor = true;
            this.rbOracle.CheckedChanged += new EventHandler(this.rbOracle_CheckedChanged);
            this.rbSqlSer.AutoSize = true;
            this.rbSqlSer.Location = new Point(6, 12);
            this.rbSqlSer.Name = "rbSqlSer";
            this.rbSqlSer.Size = new Size(74, 17);
            this.rbSqlSer.TabIndex = 1;
            this.rbSqlSer.TabStop = true;
            this.rbSqlSer.Text = "&Sql Server";
            this.rbSqlSer.UseVisualStyleBackColor = true;
            this.rbSqlSer.CheckedChanged += new EventHandler(this.rbSqlSer_CheckedChanged);
            this.cmdExit.DialogResult = DialogResult.Cancel;
            this.cmdExit.Location = new Point(730, 581);
            this.cmdExit.Name = "cmdExit";
            this.cmdExit.Size = new Size(72, 24);
            this.cmdExit.TabIndex = 25;
            this.cmdExit.Text = "E&xit";
            this.cmdExit.Click += new EventHandler(this.cmdExit_Click);
            this.lblRecords.Location = new Point(8, 124);
            this.lblRecords.Name = "lblRecords";
            this.lblRecords.Size = new Size(88, 16);
            this.lblRecords.TabIndex = 26;
            this.lblRecords.Text = "Records:";
            this.button1.Location = new Point(538, 264);
            this.button1.Name = "button1";
            this.button1.Size = new Size(130, 23);
            this.button1.TabIndex = 27;
            this.button1.Text = "WriteXml";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.Location = new Point(175, -3);
            this.button2.Name = "button2";
            this.button2.Size = new Size(79, 37);
            this.button2.TabIndex = 28;
            this.button2.Text = "Connection";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            base.AcceptButton = this.cmdGenScript;
            base.AutoScaleBaseSize = new Size(5, 13);
            base.CancelButton = this.cmdExit;
            base.ClientSize = new Size(804, 606);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.lblRecords);
            base.Controls.Add(this.cmdExit);
            base.Controls.Add(this.rbOracle);
            base.Controls.Add(this.rbSqlSer);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.txtSelectStatement);
            base.Controls.Add(this.chkInsertWithCheck);
            base.Controls.Add(this.cmdGetRec);
            base.Controls.Add(this.cmdGenScript);
            base.Controls.Add(this.grdRec);
            base.Controls.Add(this.txtInsertUpdate);
            base.Controls.Add(this.txtInsertScript);
            base.Controls.Add(this.txtfilterCondi);
            base.Controls.Add(this.lblTableName);
            base.Controls.Add(this.txtTableName);
            base.Controls.Add(this.txtPassword);
            base.Controls.Add(this.txtUserName);
            base.Controls.Add(this.txtDatabase);
            base.Controls.Add(this.txtServer);
            base.Controls.Add(this.lblDatabase);
            base.Controls.Add(this.lblServer);
            base.Controls.Add(this.label6);
            base.Controls.Add(this.label7);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.lblFilterCondi);
            base.Controls.Add(this.lblInsertScript);
            base.Controls.Add(this.lblInsertUpdate);
            base.Name = "RecScript";
            this.Text = "XmlToDatabase";
            base.Load += new EventHandler(this.RecScript_Load);
            this.grdRec.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void lblStatus_Click(object sender, EventArgs e)
        {
        }

        private void RecScript_Load(object sender, EventArgs e)
        {
        }

        private void rbOracle_CheckedChanged(object sender, EventArgs e)
        {
            // Acts only when the option becomes checked, and unchecking it restores nothing. The
            // database box is cleared and disabled, and the server, login and password boxes get
            // fixed defaults.
            if (this.rbOracle.Checked)
            {
                this.rbSqlSer.Checked = false;
                this.txtDatabase.Enabled = false;
                this.txtDatabase.Text = string.Empty;
                this.lblDatabase.Enabled = false;
                this.lblServer.Text = "Data Source";
                this.txtServer.Text = "127.0.0.1";
                this.txtUserName.Text = "SYSTEM";
                this.txtPassword.Text = "<password>";
            }
        }

        private void rbSqlSer_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void txtfilterCondi_Enter(object sender, EventArgs e)
        {
            // Sending END on focus moves the caret past the text that txtTableName_TextChanged
            // prefilled, so typing continues after it.
            SendKeys.Send("{END}");
        }

        private void txtTableName_TextChanged(object sender, EventArgs e)
        {
            // Runs on every change to the table name and replaces the whole filter, so any filter
            // typed earlier is lost. For example, typing Customer leaves CustomerId=''.
            this.txtfilterCondi.Text = this.txtTableName.Text.ToString().Trim() + "Id=''";
        }
    }
}
