/*
 * Tracks live states (alarm, fault, test, pre-alarm, disabled, activated, OK) for a tree of
 * settings nodes, in two views per node: its own states and a combined set that also holds every
 * state pushed up from associated children. AdjustState turns log events into adds and removes.
 * Each add or remove updates the node's significant state, tells the NetworkStatus found among its
 * parents that the node changed, and forwards the state to the combined set of each associated
 * parent, which repeats this upward. Compile clears everything, relinks each node to its settings
 * parent, recurses into children, then resets the whole tree to OK. When a removal leaves a node's
 * own list empty, an OK state is added back.
 */
using Lorletor.Utils;
using Lorletor.Utils.XML;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;

namespace Lorletor.Panels.Common.XML
{
    /// <summary>
    /// Base for settings nodes that carry runtime state. mStates holds only this node's own
    /// ActiveStates. mCombinedStates holds those plus states received from associated children.
    /// xCompile rebuilds both from scratch.
    /// </summary>
    public abstract class NetworkStateItem : Settings
    {
        #region Public Methods

        /// <summary>
        /// Runtime state is kept out of XML serialization. This returns the live list, so
        /// enumerating it later shows later changes.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IEnumerable<ActiveState> States => this.mStates;
        /// <summary>
        /// The most significant of mStates according to ActiveState.sDetermineMostSignificant. It
        /// is null after xCompile until ResetToOK runs. On removal it is recomputed only when the
        /// removed state was this one.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ActiveState SignificantState
        {
            get;
            private set;
        }
        /// <summary>
        /// The dictionary keys serve as a set of own and received states. No order is promised.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IEnumerable<ActiveState> CombinedStates => this.mCombinedStates.Keys;
        /// <summary>
        /// Widened on each new combined state. When the current one is removed, it is recomputed
        /// from SignificantState and the children's combined significant states.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ActiveState CombinedSignificantState { get; private set; }
        [System.Xml.Serialization.XmlIgnore]
        public IEnumerable<ASPECT> IgnoreAspects => this.mIgnoreAspects;

        /// <summary>
        /// Clears own states and adds a single OK state stamped with now. That OK state also enters
        /// the combined sets of the associated parents. With includeChildren, every descendant is
        /// reset the same way.
        /// </summary>
        public virtual void ResetToOK (DateTime now, bool includeChildren)
        {
            RemoveStates();
            this.AdjustStateAdd(ActiveState.sCreateOK(this, now));

            if(includeChildren)
            {
                foreach(var child in this.xGetChildren ())
                {
                    child.ResetToOK(now, true);
                }
            }
        }

