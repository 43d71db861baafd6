/*
 * Checks how RootUnit turns site settings into child units through its registry of site kinds, and
 * how it deletes a site child. Each test builds a root over an empty configuration with xRoot,
 * registers kinds made by xKind, and adds sites made by xSite. It then checks CreateChildren,
 * CreateSiteUnit and ProcessDeleteChild against the settings lists and the handler passed in.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Xunit;

namespace Dallatia.Tests.SICommon
{
    public class RootUnitTests
    {
        // A site's constructor creates its FloorView, whose WPF colours cannot load under Mono, so
        // the site settings here are made without running a constructor.
        private static T xSite<T>(string name) where T : SISettings.Site
        {
            // GetUninitializedObject leaves every field at its default, so only Name is set and
            // every other member of the site stays null or zero.
            var site = (T)FormatterServices.GetUninitializedObject(typeof(T));
            site.Name = name;
            return site;
        }

        internal static RootUnit xRoot(ActionHandler handler)
        {
            // New() would write the settings file, and XmlSerializer reaches the FloorView too, so the
            // empty configuration is handed in through the property's own setter.
            var zip = new SISettingsZip(Path.GetTempPath());
            typeof(Lorletor.Utils.XML.SettingsZip<SISettings>).GetProperty("Configuration").GetSetMethod(true).Invoke(zip, new object[] { new SISettings() });
            return new RootUnit(zip, handler);
        }

        private static RootUnit.SupportedSite xKind(System.Type unitType, string name)
        {
            // One bitmap serves for all three icon sizes. Every kind made here has ECSite as its
            // settings type, so each one competes for the same registry slot.
            var icon = new Bitmap(16, 16);
            return new RootUnit.SupportedSite(typeof(SISettings.ECSite), unitType, name, "test kind", icon, icon, icon);
        }

        [Fact]
        public void RegisteredSiteTypeGetsItsUnitAndAnUnregisteredOneAnUnknownUnit()
        {
            var handler = new ActionHandler();
            RootUnit root = xRoot(handler);
            root.RegisterSiteType(xKind(typeof(TestSiteUnit), "EC"));
            var fire = xSite<SISettings.FireSite>("fire");
            var ec = xSite<SISettings.ECSite>("ec");
            root.Settings.FireSites.Add(fire);
            root.Settings.ECSites.Add(ec);

            // Only the ECSite kind is registered, so the fire site falls back to UnknownUnit. The
            // order expected below puts the fire site before the EC site.
            Unit[] children = root.CreateChildren().ToArray();

            Assert.Equal(2, children.Length);
            var unknown = Assert.IsType<UnknownUnit>(children[0]);
            Assert.Same(fire, unknown.Settings);
            Assert.NotNull(unknown.Icon16);
            var site = Assert.IsType<TestSiteUnit>(children[1]);
            Assert.Same(ec, site.Settings);
            Assert.Same(root, site.RootUnit);
            Assert.Same(handler, site.Handler);
            Assert.False(site.DefaultMode);
        }

        [Fact]
        public void RegisteringASettingsTypeAgainReplacesTheEarlierKind()
        {
            RootUnit root = xRoot(new ActionHandler());
            root.RegisterSiteType(xKind(typeof(UnknownUnit), "old"));
            root.RegisterSiteType(xKind(typeof(TestSiteUnit), "new"));

            // Both kinds share the ECSite settings type, so the second registration leaves a
            // single kind, and that kind's unit type builds the site.
            Assert.Equal("new", Assert.Single(root.SupportedSites).Name);
            Assert.IsType<TestSiteUnit>(root.CreateSiteUnit(xSite<SISettings.ECSite>("ec")));
        }

        [Fact]
        public void DeletingASiteRemovesItsSettingsAndAsksForARefresh()
        {
            int refreshes = 0;
            RootUnit root = xRoot(new ActionHandler { OnRefreshChildrenReq = u => refreshes++ });
            root.RegisterSiteType(xKind(typeof(TestSiteUnit), "EC"));
            root.Settings.ECSites.Add(xSite<SISettings.ECSite>("ec"));
            Unit site = root.CreateChildren().Single();

            // A successful delete returns the root's own ID and fires OnRefreshChildrenReq once,
            // which the counter in the handler records.
            Assert.Same(root.ID, root.ProcessDeleteChild(null, site));
            Assert.Empty(root.Settings.ECSites);
            Assert.Equal(1, refreshes);
            // A site already gone is not found again, and a unit that is no site is not deleted.
            Assert.Null(root.ProcessDeleteChild(null, site));
            Assert.Null(root.ProcessDeleteChild(null, new TestUnit(root)));
            Assert.Equal(1, refreshes);
        }
    }
}
