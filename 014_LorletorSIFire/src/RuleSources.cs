/*
 * Builds lookup lists of rule sources from the site's panels, loops, devices and zones, then turns
 * each rule of a channel into a description row. FillSources has to run before GenDescriptions,
 * because GenDescriptions gets its display text only by matching addresses against these lists. A
 * rule whose address matches no list entry is turned into Manual and shown with its raw numbers.
 */
using System.Collections.Generic;
using Lorletor.SI.Fire.Properties;
using static Lorletor.SI.Config.SISettings;
using Lorletor.Utils;

namespace Lorletor.SI.Fire
{
  /// <summary>사전에 정해진 리파티터 규칙의 소스 주체들을 모아둔 곳.</summary>
  public class RuleSources
  {
    public List<RepeaterRuleSource> Panels = new List<RepeaterRuleSource>();
    public List<RepeaterRuleSource> Zones = new List<RepeaterRuleSource>();
    public List<RepeaterRuleSource> Devices = new List<RepeaterRuleSource>();
    public List<RepeaterRuleSource> Loops = new List<RepeaterRuleSource>();

    /// <summary>Rule을 적용시킬 측들에 대한 정보를 채운다.</summary>
    public void FillSources(FireSite siteSettings)
    {
      // Clearing first makes each call a full rebuild from the site rather than an append.
      Panels.Clear();
      Zones.Clear();
      Devices.Clear();
      Loops.Clear();

      // Maps zone number to zone text across all panels. A later panel with the same zone number
      // overwrites the text, leaving one any-panel entry per distinct number.
      var tmpDic = new Dictionary<int, string>();

      foreach (FirePanel aPanel in siteSettings.EnumerateFirePanels(true)) {
        // Reuses an existing entry when a panel address repeats, so Panels holds one entry per
        // address while its loops and devices are still added.
        RepeaterRuleSource panelSource = Panels.Find(rw => rw.PanelAddress == aPanel.Address);

        if (panelSource == null) {
          RepeaterRuleSource.ByPanel newSource = new RepeaterRuleSource.ByPanel(aPanel.Address);
          newSource.DisplayText = string.Format(Resources.TextColonText, aPanel.Text, aPanel.Address);
          Panels.Add(newSource);
          panelSource = newSource;
        }

        foreach (FireLoop aLoop in aPanel.EnumerateFireLoops(true)) {
          RepeaterRuleSource.ByLoop newSource = new RepeaterRuleSource.ByLoop(aPanel.Address, aLoop.Number);
          newSource.DisplayText = panelSource.DisplayText + " / " + string.Format(Resources.LoopNumber, aLoop.Number);
          Loops.Add(newSource);

          foreach (FireDevice aDevice in aLoop.EnumerateFireDevices(true)) {
            RepeaterRuleSource.ByAddress newAddrSrc = new RepeaterRuleSource.ByAddress(aPanel.Address, aLoop.Number, aDevice.Address);
            // Device text reads panel / loop / device, so it can be told apart from other devices
            // on the same loop in other panels.
            newAddrSrc.DisplayText = string.Format(Resources.TextColonText, aPanel.Text, aPanel.Address) + " / " + string.Format(Resources.LoopNumber, aLoop.Number) + " / " + string.Format(Resources.TextColonText, aDevice.Text, aDevice.Address);
            this.Devices.Add(newAddrSrc);
          }
        }

        foreach (FireZone aZone in aPanel.EnumerateFireZones(true)) {
          RepeaterRuleSource.ByZone newSrc = new RepeaterRuleSource.ByZone(aPanel.Address, aZone.Number);
          // The zone number shown comes from CalculateZone, while the address stored for matching
          // is aZone.Number, so the two may differ.
          newSrc.DisplayText = string.Format(Resources.TextColonText, aPanel.Text, aPanel.Address) + " / " + string.Format(Resources.TextColonText, aZone.Text, aPanel.CalculateZone(aZone));
          Zones.Add(newSrc);
          tmpDic[aZone.Number] = aZone.Text;
        }
      }

      // These entries have panel 0 and come after all per-panel zones. They match the ByZone(0, n)
      // that sCreate returns for input type 3 with no panel.
      foreach (int zoneNumber in tmpDic.Keys) {
        var tmpZoneSrc = new RepeaterRuleSource.ByZone(0, zoneNumber);
        tmpZoneSrc.DisplayText = Resources.AnyPanel.Format() + " / " + string.Format(Resources.TextColonText, tmpDic[zoneNumber], zoneNumber);
        Zones.Add(tmpZoneSrc);
      }
    }

