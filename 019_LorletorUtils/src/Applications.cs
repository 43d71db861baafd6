using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Lorletor.Utils
{
    /// <summary>
    /// Start-up of the library for a program.
    /// </summary>
    public static class Manage
    {
        public static void sInit()
        {
            sInit(null);
        }

        /// <summary>
        /// Points plug-in discovery (Reflection) at the program's folder, or at the given exe or
        /// folder.
        /// </summary>
        public static void sInit(string execAssPath)
        {
            if (string.IsNullOrEmpty(execAssPath))
            {
                var entry = Assembly.GetEntryAssembly();
                execAssPath = entry != null ? Path.GetFullPath(entry.Location) : AppDomain.CurrentDomain.BaseDirectory;
            }
            Reflection.InitReflection(execAssPath);
        }
    }

    /// <summary>
    /// Information on the running program and its other instances.
    /// </summary>
    public static class Applications
    {
        /// <summary>
        /// Other running instances of this program. A program run by a host (such as mono) is
        /// recognised by its exe on the host's command line.
        /// </summary>
        public static IEnumerable<Process> sGetExistingProcesses()
        {
            var current = Process.GetCurrentProcess();
            var entry = Assembly.GetEntryAssembly();
            string exeName = entry != null ? Path.GetFileName(entry.Location) : null;
            bool hosted = exeName != null &&
                !Path.GetFileNameWithoutExtension(exeName).Equals(current.ProcessName, StringComparison.InvariantCultureIgnoreCase);

            var result = new List<Process>();
            foreach (var p in Process.GetProcessesByName(current.ProcessName))
            {
                if (p.Id == current.Id)
                    continue;
                if (hosted && !xCommandLine(p.Id).ContainsI(exeName))
                    continue;
                result.Add(p);
            }
            return result;
        }

        /// <summary>
        /// A text report of the process: identity, times, memory and, in detail, its threads.
        /// </summary>
        public static string sGenerateProcessStatus(bool detailed)
        {
            var sb = new StringBuilder();
            var p = Process.GetCurrentProcess();
            p.Refresh();
            sb.AppendLine(string.Format("Process: {0} ({1})", p.ProcessName, p.Id));
            sb.AppendLine(string.Format("Started: {0}", xTry(() => p.StartTime.ToStringDateTimeLong())));
            sb.AppendLine(string.Format("CPU:     {0}", xTry(() => p.TotalProcessorTime.ToString())));
            sb.AppendLine(string.Format("Memory:  {0} KB working set, {1} KB private, {2} KB managed",
                p.WorkingSet64 / 1024, xTry(() => (p.PrivateMemorySize64 / 1024).ToString()), GC.GetTotalMemory(false) / 1024));
            sb.AppendLine(string.Format("Threads: {0}", p.Threads.Count));
            if (detailed)
            {
                foreach (ProcessThread t in p.Threads)
                {
                    sb.AppendLine(string.Format("  {0}: {1}, CPU {2}", t.Id,
                        xTry(() => t.ThreadState.ToString()), xTry(() => t.TotalProcessorTime.ToString())));
                }
            }
            return sb.ToString();
        }

        private static string xTry(Func<string> value)
        {
            try { return value(); }
            catch { return "?"; }
        }

        private static string xCommandLine(int pid)
        {
            try
            {
                string path = string.Format("/proc/{0}/cmdline", pid);
                if (File.Exists(path))
                    return File.ReadAllText(path).Replace('\0', ' ');
            }
            catch { }
            return string.Empty;
        }
    }
}
