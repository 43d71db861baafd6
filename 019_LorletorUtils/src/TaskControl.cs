/*
 * Tracks a running task's progress, status text, log entries, result and cancellation, and runs
 * work bodies under such a control. TaskControl keeps a locked CurrentStatus and log list that
 * worker code updates through the Record and stage/step calls, while readers take snapshot copies
 * through Status and TakeLogs. Each update is also passed to the attached logger outputs outside
 * the lock. Cancellation goes through the shared ThreadCom: SignalStop sets it, and
 * EnsureShouldContinue, Sleep and SleepRequests turn it into ExceptionStopped on the worker
 * thread. ThreadedMultiTask loops on the worker, pulsing and draining queued requests, and
 * TaskUnit hands a TaskControl to a process body.
 */
using Lorletor.Utils.Threads;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Lorletor.Utils.Properties;

namespace Lorletor.Utils
{
   public class TaskControl: IThreadSafe
   {
      /// <summary>
      /// Entries appended by xRecordLog and drained by TakeLogs; every access locks the list
      /// itself.
      /// </summary>
      private readonly List<LogEntry> mLogEntries = new List<LogEntry>();
      /// <summary>
      /// Controls added by RegisterChildTask; every access locks the list, and readers only get
      /// array copies.
      /// </summary>
      private readonly List<TaskControl> mChildTasks = new List<TaskControl>();
      /// <summary>
      /// Live status shared between the worker and readers; every access locks this object, and
      /// Status hands out copies.
      /// </summary>
      private readonly CurrentStatus mStatus = new CurrentStatus();
      /// <summary>
      /// Milliseconds to pause after each stage or step change; 0 turns the pause off.
      /// </summary>
      private readonly ThreadInt mStageDelays = new ThreadInt(0);
      /// <summary>
      /// Milliseconds to pause after each status update and each log record; 0 turns the pause off.
      /// </summary>
      private readonly ThreadInt mStatusDelays = new ThreadInt(0);
      /// <summary>
      /// Optional debug text sink, swapped atomically by GiveDebug and CleanupDebug and locked
      /// around each write.
      /// </summary>
      private StreamWriter mDebugStream = null;
      /// <summary>
      /// Replaced as a whole through Interlocked.Exchange, so a loop over it works on one complete
      /// array with nulls already filtered out.
      /// </summary>
      private IDebugLog[] mDebugLoggers = new IDebugLog[0];
      private ILoggedTaskOutputTS[] mLoggers = new ILoggedTaskOutputTS[0];
      /// <summary>
      /// Null until a result is recorded and again after ResetResult.
      /// </summary>
      private TaskResult mResult = null;

      /// <summary>
      /// Holds the cancel flag and reason, the running state and the request queue that
      /// ThreadedMultiTask serves.
      /// </summary>
      private readonly ThreadCom mThreadCom = new ThreadCom();

      /// <summary>
      /// Thrown on the worker once a stop has been signalled; Reason is ThreadCom's stored cancel
      /// reason cast back, so a Success stop also unwinds through this exception.
      /// </summary>
      public class ExceptionStopped:Exception_ThreadShouldEnd
      {
         public readonly STOPREASON Reason;

         public ExceptionStopped( STOPREASON reason ):base( Resources.UserCancelled )
         {
            Reason = reason;
         }
      }

      /// <summary>
      /// Action text plus optional detail; TryingStage entries render with a trailing ellipsis,
      /// StageDone entries without.
      /// </summary>
      public class ActionDetail
      {
         public string Action;
         public string Detail;
         public ENTRYTYPE EntryType;

         public enum ENTRYTYPE { TryingStage, StageDone }

         public ActionDetail()
         {
            // The default is the Idle action with empty detail as StageDone, so ToString gives the
            // Idle text alone.
            Reset();
         }

         public ActionDetail( string action, string detail, ENTRYTYPE entryType )
         {
            Action = action;
            Detail = detail;
            EntryType = entryType;
         }

         public ActionDetail( ActionDetail rhs )
         {
            Action = rhs.Action;
            Detail = rhs.Detail;
            EntryType = rhs.EntryType;
         }

         public virtual void Reset()
         {
            Action = Resources.Idle;
            Detail = string.Empty;
            EntryType = ENTRYTYPE.StageDone;
         }

         /// <summary>
         /// Example: Action "Copy", Detail "a.txt" as TryingStage gives "Copy: a.txt..."; as
         /// StageDone with empty detail it gives "Copy". An empty Action gives "" whatever the
         /// detail.
         /// </summary>
         public override string ToString()
         {
            if ( string.IsNullOrEmpty( Action ) ) {
               return "";
            }
            if ( EntryType == ENTRYTYPE.StageDone ) {
               if ( string.IsNullOrEmpty( Detail ) ) {
                  return Action;
               } else {
                  return Action + ": " + Detail;
               }
            } else {
               if ( string.IsNullOrEmpty( Detail ) ) {
                  return Action + "...";
               } else {
                  return Action + ": " + Detail + "...";
               }
            }
         }
      }

