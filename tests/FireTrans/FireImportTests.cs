/*
 * Builds a small database in the older UK tool's format in a per-test folder, fills one site,
 * panel, loop, zone and device through parameterised SQL, then runs FireImport's private readers
 * by reflection on a site the test supplies and checks what they wrote into it. Each test instance
 * creates its folder in the constructor, and Dispose deletes it with the database inside. The test
 * sets the site first, then opens the file, then calls the readers. The connection the import
 * opened is closed in a finally block, even when a reader throws.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using Dallatia.Tests.Config;
using Lorletor.Devices.Fire;
using Lorletor.Panels.FireAll;
using Lorletor.SI.FireFileImport;
using Lorletor.Utils;
using Xunit;
using Database = Lorletor.Panel.ConfigTransfer.UK.Database;
using S = Lorletor.SI.Config.SISettings;

namespace Dallatia.Tests.FireTrans
{
    /// <summary>
    /// Import of a site database of the older UK configuration tool (015), made here by 007's
    /// Database.CreateNew on the SQL Server Compact stand-in. FireImport.Import makes a FireSite,
    /// whose FloorView cannot load under Mono, so the test gives the import a site made without
    /// that constructor and runs its readers (open, site details, panels) on it.
    /// </summary>
    public class FireImportTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives the GUID as 32 hex digits without hyphens, so each instance has a
        /// folder of its own.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "fireimport-" + Guid.NewGuid().ToString("N"));

        public FireImportTests()
        {
            Directory.CreateDirectory(mDir);
            Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        /// <summary>
        /// Values are bound in order as p0, p1 and so on against positional "?" markers, so their
        /// order must match the SQL: in the UPDATE below, "1 High Street" goes to Address1 and "AB1
        /// 2CD" to PostCode.
        /// </summary>
        static void sExec(IDbConnection db, string sql, params object[] values)
        {
            using (IDbCommand cmd = Lorletor.Utils.Database.CreateCommand(sql, db))
            {
                for (int i = 0; i < values.Length; i++)
                    Lorletor.Utils.Database.AddParameter(cmd, "p" + i, values[i]);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A name that matches no non-public instance method makes GetMethod return null, and
        /// Invoke then throws; an exception from the method itself arrives wrapped in
        /// TargetInvocationException.
        /// </summary>
        static object sCall(FireImport import, string method, params object[] args)
        {
            return typeof(FireImport).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(import, args);
        }

        [Fact]
        public void ImportsSitePanelLoopZoneAndDevice()
        {
            string path = Path.Combine(mDir, "site.sdf");
            using (IDbConnection db = Database.CreateNew(path, false))
            {
                // No WHERE clause, so the update applies to every site row CreateNew made; the
                // site name, "New Site", comes from that row.
                sExec(db, "UPDATE tblSite SET Address1 = ?, PostCode = ?", "1 High Street", "AB1 2CD");
                // The foreign keys are all 1, the test relying on 1 being the ID of the first row
                // of each table in a new database; only the time of day of DayStart is checked, as
                // 7:30.
                sExec(db, "INSERT INTO tblPanel(SiteID, PanelTypeID, Name, Address, DayStart, NightStart) VALUES(?, ?, ?, ?, ?, ?)",
                    1, CF3000.TYPEID, "Main", 2, new DateTime(2000, 1, 1, 7, 30, 0), new DateTime(2000, 1, 1, 19, 0, 0));
                sExec(db, "INSERT INTO tblLoop(PanelID, LoopNumber) VALUES(?, ?)", 1, 1);
                sExec(db, "INSERT INTO tblZone(LoopID, Name, Number) VALUES(?, ?, ?)", 1, "Hall", 3);
                sExec(db, "INSERT INTO tblZonedDevice(ZoneID, DeviceID, DeviceText, Address) VALUES(?, ?, ?, ?)", 1, OpticalDetector.TYPEID, "Hall detector", 5);
            }

            var import = new FireImport("Acme", "Planner");
            var site = ConfigTests.sSite();
            // The readers fill this site, so it must be in place before xOpenDB and the readers
            // run.
            typeof(FireImport).GetField("mSite", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(import, site);
            sCall(import, "xOpenDB", path);
            var db2 = (IDbConnection)typeof(FireImport).GetField("mDB", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(import);
            try
            {
                sCall(import, "xReadSiteDetails");
                sCall(import, "xReadPanels");
            }
            finally
            {
                db2.Close();
            }

            // The name joins the two constructor arguments: "Acme" and "Planner" give "Acme
            // Planner site".
            Assert.Equal("Acme Planner site", import.Name);
            Assert.Equal(("New Site", "1 High Street", "AB1 2CD"), (site.Name, site.Address1, site.PostCode));
            var panel = Assert.Single(site.Panels);
            Assert.Equal((CF3000.TYPEID, 2, "Main", new TimeSpan(7, 30, 0)), (panel.TypeID, panel.Address, panel.Text, panel.DayStart));
            Assert.Equal("Hall", panel.FindZone(3).Text);
            var loop = Assert.Single(panel.Loops);
            var device = Assert.Single(loop.Devices);
            // ZoneNumber 3 is the zone row's Number, reached through ZoneID 1, not that row's ID.
            Assert.Equal((5, 3, "Hall detector", OpticalDetector.TYPEID), (device.Address, device.ZoneNumber, device.Text, device.TypeID));
        }
    }
}
