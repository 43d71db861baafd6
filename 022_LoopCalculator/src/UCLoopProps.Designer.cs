namespace LoopCalculator
{
  partial class UCLoopProps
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCLoopProps));
      this.cboLEDsIlluminated = new System.Windows.Forms.ComboBox();
      this.numImpedance = new System.Windows.Forms.NumericUpDown();
      this.numLenLast = new System.Windows.Forms.NumericUpDown();
      this.cboCableType = new System.Windows.Forms.ComboBox();
      this.numLenFirst = new System.Windows.Forms.NumericUpDown();
      this.numLenTotal = new System.Windows.Forms.NumericUpDown();
      this.lblLEDsIlluminated = new System.Windows.Forms.Label();
      this.lblImpedance = new System.Windows.Forms.Label();
      this.lblEnd = new System.Windows.Forms.Label();
      this.lblStart = new System.Windows.Forms.Label();
      this.lblCableType = new System.Windows.Forms.Label();
      this.lblLenTotal = new System.Windows.Forms.Label();
      this.cboSounderVolume = new System.Windows.Forms.ComboBox();
      this.lblSounderVolume = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.numImpedance)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numLenLast)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numLenFirst)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numLenTotal)).BeginInit();
      this.SuspendLayout();
      // 
      // cboLEDsIlluminated
      // 
      resources.ApplyResources(this.cboLEDsIlluminated, "cboLEDsIlluminated");
      this.cboLEDsIlluminated.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboLEDsIlluminated.FormattingEnabled = true;
      this.cboLEDsIlluminated.Name = "cboLEDsIlluminated";
      this.cboLEDsIlluminated.SelectedIndexChanged += new System.EventHandler(this.data_Changed);
      // 
      // numImpedance
      // 
      resources.ApplyResources(this.numImpedance, "numImpedance");
      this.numImpedance.DecimalPlaces = 3;
      this.numImpedance.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
      this.numImpedance.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.numImpedance.Name = "numImpedance";
      this.numImpedance.ValueChanged += new System.EventHandler(this.data_Changed);
      // 
      // numLenLast
      // 
      resources.ApplyResources(this.numLenLast, "numLenLast");
      this.numLenLast.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.numLenLast.Name = "numLenLast";
      this.numLenLast.ValueChanged += new System.EventHandler(this.data_Changed);
      // 
      // cboCableType
      // 
      resources.ApplyResources(this.cboCableType, "cboCableType");
      this.cboCableType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboCableType.FormattingEnabled = true;
      this.cboCableType.Name = "cboCableType";
      this.cboCableType.SelectedIndexChanged += new System.EventHandler(this.data_Changed);
      // 
      // numLenFirst
      // 
      resources.ApplyResources(this.numLenFirst, "numLenFirst");
      this.numLenFirst.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.numLenFirst.Name = "numLenFirst";
      this.numLenFirst.ValueChanged += new System.EventHandler(this.data_Changed);
      // 
      // numLenTotal
      // 
      resources.ApplyResources(this.numLenTotal, "numLenTotal");
      this.numLenTotal.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.numLenTotal.Name = "numLenTotal";
      this.numLenTotal.ValueChanged += new System.EventHandler(this.data_Changed);
      // 
      // lblLEDsIlluminated
      // 
      resources.ApplyResources(this.lblLEDsIlluminated, "lblLEDsIlluminated");
      this.lblLEDsIlluminated.Name = "lblLEDsIlluminated";
      // 
      // lblImpedance
      // 
      resources.ApplyResources(this.lblImpedance, "lblImpedance");
      this.lblImpedance.Name = "lblImpedance";
      // 
      // lblEnd
      // 
      resources.ApplyResources(this.lblEnd, "lblEnd");
      this.lblEnd.Name = "lblEnd";
      // 
      // lblStart
      // 
      resources.ApplyResources(this.lblStart, "lblStart");
      this.lblStart.Name = "lblStart";
      // 
      // lblCableType
      // 
      resources.ApplyResources(this.lblCableType, "lblCableType");
      this.lblCableType.Name = "lblCableType";
      // 
      // lblLenTotal
      // 
      resources.ApplyResources(this.lblLenTotal, "lblLenTotal");
      this.lblLenTotal.Name = "lblLenTotal";
      // 
      // cboSounderVolume
      // 
      resources.ApplyResources(this.cboSounderVolume, "cboSounderVolume");
      this.cboSounderVolume.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboSounderVolume.FormattingEnabled = true;
      this.cboSounderVolume.Name = "cboSounderVolume";
      this.cboSounderVolume.SelectedIndexChanged += new System.EventHandler(this.data_Changed);
      // 
      // lblSounderVolume
      // 
      resources.ApplyResources(this.lblSounderVolume, "lblSounderVolume");
      this.lblSounderVolume.Name = "lblSounderVolume";
      // 
      // UCLoopProps
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.cboSounderVolume);
      this.Controls.Add(this.lblSounderVolume);
      this.Controls.Add(this.cboLEDsIlluminated);
      this.Controls.Add(this.numImpedance);
      this.Controls.Add(this.numLenLast);
      this.Controls.Add(this.cboCableType);
      this.Controls.Add(this.numLenFirst);
      this.Controls.Add(this.numLenTotal);
      this.Controls.Add(this.lblLEDsIlluminated);
      this.Controls.Add(this.lblImpedance);
      this.Controls.Add(this.lblEnd);
      this.Controls.Add(this.lblStart);
      this.Controls.Add(this.lblCableType);
      this.Controls.Add(this.lblLenTotal);
      this.Name = "UCLoopProps";
      ((System.ComponentModel.ISupportInitialize)(this.numImpedance)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numLenLast)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numLenFirst)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numLenTotal)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.ComboBox cboLEDsIlluminated;
    private System.Windows.Forms.NumericUpDown numImpedance;
    private System.Windows.Forms.NumericUpDown numLenLast;
    private System.Windows.Forms.ComboBox cboCableType;
    private System.Windows.Forms.NumericUpDown numLenFirst;
    private System.Windows.Forms.NumericUpDown numLenTotal;
    private System.Windows.Forms.Label lblLEDsIlluminated;
    private System.Windows.Forms.Label lblImpedance;
    private System.Windows.Forms.Label lblEnd;
    private System.Windows.Forms.Label lblStart;
    private System.Windows.Forms.Label lblCableType;
    private System.Windows.Forms.Label lblLenTotal;
    private System.Windows.Forms.ComboBox cboSounderVolume;
    private System.Windows.Forms.Label lblSounderVolume;
  }
}
