/*
 * Each test runs one HybridTask job, or a short series of them, against the hub process that
 * HubLink starts, and then checks both the local HybridSettings and what the hub itself reports
 * through its console ("sys", "table") and its log of answered request codes. xRun starts a job,
 * waits until it is idle and fails the test with the job's FailureResult, while
 * xConnectAndRetrieve sets up the connected, fully read state that every later job expects. Jobs
 * that run until stopped (signal strength, packet errors, LED) are driven by hand: start, poll
 * with WaitFor, RequestStop, then WaitIdle.
 */
using System;
using System.Linq;
using Lorletor.Devices.Fire;
using Lorletor.SI.Config;
using Lorletor.SI.Hybrid;
using Lorletor.Utils;
using Xunit;
using DS = Lorletor.SI.Config.SISettings.DeviceState;

namespace Dallatia.Tests.Hybrid
{
    /// <summary>
    /// The hybrid tool's jobs (HybridTask) run over HybridCom and Mono's SerialPort against the hub
    /// stand-in. The hub starts with an optical detector (slot 0), a sounder (1), a booster (2) and a
    /// call point behind that booster (3); a sounder-detector and a call point wait in range.
    /// </summary>
    public class HybridTaskTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own hub process and a
        /// fresh answer log, and the Answered counts below cover only that test.
        /// </summary>
        private readonly HubLink mHub = new HubLink();
        private readonly SISettings.HybridSettings mSettings = new SISettings.HybridSettings();
        private readonly HybridCom mCom;

        public HybridTaskTests()
        {
            mSettings.CreateDefaultDevices();
            // HybridCom is built after Port is set, so it talks to HubLink's PC end of the cable.
            mSettings.Port = mHub.PcPort;
            mCom = new HybridCom(mSettings);
        }

        /// <summary>
        /// The HybridCom on the PC end is disposed before the link that owns the hub process.
        /// </summary>
        public void Dispose()
        {
            mCom.Dispose();
            mHub.Dispose();
        }

        /// <summary>
        /// WaitIdle throws TimeoutException if the job is still busy after the given seconds;
        /// otherwise the job has ended and its Result is read before the using block disposes it.
        /// </summary>
        private static void xRun(HybridTask task, int seconds = 30)
        {
            using (task)
            {
                task.Start();
                HubLink.WaitIdle(task, seconds);
                Assert.True(task.Result.SuccessResult != null, "task failed: " + task.Result.FailureResult);
            }
        }

        /// <summary>Connects and reads the whole hub, as the tool does before any other job.</summary>
        private void xConnectAndRetrieve()
        {
            // The order matters: RetrieveSettings needs the open connection and the versions read
            // by Connect.
            xRun(new HybridTask.Connect(mCom, mSettings));
            xRun(new HybridTask.RetrieveSettings(mCom, mSettings));
        }

        [Fact]
        public void Connect_OpensThePortAndReadsTheHubVersions()
        {
            xRun(new HybridTask.Connect(mCom, mSettings));

            Assert.True(mCom.IsConnected);
            Assert.Equal(new Version(2, 1, 0), mSettings.Hybrid.LoopVersion);
            Assert.Equal(new Version(1, 4, 2), mSettings.Hybrid.DisplayVersion);
            Assert.Equal(new Version(3, 0, 7), mSettings.Hybrid.RFVersion);
        }

        [Fact]
        public void RetrieveSettings_ReadsSystemParametersAndEveryTableSlot()
        {
            xConnectAndRetrieve();

            Assert.True(mSettings.AllRetrieved);
            Assert.Equal(12, mSettings.Hybrid.SystemID);
            Assert.Equal(3, mSettings.Hybrid.SystemFreq);
            Assert.True(mSettings.Hybrid.LatchedFaults);
            Assert.Equal(SISettings.HybridState.SounderTone.PulsedBeep, mSettings.Hybrid.GlobalTone);
            Assert.Equal(SISettings.HybridState.SounderVolume.db90, mSettings.Hybrid.GlobalVolume);
            Assert.Equal(0x20B00C, mSettings.Hybrid.HybridSerial.ByInt);

            // All 32 local slots are checked, so the test also proves that no slot past 3 is
            // marked commissioned.
            Assert.Equal(new[] { 0, 1, 2, 3 }, Enumerable.Range(0, 32).Where(i => mSettings.Devices[i].IsCommissioned));
            Assert.Equal(8, mSettings.Devices[1].Type);
            Assert.Equal(0x10A002, mSettings.Devices[1].Serial.ByInt);
            Assert.Equal(DS.SounderControl.SounderBeacon, mSettings.Devices[1].DeviceSounderControl);
            Assert.True(mSettings.HasAnyBoosters);
            // Slot 3 is the call point behind the booster in slot 2, so only that slot reports
            // IsOnBooster.
            Assert.True(mSettings.Devices[3].IsOnBooster);
            Assert.False(mSettings.Devices[0].IsOnBooster);
        }

