using System;
using Lorletor.Devices.Common;


namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// A FireDevice whose AnalogueValue0 and AnalogueValue1 are meant to be displayed as hex and not decimal.
  /// </summary>
  public abstract class BinaryFireDevice : FireDevice
  {
    #region Public Properties
    // Inherited.
    public override string AnalogueValue0Display
    {
      // The x2 format pads to at least two lowercase hex digits and never truncates. For example 5
      // gives "0x05", 300 gives "0x12c" and -1 gives "0xffffffff".
      get { return String.Format( "0x{0:x2}", AnalogueValue0 ); }
    }

    // Inherited.
    public override string AnalogueValue1Display
    {
      // Same format as AnalogueValue0Display, so both values line up in the same hex style.
      get { return String.Format( "0x{0:x2}", AnalogueValue1 ); }
    }
    #endregion


    #region Constructors
    /// <summary>
    ///  Default constructor.
    /// </summary>
    protected BinaryFireDevice()
      : base()
    {
    }

    /// <summary>
    /// Create an Binary device with the given address. 
    /// </summary>
    protected BinaryFireDevice( int address )
      : base( address )
    {
    }

    /// <summary>
    /// Binary device with the given address and typeID. Same as the other non-default constructor.
    /// </summary>
    protected BinaryFireDevice( int address, int typeID )
      : base( address, typeID )
    {
    }

    /// <summary>
    /// Create an Binary device with the given address, typeID and analog values.
    /// </summary>
    protected BinaryFireDevice( int address, int typeID, int av0, int av1 )
      : base( address, typeID, av0, av1 )
    {
    }
    #endregion
  }
}
