/*
 * Tracks login failures per remote address and blocks an address once it reaches MaxFails
 * failures. LogLoginFailure and IsIPBlocked take the instance lock and prune expired records
 * before they read or change the map. An address below MaxFails is forgotten FailMemoryTimeMS
 * after its last failure. An address at MaxFails stays blocked until BlockTimeMS has passed since
 * its last failure.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace Lorletor.Utils
{
    public class Antihammering : IThreadSafe
    {
        public class State
        {
            /// <summary>
            /// A record is created on the first failure, so it starts with one failure at the
            /// current local time.
            /// </summary>
            public DateTime LastFailure = DateTime.Now;
            public int Failures = 1;
        }

        private Dictionary<IPAddress, State> mIPs = new Dictionary<IPAddress, State>();

        public int BlockTimeMS = 10 * 60 * 1000;
        public int FailMemoryTimeMS = 1 * 60 * 1000;
        public int MaxFails = 5;

        public bool IgnoreLocalConnections = true;

        public Antihammering()
        {
        }

        public Antihammering(bool ignoreLocalConnections)
        {
            IgnoreLocalConnections = ignoreLocalConnections;
        }

        public Antihammering(bool ignoreLocalConnections, int blockTimeMS, int failMemoryTimeMS, int maxFails)
        {
            BlockTimeMS = blockTimeMS;
            FailMemoryTimeMS = failMemoryTimeMS;
            MaxFails = maxFails;
            IgnoreLocalConnections = ignoreLocalConnections;
        }

        public void LogLoginFailure(IPAddress localIP, IPAddress remoteIP)
        {
            // localIP must be non-null because Equals is called on it. A remote address equal to
            // the local one counts as a local connection.
            var ignoreIP = localIP.Equals(remoteIP);
            lock (this)
            {
                // Pruning runs before the local-connection return, so ignored calls still age out
                // old records.
                xRemoveOld();
                if (ignoreIP && IgnoreLocalConnections)
                    return;
                if (mIPs.ContainsKey(remoteIP))
                {
                    // A failure while already blocked refreshes LastFailure, which restarts the
                    // block. With MaxFails 5, a sixth failure 9 minutes into a 10-minute block
                    // keeps the address blocked for another 10 minutes.
                    mIPs[remoteIP].LastFailure = DateTime.Now;
                    mIPs[remoteIP].Failures++;
                }
                else
                    mIPs[remoteIP] = new State();
            }
        }

        public void LogLoginSuccess(IPAddress localIP, IPAddress remoteIP) { }

        public bool IsIPBlocked(IPAddress localIP, IPAddress remoteIP)
        {
            if (remoteIP == null)
                return false;
            lock (this)
            {
                xRemoveOld();
                State rec;
                if (!mIPs.TryGetValue(remoteIP, out rec))
                    return false;
                return rec.Failures >= MaxFails;
            }
        }

        private void xRemoveOld()
        {
            // Keys are collected first and removed afterwards because the dictionary cannot change
            // while it is enumerated. Callers must hold the lock.
            var req = new List<IPAddress>();
            foreach (var kvp in mIPs)
            {
                var diff = (int)(DateTime.Now - kvp.Value.LastFailure).TotalMilliseconds;
                if (kvp.Value.Failures >= MaxFails)
                {
                    if (diff >= BlockTimeMS)
                        req.Add(kvp.Key);
                }
                else
                {
                    if (diff >= FailMemoryTimeMS)
                        req.Add(kvp.Key);
                }
            }
            foreach (var r in req)
                mIPs.Remove(r);
        }
    }
}
