using System;
using System.Linq;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.SI.Config;
using System.Windows.Forms;
using System.Drawing;

namespace Lorletor.SI.Common
{
    /// <summary>
    /// Class for handle and assign actions to elements of the interface
    /// (drag'n'drop, assign menu/button options, express errors, etc...)
    /// </summary>
    public class ActionHandler : ICloneable
    {
        /// <summary>
        /// Used to handle new units generation
        /// </summary>
        public EventHandler OnAdd;
        /// <summary>
        /// Used to handle units deletion
        /// </summary>
        public EventHandler OnDelete;
        /// <summary>
        /// Used to submit retrieve requests
        /// </summary>
        public EventHandler OnRetrieve;
        /// <summary>
        /// Used to submit send requests
        /// </summary>
        public EventHandler OnSend;
        /// <summary>
        /// Used to submit report requests
        /// </summary>
        public EventHandler OnReport;
        /// <summary>
        /// Used to call when changes applied to device size
        /// </summary>
        public BasicEventValue OnDeviceSizeViewChange;
        /// <summary>
        /// Used to handle childrens refreshing in the virtual configuration of the panel
        /// </summary>
        public BasicEvent OnRefreshChildrenReq;
        /// <summary>
        /// Used to handle refreshing of all the panel
        /// </summary>
        public BasicEvent OnRefreshAllReq;
        /// <summary>
        /// Used to tell unit control to refresh it self
        /// </summary>
        public BasicEvent OnRefreshUnit;
        /// <summary>
        /// Used to touch the selected panel
        /// </summary>
        public BasicEvent OnRefreshSelectedPanel;
        /// <summary>
        /// Used to call when some zone(s) change their scheme
        /// </summary>
        public BasicEvent OnZonesChanged;
        /// <summary>
        /// Used to tell units viwer to refresh units
        /// </summary>
        public HandleIdentifablesEvent OnRefreshUnits;
        /// <summary>
        /// Used to submit a method for transfer sending
        /// </summary>
        public HandleTransfer OnTransferSendRequired;
        /// <summary>
        /// Used to select internal unit on project tree control
        /// (i.e. with mouse)
        /// </summary>
        public HandleIdentifableSubEvent OnSelectUnit;
        /// <summary>
        /// Used to retrieve panel image for the start page
        /// </summary>
        public GetImage OnGetLogo64;
        /// <summary>
        /// Used to retrieve panel image for the selector
        /// </summary>
        public GetImage OnGetLogo128;
        /// <summary>
        /// Used to retrieve panel image for the browser
        /// </summary>
        public GetImage OnGetLogo256;
        /// <summary>
        /// Used to retrive the supplier logo for status
        /// </summary>
        public GetImage OnGetCompanyLogoSmall;
        /// <summary>
        /// Used to retrive the supplier logo for main panel
        /// </summary>
        public GetImage OnGetCompanyLogoBig;
        /// <summary>
        /// Used to retrieve the background for the drop menu bar
        /// </summary>
        public GetImage OnGetDropMenuBackImg;
        /// <summary>
        /// Used to retrieve the background for the main menu bar
        /// </summary>
        public GetImage OnGetButtonMenuBackImg;
        /// <summary>
        /// Used to retrieve the background for the top right corner
        /// </summary>
        public GetImage OnGetTopRightBackImg;
        /// <summary>
        /// Used to retrieve the status background
        /// </summary>
        public GetImage OnGetStatusBackImg;
        /// <summary>
        /// Used to get settings
        /// </summary>
        public GetSettings OnGetSettings;
        /// <summary>
        /// Handler to our new locking sequence, for the panel form
        /// </summary>        
        public HandleVoidIdentifableEvent OnLockCurrentPanel;
        /// <summary>
        /// Handler to our new locking sequence, for the panel form
        /// </summary> 
        public HandleVoidIdentifableEvent OnUnlockCurrentPanel;

        #region Event handling struct

        /// <summary>
        /// Basic structure for action handling, based only in
        /// the unit being modified
        /// </summary>
        /// <param name="unit">modified unit</param>
        public delegate void BasicEvent(Unit unit);

        /// <summary>
        /// Basic structure for action handling, based in
        /// the unit being modified, and an integer value
        /// </summary>
        /// <param name="unit">modified unit</param>
        /// <param name="value">integer value</param>
        public delegate void BasicEventValue(Unit unit, int value);

