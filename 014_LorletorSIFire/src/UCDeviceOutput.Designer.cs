namespace Lorletor.SI.Fire
{
    partial class UCDeviceOutput
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCDeviceOutput));
            this.grpGeneral = new System.Windows.Forms.GroupBox();
            this.chkT1T2Dep = new System.Windows.Forms.CheckBox();
            this.chkExcludeEvac = new System.Windows.Forms.CheckBox();
            this.numStages = new System.Windows.Forms.NumericUpDown();
            this.lblStages = new System.Windows.Forms.Label();
            this.ucStage3 = new Lorletor.SI.Fire.UCDeviceOutputStage();
            this.ucStage2 = new Lorletor.SI.Fire.UCDeviceOutputStage();
            this.ucStage1 = new Lorletor.SI.Fire.UCDeviceOutputStage();
            this.grpGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numStages)).BeginInit();
            this.SuspendLayout();
            // 
            // grpGeneral
            // 
            resources.ApplyResources(this.grpGeneral, "grpGeneral");
            this.grpGeneral.Controls.Add(this.chkT1T2Dep);
            this.grpGeneral.Controls.Add(this.chkExcludeEvac);
            this.grpGeneral.Controls.Add(this.numStages);
            this.grpGeneral.Controls.Add(this.lblStages);
            this.grpGeneral.Name = "grpGeneral";
            this.grpGeneral.TabStop = false;
            // 
            // chkT1T2Dep
            // 
            resources.ApplyResources(this.chkT1T2Dep, "chkT1T2Dep");
            this.chkT1T2Dep.Name = "chkT1T2Dep";
            this.chkT1T2Dep.UseVisualStyleBackColor = true;
            this.chkT1T2Dep.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // chkExcludeEvac
            // 
            resources.ApplyResources(this.chkExcludeEvac, "chkExcludeEvac");
            this.chkExcludeEvac.Name = "chkExcludeEvac";
            this.chkExcludeEvac.UseVisualStyleBackColor = true;
            this.chkExcludeEvac.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // numStages
            // 
            resources.ApplyResources(this.numStages, "numStages");
            this.numStages.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numStages.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numStages.Name = "numStages";
            this.numStages.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numStages.ValueChanged += new System.EventHandler(this.setting_Changed);
            // 
            // lblStages
            // 
            resources.ApplyResources(this.lblStages, "lblStages");
            this.lblStages.Name = "lblStages";
            // 
            // ucStage3
            // 
            resources.ApplyResources(this.ucStage3, "ucStage3");
            this.ucStage3.Name = "ucStage3";
            this.ucStage3.OnSettingChange += new System.EventHandler(this.setting_Changed);
            // 
            // ucStage2
            // 
            resources.ApplyResources(this.ucStage2, "ucStage2");
            this.ucStage2.Name = "ucStage2";
            this.ucStage2.OnSettingChange += new System.EventHandler(this.setting_Changed);
            // 
            // ucStage1
            // 
            resources.ApplyResources(this.ucStage1, "ucStage1");
            this.ucStage1.Name = "ucStage1";
            this.ucStage1.OnSettingChange += new System.EventHandler(this.setting_Changed);
            // 
            // UCDeviceOutput
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.ucStage3);
            this.Controls.Add(this.ucStage2);
            this.Controls.Add(this.ucStage1);
            this.Controls.Add(this.grpGeneral);
            this.Name = "UCDeviceOutput";
            this.grpGeneral.ResumeLayout(false);
            this.grpGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numStages)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpGeneral;
        private System.Windows.Forms.NumericUpDown numStages;
        private System.Windows.Forms.Label lblStages;
        private System.Windows.Forms.CheckBox chkT1T2Dep;
        private System.Windows.Forms.CheckBox chkExcludeEvac;
        private UCDeviceOutputStage ucStage1;
        private UCDeviceOutputStage ucStage2;
        private UCDeviceOutputStage ucStage3;
    }
}
