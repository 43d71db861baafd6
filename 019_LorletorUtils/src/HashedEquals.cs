using System;

namespace Lorletor.Utils
{
    /// <summary>
    /// Lets any object take part in hashing and equality through supplied delegates, for example as
    /// a dictionary key.
    /// </summary>
    public class HashedEquals
    {
        public object Item { get; }
        public Func<int> OnHashCode { get; }
        public Func<object, bool> OnEquals { get; }

        public HashedEquals(object item, Func<int> onHashCode, Func<object, bool> onEquals)
        {
            Item = item;
            OnHashCode = onHashCode;
            OnEquals = onEquals;
        }

        public override int GetHashCode()
        {
            return OnHashCode();
        }

        public override bool Equals(object obj)
        {
            // Another HashedEquals is unwrapped to its Item before OnEquals sees it. Any other
            // argument, including null, is passed as it is.
            return OnEquals((obj as HashedEquals)?.Item ?? obj);
        }

        public override string ToString()
        {
            return GetHashCode() + " :: " + Item;
        }
    }
}
