/*
 * A Windows Forms screen that copies database tables into an XML file with an embedded schema, and
 * later adds tables to such a file or removes them from it. On load it asks for a connection
 * string through a DbConne dialog and shows it; the comma-separated table names typed into
 * txtTables drive every button. Create builds a brand-new file from the listed tables, while Add
 * and Remove first validate input and pick a file through plCommonValidate and openXMLFile, then
 * hand off to getXMLDS, which reads the file, changes its table set and writes it back.
 * xmlFileName is shared state: once chosen it is reused by later Add and Remove clicks, and Create
 * never changes it.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using DataAccess;

#endregion

namespace dbprocessUI
{
    public class XMLConvertor : System.Windows.Forms.Form
    {
        /// <summary>
        /// Filled by the load loop from the connection dialog and shown in lblConnection; because
        /// the loop only runs while this is null or empty, a value set by the caller before the
        /// form loads skips the dialog.
        /// </summary>
        public string connString;
        /// <summary>
        /// The file that Add and Remove work on; if the caller sets it before showing the form,
        /// openXMLFile never prompts.
        /// </summary>
        public string xmlFileName;

        #region Designer Members

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.Button cmdExit;
        private System.Windows.Forms.Button cmdGet;
        private System.Windows.Forms.TextBox txtTables;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblConnection;
        private System.Windows.Forms.Button cmdAddToXML;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.Button cmdRemove;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label2;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Constructors
        public XMLConvertor()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            this.InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Repeats the connection dialog until it yields a non-empty string, the user cancels, or
        /// the user declines to retry; e.g. OK with an empty string, then Yes, shows the dialog
        /// again.
        /// </summary>
        private void XMLConvertor_Load(object sender, EventArgs e)
        {
            DataBase DB = new DataBase();
            DbConne con = new DbConne("(local)", string.Empty);
            con.strDatabase = string.Empty;
            con.strServer = "(local)";
            while (connString == string.Empty || connString == null)
            {
                // Cancel leaves connString null or empty, and the form stays open showing that
                // value.
                if (con.ShowDialog(this) == DialogResult.Cancel)
                {
                    break;
                }
                connString = con.strConString;
                if (connString != string.Empty && connString != null)
                {
                    break;
                }
                if (MessageBox.Show("Invalid Connection.Do You want to try again?", "Try Again", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    // The break is still needed after Close because the loop condition remains
                    // true.
                    Close();
                    break;
                }
            }
            this.lblConnection.Text = connString;
            this.lblFileName.Text = "FileName: " + xmlFileName;
        }

        /// <summary>
        /// Validation may open a file dialog first; only a valid .xml file reaches getXMLDS in
        /// "add" mode.
        /// </summary>
        private void cmdAddToXML_Click(object sender, System.EventArgs e)
        {
            if (this.plCommonValidate())
            {
                string strTables = txtTables.Text.Trim();

                string[] Tables = strTables.Split(',');
                if (Tables.Length > 0)
                {
                    this.getXMLDS(xmlFileName, "add");
                }
            }
        }

        /// <summary>
        /// Confirmation is asked only after validation passes; getXMLDS then rewrites the whole
        /// file without the listed tables.
        /// </summary>
        private void cmdRemove_Click(object sender, System.EventArgs e)
        {
            if (this.plCommonValidate())
            {
                string strTables = txtTables.Text.Trim();

                string[] Tables = strTables.Split(',');
                if (Tables.Length > 0)
                {
                    if (MessageBox.Show("Are you sure you want to Remove the Tables From Xml,if u remove You may lost all your Records.Comfirm?", "Confirm", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        this.getXMLDS(xmlFileName, "remove");
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new file from scratch and never reads the chosen file, so picking an existing
        /// file replaces its contents.
        /// </summary>
        private void cmdGet_Click(object sender, EventArgs e)
        {
            if (txtTables.Text.Trim() == string.Empty)
            {
                MessageBox.Show("Please Enter the Table Names");
                txtTables.Focus();
                return;
            }

            string fileName = string.Empty;
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
            saveFileDialog1.DefaultExt = "xml";
            // Starts in the same folder on the current drive, e.g. a current directory of
            // "D:\Apps" gives "D:\TELTEVIA\FILE\".
            saveFileDialog1.InitialDirectory = Environment.CurrentDirectory.ToString().Substring(0, 1) + @":\TELTEVIA\FILE\";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                fileName = saveFileDialog1.FileName;
                lblFileName.Text = "FileName: " + fileName;
                lblFileName.Refresh();
            }

            // Cancelling the save dialog leaves fileName empty and ends here.
            if (fileName == null || fileName == string.Empty)
            {
                MessageBox.Show("You have not created new XML File");
                return;
            }

            // The check ignores case, so "Data.XML" passes.
            if (fileName.ToLower().EndsWith(".xml") == false)
            {
                MessageBox.Show("Invalid File Name.Only XML Files are allowed.");
                return;
            }

            if (fileName != null && fileName != string.Empty)
            {
                string strTables = txtTables.Text.Trim();

                string[] Tables = strTables.Split(',');
                if (Tables.Length > 0)
                {
                    DataSet ds = new DataSet();
                    DataBase DB = new DataBase();

                    IDbConnection cnn = DB.GetConnection();
                    // The finally block disposes the connection even when writing the file throws.
                    try
                    {
                        foreach (string tableName in Tables)
                        {
                            if (tableName.Trim() != string.Empty)
                            {
                                // Each table has its own try, so a failed select or key assignment
                                // is reported and only that table is left out; the rest are still
                                // written. Listing the same name twice makes the second Add fail
                                // here.
                                try
                                {
                                    DataTable dt = new DataTable();
                                    DataTable dtbl = DB.ExecuteDatatable(cnn, CommandType.Text, "Select * from " + QuoteTableName(tableName));
                                    dt = dtbl.Copy();
                                    dt.TableName = tableName.Trim();
                                    DataColumn[] keys = new DataColumn[1];
                                    // The key column is found by appending "ID" to the trimmed
                                    // name, e.g. " Orders" gives "OrdersID"; for "dbo.Orders" the
                                    // table is named "dbo.Orders" and the column looked up is
                                    // "dbo.OrdersID".
                                    keys[0] = dt.Columns[dt.TableName + "ID"];
                                    dt.PrimaryKey = keys;
                                    ds.Tables.Add(dt);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                }
                            }
                        }
                        // WriteSchema stores the table definitions and keys in the file, which the
                        // ReadSchema call in getXMLDS relies on to rebuild them.
                        ds.WriteXml(fileName, XmlWriteMode.WriteSchema);
                        MessageBox.Show("Selected process completed successfully");
                    }
                    finally
                    {
                        if (cnn != null)
                        {
                            cnn.Dispose();
                        }
                    }
                }
            }
        }

        private void cmdExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// The table names are checked first, so no file dialog appears when the box is empty. The
        /// file prompt runs only when no file is known yet, and the extension check also covers a
        /// name the caller preset.
        /// </summary>
        private bool plCommonValidate()
        {
            if (txtTables.Text.Trim() == string.Empty)
            {
                MessageBox.Show("Please Enter the Table Names");
                txtTables.Focus();
                return false;
            }

            if (xmlFileName == null || xmlFileName == string.Empty)
            {
                openXMLFile();
            }
            if (xmlFileName == null || xmlFileName == string.Empty)
            {
                MessageBox.Show("You are not opened XML File");
                cmdAddToXML.Focus();
                return false;
            }

            if (xmlFileName.ToLower().EndsWith(".xml") == false)
            {
                MessageBox.Show("Invalid File Name.Only XML Files are allowed.");
                cmdAddToXML.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Brackets each dot-separated part and doubles any inner closing bracket. For example,
        /// "dbo.Order Details" gives "[dbo].[Order Details]", "[x]" stays "[x]", and "a]b" gives
        /// "[a]]b]".
        /// </summary>
        private static string QuoteTableName(string tableName)
        {
            string[] parts = tableName.Trim().Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i].Trim().TrimStart('[').TrimEnd(']');
                parts[i] = "[" + part.Replace("]", "]]") + "]";
            }
            return string.Join(".", parts);
        }
        
        /// <summary>
        /// Reads the existing file with its schema, applies add or remove for each listed name, and
        /// writes the whole DataSet back to the same path. The file's attribute names are
        /// lower-cased and split on commas; any match sets deniedFile, which skips all reading and
        /// writing.
        /// </summary>
        private void getXMLDS(string xmlFileName, string addRemove)
        {
            DataSet ds = new DataSet();
            bool deniedFile = false;

            System.IO.FileInfo f = new System.IO.FileInfo(xmlFileName);
            string sXmlFileType = f.Attributes.ToString().ToLower();

            foreach (string strAttrb in sXmlFileType.Split(','))
            {
                if (strAttrb == "33" || strAttrb == FileAttributes.ReadOnly.ToString().ToLower() || strAttrb == FileAttributes.Hidden.ToString().ToLower())
                {
                    deniedFile = true;                   
                }
            }

            if (deniedFile == false)
            {
                XmlTextReader reader = null;
                try
                {
                    // FileMode.Open needs an existing file; a missing one throws into the catch
                    // below, which shows "Invalid File Name." followed by the error text.
                    FileStream stream = new FileStream(xmlFileName, FileMode.Open);
                    reader = new XmlTextReader(stream);
                    // With no resolver, external references in the file are not fetched while
                    // reading.
                    reader.XmlResolver = null;
                    ds.Clear();
                    ds.ReadXml(reader, XmlReadMode.ReadSchema);
                    // The reader must be closed here so that WriteXml can reopen the same path for
                    // writing.
                    reader.Close();

                    string strTables = txtTables.Text.Trim();

                    string[] Tables = strTables.Split(',');
                    if(Tables.Length > 0)
                    {
                        DataBase DB = new DataBase();
                        IDbConnection cnn = DB.GetConnection();

                        try
                        {
                            foreach (string tableName in Tables)
                            {
                                if (tableName.Trim() != string.Empty)
                                {
                                    // The mode is compared after trimming and lower-casing; any
                                    // other value neither adds nor removes, but the file is still
                                    // rewritten.
                                    if(addRemove.Trim().ToLower() == "add")
                                    {
                                        DataTable dt = new DataTable();
                                        DataTable dtbl = DB.ExecuteDatatable(cnn, CommandType.Text, "Select * from " + QuoteTableName(tableName));
                                        dt = dtbl.Copy();
                                        dt.TableName = tableName.Trim();
                                        DataColumn[] keys = new DataColumn[1];
                                        keys[0] = dt.Columns[dt.TableName + "ID"];
                                        dt.PrimaryKey = keys;
                                        // A name already in the file makes Add throw, which jumps
                                        // to the outer catch. Nothing is written then, so tables
                                        // added earlier in the same click are lost too.
                                        ds.Tables.Add(dt);
                                    }
                                    else if(addRemove.Trim().ToLower() == "remove")
                                    {
                                        // The lookup gives null for an unknown name; that name is
                                        // reported, and the remaining names are still processed.
                                        DataTable dtRemove = ds.Tables[tableName.Trim()];
                                        if(dtRemove != null)
                                        {
                                            ds.Tables.Remove(dtRemove);
                                        }
                                        else
                                        {
                                            MessageBox.Show("This '" + tableName + "' table is not Exists.");
                                        }
                                    }

                                }
                            }
                            // Every table read from the file, plus any changes, is written back
                            // with its schema.
                            ds.WriteXml(xmlFileName, XmlWriteMode.WriteSchema);
                            MessageBox.Show("Select process completed successfully");
                        }
                        finally
                        {
                            // The connection is disposed whether the loop and write succeed or
                            // throw.
                            if (cnn != null)
                            {
                                cnn.Dispose();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Releases the file when reading it failed.
                    if (reader != null) reader.Close();
                    MessageBox.Show("Invalid File Name." + ex.Message);
                }
            }
            else
            {
                MessageBox.Show(xmlFileName + " is denied.");
            }
        }
        
        /// <summary>
        /// Prompts only when no file is set. Cancelling resets xmlFileName to null and clears the
        /// label, which plCommonValidate then reports as no file opened.
        /// </summary>
        private void openXMLFile()
        {
            if (xmlFileName == null || xmlFileName == string.Empty)
            {
                OpenFileDialog OpenFileDialog1 = new OpenFileDialog();
                OpenFileDialog1.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
                OpenFileDialog1.DefaultExt = "xml";
                OpenFileDialog1.InitialDirectory = Environment.CurrentDirectory.ToString().Substring(0, 1) + @":\TELTEVIA\FILE\";
                if (OpenFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    xmlFileName = OpenFileDialog1.FileName;
                    lblFileName.Text = "FileName: " + xmlFileName;
                    lblFileName.Refresh();
                }
                else
                {
                    xmlFileName = null;
                    lblFileName.Text = "FileName: ";
                    lblFileName.Refresh();
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns toolTip1, so disposing it releases the tooltip.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmdExit = new System.Windows.Forms.Button();
            this.cmdGet = new System.Windows.Forms.Button();
            this.txtTables = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblConnection = new System.Windows.Forms.Label();
            this.cmdAddToXML = new System.Windows.Forms.Button();
            this.lblFileName = new System.Windows.Forms.Label();
            this.cmdRemove = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmdExit
            // 
            this.cmdExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdExit.Location = new System.Drawing.Point(341, 247);
            this.cmdExit.Name = "cmdExit";
            this.cmdExit.Size = new System.Drawing.Size(97, 42);
            this.cmdExit.TabIndex = 0;
            this.cmdExit.Text = "E&xit";
            this.toolTip1.SetToolTip(this.cmdExit, "To close the Screen");
            this.cmdExit.UseVisualStyleBackColor = true;
            this.cmdExit.Click += new System.EventHandler(this.cmdExit_Click);
            // 
            // cmdGet
            // 
            this.cmdGet.Location = new System.Drawing.Point(230, 247);
            this.cmdGet.Name = "cmdGet";
            this.cmdGet.Size = new System.Drawing.Size(97, 42);
            this.cmdGet.TabIndex = 1;
            this.cmdGet.Text = "&Create New XML....";
            this.toolTip1.SetToolTip(this.cmdGet, "To Create New XML File for the Entered Tables");
            this.cmdGet.UseVisualStyleBackColor = true;
            this.cmdGet.Click += new System.EventHandler(this.cmdGet_Click);
            // 
            // txtTables
            // 
            this.txtTables.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTables.Location = new System.Drawing.Point(8, 70);
            this.txtTables.Multiline = true;
            this.txtTables.Name = "txtTables";
            this.txtTables.Size = new System.Drawing.Size(430, 145);
            this.txtTables.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(102, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Enter Tables Names";
            // 
            // lblConnection
            // 
            this.lblConnection.AutoSize = true;
            this.lblConnection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConnection.Location = new System.Drawing.Point(-2, 0);
            this.lblConnection.Name = "lblConnection";
            this.lblConnection.Size = new System.Drawing.Size(61, 13);
            this.lblConnection.TabIndex = 4;
            this.lblConnection.Text = "Connection";
            // 
            // cmdAddToXML
            // 
            this.cmdAddToXML.Location = new System.Drawing.Point(119, 247);
            this.cmdAddToXML.Name = "cmdAddToXML";
            this.cmdAddToXML.Size = new System.Drawing.Size(97, 42);
            this.cmdAddToXML.TabIndex = 5;
            this.cmdAddToXML.Text = "&Add to XML";
            this.toolTip1.SetToolTip(this.cmdAddToXML, "To Add  the Entered Tables Form the Selected XmlFile Name");
            this.cmdAddToXML.UseVisualStyleBackColor = true;
            this.cmdAddToXML.Click += new System.EventHandler(this.cmdAddToXML_Click);
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFileName.Location = new System.Drawing.Point(8, 28);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(51, 13);
            this.lblFileName.TabIndex = 6;
            this.lblFileName.Text = "FileName";
            // 
            // cmdRemove
            // 
            this.cmdRemove.Location = new System.Drawing.Point(8, 247);
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Size = new System.Drawing.Size(97, 42);
            this.cmdRemove.TabIndex = 7;
            this.cmdRemove.Text = "&Remove From XML";
            this.toolTip1.SetToolTip(this.cmdRemove, "To Remove the Entered Tables Form the Selected XmlFile Name");
            this.cmdRemove.UseVisualStyleBackColor = true;
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 218);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(281, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Enter Tables Names By using Comma (Eg: Table1,Table2)";
            // 
            // XMLConvertor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Azure;
            this.ClientSize = new System.Drawing.Size(441, 301);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmdRemove);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.cmdAddToXML);
            this.Controls.Add(this.lblConnection);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtTables);
            this.Controls.Add(this.cmdGet);
            this.Controls.Add(this.cmdExit);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(449, 335);
            this.Name = "XMLConvertor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "XML Creation Screen";
            this.Load += new System.EventHandler(this.XMLConvertor_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
