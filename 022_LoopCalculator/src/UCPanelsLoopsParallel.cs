using Lorletor.SI.LoopCalculator;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Panel = System.Windows.Forms.Panel;

namespace LoopCalculator
{
    /// <summary>
    /// Add or remove panels and loops
    /// </summary>
    public class UCPanelsLoopsParallel : UserControl, IUCPanelsLoops
    {
        private QuoteSettings mSettings;

        // ReSharper disable MemberCanBePrivate.Local
        private TreeView mFocusedTree;
        private ImageList mImgList;
        /// <summary>
        /// While this is true, tv_AfterSelect returns at once. Code that sets it saves and restores
        /// the previous value.
        /// </summary>
        private bool mIgnoreTreeSelect;
        /// <summary>
        /// The panel whose loop trees are currently shown, compared by reference in tv_AfterSelect.
        /// </summary>
        private QuoteSettings.Panel mShowingLoopsForPanel;
        /// <summary>
        /// The default product offered by the add-panel dialog. It keeps the last product chosen
        /// there.
        /// </summary>
        private OrderProduct mSuggestAddPanel;
        private System.ComponentModel.IContainer components;
        private GroupBox grpProperties;
        private Button btAdd;
        private Button btDelete;
        private TableLayoutPanel tlpMain;
        private Panel panel1;
        private Label lblAvailablePanelsLoops;
        private Panel pnlProps;
        private Label lblPleaseSelect;
        private ContextMenuStrip mnuAddDelete;
        private ToolStripMenuItem addToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private TableLayoutPanel tlpLoops;
        private TableLayoutPanel tlpPanels;
        private Label lblNoPanelSelected;

        #region IUCPanelsLoops

        /// <summary>
        /// The quote settings to use
        /// </summary>
        public QuoteSettings Settings { set { mSettings = value; RefreshSettings(); } }

        /// <summary>
        /// Fired when the structure of the panels/loops changes
        /// </summary>
        public event DlgMain.SettingsEvent OnStructureChange;

        /// <summary>
        /// Fired when the structure of the loop changes
        /// </summary>
        public event DlgMain.SettingsEventLoop OnLoopStructureChange;

        /// <summary>
        /// Fired when a calculation is required
        /// </summary>
        public event DlgMain.SettingsEvent OnCalculationRequired;
        #endregion

        /// <summary>
        /// Used for 'simple' changes to the loop, ie. no refreshing
        /// </summary>
        public bool EnableSimpleRefreshLoop { get; set; }

        /// <summary>
        /// Disposer that is only disposed upon the next tree refresh
        /// </summary>
        private DelayedDisposer mDisposer = new DelayedDisposer();
        // ReSharper restore MemberCanBePrivate.Local


        /// <summary>
        /// Constructor
        /// </summary>
        public UCPanelsLoopsParallel()
        {
            InitializeComponent();

            // Default title
            grpProperties.Text = Properties.Resources.Properties;

            // Always default to this context
            xRefreshTrees();

            // Do this so the disables are reset
            xDoDisables();
        }
        /// <summary>
        /// Refresh against the current settings
        /// </summary>
        public void RefreshSettings()
        {
            // With no settings the control is disabled and the trees are left as they are.
            if (mSettings == null)
            {
                this.Enabled = false;
                return;
            }

            // Refresh
            this.Enabled = true;
            xRefreshTrees();
        }

        /// <summary>
        /// Refresh and find the item with the location matching tag
        /// </summary>
        public void RefreshLoop(QuoteSettings.PanelLoopLocation location, OrderProduct[] changedProds)
        {
            // Simple change? Only applies to devices for now
            if (EnableSimpleRefreshLoop)
            {
                // First, find the change
                var changed = xGetSelectedDevice(mFocusedTree);
                // In the simple path only the selected device is regenerated and its node
                // relabelled. Other trees, and the other devices in the loop, are left untouched.
                if (changed == null)
                    return;
                
                // Update it
                changed.Device = xGetUpdatedSettings(changed);

                // Refresh
                var tv = default(TreeView);
                // The device's tree is searched again, because the node's own tree may not be the
                // one with focus.
                var node = xFindNode(changed, out tv);
                if (node == null)
                    return;
                xSetTreeNode(node, changed);
                return;
            }

            // Preserve where we're at
            var hierarchy = xPreserveSelection();

            // Still valid?
            var foundTreeView = default(TreeView);
            // If the location is still shown, only that loop's tree is rebuilt. Anything else
            // falls through to a full refresh at the end.
            if (xFindNode(location, out foundTreeView) != null)
            {
                // Find the panel
                var panel = mSettings.FindPanel(location.PanelNumber);
                if (panel != null)
                {
                    // Find the loop within the panel
                    var loop = panel.FindLoop(location.LoopNumber);

                    // Find the product and the panel type for the panel
                    OrderProduct prod;
                    Lorletor.Panels.Common.Panel pb;
                    if (
                        loop != null && Program.ProductsByID.TryGetValue(panel.ID, out prod) &&
                        prod != null && Program.PanelTypes.TryGetValue(prod.TypeIDs.FirstOrDefault(), out pb) &&
                        pb != null)
                    {
                        try
                        {
                            // Clear, then only add the loop back
                            foundTreeView.SuspendLayout();
                            // Each loop tree holds exactly one loop node (see xRefreshLoops).
                            // Clearing it and adding the node back rebuilds that loop's devices
                            // without touching the other trees.
                            foundTreeView.Nodes.Clear();
                            var loopNode = xCreateLoopNode(pb, panel, loop);
                            loopNode.Expand();
                            foundTreeView.Nodes.Add(loopNode);
                        }
                        finally
                        {
                            foundTreeView.ResumeLayout();
                        }

                        // Select the focus
                        if (mFocusedTree != null && mFocusedTree.SelectedNode != null)
                            mFocusedTree.SelectedNode.ExpandAll();

                        // Restore everything
                        xRestoreSelection(hierarchy);

                        // Refresh this
                        xDoDisables();
                        return;
                    }
                }
            }

            // Refresh all
            xRefreshTrees();
        }

        /// <summary>
        /// Add the panel
        /// </summary>
        public void AddPanel(OrderProduct suggested)
        {
            // Ensure the stuff is available
            var tv = tlpPanels.Controls.OfType<TreeView>().FirstOrDefault();
            if (tv == null)
                return;

            // Attempt to find the master node
            tv.Focus();
            // Selecting the master node leaves no panel, loop or device selected. btAdd_Click then
            // takes the add-panel branch.
            tv.SelectedNode = xFindMasterNode(tv);

            // Set the suggested
            mSuggestAddPanel = suggested;

            // Simulate the add button
            btAdd_Click(btAdd, new EventArgs());
        }

        /// <summary>
        /// Preserve what was selected
        /// </summary>
        private PreservedPanelSelection xPreserveSelection()
        {
            // Creation
            var ret = new PreservedPanelSelection();

            // Ensure the stuff is available
            var tv = tlpPanels.Controls.OfType<TreeView>().FirstOrDefault();
            if (tv != null)
            {
                // Has the tree got focus? If so preserve that
                ret.WasFocused = mFocusedTree == tv;

                // Try to find the panel
                var panelSelected = xGetSelectedPanelOrLoop(tv);
                // Loop selections are recorded only while a panel is selected in the panel tree,
                // because only then are loop trees shown.
                if (panelSelected != null && panelSelected.IsPanel)
                {
                    // Store the panel
                    ret.PanelNumber = panelSelected.PanelNumber;

                    // Check every loop tree
                    foreach (var loopTv in from r in tlpLoops.Controls.OfType<TreeView>()
                                           where r.Tag is QuoteSettings.Loop
                                           select r)
                    {
                        // Convert
                        var loopSettings = loopTv.Tag as QuoteSettings.Loop;
                        if (loopSettings != null)
                        {
                            // Store the loop
                            var dev = xGetSelectedDevice(loopTv);
                            // Selections are kept by panel, loop and address numbers, not by node
                            // references, because every refresh rebuilds the nodes.
                            if (dev != null)
                            {
                                // With device
                                ret.Loops.Add(new PreservedLoopSelection(loopSettings.Number)
                                              {DeviceNumber = dev.Device.Address, WasFocused = mFocusedTree == loopTv});
                            }
                            else
                            {
                                // Without device
                                ret.Loops.Add(new PreservedLoopSelection(loopSettings.Number) { WasFocused = mFocusedTree == loopTv });
                            }
                        }
                    }
                }
            }

            // Return all
            return ret;
        }

