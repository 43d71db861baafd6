/*
 * Holds a network event log together with the column layout used to display it, and converts event
 * flags into readable text. EVENTTYPE packs one main event kind, state conditions and start/end
 * status into a single flags value. LocationState and ExtraData carry per-entry detail, and each
 * is written to XML in a compact attribute form. LoadSMColumns builds the column set from feature
 * switches, and CopyMissingColumnsFrom merges in columns from another log. The Settings overrides
 * copy, compare, hash and enumerate Events and Columns, and the log's events are compiled again
 * after loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.Panels.Common.Properties;

namespace Lorletor.Panels.Common.XML
{
    /// <summary>
    /// The state is two objects, Events and Columns. The constructor creates both empty, and every
    /// Settings override below handles both of them.
    /// </summary>
    public class NetworkLog : Settings
    {
        /// <summary>
        /// Bit layout: the main event kinds sit in the low byte (0x0001–0x0020), the state
        /// conditions sit in 0x0100–0x4000, and the status markers start at 0x00010000. Because
        /// these ranges do not overlap, the composites below can be built with OR and tested with
        /// AND.
        /// </summary>
        [Flags]
        public enum EVENTTYPE
        {
            // Main event type
            Normal = 0x0001,
            Mute = 0x0002,
            Reset = 0x0004,
            DisablesRequest = 0x0008,
            Unknown = 0x0010,
            Hidden = 0x0020,

            // State conditions
            InEvac = 0x0100,
            InFault = 0x0200,
            InAlarm = 0x0400,
            InPreAlarm = 0x0800,
            InTest = 0x1000,
            IsDisabled = 0x2000,
            IsActivated = 0x4000,

            // Status types
            Start = 0x00010000, // Start: event start, scheduled test start, walk test start, etc.
            End = 0x00020000, // End: event end, test end, etc.
            Scheduled = 0x00080000, // Start type: an event start, test start, etc. is scheduled
            FoundFaults = 0x00100000, // End type: an event end, test end, etc. happened because faults were found (mainly for tests)

            AllPanels = 0x00200000, // A general event not tied to any panel (such as a schedule event)

            // Composite events
            None = 0x0000,
            
            /// <summary>
            /// Each composite pairs a condition with a status. For example, EvacStart = 0x0100 |
            /// 0x00010000 = 0x00010100.
            /// </summary>
            EvacStart = InEvac | Start,
            EvacEnd = InEvac | End,

            FaultStart = InFault | Start,
            FaultEnd = InFault | End,

            AlarmStart = InAlarm | Start,
            AlarmEnd = InAlarm | End,

            PreAlarmStart = InPreAlarm | Start,
            PreAlarmEnd = InPreAlarm | End,

            Activated = IsActivated | Start,
            Deactivated = IsActivated | End,

            /// <summary>
            /// Enable means the end of a disabled state: 0x2000 | 0x00020000 = 0x00022000. Disable
            /// is the start of that same state.
            /// </summary>
            Enable = IsDisabled | End,
            Disable = IsDisabled | Start,

            TestStart = InTest | Start,
            TestEnd = InTest | End,

            /// <summary>
            /// This composite sets three bits: 0x1000 | 0x00020000 | 0x00100000 = 0x00121000.
            /// </summary>
            TestEndFoundFaults = TestEnd | FoundFaults,

            TestStartScheduled = TestStart | Scheduled
        }

        /// <summary>
        /// A named string value attached to a log entry. Names starting with "X_" are built by the
        /// static helpers below, and LoadSMColumns uses the same names as column names.
        /// </summary>
        public class ExtraData : Settings
        {
            public const string NAME_PART_AV = "AV";
            public const string NAME_CURRENT = "X_CURRENT";
            public const string NAME_VOLTAGE = "X_VOLTAGE";

            [XmlAttribute("n")]
            public string Name { get; set; }

            [XmlIgnore]
            public string Data { get; set; }

            /// <summary>
            /// Data itself is ignored by the serializer, so its text is stored only through this
            /// "d64" attribute as Base64. A null Data stays null in both directions.
            /// </summary>
            [XmlAttribute("d64")]
            public string _Data64
            {
                get
                {
                    string raw = this.Data;

                    if (raw == null)
                        return null;

                    return raw.ConvertFromTextToBase64();
                }
                set { this.Data = value != null ? value.ConvertFromBase64ToText() : null; }
            }

            public static string sCreateExtendedName(string name)
            {
                return string.Format("{0}{1}", "X_", name);
            }

            /// <summary>
            /// Builds the name for an AV column. For example, item 1 gives "AV1", which becomes
            /// "X_AV1".
            /// </summary>
            public static string sCreateAVName(int item)
            {
                return sCreateExtendedName(string.Format("{0}{1}", NAME_PART_AV, item));
            }

            /// <summary>
            /// The prefix check is an instance call on name, so a null name throws a
            /// NullReferenceException.
            /// </summary>
            public static bool sIsExtendedName(string name)
            {
                return name.StartsWith("X_");
            }

            /* Default CTOR. */
            public ExtraData()
            {
                this.Name = string.Empty;
                this.Data = null;
            }

            public ExtraData(string name)
            {
                this.Name = name;
                this.Data = null;
            }

            public ExtraData(string name, string data)
            {
                this.Name = name;
                this.Data = data;
            }

            protected override ISettings xNew()
            {
                return new ExtraData();
            }
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);

                ExtraData rhs = obj as ExtraData;
                if (rhs == null) throw new InvalidCastException();

                this.Name = rhs.Name;
                this.Data = rhs.Data;
            }
            /// <summary>
            /// Because &amp;&amp; binds tighter than ||, the method returns true when all fields
            /// match. Otherwise its result is whatever xRetNotEqual returns. The other xEquals
            /// overrides in this file follow the same pattern.
            /// </summary>
            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return false;

                ExtraData rhs = obj as ExtraData;
                if (rhs == null) return xRetNotEqual();

                return (Equals(this.Name, rhs.Name)
                    && Equals(this.Data, rhs.Data)
                    || xRetNotEqual());
            }
            /// <summary>
            /// The hash combines the base hash with hashes of Name and Data using XOR, and it uses
            /// the same fields that xEquals compares.
            /// </summary>
            protected override int xHashCode()
            {
                return base.xHashCode()
                    ^ sSafeHash(this.Name)
                    ^ sSafeHash(this.Data);
            }
        }

        /// <summary>
        /// Describes one display column. LoadSMColumns sets Name either to a property path such as
        /// "Location.PanelAddressNulled" or to an ExtraData name such as "X_AV1". Display holds the
        /// header text.
        /// </summary>
        public class Column : Settings
        {
            [XmlAttribute]
            public string Name { get; set; }

            [XmlAttribute]
            public string Display { get; set; }

            [XmlAttribute]
            public int WidthWeight { get; set; }

            [XmlAttribute]
            public int WidthMin { get; set; }

            /* Default CTOR */
            public Column()
            {
                this.Name = string.Empty;
                this.Display = string.Empty;
                // These defaults apply to any column built without explicit widths. LoadSMColumns
                // overrides WidthWeight for each column it creates, but it leaves WidthMin at 50.
                this.WidthWeight = 100;
                this.WidthMin = 50;
            }

            public Column(String name, String display)
                : this()
            {
                this.Name = name;
                this.Display = display;
            }

            protected override ISettings xNew()
            {
                return new Column();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                Column rhs = obj as Column;
                if (rhs == null) throw new InvalidCastException();

                this.Name = rhs.Name;
                this.Display = rhs.Display;
                this.WidthWeight = rhs.WidthWeight;
                this.WidthMin = rhs.WidthMin;
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return false;

                Column rhs = obj as Column;
                if (rhs == null) return xRetNotEqual();

                return (Equals(this.Name, rhs.Name)
                    && Equals(this.Display, rhs.Display)
                    && this.WidthWeight == rhs.WidthWeight
                    && this.WidthMin == rhs.WidthMin
                    || xRetNotEqual());
            }

            protected override Int32 xHashCode()
            {
                return base.xHashCode()
                    ^ sSafeHash(this.Name)
                    ^ sSafeHash(this.Display)
                    ^ this.WidthWeight.GetHashCode()
                    ^ this.WidthMin.GetHashCode();
            }
        }

        /*
         * Stores a location's event state as a serializable structure.
         */
        public class LocationState : Settings
        {
            /// <summary>
            /// These three fields are not serialized directly. All of them pass through the single
            /// "R" attribute (XMLRaw).
            /// </summary>
            private FlexLocation mLocation;
            private EVENTTYPE mEventType;
            private SettingsStructList<ASPECT> mAspects;

            [XmlIgnore]
            public FlexLocation Location
            {
                get { return this.mLocation; }
                set
                {
                    // Setting a value equal to the current one does not raise a change
                    // notification.
                    if (Equals(this.mLocation, value)) return;
                    this.mLocation = value;

                    xPropertyChanged("Location");
                }
            }
            [XmlIgnore]
            public EVENTTYPE EventType
            {
                get { return this.mEventType; }
                set
                {
                    if (this.mEventType == value) return;
                    this.mEventType = value;

                    xPropertyChanged("EventType");
                }
            }
            [XmlIgnore]
            public SettingsStructList<ASPECT> Aspects
            {
                get { return this.mAspects; }
                set
                {
                    // This comparison is by reference, so assigning a different list with equal
                    // contents still raises "Aspects".
                    if ((object)this.mAspects == (object)value) return;
                    this.mAspects = value;

                    xPropertyChanged("Aspects");
                }
            }

            /// <summary>
            /// The text format is aspects joined by ';', then '@', then the EventType name, then
            /// '@', then the location's own raw text.
            /// </summary>
            [XmlAttribute("R")]
            public string XMLRaw
            {
                get
                {
                    // The enum is written through ToString. A value that matches a composite gives
                    // its name, such as "FaultStart", and other combinations give comma-separated
                    // names. Enum.Parse in the setter accepts both forms. Aspects must not be null
                    // here.
                    return string.Join(
                        "@",
                        // Aspects
                        string.Join(
                            ";",
                            this.Aspects.Select(r => r.ToString())),

                        // EventType
                        this.EventType,

                        // Location
                        (this.Location ?? new FlexLocation()).XMLRaw);
                }
                set
                {
                    // A null value is treated as empty. Splitting on '@' gives one part, so the
                    // length check below rejects it.
                    string[] raws = (value ?? string.Empty).Split('@');

                    // At least three parts are required. Everything from the third part onward is
                    // joined back with '@' for the location, so a location raw string that
                    // contains '@' survives the round trip. An empty aspect part splits into one
                    // empty string, which the filter drops, leaving an empty list. An unknown enum
                    // name makes Enum.Parse throw.
                    if (raws.Length < 3)
                        throw new FormatException(Resources.LocationStateXMLRaw);

                    // Aspects
                    this.Aspects = new SettingsStructList<ASPECT>(raws[0].Split(';')
                        .Where(r => !string.IsNullOrEmpty(r))
                        .Select(r => (ASPECT)Enum.Parse(typeof(ASPECT), r)));

                    // EventType
                    this.EventType = (EVENTTYPE)Enum.Parse(typeof(EVENTTYPE), raws[1]);

                    // Location
                    this.Location = new FlexLocation
                    {
                        XMLRaw = string.Join("@", raws.Skip(2).ToArray())
                    };

                    // Each property assignment above has already raised its own notification, and
                    // "XMLRaw" is raised last.
                    xPropertyChanged("XMLRaw");
                }
            }

            public LocationState()
            {
                // EventType is left at its default of 0, which is EVENTTYPE.None.
                this.Location = new FlexLocation();
                this.Aspects = new SettingsStructList<ASPECT>();
            }

            public LocationState(FlexLocation loc, EVENTTYPE eventType, IEnumerable<ASPECT> aspects)
            {
                this.Location = loc;
                this.EventType = eventType;
                this.Aspects = new SettingsStructList<ASPECT>(aspects);
            }

            public override string ToString()
            {
                // A null location is printed as a new FlexLocation.
                return (this.Location ?? new FlexLocation()) + ": " + this.EventType;
            }

            protected override ISettings xNew()
            {
                return new LocationState();
            }
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);

                LocationState rhs = obj as LocationState;
                if (rhs == null) throw new InvalidCastException();

                this.Location = sSafeCopy(rhs.Location);
                this.EventType = rhs.EventType;
                this.Aspects = sSafeCopy(rhs.Aspects);
            }
            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj)) return false;

                LocationState rhs = obj as LocationState;
                if (rhs == null) return xRetNotEqual();

                // Aspects must be non-null for AllEquals to be called on it.
                return (Equals(this.Location, rhs.Location)
                    && this.EventType == rhs.EventType
                    && this.Aspects.AllEquals(rhs.Aspects)
                    || xRetNotEqual());
            }
            protected override Int32 xHashCode()
            {
                return base.xHashCode()
                    ^ sSafeHash(this.Location)
                    ^ this.EventType.GetHashCode()
                    ^ Collections.GetHashCode(this.Aspects);
            }
        }

        public enum IMPORTANCE
        {
            Passive = 0,
            Important = 1,
            Critical = 2
        }

        /// <summary>
        /// Converts a flags value into localized text. The four IsActivated/IsDisabled composites
        /// are tested first and return a single word. Otherwise, one word is collected for each
        /// recognised bit, in bit order, and the words are joined with spaces.
        /// </summary>
        public static string sToString(EVENTTYPE type)
        {
            // Each of these tests requires every bit of the composite and ignores any extra bits.
            // So a value containing IsActivated, Start and End matches Activated first and returns
            // its text.
            if ((type & EVENTTYPE.Activated) == EVENTTYPE.Activated)
                return Properties.Resources.Activated;

            if ((type & EVENTTYPE.Deactivated) == EVENTTYPE.Deactivated)
                return Properties.Resources.Deactivated;

            if ((type & EVENTTYPE.Enable) == EVENTTYPE.Enable)
                return Properties.Resources.Enable;

            if ((type & EVENTTYPE.Disable) == EVENTTYPE.Disable)
                return Properties.Resources.Disable;

            var descriptions = new List<string>();
            var descriptionsHaveTest = false;

            // The test (type & X) > 0 is true for any bit shown, because every flag value is
            // positive in the underlying int. Hidden, AllPanels, and IsDisabled or IsActivated on
            // their own add no word.
            if ((type & EVENTTYPE.Normal) > 0)
                descriptions.Add(Resources.Normal);
            if ((type & EVENTTYPE.Mute) > 0)
                descriptions.Add(Resources.Mute);
            if ((type & EVENTTYPE.Reset) > 0)
                descriptions.Add(Resources.Reset);
            if ((type & EVENTTYPE.DisablesRequest) > 0)
                descriptions.Add(Resources.DisableRequest);
            if ((type & EVENTTYPE.Unknown) > 0)
                descriptions.Add(Resources.Unknown);

            if ((type & EVENTTYPE.InEvac) > 0)
                descriptions.Add(Resources.Evacuate);
            if ((type & EVENTTYPE.InFault) > 0)
                descriptions.Add(Resources.Fault);
            if ((type & EVENTTYPE.InAlarm) > 0)
                descriptions.Add(Resources.Alarm);
            if ((type & EVENTTYPE.InPreAlarm) > 0)
                descriptions.Add(Resources.PreAlarm);
            if ((type & EVENTTYPE.InTest) > 0)
            {
                descriptions.Add(Resources.Test);
                descriptionsHaveTest = true;
            }

            // Start is named only alongside Test, but End is named for any condition. So EvacStart
            // gives only the Evacuate text, while EvacEnd gives the Evacuate text followed by End.
            // TestEndFoundFaults gives Test, End and FaultsFound.
            if (((type & EVENTTYPE.Start) > 0) && descriptionsHaveTest)
                descriptions.Add(Resources.Start);
            if ((type & EVENTTYPE.End) > 0)
                descriptions.Add(Resources.End);

            if ((type & EVENTTYPE.Scheduled) > 0)
                descriptions.Add(Resources.Scheduled);
            if ((type & EVENTTYPE.FoundFaults) > 0)
                descriptions.Add(Resources.FaultsFound);

            // This is reached for None and for values that carry only unnamed bits, such as Hidden
            // (0x0020) alone.
            if (descriptions.Count <= 0)
                return Resources.None;

            return String.Join(" ", descriptions);
        }

        /// <summary>
        /// Prefixes the event text with aspect names. Each aspect adds its resource in the order
        /// given, and a null sequence is treated as empty.
        /// </summary>
        public static string sToString(EVENTTYPE type, IEnumerable<ASPECT> aspects)
        {
            var parts = new List<String>();

            if (aspects != null)
                foreach (var elem in aspects)
                    switch (elem)
                    {
                        case ASPECT.Partial :
                            parts.Add(Resources.Partial);
                            break;
                        case ASPECT.IO:
                        parts.Add(Resources.IO);
                        break;
                    case ASPECT.FRE:
                        parts.Add(Resources.FRE);
                        break;
                    case ASPECT.FPE:
                        parts.Add(Resources.FPE);
                        break;
                    case ASPECT.ClassChange:
                        parts.Add(Resources.ClassChange);
                        break;
                    case ASPECT.AuxRelay:
                        parts.Add(Resources.AuxRelay);
                        break;
                    case ASPECT.FaultRelay:
                        parts.Add(Resources.FaultRelay);
                        break;
                    case ASPECT.Buzzer:
                        parts.Add(Resources.Buzzer);
                        break;
                    case ASPECT.Sounders :
                        parts.Add(Resources.Sounders);
                        break;
                    case ASPECT.Delays:
                        parts.Add(Resources.Delays);
                        break;
                    case ASPECT.Outputs:
                        parts.Add(Resources.Outputs);
                        break;
                    case ASPECT.AuxOutputs:
                        parts.Add(Resources.AuxOutputs);
                        break;
                    case ASPECT.Key :
                        parts.Add(Resources.Key);
                        break;
                    case ASPECT.Card :
                        parts.Add(Resources.Card);
                        break;
                    case ASPECT.System :
                        parts.Add(Resources.System);
                        break;
                    case ASPECT.Network:
                        parts.Add(Resources.Network);
                        break;
                    case ASPECT.NetworkCard:
                        parts.Add(Resources.NetworkCard);
                        break;
                    // All and General add no text. Values with no case also add nothing, because
                    // there is no default branch.
                    case ASPECT.All:
                    case ASPECT.General:
                    break;
                }

            // With no aspect names, this returns the plain event text. Otherwise the names are
            // joined with AspectSep and formatted with the event text through TextSpaceText.
            return (parts.Count == 0)
                ? sToString(type)
                : String.Format(Resources.TextSpaceText, String.Join(Resources.AspectSep, parts), sToString(type));
        }

        public static string sToString(IMPORTANCE type)
        {
            switch (type)
            {
                case IMPORTANCE.Critical:
                    return Resources.Critical;

                case IMPORTANCE.Important:
                    return Resources.Important;

                case IMPORTANCE.Passive:
                    return Resources.Passive;

                // A value outside the three defined members, cast from an int, returns this
                // literal text, which is not localized.
                default:
                    return "UNKNOWN";
            }
        }

        /// <summary>
        /// The 20 values yielded here are the four plain main kinds plus the composites. Bare
        /// condition or status bits, Unknown and Hidden are not included. As an iterator, it yields
        /// a new sequence on each enumeration.
        /// </summary>
        public static IEnumerable<EVENTTYPE> sEventTypesUseful()
        {
            yield return EVENTTYPE.Normal;
            yield return EVENTTYPE.Mute;
            yield return EVENTTYPE.Reset;
            yield return EVENTTYPE.DisablesRequest;
            yield return EVENTTYPE.EvacStart;
            yield return EVENTTYPE.EvacEnd;
            yield return EVENTTYPE.FaultStart;
            yield return EVENTTYPE.FaultEnd;
            yield return EVENTTYPE.AlarmStart;
            yield return EVENTTYPE.AlarmEnd;
            yield return EVENTTYPE.PreAlarmStart;
            yield return EVENTTYPE.PreAlarmEnd;
            yield return EVENTTYPE.Activated;
            yield return EVENTTYPE.Deactivated;
            yield return EVENTTYPE.Enable;
            yield return EVENTTYPE.Disable;
            yield return EVENTTYPE.TestStart;
            yield return EVENTTYPE.TestEnd;
            yield return EVENTTYPE.TestEndFoundFaults;
            yield return EVENTTYPE.TestStartScheduled;
        }

        /// <summary>
        /// These are public read/write properties without XmlAttribute, so the XML serializer
        /// writes them as child elements.
        /// </summary>
        public NetworkLogEvents Events { get; set; }
        public SettingsList<Column> Columns { get; set; }

        public NetworkLog()
        {
            this.Events = new NetworkLogEvents();
            this.Columns = new SettingsList<Column>();
        }

        /*
         * Functions to return a clone of this object with the event logs cleared
         * and adding back entries with the correct time period.
         */
        public NetworkLog Clone(DateTime? start, DateTime? end)
        {
            // The object initializer runs the constructor, so copy.Events starts as a new empty
            // NetworkLogEvents. Only the entries that CopyLogs adds for the period appear in the
            // clone.
            var copy = new NetworkLog
            {
                Columns = sSafeCopy(this.Columns)
            };

            copy.Events.CopyLogs(this.Events, start, end);

            return copy;
        }

        /*
         * Returns a new object without cloning the event logs.
         */
        public NetworkLog CloneAllButLogs()
        {
            // The constructor leaves Events as a new empty NetworkLogEvents, and only Columns is
            // carried over.
            return new NetworkLog
            {
                Columns = sSafeCopy(this.Columns)
            };
        }

        public void LoadDefaultColumns()
        {
            // With all switches off, the result is nine columns: Time, Panel, Address, Zone, Text,
            // Event, Type, LogID and AckedBy.
            LoadSMColumns(false, false, false, false);
        }

        public void LoadSMColumns(
            bool fire,
            bool lighting,
            bool multiNetwork,
            bool french)
        {
            string subZoneHeader;

            // Chooses the single zone header used when the French fire layout is not chosen. For
            // example, lighting and fire together give ZoneGroup, lighting alone gives Group, and
            // any other case gives Zone.
            if (fire && lighting)
                subZoneHeader = Resources.ZoneGroup;
            else if (lighting)
                subZoneHeader = Resources.Group;
            else
                subZoneHeader = Resources.Zone;

            // Any existing columns are discarded, so the order below becomes the complete layout.
            this.Columns.Clear();
            this.Columns.Add(new Column("TimeString", Resources.Time)
            {
                WidthWeight = 150
            });

            if (multiNetwork)
                this.Columns.Add(new Column(
                    "Location.NetworkAddressNulled",
                    Resources.Network)
                {
                    WidthWeight = 50
                });

            this.Columns.Add(new Column(
                "Location.PanelAddressNulled",
                Resources.Panel.Format())
                {
                    WidthWeight = 50
                });

            if (fire && french)
                this.Columns.Add(new Column(
                    "Location.BoardNulled",
                    Resources.Nugelec)
                {
                    WidthWeight = 50
                });

            if (fire)
                this.Columns.Add(new Column(
                    "Location.LoopNumberNulled",
                    Resources.Loop)
                {
                    WidthWeight = 50
                });

            this.Columns.Add(new Column(
                "Location.DeviceAddressNulled",
                Resources.Address)
                {
                    WidthWeight = 50
                });
            
            // The French fire layout replaces the one zone column with three columns, ZD, ZA and
            // ZS. In that case subZoneHeader goes unused.
            if (fire && french)
            {
                this.Columns.Add(new Column(
                    "Location.ZoneNumberNulled",
                    Resources.ZD)
                {
                    WidthWeight = 50
                });
                this.Columns.Add(new Column(
                    "Location.ZANumberNulled",
                    Resources.ZA)
                {
                    WidthWeight = 50
                });
                this.Columns.Add(new Column(
                    "Location.ZSNumberNulled",
                    Resources.ZS)
                {
                    WidthWeight = 50
                });
            }
            else
            {
                this.Columns.Add(new Column(
                    "Location.ZoneNumberNulled",
                    subZoneHeader)
                {
                    WidthWeight = 50
                });
            }
            
            this.Columns.Add(new Column("Text", Resources.Text)
            {
                WidthWeight = 150
            });
            this.Columns.Add(new Column("EventName", Resources.Event)
            {
                WidthWeight = 200
            });
            this.Columns.Add(new Column("TypeName", Resources.Type)
            {
                WidthWeight = 100
            });

            // AV1 is added for every fire layout, but AV2 is added only when the French layout is
            // off. With fire, French and multiNetwork all set, the total is 15 columns.
            if (fire)
            {
                this.Columns.Add(new Column(
                    ExtraData.sCreateAVName(1),
                    Resources.AV1)
                {
                    WidthWeight = 75
                });

                if (!french)
                    this.Columns.Add(new Column(
                        ExtraData.sCreateAVName(2),
                        Resources.AV2)
                    {
                        WidthWeight = 75
                    });
            }

            if (lighting)
            {
                this.Columns.Add(new Column("X_VOLTAGE", Resources.Voltage)
                {
                    WidthWeight = 75
                });
                this.Columns.Add(new Column("X_CURRENT", Resources.Current)
                {
                    WidthWeight = 75
                });
            }

            this.Columns.Add(new Column("EventID", Resources.LogID)
            {
                WidthWeight = 50
            });
            this.Columns.Add(new Column("AckedBy", Resources.AcknowledgeByShort)
            {
                WidthWeight = 100
            });
        }

        /// <summary>
        /// Adds columns from log that are missing here and keeps the columns already present in
        /// place. The source is walked from last to first, and each missing column is inserted just
        /// before the nearest following column that already exists. For example, ours [A, C] with
        /// theirs [A, B, C, D] gives D at the end, then the anchor moves to C, then B goes before
        /// C, resulting in [A, B, C, D].
        /// </summary>
        public void CopyMissingColumnsFrom(NetworkLog log)
        {
            int colsIndexMax = this.Columns.Count;
            // The insertion point starts at the end of our list, so missing columns that come
            // after every shared column are appended there. Because the walk is reversed, each
            // later insert lands in front of the previous one, which keeps the source order.
            foreach (var rhsCol in log.Columns.ToArray().Reverse())
            {
                var ourCol = this.Columns.FirstOrDefault(r => r.Name == rhsCol.Name);
                // A clone is inserted so the two logs do not share a Column instance. Names are
                // matched exactly, and if names repeat here, the first match is used.
                if (ourCol == null)
                    this.Columns.Insert(colsIndexMax, rhsCol.Clone() as Column);
                else
                    // Update insertion point to the existing column because
                    // we assume the col is in the right place
                    colsIndexMax = this.Columns.IndexOfByRef(ourCol);
            }
        }

        /// <summary>
        /// The events are compiled after loading (see xPostLoadProcessing), and callers can also
        /// run Compile directly.
        /// </summary>
        public void Compile()
        {
            Events.Compile();
        }

        #region Settings implementation

        protected override ISettings xNew()
        {
            return new NetworkLog();
        }
        protected override void xCopyFrom(Settings obj)
        {
            base.xCopyFrom(obj);
            NetworkLog rhs = obj as NetworkLog;
            if (rhs == null) throw new InvalidCastException();

            // Events and Columns are both taken from rhs through sSafeCopy.
            this.Events = sSafeCopy(rhs.Events);
            this.Columns = sSafeCopy(rhs.Columns);
        }
        protected override bool xEquals(Settings obj)
        {
            if (!base.xEquals(obj)) return false;
            NetworkLog rhs = obj as NetworkLog;
            if (rhs == null) return xRetNotEqual();

            // Events are compared with Equals, and Columns are compared with AllEquals, which
            // requires this.Columns to be non-null.
            return (Equals(this.Events, rhs.Events)
                && this.Columns.AllEquals(rhs.Columns)
                || xRetNotEqual());
        }
        protected override Int32 xHashCode()
        {
            return base.xHashCode()
                ^ sSafeHash(this.Events)
                ^ Collections.GetHashCode(this.Columns);
        }

        /// <summary>
        /// The base's sub-settings are yielded first, then the Events object, then each Column in
        /// turn.
        /// </summary>
        protected override IEnumerable<ISettings> xEnumerateSubSettings()
        {
            foreach (var r in base.xEnumerateSubSettings())
                yield return r;
            yield return this.Events;
            foreach (var r in sSafeEnumerate(this.Columns))
                yield return r;
        }

        /// <summary>
        /// The base processing runs first, and then the loaded events are compiled.
        /// </summary>
        protected override void xPostLoadProcessing()
        {
            base.xPostLoadProcessing();
            Compile();
        }

        #endregion
    }
}
