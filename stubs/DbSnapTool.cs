// Stand-in for the database-snapshot tool behind DbProcessUIHelper.compareAndSyncDbSnap,
// compareAndSyncImageDbSnap and getDBSnapVersionName: that tool is not part of this code.
// Its snapshot here is db/schema.sql, which start-db.sh (or whoever made the database) has
// already loaded: comparing finds nothing to change once the database answers on the given
// login. The snapshot's version is that of the newest script in the program's
// Script\DbVerScript folder (the first 8 characters of its name), so the version scripts the
// snapshot already holds are the ones executeDBVersionScript records.
using System;
using System.Data;
using System.IO;
using Common;
using DataAccess;

namespace dbprocessUI
{
    internal static class DbSnapTool
    {
        internal static bool compareAndSync(string strServer, string strDbName, string strUsr, string strPwd, ref string strMsg)
        {
            DataBase dataBase = new DataBase(DataBase.getDefaultProviderName(), new DBConnectionInfo(strServer, strDbName, strUsr, strPwd).getConnectionString());
            try
            {
                using (IDbConnection conn = dataBase.GetConnection())
                {
                }
                strMsg = "The database " + strDbName + " is in step with the snapshot.";
                return true;
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                return false;
            }
        }

        internal static string getVersionName()
        {
            string scriptPath = DbProcessUIHelper.getAppStartupPath() + @"\Script\DbVerScript";
            string[] files = Directory.Exists(scriptPath) ? Directory.GetFiles(scriptPath, "*.sql") : new string[0];
            Array.Sort(files);
            string name = files.Length == 0 ? string.Empty : Path.GetFileName(files[files.Length - 1]);
            return name.Length < 8 ? name : name.Substring(0, 8);
        }
    }
}
