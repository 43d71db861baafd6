/*
 * Tests the loop view control and its image grid on real Windows Forms windows. Each loop test
 * builds its own unit tree through xShowLoop, whose root handler counts zone-change notifications
 * in mZoneChanges. The test then drives grid cells directly, through selection and OnMouseKey, and
 * reads the results back from the FireLoop settings object it passed in. xGrid and xCell find the
 * grid by control name and map a 1-based loop address to a 0-based cell. The last test checks only
 * the grid's selection-change event, on blank cells.
 */
using System.Linq;
using System.Windows.Forms;
using Lorletor.Panels.FireAll;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.Utils;
using Xunit;

namespace Dallatia.Tests.SICommon
{
    /// <summary>
    /// xUnit runs tests that share a collection name one after another, so these tests never show
    /// windows at the same time.
    /// </summary>
    [Collection("SICommon windows")]
    public class UCLoopTests
    {
        /// <summary>
        /// Counts OnZonesChanged calls from the root unit. xUnit makes a new instance of the class
        /// for each test, so the count starts at zero every time.
        /// </summary>
        private int mZoneChanges;

        /// <summary>
        /// Runs before each test.
        /// </summary>
        public UCLoopTests()
        {
            // The device types are found by scanning the folder of the program's assemblies.
            Reflection.InitReflection(System.AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// Builds a root TestUnit, a TestPanelUnit for a CF2000 under it, and the UCLoop. It then
        /// docks the control, shows the form and pumps messages so the control's Load runs before
        /// the test touches it. zone is the zone the view works in. extraItems and preProcess go
        /// straight to the UCLoop constructor.
        /// </summary>
        private UCLoop xShowLoop(Form form, SISettings.FireLoop loop, int zone, UCLoop.GenerateMenuItems extraItems, UCLoop.ProcessCell preProcess)
        {
            // Each zone-change notification from the control bumps mZoneChanges, so tests can
            // assert how many were raised.
            var root = new TestUnit(null, new ActionHandler { OnZonesChanged = u => mZoneChanges++ });
            var panelUnit = new TestPanelUnit(root, new SISettings.FirePanel(), new CF2000());
            // The test's loop object is handed over as is, so edits made through the control can
            // be checked on that same object afterwards.
            var uc = new UCLoop(form, panelUnit, panelUnit, 1, zone, "Loop 1", null, panelUnit.Settings, loop, null,
                null, "Zone", true, false, null, extraItems, null, null, null, null, preProcess);
            uc.Dock = DockStyle.Fill;
            form.Controls.Add(uc);
            // An exception in the control's Load is handed to Application.ThreadException; it fails the test.
            System.Exception loadError = null;
            // Keeps only the first exception and ignores any later ones.
            System.Threading.ThreadExceptionEventHandler onError = (s, e) => loadError = loadError ?? e.Exception;
            Application.ThreadException += onError;
            try
            {
                form.Show();
                // Without this pump the form's pending messages, Load among them, would not have
                // run when the test starts clicking.
                Application.DoEvents();
            }
            finally
            {
                // Unhooked in finally so the handler never outlives this call, even if Show
                // throws.
                Application.ThreadException -= onError;
            }
            // Rethrown with the original as inner exception, so the test fails with the real
            // cause.
            if (loadError != null)
                throw new System.InvalidOperationException("Loading the loop view failed", loadError);
            return uc;
        }

        private static UCImageGrid xGrid(UCLoop uc)
        {
            // Searches all nested controls. Single throws unless exactly one control has that
            // name.
            return (UCImageGrid)uc.Controls.Find("ucImageGrid", true).Single();
        }

        private static LoopDeviceCell xCell(UCLoop uc, int address)
        {
            // Grid cells are 0-based and loop addresses 1-based, so address 3 is cell 2.
            return (LoopDeviceCell)xGrid(uc).GetCell(address - 1);
        }

        /// <summary>
        /// With Add pressed and cells 3 and 4 selected, one left click is expected to place a
        /// device at both addresses in the view's zone 2, leave address 5 empty and raise a single
        /// zone notification.
        /// </summary>
        [Fact]
        public void AddingPutsTheChosenDeviceInTheSelectedZoneAtEachSelectedAddress()
        {
            var loop = new SISettings.FireLoop { Number = 1 };
            using (var form = new Form { Width = 800, Height = 600 })
            {
                UCLoop uc = xShowLoop(form, loop, 2, null, null);
                ((Button)uc.Controls.Find("btAdd", true).Single()).PerformClick();
                xGrid(uc).Selected = new UCImageGrid.Cell[] { xCell(uc, 3), xCell(uc, 4) };
                xCell(uc, 3).OnMouseKey(xGrid(uc), System.Drawing.Point.Empty, MouseButtons.Left);

                Assert.Equal(new[] { 3, 4 }, loop.EnumerateDevices(true).Select(d => d.Address));
                Assert.All(loop.EnumerateDevices(true), d => Assert.Equal(2, d.ZoneNumber));
                Assert.False(xCell(uc, 4).IsEmpty);
                Assert.True(xCell(uc, 5).IsEmpty);
                // Two devices added in one click give one notification, not one per device.
                Assert.Equal(1, mZoneChanges);
            }
        }

        /// <summary>
        /// Device 4 is marked as not movable by preProcess, so its "move to this zone" item must be
        /// disabled. Device 3's item must be enabled, and clicking it must move only device 3.
        /// </summary>
        [Fact]
        public void MoveToThisZoneIsOfferedOnlyForDevicesThatAllowIt()
        {
            var loop = new SISettings.FireLoop { Number = 1 };
            // Picks the first device type of the CF2000's supported list that allows adding.
            var device = Lorletor.Devices.Common.Device.sCreateFromDeviceType(new CF2000().SupportedDevices).First(d => d.AllowAdd);
            // Both devices sit in zone 2, while the view below is opened for zone 5.
            loop.AddDevice(3, 2, "three", device, device.TypeID);
            loop.AddDevice(4, 2, "four", device, device.TypeID);
            ToolStripItem marker = null;
            // The extra item is kept in marker so the test can reach the context menu that holds
            // it through marker.Owner.
            UCLoop.GenerateMenuItems extra = (f, cell) => new ToolStripItem[] { marker = new ToolStripMenuItem("marker") };
            // Address 4 says it may not be moved, as a site with an input set on it would.
            UCLoop.ProcessCell preProcess = cell => cell.DisableFeatures = cell.Address == 4
                ? LoopDeviceCell.DISABLEFEATURES.DISABLEMOVEITEM : LoopDeviceCell.DISABLEFEATURES.NONE;

            using (var form = new Form { Width = 800, Height = 600 })
            {
                UCLoop uc = xShowLoop(form, loop, 5, extra, preProcess);
                // Selects only the given cell, right-clicks it and finds the move item by its
                // resource text in the same menu as the marker.
                ToolStripItem xMoveItem(int address)
                {
                    xGrid(uc).Selected = new UCImageGrid.Cell[] { xCell(uc, address) };
                    xCell(uc, address).OnMouseKey(xGrid(uc), System.Drawing.Point.Empty, MouseButtons.Right);
                    return marker.Owner.Items.Cast<ToolStripItem>().Single(i => i.Text == Lorletor.SI.Common.Properties.Resources.MoveToThisZone);
                }

                ToolStripItem move = xMoveItem(4);
                Assert.False(move.Enabled);
                // Each opened menu is disposed before the next right-click builds a new one.
                move.Owner.Dispose();

                // Device 3 has no disabled features, so its item is enabled and clicking it moves
                // the device.
                move = xMoveItem(3);
                Assert.True(move.Enabled);
                move.PerformClick();
                move.Owner.Dispose();

                // Device 3 now belongs to the view's zone 5, device 4 stays in zone 2, and the
                // single move raised one notification.
                Assert.Equal(5, loop.FindDevice(3).ZoneNumber);
                Assert.Equal(2, loop.FindDevice(4).ZoneNumber);
                Assert.Equal(1, mZoneChanges);
            }
        }

        /// <summary>
        /// Each of three ways of selecting, property setter, SelectAndTarget and SelectAll, must
        /// raise OnSelectionChange once, even though blank cells request no redraw.
        /// </summary>
        [Fact]
        public void SelectionChangesAreReportedAlsoForCellsThatAskNoRedraw()
        {
            using (var form = new Form { Width = 400, Height = 300 })
            {
                var grid = new UCImageGrid { Dock = DockStyle.Fill };
                int changes = 0;
                // Counts every selection-change event.
                grid.OnSelectionChange += g => changes++;
                form.Controls.Add(grid);
                // Blank cells keep the hooks' default, which asks for no redraw.
                grid.LoadCells(Enumerable.Range(0, 3).Select(i => (UCImageGrid.Cell)new UCImageGrid.Cell.Blank(50, 50, System.Drawing.Color.White)));
                form.Show();

                grid.Selected = new[] { grid.GetCell(1) };
                Assert.Equal(1, changes);
                grid.SelectAndTarget(grid.GetCell(2));
                Assert.Equal(2, changes);
                // Raises the third event, and all three cells end up selected.
                grid.SelectAll();
                Assert.Equal(3, changes);
                Assert.Equal(3, grid.Selected.Length);
            }
        }
    }
}
