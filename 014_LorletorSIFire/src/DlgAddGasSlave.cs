using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SlaveDevice = Lorletor.Devices.Fire.GasReleasePanel.SlaveDevice;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// Adds one slave unit to a gas release panel: its type, from the slaves the panel can have,
    /// and its address. Device and Address are read after OK.
    /// </summary>
    public partial class DlgAddGasSlave : Form
    {
        /// <summary>
        /// The slave type chosen, or null when no type was offered.
        /// </summary>
        public SlaveDevice Device
        {
            get { return cboType.SelectedItem == null ? null : ((Utils.XML.Option)cboType.SelectedItem).Value as SlaveDevice; }
        }

        public int Address
        {
            get { return (int)numAddress.Value; }
        }

        public DlgAddGasSlave(IEnumerable<SlaveDevice> slaves)
        {
            InitializeComponent();

            foreach (SlaveDevice slave in slaves)
                cboType.Items.Add(new Utils.XML.Option(slave, slave.DeviceTypeName));
            if (cboType.Items.Count > 0)
                cboType.SelectedIndex = 0;
            btnOK.Enabled = cboType.Items.Count > 0;
        }

        private void cboType_SelectedIndexChanged(object sender, EventArgs e)
        {
            pbDevice.Image = Device == null ? null : Device.DeviceImage64;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
}
