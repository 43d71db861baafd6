namespace Lorletor.SI.Fire
{
    partial class DlgZoneAllocationFlex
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgZoneAllocationFlex));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.radManualZGsMode = new System.Windows.Forms.RadioButton();
            this.radAutoZGMode = new System.Windows.Forms.RadioButton();
            this.ucAllocList = new Lorletor.SI.Common.UCAllocationList();
            this.btViewZoneGroups = new System.Windows.Forms.Button();
            this.SuspendLayout();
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
            // radManualZGsMode
            // 
            resources.ApplyResources(this.radManualZGsMode, "radManualZGsMode");
            this.radManualZGsMode.Name = "radManualZGsMode";
            this.radManualZGsMode.TabStop = true;
            this.radManualZGsMode.UseVisualStyleBackColor = true;
            // 
            // radAutoZGMode
            // 
            resources.ApplyResources(this.radAutoZGMode, "radAutoZGMode");
            this.radAutoZGMode.Name = "radAutoZGMode";
            this.radAutoZGMode.TabStop = true;
            this.radAutoZGMode.UseVisualStyleBackColor = true;
            this.radAutoZGMode.CheckedChanged += new System.EventHandler(this.mode_CheckedChanged);
            // 
            // ucAllocList
            // 
            this.ucAllocList.EnableButtons = true;
            resources.ApplyResources(this.ucAllocList, "ucAllocList");
            this.ucAllocList.Name = "ucAllocList";
            // 
            // btViewZoneGroups
            // 
            resources.ApplyResources(this.btViewZoneGroups, "btViewZoneGroups");
            this.btViewZoneGroups.Image = global::Lorletor.SI.Fire.Properties.Resources.warning32;
            this.btViewZoneGroups.Name = "btViewZoneGroups";
            this.btViewZoneGroups.UseVisualStyleBackColor = true;
            this.btViewZoneGroups.Click += new System.EventHandler(this.btViewZoneGroups_Click);
            // 
            // DlgZoneAllocationFlex
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btViewZoneGroups);
            this.Controls.Add(this.radAutoZGMode);
            this.Controls.Add(this.radManualZGsMode);
            this.Controls.Add(this.ucAllocList);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "DlgZoneAllocationFlex";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Lorletor.SI.Common.UCAllocationList ucAllocList;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.RadioButton radManualZGsMode;
        private System.Windows.Forms.RadioButton radAutoZGMode;
        private System.Windows.Forms.Button btViewZoneGroups;
    }
}
