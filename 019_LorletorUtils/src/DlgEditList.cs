using System.Windows.Forms;

namespace Lorletor.Utils
{
    /// <summary>
    /// Asks the user to pick one of a list of items: title, a label before the list, the items
    /// (shown by their ToString) and the one selected at first. Value is the chosen item.
    /// </summary>
    public partial class DlgEditList : Form
    {
        public DlgEditList(string title, string label, object[] items, object selected)
        {
            InitializeComponent();

            Text = title;
            lblItems.Text = label;
            if (items != null)
                cboItems.Items.AddRange(items);
            if (selected != null && cboItems.Items.Contains(selected))
                cboItems.SelectedItem = selected;
            else if (cboItems.Items.Count > 0)
                cboItems.SelectedIndex = 0;
            btOK.Enabled = cboItems.SelectedItem != null;
        }

        /// <summary>
        /// The item chosen, or null when the list is empty.
        /// </summary>
        public object Value
        {
            get { return cboItems.SelectedItem; }
        }
    }
}
