namespace Lorletor.SI.Fire
{
  partial class UCAreaFilter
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCAreaFilter));
      this.grpFilter = new System.Windows.Forms.GroupBox();
      this.tlpFilters = new System.Windows.Forms.TableLayoutPanel();
      this.label5 = new System.Windows.Forms.Label();
      this.cboPanel = new System.Windows.Forms.ComboBox();
      this.cboZone = new System.Windows.Forms.ComboBox();
      this.cboDeviceType = new System.Windows.Forms.ComboBox();
      this.lblPanel = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.cboLoop = new System.Windows.Forms.ComboBox();
      this.grpFilter.SuspendLayout();
      this.tlpFilters.SuspendLayout();
      this.SuspendLayout();
      // 
      // grpFilter
      // 
      this.grpFilter.Controls.Add(this.tlpFilters);
      resources.ApplyResources(this.grpFilter, "grpFilter");
      this.grpFilter.Name = "grpFilter";
      this.grpFilter.TabStop = false;
      // 
      // tlpFilters
      // 
      resources.ApplyResources(this.tlpFilters, "tlpFilters");
      this.tlpFilters.Controls.Add(this.label5, 0, 1);
      this.tlpFilters.Controls.Add(this.cboPanel, 1, 0);
      this.tlpFilters.Controls.Add(this.cboZone, 3, 0);
      this.tlpFilters.Controls.Add(this.cboDeviceType, 3, 1);
      this.tlpFilters.Controls.Add(this.lblPanel, 0, 0);
      this.tlpFilters.Controls.Add(this.label2, 2, 0);
      this.tlpFilters.Controls.Add(this.label4, 2, 1);
      this.tlpFilters.Controls.Add(this.cboLoop, 1, 1);
      this.tlpFilters.Name = "tlpFilters";
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // cboPanel
      // 
      resources.ApplyResources(this.cboPanel, "cboPanel");
      this.cboPanel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboPanel.FormattingEnabled = true;
      this.cboPanel.Name = "cboPanel";
      this.cboPanel.SelectedIndexChanged += new System.EventHandler(this.filter_Changed);
      // 
      // cboZone
      // 
      resources.ApplyResources(this.cboZone, "cboZone");
      this.cboZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboZone.FormattingEnabled = true;
      this.cboZone.Name = "cboZone";
      this.cboZone.SelectedIndexChanged += new System.EventHandler(this.filter_Changed);
      // 
      // cboDeviceType
      // 
      resources.ApplyResources(this.cboDeviceType, "cboDeviceType");
      this.cboDeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboDeviceType.FormattingEnabled = true;
      this.cboDeviceType.Name = "cboDeviceType";
      this.cboDeviceType.SelectedIndexChanged += new System.EventHandler(this.filter_Changed);
      // 
      // lblPanel
      // 
      resources.ApplyResources(this.lblPanel, "lblPanel");
      this.lblPanel.Name = "lblPanel";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // cboLoop
      // 
      resources.ApplyResources(this.cboLoop, "cboLoop");
      this.cboLoop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboLoop.FormattingEnabled = true;
      this.cboLoop.Name = "cboLoop";
      this.cboLoop.SelectedIndexChanged += new System.EventHandler(this.filter_Changed);
      // 
      // UCAreaFilter
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.grpFilter);
      this.Name = "UCAreaFilter";
      this.grpFilter.ResumeLayout(false);
      this.tlpFilters.ResumeLayout(false);
      this.tlpFilters.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.GroupBox grpFilter;
    private System.Windows.Forms.TableLayoutPanel tlpFilters;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.ComboBox cboPanel;
    private System.Windows.Forms.ComboBox cboZone;
    private System.Windows.Forms.ComboBox cboDeviceType;
    private System.Windows.Forms.Label lblPanel;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.ComboBox cboLoop;
  }
}
