using System.Drawing;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;


namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// Open protocol combined MCIM.
  /// </summary>
  public class AECUMCIM : EnumeratingFireDevice, IInputDevice, ICallPointType
  {
    /// <summary>
    ///  This is the actual TypeID as set in the firmware.
    /// </summary>
    public const int REAL_TYPEID = 27;

    /// <summary>
    ///  This is the TypeID used within Toccata.
    /// </summary>
    public const int TYPEID = 1027;


    #region Public Properties
    // Inherited.
    public override string DeviceTypeName
    {
      // Uses the MCIM input name and icons; MaxInputs gives a fixed single input.
      get { return Resources.MCIMInput; }
    }

    // Inherited.
    public override Image DeviceImageBoxed50
    {
      get { return Resources.mcim_boxed50; }
    }

    // Inherited.
    public override Image DeviceImage16
    {
      get { return Resources.mcim16; }
    }

    // Inherited.
    public override Image DeviceImage32
    {
      get { return Resources.mcim32; }
    }

    // Inherited.
    public override Image DeviceImage64
    {
      get { return Resources.mcim64; }
    }

    /// <summary>
    ///  Input.
    /// </summary>
    public int MaxInputs
    {
      get { return 1; }
    }


    /// <summary>
    /// Open protocol types keep two IDs. REAL_TYPEID is the firmware code and TYPEID adds 1000 to
    /// it, so 27 becomes 1027.
    /// </summary>
    public override bool IsOpenProtocol
    {
      get { return true; }
    }
    #endregion


    #region Constructors
    /// <summary>
    /// AECUMCIM.
    /// </summary>
    /// <remarks>
    /// AECUMCIM.
    /// </remarks>
    public AECUMCIM()
    {
    }

    /// <summary>
    /// AECUMCIM.
    /// </summary>
    /// <remarks>
    /// AECUMCIM.
    /// </remarks>
    /// <param name="address"></param>
    public AECUMCIM( int address )
      : base( address )
    {
    }

    /// <summary>
    /// AECUMCIM device with the given address and typeID. Same as the other non-default constructor.
    /// </summary>
    /// <remarks>
    /// AECUMCIM device with the given address and typeID. Same as the other non-default constructor.
    /// </remarks>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    public AECUMCIM( int address, int typeID )
      : base( address, typeID )
    {
    }

    /// <summary>
    /// Create an AECUMCIM device with the given address, typeID and analog values.
    /// </summary>
    /// <remarks>
    /// AECUMCIM device with the given address, typeID and analog values.
    /// </remarks>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    /// <param name="av0"></param>
    /// <param name="av1"></param>
    public AECUMCIM( int address, int typeID, int av0, int av1 )
      : base( address, typeID, av0, av1 )
    {
    }
    #endregion


    /// <summary>
    /// Only keys 20 and 80 are set here; 80 is written as 64 + 16. A new reading needs its key
    /// added to States here.
    /// </summary>
    protected override void xLoadStates()
    {
      // Fine as long as the MCIM connected!
      States[ 20 ] = DeviceState.Active;
      // Only check for fault.
      States[ 64 + 16 ] = DeviceState.Fault;
    }
  }
}
