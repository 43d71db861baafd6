/*
 * Base control for a zoomable, pannable surface of IDragItem objects, driven by mouse and key
 * handlers attached in the constructor. Left-dragging empty space pans the view, arrow keys nudge
 * the selection, and the wheel or plus and minus zoom. ZoomLevel is stored inverted: the scale
 * passed to xApplyZoomScaling is 1 / ZoomLevel, while mouse positions and distances are multiplied
 * by ZoomLevel. Subclasses must override xApplyZoomScaling and xApplyViewPosition to return true;
 * otherwise zoom snaps back to 1 and the view to the origin.
 */
using Lorletor.Utils;
using Lorletor.WPF.Dragging;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Lorletor.WPF.Dragging
{
	public abstract class UCDragHost : UserControl, IDragHost
	{
		public delegate void HostDraggableEvent(IDragHost sender, IDragItem value);
		public delegate void HostBoolEvent(IDragHost sender, bool value);
		public delegate void HostEvent(IDragHost sender);

		private IDragItem mHovered = null;
		private IDragItem mSelected = null;
		private IDragItem mDragging = null;

		/// <summary>
		/// Non-null while a left-button view pan is in progress. mViewDraggingLastMouse holds the
		/// previous sample, in zoom-scaled coordinates, and each move's offset is measured from it.
		/// </summary>
		private Point? mViewDraggingStart = null;
		private Point mViewDraggingLastMouse;
		private Point mViewPosition;

		public event HostDraggableEvent OnHoveredChanged;
		public event HostDraggableEvent OnSelectedChanged;
		public event HostDraggableEvent OnDraggingChanged;

		/// <summary>
		/// Bounds on the inverted ZoomLevel: 0.05 gives a 20x (2000%) scale and 1000 gives a 0.001x
		/// scale.
		/// </summary>
		public const double MIN_ZOOMLEVEL = 0.05; public const double MAX_ZOOMLEVEL = 1000;
		public const double ARROW_VIEWMOVEFACTOR = 20.0;
		private const double MIN_MOVE_DISTANCE = 5;

		/// <summary>
		/// True only while this control holds the mouse capture it took for a pan, so the capture
		/// is released once.
		/// </summary>
		private bool mMouseCaptured = false;
		private bool mDragEffective = false;
		private bool mInputMonEnabled = false;

		public virtual IDragItem MouseHoverItem
		{
			get
			{
				return this.mHovered;
			}
			set
			{
				// The same-value guard stops OnHoveredChanged from firing when every mouse move
				// hit-tests the current item again. The old item is unflagged before the new one
				// is flagged.
				if (this.mHovered == value)
				{
					return;
				}
				var old = this.mHovered;
				this.mHovered = value;
				if (old != null)
				{
					old.IsHovered = false;
				}
				if (this.mHovered != null)
				{
					this.mHovered.IsHovered = true;
				}
				if (this.OnHoveredChanged != null)
				{
					OnHoveredChanged(this, this.mHovered);
				}
			}
		}
		public virtual IDragItem SelectedItem
		{
			get
			{
				return mSelected;
			}
			set
			{
				if (this.mSelected == value)
				{
					return;
				}
				var old = this.mSelected;
				this.mSelected = value;				
				if (old != null)
				{
					old.IsSelected = false;
				}
				if (this.mSelected != null)
				{
					this.mSelected.IsSelected = true;
				}
				if (this.OnSelectedChanged != null)
				{
					OnSelectedChanged(this, this.mSelected);
				}
			}
		}
		public virtual IDragItem DraggingItem
		{
			get
			{
				return this.mDragging;
			}
			set
			{
				if (this.mDragging == value)
				{
					return;
				}
				// StopDragging on the old item runs before StartDragging on the new one. The bool
				// that StartDragging returns is ignored, so the new item stays in DraggingItem
				// either way.
				var old = this.mDragging;
				this.mDragging = value;
				if (old != null)
				{
					old.StopDragging();
				}
				if (this.mDragging != null)
				{
					this.mDragging.StartDragging();
				}
				if (this.OnDraggingChanged != null)
				{
					OnDraggingChanged(this, this.mDragging);
				}
			}
		}
		public virtual bool IsUserAddable { get; set; }
		public virtual bool IsUserDeletable { get; set; }
		public double ZoomLevel { get; private set; }

		public UCDragHost()
		{
			this.ZoomLevel = 1;
			Loaded += UCDragHost_Loaded;
			// Input handlers attach at construction, but the subclass's initial zoom and view
			// position are applied later, in the Loaded handler.
			xEnableInputMonitoring(true);
		}

		public virtual void ClearDragItems()
		{
			SelectedItem = null;
			MouseHoverItem = null;
			DraggingItem = null;
		}
		/// <summary>
		/// Returns the mouse position in zoom-scaled units: at ZoomLevel 2, the control point (100,
		/// 50) becomes (200, 100).
		/// </summary>
		public virtual Point GetMousePosition()
		{
			var pt = Mouse.GetPosition(this);
			return new Point(pt.X * ZoomLevel, pt.Y * ZoomLevel);
		}
		/// <summary>
		/// Half the control size, scaled by ZoomLevel, plus the view offset. An 800 by 600 control
		/// at ZoomLevel 2 with offset (10, 20) gives (810, 620).
		/// </summary>
		public virtual Point GetCentrePosition()
		{
			return new Point((this.ActualWidth / 2) * this.ZoomLevel + mViewPosition.X, (this.ActualHeight / 2) * this.ZoomLevel + mViewPosition.Y);
		}
		/// <summary>
		/// Scaled like GetMousePosition so the threshold is compared in the same units: 5 at
		/// ZoomLevel 1 and 10 at ZoomLevel 2.
		/// </summary>
		public virtual double GetMinMoveDistanceForDrag()
		{
			return MIN_MOVE_DISTANCE * ZoomLevel;
		}
		public void ResetView()
		{
			this.xTrySetZoomLevel(1);
			this.xTrySetViewPosition(default(Point));
		}
		public void ZoomIn()
		{
			this.xZoomIn();
		}
		public void ZoomOut()
		{
			this.xZoomOut();
		}
		public virtual void ShowGridLines(bool show)
		{
			// No action
		}
		public virtual bool GetAllowDragging(IDragItem sender)
		{
			// Holding Shift refuses item drags, so pressing on an item starts a view pan instead.
			return !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift);
		}

		public abstract void DeleteDragItem(IDragItem item);
		public abstract void ObtainFocus();
		public abstract void RefreshItems();
		protected abstract void xGetInitialView(ref double zoomLevel, ref double viewX, ref double viewY);
		protected abstract UIElement xGetItemHostElement();

		protected void xEnableInputMonitoring(bool enable)
		{
			if (enable && !this.mInputMonEnabled)
			{
				this.MouseMove += new MouseEventHandler(UserControl_MouseMove);
				MouseLeftButtonDown += new MouseButtonEventHandler(UserControl_MouseLeftButtonDown);
				MouseLeftButtonUp += new MouseButtonEventHandler(UCDragHost_MouseLeftButtonUp);
				KeyDown += new KeyEventHandler(UserControl_KeyDown);
				MouseLeave += new MouseEventHandler(UserControl_MouseLeave);
				MouseWheel += UCDragHost_MouseWheel;
				LostMouseCapture += new MouseEventHandler(UCDragHost_LostMouseCapture);
				this.mInputMonEnabled = true;
			}
			else if (!enable && this.mInputMonEnabled)
			{
				this.MouseMove -= new MouseEventHandler(UserControl_MouseMove);
				MouseLeftButtonDown -= new MouseButtonEventHandler(UserControl_MouseLeftButtonDown);
				MouseLeftButtonUp -= new MouseButtonEventHandler(UCDragHost_MouseLeftButtonUp);
				KeyDown -= new KeyEventHandler(UserControl_KeyDown);
				MouseLeave -= new MouseEventHandler(UserControl_MouseLeave);
				MouseWheel -= UCDragHost_MouseWheel;
				LostMouseCapture -= new MouseEventHandler(UCDragHost_LostMouseCapture);
				this.mInputMonEnabled = false;
			}
		}
		protected virtual void xDisplayZoomPercent(bool visible, string text)
		{
			// No action
		}
		/// <summary>
		/// Returning false, as here, tells xTryApplyZoom the scale was not applied, and it then
		/// resets ZoomLevel to 1.
		/// </summary>
		protected virtual bool xApplyZoomScaling(double scale)
		{
			return false;
		}
		protected virtual bool xApplyViewPosition(Point pos)
		{
			return false;
		}
		/// <summary>
		/// Zooming in shrinks the inverted ZoomLevel. From 1 it becomes about 0.833, which
		/// xTryApplyZoom turns into a 1.2 scale shown as 120.
		/// </summary>
		protected void xZoomIn()
		{
			ZoomLevel /= 1.2;
			xTryApplyZoom();
		}
		protected void xZoomOut()
		{
			ZoomLevel *= 1.2;
			xTryApplyZoom();
		}
		protected void xTryApplyZoom()
		{
			bool zoomDisplay;
			// A level that lands near 1 after repeated steps snaps to exactly 1 and hides the
			// percentage display. This check runs before clamping.
			if (ZoomLevel.EqualsInAcc(1.0))
			{
				ZoomLevel = 1;
				zoomDisplay = false;
			}
			else
			{
				zoomDisplay = true;
			}
			if (ZoomLevel < MIN_ZOOMLEVEL)
			{
				ZoomLevel = MIN_ZOOMLEVEL;
			}
			if (ZoomLevel > MAX_ZOOMLEVEL)
			{
				ZoomLevel = MAX_ZOOMLEVEL;
			}

			// The level is inverted into the scale handed to the subclass. The mouse position is
			// read before the scale is applied and is passed to the dragged item.
			double apply = 1.0 / ZoomLevel;
			Point mousePos = GetMousePosition();
			if (this.xApplyZoomScaling(apply))
			{
				xDisplayZoomPercent(zoomDisplay,
					string.Format(Properties.Resources.ZoomLevel, Math.Round(apply * 100.0, 2)));

				if (this.DraggingItem != null)
				{
					this.DraggingItem.ZoomChanged(mousePos);
				}
				// An active pan restarts its reference points here, so the next mouse move
				// measures its offset at the new scale instead of jumping.
				if (this.mViewDraggingStart != null)
				{
					this.mViewDraggingStart = this.mViewDraggingLastMouse = GetMousePosition();
				}
			}
			else
			{
				ZoomLevel = 1;
			}
		}
		protected double xGetZoomLevel()
		{
			return this.ZoomLevel;
		}
		protected void xTrySetZoomLevel(double zoom)
		{
			this.ZoomLevel = zoom;
			xTryApplyZoom();
		}
		protected void xTrySetViewPosition(Point pos)
		{
			this.mViewPosition = pos;
			if (!xApplyViewPosition(pos))
			{
				this.mViewPosition = default(Point);
			}
		}
		/// <summary>
		/// Fills the panel only when it is empty. With 40 lines at a spacing of 100, i runs from
		/// -2000 to 2000 in 41 steps, adding one vertical and one horizontal line each time, 82
		/// lines in all.
		/// </summary>
		protected void xPopulateGridLinesIfReq(Panel panel)
		{
			if (panel.Children.Count > 0)
			{
				return;
			}

			double gridSpacing = 100.0; int gridCount = 40;
			double minW = -(gridCount / 2) * gridSpacing;
			double maxW = (gridCount / 2) * gridSpacing;
			double maxWMid = maxW + (gridSpacing / 2.0);

			double mainThickness = 3.0;
			double subThickness = 1.0;
			double axisMult = 10.0;
			SolidColorBrush gridStroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#88000000"));
			for (double i = minW; i < maxWMid; i += gridSpacing)
			{
				bool isMain = i.EqualsInAcc(0);
				double thickness = isMain ? mainThickness : subThickness;
				// The axis lines at i = 0 are three times thicker and span -20000 to 20000 instead
				// of -2000 to 2000.
				double linelen = isMain ? minW * axisMult : minW;
				double linemax = isMain ? maxW * axisMult : maxW;

				Line line = new Line()
				{
					X1 = i,
					X2 = i,
					Y1 = linelen,
					Y2 = linemax,
					Stroke = gridStroke,
					HorizontalAlignment = HorizontalAlignment.Center,
					VerticalAlignment = VerticalAlignment.Center
				};
				line.StrokeThickness = thickness;
				panel.Children.Add(line);

				line = new Line()
				{
					Y1 = i,
					Y2 = i,
					X1 = linelen,
					X2 = linemax,
					Stroke = gridStroke,
					HorizontalAlignment = HorizontalAlignment.Center,
					VerticalAlignment = VerticalAlignment.Center
				};
				line.StrokeThickness = thickness;
				panel.Children.Add(line);
			}
		}
		protected void xTryMoveViewPosition(Vector offset)
		{
			// The offset is added to the stored position before the subclass applies it. If the
			// subclass rejects it, the position resets to the origin, not to its prior value.
			this.mViewPosition += offset;
			if (!xApplyViewPosition(this.mViewPosition))
			{
				this.mViewPosition = default(Point);
			}
		}

		/// <summary>
		/// Hit-tests the subclass's item host element and climbs from the hit visual to an
		/// IDragItem via FindParent. Returns null when nothing is hit.
		/// </summary>
		private IDragItem xGetHitTestResult(Point location)        
		{
			var hit = VisualTreeHelper.HitTest(this.xGetItemHostElement(), location);
			if (hit == null)
			{
				return null;
			}
			return hit.VisualHit.FindParent<IDragItem>(true);
		}

		private void UCDragHost_Loaded(object sender, RoutedEventArgs e)
		{
			double zoom = 1.0;
			double posX = 0;
			double posY = 0;
			this.xGetInitialView(ref zoom, ref posX, ref posY);
			this.xTrySetZoomLevel(zoom);
			this.xTrySetViewPosition(new Point(posX, posY));
		}
		private void UserControl_MouseMove(object sender, MouseEventArgs e)
		{
			// While an item is being dragged this handler does nothing; otherwise it either pans
			// the view or updates the hovered item.
			if (this.DraggingItem == null)
			{
				if (this.mViewDraggingStart != null)
				{
					var mousePos = GetMousePosition();
					var offset = mousePos - this.mViewDraggingLastMouse;
					// Until the pan becomes effective, offsets are measured from the press point,
					// so moves under the threshold are ignored. The first move past it shows the
					// grid lines.
					if (!this.mDragEffective && offset.Length < GetMinMoveDistanceForDrag())
					{
						return;
					}
					if (!this.mDragEffective)
					{
						this.mDragEffective = true;
						this.ShowGridLines(true);
					}
					this.mViewDraggingLastMouse = mousePos;
					this.xTryMoveViewPosition(offset);
				}
				else
				{
					this.MouseHoverItem = xGetHitTestResult(e.GetPosition(this.xGetItemHostElement()));
				}
			}
		}
		private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.ObtainFocus();
			this.SelectedItem = this.MouseHoverItem;
			// With no selection, or when dragging is refused, a press starts a view pan. Capture
			// is requested only if not already held.
			if (SelectedItem == null || !GetAllowDragging(SelectedItem))
			{
				this.mDragEffective = false;
				mViewDraggingStart = mViewDraggingLastMouse = GetMousePosition();
				if (!mMouseCaptured)
				{
					this.mMouseCaptured = CaptureMouse();
				}
			}
			else
			{
				mViewDraggingStart = null;
			}
		}
		private void UCDragHost_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// The capture is released only if this control took it for panning. Releasing it also
			// raises LostMouseCapture, which clears the same state.
			this.mViewDraggingStart = null;
			if (this.mMouseCaptured)
			{
				this.ReleaseMouseCapture();
				this.ShowGridLines(false);
				this.mMouseCaptured = false;	
			}
		}
		private void UserControl_KeyDown(object sender, KeyEventArgs e)
		{
			// Arrow keys nudge the selected item one scaled unit. With no selection they pan the
			// view 20 scaled units the opposite way: Up at ZoomLevel 1 moves the view by (0, 20).
			switch (e.Key)
			{
				case Key.Up:
					if (this.SelectedItem != null)
					{
						this.SelectedItem.Move(new Vector(0, -1) * ZoomLevel);
					}
					else
					{
						xTryMoveViewPosition(new Vector(0, 1) * ZoomLevel * ARROW_VIEWMOVEFACTOR);
					}
					e.Handled = true;
					break;
				case Key.Down:
					if (this.SelectedItem != null)
					{
						this.SelectedItem.Move(new Vector(0, 1) * ZoomLevel);
					}
					else
					{
						xTryMoveViewPosition(new Vector(0, -1) * ZoomLevel * ARROW_VIEWMOVEFACTOR);
					}
					e.Handled = true;
					break;
				case Key.Left:
					if (this.SelectedItem != null)
					{
						this.SelectedItem.Move(new Vector(-1, 0) * ZoomLevel);
					}
					else
					{
						xTryMoveViewPosition(new Vector(1, 0) * ZoomLevel * ARROW_VIEWMOVEFACTOR);
					}
					e.Handled = true;
					break;
				case Key.Right:
					if (this.SelectedItem != null)
					{
						this.SelectedItem.Move(new Vector(1, 0) * ZoomLevel);
					}
					else
					{
						xTryMoveViewPosition(new Vector(-1, 0) * ZoomLevel * ARROW_VIEWMOVEFACTOR);
					}
					e.Handled = true;
					break;
				case Key.Delete:
					if (this.SelectedItem != null && this.IsUserDeletable)
					{
						this.DeleteDragItem(this.SelectedItem);
					}
					e.Handled = true;
					break;
				case Key.Add:
					this.xZoomIn();
					e.Handled = true;
					break;
				case Key.Subtract:
					this.xZoomOut();
					e.Handled = true;
					break;
				case Key.Home:
					this.xTrySetZoomLevel(1);
					this.xTrySetViewPosition(default(Point));
					e.Handled = true;
					break;
			}
		}
		private void UserControl_MouseLeave(object sender, MouseEventArgs e)
		{
			this.MouseHoverItem = null;
		}		
		private void UCDragHost_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (e.Delta > 0)
			{
				this.xZoomIn();
			}
			else
			{
				this.xZoomOut();
			}
		}
		private void UCDragHost_LostMouseCapture(object sender, MouseEventArgs e)
		{
			this.mViewDraggingStart = null;
			this.ShowGridLines(false);
			this.mMouseCaptured = false;			
		}
	}
}
