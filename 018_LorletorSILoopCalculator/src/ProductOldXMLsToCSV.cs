/*
 * Turns five old XML product catalogues into one CSV string. Each catalogue is loaded, and then
 * translated either with its own method or with a resource manager: the device resources for loop
 * and conventional products, and the panel resources for aux boards. The output starts with a
 * header of twelve quoted columns. Rows follow for panels, loop devices, conventional devices and
 * aux boards, in that order. Columns that do not apply to a product kind are written as empty
 * quoted fields, so every row keeps exactly twelve columns.
 */
using Lorletor.Devices.Common.XML;
using Lorletor.Devices.Fire;
using Lorletor.Panels.Common.XML;
using Lorletor.Panels.FireAll;
using Lorletor.Utils.XML;
using System;
using System.Linq;
using System.Resources;
using System.Text;


namespace Lorletor.SI.LoopCalculator
{
	public class ProductOldXMLsToCSV
	{
		public static string sGenCSV(
			string panelProdPath,
			string loopProdPath,
			string convProdPath,
			string auxBoardProdPath,
			string accessoryProdPath)
		{
			ResourceManager fireDevicesRM = FireDevice.sLoadResources();
			ResourceManager firePanelRM = FirePanel.sLoadResources();


			XMLPanelProductsOld panelProds = XMLPanelProductsOld.sLoad(panelProdPath);
			XMLLoopProductsOld loopProds = XMLLoopProductsOld.sLoad(loopProdPath);
			XMLConventionalProductsOld convProds = XMLConventionalProductsOld.sLoad(convProdPath);
			XMLAuxBoardProductsOld auxboardProds = XMLAuxBoardProductsOld.sLoad(auxBoardProdPath);
			XMLAccessoryProductsOld accessoryProds = XMLAccessoryProductsOld.sLoad(accessoryProdPath);

			// Translation runs before any row is written, so the names in the CSV are the
			// translated text.
			panelProds.PerformTranslations();
			loopProds.PerformTranslations(fireDevicesRM);
			convProds.PerformTranslations(fireDevicesRM);
			auxboardProds.PerformTranslations(firePanelRM);
			accessoryProds.PerformTranslations();

			var csv = new StringBuilder();

			sAppendEntry(csv, "TYPE"); csv.Append(",");
			sAppendEntry(csv, "ID"); csv.Append(",");
			sAppendEntry(csv, "Name"); csv.Append(",");
			sAppendEntry(csv, "DeviceTypes"); csv.Append(",");
			sAppendEntry(csv, "Loops"); csv.Append(",");
			sAppendEntry(csv, "BatteryAH"); csv.Append(",");
			sAppendEntry(csv, "CurrentLED"); csv.Append(",");
			sAppendEntry(csv, "CurrentIdle"); csv.Append(",");
			sAppendEntry(csv, "CurrentAlarm"); csv.Append(",");
			sAppendEntry(csv, "CurrentAlarmLow"); csv.Append(",");
			sAppendEntry(csv, "CurrentAlarmMed"); csv.Append(",");
			sAppendEntry(csv, "CurrentAlarmHigh"); csv.AppendLine();

			foreach (XMLPanelProductOld a in panelProds.Panels)
			{
				// The type tag is appended without going through sAppendEntry, so it is the only
				// field in a row that is not quoted.
				csv.Append("PANEL"); csv.Append(",");
				// The ID and the aliases are joined with ';', e.g. ID "A1" with aliases "B","C"
				// gives "A1;B;C".
				sAppendEntry(csv, String.Join(";", new[] { a.ID }.Concat(a.AliasIDs))); csv.Append(",");
				sAppendEntry(csv, a.IDAndFullName); csv.Append(",");
				// All device types go into one field, joined with ';'. The surrounding quotes keep
				// any commas inside the field from being read as column breaks.
				sAppendEntry(csv, String.Join(";", a.DeviceTypes)); csv.Append(",");
				sAppendEntry(csv, a.Loops); csv.Append(",");
				sAppendEntry(csv, a.BatteryAH); csv.Append(",");
				// Panels have no LED current or low, medium and high alarm currents, so those four
				// columns are left empty.
				sAppendEntry(csv, ""); csv.Append(","); //CurrentLED
				sAppendEntry(csv, a.CurrentIdle); csv.Append(",");
				sAppendEntry(csv, a.CurrentAlarm); csv.Append(",");
				sAppendEntry(csv, ""); csv.Append(",");
				sAppendEntry(csv, ""); csv.Append(",");
				sAppendEntry(csv, ""); csv.AppendLine();
			}

			foreach (XMLLoopDeviceProductOld a in loopProds.Devices)
			{
				csv.Append("LOOP"); csv.Append(",");
				sAppendEntry(csv, String.Join(";", new[] { a.ID }.Concat(a.AliasIDs))); csv.Append(",");
				sAppendEntry(csv, a.Name); csv.Append(",");
				sAppendEntry(csv, String.Join(";", a.DeviceTypes)); csv.Append(",");
				sAppendEntry(csv, ""); csv.Append(",");//loops
				sAppendEntry(csv, ""); csv.Append(",");//batteryAH
				// Only loop devices fill all four of the LED and low, medium and high alarm
				// current columns.
				sAppendEntry(csv, a.LoopCurrentLEDExtra); csv.Append(",");
				sAppendEntry(csv, a.LoopCurrentIdle); csv.Append(",");
				sAppendEntry(csv, a.LoopCurrentAlarm); csv.Append(",");
				sAppendEntry(csv, a.LoopCurrentAlarmLow); csv.Append(",");
				sAppendEntry(csv, a.LoopCurrentAlarmMed); csv.Append(",");
				sAppendEntry(csv, a.LoopCurrentAlarmHigh); csv.AppendLine();
			}

			foreach (XMLConventionalDeviceProductOld a in convProds.Devices)
			{
				csv.Append("CONV"); csv.Append(",");
				sAppendEntry(csv, String.Join(";", new[] { a.ID }.Concat(a.AliasIDs))); csv.Append(",");
				sAppendEntry(csv, a.Name); csv.Append(",");
				sAppendEntry(csv, ""); csv.Append(",");//devtypes
				sAppendEntry(csv, ""); csv.Append(",");//loops
				sAppendEntry(csv, ""); csv.Append(",");//batteryAH
				// Conventional devices leave device types, loops and battery empty but fill the
				// LED current.
				sAppendEntry(csv, a.LoopCurrentLEDExtra); csv.Append(",");
				sAppendEntry(csv, a.LoopCurrentIdle); csv.Append(",");
				sAppendEntry(csv, a.LoopCurrentAlarm); csv.Append(",");
				sAppendEntry(csv, ""); csv.Append(",");
				sAppendEntry(csv, ""); csv.Append(",");
				sAppendEntry(csv, ""); csv.AppendLine();
			}

			foreach (XMLAuxBoardProductOld a in auxboardProds.AuxBoards)
			{
				csv.Append("AUXBOARD"); csv.Append(",");
				sAppendEntry(csv, String.Join(";", new[] { a.ID }.Concat(a.AliasIDs))); csv.Append(",");
				sAppendEntry(csv, a.Name); csv.Append(",");
				sAppendEntry(csv, ""); csv.Append(",");//devtypes
				sAppendEntry(csv, ""); csv.Append(",");//loops
				sAppendEntry(csv, ""); csv.Append(",");//batteryAH
				sAppendEntry(csv, ""); csv.Append(",");//led extra
				// Aux boards fill only the idle and alarm currents after the name.
				sAppendEntry(csv, a.CurrentIdle); csv.Append(",");
				sAppendEntry(csv, a.CurrentAlarm); csv.Append(",");
				sAppendEntry(csv, ""); csv.Append(",");
				sAppendEntry(csv, ""); csv.Append(",");
				sAppendEntry(csv, ""); csv.AppendLine();
			}

			return (csv.ToString());
		}

		/// <summary>
		/// Writes one CSV field in double quotes. Null becomes an empty field, and each quote
		/// inside the value is doubled, so say "hi" becomes "say ""hi""". The value's own ToString
		/// decides how it looks.
		/// </summary>
		private static void sAppendEntry(StringBuilder build, object value)
		{
			if (value == null)
				value = String.Empty;

			string entry = value.ToString().Replace("\"", "\"\"");
			build.Append("\"" + entry + "\"");
		}
	}
}
