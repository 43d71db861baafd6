/*
 * Holds the settings of a hybrid unit and its attached devices, plus the RSSI readings nested in
 * the device state. RSSIInt32 readings can be folded into running minimums and maximums with
 * UpdateMin/UpdateMax, summed into an RSSIInt64 total with AddToTotal, and averaged with
 * UpdateAverage. Strengths are derived as received minus background, floored at zero.
 * HybridSettings is saved and loaded as XML. Loading deserialises a fresh instance, trims its
 * device list to MAX_DEVICES and copies it into the caller's object. Copying, equality, hashing
 * and sub-settings enumeration all cover the port, the hybrid state and the device list.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Lorletor.Devices.Fire;
using Lorletor.Utils.XML;
using EAC = Lorletor.Panels.EasiCheckAll;
using Panels = Lorletor.Panels.EasiCheckAll;
using EFA = Lorletor.Panels.FireAll;
using EFS = Lorletor.SI.Config;
namespace Lorletor.SI.Config
{
	public partial class SISettings : SettingsIdentifiable
	{
		public partial class DeviceState : Settings
		{
			/// <summary>
			/// Members take the default underlying values 0 to 3 in declaration order, so
			/// reordering them changes any stored or compared numeric value.
			/// </summary>
			public enum DISABLESTATE
			{
				AddressEnabled,
				InputStageDisabled,
				OutputStageDisabled,
				AddressDisabled
			}

			public enum SounderControl
			{
				/// <summary>
				/// SounderBeacon (192) is the bitwise union of SounderOnly (128) and BeaconOnly
				/// (64), so testing either bit against it succeeds.
				/// </summary>
				SounderBeacon = 192,
				SounderOnly = 128,
				BeaconOnly = 64
			}

			/// <summary>
			/// One set of signal readings: background and received levels for both the device side
			/// and the hybrid side, with a strength for each.
			/// </summary>
			public class RSSIInt32 : Settings
			{
				public int BgDevice { get; set; } = 0;


				public int BgHybrid { get; set; } = 0;


				public int RecvDevice { get; set; } = 0;


				public int RecvHybrid { get; set; } = 0;


				public int StrengthDevice { get; set; } = 0;


				public int StrengthHybrid { get; set; } = 0;


				public RSSIInt32()
				{
					BgDevice = (BgHybrid = (RecvDevice = (RecvHybrid = (StrengthDevice = (StrengthHybrid = 0)))));
				}

				/// <summary>
				/// When firstOne is true, every field is copied from rhs rather than compared.
				/// Without this, the zeros set by the constructor would win every Math.Min and pin
				/// the minimum at 0 for positive readings.
				/// </summary>
				public void UpdateMin(RSSIInt32 rhs, bool firstOne)
				{
					if (firstOne)
					{
						BgDevice = rhs.BgDevice;
						BgHybrid = rhs.BgHybrid;
						RecvDevice = rhs.RecvDevice;
						RecvHybrid = rhs.RecvHybrid;
						StrengthDevice = rhs.StrengthDevice;
						StrengthHybrid = rhs.StrengthHybrid;
					}
					else
					{
						BgDevice = Math.Min(BgDevice, rhs.BgDevice);
						BgHybrid = Math.Min(BgHybrid, rhs.BgHybrid);
						RecvDevice = Math.Min(RecvDevice, rhs.RecvDevice);
						RecvHybrid = Math.Min(RecvHybrid, rhs.RecvHybrid);
						StrengthDevice = Math.Min(StrengthDevice, rhs.StrengthDevice);
						StrengthHybrid = Math.Min(StrengthHybrid, rhs.StrengthHybrid);
					}
				}

				/// <summary>
				/// The firstOne seeding mirrors UpdateMin, so a series of negative readings is not
				/// held at the initial 0 by Math.Max.
				/// </summary>
				public void UpdateMax(RSSIInt32 rhs, bool firstOne)
				{
					if (firstOne)
					{
						BgDevice = rhs.BgDevice;
						BgHybrid = rhs.BgHybrid;
						RecvDevice = rhs.RecvDevice;
						RecvHybrid = rhs.RecvHybrid;
						StrengthDevice = rhs.StrengthDevice;
						StrengthHybrid = rhs.StrengthHybrid;
					}
					else
					{
						BgDevice = Math.Max(BgDevice, rhs.BgDevice);
						BgHybrid = Math.Max(BgHybrid, rhs.BgHybrid);
						RecvDevice = Math.Max(RecvDevice, rhs.RecvDevice);
						RecvHybrid = Math.Max(RecvHybrid, rhs.RecvHybrid);
						StrengthDevice = Math.Max(StrengthDevice, rhs.StrengthDevice);
						StrengthHybrid = Math.Max(StrengthHybrid, rhs.StrengthHybrid);
					}
				}

				/// <summary>
				/// Strength is received minus background, clamped at zero. For example, received 60
				/// and background 45 gives 15, while received 40 and background 55 gives 0 rather
				/// than -15.
				/// </summary>
				public void CalculateStrengths()
				{
					StrengthDevice = Math.Max(0, RecvDevice - BgDevice);
					StrengthHybrid = Math.Max(0, RecvHybrid - BgHybrid);
				}

				/// <summary>
				/// Writes the six fields comma-separated in a fixed order; SetByText reads the same
				/// order back.
				/// </summary>
				public string GenText()
				{
					return string.Format("{0},{1},{2},{3},{4},{5}", BgDevice, BgHybrid, RecvDevice, RecvHybrid, StrengthDevice, StrengthHybrid);
				}

				/// <summary>
				/// Blank fields parse as 0, so "1,,3,4,5,6" sets BgHybrid to 0. Fewer than six
				/// fields throws FormatException, fields beyond the sixth are ignored, and a
				/// non-numeric field makes int.Parse throw before any property is changed.
				/// </summary>
				public void SetByText(string text)
				{
					List<int> list = new List<int>();
					string[] array = text.Split(',');
					foreach (string text2 in array)
					{
						if (string.IsNullOrEmpty(text2))
						{
							list.Add(0);
							continue;
						}
						list.Add(int.Parse(text2));
					}
					if (list.Count < 6)
					{
						throw new FormatException();
					}
					BgDevice = list[0];
					BgHybrid = list[1];
					RecvDevice = list[2];
					RecvHybrid = list[3];
					StrengthDevice = list[4];
					StrengthHybrid = list[5];
				}

				protected override ISettings xNew()
				{
					return new RSSIInt32();
				}

				/// <summary>
				/// Throws InvalidCastException when obj is not an RSSIInt32, after the base class
				/// has already copied its own part.
				/// </summary>
				protected override void xCopyFrom(Settings obj)
				{
					base.xCopyFrom(obj);
					RSSIInt32 rhs = obj as RSSIInt32;
					if (rhs == null)
					{
						throw new InvalidCastException();
					}
					BgDevice = rhs.BgDevice;
					BgHybrid = rhs.BgHybrid;
					RecvDevice = rhs.RecvDevice;
					RecvHybrid = rhs.RecvHybrid;
					StrengthDevice = rhs.StrengthDevice;
					StrengthHybrid = rhs.StrengthHybrid;
				}

				/// <summary>
				/// Returns through xRetNotEqual on the first field that differs, after the base
				/// comparison and the type check.
				/// </summary>
				protected override bool xEquals(Settings obj)
				{
					if (!base.xEquals(obj))
					{
						return xRetNotEqual();
					}
					RSSIInt32 rhs = obj as RSSIInt32;
					if (rhs == null)
					{
						return xRetNotEqual();
					}
					if (!BgDevice.Equals(rhs.BgDevice))
					{
						return xRetNotEqual();
					}
					if (!BgHybrid.Equals(rhs.BgHybrid))
					{
						return xRetNotEqual();
					}
					if (!RecvDevice.Equals(rhs.RecvDevice))
					{
						return xRetNotEqual();
					}
					if (!RecvHybrid.Equals(rhs.RecvHybrid))
					{
						return xRetNotEqual();
					}
					if (!StrengthDevice.Equals(rhs.StrengthDevice))
					{
						return xRetNotEqual();
					}
					if (!StrengthHybrid.Equals(rhs.StrengthHybrid))
					{
						return xRetNotEqual();
					}
					return true;
				}

				/// <summary>
				/// Combines the base hash with each field by XOR, covering the same fields that
				/// xEquals compares.
				/// </summary>
				protected override int xHashCode()
				{
					int num = base.xHashCode();
					num ^= BgDevice.GetHashCode();
					num ^= BgHybrid.GetHashCode();
					num ^= RecvDevice.GetHashCode();
					num ^= RecvHybrid.GetHashCode();
					num ^= StrengthDevice.GetHashCode();
					return num ^ StrengthHybrid.GetHashCode();
				}
			}

			public partial class RSSIInt64 : Settings
			{
				/// <summary>
				/// Adds each field into the running total. The fields are widened to long here, so
				/// the totals of many readings can exceed the int range without wrapping.
				/// </summary>
				public void AddToTotal(RSSIInt32 rhs)
				{
					BgDevice += rhs.BgDevice;
					BgHybrid += rhs.BgHybrid;
					RecvDevice += rhs.RecvDevice;
					RecvHybrid += rhs.RecvHybrid;
					StrengthDevice += rhs.StrengthDevice;
					StrengthHybrid += rhs.StrengthHybrid;
				}

				/// <summary>
				/// With a count of zero, every field is set to 0 instead of dividing. Otherwise
				/// each field is its total divided by count using integer division: a total of 7
				/// over a count of 2 gives 3.
				/// </summary>
				public void UpdateAverage(RSSIInt64 total, long count)
				{
					if (count == 0L)
					{
						BgDevice = 0L;
						BgHybrid = 0L;
						RecvDevice = 0L;
						RecvHybrid = 0L;
						StrengthDevice = 0L;
						StrengthHybrid = 0L;
						return;
					}
					BgDevice = total.BgDevice / count;
					BgHybrid = total.BgHybrid / count;
					RecvDevice = total.RecvDevice / count;
					RecvHybrid = total.RecvHybrid / count;
					StrengthDevice = total.StrengthDevice / count;
					StrengthHybrid = total.StrengthHybrid / count;
				}

				/// <summary>
				/// Same clamped difference as the RSSIInt32 version, computed on the long fields.
				/// </summary>
				public void CalculateStrengths()
				{
					StrengthDevice = Math.Max(0L, RecvDevice - BgDevice);
					StrengthHybrid = Math.Max(0L, RecvHybrid - BgHybrid);
				}

				protected override ISettings xNew()
				{
					return new RSSIInt64();
				}

				protected override void xCopyFrom(Settings obj)
				{
					base.xCopyFrom(obj);
					RSSIInt64 rhs = obj as RSSIInt64;
					if (rhs == null)
					{
						throw new InvalidCastException();
					}
					BgDevice = rhs.BgDevice;
					BgHybrid = rhs.BgHybrid;
					RecvDevice = rhs.RecvDevice;
					RecvHybrid = rhs.RecvHybrid;
					StrengthDevice = rhs.StrengthDevice;
					StrengthHybrid = rhs.StrengthHybrid;
				}

				protected override bool xEquals(Settings obj)
				{
					if (!base.xEquals(obj))
					{
						return xRetNotEqual();
					}
					RSSIInt64 rhs = obj as RSSIInt64;
					if (rhs == null)
					{
						return xRetNotEqual();
					}
					if (!BgDevice.Equals(rhs.BgDevice))
					{
						return xRetNotEqual();
					}
					if (!BgHybrid.Equals(rhs.BgHybrid))
					{
						return xRetNotEqual();
					}
					if (!RecvDevice.Equals(rhs.RecvDevice))
					{
						return xRetNotEqual();
					}
					if (!RecvHybrid.Equals(rhs.RecvHybrid))
					{
						return xRetNotEqual();
					}
					if (!StrengthDevice.Equals(rhs.StrengthDevice))
					{
						return xRetNotEqual();
					}
					if (!StrengthHybrid.Equals(rhs.StrengthHybrid))
					{
						return xRetNotEqual();
					}
					return true;
				}

				protected override int xHashCode()
				{
					int num = base.xHashCode();
					num ^= BgDevice.GetHashCode();
					num ^= BgHybrid.GetHashCode();
					num ^= RecvDevice.GetHashCode();
					num ^= RecvHybrid.GetHashCode();
					num ^= StrengthDevice.GetHashCode();
					return num ^ StrengthHybrid.GetHashCode();
				}
			}
		}

		/// <summary>
		/// Settings for one hybrid unit and its attached devices. Only the hybrid state and the
		/// device list are serialised; Port is not.
		/// </summary>
		public class HybridSettings : SettingsIdentifiable
		{
			/// <summary>
			/// Upper bound on the device list. CreateDefaultDevices fills up to this count, and
			/// sLoad trims to it.
			/// </summary>
			public const int MAX_DEVICES = 32;

			private HybridState mHybrid = new HybridState();

			private SettingsList<DeviceState> mDevices = new SettingsList<DeviceState>(MAX_DEVICES);

			/// <summary>
			/// Marked XmlIgnore, so sSave does not write it. An instance created by deserialisation
			/// keeps the string.Empty initializer, and that value is what sLoad copies across.
			/// </summary>
			[XmlIgnore]
			public string Port = string.Empty;

			public HybridState Hybrid
			{
				get
				{
					return mHybrid;
				}
				// The public setter lets XmlSerializer assign the deserialised hybrid state.
				set
				{
					mHybrid = value;
				}
			}

			public SettingsList<DeviceState> Devices => mDevices;

			/// <summary>
			/// Null slots are skipped; the result is true as soon as one commissioned device is
			/// found.
			/// </summary>
			[XmlIgnore]
			public bool AnyDeviceCommissioned
			{
				get
				{
					foreach (DeviceState device in mDevices)
					{
						if (device != null && device.IsCommissioned)
						{
							return true;
						}
					}
					return false;
				}
			}

			/// <summary>
			/// A null slot counts as not retrieved. With an empty device list, the result depends
			/// only on the hybrid state.
			/// </summary>
			[XmlIgnore]
			public bool AllRetrieved
			{
				get
				{
					if (!mHybrid.IsRetrieved)
					{
						return false;
					}
					foreach (DeviceState device in mDevices)
					{
						if (device == null || !device.IsRetrieved)
						{
							return false;
						}
					}
					return true;
				}
			}

			/// <summary>
			/// Only commissioned devices are checked. Each device's Type is converted to int and
			/// mapped to a category through RFDevices.sGetCategory.
			/// </summary>
			[XmlIgnore]
			public bool HasAnyBoosters
			{
				get
				{
					foreach (DeviceState device in mDevices)
					{
						if (device != null && device.IsCommissioned)
						{
							RFDevices.DEVITECATEGORY category = RFDevices.sGetCategory((int)device.Type);
							if (category == RFDevices.DEVITECATEGORY.Booster)
							{
								return true;
							}
						}
					}
					return false;
				}
			}

			/// <summary>
			/// Devices in the DetectorAV category count as sounders here, as well as devices in the
			/// Sounder category.
			/// </summary>
			[XmlIgnore]
			public bool HasAnySounders
			{
				get
				{
					foreach (DeviceState device in mDevices)
					{
						if (device != null && device.IsCommissioned)
						{
							RFDevices.DEVITECATEGORY category = RFDevices.sGetCategory((int)device.Type);
							if (category == RFDevices.DEVITECATEGORY.Sounder || category == RFDevices.DEVITECATEGORY.DetectorAV)
							{
								return true;
							}
						}
					}
					return false;
				}
			}

			/// <summary>
			/// True if the hybrid or any single device has been retrieved, unlike AllRetrieved,
			/// which needs every one of them.
			/// </summary>
			[XmlIgnore]
			public bool HasAnyData
			{
				get
				{
					if (mHybrid != null && mHybrid.IsRetrieved)
					{
						return true;
					}
					foreach (DeviceState device in mDevices)
					{
						if (device != null && device.IsRetrieved)
						{
							return true;
						}
					}
					return false;
				}
			}

			public HybridSettings()
			{
			}

			/// <summary>
			/// File.Create overwrites any existing file at path; the stream is closed when
			/// serialisation finishes or throws.
			/// </summary>
			public static void sSave(HybridSettings settings, string path)
			{
				using (FileStream destination = File.Create(path))
				{
					sSave(settings, destination);
				}
			}

			/// <summary>
			/// A TextWriter is used as-is. Any other destination is cast to Stream, so an argument
			/// of another type throws InvalidCastException.
			/// </summary>
			public static void sSave(HybridSettings settings, object destination)
			{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(HybridSettings));
				if (destination is TextWriter textWriter)
				{
					xmlSerializer.Serialize(textWriter, settings);
				}
				else
				{
					xmlSerializer.Serialize((Stream)destination, settings);
				}
			}

			public static void sLoad(HybridSettings settings, string path, bool si2xxMode)
			{
				using (FileStream source = File.OpenRead(path))
				{
					sLoad(settings, source, si2xxMode);
				}
			}

			/// <summary>
			/// A TextReader source is read directly; any other source is cast to Stream. The result
			/// is copied into the existing settings object rather than returned, so references the
			/// caller already holds stay valid.
			/// </summary>
			public static void sLoad(HybridSettings settings, object source, bool si2xxMode)
			{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(HybridSettings));
				HybridSettings hybridSettings = ((!(source is TextReader textReader)) ? (xmlSerializer.Deserialize((Stream)source) as HybridSettings) : (xmlSerializer.Deserialize(textReader) as HybridSettings));
				// The surplus is removed from the front of the list, so the last MAX_DEVICES
				// entries are kept. For example, 40 loaded devices lose the first 8.
				if (hybridSettings.Devices.Count > MAX_DEVICES)
				{
					hybridSettings.Devices.RemoveRange(0, hybridSettings.Devices.Count - MAX_DEVICES);
				}
				settings.CopyFrom(hybridSettings);
			}

			public void ResetRSSI()
			{
				foreach (DeviceState device in mDevices)
				{
					device.ResetRSSI();
				}
			}

			public void ResetStatus()
			{
				Hybrid.ResetStatus();
			}

			/// <summary>
			/// Adds devices from the current count up to MAX_DEVICES, addressed by their one-based
			/// position. With 5 existing devices, addresses 6 through 32 are added. A null list is
			/// first replaced by a new list registered through xAssignAndRegCollection.
			/// </summary>
			public void CreateDefaultDevices()
			{
				if (mDevices == null)
				{
					xAssignAndRegCollection(ref mDevices, new SettingsList<DeviceState>());
				}
				for (int i = mDevices.Count; i < MAX_DEVICES; i++)
				{
					DeviceState deviceState = new DeviceState();
					deviceState.Address = (byte)(i + 1);
					mDevices.Add(deviceState);
				}
			}

			protected override ISettings xNew()
			{
				return new HybridSettings();
			}

			/// <summary>
			/// The hybrid state and the device list are taken through sSafeCopy rather than by
			/// plain reference assignment.
			/// </summary>
			protected override void xCopyFrom(Settings obj)
			{
				base.xCopyFrom(obj);
				HybridSettings hybridSettings = obj as HybridSettings;
				if (hybridSettings == null)
				{
					throw new InvalidCastException();
				}
				Port = hybridSettings.Port;
				mHybrid = sSafeCopy(hybridSettings.mHybrid);
				mDevices = sSafeCopy(hybridSettings.mDevices);
			}

			protected override bool xEquals(Settings obj)
			{
				if (!base.xEquals(obj))
				{
					return xRetNotEqual();
				}
				HybridSettings hybridSettings = obj as HybridSettings;
				if (hybridSettings == null)
				{
					return xRetNotEqual();
				}
				if (!Port.Equals(hybridSettings.Port))
				{
					return xRetNotEqual();
				}
				// object.Equals treats two null hybrid states as equal and a single null as
				// unequal, before calling Equals on the instances.
				if (!object.Equals(mHybrid, hybridSettings.mHybrid))
				{
					return xRetNotEqual();
				}
				if (!mDevices.AllEquals(hybridSettings.mDevices))
				{
					return xRetNotEqual();
				}
				return true;
			}

			protected override int xHashCode()
			{
				int num = base.xHashCode();
				num ^= sSafeHash(Port);
				num ^= sSafeHash(mHybrid);
				return num ^ Collections.GetHashCode(mDevices);
			}

			/// <summary>
			/// Yields the base class's sub-settings first, then the hybrid state if it is present,
			/// then every device that sSafeEnumerate returns for the list.
			/// </summary>
			protected override IEnumerable<ISettings> xEnumerateSubSettings()
			{
				IEnumerator<ISettings> enumerator = base.xEnumerateSubSettings().GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						ISettings current = enumerator.Current;
						yield return current;
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
				if (mHybrid != null)
				{
					yield return mHybrid;
				}
				enumerator = sSafeEnumerate(mDevices).GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						ISettings current2 = enumerator.Current;
						yield return current2;
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// A floor element that also owns a set of FloorViewDevice entries, which AddDevice
		/// extends.
		/// </summary>
		public interface IFloorDevices : IFloorElement, ISettingsIdentifiable, ISettings, ICloneable, IViewModel, INotifyPropertyChanged, IPostLoadProcessing
		{
			IEnumerable<FloorViewDevice> SubDevices { get; }

			FloorViewDevice AddDevice();
		}

		/// <summary>
		/// A drawable floor-plan element with colours, a border, text and an image, holding child
		/// elements that are added and removed through AddSub and RemoveSub.
		/// </summary>
		public interface IFloorElement : ISettingsIdentifiable, ISettings, ICloneable, IViewModel, INotifyPropertyChanged, IPostLoadProcessing
		{
			Color BackColor { get; set; }

			Color BorderColor { get; set; }

			int BorderWidth { get; set; }

			Color TextBackColor { get; set; }

			Color TextColor { get; set; }

			FloorViewImage Image { get; }

			IEnumerable<IFloorElement> AllSubElements { get; }

			string Description { get; }

			string ChildDescription { get; }

			string Text { get; set; }

			IFloorElement AddSub();

			void RemoveSub(IFloorElement sub);
		}

		/// <summary>
		/// Flags and allocation data for objects whose zone groups may be built automatically.
		/// </summary>
		public interface IRequireAutoZGBuild
		{
			bool HasUserChosenAutoZGMode { get; set; }

			bool LastChosenZGWasAutoZGMode { get; set; }

			bool IsUsingAutomaticZoneGroups { get; set; }

			bool AreAutomaticZoneGroupsUnpacked { get; set; }

			SettingsList<AllocatedEntry> Allocated { get; set; }

			int MaxAllocation { get; }
		}
	}
}
