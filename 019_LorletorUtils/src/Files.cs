using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Lorletor.Utils
{
    /// <summary>
    /// File and path helpers.
    /// </summary>
    public static class Files
    {
        /// <summary>
        /// Extensions, dot included, of the files shown as images.
        /// </summary>
        public static readonly string[] IMAGE_EXTENSIONS = new[] { ".png", ".jpg", ".jpeg", ".bmp", ".gif", ".tif", ".tiff", ".ico" };

        /// <summary>
        /// Extensions, dot included, of the files played as audio.
        /// </summary>
        public static readonly string[] AUDIO_EXTENSIONS = new[] { ".wav", ".mp3", ".wma", ".ogg", ".m4a", ".aac" };

        /// <summary>
        /// Runs an action that writes the file at path so that an existing file is not lost: the
        /// old file is moved aside first and put back if the action fails, and removed once it
        /// succeeds. The action always starts with no file at path.
        /// </summary>
        public static void sSafeSaveAction(string path, Action action)
        {
            path = Path.GetFullPath(path);
            string backup = null;
            if (File.Exists(path))
            {
                backup = path + "." + Guid.NewGuid().ToString("N") + ".bak";
                File.Move(path, backup);
            }

            try
            {
                action();
            }
            catch
            {
                if (backup != null)
                {
                    try
                    {
                        if (File.Exists(path))
                            File.Delete(path);
                        File.Move(backup, path);
                    }
                    catch { }
                }
                throw;
            }

            if (backup != null)
            {
                try { File.Delete(backup); }
                catch { }
            }
        }

        /// <summary>
        /// A path relative to the program's folder; a rooted path is returned unchanged.
        /// </summary>
        public static string sGenerateLocalPath(string path)
        {
            path = path ?? string.Empty;
            if (Path.IsPathRooted(path))
                return path;
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
        }

        public static bool sIsDirectory(string path)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        /// <summary>
        /// Compares two extensions ignoring case and a leading dot, so ".ZIP" matches "zip".
        /// </summary>
        public static bool sIsSameExtension(string lhs, string rhs)
        {
            if (lhs == null || rhs == null)
                return lhs == rhs;
            return lhs.TrimStart('.').EqualsI(rhs.TrimStart('.'));
        }

        public static bool sIsImageFile(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            string ext = Path.GetExtension(path);
            return IMAGE_EXTENSIONS.Any(r => r.EqualsI(ext));
        }

        /// <summary>
        /// Splits one CSV line into its cells. A cell may be quoted, and inside quotes commas are
        /// kept and a doubled quote stands for one quote.
        /// </summary>
        public static string[] sParseCSVLine(string line)
        {
            var cells = new List<string>();
            if (line == null)
                return cells.ToArray();

            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; ++i)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"')
                    {
                        if (i + 1 < line.Length && line[i + 1] == '"')
                        {
                            cell.Append('"');
                            ++i;
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        cell.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    cells.Add(cell.ToString());
                    cell.Clear();
                }
                else
                {
                    cell.Append(c);
                }
            }
            cells.Add(cell.ToString());
            return cells.ToArray();
        }
    }
}
