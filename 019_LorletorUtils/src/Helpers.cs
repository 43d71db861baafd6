using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace Lorletor.Utils
{
    /// <summary>
    /// Number helpers.
    /// </summary>
    public static class Maths
    {
        /// <summary>
        /// Limits val to min..max.
        /// </summary>
        public static int sCap(int val, int min, int max)
        {
            return val < min ? min : (val > max ? max : val);
        }

        public static double sCap(double val, double min, double max)
        {
            return val < min ? min : (val > max ? max : val);
        }

        /// <summary>
        /// Rounds to the nearest byte value, limited to 0..255.
        /// </summary>
        public static byte sConvertToByte(this double val)
        {
            return (byte)sCap(Math.Round(val), byte.MinValue, byte.MaxValue);
        }

        public static byte sConvertToByte(this int val)
        {
            return (byte)sCap(val, byte.MinValue, byte.MaxValue);
        }

        /// <summary>
        /// Drops the sign: the distance from zero.
        /// </summary>
        public static int sDeNeg(this int val)
        {
            return val < 0 ? -val : val;
        }

        /// <summary>
        /// Splits amount into parts shares that differ by one at most, the larger shares first; for
        /// example 10 into 3 gives 4, 3, 3. No parts gives an empty list.
        /// </summary>
        public static List<int> sIntDivide(int amount, int parts)
        {
            var result = new List<int>();
            if (parts <= 0)
                return result;
            int share = amount / parts;
            int rest = amount % parts;
            for (int i = 0; i < parts; ++i)
                result.Add(share + (i < rest ? 1 : 0));
            return result;
        }
    }

    /// <summary>
    /// Hash helpers.
    /// </summary>
    public static class Hashing
    {
        public static byte[] sSHA1Hash(byte[] data)
        {
            using (var sha = SHA1.Create())
            {
                return sha.ComputeHash(data);
            }
        }

        /// <summary>
        /// Combines the hash codes of the values in order; null counts as 0.
        /// </summary>
        public static int sGenHashCode(params object[] values)
        {
            return values == null ? 17 : XML.Collections.GetHashCode(values);
        }

        public static int sGenHashCode(params int[] values)
        {
            return values == null ? 17 : XML.Collections.GetHashCode(values);
        }
    }

    /// <summary>
    /// Mouse helpers.
    /// </summary>
    public static class MouseEx
    {
        /// <summary>
        /// Places a control offset right of and below the mouse pointer, moved back inside the
        /// working area of the screen the pointer is on.
        /// </summary>
        public static void sSetLocation(Control control, int offsetX, int offsetY)
        {
            Point p = Cursor.Position;
            Rectangle area = Screen.FromPoint(p).WorkingArea;
            int x = p.X + offsetX;
            int y = p.Y + offsetY;
            if (x + control.Width > area.Right)
                x = Math.Max(area.Left, p.X - offsetX - control.Width);
            if (y + control.Height > area.Bottom)
                y = Math.Max(area.Top, p.Y - offsetY - control.Height);
            control.Location = new Point(x, y);
        }
    }

    /// <summary>
    /// Symmetric (AES) encryption of text, kept as base64.
    /// </summary>
    public class EncryptionSymetric
    {
        private readonly byte[] mKey;
        private readonly byte[] mIV;

        public EncryptionSymetric(byte[] key, byte[] iv)
        {
            mKey = key;
            mIV = iv;
        }

        public string EncryptBase64String(string text)
        {
            using (var aes = xCreate())
            using (var enc = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
                return Convert.ToBase64String(enc.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public string DecryptBase64String(string base64)
        {
            using (var aes = xCreate())
            using (var dec = aes.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(base64);
                return Encoding.UTF8.GetString(dec.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private SymmetricAlgorithm xCreate()
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = mKey;
            aes.IV = mIV;
            return aes;
        }
    }

    /// <summary>
    /// Disposal whose failures are swallowed.
    /// </summary>
    public static class Surpessed
    {
        /// <summary>
        /// For a using block: disposes obj at the end and ignores any exception from that.
        /// </summary>
        public static IDisposable sUsing(IDisposable obj)
        {
            return new Guard(obj);
        }

        private class Guard : IDisposable
        {
            private IDisposable mObj;

            public Guard(IDisposable obj)
            {
                mObj = obj;
            }

            public void Dispose()
            {
                var obj = mObj;
                mObj = null;
                try { obj?.Dispose(); }
                catch { }
            }
        }
    }

    /// <summary>
    /// Collects objects (controls, menu items, images) taken off screen, to dispose of them later
    /// in one go.
    /// </summary>
    public class DelayedDisposer : IDisposable
    {
        private readonly List<IDisposable> mItems = new List<IDisposable>();

        /// <summary>
        /// Disposes every control of the collection; each one leaves the collection as it goes.
        /// </summary>
        public static void sDisposeAll(Control.ControlCollection controls)
        {
            foreach (var c in controls.OfType<Control>().ToArray())
                c.Dispose();
        }

        public void Add(IDisposable item)
        {
            if (item == null)
                return;
            lock (mItems)
            {
                if (!mItems.Any(r => ReferenceEquals(r, item)))
                    mItems.Add(item);
            }
        }

        /// <summary>
        /// Adds every disposable item of the collection as it is now.
        /// </summary>
        public void AddAll(IEnumerable items)
        {
            if (items == null)
                return;
            foreach (var item in items.OfType<IDisposable>().ToArray())
                Add(item);
        }

        /// <summary>
        /// Disposes the controls of the given collection that it does not hold; the ones it holds
        /// are kept for reuse.
        /// </summary>
        public void DisposeNotContained(Control.ControlCollection controls)
        {
            Control[] toDispose;
            lock (mItems)
            {
                toDispose = controls.OfType<Control>().Where(c => !mItems.Any(r => ReferenceEquals(r, c))).ToArray();
            }
            foreach (var c in toDispose)
                xDispose(c);
        }

        public void Dispose()
        {
            IDisposable[] toDispose;
            lock (mItems)
            {
                toDispose = mItems.ToArray();
                mItems.Clear();
            }
            foreach (var item in toDispose)
                xDispose(item);
        }

        private static void xDispose(IDisposable item)
        {
            try { item.Dispose(); }
            catch { }
        }
    }

    /// <summary>
    /// A lock on a folder or document held through a file opened for exclusive use.
    /// </summary>
    public class LockFile : IDisposable
    {
        public class Exception_LockFailed : Exception
        {
            public Exception_LockFailed(string path, Exception inner)
                : base(string.Format(Properties.Resources.LockFailed, path), inner)
            {
            }
        }

        private FileStream mStream;
        private string mPath;

        public bool IsLocked
        {
            get { return mStream != null; }
        }

        /// <summary>
        /// Takes the lock, releasing any lock held before; throws Exception_LockFailed when the
        /// file is held by someone else.
        /// </summary>
        public void Lock(string path)
        {
            Unlock();
            try
            {
                mStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                mPath = path;
            }
            catch (Exception ex)
            {
                throw new Exception_LockFailed(path, ex);
            }
        }

        /// <summary>
        /// Releases the lock and removes its file; does nothing when not locked.
        /// </summary>
        public void Unlock()
        {
            var stream = mStream;
            var path = mPath;
            mStream = null;
            mPath = null;
            if (stream == null)
                return;
            try { stream.Dispose(); }
            catch { }
            try { File.Delete(path); }
            catch { }
        }

        public void Dispose()
        {
            Unlock();
        }
    }

    /// <summary>
    /// A plain text log file named after the log, in its folder; each entry is appended as it
    /// is printed.
    /// </summary>
    public class LogFile : IDisposable
    {
        private readonly object mGate = new object();
        private bool mDisposed;

        public string Name { get; private set; }
        public string Directory { get; private set; }

        /// <summary>
        /// Replaces control characters other than line breaks and tabs with '?'. On by default.
        /// </summary>
        public bool RemoveBadChars { get; set; }

        public string FilePath
        {
            get { return Path.Combine(Directory, Name + ".log"); }
        }

        public LogFile(string name, string directory)
        {
            Name = name;
            Directory = directory;
            RemoveBadChars = true;
        }

        public void PrintBasic(string title, string text)
        {
            PrintBasic(title, text, true);
        }

        /// <summary>
        /// Appends the title, stamped with the time when asked, then the text on the lines below.
        /// </summary>
        public void PrintBasic(string title, string text, bool withTime)
        {
            var sb = new StringBuilder();
            if (withTime)
                sb.Append(DateTime.Now.ToStringDateTimeLong()).Append(": ");
            sb.AppendLine(title ?? string.Empty);
            if (!string.IsNullOrEmpty(text))
                sb.AppendLine(text);
            string entry = sb.ToString();
            if (RemoveBadChars)
                entry = new string(entry.Select(c => char.IsControl(c) && c != '\r' && c != '\n' && c != '\t' ? '?' : c).ToArray());

            lock (mGate)
            {
                if (mDisposed)
                    throw new ObjectDisposedException(Name);
                System.IO.Directory.CreateDirectory(Directory);
                File.AppendAllText(FilePath, entry);
            }
        }

        public void Dispose()
        {
            lock (mGate)
            {
                mDisposed = true;
            }
        }
    }
}
