using System.Drawing;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;


namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// Reserved Device. Just returns or reserved image to signify a strange device.
  /// </summary>
  /// <remarks>
  /// Reserved Device. Just returns with reserved image to signify a strange device.
  /// </remarks>
  public class ReservedDevice : FireDevice, IReservedType
  {
    /// <summary>
    ///  This is the actual TypeID as set in the firmware.
    /// </summary>
    public const int TYPEID = 254;


    #region Public Properties
    // Inherited.
    public override string DeviceTypeName
    {
      // Derives straight from FireDevice rather than BinaryFireDevice, so analogue values keep the
      // display format Device gives. Type 254 uses the reserved name and images.
      get { return Resources.ReservedDevice; }
    }

    // Inherited.
    public override Image DeviceImageBoxed50
    {
      get { return Resources.reserved_boxed50; }
    }
    // Inherited.
    public override Image DeviceImage16
    {
      get { return Resources.reserved16; }
    }

    // Inherited.
    public override Image DeviceImage32
    {
      get { return Resources.reserved32; }
    }

    // Inherited.
    public override Image DeviceImage64
    {
      get { return Resources.reserved64; }
    }

    #endregion


    // Inherited.
    public override DeviceState State
    {
      // Always ACTIVE whatever the analogue values, so this type never reports INACTIVE or
      // FAULT through State.
      get { return DeviceState.Active; }
    }


    #region Constructors
    /// <summary>
    /// ReservedDevice.
    /// </summary>
    /// <remarks>
    /// ReservedDevice.
    /// </remarks>
    public ReservedDevice()
    {
    }

    /// <summary>
    /// ReservedDevice.
    /// </summary>
    /// <remarks>
    /// ReservedDevice.
    /// </remarks>
    /// <param name="address"></param>
    public ReservedDevice( int address )
      : base( address )
    {
    }

    /// <summary>
    /// ReservedDevice with the given address and typeID. Same as the other non-default constructor.
    /// </summary>
    /// <remarks>
    /// ReservedDevice with the given address and typeID. Same as the other non-default constructor.
    /// </remarks>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    public ReservedDevice( int address, int typeID )
      : base( address, typeID )
    {
    }

    /// <summary>
    /// Create a ReservedDevice with the given address, typeID and analog values.
    /// </summary>
    /// <remarks>
    /// ReservedDevice with the given address, typeID and analog values.
    /// </remarks>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    /// <param name="av0"></param>
    /// <param name="av1"></param>
    public ReservedDevice( int address, int typeID, int av0, int av1 )
      : base( address, typeID, av0, av1 )
    {
    }
    #endregion
  }
}
