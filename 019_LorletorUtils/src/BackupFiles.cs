/*
 * Copies a source file into a destination directory under a unique timestamped name and prunes old
 * copies by count and age. CreateBackup first tries the name
 * backup-[prefix-]yyyyMMddHHmmss-filename, then inserts 1-, 2- and so on before the file name
 * until no file of that name exists. It then tries to stamp the copy with the current UTC time,
 * and DeleteOld ranks every backup- file in the directory by that write time.
 */
using Lorletor.Utils.Properties;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Lorletor.Utils
{
    public class BackupFiles
    {
        public const string BACKUP_NAME_ID = "backup";

        private string mSourceFilenameOnly;
        private string mSourceFile;
        private string mDestinationDirectory;


        public string DestinationDirectory
        {
            get { return mDestinationDirectory; }
            private set { mDestinationDirectory = value; }
        }
        public string SourceFile
        {
            get { return mSourceFile; }
            private set
            {
                mSourceFile = value;
                // A null source gives an empty file-name part, so names then end after the
                // timestamp or counter.
                mSourceFilenameOnly = Path.GetFileName(mSourceFile ?? string.Empty);
            }
        }

        public BackupFiles(string source, string destinationDir)
        {
            SourceFile = source;
            DestinationDirectory = destinationDir;
        }

        /// <summary>
        /// Swallows every exception from CreateBackup, including the IOException for an exhausted
        /// counter.
        /// </summary>
        public void TryCreateBackup(string preNamePart)
        {
            try
            {
                CreateBackup(preNamePart);
            }
            catch
            {
            }
        }

        public void CreateBackup(string preNamePart)
        {
            // A missing source is not an error, and nothing is copied.
            if (!File.Exists(SourceFile))
                return;
            if (!string.IsNullOrEmpty(mDestinationDirectory))
                try
                {
                    // A failure to create the directory is ignored here. File.Copy then raises the
                    // error if the directory cannot be used.
                    Directory.CreateDirectory(mDestinationDirectory);
                }
                catch { }
            preNamePart = preNamePart ?? string.Empty;
            string directory;
            var counter = 0;
            do
            {
                directory = Path.Combine(DestinationDirectory, xGenBackupName(counter++, preNamePart));
                // Gives up after 100001 names. The timestamp is read again on each pass, so a new
                // second can also yield a free name.
                if (counter > 100000)
                    throw new IOException(Resources.UnableToCreateUniqueFilename);
            } while (File.Exists(directory));
            File.Copy(SourceFile, directory);
            try
            {
                // DeleteOld sorts by last write time, so this stamp ranks the backup by when it
                // was made.
                File.SetLastWriteTimeUtc(directory, DateTime.UtcNow);
            }
            catch { }
        }

        public void DeleteOld(int maxBackupFiles, int maxDaysOld)
        {
            if (!Directory.Exists(DestinationDirectory))
                return;
            var startReq = "backup-";
            // Matches every backup- file in the directory, not only those of this source, and
            // orders them oldest first.
            var files = new DirectoryInfo(DestinationDirectory).EnumerateFiles().Where(r => r.Name.StartsWithI(startReq)).OrderBy(r => r.LastWriteTimeUtc).ToArray();
            var cut = DateTime.UtcNow.AddDays(-maxDaysOld);
            var count = 0;
            foreach (var fi in files)
            {
                // Files are sorted oldest first, so the loop stops at the first file that is
                // within the count limit and newer than the cut. For example, 7 recent files with
                // maxBackupFiles 5 lose the two oldest. A failed delete is not counted, so later
                // files are tried in its place.
                if (files.Length - count <= maxBackupFiles && fi.LastWriteTimeUtc >= cut)
                    break;
                try
                {
                    fi.Delete();
                    count++;
                }
                catch { }
            }
        }

        private string xGenBackupName(int count, string preNamePart)
        {
            var backupString = new StringBuilder("backup-");
            if (!string.IsNullOrEmpty(preNamePart))
                backupString.Append(preNamePart + "-");
            // "HH" is the 24-hour clock; the counter keeps names made in the same second distinct.
            backupString.Append(DateTime.Now.ToString("yyyyMMddHHmmss-"));
            if (count > 0)
                backupString.Append(count + "-");
            backupString.Append(mSourceFilenameOnly);
            return backupString.ToString();
        }
    }
}
