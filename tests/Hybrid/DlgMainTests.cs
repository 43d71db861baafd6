using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lorletor.SI.Config;
using Lorletor.SI.Hybrid;
using Lorletor.Utils;
using Xunit;

namespace Dallatia.Tests.Hybrid
{
    /// <summary>
    /// The window is opened here as DeviceHandler does for a loop device's hybrid part (the site's
    /// "Manage hybrid" is tested in FireSiteTests), with a HybridSettings made in the test.
    /// </summary>
    public class DlgMainTests
    {
        [Fact]
        public void DlgMain_Opens_WithMenusTabsAndTheOfflineState()
        {
            Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);
            var settings = new SISettings.HybridSettings();
            settings.CreateDefaultDevices();

            using (var logo = new Bitmap(60, 24))
            using (var back = new Bitmap(16, 16))
            using (var topRight = new Bitmap(240, 72))
            using (var dlg = new DlgMain(true, true, settings, null, logo, back, back, topRight, back, "Dallatia"))
            {
                dlg.Show();
                Application.DoEvents();

                var tabs = (TabControl)dlg.Controls.Find("tabMain", true).Single();
                Assert.Equal(new[] { "Welcome", "Hybrid", "Devices" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
                Assert.True(tabs.Width > 600 && tabs.Height > 300);

                var menu = (System.Windows.Forms.MenuStrip)dlg.Controls.Find("mnuMain", true).Single();
                Assert.Equal(new[] { "&File", "&Command", "C&ommission", "&Tests" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                var command = (ToolStripMenuItem)menu.Items[1];
                // Offline: nothing that talks to the hub is offered, the file menu is.
                Assert.All(command.DropDownItems.OfType<ToolStripMenuItem>(), i => Assert.False(i.Enabled));
                Assert.True(((ToolStripMenuItem)menu.Items[0]).DropDownItems[3].Enabled);

                var status = (StatusStrip)dlg.Controls.Find("statusStrip1", true).Single();
                Assert.Equal("Not connected", status.Items["lblStatus"].Text);
                dlg.Close();
            }
        }
    }
}
