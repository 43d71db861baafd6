using System.Drawing;
using System.Windows.Forms;
using Lorletor.Utils.XML;
using Lorletor.SI.Config;
using Lorletor.Utils;
using System.Collections.Generic;
using Lorletor.SI.Common.Properties;
using System;
using Lorletor.Utils.Gfx;
namespace Lorletor.SI.Common
{
	/// <summary>
	/// Generic unit in the solution tree.
	/// </summary>
	public abstract class Unit
	{
		#region Fields

		private Unit mParent;
		protected ActionHandler mHandler;

		#endregion

		#region Properties

		/// <summary>
		/// Gets dafult background color
		/// </summary>
		public virtual Color? BackColor { get { return null; } }

		/// <summary>
		/// Icon (16x16)
		/// </summary>
		public abstract Image Icon16 { get; }

		/// <summary>
		/// Icon (32x32)
		/// </summary>
		public abstract Image Icon32 { get; }

		/// <summary>
		/// Icon (64x64)
		/// </summary>
		public abstract Image Icon64 { get; }

		/// <summary>
		/// Title.
		/// </summary>
		public abstract string Title { get; }

		/// <summary>
		/// ID.
		/// </summary>
		public abstract ISettingsIdentifiable ID { get; }

		/// <summary>
		/// Indicates whether unit can be retrieved.
		/// </summary>
		public virtual bool SupportsRetrieve { get { return false; } }

		/// <summary>
		/// Indicates whether unit can be sent.
		/// </summary>
		public virtual bool SupportsSend { get { return false; } }

		/// <summary>
		/// Indicates whether unit can have children.
		/// </summary>
		public virtual bool SupportsAdd { get { return false; } }

		/// <summary>
		/// Indicates whether unit can be deleted.
		/// </summary>
		public virtual bool SupportsDelete { get { return false; } }

		/// <summary>
		/// Child icon (16x16).
		/// </summary>
		public virtual Image DefaultChildIcon16 { get { return null; } }

		/// <summary>
		/// Child icon (32x32).
		/// </summary>
		public virtual Image DefaultChildIcon32 { get { return null; } }

		/// <summary>
		/// Add text
		/// </summary>
		public virtual string AddText { get { return Lorletor.SI.Common.Properties.Resources.Add; } }
		
		/// <summary>
		/// Delete text
		/// </summary>
		public virtual string DeleteText { get { return Lorletor.SI.Common.Properties.Resources.Delete; } }

		/// <summary>
		/// Indicates whether unit should auto-expand when click.
		/// </summary>
		public virtual bool AutoExpand { get { return false; } }

		/// <summary>
		/// Indicates whether children should be refreshed when zones change.
		/// </summary>
		public virtual bool AutoRefreshChildrenOnZoneChanges { get { return false; } }

		/// <summary>
		/// Parent.
		/// </summary>
		public virtual Unit Parent { get { return mParent; } }

		/// <summary>
		/// Dasher handler.
		/// </summary>
		public virtual ActionHandler Handler { get { return mHandler; } set { mHandler = value; } }

		/// <summary>
		/// Gets/Obtains Product Logo 64
		/// </summary>
		public virtual Image ProductLogo64 { get { if (mHandler.OnGetLogo64 != null) { return mHandler.OnGetLogo64(); } return null; } }

		/// <summary>
		/// Gets/Obtains Product Logo 128
		/// </summary>
		public virtual Image ProductLogo128 { get { if (mHandler.OnGetLogo128 != null) { return mHandler.OnGetLogo128(); } return null; } }

		/// <summary>
		/// Gets/Obtains Product Logo 256
		/// </summary>
		public virtual Image ProductLogo256 { get { if (mHandler.OnGetLogo256 != null) { return mHandler.OnGetLogo256(); } return null; } }

		/// <summary>
		/// Big Logo of Company Image at the top of the report
		/// </summary>
		public virtual Image CompanyLogoBig { get { if (mHandler.OnGetCompanyLogoBig != null) { return mHandler.OnGetCompanyLogoBig(); } return null; } }

