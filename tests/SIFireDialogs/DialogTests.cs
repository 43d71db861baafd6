/*
 * Opens the Fire dialogs and the loop-detail control with settings built by the FireSiteTests
 * helpers, then checks what they show and what they write back. C reaches a dialog's private
 * designer fields by reflection so the test can fill its controls. xRun shows the dialog, lets the
 * test edit it, presses OK and requires DialogResult.OK. Results are then read from the dialog's
 * properties or from the settings objects it was handed. Where a dialog pops message boxes, a
 * timer answers them with their first button.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using Dallatia.Tests.Config;
using Dallatia.Tests.SIFire;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire;
using Lorletor.Panels.FireAll;
using Lorletor.Reporting;
using Lorletor.SI.Common;
using Lorletor.SI.Fire;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Xunit;
using S = Lorletor.SI.Config.SISettings;
using Device = Lorletor.Devices.Common.Device;
using static Dallatia.Tests.SIFire.FireSiteTests;

namespace Dallatia.Tests.SIFireDialogs
{
    /// <summary>
    /// The Fire site's dialogs, each shown under Xvfb with made-up settings and driven through its
    /// own controls. A FireSite's constructor makes its FloorView, whose WPF colours cannot load
    /// under Mono, so the sites here are made without running that constructor.
    /// </summary>
    [Collection("SIFireDialogs windows")]
    public class DialogTests
    {
        /// <summary>
        /// Runs before each test, as in the other test classes.
        /// </summary>
        public DialogTests()
        {
            Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// Reads a non-public instance field by name on the owner's runtime type. Private fields
        /// declared on a base class are not found, and a wrong name makes GetField return null, so
        /// GetValue throws.
        /// </summary>
        private static T C<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>Shows the dialog, lets the test work its controls, then presses OK.</summary>
        private static void xRun(Form dlg, Action<Form> edit)
        {
            // Shown modeless so the test keeps running while the dialog is open.
            dlg.Show();
            edit(dlg);
            // Pressing OK must close the dialog with DialogResult.OK, meaning the dialog accepted
            // the edited values.
            C<Button>(dlg, "btnOK").PerformClick();
            Assert.Equal(DialogResult.OK, dlg.DialogResult);
        }

        private static Device xCreate(int typeID)
        {
            return Device.sCreate(typeof(Lorletor.Devices.Fire.FireDevice), typeID, Device.FAILACTION.THROW);
        }

        [Fact]
        public void EditTextHandsBackTheTypedText()
        {
            // The starting value is handed back before any edit.
            using (var dlg = new DlgEditText("Edit zone", "Zone", "Hall"))
            {
                Assert.Equal("Hall", dlg.Value);
                xRun(dlg, d => C<TextBox>(d, "txtValue").Text = "Kitchen");
                Assert.Equal("Kitchen", dlg.Value);
            }
        }

        [Fact]
        public void SelectZoneOffersTheFreeZonesBySiteNumberAndHandsBackTheCheckedOnes()
        {
            // With 101 here, zone 2 shows as 102 in the assertions below. The last argument is
            // true here and false in the single-mode test.
            using (var dlg = new DlgSelectZone("Zone", "Zones", null, 101, 4, true))
            {
                // Zone 3 shows the existing combined zone's site name "Kitchen" instead of the
                // generated text.
                dlg.InitAddExistingCombinedZone(103, "Kitchen");
                // Zone 1 is taken, so it is not offered.
                dlg.InitAddTakenZone(1);
                dlg.InitBuildAvailableZones();
                xRun(dlg, d =>
                {
                    var items = C<ListView>(d, "lvZones").Items.Cast<ListViewItem>().ToList();
                    // Zone 1 is taken; zones 2 to 4 show as 102 to 104, 103 with its site name.
                    Assert.Equal(new[] { "102", "103", "104" }, items.Select(i => i.Text));
                    Assert.Equal(new[] { "Zone 102", "Kitchen", "Zone 104" }, items.Select(i => i.SubItems[1].Text));
                    items[1].Checked = true;
                    // Renaming the selected zone picks it as well.
                    items[2].Selected = true;
                    C<TextBox>(d, "txtText").Text = "Store";
                });
                // The results carry the panel zone numbers 3 and 4, not the displayed 103 and 104.
                // Zone 4 carries the text typed while it was selected.
                Assert.Equal(new[] { "3 Kitchen", "4 Store" }, dlg.SelectedZones.Select(z => z.RealZone + " " + z.Text));
            }
        }

        /// <summary>The details of a type 3 device at address 7 on loop 1 of panel 2, in zone 1.</summary>
        private static DlgDeviceDetails xDeviceDetails()
        {
            var device = xDevice(3, 7, 0, 0);
            var panel = FireSiteTests.xPanel(2, device);
            panel.Zones.Add(new S.FireZone { Number = 1, Text = "Hall" });
            // Site, panel, loop, device settings and the device model for type 3.
            return new DlgDeviceDetails(ConfigTests.sSite(panel), panel, panel.Loops[0], device, xCreate(3));
        }

        [Fact]
        public void DeviceDetailsShowWhereTheDeviceSits()
        {
            // Only the end of the location text is checked.
            using (var dlg = xDeviceDetails())
                Assert.EndsWith(" 2, loop 1, address 7", C<Label>(dlg, "txtLocation").Text);
        }

        [Fact]
        public void DeviceDetailsKeepTheirDesignedHeightOnceFadedIn()
        {
            using (var dlg = xDeviceDetails())
            {
                // The height set in the designer, taken before the fade-in starts.
                int designed = dlg.Height;
                dlg.Show();
                var fade = C<Timer>(dlg, "tmrFadeIn");
                // Pumps messages for up to 300 rounds of 10 ms, about three seconds, until the
                // fade-in timer stops itself.
                for (int i = 0; i < 300 && fade.Enabled; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                Assert.False(fade.Enabled);
                Assert.Equal(designed, dlg.Height);
            }
        }

        [Fact]
        public void SelectZoneInSingleModeHandsBackTheSelectedZone()
        {
            // Three zones numbered from 1, in single mode; the third item is zone 3.
            using (var dlg = new DlgSelectZone("Zone", "Zones", null, 1, 3, false))
            {
                dlg.InitBuildAvailableZones();
                xRun(dlg, d => C<ListView>(d, "lvZones").Items[2].Selected = true);
                Assert.Equal(3, dlg.SelectedZones.Single().RealZone);
            }
        }

        [Fact]
        public void AddEstDeviceHandsBackTheChosenDeviceType()
        {
            // Two device models. The dialog starts with the first one selected, as the check
            // inside the edit shows.
            var devices = new List<Device> { xCreate(GasReleasePanel.TYPEID), xCreate(FanController.TYPEID) };
            using (var dlg = new DlgAddEstDevice(devices))
            {
                xRun(dlg, d =>
                {
                    Assert.Same(devices[0], dlg.Selected);
                    C<ListView>(d, "lvDevices").Items[1].Selected = true;
                });
                Assert.Same(devices[1], dlg.Selected);
            }
        }

        [Fact]
        public void AddGasSlaveHandsBackTheSlaveTypeAndAddress()
        {
            using (var dlg = new DlgAddGasSlave(GasReleasePanel.sCreateSlaveDevices()))
            {
                xRun(dlg, d =>
                {
                    // Picks the third slave type, whose type ID the test expects to be 3.
                    C<ComboBox>(d, "cboType").SelectedIndex = 2;
                    C<NumericUpDown>(d, "numAddress").Value = 7;
                });
                Assert.Equal(3, dlg.Device.TypeID);
                Assert.Equal(7, dlg.Address);
            }
        }

        [Fact]
        public void EditInputSetOffersOnlyFreeDevicesWithInputsAndHandsBackTheSet()
        {
            // Devices 1, 2 and 4 each have one input; device 3 has only an output.
            var panel = FireSiteTests.xPanel(1, xDevice(3, 1, 1, 0), xDevice(3, 2, 1, 0), xDevice(3, 3, 0, 1), xDevice(3, 4, 1, 0));
            var site = ConfigTests.sSite(panel);
            var sets = new S.FireInputSets();
            var other = new S.FireInputSet { Name = "Other" };
            // Device 4 already belongs to another set, "Other".
            other.Devices.Add(new S.AllocatedEntry(1, 1, 0, 4));
            sets.AddSet(other);
            // The set being edited already holds device 2.
            var set = new S.FireInputSet();
            set.Devices.Add(new S.AllocatedEntry(1, 1, 0, 2));

            using (var dlg = new DlgEditInputSet(set, sets, site))
            {
                xRun(dlg, d =>
                {
                    var list = C<UCAllocationList>(d, "ucAllocationList");
                    // Device 3 has no input and device 4 belongs to the other set.
                    Assert.Equal(new[] { 1, 2 }, list.Available.Cast<S.AllocatedEntry>().Select(e => e.Address));
                    // The name the dialog proposes for the unnamed set.
                    Assert.Equal("Input 2", C<TextBox>(d, "txtName").Text);
                    C<NumericUpDown>(d, "numZone").Value = 5;
                    C<CheckBox>(d, "chkDayNight").Checked = true;
                    C<CheckBox>(d, "chkSetZoneName").Checked = false;
                });
            }
            // Name, zone, zone-name flag and day/night mode are written into the set object passed
            // in. Its device list still holds only device 2.
            Assert.Equal("Input 2", set.Name);
            Assert.Equal(5, set.ZoneNumber);
            Assert.False(set.SetZoneName);
            Assert.True(set.InputMode.DayNight);
            Assert.Equal(new[] { 2 }, set.Devices.Select(e => e.Address));
        }

        [Fact]
        public void DistributeWithABadCountKeepsTheEstimatedDevices()
        {
            var panel = FireSiteTests.xPanel(1);
            // The panel gets a second loop, so there is somewhere to distribute to.
            panel.Loops.Add(new S.FireLoop { Number = 2 });
            // Four estimated devices of type 3 on loop 1.
            var est = new S.FireLCEstDevice { DeviceTypeID = 3, Amount = 4 };
            panel.Loops[0].LCEstDevices.Add(est);
            using (var dlg = new DlgDistribute(new CF3000(), new Lorletor.SI.LoopCalculator.OrderProduct { Loops = 2 }, panel.Loops[0], panel))
            using (var timer = new Timer { Interval = 100 })
            {
                // Answers the confirmation and the bad-count message with their first button.
                timer.Tick += (s, e) =>
                {
                    // Listed first, because pressing a button closes the box and changes
                    // OpenForms.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        box.Controls.OfType<Button>().First().PerformClick();
                };
                dlg.Show();
                // A count that is not a number in the devices grid.
                C<DataGridView>(dlg, "dgvDevices").Rows[0].Cells[2].Value = "many";
                // Started just before OK, so the boxes OK opens are answered.
                timer.Start();
                C<Button>(dlg, "btnOK").PerformClick();
            }
            // After the bad count, loop 1 still holds exactly the original estimate object.
            Assert.Same(est, Assert.Single(panel.Loops[0].LCEstDevices));
        }

        [Fact]
        public void FireReportOptionsReachTheReport()
        {
            var panel = FireSiteTests.xPanel(1, xDevice(3, 1, 1, 0));
            panel.Zones.Add(new S.FireZone { Number = 1, Text = "Hall" });
            panel.Loops[0].Zones.Add(new S.FireLoopZone { Number = 1 });
            var site = ConfigTests.sSite(panel);
            // The report object the dialog fills in.
            var report = new FireReport(site, null, null, null);
            using (var dlg = new DlgFireReport(report, site, 1, null, null))
            {
                xRun(dlg, d =>
                {
                    // Panel 1 is preselected.
                    Assert.Equal(1, ((Option)C<ComboBox>(d, "cboPanel").SelectedItem).Value);
                    C<ComboBox>(d, "cboLoop").SelectedIndex = 1;
                    C<ComboBox>(d, "cboZone").SelectedIndex = 1;
                    C<CheckBox>(d, "chkLoopDetails").Checked = true;
                });
            }
            // Choosing a zone makes the report the zone report, rendered with overview.xslt.
            Assert.Equal(RES("ZoneReport"), report.Name);
            Assert.EndsWith("overview.xslt", report.XSLTPath);
            var sent = report.XSLTParams;
            // Each choice reaches the XSLT as a string parameter. No device-type choice was made
            // here, so that parameter is absent.
            Assert.Equal("1", sent["onlypanel"]);
            Assert.Equal("1", sent["onlyloopno"]);
            Assert.Equal("1", sent["onlyzoneno"]);
            Assert.Equal("true", sent["showloopdetails"]);
            Assert.Equal("false", sent["showzonegroups"]);
            Assert.False(sent.ContainsKey("onlydevicetype"));
        }

        /// <summary>
        /// TextReportData as XmlSerializer writes it, less its Site: serialising a FireSite field
        /// loads FloorView's WPF colours, which Mono lacks.
        /// </summary>
        [XmlRoot("TextReportData")]
        public class TextData : ReportData
        {
            /// <summary>
            /// Public fields, so XmlSerializer writes them under a TextReportData root element.
            /// </summary>
            public string ReportName = "Text";
            public List<string> Columns = new List<string>();
            /// <summary>
            /// Written as a Contents element holding one Strings element per row.
            /// </summary>
            [XmlArray("Contents"), XmlArrayItem("Strings")]
            public List<List<string>> Contents = new List<List<string>>();
        }

        [Fact]
        public void TextManagerReportIsTheGridAsATable()
        {
            var site = ConfigTests.sSite(FireSiteTests.xPanel(1, xDevice(3, 1, 0, 0), xDevice(3, 2, 0, 0)));
            var data = new TextData();
            using (var dlg = new DlgTextManager(null, site, null, null))
            {
                dlg.Show();
                // The columns and rows btReport_Click hands the generator.
                var grid = C<DataGridView>(dlg, "dgvDevices");
                // Header texts of the grid's columns, in display order.
                data.Columns.AddRange(grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                // Each grid row's cell values as strings; Convert.ToString gives an empty string
                // for a null cell.
                data.Contents.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)).ToList()));
            }
            // The HTML is written to a temporary file, read back and deleted.
            string output = Path.GetTempFileName();
            new ReportGenerator(FireReport.sGenXLSTPath("textmanager")).Generate(data, new ReportParams(), null, output);
            string html = File.ReadAllText(output);
            File.Delete(output);

            Assert.Contains("<th>Panel</th>", html);
            Assert.Contains("<th>Device text</th>", html);
            Assert.Contains("<td>Device 2</td>", html);
            // Three table rows for this site of two devices.
            Assert.Equal(3, Regex.Matches(html, "<tr>").Count);
        }

        private static string RES(string name)
        {
            // Looks up a string in the Fire assembly's resources, so the check follows the text
            // the dialog uses.
            return new System.Resources.ResourceManager("Lorletor.SI.Fire.Properties.Resources", typeof(FireReport).Assembly).GetString(name);
        }

        [Fact]
        public void FanControllerSlavesAddedGetSixChannelsAndTheirSettings()
        {
            // The target device has one output. The fan controller sits at address 2.
            var target = xDevice(3, 1, 0, 1);
            var fc = new S.FireDevice(xCreate(FanController.TYPEID)) { Address = 2, TypeID = FanController.TYPEID, ZoneNumber = 1 };
            var panel = FireSiteTests.xPanel(1, target, fc);
            var site = ConfigTests.sSite(panel);
            // The dialog edits this clone, not fc.
            var settings = (S.FireDevice)fc.Clone();

            using (var dlg = new DlgFanController(site, panel, panel.Loops[0], settings, xCreate(FanController.TYPEID), new CF3000()))
            {
                xRun(dlg, d =>
                {
                    // Two clicks add two slaves, at addresses 0 and 1.
                    C<Button>(d, "btAdd").PerformClick();
                    C<Button>(d, "btAdd").PerformClick();
                    // Name and type go to the slave added last, as the results below show.
                    C<TextBox>(d, "txtName").Text = "Car park";
                    C<ComboBox>(d, "cboType").SelectedIndex = 1;
                    // Each added slave gets six channel tabs.
                    Assert.Equal(6, C<TabControl>(d, "tabChannels").TabPages.Count);
                });
            }
            // The first slave keeps address 0, type 0 and empty text. The second gets address 1,
            // type 1 and the typed name.
            Assert.Equal(new[] { "0 0 ", "1 1 Car park" }, settings.FanController.Slaves.Select(s => s.Address + " " + s.TypeID + " " + s.Text));
            // Channels of the second slave are numbered 1 to 6.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, settings.FanController.Slaves[1].Channels.Select(c => c.Number));
            // The dialog worked on the clone it was given.
            Assert.Empty(fc.FanController.Slaves);
        }

        [Fact]
        public void LoopDetailCountsTheDevicesOfEachTypeAndListsTheZones()
        {
            var panel = FireSiteTests.xPanel(1, xDevice(GasReleasePanel.TYPEID, 1, 0, 0), xDevice(FanController.TYPEID, 2, 0, 0), xDevice(GasReleasePanel.TYPEID, 3, 0, 0));
            // Zone base 11 makes zone 2 show as 12 in the zone list.
            panel.ZoneBaseAddress = 11;
            panel.Zones.Add(new S.FireZone { Number = 2, Text = "Hall" });
            panel.Loops[0].Zones.Add(new S.FireLoopZone { Number = 2 });
            // Only the gas release panel is listed as supported, so its row shows its type name,
            // while the fan controller row shows its raw type ID.
            var supported = new Dictionary<int, Device> { { GasReleasePanel.TYPEID, xCreate(GasReleasePanel.TYPEID) } };

            using (var uc = new UCLoopDetail(panel, panel.Loops[0], supported))
            {
                Assert.Equal(new[] { supported[GasReleasePanel.TYPEID].DeviceTypeName + " 2", FanController.TYPEID + " 1" },
                    C<ListView>(uc, "lvDevices").Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text));
                // The total counts all 3 devices, the unsupported one included.
                Assert.Equal("3", C<Label>(uc, "lblDevicesCount").Text);
                ListViewItem zone = C<ListView>(uc, "lvZones").Items.Cast<ListViewItem>().Single();
                Assert.Equal("12 Hall", zone.Text + " " + zone.SubItems[1].Text);
            }
        }
    }
}
