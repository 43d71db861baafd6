using System.Drawing;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;


namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// RFHybridAddressable.
  /// </summary>
  public class RFHybridAddressable : BinaryFireDevice, IInputDevice, IOutputDevice, IIOType, IRFHybridType
  {
    /// <summary>
    ///  This is the actual TypeID as set in the firmware.
    /// </summary>
    public const int TYPEID = 16;

    #region Public Properties
    // Inherited.
    public override string DeviceTypeName
    {
      // The displayed values come out as hex through BinaryFireDevice, unlike types that derive
      // from FireDevice directly.
      get { return Resources.RFHybridAddressable; }
    }

    // Inherited.
    public override Image DeviceImageBoxed50
    {
      get { return Resources.rfhybridaddr_boxed50; }
    }

    // Inherited.
    public override Image DeviceImage16
    {
      get { return Resources.rfhybridaddr16; }
    }

    // Inherited.
    public override Image DeviceImage32
    {
      get { return Resources.rfhybridaddr32; }
    }

    // Inherited.
    public override Image DeviceImage64
    {
      get { return Resources.rfhybridaddr64; }
    }

    // Inherited.
    public override DeviceState State
    {
      //------------------------------------------------
      //  AnalogueValue0 |    0    | ? : 0         b0 : protection or blown fuse
      //                 |    1    | ? : 1         b1 : output fault
      //                 |    2    | ? : 2         b2 : constant output current event
      get
      {
        // Only bits 0 to 2 are tested, per the table above, and any one of them set gives
        // FAULT, as on the conventional hybrid. For example 0x05 & 7 = 5 gives FAULT, while
        // 0x08 & 7 = 0 gives ACTIVE because higher bits are ignored.
        if ( ( AnalogueValue0 & 7 ) > 0 )
        {
          return DeviceState.Fault;
        }
        return DeviceState.Active;
      }
    }

    /// <summary>
    ///  Two inputs which become clean if any fire.
    /// </summary>
    public int MaxInputs
    {
      // This is a fixed count for every instance and is not read from the analogue values.
      get { return 2; }
    }


    /// <summary>
    ///  1 output fed from either or both inputs logically.
    /// </summary>
    public int MaxOutputs
    {
      // This is a fixed count for every instance, whatever the analogue values.
      get { return 1; }
    }
    #endregion


    #region Constructors
    /// <summary>
    /// RFHybridAddressable.
    /// </summary>
    /// <remarks>
    /// RFHybridAddressable.
    /// </remarks>
    public RFHybridAddressable()
    {
    }

    /// <summary>
    /// RFHybridAddressable.
    /// </summary>
    /// <remarks>
    /// RFHybridAddressable.
    /// </remarks>
    /// <param name="address"></param>
    public RFHybridAddressable( int address )
      : base( address )
    {
    }

    /// <summary>
    /// RFHybridAddressable device with the given address and typeID. Same as the other non-default constructor.
    /// </summary>
    /// <remarks>
    /// RFHybridAddressable device with the given address and typeID. Same as the other non-default constructor.
    /// </remarks>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    public RFHybridAddressable( int address, int typeID )
      : base( address, typeID )
    {
    }

    /// <summary>
    /// Create an RFHybridAddressable device with the given address, typeID and analog values.
    /// </summary>
    /// <remarks>
    /// RFHybridAddressable device with the given address, typeID and analog values.
    /// </remarks>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    /// <param name="av0"></param>
    /// <param name="av1"></param>
    public RFHybridAddressable( int address, int typeID, int av0, int av1 )
      : base( address, typeID, av0, av1 )
    {
    }
    #endregion
  }
}
