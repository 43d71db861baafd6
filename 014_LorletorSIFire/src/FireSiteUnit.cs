/*
 * Acts as the site node of a fire site in the unit tree. CreateChildren builds one panel unit per
 * panel in the site settings, followed by a zone unit, a grid map unit and a floor view unit.
 * Adding, deleting and retrieving panels change Settings and then call RefreshChildrenReq so the
 * tree is rebuilt from it. The Create… menu methods store the form they are given in mParentForm
 * and attach click handlers that later show their dialogs and message boxes over that form.
 * Retrieval and zone editing write into the site's Settings object in place and do not replace it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lorletor.Devices.Common;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.Utils;
using Lorletor.Utils.Gfx;
using Lorletor.Utils.XML;
using Panel = Lorletor.Panels.Common.Panel;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// The unit of a fire site: its children are a panel unit per panel, the zone settings, the
    /// grid map and the floor plans. It adds panels, retrieves a panel's configuration into the
    /// site, and offers the site-wide commands and tools.
    /// </summary>
    public class FireSiteUnit : SiteUnit, FloorViewUnit.IFloorViewFuncs
    {
        #region Icons

        /// <summary>
        /// Each icon size is read from the resources once, when the class is first used, and the
        /// Icon16, Icon32 and Icon64 overrides below return these shared instances.
        /// </summary>
        public static readonly Image ICON16 = Properties.Resources.network16;
        public static readonly Image ICON32 = Properties.Resources.network32;
        public static readonly Image ICON64 = Properties.Resources.network64;

        #endregion

        #region Fields

        /// <summary>
        /// Holds the form passed to the latest CreateExtra… call. The click handlers and the zone
        /// name resolving in HandleRetrieved use it as the owner of the dialogs they show.
        /// </summary>
        private Form mParentForm;

        #endregion

        #region Properties

        public override Image Icon16 { get { return ICON16; } }
        public override Image Icon32 { get { return ICON32; } }
        public override Image Icon64 { get { return ICON64; } }
        public override Image DefaultChildIcon16 { get { return Panel.IMAGE16; } }
        public override Image DefaultChildIcon32 { get { return Panel.IMAGE32; } }

        /// <summary>
        /// The settings object serves as both the unit's title source and its ID.
        /// ProcessDeleteChild returns that ID, and EditZones_Click selects it.
        /// </summary>
        public override string Title { get { return Settings.ToString(); } }
        public override ISettingsIdentifiable ID { get { return Settings; } }

        /// <summary>
        /// The same object as the base Settings, typed as a fire site.
        /// </summary>
        public new SISettings.FireSite Settings { get { return (SISettings.FireSite)base.Settings; } }

        /// <summary>
        /// Whether the site offers the hybrid tool.
        /// </summary>
        public virtual bool AllowHybridAccess { get { return true; } }

        /// <summary>
        /// Add, delete and retrieve are all enabled here; ProcessAddChild, ProcessDeleteChild,
        /// CreateRetrieve and HandleRetrieved do the work.
        /// </summary>
        public override bool SupportsAdd { get { return true; } }
        public override bool SupportsDelete { get { return true; } }
        public override bool SupportsRetrieve { get { return true; } }
        public override string AddText { get { return Translations.Format(Properties.Resources.AddPanel); } }
        public override string DeleteText { get { return Translations.Format(Properties.Resources.DeletePanel); } }

        #endregion

        #region Construction

        /// <summary>
        /// All arguments go to the base. The Settings property below then casts base.Settings back
        /// to a fire site.
        /// </summary>
        public FireSiteUnit(Unit parent, SISettings.FireSite settings, bool defaultMode)
            : base(parent, settings, defaultMode)
        {
        }

        #endregion

        #region Children

        public override IEnumerable<Unit> CreateChildren()
        {
            // Children come in a fixed order: the panel units, in the order EnumerateFirePanels
            // gives them, then the zones, grid map and floor view units.
            var units = new List<Unit>(xCreatePanelUnits());
            units.Add(new FireZonesAddressesUnit(this, this, Settings));
            units.Add(new FireGridMapUnit(this, this, Settings.GridMap));
            units.Add(new FloorViewUnit(this, this));
            return units;
        }

        private IEnumerable<FirePanelUnit> xCreatePanelUnits()
        {
            // Because this is an iterator, every enumeration builds fresh units and loads each
            // panel's type by its TypeID. PerformSanityCheck therefore checks new units, not the
            // ones already in the tree.
            foreach (SISettings.FirePanel fp in Settings.EnumerateFirePanels(true))
                yield return new FirePanelUnit(this, fp, Panel.sLoadPanel(typeof(Panels.FireAll.FirePanel), fp.TypeID, Device.FAILACTION.UNKNOWN));
        }

        /// <summary>
        /// Only panels can be deleted; the zone, grid map and floor plan units belong to the site.
        /// </summary>
        public override bool CanDeleteChild(Unit childUnit)
        {
            return childUnit is FirePanelUnit;
        }

        public override ISettingsIdentifiable ProcessAddChild(Form parent)
        {
            // All FireAll panel types are offered, narrowed to the configured type IDs when
            // UseOnlyPanelTypes is set. Each type is wrapped with its images, name and
            // description, and the panel itself is kept in the wrapper's Tag.
            var types = Panel.sLoadPanels(typeof(Panels.FireAll.FirePanel), true, false)
                .Where(p => !Defines.AppConfig.UseOnlyPanelTypes || Defines.AppConfig.OnlyPanelTypes.Contains(p.TypeID))
                .Select(p => (IAddable)new Addable(p.Image16, p.Image32, p.Image64, p.TypeName, p.TypeDescription, p))
                .ToArray();
            using (var dlg = new DlgAddItem(types, Translations.Format(Properties.Resources.Panel), Translations.Format(Properties.Resources.Panel)))
            {
                if (dlg.ShowDialog(parent) != DialogResult.OK)
                    return null;

                // The Tag of the picked item is the panel type the user chose in the dialog.
                var panel = (Panel)((Addable)dlg.ValueItem).Tag;
                // The new panel takes the lowest address no other panel of the site uses.
                int address = 1;
                // For example, with panels at addresses 1, 2 and 4, the count is nonzero for 1 and
                // 2 and zero for 3, so the new panel gets address 3. On an empty site it gets
                // address 1.
                while (Settings.CountPanelAddresses(address) > 0)
                    ++address;
                // The name typed in the dialog becomes the panel's name. The children are
                // refreshed afterwards so the new panel unit appears in the tree.
                var added = Settings.AddPanel(address, dlg.ValueName, panel, panel.TypeID);
                RefreshChildrenReq();
                return added;
            }
        }

        public override ISettingsIdentifiable ProcessDeleteChild(Form parent, Unit selectedChild)
        {
            // Any child other than a panel unit returns null and leaves the site unchanged. After
            // a panel is deleted, the site's own ID is returned.
            var panelUnit = selectedChild as FirePanelUnit;
            if (panelUnit == null)
                return null;

            Settings.DeletePanel(panelUnit.Settings);
            RefreshChildrenReq();
            return ID;
        }

        #endregion

        #region Retrieve

        public override SerialTransfer CreateRetrieve()
        {
            // The retrieve transfer carries the application version and a translated title.
            return new FireTrans.FireConfigTransfer.Retrieve(Defines.AppVersion, Translations.Format(Properties.Resources.RetrievePanelConfig));
        }

        /// <summary>
        /// The retrieved panel replaces the site's panel at the same address, or is added when the
        /// site has none there. Conflicting zone names are then offered for resolving.
        /// </summary>
        public override ISettingsIdentifiable HandleRetrieved(SerialTransfer retr)
        {
            // A missing result, or one that is not a fire panel, returns null and leaves the site
            // untouched.
            var panel = retr.Result == null ? null : retr.Result.SuccessResult as SISettings.FirePanel;
            if (panel == null)
                return null;

            // Panels are matched by address only. A match keeps the existing object and overwrites
            // it through CopyFrom, so that object is what gets returned.
            var existing = Settings.FindPanel(panel.Address);
            if (existing != null)
            {
                existing.CopyFrom(panel);
                panel = existing;
            }
            else
            {
                Settings.Panels.Add(panel);
            }

            // Zone names are resolved only after the panel is part of the site, because the
            // resolve works on the whole site's settings. The children are refreshed last.
            DlgZoneNameResolve.sResolveNamesIfReq(mParentForm, Settings);
            RefreshChildrenReq();
            return panel;
        }

        #endregion

        #region Sanity check

        public override void PerformSanityCheck(List<SanityTests.FoundError> errors)
        {
            foreach (FirePanelUnit unit in xCreatePanelUnits())
            {
                // Panels flagged IsNoneEditable are skipped. Every other panel appends its
                // findings to the caller's list.
                if (!unit.IsNoneEditable)
                    unit.PerformSanityCheck(errors);
            }
        }

        private void SanityCheck_Click(object sender, EventArgs e)
        {
            var errors = new List<SanityTests.FoundError>();
            PerformSanityCheck(errors);
            // An empty list shows a success message; any error or warning opens the error list
            // dialog instead.
            if (errors.Count > 0)
            {
                using (var dlg = new DlgErrorChecks(Settings.Name, errors))
                    dlg.ShowDialog(mParentForm);
            }
            else
                MessageBox.Show(mParentForm, Properties.Resources.NoProblems, Properties.Resources.SanityCheckSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #endregion

        #region Reports

        public override UnitReport[] CreateSupportedReports(bool thisUnitOnly)
        {
            // A single site report is returned whatever thisUnitOnly says.
            return new UnitReport[] { new FireReport(Settings, null, null, null) };
        }

        #endregion

        #region Commands and tools

        public override ToolStripItem[] CreateExtraPopupMenuItems(Form parent)
        {
            // The parent form is stored before the items are built, because the handlers attached
            // here show their dialogs over it.
            mParentForm = parent;
            var items = new List<ToolStripItem>(base.CreateExtraPopupMenuItems(parent));
            items.AddRange(xCreateSiteCommands());
            return items.ToArray();
        }

        public override ToolStripItem[] CreateExtraCommands(Form parent)
        {
            mParentForm = parent;
            var items = new List<ToolStripItem>(base.CreateExtraCommands(parent));
            items.AddRange(xCreateSiteCommands());
            return items.ToArray();
        }

        public override ToolStripItem[] CreateExtraMainButtons(Form parent)
        {
            mParentForm = parent;
            var items = new List<ToolStripItem>(base.CreateExtraMainButtons(parent));
            // The main buttons add only the sanity check, using the 32-pixel icon.
            items.Add(new ToolStripButton(Properties.Resources.SanityCheck, Properties.Resources.check32, SanityCheck_Click));
            return items.ToArray();
        }

        private IEnumerable<ToolStripItem> xCreateSiteCommands()
        {
            yield return new ToolStripMenuItem(Properties.Resources.SanityCheck, Properties.Resources.check16, SanityCheck_Click);
            yield return new ToolStripMenuItem(Properties.Resources.EditZones, Properties.Resources.editzones16, EditZones_Click);
            // The E-Vision export is offered only when EnableCGVisionBridge is set in the app
            // config.
            if (Defines.AppConfig.EnableCGVisionBridge)
                yield return new ToolStripMenuItem(Properties.Resources.ExportEVision, Properties.Resources.doc16, ExportEVision_Click);
        }

        /// <summary>
        /// The panel tools work with a panel on the serial port rather than with the site's
        /// settings, so the default unit offers them too. Each is offered when a fire panel type
        /// supports it.
        /// </summary>
        public override ToolStripItem[] CreateExtraTools(Form parent)
        {
            mParentForm = parent;
            var items = new List<ToolStripItem>(base.CreateExtraTools(parent));
            // The panel types are loaded once. Each of the next three tools is offered when at
            // least one type supports it. The hybrid tool depends on AllowHybridAccess, which a
            // subclass can override.
            var types = Panel.sLoadPanels(typeof(Panels.FireAll.FirePanel), false, false).ToList();
            if (types.Any(p => p.SupportFirmware))
                items.Add(new ToolStripMenuItem(Translations.Format(Properties.Resources.SendPanelFirmware), Properties.Resources.uploadio16, Firmware_Click));
            if (types.Any(p => p.SupportLogo))
                items.Add(new ToolStripMenuItem(Properties.Resources.SendLogo, Properties.Resources.uploadio16, Logo_Click));
            if (types.Any(p => p.SupportEventLog))
                items.Add(new ToolStripMenuItem(Properties.Resources.EventLogViewer, Properties.Resources.openmonitorlog16, LogViewer_Click));
            if (AllowHybridAccess)
                items.Add(new ToolStripMenuItem(Properties.Resources.ManageHybrid, Properties.Resources.repeateredit16, Hybrid_Click));
            // Script commands come from the Scripts folder under the application's base directory.
            // Each menu item keeps its PanelCommand in Tag, where Script_Click reads it.
            foreach (FireScriptTransfer.PanelCommand cmd in sLoadPanelCommands(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Scripts")))
                items.Add(new ToolStripMenuItem(cmd.Name, cmd.Icon16, Script_Click) { Tag = cmd });
            return items.ToArray();
        }

        /// <summary>
        /// Reads each *.script file of the folder as a panel command, in the order of their
        /// setindex. A missing folder gives none; a file that cannot be read is left out.
        /// </summary>
        public static List<FireScriptTransfer.PanelCommand> sLoadPanelCommands(string folder)
        {
            var cmds = new List<FireScriptTransfer.PanelCommand>();
            if (!Directory.Exists(folder))
                return cmds;
            // Only the folder itself is searched, not its subfolders. The list is sorted by Index
            // afterwards, so the order in which files are found does not matter; commands with
            // equal Index keep that order because OrderBy is stable.
            foreach (string file in Directory.GetFiles(folder, "*.script"))
            {
                try
                {
                    cmds.Add(new FireScriptTransfer.PanelCommand(file));
                }
                catch (Exception ex)
                {
                    // A file that fails to load is only written to the trace output and left out
                    // of the list.
                    System.Diagnostics.Trace.WriteLine(file + ": " + ex.Message);
                }
            }
            return cmds.OrderBy(r => r.Index).ToList();
        }

        private void EditZones_Click(object sender, EventArgs e)
        {
            // The dialog edits a clone, so Cancel leaves the site as it was.
            using (var dlg = new DlgEditZones(this, Settings.Clone() as SISettings.FireSite))
            {
                // On OK the edited clone is copied back into the site. The site is then selected,
                // its children rebuilt and zone listeners notified, in that order, so all of them
                // see the new settings.
                if (dlg.ShowDialog(mParentForm) != DialogResult.OK)
                    return;
                Settings.CopyFrom(dlg.Settings);
                SelectUnit(ID, null);
                RefreshChildrenReq();
                NotifyZonesChanged();
            }
        }

        private void ExportEVision_Click(object sender, EventArgs e)
        {
            // The suggested file name is the site name.
            using (var dialog = new SaveFileDialog { Filter = Properties.Resources.XmlFileFilter, FileName = Settings.Name })
            {
                if (dialog.ShowDialog(mParentForm) != DialogResult.OK)
                    return;
                try
                {
                    // Errors while filling or saving the export are shown through PrintError and
                    // do not reach the caller.
                    var export = new CGVision();
                    export.FillFrom(Settings);
                    export.Save(dialog.FileName);
                }
                catch (Exception ex)
                {
                    PrintError(mParentForm, ex);
                }
            }
        }

        private void Firmware_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = Properties.Resources.FirmwareFileFilter })
            {
                if (dialog.ShowDialog(mParentForm) != DialogResult.OK)
                    return;
                try
                {
                    // The chosen file is parsed by MotorolaSFile before anything is sent. The
                    // transfer is disposed once the send returns.
                    using (var transfer = new FireFirmwareTransfer(new MotorolaSFile(dialog.FileName)))
                        TransferSendRequired(transfer);
                }
                catch (Exception ex)
                {
                    PrintError(mParentForm, ex);
                }
            }
        }

        private void Logo_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = Properties.Resources.ImageFileFilter })
            {
                if (dialog.ShowDialog(mParentForm) != DialogResult.OK)
                    return;
                try
                {
                    // The chosen picture is turned into a black-and-white image of the size
                    // FireLogoTransfer fixes, and that image is what gets sent.
                    var image = new BlackAndWhiteImage(FireLogoTransfer.WIDTH, FireLogoTransfer.HEIGHT);
                    image.Generate(dialog.FileName, false, false, 0.5f);
                    using (var transfer = new FireLogoTransfer(image))
                        TransferSendRequired(transfer);
                }
                catch (Exception ex)
                {
                    PrintError(mParentForm, ex);
                }
            }
        }

        private void LogViewer_Click(object sender, EventArgs e)
        {
            using (var dlg = new DlgPanelLogViewer(this))
                dlg.ShowDialog(mParentForm);
        }

        private void Hybrid_Click(object sender, EventArgs e)
        {
            // The hybrid dialog works on fresh default settings, not on anything stored in the
            // site.
            var settings = new SISettings.HybridSettings();
            settings.CreateDefaultDevices();
            using (var dlg = new Hybrid.DlgMain(true, Defines.AppConfig.TechMode, settings, null, CompanyLogoSmall, DropMenuBackImg, StatusBackImg, TopRightBackImg, ButtonMenuBackImg, Defines.Branding.CompanyTitle))
                dlg.ShowDialog(mParentForm);
        }

        /// <summary>
        /// Runs the script; a file it received is saved where the user says, and opened when the
        /// script asks for that.
        /// </summary>
        private void Script_Click(object sender, EventArgs e)
        {
            // The Tag was set to the command when CreateExtraTools built this menu item.
            var cmd = (FireScriptTransfer.PanelCommand)((ToolStripItem)sender).Tag;
            using (var transfer = new FireScriptTransfer(cmd))
            {
                // When TransferSendRequired returns false, nothing is saved. Only a received file
                // as the result leads on to the save dialog.
                if (!TransferSendRequired(transfer))
                    return;
                var file = transfer.Result.SuccessResult as FireScriptTransfer.RecvFile;
                if (file == null)
                    return;
                // The filter is built from the file's type text and extension; for example,
                // ExtType "Log" and Ext "txt" give "Log (*.txt)|*.txt".
                using (var dialog = new SaveFileDialog { FileName = file.Name, Filter = string.Format("{0} (*.{1})|*.{1}", file.ExtType, file.Ext) })
                {
                    if (dialog.ShowDialog(mParentForm) != DialogResult.OK)
                        return;
                    // The data is written only after the user confirms a path. AutoOpen then hands
                    // that path to the shell to open.
                    File.WriteAllBytes(dialog.FileName, file.Data.ToArray());
                    if (file.AutoOpen)
                        System.Diagnostics.Process.Start(dialog.FileName);
                }
            }
        }

        #endregion

        #region Floor view

        /// <summary>
        /// A location names a panel, a loop or a device: the panel or loop unit is selected, and a
        /// device is selected within its loop.
        /// </summary>
        public bool IdentifyUnitSelect(SISettings.Site site, SISettings.AllocatedEntry location,
            out ISettingsIdentifiable unit, out ISettingsIdentifiable sub)
        {
            // Both outputs are cleared first, so every false return leaves them null.
            unit = sub = null;
            var panel = site.FindPanel(location.Panel) as SISettings.FirePanel;
            if (panel == null)
                return false;
            // A loop number of 0 points at the whole panel, so the panel is selected with no
            // sub-item.
            if (location.Loop == 0)
            {
                unit = panel;
                return true;
            }
            var loop = panel.FindLoop(location.Loop);
            if (loop == null)
                return false;
            unit = loop;
            // An address of 0 selects the loop alone. A device that FindDevice cannot find leaves
            // sub null, but the call still returns true.
            if (location.Address != 0)
                sub = loop.FindDevice(location.Address);
            return true;
        }

        #endregion
    }
}
