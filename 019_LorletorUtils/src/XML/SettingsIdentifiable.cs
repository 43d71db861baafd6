/*
 * Gives settings a string ID that is created on demand as a new GUID and used to find a settings
 * object or one of its sub-settings. A missing or empty ID is replaced the first time it is read,
 * and again after loading. Copying and equality both carry the ID, so a copy shares the source's
 * ID until GenerateNewID or GenerateAllNewIDs gives it a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Lorletor.Utils.Properties;

namespace Lorletor.Utils.XML
{
    /// <summary>
    /// Base class for settings that require an ID that can be used for lookups
    /// </summary>
    public abstract class SettingsIdentifiable : Settings, ISettingsIdentifiable
    {
        private string mId;

        public string                           ID                  {
            get
            {
                // Reading never yields null or empty: an unset ID becomes a new GUID string, and
                // this raises no change notification.
                if (string.IsNullOrEmpty(mId)) { mId = xGenerateNewID(); }
                return mId;
            }
            set
            {
                var prev = mId;
                mId = value;
                // Null or empty is stored as given, and the next read replaces it with a new GUID.
                if (prev != value) { xPropertyChanged("ID"); }
            }
        }
        [XmlIgnore]
        public bool                             LEGACYIGNOREDIsIDValid { get { return true; } }

        public static void sCreateNewIDs(IEnumerable<ISettingsIdentifiable> ids)   { foreach (var i in ids) { i.GenerateNewID(); } }
        public static bool sIsSameID    (string lhs, string rhs)    { return Equals(lhs, rhs); }

        protected SettingsIdentifiable() { }

        public virtual ISettingsIdentifiable  GenerateNewID()     { ID = xGenerateNewID(); return this; }
        /// <summary>
        /// Renews this object's ID, then the ID of every identifiable object that GetAllSubSettings
        /// returns.
        /// </summary>
        public virtual ISettingsIdentifiable  GenerateAllNewIDs()
        {
            GenerateNewID();
            foreach (var r in GetAllSubSettings().OfType<ISettingsIdentifiable>())
            {
                r.GenerateNewID();
            }
            return this;
        }

        public bool IsSameID(ISettingsIdentifiable rhs)
        {
            if (rhs == null) { return false; }
            // Ordinal, case-sensitive string comparison; a null rhs or id never matches.
            return ID.Equals(rhs.ID);
        }
        public bool IsSameID(string id)
        {
            if (id == null) { return false; }
            return ID.Equals(id);
        }
        public override string ToString()
        {
            return ID ?? string.Empty;
        }

        public ISettingsIdentifiable FindIdentifable(string id)
        {
            if (IsSameID(id)) { return this; }

            // This object is checked first, then the sub-settings in the order GetAllSubSettings
            // yields them. The first match wins, and null means no match.
            foreach (var r in GetAllSubSettings())
            {
                var s = r as ISettingsIdentifiable;
                if (s != null && s.IsSameID(id))
                {
                    return s;
                }
            }
            return null;
        }

        protected override void xPostLoadProcessing()
        {
            base.xPostLoadProcessing();

            if (string.IsNullOrEmpty(mId)) { GenerateNewID(); }
        }
        protected override void xCopyFrom(Settings obj)
        {
            base.xCopyFrom(obj);

            var v = obj as ISettingsIdentifiable;
            // Copying from a non-identifiable object throws after the base state has already been
            // copied.
            if (v == null) { throw new System.InvalidCastException(); }
            ID = v.ID;
        }
        protected override bool xEquals(Settings obj)
        {
            if (!base.xEquals(obj)) { return false;}

            var v = obj as ISettingsIdentifiable;
            if (v == null) { return xRetNotEqual(); }

            return Equals(ID, v.ID) ? true : xRetNotEqual();
        }
        protected override int xHashCode()
        {
            return base.xHashCode() ^ sSafeHash(ID);
        }

        private string xGenerateNewID() { return Guid.NewGuid().ToString(); }


        public class MiscSub : SettingsIdentifiable
        {
            private ISettingsIdentifiable mParent;
            private string                mSubID;

            public MiscSub(ISettingsIdentifiable parent, string subID)
            {
                mParent = parent;
                mSubID  = subID;

                // Example: parent ID "abc" with subID "x" gives "abc_x", and without a parent the
                // ID is "_x". Reading parent.ID here creates the parent's ID if it had none.
                ID = string.Format("{0}_{1}", parent?.ID, subID);
            }

            protected override ISettings xNew() { return new MiscSub(this, mSubID); }
        }
    }
}
