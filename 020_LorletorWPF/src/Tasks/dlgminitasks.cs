/*
 * Runs threaded tasks behind a small modal window that appears only if the work outlasts a short
 * delay. The static helpers build the window with one task, start the task, and poll until the
 * task is done or the delay passes. They show the window modally only if the task is still busy,
 * then rethrow the first task failure to the caller. Each task is shown by a UCMiniTask in gTasks.
 * The window refuses to close while any task is busy and closes itself when the last one
 * completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Media;
using Lorletor.Utils;
using Lorletor.Utils.Threads;
using Lorletor.WPF.Gfx;
using Lorletor.WPF.Properties;
using Lorletor.Utils.XML;
using JetBrains.Annotations;

namespace Lorletor.WPF.Tasks
{
	public partial class DlgMiniTasks
	{
		public const double DEFAULT_WIDTH = 300;
		public const double DEFAULT_DELAYSHOWSECS = 0.5;

		public bool IsBusy
		{
			// The window counts as busy while any task control is incomplete. With no task
			// controls it is not busy.
			get { return gTasks.Children.OfType<UCMiniTask>().Any(uc => !uc.IsComplete); }
		}

		public static void sLoadZip(Window win, ILoadImages loader, ScalingImageUri icon, double showAfterSecs, ISettingsZip zip, 
			string path, bool ignoreAttachments, bool autoConvert)
		{
			// IgnoreAttachments and AutoConvert are flags added on top of Load.
			SettingsZipTask.MODE mode = SettingsZipTask.MODE.Load;
			if(ignoreAttachments)
				mode |= SettingsZipTask.MODE.IgnoreAttachments;
			if(autoConvert)
				mode |= SettingsZipTask.MODE.AutoConvert;

			ThreadedTask task = new SettingsZipTask(zip, path, mode).GenerateThreadedTask("Load zip.", false);
			sRunTask(win, loader, icon, showAfterSecs, Properties.Resources.Open, Properties.Resources.OpenDetail, task, true, true);
		}

		public static void sSaveZip(Window win, ILoadImages loader, ScalingImageUri icon, double showAfterSecs, ISettingsZip zip, 
			string path)
		{
			SettingsZipTask.MODE mode = SettingsZipTask.MODE.Save;

			ThreadedTask task = new SettingsZipTask(zip, path, mode).GenerateThreadedTask("Save zip.", false);
			sRunTask(win, loader, icon, showAfterSecs, Properties.Resources.Save, Properties.Resources.SaveDetail, task, true, true);
		}

		public static void sRunTask(Window win, ILoadImages loader, ScalingImageUri icon, double showAfterSecs, [__(Null.OK)] string title, [__(Null.OK)] string detail, 
			TaskUnit task, bool canCancel, bool needsStart)
		{
			sRunTask(win, loader, icon, showAfterSecs, title, detail, task.GenerateThreadedTask(title, false), canCancel, needsStart);
		}

		public static void sRunTask(Window win, ILoadImages loader, ScalingImageUri icon, double showAfterSecs, [__(Null.OK)] string title, [__(Null.OK)] string detail,
			ThreadedTask task, bool canCancel, bool needsStart)
		{
			DlgMiniTasks dlg = new DlgMiniTasks(loader.LoadImage(icon.Image128), title, detail, null);
			dlg.AddTask(task, null, canCancel, needsStart);
			sRunTasks(win, dlg, showAfterSecs);
			// This runs after the wait or the modal dialog returns, so a failure on the task
			// thread resurfaces as an exception on the caller's thread.
			dlg.RefireTaskExceptions();
		}


		/// <summary>
		/// Returns true only when the process started and exited before the task was told to end. A
		/// null Process or a cancellation leaves it false. ret is written by the task and read
		/// after sRunTask returns.
		/// </summary>
		public static bool sRunAndWaitProcess(Window win, ILoadImages loader, ScalingImageUri icon, double showAfterSecs, 
			string title, string detail, ProcessStartInfo startInfo)
		{
			bool ret = false;
			SimpleTask waiter = new SimpleTask($"Run and await Process {startInfo.FileName}.", 
				(TaskControl ctrl, object parameter) =>
				{
					using(Process p = Process.Start(startInfo))
					{
						if (p == null)
							return;
							// A 1 ms wait plus a 20 ms sleep per loop lets the task check
							// ShouldEnd between short waits, instead of blocking until the process
							// exits.
							while (!p.WaitForExit(1))
							{
								if (ctrl.ShouldEnd)
									return;
								ctrl.Sleep(20);
							}
						ret = true;
					}
				});

			sRunTask(win, loader, icon, showAfterSecs, title, detail, waiter, true, true);
			return ret;
		}

		public static void sRunTasks(Window win, DlgMiniTasks dlg, double showAfterSecs)
		{
			// With the default of 0.5 seconds, a task that finishes within half a second never
			// shows the window. A value of 0 or less skips the wait and shows the window at once
			// if the task is busy.
			if (showAfterSecs > 0)
			{
				DateTime now = DateTime.UtcNow;
				DateTime stop = now.AddSeconds(showAfterSecs);
				while(dlg.IsBusy)
				{
					if(now > stop)
						break;
					ThreadWatchdog.sSleep(1);
					now = DateTime.UtcNow;
				}
			}

			if (dlg.IsBusy)
				dlg.ShowDialog(win);
		}

		public DlgMiniTasks([__(Null.OK)] ImageSource icon, [__(Null.Maybe)] string title, [__(Null.Maybe)] string detail, [__(Null.OK)] double? width)
		{
			this.InitializeComponent();
			iIcon.Source = icon;
			txtTitle.Text = title;
			txtDetails.Text = detail;
			// A null width falls back to DEFAULT_WIDTH, which is 300.
			this.AutoSizeToContent(width ?? DEFAULT_WIDTH, null);
		}


		public void AddTask(ThreadedTask task, [__(Null.OK)] string title, bool canCancel, bool needsStart)
		{
			UCMiniTask uc = new UCMiniTask(task, title, canCancel) { HasTopBar = true };
			// The OnComplete subscription is what lets the window close itself once no task
			// remains busy.
			uc.OnComplete += uc_OnComplete;


			gTasks.Children.Add(uc);

			// When needsStart is false, the task is not started here.
			if(needsStart)
				task.Start();
		}

		public IEnumerable<Exception> GetTaskExceptions()
		{
			// Only completed tasks with a non-null Result are checked, and only a FailureResult
			// that is an Exception is yielded.
			IEnumerable<UCMiniTask> got = gTasks.Children.OfType<UCMiniTask>().Where(ucm => ucm.IsComplete && ucm.Task.Result != null);
			foreach(UCMiniTask u in got)
				if(u.Task.Result.FailureResult is Exception ex)
				{
					yield return ex;
				}
		}

		public void RefireTaskExceptions()
		{
			// Only the first failure is rethrown; any later ones are not raised.
			Exception ex = GetTaskExceptions().FirstOrDefault();
			if (ex != null)
				throw ex;
		}

		private void WindowModal_Closing(object sender, CancelEventArgs e)
		{
			// While any task is busy, each close attempt plays the asterisk sound and is vetoed.
			if(IsBusy)
			{
				SystemSounds.Asterisk.Play();
				e.Cancel = true;
			}
		}

		private void WindowModal_Closed(object sender, EventArgs e)
		{
			// Disposing each control stops its timer and sends its task a cancel stop.
			foreach(UCMiniTask u in gTasks.Children.OfType<UCMiniTask>())
				u.Dispose();
		}

		private void uc_OnComplete(object sender, EventArgs e)
		{
			// Each completion checks all task controls, so the window closes only when the last
			// task finishes.
			if(!IsBusy)
				Close();
		}
	}
}
