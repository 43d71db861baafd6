// Stand-in for SQL Server Compact's SqlCeConnection: a connection on the SQLite file named by the
// connection string's "Data Source", opened through Mono.Data.Sqlite.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private readonly SqliteConnection inner = new SqliteConnection();
        private string connectionString = "";

        public SqlCeConnection() { }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal SqliteConnection Inner => inner;

        public override string ConnectionString
        {
            get => connectionString;
            set => connectionString = value ?? "";
        }

        public override string Database => "";
        public override string DataSource => sDataSource(connectionString);
        /// <summary>
        /// Reports the SQLite library version, while SQL Server Compact reports its own engine
        /// version.
        /// </summary>
        public override string ServerVersion => "SQLite " + inner.ServerVersion;
        public override ConnectionState State => inner.State;

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Like SQL Server Compact, a missing file is an error (it is made by SqlCeEngine.CreateDatabase),
        /// and a file that is no database gives SqlCeInvalidDatabaseFormatException.
        /// </summary>
        public override void Open()
        {
            string path = DataSource;
            if (!File.Exists(path)) {
                throw new SqlCeException(string.Format("The database file cannot be found. Check the path to the database. [ Data Source = {0} ]", path));
            }
            inner.ConnectionString = sSqliteConnectionString(path);
            try {
                inner.Open();
                using (SqliteCommand c = inner.CreateCommand()) {
                    c.CommandText = "SELECT COUNT(*) FROM sqlite_master";
                    c.ExecuteScalar();
                }
            }
            catch (SqliteException e) {
                inner.Close();
                throw new SqlCeInvalidDatabaseFormatException(string.Format("The database file is not a valid database. [ Data Source = {0} ]", path), e);
            }
        }

        public override void Close()
        {
            inner.Close();
        }

        /// <summary>
        /// The isolation level passed in is ignored here. SQL Server Compact starts the transaction
        /// at the level asked for.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlCeTransaction(this, inner.BeginTransaction());
        }

        public new SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(null, this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }

        internal static string sDataSource(string connectionString)
        {
            DbConnectionStringBuilder csb = new DbConnectionStringBuilder { ConnectionString = connectionString ?? "" };
            object ds;
            if (!csb.TryGetValue("Data Source", out ds) || ds == null || ds.ToString().Length == 0) {
                throw new ArgumentException("The connection string names no Data Source.");
            }
            return ds.ToString();
        }

        internal static string sSqliteConnectionString(string path)
        {
            return new SqliteConnectionStringBuilder { DataSource = path }.ConnectionString;
        }
    }
}
