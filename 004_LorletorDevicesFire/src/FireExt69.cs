using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;


namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// FireExt device 69.
  /// </summary>
  /// <remarks>
  /// FireExt device 69.
  /// </remarks>
  public class FireExt69 : FireExtDevice
  {
    /// <summary>
    /// The parameterless and address-only constructors always pass 69 as the type ID, the first at
    /// address 0. The two longer constructors pass the caller's typeID as given, so it need not
    /// equal 69.
    /// </summary>
    public const int TYPEID = 69;


    /// <summary>
    /// Create an FireExt69 at address 0. 
    /// </summary>
    public FireExt69()
      : base( 0, FireExt69.TYPEID )
    {
    }

    /// <summary>
    /// Create an FireExt69 with the given address. 
    /// </summary>
    public FireExt69( int address )
      : base( address, FireExt69.TYPEID )
    {
    }

    /// <summary>
    /// FireExt69 device with the given address and typeID. Same as the other non-default constructor.
    /// </summary>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    public FireExt69( int address, int typeID )
      : base( address, typeID )
    {
    }

    /// <summary>
    /// Create an FireExt69 device with the given address, typeID and analog values.
    /// </summary>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    /// <param name="av0"></param>
    /// <param name="av1"></param>
    public FireExt69( int address, int typeID, int av0, int av1 )
      : base( address, typeID, av0, av1 )
    {
    }
  }
}
