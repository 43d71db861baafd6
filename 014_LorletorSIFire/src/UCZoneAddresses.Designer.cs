namespace Lorletor.SI.Fire {
    partial class UCZoneAddresses {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCZoneAddresses));
            this.grpSettings = new System.Windows.Forms.GroupBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblZoneNumber = new System.Windows.Forms.Label();
            this.txtNumber = new System.Windows.Forms.Label();
            this.grpDevices = new System.Windows.Forms.GroupBox();
            this.btAutoAssign = new System.Windows.Forms.Button();
            this.btClear = new System.Windows.Forms.Button();
            this.dgvDevices = new System.Windows.Forms.DataGridView();
            this.tmrError = new System.Windows.Forms.Timer(this.components);
            this.colImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.colDeviceType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPanel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLoop = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colZoneAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grpSettings.SuspendLayout();
            this.grpDevices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDevices)).BeginInit();
            this.SuspendLayout();
            // 
            // grpSettings
            // 
            resources.ApplyResources(this.grpSettings, "grpSettings");
            this.grpSettings.Controls.Add(this.lblName);
            this.grpSettings.Controls.Add(this.txtName);
            this.grpSettings.Controls.Add(this.lblZoneNumber);
            this.grpSettings.Controls.Add(this.txtNumber);
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.TabStop = false;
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
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // lblZoneNumber
            // 
            resources.ApplyResources(this.lblZoneNumber, "lblZoneNumber");
            this.lblZoneNumber.Name = "lblZoneNumber";
            // 
            // txtNumber
            // 
            resources.ApplyResources(this.txtNumber, "txtNumber");
            this.txtNumber.Name = "txtNumber";
            // 
            // grpDevices
            // 
            resources.ApplyResources(this.grpDevices, "grpDevices");
            this.grpDevices.Controls.Add(this.btAutoAssign);
            this.grpDevices.Controls.Add(this.btClear);
            this.grpDevices.Controls.Add(this.dgvDevices);
            this.grpDevices.Name = "grpDevices";
            this.grpDevices.TabStop = false;
            // 
            // btAutoAssign
            // 
            resources.ApplyResources(this.btAutoAssign, "btAutoAssign");
            this.btAutoAssign.Name = "btAutoAssign";
            this.btAutoAssign.UseVisualStyleBackColor = true;
            this.btAutoAssign.Click += new System.EventHandler(this.btAutoAssign_Click);
            // 
            // btClear
            // 
            resources.ApplyResources(this.btClear, "btClear");
            this.btClear.Name = "btClear";
            this.btClear.UseVisualStyleBackColor = true;
            this.btClear.Click += new System.EventHandler(this.btClear_Click);
            // 
            // dgvDevices
            // 
            this.dgvDevices.AllowUserToAddRows = false;
            this.dgvDevices.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dgvDevices, "dgvDevices");
            this.dgvDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDevices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colImage,
            this.colDeviceType,
            this.colPanel,
            this.colLoop,
            this.colAddress,
            this.colZoneAddress,
            this.colText});
            this.dgvDevices.MultiSelect = false;
            this.dgvDevices.Name = "dgvDevices";
            this.dgvDevices.RowHeadersVisible = false;
            this.dgvDevices.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgvDevices_CellBeginEdit);
            this.dgvDevices.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDevices_CellEndEdit);
            this.dgvDevices.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dgvDevices_SortCompare);
            // 
            // tmrError
            // 
            this.tmrError.Enabled = true;
            this.tmrError.Interval = 500;
            this.tmrError.Tick += new System.EventHandler(this.tmrError_Tick);
            // 
            // colImage
            // 
            this.colImage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colImage.FillWeight = 50F;
            resources.ApplyResources(this.colImage, "colImage");
            this.colImage.Name = "colImage";
            this.colImage.ReadOnly = true;
            // 
            // colDeviceType
            // 
            this.colDeviceType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDeviceType.FillWeight = 40F;
            resources.ApplyResources(this.colDeviceType, "colDeviceType");
            this.colDeviceType.Name = "colDeviceType";
            this.colDeviceType.ReadOnly = true;
            // 
            // colPanel
            // 
            this.colPanel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colPanel.FillWeight = 20F;
            resources.ApplyResources(this.colPanel, "colPanel");
            this.colPanel.Name = "colPanel";
            this.colPanel.ReadOnly = true;
            // 
            // colLoop
            // 
            this.colLoop.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colLoop.FillWeight = 20F;
            resources.ApplyResources(this.colLoop, "colLoop");
            this.colLoop.Name = "colLoop";
            this.colLoop.ReadOnly = true;
            // 
            // colAddress
            // 
            this.colAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAddress.FillWeight = 20F;
            resources.ApplyResources(this.colAddress, "colAddress");
            this.colAddress.Name = "colAddress";
            this.colAddress.ReadOnly = true;
            // 
            // colZoneAddress
            // 
            this.colZoneAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colZoneAddress.FillWeight = 30F;
            resources.ApplyResources(this.colZoneAddress, "colZoneAddress");
            this.colZoneAddress.Name = "colZoneAddress";
            // 
            // colText
            // 
            this.colText.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colText.FillWeight = 30F;
            resources.ApplyResources(this.colText, "colText");
            this.colText.Name = "colText";
            // 
            // UCZoneAddresses
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpDevices);
            this.Controls.Add(this.grpSettings);
            this.Name = "UCZoneAddresses";
            this.grpSettings.ResumeLayout(false);
            this.grpSettings.PerformLayout();
            this.grpDevices.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDevices)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpSettings;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblZoneNumber;
        private System.Windows.Forms.Label txtNumber;
        private System.Windows.Forms.GroupBox grpDevices;
        private System.Windows.Forms.DataGridView dgvDevices;
        private System.Windows.Forms.Timer tmrError;
        private System.Windows.Forms.Button btAutoAssign;
        private System.Windows.Forms.Button btClear;
        private System.Windows.Forms.DataGridViewImageColumn colImage;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDeviceType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPanel;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLoop;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn colZoneAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn colText;

    }
}
