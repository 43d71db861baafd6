/*
 * Holds one panel's configuration as an object graph and moves it between three places: a serial
 * link to the panel, a relational database and XML. DownloadFromPanel reads checksummed packets in
 * a fixed order into Zones and panel. SaveToPanel writes them back in that order, then sends
 * optional contexts chosen by the panel's firmware version. SaveToDatabase and LoadFromDatabase
 * map the graph to tables, linking child rows through the last inserted ID. The X-prefixed
 * properties turn the keyed dictionaries into arrays for XML. The packet sizes, the Encoding and
 * the running CRC in allData are shared state, so each transfer must start with the version and
 * packet-size exchange.
 */
namespace Lorletor.Panel.ConfigTransfer.UK;
using Utils;
using static Utils.Checksums;
using Utils.Threads;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using Properties;

/// <summary>
/// Combines the data model with the transfer engine. The nested classes hold the configuration, and
/// the outer class holds the transfer state (port, packet sizes, encoding, CRC) plus the zone
/// table, which is kept outside Panel.
/// </summary>
public class PanelConfig : LongRunningTaskOld, IAmCancellable, IAmCheckable
{
	/// <summary>
	/// Thrown by writeAndChecksum as soon as the panel answers a written packet with
	/// ResultCode.BadData, which ends the transfer without further retries.
	/// </summary>
	public class BadDataException : Exception
	{
		public override string Message
		{
			get
			{
				return "BadData packet received - aborting";
			}
		}
	}

	/// <summary>
	/// A zone as a number and a name. Both downloads and the database loader key PanelConfig.Zones
	/// by Number, so a repeated number replaces the earlier zone.
	/// </summary>
	public class Zone : IAmCheckable
	{
		public byte Number;

		public string Name;

		public override string ToString()
		{
			return string.Format(Resources.ZoneNameNumber, Name, Number);
		}

		/// <summary>
		/// Builds one instance of every CheckZone subclass found by Checks, passing this zone, and
		/// runs it. Each subclass needs a public constructor taking a single Zone. A
		/// CheckFailureWarning puts the check object in warnings and a CheckFailureError puts it in
		/// errors. Any other exception leaves the method, and the checks after it do not run.
		/// </summary>
		public void SanityCheck(bool deMode, List<CheckBase> errors, List<CheckBase> warnings)
		{
			foreach (Type item in Checks<CheckZone>())
			{
				CheckZone checkZone = item.GetConstructor(new Type[1] { typeof(Zone) }).Invoke(new object[1] { this }) as CheckZone;
				try
				{
					checkZone.PerformCheck(deMode);
				}
				catch (CheckFailureWarning)
				{
					warnings.Add(checkZone);
				}
				catch (CheckFailureError)
				{
					errors.Add(checkZone);
				}
			}
		}
	}

	/// <summary>
	/// A group of (panel address, zone number) entries. Number is 1-based, and the group is stored
	/// in Panel.ZoneGroups at index Number − 1. ZoneGroupID is −1 for groups built from panel
	/// packets and holds the database key for groups loaded from tblZoneGroups.
	/// </summary>
	public class ZoneGroup : IAmCheckable
	{
		/// <summary>
		/// One member of a zone group. ZoneGroupZoneID is −1 when the entry came from the panel.
		/// </summary>
		public class Entry
		{
			public int ZoneGroupZoneID;

			public int PanelAddress;

			public int ZoneNumber;
		}

		public int ZoneGroupID;

		public List<Entry> Entries = new List<Entry>();

		public int Number;

		public override string ToString()
		{
			return sToString(Number);
		}

		/// <summary>
		/// Static so a group number can be labelled without building a ZoneGroup.
		/// </summary>
		public static string sToString(int Number)
		{
			return string.Format(Resources.ZoneGroupNumber, Number);
		}

		/// <summary>
		/// Same check pattern as Zone.SanityCheck. It runs every CheckZoneGroup subclass, each of
		/// which needs a constructor taking a ZoneGroup.
		/// </summary>
		public void SanityCheck(bool deMode, List<CheckBase> errors, List<CheckBase> warnings)
		{
			foreach (Type item in Checks<CheckZoneGroup>())
			{
				CheckZoneGroup checkZoneGroup = item.GetConstructor(new Type[1] { typeof(ZoneGroup) }).Invoke(new object[1] { this }) as CheckZoneGroup;
				try
				{
					checkZoneGroup.PerformCheck(deMode);
				}
				catch (CheckFailureWarning)
				{
					warnings.Add(checkZoneGroup);
				}
				catch (CheckFailureError)
				{
					errors.Add(checkZoneGroup);
				}
			}
		}
	}

	/// <summary>
	/// A loop device with its inputs and outputs, each keyed by sub-address. Its Loop
	/// back-reference is what places it on a panel.
	/// </summary>
	public class Device : IAmCheckable
	{
		/// <summary>
		/// One input of a device. Loop and Address repeat the owning device's location because each
		/// input packet carries them on its own.
		/// </summary>
		public class Input
		{
			/// <summary>
			/// Isolate targets for this input. A download fills in at most eight non-zero bytes,
			/// and an upload can send no more than eight.
			/// </summary>
			[XmlArrayItem("Address")]
			public List<byte> IsolateList = new List<byte>();

			public byte Loop;

			public byte Address;

			public byte SubAddress;

			/// <summary>
			/// Sent in the low four bits of the input flag byte. On download it is masked with 0xF,
			/// so only values 0 to 15 come from the panel.
			/// </summary>
			public TriggerType Trigger;

			/// <summary>
			/// Bit 0x10 of the input flag byte. NonLatching below is bit 0x20.
			/// </summary>
			public bool DayNight;

			public bool NonLatching;

			public override string ToString()
			{
				return string.Format(Resources.InputLoopAddressInputTrigger, Loop, Address, SubAddress, Trigger);
			}
		}

		/// <summary>
		/// One output of a device with up to three stages on the wire. Stage position in Stages,
		/// counted from 1, is the stage number stored in the database.
		/// </summary>
		public class Output
		{
			/// <summary>
			/// Written to the low four bits of a stage's second control byte. AnyZone2Devices is 9,
			/// Zones | Global, and the database stores it by setting both the Zone and Global
			/// columns.
			/// </summary>
			public enum AddressListType
			{
				Zones = 1,
				Panels = 2,
				Devices = 4,
				Global = 8,
				AnyZone2Devices = 9
			}

			/// <summary>
			/// One activation stage of an output, with its flags, timing and up to sixteen target
			/// address bytes.
			/// </summary>
			public class Stage
			{
				[XmlArrayItem("Address")]
				public List<byte> Addresses = new List<byte>();

				/// <summary>
				/// Always the opposite of Pulsing. The empty setter lets XML and the readers assign
				/// the value without changing anything, so Pulsing alone decides both.
				/// </summary>
				public bool Continuous
				{
					get
					{
						return !Pulsing;
					}
					set
					{
					}
				}

				public bool Pulsing;

				public bool DoubleKnock;

				/// <summary>
				/// Gates DelayDuration. When false the getter reports 0 while the stored value is
				/// kept, so setting the flag later brings the stored delay back.
				/// </summary>
				public bool DelayDurationNonZero;

				private byte _delayDuration;

				/// <summary>
				/// Example: the setter stores 5 while DelayDurationNonZero is false, and the getter
				/// returns 0. Once the flag is set, it returns 5.
				/// </summary>
				public byte DelayDuration
				{
					get
					{
						if (DelayDurationNonZero)
						{
							return _delayDuration;
						}
						return 0;
					}
					set
					{
						_delayDuration = value;
					}
				}

				public bool Coincidence;

				public bool DelayOverride;

				public AddressListType ListType;

				/// <summary>
				/// Defaults to true. A download for firmware below 3.3.51 forces true, and
				/// EnsureT1T2DependentIsDefault refuses anything else for such panels.
				/// </summary>
				public bool T1T2Dependent = true;

				/// <summary>
				/// OffDuration and OnDuration each take four bits of the third stage byte, used
				/// only for firmware below 3.3.51.
				/// </summary>
				public byte OffDuration;

				public byte OnDuration;

				public bool ExcludeFromEvac;
			}

			public byte Address;

			public byte Loop;

			public byte SubAddress;

			/// <summary>
			/// Not serialized. selectOutputs adds one for each allocated address row of the output.
			/// </summary>
			[XmlIgnore]
			public byte StageCount = 0;

			public List<Stage> Stages = new List<Stage>();

			/// <summary>
			/// Appends one description per stage, numbered from 1, after the output's location.
			/// </summary>
			public override string ToString()
			{
				string text = string.Format(Resources.OutputLoopAddressOutput, Loop, Address, SubAddress);
				int num = 1;
				foreach (Stage stage in Stages)
				{
					text += string.Format(Resources.OutputStageDesc, num, (stage.Pulsing ? Resources.Pulsing : Resources.Continuous), stage.DoubleKnock ? Resources.DoubleKnock : string.Empty, stage.DelayDuration, stage.Coincidence ? Resources.Coincidence : string.Empty, stage.DelayOverride ? Resources.DelayOverrideNoSpace : string.Empty, stage.ListType);
					num++;
				}
				return text;
			}
		}

		/// <summary>
		/// Address within the loop, and the key in Loop.Devices.
		/// </summary>
		public byte Address;

		/// <summary>
		/// Zero is written to the database as NULL. On load, selectDevices falls back to the device
		/// address through COALESCE.
		/// </summary>
		public byte ZoneAddress;

		/// <summary>
		/// Zone number. getDevices stores the wire byte plus one. sendDevices and the database
		/// store the value as it is.
		/// </summary>
		public byte Zone;

		/// <summary>
		/// Back-reference to the owning loop, used by ToString to reach the panel address. It is
		/// left out of XML.
		/// </summary>
		[XmlIgnore]
		public Loop Loop;

		/// <summary>
		/// Device type byte. getDevices maps wire values 28–31 to 32–35, and sendDevices maps 32–35
		/// back down except for panel type 10.
		/// </summary>
		public byte Type;

		/// <summary>
		/// Packed settings. insertDevice takes the low three bits as sensitivity for devices with
		/// outputs (bits 4–6 being the tone) and the low six bits otherwise. selectDevices repacks
		/// them the same way.
		/// </summary>
		public byte Data;

		public string Text;

		/// <summary>
		/// Read from the supported-device table. Only devices with this set add to the loop input
		/// and output counts, have their inputs and outputs sent, and are sanity checked.
		/// </summary>
		public bool Upload2Panel;

		[XmlIgnore]
		public Dictionary<byte, Input> Inputs = new Dictionary<byte, Input>();

		/// <summary>
		/// XML view of Inputs. The setter rebuilds the dictionary keyed by SubAddress, so a later
		/// element with the same sub-address replaces an earlier one.
		/// </summary>
		[XmlArray("Inputs")]
		public Input[] XInputs
		{
			get
			{
				Input[] array = new Input[Inputs.Count];
				Inputs.Values.CopyTo(array, 0);
				return array;
			}
			set
			{
				Inputs = new Dictionary<byte, Input>(value.Length);
				Input[] array = value;
				foreach (Input input in array)
				{
					Inputs[input.SubAddress] = input;
				}
			}
		}

		[XmlIgnore]
		public Dictionary<byte, Output> Outputs = new Dictionary<byte, Output>();

		/// <summary>
		/// XML view of Outputs. It rebuilds the dictionary keyed by SubAddress, just as XInputs
		/// does.
		/// </summary>
		[XmlArray("Outputs")]
		public Output[] XOutputs
		{
			get
			{
				Output[] array = new Output[Outputs.Count];
				Outputs.Values.CopyTo(array, 0);
				return array;
			}
			set
			{
				Outputs = new Dictionary<byte, Output>(value.Length);
				Output[] array = value;
				foreach (Output output in array)
				{
					Outputs[output.SubAddress] = output;
				}
			}
		}

		/// <summary>
		/// 24-bit radio serial. Null unless the device packet flags it or the database column is
		/// set.
		/// </summary>
		public int? RFSerial;

		/// <summary>
		/// Null when the wire byte is zero or the column is NULL.
		/// </summary>
		public byte? SourceAddress;

		/// <summary>
		/// Database key of the device row, filled only by selectDevices.
		/// </summary>
		[XmlIgnore]
		public int ZonedDeviceID;

		public override string ToString()
		{
			return string.Format(Resources.PanelLoopAddressDevice, Loop.Panel.Address, Loop.Number, Address, Text);
		}

		/// <summary>
		/// Runs every CheckDevice subclass against this device, sorting failures into errors or
		/// warnings as the other SanityCheck methods do.
		/// </summary>
		public void SanityCheck(bool deMode, List<CheckBase> errors, List<CheckBase> warnings)
		{
			foreach (Type item in Checks<CheckDevice>())
			{
				CheckDevice checkDevice = item.GetConstructor(new Type[1] { typeof(Device) }).Invoke(new object[1] { this }) as CheckDevice;
				try
				{
					checkDevice.PerformCheck(deMode);
				}
				catch (CheckFailureWarning)
				{
					warnings.Add(checkDevice);
				}
				catch (CheckFailureError)
				{
					errors.Add(checkDevice);
				}
			}
		}

	}

	/// <summary>
	/// A loop of a panel holding its devices and the counts that tell the panel how many packets of
	/// each kind follow.
	/// </summary>
	public class Loop : IAmCheckable
	{
		public byte Number;

		/// <summary>
		/// Number of devices announced for the loop. getDevices adds this up over all loops to know
		/// how many device packets to read.
		/// </summary>
		[XmlIgnore]
		public int AddressCount;

		/// <summary>
		/// Null until getLoops, selectDevices or the XAddresses setter assigns it.
		/// </summary>
		[XmlIgnore]
		public Dictionary<byte, Device> Devices;

		[XmlIgnore]
		public Panel Panel;

		/// <summary>
		/// XML view of Devices keyed by Address. The setter also resets AddressCount to the number
		/// of distinct addresses.
		/// </summary>
		[XmlArray("Devices")]
		public Device[] XAddresses
		{
			get
			{
				Device[] array = new Device[Devices.Count];
				Devices.Values.CopyTo(array, 0);
				return array;
			}
			set
			{
				Devices = new Dictionary<byte, Device>(value.Length);
				Device[] array = value;
				foreach (Device device in array)
				{
					Devices[device.Address] = device;
				}
				AddressCount = Devices.Count;
			}
		}

		/// <summary>
		/// Inputs, Isolates and Outputs come from the loop packet on download. On database load
		/// they are incremented by selectInputs and selectOutputs, and sendLoops sends them as the
		/// number of packets that will follow.
		/// </summary>
		[XmlIgnore]
		public ushort Inputs;

		[XmlIgnore]
		public ushort Isolates;

		[XmlIgnore]
		public ushort Outputs;

		/// <summary>
		/// The panel reference is required because ToString and the device ToString read
		/// Panel.Address through it.
		/// </summary>
		public Loop(Panel p)
		{
			Panel = p;
		}

		public override string ToString()
		{
			return string.Format(Resources.PanelLoopDevsInputsIsolatesOutputs, Panel.Address, Number, Devices.Count, Inputs, Isolates, Outputs);
		}

		/// <summary>
		/// Runs the loop's own checks first and then checks only the devices marked Upload2Panel.
		/// </summary>
		public void SanityCheck(bool deMode, List<CheckBase> errors, List<CheckBase> warnings)
		{
			foreach (Type item in Checks<CheckLoop>())
			{
				CheckLoop checkLoop = item.GetConstructor(new Type[1] { typeof(Loop) }).Invoke(new object[1] { this }) as CheckLoop;
				try
				{
					checkLoop.PerformCheck(deMode);
				}
				catch (CheckFailureWarning)
				{
					warnings.Add(checkLoop);
				}
				catch (CheckFailureError)
				{
					errors.Add(checkLoop);
				}
			}
			foreach (Device value in Devices.Values)
			{
				if (value.Upload2Panel)
				{
					value.SanityCheck(deMode, errors, warnings);
				}
			}
		}
	}

	/// <summary>
	/// The panel itself, with its loops, panel-level I/O, zone groups, fan controllers and raw data
	/// parts.
	/// </summary>
	public class Panel : IAmCheckable
	{
		/// <summary>
		/// An (address, loop) pair, sent as two consecutive bytes in panel input and output
		/// packets.
		/// </summary>
		public class PanelAddress
		{
			public byte Address;

			public byte Loop;
		}

		/// <summary>
		/// Per-panel zone base address. It travels as 16 bits, low byte first, and 1 counts as the
		/// default.
		/// </summary>
		public class ZoneBaseAddress
		{
			public byte PanelAddress;

			public int BaseAddress;

			public override string ToString()
			{
				return string.Format(Resources.ZoneBaseAddressPanelNo, PanelAddress);
			}
		}

		/// <summary>
		/// A panel-level output keyed by OutputTypeID. It uses the same flag bits and
		/// list-type/delay byte as a device output stage.
		/// </summary>
		public class PanelOutput
		{
			/// <summary>
			/// The list types a panel output supports. The database stores them as the byZone,
			/// byAddress and Global columns.
			/// </summary>
			public enum PanelAddressListType
			{
				Zones = 1,
				Devices = 4,
				Global = 8
			}

			public OutputTypeID ID;

			public bool Pulsing;

			public bool DoubleKnock;

			public bool DelayDurationNonZero;

			private byte _delayDuration;

			public bool Coincidence;

			public bool DelayOverride;

			public PanelAddressListType ListType;

			[XmlArrayItem("Address")]
			public List<PanelAddress> Addresses = new List<PanelAddress>();

			/// <summary>
			/// Always !Pulsing. The setter ignores its value, as it does on Stage.
			/// </summary>
			public bool Continuous
			{
				get
				{
					return !Pulsing;
				}
				set
				{
				}
			}

			/// <summary>
			/// Returns 0 unless DelayDurationNonZero is set, as on Stage.
			/// </summary>
			public byte DelayDuration
			{
				get
				{
					if (DelayDurationNonZero)
					{
						return _delayDuration;
					}
					return 0;
				}
				set
				{
					_delayDuration = value;
				}
			}

			public override string ToString()
			{
				return string.Format(Resources.PanelOutputDesc, ID, (Pulsing ? Resources.Pulsing : Resources.Continuous), (DoubleKnock ? Resources.DoubleKnock : string.Empty), (int)DelayDuration, (Coincidence ? Resources.Coincidence : string.Empty), (DelayOverride ? Resources.DelayOverrideNoSpace : string.Empty), ListType);
			}
		}

		/// <summary>
		/// A panel-level input with its trigger and up to eight (address, loop) targets.
		/// </summary>
		public class PanelInput
		{
			[XmlArrayItem("Address")]
			public List<PanelAddress> Addresses = new List<PanelAddress>();

			public InputTypeID ID;

			public TriggerType Trigger;

			public override string ToString()
			{
				return "PanelInput";
			}
		}

		/// <summary>
		/// A notification appliance circuit setting. Number is 1-based and chooses the bit position
		/// in the UL flag bytes and the slot in the cadence array.
		/// </summary>
		public class PanelNac
		{
			public int Number;

			public bool Silence;

			public bool Fire;

			public bool Aux;

			public bool Supervisory;

			public byte Cadence;
		}

		/// <summary>
		/// A panel relay. Number is 1-based and chooses the bit position in the UL relay flag
		/// bytes.
		/// </summary>
		public class PanelRelay
		{
			public int Number;

			public bool Silence;

			public bool Fire;

			public bool Supervisory;

			public bool Trouble;
		}

		/// <summary>
		/// An integrated fan controller and its inputs, both keyed by their Index.
		/// </summary>
		public class IntegratedFanController
		{
			public byte Index;

			/// <summary>
			/// XML view of IFCInputs. The setter re-keys the inputs by their Index.
			/// </summary>
			[XmlArray("IntegratedFanControllerInputs")]
			public IntegratedFanControllerInput[] XIFCIs
			{
				get
				{
					return new List<IntegratedFanControllerInput>(IFCInputs.Values).ToArray();
				}
				set
				{
					IFCInputs = new Dictionary<byte, IntegratedFanControllerInput>(value.Length);
					foreach (IntegratedFanControllerInput ifci in value)
					{
						IFCInputs[ifci.Index] = ifci;
					}
				}
			}

			[XmlIgnore]
			public Dictionary<byte, IntegratedFanControllerInput> IFCInputs = new Dictionary<byte, IntegratedFanControllerInput>();

			/// <summary>
			/// A fan controller input. TargetPanel, TargetLoop and TargetAddr are set together, as
			/// are the three Confirm values. Senders test only TargetAddr and ConfirmAddr and then
			/// read the other two with .Value.
			/// </summary>
			public class IntegratedFanControllerInput
			{
				public byte? TargetPanel;

				public byte? TargetLoop;

				public byte? TargetAddr;

				public byte? ConfirmPanel;

				public byte? ConfirmLoop;

				public byte? ConfirmAddr;

				public string Label;

				public byte Index;
			}
		}

		/// <summary>
		/// An opaque payload received in contexts 7–9. It is stored and sent back unchanged under
		/// the same context and packet IDs.
		/// </summary>
		public class PanelDataPart
		{
			public byte ContextID;

			public byte PacketID;

			public byte[] Data;

			public override string ToString()
			{
				return string.Format(Resources.PanelDataNoOfNo, ContextID, PacketID);
			}
		}

		/// <summary>
		/// Values are the wire IDs and the database PanelOutputTypeID. Nothing is defined for 4 to
		/// 6.
		/// </summary>
		public enum OutputTypeID
		{
			FPE = 1,
			FRE,
			AuxRelay,
			FireBrigade1 = 7,
			FireBrigade2,
			FaultRelay,
			Sounder1,
			Sounder2
		}

		/// <summary>
		/// Starts at 4. selectPanelInputs adds 3 to the database PanelInputTypeID, so 1 maps to
		/// Input1.
		/// </summary>
		public enum InputTypeID
		{
			Input1 = 4,
			Input2,
			Input3
		}

		public byte Address;