      /// <summary>
      /// Stamped with local time at construction, which is when xRecordLog records it.
      /// </summary>
      public class LogEntry:ActionDetail
      {
         public DateTime Time;

         public LogEntry( string action, string detail, ENTRYTYPE entryType ):base( action, detail, entryType )
         {
            Time = DateTime.Now;
         }
      }

      /// <summary>
      /// Adds stage and step counters and a separate Status line to the action. The two ID counters
      /// only rise, on each stage or step change, so two snapshots with different IDs mark a change
      /// even when the counts match; only Reset sets them back to 0.
      /// </summary>
      public class CurrentStatus:ActionDetail
      {
         private int mCurrentStepID;
         private int mCurrentStageID;
         private int mStepDone;
         private int mStepTotal;
         private int mStageDone;
         private int mStageTotal;
         /// <summary>
         /// True until a stage or step call sets the counts; Reset and ClearAllStages set it again.
         /// </summary>
         private bool mProgressUnknown = true;
         /// <summary>
         /// Only replaced when a record call passes a non-null status, so it can outlive several
         /// Action updates.
         /// </summary>
         public string Status = "";
         public ENTRYTYPE StatusType;
         public bool ShowSteps = true;
         public bool SuccessfulActive = false;

         public bool IsProgressUnknown
         {
            get {
               return mProgressUnknown;
            }
         }

         public int StepDone {
            get {
               return mStepDone;
            }
         }

         public int StepTotal {
            get {
               return mStepTotal;
            }
         }

         public int StageDone {
            get {
               return mStageDone;
            }
         }

         public int StageTotal {
            get {
               return mStageTotal;
            }
         }

         public int CurrentStepID {
            get {
               return mCurrentStepID;
            }
         }

         public int CurrentStageID {
            get {
               return mCurrentStageID;
            }
         }

         /// <summary>
         /// Wraps Status in the dots format only while it is a TryingStage status.
         /// </summary>
         public string StatusFull {
            get {
               if ( StatusType == ENTRYTYPE.TryingStage ) {
                  return string.Format( Resources.TextDots, Status );
               } else {
                  return Status;
               }
            }
         }

         public CurrentStatus()
         {}

         public CurrentStatus( string action, string detail, ENTRYTYPE entryType ):base( action, detail, entryType )
         {}

         /// <summary>
         /// Field-by-field copy, taken under the TaskControl lock to build the snapshots that
         /// Status returns.
         /// </summary>
         public CurrentStatus( CurrentStatus rhs ):base( rhs )
         {
            mCurrentStepID = rhs.mCurrentStepID;
            mCurrentStageID = rhs.mCurrentStageID;
            mStepDone = rhs.mStepDone;
            mStepTotal = rhs.mStepTotal;
            mStageDone = rhs.mStageDone;
            mStageTotal = rhs.mStageTotal;
            mProgressUnknown = rhs.mProgressUnknown;
            Status = rhs.Status;
            StatusType = rhs.StatusType;
            ShowSteps = rhs.ShowSteps;
            SuccessfulActive = rhs.SuccessfulActive;
         }

         public override void Reset()
         {
            base.Reset();
            mCurrentStepID = 0;
            mCurrentStageID = 0;
            mStepDone = 0;
            mStepTotal = 0;
            mStageDone = 0;
            mStageTotal = 0;
            mProgressUnknown = true;
            Status = string.Empty;
            StatusType = ENTRYTYPE.TryingStage;
            ShowSteps = true;
            SuccessfulActive = false;
         }

         /// <summary>
         /// Zeroes the counts but leaves both IDs, Action and Status as they are.
         /// </summary>
         public void ClearAllStages()
         {
            mStepDone = 0;
            mStepTotal = 0;
            mStageDone = 0;
            mStageTotal = 0;
            mProgressUnknown = true;
         }

         /// <summary>
         /// Begins at stage 0 of totalStages with 0 of totalSteps done, bumping both IDs with no
         /// check for an unchanged stage.
         /// </summary>
         public void StartFirstStage( int totalSteps, int totalStages )
         {
            ++mCurrentStageID;
            ++mCurrentStepID;
            mStageDone = 0;
            mStageTotal = totalStages;
            mStepDone = 0;
            mStepTotal = totalSteps;
            mProgressUnknown = false;
         }

         public void StartNextStage( int totalSteps )
         {
            StartStage( mStageDone+1, totalSteps );
         }

         /// <summary>
         /// Does nothing when stageDone equals the current stage, so a repeated call neither resets
         /// steps nor takes a new totalSteps. stageDone is clamped to StageTotal, and reaching the
         /// last stage marks all its steps done. Example: StageTotal 3, StageDone 1, StartStage(5,
         /// 10) gives StageDone 3, StepTotal 10, StepDone 10.
         /// </summary>
         public void StartStage( int stageDone, int totalSteps )
         {
            if ( stageDone != mStageDone ) {
               ++mCurrentStageID;
               ++mCurrentStepID;

               mStageDone = stageDone;
               if ( mStageDone > mStageTotal ) {
                  mStageDone = mStageTotal;
               }

               mStepTotal = totalSteps;

               if ( mStageDone == mStageTotal ) {
                  mStepDone = mStepTotal;
               } else {
                  mStepDone = 0;
               }

               mProgressUnknown = false;
            }
         }

