namespace Lorletor.SI.Hybrid
{
    partial class DlgDeviceVersion
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private UCStartStop ucStartStop;
        private UCGlobalOrAddress ucGlobalOrAddress;
        private System.Windows.Forms.GroupBox grpResults;
        private System.Windows.Forms.DataGridView dgvResults;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHostVer;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRFVersion;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgDeviceVersion));
            this.grpResults = new System.Windows.Forms.GroupBox();
            this.dgvResults = new System.Windows.Forms.DataGridView();
            this.colIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colHostVer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRFVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ucStartStop = new UCStartStop();
            this.ucGlobalOrAddress = new UCGlobalOrAddress();
            this.grpResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).BeginInit();
            this.SuspendLayout();
            // 
            // grpResults
            // 
            resources.ApplyResources(this.grpResults, "grpResults");
            this.grpResults.Controls.Add(this.dgvResults);
            this.grpResults.Name = "grpResults";
            this.grpResults.TabStop = false;
            // 
            // dgvResults
            // 
            this.dgvResults.AllowUserToAddRows = false;
            this.dgvResults.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dgvResults, "dgvResults");
            this.dgvResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIndex,
            this.colName,
            this.colType,
            this.colHostVer,
            this.colRFVersion});
            this.dgvResults.MultiSelect = false;
            this.dgvResults.Name = "dgvResults";
            this.dgvResults.ReadOnly = true;
            this.dgvResults.RowHeadersVisible = false;
            // 
            // colIndex
            // 
            this.colIndex.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colIndex.HeaderText = "";
            this.colIndex.Name = "colIndex";
            this.colIndex.ReadOnly = true;
            resources.ApplyResources(this.colIndex, "colIndex");
            // 
            // colName
            // 
            this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colName, "colName");
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            // 
            // colType
            // 
            this.colType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colType, "colType");
            this.colType.Name = "colType";
            this.colType.ReadOnly = true;
            // 
            // colHostVer
            // 
            this.colHostVer.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colHostVer, "colHostVer");
            this.colHostVer.Name = "colHostVer";
            this.colHostVer.ReadOnly = true;
            // 
            // colRFVersion
            // 
            this.colRFVersion.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colRFVersion, "colRFVersion");
            this.colRFVersion.Name = "colRFVersion";
            this.colRFVersion.ReadOnly = true;
            // 
            // ucStartStop
            // 
            resources.ApplyResources(this.ucStartStop, "ucStartStop");
            this.ucStartStop.Name = "ucStartStop";
            this.ucStartStop.ShowImport = false;
            // 
            // ucGlobalOrAddress
            // 
            this.ucGlobalOrAddress.AddressIndex = -1;
            resources.ApplyResources(this.ucGlobalOrAddress, "ucGlobalOrAddress");
            this.ucGlobalOrAddress.IsAddress = false;
            this.ucGlobalOrAddress.IsGlobal = true;
            this.ucGlobalOrAddress.Name = "ucGlobalOrAddress";
            this.ucGlobalOrAddress.Settings = null;
            // 
            // DlgDeviceVersion
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpResults);
            this.Controls.Add(this.ucStartStop);
            this.Controls.Add(this.ucGlobalOrAddress);
            this.MinimizeBox = false;
            this.Name = "DlgDeviceVersion";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgDeviceVersion_FormClosing);
            this.grpResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
