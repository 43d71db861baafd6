/*
 * Describes one clickable action of the edit tree and turns it into WPF menu items, toolbar
 * buttons and optional window key bindings, each control carrying the command in its Tag.
 * Permanent commands are created disabled and without a handler. sUpdatePermenantCommands later
 * walks the generated controls, finds the tree's current command with the same ID, copies its
 * enabled state, binds it as BoundChild and can swap in its text and image. A click or a bound key
 * then goes through item_Click, which prefers BoundChild's handler over the command's own. Key
 * bindings stay on their window until DettachKeyBind or Dispose removes them.
 */
using System.Linq;

namespace Lorletor.WPF.EditTree
{
  public class TreeCommand : System.IDisposable
  {
    public delegate void CommandClick ( TreeCommand cmd );
    /// <summary>
    /// ID given to separator commands by sGenerateSep; GenerateMenu and GenerateButton test
    /// IsSeperator rather than this string.
    /// </summary>
    public const string ID_SEP = "seperator";
    /// <summary>
    /// Prefix of the RoutedCommand name built in AttachKeyBindIfReq, e.g. id "add" gives
    /// "shortcut_add".
    /// </summary>
    public const string ID_PREBIND = "shortcut_";
    public TreeID ID { get; set; }
    public string Text { get; set; }
    public Gfx.ScalingImageUri ImageUri { get; set; }
    public Gfx.ScalingImageUri ImageCmdUri { get; set; }
    public CommandClick OnClick { get; set; }
    public bool Enabled { get; set; }
    public bool IsSeperator { get; set; }
    /// <summary>
    /// Tree command that a permanent command forwards its clicks to; set by
    /// sUpdatePermenantCommands.
    /// </summary>
    public TreeCommand BoundChild { get; set; }
    /// <summary>
    /// When true, sUpdatePermenantCommands replaces the control's text and image with those of the
    /// matched tree command.
    /// </summary>
    public bool AllowUpdateImageText { get; set; }
    public ShortCutKey KeyBind { get; set; }
    /// <summary>
    /// The binding objects added to mBoundWindow are kept so DettachKeyBind can remove exactly
    /// these instances; mBoundWindow is null whenever nothing is attached.
    /// </summary>
    private System.Windows.Input.CommandBinding mCmdBinding;
    private System.Windows.Input.KeyBinding mKeyBinding;
    private System.Windows.Window mBoundWindow;

    // ----------------------------------------------------------
    public static System.Windows.Controls.MenuItem sGenerateMenuItem ( System.Windows.Media.ImageSource img, string text, System.Windows.RoutedEventHandler click )
    {
      var menuItem = new System.Windows.Controls.MenuItem () { Header = text };
      // The icon is fixed at 16x16 whatever the pixel size of img.
      menuItem.Icon = new System.Windows.Controls.Image () { Source = img, Width = 16, Height = 16 };
      menuItem.Click += click;
      return menuItem;
    }

    // ----------------------------------------------------------
    public static System.Windows.Controls.Menu sGenerateMenu ( UCEditTree tree, System.Collections.Generic.IEnumerable<TreeCommand> commands )
    {
      var result = new System.Windows.Controls.Menu ();
      foreach ( var cmd in commands )
      {
        // Separators become Separator controls; every other command becomes a MenuItem tagged with
        // the command.
        result.Items.Add ( cmd.GenerateMenu ( tree ) );
      }
      return result;
    }

    // ----------------------------------------------------------
    public static TreeCommand sGenerateSep ()
    {
      // A separator is enabled but has no text, image or handler, so it is only drawn and never
      // acts.
      return new TreeCommand ( new TreeID ( ID_SEP ), null, null, true, null ) { IsSeperator = true };
    }

    // ----------------------------------------------------------
    public static TreeCommand sGeneratePermCommand ( TreeID id, string text, Gfx.ScalingImageUri imageUri, bool allowUpdateImageText )
    {
      return sGeneratePermCommand ( id, text, imageUri, null, null, allowUpdateImageText );
    }

    // ----------------------------------------------------------
    public static TreeCommand sGeneratePermCommand ( TreeID id, string text, Gfx.ScalingImageUri imageUri, Gfx.ScalingImageUri cmdUri, bool allowUpdateImageText )
    {
      return sGeneratePermCommand ( id, text, imageUri, cmdUri, null, allowUpdateImageText );
    }

    // ----------------------------------------------------------
    public static TreeCommand sGeneratePermCommand ( TreeID id, string text, Gfx.ScalingImageUri imageUri, Gfx.ScalingImageUri cmdUri, ShortCutKey keyBind, bool allowUpdateImageText )
    {
      // Permanent commands start disabled with no OnClick; they only act once
      // sUpdatePermenantCommands binds a matching tree command as BoundChild.
      return new TreeCommand ( id, text, imageUri, cmdUri, false, keyBind, null ) { AllowUpdateImageText = allowUpdateImageText };
    }