         public void StartNextStep()
         {
            StartNextStep( 1 );
         }

         public void StartNextStep( int stepsDone )
         {
            StartStep( mStepDone + stepsDone );
         }

         /// <summary>
         /// Ignored when stepDone equals the current count; clamped only from above, to StepTotal.
         /// Example: StepTotal 4, StepDone 3, StartNextStep(2) calls StartStep(5), which stores 4.
         /// </summary>
         public void StartStep( int stepDone )
         {
            if ( stepDone != mStepDone ) {
               ++mCurrentStepID;
               mStepDone = stepDone;
               if ( mStepDone > mStepTotal ) {
                  mStepDone = mStepTotal;
               }

               mProgressUnknown = false;
            }
         }

         /// <summary>
         /// Fills both counters without changing either ID.
         /// </summary>
         public void CompleteAllStages()
         {
            mStepDone = mStepTotal;
            mStageDone = mStageTotal;

            mProgressUnknown = false;
         }

         /// <summary>
         /// Unlike the base, keys on Status and StatusType but still appends Detail; an empty
         /// Status gives "" even when Action is set.
         /// </summary>
         public override string ToString()
         {
            if ( string.IsNullOrEmpty( Status ) ) {
               return "";
            }
            if ( StatusType == ENTRYTYPE.StageDone ) {
               if ( string.IsNullOrEmpty( Detail ) ) {
                  return Status;
               } else {
                  return Status + ": " + Detail;
               }
            } else {
               if ( string.IsNullOrEmpty( Detail ) ) {
                  return Status + "...";
               } else {
                  return Status + ": " + Detail + "...";
               }
            }
         }
      }

      /// <summary>
      /// Exactly one field gets the result, chosen by success, and the other stays null; a null
      /// result leaves both null.
      /// </summary>
      public class TaskResult
      {
         public readonly object SuccessResult = null;
         public readonly object FailureResult = null;

         public TaskResult( bool success, object result )
         {
            if ( success ) {
               SuccessResult = result;
            } else {
               FailureResult = result;
            }
         }
      }

      /// <summary>
      /// Extra wake-up test for SleepRequests; returning true ends the wait early.
      /// </summary>
      public delegate bool CheckEvent();

      /// <summary>
      /// Numbered from 1 and passed to ThreadCom.Cancel as an int; EnsureShouldContinue casts the
      /// stored reason back.
      /// </summary>
      public enum STOPREASON { Cancel = 1, Success }

      /// <summary>
      /// Copy taken under the lock, so later registrations don't change a returned array.
      /// </summary>
      public TaskControl[] ChildTasks
      {
         get
         {
            lock ( mChildTasks ) {
               return ( mChildTasks.ToArray() );
            }
         }
      }

      /// <summary>
      /// Returns and removes all pending entries in one locked step, so each entry is handed out
      /// once; a second call straight after gets an empty array.
      /// </summary>
      public LogEntry[] TakeLogs
      {
         get
         {
            lock ( mLogEntries ) {
               LogEntry[] answer = mLogEntries.ToArray();
               mLogEntries.Clear();
               return ( answer );
            }
         }
      }

      /// <summary>
      /// Returns a copy, so callers read the fields without the lock and never see an update half
      /// applied.
      /// </summary>
      public CurrentStatus Status
      {
         get
         {
            lock ( mStatus ) {
               return new CurrentStatus( mStatus );
            }
         }
      }

      public TaskResult Result
      {
         get { return mResult; }
      }

      public bool ShouldEnd
      {
         get { return mThreadCom.IsCancelled; }
      }

      public bool ShouldContinue
      {
         get { return !mThreadCom.IsCancelled; }
      }

      public ThreadCom ThreadCom
      {
         get { return mThreadCom; }
      }

      /// <summary>
      /// Clears result, children, logs and status, sets each logger back to 0 of 1, and resets
      /// ThreadCom last. Debug sinks and logger outputs stay attached.
      /// </summary>
      public void Reset()
      {
         ResetResult();

         lock ( mChildTasks ) { mChildTasks.Clear(); }

         lock ( mLogEntries ) { mLogEntries.Clear(); }

         lock ( mStatus ) { mStatus.Reset(); }

         foreach ( ILoggedTaskOutputTS logger in mLoggers ) {
            logger.SetProgressTS( 0, 1 );
         }

         mThreadCom.Reset();
      }

      /// <summary>
      /// The reason is stored as an int on ThreadCom and read back by EnsureShouldContinue.
      /// </summary>
      public void SignalStop( STOPREASON reason )
      {
         mThreadCom.Cancel( ( int ) reason );
      }

      /// <summary>
      /// Requests a Cancel stop unless a stop is already signalled, keeping any earlier reason,
      /// then polls with sSleep(1) until ThreadCom stops reporting running; there is no timeout.
      /// </summary>
      public void WaitForStopped()
      {
         if ( !mThreadCom.IsCancelled ) {
            mThreadCom.Cancel( ( int ) STOPREASON.Cancel );
         }
         while ( this.ThreadCom.IsRunning ) {
            ThreadWatchdog.sSleep( 1 );
         }
      }

