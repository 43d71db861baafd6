namespace Lorletor.Utils.XML
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// A special dictionary that has a TKey of ISettings to save on XML size space.
    /// <see cref="SettingsDictionary{TKey, TValue}"/>
    /// </summary>
    /// <typeparam name="TKey">Has to be defined as a class that implements ISettings</typeparam>
    /// <typeparam name="TValue">The actual value</typeparam>
    public class SettingsDictionaryKey<TKey, TValue> : XDictionary<TKey, TValue>, ISettingsCollection
        where TKey : class, ISettings
    {
        /// <summary>
        /// Creates a new Collection
        /// </summary>
        public SettingsDictionaryKey()
            : base()
        {
        }

        /// <summary>
        /// Creates a new Collection of designed capacity
        /// </summary>
        public SettingsDictionaryKey(int capacity)
            : base(capacity)
        {
        }

        #region Lorletor.Utils.SettingsCollection Members

        /// <summary>
        /// Inherited from ISettings.
        /// Copies all values in a copy constructor style from an object.
        /// The object MUST BE of the same type.
        /// </summary>
        public void CopyFrom(object obj)
        {
            // The is-check guards the cast, so a null or foreign argument throws
            // InvalidCastException before Clear touches this collection.
            SettingsDictionaryKey<TKey, TValue> sd = obj as SettingsDictionaryKey<TKey, TValue>;
            if (!(obj is SettingsDictionaryKey<TKey, TValue>))
                throw new InvalidCastException();

            Clear();
            // Each key is copied through sSafeCopy, so the clone owns its own key objects; keys
            // whose equality is by reference will then not match lookups made with the source's
            // keys.
            foreach (KeyValuePair<TKey, TValue> kvp in sd)
                this[Settings.sSafeCopy<TKey>(kvp.Key)] = kvp.Value;
        }

        /// <summary>
        /// Inherited from ISettings.
        /// Clones the object
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            SettingsDictionaryKey<TKey, TValue> c = New() as SettingsDictionaryKey<TKey, TValue>;
            c.CopyFrom(this);
            return c;
        }

        /// <summary>
        /// Creates a new empty instance of this object
        /// </summary>
        public object New()
        {
            // Needs a public parameterless constructor on the runtime type, otherwise this throws.
            return GetType().GetConstructor(Type.EmptyTypes).Invoke(null);
        }

        /// <summary>
        /// Whether this collection has the same element keys, and elements as the other collection.
        /// </summary>
        public bool AllEquals(ISettingsCollection obj)
        {
            SettingsDictionaryKey<TKey, TValue> d = obj as SettingsDictionaryKey<TKey, TValue>;
            if (d == null)
                return false;
            // Requires the exact same closed generic type; other collection types are never equal.
            return Collections.AllEquals<TKey, TValue>(this, d);
        }

        /// <summary>
        /// Retrieves the hashcode of the collection
        /// </summary>
        public int GetAllHashCodes()
        {
            return Collections.GetHashCode<TKey, TValue>(this);
        }

        public IEnumerable<ISettings> GetSubSettings()
        {
            // Keys are the nested settings here; values are not enumerated.
            return Keys;
        }
        #endregion

        /// <summary>
        /// Retrieves or sets a value by key.
        /// </summary>
        public new TValue this[TKey key]
        {
            get
            {
                return base[key];
            }
            set
            {
                base[key] = value;
                // Fires on every assignment, including one that stores an equal value.
                xNotifyChange();
            }
        }
        /// <summary>
        /// Adds a new key and value pair.
        /// </summary>
        public new void Add(TKey key, TValue value)
        {
            base.Add(key, value);
            xNotifyChange();
        }
        /// <summary>
        /// Removes all entries
        /// </summary>
        public new void Clear()
        {
            int c = Count;
            base.Clear();

            if (c > 0)
                xNotifyChange();
        }
        /// <summary>
        /// Removes a key and value pair by key given
        /// </summary>
        public new void Remove(TKey key)
        {
            int c = Count;
            base.Remove(key);

            // No event when the key was absent, since the count stays unchanged.
            if (c > Count)
                xNotifyChange();
        }

        /// <summary>
        /// Fired when the collection is changed.
        /// </summary>
        public event EventHandler OnChanged;
        private void xNotifyChange()
        {
            if (OnChanged != null)
                OnChanged(this, EventArgs.Empty);
        }
    }
}
