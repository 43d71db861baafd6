/*
 * A reusable OK / Apply / Cancel button bar that re-raises each button's click as its own event,
 * with this control as the sender. EnableOK and EnableApply are dependency properties that bind
 * two-way by default. Their change callbacks copy each new value onto the matching button's
 * IsEnabled. Visibility, the default-button flag and the captions map straight onto the inner
 * buttons.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lorletor.WPF
{
  public partial class UCOKCancel : UserControl
  {
    #region Depency properties
    /// <summary>
    /// Registered with RegisterAttached but read through the instance wrappers below. The metadata
    /// gives no default, so the value starts as false until the constructor sets it.
    /// </summary>
    public readonly static DependencyProperty EnableOKProperty =
      DependencyProperty.RegisterAttached("EnableOK",
      typeof(bool), typeof(UCOKCancel),
      new FrameworkPropertyMetadata()
      {
        BindsTwoWayByDefault = true,
        PropertyChangedCallback = xsEnableOK_Changed,
      });

    public readonly static DependencyProperty EnableApplyProperty =
      DependencyProperty.RegisterAttached("EnableApply",
      typeof(bool), typeof(UCOKCancel),
      new FrameworkPropertyMetadata()
      {
        BindsTwoWayByDefault = true,
        PropertyChangedCallback = xsEnableApply_Changed,
      });

    /// <summary>
    /// Any object that is not a UCOKCancel is ignored. Setting the property on another element
    /// stores the value but enables no button.
    /// </summary>
    private static void xsEnableOK_Changed(DependencyObject dependencyObject,
      DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
      var uc = dependencyObject as UCOKCancel;
      if (uc != null)
        uc.btOK.IsEnabled = uc.EnableOK;
    }
    private static void xsEnableApply_Changed(DependencyObject dependencyObject,
      DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
      var uc = dependencyObject as UCOKCancel;
      if (uc != null)
        uc.btApply.IsEnabled = uc.EnableApply;
    }
    #endregion properties

    public event RoutedEventHandler ClickOK;
    public event RoutedEventHandler ClickApply;
    public event RoutedEventHandler ClickCancel;

    public bool HasApplyButton
    {
      // Hiding uses Collapsed, so a missing button takes no layout space. The getter also reports
      // false for a Hidden button.
      get { return btApply.Visibility == Visibility.Visible; }
      set { btApply.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
    }
    public bool HasCancelButton
    {
      get { return btCancel.Visibility == Visibility.Visible; }
      set { btCancel.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
    }
    public bool OKIsDefault
    {
      get { return btOK.IsDefault; }
      set { btOK.IsDefault = value; }
    }
    public bool EnableOK
    {
      get { return (bool)GetValue(EnableOKProperty); }
      set { SetValue(EnableOKProperty, value); }
    }
    public bool EnableApply
    {
      get { return (bool)GetValue(EnableApplyProperty); }
      set { SetValue(EnableApplyProperty, value); }
    }
    /// <summary>
    /// Each caption getter returns null when the button's Content is not a string, for example a
    /// content element.
    /// </summary>
    public string OKText { get { return btOK.Content as string; } set { btOK.Content = value; } }
    public string ApplyText { get { return btApply.Content as string; } set { btApply.Content = value; } }
    public string CancelText { get { return btCancel.Content as string; } set { btCancel.Content = value; } }

    public UCOKCancel()
    {
      InitializeComponent();
      HasApplyButton = false;
      // Going from the false default to true fires the change callbacks, so both buttons are in
      // step with their properties from construction.
      EnableOK = true;
      EnableApply = true;
    }

    /// <summary>
    /// The inner Button sender is replaced by this control, and e is passed on unchanged. With no
    /// subscriber the click does nothing.
    /// </summary>
    private void btOK_Click(object sender, RoutedEventArgs e)
    {
      if (ClickOK != null)
        ClickOK(this, e);
    }

    private void btApply_Click(object sender, RoutedEventArgs e)
    {
      if (ClickApply != null)
        ClickApply(this, e);
    }

    private void btCancel_Click(object sender, RoutedEventArgs e)
    {
      if (ClickCancel != null)
        ClickCancel(this, e);
    }
  }
}
