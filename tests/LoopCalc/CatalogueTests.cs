/*
 * Loads the Fire product catalogue that is copied beside the test binaries and checks it after the
 * same three steps the program uses: load, drop disabled rows, translate names. A second test
 * builds a catalogue in memory to show that an unknown translation key throws.
 */
using System;
using System.IO;
using System.Linq;
using Lorletor.Panels.FireAll;
using Lorletor.SI.LoopCalculator;
using Xunit;

namespace Dallatia.Tests.LoopCalc
{
    /// <summary>
    /// The product catalogue shipped with the Loop Calculator (Products/Fire.xml).
    /// </summary>
    public class CatalogueTests
    {
        public static string sCataloguePath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Products", "Fire.xml");
        }

        [Fact]
        public void CatalogueLoadsWithAPanelRowForEveryFirePanel()
        {
            // RemoveDisabled comes before PerformTranslations, so only the rows that stay are
            // translated.
            OrderProducts prods = OrderProducts.sLoad(sCataloguePath());
            prods.RemoveDisabled();
            prods.PerformTranslations();

            Assert.Equal("Fire", prods.ID);
            // A "{" left in a name would be a translation key that was never replaced.
            Assert.DoesNotContain(prods.Products, r => r.Name.Contains("{"));
            int[] panelTypes = { DF6000.TYPEID, DF6100.TYPEID, CF2000.TYPEID, CF3000.TYPEID, CF1100.TYPEID, CF1200.TYPEID,
                RF_Panel.TYPEID, NetworkRepeater.TYPEID, CF8000.TYPEID, SenseaEC.TYPEID, AECU.TYPEID };
            // Each panel row must carry exactly one TypeID (Single throws otherwise), and the
            // sorted set must equal these eleven panel types exactly.
            Assert.Equal(panelTypes.OrderBy(r => r), prods.Products.Where(r => r.Type == OrderProduct.TYPE.Panel).Select(r => r.TypeIDs.Single()).OrderBy(r => r));
            foreach (OrderProduct.TYPE type in new[] { OrderProduct.TYPE.AddressableDevice, OrderProduct.TYPE.ConventionalDetector,
                OrderProduct.TYPE.ConventionalCallPoint, OrderProduct.TYPE.ConventionalSounder, OrderProduct.TYPE.AuxBoard })
                Assert.True(prods.GetCount(type) > 0, type.ToString());
        }

        [Fact]
        public void UnknownTranslationKeyStopsTheTranslation()
        {
            var prods = new OrderProducts();
            prods.Products.Add(new OrderProduct { ID = "A", Name = "{NoSuchKey} detector" });
            // Assert.Throws needs the exact type Exception, not a subclass.
            Assert.Throws<Exception>(() => prods.PerformTranslations());
        }
    }
}
