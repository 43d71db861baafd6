namespace Lorletor.SI.Hybrid
{
  partial class UCDevice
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( UCDevice ) );
      this.pbDevice = new System.Windows.Forms.PictureBox();
      this.lblTitle = new System.Windows.Forms.Label();
      this.lblEnabledFire = new System.Windows.Forms.Label();
      this.lblStatus = new System.Windows.Forms.Label();
      this.pbLED = new System.Windows.Forms.PictureBox();
      this.pbIsSounder = new System.Windows.Forms.PictureBox();
      this.pbIsBeacon = new System.Windows.Forms.PictureBox();
      this.lblAddress = new System.Windows.Forms.Label();
      this.pnlHighlight = new System.Windows.Forms.Panel();
      this.lblSource = new System.Windows.Forms.Label();
      ( (System.ComponentModel.ISupportInitialize) ( this.pbDevice ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize) ( this.pbLED ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize) ( this.pbIsSounder ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize) ( this.pbIsBeacon ) ).BeginInit();
      this.pnlHighlight.SuspendLayout();
      this.SuspendLayout();
      // 
      // pbDevice
      // 
      this.pbDevice.BackColor = System.Drawing.Color.White;
      this.pbDevice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources( this.pbDevice, "pbDevice" );
      this.pbDevice.Name = "pbDevice";
      this.pbDevice.TabStop = false;
      // 
      // lblTitle
      // 
      resources.ApplyResources( this.lblTitle, "lblTitle" );
      this.lblTitle.BackColor = System.Drawing.Color.White;
      this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblTitle.Name = "lblTitle";
      // 
      // lblEnabledFire
      // 
      resources.ApplyResources( this.lblEnabledFire, "lblEnabledFire" );
      this.lblEnabledFire.BackColor = System.Drawing.Color.White;
      this.lblEnabledFire.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblEnabledFire.Name = "lblEnabledFire";
      // 
      // lblStatus
      // 
      resources.ApplyResources( this.lblStatus, "lblStatus" );
      this.lblStatus.BackColor = System.Drawing.Color.White;
      this.lblStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblStatus.Name = "lblStatus";
      // 
      // pbLED
      // 
      resources.ApplyResources( this.pbLED, "pbLED" );
      this.pbLED.Name = "pbLED";
      this.pbLED.TabStop = false;
      // 
      // pbIsSounder
      // 
      resources.ApplyResources( this.pbIsSounder, "pbIsSounder" );
      this.pbIsSounder.Name = "pbIsSounder";
      this.pbIsSounder.TabStop = false;
      // 
      // pbIsBeacon
      // 
      resources.ApplyResources( this.pbIsBeacon, "pbIsBeacon" );
      this.pbIsBeacon.Name = "pbIsBeacon";
      this.pbIsBeacon.TabStop = false;
      // 
      // lblAddress
      // 
      this.lblAddress.BackColor = System.Drawing.Color.White;
      this.lblAddress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources( this.lblAddress, "lblAddress" );
      this.lblAddress.Name = "lblAddress";
      // 
      // pnlHighlight
      // 
      resources.ApplyResources( this.pnlHighlight, "pnlHighlight" );
      this.pnlHighlight.Controls.Add( this.lblSource );
      this.pnlHighlight.Controls.Add( this.lblTitle );
      this.pnlHighlight.Controls.Add( this.lblEnabledFire );
      this.pnlHighlight.Controls.Add( this.lblStatus );
      this.pnlHighlight.Controls.Add( this.pbIsSounder );
      this.pnlHighlight.Controls.Add( this.pbIsBeacon );
      this.pnlHighlight.Controls.Add( this.lblAddress );
      this.pnlHighlight.Controls.Add( this.pbDevice );
      this.pnlHighlight.Controls.Add( this.pbLED );
      this.pnlHighlight.Name = "pnlHighlight";
      // 
      // lblSource
      // 
      this.lblSource.BackColor = System.Drawing.Color.Gainsboro;
      this.lblSource.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources( this.lblSource, "lblSource" );
      this.lblSource.Name = "lblSource";
      // 
      // UCDevice
      // 
      resources.ApplyResources( this, "$this" );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add( this.pnlHighlight );
      this.MaximumSize = new System.Drawing.Size( 356, 110 );
      this.MinimumSize = new System.Drawing.Size( 356, 110 );
      this.Name = "UCDevice";
      this.MouseUp += new System.Windows.Forms.MouseEventHandler( this.UCDevice_MouseUp );
      ( (System.ComponentModel.ISupportInitialize) ( this.pbDevice ) ).EndInit();
      ( (System.ComponentModel.ISupportInitialize) ( this.pbLED ) ).EndInit();
      ( (System.ComponentModel.ISupportInitialize) ( this.pbIsSounder ) ).EndInit();
      ( (System.ComponentModel.ISupportInitialize) ( this.pbIsBeacon ) ).EndInit();
      this.pnlHighlight.ResumeLayout( false );
      this.ResumeLayout( false );
    }

    #endregion

    private System.Windows.Forms.PictureBox pbDevice;
    private System.Windows.Forms.Label lblTitle;
    private System.Windows.Forms.Label lblEnabledFire;
    private System.Windows.Forms.Label lblStatus;
    private System.Windows.Forms.PictureBox pbLED;
    private System.Windows.Forms.PictureBox pbIsSounder;
    private System.Windows.Forms.PictureBox pbIsBeacon;
    private System.Windows.Forms.Label lblAddress;
    private System.Windows.Forms.Panel pnlHighlight;
    private System.Windows.Forms.Label lblSource;
  }
}
