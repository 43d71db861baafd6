using Lorletor.Utils;
using System;
using System.Linq;

namespace Lorletor.Panels.Common.XML
{
    /// <summary>
    /// Represents an advanced Power Xpert Network Status State as used by ActiveState::sCreate
    /// - may contain extra information and represents a composite State per ASPECT
    /// </summary>
    public class ActiveState
	{
        /// <summary>
        /// The default occurence time that is used by ActiveState (time of reset)
        /// </summary>
        public readonly static DateTime DEFAULT_OCCURENCE = new DateTime(2000, 1, 1);

        /// <summary>
        /// Determine the most significant state between the provided inputs, which may be NULL
        /// - This is based upon the following order: STATE then OccurenceTime of the provided reference
        /// </summary>
        /// <param name="lhsOrDefault">State already found, may be NULL</param>
        /// <param name="rhs">State to compare, may be NULL</param>
        /// <returns>Reference to the input state that is either the same as 'lhsOrDefault' or 'rhs'</returns>
        public static ActiveState sDetermineMostSignificant(ActiveState lhsOrDefault, ActiveState rhs)
        {
            // A null rhs leaves the running result unchanged, so folding a sequence can start from
            // null and skip missing entries. When both are null, null is returned.
            if (rhs == null) return lhsOrDefault;
            if (lhsOrDefault == null) return rhs;

            // both are NOT NULL, so select the one with the highest STATE
            if (lhsOrDefault.State > rhs.State) return lhsOrDefault;
            // The STATE comparison runs first, so a higher STATE always wins even when its
            // OccurenceTime is older. OccurenceTime only breaks ties between equal STATE values.
            if (rhs.State > lhsOrDefault.State) return rhs;

            // same STATE then the more recent time is more significant
            if (lhsOrDefault.OccurenceTime > rhs.OccurenceTime) return lhsOrDefault;
            // When both STATE and OccurenceTime are equal, lhs is kept. The first state seen
            // therefore stays the winner, which keeps a fold stable across duplicates.
            if (rhs.OccurenceTime > lhsOrDefault.OccurenceTime) return rhs;

            // no significance changes (or there is no way to tell), so return lhs
            return lhsOrDefault;
        }

        /// <summary>
        /// Creates a simple OK state when there are no events
        /// </summary>
        /// <param name="originalSource">The panel that this event happened on</param>
        /// <param name="occurence">The time of the event</param>
        public static ActiveState sCreateOK(NetworkStateItem originalSource, DateTime occurence)
		{
            // The time is passed through unchanged; callers wanting the reset time can pass
            // DEFAULT_OCCURENCE.
            var result = sCreateState(originalSource, NetworkStatus.STATE.OK, occurence);

            // done
            return result;
		}

        /// <summary>
        /// Creates a simple state when there are no event log linkages
        /// </summary>
        /// <param name="originalSource">The panel that this event happened on</param>
        /// <param name="state">The STATE for this event</param>
        /// <param name="occurence">The time of the event</param>
        public static ActiveState sCreateState(NetworkStateItem originalSource, NetworkStatus.STATE state, DateTime occurence)
		{
            // Simple states always cover every aspect, so one instance stands for the whole item.
            var result = new ActiveState(originalSource, state, occurence, XML.ASPECT.All);

            // done
            return result;
        }

        /// <summary>
        /// Creates the series of ActiveState that correlate to the provided data and will 
        /// provide this information in the detail event ASPECT or limited to the set provided
        /// </summary>
        /// <param name="originalSource">The panel that this event happened on</param>
        /// <param name="state">The STATE for this event</param>
        /// <param name="aspects">The detail event ASPECTs that should be created as ActiveState</param>
        /// <param name="log">The network event log entry that this correlates to</param>
        /// <param name="locState">The optional location to convert event text for</param>
        public static ActiveState[] sCreate(NetworkStateItem originalSource, NetworkStatus.STATE state, XML.ASPECT[] aspects, NetworkLogEvent log, NetworkLog.LocationState locState)
		{
            // if there is no ASPECT or any of them is the ALL, then use a single create pattern
            if ((aspects == null) || (aspects.Length == 0))
            {
                // A null or empty aspect list is treated the same as an explicit All, giving
                // exactly one state.
                return new ActiveState[] { new ActiveState(originalSource, state, log, XML.ASPECT.All, locState) };
            }
            if (aspects.Any(r => r == XML.ASPECT.All))
            {
                // All takes precedence over any specific aspects listed with it. For example, { X,
                // All } yields a single All state, not two.
                return new ActiveState[] { new ActiveState(originalSource, state, log, XML.ASPECT.All, locState) };
            }


            // if we are here, there are multiple ASPECT specifically requested, so produce an ActiveState per
            var resultAny = aspects.Select(r => new ActiveState(originalSource, state, log, r, locState));
            // One state is produced per listed aspect, in the given order. Duplicate aspects are
            // not merged and give duplicate states.
            var result = resultAny.ToArray();

            // done
            return result;
		}




