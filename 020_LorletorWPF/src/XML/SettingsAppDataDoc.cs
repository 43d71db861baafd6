/*
 * Abstract application-data settings that remember the main window's placement and a short list of
 * recently opened paths. WINSTATE adds Centered to the normal and maximized states. Three static
 * helpers translate it to and from WPF's WindowState and WindowStartupLocation. The copy, compare
 * and hash overrides cover every property added here.
 */
using System.Xml.Serialization;
using Lorletor.Utils.XML;
using System.Windows;
namespace Lorletor.WPF.XML
{
  public abstract class SettingsAppDataDoc : SettingsAppData
  {
    #region Types

    /// <summary>
    /// Going by the helpers below, Centered means normal state placed at screen centre.
    /// </summary>
    public enum WINSTATE
    {
      Normal,
      Max,
      Centered,
    }

    #endregion

    #region Properties

    public WINSTATE WindowState { get; set; }
    public double WindowWidth { get; set; }
    public double WindowHeight { get; set; }
    public double WindowTop { get; set; }
    public double WindowLeft { get; set; }

    #endregion

    #region Public Settings

    #region RecentOpened Property

    public SettingsStructList<string> RecentOpened { get; set; }

    #endregion

    #endregion

    #region Methods

    public static WINSTATE sConvert(System.Windows.WindowState state)
    {
      // Maximized maps to Max, and Normal and Minimized both map to Normal, so Centered is never
      // produced here.
      return (state == System.Windows.WindowState.Maximized) ? WINSTATE.Max :
        WINSTATE.Normal;
    }

    public static System.Windows.WindowState sConvertToState(WINSTATE state)
    {
      // Centered as well as Normal yields Normal; pair this with sConvertToStartupLocation to keep
      // the centring.
      return (state == WINSTATE.Max) ? System.Windows.WindowState.Maximized :
        System.Windows.WindowState.Normal;
    }

    public static WindowStartupLocation sConvertToStartupLocation(WINSTATE state)
    {
      // Any value other than Centered gives Manual, under which WPF places the window by its Top
      // and Left.
      return (state == WINSTATE.Centered) ? WindowStartupLocation.CenterScreen :
        WindowStartupLocation.Manual;
    }

    #endregion

    #region Constructor
    public SettingsAppDataDoc() : base()
    {
      RecentOpened = new SettingsStructList<string>();
      // New data opens centred at 800 by 500, with WindowTop and WindowLeft left at 0.
      WindowState = WINSTATE.Centered;
      WindowWidth = 800;
      WindowHeight = 500;
    }

    #endregion

    #region Methods
    public void AddOpened(string path)
    {
      // Builds a new list: the path first, then older entries in order, skipping any that equal it
      // ignoring case, up to five in total. For example, old [a, b, c, d, e] with path "C" gives
      // [C, a, b, d, e]; path "f" gives [f, a, b, c, d].
      var old = RecentOpened;
      RecentOpened = new SettingsStructList<string>();
      RecentOpened.Add(path);
      foreach (var s in old)
        if (!s.Equals(path, System.StringComparison.InvariantCultureIgnoreCase))
        if (RecentOpened.Count < 5)
          RecentOpened.Add(s);
      // Let this function not do the save. Client can decide this.
    }
    #endregion

    #region Virtuals

    #region xCopyFrom
    protected override void xCopyFrom(Settings obj)
    {
      // Base state is copied first; a source of another type throws after that base copy.
      base.xCopyFrom(obj);

      var b = obj as SettingsAppDataDoc;
      if (b == null)
        throw new System.InvalidCastException();

      WindowState = b.WindowState;
      WindowWidth = b.WindowWidth;
      WindowHeight = b.WindowHeight;
      WindowTop = b.WindowTop;
      WindowLeft = b.WindowLeft;
      RecentOpened = sSafeCopy(b.RecentOpened);
    }
    #endregion

    #region xEquals
    protected override bool xEquals(Settings obj)
    {
      if (!base.xEquals(obj))
        return false;
      var o = obj as SettingsAppDataDoc;
      if (o == null) return xRetNotEqual();
      // Window size and position are compared exactly.
      if (
        WindowState != o.WindowState ||
        WindowWidth != o.WindowWidth ||
        WindowHeight != o.WindowHeight ||
        WindowTop != o.WindowTop ||
        WindowLeft != o.WindowLeft ||
        !SettingsCollection.sAllEquals(RecentOpened, o.RecentOpened)
        )
        return false;
      return true;
    }
    #endregion

    #region xHashCode
    protected override int xHashCode()
    {
      // Hashes the same fields that xEquals compares.
      return base.xHashCode() ^ WindowState.GetHashCode() ^ WindowWidth.GetHashCode() ^ WindowHeight.GetHashCode() ^
             WindowTop.GetHashCode() ^ WindowLeft.GetHashCode() ^ Collections.GetHashCode<string>(RecentOpened);
    }
    #endregion

    #endregion

  }
}
