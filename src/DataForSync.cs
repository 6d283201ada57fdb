/*
 * A Windows Forms dialog that moves sync data between a customer database and XML files, in one of
 * two modes chosen by a process-type string. In DB2DS mode it exports records for a date range to
 * an XML file; in DS2DB mode it reads such a file back into the database. getConString rebuilds
 * the connection string from the server, user, password and database text boxes and the SQL
 * Server/Oracle radio buttons on every database call, so edits to those boxes affect each later
 * query. On load the form picks the provider, sets From to the latest synced tdt and To to now,
 * and proposes a file name. Export checks the connection, the date order and the last sync date
 * before calling composeData. Import checks the file's SyncMast Tdt against the location's last
 * update, may apply the data, then regenerates the trees.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using DataAccess;

namespace dbprocessUI
{
	public class DataForSync : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cmdClose;
		/// <summary>
		/// Only the constructors and reinitializeObj change this. They compare it exactly with
		/// "DS2DB" and "DB2DS", so any other value leaves the designer layout as it is.
		/// </summary>
		private string processType="DS2DB";
		private System.Windows.Forms.TextBox txtXmlFile;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.TextBox txtSourceLocId;
		private System.Windows.Forms.Label lblSourceLoc;
		private System.Windows.Forms.TextBox txtDestiPwd;
		private System.Windows.Forms.TextBox txtDestiUsr;
		private System.Windows.Forms.TextBox txtDestiDb;
		private System.Windows.Forms.TextBox txtDestiServer;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblDatabase;
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button cmdCreateXml;
		private System.Windows.Forms.Button cmdUdateXml;
		private System.Windows.Forms.Label lblXmlFile;
		private System.Windows.Forms.Label lblFromDt;
		private System.Windows.Forms.Label lblLocation;
		private System.Windows.Forms.Label lblDateRange;
		private System.Windows.Forms.Label lbltodt;
		private System.Windows.Forms.Label lblFileName;
		private System.Windows.Forms.CheckBox chkIncludeBackLog;
		private System.Windows.Forms.DateTimePicker dtpTdt;
		private System.Windows.Forms.DateTimePicker dtpFdt;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.RadioButton rbOracle;
		private System.Windows.Forms.RadioButton rbSqlSer;

		/// <summary>
		/// Keeps the designer layout: Create XML shows and Update XML stays hidden, while
		/// processType keeps its field default.
		/// </summary>
		public DataForSync()
		{
			InitializeComponent();
		}
		public DataForSync(string processTypePara)
		{
			InitializeComponent();
			reinitializeObj(processTypePara);
		}
		/// <summary>
		/// Can be called again on an open form to switch mode. Settings that only the DS2DB branch
		/// makes (title, disabled pickers, hidden backlog box) are not undone by a later DB2DS
		/// call.
		/// </summary>
		public void reinitializeObj(string processTypePara)
		{
			processType = processTypePara;
			if (processType == "DS2DB")
			{
				txtSourceLocId.Visible=false;
				lblSourceLoc.Visible = false;
				lblLocation.Visible = false;
				cmdCreateXml.Visible = false;
				cmdUdateXml.Visible = true;
				
				this.Text = "Update XML Data ";
				// Import takes its date from the file's SyncMast row, so the pickers are only
				// shown in this mode.
				dtpFdt.Enabled = false ;dtpTdt.Enabled = false ;
				chkIncludeBackLog.Visible = false ;
			}
			if (processType == "DB2DS")
			{
				txtSourceLocId.Visible=false;
				lblSourceLoc.Visible = false ;
				lblLocation.Visible =false;
				cmdCreateXml.Visible = true;
				cmdUdateXml.Visible = false;
			}

		}
		/// <summary>
		/// Sets the mode buttons, title and backlog checkbox only. It neither hides the source
		/// location controls nor disables the date pickers, as reinitializeObj does.
		/// </summary>
		public DataForSync(string processTypePara , string paraServer , string paraUserId , string paraPassword , string paraDatabase , string paraFolder)
		{	
			InitializeComponent();
			processType = processTypePara;
			
			if(processType == "DS2DB")
			{
				cmdUdateXml.Visible = true;
				this.Text = "Update XML Data ";
                chkIncludeBackLog.Visible = false;
			}
			if(processType == "DB2DS")
			{
				cmdCreateXml.Visible = true;
			}
		}

		/// <summary>
		/// Disposes the designer container only when called from code, then lets the base form
		/// release its controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{  
			if( disposing )
				if(components != null)
					components.Dispose();
			
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			this.cmdClose = new System.Windows.Forms.Button();
			this.txtXmlFile = new System.Windows.Forms.TextBox();
			this.lblXmlFile = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.cmdCreateXml = new System.Windows.Forms.Button();
			this.txtSourceLocId = new System.Windows.Forms.TextBox();
			this.lblSourceLoc = new System.Windows.Forms.Label();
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
			this.lblFromDt = new System.Windows.Forms.Label();
			this.lblLocation = new System.Windows.Forms.Label();
			this.lblDateRange = new System.Windows.Forms.Label();
			this.lbltodt = new System.Windows.Forms.Label();
			this.lblFileName = new System.Windows.Forms.Label();
			this.chkIncludeBackLog = new System.Windows.Forms.CheckBox();
			this.dtpTdt = new System.Windows.Forms.DateTimePicker();
			this.dtpFdt = new System.Windows.Forms.DateTimePicker();
			this.button1 = new System.Windows.Forms.Button();
			this.rbOracle = new System.Windows.Forms.RadioButton();
			this.rbSqlSer = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// cmdClose
			// 
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.Location = new System.Drawing.Point(280, 8);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(96, 32);
			this.cmdClose.TabIndex = 17;
			this.cmdClose.Text = "&Close";
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// txtXmlFile
			// 
			this.txtXmlFile.Location = new System.Drawing.Point(112, 360);
			this.txtXmlFile.Name = "txtXmlFile";
			this.txtXmlFile.Size = new System.Drawing.Size(272, 20);
			this.txtXmlFile.TabIndex = 14;
			// 
			// lblXmlFile
			// 
			this.lblXmlFile.Location = new System.Drawing.Point(8, 336);
			this.lblXmlFile.Name = "lblXmlFile";
			this.lblXmlFile.Size = new System.Drawing.Size(240, 16);
			this.lblXmlFile.TabIndex = 13;
			this.lblXmlFile.Text = "XML File :";
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(0, 432);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(176, 16);
			this.lblStatus.TabIndex = 31;
			// 
			// cmdCreateXml
			// 
			this.cmdCreateXml.Location = new System.Drawing.Point(152, 8);
			this.cmdCreateXml.Name = "cmdCreateXml";
			this.cmdCreateXml.Size = new System.Drawing.Size(80, 32);
			this.cmdCreateXml.TabIndex = 16;
			this.cmdCreateXml.Text = "Create XML";
			this.cmdCreateXml.Click += new System.EventHandler(this.button1_Click);
			// 
			// txtSourceLocId
			// 
			this.txtSourceLocId.Location = new System.Drawing.Point(112, 208);
			this.txtSourceLocId.Name = "txtSourceLocId";
			this.txtSourceLocId.Size = new System.Drawing.Size(152, 20);
			this.txtSourceLocId.TabIndex = 10;
			this.txtSourceLocId.Text = Common.Settings.companyInfo.hoLocID;
			// 
			// lblSourceLoc
			// 
			this.lblSourceLoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
			this.lblSourceLoc.Location = new System.Drawing.Point(24, 208);
			this.lblSourceLoc.Name = "lblSourceLoc";
			this.lblSourceLoc.Size = new System.Drawing.Size(80, 16);
			this.lblSourceLoc.TabIndex = 9;
			this.lblSourceLoc.Text = "Source  :";
			// 
			// txtDestiPwd
			// 
			this.txtDestiPwd.Location = new System.Drawing.Point(112, 152);
			this.txtDestiPwd.Name = "txtDestiPwd";
			this.txtDestiPwd.PasswordChar = '*';
			this.txtDestiPwd.Size = new System.Drawing.Size(152, 20);
			this.txtDestiPwd.TabIndex = 8;
			this.txtDestiPwd.Text = "sa";
			// 
			// txtDestiUsr
			// 
			this.txtDestiUsr.Location = new System.Drawing.Point(112, 128);
			this.txtDestiUsr.Name = "txtDestiUsr";
			this.txtDestiUsr.Size = new System.Drawing.Size(152, 20);
			this.txtDestiUsr.TabIndex = 6;
			this.txtDestiUsr.Text = "sa";
			// 
			// txtDestiDb
			// 
			this.txtDestiDb.Location = new System.Drawing.Point(112, 104);
			this.txtDestiDb.Name = "txtDestiDb";
			this.txtDestiDb.Size = new System.Drawing.Size(152, 20);
			this.txtDestiDb.TabIndex = 4;
			this.txtDestiDb.Text = "jag";
			// 
			// txtDestiServer
			// 
			this.txtDestiServer.Location = new System.Drawing.Point(112, 80);
			this.txtDestiServer.Name = "txtDestiServer";
			this.txtDestiServer.Size = new System.Drawing.Size(222, 20);
			this.txtDestiServer.TabIndex = 2;
			this.txtDestiServer.Text = "dataserver";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(144, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Customer DataBase :";
			// 
			// lblDatabase
			// 
			this.lblDatabase.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDatabase.Location = new System.Drawing.Point(24, 104);
			this.lblDatabase.Name = "lblDatabase";
			this.lblDatabase.Size = new System.Drawing.Size(80, 16);
			this.lblDatabase.TabIndex = 3;
			this.lblDatabase.Text = "Database";
			// 
			// lblServer
			// 
			this.lblServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblServer.Location = new System.Drawing.Point(24, 80);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new System.Drawing.Size(82, 16);
			this.lblServer.TabIndex = 1;
			this.lblServer.Text = "Server";
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(24, 128);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(80, 16);
			this.label6.TabIndex = 5;
			this.label6.Text = "LogIn";
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label7.Location = new System.Drawing.Point(24, 152);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(80, 16);
			this.label7.TabIndex = 7;
			this.label7.Text = "Password";
			// 
			// cmdUdateXml
			// 
			this.cmdUdateXml.Location = new System.Drawing.Point(32, 8);
			this.cmdUdateXml.Name = "cmdUdateXml";
			this.cmdUdateXml.Size = new System.Drawing.Size(88, 32);
			this.cmdUdateXml.TabIndex = 15;
			this.cmdUdateXml.Text = "Update XML";
			this.cmdUdateXml.Visible = false;
			this.cmdUdateXml.Click += new System.EventHandler(this.cmdUdateXml_Click);
			// 
			// lblFromDt
			// 
			this.lblFromDt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
			this.lblFromDt.Location = new System.Drawing.Point(24, 264);
			this.lblFromDt.Name = "lblFromDt";
			this.lblFromDt.Size = new System.Drawing.Size(48, 16);
			this.lblFromDt.TabIndex = 33;
			this.lblFromDt.Text = "From";
			// 
			// lblLocation
			// 
			this.lblLocation.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
			this.lblLocation.Location = new System.Drawing.Point(8, 184);
			this.lblLocation.Name = "lblLocation";
			this.lblLocation.Size = new System.Drawing.Size(88, 16);
			this.lblLocation.TabIndex = 9;
			this.lblLocation.Text = "Locations :";
			// 
			// lblDateRange
			// 
			this.lblDateRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
			this.lblDateRange.Location = new System.Drawing.Point(8, 248);
			this.lblDateRange.Name = "lblDateRange";
			this.lblDateRange.Size = new System.Drawing.Size(192, 16);
			this.lblDateRange.TabIndex = 33;
			this.lblDateRange.Text = "Fetch data for the Period  :";
			// 
			// lbltodt
			// 
			this.lbltodt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
			this.lbltodt.Location = new System.Drawing.Point(24, 288);
			this.lbltodt.Name = "lbltodt";
			this.lbltodt.Size = new System.Drawing.Size(32, 16);
			this.lbltodt.TabIndex = 33;
			this.lbltodt.Text = "To";
			// 
			// lblFileName
			// 
			this.lblFileName.Location = new System.Drawing.Point(40, 360);
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.Size = new System.Drawing.Size(64, 16);
			this.lblFileName.TabIndex = 13;
			this.lblFileName.Text = "File Name :";
			// 
			// chkIncludeBackLog
			// 
			this.chkIncludeBackLog.Checked = true;
			this.chkIncludeBackLog.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkIncludeBackLog.Location = new System.Drawing.Point(112, 312);
			this.chkIncludeBackLog.Name = "chkIncludeBackLog";
			this.chkIncludeBackLog.Size = new System.Drawing.Size(112, 16);
			this.chkIncludeBackLog.TabIndex = 36;
			this.chkIncludeBackLog.Text = "Include Back Log";
			// 
			// dtpTdt
			// 
			this.dtpTdt.CustomFormat = "dd/MM/yyyy hh:mm:ss tt";
			this.dtpTdt.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpTdt.Location = new System.Drawing.Point(112, 288);
			this.dtpTdt.Name = "dtpTdt";
			this.dtpTdt.Size = new System.Drawing.Size(200, 20);
			this.dtpTdt.TabIndex = 34;
			this.dtpTdt.Value = new System.DateTime(2007, 2, 24, 10, 32, 0, 0);
			this.dtpTdt.ValueChanged += new System.EventHandler(this.dtpTdt_ValueChanged);
			this.dtpTdt.Validating += new System.ComponentModel.CancelEventHandler(this.dtpTdt_Validating);
			// 
			// dtpFdt
			// 
			this.dtpFdt.CustomFormat = "dd/MM/yyyy hh:mm:ss tt";
			this.dtpFdt.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpFdt.Location = new System.Drawing.Point(112, 264);
			this.dtpFdt.Name = "dtpFdt";
			this.dtpFdt.Size = new System.Drawing.Size(200, 20);
			this.dtpFdt.TabIndex = 34;
			this.dtpFdt.Value = new System.DateTime(2007, 2, 24, 10, 32, 0, 0);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(344, 176);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(32, 10);
			this.button1.TabIndex = 37;
			this.button1.Text = "button1";
			this.button1.Click += new System.EventHandler(this.button1_Click_1);
			// 
			// rbOracle
			// 
			this.rbOracle.AutoSize = true;
			this.rbOracle.Location = new System.Drawing.Point(240, 57);
			this.rbOracle.Name = "rbOracle";
			this.rbOracle.Size = new System.Drawing.Size(56, 17);
			this.rbOracle.TabIndex = 39;
			this.rbOracle.TabStop = true;
			this.rbOracle.Text = "&Oracle";
			this.rbOracle.UseVisualStyleBackColor = true;
			this.rbOracle.CheckedChanged += new System.EventHandler(this.rbOracle_CheckedChanged);
			// 
			// rbSqlSer
			// 
			this.rbSqlSer.AutoSize = true;
			this.rbSqlSer.Location = new System.Drawing.Point(152, 57);
			this.rbSqlSer.Name = "rbSqlSer";
			this.rbSqlSer.Size = new System.Drawing.Size(74, 17);
			this.rbSqlSer.TabIndex = 38;
			this.rbSqlSer.TabStop = true;
			this.rbSqlSer.Text = "&Sql Server";
			this.rbSqlSer.UseVisualStyleBackColor = true;
			this.rbSqlSer.CheckedChanged += new System.EventHandler(this.rbSqlSer_CheckedChanged);
			// 
			// DataForSync
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdClose;
			this.ClientSize = new System.Drawing.Size(408, 389);
			this.Controls.Add(this.rbOracle);
			this.Controls.Add(this.rbSqlSer);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.chkIncludeBackLog);
			this.Controls.Add(this.dtpTdt);
			this.Controls.Add(this.lblFromDt);
			this.Controls.Add(this.txtDestiPwd);
			this.Controls.Add(this.txtDestiUsr);
			this.Controls.Add(this.txtDestiDb);
			this.Controls.Add(this.txtDestiServer);
			this.Controls.Add(this.txtXmlFile);
			this.Controls.Add(this.txtSourceLocId);
			this.Controls.Add(this.cmdUdateXml);
			this.Controls.Add(this.cmdCreateXml);
			this.Controls.Add(this.lblDatabase);
			this.Controls.Add(this.lblServer);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.lblSourceLoc);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.lblXmlFile);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblLocation);
			this.Controls.Add(this.lblDateRange);
			this.Controls.Add(this.lbltodt);
			this.Controls.Add(this.lblFileName);
			this.Controls.Add(this.dtpFdt);
			this.Name = "DataForSync";
			this.Text = "Fetch Data for Syncronization ";
			this.Load += new System.EventHandler(this.DataForSync_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The SQL Server form is the default and includes the database and Timeout=1000; for
		/// example, server "(local)" gives a string starting " Server = (local);UID = ". The Oracle
		/// form uses the server box as Data Source and leaves out the database.
		/// </summary>
		private string getConString()
		{
			// build  the con_string from the collected data 
			string strCon = " Server = "+ txtDestiServer.Text + ";UID = "+ txtDestiUsr.Text+ ";PWD = "+ txtDestiPwd.Text + ";database = " + txtDestiDb.Text +";persist security info=True;Timeout=1000" ;
			
			if(rbOracle.Checked)
			{
				strCon = "Data Source="+ txtDestiServer.Text+"; Persist Security Info=True;User ID="+txtDestiUsr.Text+ ";Password="+ txtDestiPwd.Text ; 
			}
			
			return strCon;
		}

        /// <summary>
        /// Builds a dataset of table structures, adds rows from each listed table whose edt lies in
        /// the picked range, and writes the result to the file named in txtXmlFile.
        /// </summary>
        private void fetchDataForSync(string strCon)
        {
            string frmDt = Common.Utility.CleanDateTime(dtpFdt.Value.ToString());
            string toDt = Common.Utility.CleanDateTime(dtpTdt.Value.ToString());

            // First take only Structure of all the table 
            string strExclude = " 'AcAct','AcList','AllAct','AllList','Company','ConfigDet','ConfigMast','dtproperties','Form','frnkeyref','GQOperator','MenuDesignerItem','MenuItem','Metacol','PLCodeMast','Report','Software','TranNo','VatClass','Work','ywise' ";
            strExclude = strExclude + " ,'PakageDet','PakageMast'";

            DbProcessDataHelper dbHelper = new DbProcessDataHelper();

            DataSet atblExportAllds = new DataSet();
            // The filter 1<>1 is false for every row, so this yields each table's schema with no
            // rows for addTableToDs to fill.
            atblExportAllds = DbProcessUIHelper.buildDsForAlltheTable(atblExportAllds, " 1<>1 ", strCon);

            DataSet atblListds;
            string strCondi = "  tblname not in ('AcAct','AcList','AllAct','AllList','BackLog','Company','dtproperties','FinPeriod','Form','frnkeyref','GQOperator','MenuDesignerItem','MenuItem') ";
            atblListds = dbHelper.buildTableListDs(strCondi);
            DataRow aDr;

            string curTbl, curCmd;
            for (int k = 0; k < atblListds.Tables[0].Rows.Count; k++)
            {
                aDr = atblListds.Tables[0].Rows[k];
                curTbl = aDr["tblname"].ToString().Trim();

                // Both bounds are inclusive. The dates are strings from CleanDateTime quoted
                // straight into the filter.
                curCmd = " edt >= '" + frmDt + "'  and  edt <='" + toDt + "' ";
                dbHelper.addTableToDs(atblExportAllds, curTbl, curCmd);
            }
            DbProcessUIHelper.dsToXml(atblExportAllds, this.txtXmlFile.Text.ToString());
        }
		
		private  bool checkDt()
		{
			bool blnRet = false;
			return blnRet;
		}

		/// <summary>
		/// Uses the default DataBase when strCon is null or empty; otherwise it builds one from the
		/// default provider and strCon. Reads max(tdt) from SyncMast rows with SyncType 'O' and
		/// r=0.
		/// </summary>
		private DateTime getLastFetchToSyncDt(string strCon)
		{
			DataAccess.DataBase objDataBase = new DataBase() ;
			
			if (strCon != null && strCon != string.Empty)
			{
				objDataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
			}
			
			DateTime dt;
			string cmdText = " select max(tdt) from SyncMast where SyncType = 'O' and r=0  ";
			using(IDbConnection con = objDataBase.GetConnection())
			{
				dt = (DateTime) objDataBase.ExecuteScalar(con, CommandType.Text, cmdText);
				con.Close();
			}
			return dt;

		}
		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		/// <summary>
		/// Create XML handler. The checks run in order and the first failure shows a message and
		/// stops: connection, From not after To, From not blank, From not after the last synced
		/// tdt, file name given.
		/// </summary>
		private void  button1_Click(object sender, System.EventArgs e)
		{
			// check the availability of  database 
            DbProcessHelper  dbProcessHelper = new DbProcessHelper();
			DbProcessDataHelper objDbProcessDataHelper = new DbProcessDataHelper();
            string strCon = getConString();
            if (!objDbProcessDataHelper.isValidConString(strCon))
            {
                MessageBox.Show(" Process Terminalted !. Database connection Failed ");
                return;
            }

			if(dtpFdt.Value > dtpTdt.Value ) 
			{
				MessageBox.Show(" Invalid ToDate ");
				return ;
			}
            if (dtpFdt.Text == String.Empty)
            {
                MessageBox.Show("  From Date should not be blank ");
                return;
            }
            // Example: if the last synced tdt is 10:00 on some day, a From of 10:01 that day is
            // rejected. With no syncmast rows the bound is 01/01/2000.
            DateTime lastTdt = getLastTdt();
            if (dtpFdt.Value > lastTdt)
            {
                MessageBox.Show("  From Date should not be greater than  "+ DbProcessUIHelper.getDtStringValue(lastTdt.ToString("dd-MMM-yyyy hh:mm:ss tt")));
                return;
            }
            if( this.txtXmlFile.Text.ToString() == "")
			{
                MessageBox.Show(" XmlFile is not specified ");
				return;
			}
			bool sucess = true;
			// An exception of any type from composeData only sets sucess to false, so the user
			// sees the terminated message without details.
			try
			{
                DateTime fromdate = dtpFdt.Value;
                // Each date goes through ToString and DateTime.Parse under the current culture;
                // the backlog flag comes straight from the checkbox.
                DbProcessUIHelper.composeData(DateTime.Parse(fromdate.ToString()), DateTime.Parse(dtpTdt.Value.ToString()), this.txtXmlFile.Text, chkIncludeBackLog.Checked);
			}
			catch
			{
				sucess =false;
			}
			if(sucess)
			{
                MessageBox.Show(" User  Data Fetch Process Over ");
				return;
			}
            MessageBox.Show(" User  Data Fetch Process Terminated ");

		}

        /// <summary>
        /// Unlike the other helpers, it builds DataBase from strCon alone, with no provider name.
        /// If the fill throws, it shows the table name and returns, leaving umDs as far as it got.
        /// </summary>
        private void fillUsrMastDataToDsByTbl(string curTbl, string strCmd, DataSet umDs, string strCon)
        {
            DataAccess.DataBase objDataBase = new DataBase();

            if (strCon != null && strCon != string.Empty)
            {
                objDataBase = new DataBase(strCon);
            }
            using (IDbConnection con = objDataBase.GetConnection())
            {
                try
                {
                    objDataBase.FillDataset(con, CommandType.Text, strCmd, umDs, new string[] { curTbl });
                }
                catch
                {
                    MessageBox.Show(" Error while feching records from " + curTbl.ToString());
                    return;

                }
            }
        }

        /// <summary>
        /// Update XML handler. A failed connection check returns without any message, unlike the
        /// export path.
        /// </summary>
        private void cmdUdateXml_Click(object sender, System.EventArgs e)
        {
            string cmdText = this.getConString();

            // check the availability of  database 
            DbProcessHelper dbProcessHelper = new DbProcessHelper();

            // check the connection string is valid
            DbProcessDataHelper objDbProcessDataHelper = new DbProcessDataHelper();
            if (!objDbProcessDataHelper.isValidConString(this.getConString()))
            {
                return;
            }

            // The name must point to an existing file; no extension check is made beyond what the
            // message asks for.
            if (!System.IO.File.Exists(this.txtXmlFile.Text))
            {
                MessageBox.Show(" Process is terminalted !! \n Found Invalid xml file name ! Give file name with path and extension as .XML");
                return;
            }
            DataSet ds = new DataSet();
            ds = DbProcessUIHelper.xmlToDataSet(this.txtXmlFile.Text);
            // LocId and Tdt come from the first SyncMast row of the loaded file, so that table
            // must exist with at least one row.
            string syncLocId = this.getSyncMastFldValue("LocId", ds);

            // Doubling apostrophes keeps a LocId such as O'K inside the quoted literal.
            DateTime lastTdt = this.getLastTdt(" locid = '" + syncLocId.Replace("'", "''") + "'");
            // Only a strictly earlier Tdt is rejected. A file whose Tdt equals the location's last
            // update passes.
            if (getSyncMastTdt(ds) < lastTdt)
            {
                MessageBox.Show(" Last sucessfull updation for the location is " + lastTdt.ToString() + " \n  Xml Data's Tdt is Lesser than this date ");
                return;
            }


            // Only the app setting DataRevSystem set exactly to "0" applies the dataset. A missing
            // setting or any other value leaves "1" and skips updateDSForSync.
            String DataRevSystem = "1";
            if (System.Configuration.ConfigurationManager.AppSettings["DataRevSystem"] != null)
            {
                if (System.Configuration.ConfigurationManager.AppSettings["DataRevSystem"].ToString() == "0")
                {   DataRevSystem = "0"; }
            }
            
            if ( DataRevSystem == "0")
            {
                dbProcessHelper.updateDSForSync(ds, syncLocId);
            }
            // add the tree for this branch.
            objDbProcessDataHelper.generateAcTree();
            objDbProcessDataHelper.generateAllTree();
            MessageBox.Show(" Update XML file process is over ");
           
		}
		
		/// <summary>
		/// Looks up the brpfix for the active phid, then appends the To date's year, month and day.
		/// Month and day get a leading zero when they have one digit. Example: prefix AB with month
		/// 3 and day 5 of year Y gives ABY0305.XML.
		/// </summary>
		private string getXmlFileName()
		{
			string xmlFileName ="";
		
			string strCon  = getConString();
			DbProcessHelper dbProcessHelper = new DbProcessHelper();
			string cmdTxt = " select locsec.brpfix from locsec where locsec.locsecid = '" + dbProcessHelper.getActivePhid() + "'";
			DataAccess.DataBase objDataBase = new DataBase() ;
			
			if (strCon != null && strCon != string.Empty)
			{
				objDataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
			}
			using(IDbConnection con = objDataBase.GetConnection())
			{
				xmlFileName = (string) objDataBase.ExecuteScalar(con, CommandType.Text, cmdTxt);
				con.Close();
			}
			xmlFileName = xmlFileName.Trim() + this.dtpTdt.Value.Year.ToString().Trim().PadRight(4);
			if (this.dtpTdt.Value.Month.ToString().Trim().Length  == 1) xmlFileName = xmlFileName + "0";
			xmlFileName = xmlFileName + this.dtpTdt.Value.Month.ToString().Trim() ;
			if (this.dtpTdt.Value.Day.ToString().Trim().Length  == 1) xmlFileName = xmlFileName + "0";
			xmlFileName = xmlFileName + this.dtpTdt.Value.Day.ToString().Trim()+".XML";


			return xmlFileName;
		}

		/// <summary>
		/// The radio button is set first so its handler fills the connection boxes before
		/// getLastTdt and getXmlFileName build connection strings. The provider name is compared
		/// without regard to case.
		/// </summary>
		private void DataForSync_Load(object sender, System.EventArgs e)
		{
            if (DataBase.getDefaultProviderName().ToLower() == "system.data.oracleclient")
            { rbSqlSer.Checked = false; rbOracle.Checked = true; }
            else 
            { rbSqlSer.Checked = true; rbOracle.Checked = false; }
         
			dtpFdt.Value = getLastTdt();
			// A change here fires dtpTdt_ValueChanged, which fills txtXmlFile from genXmlFilename.
			// The next line then replaces that with getXmlFileName.
			dtpTdt.Value = DateTime.Now;
			txtXmlFile.Text = getXmlFileName();
		}
        private DateTime getLastTdt()
        {
            // The condition 1= 1 matches every row, so this gives the latest tdt over all
            // locations.
            return getLastTdt(" 1= 1 ");
        }
        /// <summary>
        /// strCondi is joined with "and", so it must be a valid SQL condition. A NULL max, or any
        /// exception (whose text is shown), returns 01/01/2000, which parses as the first of
        /// January under either day or month order.
        /// </summary>
        private DateTime getLastTdt(string strCondi)
        {
            DateTime retTdt = DateTime.Parse("01/01/2000");
            string strCon = this.getConString();
            string cmdText = " select max(tdt) from syncmast where r=0  and t=0  and " + strCondi;
            try
            {
                DataAccess.DataBase objDataBase = new DataBase();

                if (strCon != null && strCon != string.Empty)
                {
                    objDataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                }
                using (IDbConnection con = objDataBase.GetConnection())
                {
                    object objRow = objDataBase.ExecuteScalar(con, CommandType.Text, cmdText);
                    if (objRow != DBNull.Value)
                    {
                        retTdt = DateTime.Parse(objRow.ToString());

                    }
                    con.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return retTdt;
        }

		/// <summary>
		/// Switches to a year-first format just long enough to read Text. It then sets the fixed
		/// day-first display format, not whatever format was there before.
		/// </summary>
		private string getDateInYMD(DateTimePicker dtpCtrl)
		{
			string strRetDt = string.Empty;
			dtpCtrl.CustomFormat = "yyyy/MM/dd hh:mm:ss tt";
			strRetDt = dtpCtrl.Text ;
			dtpCtrl.CustomFormat = "dd/MM/yyyy hh:mm:ss tt";
			return strRetDt;

		}

		/// <summary>
		/// Throws if the dataset has no SyncMast table or that table is empty. The value comes back
		/// as its string form.
		/// </summary>
		private string getSyncMastFldValue(string strFldName , DataSet syncDs)
		{
			return syncDs.Tables["SyncMast"].Rows[0][strFldName].ToString();
		}
		/// <summary>
		/// Tdt is read as text and parsed with the current culture.
		/// </summary>
		private DateTime getSyncMastTdt(DataSet syncDs)
		{
			return DateTime.Parse(syncDs.Tables["SyncMast"].Rows[0]["Tdt"].ToString());
		}

		private void button1_Click_1(object sender, System.EventArgs e)
		{
			DbProcessUIHelper.runFile("pkzip " , " xx xxx.txt ");
		    
		}

		/// <summary>
		/// Keeps the file name in step with each change of the To date.
		/// </summary>
		private void dtpTdt_ValueChanged(object sender, System.EventArgs e)
		{
			txtXmlFile.Text = this.genXmlFilename();
		}

		/// <summary>
		/// Also rebuilds the name when focus leaves the To picker, so the box shows the generated
		/// path even after a manual edit.
		/// </summary>
		private void dtpTdt_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			txtXmlFile.Text= this.genXmlFilename();
		}
		/// <summary>
		/// Creates StartupPath\SendItem when it is missing. Returns SendItem\&lt;year&gt;\ followed
		/// by the active phid, the two-digit month and the two-digit day, then .XML; for example,
		/// phid P with month 3 and day 5 gives ...\SendItem\&lt;year&gt;\P0305.XML.
		/// </summary>
		private string genXmlFilename()
		{
			DbProcessHelper dbProcessHelper = new DbProcessHelper();
			string strRet ;
			string baseDir =Application.StartupPath;
			if (!System.IO.Directory.Exists(baseDir + "\\SendItem")) System.IO.Directory.CreateDirectory(baseDir + "\\SendItem" );
			strRet = baseDir + "\\SendItem\\" + this.dtpTdt.Value.Year.ToString() +"\\" + dbProcessHelper.getActivePhid().ToString() + dtpTdt.Value.Month.ToString().Trim().PadLeft(2,char.Parse("0")) + dtpTdt.Value.Day.ToString().Trim().PadLeft(2,char.Parse("0")) + ".XML";
			return strRet;

		}
		/// <summary>
		/// Uppercases the whole name before dropping .XML, so a.xml becomes A and any other
		/// lowercase letters also change.
		/// </summary>
		private string getZipFilename(string xmlfilename)
		{
			string strRetVal = xmlfilename.ToUpper().Trim().Replace(".XML" , string.Empty);
			return strRetVal;

		}

        /// <summary>
        /// Checking one radio fires both handlers, but the Checked guard makes only the newly
        /// checked one act. It resets the server, user and password boxes.
        /// </summary>
        private void rbSqlSer_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSqlSer.Checked)
            {

                rbOracle.Checked = false; txtDestiDb.Enabled = true; lblDatabase.Enabled = true;
                lblServer.Text = "Server"; txtDestiServer.Text = "(local)";
                txtDestiUsr.Text = "sa"; txtDestiPwd.Text = "sa";
            }
        }

        /// <summary>
        /// The database box is cleared and disabled because the Oracle connection string built by
        /// getConString leaves it out.
        /// </summary>
        private void rbOracle_CheckedChanged(object sender, EventArgs e)
        {
            if (rbOracle.Checked)
            {
                rbSqlSer.Checked = false; txtDestiDb.Enabled = false; txtDestiDb.Text = string.Empty; lblDatabase.Enabled = false;
                lblServer.Text = "Data Source"; txtDestiServer.Text = "127.0.0.1";
                txtDestiUsr.Text = "SYSTEM"; txtDestiPwd.Text = "sa";
            }
        }
	}
} 
