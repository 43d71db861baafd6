/*
 * Shows the children of one TreeUnit in a list with add, duplicate and delete buttons, and owns
 * the child units it lists: every refill disposes the previous set before asking the unit for new
 * ones. The list selection decides which buttons are enabled, and double-click, Return or Space
 * asks the unit's tree to select that child. After an add, duplicate or delete, a non-null ID
 * returned by the unit is selected in the tree; a null one makes the list rebuild in place.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Lorletor.Utils.XML;

namespace Lorletor.WPF.EditTree
{
    public partial class UCChildList : UserControl, IAttachableView, IDisposable
    {
        /// <summary>
        /// Assembly holding the bundled add, trash and copy icons used when the unit has no child
        /// icon.
        /// </summary>
        protected static readonly Assembly ASS = Assembly.GetAssembly(typeof(UCChildList));

        private TreeUnit mSelectedChild;
        /// <summary>
        /// Children created for the current list, kept so they can be disposed on refill or
        /// Dispose.
        /// </summary>
        private TreeUnit[] mDisplayed;


        public TreeUnit Unit { get; private set; }

        /// <summary>
        /// The getter reads only the add button; it matches the other two because the setter always
        /// sets all three together.
        /// </summary>
        public bool IsButtonsVisible
        {
            get { return btAdd.Visibility == Visibility.Visible; }
            set { btAdd.Visibility = btDuplicate.Visibility = btDelete.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        private ContextMenu mPopup = new ContextMenu();


        //Methods
        public UCChildList(TreeUnit unit, Boolean displayButtons)
        {
            this.Unit = unit;
            InitializeComponent();

            this.IsButtonsVisible = displayButtons;
            this.DataContext = unit;
            xUpdateAddDelete();
            xFillChildren();
            // Runs last: no child is selected yet, so delete and duplicate start disabled.
            xDoDisables();
        }

        public void Dispose()
        {
            xClearChildren();
        }

        /// <summary>
        /// Swaps Unit and rebuilds the buttons, texts and listed children for the new unit.
        /// </summary>
        public void Reattach(TreeUnit unit)
        {
            this.Unit = unit;
            this.DataContext = unit;
            // The old selection belongs to children that xFillChildren is about to dispose, so it
            // is dropped first.
            this.mSelectedChild = null;
            xUpdateAddDelete();
            xFillChildren();
            xDoDisables();
        }

        /// <summary>
        /// Enables add when supported; delete and duplicate only when a child is selected
        /// </summary>
        private void xDoDisables()
        {
            btAdd.IsEnabled = Unit.SupportsAdd;
            btDelete.IsEnabled = mSelectedChild != null && Unit.SupportsDelete;
            btDuplicate.IsEnabled = mSelectedChild != null && Unit.SupportsDuplicate;
        }

        private void xUpdateAddDelete()
        {
            // With a child icon, each button shows that icon overlaid with its command image at 32
            // pixels.
            if (Unit.UriChildDefaultIcon != null)
            {
                btAdd.Image = Unit.Tree.LoadAddImage(Unit.UriChildDefaultIcon.Image64, 32);
                btDelete.Image = Unit.Tree.LoadDeleteImage(Unit.UriChildDefaultIcon.Image64, 32);
                btDuplicate.Image = Unit.Tree.LoadDuplicateImage(Unit.UriChildDefaultIcon.Image64, 32);
            }
            else
            {
                btAdd.Image = Unit.Tree.LoadImage(UriEx.sToResource(ASS, "add64.png"));
                btDelete.Image = Unit.Tree.LoadImage(UriEx.sToResource(ASS, "trash64.png"));
                btDuplicate.Image = Unit.Tree.LoadImage(UriEx.sToResource(ASS, "copy64.png"));
            }
            // With UseChildUnitTypeDesc set, the resource text is formatted with the child type, a
            // null type becoming empty.
            btAdd.Text = Unit.UseChildUnitTypeDesc ? String.Format(Properties.Resources.AddText, Unit.ChildUnitType ?? String.Empty) : Properties.Resources.Add;
            btDelete.Text = Unit.UseChildUnitTypeDesc ? String.Format(Properties.Resources.DeleteText, Unit.ChildUnitType ?? String.Empty) : Properties.Resources.Delete;
            btDuplicate.Text = Unit.UseChildUnitTypeDesc ? String.Format(Properties.Resources.DuplicateText, Unit.ChildUnitType ?? String.Empty) : Properties.Resources.Duplicate;
        }

        private void xFillChildren()
        {
            xClearChildren();
            // ToArray fixes the instances, so the children shown are the same ones disposed later.
            this.mDisplayed = Unit.CreateChildren().ToArray();
            lvMain.ItemsSource = mDisplayed;
        }

        private void xClearChildren()
        {
            if (mDisplayed == null)
            {
                return;
            }

            foreach (TreeUnit child in mDisplayed)
            {
                child.Dispose();
            }
            this.mDisplayed = null;
            this.lvMain.ItemsSource = this.mDisplayed = null;
        }

        private void btAdd_Click(object sender, RoutedEventArgs e)
        {
            // A non-null ID moves the tree's selection there; null keeps the change local, so the
            // list is refilled to show it.
            TreeID attemptSelect = Unit.ProcessAddChild();
            if (attemptSelect != null)
            {
                Unit.Tree.SelectUnit(attemptSelect, null);
            }
            else
            {
                this.xFillChildren();
            }
        }

        private void btDelete_Click(object sender, RoutedEventArgs e)
        {
            // Also reached from the Delete key, so the conditions are checked again here.
            if (mSelectedChild == null || !Unit.SupportsDelete)
            {
                return;
            }

            TreeID attemptSelect = Unit.ProcessDeleteChild(mSelectedChild);
            if (attemptSelect != null)
            {
                Unit.Tree.SelectUnit(attemptSelect, null);
            }
            else
            {
                this.xFillChildren();
            }
        }

        private void btDuplicate_Click(object sender, RoutedEventArgs e)
        {
            if (mSelectedChild == null || !Unit.SupportsDuplicate)
            {
                return;
            }

            TreeID attemptSelect = Unit.ProcessDuplicateChild(mSelectedChild);
            if (attemptSelect != null)
            {
                Unit.Tree.SelectUnit(attemptSelect, null);
            }
            else
            {
                this.xFillChildren();
            }
        }

        private void lvMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast yields null when the selection is cleared, which disables delete and
            // duplicate.
            this.mSelectedChild = lvMain.SelectedItem as TreeUnit;
            this.xDoDisables();
        }

        private void lvMain_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (mSelectedChild == null)
            {
                return;
            }

            Unit.Tree.SelectUnit(this.mSelectedChild, null);
        }

        private void lvMain_KeyUp(object sender, KeyEventArgs e)
        {
            // Return and Space open the selected child like a double-click, passing null
            // arguments, which that handler does not read.
            if (e.Key == Key.Delete && btDelete.IsEnabled)
            {
                this.btDelete_Click(sender, e);
            }
            else if (e.Key == Key.Return || e.Key == Key.Space)
            {
                this.lvMain_MouseDoubleClick(sender, null);
            }
        }

        private void lvMain_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.mPopup.IsOpen = false;
            // Right-click on the list offers only add, reusing the button's image, text and
            // handler, and no menu at all when add is hidden or disabled.
            if (this.IsButtonsVisible && btAdd.IsEnabled)
            {
                this.mPopup.Items.Clear();
                this.mPopup.Items.Add(TreeCommand.sGenerateMenuItem(this.btAdd.Image, this.btAdd.Text, new RoutedEventHandler(this.btAdd_Click)));
                this.lvMain.ContextMenu = mPopup;
            }
            else
            {
                this.lvMain.ContextMenu = null;
            }
        }

        private void item_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.mPopup.IsOpen = false;

            DependencyObject hit = e.OriginalSource as DependencyObject;
            if (hit == null)
            {
                return;
            }
            // The item's StackPanel Tag is expected to carry its child unit; clicks that reach no
            // such panel leave the menu unchanged.
            StackPanel parentPanel = hit.FindParent<StackPanel>(true);
            if (parentPanel == null)
            {
                return;
            }
            TreeUnit unit = parentPanel.Tag as TreeUnit;
            if (unit == null)
            {
                return;
            }

            this.mPopup.Items.Clear();

            foreach (TreeCommand cmd in unit.CreatePopupMenuItems())
            {
                this.mPopup.Items.Add(cmd.GenerateMenu(Unit.Tree));
            }

            // An empty command list removes the menu so no blank popup opens.
            if (mPopup.Items.Count > 0)
            {
                this.lvMain.ContextMenu = mPopup;
            }
            else
            {
                this.lvMain.ContextMenu = null;
            }
        }
    }
}
