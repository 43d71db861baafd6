using System;
using System.Collections.Generic;

using Lorletor.Utils.XML;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire;
using Lorletor.SI.Config.Properties;
using System.Text;

namespace Lorletor.SI.Config {

  public partial class SISettings : SettingsIdentifiable {

    public partial class FireAddiDataDayNight : FireAddiData {

      // ##########
      public override bool LoadFrom( FirePanel panel ) {
        // The extra data block is located by the pair 9, 6. If it is missing or empty, false is
        // returned, and SetFireAddiData then stores null for DayNight.
        FirePanelData panelData = panel.FindData( 9, 6 );
        if ( panelData == null ||
             panelData.Data == null ||
             panelData.Data.Count < 1 ) {
          return false;
        }

        SettingsStructList<byte> data = panelData.Data;
        // Only the first byte is read, so the delay ranges from 0 to 255 seconds. Any bytes after
        // it are ignored.
        this.DelaySecs = data[0];

        return true;
      }
    }



    /// <summary>
    /// Some self-described constants needed to set a device in a panel for LINQ and usage.
    /// </summary>
    public class SetFireDevice {

      public FirePanel Panel {

        get;
        set;
      }

      public FireLoop Loop {

        get;
        set;
      }

      public FireDevice Device {

        get;
        set;
      }
    }



    // ##########
    public class SetFireAddiData {

      public FireAddiDataT1T2 T1T2 {
        get;
        set;
      }
      public FireAddiDataSounder Sounders {
        get;
        set;
      }
      public FireAddiDataHMOAVF HMOAVF {
        get;
        set;
      }
      public FireAddiDataInputs Inputs {
        get;
        set;
      }
      public FireAddiDataNetwork Network {
        get;
        set;
      }
      public FireAddiDataPasscodes Passcodes {
        get;
        set;
      }
      public FireAddiDataFeatureLock FeatureLock {
        get;
        set;
      }
      public FireAddiDataStandards Standards {
        get;
        set;
      }
      public FireAddiDataAuxBoards AuxBoards {
        get;
        set;
      }
      public FireAddiDataMiscFlags MiscFlags {
        get;
        set;
      }
      public FireAddiDataDayNight DayNight {
        get;
        set;
      }
      


      // ##########
      public void LoadFrom( FirePanel panel ) {
        // Every block is loaded independently of the others. One missing block leaves only its own
        // property null, and the rest still load.
        this.T1T2 = this.xLoad<FireAddiDataT1T2>( panel );
        this.Sounders = this.xLoad<FireAddiDataSounder>( panel );
        this.HMOAVF = this.xLoad<FireAddiDataHMOAVF>( panel );
        this.Inputs = this.xLoad<FireAddiDataInputs>( panel );
        this.Network = this.xLoad<FireAddiDataNetwork>( panel );
        this.Passcodes = this.xLoad<FireAddiDataPasscodes>( panel );
        this.FeatureLock = this.xLoad<FireAddiDataFeatureLock>( panel );
        this.Standards = this.xLoad<FireAddiDataStandards>( panel );
        this.AuxBoards = this.xLoad<FireAddiDataAuxBoards>( panel );
        this.MiscFlags = this.xLoad<FireAddiDataMiscFlags>( panel );
        this.DayNight = this.xLoad<FireAddiDataDayNight>( panel );
      }



      // ##########
      private T xLoad<T>( FirePanel panel )
      where T : FireAddiData, new() {
        // Each block type parses its own panel data. When a block is missing, its property is set
        // to null rather than a half-filled object, so callers must check every property for null.
        T data = new T();
        if ( !data.LoadFrom( panel ) ) {
          return default( T );
        }
        return data;
      }
    }



    /// <summary>
    /// Stores the state from the SI unit.
    /// </summary>
    public class HybridState : Settings {

      /// <summary>
      /// The maximum number of channels available on the Hybrid.
      /// </summary>
      public const int
          MAX_CHANNEL
        = 14;


      /// <summary>
      /// The only way to know the opperating mode is to poll the Hybrid.
      /// </summary>
      public enum MODE {

        /// <summary>
        /// Idle state.
        /// </summary>
        Quienscent = 0,

        /// <summary>
        /// Commission a booster.
        /// </summary>
        Commission = 1,

        /// <summary>
        /// Decommission a device or all devices.
        /// </summary>
        Decommission = 2,

        /// <summary>
        /// Perform a system rescan.
        /// </summary>
        SystemRescan = 3,

        /// <summary>
        /// Turn on the device LED.
        /// </summary>
        TestOn = 4,

        /// <summary>
        /// Turn off the device LED.
        /// </summary>
        TestOff = 5,

        /// <summary>
        /// Return the next device's RSSI value.
        /// </summary>
        RSSIDiagnostics = 6,

        /// <summary>
        /// Return the next devices packet error count.
        /// </summary>
        PacketErrorCount = 7,

        /// <summary>
        /// Clear the device's packet count.
        /// </summary>
        ClearPacketErrorCount = 8,

