/*
 * Extension helpers that climb the WPF visual tree to find an ancestor of a given type, and that
 * show error message boxes captioned with the GeneralError resource. The WPF box is owned by the
 * element's window when there is one.
 */
using System.Windows;
using System.Windows.Media;

using System.Windows.Forms;

using Lorletor.WPF.Properties;

namespace Lorletor.WPF
{
  public static class DependencyObjectEx
  {
    public static T sFindParent<T>(DependencyObject child, bool includeSelf) where T : class
    {
      // When includeSelf is false the search starts one level up, so the element itself is never
      // returned even if it is a T. A null child skips this step and the method returns null.
      if (!includeSelf && child != null)
        child = VisualTreeHelper.GetParent(child);
      while (child != null)
      {
        T parent = child as T;
        if (parent != null)
          return parent;

        // GetParent returns null at the top of the tree, which ends the loop, so null means no
        // ancestor of type T was found.
        child = VisualTreeHelper.GetParent(child);
      }
      return null;
    }

    public static T FindParent<T>(this DependencyObject o, bool includeSelf) where T : class
    {
      return sFindParent<T>(o, includeSelf);
    }

    public static Window FindParentWindow(this DependencyObject o)
    {
      // includeSelf is true, so calling this on a Window returns that same window.
      return FindParent<Window>(o, true);
    }

    public static MessageBoxResult MessageBoxError(this DependencyObject o, string msg)
    {
      Window owner = FindParentWindow(o);
      // With no Window ancestor the box is shown without an owner.
      if (owner == null)
        return System.Windows.MessageBox.Show(msg, Resources.GeneralError,
          MessageBoxButton.OK, MessageBoxImage.Exclamation);
      return System.Windows.MessageBox.Show(owner, msg,
        Resources.GeneralError,
        MessageBoxButton.OK, MessageBoxImage.Exclamation);
    }
    public static DialogResult FormsMessageBoxError(this DependencyObject o, Form parent, string msg)
    {
      return FormsMessageBox(o, parent, msg,
        Resources.GeneralError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    public static DialogResult FormsMessageBox(this DependencyObject o, Form parent, string msg, string title, MessageBoxButtons buttons, MessageBoxIcon icon )
    {
      return System.Windows.Forms.MessageBox.Show(parent, msg, title, buttons, icon);
    }
  }

}
