using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Lorletor.Utils.XML
{
    /// <summary>
    /// A list of settings values that is copyable and clonable for saving/loading configuration,
    /// and raises OnChanged whenever it is changed through its own members. Like the
    /// SettingsDictionary classes, the List members it changes are hidden with "new", so changes
    /// made through a List or IList reference raise nothing.
    /// </summary>
    public abstract class SettingsListBase<T> : List<T>, ISettingsCollection
    {
        protected SettingsListBase() : base() { }
        protected SettingsListBase(int capacity) : base(capacity) { }
        protected SettingsListBase(IEnumerable<T> items) : base(items ?? new T[0]) { }

        /// <summary>
        /// Fired when the collection is changed.
        /// </summary>
        public event EventHandler OnChanged;

        /// <summary>
        /// Copies every item of another list of such items, replacing the current items.
        /// </summary>
        public void CopyFrom(object obj)
        {
            // A null or mismatched argument throws before anything is cleared.
            var other = obj as SettingsListBase<T>;
            if (other == null)
                throw new InvalidCastException();

            var src = other.ToArray();
            base.Clear();
            foreach (var item in src)
                base.Add(xCopyItem(item));
            xNotifyChange();
        }

        public object Clone()
        {
            var c = (SettingsListBase<T>)New();
            c.CopyFrom(this);
            return c;
        }

        /// <summary>
        /// Creates a new empty instance of the runtime type.
        /// </summary>
        public object New()
        {
            return GetType().GetConstructor(Type.EmptyTypes).Invoke(null);
        }

        /// <summary>
        /// Whether the other collection is a list of such items holding equal items in the same order.
        /// </summary>
        public bool AllEquals(ISettingsCollection obj)
        {
            var other = obj as SettingsListBase<T>;
            if (other == null)
                return false;
            return Collections.AllEquals<T>(this, other);
        }

        public int GetAllHashCodes()
        {
            return Collections.GetHashCode<T>(this);
        }

        public virtual IEnumerable<ISettings> GetSubSettings()
        {
            return this.OfType<ISettings>();
        }

        /// <summary>
        /// Removes the first entry that is this very object (not just an equal one).
        /// </summary>
        public bool RemoveByRef(T item)
        {
            int idx = IndexOfByRef(item);
            if (idx < 0)
                return false;
            RemoveAt(idx);
            return true;
        }

        public int IndexOfByRef(T item)
        {
            return ListEx.IndexOfByRef<T>(this, item);
        }

        public new T this[int index]
        {
            get { return base[index]; }
            set
            {
                base[index] = value;
                xNotifyChange();
            }
        }

        public new void Add(T item)
        {
            base.Add(item);
            xNotifyChange();
        }

        public new void AddRange(IEnumerable<T> items)
        {
            int c = Count;
            base.AddRange(items);
            if (Count != c)
                xNotifyChange();
        }

        public new void Insert(int index, T item)
        {
            base.Insert(index, item);
            xNotifyChange();
        }

        public new void InsertRange(int index, IEnumerable<T> items)
        {
            int c = Count;
            base.InsertRange(index, items);
            if (Count != c)
                xNotifyChange();
        }

        public new bool Remove(T item)
        {
            bool removed = base.Remove(item);
            if (removed)
                xNotifyChange();
            return removed;
        }

        public new void RemoveAt(int index)
        {
            base.RemoveAt(index);
            xNotifyChange();
        }

        public new int RemoveAll(Predicate<T> match)
        {
            int n = base.RemoveAll(match);
            if (n > 0)
                xNotifyChange();
            return n;
        }

        public new void RemoveRange(int index, int count)
        {
            base.RemoveRange(index, count);
            if (count > 0)
                xNotifyChange();
        }

        public new void Clear()
        {
            int c = Count;
            base.Clear();
            if (c > 0)
                xNotifyChange();
        }

        public new void Sort()
        {
            base.Sort();
            xNotifyChange();
        }

        public new void Sort(Comparison<T> comparison)
        {
            base.Sort(comparison);
            xNotifyChange();
        }

        public new void Sort(IComparer<T> comparer)
        {
            base.Sort(comparer);
            xNotifyChange();
        }

        public new void Reverse()
        {
            base.Reverse();
            xNotifyChange();
        }

        protected abstract T xCopyItem(T item);

        protected void xNotifyChange()
        {
            OnChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A list of ISettings items; copies deep-copy each item.
    /// </summary>
    public class SettingsList<T> : SettingsListBase<T> where T : class, ISettings
    {
        public SettingsList() : base() { }
        public SettingsList(int capacity) : base(capacity) { }
        public SettingsList(IEnumerable<T> items) : base(items) { }

        protected override T xCopyItem(T item)
        {
            return Settings.sSafeCopy(item);
        }
    }

    /// <summary>
    /// A list of plain values (numbers, strings, structs); copies take the values as they are, or
    /// a clone of those that are ICloneable.
    /// </summary>
    public class SettingsStructList<T> : SettingsListBase<T>
    {
        public SettingsStructList() : base() { }
        public SettingsStructList(int capacity) : base(capacity) { }
        public SettingsStructList(IEnumerable<T> items) : base(items) { }

        protected override T xCopyItem(T item)
        {
            return item is ICloneable ? Settings.sSafeCopy(item) : item;
        }

        public override IEnumerable<ISettings> GetSubSettings()
        {
            yield break;
        }
    }

    /// <summary>
    /// Observable variant of SettingsListBase for lists bound to views: every change raises both
    /// CollectionChanged and OnChanged.
    /// </summary>
    public abstract class SettingsObservableBase<T> : ObservableCollection<T>, ISettingsCollection
    {
        protected SettingsObservableBase() : base() { }
        protected SettingsObservableBase(IEnumerable<T> items) : base(items ?? new T[0]) { }

        /// <summary>
        /// Fired when the collection is changed.
        /// </summary>
        public event EventHandler OnChanged;

        public void CopyFrom(object obj)
        {
            // A null or mismatched argument throws before anything is cleared.
            var other = obj as SettingsObservableBase<T>;
            if (other == null)
                throw new InvalidCastException();

            var src = other.ToArray();
            Clear();
            foreach (var item in src)
                Add(xCopyItem(item));
        }

        public object Clone()
        {
            var c = (SettingsObservableBase<T>)New();
            c.CopyFrom(this);
            return c;
        }

        public object New()
        {
            return GetType().GetConstructor(Type.EmptyTypes).Invoke(null);
        }

        public bool AllEquals(ISettingsCollection obj)
        {
            var other = obj as SettingsObservableBase<T>;
            if (other == null)
                return false;
            return Collections.AllEquals<T>(this, other);
        }

        public int GetAllHashCodes()
        {
            return Collections.GetHashCode<T>(this);
        }

        public virtual IEnumerable<ISettings> GetSubSettings()
        {
            return this.OfType<ISettings>();
        }

        public bool RemoveByRef(T item)
        {
            return ListEx.RemoveByRef<T>(this, item);
        }

        public int IndexOfByRef(T item)
        {
            return ListEx.IndexOfByRef<T>(this, item);
        }

        protected abstract T xCopyItem(T item);

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            OnChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class SettingsListObservable<T> : SettingsObservableBase<T> where T : class, ISettings
    {
        public SettingsListObservable() : base() { }
        public SettingsListObservable(IEnumerable<T> items) : base(items) { }

        protected override T xCopyItem(T item)
        {
            return Settings.sSafeCopy(item);
        }
    }

    public class SettingsStructListObservable<T> : SettingsObservableBase<T>
    {
        public SettingsStructListObservable() : base() { }
        public SettingsStructListObservable(IEnumerable<T> items) : base(items) { }

        protected override T xCopyItem(T item)
        {
            return item is ICloneable ? Settings.sSafeCopy(item) : item;
        }

        public override IEnumerable<ISettings> GetSubSettings()
        {
            yield break;
        }
    }

    /// <summary>
    /// Value comparison and hashing of lists and dictionaries, item by item.
    /// </summary>
    public static class Collections
    {
        /// <summary>
        /// Two nulls are equal; otherwise the same count of items, equal (object.Equals) in the
        /// same order.
        /// </summary>
        public static bool AllEquals<T>(this IEnumerable<T> lhs, IEnumerable<T> rhs)
        {
            if (ReferenceEquals(lhs, rhs))
                return true;
            if (lhs == null || rhs == null)
                return false;
            return lhs.SequenceEqual(rhs, EqualityComparer<T>.Default);
        }

        /// <summary>
        /// Two nulls are equal; otherwise the same count of entries, and for every entry an equal key
        /// in the other dictionary holding an equal value.
        /// </summary>
        public static bool AllEquals<TKey, TValue>(this IDictionary<TKey, TValue> lhs, IDictionary<TKey, TValue> rhs)
        {
            if (ReferenceEquals(lhs, rhs))
                return true;
            if (lhs == null || rhs == null || lhs.Count != rhs.Count)
                return false;

            foreach (var kvp in lhs)
            {
                TValue value;
                if (!rhs.TryGetValue(kvp.Key, out value))
                {
                    // Keys hashed by object reference (copied settings) are not found by lookup, so
                    // fall back to an equal key.
                    var match = rhs.Where(r => Equals(r.Key, kvp.Key)).ToArray();
                    if (match.Length == 0)
                        return false;
                    value = match[0].Value;
                }
                if (!Equals(kvp.Value, value))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Null gives 0; the item hashes are combined in order.
        /// </summary>
        public static int GetHashCode<T>(IEnumerable<T> items)
        {
            if (items == null)
                return 0;
            unchecked
            {
                int hash = 17;
                foreach (var item in items)
                    hash = hash * 31 + (item == null ? 0 : item.GetHashCode());
                return hash;
            }
        }

        /// <summary>
        /// Null gives 0; the entry hashes are combined regardless of order.
        /// </summary>
        public static int GetHashCode<TKey, TValue>(IDictionary<TKey, TValue> items)
        {
            if (items == null)
                return 0;
            int hash = 17;
            foreach (var kvp in items)
                hash ^= (kvp.Key == null ? 0 : kvp.Key.GetHashCode()) * 31 + (kvp.Value == null ? 0 : kvp.Value.GetHashCode());
            return hash;
        }
    }

    /// <summary>
    /// Helpers over settings collections.
    /// </summary>
    public static class SettingsCollection
    {
        public static bool sAllEquals<T>(IEnumerable<T> lhs, IEnumerable<T> rhs)
        {
            return Collections.AllEquals(lhs, rhs);
        }

        /// <summary>
        /// Deep copies of every item, in order.
        /// </summary>
        public static IEnumerable<T> sCopyRange<T>(IEnumerable<T> items) where T : class, ISettings
        {
            if (items == null)
                yield break;
            foreach (var item in items)
                yield return Settings.sSafeCopy(item);
        }
    }
}