        /// <summary>
        /// Return the device's firmware version information.
        /// </summary>
        DeviceFirmware = 9,

        /// <summary>
        /// Enable a device.
        /// </summary>
        Enable = 10,

        /// <summary>
        /// Disable a device.
        /// </summary>
        Disable = 11,

        /// <summary>
        /// Broadcast Wireless Sync
        /// </summary>
        WirelessSync = 12,

        /// <summary>
        /// Perform a frequency error diagnostic test
        /// </summary>
        FrequencyError = 13,

        /// <summary>
        /// Perform a hard reset of the SI unit
        /// </summary>
        HardReset = 240,

        /// <summary>
        /// SounderProgramming
        /// </summary>
        SounderProgramming = 241,
      }



      /// <summary>
      /// The different Sounder tones.
      /// </summary>
      public enum SounderTone {
        OneHzSweep = 0,
        Continuous,
        PulsedBeep,
        TwoTone,
        DINTone,
        SlowWhoop,
        Temporal,
        BellTone,
      }



      /// <summary>
      /// The different Sounder volumes.
      /// </summary>
      public enum SounderVolume {
        /// <summary>
        /// The values step by 8, so they are not a plain 0-to-3 index. They must be stored and sent
        /// as these numbers.
        /// </summary>
        db70 = 0,
        db80 = 8,
        db90 = 16,
        db100 = 24
      }



      /// <summary>
      /// When true, the device state has been retreived from the SI unit.
      /// </summary>
      public bool IsRetrieved {

        get;
        set;
      }


      /// <summary>
      /// Returns the Opperating Mode.
      /// </summary>
      public MODE Mode {

        get;
        set;
      }


      /// <summary>
      /// Returns the address of a chanel the operating mode is working on.
      /// If the value returned by this call is 0xFF, the operating mode works
      /// on all connected chanels.
      /// </summary>
      public byte ModeAddress {

        get;
        set;
      }


      /// <summary>
      /// Returns the serial number details of the SI Hybrid.
      /// </summary>
      public RFSerial HybridSerial {

        get;
        set;
      }


      /// <summary>
      /// Returns the version of the software running on the SI Hybrid TX.
      /// </summary>
      public string LoopVersionText {

        get {
          // Returns an empty string for a null version. A default Version from the constructor
          // prints as "0.0", not empty.
          if ( LoopVersion == null )
            return string.Empty;
          return LoopVersion.ToString();
        }

        set {
          if ( value == null ) {
            LoopVersion = null;
          }
          else {
            // Version(string) throws when the text is not in a valid major.minor form. An empty
            // string also throws; only null clears the version.
            LoopVersion = new Version( value );
          }
        }
      }


      /// <summary>
      /// Returns the version of the software running on the SI Hybrid display.
      /// </summary>
      public string DisplayVersionText {

        get {
          if ( DisplayVersion == null )
            return string.Empty;
          return DisplayVersion.ToString();
        }

        set {
          if ( value == null ) {
            DisplayVersion = null;
          }
          else {
            DisplayVersion = new Version( value );
          }
        }
      }


      /// <summary>
      /// Returns the versionof  RF firmware running on the SI Hybrid RF.
      /// </summary>
      public string RFVersionText {

        get {
          if ( RFVersion == null )
            return string.Empty;
          return RFVersion.ToString();
        }

        set {
          if ( value == null ) {
            RFVersion = null;
          }
          else {
            RFVersion = new Version( value );
          }
        }
      }


      /// <summary>
      /// Returns the version of the software running on the SI Hybrid TX.
      /// </summary>
      [System.Xml.Serialization.XmlIgnore]
      public Version LoopVersion {

        get;
        set;
      }


      /// <summary>
      /// Returns the version of the software running on the Display
      /// </summary>
      [System.Xml.Serialization.XmlIgnore]
      public Version DisplayVersion {

        get;
        set;
      }


      /// <summary>
      /// Returns the version of  RF firmware running on the RF.
      /// </summary>
      [System.Xml.Serialization.XmlIgnore]
      public Version RFVersion {

        get;
        set;
      }


      /// <summary>
      /// Returns the 255 byte number of the system.
      /// </summary>
      public byte SystemID {

        get;
        set;
      }


      /// <summary>
      /// Returns the 255 byte number of the system frequency.
      /// </summary>
      public byte SystemFreq {

        get;
        set;
      }


      /// <summary>
      /// Returns true if latched faults collection is enabled.
      /// Returns false if Latched faults collection is disabled.
      /// </summary>
      public bool LatchedFaults {

        get;
        set;
      }


      /// <summary>
      /// Returns true if latched fire collection is enabled.
      /// Returns false if Latched fire collection is disabled.
      /// </summary>
      public bool LatchedFires {

        get;
        set;
      }


      /// <summary>
      /// Returns the default Sounder tone.
      /// </summary>
      public SounderTone GlobalTone {

        get;
        set;
      }


      /// <summary>
      /// Returns the default Sounder volume.
      /// </summary>
      public SounderVolume GlobalVolume {

        get;
        set;
      }