        /// <summary>
        /// Restore the preserved selection
        /// </summary>
        private void xRestoreSelection(PreservedPanelSelection selection)
        {
            // Get the panel tree
            var pnlTV = tlpPanels.Controls.OfType<TreeView>().FirstOrDefault();
            var focusTV = default(TreeView);
            if (pnlTV != null)
            {
                // Force focus then
                mFocusedTree = pnlTV;

                // Found the panel?
                if (selection.PanelNumber.HasValue)
                {
                    // The panel is found by number, because its node is a new object after a
                    // refresh.
                    var panelNode = xFindNode(pnlTV, new QuoteSettings.PanelLoopLocation(selection.PanelNumber.Value));
                    if (panelNode != null)
                        pnlTV.SelectedNode = panelNode;
                }

                // Ensure there's always a selection
                if (pnlTV.SelectedNode == null && pnlTV.Nodes.Count > 0)
                    pnlTV.SelectedNode = pnlTV.Nodes[0];
                if (pnlTV.SelectedNode != null)
                    pnlTV.SelectedNode.EnsureVisible();

                // Get all future loop trees
                var wasIgnore = mIgnoreTreeSelect;
                // Loop selections are restored with mIgnoreTreeSelect set, so that each
                // SelectedNode change does not clear and rebuild the properties or the loop trees.
                // The earlier value is put back rather than false, so a caller that had already
                // set the flag keeps it.
                try
                {
                    // No tree selection
                    mIgnoreTreeSelect = true;

                    foreach (var loopTV in from r in tlpLoops.Controls.OfType<TreeView>()
                                           where r.Tag is QuoteSettings.Loop
                                           select r)
                    {
                        // Convert
                        var loopSettings = loopTV.Tag as QuoteSettings.Loop;
                        if (loopSettings != null)
                        {
                            // Find the loop node
                            var loopNode = selection.Loops.FirstOrDefault(r => r.LoopNumber == loopSettings.Number);
                            if (loopNode != null)
                            {
                                // Found the device?
                                if (loopNode.DeviceNumber.HasValue)
                                {
                                    // Find the device
                                    if (selection.PanelNumber.HasValue)
                                    {
                                        var devNode = xFindNode(loopTV,
                                                                new TagLocation(
                                                                    selection.PanelNumber.Value,
                                                                    loopSettings.Number,
                                                                    loopNode.DeviceNumber.Value));
                                        if (devNode != null)
                                            loopTV.SelectedNode = devNode;
                                    }
                                }
                            }

                            // Ensure there's always a selection
                            if (loopTV.SelectedNode == null && loopTV.Nodes.Count > 0)
                                loopTV.SelectedNode = loopTV.Nodes[0];
                            if (loopTV.SelectedNode != null)
                                loopTV.SelectedNode.EnsureVisible();

                            // Setup the focus
                            if (loopNode != null && loopNode.WasFocused)
                                focusTV = loopTV;
                        }
                    }
                }
                finally
                {
                    // Finish
                    mIgnoreTreeSelect = wasIgnore;
                }

            }

            // Force the focus now
            if (focusTV != null)
            {
                // Set the selection
                mFocusedTree = focusTV;
                // Only a loop tree that had focus when the selection was preserved is focused
                // again here. tv_AfterSelect is called directly because the selections above were
                // made while events were ignored.
                tv_AfterSelect(mFocusedTree, null);
            }
        }

        /// <summary>
        /// Create the tree
        /// </summary>
        private TreeView xCreateTree(TableLayoutPanel parent, object settings)
        {
            // Create the treeview
            var ret = new TreeView {Tag = settings};
            // The tree's Tag carries its settings object. xPreserveSelection and xRestoreSelection
            // recognise loop trees by a QuoteSettings.Loop tag.
            parent.Controls.Add(ret);
            
            // Add the image list, if it doesn't exist get a new one
            ret.HideSelection = false;
            // One image list is shared by every tree and built on first use. The image keys used
            // by the node creators and xSetTreeNode must match these names.
            if (mImgList == null)
            {
                mImgList = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
                mImgList.Images.Add("network", Properties.Resources.network_small);
                mImgList.Images.Add("panel", Properties.Resources.panel_small);
                mImgList.Images.Add("loop", Properties.Resources.loop_small);
                mImgList.Images.Add("devices", Properties.Resources.devices_16);
                mImgList.Images.Add("devices_trans", Properties.Resources.devices16_trans);
                mImgList.Images.Add("sounder", Properties.Resources.sounder16);
                mImgList.Images.Add("sounder_trans", Properties.Resources.sounder16_trans);
            }
            ret.ImageList = mImgList;

            // Events
            ret.AfterSelect += tv_AfterSelect;
            ret.KeyUp += tv_KeyUp;
            ret.MouseDown += tv_MouseDown;
            ret.GotFocus += tv_GotFocus;
            return ret;
        }

        /// <summary>
        /// Clear down the trees
        /// </summary>
        private void xCutDownTrees(bool panels, bool loops)
        {
            if (panels)
            {
                // Preserve where we're at
                if (mFocusedTree != null)
                {
                    // If the focused tree is about to be removed, mFocusedTree is dropped so that
                    // no later call reads a removed tree.
                    if (tlpPanels.Controls.OfType<TreeView>().Any(r => r == mFocusedTree))
                        mFocusedTree = null;
                }

                // Cut down panels
                mDisposer.AddAll(tlpPanels.Controls);
                tlpPanels.Controls.Clear();
                tlpPanels.ColumnStyles.Clear();
            }
            if (loops)
            {
                // Preserve where we're at
                if (mFocusedTree != null)
                {
                    if (tlpLoops.Controls.OfType<TreeView>().Any(r => r == mFocusedTree))
                        mFocusedTree = null;
                }

                // Cut down the loops
                mDisposer.AddAll(tlpLoops.Controls);
                tlpLoops.Controls.Clear();
                tlpLoops.ColumnStyles.Clear();
                lblNoPanelSelected.Visible = true;
                tlpLoops.Visible = false;
                mShowingLoopsForPanel = null;
            }
        }

        /// <summary>Refresh the trees</summary>
        private void xRefreshTrees()
        {
            // Preserve where we're at
            var hierarchy = xPreserveSelection();

            // Refresh the panel tree
            xCutDownTrees(true, true);
            // The selection was captured before xCutDownTrees removed the trees it reads from.
            // There is only ever one panel tree.
            var tv = xCreateTree(tlpPanels, mSettings);
            tv.Dock = DockStyle.Fill;
            xRefreshPanels(tv);

            // Restore
            xRestoreSelection(hierarchy);
        }

