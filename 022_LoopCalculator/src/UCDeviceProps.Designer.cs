namespace LoopCalculator
{
    partial class UCDeviceProps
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCDeviceProps));
            this.numLen = new System.Windows.Forms.NumericUpDown();
            this.cboSounderVolume = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkUseLength = new System.Windows.Forms.CheckBox();
            this.chkUseVolume = new System.Windows.Forms.CheckBox();
            this.numZMULenDet = new System.Windows.Forms.NumericUpDown();
            this.lblZMULenDet = new System.Windows.Forms.Label();
            this.dgvProducts = new System.Windows.Forms.DataGridView();
            this.colDevice = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblZMUSubs = new System.Windows.Forms.Label();
            this.btAdd = new System.Windows.Forms.Button();
            this.btDelete = new System.Windows.Forms.Button();
            this.cboCode = new System.Windows.Forms.ComboBox();
            this.lblManualMsg = new System.Windows.Forms.Label();
            this.btForget = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.numZMULenMCP = new System.Windows.Forms.NumericUpDown();
            this.lblZMULenMCP = new System.Windows.Forms.Label();
            this.numZMUDevInAlarmMCP = new System.Windows.Forms.NumericUpDown();
            this.lblDevInAlarmMCP = new System.Windows.Forms.Label();
            this.numZMUDevInAlarmDet = new System.Windows.Forms.NumericUpDown();
            this.lblDevInAlarmDet = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numLen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZMULenDet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProducts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZMULenMCP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZMUDevInAlarmMCP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZMUDevInAlarmDet)).BeginInit();
            this.SuspendLayout();
            // 
            // numLen
            // 
            resources.ApplyResources(this.numLen, "numLen");
            this.numLen.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numLen.Name = "numLen";
            this.numLen.ValueChanged += new System.EventHandler(this.data_Changed);
            // 
            // cboSounderVolume
            // 
            resources.ApplyResources(this.cboSounderVolume, "cboSounderVolume");
            this.cboSounderVolume.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSounderVolume.FormattingEnabled = true;
            this.cboSounderVolume.Name = "cboSounderVolume";
            this.cboSounderVolume.SelectedIndexChanged += new System.EventHandler(this.data_Changed);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // chkUseLength
            // 
            resources.ApplyResources(this.chkUseLength, "chkUseLength");
            this.chkUseLength.Name = "chkUseLength";
            this.chkUseLength.UseVisualStyleBackColor = true;
            this.chkUseLength.CheckedChanged += new System.EventHandler(this.data_Changed);
            // 
            // chkUseVolume
            // 
            resources.ApplyResources(this.chkUseVolume, "chkUseVolume");
            this.chkUseVolume.Name = "chkUseVolume";
            this.chkUseVolume.UseVisualStyleBackColor = true;
            this.chkUseVolume.CheckedChanged += new System.EventHandler(this.data_Changed);
            // 
            // numZMULenDet
            // 
            resources.ApplyResources(this.numZMULenDet, "numZMULenDet");
            this.numZMULenDet.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numZMULenDet.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numZMULenDet.Name = "numZMULenDet";
            this.numZMULenDet.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numZMULenDet.ValueChanged += new System.EventHandler(this.data_Changed);
            // 
            // lblZMULenDet
            // 
            resources.ApplyResources(this.lblZMULenDet, "lblZMULenDet");
            this.lblZMULenDet.Name = "lblZMULenDet";
            // 
            // dgvProducts
            // 
            this.dgvProducts.AllowUserToAddRows = false;
            this.dgvProducts.AllowUserToDeleteRows = false;
            this.dgvProducts.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgvProducts, "dgvProducts");
            this.dgvProducts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProducts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDevice,
            this.colQty});
            this.dgvProducts.MultiSelect = false;
            this.dgvProducts.Name = "dgvProducts";
            this.dgvProducts.RowHeadersVisible = false;
            this.dgvProducts.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvProducts_CellEndEdit);
            // 
            // colDevice
            // 
            this.colDevice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDevice.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.colDevice.DropDownWidth = 320;
            this.colDevice.FillWeight = 300F;
            resources.ApplyResources(this.colDevice, "colDevice");
            this.colDevice.Name = "colDevice";
            // 
            // colQty
            // 
            this.colQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colQty, "colQty");
            this.colQty.Name = "colQty";
            // 
            // lblZMUSubs
            // 
            resources.ApplyResources(this.lblZMUSubs, "lblZMUSubs");
            this.lblZMUSubs.Name = "lblZMUSubs";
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
            // cboCode
            // 
            resources.ApplyResources(this.cboCode, "cboCode");
            this.cboCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCode.DropDownWidth = 320;
            this.cboCode.FormattingEnabled = true;
            this.cboCode.Name = "cboCode";
            this.cboCode.SelectedIndexChanged += new System.EventHandler(this.data_Changed);
            // 
            // lblManualMsg
            // 
            resources.ApplyResources(this.lblManualMsg, "lblManualMsg");
            this.lblManualMsg.Name = "lblManualMsg";
            // 
            // btForget
            // 
            resources.ApplyResources(this.btForget, "btForget");
            this.btForget.Name = "btForget";
            this.btForget.UseVisualStyleBackColor = true;
            this.btForget.Click += new System.EventHandler(this.btForget_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.Silver;
            this.panel1.Name = "panel1";
            // 
            // numZMULenMCP
            // 
            resources.ApplyResources(this.numZMULenMCP, "numZMULenMCP");
            this.numZMULenMCP.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numZMULenMCP.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numZMULenMCP.Name = "numZMULenMCP";
            this.numZMULenMCP.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numZMULenMCP.ValueChanged += new System.EventHandler(this.data_Changed);
            // 
            // lblZMULenMCP
            // 
            resources.ApplyResources(this.lblZMULenMCP, "lblZMULenMCP");
            this.lblZMULenMCP.Name = "lblZMULenMCP";
            // 
            // numZMUDevInAlarmMCP
            // 
            resources.ApplyResources(this.numZMUDevInAlarmMCP, "numZMUDevInAlarmMCP");
            this.numZMUDevInAlarmMCP.Name = "numZMUDevInAlarmMCP";
            this.numZMUDevInAlarmMCP.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numZMUDevInAlarmMCP.ValueChanged += new System.EventHandler(this.data_Changed);
            // 
            // lblDevInAlarmMCP
            // 
            resources.ApplyResources(this.lblDevInAlarmMCP, "lblDevInAlarmMCP");
            this.lblDevInAlarmMCP.Name = "lblDevInAlarmMCP";
            // 
            // numZMUDevInAlarmDet
            // 
            resources.ApplyResources(this.numZMUDevInAlarmDet, "numZMUDevInAlarmDet");
            this.numZMUDevInAlarmDet.Name = "numZMUDevInAlarmDet";
            this.numZMUDevInAlarmDet.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numZMUDevInAlarmDet.ValueChanged += new System.EventHandler(this.data_Changed);
            // 
            // lblDevInAlarmDet
            // 
            resources.ApplyResources(this.lblDevInAlarmDet, "lblDevInAlarmDet");
            this.lblDevInAlarmDet.Name = "lblDevInAlarmDet";
            // 
            // UCDeviceProps
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numZMUDevInAlarmMCP);
            this.Controls.Add(this.lblDevInAlarmMCP);
            this.Controls.Add(this.numZMUDevInAlarmDet);
            this.Controls.Add(this.lblDevInAlarmDet);
            this.Controls.Add(this.numZMULenMCP);
            this.Controls.Add(this.lblZMULenMCP);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btForget);
            this.Controls.Add(this.lblManualMsg);
            this.Controls.Add(this.cboCode);
            this.Controls.Add(this.btAdd);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.lblZMUSubs);
            this.Controls.Add(this.dgvProducts);
            this.Controls.Add(this.numZMULenDet);
            this.Controls.Add(this.lblZMULenDet);
            this.Controls.Add(this.chkUseVolume);
            this.Controls.Add(this.chkUseLength);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cboSounderVolume);
            this.Controls.Add(this.numLen);
            this.Name = "UCDeviceProps";
            ((System.ComponentModel.ISupportInitialize)(this.numLen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZMULenDet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProducts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZMULenMCP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZMUDevInAlarmMCP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZMUDevInAlarmDet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.NumericUpDown numLen;
        private System.Windows.Forms.ComboBox cboSounderVolume;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkUseLength;
        private System.Windows.Forms.CheckBox chkUseVolume;
        private System.Windows.Forms.NumericUpDown numZMULenDet;
        private System.Windows.Forms.Label lblZMULenDet;
        private System.Windows.Forms.DataGridView dgvProducts;
        private System.Windows.Forms.Label lblZMUSubs;
        private System.Windows.Forms.Button btAdd;
        private System.Windows.Forms.Button btDelete;
        private System.Windows.Forms.ComboBox cboCode;
        private System.Windows.Forms.Label lblManualMsg;
        private System.Windows.Forms.Button btForget;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.NumericUpDown numZMULenMCP;
        private System.Windows.Forms.Label lblZMULenMCP;
        private System.Windows.Forms.DataGridViewComboBoxColumn colDevice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colQty;
        private System.Windows.Forms.NumericUpDown numZMUDevInAlarmMCP;
        private System.Windows.Forms.Label lblDevInAlarmMCP;
        private System.Windows.Forms.NumericUpDown numZMUDevInAlarmDet;
        private System.Windows.Forms.Label lblDevInAlarmDet;
    }
}
