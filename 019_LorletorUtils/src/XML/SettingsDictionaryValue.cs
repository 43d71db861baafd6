namespace Lorletor.Utils.XML
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// A special dictionary that has a TValue of ISettings to save on XML size space.
    /// <see cref="SettingsDictionary{TKey, TValue}"/>
    /// </summary>
    /// <typeparam name="TValue">Has to be defined as a class that implements ISettings</typeparam>
    /// <typeparam name="TKey">The key type</typeparam>
    public class SettingsDictionaryValue<TKey, TValue> : XDictionary<TKey, TValue>, ISettingsCollection
        where TValue : class, ISettings
    {
        /// <summary>
        /// Creates a new Collection
        /// </summary>
        public SettingsDictionaryValue()
            : base()
        {
        }

        /// <summary>
        /// Creates a new Collection of designed capacity
        /// </summary>
        public SettingsDictionaryValue(int capacity)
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
            // Type check precedes Clear, so a mismatched argument leaves this collection
            // untouched.
            SettingsDictionaryValue<TKey, TValue> sd = obj as SettingsDictionaryValue<TKey, TValue>;
            if (!(obj is SettingsDictionaryValue<TKey, TValue>))
                throw new InvalidCastException();

            Clear();
            // Values are copied through sSafeCopy so editing the clone's values leaves the source
            // unaffected; keys are shared.
            foreach (KeyValuePair<TKey, TValue> kvp in sd)
                this[kvp.Key] = Settings.sSafeCopy<TValue>(kvp.Value);
        }

        /// <summary>
        /// Inherited from ISettings.
        /// Clones the object
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            SettingsDictionaryValue<TKey, TValue> c = New() as SettingsDictionaryValue<TKey, TValue>;
            c.CopyFrom(this);
            return c;
        }

        /// <summary>
        /// Creates a new empty instance of this object
        /// </summary>
        public object New()
        {
            // Fails at runtime if the actual type lacks a public parameterless constructor.
            return GetType().GetConstructor(Type.EmptyTypes).Invoke(null);
        }

        /// <summary>
        /// Whether this collection has the same element keys, and elements as the other collection.
        /// </summary>
        public bool AllEquals(ISettingsCollection obj)
        {
            SettingsDictionaryValue<TKey, TValue> d = obj as SettingsDictionaryValue<TKey, TValue>;
            if (d == null)
                return false;
            // A different closed generic type always compares unequal.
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
            // Values are the nested settings; keys are not enumerated.
            return Values;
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
                // Raised unconditionally on set, even for an unchanged value.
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

            // Count comparison suppresses the event when nothing was removed.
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
