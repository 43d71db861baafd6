namespace Lorletor.SI.Hybrid
{
  partial class UCGlobalOrAddress
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( UCGlobalOrAddress ) );
      this.grpSelectMode = new System.Windows.Forms.GroupBox();
      this.radAddress = new System.Windows.Forms.RadioButton();
      this.radGlobal = new System.Windows.Forms.RadioButton();
      this.cboAddresses = new System.Windows.Forms.ComboBox();
      this.grpSelectMode.SuspendLayout();
      this.SuspendLayout();
      // 
      // grpSelectMode
      // 
      resources.ApplyResources( this.grpSelectMode, "grpSelectMode" );
      this.grpSelectMode.Controls.Add( this.radAddress );
      this.grpSelectMode.Controls.Add( this.radGlobal );
      this.grpSelectMode.Controls.Add( this.cboAddresses );
      this.grpSelectMode.Name = "grpSelectMode";
      this.grpSelectMode.TabStop = false;
      // 
      // radAddress
      // 
      resources.ApplyResources( this.radAddress, "radAddress" );
      this.radAddress.Name = "radAddress";
      this.radAddress.TabStop = true;
      this.radAddress.UseVisualStyleBackColor = true;
      this.radAddress.CheckedChanged += new System.EventHandler( this.radGlobal_CheckedChanged );
      // 
      // radGlobal
      // 
      resources.ApplyResources( this.radGlobal, "radGlobal" );
      this.radGlobal.Name = "radGlobal";
      this.radGlobal.TabStop = true;
      this.radGlobal.UseVisualStyleBackColor = true;
      this.radGlobal.CheckedChanged += new System.EventHandler( this.radGlobal_CheckedChanged );
      // 
      // cboAddresses
      // 
      resources.ApplyResources( this.cboAddresses, "cboAddresses" );
      this.cboAddresses.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboAddresses.FormattingEnabled = true;
      this.cboAddresses.Name = "cboAddresses";
      // 
      // UCGlobalOrAddress
      // 
      resources.ApplyResources( this, "$this" );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.grpSelectMode );
      this.Name = "UCGlobalOrAddress";
      this.grpSelectMode.ResumeLayout( false );
      this.grpSelectMode.PerformLayout();
      this.ResumeLayout( false );
    }

    #endregion

    private System.Windows.Forms.GroupBox grpSelectMode;
    private System.Windows.Forms.RadioButton radAddress;
    private System.Windows.Forms.RadioButton radGlobal;
    private System.Windows.Forms.ComboBox cboAddresses;
  }
}
