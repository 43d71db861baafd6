using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Dallatia.Stubs.PanelSim;
using Lorletor.Utils;

namespace Dallatia.Tests.FireTrans
{
    /// <summary>
    /// A serial cable to the fire panel stand-in (stubs/PanelSim): socat makes a pseudo-terminal
    /// pair, PanelSim.exe answers on one end, and the transfers use the other end as their port.
    /// </summary>
    public sealed class PanelSimFixture : IDisposable
    {
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "panelsim-" + Guid.NewGuid().ToString("N"));
        private readonly Process mSocat, mSim;

        public readonly string PcPort;

        public PanelSimFixture()
        {
            // This process opens its end through Mono's SerialPort too.
            PtyModem.Install();
            Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);

            Directory.CreateDirectory(mDir);
            string panelPort = Path.Combine(mDir, "panel");
            PcPort = Path.Combine(mDir, "pc");
            mSocat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={panelPort} pty,raw,echo=0,link={PcPort}") { UseShellExecute = false });
            for (int i = 0; i < 100 && !(File.Exists(panelPort) && File.Exists(PcPort)); i++)
                Thread.Sleep(50);

            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PanelSim.exe");
            mSim = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" \"{panelPort}\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            string ready = xReadLine(30);
            if (ready == null || !ready.StartsWith("ready"))
                throw new InvalidOperationException("panel stand-in did not start: " + ready);
        }

        private string xReadLine(int seconds)
        {
            var line = mSim.StandardOutput.ReadLineAsync();
            return line.Wait(TimeSpan.FromSeconds(seconds)) ? line.Result : null;
        }

        /// <summary>Starts a session on the panel; the line it prints at the end is read by Result.</summary>
        public void Command(string command)
        {
            mSim.StandardInput.WriteLine(command);
            mSim.StandardInput.Flush();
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
            for (int i = 0; i < seconds * 20 && transfer.IsBusyTS; i++)
                Thread.Sleep(50);
            return line;
        }

        public void Dispose()
        {
            try
            {
                Command("quit");
                if (!mSim.WaitForExit(5000))
                    mSim.Kill();
            }
            catch { }
            try { mSocat.Kill(); mSocat.WaitForExit(5000); } catch { }
            try { Directory.Delete(mDir, true); } catch { }
        }
    }
}
