namespace Lorletor.SI.Common
{
	partial class DlgAllocationList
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DlgAllocationList ) );
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.ucAllocationList = new Lorletor.SI.Common.UCAllocationList();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			resources.ApplyResources( this.btnOK, "btnOK" );
			this.btnOK.Image = global::Lorletor.SI.Common.Properties.Resources.yes;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler( this.btnOK_Click );
			// 
			// btnCancel
			// 
			resources.ApplyResources( this.btnCancel, "btnCancel" );
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = global::Lorletor.SI.Common.Properties.Resources.no;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// ucAllocationList
			// 
			resources.ApplyResources( this.ucAllocationList, "ucAllocationList" );
			this.ucAllocationList.EnableButtons = true;
			this.ucAllocationList.Name = "ucAllocationList";
			// 
			// DlgAllocationList
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.ucAllocationList );
			this.Controls.Add( this.btnOK );
			this.Controls.Add( this.btnCancel );
			this.Name = "DlgAllocationList";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private UCAllocationList ucAllocationList;
	}
}
