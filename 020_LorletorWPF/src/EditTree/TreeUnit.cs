/*
 * Base view-model for a node of the edit tree: subclasses supply the title, icons and unit types
 * and override the Create and Process hooks to give a node children, a view panel and commands.
 * Tree and Parent are fixed at construction, and dialogs, image loads and selection requests are
 * passed on to the tree. The default tree buttons are add, delete and duplicate commands whose
 * handlers call ProcessAddChild on this node, or ProcessDeleteChild and ProcessDuplicateChild on
 * its parent, and then ask the tree to select the returned TreeID.
 */
using System.Linq;

namespace Lorletor.WPF.EditTree
{
  public abstract class TreeUnit : Lorletor.Utils.XML.ViewModel, System.IDisposable, ITreeUnit
  {
    public abstract Gfx.ScalingImageUri UriIcon { get; }
    public abstract string Title { get; }
    public virtual Gfx.ScalingImageUri UriChildDefaultIcon { get { return null; } }
    public virtual TreeID ID { get; protected set; }
    public abstract string UnitType { get; }
    public virtual bool UseUnitTypeDesc { get { return true; } }
    public virtual bool UseChildUnitTypeDesc { get { return true; } }
    public virtual string ChildUnitType { get { return string.Empty; } }
    public virtual bool SupportsAdd { get { return false; } }
    public virtual bool SupportsDuplicate { get { return false; } }
    public virtual bool SupportsDelete { get { return false; } }
    public virtual bool AutoExpand { get { return false; } }
    /// <summary>
    /// Turned on by the base CreateView.
    /// </summary>
    public virtual bool UpdateViewOnChildRefresh { get; set; }
    public virtual System.Windows.Media.Color? BackColor { get { return null; } }
    /// <summary>
    /// Get-only, so set once by the constructor.
    /// </summary>
    public virtual UCEditTree Tree { get; }
    public virtual TreeUnit Parent { get; }

    /// <summary>
    /// Each icon property loads the matching size from UriIcon through the tree; UriIcon must not
    /// be null.
    /// </summary>
    public virtual System.Windows.Media.ImageSource LoadIcon16 { get { return xLoadImage ( UriIcon.Image16 ); } }
    public virtual System.Windows.Media.ImageSource LoadIcon32 { get { return xLoadImage ( UriIcon.Image32 ); } }
    public virtual System.Windows.Media.ImageSource LoadIcon64 { get { return xLoadImage ( UriIcon.Image64 ); } }
    public virtual System.Windows.Media.ImageSource LoadIcon128 { get { return xLoadImage ( UriIcon.Image128 ); } }
    /// <summary>
    /// These read UriChildDefaultIcon, which is null unless a subclass overrides it.
    /// </summary>
    public virtual System.Windows.Media.ImageSource LoadChildDefaultIcon16 { get { return xLoadImage ( UriChildDefaultIcon.Image16 ); } }
    public virtual System.Windows.Media.ImageSource LoadChildDefaultIcon32 { get { return xLoadImage ( UriChildDefaultIcon.Image32 ); } }
    public virtual System.Windows.Media.ImageSource LoadChildDefaultIcon64 { get { return xLoadImage ( UriChildDefaultIcon.Image64 ); } }
    public virtual System.Windows.Media.ImageSource LoadChildDefaultIcon128 { get { return xLoadImage ( UriChildDefaultIcon.Image128 ); } }
    private bool mIsSelected;

    public virtual bool IsSelected
    {
      get { return mIsSelected; }
      set
      {
        // Setting the current value raises nothing; otherwise the property change is announced
        // before xOnSelectedChanged runs.
        if ( value == mIsSelected )
          return;
        mIsSelected = value;
        xPropertyChanged ( "IsSelected" );
        xOnSelectedChanged ( IsSelected );
      }
    }

    /// <summary>
    /// Ids of the commands made by xCreateAddDeleteCmds; a permanent command with the same id
    /// string matches them in TreeCommand.sUpdatePermenantCommands.
    /// </summary>
    public const string ID_ADD = "add";
    public const string ID_DUPLICATE = "duplicate";
    public const string ID_DELETE = "delete";

