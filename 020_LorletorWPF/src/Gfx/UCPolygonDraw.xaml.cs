/*
 * Lets the user draw a closed polygon with the mouse over gInput, with the outline and markers in
 * gLines and the triangulated fill in gFill. A left click starts an outline or fixes the current
 * point. Mouse movement drags the last point of mPolygon and the open segment after it. Clicking
 * near the first point once three points are fixed closes the shape, fills it, raises
 * OnPolygonComplete and sets HasPolygon. A right click steps back one segment or reopens a closed
 * outline, and CounterDisplayScaling keeps strokes, markers and the closing tolerance at a
 * constant on-screen size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Lorletor.Utils.Gfx;

namespace Lorletor.WPF.Gfx
{
    public partial class UCPolygonDraw : UserControl, INotifyPropertyChanged
    {
        #region Statics

        /// <summary>
        /// Half-width, in on-screen pixels, of the square around the first point in which a click
        /// closes the polygon; it is divided by the display scale before use.
        /// </summary>
        public const double COMPLETE_TOLERENCE = 5;
        public const byte DEFAULT_LINE_ALPHA = 128;
        public const byte DEFAULT_FILL_ALPHA = 64;

        #endregion Statics

        #region Attributes

        #region Delegated

        private double mLineThickness;
        private Brush mLineBrush;
        private Brush mFillBrush;

        #endregion Delegated

        /// <summary>
        /// Every segment drawn for the current outline, in drawing order; mLines[0].X1/Y1 is the
        /// first point, which the right-click handler relies on.
        /// </summary>
        private List<Line> mLines = new List<Line>();
        /// <summary>
        /// The segment that follows the cursor while drawing; null when no outline is open,
        /// including after completion.
        /// </summary>
        private Line mNextLine;
        private Ellipse mStartPoint;
        private Vector2D mStartPointPos;
        private Ellipse mEndPoint;
        private Vector2D mEndPointPos;
        /// <summary>
        /// While drawing, the last point is the live cursor point, so the fixed points are all but
        /// the last; after completion it holds only the fixed points.
        /// </summary>
        private Polygon2D mPolygon;

        #region Display Attributes

        /// <summary>
        /// mDisplayScaleInv is kept as 1 / mDisplayScale and multiplies every stroke width, marker
        /// size and the closing tolerance.
        /// </summary>
        private double mDisplayScale = 1;
        private double mDisplayScaleInv = 1;

        #endregion Display Attributes

        #endregion Attributes


        #region Constructors

        public UCPolygonDraw()
        {
            InitializeComponent();

            LineBrush = new SolidColorBrush(Colors.SteelBlue.SetAlpha(DEFAULT_LINE_ALPHA));
            FillBrush = new SolidColorBrush(Colors.SteelBlue.SetAlpha(DEFAULT_FILL_ALPHA));
            LineThickness = 3;

            // Bindings with no explicit source resolve against this control's own properties.
            DataContext = this;
            txtOutput.Visibility = Visibility.Collapsed;
        }

        #endregion Constructors

        #region Properties

        public Brush LineBrush
        {
            get { return mLineBrush; }
            set
            {
                // Setting an equal value returns early, so PropertyChanged is raised only on real
                // changes; the same applies to FillBrush and LineThickness.
                if (Equals(value, mLineBrush))
                    return;
                mLineBrush = value;
                OnPropertyChanged();
            }
        }

        public Brush FillBrush
        {
            get { return mFillBrush; }
            set
            {
                if (Equals(value, mFillBrush))
                    return;
                mFillBrush = value;
                OnPropertyChanged();
            }
        }

        public double LineThickness
        {
            get { return mLineThickness; }
            set
            {
                if (value.Equals(mLineThickness))
                    return;
                mLineThickness = value;
                OnPropertyChanged();
            }
        }

        #endregion Properties

        /// <summary>
        /// Set to false by xReset and to true when an outline closes; by default it is not bound
        /// two-way.
        /// </summary>
        public static readonly DependencyProperty HasPolygonProperty = DependencyProperty.RegisterAttached(
            nameof(HasPolygon),
            typeof(bool),
            typeof(UCPolygonDraw),
            new FrameworkPropertyMetadata
            {
                BindsTwoWayByDefault = false,
            }
        );

        public bool HasPolygon
        {
            get { return (bool)GetValue(HasPolygonProperty); }
            set { SetValue(HasPolygonProperty, value); }
        }

        #region Public Methods

        /// <summary>
        /// The polygon in image space(Top left base)
        /// </summary>
        public Polygon2D GetPolygonOrigTopLeft()
        {
            // Null when no polygon has been started; while drawing, the result includes the live
            // cursor point as its last point.
            return mPolygon?.Clone() as Polygon2D;
        }

        /// <summary>
        /// The polygon in image space(Bottom left base)
        /// </summary>
        public Polygon2D GetPolygonOrigBottomLeft()
        {
            Polygon2D rPolygon = mPolygon?.Clone() as Polygon2D;

            if (rPolygon == null)
                return null;

            foreach (Vector2D vec in rPolygon.Points)
            {
                // Flips the vertical axis against the line layer's height, e.g. with ActualHeight
                // 200 a J of 30 becomes 170.
                vec.J = gLines.ActualHeight - vec.J;
            }

            return rPolygon;
        }

        public void CounterDisplayScaling(double scale)
        {
            // The 0.001 floor keeps the inverse finite for zero or negative scales; e.g. scale 2
            // gives an inverse of 0.5, so a thickness of 3 draws as 1.5 and stays 3 on screen.
            mDisplayScale = Math.Max(scale, 0.001);
            mDisplayScaleInv = 1 / mDisplayScale;

            if (mNextLine != null)
            {
                mNextLine.StrokeThickness = LineThickness * mDisplayScaleInv;
            }
            if (mStartPoint != null)
            {
                mStartPoint.Width = mStartPoint.Height = 5 * mDisplayScaleInv;
                // Re-centres the marker, because its margin depends on the width that just
                // changed.
                xPositionCircle(mStartPoint, mStartPointPos);
            }
            if (mEndPoint != null)
            {
                mEndPoint.Width = mEndPoint.Height = 10 * mDisplayScaleInv;
                xPositionCircle(mEndPoint, mEndPointPos);
            }

            foreach (Line line in mLines)
            {
                line.StrokeThickness = LineThickness * mDisplayScaleInv;
            }
        }

        public void Reset()
        {
            xReset();
        }

        #endregion Public Methods

        #region Event Handlers

        public event EventHandler OnPolygonComplete;

        #endregion Event Handlers

        #region Private Methods

        /// <summary>
        /// Rebuilds the fill as one WPF Polygon per triangle from CreateTriangles, each using the
        /// current FillBrush; fewer than three points leaves the fill empty.
        /// </summary>
        private void xFillPolygons()
        {
            gFill.Children.Clear();

            if (mPolygon == null || mPolygon.Points.Count < 3)
                return;

            Polygon2D[] polys = mPolygon.CreateTriangles();
            foreach (Polygon2D poly in polys)
            {
                var fr = new Polygon {Fill = FillBrush};
                foreach (Vector2D vec in poly.Points)
                    fr.Points.Add(new Point(vec.I, vec.J));
                gFill.Children.Add(fr);
            }
        }

        private Ellipse xCreateCircle(double width)
        {
            var rRet = new Ellipse
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                Width = width, Height = width,
                Fill = LineBrush,
            };

            return rRet;
        }

        /// <summary>
        /// Offsets the margin by half the width so the ellipse is centred on vec; this relies on
        /// the Left/Top alignment that xCreateCircle sets.
        /// </summary>
        private void xPositionCircle(Ellipse shape, Vector2D vec)
        {
            double hw = shape.Width / 2;
            shape.Margin = new Thickness(vec.I - hw, vec.J - hw, 0, 0);
        }

        private void xReset()
        {
            gFill.Children.Clear();
            gLines.Children.Clear();

            mNextLine = null;
            // Allocates a new list rather than clearing it.
            mLines = new List<Line>();
            mStartPoint = null;
            mEndPoint = null;
            mPolygon = null;

            HasPolygon = false;
        }

        /// <summary>
        /// Requires at least four points, meaning three fixed points plus the live one, so a
        /// triangle is the smallest shape that can close.
        /// </summary>
        private bool xIsVecCompletion(Vector2D vec)
        {
            if (mPolygon == null)
                return false;

            double tolerance = COMPLETE_TOLERENCE * mDisplayScaleInv;

            // A square test rather than a circle: with scale 1 a click at (104, 96) closes a
            // polygon starting at (100, 100).
            return
                mPolygon.Points.Count >= 4
                && vec.I >= mPolygon.Points[0].I - tolerance
                && vec.I <= mPolygon.Points[0].I + tolerance
                && vec.J >= mPolygon.Points[0].J - tolerance
                && vec.J <= mPolygon.Points[0].J + tolerance;
        }

        #endregion Private Methods

        #region UI Event Handlers

        private void UCPolygonDraw_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void gInput_OnLostMouseCapture(object sender, MouseEventArgs e)
        {
        }

        private void gInput_OnMouseMove(object sender, MouseEventArgs e)
        {
            // With no open outline there is nothing to track, so any leftover end marker is
            // removed.
            if (mNextLine == null || mPolygon == null)
            {
                if (mEndPoint != null)
                {
                    gLines.Children.Remove(mEndPoint);
                    mEndPoint = null;
                }
                return;
            }

            Point pos = e.GetPosition(gInput);
            Vector2D vec = new Vector2D(pos.X, pos.Y);

            // Moves the live point to the cursor; when PreventIntersectionOfLast returns a point,
            // that point replaces the cursor position for drawing.
            mPolygon.Points[mPolygon.Points.Count - 1] = vec;
            vec = mPolygon.PreventIntersectionOfLast() ?? vec;

            mNextLine.X2 = vec.I;
            mNextLine.Y2 = vec.J;

            // Shows the larger end marker over the first point while the cursor is inside the
            // closing zone, and removes it otherwise.
            if (xIsVecCompletion(vec) && mPolygon != null)
            {
                if (mEndPoint == null)
                {
                    mEndPoint = xCreateCircle(10 * mDisplayScaleInv);
                    gLines.Children.Add(mEndPoint);
                }

                mEndPointPos = mPolygon.Points[0];
                xPositionCircle(mEndPoint, mEndPointPos);
            }
            else if (mEndPoint != null)
            {
                gLines.Children.Remove(mEndPoint);
                mEndPoint = null;
            }
        }

        private void gInput_OnMouseLeft(object sender, MouseButtonEventArgs e)
        {
            // Clicks are ignored until the pointer has entered gInput.
            if (!mEntered)
                return;

            try
            {
                Point pos = e.GetPosition(gInput);
                Vector2D vec = new Vector2D(pos.X, pos.Y);

                // No open outline, either at first use or after a completed polygon, so this click
                // clears everything and starts a new one.
                if (mNextLine == null || mPolygon == null)
                {
                    xReset();

                    mNextLine = new Line
                    {
                        X1 = vec.I, Y1 = vec.J, X2 = vec.I, Y2 = vec.J,
                        StrokeThickness = LineThickness * mDisplayScaleInv,
                        Stroke = LineBrush,
                    };
                    gLines.Children.Add(mNextLine);
                    mLines.Add(mNextLine);

                    mStartPoint = xCreateCircle(5 * mDisplayScaleInv);
                    mStartPointPos = vec;
                    xPositionCircle(mStartPoint, mStartPointPos);
                    gLines.Children.Add(mStartPoint);

                    mPolygon = new Polygon2D();
                    // The same point is added twice: index 0 stays fixed as the start, and index 1
                    // becomes the live point that follows the cursor.
                    mPolygon.Points.Add(vec); //0
                    mPolygon.Points.Add(vec); //1
                    mPolygon.PreventIntersectionOfLast();
                    return;
                }

                mPolygon.Points[mPolygon.Points.Count - 1] = vec;
                vec = mPolygon.PreventIntersectionOfLast() ?? vec;

                mNextLine.X2 = vec.I;
                mNextLine.Y2 = vec.J;

                var prevVec = new Vector2D(mNextLine.X1, mNextLine.Y1);
                // A click less than 1 pixel from the current segment's start fixes nothing, so the
                // live point keeps following the cursor.
                if ((vec - prevVec).Magnitude < 1) //1 pixel deadzone
                {
                    return;
                }

                if (xIsVecCompletion(vec))
                {
                    mNextLine.X2 = mPolygon.Points[0].I;
                    mNextLine.Y2 = mPolygon.Points[0].J;
                    mNextLine = null;

                    if (mStartPoint != null)
                    {
                        gLines.Children.Remove(mStartPoint);
                        mStartPoint = null;
                    }
                    if (mEndPoint != null)
                    {
                        gLines.Children.Remove(mEndPoint);
                        mEndPoint = null;
                    }

                    // Drops the live point, which sits on top of the first point, so the stored
                    // polygon holds only the fixed vertices.
                    mPolygon.Points.RemoveAt(mPolygon.Points.Count - 1);

                    xFillPolygons();

                    OnPolygonComplete?.Invoke(this, new EventArgs());
                    HasPolygon = true;
                }
                else
                {
                    // The clicked point becomes fixed, and a new zero-length segment and a new
                    // live point start from it.
                    mNextLine = new Line
                    {
                        X1 = vec.I, Y1 = vec.J, X2 = vec.I, Y2 = vec.J,
                        StrokeThickness = LineThickness * mDisplayScaleInv,
                        Stroke = LineBrush,
                    };
                    gLines.Children.Add(mNextLine);
                    mLines.Add(mNextLine);

                    mPolygon.Points.Add(vec);
                }
                return;
            }
            finally
            {
                // Runs the move logic after every click, including the early returns, so the
                // segment end and end marker match the cursor.
                gInput_OnMouseMove(sender, e);
            }
        }

        private void gInput_OnMouseRight(object sender, MouseButtonEventArgs e)
        {
            if (!mEntered || mPolygon == null)
                return;

            try
            {
                Point pos = e.GetPosition(gInput);
                Vector2D vec = new Vector2D(pos.X, pos.Y);

                // Undo while drawing: e.g. points [p0, p1, live] become [p0, p1], then p1 becomes
                // the live point and its segment becomes the open one.
                if (mNextLine != null)
                {
                    gLines.Children.Remove(mNextLine);
                    mLines.Remove(mNextLine);
                    mPolygon.Points.RemoveAt(mPolygon.Points.Count - 1);

                    // With only the start point left, the whole outline is discarded.
                    if (mPolygon.Points.Count < 2)
                    {
                        xReset();
                        return;
                    }
                }
                else
                {
                    // After completion the outline is reopened: the start marker comes back at the
                    // first segment's start, and a live point is added again.
                    mStartPoint = xCreateCircle(5 * mDisplayScaleInv);
                    mStartPointPos = new Vector2D(mLines[0].X1, mLines[0].Y1);
                    xPositionCircle(mStartPoint, mStartPointPos);
                    gLines.Children.Add(mStartPoint);

                    mPolygon.Points.Add(vec);
                }

                // The last remaining segment becomes the open one; after completion that is the
                // closing segment, which now follows the cursor.
                mNextLine = mLines[mLines.Count - 1];
                mPolygon.Points[mPolygon.Points.Count - 1] = vec;

                vec = mPolygon.PreventIntersectionOfLast() ?? vec;
                mNextLine.X2 = vec.I;
                mNextLine.Y2 = vec.J;
            }
            finally
            {
                gInput_OnMouseMove(sender, e);
            }
        }

        /// <summary>
        /// Set on mouse enter and cleared on mouse leave, so clicks count only while the pointer is
        /// over gInput.
        /// </summary>
        private bool mEntered;

        private void gInput_OnMouseEnter(object sender, MouseEventArgs e)
        {
            mEntered = true;
        }

        private void gInput_OnMouseLeave(object sender, MouseEventArgs e)
        {
            mEntered = false;
        }

        #endregion UI Event Handlers

        #region INofity

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        [Lorletor.WPF.Annotations.NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotify
    }
}
