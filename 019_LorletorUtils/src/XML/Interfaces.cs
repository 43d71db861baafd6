using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Lorletor.Utils.XML
{
    /// <summary>
    /// Change counting and property change listeners of a view model (see ViewModel).
    /// </summary>
    public interface IViewModel : INotifyPropertyChanged
    {
        int SettingsPropChangedRealListenCount { get; }
        int SettingsPropChangedRecordedListenCount { get; }
        object[] SettingsPropChangedRecordedListeners { get; }
        bool SettingsHasChanged { get; }

        void SubscribePropertyChanged(object listener, PropertyChangedEventHandler callback);
        void UnsubscribePropertyChanged(object listener, PropertyChangedEventHandler callback);
        void DEBUGPrintDelegateLeak();
        int GetChangeCount();
        void ResetChangeCount();
    }

    /// <summary>
    /// Run once a tree has been loaded: parent links and per-object hooks.
    /// </summary>
    public interface IPostLoadProcessing
    {
        void PostLoadProcessing();
        void PostLoadProcessingSelfOnly();
    }

    /// <summary>
    /// A node of an XML-stored settings tree (see Settings).
    /// </summary>
    public interface ISettings : ICloneable, IViewModel, INotifyPropertyChanged, IPostLoadProcessing
    {
        ISettings SettingsParent { get; }
        bool SettingsIsHashCodeObjectRef { get; }

        void CopyFrom(object obj);
        IEnumerable<ISettings> GetAllSubSettings();
        IEnumerable<ISettings> GetDirectSubSettings();
        void SetObjectRefHashCode(bool enabled);
        void BuildParentTree();
        void BuildParentTree(IEnumerable<ISettings> children);
        void BuildParentTree(ISettings child);
        void DetachChild(ISettings child);
        T FindParent<T>() where T : class;
        object FindParent(Type type);
        ISettings FindTopParent();
        void Save(string path);
        byte[] SerializeToBinary();
        void DEBUGPrintDelegateLeaks();
        void ResetAllChangeCounts();
    }

    /// <summary>
    /// Settings that carry an ID for lookups (see SettingsIdentifiable).
    /// </summary>
    public interface ISettingsIdentifiable : ISettings
    {
        string ID { get; set; }
        bool LEGACYIGNOREDIsIDValid { get; }

        ISettingsIdentifiable GenerateNewID();
        ISettingsIdentifiable GenerateAllNewIDs();
        bool IsSameID(ISettingsIdentifiable rhs);
        bool IsSameID(string id);
        ISettingsIdentifiable FindIdentifable(string id);
    }

    /// <summary>
    /// A copyable collection of settings values that reports its changes through OnChanged (see
    /// SettingsDictionary and SettingsList).
    /// </summary>
    public interface ISettingsCollection : ICloneable
    {
        event EventHandler OnChanged;

        void CopyFrom(object obj);
        object New();
        bool AllEquals(ISettingsCollection obj);
        int GetAllHashCodes();
        IEnumerable<ISettings> GetSubSettings();
    }

    /// <summary>
    /// A settings document kept in a working folder and saved as a config file or zip (see
    /// SettingsZip).
    /// </summary>
    public interface ISettingsZip : ISettings, IDisposable
    {
        string DisplayTitle { get; }
        IEnumerable<SettingsZipBase.FileAttachment> Attachments { get; set; }
        string UnzippedPath { get; }
        string UnzippedTempPath { get; }
        string SaveLocation { get; set; }
        bool IsCleanupResponsible { get; set; }
        DateTime LastSaveTime { get; set; }
        string AppDataPath { get; }
        IEnumerable<SettingsZipBase.FileAttachment> AttachmentsImages { get; set; }
        IEnumerable<SettingsZipBase.FileAttachment> AttachmentsAudio { get; set; }

        void Reset();
        void New();
        void Load(string path, bool ignoreAttachments, bool autoConvert, SettingsZipBase.ProgressEvent onProgress);
        void LoadConfig(string path);
        void LoadZip(string path, bool ignoreAttachments, SettingsZipBase.ProgressEvent onProgress);
        void AttachUnzipped(string path);
        void Save();
        void Save(SettingsZipBase.ProgressEvent onProgress);
        void Save(string path, SettingsZipBase.ProgressEvent onProgress);
        void SaveConfig(string path);
        void SaveZip(string path, SettingsZipBase.ProgressEvent onProgress);
        void UpdateUnzippedXML(bool async);
        SettingsZipBase.FileAttachment AddAttachment(string path);
        SettingsZipBase.FileAttachment AddAttachment(FileInfo fi);
        void AddAttachment(SettingsZipBase.FileAttachment attachment);
        void RemoveAttachment(SettingsZipBase.FileAttachment attachment);
        string GetFullPath(SettingsZipBase.FileAttachment attachment);
        string GetFullPath(string path);
        IEnumerable<SettingsZipBase.FileAttachment> FindAttachmentsByExt(IEnumerable<string> exts);
        IEnumerable<SettingsZipBase.FileAttachment> FindAttachmentsImages();
        IEnumerable<SettingsZipBase.FileAttachment> FindAttachmentsAudio();
        SettingsZipBase.FileAttachment FindAttachment(string filename);
        void BuildParentTreeAttachmentsOnly();
        IEnumerable<ISettingsZip> FindOtherUnsaved();
    }

    /// <summary>
    /// Settings that describe their own editing screen into a SettingsUIMap.
    /// </summary>
    public interface ISettingsUIMap
    {
        void GenerateUIMap(object data, string parentPropPath, ISettingsUIMapFramepartMulti map);
    }

    /// <summary>
    /// A SettingsUIMap element holding several children.
    /// </summary>
    public interface ISettingsUIMapFramepartMulti
    {
        List<SettingsUIMap.Element> Children { get; set; }
    }

    /// <summary>
    /// A SettingsUIMap element holding one child.
    /// </summary>
    public interface ISettingsUIMapFramepartSingle
    {
        SettingsUIMap.Element Child { get; set; }
    }

    /// <summary>
    /// A SettingsUIMap element shown with a label.
    /// </summary>
    public interface ISettingsUIMapLabelled
    {
        string Label { get; set; }
        bool UseLeftLabel { get; set; }
    }
}
