using System;
using System.IO;
using System.Windows.Forms;
using Lorletor.SI.LoopCalculator;

namespace LoopCalculator
{
    /// <summary>
    /// Asks for a product file and imports it through Program.sImportProductFile. The dialog ends
    /// with OK only when the file was imported (and its set made active); a refused or unreadable
    /// file leaves it open with the reason shown.
    /// </summary>
    public partial class DlgImportProducts : Form
    {
        public DlgImportProducts()
        {
            InitializeComponent();
            xDoDisables();
        }

        /// <summary>
        /// The file to import.
        /// </summary>
        public string FilePath
        {
            get { return txtFile.Text; }
            set { txtFile.Text = value; }
        }

        private void xDoDisables()
        {
            btImport.Enabled = File.Exists(txtFile.Text);
        }

        /// <summary>
        /// Shows what the chosen file holds, or nothing when it can't be read as a product set.
        /// </summary>
        private void xShowFileDetails()
        {
            lblDetails.Text = string.Empty;
            if (!File.Exists(txtFile.Text))
                return;

            try
            {
                OrderProducts prods = OrderProducts.sLoad(txtFile.Text);
                lblDetails.Text = string.Format("{0} ({1}), version {2}, created {3:dd MMM yyyy HH:mm}, {4} products",
                    prods.Title, prods.ID, prods.Version, prods.CreateDate, prods.Products.Count);
            }
            catch (Exception ex)
            {
                lblDetails.Text = ex.Message;
            }
        }

        private void btBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = Properties.Resources.ProductFileFilter;
                dlg.FileName = txtFile.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    txtFile.Text = dlg.FileName;
            }
        }

        private void txtFile_TextChanged(object sender, EventArgs e)
        {
            xShowFileDetails();
            xDoDisables();
        }

        private void btImport_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Program.sImportProductFile(this, txtFile.Text))
                    return;
            }
            catch (Exception ex)
            {
                DlgMain.sPrintError(this, ex);
                return;
            }

            MessageBox.Show(this, string.Format(Properties.Resources.ImportDone, Program.Products?.Title),
                Properties.Resources.ImportTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
