namespace Lorletor.SI.Fire
{
    partial class UCPanelRelay
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCPanelRelay));
            this.chkSilence = new System.Windows.Forms.CheckBox();
            this.chkFire = new System.Windows.Forms.CheckBox();
            this.tlpOutput = new System.Windows.Forms.TableLayoutPanel();
            this.chkSupervisory = new System.Windows.Forms.CheckBox();
            this.chkTrouble = new System.Windows.Forms.CheckBox();
            this.grpOutput = new System.Windows.Forms.GroupBox();
            this.tlpOutput.SuspendLayout();
            this.grpOutput.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkSilence
            // 
            resources.ApplyResources(this.chkSilence, "chkSilence");
            this.chkSilence.Name = "chkSilence";
            this.chkSilence.UseVisualStyleBackColor = true;
            this.chkSilence.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // chkFire
            // 
            resources.ApplyResources(this.chkFire, "chkFire");
            this.chkFire.Name = "chkFire";
            this.chkFire.UseVisualStyleBackColor = true;
            this.chkFire.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // tlpOutput
            // 
            resources.ApplyResources(this.tlpOutput, "tlpOutput");
            this.tlpOutput.Controls.Add(this.chkSilence, 0, 0);
            this.tlpOutput.Controls.Add(this.chkSupervisory, 2, 0);
            this.tlpOutput.Controls.Add(this.chkFire, 1, 0);
            this.tlpOutput.Controls.Add(this.chkTrouble, 3, 0);
            this.tlpOutput.Name = "tlpOutput";
            // 
            // chkSupervisory
            // 
            resources.ApplyResources(this.chkSupervisory, "chkSupervisory");
            this.chkSupervisory.Name = "chkSupervisory";
            this.chkSupervisory.UseVisualStyleBackColor = true;
            this.chkSupervisory.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // chkTrouble
            // 
            resources.ApplyResources(this.chkTrouble, "chkTrouble");
            this.chkTrouble.Name = "chkTrouble";
            this.chkTrouble.UseVisualStyleBackColor = true;
            this.chkTrouble.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // grpOutput
            // 
            this.grpOutput.Controls.Add(this.tlpOutput);
            resources.ApplyResources(this.grpOutput, "grpOutput");
            this.grpOutput.Name = "grpOutput";
            this.grpOutput.TabStop = false;
            // 
            // UCPanelRelay
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpOutput);
            this.Name = "UCPanelRelay";
            this.tlpOutput.ResumeLayout(false);
            this.grpOutput.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.CheckBox chkSilence;
        private System.Windows.Forms.CheckBox chkFire;
        private System.Windows.Forms.TableLayoutPanel tlpOutput;
        private System.Windows.Forms.CheckBox chkSupervisory;
        private System.Windows.Forms.CheckBox chkTrouble;
        private System.Windows.Forms.GroupBox grpOutput;
    }
}
