/*
 * Stacks dockable props panels vertically in one grid column, and collapses that column to a
 * narrow strip or expands it again with an animation. Init must run first with the owning column,
 * because the min width, the max width and every animation act on it; until then xAnimate returns
 * at once. Each panel gets a star row in gProps, and that row's Tag holds the panel, or the
 * GridSplitter placed between two panels. Lookup, removal, renumbering and layout export all find
 * panels through that Tag. Two flags drive collapsing: mIsExpanded is the requested state and
 * mIsAnimatingToExpanded is the state last animated to, and xAnimate compares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Lorletor.WPF.DockProps
{
    public partial class UCDockSide : UserControl, IHostDockProps
    {
        public bool IsLeftSide
        {
            get { return mIsLeftSide; }
            // Only the gradient direction and the button icon change here; the column is not
            // resized.
            set { mIsLeftSide = value; xUpdateStatus(); }
        }

        public bool IsExpanded
        {
            get { return mIsExpanded; }
            // No animation starts here; a later xAnimate call compares mIsAnimatingToExpanded
            // against this new value.
            set { mIsExpanded = value; xUpdateStatus(); }
        }

        public double ExpandedWidth
        {
            get { return mExpandedWidth; }
            set { mExpandedWidth = value; }
        }
        

        public IDockMain Main { get; set; }
        public bool IsMouseEntered { get; set; }

        public IEnumerable<string> PropIDs
        {
            get
            {
                // Splitter rows carry a GridSplitter in Tag and are skipped, so only panel IDs
                // come out, top to bottom.
                return from RowDefinition rd in gProps.RowDefinitions
                       where rd.Tag is IDockProps
                       select (rd.Tag as IDockProps).ID;
            }
        }
        

        // MEMBERS
        private bool mIsLeftSide = true;
        private bool mIsExpanded = true;
        /// <summary>
        /// State the column was last animated toward; xAnimate acts only when this differs from
        /// mIsExpanded, so a repeated request for the same state does nothing.
        /// </summary>
        private bool mIsAnimatingToExpanded = true;
        /// <summary>
        /// Width to restore on expand, taken from the column in Init and refreshed on size changes
        /// while expanded.
        /// </summary>
        private double mExpandedWidth;
        private readonly ImageSource mGoRightImage, mGoLeftImage;
        private UCDockPlaceMark mPlaceMark;
        private ColumnDefinition mColDef;

        //const
        public const double HIDECLOSE_SECS = 0.25;
        /// <summary>
        /// Collapsed column width, also set as the column's MinWidth in Init.
        /// </summary>
        public const double CLOSED_WIDTH = 28;
        /// <summary>
        /// MaxWidth applied when expanding starts; a finished collapse locks MaxWidth down to
        /// MinWidth.
        /// </summary>
        public const double MAX_OPEN_WIDTH = 800;


        public UCDockSide()
        {
            InitializeComponent();

            gMain.RowDefinitions.Clear();
            // The left button's initial image serves as the go-right arrow and the right button's
            // as the go-left arrow, so xUpdateStatus can swap them between buttons.
            mGoRightImage = iHideShowLeft.Source;
            mGoLeftImage = iHideShowRight.Source;
            xUpdateStatus();
        }

        public void Init(IDockMain main, ColumnDefinition colDef)
        {
            Main = main;
            mColDef = colDef;
            if (mColDef != null)
            {
                // The column's current Width.Value becomes the width to restore on expand.
                mExpandedWidth = mColDef.Width.Value;
                mColDef.MinWidth = CLOSED_WIDTH;
            }
        }

        public void ClearProps()
        {
            gProps.RowDefinitions.Clear();
            gProps.Children.Clear();
        }

        public void AddProps(IDockProps props, double widthRatio)
        {
            // Throws InvalidCastException if props is not a FrameworkElement.
            var el = (FrameworkElement)props;
            // Margin, alignment and fixed size are reset so the element fills its row; any Width
            // or Height set before the call is discarded.
            el.Margin = new Thickness(0);
            el.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            el.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            el.Width = double.NaN;
            el.Height = double.NaN;

            // From the second panel on, an Auto row holding a 6-pixel splitter goes in first, so
            // three panels occupy rows P,S,P,S,P.
            if (gProps.Children.Count > 0)
            {
                var gMid = new System.Windows.Controls.GridSplitter()
                {
                    ResizeDirection = GridResizeDirection.Rows,
                    Height = 6,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                    Background = new LinearGradientBrush(new GradientStopCollection(new GradientStop[] {
                                                                                                      new GradientStop(Colors.Transparent, 0.2),
                                                                                                      new GradientStop(Colors.White, 0.2),
                                                                                                      new GradientStop(Colors.White, 0.3),
                                                                                                      new GradientStop(Colors.Black, 0.8),
                                                                                                      new GradientStop(Colors.Transparent, 0.8), 
                                                                                                     }),
                                                        new Point(0, 0),
                                                        new Point(0, 1))
                };

                gProps.RowDefinitions.Add(new RowDefinition()
                    {
                        Height = System.Windows.GridLength.Auto,
                        Tag = gMid
                    });
                Grid.SetRow(gMid, gProps.RowDefinitions.Count - 1);

                gProps.Children.Add(gMid);
            }


            // widthRatio is a star weight: ratios 1 and 3 give the two panels a quarter and three
            // quarters of the height left after the splitter rows.
            gProps.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(widthRatio, GridUnitType.Star),
                Tag = el
            });
            Grid.SetRow(el, gProps.RowDefinitions.Count - 1);

            gProps.Children.Add(el);

            // Main is passed on as it stands, so it is null if Init has not run yet.
            props.Host = this;
            props.Main = Main;
        }

        public void AddProps(IDockProps props)
        {
            AddProps(props, 1);
            // Every panel row is reset to 1*, so adding a panel evens out all heights, not just
            // the new one.
            xResizeRows();
        }

        public void RemoveProps(IDockProps props)
        {
            // Rows and controls are only collected during the scan and are removed afterwards,
            // which keeps the indexes into the rows snapshot valid.
            var removeRows = new List<RowDefinition>();
            var removeControls = new List<UIElement>();

            var rows = gProps.RowDefinitions.OfType<RowDefinition>().ToArray();
            for (int i = 0; i < rows.Length; i++)
            {
                var rd = rows[i];
                var dockProps = rd.Tag as IDockProps;
                if (dockProps != null && dockProps == props)
                {
                    props.Host = null;
                    removeControls.Add(props as UIElement);
                    removeRows.Add(rd);

                    // A non-first panel takes the splitter above it along with it.
                    if (i > 0 && rows[i - 1].Tag is GridSplitter)
                    {
                        removeRows.Add(rows[i - 1]);
                        removeControls.Add(rows[i - 1].Tag as UIElement);
                    }
                    // A first panel takes the splitter below instead, so the next panel becomes
                    // first with no leading splitter; for rows P,S,Q (length 3) the check is 1 <
                    // 2.
                    if (i == 0 && i + 1 < rows.Length - 1 && rows[i + 1].Tag is GridSplitter)
                    {
                        removeRows.Add(rows[i + 1]);
                        removeControls.Add(rows[i + 1].Tag as UIElement);
                    }
                }
            }

            foreach (var ctrl in removeControls)
                gProps.Children.Remove(ctrl);

            foreach (var rd in removeRows)
                gProps.RowDefinitions.Remove(rd);

            // Grid.Row is an attached index, so every remaining element is renumbered to its row's
            // new position after removal.
            int row = 0;
            foreach (var rd in gProps.RowDefinitions)
            {
                var el = rd.Tag as FrameworkElement;
                if (el != null)
                    Grid.SetRow(el, row);

                row++;
            }

            xResizeRows();
        }


        public void MouseEntered()
        {
            IsMouseEntered = true;
            // While a panel is being dragged, hovering over a collapsed side opens it with the
            // 0.25 s animation.
            if (Main.IsDraggingProps && !mIsExpanded)
            {
                mIsExpanded = true;
                xAnimate(HIDECLOSE_SECS);
            }
        }

        public void MouseLeft()
        {
            IsMouseEntered = false;
        }



        public void AddMarker(double height)
        {
            // Only one marker exists at a time; further calls are ignored until RemoveMarker.
            if (mPlaceMark == null)
            {
                mPlaceMark = new UCDockPlaceMark();
                mPlaceMark.Height = height;

                AddProps(mPlaceMark);
            }

        }

        public void RemoveMarker()
        {
            if (mPlaceMark != null)
            {
                RemoveProps(mPlaceMark);
                mPlaceMark = null;
            }
        }

        public IEnumerable<XML.DockSettings.Prop> GetLayoutSettings()
        {
            // Lazily yields, for each panel row in display order, its ID, its star weight as
            // WidthRatio and its Locked flag.
            foreach (var rd in gProps.RowDefinitions.Where(r => r.Tag is IDockProps))
            {
                var dockProps = rd.Tag as IDockProps;
                yield return new XML.DockSettings.Prop() { ID = dockProps.ID, WidthRatio = rd.Height.Value, 
                                                           Locked = dockProps.Locked};
            }
        }


        public void SetExpanded(bool show, bool animate)
        {
            mIsExpanded = show;
            // Setting the animation flag to the opposite state makes xAnimate's guard pass. For
            // example, SetExpanded(false, true) sets the flag to true, xAnimate flips it to false
            // and the column shrinks to 28 over 0.25 s.
            mIsAnimatingToExpanded = !mIsExpanded;

            xAnimate(animate? HIDECLOSE_SECS : 0);

        }

        public void SetWidth(double width)
        {
            // The guard in xAnimate still applies: if the column is already expanded or expanding,
            // this call changes nothing.
            mIsExpanded = true;
            xAnimate(width, 0);
        }


        // PRIVATE

        private void xResizeRows()
        {
            foreach (var rd in gProps.RowDefinitions.Where(r => r.Tag is IDockProps))
            {
                // Every panel row gets the same 1* height; splitter rows stay Auto.
                rd.Height = new GridLength(1, GridUnitType.Star);
            }
        }


        private void xUpdateStatus()
        {
            var bkg = gMain.Background as LinearGradientBrush;
            // Without a gradient background the buttons and icons are left as they are too.
            if (bkg == null)
                return;

            // On the left side the right-edge button is shown, with a left arrow to hide while
            // expanded and a right arrow to show while collapsed; the right side mirrors this with
            // the left button.
            if (mIsLeftSide)
            {
                bkg.StartPoint = new Point(1, 0);
                bkg.EndPoint = new Point(0, 0);
                btHideShowLeft.Visibility = System.Windows.Visibility.Hidden;
                btHideShowRight.Visibility = System.Windows.Visibility.Visible;
                if (mIsExpanded)
                {
                    iHideShowRight.Source = mGoLeftImage;
                    iHideShowRight.ToolTip = Properties.Resources.Hide;
                }
                else
                {
                    iHideShowRight.Source = mGoRightImage;
                    iHideShowRight.ToolTip = Properties.Resources.Show;
                }
            }
            else
            {
                bkg.StartPoint = new Point(0, 0);
                bkg.EndPoint = new Point(1, 0);
                btHideShowLeft.Visibility = System.Windows.Visibility.Visible;
                btHideShowRight.Visibility = System.Windows.Visibility.Hidden;

                if (mIsExpanded)
                {
                    iHideShowLeft.Source = mGoRightImage;
                    iHideShowLeft.ToolTip = Properties.Resources.Hide;
                }
                else
                {
                    iHideShowLeft.Source = mGoLeftImage;
                    iHideShowLeft.ToolTip = Properties.Resources.Show;
                }
            }

        }


        private void xAnimate(double timeSecs)
        {
            xAnimate(mExpandedWidth, timeSecs);
        }
        private void xAnimate(double expandedWidth, double timeSecs)
        {
            // Returns when the requested state is already the animation target, or when Init
            // supplied no column.
            if (mIsAnimatingToExpanded == mIsExpanded || mColDef == null)
                return;

            mIsAnimatingToExpanded = !mIsAnimatingToExpanded;
            if (mIsAnimatingToExpanded)
            {
                // Animates in pixels from the column's current width to the target width, easing
                // out.
                var ani = new GridLengthAnimation(GridUnitType.Pixel, mColDef.Width.Value, expandedWidth,
                                                  new Duration(System.TimeSpan.FromSeconds(timeSecs)))
                {
                    EasingFunction = new System.Windows.Media.Animation.QuadraticEase()
                    {
                        EasingMode = System.Windows.Media.Animation.EasingMode.EaseOut
                    }
                };
                // When the animation completes, its final value is written as the local width and
                // the animation is removed, so the splitter can resize the column again.
                ani.Completed += (sender, e) =>
                    {
                        mColDef.Width = ani.To;
                        mColDef.BeginAnimation(ColumnDefinition.WidthProperty, null);
                    };

                // MaxWidth is raised before the animation starts; otherwise the width stays capped
                // at the collapsed value.
                mColDef.MaxWidth = MAX_OPEN_WIDTH;
                mColDef.BeginAnimation(ColumnDefinition.WidthProperty, ani);

                // Panels fade in over the same duration.
                var opaAni = new System.Windows.Media.Animation.DoubleAnimation(1, new Duration(TimeSpan.FromSeconds(timeSecs)));
                gProps.BeginAnimation(UIElement.OpacityProperty, opaAni);
            }
            else
            {
                // The collapse always ends at CLOSED_WIDTH, whatever width the column had.
                var ani = new GridLengthAnimation(GridUnitType.Pixel, mColDef.Width.Value, CLOSED_WIDTH,
                                                  new Duration(System.TimeSpan.FromSeconds(timeSecs)))
                {
                    EasingFunction = new System.Windows.Media.Animation.QuadraticEase()
                    {
                        EasingMode = System.Windows.Media.Animation.EasingMode.EaseOut
                    }
                };
                ani.Completed += (sender, e) =>
                {
                    mColDef.Width = ani.To;
                    mColDef.BeginAnimation(ColumnDefinition.WidthProperty, null);
                    // Locking MaxWidth to MinWidth keeps the collapsed column from being dragged
                    // wider.
                    mColDef.MaxWidth = mColDef.MinWidth;
                };

                // SnapshotAndReplace starts from the current animated width, so hiding in the
                // middle of a show continues from wherever the column is.
                mColDef.BeginAnimation(ColumnDefinition.WidthProperty, ani, System.Windows.Media.Animation.HandoffBehavior.SnapshotAndReplace);

                var opaAni = new System.Windows.Media.Animation.DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(timeSecs)));
                gProps.BeginAnimation(UIElement.OpacityProperty, opaAni);
            }

            // Panels stop taking input as soon as a collapse starts, and take it again once an
            // expand starts.
            gProps.IsEnabled = mIsAnimatingToExpanded;
            xUpdateStatus();
        }

        //EVENTS

        private void btHideShow_Click(object sender, RoutedEventArgs e)
        {
            mIsExpanded = !mIsExpanded;
            // The click toggles the requested state and animates over HIDECLOSE_SECS.
            xAnimate(HIDECLOSE_SECS);
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The width is remembered only while expanded or expanding, so the shrink to 28 during
            // a collapse does not overwrite the width to restore.
            if (mIsAnimatingToExpanded && mColDef != null)
                mExpandedWidth = mColDef.Width.Value;
        }
    }
}
