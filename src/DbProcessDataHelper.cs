/*
 * Extends DbProcessHelperNewSyncDet for the screens. Short overloads forward to the base with no
 * connection string, and the other methods work through DataBase on the current connection. File
 * imports go either through dsUpdate or through DbProcessHelper.buildBulkUpdateSql in one
 * transaction, and checkDBTableFields compares a file's tables and columns with the FieldList
 * table. The single-statement writers share executeInTran, which commits one command and reports
 * failure through strMsg instead of throwing.
 */
using System;
using System.Data;
using System.Data.Common;
using BusinessRules;
using Common;
using DataAccess;

namespace dbprocessUI
{
    /// <summary>
    /// DbProcessHelperNewSyncDet on the current connection: the short forms hand on with an empty
    /// connection string.
    /// </summary>
    public class DbProcessDataHelper : DbProcessHelperNewSyncDet
    {
        public bool isValidConString(string strCon)
        {
            return this.checkcon(strCon);
        }

        public DataSet buildTableListDs(string strAddiCondi)
        {
            return this.buildTableListDs(string.Empty, strAddiCondi);
        }

        public bool addTableToDs(DataSet dsAll, string curTbl, string strCondi)
        {
            return this.addTableToDs(dsAll, curTbl, strCondi, string.Empty);
        }

        public void generateAcTree()
        {
            this.generateAcTree(string.Empty);
        }

        public void generateAllTree()
        {
            this.generateAllTree(string.Empty);
        }

        public void deleteRecFromTable(string tblname, string strCondi)
        {
            this.deleteRecFromTable(tblname, strCondi, string.Empty);
        }

        public string getFieldListByCondi(string strCondi)
        {
            return this.getFieldListByCondi(strCondi, string.Empty);
        }

        public void fillDataToDsByTbl(string curTbl, string strCmd, DataSet umDs)
        {
            this.fillDataToDsByTbl(curTbl, strCmd, umDs, string.Empty);
        }

        /// <summary>the file's rows inserted where their key is new</summary>
        public void dsInsert(string strXmlFile)
        {
            this.dsUpdate(this.xmlToDs(strXmlFile), "UPDATE", "INSERT", string.Empty, string.Empty);
        }

        /// <summary>the file's rows inserted or updated by DbProcessHelper.buildBulkUpdateSql in one transaction</summary>
        public void dsBulkInsert(string strXmlFile)
        {
            // The connection and transaction come from the current connection; the same DataBase
            // is handed to buildBulkUpdateSql for its statements.
            DataBase dataBase = new DataBase();
            using (IDbConnection conn = dataBase.GetConnection())
            using (IDbTransaction tran = conn.BeginTransaction())
            {
                new DbProcessHelper().buildBulkUpdateSql(strXmlFile, tran, dataBase);
                // The commit comes only after buildBulkUpdateSql returns. If that call throws, the
                // using blocks dispose the transaction uncommitted, its work is rolled back, and
                // the exception reaches the caller.
                tran.Commit();
            }
        }

        /// <summary>each table or column of the file that the database lacks; empty when all are there</summary>
        public string checkDBTableFields(string strXmlFile)
        {
            string msg = string.Empty;
            DataBase dataBase = new DataBase();
            // Each table of the file is checked separately, with its own query and connection.
            foreach (DataTable xmlTable in this.xmlToDs(strXmlFile).Tables)
            {
                // The table name goes in as a parameter, never spliced into the SQL text.
                DbCommand command = dataBase.getSqlStringCommand("SELECT name FROM FieldList WHERE tblname = @tblname");
                dataBase.addInParameter(command, "@tblname", DbType.String, xmlTable.TableName);
                DataSet fieldDs = new DataSet();
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    dataBase.FillDataset(conn, command, fieldDs, "FieldList");
                }
                DataTable fields = fieldDs.Tables["FieldList"];
                // No FieldList rows means the table is reported as missing and its columns are not
                // checked.
                if (fields.Rows.Count == 0)
                {
                    msg = msg + " Table not found in database : " + xmlTable.TableName + "\r\n";
                    continue;
                }
                foreach (DataColumn dc in xmlTable.Columns)
                {
                    // Single quotes are doubled for the DataTable filter, so O'Name becomes
                    // 'O''Name'. The DataSet is not case-sensitive by default, so Name and NAME
                    // match.
                    if (fields.Select("name = '" + dc.ColumnName.Replace("'", "''") + "'").Length == 0)
                    {
                        msg = msg + " Column not found in database : " + xmlTable.TableName + "." + dc.ColumnName + "\r\n";
                    }
                }
            }
            // Each missing table or column adds its own line ending in CRLF, for example " Column
            // not found in database : T.C".
            return msg;
        }