      /// <summary>
      /// Null input becomes an empty array and null elements are dropped; the new array is swapped
      /// in atomically, so a concurrent PrintDebugLine uses either the old or the new set.
      /// </summary>
      public void SetDebugLoggers( IDebugLog[] loggers )
      {
         Interlocked.Exchange( ref mDebugLoggers, ( loggers ?? new IDebugLog[ 0 ] ).Where( ( r ) => { return r != null; } ).ToArray() );
      }

      public void SetLoggerOutputs( ILoggedTaskOutputTS[] loggers )
      {
         Interlocked.Exchange( ref mLoggers, ( loggers ?? new ILoggedTaskOutputTS[ 0 ] ).Where( ( r ) => { return r != null; } ).ToArray() );
      }

      public void RegisterChildTask( TaskControl subTask )
      {
         lock ( mChildTasks ) {
            mChildTasks.Add( subTask );
         }
      }

      public void UnregisterChildTask( TaskControl subTask )
      {
         lock ( mChildTasks ) {
            mChildTasks.Remove( subTask );
         }
      }

      /// <summary>
      /// The cancellation point used by the sleeps and delays; the thrown exception unwinds the
      /// worker's code.
      /// </summary>
      public void EnsureShouldContinue()
      {
         if ( mThreadCom.IsCancelled ) {
            throw new ExceptionStopped( ( STOPREASON ) mThreadCom.CancelReason );
         }
      }

      /// <summary>
      /// Signals the stop and then runs the same check, so the reason given here is the one the
      /// thrown exception carries unless a stop was already signalled.
      /// </summary>
      public void DoNotContinue( STOPREASON stopReason )
      {
         SignalStop( stopReason );
         EnsureShouldContinue();
      }

      public void End()
      {
      }

      /// <summary>
      /// Waits of 5 ms or less sleep once; longer ones sleep in 5 ms slices until the UTC deadline,
      /// checking for a stop before each slice and once more at the end. Example: Sleep(12) runs
      /// three sSleep(5) slices, ending after about 15 ms.
      /// </summary>
      public void Sleep( int ms )
      {
         if ( ms <= 5 ) {
            EnsureShouldContinue();
            ThreadWatchdog.sSleep( ms );
         } else {
            DateTime now = DateTime.UtcNow;
            DateTime timeout = now.AddMilliseconds( ms );
            do {
               EnsureShouldContinue();
               ThreadWatchdog.sSleep( 5 );
               now = DateTime.UtcNow;
            } while ( now < timeout );
         }
         EnsureShouldContinue();
      }

      public void SleepRequests( int ms )
      {
         SleepRequests( ms, ( CheckEvent[] ) null );
      }

      /// <summary>
      /// Waits up to ms but returns early when ThreadCom has unprocessed requests or an extra check
      /// returns true; a signalled stop throws ExceptionStopped instead. At the deadline it returns
      /// normally.
      /// </summary>
      public void SleepRequests( int ms, CheckEvent[] extraChecks )
      {
         DateTime now = DateTime.UtcNow;
         for ( DateTime timeout = DateTime.UtcNow.AddMilliseconds( ms ); now < timeout; now = DateTime.UtcNow ) {
            EnsureShouldContinue();

            if ( mThreadCom.UnprocessedRequestCount > 0 ) {
               break;
            }

            if ( extraChecks != null ) {
               // Any stops at the first check that returns true, so later checks are not called in
               // that pass.
               if ( extraChecks.Any( ( r )=> { return r(); } ) ) {
                  break;
               }
            }

            ThreadWatchdog.sSleep( 1, now );
         }
      }

      /// <summary>
      /// Also pushes the flag to each logger, keeping that logger's current time-print option.
      /// </summary>
      public void ShowSteps( bool val )
      {
         lock ( mStatus ) { mStatus.ShowSteps = val; }

         foreach ( ILoggedTaskOutputTS logger in mLoggers ) {
            logger.SetLogOptionsTS( val, logger.EnableTimePrintTS );
         }
      }

      public void SetSuccessfulButStillActive()
      {
         lock ( mStatus ) { mStatus.SuccessfulActive = true; }
      }

      /// <summary>
      /// Logger progress goes back to 0 of 1, matching Reset.
      /// </summary>
      public void ClearAllStages()
      {
         lock ( mStatus ) { mStatus.ClearAllStages(); }

         foreach ( ILoggedTaskOutputTS logger in mLoggers ) {
            logger.SetProgressTS( 0, 1 );
         }
      }

      /// <summary>
      /// Disabling sets both delays to 0 rather than keeping the given values.
      /// </summary>
      public void EnableDelays( bool enable, int stageDelayMS, int statusDelayMS )
      {
         mStageDelays.Value = enable ? stageDelayMS : 0;
         mStatusDelays.Value = enable ? statusDelayMS : 0;
      }

