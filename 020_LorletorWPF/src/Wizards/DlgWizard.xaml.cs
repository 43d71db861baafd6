/*
 * Runs a step-by-step wizard in a window. An IWizardScript tracks the current step and creates an
 * IWizardView for it, and the dialog shows that view in the gMain grid. Each button handler runs
 * one script call through WindowEx.TryAction and calls xUpdate only when that returns true.
 * xUpdate disposes the old view, then either closes the dialog once the script is finished or
 * cancelled, or shows the script's next view. CanMoveBack and CanReset are recomputed from the
 * current view and script whenever the view raises PropertyChanged, and the window is its own
 * DataContext so the XAML can bind to them.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Lorletor.Utils.Wizards;
using Lorletor.Utils.XML;
using Lorletor.WPF.Annotations;

namespace Lorletor.WPF.Wizards
{
  public partial class DlgWizard : Window, IDisposable, INotifyPropertyChanged
  {
    #region Public Settings

    #region Script Property

    private IWizardScript mScript;
    public IWizardScript Script
    {
      get { return mScript; }
      set
      {
        // The equality check keeps a repeated assignment from raising PropertyChanged.
        if (Equals(value, mScript)) return;
        mScript = value;
        OnPropertyChanged("Script");
      }
    }

    #endregion

    #region View Property

    private IWizardView mView;
    public IWizardView View
    {
      get { return mView; }
      set
      {
        if (Equals(value, mView))
          return;
        // The outgoing view is unsubscribed first, so a discarded view can no longer change the
        // button flags.
        if (mView != null) mView.PropertyChanged -= xViewChanged;
        mView = value;
        OnPropertyChanged("View");
        if (mView != null) mView.PropertyChanged += xViewChanged;
        // A null sender tells xViewChanged to recompute both flags; with a null view both end up
        // false.
        xViewChanged(null, null);
      }
    }

    #endregion

    #region CanMoveBack Property

    private bool mCanMoveBack;
    public bool CanMoveBack
    {
      get { return mCanMoveBack; }
      set
      {
        if (value == mCanMoveBack) return;
        mCanMoveBack = value;
        OnPropertyChanged("CanMoveBack");
      }
    }

    #endregion


    #region CanReset Property

    private bool mCanReset;
    public bool CanReset
    {
      get { return mCanReset; }
      set
      {
        if (value == mCanReset) return;
        mCanReset = value;
        OnPropertyChanged("CanReset");
      }
    }

    #endregion

    #endregion

    #region Constructor
    public DlgWizard(IWizardScript script, string title, double? width, double? height)
    {
      // InitializeComponent must run before xUpdate, because xUpdate adds the first view to gMain.
      InitializeComponent();
      // A script that is already started keeps its state; only a script that has not started is
      // started here.
      if (!script.IsStarted)
        script.Start();
      Script = script;
      Title = title ?? string.Empty;
      WindowEx.AutoSizeToContent(this, width, height);
      xUpdate();
      // DataContext is set last, once Script, View and the flags hold their first values.
      DataContext = this;
    }
    #endregion
    
    #region Methods
    
    #region Dispose

    public void Dispose()
    {
      xClearView();
    }

    #endregion


    #region xClearView
    void xClearView()
    {
      // Only children implementing IDisposable are disposed; the others are just removed by Clear.
      foreach (var i in gMain.Children.OfType<IDisposable>())
        i.Dispose();
      gMain.Children.Clear();
      // Setting View to null also unhooks the old view's PropertyChanged and resets both flags to
      // false.
      View = null;
    }
    #endregion
    #region xUpdate
    private void xUpdate()
    {

      xClearView();
      if (Script.IsFinished || Script.IsCancelled)
      {
        // A cancelled script yields false even if it also reports finished; a finished script that
        // is not cancelled yields true.
        DialogResult = !Script.IsCancelled;
        Close();
        return;
      }

      // The view is stored in View before the cast, so its flags are tracked even when it is not a
      // UIElement.
      var c = (View = Script.CreateView()) as UIElement;
      if (c == null)
      {
        // A view that cannot be shown is cleared again, which unsubscribes it, and the dialog
        // closes with false.
        xClearView();
        DialogResult = false;
        Close();
      }
      else
        gMain.Children.Add(c);
    }
    #endregion   

    #region xViewChanged
    private void xViewChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      // Back needs both sides to allow it. A view with CanMoveBack true on a script with
      // CanMoveBack false leaves the flag false.
      if (sender == null || propertyChangedEventArgs.PropertyName == "CanMoveBack")
    	CanMoveBack = (View?.CanMoveBack ?? false) && Script.CanMoveBack;
      // Reset needs only one kind: a view with CanReset false and CanResetAll true still sets the
      // flag true.
      if (sender == null || propertyChangedEventArgs.PropertyName == "CanReset" || propertyChangedEventArgs.PropertyName == "CanResetAll")
    	CanReset = (View?.CanReset ?? false) || (View?.CanResetAll ?? false);
    }
    #endregion
    #region --- Events --------------------------

    #region UCBackNext_OnClickedNext
    private void UCBackNext_OnClickedNext(object sender, RoutedEventArgs e)
    {
        // First let the view validate itself
        if (
            !WindowEx.TryAction(this,
                () => { ((ISettingsValidate) View).Validate(); })
        ) return;

        // Reached only when validation succeeded; if MoveNext also succeeds, xUpdate shows the
        // next view or closes the dialog.
        if (WindowEx.TryAction(this, () => Script.MoveNext()))
            xUpdate();
    }
    #endregion

    #region UCBackNext_OnClickedCancel
    private void UCBackNext_OnClickedCancel(object sender, RoutedEventArgs e)
    {
        // After a successful Cancel, xUpdate closes the dialog with false if the script now
        // reports IsCancelled.
        if (WindowEx.TryAction(this, () => Script.Cancel()))
            xUpdate();
    }
    #endregion

    #region UCBackNext_OnClickedBack
    private void UCBackNext_OnClickedBack(object sender, RoutedEventArgs e)
    {
      if (WindowEx.TryAction(this, () => Script.MoveBack()))
            xUpdate();
    }
    #endregion

    #region UCBackNext_OnClickedFinish
    private void UCBackNext_OnClickedFinish(object sender, RoutedEventArgs e)
    {
        if (WindowEx.TryAction(this, () => Script.Finish()))
            xUpdate();
    }
    #endregion

    #region UCBackNext_OnClickedSkip
    private void UCBackNext_OnClickedSkip(object sender, RoutedEventArgs e)
    {
        if (WindowEx.TryAction(this, () => Script.Skip()))
            xUpdate();
    }
    #endregion

    #region UCBackNext_OnClickedReset
    private void UCBackNext_OnClickedReset(object sender, RoutedEventArgs e)
    {
        // With no view, both options count as available, so the question is still asked.
        var canReset = View?.CanReset ?? true;
        var canResetAll = View?.CanResetAll ?? true;
        bool resetAll = false;
        if (canReset && canResetAll)
        {
            // With both options available the user picks: Yes resets all, No resets only the
            // current step, and Cancel or closing the box aborts.
            switch (MessageBox.Show(this, Lorletor.WPF.Properties.Resources.ResetAllQuestion,  
                Lorletor.WPF.Properties.Resources.Reset, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
            {
                case MessageBoxResult.Yes:
                    resetAll = true;
                    break;
                case MessageBoxResult.No:
                    resetAll = false;
                    break;
                default:
                    return;
            }
        }
        else if (canReset)
            resetAll = false;
        else if (canResetAll)
            resetAll = true;
        else
            return;

        // Exactly one script call runs, chosen by resetAll, and the view is rebuilt only if that
        // call succeeds.
        if (resetAll)
        {
          if (WindowEx.TryAction(this, ()=>Script.ResetAll()))
            xUpdate();
        }
        else
        {
          if (WindowEx.TryAction(this, ()=>Script.Reset()))
            xUpdate();
        }
    }
    #endregion


    #endregion


    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    #region OnPropertyChanged
    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged(string propertyName)
    {
      // Nothing is raised while no handler is attached.
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion

    #endregion
  }
}
