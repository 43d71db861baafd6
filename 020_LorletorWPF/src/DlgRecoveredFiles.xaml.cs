/*
 * Shows the recovered entries in lvFiles and reports the user's choice through Result, and
 * Selected tells the caller which entry to keep. Save and Discard close with DialogResult true,
 * and Cancel closes with false. SelectionChanged keeps Save enabled only while an entry is
 * selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lorletor.WPF
{
	/// <summary>
	/// Lists settings found unsaved from an earlier run. Save keeps the selected one, Discard
	/// gives up all of them, and closing or Cancel decides nothing.
	/// </summary>
	public partial class DlgRecoveredFiles : Window
	{
		public class Recovered
		{
			public string Title { get; }
			public DateTime LastSaveTime { get; }
			public object OrigSettings { get; }
			public string LastSaveText => LastSaveTime.ToString(Properties.Resources.DateFormat);

			public Recovered(string title, DateTime lastSaveTime, object origSettings)
			{
				Title = title;
				LastSaveTime = lastSaveTime;
				OrigSettings = origSettings;
			}
		}

		public enum RESULT
		{
			Cancel,
			Save,
			Discard
		}

		/// <summary>
		/// Cancel is the enum's first member and therefore the default, so closing the window any
		/// other way leaves Result at Cancel.
		/// </summary>
		public RESULT Result { get; private set; }

		public Recovered Selected => lvFiles.SelectedItem as Recovered;

		public DlgRecoveredFiles(Recovered[] recovered)
		{
			InitializeComponent();
			lvFiles.ItemsSource = recovered;
			// Selecting the only entry raises SelectionChanged, which enables Save.
			if (recovered.Length == 1)
				lvFiles.SelectedIndex = 0;
		}

		private void xClose(RESULT result)
		{
			Result = result;
			// ShowDialog returns true for Save and Discard and false for Cancel.
			DialogResult = result != RESULT.Cancel;
			Close();
		}

		private void lvFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			btSave.IsEnabled = Selected != null;
		}

		private void lvFiles_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// A double-click with nothing selected does nothing.
			if (Selected != null)
				xClose(RESULT.Save);
		}

		private void btSave_Click(object sender, RoutedEventArgs e)
		{
			xClose(RESULT.Save);
		}

		private void btDiscard_Click(object sender, RoutedEventArgs e)
		{
			xClose(RESULT.Discard);
		}

		private void btCancel_Click(object sender, RoutedEventArgs e)
		{
			xClose(RESULT.Cancel);
		}
	}
}
