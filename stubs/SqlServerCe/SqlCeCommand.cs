// Stand-in for SQL Server Compact's SqlCeCommand: runs the SQL on SQLite after the few
// SQL Server Compact forms the suite's SQL uses are put in SQLite's words (see Translate).
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private SqlCeConnection connection;
        private SqlCeTransaction transaction;
        private string commandText = "";
        private string sqliteText = "";

        public SqlCeCommand() { }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public override string CommandText
        {
            get => commandText;
            set {
                commandText = value ?? "";
                sqliteText = Translate(commandText);
            }
        }

        public override int CommandTimeout
        {
            get => inner.CommandTimeout;
            set => inner.CommandTimeout = value;
        }

        public override CommandType CommandType
        {
            get => inner.CommandType;
            set => inner.CommandType = value;
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get => inner.UpdatedRowSource;
            set => inner.UpdatedRowSource = value;
        }

        public new SqlCeConnection Connection
        {
            get => connection;
            set {
                connection = value;
                inner.Connection = value?.Inner;
            }
        }

        protected override DbConnection DbConnection
        {
            get => connection;
            set => Connection = (SqlCeConnection)value;
        }

        protected override DbTransaction DbTransaction
        {
            get => transaction;
            set {
                transaction = (SqlCeTransaction)value;
                inner.Transaction = transaction?.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection => inner.Parameters;

        protected override DbParameter CreateDbParameter()
        {
            return inner.CreateParameter();
        }

        public override void Cancel()
        {
            inner.Cancel();
        }

        /// <summary>
        /// Does nothing in this stub. SQL Server Compact's Prepare creates a prepared version of
        /// the command on the data source.
        /// </summary>
        public override void Prepare()
        {
        }

        public override int ExecuteNonQuery()
        {
            prepareInner();
            try {
                return inner.ExecuteNonQuery();
            }
            catch (SqliteException e) {
                throw new SqlCeException(e.Message, e);
            }
        }

        public override object ExecuteScalar()
        {
            prepareInner();
            try {
                return inner.ExecuteScalar();
            }
            catch (SqliteException e) {
                throw new SqlCeException(e.Message, e);
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            prepareInner();
            try {
                return inner.ExecuteReader(behavior);
            }
            catch (SqliteException e) {
                throw new SqlCeException(e.Message, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }

        private void prepareInner()
        {
            if (inner.CommandText != sqliteText) {
                inner.CommandText = sqliteText;
            }
        }

        private static readonly Regex msIdentityColumn = new Regex(
            @"\bINT(?:EGER)?\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(?:\s+NOT\s+NULL)?(?:\s+PRIMARY\s+KEY)?",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private static readonly Regex msLastIdentity = new Regex(@"@@IDENTITY\b",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// SQL Server Compact forms the suite's SQL uses that SQLite words differently:
        /// "@@IDENTITY" is last_insert_rowid(), and an "INT IDENTITY(n, 1) [NOT NULL] [PRIMARY KEY]"
        /// key column is an auto-incremented INTEGER PRIMARY KEY. Everything else is left as given.
        /// </summary>
        public static string Translate(string sql)
        {
            sql = msLastIdentity.Replace(sql, "last_insert_rowid()");
            return msIdentityColumn.Replace(sql, "INTEGER PRIMARY KEY AUTOINCREMENT");
        }
    }
}
