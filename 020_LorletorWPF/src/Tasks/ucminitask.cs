/*
 * Shows the progress of one ThreadedTask. A DispatcherTimer, started when the control loads, polls
 * Task.Status on the UI thread every 5 ms. While the task is busy, the timer updates the progress
 * bar and status text. Once the task is no longer busy, the control marks itself complete, stops
 * the timer and raises OnComplete. The cancel button requests an asynchronous stop and keeps a
 * cancelling message in the status.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Lorletor.Utils;
using Lorletor.WPF.Properties;
using JetBrains.Annotations;

namespace Lorletor.WPF.Tasks
{
	public partial class UCMiniTask : IDisposable
	{
		[NotNull]
		public ThreadedTask Task { get; private set; }

		public bool IsComplete { get; private set; }

		public bool HasTopBar
		{
			get { return sepTopLine.Visibility == Visibility.Visible; }
			set { sepTopLine.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
		}

		public string Title { get; private set; }

		private DispatcherTimer mTimer;
		private string mForceMessage;

		public event EventHandler OnComplete;

		public UCMiniTask(ThreadedTask task, string title, bool canCancel)
		{
			this.Task = task;
			this.Title = title;
			this.InitializeComponent();

			// This DispatcherTimer constructor starts the timer, so it is stopped immediately.
			// Polling begins only in UserControl_Loaded.
			this.mTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(5), DispatcherPriority.Normal, this.xTimer, this.Dispatcher);
			this.mTimer.Stop();

			this.txtStatus.Text = string.Empty;
			this.HasTopBar = false;
			this.pbStatus.Value = 0;
			this.pbStatus.Maximum = 1;
			this.btCancel.Visibility = canCancel ? Visibility.Visible : Visibility.Collapsed;
		}


		public void Dispose()
		{
			mTimer.Stop();
			if (Task != null)
				Task.Stop(TaskControl.STOPREASON.Cancel);
		}

		private void xComplete()
		{
			this.pbStatus.Maximum = 1;
			this.pbStatus.Value = 1;
			this.pbStatus.IsIndeterminate = false;
			xSetStatus(Properties.Resources.Complete);
			this.btCancel.IsEnabled = false;
			mTimer.Stop();
			this.IsComplete = true;
			// IsComplete is set before the event is raised, so a handler that checks IsBusy
			// already sees this control as done.
			OnComplete?.Invoke(this, new EventArgs());
		}

		private void xSetStatus(string msg)
		{
			if (string.IsNullOrEmpty(Title))
				txtStatus.Text = msg;
			else
				txtStatus.Text = string.Format(Properties.Resources.TextPair,  Title, msg);
		}

		private void btCancel_Click(object sender, RoutedEventArgs e)
		{
			if(Task != null)
			{
				Task.StopAsync(TaskControl.STOPREASON.Cancel);
				btCancel.IsEnabled = false;
				// A non-null forced message stops the timer from overwriting the status text; the
				// progress bar is also left as it is from then on.
				mForceMessage = Properties.Resources.CancellingDots;
				xSetStatus(mForceMessage);
			}
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (Task == null)
			{
				xComplete();
				return;
			}

			// Discrete tasks hide the cancel button even when canCancel was true.
			if (Task.DisplayMode == ThreadedTask.DISPLAYMODE.Discrete)
				btCancel.Visibility = Visibility.Collapsed;

			mTimer.Start();
		}

		private void xTimer(object sender, EventArgs e)
		{
			TaskControl.CurrentStatus data = Task.Status;

			if (Task.IsBusyTS)
			{
				if (mForceMessage == null)
				{
					if (data.IsProgressUnknown)
					{
						// Once set, IsIndeterminate stays true even when later status has counts;
						// only xComplete clears it.
						pbStatus.IsIndeterminate = true;
					}
					else
					{
						pbStatus.Maximum = data.StepTotal;
						pbStatus.Value = data.StepDone;
					}
					xSetStatus(data.StatusFull);
				}
			}
			else
				xComplete();
		}
	}
}
