/*
 * Drives the Loop Calculator's forms and user controls directly, without a running message loop:
 * private fields and event handlers are reached through App.Get and App.Call, and any dialogs they
 * raise are answered by App.Answering. Each test first calls App.Start, which loads the Fire
 * product set into the program's static state, and then mostly works on a quote from App.Quote
 * (one DF6000 with one loop). Assertions read the QuoteSettings model back, to show that each
 * control writes through to it, and the report tests also write HTML files into the temporary
 * folder that Start returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lorletor.Devices.Fire;
using Lorletor.Reporting;
using Lorletor.SI.LoopCalculator;
using Lorletor.Utils.XML;
using LoopCalculator;
using Xunit;

namespace Dallatia.Tests.LoopCalc
{
    /// <summary>
    /// The Loop Calculator's windows, each job through the program's own forms and controls.
    /// </summary>
    public class FormTests
    {
        /// <summary>
        /// Panel and loop numbers start at 1, as in App.Quote's panel 1, loop 1.
        /// </summary>
        static QuoteSettings.PanelLoopLocation Loc(int panel, int loop) => new QuoteSettings.PanelLoopLocation(panel, loop);

        /// <summary>
        /// Types a quantity into the Devices grid, as a user ending a cell edit.
        /// </summary>
        static void Type(UCProducts products, string productID, string column, string text)
        {
            // The row is found by the OrderProduct in its Tag and the column by its header text,
            // for example "P1 L1" for panel 1 loop 1 or "P1" for the panel itself.
            var grid = App.Get<DataGridView>(products, "dgvProducts");
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => (r.Tag as OrderProduct)?.ID == productID);
            DataGridViewColumn col = grid.Columns.Cast<DataGridViewColumn>().First(r => r.HeaderText == column);
            row.Cells[col.Index].Value = text;
            // Setting the cell value alone does not reach the quote; the private CellEndEdit
            // handler is called the way the grid calls it after an edit.
            App.Call(products, "dgvProducts_CellEndEdit", grid, new DataGridViewCellEventArgs(col.Index, row.Index));
        }

        [Fact]
        public void QuoteIsSavedReopenedAndUnsavedChangesAreAskedAbout()
        {
            // App.Start returns a fresh temporary folder, which also holds the saved quote.
            string path = Path.Combine(App.Start(), "quote.lcq");
            using (var main = new DlgMain(null))
            {
                var q = App.Get<QuoteSettings>(main, "mSettings");
                q.Setup.Name = "Site A";
                Assert.True(main.SettingsChanged);
                // xSave is private; it returns true on success, clears SettingsChanged and puts
                // the path first in the recent-files list.
                Assert.True((bool)App.Call(main, "xSave", path));
                Assert.False(main.SettingsChanged);
                Assert.Equal(path, AppSettingsBasic<QBData>.Default.RecentOpened.First());

                q.Setup.Name = "Site B";
                // The unsaved-changes question is answered Cancel, so xTryClearSettings returns
                // false and the quote stays open.
                var seen = App.Answering(DialogResult.Cancel, () => Assert.False((bool)App.Call(main, "xTryClearSettings")));
                Assert.Equal(new[] { App.Res("SettingsChangedMsg") }, seen);
            }

            // The file on disk keeps the first save ("Site A"), because the later change was never
            // saved.
            Assert.Equal(QuoteSettings.CURRENTFILEVERSION, Settings.sLoad<QuoteSettings>(path).FileVersion);
            using (var main = new DlgMain(path))
                Assert.Contains("Site A", main.Text);
        }

        [Fact]
        public void DetailsAndDevicesTabsEditTheQuote()
        {
            App.Start();
            QuoteSettings q = App.Quote(0);

            var details = new UCDetails();
            int calculations = 0;
            details.OnCalculationRequired += s => calculations++;
            details.Settings = q;
            App.Get<TextBox>(details, "txtSiteName").Text = "North wing";
            App.Get<NumericUpDown>(details, "numBuyDiscount").Value = 12.5M;
            Assert.Equal("North wing", q.Setup.Name);
            Assert.Equal(12.5M, q.Setup.BuyDiscount);
            // The two edits together raise OnCalculationRequired only once.
            Assert.Equal(1, calculations);

            var products = new UCProducts();
            QuoteSettings.PanelLoopLocation changed = null;
            products.OnLoopStructureChange += (s, location, prods) => changed = location;
            products.Settings = q;
            Type(products, "MCP100", "P1 L1", "4");
            // Typing 4 into the "P1 L1" cell stores the quantity at location (1, 1) and reports
            // that location through OnLoopStructureChange.
            Assert.Equal(4, q.Products.Single(r => r.ID == "MCP100").GetQuantityVolumes(Loc(1, 1)).Total);
            Assert.Equal(Loc(1, 1), changed);
            // A loop device is not counted on the panel itself; a conventional sounder is.
            Type(products, "MCP100", "P1", "2");
            Type(products, "CSND200", "P1", "3");
            // A PanelLoopLocation with only a panel number is the panel-level count; the MCP100
            // entry of 2 is not stored there.
            Assert.Equal(0, q.Products.Single(r => r.ID == "MCP100").GetQuantityVolumes(new QuoteSettings.PanelLoopLocation(1)).Total);
            Assert.Equal(3, q.Products.Single(r => r.ID == "CSND200").GetQuantityVolumes(new QuoteSettings.PanelLoopLocation(1)).Total);
        }

        [Fact]
        public void PanelsAndLoopsAreAddedAndEdited()
        {
            App.Start();
            var q = new QuoteSettings();
            var panels = new UCPanelsLoopsParallel();
            int structure = 0;
            panels.OnStructureChange += s => structure++;
            panels.Settings = q;

            // AddPanel opens a DlgEditList, which Answering confirms with OK.
            App.Answering(DialogResult.OK, () => panels.AddPanel(App.Products.Products.First(r => r.ID == "CF1200")));
            QuoteSettings.Panel panel = q.Panels.Single();
            Assert.Equal("CF1200", panel.ID);
            // A CF1200 gets two loops when added, and one unlooped unit of the panel is counted in
            // the products.
            Assert.Equal(2, panel.Loops.Count);
            Assert.Equal(1, q.Products.Single(r => r.ID == "CF1200").UnloopedQuantity);
            Assert.True(structure > 0);

            var panelProps = new UCPanelProps(panels);
            panelProps.SetSettings(q, panel);
            App.Get<NumericUpDown>(panelProps, "numLoops").Value = 1;
            // Setting numLoops alone changes nothing; the loops are cut to one only when the
            // button handler runs.
            App.Call(panelProps, "btFixLoops_Click", null, EventArgs.Empty);
            Assert.Single(panel.Loops);

            var loopProps = new UCLoopProps();
            loopProps.InitSettings(q, panel, panel.Loops[0]);
            var cables = App.Get<ComboBox>(loopProps, "cboCableType");
            cables.SelectedItem = cables.Items.Cast<Cable>().First(r => r.Type == Cable.TYPE.CUSTOM);
            App.Get<NumericUpDown>(loopProps, "numImpedance").Value = 20;
            Assert.Equal(Cable.TYPE.CUSTOM, panel.Loops[0].Cable.Type);
            Assert.Equal(20M, panel.Loops[0].Cable.Impedance);
        }

        [Fact]
        public void EachLoopKeepsItsOwnCustomCable()
        {
            App.Start();
            QuoteSettings q = App.Quote(0);
            QuoteSettings.Panel panel = q.Panels[0];
            panel.CreateAnyReqLoops(2);
            panel.Loops[1].Cable = new Cable(Cable.TYPE.CUSTOM) { Impedance = 30 };

            var loopProps = new UCLoopProps();
            loopProps.InitSettings(q, panel, panel.Loops[0]);
            var cables = App.Get<ComboBox>(loopProps, "cboCableType");
            cables.SelectedItem = cables.Items.Cast<Cable>().First(r => r.Type == Cable.TYPE.CUSTOM);
            App.Get<NumericUpDown>(loopProps, "numImpedance").Value = 20;
            // Opening loop 1 after editing loop 0 must neither carry 20 over to loop 1 nor let
            // loop 1's 30 replace loop 0's value.
            loopProps.InitSettings(q, panel, panel.Loops[1]);

            Assert.Equal(20M, panel.Loops[0].Cable.Impedance);
            Assert.Equal(30M, panel.Loops[1].Cable.Impedance);
        }

        [Fact]
        public void ChangingTheCodeOfADeviceWithoutVolumeTakesItOffTheNoVolumeCount()
        {
            App.Start();
            QuoteSettings q = App.Quote(0);
            QuoteSettings.Panel panel = q.Panels[0];
            var device = new QuoteSettings.Device { ID = "OPT100", Address = 1 };
            panel.Loops[0].Devices.Add(device);
            // This device is counted with no volume; another OPT100 on the loop has the low volume.
            q.Products.Single(r => r.ID == "OPT100").SetQuantityVolumes(Loc(1, 1), new QuoteSettings.VolumeQuantity { Low = 1, Any = 1 });

            var props = new UCDeviceProps(new UCPanelsLoopsParallel());
            props.InitSettings(q, panel, panel.Loops[0], device, null, true);
            var codes = App.Get<ComboBox>(props, "cboCode");
            // Choosing MCP100 moves this device off OPT100, so only the no-volume count (Any)
            // drops, from 1 to 0.
            codes.SelectedItem = codes.Items.Cast<Option>().First(r => (string)r.Value == "MCP100");

            QuoteSettings.VolumeQuantity left = q.Products.Single(r => r.ID == "OPT100").GetQuantityVolumes(Loc(1, 1));
            Assert.Equal(1, left.Low);
            Assert.Equal(0, left.Any);
        }

        [Fact]
        public void ZoneMonitorTakesConventionalDevicesOnItsSpurs()
        {
            App.Start();
            QuoteSettings q = App.Quote(0);
            QuoteSettings.Panel panel = q.Panels[0];
            var zmu = new QuoteSettings.Device { ID = "CZMU352", Address = 1 };
            panel.Loops[0].Devices.Add(zmu);
            // The program's private sGetDevice returns the device type for the ZMU's TYPEID, which
            // the props control needs to show the ZMU fields.
            var type = (Lorletor.Devices.Common.Device)App.Call(App.Program, "sGetDevice", ZoneMonitorUnit.TYPEID, typeof(FireDevice));

            var props = new UCDeviceProps(new UCPanelsLoopsParallel());
            props.InitSettings(q, panel, panel.Loops[0], zmu, type, true);
            App.Get<NumericUpDown>(props, "numZMULenDet").Value = 120;
            // btAdd adds a conventional device to the ZMU's first spur, and its product is counted
            // on loop (1, 1).
            App.Call(props, "btAdd_Click", null, EventArgs.Empty);

            Assert.Equal(120, zmu.ZMUCableLengthDet);
            QuoteSettings.SubDevice sub = zmu.ZMUDevices.Single();
            Assert.Equal(1, q.Products.Single(r => r.ID == sub.ID).GetQuantityVolumes(Loc(1, 1)).Total);

            // The results hang the detector on the ZMU's first spur.
            var results = new UCResults();
            results.Settings = q;
            // Setting Settings on UCResults builds the calculation model; the one loop device is
            // the ZMU.
            Device calc = results.PanelSets[0].Loops[0].LoopSettings.Devices.Single();
            Assert.Equal(120, calc.SpurCableLength0);
            Assert.Equal(Device.SPUR_CABLE_0, calc.SpurDevices.Single().SpurCableIndex);
        }

        [Fact]
        public void ZoneMonitorIsCountedAsAZMUInItsLoopsResults()
        {
            App.Start();
            QuoteSettings q = App.Quote(0);
            q.Panels[0].Loops[0].Devices.Add(new QuoteSettings.Device { ID = "CZMU352", Address = 1 });
            var results = new UCResults();
            results.Settings = q;
            // The ZMU is counted apart from the loop's plain devices.
            Assert.Equal(1, results.PanelSets[0].Loops[0].ZMUDeviceCount);
        }

        [Fact]
        public void ResultsShowEachLoopsStateAndFoldAway()
        {
            App.Start();
            // 250 optical detectors on one loop are more than one loop may hold.
            QuoteSettings q = App.Quote(250);
            var results = new UCResults();
            results.Settings = q;

            UCResults.PanelSet set = results.PanelSets.Single();
            Assert.Equal(250, set.Loops.Single().DeviceCount);
            Assert.Equal(LoopMathTests.R("TooManyDevices"), set.Loops[0].Message);
            // The panel stays OK even though its loop carries the TooManyDevices message.
            Assert.Equal(PnlLoopStats.STATE.OK, set.Panel.State);

            // Closing all folds away both the result rows and the Expanded flags stored in the
            // quote's panels and loops.
            App.Call(results, "btCloseAll_Click", null, EventArgs.Empty);
            Assert.False(set.Loops[0].Expanded);
            Assert.False(q.Panels[0].Expanded);
            Assert.False(q.Panels[0].Loops[0].Expanded);
        }

        [Fact]
        public void ReportsAreWrittenThroughTheirStylesheets()
        {
            string dir = App.Start();
            QuoteSettings q = App.Quote(250);
            q.Setup.Name = "Report site";
            var results = new UCResults();
            results.Settings = q;

            string load = Path.Combine(dir, "load.html");
            // The load report is built from UCResults' calculated data and the quote, then written
            // through its XSLT to load.html.
            LoopCalcReport.Generate(DlgReportLoad.sGetXSLTPath(DlgReportLoad.LOAD_REPORT_XSLT), DlgReportLoad.sBuildCalcData(results, q),
                new ReportParams(), null, load);
            string html = File.ReadAllText(load);
            Assert.Contains("Report site", html);
            Assert.Contains("DF6000", html);
            Assert.Contains(LoopMathTests.R("TooManyDevices"), html);

            string products = Path.Combine(dir, "products.html");
            // Descriptions are filled from the program's ProductsByID map first, otherwise the
            // product report would lack "Optical smoke detector".
            q.UpdateProductDescriptions(App.Get<System.Collections.Generic.Dictionary<string, OrderProduct>>(App.Program, "ProductsByID"));
            var data = new ProductData();
            data.BuildData(q);
            ProductReport.Generate(DlgReportLoad.sGetXSLTPath(DlgReportLoad.PRODUCT_REPORT_XSLT), data, new ReportParams(), null, products);
            html = File.ReadAllText(products);
            Assert.Contains("Optical smoke detector", html);
            // ">250<" matches the quantity as the whole text of one HTML element.
            Assert.Contains(">250<", html);

            // The dialog runs the given work; when it throws, ShowDialog still returns and the
            // exception is kept in Error.
            using (var dlg = new DlgReportLoad("Report", () => throw new IOException("disk full")))
            {
                dlg.ShowDialog();
                Assert.IsType<IOException>(dlg.Error);
            }
        }

        [Fact]
        public void HelpWithoutAManualSaysSoAndAboutNamesTheProgram()
        {
            App.Start();
            using (var main = new DlgMain(null))
            {
                // With no manual installed, the Help click shows a message box, which Answering
                // records and closes with OK.
                var seen = App.Answering(DialogResult.OK, () => App.Call(main, "helpToolStripMenuItem1_Click", null, EventArgs.Empty));
                Assert.Equal(new[] { App.Res("NoManualInstalled") }, seen);
            }
            using (var about = new Lorletor.Utils.DlgAbout())
                Assert.Contains("LoopCalculator", about.Text);
        }
    }
}
