/*
 * Supplies minimal concrete units for tests: a general unit whose capability and menu answers are
 * set through public fields, a site unit for the root's kind registry, and a panel unit over a
 * real panel type. Their icons, titles and sanity checks return fixed or empty values, so the
 * tests depend on the base classes' behaviour.
 */
using System.Collections.Generic;
using System.Drawing;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.Utils.XML;

namespace Dallatia.Tests.SICommon
{
    /// <summary>A plain unit of the tree, for the handler and popup tests.</summary>
    public class TestUnit : Unit
    {
        /// <summary>
        /// One shared blank bitmap serves for every icon size of every TestUnit.
        /// </summary>
        private static readonly Image ICON = new Bitmap(16, 16);

        /// <summary>
        /// Tests set these fields to choose what the SupportsAdd, SupportsDelete, SupportsRetrieve
        /// and AutoRefreshChildrenOnZoneChanges overrides return; all of them start false.
        /// </summary>
        public bool Add, Delete, Retrieve, AutoRefresh;
        /// <summary>
        /// CreateExtraPopupMenuItems returns this array as it is; it is empty by default, so a menu
        /// gets no extra items.
        /// </summary>
        public System.Windows.Forms.ToolStripItem[] Extra = new System.Windows.Forms.ToolStripItem[0];

        public TestUnit(Unit parent) : base(parent) { }
        public TestUnit(Unit parent, ActionHandler handler) : base(parent, handler) { }

        public override Image Icon16 { get { return ICON; } }
        public override Image Icon32 { get { return ICON; } }
        public override Image Icon64 { get { return ICON; } }
        public override Image DefaultChildIcon16 { get { return ICON; } }
        public override string Title { get { return "test unit"; } }
        public override ISettingsIdentifiable ID { get { return null; } }
        public override bool SupportsAdd { get { return Add; } }
        public override bool SupportsDelete { get { return Delete; } }
        public override bool SupportsRetrieve { get { return Retrieve; } }
        public override bool AutoRefreshChildrenOnZoneChanges { get { return AutoRefresh; } }
        public override System.Windows.Forms.ToolStripItem[] CreateExtraPopupMenuItems(System.Windows.Forms.Form parent) { return Extra; }
    }

    /// <summary>A site kind for the root's registry: RootUnit builds it by reflection from (Unit, ECSite, bool).</summary>
    public class TestSiteUnit : SiteUnit
    {
        public TestSiteUnit(Unit parent, SISettings.ECSite site, bool defaultMode) : base(parent, site, defaultMode) { }

        public override Image Icon16 { get { return null; } }
        public override Image Icon32 { get { return null; } }
        public override Image Icon64 { get { return null; } }
        /// <summary>
        /// Title and ID both come from the ECSite passed in, so they follow that site's Name and
        /// identity.
        /// </summary>
        public override string Title { get { return Settings.Name; } }
        public override ISettingsIdentifiable ID { get { return Settings; } }
        public override void PerformSanityCheck(List<SanityTests.FoundError> errors) { }
    }

    /// <summary>A panel unit over a real panel type, for the loop grid.</summary>
    public class TestPanelUnit : PanelUnit
    {
        /// <summary>
        /// Passes null for the base's second argument; the settings object and the real panel come
        /// straight from the caller.
        /// </summary>
        public TestPanelUnit(Unit parent, SISettings.Panel settings, Lorletor.Panels.Common.Panel panel) : base(parent, null, settings, panel) { }

        public override void PerformSanityCheck(List<SanityTests.FoundError> errors) { }
    }
}
