/*
 * Tries to take a Monitor lock without waiting and releases it on Dispose only if it was taken, so
 * callers check IsLocked inside a using block.
 */
using System.Threading;

namespace Lorletor.Utils.Threads
{
    public class TryLock : System.IDisposable
    {
        public object LockedObject { get; }
        public bool IsLocked { get; private set; }
        public static TryLock sLock(object item)
        {
            return new TryLock(item, Monitor.TryEnter(item));
        }
        public TryLock(object lockedObject, bool isLocked)
        {
            LockedObject = lockedObject;
            IsLocked = isLocked;
        }
        public void Dispose()
        {
            if (IsLocked)
            {
                Monitor.Exit(LockedObject);
                // Clearing the flag makes a second Dispose do nothing.
                IsLocked = false;
            }
        }
    }

}
