/*
 * Tracks which threads are alive and when each last reported progress, and runs a background task
 * that writes process status to a log file on a schedule. The static wrappers (sRunMain,
 * sActionFunc, sThreadFunc, sBackgroundWorkerFunc and others) work the same way. Each one
 * registers the running thread in a shared table keyed by thread id, calls the wrapped code,
 * passes any exception to sDumpState before rethrowing it, and unregisters the thread in a finally
 * block. Running code reports progress through sBeatHeart or sSleep, which replaces the HeartBeat
 * in its ThreadInfo entry. Two static switches set by sSetOptions decide whether threads and
 * heartbeats are recorded at all, and heartbeats start off. The instance itself is a ThreadedTask
 * whose xProcess loop does the periodic logging until it is stopped.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System;

using static System.Math ;
using Lorletor.Utils.Properties;

namespace Lorletor.Utils.Threads
{
    public class ThreadWatchdog : ThreadedTask
    {
        /// <summary>
        /// Shared by all threads and keyed by ManagedThreadId. An entry exists only between
        /// sRegisterThread and sUnregisterThread for that thread, and only while msStoreThreads is
        /// true.
        /// </summary>
        static ConcurrentDictionary<int, ThreadInfo>    msThreads = new ConcurrentDictionary<int, ThreadInfo>() ;
        static readonly ThreadBool                      msStoreThreads = new ThreadBool(true) ;
        /// <summary>
        /// Starts false, so sBeatHeart records nothing until sSetOptions turns heartbeats on.
        /// </summary>
        static readonly ThreadBool                      msStoreHeartBeats = new ThreadBool(false) ;


        public class ThreadInfo
        {
            readonly ThreadValue<HeartBeat>             mHeartBeat = new ThreadValue<HeartBeat>() ;


            public int                                  ThreadId {get;}
            public string                               ThreadName {get;}
            public HeartBeat                            HeartBeat {get {return mHeartBeat.Value;}}



            public ThreadInfo(
                int     threadId,
                string  threadName)
            {
                ThreadId = threadId ;
                ThreadName = threadName ;

                // Every entry gets a first HeartBeat when it is created, so HeartBeat is never
                // null and sBeatHeart can compare against NextHeartBeatTime straight away.
                BeatHeart(DateTime.UtcNow, Resources.Initial) ;
            }

            public void BeatHeart(DateTime utcNow, string message)
            {
                // Each beat replaces the HeartBeat with a new one built from the previous one,
                // which carries the first time forward and adds one to the count.
                mHeartBeat.Value = new HeartBeat(mHeartBeat.Value, utcNow, message) ;
            }
            public override string ToString()
            {
                return $"{ThreadId} - {ThreadName ?? "Unnamed"}" ;
            }
        }
        /// <summary>
        /// Each snapshot is never changed after construction. NextHeartBeatTime is one second after
        /// LastHeartBeatTime and is the point that sBeatHeart's time must pass before another beat
        /// is recorded. Example: a series created at 10:00:00.0 has count 1; a beat at 10:00:00.6
        /// is dropped; a beat at 10:00:01.3 gives count 2, keeps the first time 10:00:00.0 and sets
        /// the next time to 10:00:02.3.
        /// </summary>
        public class HeartBeat
        {
            public DateTime         FirstHeartBeatTime {get;}
            public DateTime         LastHeartBeatTime {get;}
            public DateTime         NextHeartBeatTime {get;}
            public string           Message {get;}
            public uint             BeatCount {get;}


            public HeartBeat(
                HeartBeat   lastHeartBeat,
                DateTime    lastHeartBeatTime,
                string      message)
            {
                // A null predecessor starts a new series, so the first time equals this beat's
                // time and the count is 1.
                if (lastHeartBeat != null)
                {
                    FirstHeartBeatTime      = lastHeartBeat.FirstHeartBeatTime ;
                    BeatCount               = lastHeartBeat.BeatCount + 1 ;
                }
                else
                {
                    FirstHeartBeatTime      = lastHeartBeatTime ;
                    BeatCount               = 1 ;
                }
                LastHeartBeatTime           = lastHeartBeatTime ;
                NextHeartBeatTime           = lastHeartBeatTime.AddSeconds(1) ;
                Message                     = message ;
            }
        }



        /// <summary>
        /// The status log is first written 300 seconds after xProcess starts and then every 3600
        /// seconds.
        /// </summary>
        public const int                                POLL_FIRST_SECS = 300 ;
        public const int                                POLL_FREQ_SECS = 3600 ;

        /// <summary>
        /// Holds the LogFile opened by xProcess. Both xProcess's finally block and Dispose dispose
        /// it and set it to null.
        /// </summary>
        private readonly ThreadValue<LogFile>           mLog = new ThreadValue<LogFile>() ;

        public string                               LogName { get; }
        public string                               LogDirectory { get; }

        public static
        void
        sRunMain<T>(
            T                   param,
            ThreadWatchdog      watchDog,
            Action<T>           thread)
        {
            sRunMain(null, param, watchDog, thread) ;
        }
        /// <summary>
        /// Runs the program's main work on the calling thread. It registers the thread, initializes
        /// Manage with execAssPath (null from the shorter overload), then calls thread(param). The
        /// finally block unregisters the thread and stops and disposes watchDog whether the work
        /// succeeded or threw. Errors during that cleanup are swallowed so they cannot replace an
        /// exception that is already propagating.
        /// </summary>
        public static
        void
        sRunMain<T>(
            string              execAssPath,
            T                   param,
            ThreadWatchdog      watchDog,
            Action<T>           thread)
        {
            try
            {
                sRegisterThread(Resources.MainEntryThread, Thread.CurrentThread) ;

                Manage.sInit(execAssPath);
                thread(param) ;
            }
            catch (Exception e)
            {
                e.sDumpState() ;
                throw ;
            }
            finally
            {
                try
                {
                    sUnregisterThread(Thread.CurrentThread) ;
                    if (watchDog != null)
                    {
                        watchDog.Stop(TaskControl.STOPREASON.Success) ;
                        watchDog.Dispose() ;
                    }
                }
                catch
                {
                    //trap shutdown issues
                }
            }
        }
        /// <summary>
        /// Startup half of a split run: it registers the calling thread and initializes Manage
        /// before calling thread(param), and it leaves the thread registered. sRunAppExit
        /// unregisters Thread.CurrentThread, so it must run on this same thread to remove the
        /// entry.
        /// </summary>
        public static
        void
        sRunAppStartup<T>(
            T                   param,
            ThreadWatchdog      watchDog,
            Action<T>           thread)
        {
            try
            {
                sRegisterThread(Resources.MainEntryThread, Thread.CurrentThread) ;
                Manage.sInit();
                thread(param) ;
            }
            catch (Exception e)
            {
                e.sDumpState() ;
                throw ;
            }
        }
        public static
        void
        sRunAppExit<T>(
            T                   param,
            ThreadWatchdog      watchDog,
            Action<T>           thread)
        {
            try
            {
                thread(param) ;
            }
            catch (Exception e)
            {
                e.sDumpState() ;
                throw ;
            }
            finally
            {
                try
                {
                    sUnregisterThread(Thread.CurrentThread) ;
                    if (watchDog != null)
                    {
                        watchDog.Stop(TaskControl.STOPREASON.Success) ;
                        watchDog.Dispose() ;
                    }
                }
                catch
                {
                    //trap shutdown issues
                }
            }
        }

        /// <summary>
        /// Unlike the wrappers that take a thread name, the service entry points neither register
        /// nor unregister a thread. They only pass exceptions to sDumpState and rethrow them.
        /// </summary>
        public static
        void
        sRunServiceStart<T>(
            T           param,
            string      name,
            Action<T>   thread)
        {
            sRunSubAction(() =>
                {
                    thread(param) ;
                }) ;
        }

        public static
        void
        sRunServiceStop(
            Action  thread)
        {
            sRunSubAction(thread) ;
        }
        public static
        void
        sRunAction(
            string          name,
            Action          thread)
        {
            sActionFunc(name, thread)();
        }
        /// <summary>
        /// Returns a wrapper instead of running the action, so registration and unregistration
        /// happen on whichever thread later invokes it. sRunAction invokes the wrapper at once on
        /// the calling thread.
        /// </summary>
        public static
        Action
        sActionFunc(
            string          name,
            Action          thread)
        {
                return () =>
                {
                    try
                    {
                        sRegisterThread(name, Thread.CurrentThread) ;
                        thread() ;
                    }
                    catch (Exception e)
                    {
                        e.sDumpState() ;
                        throw ;
                    }
                    finally
                    {
                        sUnregisterThread(Thread.CurrentThread) ;
                    }
                };
        }


        /// <summary>
        /// Reports and rethrows exceptions without touching the thread table; sSubActionFunc is the
        /// deferred form of the same wrapping.
        /// </summary>
        public static
        void
        sRunSubAction(
            Action  func)
        {
            try
            {
                func() ;
            }
            catch (Exception e)
            {
                e.sDumpState() ;
                throw ;
            }
        }

        public static
        Action
        sSubActionFunc(
            Action      func)
        {
            return () =>
            {
                try
                {
                    func() ;
                }
                catch (Exception e)
                {
                    e.sDumpState() ;
                    throw ;
                }
            };
        }
        /// <summary>
        /// Wraps a ThreadStart the same way sActionFunc wraps an Action. A new Thread started with
        /// the result registers itself under name on entry and removes itself on exit.
        /// </summary>
        public static
        ThreadStart
        sThreadFunc(
              string          name,
              ThreadStart     thread)
        {
            return () =>
            {
                try
                {
                    sRegisterThread(name, Thread.CurrentThread) ;
                    thread() ;
                }
                catch (Exception e)
                {
                    e.sDumpState() ;
                    throw ;
                }
                finally
                {
                    sUnregisterThread(Thread.CurrentThread) ;
                }
            };
        }
         /// <summary>
         /// Wraps a BackgroundWorker DoWork handler the same way. Registration applies to the
         /// thread that runs the handler, and sender and args are passed through unchanged.
         /// </summary>
         public static
        DoWorkEventHandler
        sBackgroundWorkerFunc(
              string          name,
              DoWorkEventHandler     thread)
        {
            return (object sender, DoWorkEventArgs args) =>
            {
                try
                {
                    sRegisterThread(name, Thread.CurrentThread) ;
                    thread(sender, args) ;
                }
                catch (Exception e)
                {
                    e.sDumpState() ;
                    throw ;
                }
                finally
                {
                    sUnregisterThread(Thread.CurrentThread) ;
                }
            };
        }



        static public
        void
        sSetOptions(
            bool    recordThreads,
            bool    recordHeartbeats)
        {
            // Both flags change for all threads at once. Turning thread storage off also clears
            // the table, and later unregister calls then return early because their entries are
            // already gone.
            msStoreThreads.Value = recordThreads ;
            msStoreHeartBeats.Value = recordHeartbeats ;
            if (!msStoreThreads.Value)
            {
                msThreads.Clear() ;
            }
        }
        static public
        void
        sRegisterThread(
            string      name,
            Thread      thread)
        {
            // The name is set only when the thread has none, so an existing name is kept, and this
            // happens even when recording is off.
            if (thread.Name == null)
            {
                thread.Name = name ;
            }
            if (!msStoreThreads.Value)
            {
                return ;
            }
            // Registering the same id again replaces its entry, which restarts the heartbeat count
            // at 1.
            msThreads[thread.ManagedThreadId] = new ThreadInfo(thread.ManagedThreadId, thread.Name) ;
        }
        static public
        void
        sUnregisterThread(
            Thread      thread)
        {
            if (!msStoreThreads.Value)
            {
                return ;
            }
            ThreadInfo ti ;
            msThreads.TryRemove(thread.ManagedThreadId, out ti) ;
        }
        /// <summary>
        /// Returns null for an unregistered id, and for every id once thread storage has been
        /// turned off.
        /// </summary>
        static public
        ThreadInfo
        sTryGetThread(
            int     id)
        {
            ThreadInfo ti ;
            if (msThreads.TryGetValue(id, out ti))
            {
                return ti ;
            }
            return null ;
        }
        static public
        void
        sBeatHeart(
            Thread  thread,
            DateTime    utcNow)
        {
            sBeatHeart(thread, utcNow, Resources.Default) ;
        }
         static public
        void
        sBeatHeart(
            Thread  thread,
            DateTime    utcNow,
            string  message)
        {
            // A beat is dropped when heartbeats are off, when the thread is not registered, or
            // when utcNow is not later than NextHeartBeatTime. This limits updates to about one
            // per second per thread.
            if (!msStoreHeartBeats.Value)
            {
                return ;
            }
             ThreadInfo ti = sTryGetThread(thread.ManagedThreadId) ;
             if (ti == null)
             {
                 return ;
             }
              if (utcNow > ti.HeartBeat.NextHeartBeatTime)
             {
                // A null message is stored as an empty string.
                ti.BeatHeart(utcNow, message ?? String.Empty) ;
             }
        }
            static public
        void
        sSleep(
            int ms)
        {
            sSleep(ms, DateTime.UtcNow) ;
        }
        /// <summary>
        /// Records a default heartbeat before sleeping, so a thread that waits in a loop through
        /// sSleep still shows progress.
        /// </summary>
        static public
        void
        sSleep(
            int         ms,
            DateTime    utcNow)
        {
            sBeatHeart(Thread.CurrentThread, utcNow) ;
            Thread.Sleep(ms); 
        }

        public ThreadWatchdog(
            string              logName,
            string              logDirectory)
            : base(Resources.ThreadWatchdog)
        {
            LogName = logName ;
            LogDirectory = logDirectory ;
        }

        /// <summary>
        /// Stops the task with a Cancel reason before the base disposal, then disposes the log,
        /// ignoring any failure there.
        /// </summary>
        public override void Dispose()
        {
            Stop(TaskControl.STOPREASON.Cancel) ;

            base.Dispose() ;
            try
            {
                mLog.Value?.Dispose(); mLog.Value = null; 
            }
            catch (Exception )
            {
            }
        }

        protected override void xProcess()
        {
            // create log directory
            try
            {
                // A failure to create the directory is ignored here.
                Directory.CreateDirectory(LogDirectory) ;
            }
            catch
            {
            }

            // The first write is delayed by POLL_FIRST_SECS. Each later write is scheduled
            // POLL_FREQ_SECS after the time the previous write ran.
            DateTime    nextTime = DateTime.UtcNow.AddSeconds(POLL_FIRST_SECS) ;
            try
            {
                // Disposes any log left over from an earlier run before opening a new one.
                mLog.Value?.Dispose() ;
                mLog.Value = new LogFile(LogName, LogDirectory) {RemoveBadChars = false} ;

                while (mCtrl.ShouldContinue)
                {
                    DateTime currTime = DateTime.UtcNow ;
                    // Sleeps in 1000 ms steps instead of until nextTime, so ShouldContinue is
                    // checked about once a second and a stop request does not wait for the hour to
                    // pass.
                    if (currTime < nextTime)
                    {
                        mCtrl.Sleep(1000) ;
                    }
                    else
                    {
                        nextTime = currTime.AddSeconds(POLL_FREQ_SECS) ;
                        try
                        {
                            // If building or writing the status fails, the exception text is
                            // written instead. A failure of that write too is ignored, so the loop
                            // keeps running.
                            mLog.Value.PrintBasic(Resources.RecordThreadStacks, Applications.sGenerateProcessStatus(true));
                        }
                        catch (Exception e)
                        {
                            try
                            {
                                mLog.Value.PrintBasic(Resources.RecordThreadStacks, e.ToString(), false);
                            }
                            catch { }
                        }
                    }
                }
            }
            catch (Exception_ThreadShouldEnd)
            {
                throw ;
            }
            catch (Exception)
            {
            }
            finally
            {
                try
                {
                    mLog.Value?.Dispose(); mLog.Value = null; 
                }
                catch (Exception )
                {
                }
            }
        }
    }
}
