// Stand-in for the database-snapshot tool behind DbProcessUIHelper.compareAndSyncDbSnap,
// compareAndSyncImageDbSnap and getDBSnapVersionName: that tool is not part of this code.
namespace dbprocessUI
{
    internal static class DbSnapTool
    {
        internal static bool compareAndSync(string strServer, string strDbName, string strUsr, string strPwd, ref string strMsg)
        {
            strMsg = "The database-snapshot tool is not part of this installation.";
            return false;
        }

        internal static string getVersionName()
        {
            return string.Empty;
        }
    }
}