        /// <summary>
        /// Refresh the panels
        /// </summary>
        private void xRefreshPanels(TreeView tv)
        {
            // With no settings the panel tree stays empty, but the loop trees have already been
            // cut down by the caller.
            if (mSettings == null)
                return;

            // Cut down the loops
            xCutDownTrees(false, true);

            // Preserve the node to find where we were
            var location = xGetSelectedPanelOrLoop(mFocusedTree);

            // Preserve the device to find where we were
            var device = xGetSelectedDevice(mFocusedTree);

            // Create the panels
            xClearProperties();
            try
            {
                // Add the nodes
                tv.SuspendLayout();
                tv.Nodes.Clear();

                // Create the panels
                var networkNode = new TreeNode(Properties.Resources.Site) { ImageKey = "network", SelectedImageKey = "network" };
                // The site node has no tag, so searches never match it. Selecting it counts as no
                // selection, which gives the Add Panel mode.
                networkNode.Tag = null;
                networkNode.Expand();
                tv.Nodes.Add(networkNode);
                // Panels are shown in number order, whatever their order in the settings list.
                foreach (var panel in mSettings.Panels.OrderBy(r => r.Number))
                {
                    // Create the node
                    var panelNode = xCreatePanelNode(panel);
                    panelNode.Expand();
                    networkNode.Nodes.Add(panelNode);
                }

                // Preserve the node to find where we were
                if (location != null)
                {
                    // Found? Focus back onto it
                    var foundLocationNode = xFindNode(tv, location);
                    if (foundLocationNode != null)
                    {
                        tv.Focus();
                        tv.SelectedNode = foundLocationNode;
                    }
                }

                // Preserve the device to find where we were
                if (device != null)
                {
                    // Found? Focus back onto it
                    var foundDeviceNode = xFindNode(tv, device);
                    if (foundDeviceNode != null)
                    {
                        tv.Focus();
                        tv.SelectedNode = foundDeviceNode;
                    }
                }
            }
            finally
            {
                // Restore
                tv.ResumeLayout();
            }

            // Do the disables
            xDoDisables();
        }
        /// <summary>
        /// Refresh the loops
        /// </summary>
        private void xRefreshLoops(QuoteSettings.Panel panel)
        {
            var wasIgnored = mIgnoreTreeSelect;
            try
            {
                // Selecting each new loop node below would otherwise raise tv_AfterSelect. That
                // would rebuild the properties and could re-enter this method.
                mIgnoreTreeSelect = true;

                // Cut down the loops
                xCutDownTrees(false, true);

                // Find the base panel
                OrderProduct prod;
                if (Program.ProductsByID.TryGetValue(panel.ID, out prod) && panel != null)
                {
                    // Find the panel type
                    var pb = Program.sGetPanel(prod.TypeIDs.FirstOrDefault());
                    if (pb != null && panel.Loops.Any())
                    {
                        // Determine the size (number of columns) for the loop
                        var colWidth = 1.0f / panel.Loops.Count;
                        for (var lp = 0; lp < panel.Loops.Count; lp++)
                            tlpLoops.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, colWidth));

                        // Add the individual loops
                        for (var lp = 0; lp < panel.Loops.Count; lp++)
                        {
                            // Create the loop node
                            var loopNode = xCreateLoopNode(pb, panel, panel.Loops[lp]);

                            // Create the loop treeview
                            var tv = xCreateTree(tlpLoops, panel.Loops[lp]);
                            // The placeholder label is swapped for the loop table only once at
                            // least one loop tree exists. A panel with no loops, or no known type,
                            // keeps showing the label.
                            lblNoPanelSelected.Visible = false;
                            tlpLoops.Visible = true;
                            tv.Dock = DockStyle.Fill;
                            tv.Nodes.Add(loopNode);
                            tlpLoops.SetColumn(tv, lp);
                            tlpLoops.SetColumnSpan(tv, 1);
                            tlpLoops.SetRow(tv, 0);
                            tlpLoops.SetRowSpan(tv, 1);
                            loopNode.Expand();
                            // This runs while tree selection events are ignored, so each new loop
                            // tree starts on its loop node without raising tv_AfterSelect.
                            tv.SelectedNode = loopNode;
                        }
                    }
                }
            }
            finally
            {
                // mShowingLoopsForPanel is set below even when no loop tree could be built.
                // tv_AfterSelect then also checks the control count.
                mIgnoreTreeSelect = wasIgnored;
            }

