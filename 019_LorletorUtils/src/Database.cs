/*
 * Wraps ADO.NET and SQL Server Compact chores in static helpers: opening with an engine-upgrade
 * fallback, compacting, building commands and parameters, reading identity values and nullable
 * columns, and finding the lowest unused number in a range. Its main job is schema migration.
 * ApplySchemaChanges reads the stored version for the schema named by the SchemaName resource from
 * the schemaVersion table. applySchemaChange then runs resource scripts schema_N for each
 * following N until one is missing, and commits each script with its version update in one
 * transaction. updateSchemaVersionTable and createSchemaVersionTable repair or create that table
 * when the version query fails.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlServerCe;
using System.Data.SqlClient;
using System.Reflection;
using System.Globalization;
using System.Resources;

namespace Lorletor.Utils
{
    public class Database
    {
        /// <summary>
        /// Resource key whose value names this database's row in schemaVersion; every migration
        /// method throws if the ResourceManager lacks it.
        /// </summary>
        private const string RM_SCHEMANAME = "SchemaName";

        /// <summary>
        /// Thrown by applySchemaChange when a script newer than the stored version exists but
        /// allowSchemaUpdates is false; VersionStr carries the stored appversion string.
        /// </summary>
        public class Exception_MaxSchemaVersionExceeding : Exception
        {
            public string VersionStr = "";
        }

        /// <summary>
        /// Thrown by ApplySchemaChanges when allowFutureDBs is false and the resources have no
        /// script for the stored version; VersionStr holds the recorded appversion of the last
        /// writer.
        /// </summary>
        public class Exception_SchemaIsNewer : Exception
        {
            public string VersionStr = "";
        }

        /// <summary>
        /// Compacts the database named by connection string str; a null target makes the engine
        /// compact in place. CleanUp closes any open connection before calling this.
        /// </summary>
        public static void Compact(string str)
        {
            using (SqlCeEngine engine = new SqlCeEngine(str)) {
                engine.Compact(null);
            }
        }

        /// <summary>
        /// Opens db. If that fails, it runs SqlCeEngine.Upgrade on the connection string and tries
        /// once more. If the upgrade or the second open fails, the first exception is thrown, so
        /// the caller sees the original cause rather than the upgrade's error.
        /// </summary>
        public static void OpenCompact(IDbConnection db)
        {
            try {
                db.Open();
            }
            catch (Exception e) {
                try {
                    using (SqlCeEngine engine = new SqlCeEngine(db.ConnectionString)) {
                        engine.Upgrade();
                    }
                    db.Open();
                }
                catch {
                    //re-throw initial exception
                    throw e;
                }
            }
        }

        /// <summary>
        /// Closes db if it is not closed, compacts its file, and reopens it only when it had been
        /// open. Failures while closing or compacting are swallowed, and a null connection is
        /// ignored.
        /// </summary>
        public static void CleanUp(IDbConnection db)
        {
            if (db == null) {
                return;
            }
            bool bOpen = false;
            try {
                if (db.State != ConnectionState.Closed) {
                    bOpen = true;
                    db.Close();
                }
                Compact(db.ConnectionString);
            }
            catch (Exception) {
            }
            finally {
                // Reopens only when this method did the closing, so a connection that came in
                // closed stays closed.
                if (db.State == ConnectionState.Closed && bOpen) {
                    db.Open();
                }
            }
        }

        /// <summary>
        /// Builds a command on db enlisted in tx, where tx may be null for no transaction. The
        /// caller owns and disposes the returned command.
        /// </summary>
        public static IDbCommand CreateCommand(string sql, IDbConnection db, IDbTransaction tx)
        {
            IDbCommand result = db.CreateCommand();
            result.CommandText = sql;
            result.Transaction = tx;
            return result;
        }

        public static IDbCommand CreateCommand(string sql, IDbConnection db)
        {
            return CreateCommand(sql, db, null);
        }

        public static void AddParameter(IDbCommand cmd, string name, object value)
        {
            AddParameter(cmd, name, value, true);
        }

        /// <summary>
        /// Adds a parameter holding value, or DBNull when value is null or onlyif is false; e.g.
        /// AddParameter(cmd, "d", date, hasDate) stores NULL when hasDate is false. Statements here
        /// use ? marks, so calls follow the order of the marks.
        /// </summary>
        public static void AddParameter(IDbCommand cmd, string name, object value, bool onlyif)
        {
            IDbDataParameter p = cmd.CreateParameter();
            p.ParameterName = name;
            if (value != null && onlyif) {
                p.Value = value;
            }
            else {
                p.Value = DBNull.Value;
            }
            cmd.Parameters.Add(p);
        }

        /// <summary>
        /// Builds len comma-separated ? marks: len 3 inserts ", ?" three times, giving ", ?, ?, ?",
        /// and Remove drops the leading ", " to leave "?, ?, ?". len must be at least 1; with 0 the
        /// builder is empty and Remove throws.
        /// </summary>
        public static string ParameterList(int len)
        {
            return new StringBuilder().Insert(0, ", ?", len).Remove(0, 2).ToString();
        }

        public static int GetLastUsedID(IDbConnection db)
        {
            return GetLastUsedID(db, null);
        }

        public static int GetLastUsedID(IDbTransaction tx)
        {
            return GetLastUsedID(tx.Connection, tx);
        }

        public static int GetLastUsedID(IDbConnection db, IDbTransaction tx)
        {
            return Convert.ToInt32(CreateCommand("SELECT @@IDENTITY", db, tx).ExecuteScalar());
        }

        public static long GetLastUsedIDLong(IDbConnection db)
        {
            return GetLastUsedIDLong(db, null);
        }

        public static long GetLastUsedIDLong(IDbTransaction tx)
        {
            return GetLastUsedIDLong(tx.Connection, tx);
        }

        /// <summary>
        /// Same query converted to long, for identity values beyond the int range where
        /// Convert.ToInt32 would overflow.
        /// </summary>
        public static long GetLastUsedIDLong(IDbConnection db, IDbTransaction tx)
        {
            return Convert.ToInt64(CreateCommand("SELECT @@IDENTITY", db, tx).ExecuteScalar());
        }

        /// <summary>
        /// Creates schemaVersion with one row for defSN at version -1, so the migration loop's
        /// first script is schema_0. name is the primary key, allowing one row per schema name. Any
        /// failure, such as the table already existing, is rolled back and swallowed.
        /// </summary>
        private static void createSchemaVersionTable(IDbConnection db, string defSN)
        {
            IDbTransaction tx = db.BeginTransaction();

            try {
                using (IDbCommand cmd = CreateCommand(@"CREATE TABLE schemaVersion(
						version INTEGER NOT NULL,
						appversion NVARCHAR(200) NOT NULL,
						name NVARCHAR(50) NOT NULL,
						CONSTRAINT pk_schema PRIMARY KEY(name))", db, tx)) {
                    cmd.ExecuteNonQuery();
                }
                using (IDbCommand cmd = CreateCommand(@"INSERT INTO schemaVersion(version, appversion, name) VALUES(?, ?, ?)", db, tx)) {
                    AddParameter(cmd, "ver", -1);
                    AddParameter(cmd, "appver", Assembly.GetExecutingAssembly().FullName);
                    AddParameter(cmd, "name", defSN);
                    cmd.ExecuteNonQuery();
                }
                tx.Commit();
            }
            catch {
                tx.Rollback();
            }
        }

        /// <summary>
        /// Brings a schemaVersion table without a name column to the current layout: add the
        /// column, fill every existing row with defSN, then make it NOT NULL and the primary key.
        /// The fill must precede NOT NULL because the new column starts as NULL. On any
        /// SystemException, for example a missing table or an existing column, the work is rolled
        /// back and createSchemaVersionTable is tried, which gives up quietly if the table exists.
        /// </summary>
        private static void updateSchemaVersionTable(IDbConnection db, string defSN)
        {
            IDbTransaction tx = db.BeginTransaction();

            try {
                using (IDbCommand cmd = CreateCommand(@"ALTER TABLE schemaVersion ADD COLUMN name NVARCHAR(50)", db, tx)) {
                    cmd.ExecuteNonQuery();
                }
                using (IDbCommand cmd = CreateCommand(@"UPDATE schemaVersion SET name = ?", db, tx)) {
                    AddParameter(cmd, "name", defSN);
                    cmd.ExecuteNonQuery();
                }
                using (IDbCommand cmd = CreateCommand(@"ALTER TABLE schemaVersion ALTER COLUMN name NVARCHAR(50) NOT NULL", db, tx)) {
                    cmd.ExecuteNonQuery();
                }
                using (IDbCommand cmd = CreateCommand(@"ALTER TABLE schemaVersion ADD CONSTRAINT pk_schema PRIMARY KEY(name)", db, tx)) {
                    cmd.ExecuteNonQuery();
                }
                tx.Commit();
            }
            catch (SystemException) {
                tx.Rollback();
                createSchemaVersionTable(db, defSN);
            }
        }

        /// <summary>
        /// allowSchemaUpdates gates running any pending script. allowFutureDBs accepts a stored
        /// version that has no script. schemaConflictSearchStr with conflictMaxVersion lowers the
        /// stored version for databases last written by a matching appversion.
        /// </summary>
        public static void ApplySchemaChanges(IDbConnection db, bool allowSchemaUpdates, bool allowFutureDBs, string schemaConflictSearchStr,
            int conflictMaxVersion, ResourceManager rm)
        {
            int schemaVersion = -1;
            string lastAppUsed = null;
            string defaultSchemaName = rm.GetString(RM_SCHEMANAME, CultureInfo.InvariantCulture);
            if (defaultSchemaName == null) {
                throw new Exception("Resource '" + RM_SCHEMANAME + "' is not defined.");
            }

            // When no row matches, schemaVersion stays -1 and lastAppUsed stays null, which later
            // steps treat as a fresh database; COALESCE maps a NULL version to -1 as well.
            try {
                using (IDbCommand cmd = Database.CreateCommand(@"SELECT COALESCE(version, -1), appversion
                      FROM schemaVersion
                      WHERE name = ?", db)) {
                    AddParameter(cmd, "name", defaultSchemaName);
                    using (IDataReader dat = cmd.ExecuteReader()) {
                        while (dat.Read()) {
                            schemaVersion = Convert.ToInt32(dat[0]);
                            lastAppUsed = Convert.ToString(dat[1]);
                        }
                    }
                }
            }
            catch (SystemException) {
                // A SystemException means the query itself failed, typically because there is no
                // table or no name column. After the table is repaired or created, the whole
                // method runs again from the start. Exceptions of other types are ignored and
                // leave the defaults.
                updateSchemaVersionTable(db, defaultSchemaName);
                ApplySchemaChanges(db, allowSchemaUpdates, allowFutureDBs, schemaConflictSearchStr, conflictMaxVersion, rm);
                return;
            }
            catch {
                /* ignore */
            }

            // Versions above conflictMaxVersion are not trusted when the last writer's appversion
            // contains schemaConflictSearchStr: with conflictMaxVersion 4 and stored 7,
            // schemaVersion becomes 4 and the loop reruns schema_5 onward.
            if (schemaConflictSearchStr != null && lastAppUsed != null && lastAppUsed.IndexOf(schemaConflictSearchStr) > -1 && schemaVersion > conflictMaxVersion) {
                schemaVersion = conflictMaxVersion;
            }
            // A stored version without a matching resource script means the resources know fewer
            // scripts than the database has seen; negative versions always pass.
            if (!allowFutureDBs && !sDoesResourceUnderstandSchema(schemaVersion, rm)) {
                throw new Exception_SchemaIsNewer() { VersionStr = lastAppUsed };
            }

            // Pre-increment makes the first attempt schemaVersion + 1: stored 2 with schema_0 to
            // schema_5 applies 3, 4 and 5, then stops at the missing schema_6. Each call commits
            // on its own, so a failure leaves the last committed version recorded.
            while (applySchemaChange(db, ++schemaVersion, allowSchemaUpdates, lastAppUsed, rm))
                ; /* find all updates */
        }

        /// <summary>
        /// Applies the single script v. For v 0 it first runs updateSchemaVersionTable so the table
        /// exists with a name column, because applySchemaChange updates or inserts by name.
        /// </summary>
        public static bool ApplySchemaChange(IDbConnection db, int v, bool allowSchemaUpdates, string appversion, ResourceManager rm)
        {
            string defaultSchemaName = rm.GetString(RM_SCHEMANAME, CultureInfo.InvariantCulture);
            if (defaultSchemaName == null) {
                throw new Exception("Resource '" + RM_SCHEMANAME + "' is not defined.");
            }
            if (v == 0) {
                updateSchemaVersionTable(db, defaultSchemaName);
            }

            return applySchemaChange(db, v, allowSchemaUpdates, appversion, rm);
        }

        /// <summary>
        /// True when the resources hold schema_N for this version, or the version is negative.
        /// </summary>
        private static bool sDoesResourceUnderstandSchema(int schemaVersion, ResourceManager rm)
        {
            if (schemaVersion < 0) {
                //"no version" is always understood, because we're creating it ;)
                return true;
            }

            string sql = rm.GetString(string.Format("schema_{0}", schemaVersion), CultureInfo.InvariantCulture);
            return sql != null;
        }

        /// <summary>
        /// Runs resource script schema_v in one transaction and records v for this schema name. It
        /// returns false when no such script exists, which ends the caller's loop. When a script
        /// exists but updates are not allowed, it throws instead.
        /// </summary>
        private static bool applySchemaChange(IDbConnection db, int v, bool allowSchemaUpdates, string appversion, ResourceManager rm)
        {
            string sql = rm.GetString(string.Format("schema_{0}", v), CultureInfo.InvariantCulture);
            if (sql == null) {
                //not defined = reached end of file
                return false;
            }
            if (!allowSchemaUpdates) {
                throw new Exception_MaxSchemaVersionExceeding() { VersionStr = appversion };
            }
            else {
                // iOS2K is set when Environment.OSVersion reports 5.0; lines tagged [2kb] are
                // skipped then and kept otherwise.
                bool iOS2K = false;
                OperatingSystem os = Environment.OSVersion;
                if (os.Version.Major == 5 && os.Version.Minor == 0) {
                    iOS2K = true;
                }
                IDbTransaction tx = db.BeginTransaction();
                try {
                    // Every ';' ends a statement, and each statement is split into lines, stripped
                    // of its tags and rejoined with spaces. Tags are checked in the order [opt],
                    // [opt:filter], [2kb], so "[opt][2kb] DROP INDEX x" is optional and is also
                    // dropped when iOS2K is set.
                    foreach (string stmtText in sql.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
                        using (IDbCommand stmt = db.CreateCommand()) {
                            string[] lines = stmtText.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                            bool optional = false;
                            for (int i = 0; i < lines.Length; i++) {
                                // Only lines whose first characters are -- are dropped; leading
                                // whitespace is not trimmed before this check.
                                if (lines[i].StartsWith("--")) {
                                    //strip comments
                                    lines[i] = "";
                                    continue;
                                }
                                // One [opt] line makes the whole statement optional.
                                if (lines[i].StartsWith("[opt]")) {
                                    optional = true;
                                    lines[i] = lines[i].Substring(5).Trim();
                                }
                                // [opt:filter] makes the statement optional when filter is * or
                                // appversion starts with it, ignoring case: "[opt:abc] X" with
                                // appversion "ABCD, Version=..." becomes optional "X". The tag is
                                // removed even without a match, and a line with no ']' is left
                                // untouched.
                                if (lines[i].StartsWith("[opt:")) {
                                    int endBrace = lines[i].IndexOf(']');
                                    if (endBrace >= 0) {
                                        string filter = lines[i].Substring(5, endBrace - 5);
                                        if (filter.Equals("*") || (appversion != null && appversion.StartsWith(filter, StringComparison.InvariantCultureIgnoreCase))) {
                                            optional = true;
                                        }
                                        lines[i] = lines[i].Substring(endBrace + 1).Trim();
                                    }
                                }
                                if (lines[i].StartsWith("[2kb]")) {
                                    if (iOS2K) {
                                        lines[i] = "";
                                        continue;
                                    }
                                    lines[i] = lines[i].Substring(5).Trim();
                                }

                                lines[i] = lines[i].Trim();
                            }
                            // Dropped lines are empty strings, so a statement made only of
                            // comments or skipped lines ends up empty and is not run.
                            stmt.CommandText = String.Join(" ", lines).Trim();
                            stmt.Transaction = tx;
                            if (stmt.CommandText.Length > 0) {
                                if (optional) {
                                    // A failing optional statement is swallowed, and the
                                    // transaction goes on with the next statement.
                                    try {
                                        stmt.ExecuteNonQuery();
                                    }
                                    catch {
                                        //optional query failed, continue
                                    }
                                }
                                else {
                                    stmt.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                    // The version update shares the script's transaction, so a script and its
                    // recorded version commit or roll back together.
                    using (IDbCommand cmd = Database.CreateCommand(@"UPDATE schemaVersion SET
						version = ?,
						appversion = ?
					WHERE name = ?", db, tx)) {
                        AddParameter(cmd, "ver", v);
                        // GetEntryAssembly can return null, for instance when called from
                        // unmanaged code, hence the fallback.
                        AddParameter(cmd, "appver", (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).FullName);
                        string defaultSchemaName = rm.GetString(RM_SCHEMANAME, CultureInfo.InvariantCulture);
                        if (defaultSchemaName == null) {
                            throw new Exception("Resource '" + RM_SCHEMANAME + "' is not defined.");
                        }
                        AddParameter(cmd, "name", defaultSchemaName);
                        // No row exists for this schema name yet, so one is inserted with version
                        // v.
                        if (cmd.ExecuteNonQuery() == 0) {
                            using (IDbCommand ins = Database.CreateCommand(@"INSERT INTO schemaVersion(version, appversion, name) VALUES(?, ?, ?)", db, tx)) {
                                AddParameter(ins, "ver", v);
                                AddParameter(ins, "appver", (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).FullName);
                                AddParameter(ins, "name", defaultSchemaName);
                                ins.ExecuteNonQuery();
                            }
                        }
                    }
                    tx.Commit();
                    return true;
                }
                catch {
                    // Any failure rolls back the whole script and rethrows, leaving the stored
                    // version unchanged.
                    tx.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the smallest number from 1 to max not used in searchCol among rows where
        /// whereCol equals whereVal. Table and column names are formatted into the statement text;
        /// only whereVal and max are parameters.
        /// </summary>
        public static int FindFirstFreeIn(IDbConnection db, string table, string searchCol, string whereCol, object whereVal, int max)
        {
            using (IDbCommand cmd = Database.CreateCommand(string.Format(
                    "SELECT {1} FROM {0} WHERE {2} = ? AND {1} BETWEEN 1 AND ? ORDER BY {1}", table, searchCol, whereCol), db)) {
                AddParameter(cmd, "whereval", whereVal);
                AddParameter(cmd, "maxval", max);

                // Walks the sorted values expecting 1, 2, 3 and so on: 1, 2, 4 returns 3 at the
                // first mismatch; 1, 2, 3 with max 5 returns 4 after the loop; 1, 2, 3 with max 3
                // throws. searchCol values must be distinct within the group for the result to be
                // free.
                int last = 1;
                using (IDataReader row = cmd.ExecuteReader()) {
                    while (row.Read()) {
                        if (last != Convert.ToInt32(row[searchCol])) {
                            return last;
                        }
                        last++;
                    }
                }

                if (last <= max) {
                    return last;
                }
            }
            throw new InvalidOperationException("Sequence full");
        }

        /// <summary>
        /// Returns null for a database NULL, otherwise the value passed through Convert; the column
        /// ordinal is looked up by name on each call.
        /// </summary>
        public static int? sReadNullableInt(IDataReader reader, string colName)
        {
            int ord = reader.GetOrdinal(colName);
            if (!reader.IsDBNull(ord)) {
                return Convert.ToInt32(reader[ord]);
            }
            else {
                return null;
            }
        }

        public static long? sReadNullableLong(IDataReader reader, string colName)
        {
            int ord = reader.GetOrdinal(colName);
            if (!reader.IsDBNull(ord)) {
                return Convert.ToInt64(reader[ord]);
            }
            else {
                return null;
            }
        }

        public static string sReadNullableString(IDataReader reader, string colName)
        {
            int ord = reader.GetOrdinal(colName);
            if (!reader.IsDBNull(ord)) {
                return Convert.ToString(reader[ord]);
            }
            else {
                return null;
            }
        }

        public static DateTime? sReadNullableDateTime(IDataReader reader, string colName)
        {
            int ord = reader.GetOrdinal(colName);
            if (!reader.IsDBNull(ord)) {
                return Convert.ToDateTime(reader[ord]);
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// Meant for ExecuteScalar results: both null (no row) and DBNull (NULL value) become null.
        /// </summary>
        public static DateTime? sReadNullableDateTime(object scaler)
        {
            if (scaler != null && !(scaler is DBNull)) {
                return Convert.ToDateTime(scaler);
            }
            else {
                return null;
            }
        }

        public static long? sReadNullableLong(object scaler)
        {
            if (scaler != null && !(scaler is DBNull)) {
                return Convert.ToInt64(scaler);
            }
            else {
                return null;
            }
        }

    }
}
