/*
 * Keeps items for a limited time, measured against timestamps the caller supplies. Every Add or
 * Exists first drops entries created more than ExpireMS before the given time, then adds the item
 * or searches for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorletor.Utils
{
    public class CacheTimed<T>
    {
        public int ExpireMS
        {
            get { return mExpireMS; }
            set { mExpireMS = value; }
        }

        public CacheTimed(int expireMS)
        {
            this.mExpireMS = expireMS;
        }

        /// <summary>
        /// Duplicates are not checked, so the same item can be stored twice.
        /// </summary>
        public void Add(DateTime now, T item)
        {
            this.xClearOld(now);
            this.mEntries.Add(new Entry(now, item));
        }

        /// <summary>
        /// Items are compared with Equals. With autoAdd set, a missing item is stored at time now,
        /// so a second call within the window returns true.
        /// </summary>
        public bool Exists(DateTime now, T item, bool autoAdd)
        {
            this.xClearOld(now);
            foreach (Entry _entry in this.mEntries)
            {
                T _o = _entry.Content;
                if (_o.Equals(item))
                {
                    return true;
                }
            }
            if(autoAdd)
                this.mEntries.Add(new Entry(now, item));
            return false;
        }

        private void xClearOld(DateTime now)
        {
            // Example: with ExpireMS 1000, an entry made at t=0 survives a check at t=1000 and is
            // dropped at t=1001.
            DateTime _createdMin = now.AddMilliseconds((double)(-1 * this.mExpireMS));
            // Iterating over a copy lets entries be removed from the list during the loop.
            foreach (Entry _entry in this.mEntries.ToArray())
            {
                if (_entry.Created < _createdMin)
                    this.mEntries.Remove(_entry);
            }
        }

        protected class Entry
        {
            public Entry(DateTime now, T content)
            {
                this.Created = now;
                this.Content = content;
            }
            public readonly DateTime Created;
            public readonly T Content;
        }

        private int mExpireMS;
        private List<Entry> mEntries = new List<Entry>();
    }
}
