// Stand-in for SQL Server's ADO.NET provider (System.Data.SqlClient), which can't be had here:
// app.config registers this factory under that invariant name, and it hands every object to
// MySqlConnector, talking to the local MariaDB that stubs/start-db.sh starts.
using System.Data.Common;
using MySqlConnector;

namespace SqlClientStandIn
{
    public sealed class StandInFactory : DbProviderFactory
    {
        public static readonly StandInFactory Instance = new StandInFactory();

        public override bool CanCreateDataSourceEnumerator { get { return false; } }

        public override DbConnection CreateConnection() { return new MySqlConnection(); }

        public override DbCommand CreateCommand() { return new MySqlCommand(); }

        public override DbDataAdapter CreateDataAdapter() { return new MySqlDataAdapter(); }

        public override DbCommandBuilder CreateCommandBuilder() { return new MySqlCommandBuilder(); }

        public override DbParameter CreateParameter() { return new MySqlParameter(); }

        public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new StandInConnectionStringBuilder(); }
    }
}
