using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Lorletor.SI.LoopCalculator;
using Lorletor.Utils.XML;
using LoopCalculator;
using Xunit;

namespace Dallatia.Tests.LoopCalc
{
    /// <summary>
    /// Program's own jobs: the command line, and the product sets (bundled, imported, deleted).
    /// </summary>
    public class ProgramTests
    {
        static OrderProducts sSet(string id, int version, DateTime created)
        {
            OrderProducts set = OrderProducts.sLoad(CatalogueTests.sCataloguePath());
            set.ID = id;
            set.Version = version;
            set.CreateDate = created;
            set.Title = id + " v" + version;
            return set;
        }

        static string sSave(string dir, OrderProducts set)
        {
            string path = Path.Combine(dir, set.Title.Replace(' ', '_') + ".xml");
            OrderProducts.sSave(path, set);
            return path;
        }

        [Fact]
        public void StartOpensTheGivenQuoteWithTheChosenProductSet()
        {
            App.Start();
            string imported = App.Get<string>(App.Program, "ImportedXMLDataPath");
            string userImported = Path.Combine(AppSettingsBasic<QBData>.Default.AppDataPath, "Imported");
            Directory.CreateDirectory(userImported);
            string setFile = sSave(userImported, sSet("LcTestSecond", 1, DateTime.Now));
            string quote = Path.Combine(imported, "start.lcq");
            // No panels: the window then paints no loop bars, which need MONO_VISUAL_STYLES=gtkplus.
            var q = new QuoteSettings { ProductSet = string.Empty };
            q.Setup.Name = "Start site";
            q.Save(quote);

            string title = null, file = null, set = null;
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                DlgMain main = Application.OpenForms.OfType<DlgMain>().FirstOrDefault();
                if (main == null || !main.Visible)
                    return;
                timer.Stop();
                title = main.Text;
                file = App.Get<ToolStripStatusLabel>(main, "lblFile").Text;
                set = App.Products.ID;
                main.Close();
            };
            timer.Start();
            try
            {
                App.Answering(DialogResult.No, () =>
                    AppDomain.CurrentDomain.ExecuteAssembly(App.Exe, new[] { "/productset:LcTestSecond", quote, "/skipargs", "ignored.lcq" }));
            }
            finally
            {
                timer.Dispose();
                File.Delete(setFile);
            }

            Assert.Equal("LcTestSecond", set);
            Assert.Equal(quote, file);
            Assert.Contains("Start site", title);
        }

        [Fact]
        public void GenerateXmlConvertsACsvWithoutAWindow()
        {
            string dir = App.Start();
            string csv = Path.Combine(dir, "Fire.csv");
            File.Copy(Path.Combine(Path.GetDirectoryName(CatalogueTests.sCataloguePath()), "Fire.csv"), csv);

            AppDomain.CurrentDomain.ExecuteAssembly(App.Exe, new[] { "/generatexml:converted.xml", csv });

            OrderProducts made = OrderProducts.sLoad(Path.Combine(dir, "converted.xml"));
            OrderProducts shipped = OrderProducts.sLoad(CatalogueTests.sCataloguePath());
            Assert.Equal(shipped.ID, made.ID);
            Assert.Equal(shipped.Products.Select(r => r.ID + r.Type + r.CurrentAlarmMed + string.Join(";", r.TypeIDs)),
                made.Products.Select(r => r.ID + r.Type + r.CurrentAlarmMed + string.Join(";", r.TypeIDs)));
            Assert.Empty(Application.OpenForms.Cast<Form>());
        }

        [Fact]
        public void ImportIsRefusedWhenAnInstalledSetHasAHigherVersion()
        {
            string dir = App.Start();
            string v3 = sSave(Path.GetTempPath(), sSet("Fire", 3, new DateTime(2024, 3, 1)));
            string v2 = sSave(Path.GetTempPath(), sSet("Fire", 2, new DateTime(2024, 2, 1)));

            using (var dlg = new DlgImportProducts { FilePath = v3 })
            {
                App.Answering(DialogResult.OK, () => App.Call(dlg, "btImport_Click", null, EventArgs.Empty));
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }
            Assert.Equal(3, App.Products.Version);

            bool imported = true;
            var seen = App.Answering(DialogResult.OK, () => imported = (bool)App.Call(App.Program, "sImportProductFile", null, v2));
            Assert.False(imported);
            Assert.Single(seen);
            Assert.Equal(3, App.Products.Version);
            Assert.Single(Directory.GetFiles(dir, "*.xml"));
            Assert.Throws<System.Reflection.TargetInvocationException>(() => App.Call(App.Program, "sImportProductFile", null, Path.ChangeExtension(v2, ".csv")));
        }

        [Fact]
        public void ReloadKeepsTheHighestVersionOfEachSet()
        {
            string dir = App.Start();
            sSave(dir, sSet("Fire", 2, new DateTime(2024, 2, 1)));
            string older = sSave(dir, sSet("Fire", 1, new DateTime(2024, 1, 1)));
            sSave(dir, sSet("Other", 1, new DateTime(2024, 1, 1)));
            File.SetLastWriteTimeUtc(older, DateTime.UtcNow.AddMinutes(1));

            App.Call(App.Program, "sLoadProductSets", (object)null);

            // Imported Fire v2 replaces the bundled v1; the later-written imported v1 is older and
            // is deleted from the imported folder.
            Assert.Equal(new[] { "Fire", "Other" }, App.ProductSets.Select(r => r.ID));
            Assert.Equal(2, App.ProductSets[0].Version);
            Assert.False(File.Exists(older));

            Assert.True((bool)App.Call(App.Program, "sDeleteImportedProducts", (object)null));
            Assert.Equal(new[] { "Fire" }, App.ProductSets.Select(r => r.ID));
            Assert.Equal(1, App.ProductSets[0].Version);
        }

        [Fact]
        public void SwitchingToAnUnknownSetKeepsTheActiveOne()
        {
            App.Start();
            var seen = App.Answering(DialogResult.OK, () => App.Call(App.Program, "sActivateProductSet", null, "NoSuchSet"));
            Assert.Equal(new[] { App.Res("ProductSetNotFound") }, seen);
            Assert.Equal("Fire", App.Products.ID);
        }
    }
}
