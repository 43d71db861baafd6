namespace Lorletor.SI.Fire
{
    partial class DlgCopyInputsOutputs
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgCopyInputsOutputs));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.ucAllocationList = new Lorletor.SI.Common.UCAllocationList();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.grpCopyWhat = new System.Windows.Forms.GroupBox();
            this.chkOutputs = new System.Windows.Forms.CheckBox();
            this.chkInputs = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.grpCopyWhat.SuspendLayout();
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
            // ucAllocationList
            // 
            resources.ApplyResources(this.ucAllocationList, "ucAllocationList");
            this.ucAllocationList.EnableButtons = true;
            this.ucAllocationList.Name = "ucAllocationList";
            this.ucAllocationList.OnRellocation += new System.EventHandler(this.ucAllocationList_OnRellocation);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.ucAllocationList);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // grpCopyWhat
            // 
            resources.ApplyResources(this.grpCopyWhat, "grpCopyWhat");
            this.grpCopyWhat.Controls.Add(this.chkOutputs);
            this.grpCopyWhat.Controls.Add(this.chkInputs);
            this.grpCopyWhat.Name = "grpCopyWhat";
            this.grpCopyWhat.TabStop = false;
            // 
            // chkOutputs
            // 
            resources.ApplyResources(this.chkOutputs, "chkOutputs");
            this.chkOutputs.Checked = true;
            this.chkOutputs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOutputs.Name = "chkOutputs";
            this.chkOutputs.UseVisualStyleBackColor = true;
            this.chkOutputs.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // chkInputs
            // 
            resources.ApplyResources(this.chkInputs, "chkInputs");
            this.chkInputs.Checked = true;
            this.chkInputs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkInputs.Name = "chkInputs";
            this.chkInputs.UseVisualStyleBackColor = true;
            this.chkInputs.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // DlgCopyInputsOutputs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpCopyWhat);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "DlgCopyInputsOutputs";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.grpCopyWhat.ResumeLayout(false);
            this.grpCopyWhat.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private Lorletor.SI.Common.UCAllocationList ucAllocationList;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox grpCopyWhat;
        private System.Windows.Forms.CheckBox chkOutputs;
        private System.Windows.Forms.CheckBox chkInputs;
    }
}
