using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;

namespace Lorletor.Utils
{
    /// <summary>
    /// Facilitates safe Caching and evaluation of create functionality.
    /// </summary>
    /// <typeparam name="TSource">Key used to look up cached items.</typeparam>
    /// <typeparam name="TValue">Type of cached items.</typeparam>
    public class CacheCreation<TSource, TValue>
    {
        /// <summary>
        /// Unsynchronised; use CacheCreationTS when threads share the cache.
        /// </summary>
        private Dictionary<TSource, TValue> mContents = new Dictionary<TSource, TValue>();

        public IEnumerable<TSource> Sources { get { return mContents.Keys; } }

        public IEnumerable<TValue> Values { get { return mContents.Values; } }

        /// <summary>
        /// createFunc runs only on a miss, and its result, including null, is cached for that key.
        /// </summary>
        public TValue Get(TSource source, Func<TSource, TValue> createFunc)
        {
            TValue val;
            if (mContents.TryGetValue(source, out val))
                return val;
            mContents[source] = val = createFunc.Invoke(source);
            return val;
        }

        public bool Remove(TSource source)
        {
            return mContents.Remove(source);
        }

        public void Clear()
        {
            mContents.Clear();
        }
    }

    /// <summary>
    /// Facilitates safe Caching and evaluation of create functionality.
    /// Thread Safe.
    /// </summary>
    /// <typeparam name="TSource">Key used to look up cached items.</typeparam>
    /// <typeparam name="TValue">Type of cached items.</typeparam>
    public class CacheCreationTS<TSource, TValue> : IThreadSafe
    {

        private ConcurrentDictionary<TSource, TValue> mContents = new ConcurrentDictionary<TSource,TValue>();

        public IEnumerable<TSource> Sources { get { return mContents.Keys; } }

        public IEnumerable<TValue> Values { get { return mContents.Values; } }

        /// <summary>
        /// Under contention createFunc may run more than once for a key, but only one result is
        /// stored and returned to all callers.
        /// </summary>
        public TValue Get(TSource source, Func<TSource, TValue> createFunc)
        {
            return mContents.GetOrAdd(source, createFunc);
        }

        public bool Remove(TSource source)
        {
            TValue val;
            return mContents.TryRemove(source, out val);
        }

        public void Clear()
        {
            mContents.Clear();
        }
    }

    /// <summary>
    /// Stores cached DbCommands keyed by string. (Not thread safe)
    /// </summary>
    public class CommandCache : CacheCreation<string, IDbCommand>, IDisposable
    {

        /// <summary>
        /// Disposes every cached command before clearing, so the cache must own the commands it
        /// holds.
        /// </summary>
        public void Dispose()
        {
            foreach (var v in Values)
                v.Dispose();
            Clear();
        }
    }
}
