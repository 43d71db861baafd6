using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lorletor.SI.Config;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// Offers the zones of a panel that are still free, numbered as the site shows them (zone base
    /// address + zone - 1), and lets the user pick one or, in multi-select mode, several and
    /// rename them. Zones that already carry a name elsewhere on the site offer that name.
    /// </summary>
    public partial class DlgSelectZone : Form
    {
        /// <summary>
        /// A zone picked in the dialog: its number on the panel (RealZone) and the name chosen.
        /// </summary>
        public class SelectedZone
        {
            public readonly int RealZone;
            public string Text;

            public SelectedZone(int realZone, string text)
            {
                RealZone = realZone;
                Text = text;
            }
        }

        private readonly int mZoneBaseAddress;
        private readonly int mMaxZones;
        private readonly bool mMultiSelect;
        private readonly Dictionary<int, string> mExisting = new Dictionary<int, string>();
        private readonly HashSet<int> mTaken = new HashSet<int>();
        private bool mIgnore;

        public DlgSelectZone(string zoneName, string zonesName, Image icon, int zoneBaseAddress, int maxZones, bool multiSelect)
        {
            mZoneBaseAddress = zoneBaseAddress;
            mMaxZones = maxZones;
            mMultiSelect = multiSelect;

            InitializeComponent();

            Text = zonesName;
            grpZones.Text = zonesName;
            colNumber.Text = zoneName;
            pbIcon.Image = icon;
            lvZones.CheckBoxes = multiSelect;
            lvZones.MultiSelect = false;
        }

        /// <summary>
        /// The zones picked: the checked ones in multi-select mode, else the selected one.
        /// </summary>
        public IEnumerable<SelectedZone> SelectedZones
        {
            get
            {
                List<SelectedZone> zones = new List<SelectedZone>();
                foreach (ListViewItem item in lvZones.Items)
                {
                    if (mMultiSelect ? item.Checked : item.Selected)
                        zones.Add((SelectedZone)item.Tag);
                }
                return zones;
            }
        }

        /// <summary>
        /// A zone named elsewhere on the site, by its combined number. Call before
        /// InitBuildAvailableZones.
        /// </summary>
        public void InitAddExistingCombinedZone(int combinedZone, string text)
        {
            mExisting[combinedZone] = text;
        }

        /// <summary>
        /// A panel zone number that is already in use and must not be offered.
        /// </summary>
        public void InitAddTakenZone(int zone)
        {
            mTaken.Add(zone);
        }

        /// <summary>
        /// Lists zones 1 to the panel's maximum that are not taken.
        /// </summary>
        public void InitBuildAvailableZones()
        {
            lvZones.BeginUpdate();
            try
            {
                lvZones.Items.Clear();
                for (int zone = 1; zone <= mMaxZones; zone++)
                {
                    if (mTaken.Contains(zone))
                        continue;

                    int combined = SISettings.FirePanel.sCalculateZone(mZoneBaseAddress, zone);
                    string text;
                    if (!mExisting.TryGetValue(combined, out text))
                        text = string.Format(Properties.Resources.ZoneNumber, combined);

                    ListViewItem item = new ListViewItem(new string[] { combined.ToString(), text });
                    item.Tag = new SelectedZone(zone, text);
                    lvZones.Items.Add(item);
                }
            }
            finally
            {
                lvZones.EndUpdate();
            }

            if (lvZones.Items.Count > 0)
                lvZones.Items[0].Selected = true;
            xDoDisables();
        }

        private void xDoDisables()
        {
            txtText.Enabled = lvZones.SelectedItems.Count > 0;
        }

        private void lvZones_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Showing the selected zone's name must not write it back.
                mIgnore = true;
                txtText.Text = lvZones.SelectedItems.Count > 0 ? ((SelectedZone)lvZones.SelectedItems[0].Tag).Text : string.Empty;
            }
            finally
            {
                mIgnore = false;
            }
            xDoDisables();
        }

        private void txtText_TextChanged(object sender, EventArgs e)
        {
            if (mIgnore || lvZones.SelectedItems.Count == 0)
                return;

            ListViewItem item = lvZones.SelectedItems[0];
            ((SelectedZone)item.Tag).Text = txtText.Text;
            item.SubItems[1].Text = txtText.Text;
            // Naming a zone in multi-select mode picks it as well.
            if (mMultiSelect)
                item.Checked = true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
}
