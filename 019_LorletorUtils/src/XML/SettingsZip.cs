/*
 * Manages a document made of a CONFIG object plus attached files. While the document is open,
 * everything lives unpacked in a GUID-named working folder under the app data directory, and it is
 * packed into a zip or written as a lone config file on save. New, LoadConfig and LoadZip each
 * Reset, create the working folder and its temp subfolder, and take a "sync" lock file inside it
 * before filling Configuration and Attachments; on failure they Reset and rethrow. Saves first
 * write the config XML into the working folder and then copy or zip it out. FindOtherUnsaved
 * reopens other working folders left in the same directory.
 */
#define XTRACE
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Ionic.Zip;


namespace Lorletor.Utils.XML
{
    public abstract class SettingsZip<CONFIG> : SettingsZipBase, IDisposable, ISettingsZip
        where CONFIG : class, ISettingsIdentifiable, new()
    {
        //
        // Constants
        //

        public const string FILENAME_SYNC = "sync";
        /// <summary>
        /// This subfolder sits inside every working folder and is deleted before its parent,
        /// because xsTryDeleteUnzipped cannot remove a folder that still has subfolders.
        /// </summary>
        public const string DIRNAME_TEMP = "1782719257732_19774_temp";


        //
        // Fields
        //

        private SettingsListObservable<FileAttachment> mAttachments = null;
        /// <summary>
        /// The image and audio lists are lazily built subsets of mAttachments. Null means not built
        /// yet, and the getters then rebuild them from the main list.
        /// </summary>
        private SettingsListObservable<FileAttachment> mAttachmentsImages = null;
        private SettingsListObservable<FileAttachment> mAttachmentsAudio = null;

        private readonly string mAppDataPath;
        private readonly string mAppDataUnzippedSubDir;
        private readonly string mConfigFilename;
        private readonly string mZipExt;
        private readonly string mConfigExt;
        /// <summary>
        /// These progress fields are shared by xInitOpenProgress or xInitSaveProgress and the
        /// matching zip event handler, so they describe only the zip operation currently running.
        /// </summary>
        private ProgressEvent mTempOnProgress = null;
        private double mTempTotalSize = 0;
        private long mTempEntryExtractedSize = 0;
        private long mTempExtractedSize = 0;
        private bool mTempSaveComplete = false;
        private CONFIG mConfiguration = null;
        /// <summary>
        /// This is the background task started by UpdateUnzippedXML(true). xStopAsyncSave disposes
        /// it before any other save, XML update or Reset.
        /// </summary>
        private SimpleTask mAsyncSave = null;


        //
        // Properties (Xml Serializable)
        //

        [XmlIgnore()]
        public abstract string DisplayTitle { get; }

        /// <summary>
        /// A subclass reads the configuration from the given file; the working folder path is
        /// passed as the directory holding the attachments.
        /// </summary>
        protected abstract CONFIG xLoadConfig(string path, string attachedDirPath);
        protected abstract void xPreSave(string path, bool zipMode);
        protected abstract void xConfigurationChanged();

        public CONFIG Configuration
        {
            get { return mConfiguration; }
            // xConfigurationChanged runs on every assignment, including the null set by Reset.
            private set
            {
                mConfiguration = value;
                xConfigurationChanged();
            }
        }
        public IEnumerable<FileAttachment> Attachments
        {
            get { return mAttachments; }
            // The incoming sequence is wrapped in a new list. The image and audio subsets are then
            // cleared, so they are rebuilt from the new list when next read. With a null value
            // their getters return null.
            set
            {
                mAttachments = value != null ? new SettingsListObservable<FileAttachment>(value) : null;
                xPropertyChanged(nameof(Attachments));

                AttachmentsAudio = null;
                AttachmentsImages = null;
            }
        }
        public string UnzippedPath { get; private set; } = null;
        /// <summary>
        /// A null or empty UnzippedPath is returned unchanged instead of being combined.
        /// </summary>
        public string UnzippedTempPath
        {
            get
            {
                if (!string.IsNullOrEmpty(UnzippedPath))
                    return Path.Combine(UnzippedPath, DIRNAME_TEMP);
                else
                    return UnzippedPath;
            }
        }
        public string SaveLocation { get; set; }
        [XmlIgnore()]
        public bool IsCleanupResponsible { get; set; } = false;
        [XmlIgnore()]
        public DateTime LastSaveTime { get; set; }
        [XmlIgnore()]
        public string AppDataPath
        {
            get { return mAppDataPath; }
        }

        [XmlIgnore()]
        public IEnumerable<FileAttachment> AttachmentsImages
        {
            // The subset is built only when a main list exists. After that, AddAttachment and
            // RemoveAttachment keep it in step with the main list.
            get
            {
                if (mAttachmentsImages == null && mAttachments != null)
                    mAttachmentsImages = new SettingsListObservable<FileAttachment>(FindAttachmentsImages());

                return mAttachmentsImages;
            }
            set
            {
                mAttachmentsImages = value != null ? new SettingsListObservable<FileAttachment>(value) : null;
                xPropertyChanged(nameof(AttachmentsImages));
            }
        }

        [XmlIgnore()]
        public IEnumerable<FileAttachment> AttachmentsAudio
        {
            get
            {
                if (mAttachmentsAudio == null && mAttachments != null)
                    mAttachmentsAudio = new SettingsListObservable<FileAttachment>(FindAttachmentsAudio());

                return mAttachmentsAudio;
            }
            set
            {
                mAttachmentsAudio = value != null ? new SettingsListObservable<FileAttachment>(value) : null;
                xPropertyChanged(nameof(AttachmentsAudio));
            }
        }

        [XmlIgnore()]
        public bool IsLoadingNOTUSED { get; set; } = false;


        //
        // Properties (Non-Xml Serializable)
        //

        private LockFile mSync = new LockFile();


        //
        // Constructor & Destructor
        //

        public SettingsZip(string appDataPath, string appDataUnzippedSubDir, string configFilename, string zipExt, string configExt)
        {
            // A new instance starts with an empty configuration and attachment list, no working
            // folder and no lock.
            mAppDataPath = appDataPath;
            mAppDataUnzippedSubDir = appDataUnzippedSubDir;
            mZipExt = zipExt;
            mConfigExt = configExt;
            mConfigFilename = configFilename;

            Configuration = new CONFIG();
            Attachments = new SettingsListObservable<FileAttachment>();
            IsCleanupResponsible = false;
        }

        public virtual void Dispose()
        {
            // Reset runs before the lock object is disposed, so the lock is released and any owned
            // folder is deleted first.
            Reset();
            mSync.Dispose();
        }


        //
        // Methods
        //

        #region PUBLIC

        public virtual void Reset()
        {
            // The pending background XML write is disposed first, before the lock is released and
            // the folder may be deleted under it.
            xStopAsyncSave();

            mSync.Unlock();

            Configuration = null;

            // The existing list is emptied in place rather than replaced, so code holding the
            // observable collection sees it cleared.
            if (mAttachments != null)
                mAttachments.Clear();
            else
                Attachments = new SettingsListObservable<FileAttachment>();

            mAttachmentsAudio?.Clear();
            mAttachmentsImages?.Clear();

            SaveLocation = null;
            LastSaveTime = DateTime.MinValue;

            // The temp subfolder is deleted before its parent, because the parent's non-recursive
            // delete fails while the subfolder exists.
            if (UnzippedPath != null && IsCleanupResponsible)
            {
                xsTryDeleteUnzipped(UnzippedTempPath);
                xsTryDeleteUnzipped(UnzippedPath);
                UnzippedPath = null;
            }
            IsCleanupResponsible = false;
        }

        //

        public virtual void New()
        {
            Reset();

            xGenerateNewUnzippedPath();

            try
            {
                Directory.CreateDirectory(UnzippedPath);
                // The lock is taken only after both folders exist, because its file is created
                // inside the working folder.
                Directory.CreateDirectory(UnzippedTempPath);

                xLock();

                Configuration = new CONFIG();

                // The fresh configuration is written into the working folder at once, so
                // xLoadUnzipped, which reads that file, can reopen the folder through
                // AttachUnzipped or FindOtherUnsaved.
                UpdateUnzippedXML(false);

                IsCleanupResponsible = true;
                PostLoadProcessing();
            }
            catch
            {
                Reset();
                throw;
            }
        }

        public virtual void Load(string path, bool ignoreAttachments, bool autoConvert, ProgressEvent onProgress)
        {
            try
            {
                // A path ending in the config extension loads as a lone config file, and any other
                // path loads as a zip.
                if (path.EndsWithI(mConfigExt))
                    LoadConfig(path);
                else
                    LoadZip(path, ignoreAttachments, onProgress);
            }
            catch
            {
                // On failure with autoConvert set, the code looks for SettingsConvert implementors
                // whose attribute targets this exact runtime type and lists the file's extension.
                // The first one that can be created converts the file into this instance and
                // returns. If none matches, the original exception is rethrown.
                if (autoConvert)
                {
                    var dstType = GetType();
                    var ext = Path.GetExtension(path);
                    foreach (var type in Reflection.ImplementorsOf(typeof(SettingsConvert)))
                    {
                        var attr = type.GetCustomAttributes(typeof(SettingsConvertAttribute), false).FirstOrDefault() as SettingsConvertAttribute;
                        if (attr != null && attr.Extensions != null && attr.DestinationSettingsType == dstType)
                        {
                            if (attr.Extensions.Any(r => Files.sIsSameExtension(ext, r)))
                            {
                                var convert = Reflection.CreateObject<SettingsConvert>(type);
                                if (convert != null)
                                {
                                    convert.Convert(path, this);
                                    return;
                                }
                            }
                        }
                    }
                }
                throw;
            }
        }

        public virtual void LoadConfig(string path)
        {
            Reset();

            xGenerateNewUnzippedPath();
            // The path is made absolute before it is stored as SaveLocation, so a later Save()
            // writes back to the same file whatever the current directory is then.
            path = Path.GetFullPath(path);

            try
            {
                Directory.CreateDirectory(UnzippedPath);
                Directory.CreateDirectory(UnzippedTempPath);

                xLock();

                // The config is read straight from the source file. It is then written into the
                // working folder, which is what SaveConfig and SaveZip later start from.
                Configuration = xLoadConfig(path, UnzippedPath);

                UpdateUnzippedXML(false);

                SaveLocation = path;
                IsCleanupResponsible = true;
                xPostLoadProcessing();
            }
            catch
            {
                Reset();
                throw;
            }
        }

        public virtual void LoadZip(string path, bool ignoreAttachments, ProgressEvent onProgress)
        {
            Reset();

            xGenerateNewUnzippedPath();

            try
            {
                Directory.CreateDirectory(UnzippedPath);
                Directory.CreateDirectory(UnzippedTempPath);

                xLock();

                // Entries are extracted without their folder structure. This matches the flat
                // layout SaveZip writes, where every entry is added at the archive root.
                var zip = new ZipFile(path) { FlattenFoldersOnExtract = true };
                using (Surpessed.sUsing(zip))
                {
                    xInitOpenProgress(zip, onProgress);

                    // These are set before extraction, so if extraction fails, the Reset in the
                    // catch block deletes the partly filled folder.
                    SaveLocation = path;
                    IsCleanupResponsible = true;

                    // With ignoreAttachments set, only the config entry is extracted, so
                    // xLoadUnzipped finds no attachment files to list.
                    if (ignoreAttachments)
                        zip.ExtractSelectedEntries(mConfigFilename, string.Empty, UnzippedPath);
                    else
                        zip.ExtractAll(UnzippedPath, ExtractExistingFileAction.OverwriteSilently);
                }

                xLoadUnzipped();
                xPostLoadProcessing();
            }
            catch
            {
                Reset();
                throw;
            }
        }

        public virtual void AttachUnzipped(string path)
        {
            Reset();

            // An existing folder is adopted as it stands. The lock fails if another instance
            // already holds it. IsCleanupResponsible stays false and SaveLocation stays null.
            UnzippedPath = Path.GetFullPath(path);

            try
            {
                xLock();

                xLoadUnzipped();
            }
            catch
            {
                Reset();
                throw;
            }
        }

        //

        public virtual void Save()
        {
            // Saves to the current SaveLocation.
            Save(SaveLocation, null as ProgressEvent);
        }

        public virtual void Save(ProgressEvent onProgress)
        {
            Save(SaveLocation, onProgress);
        }

        public override void Save(string path)
        {
            Save(path, null as ProgressEvent);
        }

        public virtual void Save(string path, ProgressEvent onProgress)
        {
            // This uses the same extension rule as Load, so a config-extension path saves only the
            // XML and any other path saves a zip.
            if (path.EndsWithI(mConfigExt))
            {
                SaveConfig(path);
            }
            else
            {
                SaveZip(path, onProgress);
            }
        }

        public virtual void SaveConfig(string path)
        {
            // The lock check stands for an open document: the lock is held only after New, a load
            // or AttachUnzipped succeeds, and a copy made by xCopyFrom never holds it.
            if (path == null || Configuration == null || !mSync.IsLocked)
                throw new Exception("Invalid settings.");

            xStopAsyncSave();

            path = Path.GetFullPath(path);

            // The subclass hook runs before the XML is written; zipMode false tells it that only
            // the config file is being saved.
            xPreSave(path, false);

            string xmlPath = Path.Combine(UnzippedPath, mConfigFilename);

            // The XML is always written into the working folder first and then copied over the
            // target, overwriting any existing file.
            Configuration.Save(xmlPath);
            File.Copy(xmlPath, path, true);

            SaveLocation = path;
            LastSaveTime = DateTime.Now;
        }

        public virtual void SaveZip(string path, ProgressEvent onProgress)
        {
            if (path == null || Configuration == null || UnzippedPath == null || Attachments == null || !mSync.IsLocked)
                throw new Exception("Invalid settings.");

            xStopAsyncSave();

            path = Path.GetFullPath(path);
            // The working folder path is normalised so the attachment paths built from it below
            // are absolute.
            UnzippedPath = Path.GetFullPath(UnzippedPath);

            xPreSave(path, true);

            string xmlPath = Path.Combine(UnzippedPath, mConfigFilename);

            Configuration.Save(xmlPath);

            Files.sSafeSaveAction(path, () =>
            {
                var zip = new ZipFile(path);
                using (Surpessed.sUsing(zip))
                {
                    zip.AddFile(xmlPath, string.Empty);

                    // Files named like the config file or the sync lock are skipped, so the config
                    // is packed once and the lock file is never packed. Each attachment is read
                    // from the working folder.
                    foreach (var attachment in Attachments.Where(r => !r.Filename.EqualsI(mConfigFilename) && !r.Filename.EqualsI(FILENAME_SYNC)))
                        zip.AddFile(Path.Combine(UnzippedPath, attachment.Filename), string.Empty);

                    // Progress is hooked only after every entry is added, just before zip.Save.
                    xInitSaveProgress(zip, onProgress);

                    zip.Save();
                }
            });

            // SaveLocation and LastSaveTime change only after the save action returns without
            // throwing.
            SaveLocation = path;
            LastSaveTime = DateTime.Now;
        }

        public virtual void UpdateUnzippedXML(bool async)
        {
            if (Configuration == null || UnzippedPath == null || !mSync.IsLocked)
                throw new Exception("Invalid settings.");

            xStopAsyncSave();

            UnzippedPath = Path.GetFullPath(UnzippedPath);

            string xmlPath = Path.Combine(UnzippedPath, mConfigFilename);

            if (async)
            {
                // The background write swallows every exception, so a failed async update leaves
                // no trace apart from the file on disk.
                mAsyncSave = new SimpleTask("Load settings zip.", (ctrl, parameter) =>
                {
                    try
                    {
                        var params_ = (Tuple<string, CONFIG>)parameter;
                        params_.Item2.Save(params_.Item1);
                    }
                    catch { }
                });
                // The background task saves a clone, so edits made to the live Configuration while
                // it runs do not reach this write.
                var config0 = (CONFIG)Configuration.Clone();
                mAsyncSave.Start(new Tuple<string, CONFIG>(xmlPath, config0));
            }
            else
            {
                Configuration.Save(xmlPath);
            }

            // In async mode LastSaveTime is set when the write starts, not when it finishes.
            LastSaveTime = DateTime.Now;
        }

        //

        public virtual FileAttachment AddAttachment(string path)
        {
            var fi = new FileInfo(path);
            return AddAttachment(fi);
        }

        public virtual FileAttachment AddAttachment(FileInfo fi)
        {
            // FileInfo.Length throws FileNotFoundException if the source file does not exist, so a
            // missing file is rejected before anything is copied.
            var attachment = new FileAttachment() { Filename = fi.Name, SizeBytes = fi.Length };
            int index = 2;
            // Names are compared ignoring case. If "a.png" is taken, the next tries are "a_2.png",
            // then "a_3.png", and so on until a name is free.
            while (Attachments.Any(r => r.Filename.EqualsI(attachment.Filename)))
            {
                attachment.Filename = Path.GetFileNameWithoutExtension(fi.Name) + '_' + index + fi.Extension;
                ++index;
            }

            string toPath = GetFullPath(attachment);
            // The copy is skipped when the source already is the target file in the working
            // folder, as it is when a file is re-added from that folder.
            if (!toPath.Equals(fi.FullName, StringComparison.InvariantCultureIgnoreCase))
                File.Copy(fi.FullName, toPath, true);

            AddAttachment(attachment);
            return attachment;
        }

        public virtual void AddAttachment(FileAttachment attachment)
        {
            // When the main list is null, the Attachments setter creates it, and that also clears
            // both subsets.
            if (Attachments == null)
                Attachments = new[] { attachment };
            else
                mAttachments.Add(attachment);

            // A subset is updated only if it has already been built. Otherwise its getter builds
            // it later from the main list, which already holds this attachment.
            if (mAttachmentsImages != null && attachment.IsImage)
                mAttachmentsImages.Add(attachment);

            if (mAttachmentsAudio != null && attachment.IsAudio)
                mAttachmentsAudio.Add(attachment);

            BuildParentTree(attachment);
        }

        public virtual void RemoveAttachment(FileAttachment attachment)
        {
            // The file is deleted first, so if File.Delete throws, the attachment stays in every
            // list. A missing file does not throw.
            File.Delete(GetFullPath(attachment));

            mAttachments?.RemoveByRef(attachment);
            mAttachmentsAudio?.RemoveByRef(attachment);
            mAttachmentsImages?.RemoveByRef(attachment);
        }

        public virtual string GetFullPath(FileAttachment attachment)
        {
            return GetFullPath(attachment.Filename);
        }

        public virtual string GetFullPath(string path)
        {
            // This throws ArgumentNullException while no working folder is set, as after Reset.
            return Path.Combine(UnzippedPath, path);
        }

        public virtual IEnumerable<FileAttachment> FindAttachmentsByExt(IEnumerable<string> exts)
        {
            return Attachments.Where(a => exts.Any(e => a.Extension.EqualsI(e)));
        }

        public virtual IEnumerable<FileAttachment> FindAttachmentsImages()
        {
            return FindAttachmentsByExt(Files.IMAGE_EXTENSIONS);
        }

        public virtual IEnumerable<FileAttachment> FindAttachmentsAudio()
        {
            return FindAttachmentsByExt(Files.AUDIO_EXTENSIONS);
        }

        public virtual FileAttachment FindAttachment(string filename)
        {
            return Attachments.FirstOrDefault(r => r.Filename.EqualsI(filename));
        }

        public virtual void BuildParentTreeAttachmentsOnly()
        {
            foreach (var attachment in Attachments)
                attachment.SetSettingsParent(this);
        }

        public virtual IEnumerable<ISettingsZip> FindOtherUnsaved()
        {
            var results = new List<ISettingsZip>();
            try
            {
                // Every sibling folder under the unzipped directory except this instance's own is
                // opened by a new instance made through xNew. Each instance returned holds its
                // folder's lock until it is reset or disposed.
                foreach (var di in new DirectoryInfo(Path.Combine(mAppDataPath, mAppDataUnzippedSubDir)).GetDirectories())
                {
                    if (!di.FullName.EqualsI(UnzippedPath))
                    {
                        SettingsZip<CONFIG> topic = null;
                        try
                        {
                            topic = xNew() as SettingsZip<CONFIG>;
                            topic.AttachUnzipped(di.FullName);
                            results.Add(topic);
                        }
                        catch (LockFile.Exception_LockFailed)
                        {
                            if (topic != null)
                            {
                                topic.Reset();
                                topic = null;
                            }
                        }
                        catch (Exception)
                        {
                            if (topic != null)
                            {
                                topic.Reset();
                                topic = null;
                            }
                            xsTryDeleteUnzipped(Path.Combine(di.FullName, DIRNAME_TEMP));
                            xsTryDeleteUnzipped(di.FullName);
                        }
                    }
                }
            }
            catch { }
            return results;
        }

        #endregion

        #region PRIVATE

        //
        // Zip Cleanup (Try to remove any zip remnants.)
        //
        private static void xsTryDeleteUnzipped(string path)
        {
            // Top-level files are deleted one by one, and failures are ignored. The folder is then
            // deleted non-recursively, and any file or subfolder still there makes that call
            // throw, which is swallowed and leaves the folder in place.
            try
            {
                foreach (var fileName in new DirectoryInfo(path).GetFiles().Select(r => r.FullName).ToArray())
                {
                    try { File.Delete(fileName); }
                    catch { }
                }
                Directory.Delete(path);
            }
            catch { }
        }

        #region LOADING

        private void xLock()
        {
            // The lock file lives inside the working folder under the name "sync". This is why
            // loading, saving and attachment listing all skip that name.
            mSync.Lock(Path.Combine(UnzippedPath, FILENAME_SYNC));
        }

        private void xLoadUnzipped()
        {
            string xmlPath = Path.Combine(UnzippedPath, mConfigFilename);
            Configuration = xLoadConfig(xmlPath, UnzippedPath);
            // With no separate save record, the config file's write time serves as the last save
            // time.
            LastSaveTime = File.GetLastWriteTime(xmlPath);

            // Only top-level files are listed, so the temp subfolder is never an attachment. Files
            // with the config extension or a name ending in "sync" are skipped.
            foreach (var fi in new DirectoryInfo(UnzippedPath).GetFiles())
                if (!fi.Extension.EndsWithI(mConfigExt) && !fi.Name.EndsWithI(FILENAME_SYNC))
                    AddAttachment(new FileAttachment() { Filename = fi.Name, SizeBytes = fi.Length });
        }

        private void xGenerateNewUnzippedPath()
        {
            // A new GUID gives each instance its own folder, so several open documents never share
            // one.
            UnzippedPath = Path.GetFullPath(Path.Combine(mAppDataPath, mAppDataUnzippedSubDir, Guid.NewGuid().ToString()));
        }

        private void xInitOpenProgress(ZipFile zip, ProgressEvent onProgress)
        {
            mTempOnProgress = onProgress;
            if (mTempOnProgress != null)
            {
                zip.ExtractProgress += zip_ExtractProgress;
                mTempExtractedSize = 0;
                mTempEntryExtractedSize = 0;
                // The progress fields are reset only when a callback is given; without one, the
                // handler is never attached.
                mTempTotalSize = ZipFileEx.CalculateTotalExtractedSize(zip);
            }
        }

        private void xInitSaveProgress(ZipFile zip, ProgressEvent onProgress)
        {
            mTempOnProgress = onProgress;
            if (mTempOnProgress != null)
            {
                zip.SaveProgress += new EventHandler<SaveProgressEventArgs>(zip_SaveProgress);
                mTempSaveComplete = false;
                mTempExtractedSize = 0;
                mTempEntryExtractedSize = 0;
                // The total is the size of every file under the working folder, subfolders
                // included.
                mTempTotalSize = new DirectoryInfo(UnzippedPath).GetFiles("*.*", SearchOption.AllDirectories).Sum(r => r.Length);
            }
        }

        private void zip_SaveProgress(object sender, SaveProgressEventArgs e)
        {
            try
            {
                if (mTempOnProgress == null || mTempSaveComplete)
                    return;

                // Within an entry, the largest byte count reported so far is kept. When the entry
                // finishes, that count moves into the running total.
                if (e.EventType == ZipProgressEventType.Saving_EntryBytesRead)
                    mTempEntryExtractedSize = Math.Max(e.BytesTransferred, mTempEntryExtractedSize);
                else if (e.EventType == ZipProgressEventType.Saving_AfterWriteEntry)
                {
                    mTempExtractedSize += mTempEntryExtractedSize;
                    mTempEntryExtractedSize = 0;
                }
                else if (e.EventType == ZipProgressEventType.Saving_AfterSaveTempArchive)
                {
                    // Events after the temporary archive is written are ignored, so the reported
                    // fraction stops there.
                    mTempSaveComplete = true;
                    return;
                }
                else return;

                if (!(sender is ZipFile))
                    return;

                // For example, with a 1000-byte total, 400 bytes already done and 150 read of the
                // current entry, this reports 0.55. Because the total is a double, a zero total
                // gives infinity or NaN instead of throwing.
                mTempOnProgress(this, (mTempExtractedSize + mTempEntryExtractedSize) / mTempTotalSize);
            }
            catch
            {
                // An exception from the callback cancels the zip operation and is then rethrown to
                // the caller of zip.Save.
                e.Cancel = true;
                throw;
            }
        }

        private void zip_ExtractProgress(object sender, ExtractProgressEventArgs e)
        {
            try
            {
                if (mTempOnProgress == null)
                    return;

                // Unlike saving, the entry count is replaced by each report, with no maximum
                // taken.
                if (e.EventType == ZipProgressEventType.Extracting_EntryBytesWritten)
                    mTempEntryExtractedSize = e.BytesTransferred;
                else if (e.EventType == ZipProgressEventType.Extracting_AfterExtractEntry)
                {
                    mTempExtractedSize += mTempEntryExtractedSize;
                    mTempEntryExtractedSize = 0;
                }
                else return;

                if (!(sender is ZipFile))
                    return;

                // This uses the same fraction as saving: completed bytes plus the current entry's
                // bytes, over the total found in xInitOpenProgress.
                mTempOnProgress(this, (mTempExtractedSize + mTempEntryExtractedSize) / mTempTotalSize);
            }
            catch
            {
                e.Cancel = true;
                throw;
            }
        }

        #endregion

        #endregion

        #region Overrides

        private void xStopAsyncSave()
        {
            if (mAsyncSave != null)
            {
                mAsyncSave.Dispose();
                mAsyncSave = null;
            }
        }

        protected override void xCopyFrom(Settings obj)
        {
            base.xCopyFrom(obj);

            var topic = obj as SettingsZip<CONFIG>;
            if (topic == null)
                throw new InvalidCastException();

            // The copy shares the source's working folder but holds no lock and is not responsible
            // for cleanup. So its Reset never deletes the folder, and its saves and XML updates
            // throw until it takes a lock of its own.
            IsCleanupResponsible = false;
            mSync.Unlock();

            Configuration = Settings.sSafeCopy(topic.Configuration);

            Attachments = Settings.sSafeCopy(topic.mAttachments);

            UnzippedPath = topic.UnzippedPath;
            SaveLocation = topic.SaveLocation;
            LastSaveTime = topic.LastSaveTime;
        }

        protected override bool xEquals(Settings obj)
        {
            if (!base.xEquals(obj))
                return xRetNotEqual();

            var topic = obj as SettingsZip<CONFIG>;
            if (topic == null)
                return xRetNotEqual();

            // LastSaveTime, the lock and cleanup responsibility are not compared. Any difference
            // in the listed fields falls through to xRetNotEqual.
            return Equals(Configuration, topic.Configuration) &&
                Attachments.AllEquals(topic.Attachments) &&
                Equals(UnzippedPath, topic.UnzippedPath) &&
                Equals(SaveLocation, topic.SaveLocation) ||
                xRetNotEqual();
        }

        protected override int xHashCode()
        {
            // The hash combines the same fields that xEquals compares, so equal instances hash
            // alike.
            return base.xHashCode() ^
                Settings.sSafeHash(Configuration) ^
                Collections.GetHashCode(Attachments) ^
                Settings.sSafeHash(UnzippedPath) ^
                Settings.sSafeHash(SaveLocation);
        }

        protected override IEnumerable<ISettings> xEnumerateSubSettings()
        {
            // The base class's sub-settings come first, then the configuration if present, then
            // each attachment.
            foreach (var s in base.xEnumerateSubSettings())
                yield return s;
            if (Configuration != null)
                yield return Configuration;
            foreach (var attachment in Settings.sSafeEnumerate(Attachments))
                yield return attachment;
        }

        #endregion
    }
}
