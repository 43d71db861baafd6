/*
 * Presents a fire panel's loops as one node in a unit tree, shown through a child-list control.
 * Children are built when requested: one FireLoopUnit for each loop in the panel settings, each
 * given this unit and the owning panel unit. A panel that is not editable yields an empty child
 * set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lorletor.SI.Common;
using Lorletor.SI.Config;

namespace Lorletor.SI.Fire
{
    public class FireLoopsUnit : LoopsUnit
    {
        readonly SISettings.FirePanel mSettings;
        readonly FirePanelUnit mPanelUnit;

        public SISettings.FirePanel Settings
        {
            get { return mSettings; }
        }

        public bool IsNoneEditable
        {
            // Any one of these three conditions makes the whole loop list read-only.
            get { return IsNetPresenceOnly || !IsEditableBySiteInstaller || IsUnknownType; }
        }

        public FireLoopsUnit(Unit parent
            , SISettings.FirePanel settings, Lorletor.Panels.Common.Panel panel)
            : base(parent, settings, panel)
        {
            mSettings = settings;
            // The cast throws if the parent is not a FirePanelUnit, so only a fire panel can own
            // this unit.
            mPanelUnit = (FirePanelUnit)parent;
        }

        public override Control CreatePanel(Form parent, Lorletor.Utils.XML.ISettingsIdentifiable subID)
        {
            return new UCChildList(parent, Title, this, null);
        }

        public override IEnumerable<Unit> CreateChildren()
        {
            // An empty array is returned instead of null, so callers can enumerate it without a
            // check.
            if (IsNoneEditable)
                return new Unit[] { };

            List<Unit> results = new List<Unit>();
            foreach (SISettings.FireLoop loop in mSettings.EnumerateFireLoops(true))
                results.Add(new FireLoopUnit(this, mPanelUnit, loop));
            return results.ToArray();
        }
    }
}
