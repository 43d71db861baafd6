using System;
using System.Windows.Forms;

namespace LoopCalculator
{
    /// <summary>
    /// The start-up window: shows the product's logo, title and maker while the program starts, and
    /// closes itself once its timer runs out, which lets Program go on to the main window.
    /// </summary>
    public partial class DlgSplash : Form
    {
        public DlgSplash()
        {
            InitializeComponent();

            var branding = Program.sBranding;
            if (branding != null)
            {
                pbLogo.Image = branding.Product?.ProductLogo128;
                lblTitle.Text = branding.Product?.ProductTitle ?? Properties.Resources.ApplicationTitle;
                lblDescription.Text = branding.Product?.ProductDescription ?? string.Empty;
                lblCompany.Text = branding.CompanyTitle;
            }
            lblStatus.Text = Properties.Resources.Loading;
        }

        private void DlgSplash_Shown(object sender, EventArgs e)
        {
            tmrClose.Start();
        }

        private void tmrClose_Tick(object sender, EventArgs e)
        {
            tmrClose.Stop();
            Close();
        }
    }
}
