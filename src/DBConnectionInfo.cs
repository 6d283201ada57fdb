/*
 * Holds the four parts of a SQL Server login and turns them into a connection string. One shared
 * instance serves as the current connection for every DataBase built without a string.
 */
using System.Configuration;

namespace Common
{
    /// <summary>
    /// The current connection: read from app.config at start, replaced when DbConne is confirmed.
    /// </summary>
    public class DBConnectionInfo
    {
        /// <summary>
        /// Filled once from the Server, DataBase, UserId and Password app settings; a missing key
        /// leaves that field null.
        /// </summary>
        public static DBConnectionInfo Instance = new DBConnectionInfo(
            ConfigurationManager.AppSettings["Server"],
            ConfigurationManager.AppSettings["DataBase"],
            ConfigurationManager.AppSettings["UserId"],
            ConfigurationManager.AppSettings["Password"]);

        public string dataSourceName;
        public string dataBaseName;
        public string userID;
        public string password;

        public DBConnectionInfo(string dataSourceName, string dataBaseName, string userID, string password)
        {
            this.dataSourceName = dataSourceName;
            this.dataBaseName = dataBaseName;
            this.userID = userID;
            this.password = password;
        }

        public string getConnectionString()
        {
            // For example, server S, user u, password p and database D give " Server = S;UID =
            // u;PWD = p;database = D;persist security info=True;Timeout=1000".
            return " Server = " + this.dataSourceName + ";UID = " + this.userID + ";PWD = " + this.password + ";database = " + this.dataBaseName + ";persist security info=True;Timeout=1000";
        }
    }
}