        [Fact]
        public void SendSettings_WritesSystemParametersAndTableThenHardResets()
        {
            xConnectAndRetrieve();
            mSettings.Hybrid.SystemID = 40;
            mSettings.Hybrid.GlobalTone = SISettings.HybridState.SounderTone.BellTone;
            mSettings.Devices[1].Volume = SISettings.HybridState.SounderVolume.db70;
            mSettings.Devices[1].DeviceSounderControl = DS.SounderControl.BeaconOnly;

            // This job gets 60 s instead of the default 30 because it writes the whole table and
            // the system parameters.
            xRun(new HybridTask.SendSettings(mCom, mSettings, true, null), 60);

            // The first two fields of the hub's "sys" line are the SystemID just set (40) and the
            // frequency read earlier (3).
            Assert.StartsWith("40 3 1 0 7 16 ", mHub.Command("sys"));
            Assert.Equal("40", mHub.Table()[1][7].Substring(0, 2));          // beacon only (0x40), 70 dB (0)
            // The counts come from the hub's log of answered requests, so they cover the whole
            // test, including connect and retrieve.
            Assert.Equal(32, mHub.Answered(0x24));
            Assert.Equal(1, mHub.Answered(0x2C));
        }

        [Fact]
        public void Commission_ToHybrid_TakesEachDeviceInRangeIntoTheTable()
        {
            xConnectAndRetrieve();
            using (var task = new HybridTask.DoCommission(mCom, mSettings, HybridTask.DoCommission.MODE.Hybrid, 0))
            {
                task.Start();
                HubLink.WaitIdle(task, 30);
                Assert.NotNull(task.Result.SuccessResult);

                // TakeNewResults returns the devices found since the last call; both new devices
                // land in the first free slots, 4 and 5, after the commissioned 0 to 3.
                var found = task.TakeNewResults().Cast<DS>().ToArray();
                Assert.Equal(new byte[] { 4, 5 }, found.Select(d => d.Index));
                // The hub ended the session itself, so no end request was sent.
                Assert.Equal(0, mHub.Answered(0x06));
            }
            Assert.Equal(36, mSettings.Devices[4].Type);
            Assert.Equal(0x10A006, mSettings.Devices[5].Serial.ByInt);
            Assert.True(mSettings.Devices[5].IsCommissioned);
            // Keys of the hub's own table, read back over the console, show that the two new slots
            // were written to the hub as well as stored locally.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, mHub.Table().Keys);
        }

        [Fact]
        public void SignalStrength_CollectsReadingsUntilStopped()
        {
            xConnectAndRetrieve();
            using (var task = new HybridTask.RetrSignalStrength(mCom, mSettings, HybridTask.RetrSignalStrength.MODE.Global, 0))
            {
                task.Start();
                var results = new System.Collections.Generic.List<HybridTask.RetrSignalStrength.RESULT>();
                // The WaitFor predicate drains TakeNewResults on every poll, so readings that are
                // taken are never lost; it returns once at least 8 have arrived.
                HubLink.WaitFor(() => { results.AddRange(task.TakeNewResults().Cast<HybridTask.RetrSignalStrength.RESULT>()); return results.Count >= 8; }, 30);
                // The job keeps reading until asked, so it is stopped here and then gets 40 s to
                // finish.
                task.RequestStop();
                HubLink.WaitIdle(task, 40);
                Assert.NotNull(task.Result.SuccessResult);

                Assert.Equal(new byte[] { 0, 1, 2, 3 }, results.Select(r => r.AddressIndex).Distinct().OrderBy(i => i));
                Assert.Equal(31, results.First(r => r.AddressIndex == 1).RSSI.BgHybrid);
            }
            // Although readings kept arriving, the hub answered only one 0x0D request in the whole
            // test.
            Assert.Equal(1, mHub.Answered(0x0D));
            Assert.True(mSettings.Devices[2].GotRSSI);
            Assert.True(mSettings.Devices[2].AverageCountRSSI >= 2);
            // Slot 6 holds no device, so no reading is stored for it.
            Assert.False(mSettings.Devices[6].GotRSSI);
        }

