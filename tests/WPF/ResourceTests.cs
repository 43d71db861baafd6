/*
 * Loads the resources of the assembly that holds Pixels. Each public static string on the designer
 * Resources class must be non-empty, and each Bitmap property non-null. The compiled g.resources
 * table must hold every listed PNG key.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Resources;
using Lorletor.WPF.Gfx;
using Xunit;

namespace Dallatia.Tests.WPF
{
    public class ResourceTests
    {
        private static readonly Assembly WPF = typeof(Pixels).Assembly;

        [Fact]
        public void DesignerResources_AllStringsAndImagesLoad()
        {
            foreach (PropertyInfo p in typeof(Lorletor.WPF.Properties.Resources).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                if (p.PropertyType == typeof(string))
                    Assert.False(string.IsNullOrEmpty((string)p.GetValue(null)), p.Name);
                else if (p.PropertyType == typeof(System.Drawing.Bitmap))
                    Assert.NotNull(p.GetValue(null));
            }
        }

        [Fact]
        public void PackUriImages_AreInTheAssemblyUnderTheNamesTheCodeBuilds()
        {
            string[] keys;
            // The table is opened by its manifest name, which begins with Dallatia.WPF rather than
            // the Lorletor namespace. Its keys are paths such as resources/add32.png.
            using (var reader = new ResourceReader(WPF.GetManifestResourceStream("Dallatia.WPF.g.resources")))
                keys = reader.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToArray();

            // Sized names built at run time (name + size + ".png") and names the XAML and code use.
            foreach (string name in new[] { "add", "copy", "trash", "paintbrush" })
                foreach (int size in new[] { 32, 64, 128 })
                    Assert.Contains("resources/" + name + size + ".png", keys);
            // These names are used as they stand, with no size added at run time.
            foreach (string name in new[] { "remove16", "padlockopen16", "padlockclosed16", "warning32", "redcross32",
                "greentick128", "recentdocument64", "chequered32", "dallatia84", "eatonwhite116", "menuback_grey" })
                Assert.Contains("resources/" + name + ".png", keys);
        }
    }
}
