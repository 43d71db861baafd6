/*
 * Calls one action repeatedly on its own task thread, waiting more than IntervalMS between runs,
 * until the task control ends the loop.
 */
using System;
using System.Threading;
using static Lorletor.Utils.TaskControl ;
using System.Runtime.CompilerServices;
using static System.Threading.Monitor;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Forms;

namespace Lorletor.Utils.Threads
{
    public class TimedPoller : ThreadedTask
    {
        readonly Action mProcess;
        public int IntervalMS { get { return mIntervalMs.Value; } set { mIntervalMs.Value = value; } }
        public bool ProcessImmediatly { get { return mProcessImmediatly.Value; } set { mProcessImmediatly.Value = value; } }

        readonly ThreadInt mIntervalMs = new ThreadInt();
        readonly ThreadBool mProcessImmediatly = new ThreadBool(false);
        public TimedPoller(string name, int intervalMS, Action process) : base(name)
        {
            IntervalMS = intervalMS;
            mProcess = process;
        }

        protected override void xProcess()
        {
            // ProcessImmediatly is read only once, here. MinValue makes the first pass run the
            // action at once; otherwise the first run waits a full interval.
            DateTime lastPoll = ProcessImmediatly ? DateTime.MinValue : DateTime.UtcNow;
            while (true)
            {
                mCtrl.EnsureShouldContinue();

                DateTime utcNow = DateTime.UtcNow;
                // Elapsed time is measured from the start of the previous run, so the action's own
                // duration counts toward the interval. Example: with 5000 ms and a 2000 ms action,
                // runs start about 5 s apart.
                if ((utcNow - lastPoll).TotalMilliseconds > IntervalMS)
                {
                    mProcess();
                    lastPoll = utcNow;
                }
                else
                {
                    // Sleeps at most 1000 ms, so an interval of 200 ms sleeps 200 ms and a 60000
                    // ms interval is rechecked every second.
                    mCtrl.Sleep(Math.Min(1000, IntervalMS));
                }
            }
        }
    }
}