      /// <summary>
      /// Each stage and step method updates the status under the lock, then passes progress to the
      /// loggers outside it, then applies the stage delay, which can throw ExceptionStopped.
      /// </summary>
      public void StartFirstStage( int totalSteps, int totalStages )
      {
         lock ( mStatus ) { mStatus.StartFirstStage( totalSteps, totalStages ); }

         foreach ( ILoggedTaskOutputTS logger in mLoggers ) {
            logger.SetProgressTS( 0, totalSteps );
         }

         if ( mStageDelays.Value > 0 ) {
            Sleep( mStageDelays.Value );
         }
      }

      public void StartNextStage( int totalSteps )
      {
         lock ( mStatus ) { mStatus.StartNextStage( totalSteps ); }

         foreach ( ILoggedTaskOutputTS logger in mLoggers ) {
            logger.SetProgressTS( 0, totalSteps );
         }

         if ( mStageDelays.Value > 0 ) {
            Sleep( mStageDelays.Value );
         }
      }

      /// <summary>
      /// Loggers are set to 0 of totalSteps even when the status ignores an unchanged stage or
      /// marks the last stage's steps done.
      /// </summary>
      public void StartStage( int stageDone, int totalSteps )
      {
         lock ( mStatus ) { mStatus.StartStage( stageDone, totalSteps ); }

         foreach ( ILoggedTaskOutputTS logger in mLoggers ) {
            logger.SetProgressTS( 0, totalSteps );
         }

         if ( mStageDelays.Value > 0 ) {
            Sleep( mStageDelays.Value );
         }
      }

      /// <summary>
      /// Loggers advance from their own CurrentProgressTS and MaxProgressTS rather than from the
      /// status counters.
      /// </summary>
      public void StartNextStep()
      {
         lock ( mStatus ) { mStatus.StartNextStep(); }

         foreach ( ILoggedTaskOutputTS logger in mLoggers ) {
            logger.SetProgressTS( logger.CurrentProgressTS+1, logger.MaxProgressTS );
         }

         if ( mStageDelays.Value > 0 ) {
            Sleep( mStageDelays.Value );
         }
      }

      /// <summary>
      /// The status clamps at StepTotal; the loggers get CurrentProgressTS plus stepsDone without
      /// that clamp.
      /// </summary>
      public void StartNextStep( int stepsDone )
      {
         lock ( mStatus ) { mStatus.StartNextStep( stepsDone ); }

         foreach ( ILoggedTaskOutputTS logger in mLoggers ) {
            logger.SetProgressTS( logger.CurrentProgressTS+stepsDone, logger.MaxProgressTS );
         }

         if ( mStageDelays.Value > 0 ) {
            Sleep( mStageDelays.Value );
         }
      }

      /// <summary>
      /// Loggers receive stepDone as given, without the status clamp.
      /// </summary>
      public void StartStep( int stepDone )
      {
         lock ( mStatus ) { mStatus.StartStep( stepDone ); }

         foreach ( ILoggedTaskOutputTS logger in mLoggers ) {
            logger.SetProgressTS( stepDone, logger.MaxProgressTS );
         }

         if ( mStageDelays.Value > 0 ) {
            Sleep( mStageDelays.Value );
         }
      }

      /// <summary>
      /// Loggers are set to their own maximum, matching the filled status counters.
      /// </summary>
      public void CompleteAllStages()
      {
         lock ( mStatus ) { mStatus.CompleteAllStages(); }

         foreach ( ILoggedTaskOutputTS logger in mLoggers ) {
            logger.SetProgressTS( logger.MaxProgressTS, logger.MaxProgressTS );
         }

         if ( mStageDelays.Value > 0 ) {
            Sleep( mStageDelays.Value );
         }
      }

      /// <summary>
      /// The action becomes the Status line only when setAsStatus is true; otherwise null is passed
      /// and the previous Status stays.
      /// </summary>
      public void RecordTry( string action, bool setAsStatus )
      {
         if ( setAsStatus ) {
            xRecordStatus( action, string.Empty, ActionDetail.ENTRYTYPE.TryingStage, action );
         } else {
            xRecordStatus( action, string.Empty, ActionDetail.ENTRYTYPE.TryingStage, null );
         }
         xRecordLog( action, string.Empty, ActionDetail.ENTRYTYPE.TryingStage );
      }

      public void RecordTry( string action, string detail, bool setAsStatus )
      {
         RecordTry( action, detail, setAsStatus, false );
      }

      /// <summary>
      /// Example: action "Copy" with detail "a.txt" and combine on gives a Status built by
      /// TextColonText from both; with an empty detail the action alone is used.
      /// </summary>
      public void RecordTry( string action, string detail, bool setAsStatus, bool combineForStatus )
      {
         if ( setAsStatus ) {
            if ( !combineForStatus || string.IsNullOrEmpty( detail ) ) {
               xRecordStatus( action, detail, ActionDetail.ENTRYTYPE.TryingStage, action );
            } else {
               xRecordStatus( action, detail, ActionDetail.ENTRYTYPE.TryingStage, string.Format( Resources.TextColonText, action, detail ) );
            }
         } else {
            xRecordStatus( action, detail, ActionDetail.ENTRYTYPE.TryingStage, null );
         }
         xRecordLog( action, detail, ActionDetail.ENTRYTYPE.TryingStage );
      }

