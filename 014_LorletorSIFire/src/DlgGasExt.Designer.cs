namespace Lorletor.SI.Fire
{
	partial class DlgGasExt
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgGasExt));
			this.radDKByZone = new System.Windows.Forms.RadioButton();
			this.radDKByAddress = new System.Windows.Forms.RadioButton();
			this.radFFByZone = new System.Windows.Forms.RadioButton();
			this.radFFByAddress = new System.Windows.Forms.RadioButton();
			this.radTKByZone = new System.Windows.Forms.RadioButton();
			this.radTKByAddress = new System.Windows.Forms.RadioButton();
			this.tlpAutomatics = new System.Windows.Forms.TableLayoutPanel();
			this.grpOther = new System.Windows.Forms.GroupBox();
			this.chkSignsLatch = new System.Windows.Forms.CheckBox();
			this.lblACF = new System.Windows.Forms.Label();
			this.tlpACFActivation = new System.Windows.Forms.TableLayoutPanel();
			this.radAtStage2 = new System.Windows.Forms.RadioButton();
			this.radAtReleaseOutput = new System.Windows.Forms.RadioButton();
			this.radAtStage1And2 = new System.Windows.Forms.RadioButton();
			this.btAllocation = new System.Windows.Forms.Button();
			this.lblIsolateButtonMode = new System.Windows.Forms.Label();
			this.tlpIsolateBtnMode = new System.Windows.Forms.TableLayoutPanel();
			this.radIsolateToggle = new System.Windows.Forms.RadioButton();
			this.radIsolatePressAndHold = new System.Windows.Forms.RadioButton();
			this.chkIsolateResets = new System.Windows.Forms.CheckBox();
			this.numDuration = new System.Windows.Forms.NumericUpDown();
			this.lblDuration = new System.Windows.Forms.Label();
			this.tlpDelays = new System.Windows.Forms.TableLayoutPanel();
			this.pnlDelayAutomatics = new System.Windows.Forms.Panel();
			this.lblAutomaticsDelay = new System.Windows.Forms.Label();
			this.numAutomaticsDelay = new System.Windows.Forms.NumericUpDown();
			this.pnlManualDelays = new System.Windows.Forms.Panel();
			this.lblManualDelay = new System.Windows.Forms.Label();
			this.numManualDelay = new System.Windows.Forms.NumericUpDown();
			this.lblDelays = new System.Windows.Forms.Label();
			this.grpMode = new System.Windows.Forms.GroupBox();
			this.grpTimings = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.numInterlockTimeout = new System.Windows.Forms.NumericUpDown();
			this.grpIsolateButton = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btAdd = new System.Windows.Forms.Button();
			this.btDelete = new System.Windows.Forms.Button();
			this.lvSlaves = new System.Windows.Forms.ListView();
			this.colAddress = new System.Windows.Forms.ColumnHeader();
			this.colType = new System.Windows.Forms.ColumnHeader();
			this.lblNotUploaded = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabGeneral = new System.Windows.Forms.TabPage();
			this.tabSlaveDevices = new System.Windows.Forms.TabPage();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblText = new System.Windows.Forms.Label();
			this.pbDevice = new System.Windows.Forms.PictureBox();
			this.tlpAutomatics.SuspendLayout();
			this.grpOther.SuspendLayout();
			this.tlpACFActivation.SuspendLayout();
			this.tlpIsolateBtnMode.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDuration)).BeginInit();
			this.tlpDelays.SuspendLayout();
			this.pnlDelayAutomatics.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numAutomaticsDelay)).BeginInit();
			this.pnlManualDelays.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numManualDelay)).BeginInit();
			this.grpMode.SuspendLayout();
			this.grpTimings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numInterlockTimeout)).BeginInit();
			this.grpIsolateButton.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabGeneral.SuspendLayout();
			this.tabSlaveDevices.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbDevice)).BeginInit();
			this.SuspendLayout();
			// 
			// radDKByZone
			// 
			resources.ApplyResources(this.radDKByZone, "radDKByZone");
			this.radDKByZone.Name = "radDKByZone";
			this.radDKByZone.TabStop = true;
			this.radDKByZone.UseVisualStyleBackColor = true;
			this.radDKByZone.CheckedChanged += new System.EventHandler(this.automatics_Changed);
			// 
			// radDKByAddress
			// 
			resources.ApplyResources(this.radDKByAddress, "radDKByAddress");
			this.radDKByAddress.Name = "radDKByAddress";
			this.radDKByAddress.TabStop = true;
			this.radDKByAddress.UseVisualStyleBackColor = true;
			this.radDKByAddress.CheckedChanged += new System.EventHandler(this.automatics_Changed);
			// 
			// radFFByZone
			// 
			resources.ApplyResources(this.radFFByZone, "radFFByZone");
			this.radFFByZone.Name = "radFFByZone";
			this.radFFByZone.TabStop = true;
			this.radFFByZone.UseVisualStyleBackColor = true;
			this.radFFByZone.CheckedChanged += new System.EventHandler(this.automatics_Changed);
			// 
			// radFFByAddress
			// 
			resources.ApplyResources(this.radFFByAddress, "radFFByAddress");
			this.radFFByAddress.Name = "radFFByAddress";
			this.radFFByAddress.TabStop = true;
			this.radFFByAddress.UseVisualStyleBackColor = true;
			this.radFFByAddress.CheckedChanged += new System.EventHandler(this.automatics_Changed);
			// 
			// radTKByZone
			// 
			resources.ApplyResources(this.radTKByZone, "radTKByZone");
			this.radTKByZone.Name = "radTKByZone";
			this.radTKByZone.TabStop = true;
			this.radTKByZone.UseVisualStyleBackColor = true;
			this.radTKByZone.CheckedChanged += new System.EventHandler(this.automatics_Changed);
			// 
			// radTKByAddress
			// 
			resources.ApplyResources(this.radTKByAddress, "radTKByAddress");
			this.radTKByAddress.Name = "radTKByAddress";
			this.radTKByAddress.TabStop = true;
			this.radTKByAddress.UseVisualStyleBackColor = true;
			this.radTKByAddress.CheckedChanged += new System.EventHandler(this.automatics_Changed);
			// 
			// tlpAutomatics
			// 
			resources.ApplyResources(this.tlpAutomatics, "tlpAutomatics");
			this.tlpAutomatics.Controls.Add(this.radDKByZone, 0, 0);
			this.tlpAutomatics.Controls.Add(this.radFFByAddress, 1, 1);
			this.tlpAutomatics.Controls.Add(this.radTKByZone, 0, 2);
			this.tlpAutomatics.Controls.Add(this.radTKByAddress, 1, 2);
			this.tlpAutomatics.Controls.Add(this.radFFByZone, 0, 1);
			this.tlpAutomatics.Controls.Add(this.radDKByAddress, 1, 0);
			this.tlpAutomatics.Name = "tlpAutomatics";
			// 
			// grpOther
			// 
			resources.ApplyResources(this.grpOther, "grpOther");
			this.grpOther.Controls.Add(this.chkSignsLatch);
			this.grpOther.Controls.Add(this.lblACF);
			this.grpOther.Controls.Add(this.tlpACFActivation);
			this.grpOther.Name = "grpOther";
			this.grpOther.TabStop = false;
			// 
			// chkSignsLatch
			// 
			resources.ApplyResources(this.chkSignsLatch, "chkSignsLatch");
			this.chkSignsLatch.Name = "chkSignsLatch";
			this.chkSignsLatch.UseVisualStyleBackColor = true;
			this.chkSignsLatch.CheckedChanged += new System.EventHandler(this.setting_Changed);
			// 
			// lblACF
			// 
			resources.ApplyResources(this.lblACF, "lblACF");
			this.lblACF.Name = "lblACF";
			// 
			// tlpACFActivation
			// 
			resources.ApplyResources(this.tlpACFActivation, "tlpACFActivation");
			this.tlpACFActivation.Controls.Add(this.radAtStage2, 0, 0);
			this.tlpACFActivation.Controls.Add(this.radAtReleaseOutput, 2, 0);
			this.tlpACFActivation.Controls.Add(this.radAtStage1And2, 1, 0);
			this.tlpACFActivation.Name = "tlpACFActivation";
			// 
			// radAtStage2
			// 
			resources.ApplyResources(this.radAtStage2, "radAtStage2");
			this.radAtStage2.Name = "radAtStage2";
			this.radAtStage2.TabStop = true;
			this.radAtStage2.UseVisualStyleBackColor = true;
			this.radAtStage2.CheckedChanged += new System.EventHandler(this.setting_Changed);
			// 
			// radAtReleaseOutput
			// 
			resources.ApplyResources(this.radAtReleaseOutput, "radAtReleaseOutput");
			this.radAtReleaseOutput.Name = "radAtReleaseOutput";
			this.radAtReleaseOutput.TabStop = true;
			this.radAtReleaseOutput.UseVisualStyleBackColor = true;
			this.radAtReleaseOutput.CheckedChanged += new System.EventHandler(this.setting_Changed);
			// 
			// radAtStage1And2
			// 
			resources.ApplyResources(this.radAtStage1And2, "radAtStage1And2");
			this.radAtStage1And2.Name = "radAtStage1And2";
			this.radAtStage1And2.TabStop = true;
			this.radAtStage1And2.UseVisualStyleBackColor = true;
			this.radAtStage1And2.CheckedChanged += new System.EventHandler(this.setting_Changed);
			// 
			// btAllocation
			// 
			resources.ApplyResources(this.btAllocation, "btAllocation");
			this.btAllocation.Name = "btAllocation";
			this.btAllocation.UseVisualStyleBackColor = true;
			this.btAllocation.Click += new System.EventHandler(this.btAllocation_Click);
			// 
			// lblIsolateButtonMode
			// 
			resources.ApplyResources(this.lblIsolateButtonMode, "lblIsolateButtonMode");
			this.lblIsolateButtonMode.Name = "lblIsolateButtonMode";
			// 
			// tlpIsolateBtnMode
			// 
			resources.ApplyResources(this.tlpIsolateBtnMode, "tlpIsolateBtnMode");
			this.tlpIsolateBtnMode.Controls.Add(this.radIsolateToggle, 0, 0);
			this.tlpIsolateBtnMode.Controls.Add(this.radIsolatePressAndHold, 1, 0);
			this.tlpIsolateBtnMode.Name = "tlpIsolateBtnMode";
			// 
			// radIsolateToggle
			// 
			resources.ApplyResources(this.radIsolateToggle, "radIsolateToggle");
			this.radIsolateToggle.Name = "radIsolateToggle";
			this.radIsolateToggle.TabStop = true;
			this.radIsolateToggle.UseVisualStyleBackColor = true;
			this.radIsolateToggle.CheckedChanged += new System.EventHandler(this.setting_Changed);
			// 
			// radIsolatePressAndHold
			// 
			resources.ApplyResources(this.radIsolatePressAndHold, "radIsolatePressAndHold");
			this.radIsolatePressAndHold.Name = "radIsolatePressAndHold";
			this.radIsolatePressAndHold.TabStop = true;
			this.radIsolatePressAndHold.UseVisualStyleBackColor = true;
			this.radIsolatePressAndHold.CheckedChanged += new System.EventHandler(this.setting_Changed);
			// 
			// chkIsolateResets
			// 
			resources.ApplyResources(this.chkIsolateResets, "chkIsolateResets");
			this.chkIsolateResets.Name = "chkIsolateResets";
			this.chkIsolateResets.UseVisualStyleBackColor = true;
			this.chkIsolateResets.CheckedChanged += new System.EventHandler(this.setting_Changed);
			// 
			// numDuration
			// 
			resources.ApplyResources(this.numDuration, "numDuration");
			this.numDuration.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
			this.numDuration.Name = "numDuration";
			this.numDuration.ValueChanged += new System.EventHandler(this.setting_Changed);
			// 
			// lblDuration
			// 
			resources.ApplyResources(this.lblDuration, "lblDuration");
			this.lblDuration.Name = "lblDuration";
			// 
			// tlpDelays
			// 
			resources.ApplyResources(this.tlpDelays, "tlpDelays");
			this.tlpDelays.Controls.Add(this.pnlDelayAutomatics, 0, 0);
			this.tlpDelays.Controls.Add(this.pnlManualDelays, 1, 0);
			this.tlpDelays.Name = "tlpDelays";
			// 
			// pnlDelayAutomatics
			// 
			this.pnlDelayAutomatics.Controls.Add(this.lblAutomaticsDelay);
			this.pnlDelayAutomatics.Controls.Add(this.numAutomaticsDelay);
			resources.ApplyResources(this.pnlDelayAutomatics, "pnlDelayAutomatics");
			this.pnlDelayAutomatics.Name = "pnlDelayAutomatics";
			// 
			// lblAutomaticsDelay
			// 
			resources.ApplyResources(this.lblAutomaticsDelay, "lblAutomaticsDelay");
			this.lblAutomaticsDelay.Name = "lblAutomaticsDelay";
			// 
			// numAutomaticsDelay
			// 
			resources.ApplyResources(this.numAutomaticsDelay, "numAutomaticsDelay");
			this.numAutomaticsDelay.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
			this.numAutomaticsDelay.Name = "numAutomaticsDelay";
			this.numAutomaticsDelay.ValueChanged += new System.EventHandler(this.setting_Changed);
			// 
			// pnlManualDelays
			// 
			this.pnlManualDelays.Controls.Add(this.lblManualDelay);
			this.pnlManualDelays.Controls.Add(this.numManualDelay);
			resources.ApplyResources(this.pnlManualDelays, "pnlManualDelays");
			this.pnlManualDelays.Name = "pnlManualDelays";
			// 
			// lblManualDelay
			// 
			resources.ApplyResources(this.lblManualDelay, "lblManualDelay");
			this.lblManualDelay.Name = "lblManualDelay";
			// 
			// numManualDelay
			// 
			resources.ApplyResources(this.numManualDelay, "numManualDelay");
			this.numManualDelay.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
			this.numManualDelay.Name = "numManualDelay";
			this.numManualDelay.ValueChanged += new System.EventHandler(this.setting_Changed);
			// 
			// lblDelays
			// 
			resources.ApplyResources(this.lblDelays, "lblDelays");
			this.lblDelays.Name = "lblDelays";
			// 
			// grpMode
			// 
			resources.ApplyResources(this.grpMode, "grpMode");
			this.grpMode.Controls.Add(this.tlpAutomatics);
			this.grpMode.Controls.Add(this.btAllocation);
			this.grpMode.Name = "grpMode";
			this.grpMode.TabStop = false;
			// 
			// grpTimings
			// 
			resources.ApplyResources(this.grpTimings, "grpTimings");
			this.grpTimings.Controls.Add(this.label1);
			this.grpTimings.Controls.Add(this.numInterlockTimeout);
			this.grpTimings.Controls.Add(this.tlpDelays);
			this.grpTimings.Controls.Add(this.lblDelays);
			this.grpTimings.Controls.Add(this.lblDuration);
			this.grpTimings.Controls.Add(this.numDuration);
			this.grpTimings.Name = "grpTimings";
			this.grpTimings.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// numInterlockTimeout
			// 
			resources.ApplyResources(this.numInterlockTimeout, "numInterlockTimeout");
			this.numInterlockTimeout.Increment = new decimal(new int[] { 5, 0, 0, 0 });
			this.numInterlockTimeout.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
			this.numInterlockTimeout.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
			this.numInterlockTimeout.Name = "numInterlockTimeout";
			this.numInterlockTimeout.Value = new decimal(new int[] { 10, 0, 0, 0 });
			this.numInterlockTimeout.ValueChanged += new System.EventHandler(this.numInterlockTimeout_ValueChanged);
			// 
			// grpIsolateButton
			// 
			resources.ApplyResources(this.grpIsolateButton, "grpIsolateButton");
			this.grpIsolateButton.Controls.Add(this.tlpIsolateBtnMode);
			this.grpIsolateButton.Controls.Add(this.chkIsolateResets);
			this.grpIsolateButton.Controls.Add(this.lblIsolateButtonMode);
			this.grpIsolateButton.Name = "grpIsolateButton";
			this.grpIsolateButton.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btAdd);
			this.groupBox1.Controls.Add(this.btDelete);
			this.groupBox1.Controls.Add(this.lvSlaves);
			this.groupBox1.Controls.Add(this.lblNotUploaded);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// btAdd
			// 
			resources.ApplyResources(this.btAdd, "btAdd");
			this.btAdd.Name = "btAdd";
			this.btAdd.UseVisualStyleBackColor = true;
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// btDelete
			// 
			resources.ApplyResources(this.btDelete, "btDelete");
			this.btDelete.Name = "btDelete";
			this.btDelete.UseVisualStyleBackColor = true;
			this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
			// 
			// lvSlaves
			// 
			resources.ApplyResources(this.lvSlaves, "lvSlaves");
			this.lvSlaves.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colAddress,
			this.colType});
			this.lvSlaves.FullRowSelect = true;
			this.lvSlaves.HideSelection = false;
			this.lvSlaves.Name = "lvSlaves";
			this.lvSlaves.UseCompatibleStateImageBehavior = false;
			this.lvSlaves.View = System.Windows.Forms.View.Details;
			// 
			// colAddress
			// 
			resources.ApplyResources(this.colAddress, "colAddress");
			// 
			// colType
			// 
			resources.ApplyResources(this.colType, "colType");
			// 
			// lblNotUploaded
			// 
			resources.ApplyResources(this.lblNotUploaded, "lblNotUploaded");
			this.lblNotUploaded.Name = "lblNotUploaded";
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
			// tabControl1
			// 
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Controls.Add(this.tabGeneral);
			this.tabControl1.Controls.Add(this.tabSlaveDevices);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			// 
			// tabGeneral
			// 
			this.tabGeneral.Controls.Add(this.grpMode);
			this.tabGeneral.Controls.Add(this.grpTimings);
			this.tabGeneral.Controls.Add(this.grpOther);
			this.tabGeneral.Controls.Add(this.grpIsolateButton);
			resources.ApplyResources(this.tabGeneral, "tabGeneral");
			this.tabGeneral.Name = "tabGeneral";
			this.tabGeneral.UseVisualStyleBackColor = true;
			// 
			// tabSlaveDevices
			// 
			this.tabSlaveDevices.Controls.Add(this.groupBox1);
			resources.ApplyResources(this.tabSlaveDevices, "tabSlaveDevices");
			this.tabSlaveDevices.Name = "tabSlaveDevices";
			this.tabSlaveDevices.UseVisualStyleBackColor = true;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Image = global::Lorletor.SI.Fire.Properties.Resources.gasext64;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// lblDescription
			// 
			resources.ApplyResources(this.lblDescription, "lblDescription");
			this.lblDescription.Name = "lblDescription";
			// 
			// lblText
			// 
			resources.ApplyResources(this.lblText, "lblText");
			this.lblText.Name = "lblText";
			// 
			// pbDevice
			// 
			resources.ApplyResources(this.pbDevice, "pbDevice");
			this.pbDevice.Name = "pbDevice";
			this.pbDevice.TabStop = false;
			// 
			// DlgGasExt
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.pbDevice);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.tabControl1);
			this.Name = "DlgGasExt";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Resize += new System.EventHandler(this.DlgGasExt_Resize);
			this.tlpAutomatics.ResumeLayout(false);
			this.tlpAutomatics.PerformLayout();
			this.grpOther.ResumeLayout(false);
			this.grpOther.PerformLayout();
			this.tlpACFActivation.ResumeLayout(false);
			this.tlpACFActivation.PerformLayout();
			this.tlpIsolateBtnMode.ResumeLayout(false);
			this.tlpIsolateBtnMode.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDuration)).EndInit();
			this.tlpDelays.ResumeLayout(false);
			this.pnlDelayAutomatics.ResumeLayout(false);
			this.pnlDelayAutomatics.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numAutomaticsDelay)).EndInit();
			this.pnlManualDelays.ResumeLayout(false);
			this.pnlManualDelays.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numManualDelay)).EndInit();
			this.grpMode.ResumeLayout(false);
			this.grpTimings.ResumeLayout(false);
			this.grpTimings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numInterlockTimeout)).EndInit();
			this.grpIsolateButton.ResumeLayout(false);
			this.grpIsolateButton.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabGeneral.ResumeLayout(false);
			this.tabSlaveDevices.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbDevice)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.RadioButton radDKByZone;
		private System.Windows.Forms.RadioButton radTKByAddress;
		private System.Windows.Forms.RadioButton radTKByZone;
		private System.Windows.Forms.RadioButton radFFByAddress;
		private System.Windows.Forms.RadioButton radFFByZone;
		private System.Windows.Forms.RadioButton radDKByAddress;
		private System.Windows.Forms.TableLayoutPanel tlpAutomatics;
		private System.Windows.Forms.GroupBox grpOther;
		private System.Windows.Forms.TableLayoutPanel tlpDelays;
		private System.Windows.Forms.Panel pnlDelayAutomatics;
		private System.Windows.Forms.Label lblAutomaticsDelay;
		private System.Windows.Forms.NumericUpDown numAutomaticsDelay;
		private System.Windows.Forms.Panel pnlManualDelays;
		private System.Windows.Forms.Label lblDelays;
		private System.Windows.Forms.Label lblManualDelay;
		private System.Windows.Forms.NumericUpDown numManualDelay;
		private System.Windows.Forms.NumericUpDown numDuration;
		private System.Windows.Forms.Label lblDuration;
		private System.Windows.Forms.TableLayoutPanel tlpACFActivation;
		private System.Windows.Forms.RadioButton radAtStage2;
		private System.Windows.Forms.RadioButton radAtReleaseOutput;
		private System.Windows.Forms.RadioButton radAtStage1And2;
		private System.Windows.Forms.Label lblACF;
		private System.Windows.Forms.CheckBox chkIsolateResets;
		private System.Windows.Forms.CheckBox chkSignsLatch;
		private System.Windows.Forms.Label lblIsolateButtonMode;
		private System.Windows.Forms.TableLayoutPanel tlpIsolateBtnMode;
		private System.Windows.Forms.RadioButton radIsolateToggle;
		private System.Windows.Forms.RadioButton radIsolatePressAndHold;
		private System.Windows.Forms.Button btAllocation;
		private System.Windows.Forms.GroupBox grpMode;
		private System.Windows.Forms.GroupBox grpTimings;
		private System.Windows.Forms.GroupBox grpIsolateButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ListView lvSlaves;
		private System.Windows.Forms.ColumnHeader colAddress;
		private System.Windows.Forms.ColumnHeader colType;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabGeneral;
		private System.Windows.Forms.TabPage tabSlaveDevices;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.PictureBox pbDevice;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numInterlockTimeout;
		private System.Windows.Forms.Label lblNotUploaded;
	}
}
