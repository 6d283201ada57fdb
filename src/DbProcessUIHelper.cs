using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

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

        public static bool createMSSQLDatabase(string strServer, string strDbName, string strUsr, string strPwd, bool integratedSecurity, string strDataFile, ref string strMsg)
        {
            throw new NotImplementedException("issue 8");
        }

        public static bool createOgleUser(ref string strMsg)
        {
            throw new NotImplementedException("issue 8");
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

        public static void setDirectories(string appPath)
        {
            throw new NotImplementedException("issue 8");
        }

        public static void compressFile(string strSourceFile, string strArchive)
        {
            throw new NotImplementedException("issue 8");
        }

        public static void deCompressFile(string strDestFolder, string strArchive)
        {
            throw new NotImplementedException("issue 8");
        }
    }
}
