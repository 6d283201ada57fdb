/*
 * Runs a database clean and exports the result to XML, against the connection held in the shared
 * Common.DBConnectionInfo singleton. Load and the "....." button copy that connection into
 * read-only text boxes, and the DbConne dialog can change it. The process button then does one of
 * two things. In Truncate mode it truncates, updates inbuilt records and cleans the database, and
 * this is allowed only on CLEANAC. In Inbuilt mode it updates inbuilt records into a DataSet.
 * Either way it writes XML. The Process Type radios decide whether the All/Inbuilt table choice
 * can be changed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
namespace dbprocessUI
{
	/// <summary>
	/// Summary description for DbClean.
	/// </summary>
	public class DbClean : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblDatabase;
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.TextBox txtSourceDb;
		private System.Windows.Forms.Button cmdSourceDb;
		private System.Windows.Forms.TextBox txtSourceServer;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.Button cmdDbClean;
		private System.Windows.Forms.TextBox txtStatus;
		private System.Windows.Forms.TextBox txtXmlFile;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.TextBox txtInbuilttablelist;
		private System.Windows.Forms.Label lblInbuilttablelist;
		private System.Windows.Forms.RadioButton rbAll;
		private System.Windows.Forms.RadioButton rbDefault;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtDropedView;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbTruncate;
		private System.Windows.Forms.RadioButton rbInbuilt;
		private System.Windows.Forms.TextBox txtSourceUserName;
		private System.Windows.Forms.TextBox txtSourcePwd;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DbClean()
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
			this.cmdDbClean = new System.Windows.Forms.Button();
			this.lblDatabase = new System.Windows.Forms.Label();
			this.lblServer = new System.Windows.Forms.Label();
			this.txtSourceDb = new System.Windows.Forms.TextBox();
			this.cmdSourceDb = new System.Windows.Forms.Button();
			this.txtSourceServer = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cmdClose = new System.Windows.Forms.Button();
			this.txtStatus = new System.Windows.Forms.TextBox();
			this.txtXmlFile = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.txtInbuilttablelist = new System.Windows.Forms.TextBox();
			this.lblInbuilttablelist = new System.Windows.Forms.Label();
			this.rbAll = new System.Windows.Forms.RadioButton();
			this.rbDefault = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.txtDropedView = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rbTruncate = new System.Windows.Forms.RadioButton();
			this.rbInbuilt = new System.Windows.Forms.RadioButton();
			this.txtSourceUserName = new System.Windows.Forms.TextBox();
			this.txtSourcePwd = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdDbClean
			// 
			this.cmdDbClean.Location = new System.Drawing.Point(512, 314);
			this.cmdDbClean.Name = "cmdDbClean";
			this.cmdDbClean.Size = new System.Drawing.Size(128, 32);
			this.cmdDbClean.TabIndex = 25;
			this.cmdDbClean.Text = "DbClean &Process";
			this.cmdDbClean.Click += new System.EventHandler(this.cmdDbClean_Click);
			// 
			// lblDatabase
			// 
			this.lblDatabase.Location = new System.Drawing.Point(417, 7);
			this.lblDatabase.Name = "lblDatabase";
			this.lblDatabase.Size = new System.Drawing.Size(136, 16);
			this.lblDatabase.TabIndex = 22;
			this.lblDatabase.Text = "Database";
			// 
			// lblServer
			// 
			this.lblServer.Location = new System.Drawing.Point(275, 6);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new System.Drawing.Size(120, 16);
			this.lblServer.TabIndex = 21;
			this.lblServer.Text = "Server";
			// 
			// txtSourceDb
			// 
			this.txtSourceDb.Location = new System.Drawing.Point(417, 23);
			this.txtSourceDb.Name = "txtSourceDb";
			this.txtSourceDb.ReadOnly = true;
			this.txtSourceDb.Size = new System.Drawing.Size(136, 20);
			this.txtSourceDb.TabIndex = 20;
			// 
			// cmdSourceDb
			// 
			this.cmdSourceDb.Location = new System.Drawing.Point(237, 20);
			this.cmdSourceDb.Name = "cmdSourceDb";
			this.cmdSourceDb.Size = new System.Drawing.Size(32, 24);
			this.cmdSourceDb.TabIndex = 19;
			this.cmdSourceDb.Text = ".....";
			this.cmdSourceDb.Click += new System.EventHandler(this.cmdSourceDb_Click);
			// 
			// txtSourceServer
			// 
			this.txtSourceServer.Location = new System.Drawing.Point(275, 22);
			this.txtSourceServer.Name = "txtSourceServer";
			this.txtSourceServer.ReadOnly = true;
			this.txtSourceServer.Size = new System.Drawing.Size(144, 20);
			this.txtSourceServer.TabIndex = 18;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(122, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(92, 20);
			this.label1.TabIndex = 17;
			this.label1.Text = "Source Database ";
			// 
			// cmdClose
			// 
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.Location = new System.Drawing.Point(646, 314);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(96, 32);
			this.cmdClose.TabIndex = 24;
			this.cmdClose.Text = "&Close";
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// txtStatus
			// 
			this.txtStatus.Location = new System.Drawing.Point(24, 161);
			this.txtStatus.Multiline = true;
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtStatus.Size = new System.Drawing.Size(712, 40);
			this.txtStatus.TabIndex = 26;
			// 
			// txtXmlFile
			// 
			this.txtXmlFile.Location = new System.Drawing.Point(264, 64);
			this.txtXmlFile.Name = "txtXmlFile";
			this.txtXmlFile.Size = new System.Drawing.Size(456, 20);
			this.txtXmlFile.TabIndex = 27;
			this.txtXmlFile.Text = "C:\\Del\\CleanAc.xml";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 64);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(256, 16);
			this.label2.TabIndex = 17;
			this.label2.Text = "Xml Filename With Path for Cleaned data records";
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(24, 314);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(336, 16);
			this.lblStatus.TabIndex = 31;
			// 
			// txtInbuilttablelist
			// 
			this.txtInbuilttablelist.Location = new System.Drawing.Point(24, 116);
			this.txtInbuilttablelist.Multiline = true;
			this.txtInbuilttablelist.Name = "txtInbuilttablelist";
			this.txtInbuilttablelist.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtInbuilttablelist.Size = new System.Drawing.Size(712, 39);
			this.txtInbuilttablelist.TabIndex = 32;
			// 
			// lblInbuilttablelist
			// 
			this.lblInbuilttablelist.ForeColor = System.Drawing.Color.Black;
			this.lblInbuilttablelist.Location = new System.Drawing.Point(24, 93);
			this.lblInbuilttablelist.Name = "lblInbuilttablelist";
			this.lblInbuilttablelist.Size = new System.Drawing.Size(144, 18);
			this.lblInbuilttablelist.TabIndex = 33;
			this.lblInbuilttablelist.Text = "Generate XML/Script  For  : ";
			// 
			// rbAll
			// 
			this.rbAll.AutoSize = true;
			this.rbAll.Checked = true;
			this.rbAll.Location = new System.Drawing.Point(177, 91);
			this.rbAll.Name = "rbAll";
			this.rbAll.Size = new System.Drawing.Size(71, 17);
			this.rbAll.TabIndex = 34;
			this.rbAll.TabStop = true;
			this.rbAll.Text = "&All Tables";
			this.rbAll.UseVisualStyleBackColor = true;
			this.rbAll.CheckedChanged += new System.EventHandler(this.rbAll_CheckedChanged);
			// 
			// rbDefault
			// 
			this.rbDefault.AutoSize = true;
			this.rbDefault.Location = new System.Drawing.Point(264, 91);
			this.rbDefault.Name = "rbDefault";
			this.rbDefault.Size = new System.Drawing.Size(229, 17);
			this.rbDefault.TabIndex = 35;
			this.rbDefault.Text = "&Inbuilt Tables ( as per below inlist condition)";
			this.rbDefault.UseVisualStyleBackColor = true;
			this.rbDefault.CheckedChanged += new System.EventHandler(this.rbDefault_CheckedChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(21, 204);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(105, 16);
			this.label3.TabIndex = 36;
			this.label3.Text = "Droped View List:";
			// 
			// txtDropedView
			// 
			this.txtDropedView.BackColor = System.Drawing.SystemColors.Info;
			this.txtDropedView.Location = new System.Drawing.Point(24, 223);
			this.txtDropedView.Multiline = true;
			this.txtDropedView.Name = "txtDropedView";
			this.txtDropedView.ReadOnly = true;
			this.txtDropedView.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtDropedView.Size = new System.Drawing.Size(712, 85);
			this.txtDropedView.TabIndex = 37;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rbTruncate);
			this.groupBox1.Controls.Add(this.rbInbuilt);
			this.groupBox1.Location = new System.Drawing.Point(12, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(92, 55);
			this.groupBox1.TabIndex = 38;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Process Type";
			this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
			// 
			// rbTruncate
			// 
			this.rbTruncate.AutoSize = true;
			this.rbTruncate.Location = new System.Drawing.Point(6, 32);
			this.rbTruncate.Name = "rbTruncate";
			this.rbTruncate.Size = new System.Drawing.Size(68, 17);
			this.rbTruncate.TabIndex = 40;
			this.rbTruncate.Text = "&Truncate";
			this.rbTruncate.UseVisualStyleBackColor = true;
			this.rbTruncate.CheckedChanged += new System.EventHandler(this.rbTruncate_CheckedChanged);
			// 
			// rbInbuilt
			// 
			this.rbInbuilt.AutoSize = true;
			this.rbInbuilt.Checked = true;
			this.rbInbuilt.Location = new System.Drawing.Point(6, 12);
			this.rbInbuilt.Name = "rbInbuilt";
			this.rbInbuilt.Size = new System.Drawing.Size(53, 17);
			this.rbInbuilt.TabIndex = 39;
			this.rbInbuilt.TabStop = true;
			this.rbInbuilt.Text = "&Inbuilt";
			this.rbInbuilt.UseVisualStyleBackColor = true;
			this.rbInbuilt.CheckedChanged += new System.EventHandler(this.rbInbuilt_CheckedChanged);
			// 
			// txtSourceUserName
			// 
			this.txtSourceUserName.Location = new System.Drawing.Point(559, 23);
			this.txtSourceUserName.Name = "txtSourceUserName";
			this.txtSourceUserName.ReadOnly = true;
			this.txtSourceUserName.Size = new System.Drawing.Size(93, 20);
			this.txtSourceUserName.TabIndex = 39;
			// 
			// txtSourcePwd
			// 
			this.txtSourcePwd.Location = new System.Drawing.Point(658, 23);
			this.txtSourcePwd.Name = "txtSourcePwd";
			this.txtSourcePwd.PasswordChar = '*';
			this.txtSourcePwd.ReadOnly = true;
			this.txtSourcePwd.Size = new System.Drawing.Size(93, 20);
			this.txtSourcePwd.TabIndex = 40;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(559, 4);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(62, 16);
			this.label4.TabIndex = 41;
			this.label4.Text = "UserName";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(658, 4);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(62, 16);
			this.label5.TabIndex = 42;
			this.label5.Text = "Password";
			// 
			// DbClean
			// 
			this.AcceptButton = this.cmdDbClean;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdClose;
			this.ClientSize = new System.Drawing.Size(757, 350);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.txtSourcePwd);
			this.Controls.Add(this.txtSourceUserName);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.txtDropedView);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.rbDefault);
			this.Controls.Add(this.rbAll);
			this.Controls.Add(this.txtInbuilttablelist);
			this.Controls.Add(this.lblInbuilttablelist);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.txtXmlFile);
			this.Controls.Add(this.txtStatus);
			this.Controls.Add(this.txtSourceDb);
			this.Controls.Add(this.txtSourceServer);
			this.Controls.Add(this.cmdDbClean);
			this.Controls.Add(this.lblDatabase);
			this.Controls.Add(this.lblServer);
			this.Controls.Add(this.cmdSourceDb);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.label2);
			this.Name = "DbClean";
			this.Text = "DbClean";
			this.Load += new System.EventHandler(this.DbClean_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// rbInbuilt is already checked in the designer, so setting it again raises no
		/// CheckedChanged. The lines below therefore apply its locked-to-All state by hand. The XML
		/// path replaces the designer default with a file in the application's startup folder.
		/// </summary>
		private void DbClean_Load(object sender, System.EventArgs e)
		{
			txtSourceServer.Text=Common.DBConnectionInfo.Instance.dataSourceName;
			txtSourceDb.Text=Common.DBConnectionInfo.Instance.dataBaseName;
			txtSourceUserName.Text = Common.DBConnectionInfo.Instance.userID;
			txtSourcePwd.Text = Common.DBConnectionInfo.Instance.password;

			rbInbuilt.Checked=true;
			rbAll.Checked = true;
			txtInbuilttablelist.Enabled = false;
			rbAll.Enabled = false;
			rbDefault.Enabled = false;
			txtXmlFile.Text = Application.StartupPath + "\\CleanAc.xml";

		}
		/// <summary>
		/// On OK the boxes are refilled from the shared singleton, not from the dialog's own
		/// fields. The dialog is disposed whether the user accepts or cancels.
		/// </summary>
		private void cmdSourceDb_Click(object sender, System.EventArgs e)
		{
			DbConne dlg = new DbConne();
			dlg.strServer = txtSourceServer.Text;
			dlg.strDatabase = txtSourceDb.Text;
			dlg.strUsr = txtSourceUserName.Text;
			dlg.strPwd = txtSourcePwd.Text;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				txtSourceServer.Text =Common.DBConnectionInfo.Instance.dataSourceName;
				txtSourceDb.Text=Common.DBConnectionInfo.Instance.dataBaseName;
				txtSourceUserName.Text = Common.DBConnectionInfo.Instance.userID;
				txtSourcePwd.Text = Common.DBConnectionInfo.Instance.password;
			}
			dlg.Dispose();
		}

		private DbConne getConString()
		{
			return getConString("", "");
		}
		/// <summary>
		/// Shows the dialog modally and returns it whatever the user chose, so the caller must
		/// check its result and dispose it.
		/// </summary>
		private DbConne getConString(string strServer, string strDatabase)
		{
			DbConne dlg =new DbConne(strServer, strDatabase);
			dlg.ShowDialog();
			return dlg;
		}

		private void cmdDbClean_Click(object sender, System.EventArgs e)
		{
			DbCleanProcess();
		}
		/// <summary>
		/// validDb must pass first. Otherwise nothing runs and the database-name message is shown.
		/// </summary>
		private void DbCleanProcess()
		{
			if(validDb())
			{
				lblStatus.Text =" Processing Db Clean ";
				DbProcessHelper objdbhelper= new DbProcessHelper();
				DataSet objds = null;
				if (rbTruncate.Checked)
				{
					string TruncateDropedView = objdbhelper.TruncateAndUpdateInbuiltRecs();
					// The new text is appended after a line break, so output from earlier runs
					// stays in the box.
					txtDropedView.Text = txtDropedView.Text +"\r\n" +  TruncateDropedView;
					txtDropedView.Refresh();
					objdbhelper.DbClean();
				}
				else if (rbInbuilt.Checked)
				{
					// Only this branch fills objds, and the XML step later in this method uses it
					// when Truncate is not checked.
					objds = objdbhelper.UpdateInbuiltRecs();
				}
				lblStatus.Text =" Processing Xml Generation  ";
				if (rbTruncate.Checked)
				{
					// An empty list exports every table. Otherwise the text, such as the "tblname
					// in (...)" condition, is passed as an extra filter along with " 1 = 1 ".
					if (txtInbuilttablelist.Text.ToString().Trim() == "")
					{
					DbProcessUIHelper.dsToXml(" 1 = 1 ", txtXmlFile.Text);
					}
					else
					{
						DbProcessUIHelper.dsToXml(" 1 = 1 ", txtXmlFile.Text, txtInbuilttablelist.Text.ToString());
					}
				}
				else
				{
					DbProcessUIHelper.dsToXml(objds, txtXmlFile.Text);
				}
				
				lblStatus.Text=" Clean Db Process is over  ";
				MessageBox.Show(" Clean Db Process is over ");
			}
			else
			{
				MessageBox.Show(" Other than CleanAc database is not allowed ");
			}
		}
		/// <summary>
		/// Returns false only when Truncate is selected and the name is not CLEANAC after trimming
		/// and upper-casing. So " cleanac " passes, and Inbuilt mode passes on any database.
		/// </summary>
		private bool validDb()
		{
			if (txtSourceDb.Text.ToString().Trim().ToUpper() != "CLEANAC" && rbTruncate.Checked)
			{
				return false;
			}
			else
			{
				return true;
			}
		}


		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			this.Close();		
		}

		/// <summary>
		/// An empty list makes the Truncate export take the two-argument dsToXml call, so every
		/// table is exported.
		/// </summary>
		private void rbAll_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rbAll.Checked)
			{
				txtInbuilttablelist.Text = String.Empty;
				txtInbuilttablelist.Focus();
				txtInbuilttablelist.Enabled = false;

			}
		}

		/// <summary>
		/// Fills in an editable default condition that limits the Truncate export to a fixed set of
		/// tables.
		/// </summary>
		private void rbDefault_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rbDefault.Checked)
			{
				txtInbuilttablelist.Text = "tblname in ('MenuDesignerItem','menuitem','form','report','gqtblmast','gqfield','gqrptmast','gqrptTbl','configmast','configdet','vatclass')";
				txtInbuilttablelist.Focus();
				txtInbuilttablelist.Enabled = true;

			}
		}

		private void groupBox1_Enter(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Runs on both check and uncheck because it never tests Checked. Each switch of Process
		/// Type resets the table choice to All.
		/// </summary>
		private void rbInbuilt_CheckedChanged(object sender, System.EventArgs e)
		{
			rbAll.Checked = true;
			rbAll.Enabled = false;
			rbDefault.Enabled = false;
		}

		/// <summary>
		/// Truncate is the only mode whose XML step reads the table list, so this is where the
		/// All/Inbuilt choice is unlocked.
		/// </summary>
		private void rbTruncate_CheckedChanged(object sender, System.EventArgs e)
		{
			rbAll.Checked = true;
			rbAll.Enabled = true;
			rbDefault.Enabled = true;
		}


	}
}
