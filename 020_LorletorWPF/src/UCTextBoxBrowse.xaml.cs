/*
 * A path text box with a Browse button. DirFilePath is bound two-way to the text box and, by
 * default, to outer bindings, so it is the shared value. The button opens a folder dialog in
 * directory mode; otherwise it opens an open or save dialog, chosen by IsOpenMode. A pick the user
 * confirms is written back to DirFilePath.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lorletor.WPF
{
	/// <summary>
	/// A path text box with a Browse button. Directory mode picks a folder; otherwise a file is
	/// picked with an open or save dialog using FilterString.
	/// </summary>
	public partial class UCTextBoxBrowse : UserControl
	{
		public static readonly DependencyProperty DirFilePathProperty = DependencyProperty.Register(
			"DirFilePath", typeof(string), typeof(UCTextBoxBrowse),
			new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public UCTextBoxBrowse()
		{
			InitializeComponent();
			btBrowse.Content = Properties.Resources.Browse;
			FilterString = Properties.Resources.FileDialogFilterAll;
			// UpdateSourceTrigger.PropertyChanged pushes each keystroke into DirFilePath instead
			// of waiting for the text box to lose focus.
			txtPath.SetBinding(TextBox.TextProperty, new Binding("DirFilePath") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
		}

		public string DirFilePath
		{
			get { return (string)GetValue(DirFilePathProperty); }
			set { SetValue(DirFilePathProperty, value); }
		}

		public bool IsOpenMode { get; set; }

		public bool IsDirectoryMode { get; set; }

		public string FilterString { get; set; }

		private void btBrowse_Click(object sender, RoutedEventArgs e)
		{
			string path = DirFilePath ?? string.Empty;
			Window owner = Window.GetWindow(this);

			if (IsDirectoryMode)
			{
				// The folder dialog starts at the current path. Only an OK result replaces
				// DirFilePath.
				using (var dlg = new System.Windows.Forms.FolderBrowserDialog { Description = Properties.Resources.SelectDirectory, SelectedPath = path })
				{
					if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
						DirFilePath = dlg.SelectedPath;
				}
				return;
			}

			Microsoft.Win32.FileDialog fileDlg = IsOpenMode
				? (Microsoft.Win32.FileDialog)new Microsoft.Win32.OpenFileDialog()
				: new Microsoft.Win32.SaveFileDialog();
			fileDlg.Title = Properties.Resources.SelectFile;
			fileDlg.Filter = FilterString;
			// Paths with invalid characters are not split, because the Path calls below can throw
			// on them. Such a path simply opens the dialog with no preset name or folder.
			if (path.Length > 0 && path.IndexOfAny(Path.GetInvalidPathChars()) < 0)
			{
				fileDlg.FileName = Path.GetFileName(path);
				// GetDirectoryName gives null or empty for a bare file name or a root, so
				// InitialDirectory is set only for a folder that exists.
				string dir = Path.GetDirectoryName(path);
				if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
					fileDlg.InitialDirectory = dir;
			}
			// With no owning window the dialog opens unowned. ShowDialog returns bool?, and only
			// true accepts the file name.
			if ((owner != null ? fileDlg.ShowDialog(owner) : fileDlg.ShowDialog()) == true)
				DirFilePath = fileDlg.FileName;
		}
	}
}
