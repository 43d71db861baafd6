/*
 * Edits one fire output device's settings. The constructor loads the stage count and the two
 * general flags into the controls and hands each of three stage controls its own stage object.
 * Later changes go through setting_Changed, which writes the general fields back and reruns
 * xDoDisables. The stage controls raise OnSettingChange into the same handler, so their edits also
 * refresh the enabled states.
 */
using System;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire;
using Lorletor.Panels.Common;
using static Lorletor.SI.Common.Defines;
using Lorletor.SI.Config;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.SI.Common;
using Lorletor.SI.Fire.Properties;

namespace Lorletor.SI.Fire
{
    public partial class UCDeviceOutput : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set while the constructor loads values, so the resulting events are ignored.
        /// </summary>
        private bool mIgnore;
        private readonly SISettings.FireSite mSiteSettings;
        private readonly SISettings.FirePanel mPanelSettings;
        private readonly SISettings.FireLoop mLoopSettings;
        private readonly SISettings.FireOutput mSettings;
        private readonly Device mDevice;
        private readonly Panel mPanel;
        /// <summary>
        /// A fan controller may have zero stages and never shows the evacuation or T1/T2 options.
        /// </summary>
        private readonly bool mIsFC;

        public SISettings.FireOutput Settings
        {
            get { return mSettings; }
        }

        public UCDeviceOutput(SISettings.FireSite siteSettings, SISettings.FirePanel panelSettings, SISettings.FireLoop loopSettings, SISettings.FireOutput settings, Device device, Panel panel)
        {
            mSiteSettings = siteSettings;
            mPanelSettings = panelSettings;
            mLoopSettings = loopSettings;
            mSettings = settings;
            mDevice = device;
            mPanel = panel;
            mIsFC = mDevice is FanController;

            InitializeComponent();

            ucStage1.TitleText = string.Format(Resources.StageNumber, 1);
            ucStage2.TitleText = string.Format(Resources.StageNumber, 2);
            ucStage3.TitleText = string.Format(Resources.StageNumber, 3);

            try
            {
                mIgnore = true;

                // The minimum is lowered before the stored count is applied, so a count of 0 fits
                // the control's range.
                if (mIsFC) numStages.Minimum = 0m;

                // Must run before the Stages[0] to Stages[2] lookups below, which need three
                // entries.
                mSettings.CreateMissingStages();
                Windows.SetValue(numStages, mSettings.StageCount);

                chkExcludeEvac.Checked = mSettings.ExcludeFromEvac;
                chkT1T2Dep.Checked = mSettings.T1T2Dependent;

                ucStage1.ConfigureSettings(mIsFC, mSiteSettings, mPanelSettings, mLoopSettings, mSettings.Stages[0], device, panel);
                ucStage2.ConfigureSettings(mIsFC, mSiteSettings, mPanelSettings, mLoopSettings, mSettings.Stages[1], device, panel);
                ucStage3.ConfigureSettings(mIsFC, mSiteSettings, mPanelSettings, mLoopSettings, mSettings.Stages[2], device, panel);
            }
            finally
            {
                mIgnore = false;
            }

            xDoDisables();
        }
        private void xDoDisables()
        {
            // Panel type 10 hides the two general check boxes, just as a fan controller does.
            bool isPEMode = ((Lorletor.SI.Config.SISettings.Panel)mPanelSettings).TypeID == 10;
            bool isFC = mDevice is FanController;

            // Stage n is enabled only when the count is at least n; a count of 2 enables stages 1
            // and 2 and disables stage 3.
            ucStage1.Enabled = numStages.Value > 0m;
            ucStage2.Enabled = numStages.Value > 1m;
            ucStage3.Enabled = numStages.Value > 2m;

            chkExcludeEvac.Visible = !isPEMode && !isFC;
            chkT1T2Dep.Visible = !isPEMode && !isFC;
        }
        private void setting_Changed(object sender, EventArgs e)
        {
            if (mIgnore) return;

            // Only the general fields are written here; stage details are not read back from the
            // stage controls.
            mSettings.StageCount = (int)numStages.Value;
            mSettings.ExcludeFromEvac = chkExcludeEvac.Checked;
            mSettings.T1T2Dependent = chkT1T2Dep.Checked;

            xDoDisables();
        }
    }
}
