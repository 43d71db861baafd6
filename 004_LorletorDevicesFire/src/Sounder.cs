using System.Drawing;

using Lorletor.Devices.Common;

namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// Represents a device class responsible for implementing functionality specific to a Sounder.
  /// </summary>
  /// <uidoc name="Sounder Device" group="Devices" icon="Device16;fire.Sounder16.png"/>
  public class Sounder : EnumeratingFireDevice, IOutputDevice, ISounderType
  {
    /// <summary>Contains this class' type code.</summary>
    public new const int TYPEID = 8;

    /// <summary>Codes of AnalogueValue0.</summary>
    public enum SOUNDERTYPE : int
    {
      OK = 20,
      PULSING = 30,
      CONTINOUS = 40,
    }

    #region [Overridden Properties]
    /// <inherit/>
    public override string DeviceTypeName { get { return Properties.Resources.Sounder; } }

    /// <inherit/>
    public override Image DeviceImageBoxed50 { get { return Properties.Resources.sounder_boxed50; } }

    /// <inherit/>
    public override Image DeviceImage16 { get { return Properties.Resources.sounder16; } }

    /// <inherit/>
    public override Image DeviceImage32 { get { return Properties.Resources.sounder32; } }

    /// <inherit/>
    public override Image DeviceImage64 { get { return Properties.Resources.sounder64; } }

    /// <inherit/>
    public override string StatusText
    {
      get
      {
        // Any value other than these three SOUNDERTYPE codes, including codes the enum does not
        // name, falls through to the fault text.
        if (AnalogueValue0 == (int)SOUNDERTYPE.OK)
          return Properties.Resources.DevStateOK;

        if (AnalogueValue0 == (int)SOUNDERTYPE.PULSING)
          return Properties.Resources.DevStatePulsing;

        if (AnalogueValue0 == (int)SOUNDERTYPE.CONTINOUS)
          return Properties.Resources.DevStateContinuous;

        return Properties.Resources.DevStateFault;
      }
    }

    /// <inherit/>
    public int MaxOutputs { get { return 1; } }

    /// <inherit/>
    public override bool IsOpenProtocol { get { return true; } }
    #endregion

    #region [Constructors]
    /// <inherit/>
    /// <remarks>This constructor is used only for de-serialization do not use this constructor.</remarks>
    public Sounder()
      : base() { }

    /// <inherit/>
    /// <param name="address">Device address.</param>
    public Sounder(int address)
      : base(address) { }

    /// <inherit/>
    public Sounder(int address, int typeID)
      : base(address, typeID) { }

    /// <inherit/>
    public Sounder(int address, int typeID, int av0, int av1)
      : base(address, typeID, av0, av1) { }
    #endregion

    #region [Overrides]
    /// <inherit/>
    protected override void xLoadStates()
    {
      // The States entries are keyed by the same SOUNDERTYPE codes that StatusText tests, so the
      // text and the alarm state stay consistent for these three values.
      States[(int)SOUNDERTYPE.OK] = DeviceState.OK;
      // Pulsing and continuous sounding both map to Alarm, so the alarm state does not tell the two
      // patterns apart. Only StatusText does.
      States[(int)SOUNDERTYPE.PULSING] = DeviceState.Alarm;
      States[(int)SOUNDERTYPE.CONTINOUS] = DeviceState.Alarm;
    }
    #endregion
  }
}
