/*
 * Checks ThreadedTask through SimpleTask and through a task that never ends by itself. The tests
 * cover the results of a normal handler and a throwing one, a blocking Stop that cancels, and an
 * asynchronous stop that ends with success. They also check that Files.sSafeSaveAction replaces
 * the file when its action succeeds and restores the old file when the action throws. xWaitIdle
 * polls IsBusyTS for at most ten seconds, so a stuck task fails its test instead of hanging it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Lorletor.Utils;
using Xunit;

namespace Dallatia.Tests.Utils
{
    public class TaskTests
    {
        private class EndlessTask : ThreadedTask
        {
            public EndlessTask() : base("endless") { }

            protected override void xProcess()
            {
                // This recorded try is what the Stop test finds as "Looping" in the task's logs.
                mCtrl.RecordTry("Looping", true);
                // The loop has no exit of its own; it ends only through the stops that the tests
                // send.
                while (true)
                    mCtrl.Sleep(5);
            }
        }

        private static void xWaitIdle(ThreadedTask task)
        {
            var sw = Stopwatch.StartNew();
            while (task.IsBusyTS && sw.ElapsedMilliseconds < 10000)
                Thread.Sleep(5);
            Assert.False(task.IsBusyTS);
        }

        [Fact]
        public void SimpleTask_RunsHandlerAndRecordsSuccess()
        {
            object seen = null;
            using (var task = new SimpleTask("simple", (ctrl, p) => { seen = p; }))
            {
                // The value given to Start reaches the handler as p.
                task.Start("param");
                xWaitIdle(task);

                Assert.Equal("param", seen);
                Assert.Equal(true, task.Result.SuccessResult);
                Assert.Null(task.Result.FailureResult);
            }
        }

        [Fact]
        public void SimpleTask_HandlerException_IsTheFailureResult()
        {
            using (var task = new SimpleTask("failing", (ctrl, p) => { throw new InvalidOperationException("boom"); }))
            {
                task.Start(null);
                xWaitIdle(task);

                // The handler's exception becomes the failure result itself, keeping its type and
                // message.
                Assert.Equal("boom", Assert.IsType<InvalidOperationException>(task.Result.FailureResult).Message);
            }
        }

        [Fact]
        public void Stop_EndsARunningTask_AsCancelled()
        {
            using (var task = new EndlessTask())
            {
                task.Start();
                Assert.True(task.IsBusyTS);

                // IsBusyTS is checked right after this call with no wait, so Stop must return only
                // once the task is idle.
                task.Stop(TaskControl.STOPREASON.Cancel);

                Assert.False(task.IsBusyTS);
                // A cancel leaves a string as the failure result, not an exception.
                Assert.IsType<string>(task.Result.FailureResult);
                Assert.Contains(task.TakeLogs, r => r.Action == "Looping");
            }
        }

        [Fact]
        public void StopAsync_WithSuccess_EndsTheTaskSuccessfully()
        {
            using (var task = new EndlessTask())
            {
                task.Start();
                // StopAsync returns at once, so the test waits for idle before reading the result.
                task.StopAsync(TaskControl.STOPREASON.Success);
                xWaitIdle(task);

                // A stop with the Success reason leaves no failure result.
                Assert.Null(task.Result.FailureResult);
            }
        }
    }

    public class FilesTests
    {
        [Fact]
        public void SafeSaveAction_ReplacesOnSuccess_AndRestoresOnFailure()
        {
            string path = Path.Combine(Path.GetTempPath(), "dallatia-safesave-" + Guid.NewGuid() + ".txt");
            try
            {
                File.WriteAllText(path, "old");

                Files.sSafeSaveAction(path, () =>
                {
                    // While the action runs, the old file has been moved out of the path, so the
                    // action writes into a path that is free.
                    Assert.False(File.Exists(path));
                    File.WriteAllText(path, "new");
                });
                Assert.Equal("new", File.ReadAllText(path));

                Assert.Throws<IOException>(() => Files.sSafeSaveAction(path, () =>
                {
                    File.WriteAllText(path, "partial");
                    throw new IOException("disk full");
                }));
                // After the failing action, the partial write is gone and the previous content is
                // back.
                Assert.Equal("new", File.ReadAllText(path));
                // Only the target file remains with that name prefix, so no backup or temporary
                // copy is left behind.
                Assert.Single(Directory.GetFiles(Path.GetDirectoryName(path), Path.GetFileName(path) + "*"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
