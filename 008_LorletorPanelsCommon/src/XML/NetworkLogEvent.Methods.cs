/*
 * Builds log events, tests them against a NetworkLogSearch, looks up their values by name, and
 * supplies the copy, equality, hash and child-enumeration overrides the Settings base class calls.
 * DoesMatch treats each search field as a filter that applies only when set, and rejects on the
 * first failure. Critical events and reset events can bypass most filters, but they still have to
 * match any network address or network ID given. xsTryGetValue keeps one static table of named
 * getters for all instances, and the string indexer tries that table before ExtendedData. The
 * unique ID is the event ID plus a per-instance base set through SetUniqueEventIDBase, and that
 * base takes part in copying, equality and hashing.
 */
using System;
using Lorletor.Utils.XML;
using System.Xml.Serialization;
using System.Collections.Generic;
using Lorletor.Utils;
using System.Linq;
using System.Threading;

namespace Lorletor.Panels.Common.XML
{
    public partial class NetworkLogEvent : Settings
    {
        /// <summary>
        /// Chains to the main constructor with DateTime.MinValue and a fresh FlexLocation, so a
        /// parameterless instance never starts with a null Location.
        /// </summary>
        public NetworkLogEvent()
            : this(DateTime.MinValue, new FlexLocation()) {}
        /// <summary>
        /// Text and the other names start as empty strings, while AckedBy starts as null, which
        /// DoesMatch reads as not acknowledged. All three lists start empty, so DoesMatch, xEquals
        /// and the hash can use them without null checks.
        /// </summary>
        public NetworkLogEvent(DateTime time, FlexLocation location)
        {
            Time = time;
            Location = location;

            EventType = NetworkLog.EVENTTYPE.Normal;
            Importance = NetworkLog.IMPORTANCE.Important;

            Text = string.Empty;
            TypeName = string.Empty;
            EventName = string.Empty;
            EventTypeID = 0;

            AckedBy = null;

            //V3
            ExtendedData = new SettingsList<NetworkLog.ExtraData>();

            //V6.
            Aspects = new SettingsStructList<ASPECT>();

            //V7
            LocationStates = new SettingsList<NetworkLog.LocationState>();
        }

