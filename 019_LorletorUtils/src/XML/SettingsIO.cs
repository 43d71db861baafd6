/*
 * Defines extension points for reading settings from other file formats. SettingsImport subclasses
 * describe the file types they read and the settings type they produce, are found by reflection,
 * and report progress while importing. SettingsConvert and its attribute describe converters that
 * read a file into an existing object. The filter strings follow the file dialog format of
 * description and pattern pairs joined by '|'.
 */
using Lorletor.Utils.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorletor.Utils.XML
{
    public abstract class SettingsImport
    {
        public class FileType
        {
            public string[] Extension { get; private set; }
            public string   Description { get; private set; }

            public string   OpenFileFilterStr
            {
                get
                {
                    // Example: Description "CSV" with extensions csv and txt gives "CSV File
                    // (*.csv,*.txt)|*.csv;*.txt"; extensions are stored without the leading "*.".
                    var exts = Extension.Select(r => "*." + r).ToArray();

                    return string.Format("{0} File ({1})|{2}", Description, string.Join(",", exts), string.Join(";", exts));
                }
            }

            public FileType(string[] ext, string desc)
            {
                Extension   = ext;
                Description = desc;
            }
        }
        public abstract FileType[] FileTypes { get; }

        public abstract Type DestinationType { get; }

        public string OpenFileFilterStr
        {
            get
            {
                return string.Join("|", FileTypes.Select(r => r.OpenFileFilterStr));
            }
        }

        public double Progress { get; private set; }
        private SettingsZipBase.ProgressEvent mProgress;

        public static SettingsImport[] sGetAvailableImports(System.Type destinationType)
        {
            List<SettingsImport> imports = new List<XML.SettingsImport>();

            // Every implementor is instantiated to read its DestinationType. Only exact type
            // matches are kept, not subclasses of destinationType.
            foreach (var type in Reflection.ImplementorsOf(typeof(SettingsImport)))
            {
                var import = Reflection.CreateObject<SettingsImport>(type);
                if (import != null && import.DestinationType == destinationType)
                {
                    imports.Add(import);
                }
            }

            return imports.ToArray();
        }
        public static string sGenFileOpenFilterString(SettingsImport[] imports)
        {
            // Union removes duplicate filter entries and puts the All Files entry after every
            // import's filters.
            return string.Join("|", imports
                                    .Select(r => r.OpenFileFilterStr)
                                    .Union(new string[] { "All Files (*.*)|*.*" })
                              );
        }

        public virtual object[]      Import(string path, object configuration, object destination)
        {
            // Convenience overload that passes no progress callback.
            return Import(path, configuration, destination, null);
        }
        public abstract object[]     Import(string path, object configuration, object destination, SettingsZipBase.ProgressEvent progress);

        public virtual bool MatchesExtension(string ext)
        {
            // ext is matched against the bare extensions, such as csv, using EqualsI.
            return FileTypes.Any(r => r.Extension.Any(r2 => r2.EqualsI(ext)));
        }

        protected void xRegisterProgress(SettingsZipBase.ProgressEvent progress)
        {
            // The callback may be null; 0 is reported straight away.
            mProgress = progress;
            xUpdateProgress(0);
        }
        protected void xUpdateProgress(double percent)
        {
            // Progress is stored even when there is no callback, so it can be polled.
            Progress = percent;
            if (mProgress != null) { mProgress(this, percent); }
        }
    }

    /// <summary>
    /// Records which extensions a converter reads and the source and destination settings types it
    /// converts between.
    /// </summary>
    public class SettingsConvertAttribute : System.Attribute
    {
        public string[]   Extensions               { get; private set; }
        public System.Type SourceSettingsType      { get; private set; }
        public System.Type DestinationSettingsType { get; private set; }
        public SettingsConvertAttribute(string[] exts, System.Type source, System.Type dest)
        {
            this.Extensions               = exts;
            this.SourceSettingsType       = source;
            this.DestinationSettingsType  = dest;
        }
    }

    public abstract class SettingsConvert
    {
        public virtual void Convert(string path, object destination)
        {
            // Convenience overload that passes no progress callback.
            Convert(path, destination, null);
        }
        public abstract void Convert(string path, object destination, SettingsZipBase.ProgressEvent progress);
    }
}
