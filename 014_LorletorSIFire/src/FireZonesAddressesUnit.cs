/*
 * Three tree units for fire-system zone configuration, each built on Unit and each supplying
 * icons, a title, a settings identity, an editor control and a report list. FireZonesAddressesUnit
 * makes one FireZoneAddressesUnit child per zone number, taken from the site's combined related
 * zones. FireZoneGroupsUnit opens a zone-group editor built from the site, panel and group
 * settings. FireZoneUnit shows one loop zone's devices in a UCLoop panel and offers text-editor,
 * change-zone and rename actions. These dialogs write their results into the live settings and
 * then refresh the tree or the panel; the form that owns each dialog is the one stored when the
 * menu or commands were last built.
 */
using Lorletor.SI.Common;
using static Lorletor.SI.Config.SISettings;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Lorletor.SI.Fire
{
    public class FireZonesAddressesUnit : Unit
    {
        public static readonly Image ICON16 = Properties.Resources.editzones16;
        public static readonly Image ICON32 = Properties.Resources.editzones32;
        public static readonly Image ICON64 = Properties.Resources.editzones64;

        private readonly FireSite mSettings;
        private readonly FireSiteUnit mSiteUnit;
        /// <summary>
        /// Identity of this unit, wrapping the site settings with a fixed sub-tag so the unit is
        /// told apart from the site unit that shares the same FireSite.
        /// </summary>
        private readonly ISettingsIdentifiable mID;

        public override Image Icon16 { get { return ICON16; } }
        public override Image Icon32 { get { return ICON32; } }
        public override Image Icon64 { get { return ICON64; } }

        public override string Title { get { return Properties.Resources.ZoneSettings; } }
        public override ISettingsIdentifiable ID { get { return mID; } }

        public FireSite Settings { get { return mSettings; } }

        public override bool AutoRefreshChildrenOnZoneChanges { get { return true; } }

        public FireZonesAddressesUnit(Unit parent, FireSiteUnit siteUnit, FireSite settings)
            : base(parent)
        {
            mSiteUnit = siteUnit;
            mSettings = settings;
            mID = new SettingsIdentifiable.MiscSub(mSettings, "ZONEADDRESSES");
        }
        public override Control CreatePanel(Form parent, ISettingsIdentifiable subID)
        {
            // The editor is a generic list of this unit's children; subID is not used.
            return new UCChildList(parent, Title, this, null);
        }

        public override UnitReport[] CreateSupportedReports(Boolean thisUnitOnly)
        {
            // The result is the parent's reports, included only when thisUnitOnly is false,
            // followed by the base reports. The parent is always asked for its full list, even
            // when that list is then discarded.
            UnitReport[] baseReports = base.CreateSupportedReports(thisUnitOnly);
            UnitReport[] parentReports = Parent.CreateSupportedReports(false);
            List<UnitReport> allReports = new List<UnitReport>();
            if (!thisUnitOnly && parentReports != null) allReports.AddRange(parentReports);
            if (baseReports != null) allReports.AddRange(baseReports);
            return allReports.ToArray();
        }

        public override IEnumerable<Unit> CreateChildren()
        {
            List<Unit> result = new List<Unit>();
            // The SortedList is keyed by zone number, so children come out in ascending zone
            // order, and each child receives that number's list of related zones.
            SortedList<Int32, List<FireZone>> sortedZones = mSettings.GenerateCombinedRelatedZones(true);
            foreach (Int32 zoneNumber in sortedZones.Keys)
            {
                result.Add(new FireZoneAddressesUnit(this, mSiteUnit, mSettings, zoneNumber, sortedZones[zoneNumber]));
            }
            return result.ToArray();
        }
    }
    public class FireZoneGroupsUnit : Unit
    {
        public static readonly Image ICON16 = Properties.Resources.zones16;
        public static readonly Image ICON32 = Properties.Resources.zones32;
        public static readonly Image ICON64 = Properties.Resources.zones64;

        private readonly FireZoneGroups mSettings;
        private readonly FirePanelUnit mPanelUnit;

        public override Image Icon16 { get { return ICON16; } }
        public override Image Icon32 { get { return ICON32; } }
        public override Image Icon64 { get { return ICON64; } }

        public override string Title { get { return Properties.Resources.ZoneGroups; } }
        /// <summary>
        /// The group settings object is itself the identity of this unit.
        /// </summary>
        public override ISettingsIdentifiable ID { get { return mSettings; } }

        public FireZoneGroups Settings { get { return mSettings; } }

        public FireZoneGroupsUnit(Unit parent, FirePanelUnit panelUnit, FireZoneGroups settings)
            : base(parent)
        {
            mPanelUnit = panelUnit;
            mSettings = settings;
        }
        public override Control CreatePanel(Form parent, ISettingsIdentifiable subID)
        {
            // The editor receives the site settings through the panel unit's site unit, plus the
            // panel settings and the group settings.
            return new UCZoneGroups(mPanelUnit.SiteUnit.Settings, mPanelUnit.Settings, mSettings);
        }
        public override UnitReport[] CreateSupportedReports(Boolean thisUnitOnly)
        {
            UnitReport[] baseReports = base.CreateSupportedReports(thisUnitOnly);
            UnitReport[] parentReports = Parent.CreateSupportedReports(false);
            List<UnitReport> allReports = new List<UnitReport>();
            if (!thisUnitOnly && parentReports != null) allReports.AddRange(parentReports);
            if (baseReports != null) allReports.AddRange(baseReports);
            return allReports.ToArray();
        }
    }
	
    public class FireZoneUnit : Unit
    {
        public static readonly Image ICON16 = Properties.Resources.zone16;
        public static readonly Image ICON32 = Properties.Resources.zone32;
        public static readonly Image ICON64 = Properties.Resources.zone64;

        private readonly FireLoopZone mSettings;
        private readonly FirePanelUnit mPanelUnit;
        private readonly FireLoopUnit mLoopUnit;
        private readonly DeviceHandler mDeviceHandler;
        /// <summary>
        /// Most recent loop view made by CreatePanel; xGenerateDevicePanel hands it to each device
        /// property panel, so it is null until a panel has been created.
        /// </summary>
        private UCLoop mLastPanel;
        /// <summary>
        /// Owner for this unit's dialogs, stored whenever popup menu items or commands are built;
        /// it stays null until one of those has run.
        /// </summary>
        private Form mParentForm;

        public override Image Icon16 { get { return ICON16; } }
        public override Image Icon32 { get { return ICON32; } }
        public override Image Icon64 { get { return ICON64; } }

        public override String Title
        {
            get
            {
                // The zone text is looked up by the loop-local number, but the number shown is the
                // panel-calculated one. If the zone is missing or its text is empty, the title is
                // that number with empty text.
                FireZone zone = mPanelUnit.Settings.FindZone(mSettings.Number);
                String zoneText = ((zone != null) && !String.IsNullOrEmpty(zone.Text)) ? zone.Text : String.Empty;
                return String.Format(Properties.Resources.TextColonText, mPanelUnit.Settings.CalculateZone(mSettings), zoneText);
            }
        }
        public override ISettingsIdentifiable ID { get { return mSettings; } }

        public FireLoopZone Settings { get { return mSettings; } }

        public FireZoneUnit(Unit parent, FirePanelUnit panelUnit, FireLoopUnit loopUnit, FireLoopZone settings)
            : base(parent)
        {
            mPanelUnit = panelUnit;
            mLoopUnit = loopUnit;
            mSettings = settings;
            mDeviceHandler = new DeviceHandler();
        }
        public override Control CreatePanel(Form parent, ISettingsIdentifiable subID)
        {
            // Builds a panel / loop / zone path for the view header, with the zone shown as its
            // calculated number.
            String pathTextMask = Properties.Resources.TextSlashTextSlashText;
            String pathText = string.Format(pathTextMask,
                                            mPanelUnit.Title,
                                            string.Format(Properties.Resources.LoopNumber, mLoopUnit.Settings.Number),
                                            string.Format(Properties.Resources.ZoneNumber, mPanelUnit.Settings.CalculateZone(mSettings)));
            // Devices can be added or removed in tech mode, or when the panel itself permits GUI
            // edits.
            bool allowEdit = Defines.AppConfig.TechMode || mPanelUnit.Panel.AllowGUIToAddOrRemoveDevices;
            // The device detail panels come from xGenerateDevicePanel and the extra device menu
            // items from this unit's DeviceHandler. The pre-draw, popup, fire render, info-icon
            // and pre-process hooks are the static ones shared with FireLoopUnit.
            mLastPanel = new UCLoop(
                parent,
                mPanelUnit,
                this,
                mPanelUnit.Settings.ZoneBaseAddress,
                mSettings.Number,
                pathText,
                mPanelUnit.SiteUnit.Settings,
                mPanelUnit.Settings,
                mLoopUnit.Settings,
                mPanelUnit.SiteUnit.Settings.Floors,
                subID,
                Properties.Resources.Zone,
                allowEdit,
                true,
                xGenerateDevicePanel,
                mDeviceHandler.GenerateExtraMenuItems,
                FireLoopUnit.sPreDrawDevice,
                FireLoopUnit.sCreateDetailsPopup,
                new LoopDeviceCell.RenderStage[] { FireLoopUnit.sRenderFire },
                FireLoopUnit.sGenerateInfoIcons,
                FireLoopUnit.sPreProcessDevice);

            // Scans the loop's devices in enumeration order and marks only the first one flagged
            // HighlightAssociated; the break stops any later flagged device from being marked.
            foreach (FireDevice device in mLoopUnit.Settings.EnumerateFireDevices(false))
            {
                if (device.HighlightAssociated)
                {
                    mLastPanel.SetHighlightSourceOnly(device.Address, LoopDeviceCell.COLOR_ASSOCIATED);
                    break;
                }
            }

            return mLastPanel;
        }

        public override UnitReport[] CreateSupportedReports(Boolean thisUnitOnly)
        {
            UnitReport[] baseReports = base.CreateSupportedReports(thisUnitOnly);
            UnitReport[] parentReports = Parent.CreateSupportedReports(false);
            List<UnitReport> allReports = new List<UnitReport>();
            if (!thisUnitOnly && parentReports != null) allReports.AddRange(parentReports);
            if (baseReports != null) allReports.AddRange(baseReports);
            // The zone-scoped FireReport is appended after the parent and base reports, even when
            // thisUnitOnly is true. It is keyed by panel address, loop number and calculated zone.
            allReports.Add(new FireReport(
                mPanelUnit.SiteUnit.Settings,
                mPanelUnit.Settings.Address,
                mLoopUnit.Settings.Number,
                mPanelUnit.Settings.CalculateZone(mSettings.Number)));
            return allReports.ToArray();
        }

        public override ToolStripItem[] CreateExtraPopupMenuItems(Form parent)
        {
            // Base items come first and the zone actions are appended after them.
            List<ToolStripItem> contextMenuItems = new List<ToolStripItem>(base.CreateExtraPopupMenuItems(parent));
            mParentForm = parent;
            contextMenuItems.Add(new ToolStripMenuItem(Properties.Resources.TextEditor, Properties.Resources.pencelpaper16, TextEditor_Click));
            contextMenuItems.Add(new ToolStripMenuItem(Properties.Resources.ChangeZone, Common.Properties.Resources.movetozone16, ChangeZone_Click));
			
            ToolStripMenuItem renameItem = new ToolStripMenuItem(Properties.Resources.Rename, Properties.Resources.editzone16, EditZone_Click);
            // Renaming is restricted only when the grid map is on. There it is disabled if the
            // calculated zone belongs to an input set that sets zone names, or to any output set.
            // With the grid map off, rename stays enabled.
            if (mPanelUnit.SiteUnit.Settings.GridMap.Enabled)
            {
                int calcZone = mPanelUnit.Settings.CalculateZone(mSettings.Number);

                // don't allow user to edit the text for zones that are part of an I/O set
                FireInputSet ins = mPanelUnit.SiteUnit.Settings.InputSets.FindSetForZone(calcZone);
                FireOutputSet outs = mPanelUnit.SiteUnit.Settings.OutputSets.FindSetForZone(calcZone);
                if ((ins != null && ins.SetZoneName) || outs != null)
                {
                    renameItem.Enabled = false;
                }
            }
            contextMenuItems.Add(renameItem);
            return contextMenuItems.ToArray();
        }

        /// <summary>
        /// Builds the same three actions, with the same rename rule, for the command strip; a
        /// change to either method's item list or rename rule needs the same change in the other.
        /// </summary>
        public override ToolStripItem[] CreateExtraCommands(Form parent)
        {
            List<ToolStripItem> cmdItems = new List<ToolStripItem>(base.CreateExtraCommands(parent));
            mParentForm = parent;
            cmdItems.Add(new ToolStripMenuItem(Properties.Resources.TextEditor, Properties.Resources.pencelpaper16, TextEditor_Click));
            cmdItems.Add(new ToolStripMenuItem(Properties.Resources.ChangeZone, Common.Properties.Resources.movetozone16, ChangeZone_Click));
            ToolStripMenuItem renameItem = new ToolStripMenuItem(Properties.Resources.Rename, Properties.Resources.editzone16, EditZone_Click);
            if (mPanelUnit.SiteUnit.Settings.GridMap.Enabled)
            {
                int calcZone = mPanelUnit.Settings.CalculateZone(mSettings.Number);

                // don't allow user to edit the text for zones that are part of an I/O set
                FireInputSet ins = mPanelUnit.SiteUnit.Settings.InputSets.FindSetForZone(calcZone);
                FireOutputSet outs = mPanelUnit.SiteUnit.Settings.OutputSets.FindSetForZone(calcZone);
                if ((ins != null && ins.SetZoneName) || outs != null)
                {
                    renameItem.Enabled = false;
                }
            }
            cmdItems.Add(renameItem);
            return cmdItems.ToArray();
        }

        public void TextEditor_Click(Object sender, EventArgs e)
        {
            // The dialog edits a clone of the site settings, so Cancel leaves the live settings
            // untouched; on any other result the clone is copied back wholesale.
            using (DlgTextManager f = new DlgTextManager(
                this,
                mPanelUnit.SiteUnit.Settings.Clone() as FireSite,
                mPanelUnit.Settings.Address,
                mLoopUnit.Settings.Number,
                mPanelUnit.Settings.CalculateZone(mSettings)))
            {
                if (f.ShowDialog(mParentForm) == DialogResult.Cancel) return;
                mPanelUnit.SiteUnit.Settings.CopyFrom(f.Settings);
                //adding changed names to unit tree so that new names show
                mPanelUnit.SiteUnit.SelectUnit(mPanelUnit.SiteUnit.ID, null);
                mPanelUnit.SiteUnit.RefreshChildrenReq();
                mPanelUnit.SiteUnit.SelectUnit(ID, null);
                //end 1102
            }
        }

        public void EditZone_Click(Object sender, EventArgs e)
        {
            // As in Title, a zone missing from the panel settings gives empty starting text.
            FireZone editZone = mPanelUnit.Settings.FindZone(mSettings.Number);
            using (DlgEditText f = new DlgEditText(Properties.Resources.EditZone, Properties.Resources.Zone, (editZone != null) ? editZone.Text : String.Empty))
            {
                if (f.ShowDialog(mParentForm) == DialogResult.Cancel) return;
                // Renaming goes by calculated zone number, and every related zone across the site
                // gets the same text. For example, if three FireZone entries relate to that
                // number, all three are changed.
                int calcZone = mPanelUnit.Settings.CalculateZone(mSettings.Number);

                List<FireZone> zones = mPanelUnit.SiteUnit.Settings.FindRelatedZones(calcZone);
                foreach (FireZone zone in zones)
                {
                    zone.Text = f.Value;
                }
                // Same refresh-and-reselect sequence as TextEditor_Click, so the new name shows in
                // titles.
                mPanelUnit.SiteUnit.SelectUnit(mPanelUnit.SiteUnit.ID, null);
                mPanelUnit.SiteUnit.RefreshChildrenReq();
                mPanelUnit.SiteUnit.SelectUnit(ID, null);
            }
        }

        public void ChangeZone_Click(Object sender, EventArgs e)
        {
            // The dialog works on a clone of the loop settings; only a non-Cancel result copies
            // the edited loop back before the open panel is refreshed.
            using (DlgChangeZone f = new DlgChangeZone(this, mPanelUnit.SiteUnit.Settings, mPanelUnit.Settings, mLoopUnit.Settings.Clone() as FireLoop, mSettings.Number))
            {
                if (f.ShowDialog(mParentForm) == DialogResult.Cancel) return;
                mLoopUnit.Settings.CopyFrom(f.LoopSettings);
                RefreshSelectedPanel();
            }
        }

        /// <summary>
        /// Matches the clicked cell to a loop device by address. It returns null if no device
        /// matches, if the panel is not a FireAll.FirePanel, or if the cell's device data is not a
        /// Devices.Fire.FireDevice.
        /// </summary>
        private Control xGenerateDevicePanel(LoopDeviceCell device)
        {
            foreach (FireDevice fd in mLoopUnit.Settings.EnumerateFireDevices(false))
            {
                if (fd.Address == device.Address)
                {
                    Panels.FireAll.FirePanel p = mPanelUnit.Panel as Panels.FireAll.FirePanel;
                    Devices.Fire.FireDevice devData = device.Device as Devices.Fire.FireDevice;
                    if (p == null || devData == null) return null;
                    // The property panel is tied to mLastPanel, so this must only run for cells of
                    // the view made by the latest CreatePanel.
                    return new UCFireDeviceProps(fd, mLoopUnit.Settings, devData, p, mLastPanel, device);
                }
            }
            return null;
        }
    }
}