        /// <summary>
        /// Event type, location and aspects come from locState when it is given, otherwise from the
        /// log itself. Each flag is tested separately and applied in the order written. An event
        /// carrying both AlarmStart and AlarmEnd therefore adds and then removes the alarm. Evac
        /// events use the Alarm state.
        /// </summary>
        public virtual void AdjustState(NetworkLogEvent log, NetworkLog.LocationState locState)
        {
            var eventType = locState == null ? log.EventType : locState.EventType;
            var loc = locState == null ? log.Location : locState.Location;
            // Materialised once because the same aspects are passed to several add and remove
            // calls.
            var aspects = (locState == null ? log.Aspects : locState.Aspects).ToArray();

            if((eventType & NetworkLog.EVENTTYPE.AlarmStart) == NetworkLog.EVENTTYPE.AlarmStart)
            {
                AdjustStateAdd(ActiveState.sCreate(this, NetworkStatus.STATE.Alarm, aspects, log, locState));
            }

            if((eventType & NetworkLog.EVENTTYPE.AlarmEnd) == NetworkLog.EVENTTYPE.AlarmEnd)
            {
                AdjustStateRemove(NetworkStatus.STATE.Alarm, aspects, loc, log.Time);
            }

            if ((eventType & NetworkLog.EVENTTYPE.EvacStart) == NetworkLog.EVENTTYPE.EvacStart)
            {
                AdjustStateAdd(ActiveState.sCreate(this, NetworkStatus.STATE.Alarm, aspects, log, locState));
            }

            if ((eventType & NetworkLog.EVENTTYPE.EvacEnd) == NetworkLog.EVENTTYPE.EvacEnd)
            {
                AdjustStateRemove(NetworkStatus.STATE.Alarm, aspects, loc, log.Time);
            }

            if ((eventType & NetworkLog.EVENTTYPE.FaultStart) == NetworkLog.EVENTTYPE.FaultStart)
            {
                AdjustStateAdd(ActiveState.sCreate(this, NetworkStatus.STATE.Fault, aspects, log, locState));
            }

            if ((eventType & NetworkLog.EVENTTYPE.FaultEnd) == NetworkLog.EVENTTYPE.FaultEnd)
            {
                AdjustStateRemove(NetworkStatus.STATE.Fault, aspects, loc, log.Time);
            }

            if((eventType & NetworkLog.EVENTTYPE.Activated) == NetworkLog.EVENTTYPE.Activated)
            {
                AdjustStateAdd(ActiveState.sCreate(this, NetworkStatus.STATE.Activated, aspects, log, locState));
            }

            if((eventType & NetworkLog.EVENTTYPE.Deactivated) == NetworkLog.EVENTTYPE.Deactivated)
            {
                AdjustStateRemove(NetworkStatus.STATE.Activated, aspects, loc, log.Time);
            }

            if((eventType & NetworkLog.EVENTTYPE.PreAlarmStart) == NetworkLog.EVENTTYPE.PreAlarmStart)
            {
                AdjustStateAdd(ActiveState.sCreate(this, NetworkStatus.STATE.PreAlarm, aspects, log, locState));
            }

            if((eventType & NetworkLog.EVENTTYPE.PreAlarmEnd) == NetworkLog.EVENTTYPE.PreAlarmEnd)
            {
                AdjustStateRemove(NetworkStatus.STATE.PreAlarm, aspects, loc, log.Time);
            }

            if((eventType & NetworkLog.EVENTTYPE.TestStart) == NetworkLog.EVENTTYPE.TestStart)
            {
                AdjustStateAdd(ActiveState.sCreate(this, NetworkStatus.STATE.Test, aspects, log, locState));
            }

            if((eventType & NetworkLog.EVENTTYPE.TestEnd) == NetworkLog.EVENTTYPE.TestEnd)
            {
                AdjustStateRemove(NetworkStatus.STATE.Test, aspects, loc, log.Time);
            }

            if((eventType & NetworkLog.EVENTTYPE.Enable) == NetworkLog.EVENTTYPE.Enable)
            {
                // Enable only clears Disabled states that match the aspects and location. It never
                // adds a state.
                AdjustStateRemove(NetworkStatus.STATE.Disabled, aspects, loc, log.Time);
            }

            if((eventType & NetworkLog.EVENTTYPE.Disable) == NetworkLog.EVENTTYPE.Disable)
            {
                // The matching Disabled state is removed first, so repeating a Disable for the
                // same aspects and location does not stack duplicate entries.
                AdjustStateRemove(NetworkStatus.STATE.Disabled, aspects, loc, log.Time);
                AdjustStateAdd(ActiveState.sCreate(this, NetworkStatus.STATE.Disabled, aspects, log, locState));
            }

            // Clears Disabled states with the Update aspect at any location, on the target node
            // and on every NetworkStateItem among its sub-settings. With the AllPanels flag, the
            // target becomes the enclosing Network when one is found.
            if((eventType & NetworkLog.EVENTTYPE.DisablesRequest) == NetworkLog.EVENTTYPE.DisablesRequest)
            {
                NetworkStateItem forState = this;
                if ((eventType & NetworkLog.EVENTTYPE.AllPanels) == NetworkLog.EVENTTYPE.AllPanels)
                {
                    var network = FindParent<NetworkItem.Network>();
                    if (network != null) forState = network;
                }

                // The three-argument overload passes a null location, which matches every
                // location.
                forState.AdjustStateRemove(NetworkStatus.STATE.Disabled, new ASPECT[] { ASPECT.Update }, log.Time);
                foreach (var item in forState.GetAllSubSettings ().OfType<NetworkStateItem>())
                {
                    item.AdjustStateRemove(NetworkStatus.STATE.Disabled, new ASPECT[] { ASPECT.Update }, log.Time);
                }
            }
        }

