/*
 * Runs each operation against a hybrid radio controller as a background task. The ThreadedTask
 * base calls xProcess, which binds the shared HybridCom to this task's thread connection, runs the
 * subclass's xExec and records either success or the exception message. Each nested task sends
 * start commands through HybridCom and then polls for results, pausing between polls. It writes
 * what it learns into the shared SISettings.HybridSettings, locking that object while doing so,
 * except where RetrieveSettings fills device records directly. Stoppable tasks keep a stop state
 * that another thread sets through RequestStop, and they queue results that another thread drains
 * through TakeNewResults while polling continues.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Lorletor.Utils;
using Lorletor.SI.Config;
using Lorletor.SI.Hybrid.Properties;
using Lorletor.Utils.XML;
using static Lorletor.Utils.TaskControl;
using Lorletor.Devices.Fire;

namespace Lorletor.SI.Hybrid
{
    /// <summary>
    /// Base for the hybrid tasks. Subclasses supply only xExec and leave logging of the overall
    /// outcome, and exception handling, to xProcess.
    /// </summary>
    public abstract class HybridTask : ThreadedTask
    {
        /// <summary>
        /// Communication object supplied by the caller. xProcess rebinds it to this task's thread
        /// connection before any subclass command is sent.
        /// </summary>
        protected readonly HybridCom mCom;
        /// <summary>
        /// Shared settings. The object itself is the monitor for the lock statements in these
        /// tasks, so other code that changes device state needs the same lock to coordinate with
        /// them.
        /// </summary>
        protected readonly SISettings.HybridSettings mSettings;
        
        public HybridTask(HybridCom com, SISettings.HybridSettings settings)
            : base("Hybrid communication task.")
        {
            mCom = com;
            mSettings = settings;
            // Turns off step display and selects log display mode. Progress then appears as the
            // RecordTry and RecordDone messages that each task writes.
            mCtrl.ShowSteps(false);
            base.xSetDisplayMode(DISPLAYMODE.Log);
        }

        /// <summary>
        /// Template run: bind the com object, execute, record. Any exception from xExec lands in
        /// the catch and is logged as a failure with its message, including a stop raised by
        /// EnsureShouldContinue, so nothing escapes the task thread.
        /// </summary>
        protected override void xProcess()
        {
            try
            {
                // Must come before xExec: the subclass commands below all go through mCom, and
                // this sets which thread connection it uses.
                mCom.SetCom(mCtrl.ThreadCom);
                xExec();
                // Success is written twice, once as the task result and once as the final done
                // entry.
                mCtrl.RecordResultSuccess(Resources.Success);
                mCtrl.RecordDone(Resources.Success, null, Resources.Success);
            }
            catch (Exception x)
            {
                // Reporting is wrapped so that a failure while recording the error is swallowed
                // rather than thrown out of the thread procedure.
                try
                {
                    mCtrl.RecordResultFailure(x.Message);
                    mCtrl.RecordDone(Resources.Failed, x.Message, Resources.Failed);
                }
                catch { }
            }
        }
        /// <summary>
        /// Subclass body. Throw to signal failure and return normally for success; xProcess writes
        /// the final success or failure entry.
        /// </summary>
        protected abstract void xExec();

        /// <summary>
        /// Adds cooperative stopping and a result queue for long polling tasks. xExec polls on the
        /// task thread while another thread may call RequestStop or TakeNewResults. The stop state
        /// is 0 (not stoppable), 1 (stoppable) or 2 (stop requested).
        /// </summary>
        public abstract class StoppableTask : HybridTask
        {
            /// <summary>
            /// True in states 1 and 2, so it stays true after a stop has been requested.
            /// </summary>
            public bool IsStoppable { get { return mStoppableMode > 0; } }
            public StoppableTask(HybridCom com, SISettings.HybridSettings settings) : base(com, settings) { }

            //use Interlocked.Exchange() on int
            int mStoppableMode = 0; //0=no, 1=yes, 2=stop-requested
            
            /// <summary>
            /// Moves to state 2 only if the task has opted in. A request made while the state is 0
            /// is dropped, not remembered for later.
            /// </summary>
            public void RequestStop()
            {
                if (!IsStoppable) return;
                Interlocked.Exchange(ref mStoppableMode, 2);
            }
            /// <summary>
            /// Default for tasks that produce no incremental results. Overrides drain their own
            /// list, so each result is handed out once.
            /// </summary>
            public virtual object[] TakeNewResults() { return new object[0]; }

            /// <summary>
            /// Overwrites the state outright. Enabling again after RequestStop turns a pending
            /// request (2) back into 1, and disabling (0) discards it.
            /// </summary>
            protected void xMakeStoppable(bool enable) { Interlocked.Exchange(ref mStoppableMode, enable ? 1 : 0); }
            /// <summary>
            /// True only in state 2; the xExec loops check this between polls.
            /// </summary>
            protected bool xIsStopRequested() { return mStoppableMode > 1; }
        }

        /// <summary>
        /// Opens the port, reads the version and then refreshes status for commissioned devices.
        /// Any failure disconnects before rethrowing.
        /// </summary>
        public class Connect : HybridTask
        {
            /// <summary>
            /// Port captured once at construction under the settings lock, so a later change to
            /// settings.Port does not affect this task.
            /// </summary>
            private readonly string mPort;

            public Connect(HybridCom com, SISettings.HybridSettings settings)
                : base(com, settings)
            {
                lock (mSettings) { mPort = settings.Port; }
            }

            protected override void xExec()
            {
                try
                {
                    // The connect attempt is logged with the port as its detail.
                    mCtrl.RecordTry(Resources.Connect, mPort, true);
                    mCom.Connect(mPort);

                    mCtrl.RecordTry(Resources.RequestVersion, false);
                    mCom.RetrVersion();

                    // Temporary states keyed by 0-based index (0 to 31). They are filled outside
                    // the lock so that slow controller queries do not hold the settings lock.
                    Dictionary<byte, SISettings.DeviceState> devices = new Dictionary<byte, SISettings.DeviceState>();
                    bool commissioned;

                    lock (mSettings)
                    {
                        // ResetStatus runs inside the same lock as the snapshot of which addresses
                        // are commissioned.
                        mSettings.ResetStatus();

                        //check if any devices are commissionned
                        commissioned = mSettings.AnyDeviceCommissioned;

                        //create Dictionary with device indexes
                        for (byte i = 0; i < 32; ++i)
                            if (mSettings.Devices[i].IsCommissioned)
                                devices[i] = new SISettings.DeviceState();
                    }

                    //retrieve device status info for those not null
                    if (commissioned)
                    {
                        // Queries each commissioned index in turn. The log shows index + 1, so
                        // index 0 is displayed with number 1.
                        foreach (byte index in devices.Keys)
                        {
                            mCtrl.RecordTry(Resources.RetrieveDeviceStatus, string.Format(Resources.AddressNumber, index + 1), false);
                            // Fills the temporary state, not the shared one, so a failure part way
                            // through leaves mSettings as ResetStatus left it.
                            mCom.RetrDevice(index, devices[index]);
                        }
                        // Copies back only the states the controller still reports as
                        // commissioned. The other addresses keep whatever ResetStatus left them.
                        lock (mSettings)
                        {
                            foreach (byte index in devices.Keys)
                                if (devices[index].IsCommissioned)
                                    mSettings.Devices[index].CopyStatus(devices[index]);
                        }
                    }
                }
                catch
                {
                    // Disconnects so that a failed connect or query does not leave the port open,
                    // then rethrows so that xProcess still records the failure.
                    mCom.Disconnect();
                    throw;
                }
            }
        }

        /// <summary>
        /// Same status refresh as Connect, but on a connection that is already open. It neither
        /// connects first nor disconnects on failure.
        /// </summary>
        public class Refresh : HybridTask
        {
            public Refresh(HybridCom com, SISettings.HybridSettings settings) : base(com, settings) { }

            protected override void xExec()
            {
                mCtrl.RecordTry(Resources.RequestVersion, false);
                mCom.RetrVersion();

                // Same pattern as Connect: decide under the lock which indexes are commissioned,
                // query them without it, then copy results back under it.
                Dictionary<byte, SISettings.DeviceState> devices = new Dictionary<byte, SISettings.DeviceState>();
                bool commissioned;

                lock (mSettings)
                {
                    // Status is cleared before the query, so addresses the controller no longer
                    // reports as commissioned keep only the cleared status.
                    mSettings.ResetStatus();

                    //check if any devices are commissionned
                    commissioned = mSettings.AnyDeviceCommissioned;

                    //create Dictionary with device indexes
                    for (byte i = 0; i < 32; ++i)
                        if (mSettings.Devices[i].IsCommissioned)
                            devices[i] = new SISettings.DeviceState();
                }

                //retrieve device status info for those not null
                if (commissioned)
                {
                    foreach (byte index in devices.Keys)
                    {
                        mCtrl.RecordTry(Resources.RetrieveDeviceStatus, string.Format(Resources.AddressNumber, index + 1), false);
                        // Errors propagate straight to xProcess; no cleanup is needed because
                        // nothing here was opened.
                        mCom.RetrDevice(index, devices[index]);
                    }
                    // Only states the controller reports as commissioned are copied back into the
                    // live device records.
                    lock (mSettings)
                    {
                        foreach (byte index in devices.Keys)
                            if (devices[index].IsCommissioned)
                                mSettings.Devices[index].CopyStatus(devices[index]);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the system parameters, then all 32 device records, in index order 0 to 31.
        /// </summary>
        public class RetrieveSettings : HybridTask
        {
            public RetrieveSettings(HybridCom com, SISettings.HybridSettings settings)
                : base(com, settings) { }

            protected override void xExec()
            {
                mCtrl.RecordTry(Resources.RetrieveSysParams, null, Resources.RetrieveSettings);
                mCom.RetrSystemParams();

                for (byte i = 0; i < 32; ++i)
                {
                    mCtrl.RecordTry(Resources.RetrieveDevice, string.Format(Resources.AddressNumber, i + 1), false);
                    // Writes straight into the shared device objects without locking mSettings.
                    // Connect and Refresh instead fill temporary states first.
                    mCom.RetrDevice(i, mSettings.Devices[i]);
                }

                // Logged only after all 32 reads succeed; any failed read throws before this
                // point.
                mCtrl.RecordDone(Resources.RetrievedAllDevices, false);
            }
        }

        /// <summary>
        /// Sends system parameters (optionally) and device records, then always ends the transfer
        /// and hard-resets the controller.
        /// </summary>
        public class SendSettings : HybridTask
        {
            /// <summary>
            /// When true, the system parameters are sent before the device records.
            /// </summary>
            private bool mHybrid;
            /// <summary>
            /// Indexes to send. Null means all 32 addresses.
            /// </summary>
            private List<int> mAddressIndexes;
            
            public SendSettings(HybridCom com, SISettings.HybridSettings settings, bool hybrid, List<int> addressIndexes)
                : base(com, settings)
            {
                mHybrid = hybrid;
                mAddressIndexes = addressIndexes;
            }

            protected override void xExec()
            {
                if (mHybrid)
                {
                    mCtrl.RecordTry(Resources.SendSysParams, null, Resources.SendSettings);
                    // Only in hybrid mode, and before the device transfer is opened.
                    mCom.SendSysParams();
                }

                mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.SendDevice), null, Resources.SendSettings);
                // Opens a device transfer that the finally block closes even if sending fails.
                mCom.SendDeviceStart();
                try
                {
                    for (byte i = 0; i < 32; ++i)
                    {
                        // The byte i widens to int for Contains. With the list {0, 5}, only
                        // indexes 0 and 5 are sent, and they are logged as 1 and 6.
                        if (mAddressIndexes == null || mAddressIndexes.Contains(i))
                        {
                            mCtrl.RecordTry(Resources.SendDevice, string.Format(Resources.AddressNumber, i + 1), false);
                            mCom.SendDevice(mSettings.Devices[i]);
                        }

                    }
                }
                finally
                {
                    // Runs even when a send throws. It ends the transfer, pauses 21000,
                    // hard-resets and pauses 2000, after which any pending exception continues on
                    // to xProcess.
                    mCtrl.RecordTry(string.Format(Resources.FinishingText, Resources.SendDevice), false);
                    mCom.SendDeviceEnd();

                    mCtrl.Sleep(21000);
                    mCtrl.RecordTry(Resources.HardReset, null, Resources.HardReset);
                    // A hard reset follows every transfer, whether or not all records went
                    // through.
                    mCom.HardReset();
                    mCtrl.Sleep(2000);
                }
            }
        }

        /// <summary>
        /// Commissions new devices in one of three modes and polls for each device found. Each
        /// device is written into settings and queued for TakeNewResults.
        /// </summary>
        public class DoCommission : StoppableTask
        {
            /// <summary>
            /// Hybrid and Booster enable stopping. Rescan never does, so RequestStop is ignored and
            /// it ends only when the controller reports termination or the task is cancelled.
            /// </summary>
            public enum MODE { Hybrid, Booster, Rescan };

            private MODE mMode;
            /// <summary>
            /// Address index passed with the Booster and Rescan start commands.
            /// </summary>
            private byte mIndex;
            /// <summary>
            /// Found devices not yet taken by TakeNewResults. The list is guarded by its own lock
            /// and holds at most one entry per device Index.
            /// </summary>
            private List<SISettings.DeviceState> mNewDevices = new List<SISettings.DeviceState>();

            public DoCommission(HybridCom com, SISettings.HybridSettings settings, MODE mode, byte index)
                : base(com, settings) { mMode = mode; mIndex = index; }

            public override object[] TakeNewResults()
            {
                // Copies and clears under one lock, so a device added concurrently lands in either
                // this batch or the next, with nothing lost between the copy and the clear.
                lock (mNewDevices) { SISettings.DeviceState[] devices = mNewDevices.ToArray(); mNewDevices.Clear(); return devices; }
            }

            protected override void xExec()
            {
                //start commissioning
                string txtNewDevices;
                // Sends the start command for the mode and picks the progress text. Stopping is
                // enabled only after the start command succeeds.
                switch (mMode)
                {
                    case MODE.Hybrid:
                        mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.CommissionedToHybrid), null, true);
                        mCom.CommissionStartAsHybrid();
                        txtNewDevices = Resources.ReceivingNewDevices;
                        xMakeStoppable(true);
                        break;
                    case MODE.Booster:
                        mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.CommissionToBooster), string.Format(Resources.AddressNumber, mIndex), true);
                        mCom.CommissionStartAsBooster(mIndex);
                        txtNewDevices = Resources.ReceivingNewDevices;
                        xMakeStoppable(true);
                        break;
                    case MODE.Rescan:
                        mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.SystemRescan), null, true);
                        mCom.CommissionStartAsRescan(mIndex);
                        txtNewDevices = Resources.RescanningNewDevices;
                        break;
                    default:
                        // Reached only for an enum value outside the three declared modes.
                        throw new NotImplementedException("Unknown commission mode.");
                }
                // This line is logged again after each found device so that the progress text
                // reappears below the found-device entry.
                mCtrl.RecordTry(txtNewDevices, null, true);

                //retrieve new devices
                bool retry = true;
                // foundCount is reported in whichever completion message ends the run. The local
                // retry above stays true when the loop ends on a stop request, meaning
                // CommissionEnd is still owed; it becomes false when the controller ended the
                // operation itself.
                int foundCount = 0;
                // Each pass honours cancellation, then stop, then polls once. A found device is
                // logged, stored and counted, and the next poll follows at once; an empty poll
                // waits 2000. Example: results device, device, nothing, then ok false give
                // foundCount 2 and no CommissionEnd.
                while (true)
                {
                    mCtrl.EnsureShouldContinue();
                    if (xIsStopRequested()) break;

                    SISettings.DeviceState newDevice = null;
                    bool ok = true;
                    // newDevice null means nothing new this time. ok false means the controller
                    // has ended the operation.
                    mCom.CommissionTryRetrNewDevice(out newDevice, out ok);
                    if (newDevice != null)
                    {
                        mCtrl.RecordDone(Resources.FoundDevice, string.Format(Resources.AddressNumber, newDevice.Address), true);
                        xGiveDevice(newDevice);
                        ++foundCount;
                        mCtrl.RecordTry(txtNewDevices, null, true);
                    }
                    // Checked after handling the device, so a device delivered together with ok
                    // false is still stored and counted.
                    if (!ok)
                    {
                        if (mMode == MODE.Rescan)
                            mCtrl.RecordDone(Resources.HybridTerminatedRescan, string.Format(Resources.FoundDeviceCount, foundCount), true);
                        else
                            mCtrl.RecordDone(Resources.HybridTerminatedCommission, string.Format(Resources.FoundDeviceCount, foundCount), true);
                        retry = false;
                        break;
                    }

                    // No pause after a found device, so a burst of devices is drained quickly.
                    if (newDevice == null)
                        mCtrl.Sleep(2000);
                }

                // True here only after a stop request. The other exits from the loop are the
                // ok-false break, which sets it false, and exceptions, which skip this block.
                if (retry)
                {
                    //end commissioning
                    switch (mMode)
                    {
                        case MODE.Hybrid:
                            mCtrl.RecordTry(string.Format(Resources.TerminatingText, Resources.CommissionedToHybrid), null, true);
                            break;
                        case MODE.Booster:
                            mCtrl.RecordTry(string.Format(Resources.TerminatingText, Resources.CommissionToBooster), string.Format(Resources.AddressNumber, mIndex), true);
                            break;
                        case MODE.Rescan:
                            mCtrl.RecordTry(string.Format(Resources.TerminatingText, Resources.SystemRescan), null, true);
                            break;
                        default:
                            throw new NotImplementedException("Unknown commission mode.");
                    }

                    // Stopping is disabled before CommissionEnd, so a late RequestStop is ignored
                    // during shutdown.
                    xMakeStoppable(false);
                    mCom.CommissionEnd();

                    if (mMode == MODE.Rescan)
                        mCtrl.RecordDone(Resources.RescanComplete, string.Format(Resources.FoundDeviceCount, foundCount), true);
                    else
                        mCtrl.RecordDone(Resources.CommissionComplete, string.Format(Resources.FoundDeviceCount, foundCount), true);
                }
            }

            /// <summary>
            /// Applies a found device to settings and queues it for TakeNewResults. A device that
            /// is not commissioned is returned from at once and reaches neither.
            /// </summary>
            protected void xGiveDevice(SISettings.DeviceState newDevice)
            {
                //update properties with new values
                if (!newDevice.IsCommissioned) return;   //should never happen
                // An Index beyond Devices skips the settings copy, but the device is still queued
                // below.
                lock (mSettings) if (newDevice.Index < mSettings.Devices.Count) mSettings.Devices[newDevice.Index].CopyFrom(newDevice);

                //add to mNewDevices list
                lock (mNewDevices)
                {
                    // Removes an older entry with the same Index before appending, so the queue
                    // holds the latest state per address in arrival order. For example, queue [3,
                    // 7] plus a new 3 becomes [7, 3].
                    for (int i = 0; i < mNewDevices.Count; ++i)
                    {
                        if (mNewDevices[i].Index == newDevice.Index)
                        {
                            mNewDevices.RemoveAt(i);
                            break;
                        }
                    }

                    mNewDevices.Add(newDevice);
                }
            }
        }

        /// <summary>
        /// Starts a wireless sync and polls until the controller reports that the result is final.
        /// </summary>
        public class WirelessSync : HybridTask
        {
            public WirelessSync(HybridCom com, SISettings.HybridSettings settings)
                : base(com, settings) { }

            protected override void xExec()
            {
                mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.WirelessSync),
                    null, Resources.WirelessSync);
                mCom.SyncStart();

                mCtrl.RecordTry(string.Format(Resources.TextInProgress, Resources.WirelessSync), false);
                bool retry;
                // retry true means the result is not final yet. The loop repeats with a pause of
                // 2000 and has no stop or EnsureShouldContinue check of its own.
                mCom.SyncTryRetrResult(out retry);
                while (retry)
                {
                    mCtrl.Sleep(2000);
                    mCom.SyncTryRetrResult(out retry);
                }
            }
        }

        /// <summary>
        /// Decommissions or clears one address (and, for a booster, its secondaries) or the whole
        /// system. After the controller finishes, it resets the matching local records to
        /// uncommissioned.
        /// </summary>
        public class Decommission : HybridTask
        {
            /// <summary>
            /// DeviceOrBooster acts on mIndex; All acts on the whole system.
            /// </summary>
            public enum MODE { DeviceOrBooster, All };

            private MODE mMode;
            /// <summary>
            /// Selects the CDROnly start commands instead of full decommissioning. The local reset
            /// afterwards is the same in both cases.
            /// </summary>
            private bool mClearOnly;
            private byte mIndex;

            public Decommission(HybridCom com, SISettings.HybridSettings settings, MODE mode, bool clearOnly, byte index)
                : base(com, settings)
            {
                mMode = mode;
                mClearOnly = clearOnly;
                mIndex = index;
            }

            protected override void xExec()
            {
                //if booster, get list of modules first
                List<byte> deviceIndexes = null;
                // deviceIndexes stays null unless the record at mIndex is categorised as a
                // booster. A non-null value later selects the booster wording and the reset of
                // secondaries.
                if (mMode == MODE.DeviceOrBooster)
                {
                    lock (mSettings)
                    {
                        if (RFDevices.sGetCategory(mSettings.Devices[mIndex].Type) == RFDevices.DEVITECATEGORY.Booster)
                        {
                            deviceIndexes = new List<byte>();
                            // Collects devices whose Source is the booster's 1-based address
                            // (Source from 1 to 32 with Source - 1 == mIndex). For a booster at
                            // index 4, the devices with Source 5 are gathered.
                            foreach (SISettings.DeviceState device in mSettings.Devices)
                                if (device.Source >= 1 && device.Source <= 32 && (device.Source - 1) == mIndex)
                                    deviceIndexes.Add(device.Index);
                        }
                    }
                }


                //start operation
                string txtInProgress;
                // Message text depends on three choices: clear or decommission, booster or single
                // device, and one address or all.
                if (mClearOnly)
                {
                    if (mMode == MODE.DeviceOrBooster)
                        txtInProgress = (deviceIndexes != null) ? Resources.ClearBooster : Resources.ClearDevice;
                    else
                        txtInProgress = Resources.ClearAll;
                }
                else
                {
                    if (mMode == MODE.DeviceOrBooster)
                        txtInProgress = (deviceIndexes != null) ? Resources.DecommissionBooster : Resources.DecommissionDevice;
                    else
                        txtInProgress = Resources.DecommissionAll;
                }
                // An address is shown only for single-address operations, as mIndex + 1.
                string addr = null;
                if (mMode == MODE.DeviceOrBooster)
                    addr = string.Format(Resources.AddressNumber, mIndex + 1);
                mCtrl.RecordTry(string.Format(Resources.StartingText, txtInProgress), addr, txtInProgress);

                // Start command chosen by the same two flags as the text above.
                if (mClearOnly)
                {
                    if (mMode == MODE.DeviceOrBooster)
                        mCom.DecommissionStartAsCDROnlyDevice(mIndex);
                    else
                        mCom.DecommissionStartAsCDROnlyAll();
                }
                else
                {
                    if (mMode == MODE.DeviceOrBooster)
                        mCom.DecommissionStartAsDevice(mIndex);
                    else
                        mCom.DecommissionStartAsAll();
                }

                //retrieve results
                mCtrl.RecordTry(string.Format(Resources.TextInProgress, txtInProgress), false);
                // active true means the operation is still running. The loop polls every 2000 and
                // has no stop or cancellation check of its own.
                bool active;
                mCom.DecommissionRetrResult(out active);
                while (active)
                {
                    mCtrl.Sleep(2000);
                    mCom.DecommissionRetrResult(out active);
                }

                // Local records are reset only after the controller finishes. A failure while
                // polling throws before this point and skips the reset.
                lock (mSettings)
                {
                    if (mMode == MODE.DeviceOrBooster)
                    {
                        // Resets the target and, for a booster, the secondaries gathered at the
                        // start; Source values are not scanned again.
                        mSettings.Devices[mIndex].ResetToUncommissioned(true, true);
                        //clear secondaries also
                        if (deviceIndexes != null)
                            foreach (byte deviceIndex in deviceIndexes)
                                mSettings.Devices[deviceIndex].ResetToUncommissioned(true, true);
                    }
                    else
                    {
                        // All mode resets all 32 records regardless of their previous commissioned
                        // state.
                        foreach (SISettings.DeviceState device in mSettings.Devices)
                            device.ResetToUncommissioned(true, true);
                    }
                }
            }
        }

        /// <summary>
        /// Enables or disables devices on the controller, waits for confirmation, then updates each
        /// affected local DisableState through a lookup table.
        /// </summary>
        public class DoEnableDisable : HybridTask
        {
            /// <summary>
            /// All and Sounders act system-wide; Address acts on mAddressIndex alone.
            /// </summary>
            public enum TARGET { All, Sounders, Address };
            /// <summary>
            /// Lookup from target to enable flag to current DisableState to new DisableState. It is
            /// applied to the local records after the controller confirms.
            /// </summary>
            private static readonly Dictionary<TARGET, Dictionary<bool, Dictionary<SISettings.DeviceState.DISABLESTATE, SISettings.DeviceState.DISABLESTATE>>> msDisableMap;

            private bool mEnable;
            private TARGET mTarget;
            private byte mAddressIndex;

            public DoEnableDisable(HybridCom com, SISettings.HybridSettings settings, bool enable, TARGET target, byte addressIndex)
                : base(com, settings)
            {
                mEnable = enable;
                mTarget = target;
                mAddressIndex = addressIndex;
            }

            /// <summary>
            /// Built once per process. All and Address map each of the four states to
            /// AddressEnabled when enabling and to AddressDisabled when disabling. Sounders changes
            /// only the output stage: disabling turns AddressEnabled into OutputStageDisabled,
            /// enabling turns OutputStageDisabled into AddressEnabled, and AddressDisabled and
            /// InputStageDisabled pass through. Only these four states are keys, so any other value
            /// would make the lookup throw KeyNotFoundException.
            /// </summary>
            static DoEnableDisable()
            {
                msDisableMap = new Dictionary<TARGET, Dictionary<bool, Dictionary<SISettings.DeviceState.DISABLESTATE, SISettings.DeviceState.DISABLESTATE>>>();
                //all
                msDisableMap[TARGET.All] = new Dictionary<bool, Dictionary<SISettings.DeviceState.DISABLESTATE, SISettings.DeviceState.DISABLESTATE>>();
                msDisableMap[TARGET.All][true] = new Dictionary<SISettings.DeviceState.DISABLESTATE, SISettings.DeviceState.DISABLESTATE>();
                msDisableMap[TARGET.All][true][SISettings.DeviceState.DISABLESTATE.AddressEnabled] = SISettings.DeviceState.DISABLESTATE.AddressEnabled;
                msDisableMap[TARGET.All][true][SISettings.DeviceState.DISABLESTATE.AddressDisabled] = SISettings.DeviceState.DISABLESTATE.AddressEnabled;
                msDisableMap[TARGET.All][true][SISettings.DeviceState.DISABLESTATE.InputStageDisabled] = SISettings.DeviceState.DISABLESTATE.AddressEnabled;
                msDisableMap[TARGET.All][true][SISettings.DeviceState.DISABLESTATE.OutputStageDisabled] = SISettings.DeviceState.DISABLESTATE.AddressEnabled;
                msDisableMap[TARGET.All][false] = new Dictionary<SISettings.DeviceState.DISABLESTATE, SISettings.DeviceState.DISABLESTATE>();
                msDisableMap[TARGET.All][false][SISettings.DeviceState.DISABLESTATE.AddressEnabled] = SISettings.DeviceState.DISABLESTATE.AddressDisabled;
                msDisableMap[TARGET.All][false][SISettings.DeviceState.DISABLESTATE.AddressDisabled] = SISettings.DeviceState.DISABLESTATE.AddressDisabled;
                msDisableMap[TARGET.All][false][SISettings.DeviceState.DISABLESTATE.InputStageDisabled] = SISettings.DeviceState.DISABLESTATE.AddressDisabled;
                msDisableMap[TARGET.All][false][SISettings.DeviceState.DISABLESTATE.OutputStageDisabled] = SISettings.DeviceState.DISABLESTATE.AddressDisabled;
                //sounders
                msDisableMap[TARGET.Sounders] = new Dictionary<bool, Dictionary<SISettings.DeviceState.DISABLESTATE, SISettings.DeviceState.DISABLESTATE>>();
                msDisableMap[TARGET.Sounders][true] = new Dictionary<SISettings.DeviceState.DISABLESTATE, SISettings.DeviceState.DISABLESTATE>();
                msDisableMap[TARGET.Sounders][true][SISettings.DeviceState.DISABLESTATE.AddressEnabled] = SISettings.DeviceState.DISABLESTATE.AddressEnabled;
                msDisableMap[TARGET.Sounders][true][SISettings.DeviceState.DISABLESTATE.AddressDisabled] = SISettings.DeviceState.DISABLESTATE.AddressDisabled;
                msDisableMap[TARGET.Sounders][true][SISettings.DeviceState.DISABLESTATE.InputStageDisabled] = SISettings.DeviceState.DISABLESTATE.InputStageDisabled;
                msDisableMap[TARGET.Sounders][true][SISettings.DeviceState.DISABLESTATE.OutputStageDisabled] = SISettings.DeviceState.DISABLESTATE.AddressEnabled;
                msDisableMap[TARGET.Sounders][false] = new Dictionary<SISettings.DeviceState.DISABLESTATE, SISettings.DeviceState.DISABLESTATE>();
                msDisableMap[TARGET.Sounders][false][SISettings.DeviceState.DISABLESTATE.AddressEnabled] = SISettings.DeviceState.DISABLESTATE.OutputStageDisabled;
                msDisableMap[TARGET.Sounders][false][SISettings.DeviceState.DISABLESTATE.AddressDisabled] = SISettings.DeviceState.DISABLESTATE.AddressDisabled;
                msDisableMap[TARGET.Sounders][false][SISettings.DeviceState.DISABLESTATE.InputStageDisabled] = SISettings.DeviceState.DISABLESTATE.InputStageDisabled;
                msDisableMap[TARGET.Sounders][false][SISettings.DeviceState.DISABLESTATE.OutputStageDisabled] = SISettings.DeviceState.DISABLESTATE.OutputStageDisabled;
                //address
                msDisableMap[TARGET.Address] = new Dictionary<bool, Dictionary<SISettings.DeviceState.DISABLESTATE, SISettings.DeviceState.DISABLESTATE>>();
                msDisableMap[TARGET.Address][true] = new Dictionary<SISettings.DeviceState.DISABLESTATE, SISettings.DeviceState.DISABLESTATE>();
                msDisableMap[TARGET.Address][true][SISettings.DeviceState.DISABLESTATE.AddressEnabled] = SISettings.DeviceState.DISABLESTATE.AddressEnabled;
                msDisableMap[TARGET.Address][true][SISettings.DeviceState.DISABLESTATE.AddressDisabled] = SISettings.DeviceState.DISABLESTATE.AddressEnabled;
                msDisableMap[TARGET.Address][true][SISettings.DeviceState.DISABLESTATE.InputStageDisabled] = SISettings.DeviceState.DISABLESTATE.AddressEnabled;
                msDisableMap[TARGET.Address][true][SISettings.DeviceState.DISABLESTATE.OutputStageDisabled] = SISettings.DeviceState.DISABLESTATE.AddressEnabled;
                msDisableMap[TARGET.Address][false] = new Dictionary<SISettings.DeviceState.DISABLESTATE, SISettings.DeviceState.DISABLESTATE>();
                msDisableMap[TARGET.Address][false][SISettings.DeviceState.DISABLESTATE.AddressEnabled] = SISettings.DeviceState.DISABLESTATE.AddressDisabled;
                msDisableMap[TARGET.Address][false][SISettings.DeviceState.DISABLESTATE.AddressDisabled] = SISettings.DeviceState.DISABLESTATE.AddressDisabled;
                msDisableMap[TARGET.Address][false][SISettings.DeviceState.DISABLESTATE.InputStageDisabled] = SISettings.DeviceState.DISABLESTATE.AddressDisabled;
                msDisableMap[TARGET.Address][false][SISettings.DeviceState.DISABLESTATE.OutputStageDisabled] = SISettings.DeviceState.DISABLESTATE.AddressDisabled;
            }


            protected override void xExec()
            {
                // Two parallel switches pick the enable or disable start command. For Address, the
                // index is sent and logged as mAddressIndex + 1.
                if (mEnable)
                {
                    switch (mTarget)
                    {
                        case TARGET.All:
                            mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.EnableAll), null, Resources.EnableAll);
                            mCom.EnableStartAsAll();
                            break;
                        case TARGET.Sounders:
                            mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.EnableSounders), null, Resources.EnableSounders);
                            mCom.EnableStartAsSounders();
                            break;
                        case TARGET.Address:
                            mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.EnableDevice), string.Format(Resources.AddressNumber, mAddressIndex + 1), Resources.EnableDevice);
                            mCom.EnableStartAsAddress(mAddressIndex);
                            break;
                        default:
                            throw new NotImplementedException("Unknown TARGET type.");
                    }
                }
                else
                {
                    switch (mTarget)
                    {
                        case TARGET.All:
                            mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.DisableAll), null, Resources.DisableAll);
                            mCom.DisableStartAsAll();
                            break;
                        case TARGET.Sounders:
                            mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.DisableSounders), null, Resources.DisableSounders);
                            mCom.DisableStartAsSounders();
                            break;
                        case TARGET.Address:
                            mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.DisableDevice), string.Format(Resources.AddressNumber, mAddressIndex + 1), Resources.DisableDevice);
                            mCom.DisableStartAsAddress(mAddressIndex);
                            break;
                        default:
                            throw new NotImplementedException("Unknown TARGET type.");
                    }
                }

                //retrieve results
                mCtrl.RecordTry(Resources.ObtainingConfirmation, false);
                // active true means confirmation is still pending. Each repeat checks cancellation
                // and then waits 2000.
                bool active;
                mCom.EnableDisbleRetrResult(out active);
                while (active)
                {
                    mCtrl.EnsureShouldContinue();
                    mCtrl.Sleep(2000);
                    mCom.EnableDisbleRetrResult(out active);
                }

                // Holds references to the live settings objects, not copies, so changes made
                // through it land in mSettings directly. For Address, only mAddressIndex is
                // considered.
                Dictionary<byte, SISettings.DeviceState> devices = new Dictionary<byte, SISettings.DeviceState>();
                lock (mSettings)
                {
                    for (byte i = 0; i < 32; ++i)
                        if (mTarget == TARGET.Address && i != mAddressIndex)
                            continue;
                        else if (mSettings.Devices[i].IsCommissioned)
                            devices[i] = mSettings.Devices[i];
                }

                // The lock was released after collecting, so IsCommissioned is checked again
                // before each change.
                lock (mSettings)
                {
                    foreach (byte index in devices.Keys)
                    {
                        SISettings.DeviceState device = devices[index];
                        if (!device.IsCommissioned) continue;
                        // Example: disabling Sounders on a device at AddressEnabled gives
                        // OutputStageDisabled; a later Sounders enable gives AddressEnabled, and
                        // an All disable gives AddressDisabled.
                        device.DisableState = msDisableMap[mTarget][mEnable][device.DisableState];
                    }
                }

                mCtrl.RecordDone(Resources.Success, false);
            }
        }

        /// <summary>
        /// Lights the test LED globally or at one address, holds it until RequestStop, then turns
        /// it off and waits for the controller to confirm.
        /// </summary>
        public class LEDOn : StoppableTask
        {
            public enum MODE { Global, Address };

            private MODE mMode;
            private byte mIndex;

            public LEDOn(HybridCom com, SISettings.HybridSettings settings, MODE mode, byte addressIndex)
                : base(com, settings) { mMode = mode; mIndex = addressIndex; }

            /// <summary>
            /// The sequence is: start command, wait for the on confirmation, wait for a stop
            /// request, end command, wait for the off confirmation.
            /// </summary>
            protected override void xExec()
            {
                switch (mMode)
                {
                    case MODE.Global:
                        mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.TestLED), Resources.Global, true);
                        mCom.LEDOnStartAsGlobal();
                        mCtrl.RecordDone(Resources.SystemLEDsOnPleaseWait, Resources.Global, true);
                        break;
                    case MODE.Address:
                        mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.TestLED), string.Format(Resources.AddressNumber, mIndex + 1), true);
                        mCom.LEDOnStartAsAddress(mIndex);
                        mCtrl.RecordDone(Resources.DeviceLEDOnPleaseWait, string.Format(Resources.AddressNumber, mIndex + 1), true);
                        break;
                    default:
                        throw new NotImplementedException("Unknown mode.");
                }

                //wait for active confirmation
                bool confirmed = false;
                // The stop state is still 0 here, so RequestStop is ignored and this wait ends on
                // confirmation or cancellation. A false active flag counts as confirmation; polls
                // are 1000 apart.
                while (true)
                {
                    mCtrl.EnsureShouldContinue();
                    if (xIsStopRequested()) break;

                    bool active;
                    mCom.LEDOnRetrResult(out active);
                    if (!active)
                    {
                        confirmed = true;
                        break;
                    }
                    mCtrl.Sleep(1000);
                }

                // From here RequestStop takes effect.
                xMakeStoppable(true);

                //display result
                if (confirmed)
                {
                    switch (mMode)
                    {
                        case MODE.Global:
                            mCtrl.RecordDone(Resources.SystemLEDsOn, Resources.Global, true);
                            break;
                        case MODE.Address:
                            mCtrl.RecordDone(Resources.DeviceLEDOn, string.Format(Resources.AddressNumber, mIndex + 1), true);
                            break;
                        default:
                            throw new NotImplementedException("Unknown mode.");
                    }

                    //wait until termination
                    while (true)
                    {
                        // Holds the LED on until a stop request or cancellation, with a pause of 2
                        // between checks.
                        mCtrl.EnsureShouldContinue();
                        if (xIsStopRequested()) break;
                        mCtrl.Sleep(2);
                    }
                }

                // Stopping is turned off before the end command, so RequestStop is ignored while
                // the LEDs are switched off.
                xMakeStoppable(false);

                //send inactive command
                switch (mMode)
                {
                    case MODE.Global:
                        mCtrl.RecordTry(string.Format(Resources.TerminatingText, Resources.TestLED), Resources.Global, true);
                        mCom.LEDOnEndAsGlobal();
                        mCtrl.RecordDone(Resources.SystemLEDsOffPleaseWait, Resources.Global, true);
                        break;
                    case MODE.Address:
                        mCtrl.RecordTry(string.Format(Resources.TerminatingText, Resources.TestLED), string.Format(Resources.AddressNumber, mIndex + 1), true);
                        mCom.LEDOnEndAsAddress(mIndex);
                        mCtrl.RecordDone(Resources.DeviceLEDOffPleaseWait, string.Format(Resources.AddressNumber, mIndex + 1), true);
                        break;
                    default:
                        throw new NotImplementedException("Unknown mode.");
                }

                //wait for inactive confirmation
                while (true)
                {
                    // Ends when the controller reports inactive, polling every 1000, or on
                    // cancellation.
                    mCtrl.EnsureShouldContinue();
                    if (xIsStopRequested()) break;

                    bool active;
                    mCom.LEDOnRetrResult(out active);
                    if (!active)
                        break;
                    mCtrl.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Streams signal-strength readings, globally or for one address, until the controller ends
        /// the run or a stop is requested. Each reading updates settings statistics and is queued.
        /// </summary>
        public class RetrSignalStrength : StoppableTask
        {
            public enum MODE { Global, Address };
            
            /// <summary>
            /// One timestamped RSSI reading for one address index, convertible to and from a single
            /// line of text.
            /// </summary>
            public class RESULT
            {
                public readonly DateTime Time;
                public readonly byte AddressIndex;
                public readonly SISettings.DeviceState.RSSIInt32 RSSI;
                public RESULT(DateTime time, byte addressIndex, SISettings.DeviceState.RSSIInt32 rssi)
                {
                    Time = time;
                    AddressIndex = addressIndex;
                    RSSI = rssi;
                }
                /// <summary>
                /// Parses index, RSSI and time separated by spaces, as GenText writes them. The
                /// time itself contains a space, so the RSSI text must not: RSSI ends at the second
                /// space. n &lt; 1 rejects a missing or leading space, and byte.Parse throws for an
                /// index above 255.
                /// </summary>
                public RESULT(string text)
                {
                    int n = text.IndexOf(' ');
                    if (n < 1)
                        throw new FormatException();
                    AddressIndex = byte.Parse(text.Substring(0, n));

                    // Searched from n + 1, so a found position is at least 2 and only a missing
                    // space (-1) fails the check.
                    int n2 = text.IndexOf(' ', n + 1);
                    if (n2 < 1)
                        throw new FormatException();
                    RSSI = new SISettings.DeviceState.RSSIInt32();
                    RSSI.SetByText(text.Substring(n + 1, n2 - n - 1));

                    // The rest of the line after the second space is parsed with the culture from
                    // Cultures.GetEnglishGB, whose format must accept the day-first dd/MM/yyyy
                    // text that GenText writes.
                    Time = DateTime.Parse(text.Substring(n2 + 1), Cultures.GetEnglishGB().DateTimeFormat);
                }
                /// <summary>
                /// Inverse of the text constructor: index, RSSI text and time as dd/MM/yyyy
                /// HH:mm:ss, separated by single spaces.
                /// </summary>
                public string GenText()
                {
                    return AddressIndex.ToString() + " " + RSSI.GenText() + " "
                        + Time.ToString("dd/MM/yyyy HH:mm:ss");
                }

                /// <summary>
                /// Folds this reading into the device's running statistics under the settings lock.
                /// Indexes beyond Devices are ignored.
                /// </summary>
                public void ApplyToSettings(SISettings.HybridSettings settings)
                {
                    lock (settings)
                    {
                        if (AddressIndex >= 0 && AddressIndex < settings.Devices.Count)
                        {
                            SISettings.DeviceState device = settings.Devices[AddressIndex];

                            // Marks that this device now has at least one RSSI reading.
                            device.GotRSSI = true;

                            device.CurrentRSSI = RSSI;
                            device.CurrentRSSI.CalculateStrengths();

                            // The flag is true only while AverageCountRSSI is still 0, because the
                            // count is incremented last. This marks the first reading for
                            // UpdateMin and UpdateMax.
                            device.MinRSSI.UpdateMin(RSSI, device.AverageCountRSSI == 0);

                            device.MaxRSSI.UpdateMax(RSSI, device.AverageCountRSSI == 0);

                            // Sum and count are updated together, so an average can be derived as
                            // sum / count.
                            device.AverageSumRSSI.AddToTotal(RSSI);
                            device.AverageCountRSSI++;
                        }
                    }
                }

                public override string ToString() { return GenText(); }
            }


            private MODE mMode;
            private byte mIndex;
            /// <summary>
            /// Readings not yet taken by TakeNewResults, guarded by their own lock.
            /// </summary>
            private List<RESULT> mResults = new List<RESULT>();

            public RetrSignalStrength(HybridCom com, SISettings.HybridSettings settings, MODE mode, byte addressIndex)
                : base(com, settings) { mMode = mode; mIndex = addressIndex; }

            public override object[] TakeNewResults()
            {
                // Copies and clears under one lock, so a reading queued concurrently goes into
                // this batch or the next.
                lock (mResults) { RESULT[] results = mResults.ToArray(); mResults.Clear(); return results; }
            }

            protected override void xExec()
            {
                switch (mMode)
                {
                    case MODE.Global:
                        mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.RetrieveSignalStrength), Resources.Global, true);
                        mCom.RSSIStartAsGlobal();
                        mCtrl.RecordDone(Resources.ReceivingResults, Resources.Global, true);
                        break;
                    case MODE.Address:
                        mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.RetrieveSignalStrength), string.Format(Resources.AddressNumber, mIndex + 1), true);
                        mCom.RSSIStartAsAddress(mIndex);
                        mCtrl.RecordDone(Resources.ReceivingResults, string.Format(Resources.AddressNumber, mIndex + 1), true);
                        break;
                    default:
                        throw new NotImplementedException("Unknown mode.");
                }

                // Stoppable as soon as the start command has been sent.
                xMakeStoppable(true);

                bool retry = true;

                // Same polling pattern as DoCommission. A reading is applied and queued, ok false
                // means the controller ended the run, and only empty polls wait 2000.
                while (true)
                {
                    mCtrl.EnsureShouldContinue();
                    if (xIsStopRequested()) break;

                    byte? index;
                    SISettings.DeviceState.RSSIInt32 rssi;
                    bool ok;

                    mCom.RSSITryRetrNewResult(out index, out rssi, out ok);
                    if (index.HasValue)
                    {
                        // Stamped with the local time when the poll returned, not a time supplied
                        // by the controller.
                        xGiveResult(new RESULT(DateTime.Now, index.Value, rssi));
                    }
                    if (!ok)
                    {
                        mCtrl.RecordDone(Resources.RetrieveSignalStrengthComplete, null, true);
                        retry = false;
                        break;
                    }
                    if (!index.HasValue)
                        mCtrl.Sleep(2000);
                }

                // True only after a stop request, so RSSIEnd is sent only when this side ended the
                // run.
                if (retry)
                {
                    switch (mMode)
                    {
                        case MODE.Global:
                            mCtrl.RecordTry(string.Format(Resources.TerminatingText, Resources.RetrieveSignalStrength), Resources.Global, true);
                            break;
                        case MODE.Address:
                            mCtrl.RecordTry(string.Format(Resources.TerminatingText, Resources.RetrieveSignalStrength), string.Format(Resources.AddressNumber, mIndex + 1), true);
                            break;
                        default:
                            throw new NotImplementedException("Unknown mode.");
                    }
                    mCom.RSSIEnd();
                }

                xMakeStoppable(false);

                // Written whichever way the loop ended.
                mCtrl.RecordDone(Resources.RetrieveSignalStrengthComplete, true);
            }

            /// <summary>
            /// Updates settings first, then queues the same object for TakeNewResults.
            /// </summary>
            protected void xGiveResult(RESULT result)
            {
                result.ApplyToSettings(mSettings);
                lock (mResults) { mResults.Add(result); }
            }
        }

        /// <summary>
        /// Reads host and RF firmware versions, globally or for one address, using the same start,
        /// poll and stop sequence as RetrSignalStrength.
        /// </summary>
        public class RetrFirmware : StoppableTask
        {
            public enum MODE { Global, Address };
            /// <summary>
            /// Host and RF versions as returned for one address index.
            /// </summary>
            public class RESULT
            {
                public byte AddressIndex;
                public Version HostVersion;
                public Version RFVersion;
                public RESULT(byte index, Version host, Version rf)
                {
                    AddressIndex = index;
                    HostVersion = host;
                    RFVersion = rf;
                }
            }

            private MODE mMode;
            private byte mIndex;
            /// <summary>
            /// Results not yet taken by TakeNewResults, guarded by their own lock.
            /// </summary>
            private List<RESULT> mResults = new List<RESULT>();

            public RetrFirmware(HybridCom com, SISettings.HybridSettings settings, MODE mode, byte addressIndex)
                : base(com, settings) { mMode = mode; mIndex = addressIndex; }

            public override object[] TakeNewResults()
            {
                lock (mResults) { RESULT[] results = mResults.ToArray(); mResults.Clear(); return results; }
            }

            protected override void xExec()
            {
                switch (mMode)
                {
                    case MODE.Global:
                        mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.RetrieveFirmware), Resources.Global, true);
                        mCom.DeviceVerStartAsGlobal();
                        mCtrl.RecordDone(Resources.ReceivingResults, Resources.Global, true);
                        break;
                    case MODE.Address:
                        mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.RetrieveFirmware), string.Format(Resources.AddressNumber, mIndex + 1), true);
                        mCom.DeviceVerStartAsAddress(mIndex);
                        mCtrl.RecordDone(Resources.ReceivingResults, string.Format(Resources.AddressNumber, mIndex + 1), true);
                        break;
                    default:
                        throw new NotImplementedException("Unknown mode.");
                }

                // Stoppable as soon as the start command has been sent.
                xMakeStoppable(true);

                bool retry = true;

                while (true)
                {
                    mCtrl.EnsureShouldContinue();
                    if (xIsStopRequested()) break;

                    byte? index;
                    Version host, rf;
                    bool ok;


                    // index null means no result this poll. host and rf are stored as returned.
                    mCom.DeviceVerTryRetrNewResult(out index, out host, out rf, out ok);
                    if (index.HasValue)
                    {
                        xGiveResult(new RESULT(index.Value, host, rf));
                    }
                    if (!ok)
                    {
                        mCtrl.RecordDone(Resources.RetrieveFirmwareComplete, null, true);
                        retry = false;
                        break;
                    }
                    if (!index.HasValue)
                        mCtrl.Sleep(2000);
                }

                // True only after a stop request, so DeviceVerEnd is sent only when this side
                // ended the run.
                if (retry)
                {
                    switch (mMode)
                    {
                        case MODE.Global:
                            mCtrl.RecordTry(string.Format(Resources.TerminatingText, Resources.RetrieveFirmware), Resources.Global, true);
                            break;
                        case MODE.Address:
                            mCtrl.RecordTry(string.Format(Resources.TerminatingText, Resources.RetrieveFirmware), string.Format(Resources.AddressNumber, mIndex + 1), true);
                            break;
                        default:
                            throw new NotImplementedException("Unknown mode.");
                    }
                    mCom.DeviceVerEnd();
                }

                xMakeStoppable(false);

                mCtrl.RecordDone(Resources.RetrieveFirmwareComplete, true);
            }
            /// <summary>
            /// Marks the device as having firmware data and stores both versions under the settings
            /// lock. An index beyond Devices is still queued for TakeNewResults.
            /// </summary>
            protected void xGiveResult(RESULT result)
            {
                lock (mSettings)
                {
                    if (result.AddressIndex >= 0 && result.AddressIndex < mSettings.Devices.Count)
                    {
                        mSettings.Devices[result.AddressIndex].GotFirmwareStatus = true;
                        mSettings.Devices[result.AddressIndex].HostSoftwareVersion = result.HostVersion;
                        mSettings.Devices[result.AddressIndex].RFVersion = result.RFVersion;
                    }
                }

                lock (mResults) { mResults.Add(result); }
            }
        }

        /// <summary>
        /// Reads packet error counts, globally or for one address, with the same start, poll and
        /// stop sequence as RetrSignalStrength.
        /// </summary>
        public class RetrPEC : StoppableTask
        {
            public enum MODE { Global, Address };
            /// <summary>
            /// HybridCount and DeviceCount as returned by the controller for one address index.
            /// </summary>
            public class RESULT
            {
                public byte AddressIndex;
                public int HybridCount;
                public int DeviceCount;
                public RESULT(byte index, int hybrid, int device)
                {
                    AddressIndex = index;
                    HybridCount = hybrid;
                    DeviceCount = device;
                }
            }

            private MODE mMode;
            private byte mIndex;
            private List<RESULT> mResults = new List<RESULT>();

            public RetrPEC(HybridCom com, SISettings.HybridSettings settings, MODE mode, byte addressIndex)
                : base(com, settings) { mMode = mode; mIndex = addressIndex; }

            public override object[] TakeNewResults()
            {
                lock (mResults) { RESULT[] results = mResults.ToArray(); mResults.Clear(); return results; }
            }

            protected override void xExec()
            {
                switch (mMode)
                {
                    case MODE.Global:
                        mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.RetrievePEC), Resources.Global, true);
                        mCom.PacketErrorsStartAsGlobal();
                        mCtrl.RecordDone(Resources.ReceivingResults, Resources.Global, true);
                        break;
                    case MODE.Address:
                        mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.RetrievePEC), string.Format(Resources.AddressNumber, mIndex + 1), true);
                        mCom.PacketErrorsStartAsAddress(mIndex);
                        mCtrl.RecordDone(Resources.ReceivingResults, string.Format(Resources.AddressNumber, mIndex + 1), true);
                        break;
                    default:
                        throw new NotImplementedException("Unknown mode.");
                }

                // Stoppable as soon as the start command has been sent.
                xMakeStoppable(true);

                bool retry = true;

                while (true)
                {
                    mCtrl.EnsureShouldContinue();
                    if (xIsStopRequested()) break;

                    byte? index;
                    int? hybrid, device;
                    bool ok;

                    // Whenever index has a value, hybrid and device must both have values too.
                    // Reading .Value of a null one throws InvalidOperationException, which ends
                    // the task as a failure.
                    mCom.PacketErrorsTryRetrNewResult(out index, out hybrid, out device, out ok);
                    if (index.HasValue)
                    {
                        xGiveResult(new RESULT(index.Value, hybrid.Value, device.Value));
                    }
                    if (!ok)
                    {
                        mCtrl.RecordDone(Resources.RetrievePECComplete, null, true);
                        retry = false;
                        break;
                    }
                    if (!index.HasValue)
                        mCtrl.Sleep(2000);
                }

                // True only after a stop request, so PacketErrorsEnd is sent only when this side
                // ended the run.
                if (retry)
                {
                    switch (mMode)
                    {
                        case MODE.Global:
                            mCtrl.RecordTry(string.Format(Resources.TerminatingText, Resources.RetrievePEC), Resources.Global, true);
                            break;
                        case MODE.Address:
                            mCtrl.RecordTry(string.Format(Resources.TerminatingText, Resources.RetrievePEC), string.Format(Resources.AddressNumber, mIndex + 1), true);
                            break;
                        default:
                            throw new NotImplementedException("Unknown mode.");
                    }
                    mCom.PacketErrorsEnd();
                }

                xMakeStoppable(false);

                mCtrl.RecordDone(Resources.RetrievePECComplete, true);
            }
            /// <summary>
            /// Stores both counts and sets GotPacketErrorCount under the settings lock, then queues
            /// the result.
            /// </summary>
            protected void xGiveResult(RESULT result)
            {
                lock (mSettings)
                {
                    if (result.AddressIndex >= 0 && result.AddressIndex < mSettings.Devices.Count)
                    {
                        mSettings.Devices[result.AddressIndex].GotPacketErrorCount = true;
                        mSettings.Devices[result.AddressIndex].HybridPacketErrors = result.HybridCount;
                        mSettings.Devices[result.AddressIndex].DevicePacketErrors = result.DeviceCount;
                    }
                }

                lock (mResults) { mResults.Add(result); }
            }
        }

        /// <summary>
        /// Sends one clear-packet-errors command and waits for confirmation. It is not stoppable,
        /// but it checks cancellation between polls.
        /// </summary>
        public class ClearPEC : HybridTask
        {
            public enum MODE { Global, Address };

            private MODE mMode;
            private byte mIndex;

            public ClearPEC(HybridCom com, SISettings.HybridSettings settings, MODE mode, byte addressIndex)
                : base(com, settings) { mMode = mode; mIndex = addressIndex; }

            protected override void xExec()
            {
                switch (mMode)
                {
                    case MODE.Global:
                        mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.ClearPEC), Resources.Global, Resources.ClearPEC);
                        mCom.ClearPacketErrorsStartAsGlobal();
                        break;
                    case MODE.Address:
                        mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.ClearPEC), string.Format(Resources.AddressNumber, mIndex + 1), Resources.ClearPEC);
                        mCom.ClearPacketErrorsStartAsAddress(mIndex);
                        break;
                    default:
                        throw new NotImplementedException("Unknown mode.");
                }

                mCtrl.RecordTry(Resources.ObtainingConfirmation, false);
                bool active;
                bool complete;
                byte index;
                // Only active drives the loop; it polls every 2000.
                mCom.ClearPacketErrorsRetrResult(out complete, out index, out active);
                while (active)
                {
                    mCtrl.EnsureShouldContinue();
                    mCtrl.Sleep(2000);
                    mCom.ClearPacketErrorsRetrResult(out complete, out index, out active);
                }
                // An extra pause of 1000 after confirmation, before success is logged.
                mCtrl.Sleep(1000);

                mCtrl.RecordDone(Resources.Success, false);
            }
        }

        /// <summary>
        /// Reads frequency errors, globally or for one address, with the same start, poll and stop
        /// sequence as RetrPEC.
        /// </summary>
        public class RetrFreqError : StoppableTask
        {
            public enum MODE { Global, Address };
            /// <summary>
            /// HybridHz and DeviceHz as returned by the controller for one address index.
            /// </summary>
            public class RESULT
            {
                public byte AddressIndex;
                public int HybridHz;
                public int DeviceHz;
                public RESULT(byte index, int hybrid, int device)
                {
                    AddressIndex = index;
                    HybridHz = hybrid;
                    DeviceHz = device;
                }
            }

            private MODE mMode;
            private byte mIndex;
            private List<RESULT> mResults = new List<RESULT>();

            public RetrFreqError(HybridCom com, SISettings.HybridSettings settings, MODE mode, byte addressIndex)
                : base(com, settings) { mMode = mode; mIndex = addressIndex; }

            public override object[] TakeNewResults()
            {
                lock (mResults) { RESULT[] results = mResults.ToArray(); mResults.Clear(); return results; }
            }

            protected override void xExec()
            {
                switch (mMode)
                {
                    case MODE.Global:
                        mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.RetrieveFE), Resources.Global, true);
                        mCom.FrequencyErrorsStartAsGlobal();
                        mCtrl.RecordDone(Resources.ReceivingResults, Resources.Global, true);
                        break;
                    case MODE.Address:
                        mCtrl.RecordTry(string.Format(Resources.StartingText, Resources.RetrieveFE), string.Format(Resources.AddressNumber, mIndex + 1), true);
                        mCom.FrequencyErrorsStartAsAddress(mIndex);
                        mCtrl.RecordDone(Resources.ReceivingResults, string.Format(Resources.AddressNumber, mIndex + 1), true);
                        break;
                    default:
                        throw new NotImplementedException("Unknown mode.");
                }

                // Stoppable as soon as the start command has been sent.
                xMakeStoppable(true);

                bool retry = true;

                while (true)
                {
                    mCtrl.EnsureShouldContinue();
                    if (xIsStopRequested()) break;

                    byte? index;
                    int? hybrid, device;
                    bool ok;

                    // Same precondition as in RetrPEC: hybrid and device must have values whenever
                    // index does.
                    mCom.FrequencyErrorsTryRetrNewResult(out index, out hybrid, out device, out ok);
                    if (index.HasValue)
                    {
                        xGiveResult(new RESULT(index.Value, hybrid.Value, device.Value));
                    }
                    if (!ok)
                    {
                        mCtrl.RecordDone(Resources.RetrieveFECComplete, null, true);
                        retry = false;
                        break;
                    }
                    if (!index.HasValue)
                        mCtrl.Sleep(2000);
                }

                // True only after a stop request, so FrequencyErrorsEnd is sent only when this
                // side ended the run.
                if (retry)
                {
                    switch (mMode)
                    {
                        case MODE.Global:
                            mCtrl.RecordTry(string.Format(Resources.TerminatingText, Resources.RetrieveFE), Resources.Global, true);
                            break;
                        case MODE.Address:
                            mCtrl.RecordTry(string.Format(Resources.TerminatingText, Resources.RetrieveFE), string.Format(Resources.AddressNumber, mIndex + 1), true);
                            break;
                        default:
                            throw new NotImplementedException("Unknown mode.");
                    }
                    mCom.FrequencyErrorsEnd();
                }

                xMakeStoppable(false);

                mCtrl.RecordDone(Resources.RetrieveFECComplete, true);
            }
            /// <summary>
            /// Stores both values and sets GotFreqError under the settings lock, then queues the
            /// result.
            /// </summary>
            protected void xGiveResult(RESULT result)
            {
                lock (mSettings)
                {
                    if (result.AddressIndex >= 0 && result.AddressIndex < mSettings.Devices.Count)
                    {
                        mSettings.Devices[result.AddressIndex].GotFreqError = true;
                        mSettings.Devices[result.AddressIndex].HybridFreqError = result.HybridHz;
                        mSettings.Devices[result.AddressIndex].DeviceFreqError = result.DeviceHz;
                    }
                }

                lock (mResults) { mResults.Add(result); }
            }
        }

        /// <summary>
        /// Polls the controller's log events until the task is cancelled, copying the two status
        /// bytes into the hybrid record or the matching device record.
        /// </summary>
        public class DoPollLogEvent : HybridTask
        {
            /// <summary>
            /// Counts each event with a non-null hybrid flag, including events whose index is out
            /// of range and so changed nothing.
            /// </summary>
            private int mChangeCount;
            public int DeviceUpdatesCount { get { return mChangeCount; } }

            public DoPollLogEvent(HybridCom com, SISettings.HybridSettings settings)
                : base(com, settings) { }

            protected override void xExec()
            {
                // Only cancellation ends this loop. ExceptionStopped is rethrown; any other
                // exception from a poll is swallowed, and polling resumes after the usual pause of
                // 1000.
                while (true)
                {
                    mCtrl.EnsureShouldContinue();

                    try
                    {
                        byte? index;
                        bool? hybrid;
                        byte state1, state2;

                        mCom.RetrLogEvent(out index, out hybrid, out state1, out state2);
                        // hybrid null means no event. true targets the controller's own status;
                        // false targets the device at index when it lies within Devices.
                        if (hybrid != null)
                        {
                            lock (mSettings)
                            {
                                if (hybrid.Value)
                                {
                                    mSettings.Hybrid.Status1 = state1;
                                    mSettings.Hybrid.Status2 = state2;
                                }
                                else if (index != null && index.Value < mSettings.Devices.Count)
                                {
                                    mSettings.Devices[index.Value].Status1 = state1;
                                    mSettings.Devices[index.Value].Status2 = state2;
                                }
                            }

                            // Interlocked keeps the increment atomic while another thread reads
                            // DeviceUpdatesCount.
                            Interlocked.Increment(ref mChangeCount);
                        }
                    }
                    catch (Lorletor.Utils.TaskControl.ExceptionStopped)
                    {
                        // Rethrown so the bare catch below cannot swallow a stop and keep the loop
                        // running.
                        throw;
                    }
                    catch { }

                    mCtrl.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// One-shot command with no polling: logs the attempt and sends a single hard reset.
        /// </summary>
        public class DoHardReset : HybridTask
        {
            public DoHardReset(HybridCom com, SISettings.HybridSettings settings) : base(com, settings) { }
            protected override void xExec()
            {
                mCtrl.RecordTry(Resources.HardReset, null, Resources.HardReset);
                mCom.HardReset();
            }
        }

        /// <summary>
        /// One-shot command with no polling: logs the attempt and sends a single soft reset.
        /// </summary>
        public class DoSoftReset : HybridTask
        {
            public DoSoftReset(HybridCom com, SISettings.HybridSettings settings) : base(com, settings) { }
            protected override void xExec()
            {
                mCtrl.RecordTry(Resources.SoftReset, null, Resources.SoftReset);
                mCom.SoftReset();
            }
        }

        /// <summary>
        /// One-shot command with no polling: logs the attempt and sends a single silence command.
        /// </summary>
        public class DoSilence : HybridTask
        {
            public DoSilence(HybridCom com, SISettings.HybridSettings settings) : base(com, settings) { }
            protected override void xExec()
            {
                mCtrl.RecordTry(Resources.Silence, null, Resources.Silence);
                mCom.Silence();
            }
        }

        /// <summary>
        /// One-shot command with no polling: logs the attempt and sends a single evacuate command.
        /// </summary>
        public class DoEvacuate : HybridTask
        {
            public DoEvacuate(HybridCom com, SISettings.HybridSettings settings) : base(com, settings) { }
            protected override void xExec()
            {
                mCtrl.RecordTry(Resources.Evacuate, null, Resources.Evacuate);
                mCom.Evacuate();
            }
        }
    }
}
