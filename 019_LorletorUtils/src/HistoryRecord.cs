/*
 * Keeps a back-and-forward navigation list, with mCurrentIndex pointing at the current entry, or
 * -1 while the list is empty.
 */
using System;
using System.Collections.Generic;

namespace Lorletor.Utils
{
    public class HistoryRecord<TItem> where TItem : class
    {
        private readonly List<TItem> mHistory = new List<TItem>();
        private int mCurrentIndex = -1;

        public int Count { get { return mHistory.Count; } }

        public bool MoveBack(out TItem item)
        {
            // Moving back never goes before the first entry, so with one entry MoveBack returns
            // false.
            if (mCurrentIndex > 0)
            {
                mCurrentIndex--;
                item = mHistory[mCurrentIndex];
                return true;
            }
            item = null;
            return false;
        }

        public bool MoveForward(out TItem item)
        {
            if (mCurrentIndex + 1 < mHistory.Count)
            {
                mCurrentIndex++;
                item = mHistory[mCurrentIndex];
                return true;
            }
            item = null;
            return false;
        }

        public void New(TItem item)
        {
            // Adding an entry discards everything after the current one. With A, B, C at C, moving
            // back to B and adding D leaves A, B, D with D current.
            if (mCurrentIndex + 1 < mHistory.Count)
                mHistory.RemoveRange(mCurrentIndex + 1, mHistory.Count - mCurrentIndex - 1);
            mHistory.Add(item);
            mCurrentIndex = mHistory.Count - 1;
        }
    }
}
