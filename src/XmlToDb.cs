/*
 * Windows Forms dialog that loads XML data files into the database described by the shared
 * Common.DBConnectionInfo singleton. On load it shows that connection's server, database, login
 * and password read-only, and fills the path box from an optional constructor argument. The update
 * button accepts one .xml file or a folder, and each chosen file goes through updateXmlFile, which
 * checks it against the database with DbProcessDataHelper and then loads its rows in the mode
 * picked by the radio buttons. A file whose name starts with cleanac first empties several menu
 * and query tables and afterwards triggers tree regeneration.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
namespace dbprocessUI
{
	/// <summary>
	/// Summary description for XmlToDb.
	/// </summary>
	public class XmlToDb : System.Windows.Forms.Form
	{
		#region declaration
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.TextBox txtXmlFile;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblDatabase;
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Button cmdUdateXml;
		private System.Windows.Forms.RadioButton radioBtnInsert;
		private System.Windows.Forms.Label lblDsUpdateActionType;
		private System.Windows.Forms.Button cmdBrowser;
		private System.Windows.Forms.Label lblXmlFile;
		/// <summary>
		/// Set by the one-argument constructor; XmlToDb_Load copies it into the path box when it is
		/// neither null nor empty.
		/// </summary>
		public string defaultPath;
		private System.Windows.Forms.GroupBox grpxmlUpdType;
		private System.Windows.Forms.Button buttonDbChange;
		private System.Windows.Forms.TextBox txtDestiServer;
		private System.Windows.Forms.TextBox txtDestiDb;
		private System.Windows.Forms.TextBox txtDestiUsr;
		private System.Windows.Forms.TextBox txtDestiPwd;
		private System.Windows.Forms.RadioButton optbuttonBulkupdate;
		public string strDbType;
		public XmlToDb()
		{
			InitializeComponent();
		}
		public XmlToDb(string fileName)
		{
			InitializeComponent();
			defaultPath=fileName;
		}
		
		#endregion
		#region private fuctions
		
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

		private void InitializeComponent()
		{
			this.cmdClose = new System.Windows.Forms.Button();
			this.txtXmlFile = new System.Windows.Forms.TextBox();
			this.lblXmlFile = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lblDatabase = new System.Windows.Forms.Label();
			this.lblServer = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.cmdUdateXml = new System.Windows.Forms.Button();
			this.radioBtnInsert = new System.Windows.Forms.RadioButton();
			this.lblDsUpdateActionType = new System.Windows.Forms.Label();
			this.cmdBrowser = new System.Windows.Forms.Button();
			this.grpxmlUpdType = new System.Windows.Forms.GroupBox();
			this.buttonDbChange = new System.Windows.Forms.Button();
			this.txtDestiServer = new System.Windows.Forms.TextBox();
			this.txtDestiDb = new System.Windows.Forms.TextBox();
			this.txtDestiUsr = new System.Windows.Forms.TextBox();
			this.txtDestiPwd = new System.Windows.Forms.TextBox();
			this.optbuttonBulkupdate = new System.Windows.Forms.RadioButton();
			this.grpxmlUpdType.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdClose
			// 
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.Location = new System.Drawing.Point(200, 327);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(96, 32);
			this.cmdClose.TabIndex = 17;
			this.cmdClose.Text = "&Close";
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// txtXmlFile
			// 
			this.txtXmlFile.Location = new System.Drawing.Point(4, 169);
			this.txtXmlFile.Name = "txtXmlFile";
			this.txtXmlFile.Size = new System.Drawing.Size(364, 21);
			this.txtXmlFile.TabIndex = 14;
			// 
			// lblXmlFile
			// 
			this.lblXmlFile.Location = new System.Drawing.Point(7, 153);
			this.lblXmlFile.Name = "lblXmlFile";
			this.lblXmlFile.Size = new System.Drawing.Size(280, 16);
			this.lblXmlFile.TabIndex = 13;
			this.lblXmlFile.Text = "Xml &Filename With Path for Update to Database ";
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(0, 198);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(176, 16);
			this.lblStatus.TabIndex = 31;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, -1);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(144, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Customer &DataBase :";
			// 
			// lblDatabase
			// 
			this.lblDatabase.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDatabase.Location = new System.Drawing.Point(10, 50);
			this.lblDatabase.Name = "lblDatabase";
			this.lblDatabase.Size = new System.Drawing.Size(80, 16);
			this.lblDatabase.TabIndex = 3;
			this.lblDatabase.Text = "Database";
			// 
			// lblServer
			// 
			this.lblServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblServer.Location = new System.Drawing.Point(10, 24);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new System.Drawing.Size(82, 16);
			this.lblServer.TabIndex = 1;
			this.lblServer.Text = "Server";
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label6.Location = new System.Drawing.Point(10, 76);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(80, 26);
			this.label6.TabIndex = 5;
			this.label6.Text = "LogIn";
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label7.Location = new System.Drawing.Point(10, 102);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(80, 16);
			this.label7.TabIndex = 7;
			this.label7.Text = "Password";
			// 
			// cmdUdateXml
			// 
			this.cmdUdateXml.Location = new System.Drawing.Point(32, 327);
			this.cmdUdateXml.Name = "cmdUdateXml";
			this.cmdUdateXml.Size = new System.Drawing.Size(144, 32);
			this.cmdUdateXml.TabIndex = 15;
			this.cmdUdateXml.Text = "&Update XML To Database";
			this.cmdUdateXml.Click += new System.EventHandler(this.cmdUdateXml_Click);
			// 
			// radioBtnInsert
			// 
			this.radioBtnInsert.Checked = true;
			this.radioBtnInsert.Location = new System.Drawing.Point(6, 10);
			this.radioBtnInsert.Name = "radioBtnInsert";
			this.radioBtnInsert.Size = new System.Drawing.Size(309, 17);
			this.radioBtnInsert.TabIndex = 33;
			this.radioBtnInsert.TabStop = true;
			this.radioBtnInsert.Text = "Only Insert if Not found";
			this.radioBtnInsert.UseVisualStyleBackColor = true;
			// 
			// lblDsUpdateActionType
			// 
			this.lblDsUpdateActionType.AutoSize = true;
			this.lblDsUpdateActionType.Location = new System.Drawing.Point(12, 202);
			this.lblDsUpdateActionType.Name = "lblDsUpdateActionType";
			this.lblDsUpdateActionType.Size = new System.Drawing.Size(97, 13);
			this.lblDsUpdateActionType.TabIndex = 34;
			this.lblDsUpdateActionType.Text = "&Xml Upation Type :";
			// 
			// cmdBrowser
			// 
			this.cmdBrowser.Location = new System.Drawing.Point(369, 165);
			this.cmdBrowser.Name = "cmdBrowser";
			this.cmdBrowser.Size = new System.Drawing.Size(32, 24);
			this.cmdBrowser.TabIndex = 40;
			this.cmdBrowser.Text = "...";
			this.cmdBrowser.Click += new System.EventHandler(this.cmdBrowser_Click);
			// 
			// grpxmlUpdType
			// 
			this.grpxmlUpdType.Controls.Add(this.optbuttonBulkupdate);
			this.grpxmlUpdType.Controls.Add(this.radioBtnInsert);
			this.grpxmlUpdType.ForeColor = System.Drawing.Color.Black;
			this.grpxmlUpdType.Location = new System.Drawing.Point(11, 217);
			this.grpxmlUpdType.Name = "grpxmlUpdType";
			this.grpxmlUpdType.Size = new System.Drawing.Size(276, 77);
			this.grpxmlUpdType.TabIndex = 59;
			this.grpxmlUpdType.TabStop = false;
			// 
			// buttonDbChange
			// 
			this.buttonDbChange.Location = new System.Drawing.Point(369, 20);
			this.buttonDbChange.Name = "buttonDbChange";
			this.buttonDbChange.Size = new System.Drawing.Size(32, 24);
			this.buttonDbChange.TabIndex = 64;
			this.buttonDbChange.Text = "...";
			this.buttonDbChange.Click += new System.EventHandler(this.buttonDbChange_Click);
			// 
			// txtDestiServer
			// 
			this.txtDestiServer.BackColor = System.Drawing.Color.White;
			this.txtDestiServer.Location = new System.Drawing.Point(98, 22);
			this.txtDestiServer.Name = "txtDestiServer";
			this.txtDestiServer.ReadOnly = true;
			this.txtDestiServer.Size = new System.Drawing.Size(265, 21);
			this.txtDestiServer.TabIndex = 65;
			// 
			// txtDestiDb
			// 
			this.txtDestiDb.BackColor = System.Drawing.Color.White;
			this.txtDestiDb.Location = new System.Drawing.Point(98, 47);
			this.txtDestiDb.Name = "txtDestiDb";
			this.txtDestiDb.ReadOnly = true;
			this.txtDestiDb.Size = new System.Drawing.Size(226, 21);
			this.txtDestiDb.TabIndex = 66;
			// 
			// txtDestiUsr
			// 
			this.txtDestiUsr.BackColor = System.Drawing.Color.White;
			this.txtDestiUsr.Location = new System.Drawing.Point(98, 73);
			this.txtDestiUsr.Name = "txtDestiUsr";
			this.txtDestiUsr.ReadOnly = true;
			this.txtDestiUsr.Size = new System.Drawing.Size(150, 21);
			this.txtDestiUsr.TabIndex = 67;
			// 
			// txtDestiPwd
			// 
			this.txtDestiPwd.BackColor = System.Drawing.Color.White;
			this.txtDestiPwd.Location = new System.Drawing.Point(98, 100);
			this.txtDestiPwd.Name = "txtDestiPwd";
			this.txtDestiPwd.PasswordChar = '*';
			this.txtDestiPwd.ReadOnly = true;
			this.txtDestiPwd.Size = new System.Drawing.Size(119, 21);
			this.txtDestiPwd.TabIndex = 68;
			// 
			// optbuttonBulkupdate
			// 
			this.optbuttonBulkupdate.AutoSize = true;
			this.optbuttonBulkupdate.Location = new System.Drawing.Point(10, 44);
			this.optbuttonBulkupdate.Name = "optbuttonBulkupdate";
			this.optbuttonBulkupdate.Size = new System.Drawing.Size(205, 17);
			this.optbuttonBulkupdate.TabIndex = 34;
			this.optbuttonBulkupdate.TabStop = true;
			this.optbuttonBulkupdate.Text = "Bulk Update [Same strucure required]";
			this.optbuttonBulkupdate.UseVisualStyleBackColor = true;
			// 
			// XmlToDb
			// 
			this.AcceptButton = this.cmdUdateXml;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.BackColor = System.Drawing.Color.SeaShell;
			this.CancelButton = this.cmdClose;
			this.ClientSize = new System.Drawing.Size(402, 371);
			this.Controls.Add(this.txtDestiPwd);
			this.Controls.Add(this.txtDestiUsr);
			this.Controls.Add(this.txtDestiDb);
			this.Controls.Add(this.txtDestiServer);
			this.Controls.Add(this.buttonDbChange);
			this.Controls.Add(this.grpxmlUpdType);
			this.Controls.Add(this.cmdBrowser);
			this.Controls.Add(this.lblDsUpdateActionType);
			this.Controls.Add(this.cmdUdateXml);
			this.Controls.Add(this.txtXmlFile);
			this.Controls.Add(this.lblDatabase);
			this.Controls.Add(this.lblServer);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.lblXmlFile);
			this.Controls.Add(this.label1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "XmlToDb";
			this.Text = "XmlToDatabase";
			this.Load += new System.EventHandler(this.XmlToDb_Load);
			this.grpxmlUpdType.ResumeLayout(false);
			this.grpxmlUpdType.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void XmlToDb_Load(object sender, System.EventArgs e)
		{
			// The boxes mirror the shared connection singleton, so they show whatever connection
			// was current when the form opened.
			txtDestiServer.Text = Common.DBConnectionInfo.Instance.dataSourceName;
			txtDestiDb.Text = Common.DBConnectionInfo.Instance.dataBaseName;

			txtDestiUsr.Text = Common.DBConnectionInfo.Instance.userID;

			txtDestiPwd.Text = Common.DBConnectionInfo.Instance.password;

			if (defaultPath != null && defaultPath != string.Empty)
			{
                this.txtXmlFile.Text = defaultPath;
			}
		}
		private void cmdClose_Click(object sender, System.EventArgs e)
		{
           this.Close();
		}
		private void cmdUdateXml_Click(object sender, System.EventArgs e)
		{
			// isFile is true only for an existing file; any other path falls through to the folder
			// branch.
			bool isFile= false;
			try
			{
			// A missing path throws into the catch below, which leaves isFile false and so sends
			// folder paths to the folder branch.
			if(System.IO.File.Exists(this.txtXmlFile.Text))
			{
				isFile= true;
			}
			else
			{
				throw new Exception("Invaid File Name..!");
			}
			}
			catch
			{
				isFile=false;
			}
            if (isFile)
            {

                // The path is lowercased first, so "Data.XML" is accepted as well as "data.xml".
                if (this.txtXmlFile.Text.ToLower().EndsWith(".xml"))
                {
                    updateXmlFile(this.txtXmlFile.Text);
                    MessageBox.Show(" Update XML file process is over ");
                }
                else
                {
                    MessageBox.Show("Invalid FileName.Only xml File is expected.");
                }
            }
            else
            {
                if (!Directory.Exists(this.txtXmlFile.Text))
                {
                    MessageBox.Show("Invalid File or Folder Name..!");
                    return;
                }

                // CleanAc.xml is handled before the loop so its table clearing and tree
                // regeneration happen before the folder's other files are loaded.
                if (File.Exists(this.txtXmlFile.Text + "\\" + "CleanAc.xml"))
                {
                    updateXmlFile(this.txtXmlFile.Text + "\\" + "CleanAc.xml");
                    MessageBox.Show(" Updating  CleanAc.xml file process is over ");
                }
                
                // Only the folder's .xml files are passed on; subfolders are not searched.
                foreach (string f in System.IO.Directory.GetFiles(this.txtXmlFile.Text))
                {
                    // Any name ending in cleanac.xml is skipped here because it was handled above;
                    // every other .xml file is loaded once.
                    if (!f.ToLower().EndsWith("cleanac.xml") && f.ToLower().EndsWith(".xml"))
                    {
                    updateXmlFile(f);
                    MessageBox.Show(" Updating  " + f + "  file process is over ");
                    }
                }
                // Shown even when the folder holds no .xml files.
                MessageBox.Show(" Update XML file process is over ");
            }
		}
		
		private void updateXmlFile(string xmlFileName)
		{
			DbProcessDataHelper dataHelper = new DbProcessDataHelper();
            if (!System.IO.File.Exists(xmlFileName))
			{
				MessageBox.Show(" Process is terminalted !! \n Found Invalid xml file name ! Give file name with path and extension as .XML");
				return;
			}
			else
			{
				// An empty string means the file passed the check; any other text is the error,
				// and nothing is deleted or inserted.
				string msg=	dataHelper.checkDBTableFields(xmlFileName);
				if (msg!=string.Empty)
				{
					MessageBox.Show(" Process is terminalted !! Due to Error.." + "\r\n"+  msg);
					return;
				}
				else
				{
					FileInfo fi = new FileInfo(xmlFileName.ToString());

					 // "CleanAc.xml" gives Name "cleanac.xml" and Extension ".xml", so it
					 // qualifies, as does any name starting with cleanac.
					 if (fi.Name.ToLower().StartsWith("cleanac") &&  fi.Extension.ToLower() ==".xml")
					 {
						 try
						 {
							 // The filter 1=1 matches every row, so each listed table is emptied
							 // before the new rows are inserted.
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
							 // A failure on any delete ends the method here, so no insert or tree
							 // regeneration runs for this file.
							 MessageBox.Show(" Error While Deleting Records from MenuDesignerItem/Menuitem of Destination Database " + "\n" + ex.ToString());
							 return;
						 }
					 }

					// Both options sit in the same group box, so at most one of these two load
					// calls runs; radioBtnInsert starts checked.
					if(optbuttonBulkupdate.Checked)
					{
						dataHelper.dsBulkInsert(xmlFileName.ToString());						
					}

					if(radioBtnInsert.Checked)
					{
						dataHelper.dsInsert(xmlFileName.ToString());						
					}
					
					if (fi.Name.ToLower().StartsWith("cleanac") &&  fi.Extension.ToLower() ==".xml")
					{
						// Runs only after a cleanac file's rows are loaded, so the trees are built
						// from the refreshed tables.
						dataHelper.generateAcTree();
						dataHelper.generateAllTree();


					}
					}
			}
		}

		private void cmdBrowser_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog fileDialog = new OpenFileDialog ();
			fileDialog.Multiselect = false;
			fileDialog.Filter="XML files (*.xml)|*.xml|All files (*.*)|*.*";
			fileDialog.DefaultExt = "xml";
			// This keeps only the drive letter of the current directory, so running from D:\bin
			// opens D:\TELTEVIA\FILE\.
			fileDialog.InitialDirectory= System.Environment.CurrentDirectory.ToString().Substring(0,1) +  @":\TELTEVIA\FILE\";
			// Cancelling leaves the current path unchanged.
			if (fileDialog.ShowDialog() == DialogResult.OK)
			{
				txtXmlFile.Text =fileDialog.FileName;
			}
		}

		private void buttonDbChange_Click(object sender, System.EventArgs e)
		{
			DbConne dConn=new DbConne();
			dConn.strServer = txtDestiServer.Text;
			dConn.strDatabase=txtDestiDb.Text;
			dConn.strUsr =txtDestiUsr.Text;
			dConn.strPwd=txtDestiPwd.Text;

			// After OK the boxes are refreshed from the shared singleton, not from the dialog's
			// own fields.
			if(dConn.ShowDialog()== DialogResult.OK)
			{
				txtDestiServer.Text = Common.DBConnectionInfo.Instance.dataSourceName;
				txtDestiDb.Text = Common.DBConnectionInfo.Instance.dataBaseName;
				txtDestiUsr.Text = Common.DBConnectionInfo.Instance.userID;
				txtDestiPwd.Text = Common.DBConnectionInfo.Instance.password;
			}
			// A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
			dConn.Dispose();
		}


		#endregion	
	}
}
