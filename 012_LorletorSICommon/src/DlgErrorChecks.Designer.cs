namespace Lorletor.SI.Common
{
	partial class DlgErrorChecks
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DlgErrorChecks ) );
			this.btnOK = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.dgvErrors = new System.Windows.Forms.DataGridView();
			this.colIcon = new System.Windows.Forms.DataGridViewImageColumn();
			this.colPanel = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colLocation = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colError = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.pbError = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize) ( this.dgvErrors ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize) ( this.pbError ) ).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			resources.ApplyResources( this.btnOK, "btnOK" );
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Image = global::Lorletor.SI.Common.Properties.Resources.yes;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			resources.ApplyResources( this.groupBox1, "groupBox1" );
			this.groupBox1.Controls.Add( this.dgvErrors );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// dgvErrors
			// 
			this.dgvErrors.AllowUserToAddRows = false;
			this.dgvErrors.AllowUserToDeleteRows = false;
			resources.ApplyResources( this.dgvErrors, "dgvErrors" );
			this.dgvErrors.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvErrors.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[] {
			this.colIcon,
			this.colPanel,
			this.colLocation,
			this.colError} );
			this.dgvErrors.MultiSelect = false;
			this.dgvErrors.Name = "dgvErrors";
			this.dgvErrors.RowHeadersVisible = false;
			// 
			// colIcon
			// 
			this.colIcon.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colIcon.FillWeight = 1F;
			resources.ApplyResources( this.colIcon, "colIcon" );
			this.colIcon.Name = "colIcon";
			this.colIcon.ReadOnly = true;
			// 
			// colPanel
			// 
			this.colPanel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colPanel.FillWeight = 363.6789F;
			resources.ApplyResources( this.colPanel, "colPanel" );
			this.colPanel.Name = "colPanel";
			this.colPanel.ReadOnly = true;
			// 
			// colLocation
			// 
			this.colLocation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colLocation.FillWeight = 363.6789F;
			resources.ApplyResources( this.colLocation, "colLocation" );
			this.colLocation.Name = "colLocation";
			this.colLocation.ReadOnly = true;
			// 
			// colError
			// 
			this.colError.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colError.FillWeight = 727.3578F;
			resources.ApplyResources( this.colError, "colError" );
			this.colError.Name = "colError";
			this.colError.ReadOnly = true;
			// 
			// pbError
			// 
			resources.ApplyResources( this.pbError, "pbError" );
			this.pbError.Name = "pbError";
			this.pbError.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources( this.label1, "label1" );
			this.label1.Name = "label1";
			// 
			// DlgErrorChecks
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.pbError );
			this.Controls.Add( this.groupBox1 );
			this.Controls.Add( this.btnOK );
			this.Name = "DlgErrorChecks";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.groupBox1.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize) ( this.dgvErrors ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize) ( this.pbError ) ).EndInit();
			this.ResumeLayout( false );
		}

		#endregion

		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.DataGridView dgvErrors;
		private System.Windows.Forms.PictureBox pbError;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DataGridViewImageColumn colIcon;
		private System.Windows.Forms.DataGridViewTextBoxColumn colPanel;
		private System.Windows.Forms.DataGridViewTextBoxColumn colLocation;
		private System.Windows.Forms.DataGridViewTextBoxColumn colError;
	}
}