        /// <summary>
        /// Searches to see if this message passes all the constraints, ie is should be returned within search.
        /// </summary>
        /// <param name="search">Search parameters against which correspondance is checked.</param>
        /// <returns>True if this matches the parameters.  False if this does not match at least 1 of the parameters.</returns>
        public bool DoesMatch(NetworkLogSearch search)
        {
            // take account of level of messages being allowed.
            if (search.AlwaysMatchNetworkCritcalImportance && Importance == NetworkLog.IMPORTANCE.Critical)
            {
                // On this bypass path, time, text, acknowledgement and the other location filters
                // are ignored. Example: a critical event at network address 3, searched with
                // NetworkAddress 5, is rejected, but with no address set it passes.
                if (search.NetworkAddress != null
                    && Location.NetworkAddress != search.NetworkAddress.Value)
                    return false;
                if (search.NetworkID != null
                    && NetworkID != search.NetworkID.Value)
                    return false;
                return true;
            }
            // The test uses a bitwise AND greater than zero, so an event qualifies when Reset is
            // one of several flags it carries.
            if (search.AlwaysMatchNetworkGlobalResets
                && (EventType & NetworkLog.EVENTTYPE.Reset) > 0)
            {
                if (search.NetworkAddress != null
                    && Location.NetworkAddress != search.NetworkAddress.Value)
                    return false;
                if (search.NetworkID != null
                    && NetworkID != search.NetworkID.Value)
                    return false;
                return true;
            }

            // Check main properties.

            if (!string.IsNullOrEmpty(search.AckedBy))
            {
                // When an AckedBy filter is set, an event with a null or empty AckedBy fails.
                // Otherwise the event's value must contain the search text according to ContainsI.
                if (string.IsNullOrEmpty(AckedBy) || AckedBy.ContainsI(search.AckedBy) == false)
                    return false;
            }


            // Both time bounds are inclusive: an event whose Time equals StartTime or EndTime
            // passes.
            if (search.EndTime != null && Time > search.EndTime.Value)
                return false;

            if (search.StartTime != null && Time < search.StartTime.Value)
                return false;

            // The comparison uses the computed unique ID (base plus EventID), so two events with
            // the same EventID but different bases do not match the same value.
            if (search.UniqueEventID != null && UniqueEventID != search.UniqueEventID.Value)
                return false;

            if (!string.IsNullOrEmpty(search.EventName))
            {
                if (string.IsNullOrEmpty(EventName) || EventName.ContainsI(search.EventName) == false)
                    return false;
            }

            // The event passes when it shares at least one flag with the search type. Example: an
            // event with AlarmStart|Reset, searched with Reset, passes. A search type of None
            // rejects every event.
            if (search.EventType != null && (EventType & search.EventType & search.EventType.GetValueOrDefault()) == NetworkLog.EVENTTYPE.None)
                return false;

            // Extended Data.
            if (search.ExtendedDataContains != null)
            {
                // Entries with empty Data are skipped, so they add no constraint. For each other
                // entry, the first extended item with the same Name must exist and its Data must
                // contain the search Data.
                foreach (var edc in search.ExtendedDataContains.Where(r => !string.IsNullOrEmpty(r.Data)))
                {
                    var ed = ExtendedData.FirstOrDefault(r => r.Name == edc.Name);
                    if (ed == null || string.IsNullOrEmpty(ed.Data) || ed.Data.ContainsI(edc.Data) == false)
                        return false;
                }
            }
            if (search.ExtendedDataExact != null)
            {
                foreach (var edc in search.ExtendedDataExact.Where(r => !string.IsNullOrEmpty(r.Data)))
                {
                    var ed = ExtendedData.FirstOrDefault(r => r.Name == edc.Name);
                    // Unlike the Contains check above, this uses string.Equals, which is an
                    // ordinal, case-sensitive comparison of the whole value.
                    if (ed == null || string.IsNullOrEmpty(ed.Data) || ed.Data.Equals(edc.Data) == false)
                        return false;
                }
            }

            if (search.Importance != null && Importance != search.Importance.Value)
                return false;

            // IsAcked true rejects events whose AckedBy is null or empty, and IsAcked false
            // rejects acknowledged ones. Example: IsAcked true with AckedBy "" gives IsNullOrEmpty
            // true, which equals true, so the event is rejected.
            if (search.IsAcked != null && string.IsNullOrEmpty(AckedBy) == search.IsAcked.GetValueOrDefault())
                return false;

            // This is the same NetworkID check the bypass paths make, repeated here for events
            // that did not take a bypass.
            if (search.NetworkID != null && NetworkID != search.NetworkID.Value)
                return false;

            if (!string.IsNullOrEmpty(search.Text))
            {
                if (string.IsNullOrEmpty(Text) || Text.ContainsI(search.Text) == false)
                    return false;
            }



            if (!string.IsNullOrEmpty(search.TypeName))
            {
                if (string.IsNullOrEmpty(TypeName) || TypeName.ContainsI(search.TypeName) == false)
                    return false;
            }


            //// Location checks

            if (search.NetworkAddress != null
                && Location.NetworkAddress != search.NetworkAddress.Value)
                return false;

            // Each location filter is an exact equality test, and a null search field adds no
            // constraint.
            if (search.PanelAddress != null
                && Location.PanelAddress != search.PanelAddress.Value)
                return false;

            if (search.LoopNumber != null
                && Location.LoopNumber != search.LoopNumber.Value)
                return false;

            if (search.DeviceAddress != null
                && Location.DeviceAddress != search.DeviceAddress.Value)
                return false;

            if (search.ZoneNumber != null
                && Location.ZoneNumber != search.ZoneNumber.Value)
                return false;

            if (search.ZANumber != null
                && Location.ZANumber != search.ZANumber.Value)
                return false;

            if (search.ZSNumber != null
                && Location.ZSNumber != search.ZSNumber.Value)
                return false;

            if (search.LineNumber != null
                && Location.LineNumber != search.LineNumber.Value)
                return false;

            if (search.ChannelNumber != null
                && Location.ChannelNumber != search.ChannelNumber.Value)
                return false;

            if (search.Board != null
                 && Location.Board != search.Board.Value)
                return false;


            // A search with no fields set reaches this line for every event, so it matches
            // everything.
            return true;
        }

