using System;
using System.Collections.Generic;
using System.Drawing;

using Lorletor.Devices.Common;
using Lorletor.Utils;

namespace Lorletor.Devices.Fire
{
  /// <summary>
  /// Represents a device class responsible for implementing functionality specific to a Repeater.
  /// </summary>
  /// <uidoc name="Repeater" group="Devices" icon="Device16;fire.RepeaterPanel16.png"/>
  public class Repeater : BinaryFireDevice, IRepeaterType
  {
    /// <summary>LED repeater type.</summary>
    public const int TYPE_LED = 1;
    /// <summary>Mimic repeater type.</summary>
    public const int TYPE_MIMIC = 2;
    /// <summary>Panel repeater type.</summary>
    public const int TYPE_PANEL = 3;
    /// <summary>BS7273 repeater type.</summary>
    public const int TYPE_BS7273 = 4;
    /// <summary>
    /// This is an internal testing number, used to force the
    /// panel into repeater mode. It is not an official value.
    /// </summary>
    public const int TYPE_UNKNOWN = 255;

    /// <summary>Contains this class' type code.</summary>
    public new const int TYPEID = 13;

    /// <summary>Bits of AnalogueValue0.</summary>
    public enum REPEATERFAULT : int
    {
      WATCHRESET = 1,
      CRC = 2,
      MAINSFAULT = 4,
      BATTERYFAULT = 8,
      RESET = 16,
      SILENCE = 32,
      EVAC = 64,
      OK = 128,
    }

    #region [Overridden Properties]
    /// <inherit/>
    public override string DeviceTypeName { get { return Properties.Resources.Repeater; } }

    /// <inherit/>
    public override Image DeviceImageBoxed50
    {
      get
      {
        // The image depends on SubType. TYPE_UNKNOWN has its own image, and any other unlisted
        // value gets the generic repeater image. The four image properties use the same case list,
        // so a new type needs a case in each of them.
        switch (SubType)
        {
          case TYPE_LED: return Properties.Resources.repeaterled_boxed50;
          case TYPE_MIMIC: return Properties.Resources.repeatermimic_boxed50;
          case TYPE_BS7273: return Properties.Resources.repeaterbs7273_boxed50;
          case TYPE_PANEL: return Properties.Resources.repeaterpanel_boxed50;
          case TYPE_UNKNOWN: return Properties.Resources.repeaterunknown_boxed50;
          default: return Properties.Resources.repeater_boxed50;
        }
      }
    }

    /// <inherit/>
    public override Image DeviceImage16
    {
      get
      {
        switch (SubType)
        {
          case TYPE_LED: return Properties.Resources.repeaterled16;
          case TYPE_MIMIC: return Properties.Resources.repeatermimic16;
          case TYPE_BS7273: return Properties.Resources.repeaterbs7273_16;
          case TYPE_PANEL: return Properties.Resources.repeaterpanel16;
          case TYPE_UNKNOWN: return Properties.Resources.repeaterunknown16;
          default: return Properties.Resources.repeater16;
        }
      }
    }

    /// <inherit/>
    public override Image DeviceImage32
    {
      get
      {
        switch (SubType)
        {
          case TYPE_LED: return Properties.Resources.repeaterled32;
          case TYPE_MIMIC: return Properties.Resources.repeatermimic32;
          case TYPE_BS7273: return Properties.Resources.repeaterbs7273_32;
          case TYPE_PANEL: return Properties.Resources.repeaterpanel32;
          case TYPE_UNKNOWN: return Properties.Resources.repeaterunknown32;
          default: return Properties.Resources.repeater32;
        }
      }
    }

    /// <inherit/>
    public override Image DeviceImage64
    {
      get
      {
        switch (SubType)
        {
          case TYPE_LED: return Properties.Resources.repeaterled64;
          case TYPE_MIMIC: return Properties.Resources.repeatermimic64;
          case TYPE_BS7273: return Properties.Resources.repeaterbs7273_64;
          case TYPE_PANEL: return Properties.Resources.repeaterpanel64;
          case TYPE_UNKNOWN: return Properties.Resources.repeaterunknown64;
          default: return Properties.Resources.repeater64;
        }
      }
    }