      /// <summary>
      /// Returns the Wireless Sync ID of the Sync Device connected to the hybrid
      /// Will return 255 if no sync device is connected
      /// </summary>
      public byte SyncID {

        get;
        set;
      }


      /// <summary>
      /// Returns the Wireless Sync FREQ of the Sync Device connected to the hybrid
      /// Will return 255 if no sync device is connected
      /// </summary>
      public byte SyncFreq {

        get;
        set;
      }


      /// <summary>
      /// Returns the first status byte.
      /// </summary>
      public byte Status1 {

        get;
        set;
      }


      /// <summary>
      /// Returns the second status byte.
      /// </summary>
      public byte Status2 {

        get;
        set;
      }


      /// <summary>
      /// Returns an address mode as a formated string.
      /// </summary>
      [System.Xml.Serialization.XmlIgnore]
      public string ModeDescription {

        get {
          return sGenModeDescription( Mode, ModeAddress );
        }
      }


      /// <summary>
      /// Return the devices status as a formated string.
      /// </summary>
      [System.Xml.Serialization.XmlIgnore]
      public string StatusDescription {

        get {
          return sGenStatusDescription( Status1, Status2 );
        }
      }



      public static string sGenModeDescription( MODE mode, byte modeAddress ) {
        switch ( mode ) {
          case MODE.Quienscent:
            return Resources.Quiescent;

          case MODE.Commission:
            // For commission and decommission, any address of 32 or more, including 255, selects
            // the whole-hybrid or whole-system text. Lower values are shown as a 1-based booster
            // or device number.
            if ( modeAddress >= 32 ) {
              return Resources.CommissionToHybrid;
            }
            return xsFormatForIndex( Resources.CommissionToBooster, modeAddress );

          case MODE.Decommission:
            if ( modeAddress >= 32 ) {
              return Resources.DecommissionAll;
            }
            return xsFormatForIndex( Resources.DecommissionDevice, modeAddress );

          case MODE.SystemRescan:
            return Resources.SystemRescan;

          case MODE.TestOn:
            // For test, diagnostic and frequency modes only exactly 32 means global. Other values,
            // including 255, are formatted as a single address.
            if ( modeAddress == 32 ) {
              return string.Format( Resources.TextBracketText, Resources.TestLEDOn, Resources.Global );
            }
            return xsFormatForIndex( Resources.TestLEDOn, modeAddress );

          case MODE.TestOff:
            if ( modeAddress == 32 ) {
              return string.Format( Resources.TextBracketText, Resources.TestLEDOff, Resources.Global );
            }
            return xsFormatForIndex( Resources.TestLEDOff, modeAddress );

          case MODE.RSSIDiagnostics:
            if ( modeAddress == 32 ) {
              return string.Format( Resources.TextBracketText, Resources.RSSIDiagnostic, Resources.Global );
            }
            return xsFormatForIndex( Resources.RSSIDiagnostic, modeAddress );

          case MODE.PacketErrorCount:
            if ( modeAddress == 32 ) {
              return string.Format( Resources.TextBracketText, Resources.PacketErrorDiagnostic, Resources.Global );
            }
            return xsFormatForIndex( Resources.PacketErrorDiagnostic, modeAddress );

          case MODE.ClearPacketErrorCount:
            if ( modeAddress == 32 ) {
              return string.Format( Resources.TextBracketText, Resources.ClearPacketErrorDiagnostic, Resources.Global );
            }
            return xsFormatForIndex( Resources.ClearPacketErrorDiagnostic, modeAddress );

          case MODE.DeviceFirmware:
            if ( modeAddress == 32 ) {
              return string.Format( Resources.TextBracketText, Resources.FirmwareDiagnostic, Resources.Global );
            }
            return xsFormatForIndex( Resources.FirmwareDiagnostic, modeAddress );

          case MODE.Enable:
            // Enable and disable use three special addresses: 255 for all devices, 32 for sounders
            // and 33 for outputs. These differ from the commission and test modes above.
            if(modeAddress == 255) {
              return Resources.EnableAll;
            } else if(modeAddress == 32) {
              return Resources.EnableSounders;
            } else if(modeAddress == 33) {
              return Resources.EnableOutputs;
            }
            return xsFormatForIndex( Resources.EnableDevice, modeAddress );
    
          case MODE.Disable:
            if(modeAddress == 255) {
              return Resources.DisableAll;
            } else if(modeAddress == 32) {
              return Resources.DisableSounders;
            } else if(modeAddress == 33) {
              return Resources.DisableOutputs;
            }
            return xsFormatForIndex( Resources.DisableDevice, modeAddress );

          case MODE.WirelessSync:
            return Resources.WirelessSync;

          case MODE.FrequencyError:
            if ( modeAddress == 32 ) {
              return string.Format( Resources.TextBracketText, Resources.FrequencyErrorDiagnostic, Resources.Global );
            }
            return xsFormatForIndex( Resources.FrequencyErrorDiagnostic, modeAddress );

          case MODE.HardReset:
            return Resources.HardReset;

          case MODE.SounderProgramming:
            return Resources.SounderProgramming;
        }

        // Also reached for mode values that are not declared in MODE, because an enum cast from a
        // byte is not range-checked.
        return Resources.Unknown;
      }



