// Stand-in for a fire panel (see Program.cs): lets Mono's SerialPort open a pseudo-terminal.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Dallatia.Stubs.PanelSim
{
    /// <summary>
    /// Mono's SerialPort sets the modem lines (DTR, RTS) when it opens a port, which a
    /// pseudo-terminal refuses on current Linux kernels; libptymodem.so (ptymodem.c) keeps those
    /// lines for it. Install once per process, before the first port is opened: the panel
    /// stand-in does it for its end, a program or test that talks to it does it for the other.
    /// </summary>
    public static class PtyModem
    {
        [DllImport("ptymodem")]
        static extern int ptymodem_install(string helperPath);

        [DllImport("libdl.so.2")]
        static extern IntPtr dlopen(string path, int flags);

        private static bool sInstalled;

        public static void Install()
        {
            lock (typeof(PtyModem))
            {
                if (sInstalled || Environment.OSVersion.Platform != PlatformID.Unix)
                    return;
                // A test runner may run a shadow copy of this assembly, away from the library:
                // it is loaded from where the program was put, and found again by its name.
                var asm = typeof(PtyModem).Assembly;
                string[] dirs = { Path.GetDirectoryName(new Uri(asm.CodeBase).LocalPath), AppDomain.CurrentDomain.BaseDirectory, Path.GetDirectoryName(asm.Location) };
                foreach (string dir in dirs)
                    if (File.Exists(Path.Combine(dir, "libptymodem.so")) && dlopen(Path.Combine(dir, "libptymodem.so"), 2 /* RTLD_NOW */) != IntPtr.Zero)
                        break;
                // Mono's helper library lies two levels above its class libraries (lib/mono/4.5).
                string lib = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "..", "..", "libMonoPosixHelper.so"));
                if (xInstall(lib) == 0)
                    throw new InvalidOperationException("libMonoPosixHelper not found or holds no ioctl call: " + lib);
                sInstalled = true;
            }
        }

        /// <summary>Kept apart: Mono looks the library up when it compiles the calling method.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int xInstall(string lib) { return ptymodem_install(lib); }
    }
}
