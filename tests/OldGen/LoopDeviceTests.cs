using System;
using Lorletor;
using Lorletor.LoopDevices;
using Lorletor.Utils;
using Xunit;

namespace Dallatia.Tests.OldGen
{
    /// <summary>
    /// The older loop-device model (005/006): devices made from their type code, their state and
    /// the category their marker interfaces give.
    /// </summary>
    public class LoopDeviceTests
    {
        public LoopDeviceTests()
        {
            // Scans the test's bin folder so CreateDefault and sGetCategory can find the device
            // classes by their type code.
            Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);
        }

        [Fact]
        public void AnalogueDetectorReadsItsStateAndNameFromTheResources()
        {
            Device d = Device.CreateDefault(1, typeof(FireDevice));
            Assert.IsType<DeviceI.OpticalDetector>(d);
            Assert.Equal("Optical Detector", d.DeviceTypeName);
            // 55 falls in the pre-alarm band and 5 in the fault band; StatusText follows State.
            d.AnalogueValue0 = 55;
            Assert.Equal(Device.DeviceState.PreAlarm, d.State);
            Assert.Equal("Pre-alarm", d.StatusText);
            d.AnalogueValue0 = 5;
            Assert.Equal("Fault", d.StatusText);
        }

        [Fact]
        public void DeviceWithoutAStateStillTakesReadings()
        {
            Device d = Device.CreateDefault(10, typeof(FireDevice));
            d.AnalogueValue0 = 20;
            Assert.Equal(20, d.AnalogueValue0);
            // Type 10 stores its readings but has no state of its own, so reading State throws.
            Assert.Throws<NotImplementedException>(() => d.State);
        }

        [Theory]
        [InlineData(201, RFDevices.DEVITECATEGORY.Booster)]
        [InlineData(11, RFDevices.DEVITECATEGORY.IOUnit)]
        [InlineData(12, RFDevices.DEVITECATEGORY.CallPoint)]
        [InlineData(32, RFDevices.DEVITECATEGORY.DetectorAV)]
        [InlineData(1, RFDevices.DEVITECATEGORY.Detector)]
        [InlineData(8, RFDevices.DEVITECATEGORY.Sounder)]
        public void CategoryFollowsTheMarkerInterfaces(byte type, RFDevices.DEVITECATEGORY expected)
        {
            // The category is taken from the marker interfaces on the class for each type code.
            Assert.Equal(expected, RFDevices.sGetCategory(type));
        }
    }
}
