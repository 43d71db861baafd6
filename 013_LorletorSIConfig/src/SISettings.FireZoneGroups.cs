/*
 * Settings data types for fire-panel configuration: zone groups, raw panel data packets, loop
 * slaves with their channels, repeaters with channels and rules, and panel log entries, plus extra
 * members for output stages. Each type overrides the same Settings hooks: xNew makes an empty
 * instance, xCopyFrom copies values, xEquals compares values, xHashCode folds them into a hash,
 * and xEnumerateSubSettings yields child settings. Child lists are set through
 * xAssignAndRegCollection, so collections replaced by a copy are registered again. The
 * CreateMissing methods rebuild numbered lists so that each expected slot exists in ascending
 * order of Number.
 */
using System;
using System.Collections.Generic;

using Lorletor.Utils.XML;

using Lorletor.Utils;

namespace Lorletor.SI.Config {
    public partial class SISettings : SettingsIdentifiable {
        #region FireOutputStage
        public partial class FireOutputStage : Settings, IRequireAutoZGBuild {
            /// <summary>
            /// Trigger sources for an output stage, stored as bit values. AnyZoneGroup2Devices
            /// (0x09) has the same bits set as Zones (0x01) and Global (0x08) together, so a
            /// bitwise test for either of those flags also matches it.
            /// </summary>
            public enum TRIGGER {
                Zones       = 0x01,
                Panels      = 0x02,
                Devices     = 0x04,
                Global      = 0x08,
                AnyZoneGroup2Devices = 
                            0x09
            }

            #region SettingsList Implementation


            /// <summary>
            /// Folds the base hash and each stage value together with XOR, so two stages whose
            /// values are equal get equal hashes. The Allocated list is hashed through
            /// Collections.GetHashCode rather than by reference.
            /// </summary>
            protected override int xHashCode() {
                return base.xHashCode()
                    ^ Trigger.GetHashCode()
                    ^ Continuous.GetHashCode()
                    ^ DoubleKnock.GetHashCode()
                    ^ Delay.GetHashCode()
                    ^ MCPOverride.GetHashCode()
                    ^ DependencyTypeC.GetHashCode()
                    ^ Lorletor.Utils.XML.Collections.GetHashCode(Allocated)
                    ^ Number.GetHashCode()
                    ^ PulsingOffDuration.GetHashCode()
                    ^ PulsingOnDuration.GetHashCode()
                    ^ HasUserChosenAutoZGMode.GetHashCode()
                    ^ LastChosenZGWasAutoZGMode.GetHashCode()
                    ^ IsUsingAutomaticZoneGroups.GetHashCode()
                    ^ AreAutomaticZoneGroupsUnpacked.GetHashCode()
                    ;
            }

            /// <summary>
            /// Yields the base class's sub-settings first and then each allocation entry, so
            /// callers walking the tree reach the stage's own children after the inherited ones.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings() {
                foreach (ISettings i in base.xEnumerateSubSettings()) { yield return i; }

                foreach (ISettings i in sSafeEnumerate(Allocated)) { yield return i; }
            }
            #endregion
        }

        #endregion FireOutputStage


        #region FireZoneGroup
        /// <summary>
        /// Holds the full table of fire zone groups as one settings object whose only child list is
        /// Groups.
        /// </summary>
        public class FireZoneGroups : SettingsIdentifiable {
    
            #region Collection Definitions
            /// <summary>
            /// Backing field for Groups. It is written only through the property setter, so that
            /// each list is registered.
            /// </summary>
            SettingsList<FireZoneGroup> mGroups;

            /// <summary>
            /// Replacing the list goes through xAssignAndRegCollection, which keeps the
            /// registration of the list tied to this object. Assign a new list here rather than
            /// writing mGroups directly.
            /// </summary>
            public SettingsList<FireZoneGroup> Groups {
                get { return mGroups; }
                set { xAssignAndRegCollection(ref mGroups, value);}
            }
            #endregion
        
            /// <summary>
            /// Starts with an empty list. Call CreateMissingGroups to fill in the numbered slots.
            /// </summary>
            public FireZoneGroups() {
                Groups = new SettingsList<FireZoneGroup>();
            }
        
