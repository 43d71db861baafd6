/*
 * A WPF user control that shows a site's fire input sets and output sets in two list views and
 * lets the user add, edit and delete them through modal WinForms dialogs owned by ParentForm. Each
 * list view is bound directly to its collection's Sets list, so every handler changes that list in
 * place and then calls Items.Refresh to redraw the view. Adding builds a new set and keeps it only
 * if the dialog is not cancelled. Editing hands the dialog a clone, so the original changes only
 * when the user confirms. Double-click and Return open the editor, and the Delete key removes the
 * selected set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows;
using System.Windows.Controls;
using Lorletor.SI.Config;
using static Lorletor.SI.Config.SISettings;
using Lorletor.Utils.XML;
using Lorletor.SI.Common;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// Interaction logic for DlgEditIOSets.xaml
    /// </summary>
    public partial class DlgEditIOSets : System.Windows.Controls.UserControl
    {
        #region Member variables
        #endregion
        #region Properties

        public FireSite SiteSettings {get;set;}
        public FireInputSets InputSets { get; set; }
        public FireOutputSets OutputSets { get; set; }
        public Unit Unit { get; set; }
        public Form ParentForm { get; set; }

        #endregion
        //==============================================================================================
        #region Constructors
        public DlgEditIOSets( Form parent, Unit unit, FireSite siteSettings, FireInputSets inputSets, FireOutputSets outputSets)
        {
            ParentForm = parent;
            this.Unit = unit;
            SiteSettings = siteSettings;
            InputSets = inputSets;
            OutputSets = outputSets;

            // The list views exist only after InitializeComponent, so ItemsSource must be assigned
            // after this call.
            InitializeComponent();

            // ItemsSource is bound to the Sets list object itself, so changes made through
            // InputSets.Sets show up after a refresh without copying anything back.
            this.lvInputs.ItemsSource = InputSets.Sets;
            this.lvOutputs.ItemsSource = OutputSets.Sets;
        }
        #endregion
        #region Event overrides
        #endregion
        #region Event handlers
        private void btAddInput_Click(object sender, RoutedEventArgs e)
        {
            FireInputSet inputSet = new FireInputSet();
            using (DlgEditInputSet dlg = new DlgEditInputSet(inputSet, InputSets, SiteSettings))
            {
                // Only Cancel aborts. On that path the new set is dropped and the collection is
                // untouched, while any other result adds it.
                if (dlg.ShowDialog(ParentForm) == DialogResult.Cancel)
                    return;
                InputSets.AddSet(inputSet);
                lvInputs.Items.Refresh();
                lvInputs.SelectedItem = inputSet;
            }
        }
        private void btEditInput_Click(object sender, RoutedEventArgs e)
        {
            if (lvInputs.SelectedItems.Count == 0)
                return;
            FireInputSet inputSet = lvInputs.SelectedItems[0] as FireInputSet;
            // The dialog works on a clone, so cancelling leaves the listed set exactly as it was.
            using (DlgEditInputSet dlg = new DlgEditInputSet((inputSet as Settings).Clone() as FireInputSet, InputSets, SiteSettings))
            {
                if (dlg.ShowDialog(ParentForm) == DialogResult.Cancel)
                    return;
                // The original keeps its identity: it is taken out, overwritten from the dialog's
                // edited copy, and reinserted at its old index. For example, a set at index 2
                // returns to index 2, and it can be reselected afterwards.
                int nIndex = InputSets.Sets.IndexOf(inputSet);
                InputSets.Sets.Remove(inputSet);
                // Refreshing while the item is removed makes the view drop its row, so the
                // reinserted item is drawn with its new values.
                lvInputs.Items.Refresh();
                inputSet.CopyFrom(dlg.Settings);
                InputSets.Sets.Insert(nIndex, inputSet);
                lvInputs.Items.Refresh();
                lvInputs.SelectedItem = inputSet;
            }
        }
        private void btDelInput_Click(object sender, RoutedEventArgs e)
        {
            if (lvInputs.SelectedItems.Count == 0)
                return;
            FireInputSet inputSet = lvInputs.SelectedItems[0] as FireInputSet;
            int nIndex = InputSets.Sets.IndexOf(inputSet);
            InputSets.Sets.Remove(inputSet);
            lvInputs.Items.Refresh();
            // With an empty list there is nothing left to select.
            if(InputSets.Sets.Count > 0)
                lvInputs.SelectedIndex = Math.Min(InputSets.Sets.Count -1, nIndex);

        }
        private void lvInputs_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // This reuses the edit handler, so double-clicking with nothing selected does nothing.
            this.btEditInput_Click(sender, e);
        }
        private void lvInputs_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The key is checked on KeyUp, and each key reuses the matching button handler with
            // the same empty-selection guard.
            if (e.Key == System.Windows.Input.Key.Delete)
            {
                this.btDelInput_Click(sender, e);
            }
            else if (e.Key == System.Windows.Input.Key.Return)
            {
                this.btEditInput_Click(sender, e);
            }
        }
        private void btAddOutput_Click(object sender, RoutedEventArgs e)
        {
            FireOutputSet outputSet = new FireOutputSet();
            // This mirrors the input add path for output sets, with the same dialog ownership and
            // cancel rule.
            using (DlgEditOutputSet dlg = new DlgEditOutputSet(outputSet, OutputSets, SiteSettings))
            {
                if (dlg.ShowDialog(ParentForm) == DialogResult.Cancel)
                    return;
                OutputSets.AddSet(outputSet);
                lvOutputs.Items.Refresh();
                lvOutputs.SelectedItem = outputSet;
            }
        }
        private void btEditOutput_Click(object sender, RoutedEventArgs e)
        {
            if (lvOutputs.SelectedItems.Count == 0)
                return;
            FireOutputSet outputSet = lvOutputs.SelectedItems[0] as FireOutputSet;
            // The output editor also receives a clone, so cancelling leaves the original output
            // set unchanged.
            using (DlgEditOutputSet dlg = new DlgEditOutputSet((outputSet as Settings).Clone() as FireOutputSet, OutputSets, SiteSettings))
            {
                if (dlg.ShowDialog(ParentForm) == DialogResult.Cancel)
                    return;
                // The original output set is removed, updated and reinserted at its old index,
                // just like the input edit path.
                int nIndex = OutputSets.Sets.IndexOf(outputSet);
                OutputSets.Sets.Remove(outputSet);
                lvOutputs.Items.Refresh();
                outputSet.CopyFrom(dlg.Settings);
                OutputSets.Sets.Insert(nIndex, outputSet);
                lvOutputs.Items.Refresh();
                lvOutputs.SelectedItem = outputSet;
            }
        }
        private void btDelOutput_Click(object sender, RoutedEventArgs e)
        {
            if (lvOutputs.SelectedItems.Count == 0)
                return;
            FireOutputSet outputSet = lvOutputs.SelectedItems[0] as FireOutputSet;
            int nIndex = OutputSets.Sets.IndexOf(outputSet);
            OutputSets.Sets.Remove(outputSet);
            lvOutputs.Items.Refresh();
            if (OutputSets.Sets.Count > 0)
                lvOutputs.SelectedIndex = Math.Min(OutputSets.Sets.Count - 1, nIndex);

        }
        private void lvOutputs_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.btEditOutput_Click(sender, e);
        }
        private void lvOutputs_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Delete)
            {
                this.btDelOutput_Click(sender, e);
            }
            else if (e.Key == System.Windows.Input.Key.Return)
            {
                this.btEditOutput_Click(sender, e);
            }
        }
        #endregion
        #region Methods
        #endregion
    }
}
