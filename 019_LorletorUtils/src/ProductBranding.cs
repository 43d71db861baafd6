using System.Drawing;
using Lorletor.Utils.Gfx;
using Lorletor.Utils.Properties;
using System.IO;
using System.Reflection;

namespace Lorletor.Utils
{
    /// <summary>
    /// A base class for product branding, to be extended concretely for particular product branding
    /// </summary>
    public abstract class ProductBranding
    {
        /// <summary>
        /// The product
        /// </summary>
        public virtual ProductDetails Product { get; private set; }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="product">The product this branding is for</param>
        public ProductBranding(ProductDetails product)
        {
            this.Product = product;
        }

        #region Session-independent properties

        /// <summary>
        /// The image for the keypad menu button
        /// </summary>
        public abstract Image CompanyLogoSmall { get; }

        /// <summary>
        /// The image for the keypad sub-menu title bar
        /// </summary>
        public abstract Image CompanyLogoBig { get; }

        /// <summary>
        /// The company title
        /// </summary>
        public abstract string CompanyTitle { get; }

        /// <summary>
        /// The image that appears in the status bar on the panel
        /// </summary>
        public abstract Image CompanyLogoTopRight { get; }

        /// <summary>
        /// The pane image for the status bar on the panel
        /// </summary>
        public abstract Image DropMenuBackImg { get; }

        /// <summary>
        /// The background image for individual buttons in a menu on the panel
        /// </summary>
        public abstract Image ButtonMenuBackImg { get; }

        /// <summary>
        /// The background image for the panel's title bar
        /// </summary>
        public abstract Image TopRightBackImg { get; }

        /// <summary>
        /// The background image for the status bar
        /// </summary>
        public abstract Image StatusBackImg { get; }

        #endregion

        #region Session-dependent
        /// <summary>
        /// Creates a set of mutations to be fed into vector/xml replacement/branding for the panel.
        /// This pertains to the top-left corner and status bar.
        /// </summary>
        /// <returns>The mutations to be applied</returns>
        public virtual Mutation[] CreatePanelMutations()
        {
            // The base class has no panel mutations; an empty array lets callers apply the result
            // without a null check.
            return new Mutation[0];
        }

        /// <summary>
        /// Creates a set of mutations to be fed into vector/xml replacement/branding for the 
        /// currently loaded repeater.
        /// </summary>
        /// <returns>The mutations to be applied</returns>
        public virtual Mutation[] CreateRepeaterMutations()
        {
            // The base class has no repeater mutations; an empty array is returned for the same
            // reason as above.
            return new Mutation[0];
        }
        #endregion

        /// <summary>
        /// Draws the logo scaled to a fixed width of 134 pixels, keeping its aspect ratio, so the
        /// height follows the logo's proportions. It is placed at the right edge of the top-right
        /// image and centred vertically in a 61 pixel band below a 3 pixel margin.
        /// </summary>
        public virtual void RendLogoOntoTopRight(Image topright, Image logo)
        {
            using (Graphics g = Graphics.FromImage(topright))
            {
                float _logowidth = 134f;
                // Height is scaled by the same factor as the width; for example, a 268x100 logo is
                // halved to 134x50.
                float _logoheight = (float)logo.Height * (_logowidth / (float)logo.Width);

                // The left edge sits 134 pixels in from the right edge (137 minus 3), so a logo
                // 134 wide reaches exactly to the right border.
                float _xratio = topright.Width - 137 + 3;
                // Vertical offset that centres the logo in 61 pixels below a 3 pixel top margin;
                // for a 50 pixel high logo this gives 3 + 5.5 = 8.5. A logo taller than 61 pixels
                // gives an offset above 3, which can be negative.
                float _xratioadj = 3f + (61f - _logoheight) / 2f;

                Drawing.sDrawImage(g, logo, _xratio, _xratioadj, _logowidth,
                        _logoheight, 1f);
            }
        }

        /// <summary>
        /// Returns the executing assembly's title, or the file name taken from its code base when
        /// there is no title attribute or the title is empty.
        /// </summary>
        public string xGetAssemblyProduct()
        {
            object[] _attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(
                typeof(AssemblyTitleAttribute), false);

            if (_attributes.Length > 0)
            {
                AssemblyTitleAttribute _attritle = (AssemblyTitleAttribute)_attributes[0];
                if (_attritle.Title != "")
                    return _attritle.Title;
            }
            return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
        }

        /// <summary>
        /// Creates a branding object from a type name. Any failure, including an unknown name,
        /// returns null rather than throwing, so callers must check for null.
        /// </summary>
        public static ProductBranding sLoad(string name)
        {
            try
            {
                return Reflection.CreateObject<ProductBranding>(name);
            }
            catch
            {
                return null;
            }
        }

