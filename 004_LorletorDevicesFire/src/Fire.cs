/*
 * Decodes the two raw status bytes reported by fire devices into alarm, sounder, beacon, call
 * point, fault and LED flags, and into a readable status string joined by separators. It also
 * defines two analogue smoke detector types. RFDevices first maps a device to a category, either
 * from a Device instance by the interfaces it implements or from a numeric type that is turned
 * into a FireDevice. Each status query takes that category plus status1 and status2 and tests
 * 1-based bit positions through xsIsBitSet. For every category except Booster, sGenStatusDesc
 * calls the fault builder before the activation builder, so faults are listed first. The detector
 * classes only supply their names, images and value bands to AnalogueFireDevice.
 */
using System;
using System.Text;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;

namespace Lorletor.Devices.Fire
{
  public static class RFDevices
  {
    /// <summary>
    /// The category decides which status bits each query reads, and one bit can mean different
    /// things per category: status1 bit 2 is a channel fault for IOUnit but beacon on for
    /// DetectorAV and Sounder.
    /// </summary>
    public enum DEVITECATEGORY { Detector, DetectorAV, CallPoint, Sounder, IOUnit, Booster };

    /// <summary>
    /// Sounders and boosters never report alarm. For every other category status2 bit 4 (mask 0x08)
    /// is the alarm bit, and IOUnit also counts any of status1 bits 5 to 7, its three channel alarm
    /// bits.
    /// </summary>
    public static bool sIsInAlarm(DEVITECATEGORY type, byte status1, byte status2)
    {
      if (type == DEVITECATEGORY.Sounder || type == DEVITECATEGORY.Booster)
        return false;
      if (type == DEVITECATEGORY.IOUnit)
        return xsIsBitSet(status2, 4) || xsIsBitSet(status1, 5) || xsIsBitSet(status1, 6) || xsIsBitSet(status1, 7);
      return xsIsBitSet(status2, 4);
    }

    /// <summary>
    /// Only DetectorAV and Sounder can return true here; every other category returns false
    /// whatever status1 bit 1 holds.
    /// </summary>
    public static bool sIsSounderActive(DEVITECATEGORY type, byte status1, byte status2)
    {
      return (type == DEVITECATEGORY.DetectorAV || type == DEVITECATEGORY.Sounder) && xsIsBitSet(status1, 1);
    }

    public static bool sIsCallPointActive(DEVITECATEGORY type, byte status1, byte status2)
    {
      return type == DEVITECATEGORY.CallPoint && xsIsBitSet(status1, 1);
    }

    public static bool sIsBeaconActive(DEVITECATEGORY type, byte status1, byte status2)
    {
      return (type == DEVITECATEGORY.DetectorAV || type == DEVITECATEGORY.Sounder) && xsIsBitSet(status1, 2);
    }

    /// <summary>
    /// Tamper (status2 bit 1), status2 bit 5 and device missing (status2 bit 8) are faults for all
    /// categories and are checked before the switch. After that, Booster adds its charger and
    /// battery bits 6 and 7, while Detector, DetectorAV and Sounder fall through to the final line.
    /// A clear status1 bit 4 counts as a fault for IOUnit and the default case but not for
    /// CallPoint.
    /// </summary>
    public static bool sIsFault(DEVITECATEGORY type, byte status1, byte status2)
    {
      if (xsIsBitSet(status2, 1) || xsIsBitSet(status2, 5) || xsIsBitSet(status2, 8))
        return true;
      switch (type)
      {
        case (DEVITECATEGORY.Booster): return xsIsBitSet(status2, 6) || xsIsBitSet(status2, 7);
        case (DEVITECATEGORY.IOUnit):
          return xsIsBitSet(status1, 2) || xsIsBitSet(status1, 3) || !xsIsBitSet(status1, 4) || xsIsBitSet(status2, 1) || xsIsBitSet(status2, 2);
        case (DEVITECATEGORY.CallPoint): return xsIsBitSet(status2, 2) || xsIsBitSet(status1, 5) || xsIsBitSet(status1, 6);
      }
      // Example: a Detector with status1 = 0x08 (bit 4 set) and status2 = 0 is not faulted; with
      // status1 = 0 the cleared bit 4 makes it faulted.
      return xsIsBitSet(status2, 2) || !xsIsBitSet(status1, 4) || xsIsBitSet(status1, 5) || xsIsBitSet(status1, 6);
    }

