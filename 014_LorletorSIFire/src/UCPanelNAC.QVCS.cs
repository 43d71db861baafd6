/*
 * Shows one panel output's UL flags and cadence as check boxes and a drop-down list, and writes
 * each user change straight back to the same settings object.
 */
using System;
using Lorletor.SI.Config;
using Lorletor.Utils.XML;

namespace Lorletor.SI.Fire
{
    public partial class UCPanelNAC
    {
        public UCPanelNAC(SISettings.FirePanelOutput settings)
        {
            mSettings = settings;
            InitializeComponent();
            grpOutput.Text = mSettings.ToString();

            try
            {
                // Setting Checked and SelectedIndex here raises setting_Changed, and the flag
                // stops those events from writing half-loaded values back; finally clears it even
                // if loading throws.
                mIgnore = true;
                chkSilence.Checked = mSettings.ULSilence;
                chkFire.Checked = mSettings.ULFire;
                chkAux.Checked = mSettings.ULAux;
                chkSupervisory.Checked = mSettings.ULSupervisory;

                foreach (SISettings.FirePanelOutput.NACCADENCE c in Enum.GetValues(typeof(SISettings.FirePanelOutput.NACCADENCE)))
                {
                    int index = cboCadence.Items.Add(new Option(c, SISettings.FirePanelOutput.sToString(c)));
                    // Selects the entry whose enum value equals the stored integer cadence.
                    if (c == (SISettings.FirePanelOutput.NACCADENCE)mSettings.ULCadence)
                        cboCadence.SelectedIndex = index;
                }
            }
            finally { mIgnore = false; }
        }

        private void setting_Changed(object sender, EventArgs e)
        {
            if (mIgnore)
                return;
            mSettings.ULSilence = chkSilence.Checked;
            mSettings.ULFire = chkFire.Checked;
            mSettings.ULAux = chkAux.Checked;
            mSettings.ULSupervisory = chkSupervisory.Checked;
            mSettings.ULCadence = (int)((Option)cboCadence.SelectedItem).Value;
        }
    }
}
