/*
 * Defines a fire-site unit variant that uses its own network and panel icons, turns off hybrid
 * access, and removes grid-map and floor-view children from what the base unit produces. The icons
 * are public statics, so the site generator can show the same images for its supported-site entry
 * before any unit exists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Lorletor.SI.Common;
using Lorletor.Utils;
using System.Windows.Forms;
using Lorletor.SI.Config;

namespace Lorletor.SI.Fire
{
    public class FireSiteUnitAECU : FireSiteUnit
    {
        /// <summary>
        /// Each image is read from resources once, when the type initializes, and every instance
        /// returns the same object.
        /// </summary>
        public static readonly Image ICON16 = Lorletor.SI.Fire.Properties.Resources.aecunetwork16;
        public static readonly Image ICON32 = Lorletor.SI.Fire.Properties.Resources.aecunetwork32;
        public static readonly Image ICON64 = Lorletor.SI.Fire.Properties.Resources.aecunetwork64;
        public static readonly Image PANEL_ICON16 = Lorletor.SI.Fire.Properties.Resources.aecupanel16;
        public static readonly Image PANEL_ICON32 = Lorletor.SI.Fire.Properties.Resources.aecupanel32;

        public override System.Drawing.Image Icon16 { get { return ICON16; } }
        public override System.Drawing.Image Icon32 { get { return ICON32; } }
        public override System.Drawing.Image Icon64 { get { return ICON64; } }
        public override System.Drawing.Image DefaultChildIcon16 { get { return PANEL_ICON16; } }
        public override System.Drawing.Image DefaultChildIcon32 { get { return PANEL_ICON32; } }

        public override bool AllowHybridAccess { get { return false; } }

        public FireSiteUnitAECU(Unit parent, SISettings.FireSite settings, bool defaultMode)
            : base(parent, settings, defaultMode)
        {
        }

        public override IEnumerable<Unit> CreateChildren()
        {
            // The filter runs lazily over the base sequence and keeps every other child in base
            // order; the `is` tests also drop subclasses of FireGridMapUnit or FloorViewUnit.
            return base.CreateChildren()
                .Where(r=>!(r is FireGridMapUnit) && !(r is FloorViewUnit));
        }
    }
}
