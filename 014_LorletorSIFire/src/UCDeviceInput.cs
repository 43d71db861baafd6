/*
 * Edits one fire input device's settings through a user control. The constructor copies the stored
 * trigger, non-latching flag, day/night flag and cascade delay into the controls. After that,
 * every change to those controls runs setting_Changed, which writes them back into the same
 * FireInput object. xDoDisables runs after the load and after each change, so the button text and
 * enabled states follow the selected trigger. The allocation button opens DlgAllocationList,
 * filled with zone groups or loop devices according to the trigger, and replaces the Allocated
 * list only when the dialog is not cancelled.
 */
using System;
using System.Collections.Generic;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using static Lorletor.SI.Common.Defines;
using Lorletor.Utils.XML;
using Lorletor.Devices.Common;
using Lorletor.Panels.Common;
using Lorletor.SI.Fire.Properties;

namespace Lorletor.SI.Fire
{
    public partial class UCDeviceInput : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// True while the constructor fills the controls, so the change events they raise do not
        /// write half-loaded values back into mSettings.
        /// </summary>
        private bool mIgnore;
        private readonly SISettings.FireSite mSiteSettings;
        private readonly SISettings.FirePanel mPanelSettings;
        /// <summary>
        /// Supplies the device list that the address branches of btAllocationList_Click offer in
        /// the dialog.
        /// </summary>
        private readonly SISettings.FireLoop mLoopSettings;
        private readonly SISettings.FireInput mSettings;
        private readonly Device mDevice;
        private readonly Panel mPanel;

        public SISettings.FireInput Settings
        {
            get { return mSettings; }
        }
        /// <summary>
        /// Keeps the settings object it is given and edits it in place, as UCDeviceOutput does.
        /// The action list offers every input trigger, named for the device.
        /// </summary>
        public UCDeviceInput(SISettings.FireSite siteSettings, SISettings.FirePanel panelSettings, SISettings.FireLoop loopSettings, SISettings.FireInput settings, Device device, Panel panel)
        {
            mSiteSettings = siteSettings;
            mPanelSettings = panelSettings;
            mLoopSettings = loopSettings;
            mSettings = settings;
            mDevice = device;
            mPanel = panel;

            InitializeComponent();

            try
            {
                // Without this, selecting the stored trigger would reach setting_Changed, which
                // could clear Allocated before the other controls are loaded.
                mIgnore = true;
                foreach (SISettings.FireInput.TRIGGERTYPE trigger in Enum.GetValues(typeof(SISettings.FireInput.TRIGGERTYPE)))
                {
                    if (trigger == SISettings.FireInput.TRIGGERTYPE.NotSet) continue;
                    // Add returns the new item's index, which is selected when its trigger matches
                    // the stored one.
                    int i = cboAction.Items.Add(new Option((int)trigger, SISettings.FireInput.sToString(device, trigger)));
                    if (mSettings.Trigger == (int)trigger) cboAction.SelectedIndex = i;
                }
                // A stored trigger with no item, such as NotSet, falls back to the first item, so
                // SelectedItem is not null in xDoDisables and the handlers; mSettings.Trigger
                // itself is left unchanged here.
                if (cboAction.SelectedIndex < 0) cboAction.SelectedIndex = 0;
                chkNonLatching.Checked = mSettings.NonLatching;
                chkDayNight.Checked = mSettings.DayNight;
                // With no Cascade object the delay keeps its designer value, and setting_Changed
                // also skips storing it.
                if (mSettings.Cascade != null) Lorletor.Utils.Windows.SetValue(numCascadeDelay, mSettings.Cascade.DelaySecs);
            }
            finally
            {
                // The finally block turns change handling back on even if loading throws.
                mIgnore = false;
            }

            // Called directly, because the suppressed events did not run it.
            xDoDisables();
        }
        /// <summary>
        /// Derives the allocation button and option states from the selected trigger. IsolateZones
        /// and IsolateAddresses both count as zone actions here, while Cascade is the only
        /// address action. Only Cascade enables the cascade delay. Outside German mode the
        /// delay stays visible, even when it is disabled.
        /// </summary>
        private void xDoDisables()
        {
            // Each item is an Option whose Value holds the enum's integer, so a selected Cascade
            // item yields TRIGGERTYPE.Cascade here.
            var aTrigger = (SISettings.FireInput.TRIGGERTYPE)(int)((Option)cboAction.SelectedItem).Value;

            bool aIsZoneAction = aTrigger == SISettings.FireInput.TRIGGERTYPE.IsolateAddresses || aTrigger == SISettings.FireInput.TRIGGERTYPE.IsolateZones;
            bool aIsAddressAction = aTrigger == SISettings.FireInput.TRIGGERTYPE.Cascade;

            switch (aTrigger)
            {
                case SISettings.FireInput.TRIGGERTYPE.IsolateZones:
                    btAllocationList.Text = Resources.Zones;
                    break;
                case SISettings.FireInput.TRIGGERTYPE.IsolateAddresses:
                case SISettings.FireInput.TRIGGERTYPE.Cascade:
                    btAllocationList.Text = Resources.Addresses;
                    break;
                default:
                    btAllocationList.Text = Resources.NotRequired;
                    break;
            }

            btAllocationList.Enabled = (aIsZoneAction || aIsAddressAction);
            chkDayNight.Enabled = !aIsZoneAction && !aIsAddressAction;
            chkNonLatching.Enabled = !aIsZoneAction && !aIsAddressAction;
            numCascadeDelay.Enabled = aIsAddressAction;

            numCascadeDelay.Visible = aIsAddressAction || !Defines.AppConfig.GermanMode;
            lblCascadeDelay.Visible = aIsAddressAction || !Defines.AppConfig.GermanMode;
        }
        private void setting_Changed(object sender, EventArgs e)
        {
            if (mIgnore) return;

            // This must be computed before the assignment below; computing it afterwards would
            // always give false, and Allocated would never be cleared.
            bool aTriggerChanged = mSettings.Trigger != (int)((SISettings.FireInput.TRIGGERTYPE)(int)((Option)cboAction.SelectedItem).Value);

            mSettings.NonLatching = chkNonLatching.Checked;
            mSettings.DayNight = chkDayNight.Checked;
            mSettings.Trigger = (int)((SISettings.FireInput.TRIGGERTYPE)(int)((Option)cboAction.SelectedItem).Value);

            // An allocation chosen for one trigger is dropped when the trigger changes; switching
            // from IsolateZones to Cascade, for example, empties the list.
            if (aTriggerChanged) 
                mSettings.Allocated.Clear();

            // The designer limits the delay to 0 to 255, and the value is cast to int for storage.
            if (mSettings.Cascade != null) 
                mSettings.Cascade.DelaySecs = (int)numCascadeDelay.Value;

            xDoDisables();
        }