        /// <summary>
        /// Removes own states of the given kind whose location matches and whose aspect is in the
        /// list. A null location matches any location. An aspect list containing All matches any
        /// aspect. If the list ends up empty, for example after removing the only Fault, an OK
        /// state is added back for this node only.
        /// </summary>
        public virtual void AdjustStateRemove (NetworkStatus.STATE state, ASPECT[] aspects, FlexLocation loc, DateTime now)
        {
            aspects = xFilterAspects(aspects, out var allAspects);
            RemoveStates(
                this.mStates
                    .Where(r =>
                    {
                        if(r.State == state)
                        {
                            if(loc == null || loc.EqualsIgnoreExtras(r.Location))
                            {
                                return allAspects || aspects.Any(r2 => r2 == r.Aspect);
                            }
                        }
                        return false;
                    })
                    .ToArray());

            if(this.mStates.Count == 0) ResetToOK(now, false);
        }

        public virtual void AdjustStateRemove (NetworkStatus.STATE state, ASPECT[] aspects, DateTime now)
        {
            AdjustStateRemove(state, aspects, null, now);
        }

        /// <summary>
        /// States with an ignored aspect are dropped silently. If the current significant state is
        /// null or OK, existing entries are cleared first. The first real state thus replaces the
        /// OK placeholder, and repeated resets do not stack OK entries.
        /// </summary>
        public virtual void AdjustStateAdd (ActiveState state)
        {
            if (mIgnoreAspects.Contains(state.Aspect)) return;

            this.xGetStatus()?.AddChangingItem(this);

            if (this.SignificantState == null || this.SignificantState.State == NetworkStatus.STATE.OK) this.RemoveStates();
            mStates.Add(state);
            this.SignificantState = ActiveState.sDetermineMostSignificant(this.SignificantState, state);

            AddCombinedState(state, null);
        }

        /// <summary>
        /// The batch version filters ignored aspects only when there are any. It returns before
        /// notifying the status if nothing is left. Clearing happens once before the loop, so every
        /// state in the batch is kept.
        /// </summary>
        public virtual void AdjustStateAdd (ActiveState[] states)
        {
            if(mIgnoreAspects.Count > 0)
            {
                states = states.Where(r => !mIgnoreAspects.Contains(r.Aspect)).ToArray();
                if (states.Length == 0) return;
            }

            this.xGetStatus()?.AddChangingItem(this);

            if(this.SignificantState == null || this.SignificantState.State == NetworkStatus.STATE.OK) RemoveStates();
            foreach (var state in states)
            {
                mStates.Add(state);
                this.SignificantState = ActiveState.sDetermineMostSignificant(this.SignificantState, state);

                AddCombinedState(state, null);
            }
        }

        /// <summary>
        /// Each entry goes through RemoveState, so it updates the significant and combined states.
        /// </summary>
        public virtual void RemoveStates (ActiveState[] states)
        {
            foreach (var item in states)
            {
                RemoveState(item);
            }
        }

        /// <summary>
        /// Copies the list first because RemoveState mutates it. This leaves the list empty and
        /// SignificantState null; no OK state is added.
        /// </summary>
        public virtual void RemoveStates()
        {
            RemoveStates(mStates.ToArray());
        }

        /// <summary>
        /// Acts only when RemoveByRef reports a removal. If the removed state was the significant
        /// one, the value is refolded over the remaining states starting from null. It becomes null
        /// when none are left. The combined update runs afterwards, so it sees the new
        /// SignificantState.
        /// </summary>
        public virtual void RemoveState (ActiveState state)
        {
            if (mStates.RemoveByRef(state))
            {
                this.xGetStatus()?.AddChangingItem(this);

                if (this.SignificantState == state)
                {
                    this.SignificantState = null;
                    foreach (var curState in this.mStates)
                    {
                        this.SignificantState = ActiveState.sDetermineMostSignificant(this.SignificantState, curState);
                    }
                }

                RemoveCombinedState(state, null);
            }
        }

