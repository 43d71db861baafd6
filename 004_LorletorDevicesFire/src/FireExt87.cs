using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;


namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// FireExt device 87.
  /// </summary>
  /// <remarks>
  /// FireExt device 87.
  /// </remarks>
  public class FireExt87 : FireExtDevice
  {
    /// <summary>
    /// The parameterless and address-only constructors always pass 87 as the type ID, the first at
    /// address 0. The two longer constructors pass the caller's typeID as given, so it need not
    /// equal 87.
    /// </summary>
    public const int TYPEID = 87;


    /// <summary>
    /// Create an FireExt87 at address 0. 
    /// </summary>
    public FireExt87()
      : base( 0, FireExt87.TYPEID )
    {
    }

    /// <summary>
    /// Create an FireExt87 with the given address. 
    /// </summary>
    public FireExt87( int address )
      : base( address, FireExt87.TYPEID )
    {
    }

    /// <summary>
    /// FireExt87 device with the given address and typeID. Same as the other non-default constructor.
    /// </summary>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    public FireExt87( int address, int typeID )
      : base( address, typeID )
    {
    }

    /// <summary>
    /// Create an FireExt87 device with the given address, typeID and analog values.
    /// </summary>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    /// <param name="av0"></param>
    /// <param name="av1"></param>
    public FireExt87( int address, int typeID, int av0, int av1 )
      : base( address, typeID, av0, av1 )
    {
    }
  }
}
