/*
 * Lets the user copy one fire device's inputs, outputs or both onto other devices of the same
 * panel. The constructor ticks each checkbox only when the source device has entries of that kind,
 * then fills the allocation list with every other device on the panel whose input and output
 * counts both match. xDoDisables is rerun after each checkbox or allocation change. OK maps the
 * allocated entries back to live loop and device objects and hands them to
 * DlgApplyDeviceSettings.sPerformCopy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Lorletor.SI.Config;
using Lorletor.SI.Common;

namespace Lorletor.SI.Fire
{
    public partial class DlgCopyInputsOutputs : Form
    {
        public SISettings.FireSite Site { get; set; }
        public SISettings.FirePanel Panel { get; set; }
        public SISettings.FireDevice Device { get; set; }

        //=================================================================

        public DlgCopyInputsOutputs(SISettings.FireSite site, SISettings.FirePanel panel, SISettings.FireDevice device)
        {
            Site = site;
            Panel = panel;
            Device = device;

            InitializeComponent();

            // The designer leaves both boxes checked; these lines clear the box for a null or
            // empty list, and xDoDisables then greys it out.
            chkInputs.Checked = (Device.Inputs != null) && (Device.Inputs.Count > 0);
            chkOutputs.Checked = (Device.Outputs != null) && (Device.Outputs.Count > 0);

            xFindDevices();
        }

        //-----------------------------------------------------------------

        private void xDoDisables()
        {
            chkInputs.Enabled = (Device.Inputs != null) && (Device.Inputs.Count > 0);
            chkOutputs.Enabled = (Device.Outputs != null) && (Device.Outputs.Count > 0);
            // OK needs at least one kind ticked and at least one device allocated.
            btnOK.Enabled = (chkInputs.Checked || chkOutputs.Checked) && (ucAllocationList.AllocatedCount > 0);
        }

        //-----------------------------------------------------------------

        private void xFindDevices()
        {
            List<SISettings.AllocatedEntry> results = new List<SISettings.AllocatedEntry>();

            // A null list counts as zero, so a device with null Inputs matches one with an empty
            // list.
            int inpCount = Device.Inputs == null ? 0 : Device.Inputs.Count;
            int outCount = Device.Outputs == null ? 0 : Device.Outputs.Count;

            foreach (SISettings.FireLoop loop in Panel.EnumerateFireLoops(true))
                foreach (SISettings.FireDevice dev in loop.EnumerateFireDevices(true))
                    if (!dev.IsSameID(Device))
                    {
                        int devInpCount = dev.Inputs == null ? 0 : dev.Inputs.Count;
                        int devOutCount = dev.Outputs == null ? 0 : dev.Outputs.Count;

                        // Both counts must match exactly: a source with 2 inputs and 0 outputs
                        // lists only devices with 2 inputs and 0 outputs.
                        if ((devInpCount == inpCount) && (devOutCount == outCount))
                            results.Add(new SISettings.AllocatedEntry()
                                {
                                    Panel = Panel.Address,
                                    Loop = loop.Number,
                                    Address = dev.Address,
                                    Description = string.Format(Properties.Resources.LoopAddressText, loop.Number, dev.Address, dev.Text ?? string.Empty)
                                });
                    }

            ucAllocationList.Init(int.MaxValue, results.OfType<object>().ToList(), new List<object>(), Properties.Resources.Devices);
            xDoDisables();
        }

        //=================================================================

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            List<SISettings.SetFireDevice> targets = new List<SISettings.SetFireDevice>();

            foreach (SISettings.AllocatedEntry entry in ucAllocationList.Allocated.OfType<SISettings.AllocatedEntry>())
            {
                // Entries store only the loop number and address, so they are looked up again; any
                // whose loop or device is not found are skipped.
                SISettings.FireLoop loop = Panel.FindLoop(entry.Loop);

                if (loop != null)
                {
                    SISettings.FireDevice device = loop.FindDevice(entry.Address);

                    if (device != null)
                        targets.Add(new SISettings.SetFireDevice()
                            {
                                Panel = Panel,
                                Loop = loop,
                                Device = device
                            });
                }
            }

            // With no resolved targets the dialog closes as OK without copying; otherwise it
            // closes only when sPerformCopy returns true.
            if ((targets.Count == 0) || DlgApplyDeviceSettings.sPerformCopy(this, Site, Device, targets,
                                                                            false, chkInputs.Checked, chkOutputs.Checked, false))
                DialogResult = DialogResult.OK;
        }

        //-----------------------------------------------------------------

        private void chk_CheckedChanged(object sender, System.EventArgs e) => xDoDisables();
        private void ucAllocationList_OnRellocation(object sender, System.EventArgs e) => xDoDisables();
    }
}
