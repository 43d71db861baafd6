/*
 * Defines the configuration objects for one panel family: the panel, its loops, loop zones, panel
 * zones, devices and scheduled tests, all nested inside SISettings. ECPanel owns the loops, panel
 * zones and tests. Each ECLoop owns its devices and loop zones, and ECTest decides which calendar
 * dates it falls on. Every class follows the same settings pattern: xNew creates an empty
 * instance, xCopyFrom copies fields and collections, xEquals and xHashCode compare and hash the
 * same fields, and xEnumerateSubSettings exposes the child settings. After loading, ECPanel adds a
 * panel zone for every zone number its loops use.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System;
using Lorletor.SI.Config.Properties;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire;
using Lorletor.Panels.FireAll;
using Lorletor.Panels.EasiCheckAll;

namespace Lorletor.SI.Config
{
	public partial class SISettings : SettingsIdentifiable
	{
		/// <summary>
		/// A scheduled test: which zone it covers, when it first runs, how it repeats (Interval
		/// units of IntervalMode) and its Duration.
		/// </summary>
		public class ECTest : SettingsIdentifiable
		{
			/// <summary>
			/// Zone number value used when a test is not tied to one zone; the constructor starts
			/// every test with it.
			/// </summary>
			public const int ALL_ZONES = 0;

            public int ZoneNumber
            {
                get;set;
            }
            
            public DateTime Time 
            {
                get; set;
            }

            public int Interval
            {
                get;set;
            }

            /// <summary>
            /// Holds an INTERVALMODE value as an int, so values outside the enum can be stored;
            /// sToString turns those into an empty string and AppliesToDate returns false for them.
            /// </summary>
            public int IntervalMode
            {
                get;set;
            }

            public int Duration
            {
                get;set;
            }

            /// <summary>
            /// Text built from Interval and IntervalMode, with no stored value. For DontRepeat it
            /// is only the mode name; otherwise Resources.TextSpaceText is formatted with, for
            /// example, 2 and the Weeks text. The setter discards whatever is assigned.
            /// </summary>
            public string IntervalDisplay 
            {
                get
                {
                    if (IntervalMode == (int)INTERVALMODE.DontRepeat) return sToString((INTERVALMODE)IntervalMode);
                    return string.Format(Resources.TextSpaceText, Interval, sToString((INTERVALMODE)IntervalMode));
                }
                set { }
            }
            /// <summary>
            /// Time formatted with Resources.DateFormat; like IntervalDisplay, assigning to it has
            /// no effect.
            /// </summary>
            public string TimeDisplay
            {
                get
                {
                    return Time.ToString(Resources.DateFormat);
                }
                set { }
            }

            public enum INTERVALMODE
			{
				DontRepeat,Days,Weeks,Months,Years
			}

			/// <summary>
			/// Defaults: all zones, no start date (DateTime.MinValue), no repeat, Duration 10.
			/// </summary>
			public ECTest()
			{
                ZoneNumber = ALL_ZONES;
                Time =  DateTime.MinValue;
                Interval = 0;
                IntervalMode = (int)INTERVALMODE.DontRepeat;
                Duration = 10;
			}

            /// <summary>
            /// Maps a repeat mode to its localized name; any value outside the enum gives an empty
            /// string.
            /// </summary>
            public static string sToString(INTERVALMODE mode)
            {
                switch (mode)
                {
                    case INTERVALMODE.Days:
                        return Resources.Days;
                    case INTERVALMODE.DontRepeat:
                        return Resources.None;
                    case INTERVALMODE.Months:
                        return Resources.Months;
                    case INTERVALMODE.Weeks:
                        return Resources.Weeks;
                    case INTERVALMODE.Years:
                        return Resources.Years;
                    default:
                        return String.Empty ;
                }
            }

			/// <summary>
			/// Tells whether the test falls on the calendar day of target. Only the date part of
			/// Time is used, and an Interval of 0 means a single run on Time's date whatever the
			/// mode. For Days and Weeks the day difference must divide evenly by the interval. For
			/// example, Time on 1 March with Interval 2 in Days matches 5 March (diff -4, -4 % 2 ==
			/// 0) but not 4 March (diff -3).
			/// </summary>
			public bool AppliesToDate(DateTime target)
			{
                // This check comes before the mode switch, so an Interval of 0 never reaches the
                // modulo operations below.
                if (Interval == 0)
                {
                    return ((Time.Date.Equals(target.Date)));
                }
                else if (target < Time.Date) return false;
				
                // Because earlier targets have already returned false, diff is zero or negative. A
                // remainder of zero still marks a match, since -14 % 7 yields 0.
                TimeSpan diff=Time.Date-target.Date;

                switch ((INTERVALMODE)IntervalMode)
				{
					case INTERVALMODE.Days:
                        return diff.TotalDays % Interval == 0.0;
					case INTERVALMODE.Months:
						// The day of month has to match exactly, so a test set on the 31st only
						// matches months that have a 31st.
						if (target.Day!=Time.Day)
                            return false;
						// Months are counted from year zero so that the difference crosses year
						// boundaries. For example, 15 Nov 2020 to 15 Feb 2021 is 3 months, which
						// matches an Interval of 3.
						int timeMonths=Time.Year*12+Time.Month;
						int targetMonths=target.Year*12+target.Month;
						return (timeMonths-targetMonths)%Interval==0;
					case INTERVALMODE.Weeks:
                        return diff.TotalDays % (Interval * 7) == 0.0;                   
					case INTERVALMODE.Years:
						// Day and month must both match Time, and the year gap must divide by
						// Interval.
						return target.Day==Time.Day && target.Month==Time.Month && (Time.Year-target.Year)%Interval==0;
				    case INTERVALMODE.DontRepeat:
                        return target.Date.Equals(Time.Date);
                    default:
                        return false;
				}
			}



			#region Serialization
			protected override ISettings xNew()
			{
				return new ECTest();
			}

			/// <summary>
			/// Copies every test field from obj and throws InvalidCastException when obj is not an
			/// ECTest. Base fields are copied first.
			/// </summary>
			protected override void xCopyFrom(Settings obj)
			{
				base.xCopyFrom(obj);
				ECTest destObj=obj as ECTest;
				if(destObj==null) 
					throw new InvalidCastException();
                ZoneNumber = destObj.ZoneNumber;
                Time = destObj.Time;
                Interval = destObj.Interval;
                IntervalMode = destObj.IntervalMode;
                Duration = destObj.Duration;
			}
			
			/// <summary>
			/// Compares the same five fields that xCopyFrom copies and xHashCode mixes. Any
			/// mismatch, or a non-ECTest argument, is handed to xRetNotEqual.
			/// </summary>
			protected override bool xEquals(Settings obj)
			{
				if(!base.xEquals(obj))return xRetNotEqual();				
				ECTest destObj=obj as ECTest;
				if(destObj==null)
                    return xRetNotEqual();

                if (!ZoneNumber.Equals(destObj.ZoneNumber) ||
                    !Time.Equals(destObj.Time) 
                    || !Interval.Equals(destObj.Interval)
                    || !IntervalMode.Equals(destObj.IntervalMode)
                    || !Duration.Equals(destObj.Duration)) return xRetNotEqual();
				return true;
			}
			
			
			protected override int xHashCode()
			{
				// XOR of the base hash and every compared field, so objects that are equal under
				// xEquals hash alike.
				return base.xHashCode() 
                    ^ ZoneNumber.GetHashCode() 
                    ^ Time.GetHashCode() 
                    ^ Interval.GetHashCode() 
                    ^ IntervalMode.GetHashCode()
                    ^ Duration.GetHashCode();
			}
			

			#endregion Serialization
		}

		/// <summary>
		/// Panel configuration: its loops, panel-level zones and scheduled tests, plus the
		/// input-mode and RF settings.
		/// </summary>
		public class ECPanel : Panel
		{
			/// <summary>
			/// Stored in InputMode as an int; sToString gives the display text.
			/// </summary>
			public enum INPUTMODE{DoNothing,SystemDisable,EmergencyMode}

			/// <summary>
			/// The three collection fields are only assigned through their property setters, which
			/// route the value through xAssignAndRegCollection.
			/// </summary>
			private SettingsList<ECLoop> mLoops;
			private SettingsList<ECZone> mZones;
			private SettingsList<ECTest> mEcTests;
			
			public SettingsList<ECLoop> Loops
			{
				get { return mLoops; }
                set { xAssignAndRegCollection(ref mLoops, value); }
			}

			public SettingsList<ECZone> Zones
			{
				get { return mZones; }
                set { xAssignAndRegCollection(ref mZones, value); }
			}

			public SettingsList<ECTest> ECTests
			{
				get { return mEcTests; }
                set { xAssignAndRegCollection(ref mEcTests, value); }
			}

			public bool UseAddress
			{
				get;set;
			}

            public int InputMode
            {
                get;set;
            }

            public int RFSerial
            {
                get;
                set;
            }

            public int RFSystemFreq
            {
                get;
                set;
            }

            public int RFSystemID
            {
                get;
                set;
            }

            public int RFOffsetCalibrationRSSI
            {
                get;
                set;
            }

            public int RFOffsetCalibrationFreq
            {
                get;
                set;
            }

            /// <summary>
            /// Gives 0 when UseAddress is off; otherwise the inherited Address. The setter ignores
            /// any value assigned to it.
            /// </summary>
            public int AddressDisplay
			{
				get
				{
					if(!UseAddress)
						return 0;
					return Address;
				}
				set {}
			}


			/// <summary>
			/// Reads a "Tests" element, a wrapper holding a list of tests, into ECTests. Its getter
			/// returns null, so XmlSerializer reads this element but never writes it; ECTests is
			/// written under its own name.
			/// </summary>
			[XmlElement("Tests")]
			public ZOld_ECTests ZOld_Tests
			{
				get { return null; }
				set
				{
					// ECTests is cleared first and then replaced by the wrapper's list only when
					// both the wrapper and its list are present.
					ECTests=null;
					if(value!=null && value.Tests!=null)
					{
						ECTests=value.Tests;
					}
				}
			}
            /// <summary>
            /// Maps an input mode to its localized name; values outside the enum give an empty
            /// string.
            /// </summary>
            public static string sToString(INPUTMODE mode)
            {
                switch (mode)
                {
                    case INPUTMODE.DoNothing:
                        return Resources.DoNothing;
                    case INPUTMODE.EmergencyMode:
                        return Resources.EmergencyMode;
                    case INPUTMODE.SystemDisable:
                        return Resources.SystemDisable;
                    default:
                        return String.Empty ;
                }
            }
			/// <summary>
			/// The collections are created through the setters so they get registered. InputMode
			/// starts at SystemDisable and the RF fields start at 0.
			/// </summary>
			public ECPanel()
			{
				Loops=new SettingsList<ECLoop>();
				Zones=new SettingsList<ECZone>();
                ECTests = new SettingsList<ECTest>();
				UseAddress=false;
                InputMode = (int)INPUTMODE.SystemDisable;
                
                RFSerial = 0;
                RFSystemFreq = 0;
                RFSystemID = 0;
                RFOffsetCalibrationRSSI = 0;
                RFOffsetCalibrationFreq = 0;
			}


            /// <summary>
            /// Sorts Address and Zones properties
            /// </summary>
            public override void SortAndRemoveDuplicates()
            {
                // Each loop sorts and de-duplicates its own devices and loop zones before the
                // panel's zones are handled.
                foreach(var l in Loops)
                {
                    l.SortAndRemoveDuplicates();
                }

                // Keyed by zone number, so the first zone seen for a number wins and later
                // duplicates are dropped. For example, zones 3, 1, 3 become 1, 3, keeping the
                // first 3.
                SortedList<int, ECZone> zones = new SortedList<int, ECZone>();
                foreach (var z in Zones)
                {
                    if (!zones.ContainsKey(z.Number)) zones.Add(z.Number, z);
                }
                Zones.Clear();
                Zones.AddRange(zones.Values);
            }


            /// <summary>
            /// Linear search returning the first panel zone with this number, or null if none has
            /// it.
            /// </summary>
            public ECZone FindZone(int number)
			{
				foreach(ECZone zone in Zones)
				{
					if(zone.Number==number)
						return zone;
				}
				return null;				
			}

			/// <summary>
			/// Linear search returning the first loop with this number, or null if none has it.
			/// </summary>
			public ECLoop FindLoop(int number)
			{
				foreach(ECLoop loop in Loops)
				{
					if(loop.Number==number)
						return loop;
				}
				return null;				
			}


            #region * Normalize *
			/// <summary>
			///  Make sure all zones in the devices and zones lists are in the zones list
			/// </summary>
            public void NormalizeZones()
            {
                // Keys are every zone number used by a device or loop zone on any loop; a value
                // stays null until a matching panel zone is found.
                Dictionary<int, ECZone> zonesNeeded = new Dictionary<int, ECZone>();
                foreach (var l in Loops)
                {
                    foreach (var d in l.Devices)
                    {
                        zonesNeeded[d.ZoneNumber] = null;
                    }
                    foreach (var z in l.Zones)
                    {
                        zonesNeeded[z.Number] = null;
                    }
                }

                // Panel zones whose numbers no loop uses are left in place; this method only adds
                // zones and never removes them.
                foreach (var z in Zones.ToArray())
                {
                    if (zonesNeeded.ContainsKey(z.Number)) zonesNeeded[z.Number] = z;
                }
                // Each number still mapped to null gets a new panel zone named from
                // Resources.GroupNumber. For example, devices in zones 1 and 2, a loop zone 5 and
                // an existing panel zone 2 lead to new zones 1 and 5. New zones are appended
                // unsorted.
                foreach (var kvp in zonesNeeded)
                {
                    if (kvp.Value == null)
                    {
                        ECZone z = new ECZone();
                        z.Number = kvp.Key;
                        z.Text = String.Format(Resources.GroupNumber, kvp.Key);
                        Zones.Add(z);
                    }
                } 
			}
            #endregion * Normalize *


            #region * PanelBase *

            /// <summary>
            /// Returns a lazy sequence. The sorted branch uses OrderBy, which is stable, so loops
            /// sharing a number keep their list order.
            /// </summary>
            public override IEnumerable<Loop> EnumerateLoops(bool sort)
            {
                return EnumerateECLoops(sort);
            }
            public IEnumerable<ECLoop> EnumerateECLoops(bool sort)
            {
                if (sort)
                {
                    foreach(var z in Loops.OrderBy(r => r.Number))
                    {
                        yield return z;
                    }
                }
                else
                {
                    foreach (var z in Loops)
                    {
                        yield return z;
                    }
                }
            }

            public override IEnumerable<Zone> EnumerateZones(bool sort)
            {
                return EnumerateECZones(sort);
            }

            public IEnumerable<ECZone> EnumerateECZones(bool sort)
            {
                if (sort)
                {
                    foreach (var z in Zones.OrderBy(r => r.Number))
                    {
                        yield return z;
                    }
                }
                else
                {
                    foreach (var z in Zones)
                    {
                        yield return z;
                    }
                }
            }



            /// <summary>
            /// Only builds the loop; it joins the panel only when it is passed to AddLoop.
            /// </summary>
            public override Loop CreateNewLoop(int number)
            {
                return new ECLoop() { Number = number };
            }
            public override Zone CreateNewZone(int number)
            {
                return new ECZone() { Number = number };
            }
            /// <summary>
            /// The cast throws InvalidCastException for any Loop that is not an ECLoop, and the
            /// same holds for AddZone with a non-ECZone.
            /// </summary>
            public override void AddLoop(Loop loop)
            {
                Loops.Add((ECLoop)loop);
            }
            public override void AddZone(Zone zone)
            {
                Zones.Add((ECZone)zone);
            }

            public override Type GetPanelBaseType()
            {
                return typeof(EasiCheckPanel);
            }
            #endregion * PanelBase *

			#region Serialization
			protected override ISettings xNew()
			{
				return new ECPanel();
			}

			/// <summary>
			/// Copies the scalar settings, then replaces all three collections with copies from
			/// sSafeCopy. The copies are assigned through the setters, so they are registered.
			/// </summary>
			protected override void xCopyFrom(Settings obj)
			{
				base.xCopyFrom(obj);
				ECPanel destObj=obj as ECPanel;
				if(destObj==null) 
					throw new InvalidCastException();
				UseAddress=destObj.UseAddress;
                InputMode=destObj.InputMode;
                RFSerial = destObj.RFSerial;
                RFSystemFreq = destObj.RFSystemFreq;
                RFSystemID = destObj.RFSystemID;
                RFOffsetCalibrationRSSI = destObj.RFOffsetCalibrationRSSI;
                RFOffsetCalibrationFreq = destObj.RFOffsetCalibrationFreq;

				Loops=Settings.sSafeCopy(destObj.Loops);
				Zones=Settings.sSafeCopy(destObj.Zones);
                ECTests = Settings.sSafeCopy(destObj.ECTests);

			}
			
			protected override bool xEquals(Settings obj)
			{
				if(!base.xEquals(obj))return xRetNotEqual();				
				ECPanel destObj=obj as ECPanel;
				if(destObj==null)
				    return xRetNotEqual();

				if(!UseAddress.Equals(destObj.UseAddress) 
                    || !InputMode.Equals(destObj.InputMode)
                    || !RFSerial.Equals(destObj.RFSerial)
                    || !RFSystemFreq.Equals(destObj.RFSystemFreq)
                    || !RFSystemID.Equals(destObj.RFSystemID)
                    || !RFOffsetCalibrationRSSI.Equals(destObj.RFOffsetCalibrationRSSI)
                    || !RFOffsetCalibrationFreq.Equals(destObj.RFOffsetCalibrationFreq)) 
                    return xRetNotEqual();

				// The collections are compared only after every scalar matches. Loops, zones and
				// tests must all be equal, otherwise the result comes from xRetNotEqual.
				return 
                    Loops.AllEquals(destObj.Loops) &&
					Zones.AllEquals(destObj.Zones) &&
                    ECTests.AllEquals(destObj.ECTests) 
                    || xRetNotEqual();
			}
			
			
			/// <summary>
			/// Mixes the same fields and collections that xEquals compares, so equal panels hash
			/// alike.
			/// </summary>
			protected override int xHashCode()
			{
				return base.xHashCode() ^ UseAddress.GetHashCode() 
				^ Lorletor.Utils.XML.Collections.GetHashCode(Loops) 
				^ Lorletor.Utils.XML.Collections.GetHashCode(Zones)
                ^ Lorletor.Utils.XML.Collections.GetHashCode(ECTests)
				^ InputMode.GetHashCode() 
                ^ RFSerial.GetHashCode()
                ^ RFSystemFreq.GetHashCode()
                ^ RFSystemID.GetHashCode()
                ^ RFOffsetCalibrationRSSI.GetHashCode()
                ^ RFOffsetCalibrationFreq.GetHashCode();
			}

			/// <summary>
			/// Yields the base sub-settings first, then loops, panel zones and tests, in that
			/// order.
			/// </summary>
			protected override IEnumerable<ISettings> xEnumerateSubSettings()
			{
				foreach(ISettings x in base.xEnumerateSubSettings())
					yield return x;
				foreach(ISettings x in Settings.sSafeEnumerate(Loops))
					yield return x;
				foreach(ISettings x in Settings.sSafeEnumerate(Zones))
					yield return x;
                foreach (ISettings x in Settings.sSafeEnumerate(ECTests))
					yield return x;
			}

            /// <summary>
            /// Runs after a load has finished, so every zone number referenced by loaded devices
            /// and loop zones has a panel zone.
            /// </summary>
            protected override void xPostLoadProcessing()
            {
                base.xPostLoadProcessing();
                NormalizeZones();
            }


			#endregion Serialization
		}

		/// <summary>
		/// One loop on the panel, holding its devices and the zones defined on it.
		/// </summary>
		public class ECLoop : Loop 
		{
			private SettingsList<ECDevice> mDevices;
			private SettingsList<ECLoopZone> mZones;


			public SettingsList<ECDevice> Devices
			{
				get{return mDevices;}
                set { xAssignAndRegCollection(ref mDevices, value); }
			}

			public SettingsList<ECLoopZone> Zones
			{
				get { return mZones; }
                set { xAssignAndRegCollection(ref mZones, value); }
			}
			
			public ECLoop()
			{
				Devices=new SettingsList<ECDevice>();
				Zones=new SettingsList<ECLoopZone>();
			}
			

            /// <summary>
            /// Sorts Address and Zones properties
            /// </summary>
            public override void SortAndRemoveDuplicates()
            {
                // Keyed by address, so the first device at each address survives and the list
                // comes back in ascending address order. Loop zones are then handled the same way
                // by number.
                SortedList<int, ECDevice> devices = new SortedList<int, ECDevice>();
                foreach (var d in Devices)
                {
                    if (!devices.ContainsKey(d.Address)) devices.Add(d.Address, d);
                }
                Devices.Clear();
                Devices.AddRange(devices.Values);

                SortedList<int, ECLoopZone> zones = new SortedList<int, ECLoopZone>();
                foreach (var z in Zones)
                {
                    if (!zones.ContainsKey(z.Number)) zones.Add(z.Number, z);
                }
                Zones.Clear();
                Zones.AddRange(zones.Values);
            }



            #region * PanelBase *


            /// <summary>
            /// Returns a lazy sequence; the sorted branch orders devices by address.
            /// </summary>
            public IEnumerable<ECDevice> EnumerateECDevices(bool sort)
            {
                if (sort)
                {
                    foreach (var d in Devices.OrderBy(r => r.Address))
                    {
                        yield return d;
                    }
                }
                else
                {
                    foreach (var d in Devices)
                    {
                        yield return d;
                    }
                }
            }

            public override IEnumerable<Device> EnumerateDevices(bool sort)
            {
                return EnumerateECDevices(sort);
            }

            public IEnumerable<ECLoopZone> EnumerateECLoopZones(bool sort)
            {
                if (sort)
                {
                    foreach (var z in Zones.OrderBy(r => r.Number))
                    {
                        yield return z;
                    }
                }
                else
                {
                    foreach (var z in Zones)
                    {
                        yield return z;
                    }
                }
            }

            /// <summary>
            /// Removes any device already at this address first, so the loop keeps at most one
            /// device per address. The device argument is used only to set IsScael through a type
            /// check, and a null argument gives false.
            /// </summary>
            public override Device AddDevice(int address, int zone, string text, Lorletor.Devices.Common.Device device, int deviceTypeID)
            {
                DeleteDevices(new List<int>(new int[] { address }));
                ECDevice d = new ECDevice();
                d.Text = text;
                d.Address = address;
                d.ZoneNumber = zone;
                d.TypeID = deviceTypeID;
                d.IsScael = device is IScaelType;
                Devices.Add(d);
                return d;
            }
            public override void DeleteDevices(List<int> addresses)
            {
                // Iterates a snapshot, so removing devices does not disturb the loop over the
                // list.
                foreach (ECDevice device in Devices.ToArray())
                {
                    if (addresses.Contains(device.Address))
                        Devices.RemoveByRef(device);
                }
            }
            public override void DeleteAllDevices()
            {
                Devices.Clear();
            }
            /// <summary>
            /// Opens a gap of count addresses at address. Devices at or above the start address
            /// move up by count, and any device left above maxAddress is removed. For example, with
            /// address 5, count 2 and max 10, a device at 5 moves to 7 and one at 9 moves to 11 and
            /// is dropped.
            /// </summary>
            public override void InsertDevices(int address, int maxAddress, int count)
            {
                foreach (ECDevice device in Devices.ToArray())
                {
                    //if device is at/above the start address, move it up by count
                    if (device.Address >= address) device.Address += count;
                    //if device is above the max address, delete it
                    if (device.Address > maxAddress) Devices.RemoveByRef(device);
                }
            }


            /// <summary>
            /// Changes the zone of every device whose address is listed; addresses with no device
            /// are ignored.
            /// </summary>
            public override void MoveToZone(List<int> addresses, int zone)
            {
                foreach (ECDevice device in Devices)
                {
                    if (addresses.Contains(device.Address))
                    {
                        device.ZoneNumber = zone;
                    }
                }
            }
            /// <summary>
            /// Deletes the listed addresses and closes the gap above them. Only devices above the
            /// highest listed address move down, by the number of listed addresses. For example,
            /// removing 3 and 4 moves a device at 6 to 4 and leaves a device at 2 alone. An empty
            /// list leaves every device unchanged.
            /// </summary>
            public override void RemoveAddresses(List<int> addresses)
            {
                int max = -1;
                foreach (int a in addresses)
                {
                    max = Math.Max(a, max);
                }
                foreach (ECDevice device in Devices.ToArray())
                {
                    if (addresses.Contains(device.Address))
                    {
                        Devices.RemoveByRef(device);
                    }
                    else if (device.Address > max)
                    {
                        device.Address -= addresses.Count;
                    }
                }
            }


            public override int CountDevices()
            {
                return Devices.Count;
            }

            public override int CountZones()
            {
                return Zones.Count;
            }
            #endregion * PanelBase *

            /// <summary>
            /// Linear search returning the first loop zone with this number, or null if none has
            /// it.
            /// </summary>
            public ECLoopZone FindZone(int number)
            {
                foreach (ECLoopZone zone in Zones)
                {
                    if (zone.Number == number)
                        return zone;
                }
                return null;
            }

            #region Serialization
            protected override ISettings xNew()
			{
				return new ECLoop();
			}

			/// <summary>
			/// Base fields are copied first, then the device and zone lists are replaced with
			/// copies from sSafeCopy. A non-ECLoop argument throws InvalidCastException.
			/// </summary>
			protected override void xCopyFrom(Settings obj)
			{
				base.xCopyFrom(obj);
				ECLoop destObj=obj as ECLoop;
				if(destObj==null) 
					throw new InvalidCastException();

				Devices=Settings.sSafeCopy(destObj.Devices);
				Zones=Settings.sSafeCopy(destObj.Zones);
			}
			
			
			protected override bool xEquals(Settings obj)
			{
				if(!base.xEquals(obj))return xRetNotEqual();				
				ECLoop destObj=obj as ECLoop;
				if(destObj==null)
				    return xRetNotEqual();

                // Both lists must be equal; otherwise the result comes from xRetNotEqual.
                return Devices.AllEquals(destObj.Devices) &&
                        Zones.AllEquals(destObj.Zones)
                     || xRetNotEqual();
			}
			
			
			protected override int xHashCode()
			{
				return base.xHashCode() 
				^ Lorletor.Utils.XML.Collections.GetHashCode(Devices) 
				^ Lorletor.Utils.XML.Collections.GetHashCode(Zones);
			}
			
			/// <summary>
			/// Yields the base sub-settings, then devices, then loop zones.
			/// </summary>
			protected override IEnumerable<ISettings> xEnumerateSubSettings()
			{
				foreach(ISettings x in base.xEnumerateSubSettings())
					yield return x;
				foreach(ISettings x in Settings.sSafeEnumerate(Devices))
					yield return x;
				foreach(ISettings x in Settings.sSafeEnumerate(Zones))
					yield return x;

			}

			#endregion Serialization
		}

        /// <summary>
        /// Adds nothing to LoopZone except creating its own type in xNew, so copies keep the
        /// ECLoopZone type.
        /// </summary>
        public class ECLoopZone : LoopZone
        {
            protected override ISettings xNew()
            {
                return new ECLoopZone();
            }
        }

		/// <summary>
		/// Adds nothing to Zone except creating its own type in xNew, so copies keep the ECZone
		/// type.
		/// </summary>
		public class ECZone : Zone
		{
			protected override ISettings xNew()
			{
				return new ECZone();
			}
		}

		/// <summary>
		/// A device on a loop, with its electrical figures, cell data and the IsScael flag that
		/// AddDevice sets.
		/// </summary>
		public class ECDevice : Device
		{
            /// <summary>
            /// Cells starts at 1; every other added field starts at zero or false.
            /// </summary>
            public ECDevice()
            {
                IgnoreCurrent = false;
				Current=0;
                Cells = 1;
                CellTypeID = 0;
				Voltage=0;
				Power=0;
                IsScael = false;
            }

            public bool IgnoreCurrent
            {
                get;set;
            }
            public int Current
            {
                get;set;
            }

            public int Cells
            {
                get;set;
            }
            public int CellTypeID
            {
                get;set;
            }

            public int Voltage
            {
                get;set;
            }
            public int Power
            {
                get;set;
            }

            public bool IsScael
            {
                get;set;
            }

			#region Serialization
			protected override ISettings xNew()
			{
				return new ECDevice();
			}

			/// <summary>
			/// Copies the seven added fields after the base ones. A non-ECDevice argument throws
			/// InvalidCastException.
			/// </summary>
			protected override void xCopyFrom(Settings obj)
			{
				base.xCopyFrom(obj);
				ECDevice destObj=obj as ECDevice;
				if(destObj==null) 
					throw new InvalidCastException();

				IgnoreCurrent=destObj.IgnoreCurrent;
				Current=destObj.Current;
                Cells = destObj.Cells;
                CellTypeID = destObj.CellTypeID;
				Voltage=destObj.Voltage;
				Power=destObj.Power;
                IsScael = destObj.IsScael;
			}
			
			/// <summary>
			/// All seven added fields must match after the base comparison; otherwise the result
			/// comes from xRetNotEqual.
			/// </summary>
			protected override bool xEquals(Settings obj)
			{
				if(!base.xEquals(obj))return xRetNotEqual();				
				ECDevice destObj=obj as ECDevice;
				if(destObj==null)
				    return xRetNotEqual();
				return	(IgnoreCurrent==destObj.IgnoreCurrent	&&
						Current==destObj.Current			&&
                        Cells == destObj.Cells &&
                        CellTypeID == destObj.CellTypeID &&
						Voltage==destObj.Voltage			&&
						Power==destObj.Power) &&
                        IsScael==destObj.IsScael
				|| xRetNotEqual();
			}
			
			
			/// <summary>
			/// XOR of the base hash with the same seven fields that xEquals compares.
			/// </summary>
			protected override int xHashCode()
			{
				return base.xHashCode() 
					^ IgnoreCurrent.GetHashCode() 
                    ^ Current.GetHashCode() 
                    ^ Cells.GetHashCode()
                    ^ CellTypeID.GetHashCode()
					^ Voltage.GetHashCode(	)
					^ Power.GetHashCode()
                    ^ IsScael.GetHashCode();
			}


			#endregion Serialization
		}


		/// <summary>
		/// Wrapper for a test list, read through ECPanel.ZOld_Tests, whose setter moves its Tests
		/// into ECPanel.ECTests.
		/// </summary>
		public class ZOld_ECTests : SettingsIdentifiable
		{
			private SettingsList<SISettings.ECTest> mTests;

			public SettingsList<SISettings.ECTest> Tests 
            {
                get
                {
                    return mTests;
                }
                set { xAssignAndRegCollection(ref mTests, value); }
            }

			public ZOld_ECTests()
			{
				Tests=new SettingsList<ECTest>();
			}


            #region Serialization
            protected override ISettings xNew()
			{
				return new ZOld_ECTests();
			}

			/// <summary>
			/// Replaces Tests with a copy from sSafeCopy, assigned through the setter. A
			/// non-ZOld_ECTests argument throws InvalidCastException.
			/// </summary>
			protected override void xCopyFrom(Settings obj)
			{
				base.xCopyFrom(obj);
				ZOld_ECTests destObj=obj as ZOld_ECTests;
				if(destObj==null) 
					throw new InvalidCastException();

				Tests=Settings.sSafeCopy(destObj.Tests);
			}
			
			protected override bool xEquals(Settings obj)
			{
				if(!base.xEquals(obj))return xRetNotEqual();				
				ZOld_ECTests destObj=obj as ZOld_ECTests;
				if(destObj==null)
					return xRetNotEqual();

				// object.Equals treats two null lists as equal and exactly one null as unequal;
				// otherwise it calls the list's own Equals.
				return object.Equals(Tests, destObj.Tests)
				|| xRetNotEqual();
			}
			
			
			protected override int xHashCode()
			{
				return base.xHashCode() ^ Settings.sSafeHash(Tests);
			}

			/// <summary>
			/// Yields the base sub-settings followed by each test in the list.
			/// </summary>
			protected override IEnumerable<ISettings> xEnumerateSubSettings()
			{
				foreach(ISettings x in base.xEnumerateSubSettings())
					yield return x;
				foreach(ISettings x in Settings.sSafeEnumerate(Tests))
					yield return x;
			}

            #endregion Serialization
        }
	}
}
