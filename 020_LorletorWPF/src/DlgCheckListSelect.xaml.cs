/*
 * Shows a modal list of checkable entries with an optional message, and tracks the most recently
 * checked entry as SelectedEntry. Each Entry holds a back-reference to the dialog, set in the
 * constructor, so checking an entry pushes it into SelectedEntry, which in turn drives IsSelected
 * for the bindings. Setting Message keeps HasMessage in step, and the OK handler closes the dialog
 * with a true result.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Lorletor.Utils.XML;
using Lorletor.WPF.Annotations;

namespace Lorletor.WPF
{
	/// <summary>
	/// Interaction logic for DlgCheckListSelect.xaml
	/// </summary>
	public partial class DlgCheckListSelect : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// Bindable row model; checking it makes it the dialog's selected entry, while unchecking
		/// it leaves SelectedEntry unchanged.
		/// </summary>
		public class Entry : ViewModel
		{
			private bool mChecked;

			public bool IsChecked
			{
				get { return mChecked; }
				set
				{
					mChecked = value;

					// Parent is still null while the constructor runs, so an entry created already
					// checked does not become SelectedEntry.
					if( mChecked && Parent != null )
					{
						Parent.SelectedEntry = this;
					}

					xPropertyChanged( "IsChecked" );
				}
			}
			public string Title { get; set; }
			public string Description { get; set; }
			public object Tag { get; set; }
			public bool Enabled { get; set; }
			public bool HasDescription { get; set; }
			public DlgCheckListSelect Parent { get; set; }

			public Entry( bool isChecked, string title, string description, object tag ) : this( isChecked, title, description, tag, true )
			{
			}
			public Entry( bool isChecked, string title, string description, object tag, bool enabled )
			{
				IsChecked = isChecked;
				Title = title;
				Description = description;
				// Computed once here; assigning Description later does not update HasDescription.
				HasDescription = !string.IsNullOrEmpty( Description );
				Tag = tag;
				Enabled = enabled;
			}

			public override string ToString()
			{
				return Title ?? base.ToString();
			}
		}

		private Entry mSelectedEntry;
		private bool mIsSelected;
		private bool mHasMessage;
		private string mMessage;

		public ObservableCollection<Entry> Entries { get; set; }

		public Entry SelectedEntry
		{
			get
			{
				return mSelectedEntry;
			}
			set
			{
				if( value == mSelectedEntry ) return;
				mSelectedEntry = value;

				// IsSelected follows SelectedEntry: null gives false, and any entry gives true.
				IsSelected = mSelectedEntry != null;

				OnPropertyChanged( "SelectedEntry" );
			}
		}
		public bool IsSelected
		{
			get { return mIsSelected; }
			set
			{
				if( value == mIsSelected ) return;
				mIsSelected = value;
				OnPropertyChanged( "IsSelected" );
			}
		}
		public bool HasMessage
		{
			get { return mHasMessage; }
			set
			{
				if( value == mHasMessage ) return;
				mHasMessage = value;
				OnPropertyChanged( "HasMessage" );
			}
		}
		public string Message
		{
			get { return mMessage; }
			set
			{
				if( value == mMessage ) return;
				mMessage = value;
				// A null or empty message clears HasMessage.
				HasMessage = !string.IsNullOrEmpty( mMessage );
				OnPropertyChanged( "Message" );
			}
		}

		public DlgCheckListSelect( string title, string msg, IEnumerable<Entry> entries )
		{
			Entries = new ObservableCollection<Entry>( entries );
			// Every entry needs its Parent before any later IsChecked change, otherwise checking
			// it would not update SelectedEntry.
			foreach( var e in Entries ) e.Parent = this;

			InitializeComponent();

			// The dialog binds to itself, exposing Entries, SelectedEntry, IsSelected and the
			// message properties to the XAML.
			DataContext = this;
			Title = title;
			Message = msg;
		}

		#region Event Handlers
		private void UCOKCancel_ClickOK( object sender, RoutedEventArgs e )
		{
			DialogResult = true;
			Close();
		}
		#endregion Event Handlers

		public event PropertyChangedEventHandler PropertyChanged;

		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged( string propertyName )
		{
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
		}
	}
}