		/// <summary>
		/// Loaded as the highest panel Address in tblPanel and sent at panel attribute byte 49.
		/// </summary>
		public byte NetworkSize;

		public string Name;

		/// <summary>
		/// Number of loop packets getLoops reads, taken from panel attribute byte 34.
		/// </summary>
		[XmlIgnore]
		public int LoopCount;

		/// <summary>
		/// Defaults to 1. The transfer code tests it against 10, the value of RFPANEL_TYPEID, to
		/// skip zone groups and the device type remapping.
		/// </summary>
		public byte PanelTypeID = 1;

		/// <summary>
		/// 24-bit radio serial, sent low byte first at panel attribute bytes 61–63. XML stores it
		/// through XRFSerial as hex.
		/// </summary>
		[XmlIgnore]
		public int RFSerial;

		public byte RFSystemID;

		public byte RFSystemFreq;

		public byte RFFreqCalibOff;

		public byte RFRSSICalibOff;

		/// <summary>
		/// Entries for every panel in the network, not only this one. insertPanel picks the entry
		/// whose PanelAddress equals Address.
		/// </summary>
		public List<ZoneBaseAddress> ZoneBaseAddresses = new List<ZoneBaseAddress>();

		/// <summary>
		/// Raw context data parts in receive order. sendPanelData relies on parts of one context
		/// being adjacent.
		/// </summary>
		public List<PanelDataPart> PanelData = new List<PanelDataPart>();

		/// <summary>
		/// Stored in the database as a byte.
		/// </summary>
		public enum SendPanelDataMode
		{
			Ask,
			AlwaysSend,
			AlwaysNever
		}


		/// <summary>
		/// 250 fixed slots indexed by group number − 1. A null slot stands for the default group
		/// whose single entry is panel 0 with zone number = group number.
		/// </summary>
		[XmlArray("ZoneGroups")]
        public ZoneGroup[] ZoneGroups = new ZoneGroup[PanelConfig.MAX_ZONEGROUP];

		public SendPanelDataMode SendPanelData;

		public static SendPanelDataMode[] sGetSendOptions()
		{
			return new SendPanelDataMode[3]
			{
				SendPanelDataMode.Ask,
				SendPanelDataMode.AlwaysSend,
				SendPanelDataMode.AlwaysNever
			};
		}

		/// <summary>
		/// Throws for any value outside the three defined modes.
		/// </summary>
		public static string sToStringSendMode(SendPanelDataMode mode)
		{
			switch (mode)
			{
			case SendPanelDataMode.AlwaysNever:
				return Resources.SendModeNever;
			case SendPanelDataMode.AlwaysSend:
				return Resources.SendModeAlways;
			case SendPanelDataMode.Ask:
				return Resources.SendModeAsk;
			default:
				throw new Exception("Unknown send mode.");
			}
		}

		/// <summary>
		/// Only the time of day is used. It is stored as a datetime on today's date and sent as a
		/// seven-byte date block.
		/// </summary>
		[XmlIgnore]
		public TimeSpan DayStart;

		[XmlIgnore]
		public TimeSpan NightStart;

		/// <summary>
		/// Keyed by loop number and rebuilt by getLoops, selectLoops or the XLoops setter.
		/// </summary>
		[XmlIgnore]
		public Dictionary<byte, Loop> Loops = new Dictionary<byte, Loop>();

		[XmlIgnore]
		public Dictionary<OutputTypeID, PanelOutput> Outputs = new Dictionary<OutputTypeID, PanelOutput>();

		[XmlIgnore]
		public Dictionary<InputTypeID, PanelInput> Inputs = new Dictionary<InputTypeID, PanelInput>();

		public List<PanelNac> NACs = new List<PanelNac>();

		public List<PanelRelay> Relays = new List<PanelRelay>();

		[XmlIgnore]
		public Dictionary<byte, IntegratedFanController> IFCs = new Dictionary<byte, IntegratedFanController>();

		/// <summary>
		/// XML form of RFSerial as uppercase hex with no prefix. For example, 0x12AB34 becomes
		/// "12AB34", and the setter parses it back with HexNumber.
		/// </summary>
		[XmlElement("RFSerial")]
		public string XRFSerial
		{
			get
			{
				return RFSerial.ToString("X");
			}
			set
			{
				RFSerial = int.Parse(value, System.Globalization.NumberStyles.HexNumber);
			}
		}

		/// <summary>
		/// XML view of Loops keyed by Number. The setter also resets LoopCount.
		/// </summary>
		[XmlArray("Loops")]
		public Loop[] XLoops
		{
			get
			{
				Loop[] array = new Loop[Loops.Count];
				Loops.Values.CopyTo(array, 0);
				return array;
			}
			set
			{
				Loops = new Dictionary<byte, Loop>(value.Length);
				Loop[] array = value;
				foreach (Loop loop in array)
				{
					Loops[loop.Number] = loop;
				}
				LoopCount = Loops.Count;
			}
		}

		/// <summary>
		/// XML form of DayStart using TimeSpan's default text, for example "07:30:00". The setter
		/// parses it back.
		/// </summary>
		[XmlElement("DayStart")]
		public string XDayStart
		{
			get
			{
				return DayStart.ToString();
			}
			set
			{
				DayStart = TimeSpan.Parse(value);
			}
		}

		[XmlElement("NightStart")]
		public string XNightStart
		{
			get
			{
				return NightStart.ToString();
			}
			set
			{
				NightStart = TimeSpan.Parse(value);
			}
		}

		[XmlArray("PanelOutputs")]
		public PanelOutput[] XOutputs
		{
			get
			{
				PanelOutput[] array = new PanelOutput[Outputs.Count];
				Outputs.Values.CopyTo(array, 0);
				return array;
			}
			set
			{
				Outputs = new Dictionary<OutputTypeID, PanelOutput>(value.Length);
				PanelOutput[] array = value;
				foreach (PanelOutput panelOutput in array)
				{
					Outputs[panelOutput.ID] = panelOutput;
				}
			}
		}

		[XmlArray("PanelInputs")]
		public PanelInput[] XInputs
		{
			get
			{
				PanelInput[] array = new PanelInput[Inputs.Count];
				Inputs.Values.CopyTo(array, 0);
				return array;
			}
			set
			{
				Inputs = new Dictionary<InputTypeID, PanelInput>(value.Length);
				PanelInput[] array = value;
				foreach (PanelInput panelInput in array)
				{
					Inputs[panelInput.ID] = panelInput;
				}
			}
		}


		[XmlArray("IntegratedFanControllers")]
		public IntegratedFanController[] XIFCs
		{
			get
			{
				return new List<IntegratedFanController>(IFCs.Values).ToArray();
			}
			set
			{
				IFCs = new Dictionary<byte, IntegratedFanController>(value.Length);
				IntegratedFanController[] array = value;
				foreach (IntegratedFanController ifc in array)
				{
					IFCs[ifc.Index] = ifc;
				}
			}
		}

		/// <summary>
		/// For firmware below 3.3.51 (see sendVersion), every non-null slot must keep its default
		/// meaning. That is exactly one entry, with panel address 0 and zone number equal to slot
		/// index + 1, so slot 4 must hold (0, 5). Null slots pass.
		/// </summary>
		public void EnsureZoneGroupsAreInDefaultMode()
		{
			for (int i = 0; i < ZoneGroups.Length; i++)
			{
				if (ZoneGroups[i] != null)
				{
					if (ZoneGroups[i].Entries.Count != 1)
					{
						throw new Exception(string.Format(Resources.ZoneGroupsNotSupported, ZoneGroups[i]));
					}
					if (ZoneGroups[i].Entries[0].PanelAddress != 0 || ZoneGroups[i].Entries[0].ZoneNumber != i + 1)
					{
						throw new Exception(string.Format(Resources.ZoneGroupsNotSupported, ZoneGroups[i]));
					}
				}
			}
		}

		/// <summary>
		/// A null list passes. Otherwise every non-null entry must have BaseAddress 1.
		/// </summary>
		public void EnsureZoneBaseAddressIsDefault()
		{
			if (ZoneBaseAddresses == null)
			{
				return;
			}
			for (int i = 0; i < ZoneBaseAddresses.Count; i++)
			{
				if (ZoneBaseAddresses[i] != null && ZoneBaseAddresses[i].BaseAddress != 1)
				{
					throw new Exception(Resources.ZoneBaseAddressNotSupported);
				}
			}
		}

		/// <summary>
		/// Walks every stage of every output and throws on the first stage that clears
		/// T1T2Dependent or sets ExcludeFromEvac, naming the loop number and device address. Older
		/// firmware cannot store these settings. Null loops, devices, output maps and stage lists
		/// are skipped.
		/// </summary>
		public void EnsureT1T2DependentIsDefault()
		{
			if (Loops == null)
			{
				return;
			}
			foreach (Loop value in Loops.Values)
			{
				if (value == null || value.Devices == null)
				{
					continue;
				}
				foreach (Device value2 in value.Devices.Values)
				{
					if (value2 == null || value2.Outputs == null)
					{
						continue;
					}
					foreach (Device.Output value3 in value2.Outputs.Values)
					{
						if (value3 == null || value3.Stages == null)
						{
							continue;
						}
						{
							foreach (Device.Output.Stage stage in value3.Stages)
							{
								if (!stage.T1T2Dependent)
								{
									throw new Exception(string.Format(Resources.T1T2DependentNotSupported, value.Number, value2.Address));
								}
								if (stage.ExcludeFromEvac)
								{
									throw new Exception(string.Format(Resources.ExcludeFromEvacNotSupported, value.Number, value2.Address));
								}
							}
							continue;
						}
					}
				}
			}
		}

		public override string ToString()
		{
			return string.Format(Resources.PanelNameAddressType, Name, Address, PanelTypeID);
		}

        /// <summary>
        /// Checks the panel itself, then each loop (which goes on to the uploadable devices), then
        /// each non-null zone group. Zones are checked by the outer SanityCheck.
        /// </summary>
        public void SanityCheck(bool deMode, List<CheckBase> errors, List<CheckBase> warnings)
		{
			foreach (Type item in Checks<CheckPanel>())
			{
				CheckPanel checkPanel = item.GetConstructor(new Type[1] { typeof(Panel) }).Invoke(new object[1] { this }) as CheckPanel;
				try
				{
					checkPanel.PerformCheck(deMode);
				}
				catch (CheckFailureWarning)
				{
					warnings.Add(checkPanel);
				}
				catch (CheckFailureError)
				{
					errors.Add(checkPanel);
				}
			}
			foreach (Loop value in Loops.Values)
			{
				value.SanityCheck(deMode, errors, warnings);
			}
			for (int i = 0; i < ZoneGroups.Length; i++)
			{
				if (ZoneGroups[i] != null)
				{
					ZoneGroups[i].SanityCheck(deMode, errors, warnings);
				}
			}
		}

	}

	/// <summary>
	/// Number of attempts in readAndChecksum and writeAndChecksum before a packet counts as failed.
	/// </summary>
	[XmlIgnore]
	public int RetryAttempts = 10;

	/// <summary>
	/// Size of Panel.ZoneGroups and of the zone-group progress bar.
	/// </summary>
	public const int MAX_ZONEGROUP = 250;

	public const int RFPANEL_TYPEID = 10;

	/// <summary>
	/// Single-byte reply codes on the link. check() expects 77, the OK value.
	/// </summary>
	public enum ResultCode
	{
		OK = 77,
		Fail = 93,
		BadData = 109,
		Resend = 125
	}

	/// <summary>
	/// Numeric values travel on the wire and in the InputTriggerActionID column. NotSet is only
	/// assigned by selectPanelInputs when no trigger column is set.
	/// </summary>
	public enum TriggerType
	{
		NotSet = byte.MaxValue,
		Fire = 0,
		Fault = 1,
		Reset = 2,
		Silence = 3,
		IsolateZones = 4,
		IsolateAddresses = 5,
		PreAlarm = 6,
		Evacuate = 7,
		FireAndExtActivate = 8,
		FREActivate = 9,
		NoneFire = 10,
		PerformanceMode = 11
	}

	/// <summary>
	/// Handler for one packet of a contextual offer. It receives the context and packet IDs and the
	/// announced size, and must itself read size bytes plus the checksum from the port.
	/// </summary>
	private delegate void packetAccepter(System.IO.Ports.SerialPort port, byte contextID, byte packetID, byte size);

	public delegate void InsanityHandler(List<CheckBase> errors, List<CheckBase> warnings);

	/// <summary>
	/// Running CRC32 over every payload accepted in either direction. It is created fresh at the
	/// packet-size step, so the version exchange is left out. It is checked or sent as context 4.
	/// </summary>
	private Checksums.CRC32 allData;

	/// <summary>
	/// The port of the transfer in progress, so Cancel can close it from another thread. It is set
	/// only after the port is open.
	/// </summary>
	[XmlIgnore]
	private SerialPort p;

	/// <summary>
	/// Check subclasses per base check type, filled on first use by Checks. Shared by all
	/// instances.
	/// </summary>
	private static Dictionary<Type, List<Type>> checkCache = new Dictionary<Type, List<Type>>();

	/// <summary>
	/// Payload sizes of each packet kind. A download reads them from the panel, and an upload fixes
	/// them in sendPacketSizes before any later packet is built.
	/// </summary>
	private ushort ZonePacketSize;

	private ushort DevicePacketSize;

	private ushort OutputPacketSize;

	private ushort InputPacketSize;

	private ushort LoopPacketSize;

	private ushort PanelPacketSize;

	private ushort IsolatePacketSize;

	/// <summary>
	/// Encoding for all names and texts on the wire. It must be set before names are encoded or
	/// decoded.
	/// </summary>
	[XmlIgnore]
	public Encoding Encoding;

	/// <summary>
	/// Number of zone packets getZones reads, taken from panel attribute byte 33.
	/// </summary>
	[XmlIgnore]
	public int ZoneCount;

	[XmlIgnore]
	public Panel panel;

	/// <summary>
	/// 0 when no Encoding is set. Setting it replaces Encoding with Encoding.GetEncoding of that
	/// code page.
	/// </summary>
	[XmlIgnore]
	public int CodePage
	{
		get
		{
			if (Encoding != null)
			{
				return Encoding.CodePage;
			}
			return 0;
		}
		set
		{
			Encoding = Encoding.GetEncoding(value);
		}
	}

	/// <summary>
	/// Zone table for the whole configuration, kept outside Panel and serialized through XZones.
	/// </summary>
	[XmlIgnore]
	public Dictionary<byte, Zone> Zones = new Dictionary<byte, Zone>();

	/// <summary>
	/// XML view of Zones keyed by Number. The setter also resets ZoneCount.
	/// </summary>
	[XmlArray("Zones")]
	public Zone[] XZones
	{
		get
		{
			Zone[] array = new Zone[Zones.Count];
			Zones.Values.CopyTo(array, 0);
			return array;
		}
		set
		{
			Zones = new Dictionary<byte, Zone>(value.Length);
			Zone[] array = value;
			foreach (Zone zone in array)
			{
				Zones[zone.Number] = zone;
			}
			ZoneCount = Zones.Count;
		}
	}

	[XmlElement("Panel")]
	public Panel XPanel
	{
		get
		{
			return panel;
		}
		set
		{
			panel = value;
		}
	}

	/// <summary>
	/// Set from bit 0 of byte 14 of the downloaded packet-size packet. It decides whether
	/// DownloadFromPanel reads contextual offers.
	/// </summary>
	private bool downloadSupportsContextOffers;

	public override string JobName
	{
		get
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}

	public PanelConfig()
	{
	}

	/// <summary>
	/// Tries six single-byte Windows code pages in a fixed order. For each it counts the characters
	/// of the panel name, zone names and device texts that do not survive an encode/decode round
	/// trip. The first page with no losses is used at once. Otherwise the one with the fewest
	/// losses is used. Panel, every loop's Devices and all names must be non-null.
	/// </summary>
	public int AutoSetCodePage()
	{
		Dictionary<ushort, int> dictionary = new Dictionary<ushort, int>();
		ushort[] array = new ushort[6] { 1252, 1250, 1251, 1253, 1256, 1258 };
		foreach (int num in array)
		{
			ushort num2 = (ushort)num;
			int num4 = 0;
			Encoding encoding = Encoding.GetEncoding(num2);
			num4 += countMissing(panel.Name, encoding);
			foreach (Zone value in Zones.Values)
			{
				num4 += countMissing(value.Name, encoding);
			}
			foreach (Loop value2 in panel.Loops.Values)
			{
				foreach (Device value3 in value2.Devices.Values)
				{
					num4 += countMissing(value3.Text, encoding);
				}
			}
			// Example: 1252 loses 3 characters and 1250 loses none, so 1250 is chosen and the
			// later pages are never tried.
			if (num4 == 0)
			{
				Encoding = encoding;
				return num2;
			}
			dictionary[num2] = num4;
		}
		// Keeps the lowest loss count. The strict < means that on a tie the entry enumerated first
		// stays chosen.
		int num5 = int.MaxValue;
		ushort result = 0;
		foreach (KeyValuePair<ushort, int> item in dictionary)
		{
			if (item.Value < num5)
			{
				num5 = item.Value;
				result = item.Key;
			}
		}
		// Goes through the CodePage setter, so Encoding is replaced as well.
		CodePage = result;
		return result;
	}

	public override void Begin()
	{
	}

	/// <summary>
	/// Closing the port makes the blocked read or write on the transfer thread throw. The
	/// transfer's catch then sees cancelled and throws OperationCanceledException instead of
	/// sending BadData. Outside a transfer p is null and nothing happens.
	/// </summary>
	public void Cancel()
	{
		if (p != null)
		{
			cancelled = true;
			p.Close();
		}
	}

	/// <summary>
	/// Round-trips text through the encoding and counts the positions where the decoded character
	/// differs. A character the page cannot hold comes back as a replacement character and counts
	/// once.
	/// </summary>
	private int countMissing(string text, Encoding e)
	{
		int num = 0;
		string @string = e.GetString(e.GetBytes(text));
		for (int i = 0; i < @string.Length; i++)
		{
			if (@string[i] != text[i])
			{
				num++;
			}
		}
		return num;
	}



	/// <summary>
	/// Sets 38400 baud, 8 data bits, no parity, one stop bit. The long read timeout covers the wait
	/// for the panel's first reply, and sendPacketSizes lowers it after the size exchange. Input
	/// already buffered is discarded so stale bytes are not taken as replies.
	/// </summary>
	private void connect(SerialPort port)
	{
		ProgressMade(0);
		NewStage("Connecting");
		port.BaudRate = 38400;
		port.DataBits = 8;
		port.Parity = Parity.None;
		port.StopBits = StopBits.One;
		port.WriteTimeout = 20000;
		port.ReadTimeout = 120000;
		SerialCom.sOpen(port);
		port.DiscardInBuffer();
	}

	/// <summary>
	/// Reads one reply byte. Anything other than OK (77) throws, and the byte is consumed either
	/// way.
	/// </summary>
	private void check(SerialPort port)
	{
		if (port.ReadByte() != 77)
		{
			throw new Exception("Did not acknowledge");
		}
	}

	private byte[] readAndChecksum(SerialPort port, int bytes)
	{
		return readAndChecksum(port, bytes, true);
	}

	private void writeACK(SerialPort port)
	{
		write(port, ResultCode.OK);
	}

	private void write(SerialPort port, byte[] data, int offset, int length)
	{
		port.Write(data, offset, length);
	}

	/// <summary>
	/// Reads exactly bytes payload bytes plus one checksum byte and compares the byte with Mod8 of
	/// the payload. On a match it optionally answers OK, adds the payload to allData and returns
	/// it. On a mismatch it asks for a resend, except on the last attempt. With RetryAttempts 10
	/// that is at most nine Resend replies, then Fail and ChecksumInvalidException.
	/// </summary>
	private byte[] readAndChecksum(SerialPort port, int bytes, bool autoSendACK)
	{
		for (int i = 1; i <= RetryAttempts; i++)
		{
			WriteLogEvent("Reading {0} bytes", bytes);
			byte[] array = new byte[bytes];
			for (int j = 0; j < bytes; j++)
			{
				array[j] = (byte)port.ReadByte();
			}
			WriteLogEvent(Formatters.HexArray(array));
			byte b = Mod8(array);
			byte b2 = (byte)port.ReadByte();
			// Passing autoSendACK false lets sendVersion inspect the payload before deciding
			// between OK and BadData.
			if (b == b2)
			{
				if (autoSendACK)
				{
					write(port, ResultCode.OK);
				}
				if (allData != null)
				{
					allData.AppendData(array);
				}
				return array;
			}
			WriteLogEvent("Checksum failed (0x{0:x2} != 0x{1:x2})", b2, b);
			if (i < RetryAttempts)
			{
				write(port, ResultCode.Resend);
			}
		}
		write(port, ResultCode.Fail);
		throw new ChecksumInvalidException(Resources.CheckSumError);
	}

	private byte readByte(SerialPort port)
	{
		return (byte)port.ReadByte();
	}

	/// <summary>
	/// Sends the payload and its Mod8 byte, then reads one reply. OK adds the payload to allData
	/// and returns, and BadData throws at once. Any other reply, Resend or Fail included, repeats
	/// the whole packet until RetryAttempts is used up, after which ChecksumInvalidException is
	/// thrown.
	/// </summary>
	private void writeAndChecksum(SerialPort port, byte[] data, object comment)
	{
		byte b = Mod8(data);
		WriteLogEvent("Writing {0} bytes: {1}", data.Length, comment);
		WriteLogEvent(Formatters.HexArray(data));
		for (int i = 1; i <= RetryAttempts; i++)
		{
			port.Write(data, 0, data.Length);
			port.Write(new byte[1] { b }, 0, 1);
			switch ((ResultCode)port.ReadByte())
			{
			case ResultCode.OK:
				if (allData != null)
				{
					allData.AppendData(data);
				}
				return;
			case ResultCode.BadData:
				throw new BadDataException();
			}
		}
		throw new ChecksumInvalidException();
	}

