using System;
using System.Threading;
using System.Threading.Tasks;
using Lorletor.Utils;

namespace Dallatia.Tests.FireTrans
{
    /// <summary>
    /// A serial cable to the fire panel stand-in (stubs/PanelSim): PanelSim.exe answers on one end,
    /// and the transfers use the other end as their port.
    /// </summary>
    public sealed class PanelSimFixture : StandInLink
    {
        public PanelSimFixture() : base("PanelSim", false) { }

        /// <summary>Starts a session on the panel; the line it prints at the end is read by Result.</summary>
        public void Command(string command)
        {
            xWriteLine(command);
        }

        /// <summary>The panel's line for the last session.</summary>
        public string Result(int seconds = 60) { return xReadLine(seconds); }

        /// <summary>
        /// Runs the transfer against one panel session and waits for both ends; returns the panel's
        /// line ("ok ..." or "fail ...").
        /// </summary>
        public string Run(SerialTransfer transfer, string command, int seconds = 60)
        {
            transfer.SetPort(PcPort);
            transfer.Start();
            Command(command);
            string line = Result(seconds);
            WaitFor(() => !transfer.IsBusyTS, seconds);
            return line;
        }

        /// <summary>
        /// The same for a transfer that runs on the caller's thread (the older UK ones): it runs
        /// beside the panel session, and its exception is rethrown. It is given a second to open
        /// (and empty) its port before the session starts, as a user starts the PC side first.
        /// </summary>
        public string Run(Action transfer, string command, int seconds = 60)
        {
            var task = Task.Run(transfer);
            Thread.Sleep(1000);
            Command(command);
            string line = Result(seconds);
            if (!task.Wait(TimeSpan.FromSeconds(seconds)))
                throw new TimeoutException(command);
            return line;
        }
    }
}
