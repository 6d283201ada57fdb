/*
 * Holds database maintenance routines for a Windows Forms tool. Most methods create their own
 * DataBase object and open a fresh connection per statement, and many report failures in message
 * boxes instead of throwing. One group rewrites table contents: it resets tables to their rows
 * whose key starts with '#', replays stored scripts, and turns DataSets loaded from XML into
 * INSERT, UPDATE or OPENXML statements keyed on a column named after the table plus "ID". Another
 * group converts fixed-width text files to and from DataSets. The only shared state is majorVer:
 * syncSnapWithDatabase sets it and executeDBVersionScript reads it, so a successful snap sync must
 * come first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using Common;
using DataAccess;
using System.Data.SqlClient;
using System.Xml.XPath;
using BusinessRules;
using System.Diagnostics;
using System.Drawing;
using dbprocessUI.Properties;

namespace dbprocessUI
{
    public class DbProcessHelper
    {
        /// <summary>
        /// Set only by syncSnapWithDatabase after a successful snap sync, from the snap version
        /// name. executeDBVersionScript compares the first eight characters of each script file
        /// name against it, so while it is still null no script file matches.
        /// </summary>
        private string majorVer;

        public DbProcessHelper()
        {
        }

        /// <summary>
        /// Resets each user table listed in fieldlist so it holds only its built-in rows. Rows
        /// whose ID column starts with '#' are read, the table is truncated, and those rows are
        /// inserted again, in one transaction per table. The form table keeps all its rows. Returns
        /// the list of dropped views, or an empty string when none were dropped or the user
        /// declined.
        /// </summary>
        public string TruncateAndUpdateInbuiltRecs()
        {
            string successMsg = String.Empty;
            DataBase dataBase = new DataBase();

            // The comparison is case-insensitive, so any casing of the one accepted name passes.
            // Every other database stops here with an exception before a connection is requested.
            if (dataBase.getDataBaseName().ToLower() != "cleanac")
            {
                throw new Exception("Invalid DataBase Name."
                    + "Only CleanAc is allowed for truncate and update.");
            }
            
            IDbConnection conn = dataBase.GetConnection();
          
            // Dropping is optional, and answering No goes straight to the table reset. TRUNCATE
            // TABLE is refused on a table that an indexed view references, so keeping such views
            // can make a later truncate fail; that failure lands in the outer catch below.
            if (MessageBox.Show("Do you want to drop the metalised views?", "Drop", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                successMsg = String.Empty;

                // sysindexes rows with indid 1 are clustered indexes, so joining them to views of
                // xtype 'V' lists the views that carry a clustered index, which are the indexed
                // views.
                string strDroped = "select sysobjects.name from sysindexes ,sysobjects"
                                 + " where  sysindexes.id=sysobjects.id and sysindexes.indid = 1"
                                 + " and sysobjects.xtype='V'";

                DataSet dsDataSet = dataBase.ExecuteDataset(conn, CommandType.Text, strDroped);

                if (dsDataSet != null)
                {
                    foreach (DataRow dr in dsDataSet.Tables[0].Rows)
                    {
                        if (dr["name"] != null && dr["name"] != DBNull.Value
                            && dr["name"] != String.Empty)
                        {
                            // Each view is read in full before it is dropped, and only a non-null
                            // result leads to DROP VIEW. This whole phase sits outside any try, so
                            // an exception from a view's select or drop leaves the method at this
                            // point.
                            if (dataBase.ExecuteDataset
                                (conn, CommandType.Text, "Select * from " + dr["name"].ToString()) != null)
                            {
                                dataBase.ExecuteNonQuery(conn, CommandType.Text, "DROP VIEW " + dr["name"].ToString());

                                // Builds a comma-separated list. After views V1 and V2 are
                                // dropped, successMsg is "V1,V2", which the end of the method
                                // turns into "Droped Views V1,V2".
                                if (successMsg != null && successMsg != String.Empty)
                                {
                                    successMsg += ",";
                                }
                                successMsg += dr["name"].ToString();
                            }
                        }
                    }
                }
            }

            // Lists user tables whose fieldlist row has Name 'Edt', ordered by flddesc descending
            // and then by table name. This order sets the sequence in which tables are truncated
            // and refilled, and the sequence in which their transactions commit.
            string sql = "Select tblname from fieldlist where tbltype='U'"
                       + "and Name='Edt' and tblname not in('dtproperties') "
                       + "order by flddesc desc,tblname asc";
            DataSet dsTables = dataBase.ExecuteDataset(conn, CommandType.Text, sql);

            // Accumulates one DataTable per processed table across the whole loop, each named
            // after its table. Every step below reads back only the current table, by name.
            DataSet dsAllRecs = new DataSet();
            try
            {
                if (dsTables != null)
                {
                    foreach (DataRow dr in dsTables.Tables[0].Rows)
                    {
                        if (dr["tblname"] != null && dr["tblname"] != DBNull.Value)
                        {
                            string tablename = dr["tblname"].ToString();
                            // The key column is the table name plus "ID". For table Item the
                            // filter is ItemID like '#%', which keeps only the rows whose key
                            // begins with '#'.
                            string tablePryId = tablename + "ID";
                            DataTable dtfilter = new DataTable(tablename);
                            // Form is compared case-insensitively and is the one exception: its
                            // fill uses the always-true condition 1=1, so every row is read and
                            // every row is restored after the truncate.
                            if (tablename.ToLower() != "form")
                            {
                                try
                                {
                                    dataBase.FillDataset(conn, CommandType.Text,
                                        "SELECT * FROM " + tablename + " WHERE " + tablePryId + " like '#%'"
                                        , dsAllRecs, tablename);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                    // A failed read skips the table before its truncate is built,
                                    // so that table's rows stay as they were.
                                    continue;
                                }
                            }
                            else
                            {
                                dataBase.FillDataset(conn, CommandType.Text,
                                           "SELECT * FROM " + tablename + " WHERE 1=1 "
                                           , dsAllRecs, tablename);
                            }
                            // TRUNCATE removes every row, not just the '#' rows. After commit the
                            // table therefore holds only what was read above, and a table with no
                            // '#' rows ends up empty.
                            string strTruncate = "TRUNCATE TABLE " + tablename;

                            if (dsAllRecs != null && dsAllRecs.Tables.Count > 0)
                            {
                                DataTable dtCurInbuilt = dsAllRecs.Tables[tablename];
                                if (dtCurInbuilt != null)
                                {
                                    if (dtCurInbuilt.Rows.Count > 0)
                                    {
                                        // SetAdded gives each filled row the Added state, so the
                                        // rows count as new for the insert that follows the
                                        // truncate.
                                        for (int i = 0; i < dtCurInbuilt.Rows.Count; i++)
                                        {
                                            dsAllRecs.Tables[tablename].Rows[i].SetAdded();
                                        }
                                    }

                                    // The PrepareDSForUpdation entry is on the DataSet only while
                                    // this table is being processed. It is removed on the error
                                    // path before continue and again after a normal update.
                                    // ExtendedProperties rejects a duplicate key on Add, so
                                    // without both removals the next table would throw here.
                                    dsAllRecs.ExtendedProperties.Add("PrepareDSForUpdation", true);
                                    // Each table gets its own serializable transaction. Tables
                                    // committed earlier keep their new contents even if a later
                                    // table fails.
                                    IDbTransaction tran = conn.BeginTransaction(IsolationLevel.Serializable);
                                    // The truncate and the reinsert commit together, so a failed
                                    // reinsert leaves the table's rows in place.
                                    dataBase.ExecuteNonQuery(tran, CommandType.Text, strTruncate);
                                    // With zero built-in rows only the truncate runs, and it is
                                    // committed below.
                                    if (dsAllRecs.Tables[tablename].Rows.Count > 0)
                                    {
                                        try
                                        {
                                            dataBase.UpdateDataset(dsAllRecs, EntryEnum.InsertMethod,
                                                tran, dsAllRecs.Tables[tablename]);
                                        }
                                        catch (Exception ex)
                                        {
                                            // On an insert error the rollback also undoes the
                                            // truncate, so this table keeps its previous rows, and
                                            // the loop moves on to the next table.
                                            MessageBox.Show("Updating the '" + tablename
                                                + "' record is skipped due to Error : \n " + ex.Message);
                                            tran.Rollback();
                                            dsAllRecs.ExtendedProperties.Remove("PrepareDSForUpdation");
                                            continue;
                                        }
                                    }
                                    dsAllRecs.ExtendedProperties.Remove("PrepareDSForUpdation");

                                    tran.Commit();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure, such as a truncate error, ends the whole loop here. Tables
                // already committed stay changed.
                MessageBox.Show(ex.Message.ToString());
            }
            // The connection is closed after the loop, whether the loop finished or the catch
            // above ran.
            conn.Close();

            if (successMsg != null && successMsg != String.Empty)
            {
                successMsg = "Droped Views " + successMsg;
            }
            return successMsg;
        }

        /// <summary>
        /// Reads the same built-in rows as TruncateAndUpdateInbuiltRecs without changing the
        /// database. The result holds one DataTable per listed table, named after the table, with
        /// tables taken in flddesc-descending order only.
        /// </summary>
        public DataSet UpdateInbuiltRecs()
        {
            string sql = string.Empty;
            DataBase dataBase = new DataBase();
            IDbConnection conn = dataBase.GetConnection();
            DataSet dsTables = new DataSet();

            sql = "Select tblname from fieldlist where tbltype='U'"
                         + "and Name='Edt' and tblname not in('dtproperties') "
                         + "order by flddesc desc";
            dsTables = dataBase.ExecuteDataset(conn, CommandType.Text, sql);

            DataSet dsAllRecs = new DataSet();
            if (dsTables != null)
            {
                foreach (DataRow dr in dsTables.Tables[0].Rows)
                {
                    if (dr["tblname"] != null && dr["tblname"] != DBNull.Value)
                    {
                        string tablename = dr["tblname"].ToString();
                        string tablePryId = tablename + "ID";
                        DataTable dtfilter = new DataTable(tablename);
                        // As in the reset method, form is read in full, while other tables keep
                        // only rows whose key starts with '#'. A failed read is shown in a message
                        // box, and that table is simply missing from the returned DataSet.
                        if (tablename.ToLower() != "form")
                        {
                            try
                            {
                                dataBase.FillDataset(conn, CommandType.Text,
                                    "SELECT * FROM " + tablename + " WHERE " + tablePryId + " like '#%'"
                                    , dsAllRecs, tablename);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                        }
                        else
                        {
                            dataBase.FillDataset(conn, CommandType.Text,
                                       "SELECT * FROM " + tablename + " WHERE 1=1 "
                                       , dsAllRecs, tablename);
                        }
                    }
                }
            }
            conn.Close();
            return dsAllRecs;
        }

        /// <summary>
        /// Runs three steps in order: the menu stored procedure, the table-list build with the
        /// exclusion condition in strCon, and the TranNo reset. A failure in the first or last step
        /// is only shown in a message box and does not stop the other steps.
        /// </summary>
        public void DbClean()
        {
            menuDesginerItemToMenuItem();
            DataBase dataBase = new DataBase();
            // A where-clause fragment handed to buildTableListDs that names tables to leave out.
            // The padding spaces let it be joined into a larger condition without running words
            // together.
            string strCon = "  tblname not in ('frnkeyref','cobank2dotnet','form','FldListXls') ";
            DbProcessDataHelper _objDbProcessDataHelper = new DbProcessDataHelper();
            _objDbProcessDataHelper.buildTableListDs(strCon);

            // Sets pfix and LastNo to 0 on the single TranNo row selected by the fixed key
            // literal.
            string strUpdateTranNo = " update TranNo set pfix=0 ,LastNo=0  where  TranNoId='#TRANOCOMMAN' ";
            using (IDbConnection conn = dataBase.GetConnection())
            {
                try
                {
                    dataBase.ExecuteNonQuery(conn, CommandType.Text,
                       strUpdateTranNo);
                }
                catch
                {
                    MessageBox.Show(" Error while Reasigning value to TranNo.pfix"
                                   + " and TranNo.LastNo as 0 " + "\n"
                                   + " Command : " + strUpdateTranNo);
                }
                conn.Close();
            }            
        }
        /// <summary>
        /// Executes the MenuDesignerToMenuItem stored procedure on its own connection. Any error is
        /// shown with the full exception text and then swallowed, so DbClean continues with its
        /// next step.
        /// </summary>
        private void menuDesginerItemToMenuItem()
        {
            try
            {
                DataBase _dbProcessData = new DataBase();

                using (IDbConnection conn = _dbProcessData.GetConnection())
                {
                    _dbProcessData.ExecuteNonQuery(conn, CommandType.StoredProcedure, "MenuDesignerToMenuItem");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(" SP : MenuDestingerToMenuItem failed " + ex.ToString());
            }
        }

        /// <summary>
        /// Passes an empty compare database name, a value that only the COMPARE path writes, into
        /// the db column of FV.
        /// </summary>
        private void dsUpdate(System.Data.DataSet xmlDs, string processType, string actionType)
        {

            dsUpdate(xmlDs, processType, actionType, "");
        }

        /// <summary>
        /// Processes each table in turn. An exception from one table is shown and the loop
        /// continues with the next, and one closing message is shown after all tables.
        /// </summary>
        private void dsUpdate(System.Data.DataSet xmlDs, string processType, string actionType, string strDbName4Compare)
        {
            DataBase objDataBase = new DataBase();
            for (int i = 0; i < xmlDs.Tables.Count; i++)
            {
                try
                {
                    dsUpdate(xmlDs.Tables[i], processType, actionType, strDbName4Compare);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            MessageBox.Show(" sql gen over for all the table");
        }

        /// <summary>
        /// For every row that is not deleted, builds both an INSERT and an UPDATE keyed on the
        /// table name plus "ID". processType COMPARE writes each column value as a row of FV in the
        /// database named by the CompareConString setting. UPDATE inserts rows whose key is missing
        /// and, when actionType is also UPDATE, updates rows that already exist. Any other
        /// processType only builds the statements.
        /// </summary>
        private void dsUpdate(DataTable xmlTable, string processType, string actionType, string strDbName4Compare)
        {
            bool tableExist = true;

            DataBase objDataBase = new DataBase();

            if (tableExist)
            {

                #region "Sql Generation For Given Xmldata"

                string strColumnName, strTableName;
                string strInsert = "";
                string strValues = "";
                string strSqlScript = "";
                string strPryKey = "";
                string strPryId = "";
                string strUpdate = "";

                string strExeSql = "";

                bool IsExecutable = true;

                // pry char = tablename + id;
                strTableName = xmlTable.TableName.ToString();
                // The name is uppercased, so table Item looks for column ITEMID.
                // DataColumnCollection's name lookup falls back to a case-insensitive match, so a
                // column named ItemID is still found.
                strPryId = strTableName.ToUpper().Trim() + "ID";
                // validation pry char = table name + id
                try
                {
                    // A missing key column makes the indexer return null, and reading ColumnName
                    // then throws. The catch turns that into IsExecutable false, so no row of this
                    // table is processed.
                    strPryKey = xmlTable.Columns[strPryId].ColumnName;
                }
                catch
                {
                    MessageBox.Show(" PryKey is not As per Standard. Records not updated to Table " + strTableName);
                    IsExecutable = false;
                }

                #region "Validate Table "

                using (IDbConnection cnnSelect = objDataBase.GetConnection())
                {

                    try
                    {
                        // WHERE 1=2 returns no rows, so the statement only proves that the
                        // bracket-quoted table exists. A failure returns from the method before
                        // any row is touched.
                        objDataBase.ExecuteNonQuery(cnnSelect, CommandType.Text, "Select * from " + QuoteName(xmlTable.TableName) + " WHERE 1=2");
                        cnnSelect.Close();
                    }
                    catch (Exception ex)
                    {
                        cnnSelect.Close();
                        MessageBox.Show(" error ! '" + xmlTable.TableName + "' table is not Exists in DataBase." + "This "
                                    + xmlTable.TableName + " table updation is terminated.  "
                                     + "\r\n " + ex.ToString());
                        return;
                    }
                }
                #endregion

                if (IsExecutable)
                {

                    int countHaveData = 0;

                    for (int i = 0; i < xmlTable.Rows.Count; i++)
                    {

                        if (xmlTable.Rows[i].RowState != DataRowState.Deleted)
                        {

                            // The statements are rebuilt from scratch for each row, and the dno
                            // column is left out of both. countHaveData records that a column has
                            // already been written, so every later column is preceded by a comma.
                            strInsert = "   Insert Into " + QuoteName(xmlTable.TableName.ToString()) + " ( ";
                            strValues = " values ( ";
                            strSqlScript = "";
                            strExeSql = "";

                            strPryKey = "";
                            strUpdate = " update " + QuoteName(strTableName) + "  set ";

                            // The key value is read before the column loop because each per-column
                            // COMPARE insert and the UPDATE's WHERE clause both need it.
                            strPryKey = xmlTable.Rows[i][strPryId].ToString();
                            countHaveData = 0;

                            for (int j = 0; j < xmlTable.Columns.Count; j++)
                            {
                                strColumnName = xmlTable.Columns[j].ColumnName;

                                string strExeUpdSql = "";

                                if (strColumnName.Trim().ToLower() != "dno")
                                {

                                    if (countHaveData > 0)
                                    {
                                        strInsert += " , ";
                                        strValues += " , ";
                                        strUpdate += " , ";
                                    }

                                    strInsert = strInsert + " " + QuoteName(strColumnName);

                                    strUpdate = strUpdate + " " + QuoteName(strColumnName) + " = ";

                                    // Each value becomes one SQL literal, shared by the INSERT,
                                    // the UPDATE and the COMPARE row. DBNull gives null. A
                                    // DateTime is parsed back from its text and formatted through
                                    // Utility.CleanDateTime. Anything else is single-quoted with
                                    // inner quotes doubled, so O'Neil becomes 'O''Neil'.
                                    if (xmlTable.Rows[i][strColumnName] == DBNull.Value)
                                    {
                                        strExeUpdSql = " null ";
                                        strValues += " null ";
                                        strUpdate += " null ";
                                    }
                                    else
                                    {

                                        if (xmlTable.Columns[strColumnName].DataType.ToString() == "System.DateTime")
                                        {
                                            DateTime dt = new DateTime();
                                            dt = DateTime.Parse(xmlTable.Rows[i][strColumnName].ToString());

                                            strExeUpdSql = " '" + Utility.CleanDateTime(dt.ToString()) + "' ";

                                            strValues += strExeUpdSql;
                                            strUpdate += strExeUpdSql;
                                        }
                                        if (xmlTable.Columns[strColumnName].DataType.ToString() != "System.DateTime")
                                        {
                                            strExeUpdSql = " '" + (xmlTable.Rows[i][strColumnName].ToString().Replace("'", "''") == null ? " null " : xmlTable.Rows[i][strColumnName].ToString().Replace("'", "''")) + "' ";

                                            strValues += strExeUpdSql;
                                            strUpdate += strExeUpdSql;

                                        }
                                    }

                                    if (processType == "COMPARE")
                                    {
                                        // For COMPARE, each column yields one FV row holding the
                                        // database name, table, key column name, key value, column
                                        // name and the literal built above. Errors reaching or
                                        // writing to the compare database are ignored, so the loop
                                        // continues.
                                        strExeSql = " insert into FV (db,tbl,PryF,PryFV,F,FV)  values('" + (strDbName4Compare ?? string.Empty).Replace("'", "''")
                                                + "','" + strTableName.Replace("'", "''") + "','" + strPryId.Replace("'", "''") + "','" + strPryKey.Replace("'", "''") + "','" + strColumnName.Replace("'", "''") + "'," + strExeUpdSql + ")";

                                        string connectionstring = System.Configuration.ConfigurationManager.AppSettings["CompareConString"];
                                        try
                                        {
                                            objDataBase = new DataBase(DataBase.getDefaultProviderName(), connectionstring);
                                            using (IDbConnection conn = objDataBase.GetConnection())
                                            {
                                                objDataBase.ExecuteNonQuery(conn, CommandType.Text, strExeSql);
                                                conn.Close();
                                            }
                                        }
                                        catch
                                        { }
                                    }

                                    countHaveData = 1;
                                }
                            }

                            // In outline, table Item with columns ItemID and Name and a row A1,
                            // Pen gives Insert Into [Item] ( [ItemID] , [Name] ) values ( 'A1' ,
                            // 'Pen' ). It also gives update [Item] set [ItemID] = 'A1' , [Name] =
                            // 'Pen' where [ITEMID] = 'A1'.
                            if (countHaveData == 1)
                            {
                                strInsert += " )";
                                strValues += " )";
                                strSqlScript = strInsert + " " + strValues;

                                strUpdate = strUpdate + " where " + QuoteName(strPryId) + " = '" + strPryKey.Replace("'", "''") + "'";
                            }

                            if (processType == "UPDATE")
                            {

                                //Sql Query For Checking Whether the Given Record is Exit Or Not.
                                bool mIsRecExist = false;
                                // getByPryId returns an empty string when no row matches, so an
                                // empty key or a missing record leads to the INSERT. An existing
                                // record is updated only when actionType is also UPDATE; otherwise
                                // it is left alone.
                                if (strPryKey != "" && this.getByPryId(strPryKey, strTableName, objDataBase) != String.Empty)
                                { mIsRecExist = true; }
                                if (!mIsRecExist)
                                {
                                    try
                                    {
                                        using (IDbConnection conn = objDataBase.GetConnection())
                                        {

                                            objDataBase.ExecuteNonQuery(conn, CommandType.Text, strSqlScript);
                                            conn.Close();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show(" error ! " + strSqlScript + " \n " + ex.ToString());
                                    }
                                }

                                if (mIsRecExist && actionType == "UPDATE")
                                {
                                    try
                                    {
                                        using (IDbConnection conn = objDataBase.GetConnection())
                                        {
                                            objDataBase.ExecuteNonQuery(conn, CommandType.Text, strUpdate);
                                            conn.Close();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show(" error ! " + strSqlScript + " \n " + ex.ToString());
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Runs the script text of every row of every table, each script on its own connection, in
        /// table and row order. Rows need sqlScript, sqlScriptId and Dt columns, as getSqlScriptDs
        /// supplies. Blank scripts are skipped, and a failing script is reported without stopping
        /// the rest.
        /// </summary>
        public void executeSqlScriptDs(DataSet xmlDs)
        {
            string strTableName = "";
            string strExeSql = "";
            DataBase objDataBase = new DataBase();
            for (int k = 0; k < xmlDs.Tables.Count; k++)
            {
                strTableName = xmlDs.Tables[k].TableName.ToString();
                for (int j = 0; j < xmlDs.Tables[strTableName].Rows.Count; j++)
                {
                    strExeSql = xmlDs.Tables[strTableName].Rows[j]["sqlScript"].ToString();
                    if (strExeSql.Trim() != "")
                    {
                        try
                        {
                            using (IDbConnection conn = objDataBase.GetConnection())
                            {
                                objDataBase.ExecuteNonQuery(conn, CommandType.Text, strExeSql);
                                conn.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(" Error while Execting PreScript : "
                                        + "\n SqlScriptId : " + xmlDs.Tables[strTableName].Rows[j]["sqlScriptId"].ToString()
                                        + "        ,Dt  : " + xmlDs.Tables[strTableName].Rows[j]["Dt"].ToString()
                                        + " \n Script : \n" + strExeSql + "\n  Exceptions : " + ex.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the key inside the caller's transaction, so rows written earlier in that same
        /// transaction are visible to the check. Returns the key as text, or an empty string when
        /// the scalar result is null. Errors are rethrown with the SQL text attached.
        /// </summary>
        public string getByPryId(string pryIdValue, string tblName, IDbTransaction tran, DataBase dataBase)
        {
            string sql;
            string id;
            object oID;

            // Names are bracket-quoted and the value has its quotes doubled. For table Item and
            // key A1 this reads SELECT [Itemid] from [Item] where [Itemid] = 'A1'.
            sql = "SELECT  " + QuoteName(tblName + "id") + " from " + QuoteName(tblName) + " where " + QuoteName(tblName + "id") + " = '" + (pryIdValue ?? string.Empty).Replace("'", "''") + "'";
            id = string.Empty;

            try
            {
                oID = dataBase.ExecuteScalar(tran, CommandType.Text, sql);

                id = (oID == null ? string.Empty : oID.ToString());
            }
            catch (Exception ex)
            {
                throw new Exception(" error ! " + sql + " \n " + ex.ToString());
            }
            return id;
        }

        /// <summary>
        /// The same lookup, run on a fresh connection from dataBase. A failure is shown in a
        /// message box and then rethrown with only its message, so callers still see it.
        /// </summary>
        public string getByPryId(string pryIdValue, string tblName, DataBase dataBase)
        {
            string sql;
            string id;
            object oID;

            sql = "SELECT  " + QuoteName(tblName + "id") + " from " + QuoteName(tblName) + " where " + QuoteName(tblName + "id") + " = '" + (pryIdValue ?? string.Empty).Replace("'", "''") + "'";
            id = string.Empty;
            try
            {
                using (IDbConnection conn = dataBase.GetConnection())
                {

                    oID = dataBase.ExecuteScalar(conn, CommandType.Text, sql);

                    id = (oID == null ? string.Empty : oID.ToString());
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                throw new Exception(ex.Message);
            }
            return id;
        }

        /// <summary>
        /// Wraps a name in square brackets and doubles any closing bracket, so a]b becomes [a]]b]
        /// and null becomes [].
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// The condition 1=1 selects every sqlscript row.
        /// </summary>
        public DataSet getSqlScriptDs()
        {
            return getSqlScriptDs("1=1 ");
        }

        /// <summary>
        /// strCondi is placed after WHERE exactly as given. Rows land in a table named sqlScript,
        /// the name executeSqlScriptDs reads from. On error an empty DataSet is returned after a
        /// message.
        /// </summary>
        public DataSet getSqlScriptDs(string strCondi)
        {
            string strExeSql = "SELECT  * from sqlscript where " + strCondi;

            DataSet objDataSet = new DataSet();
            DataBase objDataBase = new DataBase();

            try
            {
                using (IDbConnection conn = objDataBase.GetConnection())
                {
                    objDataBase.FillDataset(conn, CommandType.Text, strExeSql, objDataSet, "sqlScript");
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(" Error while feching data from sqlscript \n" + ex.ToString());
            }
            return objDataSet;
        }

        /// <summary>
        /// Attaches a database from a single data file by running sp_attach_single_file_db over a
        /// connection built from the given server and credentials. dbType oracle only changes the
        /// connection string format. Failures are shown in a message box, not thrown.
        /// </summary>
        public void attachDb(string strDbname, string strDbPhysicalFileName
            , string strServer, string strUsr, string strPwd, string dbType)
        {
            string connectionstring = "Server= " + strServer + ";UID= " + strUsr + " ;PWD=" + strPwd;

            if (dbType.ToLower() == "oracle")
            {
                connectionstring = "Data Source=" + strServer + "; Persist Security Info=True;"
                                  + "User ID=" + strUsr + ";Password=" + strPwd;

            }

            DataBase objDataBase = new DataBase();
            String attachCmd = " EXEC sp_attach_single_file_db @dbname = '"
                                + (strDbname ?? string.Empty).Replace("'", "''") + "' , @physname = '"
                                + strDbPhysicalFileName.ToString().Replace("'", "''") + "' ";

            try
            {
                // The string built above is never empty, so the DataBase built from the parameters
                // always replaces the default one.
                if (connectionstring != null && connectionstring != String.Empty)
                {
                    objDataBase = new DataBase(DataBase.getDefaultProviderName(), connectionstring);
                }

                using (IDbConnection conn = objDataBase.GetConnection())
                {
                    objDataBase.ExecuteNonQuery(conn, CommandType.Text, attachCmd);
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Database :" + strDbname + " Attach Process  Failure ! " + ex.ToString());
            }
        }

        /// <summary>
        /// Detaches the named database with sp_detach_db over the same kind of connection string as
        /// attachDb. Unlike attachDb, errors are not caught here and reach the caller.
        /// </summary>
        public void ditachDb(string strDbname, string strServer, string strUsr, string strPwd, string dbType)
        {
            string ditachCmd = " EXEC sp_detach_db @dbname = '" + (strDbname ?? string.Empty).Replace("'", "''") + "'";

            string connectionstring = "Server= " + strServer + ";UID= " + strUsr + " ;PWD=" + strPwd;

            if (dbType.ToLower() == "oracle")
            {
                connectionstring = "Data Source=" + strServer + "; Persist Security Info=True;"
                                  + "User ID=" + strUsr + ";Password=" + strPwd;

            }

            DataBase objDataBase = new DataBase();

            if (connectionstring != string.Empty && connectionstring != null)
            {
                objDataBase = new DataBase(DataBase.getDefaultProviderName(), connectionstring);
            }

            using (IDbConnection conn = objDataBase.GetConnection())
            {
                objDataBase.ExecuteNonQuery(conn, CommandType.Text, ditachCmd);
                conn.Close();
            }
        }

        /// <summary>
        /// Overload with no extra filter: the condition 1 = 1 adds nothing.
        /// </summary>
        private DataSet getTableListDs4DataSync()
        {
            return getTableListDs4DataSync(" 1 = 1");
        }

        /// <summary>
        /// Lists tables to sync from fieldlist: user tables with name edt and a non-empty flddesc
        /// that does not begin with the literal I1 prefix, ordered by flddesc. strCondi is ANDed in
        /// as written. On error the message is shown and an empty DataSet is returned.
        /// </summary>
        private DataSet getTableListDs4DataSync(string strCondi)
        {
            string strExeSql = " select tblname,flddesc from fieldlist"
                        + " where name='edt' and tbltype='U' "
                        + " and flddesc not like 'I1%' and flddesc is not null "
                        + " and flddesc<>'' ";

            strExeSql = strExeSql + " and " + strCondi;

            strExeSql += " order by flddesc ";


            DataSet objDataSetNew = new DataSet();
            DataBase objDataBase = new DataBase();

            try
            {
                using (IDbConnection conn = objDataBase.GetConnection())
                {
                    objDataSetNew = objDataBase.ExecuteDataset(conn, CommandType.Text, strExeSql);

                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return objDataSetNew;
        }

        /// <summary>
        /// Writes every table of xmlDs into the database inside one transaction, committed only
        /// after all tables succeed. A row is written only when its LOCID value equals syncLocId.
        /// It is inserted when its key is absent and otherwise updated, with the update limited to
        /// the row's own location and never touching the head-office location. Any error is
        /// rethrown wrapped, and the transaction and connection are disposed in finally.
        /// </summary>
        public void updateDSForSync(DataSet xmlDs, string syncLocId)
        {
            bool tableExist = true;

            DataBase objDataBase = new DataBase();

            if (tableExist)
            {

                #region "Sql Generation For Given Xmldata"

                string strColumnName, strTableName;
                string strInsert = "";
                string strValues = "";
                string strSqlScript = "";
                string strPryKey = "";
                string strPryId = "";
                string strUpdate = "";

                string strExeSql = "";

                bool IsExecutable = true;
                string strLocIdValue = "";

                IDbConnection conn = objDataBase.GetConnection();
                // Every read and write below goes through this one transaction, so the existence
                // check for a later row sees rows inserted for earlier ones. If an error skips the
                // Commit, the batch is left uncommitted when the transaction is disposed.
                IDbTransaction tran = conn.BeginTransaction(IsolationLevel.ReadUncommitted);

                try
                {

                    for (int x = 0; x < xmlDs.Tables.Count; x++)
                    {
                        strInsert = "";
                        strValues = "";
                        strSqlScript = "";
                        strPryKey = "";
                        strUpdate = "";
                        strLocIdValue = "";

                        IsExecutable = true;
                        // pry char = tablename + id;
                        strTableName = xmlDs.Tables[x].TableName.ToString();

                        strPryId = strTableName.ToUpper().Trim() + "ID";
                        // validation pry char = table name + id
                        try
                        {
                            // Unlike dsUpdate, a table without the name-plus-ID key column aborts
                            // the whole batch, because this throw reaches the outer catch.
                            strPryKey = xmlDs.Tables[x].Columns[strPryId].ColumnName;
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(" PryKey is not As per Standard. Records not updated to Table " + strTableName
                                + "\n " + ex.ToString());
                        }

                        if (IsExecutable)
                        {

                            int countHaveData = 0;


                            for (int i = 0; i < xmlDs.Tables[strTableName].Rows.Count; i++)
                            {

                                strInsert = "   Insert Into " + QuoteName(xmlDs.Tables[strTableName].TableName.ToString()) + " ( ";
                                strValues = " values ( ";
                                strSqlScript = "";
                                strExeSql = "";

                                strPryKey = "";
                                strUpdate = " update " + QuoteName(strTableName) + "  set ";

                                strPryKey = xmlDs.Tables[strTableName].Rows[i][strPryId].ToString();
                                countHaveData = 0;

                                // LocIdOk starts false for each row, so a row without a LOCID
                                // column, or whose value differs from syncLocId, is skipped
                                // entirely. The comparison is made after quote doubling, so a
                                // syncLocId containing a quote must be passed in that doubled
                                // form.
                                bool LocIdOk = false;

                                for (int j = 0; j < xmlDs.Tables[strTableName].Columns.Count; j++)
                                {
                                    strColumnName = xmlDs.Tables[strTableName].Columns[j].ColumnName;

                                    string strExeUpdSql = "";

                                    if (strColumnName.Trim().ToLower() != "dno")
                                    {

                                        if (countHaveData > 0)
                                        {
                                            strInsert += " , ";
                                            strValues += " , ";
                                            strUpdate += " , ";
                                        }

                                        strInsert = strInsert + " " + QuoteName(strColumnName);

                                        strUpdate = strUpdate + " " + QuoteName(strColumnName) + " = ";

                                        // The LOCID value is kept in strLocIdValue for this row's
                                        // PHID value and for the UPDATE's WHERE clause. It is
                                        // reset only once per table, so PHID receives the current
                                        // row's LOCID only when the LOCID column comes before PHID
                                        // in column order.
                                        if (strColumnName.ToUpper().Trim() == "LOCID")
                                        {
                                            strLocIdValue = xmlDs.Tables[strTableName].Rows[i]
                                                [strColumnName].ToString().Replace("'", "''");

                                            if (strLocIdValue == syncLocId)
                                            {
                                                LocIdOk = true;
                                            }
                                        }

                                        // A null column stays null. A non-null PHID is written
                                        // with the LOCID value instead of its own, so a row with
                                        // LocId L2 and PhId P9 stores L2 in both columns. Other
                                        // values follow the same date and quoting rules as
                                        // dsUpdate.
                                        if (xmlDs.Tables[strTableName].Rows[i][strColumnName] == DBNull.Value)
                                        {
                                            //Nullable Validation

                                            strExeUpdSql = " null ";
                                        }
                                        else if (strColumnName.ToUpper().Trim() == "PHID")
                                        {
                                            //Phid Validation

                                            strExeUpdSql = " '" + strLocIdValue + "' ";
                                         }
                                        else
                                        {

                                            if (xmlDs.Tables[strTableName].Columns[strColumnName].DataType.ToString() == "System.DateTime")
                                            {
                                                DateTime dt = new DateTime();
                                                dt = DateTime.Parse(xmlDs.Tables[strTableName].Rows[i][strColumnName].ToString());
                                                strExeUpdSql = " '" + Utility.CleanDateTime(dt.ToString()) + "' ";
                                            }

                                            if (xmlDs.Tables[strTableName].Columns[strColumnName].DataType.ToString() != "System.DateTime")
                                            {
                                                strExeUpdSql = " '" + (xmlDs.Tables[strTableName].Rows[i][strColumnName].ToString().Replace("'", "''") == null 
                                                            ? " null " 
                                                            : xmlDs.Tables[strTableName].Rows[i][strColumnName].ToString().Replace("'", "''")) + "' ";
                                            }
                                        }

                                        strValues += strExeUpdSql;
                                        strUpdate += strExeUpdSql;

                                        countHaveData = 1;
                                    }
                                }

                                // The statements are completed only when at least one non-dno
                                // column was seen. The UPDATE gains two more conditions: LocId
                                // must equal this row's value and must differ from
                                // Common.Settings.companyInfo.hoLocID, so head-office rows are
                                // never changed by the sync.
                                if (LocIdOk)
                                {
                                    if (countHaveData == 1)
                                    {
                                        strInsert += " )";
                                        strValues += " )";
                                        strSqlScript = strInsert + " " + strValues;

                                        strUpdate = strUpdate + " where " + QuoteName(strPryId) + " = '" + strPryKey.Replace("'", "''") + "'";

                                        strUpdate = strUpdate + " and Locid = '" + strLocIdValue + "' ";
                                        strUpdate = strUpdate + " and LocId <> '" + Common.Settings.companyInfo.hoLocID + "'";
                                    }

                                    //Sql Query For Checking Whether the Given Record is Exit Or Not.
                                    bool mIsRecExist = false;
                                    // An empty key skips the lookup and goes straight to the
                                    // INSERT. Either statement failing throws, which abandons the
                                    // whole batch.
                                    if (strPryKey != "" && this.getByPryId(strPryKey, strTableName, tran, objDataBase) != String.Empty)
                                    { mIsRecExist = true; }
                                    if (!mIsRecExist)
                                    {
                                        try
                                        {
                                            objDataBase.ExecuteNonQuery(tran, CommandType.Text, strSqlScript);
                                        }
                                        catch (Exception ex)
                                        {
                                            throw new Exception(" error ! " + strSqlScript + " \n " + ex.ToString());
                                        }
                                    }

                                    if (mIsRecExist)
                                    {
                                        try
                                        {
                                            objDataBase.ExecuteNonQuery(tran, CommandType.Text, strUpdate);
                                        }
                                        catch (Exception ex)
                                        {
                                            throw new Exception(" error ! " + strUpdate + " \n " + ex.ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }

                    tran.Commit();
                }
                catch (Exception ex)
                {
                    string strError = " Updation Process is Terminated due to Following error \n " + ex.ToString();
                    throw new Exception(strError);
                }
                finally
                {
                    tran.Dispose();
                    conn.Dispose();
                }

                #endregion
            }
        }

        /// <summary>
        /// Builds the INSERT without the existence check.
        /// </summary>
        public string getInsertStringByDataRow(DataRow dr, string tblName)
        {
            return getInsertStringByDataRow(dr, tblName, false);
        }

        /// <summary>
        /// Builds an INSERT for one row, leaving out dno and every DBNull column, with table and
        /// column names left unbracketed. With isInsertWithCheck the INSERT runs only when no row
        /// has the same key. Returns an empty string when every column was null or dno.
        /// </summary>
        public string getInsertStringByDataRow(DataRow dr, string tblName, bool isInsertWithCheck)
        {
            string strInsert = string.Empty;
            string strValues = string.Empty;
            string sql = string.Empty;
            string strTableName = tblName;
            string strTablePryId = strTableName + "ID";
            string strTablePryIdValue = "";

            foreach (DataColumn dc in dr.Table.Columns)
            {
                // In outline, table Item with ItemID A1, Name Pen and a null Qty gives INSERT INTO
                // Item (ItemID,Name) VALUES ( 'A1' , 'Pen' ). With the check, that text is
                // preceded by if (select ItemID from Item where ItemID = 'A1' ) is null.
                if (dr[dc] != DBNull.Value && dc.ColumnName.ToLower() != "dno")
                {
                    // The key column is matched case-insensitively. If the key value is null,
                    // strTablePryIdValue stays empty and the check compares against an empty
                    // string.
                    if (dc.ColumnName.ToUpper() == strTablePryId.ToUpper())
                    {
                        strTablePryIdValue = dr[dc].ToString();
                    }

                    if (strInsert != string.Empty)
                    {
                        strInsert += ",";
                    }

                    strInsert += dc.ColumnName.ToString();

                    if (strValues != string.Empty)
                    {
                        strValues += ",";
                    }

                    if (dc.DataType.ToString() == "System.DateTime")
                    {
                        DateTime dt = new DateTime();
                        dt = DateTime.Parse(dr[dc].ToString());
                        string strCleanDateTime = Utility.CleanDateTime(dt.ToString());

                        strValues = strValues + " '" + strCleanDateTime + "' ";
                    }
                    else
                    {
                        string strValue = dr[dc].ToString().Replace("'", "''") == null
                                                ? " null "
                                                : dr[dc].ToString().Replace("'", "''");
                        strValues = strValues + " '" + strValue + "' ";
                    }
                }
            }

            if (strInsert != string.Empty && strValues != string.Empty)
            {
                if (isInsertWithCheck)
                {
                    sql = " if (select " + strTablePryId
                            + " from " + tblName + " where "
                            + strTablePryId + " = '"
                            + strTablePryIdValue.Replace("'", "''") + "' )  is null "; 
                }
                sql = sql + "   INSERT INTO "
                        + tblName + " (" + strInsert + ") VALUES ("
                        + strValues + ")";
            }
            return sql;
        }

        /// <summary>
        /// Builds an UPDATE that sets every non-null, non-dno column, the key included, and matches
        /// the row by its key. Null columns are left out, so they keep their stored values instead
        /// of being cleared. Returns an empty string when nothing is set.
        /// </summary>
        public string getUpdateStringByDataRow(DataRow dr, string tblName)
        {
            string strUpdate = string.Empty;
            string strTableName = tblName.Trim();
            string strTablePryId = strTableName + "ID";
            string strTablePryIdValue = "";

            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value && dc.ColumnName.ToLower() != "dno")
                {
                    if (dc.ColumnName.ToUpper() == strTablePryId.ToUpper())
                    {
                        strTablePryIdValue = dr[dc].ToString();
                    }

                    if (strUpdate != string.Empty)
                    {
                        strUpdate += ",";
                    }

                    if (dc.DataType.ToString() == "System.DateTime")
                    {
                        DateTime dt = new DateTime();
                        dt = DateTime.Parse(dr[dc].ToString());
                        string strCleanDateTime = Utility.CleanDateTime(dt.ToString());

                        strUpdate = strUpdate + " " + dc.ColumnName.ToString() + "= '" + strCleanDateTime + "' ";
                    }
                    else
                    {
                        string strValue = dr[dc].ToString().Replace("'", "''") == null ? " null " : dr[dc].ToString().Replace("'", "''");
                        strUpdate = strUpdate + " " + dc.ColumnName.ToString() + "= '" + strValue + "' ";
                    }
                }
            }

            if (strUpdate != string.Empty)
            {
                // The key value is uppercased before quoting, so a row with key a1 yields where
                // ItemID = 'A1', and a null key yields an empty quoted string.
                strUpdate = " UPDATE " + tblName + " set "
                    + strUpdate + "  where " + strTablePryId + "  = '"
                    + strTablePryIdValue.ToUpper().Replace("'", "''") + "' ";
            }
            return strUpdate;
        }

        /// <summary>
        /// This function retrieves Select String with Data From Data Row
        /// </summary>
        /// <param name="dr">Data Source which as Data....</param>
        /// <param name="tblName">Table To Update Data...UI</param>
        /// <returns>Select Record String</returns>
        public string getSelectStringByDataRow(DataRow dr, string tblName)
        {
            string strSelect = string.Empty;
            string strTableName = tblName.Trim();
            string strTablePryId = strTableName + "ID";
            string strTablePryIdValue = "";

            // Each non-null, non-dno value becomes a literal aliased to its column name. A row
            // with ItemID A1 and Name Pen gives select 'A1' As ItemID, 'Pen' As Name, a one-row
            // SELECT with no FROM clause. Dates pass through the same CleanDateTime formatting as
            // the other builders.
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value && dc.ColumnName.ToLower() != "dno")
                {
                    if (dc.ColumnName.ToUpper() == strTablePryId.ToUpper())
                    {
                        strTablePryIdValue = dr[dc].ToString();
                    }

                    if (strSelect != string.Empty)
                    {
                        strSelect += ",";
                    }

                    if (dc.DataType.ToString() == "System.DateTime")
                    {
                        DateTime dt = new DateTime();
                        dt = DateTime.Parse(dr[dc].ToString());
                        string strCleanDateTime = Utility.CleanDateTime(dt.ToString());

                        strSelect = strSelect + " '" + strCleanDateTime + "'  As " + dc.ColumnName.ToString();
                    }
                    else
                    {
                        string strValue = dr[dc].ToString().Replace("'", "''") == null ? " null " : dr[dc].ToString().Replace("'", "''");
                        strSelect = strSelect + " '" + strValue + "'  As " + dc.ColumnName.ToString();
                    }
                }
            }

            if (strSelect != string.Empty)
            {
                strSelect = " select    " + strSelect;
            }
            return strSelect;
        }

        /// <summary>
        /// Returns the value produced by the GetEntryDT stored procedure. The direct cast throws
        /// when that value is null or not a date, and no error handling is done here.
        /// </summary>
        private DateTime getDbServerCurDt()
        {
            DateTime dtEntryDt;

            DataBase _dbProcessData = new DataBase();


            using (IDbConnection conn = _dbProcessData.GetConnection())
            {
                dtEntryDt = (DateTime)_dbProcessData.ExecuteScalar(conn, CommandType.StoredProcedure, "GetEntryDT");
                conn.Close();
            }

            return dtEntryDt;
        }

        /// <summary>
        /// Reads ActivePhid from company. Convert.ToString turns a null or DBNull scalar into an
        /// empty string, and errors are shown and also give an empty result.
        /// </summary>
        public string getActivePhid()
        {
            string activePhId = "";

            string sql = "select ActivePhid from company ";

            DataBase _dbProcessData = new DataBase();

            try
            {
                using (IDbConnection conn = _dbProcessData.GetConnection())
                {
                    activePhId = Convert.ToString(_dbProcessData.ExecuteScalar(conn, CommandType.Text, sql));
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return activePhId;
        }

        /// <summary>
        /// This function retrieves Last SyncTdt From Local Database
        /// </summary>
        /// <returns> Date  </returns>
        public DateTime getSyncLastTdt()
        {
            return getSyncLastTdt(" 1= 1 ");
        }

        /// <summary>
        /// This function retrieves Last SyncTdt From Local Database
        /// </summary>
        /// <param name="strCondi">String which consits Condition For Filter.......UI</param>
        /// <returns>Date  </returns>
        public DateTime getSyncLastTdt(string strCondi)
        {
            DateTime dtFromDt;

            DataBase _dbProcessData = new DataBase();

            // The fallback of 1 January 2000 reads the same under month-first and day-first
            // cultures. It is returned when no syncmast row matches, because max() then yields
            // DBNull, and also when the query fails.
            dtFromDt = DateTime.Parse("01/01/2000");
            // Only syncmast rows with r and t both 0 count. strCondi is ANDed in as written, and
            // the default 1= 1 adds no filter.
            string strSql = " select max(tdt) from syncmast where r=0 "
                                    + " and t=0 "
                                    + " and " + strCondi;

            try
            {
                using (IDbConnection conn = _dbProcessData.GetConnection())
                {
                    object oFromDt = _dbProcessData.ExecuteScalar(conn, CommandType.Text, strSql);

                    if (oFromDt != DBNull.Value)
                    {
                        // The date is round-tripped through its text using the current culture.
                        dtFromDt = DateTime.Parse(oFromDt.ToString());
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return dtFromDt;
        }

        /// <summary>
        /// This function retrieves Last SyncTNo From Local Database
        /// </summary>
        /// <returns>string </returns>
        public string getSyncLastTNo()
        {
            return getSyncLastTNo(" 1= 1 ");
        }

        /// <summary>
        /// This function retrieves Last SyncTNo From Local Database
        /// </summary>
        /// <param name="strCondi">String which consits Condition For Filter.......UI</param>
        /// <returns>String</returns>
        public string getSyncLastTNo(string strCondi)
        {
            string lastTNo = string.Empty;

            DataBase _dbProcessData = new DataBase();

            // Same filter as getSyncLastTdt. An empty string comes back when no row matches or the
            // query fails.
            string strSql = " select max(TNo) from syncmast where r=0 "
                                    + " and t=0 "
                                    + " and " + strCondi;

            try
            {
                using (IDbConnection conn = _dbProcessData.GetConnection())
                {
                    object oTNo = _dbProcessData.ExecuteScalar(conn, CommandType.Text, strSql);

                    if (oTNo != DBNull.Value)
                    {
                        lastTNo = oTNo.ToString();
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return lastTNo;
        }

        /// <summary>
        /// Returns the sorted names of every non-view table in the connection's Tables schema
        /// collection, opening the connection first if it is closed. row[2] is the TABLE_NAME
        /// column. Names carry no schema, so tables sharing a name in different schemas appear as
        /// duplicates.
        /// </summary>
        public List<string> GetTables(SqlConnection connection)
        {
            if (connection.State == ConnectionState.Closed)
            {
                connection.Open();
            }
            DataTable userTbl = connection.GetSchema("Tables");

            List<string> tableList = new List<string>();

            foreach (DataRow row in userTbl.Rows)
            {
                if (row["Table_Type"].ToString().ToUpper() != "VIEW")
                {
                    tableList.Add(row[2].ToString());
                }
            }
            tableList.Sort();

            return tableList;
        }

        /// <summary>
        /// Requires the default provider to be SQL Server, because the connection is cast to
        /// SqlConnection and the cast throws otherwise. The list comes from the overload above, and
        /// the connection is disposed when the using block ends.
        /// </summary>
        public List<string> GetTables()
        {
            //TO retrieve all tables

            DataBase _dbProcessData = new DataBase();

            using (SqlConnection conn = (SqlConnection)_dbProcessData.GetConnection())
            {
                DataTable userTbl = conn.GetSchema("Tables");

                List<string> tableList = new List<string>();

                tableList = GetTables(conn);

                return tableList;
            }
        }

        ////Build BulkUpdate sql
        public bool buildBulkUpdateSql(string xmlFile, IDbTransaction tran, DataBase dataBase)
        {
            // Loads the XML file through DbProcessUIHelper.xmlToDataSet and turns each table's
            // rows into one OPENXML script, run inside tran. Returns true after the last table. A
            // failing table throws, so false comes back only when the file yields no tables.
            bool retStatus = false;
            StringBuilder stringBuilder;
            StringWriter stringWriter;

            DataSet xmlListDs = new DataSet();
            xmlListDs = DbProcessUIHelper.xmlToDataSet(xmlFile);

            string strTabFldList = "";

            DataSet ds;
            foreach (DataTable xmlTable in xmlListDs.Tables)
            {
                foreach (DataColumn xmlTableColumn in xmlTable.Columns)
                {
                    // Attribute mapping makes WriteXml emit each column value as an attribute of
                    // its row element, which is the form the generated OPENXML column patterns
                    // read.
                    xmlTableColumn.ColumnMapping = MappingType.Attribute;
                }

                ds = new DataSet();
                stringBuilder = new StringBuilder();
                stringWriter = new StringWriter(stringBuilder);

                // Names, types and lengths for this table's columns come from FieldList and become
                // the WITH schema. A table column with no FieldList row is left out of the WITH
                // clauses.
                strTabFldList = "SELECT tblname,name,type,length FROM FieldList"
                    + " where tbltype='U' AND tblname IN('" + xmlTable.TableName.Replace("'", "''") + "')";

                dataBase.FillDataset(tran, CommandType.Text, strTabFldList, ds, "FieldList");

                // WriteSchema includes the inline schema in the XML text passed on to the script
                // builder.
                xmlTable.WriteXml(stringWriter, XmlWriteMode.WriteSchema);
                string bulkUpdateSql = buildBulkUpdateSql(stringBuilder.ToString(), xmlTable, ds);
                try
                {
                    dataBase.ExecuteNonQuery(tran, CommandType.Text, bulkUpdateSql);
                    retStatus = true;
                }
                catch (Exception ex)
                {
                    retStatus = false;
                    throw new Exception("Error..! Due  Table of "
                    + xmlTable.TableName + " while updating. " + ex.Message, ex.InnerException);
                }
            }
            return retStatus;
        }


        /// <summary>
        /// This function retrieves Updation Sql for multiple data row at a time
        /// </summary>
        /// <param name="dataXml">XML string for multiple data row at a time</param>
        /// <param name="table">DataTable for transfote for create sql string</param>
        /// <returns>String</returns>
        public string buildBulkUpdateSql(string dataXml, DataTable table, DataSet fieldListDS)
        {
            // Produces one T-SQL batch in four steps. It loads the XML with
            // sp_xml_preparedocument, updates existing rows from it joined on the key, inserts
            // rows whose key is not yet in the table, and then frees the document handle.
            int count = 0;
            StringBuilder sqlScript = new StringBuilder();
            
            // Quotes are handled in this order: apostrophes become &apos;, which the XML parser
            // turns back into apostrophes, and then every double quote becomes two single quotes.
            // So Name="O'Neil" enters the SQL literal as Name=''O&apos;Neil'' and reaches the
            // parser as Name='O&apos;Neil'.
            dataXml = dataXml.Replace(Environment.NewLine, "");
            dataXml = dataXml.Replace("'", "&apos;");

            dataXml = dataXml.Replace("\"", "''");

            sqlScript.Append(" SET NOCOUNT ON");
            sqlScript.Append(" DECLARE @hDoc as int ");
            sqlScript.AppendFormat(" EXEC sp_xml_preparedocument @hDoc OUTPUT, '{0}'", dataXml);

            string pryColumn = string.Empty;

            // A single-column DataTable primary key names the key column. With no key or a
            // compound key, the column is taken to be the table name plus Id, though the WHERE
            // clauses below still use every primary-key column when there is one.
            if (table.PrimaryKey.Length == 1)
            {
                pryColumn = table.PrimaryKey[0].ColumnName;
            }
            else
            {
                pryColumn = table.TableName + "Id";
            }

            sqlScript.AppendFormat(" UPDATE {0} SET ", table.TableName);
            count = 0;
            foreach (DataColumn column in table.Columns)
            {
                // The SET list covers every column except the key and dno, and count switches to 1
                // after the first item so later items get a comma. Table Item with ItemID, Name
                // and Qty gives SET Item.Name=XMLItem.Name , Item.Qty=XMLItem.Qty.
                if (column.ColumnName.ToLower() != pryColumn.ToLower()
                    && column.ColumnName.ToLower() != "dno")
                {
                    if (count == 1)
                    {
                        sqlScript.Append(",");
                    }
                    sqlScript.AppendFormat(" {0}.{1}=XML{0}.{1} ", table.TableName, column.ColumnName);
                    count = 1;
                }
            }

            sqlScript.AppendFormat(" FROM OPENXML (@hDoc,'/NewDataSet/{0}') WITH ", table.TableName);

            count = 0;
            sqlScript.Append("(");
            foreach (DataColumn column in table.Columns)
            {
                // Each table column is looked up in FieldList by table and column name. nvarchar,
                // varchar and numeric types get their length, so Name nvarchar 50 becomes Name
                // nvarchar(50) '../@Name', while other types such as int carry no size.
                DataRow[] resultDr = fieldListDS.Tables[0].Select("tblname='" + table.TableName
                    + "' AND name='" + column.ColumnName + "'");
                if (resultDr.Length > 0)
                {
                    DataRow dr = resultDr[0];
                    if (dr["name"] != DBNull.Value && dr["name"] != null
                        && dr["name"] != String.Empty && column.ColumnName.ToLower() != "dno")
                    {
                        if (count == 1)
                        {
                            sqlScript.Append(",");
                        }
                        string strType = dr["type"] == DBNull.Value || dr["type"] == null ? string.Empty : dr["type"].ToString();
                        if (strType.ToLower() == "nvarchar"
                            || strType.ToLower() == "varchar"
                            || strType.ToLower() == "numeric")
                        {
                            sqlScript.AppendFormat("{0} {1}({2}) '../@{0}'", dr["name"], dr["type"], dr["length"]);
                            count = 1;
                        }
                        else
                        {
                            sqlScript.AppendFormat("{0} {1} '../@{0}'", dr["name"], dr["type"]);
                            count = 1;
                        }
                    }
                }
            }
            sqlScript.Append(")");
            sqlScript.AppendFormat(" XML{0} WHERE ", table.TableName);

            // The UPDATE joins on every primary-key column, separated by AND, or on the assumed
            // key column when the table has no primary key.
            if (table.PrimaryKey.Length > 0)
            {
                foreach (DataColumn column in table.PrimaryKey)
                {
                    if (column != table.PrimaryKey[0]) sqlScript.Append(" AND");
                    sqlScript.AppendFormat(" {0}.{1}=XML{0}.{1}", table.TableName, column.ColumnName);
                }
            }
            else
            {
                sqlScript.AppendFormat(" {0}.{1}=XML{0}.{1}", table.TableName, pryColumn);
            }

            // The INSERT column list holds every column except dno, the key included. The same
            // list is used in the SELECT, so values come straight from the XML rowset.
            string insertCols = string.Empty;
            count = 0;
            foreach (DataColumn column in table.Columns)
            {
                if (column.ColumnName.ToLower() != "dno")
                {
                    if (count == 1)
                    {
                        insertCols += ",";
                    }
                    insertCols += column.ColumnName;
                    count = 1;
                }
            }

            sqlScript.AppendFormat(" INSERT INTO {0} ({1}) SELECT {1}", table.TableName, insertCols);
            // Flag 1 selects attribute-centric mapping for OPENXML. The WITH clause is rebuilt by
            // the same FieldList lookup used for the UPDATE.
            sqlScript.AppendFormat(" FROM OPENXML (@hDoc,'/NewDataSet/{0}',1) WITH ", table.TableName);

            count = 0;
            sqlScript.Append(" (");
            foreach (DataColumn column in table.Columns)
            {
                DataRow[] resultDr = fieldListDS.Tables[0].Select("tblname='" + table.TableName
                    + "' AND name='" + column.ColumnName + "'");
                if (resultDr.Length > 0)
                {
                    DataRow dr = resultDr[0];
                    if (dr["name"] != DBNull.Value && dr["name"] != null
                        && dr["name"] != String.Empty && column.ColumnName.ToLower() != "dno")
                    {
                        if (count == 1)
                        {
                            sqlScript.Append(",");
                        }
                        string strType = dr["type"] == DBNull.Value || dr["type"] == null ? string.Empty : dr["type"].ToString();
                        if (strType.ToLower() == "nvarchar"
                            || strType.ToLower() == "varchar"
                            || strType.ToLower() == "numeric")
                        {
                            sqlScript.AppendFormat("{0} {1}({2}) '../@{0}'", dr["name"], dr["type"], dr["length"]);
                            count = 1;
                        }
                        else
                        {
                            sqlScript.AppendFormat("{0} {1} '../@{0}'", dr["name"], dr["type"]);
                            count = 1;
                        }
                    }
                }
            }

            sqlScript.Append(")");
            sqlScript.AppendFormat(" XML{0} WHERE ", table.TableName);

            // Only rows whose key is not yet in the table are inserted. Because the UPDATE above
            // has already run, existing rows are refreshed and new rows are added without
            // inserting any key twice.
            if (table.PrimaryKey.Length > 0)
            {
                foreach (DataColumn column in table.PrimaryKey)
                {
                    sqlScript.AppendFormat(" XML{0}.{1} NOT IN ( SELECT {1} FROM {0} )", table.TableName, column.ColumnName);
                }
            }
            else
            {
                sqlScript.AppendFormat(" XML{0}.{1} NOT IN ( SELECT {1} FROM {0} )", table.TableName, pryColumn);
            }

            // Releases the parsed document handle at the end of the batch.
            sqlScript.Append(" EXEC sp_xml_removedocument @hDoc");

            return sqlScript.ToString();
        }

        ////<summary>Ensure that Xml Table column is exist in local database table  </summary>
        ////<param name="xmlDs">Xml DataSet to be sync</param>
        private void checkXmlTblColumns(DataSet xmlDs)
        {
            // Applies the column check to every table. A null DataSet is ignored.
            if (xmlDs != null)
            {
                foreach (DataTable dt in xmlDs.Tables)
                {
                    checkXmlTblColumns(dt);
                }
            }
        }

        ////<summary>Ensure that Xml Table[Columns] is exist in local database Tables </summary>
        ////<param name="xmlDs">Xml DataTable to be sync</param>
        private void checkXmlTblColumns(DataTable xmlTable)
        {
            DataBase _dataBase = new DataBase();
            if (xmlTable != null)
            {
                // WHERE 1=2 fetches the local table's column structure without any rows.
                string sqlStr = "SELECT * FROM " + QuoteName(xmlTable.TableName) + " WHERE 1=2 ";

                using (IDbConnection conn = _dataBase.GetConnection())
                {
                    DataSet localTableDs = _dataBase.ExecuteDataset(conn, CommandType.Text, sqlStr);
                    if (localTableDs != null && localTableDs.Tables.Count > 0)
                    {
                        // Drops from the XML table each column that the local table lacks. After a
                        // Remove, i-- keeps the index on the column that slid into the removed
                        // slot, so with columns A, X and B, where X is unknown, B is still
                        // checked.
                        for (int i = 0; i < xmlTable.Columns.Count; i++)
                        {
                            DataColumn dc = xmlTable.Columns[i];
                            if (localTableDs.Tables[0].Columns[dc.ColumnName] == null)
                            {
                                xmlTable.Columns.Remove(dc.ColumnName);
                                i--;
                            }
                        }
                    }
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// This function checks every view listed in the field list and collects the errors
        /// </summary>
        /// <returns>string</returns>
        public string checkDBView()
        {
            // Runs every distinct view named in fieldList with type v and gathers each failure
            // message into one string, so an empty result means every view ran. A failure reading
            // the list itself adds a connection-failure line.
            string errorMsg = string.Empty;
            DataBase _dataBase = new DataBase();
            string sqlStr = "SELECT DISTINCT tblname FROM fieldList WHERE tbltype = 'v'";

            try
            {
                using (IDbConnection conn = _dataBase.GetConnection())
                {
                    DataSet tempDataSet;
                    tempDataSet = _dataBase.ExecuteDataset(conn, CommandType.Text, sqlStr);
                    if (tempDataSet != null && tempDataSet.Tables.Count > 0)
                    {
                        foreach (DataRow dr in tempDataSet.Tables[0].Rows)
                        {
                            if (dr["tblname"] != DBNull.Value && dr["tblname"].ToString() != string.Empty)
                            {
                                try
                                {
                                    checkDBView(dr["tblname"].ToString());                                    
                                }
                                catch (Exception ex)
                                {
                                    errorMsg +=  ex.Message.ToString();
                                }
                            }
                        }
                    }
                    conn.Close();
                }
            }
            catch
            {
                errorMsg += "\r\n Database Connection Failure.";
            }
            return errorMsg;
        }

        /// <summary>
        /// Runs SELECT TOP 1 against the view on a fresh connection and discards the result. Any
        /// failure is rethrown with the view name in the message, which the caller above collects.
        /// </summary>
        public void checkDBView(string viewName)
        {
            DataBase _dataBase = new DataBase();
            try
            {
                string sqlStr = "SELECT TOP 1 * FROM " + viewName;

                using (IDbConnection conn = _dataBase.GetConnection())
                {
                    _dataBase.ExecuteNonQuery(conn, CommandType.Text, sqlStr);
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                string strError = "\r\n ERROR while executing '" + viewName + "' view: \r\n"
                                     + ex.Message;

                throw new Exception(strError,ex.InnerException);
            }
        }

        ////<summary>Convert text file content to DataSet with Column Structure</summary>
        ////<param name="fileName">text file full name with path </param>
        ////<param name="columnStructure">columnStructure with proper rule </param>
        public DataSet convertTxtToDS(string fileName, string columnStructure)
        {
            DataSet Ds = new DataSet("NewDS");

            //For invalid or No Filename...
            if (fileName == null || fileName == string.Empty)
            {
                MessageBox.Show("Select the .txt file for converting into DataSet structure");
                return Ds;
            }
            //For invalid File Format
            if (!(fileName.Trim().ToLower().EndsWith(".txt")))
            {
                MessageBox.Show("Invalid FileName,Only txt files allowed");
                return Ds;
            }
            //For Invalid File Name
            if (!(File.Exists(fileName)))
            {
                MessageBox.Show("Invalid Open FileName.");
                return Ds;
            }

            //For Invalid ColumnStructure 
            if (columnStructure == null || columnStructure == string.Empty)
            {
                MessageBox.Show("Please pass the column structure.");
                return Ds;
            }

            DataTable dtColumn = new DataTable("ColumnStructure");

            dtColumn.Columns.Add("ColumnName", typeof(string));
            dtColumn.Columns.Add("DataType", typeof(string));
            dtColumn.Columns.Add("Length", typeof(string));

            string[] sourceCol;
            string[] splitCol;

            //string str="Name(S30),ChqNo(S20),ChqDt(DT),ChqNar(S15),ChqAmt(F18.2)";
            string str = columnStructure;

            // Entries are split on commas, and each entry on brackets. ChqAmt(F)[18.2] splits into
            // ChqAmt, F, empty, 18.2 and empty, so the width is taken from the fourth piece when
            // the third is empty. ChqAmt(F)18.2 puts it in the third piece. Each entry needs text
            // after its type bracket for these indexes to exist.
            sourceCol = str.Split(',');

            int totLen = 0;

            if (sourceCol.Length > 0)
            {
                foreach (string s in sourceCol)
                {
                    splitCol = s.Trim().Split('(', ')', '[', ']');
                    if (splitCol.Length > 0)
                    {
                        string[] arrcol;
                        int colLen;

                        string strLength = splitCol[2].ToString() == string.Empty ? splitCol[3].ToString() : splitCol[2].ToString();
                        dtColumn.Rows.Add(splitCol[0].ToString(), splitCol[1].ToString(), strLength);

                        arrcol = strLength.ToString().Trim().Split('.');
                        // Only the integer part of a width counts toward the total, so 18.2 adds
                        // 18 characters.
                        colLen = int.Parse(arrcol[0]);

                        totLen += colLen;
                    }
                }
            }

            DataTable dtSource = new DataTable("Table");

            foreach (DataRow dr in dtColumn.Rows)
            {

                DataColumn col = new DataColumn();
                col.ColumnName = dr["ColumnName"].ToString();
                col.Caption = dr["ColumnName"].ToString();

                if (dr["DataType"].ToString().Trim().ToUpper() == "D")
                {
                    col.DataType = typeof(decimal);
                }
                else if (dr["DataType"].ToString().Trim().ToUpper() == "F")
                {
                    col.DataType = typeof(float);
                }
                else if (dr["DataType"].ToString().Trim().ToUpper() == "I")
                {
                    col.DataType = typeof(int);
                }
                else if (dr["DataType"].ToString().Trim().ToUpper() == "DT")
                {
                    col.DataType = typeof(DateTime);
                }
                else
                {
                    col.DataType = typeof(string);
                }
                dtSource.Columns.Add(col);
            }

            int s1 = 0;

            string dataFormat = "";

            using (StreamReader objSr = new StreamReader(fileName))
            {
                string line;

                while ((line = objSr.ReadLine()) != null)
                {
                    if (line != string.Empty)
                    {

                        // The first non-empty line sets the check for the whole file. A line
                        // longer than the total width aborts, and a shorter one asks whether to go
                        // on. Later lines are not checked.
                        if (s1 == 0)
                        {
                            s1 = 1;
                            if (totLen < (line.Length))
                            {
                                MessageBox.Show("Total Columns Length is lesser than the Record Column Length(Text Line Length)\n "
                                             + "Column total Length: " + totLen + " line Length:"
                                             + (line.Length) + " \nPlease Check ur Column Length is Correct.");
                                return Ds;
                            }

                            if (totLen != (line.Length))
                            {
                                if (MessageBox.Show("Total Columns Length is not equal to the Record Column Length(Text Line Length)"
                                             + "Column total Length: " + totLen + " line Length:"
                                             + (line.Length) + " \nAnyway Do You want to Continue."
                                             , "Warning", MessageBoxButtons.YesNo) == DialogResult.No)
                                {
                                    return Ds;
                                }
                            }
                        }

                        // A short line's missing columns read as blanks.
                        line = line.PadRight(totLen);
                        int s = 0;
                        string temp = string.Empty;

                        DataRow drSource;

                        drSource = dtSource.NewRow();

                        foreach (DataRow dr in dtColumn.Rows)
                        {
                            string[] colLen;
                            int len;
                            int fracLen = 0;



                            // A width of 18.2 gives len 18 and fracLen 2. Each field is cut at the
                            // running offset s, which then advances by len, so the structure must
                            // list columns in their file order.
                            colLen = dr["Length"].ToString().Trim().Split('.');
                            len = 0;
                            fracLen = 0;

                            if (colLen.Length == 1)
                            {
                                len = int.Parse(colLen[0]);
                            }
                            else if (colLen.Length > 1)
                            {
                                len = int.Parse(colLen[0]);
                                fracLen = colLen[0] == null ||
                                    colLen[0].ToString() == string.Empty ? int.Parse(colLen[2]) : int.Parse(colLen[1]);
                            }
                            if (s == 0)
                            {
                                temp = line.Substring(s, len);
                            }
                            else
                            {
                                temp = line.Substring(s, len);
                            }

                            // For D and F the fraction is padded with zeros. With fracLen 2, '
                            // 12.5' becomes '12.50' and '1250' becomes '1250.00', and the DataRow
                            // converts the text to the column's type on assignment.
                            if (dr["DataType"].ToString().Trim().ToUpper() == "D")
                            {
                                string[] strF;
                                strF = temp.Split('.');
                                dataFormat = "";

                                if (strF.Length == 1)
                                {
                                    temp = temp + "." + dataFormat.PadRight(fracLen, '0');
                                }
                                else if (strF.Length > 1)
                                {
                                    temp = strF[0] + "." + strF[1].PadRight(fracLen, '0');
                                }
                                drSource[dr["ColumnName"].ToString()] = temp.Trim();

                            }
                            else if (dr["DataType"].ToString().Trim().ToUpper() == "F")
                            {
                                string[] strF;
                                strF = temp.Split('.');
                                dataFormat = "";

                                if (strF.Length == 1)
                                {
                                    temp = temp + "." + dataFormat.PadRight(fracLen, '0');
                                }
                                else if (strF.Length > 1)
                                {
                                    temp = strF[0] + "." + strF[1].PadRight(fracLen, '0');
                                }
                                drSource[dr["ColumnName"].ToString()] = temp.Trim();
                            }
                            else if (dr["DataType"].ToString().Trim().ToUpper() == "I")
                            {
                                // Int, date and string fields are stored as the trimmed slice of
                                // the line.
                                drSource[dr["ColumnName"].ToString()] = temp.Trim();
                            }
                            else
                            {
                                drSource[dr["ColumnName"].ToString()] = temp.Trim();
                            }
                            s = s + len;

                        }
                        dtSource.Rows.Add(drSource);
                    }
                }
            }

            Ds.Tables.Add(dtSource);

            return Ds;
        }

        ////<summary>Convert DataSet to text file content with Column Structure</summary>
        ////<param name="saveFileName">Save Text File Name</param>
        ////<param name="ds">DataSet want to be convert into text file</param>
        ////<param name="columnStructure">columnStructure with proper rule </param>
        public void convertDSToTxtFile(string saveFileName, DataSet ds, string columnStructure)
        {
            if (ds != null)
            {
                if (saveFileName != string.Empty && saveFileName != null)
                {
                    if (!(saveFileName.Trim().ToLower().EndsWith(".txt")))
                    {
                        MessageBox.Show("Invalid fileName,Only .txt FileName is allowed.");
                        return;
                    }
                    if (ds.Tables.Count > 0)
                    {

                        DataTable dtColumn = new DataTable("ColumnStructure");

                        dtColumn.Columns.Add("ColumnName", typeof(string));
                        dtColumn.Columns.Add("DataType", typeof(string));
                        dtColumn.Columns.Add("Length", typeof(string));

                        string[] sourceCol;
                        string[] splitCol;

                        //string str="Name(S30),ChqNo(S20),ChqDt(DT),ChqNar(S15),ChqAmt(F18.2)";
                        string str = columnStructure;

                        sourceCol = str.Split(',');
                        int totLen = 0;

                        if (sourceCol.Length > 0)
                        {
                            foreach (string s in sourceCol)
                            {
                                splitCol = s.Trim().Split('(', ')', '[', ']');
                                if (splitCol.Length > 0)
                                {
                                    string[] arrcol;
                                    int colLen;

                                    string strLength = splitCol[2].ToString() == string.Empty ? splitCol[3].ToString() : splitCol[2].ToString();
                                    dtColumn.Rows.Add(splitCol[0].ToString(), splitCol[1].ToString(), strLength);

                                    arrcol = strLength.ToString().Trim().Split('.');
                                    colLen = int.Parse(arrcol[0]);

                                    totLen = totLen + colLen;
                                }
                            }
                        }

                        using (StreamWriter objSr = new StreamWriter(saveFileName))
                        {
                            DataTable dtTemp = ds.Tables[0];

                            foreach (DataRow dr in dtTemp.Rows)
                            {
                                string line;
                                line = "";

                                foreach (DataRow drCol in dtColumn.Rows)
                                {
                                    // Every structure column must exist in the table. Otherwise
                                    // the writer is closed and an exception is thrown, and the
                                    // lines already written remain in the file.
                                    if (dtTemp.Columns.Contains(drCol["ColumnName"].ToString()))
                                    {
                                        // DBNull, null and empty values all become an empty string
                                        // before padding. An empty D or F value therefore becomes
                                        // .00, left-padded with zeros.
                                        string DataValue = dr[drCol["ColumnName"].ToString()] == DBNull.Value
                                                            || dr[drCol["ColumnName"].ToString()] == null
                                                            || dr[drCol["ColumnName"].ToString()].ToString() == string.Empty
                                                            ? "" : dr[drCol["ColumnName"].ToString()].ToString().Trim();

                                        string[] colLen;
                                        int len;
                                        int fracLen;

                                        colLen = drCol["Length"].ToString().Trim().Split('.');
                                        len = 0;
                                        fracLen = 0;

                                        if (colLen.Length == 1)
                                        {
                                            len = int.Parse(colLen[0]);
                                        }
                                        else if (colLen.Length > 1)
                                        {
                                            len = int.Parse(colLen[0]);
                                            fracLen = colLen[0] == null ||
                                                colLen[0].ToString() == string.Empty ? int.Parse(colLen[2]) : int.Parse(colLen[1]);
                                        }

                                        // A value of 12.5 in a D column of width 18.2 becomes
                                        // 12.50 and then thirteen zeros followed by 12.50, 18
                                        // characters including the dot. PadLeft and PadRight only
                                        // lengthen, so a longer value is written in full and
                                        // shifts the columns after it.
                                        if (drCol["DataType"].ToString().Trim().ToUpper() == "D")
                                        {
                                            string[] strF;
                                            strF = DataValue.Split('.');
                                            string dataFormat = "";

                                            if (strF.Length == 1)
                                            {
                                                DataValue = DataValue + "." + dataFormat.PadRight(fracLen, '0');
                                            }
                                            else if (strF.Length > 1)
                                            {
                                                DataValue = strF[0] + "." + strF[1].PadRight(fracLen, '0');
                                            }
                                            DataValue = DataValue.PadLeft(len, '0');
                                        }
                                        else if (drCol["DataType"].ToString().Trim().ToUpper() == "F")
                                        {
                                            string[] strF;
                                            strF = DataValue.Split('.');
                                            string dataFormat = "";

                                            if (strF.Length == 1)
                                            {
                                                DataValue = DataValue + "." + dataFormat.PadRight(fracLen, '0');
                                            }
                                            else if (strF.Length > 1)
                                            {
                                                DataValue = strF[0] + "." + strF[1].PadRight(fracLen, '0');
                                            }
                                            DataValue = DataValue.PadLeft(len, '0');
                                        }
                                        else if (drCol["DataType"].ToString().Trim().ToUpper() == "I")
                                        {
                                            DataValue = DataValue.PadLeft(len, '0');
                                        }
                                        else
                                        {
                                            DataValue = DataValue.PadRight(len, ' ');
                                        }

                                        line += DataValue;
                                    }
                                    else
                                    {
                                        objSr.Close();
                                        throw new Exception("Invalid '" + drCol["ColumnName"].ToString() + "' Column Name for '"
                                                + dtTemp.TableName + "' DataTable .Please See the Column Structure is correct.");
                                    }
                                }
                                objSr.WriteLine(line);
                            }
                            objSr.Close();
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Please pass FileName for saving.");
                }
            }
        }

        /// <summary>
        /// Rewrites every DateTime value in an XML data file so that its last six characters carry
        /// the machine's current UTC offset. The file's inline schema identifies which columns are
        /// DateTime. A read-only file is made writable for the save and then set back to read-only.
        /// </summary>
        private void replaceCurrentTimeZone(string xmlFileName)
        {
            bool isReadOnly = false;

            TimeZone cTimeZone = TimeZone.CurrentTimeZone;
            TimeSpan cTimeSpan = cTimeZone.GetUtcOffset(DateTime.Now);

            DataSet xDs = new DataSet();

            xDs.ReadXmlSchema(xmlFileName);

            FileInfo xmlInfo = new FileInfo(xmlFileName);
            if (xmlInfo.IsReadOnly)
            {
                isReadOnly = true;
                xmlInfo.IsReadOnly = false;
            }
            XmlDocument xdoc = new XmlDocument();

            xdoc.Load(xmlFileName);

            // The root's children are row elements named after tables, and their children are
            // column elements. Only elements whose table and column exist in the schema with type
            // DateTime are changed.
            foreach (XmlElement root in xdoc.DocumentElement)
            {
                foreach (XmlNode node in root.ChildNodes)
                {
                    if (node.ParentNode != null)
                    {
                        if (xDs.Tables[node.ParentNode.Name] != null && xDs.Tables[node.ParentNode.Name].Columns.Contains(node.Name))
                        {
                            if (xDs.Tables[node.ParentNode.Name].Columns[node.Name].DataType.FullName == "System.DateTime")
                            {
                                int dtLen = node.InnerText.Length;

                                // Offset +05:30 prints as 05:30:00 and becomes +05:30. A negative
                                // offset prints as -05:00:00, and its first six characters,
                                // -05:00, are used. So 2000-01-01T10:00:00+00:00 ends as
                                // 2000-01-01T10:00:00+05:30, which requires each value to be at
                                // least six characters long.
                                string timeZoneString = cTimeSpan.ToString().StartsWith("-") ? cTimeSpan.ToString()
                                                : "+" + cTimeSpan.ToString().Substring(0, 5);

                                node.InnerText = node.InnerText.Replace(node.InnerText.Substring(dtLen - 6, 6), timeZoneString.Substring(0, 6).Trim());
                            }
                        }
                    }
                }
            }

            xdoc.Save(xmlFileName);

            if (isReadOnly)
            {
                xmlInfo.IsReadOnly = true;
            }
            xmlInfo.Refresh();
        }

        /// <summary>
        /// Returns the comma-joined names that fieldlist lists for the table, such as Name,Amt for
        /// two rows, or an empty string when none are listed. Opens the given connection if it is
        /// closed and closes it after the query, even when the caller passed it open. Errors are
        /// rethrown.
        /// </summary>
        public string getFieldListString(IDbConnection connection, string strTableName)
        {
            string strFieldList = string.Empty;
            try
            {
                DataBase dataBase = new DataBase();

                if (connection.State == ConnectionState.Closed)
                {
                    connection.Open();
                }
                string sql = "select name " +
                             " from fieldlist where tblname ='" + (strTableName ?? string.Empty).Replace("'", "''") + "'";

                DataSet ds = dataBase.ExecuteDataset(connection, CommandType.Text, sql);

                connection.Close();

                int count = 0;

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    count++;
                    if (count == 1)
                    {
                        strFieldList += dr["Name"].ToString();
                    }
                    else
                    {
                        strFieldList = strFieldList + "," + dr["Name"].ToString();
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return strFieldList;
        }

        /// <summary>
        /// Runs the overload above on a new connection, which is disposed when done.
        /// </summary>
        public string getFieldListString(string strTableName)
        {
            string fieldList = string.Empty;

            DataBase dataBase = new DataBase();
            using (IDbConnection conn = dataBase.GetConnection())
            {
                fieldList = this.getFieldListString(conn, strTableName);
            }
            return fieldList;
        }

        /// <summary>
        /// Creates a SQL Server database from the NewDbServer, NewDbUserId, NewDbPassword and
        /// NewDbDataPath settings, with its data file at NewDbDataPath\name.mdf. The &amp;&amp;
        /// chain runs each later step only while every earlier one succeeds: user creation, then
        /// the main snap sync, then the image-database snap sync.
        /// </summary>
        public void createDatabase(string strDBName)
        {
            string strMsg = string.Empty;

            System.Collections.Specialized.NameValueCollection settings = System.Configuration.ConfigurationManager.AppSettings;
            if (DbProcessUIHelper.createMSSQLDatabase(settings["NewDbServer"], strDBName, settings["NewDbUserId"], settings["NewDbPassword"], false, settings["NewDbDataPath"] + "\\" + strDBName + ".mdf", ref strMsg)
                && DbProcessUIHelper.createOgleUser(ref strMsg)
                && this.syncSnapWithDatabase())
            {
                this.syncSnapWithPhotoDatabase();
            }
        }

        /// <summary>
        /// Syncs the schema snap into the current connection's database through
        /// DbProcessUIHelper.compareAndSyncDbSnap. On success it stores the snap version in
        /// majorVer for executeDBVersionScript and shows a message. Otherwise it shows a failure
        /// message and returns false.
        /// </summary>
        public bool syncSnapWithDatabase()
        {
            string retString = string.Empty;

            bool done = DbProcessUIHelper.compareAndSyncDbSnap(DBConnectionInfo.Instance.dataSourceName, DBConnectionInfo.Instance.dataBaseName,
                DBConnectionInfo.Instance.userID, DBConnectionInfo.Instance.password, ref retString);
            if (done)
            {
                majorVer = DbProcessUIHelper.getDBSnapVersionName();

                MessageBox.Show("DataBase Snap updation successfully completed", "SmartWap");

                return true;
            }
            else
            {
                MessageBox.Show("DataBase Snap Updation Failed !", "SmartWap");
                return false;
            }
        }

        public bool syncSnapWithPhotoDatabase()
        {
            string retString = string.Empty;

            // Runs the same sync for the image database, whose name is the current database name
            // with _P appended, so Sales becomes Sales_P.
            bool done = DbProcessUIHelper.compareAndSyncImageDbSnap(DBConnectionInfo.Instance.dataSourceName, DBConnectionInfo.Instance.dataBaseName + "_P",
                DBConnectionInfo.Instance.userID, DBConnectionInfo.Instance.password, ref retString);
            
            if (done)
            {
                MessageBox.Show("Image DataBase Snap updation successfully completed", "SmartWap");

                return true;
            }
            else
            {
                MessageBox.Show("Image DataBase Snap Updation Failed", "SmartWap");
                return false;
            }
        }

        public void updateMasterXmlToDB()
        {
            string message = string.Empty;

            DbProcessDataHelper _dbProcessDataHelper = new DbProcessDataHelper();

            // Imports the master XML dataset except its company table. Only when the import
            // succeeds does it call updateNoConfigNoLocAndNoSecId with the two fixed literals.
            DataSet simpleXmlDataset = _dbProcessDataHelper.xmlToDs("NewXMLMasterFile");
            // Removing the company table from the set means the import never sees any company
            // rows.
            if (simpleXmlDataset.Tables.Contains("company"))
            {
                simpleXmlDataset.Tables.Remove(simpleXmlDataset.Tables["Company"]);
            }

            message = string.Empty;

            bool importDone = _dbProcessDataHelper.importAnyMasterDataSet(simpleXmlDataset, ref message);
            string HeadOffice = "#H";
            if (importDone)
            {
                 importDone =_dbProcessDataHelper.updateNoConfigNoLocAndNoSecId(HeadOffice, "#ALL", ref message);
            }
        }

        /// <summary>
        /// Records version script names without executing any file. Files under Script\DbVerScript
        /// in the application folder are sorted, and .scc files are skipped. Each file whose name's
        /// first eight characters equal majorVer is passed to
        /// updateDbVerScriptNameToOneTimeScriptTable, and the first failed update ends the run.
        /// </summary>
        public void executeDBVersionScript()
        {
            DbProcessDataHelper _dbProcessDataHelper = new DbProcessDataHelper();

            string scriptPath = DbProcessUIHelper.getAppStartupPath() + @"\Script\DbVerScript";

            string[] files = Directory.GetFiles(scriptPath);
            Array.Sort(files);
            string errorMsg = string.Empty;

            //to check version and update executed sql file to one time script table.
            foreach (string file in files)
            {
                if (!(file.ToLower().EndsWith(".scc")))
                {
                    FileInfo fi = new FileInfo(file);
                    // Every file name not ending in .scc needs at least eight characters for this
                    // Substring call. A name such as 01020304_fix.sql compares 01020304 with
                    // majorVer.
                    string tempString = fi.Name.Substring(0, 8);
                    if (tempString.Equals(this.majorVer))
                    {
                        bool updateDone = _dbProcessDataHelper.updateDbVerScriptNameToOneTimeScriptTable(fi.Name, ref errorMsg);
                        if (!updateDone)
                        {
                            return;
                        }
                    }
                }
            }
            return;
        }
    }
}
