/*
 * Tests the Fire site units: how the site kind is found and turned into units, floor-plan location
 * lookup, sending and retrieving panels, site report data, the hybrid tool and the loop
 * calculator. xSite, xPanel and xDevice build settings on top of ConfigTests, and units sit under
 * a TestUnit whose ActionHandler counts the notifications a test cares about. Tests that change
 * the static AppConfig flags or FireDefines.AllProducts put the old value back in finally, so
 * later tests see the normal setting. Dialogs opened by the code under test are answered by a
 * WinForms timer, whose ticks are still delivered while the code runs its own modal message loop.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dallatia.Tests.Config;
using Dallatia.Tests.Hybrid;
using Dallatia.Tests.SICommon;
using Lorletor.Panels.FireAll;
using Lorletor.SI.Common;
using Lorletor.SI.Fire;
using Lorletor.SI.FireTrans;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Xunit;
using S = Lorletor.SI.Config.SISettings;

namespace Dallatia.Tests.SIFire
{
    /// <summary>
    /// The Fire site's unit tree. A FireSite's constructor makes its FloorView, whose WPF colours
    /// cannot load under Mono, so the sites here are made without running that constructor. The
    /// site's children (FloorViewUnit) hold FloorView fields and are not built here.
    /// </summary>
    [Collection("SIFire windows")]
    public class FireSiteTests
    {
        /// <summary>
        /// Reflection.ImplementorsOf in the first test relies on this scan of the output folder.
        /// </summary>
        public FireSiteTests()
        {
            Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// Names the site "Main", which the first test reads back as the unit's title.
        /// </summary>
        private static S.FireSite xSite(params S.FirePanel[] panels)
        {
            var site = ConfigTests.sSite(panels);
            site.Name = "Main";
            return site;
        }

        /// <summary>
        /// Sets the panel's address and gives it the text "Panel" plus the address. The dialog
        /// tests reuse this helper.
        /// </summary>
        internal static S.FirePanel xPanel(int address, params S.FireDevice[] devices)
        {
            var panel = ConfigTests.sPanel(devices);
            panel.Address = address;
            panel.Text = "Panel " + address;
            return panel;
        }

        /// <summary>
        /// Every device made here is in zone 1 and has the text "Device" plus its address. inputs
        /// and outputs set how many input and output entries it gets, which the input-set and send
        /// tests rely on.
        /// </summary>
        internal static S.FireDevice xDevice(int typeID, int address, int inputs, int outputs)
        {
            return new S.FireDevice(false, false, false, false, false, inputs, outputs) { Address = address, TypeID = typeID, ZoneNumber = 1, Text = "Device " + address };
        }

        [Fact]
        public void TheFireSiteKindIsDiscoveredAndItsSitesBecomeFireSiteUnits()
        {
            // Instantiates every generator found by the scan and sorts them by order index.
            // Exactly one of them must be the Fire generator.
            var generators = Reflection.ImplementorsOf(typeof(SiteUnit.SupportedSiteGenerator))
                .Select(t => (SiteUnit.SupportedSiteGenerator)Activator.CreateInstance(t))
                .OrderBy(g => g.GetOrderIndex)
                .ToList();
            var fire = Assert.Single(generators.OfType<FireSupportedSiteGenerator>());

            RootUnit root = RootUnitTests.xRoot(new ActionHandler());
            // The site type has to be registered before CreateChildren can turn the FireSites
            // entry into a unit.
            root.RegisterSiteType(fire.Generate());
            var site = xSite(xPanel(1));
            root.Settings.FireSites.Add(site);

            // One site gives exactly one child. It is a FireSiteUnit that holds the very settings
            // object that was added.
            var unit = Assert.IsType<FireSiteUnit>(Assert.Single(root.CreateChildren()));
            Assert.Same(site, unit.Settings);
            Assert.Equal("Main", unit.Title);
            Assert.Single(fire.GenerateSupportedImports());
        }

        [Fact]
        public void InAdaptiveEvacModeTheSiteKindIsTheAECUSite()
        {
            // The flag is process-wide and static, so it is reset in finally to keep it from
            // leaking into other tests.
            Lorletor.SI.Common.Defines.AppConfig.AdaptiveEvacMode = true;
            try
            {
                RootUnit root = RootUnitTests.xRoot(new ActionHandler());
                root.RegisterSiteType(new FireSupportedSiteGenerator().Generate());
                root.Settings.FireSites.Add(xSite(xPanel(1)));

                var unit = Assert.IsType<FireSiteUnitAECU>(Assert.Single(root.CreateChildren()));
                // The AECU variant of the site unit refuses hybrid access.
                Assert.False(unit.AllowHybridAccess);
            }
            finally
            {
                Lorletor.SI.Common.Defines.AppConfig.AdaptiveEvacMode = false;
            }
        }

        [Fact]
        public void AFloorPlanLocationSelectsItsPanelOrLoopAndTheDeviceInIt()
        {
            var device = xDevice(3, 7, 0, 0);
            var site = xSite(xPanel(2, device));
            var unit = new FireSiteUnit(new TestUnit(null, new ActionHandler()), site, false);
            ISettingsIdentifiable primary, sub;

            // Panel 2, loop 1, address 7 gives the loop as primary and the device as sub.
            Assert.True(unit.IdentifyUnitSelect(site, new S.AllocatedEntry(2, 1, 0, 7), out primary, out sub));
            Assert.Same(site.Panels[0].Loops[0], primary);
            Assert.Same(device, sub);

            // An entry naming only panel 2 gives the panel as primary and no sub.
            Assert.True(unit.IdentifyUnitSelect(site, new S.AllocatedEntry { Panel = 2 }, out primary, out sub));
            Assert.Same(site.Panels[0], primary);
            Assert.Null(sub);

            // An unknown loop 5 on a known panel, or an unknown panel 9, is not identified.
            Assert.False(unit.IdentifyUnitSelect(site, new S.AllocatedEntry(2, 5, 0, 7), out primary, out sub));
            Assert.False(unit.IdentifyUnitSelect(site, new S.AllocatedEntry { Panel = 9 }, out primary, out sub));
        }

        /// <summary>Closes each dialog the code under test opens, counting them.</summary>
        private static int xCloseDialogs(Action action)
        {
            // Counts the dialogs the timer closes.
            int closed = 0;
            // Every 100 ms the tick closes all modal forms that are open, so a ShowDialog inside
            // action returns and action can go on.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // Copied to an array first, because closing a form changes OpenForms during
                    // the loop.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (f.Modal) { closed++; f.Close(); }
                    }
                };
                timer.Start();
                // action runs on this thread. The using block disposes the timer once action
                // returns.
                action();
            }
            return closed;
        }

        [Fact]
        public void SendingIsRefusedForAPanelWithAnErrorAndPreparedForACleanOne()
        {
            var cascading = xDevice(3, 3, 1, 0);
            // The input is set to Cascade and allocated to address 3, the device's own address.
            // The panel holding this device is the one the test expects to be refused.
            cascading.Inputs[0].Trigger = (int)S.FireInput.TRIGGERTYPE.Cascade;
            cascading.Inputs[0].Allocated.Add(new S.AllocatedEntry { Address = 3 });
            var bad = xPanel(1, cascading);
            var good = xPanel(2, xDevice(3, 3, 0, 0));
            var siteUnit = new FireSiteUnit(new TestUnit(null, new ActionHandler()), xSite(bad, good), false);
            // Loop calculation is turned off for both sends and switched back on in finally.
            Lorletor.SI.Common.Defines.AppConfig.DisableLoopCalc = true;
            try
            {
                SerialTransfer refused = null, prepared = null;
                // The bad panel yields no transfer, after two dialogs were shown and closed.
                int dialogs = xCloseDialogs(() => refused = new FirePanelUnit(siteUnit, bad, new CF3000()).CreateSend());
                Assert.Null(refused);
                Assert.Equal(2, dialogs); // the refusal and the list of errors

                dialogs = xCloseDialogs(() => prepared = new FirePanelUnit(siteUnit, good, new CF3000()).CreateSend());
                // The good panel yields a FireConfigTransfer.Send and opens no dialog.
                Assert.IsType<FireConfigTransfer.Send>(prepared);
                Assert.Equal(0, dialogs);
            }
            finally
            {
                Lorletor.SI.Common.Defines.AppConfig.DisableLoopCalc = false;
            }
        }

        /// <summary>A retrieve whose panel has already come back.</summary>
        private class Retrieved : FireConfigTransfer.Retrieve
        {
            /// <summary>
            /// Records the panel as a successful result at construction, so HandleRetrieved gets a
            /// finished retrieve without any serial transfer.
            /// </summary>
            public Retrieved(S.FirePanel panel) : base(new Version(1, 0, 0), "retrieve") { mCtrl.RecordResultSuccess(panel); }
        }

        [Fact]
        public void ARetrievedPanelReplacesThePanelAtItsAddressOrJoinsTheSite()
        {
            int refreshes = 0;
            var existing = xPanel(1);
            // Counts refresh-children requests the site unit raises while handling retrieves.
            var siteUnit = new FireSiteUnit(new TestUnit(null, new ActionHandler { OnRefreshChildrenReq = u => refreshes++ }), xSite(existing), false);
            Assert.True(siteUnit.SupportsRetrieve);
            Assert.IsType<FireConfigTransfer.Retrieve>(siteUnit.CreateRetrieve());

            var again = xPanel(1); again.Text = "retrieved";
            // A retrieved panel at an address already in the site is not added. Its data goes into
            // the existing panel object, which is returned; here the text becomes "retrieved".
            Assert.Same(existing, siteUnit.HandleRetrieved(new Retrieved(again)));
            Assert.Equal("retrieved", existing.Text);

            var other = xPanel(4);
            // A panel at a new address, 4, joins the site as the retrieved object itself, and the
            // site then lists addresses 1 and 4.
            Assert.Same(other, siteUnit.HandleRetrieved(new Retrieved(other)));
            Assert.Equal(new[] { 1, 4 }, siteUnit.Settings.EnumerateFirePanels(true).Select(p => p.Address));
            // Each handled retrieve asked for one refresh.
            Assert.Equal(2, refreshes);
        }

        [Fact]
        public void SiteReportDataObtainedAgainListsEachZoneOnce()
        {
            var panel = xPanel(1, xDevice(3, 1, 1, 0));
            panel.Zones.Add(new S.FireZone { Number = 1, Text = "Hall" });
            var data = new FireReportData("Site") { Site = xSite(panel) };
            // Obtaining the data twice must not list the panel's one zone twice.
            data.ObtainData();
            data.ObtainData();
            Assert.Equal(new[] { "Hall" }, data.Zones.Select(z => z.Text));
        }

        [Fact]
        public void ManageHybridConnectsToTheHubAndListsItsDevices()
        {
            using (var hub = new HubLink())
            using (var logo = new Bitmap(60, 24))
            using (var back = new Bitmap(240, 72))
            using (var parent = new Form())
            {
                // Supplies the logo and background images the hybrid dialogs ask the handler for.
                var handler = new ActionHandler { OnGetCompanyLogoSmall = () => logo, OnGetDropMenuBackImg = () => back, OnGetStatusBackImg = () => back, OnGetTopRightBackImg = () => back, OnGetButtonMenuBackImg = () => back };
                var unit = new FireSiteUnit(new TestUnit(null, handler), xSite(), false);
                // Finds the tool among the site's extra tools by its text.
                var manage = unit.CreateExtraTools(parent).Single(i => i.Text == "Manage hybrid");
                // -1 means the main hybrid dialog has not been handled yet. The tick sets it to 0
                // while working, then to the number of listed devices.
                int listed = -1;
                // Plays the user: Connect, the hub's port in the settings that opens, the first
                // button (Yes to reading the hub, or OK) of each message box; then closes the tool.
                using (var timer = new Timer { Interval = 200 })
                {
                    timer.Tick += (s, e) =>
                    {
                        // The last open form is taken as the one on top.
                        Form top = Application.OpenForms.Cast<Form>().LastOrDefault();
                        if (top == null)
                            return;
                        // The listed check makes sure the main dialog is handled only once, on the
                        // first tick that sees it.
                        if (top is Lorletor.SI.Hybrid.DlgMain && listed < 0)
                        {
                            listed = 0;
                            // Posted with BeginInvoke so the tick returns first. The Connect click
                            // may open settings and message boxes that later ticks answer.
                            top.BeginInvoke((Action)(() =>
                            {
                                ((Button)top.Controls.Find("btConnect", true)[0]).PerformClick();
                                // Counts the controls in the main panel after connecting; the test
                                // expects one per hub device, 4 in all.
                                listed = top.Controls.Find("flpMain", true)[0].Controls.Count;
                                top.Close();
                            }));
                        }
                        else if (top is Lorletor.SI.Hybrid.DlgSettings)
                        {
                            // Points the settings at the hub's PC-side port, then accepts them.
                            top.Controls["cboPort"].Text = hub.PcPort;
                            top.AcceptButton.PerformClick();
                        }
                        else if (top.GetType().Name == "MessageBoxForm")
                            top.Controls.OfType<Button>().First().PerformClick();
                    };
                    timer.Start();
                    // Returns once the tool's dialog has been closed by the posted action.
                    manage.PerformClick();
                }
                Assert.Equal(4, listed);
            }
        }

        [Fact]
        public void AnEstimatedLoopCountsItsZoneMonitorUnits()
        {
            var panel = xPanel(1);
            // In estimate mode the loop's counts come from LCEstDevices rather than placed
            // devices. Two zone monitor units are estimated here.
            panel.LCCalculationMode = (int)S.FirePanel.LCMODE.UseEst;
            panel.Loops[0].LCEstDevices.Add(new S.FireLCEstDevice { DeviceTypeID = Lorletor.Devices.Fire.ZoneMonitorUnit.TYPEID, Amount = 2 });
            // The product list is static. It is saved, replaced with the one loaded from the
            // Products folder beside the test assemblies, and restored in finally.
            var products = FireDefines.AllProducts;
            FireDefines.AllProducts = Lorletor.SI.LoopCalculator.OrderProducts.sLoad(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Products", "defaultproducts.xml"));
            try
            {
                using (var calc = new PnlLoopCalc(new CF3000(), xSite(panel), panel, false))
                {
                    // Activating and then deactivating the page fills LoopStats. Its single loop
                    // must count the 2 estimated zone monitor units.
                    calc.BecomeActive(null);
                    calc.BecomeDeactive();
                    Assert.Equal(2, calc.LoopStats.Single().ZMUDeviceCount);
                }
            }
            finally
            {
                FireDefines.AllProducts = products;
            }
        }
    }
}