    /// <summary>
    /// An alarm always lights the LED, and so does status2 bit 3 for any non-booster. For a
    /// Booster, sIsInAlarm is never true, so boosters always return false.
    /// </summary>
    public static bool sIsLEDActive(DEVITECATEGORY type, byte status1, byte status2)
    {
      if (sIsInAlarm(type, status1, status2))
        return true;
      if (type == DEVITECATEGORY.Booster)
        return false;
      return xsIsBitSet(status2, 3);
    }

    /// <summary>
    /// Boosters decode only the five status2 fault bits and ignore status1. Other categories list
    /// faults and then activations. The result is never empty: with nothing set it is the Healthy
    /// text. Example: a Detector with status1 = 0x08 and status2 = 0x10 has no specific cause, so
    /// the fault builder appends DeviceFault and nothing else is added.
    /// </summary>
    public static string sGenStatusDesc(DEVITECATEGORY type, byte status1, byte status2)
    {
      StringBuilder build = new StringBuilder();
      if (type == DEVITECATEGORY.Booster)
      {
        if (xsIsBitSet(status2, 1))
          xsAppend(build, Resources.TamperFault);
        if (xsIsBitSet(status2, 5))
          xsAppend(build, Resources.SystemFault);
        if (xsIsBitSet(status2, 6))
          xsAppend(build, Resources.ChargerFault);
        if (xsIsBitSet(status2, 7))
          xsAppend(build, Resources.BatteryFault);
        if (xsIsBitSet(status2, 8))
          xsAppend(build, Resources.DeviceMissing);
      }
      else
      {
        xsBuildIOFaultsStatus(build, type, status1, status2);
        xsBuildIOActivationStatus(build, type, status1, status2);
      }
      if (build.Length == 0)
        xsAppend(build, Resources.Healthy);
      return build.ToString();
    }

    /// <summary>
    /// Puts LiveStatusSeperator only between entries, so the result never has a leading or trailing
    /// separator.
    /// </summary>
    static void xsAppend(StringBuilder build, string state)
    {
      if (build.Length > 0)
        build.Append(Resources.LiveStatusSeperator);
      build.Append(state);
    }

    /// <summary>
    /// Tamper and low battery are decoded for every non-booster category. The status2 bit 5 block
    /// then tries to name a specific cause and falls back to DeviceFault when none is found.
    /// </summary>
    static void xsBuildIOFaultsStatus(StringBuilder build, DEVITECATEGORY type, byte status1, byte status2)
    {
      if (xsIsBitSet(status2, 1))
        xsAppend(build, Resources.TamperFault);
      if (xsIsBitSet(status2, 2))
        xsAppend(build, Resources.LowBatteryFault);
      // I/O Unit and Detector share status2 bit 5 = Device Fault/Disconnect
      // Status1 Bit 4 is Operational Status
      // Status1 Bits 1, 2 and 3 are for I/O Unit channels
      if (xsIsBitSet(status2, 5))
      {
        if (type == DEVITECATEGORY.IOUnit)
        {
          // The length snapshot lets the code detect whether any channel fault was added below.
          int originalLength = build.Length;
          // Channel faults are only named while the operational bit is clear; with it set, the
          // unit always reports the generic DeviceFault.
          if (!xsIsBitSet(status1, 4))
          {
            if (xsIsBitSet(status1, 1))
              xsAppend(build, string.Format(Resources.ChannelNumberFault, 1));
            if (xsIsBitSet(status1, 2))
              xsAppend(build, string.Format(Resources.ChannelNumberFault, 2));
            if (xsIsBitSet(status1, 3))
              xsAppend(build, string.Format(Resources.ChannelNumberFault, 3));
          }
          if (originalLength == build.Length) // If no faults append Device Fault
            xsAppend(build, Resources.DeviceFault);
        }
        else if (type == DEVITECATEGORY.Detector || type == DEVITECATEGORY.DetectorAV || type == DEVITECATEGORY.CallPoint
          || type == DEVITECATEGORY.Sounder)
        {
          int originalLength = build.Length;
          // CallPoint skips the operational-bit check, so for it only drift or chamber faults can
          // replace the fallback. A non-callpoint with bit 4 clear and a drift fault lists both
          // DeviceFault and DriftFault, and the fallback adds nothing more.
          if (type != DEVITECATEGORY.CallPoint && !xsIsBitSet(status1, 4))
            xsAppend(build, Resources.DeviceFault);
          if (xsIsBitSet(status1, 5))
            xsAppend(build, Resources.DriftFault);
          if (xsIsBitSet(status1, 6))
            xsAppend(build, Resources.ChamberFault);
          if (originalLength == build.Length) // If no faults append Device Fault
            xsAppend(build, Resources.DeviceFault);
        }
      }
      if (xsIsBitSet(status2, 8))
        xsAppend(build, Resources.DeviceMissing);
    }