    /// <inherit/>
    public override DeviceState State
    {
      get
      {
        // EVAC is tested first, so an evacuation reports Alarm even when the OK bit is clear or a
        // battery fault is present.
        if ((AnalogueValue0 & (int)REPEATERFAULT.EVAC) > 0)
          return DeviceState.Alarm;

        // OK needs the OK bit set and the battery fault bit clear. Mains, checksum, watchdog,
        // reset and silence bits do not by themselves stop the state from being OK.
        if (((AnalogueValue0 & (int)REPEATERFAULT.OK) > 0) && ((AnalogueValue0 & (int)REPEATERFAULT.BATTERYFAULT) == 0))
          return DeviceState.OK;

        // Everything else, including zero, is Fault.
        return DeviceState.Fault;
      }
    }

    /// <inherit/>
    public override string StatusText
    {
      get
      {
        // Zero gets the single fault text. Any other value gives Flags followed by each set flag
        // in the fixed order below, with OK last. For example, battery fault plus OK gives the
        // Flags text, the battery fault text, then the OK text.
        if (AnalogueValue0 == 0)
          return Properties.Resources.DevStateFault;

        List<string> Texts = new List<string>();
        Texts.Add(Properties.Resources.Flags);

        if ((AnalogueValue0 & (int)REPEATERFAULT.WATCHRESET) > 0)
          Texts.Add(Properties.Resources.WatchDogReset);

        if ((AnalogueValue0 & (int)REPEATERFAULT.CRC) > 0)
          Texts.Add(Properties.Resources.ChecksumError);

        if ((AnalogueValue0 & (int)REPEATERFAULT.MAINSFAULT) > 0)
          Texts.Add(Properties.Resources.MainsFault);

        if ((AnalogueValue0 & (int)REPEATERFAULT.BATTERYFAULT) > 0)
          Texts.Add(Properties.Resources.BatteryFault);

        if ((AnalogueValue0 & (int)REPEATERFAULT.RESET) > 0)
          Texts.Add(Properties.Resources.Reset);

        if ((AnalogueValue0 & (int)REPEATERFAULT.SILENCE) > 0)
          Texts.Add(Properties.Resources.Silence);

        if ((AnalogueValue0 & (int)REPEATERFAULT.EVAC) > 0)
          Texts.Add(Properties.Resources.Evacuate);

        if ((AnalogueValue0 & (int)REPEATERFAULT.OK) > 0)
          Texts.Add(Properties.Resources.DevStateOK);

        return String.Join(" ", Texts.ToArray());
      }
    }

    /// <inherit/>
    public override bool IsOpenProtocol { get { return true; } }
    #endregion

    #region [Mutators]
    /// <summary>
    /// This is static, so one holder serves Repeater and every descendant. sTYPEToString reads it
    /// through sMutator.
    /// </summary>
    private static ThreadValue<Mutator> msMutator = new ThreadValue<Mutator>(new Mutator(new Mutation[0]));

    /// <summary>
    /// Gets or sets mutator used to mutate text representations of both this class
    /// and any descendant class instances.
    /// </summary>
    public static Mutator sMutator
    {
      get { return msMutator.Value; }
      set { msMutator.Value = value; }
    }
    #endregion

    #region [Public Enums]
    /// <summary>
    /// Represents a type used to represent the specific type of input assigned to an input
    /// channel.
    /// </summary>
    public enum INPUTTYPE : int
    {
      /// <summary>Input is for a fire.</summary>
      FIRE = 1,

      /// <summary>Input is for a fault.</summary>
      FAULT,

      /// <summary>Input is for a disablement.</summary>
      DISABLEMENT,

      /// <summary>Input is for a test of the specified panel.</summary>
      TESTPANEL,

      /// <summary>Input is for a test of the specified zone.</summary>
      TESTZONE,

      /// <summary>Input is for a pre-alarm.</summary>
      PREALARM,

      /// <summary>Input is for a FRE.</summary>
      FRE,

      /// <summary>Input is for a FPE.</summary>
      FPE,

      /// <summary>Input is to reset a panel.</summary>
      RESET,

      /// <summary>Input is for an auxiliary condition.</summary>
      AUX,

      /// <summary>Input is for a power supply fault.</summary>
      PSU,

      /// <summary>Input is for a mains fault.</summary>
      MAINS,

      /// <summary>Input is for a battery fault.</summary>
      BATT,

      /// <summary>Input is for a panel battery fault.</summary>
      PAN_BATT,

      /// <summary>Input from a sounder control unit.</summary>
      SCUINPUT,

      /// <summary>Input from a GOV.</summary>
      GOV,

      /// <summary>Input from a fire module.</summary>
      FIRE_MODULE,

      /// <summary>Input from a panel input.</summary>
      PANELINPUT,
    }
    #endregion

