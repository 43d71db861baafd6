/*
 * Holds the SI configuration document: fire sites and EC sites at the top level, plus a nested
 * floor-plan model of buildings, floors, sections and devices. The types override hooks of the
 * settings base class (xNew, xCopyFrom, xEquals, xHashCode, xEnumerateSubSettings), and each
 * override calls the base hook first before handling its own fields and child lists. Loading goes
 * through sLoad, which rejects files that have no version or a newer major.minor version.
 * Post-load processing rewrites old cascade timer addresses, then sorts and deduplicates every
 * site. Saving through Save or sSave stamps the current file version first, so a file saved here
 * skips the cascade conversion when it is loaded again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Lorletor.SI.Config.Properties;
using System;
using Lorletor.Utils.XML;
using System.Xml.Serialization;

namespace Lorletor.SI.Config
{
    public partial class SISettings : SettingsIdentifiable
    {
        public static readonly DateTime DEFAULT_TIME = new DateTime(2000, 1, 1);
        /// <summary>
        /// Written into every file by sSave. sLoad compares only its major and minor parts, while
        /// FixCascadingTimers compares the whole number against 1.0.1.1.
        /// </summary>
        public static readonly Version CURRENTFILEVERSION = new Version(1, 0, 1, 1);

        //	***		Version 1.0.1.1: Fixed cascaded timers so that
        //	***					 		Zone = 0 and Address = Zone + Address,

        private SettingsList<FireSite> mFireSites;
        /// <summary>
        /// Both lists are only assigned through the properties below, which pass each new list to
        /// xAssignAndRegCollection rather than storing it directly.
        /// </summary>
        private SettingsList<ECSite> mEcSites;

        /// <summary>
        /// Not serialized itself; the XML carries the version as text through FileVersionString.
        /// </summary>
        [XmlIgnore]
        public Version FileVersion { get; set; }

        /// <summary>
        /// Serialized under the element name "FileVersion", so the XML keeps that name even though
        /// the property holding the text has a different name. A missing version is written as
        /// empty text, and the setter parses the text back into a Version.
        /// </summary>
        [XmlElement(nameof(FileVersion))]
        public string FileVersionString
        {
            get => FileVersion == null ? string.Empty : FileVersion.ToString();
            set => FileVersion = new Version(value ?? string.Empty);
        }

        public SettingsList<FireSite> FireSites
        {
            get => mFireSites;
            set => xAssignAndRegCollection(ref mFireSites, value);
        }

        public SettingsList<ECSite> ECSites
        {
            get => mEcSites;
            set => xAssignAndRegCollection(ref mEcSites, value);
        }

        /// <summary>
        /// Goes through the property setters so that both lists exist and are registered from the
        /// start.
        /// </summary>
        public SISettings()
        {
            FireSites = new SettingsList<FireSite>();
            ECSites = new SettingsList<ECSite>();
        }

        public void FixCascadingTimers()
        {
            //	***		If our file version is 1.0.1.1 or above, then no fix is needed, continue,
            //	***				otherwise perform the fixes.
            if (FileVersion >= new Version(1, 0, 1, 1))
            {
                return;
            }

            //	***		Loop through all Fire Sites to find all defined inputs.
            foreach (var site in FireSites)
            {
                // Walks site, panel, loop and device down to each device's inputs. Only fire sites
                // are visited; EC sites hold no cascade inputs here.
                foreach (var panel in site.Panels)
                {
                    foreach (var loop in panel.Loops)
                    {
                        foreach (var device in loop.Devices)
                        {
                            //	***		For cascade inputs, fix the triggers with a zone other than zero.
                            //	***				All triggered circuits must be in the same zone.
                            //	***				Loop through this specific device's <FireInput>'s so
                            //	***				that we only fix the svalue for it.
                            foreach (var inp in device.Inputs.Where(r => r.Trigger == (int)FireInput.TRIGGERTYPE.Cascade && r.Cascade != null))
                            {
                                // Only inputs whose trigger is Cascade and which have a non-null
                                // Cascade are changed. Allocations under every other trigger type
                                // keep their zone.
                                foreach (var all in inp.Allocated)
                                {
                                    //	***		Add the zone to the address, and remove the zone.
                                    all.Address = all.Zone + all.Address;
                                    // Zone is cleared only after it has been added into Address,
                                    // so the two assignments must stay in this order.
                                    all.Zone = 0;
                                }
                            }
                        }
                    }
                }
            }

            //	***		end of conversion.
        }

        /// <summary>
        /// Delegates to each site's own sorting and duplicate removal, fire sites first and then EC
        /// sites. The loop variable named zone still holds a fire site.
        /// </summary>
        public void SortAndRemoveDuplicates()
        {
            foreach(var zone in FireSites)
            {
                zone.SortAndRemoveDuplicates();
            }

            foreach (var site in ECSites)
            {
                site.SortAndRemoveDuplicates();
            }
        }

        /// <summary>
        /// Routes a site to the list that matches its runtime type. A null site, or any Site
        /// subtype other than FireSite or ECSite, ends in NotImplementedException.
        /// </summary>
        public void AddSite(Site site)
        {
            if (site is FireSite)
            {
                FireSites.Add(site as FireSite);
            }
            else if (site is ECSite)
            {
                ECSites.Add(site as ECSite);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Lazily yields every fire site and then every EC site. A list that is null is skipped
        /// instead of being iterated.
        /// </summary>
        public IEnumerable<Site> EnumerateSites()
        {
            if (FireSites != null)
            {
                foreach (var site in FireSites)
                {
                    yield return site;
                }
            }
            if (ECSites != null)
            {
                foreach (var site in ECSites)
                {
                    yield return site;
                }
            }
        }

        /// <summary>
        /// Goes through sSave so the instance is stamped with the current version before it is
        /// written.
        /// </summary>
        public override void Save(string path)
        {
            sSave(path, this);
        }

        /// <summary>
        /// Returns a fresh, empty instance of this concrete type.
        /// </summary>
        protected override ISettings xNew() { return new SISettings(); }

        /// <summary>
        /// Copies the base fields first, then replaces both site lists with copies made by
        /// sSafeCopy from the source. A source that is not an SISettings throws
        /// InvalidCastException.
        /// </summary>
        protected override void xCopyFrom(Settings obj)
        {
            base.xCopyFrom(obj);
            var v = obj as SISettings;
            if (v == null) { throw new InvalidCastException(); }
            FireSites = sSafeCopy(v.FireSites);
            ECSites = sSafeCopy(v.ECSites);
        }

        /// <summary>
        /// Each failed check returns the result of xRetNotEqual. The final line uses || so that a
        /// match yields true and a mismatch also goes through xRetNotEqual.
        /// </summary>
        protected override bool xEquals(Settings obj)
        {
            if (!base.xEquals(obj)) { return xRetNotEqual(); }
            var v = obj as SISettings;
            if (v == null) { return xRetNotEqual(); }
            if (!Collections.AllEquals(FireSites, v.FireSites)) { return xRetNotEqual(); }
            return (Collections.AllEquals(ECSites, v.ECSites) || xRetNotEqual());
        }

        /// <summary>
        /// XORs the base hash with the hash of each site list, so two instances that compare equal
        /// produce the same value.
        /// </summary>
        protected override int xHashCode()
        {
            return base.xHashCode() ^
                Collections.GetHashCode(FireSites) ^
                Collections.GetHashCode(ECSites);
        }

        /// <summary>
        /// Yields the base class's sub-settings first, then each fire site, then each EC site.
        /// </summary>
        protected override IEnumerable<ISettings> xEnumerateSubSettings()
        {
            foreach (var sett in base.xEnumerateSubSettings()) { yield return sett; }
            foreach (var sett in sSafeEnumerate(FireSites)) { yield return sett; }
            foreach (var sett in sSafeEnumerate(ECSites)) { yield return sett; }
        }

        //  Apply post load processing to the data after the 
        //  XML has been loaded.
        protected override void xPostLoadProcessing()
        {
            //  Perform base class processing.
            base.xPostLoadProcessing();

            //	***		Verify the File Version number to see if the
            //	***				Cascade Timers need to be adjusted.
            FixCascadingTimers();

            //	***		Call the method to sort all items and remove duplicates from the
            //	***				site list and within each site.
            SortAndRemoveDuplicates();
        }

        public static SISettings sLoad(string filepath)
        {
            try
            {
                SISettings data = Settings.sLoad<SISettings>(filepath);
                if (data == null || data.FileVersion == null) { throw new Exception(SI.Config.Properties.Resources.UnsupportedFileVersion); }
                Version v = new Version(data.FileVersion.Major, data.FileVersion.Minor);
                Version sw = new Version(CURRENTFILEVERSION.Major, CURRENTFILEVERSION.Minor);
                if (v > sw) { throw new Exception(SI.Config.Properties.Resources.UnsupportedFileVersionTooNew); }
                return data;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Overwrites data.FileVersion before writing, so every saved file carries
        /// CURRENTFILEVERSION whatever version it was loaded with.
        /// </summary>
        public static void sSave(string filepath, SISettings data)
        {
            data.FileVersion = CURRENTFILEVERSION;
            Settings.sSave(filepath, data);
        }

        #region Floor Plan
        /// <summary>
        /// Holds the position and two scale factors that are shared by every floor-plan element and
        /// image. A new instance starts at 0,0 with both scales set to 1.
        /// </summary>
        public abstract class FloorViewPositional : SettingsIdentifiable
        {
            public double ScaleParent { get; set; }
            public double ScaleSub { get; set; }
            public double X { get; set; }
            public double Y { get; set; }

            public FloorViewPositional() { X = Y = 0; ScaleParent = ScaleSub = 1; }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var v = obj as FloorViewPositional;
                if (v == null) { throw new InvalidCastException(); }
                X = v.X; Y = v.Y;
                ScaleParent = v.ScaleParent; ScaleSub = v.ScaleSub;
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }
                var v = obj as FloorViewPositional;
                if (v == null) { return xRetNotEqual(); }
                // The doubles are compared exactly, so positions that differ by any rounding
                // amount count as different.
                return ((X == v.X && Y == v.Y && ScaleParent == v.ScaleParent && ScaleSub == v.ScaleSub) || xRetNotEqual());
            }

            protected override int xHashCode()
            {
                return (base.xHashCode() ^
                    ScaleParent.GetHashCode() ^ ScaleSub.GetHashCode() ^
                    X.GetHashCode() ^ Y.GetHashCode());
            }
        }

        /// <summary>
        /// Adds the visual styling and an optional image to a positioned floor-plan element.
        /// Buildings, floors and sections inherit these values.
        /// </summary>
        public abstract class FloorViewElement : FloorViewPositional
        {
            public Color BackColor { get; set; }
            public Color BorderColor { get; set; }
            public int BorderWidth { get; set; }
            public Color TextBackColor { get; set; }
            public Color TextColor { get; set; }
            public string Text { get; set; }
            public FloorViewImage Image { get; set; }

            public FloorViewElement()
            {
                BackColor = Colors.Transparent;
                BorderColor = Colors.Black;
                BorderWidth = 0;
                // A partly transparent white, given in WPF's #AARRGGBB text form, so text stays
                // readable over the background.
                TextBackColor = (Color)ColorConverter.ConvertFromString("#88FFFFFF");
                TextColor = Colors.Black;
                Text = string.Empty;
                // A new element starts with an empty FloorViewImage rather than null. xCopyFrom
                // and xEnumerateSubSettings still handle a null Image.
                Image = new FloorViewImage();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var v = obj as FloorViewElement;
                if (v == null) { throw new InvalidCastException(); }
                BackColor = v.BackColor; BorderColor = v.BorderColor; BorderWidth = v.BorderWidth;
                TextBackColor = v.TextBackColor; TextColor = v.TextColor;
                Text = v.Text;
                // The image is copied through sSafeCopy instead of being assigned, so the copy
                // does not keep the source's image reference.
                Image = sSafeCopy(v.Image);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }
                var v = obj as FloorViewElement;
                if (v == null) { return xRetNotEqual(); }
                return ((BackColor == v.BackColor && BorderColor == v.BorderColor && BorderWidth == v.BorderWidth &&
                    TextBackColor == v.TextBackColor && TextColor == v.TextColor &&
                    object.Equals(Text, v.Text) && object.Equals(Image, v.Image)) || xRetNotEqual());
            }

            protected override int xHashCode()
            {
                return base.xHashCode() ^ BackColor.GetHashCode() ^ BorderColor.GetHashCode() ^
                    BorderWidth.GetHashCode() ^
                    TextBackColor.GetHashCode() ^ TextColor.GetHashCode() ^
                    sSafeHash(Text) ^ sSafeHash(Image);
            }

            /// <summary>
            /// Reports the image as a sub-setting only when one is set.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (var v in base.xEnumerateSubSettings()) { yield return v; }
                if (Image != null) { yield return Image; }
            }
        }

        // ReSharper disable once InconsistentNaming
        public class FloorView : SettingsIdentifiable, IFloorElement
        {
            /// <summary>
            /// The root of the floor-plan tree. It owns the buildings, which own floors, which own
            /// sections and devices. The members of IFloorElement that the root does not support
            /// return fixed values, and their setters discard what they are given.
            /// </summary>
            private SettingsList<FloorViewBuilding> mBuildings;

            public Color BackColor { get; set; }
            public Color TextColor { get; set; }

            public SettingsList<FloorViewBuilding> Buildings
            {
                get => mBuildings;
                set => xAssignAndRegCollection(ref mBuildings, value);
            }

            [XmlIgnore]
            public IEnumerable<IFloorElement> AllSubElements => Buildings;

            [XmlIgnore]
            public FloorViewImage Image => null;

            [XmlIgnore]
            public Color BorderColor { get => Colors.Transparent; set { } }
            [XmlIgnore]
            public int BorderWidth { get => 0; set { } }
            [XmlIgnore]
            public Color TextBackColor { get => Colors.Transparent; set { } }
            [XmlIgnore]
            public string Text { get => null; set { } }
            [XmlIgnore]
            public string Description => Resources.FloorPlans;
            [XmlIgnore]
            public string ChildDescription => Resources.Building;

            public FloorView()
            {
                Buildings = new SettingsList<FloorViewBuilding>();
                BackColor = (Color)ColorConverter.ConvertFromString("#DDDDDD");
                TextColor = Colors.Black;
            }

            /// <summary>
            /// Appends a new, empty building and returns it so the caller can edit it.
            /// </summary>
            public IFloorElement AddSub()
            {
                var bld = new FloorViewBuilding();
                Buildings.Add(bld);
                return bld;
            }

            public void RemoveSub(IFloorElement sub)
            {
                Buildings.RemoveByRef(sub as FloorViewBuilding);
            }

            public FloorViewDevice FindDevice(AllocatedEntry location)
            {
                return sFindDevice(this, location);
            }

            /// <summary>
            /// Searches depth-first through AllSubElements and returns the first FloorViewDevice
            /// whose Location equals location, or null when there is none. Each child is tested
            /// before its own children are searched. On a floor, section devices are therefore
            /// found before the floor's own devices.
            /// </summary>
            public static FloorViewDevice sFindDevice(IFloorElement parent, AllocatedEntry location)
            {
                foreach (var sub in parent.AllSubElements)
                {
                    var sdev = sub as FloorViewDevice;
                    if (sdev != null)
                    {
                        if (sdev.Location.Equals(location)) { return sdev; }
                    }
                    // Recursing into every child, not only into non-devices, lets the search reach
                    // devices at any depth of the tree.
                    var v = sFindDevice(sub, location);
                    if (v != null) { return v; }
                }
                return null;
            }

            protected override ISettings xNew()
            {
                return new FloorView();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var v = obj as FloorView;
                if (v == null) { throw new InvalidCastException(); }
                Buildings = sSafeCopy(v.Buildings);
                BackColor = v.BackColor; TextColor = v.TextColor;
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }
                var v = obj as FloorView;
                if (v == null) { return xRetNotEqual(); }
                // Buildings are compared with Collections.AllEquals, together with the two colours
                // that only the root stores.
                return (Collections.AllEquals(Buildings, v.Buildings) &&
                    BackColor == v.BackColor && TextColor == v.TextColor) || xRetNotEqual();
            }

            protected override int xHashCode()
            {
                return base.xHashCode() ^ Collections.GetHashCode(Buildings) ^
                        BackColor.GetHashCode() ^ TextColor.GetHashCode();
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (var v in base.xEnumerateSubSettings()) { yield return v; }
                foreach (var v in sSafeEnumerate(Buildings)) { yield return v; }
            }
        }

        /// <summary>
        /// An image placed on the floor plan by file name, using the shared position and scale
        /// fields. The file name starts out empty.
        /// </summary>
        public class FloorViewImage : FloorViewPositional
        {
            public string Filename { get; set; }

            public FloorViewImage() { Filename = string.Empty; }

            protected override ISettings xNew()
            {
                return new FloorViewImage();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var v = obj as FloorViewImage;
                if (v == null) { throw new InvalidCastException(); }
                Filename = v.Filename;
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }
                var v = obj as FloorViewImage;
                if (v == null) { return xRetNotEqual(); }
                return (object.Equals(Filename, v.Filename) || xRetNotEqual());
            }

            protected override int xHashCode()
            {
                return base.xHashCode() ^ sSafeHash(Filename);
            }
        }

        /// <summary>
        /// A building whose children are its floors. Description and ChildDescription supply the
        /// resource labels for the building and for a floor.
        /// </summary>
        public class FloorViewBuilding : FloorViewElement, IFloorElement
        {
            private SettingsList<FloorViewFloor> mFloors;

            public SettingsList<FloorViewFloor> Floors
            {
                get => mFloors;
                set => xAssignAndRegCollection(ref mFloors, value);
            }

            [XmlIgnore]
            public IEnumerable<IFloorElement> AllSubElements => Floors;
            [XmlIgnore]
            public string Description => Resources.Building;
            [XmlIgnore]
            public string ChildDescription => Resources.Floor;

            public FloorViewBuilding()
            {
                Floors = new SettingsList<FloorViewFloor>();
            }

            /// <summary>
            /// A new floor is numbered one above the highest existing floor number. With floors 0
            /// and 2 present, the new floor gets 3. When there are no floors, it keeps the default
            /// number 0.
            /// </summary>
            public IFloorElement AddSub()
            {
                var flr = new FloorViewFloor();
                if (Floors.Count > 0)
                {
                    flr.FloorNumber = Floors.Max(r => r.FloorNumber) + 1;
                }
                Floors.Add(flr);
                return flr;
            }

            public void RemoveSub(IFloorElement sub)
            {
                Floors.RemoveByRef(sub as FloorViewFloor);
            }

            protected override ISettings xNew()
            {
                return new FloorViewBuilding();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var v = obj as FloorViewBuilding;
                if (v == null) { throw new InvalidCastException(); }
                Floors = sSafeCopy(v.Floors);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }
                var v = obj as FloorViewBuilding;
                if (v == null) { return xRetNotEqual(); }
                return (Collections.AllEquals(Floors, v.Floors) || xRetNotEqual());
            }

            protected override int xHashCode()
            {
                return base.xHashCode() ^ Collections.GetHashCode(Floors);
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (var v in base.xEnumerateSubSettings()) { yield return v; }
                foreach (var v in sSafeEnumerate(Floors)) { yield return v; }
            }
        }

        /// <summary>
        /// A floor holding sections and devices placed directly on it. FloorNumber is compared and
        /// hashed along with the inherited styling.
        /// </summary>
        public class FloorViewFloor : FloorViewElement, IFloorDevices
        {
            private SettingsList<FloorViewSection> mSections;
            private SettingsList<FloorViewDevice> mDevices;

            public int FloorNumber { get; set; }

            public SettingsList<FloorViewSection> Sections
            {
                get => mSections;
                set => xAssignAndRegCollection(ref mSections, value);
            }

            public SettingsList<FloorViewDevice> Devices
            {
                get => mDevices;
                set => xAssignAndRegCollection(ref mDevices, value);
            }

            [XmlIgnore]
            public IEnumerable<IFloorElement> AllSubElements
            {
                // Yields all sections first and then all devices, which is the order sFindDevice
                // searches in.
                get
                {
                    foreach (var v in Sections) { yield return v; }
                    foreach (var v in Devices) { yield return v; }
                }
            }
            [XmlIgnore]
            public IEnumerable<FloorViewDevice> SubDevices => Devices;
            [XmlIgnore]
            public string Description => Resources.Floor;
            [XmlIgnore]
            public string ChildDescription => Resources.FloorSection;

            public FloorViewFloor()
            {
                FloorNumber = 0;
                Sections = new SettingsList<FloorViewSection>();
                Devices = new SettingsList<FloorViewDevice>();
            }

            /// <summary>
            /// Always creates a section. Devices are added to the floor through AddDevice.
            /// </summary>
            public IFloorElement AddSub()
            {
                var sect = new FloorViewSection();
                Sections.Add(sect);
                return sect;
            }

            /// <summary>
            /// Tries both lists, so a section or a device can be removed through the same call.
            /// </summary>
            public void RemoveSub(IFloorElement sub)
            {
                if (sub is FloorViewSection)
                {
                    Sections.RemoveByRef(sub as FloorViewSection);
                }
                if (sub is FloorViewDevice)
                {
                    Devices.RemoveByRef(sub as FloorViewDevice);
                }
            }

            public FloorViewDevice AddDevice()
            {
                var edev = new FloorViewDevice();
                Devices.Add(edev);
                return edev;
            }

            /// <summary>
            /// Without custom text the title uses the FloorNumber format, for example with
            /// FloorNumber 2. With text it uses FloorNumberText, passing the number and the text.
            /// </summary>
            public string GenerateTitle()
            {
                if (string.IsNullOrEmpty(Text))
                {
                    return string.Format(Resources.FloorNumber, FloorNumber);
                }
                else
                {
                    return string.Format(Resources.FloorNumberText, FloorNumber, Text ?? string.Empty);
                }
            }

            protected override ISettings xNew()
            {
                return new FloorViewFloor();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                var v = obj as FloorViewFloor;
                if (v == null) { throw new InvalidCastException(); }
                FloorNumber = v.FloorNumber;
                // Both child lists are copied through sSafeCopy instead of sharing the source's
                // list instances.
                Sections = sSafeCopy(v.Sections);
                Devices = sSafeCopy(v.Devices);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }
                var v = obj as FloorViewFloor;
                if (v == null) { return xRetNotEqual(); }
                return ((FloorNumber == v.FloorNumber &&
                    Collections.AllEquals(Sections, v.Sections) &&
                    Collections.AllEquals(Devices, v.Devices)) || xRetNotEqual());
            }

            protected override int xHashCode()
            {
                return base.xHashCode() ^ FloorNumber.GetHashCode() ^
                        Collections.GetHashCode(Sections) ^ Collections.GetHashCode(Devices);
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (var v in base.xEnumerateSubSettings()) { yield return v; }
                foreach (var v in sSafeEnumerate(Sections)) { yield return v; }
                foreach (var v in sSafeEnumerate(Devices)) { yield return v; }
            }
        }

        public partial class FloorViewSection : FloorViewElement, IFloorDevices
        {
            /// <summary>
            /// A section of a floor that groups devices. AddSub and AddDevice both append a new
            /// device to the same list.
            /// </summary>
            private SettingsList<FloorViewDevice> mDevices;

            public SettingsList<FloorViewDevice> Devices
            {
                get => mDevices;
                set => xAssignAndRegCollection(ref mDevices, value);
            }

            [XmlIgnore]
            public IEnumerable<IFloorElement> AllSubElements => Devices;
            [XmlIgnore]
            public IEnumerable<FloorViewDevice> SubDevices => Devices;
            [XmlIgnore]
            public string Description => Resources.FloorSection;
            [XmlIgnore]
            public string ChildDescription => Resources.Device;

            public FloorViewSection()
            {
                Devices = new SettingsList<FloorViewDevice>();
            }

            public IFloorElement AddSub()
            {
                var dev = new FloorViewDevice();
                Devices.Add(dev);
                return dev;
            }

            /// <summary>
            /// A child that is not a FloorViewDevice is passed on as null.
            /// </summary>
            public void RemoveSub(IFloorElement sub)
            {
                Devices.RemoveByRef(sub as FloorViewDevice);
            }

            public FloorViewDevice AddDevice()
            {
                var edev = new FloorViewDevice();
                Devices.Add(edev);
                return edev;
            }

            /// <summary>
            /// Returns a fresh, empty section.
            /// </summary>
            protected override ISettings xNew()
            {
                return new FloorViewSection();
            }
        }
        #endregion
    }
}