      /// <summary>
      /// A null status keeps the current Status line, while an empty string replaces it, since only
      /// null is skipped.
      /// </summary>
      public void RecordTry( string action, string detail, string status )
      {
         xRecordStatus( action, detail, ActionDetail.ENTRYTYPE.TryingStage, status );
         xRecordLog( action, detail, ActionDetail.ENTRYTYPE.TryingStage );
      }

      public void RecordDone( string action, bool setAsStatus )
      {
         if ( setAsStatus ) {
            xRecordStatus( action, string.Empty, ActionDetail.ENTRYTYPE.StageDone, action );
         } else {
            xRecordStatus( action, string.Empty, ActionDetail.ENTRYTYPE.StageDone, null );
         }
         xRecordLog( action, string.Empty, ActionDetail.ENTRYTYPE.StageDone );
      }

      public void RecordDone( string action, string detail, bool setAsStatus )
      {
         RecordDone( action, detail, setAsStatus, false );
      }

      public void RecordDone( string action, string detail, bool setAsStatus, bool combineForStatus )
      {
         if ( setAsStatus ) {
            if ( !combineForStatus || string.IsNullOrEmpty( detail ) ) {
               xRecordStatus( action, detail, ActionDetail.ENTRYTYPE.StageDone, action );
            } else {
               xRecordStatus( action, detail, ActionDetail.ENTRYTYPE.StageDone, string.Format( Resources.TextColonText, action, detail ) );
            }
         } else {
            xRecordStatus( action, detail, ActionDetail.ENTRYTYPE.StageDone, null );
         }
         xRecordLog( action, detail, ActionDetail.ENTRYTYPE.StageDone );
      }

      public void RecordDone( string action, string detail, string status )
      {
         xRecordStatus( action, detail, ActionDetail.ENTRYTYPE.StageDone, status );
         xRecordLog( action, detail, ActionDetail.ENTRYTYPE.StageDone );
      }

      /// <summary>
      /// Replaces any earlier result, so the last Record call wins.
      /// </summary>
      public void RecordResultSuccess( object result )
      {
         Interlocked.Exchange( ref mResult, new TaskResult( true, result ) );
      }

      public void RecordResultFailure( object result )
      {
         Interlocked.Exchange( ref mResult, new TaskResult( false, result ) );
      }

      public void ResetResult()
      {
         Interlocked.Exchange( ref mResult, null );
      }

      /// <summary>
      /// Reads each sink field once into a local, so a concurrent swap can't change it mid-use;
      /// write and logger exceptions are swallowed, so a failing sink doesn't raise into the
      /// caller.
      /// </summary>
      public void PrintDebugLine( string line )
      {
         StreamWriter sw = mDebugStream;
         if ( sw != null ) {
            lock ( sw ) {
               try {
                  sw.WriteLine( line );
                  sw.Flush();
               } catch {}
            }
         }

         IDebugLog[] debugLoggers = mDebugLoggers;
         if ( debugLoggers != null ) {
            foreach ( IDebugLog debugLogger in debugLoggers ) {
               try {
                  debugLogger.PrintDebugLine( line );
               } catch {}
            }
         }
      }

      /// <summary>
      /// Takes ownership: the previous stream is flushed and closed first, and this one is closed
      /// by the next GiveDebug or CleanupDebug.
      /// </summary>
      public void GiveDebug( StreamWriter sw )
      {
         CleanupDebug();
         Interlocked.Exchange( ref mDebugStream, sw );
      }

      public void CleanupDebug()
      {
         // The field is cleared before closing, so new PrintDebugLine calls stop using the stream,
         // and the lock waits for a write already in progress on it.
         StreamWriter sw = Interlocked.Exchange( ref mDebugStream, null );
         if ( sw != null ) {
            lock ( sw ) {
               try {
                  sw.Flush();
                  sw.Close();
                  sw.Dispose();
               } catch {}
            }
         }
      }

      public void WatchdogBeatHeart( DateTime utcNow )
      {
         // Beats for the thread that calls it, not for any thread tied to this control.
         ThreadWatchdog.sBeatHeart( Thread.CurrentThread, utcNow );
      }

      private void xRecordLogTry( string action, string detail )
      {
         xRecordLog( action, detail, ActionDetail.ENTRYTYPE.TryingStage );
      }

      private void xRecordLogDone( string action, string detail )
      {
         xRecordLog( action, detail, ActionDetail.ENTRYTYPE.StageDone );
      }

      /// <summary>
      /// Each Record call ends here after xRecordStatus, so with status delays on, every record
      /// pauses twice.
      /// </summary>
      private void xRecordLog( string action, string detail, ActionDetail.ENTRYTYPE type )
      {
         LogEntry entry = new LogEntry( action, detail, type );
         lock ( mLogEntries ) {
            mLogEntries.Add( entry );
         }

         if ( mStatusDelays.Value > 0 ) {
            Sleep( mStatusDelays.Value );
         }
      }