        /// <summary>
        /// Only UniqueEventID is notified, because EventID itself is unchanged. The early return
        /// avoids notifying when the base is already equal.
        /// </summary>
        public void SetUniqueEventIDBase(long baseValue)
        {
            if (mEventIDBase == baseValue) return;
            mEventIDBase = baseValue;
            xPropertyChanged("UniqueEventID");
        }

        // Private/internal methods.

        protected static object xsTryGetValue(string colName, NetworkLogEvent entry)
        {
            Func<NetworkLogEvent, object> func;
            // The table is built on first use without a lock, so concurrent first calls may each
            // build an identical table. Interlocked.Exchange publishes one of them, and lookups
            // return the same getters either way.
            if (msParenthsisAccess == null)
            {
                // Keys include dotted Location paths. Those getters use ?., so a null Location
                // gives null instead of throwing. Aspects is returned as an array.
                var dict = new Dictionary<string, Func<NetworkLogEvent, object>>
                {
                    { "NetworkID", (r) => r.NetworkID },
                    { "EventID", (r) => r.EventID },
                    { "UniqueEventID", (r) => r.UniqueEventID },

                    { "Importance", (r) => r.Importance },
                    { "Time", (r) => r.Time },
                    { "TimeString", (r) => r.TimeString },
                    { "Location", (r) => r.Location},
                    { "Location.NetworkAddress", (r) => r.Location?.NetworkAddress },
                    { "Location.PanelAddress", (r) => r.Location?.PanelAddress },
                    { "Location.Board", (r) => r.Location?.Board },
                    { "Location.LoopNumber", (r) => r.Location?.LoopNumber },
                    { "Location.DeviceAddress", (r) => r.Location?.DeviceAddress },
                    { "Location.ZoneNumber", (r) => r.Location?.ZoneNumber },
                    { "Location.ChannelNumber", (r) => r.Location?.ChannelNumber },
                    { "Location.LineNumber", (r) => r.Location?.LineNumber },
                    { "Location.ZANumber", (r) => r.Location?.ZANumber  },
                    { "Location.ZSNumber", (r) => r.Location?.ZSNumber },
                    { "Location.NetworkAddressNulled", (r) => r.Location?.NetworkAddressNulled },
                    { "Location.PanelAddressNulled", (r) => r.Location?.PanelAddressNulled },
                    { "Location.BoardNulled", (r) => r.Location?.BoardNulled },
                    { "Location.LoopNumberNulled", (r) => r.Location?.LoopNumberNulled },
                    { "Location.DeviceAddressNulled", (r) => r.Location?.DeviceAddressNulled },
                    { "Location.ZoneNumberNulled", (r) => r.Location?.ZoneNumberNulled },
                    { "Location.ChannelNumberNulled", (r) => r.Location?.ChannelNumberNulled },
                    { "Location.LineNumberNulled", (r) => r.Location?.LineNumberNulled },
                    { "Location.ZANumberNulled", (r) => r.Location?.ZANumberNulled  },
                    { "Location.ZSNumberNulled", (r) => r.Location?.ZSNumberNulled },
                    { "Location.AsString", (r) => r.Location?.AsString },
                    { "Location.AsStringLong", (r) => r.Location?.AsStringLong },
                    { "TypeName", (r) => r.TypeName },
                    { "EventType", (r) => r.EventType },
                    { "EventName", (r) => r.EventName },
                    { "EventTypeID", (r) => r.EventTypeID },
                    { "Text", (r) => r.Text },
                    { "AckedBy", (r) => r.AckedBy },
                    { "SuggestedBGColor", (r) => r.SuggestedBGColor },
                    { "Aspects", (r) => r.Aspects.ToArray() },
                };
                Interlocked.Exchange(ref msParenthsisAccess, dict);
            }
            // An unknown name returns null, as does a known getter whose value is null. Callers
            // cannot tell these two cases apart.
            if (msParenthsisAccess.TryGetValue(colName, out func))
                return func(entry);
            return null;
        }

        /// <summary>
        /// Raises "Item[]" as well, so bindings to the string indexer refresh, since the indexer
        /// returns the same values by name.
        /// </summary>
        protected void xPropertyChangedWithArray(string name)
        {
            xPropertyChanged(name);
            xPropertyChanged("Item[]");
        }