	private void write(SerialPort port, ResultCode r)
	{
		port.Write(new byte[1] { (byte)r }, 0, 1);
	}

	/// <summary>
	/// Decodes the seven-byte date block that setDateTime writes: seconds, minutes, hours, day, day
	/// of week (skipped), month, year. The year byte is passed to DateTime as it is.
	/// </summary>
	private DateTime getDateTime(byte[] data, int offset)
	{
		return new DateTime((int)data[offset + 6], (int)data[offset + 5], (int)data[offset + 3], (int)data[offset + 2], (int)data[offset + 1], (int)data[offset]);
	}

	/// <summary>
	/// Reads only seconds, minutes and hours from a seven-byte date block. For example, bytes 0,
	/// 30, 7 give 07:30:00.
	/// </summary>
	private TimeSpan getDateTime_Time(byte[] data, int offset)
	{
		return new TimeSpan((int)data[offset + 2], (int)data[offset + 1], (int)data[offset + 0]);
	}

	/// <summary>
	/// Writes a seven-byte block, seconds first, with the year as an offset from 2000 (2024 becomes
	/// 24) and DayOfWeek numbered from Sunday = 0.
	/// </summary>
	private void setDateTime(byte[] data, int offset, DateTime dt)
	{
		data[offset + 6] = (byte)(dt.Year - 2000);
		data[offset + 5] = (byte)dt.Month;
		data[offset + 4] = (byte)dt.DayOfWeek;
		data[offset + 3] = (byte)dt.Day;
		data[offset + 2] = (byte)dt.Hour;
		data[offset + 1] = (byte)dt.Minute;
		data[offset + 0] = (byte)dt.Second;
	}

	/// <summary>
	/// Counts the bytes from offset up to the first zero, or to the end of the array if there is
	/// none. For example, "ABC" then 0 at offset 1 gives 3.
	/// </summary>
	private int LengthToNull(byte[] data, int offset)
	{
		for (int i = offset; i < data.Length; i++)
		{
			if (data[i] == 0)
			{
				return i - offset;
			}
		}
		return data.Length - offset;
	}

	/// <summary>
	/// Reads a whole configuration in the order the panel sends it. Each get step consumes exactly
	/// the packets announced by earlier ones, so the order cannot change. On any failure that is
	/// not a cancel it sends BadData so the panel stops too, then rethrows. The port is closed and
	/// disposed in every case.
	/// </summary>
	public void DownloadFromPanel(string portName)
	{
		SerialPort serialPort = new SerialPort(portName);
		try
		{
			cancelled = false;
			try
			{
				// One progress step per stage, thirteen in all.
				AddProgressBar(13);
				connect(serialPort);
				p = serialPort;
				Version version = getVersion(serialPort);
				getPacketSizes(serialPort);
				getPanelAttributes(serialPort);
				getZones(serialPort);
				getLoops(serialPort);
				getDevices(serialPort);
				getInputs(serialPort);
				getIsolateLists(serialPort);
				// Firmware below 3.3.51 puts pulse durations in each stage's third byte instead of
				// the T1T2/evacuation flags.
				getOutputs(serialPort, version < new Version(3, 3, 51));
				getPanelIO(serialPort);
				// Contextual offers follow only when the packet-size packet set the flag bit.
				if (downloadSupportsContextOffers)
				{
					getContextualOffers(serialPort);
				}
				ProgressMade(13);
				return;
			}
			catch
			{
				if (cancelled)
				{
					throw new OperationCanceledException();
				}
				write(serialPort, ResultCode.BadData);
				ProgressMade(13);
				throw;
			}
			finally
			{
				// Cleared so that a later Cancel does not touch this port.
				p = null;
			}
		}
		finally
		{
			SerialCom.sCloseDispose(serialPort);
		}
	}

	/// <summary>
	/// The panel sends its version first. readAndChecksum acknowledges it, then this program's
	/// assembly version goes back as three bytes. Each component is cast to a byte, so a build
	/// number above 255 wraps.
	/// </summary>
	private Version getVersion(SerialPort port)
	{
		ProgressMade(1);
		NewStage("Exchanging versions");
		byte[] array = readAndChecksum(port, 3);
		Version panelVer = new Version(array[0], array[1], array[2]);
		Version version = Assembly.GetExecutingAssembly().GetName().Version;
		writeAndChecksum(port, new byte[3] { (byte)version.Major, (byte)version.Minor, (byte)version.Build }, "version");
		return panelVer;
	}

	/// <summary>
	/// Starts the CRC that covers the rest of the download. The 16-byte packet holds seven 16-bit
	/// sizes at even offsets 0–12 and a flags byte at 14.
	/// </summary>
	private void getPacketSizes(SerialPort port)
	{
		allData = new Checksums.CRC32();
		ProgressMade(2);
		NewStage("Getting packet sizes");
		byte[] array = readAndChecksum(port, 16);
		ZonePacketSize = BitConverter.ToUInt16(array, 0);
		DevicePacketSize = BitConverter.ToUInt16(array, 2);
		OutputPacketSize = BitConverter.ToUInt16(array, 4);
		InputPacketSize = BitConverter.ToUInt16(array, 6);
		LoopPacketSize = BitConverter.ToUInt16(array, 8);
		PanelPacketSize = BitConverter.ToUInt16(array, 10);
		IsolatePacketSize = BitConverter.ToUInt16(array, 12);
		downloadSupportsContextOffers = (array[14] & 1) > 0;
		// readAndChecksum has already acknowledged the packet, and this writes a further OK byte.
		write(port, ResultCode.OK);
	}

	/// <summary>
	/// Decodes the panel attribute packet. Byte 0 is the address, the name runs from byte 1 up to a
	/// zero byte, bytes 33 and 34 are the zone and loop counts, and the day and night start blocks
	/// sit at bytes 35 and 42. The other fields are read only when the packet is long enough to
	/// hold them. A new Panel replaces any previous one.
	/// </summary>
	private void getPanelAttributes(SerialPort port)
	{
		ProgressMade(3);
		NewStage("Getting panel attributes");
		byte[] array = readAndChecksum(port, PanelPacketSize);
		panel = new Panel();
		panel.Address = array[0];
		// The code page sits at bytes 59 and 60 only in 61-byte or longer packets. Shorter packets
		// from older firmware fall back to the system default encoding.
		if (array.Length >= 61)
		{
			CodePage = BitConverter.ToInt16(array, 59);
		}
		else
		{
			Encoding = Encoding.Default;
		}
		// The name is decoded only after the encoding has been chosen above.
		panel.Name = Encoding.GetString(array, 1, LengthToNull(array, 1)).Trim();
		// Fixes how many zone packets getZones will read next.
		ZoneCount = array[33];
		Zones = new Dictionary<byte, Zone>(ZoneCount);
		panel.LoopCount = array[34];
		panel.Loops = new Dictionary<byte, Loop>(panel.LoopCount);
		panel.DayStart = getDateTime_Time(array, 35);
		panel.NightStart = getDateTime_Time(array, 42);
		if (array.Length >= 51)
		{
			panel.PanelTypeID = array[50];
		}
		if (array.Length >= 68)
		{
			// 24-bit value, low byte first. For example, bytes 61–63 = 0x34, 0x12, 0x00 give
			// 0x1234.
			panel.RFSerial = (array[63] << 16) + (array[62] << 8) + array[61];
			panel.RFSystemID = array[64];
			panel.RFSystemFreq = array[65];
			panel.RFFreqCalibOff = array[66];
			panel.RFRSSICalibOff = array[67];
		}
		// A further OK after readAndChecksum's own acknowledgement, as in getPacketSizes.
		write(port, ResultCode.OK);
	}

	/// <summary>
	/// Reads ZoneCount zone packets, each a number byte followed by a zero-ended name. A repeated
	/// number replaces the earlier zone.
	/// </summary>
	private void getZones(SerialPort port)
	{
		ProgressMade(4);
		NewStage("Getting zones");
		AddProgressBar(ZoneCount);
		for (byte b = 0; b < ZoneCount; b = (byte)(b + 1))
		{
			ProgressMade(b);
			byte[] array = readAndChecksum(port, ZonePacketSize);
			Zone zone = new Zone();
			zone.Number = array[0];
			zone.Name = Encoding.GetString(array, 1, LengthToNull(array, 1)).Trim();
			Zones[zone.Number] = zone;
		}
		ProgressMade(ZoneCount);
	}

	/// <summary>
	/// Reads LoopCount loop packets. Each holds a number, a device count and three 16-bit counts
	/// (inputs, isolates, outputs) at bytes 2, 4 and 6. Loops are keyed by the number in the
	/// packet, not by arrival order.
	/// </summary>
	private void getLoops(SerialPort port)
	{
		ProgressMade(5);
		NewStage("Getting loops");
		AddProgressBar(panel.LoopCount);
		for (byte b = 0; b < panel.LoopCount; b = (byte)(b + 1))
		{
			ProgressMade(b);
			byte[] array = readAndChecksum(port, LoopPacketSize);
			Loop loop = new Loop(panel);
			loop.Number = array[0];
			loop.AddressCount = array[1];
			loop.Devices = new Dictionary<byte, Device>(loop.AddressCount);
			loop.Inputs = BitConverter.ToUInt16(array, 2);
			loop.Isolates = BitConverter.ToUInt16(array, 4);
			loop.Outputs = BitConverter.ToUInt16(array, 6);
			panel.Loops[loop.Number] = loop;
		}
		ProgressMade(panel.LoopCount);
	}

	/// <summary>
	/// Reads as many device packets as the loops' AddressCount values add up to. Each packet names
	/// its own loop in byte 2, so packets may arrive in any loop order. A loop number that getLoops
	/// did not receive makes the lookup throw KeyNotFoundException.
	/// </summary>
	private void getDevices(SerialPort port)
	{
		ProgressMade(6);
		NewStage("Getting devices");
		int num = 0;
		foreach (Loop value2 in panel.Loops.Values)
		{
			num += value2.AddressCount;
		}
		AddProgressBar(num);
		for (int i = 0; i < num; i++)
		{
			ProgressMade(i);
			byte[] array = readAndChecksum(port, DevicePacketSize);
			Device device = new Device();
			device.Address = array[0];
			// Wire zones start at 0 and model zones at 1. A wire value of 255 makes Convert.ToByte
			// overflow and throw.
			device.Zone = Convert.ToByte(array[1] + 1);
			device.Loop = panel.Loops[array[2]];
			device.Type = array[3];
			// Types 28–31 are moved up by four, so 29 becomes 33. sendDevices reverses this.
			if (device.Type >= 28 && device.Type <= 31)
			{
				device.Type += 4;
			}
			device.Data = array[4];
			device.Text = Encoding.GetString(array, 5, LengthToNull(array, 5)).Trim();
			// Later fields are read only when the announced device packet size covers them. The
			// radio serial needs flag bit 0 of byte 38 and at least 42 bytes.
			if (DevicePacketSize >= 38)
			{
				device.ZoneAddress = array[37];
			}
			if (DevicePacketSize >= 39 && (array[38] & 1) != 0 && DevicePacketSize >= 42)
			{
				device.RFSerial = (array[41] << 16) + (array[40] << 8) + array[39];
			}
			if (DevicePacketSize >= 43 && array[42] != 0)
			{
				device.SourceAddress = array[42];
			}
			device.Loop.Devices[device.Address] = device;
			// A zone that devices use but that no zone packet named gets a placeholder with a
			// generated name.
			if (!Zones.ContainsKey(device.Zone))
			{
				Zone zone = new Zone();
				zone.Number = device.Zone;
				zone.Name = string.Format(Resources.ZoneNumber, device.Zone);
				Zones[zone.Number] = zone;
			}
		}
		ProgressMade(num);
	}

	/// <summary>
	/// Reads as many input packets as the loop input counts add up to. Byte 3 packs the trigger in
	/// the low nibble with DayNight 0x10 and NonLatching 0x20. For example, 0x25 gives trigger 5
	/// (IsolateAddresses) with NonLatching set.
	/// </summary>
	private void getInputs(SerialPort port)
	{
		ProgressMade(7);
		NewStage("Getting inputs");
		int num = 0;
		foreach (Loop value in panel.Loops.Values)
		{
			num += value.Inputs;
		}
		AddProgressBar(num);
		for (int i = 0; i < num; i++)
		{
			ProgressMade(i);
			byte[] array = readAndChecksum(port, InputPacketSize);
			Device.Input input = new Device.Input();
			input.Loop = array[0];
			input.Address = array[1];
			input.SubAddress = array[2];
			input.Trigger = (TriggerType)(array[3] & 0xF);
			input.DayNight = (array[3] & 0x10) > 0;
			input.NonLatching = (array[3] & 0x20) > 0;
			// A packet for an unknown loop or device is still read, which keeps the stream
			// aligned, but it is dropped.
			if (panel.Loops.ContainsKey(input.Loop) && panel.Loops[input.Loop].Devices.ContainsKey(input.Address))
			{
				panel.Loops[input.Loop].Devices[input.Address].Inputs[input.SubAddress] = input;
			}
		}
		ProgressMade(num);
	}

	/// <summary>
	/// Reads as many isolate packets as the loop isolate counts add up to: loop, address, input
	/// sub-address, then eight list bytes with zeros skipped. The loop and device are checked, but
	/// the input itself must already exist from getInputs or the lookup throws.
	/// </summary>
	private void getIsolateLists(SerialPort port)
	{
		ProgressMade(8);
		NewStage("Getting isolate lists");
		int num = 0;
		foreach (Loop value in panel.Loops.Values)
		{
			num += value.Isolates;
		}
		AddProgressBar(num);
		for (int i = 0; i < num; i++)
		{
			ProgressMade(i);
			byte[] array = readAndChecksum(port, IsolatePacketSize);
			if (panel.Loops.ContainsKey(array[0]) && panel.Loops[array[0]].Devices.ContainsKey(array[1]))
			{
				List<byte> isolateList = panel.Loops[array[0]].Devices[array[1]].Inputs[array[2]].IsolateList;
				// Any list already on the input is replaced, not extended.
				isolateList.Clear();
				for (int j = 0; j < 8; j++)
				{
					if (array[j + 3] > 0)
					{
						isolateList.Add(array[j + 3]);
					}
				}
			}
		}
		ProgressMade(num);
	}

	/// <summary>
	/// Decodes output packets. The stage control bytes use the same flag bits as the panel outputs:
	/// 0x01 continuous, 0x02 pulsing, 0x04 double knock, 0x08 delay set, 0x10 coincidence, 0x20
	/// delay override.
	/// </summary>
	private void getOutputs(SerialPort port, bool stageHasPulseDurations)
	{
		ProgressMade(9);
		NewStage("Getting outputs");
		int num = 0;
		foreach (Loop value in panel.Loops.Values)
		{
			num += value.Outputs;
		}
		AddProgressBar(num);
		for (int i = 0; i < num; i++)
		{
			ProgressMade(i);
			byte[] array = readAndChecksum(port, OutputPacketSize);
			Device.Output output = new Device.Output();
			output.Loop = array[0];
			output.Address = array[1];
			output.SubAddress = array[2];
			// The top two bits of the first flag byte hold the stage count minus one. They can say
			// four, but the packet holds three stages, so 0xC0 >> 6 = 3 is read as three.
			int num3 = Math.Min((array[3] >> 6) + 1, 3);
			for (int j = 0; j < num3; j++)
			{
				Device.Output.Stage stage = new Device.Output.Stage();
				// Each stage uses a three-byte control group starting at offset 3, so stage j
				// reads bytes 3j+3 to 3j+5. Stage 2 ends at byte 11.
				stage.Continuous = (array[j * 3 + 3] & 1) > 0;
				stage.Pulsing = (array[j * 3 + 3] & 2) > 0;
				stage.DelayDurationNonZero = (array[j * 3 + 3] & 8) > 0;
				stage.DoubleKnock = (array[j * 3 + 3] & 4) > 0;
				stage.Coincidence = (array[j * 3 + 3] & 0x10) > 0;
				stage.DelayOverride = (array[j * 3 + 3] & 0x20) > 0;
				// Low nibble is the list type and high nibble the delay. For example, 0x31 gives
				// Zones with delay 3.
				stage.ListType = (Device.Output.AddressListType)(array[j * 3 + 4] & 0xF);
				stage.DelayDuration = (byte)((array[j * 3 + 4] & 0xF0) >> 4);
				if (stageHasPulseDurations)
				{
					stage.OffDuration = (byte)(array[j * 3 + 5] & 0x0F);
					stage.OnDuration = (byte)((array[j * 3 + 5] & 0xF0) >> 4);
					stage.T1T2Dependent = true;
					stage.ExcludeFromEvac = false;
				}
				else
				{
					stage.T1T2Dependent = (array[j * 3 + 5] & 1) > 0;
					stage.ExcludeFromEvac = (array[j * 3 + 5] & 2) > 0;
				}
				for (int k = 0; k < 16; k++)
				{
					// Each stage also has sixteen address bytes starting at offset 12, so stage j
					// reads bytes 16j+12 to 16j+27. Stage 2 ends at byte 59, the last of the
					// 60-byte packet that sendPacketSizes announces.
					byte b = array[j * 16 + k + 12];
					// Both 0 and 255 mean an empty address slot.
					switch (b)
					{
					case 0:
					case byte.MaxValue:
						continue;
					}
					stage.Addresses.Add(b);
				}
				// Continuous reads as !Pulsing, so this test holds for every stage and each
				// decoded stage is added.
				if (stage.Continuous || stage.Pulsing)
				{
					output.Stages.Add(stage);
				}
			}
			// As with inputs, an output for an unknown loop or device is read and then dropped.
			if (panel.Loops.ContainsKey(output.Loop) && panel.Loops[output.Loop].Devices.ContainsKey(output.Address))
			{
				panel.Loops[output.Loop].Devices[output.Address].Outputs[output.SubAddress] = output;
			}
		}
		ProgressMade(num);
	}

	/// <summary>
	/// A two-byte header gives the panel output and input counts. The previous panel I/O maps are
	/// replaced before the packets are read.
	/// </summary>
	private void getPanelIO(SerialPort port)
	{
		ProgressMade(10);
		NewStage("Getting panel IOs");
		byte[] array = readAndChecksum(port, 2);
		int outputCount = array[0];
		panel.Outputs = new Dictionary<Panel.OutputTypeID, Panel.PanelOutput>();
		int inputCount = array[1];
		panel.Inputs = new Dictionary<Panel.InputTypeID, Panel.PanelInput>();
		getPanelOutputs(port, outputCount);
		getPanelInputs(port, inputCount);
	}

	/// <summary>
	/// Panel output packets on this path are always 19 bytes.
	/// </summary>
	private void getPanelOutputs(SerialPort port, int OutputCount)
	{
		ProgressMade(11);
		NewStage("Getting panel outputs");
		AddProgressBar(OutputCount);
		for (int i = 0; i < OutputCount; i++)
		{
			ProgressMade(i);
			getPanelOutput(readAndChecksum(port, 19));
		}
		ProgressMade(OutputCount);
	}

	/// <summary>
	/// Adapter for contextual offers. It reads the announced payload and decodes it with the
	/// byte-array overload.
	/// </summary>
	private void getPanelOutput(SerialPort port, byte contextID, byte packetID, byte size)
	{
		getPanelOutput(readAndChecksum(port, size));
	}

	/// <summary>
	/// A payload of at least 19 bytes: ID, flag byte, list-type/delay byte, then eight (address,
	/// loop) pairs at bytes 3–18. A value of 255 in byte 18 makes the whole packet be skipped.
	/// Pairs with address 0 are dropped, and an existing output with the same ID is replaced.
	/// </summary>
	private void getPanelOutput(byte[] d)
	{
		if (d[18] != byte.MaxValue)
		{
			Panel.PanelOutput panelOutput = new Panel.PanelOutput();
			panelOutput.ID = (Panel.OutputTypeID)d[0];
			panelOutput.Continuous = (d[1] & 1) > 0;
			panelOutput.Pulsing = (d[1] & 2) > 0;
			panelOutput.DoubleKnock = (d[1] & 4) > 0;
			panelOutput.DelayDurationNonZero = (d[1] & 8) > 0;
			panelOutput.Coincidence = (d[1] & 0x10) > 0;
			panelOutput.DelayOverride = (d[1] & 0x20) > 0;
			panelOutput.ListType = (Panel.PanelOutput.PanelAddressListType)(d[2] & 0xF);
			panelOutput.DelayDuration = (byte)((d[2] & 0xF0) >> 4);
			for (int i = 0; i < 8; i++)
			{
				Panel.PanelAddress panelAddress = new Panel.PanelAddress();
				panelAddress.Address = d[i * 2 + 3];
				panelAddress.Loop = d[i * 2 + 4];
				if (panelAddress.Address != 0)
				{
					panelOutput.Addresses.Add(panelAddress);
				}
			}
			panel.Outputs[panelOutput.ID] = panelOutput;
		}
	}

	/// <summary>
	/// Adapter for context 5 packets. The payload is read before the decoder may ignore it, so the
	/// stream stays aligned.
	/// </summary>
	private void getZoneGroup(SerialPort port, byte contextID, byte packetID, byte size)
	{
		getZoneGroup(readAndChecksum(port, size));
	}

