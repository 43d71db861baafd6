/*
 * Checks that device types are created by type ID within a scope base type, that an ID the scope
 * lacks follows the chosen fail action, that every fire type builds with a name, a distinct ID and
 * images, and how raw values map to state and status text for several device kinds. xUnit builds a
 * new instance for each test, so the constructor's assembly loading and reflection scan run before
 * every test; the tests share no other state.
 */
using System;
using System.IO;
using System.Linq;
using Lorletor.Devices.Common;
using Lorletor.Devices.EasiCheck;
using Lorletor.Devices.Fire;
using Lorletor.Utils;
using Xunit;

namespace Dallatia.Tests.Devices
{
    /// <summary>
    /// Device types are found by their TYPEID within a [DeviceTypeScope]; EasiCheck and Fire
    /// numbers overlap.
    /// </summary>
    public class DeviceCatalogueTests
    {
        public DeviceCatalogueTests()
        {
            // The device assemblies are loaded first, so the scan of the (not shadow-copied) bin
            // folder picks the instances the tests use. The folder is kept per thread.
            GC.KeepAlive(new[] { typeof(Device), typeof(EasiCheckDevice), typeof(FireDevice) });
            // Every sCreate call in the tests below depends on this scan having run over the bin
            // folder.
            Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);
        }

        [Fact]
        public void CreatesByTypeIdWithinScope()
        {
            // The same type ID 1 gives a different class in each scope, so the scope type passed
            // in decides the result.
            Assert.IsType<OpticalDetector>(Device.sCreate(typeof(FireDevice), 1, Device.FAILACTION.THROW));
            Assert.IsType<XPIXPS>(Device.sCreate(typeof(EasiCheck1Device), 1, Device.FAILACTION.THROW));
            Assert.IsType<SCAEL>(Device.sCreate(typeof(EasiCheck2Device), 1, Device.FAILACTION.THROW));
            Assert.IsType<EC2SelfConLED>(Device.sCreate(typeof(EasiCheck2Device), 104, Device.FAILACTION.THROW));

            // The third argument is the address. Comparing TypeID with the literal 14 also pins
            // ZoneMonitorUnit.TYPEID to that value.
            var d = Device.sCreateAddress(typeof(FireDevice), ZoneMonitorUnit.TYPEID, 12, Device.FAILACTION.THROW);
            Assert.IsType<ZoneMonitorUnit>(d);
            Assert.Equal(12, d.Address);
            Assert.Equal(14, d.TypeID);
        }

        [Fact]
        public void UnknownTypeIdFollowsFailAction()
        {
            // 8001 is a repeater of another scope, so the fire scope does not know it.
            Assert.Throws<Device.Exception_UnknownDevice>(() => Device.sCreate(typeof(FireDevice), 8001, Device.FAILACTION.THROW));
            // With NULL the unknown ID gives null instead of an exception.
            Assert.Null(Device.sCreate(typeof(FireDevice), 8001, Device.FAILACTION.NULL));
            // With UNKNOWN an Unknown placeholder is built that keeps the requested ID and address
            // and reports Fault.
            var u = Device.sCreateAddress(typeof(FireDevice), 8001, 3, Device.FAILACTION.UNKNOWN);
            Assert.IsType<Unknown>(u);
            Assert.Equal(8001, u.TypeID);
            Assert.Equal(3, u.Address);
            Assert.Equal(Device.DeviceState.Fault, u.State);
        }

        [Fact]
        public void EveryFireDeviceBuildsWithNameAndImages()
        {
            var all = Device.sCreateAllFromDeviceType(typeof(FireDevice)).ToArray();
            Assert.Contains(all, r => r is IoUnit);
            Assert.DoesNotContain(all, r => r is SenseaOutputGeneral);
            // Equal counts mean no two fire types share a TYPEID.
            Assert.Equal(all.Length, all.Select(r => r.TypeID).Distinct().Count());
            foreach (var d in all)
            {
                // The class name is the failure message, so a failing type is named.
                Assert.False(string.IsNullOrEmpty(d.DeviceTypeName), d.GetType().Name);
                Assert.Equal(16, d.DeviceImage16.Width);
                Assert.Equal(50, d.DeviceImageBoxed50.Width);
            }
            // SenseaOutputGeneral is absent from the scan, but SenseaOutputSounder90 can still be
            // built directly.
            Assert.Equal("Sounder 90 dB", new SenseaOutputSounder90().DeviceTypeName);
        }

