/*
 * Stores panel configuration in SQL Server Compact (.sdf) files: it creates new databases, opens
 * existing ones and converts older Access (.mdb) files by copying their tables into a fresh .sdf
 * file. OpenExisting is the main path: an .mdb path, or a file that will not open, is converted
 * first, the connection then gets the schema changes held in the DbSchemas resources, and
 * createMissingData adds any missing zone groups and devices in one transaction. Conversion copies
 * table by table through copyTableData, which keeps each row's old identity value by reseeding the
 * identity column before each insert. getLastUsedID must run on the same connection directly after
 * the insert whose key it reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Data.SqlServerCe;
using Microsoft.Win32;
using Lorletor.Panel.ConfigTransfer.UK.Properties;
using Lorletor.Utils;
using System.Windows.Forms;

namespace Lorletor.Panel.ConfigTransfer.UK
{
    public class Database
    {
        public static int getLastUsedID(IDbConnection db, IDbTransaction tx)
        {
            return Convert.ToInt32(createCommand("SELECT @@IDENTITY", db, tx).ExecuteScalar());
        }

        #region Connection factory/utility methods
        /// <summary>
        /// Builds a command on db and attaches tx, because commands issued inside
        /// createMissingData's transaction must carry it. The caller owns and disposes the returned
        /// command.
        /// </summary>
        public static IDbCommand createCommand(string sql, IDbConnection db, IDbTransaction tx)
        {
            IDbCommand ret = db.CreateCommand();
            ret.Transaction = tx;
            ret.CommandText = sql;
            return ret;
        }

        public static IDbCommand createCommand(string sql, IDbConnection db)
        {
            return createCommand(sql, db, null);
        }

        /// <summary>
        /// An .mdb extension sends OpenExisting into the Access conversion, and the converted copy
        /// is written beside the original with the .sdf extension.
        /// </summary>
        const string MDB = ".mdb";
        const string SDF = ".sdf";

        
        /// <summary>
        /// Callers add values in the same order as the ? placeholders in their SQL.
        /// </summary>
        public static void addParameter(IDbCommand cmd, string name, object value)
        {
            IDataParameter para = cmd.CreateParameter();
            para.ParameterName = name;
            para.Value = value;
            cmd.Parameters.Add(para);
        }
        #endregion

        /// <summary>
        /// Creates the file at p, replacing an existing one when overwrite is set. It applies the
        /// DbSchemas changes with updates allowed and future-version reading refused, then adds one
        /// tblSite row named DbSchemas.DefaultSiteName. The returned open connection belongs to the
        /// caller.
        /// </summary>
        public static IDbConnection CreateNew(string p, bool overwrite)
        {
            IDbConnection connection = createNewInternal(p, overwrite);
            applySchemaChanges(connection, true, false);
            using (IDbCommand c = connection.CreateCommand())
            {
                c.CommandText = "INSERT INTO tblSite(Name) VALUES(?)";
                addParameter(c, "site", Lorletor.Panel.ConfigTransfer.UK.Properties.DbSchemas.DefaultSiteName);
                c.ExecuteNonQuery();
            }
            return connection;
        }

        /// <summary>
        /// Returns an open connection after schema changes and createMissingData have run. p is a
        /// local copy: after a conversion the connection is on the new .sdf file, not on the path
        /// the caller passed. A missing file gives FileNotFoundException, and a file that neither
        /// opens nor converts rethrows the first SqlCeException.
        /// </summary>
        public static IDbConnection OpenExisting(string p, bool allowSchemaUpdates, bool allowFutureReading)
        {
            bool mdbUpgraded = false;
            // After a successful conversion p names the .sdf copy, so connect below opens that
            // copy.
            if (p.ToString().EndsWith(MDB))
            {
                try
                {
                    // The Jet 4.0 provider is tried first. Any failure retries with the ACE 12.0
                    // provider, and a failure there propagates to the caller.
                    upgradeOldMDB(ref p, false);
                }
                catch
                {
                    upgradeOldMDB(ref p, true);
                }
                mdbUpgraded = true;
            }
            IDbConnection conn;
            try
            {
                conn = connect(p);
            }
            catch (SqlCeException e)
            {
                // A failed open is retried as a conversion only when the file exists. This also
                // covers Access files whose name does not end in .mdb.
                if (!File.Exists(p))
                {
                    throw new FileNotFoundException();
                }
                try
                {
                    try
                    {
                        upgradeOldMDB(ref p, false);
                    }
                    catch
                    {
                        upgradeOldMDB(ref p, true);
                    }
                    mdbUpgraded = true;
                    conn = connect(p);
                }
                catch
                {
                    // Conversion errors are discarded here in favour of the SqlCeException from
                    // the first open attempt.
                    throw e;
                }
            }

            // A converted file always gets schema updates, even when the caller disallowed them,
            // because the copy was built with only schema change 0 applied.
            applySchemaChanges(conn, allowSchemaUpdates || mdbUpgraded, allowFutureReading);
            // Runs on every open, so files that lack the zone groups or devices get them added.
            createMissingData(conn);

            return conn;
        }

        #region Basic connection management methods
        private static System.Data.Common.DbConnectionStringBuilder connStr(string path)
        {
            // The plain builder gives the same "Data Source=..." string and, unlike the OLE DB one,
            // also exists under Mono.
            System.Data.Common.DbConnectionStringBuilder csb = new System.Data.Common.DbConnectionStringBuilder();
            csb["Data Source"] = path;
            return csb;
        }

        /// <summary>
        /// With overwrite false, an existing file at p is left in place and the create is still
        /// attempted. On success it returns an open connection to the new, empty database.
        /// </summary>
        private static IDbConnection createNewInternal(string p,bool overwrite)
        {
            if (overwrite && File.Exists(p)) { File.Delete(p); }

            using (SqlCeEngine e = new SqlCeEngine(connStr(p).ConnectionString))
            {
                e.CreateDatabase();
            }

            return connect(p);
        }

        private static IDbConnection connect(string p)
        {
            // A file in an older SQL Server Compact format raises
            // SqlCeInvalidDatabaseFormatException on Open. The file is then upgraded in place with
            // SqlCeEngine.Upgrade and opened again, so a successful return can mean the file on
            // disk was rewritten.
            SqlCeConnection db = new SqlCeConnection(connStr(p).ConnectionString);
            try
            {
                db.Open();
            }
            catch (SqlCeInvalidDatabaseFormatException)
            {
                using (SqlCeEngine e = new SqlCeEngine(connStr(p).ConnectionString))
                {
                    e.Upgrade();
                }
                db.Open();
            }
            return db;
        }
        /// <summary>
        /// Copies an Access database into a new .sdf file with the same base name, overwriting any
        /// .sdf of that name, and on success points p at the new file. useNew selects the ACE
        /// provider instead of Jet. If any step fails, p keeps the old path and the exception
        /// propagates.
        /// </summary>
        private static void upgradeOldMDB(ref string p, bool useNew)
        {
            string o = p;
            string n = Path.ChangeExtension(o, SDF);
            string cs;
            if (useNew)
            {
                cs = new OleDbConnectionStringBuilder()
                {
                    Provider = "Microsoft.ACE.OLEDB.12.0",
                    DataSource = o
                }.ConnectionString;
            }
            else
            {
                cs = new OleDbConnectionStringBuilder()
                {
                    Provider = "Microsoft.Jet.OLEDB.4.0",
                    DataSource = o
                }.ConnectionString;
            }

            using (IDbConnection old = new OleDbConnection(cs))
            {
                old.Open();
                using (IDbConnection newCon = createNewInternal(n, true))
                {
                    // Only schema change 0 is applied before copying. OpenExisting applies the
                    // later changes afterwards through applySchemaChanges.
                    applySchemaChange(newCon, 0, true, "");
                    List<string> preSql = new List<string>(), postSql = new List<string>();
                    // This temporary unique index makes duplicate (ZonedDeviceStageID,
                    // AddressZonePanel) pairs fail on insert. tblAllocatedDeviceList is copied
                    // with ignoreBadRows, so such rows are dropped instead of aborting the
                    // conversion.
                    preSql.Add(@"CREATE UNIQUE INDEX idx_stageallocation710_1 ON
                                     tblAllocatedDeviceList(ZonedDeviceStageID, AddressZonePanel);");
                    postSql.Add("DROP INDEX tblAllocatedDeviceList.idx_stageallocation710_1;");
                    // After copying, the index is dropped. Stages that are neither continuous nor
                    // pulsing, have the Address, Zone or Panel flag set, and have no allocated
                    // devices become continuous global stages with those three flags cleared.
                    postSql.Add(@"update tblzoneddevicestages
                          set Continuous = 1, Address = 0, Zone = 0, Panel = 0, Global = 1
                          where zoneddevicestageid in(
                            select s.zoneddevicestageid
                            from tblzoneddevicestages s
                            left outer join tblallocateddevicelist al on
                                            s.zoneddevicestageid = al.zoneddevicestageid
                            where s.Continuous = 0 and s.Pulsing = 0 and
                                 (s.Address = 1 OR s.Zone = 1 OR s.Panel = 1)
                            group by s.zoneddevicestageid
                            having count(al.allocateddevicelistid) = 0)");
                    foreach (string sql in preSql)
                    {
                        using (IDbCommand c = Lorletor.Utils.Database.CreateCommand(sql, newCon))
                        {
                            c.ExecuteNonQuery();
                        }
                    }
                    // Tables are copied in this order and each keeps its old identity values, so
                    // IDs stored in later tables still point at the right rows. Each call
                    // overwrites map.
                    Dictionary<int, int> map;
                    copyTableData(old, newCon, "tblSite", "siteid", false, out map);
                    copyTableData(old, newCon, "tblPanel", "panelid", false, out map);
                    copyTableData(old, newCon, "tblLoop", "loopid", false, out map);
                    copyTableData(old, newCon, "tblZone", "zoneid", false, out map);
                    copyTableData(old, newCon, "tblZonedDevice", "zoneddeviceid", false, out map);
                    copyTableData(old, newCon, "tblDeviceOutputs", "deviceoutputid", false, out map);
                    copyTableData(old, newCon, "tblZonedDeviceInputs", "zoneddeviceinputid", false, out map);
                    copyTableData(old, newCon, "tblIsolateZoneDevice", "id", false, out map);
                    copyTableData(old, newCon, "tblZonedDeviceStages", "zoneddevicestageid", false, out map);
                    copyTableData(old, newCon, "tblAllocatedDeviceList", "allocateddevicelistid", true, out map);
                    copyTableData(old, newCon, "tblPanelOutputs", "paneloutputid", false, out map);
                    copyTableData(old, newCon, "tblAllocatedPanelOutputList", "allocatedpaneloutputlistid", false, out map);
                    copyTableData(old, newCon, "tblPanelInputs", "panelinputid", false, out map);
                    copyTableData(old, newCon, "tblTone", "soundertoneid", false, out map);
                    foreach (string sql in postSql)
                    {
                        using (IDbCommand c = Lorletor.Utils.Database.CreateCommand(sql, newCon))
                        {
                            c.ExecuteNonQuery();
                        }
                    }
                    p = n;
                    return;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the table's column names in lower case, so names that differ only in case
        /// between the old and new databases still match.
        /// </summary>
        private static List<string> columns(IDbConnection db, string table)
        {
            List<string> r = new List<string>();
            using (IDbCommand c = db.CreateCommand())
            {
                // The always-false condition returns no rows but still gives the reader the column
                // list.
                c.CommandText = string.Format("SELECT * FROM {0} WHERE 1=0", table);
                using (IDataReader rs = c.ExecuteReader())
                {
                    for(int i=0;i<rs.FieldCount;i++)
                    {
                        r.Add(rs.GetName(i).ToLower());
                    }
                }
            }
            return r;
        }
        private static string quote(string q)
        {
            // Brackets keep column names that are reserved words or contain spaces valid in the
            // generated SQL.
            return string.Format("[{0}]", q);
        }
        /// <summary>
        /// Copies every row of table from oldDB to newDB using only the columns both sides share,
        /// and fills idMap with an old-ID-to-new-ID pair for each inserted row. With ignoreBadRows
        /// a failed insert is skipped and gets no map entry; without it the first failure aborts
        /// the copy. The identity column must exist in both tables.
        /// </summary>
        private static void copyTableData(IDbConnection oldDB, IDbConnection newDB, string table, string identity, bool ignoreBadRows, out Dictionary<int, int> idMap)
        {
            idMap = new Dictionary<int, int>();
            List<string> oldCols = columns(oldDB, table), newCols = columns(newDB, table);
            List<string> intersection = oldCols.FindAll(newCols.Contains);
            using (IDbCommand oldCmd = oldDB.CreateCommand())
            using (IDbCommand newCmd = newDB.CreateCommand())
            {
                // Rows are read in ascending identity order, so each reseed below starts from the
                // current row's ID.
                oldCmd.CommandText = string.Format("SELECT {0} FROM {1} ORDER BY {2}", string.Join(", ", intersection.ConvertAll(quote).ToArray()), table, identity);
                using (IDataReader rdr = oldCmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        int id = Convert.ToInt32(rdr[identity]);
                        using (IDbCommand insertCmd = newDB.CreateCommand())
                        {
                            // The identity column is selected but never inserted, because its
                            // value comes from the reseed. Removing it again on later rows changes
                            // nothing.
                            intersection.Remove(identity);
                            // Builds one ? per inserted column. For three columns, Insert gives ",
                            // ?, ?, ?" and Remove(0, 2) drops the leading ", ", leaving "?, ?, ?".
                            insertCmd.CommandText = string.Format("INSERT INTO {0}({1}) VALUES({2})", table, string.Join(", ", intersection.ConvertAll(quote).ToArray()), new StringBuilder().Insert(0, ", ?", intersection.Count).Remove(0, 2).ToString());
                            // Reseeds the new table's identity column at this row's old ID, so the
                            // insert that follows receives that same ID. This command runs outside
                            // any transaction.
                            newCmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN {1} IDENTITY({2}, 1)", table, identity, rdr[identity]);
                            newCmd.ExecuteNonQuery();
                            insertCmd.Parameters.Clear();
                            foreach (String col in intersection)
                            {
                                // Nulls, and values that are empty or only whitespace after
                                // ToString, are both stored as NULL.
                                if (rdr.IsDBNull(rdr.GetOrdinal(col)) || rdr[col].ToString().Trim().Length == 0)
                                {
                                    addParameter(insertCmd, col, DBNull.Value);
                                }
                                else
                                {
                                    addParameter(insertCmd, col, rdr[col]);
                                }
                            }
                            bool success = false;
                            if (ignoreBadRows)
                            {
                                try
                                {
                                    insertCmd.ExecuteNonQuery();
                                    success = true;
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                insertCmd.ExecuteNonQuery();
                                success = true;
                            }
                            if (success)
                            {
                                // The ID read back from @@IDENTITY is recorded as the new ID for
                                // the old one.
                                idMap[id] = Lorletor.Utils.Database.GetLastUsedID(newDB);
                            }
                        }
                    }
                    return;
                }
            }
        }

        #region Schema management methods
        private static void applySchemaChanges(IDbConnection db, bool allowSchemaUpdates, bool allowFutureReading)
        {
            // Passes int.MaxValue as the highest version and the DbSchemas resources as the source
            // of the changes.
            Lorletor.Utils.Database.ApplySchemaChanges(db, allowSchemaUpdates, allowFutureReading, null, int.MaxValue, DbSchemas.ResourceManager);
        }

        private static void applySchemaChange(IDbConnection db, int v, bool allowSchemaUpdates, string appversion)
        {
            // Applies the single schema change numbered v. upgradeOldMDB calls it with version 0
            // and an empty application version.
            Lorletor.Utils.Database.ApplySchemaChange(db, v, allowSchemaUpdates, appversion, DbSchemas.ResourceManager);
        }
        #endregion

        /// <summary>
        /// Both fills run in one transaction. Any exception rolls back what either step inserted
        /// and is rethrown, so a failure leaves no partial rows from either step.
        /// </summary>
        private static void createMissingData(IDbConnection db)
        {
            IDbTransaction tx = db.BeginTransaction();
            try
            {
                createZoneGroupsIfReq(db, tx);
                updateGasExtDevices(db, tx);
                tx.Commit();
            }
            catch
            {
                tx.Rollback();
                throw;
            }
        }

        /// <summary>
        /// For every panel, creates each of the 250 zone groups that is not defined yet,
        /// together with a zone entry for the new group.
        /// </summary>
        private static void createZoneGroupsIfReq(IDbConnection db, IDbTransaction tx)
        {
            // All panels are read first, so this reader is closed before the per-panel queries and
            // inserts run on the same connection.
            List<IDAndAddress> panels = new List<IDAndAddress>();
            using (IDbCommand cmd = createCommand(@"SELECT PanelID, Address
				  FROM tblPanel p", db, tx))
            {
                using (IDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        panels.Add(new IDAndAddress(Convert.ToInt32(rdr["PanelID"]), Convert.ToInt32(rdr["Address"])));
                    }
                }
            }
            using (IDbCommand qryZgCmd = createCommand(@"SELECT zg.ZoneGroupID, zg.Number
				      FROM tblZoneGroups zg
                      INNER JOIN tblPanel p on zg.PanelID = p.PanelID
                      WHERE p.PanelID = ?", db, tx))
            {
                foreach (IDAndAddress item in panels)
                {
                    // There is one slot per zone group number, 1 to 250. A slot still null after
                    // the query marks a group missing for this panel.
                    int?[] zgids = new int?[250];
                    for (int i = 0; i < zgids.Length; i++)
                    {
                        zgids[i] = null;
                    }

                    qryZgCmd.Parameters.Clear();
                    addParameter(qryZgCmd, "id", item.ID);
                    using (IDataReader rdr = qryZgCmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            // Number is stored 1-based, so group 1 lands in slot 0. Numbers above
                            // 250 are ignored.
                            int number = Convert.ToByte(rdr["Number"]) - 1;
                            if (number < zgids.Length)
                            {
                                zgids[number] = Convert.ToInt32(rdr["ZoneGroupID"]);
                            }
                        }
                    }

                    using (IDbCommand zgCmd = createCommand(
                        @"INSERT INTO tblZoneGroups(PanelID, Number)
				        VALUES(?, ?)", db, tx))
                    using (IDbCommand zgzCmd = createCommand(
                        @"INSERT INTO tblZoneGroupZones(ZoneGroupID, PanelAddress, ZoneNumber)
					        VALUES(?, ?, ?)", db, tx))
                    {
                        // Example: a panel that already has groups 1 and 3 gets groups 2 and 4 to
                        // 250 inserted, 248 in all, each with one zone row.
                        for (int i = 0; i < zgids.Length; i++)
                        {
                            if (zgids[i] == null)
                            {
                                int number = i + 1;
                                addParameter(zgCmd, "panelID", item.ID);
                                addParameter(zgCmd, "number", number);
                                zgCmd.ExecuteNonQuery();
                                zgCmd.Parameters.Clear();

                                // The new group's ID is read straight after its insert, inside the
                                // same transaction. It becomes the key of its zone row, which uses
                                // panel address 0 and a zone number equal to the group number.
                                int zgid = getLastUsedID(db, tx);
                                addParameter(zgzCmd, "gid", zgid);
                                addParameter(zgzCmd, "paneladdress", 0);
                                addParameter(zgzCmd, "zonenumber", number);
                                zgzCmd.ExecuteNonQuery();
                                zgzCmd.Parameters.Clear();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes sure every device ID from 0x40 to 0x5F exists in tblDevice. Each missing ID is
        /// added with its default type name and registered in tblSupportedDevice once per line
        /// type. IDs already present are left untouched, so repeated opens add nothing new.
        /// </summary>
        private static void updateGasExtDevices(IDbConnection db, IDbTransaction tx)
        {
            List<int> devs = new List<int>();
            using (IDbCommand cmd = createCommand("SELECT DeviceID FROM tblDevice WHERE DeviceID >= ? AND DeviceID <= ?", db, tx))
            {
                addParameter(cmd, "didlower", (byte)0x40);
                addParameter(cmd, "didupper", (byte)0x5F);
                using (IDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        devs.Add(rdr.GetInt32(0));
                    }
                }
            }
            using (IDbCommand dCmd = createCommand("INSERT INTO tblDevice(DeviceID, Name, IO) VALUES(?, ?, 0)", db, tx))
            using (IDbCommand sdCmd = createCommand(
                @"INSERT INTO tblSupportedDevice(PanelTypeID, DeviceID, DeviceType, ImageIndex, HasDC, DCDefault, Family,
                                                     IsSounder, MaxInputs, MaxOutputs, FixedIoQty)
                      VALUES(?,?,?,?,0,0,0,0,0,0,1)", db, tx))
            {
                // Each value becomes the PanelTypeID of one tblSupportedDevice row, so every added
                // device gets nine rows.
                byte[] line_types = new byte[]
                {
                    1,
                    5,
                    6,
                    7,
                    8,
                    9,
                    10,
                    11,
                    12,
                };
                for (byte d = 0x40; d <= 0x5F; d++)
                {
                    if (devs.Contains(d)) { continue; }
                    dCmd.Parameters.Clear();
                    addParameter(dCmd, "did", d);
                    // The name comes from the default FireDevice built for this ID.
                    addParameter(dCmd, "name", Device.CreateDefault( d, typeof( FireDevice ) ).DeviceTypeName);
                    dCmd.ExecuteNonQuery();
                    foreach (byte lt in line_types)
                    {
                        sdCmd.Parameters.Clear();
                        // Values are added in placeholder order: the line type as PanelTypeID,
                        // then the device ID for DeviceID, DeviceType and ImageIndex.
                        addParameter(sdCmd, "did", lt);
                        addParameter(sdCmd, "did1", d);
                        addParameter(sdCmd, "did2", d);
                        addParameter(sdCmd, "did3", d);
                        sdCmd.ExecuteNonQuery();
                    }
                }
            }
        }

        // This is a small helper class to store a panelID and its address for iteration
        private class IDAndAddress
        {
            public int ID, Address;
            public IDAndAddress(int id, int address)
            {
                ID = id;
                Address = address;
            }
        }
    }
}
