/*
 * Runs a request/response exchange with a hybrid unit over a serial port and copies the replies
 * into a shared settings object. Every public operation builds a request and passes it to
 * xSendRecv. That method resends the packet for up to MAX_SEND_ATTEMPTS attempts, waits up to
 * MAX_RESPONSE_DELAY_MS for each reply, and returns only a reply of the expected type.
 * Long-running operations follow a start, poll, end order: a start method repeats its request
 * through xStart until the reply stops saying Starting, records mMode and usually checks the
 * echoed StateRaw; a TryRetr or RetrResult method is then polled until it reports active false;
 * some operations also have an End call. All reads and writes of mSettings happen under lock
 * (mSettings). A busy reply from the unit updates the settings and is raised as Exception_Busy.
 */
using System;
using System.IO.Ports;
using Lorletor.SI.Config;
using static Lorletor.SI.Hybrid.Command;
using Lorletor.Utils;

namespace Lorletor.SI.Hybrid
{
    public class HybridCom : SerialCom
    {
        /// <summary>
        /// Bounds the outer loop in xSendRecv. A complete reply of the wrong type undoes its
        /// increment (outerCtr--), so only attempts that end without a complete reply use up one of
        /// these five.
        /// </summary>
        public const int MAX_SEND_ATTEMPTS = 5;
        /// <summary>
        /// Length of the receive window for each attempt, measured against DateTime.UtcNow; a new
        /// window starts on every pass of the outer loop.
        /// </summary>
        public const int MAX_RESPONSE_DELAY_MS = 350;

        /// <summary>
        /// Which multi-step operation this instance last started. The start helpers set it once the
        /// unit acknowledges, and the End methods, some poll methods, Connect and Disconnect set it
        /// back to None.
        /// </summary>
        public enum MODE
        {
            None,
            Upload,
            Commission,
            Sync,
            Decommission,
            EnableDisable,
            TestOn,
            TestOff,
            RSSI,
            DeviceVersions,
            PacketError,
            ClearPacketError,
            FrequencyError
        }

        /// <summary>
        /// Common base for the communication errors raised here, so a caller can catch them all as
        /// one type; each subclass takes its message from the resources.
        /// </summary>
        public abstract class Exception_ComError : Exception
        {
            public Exception_ComError(string message) : base(message) { }
        };
        public class Exception_NotConnected : Exception_ComError
        {
            public Exception_NotConnected()
                : base(Properties.Resources.NotConnected)
            { }
        }
        public class Exception_NoResponse : Exception_ComError
        {
            public Exception_NoResponse()
                : base(Properties.Resources.NoResponse)
            { }
        }
        public class Exception_CheckSum : Exception_ComError
        {
            public Exception_CheckSum()
                : base(Properties.Resources.CheckSumError)
            { }
        }
        /// <summary>
        /// Keeps the busy reply so a caller can read which mode and mode address the unit reported;
        /// the message text is built from the same two values.
        /// </summary>
        public class Exception_Busy : Exception_ComError
        {
            private readonly Resp.HYBRID_BUSY mResp;

            public SISettings.HybridState.MODE Mode { get { return mResp.Mode; } }
            public byte ModeAddress { get { return mResp.ModeAddress; } }
            public Exception_Busy(Resp.HYBRID_BUSY busyResp)
                : base(string.Format(Properties.Resources.HybridIsBusyText, SISettings.HybridState.sGenModeDescription(busyResp.Mode, busyResp.ModeAddress)))
            {
                mResp = busyResp;
            }
        }
        public class Exception_IncorrectResponse : Exception_ComError
        {
            public Exception_IncorrectResponse()
                : base(Properties.Resources.IncorrectResponse)
            { }
        }

        /// <summary>
        /// Written only by this class; callers see it through Mode.
        /// </summary>
        private MODE mMode;
        public MODE Mode { get { return mMode; } }


        /// <summary>
        /// Shared with other code. This class touches its fields only inside lock (mSettings), and
        /// also holds that lock while writing a DeviceState passed in by a caller.
        /// </summary>
        private readonly SISettings.HybridSettings mSettings;
        public DateTime LastHardReset { get { return mLastHardReset; } }

        /// <summary>
        /// Stays at DateTime.MinValue until the first HardReset gets its ack; after that it holds
        /// local time (DateTime.Now), not UTC.
        /// </summary>
        private DateTime mLastHardReset = DateTime.MinValue;
        #region Soft and Hard Reset

        /// <summary>
        /// Sets the serial framing to 19200 baud, 8 data bits, no parity, two stop bits and no
        /// handshake. The port name is not set here; it comes from Connect.
        /// </summary>
        public HybridCom(SISettings.HybridSettings settings)
        {
            mSettings = settings;
            Config.Baud = 19200;
            Config.DataBits = 8;
            Config.Parity = Parity.None;
            Config.StopBits = StopBits.Two;
            Config.HandShake = Handshake.None;

            // 100 is below MAX_RESPONSE_DELAY_MS (350), so one attempt's response window is longer
            // than this timeout.
            Config.TimeOutMS = 100;
        }

