using System;
using System.Collections.Generic;
using System.Linq;
using Dallatia.Tests.FireTrans;
using Lorletor.Utils;

namespace Dallatia.Tests.Hybrid
{
    /// <summary>
    /// A serial cable to the hub stand-in (stubs/HubSim): HubSim.exe answers on one end, and
    /// HybridCom uses the other end (PcPort) as its port.
    /// </summary>
    public sealed class HubLink : StandInLink
    {
        private readonly List<string> mLog = new List<string>();

        public HubLink() : base("HubSim", true)
        {
            mStandIn.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (mLog) mLog.Add(e.Data); };
            mStandIn.BeginErrorReadLine();
        }

        /// <summary>Sends one line to the hub's standard input and returns its answer line.</summary>
        public string Command(string line)
        {
            xWriteLine(line);
            return xReadLine(30);
        }

        /// <summary>The hub's table, one entry per commissioned slot: index type serial source disable st1 st2 volctl.</summary>
        public Dictionary<int, string[]> Table()
        {
            return Command("table").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(e => e.Split(' ')).ToDictionary(e => int.Parse(e[0]));
        }

        /// <summary>How many requests with this code the hub has answered ("req 0x0D -> ...").</summary>
        public int Answered(byte code)
        {
            lock (mLog) return mLog.Count(l => l.StartsWith($"req 0x{code:X2} ->"));
        }

        public static void WaitIdle(ThreadedTask task, int seconds)
        {
            WaitFor(() => !task.IsBusyTS, seconds);
            if (task.IsBusyTS)
                throw new TimeoutException(task.Name + " still running");
        }
    }
}
