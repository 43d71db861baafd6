namespace Lorletor.SI.Fire
{
    partial class UCDeviceInput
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCDeviceInput));
            this.grpInput = new System.Windows.Forms.GroupBox();
            this.lblCascadeDelay = new System.Windows.Forms.Label();
            this.numCascadeDelay = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.btAllocationList = new System.Windows.Forms.Button();
            this.chkDayNight = new System.Windows.Forms.CheckBox();
            this.chkNonLatching = new System.Windows.Forms.CheckBox();
            this.cboAction = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.grpInput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCascadeDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // grpInput
            // 
            this.grpInput.Controls.Add(this.lblCascadeDelay);
            this.grpInput.Controls.Add(this.numCascadeDelay);
            this.grpInput.Controls.Add(this.label3);
            this.grpInput.Controls.Add(this.btAllocationList);
            this.grpInput.Controls.Add(this.chkDayNight);
            this.grpInput.Controls.Add(this.chkNonLatching);
            this.grpInput.Controls.Add(this.cboAction);
            this.grpInput.Controls.Add(this.label1);
            resources.ApplyResources(this.grpInput, "grpInput");
            this.grpInput.Name = "grpInput";
            this.grpInput.TabStop = false;
            // 
            // lblCascadeDelay
            // 
            resources.ApplyResources(this.lblCascadeDelay, "lblCascadeDelay");
            this.lblCascadeDelay.Name = "lblCascadeDelay";
            // 
            // numCascadeDelay
            // 
            resources.ApplyResources(this.numCascadeDelay, "numCascadeDelay");
            this.numCascadeDelay.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numCascadeDelay.Name = "numCascadeDelay";
            this.numCascadeDelay.ValueChanged += new System.EventHandler(this.setting_Changed);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btAllocationList
            // 
            resources.ApplyResources(this.btAllocationList, "btAllocationList");
            this.btAllocationList.Name = "btAllocationList";
            this.btAllocationList.UseVisualStyleBackColor = true;
            this.btAllocationList.Click += new System.EventHandler(this.btAllocationList_Click);
            // 
            // chkDayNight
            // 
            resources.ApplyResources(this.chkDayNight, "chkDayNight");
            this.chkDayNight.Name = "chkDayNight";
            this.chkDayNight.UseVisualStyleBackColor = true;
            this.chkDayNight.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // chkNonLatching
            // 
            resources.ApplyResources(this.chkNonLatching, "chkNonLatching");
            this.chkNonLatching.Name = "chkNonLatching";
            this.chkNonLatching.UseVisualStyleBackColor = true;
            this.chkNonLatching.CheckedChanged += new System.EventHandler(this.setting_Changed);
            // 
            // cboAction
            // 
            resources.ApplyResources(this.cboAction, "cboAction");
            this.cboAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAction.FormattingEnabled = true;
            this.cboAction.Name = "cboAction";
            this.cboAction.SelectedIndexChanged += new System.EventHandler(this.setting_Changed);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // UCDeviceInput
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpInput);
            this.Name = "UCDeviceInput";
            this.grpInput.ResumeLayout(false);
            this.grpInput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCascadeDelay)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpInput;
        private System.Windows.Forms.ComboBox cboAction;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btAllocationList;
        private System.Windows.Forms.CheckBox chkDayNight;
        private System.Windows.Forms.CheckBox chkNonLatching;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numCascadeDelay;
        private System.Windows.Forms.Label lblCascadeDelay;
    }
}
