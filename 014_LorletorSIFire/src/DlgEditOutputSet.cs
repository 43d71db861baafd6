/*
 * Edits one fire output set: its name, evacuation and T1/T2 flags, delay, and which device outputs
 * across the site it drives. xInit loads the set into the controls under mIgnore. It then builds
 * the allocation lists from every panel, loop and device output that no other set already uses.
 * Each control change, and the OK button, copies the control values back into Settings. OK also
 * replaces the set's device list with the allocated entries, so Settings is changed before the
 * dialog's result is known.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Lorletor.Panels.FireAll;
using Lorletor.SI.Config;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.SI.Fire
{
    public partial class DlgEditOutputSet : Form
    {
        public SISettings.FireOutputSet       Settings       { get; set; }
        public SISettings.FireOutputSets      OutputSets     { get; set; }
        public SISettings.FireSite            SiteSettings   { get; set; }
        /// <summary>
        /// True while xInit writes the controls, so setting_Changed does not copy partly loaded
        /// values back into Settings.
        /// </summary>
        private bool                          mIgnore        = false;


        public DlgEditOutputSet(SISettings.FireOutputSet settings, SISettings.FireOutputSets outputSets, SISettings.FireSite siteSettings)
        { 
            Settings            = settings;
            OutputSets          = outputSets;
            SiteSettings        = siteSettings;
            InitializeComponent();
            // The name length is capped at the DF6000's zone text length.
            txtName.MaxLength   = new DF6000().MaxZoneTextLength;
            xInit();
            xDoDisables();
            chkT1T2Dep.Text     = Translations.Format(chkT1T2Dep.Text);
            chkExcludeEvac.Text = Translations.Format(chkExcludeEvac.Text);
        }


        private void xDoDisables()
        {
        }


        private void xInit()
        {
            try
            {
                mIgnore                 = true;

                txtName.Text            = Settings.Name;
                chkExcludeEvac.Checked  = Settings.OutputMode.ExcludeFromEvac;
                chkT1T2Dep.Checked      = Settings.OutputMode.T1T2Dependent;
                // The delay control allows 0 to 15, so a stored delay outside that range makes
                // this assignment throw.
                numDelay.Value          = Settings.OutputStageMode.Delay;
                
                var                     cae     = new System.Collections.Generic.List<SISettings.AllocatedEntry>();
                var                     ava     = new System.Collections.Generic.List<SISettings.AllocatedEntry>();

                foreach (SISettings.FirePanel p in SiteSettings.EnumerateFirePanels(true))
                {
                    foreach (SISettings.FireLoop l in p.EnumerateFireLoops(true))
                    {
                        foreach (SISettings.FireDevice d in l.EnumerateFireDevices(true))
                        {
                            if (d.Outputs != null)
                            {
                                // Outputs are listed in output-number order within each device.
                                // Each entry carries the panel address, loop, device address and
                                // output number, with zone 0.
                                foreach (SISettings.FireOutput dt in d.Outputs.OrderBy(r => r.Number))
                                {
                                    SISettings.AllocatedEntry       ae  =  new SISettings.AllocatedEntry(p.Address, l.Number, 0, d.Address, dt.Number);
                                    // An output is left out when any set in OutputSets already
                                    // holds it. While this set's ID is valid, sets with the same
                                    // ID are skipped in that check, so this set's own outputs stay
                                    // listed.
                                    if (!OutputSets.Sets.Any(r => (!Settings.LEGACYIGNOREDIsIDValid ||!r.IsSameID(Settings)) && r.Devices.Any(d1 => d1.Equals(ae))))
                                    {
                                        ae.Description   = string.Format(Translations.Format(Properties.Resources.PanelLoopAddressOutputText), ae.Panel, p.Text, ae.Loop, ae.Address, d.Text, dt.Number);
                                        // Outputs this set already drives start allocated; every
                                        // listed output is also added to the available list.
                                        if (Settings.Devices.Any(r => r.Equals(ae)))
                                        {
                                            cae.Add(ae);
                                        }
                                        ava.Add(ae);
                                    }
                                }
                            }
                        }
                    }
                }
                // An unnamed set gets a default number one past the current set count; with three
                // sets it is numbered 4.
                if (string.IsNullOrEmpty(Settings.Name))
                {
                    txtName.Text   = string.Format(Properties.Resources.OutputNumber,OutputSets.Sets.Count+1);
                }

                ucAllocationList.Init(int.MaxValue, ava.Select(r => (object)r).ToList(), cae.Select(r => (object)r).ToList(), Properties.Resources.OutputDevices);
            }
            finally
            {
                mIgnore = false;
            }
        }
        #region Button Events
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Copies the controls into Settings first, which works because mIgnore is false here.
            // The device list is replaced even when the name check below keeps the dialog open.
            setting_Changed(null, null);
            Settings.Devices.Clear();
            Settings.Devices.AddRange(ucAllocationList.Allocated.Select(r => (SISettings.AllocatedEntry)r));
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
        /// <summary>
        /// Called by every control's change event and by OK. It writes all four values together,
        /// truncating the decimal delay to int.
        /// </summary>
        private void setting_Changed(object             sender, EventArgs        e)
        {
            if (mIgnore) return;
            Settings.Name                       = txtName.Text;
            Settings.OutputMode.ExcludeFromEvac = chkExcludeEvac.Checked;
            Settings.OutputMode.T1T2Dependent   = chkT1T2Dep.Checked;
            Settings.OutputStageMode.Delay      = (int)numDelay.Value;
            xDoDisables();
        }
        #endregion

       
      
   
    }
}
