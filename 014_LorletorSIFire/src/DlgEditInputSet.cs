using System;
using System.Linq;
using System.Windows.Forms;
using Lorletor.Panels.FireAll;
using Lorletor.SI.Config;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// Edits one grid map input set, as DlgEditOutputSet does for output sets: its name, the
    /// combined zone its devices are put on, whether the set names that zone, the input mode
    /// given to every input of the set, and the devices with inputs that belong to it.
    /// </summary>
    public partial class DlgEditInputSet : Form
    {
        public SISettings.FireInputSet        Settings       { get; set; }
        public SISettings.FireInputSets       InputSets      { get; set; }
        public SISettings.FireSite            SiteSettings   { get; set; }
        private bool                          mIgnore        = false;


        public DlgEditInputSet(SISettings.FireInputSet settings, SISettings.FireInputSets inputSets, SISettings.FireSite siteSettings)
        {
            Settings            = settings;
            InputSets           = inputSets;
            SiteSettings        = siteSettings;
            InitializeComponent();
            // The name becomes the zone's text, so it is limited to the zone text length of DF6000.
            txtName.MaxLength   = new DF6000().MaxZoneTextLength;
            numZone.Maximum     = SISettings.FireDevice.MAX_ZONEADDRESS;
            xInit();
        }


        private void xInit()
        {
            try
            {
                // Filling the controls raises setting_Changed; nothing is written back until all
                // of them hold the stored values.
                mIgnore                 = true;

                txtName.Text            = Settings.Name;
                // A set not yet given a zone (INVALID_ZONE) shows the lowest zone.
                numZone.Value           = Math.Max(numZone.Minimum, Math.Min(numZone.Maximum, Settings.ZoneNumber));
                chkSetZoneName.Checked  = Settings.SetZoneName;
                chkDayNight.Checked     = Settings.InputMode.DayNight;
                chkNonLatching.Checked  = Settings.InputMode.NonLatching;

                var                     cae     = new System.Collections.Generic.List<SISettings.AllocatedEntry>();
                var                     ava     = new System.Collections.Generic.List<SISettings.AllocatedEntry>();

                foreach (SISettings.FirePanel p in SiteSettings.EnumerateFirePanels(true))
                {
                    foreach (SISettings.FireLoop l in p.EnumerateFireLoops(true))
                    {
                        foreach (SISettings.FireDevice d in l.EnumerateFireDevices(true))
                        {
                            if (d.Inputs == null || d.Inputs.Count == 0)
                                continue;

                            SISettings.AllocatedEntry       ae  =  new SISettings.AllocatedEntry(p.Address, l.Number, 0, d.Address);
                            // A device is listed only if no other set holds it.
                            if (!InputSets.Sets.Any(r => (!Settings.LEGACYIGNOREDIsIDValid || !r.IsSameID(Settings)) && r.Devices.Any(d1 => d1.Equals(ae))))
                            {
                                ae.Description   = string.Format(Translations.Format(Properties.Resources.PanelLoopAddressText), ae.Panel, p.Text, ae.Loop, ae.Address, d.Text);
                                // Devices already in this set start allocated. Every listed
                                // device also goes into available.
                                if (Settings.Devices.Any(r => r.Equals(ae)))
                                {
                                    cae.Add(ae);
                                }
                                ava.Add(ae);
                            }
                        }
                    }
                }
                if (string.IsNullOrEmpty(Settings.Name))
                {
                    // Shown only; Settings.Name stays empty until setting_Changed runs. With 3
                    // existing sets it is numbered 4.
                    txtName.Text   = string.Format(Properties.Resources.InputNumber, InputSets.Sets.Count + 1);
                }

                ucAllocationList.Init(int.MaxValue, ava.Select(r => (object)r).ToList(), cae.Select(r => (object)r).ToList(), Properties.Resources.Devices);
            }
            finally
            {
                mIgnore = false;
            }
        }
        #region Button Events
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Copies the controls into Settings before validating.
            setting_Changed(null, null);
            Settings.Devices.Clear();
            Settings.Devices.AddRange(ucAllocationList.Allocated.Select(r => (SISettings.AllocatedEntry)r));
            // A name of only spaces counts as empty and keeps the dialog open.
            if (string.IsNullOrEmpty(Settings.Name.Trim()))
            {
                MessageBox.Show(this, Properties.Resources.NoNameSetMsg, Properties.Resources.GeneralError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }
        #endregion

        #region Setting Events
        private void setting_Changed(object sender, EventArgs e)
        {
            if (mIgnore) return;
            Settings.Name                   = txtName.Text;
            Settings.ZoneNumber             = (int)numZone.Value;
            Settings.SetZoneName            = chkSetZoneName.Checked;
            Settings.InputMode.DayNight     = chkDayNight.Checked;
            Settings.InputMode.NonLatching  = chkNonLatching.Checked;
        }
        #endregion
    }
}