	/// <summary>
	/// Payload is a 1-based group number followed by (panel address, zone number) pairs, so its
	/// length must be odd. Panel type 10 ignores zone groups. Packets for the same group add
	/// entries instead of replacing them. For example, {3, 0, 3} fills slot 2 with one entry, panel
	/// 0 and zone 3.
	/// </summary>
	private void getZoneGroup(byte[] d)
	{
		if (panel.PanelTypeID == 10)
		{
			return;
		}
		if (d.Length < 1 || (d.Length - 1) % 2 > 0)
		{
			throw new Exception("Incorrect Zone Group packet size provided.");
		}
		int num = d[0];
		int num2 = num - 1;
		// Only numbers above 250 are refused here. Group number 0 gives index −1, and the array
		// access below throws.
		if (num2 >= panel.ZoneGroups.Length)
		{
			throw new Exception("Invalid Zone Group ID provided.");
		}
		ZoneGroup zoneGroup = null;
		if (panel.ZoneGroups[num2] == null)
		{
			zoneGroup = (panel.ZoneGroups[num2] = new ZoneGroup());
			zoneGroup.Number = num;
			zoneGroup.ZoneGroupID = -1;
		}
		else
		{
			zoneGroup = panel.ZoneGroups[num2];
		}
		for (int i = 1; i < d.Length; i += 2)
		{
			ZoneGroup.Entry entry = new ZoneGroup.Entry();
			entry.ZoneGroupZoneID = -1;
			entry.PanelAddress = d[i];
			entry.ZoneNumber = d[i + 1];
			zoneGroup.Entries.Add(entry);
		}
	}

	private void getZoneBaseAddress(SerialPort port, byte contextID, byte packetID, byte size)
	{
		getZoneBaseAddress(readAndChecksum(port, size));
	}

	/// <summary>
	/// Needs at least three bytes: panel address, then a 16-bit base address, low byte first. For
	/// example, 0x01, 0x00 gives 1. Any extra bytes are ignored, and each packet appends a new
	/// entry.
	/// </summary>
	private void getZoneBaseAddress(byte[] d)
	{
		if (d.Length < 3)
		{
			throw new Exception("Incorrect Zone Base Address size provided.");
		}
		if (panel.ZoneBaseAddresses == null)
		{
			panel.ZoneBaseAddresses = new List<Panel.ZoneBaseAddress>();
		}
		Panel.ZoneBaseAddress zoneBaseAddress = new Panel.ZoneBaseAddress();
		zoneBaseAddress.PanelAddress = d[0];
		zoneBaseAddress.BaseAddress = d[1] + (d[2] << 8);
		panel.ZoneBaseAddresses.Add(zoneBaseAddress);
	}

	private void getPanelData(SerialPort port, byte contextID, byte packetID, byte size)
	{
		getPanelData(contextID, packetID, readAndChecksum(port, size));
	}

	/// <summary>
	/// Keeps the payload with its context and packet IDs so it can be saved and sent back
	/// unchanged.
	/// </summary>
	private void getPanelData(byte contextID, byte packetID, byte[] d)
	{
		if (panel.PanelData == null)
		{
			panel.PanelData = new List<Panel.PanelDataPart>();
		}
		Panel.PanelDataPart panelDataPart = new Panel.PanelDataPart();
		panelDataPart.ContextID = contextID;
		panelDataPart.PacketID = packetID;
		panelDataPart.Data = d;
		panel.PanelData.Add(panelDataPart);
	}

	/// <summary>
	/// Panel input packets on this path are always 18 bytes.
	/// </summary>
	private void getPanelInputs(SerialPort port, int InputCount)
	{
		ProgressMade(12);
		NewStage("Getting panel inputs");
		AddProgressBar(InputCount);
		for (int i = 0; i < InputCount; i++)
		{
			ProgressMade(i);
			getPanelInput(readAndChecksum(port, 18));
		}
		ProgressMade(InputCount);
	}

	private void getPanelInput(SerialPort port, byte contextID, byte packetID, byte size)
	{
		getPanelInput(readAndChecksum(port, size));
	}

	/// <summary>
	/// Payload is an ID, a trigger, then eight (address, loop) pairs at bytes 2–17. Pairs with
	/// address 0 or 255 are dropped. There is no unused-slot marker here, so every packet adds or
	/// replaces an input.
	/// </summary>
	private void getPanelInput(byte[] d)
	{
		Panel.PanelInput panelInput = new Panel.PanelInput();
		panelInput.ID = (Panel.InputTypeID)d[0];
		panelInput.Trigger = (TriggerType)d[1];
		for (int i = 0; i < 8; i++)
		{
			Panel.PanelAddress panelAddress = new Panel.PanelAddress();
			panelAddress.Address = d[i * 2 + 2];
			panelAddress.Loop = d[i * 2 + 3];
			if (panelAddress.Address != 0 && panelAddress.Address != byte.MaxValue)
			{
				panelInput.Addresses.Add(panelAddress);
			}
		}
		panel.Inputs[panelInput.ID] = panelInput;
	}

	/// <summary>
	/// Runs the receiving side of the context protocol that offerContext, offerAndSendMsg and
	/// sendPanelEnd drive when uploading. The panel sends a context ID and a padding byte and is
	/// answered OK if a handler table exists, otherwise Fail. It then sends packet headers (ID,
	/// size), each answered OK so the handler reads the payload, or Fail with no payload read. A
	/// 255 ID ends a context and a 255 context ends the offers, each followed by one more byte.
	/// </summary>
	private void getContextualOffers(SerialPort port)
	{
		Dictionary<byte, Dictionary<byte, packetAccepter>> dictionary = new Dictionary<byte, Dictionary<byte, packetAccepter>>();
		dictionary[1] = new Dictionary<byte, packetAccepter>();
		dictionary[1][1] = getPanelOutput;
		dictionary[2] = new Dictionary<byte, packetAccepter>();
		dictionary[2][1] = getPanelInput;
		dictionary[3] = new Dictionary<byte, packetAccepter>();
		dictionary[3][1] = getIFC_Header;
		dictionary[3][2] = getIFC_Input;
		dictionary[3][3] = getIFC_InputTarget;
		dictionary[3][4] = getIFC_InputConfirm;
		dictionary[4] = new Dictionary<byte, packetAccepter>();
		dictionary[4][1] = getFullCDRChecksum;
		dictionary[5] = new Dictionary<byte, packetAccepter>();
		dictionary[5][1] = getZoneGroup;
		dictionary[6] = new Dictionary<byte, packetAccepter>();
		dictionary[6][1] = getZoneBaseAddress;
		// Contexts 7–9 accept every packet ID from 1 to 255 as raw panel data.
		for (byte b = 7; b <= 9; b = (byte)(b + 1))
		{
			dictionary[b] = new Dictionary<byte, packetAccepter>();
			// The byte counter wraps from 255 to 0 after the last entry, and the b2 >= 1 test then
			// ends the loop.
			for (byte b2 = 1; b2 >= 1 && b2 <= byte.MaxValue; b2 = (byte)(b2 + 1))
			{
				dictionary[b][b2] = getPanelData;
			}
		}
		byte b3 = 0;
		while ((b3 = readByte(port)) != byte.MaxValue)
		{
			// Zone groups get their own progress bar sized for the full 250 slots.
			if (b3 == 5)
			{
				NewStage("Getting zone groups");
				AddProgressBar(MAX_ZONEGROUP);
			}
			int num = 1;
			try
			{
				// Second byte of the two-byte context offer, which is discarded.
				readByte(port);
				if (dictionary.ContainsKey(b3))
				{
					write(port, ResultCode.OK);
					byte b4 = 0;
					while ((b4 = readByte(port)) != byte.MaxValue)
					{
						byte size = readByte(port);
						if (dictionary[b3].ContainsKey(b4))
						{
							write(port, ResultCode.OK);
							dictionary[b3][b4](port, b3, b4, size);
							if (b3 == 5)
							{
								ProgressMade(num++);
							}
						}
						else
						{
							write(port, ResultCode.Fail);
						}
					}
					// Second byte of the two-byte end marker.
					readByte(port);
					continue;
				}
				write(port, ResultCode.Fail);
			}
			finally
			{
				// Fills the zone-group bar when fewer than 250 groups arrived. It runs on the
				// continue path too, since it sits in finally.
				if (b3 == 5 && num <= MAX_ZONEGROUP)
				{
					ProgressMade(MAX_ZONEGROUP);
				}
			}
		}
		// Second byte of the final end marker.
		readByte(port);
	}

	private void getIFC_Header(SerialPort port, byte contextID, byte packetID, byte size)
	{
		getIFC_Header(readAndChecksum(port, size));
	}

	/// <summary>
	/// Creates the controller named by byte 0. A repeated header replaces the controller and drops
	/// the inputs already added to it. The input count that sendPanelIFCs puts in byte 1 is not
	/// read.
	/// </summary>
	private void getIFC_Header(byte[] msg)
	{
		panel.IFCs[msg[0]] = new Panel.IntegratedFanController();
		panel.IFCs[msg[0]].Index = msg[0];
	}

	private void getIFC_Input(SerialPort port, byte contextID, byte packetID, byte size)
	{
		getIFC_Input(readAndChecksum(port, size));
	}

	/// <summary>
	/// Byte 0 selects a controller that an earlier header packet must have created, and byte 1 is
	/// the input index. The label is decoded from a fixed 32 bytes without stopping at a zero byte,
	/// so trailing zero characters stay in it.
	/// </summary>
	private void getIFC_Input(byte[] msg)
	{
		Panel.IntegratedFanController.IntegratedFanControllerInput integratedFanControllerInput = new Panel.IntegratedFanController.IntegratedFanControllerInput();
		integratedFanControllerInput.Label = Encoding.GetString(msg, 2, 32);
		integratedFanControllerInput.Index = msg[1];
		panel.IFCs[msg[0]].IFCInputs[msg[1]] = integratedFanControllerInput;
	}

	private void getIFC_InputTarget(SerialPort port, byte contextID, byte packetID, byte size)
	{
		getIFC_InputTarget(readAndChecksum(port, size));
	}

	/// <summary>
	/// The input must already exist from an input packet. Bytes 2–4 are panel, loop and address.
	/// </summary>
	private void getIFC_InputTarget(byte[] msg)
	{
		panel.IFCs[msg[0]].IFCInputs[msg[1]].TargetPanel = msg[2];
		panel.IFCs[msg[0]].IFCInputs[msg[1]].TargetLoop = msg[3];
		panel.IFCs[msg[0]].IFCInputs[msg[1]].TargetAddr = msg[4];
	}

	private void getIFC_InputConfirm(SerialPort port, byte contextID, byte packetID, byte size)
	{
		getIFC_InputConfirm(readAndChecksum(port, size));
	}

	/// <summary>
	/// Same layout as the target packet, filling the Confirm values.
	/// </summary>
	private void getIFC_InputConfirm(byte[] msg)
	{
		panel.IFCs[msg[0]].IFCInputs[msg[1]].ConfirmPanel = msg[2];
		panel.IFCs[msg[0]].IFCInputs[msg[1]].ConfirmLoop = msg[3];
		panel.IFCs[msg[0]].IFCInputs[msg[1]].ConfirmAddr = msg[4];
	}

	/// <summary>
	/// The CRC is read before the payload, because readAndChecksum adds the payload to allData. The
	/// payload's first four bytes, as a 32-bit value, must equal the CRC of everything received
	/// since the packet sizes, or ChecksumInvalidException is thrown.
	/// </summary>
	private void getFullCDRChecksum(SerialPort port, byte contextID, byte packetID, byte size)
	{
		uint crc = allData.CRC;
		if (BitConverter.ToUInt32(readAndChecksum(port, size), 0) != crc)
		{
			throw new ChecksumInvalidException();
		}
	}

	/// <summary>
	/// Database key of the panel row. insertPanel sets it, as does LoadFromDatabase, and the save
	/// steps and reader helpers use it as their filter.
	/// </summary>
	private int panelID;

	public int PanelID => panelID;

	/// <summary>
	/// Runs the save in its own transaction. On any failure it logs the exception, rolls back and
	/// rethrows, so nothing is half written.
	/// </summary>
	public int SaveToDatabase(IDbConnection db)
	{
		IDbTransaction iDbTransaction = db.BeginTransaction();
		try
		{
			SaveToDatabase(db, iDbTransaction);
			iDbTransaction.Commit();
			return panelID;
		}
		catch (Exception ex)
		{
			WriteLogEvent(ex.ToString());
			iDbTransaction.Rollback();
			throw;
		}
	}

	/// <summary>
	/// insertPanel must come first because it sets panelID. insertDefaults comes last because its
	/// query reads the device rows that insertLoops wrote.
	/// </summary>
	public int SaveToDatabase(IDbConnection db, IDbTransaction tx)
	{
		insertPanel(db, tx);
		insertPanelData(db, tx);
		insertLoops(db, tx, panelID);
		insertZoneGroups(db, tx);
		insertDefaults(db, tx, panelID);
		return panelID;
	}

	/// <summary>
	/// Inserts the panel row, then its outputs and fan controllers under the new ID. The ? markers
	/// are positional, so the addParameter calls must follow the column order. SiteID is fixed at
	/// 1, and the day and night times are stored on today's date.
	/// </summary>
	private void insertPanel(IDbConnection db, IDbTransaction tx)
	{
		using (IDbCommand dbCommand = Database.createCommand("INSERT INTO tblPanel(PanelTypeID, SiteID, Name, Address, PanelText, DayStart, NightStart,\r\n\t\t\t\t\tRFSerialNo, RFSystemID, RFFreqCh, RFFreqCalibOff, RFRSSICalibOff, SendPanelData, ZoneBaseAddress)\r\n\t\t\t\tVALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", db, tx))
		{
			Database.addParameter(dbCommand, "PanelTypeID", panel.PanelTypeID);
			Database.addParameter(dbCommand, "SiteID", 1);
			Database.addParameter(dbCommand, "Name", panel.Name);
			Database.addParameter(dbCommand, "Address", panel.Address);
			Database.addParameter(dbCommand, "PanelText", panel.Name);
			Database.addParameter(dbCommand, "DayStart", DateTime.Today + panel.DayStart);
			Database.addParameter(dbCommand, "NightStart", DateTime.Today + panel.NightStart);
			Database.addParameter(dbCommand, "RFSerial", panel.RFSerial);
			Database.addParameter(dbCommand, "RFSystemID", panel.RFSystemID);
			Database.addParameter(dbCommand, "RFSystemFreq", panel.RFSystemFreq);
			Database.addParameter(dbCommand, "RFFreqCalibOff", panel.RFFreqCalibOff);
			Database.addParameter(dbCommand, "RFRSSICalibOff", panel.RFRSSICalibOff);
			Database.addParameter(dbCommand, "SendPanelData", (byte)panel.SendPanelData);
			// The zone base address is this panel's own entry, or 1 if there is none.
			int value = 1;
			if (panel.ZoneBaseAddresses != null)
			{
				foreach (Panel.ZoneBaseAddress zoneBaseAddress in panel.ZoneBaseAddresses)
				{
					if (zoneBaseAddress.PanelAddress == panel.Address)
					{
						value = zoneBaseAddress.BaseAddress;
						break;
					}
				}
			}
			Database.addParameter(dbCommand, "ZoneBaseAddress", value);
			dbCommand.ExecuteNonQuery();
		}
		// Must be read right after the insert, before any other insert changes the last used ID.
		panelID = Database.getLastUsedID(db, tx);
		insertPanelOutputs(db, tx);
		insertIntegratedFanControllers(db, tx);
	}

	/// <summary>
	/// Inserts one row per controller and reads its new ID, then one row per input under that ID.
	/// Each target or confirm triple is written only when its address is set, otherwise all three
	/// are NULL. A set address with a null panel or loop makes .Value throw.
	/// </summary>
	private void insertIntegratedFanControllers(IDbConnection db, IDbTransaction tx)
	{
		if (panel.IFCs == null || panel.IFCs.Count <= 0)
		{
			return;
		}
		using IDbCommand dbCommand = Database.createCommand("INSERT INTO tblIntegratedFanControllers(PanelID, CtrlrIndex) VALUES(?, ?)", db, tx);
		using IDbCommand dbCommand2 = Database.createCommand("INSERT INTO tblIntegratedFanControllerInputs(IfcID, InputIndex, Label,\r\n\t\t\t\t\t\t\tTargetPanelAddr, TargetLoop, TargetAddr,\r\n\t\t\t\t\t\t\tConfirmPanelAddr, ConfirmLoop, ConfirmAddr)\r\n\t\t\t\t\t\tVALUES(?, ?, ?, ?, ?, ?, ?, ?, ?)", db, tx);
		foreach (KeyValuePair<byte, Panel.IntegratedFanController> ifc in panel.IFCs)
		{
			Database.addParameter(dbCommand, "PanelID", panelID);
			Database.addParameter(dbCommand, "Index", ifc.Key);
			dbCommand.ExecuteNonQuery();
			// Clearing the parameters lets the same command be reused for the next row.
			dbCommand.Parameters.Clear();
			int lastUsedID = Database.getLastUsedID(db, tx);
			foreach (KeyValuePair<byte, Panel.IntegratedFanController.IntegratedFanControllerInput> ifcInput in ifc.Value.IFCInputs)
			{
				Database.addParameter(dbCommand2, "ifcid", lastUsedID);
				Database.addParameter(dbCommand2, "index", ifcInput.Key);
				Database.addParameter(dbCommand2, "label", ifcInput.Value.Label);
				if (ifcInput.Value.TargetAddr.HasValue)
				{
					Database.addParameter(dbCommand2, "tp", ifcInput.Value.TargetPanel.Value);
					Database.addParameter(dbCommand2, "tl", ifcInput.Value.TargetLoop.Value);
					Database.addParameter(dbCommand2, "ta", ifcInput.Value.TargetAddr.Value);
				}
				else
				{
					Database.addParameter(dbCommand2, "tp", DBNull.Value);
					Database.addParameter(dbCommand2, "tl", DBNull.Value);
					Database.addParameter(dbCommand2, "ta", DBNull.Value);
				}
				if (ifcInput.Value.ConfirmAddr.HasValue)
				{
					Database.addParameter(dbCommand2, "cp", ifcInput.Value.ConfirmPanel.Value);
					Database.addParameter(dbCommand2, "cl", ifcInput.Value.ConfirmLoop.Value);
					Database.addParameter(dbCommand2, "ca", ifcInput.Value.ConfirmAddr.Value);
				}
				else
				{
					Database.addParameter(dbCommand2, "cp", DBNull.Value);
					Database.addParameter(dbCommand2, "cl", DBNull.Value);
					Database.addParameter(dbCommand2, "ca", DBNull.Value);
				}
				dbCommand2.ExecuteNonQuery();
				dbCommand2.Parameters.Clear();
			}
		}
	}

	/// <summary>
	/// Stores each panel output with its list type spread over three boolean columns (Global,
	/// byZone, byAddress), exactly one of which is true for the defined values. The Delay column
	/// takes DelayOverride, and DelayValue reads as 0 when the delay flag is clear.
	/// </summary>
	private void insertPanelOutputs(IDbConnection db, IDbTransaction tx)
	{
		using IDbCommand dbCommand = Database.createCommand("INSERT INTO tblPanelOutputs(PanelOutputTypeID, PanelID, PanelOutputSettingsID, Continuous, Pulsing,\r\n\t\t\t\t\tDoubleKnock, Delay, DelayValue, Global, Coincidence, byZone, byAddress)\r\n\t\t\t\tVALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", db, tx);
		foreach (Panel.PanelOutput value in panel.Outputs.Values)
		{
			Database.addParameter(dbCommand, "PanelOutputTypeID", (int)value.ID);
			Database.addParameter(dbCommand, "PanelID", panelID);
			Database.addParameter(dbCommand, "PanelOutputSettingsID", 0);
			Database.addParameter(dbCommand, "Continuous", value.Continuous); 
			Database.addParameter(dbCommand, "Pulsing", value.Pulsing);
			Database.addParameter(dbCommand, "DoubleKnock", value.DoubleKnock);
			Database.addParameter(dbCommand, "Delay", value.DelayOverride);
			Database.addParameter(dbCommand, "DelayValue", value.DelayDuration);
			Database.addParameter(dbCommand, "Global", value.ListType == Panel.PanelOutput.PanelAddressListType.Global); 
			Database.addParameter(dbCommand, "Coincidence", value.Coincidence);
			Database.addParameter(dbCommand, "byZone", value.ListType == Panel.PanelOutput.PanelAddressListType.Zones); 
			Database.addParameter(dbCommand, "byAddress", value.ListType == Panel.PanelOutput.PanelAddressListType.Devices); 
			dbCommand.ExecuteNonQuery();
			dbCommand.Parameters.Clear();
			int poid = Database.getLastUsedID(db, tx);
			insertPanelOutputAddresses(db, tx, value, poid);
		}
	}

	/// <summary>
	/// One row per target (address, loop) pair, linked to the output row just inserted.
	/// </summary>
	private void insertPanelOutputAddresses(IDbConnection db, IDbTransaction tx, Panel.PanelOutput po, int poid)
	{
		using IDbCommand dbCommand = Database.createCommand("INSERT INTO tblAllocatedPanelOutputList(PanelOutputID, AddressZone, LoopNumber)\r\n\t\t\t\tVALUES(?, ?, ?)", db, tx);
		foreach (Panel.PanelAddress address in po.Addresses)
		{
			Database.addParameter(dbCommand, "PanelOutputID", poid);
			Database.addParameter(dbCommand, "AddressZone", address.Address);
			Database.addParameter(dbCommand, "LoopNumber", address.Loop);
			dbCommand.ExecuteNonQuery();
			dbCommand.Parameters.Clear();
		}
	}

	/// <summary>
	/// Null parts are skipped. The rest are stored with their IDs and raw bytes.
	/// </summary>
	private void insertPanelData(IDbConnection db, IDbTransaction tx)
	{
		using IDbCommand dbCommand = Database.createCommand("INSERT INTO tblPanelData(PanelID, ContextID, PacketID, Data)\r\n\t\t\t\tVALUES(?, ?, ?, ?)", db, tx);
		for (int i = 0; i < panel.PanelData.Count; i++)
		{
			Panel.PanelDataPart panelDataPart = panel.PanelData[i];
			if (panelDataPart != null)
			{
				Database.addParameter(dbCommand, "panelID", panelID);
				Database.addParameter(dbCommand, "contextid", panelDataPart.ContextID);
				Database.addParameter(dbCommand, "packetid", panelDataPart.PacketID);
				Database.addParameter(dbCommand, "data", panelDataPart.Data);
				dbCommand.ExecuteNonQuery();
				dbCommand.Parameters.Clear();
			}
		}
	}

