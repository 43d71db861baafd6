/*
 * Provides an abstract Settings base with a helper that turns a TaskControl into a
 * percent-progress callback, plus a serializable file attachment record. The attachment stores a
 * filename and byte size, raising a property-changed notification on each set, and derives
 * XML-ignored display values (KB/MB text, extension, image or audio checks) from those two fields.
 * Its copy, equality and hash overrides extend the base Settings behaviour with the same two
 * fields.
 */
namespace Lorletor.Utils.XML
{
    using Lorletor.Utils.Properties;
    using System.Linq;
    using System.Xml.Serialization;
    using System;
    using System.IO;
    using CT = Lorletor.Utils.TaskControl;

    /// <summary>
    /// Stores a collection of settings -related compression/decompression utilities, with attachment support.
    /// </summary>
    public abstract class SettingsZipBase
        : Settings
    {
        #region Delegates
        public delegate void ProgressEvent(object sender, double percent);
        #endregion

        /// <summary>
        /// StartFirstStage runs once, when the callback is created; each later call checks whether
        /// work should continue, then starts a step. The percent is multiplied by 100, truncated to
        /// int and raised to at least 1, so 0.257 gives 25 and 0.004 gives 1.
        /// </summary>
        public static ProgressEvent sConvertToProgressEvent(CT ctrl)
        {
            ctrl.StartFirstStage(100, 1);
            return (sender, percent) =>
            {
                ctrl.EnsureShouldContinue();
                ctrl.StartStep(Math.Max((int)(percent * 100), 1));
            };
        }

        protected SettingsZipBase()
        {
        }

        public class FileAttachment
            : Settings
        {
            private string mFilename;
            private long mSizeBytes;

            public string Filename
            {
                get { return mFilename; }
                set
                {
                    mFilename = value;
                    xPropertyChanged("Filename");
                }
            }

            public long SizeBytes
            {
                get { return mSizeBytes; }
                set
                {
                    mSizeBytes = value;
                    xPropertyChanged("SizeBytes");
                }
            }

            /// <summary>
            /// Derived from SizeBytes and excluded from XML, so only the byte count is stored; 1536
            /// bytes gives 1.5.
            /// </summary>
            [XmlIgnore]
            public double SizeKBs { get { return SizeBytes / 1024.0; } }
            [XmlIgnore]
            public double SizeMBs { get { return SizeKBs / 1024.0; } }

            /// <summary>
            /// TextSize uses the KB text while SizeMBs is below 1.0, which means fewer than 1048576
            /// bytes.
            /// </summary>
            [XmlIgnore]
            public string TextSizeKBs { get { return string.Format(Resources.SizeKBs, SizeKBs); } }
            [XmlIgnore]
            public string TextSizeMBs { get { return string.Format(Resources.SizeMBs, SizeMBs); } }

            /// <summary>
            /// Gets the file size as either kilobytes or megabytes, depending on the file size.
            /// </summary>
            [XmlIgnore]
            public string TextSize { get { if(SizeMBs < 1.0) return TextSizeKBs; return TextSizeMBs; }}

            [XmlIgnore]
            public string Extension { get { return Path.GetExtension(Filename); } }
            [XmlIgnore]
            public bool IsImage { get {
                string ext = Extension;
                // Path.GetExtension keeps the leading dot, so each list entry is matched against
                // that form with EqualsI.
                return Files.IMAGE_EXTENSIONS.Any(r => r.EqualsI(ext)); } }
            [XmlIgnore]
            public bool IsAudio { get {
                string ext = Extension;
                return Files.AUDIO_EXTENSIONS.Any(r => r.EqualsI(ext)); } }
            
            public FileAttachment()
                : base()            
            {
                Filename = string.Empty;
            }

            /// <summary>
            /// Lets outside code assign SettingsParent for an attachment.
            /// </summary>
            public void SetSettingsParent(ISettings parent)
            {
                SettingsParent = parent;
            }

            protected override ISettings xNew()
            {
                return new FileAttachment();
            }

            /// <summary>
            /// Base fields are copied first; a source that is not a FileAttachment throws
            /// InvalidCastException.
            /// </summary>
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);

                var fa = obj as FileAttachment;
                if (fa == null)
                    throw new InvalidCastException();
                Filename = fa.Filename;
                SizeBytes = fa.SizeBytes;
            }

            /// <summary>
            /// Equal only when the base fields, the type, the filename and the size all match; any
            /// failure goes through xRetNotEqual.
            /// </summary>
            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return xRetNotEqual();
                var fa = obj as FileAttachment;
                if (fa == null)
                    return xRetNotEqual();

                return (object.Equals(Filename, fa.Filename)
                    && (SizeBytes == fa.SizeBytes))
                    || xRetNotEqual();
            }

            /// <summary>
            /// Hashes the same fields that equality compares, so attachments that compare equal
            /// hash alike.
            /// </summary>
            protected override int xHashCode()
            {
                return base.xHashCode()
                    ^ sSafeHash(Filename)
                    ^ SizeBytes.GetHashCode();
            }
        }
    }
}
