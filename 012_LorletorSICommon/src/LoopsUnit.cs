/*
 * Base for units that show a panel's loops. It keeps the panel's settings and panel object and
 * gives a fixed loops title and icons. Its net-presence, site-installer editability and
 * unknown-type checks are passed on to the panel. Its ID is a sub-identifier built once in the
 * constructor from the panel settings and the key "LOOPS".
 */
using System.Windows.Forms;


using System.Drawing;
using Lorletor.Panels.Common;
using Lorletor.SI.Config;
using Lorletor.Utils.XML;

namespace Lorletor.SI.Common {
    public abstract class LoopsUnit : Unit {
		private readonly SISettings.Panel mSettings;
		private readonly Panels.Common.Panel mPanel;
        private readonly ISettingsIdentifiable mID;

		public SISettings.Panel Settings { get { return mSettings; } }
		public Panels.Common.Panel Panel { get { return mPanel; } }

        public override string Title { get { return Properties.Resources.Loops; } }
        public override System.Drawing.Image Icon16 {
			get { return global::Lorletor.SI.Common.Properties.Resources.loops16; }
		}

		public override System.Drawing.Image Icon32 {
			get { return global::Lorletor.SI.Common.Properties.Resources.loops32; }
		}

		public override System.Drawing.Image Icon64 {
			get { return global::Lorletor.SI.Common.Properties.Resources.loops64; }
		}

		public override ISettingsIdentifiable ID {
			get { return mID; }
		}

		public bool IsNetPresenceOnly { get { return Panel.IsNetPresenceOnly; } }

		public bool IsEditableBySiteInstaller { get { return Panel.IsEditableBySiteInstaller; } }

        /// <summary>
        /// True only when the panel object is of type Unknown.
        /// </summary>
        public bool IsUnknownType { get { return Panel is Unknown; } }

        public LoopsUnit(Unit parent, SISettings.Panel settings, Panels.Common.Panel panel) : base(parent) {
			mSettings = settings;
			mPanel = panel;
            // Created once, so every read of ID returns the same instance.
            mID = new SettingsIdentifiable.MiscSub(mSettings, "LOOPS");
		}
	}
}