	/// <summary>
	/// Inserts each loop and the zones its devices use, removing those zones from a copy of the
	/// zone table. Zones no device uses are then written under the first loop's ID. A zone used on
	/// two loops gets one row per loop. With no loops the first ID stays 0, and leftover zones are
	/// written with LoopID 0.
	/// </summary>
	private void insertLoops(IDbConnection db, IDbTransaction tx, int pid)
	{
		Dictionary<byte, Zone> allZones = new Dictionary<byte, Zone>(Zones);
		int num = 0;
		using (IDbCommand dbCommand = Database.createCommand("INSERT INTO tblLoop(PanelID, LoopNumber) VALUES(?, ?)", db, tx))
		{
			foreach (Loop value in panel.Loops.Values)
			{
				Database.addParameter(dbCommand, "panelid", pid);
				Database.addParameter(dbCommand, "loopnumber", value.Number);
				dbCommand.ExecuteNonQuery();
				dbCommand.Parameters.Clear();
				int lastUsedID = Database.getLastUsedID(db, tx);
				if (num == 0)
				{
					num = lastUsedID;
				}
				insertZones(db, tx, value, lastUsedID, allZones);
			}
		}
		using IDbCommand dbCommand2 = Database.createCommand("INSERT INTO tblZone(LoopID, Name, Number) VALUES(?, ?, ?)", db, tx);
		foreach (Zone value2 in allZones.Values)
		{
			Database.addParameter(dbCommand2, "LoopID", num);
			// An empty name is stored as "Zone N". A null name makes .Length throw.
			Database.addParameter(dbCommand2, "Name", (value2.Name.Length != 0) ? value2.Name : string.Format("Zone {0}", value2.Number));
			Database.addParameter(dbCommand2, "Number", value2.Number);
			dbCommand2.ExecuteNonQuery();
			dbCommand2.Parameters.Clear();
		}
	}

	/// <summary>
	/// Only zones with at least one device on this loop get a row here. Each such zone's devices
	/// are inserted under the new zone ID, and the device, tone and input commands are created once
	/// and shared across all of them.
	/// </summary>
	private void insertZones(IDbConnection db, IDbTransaction tx, Loop l, int loopID, Dictionary<byte, Zone> allZones)
	{
		using IDbCommand dbCommand = Database.createCommand("INSERT INTO tblZone(LoopID, Name, Number) VALUES(?, ?, ?)", db, tx);
		using IDbCommand insd = Database.createCommand("INSERT INTO tblZonedDevice(ZoneID, DeviceID, DeviceText, Address, Sensitivity, ZoneAddress, RFSerialNo, SourceAddress)\r\n\t\t\t\t\tVALUES(?, ?, ?, ?, ?, ?, ?, ?)", db, tx);
		using IDbCommand inst = Database.createCommand("INSERT INTO tblTone(ZonedDeviceID, Tone) VALUES(?, ?)", db, tx);
		foreach (Zone value in Zones.Values)
		{
			bool flag = false;
			foreach (Device value2 in l.Devices.Values)
			{
				if (value2.Zone != value.Number)
				{
					continue;
				}
				flag = true;
				break;
			}
			if (!flag)
			{
				continue;
			}
			Database.addParameter(dbCommand, "LoopID", loopID);
			Database.addParameter(dbCommand, "Name", (value.Name.Length != 0) ? value.Name : string.Format("Zone {0}", value.Number));
			Database.addParameter(dbCommand, "Number", value.Number);
			dbCommand.ExecuteNonQuery();
			dbCommand.Parameters.Clear();
			allZones.Remove(value.Number);
			int zoneID = Database.getLastUsedID(db, tx);
			foreach (Device value3 in l.Devices.Values)
			{
				if (value3.Zone == value.Number)
				{
					insertDevice(db, tx, insd, inst, l, value3, zoneID);
				}
			}
		}
	}

	/// <summary>
	/// Writes all 250 slots. An empty slot is written as its default group, one entry with panel 0
	/// and zone = group number, so slot 0 becomes group 1 with zone 1.
	/// </summary>
	private void insertZoneGroups(IDbConnection db, IDbTransaction tx)
	{
		using IDbCommand dbCommand = Database.createCommand("INSERT INTO tblZoneGroups(PanelID, Number)\r\n\t\t\t\tVALUES(?, ?)", db, tx);
		using IDbCommand insd = Database.createCommand("INSERT INTO tblZoneGroupZones(ZoneGroupID, PanelAddress, ZoneNumber)\r\n\t\t\t\t\tVALUES(?, ?, ?)", db, tx);
		for (int i = 0; i < panel.ZoneGroups.Length; i++)
		{
			ZoneGroup zoneGroup = panel.ZoneGroups[i];
			if (zoneGroup == null)
			{
				zoneGroup = new ZoneGroup();
				zoneGroup.Number = i + 1;
				ZoneGroup.Entry entry = new ZoneGroup.Entry();
				entry.PanelAddress = 0;
				entry.ZoneNumber = zoneGroup.Number;
				zoneGroup.Entries.Add(entry);
			}
			Database.addParameter(dbCommand, "panelID", panelID);
			Database.addParameter(dbCommand, "number", zoneGroup.Number);
			dbCommand.ExecuteNonQuery();
			dbCommand.Parameters.Clear();
			int value = Database.getLastUsedID(db, tx);
			foreach (ZoneGroup.Entry entry2 in zoneGroup.Entries)
			{
				Database.addParameter(insd, "ZoneGroupID", value);
				Database.addParameter(insd, "PanelAddress", entry2.PanelAddress);
				Database.addParameter(insd, "ZoneNumber", entry2.ZoneNumber);
				insd.ExecuteNonQuery();
				insd.Parameters.Clear();
			}
		}
	}

	/// <summary>
	/// Sensitivity is the low three bits of Data for devices with outputs and the low six bits
	/// otherwise. Such devices also get a tone row from bits 4–6. For example, Data 0x35 with
	/// outputs gives sensitivity 5 and tone 3.
	/// </summary>
	private void insertDevice(IDbConnection db, IDbTransaction tx, IDbCommand insd, IDbCommand inst, Loop l, Device dev, int zoneID)
	{
		Database.addParameter(insd, "ZoneID", zoneID);
		Database.addParameter(insd, "DeviceID", dev.Type); 
		Database.addParameter(insd, "DeviceText", dev.Text);
		Database.addParameter(insd, "Address", dev.Address);
		Database.addParameter(insd, "Sensitivity", (dev.Outputs.Count > 0) ? (dev.Data & 7) : (dev.Data & 0x3F));
		// Zero is written as NULL, and selectDevices reads NULL back as the device address.
		if (dev.ZoneAddress > 0)
		{
			Database.addParameter(insd, "ZoneAddress", dev.ZoneAddress); 
		}
		else
		{
			Database.addParameter(insd, "ZoneAddress", DBNull.Value);
		}
		if (dev.RFSerial.HasValue)
		{
			Database.addParameter(insd, "RFSerialNo", dev.RFSerial.Value); 
		}
		else
		{
			Database.addParameter(insd, "RFSerialNo", DBNull.Value);
		}
		if (dev.SourceAddress.HasValue)
		{
			Database.addParameter(insd, "SourceAddress", dev.SourceAddress.Value); 
		}
		else
		{
			Database.addParameter(insd, "SourceAddress", DBNull.Value);
		}
		try
		{
			insd.ExecuteNonQuery();
			insd.Parameters.Clear();
			int lastUsedID = Database.getLastUsedID(db, tx);
			if (dev.Outputs.Count > 0)
			{
				Database.addParameter(inst, "ZonedDeviceID", lastUsedID);
				Database.addParameter(inst, "Tone", (dev.Data & 0x70) >> 4);
				inst.ExecuteNonQuery();
				inst.Parameters.Clear();
			}
			insertDeviceInputs(db, tx, dev, lastUsedID);
			insertDeviceOutputs(db, tx, dev, lastUsedID);
		}
		catch (Exception ex)
		{
			// A failure whose message names fk_zoneddevicedevice is reported as an invalid device
			// type for this loop and address. Other failures pass through unchanged.
			if (ex.Message.Contains("fk_zoneddevicedevice"))
			{
				throw new Exception(string.Format(Resources.InvalidTypeIDNumber, l.Number, dev.Address, dev.Type));
			}
			throw;
		}
	}

	/// <summary>
	/// Inserts each input row, then its isolate list under the input's new ID.
	/// </summary>
	private void insertDeviceInputs(IDbConnection db, IDbTransaction tx, Device dev, int zdid)
	{
		using IDbCommand dbCommand = Database.createCommand("INSERT INTO tblZonedDeviceInputs(ZonedDeviceID, InputIndex, InputTriggerActionID, DayNight, NonLatching)\r\n\t\t\t\tVALUES(?, ?, ?, ?, ?)", db, tx);
		foreach (Device.Input value in dev.Inputs.Values)
		{
			Database.addParameter(dbCommand, "ZonedDeviceID", zdid);
			Database.addParameter(dbCommand, "InputIndex", value.SubAddress); 
			Database.addParameter(dbCommand, "InputTriggerActionID", (int)value.Trigger); 
			Database.addParameter(dbCommand, "DayNight", value.DayNight); 
			Database.addParameter(dbCommand, "NonLatching", value.NonLatching); 
			dbCommand.ExecuteNonQuery();
			dbCommand.Parameters.Clear();
			int zdiid = Database.getLastUsedID(db, tx);
			insertDeviceInputIsolateList(db, tx, value, zdiid);
		}
	}

	/// <summary>
	/// One row per isolate list byte.
	/// </summary>
	private void insertDeviceInputIsolateList(IDbConnection db, IDbTransaction tx, Device.Input i, int zdiid)
	{
		using IDbCommand dbCommand = Database.createCommand("INSERT INTO tblIsolateZoneDevice(ZonedDeviceInputID, AddressZone)\r\n\t\t\t\tVALUES(?, ?)", db, tx);
		foreach (byte item in i.IsolateList)
		{
			Database.addParameter(dbCommand, "ZonedDeviceInputID", zdiid); 
			Database.addParameter(dbCommand, "AddressZone", item); 
			dbCommand.ExecuteNonQuery();
			dbCommand.Parameters.Clear();
		}
	}

	/// <summary>
	/// Inserts each output row, then its stages under the output's new ID.
	/// </summary>
	private void insertDeviceOutputs(IDbConnection db, IDbTransaction tx, Device dev, int zdid)
	{
		using IDbCommand dbCommand = Database.createCommand("INSERT INTO tblDeviceOutputs(ZonedDeviceID, OutputIndex)\r\n\t\t\t\tVALUES(?, ?)", db, tx);
		foreach (Device.Output value in dev.Outputs.Values)
		{
			Database.addParameter(dbCommand, "ZonedDeviceID", zdid); 
			Database.addParameter(dbCommand, "OutputIndex", value.SubAddress); 
			dbCommand.ExecuteNonQuery();
			dbCommand.Parameters.Clear();
			int zdoid = Database.getLastUsedID(db, tx);
			insertDeviceOutputStages(db, tx, value, zdoid);
		}
	}

	/// <summary>
	/// Stores each stage with its list type spread over boolean columns. AnyZone2Devices sets both
	/// Zone and Global, which selectOutputs checks first. Coincidence is stored in the DayNight
	/// column and read back from it.
	/// </summary>
	private void insertDeviceOutputStages(IDbConnection db, IDbTransaction tx, Device.Output o, int zdoid)
	{
		using IDbCommand dbCommand = Database.createCommand("INSERT INTO tblZonedDeviceStages(DeviceOutputID, DayNight, DelayOverride, DelayValue, DoubleKnock, Pulsing,\r\n\t\t\t\t\tContinuous, Address, Zone, Panel, Global, Stage, PulseOnDuration, PulseOffDuration, T1T2Dependent, ExcludeFromEvac)\r\n\t\t\t\tVALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", db, tx);
		foreach (Device.Output.Stage stage in o.Stages)
		{
			Database.addParameter(dbCommand, "DeviceOutputID", zdoid); 
			Database.addParameter(dbCommand, "DayNight", stage.Coincidence); 
			Database.addParameter(dbCommand, "DelayOverride", stage.DelayOverride); 
			Database.addParameter(dbCommand, "DelayValue", stage.DelayDuration); 
			Database.addParameter(dbCommand, "DoubleKnock", stage.DoubleKnock); 
			Database.addParameter(dbCommand, "Pulsing", stage.Pulsing); 
			Database.addParameter(dbCommand, "Continuous", stage.Continuous); 
			Database.addParameter(dbCommand, "Address", stage.ListType == Device.Output.AddressListType.Devices); 
			Database.addParameter(dbCommand, "Zone", stage.ListType == Device.Output.AddressListType.Zones || stage.ListType == Device.Output.AddressListType.AnyZone2Devices); 
			Database.addParameter(dbCommand, "Panel", stage.ListType == Device.Output.AddressListType.Panels); 
			Database.addParameter(dbCommand, "Global", stage.ListType == Device.Output.AddressListType.Global || stage.ListType == Device.Output.AddressListType.AnyZone2Devices); 
			// The stage number is the 1-based list position, which is the index selectOutputs
			// later uses to attach addresses.
			Database.addParameter(dbCommand, "Stage", o.Stages.IndexOf(stage) + 1); 
			Database.addParameter(dbCommand, "PulseOnDuration", stage.OnDuration); 
			Database.addParameter(dbCommand, "PulseOffDuration", stage.OffDuration); 
			Database.addParameter(dbCommand, "T1T2Dependent", stage.T1T2Dependent); 
			Database.addParameter(dbCommand, "ExcludeFromEvac", stage.ExcludeFromEvac); 
			dbCommand.ExecuteNonQuery();
			dbCommand.Parameters.Clear();
			int dosid = Database.getLastUsedID(db, tx);
			insertDeviceOutputStageAddresses(db, tx, stage, dosid);
		}
	}

	/// <summary>
	/// One row per target address byte of the stage.
	/// </summary>
	private void insertDeviceOutputStageAddresses(IDbConnection db, IDbTransaction tx, Device.Output.Stage s, int dosid)
	{
		using IDbCommand dbCommand = Database.createCommand("INSERT INTO tblAllocatedDeviceList(ZonedDeviceStageID, AddressZonePanel)\r\n\t\t\t\tVALUES(?, ?)", db, tx);
		foreach (byte address in s.Addresses)
		{
			Database.addParameter(dbCommand, "ZonedDeviceStageID", dosid); 
			Database.addParameter(dbCommand, "AddressZonePanel", address); 
			dbCommand.ExecuteNonQuery();
			dbCommand.Parameters.Clear();
		}
	}

	/// <summary>
	/// For every device of the panel whose type is supported by the panel type, the query returns
	/// the supported input and output counts and the highest index already stored. Missing indices
	/// above that highest index are filled with defaults. For example, inputs 1 and 2 with four
	/// supported add inputs 3 and 4 with trigger 0. Gaps below the highest index are left alone.
	/// </summary>
	private void insertDefaults(IDbConnection db, IDbTransaction tx, int pid)
	{
		IDbCommand dbCommand = Database.createCommand("SELECT zd.zoneddeviceid,\r\n\t\t\t\t\tMIN(sd.maxinputs) AS maxinputs, COALESCE(MAX(di.InputIndex), 0) AS lastinput,\r\n\t\t\t\t\tMIN(sd.maxoutputs) AS maxoutputs, COALESCE(MAX(do.OutputIndex), 0) AS lastoutput\r\n\t\t\t\tFROM tblzoneddevice zd LEFT OUTER JOIN tbldeviceoutputs do\r\n\t\t\t\t\tON do.zoneddeviceid = zd.zoneddeviceid LEFT OUTER JOIN tblzoneddeviceinputs di\r\n\t\t\t\t\tON di.zoneddeviceid = zd.zoneddeviceid, tblloop l, tblzone z, tblpanel p, tblsupporteddevice sd\r\n\t\t\t\tWHERE zd.zoneid = z.zoneid\r\n\t\t\t\tAND z.loopid = l.loopid\r\n\t\t\t\tAND l.panelid = p.panelid\r\n\t\t\t\tAND sd.paneltypeid = p.paneltypeid\r\n\t\t\t\tAND sd.deviceid = zd.deviceid\r\n\t\t\t\tAND p.panelid = ?\r\n\t\t\t\tGROUP BY zd.zoneddeviceid", db, tx);
		Database.addParameter(dbCommand, "pid", pid);
		using (IDataReader dataReader = dbCommand.ExecuteReader())
		{
			using IDbCommand dbCommand2 = Database.createCommand("INSERT INTO tblZonedDeviceInputs(ZonedDeviceID, InputIndex, InputTriggerActionID, DayNight, NonLatching)\r\n\t\t\t\t\tVALUES(?, ?, ?, ?, ?)", db, tx);
			using IDbCommand dbCommand3 = Database.createCommand("INSERT INTO tblDeviceOutputs(ZonedDeviceID, OutputIndex)\r\n\t\t\t\t\t\tVALUES(?, ?)", db, tx);
			using IDbCommand dbCommand4 = Database.createCommand("INSERT INTO tblZonedDeviceStages(DeviceOutputID, DayNight, DelayOverride, DelayValue, DoubleKnock,\r\n\t\t\t\t\t\t\t\tPulsing, Continuous, Address, [Zone], Panel, [Global],\r\n\t\t\t\t\t\t\t\tStage, PulseOnDuration, PulseOffDuration, T1T2Dependent, ExcludeFromEvac)\r\n\t\t\t\t\t\t\tVALUES(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", db, tx);
			while (dataReader.Read())
			{
				int num = Convert.ToInt32(dataReader["zoneddeviceid"]);
				int num2 = Convert.ToInt32(dataReader["lastinput"]);
				int num3;
				int num5;
				if (num2 < (num3 = Convert.ToInt32(dataReader["maxinputs"])))
				{
					for (int i = num2 + 1; i <= num3; i++)
					{
						Database.addParameter(dbCommand2, "ZonedDeviceID", num);
						Database.addParameter(dbCommand2, "InputIndex", i);
						Database.addParameter(dbCommand2, "InputTriggerActionID", 0);
						Database.addParameter(dbCommand2, "DayNight", value: false);
						Database.addParameter(dbCommand2, "NonLatching", value: false);
						dbCommand2.ExecuteNonQuery();
						dbCommand2.Parameters.Clear();
					}
				}
				int num4 = Convert.ToInt32(dataReader["lastoutput"]);
				// Each added output gets a single default stage: continuous, global, T1T2
				// dependent, no delay.
				if (num4 >= (num5 = Convert.ToInt32(dataReader["maxoutputs"])))
				{
					continue;
				}
				for (int j = num4 + 1; j <= num5; j++)
				{
					Database.addParameter(dbCommand3, "ZonedDeviceID", num);
					Database.addParameter(dbCommand3, "OutputIndex", j);
					dbCommand3.ExecuteNonQuery();
					dbCommand3.Parameters.Clear();
					int deviceOutputID = Database.getLastUsedID(db, tx);
					Database.addParameter(dbCommand4, "DeviceOutputID", deviceOutputID);
					Database.addParameter(dbCommand4, "DayNight", value: false);
					Database.addParameter(dbCommand4, "DelayOverride", value: false);
					Database.addParameter(dbCommand4, "DelayValue", 0);
					Database.addParameter(dbCommand4, "DoubleKnock", value: false);
					Database.addParameter(dbCommand4, "Pulsing", value: false);
					Database.addParameter(dbCommand4, "Continuous", value: true);
					Database.addParameter(dbCommand4, "Address", value: false);
					Database.addParameter(dbCommand4, "Zone", value: false);
					Database.addParameter(dbCommand4, "Panel", value: false);
					Database.addParameter(dbCommand4, "Global", value: true);
					Database.addParameter(dbCommand4, "Stage", 1);
					Database.addParameter(dbCommand4, "PulseOnDuration", 0);
					Database.addParameter(dbCommand4, "PulseOffDuration", 0);
					Database.addParameter(dbCommand4, "T1T2Dependent", value: true);
					Database.addParameter(dbCommand4, "ExcludeFromEvac", value: false);
					dbCommand4.ExecuteNonQuery();
					dbCommand4.Parameters.Clear();
				}
			}
		}
		// Adds a default row for each default output of the panel type that the panel does not
		// have yet.
		using (dbCommand = Database.createCommand("INSERT INTO tblPanelOutputs(PanelOutputTypeID, PanelOutputSettingsID, PanelID,\r\n\t\t\t\t\tContinuous, Pulsing, DoubleKnock, Delay, DelayValue, [Global], Coincidence, byZone, byAddress)\r\n\t\t\t\tSELECT d.PanelOutputTypeID, 0, p.PanelID, 1, 0, 0, 0, 0, 1, 0, 0, 0\r\n\t\t\t\tFROM tblPanelDefaultOutputs d, tblPanel p\r\n\t\t\t\tWHERE d.PanelTypeID = p.PanelTypeID\r\n\t\t\t\tAND p.PanelID = ?\r\n\t\t\t\tAND d.PanelOutputTypeID NOT IN (\r\n\t\t\t\t\tSELECT c.PanelOutputTypeID\r\n\t\t\t\t\tFROM tblPanelOutputs c\r\n\t\t\t\t\tWHERE c.PanelID = p.PanelID)", db, tx))
		{
			Database.addParameter(dbCommand, "pid", pid);
			dbCommand.ExecuteNonQuery();
		}
	}

	/// <summary>
	/// The table name is put into the SQL text, so it is limited to letters, digits and
	/// underscores. The panel ID is bound as a parameter. The caller owns and must dispose the
	/// returned reader.
	/// </summary>
	public IDataReader dataReaderFromTable(IDbConnection db, IDbTransaction tx, string table)
	{
		if (table != null)
		{
			foreach (char c in table)
			{
				if (!char.IsLetterOrDigit(c) && c != '_')
				{
					throw new ArgumentException("Invalid table name.", "table");
				}
			}
		}
		IDbCommand dbCommand = db.CreateCommand();
		dbCommand.Transaction = tx;
		dbCommand.CommandText = $"SELECT * FROM {table} WHERE panelid = ?";
		IDbDataParameter dbDataParameter = dbCommand.CreateParameter();
		dbDataParameter.Value = panelID;
		dbCommand.Parameters.Add(dbDataParameter);
		return dbCommand.ExecuteReader();
	}