        [Fact]
        public void DeviceVersions_ReadsEachDeviceUntilTheHubIsDone()
        {
            xConnectAndRetrieve();
            // Global mode reads every commissioned device; the job ends without a stop request.
            xRun(new HybridTask.RetrFirmware(mCom, mSettings, HybridTask.RetrFirmware.MODE.Global, 0));

            Assert.True(mSettings.Devices[3].GotFirmwareStatus);
            Assert.Equal(new Version(1, 2), mSettings.Devices[3].HostSoftwareVersion);       // call point, type 12
            Assert.Equal(new Version(3, 4), mSettings.Devices[3].RFVersion);
            // Slot 4 is empty in this test, because no commissioning ran, so it gets no firmware
            // status.
            Assert.False(mSettings.Devices[4].GotFirmwareStatus);
            Assert.Equal(0, mHub.Answered(0x15));
        }

        [Fact]
        public void PacketErrors_OfOneAddress_AreStoredForThatDeviceOnly()
        {
            xConnectAndRetrieve();
            // Address mode with index 2 reads only the booster in slot 2; the job runs until it is
            // stopped.
            using (var task = new HybridTask.RetrPEC(mCom, mSettings, HybridTask.RetrPEC.MODE.Address, 2))
            {
                task.Start();
                HubLink.WaitFor(() => mSettings.Devices[2].GotPacketErrorCount, 30);
                task.RequestStop();
                HubLink.WaitIdle(task, 40);
                Assert.NotNull(task.Result.SuccessResult);
            }
            Assert.Equal(10, mSettings.Devices[2].HybridPacketErrors);
            Assert.Equal(6, mSettings.Devices[2].DevicePacketErrors);
            // Slot 1 is not the addressed one, so its counts stay unread.
            Assert.False(mSettings.Devices[1].GotPacketErrorCount);
        }

        [Fact]
        public void EnableDisable_ChangesTheAddressThenAllAtHubAndLocally()
        {
            xConnectAndRetrieve();

            // The false argument disables; the target is the single address 1.
            xRun(new HybridTask.DoEnableDisable(mCom, mSettings, false, HybridTask.DoEnableDisable.TARGET.Address, 1));
            Assert.Equal(DS.DISABLESTATE.AddressDisabled, mSettings.Devices[1].DisableState);
            Assert.Equal(DS.DISABLESTATE.AddressEnabled, mSettings.Devices[0].DisableState);
            // Field 4 of a hub table entry is its disable column (see HubLink.Table for the field
            // order).
            Assert.Equal("3", mHub.Table()[1][4]);

            // With true and TARGET.All, every slot is enabled again, both locally and at the hub,
            // whatever its state before.
            xRun(new HybridTask.DoEnableDisable(mCom, mSettings, true, HybridTask.DoEnableDisable.TARGET.All, 0));
            Assert.Equal(DS.DISABLESTATE.AddressEnabled, mSettings.Devices[1].DisableState);
            Assert.All(mHub.Table().Values, e => Assert.Equal("0", e[4]));
        }

        [Fact]
        public void AlarmAndEvacuate_ReadBackAsTheToolReadsStatuses()
        {
            xConnectAndRetrieve();
            // "fire 0" is a hub console command sent before the evacuate job; it goes through
            // HubLink, not through HybridCom.
            mHub.Command("fire 0");
            xRun(new HybridTask.DoEvacuate(mCom, mSettings));
            // The statuses are read again with a second RetrieveSettings, because the assertions
            // decode Status1 and Status2 as the tool does.
            xRun(new HybridTask.RetrieveSettings(mCom, mSettings));

            DS detector = mSettings.Devices[0], sounder = mSettings.Devices[1];
            // RFDevices decodes a device's statuses by the category of its type.
            Assert.True(RFDevices.sIsInAlarm(RFDevices.sGetCategory(detector.Type), detector.Status1, detector.Status2));
            Assert.False(RFDevices.sIsFault(RFDevices.sGetCategory(detector.Type), detector.Status1, detector.Status2));
            Assert.True(RFDevices.sIsSounderActive(RFDevices.sGetCategory(sounder.Type), sounder.Status1, sounder.Status2));
        }

