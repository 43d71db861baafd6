/*
 * Exercises the Site Installer's fire settings model on small hand-built objects. Static helpers
 * assemble a site, a one-loop CF3000 panel and numbered devices. Each test then runs one piece of
 * model logic over them: the sanity checks, the automatic zone group build, the cascading-timer
 * fix for old files, the reading of panel network data, deep cloning with equality, and change
 * counting. The helpers keep no static state, so every test starts from objects it built itself.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Lorletor.Panels.FireAll;
using Lorletor.SI.Config;
using Lorletor.Utils.XML;
using Xunit;
using S = Lorletor.SI.Config.SISettings;

namespace Dallatia.Tests.Config
{
    /// <summary>
    /// The Site Installer's data model. A FireSite's constructor makes its FloorView, whose WPF
    /// colours cannot load under Mono, so the tests make the site without running that
    /// constructor (only the settings base is initialised) and never touch its Floors.
    /// </summary>
    public class ConfigTests
    {
        /// <summary>
        /// Returns a site holding the given panels, with an empty grid map, empty input sets and
        /// empty output sets. GetUninitializedObject skips every constructor, so the parameterless
        /// SettingsIdentifiable constructor is looked up by reflection, whether it is public or
        /// not, and invoked on the same object. Every field not set here stays at its default null
        /// or zero.
        /// </summary>
        internal static S.FireSite sSite(params S.FirePanel[] panels)
        {
            var site = (S.FireSite)FormatterServices.GetUninitializedObject(typeof(S.FireSite));
            typeof(SettingsIdentifiable).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null).Invoke(site, null);
            site.Panels = new SettingsList<S.FirePanel>();
            site.Panels.AddRange(panels);
            site.GridMap = new S.FireGridMap();
            site.InputSets = new S.FireInputSets();
            site.OutputSets = new S.FireOutputSets();
            return site;
        }

        /// <summary>
        /// The single loop is numbered 1, which is why the sanity-check tests expect "Loop 1" at
        /// the start of each location. The panel's type is CF3000, the same panel kind the tests
        /// pass to the checker.
        /// </summary>
        internal static S.FirePanel sPanel(params S.FireDevice[] devices)
        {
            var loop = new S.FireLoop { Number = 1 };
            loop.Devices.AddRange(devices);
            var panel = new S.FirePanel { Text = "Panel", TypeID = CF3000.TYPEID };
            panel.Loops.Add(loop);
            return panel;
        }

        /// <summary>
        /// The four flags after sounder are always false. A device is named "D" plus its address,
        /// so address 3 gives "D3". The tests that read Inputs[0] or Outputs[0].Stages[0] rely on a
        /// count of one creating that input, or an output with at least one stage.
        /// </summary>
        static S.FireDevice sDevice(int address, bool sounder = false, int inputs = 0, int outputs = 0)
        {
            return new S.FireDevice(sounder, false, false, false, false, inputs, outputs) { Address = address, Text = "D" + address };
        }

        /// <summary>
        /// The first limit, 2, is the sounder count per loop that the first test goes over ("More
        /// than 2 sounders on the loop."). The other limits don't come into play in these tests.
        /// </summary>
        static SanityTests.Fire sChecks(S.FireSite site) => new SanityTests.Fire(site, 2, 5, 10, 32, "sounders");

        [Fact]
        public void TooManySoundersOnALoopIsAnError()
        {
            // Three sounders is one more than the limit of 2. The fourth device is not a sounder,
            // so it isn't counted.
            var panel = sPanel(sDevice(1, true), sDevice(2, true), sDevice(3, true), sDevice(4));

            var found = sChecks(sSite(panel)).PerformSanityCheck(new CF3000(), panel, false).ToList();

            // Assert.Single needs exactly one finding, so any other check firing on this panel
            // also fails the test.
            var error = Assert.Single(found);
            Assert.False(error.IsWarning);
            Assert.Equal("Loop 1", error.Location);
            Assert.Equal("More than 2 sounders on the loop.", error.Error);
        }

        [Fact]
        public void DoubleKnockStageWithOneSourceIsAWarning()
        {
            var device = sDevice(1, outputs: 1);
            var stage = device.Outputs[0].Stages[0];
            stage.Trigger = (int)S.FireOutputStage.TRIGGER.Devices;
            stage.DoubleKnock = true;
            // The stage is device-triggered and double-knock but has only one allocated source,
            // address 5. That gives a warning, not an error.
            stage.Allocated.Add(new S.AllocatedEntry { Address = 5 });
            var panel = sPanel(device);

            var found = sChecks(sSite(panel)).PerformSanityCheck(new CF3000(), panel, false).ToList();

            var warning = Assert.Single(found);
            Assert.True(warning.IsWarning);
            Assert.Same(device, warning.Device);
            // Output index 0 is reported as "Output 1", after the loop number and device address.
            Assert.Equal("Loop 1, address 1 / Output 1", warning.Location);
            Assert.Equal("Double knock needs at least two sources.", warning.Error);
        }

        [Fact]
        public void CascadeInputNamingItsOwnDeviceIsAnError()
        {
            var device = sDevice(3, inputs: 1);
            device.Inputs[0].Trigger = (int)S.FireInput.TRIGGERTYPE.Cascade;
            // The cascade target is address 3, which is the device's own address.
            device.Inputs[0].Allocated.Add(new S.AllocatedEntry { Address = 3 });
            var panel = sPanel(device);

            var found = sChecks(sSite(panel)).PerformSanityCheck(new CF3000(), panel, false).ToList();

            var error = Assert.Single(found);
            Assert.False(error.IsWarning);
            Assert.Equal("The device cascades to itself.", error.Error);
        }

        /// <summary>
        /// Builds two devices with one output stage each, both using automatic zone groups. The
        /// small stage lists zones 1 and 2 and the large one zones 1, 2 and 3. Both stages are
        /// marked unpacked, and the build test shows they hold zones before the build and group
        /// numbers after it.
        /// </summary>
        static S.FirePanel sAutoPanel(out S.FireOutputStage small, out S.FireOutputStage large)
        {
            var d1 = sDevice(1, outputs: 1);
            var d2 = sDevice(2, outputs: 1);
            small = d1.Outputs[0].Stages[0];
            large = d2.Outputs[0].Stages[0];
            foreach (var (stage, zones) in new[] { (small, new[] { 1, 2 }), (large, new[] { 1, 2, 3 }) })
            {
                stage.IsUsingAutomaticZoneGroups = true;
                stage.AreAutomaticZoneGroupsUnpacked = true;
                stage.Allocated.AddRange(zones.Select(z => new S.AllocatedEntry { Zone = z }));
            }
            var panel = sPanel(d1, d2);
            panel.EnableAutomaticZoneGroups = true;
            panel.ZoneGroups.CreateMissingGroups();
            return panel;
        }

        /// <summary>
        /// Returns the Zone field of each entry in order. On a stage after the build, that field
        /// holds group numbers.
        /// </summary>
        static int[] sZones(SettingsList<S.AllocatedEntry> allocated) => allocated.Select(r => r.Zone).ToArray();

        [Fact]
        public void AutomaticZoneGroupsAreBuiltFromUnpackedOutputs()
        {
            var panel = sAutoPanel(out var small, out var large);

            panel.BuildAutomaticZoneGroupsIfReq(sSite(panel), new CF3000(), false);

            // The smaller list becomes group 1, which the larger one reuses before taking group 2.
            Assert.Equal(new[] { 1, 2 }, sZones(panel.ZoneGroups.FindGroup(1).Allocated));
            // Trace: zones {1, 2} become group 1 and the remaining zone {3} becomes group 2. So
            // the small stage names group 1 and the large stage groups 1 and 2.
            Assert.Equal(new[] { 3 }, sZones(panel.ZoneGroups.FindGroup(2).Allocated));
            // The comment names each stage that uses the group as [loop/address/output/stage],
            // each part counted from 1.
            Assert.Equal("Automatic zone group for [L1/A1/O1/S1] [L1/A2/O1/S1]", panel.ZoneGroups.FindGroup(1).Comment);
            // Group 3 lies in the available range but no stage needs it, so it is marked as not
            // used.
            Assert.Equal("Automatic zone group, not used", panel.ZoneGroups.FindGroup(3).Comment);
            Assert.Equal(new[] { 1 }, sZones(small.Allocated));
            Assert.Equal(new[] { 1, 2 }, sZones(large.Allocated));
            Assert.False(small.AreAutomaticZoneGroupsUnpacked || large.AreAutomaticZoneGroupsUnpacked);
            Assert.Null(panel.LastBuildAutoAGError);
        }

        [Fact]
        public void AutomaticZoneGroupBuildFailsWhenTheRangeIsTooSmall()
        {
            var panel = sAutoPanel(out var small, out _);
            // The range now ends at group 1. The two different zone lists need two groups, so the
            // build throws.
            panel.AutomaticZoneGroupsEnd = 1;

            var ex = Assert.Throws<Exception>(() => panel.BuildAutomaticZoneGroupsIfReq(sSite(panel), new CF3000(), false));

            Assert.Equal("2 zone groups are needed but only 1 are available.", ex.Message);
            // The failure message is also kept on the panel, while a successful build leaves it
            // null.
            Assert.Equal(ex.Message, panel.LastBuildAutoAGError);
            // After a failed build the stage still lists zones 1 and 2, not group numbers.
            Assert.Equal(new[] { 1, 2 }, sZones(small.Allocated));
        }

        /// <summary>
        /// The single allocated entry has zone 2 and address 5. The fix tests check whether these
        /// two fields get merged.
        /// </summary>
        static S.FireInput sInput(S.FireInput.TRIGGERTYPE trigger)
        {
            var input = new S.FireInput { Number = 1, Trigger = (int)trigger };
            input.Allocated.Add(new S.AllocatedEntry { Zone = 2, Address = 5 });
            return input;
        }

        /// <summary>
        /// Places one device carrying that input into a settings object of the given file version.
        /// It then runs FixCascadingTimers over its sites and returns the entry so the caller can
        /// see what changed.
        /// </summary>
        static S.AllocatedEntry sFixed(Version fileVersion, S.FireInput.TRIGGERTYPE trigger)
        {
            var device = sDevice(1);
            device.Inputs.Add(sInput(trigger));
            var settings = new SISettings { FileVersion = fileVersion };
            settings.FireSites.Add(sSite(sPanel(device)));

            settings.FixCascadingTimers();

            return device.Inputs[0].Allocated[0];
        }

        [Fact]
        public void CascadeTargetsOfOldFilesTakeTheirZoneIntoTheAddress()
        {
            var entry = sFixed(new Version(1, 0, 1, 0), S.FireInput.TRIGGERTYPE.Cascade);

            Assert.Equal(7, entry.Address);
            Assert.Equal(0, entry.Zone);
        }

        [Fact]
        public void CascadeFixLeavesCurrentFilesAndOtherTriggersAlone()
        {
            // The current file version, or a trigger other than Cascade, leaves address 5 and zone
            // 2 as they were.
            var current = sFixed(SISettings.CURRENTFILEVERSION, S.FireInput.TRIGGERTYPE.Cascade);
            var isolate = sFixed(new Version(1, 0, 1, 0), S.FireInput.TRIGGERTYPE.IsolateAddresses);

            Assert.Equal((5, 2), (current.Address, current.Zone));
            Assert.Equal((5, 2), (isolate.Address, isolate.Zone));
        }

        [Fact]
        public void NetworkDataListsPanelsWhoseCommandBitIsSet()
        {
            var panel = sPanel();
            var bitmaps = new SettingsStructList<byte>();
            // Starts as 32 zero bytes; only bytes 1 and 17 are set below.
            bitmaps.AddRange(new byte[32]);
            bitmaps[1] = 0x01;  // panel 9: status and commands ignored
            bitmaps[17] = 0x03; // panels 9 and 10: commands ignored
            panel.Data.Add(new S.FirePanelData { ContextID = 8, PacketID = 1, Data = new SettingsStructList<byte> { 1 } });
            panel.Data.Add(new S.FirePanelData { ContextID = 8, PacketID = 2, Data = new SettingsStructList<byte> { 0, 0 } });
            panel.Data.Add(new S.FirePanelData { ContextID = 8, PacketID = 3, Data = bitmaps });

            var set = new S.SetFireAddiData();
            set.LoadFrom(panel);

            // Byte 1, bit 0 marks only panel 9 for ignored status. Byte 17's two low bits mark
            // panels 9 and 10 for ignored commands.
            Assert.Equal(new[] { 9 }, set.Network.IgnoreStatusPanels);
            Assert.Equal(new[] { 9, 10 }, set.Network.IgnoreCommandsPanels);
        }

        [Fact]
        public void PanelCopyIsDeepAndEqualUntilChanged()
        {
            var panel = sPanel(sDevice(1, true), sDevice(2, outputs: 1));

            var copy = (S.FirePanel)panel.Clone();

            Assert.True(copy.Equals(panel));
            // Separate device objects show the copy does not share its nested parts with the
            // panel.
            Assert.NotSame(panel.Loops[0].Devices[1], copy.Loops[0].Devices[1]);
            copy.Loops[0].Devices[1].Outputs[0].Stages[0].Delay = 3;
            // A change four levels down, in a stage's Delay, is enough to make Equals fail. The
            // original's delay stays 0, which shows the stage was copied rather than shared.
            Assert.False(copy.Equals(panel));
            Assert.Equal(0, panel.Loops[0].Devices[1].Outputs[0].Stages[0].Delay);
        }

        [Fact]
        public void AddingADeviceCountsAsAChangeUpToThePanel()
        {
            var panel = sPanel(sDevice(1));
            // BuildParentTree comes first so that a change on the loop reaches the panel, as
            // SettingsHasChanged shows. Resetting the counts afterwards makes the single Add the
            // only change counted, giving 1.
            panel.BuildParentTree();
            panel.ResetAllChangeCounts();

            panel.Loops[0].Devices.Add(sDevice(2));

            Assert.Equal(1, panel.Loops[0].GetChangeCount());
            Assert.True(panel.SettingsHasChanged);
        }
    }
}
