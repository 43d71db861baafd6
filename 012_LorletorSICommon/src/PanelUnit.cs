using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lorletor.Panels.Common;
using Lorletor.SI.Config;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Panel = Lorletor.Panels.Common.Panel;

namespace Lorletor.SI.Common
{
	public abstract class PanelUnit : Unit
	{
		#region Construction
		/// <summary>
		/// fvSettings may be null; xIsInFloorView then reports false and no floor view jump is
		/// offered.
		/// </summary>
		public PanelUnit(Unit parent,
			SISettings.FloorView fvSettings,
			SISettings.Panel settings, 
			Panel panel) : 
			base(parent) 
		{
			mSettings = settings;
			mFVSettings = fvSettings;
			mPanel = panel;
		}

		#endregion // Construction

		#region Sanity Check

		public abstract void PerformSanityCheck(List<Lorletor.SI.Config.SanityTests.FoundError> errors);

		#endregion // Sanity Check

		#region Public Overrides

		/// <summary>
		/// Get the settings for the unit.
		/// </summary>
		public SISettings.Panel Settings { get { return mSettings; } }

		/// <summary>
		/// Get the panel for the unit.
		/// </summary>
		public Panel Panel { get { return mPanel; } }

		/// <summary>
		/// Gets the title to display for the unit.
		/// </summary>
		public virtual string TitleWithAddress { 
			// The format receives address as {0}, text as {1} and panel type name as {2}, so the
			// translated resource must use those indices.
			get { return string.Format(Translations.Format(Properties.Resources.PanelTitleWithAddress), mSettings.Address, mSettings.Text, mPanel.TypeName); }
		}

		/// <summary>
		/// Gets the title to display for the unit, without the address.
		/// </summary>
		public virtual string TitleWithNoAddress {
			// Here text is {0} and type name is {1}, which are different indices from the address
			// variant.
			get { return string.Format(Translations.Format(Properties.Resources.PanelTitleNoAddress), mSettings.Text, mPanel.TypeName); }
		}
		/// <summary>
		/// Title follows TitleWithAddress, so overriding that property also changes the tree title.
		/// </summary>
		public override string Title { get { return TitleWithAddress; } }

		public override Image Icon16 { get { return mPanel.Image16; } }

		public override Image Icon32 { get { return mPanel.Image32; } }

		public override Image Icon64 { get { return mPanel.Image64; } }

		public override ISettingsIdentifiable ID { get { return mSettings; } }
		#endregion // Public Overrides

		#region Public Properties

		public bool IsNetPresenceOnly { get { return Panel.IsNetPresenceOnly; } }
		public bool IsEditableBySiteInstaller { get { return Panel.IsEditableBySiteInstaller; } }
		/// <summary>
		/// True only when the wrapped panel is of type Unknown.
		/// </summary>
		public bool IsUnknownType { get { return Panel is Unknown; } }

		#endregion // Public Properties

		#region Popup Menu, Commands, Main Buttons

		/// <summary>
		/// Endows the unit with additional popup menu items.
		/// </summary>
		/// <param name="parent">The control parent of all popup baubles (it may be <c>null</c>)</param>
		/// <returns>Extra items to add to the tree view's popup</returns>
		public override ToolStripItem[] CreateExtraPopupMenuItems(Form parent)
		{
			List<ToolStripItem> items = new List<ToolStripItem>(base.CreateExtraPopupMenuItems(parent));
			// The floor view entry is added only when this panel's address has a device in the
			// floor view, so Jump_Click never runs with null floor view settings.
			if (xIsInFloorView())
			{
				items.Add(new ToolStripMenuItem(Properties.Resources.FloorView, FloorViewUnit.ICON16, Jump_Click));
			}

			return items.ToArray();
		}

		/// <summary>
		/// Endows the unit with additional commands menu items.
		/// </summary>
		/// <param name="parent">The control parent of all popup baubles (it may be <c>null</c>)</param>
		/// <returns>Extra items to add to the command menu</returns>
		public override ToolStripItem[] CreateExtraCommands(Form parent)
		{
			List<ToolStripItem> items = new List<ToolStripItem>(base.CreateExtraCommands(parent));
			if (xIsInFloorView())
			{
				items.Add(new ToolStripMenuItem(Properties.Resources.FloorView, FloorViewUnit.ICON16, Jump_Click));
			}

			return items.ToArray();
		}

		/// <summary>
		/// Endows the unit with additional SlideBar main menu buttons.
		/// </summary>
		/// <param name="parent">The control parent of all main menu buttons (it may be <c>null</c>)</param>
		/// <returns>Extra items to add to the main button toolbar</returns>
		public override ToolStripItem[] CreateExtraMainButtons(Form parent)
		{
			List<ToolStripItem> items = new List<ToolStripItem>(base.CreateExtraMainButtons(parent));
			if (xIsInFloorView())
			{
				items.Add(new ToolStripButton(Properties.Resources.FloorView, FloorViewUnit.ICON32, Jump_Click));
			}
			return items.ToArray();
		}

		/// <summary>
		/// Looks up the floor view by panel address alone, since the probe entry sets only Panel.
		/// Returns false when there are no floor view settings or no match.
		/// </summary>
		protected bool xIsInFloorView()
		{
			if (mFVSettings != null)
			{
				if (mFVSettings.FindDevice(new SISettings.AllocatedEntry { Panel=mSettings.Address }) != null)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Shared by the popup menu, the command menu and the main button.
		/// </summary>
		protected void Jump_Click(object sender, EventArgs e)
		{
			SelectUnit(mFVSettings, mSettings);
		}
		#endregion // Popup Menu, Commands, Main Buttons
	
		#region Data to my panel
		private readonly Config.SISettings.Panel mSettings;
		private readonly Config.SISettings.FloorView mFVSettings;
		protected readonly Panel mPanel;

		#endregion
	}
}
