using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.Panels.Common.XML
{
	/// <summary>
	/// XML object representing the log events in the controller.
	/// </summary>
	public class NetworkLogEvents : Settings
	{
		#region Fields

		/// <summary>
		/// Contains the tempoarily sorted logs.
		/// </summary>
		private SettingsList<NetworkLogEvent>						mLogs		= null;

		/// <summary>
		/// Used for looking up old events when merging.
		/// </summary>
		private SortedList<long, NetworkLogEvent>					mLogsMapByUniqueID;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Enumerates the live list in its stored order, which is newest first only after a sort
		/// (CopyLogs, Compile); results change if the list is modified during enumeration.
		/// </summary>
		[XmlIgnore]
		public IEnumerable<NetworkLogEvent>							Logs				{ get { return ZLogsDirect; } }

		[XmlIgnore]
		public NetworkLogEvent		Newest			{ get		{
			// Index 0 is the newest only while the list is sorted descending by Time; GiveLogs
			// appends without sorting, so call Compile first when the order matters.
			if (ZLogsDirect.Count > 0 && ZLogsDirect[0] != null)
				return ZLogsDirect[0];
			return null;
		}}

		[XmlIgnore]
		public NetworkLogEvent		Oldest			{ get		{
			// The last element is the oldest under the same descending-sort rule; an empty list
			// gives null rather than throwing.
			if (ZLogsDirect.Count > 0 && ZLogsDirect[ZLogsDirect.Count - 1] != null)
				return ZLogsDirect[ZLogsDirect.Count - 1];
            return null;
		}}
		
		[XmlIgnore]
		public int					LogCount		{ get		{ return ZLogsDirect.Count; }}

		/// <summary>
		/// Every assignment goes through this setter so the unique-id map is rebuilt; adding to or
		/// removing from the list directly leaves the map stale.
		/// </summary>
		[XmlElement("lg")]
		public SettingsList<NetworkLogEvent>						ZLogsDirect
		{
			get														{ return mLogs; }
			set													{	mLogs = value;
												xGenerateLogMap(); }
		}

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Assigning through the property also creates the empty map, which GiveLogs and CopyLogs
		/// need before their first lookup.
		/// </summary>
		public NetworkLogEvents()													{ ZLogsDirect = new SettingsList<NetworkLogEvent>(); }

		#endregion Constructors

		#region Methods

		#region Public General Methods

		public void				GiveLogs( NetworkLogEvent log )						{ GiveLogs(new NetworkLogEvent[] { log }); }
		
		/// <summary>
		/// An id already present updates the stored instance in place, so references callers hold
		/// stay valid. New events are stored as given, not cloned, and are not sorted into place.
		/// </summary>
		public void				GiveLogs( IEnumerable<NetworkLogEvent> logs )
		{ foreach(var r in logs) {
			NetworkLogEvent			 t;
			if (mLogsMapByUniqueID.TryGetValue(r.UniqueEventID, out t))
				t.CopyFrom(r); else
				{ ZLogsDirect.Add(r);
				mLogsMapByUniqueID[r.UniqueEventID] = r; }}}

		public void				CopyLogs( NetworkLogEvent log, DateTime? start, DateTime? end )
														{ CopyLogs(new NetworkLogEvent[] { log }, start, end); }

		public void				CopyLogs( NetworkLogEvents logs, DateTime? start, DateTime? end )
														{ CopyLogs(logs.Logs, start, end); }

		/// <summary>
		/// Main method for comming logs from the panel.
		/// </summary>
		public void				CopyLogs( IEnumerable<NetworkLogEvent> logs, DateTime? start, DateTime? end )
		{
			// A null sequence is ignored rather than treated as an empty merge.
			if (logs == null)
				return;
			if (ZLogsDirect == null)
				ZLogsDirect = new SettingsList<NetworkLogEvent>(logs.Select(r => r.Clone() as NetworkLogEvent));
			else { foreach (var r in logs) {
				// Both bounds are inclusive: an event exactly at start or end is kept. A null
				// bound leaves that side open.
				if (start.HasValue && r.Time < start.Value)
					continue;
				if (end.HasValue && r.Time > end.Value)
					continue;
				NetworkLogEvent outLog;
				// Duplicates keep the first stored instance and overwrite its contents, so a
				// repeated id never adds a second entry.
				if (mLogsMapByUniqueID.TryGetValue(r.UniqueEventID, out outLog))
					outLog.CopyFrom(r);
				else { var newLog = r.Clone() as NetworkLogEvent;
					ZLogsDirect.Add(newLog);
					mLogsMapByUniqueID[newLog.UniqueEventID] = newLog;
					BuildParentTree(newLog); }}
				// Sorting after the merge keeps the newest-first order that Newest, Oldest and the
				// Find methods rely on.
				xSortLogs(); }}

		/// <summary>
		/// Reads only and changes nothing. Both lists come out oldest first because the input is
		/// ordered by Time before it is split.
		/// </summary>
		public void				DecipherNewAndExisting( IEnumerable<NetworkLogEvent> logs, out List<NetworkLogEvent> existingLogs, out List<NetworkLogEvent> newLogs )
		{
			existingLogs = new List<NetworkLogEvent>();
			newLogs = new List<NetworkLogEvent>();
			// Ids that repeat within the input are each checked against the stored map only, so
			// all copies land in the same list.
			foreach (var r in logs.OrderBy(r => r.Time))
				if (FindLogByUniqueEventID(r.UniqueEventID) == null)
					newLogs.Add(r); else
					existingLogs.Add(r);
		}

		/// <summary>
		/// Find a log by the panel's unique id.
		/// </summary>
		public NetworkLogEvent		FindLogByUniqueEventID( long id )				{ NetworkLogEvent		r; mLogsMapByUniqueID.TryGetValue(id, out r); return r; }

		/// <summary>
		/// Returns the last, most recent, reset that happened on a panel.  If null is returned, no resets are recorded.
		/// </summary>
		public NetworkLogEvent		FindNewestReset()								{ return ZLogsDirect.FirstOrDefault(r => (r.EventType & NetworkLog.EVENTTYPE.Reset) > 0); }

		/// <summary>
		/// Finds all logs of a given event type.
		/// </summary>
		public IEnumerable<NetworkLogEvent>
		FindLogsByEventType(NetworkLog.EVENTTYPE et)						{ return ZLogsDirect.Where(r => (r.EventType & et) > 0); }

		/// <summary>
		/// Finds the latest mute that is recorded in the logs.
		/// </summary>
		public NetworkLogEvent		FindNewestMute()						{ return ZLogsDirect.FirstOrDefault(
        			r => (r.EventType & NetworkLog.EVENTTYPE.Mute) > 0); }

		/// <summary>
		/// Gets all the relevant logs for a network level the most recent of each kind, recorded up to a reset.
		///
		/// This method requires that all logs in this object be relevant to the network being queried.
		/// </summary>
		public IEnumerable<NetworkLogEvent>
					GetReleventLogs(int networkAddress)
		{
			// Walks newest first and stops after yielding the first reset for this address, so
			// that reset is included and older events are not. With no reset, every event for the
			// address is returned.
			foreach (var e in Logs)
				if (e.Location.NetworkAddress == networkAddress)
				{
					yield return e;
					if ((e.EventType & NetworkLog.EVENTTYPE.Reset) > 0)
						break;
				}
		}

		public IEnumerable<NetworkLogEvent>
					Search(NetworkLogSearch search)						{ return Logs.Where(r => r.DoesMatch(search)); }

		/// <summary>
		/// Calculate the actualy unique ids by adding the base of the panel.
		/// The unique ids are compressed for efficency over the network, so
		/// to actualy get the true IDs, the base created from the timestamp of the last
		/// panel reset is added.
		/// 
		/// Calls Compile afterwards to update all the collections in the object.
		/// </summary>
		public void				SetUniqueEventIDBase(long baseValue)
		{ foreach (var r in Logs)
			r.SetUniqueEventIDBase(baseValue);
			// Changing the base changes every id, so the map must be rebuilt; Compile also
			// re-sorts.
			Compile(); }

		/// <summary>
		/// Sorts the logs and recalculates the maps into those logs.
		/// </summary>
		public void Compile()															{ xSortLogs(); xGenerateLogMap(); }


		#endregion Public General Methods

		#region Protected Methods

		protected override ISettings
					xNew()																{ return new NetworkLogEvents(); }

		protected override void
					xCopyFrom(Settings obj)
		{	base.xCopyFrom(obj);
			var typed = obj as NetworkLogEvents;
			if (typed == null)
				throw new InvalidCastException();
			// Assigning through the property rebuilds the map against the copied list, not the
			// source's list.
			ZLogsDirect		= sSafeCopy(typed.ZLogsDirect);	}

		protected override bool
					xEquals(Settings obj)
		{ if (!base.xEquals(obj))		return false;
			var typed = obj as NetworkLogEvents;
			if (typed == null)			return xRetNotEqual();
			return
				ZLogsDirect				.AllEquals(typed.ZLogsDirect)										|| xRetNotEqual(); }

		protected override int
					xHashCode()														{ return base.xHashCode() ^ Collections.GetHashCode(ZLogsDirect); }

		protected override IEnumerable<ISettings>
					xEnumerateSubSettings()
		{ foreach (var r in base.xEnumerateSubSettings())		yield return r;
			foreach (var r in sSafeEnumerate(ZLogsDirect))
											yield return r; }

		#endregion Protected Methods

		#region Private Methods

		/// <summary>
		/// If two events share an id, the later one in list order is the one kept in the map.
		/// </summary>
		private void			xGenerateLogMap()
		{
			mLogsMapByUniqueID = new SortedList<long,NetworkLogEvent>();
			if (ZLogsDirect != null)
				foreach (var r in ZLogsDirect) mLogsMapByUniqueID[r.UniqueEventID] = r; }

		private void			xSortLogs()
		{
			// The ordering is copied to an array before Clear because OrderByDescending is
			// deferred; clearing first would leave nothing to add back. The sort is stable, so
			// events with equal Time keep their previous relative order.
			var		ordered	= ZLogsDirect.OrderByDescending(r => r.Time).ToArray();
			{
                {
                    ZLogsDirect.Clear();
                    ZLogsDirect.AddRange(ordered); }}}

		#endregion Private Methods

		#endregion Methods
	}
}
