namespace Lorletor.SI.Fire
{
  partial class UCAddressSelect
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCAddressSelect));
      this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
      this.cboAddress = new System.Windows.Forms.ComboBox();
      this.cboLoop = new System.Windows.Forms.ComboBox();
      this.cboPanel = new System.Windows.Forms.ComboBox();
      this.lblAddress = new System.Windows.Forms.Label();
      this.lblLoop = new System.Windows.Forms.Label();
      this.lblPanel = new System.Windows.Forms.Label();
      this.chkEnabled = new System.Windows.Forms.CheckBox();
      this.tlpMain.SuspendLayout();
      this.SuspendLayout();
      // 
      // tlpMain
      // 
      resources.ApplyResources(this.tlpMain, "tlpMain");
      this.tlpMain.Controls.Add(this.cboAddress, 6, 0);
      this.tlpMain.Controls.Add(this.cboLoop, 4, 0);
      this.tlpMain.Controls.Add(this.cboPanel, 2, 0);
      this.tlpMain.Controls.Add(this.lblAddress, 5, 0);
      this.tlpMain.Controls.Add(this.lblLoop, 3, 0);
      this.tlpMain.Controls.Add(this.lblPanel, 1, 0);
      this.tlpMain.Controls.Add(this.chkEnabled, 0, 0);
      this.tlpMain.Name = "tlpMain";
      // 
      // cboAddress
      // 
      resources.ApplyResources(this.cboAddress, "cboAddress");
      this.cboAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboAddress.FormattingEnabled = true;
      this.cboAddress.Name = "cboAddress";
      this.cboAddress.SelectedIndexChanged += new System.EventHandler(this.setting_Changed);
      // 
      // cboLoop
      // 
      resources.ApplyResources(this.cboLoop, "cboLoop");
      this.cboLoop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboLoop.FormattingEnabled = true;
      this.cboLoop.Name = "cboLoop";
      this.cboLoop.SelectedIndexChanged += new System.EventHandler(this.cboLoop_SelectedIndexChanged);
      // 
      // cboPanel
      // 
      resources.ApplyResources(this.cboPanel, "cboPanel");
      this.cboPanel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboPanel.FormattingEnabled = true;
      this.cboPanel.Name = "cboPanel";
      this.cboPanel.SelectedIndexChanged += new System.EventHandler(this.cboPanel_SelectedIndexChanged);
      // 
      // lblAddress
      // 
      resources.ApplyResources(this.lblAddress, "lblAddress");
      this.lblAddress.Name = "lblAddress";
      // 
      // lblLoop
      // 
      resources.ApplyResources(this.lblLoop, "lblLoop");
      this.lblLoop.Name = "lblLoop";
      // 
      // lblPanel
      // 
      resources.ApplyResources(this.lblPanel, "lblPanel");
      this.lblPanel.Name = "lblPanel";
      // 
      // chkEnabled
      // 
      resources.ApplyResources(this.chkEnabled, "chkEnabled");
      this.chkEnabled.Name = "chkEnabled";
      this.chkEnabled.UseVisualStyleBackColor = true;
      this.chkEnabled.CheckedChanged += new System.EventHandler(this.setting_Changed);
      // 
      // UCAddressSelect
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tlpMain);
      this.Name = "UCAddressSelect";
      this.tlpMain.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel tlpMain;
    private System.Windows.Forms.ComboBox cboAddress;
    private System.Windows.Forms.ComboBox cboLoop;
    private System.Windows.Forms.ComboBox cboPanel;
    private System.Windows.Forms.Label lblAddress;
    private System.Windows.Forms.Label lblLoop;
    private System.Windows.Forms.Label lblPanel;
    private System.Windows.Forms.CheckBox chkEnabled;
  }
}