    // ----------------------------------------------------------
    public static void sUpdatePermenantCommands ( UCEditTree tree, System.Collections.Generic.IEnumerable<TreeCommand> updateCmds, System.Collections.Generic.IEnumerable<System.Windows.FrameworkElement> children )
    {
      foreach ( var child in children )
      {
        // Only controls made by GenerateMenu or GenerateButton carry a TreeCommand in Tag; menu
        // Separators have no Tag and are passed over.
        var permCmd = child.Tag as TreeCommand;
        if ( permCmd == null )
          continue;

        // Get basic command updates for tree...
        var cmd = permCmd;
        // Matching uses the full ID including any aspect, so a command "node_view" does not match
        // "node".
        var updateCmd = updateCmds.FirstOrDefault ( r => r.ID.IsSameID ( permCmd.ID ) );
        if ( updateCmd == null )
        {
          // Even if no action is found by the tree, we still need to disable it
          child.IsEnabled = permCmd.Enabled = false;
        }
        else
        {
          // Only when an update command exists will I enable it...
          child.IsEnabled = permCmd.Enabled = updateCmd.Enabled;
          permCmd.BoundChild = updateCmd;

          // Switch to updated command for image and text changes...
          cmd = updateCmd;
        }

        // Change the basic text/image based on tree info.
        if ( permCmd.AllowUpdateImageText )
        {
          // Buttons get a 32-pixel image and menu items a 16-pixel one, the same size GenerateMenu
          // uses.
          var button = child as UCFlatButton;
          if ( button != null )
          {
            button.Image = cmd.ImageUri == null ? null : cmd.GenerateImage ( tree, 32 );
            // Text and tooltip are only replaced where GenerateButton already set them, so a
            // button keeps its choice of visible text or tooltip.
            if ( !string.IsNullOrEmpty ( button.Text ) )
              button.Text = cmd.Text;
            if ( button.ToolTip != null )
              button.ToolTip = cmd.Text;
          }
          else
          {
            var menuItem = child as System.Windows.Controls.MenuItem;
            if ( menuItem != null )
            {
              menuItem.Icon = new System.Windows.Controls.Image () { Source = cmd.ImageUri == null ? null : cmd.GenerateImage ( tree, 16 ), Width = 16, Height = 16 };
              menuItem.Header = cmd.Text;
            }
          }
        }
      }
    }

    // ----------------------------------------------------------
    public TreeCommand ( TreeID id, string text, Gfx.ScalingImageUri imageUri, bool enabled, CommandClick onClick )
      : this ( id, text, imageUri, null, enabled, null, onClick )
    {
    }

    // ----------------------------------------------------------
    public TreeCommand ( TreeID id, string text, Gfx.ScalingImageUri imageUri, Gfx.ScalingImageUri cmdUri, bool enabled, CommandClick onClick )
      : this ( id, text, imageUri, cmdUri, enabled, null, onClick )
    {
    }

    // ----------------------------------------------------------
    public TreeCommand ( TreeID id, string text, Gfx.ScalingImageUri imageUri, Gfx.ScalingImageUri cmdUri, bool enabled, ShortCutKey keyBind, CommandClick onClick )
    {
      ID = id;
      Text = text;
      ImageUri = imageUri;
      ImageCmdUri = cmdUri;
      OnClick = onClick;
      Enabled = enabled;
      // Always false here; only sGeneratePermCommand switches it on after construction.
      AllowUpdateImageText = false;
      KeyBind = keyBind;
    }

    // ----------------------------------------------------------
    public virtual void Dispose ()
    {
      // Removes any key binding from its window so the key stops invoking this command.
      DettachKeyBind ();
    }

    // ----------------------------------------------------------
    public System.Windows.Media.ImageSource GenerateImage ( UCEditTree tree, int size )
    {
      // I am using 32x32 processor, so any image < 32 should use the 32 processor image.
      if ( size < 24 )
      {
        // Sizes below 24 use the 32-pixel source and larger ones the 64-pixel source: size 16
        // loads Image32, size 32 loads Image64. With ImageCmdUri set, LoadCommandImage combines
        // both images at the requested size. ImageUri must be non-null; the callers in this class
        // check it first.
        if ( ImageCmdUri == null )
          return tree.LoadImage ( ImageUri.Image32 );
        return tree.LoadCommandImage ( ImageUri.Image32, ImageCmdUri.Image32, size );
      }
      if ( ImageCmdUri == null )
        return tree.LoadImage ( ImageUri.Image64 );
      return tree.LoadCommandImage ( ImageUri.Image64, ImageCmdUri.Image64, size );
    }

