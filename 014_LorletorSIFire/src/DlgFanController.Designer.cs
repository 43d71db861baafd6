namespace Lorletor.SI.Fire
{
    partial class DlgFanController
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgFanController));
            this.pbDevice = new System.Windows.Forms.PictureBox();
            this.lblText = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.grpSlaves = new System.Windows.Forms.GroupBox();
            this.lvSlaves = new System.Windows.Forms.ListView();
            this.colAddress = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.btAdd = new System.Windows.Forms.Button();
            this.btDelete = new System.Windows.Forms.Button();
            this.grpSlave = new System.Windows.Forms.GroupBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.numAddress = new System.Windows.Forms.NumericUpDown();
            this.lblType = new System.Windows.Forms.Label();
            this.cboType = new System.Windows.Forms.ComboBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblPassword1 = new System.Windows.Forms.Label();
            this.txtPassword1 = new System.Windows.Forms.TextBox();
            this.lblPassword2 = new System.Windows.Forms.Label();
            this.txtPassword2 = new System.Windows.Forms.TextBox();
            this.tabChannels = new System.Windows.Forms.TabControl();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpSlaves.SuspendLayout();
            this.grpSlave.SuspendLayout();
            this.tabChannels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDevice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // pbDevice
            // 
            resources.ApplyResources(this.pbDevice, "pbDevice");
            this.pbDevice.Name = "pbDevice";
            this.pbDevice.TabStop = false;
            // 
            // lblText
            // 
            resources.ApplyResources(this.lblText, "lblText");
            this.lblText.Name = "lblText";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // grpSlaves
            // 
            resources.ApplyResources(this.grpSlaves, "grpSlaves");
            this.grpSlaves.Controls.Add(this.lvSlaves);
            this.grpSlaves.Controls.Add(this.btAdd);
            this.grpSlaves.Controls.Add(this.btDelete);
            this.grpSlaves.Name = "grpSlaves";
            this.grpSlaves.TabStop = false;
            // 
            // lvSlaves
            // 
            resources.ApplyResources(this.lvSlaves, "lvSlaves");
            this.lvSlaves.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colAddress,
            this.colType,
            this.colName});
            this.lvSlaves.Name = "lvSlaves";
            this.lvSlaves.FullRowSelect = true;
            this.lvSlaves.HideSelection = false;
            this.lvSlaves.MultiSelect = false;
            this.lvSlaves.UseCompatibleStateImageBehavior = false;
            this.lvSlaves.View = System.Windows.Forms.View.Details;
            this.lvSlaves.SelectedIndexChanged += new System.EventHandler(this.lvSlaves_SelectedIndexChanged);
            // 
            // colAddress
            // 
            resources.ApplyResources(this.colAddress, "colAddress");
            // 
            // colType
            // 
            resources.ApplyResources(this.colType, "colType");
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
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
            // grpSlave
            // 
            resources.ApplyResources(this.grpSlave, "grpSlave");
            this.grpSlave.Controls.Add(this.lblAddress);
            this.grpSlave.Controls.Add(this.numAddress);
            this.grpSlave.Controls.Add(this.lblType);
            this.grpSlave.Controls.Add(this.cboType);
            this.grpSlave.Controls.Add(this.lblName);
            this.grpSlave.Controls.Add(this.txtName);
            this.grpSlave.Controls.Add(this.lblPassword1);
            this.grpSlave.Controls.Add(this.txtPassword1);
            this.grpSlave.Controls.Add(this.lblPassword2);
            this.grpSlave.Controls.Add(this.txtPassword2);
            this.grpSlave.Controls.Add(this.tabChannels);
            this.grpSlave.Name = "grpSlave";
            this.grpSlave.TabStop = false;
            // 
            // lblAddress
            // 
            resources.ApplyResources(this.lblAddress, "lblAddress");
            this.lblAddress.Name = "lblAddress";
            // 
            // numAddress
            // 
            resources.ApplyResources(this.numAddress, "numAddress");
            this.numAddress.Name = "numAddress";
            this.numAddress.ValueChanged += new System.EventHandler(this.slave_Changed);
            // 
            // lblType
            // 
            resources.ApplyResources(this.lblType, "lblType");
            this.lblType.Name = "lblType";
            // 
            // cboType
            // 
            resources.ApplyResources(this.cboType, "cboType");
            this.cboType.Name = "cboType";
            this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboType.SelectedIndexChanged += new System.EventHandler(this.slave_Changed);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.TextChanged += new System.EventHandler(this.slave_Changed);
            // 
            // lblPassword1
            // 
            resources.ApplyResources(this.lblPassword1, "lblPassword1");
            this.lblPassword1.Name = "lblPassword1";
            // 
            // txtPassword1
            // 
            resources.ApplyResources(this.txtPassword1, "txtPassword1");
            this.txtPassword1.Name = "txtPassword1";
            this.txtPassword1.TextChanged += new System.EventHandler(this.slave_Changed);
            // 
            // lblPassword2
            // 
            resources.ApplyResources(this.lblPassword2, "lblPassword2");
            this.lblPassword2.Name = "lblPassword2";
            // 
            // txtPassword2
            // 
            resources.ApplyResources(this.txtPassword2, "txtPassword2");
            this.txtPassword2.Name = "txtPassword2";
            this.txtPassword2.TextChanged += new System.EventHandler(this.slave_Changed);
            // 
            // tabChannels
            // 
            resources.ApplyResources(this.tabChannels, "tabChannels");
            this.tabChannels.Name = "tabChannels";
            this.tabChannels.SelectedIndex = 0;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Image = global::Lorletor.SI.Fire.Properties.Resources.yes;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = global::Lorletor.SI.Fire.Properties.Resources.no;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DlgFanController
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbDevice);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.grpSlaves);
            this.Controls.Add(this.grpSlave);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "DlgFanController";
            this.CancelButton = this.btnCancel;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grpSlaves.ResumeLayout(false);
            this.grpSlaves.PerformLayout();
            this.grpSlave.ResumeLayout(false);
            this.grpSlave.PerformLayout();
            this.tabChannels.ResumeLayout(false);
            this.tabChannels.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDevice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAddress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pbDevice;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.GroupBox grpSlaves;
        private System.Windows.Forms.ListView lvSlaves;
        private System.Windows.Forms.ColumnHeader colAddress;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.Button btAdd;
        private System.Windows.Forms.Button btDelete;
        private System.Windows.Forms.GroupBox grpSlave;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.NumericUpDown numAddress;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.ComboBox cboType;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblPassword1;
        private System.Windows.Forms.TextBox txtPassword1;
        private System.Windows.Forms.Label lblPassword2;
        private System.Windows.Forms.TextBox txtPassword2;
        private System.Windows.Forms.TabControl tabChannels;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
