namespace Lorletor.SI.Hybrid
{
    partial class DlgCommission
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox grpBooster;
        private System.Windows.Forms.ComboBox cboBoosters;
        private System.Windows.Forms.Button btStart;
        private System.Windows.Forms.Button btStop;
        private System.Windows.Forms.GroupBox grpDevices;
        private System.Windows.Forms.FlowLayoutPanel flpDevices;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Timer tmrPulse;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.GroupBox grpRescanLimit;
        private System.Windows.Forms.Label lblRescanRange;
        private System.Windows.Forms.NumericUpDown numRescanRange;
        private System.Windows.Forms.Label lblBooster;
        private Lorletor.Utils.UCOnlineAni ucBusyAni;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgCommission));
            this.grpBooster = new System.Windows.Forms.GroupBox();
            this.lblBooster = new System.Windows.Forms.Label();
            this.cboBoosters = new System.Windows.Forms.ComboBox();
            this.btStart = new System.Windows.Forms.Button();
            this.btStop = new System.Windows.Forms.Button();
            this.grpDevices = new System.Windows.Forms.GroupBox();
            this.flpDevices = new System.Windows.Forms.FlowLayoutPanel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.tmrPulse = new System.Windows.Forms.Timer(this.components);
            this.btCancel = new System.Windows.Forms.Button();
            this.grpRescanLimit = new System.Windows.Forms.GroupBox();
            this.lblRescanRange = new System.Windows.Forms.Label();
            this.numRescanRange = new System.Windows.Forms.NumericUpDown();
            this.ucBusyAni = new Lorletor.Utils.UCOnlineAni();
            this.grpBooster.SuspendLayout();
            this.grpDevices.SuspendLayout();
            this.grpRescanLimit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRescanRange)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBooster
            // 
            resources.ApplyResources(this.grpBooster, "grpBooster");
            this.grpBooster.Controls.Add(this.lblBooster);
            this.grpBooster.Controls.Add(this.cboBoosters);
            this.grpBooster.Name = "grpBooster";
            this.grpBooster.TabStop = false;
            // 
            // lblBooster
            // 
            resources.ApplyResources(this.lblBooster, "lblBooster");
            this.lblBooster.Name = "lblBooster";
            // 
            // cboBoosters
            // 
            resources.ApplyResources(this.cboBoosters, "cboBoosters");
            this.cboBoosters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoosters.FormattingEnabled = true;
            this.cboBoosters.Name = "cboBoosters";
            // 
            // btStart
            // 
            resources.ApplyResources(this.btStart, "btStart");
            this.btStart.Image = global::Lorletor.SI.Hybrid.Properties.Resources.monitorstart_24;
            this.btStart.Name = "btStart";
            this.btStart.UseVisualStyleBackColor = true;
            this.btStart.Click += new System.EventHandler(this.btStart_Click);
            // 
            // btStop
            // 
            resources.ApplyResources(this.btStop, "btStop");
            this.btStop.Image = global::Lorletor.SI.Hybrid.Properties.Resources.monitorstop_24;
            this.btStop.Name = "btStop";
            this.btStop.UseVisualStyleBackColor = true;
            this.btStop.Click += new System.EventHandler(this.btStop_Click);
            // 
            // grpDevices
            // 
            resources.ApplyResources(this.grpDevices, "grpDevices");
            this.grpDevices.Controls.Add(this.flpDevices);
            this.grpDevices.Name = "grpDevices";
            this.grpDevices.TabStop = false;
            // 
            // flpDevices
            // 
            resources.ApplyResources(this.flpDevices, "flpDevices");
            this.flpDevices.BackColor = System.Drawing.Color.White;
            this.flpDevices.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flpDevices.Name = "flpDevices";
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblStatus.Name = "lblStatus";
            // 
            // tmrPulse
            // 
            this.tmrPulse.Enabled = true;
            this.tmrPulse.Tick += new System.EventHandler(this.tmrPulse_Tick);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Image = global::Lorletor.SI.Hybrid.Properties.Resources.no;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // grpRescanLimit
            // 
            resources.ApplyResources(this.grpRescanLimit, "grpRescanLimit");
            this.grpRescanLimit.Controls.Add(this.lblRescanRange);
            this.grpRescanLimit.Controls.Add(this.numRescanRange);
            this.grpRescanLimit.Name = "grpRescanLimit";
            this.grpRescanLimit.TabStop = false;
            // 
            // lblRescanRange
            // 
            resources.ApplyResources(this.lblRescanRange, "lblRescanRange");
            this.lblRescanRange.Name = "lblRescanRange";
            // 
            // numRescanRange
            // 
            resources.ApplyResources(this.numRescanRange, "numRescanRange");
            this.numRescanRange.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.numRescanRange.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numRescanRange.Name = "numRescanRange";
            this.numRescanRange.Value = new decimal(new int[] {
            32,
            0,
            0,
            0});
            // 
            // ucBusyAni
            // 
            resources.ApplyResources(this.ucBusyAni, "ucBusyAni");
            this.ucBusyAni.Name = "ucBusyAni";
            this.ucBusyAni.Online = false;
            // 
            // DlgCommission
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ucBusyAni);
            this.Controls.Add(this.grpRescanLimit);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.grpDevices);
            this.Controls.Add(this.btStart);
            this.Controls.Add(this.btStop);
            this.Controls.Add(this.grpBooster);
            this.MinimizeBox = false;
            this.Name = "DlgCommission";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgCommission_FormClosing);
            this.grpBooster.ResumeLayout(false);
            this.grpBooster.PerformLayout();
            this.grpDevices.ResumeLayout(false);
            this.grpRescanLimit.ResumeLayout(false);
            this.grpRescanLimit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRescanRange)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