    // ----------------------------------------------------------
    public System.Windows.FrameworkElement GenerateMenu ( UCEditTree tree )
    {
      if ( IsSeperator )
        return new System.Windows.Controls.Separator ();

      // Menu icons are requested at 16 pixels; a command without ImageUri gets an empty icon.
      var result = sGenerateMenuItem ( ImageUri == null ? null : GenerateImage ( tree, 16 ), Text, item_Click );
      result.IsEnabled = Enabled;
      result.Tag = this;
      return result;
    }

    // ----------------------------------------------------------
    public System.Windows.FrameworkElement GenerateButton ( UCEditTree tree, bool showText, int size )
    {
      System.Windows.FrameworkElement result;
      if ( IsSeperator )
      {
        // Separator button: a 1-pixel dark vertical line as tall as size, wrapped in a Grid of
        // that height.
        var grid = new System.Windows.Controls.Grid ();
        var line = new System.Windows.Shapes.Line ()
        {
          StrokeThickness = 1,
          Stroke = new System.Windows.Media.SolidColorBrush ( (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString ( "#333333" ) ),
          X1 = 0.5,
          X2 = 0.5,
          Y1 = 0,
          Y2 = size
        };
        grid.Children.Add ( line );
        grid.Height = line.Y2;
        result = grid;
      }
      else
      {
        var res = new UCFlatButton ();
        // Without an image the text must be shown; with an image and showText false the text moves
        // to the tooltip.
        if ( ImageUri == null || showText )
          res.Text = Text;
        else
          res.ToolTip = Text;
        if ( ImageUri != null )
        {
          res.Image = GenerateImage ( tree, size );
          res.ImageWidth = size;
          res.ImageHeight = size;
        }
        res.Click += item_Click;
        result = res;
      }
      // Applied to separators too, so every result carries the command in Tag for
      // sUpdatePermenantCommands.
      result.IsEnabled = Enabled;
      result.Tag = this;
      result.VerticalAlignment = System.Windows.VerticalAlignment.Center;
      return result;
    }

    // ----------------------------------------------------------
    public void AttachKeyBindIfReq ( System.Windows.Window win )
    {
      // Detaching first lets this be called again, e.g. with another window, without leaving an
      // earlier binding behind.
      DettachKeyBind ();
      if ( KeyBind == null || win == null )
        return;
      mBoundWindow = win;
      // A new RoutedCommand per call, named ID_PREBIND plus the ID string; its handler leads to
      // item_Click.
      mCmdBinding = new System.Windows.Input.CommandBinding ( new System.Windows.Input.RoutedCommand ( ID_PREBIND + ID.ID, typeof ( System.Windows.Window ) ), keyCmd_Excuted );
      mKeyBinding = new System.Windows.Input.KeyBinding ( mCmdBinding.Command, KeyBind.Key, KeyBind.Modifiers );
      mBoundWindow.CommandBindings.Add ( mCmdBinding );
      mBoundWindow.InputBindings.Add ( mKeyBinding );
    }

    // ----------------------------------------------------------
    public void DettachKeyBind ()
    {
      // With nothing attached there is nothing to remove; afterwards all three fields are cleared
      // so a second call does nothing.
      if ( mBoundWindow == null )
        return;
      mBoundWindow.CommandBindings.Remove ( mCmdBinding );
      mBoundWindow.InputBindings.Remove ( mKeyBinding );
      mBoundWindow = null;
      mCmdBinding = null;
      mKeyBinding = null;
    }

    // ----------------------------------------------------------
    private void item_Click ( object sender, System.Windows.RoutedEventArgs e )
    {
      // Enabled is read from this instance, so a permanent command disabled by
      // sUpdatePermenantCommands ignores clicks whatever BoundChild holds.
      if ( !Enabled )
        return;

      // A bound tree command receives itself as the argument; without one, or if its OnClick is
      // null, this command's own handler runs.
      if ( BoundChild?.OnClick != null )
      {
        BoundChild.OnClick ( BoundChild );
      }
      else
      {
        OnClick?.Invoke ( this );
      }
    }

    // ----------------------------------------------------------
    private void keyCmd_Excuted ( object sender, System.Windows.Input.ExecutedRoutedEventArgs e )
    {
      // Key presses share the click path and so the same Enabled and BoundChild rules.
      item_Click ( sender, e );
    }

    // ----------------------------------------------------------
    public class ShortCutKey
    {
      public System.Windows.Input.Key Key { get; set; }
      /// <summary>
      /// The one-argument constructor leaves Modifiers at its default, so the key alone triggers
      /// the binding.
      /// </summary>
      public System.Windows.Input.ModifierKeys Modifiers { get; set; }

      // ----------------------------------------------------------
      public ShortCutKey ( System.Windows.Input.Key key )
      {
        Key = key;
      }

      // ----------------------------------------------------------
      public ShortCutKey ( System.Windows.Input.Key key, System.Windows.Input.ModifierKeys mods )
      {
        Key = key;
        Modifiers = mods;
      }
    }
  }
}
