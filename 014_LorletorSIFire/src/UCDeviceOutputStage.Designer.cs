namespace Lorletor.SI.Fire
{
	partial class UCDeviceOutputStage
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCDeviceOutputStage));
			this.grpOutput = new System.Windows.Forms.GroupBox();
			this.tlpOutput = new System.Windows.Forms.TableLayoutPanel();
			this.panel6 = new System.Windows.Forms.Panel();
			this.chkMCPOverride = new System.Windows.Forms.CheckBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.numDelay = new System.Windows.Forms.NumericUpDown();
			this.lblDelay = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.chkDoubleKnock = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.radPulsing = new System.Windows.Forms.RadioButton();
			this.radContinuous = new System.Windows.Forms.RadioButton();
			this.panel5 = new System.Windows.Forms.Panel();
			this.btAllocationList = new System.Windows.Forms.Button();
			this.panel4 = new System.Windows.Forms.Panel();
			this.chkDepTypeC = new System.Windows.Forms.CheckBox();
			this.grpTrigger = new System.Windows.Forms.GroupBox();
			this.radByZone = new System.Windows.Forms.RadioButton();
			this.radByAddress = new System.Windows.Forms.RadioButton();
			this.radByPanel = new System.Windows.Forms.RadioButton();
			this.radGlobal = new System.Windows.Forms.RadioButton();
			this.radAnyZoneGroup = new System.Windows.Forms.RadioButton();
			this.grpOutput.SuspendLayout();
			this.tlpOutput.SuspendLayout();
			this.panel6.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDelay)).BeginInit();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panel4.SuspendLayout();
			this.grpTrigger.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpOutput
			// 
			this.grpOutput.Controls.Add(this.tlpOutput);
			resources.ApplyResources(this.grpOutput, "grpOutput");
			this.grpOutput.Name = "grpOutput";
			this.grpOutput.TabStop = false;
			// 
			// tlpOutput
			// 
			resources.ApplyResources(this.tlpOutput, "tlpOutput");
			this.tlpOutput.Controls.Add(this.panel6, 3, 0);
			this.tlpOutput.Controls.Add(this.panel3, 2, 0);
			this.tlpOutput.Controls.Add(this.panel2, 1, 0);
			this.tlpOutput.Controls.Add(this.panel1, 0, 0);
			this.tlpOutput.Controls.Add(this.panel5, 5, 0);
			this.tlpOutput.Controls.Add(this.panel4, 4, 0);
			this.tlpOutput.Controls.Add(this.grpTrigger, 0, 1);
			this.tlpOutput.Name = "tlpOutput";
			// 
			// panel6
			// 
			this.panel6.Controls.Add(this.chkMCPOverride);
			resources.ApplyResources(this.panel6, "panel6");
			this.panel6.Name = "panel6";
			// 
			// chkMCPOverride
			// 
			resources.ApplyResources(this.chkMCPOverride, "chkMCPOverride");
			this.chkMCPOverride.Name = "chkMCPOverride";
			this.chkMCPOverride.UseVisualStyleBackColor = true;
			this.chkMCPOverride.CheckedChanged += new System.EventHandler(this.setting_Changed);
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.numDelay);
			this.panel3.Controls.Add(this.lblDelay);
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Name = "panel3";
			// 
			// numDelay
			// 
			resources.ApplyResources(this.numDelay, "numDelay");
			this.numDelay.Maximum = new decimal(new int[] {
			15,
			0,
			0,
			0});
			this.numDelay.Name = "numDelay";
			this.numDelay.ValueChanged += new System.EventHandler(this.setting_Changed);
			// 
			// lblDelay
			// 
			resources.ApplyResources(this.lblDelay, "lblDelay");
			this.lblDelay.Name = "lblDelay";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.chkDoubleKnock);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// chkDoubleKnock
			// 
			resources.ApplyResources(this.chkDoubleKnock, "chkDoubleKnock");
			this.chkDoubleKnock.Name = "chkDoubleKnock";
			this.chkDoubleKnock.UseVisualStyleBackColor = true;
			this.chkDoubleKnock.CheckedChanged += new System.EventHandler(this.setting_Changed);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.radPulsing);
			this.panel1.Controls.Add(this.radContinuous);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// radPulsing
			// 
			resources.ApplyResources(this.radPulsing, "radPulsing");
			this.radPulsing.Name = "radPulsing";
			this.radPulsing.TabStop = true;
			this.radPulsing.UseVisualStyleBackColor = true;
			this.radPulsing.CheckedChanged += new System.EventHandler(this.setting_Changed);
			// 
			// radContinuous
			// 
			resources.ApplyResources(this.radContinuous, "radContinuous");
			this.radContinuous.Name = "radContinuous";
			this.radContinuous.TabStop = true;
			this.radContinuous.UseVisualStyleBackColor = true;
			this.radContinuous.CheckedChanged += new System.EventHandler(this.setting_Changed);
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.btAllocationList);
			resources.ApplyResources(this.panel5, "panel5");
			this.panel5.Name = "panel5";
			this.tlpOutput.SetRowSpan(this.panel5, 2);
			// 
			// btAllocationList
			// 
			resources.ApplyResources(this.btAllocationList, "btAllocationList");
			this.btAllocationList.Name = "btAllocationList";
			this.btAllocationList.UseVisualStyleBackColor = true;
			this.btAllocationList.Click += new System.EventHandler(this.btAllocationList_Click);
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.chkDepTypeC);
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.Name = "panel4";
			// 
			// chkDepTypeC
			// 
			resources.ApplyResources(this.chkDepTypeC, "chkDepTypeC");
			this.chkDepTypeC.Name = "chkDepTypeC";
			this.chkDepTypeC.UseVisualStyleBackColor = true;
			this.chkDepTypeC.CheckedChanged += new System.EventHandler(this.trigger_Changed);
			// 
			// grpTrigger
			// 
			this.tlpOutput.SetColumnSpan(this.grpTrigger, 5);
			this.grpTrigger.Controls.Add(this.radByZone);
			this.grpTrigger.Controls.Add(this.radByAddress);
			this.grpTrigger.Controls.Add(this.radByPanel);
			this.grpTrigger.Controls.Add(this.radGlobal);
			this.grpTrigger.Controls.Add(this.radAnyZoneGroup);
			resources.ApplyResources(this.grpTrigger, "grpTrigger");
			this.grpTrigger.Name = "grpTrigger";
			this.grpTrigger.TabStop = false;
			// 
			// radByZone
			// 
			resources.ApplyResources(this.radByZone, "radByZone");
			this.radByZone.Name = "radByZone";
			this.radByZone.TabStop = true;
			this.radByZone.UseVisualStyleBackColor = true;
			this.radByZone.CheckedChanged += new System.EventHandler(this.trigger_Changed);
			// 
			// radByAddress
			// 
			resources.ApplyResources(this.radByAddress, "radByAddress");
			this.radByAddress.Name = "radByAddress";
			this.radByAddress.TabStop = true;
			this.radByAddress.UseVisualStyleBackColor = true;
			this.radByAddress.CheckedChanged += new System.EventHandler(this.trigger_Changed);
			// 
			// radByPanel
			// 
			resources.ApplyResources(this.radByPanel, "radByPanel");
			this.radByPanel.Name = "radByPanel";
			this.radByPanel.TabStop = true;
			this.radByPanel.UseVisualStyleBackColor = true;
			this.radByPanel.CheckedChanged += new System.EventHandler(this.trigger_Changed);
			// 
			// radGlobal
			// 
			resources.ApplyResources(this.radGlobal, "radGlobal");
			this.radGlobal.Name = "radGlobal";
			this.radGlobal.TabStop = true;
			this.radGlobal.UseVisualStyleBackColor = true;
			this.radGlobal.CheckedChanged += new System.EventHandler(this.trigger_Changed);
			// 
			// radAnyZoneGroup
			// 
			resources.ApplyResources(this.radAnyZoneGroup, "radAnyZoneGroup");
			this.radAnyZoneGroup.Name = "radAnyZoneGroup";
			this.radAnyZoneGroup.TabStop = true;
			this.radAnyZoneGroup.UseVisualStyleBackColor = true;
			this.radAnyZoneGroup.CheckedChanged += new System.EventHandler(this.trigger_Changed);
			// 
			// UCDeviceOutputStage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpOutput);
			this.Name = "UCDeviceOutputStage";
			this.grpOutput.ResumeLayout(false);
			this.tlpOutput.ResumeLayout(false);
			this.panel6.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numDelay)).EndInit();
			this.panel2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.grpTrigger.ResumeLayout(false);
			this.grpTrigger.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.GroupBox grpOutput;
		private System.Windows.Forms.TableLayoutPanel tlpOutput;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Button btAllocationList;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.CheckBox chkDepTypeC;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.NumericUpDown numDelay;
		private System.Windows.Forms.Label lblDelay;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.RadioButton radAnyZoneGroup;
		private System.Windows.Forms.RadioButton radGlobal;
		private System.Windows.Forms.CheckBox chkDoubleKnock;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton radPulsing;
		private System.Windows.Forms.RadioButton radContinuous;
		private System.Windows.Forms.GroupBox grpTrigger;
		private System.Windows.Forms.RadioButton radByZone;
		private System.Windows.Forms.RadioButton radByAddress;
		private System.Windows.Forms.RadioButton radByPanel;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.CheckBox chkMCPOverride;
	}
}
