/*
 * Exercises the Site Installer's startup and its saved UI state. One test builds a tiny executable
 * in the test folder and runs site discovery inside a separate AppDomain entered through it,
 * passing the results back through domain data. Other tests check the import offer, the round trip
 * of UIData through SettingsApp, the port prompt during a transfer, and the recent-files list.
 * SettingsApp<UIData>.sDefault and Defines are shared static state, so the tests that change them
 * restore the defaults and apply them to Defines in finally blocks.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.SI.Fire;
using Lorletor.SI.UI;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Xunit;

namespace Dallatia.Tests.SIUI
{
    public class SiteInstallerTests
    {
        /// <summary>The program's static site lists (Program is internal to the exe).</summary>
        private static IList sProgramList(string name)
        {
            // Looks up the type by its full name in DlgMain's assembly and reads a public static
            // field with GetValue(null); a renamed type or field fails here with a null reference.
            return (IList)typeof(DlgMain).Assembly.GetType("Lorletor.SI.UI.Program").GetField(name).GetValue(null);
        }

        /// <summary>
        /// Runs in its own AppDomain (see the test below): the splash's discovery, then the kinds
        /// found, in the order of Program.sSiteGenerators, as "generator:order:settings type:unit type"
        /// lines, and whether ProgramLoad loaded the products.
        /// </summary>
        public static int sRunDiscovery()
        {
            // This runs in the new domain, so the reflection lookup is initialised again there,
            // from the test folder that the domain uses as its application base.
            Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);
            DlgSplash.sDiscoverSites(null);
            // The two lists are paired by index: entry i of sSites is taken to belong to generator
            // i.
            var gens = sProgramList("sSiteGenerators").Cast<SiteUnit.SupportedSiteGenerator>().ToArray();
            var sites = sProgramList("sSites").Cast<RootUnit.SupportedSite>().ToArray();
            // Each line takes a form such as FireSupportedSiteGenerator:1:FireSite:FireSiteUnit.
            // The lines are joined by newlines and stored under "kinds" for the calling domain to
            // read.
            AppDomain.CurrentDomain.SetData("kinds", string.Join("\n", gens.Select((g, i) =>
                g.GetType().Name + ":" + g.GetOrderIndex + ":" + sites[i].SettingsType.Name + ":" + sites[i].UnitType.Name)));
            AppDomain.CurrentDomain.SetData("products", FireDefines.AllProducts != null);
            // The count becomes Main's return value, which ExecuteAssembly hands back to the test.
            return sites.Length;
        }

        /// <summary>
        /// The Fire site kind loads its products from beside the program (the entry assembly), which
        /// a test host does not have: the discovery runs in an AppDomain entered through a small
        /// program built here in the test folder, as the Site Installer's own start does.
        /// </summary>
        [Fact]
        public void Splash_discovers_site_kinds_beside_the_program_in_order()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            // A fresh GUID in the name keeps this run's program apart from any other in the
            // folder.
            var exe = "SIUIDiscovery" + Guid.NewGuid().ToString("N") + ".exe";
            // Save access lets the built assembly be written to the test folder as a file.
            var ab = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(Path.GetFileNameWithoutExtension(exe)), AssemblyBuilderAccess.Save, dir);
            var tb = ab.DefineDynamicModule(exe, exe).DefineType("Program", TypeAttributes.Public | TypeAttributes.Abstract | TypeAttributes.Sealed);
            var main = tb.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(int), new[] { typeof(string[]) });
            var il = main.GetILGenerator();
            // Main only calls sRunDiscovery and returns its value, so the new domain loads the
            // test assembly from the test folder to run it.
            il.Emit(OpCodes.Call, typeof(SiteInstallerTests).GetMethod(nameof(sRunDiscovery)));
            il.Emit(OpCodes.Ret);
            tb.CreateType();
            ab.SetEntryPoint(main);
            ab.Save(exe);
            // The new domain's application base is the test folder, which holds both the built
            // program and the test's assemblies.
            var domain = AppDomain.CreateDomain("discovery", null, new AppDomainSetup { ApplicationBase = dir });
            try
            {
                // ExecuteAssembly makes the built program the domain's entry assembly and returns
                // Main's value, the number of kinds found.
                var count = domain.ExecuteAssembly(Path.Combine(dir, exe));
                var kinds = ((string)domain.GetData("kinds")).Split('\n');

                Assert.Equal(count, kinds.Length);
                Assert.Contains("FireSupportedSiteGenerator:1:FireSite:FireSiteUnit", kinds);
                // The second field of each line is the generator's order index, so the lines must
                // already be in ascending order of it.
                var orders = kinds.Select(r => int.Parse(r.Split(':')[1])).ToArray();
                Assert.Equal(orders.OrderBy(r => r), orders);
                Assert.True((bool)domain.GetData("products"));
            }
            finally
            {
                // The domain is unloaded first because it still holds the program it ran.
                AppDomain.Unload(domain);
                File.Delete(Path.Combine(dir, exe));
            }
        }

        [Fact]
        public void Import_is_offered_only_when_a_site_kind_supports_one()
        {
            // One Fire generator is enough for an import to be offered; an empty list offers none.
            Assert.True(DlgImportFile.sAnySupportedImports(new SiteUnit.SupportedSiteGenerator[] { new FireSupportedSiteGenerator() }));
            Assert.False(DlgImportFile.sAnySupportedImports(new SiteUnit.SupportedSiteGenerator[0]));
        }

        [Fact]
        public void UIData_settings_survive_save_and_load()
        {
            var path = Path.Combine(Path.GetTempPath(), "siui_" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // sDefault is the shared static instance, so the values set here are what sSave
                // writes.
                var data = SettingsApp<UIData>.sDefault;
                data.CommPort = "/dev/ttyS3";
                data.LastCulture = "de-DE";
                data.DeviceCellSize = 1;
                data.GuiWindowState = System.Windows.Forms.FormWindowState.Normal;
                data.GuiLeft = 10; data.GuiTop = 20; data.GuiWidth = 800; data.GuiHeight = 600;
                data.LicenseLanguageID = "1031";
                data.LicenseLastRun = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
                data.AddOpened("a.zsi");
                // The clone keeps the expected values after sLoad replaces the shared default.
                var saved = (UIData)data.Clone();
                SettingsApp<UIData>.sSave(path);

                SettingsApp<UIData>.sLoad(path + ".missing");   // back to the defaults
                // The saved values differ from the defaults, so the later equality cannot pass
                // merely because nothing was loaded.
                Assert.NotEqual(saved, SettingsApp<UIData>.sDefault);

                SettingsApp<UIData>.sLoad(path);
                Assert.True(SettingsApp<UIData>.sDefault.IsLoaded);
                // The flag set by a load is copied onto the expected values so that only the saved
                // fields decide the comparison.
                saved.IsLoaded = true;
                Assert.Equal(saved, SettingsApp<UIData>.sDefault);

                // ApplyToDefines copies the port and the cell size into the static Defines.
                SettingsApp<UIData>.sDefault.ApplyToDefines();
                Assert.Equal("/dev/ttyS3", Defines.CommPort);
                Assert.Equal(1, Defines.DeviceCellSize);
            }
            finally
            {
                SettingsApp<UIData>.sLoad(path + ".missing");
                SettingsApp<UIData>.sDefault.ApplyToDefines();
                File.Delete(path);
            }
        }

        /// <summary>
        /// A send or retrieve with no port set asks for one: the port chosen in the settings
        /// dialog reaches Defines, which the panel debug-log recorder reads.
        /// </summary>
        [Fact]
        public void Port_chosen_at_a_transfer_prompt_reaches_the_defines()
        {
            var missing = Path.Combine(Path.GetTempPath(), "siui_" + Guid.NewGuid().ToString("N") + ".xml");
            SettingsApp<UIData>.sLoad(missing);   // the defaults: no port set
            try
            {
                using (var main = new DlgMain(null, true))
                using (var transfer = new XModem("test"))
                using (var timer = new Timer { Interval = 100 })
                {
                    // The timer ticks on the UI thread while xSetCommPort shows the settings
                    // dialog modally. On each tick it fills the port box and accepts every open
                    // settings dialog.
                    timer.Tick += (s, e) =>
                    {
                        foreach (var dlg in Application.OpenForms.OfType<DlgSettings>().ToArray())
                        {
                            dlg.Controls["cboPort"].Text = "/dev/ttyUSB7";
                            dlg.AcceptButton.PerformClick();
                        }
                    };
                    timer.Start();
                    // The private method is reached by reflection, and the test expects true once
                    // the timer has chosen a port.
                    var ok = typeof(DlgMain).GetMethod("xSetCommPort", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, new object[] { transfer });
                    Assert.True((bool)ok);
                }
                // After the dialogs close, the chosen port must already be in Defines.
                Assert.Equal("/dev/ttyUSB7", Defines.CommPort);
            }
            finally
            {
                SettingsApp<UIData>.sLoad(missing);
                SettingsApp<UIData>.sDefault.ApplyToDefines();
            }
        }

        [Fact]
        public void Recent_files_put_the_latest_first_without_duplicates_and_keep_five()
        {
            var data = new UIData();
            foreach (var f in new[] { "a", "b", "c", "d", "e" })
                data.AddOpened(f);
            // Adding "C" removes the earlier "c", so names that differ only in case count as
            // duplicates and the newest spelling goes first. Adding "f" then drops "a", the oldest
            // entry, which keeps the list at five.
            data.AddOpened("C");
            Assert.Equal(new[] { "C", "e", "d", "b", "a" }, data.RecentOpened.ToArray());
            data.AddOpened("f");
            Assert.Equal(new[] { "f", "C", "e", "d", "b" }, data.RecentOpened.ToArray());
        }
    }
}
