/*
 * Shows one relay output's four UL flags as check boxes, and setting_Changed copies all four back
 * to the settings object on any change.
 */
using System.Windows.Forms;
using Lorletor.SI.Config;

namespace Lorletor.SI.Fire
{
    public partial class UCPanelRelay : UserControl
    {
        private bool mIgnore;

        private readonly SISettings.FirePanelOutput mSettings;

        public UCPanelRelay(SISettings.FirePanelOutput settings)
        {
            mSettings = settings;
            InitializeComponent();
            grpOutput.Text = mSettings.ToString();

            try
            {
                // Assigning Checked raises CheckedChanged, and the flag keeps those events from
                // writing back during loading; finally resets it even if a read throws.
                mIgnore = true;
                chkSilence.Checked = mSettings.ULSilence;
                chkFire.Checked = mSettings.ULFire;
                chkSupervisory.Checked = mSettings.ULSupervisory;
                chkTrouble.Checked = mSettings.ULTrouble;
            }
            finally { mIgnore = false; }
        }

        private void setting_Changed(object sender, System.EventArgs e)
        {
            if (mIgnore)
                return;
            // All four flags are written together, so the handler does not need to know which box
            // changed.
            mSettings.ULSilence = chkSilence.Checked;
            mSettings.ULFire = chkFire.Checked;
            mSettings.ULSupervisory = chkSupervisory.Checked;
            mSettings.ULTrouble = chkTrouble.Checked;
        }
    }
}
