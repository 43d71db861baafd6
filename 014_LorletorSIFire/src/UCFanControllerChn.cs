/*
 * Edits one fan controller channel: an enabled flag, a name, target and confirm address selectors,
 * and the channel's output settings through an embedded UCDeviceOutput. Edits from the check box,
 * name box and both selectors funnel into setting_Changed. It writes the flag and name into the
 * channel, passes the channel to the supplied callback and refreshes enablement.
 */
using System;
using static Lorletor.SI.Config.SISettings;

namespace Lorletor.SI.Fire
{
	public class UCFanControllerChn : System.Windows.Forms.UserControl
	{
		#region PrivateMembers
		private readonly FireSite mSiteSettings;
		private readonly FirePanel mPanelSettings;
		private readonly FireLoop mLoopSettings;
		private readonly Lorletor.Devices.Common.Device mDevice;
		private readonly Lorletor.Panels.Common.Panel mPanel;
		private readonly FireLoopFCChannel mSettings;
		/// <summary>
		/// Callback given the channel object after every accepted edit; it may be null.
		/// </summary>
		private readonly DlgFanController.SETTINGEVENT mSettingsChanged;
		private bool mIgnore = false;
		private readonly UCDeviceOutput mUCOutput;
		#endregion

		#region Constructor Stuff
		public UCFanControllerChn(FireSite site, FirePanel panelSettings, FireLoop loopSettings, FireLoopFCChannel settings, Lorletor.Devices.Common.Device device, Lorletor.Panels.Common.Panel panel, DlgFanController.SETTINGEVENT settingsChanged)
		{
			mSiteSettings = site;
			mPanelSettings = panelSettings;
			mLoopSettings = loopSettings;
			mSettings = settings;
			mDevice = device;
			mPanel = panel;
			mSettingsChanged = settingsChanged;

			// Must run before the selectors are initialized and the output control is placed,
			// since both use controls created here.
			InitializeComponent();

			ucTarget.InitSettings(targetMode: true, site: mSiteSettings, settings: mSettings, onSettingsChanged: uc_Changed);
			ucConfirm.InitSettings(targetMode: false, site: mSiteSettings, settings: mSettings, onSettingsChanged: uc_Changed);

			mUCOutput = new UCDeviceOutput(siteSettings: mSiteSettings, panelSettings: mPanelSettings, loopSettings: mLoopSettings, settings: mSettings.Output, device: mDevice, panel: mPanel);

			// The output control fills the space under the group box, leaving a 3-pixel gap. For
			// example, a client height of 400 and a group height of 120 give top 123 and height
			// 277.
			mUCOutput.Location = new System.Drawing.Point(0, grpSettings.Height + 3);
			mUCOutput.Height = ClientSize.Height - mUCOutput.Location.Y;
			mUCOutput.Width = ClientSize.Width;
			mUCOutput.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			Controls.Add(mUCOutput);

			try
			{
				// Without this flag, loading chkEnabled would fire setting_Changed and store the
				// still-empty name box into the channel before txtName is filled.
				mIgnore = true;

				txtName.MaxLength = 25;

				chkEnabled.Checked = mSettings.Enabled;
				txtName.Text = mSettings.Text;
			}
			finally
			{
				mIgnore = false;
			}

			xDoDisables();
		}

		private void xDoDisables()
		{
			lblName.Enabled = mSettings.Enabled;
			txtName.Enabled = mSettings.Enabled;
			ucTarget.Enabled = mSettings.Enabled;
			// The confirm selector is usable only when the channel is enabled and UseTarget is
			// set.
			ucConfirm.Enabled = mSettings.Enabled && mSettings.UseTarget;
			mUCOutput.Enabled = mSettings.Enabled;
		}
		#endregion

		#region Events
		/// <summary>
		/// Adapts the selectors' callback to setting_Changed; the settings argument is not used.
		/// </summary>
		private void uc_Changed(Object settings)
		{
			setting_Changed(null, null);
		}
		#endregion

		#region Change Events
		private void setting_Changed(Object sender, EventArgs e)
		{
			if (mIgnore)
				return;

			mSettings.Enabled = chkEnabled.Checked;
			mSettings.Text = txtName.Text;

			if (mSettingsChanged != null)
				mSettingsChanged.Invoke(mSettings);

			xDoDisables();
		}
		#endregion

		#region Designer
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox grpSettings;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblName;
		private UCAddressSelect ucConfirm;
		private UCAddressSelect ucTarget;
		private System.Windows.Forms.CheckBox chkEnabled;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCFanControllerChn));
			this.grpSettings = new System.Windows.Forms.GroupBox();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.ucConfirm = new UCAddressSelect();
			this.ucTarget = new UCAddressSelect();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.grpSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpSettings
			// 
			resources.ApplyResources(this.grpSettings, "grpSettings");
			this.grpSettings.Controls.Add(this.chkEnabled);
			this.grpSettings.Controls.Add(this.ucConfirm);
			this.grpSettings.Controls.Add(this.ucTarget);
			this.grpSettings.Controls.Add(this.txtName);
			this.grpSettings.Controls.Add(this.lblName);
			this.grpSettings.Name = "grpSettings";
			this.grpSettings.TabStop = false;
			// 
			// chkEnabled
			// 
			resources.ApplyResources(this.chkEnabled, "chkEnabled");
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.UseVisualStyleBackColor = true;
			this.chkEnabled.CheckedChanged += new System.EventHandler(this.setting_Changed);
			// 
			// ucConfirm
			// 
			resources.ApplyResources(this.ucConfirm, "ucConfirm");
			this.ucConfirm.CheckName = "Confirm";
			this.ucConfirm.Name = "ucConfirm";
			// 
			// ucTarget
			// 
			resources.ApplyResources(this.ucTarget, "ucTarget");
			this.ucTarget.CheckName = "Loop Mode";
			this.ucTarget.Name = "ucTarget";
			// 
			// txtName
			// 
			resources.ApplyResources(this.txtName, "txtName");
			this.txtName.Name = "txtName";
			this.txtName.TextChanged += new System.EventHandler(this.setting_Changed);
			// 
			// lblName
			// 
			resources.ApplyResources(this.lblName, "lblName");
			this.lblName.Name = "lblName";
			// 
			// UCFanControllerChn
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpSettings);
			this.Name = "UCFanControllerChn";
			this.grpSettings.ResumeLayout(false);
			this.grpSettings.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
