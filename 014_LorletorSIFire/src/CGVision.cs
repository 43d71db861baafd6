/*
 * Builds an XML report for one fire site from its settings, then writes it to a file. FillFrom
 * fills five lists: the site's details, a catalogue of every loadable panel type, a catalogue of
 * fire device types, each configured panel, and one flat entry per device on each panel's loops.
 * The panel definitions loaded for the catalogue are also indexed by TypeID, so that the
 * configured panels can take their names from them. FillFrom only appends and never clears, so
 * calling it twice duplicates every entry. Save should follow FillFrom, because the lists start
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Serialization;
using System.IO;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// The serialized root element is named Report, and each public field becomes a child element.
    /// </summary>
    [XmlRoot("Report")]
    public class CGVision
    {
        #region Import from eVision panel

        /// <summary>
        /// Actual creation of the eVision design content
        /// </summary>
        /// <param name="settings">Where to take the data from</param>
        public void FillFrom(Config.SISettings.FireSite settings)
        {
            // Name is left empty here, because the configured site name goes into SiteText. SiteID
            // keeps its default of 1, which the panels below also use.
            Site site = new Site();
            site.Address1 = settings.Address1;
            site.Address2 = settings.Address2;
            site.Address3 = settings.Address3;
            site.Comments = settings.Comments;
            site.EMail = settings.Email;
            site.Fax = settings.Fax;
            site.PostCode = settings.PostCode;
            site.SiteText = settings.Name;
            site.Tel = settings.Telephone;

            this.Sites.Add(site);

            // Indexed by TypeID so the configured-panel loop below can find each panel's
            // definition. If two definitions share a TypeID, the later one replaces the earlier.
            Dictionary<int, Lorletor.Panels.Common.Panel> panels = new Dictionary<int, Lorletor.Panels.Common.Panel>();

            foreach (Lorletor.Panels.Common.Panel p_Panel in Lorletor.Panels.Common.Panel.sLoadPanels(typeof(Lorletor.Panels.FireAll.FirePanel), true, true))
            {
                // fp is null for a loaded panel that is not a FirePanel. Such a panel keeps NACs,
                // Relays and PanelInputs at 0.
                Lorletor.Panels.FireAll.FirePanel fp = p_Panel as Lorletor.Panels.FireAll.FirePanel;
                panels[p_Panel.TypeID] = p_Panel;
                
                PanelType ptype = new PanelType();
                ptype.LightingPanel = false;
                ptype.MaxDevices = p_Panel.MaxLoopDevices;
                ptype.MaxLoops = p_Panel.MaxLoops;
                ptype.MaxPanels = p_Panel.MaxNetworkSize;
                ptype.MaxZoneLEDs = p_Panel.MaxZoneLEDs;
                ptype.MaxZones = p_Panel.MaxZones;
                ptype.NACs = 0;
                ptype.Relays = 0;

                if (fp != null && fp.Outputs != null)
                {
                    foreach (Lorletor.Panels.FireAll.FirePanel.PanelOutput po in fp.Outputs)
                    {
                        // Only ULNAC and ULRelay outputs are counted, and other output types are
                        // ignored. For example, outputs ULNAC, ULNAC and ULRelay give NACs 2 and
                        // Relays 1.
                        if (po.Type == Lorletor.Panels.FireAll.FirePanel.OUTPUTTYPE.ULNAC)
                            ptype.NACs++;
                        if (po.Type == Lorletor.Panels.FireAll.FirePanel.OUTPUTTYPE.ULRelay)
                            ptype.Relays++;
                    }
                }

                ptype.Name = p_Panel.TypeName;

                ptype.PanelInputs = fp != null ? fp.Inputs.Length : 0;
                ptype.PanelTypeID = p_Panel.TypeID;
                ptype.RFPanel = p_Panel.IsRF;
                ptype.SupportsIFC = p_Panel.SupportIFC;

                this.PanelTypes.Add(ptype);
            }

            // Adds one catalogue entry per device type created from FireDevice. Its basetype is
            // always the class name FireDevice, and its id is the value that Device.DeviceID
            // holds.
            foreach (Lorletor.Devices.Common.Device dev in Lorletor.Devices.Common.Device.sCreateAllFromDeviceType(typeof(Lorletor.Devices.Fire.FireDevice)))
            {
                DeviceType dt = new DeviceType();
                dt.basetype = typeof(Lorletor.Devices.Fire.FireDevice).Name;
                dt.id = dev.TypeID;
                dt.name = dev.DeviceTypeName;

                this.DeviceTypes.Add(dt);
            }

            foreach (Config.SISettings.FirePanel p_Panel in settings.EnumerateFirePanels(true))
            {
                Lorletor.Panels.Common.Panel ptype;
                // If the TypeID is absent, TryGetValue leaves ptype null. An Unknown panel built
                // from the same TypeID then supplies the name, so an unrecognised type still
                // yields a panel entry.
                panels.TryGetValue(p_Panel.TypeID, out ptype);

                if (ptype == null)
                    ptype = new Lorletor.Panels.Common.Unknown(p_Panel.TypeID);

                Panel panel = new Panel();
                panel.Address = p_Panel.Address;
                // "HH" is the 24-hour specifier, so 08:00 and 20:00 come out as 08:00:00 and
                // 20:00:00; the date part is always today's date, as only the
                // time of day carries meaning.
                panel.DayStart = (DateTime.Today + p_Panel.DayStart).ToString("dd/MM/yyyy HH:mm:ss");
                // Name is the panel type's name, while PanelText below carries the panel's own
                // configured text.
                panel.Name = ptype.TypeName;
                panel.NightStart = (DateTime.Today + p_Panel.NightStart).ToString("dd/MM/yyyy HH:mm:ss");
                // Numbers the panels 1, 2, 3 in the order they are enumerated, independent of
                // their Address. If the list already holds entries, the numbering continues from
                // them.
                panel.PanelID = Panels.Count + 1;
                panel.PanelText = p_Panel.Text;
                panel.PanelTypeID = p_Panel.TypeID;
                panel.RFFreqCalibOff = p_Panel.RFOffsetCalibrationFreq;
                panel.RFFreqCh = p_Panel.RFSystemFreq;
                panel.RFRSSICalibOff = p_Panel.RFOffsetCalibrationRSSI;
                panel.RFSerialNo = p_Panel.RFSerialToString();
                panel.RFSystemID = p_Panel.RFSystemID;
                // Fixed at 1 to match the single site added above.
                panel.SiteID = 1;
                panel.ZoneBaseAddress = p_Panel.ZoneBaseAddress;

                this.Panels.Add(panel);

                foreach (Config.SISettings.FireLoop floop in p_Panel.EnumerateFireLoops(true))
                {
                    foreach (Config.SISettings.FireDevice fdev in floop.EnumerateFireDevices(true))
                    {
                        // The panel's address and text are copied into each device, so every
                        // device entry identifies its panel without a lookup in Panels.
                        Device device = new Device();
                        device.dAddr = fdev.Address;
                        device.DeviceID = fdev.TypeID;
                        device.DeviceText = fdev.Text;
                        device.LoopNumber = floop.Number;
                        device.pAddr = p_Panel.Address;
                        device.pName = p_Panel.Text;
                        Config.SISettings.FireZone ppz = p_Panel.FindZone(fdev.ZoneNumber);

                        // If no zone has this number, zName keeps its empty-string default.
                        if (ppz != null)
                            device.zName = ppz.Text;

                        device.zNumber = fdev.ZoneNumber;

                        device.ZoneAddress = fdev.ZoneAddress;
                        // The configured zone number stays in zNumber, and the panel's
                        // CalculateZone turns it into zRealZoneNumber.
                        device.zRealZoneNumber = p_Panel.CalculateZone(device.zNumber);

                        this.Devices.Add(device);
                    }
                }
            }
        }

        #endregion


        /// <summary>
        /// Serializes this to disk.
        /// </summary>
        /// <param name="filepath">How and where to save the settings</param>
        public void Save(string filepath)
        {
            // File.Create replaces any existing file at filepath.
            using (FileStream stream = File.Create(filepath))
            {
                // Serializes the public fields of this object and of the nested types those fields
                // hold.
                XmlSerializer xs = new XmlSerializer(typeof(CGVision));
                xs.Serialize(stream, this);
                stream.Flush();
                stream.Close();
            }
        }

        /// <summary>
        /// Each list is written as a wrapper element holding one item element per entry, e.g. sites
        /// containing site elements. Devices and DeviceTypes both use the item name device, but
        /// inside different wrappers.
        /// </summary>
        [XmlArray("sites")]
        [XmlArrayItem("site")]
        public List<Site> Sites = new List<Site>();
        [XmlArray("panels")]
        [XmlArrayItem("panel")]
        public List<Panel> Panels = new List<Panel>();
        [XmlArray("paneltypes")]
        [XmlArrayItem("paneltype")]
        public List<PanelType> PanelTypes = new List<PanelType>();
        [XmlArray("devices")]
        [XmlArrayItem("device")]
        public List<Device> Devices = new List<Device>();
        [XmlArray("devicedetails")]
        [XmlArrayItem("device")]
        public List<DeviceType> DeviceTypes = new List<DeviceType>();

        /// <summary>
        /// Site details. FillFrom never sets Name or siImageFile, so they serialize as empty.
        /// </summary>
        public class Site
        {
            public int SiteID = 1;
            public string Name = string.Empty;     // Site Name        
            public string Address1 = string.Empty;    // Address details
            public string Address2 = string.Empty;
            public string Address3 = string.Empty;
            public string PostCode = string.Empty;
            public string Tel = string.Empty;
            public string Fax = string.Empty;
            public string EMail = string.Empty;
            public string Comments = string.Empty;   // Comments node.
            public string SiteText = string.Empty;          // Text for the node 
            public string siImageFile = string.Empty;
        }

        /// <summary>
        /// One configured panel. DayStart and NightStart are text in dd/MM/yyyy HH:mm:ss form,
        /// built by FillFrom from today's date plus the configured time of day.
        /// </summary>
        public class Panel
        {
            public int PanelTypeID;      // Type of panel
            public int RFFreqCh;         // Channel expression for panel
            public int RFSystemID;
            public int RFFreqCalibOff;
            public int RFRSSICalibOff;
            public int PanelID = 1;           // MapIndex, link to zone views
            public int SiteID = 1;
            public string Name = string.Empty;
            public int Address = 1;
            public string PanelText = string.Empty; // Texts on panels and zones screen
            public string DayStart = string.Empty;
            public string NightStart = string.Empty;
            public string RFSerialNo = string.Empty;
            public int ZoneBaseAddress = 1;
        }

        /// <summary>
        /// Capabilities of one panel type. FillFrom always sets LightingPanel false and derives
        /// NACs and Relays by counting outputs.
        /// </summary>
        public class PanelType
        {
            public int PanelTypeID;           // type
            public int MaxLoops;          // maxLoops
            public int MaxZones;          // maxZones
            public int MaxDevices;             // maxDevice
            public int MaxPanels;         // maxPanels           
            public bool LightingPanel;
            public bool RFPanel;
            public bool SupportsIFC;
            public int Relays;
            public int NACs;
            public int PanelInputs;
            public int MaxZoneLEDs;
            public string Name = string.Empty;            // sPanelType
        }

        /// <summary>
        /// One device on a panel loop. pAddr and pName repeat its panel's Address and PanelText,
        /// and DeviceID holds the device's TypeID.
        /// </summary>
        public class Device
        {
            public int pAddr;          // Panel address
            public int LoopNumber;
            public int dAddr;       // dAddr
            public int DeviceID;   // dType
            public int ZoneAddress;      // zAddr
            public int zNumber;
            public int zRealZoneNumber;
            public string pName = string.Empty;          // tmpPN                
            public string DeviceText = string.Empty;// Text for the node.
            public string zName = string.Empty;        // tmpZN
        }

        /// <summary>
        /// One catalogue entry for a device type. id is the value that Device.DeviceID refers to.
        /// </summary>
        public class DeviceType
        {
            public int id;
            public string name = string.Empty;
            public string basetype = string.Empty;
        }
    }
}