	public IDataReader dataReaderFromTable(IDbConnection db, string table)
	{
		return dataReaderFromTable(db, null, table);
	}

	/// <summary>
	/// Runs without a transaction. If the SQL has any ?, one parameter holding panelID is bound, so
	/// the SQL can use at most one placeholder.
	/// </summary>
	public IDataReader dataReaderFromSql(IDbConnection db, string sql)
	{
		IDbCommand dbCommand = db.CreateCommand();
		dbCommand.CommandText = sql;
		if (sql.Contains("?"))
		{
			IDbDataParameter dbDataParameter = dbCommand.CreateParameter();
			dbDataParameter.Value = panelID;
			dbCommand.Parameters.Add(dbDataParameter);
		}
		return dbCommand.ExecuteReader();
	}

	/// <summary>
	/// Order matters. selectPanel creates panel, loops must exist before devices, devices before
	/// their inputs and outputs, and inputs before their isolate lists. isRepeater pads the loop
	/// set.
	/// </summary>
	public void LoadFromDatabase(IDbConnection db, int pid, bool isRepeater)
	{
		panelID = pid;
		selectPanel(db);
		selectPanelData(db);
		selectZones(db);
		selectZoneGroups(db);
		selectLoops(db, isRepeater);
		selectDevices(db);
		selectInputs(db);
		selectIsolateLists(db);
		selectOutputs(db);
		selectPanelOutputs(db);
		selectPanelInputs(db);
		selectPanelRelays(db);
		selectPanelNACs(db);
		selectPanelIFCs(db);
	}

	/// <summary>
	/// Loads the panel row into a new Panel. NetworkSize is the highest Address over every panel in
	/// the table. If no row matches, panel is left as it was and base addresses are not read.
	/// </summary>
	private void selectPanel(IDbConnection db)
	{
		using (IDataReader dataReader = dataReaderFromSql(db, "SELECT PanelTypeID, Address, DayStart, NightStart, Name,\r\n\t\t\t\t\t     RFSerialNo, RFSystemID, RFFreqCh, RFFreqCalibOff, RFRSSICalibOff, SendPanelData\r\n\t\t\t\tFROM tblPanel\r\n\t\t\t\tWHERE panelid = ?"))
		{
			while (dataReader.Read())
			{
				panel = new Panel();
				panel.PanelTypeID = Convert.ToByte(dataReader["PanelTypeID"]);
				panel.Address = Convert.ToByte(dataReader["Address"]);
				IDbCommand dbCommand = db.CreateCommand();
				dbCommand.CommandText = "SELECT MAX(Address) AS NetworkSize FROM tblPanel";
				panel.NetworkSize = Convert.ToByte(dbCommand.ExecuteScalar());
				panel.DayStart = Convert.ToDateTime(dataReader["DayStart"]).TimeOfDay;
				panel.NightStart = Convert.ToDateTime(dataReader["NightStart"]).TimeOfDay;
				panel.Name = Convert.ToString(dataReader["Name"]);
				if (!dataReader.IsDBNull(dataReader.GetOrdinal("RFSerialNo")))
				{
					panel.RFSerial = Convert.ToInt32(dataReader["RFSerialNo"]);
				}
				if (!dataReader.IsDBNull(dataReader.GetOrdinal("RFSystemID")))
				{
					panel.RFSystemID = Convert.ToByte(dataReader["RFSystemID"]);
				}
				if (!dataReader.IsDBNull(dataReader.GetOrdinal("RFFreqCh")))
				{
					panel.RFSystemFreq = Convert.ToByte(dataReader["RFFreqCh"]);
				}
				if (!dataReader.IsDBNull(dataReader.GetOrdinal("RFFreqCalibOff")))
				{
					panel.RFFreqCalibOff = Convert.ToByte(dataReader["RFFreqCalibOff"]);
				}
				if (!dataReader.IsDBNull(dataReader.GetOrdinal("RFRSSICalibOff")))
				{
					panel.RFRSSICalibOff = Convert.ToByte(dataReader["RFRSSICalibOff"]);
				}
				panel.SendPanelData = (Panel.SendPanelDataMode)Convert.ToByte(dataReader["SendPanelData"]);
			}
		}
		if (panel == null)
		{
			return;
		}
		using IDataReader dataReader2 = dataReaderFromSql(db, "SELECT Address, ZoneBaseAddress\r\n\t\t\t\t      FROM tblPanel");
		while (dataReader2.Read())
		{
			Panel.ZoneBaseAddress zoneBaseAddress = new Panel.ZoneBaseAddress();
			zoneBaseAddress.PanelAddress = Convert.ToByte(dataReader2["Address"]);
			zoneBaseAddress.BaseAddress = Convert.ToInt32(dataReader2["ZoneBaseAddress"]);
			if (panel.ZoneBaseAddresses == null)
			{
				panel.ZoneBaseAddresses = new List<Panel.ZoneBaseAddress>();
			}
			panel.ZoneBaseAddresses.Add(zoneBaseAddress);
		}
	}

	/// <summary>
	/// First loads every zone number in the database with the lowest name per number. It then
	/// overwrites those of this panel with this panel's lowest name, so Zones covers all panels
	/// with local names taking precedence.
	/// </summary>
	private void selectZones(IDbConnection db)
	{
		Zones = new Dictionary<byte, Zone>();
		using (IDataReader dataReader = dataReaderFromSql(db, "SELECT z.number, MIN(z.name) AS name\r\n\t\t          FROM tblZone z, tblLoop l\r\n                  WHERE z.LoopID = l.LoopID\r\n\t\t          GROUP BY z.number"))
		{
			while (dataReader.Read())
			{
				Zone zone = new Zone();
				zone.Number = Convert.ToByte(dataReader["Number"]);
				zone.Name = Convert.ToString(dataReader["Name"]);
				Zones[zone.Number] = zone;
			}
		}
		using IDataReader dataReader2 = dataReaderFromSql(db, "SELECT z.number, MIN(z.name) AS name\r\n\t\t          FROM tblZone z, tblLoop l\r\n                  WHERE z.LoopID = l.LoopID AND l.PanelID = ?\r\n\t\t          GROUP BY z.number");
		while (dataReader2.Read())
		{
			Zone zone2 = new Zone();
			zone2.Number = Convert.ToByte(dataReader2["Number"]);
			zone2.Name = Convert.ToString(dataReader2["Name"]);
			Zones[zone2.Number] = zone2;
		}
	}

	/// <summary>
	/// The outer join yields one row for a group with no entries. Such a group is created with no
	/// entries, so it is not null and not treated as default. Group numbers above 250 are skipped.
	/// </summary>
	private void selectZoneGroups(IDbConnection db)
	{
		using IDataReader dataReader = dataReaderFromSql(db, "SELECT zg.ZoneGroupID, zg.Number, zgz.ZoneGroupZoneID, zgz.PanelAddress, zgz.ZoneNumber\r\n\t\t\t\t  FROM tblZoneGroupZones zgz\r\n                  RIGHT OUTER JOIN tblZoneGroups zg on zgz.ZoneGroupID = zg.ZoneGroupID\r\n                  WHERE zg.PanelID = ?\r\n\t\t\t\t  ORDER BY zg.Number, zgz.PanelAddress, zgz.ZoneNumber");
		while (dataReader.Read())
		{
			byte b = Convert.ToByte(dataReader["Number"]);
			int num = b - 1;
			ZoneGroup zoneGroup = null;
			if (num >= panel.ZoneGroups.Length)
			{
				continue;
			}
			if (panel.ZoneGroups[num] == null)
			{
				zoneGroup = (panel.ZoneGroups[num] = new ZoneGroup());
				zoneGroup.Number = b;
				zoneGroup.ZoneGroupID = Convert.ToInt32(dataReader["ZoneGroupID"]);
			}
			else
			{
				zoneGroup = panel.ZoneGroups[num];
			}
			if (dataReader["ZoneGroupZoneID"] != DBNull.Value)
			{
				ZoneGroup.Entry entry = new ZoneGroup.Entry();
				entry.ZoneGroupZoneID = Convert.ToInt32(dataReader["ZoneGroupZoneID"]);
				entry.PanelAddress = Convert.ToInt32(dataReader["PanelAddress"]);
				entry.ZoneNumber = Convert.ToInt32(dataReader["ZoneNumber"]);
				zoneGroup.Entries.Add(entry);
			}
		}
	}

	/// <summary>
	/// Ordered by context and packet so that parts of one context stay adjacent, as sendPanelData
	/// needs.
	/// </summary>
	private void selectPanelData(IDbConnection db)
	{
		using IDataReader dataReader = dataReaderFromSql(db, "SELECT pd.ContextID, pd.PacketID, pd.Data\r\n\t\t\t\t  FROM tblPanelData pd\r\n                  INNER JOIN tblPanel p on pd.PanelID = p.PanelID\r\n                  WHERE p.PanelID = ?\r\n\t\t\t\t  ORDER BY pd.ContextID, pd.PacketID");
		while (dataReader.Read())
		{
			Panel.PanelDataPart panelDataPart = new Panel.PanelDataPart();
			panelDataPart.ContextID = Convert.ToByte(dataReader["ContextID"]);
			panelDataPart.PacketID = Convert.ToByte(dataReader["PacketID"]);
			panelDataPart.Data = (byte[])dataReader["Data"];
			if (panelDataPart.Data != null)
			{
				if (panel.PanelData == null)
				{
					panel.PanelData = new List<Panel.PanelDataPart>();
				}
				panel.PanelData.Add(panelDataPart);
			}
		}
	}

	/// <summary>
	/// Loads the panel's loops keyed by number.
	/// </summary>
	private void selectLoops(IDbConnection db, bool targetIsRepeater)
	{
		panel.Loops = new Dictionary<byte, Loop>();
		using IDataReader dataReader = dataReaderFromTable(db, "tblLoop");
		while (dataReader.Read())
		{
			Loop loop = new Loop(panel);
			loop.Number = Convert.ToByte(dataReader["LoopNumber"]);
			panel.Loops[loop.Number] = loop;
		}
		// Repeater targets are padded to at least four loops, each added loop taking the lowest
		// loop number not yet used.
		while (panel.Loops.Count < 4 & targetIsRepeater)
		{
			Loop loop2 = new Loop(panel);
			loop2.Number = (byte)Enumerable.Range(1, 4).First(n => !panel.Loops.ContainsKey((byte)n));
			panel.Loops[loop2.Number] = loop2;
		}
	}

	/// <summary>
	/// Replaces every loop's device map, then loads the devices of the panel whose type the panel
	/// type supports. Data is rebuilt as sensitivity with the tone in bits 4–6, so sensitivity 5
	/// and tone 3 give 0x35, matching insertDevice. The loop number of every device must be in
	/// panel.Loops.
	/// </summary>
	private void selectDevices(IDbConnection db)
	{
		foreach (Loop value in panel.Loops.Values)
		{
			value.Devices = new Dictionary<byte, Device>();
		}
		using IDataReader dataReader = dataReaderFromSql(db, "SELECT d.zoneddeviceid, d.address, l.loopnumber, d.devicetext, d.deviceid, z.number,\r\n\t\t\t\t\td.sensitivity, t.tone, sd.uploadio2panel, COALESCE(d.zoneaddress, d.address) as ZoneAddress, d.RFSerialNo, d.SourceAddress\r\n\t\t\t\tFROM tblloop l, tblzone z, tblzoneddevice d LEFT OUTER JOIN tbltone t \r\n\t\t\t\t\tON d.zoneddeviceid = t.zoneddeviceid, tblSupportedDevice sd, tblPanel p\r\n\t\t\t\tWHERE z.zoneid = d.zoneid\r\n\t\t\t\tAND l.loopid = z.loopid\r\n\t\t\t\tAND l.panelid = p.panelid\r\n\t\t\t\tAND d.deviceid = sd.deviceid\r\n\t\t\t\tAND sd.paneltypeid = p.paneltypeid\r\n\t\t\t\tAND l.panelid = ?");
		while (dataReader.Read())
		{
			Device device = new Device();
			device.ZonedDeviceID = Convert.ToInt32(dataReader["zoneddeviceid"]);
			device.Address = Convert.ToByte(dataReader["address"]);
			device.Loop = panel.Loops[Convert.ToByte(dataReader["loopnumber"])];
			device.Text = Convert.ToString(dataReader["devicetext"]);
			device.Type = Convert.ToByte(dataReader["deviceid"]); 
			if (dataReader["tone"] == DBNull.Value)
			{
				device.Data = Convert.ToByte(dataReader["sensitivity"]); 
			}
			else
			{
				device.Data = (byte)(Convert.ToByte(dataReader["sensitivity"]) | (Convert.ToByte(dataReader["tone"]) << 4));
			}
			device.Zone = Convert.ToByte(dataReader["number"]); 
			device.ZoneAddress = Convert.ToByte(dataReader["ZoneAddress"]); 
			device.Upload2Panel = Convert.ToBoolean(dataReader["uploadio2panel"]);
			if (dataReader["RFSerialNo"] == DBNull.Value)
			{
				device.RFSerial = null;
			}
			else
			{
				device.RFSerial = Convert.ToInt32(dataReader["RFSerialNo"]); 
			}
			if (dataReader["SourceAddress"] == DBNull.Value)
			{
				device.SourceAddress = null;
			}
			else
			{
				device.SourceAddress = Convert.ToByte(dataReader["SourceAddress"]); 
			}
			device.Loop.Devices[device.Address] = device;
		}
	}

	/// <summary>
	/// Attaches each stored input to its device, which must have been loaded by selectDevices. Only
	/// uploadable devices raise the loop input count, while every isolate trigger raises the loop
	/// isolate count.
	/// </summary>
	private void selectInputs(IDbConnection db)
	{
		using IDataReader dataReader = dataReaderFromSql(db, "SELECT d.address, l.loopnumber, i.inputindex, i.inputtriggeractionid, i.daynight, i.nonlatching\r\n\t\t\t\tFROM tblloop l, tblzone z, tblzoneddevice d, tblZonedDeviceInputs i\r\n\t\t\t\tWHERE z.zoneid = d.zoneid\r\n\t\t\t\tAND l.loopid = z.loopid\r\n\t\t\t\tAND i.zoneddeviceid = d.zoneddeviceid\r\n\t\t\t\tAND l.panelid = ?");
		while (dataReader.Read())
		{
			Device.Input input = new Device.Input();
			input.Address = Convert.ToByte(dataReader["address"]);
			input.Loop = Convert.ToByte(dataReader["loopnumber"]);
			input.DayNight = Convert.ToBoolean(dataReader["daynight"]); 
			input.NonLatching = Convert.ToBoolean(dataReader["nonlatching"]);
			input.SubAddress = Convert.ToByte(dataReader["inputindex"]); 
			input.Trigger = (TriggerType)dataReader["inputtriggeractionid"];
			if (panel.Loops[input.Loop].Devices[input.Address].Upload2Panel)
			{
				panel.Loops[input.Loop].Inputs++; 
			}
			// A repeated sub-address is renumbered to the current input count + 1. For example,
			// keys {1, 2} with another 1 give 3.
			if (panel.Loops[input.Loop].Devices[input.Address].Inputs.ContainsKey(input.SubAddress))
			{
				input.SubAddress = (byte)(panel.Loops[input.Loop].Devices[input.Address].Inputs.Count + 1);
			}
			panel.Loops[input.Loop].Devices[input.Address].Inputs[input.SubAddress] = input;
			if (input.Trigger == TriggerType.IsolateAddresses || input.Trigger == TriggerType.IsolateZones)
			{
				panel.Loops[input.Loop].Isolates++; 
			}
		}
	}

	/// <summary>
	/// Appends each stored isolate entry to the input with the same device, loop and input index.
	/// </summary>
	private void selectIsolateLists(IDbConnection db)
	{
		using IDataReader dataReader = dataReaderFromSql(db, "SELECT d.address, l.loopnumber, i.inputindex, iz.addresszone\r\n\t\t\t\tFROM tblloop l, tblzone z, tblzoneddevice d, tblzoneddeviceinputs i, tblisolatezonedevice iz\r\n\t\t\t\tWHERE z.zoneid = d.zoneid\r\n\t\t\t\tAND l.loopid = z.loopid\r\n\t\t\t\tAND i.zoneddeviceid = d.zoneddeviceid\r\n\t\t\t\tAND iz.zoneddeviceinputid = i.zoneddeviceinputid\r\n\t\t\t\tAND l.panelid = ?");
		while (dataReader.Read())
		{
			byte key = Convert.ToByte(dataReader["address"]);
			byte key2 = Convert.ToByte(dataReader["loopnumber"]);
			byte key3 = Convert.ToByte(dataReader["inputindex"]);
			panel.Loops[key2].Devices[key].Inputs[key3].IsolateList.Add(Convert.ToByte(dataReader["addresszone"]));
		}
	}

	/// <summary>
	/// Builds outputs in three passes: the outputs, then their stages, then the stage addresses.
	/// The stage query is ordered by stage, so a stage's list position equals its stored stage
	/// number, which the third pass uses as Stages[stage − 1].
	/// </summary>
	private void selectOutputs(IDbConnection db)
	{
		string sql = "SELECT d.address, l.loopnumber, o.outputindex\r\n\t\t\t\t           FROM tblloop l, tblzone z, tblzoneddevice d, tblDeviceOutputs o\r\n\t\t\t\t           WHERE z.zoneid = d.zoneid\r\n\t\t\t\t           AND l.loopid = z.loopid\r\n\t\t\t\t           AND o.zoneddeviceid = d.zoneddeviceid\r\n\t\t\t\t           AND l.panelid = ?";
		IDataReader dataReader = dataReaderFromSql(db, sql);
		while (dataReader.Read())
		{
			Device.Output output = new Device.Output();
			output.Address = Convert.ToByte(dataReader["address"]);
			output.Loop = Convert.ToByte(dataReader["loopnumber"]);
			output.SubAddress = Convert.ToByte(dataReader["outputindex"]);
			if (panel.Loops[output.Loop].Devices[output.Address].Upload2Panel)
			{
				panel.Loops[output.Loop].Outputs++; 
			}
			panel.Loops[output.Loop].Devices[output.Address].Outputs[output.SubAddress] = output;
		}
		string sql2 = "SELECT d.address, l.loopnumber, o.outputindex, s.stage,\r\n\t\t\t\t\ts.delayoverride, s.delayvalue, s.doubleknock, s.continuous,\r\n\t\t\t\t\ts.address AS ltaddr, s.[zone] AS ltzone, s.panel AS ltpanel, s.[global] AS ltglobal,\r\n\t\t\t\t\ts.pulseoffduration, s.pulseonduration, s.T1T2Dependent, s.ExcludeFromEvac,\r\n                    s.pulsing, s.daynight\r\n\t\t\t\tFROM tblloop l, tblzone z, tblzoneddevice d, tbldeviceoutputs o, tblzoneddevicestages s\r\n\t\t\t\tWHERE z.zoneid = d.zoneid\r\n\t\t\t\tAND l.loopid = z.loopid\r\n\t\t\t\tAND o.zoneddeviceid = d.zoneddeviceid\r\n\t\t\t\tAND o.deviceoutputid = s.deviceoutputid\r\n\t\t\t\tAND l.panelid = ?\r\n\t\t\t\tORDER BY d.address, l.loopnumber, o.outputindex, s.stage";
		using (dataReader = dataReaderFromSql(db, sql2))
		{
			while (dataReader.Read())
			{
				Device.Output.Stage stage = new Device.Output.Stage();
				stage.Continuous = Convert.ToBoolean(dataReader["continuous"]);
				stage.DelayDurationNonZero = Convert.ToByte(dataReader["delayvalue"]) > 0;
				stage.DelayDuration = Convert.ToByte(dataReader["delayvalue"]);
				stage.DelayOverride = Convert.ToBoolean(dataReader["delayoverride"]);
				stage.DoubleKnock = Convert.ToBoolean(dataReader["doubleknock"]);
				// Zone together with Global decodes to AnyZone2Devices, mirroring
				// insertDeviceOutputStages. The other flags are tested in the order address, zone,
				// panel, with Global as the fallback.
				if (Convert.ToBoolean(dataReader["ltzone"]) && Convert.ToBoolean(dataReader["ltglobal"]))
				{
					stage.ListType = Device.Output.AddressListType.AnyZone2Devices;
				}
				else if (Convert.ToBoolean(dataReader["ltaddr"]))
				{
					stage.ListType = Device.Output.AddressListType.Devices;
				}
				else if (Convert.ToBoolean(dataReader["ltzone"]))
				{
					stage.ListType = Device.Output.AddressListType.Zones;
				}
				else if (Convert.ToBoolean(dataReader["ltpanel"]))
				{
					stage.ListType = Device.Output.AddressListType.Panels;
				}
				else
				{
					stage.ListType = Device.Output.AddressListType.Global;
				}
				stage.OffDuration = Convert.ToByte(dataReader["pulseoffduration"]);
				stage.OnDuration = Convert.ToByte(dataReader["pulseonduration"]);
				stage.T1T2Dependent = Convert.ToBoolean(dataReader["T1T2Dependent"]); 
				stage.ExcludeFromEvac = Convert.ToBoolean(dataReader["ExcludeFromEvac"]); 
				stage.Pulsing = Convert.ToBoolean(dataReader["pulsing"]); 
				stage.Coincidence = Convert.ToBoolean(dataReader["daynight"]); 
				byte key = Convert.ToByte(dataReader["address"]);
				byte key2 = Convert.ToByte(dataReader["loopnumber"]);
				byte key3 = Convert.ToByte(dataReader["outputindex"]);
				Convert.ToByte(dataReader["stage"]); 
				panel.Loops[key2].Devices[key].Outputs[key3].Stages.Add(stage);
			}
		}
		string sql3 = "SELECT d.address, l.loopnumber, o.outputindex, s.stage, a.addresszonepanel\r\n\t\t\t\tFROM tblloop l, tblzone z, tblzoneddevice d, tbldeviceoutputs o, tblzoneddevicestages s, tblAllocatedDeviceList a\r\n\t\t\t\tWHERE z.zoneid = d.zoneid\r\n\t\t\t\tAND l.loopid = z.loopid\r\n\t\t\t\tAND o.zoneddeviceid = d.zoneddeviceid\r\n\t\t\t\tAND o.deviceoutputid = s.deviceoutputid\r\n\t\t\t\tAND a.zoneddevicestageid = s.zoneddevicestageid\r\n\t\t\t\tAND l.panelid = ?";
		using (dataReader = dataReaderFromSql(db, sql3))
		{
			while (dataReader.Read())
			{
				byte key = Convert.ToByte(dataReader["loopnumber"]);
				byte key2 = Convert.ToByte(dataReader["address"]);
				byte key3 = Convert.ToByte(dataReader["outputindex"]);
				byte index = Convert.ToByte(dataReader["stage"]);
				byte item = Convert.ToByte(dataReader["addresszonepanel"]);
				panel.Loops[key].Devices[key2].Outputs[key3].StageCount++; 
				panel.Loops[key].Devices[key2].Outputs[key3].Stages[index - 1].Addresses.Add(item);
			}
		}
	}