      private void xRecordStatusTry( string action, string detail, string status )
      {
         xRecordStatus( action, detail, ActionDetail.ENTRYTYPE.TryingStage, status );
      }

      private void xRecordStatusDone( string action, string detail, string status )
      {
         xRecordStatus( action, detail, ActionDetail.ENTRYTYPE.StageDone, status );
      }

      /// <summary>
      /// Updates the live status and copies the step counts under the lock, then formats one line
      /// for the loggers outside it. Example: action "Copy", detail "a.txt", TryingStage gives
      /// TextColonText of both, then wrapped in TextDots. Loggers get the status as a separate
      /// argument only when it is non-empty.
      /// </summary>
      private void xRecordStatus( string action, string detail, ActionDetail.ENTRYTYPE type, string status )
      {
         int stepsDone, stepsTotal;

         lock ( mStatus ) {
            mStatus.Action = action;
            mStatus.Detail = detail;
            mStatus.EntryType = type;
            // Null keeps the current Status and StatusType; Action, Detail and EntryType are
            // updated every time.
            if ( status != null ) {
               mStatus.Status = status;
               mStatus.StatusType = type;
            }

            stepsDone = mStatus.StepDone;
            stepsTotal = mStatus.StepTotal;
         }

         if ( mLoggers.Length > 0 ) {
            string line = string.Format( Resources.TextColonText, action, detail );
            if ( type == ActionDetail.ENTRYTYPE.TryingStage ) {
               line = string.Format( Resources.TextDots, line );
            }

            foreach ( ILoggedTaskOutputTS logger in mLoggers ) {
               if ( string.IsNullOrEmpty( status ) ) {
                  logger.AddLogEntryTS( line, stepsDone, stepsTotal );
               } else {
                  logger.AddLogEntryTS( line, status, stepsDone, stepsTotal );
               }
            }
         }

         if ( mStatusDelays.Value > 0 ) {
            Sleep( mStatusDelays.Value );
         }
      }
   }

   /// <summary>
   /// Worker loop serving requests queued on ThreadCom: callers enqueue with AddRequest and collect
   /// responses by id, while subclasses handle each request in xProcessRequest between
   /// xInitProcessing and xDeinitProcessing.
   /// </summary>
   public abstract class ThreadedMultiTask: ThreadedTask
   {
      /// <summary>
      /// Single handles one request per loop pass, Batch up to the batch size, and All until the
      /// queue is empty.
      /// </summary>
      public enum REQUEST_PROC_MODE { Single = 0, Batch, All }

      /// <summary>
      /// Pulse interval and also the idle wait between passes; xSetPulseFrequency keeps it at least
      /// 1 ms.
      /// </summary>
      private ThreadInt mPulseFrequenceMs = new ThreadInt( 1000 );
      private REQUEST_PROC_MODE mProcReqMode = REQUEST_PROC_MODE.Single;
      private int mProcReqBatchSize = 10;

      protected ThreadedMultiTask( string name ):base( name )
      {}

      public ThreadCom.RequestedTaskID AddRequest( ThreadCom.Request request )
      {
         return mCtrl.ThreadCom.RequestStart( request );
      }

      public bool TryTakeCompletedRequest( ThreadCom.RequestedTaskID id, out ThreadCom.Response response )
      {
         return mCtrl.ThreadCom.TryTakeCompleteResponse( id, out response );
      }

      public ThreadCom.Response TakeCompletedRequest( ThreadCom.RequestedTaskID id )
      {
         return mCtrl.ThreadCom.TakeCompleteResponse( id );
      }

      public ThreadCom.Response TakeCompletedRequest( ThreadCom.RequestedTaskID id, int blockMs )
      {
         return mCtrl.ThreadCom.TakeCompleteResponse( id, blockMs );
      }

      public ThreadCom.Response TakeCompletedRequest( ThreadCom.RequestedTaskID id, int blockMs, TaskControl blockingMode )
      {
         return mCtrl.ThreadCom.TakeCompleteResponse( id, blockMs, blockingMode );
      }

      public bool TakeCompletedRequest( ThreadCom.RequestedTaskID id, int blockMs, TaskControl blockingMode, out ThreadCom.Response response )
      {
         return mCtrl.ThreadCom.TakeCompleteResponse( id, blockMs, blockingMode, out response );
      }

      public bool IsRequestProcessing( ThreadCom.RequestedTaskID id )
      {
         return mCtrl.ThreadCom.IsRequestProcessing( id );
      }

      public bool IsRequestComplete( ThreadCom.RequestedTaskID id )
      {
         return mCtrl.ThreadCom.IsRequestComplete( id );
      }

      public void SetIgnoreResponse( ThreadCom.RequestedTaskID id )
      {
         mCtrl.ThreadCom.SetIgnoreResponse( id );
      }

      protected abstract void xInitProcessing();
      protected abstract void xDeinitProcessing();
      protected abstract ThreadCom.Response xProcessRequest( ThreadCom.Request request );

