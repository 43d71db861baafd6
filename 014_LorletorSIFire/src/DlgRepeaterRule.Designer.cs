namespace Lorletor.SI.Fire
{
   partial class DlgRepeaterRule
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

      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgRepeaterRule));
         this.lblType = new System.Windows.Forms.Label();
         this.grpSource = new System.Windows.Forms.GroupBox();
         this.pnlManual = new System.Windows.Forms.Panel();
         this.lblNetAdrr = new System.Windows.Forms.Label();
         this.numZone = new System.Windows.Forms.NumericUpDown();
         this.lblZone = new System.Windows.Forms.Label();
         this.numDevice = new System.Windows.Forms.NumericUpDown();
         this.lblLoop = new System.Windows.Forms.Label();
         this.numLoop = new System.Windows.Forms.NumericUpDown();
         this.lblDevice = new System.Windows.Forms.Label();
         this.numNetAddr = new System.Windows.Forms.NumericUpDown();
         this.rbManual = new System.Windows.Forms.RadioButton();
         this.rbGlobal = new System.Windows.Forms.RadioButton();
         this.lstLoops = new System.Windows.Forms.ComboBox();
         this.rbByZone = new System.Windows.Forms.RadioButton();
         this.lstPanels = new System.Windows.Forms.ComboBox();
         this.rbByAddress = new System.Windows.Forms.RadioButton();
         this.lstAddresses = new System.Windows.Forms.ComboBox();
         this.rbByPanel = new System.Windows.Forms.RadioButton();
         this.lstZones = new System.Windows.Forms.ComboBox();
         this.rbByLoop = new System.Windows.Forms.RadioButton();
         this.lstType = new System.Windows.Forms.ComboBox();
         this.btnOK = new System.Windows.Forms.Button();
         this.btnCancel = new System.Windows.Forms.Button();
         this.grpSource.SuspendLayout();
         this.pnlManual.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.numZone)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.numDevice)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.numLoop)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.numNetAddr)).BeginInit();
         this.SuspendLayout();
         // 
         // lblType
         // 
         resources.ApplyResources(this.lblType, "lblType");
         this.lblType.Name = "lblType";
         // 
         // grpSource
         // 
         resources.ApplyResources(this.grpSource, "grpSource");
         this.grpSource.Controls.Add(this.pnlManual);
         this.grpSource.Controls.Add(this.rbManual);
         this.grpSource.Controls.Add(this.rbGlobal);
         this.grpSource.Controls.Add(this.lstLoops);
         this.grpSource.Controls.Add(this.rbByZone);
         this.grpSource.Controls.Add(this.lstPanels);
         this.grpSource.Controls.Add(this.rbByAddress);
         this.grpSource.Controls.Add(this.lstAddresses);
         this.grpSource.Controls.Add(this.rbByPanel);
         this.grpSource.Controls.Add(this.lstZones);
         this.grpSource.Controls.Add(this.rbByLoop);
         this.grpSource.Name = "grpSource";
         this.grpSource.TabStop = false;
         // 
         // pnlManual
         // 
         resources.ApplyResources(this.pnlManual, "pnlManual");
         this.pnlManual.Controls.Add(this.lblNetAdrr);
         this.pnlManual.Controls.Add(this.numZone);
         this.pnlManual.Controls.Add(this.lblZone);
         this.pnlManual.Controls.Add(this.numDevice);
         this.pnlManual.Controls.Add(this.lblLoop);
         this.pnlManual.Controls.Add(this.numLoop);
         this.pnlManual.Controls.Add(this.lblDevice);
         this.pnlManual.Controls.Add(this.numNetAddr);
         this.pnlManual.Name = "pnlManual";
         // 
         // lblNetAdrr
         // 
         resources.ApplyResources(this.lblNetAdrr, "lblNetAdrr");
         this.lblNetAdrr.Name = "lblNetAdrr";
         // 
         // numZone
         // 
         resources.ApplyResources(this.numZone, "numZone");
         this.numZone.Maximum = new decimal(new int[] { 254, 0, 0, 0 });
         this.numZone.Name = "numZone";
         // 
         // lblZone
         // 
         resources.ApplyResources(this.lblZone, "lblZone");
         this.lblZone.Name = "lblZone";
         // 
         // numDevice
         // 
         resources.ApplyResources(this.numDevice, "numDevice");
         this.numDevice.Maximum = new decimal(new int[] { 254, 0, 0, 0 });
         this.numDevice.Name = "numDevice";
         // 
         // lblLoop
         // 
         resources.ApplyResources(this.lblLoop, "lblLoop");
         this.lblLoop.Name = "lblLoop";
         // 
         // numLoop
         // 
         resources.ApplyResources(this.numLoop, "numLoop");
         this.numLoop.Maximum = new decimal(new int[] { 127, 0, 0, 0 });
         this.numLoop.Name = "numLoop";
         // 
         // lblDevice
         // 
         resources.ApplyResources(this.lblDevice, "lblDevice");
         this.lblDevice.Name = "lblDevice";
         // 
         // numNetAddr
         // 
         resources.ApplyResources(this.numNetAddr, "numNetAddr");
         this.numNetAddr.Maximum = new decimal(new int[] { 127, 0, 0, 0 });
         this.numNetAddr.Name = "numNetAddr";
         // 
         // rbManual
         // 
         resources.ApplyResources(this.rbManual, "rbManual");
         this.rbManual.Name = "rbManual";
         this.rbManual.TabStop = true;
         this.rbManual.UseVisualStyleBackColor = true;
         // 
         // rbGlobal
         // 
         resources.ApplyResources(this.rbGlobal, "rbGlobal");
         this.rbGlobal.Name = "rbGlobal";
         this.rbGlobal.TabStop = true;
         this.rbGlobal.UseVisualStyleBackColor = true;
         // 
         // lstLoops
         // 
         resources.ApplyResources(this.lstLoops, "lstLoops");
         this.lstLoops.DisplayMember = "Value";
         this.lstLoops.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.lstLoops.FormattingEnabled = true;
         this.lstLoops.Name = "lstLoops";
         this.lstLoops.ValueMember = "Key";
         // 
         // rbByZone
         // 
         resources.ApplyResources(this.rbByZone, "rbByZone");
         this.rbByZone.Name = "rbByZone";
         this.rbByZone.TabStop = true;
         this.rbByZone.UseVisualStyleBackColor = true;
         // 
         // lstPanels
         // 
         resources.ApplyResources(this.lstPanels, "lstPanels");
         this.lstPanels.DisplayMember = "Value";
         this.lstPanels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.lstPanels.FormattingEnabled = true;
         this.lstPanels.Name = "lstPanels";
         this.lstPanels.ValueMember = "Key";
         // 
         // rbByAddress
         // 
         resources.ApplyResources(this.rbByAddress, "rbByAddress");
         this.rbByAddress.Name = "rbByAddress";
         this.rbByAddress.TabStop = true;
         this.rbByAddress.UseVisualStyleBackColor = true;
         // 
         // lstAddresses
         // 
         resources.ApplyResources(this.lstAddresses, "lstAddresses");
         this.lstAddresses.DisplayMember = "Value";
         this.lstAddresses.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.lstAddresses.FormattingEnabled = true;
         this.lstAddresses.Name = "lstAddresses";
         this.lstAddresses.ValueMember = "Key";
         // 
         // rbByPanel
         // 
         resources.ApplyResources(this.rbByPanel, "rbByPanel");
         this.rbByPanel.Name = "rbByPanel";
         this.rbByPanel.TabStop = true;
         this.rbByPanel.UseVisualStyleBackColor = true;
         // 
         // lstZones
         // 
         resources.ApplyResources(this.lstZones, "lstZones");
         this.lstZones.DisplayMember = "Value";
         this.lstZones.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.lstZones.FormattingEnabled = true;
         this.lstZones.Name = "lstZones";
         this.lstZones.ValueMember = "Key";
         // 
         // rbByLoop
         // 
         resources.ApplyResources(this.rbByLoop, "rbByLoop");
         this.rbByLoop.Name = "rbByLoop";
         this.rbByLoop.TabStop = true;
         this.rbByLoop.UseVisualStyleBackColor = true;
         // 
         // lstType
         // 
         resources.ApplyResources(this.lstType, "lstType");
         this.lstType.DisplayMember = "Description";
         this.lstType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.lstType.FormattingEnabled = true;
         this.lstType.Name = "lstType";
         this.lstType.ValueMember = "TypeId";
         // 
         // btnOK
         // 
         resources.ApplyResources(this.btnOK, "btnOK");
         this.btnOK.Image = global::Lorletor.SI.Fire.Properties.Resources.yes;
         this.btnOK.Name = "btnOK";
         this.btnOK.UseVisualStyleBackColor = true;
         this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
         // 
         // btnCancel
         // 
         resources.ApplyResources(this.btnCancel, "btnCancel");
         this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.btnCancel.Image = global::Lorletor.SI.Fire.Properties.Resources.no;
         this.btnCancel.Name = "btnCancel";
         this.btnCancel.UseVisualStyleBackColor = true;
         // 
         // DlgRepeaterRule
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.btnOK);
         this.Controls.Add(this.btnCancel);
         this.Controls.Add(this.lblType);
         this.Controls.Add(this.grpSource);
         this.Controls.Add(this.lstType);
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "DlgRepeaterRule";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.grpSource.ResumeLayout(false);
         this.grpSource.PerformLayout();
         this.pnlManual.ResumeLayout(false);
         this.pnlManual.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.numZone)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.numDevice)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.numLoop)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.numNetAddr)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      private System.Windows.Forms.Label lblType;
      private System.Windows.Forms.GroupBox grpSource;
      private System.Windows.Forms.Panel pnlManual;
      private System.Windows.Forms.Label lblNetAdrr;
      private System.Windows.Forms.NumericUpDown numZone;
      private System.Windows.Forms.Label lblZone;
      private System.Windows.Forms.NumericUpDown numDevice;
      private System.Windows.Forms.Label lblLoop;
      private System.Windows.Forms.NumericUpDown numLoop;
      private System.Windows.Forms.Label lblDevice;
      private System.Windows.Forms.NumericUpDown numNetAddr;
      private System.Windows.Forms.RadioButton rbManual;
      private System.Windows.Forms.RadioButton rbGlobal;
      private System.Windows.Forms.ComboBox lstLoops;
      private System.Windows.Forms.RadioButton rbByZone;
      private System.Windows.Forms.ComboBox lstPanels;
      private System.Windows.Forms.RadioButton rbByAddress;
      private System.Windows.Forms.ComboBox lstAddresses;
      private System.Windows.Forms.RadioButton rbByPanel;
      private System.Windows.Forms.ComboBox lstZones;
      private System.Windows.Forms.RadioButton rbByLoop;
      private System.Windows.Forms.ComboBox lstType;
      private System.Windows.Forms.Button btnOK;
      private System.Windows.Forms.Button btnCancel;
   }
}
