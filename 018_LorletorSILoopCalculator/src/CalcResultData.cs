/*
 * Flattens computed panel and loop results into plain classes with public fields, so the report
 * layer can read them as ReportData. BuildData copies site details when a site is given. It then
 * turns each PanelResult into one PanelData: it fills the general block, copies conventional
 * sounders and aux boards into SubDevice lists, and walks the panel's loops twice, once for loop
 * statistics and once for loop device tables. Colours are stored as HTML strings and device
 * results as ready-formatted text, so the report needs none of the calculation types. Panels only
 * grows, so a second BuildData call appends after the first call's panels.
 */
using System;
using System.Collections.Generic;
using Lorletor.SI.Config;
using Lorletor.Panels.Common;
using Lorletor.Utils.Gfx;

namespace Lorletor.SI.LoopCalculator
{
	/// <summary>
	/// Report payload: Site holds one set of site details, and Panels gets one entry per
	/// PanelResult passed to BuildData.
	/// </summary>
	public class CalcResultData : Lorletor.Reporting.ReportData
	{
		public class SiteData
		{
			public string Name;

			public string Address1;
			public string Address2;
			public string Address3;

			public string PostCode;
			public string Country;

			public string Text;

			public string Telephone;
			public string Fax;
			public string Email;

			public string CommentsReport;
		}

		/// <summary>
		/// The lists start empty rather than null, so the builder methods can add to them directly.
		/// Loops and LoopDevices are filled from the same res.Loops in the same order, so index i
		/// in both refers to the same loop.
		/// </summary>
		public class PanelData
		{
			public PanelGeneral General  = new PanelGeneral();
			public List<SubDevice> ConventionalSounders  = new List<SubDevice>();
			public List<SubDevice> AuxBoards  = new List<SubDevice>();
			public List<LoopStats> Loops  = new List<LoopStats>();
			public List<LoopDevicesData> LoopDevices = new List<LoopDevicesData>();
		}

		public class PanelGeneral
		{
			public string Name;
			public int Address;
			public string TypeName;
			public string ProductIDAndName;
			public string Title;
			public string BatteryStandbyTime;
			public string BatteryAlarmTime;
			public decimal BatteryPower;
			public decimal BatteryMax;
			public decimal BatteryCapacity;
			public decimal ConvSounderCurrent;
			public decimal PanelCurrentIdle;
			public decimal AuxCurrentIdle;
			public decimal LoopsCurrentIdle;
			public decimal TotalCurrentIdle;
			public decimal PanelCurrentAlarm;
			public decimal AuxCurrentAlarm;
			public decimal LoopsCurrentAlarm;
			public decimal TotalCurrentAlarm;
			public string State;
			public string StateColourHTML;
		}

		public class SubDevice
		{
			public string ProductDescription;
			public int Amount;
		}

		/// <summary>
		/// Enabled is true only when the loop has at least one device. Each percent group carries a
		/// title, its text and a colour as an HTML string.
		/// </summary>
		public class LoopStats
		{
			public bool Enabled;
			public string Title;
			public int DeviceCount;
			public int SounderDeviceCount;
			public int IODeviceCount;
			public int ZMUDeviceCount;
			public int LEDsIlluminated;
			public int CableLength;
			public string CableType;
			public decimal VoltageDropNormal;
			public decimal VoltageDropAlarm;
			public decimal VoltageDropMax;
			public decimal CurrentNormal;
			public decimal CurrentAlarm;

			public string IdlePercentTitle;
			public string IdlePercent;
			public string IdlePercentColourHTML;

			public string AlarmPercentTitle;
			public string AlarmPercent;
			public string AlarmPercentColourHTML;

			public string DevicesPercentTitle;
			public string DevicesPercent;
			public string DevicesPercentColourHTML;

			public string State;
			public string StateColourHTML;
		}

		/// <summary>
		/// When the loop has devices, Devices starts with an extra row that holds the cable length
		/// to the first device. After that comes one row per configured device.
		/// </summary>
		public class LoopDevicesData
		{
			public bool Enabled;
			public string Title;
			public List<DeviceData> Devices  = new List<DeviceData>();
		}

		/// <summary>
		/// ResultsIdle and ResultsAlarm hold "voltage drop / current" text, or an empty string when
		/// the device has no results.
		/// </summary>
		public class DeviceData
		{
			public int Address;
			public string TypeDesc;
			public string ProductDescription;
			public int LengthToNext;
			public string ResultsIdle;
			public string ResultsAlarm;
		}

		public SiteData Site = new SiteData();
		public List<PanelData> Panels = new List<PanelData>();