      public static string sGenStatusDescription( byte status1, byte status2 ) {
        StringBuilder sb = new StringBuilder();

        // Bit 3 (value 8) means healthy and suppresses the fault bits 0 and 1 entirely, so a byte
        // of 0x0B reads only as healthy. The alarm bit 7 is still checked afterwards, so 0x88
        // gives healthy, then " - ", then the alarm text.
        if ( (status1 & 8) > 0 ) {
          sb.Append( Resources.Healthy );
        }
        else {
          if ( (status1 & 1) > 0 ) {
            sb.Append( Resources.DeviceFaults );
          }
          if ( (status1 & 2) > 0 ) {
            // A separator is added only when the fault-bit text was written first, so a lone RF
            // fault has no leading " / ".
            if ( sb.Length > 0 ) {
              sb.Append( " / " );
            }
            sb.Append( Resources.RFToSPFFault );
          }
        }

        if ( (status1 & 128) > 0 ) {
          // With status1 equal to 0x80, nothing precedes the alarm text and no dash is added. A
          // status1 of 0 gives an empty string. The status2 argument is never read.
          if ( sb.Length > 0 ) {
            sb.Append( " - " );
          }
          sb.Append( Resources.DeviceAlarms );
        }

        return sb.ToString();
      }



      protected static string xsFormatForIndex(string message, byte index) {
        // The protocol address is zero-based and is shown one-based, so an index of 0 appears as
        // address 1 and 31 as address 32. The int sum cannot overflow a byte.
        return string.Format( Resources.TextBracketText, message, string.Format( Resources.AddressNumber, index + 1 ) );
      }



      // ##########
      public HybridState() {
        this.IsRetrieved = false;
        this.Mode = MODE.Quienscent;
        this.ModeAddress = 0;
        this.HybridSerial = new RFSerial();
        this.LoopVersion = new Version();
        this.DisplayVersion = new Version();
        this.RFVersion = new Version();
        this.SystemID = 0;
        this.SystemFreq = 0;
        this.LatchedFaults = false;
        this.LatchedFires = false;
        // These defaults match DeviceState.Volume, which also starts at db90.
        this.GlobalTone = SounderTone.Continuous;
        this.GlobalVolume = SounderVolume.db90;
        this.SyncID = 0;
        this.SyncFreq = 0;
        this.Status1 = 0;
        this.Status2 = 0;
      }



      public void ResetStatus() {
        // Clears only the mode and status. Identity, versions and sounder settings stay as they
        // are.
        this.Mode = MODE.Quienscent;
        this.ModeAddress = 0;
        this.Status1 = 0;
        this.Status2 = 0;
      }