        public abstract class Dallatia : ProductBranding
        {
            public override Image CompanyLogoSmall
            {
                get { return Resources.eatonlogo84; }
            }

            public override Image CompanyLogoBig
            {
                get { return Resources.eatonlogo116; }
            }

            public override string CompanyTitle
            {
                get { return COMPANYTITLE; }
            }

            public override Image CompanyLogoTopRight
            {
                get { return Resources.eatonwhite256; }
            }

            public override Image DropMenuBackImg
            {
                get { return Resources.menuback_bluesolid; }
            }

            public override Image ButtonMenuBackImg
            {
                get { return Resources.menuback_grey; }
            }

            public override Image TopRightBackImg
            {
                get { return Resources.dallatia_toprightlogo_bluesolid; }
            }

            public override Image StatusBackImg
            {
                get { return Resources.menuback_grey_statussmall; }
            }

            public Dallatia(ProductDetails pd)
                : base(pd)
            {
            }

            public static readonly string COMPANYTITLE = Resources.DallatiaName;
        }

        public abstract class Lorletor : ProductBranding
        {
            public override Image CompanyLogoSmall
            {
                get { return Resources.cooperlogo84; }
            }

            public override Image CompanyLogoBig
            {
                get { return Resources.cooperlogo116; }
            }

            public override string CompanyTitle
            {
                get { return COMPANYTITLE; }
            }

            public override Image CompanyLogoTopRight
            {
                get { return Resources.cooperlogo116; }
            }

            public override Image DropMenuBackImg
            {
                get { return Resources.menuback_red; }
            }

            public override Image ButtonMenuBackImg
            {
                get { return Resources.menuback_grey; }
            }

            public override Image TopRightBackImg
            {
                get { return Resources.sm_toprightlogo_blank; }
            }

            public override Image StatusBackImg
            {
                get { return Resources.menuback_grey_statussmall; }
            }

            public Lorletor(ProductDetails pd) : base(pd) { }

            public static readonly string COMPANYTITLE = Resources.LorletorName;
        }

        /// <summary>
        /// Keeps the other colours and images from the Dallatia branding and overrides only the
        /// logos and the title.
        /// </summary>
        public abstract class SylezaDallatia : ProductBranding.Dallatia
        {
            public override Image CompanyLogoSmall
            {
                get { return global::Lorletor.Utils.Properties.Resources.syleza; }
            }

            public override Image CompanyLogoBig
            {
                get { return global::Lorletor.Utils.Properties.Resources.sylezabig; }
            }

            public override string CompanyTitle
            {
                get { return COMPANYTITLE; }
            }

            public SylezaDallatia(ProductDetails pd) : base(pd) { }

            public static readonly string COMPANYTITLE = Resources.SylezaName;
        }

        /// <summary>
        /// Keeps the other colours and images from the Lorletor branding and overrides only the
        /// logos and the title.
        /// </summary>
        public abstract class SylezaLorletor : ProductBranding.Lorletor
        {
            public override Image CompanyLogoSmall
            {
                get { return global::Lorletor.Utils.Properties.Resources.syleza; }
            }

            public override Image CompanyLogoBig
            {
                get { return global::Lorletor.Utils.Properties.Resources.sylezabig; }
            }

            public override string CompanyTitle
            {
                get { return COMPANYTITLE; }
            }

            public SylezaLorletor(ProductDetails pd) : base(pd) { }

            public static readonly string COMPANYTITLE = Resources.SylezaName;
        }

        public abstract class ArasDallatia : ProductBranding.Dallatia
        {
            /// <summary>
            /// The same value is also defined on JaltetiaDallatia; the two are separate constants,
            /// so changing one does not change the other.
            /// </summary>
            public const int SINGLEPANELID = 7;

            public override Image CompanyLogoSmall
            {
                get { return global::Lorletor.Utils.Properties.Resources.firasblack84; }
            }

            public override Image CompanyLogoBig
            {
                get { return global::Lorletor.Utils.Properties.Resources.firasblack116; }
            }

            public override string CompanyTitle
            {
                get { return COMPANYTITLE; }
            }

            public ArasDallatia(ProductDetails pd) : base(pd) { }

            public static readonly string COMPANYTITLE = Resources.Aras;

            /// <summary>
            /// The "Firas" string should be replaced with this if new parameters are 
            /// loaded onto the panel.
            /// </summary>
            public static readonly string FIRAS2000 = Resources.Firas2000;
        }

        public abstract class JaltetiaDallatia : ProductBranding.Dallatia
        {
            public const int SINGLEPANELID = 7;

            public JaltetiaDallatia(ProductDetails pd) : base(pd) { }

            public static readonly string COP3000 = Resources.COP3000;
        }
    }
}
