/*
 * Writes an exception's details, together with process and machine information, to a text file,
 * and keeps the number of such files bounded. DumpState lowers MaxDumpFiles by one and runs
 * CleanupOld to delete the oldest matching files beyond that limit. It then appends the report to
 * PreName_yyyyMMddHHmmss.Extension in Directory and restores the limit in finally. Every failure
 * inside DumpState is caught, so it does not throw back into the caller.
 */
using Lorletor.Utils;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Lorletor.Utils
{
    /// <summary>
    /// Used for storing crash dumps.
    /// </summary>
    public class CrashDump
    {
        public const string PRENAME_DEFAULT = "crashdump";
        public const string EXT_DEFAULT = "txt";
        public const string DIR_DEFAULT = PRENAME_DEFAULT;
        public const int MAXFILES_DEFAULT = 1024;

        private string mExtension;
        private string mPreName;
        private string mDirectory;
        private int mMaxDumpFiles;

        /// <summary>
        /// Directory for the dumps to be stored to.
        /// </summary>
        public string Directory
        {
            get { return mDirectory; }
            // The setters turn null into an empty string, so name and pattern formatting never
            // receives null.
            set { mDirectory = value ?? string.Empty; }
        }

        /// <summary>
        /// Filename of the dump file is PRENAME_YYYYMMDDHHMMSS.TXT
        /// </summary>
        public string PreName
        {
            get { return mPreName; }
            set { mPreName = value ?? string.Empty; }
        }

        /// <summary>
        /// File extension of a dump file.
        /// </summary>
        public string Extension
        {
            get { return mExtension; }
            set { mExtension = value ?? string.Empty; }
        }

        /// <summary>
        /// Total number of dump files to be stored. (will delete oldest ones periodically)
        /// </summary>
        public int MaxDumpFiles
        {
            get { return mMaxDumpFiles; }
            set { mMaxDumpFiles = value; }
        }

        /// <summary>
        /// Creates a fresh instance for each call, with the default directory, prefix, extension
        /// and limit.
        /// </summary>
        public static void sDumpState(Exception ex)
        {
            var cd = new CrashDump();
            cd.DumpState(ex);
        }

        /// <summary>
        /// Initialise with default directory
        /// </summary>
        public CrashDump()
            : this(DIR_DEFAULT)
        {
        }

        /// <summary>
        /// Initialise with custom directory
        /// </summary>
        public CrashDump(string dir)
        {
            Directory = Files.sGenerateLocalPath(dir ?? string.Empty);
            PreName = PRENAME_DEFAULT;
            Extension = EXT_DEFAULT;
            MaxDumpFiles = MAXFILES_DEFAULT;
        }

        /// <summary>
        /// Removes all crash dumps which exceed the MaxDumpFiles amount.
        /// </summary>
        public void CleanupOld()
        {
            try
            {
                // CreateDirectory is skipped for an empty Directory. The DirectoryInfo enumeration
                // that follows can still fail, and the outer catch then absorbs it.
                if (!string.IsNullOrEmpty(Directory))
                    System.IO.Directory.CreateDirectory(Directory);
                // Files matching PreName*.Extension are ranked newest first, and every file after
                // the first MaxDumpFiles is deleted. A file that cannot be deleted is skipped.
                foreach (var file in new DirectoryInfo(Directory).EnumerateFiles(string.Format("{0}*.{1}", PreName, Extension)).OrderByDescending(r => r.LastWriteTimeUtc).Skip(MaxDumpFiles))
                {
                    try
                    {
                        file.Delete();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Dump the state of an exception to a file.
        /// </summary>
        public void DumpState(Exception ex)
        {
            try
            {
                // Lowering the limit makes room for the file about to be written. With the default
                // 1024, cleanup keeps the 1023 newest dumps, and the new one brings the total back
                // to 1024.
                MaxDumpFiles--;
                if (!string.IsNullOrEmpty(Directory))
                    System.IO.Directory.CreateDirectory(Directory);
                CleanupOld();
                var tm = DateTime.Now;
                // AppendText means two dumps in the same second share one file, one report after
                // the other.
                using (var file = File.AppendText(Path.Combine(Directory, string.Format("{0}_{1}.{2}", PreName, tm.ToStringYYYYMMDDHHMMSS(), Extension))))
                {
                    file.WriteLine("****************");
                    file.WriteLine("CRASH DUMP START");
                    file.WriteLine("****************");
                    file.WriteLine();
                    // xTryWriteLine guards only the write itself. Its argument is built before the
                    // call, so an exception while building it reaches the outer catch and ends the
                    // report there.
                    xTryWriteLine(file, string.Format("Time:    {0}", tm.ToStringDateTimeLong()));
                    // GetEntryAssembly can be null when hosted from unmanaged code; it is then
                    // written as unknown.
                    var entry = Assembly.GetEntryAssembly();
                    xTryWriteLine(file, string.Format("File:    {0}", entry != null ? Reflection.GetEntryAssemblyExe() : "Unknown"));
                    xTryWriteLine(file, string.Format("Name:    {0}", entry != null ? entry.FullName : "Unknown"));
                    xTryWriteLine(file, string.Format("Thread:  {0}", Thread.CurrentThread.Name ?? ("Unnamed")));
                    xTryWriteLine(file, string.Format("Version: {0}", entry != null ? entry.GetName().Version.ToString() : "Unknown"));
                    xTryWriteLine(file, string.Format(".NET:    {0}", Environment.Version));
                    xTryWriteLine(file, string.Format("PC:      {0}", Environment.MachineName));
                    xTryWriteLine(file, string.Format("OS:      {0}", Environment.OSVersion));
                    xTryWriteLine(file, string.Format("Bits:    {0}", Environment.Is64BitOperatingSystem ? "64 Bit" : "32 Bit"));
                    file.WriteLine();
                    xPrintStack(file, ex, 0);
                    file.WriteLine();
                    file.WriteLine("**************");
                    file.WriteLine("CRASH DUMP END");
                    file.WriteLine("**************");
                    file.WriteLine();
                    file.Flush();
                    file.Close();
                }
            }
            catch
            {
            }
            finally
            {
                // The limit is restored even when writing failed, so repeated dumps do not keep
                // shrinking it.
                MaxDumpFiles++;
            }
        }

        private void xTryWriteLine(StreamWriter file, string line)
        {
            try
            {
                file.WriteLine(line);
            }
            catch (Exception)
            {
            }
        }

        private void xPrintStack(StreamWriter file, Exception ex, int level)
        {
            // Level 0 is the exception passed in and level 1 its InnerException, and so on, with
            // each block separated by a blank line.
            file.WriteLine(string.Format("Exception (Level {0}):-", level));
            file.WriteLine(ex.Message);
            // Written after Message, ToString adds the exception type and stack trace.
            file.WriteLine(ex.ToString());
            if (ex.InnerException != null)
            {
                file.WriteLine();
                xPrintStack(file, ex.InnerException, level + 1);
            }
        }
    }
}
