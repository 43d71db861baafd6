using System.Threading;

namespace Lorletor.Utils
{
    /// <summary>
    /// Marks a class whose public members may be used from several threads at once.
    /// </summary>
    public interface IThreadSafe
    {
    }

    /// <summary>
    /// A value read and written under a lock, so every thread sees a whole value.
    /// </summary>
    public class ThreadValue<T> : IThreadSafe
    {
        private readonly object mLock = new object();
        private T mValue;

        public ThreadValue()
        {
            mValue = default(T);
        }

        public ThreadValue(T value)
        {
            mValue = value;
        }

        public T Value
        {
            get { lock (mLock) { return mValue; } }
            set { lock (mLock) { mValue = value; } }
        }
    }

    /// <summary>
    /// A bool shared between threads.
    /// </summary>
    public class ThreadBool : IThreadSafe
    {
        private int mValue;

        public ThreadBool() : this(false) { }

        public ThreadBool(bool value)
        {
            mValue = value ? 1 : 0;
        }

        public bool Value
        {
            get { return Volatile.Read(ref mValue) != 0; }
            set { Interlocked.Exchange(ref mValue, value ? 1 : 0); }
        }
    }

    /// <summary>
    /// An int shared between threads, with atomic increment and decrement.
    /// </summary>
    public class ThreadInt : IThreadSafe
    {
        private int mValue;

        public ThreadInt() : this(0) { }

        public ThreadInt(int value)
        {
            mValue = value;
        }

        public int Value
        {
            get { return Volatile.Read(ref mValue); }
            set { Interlocked.Exchange(ref mValue, value); }
        }

        /// <summary>
        /// Adds one and returns the new value.
        /// </summary>
        public int Increment()
        {
            return Interlocked.Increment(ref mValue);
        }

        /// <summary>
        /// Takes one away and returns the new value.
        /// </summary>
        public int Decrement()
        {
            return Interlocked.Decrement(ref mValue);
        }
    }
}