        protected override ISettings xNew()
        {
            // Returns a blank instance set up the same way as the parameterless constructor.
            return new NetworkLogEvent(DateTime.MinValue, new FlexLocation());
        }
        protected override void xCopyFrom(Settings obj)
        {
            // The base copy runs before the type check, so passing a different Settings type has
            // already copied the base state when InvalidCastException is thrown.
            base.xCopyFrom(obj);

            var cp = obj as NetworkLogEvent;
            if (cp == null) throw new InvalidCastException();

            // Copy members.
            mEventIDBase = cp.mEventIDBase;
            // mEventIDBase, on the line above, is assigned straight to the field without raising
            // UniqueEventID. The members below go through their setters and notify only when their
            // value changes.
            NetworkID = cp.NetworkID;
            EventID = cp.EventID;
            Time = cp.Time;
            Location = sSafeCopy(cp.Location);
            EventType = cp.EventType;
            Importance = cp.Importance;
            Text = cp.Text;
            TypeName = cp.TypeName;
            EventName = cp.EventName;
            EventTypeID = cp.EventTypeID;
            AckedBy = cp.AckedBy;
            ExtendedData = sSafeCopy(cp.ExtendedData);
            Aspects = sSafeCopy(cp.Aspects);
            LocationStates = sSafeCopy(cp.LocationStates);
        }
        protected override bool xEquals(Settings obj)
        {
            // A mismatch reports through xRetNotEqual, while a full match ends in a plain true.
            if (base.xEquals(obj) == false) return false;

            var cp = obj as NetworkLogEvent;
            if (cp == null) return xRetNotEqual();

            // The base is compared along with EventID, which keeps equality consistent with
            // UniqueEventID and with the hash below.
            if (NetworkID != cp.NetworkID || mEventIDBase != cp.mEventIDBase) return xRetNotEqual();
            if (EventID != cp.EventID) return xRetNotEqual();
            if (Time != cp.Time) return xRetNotEqual();
            // The static object.Equals accepts null on either side, so two events with null
            // Location, Text or AckedBy compare equal on that member.
            if (Equals(Location, cp.Location) == false) return xRetNotEqual();
            if (EventType != cp.EventType) return xRetNotEqual();
            if (Importance != cp.Importance) return xRetNotEqual();
            if (Equals(Text, cp.Text) == false) return xRetNotEqual();
            if (Equals(TypeName, cp.TypeName) == false) return xRetNotEqual();
            if (Equals(EventName, cp.EventName) == false) return xRetNotEqual();
            if (EventTypeID != cp.EventTypeID) return xRetNotEqual();
            if (Equals(AckedBy, cp.AckedBy) == false) return xRetNotEqual();
            // The lists are compared through this instance's own lists, which the constructor
            // creates.
            if (ExtendedData.AllEquals(cp.ExtendedData) == false) return xRetNotEqual();
            if (Aspects.AllEquals(cp.Aspects) == false) return xRetNotEqual();
            if (LocationStates.AllEquals(cp.LocationStates) == false) return xRetNotEqual();


            return true;
        }
        protected override int xHashCode()
        {
            // The hash XORs the same members that xEquals compares, base included, so any two
            // events xEquals accepts get the same hash.
            return base.xHashCode()
                ^ NetworkID.GetHashCode()
                ^ EventID.GetHashCode()
                ^ mEventIDBase.GetHashCode()
                ^ Time.GetHashCode()
                ^ sSafeHash(Location)
                ^ EventType.GetHashCode()
                ^ Importance.GetHashCode()
                ^ sSafeHash(Text)
                ^ sSafeHash(TypeName)
                ^ sSafeHash(EventName)
                ^ EventTypeID.GetHashCode()
                ^ sSafeHash(AckedBy)
                ^ Collections.GetHashCode(ExtendedData)
                ^ Collections.GetHashCode(Aspects)
                ^ Collections.GetHashCode(LocationStates);
        }
        /// <summary>
        /// Yields the base children first, then Location, then each ExtendedData item, then each
        /// LocationStates item.
        /// </summary>
        protected override IEnumerable<ISettings> xEnumerateSubSettings()
        {
            foreach (var item in base.xEnumerateSubSettings())
                yield return item;

            yield return Location;

            foreach (var item in sSafeEnumerate(ExtendedData))
                yield return item;

            foreach (var item in sSafeEnumerate(LocationStates))
                yield return item;
        }
    }
}
