using Lorletor.Utils.XML;
using Lorletor.Utils;
using Lorletor.Panels.Common;

namespace Lorletor.Panels.EasiCheckAll
{
    /// <summary>
    /// Base Class for the EasiCheck family of panels
    /// </summary>
    public abstract class EasiCheckPanel : Panel
    {
        #region Constants
        #endregion

        #region Properties

        /// <summary>
        /// Returns whether the device is analogue addressable or conventional.
        /// </summary>
        public abstract bool IsCurrentMode { get; }

        /// <summary>
        /// No EasiCheck model shown overrides this, so none offers an event log.
        /// </summary>
        public override bool SupportEventLog { get { return false; } }

        #endregion

        #region Methods

        public EasiCheckPanel()
        {
            // Derived field initializers such as TypeName have already run; derived constructor
            // bodies have not.
            sMutator.ApplyTo(this);
        }

        #endregion
    }
}