        /// <summary>
        /// Assigning through the indexer does not grow the count for a key already present. An
        /// unchanged count therefore means a duplicate, and propagation stops there. For example, a
        /// state reaching the same ancestor via two associated children is forwarded only once.
        /// </summary>
        public virtual void AddCombinedState (ActiveState state, AssociatedRelationship childRelationship)
        {
            var orgCount = mCombinedStates.Count;
            mCombinedStates [state] = state;

            // make sure we hanve't already added this combined state
            if (orgCount == mCombinedStates.Count) return;

            this.xGetStatus()?.AddChangingItem(this);

            CombinedSignificantState = ActiveState.sDetermineMostSignificant(CombinedSignificantState, state);
            foreach (var associated in mAssociatedParents.Values)
            {
                associated.Parent.AddCombinedState(state, associated);
            }
        }

        /// <summary>
        /// Unlike AddCombinedState, this always forwards to each associated parent, even when the
        /// state was not in this set. If the removed state was the combined significant one, the
        /// value is rebuilt from SignificantState and the combined significant states of the
        /// children and associated children. The status is notified in that case too.
        /// </summary>
        public virtual void RemoveCombinedState (ActiveState state, AssociatedRelationship childRelationship)
        {
            var removed = mCombinedStates.Remove(state);
            if (removed) this.xGetStatus()?.AddChangingItem(this);

            if (this.CombinedSignificantState == state)
            {
                if (!removed) this.xGetStatus()?.AddChangingItem(this);

                CombinedSignificantState = SignificantState;
                foreach (var child in xGetChildren())
                {
                    CombinedSignificantState = ActiveState.sDetermineMostSignificant(CombinedSignificantState, child.CombinedSignificantState);
                }
                foreach (var child in mAssociatedChildren.Values)
                {
                    CombinedSignificantState = ActiveState.sDetermineMostSignificant(CombinedSignificantState, child.Child.CombinedSignificantState);
                }
            }

            foreach (var associated in mAssociatedParents.Values)
            {
                associated.Parent.RemoveCombinedState(state, associated);
            }
        }

        /// <summary>
        /// Any existing link to the child is dropped first. One shared relationship object is then
        /// stored in the child's parent map and in this node's child map. States already present
        /// are not pushed across; xCompile links before ResetToOK so that the reset states flow
        /// upward.
        /// </summary>
        public virtual void AddAssociatedRelationship(NetworkStateItem child, bool isActualParent)
        {
            RemoveAssociatedRelationship(child); // make sure we don't add duplicates

            var relationship = new AssociatedRelationship
            {
                Parent = this,
                Child = child,
                IsActualParent = isActualParent
            };
            relationship.Child.mAssociatedParents [relationship.Parent] = relationship;
            relationship.Parent.mAssociatedChildren [relationship.Child] = relationship;
        }

        /// <summary>
        /// The link is removed from both sides only when this node has it as a child. Combined
        /// states already forwarded stay in place.
        /// </summary>
        public virtual void RemoveAssociatedRelationship (NetworkStateItem child)
        {
            if (mAssociatedChildren.TryGetValue(child, out var childRelationship))
            {
                childRelationship.Parent.mAssociatedChildren.Remove(childRelationship.Child);
                childRelationship.Child.mAssociatedParents.Remove(childRelationship.Parent);
            }
        }

        /// <summary>
        /// Dropping the cached children array makes xGetChildren enumerate again. xCompile(false)
        /// links the child and its subtree but does not reset them, so the explicit ResetToOK gives
        /// the new nodes their OK states.
        /// </summary>
        public virtual void CompileNewChild (NetworkStateItem child)
        {
            mChildren = null; // make sure we look through our children again
            base.BuildParentTree(child);
            child.xCompile(false);

            child.ResetToOK(DateTime.Now, true);
        }

        /// <summary>
        /// Clearing the child's states also removes them from the combined sets up the chain. Each
        /// descendant is called with itself as the child, so it clears its own states. Only the
        /// top-level call unlinks, detaches and drops the children cache.
        /// </summary>
        public virtual void PreRemovingChild(bool isTopLevel, NetworkStateItem child)
        {
            child.RemoveStates();

            foreach (var subChild in child.xGetChildren())
            {
                subChild.PreRemovingChild(false, subChild);
            }

            if (isTopLevel)
            {
                RemoveAssociatedRelationship(child);
                DetachChild (child);
                mChildren = null;
            }
        }

