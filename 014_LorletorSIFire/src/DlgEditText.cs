using System;
using System.Windows.Forms;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// Asks for one line of text, e.g. a zone's new name: the title, the label before the box and
    /// the text shown at first. Value is the text typed, read after OK.
    /// </summary>
    public partial class DlgEditText : Form
    {
        public string Value
        {
            get { return txtValue.Text; }
        }

        public DlgEditText(string title, string label, string value)
        {
            InitializeComponent();

            Text = title;
            lblValue.Text = label;
            txtValue.Text = value ?? string.Empty;
            txtValue.SelectAll();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
}