		/// <summary>
		/// Small Logo of Company Image used for report footers.
		/// </summary>
		public virtual Image CompanyLogoSmall { get { if (mHandler.OnGetCompanyLogoSmall != null) { return mHandler.OnGetCompanyLogoSmall(); } return null; } }

		/// <summary>
		/// Drop Menu Back Image
		/// </summary>
		public virtual Image DropMenuBackImg { get { if (mHandler.OnGetDropMenuBackImg != null) { return mHandler.OnGetDropMenuBackImg(); } return null; } }

		/// <summary>
		/// Button Menu Back Image
		/// </summary>
		public virtual Image ButtonMenuBackImg { get { if (mHandler.OnGetButtonMenuBackImg != null) { return mHandler.OnGetButtonMenuBackImg(); } return null; } }

		/// <summary>
		/// Image used on the top right corner of the framework app.
		/// </summary>
		public virtual Image TopRightBackImg { get { if (mHandler.OnGetTopRightBackImg != null) { return mHandler.OnGetTopRightBackImg(); } return null; } }

		/// <summary>
		/// Image used on the status back image
		/// </summary>
		public virtual Image StatusBackImg { get { if (mHandler.OnGetStatusBackImg != null) { return mHandler.OnGetStatusBackImg(); } return null; } }

		#endregion

		#region Construction

		/// <summary>
		/// Create new instance.
		/// </summary>
		/// <param name="parent">Parent.</param>
		public Unit(Unit parent)
		{
			// A null parent throws here, so only the two-argument constructor can create a unit
			// without a parent, such as the root of the tree.
			if (parent == null) { throw new InvalidOperationException(); }

			mParent = parent;
			// The parent's handler reference is copied once, at construction. Assigning a new
			// Handler to the parent later does not reach units that already exist.
			this.mHandler = parent.Handler;
		}

		/// <summary>
		/// Create new instance.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="handler">Handler.</param>
		public Unit(Unit parent, ActionHandler handler)
		{
			// Neither value is checked. A null parent is allowed, and the unit then never offers
			// Delete in its popup. Most members dereference mHandler without a null check, so a
			// null handler must be replaced before any of them is used.
			mParent = parent;
			this.mHandler = handler;
		}

		#endregion

		#region Virtual methods

		/// <summary>
		/// Create all the children of this unit.
		/// </summary>
		/// <returns>Children.</returns>
		public virtual IEnumerable<Unit> CreateChildren()
		{
			// Returns an empty array rather than null, so callers can enumerate the result without
			// a null check.
			return new Unit[0];
		}

		/// <summary>
		/// Create panel associated with this unit.  Sub ID is associated with the panel and is sort of sub property.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="subID">Sub ID.</param>
		/// <returns>Panel.</returns>
		public virtual Control CreatePanel(Form parent, ISettingsIdentifiable subID)
		{
			// Title and Icon64 are read through the overriding class, so the default message panel
			// shows the subclass's own title and icon.
			return new UCMessage(Title, Lorletor.SI.Common.Properties.Resources.NoEditableSettings, Icon64);
		}

		/// <summary>
		/// Create popup menu items to be added to the default menu.  If null or empty, is ignored.
		/// </summary>
		/// <param name="parent">Parent form.</param>
		/// <returns>Extra commands.</returns>
		public virtual ToolStripItem[] CreateExtraPopupMenuItems(Form parent)
		{
			return new ToolStripItem[0];
		}

		/// <summary>
		/// Create extra buttons above line separator to be added in the top bar.  If null or empty, is ignored.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <returns>Extra buttons.</returns>
		public virtual ToolStripItem[] CreateExtraMainButtons(Form parent)
		{
			// The array's runtime type is ToolStripButton[], so storing any other ToolStripItem
			// into the returned array would throw.
			return new ToolStripButton[0];
		}

