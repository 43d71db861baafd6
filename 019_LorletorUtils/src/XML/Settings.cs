/*
 * Base for settings objects that form a tree, are saved and loaded as XML, and report changes
 * upward. Derived classes supply their data through protected hooks: xNew for cloning, xCopyFrom,
 * xEquals and xHashCode for copying and comparing values, xEnumerateSubSettings for their
 * children, and xPostLoadProcessing for work after loading. After loading or cloning,
 * BuildParentTree sets each child's SettingsParent, so FindParent and change forwarding can walk
 * up the tree. Static helpers make copies that tolerate null and serialize to files or byte
 * arrays, using serializers looked up by type in a shared cache.
 */
using Lorletor.Utils;
using Lorletor.Utils.Properties;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Lorletor.Utils.XML
{
    public abstract class Settings : ViewModel, ISettings, ICloneable
    {
        readonly Type mType;
        readonly string mTypeName;

        
        protected abstract ISettings xNew();

        [XmlIgnore]
        public ISettings SettingsParent {get; protected set;}
        [XmlIgnore]
        public bool SettingsIsHashCodeObjectRef {get; private set;}
        /// <summary>
        /// Shared by all settings types; every lookup passes a lambda that builds an XmlSerializer
        /// for the requested type.
        /// </summary>
        static CacheCreationTS<Type, XmlSerializer> msSerializerCache = new CacheCreationTS<Type,XmlSerializer>();



        public static
        T
        sLoad<T>(
            string  path)
            where T : class, ISettings
        {
            ISettings settings = sLoad(typeof(T), path) ;
            // Returns null when the loaded object is not a T.
            return settings as T ;
        }
        public static
        ISettings
        sLoad(
            Type    type,
            string  path)
        {
            // A missing file throws FileNotFoundException instead of giving back a default object.
            if (!File.Exists(path))
            {
                throw new FileNotFoundException();
            }
            using (FileStream fs = File.OpenRead(path))
            {
                XmlSerializer s = msSerializerCache.Get(
                    type, 
                    r=>new XmlSerializer(r)) ;

                ISettings settings = null ;
                try
                {
                    settings = (ISettings)s.Deserialize(fs) ;
                }
                catch (Exception e)
                {
                    // Any deserialization error is rethrown as a plain Exception with a message
                    // from resources and the original exception as its inner exception.
                    throw new Exception(
                        string.Format(Resources.UnsupportedXMLFileFormatText, e.Message),
                        e) ;
                }
                // Parents are linked and post-load hooks run before the object is returned.
                settings.PostLoadProcessing() ;
                return settings ;
            }
        }
        public static
        void
        sSave(
            string      path,
            ISettings   settings)
        {
            // GetFullPath gives GetDirectoryName a real directory to return even when path is a
            // bare file name.
            string p = Path.GetDirectoryName(Path.GetFullPath(path)) ;
            if (!Directory.Exists(p))
            {
                Directory.CreateDirectory(p);
            }

            Files.sSafeSaveAction(path, () =>
            {
                using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    // The serializer is chosen by the runtime type, so the fields of the derived
                    // class are written.
                    msSerializerCache
                        .Get(
                            settings.GetType(),
                            r=>new XmlSerializer(r))
                        .Serialize(fs, settings);
                }
            }) ;
        }
        public static
        T?
        sSafeCopy<T>(
            T?  rhs)
            where T : struct
        {
            // A nullable struct is copied by value, and a missing value stays null.
            if (!rhs.HasValue) { return null ; }

            return new Nullable<T>(rhs.Value) ;
        }
        public static
        T
        sSafeCopy<T>(
            T   rhs)
        {
            // Values that do not implement ICloneable come back as the same value or instance,
            // not as a copy.
            if (rhs == null) { return default(T) ; }

            ICloneable cl = rhs as ICloneable ;
            if (cl != null)
            {
                return (T)cl.Clone();
            }
            return rhs ;
        }
        /// <summary>
        /// Each collection copy creates a new empty collection and fills it through CopyFrom; a
        /// null input stays null.
        /// </summary>
        public static
        SettingsList<T>
        sSafeCopy<T>(
            SettingsList<T> rhs)
            where T : class, ISettings
        {
            if (rhs == null) { return null ; }

            SettingsList<T> l = new SettingsList<T>() ;
            l.CopyFrom(rhs) ;
            return l ;
        }
        public static
        SettingsStructList<T>
        sSafeCopy<T>(
            SettingsStructList<T> rhs)
        {
            if (rhs == null) { return null ; }

            SettingsStructList<T> l = new SettingsStructList<T>() ;
            l.CopyFrom(rhs) ;
            return l ;
        }
        public static
        SettingsStructListObservable<T>
        sSafeCopy<T>(
            SettingsStructListObservable<T> rhs)
        {
            if (rhs == null) { return null ; }

            SettingsStructListObservable<T> l = new SettingsStructListObservable<T>() ;
            l.CopyFrom(rhs) ;
            return l ;
        }
        public static
        SettingsListObservable<T>
        sSafeCopy<T>(
            SettingsListObservable<T> rhs)
            where T : class, ISettings
        {
            if (rhs == null) { return null ; }

            SettingsListObservable<T> l = new SettingsListObservable<T>() ;
            l.CopyFrom(rhs) ;
            return l ;
        }
        public static
        SettingsDictionary<T1,T2>
        sSafeCopyDictionary<T1,T2>(
            SettingsDictionary<T1,T2> rhs)
        {
            if (rhs == null) { return null ; }

            SettingsDictionary<T1, T2> d = new SettingsDictionary<T1, T2>() ;
            d.CopyFrom(rhs) ;
            return d ;
        }
        public static
        SettingsDictionaryKey<T1, T2>
        sSafeCopyDictionary<T1, T2>(
            SettingsDictionaryKey<T1, T2> rhs) where T1 : class, ISettings
        {
            if (rhs == null) { return null ; }

            SettingsDictionaryKey<T1, T2> d = new SettingsDictionaryKey<T1, T2>() ;
            d.CopyFrom(rhs) ;
            return d ;
        }
        public static
        SettingsDictionaryValue<T1, T2>
        sSafeCopyDictionary<T1, T2>(
            SettingsDictionaryValue<T1, T2> rhs) where T2 : class, ISettings
        {
            if (rhs == null) { return null ; }

            SettingsDictionaryValue<T1, T2> d = new SettingsDictionaryValue<T1, T2>() ;
            d.CopyFrom(rhs) ;
            return d ;
        }
        public static
        SettingsDictionaryBoth<T1, T2>
        sSafeCopyDictionary<T1, T2>(
            SettingsDictionaryBoth<T1, T2> rhs) where T1 : class, ISettings where T2 : class, ISettings
        {
            if (rhs == null) { return null ; }

            SettingsDictionaryBoth<T1, T2> d = new SettingsDictionaryBoth<T1, T2>() ;
            d.CopyFrom(rhs) ;
            return d ;
        }
        public static
        int
        sSafeHash(
            object  rhs)
        {
            // Null hashes to 0, so callers can mix optional members into a hash.
            if (rhs == null) { return 0 ; }

            return rhs.GetHashCode() ;
        }
        public static
        IEnumerable<ISettings>
        sSafeEnumerate(
            IEnumerable<ISettings>  rhs)
        {
            // Returns an empty array for null so callers can iterate without a check.
            if (rhs == null) { return new ISettings[0] ; }

            return rhs ;
        }
        public static
        void
        sSetObjectRefHashCode(
            IEnumerable<ISettings>  settings,
            bool                    enabled)
        {
            // A null sequence throws, since it is enumerated directly.
            foreach (ISettings s in settings)
            {
                s.SetObjectRefHashCode(enabled) ;
            }
        }
        public static
        byte[]
        sSerializeToBinary(
            ISettings   settings)
        {
            // The bytes are the XmlSerializer's XML output, and sDeserializeFromBinary reads them
            // back.
            using (MemoryStream ms = new MemoryStream())
            {
                msSerializerCache
                    .Get(
                        settings.GetType(),
                        r=>new XmlSerializer(r))
                    .Serialize(ms, settings);
                return ms.ToArray() ;
            }
        }
        public static
        T
        sDeserializeFromBinary<T>(
            byte[]  data)
            where T : class, ISettings
        {
            // An empty array gives null. PostLoadProcessing runs on any object that is read.
            if (data.Length == 0) { return null ; }

            using (MemoryStream ms = new MemoryStream(data))
            {
                ms.Seek(0, SeekOrigin.Begin) ;
                T setting = (T)msSerializerCache
                    .Get(
                        typeof(T),
                        r=>new XmlSerializer(r))
                    .Deserialize(ms);
                setting.PostLoadProcessing() ;
                return setting ;
            }
        }
        public static
        object
        sDeserializeFromBinary(
            byte[]  data,
            Type    type)
        {
            if (data.Length == 0) { return null ; }

            using (MemoryStream ms = new MemoryStream(data))
            {
                ms.Seek(0, SeekOrigin.Begin) ;
                // Only results that are ISettings get post-load processing.
                object o = msSerializerCache
                    .Get(
                        type,
                        r=>new XmlSerializer(r))
                    .Deserialize(ms);
                (o as ISettings)?.PostLoadProcessing() ;
                return o ;
            }
        }



        protected Settings()
        {
            // Hashing starts in reference mode: GetHashCode uses the base hash until
            // SetObjectRefHashCode(false) switches it to the value-based xHashCode.
            SettingsIsHashCodeObjectRef = true ;

            mType           = GetType() ;
            // Cached so that xEquals can compare types by their full names.
            mTypeName       = mType.FullName ;
        }



        /// <summary>
        /// Any object that is not a Settings reaches xCopyFrom as null.
        /// </summary>
        public virtual void CopyFrom(object obj) { xCopyFrom(obj as Settings) ; }
        public virtual object Clone()
        {
            // xNew gives a blank instance of the same kind. After copying, the clone's children
            // are relinked so their parents point into the clone, not the original.
            ISettings newSettings = xNew() ;
            newSettings.CopyFrom(this) ;
            newSettings.BuildParentTree() ;
            return newSettings ;
        }
        public override bool Equals(object obj) => xEquals(obj as Settings) ;
        public override int GetHashCode() => SettingsIsHashCodeObjectRef ? base.GetHashCode() : xHashCode() ;
        public virtual
        IEnumerable<ISettings>
        GetAllSubSettings()
        {
            // Walks depth first, each child before its own descendants, skipping null children.
            // Example: A with children B and C, where B has child D, yields B, D, C; A itself is
            // not included.
            IEnumerable<ISettings> subSettings = xEnumerateSubSettings().Where(r=>r != null);

            foreach (ISettings ws in subSettings)
            {
                yield return ws ;
                foreach (ISettings cs in ws.GetAllSubSettings())
                {
                    yield return cs ;
                }
            }
        }
        /// <summary>
        /// Unlike GetAllSubSettings, this does not recurse and passes null children through.
        /// </summary>
        public virtual
        IEnumerable<ISettings>
        GetDirectSubSettings() => xEnumerateSubSettings();

        public virtual
        void
        PostLoadProcessing()
        {
            // The parent tree is built first so that post-load hooks in this node and below can
            // use SettingsParent and FindParent.
            BuildParentTree() ;
            PostLoadProcessingSelfOnly() ;

            // do this last!
            IEnumerable<ISettings> subSettings = GetAllSubSettings() ;
            // Descendants get only the self-only step, so each node runs xPostLoadProcessing once
            // and the tree is not rebuilt at every level.
            foreach (ISettings setting in subSettings)
            {
                setting.PostLoadProcessingSelfOnly() ;
            }
        }
        public virtual
        void
        PostLoadProcessingSelfOnly()
        {
            xPostLoadProcessing() ;
        }
        public virtual
        void
        SetObjectRefHashCode(
            bool    enabled)
        {
            SettingsIsHashCodeObjectRef = enabled ;
        }

        public virtual
        void
        BuildParentTree() => BuildParentTree(xEnumerateSubSettings().Where(r=>r != null)) ;
        public virtual
        void
        BuildParentTree(
            IEnumerable<ISettings>  children)
        {
            foreach (ISettings child in children)
            {
                BuildParentTree(child);
            }
        }
        public virtual
        void
        BuildParentTree(
            ISettings   child)
        {
            ((Settings)child).SettingsParent = this ;
            // Recursion continues in the child, so one call on the root links the whole tree. A
            // child that is not a Settings throws InvalidCastException in the cast above.
            child.BuildParentTree() ;
        }
        /// <summary>
        /// Only clears the back link; the child stays in whatever collection holds it.
        /// </summary>
        public virtual
        void
        DetachChild(
            ISettings   child)
        {
            ((Settings)child).SettingsParent = null ;
        }

        public
        T
        FindParent<T>()
            where T : class
        {
            // Starts at this node, so it returns this object when it is already a T.
            ISettings  s = this ;
            while (s != null)
            {
                T pp = s as T ;
                if (pp != null)
                {
                    return pp ;
                }
                s = s.SettingsParent ;
            }
            return null ;
        }
        public
        object
        FindParent(
            Type    type)
        {
            ISettings  s = this ;
            while (s != null)
            {
                Type t = s.GetType() ;
                // Requires the exact type, so a derived type does not match, unlike FindParent<T>.
                if (t == type)
                {
                    return s ;
                }
                s = s.SettingsParent ;
            }
            return null ;
        }
        public
        ISettings
        FindTopParent()
        {
            ISettings  s = this ;
            // Returns this node when it has no parent.
            while (s.SettingsParent != null)
            {
                s = s.SettingsParent ;
            }
            return s ;
        }

        public virtual
        void
        Save(
            string  path)
        {
            sSave(path, this) ;
        }
        public virtual
        byte[]
        SerializeToBinary() => sSerializeToBinary(this) ;

        public virtual
        void
        DEBUGPrintDelegateLeaks()
        {
            Console.WriteLine("Printing delegate leaks...") ;
            DEBUGPrintDelegateLeak() ;
            foreach (ISettings s in GetAllSubSettings())
            {
                s.DEBUGPrintDelegateLeak() ;
            }
        }
        public virtual
        void
        ResetAllChangeCounts()
        {
            // Resets this node, then every descendant returned by GetAllSubSettings.
            ResetChangeCount() ;
            foreach (ISettings s in GetAllSubSettings())
            {
                s.ResetChangeCount() ;
            }
        }



        protected virtual void xPostLoadProcessing() { }
        protected virtual void xCopyFrom(Settings obj) { }
        protected virtual bool xEquals(Settings obj)
        {
            if (obj == null) { return xRetNotEqual() ; }

            // Two settings are equal at this level only when they have the same full type name;
            // derived overrides add their own fields.
            return mTypeName == obj.mTypeName ;
        }
        protected virtual int xHashCode()
        {
            // A fixed starting value that derived overrides combine with their own fields, as
            // SettingsAppData does with XOR.
            return 1234567890 ;
        }

        protected virtual IEnumerable<ISettings> xEnumerateSubSettings()
        {
            yield break ;
        }

        protected virtual bool xRetNotEqual() { return false ; }
        protected virtual bool xRetEqual() { return true ; }




        protected override void xRegisterChanges(int changes)
        {
            base.xRegisterChanges(changes) ;
            // Positive change counts are passed to the parent, which passes them on to its own
            // parent. A change anywhere therefore raises the count of every ancestor that is a
            // Settings.
            if (SettingsParent != null)
            {
                if (changes > 0)
                {
                    (SettingsParent as Settings)?.xRegisterChanges(changes) ;
                }
            }
        }
        protected virtual
        void
        xRegisterChildCollection(
            ISettingsCollection collection)
        {
            if (collection != null)
            {
            // Each OnChanged event from the collection counts as one change on this object.
            collection.OnChanged += xChildCollectionChanged ;
            }
        }
        protected virtual
        void
        xUnregisterChildCollection(
            ISettingsCollection collection)
        {
            if (collection != null)
            {
                collection.OnChanged -= xChildCollectionChanged ;
            }
        }
        protected virtual
        void
        xAssignAndRegCollection<T>(
            ref T   memberVar,
            T       newVal)
            where T : ISettingsCollection
        {
            // The old collection is unsubscribed before it is replaced, so its later changes no
            // longer reach this object. Assigning the same instance again unsubscribes and then
            // resubscribes it, which leaves one subscription.
            if (memberVar != null)
            {
                xUnregisterChildCollection(memberVar);
            }
            memberVar = newVal ;
            if (newVal != null)
            {
                xRegisterChildCollection(newVal);
            }
        }


        private void xChildCollectionChanged(object sender, EventArgs eventArgs)
        {
            xRegisterChanges(1) ;
        }




    }
}
