/*
 * Edits one fire output stage through the designer controls. ConfigureSettings stores the site,
 * panel, loop, stage and device objects, copies the stage into the controls, then sets which
 * controls are enabled. Every later edit goes through setting_Changed. It forces the allowed
 * option combinations, writes all controls back into the stage and raises OnSettingChange. Trigger
 * edits first empty the allocation list. The allocation button opens one of two dialogs and
 * replaces the stage's list only if that dialog is not cancelled.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Lorletor.Utils;
using static Lorletor.SI.Config.SISettings;
using Lorletor.SI.Common;
using Lorletor.SI.Fire.Properties;

namespace Lorletor.SI.Fire
{
	public partial class UCDeviceOutputStage : System.Windows.Forms.UserControl
	{
		#region Settings
		public String TitleText
		{
			get { return grpOutput.Text; }
			set { grpOutput.Text = value; }
		}

		/// <summary>
		/// Raised last in setting_Changed, after the stage object has been updated, with the sender
		/// and arguments of the control that changed.
		/// </summary>
		public event EventHandler OnSettingChange;
		#endregion

		#region Private Members
		/// <summary>
		/// Set while xUpdate loads controls so their change events don't write half-loaded values
		/// back into the stage or clear its allocation list.
		/// </summary>
		private Boolean mIgnore = false;

		private FireSite mSiteSettings;
		private FirePanel mPanelSettings;
		private FireLoop mLoopSettings;
		private FireOutputStage mSettings;
		private Lorletor.Devices.Common.Device mDevice;
		private Lorletor.Panels.Common.Panel mPanel;
		private Boolean mIsForFanController;
		/// <summary>
		/// Plain label text from resources; xAssessDelayLabel always builds from this copy, so the
		/// suffix is never appended twice.
		/// </summary>
		private String mDelayText;
		#endregion

		#region Constructor
		public UCDeviceOutputStage()
		{
			InitializeComponent();

			mDelayText = lblDelay.Text;

			radByPanel.Text = Translations.Format(radByPanel.Text);
		}
		#endregion

		#region Public Methods
		public void ConfigureSettings(Boolean isForFC, FireSite siteSettings, FirePanel panelSettings, FireLoop loopSettings, FireOutputStage settings, Lorletor.Devices.Common.Device device, Lorletor.Panels.Common.Panel panel)
		{
			mIsForFanController = isForFC;
			mSiteSettings = siteSettings;
			mPanelSettings = panelSettings;
			mLoopSettings = loopSettings;
			mSettings = settings;
			mDevice = device;
			mPanel = panel;

			xUpdate();

			// Runs after xUpdate because it reads the checked state of the double-knock,
			// dependency and global controls.
			xDoDisables();
		}
		#endregion

		#region Members
		#region Other Dis/Enablement.  Proceed with Caution.
		private void xDoDisables()
		{
			// Null unless the device is a fan controller (d) or voice annunciator (e). Fan
			// controllers lose the any-zone-group trigger and MCP override. Voice annunciators
			// lose both mode radios.
			var d = mDevice == null ? null : mDevice as Lorletor.Devices.Fire.FanController;
			var e = mDevice == null ? null : mDevice as Lorletor.Devices.Fire.VoiceAnnunciator;

			//Voice Windows really don't have a "type" because they ONLY do one thing
			radContinuous.Enabled = e == null;
			radPulsing.Enabled = e == null;

			chkDoubleKnock.Enabled = !chkDepTypeC.Checked;
			// The delay is also locked for any stage whose Number is above 1.
			numDelay.Enabled = !(chkDepTypeC.Checked || mSettings.Number > 1);
			chkDepTypeC.Enabled = !chkDoubleKnock.Checked;
			// Keep the combinations that aren't working Disabled.
			radByPanel.Enabled = !(chkDoubleKnock.Checked || chkDepTypeC.Checked);
			radByAddress.Enabled = !chkDepTypeC.Checked;
			radGlobal.Enabled = !chkDepTypeC.Checked;
			radAnyZoneGroup.Enabled = !(d != null || chkDepTypeC.Checked);
			// Off only in global mode; setting_Changed watches this flag to decide when to clear
			// the list.
			btAllocationList.Enabled = !radGlobal.Checked;
			chkMCPOverride.Enabled = d == null;
		}
		#endregion

		#region UpdateUI
		private void xUpdate()
		{
			if (mSettings == null || mDevice == null)
				return;

			try
			{
				mIgnore = true;

				if (mPanelSettings.TypeID == 10)
				{
					radPulsing.Text = Resources.BeaconOnly;
					radContinuous.Text = Resources.SounderAndBeacon;
				}

				radContinuous.Checked = mSettings.Continuous;
				radPulsing.Checked = !radContinuous.Checked;
				chkDoubleKnock.Checked = mSettings.DoubleKnock;
				// Delay must lie within numDelay's range of 0 to 15, or NumericUpDown throws on
				// assignment.
				numDelay.Value = mSettings.Delay;
				chkMCPOverride.Checked = mSettings.MCPOverride;
				chkDepTypeC.Checked = mSettings.DependencyTypeC;
				
				// Each radio compares against its own enum value, so a Trigger matching none of
				// the five leaves all of them unchecked.
				radByPanel.Checked = mSettings.Trigger == (int)FireOutputStage.TRIGGER.Panels;
				radByAddress.Checked = mSettings.Trigger == (int)FireOutputStage.TRIGGER.Devices;
				radByZone.Checked = mSettings.Trigger == (int)FireOutputStage.TRIGGER.Zones;
				radGlobal.Checked = mSettings.Trigger == (int)FireOutputStage.TRIGGER.Global;
				radAnyZoneGroup.Checked = mSettings.Trigger == (int)FireOutputStage.TRIGGER.AnyZoneGroup2Devices;

				xAssessDelayLabel();
			}
			finally
			{
				mIgnore = false;
			}
		}
		#endregion

		#region Assess type
		private void xAssessDelayLabel()
		{
			// Delays up to 10 show the plain text. For example, 12 shows the text combined with
			// NotEN542 through the TextBracketText format.
			lblDelay.Text = numDelay.Value <= new decimal(10) ? mDelayText : String.Format(Resources.TextBracketText, mDelayText, Resources.NotEN542);
		}
		#endregion

		//Prior to reauthoring this all, it seemed that each of the
		//options in Trigger would change, then also
		//clear the allocated list once the other part of the box had been
		//processed on one of the remaining controls.  I guessed that the
		//same was the case for here, so ported it all over
		#region Change Handlers
		private void trigger_Changed(Object sender, EventArgs e)
		{
			// Wired to the trigger radios and the dependency check box. It empties the list and
			// drops automatic zone groups before the common handler runs.
			if (mIgnore || mSettings == null || mDevice == null)
				return;

			mSettings.Allocated.Clear();

			//if the ZoneGroups mode is changed, resort to manual mode,
			//so the user doesn't wonder why the chosen ZoneGroups aren't mapping to zones with devices in them anymore.
			mSettings.IsUsingAutomaticZoneGroups = false;
			mSettings.AreAutomaticZoneGroupsUnpacked = false;
			setting_Changed(sender, e);
		}
		#endregion

		#region Setting Change Handlers
		private void setting_Changed(Object sender, EventArgs e)
		{
			if (mIgnore || mSettings == null || mDevice == null)
				return;

			// The rules apply in order: double knock with by-panel moves to global, double knock
			// clears dependency type C, and type C forces by-zone. These assignments raise their
			// own change events, so the handlers re-enter before this call writes the stage.
			if (chkDoubleKnock.Checked && radByPanel.Checked == true)
				radGlobal.Checked = true;

			if (chkDepTypeC.Checked && chkDoubleKnock.Checked)
				chkDepTypeC.Checked = false;

			if (chkDepTypeC.Checked && !radByZone.Checked)
				radByZone.Checked = true;

			mSettings.Continuous = radContinuous.Checked;
			mSettings.DoubleKnock = chkDoubleKnock.Checked;
			mSettings.Delay = (int)numDelay.Value;
			mSettings.MCPOverride = chkMCPOverride.Checked;
			mSettings.DependencyTypeC = chkDepTypeC.Checked;
			// Only a checked radio writes Trigger; with none checked the old value stays.
			if (radByPanel.Checked)
				mSettings.Trigger = (int)FireOutputStage.TRIGGER.Panels;
			if (radByAddress.Checked)
				mSettings.Trigger = (int)FireOutputStage.TRIGGER.Devices;
			if (radByZone.Checked)
				mSettings.Trigger = (int)FireOutputStage.TRIGGER.Zones;
			if (radGlobal.Checked)
				mSettings.Trigger = (int)FireOutputStage.TRIGGER.Global;
			if (radAnyZoneGroup.Checked)
				mSettings.Trigger = (int)FireOutputStage.TRIGGER.AnyZoneGroup2Devices;

			// A flip in the button's enablement means global mode was entered or left. The old
			// allocations no longer fit, so they are cleared.
			Boolean last = btAllocationList.Enabled;

			xDoDisables();
			xAssessDelayLabel();

			if (last != btAllocationList.Enabled)
			{
				mSettings.Allocated.Clear();
				mSettings.IsUsingAutomaticZoneGroups = false;
				mSettings.AreAutomaticZoneGroupsUnpacked = false;
			}


			if (OnSettingChange != null)
				OnSettingChange.Invoke(sender, e);
		}
		#endregion

		#region View Allocation List
		private void btAllocationList_Click(object sender, EventArgs e)
		{
			if (!mIsForFanController && (radByZone.Checked || radAnyZoneGroup.Checked))
			{
				using (var dlg = new DlgZoneAllocationFlex(mSiteSettings, mPanelSettings, mPanel, mSettings, Int32.MaxValue, Int32.MaxValue,1, 250, mSettings.Allocated))
				{
					if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel)
						return;

					mSettings.Allocated.Clear();
					mSettings.Allocated.AddRange(dlg.RawAllocated);
					// The dialog's automatic zone group choice becomes both the current mode and
					// the last mode the user picked.
					mSettings.HasUserChosenAutoZGMode = true;
					mSettings.LastChosenZGWasAutoZGMode = dlg.EnableAutoZGs;
					mSettings.IsUsingAutomaticZoneGroups = dlg.EnableAutoZGs;
					mSettings.AreAutomaticZoneGroupsUnpacked = dlg.EnableAutoZGs;
				}
			}
			else
			{
				using (var dlg = new DlgAllocationList())
				{
					// The zone case below is reached only for fan controllers, so FillByZoneGroups
					// always gets false as its last argument. In global mode no dialog is shown.
					if (radByAddress.Checked)
					{
						// A fan controller picks from every address on the site; other devices
						// pick only from this loop's devices.
						var asModel = mDevice as Lorletor.Devices.Fire.FanController;

						if (asModel != null)
							dlg.FillByAllAddress(Int32.MaxValue, mSiteSettings, mSettings.Allocated);
						else
							dlg.FillByAddress(Int32.MaxValue, mLoopSettings.EnumerateDevices(true), mSettings.Allocated, false);
					}
					else if (radByPanel.Checked)
						dlg.FillByPanel(Int32.MaxValue, mSiteSettings.EnumerateFirePanels(true).ToArray(), mSettings.Allocated);
					else if (radByZone.Checked || radAnyZoneGroup.Checked)
						dlg.FillByZoneGroups(Int32.MaxValue, 1, 250, mSettings.Allocated, !mIsForFanController);
					else
						return;

					if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel)
						return;

					mSettings.Allocated.Clear();
					mSettings.Allocated.AddRange(dlg.Allocated);
					mSettings.IsUsingAutomaticZoneGroups = false;
					mSettings.AreAutomaticZoneGroupsUnpacked = false;
				}
			}
		}
		#endregion
		#endregion
	}
}
