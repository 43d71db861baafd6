/*
 * Describes a visual brand for the WPF user interface: company title, logos, menu and status
 * background images, primary and text colours, a default font, and the ProductDetails supplied
 * through the constructor. Dallatia and Lorletor are the two abstract company brands. ArasDallatia
 * and JaltetiaDallatia derive from Dallatia and change at most the logo and title. Images are
 * built by Gfx.ScalingImageUri.sCreateResourceImage from the assembly in ASS, the one declaring
 * WPFBranding. Concrete brands are created by name through sLoad, which returns null on any
 * failure.
 */
using System.IO;
using System.Reflection;
using System.Windows.Media;
using Lorletor.Utils;

namespace Lorletor.WPF.XML
{
  //*********************************************************************************
  //*********************************************************************************
  //*********************************************************************************
  public abstract class WPFBranding
  {
    //-------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------
    public abstract class ProductDetails
    {
      //-------------------------------------------------------------------------------
      protected ProductDetails() { }
      //-------------------------------------------------------------------------------
      //-------------------------------------------------------------------------------
      //-------------------------------------------------------------------------------
      public abstract Gfx.ScalingImageUri Logo { get; }
      //-------------------------------------------------------------------------------
      //-------------------------------------------------------------------------------
      //-------------------------------------------------------------------------------
      public abstract string ProductTitle { get; }
      //-------------------------------------------------------------------------------
      //-------------------------------------------------------------------------------
      //-------------------------------------------------------------------------------
      public abstract string ProductDescription { get; }
    }
    //-------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------

    public abstract class Dallatia : WPFBranding
    {
      /// <summary>
      /// Forwards ProductDetails to the WPFBranding constructor, the only place Product is
      /// assigned.
      /// </summary>
      protected Dallatia(ProductDetails pd) : base(pd) { }
      /// <summary>
      /// Read from the resources once, when the type's static fields initialise; every later read
      /// returns that stored string.
      /// </summary>
      public static readonly string COMPANYTITLE = global::Lorletor.WPF.Properties.Resources.DallatiaName;
      /// <summary>
      /// Parsed once and cast, because ColorConverter.ConvertFromString returns object.
      /// </summary>
      public static readonly Color COLOR_EATONBLUE = (Color) ColorConverter.ConvertFromString("#005EB8");
      /// <summary>
      /// Created once and returned by every Logo read, whereas the Lorletor and ArasDallatia logos
      /// are created anew on each read.
      /// </summary>
      public static readonly Gfx.ScalingImageUri LOGO = Gfx.ScalingImageUri.sCreateResourceImage(ASS, "dallatia", 64, 84, 116, 128, 256, 512, 1412);
      /// <summary>
      /// Also created once; the menu and status images below build a new ScalingImageUri on every
      /// get.
      /// </summary>
      public static readonly Gfx.ScalingImageUri LOGOONPRIMARY = Gfx.ScalingImageUri.sCreateResourceImage(ASS, "eatonwhite", 64, 84, 116, 128, 256, 512);

      public override Gfx.ScalingImageUri Logo { get { return LOGO; } }
      public override Gfx.ScalingImageUri LogoOnPrimary { get { return LOGOONPRIMARY; } }