    // ----------------------------------------------------------
    public TreeUnit ( UCEditTree tree, TreeUnit parent, TreeID id )
    {
      Tree = tree;
      Parent = parent;
      ID = id;
    }

    // ----------------------------------------------------------
    public virtual void Dispose ()
    {
    }

    // ----------------------------------------------------------
    public virtual System.Collections.Generic.IEnumerable<TreeUnit> CreateChildren ()
    {
      return new TreeUnit[0];
    }

    // ----------------------------------------------------------
    public virtual ViewPanel CreateView ( TreeID subID )
    {
      // The base view is a child list, given true when any of add, delete or duplicate is
      // supported.
      UpdateViewOnChildRefresh = true;
      if (SupportsAdd || SupportsDelete || SupportsDuplicate)
      {
          return new ViewPanel(this, new UCChildList(this, true));
      }
      else
      {
        return new ViewPanel(this, new UCChildList(this, false));
      }
    }

    // ---------------------------------------------------------
    public virtual System.Collections.Generic.IEnumerable<TreeCommand> CreatePopupMenuItems ()
    {
      yield break;
    }

    // ----------------------------------------------------------
    public virtual System.Collections.Generic.IEnumerable<TreeCommand> CreateMainButtons ()
    {
      return new TreeCommand[0];
    }

    // ----------------------------------------------------------
    public virtual System.Collections.Generic.IEnumerable<TreeCommand> CreateTreeButtons ()
    {
      // By default the tree buttons are the add, delete and duplicate commands this node qualifies
      // for.
      return xCreateAddDeleteCmds();
    }

    // ----------------------------------------------------------
    public virtual System.Collections.Generic.IEnumerable<TreeCommand> CreateCommands ()
    {
      return new TreeCommand[0];
    }

    // ----------------------------------------------------------
    public virtual System.Collections.Generic.IEnumerable<TreeCommand> CreateTools()
    {
      return new TreeCommand[0];
    }

    // ----------------------------------------------------------
    public virtual TreeID ProcessAddChild ()
    {
      // Default adds nothing and returns null, so xAddClick selects nothing.
      return null;
    }

    // ----------------------------------------------------------
    public virtual TreeID ProcessDeleteChild ( TreeUnit selectedChild )
    {
      return null;
    }

    // ----------------------------------------------------------
    public virtual TreeID ProcessDuplicateChild ( TreeUnit selectedChild )
    {
      return null;
    }

    // ----------------------------------------------------------
    public virtual bool PrintConfirmDeleteYesNo ( System.Collections.Generic.IEnumerable<TreeUnit> selectedChild )
    {
      // Null or empty input returns false without asking the user.
      if ( selectedChild == null || selectedChild.Any () == false )
        return false;

      var selChildren = selectedChild.ToArray ();
      // A single item names itself, e.g. a child titled "A" fills DeleteUnitTextMsg with "A"; two
      // or more use the TheSelectedItems text.
      var singleTitle = selChildren.Length == 1 ? selChildren[0].Title : Properties.Resources.TheSelectedItems;
      return Tree.PrintQuestion ( string.Format ( Properties.Resources.DeleteUnitTextMsg, singleTitle ), Properties.Resources.PleaseConfirm, System.Windows.MessageBoxButton.OKCancel ) == System.Windows.MessageBoxResult.OK;
    }

    // ----------------------------------------------------------
    public virtual T FindParent<T> () where T : TreeUnit
    {
      // Starts at this node, so a node that is already a T returns itself; null when no node up to
      // the root matches.
      for ( var tmp = this; tmp != null; tmp = tmp.Parent )
      {
        var t = tmp as T;
        if ( t != null )
          return t;
      }
      return null;
    }

    // ----------------------------------------------------------
    public virtual System.Windows.MessageBoxResult PrintError ( System.Exception ex )
    {
      // This and the helpers below pass straight to the owning tree.
      return Tree.PrintError ( ex );
    }

