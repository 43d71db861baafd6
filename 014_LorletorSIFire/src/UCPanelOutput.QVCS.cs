/*
 * Edits one fire panel output's pulsing mode, double-knock trigger, delay and dependency type C,
 * and opens the zone allocation dialog. The constructor loads the settings into the controls with
 * events muted, then xDoDisables sets visibility and enablement from the output type's
 * capabilities and the current choices. Each later change writes every control back and recomputes
 * the enablement and the delay label. When the allocation button's enablement flips, the handler
 * discards the allocation and rebuilds the automatic zone groups.
 */
using System;
using System.Windows.Forms;
using Lorletor.Panels.Common;
using Lorletor.Panels.FireAll;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.SI.Fire.Properties;
using Lorletor.Utils;

namespace Lorletor.SI.Fire
{
    public partial class UCPanelOutput
    {
        public UCPanelOutput(Form parent, FirePanelUnit unit, SISettings.FirePanelOutput settings, Lorletor.Panels.Common.Panel panel)
        {
            mPanel = panel;
            mParent = parent;
            mUnit = unit;
            mSettings = settings;
            // Throws NotSupportedException when the output type has no info, before any controls
            // are created.
            mTypeInfo = FirePanel.sGetInfo(settings.Type);
            if (mTypeInfo == null)
                throw new NotSupportedException();
            InitializeComponent();
            grpOutput.Text = mSettings.ToString();
            // Keeps the designer's base label text, so xAssessDelayLabel can add or drop the
            // bracketed suffix without stacking it.
            mDelayText = lblDelay.Text;

            try
            {
                mIgnore = true;

                radContinuous.Checked = mSettings.Continuous;
                radPulsing.Checked = !mSettings.Continuous;
                chkDoubleKnock.Checked = mSettings.DoubleKnock;
                // Global is checked only for trigger 8 on types that support it; a type without
                // global support always checks any-zone-group.
                radGlobal.Checked = mSettings.Trigger == 8 && mTypeInfo.SupportsDKGlobal;
                radAnyZoneGroup.Checked = mSettings.Trigger == 1 || !mTypeInfo.SupportsDKGlobal;

                Windows.SetValue(numDelay, mSettings.Delay);
                chkDepTypeC.Checked = mSettings.DependencyTypeC;

                xAssessDelayLabel();
            }
            finally { mIgnore = false; }

            xDoDisables();
        }

        private void xAssessDelayLabel()
        {
            // A delay of 10 keeps the plain text, while 11 to 15 (the designer maximum) adds the
            // bracketed NotEN542 note.
            lblDelay.Text = numDelay.Value <= 10 ? mDelayText : string.Format(Resources.TextBracketText, mDelayText, Resources.NotEN542);
        }

        private void xDoDisables()
        {
            radContinuous.Visible = mTypeInfo.SupportsPulsing;
            radPulsing.Visible = mTypeInfo.SupportsPulsing;

            radAnyZoneGroup.Visible = chkDoubleKnock.Checked;
            radGlobal.Visible = chkDoubleKnock.Checked;

            // Double knock and dependency type C exclude each other, since each is disabled while
            // the other is checked; a checked double knock stays enabled so it can be cleared.
            chkDoubleKnock.Enabled = chkDoubleKnock.Checked || !chkDepTypeC.Checked;
            radGlobal.Enabled = mTypeInfo.SupportsDKGlobal && chkDoubleKnock.Checked;
            radAnyZoneGroup.Enabled = chkDoubleKnock.Checked && xAllowPanelOutputZGs();
            chkDepTypeC.Enabled = mTypeInfo.SupportsDependencyTypeC && !chkDoubleKnock.Checked;
            // The list is needed for a non-zero delay, for double knock on zone groups, or for
            // supported type C without double knock.
            btAllocationList.Enabled = numDelay.Value > 0 || chkDoubleKnock.Checked && radAnyZoneGroup.Checked || !chkDoubleKnock.Checked && chkDepTypeC.Checked && mTypeInfo.SupportsDependencyTypeC;
        }

        private bool xAllowPanelOutputZGs()
        {
            return true;
        }

        private void setting_Changed(object sender, EventArgs e)
        {
            if (mIgnore)
                return;
            mSettings.Continuous = radContinuous.Checked;
            mSettings.DoubleKnock = chkDoubleKnock.Checked;
            if (radAnyZoneGroup.Checked)
                mSettings.Trigger = 1;
            if (radGlobal.Checked)
                mSettings.Trigger = 8;
            mSettings.Delay = (int)numDelay.Value;
            mSettings.DependencyTypeC = chkDepTypeC.Checked;

            // Comparing enablement before and after xDoDisables shows when the allocation list
            // stops or starts being needed.
            bool enableZGB4 = btAllocationList.Enabled;
            xDoDisables();
            xAssessDelayLabel();
            if (enableZGB4 != btAllocationList.Enabled)
            {
                // Resets the allocation and the auto zone group flags before the rebuild; a
                // rebuild failure is reported through the unit instead of propagating.
                mSettings.Allocated.Clear();
                mSettings.IsUsingAutomaticZoneGroups = false;
                mSettings.AreAutomaticZoneGroupsUnpacked = false;
                try
                {
                    mUnit.Settings.BuildAutomaticZoneGroupsIfReq(mUnit.SiteUnit.Settings, mUnit.Panel, false);
                }
                catch (Exception ex)
                {
                    mUnit.PrintError(mParent, ex);
                }
            }
        }

        private void btAllocationList_Click(object sender, EventArgs e)
        {
            // On Cancel nothing changes; otherwise the dialog's list replaces the allocation and
            // its auto zone group choice is recorded.
            using (DlgZoneAllocationFlex d = new DlgZoneAllocationFlex(mUnit.SiteUnit.Settings, mUnit.Settings,
                       mUnit.Panel, mSettings, Int32.MaxValue, Int32.MaxValue, 1, 250,
                       mSettings.Allocated))
            {
                if (d.ShowDialog(this) == DialogResult.Cancel)
                    return;

                mSettings.Allocated.Clear();
                mSettings.Allocated.AddRange(d.RawAllocated);
                mSettings.HasUserChosenAutoZGMode = true;
                mSettings.LastChosenZGWasAutoZGMode = d.EnableAutoZGs;
                mSettings.IsUsingAutomaticZoneGroups = d.EnableAutoZGs;
                mSettings.AreAutomaticZoneGroupsUnpacked = d.EnableAutoZGs;
               
                try
                {
                    mUnit.Settings.BuildAutomaticZoneGroupsIfReq(mUnit.SiteUnit.Settings, mUnit.Panel, false);
                }
                catch (Exception ex)
                {
                    mUnit.PrintError(mParent, ex);
                }
            }
        }
    }
}
