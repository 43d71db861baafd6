using System.Windows.Forms;
using Lorletor.Utils;
using Lorletor.Utils.Gfx;
using Lorletor.Utils.XML;
using Lorletor.SI.Config;
using System.Collections.Generic;
using SanityTest = Lorletor.SI.Config.SanityTests;

namespace Lorletor.SI.Common
{
    /// <summary>
    /// Unit that can have children assigned.
    /// </summary>
    public abstract class SiteUnit : Unit
    {
        #region Subclasses

        /// <summary>
        /// Supported Site Generator
        /// </summary>
        public abstract class SupportedSiteGenerator
        {
            /// <summary>
            /// Get Order Index
            /// </summary>
            public abstract int GetOrderIndex { get; }

            /// <summary>
            /// Generate RootUnit Supported Site
            /// </summary>
            /// <returns>RootUnit Supported Site</returns>
            public abstract RootUnit.SupportedSite Generate();

            /// <summary>
            /// Program Load method
            /// </summary>
            /// <param name="parentForm"></param>
            public abstract void ProgramLoad(Control parentForm);

            /// <summary>
            /// Generate Supported Imports
            /// </summary>
            /// <returns>Supported Imports</returns>
            public abstract FileImport[] GenerateSupportedImports();

            /// <summary>
            /// Obtain Default Unit (override it to get the same process as above but without overiding this function
            /// </summary>
            /// <param name="handler">ActionHandler</param>
            /// <returns>Unit</returns>
            public virtual Unit GetDefaultUnit(ActionHandler handler)
            {
                // Subclasses are expected to override xObtainDefaultUnit and leave this wrapper as
                // it is.
                return xObtainDefaultUnit(handler);
            }

            /// <summary>
            /// Obtain Default Unit (used by GetDefaultUnit so it can have a derivable function)
            /// </summary>
            /// <param name="handler">ActionHandler</param>
            /// <returns>Unit</returns>
            protected abstract Unit xObtainDefaultUnit(ActionHandler handler);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set only in the constructor. The same settings object is handed to every panel this unit
        /// creates.
        /// </summary>
        private readonly SISettings.Site mSettings;

        #endregion

        #region Properties

        /// <summary>
        /// Settings.
        /// </summary>
        public SISettings.Site Settings { get { return mSettings; } }
        
        /// <summary>
        /// Indicates whether unit should auto-expand when click.
        /// </summary>
        public override bool AutoExpand { get { return true; } }

        /// <summary>
        /// Gets the root unit
        /// </summary>
        public RootUnit RootUnit { get { return Parent as RootUnit; } }

        /// <summary>
        /// Gets whether this unit opened in the default mode
        /// </summary>
        public bool DefaultMode { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        /// Creates new instance.
        /// </summary>
        /// <param name="parent">Parent.</param>
        public SiteUnit(Unit parent, SISettings.Site settings, bool defaultMode)
            : base (parent)
        {
            // The base constructor throws on a null parent, so a site unit always has a parent and
            // inherits its handler. RootUnit is null whenever that parent is not a RootUnit.
            mSettings = settings;
            // Fixed for the lifetime of the unit, because the setter is private and only the
            // constructor assigns it.
            DefaultMode = defaultMode;
        }

        #endregion

        #region Overrides - public

        /// <summary>
        /// Create panel associated with this unit.  Sub ID is associated with the panel and is sort of sub property.
        /// </summary>
        /// <param name="parent">Parent.</param>
        /// <param name="subID">Sub ID.</param>
        /// <returns>Panel.</returns>
        public override Control CreatePanel(Form parent, ISettingsIdentifiable subID)
        {
            // Unlike the base class, always returns a UCSite bound to this unit and its settings,
            // whatever subID is passed.
            return new UCSite(parent, this, mSettings, typeof(PanelUnit));
        }

        /// <summary>
        /// Performs all the necessary sanity checks for this unit.
        /// </summary>
        /// <param name="errors">List that will receive errors.</param>
        public abstract void PerformSanityCheck(List<SanityTest.FoundError> errors);

        #endregion

    }
}
