/*
 * Runs an LED-on test from a modal dialog: the user picks either global mode or one address, and
 * the start/stop control asks for a HybridTask.LEDOn built from that choice through its GetTask
 * callback. The start/stop control reports its busy state, and the dialog uses it to enable or
 * disable its other controls and to refuse closing while a task runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using static Lorletor.SI.Config.SISettings;
using Lorletor.Utils;

namespace Lorletor.SI.Hybrid
	{
	public class DlgTestLED : System.Windows.Forms.Form
		{
		HybridSettings mSettings;
		HybridCom mCom;
		HybridTask.LEDOn.MODE mMode;

		IContainer components;
		UCGlobalOrAddress ucGlobalOrAddress;
		UCStartStop ucStartStop;

		public DlgTestLED(DlgMain main, HybridSettings settings, HybridCom com, HybridTask.LEDOn.MODE mode, int addressIndex)
			{
			mSettings = settings;
			mCom = com;
			mMode = mode;
			InitializeComponent();
			DlgMain.sApplyStyle(main, this);
			// Settings goes to the picker first; the constructor's mode then selects global or
			// address, and addressIndex is used only in address mode.
			ucGlobalOrAddress.Settings = settings;
			if (mMode == HybridTask.LEDOn.MODE.Global)
				{
				ucGlobalOrAddress.IsGlobal = true;
				}
			else
				{
				ucGlobalOrAddress.IsAddress = true;
				ucGlobalOrAddress.AddressIndex = addressIndex;
				}

			ucStartStop.OnCancel += new UCStartStop.Action(xCancelClick);
			ucStartStop.GetTask += new UCStartStop.Get(xCreateTask);
			ucStartStop.OnUpdateDisables += new UCStartStop.Action(xDoDisables);

			// Called once here so the enabled state matches the idle control before any start.
			xDoDisables();
			}
		//=============================================================
		//=============================================================
		void xDoDisables()
			{
			ucGlobalOrAddress.Enabled = !ucStartStop.IsBusy;
			Lorletor.Utils.Windows.EnableCross(this, !ucStartStop.IsBusy);
			}



		//=============================================================
		//=============================================================
		object xCreateTask()
			{
			if (ucGlobalOrAddress.IsAddress)
				{
				// The picker's current choice, not the constructor's mode, decides the task, and
				// the index is narrowed to byte.
				return new HybridTask.LEDOn(mCom, mSettings, HybridTask.LEDOn.MODE.Address, (byte)ucGlobalOrAddress.AddressIndex);
				}
			else
				{
				// Global mode passes 0 as the address.
				return new HybridTask.LEDOn(mCom, mSettings, HybridTask.LEDOn.MODE.Global, 0);
				}
			}

		//=============================================================
		//=============================================================
		void xCancelClick()
			{
			// Setting DialogResult closes a modally shown form, and the caller receives OK.
			DialogResult = DialogResult.OK;
			}

		//=============================================================
		//=============================================================
		private void DlgTestLED_FormClosing(object sender, FormClosingEventArgs e)
			{
			// Blocks every close request, including the title-bar button, while a task runs.
			if (ucStartStop.IsBusy)  e.Cancel = true;
			}






		//=============================================================
		//=============================================================
		protected override void Dispose(bool disposing)
			{
			if (disposing && (components != null))
				{
				components.Dispose();
				}
			base.Dispose(disposing);
			}

		//=============================================================
		//=============================================================
		private void InitializeComponent()
			{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgTestLED));
			this.ucStartStop = new Lorletor.SI.Hybrid.UCStartStop();
			this.ucGlobalOrAddress = new Lorletor.SI.Hybrid.UCGlobalOrAddress();
			this.SuspendLayout();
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
			// DlgTestLED
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ucStartStop);
			this.Controls.Add(this.ucGlobalOrAddress);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgTestLED";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgTestLED_FormClosing);
			this.ResumeLayout(false);

			}
		}
	}
