/*
 * Runs SQL script files against the configured database while the form loads, and reports progress
 * in a read-only text box. The Load handler copies the connection settings from DBConnectionInfo
 * and reads the company info, then calls processing. processing treats defaultPathName as either
 * one file or a folder plus its immediate subfolders; readFolderFiles chooses which files run and
 * processFiles hands each one to osql.exe through DbProcessUIHelper.runFile. When the path ends
 * with OneTimeScripts, a file runs only if its date prefix is later than the company's initial
 * version date and its name is not yet in the OneTimeScript table, and each file that runs is then
 * recorded there.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using DataAccess;
using Common;

namespace dbprocessUI
{
    public partial class AnyScriptFolder : Form
    {
        /// <summary>
        /// Copied from DBConnectionInfo.Instance in Load and passed to osql as its /S, /d, /U and
        /// /P arguments.
        /// </summary>
        private string serverName;
        private string dataBaseName;
        private string userName;
        private string passWord;

        /// <summary>
        /// Set by the caller before the form loads, since Load reads it at once; a path ending in
        /// OneTimeScripts switches every method below into one-time-script mode.
        /// </summary>
        public string defaultPathName;
        /// <summary>
        /// Becomes true only when an exception escapes to Load's catch; per-file errors caught in
        /// processFiles leave it false.
        /// </summary>
        public bool isError;
        /// <summary>
        /// Filled once in Load; its first table's first row supplies DBInitialVerDt and ActivePhId
        /// for one-time-script mode.
        /// </summary>
        private DataSet companyDS;

        public AnyScriptFolder()
        {
            InitializeComponent();
        }

        /// <summary>
        /// All work runs on the UI thread inside Load, so the box is refreshed after each status
        /// line to repaint it while scripts are still running.
        /// </summary>
        private void ScriptStatus_Load(object sender, EventArgs e)
        {
            this.isError = false;
            this.serverName = DBConnectionInfo.Instance.dataSourceName;
            this.dataBaseName = DBConnectionInfo.Instance.dataBaseName;
            this.userName = DBConnectionInfo.Instance.userID;
            this.passWord = DBConnectionInfo.Instance.password;

            // The designer default colour is red; black is used for normal progress until
            // processFiles switches back to red on an error.
            txtStatus.ForeColor = Color.Black;
            try
            {
                string s = string.Empty;
                s = "Server Name: " + this.serverName;
                s = s + "\r\n DataBase Name: " + this.dataBaseName;
                s = s + "\r\n User Name: " + this.userName;
                // Only a mask is shown, and an empty password shows nothing at all.
                s = s + "\r\n Password: " + (string.IsNullOrEmpty(this.passWord) ? string.Empty : "********");
                s = s + "\r\n Path Name: " + this.defaultPathName;

                // Company info is read before any script runs because processing and
                // readFolderFiles both depend on it in one-time-script mode.
                DataAccess.CompanyDB cdb = new CompanyDB();
                this.companyDS = cdb.getCompanyInfo();

                txtStatus.Text = s;
                txtStatus.Refresh();
                txtStatus.Text = txtStatus.Text + "\r\n Processing Please wait..!";
                txtStatus.Refresh();
                
                processing();
                txtStatus.Text = txtStatus.Text + "\r\n Processing is over.";
                txtStatus.Refresh();
            }
            catch (Exception ex)
            {
                this.isError = true;
                txtStatus.Text = txtStatus.Text + "\r\n Processing is terminated due to fellowing error \r\n " + ex.Message.ToString();
            }
        }

        private void processing()
        {
            // Stays true outside one-time-script mode; in that mode it holds only when at least
            // one company row exists.
            bool chkScripts = true;
            if (defaultPathName == null || defaultPathName.Trim() == string.Empty)
            {
                txtStatus.Text = txtStatus.Text + "\r\n Script Path name is not defined.";
                txtStatus.Refresh();
                return;
            }
            if (defaultPathName.EndsWith("OneTimeScripts"))
            {
                chkScripts = false;
                if (companyDS != null && companyDS.Tables.Count > 0 && companyDS.Tables[0].Rows.Count > 0)
                {
                    chkScripts = true;
                }
            }
            if (!chkScripts)
            {
                txtStatus.Text = txtStatus.Text + "\r\n Cannot run the OneTimeScripts because there no company detail is created.After Creating the Company Details Please see that you run the OneTimeScript.";
                txtStatus.Refresh();
                return;
            }
            // File.Exists is false for a folder, so a folder leaves this true and a path to a file
            // sets it false, which runs just that one file.
            bool isDirectory = true;
            try
            {
                if (!File.Exists(defaultPathName))
                {
                    if (!Directory.Exists(defaultPathName))
                    {
                        txtStatus.Text = txtStatus.Text + "\r\n Invalid Path Name .";
                        txtStatus.Refresh();
                        return;
                    }
                }
                else
                {
                    isDirectory = false;
                }
            }
            catch
            {
                // If the check throws, the path is accepted only as an existing folder and is
                // still treated as one.
                if (!Directory.Exists(defaultPathName))
                {
                    txtStatus.Text = txtStatus.Text + "\r\n Invalid Path Name .";
                    txtStatus.Refresh();
                    return;
                }
            }
            if (!isDirectory)
            {
                processFiles(defaultPathName);
                return;
            }
            // Files directly in the root run first, then each subfolder in sorted order; folders
            // nested deeper than one level are never read.
            readFolderFiles(defaultPathName);
            string[] strDirectory = Directory.GetDirectories(defaultPathName);
            Array.Sort(strDirectory);
            foreach (string s in strDirectory)
            {
                readFolderFiles(s);
            }
        }

        private void readFolderFiles(string folderName)
        {
            // Stays null outside one-time-script mode; in that mode it holds DBInitialVerDt, which
            // may be DBNull.
            object scriptDt = null;
            if (defaultPathName.EndsWith("OneTimeScripts"))
            {
                if (companyDS.Tables[0].Rows.Count <= 0)
                {
                    MessageBox.Show("Process is skipped because Initial verision Date is not found Company.");
                    txtStatus.Text = txtStatus.Text + "\r\nProcess is skipped  because Initial verision Date is not found Company.";
                    return;
                }
                scriptDt = companyDS.Tables[0].Rows[0]["DBInitialVerDt"];
            }

            // Outside one-time-script mode this stays true, so every file except .scc files runs.
            bool isShow = true;
            string[] strFileNames = Directory.GetFiles(folderName);
            // Sorting runs scripts in name order, which for date-prefixed names is date order.
            Array.Sort(strFileNames);
            FileInfo objLocalFile;
            string strFileName;
            string strScriptDt;
            DateTime scriptDate;
            foreach (string s in strFileNames)
            {
                if (!s.ToLower().EndsWith(".scc"))
                {
                    if (defaultPathName.EndsWith("OneTimeScripts"))
                    {
                        objLocalFile = new FileInfo(s);
                        // The first eight characters must form a year, month and day; a name
                        // shorter than eight characters throws here, outside the try, and that
                        // ends the whole run through Load's catch.
                        strFileName = objLocalFile.Name.Substring(0, 8);
                        ////File Name Format is Invalid
                        try
                        {
                            DateTime.Parse(strFileName.Substring(0, 4) + "/" + strFileName.Substring(4, 2) + "/" + strFileName.Substring(6, 2));
                        }
                        catch
                        {
                            // An invalid date prefix also ends the whole run, not just this file.
                            throw new Exception("This '" + s + "' fileName is Invalid.It is not in standard Format FileName.");
                        }
                        strScriptDt = string.Empty;
                        if (scriptDt != DBNull.Value && scriptDt != null)
                        {
                            scriptDate = DateTime.Parse(scriptDt.ToString());
                            // Built in the same eight-digit year-month-day form as the file
                            // prefix, so the string comparison below follows date order.
                            strScriptDt = scriptDate.Year.ToString("0000") + scriptDate.Month.ToString("00") + scriptDate.Day.ToString("00");
                        }
                        // Only files dated after the initial version date qualify; an equal or
                        // earlier date is skipped. When no initial date is stored, strScriptDt is
                        // empty and every prefix compares greater.
                        if (string.Compare(strFileName, strScriptDt) > 0)
                        {
                            // A file already recorded for the active PhId is skipped, so each
                            // one-time script runs once.
                            if (isExistsInOneTimeScript(objLocalFile.Name) == true)
                            {
                                isShow = false;
                            }
                            else
                            {
                                isShow = true;
                            }                            
                        }
                        else
                        {
                            isShow = false;
                        }
                    }
                    
                    if (isShow)
                    {
                        processFiles(s);
                    }
                }
                
                
            }
            
        }

        private void processFiles(string fileName)
        {
            try
            {
                // The helper object is created but not used in this method.
                DbProcessHelper dph = new DbProcessHelper();
                string runName = fileName;
                // Only files whose name ends with arithabort.sql get the [DataBase Name]
                // placeholder replaced before running.
                if (fileName.ToLower().Trim().EndsWith("arithabort.sql"))
                {
                    // GetTempFileName creates an empty .tmp file; it is deleted and the name
                    // reused with .sql so osql runs a file with the usual extension.
                    string filename = Path.GetTempFileName();
                    File.Delete(filename);
                    filename = filename.Replace(".tmp", ".sql");
                    string fileContent = string.Empty;
                    using (StreamReader sr = new StreamReader(fileName))
                    {
                        string line;
                        // Read lines from the file until the end of
                        // the file is reached.
                        while ((line = sr.ReadLine()) != null)
                        {
                            // Each line keeps its line break, so GO and line comments stay on their own lines.
                            fileContent += line + "\r\n";
                        }
                    }
                    // A blank file is run as it is from its original path instead of through a
                    // temp copy.
                    if (fileContent.Trim() != string.Empty)
                    {
                        // Every occurrence of the placeholder is replaced, padded with spaces, by
                        // the current database name.
                        fileContent = fileContent.Replace("[DataBase Name]", " " + this.dataBaseName + "  ");
                        StreamWriter w = new StreamWriter(filename);
                        w.Write(fileContent);
                        w.Close();
                        runName = filename;
                    }
                }
                
                // The input path is quoted so folders with spaces pass as one argument.
                DbProcessUIHelper.runFile("osql.exe", "/S " + serverName + " /d " + dataBaseName + " /U " + userName + " /P " + passWord +
                 " /i \"" + runName + "\"");
                // The temp copy is removed once it has run.
                if (runName != fileName) File.Delete(runName);
                // A script is recorded only after runFile returns without throwing; a failure to
                // record is reported by the catch below like a failed run.
                if (defaultPathName.EndsWith("OneTimeScripts"))
                {
                    FileInfo objLocalFile = new FileInfo(fileName);
                    updateOneTimeScript(objLocalFile.Name);
                }
            }
            catch (Exception ex)
            {
                // The colour applies to the whole box, so after any file error all earlier lines
                // also show red; processing then carries on with the next file.
                txtStatus.ForeColor = Color.Red;
                txtStatus.Text = txtStatus.Text + "\r\n Processing " + fileName + " File is terminated due to Error:\r\n" + ex.Message.ToString();
                txtStatus.Refresh(); 
            }
        }

        /// <summary>
        /// cmdExit is also the form's CancelButton, so Esc closes the form too.
        /// </summary>
        private void cmdExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Records one run of a one-time script with a generated id, the file name, the active PhId
        /// and the server's current date and time.
        /// </summary>
        private void updateOneTimeScript(string strFileName)
        {
            string strPhID = string.Empty;
            string strTmNo = string.Empty;
            string strOneTimeScriptId = string.Empty;
            DataAccess.DataBase dbScriptStatus = new DataAccess.DataBase();
            if (companyDS != null && companyDS.Tables.Count > 0 && companyDS.Tables[0].Rows.Count > 0)
            {
                // An empty PhId is used when ActivePhId is DBNull, null or blank.
                strPhID = companyDS.Tables[0].Rows[0]["ActivePhId"] == DBNull.Value || companyDS.Tables[0].Rows[0]["ActivePhid"] == null || companyDS.Tables[0].Rows[0]["ActivePhid"].ToString().Trim() == string.Empty ? string.Empty : companyDS.Tables[0].Rows[0]["ActivePhId"].ToString().Trim();
            }
            // The entry date and time come from the database server rather than the local clock.
            DateTime serverDateTime = dbScriptStatus.GetEntrydt();
            string strEntryDate = Common.Utility.CleanDate(serverDateTime.ToString()).ToString();
            string strEntryTime = serverDateTime.ToLongTimeString();
            strTmNo = DataAccess.TranDB.getTranNo();
            strOneTimeScriptId = Common.Utility.GenerateId("OneTimeScript");
            // The file name has its quotes doubled; the PhId fills both LocId and PhID, and the
            // user columns take fixed admin values.
            string strINQry = "INSERT INTO OneTimeScript (OneTimeScriptID," + 
                                                        "ScriptName," +
                                                        "LocId,"+
                                                        "PhID," +
                                                        "EDt," +
                                                        "TNo," +
                                                        "UID," +
                                                        "UN," +
                                                        "MID)" +
                                                        " VALUES " +
                                                        "('" +
                                                        strOneTimeScriptId + "','" +
                                                        (strFileName ?? string.Empty).Replace("'", "''") + "','" +
                                                        strPhID + "','" +
                                                        strPhID + "','" +
                                                        strEntryDate + " " + strEntryTime + "','" +
                                                        strTmNo + "'"+
                                                        ",'#ADMIN','AdminDefault','')";
            try
            {
                using (IDbConnection conn = dbScriptStatus.GetConnection())
                {
                    dbScriptStatus.ExecuteNonQuery(conn, CommandType.Text, strINQry);
                }
            }
            catch (Exception ex)
            {
                // Rethrown with the same message and inner exception, so processFiles shows it as
                // this file's error.
                throw new Exception(ex.Message, ex.InnerException);
            }
        }
        /// <summary>
        /// Returns true when OneTimeScript already holds a row for this file name and the active
        /// PhId with R and T both zero.
        /// </summary>
        private bool isExistsInOneTimeScript(string fileName)
        {
            string strPhID = string.Empty;
            DataSet OneTimeScriptDS = null;
            bool retvalue = false;
            DataAccess.DataBase dbScriptStatus = new DataAccess.DataBase();
            if (companyDS != null && companyDS.Tables.Count > 0 && companyDS.Tables[0].Rows.Count > 0)
            {
                strPhID = companyDS.Tables[0].Rows[0]["ActivePhid"] == DBNull.Value || companyDS.Tables[0].Rows[0]["ActivePhid"] == null || companyDS.Tables[0].Rows[0]["ActivePhid"].ToString().Trim() == string.Empty ? string.Empty : companyDS.Tables[0].Rows[0]["ActivePhid"].ToString().Trim();
            }
            try
            {
                using (IDbConnection conn = dbScriptStatus.GetConnection())
                {
                    OneTimeScriptDS = dbScriptStatus.ExecuteDataset(conn, CommandType.Text, "SELECT * FROM OneTimeScript WHERE ScriptName='" + (fileName ?? string.Empty).Replace("'", "''") + "' AND PhId='" + strPhID.Replace("'", "''") + "' AND R=0 AND T=0");
                }
                // Any matching row, even just one, counts as already run.
                if (OneTimeScriptDS != null && OneTimeScriptDS.Tables[0].Rows.Count > 0)
                {
                    retvalue = true;
                }
            }
            catch (Exception ex)
            {
                // A failed lookup stops the run, so a one-time script is not run again on a guess.
                throw new Exception(ex.Message, ex.InnerException);
            }
            return retvalue;
        }
    }
}
