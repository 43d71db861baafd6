/*
 * A dockable panel with a title bar, a lock button and a close button, showing either a given view
 * or a form that UIGenerator builds from Settings. Dragging runs in stages. A mouse-down on the
 * title records the grab point and captures the mouse. Moving more than 10 units detaches the
 * panel from its host and hands it to Main as a floating element. Later moves set its margin.
 * Releasing the button ends the capture, and LostMouseCapture then drops the panel into the host
 * under the pointer or back into its original host.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lorletor.Utils.XML;


namespace Lorletor.WPF.DockProps
{
	/// <summary>
	/// Interaction logic for UCDockProps.xaml
	/// </summary>
	public partial class UCDockProps : UserControl, IDockProps, ISingleView
	{
		/// <summary>
		/// The previous view is removed from dpMain before the new one is added; txtNoProps is
		/// visible only while there is no view.
		/// </summary>
		public UIElement
		View
		{
			get
			{
				return (mView);
			}
			set
			{
				if (mView != null)
				{
					dpMain.Children.Remove(mView);
				}
				mView = value;
				if (mView != null)
				{
					dpMain.Children.Add(value);
				}

				txtNoProps.Visibility = (mView == null) ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		protected UIElement
		mView;

		private IHostDockProps
		mHost;
		public IHostDockProps
		Host
		{
			get
			{
				return (mHost);
			}
			set
			{
				mHost = value;
			}
		}

		/// <summary>
		/// Read when dragging and closing, so it must be set before either happens.
		/// </summary>
		public IDockMain		Main { get; set; }

		public string
		ID
		{
			get; private set;
		}

		public string
		Title
		{
			get
			{
				return txtTitle.Text;
			}
			set
			{
				txtTitle.Text = value;
			}
		}

		private bool
		mLocked;
		public bool
		Locked
		{
			get
			{
				return mLocked;
			}
			set
			{
				// Changing the lock state refreshes the icon and the close button at once.
				mLocked = value;
				xUpdateButtons();
			}
		}

		public
		UCDockProps(
			string					id,
			string					title,
			UIElement				view
		)
		: base()
		{
			InitializeComponent();
			// InitializeComponent must run first, because SetView writes to named elements.
			SetView(id, title, view);
		}

		public
		UCDockProps(
			string					id,
			string					title,
			Settings				settings,
			SettingsUIMap			map
		)
		: base()
		{
			InitializeComponent();
			SetView(id, title, settings, map);
		}

		public void
		SetView(
			string				id,
			string				title,
			UIElement			view
		)
		{
			ID = id;
			Title = title;
			View = view;
			xUpdateButtons();
		}

		public void
		SetView(
			string				id,
			string				title,
			Settings			settings,
			SettingsUIMap		map
		)
		{
			// A form is built only when both settings and map are non-null; otherwise the view is
			// null and the placeholder text shows.
			mSettings = settings;
			mMap = map;

			UIElement viewStandard = null;
			if (mSettings != null && mMap != null)
			{
				StackPanel sp = new StackPanel();
				UIGenerator ui = new UIGenerator(mMap);
				ui.BuildInto(sp, mSettings);
				viewStandard = sp;
			}

			SetView(id, title, viewStandard);
		}

		private Settings
		mSettings;

		private SettingsUIMap
		mMap;

		private IHostDockProps
		mDraggingFromHost;
		private Point
		mDragStartPositionMe;
		private Point
		mDragStartPositionMain;
		/// <summary>
		/// True between the mouse-down on the title and the moment the drag threshold is passed.
		/// </summary>
		private bool
		mPreparedDragging;

		private void
		xSetDraggedPosition()
		{
			// While only prepared, a move starts the drag once it exceeds 10 units: a move of
			// (6,8) has length exactly 10 and does not start it, while (8,8) ≈ 11.3 does. After
			// the drag starts, the margin is set to the pointer position minus the grab offset,
			// and top-left alignment makes that margin an absolute position.
			if (mPreparedDragging)
			{
				if ((Main.MousePosition - mDragStartPositionMain).Length > 10)
				{
					xBeginDragging();
				}
			} else
			{
				Point pMain = Main.MousePosition;
				this.Margin = new Thickness(
					pMain.X - mDragStartPositionMe.X, 
					pMain.Y - mDragStartPositionMe.Y, 
					0, 0
				);
				this.HorizontalAlignment = HorizontalAlignment.Left;
				this.VerticalAlignment = VerticalAlignment.Top;
			}
		}

		private void
		xPrepareDragging()
		{
			mDragStartPositionMe	= Mouse.GetPosition(this);
			mDragStartPositionMain	= Main.MousePosition;
			mPreparedDragging		= true;
			// The flag ends up as the result of CaptureMouse, so a failed capture leaves the panel
			// unprepared.
			mPreparedDragging		= this.CaptureMouse();
			Mouse.OverrideCursor	= Cursors.ScrollAll;
		}

		private void
		xBeginDragging()
		{
			// Clearing the flag switches later moves to positioning mode. The original host is
			// kept as the fallback drop target. While floating, the panel is a fixed 250×250 with
			// a 2-unit border.
			mPreparedDragging	= false;
			IHostDockProps hostOld = Host;
			mDragStartPositionMe += new Vector(2, 2);
			Host.RemoveProps(this);

			Main.AddDraggingProps(this);
			mDraggingFromHost = hostOld;
			this.Width = 250;
			this.Height = 250;
			this.bMain.BorderThickness = new Thickness(2);
			this.bMain.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#77148fbd"));

			xSetDraggedPosition();
		}

		private void
		xEndDragging()
		{
			if (mPreparedDragging) return ;

			// The host under the pointer wins; otherwise the panel returns to where it came from.
			// RemoveDraggingProps runs before AddProps so the element leaves gMain before it joins
			// its new parent.
			IHostDockProps host = Main.DraggingOverHost;
			if (host == null)
			{
				host = mDraggingFromHost;
			}

			Main.RemoveDraggingProps();
			host.AddProps(this);
			mDraggingFromHost = null;

			this.bMain.BorderThickness = new Thickness(0);
			this.bMain.Background = Brushes.Transparent;
		}

		private void
		xUpdateButtons()
		{
			// An open padlock means unlocked; the close button is disabled while the panel is
			// locked.
			iLock.Source = !Locked
				? new BitmapImage(new Uri("pack://application:,,,/Dallatia.WPF;component/Resources/padlockopen16.png"))
				: new BitmapImage(new Uri("pack://application:,,,/Dallatia.WPF;component/Resources/padlockclosed16.png"));

			btClose.IsEnabled = !Locked;
		}

		private void
		txtTitle_MouseLeftButtonDown(
			object			sender,
			MouseButtonEventArgs			e
		)
		{
			// Only docked, unlocked panels can be dragged.
			if (Host != null && !Locked)
			{
				xPrepareDragging();
			}
		}
		private void
		UserControl_MouseMove(
			object			sender,
			MouseEventArgs			e
		)
		{
			if (this.IsMouseCaptured)
			{
				xSetDraggedPosition();
			}
		}

		private void
		UserControl_MouseLeftButtonUp(
			object			sender,
			MouseButtonEventArgs			e
		)
		{
			// Releasing the button only ends the capture; the drop itself happens in
			// LostMouseCapture, which also runs if capture is lost in another way.
			if (this.IsMouseCaptured)
			{
				this.ReleaseMouseCapture();
			}
		}

		private void
		UserControl_LostMouseCapture(
			object			sender,
			MouseEventArgs			e
		)
		{
			// The cursor override is always cleared, but a drop happens only once a drag has
			// really begun.
			Mouse.OverrideCursor = null;

			if (mDraggingFromHost == null) return ;

			xEndDragging();
		}

		private void 
		btLock_Click(
			object			sender, 
			RoutedEventArgs			e
		)
		{
			Locked = !Locked;
		}

		private void 
		btClose_Click(
			object			sender, 
			RoutedEventArgs			e
		)
		{
			// The panel is removed from its host first, then Main raises OnPropsClosed.
			Host	.RemoveProps(this);
			Main	.PropsClosed(this);
		}

		/// <summary>
		/// Lets Main size the drop marker from this panel's rendered height.
		/// </summary>
		double IDockProps.ActualHeight { get { return this.ActualHeight; } }
	}
}
