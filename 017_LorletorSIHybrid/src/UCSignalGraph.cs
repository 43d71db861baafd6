/*
 * A WinForms user control that plots three RSSI lines (background, receive level and signal
 * strength) over time for one selected device, using either the hybrid's or the device's readings
 * from Data. The device combo is filled by LoadDevices from commissioned devices in Settings, and
 * the time-mode combo fills the start and end pickers. Every selection or picker change ends in
 * RefreshGraph, which rebuilds axes, notches and lines. The shared mPauseRefresh flag silences the
 * events raised while code sets several controls at once, so the graph is redrawn once afterwards.
 * A five-second timer slides the rolling windows, and dragging a range on the chart switches to
 * Custom mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lorletor.Charting;
using Lorletor.SI.Config;
using Lorletor.Utils;

namespace Lorletor.SI.Hybrid
	{
	public class UCSignalGraph : UserControl
		{
		public const float LINE_WIDTH = 2.0f;
		public static readonly Color COLOR_BG = Color.Red;
		public static readonly Color COLOR_RX = Color.Green;
		public static readonly Color COLOR_STR = Color.Blue;

		public bool PanelDataMode
			{
			get { return mPanelData; }
			set
				{
				// Redraws only when the value actually changes, so assigning the current mode
				// costs nothing.
				bool sameAsBefore = mPanelData == value;
				mPanelData = value;

				if(sameAsBefore == false)
					RefreshGraph();
				}
			}


		/// <summary>
		/// Assigning data does not redraw; the caller must call RefreshGraph afterwards.
		/// </summary>
		public RSSIOverTime Data
			{
			get { return mData; }
			set { mData = value; }
			}

		public SISettings.HybridSettings Settings
			{
			get { return mSettings; }
			set { mSettings = value; }
			}

		/// <summary>
		/// Each concrete subclass becomes one entry in the time-mode combo. Start and End give the
		/// window bounds, and ToString gives the entry's text.
		/// </summary>
		private abstract class TimeMode
			{
			public abstract DateTime Start { get; }
			public abstract DateTime End { get; }

			/// <summary>
			/// Marks the rolling windows that the timer re-evaluates against the current time.
			/// </summary>
			public abstract class LastTime : TimeMode
				{
				}

			public class ShowAll : TimeMode
				{
				public override DateTime Start
					{
					get { return mStart; }
					}

				public override DateTime End
					{
					get { return mEnd;}
					}

				public override string ToString()
					{
					return Properties.Resources.ShowAll;
					}

				/// <summary>
				/// Takes the window from the extent of the stored samples for that address.
				/// </summary>
				public void LocateStartEnd(RSSIOverTime data, int addressIndex)
					{
					data.GetStartEnd(addressIndex, out mStart, out mEnd);
					}

				/// <summary>
				/// Falls back to the chart's extreme times when there is no data or no device.
				/// </summary>
				public void Reset()
					{
					mStart = Chart.LOWEST_TIME;
					mEnd = Chart.HIGHEST_TIME;
					}

				private DateTime mStart = Chart.LOWEST_TIME;
				private DateTime mEnd = Chart.HIGHEST_TIME;
				}

			/// <summary>
			/// The 300-second window is shifted 30 s past now so the newest samples are not on the
			/// right edge; at 12:00:00 it runs from 11:55:30 to 12:00:30.
			/// </summary>
			public class Last5Mins : LastTime
				{
				public override DateTime Start
					{
					get { return DateTime.Now.AddSeconds(-(270)); }
					}

				public override DateTime End
					{
					get { return DateTime.Now.AddSeconds(30); }
					}

				public override string ToString()
					{
					return Properties.Resources.Last5Mins;
					}
				}

			/// <summary>
			/// 29 minutes back plus 1 ahead gives the 30-minute width.
			/// </summary>
			public class Last30Mins : LastTime
				{
				public override DateTime Start
					{
					get { return DateTime.Now.AddMinutes(-(29)); }
					}

				public override DateTime End
					{
					get { return DateTime.Now.AddMinutes(1); }
					}

				public override string ToString()
					{
					return Properties.Resources.Last30Mins;
					}
				}

			/// <summary>
			/// 59 minutes back plus 1 ahead gives 60.
			/// </summary>
			public class Last60Mins : LastTime
				{
				public override DateTime Start
					{
					get { return DateTime.Now.AddMinutes(-(59)); }
					}

				public override DateTime End
					{
					get { return DateTime.Now.AddMinutes(1); }
					}

				public override string ToString()
					{
					return Properties.Resources.Last60Mins;
					}
				}
			/// <summary>
			/// 23 hours back plus 1 ahead gives 24.
			/// </summary>
			public class Last24Hours : LastTime
				{
				public override DateTime Start
					{
					get { return DateTime.Now.AddHours(-(23)); }
					}

				public override DateTime End
					{
					get { return DateTime.Now.AddHours(1); }
					}

				public override string ToString()
					{
					return Properties.Resources.Last24Hours;
					}
				}
			/// <summary>
			/// 167 hours back plus 1 ahead gives 168 hours, which is 7 days.
			/// </summary>
			public class Last7Days : LastTime
				{
				public override DateTime Start
					{
					get { return DateTime.Now.AddHours(-(167)); }
					}

				public override DateTime End
					{
					get { return DateTime.Now.AddHours(1); }
					}

				public override string ToString()
					{
					return Properties.Resources.Last7Days;
					}
				}

			public class Custom : TimeMode
				{
				public override DateTime Start
					{
					get { return DateTime.Now; }
					}

				public override DateTime End
					{
					get { return DateTime.Now; }
					}

				public override string ToString()
					{
					return Properties.Resources.Custom;
					}
				}


			}

		/// <summary>
		/// Kept so that a range dragged on the chart can select the Custom entry; it is assigned in
		/// the constructor.
		/// </summary>
		readonly private TimeMode mCustom;

		/// <summary>
		/// While true, RefreshGraph returns at once; set around batches of control updates.
		/// </summary>
		bool mPauseRefresh = false;

		/// <summary>
		/// Keyed by address index and rebuilt by LoadDevices; SelectAddressIndex looks entries up
		/// here.
		/// </summary>
		Dictionary<int, DeviceEntry> mLoadedDevices = new Dictionary<int,DeviceEntry>();

		bool mPanelData = true;

		public UCSignalGraph()
			{
			InitializeComponent();

			try
				{
				mPauseRefresh = true;

				// Builds one instance of each TimeMode implementor through its parameterless
				// constructor.
				foreach(Type t in Utils.Reflection.ImplementorsOf(new[] { typeof(TimeMode) }))
					{
					TimeMode tm = t.GetConstructor(Type.EmptyTypes).Invoke(null) as TimeMode;

					if(tm != null)
						cboTimeMode.Items.Add(tm);

					if(tm is TimeMode.Custom)
						mCustom = tm;
					}

				// Selecting the first entry fires the combo handler, which fills the pickers; its
				// refresh is skipped because the flag is still set.
				if(cboTimeMode.Items.Count > 0)
					cboTimeMode.SelectedIndex = 0;

				chart.VerticalName = Hybrid.Properties.Resources.RSSI;
				chart.HorizontalName = Hybrid.Properties.Resources.Time;

				// Five labels evenly spread over the 0 to 255 axis set in RefreshGraph.
				chart.SetVerticalNotches(new[] { "0", "64", "128", "192", "255" });

				chart.TimesSelected += xRangeSelected;
				}
			finally
				{
				mPauseRefresh = false;
				}
			}

		public void RefreshGraph()
			{
			if(mPauseRefresh)
				return;

			DeviceEntry de = cboDevice.SelectedItem as DeviceEntry;

			TimeMode.ShowAll shMode = cboTimeMode.SelectedItem as TimeMode.ShowAll;

			// Show-all copies the data extent into the pickers under the pause flag, so their
			// ValueChanged handlers do not re-enter this method.
			if(shMode != null)
				{
				if(mData != null && de != null)
					shMode.LocateStartEnd(mData, de.AddressIndex);
				else
					shMode.Reset();

				try
					{
					mPauseRefresh = true;

					dtpStart.Value = shMode.Start;
					dtpEnd.Value = shMode.End;
					}
				finally
					{
					mPauseRefresh = false;
					}
				}

			DateTime start = dtpStart.Value;
			DateTime end = dtpEnd.Value;

			// Swaps the bounds if the pickers are reversed, so the axis is never inverted.
			if(start > end)
				{
				DateTime temp = start;
				start = end;
				end = temp;
				}

			chart.SetAxisSize(start, end, 0f, 255f);

			// Within one year the labels show day, month and time; across years they show the year
			// instead of the time.
			string format = start.Year == end.Year ? "dd MMM HH:mm:ss" : "dd MMM yyyy";

			List<string> list = new List<string>();

			list.Add(start.ToString(format));

			TimeSpan amount = end - start;

			// Five labels at quarter steps: for 10:00 to 11:00, msInc is 900000 ms, giving 10:00,
			// 10:15, 10:30, 10:45 and 11:00.
			double msInc = amount.TotalMilliseconds / 4.0;

			for(int n = 1;n <= 3;n++)
				list.Add(start.AddMilliseconds(msInc * n).ToString(format));

			list.Add(end.ToString(format));

			chart.SetHorizontalNotches(list);

			// Lines are recreated on every refresh, so earlier points never accumulate.
			chart.ClearDataLines();

			int line1 = chart.AddDataLine(Hybrid.Properties.Resources.BackgroundLevel, COLOR_BG, 2f, Chart.LINETYPE.NORMAL);
			int line2 = chart.AddDataLine(Hybrid.Properties.Resources.ReceiveLevel, COLOR_RX, 2f, Chart.LINETYPE.NORMAL);
			int line3 = chart.AddDataLine(Hybrid.Properties.Resources.SignalStrength, COLOR_STR, 2f, Chart.LINETYPE.NORMAL);

			if(mData != null && de != null)
				{
				// Panel mode plots the hybrid-side fields, otherwise the device-side fields of the
				// same samples.
				if(mPanelData)
					{
					foreach(HybridTask.RetrSignalStrength.RESULT r in mData.GenerateSet(de.AddressIndex, start, end))
						{
						chart.AddValue(line1, new Chart.GraphPointTime(r.Time, r.RSSI.BgHybrid));
						chart.AddValue(line2, new Chart.GraphPointTime(r.Time, r.RSSI.RecvHybrid));
						chart.AddValue(line3, new Chart.GraphPointTime(r.Time, r.RSSI.StrengthHybrid));
						}
					}
				else
					{
					foreach(HybridTask.RetrSignalStrength.RESULT r in mData.GenerateSet(de.AddressIndex, start, end))
						{
						chart.AddValue(line1, new Chart.GraphPointTime(r.Time, r.RSSI.BgDevice));
						chart.AddValue(line2, new Chart.GraphPointTime(r.Time, r.RSSI.RecvDevice));
						chart.AddValue(line3, new Chart.GraphPointTime(r.Time, r.RSSI.StrengthDevice));
						}
					}
				}

			if(de != null)
				{
				chart.Title = de.AddressName;
				chart.Description = 
					string.Format(Hybrid.Properties.Resources.TextPair, 
						de.DeviceTypeName, 
						mPanelData ? Hybrid.Properties.Resources.AtHybrid : Hybrid.Properties.Resources.AtDevice);

				chart.TitleIcon = de.DeviceImage;
				}
			else
				{
				chart.Title = string.Empty;
				chart.Description = string.Empty;
				chart.TitleIcon = null;
				}

			chart.UpdateAndRedraw();
			}

		private SISettings.HybridSettings mSettings;

		/// <summary>
		/// A device-combo item; AddressName is one-based, so address index 0 is shown as address 1.
		/// </summary>
		private class DeviceEntry
			{
			public readonly string FullDescription;
			public readonly string AddressName;
			public readonly string DeviceTypeName;
			public readonly Image DeviceImage;
			public readonly byte AddressIndex;

			public DeviceEntry(byte addressIndex, string typeName, Image image)
				{
				AddressIndex = addressIndex;
				AddressName = string.Format(Hybrid.Properties.Resources.AddressNumber, addressIndex + 1);
				DeviceTypeName = typeName;

				FullDescription = string.Format(Hybrid.Properties.Resources.TextBracketsText, AddressName, DeviceTypeName);
				DeviceImage = image;
				}

			public override string ToString()
				{
				return FullDescription;
				}
			}

		/// <summary>
		/// Keeps the previous selection if that address is still commissioned; otherwise selects
		/// selectAddressIndex if it is loaded; otherwise selects the first item. Does nothing while
		/// Settings is null.
		/// </summary>
		public void LoadDevices(byte? selectAddressIndex)
			{
			if(mSettings == null)
				return;

			DeviceEntry originalSelection = cboDevice.SelectedItem as DeviceEntry;

			cboDevice.Items.Clear();
			mLoadedDevices.Clear();

			// Holds the settings object's monitor while reading Devices, so other code locking the
			// same object cannot run at the same time.
			lock(mSettings)
				{
				DeviceEntry okSelection = null;

				for(byte index = 0;index < mSettings.Devices.Count;index++)
					{
					SISettings.DeviceState state = mSettings.Devices[index];

					if(state.IsCommissioned)
						{
						Devices.Common.Device dev = xGetDevice(state.Type);

						DeviceEntry de = new DeviceEntry(index, dev.DeviceTypeName, dev.DeviceImageBoxed50);

						int addedIndex = cboDevice.Items.Add(de);
						mLoadedDevices[index] = de;

						// The earlier selection takes priority over the requested index.
						if(originalSelection != null && state.Index == originalSelection.AddressIndex)
							{
							cboDevice.SelectedIndex = addedIndex;
							}
						else if(selectAddressIndex.HasValue && de.AddressIndex == selectAddressIndex.Value)
							{
							okSelection = de;
							}
						}
					}

				if(cboDevice.SelectedItem == null)
					{
					if(okSelection != null)
						{
						cboDevice.SelectedItem = okSelection;
						}
					else if(cboDevice.Items.Count > 0)
						{
						cboDevice.SelectedIndex = 0;
						}
					}
				}
			}

		public Bitmap CreatePrintableCopy(int width, int height)
			{
			return chart.CreatePrintableCopy(width, height);
			}

		/// <summary>
		/// Unknown or uncommissioned indices are ignored. Changing the selection fires the combo
		/// handler, which redraws.
		/// </summary>
		public void SelectAddressIndex(int index)
			{
			DeviceEntry de;

			if(mLoadedDevices.TryGetValue(index, out de) == false)
				return;

			cboDevice.SelectedItem = de;
			}

		/// <summary>
		/// Caches one Device per type byte, so repeated loads reuse the same instance.
		/// </summary>
		Dictionary<byte, Devices.Common.Device> mDevices = new Dictionary<byte, Devices.Common.Device>();

		private Devices.Common.Device xGetDevice(byte type)
			{
			if(mDevices.ContainsKey(type))
				return mDevices[type];

			Devices.Common.Device dev = Devices.Common.Device.sCreate(typeof(Devices.Fire.FireDevice), type, Devices.Common.Device.FAILACTION.UNKNOWN);

			mDevices[type] = dev;

			return dev;
			}

		private void cboTimeMode_SelectedIndexChanged(object sender, EventArgs e)
			{
			TimeMode tm = cboTimeMode.SelectedItem as TimeMode;

			if(tm == null)
				return;

			// Custom leaves the picker values as they are and unlocks them for editing.
			if(tm is TimeMode.Custom)
				{
				dtpStart.Enabled = true;
				dtpEnd.Enabled = true;
				}
			else
				{
				dtpStart.Enabled = false;
				dtpEnd.Enabled = false;

				// Saves and restores the flag rather than clearing it, because this handler also
				// runs while the constructor is paused and clearing it would allow an early
				// refresh.
				bool origPauseRefresh = mPauseRefresh;

				try
					{
					mPauseRefresh = true;

					dtpStart.Value = tm.Start;
					dtpEnd.Value = tm.End;
					}
				finally
					{
					mPauseRefresh = origPauseRefresh;
					}
				}

			RefreshGraph();
			}

		private void cboDevice_SelectedIndexChanged(object sender, EventArgs e)
			{
			RefreshGraph();
			}
		
		/// <summary>
		/// Handles a range dragged on the chart: it switches to Custom and sets both pickers under
		/// the pause, then redraws once.
		/// </summary>
		private void xRangeSelected(DateTime start, DateTime end)
			{
			try
				{
				mPauseRefresh = true;

				cboTimeMode.SelectedItem = mCustom;
				dtpStart.Value = start;
				dtpEnd.Value = end;
				}
			finally
				{
				mPauseRefresh = false;
				}

			RefreshGraph();
			}

		private void dtpStart_ValueChanged(object sender, EventArgs e)
			{
			RefreshGraph();
			}

		private void dtpEnd_ValueChanged(object sender, EventArgs e)
			{
			RefreshGraph();
			}

		/// <summary>
		/// Reapplies rolling windows every five seconds so they follow the clock; show-all and
		/// custom windows are left unchanged.
		/// </summary>
		private void tmrPresent_Tick(object sender, EventArgs e)
			{
			if(cboTimeMode.SelectedItem is TimeMode.LastTime)
				cboTimeMode_SelectedIndexChanged(sender, e);
			}

		protected override void Dispose(bool disposing)
			{
			if(disposing && (components != null))
				{
				components.Dispose();
				}
			base.Dispose(disposing);
			}

		private void InitializeComponent()
			{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCSignalGraph));
			this.grpSelection = new System.Windows.Forms.GroupBox();
			this.lblInstructions = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cboDevice = new System.Windows.Forms.ComboBox();
			this.lblSelectTime = new System.Windows.Forms.Label();
			this.lblSelectDevice = new System.Windows.Forms.Label();
			this.cboTimeMode = new System.Windows.Forms.ComboBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.dtpStart = new System.Windows.Forms.DateTimePicker();
			this.lblStart = new System.Windows.Forms.Label();
			this.lblEnd = new System.Windows.Forms.Label();
			this.dtpEnd = new System.Windows.Forms.DateTimePicker();
			this.chart = new Lorletor.Charting.Chart();
			this.tmrPresent = new System.Windows.Forms.Timer(this.components);
			this.grpSelection.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpSelection
			// 
			resources.ApplyResources(this.grpSelection, "grpSelection");
			this.grpSelection.Controls.Add(this.lblInstructions);
			this.grpSelection.Controls.Add(this.tableLayoutPanel1);
			this.grpSelection.Name = "grpSelection";
			this.grpSelection.TabStop = false;
			// 
			// lblInstructions
			// 
			resources.ApplyResources(this.lblInstructions, "lblInstructions");
			this.lblInstructions.Name = "lblInstructions";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.cboDevice);
			this.panel1.Controls.Add(this.lblSelectTime);
			this.panel1.Controls.Add(this.lblSelectDevice);
			this.panel1.Controls.Add(this.cboTimeMode);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// cboDevice
			// 
			resources.ApplyResources(this.cboDevice, "cboDevice");
			this.cboDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDevice.FormattingEnabled = true;
			this.cboDevice.Name = "cboDevice";
			this.cboDevice.SelectedIndexChanged += new System.EventHandler(this.cboDevice_SelectedIndexChanged);
			// 
			// lblSelectTime
			// 
			resources.ApplyResources(this.lblSelectTime, "lblSelectTime");
			this.lblSelectTime.Name = "lblSelectTime";
			// 
			// lblSelectDevice
			// 
			resources.ApplyResources(this.lblSelectDevice, "lblSelectDevice");
			this.lblSelectDevice.Name = "lblSelectDevice";
			// 
			// cboTimeMode
			// 
			resources.ApplyResources(this.cboTimeMode, "cboTimeMode");
			this.cboTimeMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTimeMode.FormattingEnabled = true;
			this.cboTimeMode.Name = "cboTimeMode";
			this.cboTimeMode.SelectedIndexChanged += new System.EventHandler(this.cboTimeMode_SelectedIndexChanged);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.dtpStart);
			this.panel2.Controls.Add(this.lblStart);
			this.panel2.Controls.Add(this.lblEnd);
			this.panel2.Controls.Add(this.dtpEnd);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// dtpStart
			// 
			resources.ApplyResources(this.dtpStart, "dtpStart");
			this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpStart.Name = "dtpStart";
			this.dtpStart.Value = new System.DateTime(2011, 5, 9, 0, 0, 0, 0);
			this.dtpStart.ValueChanged += new System.EventHandler(this.dtpStart_ValueChanged);
			// 
			// lblStart
			// 
			resources.ApplyResources(this.lblStart, "lblStart");
			this.lblStart.Name = "lblStart";
			// 
			// lblEnd
			// 
			resources.ApplyResources(this.lblEnd, "lblEnd");
			this.lblEnd.Name = "lblEnd";
			// 
			// dtpEnd
			// 
			resources.ApplyResources(this.dtpEnd, "dtpEnd");
			this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpEnd.Name = "dtpEnd";
			this.dtpEnd.ValueChanged += new System.EventHandler(this.dtpEnd_ValueChanged);
			// 
			// chart
			// 
			resources.ApplyResources(this.chart, "chart");
			this.chart.BackColor = System.Drawing.Color.White;
			this.chart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.chart.Name = "chart";
			// 
			// tmrPresent
			// 
			this.tmrPresent.Enabled = true;
			this.tmrPresent.Interval = 5000;
			this.tmrPresent.Tick += new System.EventHandler(this.tmrPresent_Tick);
			// 
			// UCSignalGraph
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpSelection);
			this.Controls.Add(this.chart);
			this.Name = "UCSignalGraph";
			this.grpSelection.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);

			}

		private GroupBox grpSelection;
		private Label lblInstructions;
		private TableLayoutPanel tableLayoutPanel1;
		private Panel panel1;
		private ComboBox cboDevice;
		private Label lblSelectTime;
		private Label lblSelectDevice;
		private ComboBox cboTimeMode;
		private Panel panel2;
		private DateTimePicker dtpStart;
		private Label lblStart;
		private Label lblEnd;
		private DateTimePicker dtpEnd;
		private RSSIOverTime mData;
		private Chart chart;
		private Timer tmrPresent;
		private IContainer components;
		}
	}