        /// <summary>
        /// The port is assigned before xConnect, and the mode is cleared first, so a mode left over
        /// from an earlier session is dropped even if xConnect throws.
        /// </summary>
        public void Connect(string port)
        {
            Config.Port = port;
            mMode = MODE.None;
            xConnect();
        }
        public void Disconnect()
        {
            // The mode is cleared only after xDisconnect returns; if xDisconnect throws, the
            // previous mode stays in place.
            xDisconnect();
            mMode = MODE.None;
        }

        /// <summary>
        /// Makes one exchange and copies the display, loop and RF firmware versions from the reply
        /// into mSettings.Hybrid under the lock.
        /// </summary>
        public void RetrVersion()
        {
            Resp.HYBRID_VER cmdReply = xSendRecv<Resp.HYBRID_VER>(new Req.GET_HYBRID_VER());

            lock (mSettings)
            {
                mSettings.Hybrid.DisplayVersion = cmdReply.DisplayMicro;
                mSettings.Hybrid.LoopVersion = cmdReply.LoopMicro;
                mSettings.Hybrid.RFVersion = cmdReply.RFMicro;
            }
        }

        /// <summary>
        /// IsRetrieved is set in the same locked block as the values, so any reader that also locks
        /// mSettings sees the flag and the data together.
        /// </summary>
        public void RetrSystemParams()
        {
            Resp.SYS_PARAMS cmdReply = xSendRecv<Resp.SYS_PARAMS>(new Req.GET_SYS_PARAMS());

            lock (mSettings)
            {
                mSettings.Hybrid.IsRetrieved = true;

                mSettings.Hybrid.GlobalTone = cmdReply.SounderTone;
                mSettings.Hybrid.GlobalVolume = cmdReply.SounderVolume;
                mSettings.Hybrid.HybridSerial = cmdReply.HybridSerial;
                mSettings.Hybrid.LatchedFaults = cmdReply.LatchedFaults;
                mSettings.Hybrid.LatchedFires = cmdReply.LatchedAlarms;
                mSettings.Hybrid.SyncFreq = cmdReply.CurrentSyncFreq;
                mSettings.Hybrid.SyncID = cmdReply.CurrentSyncID;
                mSettings.Hybrid.SystemFreq = cmdReply.SystemFreq;
                mSettings.Hybrid.SystemID = cmdReply.SystemID;
            }
        }
        /// <summary>
        /// Requests one device-table entry. The reply must carry the same index, or
        /// Exception_IncorrectResponse is thrown before device is touched. For example, asking for
        /// index 5 and getting an entry for 6 leaves device unchanged and throws.
        /// </summary>
        public void RetrDevice(byte tableIndex, SISettings.DeviceState device)
        {
            Resp.SET_DEVICE_TABLE cmdReply = xSendRecv<Resp.SET_DEVICE_TABLE>(new Req.GET_DEVICE_TABLE(tableIndex));
            if (cmdReply.DeviceTableIndex != tableIndex)
                throw new Exception_IncorrectResponse();

            lock (mSettings)
            {
                device.IsRetrieved = true;
                device.Serial = cmdReply.DeviceSerial;
                device.Address = cmdReply.DeviceSoftAddress;
                device.Status1 = cmdReply.DeviceStatus1;
                device.Status2 = cmdReply.DeviceStatus2;
                device.Index = cmdReply.DeviceTableIndex;
                device.Type = cmdReply.DeviceType;
                device.Volume = cmdReply.DeviceVolume;
                device.DeviceSounderControl = cmdReply.SounderControl;
                device.DisableState = cmdReply.DisablementStatus;
                device.Source = cmdReply.SourceAddress;
            }
        }

        /// <summary>
        /// Gives one of three results. A hybrid-status event sets isHybrid true, leaves tableIndex
        /// null and fills both status bytes. NoLogEvent leaves both nullables null and both
        /// statuses 0. Any other event is a device event, with tableIndex set and isHybrid false.
        /// xSendRecv has already stored the reply's Mode and ModeAddress in the settings before
        /// this method sees it.
        /// </summary>
        public void RetrLogEvent(out byte? tableIndex, out bool? isHybrid, out byte status1, out byte status2)
        {
            // These defaults are the no-event result; the NoLogEvent branch relies on them because
            // it assigns nothing.
            tableIndex = null;
            isHybrid = null;
            status2 = status1 = 0;
            Resp.LOG_EVENT cmdReply = xSendRecv<Resp.LOG_EVENT>(new Req.GET_LOG_EVENT());

            // The hybrid-status flag is tested before SubCode, so a reply with that flag set is
            // reported as a hybrid status whatever its SubCode is.
            if (cmdReply.IsHybridStatus)
            {
                isHybrid = cmdReply.IsHybridStatus;
                status1 = cmdReply.DeviceStatus1;
                status2 = cmdReply.DeviceStatus2;
            }
            else if (cmdReply.SubCode == Resp.LOG_EVENT.EVENTMODE.NoLogEvent)
            {
                //NoEvent nothing to do
            }
            else
            {
                tableIndex = cmdReply.DeviceTableIndex;
                // Always false here, because the true case was taken by the first branch.
                isHybrid = cmdReply.IsHybridStatus;
                status1 = cmdReply.DeviceStatus1;
                status2 = cmdReply.DeviceStatus2;
            }
        }

