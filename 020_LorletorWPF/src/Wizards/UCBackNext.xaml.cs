/*
 * A wizard's row of six buttons, each re-raising its click as a public event. CanMoveBack and
 * CanReset are dependency properties whose change callbacks enable or disable the Back and Reset
 * buttons. Button captions come from the resources, set once in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lorletor.WPF.Wizards
{
  /// <summary>
  /// The wizard's button row: Reset on the left; Back, Next, Skip, Finish and Cancel on the
  /// right. Back and Reset follow CanMoveBack and CanReset. The handlers receive this control as
  /// sender.
  /// </summary>
  public partial class UCBackNext : UserControl
  {
    /// <summary>
    /// The callback copies each new value straight into btBack.IsEnabled, so binding CanMoveBack is
    /// enough to drive the button.
    /// </summary>
    public static readonly DependencyProperty CanMoveBackProperty = DependencyProperty.Register("CanMoveBack",
      typeof(bool), typeof(UCBackNext), new FrameworkPropertyMetadata(false, (d, e) => ((UCBackNext)d).btBack.IsEnabled = (bool)e.NewValue));

    public static readonly DependencyProperty CanResetProperty = DependencyProperty.Register("CanReset",
      typeof(bool), typeof(UCBackNext), new FrameworkPropertyMetadata(false, (d, e) => ((UCBackNext)d).btReset.IsEnabled = (bool)e.NewValue));

    public event RoutedEventHandler ClickedBack;
    public event RoutedEventHandler ClickedNext;
    public event RoutedEventHandler ClickedSkip;
    public event RoutedEventHandler ClickedFinish;
    public event RoutedEventHandler ClickedCancel;
    public event RoutedEventHandler ClickedReset;

    public bool CanMoveBack
    {
      get { return (bool)GetValue(CanMoveBackProperty); }
      set { SetValue(CanMoveBackProperty, value); }
    }

    public bool CanReset
    {
      get { return (bool)GetValue(CanResetProperty); }
      set { SetValue(CanResetProperty, value); }
    }

    public UCBackNext()
    {
      InitializeComponent();
      // Captions are assigned in code from the resources rather than fixed in the markup.
      btBack.Content = Properties.Resources.Back;
      btNext.Content = Properties.Resources.Next;
      btSkip.Content = Properties.Resources.Skip;
      btFinish.Content = Properties.Resources.Finish;
      btCancel.Content = Properties.Resources.Cancel;
      btReset.Content = Properties.Resources.Reset;
      // Change callbacks do not run for the default value, so the default false is copied here.
      // Without this, Back and Reset would stay enabled until the property first changed.
      btBack.IsEnabled = CanMoveBack;
      btReset.IsEnabled = CanReset;
    }

    /// <summary>
    /// The sender passed on is this control rather than the inner button. The original event args
    /// pass through unchanged, and with no subscriber the click does nothing.
    /// </summary>
    private void btBack_Click(object sender, RoutedEventArgs e) { ClickedBack?.Invoke(this, e); }
    private void btNext_Click(object sender, RoutedEventArgs e) { ClickedNext?.Invoke(this, e); }
    private void btSkip_Click(object sender, RoutedEventArgs e) { ClickedSkip?.Invoke(this, e); }
    private void btFinish_Click(object sender, RoutedEventArgs e) { ClickedFinish?.Invoke(this, e); }
    private void btCancel_Click(object sender, RoutedEventArgs e) { ClickedCancel?.Invoke(this, e); }
    private void btReset_Click(object sender, RoutedEventArgs e) { ClickedReset?.Invoke(this, e); }
  }
}