      // ########## Settings Implementation
      protected override ISettings xNew() {
        return new HybridState();
      }
      protected override void xCopyFrom( Settings obj ) {
        base.xCopyFrom( obj );

        HybridState copy = obj as HybridState;
        if ( copy == null ) {
          // Copying from a different Settings type is a programming error, so it throws instead of
          // copying partially.
          throw new InvalidCastException();
        }

        this.IsRetrieved = copy.IsRetrieved;
        this.Mode = copy.Mode;
        this.ModeAddress = copy.ModeAddress;
        this.HybridSerial = Settings.sSafeCopy( copy.HybridSerial );
        // Version is immutable, so sharing the reference is enough. Only the serial, which is a
        // Settings object, is copied deeply.
        this.LoopVersion = copy.LoopVersion;
        this.DisplayVersion = copy.DisplayVersion;
        this.RFVersion = copy.RFVersion;
        this.SystemID = copy.SystemID;
        this.SystemFreq = copy.SystemFreq;
        this.LatchedFaults = copy.LatchedFaults;
        this.LatchedFires = copy.LatchedFires;
        this.GlobalTone = copy.GlobalTone;
        this.GlobalVolume = copy.GlobalVolume;
        this.SyncID = copy.SyncID;
        this.SyncFreq = copy.SyncFreq;
        this.Status1 = copy.Status1;
        this.Status2 = copy.Status2;
      }
      protected override bool xEquals( Settings obj ) {
        if ( !base.xEquals( obj ) ) {
          return xRetNotEqual();
        }

        HybridState test = obj as HybridState;
        if ( test == null ) {
          return xRetNotEqual();
        }

        // Every copied field is also compared here and hashed in xHashCode. A field added to one
        // of the three must be added to the other two.
        if ( !this.IsRetrieved.Equals( test.IsRetrieved ) ||
             !this.Mode.Equals( test.Mode ) ||
             !this.ModeAddress.Equals( test.ModeAddress ) ||
              !object.Equals( this.HybridSerial, test.HybridSerial ) ||
              !object.Equals( this.LoopVersion, test.LoopVersion ) ||
              !object.Equals( this.DisplayVersion, test.DisplayVersion ) ||
              !object.Equals( this.RFVersion, test.RFVersion ) ||
             !this.SystemID.Equals( test.SystemID ) ||
             !this.SystemFreq.Equals( test.SystemFreq ) ||
             !this.LatchedFaults.Equals( test.LatchedFaults ) ||
             !this.LatchedFires.Equals( test.LatchedFires ) ||
             !this.GlobalTone.Equals( test.GlobalTone ) ||
             !this.GlobalVolume.Equals( test.GlobalVolume ) ||
             !this.SyncID.Equals( test.SyncID ) ||
             !this.SyncFreq.Equals( test.SyncFreq ) ||
             !this.Status1.Equals( test.Status1 ) ||
             !this.Status2.Equals( test.Status2 )
        ) {
          return xRetNotEqual();
        }

        return true;
      }
      protected override int xHashCode() {
        // XOR combination. Two equal fields of the same type cancel out, which is acceptable
        // because it only affects the spread of hashes, not correctness.
        return (base.xHashCode() ^
          this.IsRetrieved.GetHashCode() ^
          this.Mode.GetHashCode() ^
          this.ModeAddress.GetHashCode() ^
          sSafeHash( this.HybridSerial ) ^
          sSafeHash( this.LoopVersion ) ^
          sSafeHash( this.DisplayVersion ) ^
          sSafeHash( this.RFVersion ) ^
          this.SystemID.GetHashCode() ^
          this.SystemFreq.GetHashCode() ^
          this.LatchedFaults.GetHashCode() ^
          this.LatchedFires.GetHashCode() ^
          this.GlobalTone.GetHashCode() ^
          this.GlobalVolume.GetHashCode() ^
          this.SyncID.GetHashCode() ^
          this.SyncFreq.GetHashCode() ^
          this.Status1.GetHashCode() ^
          this.Status2.GetHashCode()
        );
      }
      protected override IEnumerable<ISettings> xEnumerateSubSettings() {

        // Field the base settings first.
        foreach ( ISettings setting in base.xEnumerateSubSettings() ) {
          yield return setting;
        }

        // Cover all class settings that have sub settings that are a part of the class.
        if ( this.HybridSerial != null ) yield return this.HybridSerial;
      }
    }

    /// <summary>
    /// Stores the state of a single device object.
    /// </summary>
    public partial class DeviceState : Settings {

      /// <summary>
      /// When true, the device state has been retreived from the SI unit.
      /// </summary>
      public bool IsRetrieved {

        get;
        set;
      }


      /// <summary>
      /// Returns the index of the device.
      /// </summary>
      public byte Index {

        get;
        set;
      }


      /// <summary>
      /// Returns the address of the device.
      /// </summary>
      public byte Address {

        get;
        set;
      }


      /// <summary>
      /// Returns the self described type of device.
      /// </summary>
      public byte Type {

        get;
        set;
      }


      /// <summary>
      /// Returns the path of the device.
      /// </summary>
      public byte Source {

        get;
        set;
      }


      /// <summary>
      /// Returns the serial number of the device.
      /// </summary>
      public RFSerial Serial {

        get;
        set;
      }


      /// <summary>
      /// Returns the first status byte.
      /// </summary>
      public byte Status1 {

        get;
        set;
      }


      /// <summary>
      /// Returns the second status byte.
      /// </summary>
      public byte Status2 {

        get;
        set;
      }


      /// <summary>
      /// Returns the disable status flags.
      /// </summary>
      public DISABLESTATE DisableState {

        get;
        set;
      }


      /// <summary>
      /// When true the device has got RSSI.
      /// </summary>
      public bool GotRSSI {

        get;
        set;
      }


      /// <summary>
      /// Returns the current RSSI as an integer.
      /// </summary>
      public RSSIInt32 CurrentRSSI {

        get;
        set;
      }


      /// <summary>
      /// Returns the minimum RSSI as an integer.
      /// </summary>
      public RSSIInt32 MinRSSI {

        get;
        set;
      }


      /// <summary>
      /// Returns the maximum RSSI as an integer.
      /// </summary>
      public RSSIInt32 MaxRSSI {

        get;
        set;
      }


      /// <summary>
      /// Part of the average RSSI - sum.
      /// </summary>
      public RSSIInt64 AverageSumRSSI {

        get;
        set;
      }


      /// <summary>
      /// Part of the average RSSI - count.
      /// </summary>
      public long AverageCountRSSI {

        get;
        set;
      }


      /// <summary>
      /// When true the device has got packet errors.
      /// </summary>
      public bool GotPacketErrorCount {

        get;
        set;
      }


      /// <summary>
      /// Returns the packet error count for the device.
      /// </summary>
      public int DevicePacketErrors {

        get;
        set;
      }


      /// <summary>
      /// Returns the packet error count for the SI hybrid.
      /// </summary>
      public int HybridPacketErrors {

        get;
        set;
      }


