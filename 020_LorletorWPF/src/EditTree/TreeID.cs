/*
 * Identifies a tree node or command by a string built from a base id and an optional aspect joined
 * with an underscore, e.g. ("node", "view") gives ID "node_view". Comparisons use either that full
 * string or only the base id. Equals and GetHashCode both follow the full ID, so equal instances
 * hash alike.
 */
namespace Lorletor.WPF.EditTree
{
  public class TreeID
  {
    private string mID; // Used for ignore aspect.
    private string mAspect;
    public string ID { get; private set; }

    // ----------------------------------------------------------
    public static TreeID sCreateUnique ()
    {
      // A new Guid string as base id, with no aspect.
      return new TreeID ( System.Guid.NewGuid ().ToString () );
    }

    // ----------------------------------------------------------
    public TreeID ( string id )
    {
      mID = id;
      mAspect = null;
      ID = id;
    }

    // ----------------------------------------------------------
    public TreeID ( string id, string aspect )
    {
      mID = id;
      mAspect = aspect;
      ID = id;
      // A null aspect leaves ID equal to the base id, the same as the one-argument constructor.
      if ( aspect != null )
        ID += "_" + aspect;
    }

    // ----------------------------------------------------------
    public TreeID ( Lorletor.Utils.XML.ISettingsIdentifiable settings )
      : this ( settings.ID )
    {
    }

    // ----------------------------------------------------------
    public TreeID ( Lorletor.Utils.XML.ISettingsIdentifiable settings, string aspect )
      : this ( settings.ID, aspect )
    {
    }

    // ----------------------------------------------------------
    public bool IsSameID ( TreeID rhs )
    {
      // object.Equals on the strings is true when both are null as well as when they hold the same
      // text.
      return object.Equals ( ID, rhs.ID );
    }

    // ----------------------------------------------------------
    public bool IsSameID ( Lorletor.Utils.XML.ISettingsIdentifiable rhs )
    {
      return object.Equals ( ID, rhs.ID );
    }

    // ----------------------------------------------------------
    public bool IsSameID ( string id )
    {
      return object.Equals ( ID, id );
    }

    // ----------------------------------------------------------
    public bool IsSameIDIgnoreAspect ( TreeID rhs )
    {
      // Compares only the base ids, so "node_view" and "node_edit" count as the same here.
      return object.Equals ( mID, rhs.mID );
    }

    // ----------------------------------------------------------
    public bool IsSameIDIgnoreAspect ( Lorletor.Utils.XML.ISettingsIdentifiable rhs )
    {
      return object.Equals ( mID, rhs.ID );
    }

    // ----------------------------------------------------------
    public bool IsSameIDIgnoreAspect ( string id )
    {
      return object.Equals ( mID, id );
    }

    // ----------------------------------------------------------
    public override bool Equals ( object obj )
    {
      var rhs = obj as TreeID;
      if ( rhs == null )
        return false;
      return IsSameID ( rhs );
    }

    // ----------------------------------------------------------
    public override int GetHashCode ()
    {
      // Hashes the full ID, in step with Equals.
      return ID.GetHashCode ();
    }
  }
}