    #region [Public Static Functions]
    /// <summary>
    /// Performs conversion of INPUTTYPE instance to a String instance for the
    /// English localization.
    /// </summary>
    /// <param name="val">INPUTTYPE instance to convert.</param>
    /// <returns>String representation of INPUTTYPE instance.</returns>
    public static string sToString(INPUTTYPE val)
    {
      // Every INPUTTYPE member has a case. A value cast from an int outside 1 to 18, including 0
      // because FIRE starts at 1, reaches the throw below. A new member added to INPUTTYPE needs
      // its own case here.
      switch (val)
      {
        case INPUTTYPE.FIRE: return Properties.Resources.InputFire;
        case INPUTTYPE.FAULT: return Properties.Resources.InputFault;
        case INPUTTYPE.DISABLEMENT: return Properties.Resources.InputDisablement;
        case INPUTTYPE.TESTPANEL: return Properties.Resources.InputTestPanel;
        case INPUTTYPE.TESTZONE: return Properties.Resources.InputTestZone;
        case INPUTTYPE.PREALARM: return Properties.Resources.InputPreAlarm;
        case INPUTTYPE.FRE: return Properties.Resources.InputFRE;
        case INPUTTYPE.FPE: return Properties.Resources.InputFPE;
        case INPUTTYPE.RESET: return Properties.Resources.InputReset;
        case INPUTTYPE.AUX: return Properties.Resources.InputAux;
        case INPUTTYPE.PSU: return Properties.Resources.InputPSU;
        case INPUTTYPE.MAINS: return Properties.Resources.InputMains;
        case INPUTTYPE.BATT: return Properties.Resources.InputBattery;
        case INPUTTYPE.PAN_BATT: return Properties.Resources.InputPanelBattery;
        case INPUTTYPE.SCUINPUT: return Properties.Resources.InputSCU;
        case INPUTTYPE.GOV: return Properties.Resources.InputGOV;
        case INPUTTYPE.FIRE_MODULE: return Properties.Resources.InputFireModule;
        case INPUTTYPE.PANELINPUT: return Properties.Resources.InputPanel;
      }

      throw new Exception("Unknown input type.");
    }

    /// <summary>
    /// Performs conversion of type code to its String representation.
    /// </summary>
    /// <param name="val">Type code to convert.</param>
    /// <returns>String representation.</returns>
    public static string sTYPEToString(int val)
    {
      // Name starts as null, but every path through the switch sets it before the mutator runs.
      RepeaterMutation.IDAndName eValue = new RepeaterMutation.IDAndName(val, null);

      switch (val)
      {
        case TYPE_LED: eValue.Name = Properties.Resources.LEDRepeaterName; break;
        case TYPE_MIMIC: eValue.Name = Properties.Resources.MimicRR; break;
        case TYPE_BS7273: eValue.Name = Properties.Resources.RepeaterBS7273; break;
        case TYPE_PANEL: eValue.Name = Properties.Resources.PanelRepeater; break;
        // TYPE_UNKNOWN has no case here, so it gets the generic Unknown name, even though the
        // image properties give it a dedicated image.
        default: eValue.Name = Properties.Resources.Unknown; break;
      }

      // The mutator receives the value only after a default name is set. Whatever Name holds after
      // ApplyTo is what the method returns.
      sMutator.ApplyTo(eValue);

      return eValue.Name;
    }

    /// <summary>
    /// Get maximum number of channels for specific type.
    /// </summary>
    /// <param name="type">Type to give number of channels for</param>
    /// <returns>Number of channels.</returns>
    public static int sGetMaxChannels(int type)
    {
      // Panel repeaters and any unlisted code, including TYPE_UNKNOWN, return 0 channels.
      switch (type)
      {
        case Repeater.TYPE_LED: return 250;
        case Repeater.TYPE_MIMIC: return 8;
        case Repeater.TYPE_BS7273: return 2;
        case Repeater.TYPE_PANEL: return 0;
        default: return 0;
      }
    }
    #endregion

    #region [Constructors]
    /// <inherit/>
    /// <remarks>This constructor is used only for de-serialization do not use this constructor.</remarks>
    public Repeater()
      : base() { }

    /// <inherit/>
    /// <param name="address">Device address.</param>
    public Repeater(int address)
      : base(address) { }

    /// <inherit/>
    public Repeater(int address, int typeID)
      : base(address, typeID) { }

    /// <inherit/>
    public Repeater(int address, int typeID, int av0, int av1)
      : base(address, typeID, av0, av1) { }
    #endregion
  }
}
