/*
 * Edits one fire panel's settings in a user control. Reattach loads the settings object into the
 * general fields and rebuilds the outputs, loop details, logs, loop calculator and additional data
 * tabs. While it loads, mIgnoreChanges is set, so the change events that loading raises do
 * nothing. After loading, every edit goes through control_Change. That method checks and confirms
 * the edit, writes all fields back to the settings object, and then rebuilds zone groups,
 * reapplies the grid map or refreshes the unit tree as needed. xDoDisables runs after each load
 * and each accepted edit to update visibility, enabled state and the duplicate-address colour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using static Lorletor.SI.Config.SISettings;
using Device = Lorletor.Devices.Common.Device;
using Lorletor.SI.Fire.Properties;
using Lorletor.Devices.Common;
using Lorletor.Panels.Common;
using Lorletor.Panels.FireAll;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.WPF;
using FirePanel = Lorletor.SI.Config.SISettings.FirePanel;
using FireAllPanel = Lorletor.Panels.FireAll.FirePanel;

namespace Lorletor.SI.Fire
{
    public partial class UCFirePanel : UserControl, IRequireCleanup
    {
        #region member variables

        /// <summary>
        /// Device prototypes keyed by TypeID, taken from the panel's supported device types; a
        /// later device with the same TypeID replaces an earlier one.
        /// </summary>
        private readonly Dictionary<int, Device> mSupportedDevices = new Dictionary<int, Device>();
        /// <summary>
        /// When true, control_Change returns at once, so setting controls from code is not treated
        /// as a user edit.
        /// </summary>
        private bool mIgnoreChanges;
        private Form mParent;
        private FirePanelUnit mUnit;
        private FirePanel mSettings;

        /// <summary>
        /// Background colour that numAddress gets back once its address is no longer duplicated.
        /// </summary>
        private readonly Color mColorAddressOrig;

        /// <summary>
        /// our loop calc control
        /// </summary>
        private PnlLoopCalc mLoopCalc;
        /// <summary>
        /// Checkbox caption as built from resources; the "disabled by grid map" caption is always
        /// formatted from this, so repeated calls do not wrap it twice.
        /// </summary>
        private readonly string mOrigChkAutoZoneGroupsText;

        #endregion

        #region construction, destruction, auto generated code

        /// <summary>
        /// Child controls whose Cleanup is forwarded by this control's Cleanup; xLoadLogs adds the
        /// logs control here.
        /// </summary>
        private List<IRequireCleanup> mCleanups = new List<IRequireCleanup>();

        /// <summary>
        /// c-tor
        /// </summary>
        public UCFirePanel(Form parent, FirePanelUnit unit, FirePanel settings)
        {
            // These are set again by Reattach; they are assigned here before InitializeComponent
            // as well.
            mParent = parent;
            mUnit = unit;
            mSettings = settings;

            InitializeComponent();

            // save colors
            mColorAddressOrig = numAddress.BackColor;
            // Captured right after InitializeComponent and before Reattach, because xDoDisables
            // may already turn the address red or change the caption.
            mOrigChkAutoZoneGroupsText = chkAutoZoneGroups.Text;

            // remove loop calculator if disabled
            if (Defines.AppConfig.DisableLoopCalc)
            {
                // The tab page is removed but xLoadLC still fills it, so mLoopCalc always exists;
                // it is simply never the selected tab and stays deactivated.
                tabPanel.TabPages.Remove(tabLoopCalc);
            }

            // load panel details
            Reattach(parent, unit, settings);

            // translate system text
            grpPanel.Text = Translations.Format(grpPanel.Text);
            // Translation runs after Reattach and only on these static captions.
            lblPanel.Text = Translations.Format(lblPanel.Text);
            lblPanelData.Text = Translations.Format(lblPanelData.Text);
        }

        /// <summary>
        /// cleanup
        /// </summary>
        public void Cleanup()
        {
            // Cleanup is forwarded in the order the controls were added.
            foreach (IRequireCleanup c in mCleanups)
            {
                c.Cleanup();
            }
        }

        /// <summary>
        /// called to reattach this uc to an existing unit
        /// </summary>
        public void Reattach(Form parent, FirePanelUnit unit, FirePanel settings)
        {
            // Can be called on an existing control to switch units. It also ends by calling
            // tabPanel_SelectedIndexChanged, so the new loop calculator is activated or
            // deactivated to match the selected tab.
            mParent = parent;
            mUnit = unit;
            mSettings = settings;

            // setup our tab control
            tabPanel.ImageList = ilTabs;
            // Images are added under fixed keys that the tab pages below refer to through
            // ImageKey.
            ilTabs.Images.Add("outputs", Resources.output32);
            ilTabs.Images.Add("loops", Resources.loops32);
            ilTabs.Images.Add("lc", Resources.calculator32);
            ilTabs.Images.Add("debug", Resources.openmonitorlog32);
            ilTabs.Images.Add("addidata", Resources.system32);
            tabOutputs.ImageKey = "outputs";
            tabLoopDetails.ImageKey = "loops";
            tabLoopCalc.ImageKey = "lc";
            tabDebug.ImageKey = "debug";
            tabAddiData.ImageKey = "addidata";

            // load supported devices
            mSupportedDevices.Clear();
            // Supported devices are rebuilt first because xLoadLoopDetails passes this dictionary
            // to every loop control.
            foreach (Device d in Device.sCreateFromDeviceType(mUnit.Panel.SupportedDevices))
            {
                mSupportedDevices[d.TypeID] = d;
            }

            // The finally block clears mIgnoreChanges even if a loader throws; otherwise the
            // control would drop all later edits.
            try // loading will fire the changed events so changes are enabled again
            {
                mIgnoreChanges = true;

                // setup maximums first
                txtName.MaxLength = mUnit.Panel.MaxPanelTextLength;
                // Ranges are set before values, so the values loaded next are checked against this
                // panel's limits rather than the designer defaults.
                numAddress.Minimum = 1;
                numAddress.Maximum = mUnit.Panel.MaxNetworkSize;
                numAddress.Increment = 1;
                numZoneBase.Minimum = 1;
                numZoneBase.Maximum = mUnit.Panel.MaxZoneBaseAddress;

                // use settings data

                // --- General tab ---
                txtName.Text = mSettings.Text;
                // The RF fields are filled for every panel type; xDoDisables later hides them
                // unless the panel is an RF_Panel.
                numRFFreq.SetValue(mSettings.RFSystemFreq);
                numRFSysID.SetValue(mSettings.RFSystemID);
                txtRFSerial.Text = mSettings.RFSerialToString();

                numAddress.SetValue(mSettings.Address);
                numZoneBase.SetValue(mSettings.ZoneBaseAddress);

                // One item per DATAMODE value, each carrying the enum value and its translated
                // label; the item whose integer equals DataMode is selected. If none matches,
                // nothing is selected.
                cboAdditionalData.Items.Clear();
                foreach (FirePanel.DATAMODE m in Enum.GetValues(typeof(FirePanel.DATAMODE)))
                {
                    int idx = cboAdditionalData.Items.Add(new Option(m, Translations.Format(FirePanel.sToString(m))));
                    if ((int)m == mSettings.DataMode)
                    {
                        cboAdditionalData.SelectedIndex = idx;
                    }
                }

                chkAutoZoneGroups.Checked = mSettings.EnableAutomaticZoneGroups;
                numAutoZGStart.SetValue(mSettings.AutomaticZoneGroupsStart);
                numAutoZGEnd.SetValue(mSettings.AutomaticZoneGroupsEnd);

                // --- Outputs tab ---
                // Note: since outputs are placed top to bottom, these first have to be sorted by
                // their group and then by the UL Number
                var outputs = new List<FirePanelOutput>();
                // Only outputs whose type info exists and is marked Configurable get a row.
                foreach (FirePanelOutput o in mSettings.Outputs)
                {
                    FireAllPanel.PanelOutputInfo poi2 = FireAllPanel.sGetInfo(o.Type);
                    if (poi2 != null && poi2.Configurable)
                    {
                        outputs.Add(o);
                    }
                }
                // Orders by ConfigIndex, then by ULNumber within the same index; for example,
                // indexes 2,1,1 with UL numbers 5,9,3 come out as (1,3),(1,9),(2,5).
                outputs.Sort((lhs, rhs) =>
                {
                    FireAllPanel.PanelOutputInfo poi1 = FireAllPanel.sGetInfo(lhs.Type);
                    FireAllPanel.PanelOutputInfo poi2 = FireAllPanel.sGetInfo(rhs.Type);
                    // Missing info compares as equal; the filter above has already removed such
                    // outputs.
                    if (poi1 == null || poi2 == null)
                    {
                        return 0;
                    }
                    return poi1.ConfigIndex.Equals(poi2.ConfigIndex) ? 
                        lhs.ULNumber.CompareTo(rhs.ULNumber) : 
                        poi1.ConfigIndex.CompareTo(poi2.ConfigIndex);
                });

                // Running top offset: each row is placed at yp, and yp moves by the row height
                // plus a 3 pixel gap.
                int yp = 3;
                // Old rows are disposed and then removed, so a reattach does not stack new rows on
                // top of old ones.
                DelayedDisposer.sDisposeAll(tabOutputs.Controls);
                tabOutputs.Controls.Clear();
                foreach (FirePanelOutput o in outputs)
                {
                    FireAllPanel.PanelOutputInfo poi = FireAllPanel.sGetInfo(o.Type);
                    if (poi == null || !poi.Configurable)
                    {
                        continue;
                    }
                    UserControl uc;
                    // These two exact type codes get dedicated controls; every other type uses the
                    // generic UCPanelOutput, which also receives the parent form and the unit.
                    if (o.Type == 0xFFFF00)
                    {
                        uc = new UCPanelNAC(o);
                    }
                    else if (o.Type == 0xFFFF01)
                    {
                        uc = new UCPanelRelay(o);
                    }
                    else
                    {
                        uc = new UCPanelOutput(mParent, mUnit, o, mUnit.Panel);
                    }

                    // Rows stretch with the tab width, with 3 pixels of margin on each side.
                    uc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    uc.Location = new Point(3, yp);
                    uc.Width = tabOutputs.ClientSize.Width - 6;

                    tabOutputs.Controls.Add(uc);
                    // For example, rows of height 40 land at y = 3, 46, 89.
                    yp += uc.Height + 3; // control height + gap
                }

                // --- Loop details tab ---
                xLoadLoopDetails();

                // --- logs tab ---
                xLoadLogs();

                // --- loop calc tab ---
                xLoadLC();

                // --- addi data tab ---
                xLoadAddiData();
            }
            finally
            {
                // Change handling is switched back on only after every tab has been loaded.
                mIgnoreChanges = false;
            }

            // do any disables on the UI
            xDoDisables();

            // perform bind time events
            tabPanel_SelectedIndexChanged(null, null);
        }

        #endregion construction, destruction and auto generated code

        #region accessors

        /// <summary>
        /// Lets callers move focus to the address field, for example after reporting an address
        /// problem.
        /// </summary>
        public void SetAddressFocus()
        {
            numAddress.Focus();
        }
        public void SetBaseAddressFocus()
        {
            numZoneBase.Focus();
        }

        #endregion accessors

        #region helper functions

        /// <summary>
        /// Derives visibility and enabled state from the panel type, IsNoneEditable, German mode,
        /// the grid map and duplicate addresses; safe to call repeatedly.
        /// </summary>
        private void xDoDisables()
        {
            // Null when the panel is not a FireAllPanel, which hides the automatic zone group
            // controls in the else branch.
            var panel = mUnit.Panel as FireAllPanel;
            // The frequency, system ID and serial fields only show for RF panels.
            bool isRf = mUnit.Panel is RF_Panel;
            lblFreq.Visible = isRf;
            lblSerial.Visible = isRf;
            lblSysID.Visible = isRf;
            numRFFreq.Visible = isRf;
            numRFSysID.Visible = isRf;
            txtRFSerial.Visible = isRf;

            // txtName and numAddress stay editable even when the unit is marked non-editable.
            numRFFreq.Enabled = !mUnit.IsNoneEditable;
            numRFSysID.Enabled = !mUnit.IsNoneEditable;
            numZoneBase.Enabled = !mUnit.IsNoneEditable;
            cboAdditionalData.Enabled = !mUnit.IsNoneEditable;

            // All tabs are hidden for non-editable units.
            tabPanel.Visible = !mUnit.IsNoneEditable;

            // In German mode, the automatic zone group controls are only shown for panels that
            // already have the feature turned on.
            if (Defines.AppConfig.GermanMode && !mSettings.EnableAutomaticZoneGroups)
            {
                lblAutoZoneGroups.Visible = false;
                chkAutoZoneGroups.Visible = false;
                tlpAutoZoneGroupRange.Visible = false;
            }
            else
            {
                chkAutoZoneGroups.Visible = lblAutoZoneGroups.Visible = 
                    tlpAutoZoneGroupRange.Visible = panel != null && 
                        panel.MaySupportZoneGroups && 
                        !mUnit.IsNoneEditable;
                // The checkbox is locked when the site's grid map affects this panel, matched by
                // IsSameID.
                chkAutoZoneGroups.Enabled =
                    !mUnit.SiteUnit.Settings.GetPanelsEffectedByGridMap().Any(r => r.IsSameID(mSettings));
                // The start/end range is editable only while the checkbox is both enabled and
                // checked.
                tlpAutoZoneGroupRange.Enabled = chkAutoZoneGroups.Enabled && chkAutoZoneGroups.Checked;

                if (!chkAutoZoneGroups.Enabled)
                {
                    chkAutoZoneGroups.Text = string.Format(Resources.DisabledByGridMapText, mOrigChkAutoZoneGroupsText);
                }
            }

            // Red when more than one panel on the site uses this address; the count includes this
            // panel itself.
            numAddress.BackColor = (mUnit.SiteUnit.Settings.CountPanelAddresses(mSettings.Address) > 1) ? 
                Color.Red : 
                mColorAddressOrig;
        }

        /// <summary>
        /// loads the loop calc tab
        /// </summary>
        private void xLoadLC()
        {
            // Disposes the previous calculator's controls before a new one is created and stored
            // in mLoopCalc.
            DelayedDisposer.sDisposeAll(tabLoopCalc.Controls);
            mLoopCalc = new PnlLoopCalc(mUnit.Panel, mUnit.SiteUnit.Settings, mSettings, false) { Dock = DockStyle.Fill };
            tabLoopCalc.Controls.Add(mLoopCalc);
        }

        /// <summary>
        /// populates our loop details tab with loop controls
        /// </summary>
        private void xLoadLoopDetails()
        {
            // A panel with no loops gets an empty tab.
            DelayedDisposer.sDisposeAll(tabLoopDetails.Controls);

            if (mSettings.Loops.Count == 0) // NEARFIELD OUTPUT ONLY
            {
                return;
            }

            // Equal column width per loop, at least 4. For example, a client width of 603 with 3
            // loops gives w = 200, so the controls are 197 wide at x = 3, 203 and 403.
            int w = Math.Max((tabLoopDetails.ClientSize.Width - 3) / mSettings.Loops.Count, 4);

            int xp = 3;
            foreach (FireLoop l in mSettings.EnumerateFireLoops(true))
            {
                // Each loop control receives the shared supported-device dictionary and fills the
                // tab height less 6 pixels, with a minimum of 1.
                var uc = new UCLoopDetail(mSettings, l, mSupportedDevices)
                {
                    Location = new Point(xp, 3),
                    Height = Math.Max(tabLoopDetails.ClientSize.Height - 6, 1),
                    Width = w - 3,
                    Anchor = AnchorStyles.Top | AnchorStyles.Left
                };

                tabLoopDetails.Controls.Add(uc);
                xp += w;
            }
        }

        /// <summary>
        /// populates the logs tab
        /// </summary>
        private void xLoadLogs()
        {
            // A new logs control is created on each load.
            DelayedDisposer.sDisposeAll(tabDebug.Controls);
            var uc = new UCFirePanelLogs(mParent, mUnit, mSettings)
            {
                Dock = DockStyle.Fill
            };
            tabDebug.Controls.Add(uc);

            // Registered so that Cleanup reaches the logs control.
            mCleanups.Add(uc);
        }

        /// <summary>
        /// populates the additional data tab
        /// </summary>
        private void xLoadAddiData()
        {
            // The additional data editor is a WPF control, hosted through UCWPFHost to fill the
            // tab.
            DelayedDisposer.sDisposeAll(tabAddiData.Controls);
            // It receives the panel, the site settings and this panel's settings.
            var wpfHost = new UCWPFHost(new UCPanelData(mUnit.Panel, mUnit.SiteUnit.Settings, mSettings)) { Dock = DockStyle.Fill };
            tabAddiData.Controls.Add(wpfHost);
        }

        #endregion helper functions

        #region general events

        /// <summary>
        /// occurs when value are changed on the form and they are to be copied to our settings object
        /// </summary>
        private void control_Change(object sender, EventArgs e)
        {
            // Skips events raised while Reattach loads or while this handler puts values back.
            if (mIgnoreChanges)
            {
                return;
            }

            // The change flags are taken before anything is written, because the later steps
            // compare the UI with the old settings.
            bool textChanged = !txtName.Text.Equals(mSettings.Text);
            bool addrChanged = !numAddress.Value.Equals(mSettings.Address);
            bool baseChanged = !mSettings.ZoneBaseAddress.Equals((int)numZoneBase.Value);
            bool autoZgChanged = !chkAutoZoneGroups.Checked.Equals(mSettings.EnableAutomaticZoneGroups) ||
                                 !numAutoZGStart.Value.Equals(mSettings.AutomaticZoneGroupsStart) ||
                                 !numAutoZGEnd.Value.Equals(mSettings.AutomaticZoneGroupsEnd);

            // address dupe check
            FireSite settings = mUnit.SiteUnit.Settings;
            // Only edits that leave the feature switched on need confirmation. Cancel puts the
            // three controls back under mIgnoreChanges and drops the whole edit, including any
            // other field.
            if (autoZgChanged && chkAutoZoneGroups.Checked)
            {
                DialogResult r = MessageBox.Show(this,
                    Resources.AutoZGRangeModifiedWarningIfChangedMsg,
                    Resources.PleaseConfirm,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question);
                if (r == DialogResult.Cancel)
                {
                    // resets ui to previous values and ignores changes
                    try
                    {
                        mIgnoreChanges = true;

                        chkAutoZoneGroups.Checked = mSettings.EnableAutomaticZoneGroups;
                        numAutoZGStart.SetValue(mSettings.AutomaticZoneGroupsStart);
                        numAutoZGEnd.SetValue(mSettings.AutomaticZoneGroupsEnd);
                    }
                    finally
                    {
                        mIgnoreChanges = false;
                    }
                    return;
                }
            }

            if (addrChanged)
            {
                int newAddress = (int)numAddress.Value;
                // Any panel on the site that already uses the new address blocks the change; the
                // field reverts and a warning is shown.
                if (settings.Panels.Count(p => p.Address == newAddress) > 0)
                {
                    try
                    {
                        mIgnoreChanges = true;
                        numAddress.SetValue(mSettings.Address);
                        addrChanged = false;
                    }
                    finally
                    {
                        mIgnoreChanges = false;
                    }

                    MessageBox.Show(
                        this,
                        Resources.AddressInUse,
                        Resources.GeneralError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                // Yes re-addresses references across the site, No changes only this panel's
                // address, and Cancel or closing the dialog reverts the field.
                DialogResult r = MessageBox.Show(
                    this,
                    Resources.UpdateZoneGroupGridAddressesMsg,
                    Resources.PleaseConfirm,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);

                switch (r)
                {
                    case DialogResult.Yes:
                        // update settings
                        settings.OutputSets.ReAddressPanel(mSettings.Address, newAddress);
                        // Output sets and input sets are moved from the old address to the new one
                        // before the zone group entries.
                        settings.InputSets.ReAddressPanel(mSettings.Address, newAddress);
                        foreach (FirePanel panel in settings.EnumerateFirePanels(false))
                        {
                            foreach (FireZoneGroup zg in panel.ZoneGroups.Groups)
                            {
                                bool updated = false;
                                // Each allocated entry that points to the old address is moved to
                                // the new one, in every panel's zone groups.
                                foreach (AllocatedEntry entry in zg.Allocated)
                                {
                                    if (entry.Panel == mSettings.Address)
                                    {
                                        entry.Panel = newAddress;
                                        updated = true;
                                    }
                                }
                                // Groups where nothing changed are skipped, since only renamed
                                // entries can create duplicates.
                                if (!updated)
                                {
                                    continue;
                                }

                                // check for dupes
                                AllocatedEntry[] temp = zg.Allocated.ToArray();
                                // Iterates over a snapshot because duplicates are removed from the
                                // live list inside the loop.
                                for (int idx = 0; idx < temp.Length; ++idx)
                                {
                                    AllocatedEntry ae = temp[idx];
                                    // An entry already removed as a duplicate of an earlier one is
                                    // skipped, so the first of each equal set is kept.
                                    if (zg.Allocated.IndexOfByRef(ae) < 0)
                                    {
                                        continue;
                                    }
                                    // Removes value-equal entries that are different objects. For
                                    // example, entries for panels 5 and 7 with the same data
                                    // collapse to one once 5 is renamed to 7.
                                    foreach (AllocatedEntry dupe in
                                        zg.Allocated.FindAll(lhs => lhs.Equals(ae) && lhs != ae))
                                    {
                                        zg.Allocated.Remove(dupe);
                                    }
                                }
                            }
                        }
                        break;

                    // Only mSettings.Address changes below; references elsewhere keep the old
                    // address.
                    case DialogResult.No:
                        // ignore
                        break;

                    // The value is reverted under mIgnoreChanges so that no second change event
                    // follows.
                    default:
                        try
                        {
                            mIgnoreChanges = true;
                            numAddress.SetValue(mSettings.Address);
                            addrChanged = false;
                        }
                        finally
                        {
                            mIgnoreChanges = false;
                        }
                        return;
                }
            }

            // --- Update settings object ---
            mSettings.Text = txtName.Text;
            // Every field is written back on each event, not only the one that changed. The data
            // mode cast needs a selected item.
            mSettings.RFSystemFreq = (int)numRFFreq.Value;
            mSettings.RFSystemID = (int)numRFSysID.Value;
            mSettings.Address = (int)numAddress.Value;
            mSettings.ZoneBaseAddress = (int)numZoneBase.Value;
            mSettings.DataMode = (int)((Option)cboAdditionalData.SelectedItem).Value;

            mSettings.EnableAutomaticZoneGroups = chkAutoZoneGroups.Checked;
            mSettings.AutomaticZoneGroupsStart = (int)numAutoZGStart.Value;
            mSettings.AutomaticZoneGroupsEnd = (int)numAutoZGEnd.Value;

            // Refreshed now, so the duplicate-address colour and the zone group enabled state use
            // the new values.
            xDoDisables();

            // --- carry out required changes ---
            if (autoZgChanged)
            {
                // Turning the feature on first resets and unpacks the automatic groups, then
                // builds them if needed.
                if (mSettings.EnableAutomaticZoneGroups)
                {
                    try
                    {
                        // Errors are reported through the unit and not rethrown, so the settings
                        // written above stay in place.
                        mSettings.ResetAndUnpackAutomaticZoneGroups(mUnit.SiteUnit.Settings, mUnit.Panel, true);
                    }
                    catch (Exception ex)
                    {
                        mUnit.PrintError(mParent, ex);
                    }
                }
                // This also runs when the feature was turned off or only its range changed.
                try
                {
                    mSettings.BuildAutomaticZoneGroupsIfReq(mUnit.SiteUnit.Settings, mUnit.Panel, true);
                }
                catch (Exception ex)
                {
                    mUnit.PrintError(mParent, ex);
                }
            }

            // Address and base changes need the grid map reapplied to the whole site, which may
            // itself change addresses.
            if (addrChanged || baseChanged)
            {
                // apply grid file so that zone group grid is correct, this will also 
                // apply address if offsets are specified.
                FireGridMap.sApplyMapIfPos(settings);
            }

            // update ui
            if (addrChanged)
            {
                // The unit tree is refreshed and this unit selected again with the current panel
                // locked; the finally block always unlocks it.
                mUnit.LockCurrentPanel();
                try
                {
                    mUnit.Parent.RefreshChildrenReq();
                    mUnit.SelectUnit(mUnit.ID, null);
                }
                finally
                {
                    mUnit.UnlockCurrentPanel();
                }
            }
            else if (baseChanged)
            {
                // Same refresh as for an address change, for a zone base change alone.
                mUnit.LockCurrentPanel();
                try
                {
                    mUnit.Parent.RefreshChildrenReq();
                    mUnit.SelectUnit(mUnit.ID, null);
                }
                finally
                {
                    mUnit.UnlockCurrentPanel();
                }
            }
            else if (textChanged)
            {
                // A name change alone only needs this unit redrawn.
                mUnit.RefreshUnit();
            }
        }

        #endregion general events

        #region ui events

        /// <summary>
        /// Lays out the existing loop controls in the same columns as xLoadLoopDetails, in their
        /// collection order.
        /// </summary>
        private void tabLoopDetails_Resize(object sender, EventArgs e)
        {
            // Math.Max(1, …) avoids dividing by zero when there are no loops.
            int w = Math.Max((tabLoopDetails.ClientSize.Width - 3) / Math.Max(1, mSettings.Loops.Count), 4);

            int xp = 3;
            // Every child control is treated as a loop column.
            foreach (Control c in tabLoopDetails.Controls)
            {
                c.Location = new Point(xp, 3);
                c.Height = Math.Max(tabLoopDetails.ClientSize.Height - 6, 1);
                c.Width = w - 3;
                xp += w;
            }
        }

        /// <summary>
        /// occurs when the selected tab index has been changed
        /// </summary>
        private void tabPanel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The loop calculator is told when its tab becomes active or inactive; Reattach also
            // calls this directly with null arguments.
            if (tabPanel.SelectedTab == tabLoopCalc)
            {
                mLoopCalc.BecomeActive(null); // select existing site and device type
            }
            else
            {
                // Any other tab deactivates it, including when the calculator tab has been
                // removed.
                mLoopCalc.BecomeDeactive();
            }
        }

        #endregion ui events
    }
}