        /// <summary>
        /// The aspect is added once. Existing states with any ignored aspect are removed. This does
        /// not add an OK state, so the list can be left empty.
        /// </summary>
        public virtual void AddIgnoreAspect (ASPECT aspect)
        {
            if(!mIgnoreAspects.Contains(aspect)) mIgnoreAspects.Add(aspect);

            var removeStates = mStates.Where(r => mIgnoreAspects.Contains(r.Aspect)).ToArray();
            if (removeStates.Length > 0) RemoveStates(removeStates);
        }

        /// <summary>
        /// Compiles as top level: the parent tree is rebuilt and the whole subtree is reset to OK.
        /// </summary>
        public virtual void Compile()
        {
            xCompile(true);
        }

        /// <summary>
        /// With includeChildren, the combined set is counted, which also holds this node's own
        /// states.
        /// </summary>
        public virtual int GetStateCount (NetworkStatus.STATE state, bool includeChildren)
        {
            if(includeChildren)
            {
                return mCombinedStates.Keys.Count(r => r.State == state);
                
            }else
            {
                return this.mStates.Count(r => r.State == state);
            }
        }

        /// <summary>
        /// Sources by flags: both give the combined set, self only gives own states, and children
        /// only gives combined states from other nodes. Neither yields nothing. This is an
        /// iterator, so it runs on enumeration. Texts come out in a fixed order: alarms, faults,
        /// tests, pre-alarms, disabled. OK and Activated never produce text. Aspect details appear
        /// only in self-only mode.
        /// </summary>
        public virtual IEnumerable<string> GetStateCountTexts(bool includeSelf, bool includeChildren)
        {
            Tuple<NetworkStatus.STATE, ActiveState[]>[] counts;
            if (includeSelf && includeChildren)
            {
                counts = mCombinedStates
                    .GroupBy(r => r.Key.State)
                    .Select(r => new Tuple<NetworkStatus.STATE, ActiveState[]>(r.Key, r.Select(r2 => r2.Key).ToArray()))
                    .ToArray();
            }else if(includeSelf)
            {
                counts = this.mStates
                    .GroupBy(r => r.State)
                    .Select(r => new Tuple<NetworkStatus.STATE, ActiveState[]>(r.Key, r.ToArray ()))
                    .ToArray();
            }else if(includeChildren)
            {
                counts = mCombinedStates
                    .Where(r => this != r.Key.OriginalSource)
                    .GroupBy(r => r.Key.State)
                    .Select(r => new Tuple<NetworkStatus.STATE, ActiveState[]>(r.Key, r.Select(r2 => r2.Key).ToArray()))
                    .ToArray();
            }else
            {
                yield break;
            }

            // FirstOrDefault gives null when no state of that kind exists, which the checks below
            // skip.
            var alarms = counts.FirstOrDefault(r => r.Item1 == NetworkStatus.STATE.Alarm);
            var faults = counts.FirstOrDefault(r => r.Item1 == NetworkStatus.STATE.Fault);
            var tests = counts.FirstOrDefault(r => r.Item1 == NetworkStatus.STATE.Test);
            var prealarms = counts.FirstOrDefault(r => r.Item1 == NetworkStatus.STATE.PreAlarm);
            var disables = counts.FirstOrDefault(r => r.Item1 == NetworkStatus.STATE.Disabled);

            if(alarms != null && alarms.Item2.Length > 0)
            {
                yield return xFormatStateCount(alarms, Properties.Resources.AlarmsNumber, includeSelf && !includeChildren);
            }
            if (faults != null && faults.Item2.Length > 0)
            {
                yield return xFormatStateCount(faults, Properties.Resources.FaultsNumber, includeSelf && !includeChildren);
            }
            if (tests != null && tests.Item2.Length > 0)
            {
                yield return xFormatStateCount(tests, Properties.Resources.TestsNumber, includeSelf && !includeChildren);
            }
            if (prealarms != null && prealarms.Item2.Length > 0)
            {
                yield return xFormatStateCount(prealarms, Properties.Resources.PreAlarmsNumber, includeSelf && !includeChildren);
            }
            if (disables != null && disables.Item2.Length > 0)
            {
                yield return xFormatStateCount(disables, Properties.Resources.DisabledNumber, includeSelf && !includeChildren);
            }
        }

