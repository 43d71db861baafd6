/*
 * Shows a hierarchical floor layout as one "primary" element surrounded by its sub-elements, and
 * lets the user select elements, move up and down the hierarchy, zoom and pan. The constructor
 * builds a panel/loop/device lookup from the site settings, marks the devices already placed in
 * the layout as in use, then applies colours and button states. On Loaded it shows a requested
 * device or else the root view. ShowPrimary rebuilds the children of gElements, keeping views it
 * can reuse, and SelectViewElement tracks the selection and feeds the properties panel ucProps.
 * Zoom level, scale and drag offset are kept in fields and pushed into the transforms by
 * xUpdateZoomAndDrag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Lorletor.Panels.Common;
using Lorletor.SI.Config;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.Devices.Common;
using Lorletor.WPF.Gfx;
using WFDock = System.Windows.Forms;
using Lorletor.SI.Common.Properties;

namespace Lorletor.SI.Common
{
    using Unknown = Lorletor.Devices.Common.Unknown;

    /// <summary>
    /// Interaction logic for UCFloorView.xaml
    /// </summary>
    public partial class UCFloorView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Seconds for views to animate into their primary or sub position; ShowPrimary also passes
        /// it as the first argument for newly created subs below a non-root primary.
        /// </summary>
        public const double TOPRIMARY_SECS = 0.5;
        public const double FADEIN_SECS = 0.25;
        public const double PROPSOPEN_SECS = 0.25;
        /// <summary>
        /// Factor applied per zoom step: two steps in from level 0 give 1.2 * 1.2 = 1.44, so 144%.
        /// </summary>
        public const double ZOOM_STEP = 1.2;

        /// <summary>
        /// Identifier of the element to show when the control loads; when it is null or ShowDevice
        /// fails, the root view is shown instead.
        /// </summary>
        readonly private ISettingsIdentifiable mDefaultSelectID;

        private SiteUnit mSiteUnit;
        private FloorViewUnit mUnit;
        private SISettings.Site mSiteSettings;
        private SISettingsZip mZipSettings;
        private SISettings.FloorView mSettings;

        /// <summary>
        /// True while the properties panel is open or opening; only btEditView_Click flips it, and
        /// PropsShowing exposes it.
        /// </summary>
        private bool mPropsOpening;
        /// <summary>
        /// Pan offset in the centred, y-up coordinates returned by CalculateMousePosition;
        /// xUpdateZoomAndDrag subtracts X and adds Y because screen Y points down.
        /// </summary>
        private Point mDragOffset;
        /// <summary>
        /// Zoom step count, negative when zoomed in; whenever it returns to 0 the scale is reset to
        /// exactly 1 rather than recomputed.
        /// </summary>
        private int mZoomLevel;
        private double mZoomScale = 1.0;
        /// <summary>
        /// Mouse position and pan offset captured at mouse-down, so each move recomputes the offset
        /// from the drag start rather than adding up small deltas.
        /// </summary>
        private Point mDragStartPos;
        private Point mDragOffsetStartPos;

        /// <summary>
        /// Both menus are read from resources at the end of the constructor; the right-click
        /// handlers return early while they are still null.
        /// </summary>
        private ContextMenu mElementMenu;
        private ContextMenu mPrimaryMenu;

        public SISettings.IFloorElement SelectedElement { get; private set; }
        public SISettings.IFloorElement PrimaryElement { get; private set; }
        public WFDock.Form ParentForm { get; private set; }
        public SISettingsZip ZipSettings
        {
            get { return mZipSettings; }
        }
        public SISettings.FloorView Settings
        {
            get { return mSettings; }
        }
        /// <summary>
        /// Reads the site unit's settings on each call instead of returning the mSiteSettings field
        /// captured in the constructor.
        /// </summary>
        public SISettings.Site SiteSettings
        {
            get { return mSiteUnit.Settings; }
        }
        public bool PropsShowing
        {
            get { return mPropsOpening; }
        }
        public PanelDeviceCache PDTypeCache { get; private set; }
        /// <summary>
        /// Keyed by panel address, loop number and device address; a panel itself is stored at loop
        /// 0, address 0.
        /// </summary>
        public PLADictionary<PanelDeviceSettings> DeviceCache { get; private set; }
        public bool IsMovable { get; set; }

        /// <summary>
        /// Default resource images are stored here too, under fixed string keys, next to full file
        /// paths.
        /// </summary>
        private SortedDictionary<string, BitmapImage> mImageFileCache = new SortedDictionary<string, BitmapImage>();
        /// <summary>
        /// Device and panel images are cached through HashCache wrappers; a failed decode stores
        /// nothing, so it is attempted again on the next call.
        /// </summary>
        private SortedDictionary<HashCache<Device>, BitmapImage> mImageDeviceCache = new SortedDictionary<HashCache<Device>, BitmapImage>();
        private SortedDictionary<HashCache<Panels.Common.Panel>, BitmapImage> mImagePanelCache = new SortedDictionary<HashCache<Panels.Common.Panel>, BitmapImage>();

        /// <summary>
        /// The order of steps matters: the settings fields must be set before xBuildDeviceCache
        /// reads them, and the named controls exist only after InitializeComponent.
        /// </summary>
        public UCFloorView( WFDock.Form parent, SiteUnit siteUnit, FloorViewUnit unit, ISettingsIdentifiable selectID)
        {
            ParentForm = parent;
            mSiteUnit = siteUnit;
            mUnit = unit;
            mSiteSettings = siteUnit.Settings;
            mSettings = unit.Settings;
            mZipSettings = siteUnit.RootUnit.SettingsFull;
            PDTypeCache = new PanelDeviceCache(Device.FAILACTION.UNKNOWN);
            mDefaultSelectID = selectID;

            xBuildDeviceCache();

            //setup controls
            InitializeComponent();
            DataContext = this;

            // The properties panel starts closed at zero width and disabled; btEditView_Click
            // animates it open.
            ucProps.Width = 0;
            ucProps.IsEnabled = false;
            btEditView.ToolTip = Lorletor.SI.Common.Properties.Resources.ShowProperties;
            (gButtons.RenderTransform as TranslateTransform).X = 0;

            //setup data, load layout
            mSettings.BuildParentTree();
            UpdateFromSettings(true);

            //setup menu
            mElementMenu = (ContextMenu)FindResource("mnuElement");
            mPrimaryMenu = (ContextMenu)FindResource("mnuPrimary");
        }

        #region Public methods

        /// <summary>
        /// Returns the cached image for this device, or decodes DeviceImage64 and caches the
        /// result; any decode failure returns null.
        /// </summary>
        public BitmapImage TryLoadImage(Device device)
        {

            var cacheDevice = new HashCache<Device>(device);
            BitmapImage img;
            if (mImageDeviceCache.TryGetValue(cacheDevice, out img)) { return img; }

            try { return mImageDeviceCache[cacheDevice] = img = device.DeviceImage64.ToBitmapImage(); }
            catch { return null; }
        }
        public BitmapImage TryLoadImage(Panels.Common.Panel panel) {

            var cachePanel = new HashCache<Panels.Common.Panel>(panel);
            BitmapImage img;
            if (mImagePanelCache.TryGetValue(cachePanel, out img)) { return img; }

            try { return mImagePanelCache[cachePanel] = img = panel.Image64.ToBitmapImage(); }
            catch { return null; }
        }

        /// <summary>
        /// Chooses an image by element kind. A placed device is looked up through its panel, loop
        /// and address, and falls back to an Unknown device image when any level is missing. Other
        /// elements load their image file from the zip settings. When loadDefaults is set, a
        /// missing file gives an embedded per-type image and a failed load gives the red cross
        /// image; otherwise both cases return null.
        /// </summary>
        public BitmapImage TryLoadImage(SISettings.IFloorElement element, bool loadDefaults)
        {
            if (element == null) { return null; }

            if (element is SISettings.FloorViewDevice)
            {
                var svDevice = (SISettings.FloorViewDevice)element;
                var panelSettings = mSiteSettings.FindPanel(svDevice.Location.Panel);
                if (panelSettings == null) { return TryLoadImage(new Unknown(0, 0)); }

                // Loop 0 with address 0 refers to the panel itself, the same key xBuildDeviceCache
                // uses for panels.
                if (svDevice.Location.Loop == 0 && svDevice.Location.Address == 0)
                {
                    var panel = PDTypeCache.GetPanel(panelSettings.GetPanelBaseType(), panelSettings.TypeID);
                    return TryLoadImage(panel);
                }
                else
                {
                    var loop = panelSettings.FindLoop(svDevice.Location.Loop);
                    if (loop == null) { return TryLoadImage(new Unknown(0, 0)); }
                    var devSettings = loop.FindDevice(svDevice.Location.Address);
                    if (devSettings == null) { return TryLoadImage(new Unknown(0,0)); }

                    var panel = PDTypeCache.GetPanel(panelSettings.GetPanelBaseType(), panelSettings.TypeID);

                    var device = PDTypeCache.GetDevice(panel, devSettings.TypeID);

                    return TryLoadImage(device);
                }

            }
            else if (element.Image != null && !string.IsNullOrEmpty(element.Image.Filename))
            {
                // Resolving the path and loading both sit inside the try, so a failure in either
                // one takes the fallback path. Failures are not cached, so the load is retried on
                // every call.
                try 
                {
                    var fullpath = mZipSettings.GetFullPath(element.Image.Filename);

                    BitmapImage img;
                    if (mImageFileCache.TryGetValue(fullpath, out img)) { return img; }

                    return mImageFileCache[fullpath] = img = BitmapImageEx.sLoadIntoMemory(fullpath, true);
                }
                catch {
                    if (loadDefaults)
                    {
                        BitmapImage img;
                        if (mImageFileCache.TryGetValue("redcrosscircle256", out img)) { return img; }
                        return mImageFileCache["redcrosscircle256"] = img = Properties.Resources.redcrosscircle256.ToBitmapImage();
                    }
                    else { return null; }
                }
            }
            else
            {
                // Without an image file, only buildings, floors and sections have a default image;
                // any other element type returns null here.
                if (loadDefaults)
                {
                    if (element is SISettings.FloorViewBuilding)
                    {
                        BitmapImage img;
                        if (mImageFileCache.TryGetValue("floorbuilding256", out img)) { return img; }
                        return mImageFileCache["floorbuilding256"] = img = Properties.Resources.floorbuilding256.ToBitmapImage();
                    }
                    else if (element is SISettings.FloorViewFloor)
                    {
                        BitmapImage img;
                        if (mImageFileCache.TryGetValue("floorfloor256", out img)) { return img; }
                        return mImageFileCache["floorfloor256"] = img = Properties.Resources.floorfloor256.ToBitmapImage();
                    }
                    else if (element is SISettings.FloorViewSection)
                    {
                        BitmapImage img;
                        if (mImageFileCache.TryGetValue("floorsection256", out img)) { return img; }
                        return mImageFileCache["floorsection256"] = img = Properties.Resources.floorsection256.ToBitmapImage();
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Makes the element the centred primary and lays out its sub-elements around it; null
        /// means the root view. Unless forceRefresh is set, asking for the current primary just
        /// returns its existing view. A device cannot be primary, so its parent is shown and the
        /// device selected, and the parent's view is returned. A device without a floor parent
        /// leaves the current primary unchanged.
        /// </summary>
        public UCFloorViewElement ShowPrimary(SISettings.IFloorElement element, bool forceRefresh)
        {
            if (element == null) { element = this.mSettings; }
            if (!forceRefresh && element.IsSameID(PrimaryElement)) { return FindViewElement(element); }

            if (element is SISettings.FloorViewDevice)
            {
                var parent = ((SISettings.FloorViewDevice)element).SettingsParent as SISettings.IFloorElement;
                if (parent == null) { return FindViewElement(PrimaryElement); }
                var viewParent = ShowPrimary(parent, forceRefresh);
                SelectElement(element);
                return viewParent;
            }
            else
            {
                PrimaryElement = element;
                SelectedElement = null;

                // A view that is already on screen (for example a sub being drilled into) is
                // reused and moved behind the others; otherwise a new primary view is created.
                var viewPrimary = FindViewElement(element);
                if (viewPrimary == null) { viewPrimary = AddElement(element, false, false); }
                else { ElementViewToBack(viewPrimary); }
                var viewOttherPrimarys = new List<UCFloorViewElement>();
                var viewSubs = new List<UCFloorViewElement>();
                // Subs already on screen (for example the old primary after going up) are reused;
                // new subs are tracked separately so they can be animated with different
                // arguments.
                foreach (var sub in element.AllSubElements)
                {
                    var viewSub = FindViewElement(sub);
                    if (viewSub == null) { viewSub = AddElement(sub, true, false); viewSubs.Add(viewSub); }
                    else
                    {
                        viewOttherPrimarys.Add(viewSub);
                    }
                }

                var ignoreViews = new List<UCFloorViewElement>();
                ignoreViews.Add(viewPrimary);
                ignoreViews.AddRange(viewOttherPrimarys);
                ignoreViews.AddRange(viewSubs);

                // Every view not kept above is removed at once, with no fade-out.
                xClearView(ignoreViews);

                viewPrimary.AnimateToPrimary(0, UCFloorView.TOPRIMARY_SECS);
                foreach (var view in viewOttherPrimarys) { view.AnimateToSub(0, UCFloorView.TOPRIMARY_SECS); }

                // Below the root view, new subs are animated with the same arguments as reused
                // ones; below any other element, their first argument is TOPRIMARY_SECS instead of
                // 0.
                if (element is SISettings.FloorView)
                {
                    foreach (var view in viewSubs) { view.AnimateToSub(0, UCFloorView.TOPRIMARY_SECS); }
                }
                else
                {
                    foreach (var view in viewSubs) { view.AnimateToSub(UCFloorView.TOPRIMARY_SECS, UCFloorView.TOPRIMARY_SECS); }
                }

                // SelectViewElement refreshes the title and button states only when it returns
                // true, so they are refreshed here when it returns false.
                if (!SelectViewElement(viewPrimary))
                {
                    xUpdateTitleText();
                    xDoDisables();
                }

                return viewPrimary;
            }
        }

        /// <summary>
        /// Maps an identifier to a location in the site settings, then delegates; returns false if
        /// the location is not found.
        /// </summary>
        public bool ShowDevice(ISettingsIdentifiable id)
        {
            var loc = mSiteSettings.FindLocation(id);
            if (loc == null) { return false; }
            return ShowDevice(loc);
        }
        /// <summary>
        /// Finds the placed device for this location in the layout, makes its parent the primary,
        /// selects the device and focuses the view for keys. Returns false if the device is not
        /// placed or has no floor parent.
        /// </summary>
        public bool ShowDevice(SISettings.AllocatedEntry location)
        {
            var sub = mSettings.FindDevice(location);
            if (sub == null) { return false; }
            var parent = ((ISettings)sub).SettingsParent as SISettings.IFloorElement;
            if (parent == null) { return false; }
            ShowPrimary(parent, false);
            SelectElement(sub);
            FocusForInput();
            return true;
        }

        public void SelectElement(SISettings.IFloorElement element)
        {
            var viewElement = FindViewElement(element);
            SelectViewElement(viewElement);
        }

        /// <summary>
        /// Clears every selection flag and the properties panel before selecting anything. A null
        /// argument falls back to the primary's view. Returns true only when a view ended up
        /// selected.
        /// </summary>
        public bool SelectViewElement( UCFloorViewElement viewElement )
        {
            //unselect every element
            SelectedElement = null;
            foreach (var elem in gElements.Children.OfType<UCFloorViewElement>()) { elem.IsSelected = false; }
            xSelectProperties(null);
            txtTitle.Text = string.Empty;

            //ident what we are selecting
            if (viewElement == null) { viewElement = FindViewElement(PrimaryElement); }

            if (viewElement == null || viewElement.Element.IsSameID(SelectedElement))
            {
                xSelectProperties(null);
                return false;
            }
            else
            {
                viewElement.IsSelected = true;
                SelectedElement = viewElement.Element;
                xUpdateTitleText();
                xDoDisables();
                xSelectProperties(viewElement);
                return true;
            }

        }

        /// <summary>
        /// Re-inserts the view at index 1, the same slot AddElement uses for primary views, so it
        /// is drawn behind the children added after it. At least one other child must remain, or
        /// Insert(1) throws ArgumentOutOfRangeException.
        /// </summary>
        public void ElementViewToBack(UCFloorViewElement view)
        {
            gElements.Children.Remove(view);
            gElements.Children.Insert(1, view);
        }

        /// <summary>
        /// Creates a view that starts invisible at opacity 0, ready for its animation. Subs are
        /// appended so they draw on top. A primary goes into slot 1 with its ScaleParent scale and
        /// default position. A positional sub gets its ScaleSub scale and its X/Y position. The
        /// root FloorView view is hidden.
        /// </summary>
        public UCFloorViewElement AddElement(SISettings.IFloorElement element, bool sub, bool isUserAdded){ 
            
            var view = new UCFloorViewElement(this, element);
            view.ContextMenu = mElementMenu;

            if (element is SISettings.FloorView ) { view.Visibility = Visibility.Hidden; }

            //insert actual child
            if (sub) { gElements.Children.Add(view); }
            else { gElements.Children.Insert(1, view); }

            //prep for showinf
            view.Opacity = 0;

            //apply scale 
            if (element is SISettings.FloorViewPositional)
            {
                var posElement = (SISettings.FloorViewPositional)element;
                if (sub)
                {
                    view.Scale = posElement.ScaleSub;
                    view.LocationX = posElement.X;
                    view.LocationY = posElement.Y;
                }
                else { view.Scale = posElement.ScaleParent; }
            }

            // Only user-added elements refresh the buttons here, since the first sub added to an
            // empty layout enables zooming and hides the welcome text.
            if (isUserAdded) { xDoDisables(); }
            return view;
        }

        /// <summary>
        /// Passing false keeps the current colours; the title and button states are refreshed
        /// either way.
        /// </summary>
        public void UpdateFromSettings(bool updateBackColor)
        {
            if (updateBackColor)
            {
                gElementsHost.Background = new SolidColorBrush(mSettings.BackColor);
                var brush = txtWelcome.Foreground = txtInfo.Foreground = txtTitle.Foreground = new SolidColorBrush(mSettings.TextColor);
            }
            xUpdateTitleText();
            xDoDisables();
        }

        public Point CalculateMousePosition()
        {
            return CalculateMousePosition(gElements);
        }
        /// <summary>
        /// Converts the mouse position into coordinates centred on the element with Y pointing up.
        /// On an 800x600 element, a mouse at (500,100) gives (100,200).
        /// </summary>
        public Point CalculateMousePosition(FrameworkElement element)
        {
            var pos = Mouse.GetPosition(element);
            return new Point(pos.X - element.ActualWidth / 2, -(pos.Y - element.ActualHeight / 2));
        }

        /// <summary>
        /// Linear search by IsSameID that returns the first matching view; null input gives null.
        /// </summary>
        public UCFloorViewElement FindViewElement(SISettings.IFloorElement element)
        {
            if (element == null) { return null; }
            foreach (var view in gElements.Children.OfType<UCFloorViewElement>())
            {
                if (view.Element.IsSameID(element)) { return view; }
            }

            return null;
        }

        public void FocusForInput() { gElementsHost.Focus(); }

        /// <summary>
        /// Asks the unit's functions which unit and selection correspond to the location, and does
        /// nothing when that cannot be identified.
        /// </summary>
        public void JumpToPanelDevice(SISettings.AllocatedEntry location)
        {
            ISettingsIdentifiable primary;
            ISettingsIdentifiable select;

            if (!mUnit.Funcs.IdentifyUnitSelect(mSiteSettings, location, out primary, out select)) { return; }

            mUnit.SelectUnit(primary, select);
        }

        /// <summary>
        /// Builds the guide grid once, the first time it is needed, then only toggles its
        /// visibility.
        /// </summary>
        public void ShowLines(bool val)
        {

            if (val)
            {
                if (gLines.Children.Count == 0)
                {
                    var lineSpacing = 100.0;
                    var lineMaxExtent = 40;

                    // With spacing 100 and extent 40, lines run from -2000 to 2000; the loop bound
                    // is 2050, so i takes 41 values, -2000 to 2000 inclusive, and the last line
                    // survives floating-point accumulation.
                    var lineStart = -(lineMaxExtent / 2.0) * lineSpacing;
                    var lineEnd = (lineMaxExtent / 2.0) * lineSpacing;

                    var lineExtent = lineEnd + lineSpacing / 2;
                    var lineThicknessCenter = 3.0;
                    var lineThicknessNormal = 1.0;

                    var brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#88000000"));

                    for (var i = lineStart; i < lineExtent; i += lineSpacing)
                    {
                        // The line through the origin is drawn thicker, 3 instead of 1, to mark
                        // the centre axes.
                        var thickness = i.EqualsInAcc(0) ? lineThicknessCenter : lineThicknessNormal;

                        var lineX = new Line { X1 = i, X2 = i, Y1 = lineStart, Y2 = lineEnd, Stroke = brush, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, };
                        lineX.StrokeThickness = thickness;


                        gLines.Children.Add(lineX);

                        var lineY = new Line { Y1 = i, Y2 = i, X1 = lineStart, X2 = lineEnd, Stroke = brush, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, };
                        lineY.StrokeThickness = thickness;

                        gLines.Children.Add(lineY);

                    }
                }
                gLines.Visibility = Visibility.Visible;
            }
            else
            {
                gLines.Visibility = Visibility.Hidden;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// A selection takes priority over the primary in the title; with neither set, the title is
        /// cleared.
        /// </summary>
        private void xUpdateTitleText()
        {
            if (SelectedElement != null) { txtTitle.Text = xBuildLocationStr(SelectedElement); }
            else if (PrimaryElement != null) { txtTitle.Text = xBuildLocationStr(PrimaryElement); }
            else { txtTitle.Text = string.Empty; }

        }
        /// <summary>
        /// hasSubs checks the root layout, not the current primary, so zoom and edit stay enabled
        /// in any drill-down of a non-empty layout. Up is disabled only at the root view.
        /// </summary>
        private void xDoDisables()
        {
            var hasSubs = mSettings.AllSubElements.Any();
            btUp.IsEnabled = !(PrimaryElement is SISettings.FloorView);
            btZoomIn.IsEnabled = btZoomOut.IsEnabled = btEditView.IsEnabled = hasSubs;
            gWelcome.Visibility = (hasSubs) ? Visibility.Collapsed : Visibility.Visible;

            // An empty layout shows the welcome text and opens the properties panel automatically;
            // the mPropsOpening check keeps the panel from being toggled closed again.
            if (!hasSubs && !mPropsOpening)
            {
                btEditView_Click(null, null);
            }
        }

        /// <summary>
        /// Rebuilds the lookup from scratch (every panel, then each of its loops' devices), then
        /// flags the devices already placed in the layout.
        /// </summary>
        private void xBuildDeviceCache()
        {
            DeviceCache = new PLADictionary<PanelDeviceSettings>();
            foreach (var panel in mSiteSettings.EnumeratePanels(true))
            {
                DeviceCache.Set(panel.Address, 0, 0, new PanelDeviceSettings(panel));

                foreach (var loop in panel.EnumerateLoops(true))
                {
                    foreach (var device in loop.EnumerateDevices(true))
                    {
                        DeviceCache.Set(panel.Address, loop.Number, device.Address, new PanelDeviceSettings(panel, loop, device));
                    }
                }
            }

            //mark off devices that are in the layout
            xProcessInUseDevices(mSettings);
        }

        /// <summary>
        /// Recursively walks AllSubElements and sets InUse on each cached entry whose location a
        /// placed device uses; locations missing from the cache are skipped.
        /// </summary>
        private void xProcessInUseDevices(SISettings.IFloorElement element)
        {
            var deviceHolder = element as SISettings.IFloorDevices;
            if (deviceHolder != null)
            {
                foreach (var subDevice in deviceHolder.SubDevices)
                {
                    PanelDeviceSettings cachedTag;
                    if (DeviceCache.TryGet(subDevice.Location.Panel, subDevice.Location.Loop, subDevice.Location.Address, out cachedTag)) 
                    { 
                        cachedTag.InUse = true;
                    }
                }
            }

            foreach (var subElement in element.AllSubElements) { xProcessInUseDevices(subElement); }
        }

        /// <summary>
        /// The target is resolved through element.Name when the storyboard is begun on that
        /// element, so the element must be named and must carry a TranslateTransform as its
        /// RenderTransform.
        /// </summary>
        private void xAnimateTranslate(FrameworkElement element, double x, double delay, double secs)
        {
            Storyboard story = new Storyboard();

            var duration = new Duration(TimeSpan.FromSeconds(secs));

            DoubleAnimation newAnimx = new DoubleAnimation(x, duration) { 
              BeginTime = TimeSpan.FromSeconds(delay),
              EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
            };

            Storyboard.SetTargetName(newAnimx, element.Name);
            Storyboard.SetTargetProperty(newAnimx, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            story.Children.Add(newAnimx);
            story.Begin(element);
        }

        /// <summary>
        /// Views are compared by reference; a null ignore list removes every element view. The
        /// matches are copied with ToArray before removal, because Children cannot be changed while
        /// it is being enumerated.
        /// </summary>
        private void xClearView(IEnumerable<UCFloorViewElement> ignoreViews)
        {
            if (ignoreViews == null) { ignoreViews = new UCFloorViewElement[0]; }
            var toRemove = gElements.Children.OfType<UCFloorViewElement>().Where(r => !ignoreViews.Any( r2 => r2 == r )).ToArray();

            foreach (var remove in toRemove)
            {
                gElements.Children.Remove(remove);
            }
        }
        private void xClearView()
        {
            xClearView(null);
        }

        private void xSelectProperties(UCFloorViewElement viewElement)
        {
            ucProps.LoadFor(this, viewElement);
        }

        /// <summary>
        /// Walks up the parent chain collecting one label per level, then reverses the list so the
        /// root comes first. A device uses its cached Address label, a floor its generated title,
        /// and other elements their Text or else their Description. For example root "Site", floor
        /// "Level 1" and device "Smoke 3" give "Site / Level 1 / Smoke 3".
        /// </summary>
        private string xBuildLocationStr(SISettings.IFloorElement element)
        {
            var items = new List<string>();

            while (element != null)
            {
                if (element is SISettings.FloorViewDevice)
                {
                    var vDevice = (SISettings.FloorViewDevice)element;
                    PanelDeviceSettings ca;
                    if (DeviceCache.TryGet(vDevice.Location.Panel, vDevice.Location.Loop, vDevice.Location.Address, out ca))
                    {
                        items.Add(ca.Address);
                    }
                    else { items.Add(element.Description); }
                }
                else if( element is SISettings.FloorViewFloor)
                {
                    items.Add(((SISettings.FloorViewFloor)element).GenerateTitle());
                }
                else { items.Add( (string.IsNullOrEmpty(element.Text)) ? element.Description : element.Text); }

                element = ((ISettings)element).SettingsParent as SISettings.IFloorElement;
            }

            items.Reverse();

            return string.Join(" / ", items);
        }

        private IEnumerable<UCFloorViewElement> xGetAllViewElements() { return gElements.Children.OfType<UCFloorViewElement>(); }

        /// <summary>
        /// At the root the parent is null, and ShowPrimary treats null as the root, so going up
        /// from the root just re-shows it.
        /// </summary>
        private void xGoUp()
        {
            if (PrimaryElement != null) { ShowPrimary(((ISettings)PrimaryElement).SettingsParent as SISettings.IFloorElement, false); }
        }

        /// <summary>
        /// Zooming in from level 0 gives -1 with scale 1.2, then -2 with scale 1.44; zooming out
        /// divides back to 1.2, and level 0 snaps to exactly 1, dropping rounding drift.
        /// </summary>
        private void xZoomIn() {
            mZoomLevel--;
            if (mZoomLevel == 0) { mZoomScale = 1; }
            else { mZoomScale *= ZOOM_STEP; }
            xUpdateZoomAndDrag();
        }

        private void xZoomOut() {
            mZoomLevel++;
            if (mZoomLevel == 0) { mZoomScale = 1; }
            else { mZoomScale /= ZOOM_STEP; }
            xUpdateZoomAndDrag(); 
        }

        /// <summary>
        /// Used when the background is clicked: reselects the primary, using the root settings
        /// object when the primary is a FloorView.
        /// </summary>
        private void xSelectDefault()
        {
            if (PrimaryElement != null)
            {
                if (PrimaryElement is SISettings.FloorView) { SelectElement(mSettings); }
                else { SelectElement(PrimaryElement); }
            }
            else
            {
                SelectViewElement(null);
            }
        }

        /// <summary>
        /// gElements and gLines are given zero size, so their children are positioned around a
        /// point that tranDrag places at the host centre, shifted by the pan offset. Because the
        /// offset is y-up, Y is added where X is subtracted.
        /// </summary>
        private void xUpdateZoomAndDrag()
        {
            gElementsHost.Width = gMain.ActualWidth;
            gElementsHost.Height = gMain.ActualHeight;

            gElements.Width = 0;
            gElements.Height = 0;
            gLines.Width = 0;
            gLines.Height = 0;

            //update the transform
            tranZoom.ScaleX = mZoomScale;
            tranZoom.ScaleY = mZoomScale;
            tranDrag.X = gElementsHost.ActualWidth / 2 - mDragOffset.X;
            tranDrag.Y = gElementsHost.ActualHeight / 2 + mDragOffset.Y;

            // A scale of 1.44 is shown as "144.00" inside the ZoomNumber text; at scale 1 the text
            // is cleared.
            if (mZoomScale.EqualsInAcc(1.0)) { txtInfo.Text = string.Empty; }
            else { txtInfo.Text = string.Format(Lorletor.SI.Common.Properties.Resources.ZoomNumber, string.Format("{0:0.00}", mZoomScale * 100)); }
        }

        #endregion

        #region event handlers
        private void btUp_Click(object sender, RoutedEventArgs e)
        {
            xGoUp();
        }

        private void btZoomIn_Click(object sender, RoutedEventArgs e)
        {
            xZoomIn();
        }

        private void btZoomOut_Click(object sender, RoutedEventArgs e)
        {
            xZoomOut();
        }

        /// <summary>
        /// Toggles the properties panel by animating its width to RequiredDisplyWith or to 0, and
        /// slides the button strip by the same amount so it stays beside the panel. It is also
        /// called with null arguments from xDoDisables and mnuEdit_Click. Each element then
        /// refreshes its border highlight, which depends on whether the panel is showing.
        /// </summary>
        private void btEditView_Click(object sender, RoutedEventArgs e)
        {
            var size = ucProps.RequiredDisplyWith;
            var secs = UCFloorView.PROPSOPEN_SECS;

            if (mPropsOpening)
            {
                var anim = new DoubleAnimation(0.0, new Duration(TimeSpan.FromSeconds(secs))) { 
                    EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
                };
                ucProps.BeginAnimation(WidthProperty, anim);
                ucProps.IsEnabled = false;
                btEditView.ToolTip = Lorletor.SI.Common.Properties.Resources.ShowProperties;
                xAnimateTranslate(gButtons, 0, 0, secs);
                mPropsOpening = false;
            }
            else
            {
                var anim = new DoubleAnimation(size, new Duration(TimeSpan.FromSeconds(secs))) {
                    EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
                };
                ucProps.BeginAnimation(WidthProperty, anim);
                xAnimateTranslate(gButtons, -size, 0, secs);
                mPropsOpening = true;
                btEditView.ToolTip = Lorletor.SI.Common.Properties.Resources.HideProperties;
                ucProps.IsEnabled = true;
            }

            //tell each element if props shown or hidden
            foreach (var view in xGetAllViewElements()) { view.UpdateBorderHighlight(); }
        }

        /// <summary>
        /// Only a double-click on empty background, not on an element view, returns to the root
        /// view.
        /// </summary>
        private void UserControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            if (e.OriginalSource == gElements || e.OriginalSource == gElementsHost)
            {
                ShowPrimary(mSettings, false);
            }
            
        }

        private void control_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            xUpdateZoomAndDrag();
        }

        /// <summary>
        /// Focuses the view and reselects the default element. Dragging starts only when the layout
        /// has sub-elements (the welcome text is collapsed); mouse capture keeps move and up events
        /// arriving even outside the control.
        /// </summary>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FocusForInput();
            xSelectDefault();
            if (gWelcome.Visibility == Visibility.Collapsed)
            {
                mDragStartPos = CalculateMousePosition(gElementsHost);
                mDragOffsetStartPos = mDragOffset;
                CaptureMouse();
            }
            e.Handled = true;
        }

        /// <summary>
        /// delta is start minus current, so moving the mouse 10 units right lowers the offset X by
        /// 10, and tranDrag.X grows by 10: the content follows the mouse. The grid appears once the
        /// drag exceeds 1 unit on either axis.
        /// </summary>
        private void UserControl_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (IsMouseCaptured)
            {
                var pos = CalculateMousePosition(gElementsHost);
                var delta = mDragStartPos - pos;
                mDragOffset = new Point(
                    mDragOffsetStartPos.X + delta.X,
                    mDragOffsetStartPos.Y + delta.Y);
                xUpdateZoomAndDrag();
                ShowLines(delta.X < -1 || delta.X > 1 || delta.Y < -1 || delta.Y > 1);
            }     
        }

        /// <summary>
        /// Applies the final offset the same way as MouseMove, then hides the grid and ends the
        /// capture.
        /// </summary>
        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IsMouseCaptured)
            {
                var pos = CalculateMousePosition(gElementsHost);
                var delta = mDragStartPos - pos;
                mDragOffset = new Point(
                    mDragOffsetStartPos.X + delta.X,
                    mDragOffsetStartPos.Y + delta.Y);
                xUpdateZoomAndDrag();
                ShowLines(false);
                ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// Keys act only while the element host has focus. Panning is allowed only when the layout
        /// has sub-elements (the zoom buttons are enabled) and no mouse drag is in progress.
        /// </summary>
        private void UserControl_Key(object sender, KeyEventArgs e)
        {
            if (!gElementsHost.IsFocused) { return; }

            var dragDelta = 5;

            switch (e.Key)
            {
                case Key.Back: 
                    if (btUp.IsEnabled) { xGoUp(); e.Handled = true; }
                    break;
                case Key.Return:
                case Key.Space:
                    // Compares references with != rather than IsSameID.
                    if (SelectedElement != null && SelectedElement != PrimaryElement)
                    {
                        ShowPrimary(SelectedElement, false);
                        e.Handled = true;
                    }
                    break;
                // Resets pan and zoom. The drag start is recomputed as well, so a drag in progress
                // continues from the reset position.
                case Key.Home: 
                    if (btZoomOut.IsEnabled && btZoomIn.IsEnabled)
                    {
                        mDragOffset = default(Point);
                        mDragStartPos = CalculateMousePosition(gElementsHost);
                        mDragOffsetStartPos = mDragOffset;
                        mZoomLevel = 0;
                        mZoomScale = 1;
                        xUpdateZoomAndDrag();
                        e.Handled = true;
                    }
                    break;
                case Key.Up:
                    // Up lowers the offset Y by 5, which moves tranDrag.Y up by 5; each arrow
                    // moves the content 5 units in its own direction.
                    if (btZoomOut.IsEnabled && btZoomIn.IsEnabled && !this.IsMouseCaptured) { mDragOffset -= new Vector(0, dragDelta); xUpdateZoomAndDrag(); e.Handled = true; }
                    break;
                case Key.Down:
                    if (btZoomOut.IsEnabled && btZoomIn.IsEnabled && !this.IsMouseCaptured) { mDragOffset += new Vector(0, dragDelta); xUpdateZoomAndDrag(); e.Handled = true; }
                    break;

                case Key.Left:
                    if (btZoomOut.IsEnabled && btZoomIn.IsEnabled && !this.IsMouseCaptured) { mDragOffset += new Vector(dragDelta, 0); xUpdateZoomAndDrag(); e.Handled = true; }
                    break;
                case Key.Right:
                    if (btZoomOut.IsEnabled && btZoomIn.IsEnabled && !this.IsMouseCaptured) { mDragOffset -= new Vector(dragDelta, 0); xUpdateZoomAndDrag(); e.Handled = true; }
                    break;
                case Key.Delete:

                    // Deleting needs the properties panel open and a selection other than the
                    // primary.
                    if (SelectedElement != null && SelectedElement != PrimaryElement && mPropsOpening) { ucProps.Delete(); e.Handled = true; }
                    break;
                case Key.Escape:
                    // At the root Up is disabled, so Escape does nothing there; elsewhere it
                    // selects the primary.
                    if (btUp.IsEnabled && PrimaryElement != null) { SelectElement( PrimaryElement ); e.Handled = true; }
                    break;

                case Key.Add:
                case Key.OemPlus:
                    if (btZoomIn.IsEnabled) { xZoomIn(); e.Handled = true; }
                    break;
                case Key.Subtract:
                case Key.OemMinus:
                    if (btZoomOut.IsEnabled) {xZoomOut(); e.Handled = true; }
                    break;
                // Tab moves through the primary's sub-elements, and Shift+Tab goes backwards. From
                // the primary it goes to the first or last sub. Stepping past either end selects
                // the primary but leaves the event unhandled, so normal focus navigation also
                // runs. A selection not found in the list does nothing.
                case Key.Tab:
                    if (SelectedElement != null && PrimaryElement != null)
                    {
                        bool handled = false;
                        bool backwards = (Keyboard.Modifiers & ModifierKeys.Shift) > 0;

                        SISettings.IFloorElement newSelect = null;

                        if (SelectedElement == PrimaryElement) { 
                            newSelect = backwards ? PrimaryElement.AllSubElements.LastOrDefault() : PrimaryElement.AllSubElements.FirstOrDefault();
                            handled =  newSelect != null;
                        }
                        else
                        {
                            var view = new List<SISettings.IFloorElement>( PrimaryElement.AllSubElements );
                            int idx = view.IndexOf(SelectedElement);
                            if (idx >= 0)
                            {
                                if (backwards)
                                {
                                    idx--;
                                    if (idx >= 0) { newSelect = view[idx]; handled = true; }
                                    else { newSelect = PrimaryElement; }
                                }
                                else
                                {
                                    idx++;
                                    if (idx < view.Count) { newSelect = view[idx]; handled = true; }
                                    else { newSelect = PrimaryElement; }
                                }
                                
                            }
                        }

                        if (newSelect != null) 
                        {
                            SelectElement(newSelect);
                            if (handled) { e.Handled = true; }
                        }
                    }

                    break;

            }


        }

        /// <summary>
        /// Colours were already applied in the constructor, so only the title and buttons are
        /// refreshed. Then the requested device is shown, or else the root view.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateFromSettings(false);
            if (mDefaultSelectID == null || !ShowDevice(mDefaultSelectID))
            {
                ShowPrimary(mSettings, false);
            }
        }

        private void mnuAdd_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedElement != null && ucProps.IsAddable) { ucProps.Add(); }
        }

        private void mnuEdit_Click(object sender, RoutedEventArgs e)
        {
            if (!mPropsOpening) { btEditView_Click(null, null); }
        }

        private void mnuView_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedElement != null && SelectedElement != PrimaryElement) { ShowPrimary(SelectedElement, false); }
        }

        private void mnuDelete_Click(object sender, RoutedEventArgs e)
        {
            if (ucProps.IsDeletable) { ucProps.Delete(); }
        }

        private void mnuJump_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedElement is SISettings.FloorViewDevice && ucProps.IsJumpToViewable) { ucProps.JumpToLoopView(); }
        }

        /// <summary>
        /// Before the element menu opens, sets each item's label and visibility from the properties
        /// panel's current state. First throws if a named item is missing from the menu.
        /// </summary>
        private void gElements_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (mElementMenu == null) { return; }

            var items = new List<MenuItem>(mElementMenu.Items.OfType<MenuItem>());
            
            var mnuAdd = items.First( r => r.Name == "mnuAdd");
            mnuAdd.Header = ucProps.AddLabel;
            mnuAdd.Visibility = ucProps.IsAddable ? Visibility.Visible : Visibility.Collapsed;

            var mnuDelete = items.First(r => r.Name == "mnuDelete");
            mnuDelete.Header = ucProps.DeleteLabel;
            mnuDelete.Visibility = ucProps.IsDeletable ? Visibility.Visible : Visibility.Collapsed;

            var mnuJump = items.First(r => r.Name == "mnuJump");
            mnuJump.Header = ucProps.JumpLabel;
            mnuJump.Visibility = ucProps.IsJumpToViewable ? Visibility.Visible : Visibility.Collapsed;
            
            e.Handled = true;
        }

        /// <summary>
        /// One wheel notch is 120 units and the division is integer, so a Delta of 240 zooms two
        /// steps, -120 zooms out one, and movements under 120 do nothing.
        /// </summary>
        private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var delta = e.Delta / 120;

            if (delta > 0)
            {
                if (btZoomIn.IsEnabled)
                {
                    for (int i = 0; i < delta; i++) { xZoomIn(); }
                }
            }
            else if (delta < 0)
            {
                if (btZoomOut.IsEnabled)
                {
                    for (int i = delta; i < 0; i++) { xZoomOut(); }
                }
            }

            e.Handled = true;
        }

        private void mnuUp_Click(object sender, RoutedEventArgs e)
        {
            if (btUp.IsEnabled) { btUp_Click(null, null); }
        }

        /// <summary>
        /// Selects the primary first so the properties panel, and therefore the Add item, reflects
        /// it; the Up item mirrors the Up button's state.
        /// </summary>
        private void gMain_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (mPrimaryMenu == null) { return; }

            SelectElement(PrimaryElement);

            var items = new List<MenuItem>(mPrimaryMenu.Items.OfType<MenuItem>());

            var mnuUp = items.First(r => r.Name == "mnuUp");
            mnuUp.IsEnabled = btUp.IsEnabled;

            var mnuAdd = items.First(r => r.Name == "mnuAddPrimary");
            mnuAdd.Header = ucProps.AddLabel;
            mnuAdd.Visibility = ucProps.IsAddable ? Visibility.Visible : Visibility.Collapsed; 

            e.Handled = true;
        }

        #endregion
        #region PanelDeviceSettings Cache class

        /// <summary>
        /// Lookup entry for a panel or a device on a loop; InUse is set when the layout places a
        /// device at its location.
        /// </summary>
        public class PanelDeviceSettings
        {
            public SISettings.Device DeviceSettings { get; private set; }
            public SISettings.Loop LoopSettings { get; private set; }
            public SISettings.Panel PanelSettings { get; private set; }
            public bool InUse { get; set; }

            /// <summary>
            /// The device wins over the panel. Each uses its Text when that is not empty, otherwise
            /// its address formatted through the AddressNumber resource; with neither set, the
            /// result is empty.
            /// </summary>
            public string Address
            {
                get
                {
                    if (DeviceSettings != null)
                    {
                        if (!string.IsNullOrEmpty(DeviceSettings.Text)) { return DeviceSettings.Text; }
                        else { return string.Format(Lorletor.SI.Common.Properties.Resources.AddressNumber, DeviceSettings.Address); }
                    }
                    else if (PanelSettings != null)
                    {
                        if (!string.IsNullOrEmpty(PanelSettings.Text)) { return PanelSettings.Text; }
                        else { return string.Format(Lorletor.SI.Common.Properties.Resources.AddressNumber, PanelSettings.Address); }
                    }
                    else { return string.Empty; }
                }
            }

            /// <summary>
            /// Returns the device settings when present, otherwise the panel settings.
            /// </summary>
            public ISettingsIdentifiable Settings
            {
                get { return (ISettingsIdentifiable)DeviceSettings ?? (ISettingsIdentifiable)PanelSettings; }
            }

            public PanelDeviceSettings(SISettings.Panel panel, SISettings.Loop loop, SISettings.Device device)
            {
                this.PanelSettings = panel;
                this.LoopSettings = loop;
                this.DeviceSettings = device;
            }
            /// <summary>
            /// Panel-only entry: with no loop or device, Address and Settings both describe the
            /// panel.
            /// </summary>
            public PanelDeviceSettings(SISettings.Panel panel)
            {
                this.PanelSettings = panel;
                LoopSettings = null;
                DeviceSettings = null;
            }
        }

        #endregion
    }

}