		public class PanelResult
		{
			public int Address;
			public string Name;
			public string PanelIDAndName;

			public Panel PanelBase;
			public PnlPanelStats Panel;
			public PnlLoopStats[] Loops;
		}

		public void BuildData(IEnumerable<PanelResult> panels)
		{
			// Passing null for the site leaves Site with its default, unset fields.
			BuildData(null,panels);
		}

		public void BuildData(SISettings.FireSite site,IEnumerable<PanelResult> panels)
		{
			// Site is optional. When it is null, the existing Site object is left as it is.
			if(site != null)
				xAddSiteData(site);

			foreach(PanelResult res in panels)
			{
				PanelData p = new PanelData();

				xAddData(
					p.General,
					res.PanelBase,
					res.Address,
					res.PanelIDAndName,
					res.Name,
					res.Panel);

				xAddData(p.ConventionalSounders,res.Panel.PanelSettings.ConvSounders);
				xAddData(p.AuxBoards,res.Panel.PanelSettings.AuxBoards);

				// The two separate passes add one entry per loop to each list, so loop statistics
				// and loop device tables stay in matching order.
				foreach(PnlLoopStats ps in res.Loops)
					xAddDataStats(p.Loops,res,ps);
				foreach(PnlLoopStats ps in res.Loops)
					xAddDataDevices(p.LoopDevices,ps);

				Panels.Add(p);
			}
		}

		//--

		protected void xAddSiteData(SISettings.FireSite site)
		{
			Site.Address1 = site.Address1;
			Site.Address2 = site.Address2;
			Site.Address3 = site.Address3;
			Site.CommentsReport = site.CommentsReport;
			Site.Email = site.Email;
			Site.Fax = site.Fax;
			Site.Name = site.Name;
			Site.PostCode = site.PostCode;
			Site.Country = site.Country;
			Site.Telephone = site.Telephone;

			// Text repeats the site name; it is not a separate source field.
			Site.Text = site.Name;
		}
		
		/// <summary>
		/// The type name comes from pType.PanelBase, while every figure and the state come from the
		/// computed PnlPanelStats.
		/// </summary>
		protected void xAddData(
			PanelGeneral general,
			Panel pType,
			int address,
			string panelIDAndName,
			string panelName,
			PnlPanelStats panel)
		{
			general.Name = panelName;
			general.Address = address;
			general.TypeName = pType.PanelBase.TypeName;
			general.ProductIDAndName = panelIDAndName;

			general.Title = panel.Title;

			// Hours and minutes are turned into text through format strings from the project
			// resources, not the default number formatting.
			general.BatteryStandbyTime = String.Format(Properties.Resources.Hours,panel.BatteryStandbyTimeHours);
			general.BatteryAlarmTime = String.Format(Properties.Resources.Minutes,panel.BatteryAlarmTimeMins);

			general.BatteryPower = panel.BatteryPower;
			general.BatteryMax = panel.BatteryMax;
			// Battery capacity is read from the panel's settings, not from the computed stats like
			// the battery fields around it.
			general.BatteryCapacity = panel.PanelSettings.BatteryCapacity;

			general.ConvSounderCurrent = panel.ConvSounderCurrent;

			general.PanelCurrentIdle = panel.CurrentPanelIdle;
			general.AuxCurrentIdle = panel.CurrentAuxBoardIdle;
			general.LoopsCurrentIdle = panel.CurrentLoopsIdle;
			general.TotalCurrentIdle = panel.CurrentTotalIdle;

			general.PanelCurrentAlarm = panel.CurrentPanelAlarm;
			general.AuxCurrentAlarm = panel.CurrentAuxBoardAlarm;
			general.LoopsCurrentAlarm = panel.CurrentLoopsAlarm;
			general.TotalCurrentAlarm = panel.CurrentTotalAlarm;

			general.State = panel.Message;
			general.StateColourHTML = panel.StateColor.ToHTMLString();
		}

		/// <summary>
		/// Adds one SubDevice per source entry, with Count copied as Amount. Duplicate products are
		/// not merged.
		/// </summary>
		protected void xAddData(List<SubDevice> devices,List<Device> panelSubDevices)
		{
			foreach(Device d in panelSubDevices)
			{
				SubDevice sd = new SubDevice();
				sd.ProductDescription = d.ProductDesc;
				sd.Amount = d.Count;
				devices.Add(sd);
			}
		}

