using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;


namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// FireExt device 95.
  /// </summary>
  /// <remarks>
  /// FireExt device 95.
  /// </remarks>
  public class FireExt95 : FireExtDevice
  {
    /// <summary>
    /// The parameterless and address-only constructors always pass 95 as the type ID, the first at
    /// address 0. The two longer constructors pass the caller's typeID as given, so it need not
    /// equal 95.
    /// </summary>
    public const int TYPEID = 95;


    /// <summary>
    /// Create an FireExt95 at address 0. 
    /// </summary>
    public FireExt95()
      : base( 0, FireExt95.TYPEID )
    {
    }

    /// <summary>
    /// Create an FireExt95 with the given address. 
    /// </summary>
    public FireExt95( int address )
      : base( address, FireExt95.TYPEID )
    {
    }

    /// <summary>
    /// FireExt95 device with the given address and typeID. Same as the other non-default constructor.
    /// </summary>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    public FireExt95( int address, int typeID )
      : base( address, typeID )
    {
    }

    /// <summary>
    /// Create an FireExt95 device with the given address, typeID and analog values.
    /// </summary>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    /// <param name="av0"></param>
    /// <param name="av1"></param>
    public FireExt95( int address, int typeID, int av0, int av1 )
      : base( address, typeID, av0, av1 )
    {
    }
  }
}