		/// <summary>
		/// Create extra buttons below line separator to be added in the top bar.  If null or empty, is ignored.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <returns>Extra buttons.</returns>
		public virtual ToolStripItem[] CreateExtraTreeButtons(Form parent)
		{
			// The array's runtime type is ToolStripButton[], so storing any other ToolStripItem
			// into the returned array would throw.
			return new ToolStripButton[0];
		}

		/// <summary>
		/// Create extra commands to be added to the dropdown menu from menu strip.  If null or empty, is ignored.
		/// </summary>
		/// <param name="parent">Parent form.</param>
		/// <returns>Extra commands.</returns>
		public virtual ToolStripItem[] CreateExtraCommands(Form parent)
		{
			return new ToolStripItem[0];
		}

		/// <summary>
		/// Create extra tools to be added to the solution explorer.  If null or empty, is ignored.
		/// </summary>
		/// <param name="parent">Parent form.</param>
		/// <returns>Extra tools.</returns>
		public virtual ToolStripItem[] CreateExtraTools(Form parent)
		{
			return new ToolStripItem[0];
		}

		/// <summary>
		/// Creates Serial transfer, if such is supported.
		/// </summary>
		/// <returns>Transfer object.</returns>
		public virtual SerialTransfer CreateRetrieve()
		{
			// Null means there is nothing to retrieve. Override this together with
			// SupportsRetrieve.
			return null;
		}

		/// <summary>
		/// Create a serial transfer that can be sent, if such is supported.
		/// </summary>
		/// <returns>Transfer object.</returns>
		public virtual SerialTransfer CreateSend()
		{
			// Null means there is nothing to send. Override this together with SupportsSend.
			return null;
		}

		/// <summary>
		/// Create supported reports.
		/// </summary>
		/// <returns>Reports.</returns>
		public virtual UnitReport[] CreateSupportedReports(bool thisUnitOnly)
		{
			// Returns null, not an empty array, and ShowPopup checks for null before iterating.
			return null;
		}

		/// <summary>
		/// Handles retrieved object and indicates whether panel/unit should be refreshed.
		/// </summary>
		/// <param name="retr">Transfer.</param>
		public virtual ISettingsIdentifiable HandleRetrieved(SerialTransfer retr)
		{
			return null;
		}

		/// <summary>
		/// Returns true if able to delete
		/// </summary>
		/// <param name="childUnit">Child Unit.</param>
		/// <returns>Returns true if able to delete</returns>
		public virtual bool CanDeleteChild(Unit childUnit)
		{
			// By default the answer depends only on this parent's SupportsDelete, whichever child
			// is passed. ShowPopup asks the parent, not the child itself.
			return SupportsDelete;
		}

		/// <summary>
		/// Process add child operation.
		/// </summary>
		/// <param name="parent">Parent form.</param>
		/// <returns>ID to select (can be null).</returns>
		public virtual ISettingsIdentifiable ProcessAddChild(Form parent)
		{
			return null;
		}

		/// <summary>
		/// Process delete child operation.
		/// </summary>
		/// <param name="parent">Parent form.</param>
		/// <param name="selectedChild">Child.</param>
		/// <returns>ID to select (can be null).</returns>
		public virtual ISettingsIdentifiable ProcessDeleteChild(Form parent, Unit selectedChild)
		{
			return null;
		}

		/// <summary>
		/// Notification that device size view has changed.
		/// </summary>
		/// <param name="size"></param>
		public virtual void DeviceSizeViewChange(int size)
		{
			// This and the other notifiers do nothing when the delegate is not wired. mHandler
			// itself must still be non-null.
			if (mHandler.OnDeviceSizeViewChange != null)
			{
				mHandler.OnDeviceSizeViewChange(this, size);
			}
		}

		/// <summary>
		/// Request to refresh children of the current unit.
		/// </summary>
		public virtual void RefreshChildrenReq()
		{
			if (mHandler.OnRefreshChildrenReq != null)
			{
				mHandler.OnRefreshChildrenReq(this);
			}
		}

		/// <summary>
		/// Request to refresh all the units below current unit.
		/// </summary>
		public virtual void RefreshAllReq()
		{
			if (mHandler.OnRefreshAllReq != null)
			{
				mHandler.OnRefreshAllReq(this);
			}
		}