        public void SendSysParams()
        {
            Req.SET_SYS_PARAMS cmd = new Req.SET_SYS_PARAMS();

            // The settings are copied into the request under the lock, and the send happens after
            // the lock is released. This keeps mSettings unlocked during a serial exchange that
            // can span several response windows.
            lock (mSettings)
            {
                cmd.LatchedAlarms = mSettings.Hybrid.LatchedFires;
                cmd.LatchedFaults = mSettings.Hybrid.LatchedFaults;
                cmd.SounderTone = mSettings.Hybrid.GlobalTone;
                cmd.SounderVolume = mSettings.Hybrid.GlobalVolume;
                cmd.SystemFreq = mSettings.Hybrid.SystemFreq;
                cmd.SystemID = mSettings.Hybrid.SystemID;
            }

            xSendRecv<Resp.ACK_SYS_PARAMS>(cmd);
        }
        /// <summary>
        /// Opens an upload. Call SendDevice once for each table entry and then SendDeviceEnd.
        /// Upload mode is recorded only after the ack, so a failed start leaves mMode unchanged.
        /// </summary>
        public void SendDeviceStart()
        {
            xSendRecv<Resp.ACK_START_UPLOAD>(new Req.START_UPLOAD());
            mMode = MODE.Upload;
        }
        /// <summary>
        /// The table slot written on the unit comes from device.Index, not from any separate
        /// argument.
        /// </summary>
        public void SendDevice(SISettings.DeviceState device)
        {
            Req.UPLOAD_DEVICE_TABLE cmd = new Req.UPLOAD_DEVICE_TABLE();
            lock (mSettings)
            {
                cmd.DeviceDisablementState = device.DisableState;
                cmd.DeviceSerial = device.Serial;
                cmd.DeviceSoftAddress = device.Address;
                cmd.DeviceSourceAddress = device.Source;
                cmd.DeviceStatus1 = device.Status1;
                cmd.DeviceStatus2 = device.Status2;
                cmd.DeviceTableIndex = device.Index;
                cmd.DeviceType = device.Type;
                cmd.DeviceVolume = device.Volume;
                cmd.SounderControl = device.DeviceSounderControl;
            }
            xSendRecv<Resp.ACK_UPLOAD_DEVICE_TABLE>(cmd);
        }
        public void SendDeviceEnd()
        {
            // Ends the upload; mMode goes back to None only if this ack arrives.
            xSendRecv<Resp.ACK_END_UPLOAD>(new Req.END_UPLOAD());
            mMode = MODE.None;
        }

        public void HardReset()
        {
            xSendRecv<Resp.ACK_HARDRESET>(new Req.CMD_HARDRESET());
            // The timestamp is taken only after the unit acknowledges, so a failed reset leaves
            // LastHardReset unchanged.
            mLastHardReset = DateTime.Now;
        }
        public void SoftReset()
        {
            xSendRecv<Resp.ACK_SOFTRESET>(new Req.CMD_SOFTRESET());
        }

        public void Evacuate()
        {
            xSendRecv<Resp.ACK_EVACUATE>(new Req.CMD_EVAC());
        }
        public void Silence()
        {
            xSendRecv<Resp.ACK_SILENCE>(new Req.CMD_SILENCE());
        }
        #endregion

        #region Commission
        /// <summary>
        /// The three commission starts differ only in the START_COM setter they call; all of them
        /// go through xStartCommission, which also checks the echoed state.
        /// </summary>
        public void CommissionStartAsHybrid()
        {
            Req.START_COM req = new Req.START_COM();
            req.SetAsHybrid();

            xStartCommission(req);
        }
        public void CommissionStartAsBooster(byte index)
        {
            Req.START_COM req = new Req.START_COM();
            req.SetAsViaBooster(index);

            xStartCommission(req);
        }