      public override string CompanyTitle { get { return COMPANYTITLE; } }
      /// <summary>
      /// The resource is named here with its .png extension, while the logos pass a base name
      /// followed by a list of sizes.
      /// </summary>
      public override Gfx.ScalingImageUri DropMenuBackImg { get { return Gfx.ScalingImageUri.sCreateResourceImage(ASS, "menuback_bluesolid.png"); } }
      public override Gfx.ScalingImageUri ButtonMenuBackImg { get { return Gfx.ScalingImageUri.sCreateResourceImage(ASS, "menuback_grey.png"); } }
      public override Gfx.ScalingImageUri TopRightBackImg { get { return Gfx.ScalingImageUri.sCreateResourceImage(ASS, "dallatia_toprightlogo_bluesolid.png"); } }
      public override Gfx.ScalingImageUri StatusBackImg { get { return Gfx.ScalingImageUri.sCreateResourceImage(ASS, "menuback_grey_statussmall.png"); } }
      public override Color CompanyPrimaryColor { get { return COLOR_EATONBLUE; } }
      public override Color CompanyPrimaryColorFG { get { return Colors.White; } }
      public override Color CompanyBG { get { return Colors.White; } }
      public override Color CompanyFG { get { return Colors.Black; } }
    }
    //-------------------------------------------------------------------------------
    public abstract class Lorletor : WPFBranding
    {
      /// <summary>
      /// Like Dallatia, this only forwards ProductDetails to the base constructor.
      /// </summary>
      protected Lorletor(ProductDetails pd) : base(pd) { }
      /// <summary>
      /// Dallatia and Lorletor each declare their own COMPANYTITLE static. Code inside each class
      /// sees only its own.
      /// </summary>
      public static readonly string COMPANYTITLE = global::Lorletor.WPF.Properties.Resources.LorletorName;
      /// <summary>
      /// Parsed once like Dallatia's colour and returned by CompanyPrimaryColor.
      /// </summary>
      public static readonly Color COLOR_COOPERRED = (Color)ColorConverter.ConvertFromString("#D31145");

      /// <summary>
      /// Logo and LogoOnPrimary load the same resource with the same sizes but return separate
      /// instances on each read.
      /// </summary>
      public override Gfx.ScalingImageUri Logo { get { return Gfx.ScalingImageUri.sCreateResourceImage(ASS, "cooperlogo", 84, 116); } }
      public override Gfx.ScalingImageUri LogoOnPrimary { get { return Gfx.ScalingImageUri.sCreateResourceImage(ASS, "cooperlogo", 84, 116); } }

      public override string CompanyTitle { get { return COMPANYTITLE; } }
      public override Gfx.ScalingImageUri DropMenuBackImg { get { return Gfx.ScalingImageUri.sCreateResourceImage(ASS, "menuback_red.png"); } }
      public override Gfx.ScalingImageUri ButtonMenuBackImg { get { return Gfx.ScalingImageUri.sCreateResourceImage(ASS, "menuback_grey.png"); } }
      public override Gfx.ScalingImageUri TopRightBackImg { get { return Gfx.ScalingImageUri.sCreateResourceImage(ASS, "sm_toprightlogo_blank.png"); } }
      public override Gfx.ScalingImageUri StatusBackImg { get { return Gfx.ScalingImageUri.sCreateResourceImage(ASS, "menuback_grey_statussmall.png"); } }
      public override Color CompanyPrimaryColor { get { return COLOR_COOPERRED; } }
      /// <summary>
      /// Only the primary colour and the images differ from Dallatia; the foreground and background
      /// colours are the same.
      /// </summary>
      public override Color CompanyPrimaryColorFG { get { return Colors.White; } }
      public override Color CompanyBG { get { return Colors.White; } }
      public override Color CompanyFG { get { return Colors.Black; } }
    }
    //-------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------
    public abstract class ArasDallatia : Dallatia
    {
      /// <summary>
      /// Forwards ProductDetails through Dallatia to the base constructor.
      /// </summary>
      protected ArasDallatia(ProductDetails pd) : base(pd) { }
      /// <summary>
      /// ArasDallatia and JaltetiaDallatia each declare this constant with the same value.
      /// </summary>
      public const int SINGLEPANELID = 7;

      /// <summary>
      /// Hides Dallatia.COMPANYTITLE. The CompanyTitle override below is still needed, because
      /// Dallatia's override returns Dallatia's field, not this one.
      /// </summary>
      public static readonly string COMPANYTITLE = global::Lorletor.WPF.Properties.Resources.Aras;
      /// <summary>
      /// Holds the value of Lorletor.Utils.ProductBranding.ArasDallatia.FIRAS2000, read once at
      /// type initialisation.
      /// </summary>
      public static readonly string FIRAS2000 = global::Lorletor.Utils.ProductBranding.ArasDallatia.FIRAS2000;
      /// <summary>
      /// Only Logo and CompanyTitle change. LogoOnPrimary, the menu images and the colours come
      /// from Dallatia.
      /// </summary>
      public override Gfx.ScalingImageUri Logo { get { return Gfx.ScalingImageUri.sCreateResourceImage(ASS, "firasblack", 84, 116); } }
      public override string CompanyTitle { get { return COMPANYTITLE; } }
    }
    //-------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------
    public abstract class JaltetiaDallatia : Dallatia
    {
      /// <summary>
      /// Overrides nothing, so CompanyTitle, logos and colours are all Dallatia's. It only adds the
      /// product name constant.
      /// </summary>
      protected JaltetiaDallatia(ProductDetails pd) : base(pd) { }
      public const int SINGLEPANELID = 7;