	/// <summary>
	/// Rebuilds the panel inputs. The database type ID plus 3 gives the wire ID, so 1 becomes
	/// Input1. The trigger is the first true column in the order Fire, Fault, Reset, Silence,
	/// PreAlarm, Evacuate, Isolate, otherwise NotSet.
	/// </summary>
	private void selectPanelInputs(IDbConnection db)
	{
		panel.Inputs = new Dictionary<Panel.InputTypeID, Panel.PanelInput>(); 
		using IDataReader dataReader = dataReaderFromTable(db, "tblPanelInputs");
		while (dataReader.Read())
		{
			Panel.PanelInput panelInput = new Panel.PanelInput();
			panelInput.ID = (Panel.InputTypeID)(Convert.ToInt16(dataReader["PanelInputTypeID"]) + 3);
			if (Convert.ToBoolean(dataReader["Fire"]))
			{
				panelInput.Trigger = TriggerType.Fire;
			}
			else if (Convert.ToBoolean(dataReader["Fault"]))
			{
				panelInput.Trigger = TriggerType.Fault;
			}
			else if (Convert.ToBoolean(dataReader["Reset"]))
			{
				panelInput.Trigger = TriggerType.Reset;
			}
			else if (Convert.ToBoolean(dataReader["Silence"]))
			{
				panelInput.Trigger = TriggerType.Silence;
			}
			else if (Convert.ToBoolean(dataReader["PreAlarm"]))
			{
				panelInput.Trigger = TriggerType.PreAlarm;
			}
			else if (Convert.ToBoolean(dataReader["Evacuate"]))
			{
				panelInput.Trigger = TriggerType.Evacuate;
			}
			else if (Convert.ToBoolean(dataReader["Isolate"]))
			{
				panelInput.Trigger = TriggerType.IsolateZones;
			}
			else
			{
				panelInput.Trigger = TriggerType.NotSet;
			}
			panel.Inputs[panelInput.ID] = panelInput;
		}
	}

	/// <summary>
	/// Rebuilds the panel outputs, then attaches their target pairs in a second query. The list
	/// type is byaddress first, then byzone, otherwise Global. Each target row must belong to an
	/// output loaded by the first pass.
	/// </summary>
	private void selectPanelOutputs(IDbConnection db)
	{
		panel.Outputs = new Dictionary<Panel.OutputTypeID, Panel.PanelOutput>(); 
		IDataReader dataReader = dataReaderFromTable(db, "tblPanelOutputs");
		while (dataReader.Read())
		{
			Panel.PanelOutput panelOutput = new Panel.PanelOutput();
			panelOutput.ID = (Panel.OutputTypeID)dataReader["paneloutputtypeid"]; 
			panelOutput.Continuous = Convert.ToBoolean(dataReader["continuous"]); 
			panelOutput.DelayDurationNonZero = Convert.ToByte(dataReader["delayvalue"]) > 0; 
			panelOutput.DelayDuration = Convert.ToByte(dataReader["delayvalue"]); 
			panelOutput.DelayOverride = Convert.ToBoolean(dataReader["delay"]); 
			panelOutput.DoubleKnock = Convert.ToBoolean(dataReader["doubleknock"]); 
			if (Convert.ToBoolean(dataReader["byaddress"]))
			{
				panelOutput.ListType = Panel.PanelOutput.PanelAddressListType.Devices;
			}
			else if (Convert.ToBoolean(dataReader["byzone"]))
			{
				panelOutput.ListType = Panel.PanelOutput.PanelAddressListType.Zones; 
			}
			else
			{
				panelOutput.ListType = Panel.PanelOutput.PanelAddressListType.Global; 
			}
			panelOutput.Coincidence = Convert.ToBoolean(dataReader["coincidence"]); 
			panelOutput.Pulsing = Convert.ToBoolean(dataReader["pulsing"]); 
			panel.Outputs[panelOutput.ID] = panelOutput;
		}
		string sql = "SELECT paneloutputtypeid, addresszone, loopnumber\r\n\t\t\t\tFROM tblpaneloutputs po, tblallocatedpaneloutputlist ol\r\n\t\t\t\tWHERE po.paneloutputid = ol.paneloutputid\r\n\t\t\t\tAND po.panelid = ?";
		using (dataReader = dataReaderFromSql(db, sql))
		{
			while (dataReader.Read())
			{
				Panel.OutputTypeID key = (Panel.OutputTypeID)dataReader["paneloutputtypeid"];
				Panel.PanelAddress panelAddress = new Panel.PanelAddress();
				panelAddress.Address = Convert.ToByte(dataReader["addresszone"]);
				panelAddress.Loop = Convert.ToByte(dataReader["loopnumber"]);
				panel.Outputs[key].Addresses.Add(panelAddress);
			}
		}
	}

	/// <summary>
	/// Loads the NACs in number order, replacing any existing list.
	/// </summary>
	private void selectPanelNACs(IDbConnection db)
	{
		using IDataReader dataReader = dataReaderFromSql(db, "SELECT pn.number, pn.silence, pn.fire, pn.aux, pn.supervisory, pn.cadence\r\n\t\t\t\tFROM tblPanelNac pn\r\n\t\t\t\tWHERE pn.panelid = ?\r\n\t\t\t\tORDER BY pn.number");
		panel.NACs = new List<Panel.PanelNac>();
		while (dataReader.Read())
		{
			Panel.PanelNac panelNac = new Panel.PanelNac();
			panelNac.Number = Convert.ToInt32(dataReader["number"]); 
			panelNac.Silence = Convert.ToBoolean(dataReader["silence"]); 
			panelNac.Fire = Convert.ToBoolean(dataReader["fire"]); 
			panelNac.Aux = Convert.ToBoolean(dataReader["aux"]); 
			panelNac.Supervisory = Convert.ToBoolean(dataReader["supervisory"]); 
			panelNac.Cadence = Convert.ToByte(dataReader["cadence"]);
			panel.NACs.Add(panelNac);
		}
	}

	/// <summary>
	/// Loads the relays in number order, replacing any existing list.
	/// </summary>
	private void selectPanelRelays(IDbConnection db)
	{
		using IDataReader dataReader = dataReaderFromSql(db, "SELECT pr.number, pr.silence, pr.fire, pr.supervisory, pr.trouble\r\n\t\t\t\tFROM tblPanelRelays pr\r\n\t\t\t\tWHERE pr.panelid = ?\r\n\t\t\t\tORDER BY pr.number");
		panel.Relays = new List<Panel.PanelRelay>();
		while (dataReader.Read())
		{
			Panel.PanelRelay panelRelay = new Panel.PanelRelay();
			panelRelay.Number = Convert.ToInt32(dataReader["number"]); 
			panelRelay.Silence = Convert.ToBoolean(dataReader["silence"]); 
			panelRelay.Fire = Convert.ToBoolean(dataReader["fire"]); 
			panelRelay.Supervisory = Convert.ToBoolean(dataReader["supervisory"]); 
			panelRelay.Trouble = Convert.ToBoolean(dataReader["trouble"]); 
			panel.Relays.Add(panelRelay);
		}
	}

	/// <summary>
	/// Loads each controller and runs a nested query for its inputs while the outer reader is still
	/// open. Nullable columns stay null when NULL. A repeated controller or input index makes
	/// Dictionary.Add throw.
	/// </summary>
	private void selectPanelIFCs(IDbConnection db)
	{
		using IDataReader dataReader = dataReaderFromSql(db, "SELECT ifc.* FROM tblIntegratedFanControllers ifc WHERE ifc.PanelID = ? ORDER BY ifc.IfcID");
		panel.IFCs = new Dictionary<byte, Panel.IntegratedFanController>();
		while (dataReader.Read())
		{
			Panel.IntegratedFanController integratedFanController = new Panel.IntegratedFanController();
			IDbCommand dbCommand = Database.createCommand("SELECT ifci.*\r\n\t\t\t\t\tFROM tblIntegratedFanControllerInputs ifci\r\n\t\t\t\t\tWHERE ifci.ifcid = ?\r\n\t\t\t\t\tORDER BY ifci.IfcInputID", db, null);
			Database.addParameter(dbCommand, "ifcid", dataReader["ifcid"]);
			IDataReader dataReader2 = dbCommand.ExecuteReader();
			integratedFanController.IFCInputs = new Dictionary<byte, Panel.IntegratedFanController.IntegratedFanControllerInput>();
			integratedFanController.Index = Convert.ToByte(dataReader["ctrlrindex"]);
			while (dataReader2.Read())
			{
				Panel.IntegratedFanController.IntegratedFanControllerInput integratedFanControllerInput = new Panel.IntegratedFanController.IntegratedFanControllerInput();
				integratedFanControllerInput.Label = Convert.ToString(dataReader2["Label"]);
				integratedFanControllerInput.Index = Convert.ToByte(dataReader2["inputindex"]);
				if (!dataReader2.IsDBNull(dataReader2.GetOrdinal("targetpaneladdr")))
				{
					integratedFanControllerInput.TargetPanel = Convert.ToByte(dataReader2["targetpaneladdr"]);
				}
				if (!dataReader2.IsDBNull(dataReader2.GetOrdinal("targetloop")))
				{
					integratedFanControllerInput.TargetLoop = Convert.ToByte(dataReader2["targetloop"]);
				}
				if (!dataReader2.IsDBNull(dataReader2.GetOrdinal("targetaddr")))
				{
					integratedFanControllerInput.TargetAddr = Convert.ToByte(dataReader2["targetaddr"]);
				}
				if (!dataReader2.IsDBNull(dataReader2.GetOrdinal("confirmpaneladdr")))
				{
					integratedFanControllerInput.ConfirmPanel = Convert.ToByte(dataReader2["confirmpaneladdr"]);
				}
				if (!dataReader2.IsDBNull(dataReader2.GetOrdinal("confirmloop")))
				{
					integratedFanControllerInput.ConfirmLoop = Convert.ToByte(dataReader2["confirmloop"]);
				}
				if (!dataReader2.IsDBNull(dataReader2.GetOrdinal("confirmaddr")))
				{
					integratedFanControllerInput.ConfirmAddr = Convert.ToByte(dataReader2["confirmaddr"]);
				}
				integratedFanController.IFCInputs.Add(integratedFanControllerInput.Index, integratedFanControllerInput);
			}
			panel.IFCs.Add(integratedFanController.Index, integratedFanController);
		}
	}

	/// <summary>
	/// Uploads the configuration in the same order a download reads it, choosing a code page first
	/// if none is set. What follows the device outputs depends on the firmware version returned by
	/// sendVersion. Below 1.70 nothing more is sent, not even the CRC or final end marker. On
	/// failure the panel is sent BadData unless the transfer was cancelled.
	/// </summary>
	public void SaveToPanel(string portName, bool repeaterMode)
	{
		using SerialPort serialPort = new SerialPort(portName);
		cancelled = false;
		try
		{
			if (Encoding == null)
			{
				AutoSetCodePage();
			}
			AddProgressBar(20);
			connect(serialPort);
			p = serialPort;
			Version version = sendVersion(serialPort, repeaterMode);
			sendPacketSizes(serialPort);
			sendPanelAttributes(serialPort);
			sendZones(serialPort);
			sendLoops(serialPort);
			sendDevices(serialPort);
			sendInputs(serialPort);
			sendIsolateLists(serialPort);
			sendOutputs(serialPort, version < new Version(3, 3, 51));
			// 1.70 and above take panel outputs, the UL contexts, the CRC and the final end
			// marker. 1.76 and above also take panel inputs and fan controllers. 3.3.51 and above
			// take zone groups (except panel type 10), base addresses and raw panel data.
			if (version >= new Version(1, 70))
			{
				sendPanelOutputs(serialPort);
				if (version >= new Version(1, 76))
				{
					sendPanelInputs(serialPort);
					sendPanelIFCs(serialPort);
				}
				sendPanelUlRelays(serialPort);
				sendPanelUlNacs(serialPort);
				sendPanelUlCadences(serialPort);
				if (version >= new Version(3, 3, 51))
				{
					if (panel.PanelTypeID != 10)
					{
						sendZoneGroups(serialPort);
					}
					sendZoneBaseAddresses(serialPort);
					sendPanelData(serialPort);
				}
				sendFullCDRChecksum(serialPort);
				sendPanelEnd(serialPort);
			}
			ProgressMade(20);
		}
		catch
		{
			if (cancelled)
			{
				throw new OperationCanceledException();
			}
			write(serialPort, ResultCode.BadData);
			ProgressMade(14);
			throw;
		}
	}

	/// <summary>
	/// In this direction the panel speaks first with an OK, which is answered, and then sends its
	/// version, read without an automatic ACK. For firmware below 3.3.51, outside repeater mode,
	/// the configuration must pass the three default checks, or the panel gets BadData and the
	/// exception is rethrown after a short pause. Otherwise the version is acknowledged and this
	/// program's version sent.
	/// </summary>
	private Version sendVersion(SerialPort port, bool repeaterMode)
	{
		ProgressMade(1);
		NewStage("Exchanging versions");
		check(port);
		write(port, ResultCode.OK);
		byte[] array = readAndChecksum(port, 3, false);
		Version version = new Version(array[0], array[1], array[2]);
		if (version < new Version(3, 3, 51))
		{
			try
			{
				if (!repeaterMode)
				{
					panel.EnsureZoneBaseAddressIsDefault();
					panel.EnsureZoneGroupsAreInDefaultMode();
					panel.EnsureT1T2DependentIsDefault();
				}
			}
			catch
			{
				write(port, ResultCode.BadData);
				ThreadWatchdog.sSleep(250);
				throw;
			}
		}
		writeACK(port);
		Version version2 = Assembly.GetExecutingAssembly().GetName().Version;
		writeAndChecksum(port, new byte[3]
		{
			(byte)version2.Major,
			(byte)version2.Minor,
			(byte)version2.Build
		}, version2);
		return version;
	}

	/// <summary>
	/// Fixes the packet sizes every later step of the upload uses and sends them in the 16-byte
	/// layout getPacketSizes reads. Bytes 14–15 stay zero, and the CRC starts here. The read
	/// timeout then drops to 20 seconds.
	/// </summary>
	private void sendPacketSizes(SerialPort port)
	{
		allData = new Checksums.CRC32();
		ProgressMade(2);
		NewStage("Sending packet sizes");
		byte[] array = new byte[16];
		ZonePacketSize = 33;
		DevicePacketSize = 43;
		OutputPacketSize = 60;
		InputPacketSize = 4;
		LoopPacketSize = 8;
		PanelPacketSize = 68;
		IsolatePacketSize = 11;
		BitConverter.GetBytes(ZonePacketSize).CopyTo(array, 0);
		BitConverter.GetBytes(DevicePacketSize).CopyTo(array, 2);
		BitConverter.GetBytes(OutputPacketSize).CopyTo(array, 4);
		BitConverter.GetBytes(InputPacketSize).CopyTo(array, 6);
		BitConverter.GetBytes(LoopPacketSize).CopyTo(array, 8);
		BitConverter.GetBytes(PanelPacketSize).CopyTo(array, 10);
		BitConverter.GetBytes(IsolatePacketSize).CopyTo(array, 12);
		writeAndChecksum(port, array, $"(Sizes zone={ZonePacketSize} device={DevicePacketSize} output={OutputPacketSize} input={InputPacketSize} loop={LoopPacketSize} panel={PanelPacketSize} isolate={IsolatePacketSize})");
		port.ReadTimeout = 20000;
	}

	/// <summary>
	/// Builds the 68-byte attribute packet. The name, encoded into the zero-filled array from byte
	/// 1, must fit in 32 bytes. Bytes 51–57 carry the current time and byte 58 the daylight-saving
	/// flag. A code page above 32767 makes Convert.ToInt16 throw.
	/// </summary>
	private void sendPanelAttributes(SerialPort port)
	{
		ProgressMade(3);
		NewStage("Sending panel attributes");
		byte[] array = new byte[(int)PanelPacketSize];
		array[0] = panel.Address;
		Encoding.GetBytes(panel.Name).CopyTo(array, 1);
		array[33] = (byte)Zones.Count;
		array[34] = (byte)panel.Loops.Count;
		setDateTime(array, 35, DateTime.Today + panel.DayStart);
		setDateTime(array, 42, DateTime.Today + panel.NightStart);
		array[49] = panel.NetworkSize;
		array[50] = panel.PanelTypeID;
		setDateTime(array, 51, DateTime.Now);
		array[58] = Convert.ToByte(DateTime.Now.IsDaylightSavingTime() ? 1u : 0u);
		BitConverter.GetBytes(Convert.ToInt16(CodePage)).CopyTo(array, 59);
		// 24-bit radio serial, low byte first, matching getPanelAttributes.
		array[61] = Convert.ToByte(panel.RFSerial & 0xFF);
		array[62] = Convert.ToByte((panel.RFSerial & 0xFF00) >> 8);
		array[63] = Convert.ToByte((panel.RFSerial & 0xFF0000) >> 16);
		array[64] = panel.RFSystemID;
		array[65] = panel.RFSystemFreq;
		array[66] = panel.RFFreqCalibOff;
		array[67] = panel.RFRSSICalibOff;
		writeAndChecksum(port, array, panel);
	}

	/// <summary>
	/// One 33-byte packet per zone, in dictionary order. The zone count already sent must equal the
	/// number of packets. The name must encode to at most 32 bytes.
	/// </summary>
	private void sendZones(SerialPort port)
	{
		ProgressMade(4);
		NewStage("Sending zones");
		AddProgressBar(Zones.Count);
		int num = 1;
		foreach (Zone value in Zones.Values)
		{
			byte[] array = new byte[(int)ZonePacketSize];
			array[0] = value.Number;
			Encoding.GetBytes(value.Name).CopyTo(array, 1);
			writeAndChecksum(port, array, value);
			ProgressMade(num);
			num++;
		}
	}

	/// <summary>
	/// One packet per loop, whose byte 1 is the device count the panel uses to expect device
	/// packets. Counts above 32767 make Convert.ToInt16 throw.
	/// </summary>
	private void sendLoops(SerialPort port)
	{
		ProgressMade(5);
		NewStage("Sending loops");
		AddProgressBar(panel.Loops.Count);
		int num = 1;
		foreach (Loop value in panel.Loops.Values)
		{
			byte[] array = new byte[(int)LoopPacketSize];
			array[0] = value.Number;
			array[1] = (byte)value.Devices.Count;
			BitConverter.GetBytes(Convert.ToInt16(value.Inputs)).CopyTo(array, 2);
			BitConverter.GetBytes(Convert.ToInt16(value.Isolates)).CopyTo(array, 4);
			BitConverter.GetBytes(Convert.ToInt16(value.Outputs)).CopyTo(array, 6);
			writeAndChecksum(port, array, value);
			ProgressMade(num);
			num++;
		}
	}

	/// <summary>
	/// Sends every device of every loop whether or not it is uploadable, because loop byte 1
	/// announced all of them. The text must encode to at most 32 bytes (bytes 5–36).
	/// </summary>
	private void sendDevices(SerialPort port)
	{
		ProgressMade(6);
		NewStage("Sending devices");
		int num = 0;
		foreach (Loop value in panel.Loops.Values)
		{
			num += value.Devices.Count;
		}
		AddProgressBar(num);
		int num3 = 1;
		foreach (Loop value2 in panel.Loops.Values)
		{
			foreach (Device value3 in value2.Devices.Values)
			{
				byte[] array = new byte[(int)DevicePacketSize];
				array[0] = value3.Address;
				array[1] = value3.Zone;
				array[2] = value2.Number;
				array[3] = value3.Type;
				// Reverses the download remap, so 33 is sent as 29, except on panel type 10.
				if (panel.PanelTypeID != 10 && array[3] >= 32 && array[3] <= 35)
				{
					array[3] -= 4;
				}
				array[4] = value3.Data;
				Encoding.GetBytes(value3.Text).CopyTo(array, 5);
				array[37] = value3.ZoneAddress;
				if (value3.RFSerial.HasValue)
				{
					array[38] |= 1;
					array[39] = Convert.ToByte(value3.RFSerial.GetValueOrDefault() & 0xFF);
					array[40] = Convert.ToByte((value3.RFSerial.GetValueOrDefault() & 0xFF00) >> 8);
					array[41] = Convert.ToByte((value3.RFSerial.GetValueOrDefault() & 0xFF0000) >> 16);
				}
				if (value3.SourceAddress.HasValue)
				{
					array[42] = value3.SourceAddress.Value;
				}
				writeAndChecksum(port, array, value3);
				ProgressMade(num3);
				num3++;
			}
		}
	}

