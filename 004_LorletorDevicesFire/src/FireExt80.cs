using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;


namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// FireExt device 80.
  /// </summary>
  /// <remarks>
  /// FireExt device 80.
  /// </remarks>
  public class FireExt80 : FireExtDevice
  {
    /// <summary>
    /// The parameterless and address-only constructors always pass 80 as the type ID, the first at
    /// address 0. The two longer constructors pass the caller's typeID as given, so it need not
    /// equal 80.
    /// </summary>
    public const int TYPEID = 80;


    /// <summary>
    /// Create an FireExt80 at address 0. 
    /// </summary>
    public FireExt80()
      : base( 0, FireExt80.TYPEID )
    {
    }

    /// <summary>
    /// Create an FireExt80 with the given address. 
    /// </summary>
    public FireExt80( int address )
      : base( address, FireExt80.TYPEID )
    {
    }

    /// <summary>
    /// FireExt80 device with the given address and typeID. Same as the other non-default constructor.
    /// </summary>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    public FireExt80( int address, int typeID )
      : base( address, typeID )
    {
    }

    /// <summary>
    /// Create an FireExt80 device with the given address, typeID and analog values.
    /// </summary>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    /// <param name="av0"></param>
    /// <param name="av1"></param>
    public FireExt80( int address, int typeID, int av0, int av1 )
      : base( address, typeID, av0, av1 )
    {
    }
  }
}
