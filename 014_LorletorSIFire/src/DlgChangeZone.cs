/*
 * Lets the user move the devices of one fire loop between two of its zones. The constructor fills
 * a source combo and a destination combo with the same zone options. xRefreshAlloc then builds the
 * allocation control's lists from the loop's devices: devices already in the destination zone
 * start allocated, and devices in the source zone start available. Each reallocation the control
 * reports is written straight back to the devices' zone numbers, and changing either combo
 * rebuilds the lists. The mIgnore flag stops refreshes from running while the combos are being
 * filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lorletor.Panels.FireAll;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.Utils;
using Lorletor.Utils.XML;


namespace Lorletor.SI.Fire
{
    public partial class DlgChangeZone : Form
    {
        public SISettings.FireSite        SiteSettings   { get; private set; }
        public SISettings.FirePanel       PanelSettings  { get; private set; }
        public SISettings.FireLoop        LoopSettings   { get; private set; }
        public Unit                       Unit           { get; private set; }
        /// <summary>
        /// Set while the constructor fills the combos, so the SelectedIndexChanged handlers this
        /// triggers return from xRefreshAlloc without building lists for a half-filled selection.
        /// </summary>
        private bool                      mIgnore        = false;


        public DlgChangeZone(Unit unit, SISettings.FireSite siteSettings, SISettings.FirePanel panelSettings, SISettings.FireLoop loopSettings, int defaultZoneNumber)
        {
            Unit            = unit;
            SiteSettings    = siteSettings;
            PanelSettings   = panelSettings;
            LoopSettings    = loopSettings;

            InitializeComponent();

            try
            {
                mIgnore = true;
                int defaultSourceIdx = -1;

                // Only zones the panel can resolve get an option. The same Option instance goes
                // into both combos, which lets xRefreshAlloc detect an identical choice by
                // reference.
                foreach (var lz in LoopSettings.EnumerateFireLoopZone(true))
                { 
                    SISettings.FireZone     z = PanelSettings.FindZone(lz.Number);
                    if (z != null)
                    {
                        Option option = new Option(z, string.Format(Properties.Resources.ZoneNumberText, PanelSettings.CalculateZone(z.Number), z.Text));
                        cboDestZone.Items.Add(option);
                        int idx = cboSourceZone.Items.Add(option);
                        // Remembers the source index of the caller's zone; if that zone is not on
                        // this loop, the first entry is selected instead.
                        if (z.Number == defaultZoneNumber) defaultSourceIdx = idx;
                    }
                }
                if (cboSourceZone.Items.Count > 0)
                {
                    cboSourceZone.SelectedIndex = (defaultSourceIdx != -1) ? defaultSourceIdx : 0;
                }
                if (cboDestZone.Items.Count > 0)
                {
                    cboDestZone.SelectedIndex = 0;
                }
            }
            finally
            {
                mIgnore = false;
            }
            // With mIgnore cleared, one explicit refresh builds the lists for the initial
            // selections, because the handlers skipped that work during filling.
            xDisplayManagedWarning(false);
            xRefreshAlloc();
        }

       
        private void xRefreshAlloc()
        {
            if (mIgnore) return;

            List<SISettings.AllocatedEntry> allocated = new List<SISettings.AllocatedEntry>();
            List<SISettings.AllocatedEntry> available = new List<SISettings.AllocatedEntry>();
            List<SISettings.AllocatedEntry> managed   = new List<SISettings.AllocatedEntry>();
            // If either combo is empty, all three lists stay empty and the control is initialised
            // with nothing to move.
            if (cboSourceZone.SelectedItem != null && cboDestZone.SelectedItem != null)
            {
                SISettings.FireZone     sourceZone    = (cboSourceZone.SelectedItem as Option).Value as SISettings.FireZone;
                SISettings.FireZone     destZone      = (cboDestZone.SelectedItem as Option).Value as SISettings.FireZone;

                foreach (SISettings.FireDevice dv in LoopSettings.EnumerateFireDevices(true))
                { 
                    // Zone is passed as 0, so entries are told apart by panel address, loop number
                    // and device address; the zone comes from the device itself.
                    SISettings.AllocatedEntry       ae =  new SISettings.AllocatedEntry(PanelSettings.Address, LoopSettings.Number, 0, dv.Address);
                    bool managedInGridMap = false;

                    // A device counts as managed only when the site grid map is enabled and some
                    // input set refers to its panel, loop and address. Such entries are marked in
                    // their text and drive the warning label.
                    if (SiteSettings.GridMap.Enabled && SiteSettings.InputSets.FindSetForDevice(ae.Panel, ae.Loop, ae.Address) != null)
                    {
                        managedInGridMap = true;
                    }
                    ae.Description = string.Format(Properties.Resources.AddressNumberText, ae.Address, dv.Text);
                    if (managedInGridMap)
                    {
                        ae.Description = string.Format(Properties.Resources.TextManaged, ae.Description);
                    }
                    // Devices in the destination zone go into both lists, so they start allocated;
                    // devices in the source zone are only available. When source and destination
                    // are the same zone, this branch takes every match and the else branch adds
                    // nothing.
                    if (destZone.Number == dv.ZoneNumber)
                    {
                        allocated.Add(ae);
                        available.Add(ae);
                        if (managedInGridMap)
                        {
                            managed.Add(ae);
                        }

                    }
                    else if (sourceZone.Number == dv.ZoneNumber)
                    {
                        available.Add(ae);
                        if (managedInGridMap)
                        {
                            managed.Add(ae);
                        }
                    }
                }
            }
            // Reverse mode means both combos hold the same option. Each available entry is then
            // duplicated with Panel raised by 65535, so no allocated entry shares the copy's
            // address; an entry on panel 1, for example, gets a copy on panel 65536 with the same
            // text.
            bool reverseMode = cboSourceZone.SelectedItem == cboDestZone.SelectedItem;
            if (reverseMode && (allocated.Count > 0) && (available.Count == allocated.Count))
            {
                foreach (SISettings.AllocatedEntry ae in allocated)
                {                
                    SISettings.AllocatedEntry ae2 =  new SISettings.AllocatedEntry(ae.Panel + 65535, ae.Loop, ae.Zone, ae.Address, ae.AddressSub);
                    ae2.Description = ae.Description;
                    available.Add(ae2);
                }
            }
            ucAllocationList.Init(int.MaxValue, available.Select(r => (object)r).ToList(), allocated.Select(r => (object)r).ToList(), managed.Select(r => (object)r).ToList(), Properties.Resources.Devices);
            // Moving entries is only allowed when the two zones differ.
            ucAllocationList.EnableButtons = !reverseMode;
            xDisplayManagedWarning(managed.Count > 0);
        }


        private void xDisplayManagedWarning(bool showWarning)
        {
            if (showWarning)
            {
                lblErrorMsg.Visible = true;
                lblErrorMsg.Text = Properties.Resources.GridMapSomeManagedSettings;
            }
            else
            {
                lblErrorMsg.Visible = false;
            }
        }



        private void cboSourceZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            xRefreshAlloc();
        }

        private void cboDestZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            xRefreshAlloc();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Rewrites device zones at each reallocation rather than at OK. Every available entry
        /// whose device the loop can find is set to the destination zone if an allocated entry has
        /// the same panel, loop and address, and to the source zone otherwise. A device moved back
        /// out of the allocated list therefore returns to the source zone.
        /// </summary>
        private void ucAllocationList_OnRellocation(object sender, EventArgs e)
        {
            if (cboSourceZone.SelectedItem != null && cboDestZone.SelectedItem != null)
            {
                SISettings.FireZone         oldZone      = (cboSourceZone.SelectedItem as Option).Value as SISettings.FireZone;
                SISettings.FireZone         newZone      = (cboDestZone.SelectedItem as Option).Value as SISettings.FireZone;
                List<SISettings.AllocatedEntry> allocated = ucAllocationList.Allocated.Select(r => (SISettings.AllocatedEntry)r).ToList();

                foreach (SISettings.AllocatedEntry ae  in ucAllocationList.Available)
                {
                    SISettings.FireDevice       device      =  LoopSettings.FindDevice(ae.Address);
                    if (device != null)
                    {
                        if (allocated.Any(r => r.IsSameAddress(ae.Panel, ae.Loop, ae.Address)) )
                        {
                            device.ZoneNumber = newZone.Number;
                        }
                        else
                        {
                            device.ZoneNumber  = oldZone.Number;
                        }
                    }
                }
            }
        }
    }
}
