namespace Lorletor.Utils.XML
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a container of ISettings values - this collection is copyable
    /// and clonable for the purpose of saving/loading configuration settings.
    /// </summary>
    /// <remarks>
    /// Items MUST be initialized from the copy constructor and clone constructors.
    /// You should use the SettingsDictionaryKey or SettingsDictionaryValue if
    /// either your key or value class implements ISettings, so that the keys or values
    /// are deep-copied when the collection is copied.
    /// </remarks>
    /// <typeparam name="TKey">The key type</typeparam>
    /// <typeparam name="TValue">The value type</typeparam>
    public class SettingsDictionary<TKey, TValue> : XDictionary<TKey, TValue>, ISettingsCollection
    {
        /// <summary>
        /// Creates a new Collection
        /// </summary>
        public SettingsDictionary()
            : base()
        {
        }

        /// <summary>
        /// Creates a new Collection of designed capacity
        /// </summary>
        public SettingsDictionary(int capacity)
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
            // The as-cast result is used only after the is-check below confirms the exact generic
            // type, so a null or mismatched argument throws rather than silently clearing this
            // collection.
            SettingsDictionary<TKey, TValue> sd = obj as SettingsDictionary<TKey, TValue>;
            if (!(obj is SettingsDictionary<TKey, TValue>))
                throw new InvalidCastException();

            // Clear runs before copying so no stale entries survive, and it raises OnChanged only
            // if entries were present; each assignment below raises it again, once per entry.
            Clear();
            // Keys and values are copied by reference here; use SettingsDictionaryKey,
            // SettingsDictionaryValue or SettingsDictionaryBoth when they implement ISettings and
            // need deep copies.
            foreach (KeyValuePair<TKey, TValue> kvp in sd)
                this[kvp.Key] = kvp.Value;
        }

        /// <summary>
        /// Inherited from ISettings.
        /// Clones the object
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // New builds the runtime type, so cloning a subclass yields that subclass, which must
            // then still be castable to this dictionary type.
            SettingsDictionary<TKey, TValue> c = New() as SettingsDictionary<TKey, TValue>;
            c.CopyFrom(this);
            return c;
        }

        /// <summary>
        /// Creates a new empty instance of this object
        /// </summary>
        public object New()
        {
            // Requires a public parameterless constructor on the runtime type; a subclass without
            // one makes GetConstructor return null and this call throws.
            return GetType().GetConstructor(Type.EmptyTypes).Invoke(null);
        }

        /// <summary>
        /// Whether this collection has the same element keys, and elements as the other collection.
        /// </summary>
        public bool AllEquals(ISettingsCollection obj)
        {
            SettingsDictionary<TKey, TValue> d = obj as SettingsDictionary<TKey, TValue>;
            if (d == null)
                return false;
            // Only the same closed generic type compares equal; another ISettingsCollection with
            // matching contents still returns false.
            return Collections.AllEquals<TKey, TValue>(this, d);
        }

        /// <summary>
        /// Retrieves the hashcode of the collection
        /// </summary>
        public int GetAllHashCodes()
        {
            return Collections.GetHashCode<TKey, TValue>(this);
        }

        /// <summary>
        /// Plain keys and values are not treated as nested settings, so nothing is enumerated.
        /// </summary>
        public IEnumerable<ISettings> GetSubSettings()
        {
            yield break;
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
                // Raised on every set, even when the new value equals the stored one.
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

            // Comparing counts means removing a missing key raises no change event.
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
