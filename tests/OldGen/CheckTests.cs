using System.Collections.Generic;
using Lorletor.Panel.ConfigTransfer.UK;
using Xunit;

namespace Dallatia.Tests.OldGen
{
    /// <summary>
    /// UK configuration checks, run the way the transfer runs them: through SanityCheck.
    /// </summary>
    public class CheckTests
    {
        private static PanelConfig.Panel panel(byte type)
        {
            PanelConfig.Panel p = new PanelConfig.Panel { Address = 1, Name = "P", PanelTypeID = type };
            for (int i = 0; i < p.ZoneGroups.Length; i++) {
                PanelConfig.ZoneGroup g = new PanelConfig.ZoneGroup { Number = i + 1 };
                g.Entries.Add(new PanelConfig.ZoneGroup.Entry { PanelAddress = 0, ZoneNumber = i + 1 });
                p.ZoneGroups[i] = g;
            }
            return p;
        }

        private static PanelConfig.Loop loop(PanelConfig.Panel p)
        {
            PanelConfig.Loop l = new PanelConfig.Loop(p) { Number = 1, Devices = new Dictionary<byte, PanelConfig.Device>() };
            p.Loops[1] = l;
            return l;
        }

        private static PanelConfig.Device device(PanelConfig.Loop l, byte address, byte type)
        {
            PanelConfig.Device d = new PanelConfig.Device { Address = address, Zone = 1, Type = type, Text = "D", Loop = l, Upload2Panel = true };
            l.Devices[address] = d;
            return d;
        }

        private static (List<CheckBase> errors, List<CheckBase> warnings) check(IAmCheckable c)
        {
            List<CheckBase> errors = new List<CheckBase>(), warnings = new List<CheckBase>();
            c.SanityCheck(false, errors, warnings);
            return (errors, warnings);
        }

        [Fact]
        public void SixtySoundersOnALoopPassButSixtyOneFail()
        {
            PanelConfig.Panel p = panel(1);
            PanelConfig.Loop l = loop(p);
            byte[] sounderTypes = { 0x08, 0x1C, 0x1D, 0x1E, 0x1F, 0x20, 0x21, 0x22, 0x23, 0x24 };
            for (byte a = 1; a <= 60; a++) {
                device(l, a, sounderTypes[a % sounderTypes.Length]);
            }
            device(l, 100, 0x01);
            Assert.DoesNotContain(check(l).errors, c => c is SoundersPerLoopLimit);

            device(l, 61, 0x21);
            CheckBase failed = Assert.Single(check(l).errors, c => c is SoundersPerLoopLimit);
            Assert.Same(l, failed.Component);
            Assert.Contains("60", failed.Message);
        }

        [Fact]
        public void IsolatingItsOwnAddressOrZoneWarns()
        {
            PanelConfig.Panel p = panel(1);
            PanelConfig.Device d = device(loop(p), 7, 0x0B);
            PanelConfig.Device.Input i = new PanelConfig.Device.Input { SubAddress = 1, Trigger = PanelConfig.TriggerType.IsolateAddresses };
            i.IsolateList.Add(8);
            d.Inputs[1] = i;
            Assert.DoesNotContain(check(d).warnings, c => c is IsolateDeviceIsolatesItself);

            i.IsolateList.Add(7);
            Assert.Single(check(d).warnings, c => c is IsolateDeviceIsolatesItself);

            // Zone isolation looks for the device's zone, not its address.
            i.Trigger = PanelConfig.TriggerType.IsolateZones;
            Assert.DoesNotContain(check(d).warnings, c => c is IsolateDeviceIsolatesItself);
            i.IsolateList.Add(1);
            Assert.Single(check(d).warnings, c => c is IsolateDeviceIsolatesItself);
        }

        [Fact]
        public void ZoneGroupWithoutZonesOrWithMoreThan32IsAnError()
        {
            PanelConfig.Panel p = panel(1);
            Assert.DoesNotContain(check(p).errors, c => c is ZoneGroupsLimit);

            p.ZoneGroups[4].Entries.Clear();
            CheckBase failed = Assert.Single(check(p).errors, c => c is ZoneGroupsLimit);
            Assert.Contains("5", failed.Message);

            p.ZoneGroups[4].Entries.Add(new PanelConfig.ZoneGroup.Entry { ZoneNumber = 5 });
            for (int z = 1; z <= 32; z++) {
                p.ZoneGroups[9].Entries.Add(new PanelConfig.ZoneGroup.Entry { PanelAddress = 1, ZoneNumber = z });
            }
            Assert.Single(check(p).errors, c => c is ZoneGroupsLimit);
        }

        [Fact]
        public void PanelType10IsExemptFromTheZoneGroupLimit()
        {
            PanelConfig.Panel p = panel(10);
            p.ZoneGroups[0].Entries.Clear();
            Assert.DoesNotContain(check(p).errors, c => c is ZoneGroupsLimit);
        }
    }
}