        /// <summary>
        /// Groups combined states by their source node and keeps sources whose own list currently
        /// has the requested state. The query is lazy and reads the sets when enumerated.
        /// </summary>
        public virtual IEnumerable<NetworkStateItem> FindItemsWithStates (NetworkStatus.STATE state)
        {
            return this.mCombinedStates.Keys
                .GroupBy(r => r.OriginalSource)
                .Where(source => source.Key.mStates.Any(r => r.State == state))
                .Select(r => r.Key);
        }

        public virtual IEnumerable<NetworkStateItem> GetAssociatedChildren()
        {
            return mAssociatedChildren.Keys;
        }

        /// <summary>
        /// Source nodes other than this one that have a non-OK state in the combined set, each
        /// listed once.
        /// </summary>
        public IEnumerable<NetworkStateItem> GetAssociatedChildrenNotOK ()
        {
            return this.CombinedStates
                .Where (r => r.State != NetworkStatus.STATE.OK && this != r.OriginalSource)
                .Select (r => r.OriginalSource)
                .Distinct ();
        }

        /// <summary>
        /// Null or OK gives the OK text. Otherwise the base text is the event name or the state
        /// name. The event text is added in brackets, and the occurrence time is added unless it is
        /// the default. Long mode also appends location text, unless this is a NetworkItem at the
        /// same location.
        /// </summary>
        public string GetStateDescription (ActiveState state, bool longMode)
        {
            if(state == null || state.State == NetworkStatus.STATE.OK)
            {
                return NetworkStatus.sToString(NetworkStatus.STATE.OK);
            }

            var localName = !string.IsNullOrEmpty(state.EventName) ? state.EventName : NetworkStatus.sToString(state.State);
            if (!string.IsNullOrEmpty(state.EventText)) localName = string.Format (Properties.Resources.TextBracketText, localName, state.EventText);
            if (state.OccurenceTime != ActiveState.DEFAULT_OCCURENCE) localName = string.Format (Properties.Resources.TextDashText, localName, state.OccurenceTime.ToStringDateTimeLong ());

            if (!longMode) return localName;

            var thisItem = this as NetworkItem;
            if(thisItem == null || !thisItem.Location.EqualsIgnoreExtras(state.Location))
            {
                var netStatus = this.xGetStatus();
                localName = netStatus != null ? string.Format (Properties.Resources.TextDashText, localName, state.Location.GenerateLocationText (netStatus, true)) : string.Empty;
            }
            return localName;
        }
        #endregion Public Methods
        #region Protected Methods

        /// <summary>
        /// Clears states, links and cached status and children, and forces a new status lookup. The
        /// parent clears its own maps before recursing, so each child's fresh link to its settings
        /// parent survives. Only the top-level call resets to OK, after all links exist, so the OK
        /// states reach every combined set above.
        /// </summary>
        protected virtual void xCompile(bool isTopLevel)
        {
            mStates.Clear();
            mCombinedStates.Clear();
            this.mAssociatedParents.Clear();
            this.mAssociatedChildren.Clear();
            this.SignificantState = null;
            this.CombinedSignificantState = null;
            this.mStatus = null;
            this.mLookForStatus = true;

            this.mChildren = null;
            if(isTopLevel) BuildParentTree();
            (this.SettingsParent as NetworkStateItem)?.AddAssociatedRelationship(this, true);

            foreach(var child in this.xGetChildren())
            {
                child.xCompile(false);
            }

            if (isTopLevel) this.ResetToOK(DateTime.Now, true);
        }

        /// <summary>
        /// Formats the count, then optionally appends the distinct aspects other than Update,
        /// General and Partial in brackets. For example, three states with aspects Update, A and A
        /// give the text for 3 followed by A. With no aspects left, only the count is returned.
        /// </summary>
        protected string xFormatStateCount(Tuple<NetworkStatus.STATE, ActiveState[]> state, string textNumber, bool includeAspects)
        {
            var res = string.Format(textNumber, state.Item2.Length);
            if (!includeAspects) return res;

            var aspects = state.Item2.Select(r => r.Aspect).Distinct().Select(r => r)
                .Where (r => r != ASPECT.Update && r !=ASPECT.General && r != ASPECT.Partial)
                .ToArray ();
            if (aspects.Length == 0) return res;
            return string.Format(Properties.Resources.TextBracketText, res, string.Join(Properties.Resources.AspectSep, aspects.Select(DeviceAspect.sToString)));
        }

