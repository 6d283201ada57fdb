/*
 * Moves table data between a SQL database, XML files and generated SQL text for a Windows Forms
 * tool, and reports most failures in message boxes instead of throwing. Table names come from the
 * fieldlist catalogue, and whole tables are loaded into one DataSet that dsToXml writes with its
 * schema. In the other direction, an XML file read back into a DataSet is turned row by row into
 * INSERT and UPDATE text keyed on the column named after the table plus "ID"; dsUpdate then runs
 * that text, writes it as a script, or records it for comparison. For location sync, composeData
 * exports recently edited rows plus one SyncMast header row and hands the XML to pkzip.exe. On the
 * receiving side, updateSyncDs checks the header's Tdt, stages each matching row's statements as
 * SyncDet rows in one transaction, and then runs stored procedures. Most database methods build
 * their own DataBase object from the connection string and use the parameterless constructor when
 * that string is null or empty.
 */
using System;
using System.Xml;
using System.Web;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Data.SqlClient;
using DataAccess;
using Common;

namespace dbprocessUI
{
	/// <summary>
	/// Holds no fields, so nothing carries over between calls; the database methods create their
	/// DataBase objects and connections per call, apart from the getByPryId overload that receives
	/// a DataBase and transaction from its caller.
	/// </summary>
	public class DbProcessHelperNewSyncDet
	{
        public DbProcessHelperNewSyncDet()
		{
		}

        /// <summary>
        /// Wraps a name in square brackets and doubles any closing bracket inside it, so the name
        /// cannot end the bracketed identifier early; for example a]b becomes [a]]b]. A null name
        /// becomes [].
        /// </summary>
        private static string quoteIdentifier(string name)
        {
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// build  and execute SqlQuery for the delete all non inbuilt records from all table
        /// </summary>
        /// <param name="strCon"></param>
        public void DbClean(string strCon)
        {
            // Runs the MenuDesignerToMenuItem stored procedure before any rows are deleted. A
            // failure there is only shown in a message box, so the cleanup goes on regardless.
            this.menuDesginerItemToMenuItem(strCon);

            DataBase dataBase = new DataBase();
            DataSet tblDs;
            // These tables are left out of the cleanup and keep all their rows. The text is
            // spliced into the catalogue query after "and", so it must stay a complete boolean
            // expression.
            string strAddiCondi = "  tblname not in ('frnkeyref','cobank2dotnet','form','FldListXls') ";
            // buildTableListDs opens its own connection from strCon, so the table list is fetched
            // before the local dataBase below is reconfigured.
            tblDs = this.buildTableListDs(strCon, strAddiCondi);
            if (strCon != null && strCon != string.Empty)
            {
                dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
            }

            for (int rowNo = 0; rowNo < tblDs.Tables[0].Rows.Count; rowNo++)
            {
                DataRow curRow = tblDs.Tables[0].Rows[rowNo];
                string curTbl = curRow["tblname"].ToString().Trim();
                // Deletes every row whose key column (table name plus "Id") does not start with
                // '#', so rows keyed with a leading '#' survive. For table Item the text is:
                // delete from Item where ItemId not like '#%'.
                string cmdText = "delete from " + curTbl + " where " + curTbl + "Id not like '#%'";
                // Each table gets its own connection and its own try block, so a failed delete is
                // reported and the loop moves on to the next table.
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    try
                    {
                        dataBase.ExecuteNonQuery(conn, CommandType.Text, cmdText);
                    }
                    catch (Exception error)
                    {
                        MessageBox.Show(" Error while Deliting non inbuilt records from " + curTbl.ToString() + " \n " + error.ToString());
                    }

                    conn.Close();
                }
            }

            // Runs after all the deletes. Because the key '#TRANOCOMMAN' starts with '#', that
            // TranNo row survives the delete loop even when TranNo is among the cleared tables, so
            // this update still finds it and resets pfix and LastNo to 0.
            string cmdText1 = " update TranNo set pfix=0 ,LastNo=0  where  TranNoId='#TRANOCOMMAN' ";
            using (IDbConnection cn = dataBase.GetConnection())
            {
                try
                {
                    dataBase.ExecuteNonQuery(cn, CommandType.Text, cmdText1);
                }
                catch
                {
                    MessageBox.Show(" Error while Reasigning value to TranNo.pfix and TranNo.LastNo as 0 \n Command : " + cmdText1);
                }

            cn.Close();
            }
        }

        /// <summary>
        /// Executes the MenuDesignerToMenuItem stored procedure against strCon, or against the
        /// default DataBase when strCon is empty. Errors are shown and not rethrown.
        /// </summary>
        private void menuDesginerItemToMenuItem(string strCon)
        {
            DataBase dataBase = new DataBase();
            try
            {
                if (strCon != null && strCon != string.Empty)
                {
                    dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                }
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    dataBase.ExecuteNonQuery(conn, CommandType.StoredProcedure, "MenuDesignerToMenuItem");
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(" SP : MenuDestingerToMenuItem failed " + error.ToString());
            }
        }

        private string getSqlString4TableList(string strAddiCondi)
        {
            // Reads distinct user-table names (tbltype 'U') from the fieldlist catalogue, leaving
            // out dtproperties, and sorts them by tblname.
            string strQry = "SELECT  distinct tblname FROM fieldlist  WHERE tbltype='U'  AND tblname <>'dtproperties'  ";
            // strAddiCondi is inserted verbatim after "and", so callers pass a whole predicate. "
            // 1 = 1 " selects every table, and DbClean passes a "tblname not in (...)" list.
            strQry = strQry + " and " + strAddiCondi + "  order by tblname ";
            return strQry;
        }
        /// <summary>
        /// Same query with the always-true filter, so every catalogued user table is listed.
        /// </summary>
        private string getSqlString4TableList()
        {
            return this.getSqlString4TableList(" 1 = 1 ");
        }

        /// <summary>
        /// Lists every catalogued user table by passing the always-true filter to the public
        /// overload.
        /// </summary>
        private DataSet buildTableListDs(string strCon)
        {
            return this.buildTableListDs(strCon, " 1 = 1");
        }

        /// <summary>
        /// Returns the DataSet from ExecuteDataset, whose first table has a single tblname column,
        /// one row per table name. On any error it shows the exception and returns the DataSet
        /// created at the start, which holds no tables.
        /// </summary>
        public DataSet buildTableListDs(string strCon, string strAddiCondi)
        {
            string strQry = this.getSqlString4TableList(strAddiCondi);
            DataBase dataBase = new DataBase();
            DataSet dsAll = new DataSet();
            try
            {
                if (strCon != null && strCon != string.Empty)
                {
                    dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                }
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    dsAll = dataBase.ExecuteDataset(conn, CommandType.Text, strQry);
                    conn.Close();
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }

            return dsAll;
        }

        /// <summary>
        /// create a dataset for the all table in the database
        /// </summary>
        /// <param name="strCon"></param>
        private DataSet buildDsForAlltheTable(string strCondi, string strCon)
        {
            // Starts from a fresh DataSet and loads every catalogued table into it, with no filter
            // on the table list.
            DataSet dsAll = new DataSet();
            dsAll = this.buildDsForAlltheTable(dsAll, strCondi, strCon, " 1=1 ");
            return dsAll;
        }

        private DataSet buildDsForAlltheTable(string strCondi, string strCon, string strTblFilterCondi)
        {
            // Same as above, except that strTblFilterCondi limits which catalogued tables are
            // loaded.
            DataSet dsAll = new DataSet();
            dsAll = this.buildDsForAlltheTable(dsAll, strCondi, strCon, strTblFilterCondi);
            return dsAll;
        }

        public DataSet buildDsForAlltheTable(DataSet dsAll, string strCondi, string strCon)
        {
            // Fills the caller's DataSet with every catalogued table, using the always-true "1=1"
            // table filter.
            dsAll = this.buildDsForAlltheTable(dsAll, strCondi, strCon, "1=1");
            return dsAll;
        }

