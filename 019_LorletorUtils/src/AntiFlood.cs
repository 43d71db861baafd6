/*
 * Counts events in per-second buckets and reports a flood once the number seen within the last
 * MonitorPeriodMS reaches TriggerCount. AddOccurence only adds to a bucket and to the running
 * total. Expired buckets are pruned only in Evaluate, so CurrentCount can still include expired
 * events until Evaluate runs.
 */
using Lorletor.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorletor.Utils
{
    public class AntiFlood
    {
        public int MonitorPeriodMS { get; set; }
        public int TriggerCount  { get; set; }
        public int CurrentCount { get { return mCount; } }

        public class Occurence
        {
            public DateTime Time { get; }
            public int Count { get; set; }

            public Occurence(DateTime time, int count)
            {
                Time = time;
                Count = count;
            }
        }

        private readonly Dictionary<DateTime, Occurence> mOccurences = new Dictionary<DateTime, Occurence>();
        private int mCount = 0;

        public AntiFlood()
        {
            MonitorPeriodMS = 1000 * 10;
            TriggerCount = 20;
        }
        
        public AntiFlood(int monitorPeriodMs, int triggerCount)
        {
            MonitorPeriodMS = monitorPeriodMs;
            TriggerCount = triggerCount;
        }

        public void AddOccurence(DateTime utcNow)
        {
            // Events in the same second share one Occurence, so 12:00:05.123 and 12:00:05.900 both
            // fall into the 12:00:05 bucket.
            var key = xAlignToSec(utcNow);
            Occurence v;
            if (mOccurences.TryGetValue(key, out  v))
                v.Count++;
            else
                mOccurences[key] = new Occurence(key, 1);
            mCount++;
        }

        public bool Evaluate(DateTime utcNow)
        {
            xRemoveOld(utcNow);
            return CurrentCount >= TriggerCount;
        }

        private void xRemoveOld(DateTime now)
        {
            if (mOccurences.Count == 0)
                return;
            // A bucket is dropped once its whole-second key is earlier than the cutoff. With a
            // 10000 ms period and now at 12:00:10.500, the cutoff is 12:00:00.500, so the 12:00:00
            // bucket goes together with any later events in that second.
            var cutOff = now.AddMilliseconds(-MonitorPeriodMS);
            // ToArray takes a snapshot of the matches because removing keys while enumerating the
            // dictionary would throw.
            foreach (var kvp in mOccurences.Where(r => r.Key < cutOff).ToArray())
            {
                mCount -= kvp.Value.Count;
                mOccurences.Remove(kvp.Key);
            }
        }

        private DateTime xAlignToSec(DateTime val)
        {
            return val.AddMilliseconds(-val.Millisecond);
        }
    }
}