        public void CommissionStartAsRescan(byte index)
        {
            Req.START_COM req = new Req.START_COM();
            req.SetAsSystemRescan(index);

            xStartCommission(req);
        }
        /// <summary>
        /// Polled after a commission start. NewDevice returns a freshly built DeviceState (nothing
        /// is added to mSettings) with active true. NoNewDevice returns null with active true.
        /// CommissionDone returns null with active false. Any other SubCode throws
        /// NotImplementedException. The mode is not cleared here; that happens in CommissionEnd.
        /// </summary>
        public void CommissionTryRetrNewDevice(out SISettings.DeviceState device, out bool active)
        {
            device = null;
            Resp.COM_EVENT cmdReply = xSendRecv<Resp.COM_EVENT>(new Req.GET_COM());
            switch (cmdReply.SubCode)
            {
                case Resp.COM_EVENT.COMMODE.NewDevice:
                    device = new SISettings.DeviceState();
                    device.IsRetrieved = true;
                    device.Serial = cmdReply.DeviceSerial;
                    device.Address = cmdReply.DeviceSoftAddress;
                    device.Status1 = cmdReply.DeviceStatus1;
                    device.Status2 = cmdReply.DeviceStatus2;
                    device.Index = cmdReply.DeviceTableIndex;
                    device.Type = cmdReply.DeviceType;
                    device.Volume = cmdReply.DeviceVolume;
                    device.DisableState = cmdReply.DisablementStatus;
                    device.Source = cmdReply.SourceAddress;
                    active = true;
                    break;
                case Resp.COM_EVENT.COMMODE.NoNewDevice:
                    device = null;
                    active = true;
                    break;
                case Resp.COM_EVENT.COMMODE.CommissionDone:
                    device = null;
                    active = false;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        public void CommissionEnd()
        {
            // Mode keeps reporting Commission for the whole xSleep(20000) call after the END_COM
            // reply, and becomes None only when that call returns.
            xSendRecv<Resp.COM_ENDED>(new Req.END_COM());
            xSleep(20000);
            mMode = MODE.None;
        }
        #endregion

        #region REF Power
        public void SyncStart()
        {
            // Unlike the other starts, this calls xStart directly and makes no StateRaw
            // comparison.
            xStart<Resp.RFSYNC_START>(new Req.START_RFSYNC());
            mMode = MODE.Sync;
        }

        /// <summary>
        /// Any SubCode other than Active counts as finished. On finishing, the reply's sync
        /// frequency and sync system ID are stored in the settings and the mode is cleared. While
        /// the operation is active, the settings are not touched.
        /// </summary>
        public void SyncTryRetrResult(out bool active)
        {
            Resp.RFSYNC_STATUS cmdReply = xSendRecv<Resp.RFSYNC_STATUS>(new Req.GET_RFSYNC());
            active = (cmdReply.SubCode == Resp.RFSYNC_STATUS.SYNCMODE.Active);
            if (!active)
            {
                lock (mSettings)
                {
                    mSettings.Hybrid.SyncFreq = cmdReply.SyncFreq;
                    mSettings.Hybrid.SyncID = cmdReply.SyncSystemID;
                }
                mMode = MODE.None;
            }
        }
        #endregion

        #region Decommission
        /// <summary>
        /// The four decommission starts differ only in the START_DECOM setter; xStartDecommission
        /// checks that the unit echoes the same state.
        /// </summary>
        public void DecommissionStartAsAll()
        {
            Req.START_DECOM req = new Req.START_DECOM();
            req.SetAsDecommissionAll();

            xStartDecommission(req);
        }
        public void DecommissionStartAsCDROnlyAll()
        {
            Req.START_DECOM req = new Req.START_DECOM();
            req.SetAsForcedDecommissionAll();

            xStartDecommission(req);
        }
        public void DecommissionStartAsDevice(byte index)
        {
            Req.START_DECOM req = new Req.START_DECOM();
            req.SetAsDecommissionDevice(index);

            xStartDecommission(req);
        }
        public void DecommissionStartAsCDROnlyDevice(byte index)
        {
            Req.START_DECOM req = new Req.START_DECOM();
            req.SetAsForcedDecommissionDevice(index);

            xStartDecommission(req);
        }
        public void DecommissionRetrResult(out bool active)
        {
            // IsActive is copied straight into active; mode returns to None on the first poll that
            // reports the operation inactive.
            active = xSendRecv<Resp.DECOM_DONE>(new Req.GET_DECOM()).IsActive;
            if (!active) mMode = MODE.None;
        }
        #endregion

        #region Enable Disable
        /// <summary>
        /// Each enable or disable start expects its own ack type. They go through the generic
        /// xStartEnableDisable, which makes no StateRaw comparison.
        /// </summary>
        public void EnableStartAsAll()
        {
            xStartEnableDisable<Resp.ACK_ENABLE_ALL>(new Req.START_ENABLE_ALL());
        }
        public void EnableStartAsAddress(byte index)
        {
            xStartEnableDisable<Resp.ACK_ENABLE_ADDRESS>(new Req.START_ENABLE_ADDRESS(index));
        }
        public void EnableStartAsSounders()
        {
            xStartEnableDisable<Resp.ACK_ENABLE_SOUNDERS>(new Req.START_ENABLE_SOUNDERS());
        }
        public void EnableStartAsOutputs()
        {
            xStartEnableDisable<Resp.ACK_ENABLE_OUTPUTS>(new Req.START_ENABLE_OUTPUTS());
        }

        public void DisableStartAsAll()
        {
            xStartEnableDisable<Resp.ACK_DISABLE_ALL>(new Req.START_DISABLE_ALL());
        }
        public void DisableStartAsAddress(byte index)
        {
            xStartEnableDisable<Resp.ACK_DISABLE_ADDRESS>(new Req.START_DISABLE_ADDRESS(index));
        }
        public void DisableStartAsSounders()
        {
            xStartEnableDisable<Resp.ACK_DISABLE_SOUNDERS>(new Req.START_DISABLE_SOUNDERS());
        }
        public void DisableStartAsOutputs()
        {
            xStartEnableDisable<Resp.ACK_DISABLE_OUTPUTS>(new Req.START_DISABLE_OUTPUTS());
        }

        public void EnableDisbleRetrResult(out bool active)
        {
            // Active only while SubCode is NotDone; any other SubCode ends the operation and
            // clears the mode.
            active = xSendRecv<Resp.ENABLE_DISABLE_DONE>(new Req.GET_ENABLE_DISABLE()).SubCode == Resp.ENABLE_DISABLE_DONE.DONEMODE.NotDone;
            if (!active)
                mMode = MODE.None;
        }
        #endregion

        #region LED Test
        /// <summary>
        /// The index selects a device-table entry, while LEDOnStartAsGlobal targets all devices;
        /// both go through xStartLEDOn, which sets TestOn mode.
        /// </summary>
        public void LEDOnStartAsAddress(byte index)
        {
            Req.START_LED_ON req = new Req.START_LED_ON();
            req.SetAsDeviceTableIndex(index);

            xStartLEDOn(req);
        }
        public void LEDOnStartAsGlobal()
        {
            Req.START_LED_ON req = new Req.START_LED_ON();
            req.SetAsGlobal();

            xStartLEDOn(req);
        }

        public void LEDOnRetrResult(out bool active)
        {
            // Only reports IsActive; it does not change mMode.
            active = xSendRecv<Resp.LED_STATUS>(new Req.GET_LED_STATUS()).IsActive;
        }

        /// <summary>
        /// Turning the LED off is its own start operation: it sends START_LED_OFF through
        /// xStartLEDOff, which sets mMode to TestOff.
        /// </summary>
        public void LEDOnEndAsAddress(byte index)
        {
            Req.START_LED_OFF req = new Req.START_LED_OFF();
            req.SetAsDeviceTableIndex(index);

            xStartLEDOff(req);
        }
        public void LEDOnEndAsGlobal()
        {
            Req.START_LED_OFF req = new Req.START_LED_OFF();
            req.SetAsGlobal();

            xStartLEDOff(req);
        }
        #endregion

        #region RSSI
        public void RSSIStartAsAddress(byte index)
        {
            Req.START_RSSI req = new Req.START_RSSI();
            req.SetAsDeviceTableIndex(index);

            xStartRSSI(req);
        }
        public void RSSIStartAsGlobal()
        {
            Req.START_RSSI req = new Req.START_RSSI();
            req.SetAsGlobal();

            xStartRSSI(req);
        }
        /// <summary>
        /// active is set to true in every case that returns, because no reply here ends the run;
        /// the caller finishes it with RSSIEnd. NoRSSI gives null index and rssi. CurrentRSSI gives
        /// the table index and its reading. Any other SubCode throws NotImplementedException.
        /// </summary>
        public void RSSITryRetrNewResult(out byte? index, out SISettings.DeviceState.RSSIInt32 rssi, out bool active)
        {
            Resp.RSSI_EVENT cmdReply = xSendRecv<Resp.RSSI_EVENT>(new Req.GET_RSSI());
            active = true;
            switch (cmdReply.SubCode)
            {
                case Resp.RSSI_EVENT.RSSIMODE.NoRSSI:
                    index = null;
                    rssi = null;
                    break;
                case Resp.RSSI_EVENT.RSSIMODE.CurrentRSSI:
                    index = cmdReply.DeviceTableIndex;
                    rssi = cmdReply.RSSI;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        public void RSSIEnd()
        {
            // As with the other End calls, mMode is cleared only after xSleep(20000) returns.
            xSendRecv<Resp.RSSI_ENDED>(new Req.END_RSSI());
            xSleep(20000);
            mMode = MODE.None;
        }
        #endregion

        #region Device Ver
        public void DeviceVerStartAsAddress(byte index)
        {
            Req.START_DEVICE_VER req = new Req.START_DEVICE_VER();
            req.SetAsDeviceTableIndex(index);

            xStartDeviceVer(req);
        }
        public void DeviceVerStartAsGlobal()
        {
            Req.START_DEVICE_VER req = new Req.START_DEVICE_VER();
            req.SetAsGlobal();

            xStartDeviceVer(req);
        }
        /// <summary>
        /// CurrentVersion returns a table index with its host and RF module versions. NoVersion
        /// returns nulls and keeps active. VersionDone returns nulls with active false. Any other
        /// SubCode throws NotImplementedException. The mode is cleared by DeviceVerEnd, not here.
        /// </summary>
        public void DeviceVerTryRetrNewResult(out byte? index, out Version host, out Version rf, out bool active)
        {
            Resp.DEVICE_VER_EVENT cmdReply = xSendRecv<Resp.DEVICE_VER_EVENT>(new Req.GET_DEVICE_VER());
            switch (cmdReply.SubCode)
            {
                case Resp.DEVICE_VER_EVENT.VERMODE.CurrentVersion:
                    index = cmdReply.DeviceTableIndex;
                    host = cmdReply.HostVersion;
                    rf = cmdReply.RFModuleVersion;
                    active = true;
                    break;
                case Resp.DEVICE_VER_EVENT.VERMODE.NoVersion:
                    index = null;
                    host = null;
                    rf = null;
                    active = true;
                    break;
                case Resp.DEVICE_VER_EVENT.VERMODE.VersionDone:
                    index = null;
                    host = null;
                    rf = null;
                    active = false;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        public void DeviceVerEnd()
        {
            // The END_DEVICE_VER reply comes first, then the xSleep(20000) call, and only then is
            // the mode set to None.
            xSendRecv<Resp.DEVICE_VER_ENDED>(new Req.END_DEVICE_VER());
            xSleep(20000);
            mMode = MODE.None;
        }
        #endregion

        #region Packet Errors
        public void PacketErrorsStartAsAddress(byte index)
        {
            Req.START_PERR req = new Req.START_PERR();
            req.SetAsDeviceTableIndex(index);

            xStartPERR(req);
        }
        public void PacketErrorsStartAsGlobal()
        {
            Req.START_PERR req = new Req.START_PERR();
            req.SetAsGlobal();

            xStartPERR(req);
        }
        /// <summary>
        /// Like the RSSI poll, this never reports inactive. NoPERR gives three nulls; CurrentPERR
        /// gives the table index with the hybrid-side and device-side error counts. Any other
        /// SubCode throws NotImplementedException.
        /// </summary>
        public void PacketErrorsTryRetrNewResult(out byte? index, out int? hybridCount, out int? deviceCount, out bool active)
        {
            Resp.PERR_EVENT cmdReply = xSendRecv<Resp.PERR_EVENT>(new Req.GET_PERR());
            active = true;
            switch (cmdReply.SubCode)
            {
                case Resp.PERR_EVENT.PERRMODE.NoPERR:
                    index = null;
                    hybridCount = null;
                    deviceCount = null;
                    break;
                case Resp.PERR_EVENT.PERRMODE.CurrentPERR:
                    index = cmdReply.DeviceTableIndex;
                    hybridCount = cmdReply.HybridCount;
                    deviceCount = cmdReply.DeviceCount;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        public void PacketErrorsEnd()
        {
            // Mode is cleared only after the END_PERR reply and the xSleep(20000) call.
            xSendRecv<Resp.PERR_ENDED>(new Req.END_PERR());
            xSleep(20000);
            mMode = MODE.None;
        }
        #endregion

        #region Clear Packet Errors
        public void ClearPacketErrorsStartAsAddress(byte index)
        {
            Req.START_CLEAR_PERR req = new Req.START_CLEAR_PERR();
            req.SetAsDeviceTableIndex(index);

            xStartClearPERR(req);
        }
        public void ClearPacketErrorsStartAsGlobal()
        {
            Req.START_CLEAR_PERR req = new Req.START_CLEAR_PERR();
            req.SetAsGlobal();

            xStartClearPERR(req);
        }
        /// <summary>
        /// While the clear is not done, the method returns global false, addressIndex 0xff and
        /// active true. Once it is done, active becomes false and the cleared counters are mirrored
        /// into the settings. For example, a done, non-global reply with Index 3 zeroes both counts
        /// on mSettings.Devices[3] and marks that device's count as known.
        /// </summary>
        public void ClearPacketErrorsRetrResult(out bool global, out byte addressIndex, out bool active)
        {
            Resp.CLEAR_PERR_DONE cmdReply = xSendRecv<Resp.CLEAR_PERR_DONE>(new Req.GET_CLEAR_PERR());
            active = true;
            if (!cmdReply.IsDone)
            {
                global = false;
                addressIndex = 0xff;
            }
            else
            {
                active = false;
                global = cmdReply.IsGlobal;
                // For a global clear, 0xff is reported instead of the reply's Index, the same
                // value used when the clear is not done.
                addressIndex = cmdReply.IsGlobal ? (byte)0xff : cmdReply.Index;

                lock (mSettings)
                {
                    if (global)
                    {
                        // A global clear zeroes both counters on every device in the settings and
                        // sets GotPacketErrorCount, so the cached counts match the unit.
                        foreach (var device in mSettings.Devices)
                        {
                            device.GotPacketErrorCount = true;
                            device.HybridPacketErrors = 0;
                            device.DevicePacketErrors = 0;
                        }
                    }
                    else
                    {
                        // Uses the reply's index directly as the position in mSettings.Devices.
                        mSettings.Devices[addressIndex].GotPacketErrorCount = true;
                        mSettings.Devices[addressIndex].HybridPacketErrors = 0;
                        mSettings.Devices[addressIndex].DevicePacketErrors = 0;
                    }
                }
            }
        }
        #endregion

        #region Frequency Errors
        public void FrequencyErrorsStartAsAddress(byte index)
        {
            Req.START_FERR req = new Req.START_FERR();
            req.SetAsDeviceTableIndex(index);

            xStartFERR(req);
        }
        public void FrequencyErrorsStartAsGlobal()
        {
            Req.START_FERR req = new Req.START_FERR();
            req.SetAsGlobal();

            xStartFERR(req);
        }
        /// <summary>
        /// Same pattern as the packet-error poll: active always true, nulls for NoFERR, and the
        /// table index with hybrid and device frequency offsets for CurrentFERR. Any other SubCode
        /// throws NotImplementedException.
        /// </summary>
        public void FrequencyErrorsTryRetrNewResult(out byte? index, out int? hybridHz, out int? deviceHz, out bool active)
        {
            Resp.FERR_EVENT cmdReply = xSendRecv<Resp.FERR_EVENT>(new Req.GET_FERR());
            active = true;
            switch (cmdReply.SubCode)
            {
                case Resp.FERR_EVENT.FERRMODE.NoFERR:
                    index = null;
                    hybridHz = null;
                    deviceHz = null;
                    break;
                case Resp.FERR_EVENT.FERRMODE.CurrentFERR:
                    index = cmdReply.DeviceTableIndex;
                    hybridHz = cmdReply.HybridHz;
                    deviceHz = cmdReply.DeviceHz;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        public void FrequencyErrorsEnd()
        {
            // Mode is cleared only after the END_FERR reply and the xSleep(20000) call.
            xSendRecv<Resp.FERR_ENDED>(new Req.END_FERR());
            xSleep(20000);
            mMode = MODE.None;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Sends cmd and returns the first complete reply that is of type T. If the port is not
        /// connected, it throws Exception_NotConnected. Attempts end on a complete reply or on the
        /// timeout. A complete reply of another type is dropped; the next pass listens again
        /// without resending, and that pass does not count as an attempt. After MAX_SEND_ATTEMPTS
        /// passes with no usable reply, it throws the last non-timeout read exception it caught, or
        /// Exception_NoResponse if there was none.
        /// </summary>
        private T xSendRecv<T>(Req cmd) where T : Resp
        {
            if (!IsConnected) throw new Exception_NotConnected();

            // The packet is built once and the same bytes are resent on every retry.
            byte[] ourString = cmd.GeneratePacket();
            Exception caughtException = null;
            bool shouldSendBytes = true;
            for (int outerCtr = 0; outerCtr < MAX_SEND_ATTEMPTS; outerCtr++)
            {
                // False only right after a complete reply of the wrong type, so the unit is not
                // sent a duplicate command while a reply may still be on its way.
                if (shouldSendBytes) xSendBytes(ourString);
                shouldSendBytes = true;
                DateTime endTime = DateTime.UtcNow.AddMilliseconds(MAX_RESPONSE_DELAY_MS);
                // A fresh builder on each attempt, so bytes from an incomplete earlier reply are
                // not mixed into the next one.
                CommandBuilder respond = new CommandBuilder();
                while (!respond.IsComplete)
                {
                    // The deadline is checked before each read, so an attempt can run past 350 by
                    // up to one read's duration.
                    if (DateTime.UtcNow > endTime)
                        break;
                    try
                    {
                        // A read timeout just loops back to the deadline check. Any other
                        // exception is kept for the final throw and reading goes on until the
                        // deadline; a later failure overwrites an earlier one.
                        respond.AddByte(xRecvByte());
                    }
                    catch (TimeoutException) { }
                    catch (Exception e)
                    {
                        caughtException = e;
                    }
                }
                // Runs after every attempt, whether or not it produced a complete reply.
                xFlushLogIfReq();

                if (respond.IsComplete)
                {
                    Command resp = respond.ToCommand();
                    // A busy reply ends the exchange at once, with no further retries. The unit's
                    // reported mode and address are stored in the settings first, so they stay
                    // visible after the exception.
                    if (resp is Resp.HYBRID_BUSY)
                    {
                        Resp.HYBRID_BUSY busy = (Resp.HYBRID_BUSY)resp;
                        lock (mSettings)
                        {
                            mSettings.Hybrid.Mode = busy.Mode;
                            mSettings.Hybrid.ModeAddress = busy.ModeAddress;
                        }
                        throw new Exception_Busy(busy);
                    }
                    // Log-event replies update the stored mode and address whatever T is. The
                    // reply is then returned if T is LOG_EVENT, and dropped otherwise.
                    if (resp is Resp.LOG_EVENT)
                    {
                        Resp.LOG_EVENT eventResp = (Resp.LOG_EVENT)resp;
                        lock (mSettings)
                        {
                            mSettings.Hybrid.Mode = eventResp.Mode;
                            mSettings.Hybrid.ModeAddress = eventResp.ModeAddress;
                        }
                    }
                    // The as cast gives null for any reply that is not a T, which sends control to
                    // the listen-again path below.
                    T tResp = resp as T;

                    if (tResp != null)
                        return tResp;
                    shouldSendBytes = false;
                    // Cancels the loop's increment, so this pass is not counted. For example, with
                    // outerCtr at 2, a wrong-type reply sets it to 1 and the for loop brings it
                    // back to 2.
                    outerCtr--;
                }
            }
            // Reached only when no attempt returned; a stored read exception is preferred over the
            // generic no-response error.
            if (caughtException == null)
                throw new Exception_NoResponse();
            throw caughtException;
        }

        /// <summary>
        /// Repeats the same request while the reply's SubCode is Starting. Between repeats it calls
        /// xEnsureShouldContinue and then xSleep(250). It returns the first reply with any other
        /// SubCode, and checking that value is left to the caller. Each repeat is a full xSendRecv,
        /// with its own retries.
        /// </summary>
        private T xStart<T>(Req req) where T : Resp.RespStarter
        {
            T resp;
            while ((resp = xSendRecv<T>(req)).SubCode == Resp.RespStarter.STARTMODE.Starting)
            {
                xEnsureShouldContinue();
                xSleep(250);
            }
            return resp;
        }
        /// <summary>
        /// Mirror of xStart for stop requests: it repeats while the reply says Stopping and returns
        /// the first reply that does not.
        /// </summary>
        private T xStop<T>(Req req) where T : Resp.RespStopper
        {
            T resp;
            while ((resp = xSendRecv<T>(req)).SubCode == Resp.RespStopper.STOPMODE.Stopping)
            {
                xEnsureShouldContinue();
                xSleep(250);
            }
            return resp;
        }

        /// <summary>
        /// The mode is recorded before the StateRaw comparison. If the echoed state differs,
        /// Exception_IncorrectResponse is thrown, but Mode already reads Commission.
        /// </summary>
        private void xStartCommission(Req.START_COM req)
        {
            Resp.COM_START cmdReply = xStart<Resp.COM_START>(req);
            mMode = MODE.Commission;
            if (cmdReply.StateRaw != req.StateRaw)
                throw new Exception_IncorrectResponse();
        }
        /// <summary>
        /// Same order as xStartCommission: the mode is set to Decommission, then the echoed
        /// StateRaw must equal the request's or Exception_IncorrectResponse is thrown.
        /// </summary>
        private void xStartDecommission(Req.START_DECOM req)
        {
            Resp.DECOM_START cmdReply = xStart<Resp.DECOM_START>(req);
            mMode = MODE.Decommission;
            if (cmdReply.StateRaw != req.StateRaw)
                throw new Exception_IncorrectResponse();
        }
        /// <summary>
        /// T is the specific ack type; any non-Starting reply is accepted as is, and the mode
        /// becomes EnableDisable.
        /// </summary>
        private void xStartEnableDisable<T>(Req req) where T : Resp.RespStarter
        {
            xStart<T>(req);
            mMode = MODE.EnableDisable;
        }

        /// <summary>
        /// The mode is set to TestOn before the StateRaw check, so it stays set even when the check
        /// throws.
        /// </summary>
        private void xStartLEDOn(Req.START_LED_ON req)
        {
            Resp.LED_ON_START cmdReply = xStart<Resp.LED_ON_START>(req);
            mMode = MODE.TestOn;
            if (cmdReply.StateRaw != req.StateRaw)
                throw new Exception_IncorrectResponse();
        }

        /// <summary>
        /// Records TestOff, then requires the echoed StateRaw to match the request.
        /// </summary>
        private void xStartLEDOff(Req.START_LED_OFF req)
        {
            Resp.LED_OFF_START cmdReply = xStart<Resp.LED_OFF_START>(req);
            mMode = MODE.TestOff;
            if (cmdReply.StateRaw != req.StateRaw)
                throw new Exception_IncorrectResponse();
        }

        /// <summary>
        /// Records RSSI mode, then requires the echoed StateRaw to match the request, so an address
        /// start cannot be taken for a global one.
        /// </summary>
        private void xStartRSSI(Req.START_RSSI req)
        {
            Resp.RSSI_START cmdReply = xStart<Resp.RSSI_START>(req);
            mMode = MODE.RSSI;
            if (cmdReply.StateRaw != req.StateRaw)
                throw new Exception_IncorrectResponse();
        }
        /// <summary>
        /// Records DeviceVersions mode before the echo check, as the other start helpers do.
        /// </summary>
        private void xStartDeviceVer(Req.START_DEVICE_VER req)
        {
            Resp.DEVICE_VER_START cmdReply = xStart<Resp.DEVICE_VER_START>(req);
            mMode = MODE.DeviceVersions;
            if (cmdReply.StateRaw != req.StateRaw)
                throw new Exception_IncorrectResponse();
        }

        /// <summary>
        /// Records PacketError mode, then compares StateRaw.
        /// </summary>
        private void xStartPERR(Req.START_PERR req)
        {
            Resp.PERR_START cmdReply = xStart<Resp.PERR_START>(req);
            mMode = MODE.PacketError;
            if (cmdReply.StateRaw != req.StateRaw)
                throw new Exception_IncorrectResponse();
        }

        /// <summary>
        /// Records ClearPacketError mode, then compares StateRaw; the matching poll is
        /// ClearPacketErrorsRetrResult.
        /// </summary>
        private void xStartClearPERR(Req.START_CLEAR_PERR req)
        {
            Resp.CLEAR_PERR_START cmdReply = xStart<Resp.CLEAR_PERR_START>(req);
            mMode = MODE.ClearPacketError;
            if (cmdReply.StateRaw != req.StateRaw)
                throw new Exception_IncorrectResponse();
        }

        /// <summary>
        /// Records FrequencyError mode, then compares StateRaw; FrequencyErrorsEnd clears it.
        /// </summary>
        private void xStartFERR(Req.START_FERR req)
        {
            Resp.FERR_START cmdReply = xStart<Resp.FERR_START>(req);
            mMode = MODE.FrequencyError;
            if (cmdReply.StateRaw != req.StateRaw)
                throw new Exception_IncorrectResponse();
        }

        #endregion
    }
}
