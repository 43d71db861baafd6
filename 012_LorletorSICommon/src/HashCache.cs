using System;

namespace Lorletor.SI.Common
{
    /// <summary>
    /// Key for a sorted image cache (UCFloorView): wraps an object and orders it by the object's
    /// hash code, so the same device or panel instance finds its cached image again.
    /// </summary>
    public class HashCache<T> : IComparable<HashCache<T>>
    {
        private readonly int mHash;

        public HashCache(T value)
        {
            mHash = value == null ? 0 : value.GetHashCode();
        }

        public int CompareTo(HashCache<T> other)
        {
            return mHash.CompareTo(other.mHash);
        }
    }
}
