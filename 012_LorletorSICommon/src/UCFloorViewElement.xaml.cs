/*
 * Draws one floor-plan element (an image with a caption) inside a parent UCFloorView, placing it
 * with translate and scale transforms and animating it between a centred primary view and an
 * offset sub view. The constructor calls UpdateFromElementInstant, which loads the image, caption,
 * tooltip, colours and position from the element's settings. Scale changes go through the Scale
 * dependency property into xApplyScale and then xApplyCentering. Background and border brushes are
 * rebuilt in xUpdateBackAndBorder from the stored colours plus the selection and hover flags. The
 * mouse handlers let the user drag positional elements, writing the new X/Y into the settings
 * object and, if set, into PropsWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lorletor.SI.Config;
using static Lorletor.SI.Config.SISettings;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Linq;
using Lorletor.SI.Common.Properties;

namespace Lorletor.SI.Common
{
   /// <summary>
   /// Interaction logic for UCFloorViewElement.xaml
   /// </summary>
   public partial class UCFloorViewElement : UserControl
   {
      /// <summary>
      /// AnimateToPrimary fades to this opacity when the element is not a section and has no
      /// sub-devices.
      /// </summary>
      public const double FADE_OPACITY = 0.3;
      /// <summary>
      /// Used both as the font size of device captions and as the bottom margin under a device's
      /// image.
      /// </summary>
      public const double DEVICE_TEXT_OFFSET = 12;
      /// <summary>
      /// Subtracted from the Y of the grab point when a device drag starts.
      /// </summary>
      public const double DEVICE_TEXT_OFFSET_CENTRECORR = 6;
      public const double NONDEVICE_TEXTMARGIN = 8;
      public const double DEVICE_TEXTMARGIN = 3;
      /// <summary>
      /// ARGB highlight colours that xUpdateBackAndBorder picks from: selected only, hovered only,
      /// or both.
      /// </summary>
      public static readonly System.Windows.Media.Color SELECTED_COLOR = (Color)ColorConverter.ConvertFromString("#aa6b93db");
      public static readonly System.Windows.Media.Color ENTERED_COLOR = (Color)ColorConverter.ConvertFromString("#aadee528");
      public static readonly System.Windows.Media.Color SELECTEDENTERED_COLOR = (Color)ColorConverter.ConvertFromString("#dd224e9d");

      /// <summary>
      /// The default scale is 1.0. The change callback resizes and recentres the control, so each
      /// tick of a Scale animation also updates layout.
      /// </summary>
      public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register("Scale", typeof(double), typeof(UCFloorViewElement),
         new FrameworkPropertyMetadata(1.0, sOnScalePropertyChanged));

      /// <summary>
      /// Selection flag; it only shows as a highlight when parentShown holds in
      /// xUpdateBackAndBorder.
      /// </summary>
      private bool mSelected;
      /// <summary>
      /// Hover flag, set in MouseEnter for non-primary elements and cleared on leave or on becoming
      /// primary.
      /// </summary>
      private bool mEntered;
      private UCFloorView mParent;
      private System.Windows.Media.Color mBackColor = Colors.Transparent;
      private System.Windows.Media.Color mBorderColor = Colors.Black;
      /// <summary>
      /// Grab offset in parent coordinates. It is subtracted from later mouse positions so the
      /// element keeps its offset under the cursor instead of jumping to it.
      /// </summary>
      private Point mMouseDownPos;
      /// <summary>
      /// Records whether this control set a border brush, so the border is cleared only once.
      /// </summary>
      private bool mHasBorder;
      /// <summary>
      /// Records whether this control set a background brush, so Background is cleared only once.
      /// </summary>
      private bool mHasBackColor;
      private double mBorderWidth;
      /// <summary>
      /// Null when Element is not a FloorViewPositional. Dragging is only allowed when it is
      /// non-null.
      /// </summary>
      private readonly SISettings.FloorViewPositional mPositionalElement;

      public double Scale
      {
         get { return (double)GetValue(ScaleProperty); }
         set
         {
            // Clears any running scale animation first. Without this, the animation keeps the
            // property and the new local value would not show.
            this.BeginAnimation(ScaleProperty, null);
            SetValue(ScaleProperty, value);
         }
      }

      public double LocationX
      {
         get { return tranTrans.X; }
         set
         {
            // Stops a running position animation so the assigned value takes effect.
            tranTrans.BeginAnimation(TranslateTransform.XProperty, null);
            tranTrans.X = value;
         }
      }
      public double LocationY
      {
         // Stored Y grows upward while TranslateTransform Y grows downward. For example, LocationY
         // = 10 sets tranTrans.Y to -10.
         get { return -tranTrans.Y; }
         set
         {
            tranTrans.BeginAnimation(TranslateTransform.YProperty, null);
            tranTrans.Y = -value;
         }
      }

      public ImageSource MainImage
      {
         get { return imgMain.Source; }
         set
         {
            //Force adjustment of the width/height while scaling
            imgMain.Source = value;
            // Reapplying the scale re-reads the new bitmap's pixel size and recentres the control.
            xApplyScale(Scale);
         }
      }

      public string Text
      {
         get { return txtName.Text; }
         set
         {
            // A null or empty caption collapses the text block so xApplyCentering ignores it. The
            // previous text is left in txtName.
            if (string.IsNullOrEmpty(value))
            {
               txtName.Visibility = Visibility.Collapsed;
            }
            else
            {
               txtName.Visibility = Visibility.Visible;
               txtName.Text = value;
            }
         }
      }

      public Color TextColor
      {
         get { return ((SolidColorBrush)txtName.Foreground).Color; }
         set { txtName.Foreground = new SolidColorBrush(value); }
      }

      public Color TextBackColor
      {
         get
         {
            var color = txtName.Background as SolidColorBrush;
            return color != null ? color.Color : Colors.Transparent;
         }
         set
         {
            // Transparent is stored as no brush, and the getter maps a missing brush back to
            // Transparent, so the two round-trip.
            if (value == Colors.Transparent)
               txtName.Background = null;
            else
               txtName.Background = new SolidColorBrush(value);
         }
      }

      /// <summary>
      /// Optional. When set, drags copy the new location into it and a double-click on a device
      /// calls its JumpToLoopView.
      /// </summary>
      public UCFloorViewProps PropsWindow { get; set; }
      public Color BackColor
      {
         get { return mBackColor; }
         set
         {
            mBackColor = value;
            xUpdateBackAndBorder(false);
         }
      }
      public double BorderWidth
      {
         get { return this.mBorderWidth; }
         set
         {
            this.mBorderWidth = value;
            xUpdateBackAndBorder(true);
         }
      }

      public Color BorderColor
      {
         get { return mBorderColor; }
         set
         {
            mBorderColor = value;
            xUpdateBackAndBorder(true);
         }
      }
      public SISettings.IFloorElement Element { get; private set; }

      public bool IsSelected
      {
         get { return mSelected; }
         set
         {
            if (mSelected == value)
               return;

            mSelected = value;
            UpdateBorderHighlight();
         }
      }

      public bool IsPrimaryShown
      {
         // True when this element has the same ID as the parent's primary element.
         get { return mParent != null && Element.IsSameID(mParent.PrimaryElement); }
      }

      /// <summary>
      /// parent must be non-null, because UpdateFromElementInstant and most handlers call into it.
      /// The update runs after InitializeComponent because it writes to the named XAML parts.
      /// </summary>
      public UCFloorViewElement(UCFloorView parent, SISettings.IFloorElement element)
      {
         mParent = parent;
         Element = element;
         mPositionalElement = element as SISettings.FloorViewPositional;

         InitializeComponent();

         UpdateFromElementInstant(true);
      }
      /// <summary>Updates constant display attributes that wont be changed or adjusted live by the user whilst setting up</summary>
      /// <param name="loadImage">If the image should also be refreshed</param>
      public void UpdateFromElementInstant(bool loadImage)
      {
         //First do enough so that we can work out if the device image exists
         if (loadImage)
         {
            // Assigning through MainImage (not imgMain.Source) also reapplies the scale for the
            // new image size.
            MainImage = mParent.TryLoadImage(Element, !(Element is UCFloorView));
         }

         //Get all the extra properties common to most
         TextColor = Element.TextColor;
         // FloorView elements keep the control's current back, border and text-back colours. The
         // fields are written directly, so the border is rebuilt only once, by
         // UpdateBorderHighlight at the end.
         if (!(Element is FloorView))
         {
            TextBackColor = Element.TextBackColor;
            mBackColor = Element.BackColor;
            mBorderColor = Element.BorderColor;
            mBorderWidth = Element.BorderWidth;
         }

         //Get all the non-device-specifc properties
         var elementDevice = Element as FloorViewDevice;
         var elementFloor = Element as FloorViewFloor;
         if (elementDevice != null)
         {
            UCFloorView.PanelDeviceSettings deviceSettings;

            //Try to get the device info
            mParent.DeviceCache.TryGet(elementDevice.Location.Panel, elementDevice.Location.Loop, elementDevice.Location.Address, out deviceSettings);

            if (deviceSettings == null)
            {
               Text = Properties.Resources.DeviceMissing;
            }
            else
            {
               Text = deviceSettings.Address;
               // The tooltip prefers the full panel/loop/device description and falls back to the
               // panel only. When both are null, the existing tooltip is kept. Null texts become
               // empty strings.
               if (deviceSettings.DeviceSettings != null)
               {
                  ToolTip = string.Format(
                     Translations.Format(Properties.Resources.PanelLoopAddressText),
                     deviceSettings.PanelSettings.Address,
                     deviceSettings.LoopSettings.Number,
                     deviceSettings.DeviceSettings.Address,
                     deviceSettings.DeviceSettings.Text ?? string.Empty);
               }
               else if (deviceSettings.PanelSettings != null)
               {
                  ToolTip = string.Format(
                     Translations.Format(Properties.Resources.PanelNumberText),
                     deviceSettings.PanelSettings.Address,
                     deviceSettings.PanelSettings.Text ?? string.Empty);
               }
            }
         }
         else if (elementFloor != null)
            Text = elementFloor.GenerateTitle();
         else
            Text = Element.Text;

         var elementPos = Element as FloorViewPositional;
         if (elementPos != null)
         {
            // The primary element only takes ScaleParent and keeps its current location. Sub
            // elements take ScaleSub and their stored X/Y.
            if (Element.IsSameID(mParent.PrimaryElement))
               Scale = elementPos.ScaleParent;
            else
            {
               Scale = elementPos.ScaleSub;
               LocationX = elementPos.X;
               LocationY = elementPos.Y;
            }
         }

         //Special over ride for devices
         if (elementDevice != null)
         {
            // Devices get a 12-point normal-weight caption and a 12-unit bottom margin under the
            // image. Other elements get a 16-point bold caption and no image margin.
            txtName.FontSize = DEVICE_TEXT_OFFSET;
            txtName.FontWeight = FontWeights.Normal;
            txtName.Margin = new Thickness(DEVICE_TEXTMARGIN);
            imgMain.Margin = new Thickness(0, 0, 0, DEVICE_TEXT_OFFSET);
         }
         else
         {
            txtName.FontSize = 16;
            txtName.FontWeight = FontWeights.Bold;
            txtName.Margin = new Thickness(NONDEVICE_TEXTMARGIN);
            imgMain.Margin = new Thickness(0);
         }

         //Refresh border if showing primary
         UpdateBorderHighlight();
      }

      /// <summary>
      /// Public entry point for recomputing the highlight after the selection, hover or primary
      /// state changes.
      /// </summary>
      public void UpdateBorderHighlight()
      {
         xUpdateBackAndBorder(true);
      }

      /// <summary>
      /// Position and scale wait delaySecs, but opacity starts at once with zero delay. The element
      /// fades to FADE_OPACITY unless it is a section or has at least one sub-device.
      /// </summary>
      public void AnimateToPrimary(double delaySecs, double secs)
      {
         //Move back to the center, large scale and opacity 1
         xAnimatePosition(0, 0, delaySecs, secs);
         var elementDevs = Element as IFloorDevices;
         if (!(Element is FloorViewSection) && (elementDevs == null || !elementDevs.SubDevices.Any()))
            xAnimateOpacity(FADE_OPACITY, 0.0, secs);
         else
            xAnimateOpacity(1.0, 0.0, secs);

         var elementPos = Element as FloorViewPositional;
         if (elementPos != null)
            xAnimateScale(elementPos.ScaleParent, delaySecs, secs);
         else
            xAnimateScale(1.0, delaySecs, secs);

         //Ignore gui input since are changing the behaviour
         mEntered = false;
         UpdateBorderHighlight();
      }

      /// <summary>
      /// All three animations share the same delay. Non-positional elements go to the origin at
      /// scale 1.
      /// </summary>
      public void AnimateToSub(double delaySecs, double secs)
      {
         //Move to its subview position, small scale and opacity 1
         xAnimateOpacity(1.0, delaySecs, secs);

         var elementPos = Element as FloorViewPositional;
         if (elementPos != null)
         {
            xAnimatePosition(elementPos.X, elementPos.Y, delaySecs, secs);
            xAnimateScale(elementPos.ScaleSub, delaySecs, secs);
         }
         else
         {
            xAnimatePosition(0, 0, delaySecs, secs);
            xAnimateScale(1.0, delaySecs, secs);
         }
      }

      /// <summary>
      /// Static callback that forwards the new Scale value to the instance, whether it comes from a
      /// setter or an animation.
      /// </summary>
      private static void sOnScalePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
      {
         (source as UCFloorViewElement).xApplyScale((double)e.NewValue);
      }

      private void xApplyScale(double scale)
      {
         // A null or non-BitmapImage source falls back to a 100x100 base size. Otherwise the base
         // size is the pixel size, and the scale transform multiplies it: 200x100 pixels at scale
         // 0.5 displays as 100x50.
         var bm = imgMain.Source as System.Windows.Media.Imaging.BitmapImage;
         if (bm == null)
         {
            imgMain.Width = 100;
            imgMain.Height = 100;
         }
         else
         {
            imgMain.Width = bm.PixelWidth;
            imgMain.Height = bm.PixelHeight;
         }

         tranScale.ScaleX = tranScale.ScaleY = scale;

         //Ensure we are centered properly after changing scale - things are always forced back to (0,0) on change
         xApplyCentering(scale);
      }

      /// <summary>
      /// Shifts tranCentre by half the control's total size so its centre sits on the translated
      /// location. Example: a 100x100 image at scale 0.5, a border of 2 on each side, no margins,
      /// padding or caption gives a width of 50+4 = 54 and tranCentre.X = -27.
      /// </summary>
      private void xApplyCentering(double scale)
      {
         //Why do we have to do this manually?
         var textWidth = 0.0;
         var textHeight = 0.0;
         if (txtName.Visibility != Visibility.Collapsed)
         {
            textWidth = txtName.ActualWidth + txtName.Margin.Left + txtName.Margin.Right;
            textHeight = txtName.ActualHeight + txtName.Margin.Top + txtName.Margin.Bottom;
         }

         var borderWidth = 0.0;
         var _ = BorderThickness;
         borderWidth = BorderThickness.Left + BorderThickness.Right;

         var imgWidth = imgMain.Margin.Left + imgMain.Margin.Right;
         var padWidth = Padding.Left + Padding.Right;

         // Each dimension takes the larger of the scaled image extent and the caption extent.
         var width = Math.Max(imgMain.Width * scale + imgWidth + borderWidth + padWidth, textWidth + borderWidth + padWidth);
         var height = Math.Max(imgMain.Height * scale + imgWidth + borderWidth + padWidth, textHeight + borderWidth + padWidth);
         tranCentre.X = width / -2.0;
         tranCentre.Y = height / -2.0;
      }

      private void xAnimateScale(double to, double delaySecs, double secs)
      {
         // QuadraticEase with EaseOut slows down near the target. BeginAnimation replaces any
         // scale animation already running.
         var da = new DoubleAnimation(to, new Duration(TimeSpan.FromSeconds(secs)))
                     {
                        BeginTime = TimeSpan.FromSeconds(delaySecs),
                        EasingFunction = new QuadraticEase
                                         {
                                            EasingMode = EasingMode.EaseOut
                                         }
                     };
         BeginAnimation(ScaleProperty, da);
      }

      private void xAnimateOpacity(double to, double delaySecs, double secs)
      {
         // Opacity changes linearly, with no easing.
         var da = new DoubleAnimation(to, new Duration(TimeSpan.FromSeconds(secs)))
                     {
                        BeginTime = TimeSpan.FromSeconds(delaySecs)
                     };
         BeginAnimation(OpacityProperty, da);
      }

      private void xAnimatePosition(double toX, double toY, double delaySecs, double secs)
      {
         var dax = new DoubleAnimation(toX, new Duration(TimeSpan.FromSeconds(secs)))
                      {
                         BeginTime = TimeSpan.FromSeconds(delaySecs),
                         EasingFunction = new QuadraticEase
                                          {
                                             EasingMode = EasingMode.EaseOut
                                          }
                      };

         //Translate has the wrong orientataion
         var day = new DoubleAnimation(-toY, new Duration(TimeSpan.FromSeconds(secs)))
                      {
                         BeginTime = TimeSpan.FromSeconds(delaySecs),
                         EasingFunction = new QuadraticEase
                                          {
                                             EasingMode = EasingMode.EaseOut
                                          }
                      };

         tranTrans.BeginAnimation(TranslateTransform.XProperty, dax);
         tranTrans.BeginAnimation(TranslateTransform.YProperty, day);
      }

      //Updates the position according to mouse if required
      private void xUpdateMoveIfReq()
      {
         // Only acts during a drag, which is marked by mouse capture.
         if (!IsMouseCaptured)
            return;

         // New location = cursor minus grab offset. For example, cursor (120.5, 40) with grab (20,
         // 10) gives X = 100.5 and Y = 30. The settings keep full precision, while the display and
         // PropsWindow get values rounded to 3 decimals.
         var point = mParent.CalculateMousePosition();
         mPositionalElement.X = point.X - mMouseDownPos.X;
         mPositionalElement.Y = point.Y - mMouseDownPos.Y;
         LocationX = Math.Round(mPositionalElement.X, 3);
         LocationY = Math.Round(mPositionalElement.Y, 3);

         if (PropsWindow != null)
         {
            PropsWindow.LocationX = LocationX;
            PropsWindow.LocationY = LocationY;
         }
      }

      private void xUpdateBackAndBorder(bool autoRecentre)
      {
         var backCol = mBackColor;
         var borderCol = mBorderColor;
         Color? gradColor = null;
         var borderWidth = mBorderWidth;

         //Special colours for selected and parent shown
         var parentShown = mParent.PropsShowing || !Element.IsSameID(mParent.PrimaryElement);
         var selected = mSelected && parentShown;
         var entered = mEntered && parentShown;

         if (selected || entered)
         {
            Color highlightColor;
            if (selected && entered)
               highlightColor = SELECTEDENTERED_COLOR;
            else if (selected)
               highlightColor = SELECTED_COLOR;
            else
               highlightColor = ENTERED_COLOR;

            // A highlighted border is at least 5 wide, or wider if the configured width is larger.
            borderWidth = Math.Max(5, mBorderWidth);

            if (backCol == Colors.Transparent)
               backCol = highlightColor;

            // A transparent or zero-width border takes the plain highlight colour. Otherwise the
            // border becomes a diagonal gradient from the highlight colour to the configured
            // colour.
            if (borderCol == Colors.Transparent || DoubleEx.EqualsInAcc(mBorderWidth, 0.0))
               borderCol = highlightColor;
            else
               gradColor = highlightColor;
         }

         //Set backcol
         if (backCol == Colors.Transparent)
         {
            // Background is cleared only if this method set it, so a transparent colour does not
            // overwrite a brush it did not set.
            if (mHasBackColor)
            {
               //Remove the background brush
               Background = null;
               mHasBackColor = false;
            }
         }
         else
         {
            Background = new SolidColorBrush(backCol);
            mHasBackColor = true;
         }

         //Set border
         if (borderWidth > DoubleEx.sHigherInAcc(0.0) && borderCol != Colors.Transparent)
         {
            if (gradColor.HasValue)
            {
               BorderBrush = new LinearGradientBrush(gradColor.Value, borderCol, new Point(0, 0), new Point(1, 1));
            }
            else
            {
               BorderBrush = new SolidColorBrush(borderCol);
            }

            BorderThickness = new Thickness(borderWidth);
            mHasBorder = true;
         }
         else
         {
            if (mHasBorder)
            {
               mHasBorder = false;

               //Remove the border brush
               BorderBrush = null;
               BorderThickness = new Thickness(0);
            }
         }
      }

      #region Event Handlers

      /// <summary>
      /// A left click always focuses the parent and selects this element. A drag starts only when
      /// the parent is movable, the element is positional and it is not the primary.
      /// </summary>
      private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
         mParent.FocusForInput();
         mParent.SelectViewElement(this);
         if (mParent.IsMovable && mPositionalElement != null && !mParent.PrimaryElement.IsSameID(Element))
         {
            Mouse.OverrideCursor = Cursors.ScrollAll;
            mMouseDownPos = mParent.CalculateMousePosition(this);
            if (Element is FloorViewDevice)
               mMouseDownPos -= new Vector(0, DEVICE_TEXT_OFFSET_CENTRECORR);
            // The guide lines and the first position update happen only if capture succeeds.
            // Clicks on non-primary elements are marked handled either way, while clicks on the
            // primary pass through.
            if (CaptureMouse())
            {
               mParent.ShowLines(true);
               xUpdateMoveIfReq();
            }

            e.Handled = true;
         }
         else if (!mParent.PrimaryElement.IsSameID(Element))
         {
            e.Handled = true;
         }
      }

      private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
      {
         // A device double-click does nothing unless PropsWindow is set.
         if (Element is FloorViewDevice)
         {
            if (PropsWindow != null)
               PropsWindow.JumpToLoopView();
         }
         else
         {
            // Double-clicking the primary goes up to its settings parent. Double-clicking any
            // other element makes that element the primary.
            if (IsPrimaryShown)
               mParent.ShowPrimary(Element.SettingsParent as SISettings.IFloorElement, false);
            else
               mParent.ShowPrimary(Element, false);
         }

         e.Handled = true;
      }

      private void UserControl_MouseEnter(object sender, MouseEventArgs e)
      {
         // The primary element never takes a hover highlight.
         if (!Element.IsSameID(mParent.PrimaryElement))
         {
            mEntered = true;
            UpdateBorderHighlight();
         }
      }

      private void UserControl_MouseLeave(object sender, MouseEventArgs e)
      {
         mEntered = false;
         UpdateBorderHighlight();
         // Also updates the position on leave, while capture is still held, so a fast drag past
         // the edge still tracks the cursor.
         xUpdateMoveIfReq();
      }

      private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
      {
         // Takes a final position before releasing capture, then hides the guide lines and
         // restores the cursor.
         xUpdateMoveIfReq();

         if (IsMouseCaptured)
         {
            mParent.ShowLines(false);
            Mouse.OverrideCursor = null;
            ReleaseMouseCapture();

            e.Handled = true;
         }
      }

      private void UserControl_MouseMove(object sender, MouseEventArgs e)
      {
         xUpdateMoveIfReq();
      }

      private void UserControl_Loaded(object sender, RoutedEventArgs e)
      {
      }

      /// <summary>
      /// A right click selects the element but never starts a drag and is not marked handled.
      /// </summary>
      private void UserControl_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
      {
         mParent.FocusForInput();
         mParent.SelectViewElement(this);
      }

      private void UserControl_LayoutUpdated(object sender, EventArgs e)
      {
         // Recentres on every layout pass, because the caption's ActualWidth and ActualHeight are
         // only known after layout.
         xApplyCentering(Scale);
      }
      #endregion
   }
}
