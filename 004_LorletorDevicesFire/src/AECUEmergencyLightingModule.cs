using System.Drawing;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;


namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// Emergency Lighting module, looks like Gent Sensea AUX.
  /// </summary>
  public class AECUEmergencyLightingModule : EnumeratingFireDevice, IOutputDevice
  {
    /// <summary>
    ///  This is the real Type ID.
    /// </summary>
    public const int REAL_TYPEID = 8;

    /// <summary>
    ///  This is the actual TypeID as set in the firmware.
    /// </summary>
    public const int TYPEID = 1008;


    #region Public Properties
    // Inherited.
    public override string DeviceTypeName
    {
      // The ID follows the same scheme as AECUMCIM. TYPEID is REAL_TYPEID plus 1000, so 8 becomes
      // 1008, while the firmware reports 8.
      get { return Resources.EmergencyLightingModule; }
    }

    // Inherited.
    public override Image DeviceImageBoxed50
    {
      get { return Resources.sensea_uga_aux_t9_50; }
    }

    // Inherited.
    public override Image DeviceImage16
    {
      get { return Resources.sensea_uga_aux_t9_16; }
    }

    // Inherited.
    public override Image DeviceImage32
    {
      get { return Resources.sensea_uga_aux_t9_32; }
    }

    // Inherited.
    public override Image DeviceImage64
    {
      get { return Resources.sensea_uga_aux_t9_64; }
    }

    /// <summary>
    /// The status as returned from the device
    /// </summary>
    public override string StatusText
    {
      get
      {
        // Only the exact values 20, 30 and 40 have their own text. Every other value, including 0
        // and anything in between, reads as Fault; for example 25 gives the Fault text.
        if ( AnalogueValue0 == 20 )
        {
          return Resources.DevStateOK;
        }
        else if ( AnalogueValue0 == 30 )
        {
          return Resources.DevStatePulsing;
        }
        else if ( AnalogueValue0 == 40 )
        {
          return Resources.DevStateContinuous;
        }
        else
        {
          return Resources.DevStateFault;
        }
      }
    }


    /// <summary>
    ///  Output.
    /// </summary>
    public int MaxOutputs
    {
      get { return 1; }
    }
    #endregion


    #region Constructors
    /// <summary>
    /// AECUEmergencyLightingModule.
    /// </summary>
    /// <remarks>
    /// AECUEmergencyLightingModule.
    /// </remarks>
    public AECUEmergencyLightingModule()
    {
    }

    /// <summary>
    /// AECUEmergencyLightingModule.
    /// </summary>
    /// <remarks>
    /// AECUEmergencyLightingModule.
    /// </remarks>
    /// <param name="address"></param>
    public AECUEmergencyLightingModule( int address )
      : base( address )
    {
    }

    /// <summary>
    /// AECUEmergencyLightingModule device with the given address and typeID. Same as the other non-default constructor.
    /// </summary>
    /// <remarks>
    /// AECUEmergencyLightingModule device with the given address and typeID. Same as the other non-default constructor.
    /// </remarks>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    public AECUEmergencyLightingModule( int address, int typeID )
      : base( address, typeID )
    {
    }

    /// <summary>
    /// Create an AECUEmergencyLightingModule device with the given address, typeID and analog values.
    /// </summary>
    /// <remarks>
    /// AECUEmergencyLightingModule device with the given address, typeID and analog values.
    /// </remarks>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    /// <param name="av0"></param>
    /// <param name="av1"></param>
    public AECUEmergencyLightingModule( int address, int typeID, int av0, int av1 )
      : base( address, typeID, av0, av1 )
    {
    }
    #endregion


    /// <summary>
    /// These keys are the same three values StatusText tests, so the two lists need to change
    /// together. Here 30 and 40 map to Fault, even though StatusText shows pulsing or continuous
    /// text for them rather than Fault.
    /// </summary>
    protected override void xLoadStates()
    {
      States[ 20 ] = DeviceState.Active;
      // Only check for fault.
      States[ 30 ] = DeviceState.Fault;
      States[ 40 ] = DeviceState.Fault;
    }
  }
}
