using System;
using System.Collections.Generic;
using System.Drawing;

using Lorletor.Devices.Common;

namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// Represents a device class responsible for implementing functionality specific to an Input/ Output Unit.
  /// </summary>
  /// <uidoc name="IO Unit" group="Devices" icon="Device16;fire.IoUnit16.png"/>
  public class IoUnit : BinaryFireDevice, IInputDevice, IOutputDevice, IIOType
  {
    /// <summary>Contains this class' type code.</summary>
    public new const int TYPEID = 11;

    /// <summary>Bits of AnalogueValue0; GLOBAL_FAULT and GLOBAL_ALARM are set when clear of them.</summary>
    public enum IOUNITFAULT : int
    {
      CHANEL1_FAULT = 1,
      CHANEL2_FAULT = 2,
      CHANEL3_FAULT = 4,
      CHANEL_MASK = 7,
      GLOBAL_FAULT = 8,
      CHANEL1_ALARM = 16,
      CHANEL2_ALARM = 32,
      CHANEL3_ALARM = 64,
      ALARM_MASK = 112,
      GLOBAL_ALARM = 128,
    }

    /// <summary>The healthy reading: both global bits set, nothing else.</summary>
    public const int OK_STATE_VALUE = 0x88;

    #region [Overridden Properties]
    /// <inherit/>
    public override string DeviceTypeName { get { return Properties.Resources.IoUnit; } }

    /// <inherit/>
    public override Image DeviceImageBoxed50 { get { return Properties.Resources.iounit_boxed50; } }

    /// <inherit/>
    public override Image DeviceImage16 { get { return Properties.Resources.iounit16; } }

    /// <inherit/>
    public override Image DeviceImage32 { get { return Properties.Resources.iounit32; } }

    /// <inherit/>
    public override Image DeviceImage64 { get { return Properties.Resources.iounit64; } }

    /// <inherit/>
    public override DeviceState State
    {
      get
      {
        // The order of these checks decides precedence: zero, then any channel fault bit, then any
        // alarm bit. A unit showing both a fault and an alarm therefore reports Fault, not Alarm.
        if (AnalogueValue0 == 0)
          return DeviceState.Fault;

        if ((AnalogueValue0 & (int)IOUNITFAULT.CHANEL_MASK) > 0)
          return DeviceState.Fault;

        if ((AnalogueValue0 & (int)IOUNITFAULT.ALARM_MASK) > 0)
          return DeviceState.Alarm;

        // This is reached only when no channel fault or alarm bit is set. Even then, only the
        // exact OK value is OK, and any other leftover value is Fault.
        if (AnalogueValue0 == OK_STATE_VALUE)
          return DeviceState.OK;

        return DeviceState.Fault;
      }
    }

    /// <inherit/>
    public override string StatusText
    {
      get
      {
        // Unlike State, zero gets no special case here, so it produces the Flags list instead of a
        // single fault text.
        if (AnalogueValue0 == OK_STATE_VALUE)
          return Properties.Resources.DevStateOK;

        List<string> Texts = new List<string>();
        Texts.Add(Properties.Resources.Flags);

        // Channel faults are listed before channel alarms, each in channel order 1 to 3. All
        // matching entries are included, not just the first.
        if ((AnalogueValue0 & (int)IOUNITFAULT.CHANEL1_FAULT) > 0)
          Texts.Add(String.Format(Properties.Resources.ChannelNFault, 1));

        if ((AnalogueValue0 & (int)IOUNITFAULT.CHANEL2_FAULT) > 0)
          Texts.Add(String.Format(Properties.Resources.ChannelNFault, 2));

        if ((AnalogueValue0 & (int)IOUNITFAULT.CHANEL3_FAULT) > 0)
          Texts.Add(String.Format(Properties.Resources.ChannelNFault, 3));

        if ((AnalogueValue0 & (int)IOUNITFAULT.GLOBAL_FAULT) == 0)
          Texts.Add(Properties.Resources.GlobalFault);

        if ((AnalogueValue0 & (int)IOUNITFAULT.CHANEL1_ALARM) > 0)
          Texts.Add(String.Format(Properties.Resources.ChannelNAlarm, 1));

        if ((AnalogueValue0 & (int)IOUNITFAULT.CHANEL2_ALARM) > 0)
          Texts.Add(String.Format(Properties.Resources.ChannelNAlarm, 2));

        if ((AnalogueValue0 & (int)IOUNITFAULT.CHANEL3_ALARM) > 0)
          Texts.Add(String.Format(Properties.Resources.ChannelNAlarm, 3));

        if ((AnalogueValue0 & (int)IOUNITFAULT.GLOBAL_ALARM) == 0)
          Texts.Add(Properties.Resources.GlobalAlarm);
        
        return String.Join(" ", Texts.ToArray());
      }
    }

    /// <inherit/>
    public int MaxInputs { get { return 3; } }

    /// <inherit/>
    public int MaxOutputs { get { return 3; } }

    /// <summary>
    /// Override of FixedIOQty
    /// </summary>
    public override bool FixedIOQty { get { return false; } }

    /// <inherit/>
    public override bool IsOpenProtocol { get { return true; } }
    #endregion

    #region [Constructors]
    /// <inherit/>
    /// <remarks>This constructor is used only for de-serialization do not use this constructor.</remarks>
    public IoUnit()
      : base() { }

    /// <inherit/>
    /// <param name="address">Device address.</param>
    public IoUnit(int address)
      : base(address) { }

    /// <inherit/>
    public IoUnit(int address, int typeID)
      : base(address, typeID) { }

    /// <inherit/>
    public IoUnit(int address, int typeID, int av0, int av1)
      : base(address, typeID, av0, av1) { }
    #endregion
  }
}
