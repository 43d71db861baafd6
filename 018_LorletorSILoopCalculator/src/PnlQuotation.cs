/*
 * A collapsible panel that shows a buy price, buy discount, sell price and profit margin as
 * formatted label text. Each decimal property writes by rounding to two places and formatting with
 * a resource string, and reads back by extracting the number from that text. The button toggles
 * Expanded, and UpdateState then hides or shows the grouped labels, switches between full and
 * collapsed height, and raises OnHeightChange with the height difference so a container can shift
 * its layout.
 */
using System;
using System.Windows.Forms;
using Lorletor.SI.LoopCalculator.Properties;
using Lorletor.Utils;

namespace Lorletor.SI.LoopCalculator
{
    public partial class PnlQuotation : UserControl, IExpandable
    {
        /// <summary>
        /// Height set by InitializeComponent, captured in the constructor while still expanded;
        /// restored whenever the panel expands.
        /// </summary>
        private readonly int mFullSize;

        private bool mIsExpanded = true;

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        public PnlQuotation( bool allowExpand )
        {
            InitializeComponent();

            // When false the user cannot toggle, though the Expanded setter still works from code.
            btOpenClose.Visible = allowExpand;
            BuyDiscount = 0;
            BuyPrice = 0;
            SellPrice = 0;
            ProfitMargin = 0;

            // Must follow InitializeComponent and precede UpdateState, which then sets Height to
            // this same value, so no height change is reported.
            mFullSize = Height;
            UpdateState();
        }

        /// <summary>
        /// Checks if this control is expanded or collapsed and returns or sets
        /// </summary>
        public bool Expanded
        {
            get { return mIsExpanded; }
            set
            {
                bool oldValue = mIsExpanded;
                mIsExpanded = value;

                // Acts only on a real change, so assigning the current value neither re-lays out
                // nor raises the event.
                if( mIsExpanded != oldValue )
                {
                    UpdateState();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Buy Discount
        /// </summary>
        public decimal BuyDiscount
        {
            get
            {
                try
                {
                    // Values round-trip through the label text, so the getter returns the rounded,
                    // displayed number; e.g. setting 12.345 stores 12.34, since Math.Round on
                    // decimal rounds halves to even.
                    return Convert.ToDecimal( Formatters.ExtractNumber( txtDiscountBuy.Text ) );
                }
                catch
                {
                    // Any parse failure yields 0, indistinguishable from a real zero.
                    return 0;
                }
            }
            set
            {
                txtDiscountBuy.Text = string.Format( Resources.PercentNumber , Math.Round( value , 2 ) );
            }
        }

        /// <summary>
        /// Gets or sets the Buy Price
        /// </summary>
        public decimal BuyPrice
        {
            get
            {
                try
                {
                    return Convert.ToDecimal( Formatters.ExtractNumber( txtBuyPrice.Text ) );
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                txtBuyPrice.Text = string.Format( Resources.PricePounds , Math.Round( value , 2 ) );
            }
        }

        /// <summary>
        /// Gets or sets the Sell Price
        /// </summary>
        public decimal SellPrice
        {
            get
            {
                try
                {
                    return Convert.ToDecimal( Formatters.ExtractNumber( txtSellPrice.Text ) );
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                txtSellPrice.Text = string.Format( Resources.PricePounds , Math.Round( value , 2 ) );
            }
        }

        /// <summary>
        /// Gets or sets the Profit Margin
        /// </summary>
        public decimal ProfitMargin
        {
            get
            {
                try
                {
                    return Convert.ToDecimal( Formatters.ExtractNumber( txtProfitMargin.Text ) );
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                txtProfitMargin.Text = string.Format( Resources.PercentNumber , Math.Round( value , 2 ) );
            }
        }

        /// <summary>
        /// event triggered when expanded or collapsed
        /// </summary>
        public event Change OnHeightChange;

        /// <summary>
        /// updates the group box visibility and the height property
        /// </summary>
        public void UpdateState()
        {
            // The group's children are hidden rather than the group itself.
            foreach( var controlItem in grpTitle.Controls )
            {
                ( controlItem as Control ).Visible = mIsExpanded;
            }

            var oldHeight = Height;

            if( mIsExpanded )
            {
                Height = mFullSize;
                btOpenClose.Text = @"-";
            }
            else
            {
                Height = 26;
                btOpenClose.Text = @"+";
            }
            if( OnHeightChange != null && oldHeight != Height )
            {
                // Passes the change, not the new height: with a full height of 120, collapsing
                // passes 94 and expanding passes -94.
                OnHeightChange.Invoke( this , oldHeight - Height );
            }
        }

        private void btOpenClose_Click( object sender , EventArgs e )
        {
            // Goes through the setter so UpdateState runs.
            Expanded = !mIsExpanded;
        }

        public delegate void Change( object sender , int height );
    }
}
