/*
 * Builds one fire loop device of a given type inside a single-loop panel and shows it as a cell of
 * a loop grid on a throwaway form. It then reads the labels of the extra menu items that
 * DeviceHandler offers for that cell. The test compares those labels, with separators written as
 * "-" and disabled items marked " (off)", for several device types.
 */
using System.Linq;
using System.Windows.Forms;
using Dallatia.Tests.Config;
using Dallatia.Tests.SICommon;
using Lorletor.Devices.Fire;
using Lorletor.Panels.FireAll;
using Lorletor.SI.Common;
using Lorletor.SI.Fire;
using Lorletor.Utils;
using Xunit;
using Device = Lorletor.Devices.Common.Device;
using S = Lorletor.SI.Config.SISettings;

namespace Dallatia.Tests.SIFire
{
    /// <summary>The extra items of a fire loop device's menu, by the kind of device.</summary>
    [Collection("SIFire windows")]
    public class DeviceHandlerTests
    {
        public DeviceHandlerTests()
        {
            // Each test instance initialises the reflection lookup from the test folder before any
            // device is made.
            Reflection.InitReflection(System.AppDomain.CurrentDomain.BaseDirectory);
        }

        private static string[] xMenu(int typeID)
        {
            Device device = Device.sCreate(typeof(FireDevice), typeID, Device.FAILACTION.NULL);
            // The settings use address 5 and zone 1; the cell below is made for the same address
            // 5.
            var settings = new S.FireDevice(device) { Address = 5, TypeID = typeID, ZoneNumber = 1 };
            var panel = FireSiteTests.xPanel(1, settings);
            var loop = panel.Loops[0];
            var panelUnit = new TestPanelUnit(new TestUnit(null, new ActionHandler()), panel, new CF3000());
            using (var form = new Form())
            using (var uc = new UCLoop(form, panelUnit, panelUnit, 1, null, "Loop 1", ConfigTests.sSite(panel), panel, loop, null,
                null, "Zone", true, false, null, null, null, null, null, null, null))
            {
                var cell = new LoopDeviceCell(uc, form.Font, 5, device, settings, 1, null, null, null);
                // Labels are flattened to strings so that whole menus can be compared. A separator
                // becomes "-", and a disabled item gets " (off)" appended.
                return new DeviceHandler().GenerateExtraMenuItems(form, cell)
                    .Select(i => i is ToolStripSeparator ? "-" : i.Text + (i.Enabled ? "" : " (off)")).ToArray();
            }
        }

        [Fact]
        public void EachKindOfDeviceGetsItsOwnCommandsAfterTheCommonOnes()
        {
            string[] common = { "Edit device details", "Copy configuration" };
            // Drops the two common items and any "Change device type" entry, leaving the kind's
            // own items; the separator before those items is kept.
            string[] xOwn(int typeID) => xMenu(typeID).Skip(common.Length).Where(t => !t.StartsWith("Change device type")).ToArray();

            Assert.Equal(common, xMenu(FanController.TYPEID).Take(2));
            Assert.Equal(new[] { "-", "Edit fan controller", "Send to panel", "Retrieve from panel" }, xOwn(FanController.TYPEID));
            Assert.Equal(new[] { "-", "Edit repeater", "Send repeater (off)" }, xOwn(Repeater.TYPEID));
            Assert.Equal(new[] { "-", "Edit gas release", "Send to gas release", "Retrieve from gas release" }, xOwn(GasReleasePanel.TYPEID));
            Assert.Equal(new[] { "-", "Edit inputs and outputs", "Manage hybrid" }, xOwn(RFHybridAddressable.TYPEID));
        }
    }
}
