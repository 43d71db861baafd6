/*
 * Window that shows a background task's current step, its progress and a scrolling log, and passes
 * each log line on to optional log files. The public methods ending in TS can be called from any
 * thread: each one queues its work on the application dispatcher with BeginInvoke and returns at
 * once. The work then runs in the x-prefixed helpers on the UI thread. Each setter raises
 * PropertyChanged for both the plain property and its TS twin. The user cancels by clicking or by
 * trying to close the window. The window only really closes after SetFinishedTS.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Lorletor.Utils;
using Lorletor.Utils.Threads;
using Lorletor.WPF.Annotations;
using Lorletor.WPF.Properties;

namespace Lorletor.WPF.Tasks
{
	public partial class DlgLoggedTask : ILoggedTaskOutputTS, INotifyPropertyChanged
	{
		/// <summary>
		/// These getters only forward to the plain properties. Their change events come from the
		/// plain setters, which raise each TS name as well.
		/// </summary>
		public bool HasUserCancelledTS => HasUserCancelled;
		public string CurrentTaskTS => CurrentTask;
		public bool UseProgressTS => UseProgress;
		public bool EnableTimePrintTS => EnableTimePrint;
		public int CurrentProgressTS => CurrentProgress;
		public int MaxProgressTS => MaxProgress;

		public bool HasUserCancelled
		{
			get => mHasUserCancelled.Value;
			set
			{
				// The setter compares first, so it raises no event when the value is unchanged.
				// Setting it to true also switches the progress display to unknown.
				if (value == HasUserCancelledTS)
					return;
				mHasUserCancelled.Value = value;
				xOnPropertyChanged(nameof(HasUserCancelledTS));
				xOnPropertyChanged();
				if (value)
					IsProgressUnknown = true;
			}
		}
		
		[__(Null.OK)] public string CurrentTask
		{
			get => mCurrentTask.Value;
			set
			{
				if(Equals(value, mCurrentTask.Value)) return;
				mCurrentTask.Value = value;
				xOnPropertyChanged(nameof(CurrentTaskTS));
				xOnPropertyChanged();
			}
		}

		public bool UseProgress
		{
			get => mUseProgress.Value;
			set
			{
				if(value == mUseProgress.Value) return;
				mUseProgress.Value = value;
				xOnPropertyChanged(nameof(UseProgressTS));
				xOnPropertyChanged();
			}
		}

		public bool EnableTimePrint
		{
			get => mEnableTimePrintTs.Value;
			set
			{
				if(value == mEnableTimePrintTs.Value) return;
				mEnableTimePrintTs.Value = value;
				xOnPropertyChanged(nameof(EnableTimePrintTS));
				xOnPropertyChanged();
			}
		}

		public int CurrentProgress
		{
			get => mCurrentProgress.Value;
			set
			{
				if(value == mCurrentProgress.Value) return;
				mCurrentProgress.Value = value;
				xOnPropertyChanged(nameof(CurrentProgressTS));
				xOnPropertyChanged();
			}
		}

		public int MaxProgress
		{
			get => mMaxProgress.Value;
			set
			{
				if(value == mMaxProgress.Value) return;
				mMaxProgress.Value = value;
				xOnPropertyChanged(nameof(MaxProgressTS));
				xOnPropertyChanged();
			}
		}

		[__(Null.Maybe)]
		public ImageSource Icon128
		{
			get => mIcon128;
			set
			{
				if(Equals(value, mIcon128)) return;
				mIcon128 = value;
				xOnPropertyChanged();
				// HasIcon follows the icon: it is true only for a non-null image, and it raises
				// its own change event.
				HasIcon = value != null;
			}
		}

		[__(Null.OK)]
		public string Message
		{
			get => mMessage;
			set
			{
				if(value == mMessage) return;
				mMessage = value;
				xOnPropertyChanged();
				// HasMessage is true only for a non-empty message, so both null and "" leave it
				// false.
				HasMessage = !string.IsNullOrEmpty(Message);
			}
		}

		public bool HasMessage
		{
			get => mHasMessage;
			set
			{
				if(value == mHasMessage) return;
				mHasMessage = value;
				xOnPropertyChanged();
			}
		}

		public bool IsProgressUnknown
		{
			get => mIsProgressUnknown;
			set
			{
				if(value == mIsProgressUnknown) return;
				mIsProgressUnknown = value;
				xOnPropertyChanged();
			}
		}

		public bool HasIcon
		{
			get => mHasIcon;
			set
			{
				if(value == mHasIcon) return;
				mHasIcon = value;
				xOnPropertyChanged();
			}
		}

		private readonly ThreadValue<string> mCurrentTask = new ThreadValue<string>();

		private readonly ThreadBool mHasUserCancelled = new ThreadBool();

		private readonly StringBuilder mLog = new StringBuilder();

		private ImageSource mIcon128;

		private string mMessage;

		private bool mHasMessage;

		private bool mIsProgressUnknown;

		/// <summary>
		/// Progress display and timestamps start enabled. The other thread-wrapped values start at
		/// false, 0 or null.
		/// </summary>
		private readonly ThreadBool mUseProgress = new ThreadBool(true);
		private readonly ThreadBool mEnableTimePrintTs = new ThreadBool(true);

		private readonly ThreadInt mCurrentProgress = new ThreadInt();

		private readonly ThreadInt mMaxProgress = new ThreadInt();

		private bool mHasIcon;

		private bool mHasFinished;

		private LogFile[] mLogs;

		public DlgLoggedTask([NotNull] string title, [__(Null.Maybe)] string message, [__(Null.Maybe)] ImageSource icon128,
			LogFile[] log)
		{
			this.InitializeComponent();

			// Null entries are dropped. A null array stays null, which xPrintToLogs treats as
			// having no log files.
			mLogs = log?.Where(r => r != null).ToArray();

			Title = title;
			this.Message = message;
			this.Icon128 = icon128;
			// Progress stays indeterminate until SetProgressTS or an AddLogEntryTS overload that
			// takes maxProgress supplies real counts.
			this.IsProgressUnknown = true;

			// The initial message goes to the log files only, not to the on-screen log.
			if(!string.IsNullOrEmpty(this.Message))
				xPrintToLogs(message, null);

			// The constructor calls the helper directly, without the dispatcher. It writes a first
			// entry, sets the current task text and sets progress to 0 of 1.
			xAddLogEntryTS(Properties.Resources.InitializingDots, Properties.Resources.InitializingDots, 0, 1, null);
			DataContext = this;
		}

		public void SetProgressTS([RangeMin(MIN = 0)] int currentProgress, [RangeMin(MIN = 0)] int maxProgress)
		{
			// Work queued at the same dispatcher priority runs in call order, so progress and log
			// updates from one caller keep their sequence.
			Application.Current.Dispatcher.BeginInvoke((Action) (() =>
			{
				this.IsProgressUnknown = false;

				xSetProgress(currentProgress, maxProgress);
			}));
		}

		/// <summary>
		/// Overloads that omit the task text, progress or maximum read those values inside the
		/// queued action. They therefore use the values current when the action runs, not when it
		/// was queued.
		/// </summary>
		public void AddLogEntryTS([__(Null.OK)] string line, [__(Null.OK)] Exception ex)
		{
			Application.Current.Dispatcher.BeginInvoke((Action) (() =>
			{
				xAddLogEntryTS(line, CurrentTaskTS, CurrentProgressTS, MaxProgressTS, ex);
			}));
		}

		public void AddLogEntryTS([__(Null.OK)] string line)
		{
			Application.Current.Dispatcher.BeginInvoke((Action) (() =>
			{
				xAddLogEntryTS(line, CurrentTaskTS, CurrentProgressTS, MaxProgressTS, null);
			}));
		}

		public void AddLogEntryTS([__(Null.OK)] string line, [__(Null.OK)] string currentTask)
		{
			Application.Current.Dispatcher.BeginInvoke((Action) (() =>
			{
				xAddLogEntryTS(line, currentTask, CurrentProgressTS, MaxProgressTS, null);
			}));
		}
		public void AddLogEntryTS([__(Null.OK)] string line, [__(Null.OK)] string currentTask,
			[RangeMin(MIN = 0)] int currentProgress)
		{
			Application.Current.Dispatcher.BeginInvoke((Action) (() =>
			{
				xAddLogEntryTS(line, currentTask, currentProgress, MaxProgressTS, null);
			}));
		}
		public void AddLogEntryTS([__(Null.OK)] string line, [__(Null.OK)] string currentTask,
			[RangeMin(MIN = 0)] int currentProgress, [RangeMin(MIN = 0)] int maxProgress)
		{
			// Only overloads that take a maxProgress clear the unknown-progress flag; the others
			// leave it as it is.
			Application.Current.Dispatcher.BeginInvoke((Action) (() =>
			{
				this.IsProgressUnknown = false;
				xAddLogEntryTS(line, currentTask, currentProgress, maxProgress, null);
			}));
		}
		public void AddLogEntryTS([__(Null.OK)] string line, [RangeMin(MIN = 0)] int currentProgress,
			[RangeMin(MIN = 0)] int maxProgress)
		{
			Application.Current.Dispatcher.BeginInvoke((Action) (() =>
			{
				this.IsProgressUnknown = false;
				xAddLogEntryTS(line, CurrentTaskTS, currentProgress, maxProgress, null);
			}));
		}

		public void SetLogOptionsTS(bool useProgress, bool enableTimePrint)
		{
			Application.Current.Dispatcher.BeginInvoke((Action) (() => xSetLogOptionsTS(useProgress, enableTimePrint)));
		}

		public void SetFinishedTS()
		{
			Application.Current.Dispatcher.BeginInvoke((Action) (() =>
			{
				// The flag is set before Close so that the Closing handler lets the window close
				// instead of turning the close into a cancel.
				mHasFinished = true;
				this.Close();
			}));
		}

		protected void xSetProgress([RangeMin(MIN = 0)] int currentProgress, [RangeMin(MIN = 0)] int maxProgress)
		{
			CurrentProgress = currentProgress;
			MaxProgress = maxProgress;
		}

		protected void xAddLogEntryTS([__(Null.OK)] string line, [__(Null.OK)] string currentTask)
		{
			xAddLogEntryTS(line, currentTask, CurrentProgressTS, MaxProgressTS, null);
		}

		protected void xAddLogEntryTS([__(Null.OK)] string line, [__(Null.OK)] string currentTask,
			[RangeMin(MIN = 0)] int currentProgress, [RangeMin(MIN = 0)] int maxProgress, [__(Null.OK)] Exception ex)
		{
			// A null or empty line adds nothing to the text box. An exception without a line is
			// written to the log files under the general error text. The task text and progress
			// are updated in every case.
			if(!string.IsNullOrEmpty(line))
			{
				if(EnableTimePrintTS)
					txtLog.AppendText(DateTimeEx.ToStringDateTimeLong(DateTime.Now) + Properties.Resources.LogDateAndLineSep + line + Environment.NewLine);
				else
					txtLog.AppendText(line + Environment.NewLine);
				string txt = txtLog.Text;
				// Once the text passes 11 MiB of characters (11,534,336), the first 1,048,576
				// characters are dropped, leaving about 10 MiB. The count is in characters, not
				// bytes.
				if(txt.Length > 1024*1024*11)
				{
					txtLog.Text = string.Empty;
					txtLog.AppendText(txt.Substring(1024*1024));
				}
				txtLog.ScrollToEnd();
				xPrintToLogs(line, ex);
			}
			else if (ex != null)
				xPrintToLogs(Properties.Resources.GeneralError, ex);

			// After cancellation, the task text stays on the cancelling message that xStartCancel
			// set.
			if(!HasUserCancelledTS)
				CurrentTask = currentTask;

			CurrentProgress = currentProgress;
			MaxProgress = maxProgress;
		}

		protected void xPrintToLogs([__(Null.OK)] string line, Exception ex)
		{
			if(mLogs != null)
			{
				foreach(LogFile log in mLogs)
					log.PrintBasic(line, ex?.StackTrace);
			}
		}

		protected void xSetLogOptionsTS(bool useProgress, bool enableTimePrint)
		{
			UseProgress = useProgress;
			// Turning progress off forces the unknown display. Turning it back on does not clear
			// that flag; a later call with a maximum does.
			if(!UseProgressTS)
				IsProgressUnknown = true;
			EnableTimePrint = enableTimePrint;
		}

		protected void xStartCancel()
		{
			// The flag is set first, and the task reads it through HasUserCancelledTS. The
			// cancelling text is then logged using the two-argument helper, which keeps the
			// current progress.
			HasUserCancelled = true;
			CurrentTask = Properties.Resources.CancellingDots;
#pragma warning disable
			xAddLogEntryTS(CurrentTask, CurrentTask);
#pragma warning restore
		}

		/// <summary>
		/// In this window the OK click of the OK/cancel control starts cancellation.
		/// </summary>
		private void UcOKCancel_OnClickOK(object sender, RoutedEventArgs e)
		{
			xStartCancel();
		}
		
		public event PropertyChangedEventHandler PropertyChanged;
		[NotifyPropertyChangedInvocator]
		protected virtual void xOnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		private void DlgLoggedTask_OnClosed(object sender, EventArgs e)
		{
			// If the window closes without SetFinishedTS and without a prior cancel, cancellation
			// is still requested so the task sees the flag.
			if(!mHasFinished && !HasUserCancelledTS)
				xStartCancel();
		}

		private void DlgLoggedTask_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Until SetFinishedTS, every attempt to close is vetoed and turned into a cancel
			// request. Each attempt calls xStartCancel again and adds another cancelling line to
			// the log.
			if(!mHasFinished)
			{
				xStartCancel();
				e.Cancel = true;
			}
		}
	}
}
