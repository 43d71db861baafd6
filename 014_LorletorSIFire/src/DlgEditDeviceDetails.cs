/*
 * Edits a fire device's name, first-use date, last-intervention date and comment in a modal
 * dialog. The constructor shows the device image and description, caps each text box at the
 * panel's limits and loads the current values while mIgnore is set. After that, every text change
 * copies all four boxes back into Settings, so edits reach the settings object as they are typed
 * rather than when OK is pressed.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

using Lorletor.Panels.Common;
using Lorletor.Devices.Common;

using CSI = Lorletor.SI.Config.SISettings;
using Lorletor.SI.Fire.Properties;

using Lorletor.SI.Config;

#endregion

namespace Lorletor.SI.Fire
{
	public class DlgEditDeviceDetails : Form
	{
		#region Private variables

		private readonly CSI.FireSite SiteSettings;
		private readonly CSI.FirePanel PanelSettings;
		private readonly CSI.FireLoop LoopSettings;
		private readonly CSI.FireRepeater RepeaterSettings;
		private readonly Lorletor.Panels.Common.Panel Panel;

		public readonly CSI.FireDevice Settings;
		public readonly Device Device;

		/// <summary>
		/// True while the constructor loads the boxes, so control_TextChanged does not write back
		/// during setup.
		/// </summary>
		private Boolean mIgnore;

		#endregion

		#region Controls

		private System.ComponentModel.IContainer components;
		private Button btnOK;
		private Button btnCancel;
		private GroupBox groupBox1;
		private Label lblDescription;
		private Label lblText;
		private PictureBox pbDevice;
		private PictureBox pictureBox1;
		private TextBox txtComments;
		private Label label4;
		private TextBox txtLast;
		private Label label3;
		private TextBox txtFirst;
		private Label label2;
		private TextBox txtDevice;
		private Label label1;

		#endregion

		//////////////////////////////////////////////////////////////////////////

		#region Constructor
		public DlgEditDeviceDetails( CSI.FireSite siteSettings,
									   CSI.FirePanel panelSettings,
									   CSI.FireLoop loopSettings,
									   CSI.FireDevice settings,
									   Device device,
									   Lorletor.Panels.Common.Panel panel )
		{
			SiteSettings = siteSettings;
			PanelSettings = panelSettings;
			LoopSettings = loopSettings;
			RepeaterSettings = settings.Repeater;
			Settings = settings;
			Device = device;
			Panel = panel;

			InitializeComponent( );

			pbDevice.Image = Device.DeviceImage64;

			lblText.Text = Settings.Text;
			// Shows the address text and the device type name, joined by the TextSlashText format.
			lblDescription.Text = string.Format( Resources.TextSlashText, string.Format( Resources.AddressNumber, Settings.Address ), Device.DeviceTypeName );

			try
			{
				mIgnore = true;

				txtDevice.MaxLength = Panel.MaxDeviceTextLength;
				txtFirst.MaxLength = Panel.MaxExtraInfoSize;
				txtLast.MaxLength = Panel.MaxExtraInfoSize;
				txtComments.MaxLength = Panel.MaxExtraInfoSize;

				txtDevice.Text = Settings.Text;
				txtFirst.Text = Settings.DateOfFirstUse;
				txtLast.Text = Settings.DateOfLastIntervention;
				txtComments.Text = Settings.Comment;
			}
			finally
			{
				mIgnore = false;
			}
		}
		#endregion

		//////////////////////////////////////////////////////////////////////////

		#region Event handlers
		private void control_TextChanged( Object sender,
											EventArgs e )
		{
			// All four fields are copied on any change, so the handler does not need to know which
			// box raised it.
			if ( mIgnore )
				return;

			Settings.Text = txtDevice.Text;
			Settings.DateOfFirstUse = txtFirst.Text;
			Settings.DateOfLastIntervention = txtLast.Text;
			Settings.Comment = txtComments.Text;
		}

		private void btnOK_Click( Object sender,
									EventArgs e )
		{
			// Setting DialogResult closes a modally shown form. Cancel needs no handler because
			// its DialogResult is set in InitializeComponent.
			DialogResult = DialogResult.OK;
		}
		#endregion

		//////////////////////////////////////////////////////////////////////////

		#region Windows Form Designer generated code

		protected override void Dispose( bool disposing )
		{
			// InitializeComponent never creates components, so it stays null and only the base
			// dispose runs.
			if ( disposing && ( components != null ) )
				components.Dispose( );

			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager( typeof( DlgEditDeviceDetails ) );
			btnOK = new Button( );
			btnCancel = new Button( );
			groupBox1 = new GroupBox( );
			txtComments = new TextBox( );
			label4 = new Label( );
			txtLast = new TextBox( );
			label3 = new Label( );
			txtFirst = new TextBox( );
			label2 = new Label( );
			txtDevice = new TextBox( );
			label1 = new Label( );
			lblDescription = new Label( );
			lblText = new Label( );
			pbDevice = new PictureBox( );
			pictureBox1 = new PictureBox( );
			groupBox1.SuspendLayout( );
			( (System.ComponentModel.ISupportInitialize)pbDevice ).BeginInit( );
			( (System.ComponentModel.ISupportInitialize)pictureBox1 ).BeginInit( );
			SuspendLayout( );
			//
			// btnOK
			//
			resources.ApplyResources( btnOK, "btnOK" );
			btnOK.Image = Resources.yes;
			btnOK.Name = "btnOK";
			btnOK.UseVisualStyleBackColor = true;
			btnOK.Click += new EventHandler( btnOK_Click );
			//
			// btnCancel
			//
			resources.ApplyResources( btnCancel, "btnCancel" );
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Image = Resources.no;
			btnCancel.Name = "btnCancel";
			btnCancel.UseVisualStyleBackColor = true;
			//
			// groupBox1
			//
			resources.ApplyResources( groupBox1, "groupBox1" );
			groupBox1.Controls.Add( txtComments );
			groupBox1.Controls.Add( label4 );
			groupBox1.Controls.Add( txtLast );
			groupBox1.Controls.Add( label3 );
			groupBox1.Controls.Add( txtFirst );
			groupBox1.Controls.Add( label2 );
			groupBox1.Controls.Add( txtDevice );
			groupBox1.Controls.Add( label1 );
			groupBox1.Name = "groupBox1";
			groupBox1.TabStop = false;
			//
			// txtComments
			//
			resources.ApplyResources( txtComments, "txtComments" );
			txtComments.Name = "txtComments";
			txtComments.TextChanged += new EventHandler( control_TextChanged );
			//
			// label4
			//
			resources.ApplyResources( label4, "label4" );
			label4.Name = "label4";
			//
			// txtLast
			//
			resources.ApplyResources( txtLast, "txtLast" );
			txtLast.Name = "txtLast";
			txtLast.TextChanged += new EventHandler( control_TextChanged );
			//
			// label3
			//
			resources.ApplyResources( label3, "label3" );
			label3.Name = "label3";
			//
			// txtFirst
			//
			resources.ApplyResources( txtFirst, "txtFirst" );
			txtFirst.Name = "txtFirst";
			txtFirst.TextChanged += new EventHandler( control_TextChanged );
			//
			// label2
			//
			resources.ApplyResources( label2, "label2" );
			label2.Name = "label2";
			//
			// txtDevice
			//
			resources.ApplyResources( txtDevice, "txtDevice" );
			txtDevice.Name = "txtDevice";
			txtDevice.TextChanged += new EventHandler( control_TextChanged );
			//
			// label1
			//
			resources.ApplyResources( label1, "label1" );
			label1.Name = "label1";
			//
			// lblDescription
			//
			resources.ApplyResources( lblDescription, "lblDescription" );
			lblDescription.Name = "lblDescription";
			//
			// lblText
			//
			resources.ApplyResources( lblText, "lblText" );
			lblText.Name = "lblText";
			//
			// pbDevice
			//
			resources.ApplyResources( pbDevice, "pbDevice" );
			pbDevice.Name = "pbDevice";
			pbDevice.TabStop = false;
			//
			// pictureBox1
			//
			resources.ApplyResources( pictureBox1, "pictureBox1" );
			pictureBox1.Image = Resources.pencelpaper64;
			pictureBox1.Name = "pictureBox1";
			pictureBox1.TabStop = false;
			//
			// DlgEditDeviceDetails
			//
			resources.ApplyResources( this, "$this" );
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add( lblDescription );
			Controls.Add( lblText );
			Controls.Add( pbDevice );
			Controls.Add( pictureBox1 );
			Controls.Add( groupBox1 );
			Controls.Add( btnOK );
			Controls.Add( btnCancel );
			Name = "DlgEditDeviceDetails";
			ShowIcon = false;
			ShowInTaskbar = false;
			groupBox1.ResumeLayout( false );
			groupBox1.PerformLayout( );
			( (System.ComponentModel.ISupportInitialize)pbDevice ).EndInit( );
			( (System.ComponentModel.ISupportInitialize)pictureBox1 ).EndInit( );
			ResumeLayout( false );
			PerformLayout( );
		}

		#endregion

	}
}
