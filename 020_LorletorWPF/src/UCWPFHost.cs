/*
 * Hosts a WPF UserControl inside a Windows Forms user control through an ElementHost that fills
 * it. The constructor attaches the control and, if it implements the nested ISupportWPFOwners,
 * gives it a back-reference to this host. DetachWPF unhooks the control so it can be placed
 * elsewhere. Back colour changes are copied to the host and to the WPF background.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;
using WF = System.Windows.Forms;
using System.Windows.Forms.Integration;

using Lorletor.WPF.Gfx;

namespace Lorletor.WPF
{
  /// <summary>
  /// Runs WPF within a Windows.Forms application.
  /// </summary>
  public class UCWPFHost : WF::UserControl
  {
    public System.Windows.Controls.UserControl WPFUC { get; private set; }
    public UCWPFHost(System.Windows.Controls.UserControl wpfUC)
    {
      WPFUC = wpfUC;
      // This must run before elementHost.Child is set, because it creates elementHost.
      InitializeComponent();
      if (wpfUC is ISupportWPFOwners)
        (wpfUC as ISupportWPFOwners).FormsOwner = this;
      elementHost.Child = wpfUC;
    }
    public System.Windows.Controls.UserControl DetachWPF()
    {
      System.Windows.Controls.UserControl result = null;
      // Once detached, WPFUC is null, so a second call returns null and changes nothing.
      if (WPFUC != null)
      {
        elementHost.Child = null;
        result = WPFUC;
        WPFUC = null;
      }
      return result;
    }
    
    private void UCWPFHolder_BackColorChanged(object sender, EventArgs e)
    {
      elementHost.BackColor = this.BackColor;
      // A new brush is built on each change. When the control is detached, only the ElementHost
      // colour is updated.
      if (WPFUC != null)
        WPFUC.Background = new SolidColorBrush(this.BackColor.ConvertToWPF());
    }

    #region Designer support
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Integration.ElementHost elementHost;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.elementHost = new System.Windows.Forms.Integration.ElementHost();
      this.SuspendLayout();
      // 
      // elementHost
      // 
      this.elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
      this.elementHost.Location = new System.Drawing.Point(0, 0);
      this.elementHost.Name = "elementHost";
      this.elementHost.Size = new System.Drawing.Size(237, 142);
      this.elementHost.TabIndex = 0;
      this.elementHost.Child = null;
      // 
      // UCWPFHost
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.elementHost);
      this.Name = "UCWPFHost";
      this.Size = new System.Drawing.Size(237, 142);
      this.BackColorChanged += new System.EventHandler(this.UCWPFHolder_BackColorChanged);
      this.ResumeLayout(false);

    }

    #endregion

    #region Project-specific
    /// <summary>
    /// Implemented by a hosted WPF control that needs the UCWPFHost it lives in. The constructor
    /// sets FormsOwner before attaching the control.
    /// </summary>
    public interface ISupportWPFOwners
    {
      UCWPFHost FormsOwner { get; set; }
    }

    #endregion Project-specific

    #endregion Designer support
  }
}
