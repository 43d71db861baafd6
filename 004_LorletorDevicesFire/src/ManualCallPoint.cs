using System.Drawing;

using Lorletor.Devices.Common;

namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// Represents a device class responsible for implementing functionality specific to a Manual Call Point.
  /// </summary>
  /// <uidoc name="Manual Call Point" group="Devices" icon="Device16;fire.ManualCP16.png"/>
  public class ManualCallPoint : EnumeratingFireDevice, IInputDevice, ICallPointType
  {
    /// <summary>Contains this class' type code.</summary>
    public new const int TYPEID = 12;

    /// <summary>Codes of AnalogueValue0.</summary>
    public enum STATE : int
    {
      OK = 20,
      FIRE = 80,
    }

    #region [Overridden Properties]
    /// <inherit/>
    public override string DeviceTypeName { get { return Properties.Resources.ManualCallPoint; } }

    /// <inherit/>
    public override Image DeviceImageBoxed50 { get { return Properties.Resources.mcp_boxed50; } }

    /// <inherit/>
    public override Image DeviceImage16 { get { return Properties.Resources.mcp16; } }

    /// <inherit/>
    public override Image DeviceImage32 { get { return Properties.Resources.mcp32; } }

    /// <inherit/>
    public override Image DeviceImage64 { get { return Properties.Resources.mcp64; } }

    /// <inherit/>
    public int MaxInputs { get { return 1; } }

    /// <inherit/>
    public override bool IsOpenProtocol { get { return true; } }
    #endregion

    #region [Constructors]
    /// <inherit/>
    /// <remarks>This constructor is used only for de-serialization do not use this constructor.</remarks>
    public ManualCallPoint()
      : base() { }

    /// <inherit/>
    /// <param name="address">Device address.</param>
    public ManualCallPoint(int address)
      : base(address) { }

    /// <inherit/>
    public ManualCallPoint(int address, int typeID)
      : base(address, typeID) { }

    /// <inherit/>
    public ManualCallPoint(int address, int typeID, int av0, int av1)
      : base(address, typeID, av0, av1) { }
    #endregion

    #region [Overrides]
    /// <inherit/>
    protected override void xLoadStates()
    {
      // Only the OK and FIRE codes get an entry here. Any other value maps to whatever States
      // already holds for it from the base class.
      States[(int)STATE.OK] = DeviceState.OK;
      States[(int)STATE.FIRE] = DeviceState.Alarm;
    }
    #endregion
  }
}