        private void btAllocationList_Click(object sender, EventArgs e)
        {
            // Only the three triggers that enable the button have a branch here; any other trigger
            // does nothing.
            if ((SISettings.FireInput.TRIGGERTYPE)(int)((Option)cboAction.SelectedItem).Value == SISettings.FireInput.TRIGGERTYPE.IsolateZones)
            {
                using (var dlg = new DlgAllocationList())
                {
                    dlg.FillByZoneGroups(int.MaxValue, 1, 250, mSettings.Allocated, false);
                    // Cancel leaves Allocated untouched. Any other result replaces its whole
                    // contents with the dialog's list, which is read before the using block
                    // disposes the dialog.
                    if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel) return;
                    mSettings.Allocated.Clear();
                    mSettings.Allocated.AddRange(dlg.Allocated);
                }
            }
            else if (mSettings.Trigger == (int)SISettings.FireInput.TRIGGERTYPE.IsolateAddresses)
            {
                using (var dlg = new DlgAllocationList())
                {
                    // Address isolation passes true as the last argument and Cascade passes false;
                    // the rest of the call is the same in both branches.
                    dlg.FillByAddress(int.MaxValue, mLoopSettings.EnumerateDevices(true), mSettings.Allocated, true);
                    if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel) return;
                    mSettings.Allocated.Clear();
                    mSettings.Allocated.AddRange(dlg.Allocated);
                }
            }
            else if (mSettings.Trigger == (int)SISettings.FireInput.TRIGGERTYPE.Cascade)
            {
                using (var dlg = new DlgAllocationList())
                {
                    dlg.FillByAddress(int.MaxValue, mLoopSettings.EnumerateDevices(true), mSettings.Allocated, false);
                    if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel) return;
                    mSettings.Allocated.Clear();
                    mSettings.Allocated.AddRange(dlg.Allocated);
                }
            }
        }
    }
}
