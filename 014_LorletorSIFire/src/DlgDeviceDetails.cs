/*
 * Shows a borderless read-only popup with one fire device's details, taken from its panel, loop
 * and zone settings and the device object. The constructor fills the value labels, keeps or
 * collapses the RF serial row, then starts a fade-in: tmrFadeIn, enabled when the form is built,
 * raises Opacity on each tick until it reaches REQ_OPACITY, then stops and sets the height again.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Lorletor.Devices.Common;

using CSI = Lorletor.SI.Config.SISettings;
using CUtils = Lorletor.Utils;
using CComn = Lorletor.SI.Common;

using Lorletor.SI.Config;

#endregion

namespace Lorletor.SI.Fire
{
	public class DlgDeviceDetails : Form
	{
		#region Private variables

		/// <summary>
		/// Target opacity at which the fade stops, so the popup never becomes fully opaque.
		/// </summary>
		private const Double REQ_OPACITY = 0.90;

		private readonly CSI.FireSite SiteSettings;
		private readonly CSI.FirePanel PanelSettings;
		private readonly CSI.FireLoop LoopSettings;
		private readonly CSI.FireZone ZoneSettings;

		public readonly CSI.FireDevice Settings;
		public readonly Device Device;

		private readonly int mReqHeight;
		private readonly int mReqWidth;

		#endregion

		#region Controls

		private IContainer components;
		private Label lblType;
		private Label lblRFSerial;
		private Label lblZone;
		private Label label5;
		private Label label7;
		private Label label8;
		private Label label9;
		private Label lblLocation;
		private Label txtLocation;
		private Label txtType;
		private Label txtRFSerial;
		private Label txtZone;
		private Label txtDevice;
		private Label txtFirst;
		private Label txtLast;
		private Label txtComments;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.Timer tmrFadeIn;

		#endregion

		//////////////////////////////////////////////////////////////////////////

		#region Constructor
		public DlgDeviceDetails( CSI.FireSite siteSettings,
								   CSI.FirePanel panelSettings,
								   CSI.FireLoop loopSettings,
								   CSI.FireDevice settings,
								   Device device )
		{
			SiteSettings = siteSettings;
			PanelSettings = panelSettings;
			LoopSettings = loopSettings;
			ZoneSettings = panelSettings.FindZone( settings.ZoneNumber );
			Settings = settings;
			Device = device;
			InitializeComponent( );

			// Both values are read after InitializeComponent, so they hold the designed size.
			mReqHeight = Height;
			mReqWidth = Width;

			// If the zone is not found, the panel's zones are normalized and the lookup is tried
			// once more.
			if ( ZoneSettings == null )
			{
				PanelSettings.NormalizeZones( );
				ZoneSettings = panelSettings.FindZone( settings.ZoneNumber );
			}

			txtType.Text = Device.DeviceTypeName;
			txtLocation.Text = string.Format( CUtils.Translations.Format( Properties.Resources.PanelLoopAddress ), PanelSettings.Address, LoopSettings.Number, Settings.Address );

			txtZone.Text = ZoneSettings.Text;
			txtDevice.Text = Settings.Text;
			txtFirst.Text = Settings.DateOfFirstUse;
			txtLast.Text = Settings.DateOfLastIntervention;
			txtComments.Text = Settings.Comment;

			// Only panels whose TypeID is 10 keep the RF serial row; every other panel gets the
			// compacted layout.
			if ( panelSettings.TypeID != 10 )
			{
				xMakeNonRFMode( );
			}
			else
				txtRFSerial.Text = Settings.RFSerialToString( );

			Opacity = 0;//Actually we want faded in mode
			// The first fade step runs at once, so the form is already above zero opacity before
			// the timer's first tick.
			tmrFadeIn_Tick( null, null );
		}
		#endregion

		#region Properties
		/// <summary>
		/// Lets the popup appear without taking focus from the active window.
		/// </summary>
		protected override bool ShowWithoutActivation => true;

		#endregion

		//////////////////////////////////////////////////////////////////////////

		#region Private methods
		private void xMakeNonRFMode()
		{
			// The type and location rows stay put and the RF serial row is hidden. Every other
			// control in the panel moves up 20 pixels to close the gap, and comments also grows by
			// 20 so its bottom edge does not move.
			foreach ( Control c in pnlMain.Controls )
			{
				if ( ( c == lblType ) || ( c == txtType ) || ( c == lblLocation ) || ( c == txtLocation ) )
					continue;

				else if ( ( c == lblRFSerial ) || ( c == txtRFSerial ) )
					c.Visible = false;

				else
				{
					c.Location = new Point( c.Location.X, ( c.Location.Y - 20 ) );
					if ( c == txtComments )
						c.Height = ( c.Height + 20 );
				}
			}
		}

		#endregion

		#region Event handlers

		private void tmrFadeIn_Tick( Object sender, EventArgs e )
		{
			// The 0.001 margin treats a value just under 0.9 as reached. With a popup delay under
			// 2 seconds each step adds 0.2: 0.2, 0.4, 0.6, 0.8, then 1.0 clamped to 0.9, so five
			// steps. With a delay of 2 seconds or more, steps of 0.05 take eighteen.
			if ( Opacity < REQ_OPACITY - .001 )
			{
				var incValue = CComn.Defines.DetailsPopupDelaySecs >= 2 ? 0.05f : 0.2f;
				var value = Opacity + incValue;
				if ( value > REQ_OPACITY )
					value = REQ_OPACITY;
				Opacity = value;
			}

			else
			{
				Height = mReqHeight;
				tmrFadeIn.Stop( );
			}
		}

		#endregion

		//////////////////////////////////////////////////////////////////////////

		#region Windows Form Designer generated code

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
				components.Dispose( );

			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			components = new Container( );
			var resources = new ComponentResourceManager( typeof( DlgDeviceDetails ) );
			lblType = new Label( );
			lblRFSerial = new Label( );
			lblZone = new Label( );
			label5 = new Label( );
			label7 = new Label( );
			label8 = new Label( );
			label9 = new Label( );
			lblLocation = new Label( );
			txtLocation = new Label( );
			txtType = new Label( );
			txtRFSerial = new Label( );
			txtZone = new Label( );
			txtDevice = new Label( );
			txtFirst = new Label( );
			txtLast = new Label( );
			txtComments = new Label( );
			pnlMain = new System.Windows.Forms.Panel( );
			tmrFadeIn = new System.Windows.Forms.Timer( components );
			pnlMain.SuspendLayout( );
			SuspendLayout( );
			//
			// lblType
			//
			resources.ApplyResources( lblType, "lblType" );
			lblType.Name = "lblType";
			//
			// lblRFSerial
			//
			resources.ApplyResources( lblRFSerial, "lblRFSerial" );
			lblRFSerial.Name = "lblRFSerial";
			//
			// lblZone
			//
			resources.ApplyResources( lblZone, "lblZone" );
			lblZone.Name = "lblZone";
			//
			// label5
			//
			resources.ApplyResources( label5, "label5" );
			label5.Name = "label5";
			//
			// label7
			//
			resources.ApplyResources( label7, "label7" );
			label7.Name = "label7";
			//
			// label8
			//
			resources.ApplyResources( label8, "label8" );
			label8.Name = "label8";
			//
			// label9
			//
			resources.ApplyResources( label9, "label9" );
			label9.Name = "label9";
			//
			// lblLocation
			//
			resources.ApplyResources( lblLocation, "lblLocation" );
			lblLocation.Name = "lblLocation";
			//
			// txtLocation
			//
			resources.ApplyResources( txtLocation, "txtLocation" );
			txtLocation.Name = "txtLocation";
			//
			// txtType
			//
			resources.ApplyResources( txtType, "txtType" );
			txtType.Name = "txtType";
			//
			// txtRFSerial
			//
			resources.ApplyResources( txtRFSerial, "txtRFSerial" );
			txtRFSerial.Name = "txtRFSerial";
			//
			// txtZone
			//
			resources.ApplyResources( txtZone, "txtZone" );
			txtZone.Name = "txtZone";
			//
			// txtDevice
			//
			resources.ApplyResources( txtDevice, "txtDevice" );
			txtDevice.Name = "txtDevice";
			//
			// txtFirst
			//
			resources.ApplyResources( txtFirst, "txtFirst" );
			txtFirst.Name = "txtFirst";
			//
			// txtLast
			//
			resources.ApplyResources( txtLast, "txtLast" );
			txtLast.Name = "txtLast";
			//
			// txtComments
			//
			resources.ApplyResources( txtComments, "txtComments" );
			txtComments.Name = "txtComments";
			//
			// pnlMain
			//
			pnlMain.BackColor = Color.FromArgb( 255, 250, 221 );
			pnlMain.Controls.Add( txtComments );
			pnlMain.Controls.Add( txtLast );
			pnlMain.Controls.Add( lblLocation );
			pnlMain.Controls.Add( txtFirst );
			pnlMain.Controls.Add( lblType );
			pnlMain.Controls.Add( txtDevice );
			pnlMain.Controls.Add( lblRFSerial );
			pnlMain.Controls.Add( txtZone );
			pnlMain.Controls.Add( lblZone );
			pnlMain.Controls.Add( txtRFSerial );
			pnlMain.Controls.Add( label5 );
			pnlMain.Controls.Add( txtType );
			pnlMain.Controls.Add( label7 );
			pnlMain.Controls.Add( txtLocation );
			pnlMain.Controls.Add( label8 );
			pnlMain.Controls.Add( label9 );
			resources.ApplyResources( pnlMain, "pnlMain" );
			pnlMain.Name = "pnlMain";
			//
			// tmrFadeIn
			//
			tmrFadeIn.Enabled = true;
			tmrFadeIn.Interval = 25;
			tmrFadeIn.Tick += new EventHandler( tmrFadeIn_Tick );
			//
			// DlgDeviceDetails
			//
			resources.ApplyResources( this, "$this" );
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Gray;
			ControlBox = false;
			Controls.Add( pnlMain );
			FormBorderStyle = FormBorderStyle.None;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "DlgDeviceDetails";
			ShowIcon = false;
			ShowInTaskbar = false;
			pnlMain.ResumeLayout( false );
			pnlMain.PerformLayout( );
			ResumeLayout( false );
		}

		#endregion

	}
}
