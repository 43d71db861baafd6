/*
 * Lets a user control be moved or resized with the left mouse button, working with an IDragHost
 * that tracks the hovered, selected and dragging items. Mouse down asks the host for permission,
 * picks a drag mode from where the press landed, records the start state and captures the mouse.
 * Each mouse move then measures the total movement from the start point in host coordinates and
 * dispatches it to the abstract apply methods. Releasing or losing capture clears the host's
 * dragging item, runs a final update and resets the mode and cursor. Movement below the host's
 * minimum distance is ignored until the drag becomes effective.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Lorletor.WPF.Dragging
{
  /**
   * 
   * Basic header-less user-control that supports dragging, moving, & resizing across parent container
   * 
   */
  public abstract class UCDragItem : System.Windows.Controls.UserControl, IDragItem
  {
    #region STATICS

    public static readonly Brush COLOR_HOVER = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#66ffea36"));
    public static readonly Brush COLOR_SELECTED = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#666b93db"));
    public static readonly Brush COLOR_SELECTEDHOVER = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#660cff06"));
    public static readonly Brush COLOR_SELECTEDBORDER = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#aa5b73cb"));

    /// <summary>
    /// This is the width of the grab band along each edge at scale 1. xGetBorderWidth divides it by
    /// the rendered scale, so at scale 2 the local band is 3, which still renders as 6.
    /// </summary>
    public const double BORDER_THICKNESS = 6.0;

    #endregion
    #region MEMBERS

    private readonly IDragHost mHost;
    private bool mIsSelected = false;
    private bool mIsHovered = false;

    // Dragging
    private Point mDragStartPos;
    /// <summary>
    /// Stays false until the mouse has travelled the host's minimum drag distance, and until then
    /// updates apply nothing.
    /// </summary>
    private bool mDragEffective = false;
    private DRAGMODE mDragMode = DRAGMODE.None;

    #endregion
    #region GETTERS & SETTERS
    
    public virtual IDragHost Host { get { return mHost; } }
    DependencyObject IDragItem.Parent { get { return this.Parent; } }

    public virtual bool IsHovered
    {
      get { return mIsHovered; }
      set
      {
        // The early return avoids re-raising the event and re-registering with the host when the
        // value is unchanged.
        if (mIsHovered == value)
          return;

        // Only becoming hovered registers with the host; clearing the flag does not reset
        // Host.MouseHoverItem here.
        if (value)
          Host.MouseHoverItem = this;

        mIsHovered = value;
        OnHoveredChanged?.Invoke(this, mIsHovered);

        xSetHoverMouseIconIfReq();
      }
    }
    public virtual bool IsSelected
    {
      get { return mIsSelected; }
      set
      {
        if (mIsSelected == value)
          return;

        mIsSelected = value;

        if (value)
          Host.SelectedItem = this;
        OnSelectedChanged?.Invoke(this, mIsSelected);
      }
    }
    /// <summary>
    /// Dragging is defined by mouse capture, so losing capture for any reason ends the drag.
    /// </summary>
    public virtual bool IsDragging { get { return this.IsMouseCaptured; } }

    public virtual bool IsUserResizable { get; set; }
    public virtual bool IsUserResizableCorners { get; set; }
    public virtual bool IsUserDraggable { get; set; }

    #endregion
    #region EVENTS

    public delegate void DragItemEvent(IDragItem sender);
    public delegate void DragItemBoolEvent(IDragItem sender, bool value);
    public event DragItemBoolEvent OnHoveredChanged;
    public event DragItemBoolEvent OnSelectedChanged;
    public event DragItemBoolEvent OnDraggingChanged;

    #endregion

    /// <summary>
    /// Move drags the whole item; the other values name the edge or corner being resized.
    /// </summary>
    public enum DRAGMODE { None, Move, Left, LeftTop, Top, TopRight, Right, RightBottom, Bottom, BottomLeft   }
    private delegate void VectorAction(Vector vec);

    #region METHODS
    #region Constructor.

    public UCDragItem(IDragHost host)
    {
      IsUserResizable = false;
      IsUserResizableCorners = true;
      IsUserDraggable = false;

      mHost = host;

      this.MouseLeftButtonDown += UserControl_MouseLeftButtonDown;
      this.MouseLeftButtonUp += UserControl_MouseLeftButtonUp;
      this.MouseMove += UserControl_MouseMove;
      this.LostMouseCapture += UserControl_LostMouseCapture;
    }

    #endregion

    #region Absract/Virtual methods.

    protected abstract void xApplyDragMove(Vector moved);
    protected abstract void xApplyDragWidthLeft(Vector moved);
    protected abstract void xApplyDragWidthRight(Vector moved);
    protected abstract void xApplyDragHeightTop(Vector moved);
    protected abstract void xApplyDragHeightBottom(Vector moved);
    protected abstract void xRecordStartDragState();

    /// <summary>
    /// Snapshots the current state and applies the vector as if dragged that far. It is ignored
    /// mid-drag so it cannot overwrite the active drag's snapshot.
    /// </summary>
    public virtual void Move(Vector direction)
    {
      if (IsDragging) return;

      xRecordStartDragState();
      xApplyDragMove(direction);
    }

    public virtual bool StartDragging()
    {
      // Only one item per host may drag at a time.
      if (Host.DraggingItem != null)
        return false;

      // The mode comes from the press point in this control's own coordinates, while movement is
      // later measured in host coordinates.
      mDragMode = xCalcDragMode(Mouse.GetPosition(this));
      if (mDragMode == DRAGMODE.None)
        return false;

      // Update stats.
      Host.ObtainFocus();
      IsSelected = true;

      mDragStartPos = xMutateMouseStartPosition(Host.GetMousePosition());
      mDragEffective = false;

      // Begin the capture.
      xRecordStartDragState();
      if (this.CaptureMouse())
      {
        // The host is told only after a successful capture. The immediate update that follows
        // applies nothing until movement reaches the minimum drag distance.
        Host.DraggingItem = this;

        xUpdateDragIfReq();

        // Set mouse icon as required for suitable dragging mode.
        if (mDragMode != DRAGMODE.Move)
          xSetMouseIcon(mDragMode);

        if (OnDraggingChanged != null)
          OnDraggingChanged(this, true);

        return true;
      }

      // Failed to capture this item.
      xResetForLostMouseCapture();
      // Capture failed, so the mode and cursor are cleared to leave the item idle.
      return false;
    }
    public virtual void StopDragging()
    {
      if (!IsDragging) return;

      // Releasing capture raises LostMouseCapture, whose handler does all the teardown.
      this.ReleaseMouseCapture();
    }

    /// <summary>
    /// oldMousePos is the host-space mouse position before the zoom. Resize drags are stopped, then
    /// old minus new is applied as a move: old (100,50) and new (80,50) give (20,0).
    /// </summary>
    public virtual void ZoomChanged(Point oldMousePos)
    {
      if (!IsDragging)
        return;

      // Abandon widget dragging - too complex and silly a calculation to worry about right now.
      if (mDragMode != DRAGMODE.Move)
        StopDragging();

      // Update drag quanta.
      Vector newMousePos = (Vector)Host.GetMousePosition();
      xApplyDragMove((Vector)oldMousePos - newMousePos);
    }

    protected virtual double xGetRenderedScale() { return 1; }
    protected virtual double xGetRenderedAngle() { return 0; }
    protected virtual double xGetBorderWidth() { return BORDER_THICKNESS / xGetRenderedScale(); }

    /// <summary>
    /// Folds the angle into [0,180) because opposite directions share a two-headed cursor, then
    /// picks from four 45-degree sectors. For example, Left with rendered angle 30 gives 300 % 180
    /// = 120, which is SizeNWSE; an angle of -30 becomes 150.
    /// </summary>
    protected Cursor xCalcCursorForAngle(double angle)
    {
      // Angles are always +/- (angle % 360), and must be modulus'd here by 180 to account
      // for reversal resources. 
      angle %= 180;
      if (angle < 0) angle += 180;

      if (angle < 22.5) return Cursors.SizeNS;
      if (angle < 67.5) return Cursors.SizeNESW;
      if (angle < 112.5) return Cursors.SizeWE;
      if (angle < 157.5) return Cursors.SizeNWSE;

      // For angles [157.5, 180]
      return Cursors.SizeNS;
    }

    /// <summary>
    /// Identity by default; subclasses may adjust the host-space start point that movement is
    /// measured from.
    /// </summary>
    protected virtual Point xMutateMouseStartPosition(Point mousePos) { return mousePos; }
    #endregion
    #region Updating states.

    /// <summary>
    /// Runs on every mouse move and once more on capture loss. moved is the total since drag start,
    /// not a per-event delta, so apply methods must work from the recorded start state.
    /// </summary>
    private void xUpdateDragIfReq()
    {
      if (!this.IsMouseCaptured || mDragMode == DRAGMODE.None)
        return;

      // Get the movement vector.
      Vector moved = Host.GetMousePosition() - mDragStartPos;

      // Check drag has effectively begun.
      if (!mDragEffective &&
          moved.Length < Host.GetMinMoveDistanceForDrag())
        return;
      else if (!mDragEffective)
      {
        // This is a new effective move.
        Host.ShowGridLines(true);
        // The cursor override is set here for Move too, which StartDragging skipped.
        xSetMouseIcon(mDragMode);
        mDragEffective = true;
      }

      // Process the events.
      if (mDragMode == DRAGMODE.Move)
        xApplyDragMove(moved);
      else
      {
        // Corner modes queue one width action and one height action. TopRight, for example, runs
        // xApplyDragWidthRight and then xApplyDragHeightTop with the same vector.
        var actions = new List<VectorAction>();

        if (mDragMode == DRAGMODE.Left || mDragMode == DRAGMODE.LeftTop || mDragMode == DRAGMODE.BottomLeft)
          actions.Add(xApplyDragWidthLeft);
        else if (mDragMode == DRAGMODE.Right || mDragMode == DRAGMODE.TopRight || mDragMode == DRAGMODE.RightBottom)
          actions.Add(xApplyDragWidthRight);

        if (mDragMode == DRAGMODE.Top || mDragMode == DRAGMODE.TopRight || mDragMode == DRAGMODE.LeftTop)
          actions.Add(xApplyDragHeightTop);
        else if (mDragMode == DRAGMODE.Bottom || mDragMode == DRAGMODE.BottomLeft || mDragMode == DRAGMODE.RightBottom)
          actions.Add(xApplyDragHeightBottom);

        foreach (var action in actions)
          action(moved);
      }
    }
    /// <summary>
    /// Edges are tested in the order right, bottom, left, top, so a point near two edges resolves
    /// to the first match. With corners disabled, a bottom-right press yields Right. Points outside
    /// every band, or any point when not resizable, give Move if the item is draggable and
    /// otherwise None.
    /// </summary>
    private DRAGMODE xCalcDragMode(Point mousePos)
    {
      double borderThick = xGetBorderWidth();

      if (IsUserResizable)
      {
        // Right hand side.
        if (mousePos.X > this.ActualWidth - borderThick)
        {
          if (IsUserResizableCorners && mousePos.Y < borderThick)
            return DRAGMODE.TopRight;
          else if (IsUserResizableCorners && mousePos.Y > (this.ActualHeight - borderThick))
            return DRAGMODE.RightBottom;

          return DRAGMODE.Right;
        }

        // Bottom edge.
        if (mousePos.Y > this.ActualHeight - borderThick)
        {
          if (IsUserResizableCorners && mousePos.X < borderThick)
            return DRAGMODE.BottomLeft;
          else if (IsUserResizableCorners && mousePos.X > (this.ActualWidth - borderThick))
            return DRAGMODE.RightBottom;

          return DRAGMODE.Bottom;
        }

        // LHS
        if (mousePos.X < borderThick)
        {
          if (IsUserResizableCorners && mousePos.Y < borderThick)
            return DRAGMODE.LeftTop;
          else if (IsUserResizableCorners && mousePos.Y > (this.ActualHeight - borderThick))
            return DRAGMODE.BottomLeft;

          return DRAGMODE.Left;
        }

        // Top edge.
        if (mousePos.Y < borderThick)
        {
          if (IsUserResizableCorners && mousePos.X < borderThick)
            return DRAGMODE.LeftTop;
          else if (IsUserResizableCorners && mousePos.X > (this.ActualWidth - borderThick))
            return DRAGMODE.TopRight;

          return DRAGMODE.Top;
        }
      }

      // Start on a movement.
      if (IsUserDraggable)
        return DRAGMODE.Move;

      // Can't drag in this mode.
      return DRAGMODE.None;
    }
    /// <summary>
    /// Sets the application-wide cursor override. Edge angles add the rendered rotation so the
    /// arrow follows the rotated edge, and None clears the override.
    /// </summary>
    private void xSetMouseIcon(DRAGMODE mode)
    {
      switch (mode)
      {
        case DRAGMODE.Move: Mouse.OverrideCursor = Cursors.ScrollAll; break;
        case DRAGMODE.Top: Mouse.OverrideCursor = xCalcCursorForAngle(0 + xGetRenderedAngle()); break;
        case DRAGMODE.Right: Mouse.OverrideCursor = xCalcCursorForAngle(90 + xGetRenderedAngle()); break;
        case DRAGMODE.Bottom: Mouse.OverrideCursor = xCalcCursorForAngle(180 + xGetRenderedAngle()); break;
        case DRAGMODE.Left: Mouse.OverrideCursor = xCalcCursorForAngle(270 + xGetRenderedAngle()); break;
        case DRAGMODE.TopRight: Mouse.OverrideCursor = xCalcCursorForAngle(45 + xGetRenderedAngle()); break;
        case DRAGMODE.RightBottom: Mouse.OverrideCursor = xCalcCursorForAngle(135 + xGetRenderedAngle()); break;
        case DRAGMODE.BottomLeft: Mouse.OverrideCursor = xCalcCursorForAngle(225 + xGetRenderedAngle()); break;
        case DRAGMODE.LeftTop: Mouse.OverrideCursor = xCalcCursorForAngle(315 + xGetRenderedAngle()); break;
        default: Mouse.OverrideCursor = null; break;
      }
    }
    private void xResetForLostMouseCapture()
    {
      mDragMode = DRAGMODE.None;
      mDragEffective = false;
      xSetMouseIcon(mDragMode);
    }
    /// <summary>
    /// This does nothing while any item is dragging, so the drag cursor stays. When hovered, a
    /// resize cursor shows only over a border band, and Move keeps the normal cursor.
    /// </summary>
    private void xSetHoverMouseIconIfReq()
    {
      // Ignore mouse if dragging.
      if (Host.DraggingItem != null)
        return;

      // When not hovered, the cursor is cleared only if the host has no hover item, so another
      // item's cursor is not overwritten.
      if (IsHovered)
      {
        // Set the move-mode's icon.
        var hitMode = xCalcDragMode(Mouse.GetPosition(this));
        if (hitMode != DRAGMODE.None &&
            hitMode != DRAGMODE.Move)
          xSetMouseIcon(hitMode);
        else
          xSetMouseIcon(DRAGMODE.None);
      }
      else if (Host.MouseHoverItem == null)
      {
        // Don't override if another item captures the mouse first.
        xSetMouseIcon(DRAGMODE.None);
      }
    }

    #endregion
    #region Receiving events.

    private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Invoke dragging.
      if (Host.GetAllowDragging(this))
        this.StartDragging();
    }
    private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      if (IsDragging)
        StopDragging();
    }
    private void UserControl_MouseMove(object sender, MouseEventArgs e)
    {
      // Update state.
      xUpdateDragIfReq();
      // The hover cursor is checked after the drag update and returns early while a drag is
      // registered.
      xSetHoverMouseIconIfReq();
    }
    /// <summary>
    /// Teardown runs for every drag end, whether StopDragging released capture or capture was taken
    /// away.
    /// </summary>
    private void UserControl_LostMouseCapture(object sender, MouseEventArgs e)
    {
      // The host is cleared first so other items may start dragging and show hover cursors again.
      Host.DraggingItem = null;
      Host.ShowGridLines(false);

      // These will have been missed as mouse left the widget, so process them now.
      xUpdateDragIfReq();
      xResetForLostMouseCapture();

      // Listeners hear false only here, after the mode and cursor have been reset.
      if (OnDraggingChanged != null)
        OnDraggingChanged(this, false);
    }

    #endregion
    #endregion
  }
}
