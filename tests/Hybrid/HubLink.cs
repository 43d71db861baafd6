using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Dallatia.Stubs.PanelSim;
using Lorletor.Utils;

namespace Dallatia.Tests.Hybrid
{
    /// <summary>
    /// A serial cable to the hub stand-in (stubs/HubSim): socat makes a pseudo-terminal pair,
    /// HubSim.exe answers on one end, and HybridCom uses the other end (PcPort) as its port.
    /// </summary>
    public sealed class HubLink : IDisposable
    {
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "hubsim-" + Guid.NewGuid().ToString("N"));
        private readonly Process mSocat, mHub;
        private readonly List<string> mLog = new List<string>();

        public readonly string PcPort;

        public HubLink()
        {
            // Mono's SerialPort sets modem lines a pseudo-terminal lacks (see stubs/PanelSim/ptymodem.c).
            PtyModem.Install();
            Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);

            Directory.CreateDirectory(mDir);
            string hubPort = Path.Combine(mDir, "hub");
            PcPort = Path.Combine(mDir, "pc");
            mSocat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={hubPort} pty,raw,echo=0,link={PcPort}") { UseShellExecute = false });
            for (int i = 0; i < 100 && !(File.Exists(hubPort) && File.Exists(PcPort)); i++)
                Thread.Sleep(50);

            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HubSim.exe");
            mHub = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" \"{hubPort}\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            mHub.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (mLog) mLog.Add(e.Data); };
            mHub.BeginErrorReadLine();
            string ready = Command(null);
            if (ready == null || !ready.StartsWith("ready"))
                throw new InvalidOperationException("hub stand-in did not start: " + ready);
        }

        /// <summary>Sends one line to the hub's standard input and returns its answer line.</summary>
        public string Command(string line)
        {
            if (line != null)
            {
                mHub.StandardInput.WriteLine(line);
                mHub.StandardInput.Flush();
            }
            var read = mHub.StandardOutput.ReadLineAsync();
            return read.Wait(TimeSpan.FromSeconds(30)) ? read.Result : null;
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
            var sw = Stopwatch.StartNew();
            while (task.IsBusyTS && sw.Elapsed.TotalSeconds < seconds)
                Thread.Sleep(20);
            if (task.IsBusyTS)
                throw new TimeoutException(task.Name + " still running");
        }

        public static void WaitFor(Func<bool> condition, int seconds)
        {
            var sw = Stopwatch.StartNew();
            while (!condition() && sw.Elapsed.TotalSeconds < seconds)
                Thread.Sleep(20);
        }

        public void Dispose()
        {
            try
            {
                mHub.StandardInput.WriteLine("quit");
                mHub.StandardInput.Flush();
                if (!mHub.WaitForExit(5000))
                    mHub.Kill();
            }
            catch { }
            try { mSocat.Kill(); mSocat.WaitForExit(5000); } catch { }
            try { Directory.Delete(mDir, true); } catch { }
        }
    }
}
