/*
 * Hosts a central view between a left and a right dock side and fills those sides with panels made
 * by an IManageProps. LoadProps stores that manager, and ResetLayout, AddToolBarsPrompt and
 * GetUnaddedToolBars all depend on it afterwards. SaveProps writes the current layout back into
 * the same DockSettings that LoadProps reads. While a panel is dragged, it floats in gMain and
 * mouse moves track which host lies under the pointer. That host, held in DraggingOverHost, shows
 * a drop marker and becomes the drop target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;


namespace Lorletor.WPF.DockProps
{
	/// <summary>
	/// Interaction logic for UCDockMain.xaml
	/// </summary>
	public partial class UCDockMain : UserControl, IDockMain, ISingleView
	{
		/// <summary>
		/// Signature for OnPropsClosed: the main control that raises it and the panel that was
		/// closed.
		/// </summary>
		public delegate
		void PropEvent(
			UCDockMain				main,
			IDockProps				props
		);

		public event PropEvent
		OnPropsClosed;

		/// <summary>
		/// Current centre view; kept so the setter can detach the previous element from gView.
		/// </summary>
		private UIElement
		mView;

		public UCDockSide
		LeftProps
		{
			get
			{
				return (ucPropsLeft);
			}
		}
		
		public UCDockSide
		RightProps
		{
			get
			{
				return (ucPropsRight);
			}
		}

		/// <summary>
		/// Drop target during a drag. It starts from the dragged panel's Host, is moved by mouse
		/// tracking, and is null while the pointer is over no host.
		/// </summary>
		private IHostDockProps
		mDraggingOverHost;
		public IHostDockProps
		DraggingOverHost
		{
			get
			{
				return mDraggingOverHost;
			}
			set
			{
				mDraggingOverHost = value;
			}
		}

		/// <summary>
		/// Only AddDraggingProps and RemoveDraggingProps change this, through the private setter.
		/// </summary>
		private IDockProps
		mDraggingProps;
		public IDockProps
		DraggingProps
		{
			get
			{
				return (mDraggingProps);
			}
			private set
			{
				mDraggingProps = value;
			}
		}

		public bool
		IsDraggingProps
		{
			get
			{
				return (mDraggingProps != null);
			}
		}

		/// <summary>
		/// Relative to this control; UCDockProps uses it to measure drag distance and to place the
		/// floating panel.
		/// </summary>
		public Point
		MousePosition
		{
			get
			{
				return Mouse.GetPosition(this);
			}
		}

		public UIElement 
		View
		{
			get
			{
				return (mView);
			}
			set
			{
				UIElement viewOld = mView;

				mView = value;

				// A replaced view is detached from gView before the new one is appended; setting
				// null leaves the centre area empty.
				if ((viewOld != mView) && (viewOld != null))
				{
					gView.Children.Remove(viewOld);
				}
				if (mView != null)
				{
					gView.Children.Add(mView);
				}
			}
		}

		private IManageProps
		mManageProps;

		public
		UCDockMain(
		)
		{
			InitializeComponent();

			// Ties each side to this control and to the grid column it sizes.
			ucPropsLeft.	Init(this, colLeft);
			ucPropsRight.	Init(this, colRight);
		}

		public void
		ResetLayout()
		{
			// mManageProps is assigned only in LoadProps, so that call must come first. Both sides
			// then open expanded at 250 units wide.
			LeftProps.ClearProps();
			RightProps.ClearProps();

			mManageProps.LoadDefaultProps(this);
			LeftProps.ExpandedWidth		= 250;
			LeftProps.SetExpanded(true, true);
			RightProps.ExpandedWidth	= 250;
			RightProps.SetExpanded(true, true);
		}

		public void
		LoadProps(
			IManageProps				overrides,
			XML.DockSettings			settings
		)
		{
			// Kept for every later call that creates or lists panels.
			mManageProps = overrides;

			LeftProps.		ClearProps();
			RightProps.		ClearProps();
			// Without applicable settings only the defaults are loaded; saved widths and expansion
			// states are not applied.
			if (!settings.IsApplicable)
			{
				mManageProps.LoadDefaultProps(this);
				return;
			}

			foreach (XML.DockSettings.Prop propSettings in settings.LeftProps)
			{
				// IDs for which CreateProps returns null are skipped, so a saved panel the manager
				// no longer knows drops out of the layout.
				IDockProps props = mManageProps.CreateProps(this, propSettings.ID);
				if (props != null)
				{
					props.Locked = propSettings.Locked;
					LeftProps.AddProps(props, propSettings.WidthRatio);
				}
			}
			LeftProps.ExpandedWidth			= settings.LeftPropsExpandedWidth;
			LeftProps.SetExpanded(settings.IsLeftPropsExpanded, false);

			foreach (XML.DockSettings.Prop propSettings in settings.RightProps)
			{
				IDockProps props = mManageProps.CreateProps(this, propSettings.ID);
				if (props != null)
				{
					props.Locked = propSettings.Locked;
					RightProps.AddProps(props, propSettings.WidthRatio);
				}
			}
			RightProps.ExpandedWidth		= settings.RightPropsExpandedWidth;
			RightProps.SetExpanded(settings.IsRightPropsExpanded, false);

		}

		public void
		SaveProps(
			XML.DockSettings			settings
		)
		{
			// Both lists are cleared first, so saving twice does not duplicate entries.
			// IsApplicable is then set so the next LoadProps uses this layout instead of the
			// defaults.
			settings.LeftProps.Clear();
			settings.RightProps.Clear();

			foreach (XML.DockSettings.Prop pSettings in LeftProps.GetLayoutSettings())
			{
				settings.LeftProps.Add(pSettings);
			}
			settings.LeftPropsExpandedWidth = LeftProps.ExpandedWidth;
			settings.IsLeftPropsExpanded = LeftProps.IsExpanded;

			foreach (XML.DockSettings.Prop pSettings in RightProps.GetLayoutSettings())
			{
				settings.RightProps.Add(pSettings);
			}
			settings.RightPropsExpandedWidth = RightProps.ExpandedWidth;
			settings.IsRightPropsExpanded = RightProps.IsExpanded;

			settings.IsApplicable = true;
		}

		public void
		AddToolBarsPrompt()
		{
			// One panel is created for each unused ID before the dialog opens. Entries left
			// unchecked are discarded, and checked ones always go to the left side.
			List<IDockProps> newDockProps = new List<IDockProps>();
			foreach(string propID in GetUnaddedToolBars())
			{
				newDockProps.Add(mManageProps.CreateProps(this, propID));
			}

			if (newDockProps.Count > 0)
			{
				DlgCheckListSelect dlg = new DlgCheckListSelect(
					Properties.Resources.SelectToolBoxes, null,
					newDockProps.Select(r => new DlgCheckListSelect.Entry(false, r.Title, null, r))
				);
				// A result of false or null both count as cancel, and nothing is added.
				if (dlg.ShowDialog(DependencyObjectEx.FindParentWindow(this)) != true) return;

				foreach (DlgCheckListSelect.Entry eProps in dlg.Entries.Where(r => r.IsChecked))
				{
					LeftProps.AddProps(eProps.Tag as IDockProps);
				}
			}
		}

		public IEnumerable<string>
		GetUnaddedToolBars()
		{
			List<string> newProps = new List<string>();

			// An ID counts as unadded only if neither side uses it; for example, available {A,B,C}
			// with left {A} and right {C} yields {B}.
			string[] usedProps = LeftProps.PropIDs.Concat(RightProps.PropIDs).Distinct().ToArray();
			string[] availProps = mManageProps.GetAvailablePropIDs();
			for (int i = 0; i < availProps.Length; i++)
			{
				string idProps = availProps[i];
				if (!usedProps.Any(r => r == idProps))
				{
					newProps.Add(idProps);
				}
			}
			return (newProps);
		}

		public void
		AddProps(
			DOCKLOCATION			location,
			IDockProps				props
		)
		{
			// Only Left and Right are handled; any other location throws.
			switch (location)
			{
				case DOCKLOCATION.Left :
					LeftProps.AddProps(props);
					break;
				case DOCKLOCATION.Right :
					RightProps.AddProps(props);
					break;
				default :
					throw new Exception("Unsupported location: " + location);
			}
		}

		public void
		AddDraggingProps(
			IDockProps				props
		)
		{
			// Any earlier floating panel is removed first, so at most one panel is dragged at a
			// time.
			RemoveDraggingProps();
			DraggingOverHost	= props.Host;
			DraggingProps		= props;

			UIElement uiThis = props as UIElement;

			// Spanning every column of gMain lets the panel's margin place it anywhere over the
			// control.
			Grid.SetColumn(uiThis, 0);
			Grid.SetColumnSpan(uiThis, gMain.ColumnDefinitions.Count);
			gMain.Children.Add((UIElement)props);
		}

		public void
		RemoveDraggingProps()
		{
			if (DraggingProps != null)
			{
				gMain.Children.Remove(DraggingProps as UIElement);
				DraggingOverHost	= null;
				DraggingProps		= null;
			}

			// Markers are cleared on every host in gMain, even when no drag was active.
			foreach (IHostDockProps hdp in gMain.Children.OfType<IHostDockProps>())
			{
				hdp.RemoveMarker();
			}
		}

		public void
		PropsClosed(
			IDockProps				props
		)
		{
			if (OnPropsClosed != null)
			{
				OnPropsClosed(this, props);
			}
		}

		private void
		UserControl_MouseMove(
			object					sender,
			MouseEventArgs			e
		)
		{
			// Hit test per host with strict bounds, so the edges count as outside. MouseEntered
			// fires on every move inside, not only on entry. During a drag the marker moves only
			// when the host changes, and its size follows the dragged panel's height.
			foreach (IHostDockProps hdp in this.gMain.Children.OfType<IHostDockProps>())
			{
				FrameworkElement uiHost = hdp as FrameworkElement;
				if (uiHost != null)
				{
					Point pHost = Mouse.GetPosition(uiHost);
					if (pHost.X > 0 && pHost.X < uiHost.ActualWidth && pHost.Y > 0 && pHost.Y < uiHost.ActualHeight)
					{
						hdp.MouseEntered();
						hdp.IsMouseEntered = true;
						if (IsDraggingProps && DraggingOverHost != hdp)
						{
							if (DraggingOverHost != null)
							{
								DraggingOverHost.RemoveMarker();
							}
							DraggingOverHost = hdp;
							DraggingOverHost.AddMarker(DraggingProps.ActualHeight);
						}
					} else if (hdp.IsMouseEntered)
					{
						// Only hosts flagged as entered get MouseLeft; if the host being left was
						// the drop target, the target is cleared.
						hdp.MouseLeft();
						hdp.IsMouseEntered = false;
						if (IsDraggingProps && DraggingOverHost == hdp)
						{
							DraggingOverHost.RemoveMarker();
							DraggingOverHost = null;
						}
					}
				}
			}
		}

		private void
		UserControl_MouseEnter(
			object					sender,
			MouseEventArgs			e
		)
		{
			// Entering reuses the move logic so hosts update at once.
			UserControl_MouseMove(sender, e);
		}

		private void
		UserControl_MouseLeave(
			object					sender,
			MouseEventArgs			e
		)
		{
			// Leaving the control counts as leaving every host that was entered.
			foreach (IHostDockProps hdp in this.gMain.Children.OfType<IHostDockProps>())
			{
				if (hdp.IsMouseEntered)
				{
					hdp.MouseLeft();
					hdp.IsMouseEntered = false;
					if (IsDraggingProps && DraggingOverHost == hdp)
					{
						DraggingOverHost.RemoveMarker();
						DraggingOverHost = null;
					}
				}
			}
		}
	}
}