    // ----------------------------------------------------------
    public virtual System.Windows.MessageBoxResult PrintError ( string msg )
    {
      return Tree.PrintError ( msg );
    }

    // ----------------------------------------------------------
    public virtual System.Windows.MessageBoxResult PrintQuestion ( string msg, string title, System.Windows.MessageBoxButton buttons )
    {
      return Tree.PrintQuestion ( msg, title, buttons );
    }

    // ----------------------------------------------------------
    public virtual bool? ShowModalWindow ( System.Windows.Window dlg )
    {
      return Tree.ShowModalWindow ( dlg );
    }

    // ----------------------------------------------------------
    public virtual System.Windows.Window GetParentWindow ()
    {
      return Tree.GetParentWindow ();
    }

    // ----------------------------------------------------------
    protected virtual void xOnSelectedChanged ( bool selected )
    {
    }

    // ----------------------------------------------------------
    protected virtual System.Collections.Generic.IEnumerable<TreeCommand> xCreateAddDeleteCmds()
    {
      // Add belongs to the node that holds children and uses the child default icon when there is
      // one, else this node's icon.
      if (SupportsAdd)
        yield return new TreeCommand(new TreeID(TreeUnit.ID_ADD), UseChildUnitTypeDesc ? string.Format(Properties.Resources.AddText, ChildUnitType) : Properties.Resources.Add, UriChildDefaultIcon ?? UriIcon, UCEditTree.IMAGE_ADD, true, xAddClick);
      // Delete and duplicate act on this node but only appear when its parent supports them; a
      // node without a parent never gets them.
      if (Parent != null && Parent.SupportsDelete)
        yield return new TreeCommand(new TreeID(TreeUnit.ID_DELETE), UseUnitTypeDesc ? string.Format(Properties.Resources.DeleteText, UnitType) : Properties.Resources.Delete, UriIcon, UCEditTree.IMAGE_DELETE, true, xDeleteClick);
      if (Parent != null && Parent.SupportsDuplicate)
        yield return new TreeCommand(new TreeID(TreeUnit.ID_DUPLICATE), UseUnitTypeDesc ? string.Format(Properties.Resources.DuplicateText, UnitType) : Properties.Resources.Duplicate, UriIcon, UCEditTree.IMAGE_DUPLICATE, true, xDuplicateClick);
    }

    // ----------------------------------------------------------
    protected void xAddClick ( TreeCommand cmd )
    {
      // A returned TreeID is selected in the tree; null means no selection is requested.
      var res = ProcessAddChild ();
      if ( res != null )
        Tree.SelectUnit ( res, null );
    }

    // ----------------------------------------------------------
    protected void xDeleteClick ( TreeCommand cmd )
    {
      // The parent does the removal and returns the id to select next; Parent is non-null here
      // because this handler is only attached when a parent exists.
      var res = Parent.ProcessDeleteChild ( this );
      if ( res != null )
        Tree.SelectUnit ( res, null );
    }

    // ----------------------------------------------------------
    protected void xDuplicateClick ( TreeCommand cmd )
    {
      var res = Parent.ProcessDuplicateChild ( this );
      if ( res != null )
        Tree.SelectUnit ( res, null );
    }

    // ----------------------------------------------------------
    protected System.Windows.Media.ImageSource xLoadImage ( System.Uri uri )
    {
      return Tree.LoadImage ( uri );
    }

    // ----------------------------------------------------------
    protected System.Windows.Media.ImageSource xLoadImage ( string assembly, string filename )
    {
      return xLoadImage ( UriEx.sToResource ( assembly, filename ) );
    }

    // ----------------------------------------------------------
    protected void xNotifyUriIconChanged ()
    {
      // Raises UriIcon and all four LoadIcon names so bindings reload every size after the icon
      // changes.
      xPropertyChanged ( "UriIcon" );
      xPropertyChanged ( "LoadIcon128" );
      xPropertyChanged ( "LoadIcon64" );
      xPropertyChanged ( "LoadIcon32" );
      xPropertyChanged ( "LoadIcon16" );
    }
  }
}
