/*
 * Checks the older UK panel transfers end to end: each test prepares data on the PC side, passes
 * the transfer to mSim.Run together with the command for the panel end, and compares the single
 * line that comes back with values the test derives from its own data. Configuration tests first
 * build a small site with sSite, which writes it to a fresh site database in this instance's temp
 * folder and reads it back, so what is sent is the database form. sDump turns configurations into
 * text by reflection so that sent and downloaded trees compare as strings. sSet counts the light
 * pixels that the logo tests expect to be reported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Dallatia.Tests.FireTrans;
using Lorletor.Panel.ConfigTransfer.UK;
using Lorletor.Panel.ConfigTransfer.UK.FanCtrlr;
using Lorletor.Panel.UK.Firmware;
using Lorletor.Utils;
using Xunit;
using Database = Lorletor.Panel.ConfigTransfer.UK.Database;

namespace Dallatia.Tests.OldGen
{
    /// <summary>
    /// The older UK panel transfers (007) against the panel stand-in: the configuration sent and
    /// downloaded back, the display logos, the loop fan controller and the firmware.
    /// </summary>
    public class PanelTransferTests : IClassFixture<PanelSimFixture>, IDisposable
    {
        /// <summary>
        /// xUnit makes one PanelSimFixture for the class and hands the same instance to every
        /// test's constructor, so all tests here talk to one fixture through mSim.PcPort.
        /// </summary>
        private readonly PanelSimFixture mSim;
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own folder; the
        /// "N" format writes the GUID as 32 hex digits without dashes.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "oldgen-" + Guid.NewGuid().ToString("N"));

        public PanelTransferTests(PanelSimFixture sim)
        {
            mSim = sim;
            // The folder must exist before Database.CreateNew places site.sdf inside it.
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            // The delete is recursive, so the site.sdf files the tests created go with the folder.
            Directory.Delete(mDir, true);
        }

        /// <summary>
        /// A small site, saved to a new site database and loaded back as the program does before a
        /// send: 3 zones, 2 loops, 5 devices, an I/O unit with an isolating input and a zone output,
        /// a panel output and a zone group of two zones.
        /// </summary>
        static PanelConfig sSite(IDbConnection db)
        {
            var pc = new PanelConfig();
            pc.panel = new PanelConfig.Panel { Address = 1, Name = "Main", PanelTypeID = 1, DayStart = TimeSpan.FromHours(7), NightStart = TimeSpan.FromHours(19) };
            pc.Zones[1] = new PanelConfig.Zone { Number = 1, Name = "Lobby" };
            pc.Zones[2] = new PanelConfig.Zone { Number = 2, Name = "Stairs" };
            pc.Zones[3] = new PanelConfig.Zone { Number = 3, Name = "Plant room" };
            // Devices is given a dictionary here because add writes into it directly.
            PanelConfig.Loop l1 = new PanelConfig.Loop(pc.panel) { Number = 1, Devices = new Dictionary<byte, PanelConfig.Device>() };
            PanelConfig.Loop l2 = new PanelConfig.Loop(pc.panel) { Number = 2, Devices = new Dictionary<byte, PanelConfig.Device>() };
            pc.panel.Loops[1] = l1;
            pc.panel.Loops[2] = l2;
            // add stores a device under its address in the loop's Devices and points the device
            // back at that loop.
            Action<PanelConfig.Loop, byte, byte, byte, string> add = (l, address, zone, type, text) =>
                l.Devices[address] = new PanelConfig.Device { Address = address, Zone = zone, Type = type, Text = text, Loop = l };
            add(l1, 1, 1, 1, "Lobby detector");
            add(l1, 2, 2, 11, "Door I/O");
            add(l1, 3, 1, 8, "Lobby sounder");
            add(l2, 1, 3, 1, "Plant detector");
            add(l2, 2, 3, 12, "Plant call point");

            // Address 2 on loop 1 is the I/O unit: input 1 isolates zone 3, and output 1 gets one
            // double-knock stage, delayed by 4, over zones 1 and 2.
            var io = l1.Devices[2];
            var input = new PanelConfig.Device.Input { Address = 2, Loop = 1, SubAddress = 1, Trigger = PanelConfig.TriggerType.IsolateZones };
            input.IsolateList.Add(3);
            io.Inputs[1] = input;
            var stage = new PanelConfig.Device.Output.Stage { DoubleKnock = true, DelayDurationNonZero = true, DelayDuration = 4, ListType = PanelConfig.Device.Output.AddressListType.Zones };
            stage.Addresses.AddRange(new byte[] { 1, 2 });
            io.Outputs[1] = new PanelConfig.Device.Output { Address = 2, Loop = 1, SubAddress = 1, Stages = { stage } };

            var fpe = new PanelConfig.Panel.PanelOutput { ID = PanelConfig.Panel.OutputTypeID.FPE, ListType = PanelConfig.Panel.PanelOutput.PanelAddressListType.Zones };
            fpe.Addresses.Add(new PanelConfig.Panel.PanelAddress { Address = 2, Loop = 0 });
            pc.panel.Outputs[fpe.ID] = fpe;
            var group = new PanelConfig.ZoneGroup { Number = 1 };
            group.Entries.Add(new PanelConfig.ZoneGroup.Entry { PanelAddress = 0, ZoneNumber = 1 });
            group.Entries.Add(new PanelConfig.ZoneGroup.Entry { PanelAddress = 0, ZoneNumber = 2 });
            // The group with Number 1 is kept under key 0.
            pc.panel.ZoneGroups[0] = group;

            // The returned panel ID selects the same panel on the load; false loads it for a
            // panel, not as a repeater's target.
            int pid = pc.SaveToDatabase(db);
            var site = new PanelConfig();
            site.LoadFromDatabase(db, pid, false);
            // The reloaded copy is returned rather than pc, so tests work with what the database
            // holds, including anything the load adds.
            return site;
        }

        /// <summary>Held by the site database and catalogue, not by the panel: its row IDs, network size and upload flags.</summary>
        static readonly string[] sNotOnTheWire = { "ZoneGroupID", "ZoneGroupZoneID", "NetworkSize", "Upload2Panel" };

        /// <summary>The configuration as its XML form holds it (what is not XmlIgnore), as text.</summary>
        static string sDump(object o)
        {
            // Leaves are written with Convert.ToString; string is tested before IEnumerable
            // because a string would otherwise be dumped character by character.
            if (o == null || o is string || o.GetType().IsPrimitive || o is Enum || o is TimeSpan)
                return Convert.ToString(o);
            // Collections are dumped in enumeration order, so two dictionaries with the same
            // entries added in a different order give different text; dictionary entries come out
            // as {Key=...,Value=...} through the KeyValuePair properties.
            if (o is IEnumerable e)
                return "[" + string.Join(",", e.Cast<object>().Select(sDump)) + "]";
            // Takes public fields plus public properties without index parameters, since an
            // indexer cannot be read without arguments; the sNotOnTheWire names are dropped at
            // every depth.
            var members = o.GetType().GetFields().Cast<MemberInfo>().Concat(o.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0))
                .Where(m => !m.IsDefined(typeof(XmlIgnoreAttribute)) && !sNotOnTheWire.Contains(m.Name));
            // Each kept member is dumped recursively as Name=value, whether it is a field or a
            // property.
            return "{" + string.Join(",", members.Select(m => m.Name + "=" + sDump(m is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)m).GetValue(o)))) + "}";
        }

        static Bitmap sLogo()
        {
            // The logo is white 160x80 with a 40x20 black block at (10,10), so 800 of its 12800
            // pixels are dark before processing.
            var bm = new Bitmap(160, 80);
            using (var g = Graphics.FromImage(bm))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Black, 10, 10, 40, 20);
            }
            return bm;
        }

        /// <summary>The pixels the upload sends as set: the light ones of its processed image.</summary>
        static int sSet(ImageUpload upload)
        {
            Bitmap image = upload.ProcessedImage;
            // Walks every column and row; a pixel counts when its HSB brightness is above 0.5.
            return Enumerable.Range(0, image.Width).Sum(x => Enumerable.Range(0, image.Height).Count(y => image.GetPixel(x, y).GetBrightness() > 0.5f));
        }

        [Fact]
        public void ConfigurationSentAndDownloadedBackEqual()
        {
            using (IDbConnection db = Database.CreateNew(Path.Combine(mDir, "site.sdf"), false))
            {
                PanelConfig site = sSite(db);
                // The regex pins every count and leaves free only the pc value and the 8-hex-digit
                // CRC; resends=0 says no packet was asked for twice on the send.
                string sent = mSim.Run(() => site.SaveToPanel(mSim.PcPort, false), "receive-config");
                Assert.Matches("^ok receive-config panel=1 pc=[0-9.]+ zones=3 loops=2 devices=5 inputs=6 isolates=1 outputs=4 contexts=252 crc=[0-9A-F]{8} resends=0$", sent);

                var back = new PanelConfig();
                // corrupt=3 tells the panel end which packet to spoil.
                string line = mSim.Run(() => back.DownloadFromPanel(mSim.PcPort), "send-config corrupt=3");
                // The 3rd packet (the first zone) came with a wrong sum and was asked for again.
                Assert.EndsWith("resends=1", line);
                // Zones and the panel tree are compared as dump text, so any differing member
                // shows up in the string diff.
                Assert.Equal(sDump(site.XZones), sDump(back.XZones));
                Assert.Equal(sDump(site.panel), sDump(back.panel));
            }
        }

        [Fact]
        public void OutputPacketsCarryThreeStages()
        {
            using (IDbConnection db = Database.CreateNew(Path.Combine(mDir, "site.sdf"), false))
            {
                PanelConfig site = sSite(db);
                var outputs = site.panel.Loops[1].Devices[2].Outputs;
                // Adds three pulsing stages after the one sSite gave output 1, four in all; each
                // lists its own zone number 16 times.
                for (byte zone = 1; zone <= 3; zone++)
                {
                    var stage = new PanelConfig.Device.Output.Stage { Pulsing = true, ListType = PanelConfig.Device.Output.AddressListType.Zones };
                    stage.Addresses.AddRange(Enumerable.Repeat(zone, 16));
                    outputs[1].Stages.Add(stage);
                }
                // A stageless output goes out with the count bits at 11, so the panel reports it
                // as four stages.
                outputs[2].Stages.Clear();
                mSim.Run(() => site.SaveToPanel(mSim.PcPort, false), "receive-config");

                var back = new PanelConfig();
                Assert.StartsWith("ok send-config", mSim.Run(() => back.DownloadFromPanel(mSim.PcPort), "send-config"));
                // Dropping the fourth stage, the one for zone 3, leaves the three that the
                // download is expected to carry for output 1.
                outputs[1].Stages.RemoveAt(3);
                Assert.Equal(sDump(outputs[1]), sDump(back.panel.Loops[1].Devices[2].Outputs[1]));
            }
        }

        [Fact]
        public void DF6KLogoUploadsItsPixels()
        {
            var upload = new ImageUploadDF6K(sLogo());

            string line = mSim.Run(() => upload.Upload(mSim.PcPort), "receive-logo");

            // sSet runs after Upload, so it reads the processed image that the upload sent.
            Assert.Equal("ok receive-logo size=160x80 set=" + sSet(upload), line);
        }

        [Fact]
        public void ByteStuffedLogoAnswersTheDisplaysRequest()
        {
            var upload = new ImageUploadByteStuff(sLogo());

            // The command gives the display's size, 128x64, which the upload answers instead of
            // the logo's 160x80.
            string line = mSim.Run(() => upload.Upload(mSim.PcPort), "receive-logo-bytestuff width=128 height=64");

            Assert.Equal("ok receive-logo-bytestuff size=128x64 set=" + sSet(upload), line);
        }

        [Fact]
        public void ByteStuffDropsAFrameWithAWrongSum()
        {
            var tx = new ByteStuff();
            tx.EncodePacket(new byte[] { 0x10, 20, 10 });
            byte[] frame = tx.GetTxPacket();
            // The sum is the last byte before FF EOT.
            frame[frame.Length - 3] ^= 1;

            // A fresh decoder is fed the frame byte by byte, as it would receive it from a port.
            var rx = new ByteStuff();
            foreach (byte b in frame)
                rx.OnRxByte(b);

            // RxPacket reports false for the frame whose sum no longer matches.
            Assert.False(rx.RxPacket());
        }

        [Fact]
        public void FanControllerUploadsRulesAndControllers()
        {
            using (IDbConnection db = Database.CreateNew(Path.Combine(mDir, "site.sdf"), false))
            {
                // The ZonedDeviceID of the reloaded I/O unit ties the fan controller rows to that
                // device.
                int io = sSite(db).panel.Loops[1].Devices[2].ZonedDeviceID;
                // This is the row ID of the I/O unit's output 1, which the channel row below
                // drives.
                object output = SiteDatabaseTests.scalar(db, "SELECT DeviceOutputID FROM tblDeviceOutputs WHERE ZonedDeviceID = ? AND OutputIndex = ?", io, 1);
                SiteDatabaseTests.scalar(db, "INSERT INTO tblFanControllerPanel(ZonedDeviceID, Address) VALUES(?, ?)", io, 4);
                // Channel 1, labelled Fan A, drives that output.
                SiteDatabaseTests.scalar(db, "INSERT INTO tblFanControllerChannel(FanCtrlrID, DeviceOutputID, Channel, [Text]) VALUES(?, ?, ?, ?)", 1, output, 1, "Fan A");

                string line = mSim.Run(() => new FanControllerUpload(mSim.PcPort, db, io).Begin(), "fan-controller");

                // Rules: a 7-byte head, the channel (3), its one stage (4) and the stage's two zones
                // (4 each); controllers: a 3-byte head and 41 blocks of 602, padded to an even length.
                Assert.Equal("ok fan-controller received=81:22,82:24686 sent=", line);
            }
        }

        [Fact]
        public void S32FirmwareUploadsEveryRowAndTheFileChecksum()
        {
            var file = new MotorolaSFile(0xF00000, 0x1000);
            // 100 bytes counting 0 to 99 go at 0xF00010 and 4 more at 0xF00800: the 104 bytes the
            // panel end must report.
            file.WriteBuffer(0xF00010, Enumerable.Range(0, 100).Select(i => (byte)i).ToArray());
            file.WriteBuffer(0xF00800, new byte[] { 1, 2, 3, 4 });

            string line = mSim.Run(() => new S32SerialTransmit(file, mSim.PcPort).Begin(), "receive-firmware");

            // X8 formats the file's own Checksum as eight uppercase hex digits, the form the line
            // carries.
            Assert.Equal($"ok receive-firmware rows=4 bytes=104 checksum={file.Checksum:X8} resends=0", line);
        }
    }
}
