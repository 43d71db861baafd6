using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lorletor.SI.LoopCalculator;
using LoopCalculator;

namespace Dallatia.Tests.LoopCalc
{
    /// <summary>
    /// Reaches the Loop Calculator's Program (an internal class) and the private members of its
    /// forms, and answers the message boxes and dialogs the program opens.
    /// </summary>
    static class App
    {
        const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static readonly Type Program = typeof(DlgMain).Assembly.GetType("LoopCalculator.Program");
        public static string Exe => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LoopCalculator.exe");
        static bool msRan;

        public static object Call(object target, string name, params object[] args)
        {
            Type t = target as Type ?? target.GetType();
            return t.GetMethods(ALL).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(target is Type ? null : target, args);
        }

        public static T Get<T>(object target, string name)
        {
            Type t = target as Type ?? target.GetType();
            return (T)t.GetField(name, ALL).GetValue(target is Type ? null : target);
        }

        public static OrderProducts Products => Get<OrderProducts>(Program, "Products");
        public static OrderProducts[] ProductSets => Get<OrderProducts[]>(Program, "ProductSets");

        /// <summary>
        /// Runs the program once with /licensed, which ends at once: that makes it the entry
        /// assembly, whose folder holds the bundled product sets. Then loads the sets with an empty
        /// folder of imported sets and activates the Fire set. The plug-in scan (panel and device
        /// classes) is pointed at the test folder and made again.
        /// </summary>
        public static string Start()
        {
            if (!msRan)
            {
                AppDomain.CurrentDomain.ExecuteAssembly(Exe, new[] { "/licensed" });
                msRan = true;
                // The test runner may run a shadow copy of the program: its bundled sets go
                // beside that copy, and plug-ins are looked for in the test folder.
                string exeDir = Path.GetDirectoryName(Program.Assembly.Location);
                Directory.CreateDirectory(Path.Combine(exeDir, "Products"));
                foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Products"), "*.xml"))
                    File.Copy(file, Path.Combine(exeDir, "Products", Path.GetFileName(file)), true);
                // Mono looks for the native stand-ins beside the assembly that calls them.
                string utilsDir = Path.GetDirectoryName(typeof(Lorletor.Utils.ProgressBarText).Assembly.Location);
                foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "lib*.so"))
                    if (!File.Exists(Path.Combine(utilsDir, Path.GetFileName(file))))
                        File.Copy(file, Path.Combine(utilsDir, Path.GetFileName(file)));
            }
            // The panel and device assemblies are loaded first, so the scan of the test folder
            // finds the instances the tests use.
            GC.KeepAlive(new[] { typeof(Lorletor.Panels.FireAll.FirePanel), typeof(Lorletor.Devices.Fire.FireDevice) });
            Lorletor.Utils.Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);
            typeof(Lorletor.Utils.Reflection).GetField("assemblyTypesCache", ALL).SetValue(null, null);
            string imported = Path.Combine(Path.GetTempPath(), "lc-imported-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(imported);
            Program.GetField("ImportedXMLDataPath").SetValue(null, imported);
            Call(Program, "sLoadProductSets", (object)null);

            Call(Program, "sLoadProducts", null, ProductSets.First(r => r.ID == "Fire"));
            return imported;
        }

        /// <summary>
        /// A quote with panel 1 (a DF6000) holding one loop, and count optical detectors on it.
        /// </summary>
        public static QuoteSettings Quote(int detectors)
        {
            var q = new QuoteSettings();
            var panel = new QuoteSettings.Panel { ID = "DF6000", Number = 1, DesiredLoops = 1 };
            panel.CreateAnyReqLoops(1);
            q.Panels.Add(panel);
            q.Products.Add(new QuoteSettings.Product { ID = "DF6000", ProductID = "DF6000", UnloopedQuantity = 1 });
            var opt = new QuoteSettings.Product { ID = "OPT100", ProductID = "OPT100" };
            opt.SetQuantityVolumes(new QuoteSettings.PanelLoopLocation(1, 1), new QuoteSettings.VolumeQuantity { Any = detectors });
            q.Products.Add(opt);
            Call(Get<object>(Program, "DeviceGen"), "Reset", (object)null);
            return q;
        }

        /// <summary>
        /// Answers every window the program opens while action runs: message boxes get answer,
        /// a DlgEditList is confirmed, and after 30 s anything still open is closed, so a test
        /// cannot hang. Returns the texts of the message boxes.
        /// </summary>
        public static List<string> Answering(DialogResult answer, Action action)
        {
            var seen = new List<string>();
            int ticks = 0;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    if (++ticks > 300)
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                            f.Close();
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        FieldInfo text = f.GetType().GetField("msgbox_text", ALL);
                        if (text != null)
                        {
                            seen.Add((string)text.GetValue(f));
                            f.DialogResult = answer;
                        }
                        else if (f is Lorletor.Utils.DlgEditList)
                            f.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                action();
            }
            return seen;
        }

        public static string Res(string key) => new System.Resources.ResourceManager("LoopCalculator.Properties.Resources", typeof(DlgMain).Assembly).GetString(key);
    }
}
