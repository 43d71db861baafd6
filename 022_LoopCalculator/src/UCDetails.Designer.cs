namespace LoopCalculator
{
    partial class UCDetails
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.grpCustomer = new System.Windows.Forms.GroupBox();
            this.grpSetup = new System.Windows.Forms.GroupBox();
            this.lblCustName = new System.Windows.Forms.Label();
            this.txtCustName = new System.Windows.Forms.TextBox();
            this.lblCustTele = new System.Windows.Forms.Label();
            this.txtCustTele = new System.Windows.Forms.TextBox();
            this.lblCustMobile = new System.Windows.Forms.Label();
            this.txtCustMobile = new System.Windows.Forms.TextBox();
            this.lblCustFax = new System.Windows.Forms.Label();
            this.txtCustFax = new System.Windows.Forms.TextBox();
            this.lblCustEmail = new System.Windows.Forms.Label();
            this.txtCustEmail = new System.Windows.Forms.TextBox();
            this.lblCustAddress1 = new System.Windows.Forms.Label();
            this.txtCustAddress1 = new System.Windows.Forms.TextBox();
            this.lblCustAddress2 = new System.Windows.Forms.Label();
            this.txtCustAddress2 = new System.Windows.Forms.TextBox();
            this.lblCustAddress3 = new System.Windows.Forms.Label();
            this.txtCustAddress3 = new System.Windows.Forms.TextBox();
            this.lblCustPostCode = new System.Windows.Forms.Label();
            this.txtCustPostCode = new System.Windows.Forms.TextBox();
            this.lblCustCountry = new System.Windows.Forms.Label();
            this.txtCustCountry = new System.Windows.Forms.TextBox();
            this.lblSiteName = new System.Windows.Forms.Label();
            this.txtSiteName = new System.Windows.Forms.TextBox();
            this.lblCreatedBy = new System.Windows.Forms.Label();
            this.txtCreatedBy = new System.Windows.Forms.TextBox();
            this.lblCreatedOn = new System.Windows.Forms.Label();
            this.dtpCreatedOn = new System.Windows.Forms.DateTimePicker();
            this.lblBuyDiscount = new System.Windows.Forms.Label();
            this.numBuyDiscount = new System.Windows.Forms.NumericUpDown();
            this.lblSellDiscount = new System.Windows.Forms.Label();
            this.numSellDiscount = new System.Windows.Forms.NumericUpDown();
            this.lblComments = new System.Windows.Forms.Label();
            this.txtComments = new System.Windows.Forms.TextBox();
            this.grpCustomer.SuspendLayout();
            this.grpSetup.SuspendLayout();
            this.SuspendLayout();
            //
            // grpCustomer
            //
            this.grpCustomer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grpCustomer.Location = new System.Drawing.Point(6, 6);
            this.grpCustomer.Name = "grpCustomer";
            this.grpCustomer.Size = new System.Drawing.Size(390, 288);
            this.grpCustomer.TabStop = false;
            this.grpCustomer.Text = "Customer";
            //
            // grpSetup
            //
            this.grpSetup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grpSetup.Location = new System.Drawing.Point(6, 300);
            this.grpSetup.Name = "grpSetup";
            this.grpSetup.Size = new System.Drawing.Size(390, 248);
            this.grpSetup.TabStop = false;
            this.grpSetup.Text = "Site setup";
            //
            // lblCustName
            //
            this.lblCustName.Location = new System.Drawing.Point(10, 25);
            this.lblCustName.Name = "lblCustName";
            this.lblCustName.Size = new System.Drawing.Size(110, 16);
            this.lblCustName.Text = "Name:";
            //
            // txtCustName
            //
            this.txtCustName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCustName.Location = new System.Drawing.Point(125, 22);
            this.txtCustName.Name = "txtCustName";
            this.txtCustName.Size = new System.Drawing.Size(250, 20);
            this.txtCustName.TextChanged += new System.EventHandler(this.customer_Changed);
            this.grpCustomer.Controls.Add(this.lblCustName);
            this.grpCustomer.Controls.Add(this.txtCustName);
            //
            // lblCustTele
            //
            this.lblCustTele.Location = new System.Drawing.Point(10, 51);
            this.lblCustTele.Name = "lblCustTele";
            this.lblCustTele.Size = new System.Drawing.Size(110, 16);
            this.lblCustTele.Text = "Telephone:";
            //
            // txtCustTele
            //
            this.txtCustTele.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCustTele.Location = new System.Drawing.Point(125, 48);
            this.txtCustTele.Name = "txtCustTele";
            this.txtCustTele.Size = new System.Drawing.Size(250, 20);
            this.txtCustTele.TextChanged += new System.EventHandler(this.customer_Changed);
            this.grpCustomer.Controls.Add(this.lblCustTele);
            this.grpCustomer.Controls.Add(this.txtCustTele);
            //
            // lblCustMobile
            //
            this.lblCustMobile.Location = new System.Drawing.Point(10, 77);
            this.lblCustMobile.Name = "lblCustMobile";
            this.lblCustMobile.Size = new System.Drawing.Size(110, 16);
            this.lblCustMobile.Text = "Mobile:";
            //
            // txtCustMobile
            //
            this.txtCustMobile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCustMobile.Location = new System.Drawing.Point(125, 74);
            this.txtCustMobile.Name = "txtCustMobile";
            this.txtCustMobile.Size = new System.Drawing.Size(250, 20);
            this.txtCustMobile.TextChanged += new System.EventHandler(this.customer_Changed);
            this.grpCustomer.Controls.Add(this.lblCustMobile);
            this.grpCustomer.Controls.Add(this.txtCustMobile);
            //
            // lblCustFax
            //
            this.lblCustFax.Location = new System.Drawing.Point(10, 103);
            this.lblCustFax.Name = "lblCustFax";
            this.lblCustFax.Size = new System.Drawing.Size(110, 16);
            this.lblCustFax.Text = "Fax:";
            //
            // txtCustFax
            //
            this.txtCustFax.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCustFax.Location = new System.Drawing.Point(125, 100);
            this.txtCustFax.Name = "txtCustFax";
            this.txtCustFax.Size = new System.Drawing.Size(250, 20);
            this.txtCustFax.TextChanged += new System.EventHandler(this.customer_Changed);
            this.grpCustomer.Controls.Add(this.lblCustFax);
            this.grpCustomer.Controls.Add(this.txtCustFax);
            //
            // lblCustEmail
            //
            this.lblCustEmail.Location = new System.Drawing.Point(10, 129);
            this.lblCustEmail.Name = "lblCustEmail";
            this.lblCustEmail.Size = new System.Drawing.Size(110, 16);
            this.lblCustEmail.Text = "Email:";
            //
            // txtCustEmail
            //
            this.txtCustEmail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCustEmail.Location = new System.Drawing.Point(125, 126);
            this.txtCustEmail.Name = "txtCustEmail";
            this.txtCustEmail.Size = new System.Drawing.Size(250, 20);
            this.txtCustEmail.TextChanged += new System.EventHandler(this.customer_Changed);
            this.grpCustomer.Controls.Add(this.lblCustEmail);
            this.grpCustomer.Controls.Add(this.txtCustEmail);
            //
            // lblCustAddress1
            //
            this.lblCustAddress1.Location = new System.Drawing.Point(10, 155);
            this.lblCustAddress1.Name = "lblCustAddress1";
            this.lblCustAddress1.Size = new System.Drawing.Size(110, 16);
            this.lblCustAddress1.Text = "Address:";
            //
            // txtCustAddress1
            //
            this.txtCustAddress1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCustAddress1.Location = new System.Drawing.Point(125, 152);
            this.txtCustAddress1.Name = "txtCustAddress1";
            this.txtCustAddress1.Size = new System.Drawing.Size(250, 20);
            this.txtCustAddress1.TextChanged += new System.EventHandler(this.customer_Changed);
            this.grpCustomer.Controls.Add(this.lblCustAddress1);
            this.grpCustomer.Controls.Add(this.txtCustAddress1);
            //
            // lblCustAddress2
            //
            this.lblCustAddress2.Location = new System.Drawing.Point(10, 181);
            this.lblCustAddress2.Name = "lblCustAddress2";
            this.lblCustAddress2.Size = new System.Drawing.Size(110, 16);
            this.lblCustAddress2.Text = "";
            //
            // txtCustAddress2
            //
            this.txtCustAddress2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCustAddress2.Location = new System.Drawing.Point(125, 178);
            this.txtCustAddress2.Name = "txtCustAddress2";
            this.txtCustAddress2.Size = new System.Drawing.Size(250, 20);
            this.txtCustAddress2.TextChanged += new System.EventHandler(this.customer_Changed);
            this.grpCustomer.Controls.Add(this.lblCustAddress2);
            this.grpCustomer.Controls.Add(this.txtCustAddress2);
            //
            // lblCustAddress3
            //
            this.lblCustAddress3.Location = new System.Drawing.Point(10, 207);
            this.lblCustAddress3.Name = "lblCustAddress3";
            this.lblCustAddress3.Size = new System.Drawing.Size(110, 16);
            this.lblCustAddress3.Text = "";
            //
            // txtCustAddress3
            //
            this.txtCustAddress3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCustAddress3.Location = new System.Drawing.Point(125, 204);
            this.txtCustAddress3.Name = "txtCustAddress3";
            this.txtCustAddress3.Size = new System.Drawing.Size(250, 20);
            this.txtCustAddress3.TextChanged += new System.EventHandler(this.customer_Changed);
            this.grpCustomer.Controls.Add(this.lblCustAddress3);
            this.grpCustomer.Controls.Add(this.txtCustAddress3);
            //
            // lblCustPostCode
            //
            this.lblCustPostCode.Location = new System.Drawing.Point(10, 233);
            this.lblCustPostCode.Name = "lblCustPostCode";
            this.lblCustPostCode.Size = new System.Drawing.Size(110, 16);
            this.lblCustPostCode.Text = "Post code:";
            //
            // txtCustPostCode
            //
            this.txtCustPostCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCustPostCode.Location = new System.Drawing.Point(125, 230);
            this.txtCustPostCode.Name = "txtCustPostCode";
            this.txtCustPostCode.Size = new System.Drawing.Size(250, 20);
            this.txtCustPostCode.TextChanged += new System.EventHandler(this.customer_Changed);
            this.grpCustomer.Controls.Add(this.lblCustPostCode);
            this.grpCustomer.Controls.Add(this.txtCustPostCode);
            //
            // lblCustCountry
            //
            this.lblCustCountry.Location = new System.Drawing.Point(10, 259);
            this.lblCustCountry.Name = "lblCustCountry";
            this.lblCustCountry.Size = new System.Drawing.Size(110, 16);
            this.lblCustCountry.Text = "Country:";
            //
            // txtCustCountry
            //
            this.txtCustCountry.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCustCountry.Location = new System.Drawing.Point(125, 256);
            this.txtCustCountry.Name = "txtCustCountry";
            this.txtCustCountry.Size = new System.Drawing.Size(250, 20);
            this.txtCustCountry.TextChanged += new System.EventHandler(this.customer_Changed);
            this.grpCustomer.Controls.Add(this.lblCustCountry);
            this.grpCustomer.Controls.Add(this.txtCustCountry);
            //
            // lblSiteName
            //
            this.lblSiteName.Location = new System.Drawing.Point(10, 25);
            this.lblSiteName.Name = "lblSiteName";
            this.lblSiteName.Size = new System.Drawing.Size(110, 16);
            this.lblSiteName.Text = "Site name:";
            //
            // txtSiteName
            //
            this.txtSiteName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtSiteName.Location = new System.Drawing.Point(125, 22);
            this.txtSiteName.Name = "txtSiteName";
            this.txtSiteName.Size = new System.Drawing.Size(250, 20);
            this.txtSiteName.TextChanged += new System.EventHandler(this.setup_Changed);
            this.grpSetup.Controls.Add(this.lblSiteName);
            this.grpSetup.Controls.Add(this.txtSiteName);
            //
            // lblCreatedBy
            //
            this.lblCreatedBy.Location = new System.Drawing.Point(10, 51);
            this.lblCreatedBy.Name = "lblCreatedBy";
            this.lblCreatedBy.Size = new System.Drawing.Size(110, 16);
            this.lblCreatedBy.Text = "Created by:";
            //
            // txtCreatedBy
            //
            this.txtCreatedBy.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCreatedBy.Location = new System.Drawing.Point(125, 48);
            this.txtCreatedBy.Name = "txtCreatedBy";
            this.txtCreatedBy.Size = new System.Drawing.Size(250, 20);
            this.txtCreatedBy.TextChanged += new System.EventHandler(this.setup_Changed);
            this.grpSetup.Controls.Add(this.lblCreatedBy);
            this.grpSetup.Controls.Add(this.txtCreatedBy);
            //
            // lblCreatedOn
            //
            this.lblCreatedOn.Location = new System.Drawing.Point(10, 77);
            this.lblCreatedOn.Name = "lblCreatedOn";
            this.lblCreatedOn.Size = new System.Drawing.Size(110, 16);
            this.lblCreatedOn.Text = "Created on:";
            //
            // dtpCreatedOn
            //
            this.dtpCreatedOn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dtpCreatedOn.Location = new System.Drawing.Point(125, 74);
            this.dtpCreatedOn.Name = "dtpCreatedOn";
            this.dtpCreatedOn.Size = new System.Drawing.Size(250, 20);
            this.dtpCreatedOn.ValueChanged += new System.EventHandler(this.setup_Changed);
            this.grpSetup.Controls.Add(this.lblCreatedOn);
            this.grpSetup.Controls.Add(this.dtpCreatedOn);
            //
            // lblBuyDiscount
            //
            this.lblBuyDiscount.Location = new System.Drawing.Point(10, 103);
            this.lblBuyDiscount.Name = "lblBuyDiscount";
            this.lblBuyDiscount.Size = new System.Drawing.Size(110, 16);
            this.lblBuyDiscount.Text = "Buy discount (%):";
            //
            // numBuyDiscount
            //
            this.numBuyDiscount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.numBuyDiscount.Location = new System.Drawing.Point(125, 100);
            this.numBuyDiscount.Name = "numBuyDiscount";
            this.numBuyDiscount.Size = new System.Drawing.Size(120, 20);
            this.numBuyDiscount.ValueChanged += new System.EventHandler(this.discount_Changed);
            this.numBuyDiscount.DecimalPlaces = 2;
            this.grpSetup.Controls.Add(this.lblBuyDiscount);
            this.grpSetup.Controls.Add(this.numBuyDiscount);
            //
            // lblSellDiscount
            //
            this.lblSellDiscount.Location = new System.Drawing.Point(10, 129);
            this.lblSellDiscount.Name = "lblSellDiscount";
            this.lblSellDiscount.Size = new System.Drawing.Size(110, 16);
            this.lblSellDiscount.Text = "Sell discount (%):";
            //
            // numSellDiscount
            //
            this.numSellDiscount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.numSellDiscount.Location = new System.Drawing.Point(125, 126);
            this.numSellDiscount.Name = "numSellDiscount";
            this.numSellDiscount.Size = new System.Drawing.Size(120, 20);
            this.numSellDiscount.ValueChanged += new System.EventHandler(this.discount_Changed);
            this.numSellDiscount.DecimalPlaces = 2;
            this.grpSetup.Controls.Add(this.lblSellDiscount);
            this.grpSetup.Controls.Add(this.numSellDiscount);
            //
            // lblComments
            //
            this.lblComments.Location = new System.Drawing.Point(10, 155);
            this.lblComments.Name = "lblComments";
            this.lblComments.Size = new System.Drawing.Size(110, 16);
            this.lblComments.Text = "Comments:";
            //
            // txtComments
            //
            this.txtComments.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtComments.Location = new System.Drawing.Point(125, 152);
            this.txtComments.Name = "txtComments";
            this.txtComments.Size = new System.Drawing.Size(250, 20);
            this.txtComments.TextChanged += new System.EventHandler(this.setup_Changed);
            this.grpSetup.Controls.Add(this.lblComments);
            this.grpSetup.Controls.Add(this.txtComments);
            this.txtComments.Multiline = true;
            this.txtComments.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtComments.Size = new System.Drawing.Size(250, 80);
            //
            // UCDetails
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.grpCustomer);
            this.Controls.Add(this.grpSetup);
            this.Name = "UCDetails";
            this.Size = new System.Drawing.Size(404, 564);
            this.grpCustomer.ResumeLayout(false);
            this.grpCustomer.PerformLayout();
            this.grpSetup.ResumeLayout(false);
            this.grpSetup.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grpCustomer;
        private System.Windows.Forms.GroupBox grpSetup;
        private System.Windows.Forms.Label lblCustName;
        private System.Windows.Forms.TextBox txtCustName;
        private System.Windows.Forms.Label lblCustTele;
        private System.Windows.Forms.TextBox txtCustTele;
        private System.Windows.Forms.Label lblCustMobile;
        private System.Windows.Forms.TextBox txtCustMobile;
        private System.Windows.Forms.Label lblCustFax;
        private System.Windows.Forms.TextBox txtCustFax;
        private System.Windows.Forms.Label lblCustEmail;
        private System.Windows.Forms.TextBox txtCustEmail;
        private System.Windows.Forms.Label lblCustAddress1;
        private System.Windows.Forms.TextBox txtCustAddress1;
        private System.Windows.Forms.Label lblCustAddress2;
        private System.Windows.Forms.TextBox txtCustAddress2;
        private System.Windows.Forms.Label lblCustAddress3;
        private System.Windows.Forms.TextBox txtCustAddress3;
        private System.Windows.Forms.Label lblCustPostCode;
        private System.Windows.Forms.TextBox txtCustPostCode;
        private System.Windows.Forms.Label lblCustCountry;
        private System.Windows.Forms.TextBox txtCustCountry;
        private System.Windows.Forms.Label lblSiteName;
        private System.Windows.Forms.TextBox txtSiteName;
        private System.Windows.Forms.Label lblCreatedBy;
        private System.Windows.Forms.TextBox txtCreatedBy;
        private System.Windows.Forms.Label lblCreatedOn;
        private System.Windows.Forms.DateTimePicker dtpCreatedOn;
        private System.Windows.Forms.Label lblBuyDiscount;
        private System.Windows.Forms.NumericUpDown numBuyDiscount;
        private System.Windows.Forms.Label lblSellDiscount;
        private System.Windows.Forms.NumericUpDown numSellDiscount;
        private System.Windows.Forms.Label lblComments;
        private System.Windows.Forms.TextBox txtComments;
    }
}