		/// <summary>
		/// Refreshes the specified unit.
		/// </summary>
		public virtual void RefreshUnit()
		{
			if (mHandler.OnRefreshUnit != null)
			{
				mHandler.OnRefreshUnit(this);
			}
		}

		/// <summary>
		/// Refreshes the selected panel
		/// </summary>
		public virtual void RefreshSelectedPanel()
		{
			if (mHandler.OnRefreshSelectedPanel != null)
			{
				mHandler.OnRefreshSelectedPanel(this);
			}
		}

		/// <summary>
		/// Refresh a set of units with given IDs.
		/// </summary>
		/// <param name="ids">IDs.</param>
		public virtual void RefreshUnits(ISettingsIdentifiable[] ids)
		{
			if (mHandler.OnRefreshUnits != null)
			{
				mHandler.OnRefreshUnits(ids);
			}
		}

		/// <summary>
		/// Indicates whether send is required for transfer.
		/// </summary>
		/// <param name="transfer">Transfer.</param>
		/// <returns>True if required, false otherwise.</returns>
		public virtual bool TransferSendRequired(SerialTransfer transfer)
		{
			// The short-circuit keeps an unwired delegate from being invoked, so an unwired
			// delegate means no send is required.
			return mHandler.OnTransferSendRequired != null && mHandler.OnTransferSendRequired(transfer);
		}

		/// <summary>
		/// Selects unit with given ID.
		/// </summary>
		/// <param name="id">ID.</param>
		/// <param name="sub">Sib ID.</param>
		/// <returns>True if found, false otherwise.</returns>
		public virtual Unit SelectUnit(ISettingsIdentifiable id, ISettingsIdentifiable sub)
		{
			// Returns null both when the delegate is not wired and when it returns something that
			// is not a Unit.
			if (mHandler.OnSelectUnit == null) { return null; }
			return mHandler.OnSelectUnit(id, sub) as Unit;
		}

		/// <summary>
		/// Prints error to the user, along with GUI representation.
		/// </summary>
		/// <param name="parent">Control that called operation.</param>
		/// <param name="msg">Message.</param>
		public virtual void PrintError(Control parent, string msg)
		{
			xPrintError(parent, msg);
		}

		/// <summary>
		/// Prints error to the user, along with GUI representation.
		/// </summary>
		/// <param name="parent">Control that called operation.</param>
		/// <param name="ex">Exception to print.</param>
		public virtual void PrintError(Control parent, Exception ex)
		{
			xPrintError(parent, ex);
		}

		/// <summary>
		/// Presents user with confirmation Yes/No dialog.
		/// </summary>
		/// <param name="parent">Control that called operation.</param>
		/// <param name="selectedChild">Child units to be deleted.</param>
		/// <returns>True if the user clicked Yes, false otherwise.</returns>
		public virtual bool AskConfirmDeleteYesNo(Control parent, Unit[] selectedChild)
		{
			// A null or empty selection returns false without showing any dialog.
			if (selectedChild == null || selectedChild.Length == 0) { return false; }

			// One item is named by its Title, and two or more use the generic text. For example,
			// deleting 3 zones shows the generic text, not three titles.
			string name = selectedChild.Length == 1 ? selectedChild[0].Title : Lorletor.SI.Common.Properties.Resources.TheSelectedItems;
			// The dialog has OK and Cancel buttons. Only OK confirms, and closing the dialog
			// counts as a refusal.
			return (MessageBox.Show(parent, string.Format(Lorletor.SI.Common.Properties.Resources.DeleteUnitTextMsg, name),
						Lorletor.SI.Common.Properties.Resources.PleaseConfirm,
						MessageBoxButtons.OKCancel,
						MessageBoxIcon.Question) == DialogResult.OK);
		}

