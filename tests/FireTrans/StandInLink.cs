using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Dallatia.Stubs.PanelSim;
using Lorletor.Utils;

namespace Dallatia.Tests.FireTrans
{
    /// <summary>
    /// A serial cable to a stand-in program of stubs/ (PanelSim.exe, HubSim.exe): socat makes a
    /// pseudo-terminal pair, the stand-in answers on one end, and the code under test uses the other
    /// end (PcPort) as its port. The stand-in takes its commands on standard input, answers in lines
    /// on standard output, says "ready" once it listens and ends on "quit".
    /// </summary>
    public abstract class StandInLink : IDisposable
    {
        private readonly PtyPair mCable;
        protected readonly Process mStandIn;

        public readonly string PcPort;

        protected StandInLink(string program, bool redirectError)
        {
            Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);

            mCable = new PtyPair(program.ToLowerInvariant());
            PcPort = mCable.PcPort;

            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program + ".exe");
            mStandIn = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" \"{mCable.StandInPort}\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = redirectError
            });
            string ready = xReadLine(30);
            if (ready == null || !ready.StartsWith("ready"))
                throw new InvalidOperationException(program + " did not start: " + ready);
        }

        /// <summary>Polls until the condition holds or the seconds have passed.</summary>
        public static void WaitFor(Func<bool> condition, int seconds)
        {
            var sw = Stopwatch.StartNew();
            while (!condition() && sw.Elapsed.TotalSeconds < seconds)
                Thread.Sleep(20);
        }

        protected void xWriteLine(string line)
        {
            mStandIn.StandardInput.WriteLine(line);
            mStandIn.StandardInput.Flush();
        }

        protected string xReadLine(int seconds)
        {
            var line = mStandIn.StandardOutput.ReadLineAsync();
            return line.Wait(TimeSpan.FromSeconds(seconds)) ? line.Result : null;
        }

        public void Dispose()
        {
            try
            {
                xWriteLine("quit");
                if (!mStandIn.WaitForExit(5000))
                    mStandIn.Kill();
            }
            catch { }
            mCable.Dispose();
        }
    }

    /// <summary>
    /// The cable alone: socat's pseudo-terminal pair in a folder of its own, for a test that plays
    /// the far end itself on StandInPort.
    /// </summary>
    public sealed class PtyPair : IDisposable
    {
        private readonly string mDir;
        private readonly Process mSocat;

        public readonly string StandInPort;
        public readonly string PcPort;

        public PtyPair(string name)
        {
            // Mono's SerialPort sets modem lines a pseudo-terminal lacks (see stubs/PanelSim/ptymodem.c);
            // this process opens its end through Mono's SerialPort too.
            PtyModem.Install();
            mDir = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mDir);
            StandInPort = Path.Combine(mDir, "standin");
            PcPort = Path.Combine(mDir, "pc");
            mSocat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={StandInPort} pty,raw,echo=0,link={PcPort}") { UseShellExecute = false });
            StandInLink.WaitFor(() => File.Exists(StandInPort) && File.Exists(PcPort), 5);
        }

        public void Dispose()
        {
            try { mSocat.Kill(); mSocat.WaitForExit(5000); } catch { }
            try { Directory.Delete(mDir, true); } catch { }
        }
    }
}
