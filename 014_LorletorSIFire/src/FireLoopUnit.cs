/*
 * Represents one fire-detection loop as a node in the site editor tree, wrapping a FireLoop
 * settings object together with the FirePanelUnit that owns it. CreatePanel builds the loop's
 * device grid (UCLoop) and hands it static callbacks that pre-process, draw, label and open
 * details for each device cell, while CreateChildren makes one FireZoneUnit per loop zone. Adding
 * and deleting zones go through dialogs and keep the panel's zone list in step with the loop's.
 * The four menu commands edit texts, change zones, copy another loop or clear this one; they show
 * their dialogs over mParentForm, which is set only when CreateExtraPopupMenuItems or
 * CreateExtraCommands has run. After an edit, the code either changes mSettings in place or copies
 * it back from a dialog's cloned settings, then refreshes the tree or panel and calls
 * NotifyZonesChanged.
 */
namespace Lorletor.SI.Fire {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Lorletor.Devices.Common;
    using Lorletor.Devices.Fire;
    using Lorletor.Panels.Common;
    using Lorletor.Panels.FireAll;
    using Lorletor.SI.Common;
    using static Lorletor.SI.Config.SISettings;
    using Lorletor.Utils;
    using Lorletor.Utils.XML;
    using FireDevice = Lorletor.SI.Config.SISettings.FireDevice;
    using FirePanel = Lorletor.SI.Config.SISettings.FirePanel;
    using Panel = Lorletor.Panels.Common.Panel;
    using Device = Lorletor.Devices.Common.Device;
    public class FireLoopUnit : Unit {
        public static readonly Image ICON16 = Properties.Resources.loop16;
        public static readonly Image ICON32 = Properties.Resources.loop32;
        public static readonly Image ICON64 = Properties.Resources.loop64;
        private readonly FireLoop             mSettings;
        private readonly FirePanelUnit mPanelUnit;
        private readonly DeviceHandler mDeviceHandler;
        /// <summary>
        /// Grid built by the latest CreatePanel call; xGenerateDevicePanel passes it to each device
        /// property panel, so it stays null until a grid has been created.
        /// </summary>
        private          UCLoop        mLastPanel;
        /// <summary>
        /// Owner window for the dialogs and message boxes of the click handlers; it is assigned
        /// only inside the two menu builders.
        /// </summary>
        private          Form          mParentForm;
        public override Image Icon16 {
            get { return ICON16; }
        }
        public override Image Icon32 {
            get { return ICON32; }
        }
        public override Image Icon64 {
            get { return ICON64; }
        }
        public override string Title {
            get { return string.Format(Properties.Resources.LoopNumber, mSettings.Number); }
        }
        public override ISettingsIdentifiable ID {
            get { return mSettings; }
        }
        public FireLoop Settings {
            get { return mSettings; }
        }
        public override bool SupportsAdd {
            get { return true; }
        }
        public override bool SupportsDelete {
            get { return true; }
        }
        public override Image DefaultChildIcon16 {
            get { return FireZoneUnit.ICON16; }
        }
        public override Image DefaultChildIcon32 {
            get { return FireZoneUnit.ICON32; }
        }
        public override string AddText {
            get { return Properties.Resources.AddZone; }
        }
        public override string DeleteText {
            get { return Properties.Resources.DeleteZone; }
        }
        /// <summary>
        /// Panel model cache that CopyLoop_Click uses to look up panel definitions by type and
        /// TypeID.
        /// </summary>
        private readonly PanelDeviceCache mPDCache = new PanelDeviceCache(Device.FAILACTION.UNKNOWN);
        public FireLoopUnit(Unit parent, FirePanelUnit panelUnit, FireLoop settings)
        : base(parent) {
            mPanelUnit = panelUnit;
            mSettings = settings;
            mDeviceHandler = new DeviceHandler();
        }
        /// <summary>
        /// Runs before a cell is drawn: a FireDevice with a repeater configured, on a device model
        /// implementing IRepeaterType, gets the model's SubType overwritten with the repeater's
        /// Type so the cell shows that variant.
        /// </summary>
        public static void sPreDrawDevice(LoopDeviceCell ld) {
            FireDevice fd = ld.Settings as FireDevice;
            if (fd != null && fd.Repeater != null && ld.Device is IRepeaterType)
                ld.Device.SubType = fd.Repeater.Type;
        }
        /// <summary>
        /// Builds the details dialog from the cell parent's site, panel and loop settings and the
        /// result of Clone() on the cell's settings; the cast expects those settings to be a
        /// FireDevice.
        /// </summary>
        public static Form sCreateDetailsPopup(LoopDeviceCell ld) {
            return new DlgDeviceDetails(ld.Parent.SiteSettings as FireSite, ld.Parent.PanelSettings as FirePanel, ld.Parent.LoopSettings as FireLoop, (ld.Settings as FireDevice).Clone() as FireDevice, ld.Device);
        }
        public static void sRenderFire(LoopDeviceCell cell, Graphics g) {
        }
        /// <summary>
        /// Adds at most one volume icon, and only for devices with a sounder. No icon is added when
        /// the sounder takes its source from another device on the same loop whose type, built from
        /// its TypeID, is an IRFHybridType.
        /// </summary>
        public static void sGenerateInfoIcons(LoopDeviceCell cell, List<Image> icons) {
            FireDevice fd = cell.Settings as FireDevice;
            if (fd == null || fd.Sounder == null)
                return;
            // A SourceAddress of zero or below means there is no source device to check.
            if (fd.SourceAddress > 0) {
                FireLoop fl = cell.Parent.LoopSettings as FireLoop;
                if (fl != null) {
                    FireDevice df = fl.FindDevice(fd.SourceAddress);
                    if (df != null) {
                        // The device model is created only to test which interfaces its type
                        // implements.
                        var fd1 = Device.sCreate(typeof(Lorletor.Devices.Fire.FireDevice), df.TypeID, Device.FAILACTION.NULL);
                        if (fd1 is IRFHybridType)
                            return;
                    }
                }
            }
            // The stored integer is cast to the enum, so only Low, Medium and High add an icon;
            // for example Volume Medium adds volume_med, and any other value adds nothing.
            switch ((FireSounder.VOLUME)(fd.Sounder.Volume)) {
                case FireSounder.VOLUME.Low:
                    icons.Add(Properties.Resources.volume_small);
                    break;
                case FireSounder.VOLUME.Medium:
                    icons.Add(Properties.Resources.volume_med);
                    break;
                case FireSounder.VOLUME.High:
                    icons.Add(Properties.Resources.volume_high);
                    break;
            }
        }
        /// <summary>
        /// Recomputes DisableFeatures from NONE on each call, so a move lock set earlier is lifted
        /// once its condition stops holding; cells without settings are left as they are.
        /// </summary>
        public static void sPreProcessDevice(LoopDeviceCell ld) {
            if (ld.Settings == null)
                return;
            FireSite fsite = ld.Parent.SiteSettings as FireSite;
            FirePanel fp = ld.Parent.PanelSettings as FirePanel;
            FireLoop fl = ld.Parent.LoopSettings as FireLoop;
            ld.DisableFeatures = LoopDeviceCell.DISABLEFEATURES.NONE;
            { // Disable moving devices if the grid map is enabled and an input set refers to this device.
                // The input set lookup is keyed by panel address, loop number and device address;
                // moving is blocked only while the grid map is enabled as well.
                if (fsite.GridMap.Enabled && fsite.InputSets.FindSetForDevice(fp.Address, fl.Number, ld.Settings.Address) != null)
                    ld.DisableFeatures |= LoopDeviceCell.DISABLEFEATURES.DISABLEMOVEITEM;
            }
        }
        public override Control CreatePanel(Form parent, ISettingsIdentifiable subID) {
            // The panel title and the same loop label that Title produces are joined with the
            // TextSlashText format.
            string title = string.Format(Properties.Resources.TextSlashText, mPanelUnit.Title, string.Format(Properties.Resources.LoopNumber, mSettings.Number));
            // Every address counts as valid either in tech mode or when the panel model lets the
            // GUI add or remove devices.
            bool isAllValidAddresses = (Defines.AppConfig.TechMode || mPanelUnit.Panel.AllowGUIToAddOrRemoveDevices);
            // The new grid is kept in mLastPanel. Of the callbacks, xGenerateDevicePanel and the
            // device handler's menu items work through this instance, while the static ones read
            // only the cell they get.
            mLastPanel = new UCLoop(parent, mPanelUnit, this, mPanelUnit.Settings.ZoneBaseAddress, null, title, mPanelUnit.SiteUnit.Settings, mPanelUnit.Settings, mSettings, mPanelUnit.SiteUnit.Settings.Floors, subID, Properties.Resources.Zone, isAllValidAddresses, true, xGenerateDevicePanel, mDeviceHandler.GenerateExtraMenuItems, sPreDrawDevice, sCreateDetailsPopup, new LoopDeviceCell.RenderStage[] { sRenderFire }, sGenerateInfoIcons, sPreProcessDevice);
            // Only the first device with HighlightAssociated set is highlighted, because the loop
            // stops after it.
            foreach (FireDevice dev in mSettings.EnumerateFireDevices(false)) {
                if (dev.HighlightAssociated) {
                    mLastPanel.SetHighlightSourceOnly(dev.Address, LoopDeviceCell.COLOR_ASSOCIATED);
                    break;
                }
            }
            return mLastPanel;
        }
        /// <summary>
        /// One FireZoneUnit per loop zone, in enumeration order; each child gets this unit as both
        /// its parent and its loop unit.
        /// </summary>
        public override IEnumerable<Unit> CreateChildren() {
            List<Unit> units = new List<Unit>();
            foreach (FireLoopZone iz in mSettings.EnumerateFireLoopZone(true)) {
                units.Add(new FireZoneUnit(this, mPanelUnit, this, iz));
            }
            return units.ToArray();
        }
        public override ISettingsIdentifiable ProcessAddChild(Form parent) {
            // The dialog is limited to the panel's zone base address and MaxZones before it is
            // shown.
            using (DlgSelectZone dlg = new DlgSelectZone(Properties.Resources.Zone, Properties.Resources.Zones, Properties.Resources.zone16, mPanelUnit.Settings.ZoneBaseAddress, mPanelUnit.Panel.MaxZones, true)) {
                // Combined related zones with an empty list are skipped; the rest are offered
                // under the text of their first entry.
                foreach (var cz in mPanelUnit.SiteUnit.Settings.GenerateCombinedRelatedZones(false, mPanelUnit.Settings.Address)) {
                    if (cz.Value.Count == 0)
                        continue;
                    dlg.InitAddExistingCombinedZone(cz.Key, cz.Value[0].Text);
                }
                // Zones already on this loop are marked as taken so they cannot be chosen twice.
                foreach (FireLoopZone zone in mSettings.EnumerateFireLoopZone(true))
                    dlg.InitAddTakenZone(zone.Number);
                dlg.InitBuildAvailableZones();
                if (dlg.ShowDialog(parent) == DialogResult.OK) {
                    // Keeps the first zone added so the caller can select it; null is returned on
                    // cancel or when nothing was selected.
                    FireLoopZone lzFind = null;
                    foreach (DlgSelectZone.SelectedZone sz in dlg.SelectedZones) {
                        // Any panel zone with the same number is removed first, so the dialog's
                        // text replaces an existing zone rather than sitting next to it.
                        mPanelUnit.Settings.Zones.Remove(mPanelUnit.Settings.FindZone(sz.RealZone));
                        FireZone fz = new FireZone();
                        fz.Number = sz.RealZone;
                        fz.Text = sz.Text;
                        mPanelUnit.Settings.Zones.Add(fz);
                        FireLoopZone lz = new FireLoopZone();
                        lz.Number = sz.RealZone;
                        mSettings.Zones.Add(lz);
                        if (lzFind == null)
                            lzFind = lz;
                    }
                    // The panel unit's children are refreshed, not only this loop's, because the
                    // panel's zone list has changed too.
                    mPanelUnit.RefreshChildrenReq();
                    NotifyZonesChanged();
                    if (lzFind != null)
                        return lzFind;
                }
            }
            return null;
        }
        /// <summary>
        /// Refuses to delete a zone that any device on this loop still uses and shows an error
        /// message. Otherwise it removes the zone by reference, normalizes the panel zones and
        /// returns this loop's ID for selection.
        /// </summary>
        public override ISettingsIdentifiable ProcessDeleteChild(Form parent, Unit selectedChild) {
            FireZoneUnit fzu = selectedChild as FireZoneUnit;
            if (fzu == null)
                return null;
            foreach (FireDevice device in mSettings.EnumerateFireDevices(false)) {
                if (device.ZoneNumber == fzu.Settings.Number) {
                    xPrintError(parent, Properties.Resources.ZoneDeletionFailMsg);
                    return null;
                }
            }
            int remove = -1;
            if (fzu.Settings != null) {
                remove = mSettings.Zones.IndexOf(fzu.Settings);
                if (remove >= 0)
                    mSettings.Zones.RemoveAt(remove);
            }
            // remove stays at -1 when the zone was not found in this loop, and then nothing is
            // refreshed and null is returned.
            if (remove >= 0) {
                mPanelUnit.Settings.NormalizeZones();
                RefreshChildrenReq();
                return ID;
            }
            return null;
        }
        public override UnitReport[] CreateSupportedReports(bool thisUnitOnly) {
            UnitReport[] vReport = base.CreateSupportedReports(thisUnitOnly);
            // The parent is always asked with false, so when this unit's reports are not limited
            // to itself, the reports of every ancestor come first.
            UnitReport[] parentReports = Parent.CreateSupportedReports(false);
            List<UnitReport> lReports = new List<UnitReport>();
            if (!thisUnitOnly) {
                if (parentReports != null)
                    lReports.AddRange(parentReports);
            }
            if (vReport != null)
                lReports.AddRange(vReport);
            // The loop report is always last, scoped to the site, the panel address and this
            // loop's number.
            lReports.Add(new FireReport(mPanelUnit.SiteUnit.Settings, mPanelUnit.Settings.Address, mSettings.Number));
            return lReports.ToArray();
        }
        public override ToolStripItem[] CreateExtraPopupMenuItems(Form parent) {
            List<ToolStripItem> items = new List<ToolStripItem>(base.CreateExtraPopupMenuItems(parent));
            // Recording the form here is what gives the click handlers their dialog owner.
            mParentForm = parent;
            items.Add(new ToolStripMenuItem(Properties.Resources.TextEditor, Properties.Resources.pencelpaper16, TextEditor_Click));
            items.Add(new ToolStripMenuItem(Properties.Resources.ChangeZone, Lorletor.SI.Common.Properties.Resources.movetozone16, ChangeZone_Click));
            items.Add(new ToolStripMenuItem(Properties.Resources.CopyLoop, Lorletor.SI.Fire.Properties.Resources.sync16, CopyLoop_Click));
            items.Add(new ToolStripMenuItem(Properties.Resources.DeleteAll, Properties.Resources.trash16, DeleteAll_Click));
            return items.ToArray();
        }
        public override ToolStripItem[] CreateExtraCommands(Form parent) {
            // Adds the same four commands as the popup menu builder and also records the owner
            // form.
            List<ToolStripItem> items = new List<ToolStripItem>(base.CreateExtraCommands(parent));
            mParentForm = parent;
            items.Add(new ToolStripMenuItem(Properties.Resources.TextEditor, Properties.Resources.pencelpaper16, TextEditor_Click));
            items.Add(new ToolStripMenuItem(Properties.Resources.ChangeZone, Lorletor.SI.Common.Properties.Resources.movetozone16, ChangeZone_Click));
            items.Add(new ToolStripMenuItem(Properties.Resources.CopyLoop, Lorletor.SI.Fire.Properties.Resources.sync16, CopyLoop_Click));
            items.Add(new ToolStripMenuItem(Properties.Resources.DeleteAll, Properties.Resources.trash16, DeleteAll_Click));
            return items.ToArray();
        }
        public void TextEditor_Click(object sender, EventArgs e) {
            // The dialog edits a clone of the whole site, so Cancel leaves the live settings
            // untouched.
            using (DlgTextManager dlg = new DlgTextManager(this, mPanelUnit.SiteUnit.Settings.Clone() as FireSite, mPanelUnit.Settings.Address, Settings.Number)) {
                if (dlg.ShowDialog(mParentForm) == DialogResult.Cancel)
                    return;
                mPanelUnit.SiteUnit.Settings.CopyFrom(dlg.Settings);
                // Selecting the site node, rebuilding its children, then reselecting this loop by
                // ID makes the tree show the new texts while the user stays on this loop.
                mPanelUnit.SiteUnit.SelectUnit(mPanelUnit.SiteUnit.ID, null);
                mPanelUnit.SiteUnit.RefreshChildrenReq();
                mPanelUnit.SiteUnit.SelectUnit(ID, null);
            }
        }
        /// <summary>
        /// After confirmation, removes every device and zone of this loop only; the panel's own
        /// zone list is not changed here.
        /// </summary>
        public void DeleteAll_Click(object sender, EventArgs e) {
            if (MessageBox.Show(mParentForm, Properties.Resources.DeleteAllLoopMsg, Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel,   MessageBoxIcon.Question) == DialogResult.Cancel)
                return;
            mSettings.Devices.Clear();
            mSettings.Zones.Clear();
            RefreshChildrenReq();
            RefreshSelectedPanel();
            NotifyZonesChanged();
        }
        public void CopyLoop_Click(object sender, EventArgs e) {
            // Loops are offered only from panels whose model supports the same device family as
            // this loop's panel.
            Panel panel = mPDCache.GetPanel(typeof(Lorletor.Panels.FireAll.FirePanel), mPanelUnit.Settings.TypeID);
            List<object> items = new List<object>();
            foreach (FirePanel fp in mPanelUnit.SiteUnit.Settings.EnumerateFirePanels(true)) {
                if (mPDCache.GetPanel(typeof(Lorletor.Panels.FireAll.FirePanel), fp.TypeID).SupportedDevicesFamilyID != panel.SupportedDevicesFamilyID)
                    continue;
                foreach (FireLoop loop in fp.EnumerateFireLoops(true)) {
                    if (loop.IsSameID(mSettings))
                        continue; // do not include ourself
                    if (loop.CountDevices() == 0)
                        continue; // nothing to copy
                    items.Add(new CopyableLoop(fp, loop));
                }
            }
            if (items.Count == 0) {
                MessageBox.Show(mParentForm, Properties.Resources.NoEligableLoopMsg, Properties.Resources.CopyNotPossible, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The first eligible loop is preselected; items is known to be non-empty at this
            // point.
            using (DlgEditList dlg = new DlgEditList(Properties.Resources.CopyLoop, Properties.Resources.CopyAllFrom, items.ToArray(), items[0])) {
                if (dlg.ShowDialog(mParentForm) == DialogResult.Cancel)
                    return;
                int ln = Settings.Number;
                CopyableLoop cl = dlg.Value as CopyableLoop;
                // CopyFrom also brings over the source loop's number, so it is saved and restored.
                // New IDs keep the copied items from sharing IDs with the source loop.
                Settings.CopyFrom(cl.Loop);
                Settings.Number = ln;
                Settings.GenerateAllNewIDs();
                FireSite fsite = mPanelUnit.SiteUnit.Settings;
                FirePanel fp = mPanelUnit.Settings;
                Panel    loopPanel = mPanelUnit.Panel;
                // Zone numbers are shifted by the difference in zone base address. For example, a
                // source base of 100 and a target base of 60 give zddiff 40, so zone 5 becomes 45,
                // and with MaxZones 32 it is clamped to 32.
                int zddiff = cl.Panel.ZoneBaseAddress - fp.ZoneBaseAddress;
                // The loop's zones are copied to an array and the list is cleared, so zones that
                // clamp to the same number are added back only once through the FindZone check.
                FireLoopZone[] removeZones = Settings.EnumerateFireLoopZone(false).ToArray();
                Settings.Zones.Clear();
                foreach (FireLoopZone lz in removeZones) {
                    lz.Number = lz.Number + zddiff;
                    if (lz.Number < 1)
                        lz.Number = 1;
                    else if (lz.Number > loopPanel.MaxZones)
                        lz.Number = loopPanel.MaxZones;
                    // A missing panel zone is created and named after the first related site zone
                    // at its calculated number, or given the default ZoneNumber text.
                    if (fp.FindZone(lz.Number) == null) {
                        // generate empty zone with zone name of generated data
                        FireZone z = new FireZone();
                        z.Number = lz.Number;
                        FireZone fz = fsite.FindRelatedZones(fp.CalculateZone(lz.Number)).FirstOrDefault();
                        if (fz != null)
                            z.Text = fz.Text;
                        else
                            z.Text = string.Format(Properties.Resources.ZoneNumber, fp.CalculateZone(lz.Number));
                        fp.AddZone(z);
                    }
                    if (Settings.FindZone(lz.Number) == null)
                        Settings.Zones.Add(lz);
                }
                // Device zone numbers get the same shift and clamp so they keep matching the
                // renumbered loop zones.
                foreach (FireDevice fd in Settings.EnumerateFireDevices(false)) {
                    fd.ZoneNumber = fd.ZoneNumber + zddiff;
                    if (fd.ZoneNumber < 1)
                        fd.ZoneNumber = 1;
                    else if (fd.ZoneNumber > loopPanel.MaxZones)
                        fd.ZoneNumber = loopPanel.MaxZones;
                }
                // Same reselect-and-refresh sequence as the text editor, because copying can add
                // zones to the panel.
                mPanelUnit.SiteUnit.SelectUnit(mPanelUnit.SiteUnit.ID, null);
                mPanelUnit.SiteUnit.RefreshChildrenReq();
                mPanelUnit.SiteUnit.SelectUnit(ID, null);
                NotifyZonesChanged();
            }
        }
        public void ChangeZone_Click(object sender, EventArgs e) {
            // The dialog works on a clone of this loop's settings; only OK copies its result back
            // over the live settings.
            using (DlgChangeZone dlg = new DlgChangeZone(this, mPanelUnit.SiteUnit.Settings, mPanelUnit.Settings, Settings.Clone() as FireLoop, 0)) {
                if (dlg.ShowDialog(mParentForm) == DialogResult.Cancel)
                    return;
                Settings.CopyFrom(dlg.LoopSettings);
                RefreshSelectedPanel();
                NotifyZonesChanged();
            }
        }
        /// <summary>
        /// Finds the loop device whose address matches the cell. A property panel is built only
        /// when both the panel model and the cell's device are fire types; otherwise, or when no
        /// address matches, null is returned.
        /// </summary>
        private Control xGenerateDevicePanel(LoopDeviceCell device) {
            foreach (FireDevice fd in mSettings.EnumerateFireDevices(false)) {
                if (fd.Address == device.Address) {
                    Lorletor.Panels.FireAll.FirePanel fp = mPanelUnit.Panel as Lorletor.Panels.FireAll.FirePanel;
                    Lorletor.Devices.Fire.FireDevice fd2 = device.Device as Lorletor.Devices.Fire.FireDevice;
                    if (fp == null || fd2 == null)
                        break;
                    return new UCFireDeviceProps(fd, mSettings, fd2, fp, mLastPanel, device);
                }
            }
            return null;
        }
        /// <summary>
        /// List entry for the copy dialog that pairs a source panel with one of its loops. ToString
        /// gives the text shown: panel address, panel text, loop number and device count.
        /// </summary>
        protected class CopyableLoop {
            public FirePanel Panel;
            public FireLoop  Loop;
            public CopyableLoop(FirePanel panel, FireLoop loop) {
                this.Panel = panel;
                this.Loop = loop;
            }
            public override string ToString() {
                return string.Format(Translations.Format(Properties.Resources.CopyableLoop), this.Panel.Address, this.Panel.Text, this.Loop.Number, this.Loop.CountDevices());
            }
        }
    }
}
