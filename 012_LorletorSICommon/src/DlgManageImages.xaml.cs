/*
 * A WPF user control that lists the image attachments of an SISettingsZip, previews the selected
 * one, and lets the user add or remove images. The constructor copies the image attachments,
 * sorted by filename, into an observable list bound to the list view. Add and delete change the
 * settings first and then make the same change in that list, so the two stay in step. Selecting an
 * item loads its file into the preview, and errors appear in a message box owned by the Windows
 * Forms parent.
 */
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

using Lorletor.WPF;
using Lorletor.Utils.XML;
using Lorletor.SI.Config;

namespace Lorletor.SI.Common
{
  /// <summary>
  /// <para>Interaction logic for DlgManageImages.xaml</para>
  /// <para>shows the image attachments of the settings and allows to add new ones and remove them</para>
  /// </summary>
  public partial class DlgManageImages : UserControl
  {
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    readonly System.Windows.Forms.Form mParent;
    public SISettingsZip Settings { get; private set; }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member

    SettingsListObservable< SettingsZipBase.FileAttachment > mAttachments = new SettingsListObservable<SettingsZipBase.FileAttachment>();

    /// <summary>
    /// .ctor
    /// </summary>
    /// <param name="settings"></param>
    /// <param name="parent"></param>
    public DlgManageImages( System.Windows.Forms.Form parent, SISettingsZip settings )
    {
      Settings = settings;
      mParent = parent;

      // Only attachments whose filenames pass the image-file check are shown; other attachments
      // stay in the settings but are left out of this list.
      mAttachments = new SettingsListObservable<SettingsZipBase.FileAttachment>( settings.Attachments.Where( r => Lorletor.Utils.Files.sIsImageFile( r.Filename ) ).OrderBy( r => r.Filename ) );

      InitializeComponent();
      // The list is bound after InitializeComponent, because lvImags exists only once the XAML is
      // loaded.
      lvImags.ItemsSource = mAttachments;
    }

    void xPreview( SettingsZipBase.FileAttachment attachment )
    {
      if (attachment == null )
      {
        imgPreview.Source = null;
      }

      imgPreview.Source = null;

      // Any load failure is swallowed, leaving the preview empty as set just above.
      try
      {
        imgPreview.Source = Lorletor.WPF.Gfx.BitmapImageEx.sLoadIntoMemory( Settings.GetFullPath(attachment), true );
      }
      catch
      {
      }
    }

    SettingsZipBase.FileAttachment xGetSelected()
    {
      return lvImags.SelectedItem as SettingsZipBase.FileAttachment;
    }

    private void btAdd_Click(object sender, RoutedEventArgs e)
    {
      Microsoft.Win32.FileDialog dlg = new Microsoft.Win32.OpenFileDialog()
      {
        Filter = Properties.Resources.ImageFileFilter,
        Multiselect = true
      };

      // ShowDialog returns bool?; cancel gives false or null, and either one ends the handler.
      if ( dlg.ShowDialog( this.FindParentWindow() ) != true )
        return;

      SettingsZipBase.FileAttachment r = null;

      foreach (var aFile in dlg.FileNames)
      {
        // Each file goes into the settings before the list, so a failing AddAttachment changes
        // neither; the remaining files are skipped, but earlier ones stay added.
        try
        {
          r = Settings.AddAttachment( aFile ); // let's pick the last one
          mAttachments.Add( r );
        }
        catch( Exception ex )
        {
          this.FormsMessageBoxError( mParent, ex.Message);
          return;
        }
      }

      // Selecting the last added file raises SelectionChanged, which previews it.
      if (r != null)
        lvImags.SelectedItem = r;
    }

    private void btDelete_Click(object sender, RoutedEventArgs e)
    {
      var selection = xGetSelected();

      if (selection != null)
      {
        try
        {
          // If removal from the settings throws, the item also stays in the list.
          Settings.RemoveAttachment(selection);
          mAttachments.Remove(selection);
        }
        catch( Exception ex )
        {
          this.FormsMessageBoxError(mParent, ex.Message);
        }
      }
    }

    private void lvImags_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      xPreview( xGetSelected() );
    }
  }
}
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
