/*
 * Checks how panel models are found and described: Panel.sLoadPanel and sLoadPanels look types up
 * by their TYPEID constant under a base type, and sLoadEverything maps each panel's ID to the
 * devices it supports. FIRE and EASICHECK list the concrete types expected under each base, and
 * sTypeID reads each type's constant, so expected and found IDs come from the same source. Later
 * tests cover FirePanel's output table, DF6000 and AECU device type translation, FlexLocation
 * matching, sorting and equality, log search by event type, and choosing products from a panel
 * products XML file.
 */
using System;
using System.IO;
using System.Linq;
using Lorletor.Devices.Common;
using Lorletor.Devices.EasiCheck;
using Lorletor.Devices.Fire;
using Lorletor.Panels.Common;
using Lorletor.Panels.Common.XML;
using Lorletor.Panels.EasiCheckAll;
using Lorletor.Panels.FireAll;
using Lorletor.Utils;
using Xunit;

namespace Dallatia.Tests.Panels
{
    /// <summary>
    /// Panel models are found by reflection through their TYPEID within a base type; 021 holds
    /// the fire panels, 009 the EasiCheck panels.
    /// </summary>
    public class PanelTests
    {
        public PanelTests()
        {
            // The panel and device assemblies are loaded first, so the scan of the bin folder
            // picks the instances the tests use. The folder is kept per thread.
            GC.KeepAlive(new[] { typeof(Panel), typeof(FirePanel), typeof(EasiCheckPanel), typeof(FireDevice), typeof(EasiCheckDevice) });
            Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// These are the eleven fire panel types expected under FirePanel; NetworkRepeater and
        /// SenseaEC are among them but are left out of the editable list.
        /// </summary>
        static readonly Type[] FIRE = { typeof(DF6000), typeof(DF6100), typeof(CF2000), typeof(CF3000), typeof(CF1100),
            typeof(CF1200), typeof(RF_Panel), typeof(NetworkRepeater), typeof(CF8000), typeof(SenseaEC), typeof(AECU) };
        /// <summary>
        /// These are the four EasiCheck panel types expected under EasiCheckPanel.
        /// </summary>
        static readonly Type[] EASICHECK = { typeof(EC1001), typeof(EC2001), typeof(EC1002TS), typeof(EC1002) };

        /// <summary>
        /// GetRawConstantValue reads the literal of the TYPEID constant; the cast unboxes it, so
        /// this works only while TYPEID is declared as int.
        /// </summary>
        static int sTypeID(Type t) => (int)t.GetField("TYPEID").GetRawConstantValue();

        [Fact]
        public void LoadsEveryPanelByTypeIdWithinItsBase()
        {
            foreach (var t in FIRE)
            {
                // With THROW an ID that matched nothing would throw, so each pass proves the type
                // is found, carries its own ID and has a name.
                var p = Panel.sLoadPanel(typeof(FirePanel), sTypeID(t), Device.FAILACTION.THROW);
                Assert.IsType(t, p);
                Assert.Equal(sTypeID(t), p.TypeID);
                Assert.False(string.IsNullOrEmpty(p.TypeName));
            }
            foreach (var t in EASICHECK)
                Assert.IsType(t, Panel.sLoadPanel(typeof(EasiCheckPanel), sTypeID(t), Device.FAILACTION.THROW));

            // EC1001's number is no fire panel; 0xff is the network presence whatever the base.
            Assert.Null(Panel.sLoadPanel(typeof(FirePanel), EC1001.TYPEID, Device.FAILACTION.NULL));
            Assert.IsType<Ec0232>(Panel.sLoadPanel(typeof(FirePanel), 0xff, Device.FAILACTION.THROW));
        }

        [Fact]
        public void UnknownTypeIdFollowsFailAction()
        {
            // With UNKNOWN, an ID matching no type gives an Unknown panel that keeps the ID it was
            // asked for.
            var u = Panel.sLoadPanel(typeof(FirePanel), 99, Device.FAILACTION.UNKNOWN);
            Assert.IsType<Lorletor.Panels.Common.Unknown>(u);
            Assert.Equal(99, u.TypeID);
            // Unknown has no 50 pixel image of its own and shows the common panel image.
            Assert.Equal(50, u.Image50.Width);
            // The same ID with THROW raises Exception_UnknownPanel, which carries a message.
            var x = Assert.Throws<Panel.Exception_UnknownPanel>(() => Panel.sLoadPanel(typeof(FirePanel), 99, Device.FAILACTION.THROW));
            Assert.False(string.IsNullOrEmpty(x.Message));
        }

        [Fact]
        public void LoadPanelsLeavesOutNetPresencesAndNonEditable()
        {
            // With both flags false, the network presence, NetworkRepeater and SenseaEC are left
            // out; both sides are compared by name so the check does not depend on load order.
            var editable = Panel.sLoadPanels(typeof(FirePanel), false, false).Select(r => r.GetType()).ToArray();
            Assert.Equal(FIRE.Except(new[] { typeof(NetworkRepeater), typeof(SenseaEC) }).OrderBy(r => r.Name), editable.OrderBy(r => r.Name));

            // With both flags true, the network presence comes first, followed by every FIRE type.
            var all = Panel.sLoadPanels(typeof(FirePanel), true, true).ToArray();
            Assert.IsType<Ec0232>(all[0]);
            Assert.Equal(FIRE.OrderBy(r => r.Name), all.Skip(1).Select(r => r.GetType()).OrderBy(r => r.Name));

            // All four EasiCheck types count as editable.
            Assert.Equal(EASICHECK.OrderBy(r => r.Name), Panel.sLoadPanels(typeof(EasiCheckPanel), false, false).Select(r => r.GetType()).OrderBy(r => r.Name));
        }

        [Fact]
        public void SupportedDevicesAcceptAndRefuseDeviceTypes()
        {
            // Builds every panel found and every device it supports, keyed by type number.
            Panel.sLoadEverything(out var panels, out var devices);
            // Every FIRE and EASICHECK type is found again under its own ID.
            foreach (var t in FIRE.Concat(EASICHECK))
                Assert.IsType(t, panels[sTypeID(t)]);

            // AECU supports exactly its emergency lighting module and its MCIM, and nothing else.
            Assert.Equal(new[] { AECUEmergencyLightingModule.TYPEID, AECUMCIM.TYPEID }, devices[AECU.TYPEID].Keys.OrderBy(r => r));
            // Gas release panels go on DF6000 but not on the RF panel, and RF boosters the other
            // way round.
            Assert.Contains(GasReleasePanel.TYPEID, devices[DF6000.TYPEID].Keys);
            Assert.DoesNotContain(RFBooster.TYPEID, devices[DF6000.TYPEID].Keys);
            Assert.Contains(RFBooster.TYPEID, devices[RF_Panel.TYPEID].Keys);
            Assert.DoesNotContain(GasReleasePanel.TYPEID, devices[RF_Panel.TYPEID].Keys);
            // A network repeater supports no devices at all.
            Assert.Empty(devices[NetworkRepeater.TYPEID]);
            // EasiCheck device dictionaries are keyed by the device instance's TypeID, and every
            // device under EC1001 is an EasiCheck1Device.
            Assert.IsType<EC1SelfConLED>(devices[EC1001.TYPEID][new EC1SelfConLED().TypeID]);
            Assert.All(devices[EC1001.TYPEID].Values, r => Assert.IsAssignableFrom<EasiCheck1Device>(r));
        }

        [Fact]
        public void OutputInfoTableDescribesEachOutput()
        {
            // Sounder 1 can be configured, pulsed and double-knocked globally, and sits at config
            // index 0.
            var s1 = FirePanel.sGetInfo((int)FirePanel.OUTPUTTYPE.Sounder1);
            Assert.True(s1.Configurable && s1.SupportsPulsing && s1.SupportsDKGlobal);
            Assert.Equal(0, s1.ConfigIndex);
            Assert.False(FirePanel.sGetInfo((int)FirePanel.OUTPUTTYPE.FireBrigade1).Configurable);
            // The UL relay is at config index 6 and has no type C dependency.
            var ul = FirePanel.sGetInfo((int)FirePanel.OUTPUTTYPE.ULRelay);
            Assert.Equal(6, ul.ConfigIndex);
            Assert.False(ul.SupportsDependencyTypeC);
            // Input numbers have no output entry.
            Assert.Null(FirePanel.sGetInfo((int)FirePanel.INPUTTYPE.Input1));

            // A panel's outputs look themselves up in the same table.
            Assert.Equal(new[] { 0, 1, 4 }, new CF1100().Outputs.Select(r => r.CreateInfo().ConfigIndex));
            Assert.Equal("Sounder 2", FirePanel.sToString(FirePanel.OUTPUTTYPE.Sounder2));
        }

        [Fact]
        public void DeviceTypeIdsTranslateToAndFromThePanel()
        {
            var p = new DF6000();
            // Outward, 32 to 35 each drop by 4 while 31 and 36 pass unchanged; inward, 28 to 31
            // rise by 4 while 27 and 32 pass unchanged, so 35 goes out as 31 and comes back as 35.
            Assert.Equal(new[] { 31, 28, 29, 30, 31, 36 }, new[] { 31, 32, 33, 34, 35, 36 }.Select(p.ConvertDevTypeIdForSendToPanel));
            Assert.Equal(new[] { 27, 32, 33, 34, 35, 32 }, new[] { 27, 28, 29, 30, 31, 32 }.Select(p.ConvertDevTypeIdForRetrFromPanel));

            // AECU maps its own devices first, then the shared range.
            var a = new AECU();
            // AECU's own IDs lose 1000 (1027 to 27, 1008 to 8), and the shared 33 drops by 4 to
            // 29; each maps back to where it started.
            Assert.Equal(new[] { 27, 8, 29 }, new[] { 1027, 1008, 33 }.Select(a.ConvertDevTypeIdForSendToPanel));
            Assert.Equal(new[] { 1027, 1008, 33 }, new[] { 27, 8, 29 }.Select(a.ConvertDevTypeIdForRetrFromPanel));
        }

        /// <summary>
        /// Builds a location down to device level from network, panel, loop and device numbers.
        /// </summary>
        static FlexLocation sDevice(int network, int panel, int loop, int device)
        {
            return new FlexLocation(new FlexLocationType.NetworkPanelLoopDevice())
            { NetworkAddress = network, PanelAddress = panel, LoopNumber = loop, DeviceAddress = device };
        }

        [Fact]
        public void FlexLocationMatchMatchesALocation()
        {
            var loc = sDevice(1, 2, 3, 4);
            // A match with all four parts set fits only that device, and the location it generates
            // equals it.
            var m = new FlexLocationMatch { NetworkAddress = 1, PanelAddress = 2, LoopNumber = 3, DeviceAddress = 4 };
            Assert.True(m.IsOnDevice(loc));
            Assert.True(m.GenerateFlexLocation().IsDevice(loc));

            // With device 5, the match no longer fits device 4 but still covers its loop.
            m.DeviceAddress = 5;
            Assert.False(m.IsOnDevice(loc));
            Assert.True(m.IsOnLoop(loc));
            Assert.False(m.GenerateFlexLocation().IsDevice(loc));

            // Criteria on a device take only entries on that exact device.
            var set = new FlexLocationMatch.MatchSet<string>();
            set.Add(sDevice(1, 2, 3, 4), "d4");
            set.Add(sDevice(1, 2, 3, 5), "d5");
            set.Add(new FlexLocation(new FlexLocationType.NetworkPanelLoop()) { NetworkAddress = 1, PanelAddress = 2, LoopNumber = 3 }, "loop");
            Assert.Equal(new[] { "d4" }, set.GetBestMatches(loc));
        }

        [Fact]
        public void LocationLoadedFromXmlSortsAsItsKind()
        {
            // The device location is rebuilt only from its XML, with no kind passed, and must
            // still sort as a device.
            var device = new FlexLocation { XMLRaw = sDevice(1, 2, 3, 4).XMLRaw };
            var panel = new FlexLocation(new FlexLocationType.NetworkPanel()) { NetworkAddress = 1, PanelAddress = 2 };

            // Broadest first: the panel comes before its device.
            Assert.Equal(new[] { "panel", "device" }, FlexLocation.sSort(new[] { Tuple.Create(device, "device"), Tuple.Create(panel, "panel") }));
        }

        [Fact]
        public void BoardLocationsOnOtherNetworksAreDistinct()
        {
            // These share panel, board and line, but differ in network (2 against 0) and device (1
            // against 3).
            var a = new FlexLocation(new FlexLocationType.NetworkPanelBoardLineDevice()) { NetworkAddress = 2, PanelAddress = 1, Board = 1, LineNumber = 1, DeviceAddress = 1 };
            var b = new FlexLocation(new FlexLocationType.NetworkPanelBoardLineDevice()) { NetworkAddress = 0, PanelAddress = 1, Board = 1, LineNumber = 1, DeviceAddress = 3 };
            Assert.False(a.EqualsIgnoreExtras(b));

            // These share panel and board, but differ in network and ZS number.
            var zsA = new FlexLocation(new FlexLocationType.NetworkPanelBoardZS()) { NetworkAddress = 2, PanelAddress = 1, Board = 1, ZSNumber = 1 };
            var zsB = new FlexLocation(new FlexLocationType.NetworkPanelBoardZS()) { NetworkAddress = 0, PanelAddress = 1, Board = 1, ZSNumber = 3 };
            Assert.False(zsA.EqualsIgnoreExtras(zsB));
        }

        [Fact]
        public void LocationsOfKindsWithTheSameLowTypeByteAreDistinct()
        {
            // Loop 3 on panel 2 of network 1, and line 3 on board 2 of panel 1 of network 0.
            var loop = new FlexLocation(new FlexLocationType.NetworkPanelLoop()) { NetworkAddress = 1, PanelAddress = 2, LoopNumber = 3 };
            var line = new FlexLocation(new FlexLocationType.NetworkPanelBoardLine()) { NetworkAddress = 0, PanelAddress = 1, Board = 2, LineNumber = 3 };

            Assert.False(loop.EqualsIgnoreExtras(line));
        }

        [Fact]
        public void LogSearchByEventTypeKeepsEventsOfThatType()
        {
            // A search by InAlarm matches an AlarmStart event but not a FaultStart.
            var search = new NetworkLogSearch { EventType = NetworkLog.EVENTTYPE.InAlarm };

            Assert.True(new NetworkLogEvent { EventType = NetworkLog.EVENTTYPE.AlarmStart }.DoesMatch(search));
            Assert.False(new NetworkLogEvent { EventType = NetworkLog.EVENTTYPE.FaultStart }.DoesMatch(search));
        }

        [Fact]
        public void FlexLocationMatchTextNamesEachSetPart()
        {
            var m = new FlexLocationMatch { NetworkAddress = 1, PanelAddress = 2, Board = 3 };
            // Only the set parts are named; loop and device, left unset, do not appear.
            Assert.Equal("Network 1, Panel 2, Board 3", m.ToStringLong());
        }

        [Fact]
        public void ProductsArePickedFromTheOldProductFileByPanelType()
        {
            // The temp file is removed in the finally block even when an assertion fails.
            var file = Path.GetTempFileName();
            try
            {
                // There are two products: P8 with 8 loops, a printer and device type 12, and P1
                // with 1 loop and device type 8.
                File.WriteAllText(file, "<XMLPanelProducts><Panels>"
                    + "<XMLPanelProduct ID=\"P8\" HasPrinter=\"true\"><Loops>8</Loops><DeviceTypes><ID>12</ID></DeviceTypes></XMLPanelProduct>"
                    + "<XMLPanelProduct ID=\"P1\"><Loops>1</Loops><DeviceTypes><ID>8</ID></DeviceTypes></XMLPanelProduct>"
                    + "</Panels></XMLPanelProducts>");
                var prods = XMLPanelProductsOld.sLoad(file);
                // CF8000 takes only P8 of the two, and its FullName keeps a trailing space after
                // "Printer".
                var mine = new CF8000().Products(prods);
                Assert.Equal("P8", Assert.Single(mine).ID);
                Assert.Equal("8 Loop Panel with Printer ", mine[0].FullName);
            }
            finally { File.Delete(file); }
        }
    }
}
