/*
 * A WPF editing control that shows one bitmap and lets the user rotate, crop, desaturate, remove
 * the background and soften edges, with zoom and a bounded undo/redo history. LoadImage installs
 * the image and resets the history. Each filter button builds pixel filters and passes them to
 * xApplyFilters. That method runs them inside a progress task and hands the resulting bitmap to
 * xEditImage, which records it in mChanges. Every displayed image goes through xSetImage, which
 * sizes the Image element and raises OnImageChanged. Zoom is one shared ScaleTransform, mScale,
 * changed through ZoomScale.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lorletor.Utils;
using Lorletor.WPF.Annotations;
using Lorletor.WPF.Tasks;

namespace Lorletor.WPF.Gfx
{
    public partial class UCImageEdit : INotifyPropertyChanged
    {
        /// <summary>
        /// The history holds at most this many earlier states plus the current one, so five images
        /// in all; xEditImage enforces the limit.
        /// </summary>
        public const int MAX_UNDO_HISTORY = 4;

        /// <summary>
        /// This assembly is where every icon and background resource below is read from.
        /// </summary>
        public static readonly Assembly ASS = Assembly.GetAssembly(typeof (UCImageEdit));

        public static readonly ScalingImageUri EDITING_ICON =
            ScalingImageUri.sCreateResourceImage(ASS, "paintbrush", 128);

        /// <summary>
        /// Binds two-way by default, so a host can bind to the dirty flag and clear it after
        /// saving. Only edits and IndicateHasChanged set it, and undo or redo never clears it.
        /// </summary>
        public static readonly DependencyProperty HasChangesProperty = DependencyProperty.RegisterAttached(
            "HasChanges", typeof (bool), typeof (UCImageEdit),
            new FrameworkPropertyMetadata {BindsTwoWayByDefault = true});

        public static readonly DependencyProperty ZoomTextProperty = DependencyProperty.RegisterAttached(
            "ZoomText", typeof (string), typeof (UCImageEdit),
            new FrameworkPropertyMetadata {BindsTwoWayByDefault = false});

        public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.RegisterAttached(
            "ImageWidth", typeof (double), typeof (UCImageEdit),
            new FrameworkPropertyMetadata {BindsTwoWayByDefault = false});

        public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.RegisterAttached(
            "ImageHeight", typeof (double), typeof (UCImageEdit),
            new FrameworkPropertyMetadata {BindsTwoWayByDefault = false});

        /// <summary>
        /// The undo/redo stack of whole bitmaps, with mChangeIndex pointing at the one currently
        /// shown.
        /// </summary>
        private readonly List<BitmapSource> mChanges = new List<BitmapSource>();
        /// <summary>
        /// The one transform that ZoomScale changes in place. ZoomTransform starts out as this same
        /// instance.
        /// </summary>
        private readonly ScaleTransform mScale;
        /// <summary>
        /// This threshold is remembered between uses of the remove-background dialog, which limits
        /// it to 0 to 100.
        /// </summary>
        private double mBackgroundRemoveThreshold = 5;
        private int mChangeIndex;

        private BitmapSource mEditImage;
        private ILoadImages mImageLoader;
        /// <summary>
        /// This blur magnitude is remembered between uses of the soften dialog, which limits it to
        /// 1 to 100.
        /// </summary>
        private int mSoftenMag = 2;
        private Transform mZoomTransform;
        /// <summary>
        /// ZoomScale uses this only to detect changes, while its getter reads mScale.ScaleX. It
        /// starts at 0, so the first assignment of 1 is still applied.
        /// </summary>
        private double mZoomScale;

        public UCImageEdit()
        {
            InitializeComponent();
            ibImageBackground.ImageSource = BitmapImageEx.sLoadIntoMemory(UriEx.sToResource(ASS, "chequered32.png"), true);
            ucAntiClockwise.Image = BitmapImageEx.sLoadIntoMemory(UriEx.sToResource(ASS, "rotateanticlockwise128.png"),
                true);
            ucClockwise.Image = BitmapImageEx.sLoadIntoMemory(UriEx.sToResource(ASS, "rotateclockwise128.png"), true);
            ucCrop.Image = BitmapImageEx.sLoadIntoMemory(UriEx.sToResource(ASS, "crop128.png"), true);
            ucDeSat.Image = BitmapImageEx.sLoadIntoMemory(UriEx.sToResource(ASS, "desat128.png"), true);
            ucRemoveBackground.Image = BitmapImageEx.sLoadIntoMemory(UriEx.sToResource(ASS, "removebackground128.png"),
                true);
            ucSoftenEdges.Image = BitmapImageEx.sLoadIntoMemory(UriEx.sToResource(ASS, "blurredwaves128.png"), true);
            ucZoomIn.Image = BitmapImageEx.sLoadIntoMemory(UriEx.sToResource(ASS, "zoomin128.png"), true);
            ucZoomOut.Image = BitmapImageEx.sLoadIntoMemory(UriEx.sToResource(ASS, "zoomout128.png"), true);
            ucZoomReset.Image = BitmapImageEx.sLoadIntoMemory(UriEx.sToResource(ASS, "zoomreset128.png"), true);
            ucZoomFit.Image = BitmapImageEx.sLoadIntoMemory(UriEx.sToResource(ASS, "zoomfit128.png"), true);
            ucUndo.Image = BitmapImageEx.sLoadIntoMemory(UriEx.sToResource(ASS, "undo128.png"), true);
            ucRedo.Image = BitmapImageEx.sLoadIntoMemory(UriEx.sToResource(ASS, "redo128.png"), true);
            // Sharing the instance means that ZoomScale changing ScaleX is seen through
            // ZoomTransform without replacing the transform.
            ZoomTransform = mScale = new ScaleTransform(1, 1);
            // The XAML bindings resolve against this control's own properties.
            DataContext = this;
        }

        public bool HasChanges
        {
            get { return (bool) GetValue(HasChangesProperty); }
            set { SetValue(HasChangesProperty, value); }
        }

        public Transform ZoomTransform
        {
            get { return mZoomTransform; }
            set
            {
                if (Equals(value, mZoomTransform))
                    return;
                mZoomTransform = value;
                OnPropertyChanged("ZoomTransform");
            }
        }

        public double ZoomScale
        {
            get { return mScale.ScaleX; }
            set
            {
                // Snapping near-1 results to exactly 1 lets zooming in and then out return to a
                // clean 100% despite floating-point drift.
                if(DoubleEx.sEqualsInAcc(value, 1))
                {
                    value = 1;
                }
                // This compares against mZoomScale, not the getter, so a repeated value raises no
                // notification and does not reformat the text.
                if (value.Equals(mZoomScale))
                    return;
                mZoomScale = value;
                mScale.ScaleY = mScale.ScaleX = value;
                OnPropertyChanged("ZoomScale");
                // For example, a scale of 1.25 gives "125.0", formatted into the ZoomLevel
                // resource string.
                ZoomText = string.Format(Properties.Resources.ZoomLevel, (ZoomScale*100).ToString("F1"));
            }
        }

        public string ZoomText
        {
            get { return (string) GetValue(ZoomTextProperty); }
            set { SetValue(ZoomTextProperty, value); }
        }

        public double ImageWidth
        {
            get { return (double) GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }
        public double ImageHeight
        {
            get { return (double) GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        /// <summary>
        /// Raised by xSetImage on every swap of the shown image: load, edit, undo and redo.
        /// </summary>
        public event EventHandler OnImageChanged;

        /// <summary>
        /// The image is set before the fit is calculated, because xCalcZoomFit reads mEditImage.
        /// The history is then reset to just this image at index 0, which disables both undo and
        /// redo.
        /// </summary>
        public void LoadImage(ILoadImages imageLoader, BitmapSource image)
        {
            mImageLoader = imageLoader;
            xSetImage(image);
            
            mChanges.Clear();
            mChanges.Add(image);
            mChangeIndex = 0;
            HasChanges = false;
            xDetermineUndoRedo();

            // The view is fitted only when the image is larger than the viewport; smaller images
            // keep the current zoom.
            if (xCalcZoomFit() < 1)
            {
                ucButton_ZoomFit(null, null);
            }
        }

        /// <summary>
        /// This writes whichever history entry is currently shown, so after an undo it saves the
        /// earlier state.
        /// </summary>
        public void SaveImage(string path)
        {
            DrawingWPF.SaveImage(mEditImage, path);
        }

        /// <summary>
        /// Marks the control as dirty without adding a history entry.
        /// </summary>
        public void IndicateHasChanged()
        {
            HasChanges = true;
        }

        /// <summary>
        /// The fit check is repeated here because before layout svRender has no size. In that case
        /// xCalcZoomFit returns 1 and no fit happens during LoadImage.
        /// </summary>
        private void UCImageEdit_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (xCalcZoomFit() < 1)
            {
                ucButton_ZoomFit(null, null);
            }
            gRender.Focus();
        }

        private void ucButton_RotateAnticlockwise(object sender, RoutedEventArgs e)
        {
            if(mEditImage==null)
                return;
            // Rotations go through the same filter path as the other edits, so each one becomes a
            // single undo step.
            xApplyFilters(new PixelsFilterRotate90(false));
            gRender.Focus();
        }

        private void ucButton_RotateClockwise(object sender, RoutedEventArgs e)
        {
            if (mEditImage == null)
                return;
            xApplyFilters(new PixelsFilterRotate90(true));
            gRender.Focus();
        }

        private void ucButton_Crop(object sender, RoutedEventArgs e)
        {
            // Cropping needs both an image and a polygon traced in ucTrace; otherwise nothing
            // happens.
            if (mEditImage == null ||
                !ucTrace.HasPolygon)
                return;
            var crop = new PixelsFilterCrop(ucTrace.GetPolygonOrigTopLeft(), 2);
            // The edge blend is given the crop filter and runs in the same xApplyFilters call, so
            // crop and blend together produce one image and one undo step.
            var fill = new PixelsFilterBlendEdge(crop){OnlyIfPriorHadChange = true};
            xApplyFilters(crop, fill);
            // The traced polygon is cleared once it has been used for the crop.
            ucTrace.Reset();
            gRender.Focus();
        }

        private void ucButton_DeSat(object sender, RoutedEventArgs e)
        {
            if (mEditImage == null)
                return;
            xApplyFilters(new PixelsFilterDeSat());
            gRender.Focus();
        }

        private void ucButton_RemoveBackground(object sender, RoutedEventArgs e)
        {
            if (mEditImage == null)
                return;
            // The dialog is prefilled with the last threshold. Cancelling leaves both the image
            // and the stored threshold unchanged.
            var dlg = new DlgGetDouble(Properties.Resources.RemoveBackground, Properties.Resources.DetectionThreshold,
                Properties.Resources.DetectionThresholdMsg, mBackgroundRemoveThreshold, 0, 100, 1);
            if (dlg.ShowDialog(this.FindParentWindow()) != true)
                return;
            mBackgroundRemoveThreshold = dlg.Selected;
            var fitler = new PixelsFilterRemoveBackground(mBackgroundRemoveThreshold);
            // As with crop, the blend is chained to the background filter and the pair forms one
            // history entry.
            var fill = new PixelsFilterBlendEdge(fitler){OnlyIfPriorHadChange = true};
            xApplyFilters(fitler, fill);
            gRender.Focus();
        }

        private void ucButton_SoftenEdges(object sender, RoutedEventArgs e)
        {
            if (mEditImage == null)
                return;
            var dlg = new DlgGetInt(Properties.Resources.SoftenEdges, Properties.Resources.Magnitude, null, mSoftenMag, 1, 100, 1);
            if (dlg.ShowDialog(this.FindParentWindow()) != true)
                return;
            mSoftenMag = dlg.Selected;
            // Only the alpha channel is blurred, so the colours keep their values and only the
            // transparency at the edges softens.
            xApplyFilters(new PixelsFilterBlur(mSoftenMag)
            {
                BlurAlpha = true,
                BlurRed = false,
                BlurBlue = false,
                BlurGreen = false
            });
            gRender.Focus();
        }

        private void ucButton_ZoomIn(object sender, RoutedEventArgs e)
        {
            // The scroll offsets are scaled by the same factor so the view stays over roughly the
            // same content. For example, an offset of 200 at 100% becomes 250 at 125%.
            ZoomScale *= 1.25;
            // The trace overlay is told the new scale after every zoom change.
            ucTrace.CounterDisplayScaling(ZoomScale);
            if (svRender.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
            {
                svRender.ScrollToHorizontalOffset(svRender.HorizontalOffset*1.25);
            }
            if (svRender.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                svRender.ScrollToVerticalOffset(svRender.VerticalOffset*1.25);
            }
            gRender.Focus();
        }

        private void ucButton_ZoomOut(object sender, RoutedEventArgs e)
        {
            // For example, 1.25 divided by 1.25 returns to 1, and the setter snaps any drift back
            // to exactly 1.
            ZoomScale /= 1.25;
            ucTrace.CounterDisplayScaling(ZoomScale);
            if (svRender.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
            {
                svRender.ScrollToHorizontalOffset(svRender.HorizontalOffset/1.25);
            }
            if (svRender.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                svRender.ScrollToVerticalOffset(svRender.VerticalOffset/1.25);
            }
            gRender.Focus();
        }

        private void ucButton_ZoomReset(object sender, RoutedEventArgs e)
        {
            // Resetting to 100% also scrolls back to the origin on any axis that is scrollable.
            ZoomScale = 1;
            ucTrace.CounterDisplayScaling(ZoomScale);
            if (svRender.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
            {
                svRender.ScrollToHorizontalOffset(0);
            }
            if (svRender.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                svRender.ScrollToVerticalOffset(0);
            }
            gRender.Focus();
        }

        private void ucButton_ZoomFit(object sender, RoutedEventArgs e)
        {
            if(mEditImage==null)
                return;
            // Fits the whole image into the viewport, which can enlarge a small image as well as
            // shrink a large one.
            ZoomScale = xCalcZoomFit();
            ucTrace.CounterDisplayScaling(ZoomScale);
            gRender.Focus();
        }

        private void UCImageEdit_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Home, plus/minus, Space or F and Ctrl+Z/Ctrl+Y map to the matching buttons. The Ctrl
            // shortcuts do not mark the event handled, unlike the zoom keys.
            switch (e.Key)
            {
                case Key.Home:
                    ucButton_ZoomReset(sender, null);
                    e.Handled = true;
                    break;
                case Key.Add:
                case Key.OemPlus:
                    ucButton_ZoomIn(sender, null);
                    e.Handled = true;
                    break;
                case Key.Subtract:
                case Key.OemMinus:
                    ucButton_ZoomOut(sender, null);
                    e.Handled = true;
                    break;
                case Key.Space:
                case Key.F:
                    ucButton_ZoomFit(sender, null);
                    e.Handled = true;
                    break;
                case Key.Z:
                    // Only a held Ctrl key turns Z into undo; a bare Z does nothing here.
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        ucButton_Undo(this, null);
                    }
                    break;
                case Key.Y:
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        ucButton_Redo(this, null);
                    }
                    break;
            }
        }

        private void UCImageEdit_OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Any positive delta zooms in by one 1.25 step whatever its size, and zero or negative
            // zooms out. Marking the event handled keeps the scroll viewer from scrolling as well.
            if (e.Delta > 0)
            {
                ucButton_ZoomIn(sender, e);
            }
            else
            {
                ucButton_ZoomOut(sender, e);
            }
            e.Handled = true;
        }

        private void UCImageEdit_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            gRender.Focus();
        }

        private void ucButton_Undo(object sender, RoutedEventArgs e)
        {
            // Undo only moves the index back and keeps the later entries so that redo can return
            // to them. HasChanges is left as it is.
            if(mChangeIndex==0)return;
            mChangeIndex--;
            xSetImage(mChanges[mChangeIndex]);
            xDetermineUndoRedo();
            gRender.Focus();
        }

        private void ucButton_Redo(object sender, RoutedEventArgs e)
        {
            // At the newest entry there is nothing to redo.
            if (mChangeIndex >= mChanges.Count-1) return;
            mChangeIndex++;
            xSetImage(mChanges[mChangeIndex]);
            xDetermineUndoRedo();
            gRender.Focus();
        }

        private double xCalcZoomFit()
        {
            // Returns 1 when there is no image or when the viewport is not yet as large as a
            // scrollbar, which is the case before layout.
            if (mEditImage == null ||
                mEditImage.PixelWidth < 1 ||
                mEditImage.PixelHeight < 1 ||
                svRender.ActualWidth < SystemParameters.VerticalScrollBarWidth ||
                svRender.ActualHeight < SystemParameters.HorizontalScrollBarHeight)
                return 1;
            // Room for both scrollbars is reserved. For example, an 817x617 viewport with 17-pixel
            // scrollbars leaves 800x600, and a 1600x900 image gives min(0.5, 0.667), which is 0.5.
            return Math.Min(
                (svRender.ActualWidth - SystemParameters.VerticalScrollBarWidth)/mEditImage.PixelWidth,
                (svRender.ActualHeight - SystemParameters.HorizontalScrollBarHeight)/
                mEditImage.PixelHeight);
        }

        private void xSetImage(BitmapSource image)
        {
            mEditImage = image;
            if (mEditImage != null)
            {
                iImage.Source = image;
                // The element is sized to pixel dimensions so that only the zoom transform changes
                // the displayed size, and ImageWidth and ImageHeight report pixel sizes.
                ImageWidth = iImage.Width = mEditImage.PixelWidth;
                ImageHeight = iImage.Height = mEditImage.PixelHeight;
            }
            else
            {
                iImage.Source = null;
                // Clearing the local values, rather than setting them to 0, lets any style or XAML
                // value apply again.
                iImage.ClearValue(WidthProperty);
                iImage.ClearValue(HeightProperty);
                ImageWidth = 0;
                ImageHeight = 0;
            }
            OnImageChanged?.Invoke(this, EventArgs.Empty);
        }
        private void xEditImage(BitmapSource image)
        {
            // A new edit made after undoing discards the redo branch beyond the current index.
            if (mChangeIndex < mChanges.Count-1)
            {
                mChanges.RemoveRange(mChangeIndex+1, mChanges.Count - mChangeIndex - 1);
            }
            // This stores the currently shown bitmap back into the current slot before the new
            // image is appended.
            mChanges[mChangeIndex] = mEditImage;
            xSetImage(image);
            mChanges.Add(image);
            mChangeIndex = mChanges.Count-1;
            // The oldest entry is dropped once the limit is passed. For example, with five entries
            // at index 4, a new edit makes six, removes index 0 and leaves the index at 4.
            if (mChanges.Count > MAX_UNDO_HISTORY+1)
            {
                mChanges.RemoveAt(0);
                mChangeIndex = mChanges.Count - 1;
            }
            HasChanges = true;
            xDetermineUndoRedo();
        }
        /// <summary>
        /// The buttons are enabled from the index alone: undo when there is an earlier entry, redo
        /// when there is a later one.
        /// </summary>
        private void xDetermineUndoRedo()
        {
            ucRedo.IsEnabled = mChangeIndex < mChanges.Count-1;
            ucUndo.IsEnabled = mChanges.Count>0 && mChangeIndex > 0;
        }

        /// <summary>
        /// Converts the middle of the visible area into unzoomed coordinates. For example, an
        /// offset of 500 at zoom 2 with gRender 800 wide gives 250 + 200 = 450. Without a
        /// horizontal scrollbar it returns 0.
        /// </summary>
        private double xGetCenterX()
        {
            if (svRender.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
            {
                return (svRender.HorizontalOffset/ZoomScale) + gRender.ActualWidth/ZoomScale/2;
            }
            return 0;
        }

        private double xGetCenterY()
        {
            if (svRender.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                return (svRender.VerticalOffset/ZoomScale) + gRender.ActualHeight/ZoomScale/2;
            }
            return 0;
        }

        /// <summary>
        /// The pixels are read on the calling thread, and the filters run in order inside a
        /// SimpleTask shown by DlgMiniTasks, with each filter taking the previous one's output.
        /// </summary>
        private void xApplyFilters(params IPixelsFilter[] filters)
        {
            if (mEditImage == null)
                return;
            // An empty filter list adds no history entry.
            if (filters.Length == 0)
                return;
            var px = DrawingWPF.sGetPixels(mEditImage);
            var task = new SimpleTask("Apply image edit filters", (ctrl, parameter) =>
            {
                ctrl.RecordTry(Properties.Resources.Processing, true);
                px = DrawingWPF.sFilterImage(ctrl, px, filters);
            });
            try
            {
                DlgMiniTasks.sRunTask(this.FindParentWindow(), mImageLoader, EDITING_ICON, 1,
                    Properties.Resources.ProcessImage, Properties.Resources.PleaseWaitWhileProcessing, task, true, true);
            }
            catch (Exception_ThreadShouldEnd)
            {
            }
            catch (Exception e)
            {
                var parent = this.FindParentWindow();
                if (parent != null)
                {
                    parent.ShowError(e);
                }
            }
            // A null bitmap from this step adds no history entry and leaves the shown image
            // unchanged.
            var image = DrawingWPF.sCreateImage(px);
            if(image != null)
            {
                xEditImage(image);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
