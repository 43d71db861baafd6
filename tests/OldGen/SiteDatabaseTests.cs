/*
 * Covers the UK site database layer: creating and opening files, and a PanelConfig saved and
 * loaded back. Each test has its own temp folder, removed with its files in Dispose, and the
 * constructor initialises reflection from the bin folder before any database use. scalar runs one
 * SQL statement with positional values and is also called by the transfer tests. xSaveAndLoad
 * writes a configuration to a new file, closes it, reopens it with OpenExisting and loads it under
 * a 30-second limit. The tests show that opening fills in rows the file lacks, and that loading
 * adds inputs, outputs, zone groups and loops that were never saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Lorletor.Panel.ConfigTransfer.UK;
using Lorletor.Utils;
using Database = Lorletor.Panel.ConfigTransfer.UK.Database;
using Xunit;

namespace Dallatia.Tests.OldGen
{
    /// <summary>
    /// The UK site database (007) on the SQL Server Compact stand-in: new files, opening, and a
    /// panel configuration saved and read back.
    /// </summary>
    public class SiteDatabaseTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so no two tests share a folder.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "oldgen-" + Guid.NewGuid().ToString("N"));

        public SiteDatabaseTests()
        {
            Directory.CreateDirectory(mDir);
            Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        internal static object scalar(IDbConnection db, string sql, params object[] values)
        {
            // The ? markers take values in the order they are added; the p0, p1 names only keep
            // the parameters distinct, as the differently named parameters in the first test also
            // show.
            using (IDbCommand cmd = Database.createCommand(sql, db)) {
                for (int i = 0; i < values.Length; i++) {
                    Database.addParameter(cmd, "p" + i, values[i]);
                }
                // ExecuteScalar gives the first column of the first row, or null when the
                // statement returns no rows, as an INSERT does.
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void CreateNewThenOpenExistingAppliesSchemaAndCreatesMissingRows()
        {
            string path = Path.Combine(mDir, "site.sdf");
            using (IDbConnection db = Database.CreateNew(path, false)) {
                // A new file already holds one site row.
                Assert.Equal("New Site", scalar(db, "SELECT Name FROM tblSite"));
                // Convert.ToInt64 makes the check independent of the column's integer width.
                Assert.Equal(35L, Convert.ToInt64(scalar(db, "SELECT version FROM schemaVersion WHERE name = ?", "UKSite")));
                // A panel row at address 1 for site 1 gives OpenExisting a panel whose missing
                // rows it can add.
                using (IDbCommand cmd = Database.createCommand("INSERT INTO tblPanel(SiteID, PanelTypeID, Name, Address) VALUES(?, ?, ?, ?)", db)) {
                    Database.addParameter(cmd, "site", 1);
                    Database.addParameter(cmd, "type", 1);
                    Database.addParameter(cmd, "name", "Main");
                    Database.addParameter(cmd, "addr", 1);
                    cmd.ExecuteNonQuery();
                }
            }

            // Opening twice: the first open adds what is missing, the second finds nothing to add.
            for (int open = 0; open < 2; open++) {
                using (IDbConnection db = Database.OpenExisting(path, false, false)) {
                    // There are 250 zone groups, each holding one zone of panel address 0 whose
                    // number equals the group's own Number; equal counts on both passes show that
                    // the second open added no duplicates.
                    Assert.Equal(250L, Convert.ToInt64(scalar(db, "SELECT COUNT(*) FROM tblZoneGroups")));
                    Assert.Equal(250L, Convert.ToInt64(scalar(db,
                        "SELECT COUNT(*) FROM tblZoneGroups zg, tblZoneGroupZones z WHERE z.ZoneGroupID = zg.ZoneGroupID AND z.ZoneNumber = zg.Number AND z.PanelAddress = 0")));
                    // Device IDs 64 to 95 inclusive make 32 rows, and all must be present.
                    Assert.Equal(32L, Convert.ToInt64(scalar(db, "SELECT COUNT(*) FROM tblDevice WHERE DeviceID BETWEEN 64 AND 95")));
                    Assert.Equal("Gas Ext Slave Device #70", scalar(db, "SELECT Name FROM tblDevice WHERE DeviceID = ?", 70));
                    // Device 64 must have 9 supported-device rows.
                    Assert.Equal(9L, Convert.ToInt64(scalar(db, "SELECT COUNT(*) FROM tblSupportedDevice WHERE DeviceID = ?", 64)));
                }
            }
        }

        [Fact]
        public void OpenExistingOnMissingFileThrowsFileNotFound()
        {
            // With the second argument true, a file that does not exist is reported as
            // FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => Database.OpenExisting(Path.Combine(mDir, "none.sdf"), true, false));
        }

        /// <summary>
        /// Saves the panel to a new database and loads it back (padded as a repeater's target when
        /// asked); a load that does not end within 30 seconds fails.
        /// </summary>
        private PanelConfig xSaveAndLoad(PanelConfig pc, bool targetIsRepeater)
        {
            // Every call within one test uses the same panel.sdf path; each test calls this once.
            string path = Path.Combine(mDir, "panel.sdf");
            int pid;
            // The creating connection is closed before reopening, so the load goes through
            // OpenExisting and its fill-ins.
            using (IDbConnection db = Database.CreateNew(path, false)) {
                pid = pc.SaveToDatabase(db);
            }

            PanelConfig back = new PanelConfig();
            using (IDbConnection db = Database.OpenExisting(path, false, false)) {
                // Wait returns false after 30 seconds and the assertion fails, while the task
                // itself keeps running; an exception inside the load surfaces from Wait as an
                // AggregateException.
                Assert.True(Task.Run(() => back.LoadFromDatabase(db, pid, targetIsRepeater)).Wait(TimeSpan.FromSeconds(30)));
            }
            return back;
        }

        [Fact]
        public void PanelConfigSurvivesSaveAndLoad()
        {
            PanelConfig pc = new PanelConfig();
            pc.panel = new PanelConfig.Panel { Address = 1, Name = "Main", PanelTypeID = 1, DayStart = TimeSpan.FromHours(7), NightStart = TimeSpan.FromHours(19) };
            pc.Zones[1] = new PanelConfig.Zone { Number = 1, Name = "Lobby" };
            // Zone 2 is saved with a blank name and is expected back named from its number.
            pc.Zones[2] = new PanelConfig.Zone { Number = 2, Name = "" };
            PanelConfig.Loop loop = new PanelConfig.Loop(pc.panel) { Number = 1, Devices = new Dictionary<byte, PanelConfig.Device>() };
            pc.panel.Loops[1] = loop;

            // A sounder keeps its tone in bits 4 to 6 of Data.
            PanelConfig.Device sounder = new PanelConfig.Device { Address = 3, Zone = 1, Type = 8, Data = 5 | (2 << 4), Text = "Hall sounder", Loop = loop };
            PanelConfig.Device.Output output = new PanelConfig.Device.Output { Address = 3, Loop = 1, SubAddress = 1 };
            PanelConfig.Device.Output.Stage stage = new PanelConfig.Device.Output.Stage {
                Pulsing = true, DoubleKnock = true, DelayDurationNonZero = true, DelayDuration = 4,
                ListType = PanelConfig.Device.Output.AddressListType.Zones, OnDuration = 3, OffDuration = 2 };
            stage.Addresses.AddRange(new byte[] { 1, 2 });
            output.Stages.Add(stage);
            sounder.Outputs[1] = output;
            loop.Devices[3] = sounder;

            // An I/O unit with one of its three inputs set: the database fills in the others.
            PanelConfig.Device io = new PanelConfig.Device { Address = 7, Zone = 2, Type = 11, Data = 9, Text = "Doors", Loop = loop, RFSerial = 0x1234, SourceAddress = 5 };
            // The input isolates address 3, the sounder above, and its DayNight flag must survive.
            PanelConfig.Device.Input input = new PanelConfig.Device.Input { Address = 7, Loop = 1, SubAddress = 1, Trigger = PanelConfig.TriggerType.IsolateAddresses, DayNight = true };
            input.IsolateList.Add(3);
            io.Inputs[1] = input;
            loop.Devices[7] = io;

            PanelConfig.Panel.PanelOutput fpe = new PanelConfig.Panel.PanelOutput { ID = PanelConfig.Panel.OutputTypeID.FPE, ListType = PanelConfig.Panel.PanelOutput.PanelAddressListType.Zones };
            fpe.Addresses.Add(new PanelConfig.Panel.PanelAddress { Address = 2, Loop = 0 });
            pc.panel.Outputs[fpe.ID] = fpe;
            PanelConfig.ZoneGroup group = new PanelConfig.ZoneGroup { Number = 1 };
            group.Entries.Add(new PanelConfig.ZoneGroup.Entry { PanelAddress = 0, ZoneNumber = 1 });
            group.Entries.Add(new PanelConfig.ZoneGroup.Entry { PanelAddress = 0, ZoneNumber = 2 });
            pc.panel.ZoneGroups[0] = group;
            // Integrated fan controller 0 has only input 2, aimed at panel 1, loop 1, address 7
            // (the I/O unit); no confirm address is set, and it must stay null.
            PanelConfig.Panel.IntegratedFanController ifc = new PanelConfig.Panel.IntegratedFanController { Index = 0 };
            ifc.IFCInputs[2] = new PanelConfig.Panel.IntegratedFanController.IntegratedFanControllerInput { Index = 2, Label = "Car park fan", TargetPanel = 1, TargetLoop = 1, TargetAddr = 7 };
            pc.panel.IFCs[0] = ifc;

            PanelConfig back = xSaveAndLoad(pc, false);

            Assert.Equal("Main", back.panel.Name);
            Assert.Equal(TimeSpan.FromHours(7), back.panel.DayStart);
            Assert.Equal("Lobby", back.Zones[1].Name);
            Assert.Equal("Zone 2", back.Zones[2].Name);

            PanelConfig.Device s = back.panel.Loops[1].Devices[3];
            Assert.Equal("Hall sounder", s.Text);
            Assert.Equal(sounder.Data, s.Data);
            // Upload2Panel was never set, yet it comes back true.
            Assert.True(s.Upload2Panel);
            PanelConfig.Device.Output.Stage st = Assert.Single(s.Outputs[1].Stages);
            Assert.True(st.Pulsing && st.DoubleKnock);
            Assert.Equal(4, st.DelayDuration);
            Assert.Equal(PanelConfig.Device.Output.AddressListType.Zones, st.ListType);
            Assert.Equal(new byte[] { 1, 2 }, st.Addresses.ToArray());
            Assert.Equal(3, st.OnDuration);
            Assert.Equal(2, st.OffDuration);

            PanelConfig.Device d = back.panel.Loops[1].Devices[7];
            Assert.Equal(9, d.Data);
            Assert.Equal(0x1234, d.RFSerial);
            Assert.Equal((byte?)5, d.SourceAddress);
            Assert.Equal(PanelConfig.TriggerType.IsolateAddresses, d.Inputs[1].Trigger);
            Assert.True(d.Inputs[1].DayNight);
            Assert.Equal(new byte[] { 3 }, d.Inputs[1].IsolateList.ToArray());
            // The unset inputs and outputs were added on load, giving three of each; the added
            // output 2 has a single stage with a Global list.
            Assert.Equal(3, d.Inputs.Count);
            Assert.Equal(3, d.Outputs.Count);
            Assert.Equal(PanelConfig.Device.Output.AddressListType.Global, Assert.Single(d.Outputs[2].Stages).ListType);

            PanelConfig.Panel.PanelOutput po = back.panel.Outputs[PanelConfig.Panel.OutputTypeID.FPE];
            Assert.Equal(PanelConfig.Panel.PanelOutput.PanelAddressListType.Zones, po.ListType);
            Assert.Equal(2, Assert.Single(po.Addresses).Address);
            // Group key 0 keeps both saved zones; key 1 is a group the database added, holding
            // only zone 2, as the per-group zone rows checked in the first test predict.
            Assert.Equal(2, back.panel.ZoneGroups[0].Entries.Count);
            Assert.Equal(2, Assert.Single(back.panel.ZoneGroups[1].Entries).ZoneNumber);
            // Assert.Single returns the only dictionary entry, and Value is the input itself.
            PanelConfig.Panel.IntegratedFanController.IntegratedFanControllerInput fan = Assert.Single(back.panel.IFCs[0].IFCInputs).Value;
            Assert.Equal("Car park fan", fan.Label);
            Assert.Equal((byte?)7, fan.TargetAddr);
            Assert.Null(fan.ConfirmAddr);
        }

        [Fact]
        public void RepeaterLoadFillsTheMissingLoopNumbers()
        {
            PanelConfig pc = new PanelConfig();
            pc.panel = new PanelConfig.Panel { Address = 1, Name = "Main", PanelTypeID = 1 };
            // Only loops 1 and 3 are saved.
            foreach (byte number in new byte[] { 1, 3 }) {
                pc.panel.Loops[number] = new PanelConfig.Loop(pc.panel) { Number = number, Devices = new Dictionary<byte, PanelConfig.Device>() };
            }

            PanelConfig back = xSaveAndLoad(pc, true);
            // Loaded as a repeater's target, the panel also gets loops 2 and 4; the keys are
            // sorted because dictionary order is not assured.
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, back.panel.Loops.Keys.OrderBy(n => n).ToArray());
        }
    }
}