        /// <summary>
        /// Null or empty aspects become Update. Any All sets allAspects and returns Update. For
        /// example, {All, A} gives true, and {} gives {Update} with false.
        /// </summary>
        protected ASPECT[] xFilterAspects (ASPECT[] aspects, out bool allAspects)
        {
            if (aspects == null || aspects.Length == 0) aspects = new ASPECT [] { ASPECT.Update };
            if (aspects.Any (r => r == ASPECT.All))
            {
                allAspects = true;
                return new ASPECT [] { ASPECT.Update}; // no more filters because we're using all aspects
            }

            allAspects = false;
            return aspects;
        }

        /// <summary>
        /// Looks up the NetworkStatus once and caches the result, even null, until xCompile sets
        /// the flag again.
        /// </summary>
        protected NetworkStatus xGetStatus()
        {
            if(mLookForStatus)
            {
                mStatus = FindParent<NetworkStatus>();
                mLookForStatus = false;
            }

            return mStatus;
        }

        /// <summary>
        /// Caches the NetworkStateItem sub-settings. Setting mChildren to null forces a new
        /// enumeration.
        /// </summary>
        protected NetworkStateItem[] xGetChildren()
        {
            return mChildren ?? (mChildren = sSafeEnumerate(this.xEnumerateSubSettings()).OfType<NetworkStateItem>().ToArray());
        }

        /// <summary>
        /// Only the base settings are copied; runtime state is not. A source of another type throws
        /// after the base copy.
        /// </summary>
        protected override void xCopyFrom(Settings obj)
        {
            base.xCopyFrom(obj);
            if (!(obj is NetworkStateItem)) throw new InvalidCastException();
        }

        /// <summary>
        /// Runtime state takes no part in equality. Only the base comparison and the type check
        /// count.
        /// </summary>
        protected override bool xEquals(Settings obj)
        {
            if (!base.xEquals(obj)) return false;
            return obj is NetworkStateItem || xRetNotEqual();
        }
        /// <summary>
        /// Matches xEquals by hashing only base data.
        /// </summary>
        protected override int xHashCode()
        {
            return base.xHashCode();
        }
        #endregion Protected Methods
        #region Classes

        /// <summary>
        /// One instance is shared by both maps of a link. IsActualParent is true for the link
        /// xCompile makes to the settings parent.
        /// </summary>
        public class AssociatedRelationship
        {
            public NetworkStateItem Parent { get; set; }

            public NetworkStateItem Child { get; set; }

            public bool IsActualParent { get; set; }
        }
        #endregion Classes
        #region Private Methods

        protected NetworkStateItem()
        {
        }
        #endregion Private Methods

        private NetworkStatus mStatus;
        private NetworkStateItem[] mChildren;
        private bool mLookForStatus = true; // we don't hard reset the pointer to the network status because not all children belong to a network status (temporarily at least), however they may if they are being tested offline

        /// <summary>
        /// Keyed by parent node. Combined adds and removes are forwarded to each value's Parent.
        /// </summary>
        private readonly Dictionary<NetworkStateItem, AssociatedRelationship> mAssociatedParents = new Dictionary<NetworkStateItem, AssociatedRelationship>();
        /// <summary>
        /// Keyed by child node. Used when recomputing CombinedSignificantState and when unlinking.
        /// </summary>
        private readonly Dictionary<NetworkStateItem, AssociatedRelationship> mAssociatedChildren = new Dictionary<NetworkStateItem, AssociatedRelationship>();
        private readonly List<ActiveState> mStates = new List<ActiveState>();
        /// <summary>
        /// Used as a set. The key is the state and the value is the same state. Count comparison
        /// detects duplicates.
        /// </summary>
        private readonly Dictionary<ActiveState, object> mCombinedStates = new Dictionary<ActiveState, object>();
        /// <summary>
        /// Aspects whose states are never stored here. Entries are added only, never removed.
        /// </summary>
        private List<ASPECT> mIgnoreAspects = new List<ASPECT>();
    }
}
