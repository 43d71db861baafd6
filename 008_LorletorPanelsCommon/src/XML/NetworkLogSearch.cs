using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.Panels.Common.XML
{
    /// <summary>
    /// Saved search criteria. A null property means that criterion is not applied; the two
    /// AlwaysMatch flags widen results in multi-panel searches.
    /// </summary>
    public class NetworkLogSearch : Settings
    {
        #region Properties

        /// <summary>
        /// This will be the key connecter to each
        /// log unique id.
        /// 
        /// Example:
        /// new NetworkLogSearch
        /// {
        ///     NetworkID = 100002,
        ///     UniqueEventID = 100005676
        /// };
        ///
        /// The result of the above search will be
        /// A log that is absolutely unique and cannot
        /// ever be substituted for any other log in the system.
        /// </summary>
        [XmlAttribute]
        public long?													NetworkID							{ get; set; }

        /// <summary>
        /// Searches for a log with only the given unique id.
        /// </summary>
        [XmlAttribute]
        public long?													UniqueEventID						{ get; set; }

        /// <summary>
        /// Find all events based on their timestamp.
        /// This is the basis of almost all search queries.
        /// If in doubt, leave it null.
        /// </summary>
        [XmlAttribute]
        public DateTime?												StartTime							{ get; set; }

        /// <summary>
        /// Adds an end time to the search query.
        /// </summary>
        [XmlAttribute]
        public DateTime?												EndTime								{ get; set; }

        /// <summary>
        /// Searches for the network address of the event to match.
        /// </summary>
        [XmlAttribute("Network")]
        public int?														NetworkAddress						{ get; set; }

        /// <summary>
        /// Searches for events that occured on a given panel.
        /// </summary>
        [XmlAttribute("Panel")]
        public int?														PanelAddress						{ get; set; }

        /// <summary>
        /// Searches for events on a given loop.
        /// IDNet will describe the loop, while SLC
        /// will describe the board.
        /// </summary>
        [XmlAttribute("Loop")]
        public int?														LoopNumber							{ get; set; }

        /// <summary>
        /// Searches for an event at a given device address.
        /// </summary>
        [XmlAttribute("Device")]
        public int?														DeviceAddress						{ get; set; }

        /// <summary>
        /// Searches for events from a given zone.  Since
        /// events can originate from a zone name, and a zone
        /// equation, this number is networked by position rather
        /// then value.
        /// </summary>
        [XmlAttribute("Zone")]
        public int?														ZoneNumber							{ get; set; }

        /// <summary>
        /// Searches for events based on their group address
        /// if they are on a zone type memory.
        /// </summary>
        [XmlAttribute("ZA")]
        public int?														ZANumber							{ get; set; }

        /// <summary>
        /// Searches for events based on their group address
        /// if they are on a zone type memory.
        /// </summary>
        [XmlAttribute("ZS")]
        public int?														ZSNumber							{ get; set; }

        /// <summary>
        /// Searches for events based on the line number they originated from.
        /// </summary>
        [XmlAttribute("Line")]
        public int?														LineNumber							{ get; set; }

        /// <summary>
        /// Searches for events based on the board number they originated from.
        /// This is used for SLC as well as line numbers in which the IDNet is
        /// connected to an SLC.
        /// </summary>
        [XmlAttribute("Board")]
        public int?														Board								{ get; set; }

        /// <summary>
        /// Searches for events based on their channel number.
        ///
        /// This is in reference to zone equations if the event
        /// originated there.
        ///
        /// If will be null for most normal line events that either
        /// dont have a channel, or have one that's not known.
        /// </summary>
        [XmlAttribute("Channel")]
        public int?														ChannelNumber						{ get; set; }

        /// <summary>
        /// Searches for events based on their event type.
        /// This is a bit field.
        /// </summary>
        [XmlAttribute]
        public NetworkLog.EVENTTYPE?									EventType							{ get; set; }

        /// <summary>
        /// Searches for events based on their change in importance level.
        /// This is a bit field.
        /// </summary>
        [XmlAttribute]
        public NetworkLog.IMPORTANCE?									Importance							{ get; set; }

        /// <summary>
        /// Searches for certain text within any text that an event could have.
        /// This text can include: Device Name, Detector Name, IO Name, Location Name, ETC.
        /// </summary>
        [XmlIgnore]
        public string													Text								{ get; set; }

		/// <summary>
		/// The text is stored base64-encoded so that any characters survive inside an XML
		/// attribute. A null Text produces no attribute, and a missing attribute leaves Text null.
		/// </summary>
		[XmlAttribute("Text64")]
		public string													_Text64
		{
			get															{ var text = Text; return text == null ? null : text.ConvertFromTextToBase64(); }
			set														{ Text = value == null ? null : value.ConvertFromBase64ToText(); }
		}

        /// <summary>
        /// Searches for events based on the communication type they came from.
        /// </summary>
        [XmlIgnore]
        public string													TypeName							{ get; set; }

		/// <summary>
		/// Same base64 round trip as _Text64; a null value stays null in both directions.
		/// </summary>
		[XmlAttribute("TypeName64")]
		public string													_TypeName64
		{ get { var text = TypeName; return text == null ? null : text.ConvertFromTextToBase64(); }
			set															{ TypeName = value == null ? null : value.ConvertFromBase64ToText(); }}

		[XmlIgnore]
        public string													EventName							{ get; set; }

		/// <summary>
		/// Same base64 round trip as _Text64, so EventName stays readable in code while the XML
		/// holds the encoded form.
		/// </summary>
		[XmlAttribute("EventName64")]
		public string													_EventName64
		{ get { var text = EventName; return text == null ? null : text.ConvertFromTextToBase64(); }
			set															{ EventName = value == null ? null : value.ConvertFromBase64ToText(); }}

		/// <summary>
		/// Searches for the user name or id of when a log is ackknowleged.
		///
		/// Null searches exclude this property when searching.
		///
		/// Empty names guarantee a log has not been ackknowleged.
		/// </summary>
        [XmlIgnore]
        public string													AckedBy								{ get; set; }

		/// <summary>
		/// Encoded like the other text attributes. Null and empty must stay distinct because null
		/// skips the criterion and empty means not acknowledged; the null check preserves that
		/// distinction.
		/// </summary>
		[XmlAttribute("AckedBy64")]
		public string													_AckedBy64
		{ get { var text = AckedBy; return text == null ? null : text.ConvertFromTextToBase64(); }
			set															{ AckedBy = value == null ? null : value.ConvertFromBase64ToText(); }}

		[XmlAttribute]
		public bool?													IsAcked								{ get; set; }

		/// <summary>
		/// Serialized as child elements rather than attributes. The constructor makes these lists
		/// non-null, and xEquals calls AllEquals on them directly.
		/// </summary>
		public SettingsList<NetworkLog.ExtraData>
		                                                                ExtendedDataContains				{ get; set; }

		public SettingsList<NetworkLog.ExtraData>
		                                                                ExtendedDataExact					{ get; set; }

        /// <summary>
        /// If a search is done in multi-panel environment, some searches can destroy
        /// the event data because a critical life-safety network event may not show up
        /// in the search, but would still have the capability to prevent the cleaning
        /// or modifying of events.  Setting this to true will ensure that a search done on 
        /// a panel that has a life safety critical event will always show up even if the
        /// event would normally not be included in the results.
        /// </summary>
		public bool                                                     AlwaysMatchNetworkCritcalImportance	{ get; set; }

        /// <summary>
        /// This is another flag used for multi-panel environments, by setting it to true
        /// any search that is done on other devices in the network, will have all network
        /// resets always match, therefore not overwriting the logs with multiple panel resets
        /// possibly interfering with caching events and monitoring the last reset-ted time.
        /// </summary>
		public bool                                                     AlwaysMatchNetworkGlobalResets		{ get; set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// The lists start empty rather than null so that equality and copying work on a new
		/// search.
		/// </summary>
		public NetworkLogSearch()
		{
			ExtendedDataContains = new SettingsList<NetworkLog.ExtraData>();
			ExtendedDataExact = new SettingsList<NetworkLog.ExtraData>(); }

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Every location field is overwritten, including with null, so criteria from an earlier
		/// location do not carry over; a location without a value clears that filter.
		/// </summary>
		public void														SetLocation(IFlexLocation loc)
        {
            NetworkAddress = loc.NetworkAddressNulled;
            PanelAddress = loc.PanelAddressNulled;
            LoopNumber = loc.LoopNumberNulled;
            DeviceAddress = loc.DeviceAddressNulled;
            ZoneNumber = loc.ZoneNumberNulled;
            ZANumber = loc.ZANumberNulled;
            ZSNumber = loc.ZSNumberNulled;
            LineNumber = loc.LineNumberNulled;
            Board = loc.BoardNulled;
            ChannelNumber = loc.ChannelNumberNulled;
        }

        #endregion Public Methods

        #region Protected Methods

        protected override ISettings									xNew()								{ return new NetworkLogSearch (); }

        /// <summary>
        /// Lists are copied with sSafeCopy, so the two searches do not share ExtendedData
        /// instances; all other members are value types or strings.
        /// </summary>
        protected override void											xCopyFrom									(Settings obj)
		{ base.xCopyFrom(obj)
			; var typed = obj as NetworkLogSearch
			; if (typed == null)
									throw new InvalidCastException()
			; NetworkID										= typed.NetworkID
			; UniqueEventID									= typed.UniqueEventID
			; StartTime										= typed.StartTime
			; EndTime										= typed.EndTime
			; NetworkAddress									= typed.NetworkAddress
			; PanelAddress									= typed.PanelAddress
			; LoopNumber										= typed.LoopNumber
			; DeviceAddress									= typed.DeviceAddress
			; ZoneNumber										= typed.ZoneNumber
			; ZANumber										= typed.ZANumber
			; ZSNumber										= typed.ZSNumber
			; ChannelNumber									= typed.ChannelNumber
			; LineNumber										= typed.LineNumber
			; Board											= typed.Board
			; EventType										= typed.EventType
			; Importance										= typed.Importance
			; Text											= typed.Text
			; TypeName										= typed.TypeName
			; EventName										= typed.EventName
			; AckedBy										= typed.AckedBy
			; IsAcked										= typed.IsAcked
			; ExtendedDataContains							= sSafeCopy(typed.ExtendedDataContains)
			; ExtendedDataExact								= sSafeCopy(typed.ExtendedDataExact)
			; AlwaysMatchNetworkCritcalImportance			= typed.AlwaysMatchNetworkCritcalImportance
			; AlwaysMatchNetworkGlobalResets				= typed.AlwaysMatchNetworkGlobalResets
			; }
		/// <summary>
		/// The trailing true lets every compared field end with &amp;&amp;. When any field differs,
		/// the result comes from xRetNotEqual. Strings are compared by value and are
		/// case-sensitive.
		/// </summary>
		protected override bool											xEquals										(Settings obj)
		{ if (!base.xEquals(obj))
										return false
		; var typed = obj as NetworkLogSearch
		; if (typed == null)															return xRetNotEqual()
		; return
									NetworkID						== typed.NetworkID			&&
									UniqueEventID					== typed.UniqueEventID		&&
									StartTime						== typed.StartTime			&&
									EndTime							== typed.EndTime			&&
									NetworkAddress					== typed.NetworkAddress		&&
									PanelAddress					== typed.PanelAddress		&&
									LoopNumber						== typed.LoopNumber			&&
									DeviceAddress					== typed.DeviceAddress		&&
									ZoneNumber						== typed.ZoneNumber			&&
									ZANumber						== typed.ZANumber			&&
									ZSNumber						== typed.ZSNumber			&&
									LineNumber						== typed.LineNumber			&&
									ChannelNumber					== typed.ChannelNumber		&&
									Board							== typed.Board				&&
									EventType						== typed.EventType			&&
									Importance						== typed.Importance			&&
									Text							== typed.Text				&&
									TypeName						== typed.TypeName			&&
									EventName						== typed.EventName			&&
									AckedBy							== typed.AckedBy			&&
									IsAcked							== typed.IsAcked			&&
									ExtendedDataContains.AllEquals(typed.ExtendedDataContains)	&&
									ExtendedDataExact.AllEquals(typed.ExtendedDataExact)		&&
									AlwaysMatchNetworkCritcalImportance == typed.AlwaysMatchNetworkCritcalImportance &&
									AlwaysMatchNetworkGlobalResets		== typed.AlwaysMatchNetworkGlobalResets &&
			true															|| xRetNotEqual(); }

		/// <summary>
		/// Null and zero hash alike for the location numbers because of GetValueOrDefault; equality
		/// still tells them apart, so this only causes collisions. Each number's position in the
		/// array is part of the hash, so the order must not change.
		/// </summary>
		protected override int											xHashCode									()
		{ var hash = base.xHashCode()
									^		sSafeHash(NetworkID)
									^		sSafeHash(UniqueEventID)
									^		StartTime			.GetHashCode()
									^		EndTime				.GetHashCode()
				; var data =
				new int[]
				{ NetworkAddress		.GetValueOrDefault()
				, PanelAddress			.GetValueOrDefault()
				, 0
				, LoopNumber			.GetValueOrDefault()
				, DeviceAddress			.GetValueOrDefault()
				, ZoneNumber			.GetValueOrDefault()
				, ZANumber				.GetValueOrDefault()
				, ZSNumber				.GetValueOrDefault()
				, LineNumber			.GetValueOrDefault()
				, ChannelNumber			.GetValueOrDefault()
				, Board					.GetValueOrDefault()
				}
			// Every member compared in xEquals also feeds the hash, so equal searches hash the
			// same; a new property needs adding to xCopyFrom, xEquals and here together.
			; return hash
									^		Hashing.sGenHashCode(data)
									^		sSafeHash(EventType)
									^		sSafeHash(Importance)
									^		sSafeHash(Text)
									^		sSafeHash(TypeName)
									^		sSafeHash(EventName)
									^		sSafeHash(AckedBy)
									^		sSafeHash(IsAcked)
									^		Collections.GetHashCode(ExtendedDataContains)
									^		Collections.GetHashCode(ExtendedDataExact)
									^		BoolEx.sGetCombinedHashCode
																		(new bool[] { AlwaysMatchNetworkCritcalImportance, AlwaysMatchNetworkGlobalResets })
									; }

		/// <summary>
		/// Exposes the ExtendedData entries as sub-settings after those of the base class.
		/// </summary>
		protected override IEnumerable<ISettings>						xEnumerateSubSettings		()
		{ foreach (var r in base.xEnumerateSubSettings())
										yield return r
		; foreach (var r in sSafeEnumerate(ExtendedDataContains))		yield return r
		; foreach (var r in sSafeEnumerate(ExtendedDataExact))			yield return r
		; }

        #endregion Protected Methods

        #region Private Methods

        #endregion Private Methods
    }
}