      /// <summary>
      /// Holds the value of Lorletor.Utils.ProductBranding.JaltetiaDallatia.COP3000, read once at
      /// type initialisation.
      /// </summary>
      public static readonly string COP3000 = global::Lorletor.Utils.ProductBranding.JaltetiaDallatia.COP3000;
    }
    //-------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------
    //*********************************************************************************
    //*********************************************************************************
    //*********************************************************************************
    protected static readonly Assembly ASS = Assembly.GetAssembly(typeof(WPFBranding));
    /// <summary>
    /// Returned by AppFont unless a subclass overrides it.
    /// </summary>
    public static readonly FontFamily FONT_ARIAL = new FontFamily("Arial");
    public static readonly FontFamily FONT_COURIERNEW = new FontFamily("Courier New");

    //*********************************************************************************
    public const int LOGO_SMALL_WIDTH = 84;
    /// <summary>
    /// 84 and 116 are the same values passed to sCreateResourceImage for the Lorletor and
    /// ArasDallatia logos.
    /// </summary>
    public const int LOGO_BIG_WIDTH = 116;

    //*********************************************************************************
    public abstract Gfx.ScalingImageUri Logo { get; }
    //*********************************************************************************
    public abstract Gfx.ScalingImageUri LogoOnPrimary { get; }
    //*********************************************************************************
    public abstract string CompanyTitle { get; }
    //*********************************************************************************
    public abstract Gfx.ScalingImageUri DropMenuBackImg { get; }
    //*********************************************************************************
    public abstract Gfx.ScalingImageUri ButtonMenuBackImg { get; }
    //*********************************************************************************
    public abstract Gfx.ScalingImageUri TopRightBackImg { get; }
    //*********************************************************************************
    public abstract Gfx.ScalingImageUri StatusBackImg { get; }
    //*********************************************************************************
    public abstract Color CompanyPrimaryColor { get; }
    //*********************************************************************************
    public abstract Color CompanyPrimaryColorFG { get; }
    //*********************************************************************************
    public abstract Color CompanyBG { get; }
    //*********************************************************************************
    public abstract Color CompanyFG { get; }
    //*********************************************************************************
    public virtual ProductDetails Product { get; private set; }
    //*********************************************************************************
    public virtual FontFamily AppFont { get { return FONT_ARIAL; } }

    //*********************************************************************************
    public WPFBranding(ProductDetails product)
    {
      // Product has a private setter, so this is its only assignment; a null product is stored as
      // given.
      Product = product;
    }


    //*********************************************************************************
    /// <summary>
    /// Should generate mutations that affects the panel. Eg to change colors of uipanels
    /// </summary>
    /// <returns></returns>
    public virtual Mutation[] CreatePanelMutations()
    {
      // The default is no mutations, returned as a new empty array on each call.
      return new Mutation[0];
    }
    //*********************************************************************************
    public string xGetAssemblyProduct()
    {
      // GetExecutingAssembly is the assembly containing this code, not the application's entry
      // assembly, so the title found is this library's.
      object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
      if (attributes.Length > 0)
      {
        AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
        // An empty title falls through to the file-name fallback below.
        if (titleAttribute.Title != "")
          return titleAttribute.Title;
      }
      // Returns the file name from CodeBase without its extension; for example, a code base ending
      // in Tool.dll gives Tool.
      return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
    }
    //*********************************************************************************
    public static WPFBranding sLoad(string name)
    {
      // NOTE: Since this is not bound to any singleton, its up to the caller to store the result, generally to a static somewhere
      try
      {
        // name is passed to Reflection.CreateObject unchanged, and any exception it throws is
        // swallowed and turned into a null result.
        return Reflection.CreateObject<WPFBranding>(name);
      }
      catch
      {
        // Its OK to fail
        return null;
      }
    }
  }
}