        /// <summary>
        /// Construct a simple active state; better to use sCreateState to prevent external dependencies
        /// (such as being null location)
        /// </summary>
        /// <param name="originalSource">The panel that this event happened on</param>
        /// <param name="state">The STATE for this event</param>
        /// <param name="occurence">The time of the event</param>
        /// <param name="aspect">The detailed aspect of this event</param>
        protected ActiveState(NetworkStateItem originalSource, NetworkStatus.STATE state, DateTime occurence, XML.ASPECT aspect)
		{
            // track
            OriginalSource = originalSource;
            // An empty location is set rather than null, so readers of Location need no null check
            // on this path.
            Location = new FlexLocation();

            // values
            State = state;
            // Name and text are empty rather than null, matching the log-based constructor, which
            // also replaces null with empty.
            EventName = string.Empty;
            EventText = string.Empty;
            OccurenceTime = occurence;
            // Zero is used as the event type ID when no log entry is linked.
            EventTypeID = 0;
            Aspect = aspect;
        }

        /// <summary>
        /// Construct a state with an event log linkage; better to use sCreateState and NetworkStatus to do this
        /// </summary>
        /// <param name="originalSource">The panel that this event happened on</param>
        /// <param name="state">The STATE for this event</param>
        /// <param name="log">The event log instance correlating to this state</param>
        /// <param name="aspect">The detailed aspect of this event</param>
        /// <param name="locState">The optional location to convert event text for</param>
        protected ActiveState(NetworkStateItem originalSource, NetworkStatus.STATE state, NetworkLogEvent log, XML.ASPECT aspect, NetworkLog.LocationState locState)
		{
            // track
            OriginalSource = originalSource;

            // load the remaining normal values
            State = state;
            // log must be non-null here; a null log throws before any property is set.
            EventText = log.Text ?? string.Empty;
            // OccurenceTime comes from the log, so it drives the tie-break in
            // sDetermineMostSignificant.
            OccurenceTime = log.Time;
            EventTypeID = log.EventTypeID;
            Aspect = aspect;

            // there may be an alternate location that is providing the correct event, aspect info
            if (locState == null)
            {
                // load from the log
                EventName = log.EventName ?? string.Empty;
                // The location is cloned so that later changes to the log's location do not alter
                // this state. If Clone returns another type, the as-cast leaves Location null.
                Location = log.Location.Clone() as FlexLocation;
            }
            else
            {
                // based purlely on the user-defined location (which may be for a link path)
                EventName = NetworkLog.sToString(locState.EventType, locState.Aspects);
                // When locState is given, both the name and the location come from it. The event
                // text still comes from the log.
                Location = locState.Location.Clone() as FlexLocation;
            }
        }




		/// <summary>
		/// The original source location that created this state
		/// </summary>
        public NetworkStateItem OriginalSource { get; }

        /// <summary>
        /// Get the network symbol location of the event
        /// </summary>
        public FlexLocation Location { get; }

		/// <summary>
		/// Get the associated event state
		/// </summary>
		public NetworkStatus.STATE State { get; }

        /// <summary>
        /// Get the event type text associated with the event
        /// </summary>
        public string EventName { get; }

        /// <summary>
        /// Get the event text associated with the event
        /// </summary>
        public string EventText { get; }

		/// <summary>
		/// Get the time of this event
		/// </summary>
		public DateTime OccurenceTime { get; }

        /// <summary>
        /// Get the event type identifier associated with this event
        /// </summary>
        public long EventTypeID { get; }

        /// <summary>
        /// Get the detailed event aspect, which is used to identify what sub-item of a single Event ID,
        /// Event Source combination this event represents
        /// </summary>
        public XML.ASPECT Aspect { get; }
    }
}
