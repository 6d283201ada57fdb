using System;
using System.Data;
using System.IO;
using System.Data.Common;
using System.Windows.Forms;
using BusinessRules;
using Common;
using DataAccess;

namespace dbprocessUI
{
    /// <summary>
    /// Static entry points of the screens. Where DbProcessHelperNewSyncDet has the member, it is
    /// handed on with an empty connection string, that is on the current connection.
    /// </summary>
    public static class DbProcessUIHelper
    {
        private static DbProcessHelperNewSyncDet helper = new DbProcessHelperNewSyncDet();

        /// <summary>runs a program and waits for it; callers leave spaces around the name</summary>
        public static void runFile(string strFile, string strArgument)
        {
            helper.runFile(strFile.Trim(), strArgument);
        }

        public static DataSet buildDsForAlltheTable(DataSet dsAll, string strCondi, string strCon)
        {
            return helper.buildDsForAlltheTable(dsAll, strCondi, strCon);
        }

        public static void dsToXml(DataSet dsAll, string strXmlFile)
        {
            helper.dsToXml(dsAll, strXmlFile);
        }

        public static void dsToXml(string strCondi, string strXmlFile)
        {
            helper.dsToXml(strCondi, string.Empty, strXmlFile);
        }

        public static void dsToXml(string strCondi, string strXmlFile, string strTblFilterCondi)
        {
            helper.dsToXml(strCondi, string.Empty, strXmlFile, strTblFilterCondi);
        }

        public static string getDtStringValue(string strDt)
        {
            return helper.getStringValue(strDt);
        }

        public static void composeData(DateTime fdt, DateTime tdt, string strXmlfile, bool includeBackLog)
        {
            helper.composeData(string.Empty, fdt, tdt, strXmlfile, includeBackLog);
        }

        public static DataSet xmlToDataSet(string strXmlPath)
        {
            return helper.xmlToDs(strXmlPath);
        }

        public static string getAppStartupPath()
        {
            return Application.StartupPath;
        }

        /// <summary>creates the database with its data file on the server (SQL Server's CREATE DATABASE); false and the error in strMsg when it fails</summary>
        public static bool createMSSQLDatabase(string strServer, string strDbName, string strUsr, string strPwd, bool integratedSecurity, string strDataFile, ref string strMsg)
        {
            string strCon = " Server = " + strServer + (integratedSecurity ? ";Integrated Security = SSPI" : ";UID = " + strUsr + ";PWD = " + strPwd);
            DataBase dataBase = new DataBase(DataBase.getDefaultProviderName(), strCon);
            DbCommand command = dataBase.getSqlStringCommand("DECLARE @sql nvarchar(4000); "
                + "SET @sql = N'CREATE DATABASE ' + QUOTENAME(@DbName) + N' ON (NAME = ' + QUOTENAME(@DbName) "
                + "+ N', FILENAME = N''' + REPLACE(@DataFile, N'''', N'''''') + N''')'; EXEC (@sql)");
            dataBase.addInParameter(command, "@DbName", DbType.String, strDbName);
            dataBase.addInParameter(command, "@DataFile", DbType.String, strDataFile);
            try
            {
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    command.Connection = (DbConnection)conn;
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                return false;
            }
        }

        /// <summary>makes the server login ogle a user and owner of the current database</summary>
        public static bool createOgleUser(ref string strMsg)
        {
            DataBase dataBase = new DataBase();
            try
            {
                using (IDbConnection conn = dataBase.GetConnection())
                {
                    dataBase.ExecuteNonQuery(conn, CommandType.Text, "CREATE USER [ogle] FOR LOGIN [ogle]; EXEC sp_addrolemember N'db_owner', N'ogle'");
                }
                return true;
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                return false;
            }
        }

        public static bool compareAndSyncDbSnap(string strServer, string strDbName, string strUsr, string strPwd, ref string strMsg)
        {
            return DbSnapTool.compareAndSync(strServer, strDbName, strUsr, strPwd, ref strMsg);
        }

        public static bool compareAndSyncImageDbSnap(string strServer, string strDbName, string strUsr, string strPwd, ref string strMsg)
        {
            return DbSnapTool.compareAndSync(strServer, strDbName, strUsr, strPwd, ref strMsg);
        }

        public static string getDBSnapVersionName()
        {
            return DbSnapTool.getVersionName();
        }

        /// <summary>creates the folders of the image sync under appPath</summary>
        public static void setDirectories(string appPath)
        {
            Directory.CreateDirectory(appPath + LibConstants.ImageDataFolderName);
            Directory.CreateDirectory(appPath + LibConstants.ImageRejectedFolderName);
        }

        /// <summary>packs the file into the archive with 7-Zip</summary>
        public static void compressFile(string strSourceFile, string strArchive)
        {
            runFile("7za", "a \"" + toLocalPath(strArchive) + "\" \"" + toLocalPath(strSourceFile) + "\"");
        }

        /// <summary>unpacks the archive into the folder with 7-Zip, overwriting</summary>
        public static void deCompressFile(string strDestFolder, string strArchive)
        {
            runFile("7za", "x -y \"" + toLocalPath(strArchive) + "\" \"-o" + toLocalPath(strDestFolder) + "\"");
        }

        /// <summary>the callers' backslash paths in this system's form, for the outside program</summary>
        private static string toLocalPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
