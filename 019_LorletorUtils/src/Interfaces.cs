using System.Collections.Generic;
using System.Windows.Forms;

namespace Lorletor.Utils
{
    /// <summary>
    /// A job that can be asked to stop.
    /// </summary>
    public interface IAmCancellable
    {
        void Cancel();
    }

    /// <summary>
    /// Progress display of a LongRunningTask.
    /// </summary>
    public interface IShowProgressBars
    {
        void AddProgressBar(int steps);
        void ProgressMade(int step);
        void ProgressTick();
    }

    /// <summary>
    /// Stage text display of a LongRunningTask.
    /// </summary>
    public interface IDisplayStageMessages
    {
        void NewStage(string stage);
        void UpdateStage(string stage);
    }

    /// <summary>
    /// Message boxes of a LongRunningTask: message and caption.
    /// </summary>
    public interface IDisplayPopupMessages
    {
        void PopupMessage(string message, string caption);
    }

    /// <summary>
    /// Log file of a LongRunningTask.
    /// </summary>
    public interface IHandleLogFiles
    {
        void WriteLogEvent(string format, params object[] args);
    }

    /// <summary>
    /// The older serial jobs; same members as LongRunningTask.
    /// </summary>
    public abstract class LongRunningTaskOld : LongRunningTask
    {
    }

    /// <summary>
    /// A source read one byte at a time.
    /// </summary>
    public interface IByteReader
    {
        /// <summary>
        /// Reads the next byte into b; false when there is none.
        /// </summary>
        bool ReadByte(ref byte b);

        /// <summary>
        /// Drops whatever is left to read.
        /// </summary>
        void ReadDiscard();
    }

    /// <summary>
    /// Settings that can report their own sanity issues (see SanityChecking).
    /// </summary>
    public interface ISanityCheckable
    {
        IEnumerable<SanityIssue> AnalyseSanity(ISanityCheckable topParent);
        IEnumerable<ISanityCheckable> GetSanityCheckableChildren();
    }

    /// <summary>
    /// Tag of a toolstrip item that remembers the visibility it was last set to (see
    /// ToolStripItemTag).
    /// </summary>
    public interface IToolStripItemTag
    {
        bool IntendedVisible { get; }

        void SetVisible(ToolStripItem item, bool visible);
    }

    /// <summary>
    /// A panel or page that can be folded to a header.
    /// </summary>
    public interface IExpandable
    {
        bool Expanded { get; set; }
    }

    /// <summary>
    /// An optional feature offered by an object of type T.
    /// </summary>
    public class Feature<T>
    {
    }

    /// <summary>
    /// An object that lists the optional features it offers.
    /// </summary>
    public interface IHaveExtraFeatures<T>
    {
        List<Feature<T>> Features();
    }
}

namespace Lorletor.Utils.Wizards
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// A wizard run step by step by a wizard window (see LinearScript).
    /// </summary>
    public interface IWizardScript : INotifyPropertyChanged
    {
        bool IsStarted { get; }
        bool IsFinished { get; }
        bool IsCancelled { get; }
        bool CanMoveBack { get; }

        void Start();
        IWizardView CreateView();
        void MoveNext();
        void MoveBack();
        void Skip();
        void Finish();
        void Cancel();
        void Reset();
        void ResetAll();
    }

    /// <summary>
    /// The view of one wizard step; the script disposes it when the step changes.
    /// </summary>
    public interface IWizardView : INotifyPropertyChanged, IDisposable
    {
        bool CanMoveBack { get; }
        bool CanReset { get; }
        bool CanResetAll { get; }
    }

    /// <summary>
    /// The data of one wizard step; packed with the script's saved state.
    /// </summary>
    public interface IWizardModel : XML.ISettings
    {
        IWizardScript Script { get; set; }

        void Reset();
    }

    /// <summary>
    /// Extra settings a script packs besides its steps.
    /// </summary>
    public interface IPackedExtra : XML.ISettings
    {
    }
}
