/*
 * A dialog for choosing the zones or zone groups allocated to a target, in one of two modes:
 * automatic zone-group mode lists individual zones, and manual mode fills the list by zone groups.
 * The constructor picks the starting mode from the panel settings and the target's history,
 * expands packed zone groups into zones when it opens in auto mode, and fills the shared
 * ucAllocList. mode_CheckedChanged refills that list when the mode changes. mIgnore suppresses the
 * handler while the code itself sets the radio buttons. RawAllocated and EnableAutoZGs expose the
 * list contents and the chosen mode.
 */
using System.Windows.Forms;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using System.Collections.Generic;
using System.Linq;
using Lorletor.Panels.Common;
using Lorletor.Utils.XML;
using System;
using Panel = Lorletor.Panels.Common.Panel;

namespace Lorletor.SI.Fire
{
    public partial class DlgZoneAllocationFlex : Form
    {
        readonly SISettings.FireSite mSiteSettings;
        readonly SISettings.FirePanel mPanelSettings;
        readonly Panel mPanel;
        readonly int mMaxAllocationPerZG;
        readonly int mMaxAllocationManual;
        readonly int mStartZoneGroup;
        readonly int mLastZoneGroup;
        /// <summary>
        /// The selection as passed in, copied before unpacking; it stays empty unless the dialog
        /// opened in auto mode with packed groups, and btViewZoneGroups_Click displays it.
        /// </summary>
        readonly SISettings.AllocatedEntry[] mOrigPackedSelected;
        bool mAutoZGMode;
        /// <summary>
        /// True while code sets the radio buttons, so mode_CheckedChanged does not treat the change
        /// as a user switch.
        /// </summary>
        bool mIgnore;

        /// <summary>
        /// Constructor
        /// </summary>
        public DlgZoneAllocationFlex(SISettings.FireSite siteSettings, SISettings.FirePanel panelSettings, Panel panel
            , SISettings.IRequireAutoZGBuild target, int maxAllocationPerZG, int maxAllocationManual, int startZG, int lastZG
            , IEnumerable<SISettings.AllocatedEntry> selected)
        {
            bool isAutoZGsPrev = panelSettings.IsAutomaticZoneGroupMode(siteSettings, panel);

            mSiteSettings = siteSettings;
            mPanelSettings = panelSettings;
            mPanel = panel;
            // Auto mode needs both the target and the panel to use automatic zone groups.
            mAutoZGMode = target.IsUsingAutomaticZoneGroups && isAutoZGsPrev;
            mMaxAllocationPerZG = maxAllocationPerZG;
            mMaxAllocationManual = maxAllocationManual;
            mStartZoneGroup = startZG;
            mLastZoneGroup = lastZG;
            mOrigPackedSelected = new SISettings.AllocatedEntry[] { };
            InitializeComponent();
            radAutoZGMode.Visible = isAutoZGsPrev;
            radManualZGsMode.Visible = isAutoZGsPrev;
            // This applies only when the mode radios are visible, the target is not in auto mode
            // and has nothing allocated; the user's last explicit choice wins over the default.
            if (isAutoZGsPrev && !mAutoZGMode && target.Allocated.Count == 0)
            {
                if (target.HasUserChosenAutoZGMode)
                {
                    mAutoZGMode = target.LastChosenZGWasAutoZGMode;
                }
                else
                {
                    mAutoZGMode = true; // by default, go to auto mode when no allocation has been made
                }
            }
            try
            {
                // Setting Checked raises radAutoZGMode.CheckedChanged, so this must come first.
                mIgnore = true;
                radAutoZGMode.Checked = mAutoZGMode;
                radManualZGsMode.Checked = !mAutoZGMode;
                // Opening in manual mode on a target whose automatic groups are unpacked discards
                // the incoming selection.
                if (!mAutoZGMode && target.IsUsingAutomaticZoneGroups && target.AreAutomaticZoneGroupsUnpacked)
                {
                    selected = new SISettings.AllocatedEntry[] { };
                }
                // Keeps a copy of the packed entries, then expands them so the auto-mode list
                // holds zones.
                if (mAutoZGMode && !target.AreAutomaticZoneGroupsUnpacked)
                {
                    mOrigPackedSelected = SettingsCollection.sCopyRange(selected).ToArray();
                    selected = mPanelSettings.UnpackZoneGroupsToZones(selected);
                }
                xFill(selected);
                xDoDisables();
            }
            finally
            {
                mIgnore = false;
            }
        }

        public List<SISettings.AllocatedEntry> RawAllocated
        {
            get
            {
                // Items that are not AllocatedEntry become null through the as cast.
                return ucAllocList.Allocated.Select(r => r as SISettings.AllocatedEntry).ToList();
            }
        }

        public bool EnableAutoZGs
        {
            get
            {
                return radAutoZGMode.Checked;
            }
            set
            {
                // Runs through mode_CheckedChanged with mIgnore false, so setting this can refill
                // the list or show the reset confirmation just like a user click.
                radManualZGsMode.Checked = !value;
                radAutoZGMode.Checked = value;
            }
        }

