// Stand-in for SQL Server Compact's SqlCeEngine: creates, checks ("upgrades") and compacts the
// SQLite file named by the connection string's "Data Source".
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeEngine : IDisposable
    {
        public SqlCeEngine() { }

        public SqlCeEngine(string connectionString)
        {
            LocalConnectionString = connectionString;
        }

        public string LocalConnectionString { get; set; }

        /// <summary>
        /// Makes a new, empty database file; an existing file is an error.
        /// </summary>
        public void CreateDatabase()
        {
            string path = SqlCeConnection.sDataSource(LocalConnectionString);
            if (File.Exists(path)) {
                throw new SqlCeException(string.Format("The database file already exists. [ Data Source = {0} ]", path));
            }
            run(path, "PRAGMA user_version = 0");
        }

        /// <summary>
        /// SQLite has one file format, so there is no older one to convert: a database file passes
        /// unchanged, anything else (no file, not a database) is an error.
        /// </summary>
        public void Upgrade()
        {
            using (SqlCeConnection c = new SqlCeConnection(LocalConnectionString)) {
                c.Open();
            }
        }

        /// <summary>
        /// Rebuilds the database without its free space. With no destination, or the same Data
        /// Source, this happens in place; otherwise into a new file at the destination.
        /// </summary>
        public void Compact(string destConnectionString)
        {
            string path = SqlCeConnection.sDataSource(LocalConnectionString);
            string dest = string.IsNullOrEmpty(destConnectionString) ? path : SqlCeConnection.sDataSource(destConnectionString);
            if (!File.Exists(path)) {
                throw new SqlCeException(string.Format("The database file cannot be found. [ Data Source = {0} ]", path));
            }
            if (Path.GetFullPath(dest) != Path.GetFullPath(path)) {
                if (File.Exists(dest)) {
                    throw new SqlCeException(string.Format("The destination database file already exists. [ Data Source = {0} ]", dest));
                }
                File.Copy(path, dest);
            }
            run(dest, "VACUUM");
        }

        public void Dispose()
        {
        }

        private static void run(string path, string sql)
        {
            try {
                using (SqliteConnection c = new SqliteConnection(SqlCeConnection.sSqliteConnectionString(path))) {
                    c.Open();
                    using (SqliteCommand cmd = c.CreateCommand()) {
                        cmd.CommandText = sql;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (SqliteException e) {
                throw new SqlCeException(e.Message, e);
            }
        }
    }
}
