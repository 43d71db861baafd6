/*
 * Represents a site's floor-plan view as a Unit. Its settings come from the site unit's Floors
 * entry, and it reports a fixed title and compass icons. CreatePanel builds a WinForms control
 * that hosts a WPF floor view, handing it the site unit, this unit and the requested
 * sub-identifier. The IFloorViewFuncs callback comes from the creator and is exposed through
 * Funcs.
 */
using System.Windows.Forms;

using System.Drawing;
using Lorletor.SI.Config;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.WPF;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using SysDrawing = System.Drawing;
using static Lorletor.SI.Config.SISettings;

namespace Lorletor.SI.Common {
    public class FloorViewUnit : Unit {
        public static readonly string TITLE = Properties.Resources.FloorPlans;
        public static readonly System.Drawing.Image ICON16 = global::Lorletor.SI.Common.Properties.Resources.compass16;
		public static readonly System.Drawing.Image ICON32 = global::Lorletor.SI.Common.Properties.Resources.compass32;
		public static readonly System.Drawing.Image ICON64 = global::Lorletor.SI.Common.Properties.Resources.compass64;

		private readonly SISettings.Site mSiteSettings;
		private readonly SISettings.FloorView mSettings;
        private readonly SiteUnit mSiteUnit;

        /// <summary>
        /// Supplied by the creator and only passed on through Funcs; this class never calls it.
        /// </summary>
        private readonly IFloorViewFuncs mFuncs;

        public interface IFloorViewFuncs {
            /// <summary>
            /// The implementation receives a site and an allocated entry, returns a bool and fills
            /// the two out identifiables.
            /// </summary>
            bool IdentifyUnitSelect(SISettings.Site site, SISettings.AllocatedEntry location,
                out ISettingsIdentifiable unit, out ISettingsIdentifiable sub);
        }

        public override string Title { get { return TITLE; } }
        public override System.Drawing.Image Icon16 { get { return ICON16; } }
		public override System.Drawing.Image Icon32 { get { return ICON32; } }
		public override System.Drawing.Image Icon64 { get { return ICON64; } }

		/// <summary>
		/// The unit is identified by the FloorView settings object itself, the same object that
		/// Settings returns.
		/// </summary>
		public override ISettingsIdentifiable ID { get { return mSettings; } }
        public SISettings.FloorView Settings { get { return mSettings; } }
        public IFloorViewFuncs Funcs { get { return mFuncs; } }
        
        public FloorViewUnit(SiteUnit siteUnit, IFloorViewFuncs funcs) : base(siteUnit) {
            mFuncs = funcs;
            mSiteUnit = siteUnit;
            mSiteSettings = siteUnit.Settings;
            // Read once here and kept in a readonly field, so if Floors later returns a different
            // object, this unit keeps the original one.
            mSettings = mSiteSettings.Floors;
        }

		public override System.Windows.Forms.Control CreatePanel(Form parent, ISettingsIdentifiable subID) {
            // Each call builds a new WPF view and wraps it in UCWPFHost so it fits in a WinForms
            // layout; subID is passed straight to the view.
            return new UCWPFHost(new UCFloorView(parent, mSiteUnit, this, subID));
        }
    }
}
