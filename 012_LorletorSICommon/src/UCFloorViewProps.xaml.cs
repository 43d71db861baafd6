/*
 * A WPF property panel edits whichever floor-view element is selected in the parent floor view.
 * LoadFor copies the element's settings into the editors and shows only the editors that fit the
 * element's runtime type. While loading, the mIgnore flag keeps the change handlers from writing
 * those values back. After that, each edit is written straight into the element and then redrawn,
 * either by the element's own view or, for a whole floor view, by the parent. Add, Delete and the
 * jump button work on the element through the parent UCFloorView, and every handler does nothing
 * until LoadFor has set an element.
 */
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.SI.Config;
using Lorletor.SI.Common.Properties;
using Lorletor.WPF;

namespace Lorletor.SI.Common
{
    public partial class UCFloorViewProps : UserControl
    {
		/// <summary>
		/// A placeholder that is always the first entry in the image list. It is compared by
		/// reference, and choosing it clears the element's image filename.
		/// </summary>
		private static readonly SettingsZipBase.FileAttachment DEFAULT_IMAGE = new SettingsZipBase.FileAttachment { Filename = Lorletor.SI.Common.Properties.Resources.DefaultImage };
        /// <summary>
        /// Added to the image list only when the element names an image file that none of the
        /// attachments match, so the broken reference still shows as a choice.
        /// </summary>
        private static readonly SettingsZipBase.FileAttachment MISSING_IMAGE = new SettingsZipBase.FileAttachment { Filename = Lorletor.SI.Common.Properties.Resources.MissingImage };
        /// <summary>
        /// The owning floor view, set by LoadFor. It supplies the attachments, the device cache and
        /// the redraw calls, and LoadForNone does not clear it.
        /// </summary>
        private UCFloorView mParent;
        /// <summary>
        /// The element being edited. When it is null, nothing is loaded and every change handler
        /// returns at once.
        /// </summary>
        private UCFloorViewElement mViewElement;
        /// <summary>
        /// True while LoadFor or LoadForNone fill the editors, so the change handlers that fire
        /// then do not copy the loaded values back into the element.
        /// </summary>
        private bool mIgnore;

        /// <summary>
        /// The button captions live in the Content of each wrapper's SettingElement, which is read
        /// and written as a Button.
        /// </summary>
        public string HeaderLabel { get { return txtTitle.Text; } set { txtTitle.Text = value; } }
        public string AddLabel { get { return (btAdd.SettingElement as Button).Content as string; } set { (btAdd.SettingElement as Button).Content = value; } }
        public string DeleteLabel { get { return (btDelete.SettingElement as Button).Content as string; } set { (btDelete.SettingElement as Button).Content = value; } }
		public string JumpLabel { get { return (btJump.SettingElement as Button).Content as string; } set { (btJump.SettingElement as Button).Content = value; } }

