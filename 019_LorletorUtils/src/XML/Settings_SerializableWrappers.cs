/*
 * Lets arbitrary settings objects travel inside the XML settings tree. PackedSettings holds one
 * item as its type's full name plus binary serialized bytes, exposed to XML as Base64, and
 * PackedSettingCollection holds an indexed list of them. Unpacking finds the type by that name
 * among ISettings types and deserializes the bytes. Raw byte arrays can also be carried without a
 * type name, and then only UnpackBytes reads them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Lorletor.Utils.Properties;
using Org.BouncyCastle.Security;

namespace Lorletor.Utils.XML
{
    /// <summary>
    /// Special type for packing ISettings into the XML system
    /// </summary>
    public class PackedSettingCollection : Settings
    {
        private SettingsList<PackedSettings>          mChildren;

        #region Public Properties

        public SettingsList<PackedSettings> Children
        {
            get
            {
                return mChildren;
            }
            set
            {
                if (Equals(value, mChildren))
                {
                    return;
                }

                mChildren = value;
                xPropertyChanged("Children");
            }
        }

        #endregion Public Properties

        #region Public Constructors

        public PackedSettingCollection()
        {
            Children = new SettingsList<PackedSettings>();
        }

        #endregion Public Constructors

        #region Public Methods

        public IEnumerable<PackedSettings> GetChildrenOrdered()
        {
            // When no child carries an index, insertion order is kept. Otherwise children are
            // sorted by Index with a stable sort, so unindexed children (NO_INDEX, -1) come first
            // in their original order. Example: indices 2, -1, 0 come back as -1, 0, 2.
            if (Children.Count == 0 ||
                Children.All(r => r.Index == PackedSettings.NO_INDEX))
            {
                return Children;
            }

            return Children.OrderBy(r => r.Index);
        }

        #endregion Public Methods

        #region Protected Methods

        protected override ISettings xNew()
        {
            return new PackedSettingCollection();
        }
        protected override void xCopyFrom(Settings itemToCopyFrom)
        {
            base.xCopyFrom(itemToCopyFrom);

            var v = itemToCopyFrom as PackedSettingCollection;
            if (v == null) { throw new System.InvalidCastException(); }

            // Children go through sSafeCopy instead of sharing the source's list.
            Children    = sSafeCopy(v.Children);
        }
        protected override bool xEquals(Settings obj)
        {
            if (!base.xEquals(obj)) { return false; }

            var v = obj as PackedSettingCollection;
            if (v == null) { return xRetNotEqual(); }

            return Collections.AllEquals(Children, v.Children)
                ? true
                : xRetNotEqual();
        }
        protected override int xHashCode()
        {
            return base.xHashCode() ^ Collections.GetHashCode(Children);
        }

        #endregion Protected Methods
    }

    /// <summary>
    /// Shuttle struct for packing settings into XML hierarchy
    /// </summary>
    public class PackedSettings : Settings
    {
        /// <summary>
        /// Index of a child that was never given a position; the parameterless constructor sets it.
        /// </summary>
        public const int NO_INDEX = -1;

        #region Private Fields

        private string          mType;
        private byte[]         mPacked;
        private int          mIndex;

        #endregion Private Fields

        #region Public Properties

        public int           Index
        {
            get { return mIndex; }
            set
            {
                if (value == mIndex)
                {
                    return;
                }

                mIndex = value;
                xPropertyChanged("Index");
            }
        }

        public string          Type
        {
            get { return mType; }
            set
            {
                if (value == mType)
                {
                    return;
                }

                mType = value;
                xPropertyChanged("Type");
                // IsSettingsPacked depends on Type, so its notification is raised too.
                xPropertyChanged("IsSettingsPacked");
            }
        }
        /// <summary>
        /// XML form of Packed: Packed itself is excluded from serialization, so the bytes are
        /// written and read through this Base64 string.
        /// </summary>
        public string          PackedBase64
        {
            get
            {
                if (Packed == null) { return null; }
                return Packed.ConvertFromBytesToBase64();
            }
            set
            {
                Packed = value.ConvertFromBase64ToBytes();
                xPropertyChanged("IsSettingsPacked");
            }
        }

        [XmlIgnore]
        public byte[] Packed
        {
            get { return mPacked; }
            set
            {
                // Equals on arrays compares references, so a new array with the same bytes still
                // counts as a change and notifies; contents are compared only in xEquals.
                if (Equals(value, mPacked))
                {
                    return;
                }

                mPacked = value;
                xPropertyChanged("Packed");
                xPropertyChanged("PackedBase64");
                xPropertyChanged("IsSettingsPacked");
            }
        }

        [XmlIgnore]
        public bool           IsSettingsPacked
        {
            // True only when both bytes and a type name exist. PackBytes clears Type, so raw bytes
            // never count as packed settings.
            get { return Packed != null 
                      && !string.IsNullOrEmpty(Type); }
        }

        #endregion Public Properties

        #region Public Constructors

        public PackedSettings()
        {
            // mIndex starts at 0, so NO_INDEX has to be set here to mark the item as unordered.
            Index = NO_INDEX;
        }
        public PackedSettings(int index, ISettings item)
        {
            Index = index;
            PackSettings(item);
        }

        public PackedSettings(int index, byte[] bytes)
        {
            Index = index;
            PackBytes(bytes);
        }
        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Throws: InvalidParameterException
        /// </summary>
        public void       PackSettings(ISettings item)
        {
            // Generic types are rejected before anything is stored, so a failed call leaves the
            // previous Type and bytes in place. Only the FullName is kept, and UnpackSettings uses
            // it to find the type again.
            var itype = item.GetType();
            if (itype.IsGenericType)
            {
                // This InvalidParameterException comes from the imported Org.BouncyCastle.Security
                // namespace.
                throw new InvalidParameterException(string.Format(Resources.CannotPackGenericTypes, itype.FullName));
            }

            Type   = itype.FullName;
            Packed = sSerializeToBinary(item);
        }
        /// <summary>
        /// Throws: InvalidOperationException
        /// </summary>
        public ISettings  UnpackSettings()
        {
            if (!IsSettingsPacked) { throw new System.InvalidOperationException(Resources.NoPackedItem); }

            // The stored full name is resolved among ISettings types, then the bytes are
            // deserialized as that type.
            var type = Reflection.FindSingleType(Type, typeof(ISettings));

            return (ISettings)sDeserializeFromBinary(Packed, type);
        }

        public void PackBytes(byte[] bytes)
        {
            Type   = null;
            Packed = bytes;
        }

        public byte[] UnpackBytes()
        {
            // Only Packed is checked, so this serves raw bytes and packed settings alike.
            if (Packed == null) { throw new System.InvalidOperationException(Resources.NoPackedItem); }
            return Packed;
        }

        #endregion Public Methods

        #region Protected Methods

        protected override ISettings xNew()
        {
            return new PackedSettings();
        }
        protected override void xCopyFrom(Settings obj)
        {
            base.xCopyFrom(obj);

            var v = obj as PackedSettings;
            if (v == null) { throw new System.InvalidCastException(); }

            Index   = v.Index;
            Type    = v.Type;
            // The array reference is assigned, so the copy and the source share the same byte
            // array.
            Packed  = v.Packed;
        }
        protected override bool xEquals(Settings obj)
        {
            if (!base.xEquals(obj)) { return false; }

            var v = obj as PackedSettings;
            if (v == null) { return xRetNotEqual(); }

            // Index is part of equality, so the same item packed at another position compares
            // unequal. The bytes are compared through Collections.AllEquals rather than by
            // reference.
            return (Index == v.Index &&
                    Equals(Type, v.Type) &&
                    Collections.AllEquals(Packed, v.Packed)
                   )
                   ? true
                   : xRetNotEqual();
        }
        protected override int xHashCode()
        {
            return base.xHashCode() ^
                    Index.GetHashCode() ^
                    sSafeHash(Type) ^
                    Collections.GetHashCode(Packed);
        }

        #endregion Protected Methods
    }
}
