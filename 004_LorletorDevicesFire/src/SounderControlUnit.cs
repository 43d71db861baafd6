using System;
using System.Collections.Generic;
using System.Drawing;

using Lorletor.Devices.Common;

namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// Represents a device class responsible for implementing functionality specific to a Sounder Control Unit.
  /// </summary>
  /// <uidoc name="Sounder Control Unit" group="Devices" icon="Device16;fire.SCU_AlarmSounder16.png"/>
  public class SounderControlUnit : BinaryFireDevice, IOutputDevice, IIOType
  {
    /// <summary>Contains this class' type code.</summary>
    public new const int TYPEID = 9;

    /// <summary>Fault bits of AnalogueValue0; bit 3 is not a fault.</summary>
    public enum SCUFAULT : int
    {
      SOUNDER_FAULT_CHANEL_1 = 1,
      SOUNDER_FAULT_CHANEL_2 = 2,
      SOUNDER_FAULT_CHANEL_3 = 4,
      SOUNDER_FAULT_CHANEL_4 = 16,
      CHARGER_FAULT = 32,
    }

    /// <summary>The healthy reading.</summary>
    public const int OK_STATE_VALUE = 0x88;

    #region [Overridden Properties]
    /// <inherit/>
    public override string DeviceTypeName { get { return Properties.Resources.SounderControlUnit; } }

    /// <inherit/>
    public override DeviceState State
    {
      get
      {
        // Only the exact OK_STATE_VALUE counts as OK. Every other value, including zero or one
        // with no fault bits set, reports Fault, so this unit never reports Alarm.
        if (AnalogueValue0 == OK_STATE_VALUE)
          return DeviceState.OK;

        return DeviceState.Fault;
      }
    }

    /// <inherit/>
    public override Image DeviceImageBoxed50 { get { return Properties.Resources.scu_4waysounder_boxed50; } }

    /// <inherit/>
    public override Image DeviceImage16 { get { return Properties.Resources.scu_4waysounder16; } }

    /// <inherit/>
    public override Image DeviceImage32 { get { return Properties.Resources.scu_4waysounder32; } }

    /// <inherit/>
    public override Image DeviceImage64 { get { return Properties.Resources.scu_4waysounder64; } }

    /// <inherit/>
    public override string StatusText
    {
      get
      {
        // Zero is tested first, so it gets the single fault text rather than a "faults in" list
        // with no entries.
        if (AnalogueValue0 == 0)
          return Properties.Resources.DevStateFault;

        if (AnalogueValue0 == OK_STATE_VALUE)
          return Properties.Resources.DevStateOK;

        // Each fault bit is tested on its own, so several entries can appear. If no known bit is
        // set, the text is just the FaultsIn header.
        List<string> Texts = new List<string>();
        Texts.Add(Properties.Resources.FaultsIn);

        if ((AnalogueValue0 & (int)SCUFAULT.SOUNDER_FAULT_CHANEL_1) > 0)
          Texts.Add(String.Format(Properties.Resources.ChannelN, 1));

        if ((AnalogueValue0 & (int)SCUFAULT.SOUNDER_FAULT_CHANEL_2) > 0)
          Texts.Add(String.Format(Properties.Resources.ChannelN, 2));

        if ((AnalogueValue0 & (int)SCUFAULT.SOUNDER_FAULT_CHANEL_3) > 0)
          Texts.Add(String.Format(Properties.Resources.ChannelN, 3));

        if ((AnalogueValue0 & (int)SCUFAULT.SOUNDER_FAULT_CHANEL_4) > 0)
          Texts.Add(String.Format(Properties.Resources.ChannelN, 4));

        if ((AnalogueValue0 & (int)SCUFAULT.CHARGER_FAULT) > 0)
          Texts.Add(Properties.Resources.ChargerFault);

        // Entries are joined with single spaces in the order tested: channels 1 to 4, then
        // charger. For example, channel 1 and channel 3 bits give the header, then the channel 1
        // text, then the channel 3 text.
        return String.Join(" ", Texts.ToArray());
      }
    }

    /// <inherit/>
    public int MaxOutputs { get { return 4; } }
    #endregion

    #region [Constructors]
    /// <inherit/>
    /// <remarks>This constructor is used only for de-serialization do not use this constructor.</remarks>
    public SounderControlUnit()
      : base() { }

    /// <inherit/>
    /// <param name="address">Device address.</param>
    public SounderControlUnit(int address)
      : base(address) { }

    /// <inherit/>
    public SounderControlUnit(int address, int typeID)
      : base(address, typeID) { }

    /// <inherit/>
    public SounderControlUnit(int address, int typeID, int av0, int av1)
      : base(address, typeID, av0, av1) { }
    #endregion
  }
}
