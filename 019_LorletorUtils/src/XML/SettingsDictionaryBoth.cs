namespace Lorletor.Utils.XML
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// A special dictionary that has both TValue and TKey of ISettings to save on XML size space.
    /// <see cref="SettingsDictionary{TKey, TValue}"/>
    /// </summary>
    /// <typeparam name="TValue">Has to be defined as a class that implements ISettings</typeparam>
    /// <typeparam name="TKey">Has to be defined as a class that implements ISettings</typeparam>
    public sealed class SettingsDictionaryBoth<TKey, TValue> : XDictionary<TKey, TValue>, ISettingsCollection
        where TKey : class, ISettings
        where TValue : class, ISettings
    {
        /// <summary>
        /// Creates a new Collection
        /// </summary>
        public SettingsDictionaryBoth()
            : base()
        {
        }

        /// <summary>
        /// Creates a new Collection of designed capacity
        /// </summary>
        public SettingsDictionaryBoth(int capacity)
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
            // The type check comes before Clear so a wrong argument throws without losing current
            // entries.
            SettingsDictionaryBoth<TKey, TValue> sd = obj as SettingsDictionaryBoth<TKey, TValue>;
            if (!(obj is SettingsDictionaryBoth<TKey, TValue>))
                throw new InvalidCastException();

            Clear();
            // Both key and value are copied through sSafeCopy, making the clone fully independent
            // of the source's objects.
            foreach (KeyValuePair<TKey, TValue> kvp in sd)
                this[Settings.sSafeCopy<TKey>(kvp.Key)] = Settings.sSafeCopy<TValue>(kvp.Value);
        }

        /// <summary>
        /// Inherited from ISettings.
        /// Clones the object
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            SettingsDictionaryBoth<TKey, TValue> c = New() as SettingsDictionaryBoth<TKey, TValue>;
            c.CopyFrom(this);
            return c;
        }

        /// <summary>
        /// Creates a new empty instance of this object
        /// </summary>
        public object New()
        {
            // The class is sealed, so this always constructs SettingsDictionaryBoth through its
            // parameterless constructor.
            return GetType().GetConstructor(Type.EmptyTypes).Invoke(null);
        }

        /// <summary>
        /// Whether this collection has the same element keys, and elements as the other collection.
        /// </summary>
        public bool AllEquals(ISettingsCollection obj)
        {
            SettingsDictionaryBoth<TKey, TValue> d = obj as SettingsDictionaryBoth<TKey, TValue>;
            if (d == null)
                return false;
            // Returns false for any collection that is not this exact closed generic type.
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
            // Yields each key followed by its value, so a dictionary of 3 entries yields 6 items
            // in pair order.
            foreach (var kvp in this)
            {
                yield return kvp.Key;
                yield return kvp.Value;
            }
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
                // Fires on every set regardless of whether the value changed.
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

            // Removing an absent key leaves the count unchanged and raises nothing.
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