	/// <summary>
	/// Sends the inputs of uploadable devices only, which matches how selectInputs counts
	/// Loop.Inputs. The flag byte is the trigger with DayNight ORed in as 0x10 and NonLatching as
	/// 0x20.
	/// </summary>
	private void sendInputs(SerialPort port)
	{
		ProgressMade(7);
		NewStage("Sending inputs");
		int num = 0;
		foreach (Loop value in panel.Loops.Values)
		{
			num += value.Inputs;
		}
		AddProgressBar(num);
		int num3 = 1;
		foreach (Loop value2 in panel.Loops.Values)
		{
			foreach (Device value3 in value2.Devices.Values)
			{
				if (!value3.Upload2Panel)
				{
					continue;
				}
				foreach (Device.Input value4 in value3.Inputs.Values)
				{
					byte[] array = new byte[(int)InputPacketSize];
					array[0] = value4.Loop;
					array[1] = value4.Address;
					array[2] = value4.SubAddress;
					array[3] = (byte)value4.Trigger;
					if (value4.DayNight)
					{
						array[3] |= 16;
					}
					if (value4.NonLatching)
					{
						array[3] |= 32;
					}
					writeAndChecksum(port, array, value4);
					ProgressMade(num3);
					num3++;
				}
			}
		}
	}

	/// <summary>
	/// Sends one packet per input with a non-empty isolate list, for every device. A list longer
	/// than eight entries does not fit in the 11-byte packet and makes CopyTo throw.
	/// </summary>
	private void sendIsolateLists(SerialPort port)
	{
		ProgressMade(8);
		NewStage("Sending isolate lists");
		int num = 0;
		foreach (Loop value in panel.Loops.Values)
		{
			num += value.Isolates;
		}
		AddProgressBar(num);
		int num3 = 1;
		foreach (Loop value2 in panel.Loops.Values)
		{
			foreach (Device value3 in value2.Devices.Values)
			{
				foreach (Device.Input value4 in value3.Inputs.Values)
				{
					if (value4.IsolateList.Count <= 0)
					{
						continue;
					}
					byte[] array = new byte[(int)IsolatePacketSize];
					array[0] = value2.Number;
					array[1] = value3.Address;
					array[2] = value4.SubAddress;
					value4.IsolateList.CopyTo(0, array, 3, value4.IsolateList.Count);
					writeAndChecksum(port, array, "isolate");
					ProgressMade(num3);
					num3++;
				}
			}
		}
	}


	/// <summary>
	/// Encodes outputs of uploadable devices in the layout getOutputs reads. The delay keeps only
	/// its low four bits, so 18 is sent as 2. Up to sixteen addresses per stage are written and the
	/// rest are dropped.
	/// </summary>
	private void sendOutputs(SerialPort port, bool stageHasPulseDurations)
	{
		ProgressMade(9);
		NewStage("Sending outputs");
		int num = 0;
		foreach (Loop value in panel.Loops.Values)
		{
			num += value.Outputs;
		}
		AddProgressBar(num);
		int num3 = 1;
		foreach (Loop value2 in panel.Loops.Values)
		{
			foreach (Device value3 in value2.Devices.Values)
			{
				if (!value3.Upload2Panel)
				{
					continue;
				}
				foreach (Device.Output value4 in value3.Outputs.Values)
				{
					byte[] array = new byte[(int)OutputPacketSize];
					array[0] = value4.Loop;
					array[1] = value4.Address;
					array[2] = value4.SubAddress;
					// The packet holds three stages, as getOutputs reads it. Any further stages are
					// left out.
					for (int i = 0; i < Math.Min(value4.Stages.Count, 3); i++)
					{
						Device.Output.Stage stage = value4.Stages[i];
						if (stage.Continuous)
						{
							array[i * 3 + 3] |= 1;
						}
						if (stage.Pulsing)
						{
							array[i * 3 + 3] |= 2;
						}
						// AnyZone2Devices also sets the 0x04 double-knock bit, in addition to list
						// type 9 in the next byte.
						if (stage.DoubleKnock || stage.ListType == Device.Output.AddressListType.AnyZone2Devices)
						{
							array[i * 3 + 3] |= 4;
						}
						if (stage.DelayDurationNonZero)
						{
							array[i * 3 + 3] |= 8;
						}
						if (stage.Coincidence)
						{
							array[i * 3 + 3] |= 0x10;
						}
						if (stage.DelayOverride)
						{
							array[i * 3 + 3] |= 0x20;
						}
						array[i * 3 + 4] = (byte)((byte)stage.ListType & 0xFu);
						array[i * 3 + 4] |= (byte)((stage.DelayDuration << 4) & 0xF0);
						if (stageHasPulseDurations)
						{
							array[i * 3 + 5] = (byte)(stage.OffDuration & 0x0F);
							array[i * 3 + 5] |= (byte)((stage.OnDuration << 4) & 0xF0);
						}
						else
						{
							if (stage.T1T2Dependent)
							{
								array[i * 3 + 5] |= 1;
							}
							if (stage.ExcludeFromEvac)
							{
								array[i * 3 + 5] |= 2;
							}
						}
						int num4 = Math.Min(stage.Addresses.Count, 16);
						for (int j = 0; j < num4; j++)
						{
							array[i * 16 + j + 12] = stage.Addresses[j];
						}
					}
					// Stage count minus one goes into the top two bits of the first control byte,
					// so two stages add 0x40. With no stages, (0 − 1) << 6 is −64, whose low byte
					// 0xC0 is ORed in.
					array[3] |= (byte)((Math.Min(value4.Stages.Count, 3) - 1) << 6);
					writeAndChecksum(port, array, value4);
					ProgressMade(num3);
					num3++;
				}
			}
		}
	}

	/// <summary>
	/// Offers context 1 and sends each panel output as packet type 1 in a 60-byte message, then
	/// closes the context. With no outputs, nothing is offered.
	/// </summary>
	private void sendPanelOutputs(SerialPort port)
	{
		ProgressMade(11);
		NewStage("Sending panel outputs");
		if (panel.Outputs.Count <= 0)
		{
			return;
		}
		AddProgressBar(panel.Outputs.Count);
		offerContext(port, 1, req: true);
		int num = 1;
		foreach (Panel.PanelOutput value in panel.Outputs.Values)
		{
			byte[] array = new byte[60];
			array[0] = (byte)value.ID;
			array[1] = (byte)((value.Continuous ? 1u : 0u) | (uint)(value.Pulsing ? 2 : 0) | (uint)(value.DoubleKnock ? 4 : 0) | (uint)(value.DelayDurationNonZero ? 8 : 0) | (uint)(value.Coincidence ? 16 : 0) | (uint)(value.DelayOverride ? 32 : 0));
			array[2] = (byte)((byte)value.ListType & 0xFu);
			array[2] |= (byte)(((int)value.DelayDuration << 4) & 0xF0);
			for (int i = 0; i < value.Addresses.Count; i++)
			{
				array[i * 2 + 3] = value.Addresses[i].Address;
				array[i * 2 + 4] = value.Addresses[i].Loop;
			}
			offerAndSendMsg(port, 1, array, req: true, value);
			ProgressMade(num);
			num++;
		}
		sendPanelEnd(port);
	}

	/// <summary>
	/// Offers context 2 and sends each panel input as an 18-byte packet. It holds at most eight
	/// address pairs, and more would run past the array.
	/// </summary>
	private void sendPanelInputs(SerialPort port)
	{
		ProgressMade(12);
		NewStage("Sending panel inputs");
		if (panel.Inputs.Count <= 0)
		{
			return;
		}
		AddProgressBar(panel.Inputs.Count);
		offerContext(port, 2, req: true);
		int num = 1;
		foreach (Panel.PanelInput value in panel.Inputs.Values)
		{
			byte[] array = new byte[18];
			array[0] = (byte)value.ID;
			array[1] = (byte)value.Trigger;
			for (int i = 0; i < value.Addresses.Count; i++)
			{
				array[i * 2 + 2] = value.Addresses[i].Address;
				array[i * 2 + 3] = value.Addresses[i].Loop;
			}
			offerAndSendMsg(port, 1, array, req: true, value);
			ProgressMade(num);
			num++;
		}
		sendPanelEnd(port);
	}

	/// <summary>
	/// Offers context 5 and sends all 250 slots. An empty slot is sent as its group number alone
	/// with no entries. A group with more than 127 entries gives a message longer than 255 bytes,
	/// which offerAndSendMsg cannot announce.
	/// </summary>
	private void sendZoneGroups(SerialPort port)
	{
		ProgressMade(17);
		NewStage("Sending zone groups");
		if (panel.ZoneGroups.Length == 0)
		{
			return;
		}
		AddProgressBar(panel.ZoneGroups.Length);
		if (!offerContext(port, 5, req: true))
		{
			return;
		}
		int num = 1;
		for (int i = 0; i < panel.ZoneGroups.Length; i++)
		{
			ZoneGroup zoneGroup = panel.ZoneGroups[i];
			if (zoneGroup == null)
			{
				zoneGroup = new ZoneGroup();
				zoneGroup.ZoneGroupID = -1;
				zoneGroup.Number = i + 1;
			}
			byte[] array = new byte[1 + zoneGroup.Entries.Count * 2];
			array[0] = (byte)zoneGroup.Number;
			for (int j = 0; j < zoneGroup.Entries.Count; j++)
			{
				array[j * 2 + 1] = (byte)zoneGroup.Entries[j].PanelAddress;
				array[j * 2 + 2] = (byte)zoneGroup.Entries[j].ZoneNumber;
			}
			offerAndSendMsg(port, 1, array, req: true, zoneGroup);
			ProgressMade(num);
			num++;
		}
		sendPanelEnd(port);
	}

	/// <summary>
	/// Offers context 6 and sends each non-null entry as address plus a 16-bit base, low byte
	/// first, as getZoneBaseAddress reads it.
	/// </summary>
	private void sendZoneBaseAddresses(SerialPort port)
	{
		ProgressMade(18);
		NewStage("Sending zone base addresses");
		if (panel.ZoneBaseAddresses == null || panel.ZoneBaseAddresses.Count <= 0)
		{
			return;
		}
		AddProgressBar(panel.ZoneBaseAddresses.Count);
		if (!offerContext(port, 6, req: true))
		{
			return;
		}
		int num = 1;
		for (int i = 0; i < panel.ZoneBaseAddresses.Count; i++)
		{
			Panel.ZoneBaseAddress zoneBaseAddress = panel.ZoneBaseAddresses[i];
			if (zoneBaseAddress != null)
			{
				byte[] array = new byte[3];
				array[0] = zoneBaseAddress.PanelAddress;
				array[1] = (byte)(zoneBaseAddress.BaseAddress & 0xFF);
				array[2] = (byte)((zoneBaseAddress.BaseAddress >> 8) & 0xFF);
				offerAndSendMsg(port, 1, array, req: true, zoneBaseAddress);
				ProgressMade(num);
				num++;
			}
		}
		sendPanelEnd(port);
	}

	/// <summary>
	/// Sends raw parts grouped by context in list order, with b tracking the open context and 0
	/// meaning none. For example, contexts 7, 7, 8 give offer 7, two packets, end, offer 8, one
	/// packet, end. A part with context 0 matches the no-context value, so it is sent without an
	/// offer.
	/// </summary>
	private void sendPanelData(SerialPort port)
	{
		ProgressMade(19);
		NewStage("Sending panel data");
		if (panel.PanelData == null || panel.PanelData.Count <= 0)
		{
			return;
		}
		AddProgressBar(panel.PanelData.Count);
		byte b = 0;
		int num = 1;
		foreach (Panel.PanelDataPart panelData in panel.PanelData)
		{
			if (panelData == null)
			{
				ProgressMade(num++);
				continue;
			}
			if (b != panelData.ContextID)
			{
				if (b != 0)
				{
					sendPanelEnd(port);
					b = 0;
				}
				if (!offerContext(port, panelData.ContextID, req: true))
				{
					ProgressMade(num++);
					continue;
				}
			}
			offerAndSendMsg(port, panelData.PacketID, panelData.Data, req: true, panelData);
			ProgressMade(num++);
			b = panelData.ContextID;
		}
		if (b != 0)
		{
			sendPanelEnd(port);
		}
	}

	/// <summary>
	/// Offers context 170 and sends one 12-byte bit map. Relay n sets bit n − 1 in byte 0
	/// (silence), 1 (fire), 5 (supervisory) or 10 (trouble). For example, relays 1 and 3 with Fire
	/// give byte 1 = 5. Numbers must be 1–8, since 2^8 does not fit a byte.
	/// </summary>
	private void sendPanelUlRelays(SerialPort port)
	{
		ProgressMade(13);
		NewStage("Sending panel UL relays");
		if (panel.Relays.Count > 0)
		{
			offerContext(port, 170, req: true);
			byte[] array = new byte[12];
			foreach (Panel.PanelRelay relay in panel.Relays)
			{
				if (relay.Silence)
				{
					array[0] += Convert.ToByte(Math.Pow(2.0, relay.Number - 1));
				}
				if (relay.Fire)
				{
					array[1] += Convert.ToByte(Math.Pow(2.0, relay.Number - 1));
				}
				if (relay.Supervisory)
				{
					array[5] += Convert.ToByte(Math.Pow(2.0, relay.Number - 1));
				}
				if (relay.Trouble)
				{
					array[10] += Convert.ToByte(Math.Pow(2.0, relay.Number - 1));
				}
			}
			offerAndSendMsg(port, 1, array, req: true, "Relay flags");
			sendPanelEnd(port);
		}
	}

	/// <summary>
	/// Same scheme as the relays, as packet 2 of a new context 170 offer: bytes 0 (silence), 1
	/// (fire), 3 (aux) and 5 (supervisory), NAC numbers 1–8.
	/// </summary>
	private void sendPanelUlNacs(SerialPort port)
	{
		ProgressMade(14);
		NewStage("Sending panel UL NACs");
		if (panel.NACs.Count > 0)
		{
			offerContext(port, 170, req: true);
			byte[] array = new byte[14];
			foreach (Panel.PanelNac nac in panel.NACs)
			{
				if (nac.Silence)
				{
					array[0] += Convert.ToByte(Math.Pow(2.0, nac.Number - 1));
				}
				if (nac.Fire)
				{
					array[1] += Convert.ToByte(Math.Pow(2.0, nac.Number - 1));
				}
				if (nac.Aux)
				{
					array[3] += Convert.ToByte(Math.Pow(2.0, nac.Number - 1));
				}
				if (nac.Supervisory)
				{
					array[5] += Convert.ToByte(Math.Pow(2.0, nac.Number - 1));
				}
			}
			offerAndSendMsg(port, 2, array, req: true, "NAC flags");
			sendPanelEnd(port);
		}
	}

	/// <summary>
	/// Packet 3 of context 170 holds one cadence byte per NAC, so NAC numbers must be 1–4.
	/// </summary>
	private void sendPanelUlCadences(SerialPort port)
	{
		ProgressMade(15);
		NewStage("Sending panel UL Cadences");
		if (panel.NACs.Count > 0)
		{
			offerContext(port, 170, req: true);
			byte[] array = new byte[4];
			foreach (Panel.PanelNac nac in panel.NACs)
			{
				array[nac.Number - 1] = nac.Cadence;
			}
			offerAndSendMsg(port, 3, array, req: true, "NAC cadence");
			sendPanelEnd(port);
		}
	}

	/// <summary>
	/// Offers context 3. Each controller is sent as packet 1 {index, input count}, and each input
	/// as packet 2 with the label from byte 2 and a mode at byte 32: 0 no target, 1 target, 2
	/// target and confirm. Packets 3 and 4 carry the target and confirm triples, and a confirm is
	/// sent only when a target is.
	/// </summary>
	private void sendPanelIFCs(SerialPort port)
	{
		ProgressMade(16);
		NewStage("Sending panel integrated fan controllers");
		if (panel.IFCs != null && panel.IFCs.Count > 0)
		{
			offerContext(port, 3, req: true);
			foreach (KeyValuePair<byte, Panel.IntegratedFanController> ifc in panel.IFCs)
			{
				offerAndSendMsg(port, 1, new byte[2] { ifc.Key, Convert.ToByte(ifc.Value.IFCInputs.Count) }, req: true, ifc.Value);
				foreach (KeyValuePair<byte, Panel.IntegratedFanController.IntegratedFanControllerInput> ifcInput in ifc.Value.IFCInputs)
				{
					byte[] array = new byte[35];
					array[0] = ifc.Key;
					array[1] = ifcInput.Key;
					Encoding.GetBytes(ifcInput.Value.Label).CopyTo(array, 2);
					array[32] = (!ifcInput.Value.TargetAddr.HasValue) ? Convert.ToByte(0u) : (ifcInput.Value.ConfirmAddr.HasValue ? Convert.ToByte(2u) : Convert.ToByte(1u));
					offerAndSendMsg(port, 2, array, req: true, ifcInput.Value);
					if (!ifcInput.Value.TargetAddr.HasValue)
					{
						continue;
					}
					byte[] array2 = new byte[5];
					array2[0] = ifc.Key;
					array2[1] = ifcInput.Key;
					array2[2] = ifcInput.Value.TargetPanel.Value;
					array2[3] = ifcInput.Value.TargetLoop.Value;
					array2[4] = ifcInput.Value.TargetAddr.Value;
					offerAndSendMsg(port, 3, array2, req: true, null);
					if (ifcInput.Value.ConfirmAddr.HasValue)
					{
						byte[] array3 = new byte[5];
						array3[0] = ifc.Key;
						array3[1] = ifcInput.Key;
						array3[2] = ifcInput.Value.ConfirmPanel.Value;
						array3[3] = ifcInput.Value.ConfirmLoop.Value;
						array3[4] = ifcInput.Value.ConfirmAddr.Value;
						offerAndSendMsg(port, 4, array3, req: true, null);
					}
				}
			}
			sendPanelEnd(port);
		}
	}

	/// <summary>
	/// Context 4 is optional: if the panel does not acknowledge the offer, nothing more is sent.
	/// The CRC taken here covers every payload acknowledged since sendPacketSizes.
	/// </summary>
	private void sendFullCDRChecksum(SerialPort port)
	{
		if (offerContext(port, 4))
		{
			offerAndSendMsg(port, 1, BitConverter.GetBytes(allData.CRC), req: false, "CDR CRC");
			sendPanelEnd(port);
		}
	}

	/// <summary>
	/// Writes the two-byte offer {context, 255} that getContextualOffers reads. When req is set a
	/// refusal throws. Otherwise it returns false, and the reply byte is consumed either way.
	/// </summary>
	private bool offerContext(SerialPort port, byte context, bool req = false)
	{
		write(port, new byte[2] { context, byte.MaxValue }, 0, 2);
		if (req)
		{
			check(port);
			return true;
		}
		try
		{
			check(port);
			return true;
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// Writes the header {type, length} and, once acknowledged, the checksummed payload. The length
	/// must fit a byte or Convert.ToByte throws. Without req a refusal returns quietly with no
	/// payload sent.
	/// </summary>
	private void offerAndSendMsg(SerialPort port, byte msgType, byte[] msg, bool req, object comment)
	{
		write(port, new byte[2]
		{
			msgType,
			Convert.ToByte(msg.Length)
		}, 0, 2);
		if (req)
		{
			check(port);
		}
		else
		{
			try
			{
				check(port);
			}
			catch
			{
				return;
			}
		}
		writeAndChecksum(port, msg, comment);
	}

	/// <summary>
	/// The first 255 ends a context's packet list and the second is the byte the receiver reads
	/// after it. At top level the same pair ends the whole offer sequence. The short pause follows
	/// each marker.
	/// </summary>
	private void sendPanelEnd(SerialPort port)
	{
		write(port, new byte[2] { byte.MaxValue, byte.MaxValue }, 0, 2);
		ThreadWatchdog.sSleep(50);
	}

	/// <summary>
	/// Checks the panel tree, then every zone in the outer zone table.
	/// </summary>
	public void SanityCheck(bool deMode, List<CheckBase> errors, List<CheckBase> warnings)
	{
		panel.SanityCheck(deMode, errors, warnings);
		foreach (Zone value in Zones.Values)
		{
			value.SanityCheck(deMode, errors, warnings);
		}
	}

	/// <summary>
	/// Calls exactly one handler at most: both lists non-empty goes to errorsAndWarnings, only
	/// errors to errorsOnly, only warnings to warningsOnly. If the matching handler is null or both
	/// lists are empty, nothing is called.
	/// </summary>
	public static void CheckComponent(bool deMode, IAmCheckable component, InsanityHandler errorsOnly, InsanityHandler warningsOnly, InsanityHandler errorsAndWarnings)
	{
		List<CheckBase> list = new List<CheckBase>();
		List<CheckBase> list2 = new List<CheckBase>();
		component.SanityCheck(deMode, list, list2);
		if (list.Count > 0 && list2.Count > 0 && errorsAndWarnings != null)
		{
			errorsAndWarnings(list, list2);
		}
		else if (list.Count > 0 && list2.Count == 0 && errorsOnly != null)
		{
			errorsOnly(list, list2);
		}
		else if (list.Count == 0 && list2.Count > 0 && warningsOnly != null)
		{
			warningsOnly(list, list2);
		}
	}

	/// <summary>
	/// Finds every type in the executing assembly that derives from CheckType, directly or
	/// indirectly, excluding CheckType itself. It scans once per check type and returns the cached
	/// list afterwards.
	/// </summary>
	private static List<Type> Checks<CheckType>() where CheckType : CheckBase
	{
		if (checkCache.ContainsKey(typeof(CheckType)))
		{
			return checkCache[typeof(CheckType)];
		}
		List<Type> list = new List<Type>();
		Type[] types = Assembly.GetExecutingAssembly().GetTypes();
		foreach (Type type in types)
		{
			if (type.IsSubclassOf(typeof(CheckType)))
			{
				list.Add(type);
			}
		}
		checkCache[typeof(CheckType)] = list;
		return list;
	}

}
