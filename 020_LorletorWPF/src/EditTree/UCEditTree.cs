/*
 * Builds a WPF tree of TreeUnit objects from a root, creating every descendant eagerly through
 * CreateChildren and storing each unit in its node's Header and Tag. Lookups walk the nodes
 * depth-first, comparing IDs with IsSameID. A tree selection updates SelectedUnit, raises
 * OnUnitSelected, then reattaches a panel passed to SelectUnit or raises OnDisplayView with the
 * pending sub-ID. Node removal unsubscribes and disposes units while a flag suppresses selection
 * events; a full refresh keeps the root unit alive. Command icons overlay an add, copy or trash
 * image on a unit icon and are cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.WPF.Gfx;

namespace Lorletor.WPF.EditTree
{
    public partial class UCEditTree : UserControl, IDisposable
    {
        /// <summary>
        /// Display handler; its returned ViewPanel is discarded by xOnDisplayPanel.
        /// </summary>
        public delegate ViewPanel UnitDisplayEvent(TreeUnit source, TreeID subID);
        public delegate void UnitEvent(TreeUnit source);

        public const int MAX_TITLE_DISPLAY = 40;

        /// <summary>
        /// Resource names for the command images, resolved against this assembly at a requested
        /// size.
        /// </summary>
        public const string IMAGENAME_ADD = "add";
        public const string IMAGENAME_DUPLICATE = "copy";
        public const string IMAGENAME_DELETE = "trash";

        public event UnitDisplayEvent OnDisplayView;
        public event UnitEvent OnUnitSelected;
        public event UnitEvent OnUnitCommandsChanged;


        /// <summary>
        /// Node currently selected; compared on right-click to decide whether selection must be
        /// forced.
        /// </summary>
        private TreeViewItem mSelectedNode;
        private TreeUnit mSelectedUnit;
        /// <summary>
        /// Sub-ID handed to OnDisplayView by the selection handler; stored only when the target
        /// node was not already selected.
        /// </summary>
        private TreeID mSelectUnitSubID;
        private TreeUnit mRoot;
        /// <summary>
        /// Panel to reattach instead of raising OnDisplayView; set only while xSelectTreeItem runs.
        /// </summary>
        private ViewPanel mAttachToView;
        /// <summary>
        /// While true, tvMain_SelectedItemChanged ignores events, so deselecting or removing nodes
        /// during deletion does not select or display another unit.
        /// </summary>
        private Boolean mIngoreSelectionChanges;

        protected static readonly Assembly ASS = Assembly.GetAssembly(typeof(UCEditTree));
        //Images
        public static readonly ScalingImageUri IMAGE_ADD = ScalingImageUri.sCreateResourceImage(ASS, IMAGENAME_ADD, 128);
        /// <summary>
        /// Command images at 128 pixels, built from the same resource names.
        /// </summary>
        public static readonly ScalingImageUri IMAGE_DUPLICATE = ScalingImageUri.sCreateResourceImage(ASS, IMAGENAME_DUPLICATE, 128);
        public static readonly ScalingImageUri IMAGE_DELETE = ScalingImageUri.sCreateResourceImage(ASS, IMAGENAME_DELETE, 128);

        public TreeUnit Root { get { return mRoot; } }
        public TreeUnit SelectedUnit
        {
            get { return mSelectedUnit; }
            // Keeps IsSelected true on the current unit only, clearing it on the unit being
            // replaced.
            private set
            {
                if (mSelectedUnit != null)
                {
                    mSelectedUnit.IsSelected = false;
                }
                mSelectedUnit = value;
                if (mSelectedUnit != null)
                {
                    mSelectedUnit.IsSelected = true;
                }
            }
        }
        public TreeID SelectedUnitID { get { return this.SelectedUnit?.ID; } }


        private ImageCache mImages = new ImageCache();
        private ContextMenu mPopup = new ContextMenu();

        public UCEditTree()
        {
            InitializeComponent();
        }

        public void Dispose()
        {
            // Items are copied first because xDeleteNode removes them from the collection being
            // walked; unlike a refresh, this also disposes the root unit.
            foreach (TreeViewItem node in this.tvMain.Items.OfType<TreeViewItem>().ToArray())
            {
                xDeleteNode(node);
            }
            this.SelectedUnit = null;
            this.mSelectedNode = null;
            this.mSelectUnitSubID = null;
        }

        public void Init(TreeUnit root, ImageCache images)
        {
            // Old nodes and units are disposed only when the root changes; for the same root,
            // RefreshAll rebuilds and keeps the root unit alive.
            if (this.mRoot != root)
            {
                if (mRoot != null)
                {
                    foreach (TreeViewItem node in this.tvMain.Items.OfType<TreeViewItem>().ToArray())
                    {
                        xDeleteNode(node);
                    }
                }
            }
            this.mRoot = root;
            this.mImages = images;
            this.RefreshAll();
        }

        public void InitPreselect(TreeID attemptToSelectID)
        {
            // Falls back to the root when no ID is given or the ID is not in the tree.
            if (attemptToSelectID != null)
            {
                this.SelectUnit(attemptToSelectID, null);
            }
            if (this.SelectedUnit == null)
            {
                this.SelectUnit(mRoot, null);
            }
        }

        public MessageBoxResult PrintError(Exception ex)
        {
            return this.PrintError(ex.Message);
        }

        public MessageBoxResult PrintError(String msg)
        {
            return this.MessageBoxError(msg);
        }

        public MessageBoxResult PrintQuestion(String msg, String title, MessageBoxButton buttons)
        {
            // Without an owning window the box is shown unowned.
            Window owner = this.GetParentWindow();
            if (owner == null)
            {
                return MessageBox.Show(msg, title, buttons, MessageBoxImage.Question);
            }
            return MessageBox.Show(owner, msg, title, buttons, MessageBoxImage.Question);
        }

        public Boolean? ShowModalWindow(Window dlg)
        {
            Window owner = this.GetParentWindow();
            return owner == null ? dlg.ShowDialog() : dlg.ShowDialog(owner);
        }

        public void RefreshAll()
        {
            this.xRefreshTree();
        }

        public void RefreshChildren(TreeUnit unit)
        {
            TreeUnit current = this.SelectedUnit;
            // A unit not found in the tree triggers a full rebuild.
            TreeViewItem node = this.xFindTreeNode(unit.ID);
            if (node == null)
            {
                this.RefreshAll();
                return;
            }
            // Searches only the node's descendants: if the selection lies below the refreshed
            // unit, its ID is kept so the rebuilt unit with that ID can be selected again.
            TreeID removedID = (current != null && this.xFindTreeNode(node.Items, current.ID) != null) ? current.ID : null;
            this.xDeleteChildren(node);
            this.xUpdateTreeNode(node, unit);
            this.xBuildTreeChildren(node, unit);
            if (removedID != null)
            {
                // Cleared directly, not through SelectedUnit, so the old unit, already disposed by
                // xDeleteChildren, is left untouched and the handler sees a null old unit, raising
                // its events for the rebuilt one.
                this.mSelectedUnit = null;
                this.mSelectedNode = null;
                this.xSelectTreeItem(removedID, null, null);
            }

            // Redisplays the panel only when the refreshed unit is itself selected and asks for
            // it.
            if (current != null && current.ID.IsSameID(unit.ID) && unit.UpdateViewOnChildRefresh)
            {
                this.RefreshUnitPanel(unit);
            }
        }

        public void RefreshUnit(TreeUnit unit)
        {
            this.RefreshUnits(new TreeID[] { unit.ID });
        }

        /// <summary>
        /// Only header, tag and background are refreshed; children stay, and IDs missing from the
        /// tree are skipped.
        /// </summary>
        public void RefreshUnits(IEnumerable<TreeID> ids)
        {
            foreach (TreeID id in ids)
            {
                TreeUnit buffer;
                TreeViewItem node = xFindTreeNode(id, out buffer);
                if (node != null)
                {
                    this.xUpdateTreeNode(node, buffer);
                }
            }
        }

        public void RefreshUnitPanel(TreeUnit unit)
        {
            this.xOnDisplayPanel(unit, null);
        }

        public void RefreshCommands(TreeUnit unit)
        {
            this.xOnUnitCommandsChanged(unit);
        }

        public TreeUnit SelectUnit(TreeUnit unit, TreeID subID)
        {
            return this.SelectUnit(unit, subID, null);
        }

        public TreeUnit SelectUnit(TreeUnit unit, TreeID subID, ViewPanel attachView)
        {
            return this.xSelectTreeItem(unit.ID, subID, attachView);
        }

        public TreeUnit SelectUnit(TreeID id, TreeID subID)
        {
            return this.SelectUnit(id, subID, null);
        }

        public TreeUnit SelectUnit(TreeID id, TreeID subID, ViewPanel attachView)
        {
            return this.xSelectTreeItem(id, subID, attachView);
        }

        public TreeUnit FindUnit(TreeID id)
        {
            return this.xFindUnit(id);
        }

        public Window GetParentWindow()
        {
            return this.FindParentWindow();
        }

        public ImageSource LoadAddImage(Uri uri, int size)
        {
            return LoadCommandImage(uri, IMAGENAME_ADD, size);
        }

        public ImageSource LoadDuplicateImage(Uri uri, int size)
        {
            return LoadCommandImage(uri, IMAGENAME_DUPLICATE, size);
        }

        public ImageSource LoadDeleteImage(Uri uri, int size)
        {
            return LoadCommandImage(uri, IMAGENAME_DELETE, size);
        }

        public ImageSource LoadCommandImage(Uri uri, String name, int size)
        {
            return LoadCommandImage(uri, UriEx.sToSizedImage(ASS, name, size), size);
        }

        /// <summary>
        /// A null unit icon yields the plain command image. Otherwise both URIs form the cache key,
        /// e.g. icon A with trash gives A's URI, "::::" and the trash URI, and the factory overlays
        /// the command image on the icon at size by size; a load error or non-bitmap result gives
        /// null.
        /// </summary>
        public ImageSource LoadCommandImage(Uri uri, Uri cmdUri, int size)
        {
            if (uri == null)
            {
                return this.LoadImage(cmdUri);
            }
            String cacheName = uri.AbsoluteUri + "::::" + cmdUri.AbsoluteUri;
            return this.mImages.LoadImage(cacheName, () =>
            {
                try
                {
                    BitmapSource source = this.LoadImage(uri) as BitmapSource;
                    BitmapSource cmd = this.LoadImage(cmdUri) as BitmapSource;
                    if (source != null && cmd != null)
                    {
                        return Gfx.DrawingWPF.sCreateCommandIcon(source, cmd, size, size);
                    }
                }
                catch { }
                return null;
            });
        }

        public ImageSource LoadImage(Uri uri)
        {
            return this.mImages.LoadImage(uri);
        }

        //Callbacks
        private void xOnDisplayPanel(TreeUnit source, TreeID subID)
        {
            // Nothing happens when no handler is attached.
            if (OnDisplayView != null)
            {
                OnDisplayView(source, subID);
            }
        }

        private void xOnUnitSelected(TreeUnit source)
        {
            if (OnUnitSelected != null)
            {
                OnUnitSelected(source);
            }
        }

        private void xOnUnitCommandsChanged(TreeUnit source)
        {
            if (OnUnitCommandsChanged != null)
            {
                OnUnitCommandsChanged(source);
            }
        }



        /// <summary>
        /// Recursively builds the whole subtree, expanding a node with AutoExpand only when it has
        /// at least one child.
        /// </summary>
        private void xBuildTreeChildren(TreeViewItem parentNode, TreeUnit parentUnit)
        {
            foreach (TreeUnit unit in parentUnit.CreateChildren())
            {
                TreeViewItem childNode = this.xBuildTreeChild(parentNode.Items, unit);
                this.xBuildTreeChildren(childNode, unit);
            }
            if (parentUnit.AutoExpand && parentNode.Items.Count > 0)
            {
                parentNode.IsExpanded = true;
            }
        }

        private TreeViewItem xBuildTreeChild(ItemCollection siblings, TreeUnit unit)
        {
            TreeViewItem node = new TreeViewItem();
            node.Header = unit;
            node.Tag = unit;
            // A unit without BackColor gets a transparent background.
            node.Background = unit.BackColor.HasValue ? new SolidColorBrush(unit.BackColor.Value) : Brushes.Transparent;
            siblings.Add(node);
            // Lets property changes refresh this node's display; undone when the node is removed.
            unit.SubscribePropertyChanged(this, treeUnit_PropChanged);

            return node;
        }

        private void xUpdateTreeNode(TreeViewItem node, TreeUnit unit)
        {
            //Update changes to node
            node.Header = unit;
            node.Tag = unit;
            node.Background = unit.BackColor.HasValue ? new SolidColorBrush(unit.BackColor.Value) : Brushes.Transparent;
        }

        private void xRefreshTree()
        {
            // xRemoveRootNode keeps the root unit alive because it is reused just below, while its
            // descendants are disposed.
            foreach (TreeViewItem node in tvMain.Items.OfType<TreeViewItem>().ToArray())
            {
                this.xRemoveRootNode(node);
            }
            // Selection state is reset since every node it referred to has been removed.
            this.SelectedUnit = null;
            this.mSelectedNode = null;
            this.mSelectUnitSubID = null;

            if (this.mRoot == null)
            {
                return;
            }

            TreeViewItem rootNode = xBuildTreeChild(this.tvMain.Items, mRoot);
            this.xBuildTreeChildren(rootNode, mRoot);
        }

        /// <summary>
        /// Selects the tree item, if not already selected, and brings it into view
        /// </summary>
        private TreeUnit xSelectTreeItem(TreeID settings, TreeID sub, ViewPanel attachToView)
        {
            return this.xSelectTreeItem(xFindTreeNode(this.tvMain.Items, settings), sub, attachToView);
        }

        /// <summary>
        /// Selects the tree item, if not already selected, and brings it into view
        /// </summary>
        private TreeUnit xSelectTreeItem(TreeViewItem target, TreeID subID, ViewPanel attachToView)
        {
            try
            {
                // Kept only while IsSelected is set below, which raises the selection handler that
                // reads it; the finally clears it so later user selections display normally.
                this.mAttachToView = attachToView;
                // An unknown ID deselects the current node and returns null; SelectedUnit itself
                // is left as it was.
                if (target == null)
                {
                    this.mSelectUnitSubID = null;
                    if (mSelectedNode != null)
                    {
                        this.mSelectedNode.IsSelected = false;
                    }
                    return null;
                }

                // For a node already selected no selection event fires, so the sub-ID is not
                // stored and only the expansion below runs.
                if (!target.IsSelected)
                {
                    this.mSelectUnitSubID = subID;
                    target.IsSelected = true;
                }
                xEnsureNodeVisible(target);
                return target.Tag as TreeUnit;
            }
            finally
            {
                this.mAttachToView = null;
            }
        }

        /// <summary>
        /// Brings the tree item into complete view
        /// </summary>
        /// <param name="node"></param>
        private void xEnsureNodeVisible(TreeViewItem node)
        {
            if (node == null)
            {
                return;
            }
            // Expands every ancestor up to the top level so the node is reachable; the node's own
            // expansion is unchanged.
            xExpandNodeAndParent(node.Parent as TreeViewItem);
        }

        private void xExpandNodeAndParent(TreeViewItem node)
        {
            if (node == null)
            {
                return;
            }
            node.IsExpanded = true;
            xExpandNodeAndParent(node.Parent as TreeViewItem);
        }

        private TreeUnit xFindUnit(TreeID id)
        {
            TreeUnit buffer;
            this.xFindTreeNode(this.tvMain.Items, id, out buffer);
            return buffer;
        }

        private TreeViewItem xFindTreeNode(TreeID id, out TreeUnit unit)
        {
            return xFindTreeNode(tvMain.Items, id, out unit);
        }

        private TreeViewItem xFindTreeNode(TreeID id)
        {
            return xFindTreeNode(this.tvMain.Items, id);
        }

        private TreeViewItem xFindTreeNode(ItemCollection nodes, TreeID id)
        {
            TreeUnit unit;
            return this.xFindTreeNode(nodes, id, out unit);
        }

        /// <summary>
        /// Depth-first pre-order search; every item must be a TreeViewItem whose Tag is a TreeUnit.
        /// On a miss unit ends null, because the deepest recursion runs over an empty Items
        /// collection and leaves it null.
        /// </summary>
        private TreeViewItem xFindTreeNode(ItemCollection nodes, TreeID id, out TreeUnit unit)
        {
            unit = null;
            foreach (TreeViewItem node in nodes)
            {
                unit = (TreeUnit)node.Tag;
                if (unit.ID.IsSameID(id))
                {
                    return node;
                }
                TreeViewItem found = this.xFindTreeNode(node.Items, id, out unit);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private IEnumerable<TreeUnit> xGetAllUnits()
        {
            List<TreeUnit> units = new List<TreeUnit>();
            this.xGetAllUnits(this.tvMain.Items, units);
            return units;
        }

        private void xGetAllUnits(ItemCollection nodes, List<TreeUnit> units)
        {
            foreach (TreeViewItem node in nodes)
            {
                units.Add((TreeUnit)node.Tag);
                this.xGetAllUnits(node.Items, units);
            }
        }

        private void xDeleteNode(TreeViewItem node)
        {
            // The flag is saved and restored rather than reset, since these removal helpers call
            // each other and an inner call must not re-enable events early.
            Boolean ignore = this.mIngoreSelectionChanges;
            try
            {
                this.mIngoreSelectionChanges = true;

                // Disposes the node's unit and subtree, then detaches the node from its parent
                // node or from the tree's top level.
                xDeleteNodeAndChildren(node);
                TreeViewItem parentNode = node.Parent as TreeViewItem;
                if (parentNode != null)
                {
                    mSelectUnitSubID = null;
                    parentNode.Items.RemoveByRef(node);
                }
                else
                {
                    tvMain.Items.RemoveByRef(node);
                }
            }
            finally
            {
                this.mIngoreSelectionChanges = ignore;
            }
        }

        private void xRemoveRootNode(TreeViewItem node)
        {
            Boolean ignore = this.mIngoreSelectionChanges;
            try
            {
                this.mIngoreSelectionChanges = true;

                // The root unit is reused for the rebuild, so it is detached but kept alive.
                xDeleteChildren(node);
                // The root unit is unsubscribed but, unlike its descendants, not disposed.
                node.IsSelected = false;
                ((TreeUnit)node.Tag).UnsubscribePropertyChanged(this, treeUnit_PropChanged);
                tvMain.Items.RemoveByRef(node);
            }
            finally
            {
                this.mIngoreSelectionChanges = ignore;
            }
        }

        private void xDeleteChildren(TreeViewItem node)
        {
            Boolean ignore = this.mIngoreSelectionChanges;
            try
            {
                this.mIngoreSelectionChanges = true;

                foreach (TreeViewItem child in node.Items)
                {
                    this.xDeleteNodeAndChildren(child);
                }
                // Items are cleared after the loop, since removing them inside the foreach would
                // change the collection being walked.
                node.Items.Clear();
            }
            finally
            {
                this.mIngoreSelectionChanges = ignore;
            }
        }

        private void xDeleteNodeAndChildren(TreeViewItem node)
        {
            Boolean ignore = this.mIngoreSelectionChanges;
            try
            {
                this.mIngoreSelectionChanges = true;

                // Children first, so the whole subtree is unsubscribed and disposed bottom-up.
                xDeleteChildren(node);
                node.IsSelected = false;
                TreeUnit unit = (TreeUnit)node.Tag;
                unit.UnsubscribePropertyChanged(this, treeUnit_PropChanged);
                unit.Dispose();
            }
            finally
            {
                this.mIngoreSelectionChanges = ignore;
            }
        }

        private void tvMain_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            if (mIngoreSelectionChanges)
            {
                return;
            }
            TreeViewItem newNode = e.NewValue as TreeViewItem;
            // Also returns when the selection was cleared, leaving SelectedUnit as it was.
            if (newNode == null)
            {
                return;
            }

            TreeUnit oldUnit = this.SelectedUnit;

            this.mSelectedNode = newNode;
            this.SelectedUnit= newNode.Tag as TreeUnit;
            // Events fire only when the unit actually changes; a panel given to SelectUnit is
            // reattached to the new unit and OnDisplayView is skipped.
            if (oldUnit != this.SelectedUnit)
            {
                xOnUnitSelected(SelectedUnit);
                if (this.mAttachToView != null)
                {
                    this.mAttachToView.Reattach(SelectedUnit);
                    return;
                }

                this.xOnDisplayPanel(SelectedUnit, mSelectUnitSubID);
            }
        }

        private void treeUnit_PropChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-finds the node by the unit's ID and updates its display.
            TreeUnit unit = sender as TreeUnit;
            if (unit != null)
            {
                this.RefreshUnit(unit);
            }
        }

        private void tvMain_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.mPopup.IsOpen = false;

            DependencyObject hit = e.OriginalSource as DependencyObject;
            if (hit == null)
            {
                return;
            }
            TreeViewItem node = hit.FindParent<TreeViewItem>(true);
            if (node == null)
            {
                return;
            }
            TreeUnit unit = node.Tag as TreeUnit;
            if (unit == null)
            {
                return;
            }

            this.mPopup.Items.Clear();

            foreach (TreeCommand cmd in unit.CreatePopupMenuItems())
            {
                // Menu entries are generated against this tree control.
                this.mPopup.Items.Add(cmd.GenerateMenu(this));
            }

            // An empty command list removes the menu rather than showing an empty one.
            if (mPopup.Items.Count > 0)
            {
                this.tvMain.ContextMenu = mPopup;
            }
            else
            {
                this.tvMain.ContextMenu = null;
            }

            // Right-click also selects the clicked node, so the selection follows the menu's unit.
            if (node != this.mSelectedNode)
            {
                //force selection
                this.xSelectTreeItem(node, null, null);
            }
        }
    }
}