      protected void xSetRequestProcessingMode( REQUEST_PROC_MODE mode, int batchSize )
      {
         mProcReqMode = mode;
         mProcReqBatchSize = batchSize;
      }

      /// <summary>
      /// Init runs before the try, so if it throws, xDeinitProcessing is not called. Each pass
      /// beats the watchdog, pulses when due, handles requests as the mode allows, and sleeps only
      /// when none were handled, waking early once a request arrives.
      /// </summary>
      protected override void xProcess()
      {
         xInitProcessing();

         DateTime lastPulse = DateTime.UtcNow;

         try {
            while ( mCtrl.ShouldContinue ) {
               DateTime now = DateTime.UtcNow;

               mCtrl.WatchdogBeatHeart( now );

               // Send regular pulse updates for tasks that need to run with time dependencies
               if ( now > lastPulse ) {
                  xProcessPulse( now );
                  // The next pulse is scheduled from this pass's time, so a slow pass pushes later
                  // pulses back rather than bunching them.
                  lastPulse = now.AddMilliseconds( mPulseFrequenceMs.Value );
               }

               int requestsProcessed = 0;

               while ( mCtrl.ShouldContinue ) {
                  ThreadCom.RequestedTask task = mCtrl.ThreadCom.RequestProcessNext();
                  if ( task == null ) {
                     break;
                  } else {
                     ++requestsProcessed;
                     // Each taken request gets a response: a stop exception is stored as Failed
                     // and rethrown to end the loop, while other exceptions are stored as Failed
                     // and the loop goes on.
                     try {
                        ThreadCom.Response response = xProcessRequest( task.RequestData );
                        mCtrl.ThreadCom.RequestProcessComplete( task, response );
                     } catch ( Exception_ThreadShouldEnd ex ) {
                        mCtrl.ThreadCom.RequestProcessComplete( task, new ThreadCom.Response.Failed( ex ) );
                        throw;
                     } catch ( Exception ex ) {
                        mCtrl.ThreadCom.RequestProcessComplete( task, new ThreadCom.Response.Failed( ex ) );
                     }
                  }

                  // Keep looping immediately after processing a request until we run out
                  // of requests or we hit the limit specified by the request processing mode
                  // for this instance
                  if ( mProcReqMode == REQUEST_PROC_MODE.Single ||
                       (mProcReqMode == REQUEST_PROC_MODE.Batch && requestsProcessed >= mProcReqBatchSize) ) {
                     break;
                  }
               }

               // Sleep until we need to process again
               if ( requestsProcessed == 0 ) {
                  mCtrl.SleepRequests( mPulseFrequenceMs.Value );
               }
            }
         } catch ( TaskControl.ExceptionStopped ) {
            throw;
         } catch ( Exception ex ) {
            try {
               xFailureDetected( ex );
            } catch {}
         } finally {
            // Runs on every exit once init has succeeded, stops included; its exceptions are
            // swallowed.
            try {
               xDeinitProcessing();
            } catch {}
         }
      }

      protected virtual void xProcessPulse( DateTime utcNow )
      {}

      protected virtual void xFailureDetected( Exception ex )
      {}

      protected void xSetPulseFrequency( int timeMS )
      {
         // Values below 1 become 1, so the pulse and idle wait never drop to zero.
         mPulseFrequenceMs.Value = Math.Max( timeMS, 1 );
      }
   }

   /// <summary>
   /// Process stores the control in mCtrl before xProcess runs, so xProcess can use it for status
   /// and cancellation; GenerateThreadedTask wraps this unit in a SimpleTask.
   /// </summary>
   public abstract class TaskUnit
   {
      protected TaskControl mCtrl = null;

      protected TaskUnit()
      {}

      public virtual void Process( TaskControl ctrl )
      {
         Process( ctrl, null );
      }

      public virtual void Process( TaskControl ctrl, object parameter )
      {
         mCtrl = ctrl;
         xProcess( parameter );
      }

      protected abstract void xProcess( object parameter );

      public ThreadedTask GenerateThreadedTask( string name, bool start )
      {
         return GenerateThreadedTask( name, start, null );
      }

      /// <summary>
      /// With start false the task comes back unstarted; if Start throws, the new task is disposed
      /// and the exception rethrown, so the caller gets no half-started task.
      /// </summary>
      public ThreadedTask GenerateThreadedTask( string name, bool start, object parameter )
      {
         SimpleTask answer = new SimpleTask( name, this );
         if ( start ) {
            try {
               answer.Start( parameter );
            } catch {
               answer.Dispose();
               throw;
            }
         }
         return answer;
      }

      /// <summary>
      /// Runs a delegate as the process body; a null delegate makes processing do nothing.
      /// </summary>
      public class Simple: TaskUnit
      {
         public delegate void SimpleProcess( TaskControl ctrl, object parameter );

         public SimpleProcess TaskProcess { get; private set; }

         public Simple( SimpleProcess process )
         {
            TaskProcess = process;
         }

         protected override void xProcess( object parameter )
         {
            TaskProcess?.Invoke( mCtrl, parameter );
         }
      }
   }
}
