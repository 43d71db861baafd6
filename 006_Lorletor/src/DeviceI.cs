/*
 * Turns the raw first analogue value of each loop device type into a DeviceState, a localized
 * status string, an image and a display name. Abstract bases decode that value in one of three
 * ways: inclusive byte ranges (AnalogueFireDevice), a code-to-state dictionary filled by each
 * constructor (EnumeratingFireDevice), or bit flags tested by each concrete class's own State and
 * StatusText. Most concrete classes add only a DeviceID constant, an image and their input/output
 * counts, and sounder-like classes pick the image from SubType. Names come from a resource lookup
 * keyed by the runtime type name unless a class overrides DeviceTypeName. RFHybridBridge adds a
 * check that runs before a device is added to a loop.
 */
namespace Lorletor
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Resources;

	using Lorletor.LoopDevices.Properties;

	/// <summary>
	/// Root of the device types here. It supplies the default status text from State and the
	/// default name from the DeviceNames resources, and it holds every device class as a nested
	/// type.
	/// </summary>
	public abstract class DeviceI : Device
	{
		/// <summary>
		/// Passes the raw byte buffer straight to Device; nothing is decoded at this level.
		/// </summary>
		public DeviceI(Byte[] bs)
			: base(bs)
		{
		}

		/// <summary>
		/// The default text follows State, so a subclass that overrides only State still gets
		/// matching text. Classes whose codes carry more detail than the four states override this
		/// as well.
		/// </summary>
		public override string StatusText
		{
			get { return GetStatusText(State); }
		}

		/// <summary>
		/// Uses the runtime type, so each subclass looks up its own name. Type.Name of a nested
		/// type is the bare class name, so Chinese.OpticalDetector and OpticalDetector both use the
		/// key "OpticalDetector".
		/// </summary>
		public override string DeviceTypeName
		{
			get { return GetDeviceTypeName(GetType()); }
		}

		/// <summary>
		/// Only Alarm, OK and PreAlarm have their own message. Fault and any other enum value fall
		/// through to the fault text.
		/// </summary>
		public static string GetStatusText(DeviceState ds)
		{
			switch (ds)
			{
				case DeviceState.Alarm: 
					return Messages.DevStateAlarm;
				case DeviceState.OK: 
					return Messages.DevStateOK;
				case DeviceState.PreAlarm: 
					return Messages.DevStatePreAlarm;
				default:
					return Messages.DevStateFault;
			}
		}


		/// <summary>
		/// Looks up the type's simple name in DeviceNames. When no entry exists it falls back to
		/// that name with a leading asterisk, so a missing entry for ReservedDevice would display
		/// as "*ReservedDevice".
		/// </summary>
		public static string GetDeviceTypeName(Type t)
		{
			ResourceManager mgr = DeviceNames.ResourceManager;
		
			try
			{
				string deviceType = mgr.GetString(t.Name);
                // ResourceManager.GetString returns null for a missing key. Calling GetType on
                // that null throws NullReferenceException, which is what sends the missing-name
                // case into the catch below.
                deviceType.GetType(); 
				return deviceType;
			}
			catch (NullReferenceException)
			{
				// Logs the missing key to the console; the asterisk added on the next line marks
				// the fallback wherever the name is shown.
				Console.WriteLine("No name found for {0}", t.Name);
				return "*" + t.Name;
			}
		}

		/// <summary>
		/// Base for devices whose first analogue value is a set of bit flags rather than a level.
		/// Each subclass supplies its own State and StatusText that test those bits.
		/// </summary>
		public abstract class BinaryFireDevice : FireDevice
		{
			/// <summary>
			/// Shows the raw value in hex with at least two lowercase digits, so individual flag
			/// bits can be read; 136 displays as "0x88".
			/// </summary>
			public override string AnalogueValue0Display
			{
				get
				{
					return string.Format("0x{0:x2}", analogueValue0);
				}
			}

			/// <summary>
			/// Uses the same hex form for the second analogue value.
			/// </summary>
			public override string AnalogueValue1Display
			{
				get
				{
					return string.Format("0x{0:x2}", analogueValue1);
				}
			}

			public BinaryFireDevice(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Base for level-reading detectors. The first analogue value is classified against three
		/// inclusive ranges that the subclass passes to the constructor.
		/// </summary>
		public abstract class AnalogueFireDevice : FireDevice
		{
			/// <summary>
			/// Each range is inclusive at both ends. A null range is skipped during classification.
			/// </summary>
			public ByteRange OK;
			public ByteRange PreAlarm;
			public ByteRange Alarm;

			/// <summary>
			/// Every analogue detector reports one input.
			/// </summary>
			public int MaxInputs
			{
				get { return 1; }
			}

            /// <summary>
            /// Subclasses pass their thresholds here. The ByteRange objects are stored by
            /// reference, not copied.
            /// </summary>
            public AnalogueFireDevice(byte[] bs, ByteRange ok, ByteRange pre, ByteRange alarm)
				: base(bs)
			{
				OK = ok;
				PreAlarm = pre;
				Alarm = alarm;
			}

			/// <summary>
			/// Ranges are tried in the order OK, PreAlarm, Alarm, and the first match wins, so
			/// overlapping ranges resolve to the earlier state. With thresholds of 10–49, 50–59 and
			/// 60–255, a reading of 30 gives OK, 55 gives PreAlarm, 200 gives Alarm and 5 falls
			/// through to Fault.
			/// </summary>
			public override DeviceState State
			{
				get
				{
					if (OK != null && (analogueValue0 >= OK.min && analogueValue0 <= OK.max))
						return DeviceState.OK;
					if (PreAlarm != null && (analogueValue0 >= PreAlarm.min && analogueValue0 <= PreAlarm.max))
						return DeviceState.PreAlarm;
					if (Alarm != null && (analogueValue0 >= Alarm.min && analogueValue0 <= Alarm.max))
						return DeviceState.Alarm;
					return DeviceState.Fault;
				}
			}

			/// <summary>
			/// The target must be an AnalogueFireDevice; otherwise the as-cast yields null and the
			/// assignment throws. The three ByteRange objects become shared with the target, so
			/// editing min or max on one device later also changes the other.
			/// </summary>
			public override void CopySettingsTo(Device device)
			{
				(device as AnalogueFireDevice).OK = OK;
				(device as AnalogueFireDevice).PreAlarm = PreAlarm;
				(device as AnalogueFireDevice).Alarm = Alarm;
			}
		}

		/// <summary>
		/// Base for devices that report discrete codes. State looks the code up in states, and any
		/// code not listed reads as Fault.
		/// </summary>
		public abstract class EnumeratingFireDevice : FireDevice
		{
			/// <summary>
			/// Each subclass constructor fills this map, with raw analogue codes as keys. It is
			/// public and mutable, and CopySettingsTo copies it entry by entry.
			/// </summary>
			public Dictionary<int, DeviceState> states = new Dictionary<int, DeviceState>();

			public EnumeratingFireDevice(byte[] bs)
				: base(bs)
			{
			}

			public override DeviceState State
			{
				get
				{
					// The ContainsKey check guards the indexer, which would throw
					// KeyNotFoundException for an unlisted code.
					if (states.ContainsKey(analogueValue0))
						return states[analogueValue0];
					return DeviceState.Fault;
				}
			}

			/// <summary>
			/// Clears the target first so it ends up with exactly this device's codes. Add cannot
			/// hit a duplicate afterwards, because the source keys are already unique. The target
			/// must be an EnumeratingFireDevice or the cast yields null.
			/// </summary>
			public override void CopySettingsTo(Device device)
			{
				(device as EnumeratingFireDevice).states.Clear();
				foreach (KeyValuePair<int, DeviceState> p in states)
					(device as EnumeratingFireDevice).states.Add(p.Key, p.Value);
			}
		}

		/// <summary>
		/// Base for the numbered slave devices with IDs 64 to 95. They report OK whatever their
		/// reading and are named by their number rather than through the resource lookup.
		/// </summary>
		public abstract class FireExtDevice : FireDevice
		{
			/// <summary>
			/// These are the inclusive bounds of the ID block covered by the FireExt64 to FireExt95
			/// classes.
			/// </summary>
			public const byte RangeStartID = 64;
			public const byte RangeEndID = 95;

			public override Image DeviceImage
			{
				get { return Images.aroslave50; }
			}

			/// <summary>
			/// Always OK; the analogue value is not consulted.
			/// </summary>
			public override DeviceState State
			{
				get { return DeviceState.OK; }
			}

			/// <summary>
			/// Bypasses the resource lookup and uses the id passed in by the subclass, so FireExt70
			/// displays "Gas Ext Slave Device #70".
			/// </summary>
			public override string DeviceTypeName
			{
				get { return "Gas Ext Slave Device #" + mID.ToString(); }
			}
			/// <summary>
			/// Set once by the constructor; each FireExtNN class passes its own DeviceID.
			/// </summary>
			private readonly byte mID;

			public FireExtDevice(byte[] bs, byte id)
				: base(bs)
			{
				mID = id;
			}
		}

		/// <summary>
		/// Uses thresholds of 10–49 for OK, 50–59 for PreAlarm and 60–255 for Alarm, so readings 0
		/// to 9 read as Fault.
		/// </summary>
		public class OpticalDetector : AnalogueFireDevice, InputDevice
		{
			/// <summary>
			/// This is the device type code. The same number also appears in other families, such
			/// as Chinese and the lighting classes, so it identifies a class only together with its
			/// family.
			/// </summary>
			public const byte DeviceID = 1;

			public override Image DeviceImage
			{
				get { return Images.Opto; }
			}

			public OpticalDetector(byte[] bs)
				: base(bs, new ByteRange(10, 49), new ByteRange(50, 59), new ByteRange(60, 255))
			{
			}
		}

		/// <summary>
		/// Uses the same thresholds as OpticalDetector; only the ID and image differ.
		/// </summary>
		public class IonDetector : AnalogueFireDevice, InputDevice
		{
			public const byte DeviceID = 2;

			public override Image DeviceImage
			{
				get { return Images.Ion; }
			}

			public IonDetector(byte[] bs)
				: base(bs, new ByteRange(10, 49), new ByteRange(50, 59), new ByteRange(60, 255))
			{
			}
		}

		/// <summary>
		/// Uses the same thresholds as OpticalDetector.
		/// </summary>
		public class HeatDetectorA1R : AnalogueFireDevice, InputDevice
		{
			public const byte DeviceID = 3;

			public override Image DeviceImage
			{
				get { return Images.HeatA1R; }
			}

			public HeatDetectorA1R(byte[] bs)
				: base(bs, new ByteRange(10, 49), new ByteRange(50, 59), new ByteRange(60, 255))
			{
			}
		}

		/// <summary>
		/// Uses the same thresholds as OpticalDetector.
		/// </summary>
		public class OptoHeatDetector : AnalogueFireDevice, InputDevice
		{
			public const byte DeviceID = 4;

			public override Image DeviceImage
			{
				get { return Images.OptoHeat; }
			}

			public OptoHeatDetector(byte[] bs)
				: base(bs, new ByteRange(10, 49), new ByteRange(50, 59), new ByteRange(60, 255))
			{
			}
		}

		/// <summary>
		/// Uses wider bands: 1–66 for OK, 67–76 for PreAlarm and 77–255 for Alarm, so only a
		/// reading of 0 is Fault.
		/// </summary>
		public class HeatDetectorBS : AnalogueFireDevice, InputDevice
		{
			public const byte DeviceID = 5;

			public override Image DeviceImage
			{
				get { return Images.HeatBS; }
			}

			public HeatDetectorBS(byte[] bs)
				: base(bs, new ByteRange(1, 66), new ByteRange(67, 76), new ByteRange(77, 255))
			{
			}
		}

		/// <summary>
		/// Uses the same 1–66, 67–76 and 77–255 bands as HeatDetectorBS.
		/// </summary>
		public class HeatDetectorCS : AnalogueFireDevice, InputDevice
		{
			public const byte DeviceID = 6;

			public override Image DeviceImage
			{
				get { return Images.HeatCS; }
			}

			public HeatDetectorCS(byte[] bs)
				: base(bs, new ByteRange(1, 66), new ByteRange(67, 76), new ByteRange(77, 255))
			{
			}
		}

		/// <summary>
		/// Uses the same 10–49, 50–59 and 60–255 thresholds as OpticalDetector.
		/// </summary>
		public class CarbonMonoxideDetector : AnalogueFireDevice, InputDevice
		{
			public const byte DeviceID = 7;

			public override Image DeviceImage
			{
				get { return Images.CO2; }
			}

			public CarbonMonoxideDetector(byte[] bs)
				: base(bs, new ByteRange(10, 49), new ByteRange(50, 59), new ByteRange(60, 255))
			{
			}
		}

		/// <summary>
		/// Sounder that reports discrete codes. Code 20 is idle, while 30 and 40 both map to Alarm
		/// in State but keep separate status texts.
		/// </summary>
		public class Sounder : EnumeratingFireDevice, OutputDevice, SounderType
		{
			public const byte DeviceID = 8;

			public override Image DeviceImage
			{
				get
				{ 
					// SubType 1, 2 or 3 picks the low, medium or high image. Any other subtype,
					// including 0, gets the generic image.
					switch (SubType) {
						case 1: return Images.sounder_low;
						case 2: return Images.sounder_medium;
						case 3: return Images.sounder_high;
						default:
							return Images.Sounder; 
					}
				}
			}

			public override string DeviceTypeName
			{
				get { return base.DeviceTypeName; }
			}

			/// <summary>
			/// Separates the two codes that State merges into Alarm: 30 gives the pulsing text and
			/// 40 the continuous text. Any code other than 20, 30 or 40 gives the fault text, which
			/// agrees with State's Fault.
			/// </summary>
			public override string StatusText
			{
				get { return analogueValue0 == 20 ? Messages.DevStateOK :
					analogueValue0 == 30 ? Messages.DevStatePulsing :
					analogueValue0 == 40 ? Messages.DevStateContinuous : Messages.DevStateFault;
				}
			}	
			public int MaxOutputs
			{
				get { return 1; }
			}

			/// <summary>
			/// Codes missing from the map, such as 0, make State return Fault.
			/// </summary>
			public Sounder(byte[] bs)
				: base(bs)
			{
				// Uses indexer assignment rather than Add, so setting the same code again
				// overwrites the entry instead of throwing.
				states[20] = DeviceState.OK;
				states[30] = DeviceState.Alarm;
				states[40] = DeviceState.Alarm;
			}
		}

		/// <summary>
		/// Flag-based sounder controller with four channels plus a charger flag.
		/// </summary>
		public class SounderControlUnit : BinaryFireDevice, OutputDevice, SounderType
		{
			public const byte DeviceID = 9;

			public override DeviceState State
			{
				// Only the exact value 0x88 is OK. Every other value reads as Fault, including one
				// that only adds channel flags.
				get { return analogueValue0 == 0x88 ? DeviceState.OK : DeviceState.Fault; }
			}

			public override Image DeviceImage
			{
				get
				{
					switch (SubType)
					{
						case 1: return Images.scu_low;
						case 2: return Images.scu_medium;
						case 3: return Images.scu_high;
						default: return Images.SCU;
					}
				}
			}

			/// <summary>
			/// Lists each flagged fault after the FaultsIn heading. Bits 1, 2 and 4 are channels 1
			/// to 3, bit 16 is channel 4 and bit 32 is the charger, while bits 8, 64 and 128 add
			/// nothing. For 0x8A (128+8+2) the text is the FaultsIn heading followed by the channel
			/// 2 entry.
			/// </summary>
			public override string StatusText
			{
				get
				{
					// Zero is reported as a fault before any flag decoding.
					if (analogueValue0 == 0) return Messages.DevStateFault;
					if (analogueValue0 == 0x88) return Messages.DevStateOK;
					List<string> s = new List<string>();
					s.Add(Messages.FaultsIn);
					if ((analogueValue0 & 1) > 0) s.Add(string.Format(Messages.ChannelN, 1));
					if ((analogueValue0 & 2) > 0) s.Add(string.Format(Messages.ChannelN, 2));
					if ((analogueValue0 & 4) > 0) s.Add(string.Format(Messages.ChannelN, 3));
					if ((analogueValue0 & 16) > 0) s.Add(string.Format(Messages.ChannelN, 4));
					if ((analogueValue0 & 32) > 0) s.Add(Messages.ChargerFault);
					return string.Join(" ", s.ToArray());
				}
			}

			public int MaxOutputs
			{
				get { return 4; }
			}

			public SounderControlUnit(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Keeps FireDevice's own state and status handling; this class sets only the ID, the image
		/// and two outputs.
		/// </summary>
		public class VoiceAnnunciator : FireDevice, OutputDevice
		{
			public const byte DeviceID = 10;

			public override Image DeviceImage
			{
				get { return Images.Voice; }
			}

			public int MaxOutputs
			{
				get { return 2; }
			}

			public VoiceAnnunciator(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Three-channel I/O unit decoded from bit flags. Bits 1, 2 and 4 are channel faults, bits
		/// 16, 32 and 64 are channel alarms, and a healthy reading is exactly 136 (bits 128 and 8).
		/// </summary>
		public class IoUnit : BinaryFireDevice, InputDevice, OutputDevice, IOType
		{
			public const byte DeviceID = 11;

			public override Image DeviceImage
			{
				get { return Images.IO3Channel; }
			}

			/// <summary>
			/// Faults are checked before alarms, so a channel fault hides an alarm raised at the
			/// same time. For 0x98 (128+16+8) no fault bit is set but bit 16 is, giving Alarm. 0x80
			/// has no fault or alarm bits but is not 136, so it gives Fault.
			/// </summary>
			public override DeviceState State
			{
				get
				{
					if (analogueValue0 == 0) return DeviceState.Fault;
					if ((analogueValue0 & 7) > 0) return DeviceState.Fault;
					if ((analogueValue0 & 112) > 0) return DeviceState.Alarm;
					if (analogueValue0 == 136) return DeviceState.OK;
					return DeviceState.Fault;
				}
			}

			/// <summary>
			/// Exactly 0x88 short-circuits to OK; otherwise every flag is listed after the Flags
			/// heading. Bits 8 and 128 work the other way round here: a cleared bit adds
			/// GlobalFault or GlobalAlarm. A reading of 0 therefore lists Flags, GlobalFault and
			/// GlobalAlarm.
			/// </summary>
			public override string StatusText
			{
				get
				{
					if (analogueValue0 == 0x88) return Messages.DevStateOK;
					List<string> s = new List<string>();
					s.Add(Messages.Flags);
					if ((analogueValue0 & 1) > 0) s.Add(string.Format(Messages.ChannelNFault, 1));
					if ((analogueValue0 & 2) > 0) s.Add(string.Format(Messages.ChannelNFault, 2));
					if ((analogueValue0 & 4) > 0) s.Add(string.Format(Messages.ChannelNFault, 3));
					if ((analogueValue0 & 8) == 0) s.Add(Messages.GlobalFault);
					if ((analogueValue0 & 16) > 0) s.Add(string.Format(Messages.ChannelNAlarm, 1));
					if ((analogueValue0 & 32) > 0) s.Add(string.Format(Messages.ChannelNAlarm, 2));
					if ((analogueValue0 & 64) > 0) s.Add(string.Format(Messages.ChannelNAlarm, 3));
					if ((analogueValue0 & 128) == 0) s.Add(Messages.GlobalAlarm);
					return string.Join(" ", s.ToArray());
				}
			}

			public int MaxInputs
			{
				get { return 3; }
			}

			public int MaxOutputs
			{
				get { return 3; }
			}

			public override bool FixedIOQty
			{
				get { return false; }
			}

			public IoUnit(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Call point that reports 20 when normal and 80 when activated; any other code is Fault.
		/// </summary>
		public class ManualCallPoint : EnumeratingFireDevice, InputDevice, ICallPointType
		{
			public const byte DeviceID = 12;

			public override Image DeviceImage
			{
				get { return Images.MCP; }
			}

			public override string DeviceTypeName
			{
				get { return base.DeviceTypeName; }
			}

			public int MaxInputs
			{
				get { return 1; }
			}

			public ManualCallPoint(byte[] bs)
				: base(bs)
			{
				states[20] = DeviceState.OK;
				states[80] = DeviceState.Alarm;
			}

			public enum EXTENDEDTYPE : int
			{
				Default = 0,
				Input = 1
			}
		}

		/// <summary>
		/// The reading is a status byte, and SubType selects among the LED, mimic and panel images.
		/// </summary>
		public class Repeater : BinaryFireDevice, IRepeaterType
		{
			/// <summary>
			/// SubType values used by the image switch. Value 255 has its own image, while 0 and
			/// any other unlisted value get the generic one.
			/// </summary>
			public const byte TYPE_LED = 1;
			public const byte TYPE_MIMIC = 2;
			public const byte TYPE_PANEL = 3;
			public const byte TYPE_UNKNOWN = 255;
		
			public const byte DeviceID = 13;

			public override Image DeviceImage
			{
				get
				{ 
					switch (SubType) {
						case TYPE_LED: return Images.repeater_led;
						case TYPE_MIMIC: return Images.repeater_mimic;
						case TYPE_PANEL: return Images.repeater_panel;
						case TYPE_UNKNOWN: return Images.repeater_unknown;
						default:
							return Images.Repeater; 
					}
				}
			}

			/// <summary>
			/// Bit 0x40 wins over everything else. Otherwise OK needs bit 0x80 set and bit 8 clear.
			/// So 0xC0 gives Alarm, 0x88 gives Fault because of bit 8, and 0 gives Fault.
			/// </summary>
			public override DeviceState State
			{
				get
				{
					if ((analogueValue0 & 0x40) > 0) return DeviceState.Alarm;
					if ((analogueValue0 & 0x80) > 0 && (analogueValue0 & 8) == 0) return DeviceState.OK;
					return DeviceState.Fault;
				}
			}

			/// <summary>
			/// A reading of 0 gives the plain fault text. Otherwise each set bit adds its name, in
			/// ascending bit order, after the Flags heading, and bit 128 adds the OK text. For 0x90
			/// the result is Flags, Reset, OK.
			/// </summary>
			public override string StatusText
			{
				get
				{
					if (analogueValue0 == 0) return Messages.DevStateFault;
					List<string> s = new List<string>();
					s.Add(Messages.Flags);
					if ((analogueValue0 & 1) > 0) s.Add(Messages.WatchDogReset);
					if ((analogueValue0 & 2) > 0) s.Add(Messages.ChecksumError);
					if ((analogueValue0 & 4) > 0) s.Add(Messages.MainsFault);
					if ((analogueValue0 & 8) > 0) s.Add(Messages.BatteryFault);
					if ((analogueValue0 & 16) > 0) s.Add(Messages.Reset);
					if ((analogueValue0 & 32) > 0) s.Add(Messages.Silence);
					if ((analogueValue0 & 64) > 0) s.Add(Messages.Evacuate);
					if ((analogueValue0 & 128) > 0) s.Add(Messages.DevStateOK);
					return string.Join(" ", s.ToArray());
				}
			}

			public enum INPUTTYPE : int
			{
				FIRE = 1,
				FAULT = 2,
				DISABLEMENT = 3,
				TESTPANEL = 4,
				TESTZONE = 5,
				PREALARM = 6,
				FRE = 7,
				FPE = 8,
				RESET = 9
			}

			public Repeater(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Zone monitor flag byte: bit 1 is MCP fault, 2 detector fault, 4 sounder fault, 64 mains
		/// fault, 16 MCP alarm and 32 detector alarm. Bits 8 and 128 are set on a healthy reading.
		/// </summary>
		public class ZoneMonitorUnit : BinaryFireDevice, InputDevice, OutputDevice, IOType, ZMUType
		{
			public const byte DeviceID = 14;

			public override Image DeviceImage
			{
				get { return Images.ZMU; }
			}

			/// <summary>
			/// Mask 71 covers the four fault bits (64+4+2+1) and mask 48 the two alarm bits
			/// (32+16), and faults win over alarms. 0xA8 (128+32+8) gives Alarm, 0xC8 (128+64+8)
			/// gives Fault because of the mains bit, and only exactly 136 is OK.
			/// </summary>
			public override DeviceState State
			{
				get
				{
					if (analogueValue0 == 0) return DeviceState.Fault;
					if ((analogueValue0 & 71) > 0) return DeviceState.Fault;
					if ((analogueValue0 & 48) > 0) return DeviceState.Alarm;
					if (analogueValue0 == 136) return DeviceState.OK;
					return DeviceState.Fault;
				}
			}

			/// <summary>
			/// Follows the same pattern as the I/O unit's text, but with named zone messages.
			/// Cleared bits 8 and 128 add GlobalFault and GlobalAlarm.
			/// </summary>
			public override string StatusText
			{
				get
				{
					if (analogueValue0 == 0x88) return Messages.DevStateOK;
					List<string> s = new List<string>();
					s.Add(Messages.Flags);
					if ((analogueValue0 & 1) > 0) s.Add(Messages.McpFault);
					if ((analogueValue0 & 2) > 0) s.Add(Messages.DetectorFault);
					if ((analogueValue0 & 4) > 0) s.Add(Messages.SounderFault);
					if ((analogueValue0 & 8) == 0) s.Add(Messages.GlobalFault);
					if ((analogueValue0 & 16) > 0) s.Add(Messages.McpAlarm);
					if ((analogueValue0 & 32) > 0) s.Add(Messages.DetectorAlarm);
					if ((analogueValue0 & 64) > 0) s.Add(Messages.MainsFault);
					if ((analogueValue0 & 128) == 0) s.Add(Messages.GlobalAlarm);
					return string.Join(" ", s.ToArray());
				}
			}

			public int MaxInputs
			{
				get { return 2; }
			}

			public int MaxOutputs
			{
				get { return 1; }
			}

			/// <summary>
			/// Builds a new array on every call, so a caller may modify its copy without affecting
			/// later calls. The property is virtual, so subclasses can replace the list.
			/// </summary>
			public virtual string[] SupportedProducts
			{
				get
				{
					return new string[] {
						"FXN521", "FXN523", "FXN524", "FXN525", "FXN526", "FXN622",
						"UCPD_2W", "UCPT_2W", "UCHT_2W", "UCHTI_2W", "UCHR_2W", "UCHRI_2W" };
				}
			}

			public ZoneMonitorUnit(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Beam detector that reports discrete codes. Several codes share one state but keep their
		/// own status text.
		/// </summary>
		public class BeamDetector : EnumeratingFireDevice, InputDevice
		{
			public const byte DeviceID = 15;

			public override Image DeviceImage
			{
				get { return Images.Beam; }
			}

			/// <summary>
			/// Codes 4, 5 and 6 name the fault cause, and 19 and 21 report gain adjustment; State
			/// maps them to Fault and OK respectively. Unlisted codes give the fault text.
			/// </summary>
			public override string StatusText
			{
				get {
					switch (analogueValue0) {
						case 4: return Messages.BeamSettleFail;
						case 5: return Messages.BeamObscured;
						case 6: return Messages.AgcExceeded;
						case 19: return Messages.AgcDecrease;
						case 20: return Messages.DevStateOK;
						case 21: return Messages.AgcIncrease;
						case 55: return Messages.DevStatePreAlarm;
						case 60: return Messages.DevStateAlarm;
						default:
							return Messages.DevStateFault;
					}
				}
			}

			public int MaxInputs
			{
				get { return 1; }
			}

			/// <summary>
			/// Codes 19, 20 and 21 all map to OK, so a gain adjustment in progress does not raise a
			/// fault.
			/// </summary>
			public BeamDetector(byte[] bs)
				: base(bs)
			{
				states[4] = DeviceState.Fault;
				states[5] = DeviceState.Fault;
				states[6] = DeviceState.Fault;
				states[19] = DeviceState.OK;
				states[20] = DeviceState.OK;
				states[21] = DeviceState.OK;
				states[55] = DeviceState.PreAlarm;
				states[60] = DeviceState.Alarm;
			}
		}

		/// <summary>
		/// Each code is a single bit: 0x01 is OK, 0x02 and 0x04 are two PreAlarm levels, and 0x08
		/// is Alarm.
		/// </summary>
		public class ThirdParty_4to20ma : EnumeratingFireDevice, InputDevice, OutputDevice, IOType
		{
			public const byte DeviceID = 19;

			public override Image DeviceImage
			{
				get { return Images.i420ma; }
			}

		    /// <summary>
		    /// A combination such as 0x03 matches no case and reads as fault, in line with State,
		    /// which has no entry for it.
		    /// </summary>
		    public override string StatusText
			{
				get
				{
		            switch (analogueValue0) {
						case 0x01: return Messages.DevStateOK;
						case 0x02: return string.Format(Messages.DevStatePreAlarmN, 1);
						case 0x04: return string.Format(Messages.DevStatePreAlarmN, 2);
						case 0x08: return Messages.DevStateAlarm;
						default:
			    	        return Messages.DevStateFault;
		            }
				}
			}

			public int MaxInputs
			{
				get { return 1; }
			}

			public int MaxOutputs
			{
				get { return 3; }
			}

			public ThirdParty_4to20ma(byte[] bs)
				: base(bs)
			{
				states[0x01] = DeviceState.OK;
				states[0x02] = DeviceState.PreAlarm;
				states[0x04] = DeviceState.PreAlarm;
				states[0x08] = DeviceState.Alarm;
			}
		}

		/// <summary>
		/// Three-channel interface on which a reading of zero means healthy, unlike the zone-type
		/// devices.
		/// </summary>
		public class ThirdParty_SP40S : FireDevice, InputDevice, OutputDevice, IOType
		{
			public const byte DeviceID = 20;

			public override Image DeviceImage
			{
				get { return Images.iSP40S; }
			}

			/// <summary>
			/// The alarm bits 0x10, 0x20 and 0x40 are checked before any fault bit, so 0x11 reads
			/// as Alarm while 0x01 reads as Fault.
			/// </summary>
			public override DeviceState State
			{
				get
				{
					if (analogueValue0 == 0) return DeviceState.OK;
					if ((analogueValue0 & 0x70) > 0) return DeviceState.Alarm;
					return DeviceState.Fault;
				}
			}

			/// <summary>
			/// Bits 8 and 0x80 are not decoded, so a reading of 0x80 produces only the Flags
			/// heading.
			/// </summary>
			public override string StatusText
			{
				get
				{
					if (analogueValue0 == 0) return Messages.DevStateOK;
					List<string> s = new List<string>();
					s.Add(Messages.Flags);
					if ((analogueValue0 & 1) > 0) s.Add(string.Format(Messages.ChannelNFault, 1));
					if ((analogueValue0 & 2) > 0) s.Add(string.Format(Messages.ChannelNFault, 2));
					if ((analogueValue0 & 4) > 0) s.Add(string.Format(Messages.ChannelNFault, 3));
					if ((analogueValue0 & 0x10) > 0) s.Add(string.Format(Messages.ChannelNAlarm, 1));
					if ((analogueValue0 & 0x20) > 0) s.Add(string.Format(Messages.ChannelNAlarm, 2));
					if ((analogueValue0 & 0x40) > 0) s.Add(string.Format(Messages.ChannelNAlarm, 3));
					return string.Join(" ", s.ToArray());
				}
			}

			public int MaxInputs
			{
				get { return 1; }
			}

			public int MaxOutputs
			{
				get { return 1; }
			}

			public ThirdParty_SP40S(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Decodes State and StatusText with the same flag layout as ZoneMonitorUnit, with one
		/// input.
		/// </summary>
		public class TechnicalInput : FireDevice, InputDevice
		{
			public const byte DeviceID = 22;

			public override Image DeviceImage
			{
				get { return Images.Input; }
			}

			public override DeviceState State
			{
				get
				{
					if (analogueValue0 == 0) return DeviceState.Fault;
					if ((analogueValue0 & 71) > 0) return DeviceState.Fault;
					if ((analogueValue0 & 48) > 0) return DeviceState.Alarm;
					if (analogueValue0 == 136) return DeviceState.OK;
					return DeviceState.Fault;
				}
			}

			public override string StatusText
			{
				get
				{
					if (analogueValue0 == 0x88) return Messages.DevStateOK;
					List<string> s = new List<string>();
					s.Add(Messages.Flags);
					if ((analogueValue0 & 1) > 0) s.Add(Messages.McpFault);
					if ((analogueValue0 & 2) > 0) s.Add(Messages.DetectorFault);
					if ((analogueValue0 & 4) > 0) s.Add(Messages.SounderFault);
					if ((analogueValue0 & 8) == 0) s.Add(Messages.GlobalFault);
					if ((analogueValue0 & 16) > 0) s.Add(Messages.McpAlarm);
					if ((analogueValue0 & 32) > 0) s.Add(Messages.DetectorAlarm);
					if ((analogueValue0 & 64) > 0) s.Add(Messages.MainsFault);
					if ((analogueValue0 & 128) == 0) s.Add(Messages.GlobalAlarm);
					return string.Join(" ", s.ToArray());
				}
			}

			public int MaxInputs
			{
				get { return 1; }
			}


			public TechnicalInput(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Decodes with the same flag layout as ZoneMonitorUnit, with three inputs and three
		/// outputs.
		/// </summary>
		public class TechnicalTimer : FireDevice, InputDevice, OutputDevice, IOType
		{
			public const byte DeviceID = 23;

			public override Image DeviceImage
			{
				get { return Images.Timer; }
			}

			public override DeviceState State
			{
				get
				{
					if (analogueValue0 == 0) return DeviceState.Fault;
					if ((analogueValue0 & 71) > 0) return DeviceState.Fault;
					if ((analogueValue0 & 48) > 0) return DeviceState.Alarm;
					if (analogueValue0 == 136) return DeviceState.OK;
					return DeviceState.Fault;
				}
			}

			public override string StatusText
			{
				get
				{
					if (analogueValue0 == 0x88) return Messages.DevStateOK;
					List<string> s = new List<string>();
					s.Add(Messages.Flags);
					if ((analogueValue0 & 1) > 0) s.Add(Messages.McpFault);
					if ((analogueValue0 & 2) > 0) s.Add(Messages.DetectorFault);
					if ((analogueValue0 & 4) > 0) s.Add(Messages.SounderFault);
					if ((analogueValue0 & 8) == 0) s.Add(Messages.GlobalFault);
					if ((analogueValue0 & 16) > 0) s.Add(Messages.McpAlarm);
					if ((analogueValue0 & 32) > 0) s.Add(Messages.DetectorAlarm);
					if ((analogueValue0 & 64) > 0) s.Add(Messages.MainsFault);
					if ((analogueValue0 & 128) == 0) s.Add(Messages.GlobalAlarm);
					return string.Join(" ", s.ToArray());
				}
			}

			public int MaxInputs
			{
				get { return 3; }
			}

			public int MaxOutputs
			{
				get { return 3; }
			}

			public override bool FixedIOQty
			{
				get { return false; }
			}

			public TechnicalTimer(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Uses the same 20 for OK and 80 for Alarm code map as the call point.
		/// </summary>
		public class NonFireInput : EnumeratingFireDevice, InputDevice, ICallPointType
		{
			public const byte DeviceID = 24;

			public override Image DeviceImage
			{
				get { return Images.NonFire; }
			}

			/// <summary>
			/// Reads the static Device.OperationMode on every call, so changing the mode changes
			/// the name shown for every instance without rebuilding them.
			/// </summary>
			public override string DeviceTypeName
			{
				get { return Device.OperationMode == Device.Operation.BuildingStyle_Input ? Resources.InputType : base.DeviceTypeName; }
			}

			public int MaxInputs
			{
				get { return 1; }
			}

			public NonFireInput(byte[] bs)
				: base(bs)
			{
				states[20] = DeviceState.OK;
				states[80] = DeviceState.Alarm;
			}
		}

		/// <summary>
		/// Uses the same 20 for OK and 80 for Alarm code map as the call point.
		/// </summary>
		public class SupervisorInterface : EnumeratingFireDevice, InputDevice
		{
			public const byte DeviceID = 25;

			public override Image DeviceImage
			{
				get { return Images.SupervisorInterface; }
			}

			public int MaxInputs
			{
				get { return 1; }
			}

			public SupervisorInterface(byte[] bs)
				: base(bs)
			{
				states[20] = DeviceState.OK;
				states[80] = DeviceState.Alarm;
			}
		}

		/// <summary>
		/// Here the analogue value carries the associated panel's number rather than a level.
		/// </summary>
		public class AssociatedController : FireDevice
		{
			public const byte DeviceID = 21;

			public override Image DeviceImage
			{
				get { return Images.Associated; }
			}

			public override DeviceState State
			{
				// Zero means no panel number was reported and reads as Fault; any non-zero number
				// is OK.
				get { return analogueValue0 == 0 ? DeviceState.Fault : DeviceState.OK; }
			}

			/// <summary>
			/// Shows the number itself rather than text derived from State; a reading of 3 is
			/// formatted into the PanelNumber message.
			/// </summary>
			public override string StatusText
			{
				get { return string.Format(Messages.PanelNumber, analogueValue0); }
			}

			public override bool UploadCauseAndEffect
			{
				get { return false; }
			}

			public AssociatedController(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Uses the same 20, 30 and 40 code scheme and texts as Sounder, with its own images.
		/// </summary>
		public class ChineeseOutput : EnumeratingFireDevice, OutputDevice, SounderType
		{
			public const byte DeviceID = 26;

			public override Image DeviceImage
			{
				get
				{ 
					switch (SubType) {
						case 1: return Images.chineeseoutput_low;
						case 2: return Images.chineeseoutput_medium;
						case 3: return Images.chineeseoutput_high;
						default:
							return Images.ChineseOutput; 
					}
				}
			}

			public override string StatusText
			{
				get { return analogueValue0 == 20 ? Messages.DevStateOK :
					analogueValue0 == 30 ? Messages.DevStatePulsing :
					analogueValue0 == 40 ? Messages.DevStateContinuous : Messages.DevStateFault;
				}
			}

			public int MaxOutputs
			{
				get { return 1; }
			}

			public ChineeseOutput(byte[] bs)
				: base(bs)
			{
				states[20] = DeviceState.OK;
				states[30] = DeviceState.Alarm;
				states[40] = DeviceState.Alarm;
			}
		}

		/// <summary>
		/// Uses the same 20 for OK and 80 for Alarm code map as the call point.
		/// </summary>
		public class MCIMInput : EnumeratingFireDevice, InputDevice, ICallPointType
		{
			public const byte DeviceID = 27;

			public override Image DeviceImage
			{
				get { return Images.MCIM; }
			}

			public int MaxInputs
			{
				get { return 1; }
			}

			public MCIMInput(byte[] bs)
				: base(bs)
			{
				states[20] = DeviceState.OK;
				states[80] = DeviceState.Alarm;
			}
		}

		/// <summary>
		/// Decodes State and StatusText with the same flag layout as ZoneMonitorUnit.
		/// </summary>
		public class RFHybridConventional : BinaryFireDevice, InputDevice, OutputDevice, IOType, IRFHybrid
		{
			public const byte DeviceID = 17;

			public override Image DeviceImage
			{
				get { return Images.rfhybrid_conv; }
			}

			public override DeviceState State
			{
				get
				{
					if (analogueValue0 == 0) return DeviceState.Fault;
					if ((analogueValue0 & 71) > 0) return DeviceState.Fault;
					if ((analogueValue0 & 48) > 0) return DeviceState.Alarm;
					if (analogueValue0 == 136) return DeviceState.OK;
					return DeviceState.Fault;
				}
			}

			public override string StatusText
			{
				get
				{
					if (analogueValue0 == 0x88) return Messages.DevStateOK;
					List<string> s = new List<string>();
					s.Add(Messages.Flags);
					if ((analogueValue0 & 1) > 0) s.Add(Messages.McpFault);
					if ((analogueValue0 & 2) > 0) s.Add(Messages.DetectorFault);
					if ((analogueValue0 & 4) > 0) s.Add(Messages.SounderFault);
					if ((analogueValue0 & 8) == 0) s.Add(Messages.GlobalFault);
					if ((analogueValue0 & 16) > 0) s.Add(Messages.McpAlarm);
					if ((analogueValue0 & 32) > 0) s.Add(Messages.DetectorAlarm);
					if ((analogueValue0 & 64) > 0) s.Add(Messages.MainsFault);
					if ((analogueValue0 & 128) == 0) s.Add(Messages.GlobalAlarm);
					return string.Join(" ", s.ToArray());
				}
			}

			public int MaxInputs
			{
				get { return 2; }
			}

			public int MaxOutputs
			{
				get { return 1; }
			}

			public RFHybridConventional(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Decodes State and StatusText with the same flag layout as ZoneMonitorUnit.
		/// </summary>
		public class RFHybridAddressable : BinaryFireDevice, InputDevice, OutputDevice, IOType, IRFHybrid
		{
			public const byte DeviceID = 16;

			public override Image DeviceImage
			{
				get { return Images.rfhybrid_addr; }
			}

			public override DeviceState State
			{
				get
				{
					if (analogueValue0 == 0) return DeviceState.Fault;
					if ((analogueValue0 & 71) > 0) return DeviceState.Fault;
					if ((analogueValue0 & 48) > 0) return DeviceState.Alarm;
					if (analogueValue0 == 136) return DeviceState.OK;
					return DeviceState.Fault;
				}
			}

			public override string StatusText
			{
				get
				{
					if (analogueValue0 == 0x88) return Messages.DevStateOK;
					List<string> s = new List<string>();
					s.Add(Messages.Flags);
					if ((analogueValue0 & 1) > 0) s.Add(Messages.McpFault);
					if ((analogueValue0 & 2) > 0) s.Add(Messages.DetectorFault);
					if ((analogueValue0 & 4) > 0) s.Add(Messages.SounderFault);
					if ((analogueValue0 & 8) == 0) s.Add(Messages.GlobalFault);
					if ((analogueValue0 & 16) > 0) s.Add(Messages.McpAlarm);
					if ((analogueValue0 & 32) > 0) s.Add(Messages.DetectorAlarm);
					if ((analogueValue0 & 64) > 0) s.Add(Messages.MainsFault);
					if ((analogueValue0 & 128) == 0) s.Add(Messages.GlobalAlarm);
					return string.Join(" ", s.ToArray());
				}
			}

			public int MaxInputs
			{
				get { return 2; }
			}

			public int MaxOutputs
			{
				get { return 1; }
			}

			public RFHybridAddressable(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Reports OK whatever the reading.
		/// </summary>
		public class ReservedDevice : FireDevice, IReservedType
		{
			public const byte DeviceID = 0xfe;

			public override Image DeviceImage
			{
				get { return Images.Reserved; }
			}

			public override DeviceState State
			{
				get { return DeviceState.OK; }
			}

			public ReservedDevice(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Combines a detector with a sounder: State uses the 10–49, 50–59 and 60–255 thresholds,
		/// while SubType chooses the image.
		/// </summary>
		public class OptoSounder : AnalogueFireDevice, InputDevice, OutputDevice, SounderType
		{
			public const byte DeviceID = 32;

			public override Image DeviceImage
			{
				get { 
					switch (SubType) {
						case 1: return Images.opto_sounder_low;
						case 2: return Images.opto_sounder_medium;
						case 3: return Images.opto_sounder_high;
						default:
							return Images.Opto_Sounder; 
					}
				}
			}

			public int MaxOutputs
			{
				get { return 1; }
			}

			public OptoSounder(byte[] bs)
				: base(bs, new ByteRange(10, 49), new ByteRange(50, 59), new ByteRange(60, 255))
			{
			}
		}

		/// <summary>
		/// Adds only its own DeviceID of 28, which hides the inherited 32 when read through this
		/// class. Thresholds, images and outputs are all inherited.
		/// </summary>
		public class OptoSounderRF : OptoSounder
		{
			public const byte DeviceID = 28;

			public OptoSounderRF(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Combines a detector with a sounder using the common thresholds, with SubType choosing
		/// the image.
		/// </summary>
		public class OptoHeatSounder : AnalogueFireDevice, InputDevice, OutputDevice, SounderType
		{
			public const byte DeviceID = 33;

			public override Image DeviceImage
			{
				get { 
					switch (SubType) {
						case 1: return Images.optoheat_sounder_low;
						case 2: return Images.optoheat_sounder_medium;
						case 3: return Images.optoheat_sounder_high;
						default:
							return Images.OptoHeat_Sounder; 
					}
				}
			}

			public int MaxOutputs
			{
				get { return 1; }
			}

			public OptoHeatSounder(byte[] bs)
				: base(bs, new ByteRange(10, 49), new ByteRange(50, 59), new ByteRange(60, 255))
			{
			}
		}

		/// <summary>
		/// Adds only DeviceID 29, which hides the inherited 33; everything else comes from
		/// OptoHeatSounder.
		/// </summary>
		public class OptoHeatSounderRF : OptoHeatSounder
		{
			public const byte DeviceID = 29;

			public OptoHeatSounderRF(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Combines a detector with a sounder using the common thresholds, with SubType choosing
		/// the image.
		/// </summary>
		public class HeatA1RSounder : AnalogueFireDevice, InputDevice, OutputDevice, SounderType
		{
			public const byte DeviceID = 34;

			public override Image DeviceImage
			{
				get {
					switch (SubType) {
						case 1: return Images.heat_a1r_sounder_low;
						case 2: return Images.heat_a1r_sounder_medium;
						case 3: return Images.heat_a1r_sounder_high;
						default:
							return Images.HeatA1R_Sounder; 
					}
				}
			}

			public int MaxOutputs
			{
				get { return 1; }
			}

			public HeatA1RSounder(byte[] bs)
				: base(bs, new ByteRange(10, 49), new ByteRange(50, 59), new ByteRange(60, 255))
			{
			}
		}

		/// <summary>
		/// Adds only DeviceID 30, which hides the inherited 34.
		/// </summary>
		public class HeatA1RSounderRF : HeatA1RSounder
		{
			public const byte DeviceID = 30;

			public HeatA1RSounderRF(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Thresholds are 10–49 for OK, 50–59 for PreAlarm and 60–255 for Alarm, with SubType
		/// choosing the image.
		/// </summary>
		public class HeatBSSounder : AnalogueFireDevice, InputDevice, OutputDevice, SounderType
		{
			public const byte DeviceID = 35;

			public override Image DeviceImage
			{
				get { 
					switch (SubType) {
						case 1: return Images.heat_bs_sounder_low;
						case 2: return Images.heat_bs_sounder_medium;
						case 3: return Images.heat_bs_sounder_high;
						default:
							return Images.HeatBS_Sounder; 
					}
				}
			}

			public int MaxOutputs
			{
				get { return 1; }
			}

			public HeatBSSounder(byte[] bs)
				: base(bs, new ByteRange(10, 49), new ByteRange(50, 59), new ByteRange(60, 255))
			{
			}
		}

		/// <summary>
		/// Adds only DeviceID 31, which hides the inherited 35.
		/// </summary>
		public class HeatBSSounderRF : HeatBSSounder
		{
			public const byte DeviceID = 31;

			public HeatBSSounderRF(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Uses the HeatBS sounder images for every subtype and the same thresholds as
		/// HeatBSSounder.
		/// </summary>
		public class HeatCSSounder : AnalogueFireDevice, InputDevice, OutputDevice, SounderType
		{
			public const byte DeviceID = 36;

			public override Image DeviceImage
			{
				get
				{ 
					switch (SubType) {
						case 1: return Images.heat_bs_sounder_low;
						case 2: return Images.heat_bs_sounder_medium;
						case 3: return Images.heat_bs_sounder_high;
						default:
						    return Images.HeatBS_Sounder; 
					}
				}
			}

			public int MaxOutputs
			{
				get { return 1; }
			}

			public HeatCSSounder(byte[] bs)
				: base(bs, new ByteRange(10, 49), new ByteRange(50, 59), new ByteRange(60, 255))
			{
			}
		}

		public class RFBooster : FireDevice, IBoosterType
		{
			public const byte DeviceID = 201;

			public override Image DeviceImage
			{
				get { return Images.Antenna; }
			}

			public override DeviceState State
			{
				// Reads the AnalogueValue0 property rather than the field. Zero gives Fault and
				// any other value gives OK.
				get { return AnalogueValue0 == 0 ? DeviceState.Fault : DeviceState.OK; }
			}

			public RFBooster(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Through IInterceptLoopAdditions, this device can reject new devices placed at addresses
		/// it reserves. Its own State is Fault only when the reading is zero.
		/// </summary>
		public class RFHybridBridge : FireDevice, IInterceptLoopAdditions
		{
			public const byte DeviceID = 43;

			public override Image DeviceImage
			{
				get { return Images.Antenna; }
			}

			public override DeviceState State
			{
				get { return AnalogueValue0 == 0 ? DeviceState.Fault : DeviceState.OK; }
			}

			public RFHybridBridge(byte[] bs)
				: base(bs)
			{
			}

			/// <summary>
			/// For every device whose parent has Type 43, the address just after that device is
			/// reserved, and adding a device there throws BlockedAddress. With a bridge at address
			/// 10 and a child at 11 whose Parent is 10, address 12 is blocked. The method only
			/// checks and never modifies the loop.
			/// </summary>
			public void BeforeAddDeviceToLoop(LoopContents loop, byte newAddr, byte newType)
			{
				List<int> addressesBlocked = new List<int>();
				foreach (LoopDeviceData device in loop.Values)
				{
					// ContainsKey comes first, because a device whose parent is not in this loop
					// would make the indexer throw.
					if (loop.ContainsKey(device.Parent) &&
						loop[device.Parent].Type == DeviceID)
					{
						// The sum is computed as an int, so a child at address 255 blocks 256,
						// which no byte address can match.
						addressesBlocked.Add(device.Address + 1);
					}
				}

				// Duplicate entries in the list are harmless, because Contains needs only one
				// match.
				if (addressesBlocked.Contains(newAddr))
					throw new BlockedAddress();
			}

			/// <summary>
			/// Thrown to reject the address. Its Message comes from the localized resources instead
			/// of a fixed string.
			/// </summary>
			public class BlockedAddress : InvalidOperationException
			{
				public override string Message
				{
					get { return Messages.BlockedAddress; }
				}
			}
		}

		public class ARO : FireDevice
		{
			public const byte DeviceID = 18;

			/// <summary>
			/// Uses a fixed resource entry instead of the lookup by type name.
			/// </summary>
			public override string DeviceTypeName
			{
				get { return DeviceNames.ARO; }
			}

			public override Image DeviceImage
			{
				get { return Images.aro50; }
			}

			/// <summary>
			/// Always OK; the reading is not consulted.
			/// </summary>
			public override DeviceState State
			{
				get { return DeviceState.OK; }
			}

			public ARO(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Each FireExtNN class passes its own DeviceID to the base, which stores it for the
		/// displayed name. All 32 classes from 64 to 95 follow this pattern.
		/// </summary>
		public class FireExt64 : FireExtDevice
		{
			public const byte DeviceID = 64;

			public FireExt64(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt65 : FireExtDevice
		{
			public const byte DeviceID = 65;

			public FireExt65(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt66 : FireExtDevice
		{
			public const byte DeviceID = 66;

			public FireExt66(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt67 : FireExtDevice
		{
			public const byte DeviceID = 67;

			public FireExt67(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt68 : FireExtDevice
		{
			public const byte DeviceID = 68;

			public FireExt68(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt69 : FireExtDevice
		{
			public const byte DeviceID = 69;

			public FireExt69(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt70 : FireExtDevice
		{
			public const byte DeviceID = 70;

			public FireExt70(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt71 : FireExtDevice
		{
			public const byte DeviceID = 71;

			public FireExt71(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt72 : FireExtDevice
		{
			public const byte DeviceID = 72;

			public FireExt72(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt73 : FireExtDevice
		{
			public const byte DeviceID = 73;

			public FireExt73(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt74 : FireExtDevice
		{
			public const byte DeviceID = 74;

			public FireExt74(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt75 : FireExtDevice
		{
			public const byte DeviceID = 75;

			public FireExt75(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt76 : FireExtDevice
		{
			public const byte DeviceID = 76;

			public FireExt76(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt77 : FireExtDevice
		{
			public const byte DeviceID = 77;

			public FireExt77(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt78 : FireExtDevice
		{
			public const byte DeviceID = 78;

			public FireExt78(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt79 : FireExtDevice
		{
			public const byte DeviceID = 79;

			public FireExt79(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt80 : FireExtDevice
		{
			public const byte DeviceID = 80;

			public FireExt80(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt81 : FireExtDevice
		{
			public const byte DeviceID = 81;

			public FireExt81(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt82 : FireExtDevice
		{
			public const byte DeviceID = 82;

			public FireExt82(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt83 : FireExtDevice
		{
			public const byte DeviceID = 83;

			public FireExt83(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt84 : FireExtDevice
		{
			public const byte DeviceID = 84;

			public FireExt84(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt85 : FireExtDevice
		{
			public const byte DeviceID = 85;

			public FireExt85(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt86 : FireExtDevice
		{
			public const byte DeviceID = 86;

			public FireExt86(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt87 : FireExtDevice
		{
			public const byte DeviceID = 87;

			public FireExt87(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt88 : FireExtDevice
		{
			public const byte DeviceID = 88;

			public FireExt88(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt89 : FireExtDevice
		{
			public const byte DeviceID = 89;

			public FireExt89(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt90 : FireExtDevice
		{
			public const byte DeviceID = 90;

			public FireExt90(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt91 : FireExtDevice
		{
			public const byte DeviceID = 91;

			public FireExt91(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt92 : FireExtDevice
		{
			public const byte DeviceID = 92;

			public FireExt92(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt93 : FireExtDevice
		{
			public const byte DeviceID = 93;

			public FireExt93(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt94 : FireExtDevice
		{
			public const byte DeviceID = 94;

			public FireExt94(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		public class FireExt95 : FireExtDevice
		{
			public const byte DeviceID = 95;

			public FireExt95(byte[] bs)
				: base(bs, DeviceID)
			{
			}
		}

		/// <summary>
		/// Sits on the EC2 lighting base and sets only the ID and image. Its IDs 1 to 6 coincide
		/// with fire-device IDs, so the base type tells them apart.
		/// </summary>
		public class SCAEL : LightingDeviceEC2
		{
			public const byte DeviceID = 1;

			public override Image DeviceImage
			{
				get { return Images.SCAEL; }
			}

			public SCAEL(byte[] bs)
				: base(bs)
			{
			}
		}

		public class LeadAcid6v : LightingDeviceEC2
		{
			public const byte DeviceID = 2;

			public override Image DeviceImage
			{
				get { return Images.LeadAcid6v; }
			}

			public LeadAcid6v(byte[] bs)
				: base(bs)
			{
			}
		}

		public class LeadAcid12v : LightingDeviceEC2
		{
			public const byte DeviceID = 3;

			public override Image DeviceImage
			{
				get { return Images.LeadAcid12v; }
			}

			public LeadAcid12v(byte[] bs)
				: base(bs)
			{
			}
		}

		public class LED : LightingDeviceEC2
		{
			public const byte DeviceID = 4;

			public override Image DeviceImage
			{
				get { return Images.LED; }
			}

			public LED(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Shares the SCAEL image with SCAEL and SCAELPHOTOCELL; only the ID differs.
		/// </summary>
		public class SCAELRELAY : LightingDeviceEC2
		{
			public const byte DeviceID = 5;

			public override Image DeviceImage
			{
				get { return Images.SCAEL; }
			}

			public SCAELRELAY(byte[] bs)
				: base(bs)
			{
			}
		}

		public class SCAELPHOTOCELL : LightingDeviceEC2
		{
			public const byte DeviceID = 6;

			public override Image DeviceImage
			{
				get { return Images.SCAEL; }
			}

			public SCAELPHOTOCELL(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Sits on the EC1 lighting base and sets only the ID and image; ID 1 here coincides with
		/// SCAEL's ID on the EC2 base.
		/// </summary>
		public class XPIXPS : LightingDeviceEC1
		{
			public const byte DeviceID = 1;

			public override Image DeviceImage
			{
				get { return Images.xpixps; }
			}

			public XPIXPS(byte[] bs)
				: base(bs)
			{
			}
		}

		public class MCO : LightingDeviceEC1
		{
			public const byte DeviceID = 2;

			public override Image DeviceImage
			{
				get { return Images.mco; }
			}

			public MCO(byte[] bs)
				: base(bs)
			{
			}
		}

		public class SVAELMaintained : LightingDeviceEC1
		{
			public const byte DeviceID = 3;

			public override Image DeviceImage
			{
				get { return Images.svealmaintained; }
			}

			public SVAELMaintained(byte[] bs)
				: base(bs)
			{
			}
		}

		public class SVAELNonMaintained : LightingDeviceEC1
		{
			public const byte DeviceID = 4;

			public override Image DeviceImage
			{
				get { return Images.svealnonmaintained; }
			}

			public SVAELNonMaintained(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// IDs 6 and 7 on the EC1 base coincide with SCAELPHOTOCELL's 6 on EC2 and with
		/// CarbonMonoxideDetector's 7.
		/// </summary>
		public class EC140 : LightingDeviceEC1
		{
			public const byte DeviceID = 6;

			public override Image DeviceImage
			{
				get { return Images.ec140; }
			}

			public EC140(byte[] bs)
				: base(bs)
			{
			}
		}

		public class EC141 : LightingDeviceEC1
		{
			public const byte DeviceID = 7;

			public override Image DeviceImage
			{
				get { return Images.ec141; }
			}

			public EC141(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Legacy EC1 variant that reuses the SCAEL image. IDs 101 to 104 on this base match those
		/// of the EC2 legacy classes.
		/// </summary>
		public class EC1LegacySCAEL : LightingDeviceEC1
		{
			public const byte DeviceID = 101;

			public override Image DeviceImage
			{
				get { return Images.SCAEL; }
			}

			public EC1LegacySCAEL(byte[] bs)
				: base(bs)
			{
			}
		}

		public class EC1LegacyLeadAcid6v : LightingDeviceEC1
		{
			public const byte DeviceID = 102;

			public override Image DeviceImage
			{
				get { return Images.LeadAcid6v; }
			}

			public EC1LegacyLeadAcid6v(byte[] bs)
				: base(bs)
			{
			}
		}

		public class EC1LegacyLeadAcid12v : LightingDeviceEC1
		{
			public const byte DeviceID = 103;

			public override Image DeviceImage
			{
				get { return Images.LeadAcid12v; }
			}

			public EC1LegacyLeadAcid12v(byte[] bs)
				: base(bs)
			{
			}
		}

		public class EC1LegacyLED : LightingDeviceEC1
		{
			public const byte DeviceID = 104;

			public override Image DeviceImage
			{
				get { return Images.LED; }
			}

			public EC1LegacyLED(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// EC2 counterpart of EC1LegacySCAEL, with the same ID 101 and image.
		/// </summary>
		public class EC2LegacySCAEL : LightingDeviceEC2
		{
			public const byte DeviceID = 101;

			public override Image DeviceImage
			{
				get { return Images.SCAEL; }
			}

			public EC2LegacySCAEL(byte[] bs)
				: base(bs)
			{
			}
		}

		public class EC2LegacyLeadAcid6v : LightingDeviceEC2
		{
			public const byte DeviceID = 102;

			public override Image DeviceImage
			{
				get { return Images.LeadAcid6v; }
			}

			public EC2LegacyLeadAcid6v(byte[] bs)
				: base(bs)
			{
			}
		}

		public class EC2LegacyLeadAcid12v : LightingDeviceEC2
		{
			public const byte DeviceID = 103;

			public override Image DeviceImage
			{
				get { return Images.LeadAcid12v; }
			}

			public EC2LegacyLeadAcid12v(byte[] bs)
				: base(bs)
			{
			}
		}

		public class EC2LegacyLED : LightingDeviceEC2
		{
			public const byte DeviceID = 104;

			public override Image DeviceImage
			{
				get { return Images.LED; }
			}

			public EC2LegacyLED(byte[] bs)
				: base(bs)
			{
			}
		}

		/// <summary>
		/// Abstract with a protected constructor, so it cannot be created on its own. It only
		/// groups the Chinese-family device classes, which use the same IDs, thresholds and code
		/// maps as the top-level classes of the same name but sit on Chinese-family bases.
		/// </summary>
		public abstract class Chinese
		{
			protected Chinese()
			{
			}

			/// <summary>
			/// Has the same ID and thresholds as the top-level OpticalDetector. Its Type.Name is
			/// also "OpticalDetector", so both use the same DeviceNames entry.
			/// </summary>
			public class OpticalDetector : AnalogueChineseFireDevice, InputDevice
			{
				public const byte DeviceID = 1;

				public override Image DeviceImage
				{
					get { return Images.Opto; }
				}

				public OpticalDetector(byte[] bs)
					: base(bs, new ByteRange(10, 49), new ByteRange(50, 59), new ByteRange(60, 255))
				{
				}
			}

			public class HeatDetectorA1R : AnalogueChineseFireDevice, InputDevice
			{
				public const byte DeviceID = 3;

				public override Image DeviceImage
				{
					get { return Images.HeatA1R; }
				}

				public HeatDetectorA1R(byte[] bs)
					: base(bs, new ByteRange(10, 49), new ByteRange(50, 59), new ByteRange(60, 255))
				{
				}
			}

			public class OptoHeatDetector : AnalogueChineseFireDevice, InputDevice
			{
				public const byte DeviceID = 4;

				public override Image DeviceImage
				{
					get { return Images.OptoHeat; }
				}

				public OptoHeatDetector(byte[] bs)
					: base(bs, new ByteRange(10, 49), new ByteRange(50, 59), new ByteRange(60, 255))
				{
				}
			}

			/// <summary>
			/// Uses the same wider 1–66, 67–76 and 77–255 bands as the top-level HeatDetectorBS.
			/// </summary>
			public class HeatDetectorBS : AnalogueChineseFireDevice, InputDevice
			{
				public const byte DeviceID = 5;

				public override Image DeviceImage
				{
					get { return Images.HeatBS; }
				}

				public HeatDetectorBS(byte[] bs)
					: base(bs, new ByteRange(1, 66), new ByteRange(67, 76), new ByteRange(77, 255))
				{
				}
			}

			public class HeatDetectorCS : AnalogueChineseFireDevice, InputDevice
			{
				public const byte DeviceID = 6;

				public override Image DeviceImage
				{
					get { return Images.HeatCS; }
				}

				public HeatDetectorCS(byte[] bs)
					: base(bs, new ByteRange(1, 66), new ByteRange(67, 76), new ByteRange(77, 255))
				{
				}
			}

			public class CarbonMonoxideDetector : AnalogueChineseFireDevice, InputDevice
			{
				public const byte DeviceID = 7;

				public override Image DeviceImage
				{
					get { return Images.CO2; }
				}

				public CarbonMonoxideDetector(byte[] bs)
					: base(bs, new ByteRange(10, 49), new ByteRange(50, 59), new ByteRange(60, 255))
				{
				}
			}

			/// <summary>
			/// Uses the same 20, 30 and 40 code scheme, texts and SubType images as the top-level
			/// Sounder.
			/// </summary>
			public class Sounder : EnumeratingChineseFireDevice, OutputDevice, SounderType
			{
				public const byte DeviceID = 8;

				public override Image DeviceImage
				{
					get
					{ 
						switch (SubType) {
							case 1: return Images.sounder_low;
							case 2: return Images.sounder_medium;
							case 3: return Images.sounder_high;
							default:
								return Images.Sounder; 
						}
					}
				}

				public override string DeviceTypeName
				{
					get { return base.DeviceTypeName; }
				}

				public override string StatusText
				{
					get { return analogueValue0 == 20 ? Messages.DevStateOK :
						analogueValue0 == 30 ? Messages.DevStatePulsing :
						analogueValue0 == 40 ? Messages.DevStateContinuous : Messages.DevStateFault;
					}
				}	
				public int MaxOutputs
				{
					get { return 1; }
				}

				public Sounder(byte[] bs)
					: base(bs)
				{
					states[20] = DeviceState.OK;
					states[30] = DeviceState.Alarm;
					states[40] = DeviceState.Alarm;
				}
			}

			/// <summary>
			/// Output device on the 20, 30 and 40 code scheme with a fixed name from
			/// DeviceNames.Output instead of the lookup by type name.
			/// </summary>
			public class Output : EnumeratingChineseFireDevice, OutputDevice
			{
				public const byte DeviceID = 101;

				public override Image DeviceImage
				{
					get { return Images.mco; }
				}

				public override string DeviceTypeName
				{
					get { return DeviceNames.Output; }
				}

				public override string StatusText
				{
					get { return analogueValue0 == 20 ? Messages.DevStateOK :
						analogueValue0 == 30 ? Messages.DevStatePulsing :
						analogueValue0 == 40 ? Messages.DevStateContinuous : Messages.DevStateFault;
					}
				}	
				public int MaxOutputs
				{
					get { return 1; }
				}

				public Output(byte[] bs)
					: base(bs)
				{
					states[20] = DeviceState.OK;
					states[30] = DeviceState.Alarm;
					states[40] = DeviceState.Alarm;
				}
			}

			/// <summary>
			/// Uses the same code scheme as Output, with its own fixed name and image.
			/// </summary>
			public class Control : EnumeratingChineseFireDevice, OutputDevice
			{
				public const byte DeviceID = 102;

				public override Image DeviceImage
				{
					get { return Images.Access; }
				}

				public override string DeviceTypeName
				{
					get { return DeviceNames.Control; }
				}

				public override string StatusText
				{
					get { return analogueValue0 == 20 ? Messages.DevStateOK :
						analogueValue0 == 30 ? Messages.DevStatePulsing :
						analogueValue0 == 40 ? Messages.DevStateContinuous : Messages.DevStateFault;
					}
				}	
				public int MaxOutputs
				{
					get { return 1; }
				}

				public Control(byte[] bs)
					: base(bs)
				{
					states[20] = DeviceState.OK;
					states[30] = DeviceState.Alarm;
					states[40] = DeviceState.Alarm;
				}
			}

			/// <summary>
			/// Decodes with the same flag layout as the top-level IoUnit: channel faults in bits 1
			/// to 4 and alarms in bits 16 to 64, with exactly 136 as OK.
			/// </summary>
			public class IoUnit : BinaryChineseFireDevice, InputDevice, OutputDevice, IOType
			{
				public const byte DeviceID = 11;

				public override Image DeviceImage
				{
					get { return Images.IO3Channel; }
				}

				public override DeviceState State
				{
					get
					{
						if (analogueValue0 == 0) return DeviceState.Fault;
						if ((analogueValue0 & 7) > 0) return DeviceState.Fault;
						if ((analogueValue0 & 112) > 0) return DeviceState.Alarm;
						if (analogueValue0 == 136) return DeviceState.OK;
						return DeviceState.Fault;
					}
				}

				public override string StatusText
				{
					get
					{
						if (analogueValue0 == 0x88) return Messages.DevStateOK;
						List<string> s = new List<string>();
						s.Add(Messages.Flags);
						if ((analogueValue0 & 1) > 0) s.Add(string.Format(Messages.ChannelNFault, 1));
						if ((analogueValue0 & 2) > 0) s.Add(string.Format(Messages.ChannelNFault, 2));
						if ((analogueValue0 & 4) > 0) s.Add(string.Format(Messages.ChannelNFault, 3));
						if ((analogueValue0 & 8) == 0) s.Add(Messages.GlobalFault);
						if ((analogueValue0 & 16) > 0) s.Add(string.Format(Messages.ChannelNAlarm, 1));
						if ((analogueValue0 & 32) > 0) s.Add(string.Format(Messages.ChannelNAlarm, 2));
						if ((analogueValue0 & 64) > 0) s.Add(string.Format(Messages.ChannelNAlarm, 3));
						if ((analogueValue0 & 128) == 0) s.Add(Messages.GlobalAlarm);
						return string.Join(" ", s.ToArray());
					}
				}

				public int MaxInputs
				{
					get { return 3; }
				}

				public int MaxOutputs
				{
					get { return 3; }
				}

				public override bool FixedIOQty
				{
					get { return false; }
				}

				public IoUnit(byte[] bs)
					: base(bs)
				{
				}
			}

			/// <summary>
			/// Uses the same 20 for OK and 80 for Alarm map as the top-level call point.
			/// </summary>
			public class ManualCallPoint : EnumeratingChineseFireDevice, InputDevice, ICallPointType
			{
				public const byte DeviceID = 12;

				public override Image DeviceImage
				{
					get { return Images.MCP; }
				}

				public override string DeviceTypeName
				{
					get { return base.DeviceTypeName; }
				}

				public int MaxInputs
				{
					get { return 1; }
				}

				public ManualCallPoint(byte[] bs)
					: base(bs)
				{
					states[20] = DeviceState.OK;
					states[80] = DeviceState.Alarm;
				}
			}

			/// <summary>
			/// Generic input on the call-point 20 and 80 map, with a fixed name from
			/// DeviceNames.Input.
			/// </summary>
			public class Input : EnumeratingChineseFireDevice, InputDevice, ICallPointType
			{
				public const byte DeviceID = 103;

				public override Image DeviceImage
				{
					get { return Images.xpixps; }
				}

				public override string DeviceTypeName
				{
					get { return DeviceNames.Input; }
				}

				public int MaxInputs
				{
					get { return 1; }
				}

				public Input(byte[] bs)
					: base(bs)
				{
					states[20] = DeviceState.OK;
					states[80] = DeviceState.Alarm;
				}
			}

			/// <summary>
			/// Decodes the same status byte as the top-level Repeater, so bit 0x40 wins and OK
			/// needs bit 0x80 set with bit 8 clear.
			/// </summary>
			public class Repeater : BinaryChineseFireDevice, IRepeaterType
			{
				public const byte TYPE_LED = 1;
				public const byte TYPE_MIMIC = 2;
				public const byte TYPE_PANEL = 3;
				public const byte TYPE_UNKNOWN = 255;
			
				public const byte DeviceID = 13;

				public override Image DeviceImage
				{
					get
					{ 
						switch (SubType) {
							case TYPE_LED: return Images.repeater_led;
							case TYPE_MIMIC: return Images.repeater_mimic;
							case TYPE_PANEL: return Images.repeater_panel;
							case TYPE_UNKNOWN: return Images.repeater_unknown;
							default:
								return Images.Repeater; 
						}
					}
				}

				public override DeviceState State
				{
					get
					{
						if ((analogueValue0 & 0x40) > 0) return DeviceState.Alarm;
						if ((analogueValue0 & 0x80) > 0 && (analogueValue0 & 8) == 0) return DeviceState.OK;
						return DeviceState.Fault;
					}
				}

				public override string StatusText
				{
					get
					{
						if (analogueValue0 == 0) return Messages.DevStateFault;
						List<string> s = new List<string>();
						s.Add(Messages.Flags);
						if ((analogueValue0 & 1) > 0) s.Add(Messages.WatchDogReset);
						if ((analogueValue0 & 2) > 0) s.Add(Messages.ChecksumError);
						if ((analogueValue0 & 4) > 0) s.Add(Messages.MainsFault);
						if ((analogueValue0 & 8) > 0) s.Add(Messages.BatteryFault);
						if ((analogueValue0 & 16) > 0) s.Add(Messages.Reset);
						if ((analogueValue0 & 32) > 0) s.Add(Messages.Silence);
						if ((analogueValue0 & 64) > 0) s.Add(Messages.Evacuate);
						if ((analogueValue0 & 128) > 0) s.Add(Messages.DevStateOK);
						return string.Join(" ", s.ToArray());
					}
				}

				public Repeater(byte[] bs)
					: base(bs)
				{
				}
			}

			/// <summary>
			/// Decodes with the same flag masks, 71 for faults and 48 for alarms, as the top-level
			/// ZoneMonitorUnit.
			/// </summary>
			public class ZoneMonitorUnit : BinaryChineseFireDevice, InputDevice, OutputDevice, IOType, ZMUType
			{
				public const byte DeviceID = 14;

				public override Image DeviceImage
				{
					get { return Images.ZMU; }
				}

				public override DeviceState State
				{
					get
					{
						if (analogueValue0 == 0) return DeviceState.Fault;
						if ((analogueValue0 & 71) > 0) return DeviceState.Fault;
						if ((analogueValue0 & 48) > 0) return DeviceState.Alarm;
						if (analogueValue0 == 136) return DeviceState.OK;
						return DeviceState.Fault;
					}
				}

				public override string StatusText
				{
					get
					{
						if (analogueValue0 == 0x88) return Messages.DevStateOK;
						List<string> s = new List<string>();
						s.Add(Messages.Flags);
						if ((analogueValue0 & 1) > 0) s.Add(Messages.McpFault);
						if ((analogueValue0 & 2) > 0) s.Add(Messages.DetectorFault);
						if ((analogueValue0 & 4) > 0) s.Add(Messages.SounderFault);
						if ((analogueValue0 & 8) == 0) s.Add(Messages.GlobalFault);
						if ((analogueValue0 & 16) > 0) s.Add(Messages.McpAlarm);
						if ((analogueValue0 & 32) > 0) s.Add(Messages.DetectorAlarm);
						if ((analogueValue0 & 64) > 0) s.Add(Messages.MainsFault);
						if ((analogueValue0 & 128) == 0) s.Add(Messages.GlobalAlarm);
						return string.Join(" ", s.ToArray());
					}
				}

				public int MaxInputs
				{
					get { return 2; }
				}

				public int MaxOutputs
				{
					get { return 1; }
				}

				public virtual string[] SupportedProducts
				{
					get
					{
						return new string[] {
							"FXN521", "FXN523", "FXN524", "FXN525", "FXN526", "FXN622",
							"UCPD_2W", "UCPT_2W", "UCHT_2W", "UCHTI_2W", "UCHR_2W", "UCHRI_2W" };
					}
				}

				public ZoneMonitorUnit(byte[] bs)
					: base(bs)
				{
				}
			}

			/// <summary>
			/// Decodes with the same flag layout as ZoneMonitorUnit, on the plain Chinese-family
			/// base.
			/// </summary>
			public class TechnicalInput : ChineseFireDevice, InputDevice
			{
				public const byte DeviceID = 22;

				public override Image DeviceImage
				{
					get { return Images.Input; }
				}

				public override DeviceState State
				{
					get
					{
						if (analogueValue0 == 0) return DeviceState.Fault;
						if ((analogueValue0 & 71) > 0) return DeviceState.Fault;
						if ((analogueValue0 & 48) > 0) return DeviceState.Alarm;
						if (analogueValue0 == 136) return DeviceState.OK;
						return DeviceState.Fault;
					}
				}

				public override string StatusText
				{
					get
					{
						if (analogueValue0 == 0x88) return Messages.DevStateOK;
						List<string> s = new List<string>();
						s.Add(Messages.Flags);
						if ((analogueValue0 & 1) > 0) s.Add(Messages.McpFault);
						if ((analogueValue0 & 2) > 0) s.Add(Messages.DetectorFault);
						if ((analogueValue0 & 4) > 0) s.Add(Messages.SounderFault);
						if ((analogueValue0 & 8) == 0) s.Add(Messages.GlobalFault);
						if ((analogueValue0 & 16) > 0) s.Add(Messages.McpAlarm);
						if ((analogueValue0 & 32) > 0) s.Add(Messages.DetectorAlarm);
						if ((analogueValue0 & 64) > 0) s.Add(Messages.MainsFault);
						if ((analogueValue0 & 128) == 0) s.Add(Messages.GlobalAlarm);
						return string.Join(" ", s.ToArray());
					}
				}

				public int MaxInputs
				{
					get { return 1; }
				}


				public TechnicalInput(byte[] bs)
					: base(bs)
				{
				}
			}

			/// <summary>
			/// Uses the same 20, 30 and 40 code scheme as the top-level ChineeseOutput.
			/// </summary>
			public class ChineeseOutput : EnumeratingChineseFireDevice, OutputDevice, SounderType
			{
				public const byte DeviceID = 26;

				public override Image DeviceImage
				{
					get
					{ 
						switch (SubType) {
							case 1: return Images.chineeseoutput_low;
							case 2: return Images.chineeseoutput_medium;
							case 3: return Images.chineeseoutput_high;
							default:
							    return Images.ChineseOutput; 
						}
					}
				}

				public override string StatusText
				{
					get { return analogueValue0 == 20 ? Messages.DevStateOK :
						analogueValue0 == 30 ? Messages.DevStatePulsing :
						analogueValue0 == 40 ? Messages.DevStateContinuous : Messages.DevStateFault;
					}
				}

				public int MaxOutputs
				{
					get { return 1; }
				}

				public ChineeseOutput(byte[] bs)
					: base(bs)
				{
					states[20] = DeviceState.OK;
					states[30] = DeviceState.Alarm;
					states[40] = DeviceState.Alarm;
				}
			}

			/// <summary>
			/// Uses the same 20 for OK and 80 for Alarm map as the top-level MCIMInput.
			/// </summary>
			public class MCIMInput : EnumeratingChineseFireDevice, InputDevice, ICallPointType
			{
				public const byte DeviceID = 27;

				public override Image DeviceImage
				{
					get { return Images.MCIM; }
				}

				public int MaxInputs
				{
					get { return 1; }
				}

				public MCIMInput(byte[] bs)
					: base(bs)
				{
					states[20] = DeviceState.OK;
					states[80] = DeviceState.Alarm;
				}
			}
		}

		/// <summary>
		/// Inclusive byte bounds used by AnalogueFireDevice. Nothing enforces min ≤ max, and a
		/// range whose min is above its max matches no value.
		/// </summary>
		public class ByteRange
		{
			public byte min;
			public byte max;

			/// <summary>
			/// The fields stay public and writable after construction, so every device holding the
			/// same instance sees any later change.
			/// </summary>
			public ByteRange(byte min, byte max)
			{
				this.min = min;
				this.max = max;
			}
		}
	}
}
