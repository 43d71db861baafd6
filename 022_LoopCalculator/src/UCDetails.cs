using System;
using System.Windows.Forms;

namespace LoopCalculator
{
    /// <summary>
    /// The Details tab: the customer's contact details and the site setup of the quote.
    /// Every edit is written straight into the quote settings; the discounts also ask for a
    /// recalculation, because the quotation in the results uses them.
    /// </summary>
    public partial class UCDetails : UserControl
    {
        private QuoteSettings mSettings;

        /// <summary>
        /// While true, the change handlers do not write back (the controls are being filled).
        /// </summary>
        private bool mIgnoreChanges;

        /// <summary>
        /// Fired when a value the results depend on has changed.
        /// </summary>
        public event DlgMain.SettingsEvent OnCalculationRequired;

        /// <summary>
        /// The quote to show and edit; null disables the control.
        /// </summary>
        public QuoteSettings Settings
        {
            set
            {
                mSettings = value;
                xRefreshSettings();
            }
        }

        public UCDetails()
        {
            InitializeComponent();
            xRefreshSettings();
        }

        private void xRefreshSettings()
        {
            try
            {
                mIgnoreChanges = true;
                Enabled = mSettings != null;
                if (mSettings == null)
                    return;

                txtCustName.Text = mSettings.Customer.Name;
                txtCustTele.Text = mSettings.Customer.Tele;
                txtCustMobile.Text = mSettings.Customer.Mobile;
                txtCustFax.Text = mSettings.Customer.Fax;
                txtCustEmail.Text = mSettings.Customer.Email;
                txtCustAddress1.Text = mSettings.Customer.Address1;
                txtCustAddress2.Text = mSettings.Customer.Address2;
                txtCustAddress3.Text = mSettings.Customer.Address3;
                txtCustPostCode.Text = mSettings.Customer.PostCode;
                txtCustCountry.Text = mSettings.Customer.Country;

                txtSiteName.Text = mSettings.Setup.Name;
                txtCreatedBy.Text = mSettings.Setup.CreatedBy;
                // The picker cannot show dates outside its own range.
                if (mSettings.Setup.CreatedOn >= dtpCreatedOn.MinDate && mSettings.Setup.CreatedOn <= dtpCreatedOn.MaxDate)
                    dtpCreatedOn.Value = mSettings.Setup.CreatedOn;
                Lorletor.Utils.Windows.SetValue(numBuyDiscount, mSettings.Setup.BuyDiscount);
                Lorletor.Utils.Windows.SetValue(numSellDiscount, mSettings.Setup.SellDiscount);
                txtComments.Text = mSettings.Setup.Comments;
            }
            finally
            {
                mIgnoreChanges = false;
            }
        }

        private void customer_Changed(object sender, EventArgs e)
        {
            if (mSettings == null || mIgnoreChanges)
                return;

            mSettings.Customer.Name = txtCustName.Text;
            mSettings.Customer.Tele = txtCustTele.Text;
            mSettings.Customer.Mobile = txtCustMobile.Text;
            mSettings.Customer.Fax = txtCustFax.Text;
            mSettings.Customer.Email = txtCustEmail.Text;
            mSettings.Customer.Address1 = txtCustAddress1.Text;
            mSettings.Customer.Address2 = txtCustAddress2.Text;
            mSettings.Customer.Address3 = txtCustAddress3.Text;
            mSettings.Customer.PostCode = txtCustPostCode.Text;
            mSettings.Customer.Country = txtCustCountry.Text;
        }

        private void setup_Changed(object sender, EventArgs e)
        {
            if (mSettings == null || mIgnoreChanges)
                return;

            mSettings.Setup.Name = txtSiteName.Text;
            mSettings.Setup.CreatedBy = txtCreatedBy.Text;
            mSettings.Setup.CreatedOn = dtpCreatedOn.Value;
            mSettings.Setup.Comments = txtComments.Text;
        }

        private void discount_Changed(object sender, EventArgs e)
        {
            if (mSettings == null || mIgnoreChanges)
                return;

            mSettings.Setup.BuyDiscount = numBuyDiscount.Value;
            mSettings.Setup.SellDiscount = numSellDiscount.Value;

            OnCalculationRequired?.Invoke(this);
        }
    }
}