    /// <summary>Rule에 대한 설명을 생성.</summary>
    /// <param name="type">리피터 타입</param>
    /// <param name="chn">Rule</param>
    /// <returns>Rule에 대한 설명</returns>
    public List<RuleDescription> GenDescriptions(RepeaterType type, FireRepeaterChannel chn)
    {
      List<RuleDescription> descs = new List<RuleDescription>();

      foreach (FireRepeaterRule aRule in chn.Rules) {
        var rrs = RepeaterRuleSource.sCreate(RepeaterType.InputType.sCreateFromTypeIdOnly(aRule.InputType), aRule.Address, aRule.Loop, aRule.Zone, aRule.Panel);

        // Null marks the source as unresolved for the Manual fallback below.
        rrs.DisplayText = null;

        if (rrs is RepeaterRuleSource.Global) {
          rrs.DisplayText = Resources.Global;
        } else {
          if (rrs is RepeaterRuleSource.ByAddress) {
            // The first list entry with equal numbers supplies the text. A later duplicate is
            // never used.
            foreach (RepeaterRuleSource tmpRRS in Devices) {
              if (tmpRRS.IsSameAddress(rrs)) {
                rrs.DisplayText = tmpRRS.DisplayText;
                break;
              }
            }
          } else if (rrs is RepeaterRuleSource.ByLoop) {
            foreach (RepeaterRuleSource tmpRRS in Loops) {
              if (tmpRRS.IsSameAddress(rrs)) {
                rrs.DisplayText = tmpRRS.DisplayText;
                break;
              }
            }
          } else if (rrs is RepeaterRuleSource.ByPanel) {
            foreach (RepeaterRuleSource tmpRRS in Panels) {
              if (tmpRRS.IsSameAddress(rrs)) {
                rrs.DisplayText = tmpRRS.DisplayText;
                break;
              }
            }
          } else if (rrs is RepeaterRuleSource.ByZone) {
            foreach (RepeaterRuleSource tmpRRS in Zones) {
              if (tmpRRS.IsSameAddress(rrs)) {
                rrs.DisplayText = tmpRRS.DisplayText;
                break;
              }
            }
          }
        }

        // 소스 주체가 특정 Source 모델로 표기되지 못했으니, 주소 정보를 Manual로 모두 다 갖다 넣음.
        if (rrs.DisplayText == null) {
          // Recreating as Manual changes the type name shown in the source column. For example, an
          // unlisted ByLoop(panel 2, loop 3) becomes Manual(0,3,0,2), formatted with zone 0, panel
          // 2, loop 3, device 0 in that order.
          if (!(rrs is RepeaterRuleSource.Manual)) {
            rrs = new RepeaterRuleSource.Manual(rrs.DeviceAddress, rrs.LoopNumber, rrs.ZoneNumber, rrs.PanelAddress);
          }
          rrs.DisplayText = string.Format(Resources.ManualDescription.Format(), rrs.ZoneNumber, rrs.PanelAddress, rrs.LoopNumber, rrs.DeviceAddress);
        }

        // Global shows only its type name. The other sources read as type name and display text
        // joined by TextColonText.
        string tmpSource = rrs.TypeName;
        if (!(rrs is RepeaterRuleSource.Global)) {
          tmpSource = string.Format(Resources.TextColonText, rrs.TypeName, rrs.DisplayText);
        }

        string tmpLogic = string.Empty;
        // The logic column stays empty for repeater types without logic support. Input type 7
        // always reads Required, whatever the channel's logic. Otherwise a channel Logic of 0
        // gives OR and any other value gives AND.
        if (type.LogicSupported) {
          if (aRule.InputType == 7) {
            tmpLogic = Resources.Required;
          } else if (chn.Logic == 0) {
            tmpLogic = Resources.ORLogic;
          } else {
            tmpLogic = Resources.ANDLogic;
          }
        }

        // The input type is created again from the rule's type id to get its description text. The
        // resolved source, possibly swapped for Manual, is stored alongside the rule.
        descs.Add(new RuleDescription(tmpSource, RepeaterType.InputType.sCreateFromTypeIdOnly(aRule.InputType).Description, tmpLogic, rrs, aRule));
      }

      return descs;
    }
  }
}
