/*
 * Builds the extra context-menu items for one device cell on a fire loop and runs the actions
 * those items trigger. GenerateExtraMenuItems picks the items from the device's runtime type,
 * stores the form in mParentForm and puts the cell (or a cell and target-type pair) in each item's
 * Tag. The click handlers read that Tag back. Edit handlers open a dialog on a clone of the device
 * settings and, on OK, copy the result into the live settings, redraw the cell and show any sanity
 * errors for that device. Send and retrieve handlers pass transfer objects to the owning unit's
 * TransferSendRequired.
 */
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire;
using Lorletor.SI.Common;
using static Lorletor.SI.Config.SanityTests;
using static Lorletor.SI.Config.SISettings;
using Lorletor.SI.FireTrans;
using Lorletor.SI.Hybrid;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Device = Lorletor.Devices.Common.Device;
using FireDevice = Lorletor.SI.Config.SISettings.FireDevice;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// Handlers are instance methods bound as delegates to the generated items, so the instance
    /// that built a menu is also the one whose mParentForm owns the dialogs that menu opens.
    /// </summary>
    public class DeviceHandler
    {
        /// <summary>
        /// Owner for every dialog and message box shown by the handlers. Each
        /// GenerateExtraMenuItems call sets it again, and it stays null until the first call.
        /// </summary>
        private Control mParentForm;

        /// <summary>
        /// Returns an empty array when the cell's device, loop, panel or site settings are not the
        /// fire variants, or when no device instance can be made for the type ID. Otherwise the
        /// edit and copy items come first, then the change-type submenu, then the groups for each
        /// device kind.
        /// </summary>
        public ToolStripItem[] GenerateExtraMenuItems(System.Windows.Forms.Form parent, LoopDeviceCell device)
        {
            mParentForm = parent;

            List<ToolStripItem> ret = new List<ToolStripItem>();

            // All four casts must succeed. A single failure yields an empty menu and no exception.
            FireDevice fireDevice = device.Settings as FireDevice;
            FireLoop fireLoop = device.Parent.LoopSettings as FireLoop;
            FirePanel firePanel = device.Parent.PanelSettings as FirePanel;
            FireSite fireSite = device.Parent.SiteSettings as FireSite;
            if ((fireDevice == null) || (fireLoop == null) || (firePanel == null) || (fireSite == null))
                return new ToolStripItem[0];

            // This instance is only used for its type tests and AllowEditCauseAndEffect, so the
            // null check below is the only guard needed.
            Device d = Device.sCreate(typeof(Lorletor.Devices.Fire.FireDevice), fireDevice.TypeID, Device.FAILACTION.NULL);
            if (d == null)
                return new ToolStripItem[0];

            FireInputSet inputSet = null;
            FireOutputSet outputSet = null;
            // The sets are looked up only when the grid map is enabled. Otherwise both stay null
            // and cannot block the change-type submenu.
            if (fireSite.GridMap.Enabled)
            {
                inputSet = fireSite.InputSets.FindSetForDevice(firePanel.Address, fireLoop.Number, fireDevice.Address);
                outputSet = fireSite.OutputSets.FindSetForDevice(firePanel.Address, fireLoop.Number, fireDevice.Address);
            }

            FireDevice sourceDevice = null;
            Device sourceD = null;
            // A positive source address names another device on the same loop. sourceD only feeds
            // the IRFHybridType tests below. If the source is missing, sourceD stays null, those
            // tests are false and the items stay enabled.
            if (fireDevice.SourceAddress > 0)
            {
                sourceDevice = fireLoop.FindDevice(fireDevice.SourceAddress);
                if (sourceDevice != null)
                    sourceD = Device.sCreate(typeof(Lorletor.Devices.Fire.FireDevice), sourceDevice.TypeID, Device.FAILACTION.UNKNOWN);
            }

            ToolStripMenuItem m;

            m = new ToolStripMenuItem(Properties.Resources.EditDeviceDetails, Properties.Resources.pencelpaper16, xEditDDs_Click) { Tag = device };
            ret.Add(m);

            // Copying is disabled when the device's source device is an RF hybrid.
            m = new ToolStripMenuItem(Properties.Resources.CopyConfiguration, Properties.Resources.copysettings16, xCopySettings_Click) { Tag = device, Enabled = !(sourceD is IRFHybridType) };
            ret.Add(m);

            // Each available device type becomes a submenu entry tagged with the cell and that
            // type. The submenu is added only if it has at least one entry. It is disabled for
            // hybrid-sourced devices and for devices that belong to an input or output set.
            if (device.Device != null)
            {
                ToolStripMenuItem mm = new ToolStripMenuItem(Properties.Resources.ChangeDeviceType, Properties.Resources.sync16) { Enabled = !(sourceD is IRFHybridType) && (inputSet == null) && (outputSet == null) };
                foreach (Device dd in device.Parent.AvailableDevices)
                {
                    ToolStripMenuItem mmm = new ToolStripMenuItem(dd.DeviceTypeName, dd.DeviceImage16, xChangeType_Click) { Tag = new Paired<LoopDeviceCell, Device>(device, dd) };
                    mm.DropDownItems.Add(mmm);
                }
                if (mm.DropDownItems.Count > 0)
                    ret.Add(mm);
            }

            // doSep adds one separator before the first type-specific group only. For example, a
            // device that is both a fan controller and a repeater gets one separator, and the two
            // groups sit next to each other with nothing between them.
            bool doSep = true;
            if (d.AllowEditCauseAndEffect)
            {
                // The I/O item appears only when the device type allows cause-and-effect editing
                // and the device has at least one input or output.
                if ((fireDevice.Inputs.Count > 0) || (fireDevice.Outputs.Count > 0))
                {
                    if (doSep)
                    {
                        doSep = false;
                        ret.Add(new ToolStripSeparator());
                    }
                    m = new ToolStripMenuItem(Properties.Resources.EditIO, Properties.Resources.editioarrows16, xEditIOs_Click) { Tag = device, Enabled = !(sourceD is IRFHybridType) };
                    ret.Add(m);
                }
            }

            if (d is FanController)
            {
                if (doSep)
                {
                    doSep = false;
                    ret.Add(new ToolStripSeparator());
                }
                m = new ToolStripMenuItem(Properties.Resources.EditFanController, Properties.Resources.editio16, xEditFC_Click) { Tag = device };
                ret.Add(m);

                // Sending needs existing fan-controller settings. Retrieving is always enabled
                // because its handler creates empty settings when none exist.
                m = new ToolStripMenuItem(Translations.Format(Properties.Resources.SendToPanel), Properties.Resources.uploadio16, xUploadFC_Click) { Tag = device, Enabled = (fireDevice.FanController != null) };
                ret.Add(m);
                m = new ToolStripMenuItem(Translations.Format(Properties.Resources.RetrieveFromPanel), Properties.Resources.downloadio16, xDownloadFC_Click) { Tag = device };
                ret.Add(m);
            }

            if (d is IRepeaterType)
            {
                if (doSep)
                {
                    doSep = false;
                    ret.Add(new ToolStripSeparator());
                }

                m = new ToolStripMenuItem(Properties.Resources.EditRepeater, Properties.Resources.repeateredit16, xEditRepeater_Click) { Tag = device };
                ret.Add(m);

                // Sending is enabled only when repeater settings exist and their Type is not 255.
                m = new ToolStripMenuItem(Properties.Resources.SendRepeater, Properties.Resources.repeaterupload16, xUploadRepeater_Click) { Tag = device, Enabled = ((fireDevice.Repeater != null) && (fireDevice.Repeater.Type != 255)) };
                ret.Add(m);
            }

            if (d is GasReleasePanel)
            {
                if (doSep)
                {
                    doSep = false;
                    ret.Add(new ToolStripSeparator());
                }
                m = new ToolStripMenuItem(Properties.Resources.EditARO, Properties.Resources.gasext16, xEditGasExt_Click) { Tag = device };
                ret.Add(m);
                m = new ToolStripMenuItem(Translations.Format(Properties.Resources.SendToARO), Properties.Resources.gasextupload16, xUploadGasExt_Click) { Tag = device };
                ret.Add(m);
                m = new ToolStripMenuItem(Translations.Format(Properties.Resources.RetrieveFromARO), Properties.Resources.gasextdownload16, xDownloadGasExt_Click) { Tag = device };
                ret.Add(m);
            }

            if (d is IRFHybridType)
            {
                if (doSep)
                {
                    doSep = false;
                    ret.Add(new ToolStripSeparator());
                }

                m = new ToolStripMenuItem(Properties.Resources.ManageHybrid, Properties.Resources.repeateredit16, xEditHybrid_Click) { Tag = device };
                ret.Add(m);
            }

            return ret.ToArray();
        }

        /// <summary>
        /// All the edit handlers follow this order: cell from Tag, then panel unit, then a dialog
        /// on a clone. Because of the clone, Cancel leaves the live settings untouched.
        /// </summary>
        protected void xEditDDs_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m == null)
                return;

            LoopDeviceCell c = m.Tag as LoopDeviceCell;
            if (c == null)
                return;

            FirePanelUnit fpu = xFindFPU(c);
            if (fpu == null)
                return;

            // The clone is what the dialog edits. The live c.Settings changes only through the
            // CopyFrom below.
            using (DlgEditDeviceDetails dlg = new DlgEditDeviceDetails(c.Parent.SiteSettings as FireSite, fpu.Settings, c.Parent.LoopSettings as FireLoop, (c.Settings as FireDevice).Clone() as FireDevice, c.Device, c.Parent.Panel))
            {
                if (dlg.ShowDialog(mParentForm) == DialogResult.Cancel)
                    return;

                // Copying into the existing object keeps every reference to these settings valid
                // instead of swapping in the dialog's instance.
                c.Settings.CopyFrom(dlg.Settings);
                c.Parent.RefreshCell(c, true);

                // See if the changed device creates any error tests ..
                xCheckAndDisplaySanityIssues(fpu, c.Settings);
            }
        }

        /// <summary>
        /// Works like the other edit handlers, but adds a loop that keeps hybrid outputs the same
        /// and a rebuild of the automatic zone groups.
        /// </summary>
        protected void xEditIOs_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m == null)
                return;

            LoopDeviceCell c = m.Tag as LoopDeviceCell;
            if (c == null)
                return;

            FirePanelUnit fpu = xFindFPU(c);
            if (fpu == null)
                return;

            using (DlgInputOutput dlg = new DlgInputOutput(c.Parent.SiteSettings as FireSite, fpu.Settings, c.Parent.LoopSettings as FireLoop, (c.Settings as FireDevice).Clone() as FireDevice, c.Device, c.Parent.Panel))
            {
                // Each pass shows the dialog. Cancel in the dialog leaves the handler. Cancel in
                // the confirm box below runs the loop again, so the dialog is shown once more.
                while (true)
                {
                    if (dlg.ShowDialog(mParentForm) == DialogResult.Cancel)
                        return;

                    // Hybrid handling is skipped, and the edit accepted as is, when the device is
                    // not a hybrid and has no source address, or when it has no outputs. For
                    // example, a plain device with SourceAddress 0 breaks out here.
                    if (((dlg.Settings.TypeID != RFHybridAddressable.TYPEID) && (dlg.Settings.SourceAddress <= 0)) || (dlg.Settings.Outputs.Count <= 0))
                        break;

                    FireDevice hybridSettings = null;
                    // The hybrid is either the edited device itself or the device at its source
                    // address in the dialog's loop settings.
                    if (dlg.Settings.TypeID == RFHybridAddressable.TYPEID)
                        hybridSettings = dlg.Settings;
                    else
                        hybridSettings = dlg.LoopSettings.FindDevice(dlg.Settings.SourceAddress);
                    // A source device that is missing or is not a hybrid ends the special
                    // handling.
                    if ((hybridSettings == null) || (hybridSettings.TypeID != RFHybridAddressable.TYPEID))
                        break;

                    // At this point c.Settings still holds the values from before the edit, so
                    // this compares the edited outputs with the originals.
                    if (!dlg.Settings.OutputsEqual(c.Settings as FireDevice))
                    {
                        if (MessageBox.Show(mParentForm, Properties.Resources.HybridOutputChangedMsg, Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                            continue;

                        // Copy the first output to all the others ..
                        for (int n = 1; n < dlg.Settings.Outputs.Count; ++n)
                        {
                            // Outputs from index 1 on take output 0's configuration but keep their
                            // own number and get fresh IDs. For example, outputs numbered 1, 2 and
                            // 3 end with output 1's setup while keeping the numbers 1, 2 and 3.
                            FireOutput o = dlg.Settings.Outputs[n];    // Keep these two settings the same
                            int number = o.Number;
                            o.CopyFrom(dlg.Settings.Outputs[0]);
                            o.GenerateAllNewIDs();
                            o.Number = number;
                        }

                        // Go find any other devices on this hybrid's top address, and copy their outputs from first to others ..
                        foreach (FireDevice device in dlg.LoopSettings.EnumerateFireDevices(false))
                        {
                            // This matches the hybrid itself and every device whose source is the
                            // hybrid's address.
                            if ((device.Address == hybridSettings.Address) || (device.SourceAddress == hybridSettings.Address))
                            {
                                // Devices without outputs have nothing to copy into. The edited
                                // device is skipped because its outputs were already set above.
                                if (device.Outputs.Count == 0)
                                    continue;

                                if (dlg.Settings.Address == device.Address)
                                    continue;

                                // Every output of a matched device, including its first one, takes
                                // output 0's configuration, keeps its own number and gets new IDs.
                                foreach (FireOutput o in device.Outputs)
                                {
                                    int number = o.Number;
                                    o.CopyFrom(dlg.Settings.Outputs[0]);
                                    o.GenerateAllNewIDs();
                                    o.Number = number;
                                }
                            }
                        }
                    }

                    break;
                }

                // This is reached only through a break, so the copy is made only after the dialog
                // was accepted and any hybrid propagation was confirmed.
                c.Settings.CopyFrom(dlg.Settings);

                try
                {
                    // Zone groups may depend on the device's I/O, so they are rebuilt here. A
                    // failure is reported through PrintError, and the sanity check below still
                    // runs.
                    fpu.Settings.BuildAutomaticZoneGroupsIfReq(fpu.SiteUnit.Settings, fpu.Panel, false);
                }
                catch (Exception ex)
                {
                    fpu.PrintError(mParentForm, ex);
                }

                // See if the changed device creates any error tests ..
                xCheckAndDisplaySanityIssues(fpu, c.Settings);
            }
        }

        /// <summary>
        /// Same clone-edit-copy pattern. The cell is not redrawn after a fan-controller edit.
        /// </summary>
        protected void xEditFC_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m == null)
                return;

            LoopDeviceCell c = m.Tag as LoopDeviceCell;
            if (c == null)
                return;

            FirePanelUnit fpu = xFindFPU(c);
            if (fpu == null)
                return;

            using (DlgFanController dlg = new DlgFanController(c.Parent.SiteSettings as FireSite, fpu.Settings, c.Parent.LoopSettings as FireLoop, (c.Settings as FireDevice).Clone() as FireDevice, c.Device, c.Parent.Panel))
            {
                if (dlg.ShowDialog(mParentForm) == DialogResult.Cancel)
                    return;

                c.Settings.CopyFrom(dlg.Settings);

                // See if the changed device creates any error tests ..
                xCheckAndDisplaySanityIssues(fpu, c.Settings);
            }
        }

        /// <summary>
        /// Nothing is sent when the device has no fan-controller settings. The result of
        /// TransferSendRequired is ignored.
        /// </summary>
        protected void xUploadFC_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m == null)
                return;

            LoopDeviceCell c = m.Tag as LoopDeviceCell;
            if (c == null)
                return;

            FireLoopFC settings = (c.Settings as FireDevice).FanController;
            if (settings == null)
                return;

            c.Parent.Unit.TransferSendRequired(new FireFCTransfer.Send(settings));
        }

        /// <summary>
        /// Empty fan-controller settings are attached to the device before the transfer. So even
        /// after a failed or refused transfer, the device keeps a non-null FanController.
        /// </summary>
        protected void xDownloadFC_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m == null)
                return;

            LoopDeviceCell c = m.Tag as LoopDeviceCell;
            if (c == null)
                return;

            FireLoopFC settings = (c.Settings as FireDevice).FanController;
            if (settings == null)
                (c.Settings as FireDevice).FanController = settings = new FireLoopFC();

            FireFCTransfer.Retrieve trans = new FireFCTransfer.Retrieve();
            // Settings are copied only when the transfer call returns true and carries a success
            // result.
            if (c.Parent.Unit.TransferSendRequired(trans))
            {
                if (trans.Result.SuccessResult != null)
                    settings.CopyFrom(trans.Settings);
            }
        }

        /// <summary>
        /// Same clone-edit-copy pattern, followed by a cell redraw and the device's sanity check.
        /// </summary>
        protected void xEditRepeater_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m == null)
                return;

            LoopDeviceCell c = m.Tag as LoopDeviceCell;
            if (c == null)
                return;

            FirePanelUnit fpu = xFindFPU(c);
            if (fpu == null)
                return;

            using (DlgRepeater dlg = new DlgRepeater(c.Parent.SiteSettings as FireSite, fpu.Settings, c.Parent.LoopSettings as FireLoop, (c.Settings as FireDevice).Clone() as FireDevice, c.Device))
            {
                if (dlg.ShowDialog(mParentForm) == DialogResult.Cancel)
                    return;

                c.Settings.CopyFrom(dlg.Settings);
                c.Parent.RefreshCell(c, true);

                // See if the changed device creates any error tests ..
                xCheckAndDisplaySanityIssues(fpu, c.Settings);
            }
        }

        /// <summary>
        /// Sending goes ahead only when repeater settings exist, a RepeaterType can be made from
        /// their Type, and an owning panel unit is found. The upload object itself comes from that
        /// repeater type.
        /// </summary>
        protected void xUploadRepeater_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m == null)
                return;

            LoopDeviceCell c = m.Tag as LoopDeviceCell;
            if (c == null)
                return;

            FireRepeater settings = (c.Settings as FireDevice).Repeater;
            if (settings == null)
                return;

            RepeaterType t = RepeaterType.sTryCreate(settings.Type);
            if (t == null)
                return;

            FirePanelUnit fpu = xFindFPU(c);
            if (fpu == null)
                return;

            c.Parent.Unit.TransferSendRequired(t.CreateUpload(fpu, c.Parent.SiteSettings as FireSite, c.Parent.PanelSettings as FirePanel, settings));
        }

        /// <summary>
        /// Walks up the unit parent chain from the cell's unit and returns the first FirePanelUnit,
        /// or null if the chain ends without one. For example, with a loop unit whose parent is a
        /// panel unit, ret starts null. The loop step then sets ret to the panel and u to the
        /// panel, and the condition ends the walk.
        /// </summary>
        private FirePanelUnit xFindFPU(LoopDeviceCell cell)
        {
            FirePanelUnit ret = cell.Parent.Unit as FirePanelUnit;
            for (Unit u = cell.Parent.Unit; (u != null) && (ret == null); ret = u.Parent as FirePanelUnit, u = u.Parent)
            { }

            return ret;
        }

        /// <summary>
        /// The hybrid dialog edits a clone, or new settings when the device has none.
        /// </summary>
        protected void xEditHybrid_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m == null)
                return;

            LoopDeviceCell c = m.Tag as LoopDeviceCell;
            if (c == null)
                return;

            FireDevice fd = c.Settings as FireDevice;
            if (fd == null)
                return;

            FirePanelUnit fpu = xFindFPU(c);
            if (fpu == null)
                return;

            HybridSettings hs = null;
            if (fd.Hybrid == null)
                hs = new HybridSettings();
            else
                hs = fd.Hybrid.Clone() as HybridSettings;

            using (DlgMain dlg = new DlgMain(true, Common.Defines.AppConfig.TechMode, hs, null, fpu.CompanyLogoSmall, fpu.DropMenuBackImg, fpu.StatusBackImg, fpu.TopRightBackImg, fpu.ButtonMenuBackImg, Common.Defines.Branding.CompanyTitle))
            {
                // The dialog result is not checked. Whatever state hs has when the dialog closes
                // is stored on the device.
                dlg.ShowDialog(mParentForm);

                // With no existing hybrid, the edited object itself is attached. Otherwise it is
                // copied into the existing instance.
                if (fd.Hybrid == null)
                    fd.Hybrid = hs;
                else
                    fd.Hybrid.CopyFrom(hs);
                c.Parent.RefreshCell(c, true);

                // See if the changed device creates any error tests ..
                xCheckAndDisplaySanityIssues(fpu, c.Settings);
            }
        }

        /// <summary>
        /// The type changes at once, with no dialog or sanity check. The loop settings do the
        /// change first, then the cell is given the new Device and redrawn.
        /// </summary>
        protected void xChangeType_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m == null)
                return;

            Paired<LoopDeviceCell, Device> x = m.Tag as Paired<LoopDeviceCell, Device>;
            if (x == null)
                return;

            LoopDeviceCell cell = x.First;
            Device d = x.Second;

            FireDevice fd = cell.Settings as FireDevice;
            if (fd == null)
                return;

            cell.Parent.LoopSettings.ChangeDeviceType(fd, d);

            cell.Device = d;
            cell.Parent.RefreshCell(cell, true);
        }

        /// <summary>
        /// The direct cast throws if the panel settings are not a FirePanel. The menu builder only
        /// adds this item after that cast succeeded.
        /// </summary>
        protected void xCopySettings_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m == null)
                return;

            LoopDeviceCell cell = m.Tag as LoopDeviceCell;
            if (cell == null)
                return;

            var fp = (FirePanel)cell.Parent.PanelSettings;
            using (DlgApplyDeviceSettings dlg = new DlgApplyDeviceSettings(cell.Parent.Unit, cell.Parent.SiteSettings as FireSite, fp, cell.Settings as FireDevice, cell.Device))
            {
                if (dlg.ShowDialog(mParentForm) == DialogResult.Cancel)
                    return;

                // After OK, every cell on the panel is redrawn, not only this one.
                cell.Parent.RefreshAllCells();
            }
        }

        /// <summary>
        /// Same clone-edit-copy pattern as the repeater edit, with a redraw and the device's sanity
        /// check.
        /// </summary>
        protected void xEditGasExt_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m == null)
                return;

            LoopDeviceCell c = m.Tag as LoopDeviceCell;
            if (c == null)
                return;

            FirePanelUnit fpu = xFindFPU(c);
            if (fpu == null)
                return;

            using (DlgGasExt dlg = new DlgGasExt(c.Parent.SiteSettings as FireSite, fpu.Settings, c.Parent.LoopSettings as FireLoop, (c.Settings as FireDevice).Clone() as FireDevice, c.Device))
            {
                if (dlg.ShowDialog(mParentForm) == DialogResult.Cancel)
                    return;

                c.Settings.CopyFrom(dlg.Settings);
                c.Parent.RefreshCell(c, true);

                // See if the changed device creates any error tests ..
                xCheckAndDisplaySanityIssues(fpu, c.Settings);
            }
        }

        /// <summary>
        /// Nothing is sent when the device has no ARO settings. The transfer result is ignored.
        /// </summary>
        protected void xUploadGasExt_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m == null)
                return;

            LoopDeviceCell c = m.Tag as LoopDeviceCell;
            if (c == null)
                return;

            FireARO settings = (c.Settings as FireDevice).ARO;
            if (settings == null)
                return;

            c.Parent.Unit.TransferSendRequired(new FireAROTransfer(settings));
        }

        /// <summary>
        /// Empty ARO settings are attached before the transfer, so the device keeps them even when
        /// the transfer fails. They are filled only when the transfer returns true with a success
        /// result.
        /// </summary>
        protected void xDownloadGasExt_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m == null)
                return;

            LoopDeviceCell c = m.Tag as LoopDeviceCell;
            if (c == null)
                return;

            FireARO settings = (c.Settings as FireDevice).ARO;
            if (settings == null)
                (c.Settings as FireDevice).ARO = settings = new FireARO();

            FireAROTransfer trans = new FireAROTransfer();
            if (c.Parent.Unit.TransferSendRequired(trans))
            {
                if (trans.Result.SuccessResult != null)
                    settings.CopyFrom(trans.Settings);
            }
        }

        /// <summary> See if the changed device creates any error tests .. </summary>
        protected void xCheckAndDisplaySanityIssues(FirePanelUnit unit, Config.SISettings.Device deviceSettings)
        {
            // Runs a sanity check over the whole panel unit, then keeps only errors whose device
            // ID equals the edited device's ID. Errors with no device are skipped. For example,
            // four errors made of one without a device, two for other devices and one for this
            // device show a dialog listing one error. No dialog appears when nothing matches.
            List<FoundError> sanityErrors = new List<FoundError>();

            FirePanelUnit.sPerformSanityCheck(unit, sanityErrors, false);

            if (sanityErrors.Count > 0)
            {
                List<FoundError> errors = new List<FoundError>();
                foreach (FoundError err in sanityErrors)
                {
                    if (err.Device == null)
                        continue;
                    if (!err.Device.ID.Equals(deviceSettings.ID))
                        continue;
                    errors.Add(err);
                }

                if (errors.Count > 0)
                {
                    using (DlgErrorChecks dlg = new DlgErrorChecks(unit.SiteUnit.Settings.Name, errors))
                        dlg.ShowDialog(mParentForm);
                }
            }
        }
    }
}