            /// <summary>
            /// Rebuilds Groups so that every number from 1 to 250 is present, in ascending order of
            /// Number. Existing groups are kept as the same objects. When two groups share a
            /// number, the one later in the list wins and the earlier one is dropped. Groups
            /// numbered outside 1..250 are kept and sorted in with the rest. Example: with groups 3
            /// and 1 present, the result holds 250 groups. Groups 1 and 3 are the original objects,
            /// and groups 2 and 4..250 are new defaults.
            /// </summary>
            public virtual void CreateMissingGroups() {
                SortedList<int, FireZoneGroup> lSorted
                    = new SortedList<int,FireZoneGroup>();

                // The SortedList both removes duplicate numbers, because the indexer overwrites,
                // and supplies the ascending order that is used when the list is added back.
                foreach (FireZoneGroup i in Groups) { lSorted[i.Number] = i; }
                // Groups is cleared only after lSorted holds references to every kept group, so
                // none of them are lost.
                Groups.Clear();

                for (int i = 1; i <= 250; ++i) {
                    if (!lSorted.ContainsKey(i)) {
                        // Number has to be set before ResetToDefault, because the reset creates
                        // the default allocation entry from Number.
                        FireZoneGroup z = new FireZoneGroup();
                        z.Number = i;
                        z.ResetToDefault(true); 
                        lSorted[i] = z;
                    }
                }
                // Enumerating a SortedList yields its keys in ascending order, so Groups ends up
                // sorted by Number.
                foreach (KeyValuePair<int, FireZoneGroup> i in lSorted) { Groups.Add(i.Value); }
            }

            /// <summary>
            /// Linear search that returns the first group with the given number, or null if there
            /// is none. With duplicates, the earliest one in list order is found.
            /// </summary>
            public FireZoneGroup FindGroup(int number) {

                foreach (FireZoneGroup i in Groups) {
                    if (i.Number == number) { return i; }
                }
                return null;
            }

            /// <summary>
            /// Resets every group in place. Each group keeps its Number and its comment unless
            /// resetComment is true.
            /// </summary>
            public void ResetAllToDefault(bool resetComment) {
                foreach (FireZoneGroup i in Groups) {
                    i.ResetToDefault(resetComment);
                }
            }

            #region SettingsList Implementation
            protected override ISettings xNew() { return new FireZoneGroups(); }

            /// <summary>
            /// Base values are copied first. If obj is not a FireZoneGroups, an
            /// InvalidCastException is thrown after the base copy has already run. The list is
            /// copied through sSafeCopy and assigned through the property, so the new list gets
            /// registered.
            /// </summary>
            protected override void xCopyFrom(Settings obj) {
                base.xCopyFrom(obj);
                FireZoneGroups xobj = obj as FireZoneGroups;
                if (xobj == null) {throw new InvalidCastException(); }

                Groups = sSafeCopy(xobj.Groups);
            }

            /// <summary>
            /// The base comparison runs first, and a type mismatch counts as not equal rather than
            /// throwing. Each failing path returns through xRetNotEqual.
            /// </summary>
            protected override bool xEquals(Settings obj) {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }
                FireZoneGroups xobj = obj as FireZoneGroups;
                if (xobj == null) {return xRetNotEqual(); }


                // Compares the two group lists with Collections.AllEquals instead of by reference.
                if (!Lorletor.Utils.XML.Collections.AllEquals(Groups, xobj.Groups)) { return xRetNotEqual(); } 
                return true;
            }

            /// <summary>
            /// Combines the base hash with a content hash of Groups, in line with xEquals.
            /// </summary>
            protected override int xHashCode() { 
                    return base.xHashCode()
                        ^ Lorletor.Utils.XML.Collections.GetHashCode(Groups)
                   ;
            }

            /// <summary>
            /// Yields the inherited sub-settings and then each group.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings() {
                foreach (ISettings i in base.xEnumerateSubSettings()) { yield return i; }

