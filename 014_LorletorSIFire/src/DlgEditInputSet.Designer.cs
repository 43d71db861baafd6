namespace Lorletor.SI.Fire
{
    partial class DlgEditInputSet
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgEditInputSet));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numZone = new System.Windows.Forms.NumericUpDown();
            this.chkSetZoneName = new System.Windows.Forms.CheckBox();
            this.chkDayNight = new System.Windows.Forms.CheckBox();
            this.chkNonLatching = new System.Windows.Forms.CheckBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ucAllocationList = new Lorletor.SI.Common.UCAllocationList();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numZone)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.numZone);
            this.groupBox1.Controls.Add(this.chkSetZoneName);
            this.groupBox1.Controls.Add(this.chkDayNight);
            this.groupBox1.Controls.Add(this.chkNonLatching);
            this.groupBox1.Controls.Add(this.txtName);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // numZone
            // 
            resources.ApplyResources(this.numZone, "numZone");
            this.numZone.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numZone.Name = "numZone";
            this.numZone.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numZone.ValueChanged += new System.EventHandler(this.setting_Changed);
            // 
            // chkSetZoneName
            // 
            resources.ApplyResources(this.chkSetZoneName, "chkSetZoneName");
            this.chkSetZoneName.Name = "chkSetZoneName";
            this.chkSetZoneName.UseVisualStyleBackColor = true;
            this.chkSetZoneName.CheckedChanged += new System.EventHandler(this.setting_Changed);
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
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.TextChanged += new System.EventHandler(this.setting_Changed);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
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
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.ucAllocationList);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // ucAllocationList
            // 
            resources.ApplyResources(this.ucAllocationList, "ucAllocationList");
            this.ucAllocationList.Name = "ucAllocationList";
            // 
            // DlgEditInputSet
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Name = "DlgEditInputSet";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numZone)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox2;
        private Lorletor.SI.Common.UCAllocationList ucAllocationList;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkSetZoneName;
        private System.Windows.Forms.CheckBox chkDayNight;
        private System.Windows.Forms.CheckBox chkNonLatching;
        private System.Windows.Forms.NumericUpDown numZone;
        private System.Windows.Forms.Label label1;
    }
}
