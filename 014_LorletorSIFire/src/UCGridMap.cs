/*
 * Shows a fire site's grid map as an editable table with one column per output set and one row per
 * input set, both in Number order. Each cell holds the link for that pair or an empty placeholder.
 * ReattachUnit binds the control to a unit, rebuilds the table and loads the site's panels for
 * xDoDisables. A cell click edits GridMap.Links through a dialog; xRefreshColumn then redraws that
 * column and xApplyAndRefreshSite applies the map and refreshes the site unit. Editing the sets or
 * enabling the map rebuilds the whole table.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Lorletor.Panels.Common;
using Lorletor.Panels.FireAll;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.WPF;
using Lorletor.WPF.Gfx;
using Lorletor.Utils;
using System.ComponentModel;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// Interaction logic for UCGridMap.xaml
    /// </summary>
    public partial class UCGridMap : UserControl, ISupportHosting
    {
        public ISupportHosted Host { get; set; }
        private System.Windows.Forms.Form mParent;              //Parent form
        private FireSiteUnit mSiteUnit;                    //Site unit
        private FireGridMapUnit mUnit;                      //Grid Map unit
        private SISettings.FireSite mSettings;             //Settings of unit
        /// <summary>
        /// Row objects the DataGrid is bound to. xRefreshGrid clears and refills this list in
        /// place, so the ItemsSource set in ReattachUnit stays valid.
        /// </summary>
        private ObservableCollection<Row> mData = new ObservableCollection<Row>();  //Data copy of the current DataGrid
        /// <summary>
        /// Holds the map's Enabled state as last confirmed, so chkEnabled_Checked asks for
        /// confirmation only on a change from disabled to enabled.
        /// </summary>
        private bool mWasEnabled;                               //Was this grid enabled when it loaded?
        /// <summary>
        /// Checkbox caption as defined in XAML, kept so xDoDisables can restore it or insert it
        /// into the auto zone group message.
        /// </summary>
        private string chkEnabledTextOrig;
        /// <summary>
        /// Panels of the site loaded by ReattachUnit; xDoDisables uses them to find panels in
        /// automatic zone group mode.
        /// </summary>
        private List<ChildPanel> mPanels = new List<ChildPanel>();

        public UCGridMap(System.Windows.Forms.Form parent, FireSiteUnit siteUnit, FireGridMapUnit unit, SISettings.FireSite settings)
        {
            InitializeComponent();
            // Captured before ReattachUnit runs, because ReattachUnit ends in xDoDisables, which
            // may replace the checkbox content.
            chkEnabledTextOrig = chkEnabled.Content as string;
            ReattachUnit(parent, siteUnit, unit, settings);
        }

        /// <summary>
        /// Re-attach a possibly new unit to a new page. 
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="siteUnit"></param>
        /// <param name="unit"></param>
        /// <param name="settings"></param>
        public void ReattachUnit(System.Windows.Forms.Form parent, FireSiteUnit siteUnit, FireGridMapUnit unit, SISettings.FireSite settings)
        {
            mParent = parent;
            mSiteUnit = siteUnit;
            mUnit = unit;
            mSettings = settings;
            // Read from the settings on each reattach, so the confirmation state follows the unit
            // now shown rather than the previous one.
            mWasEnabled = settings.GridMap.Enabled;

            pbIcon.Source = mUnit.Icon64.ToBitmapImage();
            // Assigned only when different, so reattaching the same settings does not reset the
            // bindings.
            if (DataContext != mSettings.GridMap)
                DataContext = mSettings.GridMap;

            if (dgMap.ItemsSource != mData)
            {
                dgMap.ItemsSource = mData;
            }
            xRefreshGrid();

            if (mSettings.GridMap.HasBuildError)
                lblErrorMsg.Visibility = Visibility.Visible;

            // Cleared first so repeated reattaches do not accumulate panels. Each panel is loaded
            // by its TypeID, and a panel whose load returns null or throws is left out of the
            // list.
            mPanels.Clear();
            foreach (var p in mSettings.EnumerateFirePanels(true))
            {
                try
                {
                    var panel = Lorletor.Panels.Common.Panel.sLoadPanel(typeof(Lorletor.Panels.FireAll.FirePanel), p.TypeID, Lorletor.Devices.Common.Device.FAILACTION.NULL);
                    if (panel != null)
                        mPanels.Add(new ChildPanel()
                        {
                            Panel = panel,
                            Settings = p,
                        });
                }
                catch
                {
                }
            }

            // Runs last because it needs both the new settings and the freshly loaded mPanels.
            xDoDisables();
        }


        /// <summary>
        /// Refresh the data of the datagrid.
        /// </summary>
        private void xRefreshGrid()
        {
            // Columns are removed too, since the output sets may have changed since the last
            // build.
            mData.Clear();
            dgMap.Columns.Clear();

            // With no output sets the grid stays empty even if input sets exist, because rows are
            // built only inside this branch.
            if (mSettings.OutputSets.Sets.Count > 0)
            {
                foreach (var output in mSettings.OutputSets.Sets.OrderBy(r => r.Number))
                {
                    var fooCol = new DataGridTextColumn()
                    {
                        Header = output.Name,
                        IsReadOnly = true,
                    };
                    // Columns.Count is read before the Add below, so it equals the index this
                    // column will get. The third output set, for example, binds both its text and
                    // its background to Cells[2].
                    fooCol.Binding = new System.Windows.Data.Binding("Cells[" + dgMap.Columns.Count + "].Link.GridDescription");
                    fooCol.CellStyle = new Style(typeof(DataGridCell));
                    fooCol.CellStyle.Setters.Add(new Setter(DataGridCell.BackgroundProperty, new System.Windows.Data.Binding("Cells[" + dgMap.Columns.Count + "].BG")));
                    dgMap.Columns.Add(fooCol);
                }

                foreach (var input in mSettings.InputSets.Sets.OrderBy(r => r.Number))
                {
                    var fooRow = new Row(input);

                    // This loop walks the output sets ordered by Number, the same order as the
                    // columns, so the cell index matches the column.
                    foreach (var output in mSettings.OutputSets.Sets.OrderBy(r => r.Number))
                    {
                        var foo = mSettings.GridMap.FindLink(input.Number, output.Number);
                        if (foo == null)
                        {
                            // The placeholder is flagged when no input at all links to this
                            // output, which makes EmptyCell.BG return DISABLED_COLOR instead of
                            // BLANK_COLOR.
                            fooRow.Cells.Add(new Cell.EmptyCell(!mSettings.GridMap.GetLinksToOutput(output).Any()));
                        }
                        else
                        {
                            fooRow.Cells.Add(new Cell
                            {
                                Link = foo,
                            });
                        }
                    }

                    mData.Add(fooRow);
                }
            }
        }

        /// <summary>
        /// 1. Apply the grid map to the site, catching any errors.
        /// 2. Rebuild site unit, because cross-activation could have changed.
        /// </summary>
        /// <param name="showPopup"></param>
        private void xApplyAndRefreshSite(bool showPopup)
        {
            // The error state before applying is kept so the icon below is reloaded only when that
            // state flips: cleared by a successful apply, or newly set by a failed one.
            var gotError = mSettings.GridMap.HasBuildError;

            try
            {
                // sApplyMap receives the site unit's settings; any exception it raises becomes the
                // error label text instead of leaving this method.
                SISettings.FireGridMap.sApplyMap(mSiteUnit.Settings);
                lblErrorMsg.Visibility = Visibility.Hidden;
                lblErrorMsg.Content = string.Empty;
                if (gotError)
                    pbIcon.Source = mUnit.Icon64.ToBitmapImage();
            }
            catch (Exception ex)
            {
                lblErrorMsg.Visibility = Visibility.Visible;
                lblErrorMsg.Content = ex.Message;
                if (!gotError)
                    pbIcon.Source = mUnit.Icon64.ToBitmapImage();

                //Refresh cell colours.
                dgMap.InvalidateVisual();
            }

            // The current panel stays locked while mSiteUnit.RefreshChildrenReq runs and
            // SelectUnit reselects this unit by ID, and the finally block releases the lock even
            // if either call throws.
            mUnit.LockCurrentPanel();
            try
            {
                mSiteUnit.RefreshChildrenReq();
                mSiteUnit.SelectUnit(mUnit.ID, null);
            }
            finally
            {
                mUnit.UnlockCurrentPanel();
            }
        }

        /// <summary>
        /// Set enable/disable states of some UI elements based on currect Grid Map state.
        /// </summary>
        private void xDoDisables()
        {
            if (mSettings.GridMap.HasBuildError)
                lblErrorMsg.Visibility = Visibility.Visible;
            else
                lblErrorMsg.Visibility = Visibility.Hidden;

            // The checkbox stays usable while the map is enabled, so it can always be switched
            // off. It is disabled only when the map is off and some panel is in automatic zone
            // group mode with EnableAutomaticZoneGroups set.
            if (mSettings.GridMap.Enabled || !mPanels.Any(r => r.Settings.IsAutomaticZoneGroupMode(mSettings, r.Panel) && r.Settings.EnableAutomaticZoneGroups))
            {
                chkEnabled.IsEnabled = true;
                chkEnabled.Content = chkEnabledTextOrig;
            }
            else
            {
                chkEnabled.IsEnabled = false;
                // The original caption is inserted into the translated message through
                // string.Format.
                chkEnabled.Content = string.Format(Translations.Format(Properties.Resources.DisabledByAutoZoneGroupPanel), chkEnabledTextOrig);
            }
        }

        /// <summary>
        /// Handle Output Edit modify button click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btModifyOutputs_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The dialog edits clones of the input and output sets, so cancelling leaves mSettings
            // untouched.
            DlgEditIOSets edit = new DlgEditIOSets(mParent, mUnit, mSettings,
                mSettings.InputSets.Clone() as SISettings.FireInputSets,
                mSettings.OutputSets.Clone() as SISettings.FireOutputSets);
            using (var foo = new DlgWPFOkCancel(btModifyOutputs.Content.ToString(), edit, true, false))
            {
                if (foo.ShowDialog(mParent) == System.Windows.Forms.DialogResult.Cancel)
                    return;

                mSettings.InputSets.CopyFrom(edit.InputSets);
                mSettings.OutputSets.CopyFrom(edit.OutputSets);
                // Links are cleaned up against the new sets before applying. The whole grid is
                // then rebuilt, because columns and rows may have been added or removed.
                mSettings.GridMap.CleanupLinks(mSettings.InputSets, mSettings.OutputSets);
                xApplyAndRefreshSite(true);
                xRefreshGrid();
            }
        }

        /// <summary>
        /// Figure out what we selected on this DataGrid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgMap_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Walks up from the clicked element; a click that is not inside a cell and row returns
            // without action.
            DataGridCell cell = DependencyObjectEx.sFindParent<DataGridCell>(e.OriginalSource as DependencyObject, true);
            if (cell == null)
                return;

            DataGridRow row = DependencyObjectEx.sFindParent<DataGridRow>(cell, true);
            if (row == null)
                return;

            DataGridColumn c = cell.Column;
            var rowData = row.Item as Row;
            SISettings.FireInputSet input = rowData.InputSet;
            // The output set is found from the column's DisplayIndex using the same Number
            // ordering as xRefreshGrid, and the same index picks the row's cell.
            SISettings.FireOutputSet output = mSettings.OutputSets.Sets.OrderBy(r => r.Number).ElementAt(c.DisplayIndex);
            Cell cellData = rowData.Cells[c.DisplayIndex];
            cell.IsSelected = true;

            // An empty placeholder means no link exists yet, so a new EditLink is offered;
            // otherwise the existing link is edited.
            if (cellData == null || cellData is Cell.EmptyCell)
            {
                //Create new link.
                var settings = new DlgEditLink.EditLink();
                using (var foo = new DlgWPFOkCancel(string.Format(Properties.Resources.TextArrowRightText, input.Name, output.Name),
                    new DlgEditLink(settings), false, false))
                {
                    foo.sSetLocation();
                    if (foo.ShowDialog(mParent) == System.Windows.Forms.DialogResult.Cancel)
                        return;
                }

                // A new link left disabled in the dialog is not added, and the method returns
                // before the site is reapplied.
                if (!settings.Enabled)
                    return;

                if (settings.ApplyToAllInputs)
                {
                    // Applying to all inputs adds the link for every input set of this output, so
                    // the whole column is refreshed rather than one cell.
                    mSettings.GridMap.AddLinkToAllInputs(mSettings.InputSets, output, settings.Link);
                    xRefreshColumn(c.DisplayIndex, output);
                }
                else
                {
                    // A single new link is stamped with the clicked input and output numbers
                    // before being added.
                    settings.Link.InputNumber = input.Number;
                    settings.Link.OutputNumber = output.Number;
                    mSettings.GridMap.Links.Add(settings.Link);
                    xRefreshColumn(c.DisplayIndex, output);
                }
            }
            else
            {
                //Edit existing link (maybe).
                var hasAll = false;
                // hasAll is set when the number of links to this output that share the first
                // link's stage equals the number of input sets. With 4 input sets and 4 such links
                // it is true; with 3 links it stays false.
                var allLinks = mSettings.GridMap.GetLinksToOutput(output).ToList();
                if (allLinks.Count > 0 && allLinks.Count(r => r.HasSameStage(allLinks[0])) == mSettings.InputSets.Sets.Count)
                    hasAll = true;

                // The dialog works on a clone, so the stored link changes only if the user
                // confirms and the result is copied back.
                var settings = new DlgEditLink.EditLink(cellData.Link.Clone() as SISettings.FireGridMapLink, hasAll);
                using (var foo = new DlgWPFOkCancel(string.Format(Properties.Resources.TextArrowRightText, input.Name, output.Name),
                    new DlgEditLink(settings), false, false))
                {
                    foo.sSetLocation();
                    if (foo.ShowDialog(mParent) == System.Windows.Forms.DialogResult.Cancel)
                        return;
                }

                if (settings.Enabled)
                {
                    if (settings.ApplyToAllInputs)
                    {
                        mSettings.GridMap.AddLinkToAllInputs(mSettings.InputSets, output, settings.Link);
                        xRefreshColumn(c.DisplayIndex, output);
                    }
                    else
                    {
                        // The stored link is looked up by the numbers on the edited clone and
                        // updated in place. It is then wrapped in a new Cell so the collection's
                        // replace notification redraws that cell.
                        var toEdit = mSettings.GridMap.FindLink(settings.Link.InputNumber, settings.Link.OutputNumber);
                        if (toEdit != null)
                        {
                            toEdit.CopyFrom(settings.Link);
                            rowData.Cells[c.DisplayIndex] = new Cell
                            {
                                Link = toEdit,
                            };
                        }
                    }
                }
                else
                {
                    // Disabling removes the link, either for all inputs of this output or only
                    // this one. The column is refreshed in both cases because the colour of its
                    // empty cells depends on whether any link remains.
                    if (settings.ApplyToAllInputs)
                    {
                        mSettings.GridMap.DeleteLinksToAllInputs(output);
                        xRefreshColumn(c.DisplayIndex, output);
                    }
                    else
                    {
                        mSettings.GridMap.Links.Remove(cellData.Link);
                        xRefreshColumn(c.DisplayIndex, output);
                    }
                }
            }

            // Reached after every confirmed change that did not return early, so the site sees
            // each edit.
            xApplyAndRefreshSite(true);
        }

        /// <summary>
        /// Enable the Grid Map
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkEnabled_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Enabled is set before the confirmation. On Cancel, clearing IsChecked raises the
            // Unchecked handler, which sets Enabled back to false and clears mWasEnabled.
            mSettings.GridMap.Enabled = true;
            if (!mWasEnabled)
            {
                if (System.Windows.Forms.MessageBox.Show(mParent, Properties.Resources.GridMapEnabledMsg,
                    Properties.Resources.PleaseConfirm,
                    System.Windows.Forms.MessageBoxButtons.OKCancel,
                    System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Cancel)
                {
                    chkEnabled.IsChecked = false;
                    return;
                }

                xApplyAndRefreshSite(true);
                xRefreshGrid();
            }
            mWasEnabled = true;
            // Called after each state change so the checkbox lock and error label reflect the new
            // Enabled value.
            xDoDisables();
        }

        /// <summary>
        /// Disable the Grid Map
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkEnabled_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // When disabling with a build error pending, the icon is reloaded; the map is not
            // applied again here.
            mSettings.GridMap.Enabled = false;
            if (mSettings.GridMap.HasBuildError)
                pbIcon.Source = mUnit.Icon64.ToBitmapImage();
            mWasEnabled = false;
            xDoDisables();
        }

        /// <summary>
        /// Refresh a column values based on the given output set.
        /// </summary>
        /// <param name="colIndex"></param>
        /// <param name="output"></param>
        private void xRefreshColumn(int colIndex, SISettings.FireOutputSet output)
        {
            // Computed once for the column. It is true only when no input links to this output,
            // and then every empty cell in the column gets the disabled colour.
            var canPickEmpty = !mSettings.GridMap.GetLinksToOutput(output).Any();
            foreach (var foo in mData)
            {
                var bar = mSettings.GridMap.FindLink(foo.InputSet.Number, output.Number);
                if (bar == null)
                {
                    // Each cell is replaced rather than changed, so the ObservableCollection
                    // raises a replace and the bound text and background are read again.
                    foo.Cells[colIndex] = new Cell.EmptyCell(canPickEmpty);
                }
                else
                {
                    foo.Cells[colIndex] = new Cell
                    {
                        Link = bar,
                    };
                }
            }
        }

        /// <summary>
        /// Grid cell content class.
        /// </summary>
        public class Cell : INotifyPropertyChanged
        {
            /// <summary>
            /// Shared background brushes: one for linked cells, one for empty cells of an output
            /// that has links, and one for empty cells of an output with none.
            /// </summary>
            static public Brush LINKED_COLOR = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#9acae0"));
            static public Brush BLANK_COLOR = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            static public Brush DISABLED_COLOR = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ff0000"));

            /// <summary>
            /// A Cell type for representing a blank by design cell.
            /// </summary>
            public class EmptyCell : Cell
            {
                private bool mNoInputs;
                #region Cell
                /// <summary>
                /// Overrides the linked colour: empty cells show DISABLED_COLOR when NoInputs is
                /// set and BLANK_COLOR otherwise.
                /// </summary>
                public override Brush BG
                {
                    get
                    {
                        if (NoInputs)
                            return DISABLED_COLOR;
                        return BLANK_COLOR;
                    }
                }
                #endregion

                public bool NoInputs
                {
                    get { return mNoInputs; }
                    set
                    {
                        mNoInputs = value;
                        xNotifyPropertyChanged("NoInputs");
                        // BG is derived from NoInputs, so its change is announced too for the cell
                        // style binding.
                        xNotifyPropertyChanged("BG");
                    }
                }

                public EmptyCell(bool noInputs)
                {
                    NoInputs = noInputs;
                }
            }

            /// <summary>
            /// Cells holding a link always use the linked colour.
            /// </summary>
            public virtual Brush BG => LINKED_COLOR;

            private SISettings.FireGridMapLink mLink;
            public SISettings.FireGridMapLink Link
            {
                get { return mLink; }
                set
                {
                    mLink = value;
                    xNotifyPropertyChanged("Link");
                }
            }

            private bool mApplyToAllInputs;
            public bool ApplyToAllInputs
            {
                get { return mApplyToAllInputs; }
                set
                {
                    mApplyToAllInputs = value;
                    xNotifyPropertyChanged("ApplyToAllInputs");
                }
            }

            #region INotifyPropertyChanged
            public event PropertyChangedEventHandler PropertyChanged;
            protected void xNotifyPropertyChanged(string info)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
            #endregion
        }

        /// <summary>
        /// A row: Input set to output set links.
        /// </summary>
        public class Row : INotifyPropertyChanged
        {
            public SISettings.FireInputSet mInputSet;
            public ObservableCollection<Cell> mCells;

            public SISettings.FireInputSet InputSet
            {
                get { return mInputSet; }
                set
                {
                    mInputSet = value;
                    xNotifyPropertyChanged("InputSet");
                }
            }

            public ObservableCollection<Cell> Cells
            {
                get { return mCells; }
                set
                {
                    mCells = value;
                    xNotifyPropertyChanged("InputSet");
                }
            }

            /// <summary>
            /// Starts with an empty cell list; xRefreshGrid adds one cell per output set in Number
            /// order.
            /// </summary>
            public Row(SISettings.FireInputSet inputSet)
            {
                InputSet = inputSet;
                Cells = new ObservableCollection<Cell>();
            }

            #region INotifyPropertyChanged
            public event PropertyChangedEventHandler PropertyChanged;
            protected void xNotifyPropertyChanged(string info)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
            #endregion
        }

        /// <summary>
        /// Pairs a panel's settings with the panel object loaded from its TypeID, as xDoDisables
        /// needs both for IsAutomaticZoneGroupMode.
        /// </summary>
        public class ChildPanel
        {
            public SISettings.FirePanel Settings
            {
                get;
                set;
            }
            public Lorletor.Panels.Common.Panel Panel
            {
                get;
                set;
            }
        }
    }
}