                foreach (ISettings i in sSafeEnumerate(Groups)) { yield return i; }
            }
            #endregion
        }

        /// <summary>
        /// One numbered fire zone group, with a comment and a list of allocation entries.
        /// </summary>
        public class FireZoneGroup : SettingsIdentifiable {

            /// <summary>
            /// Zero is named as the value meaning any panel.
            /// </summary>
            public const int ANY_PANEL  = 0;
            /// <summary>
            /// Named upper bound of 32 for allocation entries. ResetToDefault adds a single entry.
            /// </summary>
            public const int MAX_ALLOCATED = 32;
            
            #region Basic Settings
            public int Number {
                get;
                set;
            }

            public string Comment {
                get;
                set;
            }
            #endregion

            #region Collection Definitions
            /// <summary>
            /// Backing field for Allocated. Like the other lists in this file, it is replaced only
            /// through the property.
            /// </summary>
            SettingsList<AllocatedEntry> mAllocated;

            public SettingsList<AllocatedEntry> Allocated {
                get { return mAllocated; }
                set { xAssignAndRegCollection(ref mAllocated, value); }
            }
            #endregion

            /// <summary>
            /// A new group has Number 0 and no allocations until ResetToDefault or a copy fills it
            /// in.
            /// </summary>
            public FireZoneGroup() {
                Number = 0;
                Comment = string.Empty;
                Allocated = new SettingsList<AllocatedEntry>();
            }

            /// <summary>
            /// Replaces all allocations with one entry whose Zone equals this group's Number.
            /// Example: resetting group 7 leaves exactly one entry with Zone 7. The comment is
            /// cleared only when resetComment is true. Number must already be set, or the entry
            /// points at zone 0.
            /// </summary>
            public void ResetToDefault(bool resetComment) {
                // Existing allocations are cleared, so calling the method twice still leaves a
                // single entry.
                Allocated.Clear();
                if (resetComment) {
                    Comment = string.Empty;
                }
                AllocatedEntry  aeZone
                         = new AllocatedEntry();
                aeZone.Zone    = Number;

                Allocated.Add(aeZone);
            }

            #region SettingsList Implementation
            protected override ISettings xNew() { return new FireZoneGroup(); }

            /// <summary>
            /// Copies Number, Comment and a copy of the allocation list. A source of another type
            /// throws InvalidCastException after the base copy.
            /// </summary>
            protected override void xCopyFrom(Settings obj) {
                base.xCopyFrom(obj);
                FireZoneGroup xobj = obj as FireZoneGroup;
                if (xobj == null) {throw new InvalidCastException(); }

                Number = xobj.Number;
                Comment = xobj.Comment;
                Allocated = sSafeCopy(xobj.Allocated);
            }

            /// <summary>
            /// Groups are equal when base values, Number, Comment and every allocation entry match.
            /// object.Equals treats two null comments as equal.
            /// </summary>
            protected override bool xEquals(Settings obj) {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }
                FireZoneGroup xobj = obj as FireZoneGroup;
                if (xobj == null) {return xRetNotEqual(); }


                if (   !Number.Equals(xobj.Number)
                    || !object.Equals(Comment, xobj.Comment)) { return xRetNotEqual(); }

                if (!Lorletor.Utils.XML.Collections.AllEquals(Allocated, xobj.Allocated)) { return xRetNotEqual(); } 
                return true;
            }

            /// <summary>
            /// The comment is hashed with sSafeHash and the allocations with
            /// Collections.GetHashCode, covering the same members that xEquals compares.
            /// </summary>
            protected override int xHashCode() { 
                    return base.xHashCode()
                        ^ Number.GetHashCode()
                        ^ sSafeHash(Comment)
                        ^ Lorletor.Utils.XML.Collections.GetHashCode(Allocated)
                   ;
            }

            /// <summary>
            /// Yields the inherited sub-settings and then each allocation entry.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings() {
                foreach (ISettings i in base.xEnumerateSubSettings()) { yield return i; }

                foreach (ISettings i in sSafeEnumerate(Allocated)) { yield return i; }
            }
            #endregion
        }
        #endregion FireZoneGroup

        #region FirePanel


        /// <summary>
        /// A raw data packet for a panel, identified by ContextID and PacketID, with its payload
        /// kept as a list of bytes.
        /// </summary>
        public class FirePanelData : SettingsIdentifiable {

            public int ContextID {
                get;
                set;
            }
            public int PacketID {
                get;
                set;
            }
    
            #region Collection Definitions
            /// <summary>
            /// Backing field for the byte payload. It is replaced through the Data setter so that
            /// the list is registered.
            /// </summary>
            SettingsStructList<byte> mData;

            public SettingsStructList<byte> Data {
                get { return mData; }
                set { xAssignAndRegCollection(ref mData, value); }
            }
            #endregion

            /// <summary>
            /// Starts with both identifiers at 0 and an empty payload.
            /// </summary>
            public FirePanelData() {
                ContextID = 0;
                PacketID = 0;
                Data = new SettingsStructList<byte>();
            }

            #region SettingsList Implementation
            protected override ISettings xNew() { return new FirePanelData(); }

            /// <summary>
            /// Copies both identifiers and a copy of the payload list. A source of the wrong type
            /// throws InvalidCastException.
            /// </summary>
            protected override void xCopyFrom(Settings obj) {
                base.xCopyFrom(obj);
                FirePanelData xobj = obj as FirePanelData;
                if (xobj == null) {throw new InvalidCastException(); }

                ContextID = xobj.ContextID;
                PacketID = xobj.PacketID;
                Data = sSafeCopy(xobj.Data);
            }

            /// <summary>
            /// Packets are equal when both identifiers match and the payload bytes compare equal
            /// under Collections.AllEquals.
            /// </summary>
            protected override bool xEquals(Settings obj) {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }
                FirePanelData xobj = obj as FirePanelData;
                if (xobj == null) {return xRetNotEqual(); }


                if (   !ContextID.Equals(xobj.ContextID)
                    || !PacketID.Equals(xobj.PacketID)) { return xRetNotEqual(); }

                if (!Lorletor.Utils.XML.Collections.AllEquals(Data, xobj.Data)) { return xRetNotEqual(); } 
                return true;
            }

            /// <summary>
            /// Hashes both identifiers and the payload content, in line with xEquals.
            /// </summary>
            protected override int xHashCode() { 
                    return base.xHashCode()
                        ^ ContextID.GetHashCode()
                        ^ PacketID.GetHashCode()
                        ^ Lorletor.Utils.XML.Collections.GetHashCode(Data)
                   ;
            }
            #endregion
        }

        /// <summary>
        /// Container for a list of loop slaves.
        /// </summary>
        public class FireLoopFC : SettingsIdentifiable {
    
            #region Collection Definitions
            /// <summary>
            /// Backing field for Slaves. It is assigned only through the property setter.
            /// </summary>
            SettingsList<FireLoopFCSlave> mSlaves;

            public SettingsList<FireLoopFCSlave> Slaves {
                get { return mSlaves; }
                set { xAssignAndRegCollection(ref mSlaves, value);}
            }
            #endregion
        
            public FireLoopFC() {
                Slaves = new SettingsList<FireLoopFCSlave>();
            }

            #region SettingsList Implementation
            protected override ISettings xNew() { return new FireLoopFC(); }

            /// <summary>
            /// Replaces the slave list with a copy of the source list. A source of another type
            /// throws InvalidCastException.
            /// </summary>
            protected override void xCopyFrom(Settings obj) {
                base.xCopyFrom(obj);
                FireLoopFC xobj = obj as FireLoopFC;
                if (xobj == null) {throw new InvalidCastException(); }

                Slaves = sSafeCopy(xobj.Slaves);
            }

            /// <summary>
            /// Equal when the base values match and the slave lists compare equal under
            /// Collections.AllEquals.
            /// </summary>
            protected override bool xEquals(Settings obj) {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }
                FireLoopFC xobj = obj as FireLoopFC;
                if (xobj == null) {return xRetNotEqual(); }


                if (!Lorletor.Utils.XML.Collections.AllEquals(Slaves, xobj.Slaves)) { return xRetNotEqual(); } 
                return true;
            }

            /// <summary>
            /// Combines the base hash with a content hash of the slave list.
            /// </summary>
            protected override int xHashCode() { 
                    return base.xHashCode()
                        ^ Lorletor.Utils.XML.Collections.GetHashCode(Slaves)
                   ;
            }

            /// <summary>
            /// Yields the inherited sub-settings and then each slave.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings() {
                foreach (ISettings i in base.xEnumerateSubSettings()) { yield return i; }

                foreach (ISettings i in sSafeEnumerate(Slaves)) { yield return i; }
            }
            #endregion
        }

        /// <summary>
        /// One slave on a loop, with type, address, text, two password strings and a numbered list
        /// of channels.
        /// </summary>
        public class FireLoopFCSlave : SettingsIdentifiable {
            public int TypeID {
                get;
                set;
            }
            public int Address {
                get;
                set;
            }
            public string Text {
                get;
                set;
            }
            public string Password1 {
                get;
                set;
            }
            public string Password2 {
                get;
                set;
            }
    
            #region Collection Definitions
            /// <summary>
            /// Backing field for Channels. It is replaced through the Channels setter so that the
            /// list is registered.
            /// </summary>
            SettingsList<FireLoopFCChannel> mChannels;

            public SettingsList<FireLoopFCChannel> Channels {
                get { return mChannels; }
                set { xAssignAndRegCollection(ref mChannels, value); }
            }
            #endregion

            /// <summary>
            /// Starts with zeroed identifiers, empty strings and no channels. CreateMissingChannels
            /// fills in channels 1 to 6.
            /// </summary>
            public FireLoopFCSlave() {
                TypeID = 0;
                Address = 0;
                Text = string.Empty;
                Password1 = string.Empty;
                Password2 = string.Empty;
                Channels = new SettingsList<FireLoopFCChannel>(); 
            }
        
            /// <summary>
            /// Rebuilds Channels so that numbers 1 to 6 each exist, in ascending order. Existing
            /// channels are kept as the same objects, and for a duplicate number the later one
            /// wins. Channels numbered outside 1..6 are kept and sorted in. Example: with channel 2
            /// present, channels 1 and 3..6 are created and the list becomes 1..6.
            /// </summary>
            public void CreateMissingChannels() {
                SortedList<int, FireLoopFCChannel> lSorted
                    = new SortedList<int, FireLoopFCChannel>();

                // Duplicate numbers collapse here because the SortedList indexer overwrites the
                // earlier entry.
                foreach (FireLoopFCChannel i in Channels) { lSorted[i.Number] = i; }
                Channels.Clear();

                for (int i = 1; i <= 6; ++i) {

                    if (!lSorted.ContainsKey(i)) {
                        FireLoopFCChannel c = new FireLoopFCChannel();
                        c.Number = i;
                        // StageCount is set to 0 before CreateMissingStages is called, so the new
                        // channel's output stages are built from that count.
                        c.Output.StageCount = 0;
                        c.Output.CreateMissingStages();
                        lSorted[i] = c;
                    }
                }
                // Enumeration of SortedList is in ascending key order, which orders the rebuilt
                // list by Number.
                foreach (KeyValuePair<int, FireLoopFCChannel> i in lSorted) { Channels.Add(i.Value); }
            }

            #region SettingsList Implementation
            protected override ISettings xNew() { return new FireLoopFCSlave(); }

            /// <summary>
            /// Copies the scalar fields and strings directly, and copies the channel list through
            /// sSafeCopy. A source of another type throws InvalidCastException after the base copy.
            /// </summary>
            protected override void xCopyFrom(Settings obj) {
                base.xCopyFrom(obj);
                FireLoopFCSlave xobj = obj as FireLoopFCSlave;
                if (xobj == null) {throw new InvalidCastException(); }

                TypeID = xobj.TypeID;
                Address = xobj.Address;
                Text = xobj.Text;
                Password1 = xobj.Password1;
                Password2 = xobj.Password2;
                Channels = sSafeCopy(xobj.Channels);
            }

            /// <summary>
            /// All five scalar and string fields must match, then the channel lists must compare
            /// equal. String comparisons go through object.Equals, so two null strings count as
            /// equal.
            /// </summary>
            protected override bool xEquals(Settings obj) {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }
                FireLoopFCSlave xobj = obj as FireLoopFCSlave;
                if (xobj == null) {return xRetNotEqual(); }


                if (   !TypeID.Equals(xobj.TypeID)
                    || !Address.Equals(xobj.Address)
                    || !object.Equals(Text, xobj.Text)
                    || !object.Equals(Password1, xobj.Password1)
                    || !object.Equals(Password2, xobj.Password2)) { return xRetNotEqual(); }

                if (!Lorletor.Utils.XML.Collections.AllEquals(Channels, xobj.Channels)) { return xRetNotEqual(); } 
                return true;
            }

            /// <summary>
            /// Strings are hashed through sSafeHash and channels by content, covering the members
            /// that xEquals compares.
            /// </summary>
            protected override int xHashCode() { 
                    return base.xHashCode()
                        ^ TypeID.GetHashCode()
                        ^ Address.GetHashCode()
                        ^ sSafeHash(Text)
                        ^ sSafeHash(Password1)
                        ^ sSafeHash(Password2)
                        ^ Lorletor.Utils.XML.Collections.GetHashCode(Channels)
                   ;
            }

            /// <summary>
            /// Yields the inherited sub-settings and then each channel.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings() {
                foreach (ISettings i in base.xEnumerateSubSettings()) { yield return i; }

                foreach (ISettings i in sSafeEnumerate(Channels)) { yield return i; }
            }
            #endregion
        }

        /// <summary>
        /// One numbered channel of a loop slave. It has optional target and confirm addresses, each
        /// a panel, loop and address triple switched on by UseTarget or UseConfirm, and a single
        /// FireOutput.
        /// </summary>
        public class FireLoopFCChannel : SettingsIdentifiable {
            public bool Enabled {
                get;
                set;
            }
            public int Number {
                get;
                set;
            }
            public string Text {
                get;
                set;
            }
            public bool UseTarget {
                get;
                set;
            }
            public int TargetPanel {
                get;
                set;
            }
            public int TargetLoop {
                get;
                set;
            }
            public int TargetAddress {
                get;
                set;
            }
            public bool UseConfirm {
                get;
                set;
            }
            public int ConfirmPanel {
                get;
                set;
            }
            public int ConfirmLoop {
                get;
                set;
            }
            public int ConfirmAddress {
                get;
                set;
            }
            /// <summary>
            /// A plain property, unlike the list members. The output is not set through
            /// xAssignAndRegCollection, and the hooks below handle it as a single child object.
            /// </summary>
            public FireOutput Output {
                get;
                set;
            }

            /// <summary>
            /// All fields start at zero, false or empty, and a fresh FireOutput is created so that
            /// Output is not null on a new channel.
            /// </summary>
            public FireLoopFCChannel() {
                Enabled = false;
                Number = 0;
                Text = string.Empty;
                UseTarget = false;
                TargetPanel = 0;
                TargetLoop = 0;
                TargetAddress = 0;
                UseConfirm = false;
                ConfirmPanel = 0;
                ConfirmLoop = 0;
                ConfirmAddress = 0;

                Output = new FireOutput();
            }

            #region SettingsList Implementation
            protected override ISettings xNew() { return new FireLoopFCChannel(); }

            /// <summary>
            /// Copies every scalar field directly, and copies Output through sSafeCopy so the two
            /// channels do not share the output object. A source of another type throws
            /// InvalidCastException.
            /// </summary>
            protected override void xCopyFrom(Settings obj) {
                base.xCopyFrom(obj);
                FireLoopFCChannel xobj = obj as FireLoopFCChannel;
                if (xobj == null) {throw new InvalidCastException(); }

                Enabled = xobj.Enabled;
                Number = xobj.Number;
                Text = xobj.Text;
                UseTarget = xobj.UseTarget;
                TargetPanel = xobj.TargetPanel;
                TargetLoop = xobj.TargetLoop;
                TargetAddress = xobj.TargetAddress;
                UseConfirm = xobj.UseConfirm;
                ConfirmPanel = xobj.ConfirmPanel;
                ConfirmLoop = xobj.ConfirmLoop;
                ConfirmAddress = xobj.ConfirmAddress;
                Output = sSafeCopy(xobj.Output);
            }

            /// <summary>
            /// Compares every field in the same order as they are declared. Output is compared with
            /// object.Equals, which calls the output's own Equals when both are non-null, and
            /// treats two null outputs as equal.
            /// </summary>
            protected override bool xEquals(Settings obj) {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }
                FireLoopFCChannel xobj = obj as FireLoopFCChannel;
                if (xobj == null) {return xRetNotEqual(); }

                 
                if (   !Enabled.Equals(xobj.Enabled)
                    || !Number.Equals(xobj.Number)
                    || !object.Equals(Text, xobj.Text)
                    || !UseTarget.Equals(xobj.UseTarget)
                    || !TargetPanel.Equals(xobj.TargetPanel)
                    || !TargetLoop.Equals(xobj.TargetLoop)
                    || !TargetAddress.Equals(xobj.TargetAddress)
                    || !UseConfirm.Equals(xobj.UseConfirm)
                    || !ConfirmPanel.Equals(xobj.ConfirmPanel)
                    || !ConfirmLoop.Equals(xobj.ConfirmLoop)
                    || !ConfirmAddress.Equals(xobj.ConfirmAddress)
                    || !object.Equals(Output, xobj.Output)) { return xRetNotEqual(); }

                return true;
            }

            /// <summary>
            /// Hashes each field compared in xEquals. Output goes through sSafeHash, as the strings
            /// do.
            /// </summary>
            protected override int xHashCode() { 
                    return base.xHashCode()
                        ^ Enabled.GetHashCode()
                        ^ Number.GetHashCode()
                        ^ sSafeHash(Text)
                        ^ UseTarget.GetHashCode()
                        ^ TargetPanel.GetHashCode()
                        ^ TargetLoop.GetHashCode()
                        ^ TargetAddress.GetHashCode()
                        ^ UseConfirm.GetHashCode()
                        ^ ConfirmPanel.GetHashCode()
                        ^ ConfirmLoop.GetHashCode()
                        ^ ConfirmAddress.GetHashCode()
                        ^ sSafeHash(Output)
                   ;
            }

            /// <summary>
            /// Yields Output as the single child after the inherited sub-settings. When Output is
            /// null it is skipped, so callers walking the tree never receive null here.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings() {
                foreach (ISettings i in base.xEnumerateSubSettings()) { yield return i; }

                if (Output != null) { yield return Output; }
            }
            #endregion
        }

        /// <summary>
        /// A repeater with a type value and a list of numbered channels.
        /// </summary>
        public class FireRepeater : SettingsIdentifiable {
    
            #region Collection Definitions
            /// <summary>
            /// Backing field for Channels. It is replaced only through the property setter.
            /// </summary>
            SettingsList<FireRepeaterChannel> mChannels;

            public SettingsList<FireRepeaterChannel> Channels {
                get { return mChannels; }
                set { xAssignAndRegCollection(ref mChannels, value);}
            }
            #endregion
        
            public int Type {
                get;
                set;
            }

            /// <summary>
            /// Type starts at 0xFF and the channel list starts empty.
            /// </summary>
            public FireRepeater() {
                Channels = new SettingsList<FireRepeaterChannel>();
                Type = 0xFF;
            }

            /// <summary>
            /// Adds any channel numbered 1 to req that FindChannel does not find, then sorts the
            /// whole list by Number. Unlike the zone-group rebuild, existing entries, duplicates
            /// and numbers above req stay in the list. Example: with channel 3 present and req 4,
            /// channels 1, 2 and 4 are added and the list becomes 1, 2, 3, 4. When req is 0 or
            /// less, nothing is added but the list is still sorted.
            /// </summary>
            public virtual void CreateMissingChannels(int req) {
                // Creates the list if it is null, so both FindChannel and Add below have a list to
                // work on.
                if (Channels == null) { Channels = new SettingsList<FireRepeaterChannel>();}

                for (int i = 1; i <= req; ++i) {
                    // Each lookup is a linear scan, so building req channels scans the list up to
                    // req times.
                    if (FindChannel(i) == null) {
                        FireRepeaterChannel lNew = new FireRepeaterChannel();
                        lNew.Number = i;
                        Channels.Add(lNew);
                    }
                }
                // The sort runs after all additions, because new channels are appended at the end
                // of the list.
                Channels.Sort((lhs, rhs) => {
                        return lhs.Number.CompareTo(rhs.Number);
                    }
                );
            }

            /// <summary>
            /// Returns the first channel with the given number, or null if there is none.
            /// </summary>
            public virtual FireRepeaterChannel FindChannel(int number) {

                foreach (FireRepeaterChannel i in Channels) {
                    if (i.Number == number) { return i; }
                }
                return null;
            }

            #region SettingsList Implementation
            protected override ISettings xNew() { return new FireRepeater(); }

            /// <summary>
            /// Copies Type and a copy of the channel list. A source of another type throws
            /// InvalidCastException.
            /// </summary>
            protected override void xCopyFrom(Settings obj) {
                base.xCopyFrom(obj);
                FireRepeater xobj = obj as FireRepeater;
                if (xobj == null) {throw new InvalidCastException(); }

                Type = xobj.Type;
                Channels = sSafeCopy(xobj.Channels);
            }

            /// <summary>
            /// Equal when Type matches and the channel lists compare equal under
            /// Collections.AllEquals.
            /// </summary>
            protected override bool xEquals(Settings obj) {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }
                FireRepeater xobj = obj as FireRepeater;
                if (xobj == null) {return xRetNotEqual(); }


                if (!Type.Equals(xobj.Type)) { return xRetNotEqual(); }

                if (!Lorletor.Utils.XML.Collections.AllEquals(Channels, xobj.Channels)) { return xRetNotEqual(); } 
                return true;
            }

            /// <summary>
            /// Combines the base hash, Type and the channel content hash.
            /// </summary>
            protected override int xHashCode() { 
                    return base.xHashCode()
                        ^ Type.GetHashCode()
                        ^ Lorletor.Utils.XML.Collections.GetHashCode(Channels)
                   ;
            }

            /// <summary>
            /// Yields the inherited sub-settings and then each channel.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings() {
                foreach (ISettings i in base.xEnumerateSubSettings()) { yield return i; }

                foreach (ISettings i in sSafeEnumerate(Channels)) { yield return i; }
            }
            #endregion
        }

        /// <summary>
        /// One numbered repeater channel, whose rules are combined by the Logic value.
        /// </summary>
        public class FireRepeaterChannel : SettingsIdentifiable {
            /// <summary>
            /// The two ways of combining the channel's rules. Logic stores one of these values as
            /// an int.
            /// </summary>
            public enum LOGIC {
                Or  = 0x00,
                And = 0x01
            }
    
            #region Collection Definitions
            /// <summary>
            /// Backing field for Rules. It is assigned only through the Rules setter.
            /// </summary>
            SettingsList<FireRepeaterRule> mRules;

            public SettingsList<FireRepeaterRule> Rules {
                get { return mRules; }
                set { xAssignAndRegCollection(ref mRules, value);}
            }
            #endregion
            /// <summary>
            /// Held as an int rather than as LOGIC, so a value outside the enum is stored and
            /// compared as it stands.
            /// </summary>
            public int Logic {
                get;
                set;
            }

            public int Number {
                get;
                set;
            }

            /// <summary>
            /// New channels start with no rules, Or logic and Number 0. CreateMissingChannels sets
            /// Number after construction.
            /// </summary>
            public FireRepeaterChannel() {

                Rules = new SettingsList<FireRepeaterRule>();
                Logic = (int)FireRepeaterChannel.LOGIC.Or;
                Number = 0;
            }

            #region SettingsList Implementation
            protected override ISettings xNew() { return new FireRepeaterChannel(); }

            /// <summary>
            /// Copies Logic, Number and a copy of the rule list. A source of another type throws
            /// InvalidCastException.
            /// </summary>
            protected override void xCopyFrom(Settings obj) {
                base.xCopyFrom(obj);
                FireRepeaterChannel xobj = obj as FireRepeaterChannel;
                if (xobj == null) {throw new InvalidCastException(); }

                Logic = xobj.Logic;
                Number = xobj.Number;
                Rules = sSafeCopy(xobj.Rules);
            }

            /// <summary>
            /// Equal when Logic, Number and every rule match.
            /// </summary>
            protected override bool xEquals(Settings obj) {
                if (!base.xEquals(obj)) { return xRetNotEqual(); }
                FireRepeaterChannel xobj = obj as FireRepeaterChannel;
                if (xobj == null) {return xRetNotEqual(); }


                if (   !Logic.Equals(xobj.Logic)
                    || !Number.Equals(xobj.Number)) { return xRetNotEqual(); }

                if (!Lorletor.Utils.XML.Collections.AllEquals(Rules, xobj.Rules)) { return xRetNotEqual(); } 
                return true;
            }

            /// <summary>
            /// Hashes Logic, Number and the rule list content.
            /// </summary>
            protected override int xHashCode() { 
                    return base.xHashCode()
                        ^ Logic.GetHashCode()
                        ^ Number.GetHashCode()
                        ^ Lorletor.Utils.XML.Collections.GetHashCode(Rules)
                   ;
            }

            /// <summary>
            /// Yields the inherited sub-settings and then each rule.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings() {
                foreach (ISettings i in base.xEnumerateSubSettings()) { yield return i; }

                foreach (ISettings i in sSafeEnumerate(Rules)) { yield return i; }
            }
            #endregion
        }

        /// <summary>
        /// One input condition of a repeater channel: an input type together with a panel, loop,
        /// address and zone. It derives from Settings rather than SettingsIdentifiable.
        /// </summary>
        public class FireRepeaterRule : Settings {
            public int InputType {
                get;
                set;
            }
            public int Panel {
                get;
                set;
            }
            public int Loop {
                get;
                set;
            }
            public int Address {
                get;
                set;
            }
            public int Zone {
                get;
                set;
            }

            /// <summary>
            /// InputType starts at 1, and the location fields all start at 0.
            /// </summary>
            public FireRepeaterRule() {
                InputType = 1;
                Panel = 0;
                Loop = 0;
                Address = 0;
                Zone = 0;
            }

            #region SettingsList Implementation
            protected override ISettings xNew() { return new FireRepeaterRule(); }

            /// <summary>
            /// Copies all five fields after the base copy. A source of another type throws
            /// InvalidCastException.
            /// </summary>
            protected override void xCopyFrom(Settings obj) {
                base.xCopyFrom(obj);
                FireRepeaterRule xobj = obj as FireRepeaterRule;
                if (xobj == null) {throw new InvalidCastException(); }

                InputType = xobj.InputType;
                Panel = xobj.Panel;
                Loop = xobj.Loop;
                Address = xobj.Address;
                Zone = xobj.Zone;
            }

            /// <summary>
            /// Rules are equal only when all five fields match, after the base comparison.
            /// </summary>
            protected override bool xEquals(Settings obj) {
                if (!base.xEquals(obj)) {return xRetNotEqual(); }
                FireRepeaterRule xobj = obj as FireRepeaterRule;
                if (xobj == null) {return xRetNotEqual(); }


                if (   !InputType.Equals(xobj.InputType)
                    || !Panel.Equals(xobj.Panel)
                    || !Loop.Equals(xobj.Loop)
                    || !Address.Equals(xobj.Address)
                    || !Zone.Equals(xobj.Zone)) { return xRetNotEqual(); }
                return true;
            }

            /// <summary>
            /// Hashes all five fields together with the base hash.
            /// </summary>
            protected override int xHashCode() { 
                    return base.xHashCode()
                        ^ InputType.GetHashCode()
                        ^ Panel.GetHashCode()
                        ^ Loop.GetHashCode()
                        ^ Address.GetHashCode()
                        ^ Zone.GetHashCode()
                   ;
            }
            #endregion
        }

        public partial class FirePanelLogEntry : Settings {

            /// <summary>
            /// Starts at DateTime.MinValue.
            /// </summary>
            public DateTime Time {
                get;
                set;
            }

            public string Content {
                get;
                set;
            }
            /// <summary>
            /// A new entry has Time set to DateTime.MinValue and empty Content.
            /// </summary>
            public FirePanelLogEntry() {
                Time = DateTime.MinValue;
                Content = string.Empty;
            }

            #region SettingsList Implementation
            protected override ISettings xNew() { return new FirePanelLogEntry(); }

            /// <summary>
            /// Copies Time and Content after the base copy. A source of another type throws
            /// InvalidCastException.
            /// </summary>
            protected override void xCopyFrom(Settings obj) {
                base.xCopyFrom(obj);
                FirePanelLogEntry xobj = obj as FirePanelLogEntry;
                if (xobj == null) {throw new InvalidCastException(); }

                Time = xobj.Time;
                Content = xobj.Content;
            }

            #endregion
        }
        #endregion

    }
}