		/// <summary>
		/// Show popup menu.  Ideally, G3 and below units should override to log-off instead.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="unit">Unit the popup was activated from.</param>
		/// <param name="ctrl">Control.</param>
		/// <param name="location">Location.</param>
		public virtual void ShowPopup(Form parent, Unit unit, Control ctrl, Point location)
		{
			// We can only add units if unit supports add and if handler supports add
			bool bCanAdd = SupportsAdd && mHandler.OnAdd != null;

			// We can only delete units if unit supports delete and if handler supports delete
			bool bCanDelete = Parent != null ? Parent.CanDeleteChild(unit) && mHandler.OnDelete != null : false;

			// Determines whether unit supports retrieve from the device
			bool bCanRetrieve = SupportsRetrieve && mHandler.OnRetrieve != null;

			// Determines whether unit supports send to the device
			bool bCanSend = SupportsSend && mHandler.OnSend != null;

			// Generate extra list
			ToolStripItem[] extraList = CreateExtraPopupMenuItems(parent);

			// The report list stays empty unless OnReport is wired. Only reports for this unit are
			// requested (thisUnitOnly = true), and null entries are skipped.
			List<ToolStripItem> extraRptList = new List<ToolStripItem>();
			// If report action shenanigans are set-up
			if (mHandler.OnReport != null)
			{
				// Generate supported reports
				UnitReport[] rpt = CreateSupportedReports(true);
				if (rpt != null)
				{
					// Iterate through resulting reports
					foreach (UnitReport r in rpt)
					{
						// Validate...
						if (r != null)
						{
							// Add report
							ToolStripMenuItem item = new ToolStripMenuItem(r.Name, r.Icon16, mHandler.OnReport);
							// All report items share the one OnReport handler, so the Tag is what
							// tells the handler which report was clicked.
							item.Tag = r;
							extraRptList.Add(item);
						}
					}
				}

			}

			// Create context menu
			ContextMenuStrip ctx;

			// Add add/delete/retrieve/send
			if (bCanAdd || bCanDelete || bCanRetrieve || bCanSend ||
				(extraList != null && extraList.Length > 0) || (extraRptList.Count > 0))
			{
				// Create context menu
				ctx = new ContextMenuStrip();

				// Add add menu
				if (bCanAdd)
				{
					// The Add item takes its text from this unit and its icon from the default
					// child icon combined with the add overlay.
					ToolStripMenuItem item = new ToolStripMenuItem(AddText, Drawing.sCreateCommandIcon(DefaultChildIcon16, Resources.add16), mHandler.OnAdd);
					// Add, Delete, Retrieve and Send items are all tagged with this unit, not with
					// the unit argument. The handlers read the target from the Tag.
					item.Tag = this;
					ctx.Items.Add(item);
				}

				// Add delete menu
				if (bCanDelete)
				{
					// The delete text comes from the parent, because the parent owns its children
					// and decides how deleting them is worded.
					ToolStripMenuItem item = new ToolStripMenuItem(Parent.DeleteText, Drawing.sCreateCommandIcon(Icon16, Resources.trash16), mHandler.OnDelete);
					item.Tag = this;
					ctx.Items.Add(item);
				}

				// Add separator for reports
				if (extraRptList.Count > 0)
				{
					// Item order is Add, Delete, reports, Retrieve, Send, then extras. Reports
					// always get a leading separator, even when nothing comes before them.
					ctx.Items.Add(new ToolStripSeparator());
					ctx.Items.AddRange(extraRptList.ToArray());
				}

				// Add separator for retrieve/send
				if (bCanRetrieve | bCanSend)
				{
					// Add separator for add or delete
					if (bCanAdd | bCanDelete)
					{
						// This separator appears only when Add or Delete come before it. When only
						// reports precede Retrieve and Send, no separator is added here.
						ctx.Items.Add(new ToolStripSeparator());
					}

					// Add retrieve
					if (bCanRetrieve)
					{
						ToolStripMenuItem item = new ToolStripMenuItem(Resources.Retrieve, Resources.downarrow_small, mHandler.OnRetrieve);
						item.Tag = this;
						ctx.Items.Add(item);
					}

					// Add send
					if (bCanSend)
					{
						ToolStripMenuItem item = new ToolStripMenuItem(Resources.Send, Resources.uparrow_small, mHandler.OnSend);
						item.Tag = this;
						ctx.Items.Add(item);
					}
				}

				// Add separator for extra
				if (bCanAdd | bCanDelete && (extraList != null && extraList.Length > 0))
				{
					// In C#, | binds tighter than &&, so this tests (Add or Delete) and a
					// non-empty extra list. Extras that follow only reports or Retrieve/Send get
					// no separator.
					ctx.Items.Add(new ToolStripSeparator());
				}

				// Add extra
				if (extraList != null)
				{
					foreach (ToolStripItem item in extraList)
					{
						// An extra item that arrives without a Tag gets this unit as its Tag. A
						// Tag set by the creator is kept.
						if (item.Tag == null) { item.Tag = this; }
						ctx.Items.Add(item);
					}
				}

				// Show popup
				ctx.Show(ctrl, location);
			}
		}

