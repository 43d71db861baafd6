using System.Collections.Generic;
using System.Linq;

namespace Lorletor.Panels.Common.XML
{
    /// <summary>
    /// This is a tree representation of the FlexLocation class.
    /// </summary>
    public class FlexLocationTree<T>
      where T : class
    {
        Dictionary<long, Node> mNodes;
        public Node Root { get; private set; }

        /// <summary>
        /// Root is not stored in mNodes, so it is neither counted nor enumerated here.
        /// </summary>
        public int Count => mNodes.Count;
        public IEnumerable<Node> Nodes => mNodes.Values;
        public IEnumerable<Node> GeneratedNodes =>
          from r in mNodes.Values where r.IsGenerated select r;

        public FlexLocationTree() => Reset();

        public void Reset()
        {
            Root = new Node(null, null);
            mNodes = new Dictionary<long, Node>();
        }

        /// <summary>
        /// adds a given flex location to the tree, if it is defined;
        /// all necessary parent nodes are added as well, regardless
        /// if they are defined or not; the value is set for that item
        /// (and only for that item).
        /// </summary>
        public void Add(FlexLocation loc, T value)
        {
            if (loc is null || loc.IsNoneLocation)
            {
                return;
            }

            // Adding a location again overwrites only its value. Generated ancestors keep a null
            // value.
            xAddIfReq(loc).Value = value;
        }

        public Node FindNode(FlexLocation loc)
        {
            // loc must not be null. An unknown location returns null.
            mNodes.TryGetValue(loc.UniqueID, out Node n);
            return n;
        }

        public T FindValue(FlexLocation loc) => FindNode(loc)?.Value;

        /// <summary>
        /// adds device nodes to a bunch of zone nodes (if they exist)
        /// </summary>
        public void AddDevicesToZones(bool networkZones, bool panelZones)
        {
            foreach (Node sub in Nodes.Where(r => r.Location.IsADevice))
            {
                if (networkZones)
                {
                    var loc = new FlexLocation(new FlexLocationType.NetworkZone());
                    loc.NetworkAddressNulled = sub.Location.NetworkAddressNulled;
                    loc.ZoneNumberNulled = sub.Location.ZoneNumberNulled;
                    // The device keeps its original Parent and only becomes an extra child of the
                    // zone. Calling this again adds it a second time. Zones missing from the tree
                    // are skipped, not generated.
                    FindNode(loc)?.Children.Add(sub);
                }

                if (panelZones)
                {
                    var loc = new FlexLocation(new FlexLocationType.NetworkPanelZone());
                    loc.NetworkAddressNulled = sub.Location.NetworkAddressNulled;
                    loc.PanelAddressNulled = sub.Location.PanelAddressNulled;
                    loc.ZoneNumberNulled = sub.Location.ZoneNumberNulled;
                    FindNode(loc)?.Children.Add(sub);
                }
            }
        }

        Node xAddIfReq(FlexLocation loc)
        {
            long key = loc.UniqueID;
            if (mNodes.TryGetValue(key, out Node retval) == false)
            {
                var ploc = loc.GenerateImmediateParent();
                // Recursion adds the missing ancestors first, so every stored node hangs under a
                // parent that is already in the tree. A location with no immediate parent goes
                // directly under Root.
                var parent = !(ploc is null) ? xAddIfReq(ploc) : Root;

                mNodes[key] = retval = new Node(parent, loc);
                parent.Children.Add(retval);
            }

            return retval;
        }

        public class Node
        {
            public Node Parent { get; }
            public List<Node> Children { get; }
            /// <summary>
            /// may be null for the root node
            /// </summary>
            public FlexLocation Location { get; }
            /// <summary>
            /// may be null
            /// </summary>
            public T Value { get; set; }
            /// <summary>
            /// location defined (not the root node) but value not defined (null)
            /// </summary>
            public bool IsGenerated => !(Location is null) && Value == null;

            public Node(Node parent, FlexLocation location)
            {
                this.Parent = parent;
                this.Children = new List<Node>();
                this.Location = location;
            }
        } // nested class Node
    }
}
