using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;


namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// FireExt device 70.
  /// </summary>
  /// <remarks>
  /// FireExt device 70.
  /// </remarks>
  public class FireExt70 : FireExtDevice
  {
    /// <summary>
    /// The parameterless and address-only constructors always pass 70 as the type ID, the first at
    /// address 0. The two longer constructors pass the caller's typeID as given, so an instance
    /// need not equal 70.
    /// </summary>
    public const int TYPEID = 70;

    #region Constructors
    /// <summary>
    /// Create an FireExt70 at address 0. 
    /// </summary>
    public FireExt70()
      : base( 0, FireExt70.TYPEID )
    {
    }

    /// <summary>
    /// Create an FireExt70 with the given address. 
    /// </summary>
    public FireExt70( int address )
      : base( address, FireExt70.TYPEID )
    {
    }

    /// <summary>
    /// FireExt70 device with the given address and typeID. Same as the other non-default constructor.
    /// </summary>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    public FireExt70( int address, int typeID )
      : base( address, typeID )
    {
    }

    /// <summary>
    /// Create an FireExt70 device with the given address, typeID and analog values.
    /// </summary>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    /// <param name="av0"></param>
    /// <param name="av1"></param>
    public FireExt70( int address, int typeID, int av0, int av1 )
      : base( address, typeID, av0, av1 )
    {
    }
    #endregion
  }
}