        [Fact]
        public void LEDOn_KeepsTheLedLitUntilStoppedThenSwitchesItOff()
        {
            xConnectAndRetrieve();
            using (var task = new HybridTask.LEDOn(mCom, mSettings, HybridTask.LEDOn.MODE.Address, 0))
            {
                task.Start();
                // IsStoppable is the job's sign that the LED is on and the job is waiting for a
                // stop.
                HubLink.WaitFor(() => task.IsStoppable, 30);
                Assert.True(task.IsStoppable);
                // Field 6 is status 2, and only the addressed slot 0 has its LED bit set; slot 1
                // stays at 00.
                Assert.Equal("04", mHub.Table()[0][6]);            // status 2, LED bit
                Assert.Equal("00", mHub.Table()[1][6]);

                task.RequestStop();
                HubLink.WaitIdle(task, 30);
                Assert.NotNull(task.Result.SuccessResult);
            }
            // After RequestStop the job switches the LED off before it ends.
            Assert.Equal("00", mHub.Table()[0][6]);
        }

        [Fact]
        public void Decommission_OfABooster_ClearsItAndTheDevicesBehindIt()
        {
            xConnectAndRetrieve();
            // Decommissioning the booster in slot 2 also takes out slot 3, the call point behind
            // it, so only slots 0 and 1 remain.
            xRun(new HybridTask.Decommission(mCom, mSettings, HybridTask.Decommission.MODE.DeviceOrBooster, false, 2));

            Assert.Equal(new[] { 0, 1 }, Enumerable.Range(0, 32).Where(i => mSettings.Devices[i].IsCommissioned));
            Assert.Equal(new[] { 0, 1 }, mHub.Table().Keys);
        }

        [Fact]
        public void BusyHub_FailsTheJobAndReportsWhatHoldsIt()
        {
            xConnectAndRetrieve();
            using (var led = new HybridTask.LEDOn(mCom, mSettings, HybridTask.LEDOn.MODE.Global, 0))
            {
                // A cancelled LED test leaves the hub in its test mode.
                led.Start();
                HubLink.WaitFor(() => led.IsStoppable, 30);
                // Stop with Cancel, unlike RequestStop, does not switch the LED off, so the hub
                // keeps its test mode.
                led.Stop(TaskControl.STOPREASON.Cancel);
            }
            using (var task = new HybridTask.RetrFirmware(mCom, mSettings, HybridTask.RetrFirmware.MODE.Global, 0))
            {
                task.Start();
                HubLink.WaitIdle(task, 30);
                // The firmware job fails at once because the hub is still busy in test mode.
                Assert.Null(task.Result.SuccessResult);
            }
            // The failed job records what holds the hub: the mode TestOn, and ModeAddress 32,
            // which the global LED test left.
            Assert.Equal(SISettings.HybridState.MODE.TestOn, mSettings.Hybrid.Mode);
            Assert.Equal(32, mSettings.Hybrid.ModeAddress);
            // No 0x14 request was answered, so the job stopped before it sent its main request.
            Assert.Equal(0, mHub.Answered(0x14));
        }

        [Fact]
        public void Reply_WithBadChecksumThenSplitAcrossReads_IsRetriedAndAssembled()
        {
            // Only Connect runs here, with no RetrieveSettings, so the Answered count covers just
            // that job and Refresh.
            xRun(new HybridTask.Connect(mCom, mSettings));
            mHub.Command("noise");
            mHub.Command("split");      // applies to the reply after the damaged one

            // Refresh must retry the reply with the bad checksum and then put the split reply
            // together from more than one read.
            xRun(new HybridTask.Refresh(mCom, mSettings));

            Assert.Equal(3, mHub.Answered(0x01));        // connect, the damaged reply, the split one
            Assert.Equal(new Version(3, 0, 7), mSettings.Hybrid.RFVersion);
        }
    }
}
