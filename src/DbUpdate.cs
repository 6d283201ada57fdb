/*
 * A Windows Forms dialog that gathers connection details for a source and a destination database,
 * plus paths to script and tool files, and then runs an update sequence against the destination.
 * On load it picks the SQL Server or Oracle radio button from the default provider and moves the
 * default paths onto the drive of the working directory. The Process button asks for a backup
 * confirmation and runs validatefiles, which tests connections and file existence. It then runs
 * the checked steps in a fixed order: pre-process scripts from XML, database sync (sqlcmd or an
 * external tool), and finally the delete, reload and tree regeneration of inbuilt records. The
 * file path boxes are rebuilt from the base path by setFileName and assignAutoFilePath unless
 * manual assignment is checked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using DataAccess;

namespace dbprocessUI
{
	/// <summary>
	/// Form holding both the input controls and the handlers that act on them; every step reads its
	/// parameters straight from the text boxes at the moment it runs.
	/// </summary>
	public class DbUpdate : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtSourceServer;
		private System.Windows.Forms.TextBox txtSourceDb;
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.Label lblDatabase;
		private System.Windows.Forms.TextBox txtDestiDb;
		private System.Windows.Forms.TextBox txtDestiServer;
		/// <summary>
		/// Hidden and disabled; getSourceConString and getDestiConString build connection strings
		/// from the server, login, password and database boxes instead.
		/// </summary>
		private System.Windows.Forms.TextBox txtSourceConString;
		/// <summary>
		/// These three check boxes each switch one stage of process on or off, and validatefiles
		/// checks only the inputs of the stages that are checked.
		/// </summary>
		private System.Windows.Forms.CheckBox chkPreProcess;
		private System.Windows.Forms.CheckBox ChkSyncScript;
		private System.Windows.Forms.CheckBox chkInbuiltRec;
		private System.Windows.Forms.Button cmdProcess;
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtSyncScriptSqlFile;
		private System.Windows.Forms.TextBox txtPostScriptSqlFile;
		private System.Windows.Forms.TextBox txtSyncToolFile;
		private System.Windows.Forms.TextBox txtXmlFile;
		private System.Windows.Forms.GroupBox grpSyncScript;
		private System.Windows.Forms.RadioButton optLoadSyncTool;
		private System.Windows.Forms.GroupBox grpInbuiltRec;
		private System.Windows.Forms.RadioButton optPostScript;
		private System.Windows.Forms.RadioButton optXmlDs2DestiData;
		private System.Windows.Forms.RadioButton optSyncScript;
		private System.Windows.Forms.CheckBox chkAssignFileRefManual;
		private System.Windows.Forms.TextBox txtSourceUsr;
		private System.Windows.Forms.TextBox txtSourcePwd;
		private System.Windows.Forms.TextBox txtDestiUsr;
		private System.Windows.Forms.TextBox txtDestiPwd;
		private System.Windows.Forms.TextBox txtPreScriptXmlFile;
		/// <summary>
		/// Base folder for the script and tool files; each text change rebuilds the five file path
		/// boxes through setFileName.
		/// </summary>
		private System.Windows.Forms.TextBox txtSmartOglePath;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label9;
		/// <summary>
		/// Hidden by default; cmdAttachDestiDb_Click refuses to run while this box is not visible.
		/// </summary>
		private System.Windows.Forms.TextBox txtSmartDataPath;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox txtDestiConString;
		/// <summary>
		/// These two radios choose between the SQL Server and Oracle defaults; detachCleanAc and
		/// attachCleanAc map them to the connection type "sql" or "oracle".
		/// </summary>
		private System.Windows.Forms.RadioButton rbOracle;
		private System.Windows.Forms.RadioButton rbSqlSer;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DbUpdate()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.txtSourceServer = new System.Windows.Forms.TextBox();
			this.txtSourceDb = new System.Windows.Forms.TextBox();
			this.lblServer = new System.Windows.Forms.Label();
			this.lblDatabase = new System.Windows.Forms.Label();
			this.txtDestiDb = new System.Windows.Forms.TextBox();
			this.txtDestiServer = new System.Windows.Forms.TextBox();
			this.txtSourceConString = new System.Windows.Forms.TextBox();
			this.chkPreProcess = new System.Windows.Forms.CheckBox();
			this.ChkSyncScript = new System.Windows.Forms.CheckBox();
			this.chkInbuiltRec = new System.Windows.Forms.CheckBox();
			this.cmdProcess = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.txtSmartOglePath = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtPreScriptXmlFile = new System.Windows.Forms.TextBox();
			this.txtSyncScriptSqlFile = new System.Windows.Forms.TextBox();
			this.txtPostScriptSqlFile = new System.Windows.Forms.TextBox();
			this.txtXmlFile = new System.Windows.Forms.TextBox();
			this.txtSyncToolFile = new System.Windows.Forms.TextBox();
			this.grpSyncScript = new System.Windows.Forms.GroupBox();
			this.optLoadSyncTool = new System.Windows.Forms.RadioButton();
			this.optSyncScript = new System.Windows.Forms.RadioButton();
			this.grpInbuiltRec = new System.Windows.Forms.GroupBox();
			this.optXmlDs2DestiData = new System.Windows.Forms.RadioButton();
			this.optPostScript = new System.Windows.Forms.RadioButton();
			this.chkAssignFileRefManual = new System.Windows.Forms.CheckBox();
			this.txtSourceUsr = new System.Windows.Forms.TextBox();
			this.txtSourcePwd = new System.Windows.Forms.TextBox();
			this.txtDestiUsr = new System.Windows.Forms.TextBox();
			this.txtDestiPwd = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.txtSmartDataPath = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.txtDestiConString = new System.Windows.Forms.TextBox();
			this.rbOracle = new System.Windows.Forms.RadioButton();
			this.rbSqlSer = new System.Windows.Forms.RadioButton();
			this.grpSyncScript.SuspendLayout();
			this.grpInbuiltRec.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtSourceServer
			// 
			this.txtSourceServer.Location = new System.Drawing.Point(120, 115);
			this.txtSourceServer.Name = "txtSourceServer";
			this.txtSourceServer.Size = new System.Drawing.Size(200, 23);
			this.txtSourceServer.TabIndex = 8;
			this.txtSourceServer.Text = "(local)";
			// 
			// txtSourceDb
			// 
			this.txtSourceDb.Location = new System.Drawing.Point(120, 136);
			this.txtSourceDb.Name = "txtSourceDb";
			this.txtSourceDb.Size = new System.Drawing.Size(152, 23);
			this.txtSourceDb.TabIndex = 9;
			this.txtSourceDb.Text = "CleanAc";
			// 
			// lblServer
			// 
			this.lblServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblServer.Location = new System.Drawing.Point(32, 240);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new System.Drawing.Size(82, 16);
			this.lblServer.TabIndex = 4;
			this.lblServer.Text = "Server";
			// 
			// lblDatabase
			// 
			this.lblDatabase.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDatabase.Location = new System.Drawing.Point(32, 260);
			this.lblDatabase.Name = "lblDatabase";
			this.lblDatabase.Size = new System.Drawing.Size(80, 16);
			this.lblDatabase.TabIndex = 5;
			this.lblDatabase.Text = "Database";
			// 
			// txtDestiDb
			// 
			this.txtDestiDb.Location = new System.Drawing.Point(120, 257);
			this.txtDestiDb.Name = "txtDestiDb";
			this.txtDestiDb.Size = new System.Drawing.Size(152, 23);
			this.txtDestiDb.TabIndex = 5;
			// 
			// txtDestiServer
			// 
			this.txtDestiServer.Location = new System.Drawing.Point(120, 236);
			this.txtDestiServer.Name = "txtDestiServer";
			this.txtDestiServer.Size = new System.Drawing.Size(200, 23);
			this.txtDestiServer.TabIndex = 4;
			this.txtDestiServer.Text = "(local)";
			// 
			// txtSourceConString
			// 
			this.txtSourceConString.Enabled = false;
			this.txtSourceConString.Location = new System.Drawing.Point(440, 488);
			this.txtSourceConString.Name = "txtSourceConString";
			this.txtSourceConString.Size = new System.Drawing.Size(184, 23);
			this.txtSourceConString.TabIndex = 10;
			this.txtSourceConString.Visible = false;
			// 
			// chkPreProcess
			// 
			this.chkPreProcess.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkPreProcess.Location = new System.Drawing.Point(336, 72);
			this.chkPreProcess.Name = "chkPreProcess";
			this.chkPreProcess.Size = new System.Drawing.Size(216, 24);
			this.chkPreProcess.TabIndex = 12;
			this.chkPreProcess.Text = "PreProcess To Customer  DB";
			// 
			// ChkSyncScript
			// 
			this.ChkSyncScript.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ChkSyncScript.Location = new System.Drawing.Point(336, 112);
			this.ChkSyncScript.Name = "ChkSyncScript";
			this.ChkSyncScript.Size = new System.Drawing.Size(144, 24);
			this.ChkSyncScript.TabIndex = 13;
			this.ChkSyncScript.Text = "Sync Database";
			// 
			// chkInbuiltRec
			// 
			this.chkInbuiltRec.Checked = true;
			this.chkInbuiltRec.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkInbuiltRec.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkInbuiltRec.Location = new System.Drawing.Point(336, 210);
			this.chkInbuiltRec.Name = "chkInbuiltRec";
			this.chkInbuiltRec.Size = new System.Drawing.Size(176, 24);
			this.chkInbuiltRec.TabIndex = 13;
			this.chkInbuiltRec.Text = "Execute inbuilt Script";
			// 
			// cmdProcess
			// 
			this.cmdProcess.Location = new System.Drawing.Point(408, 312);
			this.cmdProcess.Name = "cmdProcess";
			this.cmdProcess.Size = new System.Drawing.Size(96, 32);
			this.cmdProcess.TabIndex = 12;
			this.cmdProcess.Text = "&Process";
			this.cmdProcess.Click += new System.EventHandler(this.cmdProcess_Click);
			// 
			// cmdClose
			// 
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.Location = new System.Drawing.Point(528, 312);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(96, 32);
			this.cmdClose.TabIndex = 16;
			this.cmdClose.Text = "&Close";
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// txtSmartOglePath
			// 
			this.txtSmartOglePath.Location = new System.Drawing.Point(120, 8);
			this.txtSmartOglePath.Name = "txtSmartOglePath";
			this.txtSmartOglePath.Size = new System.Drawing.Size(208, 23);
			this.txtSmartOglePath.TabIndex = 1;
			this.txtSmartOglePath.Text = "D:\\SMARTOGLE";
			this.txtSmartOglePath.TextChanged += new System.EventHandler(this.txtSmartOglePath_TextChanged);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(8, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(112, 24);
			this.label3.TabIndex = 0;
			this.label3.Text = "SmartOglePath";
			// 
			// txtPreScriptXmlFile
			// 
			this.txtPreScriptXmlFile.Enabled = false;
			this.txtPreScriptXmlFile.Location = new System.Drawing.Point(544, 72);
			this.txtPreScriptXmlFile.Name = "txtPreScriptXmlFile";
			this.txtPreScriptXmlFile.Size = new System.Drawing.Size(240, 23);
			this.txtPreScriptXmlFile.TabIndex = 22;
			this.txtPreScriptXmlFile.Text = "D:\\SMARTOGLE\\FILE\\PreScript.xml";
			// 
			// txtSyncScriptSqlFile
			// 
			this.txtSyncScriptSqlFile.Enabled = false;
			this.txtSyncScriptSqlFile.Location = new System.Drawing.Point(544, 136);
			this.txtSyncScriptSqlFile.Name = "txtSyncScriptSqlFile";
			this.txtSyncScriptSqlFile.Size = new System.Drawing.Size(240, 23);
			this.txtSyncScriptSqlFile.TabIndex = 22;
			this.txtSyncScriptSqlFile.Text = "D:\\SMARTOGLE\\FILE\\SyncScript.sql";
			this.txtSyncScriptSqlFile.Visible = false;
			// 
			// txtPostScriptSqlFile
			// 
			this.txtPostScriptSqlFile.Enabled = false;
			this.txtPostScriptSqlFile.Location = new System.Drawing.Point(544, 234);
			this.txtPostScriptSqlFile.Name = "txtPostScriptSqlFile";
			this.txtPostScriptSqlFile.Size = new System.Drawing.Size(240, 23);
			this.txtPostScriptSqlFile.TabIndex = 22;
			this.txtPostScriptSqlFile.Text = "D:\\SMARTOGLE\\FILE\\PostScript.sql";
			this.txtPostScriptSqlFile.Visible = false;
			// 
			// txtXmlFile
			// 
			this.txtXmlFile.Enabled = false;
			this.txtXmlFile.Location = new System.Drawing.Point(544, 258);
			this.txtXmlFile.Name = "txtXmlFile";
			this.txtXmlFile.Size = new System.Drawing.Size(240, 23);
			this.txtXmlFile.TabIndex = 22;
			this.txtXmlFile.Text = "D:\\SMARTOGLE\\FILE\\CleanAc.xml";
			// 
			// txtSyncToolFile
			// 
			this.txtSyncToolFile.Enabled = false;
			this.txtSyncToolFile.Location = new System.Drawing.Point(544, 168);
			this.txtSyncToolFile.Name = "txtSyncToolFile";
			this.txtSyncToolFile.Size = new System.Drawing.Size(240, 23);
			this.txtSyncToolFile.TabIndex = 22;
			this.txtSyncToolFile.Text = "D:\\SMARTOGLE\\FILE\\sqlsync.Exe";
			// 
			// grpSyncScript
			// 
			this.grpSyncScript.Controls.Add(this.optLoadSyncTool);
			this.grpSyncScript.Controls.Add(this.optSyncScript);
			this.grpSyncScript.ForeColor = System.Drawing.Color.Black;
			this.grpSyncScript.Location = new System.Drawing.Point(336, 120);
			this.grpSyncScript.Name = "grpSyncScript";
			this.grpSyncScript.Size = new System.Drawing.Size(464, 80);
			this.grpSyncScript.TabIndex = 25;
			this.grpSyncScript.TabStop = false;
			// 
			// optLoadSyncTool
			// 
			this.optLoadSyncTool.Checked = true;
			this.optLoadSyncTool.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.optLoadSyncTool.Location = new System.Drawing.Point(20, 46);
			this.optLoadSyncTool.Name = "optLoadSyncTool";
			this.optLoadSyncTool.Size = new System.Drawing.Size(148, 16);
			this.optLoadSyncTool.TabIndex = 21;
			this.optLoadSyncTool.TabStop = true;
			this.optLoadSyncTool.Text = "Load Sync Tool ";
			// 
			// optSyncScript
			// 
			this.optSyncScript.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.optSyncScript.Location = new System.Drawing.Point(20, 20);
			this.optSyncScript.Name = "optSyncScript";
			this.optSyncScript.Size = new System.Drawing.Size(148, 16);
			this.optSyncScript.TabIndex = 20;
			this.optSyncScript.Text = "Execute Sync Script";
			this.optSyncScript.Visible = false;
			// 
			// grpInbuiltRec
			// 
			this.grpInbuiltRec.Controls.Add(this.optXmlDs2DestiData);
			this.grpInbuiltRec.Controls.Add(this.optPostScript);
			this.grpInbuiltRec.Location = new System.Drawing.Point(336, 218);
			this.grpInbuiltRec.Name = "grpInbuiltRec";
			this.grpInbuiltRec.Size = new System.Drawing.Size(464, 72);
			this.grpInbuiltRec.TabIndex = 26;
			this.grpInbuiltRec.TabStop = false;
			// 
			// optXmlDs2DestiData
			// 
			this.optXmlDs2DestiData.Checked = true;
			this.optXmlDs2DestiData.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.optXmlDs2DestiData.Location = new System.Drawing.Point(24, 40);
			this.optXmlDs2DestiData.Name = "optXmlDs2DestiData";
			this.optXmlDs2DestiData.Size = new System.Drawing.Size(112, 24);
			this.optXmlDs2DestiData.TabIndex = 25;
			this.optXmlDs2DestiData.TabStop = true;
			this.optXmlDs2DestiData.Text = "From Xml File";
			// 
			// optPostScript
			// 
			this.optPostScript.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.optPostScript.Location = new System.Drawing.Point(24, 16);
			this.optPostScript.Name = "optPostScript";
			this.optPostScript.Size = new System.Drawing.Size(168, 24);
			this.optPostScript.TabIndex = 24;
			this.optPostScript.Text = "From Script file";
			this.optPostScript.Visible = false;
			// 
			// chkAssignFileRefManual
			// 
			this.chkAssignFileRefManual.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkAssignFileRefManual.Location = new System.Drawing.Point(544, 40);
			this.chkAssignFileRefManual.Name = "chkAssignFileRefManual";
			this.chkAssignFileRefManual.Size = new System.Drawing.Size(192, 24);
			this.chkAssignFileRefManual.TabIndex = 27;
			this.chkAssignFileRefManual.Text = "Assign  File Ref Manually";
			this.chkAssignFileRefManual.CheckedChanged += new System.EventHandler(this.chkAssignFileRefManual_CheckedChanged);
			// 
			// txtSourceUsr
			// 
			this.txtSourceUsr.Location = new System.Drawing.Point(120, 157);
			this.txtSourceUsr.Name = "txtSourceUsr";
			this.txtSourceUsr.Size = new System.Drawing.Size(152, 23);
			this.txtSourceUsr.TabIndex = 10;
			this.txtSourceUsr.Text = "sa";
			// 
			// txtSourcePwd
			// 
			this.txtSourcePwd.Location = new System.Drawing.Point(120, 178);
			this.txtSourcePwd.Name = "txtSourcePwd";
			this.txtSourcePwd.PasswordChar = '*';
			this.txtSourcePwd.Size = new System.Drawing.Size(152, 23);
			this.txtSourcePwd.TabIndex = 11;
			this.txtSourcePwd.Text = "sa";
			// 
			// txtDestiUsr
			// 
			this.txtDestiUsr.Location = new System.Drawing.Point(120, 277);
			this.txtDestiUsr.Name = "txtDestiUsr";
			this.txtDestiUsr.Size = new System.Drawing.Size(152, 23);
			this.txtDestiUsr.TabIndex = 6;
			this.txtDestiUsr.Text = "sa";
			// 
			// txtDestiPwd
			// 
			this.txtDestiPwd.Location = new System.Drawing.Point(120, 298);
			this.txtDestiPwd.Name = "txtDestiPwd";
			this.txtDestiPwd.PasswordChar = '*';
			this.txtDestiPwd.Size = new System.Drawing.Size(152, 23);
			this.txtDestiPwd.TabIndex = 7;
			this.txtDestiPwd.Text = "sa";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "SmartDataPath";
			this.label1.Visible = false;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(0, 212);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(216, 16);
			this.label2.TabIndex = 41;
			this.label2.Text = "Destination/Customer DataBase :";
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(32, 279);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(80, 16);
			this.label6.TabIndex = 5;
			this.label6.Text = "LogIn";
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label7.Location = new System.Drawing.Point(32, 300);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(80, 16);
			this.label7.TabIndex = 5;
			this.label7.Text = "Password";
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label9.Location = new System.Drawing.Point(0, 93);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(248, 16);
			this.label9.TabIndex = 42;
			this.label9.Text = "Source Data (CleanAc) DataBase :";
			// 
			// txtSmartDataPath
			// 
			this.txtSmartDataPath.Location = new System.Drawing.Point(120, 32);
			this.txtSmartDataPath.Name = "txtSmartDataPath";
			this.txtSmartDataPath.Size = new System.Drawing.Size(208, 23);
			this.txtSmartDataPath.TabIndex = 3;
			this.txtSmartDataPath.Text = "D:\\OGLEDATA";
			this.txtSmartDataPath.Visible = false;
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label8.Location = new System.Drawing.Point(32, 118);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(82, 16);
			this.label8.TabIndex = 4;
			this.label8.Text = "Server";
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label10.Location = new System.Drawing.Point(32, 138);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(80, 16);
			this.label10.TabIndex = 5;
			this.label10.Text = "Database";
			// 
			// label11
			// 
			this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label11.Location = new System.Drawing.Point(32, 159);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(80, 16);
			this.label11.TabIndex = 5;
			this.label11.Text = "LogIn";
			// 
			// label12
			// 
			this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label12.Location = new System.Drawing.Point(32, 183);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(80, 16);
			this.label12.TabIndex = 5;
			this.label12.Text = "Password";
			// 
			// txtDestiConString
			// 
			this.txtDestiConString.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtDestiConString.Location = new System.Drawing.Point(320, 528);
			this.txtDestiConString.Name = "txtDestiConString";
			this.txtDestiConString.Size = new System.Drawing.Size(256, 23);
			this.txtDestiConString.TabIndex = 11;
			this.txtDestiConString.Visible = false;
			// 
			// rbOracle
			// 
			this.rbOracle.AutoSize = true;
			this.rbOracle.Location = new System.Drawing.Point(103, 61);
			this.rbOracle.Name = "rbOracle";
			this.rbOracle.Size = new System.Drawing.Size(68, 21);
			this.rbOracle.TabIndex = 60;
			this.rbOracle.TabStop = true;
			this.rbOracle.Text = "&Oracle";
			this.rbOracle.UseVisualStyleBackColor = true;
			this.rbOracle.CheckedChanged += new System.EventHandler(this.rbOracle_CheckedChanged);
			// 
			// rbSqlSer
			// 
			this.rbSqlSer.AutoSize = true;
			this.rbSqlSer.Location = new System.Drawing.Point(12, 61);
			this.rbSqlSer.Name = "rbSqlSer";
			this.rbSqlSer.Size = new System.Drawing.Size(92, 21);
			this.rbSqlSer.TabIndex = 59;
			this.rbSqlSer.TabStop = true;
			this.rbSqlSer.Text = "&Sql Server";
			this.rbSqlSer.UseVisualStyleBackColor = true;
			this.rbSqlSer.CheckedChanged += new System.EventHandler(this.rbSqlSer_CheckedChanged);
			// 
			// DbUpdate
			// 
			this.AcceptButton = this.cmdProcess;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
			this.CancelButton = this.cmdClose;
			this.ClientSize = new System.Drawing.Size(804, 349);
			this.Controls.Add(this.rbOracle);
			this.Controls.Add(this.rbSqlSer);
			this.Controls.Add(this.txtDestiPwd);
			this.Controls.Add(this.txtDestiUsr);
			this.Controls.Add(this.txtDestiDb);
			this.Controls.Add(this.txtSmartDataPath);
			this.Controls.Add(this.txtSourcePwd);
			this.Controls.Add(this.txtSourceUsr);
			this.Controls.Add(this.txtDestiConString);
			this.Controls.Add(this.txtSourceConString);
			this.Controls.Add(this.txtDestiServer);
			this.Controls.Add(this.txtSourceDb);
			this.Controls.Add(this.txtSourceServer);
			this.Controls.Add(this.txtPreScriptXmlFile);
			this.Controls.Add(this.txtSmartOglePath);
			this.Controls.Add(this.txtSyncScriptSqlFile);
			this.Controls.Add(this.txtPostScriptSqlFile);
			this.Controls.Add(this.txtXmlFile);
			this.Controls.Add(this.txtSyncToolFile);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblDatabase);
			this.Controls.Add(this.lblServer);
			this.Controls.Add(this.chkAssignFileRefManual);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.cmdProcess);
			this.Controls.Add(this.ChkSyncScript);
			this.Controls.Add(this.chkPreProcess);
			this.Controls.Add(this.chkInbuiltRec);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.grpSyncScript);
			this.Controls.Add(this.grpInbuiltRec);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.label12);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "DbUpdate";
			this.Text = "DbUpdate";
			this.Load += new System.EventHandler(this.DbUpdate_Load);
			this.grpSyncScript.ResumeLayout(false);
			this.grpInbuiltRec.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Sets up the provider radio and the drive letter of the default paths when the form is
		/// first shown.
		/// </summary>
		private void DbUpdate_Load(object sender, System.EventArgs e)
		{
			string curDir=System.Environment.CurrentDirectory.ToString();
			// The comparison is case-insensitive through ToLower. Setting Checked raises the
			// matching CheckedChanged handler, so the connection boxes get overwritten with that
			// provider's defaults here.
			if(DataBase.getDefaultProviderName().ToLower()=="system.data.oracleclient")
			{
				rbSqlSer.Checked=false;
				rbOracle.Checked=true;
			}
			else
			{
				rbSqlSer.Checked=true;
				rbOracle.Checked=false;
			}
			// Paths that start with a backslash keep their defaults. Otherwise the first character
			// of each default path is swapped for the current drive: with a working directory of
			// "C:\work", "D:\SMARTOGLE" becomes "C:\SMARTOGLE", and the TextChanged event then
			// rebuilds the file path boxes.
			if(curDir.Substring(0,1)!="\\")
			{
				string drive=curDir.Substring(0,1);
				txtSmartOglePath.Text=drive+txtSmartOglePath.Text.Substring(1);
				txtSmartDataPath.Text=drive+txtSmartDataPath.Text.Substring(1);
			}

		}

		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Stops the mssqlserver service with "net stop" through the UI helper.
		/// </summary>
		private void cmdStopSqlService_Click(object sender, System.EventArgs e)
		{
			DbProcessUIHelper.runFile("net","stop mssqlserver");
		}

		/// <summary>
		/// Starts the mssqlserver service with "net start" through the UI helper.
		/// </summary>
		private void cmdStartSqlService_Click(object sender, System.EventArgs e)
		{
			DbProcessUIHelper.runFile("net","start mssqlserver");
		}


		/// <summary>
		/// Trims the base path, removes at most one trailing slash or backslash and appends
		/// "\File", so "D:\SMARTOGLE\" becomes "D:\SMARTOGLE\File".
		/// </summary>
		private string getFilePath()
		{
			string path=this.txtSmartOglePath.Text.Trim();
			if(path.EndsWith("/") || path.EndsWith("\\"))
				path=path.Substring(0,path.Length-1);
			path=path+"\\File";
			return path;
		}

		/// <summary>
		/// Same trimming as getFilePath, but with no subfolder appended; it is used to find
		/// destination .mdf files.
		/// </summary>
		private string getDataPath()
		{
			string path=this.txtSmartDataPath.Text.Trim();
			if(path.EndsWith("/") || path.EndsWith("\\"))
				path=path.Substring(0,path.Length-1);
			return path;
		}

		private void cmdProcess_Click(object sender, System.EventArgs e)
		{
			process();
		}

		/// <summary>
		/// Collects every failure into one message instead of stopping at the first, shows that
		/// message once, and returns false if any check failed.
		/// </summary>
		private bool validatefiles()
		{
			bool retVal=true;
			DbProcessHelper  helper =new DbProcessHelper();
			DbProcessDataHelper dataHelper=new DbProcessDataHelper();
			string msg="";
			// The destination connection is always tested, because the pre-process and inbuilt
			// record stages both work on it.
			if(! dataHelper.isValidConString(this.getDestiConString()))
			{
				msg=msg+"\n Customer Database is not connecting ";
				retVal=false;
			}
			// The source database is needed only by the sync stage, so its connection is tested
			// only when that stage is checked.
			if(ChkSyncScript.Checked)
			{
				if(! dataHelper.isValidConString(this.getSourceConString()))
				{
					msg=msg+"\n CleanAc Database is not connecting ";
					retVal=false;
				}
			}
			if(ChkSyncScript.Checked && optLoadSyncTool.Checked && getSourceConString().ToString().Trim()=="")
			{
				msg=msg+"\n Source/CleanAc database is not selected ! Process Terminated ! ";
				retVal=false;
			}
			if(chkPreProcess.Checked)
			{
				if(!File.Exists(txtPreScriptXmlFile.Text))
				{
					retVal=false;
					msg=msg+"\n File not found for Preprocess sql file : "+txtPreScriptXmlFile.Text;
				}
			}
			if(this.ChkSyncScript.Checked)
			{
				if(this.optSyncScript.Checked)
				{
					if(!File.Exists(txtSyncScriptSqlFile.Text))
					{
						retVal=false;
						msg=msg+"\n  File not found for Sync Script process sql file : "+txtSyncScriptSqlFile.Text;
					}
				}
				if(this.optLoadSyncTool.Checked)
				{
					if(!File.Exists(txtSyncToolFile.Text))
					{
						retVal=false;
						msg=msg+"\n  Sync Tool File not found : "+txtSyncToolFile.Text;
					}
				}
			}
			// For each stage, only the file that belongs to the selected radio button is checked.
			if(this.chkInbuiltRec.Checked)
			{
				if(this.optPostScript.Checked)
				{
					if(!File.Exists(txtPostScriptSqlFile.Text))
					{
						retVal=false;
						msg=msg+"\n  File not found for post Script process sql file : "+txtPostScriptSqlFile.Text;
					}
				}

				if(this.optXmlDs2DestiData.Checked)
				{
					if(!File.Exists(txtXmlFile.Text))
					{
						retVal=false;
						msg=msg+"\n  Xml File  not found : "+this.txtXmlFile.Text;
					}
				}
			}
			if(!retVal)
			{
				MessageBox.Show(" Error !! \n"+msg);
			}


			return retVal;
		}

		/// <summary>
		/// Wraps a value in double quotes and escapes any embedded quote with a backslash, so ab"c
		/// becomes "ab\"c". It keeps values with spaces together as one command-line argument.
		/// </summary>
		private static string quoteArg(string value)
		{
			return "\""+value.Replace("\"","\\\"")+"\"";
		}

		/// <summary>
		/// Runs the selected stages in order: pre-process, then sync, then inbuilt records. If the
		/// user answers No to a confirmation, or validation fails, nothing at all is run.
		/// </summary>
		private void process()
		{
			string result=" Process Status : \n";
			if(MessageBox.Show(" Have You Taken Database Backup ?  ","Confirmation",MessageBoxButtons.YesNo)==DialogResult.No)
			{
				MessageBox.Show(" Please Take Backup. Now sync process is treminated. Retry after Backup  ");
				return;
			}
			if(!this.validatefiles())
			{
				MessageBox.Show(" Process Terminalted due to invalid files ! Retry ");
				result=result+"  Process Terminalted due to invalid files ! Retry \n";
				return;
			}
			DbProcessHelper  helper =new DbProcessHelper();
			DbProcessDataHelper  dataHelper =new DbProcessDataHelper();
			if(chkPreProcess.Checked)
			{
				// Loads the pre-process XML into a DataSet and hands it to the helper, which
				// executes the scripts it contains.
				DataSet ds =new DataSet();
				ds=DbProcessUIHelper.xmlToDataSet(txtPreScriptXmlFile.Text);
				helper.executeSqlScriptDs(ds);
				result=result+"  PreProcess Sql execution    \n";
			}
			if(ChkSyncScript.Checked)
			{
				if(optSyncScript.Checked)
				{
					// Builds sqlcmd arguments as -S server, -d database, -U login, -P password and
					// -i script file from the destination boxes, each one quoted.
					string args=" -S "+quoteArg(this.txtDestiServer.Text)+" -d "+quoteArg(txtDestiDb.Text)+ " -U "+ quoteArg(txtDestiUsr.Text)+" -P "+ quoteArg(this.txtDestiPwd.Text)+"  -i "+quoteArg(txtSyncScriptSqlFile.Text);
					DbProcessUIHelper.runFile("sqlcmd",args);

					result=result+"  Sync Script file execution Process    \n";
				}
				if(this.optLoadSyncTool.Checked)
				{
					// Starts the sync tool with no arguments. The dialog after it lists the
					// server, login, password and database of both sides, each padded to 20
					// characters, so the user can enter them in the tool. Answering No ends the
					// process before the inbuilt record stage.
					DbProcessUIHelper.runFile(this.txtSyncToolFile.Text,"");
					string instruction="INSTRUCTION FOR  MSSQL SYNC TOLLKIT PROCESS:                       -------------------------------------------------------------------------------    \n"+
						" After completion of MsSql Sync Setup it will load MSSQL Sync Toolkit Lite Ver.2.3 Software \n"+
						" Here after You may observe MSSQL Sync Tool Process Dialog Box : \n"+
						" [Please Don’t terminate the process After completion of the process bar press Continue button]        \n"+
						" Then select Connect to Database tool from toolbar ( eg. 1st object of the tool bar)                                                 \n"+
						"  The select Database  :                                                                                               \n"		+
						"   Source Database                        Your Database (Destination/Customer DB)                                                  \n"+
						"     Server      : "+this.txtSourceServer.Text.ToString().Trim().PadRight(20)+"     Server      : "+txtDestiServer.Text.ToString().Trim().PadRight(20)+"                                                 \n"+
						"     Login       : "+this.txtSourceUsr.Text.ToString().Trim().PadRight(20)+"                 Login       :"+txtDestiUsr.Text.ToString().Trim().PadRight(20)+" \n"+
						"     Password    : "+this.txtSourcePwd.Text.ToString().Trim().PadRight(20)+"                 Password    :"+txtDestiPwd.Text.ToString().Trim().PadRight(20)+" \n"+
						"     Database    : "+this.txtSourceDb.Text.Trim().PadRight(20)+"     Database    : "+ txtDestiDb.Text.Trim().PadRight(20)+"                                                     \n"+
						"     TimeOut     : 100                         TimeOut     : 100                                                          \n\n" +
						"   Then Press Connect buttion (eg. Tool Bar 1st Button)                                                    \n"+
						"   Then Select Actions >> Compare Databases >> By Structure from Menu                                                     \n"+
						"   Then Select Actions >> Sync Databases >> Sync Databases from Menu                                                     \n"+
						"	Then Press log tab at bottom  :                                                    \n"+
						"	  Status should be   :     All objects sync successfully!                                                      \n"+
						" -------------------------------------------------------------------------------                                                 \n" +
						"  SYNC PROCESS IS EXECUTED WITHOUT ERROR ? ";
					if(MessageBox.Show(instruction,"Sync ToolKit Instraction ",MessageBoxButtons.YesNo)==DialogResult.No)
					{
						MessageBox.Show(" Warning !!!! Sync Process is Terminated by user ! Retry ");
						result=result+"  Warning !!!!  Sync Process is Terminated by user ! Retry   \n";
						return;
					}
				}
			}
			// Removes every row from eight tables, using the "1=1" condition, before the records
			// are reloaded. If any delete throws, the error is shown and the reload and tree steps
			// are skipped.
			if(chkInbuiltRec.Checked)
			{
				try
				{
					this.getDestiConString();
					dataHelper.deleteRecFromTable("MenuDesignerItem","1=1");
					dataHelper.deleteRecFromTable("MenuItem","1=1");
					dataHelper.deleteRecFromTable("Form","1=1");
					dataHelper.deleteRecFromTable("GqTblMast","1=1");
					dataHelper.deleteRecFromTable("GqRptTbl","1=1");
					dataHelper.deleteRecFromTable("GqRptMast","1=1");
					dataHelper.deleteRecFromTable("GqOperator","1=1");
					dataHelper.deleteRecFromTable("GqField","1=1");

				}
				catch(Exception ex)
				{
					MessageBox.Show(" Error While Deleting Records from MenuDesignerItem/Menuitem of Destination Database \n"+ex.ToString());
					return;
				}
				// The reload comes either from a sqlcmd script run against the destination or from
				// the XML file through dsInsert, depending on the selected radio button.
				if(this.optPostScript.Checked)
				{
					string args=" -S "+quoteArg(this.txtDestiServer.Text)+" -d "+quoteArg(txtDestiDb.Text)+ " -U "+ quoteArg(txtDestiUsr.Text)+" -P "+ quoteArg(this.txtDestiPwd.Text)+"  -i "+quoteArg(txtPostScriptSqlFile.Text);
					DbProcessUIHelper.runFile("sqlcmd",args);
				}
				if(this.optXmlDs2DestiData.Checked)
				{
					dataHelper.dsInsert(this.txtXmlFile.Text);
				}
				// The trees are regenerated only after the reload, so they are built from the
				// freshly inserted records.
				dataHelper.generateAcTree();
				dataHelper.generateAllTree();
				result=result+"  Updating Internal records execution     \n";
			}
			MessageBox.Show(" Process over");
			return;
		}
		
		/// <summary>
		/// Switches the file path boxes between manual entry and automatic paths.
		/// </summary>
		private void chkAssignFileRefManual_CheckedChanged(object sender, System.EventArgs e)
		{
			this.setFileName();
		}

		/// <summary>
		/// When manual, only enables the five path boxes and keeps what the user typed. Otherwise
		/// the paths are rebuilt from the base folder first, then locked.
		/// </summary>
		private void setFileName()
		{
			if(chkAssignFileRefManual.Checked)
			{
				this.txtPreScriptXmlFile.Enabled=true;
				this.txtSyncScriptSqlFile.Enabled=true;
				this.txtSyncToolFile.Enabled=true;
				this.txtPostScriptSqlFile.Enabled=true;
				this.txtXmlFile.Enabled=true;
			}
			else
			{
				assignAutoFilePath();
				this.txtPreScriptXmlFile.Enabled=false;
				this.txtSyncScriptSqlFile.Enabled=false;
				this.txtSyncToolFile.Enabled=false;
				this.txtPostScriptSqlFile.Enabled=false;
				this.txtXmlFile.Enabled=false;
			}
		}
		/// <summary>
		/// Derives all five paths from getFilePath, so a base of "D:\SMARTOGLE" gives
		/// "D:\SMARTOGLE\File\PreScript.xml" and so on.
		/// </summary>
		private void assignAutoFilePath()
		{
			string filePath=this.getFilePath();
			this.txtPreScriptXmlFile.Text=filePath+"\\PreScript.xml";
			this.txtSyncScriptSqlFile.Text=filePath+"\\SyncScript.sql";
			this.txtSyncToolFile.Text=filePath+"\\sqlsync.Exe";
			this.txtPostScriptSqlFile.Text=filePath+"\\PostScript.sql";
			this.txtXmlFile.Text=filePath+"\\CleanAc.xml";
		}

		/// <summary>
		/// Fires on every keystroke. In manual mode setFileName only re-enables the boxes, so paths
		/// the user typed are kept.
		/// </summary>
		private void txtSmartOglePath_TextChanged(object sender, System.EventArgs e)
		{
			this.setFileName();
		}

		private void cmdSyncTool_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Opens a DbClean form without a modal wait.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			DbClean  frmDbClean =new DbClean();
			frmDbClean.Show();
	
		}

		/// <summary>
		/// Tries to open a connection with a fixed connection string through the default provider.
		/// The SqlScript form opens only if GetConnection does not throw; any exception shows a
		/// message and returns.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			string serConStr=@" Server= sqlhost.example ;UID= sa ;PWD= YOUR_PASSWORD ;database= PridalinCustomer ;persist security info =true;Timeout= 100";
			DataBase  serData =new DataBase(DataBase.getDefaultProviderName(),serConStr);
			try
			{
				serData.GetConnection();
			}
			catch
			{
				MessageBox.Show("Unable to connect Database ! this process is Allowed only at PRIDALIN. Contact Programe Vendor  ");
				return;
			}
			SqlScript frmSsriptDb =new SqlScript();
			frmSsriptDb.Show();
		}

		/// <summary>
		/// Looks for "&lt;FilePath&gt;\&lt;source db&gt;_data.mdf". If the database name is blank
		/// or the file does not exist, an empty file name is passed to AttachDb with "A" as its
		/// first argument.
		/// </summary>
		private void CmdAttachSorceDb_Click(object sender, System.EventArgs e)
		{
			string fileName="";
			if(this.txtSourceDb.Text.Trim()!="")
			{
				fileName=this.getFilePath()+"\\"+this.txtSourceDb.Text.Trim()+"_data.mdf";
			}
			if(!System.IO.File.Exists(fileName))
				fileName="";
			AttachDb fmAttachDb=new AttachDb("A",this.txtSourceServer.Text,this.txtSourceDb.Text,this.txtSourceUsr.Text,
				this.txtSourcePwd.Text,fileName);
			fmAttachDb.Show();
		}

		/// <summary>
		/// Uses the data path instead of the File folder. It is blocked while txtSmartDataPath is
		/// hidden, because the path would come from a box the user cannot see or edit.
		/// </summary>
		private void cmdAttachDestiDb_Click(object sender, System.EventArgs e)
		{
			if (!this.txtSmartDataPath.Visible)
			{
				MessageBox.Show(" txtSmartDataPath (eg. destination data path ) not visibled to user ! Process Terminated");
				return ;
			}
			string fileName="";
			if(this.txtDestiDb.Text.Trim()!="")
			{
				fileName=this.getDataPath()+"\\"+this.txtDestiDb.Text.Trim()+"_data.mdf";
			}
			// A missing or unbuilt file name becomes empty before it is passed on, just as for the
			// source database.
			if(!System.IO.File.Exists(fileName))
				fileName="";
			AttachDb fmAttachDb=new AttachDb("D",this.txtDestiServer.Text,this.txtDestiDb.Text,this.txtDestiUsr.Text,
				this.txtDestiPwd.Text,fileName);
			fmAttachDb.Show();
		}

		/// <summary>
		/// Passes an empty file name with the source connection values to AttachDb.
		/// </summary>
		private void CmdDetachSourceDb_Click(object sender, System.EventArgs e)
		{
			AttachDb fmAttachDb=new AttachDb("D",this.txtSourceServer.Text,this.txtSourceDb.Text,this.txtSourceUsr.Text,
				this.txtSourcePwd.Text,"");
			fmAttachDb.Show();
		}

		/// <summary>
		/// Same as the source case, but with the destination connection values.
		/// </summary>
		private void cmdDetachDestiDb_Click(object sender, System.EventArgs e)
		{
			AttachDb fmAttachDb=new AttachDb("D",this.txtDestiServer.Text,this.txtDestiDb.Text,this.txtDestiUsr.Text,
				this.txtDestiPwd.Text,"");
			fmAttachDb.Show();
		}

		/// <summary>
		/// Opens a CompareRec form without a modal wait.
		/// </summary>
		private void button3_Click_1(object sender, System.EventArgs e)
		{
			CompareRec  compareRec=new CompareRec();
			compareRec.Show();
		}

		/// <summary>
		/// Joins the destination boxes into a key=value string, for example " Server= (local);UID =
		/// sa;PWD = ...;database = CleanAc;persist security info=True;Timeout=1000". The values are
		/// inserted exactly as typed.
		/// </summary>
		private string getDestiConString()
		{
			string conString=" Server= "
				+this.txtDestiServer.Text+";UID = "
				+this.txtDestiUsr.Text+";PWD = "
				+this.txtDestiPwd.Text+";database = "
				+this.txtDestiDb.Text+";persist security info=True;Timeout=1000";
			return conString;
		}
		/// <summary>
		/// Same layout as getDestiConString, built from the source boxes.
		/// </summary>
		private string getSourceConString()
		{
			string conString=" Server = "+txtSourceServer.Text+";UID = "
				+this.txtSourceUsr.Text+";PWD = "
				+this.txtSourcePwd.Text+";database = "
				+this.txtSourceDb.Text+";persist security info=True;Timeout=1000";
			return conString;
		}

		/// <summary>
		/// Detaches the source database through the helper with the connection type taken from the
		/// radio buttons. Any exception is shown and turned into a false return.
		/// </summary>
		private bool detachCleanAc()
		{
			bool retVal=true;
			DbProcessHelper  helper =new DbProcessHelper();
			string conType="sql";
			if(this.rbOracle.Checked)
				conType="oracle";
			try
			{
				helper.ditachDb(this.txtSourceDb.Text,this.txtSourceServer.Text,
					this.txtSourceUsr.Text,this.txtSourcePwd.Text,conType);
			}
			catch(Exception e)
			{
				retVal=false;
				MessageBox.Show("Error! Detach "+this.txtSourceDb.Text+" process failure "+e.ToString());
			}
			return retVal;
		}

		/// <summary>
		/// Attaches the source database from "&lt;FilePath&gt;\&lt;db&gt;_data.mdf", using the same
		/// connection type rule and error handling as detachCleanAc.
		/// </summary>
		private bool attachCleanAc()
		{
			bool retVal=true;
			DbProcessHelper  helper =new DbProcessHelper();
			string conType="sql";
			if(this.rbOracle.Checked)
				conType="oracle";
			try
			{
				helper.attachDb(this.txtSourceDb.Text,this.getFilePath()+"\\"+this.txtSourceDb.Text.Trim()+"_data.mdf",this.txtSourceServer.Text,
					this.txtSourceUsr.Text,this.txtSourcePwd.Text,conType);
			}
			catch(Exception e)
			{
				retVal=false;
				MessageBox.Show("Error! Attach "+this.txtSourceDb.Text+" process failure "+e.ToString());
			}
			return retVal;
		}

		/// <summary>
		/// Opens a UserMasterData form without a modal wait.
		/// </summary>
		private void cmdUsrMasterData_Click(object sender, System.EventArgs e)
		{
			UserMasterData fm=new UserMasterData();
			fm.Show();
		}

		/// <summary>
		/// Acts only when this radio becomes checked, and then overwrites every connection box with
		/// the SQL Server defaults, discarding any values the user entered. Unchecking the other
		/// radio runs its handler, which does nothing while its radio is unchecked.
		/// </summary>
		private void rbSqlSer_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rbSqlSer.Checked)
			{
				this.rbOracle.Checked=false;
				this.txtSourceDb.Enabled=true;
				this.label8.Text="Server";
                this.txtSourceServer.Text="(local)";
                this.txtSourceDb.Text="CleanAc";
				this.txtSourceUsr.Text="sa";
				this.txtSourcePwd.Text="sa";
				this.txtDestiDb.Enabled=true;
				this.lblServer.Text="Server";
				this.txtDestiServer.Text="(local)";
				this.txtDestiDb.Text="CleanAc";
				this.txtDestiUsr.Text="sa";
				this.txtDestiPwd.Text="sa";
			}
		}

		private void rbOracle_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rbOracle.Checked)
			{
				this.rbSqlSer.Checked=false;
				this.txtSourceDb.Enabled=false;
				this.txtSourceDb.Text=string.Empty;
				this.label8.Text="Data Source" ;
				this.txtSourceServer.Text="127.0.0.1";
				this.txtSourceUsr.Text="SYSTEM";
				this.txtSourcePwd.Text="sa";
				this.txtDestiDb.Enabled=false;
				this.txtDestiDb.Text=string.Empty;
				this.lblServer.Text="Data Source";
				this.txtDestiServer.Text="127.0.0.1";
				this.txtDestiUsr.Text="SYSTEM";
				this.txtDestiPwd.Text="sa";
			}
		}
	}
}