        #endregion

        #region Event return type handling

        /// <summary>
        /// Handler with no result, used by OnLockCurrentPanel and OnUnlockCurrentPanel on the panel
        /// being locked or unlocked.
        /// </summary>
        public delegate void HandleVoidIdentifableEvent(ISettingsIdentifiable id); 

        /// <summary>
        /// Basic structure for action handling, based only in
        /// the unit being modified and not return anything
        /// </summary>
        /// <param name="id">unit being modified</param>
        public delegate object HandleIdentifableEvent(ISettingsIdentifiable id);

        /// <summary>
        /// Handle a identifable object selected and say if
        /// any other identifable sub-identifable was selected
        /// as well (by mouse in the viewers)
        /// </summary>
        /// <param name="id">identifable being selected</param>
        /// <param name="sub">sub-identifable being selected</param>
        public delegate object HandleIdentifableSubEvent(ISettingsIdentifiable id, ISettingsIdentifiable sub);

        /// <summary>
        /// Handler for a panel specific identifable element selection
        /// </summary>
        /// <param name="id">element selected</param>
        /// <param name="panel">specific panel to refer</param>
        /// <returns>id may be sub-element</returns>
        public delegate object HandleIdentifablePanelEvent(ISettingsIdentifiable id, object panel);

        /// <summary>
        /// Basic structure for action handling, based in
        /// a set of units being modified
        /// </summary>
        /// <param name="id">units being modified</param>
        public delegate void HandleIdentifablesEvent(ISettingsIdentifiable[] id);

        /// <summary>
        /// Handle action transfer events by submitting
        /// an identifable object related to that
        /// action
        /// </summary>
        /// <param name="transfer">object related to the action</param>
        /// <returns>if is correct to proceed</returns>
        public delegate bool HandleTransfer(SerialTransfer transfer);

        /// <summary>
        /// Handle action that return an image from its implementation
        /// </summary>
        /// <returns>the requested image object</returns>
        public delegate Image GetImage();

        /// <summary>
        /// The reference settings of this action
        /// </summary>
        /// <returns>the SI settings</returns>
        public delegate SISettings GetSettings();
        #endregion

        /// <summary>
        /// Returns a new ActionHandler as object, so callers must cast it back. Each field copies
        /// the delegate reference, so the copy invokes the same handlers. Because delegates are
        /// immutable, a later += or -= on either object changes only that object.
        /// </summary>
        public object Clone()
        {
            // Only the handlers assigned below are carried over. Every delegate field of this
            // class is assigned.
            var ah = new ActionHandler();
            // Any of these may still be null if the source never set it, and invoking a null
            // delegate field throws.
            ah.OnAdd = OnAdd;
            ah.OnDelete = OnDelete;
            ah.OnRetrieve = OnRetrieve;
            ah.OnSend = OnSend;
            ah.OnReport = OnReport;
            ah.OnDeviceSizeViewChange = OnDeviceSizeViewChange;
            ah.OnRefreshChildrenReq = OnRefreshChildrenReq;
            ah.OnRefreshAllReq = OnRefreshAllReq;
            ah.OnRefreshUnit = OnRefreshUnit;
            ah.OnRefreshSelectedPanel = OnRefreshSelectedPanel;
            ah.OnRefreshUnits = OnRefreshUnits;
            ah.OnZonesChanged = OnZonesChanged;
            ah.OnTransferSendRequired = OnTransferSendRequired;
            ah.OnSelectUnit = OnSelectUnit;
            ah.OnGetLogo64 = OnGetLogo64;
            ah.OnGetLogo128 = OnGetLogo128;
            ah.OnGetLogo256 = OnGetLogo256;
            ah.OnGetCompanyLogoSmall = OnGetCompanyLogoSmall;
            ah.OnGetCompanyLogoBig = OnGetCompanyLogoBig;
            ah.OnGetDropMenuBackImg = OnGetDropMenuBackImg;
            ah.OnGetButtonMenuBackImg = OnGetButtonMenuBackImg;
            ah.OnGetTopRightBackImg = OnGetTopRightBackImg;
            ah.OnGetStatusBackImg = OnGetStatusBackImg;
            ah.OnGetSettings = OnGetSettings;
            ah.OnLockCurrentPanel = OnLockCurrentPanel;
            ah.OnUnlockCurrentPanel = OnUnlockCurrentPanel;
            return ah;
        }
    }
}
