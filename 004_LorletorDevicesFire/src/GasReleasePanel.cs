using System.Collections.Generic;
using System.Drawing;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire.Properties;


namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// Gas release panel.
  /// </summary>
  /// <remarks>
  /// Gas release panel.
  /// </remarks>
  public class GasReleasePanel : FireExtDevice
  {
    /// <summary>
    /// Unlike most types here, the parameterless and address-only constructors pass this ID
    /// themselves, the first at address 0. The two longer constructors pass the caller's typeID as
    /// given.
    /// </summary>
    public const int TYPEID = 7;

    #region Public Properties
    // Inherited.
    public override string DeviceTypeName
    {
      get { return Resources.GasReleasePanel; }
    }

    // Inherited.
    public override Image DeviceImageBoxed50
    {
      get { return Resources.gasrelease_boxed50; }
    }
    // Inherited.
    public override Image DeviceImage16
    {
      get { return Resources.gasrelease16; }
    }

    // Inherited.
    public override Image DeviceImage32
    {
      get { return Resources.gasrelease32; }
    }

    // Inherited.
    public override Image DeviceImage64
    {
      get { return Resources.gasrelease64; }
    }
    #endregion


    /// <summary>
    /// This is a plain holder, not a Device. It carries only an ID and a name, and every slave type
    /// shows the same icons whatever its ID.
    /// </summary>
    public class SlaveDevice
    {
      /// <summary>
      /// TypeID and DeviceTypeName are set once in the constructor, and the private setters keep
      /// them fixed afterwards.
      /// </summary>
      public int TypeID { get; private set; }

      public string DeviceTypeName { get; private set; }

      public Image DeviceImageBoxed50
      {
        get { return Resources.gasreleaseslave_boxed50; }
      }

      public Image DeviceImage16
      {
        get { return Resources.gasreleaseslave16; }
      }

      public Image DeviceImage32
      {
        get { return Resources.gasreleaseslave32; }
      }

      public Image DeviceImage64
      {
        get { return Resources.gasreleaseslave64; }
      }

      #region Constructors
      /// <summary>
      /// Create a slave device with the given type id and name.
      /// </summary>
      /// <param name="id"></param>
      /// <param name="name"></param>
      public SlaveDevice( int id, string name )
      {
        this.TypeID = id;
        this.DeviceTypeName = name;
      }
      #endregion
    }


    /// <summary>
    /// Create all slaves that can be on these panels.
    /// </summary>
    public static IEnumerable<SlaveDevice> sCreateSlaveDevices()
    {
      // Slaves are listed in ascending ID order from 1 to 15, with no entry for 9. Each
      // enumeration builds new objects, so two passes give distinct instances with equal values.
      // An ID not listed here goes through sCreateUnknownSlave instead.
      yield return new SlaveDevice( 1, Resources.PressureMonitorUnit );
      yield return new SlaveDevice( 2, Resources.ValveMonitorUnit );
      yield return new SlaveDevice( 3, Resources.InterlockInputModule );
      yield return new SlaveDevice( 4, Resources.LocalControlStation );
      yield return new SlaveDevice( 5, Resources.HoldoffButton );
      yield return new SlaveDevice( 6, Resources.GasLEDRepeater );
      yield return new SlaveDevice( 7, Resources.Stage1OutputModule );
      yield return new SlaveDevice( 8, Resources.Stage2OutputModule );
      yield return new SlaveDevice( 10, Resources.AutoIsolateOutputModule );
      yield return new SlaveDevice( 11, Resources.AgentDischargeModule );
      yield return new SlaveDevice( 12, Resources.FireAlarmSign );
      yield return new SlaveDevice( 13, Resources.EvacuateAreaSign );
      yield return new SlaveDevice( 14, Resources.SystemInOpSign );
      yield return new SlaveDevice( 15, Resources.GasWallSounder );
    }

    /// <summary>
    /// Keeps the caller's ID so an unlisted slave can still be shown, named Unknown. No check is
    /// made against the list, so a listed ID such as 3 also gets the Unknown name here.
    /// </summary>
    public static SlaveDevice sCreateUnknownSlave( int id )
    {
      return new GasReleasePanel.SlaveDevice( id, Resources.Unknown );
    }


    #region Constructors
    /// <summary>
    /// Default constructor.
    /// </summary>
    public GasReleasePanel()
      : base( 0, GasReleasePanel.TYPEID )
    {
    }

    /// <summary>
    /// Create a GasReleasePanel with the given address. 
    /// </summary>
    public GasReleasePanel( int address )
      : base( address, GasReleasePanel.TYPEID )
    {
    }

    /// <summary>
    /// GasReleasePanel device with the given address and typeID. Same as the other non-default constructor.
    /// </summary>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    public GasReleasePanel( int address, int typeID )
      : base( address, typeID )
    {
    }

    /// <summary>
    /// Create a GasReleasePanel device with the given address, typeID and analog values.
    /// </summary>
    /// <param name="address"></param>
    /// <param name="typeID"></param>
    /// <param name="av0"></param>
    /// <param name="av1"></param>
    public GasReleasePanel( int address, int typeID, int av0, int av1 )
      : base( address, typeID, av0, av1 )
    {
    }
    #endregion
  }
}