      /// <summary>
      /// When true the device has has firmware status.
      /// </summary>
      public bool GotFirmwareStatus {

        get;
        set;
      }


      /// <summary>
      /// Returns the version of the host software as a string.
      /// </summary>
      public string HostSoftwareVersionText {

        get {
          // Same rule as the hybrid version text: null gives an empty string, and a text that is
          // not a valid version makes the setter throw.
          if ( HostSoftwareVersion == null )
            return string.Empty;
          return HostSoftwareVersion.ToString();
        }

        set {
          if ( value == null ) {
            HostSoftwareVersion = null;
          }
          else {
            // Throws on malformed text, so deserialising a bad stored value fails at this point.
            HostSoftwareVersion = new Version( value );
          }
        }
      }


      /// <summary>
      /// Returns the version of the RF software as a string.
      /// </summary>
      public string RFVersionText {

        get {
          if ( RFVersion == null ) {
            return string.Empty;
          }
          return RFVersion.ToString();
        }

        set {
          if ( value == null ) {
            RFVersion = null;
          }
          else {
            RFVersion = new Version( value );
          }
        }
      }


      /// <summary>
      /// Returns the host software version.
      /// </summary>
      [System.Xml.Serialization.XmlIgnore]
      public Version HostSoftwareVersion {

        get;
        set;
      }


      /// <summary>
      /// Returns the accurate RF software version.
      /// </summary>
      [System.Xml.Serialization.XmlIgnore]
      public Version RFVersion {

        get;
        set;
      }


      /// <summary>
      /// When true the device has got the frequency error.
      /// </summary>
      public bool GotFreqError {

        get;
        set;
      }


      /// <summary>
      /// Returns the frequency error for the device.
      /// </summary>
      public int DeviceFreqError {

        get;
        set;
      }


      /// <summary>
      /// Returns the frequency error for the SI hybrid.
      /// </summary>
      public int HybridFreqError {

        get;
        set;
      }


      /// <summary>
      /// Returns the set Sounder Volume
      /// </summary>
      public HybridState.SounderVolume Volume {

        get;
        set;
      }


      /// <summary>
      /// Returns the set Device Sounder Behavior
      /// </summary>
      public SounderControl DeviceSounderControl {
        get;
        set;
      }


      [System.Xml.Serialization.XmlIgnore]
      public string PathDescription {

        get {
          // The ranges are checked in order: 0, then 1..32, then 255. Values from 33 to 254 fall
          // through to Unknown.
          if ( this.Source == 0 ) {
            return Resources.CommissionedToHybrid;
          }
          else if ( this.Source <= 32 ) {
            return Resources.CommissionedToBooster;
          }
          else if ( this.Source == 255 ) {
            return Resources.NotCommissioned;
          }
          else {
            return Resources.Unknown;
          }
        }
      }


      [System.Xml.Serialization.XmlIgnore]
      public bool IsCommissioned {
        get {
          // Source 0 is the hybrid and 1..32 a booster, so both count as commissioned; the default
          // 255 and any value from 33 to 254 do not. IsRetrieved must also be set, so a freshly
          // constructed state is never reported as commissioned.
          return (this.IsRetrieved && this.Source <= 32);
        }
      }


      [System.Xml.Serialization.XmlIgnore]
      public bool IsOnBooster {
        get {
          // Excludes Source 0, which PathDescription reports as commissioned directly to the
          // hybrid, so only 1..32 count as a booster path.
          return (this.IsRetrieved && this.Source > 0 && this.Source <= 32);
        }
      }



      // ##########
      public static string sGenDes( DISABLESTATE state ) {
        switch ( state ) {
          case DISABLESTATE.AddressDisabled:
            return Resources.Disabled;

          case DISABLESTATE.AddressEnabled:
            return Resources.Enabled;

          case DISABLESTATE.InputStageDisabled:
            return string.Format( Resources.TextDashText, Resources.Enabled, Resources.InputsDisabled );

          case DISABLESTATE.OutputStageDisabled:
            return string.Format( Resources.TextDashText, Resources.Enabled, Resources.OutputsDisabled );
        }

        // Any DISABLESTATE value without a case here throws, so adding a new state needs a
        // matching description.
        throw new Exception( "Unknown type." );
      }



      // ##########
      public DeviceState() {
        this.IsRetrieved = false;
        this.Index = 0;
        this.Address = 0;
        this.Type = 0;
        // 255 marks a device that is not commissioned, as PathDescription and IsCommissioned read
        // it.
        this.Source = 255;
        this.Serial = new RFSerial( 0 );
        this.Status1 = 0;
        this.Status2 = 0;
        // A new device starts disabled until a retrieved state says otherwise.
        this.DisableState = DISABLESTATE.AddressDisabled;
        this.GotRSSI = false;
        this.CurrentRSSI = new RSSIInt32();
        this.MinRSSI = new RSSIInt32();
        this.MaxRSSI = new RSSIInt32();
        this.AverageSumRSSI = new RSSIInt64();
        this.AverageCountRSSI = 0;
        this.GotPacketErrorCount = false;
        this.DevicePacketErrors = 0;
        this.HybridPacketErrors = 0;
        this.GotFirmwareStatus = false;
        this.HostSoftwareVersion = new Version();
        this.RFVersion = new Version();
        this.GotFreqError = false;
        this.DeviceFreqError = 0;
        this.HybridFreqError = 0;
        this.Volume = SISettings.HybridState.SounderVolume.db90;
        this.DeviceSounderControl = SounderControl.SounderBeacon;
      }