        public DataSet buildDsForAlltheTable(DataSet dsAll, string strCondi, string strCon, string strTblFilterCondi)
        {
            // Each listed table is loaded whole into a DataTable of the same name inside dsAll,
            // using the row condition " 1= 1 ". A table that fails to load is reported by
            // addTableToDs and skipped, because that method returns false instead of throwing.
            DataSet tblDs = this.buildTableListDs(strCon, strTblFilterCondi);
            for (int rowNo = 0; rowNo < tblDs.Tables[0].Rows.Count; rowNo++)
            {
                DataRow curRow = tblDs.Tables[0].Rows[rowNo];
                string curTbl = curRow["tblname"].ToString().Trim();
                this.addTableToDs(dsAll, curTbl, " 1= 1 ", strCon);
            }
            return dsAll;
        }

        /// <summary>
        /// Loads rows of curTbl into dsAll under the table name curTbl and returns true. On error
        /// it shows the table name and exception and returns false, which updateDsForSync uses as
        /// its go-ahead flag.
        /// </summary>
        public bool addTableToDs(DataSet dsAll, string curTbl, string strCondi,string strCon)
        {
            string strSql = " Select * from  " + curTbl;
            // A null condition adds no WHERE clause, so every row of the table is loaded.
            if (strCondi != null) strSql = strSql + " where  " + strCondi;
            DataBase dataBase = new DataBase();
            if (strCon != null && strCon != string.Empty)
            {
                dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
            }

            using (IDbConnection conn = dataBase.GetConnection())
            {
                try
                {
                    dataBase.FillDataset(conn, CommandType.Text, strSql, dsAll, curTbl);
                }

                catch (Exception error)
                {
                    MessageBox.Show(" Error while feching records from " + curTbl.ToString() + " \n " + error.ToString());
                    return false;
                }
            }
            return true;
       }

        public void dsToXml(DataSet dsAll, string strXmlFile)
        {
            // XmlWriteMode.WriteSchema puts the DataSet schema inline with the data, so column
            // types such as DateTime come back typed when xmlToDs reads the file. dsUpdate and
            // updateDsForSync rely on those types when they format values.
            dsAll.WriteXml(strXmlFile, XmlWriteMode.WriteSchema);
        }

        public void dsToXml(string strCondi, string strCon, string strXmlFile)
        {
            // Builds a DataSet of all catalogued tables and writes it to strXmlFile in one step.
            DataSet dsAll = new DataSet();
            dsAll =  this.buildDsForAlltheTable(dsAll, strCondi, strCon);
            dsToXml(dsAll, strXmlFile);
        }

        public void dsToXml(string strCondi, string strCon, string strXmlFile, string strTblFilterCondi)
        {
            // Same as above, but only the tables that pass strTblFilterCondi are exported.
            DataSet dsAll = new DataSet();
            dsAll = this.buildDsForAlltheTable(dsAll, strCondi, strCon, strTblFilterCondi);
            dsToXml(dsAll, strXmlFile);
        }

