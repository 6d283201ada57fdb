/*
 * A Windows form that copies master data between databases through an XML file, in one of two
 * modes set by the processType string. In "GET" mode, "Create XML" builds a connection string from
 * the server boxes, runs one SELECT per master table into a single DataSet and writes that DataSet
 * to the XML path. In "PUT" mode, "Update XML" instead hands an existing XML file to
 * DbProcessDataHelper.dsInsert and then rebuilds two trees. The process-type list ("MSD" or
 * "PMSD") decides both which tables getUsrMastData reads and which filter controls
 * initialiseFilterObj shows. The same filter controls are read again when the SQL is built.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using DataAccess;
using System.Xml;
using System.IO;


namespace dbprocessUI
{
	/// <summary>
	/// Export-or-import form; the mode is fixed at construction and read again by
	/// initialiseFilterObj and cmdBrowser_Click.
	/// </summary>
	public class UserMasterData : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.TextBox txtXmlFile;
      
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.TextBox txtSourceLocId;
        private System.Windows.Forms.TextBox txtDestiLocId;
        private System.Windows.Forms.Label lblSourceLoc;
        private System.Windows.Forms.Label lblDestiLoc;
        private System.Windows.Forms.TextBox txtDestiPwd;
        private System.Windows.Forms.TextBox txtDestiUsr;
        private System.Windows.Forms.TextBox txtDestiDb;
        private System.Windows.Forms.TextBox txtDestiServer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblDatabase;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button cmdCreateXml;
        private System.Windows.Forms.Button cmdUdateXml;
        private System.Windows.Forms.Label lblXmlFile;
        private System.Windows.Forms.CheckBox chkExcludeParty;
        private System.Windows.Forms.CheckBox chkExcludeVoBilltypeREc;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblProcesstype;
        private System.Windows.Forms.ListBox lstProcesstype;
        private System.Windows.Forms.CheckBox chkIsAllSourceLoc;
        private System.Windows.Forms.Button cmdBrowser;
        private System.Windows.Forms.RadioButton rbOracle;
        private System.Windows.Forms.RadioButton rbSqlSer;

        /// <summary>
        /// "GET" unless the second constructor passes another value; "PUT" switches the form to
        /// import, and any other value matches neither branch in the constructor or in
        /// cmdBrowser_Click.
        /// </summary>
        string processType = "GET";
        private System.Windows.Forms.Label lblDateRange;
        private System.Windows.Forms.DateTimePicker dtpFdt;
        private System.Windows.Forms.CheckBox chkIsIncludeItmastRec;

        /// <summary>
        /// Leaves processType at "GET"; the process-type list is still filled later by
        /// UserMasterData_Load.
        /// </summary>
        public UserMasterData()
		{
			InitializeComponent();
        }

		/// <summary>
		/// In "PUT" mode, hides the export controls and shows the import button before the list is
		/// filled, so initialiseFilterObj sees the final mode.
		/// </summary>
		public UserMasterData(string processTypePara)
		{
			InitializeComponent();
            processType = processTypePara;
            if(processType == "PUT")
            {
                lblSourceLoc.Visible=false;
                lblDestiLoc.Visible=false;
                txtDestiLocId.Visible = false;	
                txtSourceLocId.Visible = false;
                cmdCreateXml.Visible = false;
                chkExcludeParty.Visible = false;
                chkExcludeVoBilltypeREc.Visible = false;
                cmdUdateXml.Visible=true ;	
                this.Text = "Update User Master XML Data ";
                lblXmlFile.Text = "Xml file name (eg. D:\\teltevia\\file\\#HtoBV.xml) ";
            }

            if (processType == "GET")
            {
                // The source ID starts disabled because "All" starts checked.
                // chkIsAllSourceLoc_CheckedChanged re-enables it when "All" is cleared.
                txtSourceLocId.Enabled =false;
            }


            // Binding the list runs initialiseFilterObj, which dereferences SelectedValue, so the
            // list must already have a selected row; UserMasterData_Load calls this again and
            // rebinds the list.
            fillProcessType();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
            this.cmdClose = new System.Windows.Forms.Button();
            this.txtXmlFile = new System.Windows.Forms.TextBox();
            this.lblXmlFile = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.cmdCreateXml = new System.Windows.Forms.Button();
            this.txtSourceLocId = new System.Windows.Forms.TextBox();
            this.txtDestiLocId = new System.Windows.Forms.TextBox();
            this.lblSourceLoc = new System.Windows.Forms.Label();
            this.lblDestiLoc = new System.Windows.Forms.Label();
            this.txtDestiPwd = new System.Windows.Forms.TextBox();
            this.txtDestiUsr = new System.Windows.Forms.TextBox();
            this.txtDestiDb = new System.Windows.Forms.TextBox();
            this.txtDestiServer = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.lblServer = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.cmdUdateXml = new System.Windows.Forms.Button();
            this.chkExcludeParty = new System.Windows.Forms.CheckBox();
            this.chkExcludeVoBilltypeREc = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblProcesstype = new System.Windows.Forms.Label();
            this.lstProcesstype = new System.Windows.Forms.ListBox();
            this.chkIsAllSourceLoc = new System.Windows.Forms.CheckBox();
            this.cmdBrowser = new System.Windows.Forms.Button();
            this.rbOracle = new System.Windows.Forms.RadioButton();
            this.rbSqlSer = new System.Windows.Forms.RadioButton();
            this.lblDateRange = new System.Windows.Forms.Label();
            this.dtpFdt = new System.Windows.Forms.DateTimePicker();
            this.chkIsIncludeItmastRec = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cmdClose
            // 
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.Location = new System.Drawing.Point(374, 344);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(96, 32);
            this.cmdClose.TabIndex = 17;
            this.cmdClose.Text = "E&xit";
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // txtXmlFile
            // 
            this.txtXmlFile.Location = new System.Drawing.Point(11, 312);
            this.txtXmlFile.Name = "txtXmlFile";
            this.txtXmlFile.Size = new System.Drawing.Size(472, 20);
            this.txtXmlFile.TabIndex = 14;
            // 
            // lblXmlFile
            // 
            this.lblXmlFile.Location = new System.Drawing.Point(16, 288);
            this.lblXmlFile.Name = "lblXmlFile";
            this.lblXmlFile.Size = new System.Drawing.Size(472, 16);
            this.lblXmlFile.TabIndex = 13;
            this.lblXmlFile.Text = "&Xml Filename With Path for User Master Data ";
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(48, 336);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(176, 16);
            this.lblStatus.TabIndex = 31;
            // 
            // cmdCreateXml
            // 
            this.cmdCreateXml.Location = new System.Drawing.Point(262, 344);
            this.cmdCreateXml.Name = "cmdCreateXml";
            this.cmdCreateXml.Size = new System.Drawing.Size(80, 32);
            this.cmdCreateXml.TabIndex = 16;
            this.cmdCreateXml.Text = "&Create XML";
            this.cmdCreateXml.Click += new System.EventHandler(this.button1_Click);
            // 
            // txtSourceLocId
            // 
            this.txtSourceLocId.Enabled = false;
            this.txtSourceLocId.Location = new System.Drawing.Point(112, 152);
            this.txtSourceLocId.Name = "txtSourceLocId";
            this.txtSourceLocId.Size = new System.Drawing.Size(96, 20);
            this.txtSourceLocId.TabIndex = 10;
            this.txtSourceLocId.Text = Common.Settings.companyInfo.hoLocID;
            this.txtSourceLocId.Visible = false;
            this.txtSourceLocId.Validating += new System.ComponentModel.CancelEventHandler(this.txtSourceLocId_Validating);


            // 
            // txtDestiLocId
            // 
            this.txtDestiLocId.Location = new System.Drawing.Point(112, 176);
            this.txtDestiLocId.Name = "txtDestiLocId";
            this.txtDestiLocId.Size = new System.Drawing.Size(152, 20);
            this.txtDestiLocId.TabIndex = 12;
            this.txtDestiLocId.Visible = false;
            this.txtDestiLocId.Validating += new System.ComponentModel.CancelEventHandler(this.txtDestiLocId_Validating);
            // 
            // lblSourceLoc
            // 
            this.lblSourceLoc.Location = new System.Drawing.Point(24, 152);
            this.lblSourceLoc.Name = "lblSourceLoc";
            this.lblSourceLoc.Size = new System.Drawing.Size(88, 16);
            this.lblSourceLoc.TabIndex = 9;
            this.lblSourceLoc.Text = "Source LocId :";
            this.lblSourceLoc.Visible = false;
            // 
            // lblDestiLoc
            // 
            this.lblDestiLoc.Location = new System.Drawing.Point(24, 176);
            this.lblDestiLoc.Name = "lblDestiLoc";
            this.lblDestiLoc.Size = new System.Drawing.Size(72, 16);
            this.lblDestiLoc.TabIndex = 11;
            this.lblDestiLoc.Text = "Desti LocId :";
            this.lblDestiLoc.Visible = false;
            // 
            // txtDestiPwd
            // 
            this.txtDestiPwd.Location = new System.Drawing.Point(352, 124);
            this.txtDestiPwd.Name = "txtDestiPwd";
            this.txtDestiPwd.PasswordChar = '*';
            this.txtDestiPwd.Size = new System.Drawing.Size(166, 20);
            this.txtDestiPwd.TabIndex = 8;
            this.txtDestiPwd.Text = "sa";
            // 
            // txtDestiUsr
            // 
            this.txtDestiUsr.Location = new System.Drawing.Point(352, 100);
            this.txtDestiUsr.Name = "txtDestiUsr";
            this.txtDestiUsr.Size = new System.Drawing.Size(166, 20);
            this.txtDestiUsr.TabIndex = 6;
            this.txtDestiUsr.Text = "sa";
            // 
            // txtDestiDb
            // 
            this.txtDestiDb.Location = new System.Drawing.Point(352, 76);
            this.txtDestiDb.Name = "txtDestiDb";
            this.txtDestiDb.Size = new System.Drawing.Size(166, 20);
            this.txtDestiDb.TabIndex = 4;	
            // 
            // txtDestiServer
            // 
            this.txtDestiServer.Location = new System.Drawing.Point(352, 52);
            this.txtDestiServer.Name = "txtDestiServer";
            this.txtDestiServer.Size = new System.Drawing.Size(166, 20);
            this.txtDestiServer.TabIndex = 2;
            this.txtDestiServer.Text = "(local)";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(248, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(144, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Customer &DataBase :";
            // 
            // lblDatabase
            // 
            this.lblDatabase.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDatabase.Location = new System.Drawing.Point(264, 76);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(80, 16);
            this.lblDatabase.TabIndex = 3;
            this.lblDatabase.Text = "Database";
            // 
            // lblServer
            // 
            this.lblServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServer.Location = new System.Drawing.Point(264, 52);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(82, 16);
            this.lblServer.TabIndex = 1;
            this.lblServer.Text = "Server";

            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(264, 100);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(80, 16);
            this.label6.TabIndex = 5;
            this.label6.Text = "LogIn";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(264, 124);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(80, 16);
            this.label7.TabIndex = 7;
            this.label7.Text = "Password";
            // 
            // cmdUdateXml
            // 
            this.cmdUdateXml.Location = new System.Drawing.Point(19, 344);
            this.cmdUdateXml.Name = "cmdUdateXml";
            this.cmdUdateXml.Size = new System.Drawing.Size(226, 32);
            this.cmdUdateXml.TabIndex = 15;
            this.cmdUdateXml.Text = "&Update XML (Action : Insert if not found )";
            this.cmdUdateXml.Visible = false;
            this.cmdUdateXml.Click += new System.EventHandler(this.cmdUdateXml_Click);
            // 
            // chkExcludeParty
            // 
            this.chkExcludeParty.Location = new System.Drawing.Point(288, 152);
            this.chkExcludeParty.Name = "chkExcludeParty";
            this.chkExcludeParty.Size = new System.Drawing.Size(192, 16);
            this.chkExcludeParty.TabIndex = 32;
            this.chkExcludeParty.Text = "Exclude Control/Sub Accounts";
            this.chkExcludeParty.Visible = false;
            // 
            // chkExcludeVoBilltypeREc
            // 
            this.chkExcludeVoBilltypeREc.Location = new System.Drawing.Point(288, 176);
            this.chkExcludeVoBilltypeREc.Name = "chkExcludeVoBilltypeREc";
            this.chkExcludeVoBilltypeREc.Size = new System.Drawing.Size(216, 16);
            this.chkExcludeVoBilltypeREc.TabIndex = 33;
            this.chkExcludeVoBilltypeREc.Text = "Exclude Voucher Billtype  Records";
            this.chkExcludeVoBilltypeREc.Visible = false;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(8, 128);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(144, 16);
            this.label2.TabIndex = 35;
            this.label2.Text = "&Filteration :";
            // 
            // lblProcesstype
            // 
            this.lblProcesstype.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProcesstype.Location = new System.Drawing.Point(8, 0);
            this.lblProcesstype.Name = "lblProcesstype";
            this.lblProcesstype.Size = new System.Drawing.Size(120, 16);
            this.lblProcesstype.TabIndex = 36;
            this.lblProcesstype.Text = "&Process Type :";
            // 
            // lstProcesstype
            // 
            this.lstProcesstype.Location = new System.Drawing.Point(16, 24);
            this.lstProcesstype.Name = "lstProcesstype";
            this.lstProcesstype.Size = new System.Drawing.Size(232, 95);
            this.lstProcesstype.TabIndex = 37;
            this.lstProcesstype.SelectedIndexChanged += new System.EventHandler(this.lstProcesstype_SelectedIndexChanged);
            // 
            // chkIsAllSourceLoc
            // 
            this.chkIsAllSourceLoc.Checked = true;
            this.chkIsAllSourceLoc.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIsAllSourceLoc.Location = new System.Drawing.Point(220, 153);
            this.chkIsAllSourceLoc.Name = "chkIsAllSourceLoc";
            this.chkIsAllSourceLoc.Size = new System.Drawing.Size(44, 19);
            this.chkIsAllSourceLoc.TabIndex = 38;
            this.chkIsAllSourceLoc.Text = "All ";
            this.chkIsAllSourceLoc.CheckedChanged += new System.EventHandler(this.chkIsAllSourceLoc_CheckedChanged);
            // 
            // cmdBrowser
            // 
            this.cmdBrowser.Location = new System.Drawing.Point(486, 310);
            this.cmdBrowser.Name = "cmdBrowser";
            this.cmdBrowser.Size = new System.Drawing.Size(32, 24);
            this.cmdBrowser.TabIndex = 39;
            this.cmdBrowser.Text = "...";
            this.cmdBrowser.Click += new System.EventHandler(this.cmdBrowser_Click);
            // 
            // rbOracle
            // 
            this.rbOracle.AutoSize = true;
            this.rbOracle.Location = new System.Drawing.Point(343, 32);
            this.rbOracle.Name = "rbOracle";
            this.rbOracle.Size = new System.Drawing.Size(56, 17);
            this.rbOracle.TabIndex = 56;
            this.rbOracle.TabStop = true;
            this.rbOracle.Text = "&Oracle";
            this.rbOracle.UseVisualStyleBackColor = true;
            this.rbOracle.CheckedChanged += new System.EventHandler(this.rbOracle_CheckedChanged);
            // 
            // rbSqlSer
            // 
            this.rbSqlSer.AutoSize = true;
            this.rbSqlSer.Location = new System.Drawing.Point(267, 32);
            this.rbSqlSer.Name = "rbSqlSer";
            this.rbSqlSer.Size = new System.Drawing.Size(74, 17);
            this.rbSqlSer.TabIndex = 55;
            this.rbSqlSer.TabStop = true;
            this.rbSqlSer.Text = "&Sql Server";
            this.rbSqlSer.UseVisualStyleBackColor = true;
            this.rbSqlSer.CheckedChanged += new System.EventHandler(this.rbSqlSer_CheckedChanged);
            // 
            // lblDateRange
            // 
            this.lblDateRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblDateRange.Location = new System.Drawing.Point(309, 215);
            this.lblDateRange.Name = "lblDateRange";
            this.lblDateRange.Size = new System.Drawing.Size(245, 17);
            this.lblDateRange.TabIndex = 58;
            this.lblDateRange.Text = "Fetch Record Update  From :";
            this.lblDateRange.Visible = false;
            // 
            // dtpFdt
            // 
            this.dtpFdt.CustomFormat = "dd/MM/yyyy hh:mm:ss tt";
            this.dtpFdt.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFdt.Location = new System.Drawing.Point(312, 235);
            this.dtpFdt.Name = "dtpFdt";
            this.dtpFdt.Size = new System.Drawing.Size(200, 20);
            this.dtpFdt.TabIndex = 57;
            this.dtpFdt.Value = new System.DateTime(2000, 1, 1, 10, 32, 0, 0);
            this.dtpFdt.Visible = false;
            // 
            // chkIsIncludeItmastRec
            // 
            this.chkIsIncludeItmastRec.Checked = true;
            this.chkIsIncludeItmastRec.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIsIncludeItmastRec.Location = new System.Drawing.Point(288, 198);
            this.chkIsIncludeItmastRec.Name = "chkIsIncludeItmastRec";
            this.chkIsIncludeItmastRec.Size = new System.Drawing.Size(192, 16);
            this.chkIsIncludeItmastRec.TabIndex = 60;
            this.chkIsIncludeItmastRec.Text = "Include Itmast Records ";
            this.chkIsIncludeItmastRec.Visible = false;
            this.chkIsIncludeItmastRec.CheckedChanged += new System.EventHandler(this.chkIsIncludeItmastRec_CheckedChanged);
            // 
            // UserMasterData
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cmdClose;
            this.ClientSize = new System.Drawing.Size(551, 381);
            this.Controls.Add(this.chkIsIncludeItmastRec);
            this.Controls.Add(this.lblDateRange);
            this.Controls.Add(this.dtpFdt);
            this.Controls.Add(this.rbOracle);
            this.Controls.Add(this.rbSqlSer);
            this.Controls.Add(this.cmdBrowser);
            this.Controls.Add(this.chkIsAllSourceLoc);
            this.Controls.Add(this.lstProcesstype);
            this.Controls.Add(this.lblProcesstype);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.chkExcludeVoBilltypeREc);
            this.Controls.Add(this.chkExcludeParty);
            this.Controls.Add(this.cmdUdateXml);
            this.Controls.Add(this.cmdCreateXml);
            this.Controls.Add(this.txtDestiPwd);
            this.Controls.Add(this.txtDestiUsr);
            this.Controls.Add(this.txtDestiDb);
            this.Controls.Add(this.txtDestiServer);
            this.Controls.Add(this.lblDatabase);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtXmlFile);
            this.Controls.Add(this.lblSourceLoc);
            this.Controls.Add(this.txtDestiLocId);
            this.Controls.Add(this.txtSourceLocId);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.lblXmlFile);
            this.Controls.Add(this.lblDestiLoc);
            this.Controls.Add(this.label1);
            this.Name = "UserMasterData";
            this.Text = "Fetch User Master Data for  installation for next loction";
            this.Load += new System.EventHandler(this.UserMasterData_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
        /// <summary>
        /// Builds a SQL Server style string from the four boxes, for example " Server = srv;UID =
        /// u;PWD = p;database = d;persist security info=True;Timeout=1000". When Oracle is selected
        /// it is replaced by a Data Source/User ID/Password string with no database part, which
        /// matches rbOracle_CheckedChanged disabling and clearing the database box.
        /// </summary>
        string getConString()
        {
            string strCon =  @" Server = " + txtDestiServer.Text + ";UID = " + txtDestiUsr.Text + ";PWD = " + txtDestiPwd.Text + ";database = " + txtDestiDb.Text + ";persist security info=True;Timeout=1000";
            if(rbOracle.Checked)
            {
                strCon= "Data Source="+txtDestiServer.Text.ToString()+"; Persist Security Info=True;User ID="+txtDestiUsr.Text.ToString()+";Password="+txtDestiPwd.Text.ToString()+"";
            }
            return strCon;
        }






        private void cmdClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Export handler: reads the selected process code, checks the connection string, fills the
        /// DataSet and writes it to the path in the XML box.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            string strProcessType =lstProcesstype.SelectedValue.ToString() ;
            DbProcessHelper helper = new DbProcessHelper();
			DbProcessDataHelper dataHelper = new DbProcessDataHelper();

            // If the helper rejects the connection string, the handler returns here without
            // building or writing anything.
            if (!dataHelper.isValidConString(getConString()))
            {
                return;
            }

            // getConString is evaluated again, so it reads the same text boxes as the check above.
            DataSet dtsView = getUsrMastData(getConString(),strProcessType);
            DbProcessUIHelper.dsToXml(dtsView, txtXmlFile.Text.ToString());

            MessageBox.Show(" Process is Over ");

        }

        /// <summary>
        /// Returns a DataSet with one table per source table, filled by
        /// dataHelper.fillDataToDsByTbl from SQL assembled here. Any process code other than "MSD"
        /// or "PMSD" returns an empty DataSet.
        /// </summary>
        DataSet getUsrMastData(string strCon, string strProcessType)
        {
            DataSet dtsView = new DataSet();
            DbProcessHelper helper = new DbProcessHelper();
            string strSql;
			DbProcessDataHelper dataHelper = new DbProcessDataHelper();
			string strFieldList ;
			// Single quotes are doubled so that each id can sit inside a quoted SQL literal; for
			// example O'K becomes O''K.
			string strOldPhId = txtSourceLocId.Text.ToString().Replace("'", "''");
			string strNewPhId = txtDestiLocId.Text.ToString().Replace("'", "''");
            string sourceTable, strCondi;
            DataRow dr;
            string strLocCondi;
            bool isItmastRec = chkIsIncludeItmastRec.Checked;

            // The date criterion is one day before the picker value, so a picker time on day D at
            // 10:00 selects itmast rows edited from day D-1 at 10:00 onward.
            DateTime dtmFDtCri =  dtpFdt.Value.AddDays(-1);
            string strFDtCri = Common.Utility.CleanDate(dtmFDtCri.ToString());

		
            // With "All" cleared, every MSD where-clause gets " and  locid= 'X'" for source id X.
            // With "All" checked, a single space is used, so there is no location filter and the
            // source id box is ignored.
            if(!chkIsAllSourceLoc.Checked)
            {
                strLocCondi =" and  locid= '" + strOldPhId +"'" ;
            }
            else
            {
                strLocCondi =" ";
            }





            DataSet dsTblList = new DataSet();
            


            // Master data: every exported row is re-stamped with the destination location id in
            // place of its own phid.
            if (strProcessType == "MSD")
            {
                #region Master data
                // First table group. buildTableListDs returns only the tables in this list that
                // its metadata knows, so a missing table is skipped silently.
                string strLifeTableLst = " 'acmast','partymast', 'itmast','itsub','makemast','configmast', 'pipedim','pipegauge','pipeproduct','pipesize','placemast', 'rolemast','ruleset','stockbook','stockbookact','tranno','Unit',   'Region','zonal','lockind','userconfig'" ;

                dsTblList = dataHelper.buildTableListDs(" tblname in (" + strLifeTableLst +") ");
                for(int j= 0; j < dsTblList.Tables[0].Rows.Count; ++j)
                {

                    dr = dsTblList.Tables[0].Rows[j];
                    sourceTable = dr["tblname"].ToString().Trim();
                   
                    // The columns dno, phid, uid, aid and ucid are left out of the field list and
                    // re-added below as constants: destination id as Phid, '#ADMIN' as UID, and
                    // null UCID and Aid.
                    strFieldList = dataHelper.getFieldListByCondi(" tblname ='" + sourceTable +  "' and name not in('dno','phid','uid','aid','ucid') ");
                    strSql  = " select " + strFieldList + ", '" +  strNewPhId +"' as Phid,'#ADMIN' as UID, null as UCID,null as Aid from " + sourceTable +" ";
                    // Rows whose key starts with '#' are skipped; for example, acmast gives "where
                    // acmastID not like '#%'".
                    strCondi = " where " +  sourceTable + "ID not like '#%'  " + strLocCondi ;
                    // For party-related tables this adds a predicate from excludePartyCondi; for
                    // all other tables it adds an empty string.
                    if(chkExcludeParty.Checked)
                    {
                        strCondi = strCondi + excludePartyCondi(sourceTable); ;
                    }
				    strSql += strCondi;
 				
                    dataHelper.fillDataToDsByTbl(sourceTable,strSql, dtsView);
                    }

                // Second group: only dno and phid are dropped, so UID, UCID and Aid keep their
                // source values and only PhId is replaced.
                strLifeTableLst = " 'Acmem','address','kacmast','configdet','itunit','Acnosec','billtypeset','termmast','tradeconfig','vatitclass','userconfigdet','billmeta'" ;
                

                dsTblList = dataHelper.buildTableListDs("  tblname in (" + strLifeTableLst +") ");
                for(int j= 0; j < dsTblList.Tables[0].Rows.Count; ++j)
                {
                    dr = dsTblList.Tables[0].Rows[j];
                    sourceTable = dr["tblname"].ToString().Trim();

                    strFieldList  = dataHelper.getFieldListByCondi(" tblname ='" + sourceTable +  "' and name not in('dno','phid') ");
                    strSql  = " select " + strFieldList + ", '" +  strNewPhId +"' as PhId  from " + sourceTable +" ";
                    strCondi = " where " +  sourceTable + "ID not like '#%'  " + strLocCondi ;
                    if(chkExcludeParty.Checked)
                    {
                        strCondi = strCondi + excludePartyCondi(sourceTable); ;
                    }
                    strSql += strCondi;
 				
                    dataHelper.fillDataToDsByTbl(sourceTable,strSql, dtsView);
                }

                bool exBillTypeRec = false;
                if(chkExcludeVoBilltypeREc.Checked)
                {
                    exBillTypeRec = true;
                }

                //===================== AllMast ============================================================
                
                    sourceTable = "AllMast";
                    // AllMast is stamped like the first group, with '#ADMIN' and null audit
                    // columns.
                    strFieldList = dataHelper.getFieldListByCondi(" tblname ='" + sourceTable +  "' and name not in('dno','phid','uid','aid','ucid') ");
                    strSql  = " select " + strFieldList + ", '" +  strNewPhId +"' as phId,'#ADMIN' as UID,null as UCID,null as Aid from " + sourceTable;

                    strSql += " where " +  sourceTable + "ID not like '#%'  " + strLocCondi ;
                    
                    // When the bill-type box is checked, AllMast ids that appear as
                    // voucherbilltype ids are excluded.
                    if(exBillTypeRec) {strSql = strSql + " and " + sourceTable + "ID not in (select voucherbilltypeid from voucherbilltype ) "; }
                    dataHelper.fillDataToDsByTbl(sourceTable,strSql, dtsView);
                
    

                //===================== User Mast ============================================================
                sourceTable = "UserM";
                strFieldList = dataHelper.getFieldListByCondi(" tblname ='" + sourceTable +  "' and name not in('dno','phid') ");
                strSql  = " select " + strFieldList + ", '" +  strNewPhId +"' as phId  from " + sourceTable +" ";
                // Only users that have a role are exported. UserM keeps its own uid, aid and ucid
                // columns.
                strCondi = " where " +  sourceTable + "ID not like '#%'  and rolemastid is not null " + strLocCondi ;
                strSql += strCondi;
 				
                dataHelper.fillDataToDsByTbl(sourceTable,strSql, dtsView);
            
                //===================== No ============================================================
                sourceTable = "NoMast";
                // Kept apart from strCondi because the same NoMast filter, including the bill-type
                // exclusion, is reused below to limit NoConfig and NoTran.
                string strCondiNoMast = "";
                strFieldList = dataHelper.getFieldListByCondi(" tblname ='" + sourceTable +  "' and name not in('dno','phid','uid','aid','ucid') ");
                strSql  = " select " + strFieldList + ", '" +  strNewPhId +"' as phId,'#ADMIN' as UID,null as UCID,null as Aid from " + sourceTable;
                strCondiNoMast = " where " +  sourceTable + "ID not like '#%' " + strLocCondi ;
                if(exBillTypeRec) {strCondiNoMast = strCondiNoMast + " and  " + sourceTable + "ID not in (select nomastid from voucherbilltype where nomastid is not null ) "; }
                strSql += strCondiNoMast;
 				
                dataHelper.fillDataToDsByTbl(sourceTable,strSql, dtsView);

                //=================== No Config =============================================================
                
                for(int lid = 1; lid <= 2; lid++)
                {
                    // Two passes with the same SQL shape: pass 1 reads NoConfig and pass 2 reads
                    // NoTran.
                    if(lid == 1)
                    {
                        sourceTable = "NoConfig";
                    }
                    if(lid == 2)
                    {
                        sourceTable = "NoTran";
                    }
                    strFieldList = dataHelper.getFieldListByCondi(" tblname ='" + sourceTable +  "' and name not in('dno','phid' ) ");
                    strSql  = " select " + strFieldList + ", '" +  strNewPhId +"' as phId from " + sourceTable ;
                    strCondi = " where " +  sourceTable + "ID not like '#%'  " + strLocCondi ;
                    
                    strSql += strCondi;
                    // Child rows are limited to NoMast ids that pass the NoMast filter, so no
                    // child is exported without its exported parent.
                    strSql = strSql + " and nomastid in ( select nomastid from nomast " + strCondiNoMast + " ) ";
                    dataHelper.fillDataToDsByTbl(sourceTable,strSql, dtsView);
                }
                //=================== LocSec =============================================================
                sourceTable = "locsec";
                strFieldList = dataHelper.getFieldListByCondi(" tblname ='" + sourceTable +  "' and name not in('dno','phid','uid','aid','ucid') ");
                strSql  = " select " + strFieldList + ", '" +  strNewPhId +"' as phId,'#ADMIN' as UID,null as UCID,null as Aid from " + sourceTable ;
                
                // "where 1=1" lets strLocCondi, which starts with " and", be appended as it is.
                // This table has no '#' key filter.
                strSql += " where 1=1 " + strLocCondi ;
                dataHelper.fillDataToDsByTbl(sourceTable,strSql, dtsView);
                
                //=================== LocuView =============================================================
                sourceTable = "locview";
                strFieldList = dataHelper.getFieldListByCondi(" tblname ='" + sourceTable +  "' and name not in('dno','phid' ) ");
                // Rows are chosen by locsecid equal to the destination id, not the source id, and
                // then narrowed by the location condition.
                strSql  = " select " + strFieldList + ", '" +  strNewPhId +"' as phId from " + sourceTable + " where   locsecid = '"+ strNewPhId +"'" + strLocCondi ;
                
                dataHelper.fillDataToDsByTbl(sourceTable,strSql, dtsView);

                //=================== LocRight =============================================================
                sourceTable = "locright";
                strFieldList = dataHelper.getFieldListByCondi(" tblname ='" + sourceTable +  "' and name not in('dno','phid' ) ");
                // Same selection rule as locview: locsecid must equal the destination id.
                strSql  = " select " + strFieldList + ", '" +  strNewPhId +"' as phId from " + sourceTable + " where  locsecid = '"+ strNewPhId +"'" + strLocCondi ;
                
                dataHelper.fillDataToDsByTbl(sourceTable,strSql, dtsView);

                #endregion Master data
            }


            // Item class masters: no location filter and no phid replacement, because phid is not
            // in the excluded list. Only rows with r=0 and keys not starting with '#' are read.
            if (strProcessType == "PMSD")
            {
                



                string strLifeTableLst = " 'PipeProduct','PipeSize',  'PipeGauge','PipeDim','MakeMast' " ;
                
                
                dsTblList = dataHelper.buildTableListDs(" tblname in (" + strLifeTableLst +") ");
                for(int j= 0; j < dsTblList.Tables[0].Rows.Count; ++j)
                {
                    dr = dsTblList.Tables[0].Rows[j];
                    sourceTable = dr["tblname"].ToString().Trim();
                    // Only dno and the audit columns are replaced, with '#ADMIN' as UID and nulls.
                    strFieldList = dataHelper.getFieldListByCondi(" tblname ='" + sourceTable +  "' and name not in('dno','uid','aid','ucid') ");
                    strSql  = " select " + strFieldList + ", '#ADMIN' as UID,null as UCID,null as Aid from " + sourceTable +" ";
                    strCondi = " where " +  sourceTable + "ID not like '#%' and r=0  " ;
                    strSql += strCondi;
 				
                    dataHelper.fillDataToDsByTbl(sourceTable,strSql, dtsView);
                }
                // itmast is added only when its box is checked, and only rows edited on or after
                // the date criterion are included.
                if(isItmastRec)
                {
                    sourceTable  = "itmast";
                    strFieldList = dataHelper.getFieldListByCondi(" tblname ='" + sourceTable +  "' and name not in('dno','uid','aid','ucid') ");
                    strSql  = " select " + strFieldList + ", '#ADMIN' as UID,null as UCID,null as Aid from " + sourceTable +" ";
                    strCondi = " where " +  sourceTable + "ID not like '#%' and r=0  ";
                    strCondi = strCondi + " and edt >= '" + strFDtCri.ToString() + "' ";
                    strSql += strCondi;
                    dataHelper.fillDataToDsByTbl(sourceTable,strSql, dtsView);
                }

            }

            // The DataSet may hold fewer tables than listed when a table is missing from the
            // metadata lists.
            return dtsView;
        }

        /// <summary>
        /// Import handler: checks the connection, checks that the file exists, inserts the file's
        /// data and then rebuilds the account tree before the general tree.
        /// </summary>
        private void cmdUdateXml_Click(object sender, System.EventArgs e)
        {
            DbProcessHelper helper = new DbProcessHelper();
			DbProcessDataHelper dataHelper = new DbProcessDataHelper();


            if (!dataHelper.isValidConString(getConString()))
            {
                return;
            }
            // A blank box or a folder path fails this test, so nothing is inserted.
            if(!System.IO.File.Exists(txtXmlFile.Text))
            {
                MessageBox.Show(" Process is terminalted !! \n Found Invalid xml file name ! Give file name with path and extension as .XML");
                return ;
 
            }
            // Both tree rebuilds run only after the insert call returns.
            dataHelper.dsInsert( txtXmlFile.Text);

            dataHelper.generateAcTree();
            dataHelper.generateAllTree();



            MessageBox.Show(" Update XML file process is over ");
        }

        /// <summary>
        /// Suggests an XML name only when the box is empty, both ids are filled in and the current
        /// directory starts with a drive letter, not '\'. For a current directory under C:, with
        /// source "A" and destination "B", the name is C: plus the fixed folder and "AtoB.xml". The
        /// source id is not trimmed; the destination id is.
        /// </summary>
        private void fillXmlFilename()
        {
            if(txtXmlFile.Text.ToString().Trim() == "" && txtSourceLocId.Text.ToString().Trim() !="" &&  txtDestiLocId.Text.ToString().Trim() !="" && Environment.CurrentDirectory.ToString().Substring(0,1)!= @"\")
            {
                txtXmlFile.Text = Environment.CurrentDirectory.ToString().Substring(0,1)+@":\TELTEVIA\FILE\" + txtSourceLocId.Text +"to" + txtDestiLocId.Text.Trim() + ".xml";
            }
        }

        /// <summary>
        /// Runs when focus leaves the source box, so the name appears once both ids are filled in.
        /// </summary>
        private void txtSourceLocId_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            fillXmlFilename();
        }

        /// <summary>
        /// Same trigger for the destination box; either order of entry works.
        /// </summary>
        private void txtDestiLocId_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            fillXmlFilename();
        }

        

        /// <summary>
        /// Picks the radio button from the default provider name, compared case-insensitively.
        /// Setting Checked fires the CheckedChanged handlers, which overwrite the server, user and
        /// password boxes. The process list is then rebuilt, which reapplies the filter visibility.
        /// </summary>
        private void UserMasterData_Load(object sender, System.EventArgs e)
        {
            if(DataAccess.DataBase.getDefaultProviderName().ToLower()== "system.data.oracleclient")
            {
                rbSqlSer.Checked = false;
                rbOracle.Checked = true;
            }
            else
            {
                rbSqlSer.Checked = true;
                rbOracle.Checked = false;
            }

            fillProcessType();

        }

        /// <summary>
        /// Returns an extra where-fragment for party exclusion; table names are matched after
        /// trimming and upper-casing.
        /// </summary>
        private string excludePartyCondi(string curTbl)
        {
            string condi = "";
            switch(curTbl.Trim().ToUpper())
            {
                case "ACMAST": 
                    // Accounts of type 3 are excluded from acmast, and the kacmast, deposit and
                    // loan cases use the same rule through acmastid.
                    condi = " and acmast.type<>3 ";
                    break;

                case "KACMAST": 
                    condi = " and kacmast.acmastid not in (select acmastid from acmast where type=3 ) ";
                    break;
                case "DEPOSIT": 
                    condi = " and deposit.acmastid not in (select acmastid from acmast where type=3 ) ";
                    break;

                case "LOAN": 
                    condi = " and loan.acmastid not in (select acmastid from acmast where type=3 ) ";
                    break;
                case "PARTYMAST": 
                    // "1<>1" is always false, so partymast, address and acmem export no rows while
                    // the box is checked.
                    condi = " and 1<>1 ";
                    break; 
                case "ADDRESS": 
                    condi = " and 1<>1 ";
                    break; 
                case "ACMEM": 
                    condi = " and 1<>1 ";
                    break; 
            }
            // Returns an empty string for any other table, which leaves the where-clause
            // unchanged.
            return condi;
        }

        /// <summary>
        /// Builds a two-row table whose Pid values "MSD" and "PMSD" are the codes compared in
        /// getUsrMastData and initialiseFilterObj. Name is only the display text.
        /// </summary>
        private void fillProcessType()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Pid");
            dt.Columns.Add("Name");

            DataRow row = dt.NewRow();
            row["Pid"] = "MSD";
            row["Name"] = "Master data";
            dt.Rows.Add(row);

            DataRow row2 = dt.NewRow();
            row2["Pid"] = "PMSD";
            row2["Name"] = "Item Class Master";
            dt.Rows.Add(row2);

            lstProcesstype.DisplayMember = "Name";
            lstProcesstype.ValueMember = "Pid";
            // DisplayMember and ValueMember are set before DataSource, so SelectedValue returns
            // the Pid string.
            lstProcesstype.DataSource = dt ;

            initialiseFilterObj();
        }


        /// <summary>
        /// Hides the date controls first and then shows the controls for the selected code. The
        /// "PUT" block runs last, so it hides the location controls even for "MSD"; it does not
        /// hide the itmast box or date picker shown for "PMSD".
        /// </summary>
        void initialiseFilterObj()
        {
            string strProcessType =lstProcesstype.SelectedValue.ToString() ;
            dtpFdt.Visible = false;
            chkIsIncludeItmastRec.Visible = false;
            lblDateRange.Visible = false;

            if (strProcessType == "MSD")
            {
                lblSourceLoc.Visible=true;
                lblDestiLoc.Visible=true;
                txtSourceLocId.Visible = true;
                txtDestiLocId.Visible = true;
                chkExcludeVoBilltypeREc.Visible=true;
                chkExcludeParty.Visible=true;
                chkIsAllSourceLoc.Visible = true;
            }
            if (strProcessType == "PMSD")
            {
                lblSourceLoc.Visible=false;
                lblDestiLoc.Visible=false;
                txtSourceLocId.Visible = false;
                txtDestiLocId.Visible = false;
                chkExcludeVoBilltypeREc.Visible=false;
                chkExcludeParty.Visible=false;
                chkIsAllSourceLoc.Visible = false;
                chkIsIncludeItmastRec.Visible = true;

                // The date picker is shown only while itmast rows are included, the same rule that
                // chkIsIncludeItmastRec_CheckedChanged applies.
                if(chkIsIncludeItmastRec.Checked)
                {
                    dtpFdt.Visible =true;
                    lblDateRange.Visible = true;
                }


            }
            if(processType == "PUT")
            {
                lblSourceLoc.Visible=false;
                lblDestiLoc.Visible=false;
                txtDestiLocId.Visible = false;	
                txtSourceLocId.Visible = false;
                cmdCreateXml.Visible = false;
                chkExcludeParty.Visible = false;
                chkExcludeVoBilltypeREc.Visible = false;
                cmdUdateXml.Visible=true ;
                chkIsAllSourceLoc.Visible = false;
            }

        }

        /// <summary>
        /// Changing the process type re-runs the visibility rules.
        /// </summary>
        private void lstProcesstype_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            initialiseFilterObj();
        }

        /// <summary>
        /// The source id box is editable only when "All" is cleared, which is the only case in
        /// which getUsrMastData uses it.
        /// </summary>
        private void chkIsAllSourceLoc_CheckedChanged(object sender, System.EventArgs e)
        {
            if(chkIsAllSourceLoc.Checked)
            {
                txtSourceLocId.Enabled = false;
            }
            else
            {
                txtSourceLocId.Enabled = true;
            }
        }

        /// <summary>
        /// "PUT" picks an existing XML file for import, while "GET" picks a folder and puts the
        /// folder path into the XML box. Both dialogs start under the current directory's drive
        /// letter.
        /// </summary>
        private void cmdBrowser_Click(object sender, System.EventArgs e)
        {
            if(processType == "PUT")
            {
                OpenFileDialog oDialog = new OpenFileDialog();

                oDialog.Multiselect = false;
                oDialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
                oDialog.DefaultExt="xml";
                oDialog.InitialDirectory =Environment.CurrentDirectory.ToString().Substring(0,1)+@":\TELTEVIA\FILE\" ;
                if (oDialog.ShowDialog() == DialogResult.OK)
                {
                    txtXmlFile.Text = 	oDialog.FileName;
                }
        
            }
            else  if(processType == "GET")
            {
                FolderBrowserDialog oDialog = new FolderBrowserDialog();
                oDialog.SelectedPath = Environment.CurrentDirectory.ToString().Substring(0,1)+@":\TELTEVIA\FILE\" ;
                if (oDialog.ShowDialog() ==  DialogResult.OK)
                {
                    txtXmlFile.Text = 	oDialog.SelectedPath; 
                }
            }


        }

        /// <summary>
        /// Selecting SQL Server re-enables the database box and resets the server, user and
        /// password boxes to default values, overwriting anything typed.
        /// </summary>
        private void rbSqlSer_CheckedChanged(object sender, System.EventArgs e)
        {
            if(rbSqlSer.Checked)
            {
                rbOracle.Checked= false;
                txtDestiDb.Enabled = true;
                lblDatabase.Enabled = true;
                lblServer.Text = "Server";
                txtDestiServer.Text = "(local)";
                txtDestiUsr.Text = "sa";
                txtDestiPwd.Text = "sa";

            }


        }

        /// <summary>
        /// Selecting Oracle clears and disables the database box, because the Oracle connection
        /// string has no database part, and resets the other boxes to Oracle defaults.
        /// </summary>
        private void rbOracle_CheckedChanged(object sender, System.EventArgs e)
        {
            if(rbOracle.Checked)
            {
                rbSqlSer.Checked= false;
                txtDestiDb.Enabled = false;
                txtDestiDb.Text = string.Empty;
                lblDatabase.Enabled = false;
                lblServer.Text = "Data Source";
                txtDestiServer.Text = "127.0.0.1"; 
                txtDestiUsr.Text = "SYSTEM";
                txtDestiPwd.Text = "sa";

            }
        }

        /// <summary>
        /// Keeps the date picker and its label shown exactly while itmast records are included.
        /// </summary>
        private void chkIsIncludeItmastRec_CheckedChanged(object sender, System.EventArgs e)
        {
            if(chkIsIncludeItmastRec.Checked)
            {
                dtpFdt.Visible = true;
                lblDateRange.Visible = true ;
            }
            else
            {
                dtpFdt.Visible = false;
                lblDateRange.Visible = false ;
            }
            
        }

	}
}
