/*
 * Models the address a repeater rule applies to as four numbers (device, loop, zone, panel), with
 * one subclass for each addressing shape. sCreate picks the subclass by checking which numbers are
 * zero and which are positive. Anything that matches no shape becomes Manual. Each subclass only
 * fixes which constructor arguments are zero and returns its own type name from Resources.
 * RuleDescription bundles the formatted text columns of one rule with its source object and the
 * rule itself.
 */
using Lorletor.SI.Fire.Properties;
using static Lorletor.SI.Config.SISettings;
using Lorletor.Utils;

namespace Lorletor.SI.Fire
{
  /// <summary>
  ///   Repeater Rule 시스템에서 Rule의 주체가 되는 소스에 대한 클래스. Zone, Device, Loop, Panel 등 소스별로 서브 클래스가 존재함.
  /// </summary>
  public abstract class RepeaterRuleSource
  {
    public int DeviceAddress;
    public int LoopNumber;
    public int ZoneNumber;
    public int PanelAddress;

    /// <summary>
    /// A panel address of zero means the source is not tied to one panel. RuleSources builds such
    /// zone entries for its any-panel rows.
    /// </summary>
    public bool IsAnyPanel {
      get { return PanelAddress == 0; }
    }

    public string DisplayText;

    public abstract string TypeName { get; }

    public const int INPUT_TYPE_COUNT = 9;

    public RepeaterRuleSource(int deviceAddr, int loopNumber, int zoneNumber, int panelAddr)
    {
      DeviceAddress = deviceAddr;
      LoopNumber = loopNumber;
      ZoneNumber = zoneNumber;
      PanelAddress = panelAddr;
    }

    /// <summary>
    /// Compares only the four numbers and ignores subclass and DisplayText, so a ByZone and a
    /// Manual holding the same numbers count as the same address.
    /// </summary>
    public bool IsSameAddress(RepeaterRuleSource rhs)
    {
      return DeviceAddress == rhs.DeviceAddress && LoopNumber == rhs.LoopNumber && ZoneNumber == rhs.ZoneNumber && PanelAddress == rhs.PanelAddress;
    }

    public override string ToString()
    {
      // Falls back to the type name from object.ToString while no display text has been assigned.
      return DisplayText ?? base.ToString();
    }

    /// <summary>
    /// Input type 3 (raw) also accepts panel 0 as a zone source, while other types need a positive
    /// panel. For example, zone 5 with all else 0 gives ByZone(0,5) for type 3, but for another
    /// type it passes every check and ends as Manual. Negative numbers also end as Manual.
    /// </summary>
    public static RepeaterRuleSource sCreate(RepeaterType.InputType inputType, int deviceAddr, int loopNumber, int zoneNumber, int panelAddr)
    {
      if (inputType.IsRawInputType && inputType.TypeId == 3) {
        if (panelAddr >= 0 && zoneNumber > 0 && deviceAddr == 0 && loopNumber == 0) {
          return new ByZone(panelAddr, zoneNumber);
        }
      } else if (panelAddr > 0 && zoneNumber > 0 && deviceAddr == 0 && loopNumber == 0) {
        return new ByZone(panelAddr, zoneNumber);
      }

      if (panelAddr > 0 && loopNumber > 0 && deviceAddr > 0 && zoneNumber == 0) {
        return new ByAddress(panelAddr, loopNumber, deviceAddr);
      }
      if (panelAddr > 0 && loopNumber > 0 && deviceAddr == 0 && zoneNumber == 0) {
        return new ByLoop(panelAddr, loopNumber);
      }
      if (panelAddr > 0 && loopNumber == 0 && deviceAddr == 0 && zoneNumber == 0) {
        return new ByPanel(panelAddr);
      }
      if (deviceAddr == 0 && loopNumber == 0 && zoneNumber == 0 && panelAddr == 0) {
        return new Global();
      }

      return new Manual(deviceAddr, loopNumber, zoneNumber, panelAddr);
    }

    public class Global: RepeaterRuleSource
    {
      public Global()
        : base(0, 0, 0, 0)
      {
      }

      public override string TypeName {
        get { return Resources.Global; }
      }
    }

    public class ByZone: RepeaterRuleSource
    {
      /// <summary>
      /// Loop and device are fixed to zero so IsSameAddress matches only sources built with the
      /// same panel and zone.
      /// </summary>
      public ByZone(int panelAddr, int zoneNumber)
        : base(0, 0, zoneNumber, panelAddr)
      {
      }

      public override string TypeName {
        get { return Resources.ByZone; }
      }
    }

    public class ByAddress: RepeaterRuleSource
    {
      public ByAddress(int panelAddr, int loopNumber, int deviceAddr)
        : base(deviceAddr, loopNumber, 0, panelAddr)
      {
      }

      public override string TypeName {
        get { return Resources.ByAddress; }
      }
    }

    public class ByPanel : RepeaterRuleSource
    {
      public ByPanel(int panelAddr)
        : base(0, 0, 0, panelAddr)
      {
      }

      public override string TypeName {
        get { return Resources.ByPanel.Format(); }
      }
    }

    public class ByLoop: RepeaterRuleSource
    {
      public ByLoop(int panelAddr, int loopNumber)
        : base(0, loopNumber, 0, panelAddr)
      {
      }

      public override string TypeName {
        get { return Resources.ByLoop; }
      }
    }

    public class Manual: RepeaterRuleSource
    {
      public Manual(int deviceAddr, int loopNumber, int zoneNumber, int panelAddr)
        : base(deviceAddr, loopNumber, zoneNumber, panelAddr)
      {
      }

      public override string TypeName {
        get { return Resources.Manual; }
      }
    }
  }

  /// <summary>Rule 조건에 대한 설명.</summary>
  public class RuleDescription
  {
    public readonly string Source;
    public readonly string InputType;
    public readonly string Logic;
    public readonly RepeaterRuleSource RRS;
    public readonly FireRepeaterRule Rule;

    public RuleDescription(string source, string inputType, string logic, RepeaterRuleSource rrs, FireRepeaterRule rule)
    {
      Source = source;
      InputType = inputType;
      Logic = logic;
      RRS = rrs;
      Rule = rule;
    }
  }
}