            // Cache what was shown
            mShowingLoopsForPanel = panel;
        }
        /// <summary>
        /// Creates a panel node
        /// </summary>
        private TreeNode xCreatePanelNode(QuoteSettings.Panel panel)
        {
            // Create
            return new TreeNode { Text = String.Format(Properties.Resources.PanelNumber, panel.Number), ImageKey = "panel", SelectedImageKey = "panel", Tag = new TagLocation(new QuoteSettings.PanelLoopLocation(panel.Number)) };
        }
        /// Creates a loop node
        private TreeNode xCreateLoopNode(Lorletor.Panels.Common.Panel pb, QuoteSettings.Panel panel, QuoteSettings.Loop loop)
        {
            // Location
            var location = new QuoteSettings.PanelLoopLocation(panel.Number, loop.Number);

            // Create
            var node = new TreeNode
                       {
                           Text = String.Format(Properties.Resources.LoopNumber, loop.Number),
                           ImageKey = "loop",
                           SelectedImageKey = "loop",
                           Tag = new TagLocation(location)
                       };


            // Add devices in
            foreach (var device in Program.DeviceGen.GenerateLoopDevices(pb, mSettings, location, panel, loop).OrderBy(r => r.Address))
                node.Nodes.Add(xCreateDeviceNode(pb, panel, loop, device));

            // Finished 
            return node;
        }
        /// <summary>
        /// Creates a loop device node
        /// </summary>
        private TreeNode xCreateDeviceNode(Lorletor.Panels.Common.Panel pb, QuoteSettings.Panel panel, QuoteSettings.Loop loop, UCResults.GeneratedAddressable device)
        {
            var loc = new DeviceLocation {PanelBase = pb, Panel = panel, Loop = loop, Device = device};
            var node = new TreeNode {Tag = new TagLocation(loc)};
            xSetTreeNode(node, loc);
            return node;
        }
        /// <summary>
        /// Set the values of a tree node
        /// </summary>
        private void xSetTreeNode(TreeNode node, DeviceLocation device)
        {
            // Only sounders show a volume in their label. The label format takes the address, then
            // the volume, then the product's TrueID.
            if(device.Device?.IsSounder ?? false)
                node.Text = String.Format(Properties.Resources.AddressNumberVolumeText, device.Device.Address, QuoteSettings.sToString(device.Device.SounderVolume), device.Device.OrderProduct.TrueID);
            else
                node.Text = String.Format(Properties.Resources.AddressNumberText, device.Device?.Address, device.Device?.OrderProduct.TrueID);
            // Devices with saved settings get the solid icons. Generated-only devices get the
            // "_trans" ones.
            if (device.IsReal)
            {
                if (device.Device.Device is Lorletor.Devices.Common.ISounderType)
                    node.ImageKey = node.SelectedImageKey = "sounder";
                else
                    node.ImageKey = node.SelectedImageKey = "devices";
            }
            else
            {
                if (device.Device.Device is Lorletor.Devices.Common.ISounderType)
                    node.ImageKey = node.SelectedImageKey = "sounder_trans";
                else
                    node.ImageKey = node.SelectedImageKey = "devices_trans";
            }
        }

        /// <summary>
        /// Disables buttons that we can't
        /// </summary>
        private void xDoDisables()
        {
            // Get whatever is currently selected
            var panelSelection = xGetSelectedPanelOrLoop(mFocusedTree);
            var deviceSelection = xGetSelectedDevice(mFocusedTree);

            // Defaults
            var enableAdd = deviceSelection == null;
            // Add is disabled while a device is selected. Delete is enabled whenever anything is
            // selected.
            var enableDel = panelSelection != null || deviceSelection != null;
            var textAdd = Properties.Resources.Add;
            var textDel = Properties.Resources.Delete;

            // Actions
            if (enableAdd && panelSelection != null && panelSelection.IsPanel)
            {
                // Find the panel
                var panel = mSettings.FindPanel(panelSelection.PanelNumber);
                OrderProduct prod;
                // Add Loop is disabled once a panel has as many loops as its product allows. For
                // example, a 2-loop product with 2 loops already added cannot take another.
                if (panel != null && Program.ProductsByID.TryGetValue(panel.ID, out prod) && panel.Loops.Count >= prod.Loops)
                    enableAdd = false;
            }

            // Set the text based on where we're at
            btAdd.Enabled = addToolStripMenuItem.Visible = enableAdd;
            btDelete.Enabled = deleteToolStripMenuItem.Visible = enableDel;
            // The two getters never both return a value for the same node. A tag's Settings holds
            // either a PanelLoopLocation or a DeviceLocation.
            if (panelSelection != null)
            {
                // Panel or loop
                if (panelSelection.IsPanel)
                {
                    textAdd = Properties.Resources.AddLoop;
                    textDel = Properties.Resources.DeletePanel;
                }
                else if (panelSelection.IsLoop)
                {
                    textAdd = Properties.Resources.AddDevice;
                    textDel = Properties.Resources.DeleteLoop;
                }
            }
            else if (deviceSelection!= null)
            {
                // Delete only for device (can't add after a device)
                textDel = Properties.Resources.DeleteDevice;
            }
            else
            {
                // Add new panel
                textAdd = Properties.Resources.AddPanel;
            }

            // Set the text
            btAdd.Text = addToolStripMenuItem.Text = textAdd;
            btDelete.Text = deleteToolStripMenuItem.Text = textDel;
        }

        /// <summary>
        /// Get the item that is selected as either a panel or a loop
        /// </summary>
        private QuoteSettings.PanelLoopLocation xGetSelectedPanelOrLoop(TreeView tv)
        {
            // Check
            if (tv == null)
                return null;
            if (mSettings == null || tv.SelectedNode == null)
                return null;

            // Attempt to convert the tag into a taglocation
            var tagLoc = tv.SelectedNode.Tag as TagLocation;
            if (tagLoc != null)
            {
                // Double check
                return tagLoc.Settings as QuoteSettings.PanelLoopLocation;
            }

            // Not found
            return null;
        }
        /// <summary>
        /// Get the item that is selected as a device
        /// </summary>
        private DeviceLocation xGetSelectedDevice(TreeView tv)
        {
            // Check
            if (tv == null)
                return null;
            if (mSettings == null || tv.SelectedNode == null)
                return null;

            // Attempt to convert the tag into a taglocation
            var tagLoc = tv.SelectedNode.Tag as TagLocation;
            if (tagLoc != null)
            {
                // Double check
                return tagLoc.Settings as DeviceLocation;
            }

            // Not found
            return null;
        }
        
        /// <summary>
        /// Clear the properties
        /// </summary>
        private void xClearProperties()
        {
            // Remove all existing controls
            foreach (var control in (from r in pnlProps.Controls.OfType<Control>().ToArray() where r != lblPleaseSelect select r).OfType<Control>())
            {
                // Remove properly
                var edit = control as IEditableProperties;
                // The controls are copied with ToArray first, so they can be removed while
                // looping. Events are cleared before each editor goes to mDisposer, which keeps it
                // until the next tree refresh.
                if (edit != null)
                    edit.ClearEvents();
                mDisposer.Add(control);
                pnlProps.Controls.Remove(control);
            }

            // Reset please select
            grpProperties.Text = Properties.Resources.Properties;
            lblPleaseSelect.Visible = true;
        }
        /// <summary>
        /// Show properties
        /// </summary>
        private void xShowProps(string title, Control c)
        {
            // Show
            c.Dock = DockStyle.Fill;
            pnlProps.Controls.Add(c);

            // Set name
            grpProperties.Text = String.Format(Properties.Resources.PropertiesText, title);
            lblPleaseSelect.Visible = false;
        }

        /// <summary>
        /// Finds the master node
        /// </summary>
        private TreeNode xFindMasterNode(TreeView tv)
        {
            // This returns the first root node, which in the panel tree is the site node. An empty
            // tree gives null.
            return tv.Nodes.Count > 0 ? tv.Nodes[0] : null;
        }
        /// <summary>
        /// Find a node in any tree matching the given tag
        /// </summary>
        private TreeNode xFindNode(QuoteSettings.PanelLoopLocation tag, out TreeView treeView)
        {
            // Check the tree views
            foreach (var tv in tlpPanels.Controls.OfType<TreeView>())
            {
                // Panel trees are searched before loop trees, and the first match wins.
                var found = xFindNode(tv, new TagLocation(tag));
                if (found != null)
                {
                    treeView = tv;
                    return found;
                }
            }
            foreach (var tv in tlpLoops.Controls.OfType<TreeView>())
            {
                var found = xFindNode(tv, new TagLocation(tag));
                if (found != null)
                {
                    treeView = tv;
                    return found;
                }
            }
            treeView = null;
            return null;
        }
        /// <summary>
        /// Find a node matching the tag in a single tree
        /// </summary>
        private TreeNode xFindNode(TreeView tv, QuoteSettings.PanelLoopLocation tag)
        {
            return xFindNode(tv, new TagLocation(tag));
        }
        /// <summary>
        /// Find a node in any tree matching the given tag
        /// </summary>
        private TreeNode xFindNode(DeviceLocation tag, out TreeView treeView)
        {
            // Check the tree views
            foreach (var tv in tlpPanels.Controls.OfType<TreeView>())
            {
                var found = xFindNode(tv, new TagLocation(tag));
                if (found != null)
                {
                    treeView = tv;
                    return found;
                }
            }
            foreach (var tv in tlpLoops.Controls.OfType<TreeView>())
            {
                var found = xFindNode(tv, new TagLocation(tag));
                if (found != null)
                {
                    treeView = tv;
                    return found;
                }
            }
            treeView = null;
            return null;
        }
        /// <summary>
        /// Find a node matching the tag in a single tree
        /// </summary>
        private TreeNode xFindNode(TreeView tv, DeviceLocation tag)
        {
            return xFindNode(tv, new TagLocation(tag));
        }
        /// <summary>
        /// Find a node matching the tag in a single tree
        /// </summary>
        private TreeNode xFindNode(TreeView tv, TagLocation tag)
        {
            // The cast to object is required. Without it, overload resolution picks this same
            // TagLocation overload again, and the method recurses until the stack overflows.
            return xFindNode(tv, (object)tag);
        }
        /// <summary>
        /// Find a node matching a tag in a single tree
        /// </summary>
        private TreeNode xFindNode(TreeView tv, object tag)
        {
            if (tv == null)
                return null;
            foreach (var node in tv.Nodes.OfType<TreeNode>())
            {
                // Equals is called on the search key, so nodes with a null or foreign tag, such as
                // the site node, never match.
                if (tag.Equals(node.Tag))
                    return node;

                var subNode = xFindInSubNodes(node, tag);
                if (subNode != null)
                    return subNode;
            }
            return null;
        }
        /// <summary>
        /// Finds a node based on its subnodes
        /// </summary>
        private TreeNode xFindInSubNodes(TreeNode parent, object tag)
        {
            if (parent == null)
                return null;
            foreach (var node in parent.Nodes.OfType<TreeNode>())
            {
                if (tag.Equals(node.Tag))
                    return node;

                var subNode = xFindInSubNodes(node, tag);
                if (subNode != null)
                    return subNode;
            }
            return null;
        }

        /// <summary>
        /// Add a panel
        /// </summary>
        private void xAddPanel(TreeView tv, TreeNodeCollection parentNodes)
        {
            // Find the first number
            var nextPanelNo = 1;
            // This picks the lowest free panel number, filling gaps first. For example, panels 1,
            // 2 and 4 give 3.
            while (mSettings.Panels.Any(r => r.Number == nextPanelNo))
                nextPanelNo++;

            // Show the add dialog
            using (var dlg = new DlgEditList(Properties.Resources.AddPanel, Properties.Resources.Product, Program.Panels, mSuggestAddPanel ?? (Program.Panels.Length > 0 ? Program.Panels[0] : null)))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK && dlg.Value is OrderProduct)
                {
                    // Reset, attempt to go back to using old device ids for some of the devices
                    Program.DeviceGen.Reset(null);

                    // Add
                    mSuggestAddPanel = (OrderProduct)dlg.Value;
                    // A new panel starts with the loop count of its product. CreateAnyReqLoops is
                    // given that count.
                    var panel = new QuoteSettings.Panel { ID = mSuggestAddPanel.ID, Number = nextPanelNo, DesiredLoops = mSuggestAddPanel.Loops };
                    panel.CreateAnyReqLoops(panel.DesiredLoops);
                    mSettings.Panels.Add(panel);
                    // The list is rebuilt ordered by number. The new tree node itself is appended
                    // at the end below.
                    mSettings.Panels = new SettingsList<QuoteSettings.Panel>(from sr in mSettings.Panels orderby sr.Number select sr);

                    // Add to available products and to be used for quoting
                    var prod = mSettings.Products.FirstOrDefault(r => r.TrueID == mSuggestAddPanel.TrueID);
                    if (prod == null)
                    {
                        prod = new QuoteSettings.Product { ID = mSuggestAddPanel.TrueID, ProductID = mSuggestAddPanel.ProductID };
                        mSettings.Products.Add(prod);
                    }
                    // Each panel counts once toward its product's unlooped quantity. xDeletePanel
                    // takes that count off again.
                    prod.UnloopedQuantity++;

                    // Add a new node to the loop
                    var newNode = xCreatePanelNode(panel);
                    parentNodes.Add(newNode);

                    // Set focus onto the new panel
                    tv.Focus();
                    tv.SelectedNode = newNode;
                    tv.SelectedNode.ExpandAll();

                    // Refresh
                    xDoDisables();

                    // Structure change
                    if (OnStructureChange != null)
                        OnStructureChange(this);
                }
            }
        }
        /// <summary>
        /// Add a loop to the panel
        /// </summary>
        private void xAddLoop(QuoteSettings.PanelLoopLocation panelLocation)
        {
            // Panel reference
            var panel = mSettings.FindPanel(panelLocation.PanelNumber);
            if (panel == null)
                return;

            // Find the first number
            var nextLoopNo = 1;
            // This picks the lowest free loop number in this panel. For example, loops 1 and 3
            // give 2.
            while (panel.Loops.Any(r => r.Number == nextLoopNo))
                nextLoopNo++;

            // Lookup panel
            OrderProduct prod;
            Lorletor.Panels.Common.Panel pb;
            if (!Program.ProductsByID.TryGetValue(panel.ID, out prod) || prod == null || !Program.PanelTypes.TryGetValue(prod.TypeIDs.FirstOrDefault(), out pb) || pb == null)
                return;

            // Add
            var loop = new QuoteSettings.Loop { Number = nextLoopNo };
            // The generator is reset for the new loop location before the loop is added to the
            // panel.
            Program.DeviceGen.Reset(new QuoteSettings.PanelLoopLocation(panelLocation.PanelNumber, loop.Number));
            panel.Loops.Add(loop);
            // The list is rebuilt so that loops stay ordered by number.
            panel.Loops = new SettingsList<QuoteSettings.Loop>(from lp in panel.Loops orderby lp.Number select lp);
            // DesiredLoops never drops below the highest loop number. For example, adding loop 3
            // to a panel that wants 2 raises it to 3.
            panel.DesiredLoops = Math.Max(nextLoopNo, panel.DesiredLoops);

            // Refresh the loops
            xRefreshLoops(panel);

            // Find it and focus
            var foundTV = default(TreeView);
            // The loop columns were rebuilt above, so the new loop's tree is found afresh by its
            // location and then focused.
            if (xFindNode(new QuoteSettings.PanelLoopLocation(panel.Number, nextLoopNo), out foundTV) != null)
                foundTV.Focus();

            // Refresh
            if (OnStructureChange != null)
                OnStructureChange(this);
        }
        /// <summary>
        /// Add a device to a loop
        /// </summary>
        private void xAddDevice(TreeView tv, TreeNodeCollection parentNodes, QuoteSettings.PanelLoopLocation loopLocation)
        {
            // Panel reference
            var panel = mSettings.FindPanel(loopLocation.PanelNumber);
            if (panel == null)
                return;

            // Lookup panel
            OrderProduct prod;
            Lorletor.Panels.Common.Panel pb;
            if (!Program.ProductsByID.TryGetValue(panel.ID, out prod) || prod == null || !Program.PanelTypes.TryGetValue(prod.TypeIDs.FirstOrDefault(), out pb) || pb == null)
                return;

            // Find loop
            var loop = panel.FindLoop(loopLocation.LoopNumber);
            if (loop == null)
                return;

            // Generated addresses we can't use unless we're re-adding
            var blockAddresses = Program.DeviceGen.GenerateLoopDevices(pb, mSettings, loopLocation, panel, loop).Select(r => r.Address).ToArray();

            // Find the first number
            var nextAddress = 1;
            // This picks the lowest address not produced by the generator for this loop, counting
            // generated-only devices too. For example, with 1, 2, 3 and 5 in use, the new device
            // gets 4. The addresses are read before the Reset below.
            while (blockAddresses.Any(r => r == nextAddress))
                nextAddress++;

            // Show the add dialog
            using (var dlg = new DlgEditList(Properties.Resources.AddDevice, Properties.Resources.Product, Program.AddressableDevices, Program.AddressableDevices.Length > 0 ? Program.AddressableDevices[0] : null))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK && dlg.Value != null)
                {
                    // Reset the device gen for this loop
                    Program.DeviceGen.Reset(loopLocation);

                    // Add
                    var selected = dlg.Value as OrderProduct;
                    var device = new QuoteSettings.Device { ID = selected.TrueID, Address = nextAddress };
                    loop.Devices.Add(device);
                    loop.Devices = new SettingsList<QuoteSettings.Device>(from ds in loop.Devices orderby ds.Address select ds);

                    // Add to available products and to be used for quoting
                    var sprod = mSettings.Products.FirstOrDefault(r => r.TrueID == selected.TrueID);
                    if (sprod == null)
                    {
                        sprod = new QuoteSettings.Product { ID = selected.TrueID, ProductID = selected.ProductID };
                        mSettings.Products.Add(sprod);
                    }
                    // A new device counts toward the product's quantity for this loop in the Any
                    // bucket.
                    var qty = sprod.GetQuantityVolumes(loopLocation);
                    qty.Any++;
                    sprod.SetQuantityVolumes(loopLocation, qty);

                    // Create a node
                    var newNode = xCreateDeviceNode(pb, panel, loop, xGetUpdatedSettings(pb, loopLocation, panel, loop, device.Address));
                    parentNodes.Add(newNode);

                    // Set focus onto the new device
                    tv.Focus();
                    tv.SelectedNode = newNode;
                    tv.SelectedNode.ExpandAll();

                    // Refresh
                    xDoDisables();

                    // Structure change
                    OnLoopStructureChange?.Invoke(this, loopLocation, new[] {selected});
                }
            }
        }

        /// <summary>
        /// Delete a panel
        /// </summary>
        private void xDeletePanel(TreeView tv, QuoteSettings.PanelLoopLocation location)
        {
            // Find the panel
            var panel = mSettings.FindPanel(location.PanelNumber);
            if (panel == null)
                return;

            // Warn before deleting
            if (mSettings.IsPanelInUse(location))
            {
                if (MessageBox.Show(this, String.Format(Properties.Resources.TargetInUseDeleteMsgNew, Properties.Resources.PanelOnly), Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    return;
            }

            // Clear generator
            Program.DeviceGen.Reset(null);

            // Reset focus straight away, this will reset everything right back to the master node
            tv.Focus();
            // The master node is selected first, so that no tree selection still points at the
            // panel node removed below.
            tv.SelectedNode = xFindMasterNode(tv);

            // Find this panel 
            var node = xFindNode(tv, new QuoteSettings.PanelLoopLocation(panel.Number));
            // Panel nodes sit under the site node, so they are removed through their parent.
            if (node != null && node.Parent != null)
                node.Parent.Nodes.Remove(node);

            // Delete from the settings
            mSettings.Panels.Remove(panel);
            mSettings.ProcessPanelLoops();

            // Remove the available product
            var prod = mSettings.Products.FirstOrDefault(r => r.TrueID == panel.ID);
            OrderProduct panelProd;
            if (Program.ProductsByID.TryGetValue(panel.ID, out panelProd) && panelProd != null)
                prod = mSettings.Products.FirstOrDefault(r => r.TrueID == panelProd.TrueID) ?? prod;
            if (prod != null)
            {
                prod.UnloopedQuantity--;
                // The product leaves the quote list once no quantity of it remains anywhere.
                if (prod.TotalQuantity <= 0)
                    mSettings.Products.Remove(prod);
            }

            // Do the disables
            xDoDisables();

            // Refresh
            if (OnStructureChange != null)
                OnStructureChange(this);
        }
        /// <summary>
        /// Delete a loop
        /// </summary>
        private void xDeleteLoop(TreeView tv, QuoteSettings.PanelLoopLocation location)
        {
            // Find the panel
            var panel = mSettings.FindPanel(location.PanelNumber);
            if (panel == null)
                return;
            var loop = panel.FindLoop(location.LoopNumber);
            if (loop == null)
                return;

            // Warn before deleting
            if (mSettings.IsLoopInUse(location))
            {
                if (MessageBox.Show(this, String.Format(Properties.Resources.TargetInUseDeleteMsgNew, Properties.Resources.LoopOnly), Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    return;
            }

            // Clear generator
            Program.DeviceGen.Reset(location);

            // Delete from the settings
            panel.Loops.Remove(loop);
            mSettings.ProcessPanelLoops();

            // Find the panel node
            var foundTreeView = default(TreeView);
            var node = xFindNode(new QuoteSettings.PanelLoopLocation(location.PanelNumber), out foundTreeView);
            // The owning panel is selected before the loop trees are rebuilt. The remaining loops
            // keep their numbers; nothing is renumbered.
            if (node != null)
            {
                // Focus onto the panel
                foundTreeView.Focus();
                foundTreeView.SelectedNode = node;
            }

            // Refresh the loops
            xRefreshLoops(panel);

            // Do the disables
            xDoDisables();
            
            // Refresh
            if (OnStructureChange != null)
                OnStructureChange(this);
        }
        /// <summary>
        /// Delete a device
        /// </summary>
        private void xDeleteDevice(TreeView tv, DeviceLocation device)
        {
            // Find the panel
            var location = new QuoteSettings.PanelLoopLocation(device.Panel.Number, device.Loop.Number);

            // Clear generator
            Program.DeviceGen.Reset(location);

            // Delete from the loop
            var deviceSetting = device.Loop.Devices.FirstOrDefault(r => r.Address == device.Device.Address);
            // The saved device is matched by address. A generated-only device has no entry to
            // remove, but its quantity is still adjusted below.
            if (deviceSetting != null)
                device.Loop.Devices.Remove(deviceSetting);

            // Lookup the quantity the device is using
            var product = mSettings.Products.FirstOrDefault(r => r.TrueID == device.Device.OrderProduct.TrueID);
            if (product != null)
            {
                var qty = product.GetQuantityVolumes(location);
                // The count is first taken off the device's own sounder-volume bucket, or the Any
                // bucket for a saved device that uses no volume. If that bucket does not adjust, it
                // is taken off the other one instead. The loop entry is removed once its total
                // falls below 1.
                QuoteSettings.VOLUME? volume = deviceSetting != null && !deviceSetting.UseVolume ? (QuoteSettings.VOLUME?)null : device.Device.SounderVolume;
                if (!qty.AdjustValue(volume, -1))
                    qty.AdjustValue(volume.HasValue ? (QuoteSettings.VOLUME?)null : device.Device.SounderVolume, -1);

                // Set less (or remove)
                if (qty.Total < 1)
                    product.RemoveQuantity(location);
                else
                    product.SetQuantityVolumes(location, qty);

                // If no products left, remove from the list of available
                if (product.TotalQuantity <= 0)
                    mSettings.Products.Remove(product);
            }

            // Refresh the loop, the disables are done through the refresh
            RefreshLoop(location, new[] {device.Device.OrderProduct});

            // Refresh
            OnLoopStructureChange?.Invoke(this, location, new[] {device.Device.OrderProduct});
        }

        /// <summary>
        /// Add button clicked
        /// </summary>
        private void btAdd_Click(object sender, EventArgs e)
        {
            // Is anything selected?
            if (mFocusedTree == null)
                return;
            var tv = mFocusedTree;

            // Panel or loop?
            var panelLoopSelection = xGetSelectedPanelOrLoop(mFocusedTree);
            var deviceSelection = xGetSelectedDevice(mFocusedTree);
            // Adding is not offered after a device, so when a device is selected nothing happens.
            if (panelLoopSelection != null)
            {
                // Panel or loop
                if (panelLoopSelection.IsPanel)
                {
                    // Add a loop to the panel
                    xAddLoop(panelLoopSelection);
                    return;
                }
                if (panelLoopSelection.IsLoop)
                {
                    // Find where we want this to be added
                    var parentNode = xFindNode(tv, panelLoopSelection);
                    if (parentNode != null)
                    {
                        // Add a device to the loop
                        xAddDevice(tv, parentNode.Nodes, panelLoopSelection);
                        return;
                    }
                }
            }
            else if (deviceSelection == null)
            {
                // Do an add to the master node (since nothing is selected)
                var parentNode = xFindMasterNode(tv);
                // With nothing selected, the new panel goes under the first root node, which is
                // the site node in the panel tree.
                xAddPanel(tv, parentNode.Nodes);
            }
        }
        /// <summary>
        /// Delete button clicked
        /// </summary>
        private void btDelete_Click(object sender, EventArgs e)
        {
            // Is anything selected?
            if (mFocusedTree == null)
                return;
            var tv = mFocusedTree;

            // Panel or loop?
            var panelLoopSelection = xGetSelectedPanelOrLoop(mFocusedTree);
            var deviceSelection = xGetSelectedDevice(mFocusedTree);
            if (panelLoopSelection != null)
            {
                // Panel or loop
                if (panelLoopSelection.IsPanel)
                {
                    // Delete the panel
                    xDeletePanel(tv, panelLoopSelection);
                    return;
                }
                if (panelLoopSelection.IsLoop)
                {
                    // Delete the loop from the panel
                    xDeleteLoop(tv, panelLoopSelection);
                    return;
                }
            }
            else if (deviceSelection != null)
            {
                // Delete the device from the loop
                xDeleteDevice(tv, deviceSelection);
            }
        }

        /// <summary>
        /// Get the updated settings for a single device
        /// </summary>
        private UCResults.GeneratedAddressable xGetUpdatedSettings(DeviceLocation device)
        {
            // The whole loop is regenerated and the device is picked by address. This returns null
            // if that address is no longer generated.
            return Program.DeviceGen.GenerateLoopDevices(device.PanelBase, mSettings, new QuoteSettings.PanelLoopLocation(device.Panel.Number, device.Loop.Number), device.Panel, device.Loop).FirstOrDefault(r => r.Address == device.Device.Address);
        }
        /// <summary>
        /// Get the updated settings for a single device
        /// </summary>
        private UCResults.GeneratedAddressable xGetUpdatedSettings(Lorletor.Panels.Common.Panel pb, QuoteSettings.PanelLoopLocation location, QuoteSettings.Panel panel, QuoteSettings.Loop loop, int address)
        {
            return Program.DeviceGen.GenerateLoopDevices(pb, mSettings, location, panel, loop).FirstOrDefault(r => r.Address == address);
        }
        /// <summary>
        /// Settings have changed
        /// </summary>
        private void xSettingsChanged(object sender, object param)
        {
            // Determine the what to reset, with protection
            var sel = xGetSelectedPanelOrLoop(mFocusedTree);
            var sdev = xGetSelectedDevice(mFocusedTree);
            // The generator is reset as narrowly as the selection allows: a selected loop, the
            // selected device's loop, or everything when neither applies.
            if (sel != null && sel.IsLoop)
                Program.DeviceGen.Reset(sel);
            else if (sdev != null)
                Program.DeviceGen.Reset(new QuoteSettings.PanelLoopLocation(sdev.Panel.Number, sdev.Loop.Number));
            else
                Program.DeviceGen.Reset(null);

            // Get the device
            if (sdev != null)
            {
                // Update settings
                sdev.Device = xGetUpdatedSettings(sdev);

                // Update it in the current list if necessary
                var ctrl = pnlProps.Controls.OfType<UCDeviceProps>().FirstOrDefault();
                if (ctrl != null)
                {
                    // For existing settings, create from the existing settings, for not (generated only) generate new settings
                    var settings = sdev.Device.Settings;
                    // Generated-only devices have no settings, so a new settings object is built
                    // for the editor. The last InitSettings argument tells the editor whether
                    // saved settings exist.
                    if (settings == null)
                        settings = xCreateSettingsFrom(sdev);

                    // What we use for disabling depends on what we're using
                    ctrl.InitSettings(mSettings, sdev.Panel, sdev.Loop, settings, sdev.Device.Device, sdev.Device.Settings != null);
                }

                // Refresh existing
                var foundNode = xFindNode(mFocusedTree, sdev);
                if (foundNode == null)
                    return;
                xSetTreeNode(foundNode, sdev);
            }
            else if (sel != null)
            {
                // Refresh everything (panel, loop, device) based on the new settings
                xDoDisables();
            }
        }
        /// <summary>
        /// Create device settings based on the current device
        /// </summary>
        private QuoteSettings.Device xCreateSettingsFrom(DeviceLocation device)
        {
            // This builds a settings object from a device that so far exists only as generator
            // output, so the editor has something to edit.
            var ret = new QuoteSettings.Device { Address = device.Device.Address, ID = device.Device.OrderProduct.TrueID, LengthToNext = device.Device.LengthToNext, Volume = device.Device.SounderVolume };

            // Find the devices spawned by the ZMU
            var spawned = new Dictionary<string, SpawnedZMUSubDevice>();
            foreach (var subDevice in device.Device.ZMUDevicesDet.Union(device.Device.ZMUDevicesMCP))
            {
                // Spawned or generated?
                QuoteSettings.SubDevice use;
                // Sub-devices with saved settings are used as they are. Generated-only ones get a
                // new SubDevice with quantity 1.
                if (subDevice.Settings != null)
                    use = subDevice.Settings;
                else
                    use = new QuoteSettings.SubDevice { ID = subDevice.OrderProduct.TrueID, Quantity = 1 };

                // Use this
                SpawnedZMUSubDevice spawn;
                // Sub-devices are merged by ID and their Quantity values are summed. For example,
                // two detectors with the same ID, each with quantity 1, become one entry with
                // quantity 2.
                if (!spawned.TryGetValue(use.ID, out spawn))
                {
                    // No existing
                    spawn = spawned[use.ID] = new SpawnedZMUSubDevice { ID = use.ID, Settings = use };
                }
                else
                    spawn.Settings.Quantity += use.Quantity;
            }

            // Add the ZMU devices
            ret.ZMUDevices.AddRange(spawned.Values.Select(r => r.Settings));
            return ret;
        }
        
        /// <summary>
        /// After the selection has changed
        /// </summary>
        private void tv_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Don't select
            if (mIgnoreTreeSelect)
                return;

            // Clear properties
            xClearProperties();

            // Grab what is selected
            var tv = sender as TreeView;
            if (tv == null)
                return;

            // Panel or loop?
            var panelLoopSelection = xGetSelectedPanelOrLoop(mFocusedTree);
            var deviceSelection = xGetSelectedDevice(mFocusedTree);

            // No selection?
            if (panelLoopSelection == null && deviceSelection == null)
            {
                // Losing focus, preserve the currently focused panel
                var current = xPreserveSelection();
                if (current.PanelNumber.HasValue)
                    panelLoopSelection = new QuoteSettings.PanelLoopLocation(current.PanelNumber.Value);
            }

            // For a panel, the loop trees are rebuilt only when a different panel object is
            // selected (a reference comparison with mShowingLoopsForPanel) or when none are shown.
            // Selecting a loop or a device never rebuilds them.
            if (panelLoopSelection != null)
            {
                // Panel or loop
                if (panelLoopSelection.IsPanel)
                {
                    // Find the panel
                    var panel = mSettings.FindPanel(panelLoopSelection.PanelNumber);

                    // Refresh loops
                    if (mShowingLoopsForPanel != panel || tlpLoops.Controls.Count == 0)
                    {
                        // Refresh
                        if (panel != null)
                            xRefreshLoops(panel);
                        else
                            xCutDownTrees(false, true);
                    }

                    // Panel
                    var ctrl = new UCPanelProps(this);
                    ctrl.SetSettings(mSettings, panel);
                    ctrl.OnSettingsChanged += xSettingsChanged;
                    // Forwarding through Invoke binds the handlers that are subscribed at this
                    // moment. Handlers added to this control later reach only property editors
                    // created after that.
                    if (OnStructureChange != null)
                        ctrl.OnStructureChange += OnStructureChange.Invoke;
                    if (OnCalculationRequired != null)
                        ctrl.OnCalculationRequired += OnCalculationRequired.Invoke;
                    xShowProps(panelLoopSelection.ToString(), ctrl);
                }
                else if (panelLoopSelection.IsLoop)
                {
                    // Locate
                    var pnl = mSettings.FindPanel(panelLoopSelection.PanelNumber);
                    if (pnl != null)
                    {
                        var lp = pnl.FindLoop(panelLoopSelection.LoopNumber);
                        if (lp != null)
                        {
                            // Don't refresh the loops since the node doesn't rely on the tree context

                            // Find the node
                            var ctrl = new UCLoopProps();
                            ctrl.InitSettings(mSettings, pnl, lp);
                            if (OnCalculationRequired != null)
                                ctrl.OnCalculationRequired += OnCalculationRequired.Invoke;
                            if (OnLoopStructureChange != null)
                                ctrl.OnLoopStructureChange += OnLoopStructureChange.Invoke;
                            xShowProps(panelLoopSelection.ToString(), ctrl);
                        }
                    }
                }
                else
                    xCutDownTrees(false, true);
            }
            else if (deviceSelection != null)
            {
                // Device
                var ctrl = new UCDeviceProps(this);
                // The node is looked up in the sender tree, and if it is not there nothing is
                // shown. The device is then regenerated so that the editor starts from the
                // generator's current output.
                var node = xFindNode(tv, deviceSelection);
                if (node == null)
                    return;

                // Get the device
                deviceSelection.Device = xGetUpdatedSettings(deviceSelection);

                // For existing settings, create from the existing settings, for not (generated only) generate new settings
                var settings = deviceSelection.Device.Settings;
                // This follows the same rule as xSettingsChanged: the editor gets saved settings
                // when they exist, and a built copy otherwise.
                if (settings == null)
                    settings = xCreateSettingsFrom(deviceSelection);

                // What we use for disabling depends on what we're using
                ctrl.InitSettings(mSettings, deviceSelection.Panel, deviceSelection.Loop, settings, deviceSelection.Device.Device, deviceSelection.Device.Settings != null);
                ctrl.OnSettingsChanged += xSettingsChanged;
                if (OnLoopStructureChange != null)
                    ctrl.OnLoopStructureChange += OnLoopStructureChange;
                if (OnCalculationRequired != null)
                    ctrl.OnCalculationRequired += OnCalculationRequired;
                xShowProps(node.Text, ctrl);
            }
            else
            {
                // Nothing, cut it down
                xCutDownTrees(false, true);
            }

            // Do the disables
            xDoDisables();
        }

        /// <summary>
        /// Key up triggered
        /// </summary>
        private void tv_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete
            if (e.KeyCode == Keys.Delete)
                btDelete_Click(sender, e);
        }
        /// <summary>
        /// Mouse down triggered
        /// </summary>
        private void tv_MouseDown(object sender, MouseEventArgs e)
        {
            // Match sender
            var tv = sender as TreeView;
            if (tv == null)
                return;

            // What button?
            if (e.Button == MouseButtons.Right)
            {
                // Find where
                var node = tv.GetNodeAt(e.X, e.Y);
                if (node == null)
                    return;

                // Use this node
                tv.Focus();
                // Focus comes first, so that tv_GotFocus makes this the focused tree. The node
                // under the cursor is then selected, so the menu's Add and Delete act on that
                // node.
                tv.SelectedNode = node;

                // Show the menu
                mnuAddDelete.Show(tv, e.Location);
            }
        }
        /// <summary>
        /// Got focus
        /// </summary>
        private void tv_GotFocus(object sender, EventArgs e)
        {
            // Store it
            mFocusedTree = sender as TreeView;
            // The properties are refreshed against the newly focused tree, even though its
            // selection did not change. tv_AfterSelect does not use its event arguments.
            tv_AfterSelect(sender, null);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UCPanelsLoopsParallel));
            this.grpProperties = new GroupBox();
            this.pnlProps = new Panel();
            this.lblPleaseSelect = new Label();
            this.btAdd = new Button();
            this.btDelete = new Button();
            this.tlpMain = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.groupBox2 = new GroupBox();
            this.lblNoPanelSelected = new Label();
            this.tlpLoops = new TableLayoutPanel();
            this.groupBox1 = new GroupBox();
            this.tlpPanels = new TableLayoutPanel();
            this.lblAvailablePanelsLoops = new Label();
            this.mnuAddDelete = new ContextMenuStrip(this.components);
            this.addToolStripMenuItem = new ToolStripMenuItem();
            this.deleteToolStripMenuItem = new ToolStripMenuItem();
            this.grpProperties.SuspendLayout();
            this.pnlProps.SuspendLayout();
            this.tlpMain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.mnuAddDelete.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpProperties
            // 
            this.grpProperties.Controls.Add(this.pnlProps);
            resources.ApplyResources(this.grpProperties, "grpProperties");
            this.grpProperties.Name = "grpProperties";
            this.grpProperties.TabStop = false;
            // 
            // pnlProps
            // 
            resources.ApplyResources(this.pnlProps, "pnlProps");
            this.pnlProps.Controls.Add(this.lblPleaseSelect);
            this.pnlProps.Name = "pnlProps";
            // 
            // lblPleaseSelect
            // 
            resources.ApplyResources(this.lblPleaseSelect, "lblPleaseSelect");
            this.lblPleaseSelect.Name = "lblPleaseSelect";
            // 
            // btAdd
            // 
            resources.ApplyResources(this.btAdd, "btAdd");
            this.btAdd.Name = "btAdd";
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // btDelete
            // 
            resources.ApplyResources(this.btDelete, "btDelete");
            this.btDelete.Name = "btDelete";
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // tlpMain
            // 
            resources.ApplyResources(this.tlpMain, "tlpMain");
            this.tlpMain.Controls.Add(this.grpProperties, 1, 0);
            this.tlpMain.Controls.Add(this.panel1, 0, 0);
            this.tlpMain.Name = "tlpMain";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.lblAvailablePanelsLoops);
            this.panel1.Controls.Add(this.btAdd);
            this.panel1.Controls.Add(this.btDelete);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.lblNoPanelSelected);
            this.groupBox2.Controls.Add(this.tlpLoops);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // lblNoPanelSelected
            // 
            resources.ApplyResources(this.lblNoPanelSelected, "lblNoPanelSelected");
            this.lblNoPanelSelected.Name = "lblNoPanelSelected";
            // 
            // tlpLoops
            // 
            resources.ApplyResources(this.tlpLoops, "tlpLoops");
            this.tlpLoops.GrowStyle = TableLayoutPanelGrowStyle.AddColumns;
            this.tlpLoops.Name = "tlpLoops";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tlpPanels);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tlpPanels
            // 
            resources.ApplyResources(this.tlpPanels, "tlpPanels");
            this.tlpPanels.GrowStyle = TableLayoutPanelGrowStyle.AddColumns;
            this.tlpPanels.Name = "tlpPanels";
            // 
            // lblAvailablePanelsLoops
            // 
            resources.ApplyResources(this.lblAvailablePanelsLoops, "lblAvailablePanelsLoops");
            this.lblAvailablePanelsLoops.Name = "lblAvailablePanelsLoops";
            // 
            // mnuAddDelete
            // 
            this.mnuAddDelete.Items.AddRange(new ToolStripItem[] {
            this.addToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.mnuAddDelete.Name = "mnuAddDelete";
            resources.ApplyResources(this.mnuAddDelete, "mnuAddDelete");
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Image = global::LoopCalculator.Properties.Resources.add16;
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            resources.ApplyResources(this.addToolStripMenuItem, "addToolStripMenuItem");
            this.addToolStripMenuItem.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::LoopCalculator.Properties.Resources.trash_small;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // UCPanelsLoopsParallel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Name = "UCPanelsLoopsParallel";
            this.grpProperties.ResumeLayout(false);
            this.pnlProps.ResumeLayout(false);
            this.tlpMain.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.mnuAddDelete.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// A device's place in the tree: the panel type, the panel, the loop and the generator's
        /// output for the device.
        /// </summary>
        public class DeviceLocation
        {
            public Lorletor.Panels.Common.Panel PanelBase { get; set; }
            public QuoteSettings.Panel Panel { get; set; }
            public QuoteSettings.Loop Loop { get; set; }
            public UCResults.GeneratedAddressable Device { get; set; }
            /// <summary>
            /// True only when the generated device carries saved settings. Device must not be null.
            /// </summary>
            public bool IsReal
            {
                get { return Device.Settings != null; }
            }
        }
        /// <summary>
        /// This is the tag stored on every panel, loop and device node, and the key used to find
        /// nodes again.
        /// </summary>
        public class TagLocation
        {
            public int Panel { get; set; }
            public int Loop { get; set; }
            public int Device { get; set; }
            public Object Settings { get; set; }
            public TagLocation(QuoteSettings.PanelLoopLocation pll)
            {
                Panel = pll.PanelNumber;
                Loop = pll.LoopNumber;
                Settings = pll;
            }
            public TagLocation(DeviceLocation dl)
            {
                Panel = dl.Panel.Number;
                Loop = dl.Loop.Number;
                Device = dl.Device.Address;
                Settings = dl;
            }
            /// <summary>
            /// This form is used only as a search key, so Settings is left null. Equals ignores it.
            /// </summary>
            public TagLocation(int panel, int loop, int device)
            {
                Panel = panel;
                Loop = loop;
                Device = device;
                Settings = null;
            }
            /// <summary>
            /// Equality uses only the Panel, Loop and Device numbers and ignores Settings. A key
            /// built from a PanelLoopLocation, a DeviceLocation or bare numbers therefore matches
            /// any node tag with the same three numbers. Panel and loop tags leave Device at 0.
            /// </summary>
            public override bool Equals(object obj)
            {
                var loc = obj as TagLocation;
                if (loc == null)
                    return false;
                return Panel == loc.Panel && Loop == loc.Loop && Device == loc.Device;
            }
            /// <summary>
            /// This stays consistent with Equals, since equal locations always give equal hashes.
            /// Different locations can collide: (1, 2, 3) and (0, 0, 0) both hash to 0. xFindNode
            /// only calls Equals, so this affects hashed collections only.
            /// </summary>
            public override int GetHashCode()
            {
                return Panel.GetHashCode() ^ Loop.GetHashCode() ^ Device.GetHashCode();
            }
        }
        public class SpawnedZMUSubDevice
        {
            /// <summary>
            /// Spawned settings
            /// </summary>
            public QuoteSettings.SubDevice Settings { get; set; }

            /// <summary>
            /// The ID of the spawned device
            /// </summary>
            public string ID { get; set; }
        }
        /// <summary>
        /// A loop's selection, kept by numbers so that it survives a rebuild of the tree.
        /// </summary>
        public class PreservedLoopSelection
        {
            public int LoopNumber { get; private set; }
            public int? DeviceNumber { get; set; }
            public bool WasFocused { get; set; }
            public PreservedLoopSelection(int loopNumber)
            {
                LoopNumber = loopNumber;
                DeviceNumber = null;
                WasFocused = false;
            }
        }
        /// <summary>
        /// A panel-tree selection plus the selection in each of its loop trees. PanelNumber is null
        /// when no panel was selected.
        /// </summary>
        public class PreservedPanelSelection
        {
            public int? PanelNumber { get; set; }
            public bool WasFocused { get; set; }
            public List<PreservedLoopSelection> Loops { get; private set; }
            public PreservedPanelSelection()
            {
                PanelNumber = null;
                WasFocused = false;
                Loops = new List<PreservedLoopSelection>();
            }
        }
    }
}
