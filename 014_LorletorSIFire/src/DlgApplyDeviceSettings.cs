/*
 * Copies a fire device's inputs, outputs and sounder configuration onto other devices in the same
 * site. The targets are either every device inside a chosen panel, loop, zone or the whole site,
 * or an explicit list of addresses. The constructor fills the destination combo box from the site
 * tree and preselects an entry from the selected unit. xDoDisables then keeps the controls and the
 * OK button in step with the radio buttons and check boxes, and every change handler runs it
 * again. On OK, btnOK_Click turns the choice into SetFireDevice targets, leaving out the source
 * device itself, and passes them to the static sPerformCopy, which filters out managed devices,
 * applies the copy and reports the count.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lorletor.Devices.Common;
using Lorletor.SI.Common;
using static Lorletor.SI.Config.SISettings;
using Device = Lorletor.Devices.Common.Device;
using Lorletor.SI.Fire.Properties;
using Lorletor.Utils;
using Lorletor.Utils.XML;

#endregion

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// Modal dialog that closes with OK only when at least one target device was copied to; Cancel
    /// comes from btnCancel's DialogResult.
    /// </summary>
    public class DlgApplyDeviceSettings : Form
    {
        /// <summary>
        /// Settings is the source configuration that is copied and is left out of every target
        /// list; Device supplies only the header image and type name; SelectedUnit decides which
        /// loop entry is preselected.
        /// </summary>
        public readonly FireDevice Settings;
        private readonly FirePanel PanelSettings;
        private readonly FireSite SiteSettings;
        public readonly Device Device;
        public readonly Unit SelectedUnit;

        /// <summary>
        ///     Input cannot be null
        /// </summary>
        /// <param name="parentForm"></param>
        /// <param name="siteSettings"></param>
        /// <param name="source"></param>
        /// <param name="copyTo"></param>
        /// <param name="onlySameDeviceType"></param>
        /// <param name="copyInputs"></param>
        /// <param name="copyOutputs"></param>
        /// <param name="copySounders"></param>
        /// <returns>True if at least 1 device was copied</returns>
        public static bool sPerformCopy(Form parentForm, FireSite siteSettings, FireDevice source, List<SetFireDevice> copyTo, bool onlySameDeviceType, bool copyInputs, bool copyOutputs, bool copySounders)
        {
            // Fail the copy if there are any devices that are managed sensors
            if (siteSettings.GridMap.Enabled)
            {
                // Collects targets found in the site's input or output sets, looked up by panel
                // address, loop number and device address, so they can be refused or removed
                // before anything is copied.
                List<SetFireDevice> managedDevices = new List<SetFireDevice>();

                foreach (SetFireDevice r in copyTo)
                {
                    if (siteSettings.InputSets.FindSetForDevice(r.Panel.Address, r.Loop.Number, r.Device.Address) != null ||
                        siteSettings.OutputSets.FindSetForDevice(r.Panel.Address, r.Loop.Number, r.Device.Address) != null)
                    {
                        managedDevices.Add(r);
                    }
                }

                if (managedDevices.Count > 0)
                {
                    // The message lists at most the first 10 managed devices; with 12 managed
                    // devices it shows 10 lines followed by the dots resource.
                    string tmp = Resources.CopyConfigFailToManagedMsg + Environment.NewLine + Environment.NewLine + string.Join(Environment.NewLine, managedDevices.Take(10).Select(r => string.Format(Translations.Format(Resources.PanelLoopAddressText), r.Panel.Address, r.Panel.Text, r.Loop.Number, r.Device.Address, r.Device.Text)));
                    if (managedDevices.Count > 10)
                    {
                        tmp += Environment.NewLine + Resources.Dots;
                    }
                    // When every target is managed there is nothing left to copy, so only a
                    // warning is shown and false is returned without asking.
                    if (managedDevices.Count == copyTo.Count)
                    {
                        MessageBox.Show(parentForm, tmp, Resources.GeneralError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }

                    // When only some targets are managed, the user may continue without them;
                    // Cancel aborts the whole copy.
                    DialogResult ok = MessageBox.Show(parentForm, tmp + Environment.NewLine + Environment.NewLine + Resources.CopyConfigFailConfirmMsg, Resources.GeneralWarning, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (ok == DialogResult.OK)
                    {
                        // Builds a new list without the managed entries, so the caller's list is
                        // left as it was; for example, 15 targets with 12 managed leaves 3.
                        copyTo = copyTo.Where(r => !managedDevices.Contains(r)).ToList();
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // Counts targets that pass the type filter, not properties copied; a target still
            // counts when its sounder step is skipped.
            int copies = 0;
            foreach (SetFireDevice sfd in copyTo)
            {
                // With the filter on, a target whose TypeID differs from the source's is skipped
                // and not counted.
                if (onlySameDeviceType && sfd.Device.TypeID != source.TypeID)
                {
                    continue;
                }

                // Copy the inputs
                if (copyInputs)
                {
                    sfd.Device.CopyInputsFrom(source, true, false);
                }

                // Copy the outputs
                if (copyOutputs)
                {
                    sfd.Device.CopyOutputsFrom(source, true, false);
                }
                // Copy the sounder
                if (copySounders && sfd.Device.Sounder != null)
                {
                    // The sounder is copied only onto targets that already have a Sounder; targets
                    // without one still receive inputs and outputs.
                    sfd.Device.CopySounderFrom(source, false);
                }
                copies++;
            }
            // The summary appears even for a zero count, and zero returns false so the caller
            // keeps its dialog open.
            MessageBox.Show(parentForm, string.Format(Resources.SettingsCopiedMsg, copies), Resources.CopyComplete, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return copies > 0;
        }

        /// <summary>
        /// Device, Settings and SiteSettings are dereferenced below without checks, so they must be
        /// non-null.
        /// </summary>
        public DlgApplyDeviceSettings(Unit selectedUnit, FireSite siteSettings, FirePanel panelSettings, FireDevice settings, Device device)
        {
            this.SiteSettings = siteSettings;
            this.PanelSettings = panelSettings;
            this.Settings = settings;
            this.Device = device;
            this.SelectedUnit = selectedUnit;

            this.InitializeComponent();

            this.pbDevice.Image = this.Device.DeviceImage64;
            lblText.Text = this.Settings.Text;
            lblDescription.Text = string.Format(Resources.TextSlashText, string.Format(Resources.AddressNumber, this.Settings.Address), Device.DeviceTypeName);
            // The list is built in order: the whole-site entry, then for each panel its own entry,
            // its loops, each loop's occupied zones and the panel's zones, and finally site-wide
            // zones; in each AllocatedEntry a 0 leaves that level unrestricted.
            cboDestinations.Items.Add(new Option(new AllocatedEntry(0, 0, 0, 0), Resources.AllDevicesInSite));
            // Keyed by site zone number, so each site zone is listed once, in ascending order; the
            // first panel zone that maps to a number supplies its text.
            SortedDictionary<int, FireZone> uniqueSiteZones = new SortedDictionary<int, FireZone>();
            foreach (FirePanel panel in this.SiteSettings.EnumerateFirePanels(true))
            {
                this.cboDestinations.Items.Add(new Option(new AllocatedEntry(panel.Address, 0, 0, 0), string.Format(Translations.Format(Resources.PanelNumberText), panel.Address, panel.Text)));
                foreach (FireLoop loop in panel.EnumerateFireLoops(true))
                {
                    int index = this.cboDestinations.Items.Add(new Option(new AllocatedEntry(panel.Address, loop.Number, 0, 0), string.Format(Translations.Format(Resources.PanelLoopText), panel.Address, panel.Text, loop.Number)));
                    // Preselects the loop of a selected loop unit, or the parent loop of a
                    // selected zone unit; otherwise nothing is selected.
                    if (selectedUnit is FireLoopUnit && ((FireLoopUnit)selectedUnit).Settings == loop)
                    {
                        this.cboDestinations.SelectedIndex = index;
                    }

                    if (selectedUnit is FireZoneUnit)
                    {
                        FireLoopUnit unit = ((FireZoneUnit)selectedUnit).Parent as FireLoopUnit;
                        if (unit != null && unit.Settings == loop)
                        {
                            this.cboDestinations.SelectedIndex = index;
                        }
                    }
                    foreach (FireLoopZone zone in loop.EnumerateFireLoopZone(true))
                    {
                        // Loop zones with no devices on them are left out.
                        if (loop.GetDevicesOnZone(zone.Number).ToList().Count == 0)
                        {
                            continue;
                        }

                        // The name comes from the panel zone with the same number, or is empty
                        // when there is none; the displayed number is the site zone from
                        // CalculateZone.
                        FireZone sZone = panel.FindZone(zone.Number);
                        string name = sZone == null ? string.Empty : sZone.Text;
                        this.cboDestinations.Items.Add(new Option(new AllocatedEntry(panel.Address, loop.Number, zone.Number, 0), string.Format(Translations.Format(Resources.PanelLoopZoneText), panel.Address, panel.Text, loop.Number, panel.CalculateZone(zone), name)));
                    }
                }
                foreach (FireZone zone in panel.EnumerateFireZones(true))
                {
                    // Panel zone entries store the raw zone number but display the site zone
                    // number.
                    int siteZone = panel.CalculateZone(zone);
                    if (!uniqueSiteZones.ContainsKey(siteZone))
                    {
                        uniqueSiteZones.Add(siteZone, zone);
                    }

                    this.cboDestinations.Items.Add(new Option(new AllocatedEntry(panel.Address, 0, zone.Number, 0), string.Format(Translations.Format(Resources.PanelZoneText), panel.Address, panel.Text, siteZone, zone.Text)));
                }
            }

            // Site-wide zone entries store the site zone number with panel 0; btnOK_Click converts
            // it back to each panel's raw zone.
            foreach (KeyValuePair<int, FireZone> kvp in uniqueSiteZones)
            {
                this.cboDestinations.Items.Add(new Option(new AllocatedEntry(0, 0, kvp.Key, 0), string.Format(Resources.ZoneNumberText, kvp.Key, kvp.Value.Text)));
            }

            // Set the defaults
            chkSounder.Checked = this.Settings.Sounder != null;
            chkInputs.Checked = this.Settings.Inputs.Count > 0;
            chkOutputs.Checked = this.Settings.Outputs.Count > 0;
            // The "all within" mode starts checked only when an entry was preselected above;
            // otherwise the explicit list starts empty and OK stays disabled until Modify adds
            // devices.
            radAllWithin.Checked = this.cboDestinations.SelectedItem != null;
            radSelected.Checked = this.cboDestinations.SelectedItem == null;
            chkOnlySameType.Checked = true;
            // Runs after the defaults so the enabled states match the initial check marks.
            this.xDoDisables();

            // Translate the columns
            colPanel.Text = Translations.Format(colPanel.Text);
        }

        #region Form Handling

        /// <summary>
        /// Recomputes enabled states from the current control values; it runs after construction,
        /// after every change event and after the list is edited.
        /// </summary>
        private void xDoDisables()
        {
            // Options for parts the source lacks stay disabled, and the constructor defaults also
            // leave them unchecked.
            this.chkSounder.Enabled = this.Settings.Sounder != null;
            this.chkInputs.Enabled = this.Settings.Inputs.Count > 0;
            this.chkOutputs.Enabled = this.Settings.Outputs.Count > 0;

            // The combo box and type filter belong to the "all within" mode; the list and the
            // Modify button belong to the explicit list mode.
            this.cboDestinations.Enabled = this.radAllWithin.Checked;
            this.chkOnlySameType.Enabled = this.radAllWithin.Checked;
            this.lvSelected.Enabled = this.radSelected.Checked;
            this.btModify.Enabled = this.radSelected.Checked;
            // OK needs a destination for the active mode and at least one part to copy; for
            // example, three listed devices with all three parts unchecked keep it disabled.
            this.btnOK.Enabled = (this.radAllWithin.Checked && this.cboDestinations.SelectedItem != null || this.radSelected.Checked && this.lvSelected.Items.Count > 0) && (this.chkSounder.Checked || this.chkOutputs.Checked || this.chkInputs.Checked);
        }

        /// <summary>
        /// Replaces the rows with one per entry, showing panel, loop and address, and keeps the
        /// entry in Tag for btModify_Click and btnOK_Click to read back.
        /// </summary>
        private void xSetSelected(List<AllocatedEntry> aes)
        {
            // Set the selected items
            this.lvSelected.Items.Clear();
            try
            {
                // EndUpdate runs in finally, so the list resumes drawing even if adding a row
                // throws.
                this.lvSelected.BeginUpdate();
                foreach (AllocatedEntry ae in aes)
                {
                    var lvi = new ListViewItem(new[]
                    {
                        ae.Panel.ToString(),
                        ae.Loop.ToString(),
                        ae.Address.ToString()
                    });
                    lvi.Tag = ae;
                    this.lvSelected.Items.Add(lvi);
                }
            }
            finally
            {
                this.lvSelected.EndUpdate();
            }
        }

        /// <summary>
        /// Shared handler for every check box, radio button and combo box change.
        /// </summary>
        private void setting_Changed(object sender, EventArgs e)
        {
            this.xDoDisables();
        }

        /// <summary>
        /// Opens the allocation picker seeded with the current rows; its result replaces the list
        /// unless the picker is cancelled.
        /// </summary>
        private void btModify_Click(object sender, EventArgs e)
        {
            using (DlgAllocationList dlg = new DlgAllocationList())
            {
                List<AllocatedEntry> aes = new List<AllocatedEntry>();
                foreach (ListViewItem item in this.lvSelected.Items)
                {
                    aes.Add((AllocatedEntry)item.Tag);
                }

                dlg.FillByAllAddress(int.MaxValue, this.SiteSettings, aes);

                if (dlg.ShowDialog(this) == DialogResult.Cancel)
                {
                    return;
                }

                this.xSetSelected(dlg.Allocated);
                this.xDoDisables();
            }
        }

        /// <summary>
        /// Builds the targets for the active mode, leaving out the source in every branch, then
        /// runs sPerformCopy.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {           
            // We need a list of devices to copy to
            List<SetFireDevice> copyTo = new List<SetFireDevice>();

            // Check where the copy needs to go
            if (this.radAllWithin.Checked)
            {
                // A missing or unexpected selection returns quietly and the dialog stays open.
                if (this.cboDestinations.SelectedItem == null)
                {
                    return;
                }

                Option o = this.cboDestinations.SelectedItem as Option;
                if (o == null)
                {
                    return;
                }

                AllocatedEntry ae = o.Value as AllocatedEntry;
                if (ae == null)
                {
                    return;
                }

                // A non-zero panel restricts the targets to that panel; the loop and zone values
                // then choose among the four cases listed below.
                if (ae.Panel > 0)
                {
                    /*
                     * User Option is either:
                     *  a: Panel
                     *  b: Panel/loop
                     *  c: Panel/loop/zone
                     *  d: Panel/zone
                     */
                    FirePanel fPanel = this.SiteSettings.FindPanel(ae.Panel);
                    if (fPanel == null)
                    {
                        return;
                    }

                    if (ae.Loop > 0)
                    {
                        FireLoop fLoop = fPanel.FindLoop(ae.Loop);
                        if (fLoop == null)
                        {
                            return;
                        }

                        // Panel\loop\zone
                        if (ae.Zone > 0)
                        {
                            // Uses the raw zone number stored in the entry, limited to devices on
                            // this loop.
                            foreach (SetFireDevice sfd in fLoop.GetDeviceSetsOnZone(fPanel, ae.Zone).Where(sfd => sfd.Device != this.Settings))
                            {
                                copyTo.Add(sfd);
                            }
                        }
                        // Panel\loop
                        else
                        {
                            foreach (FireDevice d in fLoop.EnumerateFireDevices(true).Where(d => d != this.Settings))
                            {
                                copyTo.Add(new SetFireDevice { Device = d, Loop = fLoop, Panel = fPanel });
                            }
                        }
                    }
                        // Panel\zone
                    else if (ae.Zone > 0)
                    {
                        // Gathers the zone's devices across every loop of this panel.
                        foreach (SetFireDevice sfd in fPanel.FindDeviceSetsOnZone(ae.Zone).Where(sfd => sfd.Device != this.Settings))
                        {
                            copyTo.Add(sfd);
                        }
                    }
                    // Panel only
                    else
                    {
                        foreach (FireLoop l in fPanel.EnumerateFireLoops(true))
                        {
                            foreach (FireDevice d in l.EnumerateFireDevices(true).Where(d => d != this.Settings))
                            {
                                copyTo.Add(new SetFireDevice { Device = d, Loop = l, Panel = fPanel });
                            }
                        }
                    }
                }
                    // Zone only
                else if (ae.Zone > 0)
                {
                    foreach (FirePanel panel in this.SiteSettings.EnumerateFirePanels(true))
                    {
                        // The stored value is a site zone number, and each panel maps it to its
                        // own raw zone from its ZoneBaseAddress, so one site zone can gather
                        // devices from several panels.
                        int zone = FirePanel.sCalculateRawZone(panel.ZoneBaseAddress, ae.Zone);
                        foreach (SetFireDevice sfd in panel.FindDeviceSetsOnZone(zone).Where(sfd => sfd.Device != this.Settings))
                        {
                            copyTo.Add(sfd);
                        }
                    }
                }
                // Everything
                else
                {
                    // Panel 0 and zone 0 is the whole-site entry: every device on every loop of
                    // every panel.
                    foreach (FirePanel panel in this.SiteSettings.EnumerateFirePanels(true))
                    {
                        foreach (FireLoop loop in panel.EnumerateFireLoops(true))
                        {
                            foreach (FireDevice d in loop.EnumerateFireDevices(true).Where(d => d != this.Settings))
                            {
                                copyTo.Add(new SetFireDevice { Device = d, Loop = loop, Panel = panel });
                            }
                        }
                    }
                }
            }
            else
            {
                // Each row's panel, loop and address are resolved again; rows whose panel, loop or
                // device no longer exists, or that point at the source, are skipped rather than
                // failing.
                foreach (ListViewItem lvi in this.lvSelected.Items)
                {
                    AllocatedEntry ae = lvi.Tag as AllocatedEntry;
                    if (ae == null)
                    {
                        continue;
                    }

                    FirePanel panel = this.SiteSettings.FindPanel(ae.Panel);
                    if (panel == null)
                    {
                        continue;
                    }

                    FireLoop loop = panel.FindLoop(ae.Loop);
                    if (loop == null)
                    {
                        continue;
                    }

                    FireDevice d = loop.FindDevice(ae.Address);
                    if (d == null || d == this.Settings)
                    {
                        continue;
                    }

                    copyTo.Add(new SetFireDevice { Device = d, Loop = loop, Panel = panel });
                }
            }

            // Perform the copy
            if (!sPerformCopy(this, this.SiteSettings, this.Settings, copyTo, this.chkOnlySameType.Enabled && this.chkOnlySameType.Checked, this.chkInputs.Checked, this.chkOutputs.Checked, this.chkSounder.Checked))
            {
                // A refused or zero-count copy keeps the dialog open so the user can change the
                // selection.
                return;
            }

            // Setting DialogResult on a modal form closes it with OK.
            DialogResult = DialogResult.OK;
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Holds designer components, which are disposed together with the form.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new global::System.ComponentModel.ComponentResourceManager(typeof(DlgApplyDeviceSettings));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.pbDevice = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.grpCopyWhat = new System.Windows.Forms.GroupBox();
            this.chkSounder = new System.Windows.Forms.CheckBox();
            this.chkOutputs = new System.Windows.Forms.CheckBox();
            this.chkInputs = new System.Windows.Forms.CheckBox();
            this.grpCopyTo = new System.Windows.Forms.GroupBox();
            this.btModify = new System.Windows.Forms.Button();
            this.chkOnlySameType = new System.Windows.Forms.CheckBox();
            this.lvSelected = new System.Windows.Forms.ListView();
            this.colPanel = new System.Windows.Forms.ColumnHeader();
            this.colLoop = new System.Windows.Forms.ColumnHeader();
            this.colAddress = new System.Windows.Forms.ColumnHeader();
            this.cboDestinations = new System.Windows.Forms.ComboBox();
            this.radSelected = new System.Windows.Forms.RadioButton();
            this.radAllWithin = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.pbDevice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.grpCopyWhat.SuspendLayout();
            this.grpCopyTo.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Image =global::Lorletor.SI.Fire.Properties.Resources.yes;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image =global::Lorletor.SI.Fire.Properties.Resources.no;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // lblText
            // 
            resources.ApplyResources(this.lblText, "lblText");
            this.lblText.Name = "lblText";
            // 
            // pbDevice
            // 
            resources.ApplyResources(this.pbDevice, "pbDevice");
            this.pbDevice.Name = "pbDevice";
            this.pbDevice.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image =global::Lorletor.SI.Fire.Properties.Resources.copysettings64;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // grpCopyWhat
            // 
            resources.ApplyResources(this.grpCopyWhat, "grpCopyWhat");
            this.grpCopyWhat.Controls.Add(this.chkSounder);
            this.grpCopyWhat.Controls.Add(this.chkOutputs);
            this.grpCopyWhat.Controls.Add(this.chkInputs);
            this.grpCopyWhat.Name = "grpCopyWhat";
            this.grpCopyWhat.TabStop = false;
            // 
            // chkSounder
            // 
            resources.ApplyResources(this.chkSounder, "chkSounder");
            this.chkSounder.Name = "chkSounder";
            this.chkSounder.UseVisualStyleBackColor = true;
            this.chkSounder.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // chkOutputs
            // 
            resources.ApplyResources(this.chkOutputs, "chkOutputs");
            this.chkOutputs.Name = "chkOutputs";
            this.chkOutputs.UseVisualStyleBackColor = true;
            this.chkOutputs.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // chkInputs
            // 
            resources.ApplyResources(this.chkInputs, "chkInputs");
            this.chkInputs.Name = "chkInputs";
            this.chkInputs.UseVisualStyleBackColor = true;
            this.chkInputs.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // grpCopyTo
            // 
            resources.ApplyResources(this.grpCopyTo, "grpCopyTo");
            this.grpCopyTo.Controls.Add(this.btModify);
            this.grpCopyTo.Controls.Add(this.chkOnlySameType);
            this.grpCopyTo.Controls.Add(this.lvSelected);
            this.grpCopyTo.Controls.Add(this.cboDestinations);
            this.grpCopyTo.Controls.Add(this.radSelected);
            this.grpCopyTo.Controls.Add(this.radAllWithin);
            this.grpCopyTo.Name = "grpCopyTo";
            this.grpCopyTo.TabStop = false;
            // 
            // btModify
            // 
            resources.ApplyResources(this.btModify, "btModify");
            this.btModify.Name = "btModify";
            this.btModify.UseVisualStyleBackColor = true;
            this.btModify.Click += new System.EventHandler(this.btModify_Click);
            // 
            // chkOnlySameType
            // 
            resources.ApplyResources(this.chkOnlySameType, "chkOnlySameType");
            this.chkOnlySameType.Name = "chkOnlySameType";
            this.chkOnlySameType.UseVisualStyleBackColor = true;
            this.chkOnlySameType.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // lvSelected
            // 
            resources.ApplyResources(this.lvSelected, "lvSelected");
            this.lvSelected.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colPanel,
            this.colLoop,
            this.colAddress});
            this.lvSelected.Name = "lvSelected";
            this.lvSelected.UseCompatibleStateImageBehavior = false;
            this.lvSelected.View = System.Windows.Forms.View.Details;
            // 
            // colPanel
            // 
            resources.ApplyResources(this.colPanel, "colPanel");
            // 
            // colLoop
            // 
            resources.ApplyResources(this.colLoop, "colLoop");
            // 
            // colAddress
            // 
            resources.ApplyResources(this.colAddress, "colAddress");
            // 
            // cboDestinations
            // 
            resources.ApplyResources(this.cboDestinations, "cboDestinations");
            this.cboDestinations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDestinations.FormattingEnabled = true;
            this.cboDestinations.Name = "cboDestinations";
            this.cboDestinations.SelectedIndexChanged += new System.EventHandler(this.setting_Changed);
            // 
            // radSelected
            // 
            resources.ApplyResources(this.radSelected, "radSelected");
            this.radSelected.Name = "radSelected";
            this.radSelected.TabStop = true;
            this.radSelected.UseVisualStyleBackColor = true;
            this.radSelected.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // radAllWithin
            // 
            resources.ApplyResources(this.radAllWithin, "radAllWithin");
            this.radAllWithin.Name = "radAllWithin";
            this.radAllWithin.TabStop = true;
            this.radAllWithin.UseVisualStyleBackColor = true;
            this.radAllWithin.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.grpCopyTo);
            this.Controls.Add(this.grpCopyWhat);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.pbDevice);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "DlgApplyDeviceSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pbDevice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.grpCopyWhat.ResumeLayout(false);
            this.grpCopyWhat.PerformLayout();
            this.grpCopyTo.ResumeLayout(false);
            this.grpCopyTo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        /// <summary>
        /// Controls created in InitializeComponent, which takes their layout and text from the
        /// form's resources.
        /// </summary>
        private Button btnOK;
        private Button btnCancel;
        private Label lblDescription;
        private Label lblText;
        private PictureBox pbDevice;
        private PictureBox pictureBox1;
        private GroupBox grpCopyWhat;
        private GroupBox grpCopyTo;
        private CheckBox chkSounder;
        private CheckBox chkOutputs;
        private CheckBox chkInputs;
        private ComboBox cboDestinations;
        private RadioButton radSelected;
        private RadioButton radAllWithin;
        private CheckBox chkOnlySameType;
        private ListView lvSelected;
        private ColumnHeader colPanel;
        private ColumnHeader colLoop;
        private ColumnHeader colAddress;
        private Button btModify;
    }
}