        /// <summary>inserts the DataSet's added rows into their tables in one transaction; false and the error in strMsg when it fails</summary>
        public bool importAnyMasterDataSet(DataSet masterDs, ref string strMsg)
        {
            DataBase dataBase = new DataBase();
            try
            {
                using (IDbConnection conn = dataBase.GetConnection())
                using (IDbTransaction tran = conn.BeginTransaction())
                {
                    // Marks the DataSet without stamping Edt, so the rows keep the Edt values they
                    // arrived with.
                    dataBase.prepareDsForUpdationWithoutEDT(masterDs);
                    // UpdateDataset also writes modified and deleted rows, not only added ones,
                    // and skips tables without changes.
                    dataBase.UpdateDataset(masterDs, EntryEnum.Add, tran);
                    // Reached only if every table was written. Any exception before this leaves
                    // the transaction uncommitted, so it is rolled back on dispose, and the method
                    // returns false.
                    tran.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                // strMsg changes only on failure; on success it keeps the caller's value.
                strMsg = ex.Message;
                return false;
            }
        }

        /// <summary>sets the location and section of every NoConfig row</summary>
        public bool updateNoConfigNoLocAndNoSecId(string strLocId, string strSecId, ref string strMsg)
        {
            DataBase dataBase = new DataBase();
            DbCommand command = dataBase.getSqlStringCommand("UPDATE NoConfig SET LocId = @LocId, SecId = @SecId");
            // Both values go in as parameters, and a null becomes NULL through addInParameter.
            dataBase.addInParameter(command, "@LocId", DbType.String, strLocId);
            dataBase.addInParameter(command, "@SecId", DbType.String, strSecId);
            return this.executeInTran(dataBase, command, ref strMsg);
        }

        /// <summary>records the script in OneTimeScript as run for the active PhId</summary>
        public bool updateDbVerScriptNameToOneTimeScriptTable(string strScriptName, ref string strMsg)
        {
            DataBase dataBase = new DataBase();
            DbCommand command = dataBase.getSqlStringCommand("INSERT INTO OneTimeScript (OneTimeScriptID, ScriptName, LocId, PhID, EDt)"
                + " VALUES (@OneTimeScriptID, @ScriptName, @PhID, @PhID, @EDt)");
            // Each call generates a fresh id, so repeated calls add separate rows.
            dataBase.addInParameter(command, "@OneTimeScriptID", DbType.String, Utility.GenerateId("OneTimeScript"));
            dataBase.addInParameter(command, "@ScriptName", DbType.String, strScriptName);
            dataBase.addInParameter(command, "@PhID", DbType.String, Settings.companyInfo.ActivePHID);
            // The entry date comes from the GetEntryDT procedure, read over a separate connection
            // before the insert.
            dataBase.addInParameter(command, "@EDt", DbType.DateTime, dataBase.GetEntrydt());
            return this.executeInTran(dataBase, command, ref strMsg);
        }

        /// <summary>
        /// Runs one prepared command on a new connection in its own transaction. Returns true after
        /// the commit, or false with the exception's message in strMsg.
        /// </summary>
        private bool executeInTran(DataBase dataBase, DbCommand command, ref string strMsg)
        {
            try
            {
                using (IDbConnection conn = dataBase.GetConnection())
                using (IDbTransaction tran = conn.BeginTransaction())
                {
                    // This ExecuteNonQuery binds the command to the transaction's connection and
                    // to the transaction before running it.
                    dataBase.ExecuteNonQuery(tran, command);
                    tran.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                return false;
            }
        }

        /// <summary>the id when a BackLog row has it, else empty</summary>
        public string getBackLogID(string backLogId)
        {
            return this.getByPryId(backLogId, LibConstants.BackLogTableName, string.Empty);
        }
    }
}
