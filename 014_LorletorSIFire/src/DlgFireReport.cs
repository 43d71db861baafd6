using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lorletor.Devices.Common;
using Lorletor.SI.Config;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// The options of a fire report: its kind, the panel, loop, zone and device type it is limited
    /// to and the optional sections. On OK the choices are handed to the report through its Set
    /// methods. The selection the report was created with is preselected.
    /// </summary>
    public partial class DlgFireReport : Form
    {
        private readonly FireReport mReport;
        private readonly SISettings.FireSite mSite;
        private bool mIgnore;

        public DlgFireReport(FireReport report, SISettings.FireSite site, int? selectPanel, int? selectLoop, int? selectCombinedZone)
        {
            mReport = report;
            mSite = site;

            InitializeComponent();

            radOverview.Text = FireReport.sToString(FireReport.TYPE.Overview);
            radDevices.Text = FireReport.sToString(FireReport.TYPE.Device);
            radLoopCalc.Text = FireReport.sToString(FireReport.TYPE.LoopCalc);
            lblPanel.Text = Translations.Format(lblPanel.Text);

            try
            {
                // Filling the combos raises their change handlers; the lists below them are built
                // here in order instead.
                mIgnore = true;

                radOverview.Checked = true;

                cboPanel.Items.Add(new Option(null, Translations.Format(Properties.Resources.AnyPanel)));
                foreach (SISettings.FirePanel p in mSite.EnumerateFirePanels(true))
                {
                    int index = cboPanel.Items.Add(new Option(p.Address, string.Format(Properties.Resources.TextColonText, p.Address, p.Text)));
                    if (p.Address == selectPanel)
                        cboPanel.SelectedIndex = index;
                }
                if (cboPanel.SelectedIndex < 0)
                    cboPanel.SelectedIndex = 0;

                xFillLoops(selectLoop);

                cboZone.Items.Add(new Option(null, Properties.Resources.AnyZone));
                foreach (var zone in mSite.GenerateCombinedRelatedZones(false, selectPanel))
                {
                    // Zone numbers with no zones behind them are left out; the text is the first
                    // zone's.
                    if (zone.Value.Count == 0)
                        continue;
                    int index = cboZone.Items.Add(new Option(zone.Key, string.Format(Properties.Resources.ZoneNumberText, zone.Key, zone.Value[0].Text)));
                    if (zone.Key == selectCombinedZone)
                        cboZone.SelectedIndex = index;
                }
                if (cboZone.SelectedIndex < 0)
                    cboZone.SelectedIndex = 0;

                xFillDeviceTypes();
            }
            finally
            {
                mIgnore = false;
            }

            xDoDisables();
        }

        /// <summary>
        /// The selected panel's loops, or none when no panel is selected.
        /// </summary>
        private void xFillLoops(int? selectLoop)
        {
            cboLoop.Items.Clear();
            cboLoop.Items.Add(new Option(null, Properties.Resources.AnyLoop));
            int? panel = xSelected(cboPanel);
            SISettings.FirePanel panelSettings = panel.HasValue ? mSite.FindPanel(panel.Value) : null;
            if (panelSettings != null)
            {
                foreach (SISettings.FireLoop l in panelSettings.EnumerateFireLoops(true))
                {
                    int index = cboLoop.Items.Add(new Option(l.Number, string.Format(Properties.Resources.LoopNumber, l.Number)));
                    if (l.Number == selectLoop)
                        cboLoop.SelectedIndex = index;
                }
            }
            if (cboLoop.SelectedIndex < 0)
                cboLoop.SelectedIndex = 0;
        }

        /// <summary>
        /// The device types the site's panels support, each listed once by type ID.
        /// </summary>
        private void xFillDeviceTypes()
        {
            cboDeviceType.Items.Clear();
            cboDeviceType.Items.Add(new Option(null, Properties.Resources.AnyDevice));
            SortedList<int, string> types = new SortedList<int, string>();
            foreach (SISettings.FirePanel p in mSite.EnumerateFirePanels(true))
            {
                Panels.Common.Panel panel = Panels.Common.Panel.sLoadPanel(typeof(Panels.FireAll.FirePanel), p.TypeID, Device.FAILACTION.NULL);
                if (panel == null)
                    continue;
                foreach (Device d in Device.sCreateFromDeviceType(panel.SupportedDevices))
                    types[d.TypeID] = d.DeviceTypeName;
            }
            foreach (var type in types)
                cboDeviceType.Items.Add(new Option(type.Key, type.Value));
            cboDeviceType.SelectedIndex = 0;
        }

        private static int? xSelected(ComboBox cbo)
        {
            Option option = cbo.SelectedItem as Option;
            return option == null ? null : option.Value as int?;
        }

        private FireReport.TYPE xSelectedType()
        {
            if (radDevices.Checked)
                return FireReport.TYPE.Device;
            if (radLoopCalc.Checked)
                return FireReport.TYPE.LoopCalc;
            return FireReport.TYPE.Overview;
        }

        /// <summary>
        /// A loop needs a panel and a zone a loop. The device type applies to the devices report
        /// only, the optional sections to the overview only, and the loop calculation is made for
        /// one panel.
        /// </summary>
        private void xDoDisables()
        {
            FireReport.TYPE type = xSelectedType();
            bool hasPanel = xSelected(cboPanel).HasValue;

            cboLoop.Enabled = lblLoop.Enabled = hasPanel && type != FireReport.TYPE.LoopCalc;
            cboZone.Enabled = lblZone.Enabled = cboLoop.Enabled && xSelected(cboLoop).HasValue;
            cboDeviceType.Enabled = lblDeviceType.Enabled = type == FireReport.TYPE.Device;
            chkLoopDetails.Enabled = chkZoneGroups.Enabled = type == FireReport.TYPE.Overview;
            btnOK.Enabled = type != FireReport.TYPE.LoopCalc || hasPanel;
        }

        private void type_CheckedChanged(object sender, EventArgs e)
        {
            if (mIgnore) return;
            xDoDisables();
        }

        private void cboPanel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mIgnore) return;
            xFillLoops(null);
            xDoDisables();
        }

        private void cboLoop_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mIgnore) return;
            xDoDisables();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only enabled choices are handed over, so a zone is never set without its loop.
            int? panel = xSelected(cboPanel);
            int? loop = cboLoop.Enabled ? xSelected(cboLoop) : null;
            int? zone = cboZone.Enabled ? xSelected(cboZone) : null;
            int? deviceType = cboDeviceType.Enabled ? xSelected(cboDeviceType) : null;

            if (panel.HasValue)
                mReport.SetOnlyPanel(panel.Value);
            if (loop.HasValue)
                mReport.SetOnlyLoop(loop.Value);
            if (zone.HasValue)
                mReport.SetOnlyZoneNo(zone.Value);
            if (deviceType.HasValue)
                mReport.SetDeviceType(deviceType.Value);
            // SetType names the report, so it comes after the selection.
            mReport.SetType(xSelectedType(), chkLoopDetails.Enabled && chkLoopDetails.Checked, chkZoneGroups.Enabled && chkZoneGroups.Checked);

            DialogResult = DialogResult.OK;
        }
    }
}