    /// <summary>
    /// The LED and alarm bits apply to every non-booster category; the remaining status1 bits are
    /// read per category.
    /// </summary>
    static void xsBuildIOActivationStatus(StringBuilder build, DEVITECATEGORY type, byte status1, byte status2)
    {
      if (xsIsBitSet(status2, 3))
        xsAppend(build, Resources.LEDOn);
      if (xsIsBitSet(status2, 4))
        xsAppend(build, Resources.Alarm);
      // Only Detector, DetectorAV and Sounder share these states
      if (type == DEVITECATEGORY.Detector || type == DEVITECATEGORY.DetectorAV || type == DEVITECATEGORY.Sounder)
      {
        if (xsIsBitSet(status1, 1))
          xsAppend(build, Resources.SounderOn);
        if (xsIsBitSet(status1, 2))
          xsAppend(build, Resources.BeaconOn);
        if (xsIsBitSet(status1, 3))
          xsAppend(build, Resources.PulsedSound);
      }
      if (type == DEVITECATEGORY.CallPoint && xsIsBitSet(status1, 1))
        xsAppend(build, Resources.Active);
      // IOUnit channel alarms in status1 bits 5 to 7 are only listed while status1 bit 8 is clear.
      if (type == DEVITECATEGORY.IOUnit && !xsIsBitSet(status1, 8))
      {
        if (xsIsBitSet(status1, 5))
          xsAppend(build, string.Format(Resources.ChannelNumberAlarm, 1));
        if (xsIsBitSet(status1, 6))
          xsAppend(build, string.Format(Resources.ChannelNumberAlarm, 2));
        if (xsIsBitSet(status1, 7))
          xsAppend(build, string.Format(Resources.ChannelNumberAlarm, 3));
      }
    }

    /// <summary>
    /// Bit positions are 1-based: bitPos 1 tests mask 0x01 and bitPos 8 tests 0x80, so status2 bit
    /// 4 (alarm) is mask 0x08.
    /// </summary>
    static bool xsIsBitSet(byte bits, byte bitPos)
    {
      byte mask = (byte)(1 << (bitPos - 1));
      return (bits & mask) == mask;
    }

    /// <summary>
    /// Creates a FireDevice for the numeric type with an UNKNOWN fail action and classifies it with
    /// the interface-based overload; the created device is not kept.
    /// </summary>
    public static DEVITECATEGORY sGetCategory(int type)
    {
      return sGetCategory(Device.sCreate(typeof(FireDevice), type, Device.FAILACTION.UNKNOWN));
    }

