/*
 * Holds the persisted layout of a docked window with a property pane on each side. It stores a
 * flag IsApplicable, an ordered list of Prop entries per side, whether each side is expanded, and
 * each side's width when expanded. Each Prop records a width ratio, an ID and a locked flag. Both
 * classes derive from Settings and override its hooks for creating a blank instance, copying,
 * comparing, hashing and listing child settings, so all five must be kept in step when a property
 * is added. Every setter calls xPropertyChanged only when the value actually changes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.WPF.XML
{
  public class DockSettings : Lorletor.Utils.XML.Settings
  {
    #region Properties

    #region States Property

    private bool mIsApplicable;
    public bool IsApplicable
    {
      get { return mIsApplicable; }
      set
      {
        if (value == mIsApplicable) return;
        mIsApplicable = value;
        xPropertyChanged("IsApplicable");
      }
    }

    #endregion


    #region LeftProps Property

    private SettingsListObservable<Prop> mLeftProps;
    public SettingsListObservable<Prop> LeftProps
    {
      get { return mLeftProps; }
      set
      {
        // Assigning the same list object again raises no notification.
        if (Equals(value, mLeftProps)) return;
        mLeftProps = value;
        xPropertyChanged("LeftProps");
      }
    }

    #endregion

    #region RightProps Property

    private SettingsListObservable<Prop> mRightProps;
    public SettingsListObservable<Prop> RightProps
    {
      get { return mRightProps; }
      set
      {
        if (Equals(value, mRightProps)) return;
        mRightProps = value;
        xPropertyChanged("RightProps");
      }
    }

    #endregion

    #region IsLeftPropsExpanded Property

    private bool mIsLeftPropsExpanded;
    public bool IsLeftPropsExpanded
    {
      get { return mIsLeftPropsExpanded; }
      set
      {
        if (value == mIsLeftPropsExpanded)
          return;
        mIsLeftPropsExpanded = value;
        xPropertyChanged("IsLeftPropsExpanded");
      }
    }

    #endregion

    #region IsRightPropsExpanded Property

    private bool mIsRightPropsExpanded;
    public bool IsRightPropsExpanded
    {
      get { return mIsRightPropsExpanded; }
      set
      {
        if (value == mIsRightPropsExpanded)
          return;
        mIsRightPropsExpanded = value;
        xPropertyChanged("IsRightPropsExpanded");
      }
    }
    #endregion

    #region LeftPropsExpandedWidth Property

    private double mLeftPropsExpandedWidth;
    public double LeftPropsExpandedWidth
    {
      get { return mLeftPropsExpandedWidth; }
      set
      {
        // double.Equals treats two NaN values as equal, so assigning NaN a second time does not
        // notify again.
        if (value.Equals(mLeftPropsExpandedWidth)) return;
        mLeftPropsExpandedWidth = value;
        xPropertyChanged("LeftPropsExpandedWidth");
      }
    }

    #endregion



    #region RightPropsExpandedWidth Property

    private double mRightPropsExpandedWidth;
    public double RightPropsExpandedWidth
    {
      get { return mRightPropsExpandedWidth; }
      set
      {
        if (value.Equals(mRightPropsExpandedWidth)) return;
        mRightPropsExpandedWidth = value;
        xPropertyChanged("RightPropsExpandedWidth");
      }
    }

    #endregion


    #endregion

    #region Constructor

    public DockSettings()
    {
      // xPropertyChanged fires for each value here that differs from the field's default.
      // IsApplicable = false is skipped because the field already holds false, while the lists
      // (null before), the true flags and the 250 widths all notify.
      IsApplicable = false;
      LeftProps = new SettingsListObservable<Prop>();
      RightProps = new SettingsListObservable<Prop>();
      IsLeftPropsExpanded = true;
      IsRightPropsExpanded = true;
      LeftPropsExpandedWidth = 250;
      RightPropsExpandedWidth = 250;
    }

    #endregion

    #region Virtuals

    #region xNew

    protected override ISettings xNew()
    {
      // Returns an instance holding the constructor's defaults, not a copy of this one.
      return new DockSettings();
    }
    #endregion

    #region xCopyFrom

    protected override void xCopyFrom(Settings obj)
    {
      // Base state is copied first. A source that is not a DockSettings therefore throws
      // InvalidCastException after the base copy has already been applied.
      base.xCopyFrom(obj);
      var o = obj as DockSettings;
      if (o == null)
        throw new System.InvalidCastException();
      IsApplicable = o.IsApplicable;
      // The lists go through sSafeCopy rather than being assigned the source's list objects
      // directly.
      LeftProps = sSafeCopy(o.LeftProps);
      RightProps = sSafeCopy(o.RightProps);
      IsLeftPropsExpanded = o.IsLeftPropsExpanded;
      IsRightPropsExpanded = o.IsRightPropsExpanded;
      LeftPropsExpandedWidth = o.LeftPropsExpandedWidth;
      RightPropsExpandedWidth = o.RightPropsExpandedWidth;
    }
    #endregion

    #region xEquals

    protected override bool xEquals(Settings obj)
    {
      // The base comparison runs first, and a false result from it returns without calling
      // xRetNotEqual.
      if (!base.xEquals(obj))
        return false;
      var o = obj as DockSettings;
      if (o == null) return xRetNotEqual();
      // Widths are compared exactly with !=, so 250 and 250.0000001 count as different layouts.
      if (
        IsApplicable != o.IsApplicable ||
        !Collections.AllEquals(LeftProps, o.LeftProps) ||
        !Collections.AllEquals(RightProps, o.RightProps) ||
        IsLeftPropsExpanded != o.IsLeftPropsExpanded ||
        IsRightPropsExpanded != o.IsRightPropsExpanded ||
        LeftPropsExpandedWidth != o.LeftPropsExpandedWidth ||
        RightPropsExpandedWidth != o.RightPropsExpandedWidth
        ) return xRetNotEqual();
      return xRetEqual();
    }

    #endregion

    #region xHashCode

    protected override int xHashCode()
    {
      // XOR-combines the same fields that xEquals compares, so equal instances hash alike. The
      // three flags share one BoolEx call; hashing them separately with XOR would let two true
      // flags cancel each other (1 ^ 1 = 0).
      return base.xHashCode() ^ Collections.GetHashCode<Prop>(LeftProps) ^ Collections.GetHashCode<Prop>(RightProps) ^ LeftPropsExpandedWidth.GetHashCode() ^
             RightPropsExpandedWidth.GetHashCode() ^
             BoolEx.sGetCombinedHashCode(IsApplicable, IsLeftPropsExpanded, IsRightPropsExpanded);
    }

    #endregion

    #region xEnumerateSubSettings
    protected override IEnumerable<ISettings> xEnumerateSubSettings()
    {
      // Yields base children first, then left Props in list order, then right Props.
      foreach (var i in base.xEnumerateSubSettings())
        yield return i;
      foreach (var i in sSafeEnumerate(LeftProps))
        yield return i;
      foreach (var i in sSafeEnumerate(RightProps))
        yield return i;
    }
    #endregion

    #endregion


    #region Prop class
    /// <summary>
    /// One entry in a side's list; a new Prop has a width ratio of 1.0, an empty ID and is
    /// unlocked.
    /// </summary>
    public class Prop : Lorletor.Utils.XML.Settings
    {
      public Prop()
      {
        WidthRatio = 1.0;
        ID = string.Empty;
        Locked = false;
      }
      #region properties

      #region WidthRatio Property

      private double mWidthRatio;
      public double WidthRatio
      {
        get { return mWidthRatio; }
        set
        {
          if (value.Equals(mWidthRatio)) return;
          mWidthRatio = value;
          xPropertyChanged("WidthRatio");
        }
      }

      #endregion

      #region ID Property

      private string mId;
      public string ID
      {
        get { return mId; }
        set
        {
          // String == is ordinal, so changing only letter case still notifies.
          if (value == mId) return;
          mId = value;
          xPropertyChanged("ID");
        }
      }

      #endregion

      #region Locked Property

      private bool mLocked;
      public bool Locked
      {
        get { return mLocked; }
        set
        {
          if (value == mLocked) return;
          mLocked = value;
          xPropertyChanged("Locked");
        }
      }

      #endregion

      #endregion



      protected override ISettings xNew()
      {
        return new Prop();
      }

      protected override void xCopyFrom(Settings obj)
      {
        base.xCopyFrom(obj);
        var o = obj as Prop;
        if (o == null)
          throw new System.InvalidCastException();
        WidthRatio = o.WidthRatio;
        ID = o.ID;
        Locked = o.Locked;
      }

      protected override bool xEquals(Settings obj)
      {
        if (!base.xEquals(obj))
          return false;
        var o = obj as Prop;
        if (o == null) return xRetNotEqual();
        // ID uses static Equals, so a null ID on either side compares without throwing, and two
        // null IDs count as equal.
        if (
          WidthRatio != o.WidthRatio ||
          !Equals(ID, o.ID) ||
          Locked != o.Locked
          ) return xRetNotEqual();
        return xRetEqual();
      }

      protected override int xHashCode()
      {
          // ID is hashed through sSafeHash rather than ID.GetHashCode, and the setter accepts a
          // null ID.
          return base.xHashCode() ^ WidthRatio.GetHashCode() ^ sSafeHash(ID) ^ Locked.GetHashCode();
      }
    }
    #endregion
  }
}