        /// <summary>
        /// Fills the allocation list for the current zone group mode.
        /// </summary>
        /// <param name="selected"></param>
        private void xFill(IEnumerable<SISettings.AllocatedEntry> selected)
        {
            if (mAutoZGMode)
            {
                xFillForAutoZGs(selected);
            }
            else
            {
                xFillForManualZGs(selected);
            }
        }

        private void xFillForManualZGs(IEnumerable<SISettings.AllocatedEntry> selected)
        {
            // With the panel in auto mode its automatic range is passed along; otherwise 0 and 0
            // are passed for that range.
            if (mPanelSettings.IsAutomaticZoneGroupMode(mSiteSettings, mPanel))
            {
                DlgAllocationList.sFillByZoneGroups(ucAllocList, mMaxAllocationManual, mStartZoneGroup, mLastZoneGroup
                    , mPanelSettings.AutomaticZoneGroupsStart, mPanelSettings.AutomaticZoneGroupsEnd, selected, true);
            }
            else
            {
                DlgAllocationList.sFillByZoneGroups(ucAllocList, mMaxAllocationManual, mStartZoneGroup, mLastZoneGroup
                    , 0, 0, selected, true);
            }
        }

        private void xFillForAutoZGs(IEnumerable<SISettings.AllocatedEntry> selected)
        {
            // Example: manual limit 4 and 8 per group gives 32; with 0 per group the product is 0
            // and Math.Max keeps 4.
            int maxAllocation = Math.Max(mMaxAllocationManual, mMaxAllocationManual * mMaxAllocationPerZG);
            // This call receives selected before a null value is replaced with an empty array.
            IEnumerable<SISettings.AllocatedEntry> available = UCZoneGroups.sCalculateAvailable(mSiteSettings, selected, null);
            if (selected == null)
            {
                selected = new SISettings.AllocatedEntry[] { };
            }
            List<SISettings.AllocatedEntry> allocatedToAdd = new List<SISettings.AllocatedEntry>();
            foreach (SISettings.AllocatedEntry ae in selected)
            {
                // Uses the matching instance from available so the list item is that entry;
                // entries with no match are kept as they are.
                allocatedToAdd.Add(available.FirstOrDefault(r => r.Equals(ae)) ?? ae);
            }
            ucAllocList.Init(maxAllocation, available.Select(r => r as object).ToList()
                , allocatedToAdd.Select(r => r as object).ToList(), Properties.Resources.Zone);
        }

        private void xDoDisables()
        {
            // Shown only in debug mode and enabled only in auto mode.
            btViewZoneGroups.Visible = Lorletor.SI.Common.Defines.AppConfig.DebugMode;
            btViewZoneGroups.Enabled = radAutoZGMode.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void mode_CheckedChanged(object sender, EventArgs e)
        {
            if (mIgnore)
                return;
            // Only radAutoZGMode is wired to this handler, and it fires on both check and uncheck;
            // comparing with mAutoZGMode acts once per real change.
            if (radAutoZGMode.Checked != mAutoZGMode)
            {
                IEnumerable<SISettings.AllocatedEntry> selected;

                if (radAutoZGMode.Checked == false)
                {
                    // if switching from auto to manual ZGs, refuse unless nothing allocated, or confirmed
                    if (ucAllocList.AllocatedCount > 0)
                    {
                        if (MessageBox.Show(this, Properties.Resources.AllocationResetIfChangedMsg,
                                Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
                            == DialogResult.Cancel)
                        {
                            try
                            {
                                mIgnore = true;
                                // On Cancel the radios return to the current mode without
                                // re-entering this handler.
                                radAutoZGMode.Checked = mAutoZGMode;
                                radManualZGsMode.Checked = !mAutoZGMode;
                            }
                            finally
                            {
                                mIgnore = false;
                            }
                            return;
                        }
                    }
                    // A null selection refills the list with nothing allocated, so the previous
                    // allocation is dropped.
                    selected = null;
                }
                else
                {
                    // in switching from manual to auto modes, convert anything allocated first
                    selected = mPanelSettings.UnpackZoneGroupsToZones(RawAllocated);
                }
                // Must be updated before xFill, which branches on it.
                mAutoZGMode = radAutoZGMode.Checked;
                xFill(selected);
                xDoDisables();
            }
        }

        private void btViewZoneGroups_Click(object sender, EventArgs e)
        {
            try
            {
                mIgnore = true;
                // Switches to manual mode to show the original packed selection; OK is disabled so
                // this view cannot be confirmed.
                radAutoZGMode.Checked = false;
                radManualZGsMode.Checked = true;
                mAutoZGMode = radAutoZGMode.Checked;
                btnOK.Enabled = false;
                xFill(mOrigPackedSelected);
                xDoDisables();
            }
            finally
            {
                mIgnore = false;
            }
        }
    }
}
