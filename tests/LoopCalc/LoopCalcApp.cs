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
        /// folder of imported sets and activates the Fire set.
        /// </summary>
        public static string Start()
        {
            System.IO.File.AppendAllText("/tmp/lc/trace.txt", "start entry=" + Assembly.GetEntryAssembly() + "\n");
            if (!msRan)
            {
                AppDomain.CurrentDomain.ExecuteAssembly(Exe, new[] { "/licensed" });
                msRan = true;
                System.IO.File.AppendAllText("/tmp/lc/trace.txt", "ran entry=" + Assembly.GetEntryAssembly() + "\n");
            }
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
            Get<object>(Program, "DeviceGen").GetType().GetMethod("Reset").Invoke(Get<object>(Program, "DeviceGen"), new object[] { null });
            return q;
        }

        /// <summary>
        /// Answers every modal window the program opens while action runs: message boxes get
        /// answer, a DlgEditList is confirmed. Returns the texts of the message boxes.
        /// </summary>
        public static List<string> Answering(DialogResult answer, Action action)
        {
            var seen = new List<string>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    System.IO.File.AppendAllText("/tmp/lc/trace.txt", "tick " + string.Join(",", Application.OpenForms.Cast<Form>().Select(r => r.GetType().Name)) + "\n");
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
