/*
 * Resizes a drag item symmetrically about its centre. Each edge drag changes width or height by
 * twice the mouse movement, while the translate is left unchanged during resizes. Before a drag
 * the base class calls xRecordStartDragState, which snapshots the translate and size. Every later
 * apply step works from that snapshot plus the total movement since the drag began, not from the
 * current values. Subclasses supply the current translate and size and receive the results through
 * the four change hooks.
 */
using System;
using System.Windows;

namespace Lorletor.WPF.Dragging
{
  public abstract class UCCentreDragItem : UCDragItem
  {
    #region ATTRIBUTES

    private Point mDragDownTranslate;
    private Size mDragDownSize;

    #endregion
    #region CONSTRUCTOR.

    public UCCentreDragItem() : this(null) { }
    public UCCentreDragItem(IDragHost host) : base(host) { }

    #endregion

    #region getsets

    protected abstract Point xGetCurrentTranslate();
    protected abstract Size xGetCurrentSize();

    #endregion
    #region Applying encapsulating actions.
	
    protected override void xApplyDragMove(Vector moved)
    {
      Point newTranslate = xGetCurrentTranslate();

      newTranslate.X = mDragDownTranslate.X + moved.X;
      newTranslate.Y = mDragDownTranslate.Y + moved.Y;

      xTranslateChanged(newTranslate);
    }
    protected override void xApplyDragWidthLeft(Vector moved)
    {
      var newSize = xGetCurrentSize();
      
      // Moving the left edge right by 10 (moved.X = 10) from a recorded width of 100 gives 100 -
      // 20 = 80. Math.Max clamps at 0, so dragging past the opposite edge yields zero width rather
      // than a negative one.
      newSize.Width = Math.Max(0, mDragDownSize.Width - moved.X * 2);
      // The width hook fires before the whole-size hook, and both receive the same clamped value.
      xSizeWidthChanged(newSize.Width);
      xSizeChanged(newSize);
    }
    protected override void xApplyDragWidthRight(Vector moved)
    {
      var newSize = xGetCurrentSize();

      newSize.Width = Math.Max(0, mDragDownSize.Width + moved.X * 2);
      xSizeWidthChanged(newSize.Width);
      xSizeChanged(newSize);
    }
    protected override void xApplyDragHeightTop(Vector moved)
    {
      var newSize = xGetCurrentSize();

      newSize.Height = Math.Max(0, mDragDownSize.Height - moved.Y * 2);
      xSizeHeightChanged(newSize.Height);
      xSizeChanged(newSize);
    }
    protected override void xApplyDragHeightBottom(Vector moved)
    {
      var newSize = xGetCurrentSize();

      newSize.Height =  Math.Max(0, mDragDownSize.Height + moved.Y * 2);
      xSizeHeightChanged(newSize.Height);
      xSizeChanged(newSize);
    }

    protected override void xRecordStartDragState()
    {
      mDragDownTranslate = xGetCurrentTranslate();
      mDragDownSize = xGetCurrentSize();
    }

    #endregion
    #region Encapsulating actions, to be overriden.

    protected virtual void xTranslateChanged(Point position) { }
    protected virtual void xSizeChanged(Size size) { }
    protected virtual void xSizeWidthChanged(double size) { }
    protected virtual void xSizeHeightChanged(double size) { }

    #endregion
  }
}
