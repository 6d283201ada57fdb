/*
 * Wraps ADO.NET behind one DbProviderFactory chosen by the ProviderName app setting, so
 * connections, adapters, commands and command builders all come from the same provider. Each
 * instance keeps a connection string, by default the DBConnectionInfo.Instance string captured at
 * construction. GetConnection hands out open connections that callers dispose; the Execute and
 * Fill methods run text or stored-procedure commands on such a connection or inside a transaction.
 * Writing a DataSet back first needs prepareDsForUpdation or prepareDsForUpdationWithoutEDT, then
 * UpdateDataset, which builds insert, update and delete commands for each table.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using Common;

namespace DataAccess
{
    /// <summary>
    /// Data access over the provider named in config (DbProviderFactories), on the current
    /// connection (DBConnectionInfo.Instance) or on a given connection string.
    /// </summary>
    public class DataBase
    {
        /// <summary>
        /// Chosen once per instance; connections, adapters, commands and command builders all come
        /// from it, so they belong to one provider.
        /// </summary>
        private DbProviderFactory factory;
        private string connectionString;

        /// <summary>
        /// Captures the current connection string now; a later change of DBConnectionInfo.Instance
        /// does not reach this instance.
        /// </summary>
        public DataBase()
            : this(getDefaultProviderName(), DBConnectionInfo.Instance.getConnectionString())
        {
        }

        public DataBase(string conStr)
            : this(getDefaultProviderName(), conStr)
        {
        }

        public DataBase(string providerName, string conStr)
        {
            this.factory = getFactory(providerName);
            this.connectionString = conStr;
        }

        /// <summary>
        /// the factory that config registers for the name: GetFactory(string) always gives the
        /// framework's own for the framework's names, so the registered row is asked for first
        /// </summary>
        private static DbProviderFactory getFactory(string providerName)
        {
            // When present, the DbProviderFactories section is read as a DataSet whose first table
            // lists the registered providers by InvariantName.
            DataSet registered = ConfigurationManager.GetSection("system.data") as DataSet;
            if (registered != null && registered.Tables.Count > 0)
            {
                // Quotes in the name are doubled for the filter; for example, A'B is searched as
                // 'A''B'.
                DataRow[] rows = registered.Tables[0].Select("InvariantName = '" + providerName.Replace("'", "''") + "'");
                if (rows.Length > 0)
                {
                    // When several rows share the name, the last one is used.
                    return DbProviderFactories.GetFactory(rows[rows.Length - 1]);
                }
            }
            // Without a config section or a matching row, the name goes to
            // DbProviderFactories.GetFactory as it is, which throws for an unknown name.
            return DbProviderFactories.GetFactory(providerName);
        }

        public static string getDefaultProviderName()
        {
            // A missing ProviderName setting gives SQL Server's provider.
            return ConfigurationManager.AppSettings["ProviderName"] ?? "System.Data.SqlClient";
        }

        private DbConnection createConnection()
        {
            // The string passes through the provider's own builder, so a string that builder
            // cannot parse fails here, before any connection is made.
            DbConnectionStringBuilder builder = this.factory.CreateConnectionStringBuilder();
            builder.ConnectionString = this.connectionString;
            DbConnection conn = this.factory.CreateConnection();
            conn.ConnectionString = builder.ConnectionString;
            return conn;
        }

        /// <summary>an open connection; the caller closes it</summary>
        public IDbConnection GetConnection()
        {
            // Opened before it is returned, so the Execute and Fill methods can use it directly;
            // the caller must dispose it.
            DbConnection conn = this.createConnection();
            conn.Open();
            return conn;
        }

        /// <summary>
        /// The connection is never opened; the name is the one its connection string gives.
        /// </summary>
        public string getDataBaseName()
        {
            using (DbConnection conn = this.createConnection())
            {
                return conn.Database;
            }
        }

        public DateTime GetEntrydt()
        {
            using (IDbConnection conn = this.GetConnection())
            {
                // The cast throws when GetEntryDT returns no row, NULL or a value that is not a
                // date.
                return (DateTime)this.ExecuteScalar(conn, CommandType.StoredProcedure, "GetEntryDT");
            }
        }

        /// <summary>
        /// tran may be null; the command then runs outside any transaction.
        /// </summary>
        private IDbCommand createCommand(IDbConnection conn, IDbTransaction tran, CommandType commandType, string commandText)
        {
            IDbCommand cmd = conn.CreateCommand();
            cmd.CommandType = commandType;
            cmd.CommandText = commandText;
            cmd.Transaction = tran;
            return cmd;
        }

        private DbDataAdapter createAdapter(IDbCommand selectCommand)
        {
            DbDataAdapter adapter = this.factory.CreateDataAdapter();
            // The cast needs a provider command, such as those made by connections from
            // createConnection.
            adapter.SelectCommand = (DbCommand)selectCommand;
            return adapter;
        }

        public DataSet ExecuteDataset(IDbConnection conn, CommandType commandType, string commandText)
        {
            DataSet ds = new DataSet();
            // Fill names the result sets Table, Table1 and so on in the new DataSet.
            this.createAdapter(this.createCommand(conn, null, commandType, commandText)).Fill(ds);
            return ds;
        }

        public DataTable ExecuteDatatable(IDbConnection conn, CommandType commandType, string commandText)
        {
            DataTable table = new DataTable();
            this.createAdapter(this.createCommand(conn, null, commandType, commandText)).Fill(table);
            return table;
        }

        public int ExecuteNonQuery(IDbConnection conn, CommandType commandType, string commandText)
        {
            return this.createCommand(conn, null, commandType, commandText).ExecuteNonQuery();
        }

        public int ExecuteNonQuery(IDbTransaction tran, CommandType commandType, string commandText)
        {
            return this.createCommand(tran.Connection, tran, commandType, commandText).ExecuteNonQuery();
        }

        public int ExecuteNonQuery(IDbTransaction tran, DbCommand command)
        {
            // The command's own connection and transaction are replaced by the transaction's, so a
            // command built by getSqlStringCommand needs no connection set.
            command.Connection = (DbConnection)tran.Connection;
            command.Transaction = (DbTransaction)tran;
            return command.ExecuteNonQuery();
        }

        public object ExecuteScalar(IDbConnection conn, CommandType commandType, string commandText)
        {
            // Returns the first column of the first row, or null when there is no row.
            return this.createCommand(conn, null, commandType, commandText).ExecuteScalar();
        }

        public object ExecuteScalar(IDbTransaction tran, CommandType commandType, string commandText)
        {
            return this.createCommand(tran.Connection, tran, commandType, commandText).ExecuteScalar();
        }

        public void FillDataset(IDbConnection conn, CommandType commandType, string commandText, DataSet ds, string tableName)
        {
            // Rows are appended to tableName, which is created when the DataSet lacks it.
            this.createAdapter(this.createCommand(conn, null, commandType, commandText)).Fill(ds, tableName);
        }

        /// <summary>fills the result sets in order into the named tables</summary>
        public void FillDataset(IDbConnection conn, CommandType commandType, string commandText, DataSet ds, string[] tableNames)
        {
            DbDataAdapter adapter = this.createAdapter(this.createCommand(conn, null, commandType, commandText));
            for (int i = 0; i < tableNames.Length; i++)
            {
                // The adapter names the result sets Table, Table1, Table2 and so on. For example,
                // names {"A","B"} map Table to A and Table1 to B, and any further result set keeps
                // its default name.
                adapter.TableMappings.Add(i == 0 ? "Table" : "Table" + i, tableNames[i]);
            }
            adapter.Fill(ds);
        }

        public void FillDataset(IDbTransaction tran, CommandType commandType, string commandText, DataSet ds, string tableName)
        {
            this.createAdapter(this.createCommand(tran.Connection, tran, commandType, commandText)).Fill(ds, tableName);
        }

        public void FillDataset(IDbConnection conn, IDbCommand command, DataSet ds, string tableName)
        {
            // Only the connection is set; a transaction already on the command stays.
            command.Connection = conn;
            this.createAdapter(command).Fill(ds, tableName);
        }

        public DbCommand getSqlStringCommand(string commandText)
        {
            DbCommand cmd = this.factory.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = commandText;
            return cmd;
        }

        public DbCommand getStoredProcCommand(string procedureName)
        {
            DbCommand cmd = this.getSqlStringCommand(procedureName);
            // The same command as getSqlStringCommand, with the procedure name as text and only
            // the type changed.
            cmd.CommandType = CommandType.StoredProcedure;
            return cmd;
        }

        public void addInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = dbType;
            parameter.Direction = ParameterDirection.Input;
            // A null value is sent as DBNull.Value, that is as SQL NULL.
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// stamps the entry date into Edt of the added or changed rows (of tableName, or of every
        /// table when it is empty) and marks the DataSet as ready for UpdateDataset
        /// </summary>
        public void prepareDsForUpdation(DataSet ds, EntryEnum entryType, DateTime entryDt, string tableName)
        {
            foreach (DataTable table in ds.Tables)
            {
                // Table names match ignoring case, and tables without an Edt column are left
                // alone.
                if ((string.IsNullOrEmpty(tableName) || string.Equals(table.TableName, tableName, StringComparison.OrdinalIgnoreCase))
                    && table.Columns.Contains("Edt"))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        // Deleted and unchanged rows keep their Edt.
                        if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                        {
                            row["Edt"] = entryDt;
                        }
                    }
                }
            }
            // The DataSet is flagged even when no row was stamped.
            this.prepareDsForUpdationWithoutEDT(ds);
        }

        public void prepareDsForUpdation(DataSet ds, string tableName, EntryEnum entryType)
        {
            // Opens a separate connection to read the entry date from GetEntryDT.
            this.prepareDsForUpdation(ds, entryType, this.GetEntrydt(), tableName);
        }

        public void prepareDsForUpdationWithoutEDT(DataSet ds)
        {
            // A marker in ExtendedProperties; UpdateDataset checks only that the key exists.
            ds.ExtendedProperties["PrepareDSForUpdation"] = true;
        }

        /// <summary>writes the changes of every table of a prepared DataSet inside tran</summary>
        public void UpdateDataset(DataSet ds, EntryEnum entryType, IDbTransaction tran)
        {
            foreach (DataTable table in ds.Tables)
            {
                // Tables are written in their order in ds.Tables, all inside the same transaction.
                this.UpdateDataset(ds, entryType, tran, table);
            }
        }

        public void UpdateDataset(DataSet ds, EntryEnum entryType, IDbTransaction tran, DataTable table)
        {
            // An unprepared DataSet fails before anything is written.
            if (!ds.ExtendedProperties.Contains("PrepareDSForUpdation"))
            {
                throw new InvalidOperationException("The DataSet is not prepared for updation.");
            }
            // A table with no added, modified or deleted rows costs no round trip.
            if (table.GetChanges() == null)
            {
                return;
            }
            // Brackets in the name are doubled, so a]b becomes [a]]b]. The command builder reads
            // this SELECT's columns and key to build the write commands, so updates and deletes
            // need a primary key or unique column.
            DbDataAdapter adapter = this.createAdapter(this.createCommand(tran.Connection, tran, CommandType.Text, "SELECT * FROM [" + table.TableName.Replace("]", "]]") + "]"));
            DbCommandBuilder builder = this.factory.CreateCommandBuilder();
            builder.DataAdapter = adapter;
            adapter.InsertCommand = builder.GetInsertCommand();
            adapter.UpdateCommand = builder.GetUpdateCommand();
            adapter.DeleteCommand = builder.GetDeleteCommand();
            // The builder's commands get tran explicitly, because a command on a connection with
            // an open transaction must carry that transaction.
            adapter.InsertCommand.Transaction = (DbTransaction)tran;
            adapter.UpdateCommand.Transaction = (DbTransaction)tran;
            adapter.DeleteCommand.Transaction = (DbTransaction)tran;
            // Writes each added, modified and deleted row and, on success, accepts the table's
            // changes.
            adapter.Update(table);
        }
    }
}