		/// <summary>
		/// Perform initial checks that are unit dependent.
		/// </summary>
		public virtual void FirstDisplayChecks(Form parent)
		{
		}

		/// <summary>
		/// Reattaches unit to panel, if possible.
		/// </summary>
		/// <param name="parent">Form that called.</param>
		/// <param name="panel">Panel to reattach.</param>
		/// <returns>True if successful, false otherwise.</returns>
		public virtual bool ReattachToPanel(Form parent, Control panel)
		{
			// A null panel returns false without calling xReattachToPanel.
			return (panel != null ? xReattachToPanel(parent, panel) : false);
		}

		/// <summary>
		/// Lock the current panel
		/// </summary>
		public virtual void LockCurrentPanel()
		{
			if (mHandler.OnLockCurrentPanel == null) { return; }
			// The handler is given this unit's ID, not the unit itself. The same applies to
			// unlocking.
			mHandler.OnLockCurrentPanel(this.ID);
		}

		/// <summary>
		/// Unlock the current panel
		/// </summary>
		public virtual void UnlockCurrentPanel()
		{
			if (mHandler.OnUnlockCurrentPanel == null) { return; }
			mHandler.OnUnlockCurrentPanel(this.ID);
		}

		/// <summary>
		/// Notifies observers that zones on this unit have been changed.
		/// </summary>
		public virtual void NotifyZonesChanged()
		{
			if (mHandler.OnZonesChanged != null)
			{
				mHandler.OnZonesChanged(this);
			}
		}

		/// <summary>
		/// Handles the zone change.
		/// </summary>
		public virtual void HandleZonesChanged()
		{
			// Check if refresh needed
			if (AutoRefreshChildrenOnZoneChanges)
			{
				// With the default AutoRefreshChildrenOnZoneChanges (false), a zone change does
				// nothing here.
				RefreshChildrenReq();
			}
		}

		/// <summary>
		/// Reattaches unit to panel, if possible.
		/// </summary>
		/// <param name="parent">Form that called.</param>
		/// <param name="panel">Panel to reattach.</param>
		/// <returns>True if successful, false otherwise.</returns>
		protected virtual bool xReattachToPanel(Form parent, Control panel)
		{
			// By default no panel can be reattached.
			return false;
		}

		#endregion

		#region Helper methods

		/// <summary>
		/// Prints error to the user, along with GUI representation.
		/// </summary>
		/// <param name="parent">Control that called operation.</param>
		/// <param name="msg">Message.</param>
		protected void xPrintError(Control parent, string msg)
		{
			MessageBox.Show(parent,
				msg,
				Lorletor.SI.Common.Properties.Resources.GeneralError,
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Prints error to the user, along with GUI representation.
		/// </summary>
		/// <param name="parent">Control that called operation.</param>
		/// <param name="ex">Exception to print.</param>
		protected void xPrintError(Control parent, Exception ex)
		{
			// Only ex.Message is shown, so the exception must not be null.
			xPrintError(parent, ex.Message);
		}

		#endregion
	}
}
