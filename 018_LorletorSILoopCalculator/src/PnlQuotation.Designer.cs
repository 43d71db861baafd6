using System.ComponentModel;
using System.Windows.Forms;

namespace Lorletor.SI.LoopCalculator
{
    public partial class PnlQuotation
    {
        private IContainer components;
        private Label txtBuyPrice;
        private Label lblBuyPrice;
        private Label txtDiscountBuy;
        private GroupBox grpTitle;
        private Label lblDiscountBuy;
        private Label txtSellPrice;
        private Label lblSellPrice;
        private Label txtProfitMargin;
        private Label lblProfitMargin;
        private Button btOpenClose;

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager( typeof( PnlQuotation ) );
            txtBuyPrice = new Label();
            lblBuyPrice = new Label();
            txtDiscountBuy = new Label();
            grpTitle = new GroupBox();
            txtProfitMargin = new Label();
            lblProfitMargin = new Label();
            txtSellPrice = new Label();
            lblSellPrice = new Label();
            lblDiscountBuy = new Label();
            btOpenClose = new Button();
            grpTitle.SuspendLayout();
            SuspendLayout();
            // 
            // txtBuyPrice
            // 
            resources.ApplyResources( txtBuyPrice , "txtBuyPrice" );
            txtBuyPrice.Name = "txtBuyPrice";
            // 
            // lblBuyPrice
            // 
            resources.ApplyResources( lblBuyPrice , "lblBuyPrice" );
            lblBuyPrice.Name = "lblBuyPrice";
            // 
            // txtDiscountBuy
            // 
            resources.ApplyResources( txtDiscountBuy , "txtDiscountBuy" );
            txtDiscountBuy.Name = "txtDiscountBuy";
            // 
            // grpTitle
            // 
            resources.ApplyResources( grpTitle , "grpTitle" );
            grpTitle.Controls.Add( txtProfitMargin );
            grpTitle.Controls.Add( lblProfitMargin );
            grpTitle.Controls.Add( txtSellPrice );
            grpTitle.Controls.Add( lblSellPrice );
            grpTitle.Controls.Add( txtBuyPrice );
            grpTitle.Controls.Add( lblBuyPrice );
            grpTitle.Controls.Add( txtDiscountBuy );
            grpTitle.Controls.Add( lblDiscountBuy );
            grpTitle.Name = "grpTitle";
            grpTitle.TabStop = false;
            // 
            // txtProfitMargin
            // 
            resources.ApplyResources( txtProfitMargin , "txtProfitMargin" );
            txtProfitMargin.Name = "txtProfitMargin";
            // 
            // lblProfitMargin
            // 
            resources.ApplyResources( lblProfitMargin , "lblProfitMargin" );
            lblProfitMargin.Name = "lblProfitMargin";
            // 
            // txtSellPrice
            // 
            resources.ApplyResources( txtSellPrice , "txtSellPrice" );
            txtSellPrice.Name = "txtSellPrice";
            // 
            // lblSellPrice
            // 
            resources.ApplyResources( lblSellPrice , "lblSellPrice" );
            lblSellPrice.Name = "lblSellPrice";
            // 
            // lblDiscountBuy
            // 
            resources.ApplyResources( lblDiscountBuy , "lblDiscountBuy" );
            lblDiscountBuy.Name = "lblDiscountBuy";
            // 
            // btOpenClose
            // 
            resources.ApplyResources( btOpenClose , "btOpenClose" );
            btOpenClose.Name = "btOpenClose";
            btOpenClose.UseVisualStyleBackColor = true;
            btOpenClose.Click += btOpenClose_Click;
            // 
            // PnlQuotation
            // 
            resources.ApplyResources( this , "$this" );
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add( btOpenClose );
            Controls.Add( grpTitle );
            Name = "PnlQuotation";
            grpTitle.ResumeLayout( false );
            grpTitle.PerformLayout();
            ResumeLayout( false );
        }
    }
}
