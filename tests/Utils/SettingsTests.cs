/*
 * Defines TestNode, a minimal settings tree node, and uses it to check the settings base classes.
 * The tests cover cloning, equality, change counts that rise from children and lists up to the
 * root, XML save and load with parent links rebuilt, removal from a SettingsList by reference, and
 * XML serialisation of XDictionary. TestNode overrides the copy, equality, hash and sub-settings
 * hooks, so the base classes can walk its children.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Lorletor.Utils.XML;
using Xunit;

namespace Dallatia.Tests.Utils
{
    /// <summary>
    /// A small settings tree node: a name and a list of child nodes.
    /// </summary>
    public class TestNode : SettingsIdentifiable
    {
        private string mName;
        /// <summary>
        /// Set only through the Children setter, so the base registers each new list; the
        /// change-count test relies on additions to this list reaching the node.
        /// </summary>
        private SettingsList<TestNode> mChildren;

        public string Name
        {
            get { return mName; }
            set
            {
                // Setting the same value returns early so that no change is counted; the
                // change-count test sets the root's name to itself to check this.
                if (mName == value) return;
                mName = value;
                xPropertyChanged(nameof(Name));
            }
        }

        public SettingsList<TestNode> Children
        {
            get { return mChildren; }
            // xAssignAndRegCollection replaces the field through the ref and registers the new
            // list with the base.
            set { xAssignAndRegCollection(ref mChildren, value); }
        }

        public TestNode()
        {
            // Every node starts with an empty list, so Children is not null after construction.
            Children = new SettingsList<TestNode>();
        }

        public TestNode(string name, params TestNode[] children) : this()
        {
            Name = name;
            Children.AddRange(children);
        }

        /// <summary>
        /// Gives the base an empty node of the right type to copy into when cloning.
        /// </summary>
        protected override ISettings xNew() { return new TestNode(); }

        protected override void xCopyFrom(Settings obj)
        {
            base.xCopyFrom(obj);
            var o = (TestNode)obj;
            Name = o.Name;
            // sSafeCopy gives the copy its own child list, so editing the copy's children leaves
            // the original alone, as the clone test checks.
            Children = sSafeCopy(o.Children);
        }

        protected override bool xEquals(Settings obj)
        {
            if (!base.xEquals(obj)) return false;
            var o = obj as TestNode;
            // && binds tighter than ||, so a failed name or child comparison, or an object that is
            // not a TestNode, falls through to xRetNotEqual.
            return o != null && Name == o.Name && Collections.AllEquals(Children, o.Children) || xRetNotEqual();
        }

        /// <summary>
        /// The hash combines the base hash with the hashes of the name and the children, the same
        /// fields that xEquals compares.
        /// </summary>
        protected override int xHashCode() { return base.xHashCode() ^ sSafeHash(Name) ^ Collections.GetHashCode(Children); }

        /// <summary>
        /// Listing the children as sub-settings lets the base reach every level of the tree from
        /// the root.
        /// </summary>
        protected override IEnumerable<ISettings> xEnumerateSubSettings() { return Children; }
    }

    public class SettingsTests
    {
        private static TestNode xTree()
        {
            var root = new TestNode("root", new TestNode("a", new TestNode("a1")), new TestNode("b"));
            // Parent links are set and the counts cleared after the tree is built, so each test
            // starts with no pending change.
            root.BuildParentTree();
            root.ResetAllChangeCounts();
            return root;
        }

        [Fact]
        public void Clone_IsEqualDeepCopyWithOwnParentLinks()
        {
            var root = xTree();
            var copy = (TestNode)root.Clone();

            Assert.True(copy.Equals(root));
            Assert.NotSame(root.Children[0], copy.Children[0]);
            Assert.Same(copy, copy.Children[0].SettingsParent);

            copy.Children[0].Children[0].Name = "changed";
            Assert.Equal("a1", root.Children[0].Children[0].Name);
            Assert.False(copy.Equals(root));
        }

        [Fact]
        public void Clone_KeepsAPlainValue()
        {
            var copy = (ValueSetting<int>)new ValueSetting<int>(5).Clone();

            Assert.Equal(5, copy.Value);
        }

        [Fact]
        public void ChangeCounts_BubbleUpFromChildrenAndLists_UntilReset()
        {
            var root = xTree();
            Assert.False(root.SettingsHasChanged);

            root.Children[0].Children[0].Name = "x";
            Assert.Equal(1, root.Children[0].GetChangeCount());
            // One rename deep in the tree counts once at each level up to the root.
            Assert.Equal(1, root.GetChangeCount());

            root.Children.Add(new TestNode("c"));
            root.Name = "root";        // same value: no change
            // Adding to the root's own list counts a second change, while renaming to the same
            // name adds none.
            Assert.Equal(2, root.GetChangeCount());

            root.ResetAllChangeCounts();
            Assert.False(root.SettingsHasChanged);
            Assert.False(root.Children[0].Children[0].SettingsHasChanged);
        }

        [Fact]
        public void SaveAndLoad_RoundTripsTheTree()
        {
            var root = xTree();
            string path = Path.Combine(Path.GetTempPath(), "dallatia-settings-" + System.Guid.NewGuid() + ".xml");
            try
            {
                root.Save(path);
                var loaded = Settings.sLoad<TestNode>(path);

                Assert.True(loaded.Equals(root));
                Assert.Equal(new[] { "a", "b" }, loaded.Children.Select(r => r.Name));
                Assert.Same(loaded.Children[0], loaded.Children[0].Children[0].SettingsParent);
                // IDs survive the round trip: the loaded tree finds "b" by the original's ID and
                // walks up from it to the loaded root.
                Assert.Same(loaded, loaded.FindIdentifable(root.Children[1].ID).FindTopParent());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SettingsList_RemoveByRef_RemovesOnlyThatObject()
        {
            var a = new TestNode("same");
            // b copies a's name and ID, so the two compare equal although they are different
            // objects.
            var b = new TestNode("same") { ID = a.ID };
            var list = new SettingsList<TestNode> { a, b };
            int changes = 0;
            list.OnChanged += (s, e) => ++changes;

            Assert.True(a.Equals(b));
            // Removal is by reference: b goes and a stays, a second removal finds nothing, and
            // only the removal that succeeds raises OnChanged.
            Assert.True(list.RemoveByRef(b));
            Assert.Same(a, list.Single());
            Assert.False(list.RemoveByRef(b));
            Assert.Equal(1, changes);
        }

        public class Holder
        {
            public XDictionary<string, int> Values = new XDictionary<string, int>();
        }

        [Fact]
        public void XDictionary_SerialisesThroughXmlSerializer()
        {
            var h = new Holder();
            h.Values["one"] = 1;
            h.Values["two"] = 2;
            // XmlSerializer cannot handle an ordinary Dictionary, so this test relies on
            // XDictionary to write and read its pairs.
            var ser = new XmlSerializer(typeof(Holder));
            var sw = new StringWriter();
            ser.Serialize(sw, h);

            var back = (Holder)ser.Deserialize(new StringReader(sw.ToString()));

            Assert.Equal(2, back.Values.Count);
            Assert.Equal(1, back.Values["one"]);
            Assert.Equal(2, back.Values["two"]);
            Assert.True(Collections.AllEquals(h.Values, back.Values));
        }
    }
}
