/*
 * Edits one repeater rule: an input type plus the source it listens to, which is global, a zone, a
 * device, a panel, a loop or a manually typed address. The constructor reads Settings, builds the
 * matching source, fills the combos from the RuleSources lists and preselects the stored rule
 * through xSelectRule. Only after that does it hook the change events. Each later control change
 * goes through ruleConfigChanged, which picks the source from the checked radio button, refreshes
 * the zone list and the enables through xSetEnables, and writes the address fields and type id
 * back into Settings. xSetEnables restricts the allowed sources per input type and shrinks the
 * form when the manual panel is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lorletor.Utils;
using Lorletor.SI.Config;

namespace Lorletor.SI.Fire
{
   public partial class DlgRepeaterRule : Form
   {
      /// <summary>
      /// The rule being edited. It is read once in the constructor, then written by
      /// ruleConfigChanged on every accepted change rather than on OK, and nothing here restores it
      /// on Cancel.
      /// </summary>
      public readonly SISettings.FireRepeaterRule Settings;
      /// <summary>
      /// One shared instance stands for the global source, so selecting Global always yields this
      /// same object.
      /// </summary>
      private readonly RepeaterRuleSource mGlobal;
      /// <summary>
      /// Reused for every manual entry. ruleConfigChanged overwrites its four address fields in
      /// place from the numeric boxes.
      /// </summary>
      private readonly RepeaterRuleSource mManual;
      /// <summary>
      /// The candidate zones, devices, panels and loops. xTrySelect relies on each list holding
      /// items of one runtime type, because it checks only the first item's type.
      /// </summary>
      private readonly RuleSources mSources;
      private readonly RepeaterType mRepeaterType;
      /// <summary>
      /// When non-null, this is the only input type offered and lstType is disabled.
      /// </summary>
      private readonly RepeaterType.InputType mForceInputType;
      /// <summary>
      /// The form height with the manual panel visible, captured right after layout. xSetEnables
      /// subtracts the panel height from it when manual entry is hidden.
      /// </summary>
      private readonly int mFullHeight;

      /// <summary>
      /// Set while the zone combo is being refilled, so the selection events raised by clearing and
      /// re-adding items do not recurse into ruleConfigChanged.
      /// </summary>
      private bool mIngoreChanges;

      /// <summary>
      /// The source that Settings is written from. It is null while the checked option's combo has
      /// no selected item, which disables OK and leaves Settings untouched.
      /// </summary>
      private RepeaterRuleSource mSelectedRule;

      public DlgRepeaterRule(RepeaterType type, SISettings.FireRepeaterRule settings, RuleSources sources, RepeaterType.InputType forceInputType, string title)
      {
         Settings = settings;
         mSources = sources;
         mRepeaterType = type;
         mForceInputType = forceInputType;
         InitializeComponent();
         if (!string.IsNullOrEmpty(title))
         {
            Text = title;
         }
         mGlobal = new RepeaterRuleSource.Global();
         mManual = new RepeaterRuleSource.Manual(0, 0, 0, 0);
         mFullHeight = Height;
         // Uses the forced type if one is given, otherwise the repeater's supported inputs, and
         // falls back to a single FIRE type when that set is empty, so the type combo is never
         // empty.
         RepeaterType.InputType[] types;
         if (mForceInputType != null)
         {
            types = new RepeaterType.InputType[] { mForceInputType };
         }
         else
         {
            types = mRepeaterType.GetSupportedInputs();
         }
         if (types.Length == 0)
         {
            types = new RepeaterType.InputType[] { new RepeaterType.InputType(Lorletor.Devices.Fire.Repeater.INPUTTYPE.FIRE) };
         }
         lstType.DataSource = types;

         RepeaterRuleSource rs = null;
         RepeaterType.InputType type2 = (types.Length > 0) ? types.First() : new RepeaterType.InputType(Lorletor.Devices.Fire.Repeater.INPUTTYPE.FIRE);
         // If no offered type matches the stored id, the first offered type is kept.
         int typeId = Settings.InputType;
         foreach (RepeaterType.InputType t in lstType.Items.OfType<RepeaterType.InputType>())
         {
            if (t.TypeId == typeId)
            {
               type2 = t;
               break;
            }
         }
         rs = RepeaterRuleSource.sCreate(type2, Settings.Address, Settings.Loop, Settings.Zone, Settings.Panel);
         // Zones flagged as any-panel are listed only for the raw SCUINPUT type.
         xFillZones(mSources.Zones, type2.IsRawInputType && type2.TypeId == (int)Lorletor.Devices.Fire.Repeater.INPUTTYPE.SCUINPUT);
         lstAddresses.Items.AddRange(mSources.Devices.ToArray());
         lstPanels.Items.AddRange(mSources.Panels.ToArray());
         lstLoops.Items.AddRange(mSources.Loops.ToArray());
         lstType.SelectedValue = type2.TypeId;
         // The preselection runs before the handlers below are attached, so filling and selecting
         // the controls does not write back into Settings.
         xSelectRule(rs);
         lstType.SelectedValueChanged += ruleConfigChanged;
         rbGlobal.CheckedChanged += ruleConfigChanged;
         rbByZone.CheckedChanged += ruleConfigChanged;
         lstZones.SelectedValueChanged += ruleConfigChanged;
         rbByAddress.CheckedChanged += ruleConfigChanged;
         lstAddresses.SelectedValueChanged += ruleConfigChanged;
         rbByPanel.CheckedChanged += ruleConfigChanged;
         lstPanels.SelectedValueChanged += ruleConfigChanged;
         rbByLoop.CheckedChanged += ruleConfigChanged;
         lstLoops.SelectedValueChanged += ruleConfigChanged;
         numDevice.ValueChanged += ruleConfigChanged;
         numLoop.ValueChanged += ruleConfigChanged;
         numNetAddr.ValueChanged += ruleConfigChanged;
         numZone.ValueChanged += ruleConfigChanged;
         rbByPanel.Text = Translations.Format(rbByPanel.Text);
         lblNetAdrr.Text = Translations.Format(lblNetAdrr.Text);
      }

      /// <summary>
      /// Rebuilds the zone combo from the full list, dropping any-panel zones unless they are
      /// allowed. The previous selection is restored by reference only if it survives the filter;
      /// otherwise the combo is left with no selection.
      /// </summary>
      private void xFillZones(List<RepeaterRuleSource> zones, bool allowAnyPanel)
      {
         RepeaterRuleSource selected = lstZones.SelectedItem as RepeaterRuleSource;
         lstZones.Items.Clear();
         foreach (var item in zones)
         {
            if (!allowAnyPanel && item.IsAnyPanel)
            {
               continue;
            }
            else
            {
               lstZones.Items.Add(item);
               if (ReferenceEquals(selected, item))
               {
                  lstZones.SelectedItem = selected;
               }
            }
         }
      }

      /// <summary>
      /// The numeric boxes are always loaded from the stored rule, so switching to Manual starts
      /// from its address. NumericUpDown throws ArgumentOutOfRangeException for values outside its
      /// Minimum to Maximum range, for example a loop above 127. The checks run in the order
      /// global, zone, device, panel, loop; the first match wins, and Manual is the fallback.
      /// </summary>
      private void xSelectRule(RepeaterRuleSource rs)
      {
         numNetAddr.Value = rs.PanelAddress;
         numLoop.Value = rs.LoopNumber;
         numZone.Value = rs.ZoneNumber;
         numDevice.Value = rs.DeviceAddress;

         if (xTrySelect(rbGlobal, mGlobal, rs))
         {
            return;
         }
         else if (xTrySelect(rbByZone, mSources.Zones, lstZones, rs))
         {
            return;
         }
         else if (xTrySelect(rbByAddress, mSources.Devices, lstAddresses, rs))
         {
            return;
         }
         else if (xTrySelect(rbByPanel, mSources.Panels, lstPanels, rs))
         {
            return;
         }
         else if (xTrySelect(rbByLoop, mSources.Loops, lstLoops, rs))
         {
            return;
         }
         else
         {
            xSelect(rbManual, mManual);
         }
      }

      /// <summary>
      /// Returns true after checking the radio button and selecting the matching combo row.
      /// </summary>
      private bool xTrySelect(RadioButton owner, List<RepeaterRuleSource> stored, ComboBox lst, RepeaterRuleSource rs)
      {
         // The combo may omit some entries of stored, so the combo index is looked up by item.
         for (int i = 0; i < stored.Count; i++)
         {
            // If the first stored item differs in runtime type from rs, the loop stops and the
            // whole list is skipped, assuming the list is homogeneous. For example, a zone rule is
            // never compared against the device list.
            if (i == 0 && stored[0].GetType() != rs.GetType())
            {
               break;
            }
            int index = lst.Items.IndexOf(stored[i]);
            if (index >= 0 && xTrySelect(owner, stored[i], rs))
            {
               lst.SelectedIndex = index;
               return true;
            }
         }
         return false;
      }
      /// <summary>
      /// A match needs the exact same runtime type and the same address, as judged by
      /// IsSameAddress.
      /// </summary>
      private bool xTrySelect(RadioButton owner, RepeaterRuleSource stored, RepeaterRuleSource rs)
      {
         if (stored.GetType() == rs.GetType() && stored.IsSameAddress(rs))
         {
            xSelect(owner, stored);
            return true;
         }
         return false;
      }
      private void xSelect(RadioButton owner, RepeaterRuleSource stored)
      {
         owner.Checked = true;
         mSelectedRule = stored;
         xSetEnables();
      }

      /// <summary>
      /// Enables the radio buttons allowed for the selected input type. GOV allows only Global.
      /// FIRE_MODULE allows Global, Panel and Manual. PANELINPUT allows Global, Zone and Manual.
      /// SCUINPUT and FireFaultDisablement allow Global, Zone, Device and Manual. Other types allow
      /// all options. For the restricted types, a checked option that is not allowed is replaced by
      /// Global. Checking Global raises CheckedChanged, which re-enters ruleConfigChanged once the
      /// handlers are hooked.
      /// </summary>
      private void xSetEnables()
      {
         var type = (RepeaterType.InputType)lstType.SelectedItem;
         if (type.IsRawInputType)
         {
            switch ((Lorletor.Devices.Fire.Repeater.INPUTTYPE)type.TypeId)
            {
            default:
               rbGlobal.Enabled = true;
               rbByZone.Enabled = true;
               rbByAddress.Enabled = true;
               rbByLoop.Enabled = true;
               rbByPanel.Enabled = true;
               rbManual.Enabled = mRepeaterType.ManualSupported;
               break;
            case Lorletor.Devices.Fire.Repeater.INPUTTYPE.SCUINPUT:
               rbGlobal.Enabled = true;
               rbByZone.Enabled = true;
               rbByAddress.Enabled = true;
               rbByLoop.Enabled = false;
               rbByPanel.Enabled = false;
               rbManual.Enabled = mRepeaterType.ManualSupported;
               if (!rbGlobal.Checked && !rbByZone.Checked && !rbByAddress.Checked && !rbManual.Checked)
               {
                  rbGlobal.Checked = true;
               }
               break;
            case Lorletor.Devices.Fire.Repeater.INPUTTYPE.GOV:
               rbGlobal.Enabled = true;
               rbByZone.Enabled = false;
               rbByAddress.Enabled = false;
               rbByLoop.Enabled = false;
               rbByPanel.Enabled = false;
               rbManual.Enabled = false;
               if (!rbGlobal.Checked)
               {
                  rbGlobal.Checked = true;
               }
               break;
            case Lorletor.Devices.Fire.Repeater.INPUTTYPE.FIRE_MODULE:
               rbGlobal.Enabled = true;
               rbByZone.Enabled = false;
               rbByAddress.Enabled = false;
               rbByLoop.Enabled = false;
               rbByPanel.Enabled = true;
               rbManual.Enabled = mRepeaterType.ManualSupported;
               if (!rbGlobal.Checked && !rbByPanel.Checked && !rbManual.Checked)
               {
                  rbGlobal.Checked = true;
               }
               break;
            case Lorletor.Devices.Fire.Repeater.INPUTTYPE.PANELINPUT:
               rbGlobal.Enabled = true;
               rbByZone.Enabled = true;
               rbByAddress.Enabled = false;
               rbByLoop.Enabled = false;
               rbByPanel.Enabled = false;
               rbManual.Enabled = mRepeaterType.ManualSupported;
               if (!rbGlobal.Checked && !rbByZone.Checked && !rbManual.Checked)
               {
                  rbGlobal.Checked = true;
               }
               break;
            }
         }
         else
         {
            if (type.IsExtendedType)
            {
               switch((RepeaterType.InputType.ExtendedInputTypeIds)type.TypeId)
               {
               default:
                  rbGlobal.Enabled = true;
                  rbByZone.Enabled = true;
                  rbByAddress.Enabled = true;
                  rbByLoop.Enabled = true;
                  rbByPanel.Enabled = true;
                  rbManual.Enabled = mRepeaterType.ManualSupported;
                  break;
               case RepeaterType.InputType.ExtendedInputTypeIds.FireFaultDisablement:
                  rbGlobal.Enabled = true;
                  rbByZone.Enabled = true;
                  rbByAddress.Enabled = true;
                  rbByLoop.Enabled = false;
                  rbByPanel.Enabled = false;
                  rbManual.Enabled = mRepeaterType.ManualSupported;
                  if (!rbGlobal.Checked && !rbByZone.Checked && !rbByAddress.Checked && !rbManual.Checked)
                  {
                     rbGlobal.Checked = true;
                  }
                  break;
               }
            }
            else
            {
               rbGlobal.Enabled = true;
               rbByZone.Enabled = true;
               rbByAddress.Enabled = true;
               rbByLoop.Enabled = true;
               rbByPanel.Enabled = true;
               rbManual.Enabled = mRepeaterType.ManualSupported;
            }
         }
         // OK is enabled from mSelectedRule as it stands before the Global override below.
         btnOK.Enabled = (mSelectedRule != null);
         if (rbGlobal.Checked)
         {
            mSelectedRule = mGlobal;
         }
         lstZones.Enabled = rbByZone.Checked;
         lstAddresses.Enabled = rbByAddress.Checked;
         lstLoops.Enabled = rbByLoop.Checked;
         lstPanels.Enabled = rbByPanel.Checked;
         pnlManual.Enabled = (rbManual.Checked && rbManual.Enabled);
         
         // Manual entry stays visible when a manual rule is already checked, even if the repeater
         // type does not support it, so the stored address remains shown.
         bool manualSupported = mRepeaterType.ManualSupported || rbManual.Checked;

         if (manualSupported)
         {
            Height = mFullHeight;
         }
         else
         {
            Height = mFullHeight - pnlManual.Height;
         }
         rbManual.Visible = manualSupported;
         pnlManual.Visible  = manualSupported;
         lstType.Enabled = (mForceInputType == null);
      }

      /// <summary>
      /// A radio button switch raises this twice, once for the button being unchecked and once for
      /// the one being checked, and both calls run the full update.
      /// </summary>
      private void ruleConfigChanged(object sender, EventArgs e)
      {
         if (mIngoreChanges)
         {
            return;
         }
         if (rbGlobal.Checked)
         {
            mSelectedRule = mGlobal;
         }
         else if (rbByZone.Checked)
         {
            // The as-cast yields null when the combo has no selection, for example after a refill
            // dropped the selected zone.
            mSelectedRule = lstZones.SelectedItem as RepeaterRuleSource;
         }
         else if (rbByAddress.Checked)
         {
            mSelectedRule = lstAddresses.SelectedItem as RepeaterRuleSource;
         }
         else if (rbByLoop.Checked)
         {
            mSelectedRule = lstLoops.SelectedItem as RepeaterRuleSource;
         }
         else if (rbByPanel.Checked)
         {
            mSelectedRule = lstPanels.SelectedItem as RepeaterRuleSource;
         }
         else if (rbManual.Checked)
         {
            // The decimal values are truncated to int. The controls' ranges keep loop and panel
            // address within 127, and zone and device within 254.
            mManual.DeviceAddress = (int)numDevice.Value;
            mManual.LoopNumber = (int)numLoop.Value;
            mManual.ZoneNumber = (int)numZone.Value;
            mManual.PanelAddress = (int)numNetAddr.Value;
            mSelectedRule = mManual;
         }
         try
         {
            mIngoreChanges = true;
            var type = (RepeaterType.InputType)lstType.SelectedItem;
            // The zone list depends on the input type, so it is rebuilt on every change with the
            // guard set to prevent recursion.
            xFillZones(mSources.Zones, (type.IsRawInputType && type.TypeId == (int)Lorletor.Devices.Fire.Repeater.INPUTTYPE.SCUINPUT));
         }
         finally
         {
            mIngoreChanges = false;
         }

         xSetEnables();

         if (mSelectedRule != null)
         {
            Settings.Panel = mSelectedRule.PanelAddress;
            Settings.Loop = mSelectedRule.LoopNumber;
            Settings.Address = mSelectedRule.DeviceAddress;
            Settings.Zone = mSelectedRule.ZoneNumber;
            // This unboxes TypeId through ValueMember, so it requires lstType to have a selected
            // item.
            Settings.InputType = (int)lstType.SelectedValue;
         }
      }

      /// <summary>
      /// Setting DialogResult closes the modal dialog. Settings already holds the edits at that
      /// point.
      /// </summary>
      private void btnOK_Click(object sender, EventArgs e)
      {
         DialogResult = System.Windows.Forms.DialogResult.OK;
      }
   }
}
