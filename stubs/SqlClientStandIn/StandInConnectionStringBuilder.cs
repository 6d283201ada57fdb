// Part of the SQL Server stand-in: takes the SQL Server keywords the screens write
// (Server, UID, PWD, database, persist security info, Timeout) and gives MySqlConnector's.
// Every server name is pointed at the host of the app setting StandInServer (the local MariaDB).
using System.Configuration;
using System.Data.Common;

namespace SqlClientStandIn
{
    public sealed class StandInConnectionStringBuilder : DbConnectionStringBuilder
    {
        public override object this[string keyword]
        {
            get { return base[keyword]; }
            set
            {
                string key = keyword.Trim().ToLowerInvariant();
                if (key == "server" || key == "data source" || key == "address" || key == "addr")
                {
                    base["Server"] = ConfigurationManager.AppSettings["StandInServer"] ?? "127.0.0.1";
                }
                else if (key == "timeout" || key == "connect timeout" || key == "connection timeout")
                {
                    base["Connect Timeout"] = value;
                }
                else
                {
                    base[keyword.Trim()] = value;
                }
            }
        }
    }
}
