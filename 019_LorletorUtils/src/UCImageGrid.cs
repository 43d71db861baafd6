/*
 * Shows a list of cells as one bitmap, laid out left to right and wrapped into rows inside a
 * scrolling control, and maps mouse and keyboard input on that bitmap back to cells. RefreshImage
 * gives each cell its position and indices and paints the whole grid; after that, state changes
 * repaint only the cells whose hook methods return true. The selected, targeted and hovering flags
 * live on the cells themselves, and xUpdateSelection applies range selection between an anchor
 * cell and an end cell. Mouse handlers hold the anchor in mMouseDownStartCell from press to
 * release, while keyboard moves use mLastSingleTargetCell as the shift anchor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Lorletor.Utils;
using Lorletor.Utils.Gfx;

namespace Lorletor.Utils
{
    public class UCImageGrid : UserControl
    {
        /// <summary>
        /// Base for grid items: a subclass supplies the bitmap through xCreateImage, and the grid
        /// writes the layout position, indices and state flags onto each instance.
        /// </summary>
        public abstract class Cell
        {
            /// <summary>
            /// X and Y are pixel offsets in the grid bitmap, Index is the position in the loaded
            /// list, and XIndex and YIndex are the column and row; RefreshImage is the only code
            /// here that assigns them.
            /// </summary>
            public int X, Y, Index, XIndex, YIndex;
            /// <summary>
            /// The grid sets these flags, so a subclass can read them in xCreateImage to draw
            /// hover, selection or target state.
            /// </summary>
            public bool MouseHovering, Selected, Targeted;
            private Image mImage;
            /// <summary>
            /// Called lazily by Image and again on every render through CreateImage, so the current
            /// flags are visible to it each time; the previous bitmap is disposed by CreateImage.
            /// </summary>
            protected abstract Image xCreateImage();
            /// <summary>
            /// Built on first access; Size, Width and Height read this property, so asking for a
            /// size can create the bitmap.
            /// </summary>
            public Image Image
            {
                get
                {
                    if (mImage == null)
                    {
                        mImage = xCreateImage();
                    }
                    return mImage;
                }
            }

            public Point Location
            {
                get
                {
                    return new Point(X, Y);
                }
            }

            public Size Size
            {
                get
                {
                    return new Size(this.Image.Width, this.Image.Height);
                }
            }

            public int Width
            {
                get
                {
                    return this.Image.Width;
                }
            }

            public int Height
            {
                get
                {
                    return this.Image.Height;
                }
            }

            // Overrides

            public virtual bool OnSelected()
            {
                // Each hook returns true when the cell must be redrawn; callers collect those
                // cells and pass them to RefreshCells, so returning false means the change is not
                // repainted.
                return false;
            }

            public virtual bool OnUnselected()
            {
                return false;
            }

            public virtual bool OnTargeted()
            {
                return false;
            }

            public virtual bool OnUntargeted()
            {
                return false;
            }

            public virtual bool OnMouseEnter()
            {
                return false;
            }

            public virtual bool OnMouseLeave()
            {
                return false;
            }

            /// <summary>
            /// Called on mouse release for the cell that was pressed; location has already been
            /// passed through xGetRealLocation.
            /// </summary>
            public virtual bool OnMouseKey(Control parent, Point location, MouseButtons button)
            {
                return false;
            }

            /// <summary>
            /// Receives keys the grid does not handle itself, meaning anything other than arrows,
            /// Home, End and Ctrl+A, and only for the current target cell.
            /// </summary>
            public virtual bool OnKey(Control parent, KeyEventArgs e)
            {
                return false;
            }

            /// <summary>
            /// Called after the double-clicked cell has been made the sole selection, or after only
            /// the target moved when the right button was used.
            /// </summary>
            public virtual bool OnDoubleClick(Control parent, Point location, MouseButtons button)
            {
                return false;
            }

            // Cell Implementations

            public class Blank : Cell
            {
                private readonly int mWidth, mHeight;
                private readonly Color mColor;

                public Blank(int width, int height, Color color)
                {
                    mWidth = width;
                    mHeight = height;
                    mColor = color;
                }

                /// <summary>
                /// Each call makes a new bitmap of the fixed size, filled with one colour.
                /// </summary>
                protected override Image xCreateImage()
                {
                    var res = new Bitmap(mWidth, mHeight);
                    using (var g = Graphics.FromImage(res)) {
                        g.Clear(mColor);
                    }
                    return res;
                }
            }

            public class Fixed : Cell
            {
                private readonly Image mImg;

                public Fixed(Image img)
                {
                    mImg = img;
                }

                /// <summary>
                /// Each call copies the source into a new bitmap of the same size through
                /// Drawing.sDrawImage; the source image is not disposed by this class.
                /// </summary>
                protected override Image xCreateImage()
                {
                    var res = new Bitmap(mImg.Width, mImg.Height);
                    using (var g = Graphics.FromImage(res)) {
                        Drawing.sDrawImage(g, mImg);
                    }
                    return res;
                }
            }

            /// <summary>
            /// Disposes the current bitmap before rebuilding it, so a reference taken earlier from
            /// Image can point to a disposed bitmap once the cell has been rendered again.
            /// </summary>
            public void CreateImage()
            {
                if (mImage != null) {
                    mImage.Dispose();
                    mImage = null;
                }
                mImage = xCreateImage();
            }
        }

        /// <summary>
        /// Signature for OnSelectionChange, which is raised after any cell's Selected flag changes,
        /// but not when only the target moves.
        /// </summary>
        public delegate void GridEventHandler(UCImageGrid sender);
        public event GridEventHandler OnSelectionChange;
        /// <summary>
        /// Forwards every mouse move over the picture box, with the picture box's coordinates,
        /// after hover state has been updated.
        /// </summary>
        public event MouseEventHandler OnIGMouseMove;

        // Settings

        public int CellWidth = 50, CellHeight = 50;
        /// <summary>
        /// RefreshImage uses these values to place cells and xGetCellAt uses them to hit-test, so
        /// changing them without calling RefreshImage makes the two disagree.
        /// </summary>
        public int CellGapY = 1, CellGapX = 1;
        /// <summary>
        /// When false, presses, drags and keyboard moves select one cell only; SelectAll and the
        /// Selected setter can still select several.
        /// </summary>
        public bool EnableMultiSelect = true;

        // Regular Private Variables

        private Cell mLastSingleTargetCell, // This is reset to null when the user moves the selection with the
                    mMouseDownStartCell;    // keyboard without holding down shift
                                            // NOTE: However it is NOT reset when clicking on a cell with shift held down
        private Point mMouseDownStartPoint = Point.Empty;
        /// <summary>
        /// mDontRefresh makes RefreshImage return at once while it resizes pbMain; mGridEntered is
        /// true while the control has focus, and only then does the target cell get its Targeted
        /// flag.
        /// </summary>
        private bool mMouseDownLeftButton, // If false, right button. Only valid when we have a mMouseDownStartCell
                     mDontRefresh, mGridEntered;
        /// <summary>
        /// Column count from the last layout; the Up and Down keys move the target by this many
        /// indices.
        /// </summary>
        private int mCellsPerRow;
        /// <summary>
        /// Set by xUpdateSelection whether or not the control has focus; only the cell's Targeted
        /// flag depends on focus.
        /// </summary>
        private Cell mTarget;
        /// <summary>
        /// Display order; RefreshImage numbers the cells by their position in this list.
        /// </summary>
        private List<Cell> mCells = new List<Cell>();
        /// <summary>
        /// Rows from the last layout; xGetCellAt indexes them by row and column.
        /// </summary>
        private List<List<Cell>> mGridCells = new List<List<Cell>>();
        /// <summary>
        /// Kept in step with each cell's Selected flag; the order is the order cells were selected
        /// in, not grid order.
        /// </summary>
        private List<Cell> mSelected = new List<Cell>();

        private IContainer components = null;
        private PictureBox pbMain;

        public Cell[] Selected
        {
            get {
                // Returns a copy, so changing the returned array does not change the selection.
                return mSelected.ToArray();
            }
            set {
                // Matching is by Index, not by reference; a null or empty value clears the
                // selection, and the target stays where it was.
                var ids = new List<int>();
                if (value != null) {
                    foreach (var cell in value) {
                        ids.Add(cell.Index);
                    }
                }
                var updateCells = new List<Cell>();
                var change = false;
                foreach (var cell in mCells) {
                    if (ids.Contains(cell.Index)) {
                        if (!cell.Selected) {
                            cell.Selected = true;
                            mSelected.Add(cell);
                            change = true;
                            if (cell.OnSelected()) {
                                updateCells.Add(cell);
                            }
                        }
                    }
                    else {
                        if (cell.Selected) {
                            cell.Selected = false;
                            mSelected.Remove(cell);
                            change = true;
                            if (cell.OnUnselected()) {
                                updateCells.Add(cell);
                            }
                        }
                    }
                }
                // OnSelectionChange fires whenever a cell's selection changed, even when no hook
                // asked for a redraw.
                if (updateCells.Count > 0) {
                    RefreshCells(updateCells);
                }
                if (change && OnSelectionChange != null) {
                    OnSelectionChange(this);
                }
            }
        }

        public bool GridFocused
        {
            get {
                return mGridEntered;
            }
        }

        public Cell Targeted
        {
            get {
                return mTarget;
            }
            // Moves only the target and leaves the selection alone; with no press in progress the
            // given cell is targeted and null clears the target, but during a press targetStart
            // makes the anchor cell the target.
            set {
                var updateCells = new List<Cell>();
                xUpdateSelection(value, false, updateCells, true);
                if (updateCells.Count > 0) {
                    RefreshCells(updateCells);
                }
            }
        }

        // Regular Functions

        public UCImageGrid()
        {
            InitializeComponent();
            // Lets the control take focus, which is needed for the key handlers and for the Enter
            // and Leave handlers that drive mGridEntered.
            this.TabStop = true;
        }

        public void RefreshImage()
        {
            // Set only while this method resizes pbMain, so a call made during that resize cannot
            // rebuild the layout again.
            if (mDontRefresh) {
                return;
            }

            // Rows are rebuilt below; for an empty list the picture is removed, and the old bitmap
            // is left for the PictureBox rather than disposed.
            mGridCells.Clear();
            if (mCells.Count == 0) {
                pbMain.Image = null;
                return;
            }

            // Draw the picture according to cells

            var fullWidth = Math.Max(Math.Max(this.Width, CellGapX), 1);
            // With Width 260, gaps 1 and cells 50: (260 - 1) / 51 = 5 cells per row, and 12 cells
            // give (12 / 5 + 1) * 51 + 1 = 154 pixels of height.
            var cellsPerRow = Math.Max((fullWidth - CellGapX) / (CellWidth + CellGapX), 1);
            var fullHeight = (mCells.Count / cellsPerRow + 1) * (CellGapY + CellHeight) + CellGapY;
            // If the first pass is taller than the control, the layout is worked out again with
            // the scrollbar width taken off, which can lower cellsPerRow and so add rows.
            if (fullHeight > this.Height) {
                // VerticalScrollbar will reveal. Take its width into account on the next pass.
                fullWidth = Math.Max(Math.Max(this.Width - SystemInformation.VerticalScrollBarWidth, CellGapX), 1);
                cellsPerRow = Math.Max((fullWidth - CellGapX) / (CellWidth + CellGapX), 1);
                fullHeight = (mCells.Count / cellsPerRow + 1) * (CellGapY + CellHeight) + CellGapY;
            }

            // The old bitmap is disposed only after the new one is assigned, so pbMain never holds
            // a disposed image.
            var oldImage = pbMain.Image;
            var imageResult = new Bitmap(fullWidth, fullHeight);
            mCellsPerRow = cellsPerRow;
            try {
                // Fill background
                using (var g = Graphics.FromImage(imageResult)) {
                    g.Clear(this.BackColor);
                    // Draw each cell one at a time across, then down
                    int cellIndex = 0;
                    int curY = CellGapY;

                    while (cellIndex < mCells.Count) {

                        var row = new List<Cell>();
                        int x = CellGapX;
                        // The row.Count == 0 test puts at least one cell in each row even when the
                        // control is narrower than a cell, so the outer loop always moves forward.
                        while ((x + CellWidth + CellGapX <= fullWidth || row.Count == 0) && cellIndex < mCells.Count) {

                            var cell = mCells[cellIndex];

                            cell.X = x;
                            cell.Y = curY;
                            // Indices are reassigned on every layout, so a cell's Index always
                            // matches its position in mCells after a refresh.
                            cell.Index = cellIndex++;
                            cell.XIndex = row.Count;
                            cell.YIndex = mGridCells.Count;

                            xRenderCell(g, cell);
                            row.Add(cell);

                            x += CellWidth + CellGapX;
                        }
                        mGridCells.Add(row);
                        curY += CellHeight + CellGapY;
                    }
                }

            }
            finally {
                pbMain.Image = imageResult;
                mDontRefresh = true;
                try {
                    pbMain.Width = fullWidth;
                    // The picture box is at least as tall as the control, so presses below the
                    // last row still reach pbMain and clear the selection.
                    pbMain.Height = Math.Max(fullHeight, this.Height);
                }
                finally {
                    mDontRefresh = false;
                }
                if (oldImage != null) {
                    oldImage.Dispose();
                }
            }
        }

        public void LoadCells(IEnumerable<Cell> cells)
        {
            // Selection and target are reset before the new cells are added, because the old
            // indices no longer describe the new list.
            mCells.Clear();
            mGridCells.Clear();
            mSelected.Clear();
            mTarget = null;
            mCells.AddRange(cells);
            RefreshImage();
        }

        public void RefreshCell(Cell cell)
        {
            // Without an existing bitmap there is nothing to draw into, so a full layout is done
            // instead.
            if (pbMain.Image == null) {
                RefreshImage();
                return;
            }
            var imgResult = pbMain.Image;
            // The cell is repainted into the current grid bitmap at its stored X and Y, and the
            // same bitmap is then assigned back to pbMain.Image.
            using (var g = Graphics.FromImage(imgResult)) {
                xRenderCell(g, cell);
            }
            pbMain.Image = imgResult;
        }

        public void RefreshCells(IEnumerable<Cell> cells)
        {
            // Same fallback as RefreshCell; otherwise every listed cell rebuilds its bitmap and is
            // drawn into the shared grid bitmap in a single Graphics session.
            if (pbMain.Image == null) {
                RefreshImage();
                return;
            }
            var imgResult = pbMain.Image;
            using (var g = Graphics.FromImage(imgResult)) {
                foreach (var cell in cells) {
                    xRenderCell(g, cell);
                }
            }
            pbMain.Image = imgResult;
        }

        public void RefreshAllCells()
        {
            // Rebuilds and redraws every cell's bitmap but keeps the layout, so it does not pick
            // up width or setting changes.
            RefreshCells(mCells);
        }

        public void ScrollCellIntoView(Cell cell)
        {
            // Only vertical scrolling is handled. With cell.Y 205, height 50, gaps 1, scroll value
            // 0 and control height 230: the span is 204 to 256, the top is visible, and the bottom
            // overflows by 26, so the value becomes 26.
            if (VerticalScroll.Visible) {
                int startPoint = Math.Max(cell.Y - CellGapY, 0);
                int endPoint = cell.Y + cell.Height + CellGapY;

                int visibleStart = VerticalScroll.Value;
                int visibleEnd = VerticalScroll.Value + Height;

                // A cell taller than the view with its gaps is only aligned by its top; scrolling
                // to show its bottom would push its top out again.
                bool tooBig = Height < (cell.Height + CellGapY + CellGapY);

                if (startPoint < visibleStart || startPoint > visibleEnd) { // Top is out of view
                    int val = Math.Max(VerticalScroll.Minimum, startPoint);
                    VerticalScroll.Value = val;
                    VerticalScroll.Value = val; // NOTE: Intentional duplication, sets thumb position properly
                }
                else if (endPoint > visibleEnd && !tooBig) { // Bottom is out of view and the cell fits
                    int val = Math.Min(VerticalScroll.Maximum, VerticalScroll.Value + (endPoint - visibleEnd));
                    VerticalScroll.Value = val;
                    VerticalScroll.Value = val; // NOTE: Intentional duplication, sets thumb position properly
                }
            }
        }

        /// <summary>
        /// With redraw false the old bitmap stays on screen until the next RefreshImage, even
        /// though no cells are left to hit-test.
        /// </summary>
        public void ClearCells(bool redraw)
        {
            mCells.Clear();
            mGridCells.Clear();
            mSelected.Clear();
            mTarget = null;
            if (redraw) {
                RefreshImage();
            }
        }

        public void DisplayTarget()
        {
            if (mTarget != null) {
                ScrollCellIntoView(mTarget);
            }
        }

        // Interface functions

        public void SelectAndTarget(Cell cell) {
            // A single cell is both anchor and end, so it becomes the only selected cell.
            SelectAndTarget(cell, cell);
        }

        public void SelectAndTarget(Cell target, Cell start)
        {
            // A null start, or disabled multi-select, turns a range request into selecting target
            // alone.
            if (start == null || !EnableMultiSelect) {
                start = target;
            }
            var updateCells = new List<Cell>();
            var originalStart = mMouseDownStartCell;
            // Keeping start as mLastSingleTargetCell lets the next shift+arrow or shift+click
            // extend the range from the same anchor.
            mLastSingleTargetCell = start;
            mMouseDownStartCell = start;
            // When start and target differ, targetStart is false, so target gets the target flag
            // while start stays the range's other end.
            xUpdateSelection(target, true, updateCells, target == start);
            // The press anchor is restored, so a call made during a mouse press does not disturb
            // the drag.
            mMouseDownStartCell = originalStart;
            ScrollCellIntoView(target);
            if (updateCells.Count > 0) {
                RefreshCells(updateCells);
            }
        }

        public void SelectAll()
        {
            var updateCells = new List<Cell>();
            var change = false;
            foreach (var cell in mCells) {
                if (!cell.Selected) {
                    cell.Selected = true;
                    mSelected.Add(cell);
                    change = true;
                    if (cell.OnSelected()) {
                        updateCells.Add(cell);
                    }
                }
            }
            if (updateCells.Count > 0) {
                RefreshCells(updateCells);
            }
            if (change && OnSelectionChange != null) {
                OnSelectionChange(this);
            }
        }
        
        public Cell GetCell(int index)
        {
            // A bad index throws from the List indexer instead of returning null.
            return mCells[index];
        }

        // Private helpers

        private void xRenderCell(Graphics g, Cell cell)
        {
            // Rebuilding the cell bitmap first lets the drawn image reflect the cell's current
            // flags.
            cell.CreateImage();
            Drawing.sDrawImage(g, cell.Image, (float)cell.X, (float)cell.Y);
        }

        private Cell xGetCellAt(Point location)
        {
            // Location is in pbMain coordinates; for (120, 60) with gaps 1 and cells 50, row = 59
            // / 51 = 1 and column = 119 / 51 = 2, and a column past the end of a short last row
            // returns null.
            if (!xIsWithinGrid(location)) {
                return null;
            }

            int yIndex = (location.Y - CellGapY) / (CellGapY + CellHeight);
            int xIndex = (location.X - CellGapX) / (CellGapX + CellWidth);
            if (yIndex >= 0 && yIndex < mGridCells.Count) {
                var row = mGridCells[yIndex];
                if (xIndex >= 0 && xIndex < row.Count) {
                    return row[xIndex];
                }
            }
            return null;
        }

        private bool xIsWithinGrid(Point location)
        {
            // Converts with xGetRealLocation and then tests the point against the control's own
            // width and height.
            var realLoc = xGetRealLocation(location);
            return realLoc.X >= 0 && realLoc.X <= this.Width
                && realLoc.Y >= 0 && realLoc.Y <= this.Height;
        }

        /// <summary>
        /// Applies the anchor-to-end range: with modifySelection true, cells inside the range are
        /// selected and all others deselected; with false, only the target moves. targetStart picks
        /// the anchor rather than endCell as the target.
        /// </summary>
        private void xUpdateSelection(Cell endCell, bool modifySelection, List<Cell> updateCells, bool targetStart)
        {
            var change = false;
            
            // 0. Get actual start and end cells

            int start = -1, end = -1, targetVal = -1;
            // A null endCell leaves start, end and targetVal at -1, which matches no index, so
            // every cell is deselected when modifying and the target is cleared.
            if (endCell != null) {
                if (mMouseDownStartCell == null) {
                    int val = endCell.Index;
                    end = val;
                    start = val;
                    targetVal = val;
                }
                else {
                    start = mMouseDownStartCell.Index;
                    end = endCell.Index;
                    targetVal = targetStart ? start : end;
                }
            }
            // Anchor 7 and end 3 become the range 3 to 7; targetVal was fixed before the swap, so
            // it stays 7 when targetStart is true.
            if (end < start) {
                int swap = end;
                end = start;
                start = swap;
            }

            // 1. Refresh all cells according to selection rules

            mTarget = null;
            foreach (var cell in mCells) {

                bool needsUpdate = false;

                if (modifySelection) {
                    // Item is being modified by either a selection range or by single selection

                    if (cell.Index < start || cell.Index > end) {
                        if (cell.Selected) {
                            cell.Selected = false;
                            mSelected.Remove(cell);
                            change = true;
                            // needsUpdate stops a cell whose selection and target hooks both ask
                            // for a redraw from being added to updateCells twice.
                            if (cell.OnUnselected() && !needsUpdate) {
                                updateCells.Add(cell);
                                needsUpdate = true;
                            }
                        }
                    }
                    else {
                        if (!cell.Selected) {
                            cell.Selected = true;
                            mSelected.Add(cell);
                            change = true;
                            if (cell.OnSelected() && !needsUpdate) {
                                updateCells.Add(cell);
                                needsUpdate = true;
                            }
                        }
                    }
                }

                if (cell.Index != targetVal) {
                    if (cell.Targeted) {
                        cell.Targeted = false;
                        if (cell.OnUntargeted() && !needsUpdate) {
                            updateCells.Add(cell);
                            needsUpdate = true;
                        }
                    }
                }
                else {
                    mTarget = cell;
                    // Without focus the cell still becomes mTarget but keeps its flag off;
                    // UCImageGrid_Enter sets the flag later.
                    if (!cell.Targeted && mGridEntered) {
                        cell.Targeted = true;
                        if (cell.OnTargeted() && !needsUpdate) {
                            updateCells.Add(cell);
                            needsUpdate = true;
                        }
                    }
                }
            }

            // Raised only for selection changes; moving the target alone does not raise it.
            if (change && OnSelectionChange != null) {
                OnSelectionChange(this);
            }
        }

        private Point xGetRealLocation(Point pbLocation)
        {
            // Takes '0,0' of the picture box and gives the upper left of the next drawn image, taking scrolling into account
            if (VerticalScroll.Visible) {
                // The scroll value is subtracted so the point is given relative to the visible
                // part of the control.
                return new Point(pbLocation.X, pbLocation.Y - VerticalScroll.Value);
            }
            return pbLocation;
        }

        // Event functions

        private void UCImageGrid_Resize(object sender, EventArgs e)
        {
            // A width change can change the number of cells per row, so the whole layout is
            // rebuilt on every resize.
            RefreshImage();
            if (HorizontalScroll.Visible) {
                PerformLayout(); // Needed to rearrange the horizontal scrollbar
            }
        }

        private void pbMain_MouseDown(object sender, MouseEventArgs e)
        {
            // Taking focus here raises Enter, which sets mGridEntered, so the clicked cell can
            // show as targeted.
            this.Focus();

            mMouseDownLeftButton = (e.Button != MouseButtons.Right);
            bool shiftDown = (Control.ModifierKeys & Keys.Shift) > 0;

            var changes = new List<Cell>();

            var underTheCell = xGetCellAt(e.Location);
            // A press on empty space drops both anchors; a left press also clears the selection,
            // while a right press only clears the target.
            if (underTheCell == null) {
                mLastSingleTargetCell = null;
                mMouseDownStartCell = null;
                mMouseDownStartPoint = Point.Empty;
                xUpdateSelection(null, mMouseDownLeftButton, changes, true);
            }
            else if (shiftDown) {
                // Shift+click extends from the last single target, or from the current target if
                // there is none, to the clicked cell, which becomes the target.
                mMouseDownStartCell = mLastSingleTargetCell != null ? mLastSingleTargetCell : mTarget;
                mMouseDownStartPoint = Point.Empty;
                xUpdateSelection(underTheCell, true, changes, false);
                // The press anchor is cleared straight away, so a shift+click neither drags in
                // MouseMove nor calls OnMouseKey on release.
                mMouseDownStartCell = null;
                mMouseDownStartPoint = Point.Empty;
                mMouseDownLeftButton = false;
            }
            else {
                // A plain press anchors both the drag and later shift moves on this cell and
                // records the press point for MouseUp.
                mLastSingleTargetCell = underTheCell;
                mMouseDownStartCell = underTheCell;
                mMouseDownStartPoint = e.Location;
                // A right press on an already selected cell keeps the current selection and only
                // moves the target; on an unselected cell it selects that cell alone.
                xUpdateSelection(underTheCell, mMouseDownLeftButton || !underTheCell.Selected, changes, true);
            }

            if (changes.Count > 0) {
                RefreshCells(changes);
            }
        }

        private void pbMain_MouseUp(object sender, MouseEventArgs e)
        {
            // Running the move handler first applies the final drag position and hover state
            // before the release is handled.
            pbMain_MouseMove(sender, e);
            var loc = e.Location;
            var underCell = xGetCellAt(loc);

            bool keyDown = mMouseDownStartCell != null && xIsWithinGrid(e.Location);
            // A release on a different cell, or on no cell, is reported to the pressed cell at the
            // press point, so OnMouseKey always gets the cell the press started on.
            if (keyDown && underCell != mMouseDownStartCell) {
                underCell = mMouseDownStartCell;
                loc = mMouseDownStartPoint;
            }
            
            mMouseDownStartCell = null;
            mMouseDownStartPoint = Point.Empty;
            mMouseDownLeftButton = false;
            
            // No hook runs when the release is outside the control or no plain press is in
            // progress, for example after a shift+click.
            if (keyDown && underCell.OnMouseKey(pbMain, xGetRealLocation(loc), e.Button)) {
                RefreshCell(underCell);
            }
        }

        private void pbMain_MouseEnter(object sender, EventArgs e)
        {

        }

        private void pbMain_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the picture box clears hover on every cell and repaints the cells whose
            // OnMouseLeave asks for it.
            var changes = new List<Cell>();
            foreach (var cell in mCells) {
                if (cell.MouseHovering) {
                    cell.MouseHovering = false;
                    if (cell.OnMouseLeave()) {
                        changes.Add(cell);
                    }
                }
            }
            if (changes.Count > 0) {
                RefreshCells(changes);
            }
        }

        private void pbMain_MouseMove(object sender, MouseEventArgs e)
        {
            var cellUnder = xGetCellAt(e.Location);
            var changes = new List<Cell>();
            if (cellUnder == null) {
                foreach (var cell in mCells) {
                    if (cell.MouseHovering) {
                        cell.MouseHovering = false;
                        if (cell.OnMouseLeave()) {
                            changes.Add(cell);
                        }
                    }
                }
            }
            else {
                // A left drag with multi-select extends the selection from the anchor to the cell
                // under the pointer, while the anchor stays targeted; a right drag, or a left drag
                // without multi-select, keeps everything on the pressed cell.
                if (mMouseDownStartCell != null) {
                    if (EnableMultiSelect && mMouseDownLeftButton) {
                        xUpdateSelection(cellUnder, mMouseDownLeftButton, changes, true);
                    }
                    else {
                        xUpdateSelection(mMouseDownStartCell, mMouseDownLeftButton, changes, true);
                    }
                }

                // Hover is removed from other cells before it is set on the new one, so
                // OnMouseLeave always runs before OnMouseEnter.
                foreach (var cell in mCells) {
                    if (cell.MouseHovering && cell != cellUnder) {
                        cell.MouseHovering = false;
                        if (cell.OnMouseLeave()) {
                            changes.Add(cell);
                        }
                    }
                }
                foreach (var cell in mCells) {
                    if (!cell.MouseHovering && cell == cellUnder) {
                        cell.MouseHovering = true;
                        if (cell.OnMouseEnter()) {
                            changes.Add(cell);
                        }
                    }
                }
            }

            if (changes.Count > 0) {
                RefreshCells(changes);
            }

            // Raised even when the pointer is over no cell.
            if (OnIGMouseMove != null) {
                OnIGMouseMove(this, e);
            }
        }

        private void pbMain_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var cellUnder = xGetCellAt(e.Location);
            if (cellUnder == null) {
                return;
            }

            var changes = new List<Cell>();
            // A left double-click makes the cell the only selection, while a right double-click
            // only targets it; the cell's own hook runs afterwards.
            xUpdateSelection(cellUnder, e.Button != MouseButtons.Right, changes, true);
            if (cellUnder.OnDoubleClick(pbMain, xGetRealLocation(e.Location), e.Button)) {
                changes.Add(cellUnder);
            }
            if (changes.Count > 0) {
                RefreshCells(changes);
            }

        }

        private void UCImageGrid_KeyDown(object sender, KeyEventArgs e)
        {
            var targetCell = Targeted;

            bool shiftDown = (e.Modifiers & Keys.Shift) > 0;
            
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) {

                // Without shift the keyboard anchor is dropped, so SelectAndTarget gets a null
                // start and selects the new cell alone.
                if (!shiftDown) {
                    mLastSingleTargetCell = null;
                }

                // With no target, any arrow key selects the first cell.
                if (targetCell == null) {
                    if (mCells.Count > 0) {
                        SelectAndTarget(mCells[0], mLastSingleTargetCell);
                    }
                    return;
                }

                int newIndex = -1;
                switch (e.KeyCode) {
                    case Keys.Left:  newIndex = targetCell.Index - 1;
                        break;
                    case Keys.Right: newIndex = targetCell.Index + 1;
                        break;
                    // Indices run in reading order: with 5 per row, Up from index 7 goes to 2;
                    // from index 3 it gives -2, which the range check below ignores. Left and
                    // Right wrap across row ends.
                    case Keys.Up:    newIndex = targetCell.Index - mCellsPerRow;
                        break;
                    case Keys.Down:  newIndex = targetCell.Index + mCellsPerRow;
                        break;
                }
                if (newIndex >= 0 && newIndex < mCells.Count) {
                    SelectAndTarget(mCells[newIndex], mLastSingleTargetCell);
                }
            }
            else if (e.KeyCode == Keys.Home) {
                if (!shiftDown) {
                    mLastSingleTargetCell = null;
                }
                if (mCells.Count > 0) {
                    SelectAndTarget(mCells[0], mLastSingleTargetCell);
                }
            }
            else if (e.KeyCode == Keys.End) {
                if (!shiftDown) {
                    mLastSingleTargetCell = null;
                }
                if (mCells.Count > 0) {
                    SelectAndTarget(mCells[mCells.Count - 1], mLastSingleTargetCell);
                }
            }
            else if (e.KeyCode == Keys.A && e.Control) {
                SelectAll();
            }
            else if (targetCell != null) {
                // Keys not handled above go to the target cell; no redraw follows here.
                targetCell.OnKey(this, e);
            }
        }

        private void UCImageGrid_Enter(object sender, EventArgs e)
        {
            // Restores the Targeted flag that xUpdateSelection could not set while the control had
            // no focus; this sets the flag directly and does not call OnTargeted.
            mGridEntered = true;

            // Put the target cell back into Target state and redraw
            if (mTarget != null) {
                mTarget.Targeted = true;
                RefreshCell(mTarget);
            }
        }

        private void UCImageGrid_Leave(object sender, EventArgs e)
        {
            // Clears the flag directly, without OnUntargeted, while mTarget itself is kept so
            // focus can come back to the same cell.
            mGridEntered = false;

            // Put the target cell into NOT-Target state and redraw
            if (mTarget != null) {
                mTarget.Targeted = false;
                RefreshCell(mTarget);
            }
        }

        private void UCImageGrid_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Marking keys as input keys sends arrows and similar keys to KeyDown instead of
            // moving focus; Tab, Alt combinations and Ctrl combinations other than Ctrl+A keep
            // their default handling.
            if (e.KeyCode == Keys.Tab || e.Alt) {
                return;
            }
            if (e.Control && e.KeyCode != Keys.A) {
                return;
            }
            e.IsInputKey = true;
        }

        // Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Puts a single PictureBox inside the control, takes its layout from resources, and wires
        /// its mouse events along with this control's key, focus and resize events.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(UCImageGrid));
            this.pbMain = new PictureBox();
            ((ISupportInitialize)this.pbMain).BeginInit();
            this.SuspendLayout();
            // 
            // pbMain
            // 
            resources.ApplyResources(this.pbMain, "pbMain");
            this.pbMain.Name = "pbMain";
            this.pbMain.TabStop = false;
            this.pbMain.MouseLeave += new EventHandler(this.pbMain_MouseLeave);
            this.pbMain.MouseMove += new MouseEventHandler(this.pbMain_MouseMove);
            this.pbMain.MouseDoubleClick += new MouseEventHandler(this.pbMain_MouseDoubleClick);
            this.pbMain.MouseDown += new MouseEventHandler(this.pbMain_MouseDown);
            this.pbMain.MouseUp += new MouseEventHandler(this.pbMain_MouseUp);
            this.pbMain.MouseEnter += new EventHandler(this.pbMain_MouseEnter);
            // 
            // UCImageGrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pbMain);
            this.Name = "UCImageGrid";
            this.PreviewKeyDown += new PreviewKeyDownEventHandler(this.UCImageGrid_PreviewKeyDown);
            this.Leave += new EventHandler(this.UCImageGrid_Leave);
            this.Resize += new EventHandler(this.UCImageGrid_Resize);
            this.Enter += new EventHandler(this.UCImageGrid_Enter);
            this.KeyDown += new KeyEventHandler(this.UCImageGrid_KeyDown);
            ((ISupportInitialize)this.pbMain).EndInit();
            this.ResumeLayout(false);
        }
    }
}
