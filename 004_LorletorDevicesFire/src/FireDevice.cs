using Lorletor.Devices.Common;
using System.Resources;
using Lorletor.Devices.Fire.Properties;


namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// FireDevice base class. This should be the parent of every fire device type.
  /// </summary>
  [DeviceTypeScope]
  public abstract class FireDevice : Device
  {
    #region Flags
    // Bits of AnalogueValue0 of the zone monitor and the technical input and timer.
    // GLOBALFAULT and GLOBALALARM are active low: a clear bit means a global fault or alarm.
    public const int MCPFAULTFLAG = 0x01;
    public const int DETECTORFAULTFLAG = 0x02;
    public const int SOUNDERFAULTFLAG = 0x04;
    public const int GLOBALFAULT = 0x08;
    public const int MCPALARMFLAG = 0x10;
    public const int DETECTORALARMFLAG = 0x20;
    public const int MAINSFAULTFLAG = 0x40;
    public const int GLOBALALARM = 0x80;
    #endregion

    #region Constructors
    /// <summary>
    ///   Default constructor.
    /// </summary>
    protected FireDevice()
    : base()
    {
    }

    /// <summary>
    ///   Constructor.
    /// </summary>
    protected FireDevice( int address )
    : base( address )
    {
    }

    /// <summary>
    ///   Constructor.
    /// </summary>
    protected FireDevice( int address, int typeID )
    : base( address, typeID )
    {
    }

    /// <summary>
    ///   Constructor.
    /// </summary>
    protected FireDevice( int address, int typeID, int av0, int av1 )
    : base( address,typeID, av0, av1 )
    {
    }
    #endregion


    #region Methods
    /// <summary>
    ///  Static helper to load resources for this device.
    /// </summary>
    /// <returns></returns>
    public static ResourceManager sLoadResources()
    {
      // Each call builds a new ResourceManager. The base name string must match the embedded
      // resource name, so moving the Resources class to another namespace means changing this
      // string, or lookups throw MissingManifestResourceException.
      return new ResourceManager( "Lorletor.Devices.Fire.Properties.Resources", typeof( Lorletor.Devices.Fire.Properties.Resources ).Assembly );
    }
    #endregion
  }
}