		/// <summary>
		/// Editors are Collapsed rather than Hidden, so a hidden editor takes no layout space, and
		/// each getter simply reads the editor's current visibility.
		/// </summary>
		public bool IsPositional { get { return gPositioning.Visibility == Visibility.Visible; } set { gPositioning.Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }
        public bool IsFloorable { get { return numFloor.Visibility == Visibility.Visible; } set { numFloor.Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }
        public bool IsScalable { get { return gScaling.Visibility == Visibility.Visible; } set { gScaling.Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }
        public bool IsNamable { get { return txtName.Visibility == Visibility.Visible; } set { txtName.Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }
        public bool IsImagable { get { return cboImage.Visibility == Visibility.Visible; } set { cboImage.Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }
        public bool IsBackColorable { get { return cpBG.Visibility == Visibility.Visible; } set { cpBG.Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }
        public bool IsTextBackColorable { get { return cpTBG.Visibility == Visibility.Visible; } set { cpTBG.Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }
        public bool IsTextColorable { get { return cpText.Visibility == Visibility.Visible; } set { cpText.Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }
        /// <summary>
        /// One flag shows or hides both the border width and the border colour editors, but the
        /// getter reads only the width editor.
        /// </summary>
        public bool IsBorderable { get { return numBorder.Visibility == Visibility.Visible; } set { numBorder.Visibility = cpBorder.Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }
		/// <summary>
		/// The group holding the Add, Delete and Jump buttons is collapsed only when all three
		/// buttons are hidden. The check reads the getters after the change, so the order in which
		/// the flags are set does not matter.
		/// </summary>
		public bool IsAddable { get { return btAdd.Visibility == Visibility.Visible; } set { btAdd.Visibility = value ? Visibility.Visible : Visibility.Collapsed; if (!IsAddable && !IsDeletable && !IsJumpToViewable) gAddDelete.Visibility = Visibility.Collapsed; else gAddDelete.Visibility = Visibility.Visible; } }
		public bool IsDeletable { get { return btDelete.Visibility == Visibility.Visible; } set { btDelete.Visibility = value ? Visibility.Visible : Visibility.Collapsed; if (!IsAddable && !IsDeletable && !IsJumpToViewable) gAddDelete.Visibility = Visibility.Collapsed; else gAddDelete.Visibility = Visibility.Visible; } }
		public bool IsJumpToViewable { get { return btJump.Visibility == Visibility.Visible; } set { btJump.Visibility = value ? Visibility.Visible : Visibility.Collapsed; if (!IsAddable && !IsDeletable && !IsJumpToViewable) gAddDelete.Visibility = Visibility.Collapsed; else gAddDelete.Visibility = Visibility.Visible; } }

        public bool IsDeviceAddable { get { return gAddDevices.Visibility == Visibility.Visible; } set { gAddDevices.Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }

        /// <summary>
        /// The fixed width of gMain plus its left and right margins. For example, a width of 300
        /// with margins of 5 and 5 gives 310.
        /// </summary>
        public double RequiredDisplyWith { get { return gMain.Width + gMain.Margin.Left + gMain.Margin.Right; } }

        public string Text { get { return (txtName.SettingElement as TextBox).Text; } set { (txtName.SettingElement as TextBox).Text = value; } }
        /// <summary>
        /// When a picker has no colour chosen, the getter falls back: white for the background,
        /// transparent for the text background, and black for text and border.
        /// </summary>
        public System.Windows.Media.Color BackColor { get { return (cpBG.SettingElement as Xceed.Wpf.Toolkit.ColorPicker).SelectedColor ?? System.Windows.Media.Colors.White; } set { (cpBG.SettingElement as Xceed.Wpf.Toolkit.ColorPicker).SelectedColor = value; } }
        public System.Windows.Media.Color TextBackColor { get { return (cpTBG.SettingElement as Xceed.Wpf.Toolkit.ColorPicker).SelectedColor ?? System.Windows.Media.Colors.Transparent; } set { (cpTBG.SettingElement as Xceed.Wpf.Toolkit.ColorPicker).SelectedColor = value; } }
        public System.Windows.Media.Color TextColor { get { return (cpText.SettingElement as Xceed.Wpf.Toolkit.ColorPicker).SelectedColor ?? System.Windows.Media.Colors.Black; } set { (cpText.SettingElement as Xceed.Wpf.Toolkit.ColorPicker).SelectedColor = value; } }
        public System.Windows.Media.Color BorderColor { get { return (cpBorder.SettingElement as Xceed.Wpf.Toolkit.ColorPicker).SelectedColor ?? System.Windows.Media.Colors.Black; } set { (cpBorder.SettingElement as Xceed.Wpf.Toolkit.ColorPicker).SelectedColor = value; } }
        
        /// <summary>
        /// An empty numeric box reads as 0 for position, border width and floor number, but as 1
        /// for scale, so a blank scale means no scaling.
        /// </summary>
        public double LocationX { get { return (numX.SettingElement as Xceed.Wpf.Toolkit.DoubleUpDown).Value ?? 0; } set { (numX.SettingElement as Xceed.Wpf.Toolkit.DoubleUpDown).Value = value; } }
        public double LocationY { get { return (numY.SettingElement as Xceed.Wpf.Toolkit.DoubleUpDown).Value ?? 0; } set { (numY.SettingElement as Xceed.Wpf.Toolkit.DoubleUpDown).Value = value; } }
        public double Scale { get { return (numScale.SettingElement as Xceed.Wpf.Toolkit.DoubleUpDown).Value ?? 1; } set { (numScale.SettingElement as Xceed.Wpf.Toolkit.DoubleUpDown).Value = value; } }
        public int BorderWidth { get { return (numBorder.SettingElement as Xceed.Wpf.Toolkit.IntegerUpDown).Value ?? 0; } set { (numBorder.SettingElement as Xceed.Wpf.Toolkit.IntegerUpDown).Value = value; } }
        public int FloorNumber { get { return (numFloor.SettingElement as Xceed.Wpf.Toolkit.IntegerUpDown).Value ?? 0; } set { (numFloor.SettingElement as Xceed.Wpf.Toolkit.IntegerUpDown).Value = value; } }

        /// <summary>
        /// Returns null when nothing is selected or the selected item is not a FileAttachment.
        /// </summary>
        public SettingsZipBase.FileAttachment Image { get { return (cboImage.SettingElement as ComboBox).SelectedItem as SettingsZipBase.FileAttachment; } set { (cboImage.SettingElement as ComboBox).SelectedItem = value; } }

		public UCFloorViewProps()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Resets the panel to an empty state: it drops the current element, blanks the header, add
        /// and delete labels, and hides every optional editor and button. JumpLabel is left as it
        /// is.
        /// </summary>
        public void LoadForNone()
        {
            mViewElement = null;
            try
            {
                // The finally block turns mIgnore off again even if a setter throws, so later user
                // edits are not silently ignored.
                mIgnore = true;
                HeaderLabel = string.Empty;
                AddLabel = string.Empty;
                DeleteLabel = string.Empty;
                IsAddable = false;
                IsDeletable = false;
                IsDeviceAddable = false;
                IsJumpToViewable = false;
                IsNamable = false;
                IsFloorable = false;
                IsBackColorable = false;
                IsTextBackColorable = false;
                IsTextColorable = false;
                IsBorderable = false;
                IsImagable = false;
                IsPositional = false;
                IsScalable = false;
            }
            finally
            {
                mIgnore = false;
            }
        }
        /// <summary>
        /// Loads the panel for one view element. Passing null leaves the panel in the LoadForNone
        /// state, although mParent is still replaced.
        /// </summary>
        public void LoadFor(UCFloorView parent, UCFloorViewElement viewElement)
        {
            // Resetting first hides the editors the previous element turned on, so only those
            // switched on below stay visible.
            LoadForNone();
            mParent = parent;
            mViewElement = viewElement;
            if (mViewElement == null)
            {
                LoadForNone();
                return;
            }
            // Gives the element view a back reference to this panel.
            mViewElement.PropsWindow = this;

            try
            {
                mIgnore = true;

                // The image choices are the placeholder first, followed by every attachment that
                // Files.sIsImageFile accepts, sorted by filename.
                List<SettingsZipBase.FileAttachment> images= new List<SettingsZipBase.FileAttachment>();
                images.Add(DEFAULT_IMAGE);
                images.AddRange(from r in mParent.ZipSettings.Attachments
                                where Files.sIsImageFile(r.Filename)
                                orderby r.Filename
                                select r);

                (cboImage.SettingElement as ComboBox).ItemsSource = images;

                // These casts do not depend on each other. An element can match more than one of
                // them, and each non-null match turns on its own editors below.
                SISettings.FloorView floorView = viewElement.Element as SISettings.FloorView;
                SISettings.FloorViewBuilding building = viewElement.Element as SISettings.FloorViewBuilding;
                SISettings.FloorViewFloor floor = viewElement.Element as SISettings.FloorViewFloor;
                SISettings.FloorViewSection section = viewElement.Element as SISettings.FloorViewSection;
                SISettings.IFloorDevices iDevices = viewElement.Element as SISettings.IFloorDevices;
                SISettings.FloorViewDevice device = viewElement.Element as SISettings.FloorViewDevice;
                SISettings.FloorViewPositional positional = viewElement.Element as SISettings.FloorViewPositional;
                SISettings.FloorViewElement fvElement = viewElement.Element as SISettings.FloorViewElement;
                if (positional != null)
                {
                    // Position editors appear only when the element is not shown as the primary
                    // element. The scale comes from ScaleParent when it is primary and from
                    // ScaleSub otherwise, the same split that pos_ValueChanged uses when writing
                    // back.
                    IsPositional = !viewElement.IsPrimaryShown;
                    IsScalable = true;
                    Scale = viewElement.IsPrimaryShown ? positional.ScaleParent : positional.ScaleSub;
                    LocationX = positional.X;
                    LocationY = positional.Y;
                }

                // The placeholder is selected first, so an element without a usable image shows
                // the default entry.
                Image = DEFAULT_IMAGE;
                if (fvElement != null)
                {
                    // A device gets no name or image editors, but it still falls through to the
                    // colour and border editors below.
                    if (device == null)
                    {
                        IsNamable = true;
                        IsImagable = true;
                        if (fvElement.Image != null)
                        {
                            // The stored filename is looked up among the attachments, so the
                            // selection is the attachment instance that sits in the ComboBox list.
                            SettingsZipBase.FileAttachment fileAttachment = mParent.ZipSettings.Attachments.FirstOrDefault(r => r.Filename == fvElement.Image.Filename);
                            if (fileAttachment != null)
                                Image = fileAttachment;

                            // If the element names a file, say "plan.png", and no attachment has
                            // that name, the missing-image entry is added and selected instead of
                            // the default.
                            if (!string.IsNullOrEmpty(fvElement.Image.Filename))
                            {
                                if (fileAttachment == null || fileAttachment == DEFAULT_IMAGE)
                                {
                                    // Setting ItemsSource to null before assigning the same list
                                    // again makes the ComboBox read the list afresh, because
                                    // assigning the same instance alone would not change the
                                    // property.
                                    images.Add(MISSING_IMAGE);
                                    (cboImage.SettingElement as ComboBox).ItemsSource = null;
                                    (cboImage.SettingElement as ComboBox).ItemsSource = images;
                                    Image = MISSING_IMAGE;
                                }
                            }
                        }
                        // A null text is shown as an empty box.
                        Text = fvElement.Text ?? string.Empty;
                    }
                    IsTextColorable = true;
                    IsBackColorable = true;
                    IsTextBackColorable = true;
                    IsBorderable = true;
                    TextColor = fvElement.TextColor;
                    BackColor = fvElement.BackColor;
                    TextBackColor = fvElement.TextBackColor;
                    BorderColor = fvElement.BorderColor;
                    BorderWidth = fvElement.BorderWidth;
                }
            
                if (iDevices != null)
                {
                    // The device-adding panel is offered only when this element is the parent's
                    // current primary element, and only then is the device list loaded.
                    IsDeviceAddable = mParent.PrimaryElement.IsSameID(mViewElement.Element);
                    if (IsDeviceAddable)
                        ucDevices.LoadFor(mParent, mViewElement, false);
                }

                // This chain is else-if, so only the first match in the order floor view,
                // building, floor, section, device decides the Add, Delete, Floor and Jump
                // editors. A floor view also loads its own background and text colours.
                if (floorView != null)
                {
                    IsAddable = true;
                    IsTextColorable = true;
                    IsBackColorable = true;
                    BackColor = floorView.BackColor;
                    TextColor = floorView.TextColor;
                }
                else if (building != null)
                {
                    IsAddable = true;
                    IsDeletable = true;
                }
                else if (floor != null)
                {
                    FloorNumber = floor.FloorNumber;
                    IsAddable = true;
                    IsDeletable = true;
                    IsFloorable = true;
                }
                else if (section != null)
                {
                    IsDeletable = true;
                }
                else if (device != null)
                {
                    IsDeletable = true;
                    IsJumpToViewable = true;
                }

                // Captions are built from resource format strings with the element's Description,
                // or its ChildDescription for the Add button.
                HeaderLabel = string.Format(Lorletor.SI.Common.Properties.Resources.PropertiesText, viewElement.Element.Description);
                AddLabel = string.Format(Lorletor.SI.Common.Properties.Resources.AddText, viewElement.Element.ChildDescription);
                DeleteLabel = string.Format(Lorletor.SI.Common.Properties.Resources.DeleteText, viewElement.Element.Description);
            }
            finally
            {
                mIgnore = false;
            }
        }
        /// <summary>
        /// Asks the element to create a child and does nothing if AddSub returns null.
        /// </summary>
        public void Add()
        {
            if (mViewElement == null)
                return;

            SISettings.IFloorElement newElement = mViewElement.Element.AddSub();
            if (newElement == null)
                return;

            // The parent links are rebuilt after the addition, which Delete later relies on
            // through SettingsParent.
            mParent.Settings.BuildParentTree();

            // If the element is not the primary element, the view switches to show it as primary
            // and then selects the new child. Otherwise the child is added to the current view,
            // selected and animated to position (0, 0).
            if (!mViewElement.Element.IsSameID(mParent.PrimaryElement))
            {
                mParent.ShowPrimary(mViewElement.Element, true);
                mParent.SelectElement(newElement);
            }
            else
            {
                UCFloorViewElement viewElement = mParent.AddElement(newElement, true, true);
                mParent.SelectViewElement(viewElement);
                viewElement.AnimateToSub(0, 0);
            }
        }
        /// <summary>
        /// Removes the element from its parent and shows that parent as primary. An element whose
        /// SettingsParent is not an IFloorElement cannot be deleted this way.
        /// </summary>
        public void Delete()
        {
            if (mViewElement == null)
                return;

            SISettings.IFloorElement parent = mViewElement.Element.SettingsParent as SISettings.IFloorElement;
            if (parent == null)
                return;

            // Confirmation is asked for only when the element has sub-elements; a leaf element is
            // removed without a prompt.
            if (mViewElement.Element.AllSubElements.Any())
            {
                if (DependencyObjectEx.FormsMessageBox(this, mParent.ParentForm, Lorletor.SI.Common.Properties.Resources.DeleteFVContainerElementMsg, Lorletor.SI.Common.Properties.Resources.PleaseConfirm, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.OK)
                    return;
            }

            parent.RemoveSub(mViewElement.Element);

            // A removed device is marked as not in use in the parent's device cache, looked up by
            // panel, loop and address, so it can be placed again. The device list is then
            // refreshed.
            SISettings.FloorViewDevice device = mViewElement.Element as SISettings.FloorViewDevice;
            if (device != null)
            {
                UCFloorView.PanelDeviceSettings ds;
                if (mParent.DeviceCache.TryGet(device.Location.Panel, device.Location.Loop, device.Location.Address, out ds))
                    ds.InUse = false;

                ucDevices.LoadRefresh();
            }
			mParent.ShowPrimary(parent, true);
        }
		/// <summary>
		/// Only a device has a location to jump to; for any other element type nothing happens.
		/// </summary>
		public void JumpToLoopView()
		{
			SISettings.FloorViewDevice device = mViewElement.Element as SISettings.FloorViewDevice;
			if (device != null)
			{
				mParent.JumpToPanelDevice(device.Location);
			}
		}
		/// <summary>
		/// Opens a 550 by 400 modal dialog for managing image attachments, then reloads the panel
		/// so the image list reflects any files that were added or removed.
		/// </summary>
		private void btImages_Click(object sender, RoutedEventArgs e)
        {
            using (DlgWPFOkCancel dlg = new DlgWPFOkCancel(Lorletor.SI.Common.Properties.Resources.ManageImageAttachments, new DlgManageImages(mParent.ParentForm, mParent.ZipSettings), true, true))
            {
                dlg.Width = 550;
                dlg.Height = 400;
                dlg.ShowDialog(mParent.ParentForm);
            }
            LoadFor(mParent, mViewElement);
        }
        private void btAdd_Click(object sender, RoutedEventArgs e)
        {
            Add();
        }
        private void btDelete_Click(object sender, RoutedEventArgs e)
        {
            Delete();
        }
		private void btJump_Click(object sender, RoutedEventArgs e)
		{
			JumpToLoopView();
		}
		/// <summary>
		/// Writes the chosen image back only when the element already has an Image object; none is
		/// created here. Choosing the placeholder stores an empty filename.
		/// </summary>
		private void cboImage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (mViewElement == null || mIgnore)
                return;

            if (mViewElement.Element.Image != null)
            {
                if (Image == DEFAULT_IMAGE)
                    mViewElement.Element.Image.Filename = string.Empty;
                else
                    mViewElement.Element.Image.Filename = Image.Filename;

                mViewElement.UpdateFromElementInstant(true);
            }
        }
        /// <summary>
        /// This handler and the other colour and border handlers below share one rule: a floor view
        /// is redrawn through the parent from the settings, and any other element redraws only its
        /// own view.
        /// </summary>
        private void cpBG_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color?> e)
        {
            if (mViewElement == null || mIgnore)
                return;

            mViewElement.Element.BackColor = BackColor;
            if (mViewElement.Element is SISettings.FloorView)
                mParent.UpdateFromSettings(true);
            else
                mViewElement.UpdateFromElementInstant(false);
        }
        private void cpTBG_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color?> e)
        {
            if (mViewElement == null || mIgnore)
                return;

            mViewElement.Element.TextBackColor = TextBackColor;
            if (mViewElement.Element is SISettings.FloorView)
                mParent.UpdateFromSettings(true);
            else
                mViewElement.UpdateFromElementInstant(false);
        }
        private void cpText_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color?> e)
        {
            if (mViewElement == null || mIgnore)
                return;

            mViewElement.Element.TextColor = TextColor;
            if (mViewElement.Element is SISettings.FloorView)
                mParent.UpdateFromSettings(true);
            else
                mViewElement.UpdateFromElementInstant(false);
        }
        private void cpBorder_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color?> e)
        {
            if (mViewElement == null || mIgnore)
                return;

            mViewElement.Element.BorderColor = BorderColor;
            if (mViewElement.Element is SISettings.FloorView)
                mParent.UpdateFromSettings(true);
            else
                mViewElement.UpdateFromElementInstant(false);
        }
        private void numBorder_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (mViewElement == null || mIgnore)
                return;

            mViewElement.Element.BorderWidth = BorderWidth;
            if (mViewElement.Element is SISettings.FloorView)
                mParent.UpdateFromSettings(true);
            else
                mViewElement.UpdateFromElementInstant(false);
        }
        /// <summary>
        /// A name change updates the element's text, then refreshes the parent from the settings
        /// and redraws the element's own view.
        /// </summary>
        private void txtName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (mViewElement == null || mIgnore)
                return;

            mViewElement.Element.Text = Text;

            mParent.UpdateFromSettings(false);
            mViewElement.UpdateFromElementInstant(false);
        }
        /// <summary>
        /// Shared by the position and scale editors. Each call writes X, Y and the scale together,
        /// with the scale going to the field that matches how the element is currently shown.
        /// </summary>
        private void pos_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (mViewElement == null || mIgnore)
                return;

            SISettings.FloorViewPositional positional = mViewElement.Element as SISettings.FloorViewPositional;
            if (positional != null)
            {
                positional.X = LocationX;
                positional.Y = LocationY;
                if (mViewElement.IsPrimaryShown)
                    positional.ScaleParent = Scale;
                else
                    positional.ScaleSub = Scale;
                mViewElement.UpdateFromElementInstant(false);
            }
        }
        /// <summary>
        /// Movability is a setting of the whole parent view, not of the element, but it is still
        /// changed only while an element is loaded and not during loading.
        /// </summary>
        private void chkMovable_Checked(object sender, RoutedEventArgs e)
        {
            if (mViewElement == null || mIgnore)
                return;

            mParent.IsMovable = true;
        }
        private void chkMovable_Unchecked(object sender, RoutedEventArgs e)
        {
            if (mViewElement == null || mIgnore)
                return;

            mParent.IsMovable = false;
        }
        /// <summary>
        /// The floor number is written back only for floor elements. The parent is refreshed as
        /// well as the element's view.
        /// </summary>
        private void numFloor_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (mViewElement == null || mIgnore)
                return;

            SISettings.FloorViewFloor floor = mViewElement.Element as SISettings.FloorViewFloor;
            if (floor != null)
            {
                floor.FloorNumber = FloorNumber;
                mParent.UpdateFromSettings(false);
                mViewElement.UpdateFromElementInstant(false);
            }
        }
	}
}
