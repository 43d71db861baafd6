/*
 * Draws a line chart onto an off-screen bitmap and shows it in a docked PictureBox. Drawing code
 * measures y upward from the bottom, and xFlipY converts it on every draw call. Callers set bounds
 * with SetAxisSize, add lines with AddDataLine and points with AddValue, then call
 * UpdateAndRedraw; each Paint also rebuilds the bitmap through xDrawBase, xDrawLegends and
 * xDrawDataLines. A 50 ms timer makes xRender lay a hover box, a drag selection or paging buttons
 * over that bitmap while the mouse is inside. Drags, paging clicks and right-clicks become new
 * bounds reported through RangeSelected, or TimesSelected when the x axis holds times.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Lorletor.Utils;

namespace Lorletor.Charting
{
    /// <summary>
    /// mWidth and mHeight hold the size of the bitmap being drawn, and every helper scales and
    /// flips against them. They must match the target bitmap before any xDraw call runs.
    /// </summary>
    public class Chart : UserControl
    {
        /// <summary>
        /// Every time range raised through TimesSelected passes through xEnsureStartEndTimeOK,
        /// which clamps it between these two bounds.
        /// </summary>
        public static readonly DateTime LOWEST_TIME = new DateTime(1900, 1, 1, 0, 0, 0);
        public static readonly DateTime HIGHEST_TIME = new DateTime(2100, 12, 31, 23, 59, 59);
        
        public Image TitleIcon;
        public string VerticalName = string.Empty;
        public string HorizontalName = string.Empty;

        public Color ColorAxis = Color.Black;
        public Color ColorAxisText = Color.Black;
        public Color ColorHoverBoxBG = Color.LightBlue;
        public Color ColorHoverBoxBorder = Color.Black;
        public Color ColorHoverBoxText = Color.Black;
        public Color ColorHoverLine = Color.SteelBlue;
        public Color ColorSelectingBG = Color.FromArgb(80, Color.LightBlue);
        public Color ColorSelectingBorder = Color.FromArgb(80, Color.Blue);
        public Color ColorLegendBorder = Color.Black;
        public Color ColorLegendText = Color.White;
        public Color ColorTitle = Color.Black;
        public Color ColorDescription = Color.DimGray;
        public Color ColorGraphBG = Color.LemonChiffon;
        public Color ColorGraphBGYLine = Color.Khaki;
        public Color ColorLeftRightButton = Color.FromArgb(80, Color.Black);

        /// <summary>
        /// Margin in pixels kept free on all four sides of the plot, so each plot length is the
        /// bitmap size minus twice this value. xDrawAll never makes the bitmap smaller than twice
        /// it, so those lengths never go below zero.
        /// </summary>
        public float BorderWidth = 80;
        public float AxisLineWidth = 5;
        public float AxisNotchWidth = 3;
        public float AxisNotchLength = 10;
        /// <summary>
        /// Distance of the vertical axis name from the left edge, and of the horizontal axis name
        /// from the bottom edge.
        /// </summary>
        public float TextInDent = 20;
        public float HoverBoxOffset = 5; // How far away from mouse hover box is
        public float LegendInset = 5;
        /// <summary>
        /// Drawn at the centre of the plot when no line has at least two points.
        /// </summary>
        public string NoDataMessage = Lorletor.Charting.Properties.Resources.NoData;
        public bool DrawLegend = true;
        public string Title = string.Empty;
        public string Description = string.Empty;
        /// <summary>
        /// Width of the strip at each end of the plot that acts as a paging button; each triangle
        /// reaches 40% of it either side of the strip's centre.
        /// </summary>
        public float LeftRightButtonWidth = 30;

        private readonly Font mAxisFont;
        private readonly Font mNotchFont;
        private readonly Font mHoverFont;
        private readonly Font mLegendFont;
        private readonly Font mTitleFont;
        private readonly Font mDescriptionFont;

        /// <summary>
        /// Finished chart without overlays; xDrawAll disposes and replaces it on each call.
        /// </summary>
        private Bitmap mChart;
        /// <summary>
        /// Copy of mChart with overlays on top; xRender rebuilds it each time and sets it to null
        /// when no overlay is needed.
        /// </summary>
        private Bitmap mCombined;
        /// <summary>
        /// Size of the bitmap currently being drawn, read by xFlipY and the layout code;
        /// CreatePrintableCopy swaps these values out for the duration of its draw.
        /// </summary>
        private float mWidth;
        private float mHeight;

        // The real values that the 0,0 and X1,Y1 of bitmap represents
        private float mLowX;
        private float mHighX = 100;
        private float mLowY;
        private float mHighY = 100;

        // Time
        private bool mXIsTime = false;
        /// <summary>
        /// Time span of the x axis; mXTimeSecsBetween is kept at least 1 so the conversions in
        /// AddValue and the hover box never divide by zero.
        /// </summary>
        private DateTime mLowXTime;
        private DateTime mHighXTime;
        private double mXTimeSecsBetween;

        private List<string> mHorizontalNotches = new List<string>();
        private List<string> mVerticalNotches = new List<string>();
        private List<DataLine> mDataLines = new List<DataLine>();
        /// <summary>
        /// mMouseEntered follows MouseEnter/MouseLeave on the PictureBox; mSelectingRange is true
        /// from a left press inside the plot until the left button is released.
        /// </summary>
        private bool mMouseEntered = false;
        private bool mSelectingRange = false;
        /// <summary>
        /// Pixel x in PictureBox client coordinates where the current drag started.
        /// </summary>
        private float mSelectingRangeStartX;
        private System.Windows.Forms.PictureBox pbChart;
        /// <summary>
        /// Fires every 50 ms so the overlays follow the mouse without a MouseMove handler.
        /// </summary>
        private System.Windows.Forms.Timer tmrMouseWatch;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Chooses how a line's y value is written in the hover box; NORMAL is another name for
        /// DecimalValue.
        /// </summary>
        public enum LINETYPE
        {
            DecimalValue,
            HexValue,
            NORMAL = DecimalValue
        }

        /// <summary>
        /// Raised in time mode with a proposed new x range. The chart does not change its own axes
        /// here; new bounds take effect only when SetAxisSize and UpdateAndRedraw are called.
        /// </summary>
        public delegate void TimeSelection(DateTime start, DateTime end);
        public event TimeSelection TimesSelected;

        /// <summary>
        /// Value-mode counterpart of TimesSelected, carrying the proposed x range in axis units.
        /// </summary>
        public delegate void RangeSelection(float start, float end);
        public event RangeSelection RangeSelected;

        // +----------------------------------------------------------+
        // Useful classes
        public class GraphPointTime
        {
            public DateTime X;
            public float Y;

            public GraphPointTime() { }
            public GraphPointTime(DateTime x, float y)
            {
                X = x;
                Y = y;
            }
        }

        /// <summary>
        /// Sorts by X alone, which is what lets List.BinarySearch in xDrawHoverBox find the nearest
        /// point on a line.
        /// </summary>
        public class GraphPointValue : IComparable
        {
            public float X;
            public float Y;

            public GraphPointValue() { }
            public GraphPointValue(float x, float y)
            {
                X = x;
                Y = y;
            }

            /// <summary>
            /// A null or non-GraphPointValue argument counts as greater, so this instance sorts
            /// before it; Y never affects the order.
            /// </summary>
            public int CompareTo(object obj)
            {
                GraphPointValue other = obj as GraphPointValue;
                if (other == null) return -1;

                return X.CompareTo(other.X);
            }
        }

        /// <summary>
        /// One plotted series. Its points keep the order in which AddValue appended them.
        /// </summary>
        private class DataLine
        {
            public LINETYPE Type;
            public Color LineColor = Color.Red;
            public float Width = 2;
            public string Name = string.Empty;
            public List<GraphPointValue> Values = new List<GraphPointValue>();
        }

        /// <summary>
        /// One row of the hover box: the line it belongs to, the formatted text, and the chosen
        /// point in axis units.
        /// </summary>
        private class LinePos
        {
            public readonly DataLine Line;
            public readonly string Data;
            public readonly float X;
            public readonly float Y;

            public LinePos(DataLine line, string data, float x, float y)
            {
                Line = line;
                Data = data;
                X = x;
                Y = y;
            }
        }

        // +----------------------------------------------------------+
        public Chart()
        {
            // Runs before the bitmap is created, so mChart takes the designer size of 707x436.
            InitializeComponent();

            // Only the family of the control's Font is used; every size is a fixed point size.
            mAxisFont = new Font(Font.FontFamily, 14, FontStyle.Regular, GraphicsUnit.Point);
            mNotchFont = new Font(Font.FontFamily, 12, FontStyle.Italic, GraphicsUnit.Point);
            mHoverFont = new Font(Font.FontFamily, 10, FontStyle.Regular, GraphicsUnit.Point);
            mLegendFont = new Font(Font.FontFamily, 10, FontStyle.Bold, GraphicsUnit.Point);
            mTitleFont = new Font(Font.FontFamily, 16, FontStyle.Bold, GraphicsUnit.Point);
            mDescriptionFont = new Font(Font.FontFamily, 12, FontStyle.Regular, GraphicsUnit.Point);
            // Gives the first xDrawAll call a bitmap to dispose.
            mChart = new Bitmap(Width, Height);
        }

        public void SetHorizontalNotches(IEnumerable<string> names)
        {
            // Copies the labels; with fewer than two, the list ends up empty and no horizontal
            // markers are drawn.
            mHorizontalNotches.Clear();
            foreach (string name in names) mHorizontalNotches.Add(name);
            if (mHorizontalNotches.Count < 2) mHorizontalNotches.Clear();
        }

        public void SetVerticalNotches(IEnumerable<string> names)
        {
            // Same rule as the horizontal labels: fewer than two labels leaves no vertical
            // markers.
            mVerticalNotches.Clear();
            foreach (string name in names) mVerticalNotches.Add(name);
            if (mVerticalNotches.Count < 2) mVerticalNotches.Clear();
        }

        /// <summary>
        /// Indices returned earlier by AddDataLine no longer refer to any line after this.
        /// </summary>
        public void ClearDataLines()
        {
            mDataLines.Clear();
        }

        /// <summary>
        /// Switches to value mode. Points already added are not clamped again, because clamping
        /// happens only when a point is added.
        /// </summary>
        public void SetAxisSize(float lowX, float highX, float lowY, float highY)
        {
            mLowX = lowX;
            mHighX = highX;
            mLowY = lowY;
            mHighY = highY;
            mXIsTime = false;
        }

        /// <summary>
        /// Switches to time mode: x runs 0..100, and the real span is kept for converting points
        /// and for labelling the hover box.
        /// </summary>
        public void SetAxisSize(DateTime lowX, DateTime highX, float lowY, float highY)
        {
            mLowX = 0;
            mHighX = 100;
            mLowY = lowY;
            mHighY = highY;
            mLowXTime = lowX;
            mHighXTime = highX;
            // Equal or reversed times give a span of 1 second, not 0 or a negative number.
            mXTimeSecsBetween = Math.Max(1, (highX - lowX).TotalSeconds);
            mXIsTime = true;
        }

        /// <summary>
        /// The returned index is the line's position in mDataLines and is what AddValue expects; it
        /// stays valid until ClearDataLines.
        /// </summary>
        public int AddDataLine(string name, Color color, float width, LINETYPE type)
        {
            DataLine n = new DataLine();
            n.Name = name;
            n.LineColor = color;
            n.Width = width;
            n.Type = type;

            mDataLines.Add(n);
            return mDataLines.Count - 1;
        }

        /// <summary>
        /// Clamps to the current axis bounds, so SetAxisSize must come first. The clamp writes into
        /// the caller's object. Points are appended unsorted, and the hover lookup needs them in
        /// ascending X. An index with no line makes the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void AddValue(int lineIndex, GraphPointValue value)
        {
            // Clamp value
            if (value.X < mLowX) value.X = mLowX;
            if (value.X > mHighX) value.X = mHighX;
            if (value.Y < mLowY) value.Y = mLowY;
            if (value.Y > mHighY) value.Y = mHighY;

            mDataLines[lineIndex].Values.Add(value);
        }

        /// <summary>
        /// Converts the time to a percentage of the span; for example, span 10:00 to 10:10 (600 s)
        /// and a point at 10:05 give 300 / 600 * 100 = 50.
        /// </summary>
        public void AddValue(int lineIndex, GraphPointTime value)
        {
            if (mXIsTime == false) throw new Exception("Chart is not in time mode.");

            AddValue(lineIndex, new GraphPointValue((float)((value.X - mLowXTime).TotalSeconds / mXTimeSecsBetween) * mHighX, value.Y));
        }

        /// <summary>
        /// Rebuilds the base bitmap, then shows it with any current overlays.
        /// </summary>
        public void UpdateAndRedraw()
        {
            xDrawAll();
            xRender();
        }

        /// <summary>
        /// Draws the base chart, legend and lines at any size, without hover or selection overlays.
        /// Every helper reads mWidth and mHeight, so these are pointed at the new bitmap during the
        /// draw and restored afterwards. The chart keeps no reference to the returned bitmap.
        /// </summary>
        public Bitmap CreatePrintableCopy(int width, int height)
        {
            Bitmap temp = new Bitmap(width, height);

            // Save current dimensions
            float tempWidth = mWidth;
            float tempHeight = mHeight;

            // Set to new
            mWidth = temp.Width;
            mHeight = temp.Height;
            
            // Draw onto temp
            xDrawAll(temp);

            // Revert the dimensions
            mWidth = tempWidth;
            mHeight = tempHeight;
            
            return temp;
        }

        // +----------------------------------------------------------+
        private void xDrawAll()
        {
            // Releases the previous bitmap before the reference is replaced.
            mChart.Dispose();

            // If for some reason the control got smaller than the image size, use small-version + 
            // ignore the extra width and height, padding it out with the back-colour.
            mChart = new Bitmap((int)Math.Max(ClientSize.Width, BorderWidth * 2), (int)Math.Max(ClientSize.Height, BorderWidth * 2));
            // The flip and scale helpers read these values, so they must be set before
            // xDrawAll(mChart) runs.
            mWidth = mChart.Width;
            mHeight = mChart.Height;

            xDrawAll(mChart);
        }

        /// <summary>
        /// Order matters: xDrawBase clears the whole image, and the data lines are drawn last so
        /// they lie over the grid and the legend.
        /// </summary>
        private void xDrawAll(Bitmap img)
        {
            using (Graphics g = Graphics.FromImage(img))
            {
                xDrawBase(g);
                if (DrawLegend == true) xDrawLegends(g);
                xDrawDataLines(g);
            }
        }

        /// <summary>
        /// Chooses what the PictureBox shows: mChart alone, or a fresh mCombined with overlays on
        /// top. It is called on paint, on mouse enter and leave, on mouse down and on every timer
        /// tick while the mouse is inside or a drag is running.
        /// </summary>
        private void xRender()
        {
            if (mCombined != null)
            {
                // Points the PictureBox back at mChart before mCombined is disposed, so it never
                // holds a disposed image.
                if (pbChart.Image == mCombined) pbChart.Image = mChart;
                mCombined.Dispose();
                mCombined = null;
            }

            // Even when no chart exists, the leftover composite above has already been released.
            if (mChart == null)
            {
                pbChart.Image = null;
                return;
            }

            // Don't need something temporary
            if (mMouseEntered == false && mSelectingRange == false)
            {
                pbChart.Image = mChart;
                return;
            }

            // Need something temporary
            mCombined = new Bitmap(mChart.Width, mChart.Height);           
            // Overlays go on a copy, so mChart itself stays clean for the next frame.
            using (Graphics g = Graphics.FromImage(mCombined))
            {
                g.DrawImage(mChart, 0, 0);

                if (mSelectingRange) xDrawSelecting(g);
                if (mMouseEntered == true)
                {
                    // During a drag the paging buttons are skipped and the hover box is always
                    // drawn. Otherwise xDrawLeftRight draws the buttons and returns true when the
                    // mouse is over one of them, and the hover box is left out.
                    if ((mSelectingRange == true) || (xDrawLeftRight(g) == false)) xDrawHoverBox(g);
                }
            }

            pbChart.Image = mCombined;
        }
        
        /// <summary>
        /// Draws both paging triangles, but only while the mouse is inside one of the two strips.
        /// The right strip ends at mWidth - BorderWidth, the right edge of the plot.
        /// </summary>
        private bool xDrawLeftRight(Graphics g)
        {
            System.Drawing.Point mouse = pbChart.PointToClient(Control.MousePosition);

            float mx = mouse.X;
            float my = mHeight - mouse.Y;
            float width = Math.Max(0, mWidth - BorderWidth);
            float height = Math.Max(0, mHeight - BorderWidth);
            float axisXRange = mHighX - mLowX;
            float axisYRange = mHighY - mLowY;
            float axisXlen = Math.Max(0, mWidth - BorderWidth - BorderWidth);
            float axisYlen = Math.Max(0, mHeight - BorderWidth - BorderWidth);

            // Not in proximity?
            if (xMouseIsInLeftButton(mx, my) == false && xMouseIsInRightButton(mx, my, width) == false) return false;

            // Each triangle is centred in its strip horizontally and in the plot vertically.
            float triX;
            float triY;
            // With the default width of 30, the triangle reaches 12 pixels either side of its
            // centre and a quarter of the plot height above and below it.
            float triSX = LeftRightButtonWidth / 10 * 4;
            float triSY = axisYlen / 4; // 25% of height

            Pen outline = new Pen(ColorLeftRightButton);

            // Draw left
            triX = BorderWidth + LeftRightButtonWidth / 2;
            // An 80%-size filled triangle sits inside a full-size outline; the left one points
            // left and the right one points right.
            triY = BorderWidth + axisYlen / 2;
            xDrawFillTriangle(g, ColorLeftRightButton, triX - triSX * 0.8f, triY, triX + triSX * 0.8f, triY - triSY * 0.8f, triX + triSX * 0.8f, triY + triSY * 0.8f);
            xDrawLineTriangle(g, outline, triX - triSX, triY, triX + triSX, triY - triSY, triX + triSX, triY + triSY);

            // Draw right
            triX = width - LeftRightButtonWidth / 2;
            triY = BorderWidth + axisYlen / 2;
            // Mirror of the left triangle, with its tip on the right.
            xDrawFillTriangle(g, ColorLeftRightButton, triX + triSX * 0.8f, triY, triX - triSX * 0.8f, triY + triSY * 0.8f, triX - triSX * 0.8f, triY - triSY * 0.8f);
            xDrawLineTriangle(g, outline, triX + triSX, triY, triX - triSX, triY + triSY, triX - triSX, triY - triSY);

            return true;
        }

        /// <summary>
        /// The strips respond only when TimesSelected has a handler, even in value mode, where the
        /// click raises RangeSelected. The y test covers the full bitmap height.
        /// </summary>
        private bool xMouseIsInLeftButton(float x, float y)
        {
            if (TimesSelected == null) return false;

            return (x >= BorderWidth && x <= BorderWidth + LeftRightButtonWidth && y >= 0 && y <= mHeight);
        }

        /// <summary>
        /// endX is the right edge of the plot; the strip covers the last LeftRightButtonWidth
        /// pixels before it.
        /// </summary>
        private bool xMouseIsInRightButton(float x, float y, float endX)
        {
            if (TimesSelected == null) return false;

            return (x >= endX - LeftRightButtonWidth && x <= endX && y >= 0 && y <= mHeight);
        }

        /// <summary>
        /// Shades a full-height band between the drag start and the current mouse x, in whichever
        /// order they fall.
        /// </summary>
        private void xDrawSelecting(Graphics g)
        {
            System.Drawing.Point mouse = pbChart.PointToClient(Control.MousePosition);

            float startX = mSelectingRangeStartX;
            float endX = mouse.X;
            if (startX > endX)
            {
                float tempX = endX;
                endX = startX;
                startX = tempX;
            }

            float sizeX = endX - startX;

            Pen outline = new Pen(ColorSelectingBorder);
            // Box top at mHeight from the bottom is screen row 0, so the band covers the whole
            // height.
            xDrawBox(g, ColorSelectingBG, startX, mHeight, sizeX, mHeight);

            xDrawLine(g, outline, startX, 0, startX, mHeight);
            xDrawLine(g, outline, endX, 0, endX, mHeight);
        }

        /// <summary>
        /// Builds one row for the x position and one for each line's nearest point, draws dots on
        /// those points, a vertical guide line and the text box. Nothing is drawn when the mouse is
        /// outside the plot horizontally or no line has two points.
        /// </summary>
        private void xDrawHoverBox(Graphics g)
        {
            System.Drawing.Point mouse = pbChart.PointToClient(Control.MousePosition);
                        
            float mx = mouse.X;
            float my = mHeight - mouse.Y;
            float width = Math.Max(0, mWidth - BorderWidth);
            float height = Math.Max(0, mHeight - BorderWidth);
            float axisXRange = mHighX - mLowX;
            float axisYRange = mHighY - mLowY;
            float axisXlen = Math.Max(0, mWidth - BorderWidth - BorderWidth);
            float axisYlen = Math.Max(0, mHeight - BorderWidth - BorderWidth);

            // Horizontal test against the plot edges; the vertical test allows the full bitmap
            // height.
            if (mx < BorderWidth || mx > width || my < 0 || my > mHeight) return;
            
            float hoverIndicatorRadius = 4;

            // Recalc mouse pos in axis points
            float mouseX = mLowX + xDescalePos(axisXlen, axisXRange, mx);

            List<LinePos> infoList = new List<LinePos>();
            DataLine xLine = new DataLine();
            xLine.LineColor = ColorAxis;
            xLine.Name = HorizontalName;

            // Get run-line x text..
            if (mXIsTime == true)
            {
                // mouseX is a percentage in time mode, so 50 over a 600 s span gives 300 s after
                // the start; the result is clamped to the axis span.
                DateTime xTime = mLowXTime.AddSeconds(mXTimeSecsBetween * (mouseX/100));
                if (xTime > mHighXTime) xTime = mHighXTime;
                if (xTime < mLowXTime) xTime = mLowXTime;

                infoList.Add(new LinePos(xLine, xTime.ToString(HORI_TIMEFORMAT_ALL), 0, 0));
            }
            else
            {
                infoList.Add(new LinePos(xLine, mouseX.ToString(), 0, 0));
            }

            // Get close positions on the lines and fill in all of our data
            foreach (DataLine line in mDataLines)
            {
                // Lines with fewer than two points have no segment drawn, so they get no hover
                // row.
                if (line.Values.Count <= 1) continue;

                // BinarySearch needs Values sorted by X. On a miss it returns the complement of
                // the insertion index, which the next line turns back.
                int index = line.Values.BinarySearch(new GraphPointValue(mouseX, 0));
                // For X values 0, 10, 20 and mouseX 13, the search misses and gives index 2.
                if (index < 0) index = ~index;
                if (index >= line.Values.Count) index = line.Values.Count - 1;
                // Compares with the point just before; in the example the distances are 3 and 7,
                // so index 1 (X = 10) is chosen. A tie keeps the higher index.
                if (index > 0)
                {
                    int lowIndex = index - 1;
                    float diff1 = mouseX - line.Values[lowIndex].X;
                    if (diff1 < 0) diff1 = -diff1;

                    float diff2 = mouseX - line.Values[index].X;
                    if (diff2 < 0) diff2 = -diff2;

                    if (diff1 < diff2) index = lowIndex;
                }

                // Get data for line
                string data;
                switch (line.Type)
                {
                    // Y is rounded first. Values from 0 to 255 give one byte; anything else gives
                    // the four bytes of BitConverter.GetBytes(int) in the machine's byte order.
                    // The result goes through Formatters.HexName and is upper-cased.
                    case LINETYPE.HexValue:
                        byte[] bytes;
                        int val = (int)Math.Round(line.Values[index].Y);
                        if (val >= byte.MinValue && val <= byte.MaxValue) bytes = new byte[]{ (byte)val };
                        else bytes = BitConverter.GetBytes(val);
                        data = Formatters.HexName(bytes).ToUpper();
                        break;
                    default:
                        data = line.Values[index].Y.ToString();
                        break;
                }

                infoList.Add(new LinePos(line, data, line.Values[index].X, line.Values[index].Y));
            }

            // Get text to display
            if (infoList.Count <= 1) return;

            // Calculate the info box size
            SizeF nameSize = new SizeF(), dataSize = new SizeF();
            // Every row uses the tallest height and every column its widest text, so rows and
            // columns line up.
            float maxSizeY = 0;
            float maxSizeNameX = 0;
            float maxSizeDataX = 0;
            foreach (LinePos info in infoList)
            {
                nameSize = g.MeasureString(info.Line.Name, mHoverFont);
                dataSize = g.MeasureString(info.Data, mHoverFont);

                maxSizeY = Math.Max(maxSizeY, Math.Max(nameSize.Height, dataSize.Height));
                maxSizeNameX = Math.Max(maxSizeNameX, nameSize.Width);
                maxSizeDataX = Math.Max(maxSizeDataX, dataSize.Width);
            }

            float boxPaddY = 2; // how much spacing there is above and below each item
            float boxPaddX = 20; // how much spacing there is between the items

            // Figure out the box size from our calculations
            float boxSizeX = boxPaddY + maxSizeNameX + boxPaddX + maxSizeDataX + boxPaddY;
            // boxPaddY also serves as the left and right margin. With 3 rows 15 px high, the
            // height is 2 + 17 * 3 = 53.
            float boxSizeY = boxPaddY + (maxSizeY + boxPaddY) * infoList.Count;

            // Figure out positions for the info box
            float infoBoxX = mx + HoverBoxOffset;
            // infoBoxY is the box's top edge measured from the bottom, so the box hangs below and
            // to the right of the mouse.
            float infoBoxY = my - HoverBoxOffset;
            // Keeps the box inside the right edge. For example, mWidth 500, a box 200 wide and a
            // mouse at x 300 give 305 + 204 > 500, so x becomes 296.
            if (infoBoxX + boxSizeX + 4 > mWidth) infoBoxX = Math.Max(0, mWidth - boxSizeX - 4);
            // Raises the box when its bottom would drop past the bitmap's bottom edge.
            if (infoBoxY < boxSizeY + 4) infoBoxY = boxSizeY + 4;

            Pen pen = new Pen(ColorHoverBoxBorder, 1);
            Brush brush = new Pen(ColorHoverBoxBG, 1).Brush;
            Pen dPen = new Pen(ColorHoverLine, 1);

            // Draw info line
            xDrawLine(g, dPen, mx, BorderWidth + 2, mx, BorderWidth + axisYlen - 2);
          
            // Draw dots where data lines are
            foreach (LinePos info in infoList)
            {
                // Dots mark only real data points; the x row has no point to mark.
                if (info.Line == xLine) continue;
                // Axis units are turned into pixels the same way xDrawDataLine does it, so each
                // dot lands on its line.
                xDrawDot(g, ColorHoverBoxBG, pen, xScalePos(axisXlen, axisXRange, info.X - mLowX), xScalePos(axisYlen, axisYRange, info.Y - mLowY), hoverIndicatorRadius * 2, hoverIndicatorRadius * 2);
            }

            // Draw box
            xDrawBox(g, ColorHoverBoxBG, pen, infoBoxX, infoBoxY, boxSizeX, boxSizeY);

            // Draw text
            Brush txtBrush = new SolidBrush(ColorHoverBoxText);
            for (int i = 0; i < infoList.Count; i++)
            {
                float realIndex = i;
                // Rows run downward from the top edge; row 0 is the x position.
                float txtPosY = infoBoxY - boxPaddY - realIndex * (maxSizeY + boxPaddY);
                float txtPosX = infoBoxX + boxPaddY;
                float txtPosX2 = infoBoxX + boxPaddY + maxSizeNameX + boxPaddX;

                xDrawText(g, infoList[i].Line.Name, mHoverFont, txtBrush, txtPosX, txtPosY, 0, false);
                xDrawText(g, infoList[i].Data, mHoverFont, txtBrush, txtPosX2, txtPosY, 0, false);
            }
        }

        /// <summary>
        /// Paints the background, plot area, axes, axis names, notch labels with grid lines, and
        /// the optional title block. Positions are given from the bottom-left and flipped by the
        /// helpers.
        /// </summary>
        private void xDrawBase(Graphics g)
        {
            // Clears with the control's BackColor, which also fills any area outside the plot.
            g.Clear(BackColor);

            float height = mHeight - BorderWidth * 2;
            float width = mWidth - BorderWidth * 2;
            // Axis lines are centred on their coordinates, so half their width is used to sit them
            // just outside the plot.
            float fix2 = AxisLineWidth / 2; // Extra padding because of AxisLineWidth

            // Top edge at mHeight - BorderWidth + fix2 from the bottom, so the plot fill starts at
            // screen row BorderWidth - fix2.
            xDrawBox(g, ColorGraphBG, BorderWidth, mHeight - BorderWidth + fix2, mWidth - BorderWidth - BorderWidth + fix2, mHeight - BorderWidth - BorderWidth + fix2);

            Pen axisPen = new Pen(ColorAxis, AxisLineWidth);

            // Draw axis vertical
            xDrawLine(g, axisPen, BorderWidth - fix2, BorderWidth - AxisNotchLength, BorderWidth - fix2, mHeight - BorderWidth);

            // Draw axis horizontal
            xDrawLine(g, axisPen, BorderWidth - AxisNotchLength, BorderWidth - fix2, mWidth - BorderWidth, BorderWidth - fix2);

            // Draw axis names
            Brush brush = new SolidBrush(ColorAxisText);
            if (!string.IsNullOrEmpty(VerticalName)) xDrawText(g, VerticalName, mAxisFont, brush, TextInDent, BorderWidth + height / 2, 270, true);
            if (!string.IsNullOrEmpty(HorizontalName)) xDrawText(g, HorizontalName, mAxisFont, brush, BorderWidth + width / 2, TextInDent, 0, true);

            Pen innerAxisPen = new Pen(ColorAxis, AxisNotchWidth);
            Pen innerAxisPen2 = new Pen(ColorAxis, AxisLineWidth);
            Pen yPen = new Pen(ColorGraphBGYLine, 1);
            Brush innerAxisBrush = new SolidBrush(ColorAxisText);

            // Draw range markers (purely decorative)
            float zero = Math.Max(1, mVerticalNotches.Count - 1);
            // Labels are spread evenly from the bottom of the axis to its top. For example, with
            // height 240, BorderWidth 80 and 5 labels, they sit at 80, 140, 200, 260 and 320 from
            // the bottom. Math.Max keeps the divisor at least 1.
            for (int i = 0; i < mVerticalNotches.Count; i++)
            {
                // The top notch uses the full axis width. It gets no grid line, and neither does
                // the bottom label, which sits on the horizontal axis.
                Pen perl = (i == mVerticalNotches.Count - 1) ? innerAxisPen2 : innerAxisPen;
                float jValue = i;
                float pos = BorderWidth + height / zero * jValue;
                if (i > 0) xDrawLine(g, perl, BorderWidth - AxisNotchLength - fix2, pos, BorderWidth + AxisLineWidth/2 - fix2, pos);
                // Light horizontal grid line across the plot for each inner notch.
                if (i > 0 && perl == innerAxisPen) xDrawLine(g, yPen, BorderWidth, pos, mWidth - BorderWidth + fix2, pos);
                SizeF size = g.MeasureString(mVerticalNotches[i], mNotchFont);
                xDrawText(g, mVerticalNotches[i], mNotchFont, innerAxisBrush, BorderWidth - AxisNotchLength - size.Width / 2 - 2 - fix2, pos, 0, true);
            }

            // Draw range markers (purely decorative)
            for (int i = 0; i < mHorizontalNotches.Count; i++)
            {
                Pen perl = (i == mHorizontalNotches.Count - 1) ? innerAxisPen2 : innerAxisPen;
                float jValue = i;
                // Spacing is always a quarter of the axis length whatever the label count, so five
                // labels reach from the origin to the right end.
                float pos = BorderWidth + width / 4 * jValue;
                if (i > 0) xDrawLine(g, perl, pos, BorderWidth - AxisNotchLength - fix2, pos, BorderWidth + AxisLineWidth / 2 - fix2);
                SizeF size = g.MeasureString(mHorizontalNotches[i], mNotchFont);
                xDrawText(g, mHorizontalNotches[i], mNotchFont, innerAxisBrush, pos, BorderWidth - AxisNotchLength - size.Height / 2 - 2 - fix2, 0, true);
            }

            // Draw title
            if (TitleIcon != null && !string.IsNullOrEmpty(Title) && !string.IsNullOrEmpty(Description))
            {
                // The block is drawn only when icon, title and description are all set; it starts
                // 2 px from the top-left corner.
                float pad = 2;
                float inPad = 6;
                float titleX = pad;
                // Measured from the bottom, so this is screen row 2.
                float titleY = mHeight - pad;

                // Icon
                xDrawImage(g, TitleIcon, titleX, titleY);
                // Text starts to the right of the icon with a 6 px gap.
                titleX += TitleIcon.Width + inPad;

                // Calc size
                SizeF titleSize = g.MeasureString(Title, mTitleFont);
                SizeF descSize = g.MeasureString(Title, mDescriptionFont);

                // Figure out positions
                float titleStartY = titleY;
                // When the two text lines are shorter than the icon, they move down by half the
                // difference so they sit centred beside it.
                if ((TitleIcon != null) && (titleSize.Height + descSize.Height + pad < TitleIcon.Height))
                {
                    titleStartY -= (TitleIcon.Height - titleSize.Height - descSize.Height - pad) / 2;
                }

                // Draw text
                xDrawText(g, Title, mTitleFont, new SolidBrush(ColorTitle), titleX, titleStartY, 0, false);
                xDrawText(g, Description, mDescriptionFont, new SolidBrush(ColorDescription), titleX, titleStartY - titleSize.Height - pad, 0, false);
            }
        }

        /// <summary>
        /// Draws every line, then shows NoDataMessage at the plot centre when no segment was drawn
        /// at all.
        /// </summary>
        private void xDrawDataLines(Graphics g)
        {
            if (mDataLines == null) return;

            int linesDrawn = 0;
            foreach (DataLine line in mDataLines)
            {
                linesDrawn += xDrawDataLine(g, line);
            }

            // Also covers the case of lines that exist but all have fewer than two points.
            if (linesDrawn == 0)
            {
                float width = Math.Max(0, mWidth - BorderWidth - BorderWidth);
                float height = Math.Max(0, mHeight - BorderWidth - BorderWidth);
                xDrawText(g, NoDataMessage, mAxisFont, new SolidBrush(ColorAxisText), BorderWidth + width / 2, BorderWidth + height / 2, 0, true);
            }
        }

        /// <summary>
        /// Draws one box per named line along the top edge, right-aligned, all the same size and
        /// filled with the line's colour. Unnamed lines are skipped in both passes, so count
        /// matches the boxes drawn.
        /// </summary>
        private void xDrawLegends(Graphics g)
        {
            SizeF biggest = new SizeF(0, 0);
            int count = 0;

            // Figure out the biggest size of the boxes
            foreach (DataLine line in mDataLines)
            {
                // The first pass finds the size shared by every box.
                if (line == null || string.IsNullOrEmpty(line.Name)) continue;

                SizeF ourSize = g.MeasureString(line.Name, mLegendFont);
                biggest.Height = Math.Max(ourSize.Height, biggest.Height);
                biggest.Width = Math.Max(ourSize.Width, biggest.Width);
                count++;
            }

            int linesDrawn = 0;
            // Top of every box, LegendInset below the top edge of the bitmap.
            float boxTop = mHeight - LegendInset; // cached
            float boxPadd = 4;
            float boxSizeY = boxPadd * 2 + biggest.Height; // cached
            Brush brush = new SolidBrush(ColorLegendText);
            Brush bBrush1 = new SolidBrush(Color.Black);
            Pen bPen = new Pen(ColorLegendBorder);

            // Draw each legend
            foreach (DataLine line in mDataLines)
            {
                if (line == null || string.IsNullOrEmpty(line.Name)) continue;

                // Calc x pos
                float boxLeft = mWidth - LegendInset - ((count - linesDrawn) * (boxPadd * 2 + biggest.Width)) - ((count - linesDrawn - 1) * boxPadd);
                // Boxes are placed from the right edge. For example, with 3 boxes 58 wide and 4 px
                // gaps, the lefts are mWidth-187, mWidth-125 and mWidth-63.
                float boxSizeX = boxPadd + biggest.Width + boxPadd;

                // Draw
                xDrawBox(g, line.LineColor, bPen, boxLeft, boxTop, boxSizeX, boxSizeY);
                // The black copy sits one pixel right of and below the coloured text, so it shows
                // as a shadow behind it.
                xDrawText(g, line.Name, mLegendFont, bBrush1, boxLeft + boxSizeX / 2, boxTop - boxSizeY / 2, 0, true);
                xDrawText(g, line.Name, mLegendFont, brush, boxLeft + boxSizeX / 2 - 1, boxTop - boxSizeY / 2 + 1, 0, true);

                // Add to amount drawn
                linesDrawn++;
            }
        }

        /// <summary>
        /// Returns the number of segments drawn; a null line or one with fewer than two points
        /// returns 0.
        /// </summary>
        private int xDrawDataLine(Graphics g, DataLine line)
        {
            if (line == null || line.Values.Count < 2) return 0;

            int drawAmount = 0;

            // Draw line that joins them all together
            Pen linePen = new Pen(line.LineColor, line.Width);
            float width = Math.Max(0, mWidth - BorderWidth - BorderWidth);
            float height = Math.Max(0, mHeight - BorderWidth - BorderWidth);
            float axisXRange = mHighX - mLowX;
            float axisYRange = mHighY - mLowY;
            // width and height here are the plot lengths, so the points map into the area inside
            // the border.
            float lastX = (float)xScalePos(width, axisXRange, line.Values[0].X - mLowX);
            float lastY = (float)xScalePos(height, axisYRange, line.Values[0].Y - mLowY);
            for (int i = 1; i < line.Values.Count; i++)
            {
                float curX = (float)xScalePos(width, axisXRange, line.Values[i].X - mLowX);
                float curY = (float)xScalePos(height, axisYRange, line.Values[i].Y - mLowY);

                xDrawLine(g, linePen, lastX, lastY, curX, curY);
                lastX = curX;
                lastY = curY;
                drawAmount++;
            }

            return drawAmount;
        }

        /// <summary>
        /// Maps an offset in axis units to a pixel distance from the left or bottom. For example,
        /// axisLen 320, range 100 and pos 25 give 80 + 80 = 160. A zero range divides by zero.
        /// </summary>
        private float xScalePos(float axisLen, float axisRange, float pos)
        {
            return BorderWidth + axisLen * (pos / axisRange);
        }

        /// <summary>
        /// Inverse of xScalePos for x, returning an offset from the low bound. For example, axisLen
        /// 320, range 100 and a pixel at 160 give 100 * 80 / 320 = 25.
        /// </summary>
        private float xDescalePos(float axisLen, float axisRange, float realX)
        {
            return axisRange * ((realX - BorderWidth) / axisLen);
        }

        // Handlers
        private void Chart_Paint(object sender, PaintEventArgs e)
        {
            // Each paint rebuilds the bitmap at the current client size, so resizing picks up the
            // new layout.
            xDrawAll();
            xRender();
        }

        // Extra drawing methods
        private void xDrawLine(Graphics g, Pen pen, float x1, float y1, float x2, float y2)
        {
            // Both ends are given from the bottom; only y is flipped.
            g.DrawLine(pen, x1, xFlipY(y1), x2,xFlipY(y2));
        }

        /// <summary>
        /// y is the top edge measured from the bottom, and the rectangle extends sizeY downward on
        /// screen. For example, mHeight 400, y 320 and sizeY 240 cover screen rows 80 to 320.
        /// </summary>
        private void xDrawBox(Graphics g, Color bg, Pen border, float x, float y, float sizeX, float sizeY)
        {
            g.FillRectangle(new SolidBrush(bg), x, xFlipY(y), sizeX, sizeY);
            g.DrawRectangle(border, x, xFlipY(y), sizeX, sizeY);
        }

        private void xDrawBox(Graphics g, Color bg, float x, float y, float sizeX, float sizeY)
        {
            g.FillRectangle(new SolidBrush(bg), x, xFlipY(y), sizeX, sizeY);
        }

        private void xDrawFillTriangle(Graphics g, Color bg, float x1, float y1, float x2, float y2, float x3, float y3)
        {
            PointF[] points = new PointF[]{ new PointF(x1, xFlipY(y1)), new PointF(x2, xFlipY(y2)), new PointF(x3, xFlipY(y3)) };
            g.FillPolygon(new SolidBrush(bg), points);
        }

        private void xDrawLineTriangle(Graphics g, Pen pen, float x1, float y1, float x2, float y2, float x3, float y3)
        {
            PointF[] points = new PointF[]{ new PointF(x1, xFlipY(y1)), new PointF(x2, xFlipY(y2)), new PointF(x3, xFlipY(y3)) };
            g.DrawPolygon(pen, points);
        }

        /// <summary>
        /// x and y are the centre. They are moved to the left and top edges (top is y plus half the
        /// size, since y runs upward) before flipping.
        /// </summary>
        private void xDrawDot(Graphics g, Color bg, Pen border, float x, float y, float sizeX, float sizeY)
        {
            // Centralize
            x -= sizeX / 2;
            y += sizeY / 2;

            g.FillEllipse(new SolidBrush(bg), x, xFlipY(y), sizeX, sizeY);
            g.DrawEllipse(border, x, xFlipY(y), sizeX, sizeY);
        }

        /// <summary>
        /// Moves the origin to the flipped point and rotates around it. With centre set, the text
        /// is centred there; otherwise the point is its top-left.
        /// </summary>
        private void xDrawText(Graphics g, string text, Font font, Brush brush, float x, float y, float angle, bool centre)
        {
            g.TranslateTransform(x, xFlipY(y));
            g.RotateTransform(angle);
            if (centre == true)
            {
                SizeF ourSize = g.MeasureString(text, font);
                g.DrawString(text, font, brush, ourSize.Width / -2, ourSize.Height / -2);
            }
            else
            {
                g.DrawString(text, font, brush, 0, 0);
            }

            // Clears the whole transform on g, so any transform set before the call is lost as
            // well.
            g.ResetTransform();
        }

        private void xDrawImage(Graphics g, Image img, float x, float y)
        {
            // y is the image's top edge measured from the bottom; the image is drawn at its own
            // pixel size.
            g.DrawImage(img, x, xFlipY(y), img.Width, img.Height);
        }
        
        // Misc
        private float xFlipY(float y)
        {
            // Turns a distance from the bottom into a screen row of the current bitmap.
            return mHeight - y;
        }

        private bool xIsApproxEqual(float lhs, float rhs)
        {
            // Inclusive tolerance of 0.001 either way.
            if (lhs >= rhs - .001f && lhs <= rhs + .001f) return true;
            return false;
        }

        /// <summary>
        /// Puts the times in order, then clamps both to LOWEST_TIME..HIGHEST_TIME. For example,
        /// paging left from 1900-01-01..1900-01-02 would start in 1899, and the start is clamped to
        /// 1900-01-01.
        /// </summary>
        private void xEnsureStartEndTimeOK(ref DateTime start, ref DateTime end)
        {
            if (start > end)
            {
                DateTime temp = end;
                end = start;
                start = temp;
            }

            if (start < LOWEST_TIME) start = LOWEST_TIME;
            if (start > HIGHEST_TIME) start = HIGHEST_TIME;
            if (end < LOWEST_TIME) end = LOWEST_TIME;
            if (end > HIGHEST_TIME) end = HIGHEST_TIME;
        }

        private void pbChart_MouseLeave(object sender, EventArgs e)
        {
            // The next render shows mChart alone unless a drag is still running.
            mMouseEntered = false;
            xRender();
        }

        private void pbChart_MouseEnter(object sender, EventArgs e)
        {
            // The hover overlay starts at once rather than waiting for the next timer tick.
            mMouseEntered = true;
            xRender();
        }

        private void tmrMouseWatch_Tick(object sender, EventArgs e)
        {
            // Does nothing while the mouse is outside and no drag is running.
            if (mMouseEntered == true || mSelectingRange == true) xRender();
        }

        /// <summary>
        /// Format of the x row in the hover box in time mode.
        /// </summary>
        public const string HORI_TIMEFORMAT_ALL = "dd MMM yyyy HH:mm:ss";
        public const string HORI_TIMEFORMAT_SAMEYEAR = "dd MMM HH:mm:ss";
        public const string HORI_TIMEFORMAT_DIFYEAR = "dd MMM yyyy";
        /// <summary>
        /// components holds the timer, so disposing it stops the ticks.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// The PictureBox fills the control, and the timer is enabled from construction at a 50 ms
        /// interval.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbChart = new System.Windows.Forms.PictureBox();
            this.tmrMouseWatch = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbChart)).BeginInit();
            this.SuspendLayout();
            // 
            // pbChart
            // 
            this.pbChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbChart.Location = new System.Drawing.Point(0, 0);
            this.pbChart.Margin = new System.Windows.Forms.Padding(0);
            this.pbChart.Name = "pbChart";
            this.pbChart.Size = new System.Drawing.Size(707, 436);
            this.pbChart.TabIndex = 0;
            this.pbChart.TabStop = false;
            this.pbChart.MouseLeave += new System.EventHandler(this.pbChart_MouseLeave);
            this.pbChart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbChart_MouseDown);
            this.pbChart.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbChart_MouseUp);
            this.pbChart.MouseEnter += new System.EventHandler(this.pbChart_MouseEnter);
            // 
            // tmrMouseWatch
            // 
            this.tmrMouseWatch.Enabled = true;
            this.tmrMouseWatch.Interval = 50;
            this.tmrMouseWatch.Tick += new System.EventHandler(this.tmrMouseWatch_Tick);
            // 
            // Chart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbChart);
            this.Name = "Chart";
            this.Size = new System.Drawing.Size(707, 436);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Chart_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.pbChart)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Handles only left presses inside the plot's x range. A press on a paging strip raises
        /// the previous or next window at once; anywhere else it starts a drag selection.
        /// </summary>
        private void pbChart_MouseDown(object sender, MouseEventArgs e)
        {
            System.Drawing.Point mouse = pbChart.PointToClient(Control.MousePosition);
            float axisXlen = Math.Max(0, mWidth - BorderWidth);

            // axisXlen here is the right edge of the plot, not its length.
            if (mouse.X < BorderWidth || mouse.X > axisXlen || e.Button != MouseButtons.Left) return;
            // mouse.Y is not flipped here, but the strip test accepts the full height either way.
            if (xMouseIsInLeftButton(mouse.X, mouse.Y) == true)
            {
                if (mXIsTime == true)
                {
                    if (TimesSelected != null)
                    {
                        // Previous window of the same length, ending at the current start; for
                        // example, 10:00..12:00 gives 08:00..10:00.
                        TimeSpan diff = mHighXTime - mLowXTime;
                        DateTime high = mLowXTime;
                        DateTime low = high - diff;
                        xEnsureStartEndTimeOK(ref low, ref high);
                        TimesSelected(low, high);
                    }
                }
                else
                {
                    if (RangeSelected != null)
                    {
                        float diff = mHighX - mLowX;
                        float high = mLowX;
                        // Value mode does no clamping; for example, a range of 10..30 gives
                        // -10..10.
                        float low = high - diff;
                        RangeSelected(low, high);
                    }
                }

                return;
            }
            else if (xMouseIsInRightButton(mouse.X, mouse.Y, axisXlen) == true)
            {
                if (mXIsTime == true)
                {
                    if (TimesSelected != null)
                    {
                        TimeSpan diff = mHighXTime - mLowXTime;
                        DateTime low = mHighXTime;
                        // Next window of the same length, starting at the current end;
                        // 10:00..12:00 gives 12:00..14:00.
                        DateTime high = low + diff;
                        xEnsureStartEndTimeOK(ref low, ref high);
                        TimesSelected(low, high);
                    }
                }
                else
                {
                    if (RangeSelected != null)
                    {
                        float diff = mHighX - mLowX;
                        float low = mHighX;
                        float high = low + diff;
                        RangeSelected(low, high);
                    }
                }

                return;
            }
            else
            {
                // The drag is stored in pixels; MouseUp turns it into axis values.
                mSelectingRange = true;
                mSelectingRangeStartX = mouse.X;
                xRender();
            }
        }

        /// <summary>
        /// A right release asks to zoom out. A left release ends a drag and reports its span. Right
        /// presses never reach MouseDown's logic, so zooming out happens on release only.
        /// </summary>
        private void pbChart_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (mXIsTime == true)
                {
                    if (TimesSelected != null)
                    {
                        // Half the span is added on each side; for example, 10:00..12:00 (7200 s)
                        // gives 09:00..13:00.
                        double diff = mXTimeSecsBetween / 2;
                        DateTime low = mLowXTime.AddSeconds(-1 * diff);
                        DateTime high = mHighXTime.AddSeconds(diff);
                        xEnsureStartEndTimeOK(ref low, ref high);
                        TimesSelected(low, high);
                    }
                }
                else
                {
                    if (RangeSelected != null)
                    {
                        // For example, 10..30 gives diff 10 and the range 0..40.
                        float diff = (mHighX - mLowX) / 2;
                        RangeSelected(mLowX - diff, mHighX + diff);
                    }
                }

                return;
            }
            else if (e.Button == MouseButtons.Left && mSelectingRange == true)
            {
                // The flag is cleared before the size check, so a drag narrower than 3 pixels just
                // ends with nothing raised.
                mSelectingRange = false;
                System.Drawing.Point mouse = pbChart.PointToClient(Control.MousePosition);

                // Get the 2 points
                float startX = mSelectingRangeStartX;
                float endX = mouse.X;
                if (startX > endX)
                {
                    float tempX = endX;
                    endX = startX;
                    startX = tempX;
                }

                // Ignore things that ended up to be too similar
                if (endX - startX < 3) return;

                // Figure out divergence from our 0,0
                float width = Math.Max(0, mWidth - BorderWidth);
                float axisXRange = mHighX - mLowX;
                // Plot length, which is the scale xDescalePos needs; for example, mWidth 480 and
                // BorderWidth 80 give 320.
                float axisXlen = Math.Max(0, mWidth - BorderWidth - BorderWidth);

                // secondX and secondY are the start and end of the drag in axis units; in time
                // mode they are percentages of the span.
                float secondX = mLowX + xDescalePos(axisXlen, axisXRange, startX);
                float secondY = mLowX + xDescalePos(axisXlen, axisXRange, endX);

                if (mXIsTime == true)
                {
                    if (TimesSelected != null)
                    {
                        // A percentage of the span becomes an offset in seconds from the low time;
                        // for example, 25 over 7200 s adds 1800 s.
                        DateTime start = mLowXTime.AddSeconds(mXTimeSecsBetween * (secondX / 100));
                        DateTime end = mLowXTime.AddSeconds(mXTimeSecsBetween * (secondY / 100));
                        xEnsureStartEndTimeOK(ref start, ref end);
                        TimesSelected(start, end);
                    }
                }
                else
                {
                    if (RangeSelected != null) RangeSelected(secondX, secondY);
                }
            }
        }

    }
}
