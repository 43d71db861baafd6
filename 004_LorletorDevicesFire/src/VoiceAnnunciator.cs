using System;
using System.Drawing;

using Lorletor.Devices.Common;

namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// Represents a device class responsible for implementing functionality specific to a Voice Annunciator.
  /// </summary>
  /// <uidoc name="Voice Annunciator" group="Devices" icon="Device16;fire.VoiceAnnunciator16.png"/>
  public class VoiceAnnunciator : FireDevice, IOutputDevice
  {
    /// <summary>Contains this class' type code.</summary>
    public new const int TYPEID = 10;

    #region [Overridden Properties]
    /// <inherit/>
    public override string DeviceTypeName { get { return Properties.Resources.VoiceAnnunciator; } }

    /// <inherit/>
    public override Image DeviceImageBoxed50 { get { return Properties.Resources.voice_boxed50; } }

    /// <inherit/>
    public override Image DeviceImage16 { get { return Properties.Resources.voice16; } }

    /// <inherit/>
    public override Image DeviceImage32 { get { return Properties.Resources.voice32; } }

    /// <inherit/>
    public override Image DeviceImage64 { get { return Properties.Resources.voice64; } }

    /// <inherit/>
    public override DeviceState State
    {
      get { throw new NotImplementedException("VoiceAnnunciator.State not implemented."); }
    }

    /// <inherit/>
    public int MaxOutputs { get { return 2; } }
    #endregion

    #region [Constructors]
    /// <inherit/>
    /// <remarks>This constructor is used only for de-serialization do not use this constructor.</remarks>
    public VoiceAnnunciator()
      : base() { }

    /// <inherit/>
    /// <param name="address">Device address.</param>
    public VoiceAnnunciator(int address)
      : base(address) { }

    /// <inherit/>
    public VoiceAnnunciator(int address, int typeID)
      : base(address, typeID) { }

    /// <inherit/>
    public VoiceAnnunciator(int address, int typeID, int av0, int av1)
      : base(address, typeID, av0, av1) { }
    #endregion
  }
}
