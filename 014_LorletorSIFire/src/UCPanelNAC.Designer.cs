namespace Lorletor.SI.Fire
{
    partial class UCPanelNAC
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCPanelNAC));
            this.tlpOutput = new System.Windows.Forms.TableLayoutPanel();
            this.chkSilence = new System.Windows.Forms.CheckBox();
            this.chkFire = new System.Windows.Forms.CheckBox();
            this.chkAux = new System.Windows.Forms.CheckBox();
            this.chkSupervisory = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cboCadence = new System.Windows.Forms.ComboBox();
            this.lblCadence = new System.Windows.Forms.Label();
            this.grpOutput = new System.Windows.Forms.GroupBox();
            this.tlpOutput.SuspendLayout();
            this.panel1.SuspendLayout();
            this.grpOutput.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpOutput
            // 
            resources.ApplyResources(this.tlpOutput, "tlpOutput");
            this.tlpOutput.Controls.Add(this.chkSilence, 0, 0);
            this.tlpOutput.Controls.Add(this.chkFire, 1, 0);
            this.tlpOutput.Controls.Add(this.chkAux, 2, 0);
            this.tlpOutput.Controls.Add(this.chkSupervisory, 3, 0);
            this.tlpOutput.Controls.Add(this.panel1, 4, 0);
            this.tlpOutput.Name = "tlpOutput";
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
            // chkAux
            // 
            resources.ApplyResources(this.chkAux, "chkAux");
            this.chkAux.Name = "chkAux";
            this.chkAux.UseVisualStyleBackColor = true;
            this.chkAux.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // chkSupervisory
            // 
            resources.ApplyResources(this.chkSupervisory, "chkSupervisory");
            this.chkSupervisory.Name = "chkSupervisory";
            this.chkSupervisory.UseVisualStyleBackColor = true;
            this.chkSupervisory.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cboCadence);
            this.panel1.Controls.Add(this.lblCadence);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // cboCadence
            // 
            resources.ApplyResources(this.cboCadence, "cboCadence");
            this.cboCadence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCadence.FormattingEnabled = true;
            this.cboCadence.Name = "cboCadence";
            this.cboCadence.SelectedIndexChanged += new System.EventHandler(this.setting_Changed);
            // 
            // lblCadence
            // 
            resources.ApplyResources(this.lblCadence, "lblCadence");
            this.lblCadence.Name = "lblCadence";
            // 
            // grpOutput
            // 
            this.grpOutput.Controls.Add(this.tlpOutput);
            resources.ApplyResources(this.grpOutput, "grpOutput");
            this.grpOutput.Name = "grpOutput";
            this.grpOutput.TabStop = false;
            // 
            // UCPanelNAC
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpOutput);
            this.Name = "UCPanelNAC";
            this.tlpOutput.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.grpOutput.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpOutput;
        private System.Windows.Forms.CheckBox chkSilence;
        private System.Windows.Forms.CheckBox chkFire;
        private System.Windows.Forms.CheckBox chkAux;
        private System.Windows.Forms.CheckBox chkSupervisory;
        private System.Windows.Forms.GroupBox grpOutput;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblCadence;
        private System.Windows.Forms.ComboBox cboCadence;
    }
}
