using System;
using System.Data;
using System.Data.Common;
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
            DataBase dataBase = new DataBase();
            using (IDbConnection conn = dataBase.GetConnection())
            using (IDbTransaction tran = conn.BeginTransaction())
            {
                new DbProcessHelper().buildBulkUpdateSql(strXmlFile, tran, dataBase);
                tran.Commit();
            }
        }

        /// <summary>each table or column of the file that the database lacks; empty when all are there</summary>
        public string checkDBTableFields(string strXmlFile)
        {
            string msg = string.Empty;
            DataBase dataBase = new DataBase();
            foreach (DataTable xmlTable in this.xmlToDs(strXmlFile).Tables)
            {
                DbCommand command = dataBase.getSqlStringCommand("SELECT name FROM FieldList WHERE tblname = @tblname");
                dataBase.addInParameter(command, "@tblname", DbType.String, xmlTable.TableName);
                DataSet fieldDs = new DataSet();
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    dataBase.FillDataset(conn, command, fieldDs, "FieldList");
                }
                DataTable fields = fieldDs.Tables["FieldList"];
                if (fields.Rows.Count == 0)
                {
                    msg = msg + " Table not found in database : " + xmlTable.TableName + "\r\n";
                    continue;
                }
                foreach (DataColumn dc in xmlTable.Columns)
                {
                    if (fields.Select("name = '" + dc.ColumnName.Replace("'", "''") + "'").Length == 0)
                    {
                        msg = msg + " Column not found in database : " + xmlTable.TableName + "." + dc.ColumnName + "\r\n";
                    }
                }
            }
            return msg;
        }

        public bool importAnyMasterDataSet(DataSet masterDs, ref string strMsg)
        {
            throw new NotImplementedException("issue 8");
        }

        public bool updateNoConfigNoLocAndNoSecId(string strLocId, string strSecId, ref string strMsg)
        {
            throw new NotImplementedException("issue 8");
        }

        public bool updateDbVerScriptNameToOneTimeScriptTable(string strScriptName, ref string strMsg)
        {
            throw new NotImplementedException("issue 8");
        }

        public string getBackLogID(string backLogId)
        {
            throw new NotImplementedException("issue 8");
        }
    }
}
