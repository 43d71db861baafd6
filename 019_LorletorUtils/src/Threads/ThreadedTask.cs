using System;
using System.Threading;
using Lorletor.Utils.Threads;

namespace Lorletor.Utils
{
    /// <summary>
    /// Thrown inside a worker to unwind it because it has been asked to end.
    /// </summary>
    public class Exception_ThreadShouldEnd : Exception
    {
        public Exception_ThreadShouldEnd() : base() { }
        public Exception_ThreadShouldEnd(string message) : base(message) { }
    }

    /// <summary>
    /// Receives the debug lines of a running task (see TaskControl.PrintDebugLine).
    /// </summary>
    public interface IDebugLog
    {
        void PrintDebugLine(string line);
    }

    /// <summary>
    /// A log window fed from a worker thread; every member may be called from any thread.
    /// </summary>
    public interface ILoggedTaskOutputTS
    {
        bool HasUserCancelledTS { get; }
        string CurrentTaskTS { get; }
        bool UseProgressTS { get; }
        bool EnableTimePrintTS { get; }
        int CurrentProgressTS { get; }
        int MaxProgressTS { get; }

        void SetProgressTS(int currentProgress, int maxProgress);
        void AddLogEntryTS(string line, Exception ex);
        void AddLogEntryTS(string line);
        void AddLogEntryTS(string line, string currentTask);
        void AddLogEntryTS(string line, string currentTask, int currentProgress);
        void AddLogEntryTS(string line, string currentTask, int currentProgress, int maxProgress);
        void AddLogEntryTS(string line, int currentProgress, int maxProgress);
        void SetLogOptionsTS(bool useProgress, bool enableTimePrint);
        void SetFinishedTS();
    }

    /// <summary>
    /// A job run on its own background thread, steered and watched through its TaskControl:
    /// Start runs xProcess, Stop asks it to end and waits, and Status, TakeLogs and Result report
    /// on it from any thread.
    /// </summary>
    public abstract class ThreadedTask : IDisposable, IThreadSafe
    {
        /// <summary>
        /// How a window showing the task presents it.
        /// </summary>
        public enum DISPLAYMODE
        {
            Normal,
            Readonly,
            Readonly_NoBars,
            Discrete,
            Log,
            CREATE_RECORD_AND_RECORDING_WINDOW
        }

        protected readonly TaskControl mCtrl = new TaskControl();

        private readonly object mGate = new object();
        private Thread mThread;
        private DISPLAYMODE mDisplayMode = DISPLAYMODE.Normal;

        protected ThreadedTask(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public DISPLAYMODE DisplayMode
        {
            get { return mDisplayMode; }
        }

        /// <summary>
        /// True from Start until xProcess has returned.
        /// </summary>
        public bool IsBusyTS
        {
            get { return mCtrl.ThreadCom.IsRunning; }
        }

        public TaskControl.CurrentStatus Status
        {
            get { return mCtrl.Status; }
        }

        /// <summary>
        /// Null until the task has finished; then holds its success or failure result.
        /// </summary>
        public TaskControl.TaskResult Result
        {
            get { return mCtrl.Result; }
        }

        public TaskControl.LogEntry[] TakeLogs
        {
            get { return mCtrl.TakeLogs; }
        }

        public void SetDebugLoggers(IDebugLog[] loggers)
        {
            mCtrl.SetDebugLoggers(loggers);
        }

        /// <summary>
        /// Starts xProcess on a new background thread; a task still running is stopped first.
        /// </summary>
        public virtual void Start()
        {
            lock (mGate)
            {
                Stop(TaskControl.STOPREASON.Cancel);

                mCtrl.Reset();
                mCtrl.ThreadCom.IsRunning = true;
                mThread = new Thread(ThreadWatchdog.sThreadFunc(Name, xRun))
                {
                    IsBackground = true,
                    Name = Name
                };
                try
                {
                    mThread.Start();
                }
                catch
                {
                    mCtrl.ThreadCom.IsRunning = false;
                    mThread = null;
                    throw;
                }
            }
        }

        /// <summary>
        /// Asks the task to end and waits until it has. Called from the task's own thread it only
        /// asks.
        /// </summary>
        public void Stop(TaskControl.STOPREASON reason)
        {
            Thread thread = mThread;
            if (thread == null)
                return;

            StopAsync(reason);
            if (thread == Thread.CurrentThread)
                return;

            mCtrl.WaitForStopped();
            thread.Join();
        }

        /// <summary>
        /// Asks the task to end without waiting for it.
        /// </summary>
        public void StopAsync(TaskControl.STOPREASON reason)
        {
            if (IsBusyTS)
                mCtrl.SignalStop(reason);
        }

        public virtual void Dispose()
        {
            Stop(TaskControl.STOPREASON.Cancel);
            mCtrl.CleanupDebug();
        }

        protected abstract void xProcess();

        protected void xSetDisplayMode(DISPLAYMODE mode)
        {
            mDisplayMode = mode;
        }

        private void xRun()
        {
            try
            {
                xProcess();
            }
            catch (TaskControl.ExceptionStopped ex)
            {
                // A stop asked with Success ends the task successfully; any other reason fails it.
                if (mCtrl.Result == null)
                {
                    if (ex.Reason == TaskControl.STOPREASON.Success)
                        mCtrl.RecordResultSuccess(null);
                    else
                        mCtrl.RecordResultFailure(ex.Message);
                }
            }
            catch (Exception ex)
            {
                if (mCtrl.Result == null)
                    mCtrl.RecordResultFailure(ex);
            }
            finally
            {
                // Every finished task holds a result, so readers need no null check after the end.
                if (mCtrl.Result == null)
                    mCtrl.RecordResultSuccess(null);
                mCtrl.ThreadCom.IsRunning = false;
            }
        }
    }
}
