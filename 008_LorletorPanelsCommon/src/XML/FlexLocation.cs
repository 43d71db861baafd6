/*
 * Holds one location as an integer array whose layout is set by a FlexLocationType. The type says
 * which areas exist, where each sits in the array, and in what path order. The XML attribute R
 * carries the whole array as semicolon-separated integers; assigning it picks the type from the
 * first entry and replaces every area at once. Typed properties read and write single areas
 * through the type's indexes and return INVALID for areas the type lacks, while the Nulled
 * variants turn values below each area's first value into null. Every change of type ends in
 * xCalcLocationSpecificLevel, whose rank sSort uses before UniqueID; the match, containment, text
 * and derivation methods all read the same two fields, mValues and mType.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using Lorletor.Utils.XML;

namespace Lorletor.Panels.Common.XML
{
	/// <summary>
	/// A bit of a crazy class really. This is capable of defining areas of a panel.
	/// It does so by using a list of integer indexes which map to the FlexLocationType.
	/// </summary>
	public class FlexLocation : Settings, IFlexLocation
	{
		/// <summary>
		/// Marks an area as unset. Getters return it when the current type has no index for the
		/// area, and the Nulled setters store it for null or too-small input.
		/// </summary>
		public const int INVALID = -1;
		/// <summary>
		/// Lowest value each area counts as set. Nulled properties, ToString and ToStringLong treat
		/// anything below it as absent. Network and board start at 0, so 0 is a real value there;
		/// for panel, loop, device and the rest, 0 reads as unset.
		/// </summary>
		public const int NETWORK_FIRSTVALUE = 0;
		public const int PANEL_FIRSTVALUE = 1;
		public const int BOARD_FIRSTVALUE = 0;
		public const int LOOP_FIRSTVALUE = 1;
		public const int DEVICE_FIRSTVALUE = 1;
		public const int ZONE_FIRSTVALUE = 1;
		public const int CHANNEL_FIRSTVALUE = 1;

		public const int LINE_FIRSTVALUE = 1;
		public const int ZA_FIRSTVALUE = 1;
		public const int ZS_FIRSTVALUE = 1;

		/// <summary>
		/// Holds one entry per slot of mType, addressed through the type's *Index properties. When
		/// loaded through XMLRaw, entry 0 is the code handed to FlexLocationType.sGet.
		/// </summary>
		int[] mValues;
		/// <summary>
		/// Defines the layout of mValues, so the two are replaced together in XMLRaw, Set and
		/// xCopyFrom. Indexes taken from one type only fit an array created for that type.
		/// </summary>
		FlexLocationType mType;

		/// <summary>
		/// Holds the serialized form: every entry of mValues joined with semicolons, so the type
		/// code and all areas round-trip in one attribute.
		/// </summary>
		[XmlAttribute("R")]
		public string XMLRaw {
			get {
				return string.Join(";", mValues);
			}
			set {
				// Each piece goes through Convert.ToInt32, which throws FormatException for any
				// non-numeric piece. A null or empty value splits into one empty piece and fails
				// the same way, before any field is touched.
				int[] vals = (value ?? string.Empty).Split(';').Select(r => Convert.ToInt32(r)).ToArray();
				// The first entry alone selects the type; the remaining entries are the area
				// values in the type's own order.
				mType = FlexLocationType.sGet((uint)vals[0]);
				// Checks the whole array, type code included, against the type's Count, so every
				// index the type hands out lands inside the array. For example, with a type whose
				// Count is 3, a four-entry string throws.
				if (vals.Length != mType.Count)
					throw new FormatException(Properties.Resources.UnknownLocationType);
				mValues = vals;
				xCalcLocationSpecificLevel();
				// Announces every area property, because the whole array, and possibly the type,
				// changed in one step.
				xPropertyChanged("XMLRaw");
				xPropertyChanged("NetworkAddress");
				xPropertyChanged("PanelAddress");
				xPropertyChanged("LoopNumber");
				xPropertyChanged("ZoneNumber");
				xPropertyChanged("DeviceAddress");
				xPropertyChanged("ZANumber");
				xPropertyChanged("ZSNumber");
				xPropertyChanged("Board");
				xPropertyChanged("ChannelNumber");
				xPropertyChanged("LineNumber");
			}
		}

		[XmlIgnore]
		public FlexLocationType LocType { get { return mType; } }
		[XmlIgnore]
		public long UniqueID { get { return mType.CreateUniqueID(mValues); } }
		[XmlIgnore]
		public int LocationSpecificLevel { get; private set; }

		[XmlIgnore]
		public int NetworkAddress {
			get {
				if (!mType.NetworkIndex.HasValue)
					return INVALID;
				return mValues[mType.NetworkIndex.Value];
			}
			set {
				// Reads the current value before the index check. The getter returns INVALID
				// instead of throwing, so this read is always possible, even for types without a
				// network area.
				int curVal = this.NetworkAddress;
				// Writing an area the type lacks throws InvalidOperationException and stores
				// nothing.
				if (!mType.NetworkIndex.HasValue)
					throw new InvalidOperationException(Properties.Resources.PropertyIsNotValidForLocType);
				mValues[mType.NetworkIndex.Value] = value;
				// The value is always stored, but PropertyChanged and the level recalculation only
				// run when it differs. Writing the same number again is therefore silent.
				if (curVal != value) {
					xPropertyChanged("NetworkAddress");
					xCalcLocationSpecificLevel();
				}
			}
		}

		[XmlIgnore]
		public int PanelAddress {
			get {
				if (!mType.PanelIndex.HasValue)
					return INVALID;
				return mValues[mType.PanelIndex.Value];
			}
			set {
				// Uses the same read, check, store and notify sequence as NetworkAddress, applied
				// to the panel index.
				int curVal = this.PanelAddress;
				if (!mType.PanelIndex.HasValue)
					throw new InvalidOperationException(Properties.Resources.PropertyIsNotValidForLocType);
				mValues[mType.PanelIndex.Value] = value;
				if (curVal != value) {
					xPropertyChanged("PanelAddress");
					xCalcLocationSpecificLevel();
				}
			}
		}

		[XmlIgnore]
		public int Board {
			get {
				if (!mType.BoardIndex.HasValue)
					return INVALID;
				return mValues[mType.BoardIndex.Value];
			}
			set {
				// Uses the same sequence on the board index. Board counts from 0, so 0 here is a
				// stored board rather than an unset marker.
				int curVal = this.Board;
				if (!mType.BoardIndex.HasValue)
					throw new InvalidOperationException(Properties.Resources.PropertyIsNotValidForLocType);
				mValues[mType.BoardIndex.Value] = value;
				if (curVal != value) {
					xPropertyChanged("Board");
					xCalcLocationSpecificLevel();
				}
			}
		}

		[XmlIgnore]
		public int LoopNumber {
			get {
				if (!mType.LoopIndex.HasValue)
					return INVALID;
				return mValues[mType.LoopIndex.Value];
			}
			set {
				// Uses the same sequence on the loop index; the remaining area setters below
				// repeat it for their own indexes and property names.
				int curVal = this.LoopNumber;
				if (!mType.LoopIndex.HasValue)
					throw new InvalidOperationException(Properties.Resources.PropertyIsNotValidForLocType);
				mValues[mType.LoopIndex.Value] = value;
				if (curVal != value) {
					xPropertyChanged("LoopNumber");
					xCalcLocationSpecificLevel();
				}
			}
		}

		[XmlIgnore]
		public int DeviceAddress {
			get {
				if (!mType.DeviceIndex.HasValue)
					return INVALID;
				return mValues[mType.DeviceIndex.Value];
			}
			set {
				int curVal = this.DeviceAddress;
				if (!mType.DeviceIndex.HasValue)
					throw new InvalidOperationException(Properties.Resources.PropertyIsNotValidForLocType);
				mValues[mType.DeviceIndex.Value] = value;
				if (curVal != value) {
					xPropertyChanged("DeviceAddress");
					xCalcLocationSpecificLevel();
				}
			}
		}

		[XmlIgnore]
		public int ZoneNumber {
			get {
				if (!mType.ZoneIndex.HasValue)
					return INVALID;
				return mValues[mType.ZoneIndex.Value];
			}
			set {
				int curVal = this.ZoneNumber;
				if (!mType.ZoneIndex.HasValue)
					throw new InvalidOperationException(Properties.Resources.PropertyIsNotValidForLocType);
				mValues[mType.ZoneIndex.Value] = value;
				if (curVal != value) {
					xPropertyChanged("ZoneNumber");
					xCalcLocationSpecificLevel();
				}
			}
		}

		[XmlIgnore]
		public int ChannelNumber {
			get {
				if (!mType.ChannelIndex.HasValue)
					return INVALID;
				return mValues[mType.ChannelIndex.Value];
			}
			set {
				int curVal = this.ChannelNumber;
				if (!mType.ChannelIndex.HasValue)
					throw new InvalidOperationException(Properties.Resources.PropertyIsNotValidForLocType);
				mValues[mType.ChannelIndex.Value] = value;
				if (curVal != value) {
					xPropertyChanged("ChannelNumber");
					xCalcLocationSpecificLevel();
				}
			}
		}

		[XmlIgnore]
		public int ZANumber {
			get {
				try {
					if (!mType.ZAIndex.HasValue)
						return INVALID;
					return mValues[mType.ZAIndex.Value];
				} catch { throw; }
			}
			set {
				int curVal = this.ZANumber;
				if (!mType.ZAIndex.HasValue)
					throw new InvalidOperationException(Properties.Resources.PropertyIsNotValidForLocType);
				mValues[mType.ZAIndex.Value] = value;
				if (curVal != value) {
					xPropertyChanged("ZANumber");
					xCalcLocationSpecificLevel();
				}
			}
		}
		[XmlIgnore]
		public int ZSNumber {
			get {
				if (!mType.ZSIndex.HasValue)
					return INVALID;
				return mValues[mType.ZSIndex.Value];
			}
			set {
				int curVal = this.ZSNumber;
				if (!mType.ZSIndex.HasValue)
					throw new InvalidOperationException(Properties.Resources.PropertyIsNotValidForLocType);
				mValues[mType.ZSIndex.Value] = value;
				if (curVal != value) {
					xPropertyChanged("ZSNumber");
					xCalcLocationSpecificLevel();
				}
			}
		}
		[XmlIgnore]
		public int LineNumber {
			get {
				if (!mType.LineIndex.HasValue)
					return INVALID;
				return mValues[mType.LineIndex.Value];
			}
			set {
				int curVal = this.LineNumber;
				if (!mType.LineIndex.HasValue)
					throw new InvalidOperationException(Properties.Resources.PropertyIsNotValidForLocType);
				mValues[mType.LineIndex.Value] = value;
				if (curVal != value) {
					xPropertyChanged("LineNumber");
					xCalcLocationSpecificLevel();
				}
			}
		}

		[XmlIgnore]
		public int? NetworkAddressNulled {
			// Uses the literal 0 as the boundary, equal to NETWORK_FIRSTVALUE: -1 reads as null,
			// while 0 stays 0.
			get { return NetworkAddress < 0 ? (int?)null : NetworkAddress; }
			set {
				// Stores both null and negative input as -1 through NetworkAddress. The plain
				// setter's checks still apply, so a type without a network index throws even when
				// null is assigned.
				if (!value.HasValue || value.Value < 0)
					NetworkAddress = -1;
				else
					NetworkAddress = value.Value;
			}
		}

		[XmlIgnore]
		public int? PanelAddressNulled {
			// Example: a PanelAddress of 0 reads as null because PANEL_FIRSTVALUE is 1, and
			// assigning 0 here stores -1 rather than 0.
			get { return PanelAddress < PANEL_FIRSTVALUE ? (int?)null : PanelAddress; }
			set {
				if (!value.HasValue || value.Value < PANEL_FIRSTVALUE)
					PanelAddress = -1;
				else
					PanelAddress = value.Value;
			}
		}

		[XmlIgnore]
		public int? BoardNulled {
			// Board counts from 0, so board 0 survives a round trip through this property, whereas
			// loop or device 0 would come back as null and be stored as -1.
			get { return (Board < BOARD_FIRSTVALUE) ? (int?)null : Board; }
			set {
				if (!value.HasValue || value.Value < BOARD_FIRSTVALUE)
					Board = -1;
				else
					Board = value.Value;
			}
		}

		[XmlIgnore]
		public int? LoopNumberNulled {
			get { return LoopNumber < LOOP_FIRSTVALUE ? (int?)null : LoopNumber; }
			set {
				if (!value.HasValue || value.Value < LOOP_FIRSTVALUE)
					LoopNumber = -1;
				else
					LoopNumber = value.Value;
			}
		}

		[XmlIgnore]
		public int? DeviceAddressNulled {
			get { return DeviceAddress < DEVICE_FIRSTVALUE ? (int?)null : DeviceAddress; }
			set {
				if (!value.HasValue || value.Value < DEVICE_FIRSTVALUE)
					DeviceAddress = -1;
				else
					DeviceAddress = value.Value;
			}
		}

		[XmlIgnore]
		public int? ZoneNumberNulled {
			get { return ZoneNumber < ZONE_FIRSTVALUE ? (int?)null : ZoneNumber; }
			set {
				if (!value.HasValue || value.Value < ZONE_FIRSTVALUE)
					ZoneNumber = -1;
				else
					ZoneNumber = value.Value;
			}
		}

		[XmlIgnore]
		public int? ChannelNumberNulled {
			get { return ChannelNumber < CHANNEL_FIRSTVALUE ? (int?)null : ChannelNumber; }
			set {
				if (!value.HasValue || value.Value < CHANNEL_FIRSTVALUE)
					ChannelNumber = -1;
				else
					ChannelNumber = value.Value;
			}
		}

		[XmlIgnore]
		public int? ZANumberNulled {
			get { return ZANumber < ZA_FIRSTVALUE ? (int?)null : ZANumber; }
			set {
				if (!value.HasValue || value.Value < ZA_FIRSTVALUE)
					ZANumber = -1;
				else
					ZANumber = value.Value;
			}
		}

		[XmlIgnore]
		public int? ZSNumberNulled {
			get { return ZSNumber < ZS_FIRSTVALUE ? (int?)null : ZSNumber; }
			set {
				if (!value.HasValue || value.Value < ZS_FIRSTVALUE)
					ZSNumber = -1;
				else
					ZSNumber = value.Value;
			}
		}

		[XmlIgnore]
		public int? LineNumberNulled {
			get { return LineNumber < LINE_FIRSTVALUE ? (int?)null : LineNumber; }
			set {
				if (!value.HasValue || value.Value < LINE_FIRSTVALUE)
					LineNumber = -1;
				else
					LineNumber = value.Value;
			}
		}

		/// <summary>
		/// Exact checks: each compares the type's LocType code with one fixed constant, so only
		/// that exact type matches. The IsOn* properties below test class membership instead.
		/// </summary>
		[XmlIgnore]
		public bool IsNoneLocation { get { return mType.LocType == 0u; } }
		[XmlIgnore]
		public bool IsANetwork { get { return mType.LocType == 11000000u; } }
		[XmlIgnore]
		public bool IsAPanel { get { return mType.LocType == 11200000u; } }
		[XmlIgnore]
		public bool IsAPanelChannel { get { return mType.LocType == 11230000u; } }
		[XmlIgnore]
		public bool IsAPanelBoard { get { return mType.LocType == 11240000u; } }
		[XmlIgnore]
		public bool IsAPanelBoardChannel { get { return mType.LocType == 11241000u; } }
		[XmlIgnore]
		public bool IsAPanelBoardLine { get { return mType.LocType == 11242000u; } }
		[XmlIgnore]
		public bool IsAPanelBoardZS { get { return mType.LocType == 11243000u; } }
		[XmlIgnore]
		public bool IsAPanelBoardLineDevice { get { return mType.LocType == 11242100u; } }



		[XmlIgnore]
		public bool IsALoop { get { return mType.LocType == 11210000u; } }
		[XmlIgnore]
		public bool IsADevice { get { return mType.LocType == 11211000u; } }
		[XmlIgnore]
		public bool IsAZone { get { return mType.LocType == 11100000u; } }
		[XmlIgnore]
		public bool IsAPanelZone { get { return mType.LocType == 11220000u; } }
		[XmlIgnore]
		public bool IsAPanelZA { get { return mType.LocType == 11250000u; } }
		[XmlIgnore]
		public bool IsAPanelZS { get { return mType.LocType == 11260000u; } }
		/// <summary>
		/// Tests with is, so each property is true for the named FlexLocationType class and for any
		/// class derived from it, unlike the exact-code IsA* checks above.
		/// </summary>
		[XmlIgnore]
		public bool IsOnANetwork { get { return mType is FlexLocationType.Network; } }
		[XmlIgnore]
		public bool IsOnAPanel { get { return mType is FlexLocationType.NetworkPanel; } }
		[XmlIgnore]
		public bool IsOnAPanelChannel { get { return mType is FlexLocationType.NetworkPanelChannel; } }
		[XmlIgnore]
		public bool IsOnAPanelBoard { get { return mType is FlexLocationType.NetworkPanelBoard; } }
		[XmlIgnore]
		public bool IsOnAPanelBoardChannel { get { return mType is FlexLocationType.NetworkPanelBoardChannel; } }
		[XmlIgnore]
		public bool IsOnAPanelBoardLine { get { return mType is FlexLocationType.NetworkPanelBoardLine; } }
		[XmlIgnore]
		public bool IsOnAPanelBoardZS { get { return mType is FlexLocationType.NetworkPanelBoardZS; } }
		[XmlIgnore]
		public bool IsOnAPanelBoardLineDevice { get { return mType is FlexLocationType.NetworkPanelBoardLineDevice; } }
		[XmlIgnore]
		public bool IsOnALoop { get { return mType is FlexLocationType.NetworkPanelLoop; } }
		[XmlIgnore]
		public bool IsOnADevice { get { return mType is FlexLocationType.NetworkPanelLoopDevice; } }
		/// <summary>
		/// Zone, ZA and ZS membership comes from the type's own IsZoned, IsZAed and IsZSed flags
		/// rather than from a class test.
		/// </summary>
		[XmlIgnore]
		public bool IsOnAZone { get { return mType.IsZoned; } }
		[XmlIgnore]
		public bool IsOnAZA { get { return mType.IsZAed; } }
		[XmlIgnore]
		public bool IsOnAZS { get { return mType.IsZSed; } }
		[XmlIgnore]
		public bool IsOnAPanelZone { get { return mType is FlexLocationType.NetworkPanelZone; } }
		[XmlIgnore]
		public bool IsOnAPanelZA { get { return mType is FlexLocationType.NetworkPanelZA; } }
		[XmlIgnore]
		public bool IsOnAPanelZS { get { return mType is FlexLocationType.NetworkPanelZS; } }

		/// <summary>
		/// Expose the ToString and ToStringLong results as readable properties.
		/// </summary>
		[XmlIgnore]
		public string AsString { get { return this.ToString(); } }

		[XmlIgnore]
		public string AsStringLong { get { return this.ToStringLong(); } }

		/// <summary>
		/// Orders items by LocationSpecificLevel, then by UniqueID, and returns only the payloads.
		/// LINQ OrderBy is stable, so ties on both keys keep their input order. Example: a level-40
		/// location sorts before a level-60 one whatever their ids. Every Item1 must be non-null.
		/// </summary>
		public static T[] sSort<T>(Tuple<FlexLocation, T>[] items)
		{
			return items.Select(r => new Tuple<int, long, FlexLocation, T>(r.Item1.LocationSpecificLevel, r.Item1.UniqueID, r.Item1, r.Item2))
						.OrderBy(r => r.Item1).ThenBy(r => r.Item2).Select(r => r.Item4).ToArray();
		}

		/// <summary>
		/// A parameterless instance is a None location. The XML serializer needs this constructor,
		/// and xNew uses it.
		/// </summary>
		public FlexLocation() : this(new FlexLocationType.None())
		{ }
		public FlexLocation(FlexLocationType type)
		{
			mType = type;
			// The array comes from the type, so its length and start values match the type's
			// indexes. The level is computed immediately, so it is valid before any setter runs.
			mValues = mType.CreateArray();
			xCalcLocationSpecificLevel();
		}

		/// <summary>
		/// Changes the type while keeping the areas the old and new types share. The old state is
		/// read back from a clone taken before the fields are replaced.
		/// </summary>
		public void Set(FlexLocationType type)
		{
			FlexLocation cpy = (FlexLocation)Clone();
			mValues = type.CreateArray();
			mType = type;
			// Carries over only areas present in both the old and the new type; all others keep
			// what CreateArray gave. Copying goes through the Nulled properties, so old values
			// below an area's first value arrive as -1.
			if (mType.NetworkIndex.HasValue) {
				if (cpy.mType.NetworkIndex.HasValue)
					NetworkAddressNulled = cpy.NetworkAddressNulled;
			}
			if (mType.PanelIndex.HasValue) {
				if (cpy.mType.PanelIndex.HasValue)
					PanelAddressNulled = cpy.PanelAddressNulled;
			}
			if (mType.LoopIndex.HasValue) {
				if (cpy.mType.LoopIndex.HasValue)
					LoopNumberNulled = cpy.LoopNumberNulled;
			}
			if (mType.BoardIndex.HasValue) {
				if (cpy.mType.BoardIndex.HasValue)
					BoardNulled = cpy.BoardNulled;
			}
			if (mType.DeviceIndex.HasValue) {
				if (cpy.mType.DeviceIndex.HasValue)
					DeviceAddressNulled = cpy.DeviceAddressNulled;
			}
			if (mType.ZoneIndex.HasValue) {
				if (cpy.mType.ZoneIndex.HasValue)
					ZoneNumberNulled = cpy.ZoneNumberNulled;
			}
			if (mType.ChannelIndex.HasValue) {
				if (cpy.mType.ChannelIndex.HasValue)
					ChannelNumberNulled = cpy.ChannelNumberNulled;
			}
			if (mType.ZAIndex.HasValue) {
				if (cpy.mType.ZAIndex.HasValue)
					ZANumberNulled = cpy.ZANumberNulled;
			}
			if (mType.ZSIndex.HasValue) {
				if (cpy.mType.ZSIndex.HasValue)
					ZSNumberNulled = cpy.ZSNumberNulled;
			}
			if (mType.LineIndex.HasValue) {
				if (cpy.mType.LineIndex.HasValue)
					LineNumberNulled = cpy.LineNumberNulled;
			}
			// Recalculated once more at the end because the type changed. The Nulled setters only
			// recalculate when a value actually differs, which may not happen at all.
			xCalcLocationSpecificLevel();
		}

		/// <summary>
		/// Discards all area values for a fresh array from the current type while keeping the type
		/// itself. No PropertyChanged events are raised here.
		/// </summary>
		public void ResetValues()
		{
			mValues = mType.CreateArray();
			xCalcLocationSpecificLevel();
		}

		/// <summary>
		/// Removes every space from the ToString result, including any spaces inside the resource
		/// texts.
		/// </summary>
		public string ToStringShort()
		{
			return ToString().Replace(" ", string.Empty);
		}

		/// <summary>
		/// Walks the type's PathMap in path order, formats each set area with its short resource
		/// text, and joins the parts with LocationSep.
		/// </summary>
		public override string ToString()
		{
			List<string> items = new List<string>();
			foreach(FlexLocationType.AREATYPE area in mType.PathMap) {
				switch (area) {
					case FlexLocationType.AREATYPE.Board:
						// The continue skips unset areas entirely. For example, a panel location
						// whose PanelAddress is -1 prints only its network part.
						if (Board < BOARD_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.BNumber, Board));
						break;
					case FlexLocationType.AREATYPE.Channel:
						if (ChannelNumber < CHANNEL_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.CNumber, ChannelNumber));
						break;
					case FlexLocationType.AREATYPE.Device:
						if (DeviceAddress < DEVICE_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.DNumber, DeviceAddress));
						break;
					case FlexLocationType.AREATYPE.Line:
						if (LineNumber < LINE_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.LNNumber, LineNumber));
						break;
					case FlexLocationType.AREATYPE.Loop:
						if (LoopNumber < LOOP_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.LNumber, LoopNumber));
						break;
					case FlexLocationType.AREATYPE.Network:
						if (NetworkAddress < NETWORK_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.NNumber, NetworkAddress));
						break;
					case FlexLocationType.AREATYPE.Panel:
						if (PanelAddress < PANEL_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.PNumber, PanelAddress));
						break;
					case FlexLocationType.AREATYPE.ZA:
						if (ZANumber < ZA_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.ZANumber, ZANumber));
						break;
					case FlexLocationType.AREATYPE.ZS:
						if (ZSNumber < ZS_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.ZSNumber, ZSNumber));
						break;
					case FlexLocationType.AREATYPE.Zone:
						if (ZoneNumber < ZONE_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.ZNumber, ZoneNumber));
						break;
					// An area without a case here is not skipped; it yields the literal text
					// UNKNOWN-AREA in its place.
					default:
						items.Add("UNKNOWN-AREA");
						break;
				}
			}
			return string.Join(Properties.Resources.LocationSep, items);
		}

		/// <summary>
		/// Performs the same walk as ToString, using the longer resource texts. Only the panel
		/// format passes through Translations.Format first. Because the method is virtual,
		/// AsStringLong and the final fallback of GenerateLocationText use any override.
		/// </summary>
		public virtual string ToStringLong()
		{
			List<string> items = new List<string>();
			foreach (FlexLocationType.AREATYPE area in mType.PathMap) {
				switch (area) {
					case FlexLocationType.AREATYPE.Board:
						if (Board < BOARD_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.BoardNumber, Board));
						break;
					case FlexLocationType.AREATYPE.Channel:
						if (ChannelNumber < CHANNEL_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.ChannelNo, ChannelNumber));
						break;
					case FlexLocationType.AREATYPE.Device:
						if (DeviceAddress < DEVICE_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.DeviceNumber, DeviceAddress));
						break;
					case FlexLocationType.AREATYPE.Line:
						if (LineNumber < LINE_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.LineNumber, LineNumber));
						break;
					case FlexLocationType.AREATYPE.Loop:
						if (LoopNumber < LOOP_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.LoopNo, LoopNumber));
						break;
					case FlexLocationType.AREATYPE.Network:
						if (NetworkAddress < NETWORK_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.NetworkNumber, NetworkAddress));
						break;
					case FlexLocationType.AREATYPE.Panel:
						if (PanelAddress < PANEL_FIRSTVALUE)
							continue;
						items.Add(string.Format(Utils.Translations.Format(Properties.Resources.PanelNumber), PanelAddress));
						break;
					case FlexLocationType.AREATYPE.ZA:
						if (ZANumber < ZA_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.ZANumber, ZANumber));
						break;
					case FlexLocationType.AREATYPE.ZS:
						if (ZSNumber < ZS_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.ZSNumber, ZSNumber));
						break;
					case FlexLocationType.AREATYPE.Zone:
						if (ZoneNumber < ZONE_FIRSTVALUE)
							continue;
						items.Add(string.Format(Properties.Resources.ZoneNo, ZoneNumber));
						break;
					default:
						items.Add("UNKNOWN-AREA");
						break;
				}
			}
			return string.Join(Properties.Resources.LocationSep, items);
		}

		/// <summary>
		/// Exact matches: each method requires the exact type code plus equal values for the listed
		/// areas only. The IFlexLocation overloads read those areas from rhs whatever rhs's own
		/// type is. For example, for a panel at network 0, panel 3, IsPanel(rhs) is true when rhs
		/// is a device at network 0, panel 3, because loop and device are never compared. rhs must
		/// not be null.
		/// </summary>
		public bool IsNetwork(int network) { return IsANetwork && this.NetworkAddress == network; }
		public bool IsNetwork(IFlexLocation rhs) { return IsNetwork(rhs.NetworkAddress); }
		public bool IsPanel(int network, int panel) { return IsAPanel && this.NetworkAddress == network && this.PanelAddress == panel; }
		public bool IsPanel(IFlexLocation rhs) { return IsPanel(rhs.NetworkAddress, rhs.PanelAddress); }
		public bool IsPanelChannel(int network, int panel, int channel) { return IsAPanelChannel && NetworkAddress == network && PanelAddress == panel && ChannelNumber == channel; }
		public bool IsPanelChannel(IFlexLocation rhs) { return IsPanelChannel(rhs.NetworkAddress, rhs.PanelAddress, rhs.ChannelNumber); }
		public bool IsPanelBoard(int network, int panel, int board) { return IsAPanelBoard && NetworkAddress == network && PanelAddress == panel && Board == board; }
		public bool IsPanelBoard(IFlexLocation rhs) { return IsPanelBoard(rhs.NetworkAddress, rhs.PanelAddress, rhs.Board); }
		public bool IsPanelBoardChannel(int network, int panel, int board, int channel) { return IsAPanelBoardChannel && NetworkAddress == network && PanelAddress == panel && Board == board && ChannelNumber == channel; }
		public bool IsPanelBoardChannel(IFlexLocation rhs) { return IsPanelBoardChannel(rhs.NetworkAddress, rhs.PanelAddress, rhs.Board, rhs.ChannelNumber); }
		public bool IsPanelBoardLineDevice(int network, int panel, int board, int line, int device) { return IsAPanelBoardLineDevice && NetworkAddress == network && PanelAddress == panel && Board == board && LineNumber == line && DeviceAddress == device; }
		public bool IsPanelBoardLineDevice(IFlexLocation rhs) { return IsPanelBoardLineDevice(rhs.NetworkAddress, rhs.PanelAddress, rhs.Board, rhs.LineNumber, rhs.DeviceAddress); }

		public bool IsPanelBoardLine(int network, int panel, int board, int line) { return IsAPanelBoardLine && NetworkAddress == network && PanelAddress == panel && Board == board && LineNumber == line; }
		public bool IsPanelBoardLine(IFlexLocation rhs) { return IsPanelBoardLine(rhs.NetworkAddress, rhs.PanelAddress, rhs.Board, rhs.LineNumber); }
		public bool IsPanelBoardZS(int network, int panel, int board, int zs) { return IsAPanelBoardZS && NetworkAddress == network && PanelAddress == panel && Board == board && ZSNumber == zs; }
		public bool IsPanelBoardZS(IFlexLocation rhs) { return IsPanelBoardZS(rhs.NetworkAddress, rhs.PanelAddress, rhs.Board, rhs.ZSNumber); }
		public bool IsLoop(int network, int panel, int loop) { return IsALoop && NetworkAddress == network && PanelAddress == panel && LoopNumber == loop; }
		public bool IsLoop(IFlexLocation rhs) { return IsLoop(rhs.NetworkAddress, rhs.PanelAddress, rhs.LoopNumber); }
		public bool IsDevice(int network, int panel, int loop, int address) { return IsADevice && NetworkAddress == network && PanelAddress == panel && LoopNumber == loop && DeviceAddress == address; }
		public bool IsDevice(IFlexLocation rhs) { return IsDevice(rhs.NetworkAddress, rhs.PanelAddress, rhs.LoopNumber, rhs.DeviceAddress); }
		public bool IsZone(int network, int zoneNo) { return IsAZone && NetworkAddress == network && ZoneNumber == zoneNo; }
		public bool IsZone(IFlexLocation rhs) { return IsZone(rhs.NetworkAddress, rhs.ZoneNumber); }
		public bool IsPanelZone(int network, int panel, int zoneNo) { return IsAPanelZone && NetworkAddress == network && PanelAddress == panel && ZoneNumber == zoneNo; }
		public bool IsPanelZone(IFlexLocation rhs) { return IsPanelZone(rhs.NetworkAddress, rhs.PanelAddress, rhs.ZoneNumber); }
		public bool IsPanelZA(int network, int panel, int zaNo) { return IsAPanelZA && NetworkAddress == network && PanelAddress == panel && ZANumber == zaNo; }
		public bool IsPanelZA(IFlexLocation rhs) { return IsPanelZA(rhs.NetworkAddress, rhs.PanelAddress, rhs.ZANumber); }
		public bool IsPanelZS(int network, int panel, int zsNo) { return IsAPanelZS && NetworkAddress == network && PanelAddress == panel && ZSNumber == zsNo; }
		public bool IsPanelZS(IFlexLocation rhs) { return IsPanelZS(rhs.NetworkAddress, rhs.PanelAddress, rhs.ZSNumber); }

		/// <summary>
		/// Same comparisons as the methods above, but gated by the class-based IsOn* tests, so
		/// derived location types also match.
		/// </summary>
		public bool IsOnNetwork(int network) { return IsOnANetwork && this.NetworkAddress == network; }
		public bool IsOnNetwork(IFlexLocation rhs) { return IsOnNetwork(rhs.NetworkAddress); }
		public bool IsOnPanel(int network, int panel) { return IsOnAPanel && this.NetworkAddress == network && this.PanelAddress == panel; }
		public bool IsOnPanel(IFlexLocation rhs) { return IsOnPanel(rhs.NetworkAddress, rhs.PanelAddress); }
		public bool IsOnPanelChannel(int network, int panel, int channel) { return IsOnAPanelChannel && NetworkAddress == network && PanelAddress == panel && ChannelNumber == channel; }
		public bool IsOnPanelChannel(IFlexLocation rhs) { return IsOnPanelChannel(rhs.NetworkAddress, rhs.PanelAddress, rhs.ChannelNumber); }
		public bool IsOnPanelBoard(int network, int panel, int board) { return IsOnAPanelBoard && NetworkAddress == network && PanelAddress == panel && Board == board; }
		public bool IsOnPanelBoard(IFlexLocation rhs) { return IsOnPanelBoard(rhs.NetworkAddress, rhs.PanelAddress, rhs.Board); }
		public bool IsOnPanelBoardChannel(int network, int panel, int board, int channel) { return IsOnAPanelBoardChannel && NetworkAddress == network && PanelAddress == panel && Board == board && ChannelNumber == channel; }
		public bool IsOnPanelBoardChannel(IFlexLocation rhs) { return IsOnPanelBoardChannel(rhs.NetworkAddress, rhs.PanelAddress, rhs.Board, rhs.ChannelNumber); }
		public bool IsOnPanelBoardLine(int network, int panel, int board, int line) { return IsOnAPanelBoardLine && NetworkAddress == network && PanelAddress == panel && Board == board && LineNumber == line; }
		public bool IsOnPanelBoardLine(IFlexLocation rhs) { return IsOnPanelBoardLine(rhs.NetworkAddress, rhs.PanelAddress, rhs.Board, rhs.LineNumber); }
		public bool IsOnPanelBoardZS(int network, int panel, int board, int zs) { return IsOnAPanelBoardZS && NetworkAddress == network && PanelAddress == panel && Board == board && ZSNumber == zs; }
		public bool IsOnPanelBoardZS(IFlexLocation rhs) { return IsOnPanelBoardZS(rhs.NetworkAddress, rhs.PanelAddress, rhs.Board, rhs.ZSNumber); }
		public bool IsOnPanelBoardLineDevice(int network, int panel, int board, int line, int device) { return IsOnAPanelBoardLineDevice && NetworkAddress == network && PanelAddress == panel && Board == board && LineNumber == line && DeviceAddress == device; }
		public bool IsOnPanelBoardLineDevice(IFlexLocation rhs) { return IsOnPanelBoardLineDevice(rhs.NetworkAddress, rhs.PanelAddress, rhs.Board, rhs.LineNumber, rhs.DeviceAddress); }

		public bool IsOnPanelZone(int network, int panel, int zone) { return IsOnAPanelZone && NetworkAddress == network && PanelAddress == panel && ZoneNumber == zone; }
		public bool IsOnPanelZone(IFlexLocation rhs) { return IsOnPanelZone(rhs.NetworkAddress, rhs.PanelAddress, rhs.ZoneNumber); }
		public bool IsOnPanelZA(int network, int panel, int za) { return IsOnAPanelZA && NetworkAddress == network && PanelAddress == panel && ZANumber == za; }
		public bool IsOnPanelZA(IFlexLocation rhs) { return IsOnPanelZA(rhs.NetworkAddress, rhs.PanelAddress, rhs.ZANumber); }
		public bool IsOnPanelZS(int network, int panel, int zs) { return IsOnAPanelZS && NetworkAddress == network && PanelAddress == panel && ZSNumber == zs; }
		public bool IsOnPanelZS(IFlexLocation rhs) { return IsOnPanelZS(rhs.NetworkAddress, rhs.PanelAddress, rhs.ZSNumber); }
		/// <summary>
		/// These three compare only the network and the zone-like number, gated by the type's
		/// IsZoned, IsZAed and IsZSed flags, so no panel value is involved.
		/// </summary>
		public bool IsOnZone(int network, int zoneNo) { return IsOnAZone && NetworkAddress == network && ZoneNumber == zoneNo; }
		public bool IsOnZone(IFlexLocation rhs) { return IsOnZone(rhs.NetworkAddress, rhs.ZoneNumber); }
		public bool IsOnZA(int network, int zaNo) { return IsOnAZA && NetworkAddress == network && ZANumber == zaNo; }
		public bool IsOnZA(IFlexLocation rhs) { return IsOnZA(rhs.NetworkAddress, rhs.ZANumber); }
		public bool IsOnZS(int network, int zsNo) { return IsOnAZS && NetworkAddress == network && ZSNumber == zsNo; }
		public bool IsOnZS(IFlexLocation rhs) { return IsOnZS(rhs.NetworkAddress, rhs.ZSNumber); }
		public bool IsOnLoop(int network, int panel, int loop) { return IsOnALoop && NetworkAddress == network && PanelAddress == panel && LoopNumber == loop; }
		public bool IsOnLoop(IFlexLocation rhs) { return IsOnLoop(rhs.NetworkAddress, rhs.PanelAddress, rhs.LoopNumber); }
		public bool IsOnDevice(int network, int panel, int loop, int device) { return IsOnADevice && NetworkAddress == network && PanelAddress == panel && LoopNumber == loop && DeviceAddress == device; }
		public bool IsOnDevice(IFlexLocation rhs) { return IsOnDevice(rhs.NetworkAddress, rhs.PanelAddress, rhs.LoopNumber, rhs.DeviceAddress); }

		/// <summary>
		/// True when rhs's path is a prefix of this path, with the same area at each position and
		/// equal values there. Example: a path Network, Panel, Loop, Device holding 0, 3, 2, 17 is
		/// within a Network, Panel location holding 0, 3. A location is also within itself.
		/// </summary>
		public bool IsWithin(FlexLocation rhs)
		{
			FlexLocationType.AREATYPE[] myMap = this.mType.PathMap;
			FlexLocationType.AREATYPE[] rhsMap = rhs.mType.PathMap;

			// An empty path on either side never counts as containment, and an rhs path longer
			// than this one can't be a prefix.
			if (rhsMap.Length == 0 || myMap.Length == 0 || rhsMap.Length > myMap.Length)
				return false;

			for (int i=0; i<rhsMap.Length; i++) {
				if (myMap[i] != rhsMap[i])
					return false;
				// Each side's value comes from its own type's GetAreaValue for that area.
				// object.Equals compares them by value rather than by reference.
				if (!object.Equals(mType.GetAreaValue(myMap[i], mValues), rhs.mType.GetAreaValue(rhsMap[i], rhs.mValues)))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Builds display text by looking up panel, device, zone and network names in status, then
		/// adds a network prefix. includeFinalText controls whether the location's own item text is
		/// shown for panel, device and zone locations.
		/// </summary>
		public string GenerateLocationText(NetworkStatus status, bool includeFinalText)
		{
			// Without a status no names can be looked up, so the short form from ToString is
			// returned.
			if (status == null)
				return ToString();
			string name = null;
			// Each later block is guarded by name == null, so the first matching type wins. Only
			// the panel, device and zone blocks consult includeFinalText. The channel, board,
			// line, ZS, loop and ZA blocks include panel text whenever it exists.
			if (IsAPanel) {
				NetworkItem.Panel panelItem = status.FindPanelItem(NetworkAddress, PanelAddress);
				if (includeFinalText) {
					if (!string.IsNullOrEmpty(panelItem?.Text))
						name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelPath), PanelAddress, panelItem.Text);
				}
				if (name == null)
					name = string.Format(Utils.Translations.Format(Properties.Resources.PanelPathNoText), PanelAddress);
			}
			if(name == null && IsAPanelChannel) {
				NetworkItem.Panel panelItem = status.FindPanelItem(NetworkAddress, PanelAddress);
				if (!string.IsNullOrEmpty(panelItem?.Text))
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelChannelPath), PanelAddress, panelItem.Text, ChannelNumber);
				else
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelChannelPathNoText), PanelAddress, ChannelNumber);
			}
			if (name == null && IsAPanelBoard) {
				NetworkItem.Panel panelItem = status.FindPanelItem(NetworkAddress, PanelAddress);
				if (!string.IsNullOrEmpty(panelItem?.Text))
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelIOBoardPath), PanelAddress, panelItem.Text, Board);
				else
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelIOBoardPathNoText), PanelAddress, Board);
			}
			if (name == null && IsAPanelBoardChannel) {
				NetworkItem.Panel panelItem = status.FindPanelItem(NetworkAddress, PanelAddress);
				if (!string.IsNullOrEmpty(panelItem?.Text))
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelIOBoardChannelPath), PanelAddress, panelItem.Text, Board, ChannelNumber);
				else
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelIOBoardChannelPathNoText), PanelAddress, Board, ChannelNumber);
			}

			if (name == null && IsAPanelBoardLineDevice) {
				NetworkItem.Panel panelItem = status.FindPanelItem(NetworkAddress, PanelAddress);
				if (!string.IsNullOrEmpty(panelItem?.Text))
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelIOBoardLineDevicePath), PanelAddress, panelItem.Text, Board, LineNumber, DeviceAddress);
				else
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelIOBoardLineDevicePathNoText), PanelAddress, Board, LineNumber, DeviceAddress);
			}

			if (name == null && IsAPanelBoardLine) {
				NetworkItem.Panel panelItem = status.FindPanelItem(NetworkAddress, PanelAddress);
				if (!string.IsNullOrEmpty(panelItem?.Text))
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelIOBoardLinePath), PanelAddress, panelItem.Text, Board, LineNumber);
				else
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelIOBoardLinePathNoText), PanelAddress, Board, LineNumber);
			}

			if (name == null && IsAPanelBoardZS) {
				NetworkItem.Panel panelItem = status.FindPanelItem(NetworkAddress, PanelAddress);
				if (!string.IsNullOrEmpty(panelItem?.Text))
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelIOBoardZSPath), PanelAddress, panelItem.Text, Board, ZSNumber);
				else
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelIOBoardZSPathNoText), PanelAddress, Board, ZSNumber);
			}

			if (name == null && IsALoop) {
				NetworkItem.Panel panelItem = status.FindPanelItem(NetworkAddress, PanelAddress);
				if (!string.IsNullOrEmpty(panelItem?.Text))
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.LoopPath), PanelAddress, panelItem.Text, LoopNumber);
				else
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.LoopPathNoText), PanelAddress, LoopNumber);
			}
			// Builds the panel part first, with panel text whenever it exists; only the device's
			// own text depends on includeFinalText.
			if (name == null && IsADevice) {
				NetworkItem.Panel panelItem = status.FindPanelItem(NetworkAddress, PanelAddress);
				string panelName = !string.IsNullOrEmpty(panelItem?.Text) ?
					string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelPath), PanelAddress, panelItem.Text) :
					string.Format(Utils.Translations.Format(Properties.Resources.PanelPathNoText), PanelAddress);
				NetworkItem.Device deviceItem = status.FindDeviceItem(NetworkAddress, PanelAddress, LoopNumber, DeviceAddress);
				if (includeFinalText) {
					if (!string.IsNullOrEmpty(deviceItem?.Text))
						name = string.Format(Properties.Resources.PanelSepDevicePath, panelName, LoopNumber, DeviceAddress, deviceItem.Text);
				}
				if (name == null)
					name = string.Format(Properties.Resources.PanelSepDevicePathNoText, panelName, LoopNumber, DeviceAddress);
			}

			if (name == null && IsAZone) {
				NetworkItem.Zone zoneItem = status.FindZoneItem(NetworkAddress, ZoneNumber);
				if (includeFinalText) {
					if (!string.IsNullOrEmpty(zoneItem?.Text))
						name = string.Format(Properties.Resources.ZonePath, ZoneNumber, zoneItem.Text);
				}
				if (name == null)
					name = string.Format(Properties.Resources.ZoneNo, ZoneNumber);
			}
			// Like the device case: the panel part always uses available text, and the zone's own
			// text is added only when includeFinalText is set. The zone is looked up by network
			// and zone number, not by panel.
			if (name == null && IsAPanelZone) {
				NetworkItem.Panel panelItem = status.FindPanelItem(NetworkAddress, PanelAddress);
				string panelName = !string.IsNullOrEmpty(panelItem?.Text) ?
					string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelPath), PanelAddress, panelItem.Text) :
					string.Format(Utils.Translations.Format(Properties.Resources.PanelPathNoText), PanelAddress);
				NetworkItem.Zone zoneItem = status.FindZoneItem(NetworkAddress, ZoneNumber);
				if (includeFinalText) {
					if (!string.IsNullOrEmpty(zoneItem?.Text))
						name = string.Format(Properties.Resources.PanelSepZonePath, panelName, ZoneNumber, zoneItem.Text);
				}
				if (name == null)
					name = string.Format(Properties.Resources.PanelSepZonePathNoText, panelName, ZoneNumber);
			}
			if (name == null && IsAPanelZA) {
				NetworkItem.Panel panelItem = status.FindPanelItem(NetworkAddress, PanelAddress);
				if (!string.IsNullOrEmpty(panelItem?.Text))
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelZAPath), PanelAddress, panelItem.Text, ZANumber);
				else
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelZAPathNoText), PanelAddress, ZANumber);
			}
			if (name == null && IsAPanelZS) {
				NetworkItem.Panel panelItem = status.FindPanelItem(NetworkAddress, PanelAddress);
				if (!string.IsNullOrEmpty(panelItem?.Text))
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelZSPath), PanelAddress, panelItem.Text, ZSNumber);
				else
					name = string.Format(Lorletor.Utils.Translations.Format(Properties.Resources.PanelZSPathNoText), PanelAddress, ZSNumber);
			}

			// NetworkAddressNulled is null for a negative network, and also for types without a
			// network index because that getter returns INVALID. In that case an unnamed location
			// becomes None, and a named one is prefixed with the network format filled with the
			// Unknown text.
			if (!NetworkAddressNulled.HasValue)
				name = name == null ? Properties.Resources.None : string.Format(Properties.Resources.TextSlashText, string.Format(Properties.Resources.NetworkNumber, Properties.Resources.Unknown), name);
			else if (status.Networks.Count > 0) {
				NetworkItem.Network networkItem = status.FindNetworkItem(NetworkAddress);
				if (name == null) {
					if (includeFinalText) {
						if (!string.IsNullOrEmpty(networkItem?.Text))
							name = string.Format(Properties.Resources.NetworkLocationNetworkOnly, NetworkAddress, networkItem.Text);
					}
					if (name == null)
						name = string.Format(Properties.Resources.NetworkNumber, NetworkAddress);
				} else {
					string networkName;
					// A single network that has text is named by that text alone. With several
					// networks, or when there is no text, the numbered format is used and is
					// passed networkItem?.Text, which may be null.
					if (status.Networks.Count > 1 || string.IsNullOrEmpty(networkItem?.Text))
						networkName = string.Format(Properties.Resources.NetworkLocationNetworkOnly, NetworkAddress, networkItem?.Text);
					else
						networkName = networkItem.Text;
					name = string.Format(Properties.Resources.TextSlashText, networkName, name);
				}
			}
			// name is still null only when the network is known, status lists no networks and no
			// type block matched; then the long form is returned.
			return name ?? this.ToStringLong();
		}

		/// <summary>
		/// Returns null when the type has no index for the area or the index falls outside the
		/// array. Values are returned as stored, so an unset area gives -1, not null.
		/// </summary>
		public int? GetLocationData(FlexLocationType.AREATYPE area)
		{
			int? index = mType.GetAreaIndex(area);
			if (!index.HasValue || index.Value >= this.mValues.Length)
				return null;
			return this.mValues[index.Value];
		}

		/// <summary>
		/// Writes straight into the array. Unlike the area properties, it raises no PropertyChanged
		/// and doesn't recalculate the level. An area the type lacks throws a plain Exception.
		/// </summary>
		public void SetLocationData(FlexLocationType.AREATYPE area, int value)
		{
			int? index = mType.GetAreaIndex(area);
			if (!index.HasValue || index.Value >= this.mValues.Length)
				throw new Exception(Properties.Resources.LocationAreaNotFound);
			this.mValues[index.Value] = value;
		}

		/// <summary>
		/// Clones this location, then sets every area the type lists in PathExtras to -1 through
		/// SetLocationData, which throws if the type lacks one of them.
		/// </summary>
		public FlexLocation GenerateWithoutExtras()
		{
			FlexLocation r = (FlexLocation)this.Clone();
			foreach (FlexLocationType.AREATYPE ext in r.LocType.PathExtras)
				r.SetLocationData(ext, -1);
			return r;
		}

		/// <summary>
		/// Returns null when the type names no parent type; otherwise it creates the parent type by
		/// reflection and builds a fresh location of that type.
		/// </summary>
		public FlexLocation GenerateImmediateParent()
		{
			if (LocType?.ParentType == null)
				return null;
			FlexLocation r = new FlexLocation((FlexLocationType)Utils.Reflection.Create(LocType.ParentType));
			// Copies every path area except the last, in order; the parent type must have each of
			// them or SetLocationData throws. An area this location can't read is written as 0.
			// Example: a path Network, Panel, Loop holding 0, 3, 2 gives a parent whose Network
			// and Panel hold 0 and 3.
			for (int i = 0; i < LocType.PathMap.Length - 1; i++)
				r.SetLocationData(LocType.PathMap[i], GetLocationData(LocType.PathMap[i]) ?? 0);
			return r;
		}

		/// <summary>
		/// Copies every area through its Nulled form, so areas the type lacks, or holds below their
		/// first value, arrive as null.
		/// </summary>
		public FlexLocationMatch GenerateFlexLocationMatch()
		{
			return new FlexLocationMatch { NetworkAddressNulled = this.NetworkAddressNulled, PanelAddressNulled = this.PanelAddressNulled, 
				BoardNulled = this.BoardNulled, LoopNumberNulled = this.LoopNumberNulled, DeviceAddressNulled = this.DeviceAddressNulled,
				ZoneNumberNulled = this.ZoneNumberNulled, ChannelNumberNulled = this.ChannelNumberNulled, ZANumberNulled = this.ZANumberNulled,
				ZSNumberNulled = this.ZSNumberNulled, LineNumberNulled = this.LineNumberNulled };
		}

		/// <summary>
		/// Compares only the UniqueID values built by each type's CreateUniqueID. A null rhs gives
		/// a null long?, so the comparison is false.
		/// </summary>
		public bool EqualsIgnoreExtras(FlexLocation rhs)
		{
			return (this.UniqueID == rhs?.UniqueID);
		}

		/// <summary>
		/// Ranks by exact type: device 60, loop 50, then the board-line-device, board-line,
		/// board-channel, board, channel, panel, panel-zone, ZA, ZS and zone codes from 49 down to
		/// 20. Every other code, including None, network and panel-board-ZS, falls to 10. sSort
		/// orders by this rank, so a device (60) sorts after its panel (40).
		/// </summary>
		protected void xCalcLocationSpecificLevel()
		{
			if (IsADevice)
				LocationSpecificLevel = 60;
			else if (IsALoop)
				LocationSpecificLevel = 50;
			else if (IsAPanelBoardLineDevice)
				LocationSpecificLevel = 49;
			else if (IsAPanelBoardLine)
				LocationSpecificLevel = 48;
			else if (IsAPanelBoardChannel)
				LocationSpecificLevel = 46;
			else if (IsAPanelBoard)
				LocationSpecificLevel = 44;
			else if (IsAPanelChannel)
				LocationSpecificLevel = 42;
			else if (IsAPanel)
				LocationSpecificLevel = 40;
			else if (IsAPanelZone)
				LocationSpecificLevel = 30;
			else if (IsAPanelZA)
				LocationSpecificLevel = 25;
			else if (IsAPanelZS)
				LocationSpecificLevel = 23;
			else if (IsAZone)
				LocationSpecificLevel = 20;
			else
				LocationSpecificLevel = 10;
		}

		/// <summary>
		/// Override that gives the Settings base a new instance of this class; the instance starts
		/// as a None location.
		/// </summary>
		protected override Utils.XML.ISettings xNew()
		{
			return new FlexLocation();
		}

		protected override void xCopyFrom(Settings obj)
		{
			// Copies the base fields first. A source that isn't a FlexLocation then throws
			// InvalidCastException.
			base.xCopyFrom(obj);
			FlexLocation rhs = (obj as FlexLocation);
			if (rhs == null) throw new InvalidCastException();
			
			// Copies the values into a new array, so the two objects don't share it. The type
			// object is shared by reference, and the level is taken over as stored rather than
			// recalculated.
			mValues = rhs.mValues.ToList().ToArray();
			mType = rhs.mType;
			LocationSpecificLevel = rhs.LocationSpecificLevel;
		}

		protected override bool xEquals(Settings obj)
		{
			// Runs the base comparison first. A non-FlexLocation source, or differing value arrays
			// under AllEquals, returns through xRetNotEqual; mType itself isn't compared here.
			if (!base.xEquals(obj))
				return false;
			FlexLocation rhs = (obj as FlexLocation);
			if (rhs == null)
				return xRetNotEqual();
			return (mValues.AllEquals(rhs.mValues)) || xRetNotEqual();
		}

		protected override int xHashCode()
		{
			// XORs the base hash with the hash of UniqueID, which is built from the type and its
			// values.
			return base.xHashCode() ^ this.UniqueID.GetHashCode();
		}
	}
}