      /// <summary>
      /// Copies the status only. Additional members will be ignored.
      /// </summary>
      public void CopyStatus( DeviceState rhs ) {
        // Only the two status bytes and the disable flags are copied. RSSI, versions, identity and
        // commission source stay unchanged.
        this.Status1 = rhs.Status1;
        this.Status2 = rhs.Status2;
        this.DisableState = rhs.DisableState;
      }


      public void ResetToUncommissioned( bool preserveIndexAddress, bool preserveRetrieved ) {
        // Captured before the reset so the caller can choose to keep the slot identity and the
        // retrieved flag.
        byte index = this.Index;
        byte address = this.Address;
        bool retrieved = this.IsRetrieved;
        // Resets every field, including serial, RSSI, versions and sounder settings, to the
        // constructor defaults, which puts Source back at 255 (not commissioned). Index, Address
        // and IsRetrieved are read beforehand because this call overwrites them.
        this.CopyFrom( new DeviceState() );

        if ( preserveIndexAddress ) {
          this.Index = index;
          this.Address = address;
        }

        if ( preserveRetrieved ) {
          this.IsRetrieved = retrieved;
        }
      }


      /// <summary>
      /// Reset RSSI.
      /// </summary>
      public void ResetRSSI() {
        // AverageSumRSSI and AverageCountRSSI together form the average, so both are cleared
        // together. Clearing only one would produce a wrong mean.
        this.GotRSSI = false;
        this.CurrentRSSI = new RSSIInt32();
        this.MinRSSI = new RSSIInt32();
        this.MaxRSSI = new RSSIInt32();
        this.AverageSumRSSI = new RSSIInt64();
        this.AverageCountRSSI = 0;
      }


      public Lorletor.Devices.Common.Device CreateDeviceType( Lorletor.Devices.Common.Device.FAILACTION failAction ) {
        // Builds a FireDevice subtype from the raw Type byte. What happens with an unknown code
        // depends on failAction.
        return Lorletor.Devices.Common.Device.sCreate( typeof( Lorletor.Devices.Fire.FireDevice ), this.Type, failAction );
      }


      /// <summary>
      /// Stores RSSI in Int64 format.
      /// </summary>
      public partial class RSSIInt64 : Settings {

        public long BgDevice {

          get;
          set;
        }

        public long BgHybrid {

          get;
          set;
        }

        public long RecvDevice {

          get;
          set;
        }

        public long RecvHybrid {

          get;
          set;
        }

        public long StrengthDevice {

          get;
          set;
        }

        public long StrengthHybrid {

          get;
          set;
        }

        /// <summary>
        /// All six fields start at zero, so a fresh sum adds nothing to the average.
        /// </summary>
        public RSSIInt64() {
          this.BgDevice = 0;
          this.BgHybrid = 0;
          this.RecvDevice = 0;
          this.RecvHybrid = 0;
          this.StrengthDevice = 0;
          this.StrengthHybrid = 0;
        }
      }


