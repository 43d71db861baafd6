using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;


namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// FireExt device 92.
  /// </summary>
  /// <remarks>
  /// FireExt device 92.
  /// </remarks>
  public class FireExt92 : FireExtDevice
  {
    /// <summary>
    /// The parameterless and address-only constructors always pass 92 as the type ID, the first at
    /// address 0. The two longer constructors pass the caller's typeID as given, so it need not
    /// equal 92.
    /// </summary>
    public const int TYPEID = 92;


    /// <summary>
    /// Create an FireExt92 at address 0. 
    /// </summary>
    public FireExt92()
      : base( 0, FireExt92.TYPEID )
    {
    }

    /// <summary>
    /// Create an FireExt92 with the given address. 
    /// </summary>
    public FireExt92( int address )
      : base( address, FireExt92.TYPEID )
    {
    }

    /// <summary>
    /// FireExt92 device with the given address and typeID. Same as the other non-default constructor.
    /// </summary>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    public FireExt92( int address, int typeID )
      : base( address, typeID )
    {
    }

    /// <summary>
    /// Create an FireExt92 device with the given address, typeID and analog values.
    /// </summary>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    /// <param name="av0"></param>
    /// <param name="av1"></param>
    public FireExt92( int address, int typeID, int av0, int av1 )
      : base( address, typeID, av0, av1 )
    {
    }
  }
}