        public DataSet xmlToDs(string strXmlPath)
        {
            // XmlReadMode.Auto uses the inline schema written by dsToXml when it is present, so
            // table names, column names and column types are restored from the file.
            DataSet dsAll = new DataSet();
            dsAll.ReadXml(strXmlPath, XmlReadMode.Auto);
            return dsAll;
        }
        public void dsUpdate(DataSet xmlDs, string processType, string actionType, string strCon, string strScriptToFile)
        {
            // Passes an empty compare-database name, so COMPARE runs started here record '' in
            // FV.db.
            dsUpdate (xmlDs, processType, actionType, strCon, strScriptToFile, "");
        }
        /// <summary>
        /// apply updation to database by inserting and updating records
        /// </summary>
        /// <param name="xmlDs">updation Dataset</param>
        /// <param name="processType"> updation or script generation</param>
        /// <param name="actionType"> insert + update or insert alone</param>
        /// <param name="strCon">connection string</param>
        /// <param name="strScriptToFile">updation script if script generation</param>
        public void dsUpdate(DataSet xmlDs, string processType, string actionType, string strCon, string strScriptToFile, string strDbName4Compare)
        {
            // processType chooses what happens. "SCRIPT" writes statements to strScriptToFile,
            // "UPDATE" runs them against strCon, and "COMPARE" writes each column value into table
            // FV on the database named by the CompareDbConString app setting. Any other value only
            // builds the text. actionType "UPDATE" also lets rows that already exist be
            // overwritten; any other action type only inserts.
            DataBase dataBase = new DataBase();
            bool goAhead = true;
            if (processType == "SCRIPT" && strScriptToFile == "")
            {
                MessageBox.Show(" Script file is empty ! Script Generation Process is Terminated ");
                goAhead = false;
            }
            // Only a null connection string stops an UPDATE run. An empty one passes this check
            // and falls back to the parameterless DataBase further down.
            if (processType == "UPDATE" && strCon == null)
            {
                MessageBox.Show(" Connection String is empty ! dsUpdate Process is Terminated ");
                goAhead = false;
            }

            if (goAhead)
            {
                string tblName;
                string strColumnName;
                string strFile;
                if (processType == "SCRIPT")
                {
                    strFile = strScriptToFile;
                }
                else
                {
                    // Outside a script run no file is opened under this name; the writer below is
                    // TextWriter.Null.
                    strFile = "xxx";
                }

                // Only a script run writes a file; the writer is closed however the loop ends.
                using (TextWriter strPreScript = processType == "SCRIPT" ? new StreamWriter(strFile) : TextWriter.Null)
                for (int tableNo = 0; tableNo < xmlDs.Tables.Count; tableNo++)
                {
                    // These buffers are declared per table and then rebuilt for each row inside
                    // the row loop.
                    string strPre1 = "";
                    string strPre2 = "";
                    string exeCmdTxt = "";
                    string pryIdKeyName = "";
                    string pryIdValue = "";
                    string updCmdTxt = "";
                    string valueTxt="";
                    bool executeSqlScript = true;
                    tblName = xmlDs.Tables[tableNo].TableName.ToString();
                    // The key column name is the upper-cased table name plus "ID"; for table Item
                    // it is ITEMID. DataColumnCollection name lookups fall back to a
                    // case-insensitive match, so a column named ItemId is still found.
                    pryIdKeyName = tblName.ToUpper().Trim() + "ID"; ;

                    // check whether the primary key is accounted as per standars with table name first
                    try
                    {
                        // The indexer returns null for an unknown column, and reading ColumnName
                        // on null throws. That makes this line a presence test for the key column.
                        string strPryNameTemp = xmlDs.Tables[tableNo].Columns[pryIdKeyName].ColumnName;
                    }
                    catch
                    {
                        // Only this table is skipped; the loop carries on with the remaining
                        // tables.
                        MessageBox.Show(" PryKey is not As per Standard. Records not updated to Table " + tblName);
                        executeSqlScript = false;
                    }
                    if (executeSqlScript)
                    {
                        // Stays 0 until the first column has been appended, so the separator " , "
                        // goes only between columns. After the row loop it also tells whether any
                        // column was written.
                        int curColExecute = 0;
                        for (int curRow = 0; curRow < xmlDs.Tables[tblName].Rows.Count; curRow++)
                        {
                            // Each row starts new INSERT and UPDATE texts, with the table name
                            // bracket-quoted by quoteIdentifier.
                            strPre1 = "   Insert Into " + quoteIdentifier(xmlDs.Tables[tblName].TableName.ToString()) + " ( ";
                            strPre2 = " values ( ";
                            exeCmdTxt = "";
                            valueTxt = "";
                            updCmdTxt = " update " + quoteIdentifier(tblName) + "  set ";
                            // A DBNull key gives an empty string. The script path then writes no
                            // IF guard, and the UPDATE path treats the row as new.
                            pryIdValue = xmlDs.Tables[tblName].Rows[curRow][pryIdKeyName].ToString();
                            curColExecute = 0;
                            for (int curColumn = 0; curColumn < xmlDs.Tables[tblName].Columns.Count; curColumn++)
                            {
                                strColumnName = xmlDs.Tables[tblName].Columns[curColumn].ColumnName;
                                valueTxt = "";
                                // A column named dno (in any case) is left out of both the INSERT
                                // and the UPDATE.
                                if (strColumnName.Trim().ToLower() != "dno")
                                {  
                                    if (curColExecute > 0)
                                    {
                                        strPre1 = strPre1 + " , ";
                                        strPre2 = strPre2 + " , ";
                                        updCmdTxt = updCmdTxt + " , ";
                                    }
                                    strPre1 = strPre1 + " " + quoteIdentifier(strColumnName);
                                    updCmdTxt = updCmdTxt + " " + quoteIdentifier(strColumnName) + " = ";
                                    // A DBNull value is written as a bare null in both the values
                                    // list and the SET clause.
                                    if (xmlDs.Tables[tblName].Rows[curRow][strColumnName] == System.DBNull.Value)
                                    {
                                        valueTxt = " null ";
                                        strPre2 = strPre2 + " null ";
                                        updCmdTxt = updCmdTxt + " null ";
                                    }
                                    else
                                    {
                                        // DateTime values are parsed back from their string form
                                        // and reformatted by Common.Utility.CleanDateTime, then
                                        // quoted.
                                        if (xmlDs.Tables[tblName].Columns[strColumnName].DataType.ToString() == "System.DateTime")
                                        {
                                            DateTime datetime = new DateTime();
                                            datetime = DateTime.Parse(xmlDs.Tables[tblName].Rows[curRow][strColumnName].ToString());
                                            valueTxt = " '" + Common.Utility.CleanDateTime(datetime.ToString()) + "' ";
                                            strPre2 = strPre2 + valueTxt;
                                            updCmdTxt = updCmdTxt + valueTxt;
                                        }
                                        if (xmlDs.Tables[tblName].Columns[strColumnName].DataType.ToString() != "System.DateTime")
                                        {
                                            // Every other type is written as quoted text with
                                            // single quotes doubled, so numbers are also sent as
                                            // strings. For example O'Neil becomes 'O''Neil'.
                                            valueTxt = " '" + (xmlDs.Tables[tblName].Rows[curRow][strColumnName].ToString().Replace("'", "''") == null ?
                                                " null " : xmlDs.Tables[tblName].Rows[curRow][strColumnName].ToString().Replace("'", "''")) + "' ";
                                            strPre2 = strPre2 + valueTxt;
                                            updCmdTxt = updCmdTxt + valueTxt;
                                        }
                                    }
                                    // COMPARE writes one FV row for each column of each source
                                    // row, using a new DataBase built from CompareDbConString and
                                    // a new connection every time. Errors on this insert are
                                    // ignored, so the run continues silently.
                                    if (processType == "COMPARE")
                                    {
                                        string strCompareSql;
                                        string strConnection;
                                        // valueTxt is already quoted or " null ", so it goes in
                                        // unchanged. The other values have their single quotes
                                        // doubled before being placed inside quotes.
                                        strCompareSql = " insert into FV (db,tbl,PryF,PryFV,F,FV)  values('"+(strDbName4Compare ?? "").Replace("'", "''")+"','"+tblName.Replace("'", "''")+"','" +
                                            pryIdKeyName.Replace("'", "''") + "','" + pryIdValue.Replace("'", "''") + "','" + strColumnName.Replace("'", "''") + "'," + valueTxt + ")";
                                        strConnection = System.Configuration.ConfigurationManager.AppSettings["CompareDbConString"];
                                        dataBase = new DataBase(DataBase.getDefaultProviderName(), strConnection);
                                        try
                                        {
                                            using (IDbConnection conn = dataBase.GetConnection())
                                            {
                                                dataBase.ExecuteNonQuery(conn, CommandType.Text, strCompareSql);
                                                conn.Close();
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    curColExecute = 1;
                                }
                            }

                            // Only when at least one non-dno column was written are the lists
                            // closed and the WHERE added. For table Item with key value A1 the
                            // update ends: where [ITEMID] = 'A1'.
                            if (curColExecute == 1)
                            {
                                strPre1 = strPre1 + " )";
                                strPre2 = strPre2 + " )";
                                exeCmdTxt = strPre1 + " " + strPre2;
                                updCmdTxt = updCmdTxt + " " + " where " + quoteIdentifier(pryIdKeyName) + " = '" + pryIdValue.Replace("'", "''") + "'";
                            }

                            // Writes a guarded block: IF (SELECT key FROM table WHERE key = value)
                            // is null, then the INSERT, then ELSE and the UPDATE when actionType
                            // is "UPDATE". Without a key value the INSERT is written with no
                            // guard.
                            if (processType == "SCRIPT")
                            {
                                if (pryIdValue != "")
                                {
                                    strPreScript.WriteLine("IF (SELECT " + quoteIdentifier(pryIdKeyName) + " from " + quoteIdentifier(tblName) + " where " + quoteIdentifier(pryIdKeyName) + " = '" + pryIdValue.Replace("'", "''") + "' )  is null ");
                                }
                                
                                strPreScript.WriteLine(exeCmdTxt);
                                if (pryIdValue != "" && actionType == "UPDATE" && pryIdValue != "")
                                {
                                    strPreScript.WriteLine(" Else ");
                                    strPreScript.WriteLine(updCmdTxt);
                                }
                            }

                            // Existence is checked through getByPryId on strCon. That overload
                            // shows a message and then rethrows, and nothing here catches it, so a
                            // failed lookup ends the whole dsUpdate call.
                            if (processType == "UPDATE")
                            {
                                bool isPryIdValExist = false;
                                if (pryIdValue != "" && this.getByPryId(pryIdValue, tblName, strCon) != string.Empty)
                                {
                                    isPryIdValExist = true;
                                }
                                // A new DataBase is built for each row, which also replaces any
                                // compare-database object set in the COMPARE branch.
                                if (strCon != null && strCon != string.Empty)
                                {
                                    dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                                }
                                else
                                {
                                    dataBase = new DataBase();
                                }
                                
                                // Rows not found by key, including rows with an empty key value,
                                // are inserted. Insert failures are shown with the statement text,
                                // and processing continues.
                                if (!isPryIdValExist)
                                {
                                    try
                                    {
                                        using (IDbConnection conn = dataBase.GetConnection())
                                        {
                                            dataBase.ExecuteNonQuery(conn, CommandType.Text, exeCmdTxt);
                                            conn.Close();
                                        }
                                    }
                                    catch (Exception error)
                                    {
                                        MessageBox.Show(" error ! " + exeCmdTxt + " \n " + error.ToString());
                                    }
                                }
                                
                                // Existing rows are overwritten only when actionType is "UPDATE";
                                // otherwise they are left as they are without any message.
                                if (isPryIdValExist && actionType == "UPDATE")
                                {
                                    try
                                    {
                                        using (IDbConnection conn = dataBase.GetConnection())
                                        {
                                            dataBase.ExecuteNonQuery(conn, CommandType.Text, updCmdTxt);
                                            conn.Close();
                                        }
                                    }
                                    catch (Exception error)
                                    {
                                        MessageBox.Show("Error :" + error.Message.ToString());
                                    }
                                }
                            }
                        }
                    }
                }
                // Shown once after every table has been processed, whatever the process type.
                MessageBox.Show(" sql gen over for all the table");
            }
        }

        /// <summary>
        /// execute the sqlScript inside a dataset
        /// </summary>
        /// <param name="xmlDs"></param>
        /// <param name="strCon"></param>
        public void executeSqlScriptDs(DataSet xmlDs, string strCon)
        {
            // Each table in xmlDs must have a sqlScript column; sqlScriptId and Dt are read only
            // to build the error message. The getSqlScriptDs output has this shape.
            string tblName;
            string strSql;
            DataBase dataBase = new DataBase();
            
            for (int tableNo = 0; tableNo < xmlDs.Tables.Count; tableNo++)
            {
                tblName = xmlDs.Tables[tableNo].TableName.ToString();
                for (int curRow = 0; curRow < xmlDs.Tables[tblName].Rows.Count; curRow++)
                {
                    strSql = xmlDs.Tables[tblName].Rows[curRow]["sqlScript"].ToString();
                    // The if has no braces, so it governs the whole try/catch. Blank scripts are
                    // skipped, and each non-blank script runs on its own connection, so one
                    // failure is reported and the rest still run.
                    if (strSql.Trim() != "")
                        try
                        {
                            if (strCon != null && strCon != string.Empty)
                            {
                                dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                            }
                            using (IDbConnection conn = dataBase.GetConnection())
                            {
                                dataBase.ExecuteNonQuery(conn, CommandType.Text, strSql);
                                conn.Close();
                            }
                        }
                        catch (Exception error)
                        {
                            MessageBox.Show(" Error while Execting PreScript : \n SqlScriptId : " + xmlDs.Tables[tblName].Rows[curRow]["sqlScriptId"].ToString() +
                                "        ,Dt  : " + xmlDs.Tables[tblName].Rows[curRow]["Dt"].ToString() + " \n Script : \n" + strSql + "\n  Exceptions : " + error.ToString());
                        }
                }
            }

        }

        /// <summary>
        /// check the primary vaue exists in the table 
        /// </summary>
        /// <param name="pryIdValue"></param>
        /// <param name="tblName"></param>
        /// <param name="tran"></param>
        /// <param name="dataBase"></param>
        /// <returns></returns>
        public string getByPryId(string pryIdValue, string tblName, IDbTransaction tran, DataBase dataBase)
        {
            // Works inside the caller's transaction, with the key column named table plus "id". It
            // returns the found key as a string, or an empty string when the scalar is null.
            // Errors are wrapped together with the SQL text into a new exception, and no message
            // box is shown.
            string strSql = "SELECT  " + quoteIdentifier(tblName + "id") + " from " + quoteIdentifier(tblName) + " where " + quoteIdentifier(tblName + "id") + " = '" + (pryIdValue ?? "").Replace("'", "''") + "'";
            string retVal = string.Empty;
            try
            {
                object val = dataBase.ExecuteScalar(tran, CommandType.Text, strSql);
                retVal = val == null ? string.Empty : val.ToString();
            }
            catch (Exception error)
            {
                throw new Exception(" error ! " + strSql + " \n " + error.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// tocheck the primary key value exists or not
        /// </summary>
        /// <param name="pryIdValue"></param>
        /// <param name="tblName"></param>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public string getByPryId(string pryIdValue, string tblName, string connectionString)
        {
            // Same lookup as the transaction overload, but on its own connection built from
            // connectionString. For a value O'Neil in table Item the query compares [Itemid] =
            // 'O''Neil'.
            string strSql = "SELECT  " + quoteIdentifier(tblName + "id") + " from " + quoteIdentifier(tblName) + " where " + quoteIdentifier(tblName + "id") + " = '" + (pryIdValue ?? "").Replace("'", "''") + "'";
            string retVal = string.Empty;
            DataBase dataBase = new DataBase();
            try
            {
                if (connectionString != null && connectionString != string.Empty)
                {
                    dataBase = new DataBase(DataBase.getDefaultProviderName(), connectionString);
                }
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    object val = dataBase.ExecuteScalar(conn, CommandType.Text, strSql);
                    retVal = val == null ? string.Empty : val.ToString();
                    conn.Close();
                }
            }
            catch (Exception error)
            {
                // The error is shown and then rethrown, so callers such as dsUpdate see both the
                // message box and the exception.
                MessageBox.Show(error.ToString());
                throw error;
            }

            return retVal;
        }

        public DataSet getSqlScriptDs(string strCon)
        {
            // Loads every row of sqlscript.
            return this.getSqlScriptDs(strCon, " 1=1 ");
        }

        public DataSet getSqlScriptDs(string strCon, string strCondi)
        {
            // strCondi is used verbatim as the WHERE predicate.
            string strSql = "SELECT  * from sqlscript where " + strCondi;
            DataSet dsSqlScript1 = new DataSet();
            DataBase dataBase = new DataBase();
            try
            {
                if (strCon != null && strCon != string.Empty)
                {
                    dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                }
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    // Rows land in a table named "sqlScript". On failure the DataSet comes back
                    // with no tables, so executeSqlScriptDs then has nothing to run.
                    dataBase.FillDataset(conn, CommandType.Text, strSql, dsSqlScript1, "sqlScript");
                    conn.Close();
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(" Error while feching data from sqlscript \n" + error.ToString());
            }

            return dsSqlScript1;
        }

        /// <summary>
        /// Runs the GenerateAcTree stored procedure. Failures are only shown, so updateSyncDs still
        /// reports success after calling it.
        /// </summary>
        public void generateAcTree(string strCon)
        {
            DataBase dataBase = new DataBase();
            try
            {
                if (strCon != null && strCon != string.Empty)
                {
                    dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                }
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    dataBase.ExecuteNonQuery(conn, CommandType.StoredProcedure, "GenerateAcTree");
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("SP :  GenerateAcTree Execution failure " + error.ToString());
            }
        }

        /// <summary>
        /// Runs the GenerateAllTree stored procedure, with the same show-only error handling as
        /// generateAcTree.
        /// </summary>
        public void generateAllTree(string strCon)
        {
            DataBase dataBase = new DataBase();
            try
            {
                if (strCon != null && strCon != string.Empty)
                {
                    dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                }
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    dataBase.ExecuteNonQuery(conn, CommandType.StoredProcedure, "GenerateAllTree");
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("SP :  GenerateAllTree Execution failure " + error.ToString());
            }
        }

        /// <summary>
        /// Connects to the server with a login but no database, then runs sp_attach_single_file_db
        /// with the name and physical file path written inline. Failures are shown and not thrown.
        /// </summary>
        public void attachDb(string strDbname, string strDbPhysicalFileName, string strServer, string strUsr, string strPwd)
        {
            string strToConnect = "Server= " + strServer + ";UID= " + strUsr + " ;PWD=" + strPwd;
            string strAttachDb = " EXEC sp_attach_single_file_db @dbname = '" + strDbname + "' , @physname = '" + strDbPhysicalFileName.ToString() + "' ";
            DataBase dataBase = new DataBase(DataBase.getDefaultProviderName(), strToConnect);
            try
            {
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    dataBase.ExecuteNonQuery(conn, CommandType.Text, strAttachDb);
                    conn.Close();
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("Database :" + strDbname + " Attach Process  Failure ! " + error.ToString());
            }
        }
		
		
        public void ditachDb(string strDbname, string strServer, string strUsr, string strPwd)
        {
            // Unlike attachDb there is no try block, so any error from sp_detach_db reaches the
            // caller.
            string strDitachDb = " EXEC sp_detach_db @dbname = '" + strDbname + "'";
			 string strToConnect = "Server= " + strServer + ";UID= " + strUsr + " ;PWD=" + strPwd;
			
			
			DataBase dataBase = new DataBase(DataBase.getDefaultProviderName(), strToConnect);
			using (IDbConnection conn = dataBase.GetConnection())
			{
				dataBase.ExecuteNonQuery(conn, CommandType.Text, strDitachDb);
				conn.Close();
			}

        }

        /// <summary>
        /// Deletes the rows of tblname that match strCondi, used verbatim. Nothing is caught, so
        /// errors reach the caller.
        /// </summary>
        public void deleteRecFromTable(string   tblname, string strCondi, string strCon)
        {
            string strCmd = " delete from  " + tblname + " where " + strCondi;
            DataBase dataBase = new DataBase();
            if (strCon != null && strCon != string.Empty)
            {
                dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
            }
            using (IDbConnection conn = dataBase.GetConnection())
            {
                dataBase.ExecuteNonQuery(conn, CommandType.Text, strCmd);
                conn.Close();
            }
        }


        /// <summary>
        /// Returns the matching fieldlist rows as one comma-separated string of table.column pairs,
        /// for example Item.ItemId,Item.Name. It returns an empty string when no rows match.
        /// </summary>
        public string getFieldListByCondi(string strCondi, string strCon)
        {
            string flds = "";
            string strCmd = " select tblname,name from  fieldlist where " + strCondi;
            DataSet fieldListDs = new DataSet();
            DataBase dataBase = new DataBase();
            try
            {
                if (strCon != null && strCon != string.Empty)
                {
                    dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                }
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    fieldListDs = dataBase.ExecuteDataset(conn, CommandType.Text, strCmd);
                    conn.Close();
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(" Error while Fetching fieldlist \n" + error.ToString());
            }

            for (int rowNo = 0; rowNo < fieldListDs.Tables[0].Rows.Count; rowNo++)
            {
                // The comma goes before every entry except the first, so the result has no
                // trailing separator.
                if (rowNo != 0)
                {
                    flds += ",";
                }
                flds = flds + fieldListDs.Tables[0].Rows[rowNo]["tblname"].ToString().Trim() + "."
                    + fieldListDs.Tables[0].Rows[rowNo]["name"].ToString().Trim();
            }
            return flds;
        }


        public DataSet getTableListDs4DataSync(string strCon)
        {
            // Uses the always-true filter, so every qualifying table is listed.
            return this.getTableListDs4DataSync(strCon, " 1 = 1");
        }

        public DataSet getTableListDs4DataSync(string strCon, string strCondi)
        {
            // Lists user tables that have a column named edt whose flddesc is filled in and does
            // not start with I1, ordered by flddesc. The result has tblname and flddesc columns
            // and feeds buildSyncDs in composeData.
            string strQuery = " select tblname,flddesc from fieldlist where name='edt' and tbltype='U' "
                + " and flddesc not like 'I1%' and flddesc is not null  and flddesc<>''  and " + strCondi;
            strQuery += " order by flddesc ";
            DataSet dsAll = new DataSet();
            DataBase dataBase = new DataBase();
            try
            {
                if (strCon != null && strCon != string.Empty)
                {
                    dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                }
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    dsAll = dataBase.ExecuteDataset(conn, CommandType.Text, strQuery);
                    conn.Close();
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }
            return dsAll;
        }

        /// <summary>
        /// Returns true when GetConnection returns without throwing; the connection is disposed
        /// straight away. On failure it shows the error and returns false.
        /// </summary>
        public bool checkcon(string strCon)
        {
            bool goAhead = true;
            DataBase dataBase = new DataBase();
            try
            {
                if (strCon != null && strCon != string.Empty)
                {
                    dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                }
                using (IDbConnection conn = dataBase.GetConnection())
                {
                }
            }
            catch (Exception error)
            {
                goAhead = false;
                MessageBox.Show(" Database Connection failure ! " + error.ToString());
            }
            return goAhead;
        }

        /// <summary>
        /// Applies the same row condition to every listed table, so each of them must have the
        /// columns that strCondi names. Tables that fail to load are reported by addTableToDs and
        /// skipped.
        /// </summary>
        public DataSet buildSyncDs(DataSet syncDs, DataSet tblDs, string strCondi, string strCon)
        {
            string curTbl;
            for (int rowNo = 0; rowNo < tblDs.Tables[0].Rows.Count; rowNo++)
            {
                DataRow curRow = tblDs.Tables[0].Rows[rowNo];
                curTbl = curRow["tblname"].ToString().Trim();
                this.addTableToDs(syncDs, curTbl, strCondi, strCon);
            }
            return syncDs;
        }


        /// <summary>
        /// Formats a field value as text. DBNull gives unquoted null, DateTime gives the
        /// dd-MMM-yyyy HH:mm:ss pattern with month names from the current culture, and anything
        /// else gives its ToString. A null reference reaches ToString and throws.
        /// </summary>
        public string getStringValue(object objFldval)
        {
            if (objFldval is System.DBNull)
            {
                return "null";
            }
            if (objFldval is System.DateTime)
            {
                DateTime dtVal = new DateTime();
                dtVal = DateTime.Parse(objFldval.ToString());
                return dtVal.ToString("dd-MMM-yyyy HH:mm:ss");
            }
            else
            {
                return (objFldval.ToString());
            }

        }

        /// <summary>
        /// update the dataset for the sync xml file so xml file updation
        /// </summary>
        public void updateDsForSync(DataSet xmlDs, string strCon, string syncLocId)
        {
            // Stages the changes instead of applying them. For each row whose LocId equals
            // syncLocId, it builds insert and update text and stores both in a new SyncDet row; no
            // target table is written here. After the commit, updateFrmSyncDetBySyncMastId runs
            // the SyncDetUpdationProcess stored procedure for the file's SyncMastId.
            DataSet syncDetDs = new DataSet();
            int slno = 0;
            bool goAhead = true;

            if (!this.checkcon(strCon))
            {
                MessageBox.Show(" Database Connection failure ! dsUpdate Process is Terminated ");
                goAhead = false;
            }
            if (goAhead)
            {
                // The "1<>1" condition returns no rows, so this loads only SyncDet's column
                // layout, ready for new rows.
                goAhead = this.addTableToDs(syncDetDs, "SyncDet", "1<>1", strCon);
            }
            if (goAhead)
            {
                string tblName;
                DataBase dataBase = new DataBase();
                if (strCon != null && strCon != string.Empty)
                {
                    dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                }

                // The connection and transaction are managed by hand and disposed in finally.
                // Every staged SyncDet row is saved by one UpdateDataset call, and any exception
                // before Commit leaves the transaction uncommitted.
                IDbConnection cn = dataBase.GetConnection();
                IDbTransaction tran = cn.BeginTransaction(IsolationLevel.ReadUncommitted);
                try
                {
                    // When called from updateSyncDs, syncLocId comes from the SyncMast row's own
                    // LocId. So the SyncMast table in the file is walked like the others, and its
                    // header row is staged too.
                    for (int tableNo = 0; tableNo < xmlDs.Tables.Count; tableNo++)
                    {
                        string strColumnName;
                        string strPre1 = "";
                        string strPre2 = "";
                        string exeCmdTxt = "";
                        string pryIdKeyName = "";
                        string pryIdValue = "";
                        string updCmdTxt = "";
                        string valueTxt = "";
                        // locId is declared once per table and is not reset between rows.
                        string locId = "";
                        bool executeSqlScript = true;

                        tblName = xmlDs.Tables[tableNo].TableName.ToString();
                        pryIdKeyName = tblName.ToUpper().Trim() + "ID"; ;

                        // check whether the primary key is accounted as per standars with table name first
                        try
                        {
                            string strPryNameTemp = xmlDs.Tables[tableNo].Columns[pryIdKeyName].ColumnName;
                        }
                        catch (Exception error)
                        {
                            executeSqlScript = false;
                            // Unlike dsUpdate, a table without the expected key column aborts the
                            // whole run. The exception is wrapped again by the outer catch.
                            throw new Exception(" PryKey is not As per Standard. Records not updated to Table " + tblName + "\n " + error.ToString());
                        }

                        if (executeSqlScript)
                        {
                            int curColExecute = 0;
                            for (int curRow = 0; curRow < xmlDs.Tables[tblName].Rows.Count; curRow++)
                            {
                                strPre1 = "   Insert Into " + quoteIdentifier(xmlDs.Tables[tblName].TableName.ToString()) + " ( ";
                                strPre2 = " values ( ";
                                exeCmdTxt = "";
                                pryIdValue = "";
                                valueTxt = "";
                                updCmdTxt = " update " + quoteIdentifier(tblName) + "  set ";
                                pryIdValue = xmlDs.Tables[tblName].Rows[curRow][pryIdKeyName].ToString();
                                curColExecute = 0;
                                // Only a LOCID column whose value equals syncLocId marks the row
                                // for staging. Tables without a LocId column therefore contribute
                                // nothing.
                                bool isValidToSave = false;
                                for (int curColumn = 0; curColumn < xmlDs.Tables[tblName].Columns.Count; curColumn++)
                                {
                                    strColumnName = xmlDs.Tables[tblName].Columns[curColumn].ColumnName;
                                    valueTxt = "";
                                    if (strColumnName.Trim().ToLower() != "dno")
                                    {
                                        if (curColExecute > 0)
                                        {
                                            strPre1 = strPre1 + " , ";
                                            strPre2 = strPre2 + " , ";
                                            updCmdTxt = updCmdTxt + " , ";
                                        }
                                        strPre1 = strPre1 + " " + quoteIdentifier(strColumnName);
                                        updCmdTxt = updCmdTxt + " " + quoteIdentifier(strColumnName) + " = ";
                                        
                                        if (strColumnName.ToUpper().Trim() == "LOCID")
                                        {
                                            // The value is stored with its single quotes doubled,
                                            // and it is that form that is compared with syncLocId.
                                            locId = xmlDs.Tables[tblName].Rows[curRow][strColumnName].ToString().Replace("'", "''");
                                            if (locId == syncLocId)
                                            {
                                                isValidToSave = true;
                                            }

                                        }
                                        
                                        if (xmlDs.Tables[tblName].Rows[curRow][strColumnName] == System.DBNull.Value)
                                        {
                                            valueTxt = " null ";
                                        }
                                        else if (strColumnName.ToUpper().Trim() == "PHID")
                                        {
                                            // A non-null PHID is replaced by locId, which holds
                                            // the LOCID value read from this or an earlier row of
                                            // the table, depending on column order.
                                            valueTxt = " '" + locId + "' ";
                                        }
                                        else
                                        {
                                            if (xmlDs.Tables[tblName].Columns[strColumnName].DataType.ToString() == "System.DateTime")
                                            {
                                                DateTime datetime = new DateTime();
                                                datetime = DateTime.Parse(xmlDs.Tables[tblName].Rows[curRow][strColumnName].ToString());
                                                valueTxt = " '" + Common.Utility.CleanDateTime(datetime.ToString()) + "' ";
                                            }
                                            if (xmlDs.Tables[tblName].Columns[strColumnName].DataType.ToString() != "System.DateTime")
                                            {
                                                valueTxt = " '" + (xmlDs.Tables[tblName].Rows[curRow][strColumnName].ToString().Replace("'", "''") == null ?
                                                    " null " : xmlDs.Tables[tblName].Rows[curRow][strColumnName].ToString().Replace("'", "''")) + "' ";
                                            }
                                        }

                                           // Unlike dsUpdate, the value is appended in one place,
                                           // whichever branch produced it.
                                           strPre2 = strPre2 + valueTxt;
                                            updCmdTxt = updCmdTxt + valueTxt;
                                        
                                        curColExecute = 1;
                                    }
                                }

                                // Rows from other locations are dropped without any message.
                                if (isValidToSave)
                                {
                                    if (curColExecute == 1)
                                    {
                                        strPre1 = strPre1 + " )";
                                        strPre2 = strPre2 + " )";
                                        exeCmdTxt = strPre1 + " " + strPre2;
                                        updCmdTxt = updCmdTxt + " " + " where " + quoteIdentifier(pryIdKeyName) + " = '" + pryIdValue.Replace("'", "''") + "'";
                                        // Besides the key, the update only matches rows with the
                                        // same LocId, and never rows whose LocId equals
                                        // Common.Settings.companyInfo.hoLocID.
                                        updCmdTxt = updCmdTxt + " and Locid = '" + locId + "' ";
                                        updCmdTxt = updCmdTxt + " and LocId <> '" + Common.Settings.companyInfo.hoLocID + "'";
                                    }

                                    // The table exists here because addTableToDs must have
                                    // succeeded for execution to reach this point.
                                    if (syncDetDs.Tables.Contains("SyncDet"))
                                    {
                                        DataRow syncDetDr = syncDetDs.Tables["SyncDet"].NewRow();
                                        // Each SyncDet row gets a new id from Utility.GenerateId
                                        // and copies SyncMastId and Tdt from the first SyncMast
                                        // row of the file. A file without a SyncMast row throws
                                        // here and aborts the run.
                                        syncDetDr["SyncDetId"] = Utility.GenerateId("SyncDet");
                                        syncDetDr["SyncMastId"] = xmlDs.Tables["SyncMast"].Rows[0]["SyncMastId"];
                                        syncDetDr["SyncDt"] = DateTime.Parse(xmlDs.Tables["SyncMast"].Rows[0]["Tdt"].ToString());
                                        syncDetDr["UptDt"] = System.DateTime.Now;
                                        syncDetDr["InsertQuery"] = exeCmdTxt;
                                        syncDetDr["UpdateQuery"] = updCmdTxt;
                                        syncDetDr["TableName"] = tblName;
                                        syncDetDr["PryIdVal"] = pryIdValue;
                                        // slno counts staged rows across all tables, starting at
                                        // 0, and records the order in which they were staged.
                                        syncDetDr["SlNo"] = slno;
                                        syncDetDr["LocId"] = locId;
                                        syncDetDr["PhId"]= locId;
                                        syncDetDs.Tables["SyncDet"].Rows.Add(syncDetDr);
                                        slno++;
                                    }
                                }
                            }
                        }
                    }

                    // Prepares the staged rows as a MainEntry with the current time before they
                    // are saved inside tran.
                    dataBase.prepareDsForUpdation(syncDetDs, EntryEnum.MainEntry, System.DateTime.Now, string.Empty);
                   
                    dataBase.UpdateDataset(syncDetDs, EntryEnum.MainEntry, tran);
                    tran.Commit();
                }
                catch (Exception error)
                {
                    string strError;
                    strError = " Updation Process is Terminated due to Following error \n " + error.ToString();
                    // The original exception text is kept inside the new message. The follow-up
                    // call after finally is skipped, so SyncDetUpdationProcess runs only after a
                    // successful commit.
                    throw new Exception(strError);
                }
                finally
                {
                    tran.Dispose();
                    cn.Dispose();
                }
                //update the executedFlg in SyncDet by setting as 1 
                this.updateFrmSyncDetBySyncMastId(strCon, xmlDs.Tables["SyncMast"].Rows[0]["SyncMastId"]);

            }
        }

        /// <summary>
        /// update the executeflg in syncdet table for the sync mast id
        /// </summary>
        /// <param name="strCon"></param>
        /// <param name="syncMastId"></param>
        public void updateFrmSyncDetBySyncMastId(string strCon, object syncMastId)
        {
            // If checkcon fails, the method only shows a message and returns, so updateDsForSync
            // also returns normally in that case.
            bool goAhead = true;
            if (!this.checkcon(strCon))//check the connection
            {
                MessageBox.Show(" Database Connection failure !  SyncUpdate Process is Terminated ");
                goAhead = false;
            }

            if (goAhead)
            {

                DataBase dataBase = new DataBase();
                if (strCon != null && strCon != string.Empty)
                {
                    dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                }


                using (IDbConnection cn = dataBase.GetConnection())
                {
                    // Runs in a Serializable transaction. Any error is rethrown with its text and
                    // no commit happens.
                    using (IDbTransaction tran = cn.BeginTransaction(IsolationLevel.Serializable))
                    {
                        try
                        {
                            System.Data.Common.DbCommand objCommand = dataBase.getStoredProcCommand("SyncDetUpdationProcess");
                            objCommand.CommandType = CommandType.StoredProcedure;
                            // The id is passed as an object but declared as DbType.String.
                            dataBase.addInParameter(objCommand, "@syncMastId", DbType.String, syncMastId);

                            dataBase.ExecuteNonQuery(tran, objCommand);
                            tran.Commit();
                        }
                        catch (Exception error)
                        {
                            throw new Exception(" Sync Updation Process is Terminated due to Following error \n " + error.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// fetch the record to the given dataset for the table name specified
        /// </summary>
        /// <param name="curTbl"></param>
        /// <param name="strCmd"></param>
        /// <param name="umDs"></param>
        /// <param name="strCon"></param>
        public void fillDataToDsByTbl(string curTbl, string strCmd, DataSet umDs, string strCon)
        {
            // Runs the caller's complete SQL command and puts the result into the DataTable named
            // curTbl in umDs. On failure only the table name is shown, without exception details.
            DataBase dataBase = new DataBase();
            if (strCon != null && strCon != string.Empty)
            {
                dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
            }
            using (IDbConnection conn = dataBase.GetConnection())
            {
                try
                {
                    dataBase.FillDataset(conn, CommandType.Text, strCmd, umDs, curTbl);
                }
                catch
                {
                    MessageBox.Show(" Error while feching records from " + curTbl.ToString());
                }
            }
        }

        /// <summary>
        /// get the insert cmd from the data from the data row 
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="tblName"></param>
        /// <returns></returns>
        public string getInsertStringByDataRow(DataRow dr, string tblName)
        {
            // Builds a plain INSERT with no existence guard.
            return this.getInsertStringByDataRow(dr, tblName, false);
        }

        public string getInsertStringByDataRow(DataRow dr, string tblName, bool isInsertWithCheck)
        {
            // Null columns and the dno column are left out of the INSERT entirely, so the database
            // supplies their values. dsUpdate, by contrast, writes an explicit null.
            string colList = string.Empty;
            string valList = string.Empty;
            string insertCmd = string.Empty;
            string pryIdKeyName = tblName + "ID";
            string pryIdValue = "";

            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != System.DBNull.Value && dc.ColumnName.ToLower() != "dno")
                {
                    // The key column is matched case-insensitively as table name plus "ID". Its
                    // value is captured for the optional guard.
                    if (dc.ColumnName.ToUpper() == pryIdKeyName.ToUpper())
                    {
                        pryIdValue = dr[dc].ToString();
                    }
                    if (colList != string.Empty)
                    {
                        colList += ",";
                    }
                    colList += quoteIdentifier(dc.ColumnName.ToString());
                    if (valList != string.Empty)
                    {
                        valList += ",";
                    }

                    if (dc.DataType.ToString() == "System.DateTime")
                    {
                        DateTime datetime = new DateTime();
                        datetime = DateTime.Parse(dr[dc].ToString());
                        string strData = Common.Utility.CleanDateTime(datetime.ToString());
                        valList = valList + " '" + strData + "' ";
                    }
                    else
                    {
                        string strData = (dr[dc].ToString().Replace("'", "''") == null ?
                            " null " : dr[dc].ToString().Replace("'", "''"));
                        valList = valList + " '" + strData + "' ";
                    }
                }
            }

            // A row whose columns are all null or dno yields an empty string.
            if (colList != string.Empty && valList != string.Empty)
            {
                if (isInsertWithCheck)
                {
                    // If the key column was null, pryIdValue stays empty and the guard compares
                    // the key with ''.
                    insertCmd = " if (select " + quoteIdentifier(pryIdKeyName) + " from " + quoteIdentifier(tblName) + " where " + quoteIdentifier(pryIdKeyName) + " = '" + pryIdValue.Replace("'", "''") + "' )  is null ";
                }
                insertCmd = insertCmd + "   INSERT INTO " + quoteIdentifier(tblName) + " (" + colList + ") VALUES (" + valList + ")";
            }
            return insertCmd;
        }

        /// <summary>
        ///  get the update stirng from the given datarow
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="tblName"></param>
        /// <returns></returns>
        public string getUpdateStringByDataRow(DataRow dr, string tblName)
        {
            // Builds an UPDATE that sets every non-null, non-dno column, including the key column
            // itself. Null columns are skipped, not set to null. It returns an empty string when
            // no column qualifies.
            string colVal = string.Empty;
            string pryIdKeyName = tblName.Trim()+ "ID";
            string pryIdValue = "";

            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != System.DBNull.Value && dc.ColumnName.ToLower() != "dno")
                {
                    if (dc.ColumnName.ToUpper() == pryIdKeyName.ToUpper())
                    {
                        pryIdValue = dr[dc].ToString();
                    }
                    if (colVal != string.Empty)
                    {
                        colVal += ",";
                    }
                    if (dc.DataType.ToString() == "System.DateTime")
                    {

                        DateTime datetime = new DateTime();
                        datetime = DateTime.Parse(dr[dc].ToString());
                        string strData = Common.Utility.CleanDateTime(datetime.ToString());
                        colVal = colVal + " " + quoteIdentifier(dc.ColumnName.ToString()) + "= '" + strData + "' ";
                    }
                    else
                    {
                        string strData = (dr[dc].ToString().Replace("'", "''") == null ?
                            " null " : dr[dc].ToString().Replace("'", "''"));
                        colVal = colVal + " " + quoteIdentifier(dc.ColumnName.ToString()) + "= '" + strData + "' ";
                    }
                }
            }
            if (colVal != string.Empty)
            {
                // The key value is upper-cased before it goes into the WHERE. A key ab1 is
                // compared as 'AB1', so the match depends on the column's collation.
                colVal = " UPDATE " + quoteIdentifier(tblName) + " set " + colVal + "  where " + quoteIdentifier(pryIdKeyName) + "  = '" + pryIdValue.ToUpper().Replace("'", "''") + "' ";
            }
            return colVal;
        }

        public DateTime getDbServerCurDt(string strCon)
        {
            DateTime serverDate;
            DataBase dataBase = new DataBase();
            if (strCon != null && strCon != string.Empty)
            {
                dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
            }
            using (IDbConnection conn = dataBase.GetConnection())
            {
                // Casts the stored procedure's scalar result straight to DateTime, so a null or
                // non-date result throws to the caller.
                serverDate = (DateTime)dataBase.ExecuteScalar(conn, CommandType.StoredProcedure, "GetEntryDT");
                conn.Close();
            }
            return serverDate;
        }


        /// <summary>
        /// Starts the program and blocks the calling thread until it exits. A blank argument string
        /// leaves Arguments unset, and a null one throws at Trim.
        /// </summary>
        public void runFile(string strFile, string strArgument)
        {

            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.EnableRaisingEvents = true;
            proc.StartInfo.FileName = strFile;
            if (strArgument.Trim() != "")
                proc.StartInfo.Arguments = strArgument;
            proc.Start();
            proc.WaitForExit();

        }

        public void runFile(string strFile)
        {
            // Runs the program with no arguments.
            runFile(strFile, "");
        }

        /// <summary>
        /// The order matters: export the edited rows, write the XML, archive it with pkzip.exe and
        /// delete the XML, and only then save the SyncMast header with a transaction number.
        /// </summary>
        public void composeData(string strCon, DateTime fdt, DateTime tdt, string strXmlfile, bool includeBackLog)
        {
            string strfolderpath = System.Windows.Forms.Application.StartupPath;
            string fullpath = strfolderpath;
            string strFile;
            DateTime serverDT = DateTime.Now;
            string dt1;
            string dt2;
            string whereCondi;
            DataSet dsAll;
            DataSet syncMastDs;
            DataBase dataBase;
            DataTable syncMastTable;
            DbProcessHelper dbProcessHelper;
            string tNo;
            DataRow[] tNoDrCollection;
            IDbTransaction trans;

            // The range starts one day before fdt. It goes through CleanDate (date part) while tdt
            // goes through CleanDateTime, so the window is widened at the start.
            DateTime NextDate = fdt.AddDays(-1);
            dt1 = Utility.CleanDate(NextDate.ToString());
            dt2 = Utility.CleanDateTime(tdt.ToString());
            whereCondi = "";
            dsAll = new DataSet();
            dsAll = this.getTableListDs4DataSync(strCon);
            // Both ends are inclusive, and every table from getTableListDs4DataSync is filtered on
            // its edt column.
            whereCondi = " edt >= '" + dt1 + "' and edt <= '" + dt2 + "'";
            dsAll = this.buildSyncDs(new DataSet(), dsAll, whereCondi, strCon);
            syncMastDs = new DataSet();
            // Builds one new SyncMast row for this run; it is saved to the database only at the
            // end.
            syncMastDs = this.buildSyncMastDs(syncMastDs, strCon, fdt, tdt, includeBackLog);
            dataBase = new DataBase();
            if (strCon != null && strCon != string.Empty)
            {
                dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
            }

            // A DataTable can belong to only one DataSet, so SyncMast is copied into a new table
            // before it is added to dsAll.
            syncMastTable = new DataTable("SyncMast");
            foreach (DataColumn dc in syncMastDs.Tables["SyncMast"].Columns)
            {
                syncMastTable.Columns.Add(dc.ColumnName.ToString(),dc.DataType);
            }


            foreach (DataRow dr in syncMastDs.Tables["SyncMast"].Rows)

            {
                DataRow dtNewRow = syncMastTable.NewRow();
                foreach (DataColumn dc in syncMastDs.Tables["SyncMast"].Columns)
                {
                    // Only the exported copy gets a fresh Edt from GetEntrydt. The saved
                    // syncMastDs row keeps the Edt set in buildSyncMastDs.
                    if (dc.ColumnName.ToLower() == "edt")
                    {
                        dtNewRow[dc.ColumnName] = dataBase.GetEntrydt();
                    }
                    else
                    {
                        dtNewRow[dc.ColumnName] = dr[dc.ColumnName];
                    }
                }
                syncMastTable.Rows.Add(dtNewRow);
            }

            dsAll.Tables.Add(syncMastTable);


            this.dsToXml(dsAll,strXmlfile);

            dbProcessHelper = new DbProcessHelper();
            // The archive name is the XML path with its last character replaced by Z, for example
            // sync.xml becomes sync.xmZ. Any existing archive with that name is deleted first.
            strFile = strXmlfile.Trim().Substring(0, strXmlfile.Length - 1) + "Z";
            if (System.IO.File.Exists(strFile)) System.IO.File.Delete(strFile);
            // pkzip.exe is expected in the application's startup folder and receives the archive
            // name followed by the XML path. The XML file is deleted afterwards.
            DbProcessUIHelper.runFile(fullpath + "\\pkzip.exe ", strXmlfile.Trim().Substring(0, strXmlfile.Length - 1) + "Z   " + strXmlfile);
            System.IO.File.Delete(strXmlfile);

            tNoDrCollection = syncMastDs.Tables["SyncMast"].Select("1=1");

            if (tNoDrCollection.Length > 0)
            {
                // The first SyncMast row gets a new transaction number, and also the last sync
                // number when the table has a LastTno column.
                tNo = DataAccess.TranDB.getTranNo();
                tNoDrCollection[0]["TNO"] = tNo;

                //if LastTno column exists in syncMast
                if (syncMastDs.Tables["SyncMast"].Columns.Contains("LastTno"))
                {
                    tNoDrCollection[0]["LastTno"] = dbProcessHelper.getSyncLastTNo();
                }
            }
            dataBase.prepareDsForUpdation(syncMastDs, syncMastDs.Tables["SyncMast"].TableName.ToString(), EntryEnum.NoEntryType);
            
            try
            {
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    // The header is saved in a Serializable transaction. A failure is only shown,
                    // and by then the archive file has already been written.
                    trans = conn.BeginTransaction(IsolationLevel.Serializable);
                    dataBase.UpdateDataset(syncMastDs, EntryEnum.MainEntry, trans);
                    trans.Commit();
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message+" SyncMast Table not updated ");
            }
        }

        private DataSet buildSyncMastDs(DataSet syncMastDs, string strCon, DateTime fdt, DateTime tdt, bool includeBackLog)
        {
            // "1<>1" returns no rows, so only the SyncMast column layout is loaded. On failure the
            // DataSet is returned without the new row.
            string strCondi = " select * from syncmast where 1<>1 ";
            DataBase dataBase = new DataBase();
            try
            {
                if (strCon != null && strCon != string.Empty)
                {
                    dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                }
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    dataBase.FillDataset(conn, CommandType.Text, strCondi, syncMastDs, "SyncMast");
                    conn.Close();
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
                return syncMastDs;
            }

            DataRow syncMastDr;
            DbProcessHelper dbProcessHelper;
            dbProcessHelper = new DbProcessHelper();
            syncMastDr = syncMastDs.Tables["SyncMast"].NewRow();
            syncMastDr["SyncMastId"] = Utility.GenerateId("SyncMast");
            syncMastDr["Dt"] = dataBase.GetEntrydt();
            syncMastDr["Fdt"] = fdt;
            syncMastDr["Tdt"] = tdt;
            // R and T start at 0, which is the filter getSyncLastTdt applies when it looks for the
            // latest Tdt.
            syncMastDr["SlNo"] = 1;
            syncMastDr["R"] = 0;
            syncMastDr["T"] = 0;
            // Edt takes the same value as Dt.
            syncMastDr["Edt"] = syncMastDr["Dt"];
            syncMastDr["FileName"] = "";
            syncMastDr["Remark"] = "";


            // Get the active Phid
            syncMastDr["LocId"] = this.getActivePhid(strCon);


            if (includeBackLog)
            {
                syncMastDr["WithBackLog"] = 1;
            }
            else
            {
                syncMastDr["WithBackLog"] = 0;
            }
            // Tables[0] is SyncMast here because composeData passes an empty DataSet.
            syncMastDs.Tables[0].Rows.Add(syncMastDr);
            return syncMastDs;
        }

        /// <summary>
        /// Returns ActivePhID from the company table as a string. If the value is not a string, the
        /// cast throws, the error is shown, and an empty string is returned.
        /// </summary>
        public string getActivePhid(string strCon)
        {
            string phid="";
            string strQry = "select ActivePhID from company ";
            DataBase dataBase = new DataBase();
            try
            {
                
                if (strCon != null && strCon != string.Empty)
                {
                    dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                }
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    phid = (string)dataBase.ExecuteScalar(conn, CommandType.Text, strQry);
                    conn.Close();
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }

            return phid;
        }

        /// Get the maximum tdt on which the last sync made
        public DateTime getSyncLastTdt(string strCon)
        {
            // Uses no extra filter, so it covers every location.
            return this.getSyncLastTdt(strCon, " 1= 1 ");
        }

        public DateTime getSyncLastTdt(string strCon,string strCondi)
        {
            DataBase dataBase = new DataBase();
            // The fallback value applies when the query fails or when no row matches, because MAX
            // over no rows returns NULL.
            DateTime syncLastTdt = DateTime.Parse("01/01/2000");
            // Only SyncMast rows with r=0 and t=0 count, and strCondi is appended verbatim.
            string strQry = " select max(tdt) from syncmast where r=0 "
                + " and t=0  and " + strCondi;
            try
            {
                if (strCon != null && strCon != string.Empty)
                {
                    dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                }
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    object val = dataBase.ExecuteScalar(conn, CommandType.Text, strQry);
                    if (val != System.DBNull.Value)
                    {
                        syncLastTdt = DateTime.Parse(val.ToString());
                    }
                    conn.Close();
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }

            return syncLastTdt;

        }

        /// <summary>
        /// Returns false only when the file's Tdt is older than the location's latest recorded Tdt.
        /// Every other failure is rethrown, wrapped twice.
        /// </summary>
        public bool updateSyncDs(string strCon, DataSet xmlDs)
        {
            bool goAhead = true;
            try
            {
                // get the sync to for the given location
                string curLocId = xmlDs.Tables["SyncMast"].Rows[0]["LocId"].ToString();

                DateTime tdt = DateTime.Parse(xmlDs.Tables["SyncMast"].Rows[0]["Tdt"].ToString());
                //get the sync updated
                DateTime syncLastTdt;
                // The latest Tdt is looked up only for the location named in the file's SyncMast
                // row.
                syncLastTdt = this.getSyncLastTdt(strCon," locid = '"+curLocId.Replace("'", "''")+"'");

                // condition check  for the sync validation
                if (tdt < syncLastTdt)
                {
                    // An equal Tdt is allowed. A file whose Tdt matches the latest recorded one is
                    // processed again.
                    goAhead = false;
                    MessageBox.Show(" Last sucessfull updation for the location is " + syncLastTdt.ToString() + " \n  Xml Data's Tdt is Lesser than this date ! ");
                    return goAhead;
                }

                // start updating the dataset
                string strError;
                try
                {
                    this.updateDsForSync(xmlDs, strCon, curLocId);
                }
                catch (Exception error)
                {
                    goAhead = false;
                    strError = " Update Sync Xml File Process Terminated !!! \n" + error.ToString();
                    throw new Exception(strError);
                }

                // build the ac tree
                if (goAhead)
                {
                    // Both tree procedures run only after staging succeeded, and they show their
                    // own errors without changing the result.
                    this.generateAcTree(strCon);
                    this.generateAllTree(strCon);
                }
            }
            catch (Exception error)
            {
                goAhead = false;
                throw new Exception(error.ToString());
            }
            
            return goAhead;
        }

        public string checkEdtDesc(string strCon)
        {
            string flds = "";
            // Lists user tables that have a key column named table plus 'ID' and whose EDT entry
            // is missing, stored as 'null', or has a flddesc not starting with M, T or I. A
            // missing EDT entry is shown as the text null.
            string strCmd = @"SELECT tbl.TBLNAME,isnull(fedt.FLDDESC,'null') as flddesc 
  FROM FIELDLIST as tbl
 left join (select tblname,flddesc from fieldlist where name ='EDT' ) as fedt
 on tbl.tblname=fedt.tblname
 WHERE tbl.tblname+'ID'= tbl.name
             and tbl.tbltype='u' and tbl.tblname<>'dtproperties'   
            and (fedt.flddesc IS NULL  
			 OR  fedt.flddesc='null' or substring(fedt.flddesc,1,1) not in ('M','T','I'))";
            DataBase dataBase = new DataBase();
                DataSet fieldListDs = new DataSet();
               
                if (strCon != null && strCon != string.Empty)
                {
                    dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
                }
                // There is no try block here, so query errors reach the caller.
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    fieldListDs = dataBase.ExecuteDataset(conn, CommandType.Text, strCmd);
                    conn.Close();
                }

                for (int rowNo = 0; rowNo < fieldListDs.Tables[0].Rows.Count; rowNo++)
                {
                    if (flds != "")
                    {
                        flds += ",";
                    }
                    // Each entry reads table : flddesc, and the entries are separated by commas,
                    // for example Item : null,Order : X.
                    flds = flds + fieldListDs.Tables[0].Rows[rowNo]["tblname"].ToString().Trim() + " : "
                        + fieldListDs.Tables[0].Rows[rowNo]["flddesc"].ToString().Trim();
                }
            

            
            return flds;
        }
    }

}