		protected void xAddDataStats(List<LoopStats> stats,PanelResult panel,PnlLoopStats loop)
		{
			LoopStats ls = new LoopStats();
			// A loop with DeviceCount 0 gets Enabled false but still gets a row, so the count of
			// rows matches res.Loops.
			ls.Enabled = loop.DeviceCount > 0;
			ls.Title = loop.Title;
			ls.DeviceCount = loop.DeviceCount;
			ls.SounderDeviceCount = loop.SounderDeviceCount;
			ls.IODeviceCount = loop.IODeviceCount;
			ls.ZMUDeviceCount = loop.ZMUDeviceCount;
			ls.LEDsIlluminated = loop.LoopSettings.LEDsIlluminated;
			ls.CableLength = loop.CableLength;
			ls.CableType = loop.LoopSettings.CableType.FullDescription;
			ls.VoltageDropNormal = loop.VoltageDropNormal;
			ls.VoltageDropAlarm = loop.VoltageDropAlarm;
			ls.VoltageDropMax = loop.VoltageDropMax;
			ls.CurrentNormal = loop.CurrentNormal;
			ls.CurrentAlarm = loop.CurrentAlarm;
			
			ls.State = loop.Message;
			ls.StateColourHTML = loop.StateColor.ToHTMLString();

			ls.IdlePercentTitle = loop.IdlePercentTitle;
			ls.IdlePercent = loop.IdlePercentText;
			ls.IdlePercentColourHTML = loop.IdlePercentColor.ToHTMLString();
			ls.AlarmPercentTitle = loop.AlarmPercentTitle;
			ls.AlarmPercent = loop.AlarmPercentText;
			ls.AlarmPercentColourHTML = loop.AlarmPercentColor.ToHTMLString();
			ls.DevicesPercentTitle = loop.DevicesPercentTitle;
			ls.DevicesPercent = loop.DevicesPercentText;
			ls.DevicesPercentColourHTML = loop.DevicesPercentColor.ToHTMLString();

			stats.Add(ls);


		}
		
		protected void xAddDataDevices(List<LoopDevicesData> devices,PnlLoopStats loop)
		{
			LoopDevicesData ld = new LoopDevicesData();
			ld.Enabled = loop.DeviceCount > 0;
			// The title uses the loop number from the loop settings, not the loop's position in
			// the list.
			ld.Title = string.Format(Properties.Resources.LoopNumberDevices,loop.LoopSettings.Number);
			
			// Adds the extra first row: address 0, LengthToNext set to the cable length up to the
			// first device, and null Results so both result texts are empty. A loop without
			// devices gets no rows at all.
			if(loop.LoopSettings.Devices.Count > 0)
			{
				Device inter = new Device();
				inter.Address = 0;
				inter.LengthToNext = loop.LoopSettings.LengthToFirst;
				inter.TypeDesc = Properties.Resources.ToFirstDevice;
				inter.ProductDesc = String.Empty;
				inter.Results = null;
				xAddData(ld.Devices,inter);
			}

			foreach(Device d in loop.LoopSettings.Devices)
				xAddData(ld.Devices,d);

			devices.Add(ld);
		}

		/// <summary>
		/// Copies one device into a report row and formats its results as "voltage drop / current"
		/// text.
		/// </summary>
		protected void xAddData(List<DeviceData> devices,Device device)
		{
			DeviceData dev = new DeviceData();
			dev.Address = device.Address;
			dev.TypeDesc = device.TypeDesc;
			dev.ProductDescription = device.ProductDesc;
			dev.LengthToNext = device.LengthToNext;

			if(device.Results == null)
			{
				dev.ResultsIdle = String.Empty;
				dev.ResultsAlarm = String.Empty;
			}
			else
			{
				// A negative spur voltage drop means the loop voltage drop is used instead.
				// Example: spur -1, loop drop 1.23456, current 0.012345 gives "1.23 / 0.0123".
				// Math.Round on decimals rounds halves to even.
				dev.ResultsIdle = String.Format("{0} / {1}",
					Math.Round(
						(device.Results.SpurVoltageDropIdle < 0m)
							? device.Results.VoltageDropIdle
							: device.Results.SpurVoltageDropIdle,
							2),
					Math.Round(device.Results.CurrentIdle,4));

				// The alarm text follows the same rule, using the alarm spur drop, alarm loop drop
				// and alarm current.
				dev.ResultsAlarm = String.Format("{0} / {1}",
					Math.Round(
						(device.Results.SpurVoltageDropAlarm < 0m)
							? device.Results.VoltageDropAlarm
							: device.Results.SpurVoltageDropAlarm,
							2),
					Math.Round(device.Results.CurrentAlarm,4));
			}
			devices.Add(dev);
		}
	}
}
