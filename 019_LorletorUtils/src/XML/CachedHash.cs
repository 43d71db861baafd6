/*
 * Wraps a value and computes its hash once, at construction, so GetHashCode returns that stored
 * number without rehashing.
 */
namespace Lorletor.Utils.XML
{
    public class CachedHash<T>
    {
        public T Value { get; private set; }

        private int mHashCode = 0;

        public CachedHash(T value)
        {
            Value = value;
            mHashCode = value.GetHashCode();
        }

        public override int GetHashCode()
        {
            return mHashCode;
        }
    }
}