    /// <summary>
    /// Order matters because a device implementing several of these interfaces takes the first
    /// match. A booster that is also an input device stays Booster, and a device with both input
    /// and output becomes DetectorAV before the input-only check can make it Detector. Anything
    /// unmatched falls back to IOUnit.
    /// </summary>
    public static DEVITECATEGORY sGetCategory(Device device)
    {
      if (device is IBoosterType) return DEVITECATEGORY.Booster;
      if (device is IIOType) return DEVITECATEGORY.IOUnit;
      if (device is ICallPointType) return DEVITECATEGORY.CallPoint;
      if (device is IInputDevice && device is IOutputDevice) return DEVITECATEGORY.DetectorAV;
      if (device is IInputDevice) return DEVITECATEGORY.Detector;
      if (device is ISounderType) return DEVITECATEGORY.Sounder;
      return DEVITECATEGORY.IOUnit;
    }
  }

  /// <summary>
  /// Optical smoke detector with type id 1. Each constructor hands its three analogue value bands
  /// to AnalogueFireDevice, and it is the only one of these two classes that overrides
  /// IsOpenProtocol to true.
  /// </summary>
  public class OpticalDetector : AnalogueFireDevice, IInputDevice
  {
    public const int TYPEID = 1;

    /// <summary>
    /// The bands sit back to back from 10 to 255: 10 to 49 healthy, 50 to 59 pre-alarm, 60 upwards
    /// alarm; no band starts below 10.
    /// </summary>
    public static readonly Range sOK = new Range(10, 49);
    public static readonly Range sPreAlarm = new Range(50, 59);
    public static readonly Range sAlarm = new Range(60, 255);

    public override string DeviceTypeName { get { return Resources.OpticalDetector; } }
    public override System.Drawing.Image DeviceImageBoxed50 {get { return Resources.opto_boxed50; }}
    public override System.Drawing.Image DeviceImage16 { get { return Resources.opto16; } }
    public override System.Drawing.Image DeviceImage32 { get { return Resources.opto32; } }
    public override System.Drawing.Image DeviceImage64 { get { return Resources.opto64; } }
    public override bool IsOpenProtocol { get { return true; } }

    public OpticalDetector() : base(sOK, sPreAlarm, sAlarm) { }
    public OpticalDetector(int address) : base(address, sOK, sPreAlarm, sAlarm) { }
    public OpticalDetector(int address, int typeID) : base(address, typeID, sOK, sPreAlarm, sAlarm) { }
    public OpticalDetector(int address, int typeID, int av0, int av1)
      : base(address, typeID, av0, av1, sOK, sPreAlarm, sAlarm) { }
  }

  /// <summary>
  /// Ion smoke detector with type id 2. It uses the same band limits as OpticalDetector but its own
  /// name and images, and leaves IsOpenProtocol to the base class.
  /// </summary>
  public class IonDetector : AnalogueFireDevice, IInputDevice
  {
    public const int TYPEID = 2;

    public static readonly Range sOK = new Range(10, 49);
    public static readonly Range sPreAlarm = new Range(50, 59);
    public static readonly Range sAlarm = new Range(60, 255);

    public override string DeviceTypeName { get { return Resources.IonDetector; } }
    public override System.Drawing.Image DeviceImageBoxed50 {get { return Resources.ion_boxed50; }}
    public override System.Drawing.Image DeviceImage16 { get { return Resources.ion16; } }
    public override System.Drawing.Image DeviceImage32 { get { return Resources.ion32; } }
    public override System.Drawing.Image DeviceImage64 { get { return Resources.ion64; } }

    public IonDetector() : base(sOK, sPreAlarm, sAlarm) { }
    public IonDetector(int address) : base(address, sOK, sPreAlarm, sAlarm) { }
    public IonDetector(int address, int typeID) : base(address, typeID, sOK, sPreAlarm, sAlarm) { }
    public IonDetector(int address, int typeID, int av0, int av1)
      : base(address, typeID, av0, av1, sOK, sPreAlarm, sAlarm) { }
  }
}
