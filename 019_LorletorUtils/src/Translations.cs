/*
 * Keeps a process-wide ordered list of text substitutions and applies them to strings. Add and
 * Remove rebuild the array under locks and swap it in whole, so Format reads one snapshot without
 * locking.
 */
using Lorletor.Utils.XML;
using System.Collections.Generic;
using System.Linq;

namespace Lorletor.Utils
{
    public class Translation
    {
        public string From { get; }
        public string To { get; }

        public Translation(string from, string to)
        {
            From = from;
            To = to;
        }
    }

    public static class Translations
    {
        /// <summary>
        /// Replaced rather than changed in place; Add first drops the same instance, so an existing
        /// entry moves to the end instead of appearing twice.
        /// </summary>
        private static ThreadValue<Translation[]> mTrans = new ThreadValue<Translation[]>(new Translation[0]);

        public static void Add(Translation trans)
        {
            if (trans == null)
                return;
            lock (trans)
            {
                lock (mTrans)
                {
                    List<Translation> l = mTrans.Value.ToList();
                    l.RemoveByRef(trans);
                    l.Add(trans);
                    mTrans.Value = l.ToArray();
                }
            }
        }

        public static void Remove(Translation trans)
        {
            if (trans == null)
                return;
            lock (trans)
            {
                lock (mTrans)
                {
                    List<Translation> l = mTrans.Value.ToList();
                    if (l.RemoveByRef(trans))
                    {
                        mTrans.Value = l.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Rules run in insertion order on the output of earlier ones: "a"→"b" then "b"→"c" turns
        /// "a" into "c".
        /// </summary>
        public static string Format(string original)
        {
            foreach (Translation t in mTrans.Value)
            {
                original = original.ReplaceI(t.From, t.To);
            }
            return original;
        }
    }
}
