/*
 * Displays one UCDevice control per device entry in the shared hybrid settings and tracks which
 * one is selected. UpdateDevicesFullRefresh rebuilds the controls from Settings.Devices.
 * UpdateDevices re-links booster children and refreshes every control. DisplayAppropriateDevices
 * rebuilds the flow panel only when the set of controls that need showing has changed. Selection
 * events from the controls and clicks on the empty panel funnel through a guard flag, so at most
 * one device stays selected, and each change is reported as a DeviceState or null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


using Lorletor.SI.Config;

namespace Lorletor.SI.Hybrid
{
    public partial class PanelDevices : UserControl
    {
        /// <summary>
        /// Receives the selected device's settings, or null when nothing is selected.
        /// </summary>
        public delegate void SelectionChanged(SISettings.DeviceState device);
        public event SelectionChanged OnSelectionChanged;

        /// <summary>
        /// Holds one control per entry of Settings.Devices, in the same order, so a device's
        /// position here matches its position in the settings list.
        /// </summary>
        public List<UCDevice> mDevices = new List<UCDevice>();
        /// <summary>
        /// Runs parallel to mDevices: entry i records whether control i is currently in the flow
        /// panel. Both lists grow together in UpdateDevicesFullRefresh, which keeps their lengths
        /// equal.
        /// </summary>
        public List<bool> mDevicesDisplayed = new List<bool>();

        public ContextMenuStrip DevicePopupMenu;

        /// <summary>
        /// Also used as the lock object, so other code touching the same settings must lock this
        /// instance too. While it is null, the update methods return without doing anything.
        /// </summary>
        public SISettings.HybridSettings Settings;

        public SISettings.DeviceState SelectedDevice
        {
            get
            {
                if (mSelectedDevice == null)
                    return null;
                return mSelectedDevice.Settings;
            }
        }

        /// <summary>
        /// Set while this class unselects controls itself, so selection callbacks raised during
        /// that loop are ignored.
        /// </summary>
        private bool mIgnoreSelections = false;
        private UCDevice mSelectedDevice = null;

    #region Methods

        public PanelDevices()
        {
            this.InitializeComponent();
        }

        public void PerformFlashIfReq(int index)
        {
            foreach (UCDevice d in mDevices)
            {
                d.PerformFlashIfReq(index);
            }
        }

        /// <summary>
        /// Booster links are cleared first, then rebuilt, so a device that has moved off a booster
        /// is not left under its old parent.
        /// </summary>
        public void UpdateDevices()
        {
            if (this.Settings == null)
                return;
            lock (this.Settings)
            {
                foreach (UCDevice d in this.mDevices)
                {
                    d.ResetBoosterChildren();
                }

                foreach (UCDevice d in this.mDevices)
                {
                    if (d.Settings.IsOnBooster)
                    {
                        // Source is 1-based: a Source of 3 gives index 2, the third control. A
                        // value past the end of the list is skipped.
                        int index = d.Settings.Source - 1;
                        if (index < this.mDevices.Count)
                        {
                            this.mDevices[index].AddBoosterChild(d);
                        }
                    }
                }

                foreach (UCDevice d in this.mDevices)
                {
                    d.UpdateDevice();
                }
            }
            this.DisplayAppropriateDevices();
        }

        /// <summary>
        /// Compares each control's NeedsDisplaying with the recorded flag and clears and refills
        /// the panel only on a mismatch, which avoids flicker on routine updates.
        /// </summary>
        public void DisplayAppropriateDevices()
        {
            bool need = false;
            for (int i = 0; i < this.mDevices.Count; i++)
            {
                if (this.mDevices[i].NeedsDisplaying != this.mDevicesDisplayed[i])
                {
                    need = true;
                    break;
                }
            }
            if (need)
            {
                this.flpMain.Controls.Clear();
                for (int i = 0; i < this.mDevices.Count; i++)
                {
                    this.mDevicesDisplayed[i] = this.mDevices[i].NeedsDisplaying;
                    if (this.mDevicesDisplayed[i])
                        this.flpMain.Controls.Add(this.mDevices[i]);
                    else if (this.mDevices[i].Selected)
                        this.mDevices[i].SetUnselected();
                }
            }
        }

        /// <summary>
        /// Discards all controls and creates new ones, each wired to the shared popup menu and to
        /// xSelectionChanged. Every control starts as not displayed, so the display pass that
        /// follows adds each control that needs showing.
        /// </summary>
        public void UpdateDevicesFullRefresh()
        {
            if (this.Settings == null)
                return;
            this.flpMain.Controls.Clear();
            this.mDevices.Clear();
            this.mDevicesDisplayed.Clear();

            lock (this.Settings)
            {
                foreach (SISettings.DeviceState ds in this.Settings.Devices)
                {
                    UCDevice d = new UCDevice();
                    d.OnSelectionChanged += xSelectionChanged;
                    d.Settings = ds;
                    d.ContextMenuStrip = this.DevicePopupMenu;
                    this.mDevices.Add(d);
                    this.mDevicesDisplayed.Add(false);
                }
            }
            this.UpdateDevices();
            this.DisplayAppropriateDevices();
        }

        void xSelectionChanged(UCDevice sender, bool selected)
        {
            if (mIgnoreSelections)
                return;
            if (selected)
            {
                // The selection is recorded before the others are unselected. If SetUnselected
                // raises this handler, the guard makes it return at once, so mSelectedDevice is
                // not cleared again. The finally block resets the guard even if a control throws.
                mSelectedDevice = sender;
                try
                {
                    mIgnoreSelections = true;
                    foreach (UCDevice d in mDevices)
                    {
                        if (mSelectedDevice != d)
                            d.SetUnselected();
                    }
                }
                finally
                {
                    mIgnoreSelections = false;
                }
            }
            else
                this.mSelectedDevice = null;
            if (OnSelectionChanged != null)
                OnSelectionChanged(selected ? sender.Settings : null);
        }
        
	#endregion

        /// <summary>
        /// Settings must be assigned before the control loads, or this first refresh does nothing.
        /// </summary>
        private void PanelDevices_Load(object sender, EventArgs e)
        {
            UpdateDevicesFullRefresh();
        }

        /// <summary>
        /// Clicking the empty panel area clears every selection and reports null.
        /// </summary>
        private void flpMain_Click(object sender, EventArgs e)
        {
            try
            {
                mIgnoreSelections = true;
                foreach (UCDevice d in mDevices)
                {
                    d.SetUnselected();
                }
                mSelectedDevice = null;
            }
            finally
            {
                mIgnoreSelections = false;
            }
            if(OnSelectionChanged != null)
                OnSelectionChanged(null);
        }
    }
}