        [Theory]
        [InlineData(5, Device.DeviceState.Fault)]
        [InlineData(30, Device.DeviceState.OK)]
        [InlineData(55, Device.DeviceState.PreAlarm)]
        [InlineData(120, Device.DeviceState.Alarm)]
        public void DetectorStateFromRanges(int av0, Device.DeviceState expected)
        {
            // The arguments are address, type ID, analogue value and 0. The cases show 5 as Fault,
            // 30 as OK, 55 as PreAlarm and 120 as Alarm; values between them are not tested.
            var d = new OpticalDetector(1, OpticalDetector.TYPEID, av0, 0);
            Assert.Equal(expected, d.State);
            // The detector has no status text of its own: the base one names the state.
            Assert.Equal(Device.sStateText(expected), d.StatusText);
        }

        [Fact]
        public void SounderCodes()
        {
            // For a sounder, 20 is OK, 30 is an alarm reported as Pulsing, and 25, which lies
            // between them, is a fault.
            Assert.Equal(Device.DeviceState.OK, new Sounder(1, Sounder.TYPEID, 20, 0).State);
            var pulsing = new Sounder(1, Sounder.TYPEID, 30, 0);
            Assert.Equal(Device.DeviceState.Alarm, pulsing.State);
            Assert.Equal("Pulsing", pulsing.StatusText);
            Assert.Equal(Device.DeviceState.Fault, new Sounder(1, Sounder.TYPEID, 25, 0).State);
        }

        [Fact]
        public void IoUnitFaultOutranksAlarm()
        {
            // 0x88 is OK. Adding bit 0x10 (0x98) gives Alarm, and adding 0x01 as well (0x99) gives
            // Fault, so fault wins when both are set.
            Assert.Equal(Device.DeviceState.OK, new IoUnit(1, IoUnit.TYPEID, 0x88, 0).State);
            var alarm = new IoUnit(1, IoUnit.TYPEID, 0x98, 0);
            Assert.Equal(Device.DeviceState.Alarm, alarm.State);
            Assert.Equal("Flags: Channel 1 alarm", alarm.StatusText);
            Assert.Equal(Device.DeviceState.Fault, new IoUnit(1, IoUnit.TYPEID, 0x99, 0).State);
        }

        [Fact]
        public void RepeaterFaultBits()
        {
            // 0x84 is OK, 0x88 is a battery fault, and 0x48 is an alarm.
            Assert.Equal(Device.DeviceState.OK, new Repeater(1, Repeater.TYPEID, 0x84, 0).State);
            var battery = new Repeater(1, Repeater.TYPEID, 0x88, 0);
            Assert.Equal(Device.DeviceState.Fault, battery.State);
            Assert.Equal("Flags: Battery fault OK", battery.StatusText);
            Assert.Equal(Device.DeviceState.Alarm, new Repeater(1, Repeater.TYPEID, 0x48, 0).State);
        }

        [Fact]
        public void RFHybridFaultBitsReportFault()
        {
            // A blown fuse (bit 0) or an output fault (bit 1) is a fault on both hybrid variants.
            Assert.Equal(Device.DeviceState.Fault, new RFHybridConventional(1, RFHybridConventional.TYPEID, 0x01, 0).State);
            Assert.Equal(Device.DeviceState.Fault, new RFHybridAddressable(1, RFHybridAddressable.TYPEID, 0x01, 0).State);
            Assert.Equal(Device.DeviceState.Fault, new RFHybridAddressable(1, RFHybridAddressable.TYPEID, 0x02, 0).State);
            // On the addressable variant, bit 3 (0x08) alone reports Active rather than Fault.
            Assert.Equal(Device.DeviceState.Active, new RFHybridAddressable(1, RFHybridAddressable.TYPEID, 0x08, 0).State);
        }
    }
}
