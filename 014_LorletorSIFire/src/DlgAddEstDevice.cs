using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lorletor.Devices.Common;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// Picks one device type to add to a loop's estimated devices, from the types the panel
    /// supports. Selected is the device chosen, read after OK.
    /// </summary>
    public partial class DlgAddEstDevice : Form
    {
        public Device Selected
        {
            get { return lvDevices.SelectedItems.Count > 0 ? lvDevices.SelectedItems[0].Tag as Device : null; }
        }

        public DlgAddEstDevice(List<Device> devices)
        {
            InitializeComponent();

            // The list is shown by type name; the image list index matches the item's index.
            foreach (Device device in devices)
            {
                ilDevices.Images.Add(device.DeviceImage32);
                ListViewItem item = new ListViewItem(device.DeviceTypeName, ilDevices.Images.Count - 1);
                item.Tag = device;
                lvDevices.Items.Add(item);
            }

            if (lvDevices.Items.Count > 0)
                lvDevices.Items[0].Selected = true;
            xDoDisables();
        }

        private void xDoDisables()
        {
            btnOK.Enabled = lvDevices.SelectedItems.Count > 0;
        }

        private void lvDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            xDoDisables();
        }

        private void lvDevices_DoubleClick(object sender, EventArgs e)
        {
            if (Selected != null)
                DialogResult = DialogResult.OK;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
}