      // ##########
      protected override ISettings xNew() {
        // Used by the Settings base to make fresh instances, for example for a copy.
        return new DeviceState();
      }
      protected override void xCopyFrom( Settings obj ) {
        base.xCopyFrom( obj );

        DeviceState copy = obj as DeviceState;
        if ( copy == null ) {
          throw new InvalidCastException();
        }

        this.IsRetrieved = copy.IsRetrieved;
        this.Index = copy.Index;
        this.Address = copy.Address;
        this.Type = copy.Type;
        this.Source = copy.Source;
        this.Serial = Settings.sSafeCopy( copy.Serial );
        this.Status1 = copy.Status1;
        this.Status2 = copy.Status2;
        this.DisableState = copy.DisableState;
        this.GotRSSI = copy.GotRSSI;
        this.CurrentRSSI = Settings.sSafeCopy( copy.CurrentRSSI );
        this.MinRSSI = Settings.sSafeCopy( copy.MinRSSI );
        this.MaxRSSI = Settings.sSafeCopy( copy.MaxRSSI );
        this.AverageSumRSSI = Settings.sSafeCopy( copy.AverageSumRSSI );
        this.AverageCountRSSI = copy.AverageCountRSSI;
        this.GotPacketErrorCount = copy.GotPacketErrorCount;
        this.DevicePacketErrors = copy.DevicePacketErrors;
        this.HybridPacketErrors = copy.HybridPacketErrors;
        this.GotFirmwareStatus = copy.GotFirmwareStatus;
        // The version references are shared, which is safe because Version is immutable. The
        // serial and RSSI objects are Settings and are copied through sSafeCopy, so the two states
        // do not alias them.
        this.HostSoftwareVersion = copy.HostSoftwareVersion;
        this.RFVersion = copy.RFVersion;
        this.GotFreqError = copy.GotFreqError;
        this.DeviceFreqError = copy.DeviceFreqError;
        this.HybridFreqError = copy.HybridFreqError;
        this.Volume = copy.Volume;
        this.DeviceSounderControl = copy.DeviceSounderControl;
      }
      protected override bool xEquals( Settings obj ) {
        if ( !base.xEquals( obj ) ) {
          return xRetNotEqual();
        }

        DeviceState test = obj as DeviceState;
        if ( test == null ) {
          return xRetNotEqual();
        }

        // Must list exactly the fields in xCopyFrom and xHashCode, so that a copy always compares
        // equal to its source.
        if ( !this.IsRetrieved.Equals( test.IsRetrieved ) ||
             !this.Index.Equals( test.Index ) ||
             !this.Address.Equals( test.Address ) ||
             !this.Type.Equals( test.Type ) ||
             !this.Source.Equals( test.Source ) ||
              !object.Equals( this.Serial, test.Serial ) ||
             !this.Status1.Equals( test.Status1 ) ||
             !this.Status2.Equals( test.Status2 ) ||
             !this.DisableState.Equals( test.DisableState ) ||
             !this.GotRSSI.Equals( test.GotRSSI ) ||
              !object.Equals( this.CurrentRSSI, test.CurrentRSSI ) ||
              !object.Equals( this.MinRSSI, test.MinRSSI ) ||
              !object.Equals( this.MaxRSSI, test.MaxRSSI ) ||
              !object.Equals( this.AverageSumRSSI, test.AverageSumRSSI ) ||
             !this.AverageCountRSSI.Equals( test.AverageCountRSSI ) ||
             !this.GotPacketErrorCount.Equals( test.GotPacketErrorCount ) ||
             !this.DevicePacketErrors.Equals( test.DevicePacketErrors ) ||
             !this.HybridPacketErrors.Equals( test.HybridPacketErrors ) ||
             !this.GotFirmwareStatus.Equals( test.GotFirmwareStatus ) ||
              !object.Equals( this.HostSoftwareVersion, test.HostSoftwareVersion ) ||
              !object.Equals( this.RFVersion, test.RFVersion ) ||
             !this.GotFreqError.Equals( test.GotFreqError ) ||
             !this.DeviceFreqError.Equals( test.DeviceFreqError ) ||
             !this.HybridFreqError.Equals( test.HybridFreqError ) ||
             !this.Volume.Equals( test.Volume ) ||
             !this.DeviceSounderControl.Equals( test.DeviceSounderControl )
        ) {
          return xRetNotEqual();
        }

        return true;
      }
      protected override int xHashCode() {
        return (base.xHashCode() ^
          this.IsRetrieved.GetHashCode() ^
          this.Index.GetHashCode() ^
          this.Address.GetHashCode() ^
          this.Type.GetHashCode() ^
          this.Source.GetHashCode() ^
          sSafeHash( this.Serial ) ^
          this.Status1.GetHashCode() ^
          this.Status2.GetHashCode() ^
          this.DisableState.GetHashCode() ^
          this.GotRSSI.GetHashCode() ^
          sSafeHash( this.CurrentRSSI ) ^
          sSafeHash( this.MinRSSI ) ^
          sSafeHash( this.MaxRSSI ) ^
          sSafeHash( this.AverageSumRSSI ) ^
          this.AverageCountRSSI.GetHashCode() ^
          this.GotPacketErrorCount.GetHashCode() ^
          this.DevicePacketErrors.GetHashCode() ^
          this.HybridPacketErrors.GetHashCode() ^
          this.GotFirmwareStatus.GetHashCode() ^
          sSafeHash( this.HostSoftwareVersion ) ^
          sSafeHash( this.RFVersion ) ^
          this.GotFreqError.GetHashCode() ^
          this.DeviceFreqError.GetHashCode() ^
          this.HybridFreqError.GetHashCode() ^
          this.Volume.GetHashCode() ^
          this.DeviceSounderControl.GetHashCode()
        );
      }

      protected override IEnumerable<ISettings> xEnumerateSubSettings() {

        // Field the base settings first.
        foreach ( ISettings setting in base.xEnumerateSubSettings() ) {
          yield return setting;
        }

        // Cover all class settings that have sub settings that are a part of the class.
        if ( this.Serial != null ) yield return this.Serial;
        // The RSSI objects are nested Settings, so they are listed here to be visited along with
        // their parent.
        if ( this.CurrentRSSI != null ) yield return this.CurrentRSSI;
        if ( this.MinRSSI != null ) yield return this.MinRSSI;
        if ( this.MaxRSSI != null ) yield return this.MaxRSSI;
        if ( this.AverageSumRSSI != null ) yield return this.AverageSumRSSI;
      }
    }
  }
}
