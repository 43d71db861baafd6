// Stand-in for SQL Server Compact's exceptions: errors of the SQLite engine underneath are handed
// on as SqlCeException, and a file that is no database as SqlCeInvalidDatabaseFormatException.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    [Serializable]
    public class SqlCeException : DbException
    {
        public SqlCeException(string message) : base(message) { }
        public SqlCeException(string message, Exception inner) : base(message, inner) { }
    }

    [Serializable]
    public class SqlCeInvalidDatabaseFormatException : SqlCeException
    {
        public SqlCeInvalidDatabaseFormatException(string message) : base(message) { }
        public SqlCeInvalidDatabaseFormatException(string message, Exception inner) : base(message, inner) { }
    }
}
