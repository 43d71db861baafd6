namespace Lorletor.SI.Fire
{
    partial class UCFirePanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCFirePanel));
            this.grpPanel = new System.Windows.Forms.GroupBox();
            this.tlpPanelDetails = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtRFSerial = new System.Windows.Forms.TextBox();
            this.lblSerial = new System.Windows.Forms.Label();
            this.lblSysID = new System.Windows.Forms.Label();
            this.numRFSysID = new System.Windows.Forms.NumericUpDown();
            this.lblFreq = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.numRFFreq = new System.Windows.Forms.NumericUpDown();
            this.lblPanel = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblAutoZoneGroups = new System.Windows.Forms.Label();
            this.tlpAutoZoneGroupRange = new System.Windows.Forms.TableLayoutPanel();
            this.lblAutoLast = new System.Windows.Forms.Label();
            this.lblAutoFirst = new System.Windows.Forms.Label();
            this.numAutoZGStart = new System.Windows.Forms.NumericUpDown();
            this.numAutoZGEnd = new System.Windows.Forms.NumericUpDown();
            this.chkAutoZoneGroups = new System.Windows.Forms.CheckBox();
            this.cboAdditionalData = new System.Windows.Forms.ComboBox();
            this.lblPanelData = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.numAddress = new System.Windows.Forms.NumericUpDown();
            this.numZoneBase = new System.Windows.Forms.NumericUpDown();
            this.tabPanel = new System.Windows.Forms.TabControl();
            this.tabOutputs = new System.Windows.Forms.TabPage();
            this.tabLoopDetails = new System.Windows.Forms.TabPage();
            this.tabAddiData = new System.Windows.Forms.TabPage();
            this.tabLoopCalc = new System.Windows.Forms.TabPage();
            this.tabDebug = new System.Windows.Forms.TabPage();
            this.ilTabs = new System.Windows.Forms.ImageList(this.components);
            this.grpPanel.SuspendLayout();
            this.tlpPanelDetails.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRFSysID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRFFreq)).BeginInit();
            this.panel2.SuspendLayout();
            this.tlpAutoZoneGroupRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAutoZGStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAutoZGEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZoneBase)).BeginInit();
            this.tabPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpPanel
            // 
            resources.ApplyResources(this.grpPanel, "grpPanel");
            this.grpPanel.Controls.Add(this.tlpPanelDetails);
            this.grpPanel.Name = "grpPanel";
            this.grpPanel.TabStop = false;
            // 
            // tlpPanelDetails
            // 
            resources.ApplyResources(this.tlpPanelDetails, "tlpPanelDetails");
            this.tlpPanelDetails.Controls.Add(this.panel1, 0, 0);
            this.tlpPanelDetails.Controls.Add(this.panel2, 1, 0);
            this.tlpPanelDetails.Name = "tlpPanelDetails";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtRFSerial);
            this.panel1.Controls.Add(this.lblSerial);
            this.panel1.Controls.Add(this.lblSysID);
            this.panel1.Controls.Add(this.numRFSysID);
            this.panel1.Controls.Add(this.lblFreq);
            this.panel1.Controls.Add(this.txtName);
            this.panel1.Controls.Add(this.numRFFreq);
            this.panel1.Controls.Add(this.lblPanel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // txtRFSerial
            // 
            resources.ApplyResources(this.txtRFSerial, "txtRFSerial");
            this.txtRFSerial.Name = "txtRFSerial";
            this.txtRFSerial.ReadOnly = true;
            // 
            // lblSerial
            // 
            resources.ApplyResources(this.lblSerial, "lblSerial");
            this.lblSerial.Name = "lblSerial";
            // 
            // lblSysID
            // 
            resources.ApplyResources(this.lblSysID, "lblSysID");
            this.lblSysID.Name = "lblSysID";
            // 
            // numRFSysID
            // 
            resources.ApplyResources(this.numRFSysID, "numRFSysID");
            this.numRFSysID.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numRFSysID.Name = "numRFSysID";
            this.numRFSysID.ReadOnly = true;
            this.numRFSysID.ValueChanged += new System.EventHandler(this.control_Change);
            // 
            // lblFreq
            // 
            resources.ApplyResources(this.lblFreq, "lblFreq");
            this.lblFreq.Name = "lblFreq";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.TextChanged += new System.EventHandler(this.control_Change);
            // 
            // numRFFreq
            // 
            resources.ApplyResources(this.numRFFreq, "numRFFreq");
            this.numRFFreq.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numRFFreq.Name = "numRFFreq";
            this.numRFFreq.ReadOnly = true;
            this.numRFFreq.ValueChanged += new System.EventHandler(this.control_Change);
            // 
            // lblPanel
            // 
            resources.ApplyResources(this.lblPanel, "lblPanel");
            this.lblPanel.Name = "lblPanel";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblAutoZoneGroups);
            this.panel2.Controls.Add(this.tlpAutoZoneGroupRange);
            this.panel2.Controls.Add(this.chkAutoZoneGroups);
            this.panel2.Controls.Add(this.cboAdditionalData);
            this.panel2.Controls.Add(this.lblPanelData);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.numAddress);
            this.panel2.Controls.Add(this.numZoneBase);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // lblAutoZoneGroups
            // 
            resources.ApplyResources(this.lblAutoZoneGroups, "lblAutoZoneGroups");
            this.lblAutoZoneGroups.Name = "lblAutoZoneGroups";
            // 
            // tlpAutoZoneGroupRange
            // 
            resources.ApplyResources(this.tlpAutoZoneGroupRange, "tlpAutoZoneGroupRange");
            this.tlpAutoZoneGroupRange.Controls.Add(this.lblAutoLast, 2, 0);
            this.tlpAutoZoneGroupRange.Controls.Add(this.lblAutoFirst, 0, 0);
            this.tlpAutoZoneGroupRange.Controls.Add(this.numAutoZGStart, 1, 0);
            this.tlpAutoZoneGroupRange.Controls.Add(this.numAutoZGEnd, 3, 0);
            this.tlpAutoZoneGroupRange.Name = "tlpAutoZoneGroupRange";
            // 
            // lblAutoLast
            // 
            resources.ApplyResources(this.lblAutoLast, "lblAutoLast");
            this.lblAutoLast.Name = "lblAutoLast";
            // 
            // lblAutoFirst
            // 
            resources.ApplyResources(this.lblAutoFirst, "lblAutoFirst");
            this.lblAutoFirst.Name = "lblAutoFirst";
            // 
            // numAutoZGStart
            // 
            resources.ApplyResources(this.numAutoZGStart, "numAutoZGStart");
            this.numAutoZGStart.Maximum = new decimal(new int[] { 250, 0, 0, 0 });
            this.numAutoZGStart.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numAutoZGStart.Name = "numAutoZGStart";
            this.numAutoZGStart.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numAutoZGStart.ValueChanged += new System.EventHandler(this.control_Change);
            // 
            // numAutoZGEnd
            // 
            resources.ApplyResources(this.numAutoZGEnd, "numAutoZGEnd");
            this.numAutoZGEnd.Maximum = new decimal(new int[] { 250, 0, 0, 0 });
            this.numAutoZGEnd.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numAutoZGEnd.Name = "numAutoZGEnd";
            this.numAutoZGEnd.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numAutoZGEnd.ValueChanged += new System.EventHandler(this.control_Change);
            // 
            // chkAutoZoneGroups
            // 
            resources.ApplyResources(this.chkAutoZoneGroups, "chkAutoZoneGroups");
            this.chkAutoZoneGroups.Name = "chkAutoZoneGroups";
            this.chkAutoZoneGroups.UseVisualStyleBackColor = true;
            this.chkAutoZoneGroups.CheckedChanged += new System.EventHandler(this.control_Change);
            // 
            // cboAdditionalData
            // 
            resources.ApplyResources(this.cboAdditionalData, "cboAdditionalData");
            this.cboAdditionalData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAdditionalData.FormattingEnabled = true;
            this.cboAdditionalData.Name = "cboAdditionalData";
            this.cboAdditionalData.SelectedIndexChanged += new System.EventHandler(this.control_Change);
            // 
            // lblPanelData
            // 
            resources.ApplyResources(this.lblPanelData, "lblPanelData");
            this.lblPanelData.Name = "lblPanelData";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // numAddress
            // 
            resources.ApplyResources(this.numAddress, "numAddress");
            this.numAddress.Name = "numAddress";
            this.numAddress.ValueChanged += new System.EventHandler(this.control_Change);
            // 
            // numZoneBase
            // 
            resources.ApplyResources(this.numZoneBase, "numZoneBase");
            this.numZoneBase.Maximum = new decimal(new int[] { 65280, 0, 0, 0 });
            this.numZoneBase.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numZoneBase.Name = "numZoneBase";
            this.numZoneBase.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numZoneBase.ValueChanged += new System.EventHandler(this.control_Change);
            // 
            // tabPanel
            // 
            resources.ApplyResources(this.tabPanel, "tabPanel");
            this.tabPanel.Controls.Add(this.tabOutputs);
            this.tabPanel.Controls.Add(this.tabLoopDetails);
            this.tabPanel.Controls.Add(this.tabAddiData);
            this.tabPanel.Controls.Add(this.tabLoopCalc);
            this.tabPanel.Controls.Add(this.tabDebug);
            this.tabPanel.Name = "tabPanel";
            this.tabPanel.SelectedIndex = 0;
            this.tabPanel.SelectedIndexChanged += new System.EventHandler(this.tabPanel_SelectedIndexChanged);
            // 
            // tabOutputs
            // 
            resources.ApplyResources(this.tabOutputs, "tabOutputs");
            this.tabOutputs.Name = "tabOutputs";
            this.tabOutputs.UseVisualStyleBackColor = true;
            // 
            // tabLoopDetails
            // 
            resources.ApplyResources(this.tabLoopDetails, "tabLoopDetails");
            this.tabLoopDetails.Name = "tabLoopDetails";
            this.tabLoopDetails.UseVisualStyleBackColor = true;
            this.tabLoopDetails.Resize += new System.EventHandler(this.tabLoopDetails_Resize);
            // 
            // tabAddiData
            // 
            resources.ApplyResources(this.tabAddiData, "tabAddiData");
            this.tabAddiData.Name = "tabAddiData";
            this.tabAddiData.UseVisualStyleBackColor = true;
            // 
            // tabLoopCalc
            // 
            resources.ApplyResources(this.tabLoopCalc, "tabLoopCalc");
            this.tabLoopCalc.Name = "tabLoopCalc";
            this.tabLoopCalc.UseVisualStyleBackColor = true;
            // 
            // tabDebug
            // 
            resources.ApplyResources(this.tabDebug, "tabDebug");
            this.tabDebug.Name = "tabDebug";
            this.tabDebug.UseVisualStyleBackColor = true;
            // 
            // ilTabs
            // 
            this.ilTabs.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ilTabs, "ilTabs");
            this.ilTabs.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // UCFirePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpPanel);
            this.Controls.Add(this.tabPanel);
            this.Name = "UCFirePanel";
            this.grpPanel.ResumeLayout(false);
            this.tlpPanelDetails.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRFSysID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRFFreq)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tlpAutoZoneGroupRange.ResumeLayout(false);
            this.tlpAutoZoneGroupRange.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAutoZGStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAutoZGEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZoneBase)).EndInit();
            this.tabPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grpPanel;
        private System.Windows.Forms.TableLayoutPanel tlpPanelDetails;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblPanel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numAddress;
        private System.Windows.Forms.NumericUpDown numZoneBase;
        private System.Windows.Forms.ComboBox cboAdditionalData;
        private System.Windows.Forms.Label lblPanelData;
        private System.Windows.Forms.TabControl tabPanel;
        private System.Windows.Forms.TabPage tabOutputs;
        private System.Windows.Forms.TabPage tabLoopDetails;
        private System.Windows.Forms.TabPage tabLoopCalc;
        private System.Windows.Forms.TabPage tabDebug;
        private System.Windows.Forms.Label lblSerial;
        private System.Windows.Forms.Label lblSysID;
        private System.Windows.Forms.NumericUpDown numRFSysID;
        private System.Windows.Forms.Label lblFreq;
        private System.Windows.Forms.NumericUpDown numRFFreq;
        private System.Windows.Forms.TextBox txtRFSerial;
        private System.Windows.Forms.ImageList ilTabs;
        private System.Windows.Forms.TabPage tabAddiData;
        private System.Windows.Forms.CheckBox chkAutoZoneGroups;
        private System.Windows.Forms.Label lblAutoZoneGroups;
        private System.Windows.Forms.TableLayoutPanel tlpAutoZoneGroupRange;
        private System.Windows.Forms.Label lblAutoLast;
        private System.Windows.Forms.Label lblAutoFirst;
        private System.Windows.Forms.NumericUpDown numAutoZGStart;
        private System.Windows.Forms.NumericUpDown numAutoZGEnd;
    }
}
