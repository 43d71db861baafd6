/*
 * Defines the settings objects for fire panel configuration: a panel log with its entries,
 * FireLCEstDevice rows with extra products, the FireARO block with its slaves, and numbered input
 * and output sets of allocated devices. Most classes follow one override pattern. xNew makes a
 * blank instance, and xCopyFrom copies base state and then the typed fields. xEquals checks the
 * base, then the type, then the fields, and xHashCode XORs the same fields. xEnumerateSubSettings
 * yields the base children before the owned child settings. Every collection property is assigned
 * through xAssignAndRegCollection, in constructors and when copying, while FireInputSets and
 * FireOutputSets number new sets from NextNumber and look sets up by device, zone or panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorletor.Utils.XML;
using Lorletor.Utils;

namespace Lorletor.SI.Config
{
    public partial class SISettings
    {
        public partial class FirePanelLogEntry : Settings
        {
            #region Settings implementation

            /// <summary>
            /// Equal only when the base check passes, obj is a FirePanelLogEntry, and both Time and
            /// Content match. Because &amp;&amp; binds tighter than ||, xRetNotEqual is reached
            /// only when one of the two comparisons fails, and its result then becomes the answer.
            /// </summary>
            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return xRetNotEqual();

                FirePanelLogEntry objTyped = obj as FirePanelLogEntry;
                if (objTyped == null)
                    return xRetNotEqual();

                return Time.Equals(objTyped.Time) && Equals(Content, objTyped.Content) || xRetNotEqual();
            }

            /// <summary>
            /// XORs the base hash with the hashes of Time and Content, the same fields xEquals
            /// compares, so entries that xEquals accepts produce the same value as long as their
            /// base parts do.
            /// </summary>
            protected override int xHashCode()
            {
                return base.xHashCode() ^ Time.GetHashCode() ^ sSafeHash(Content);
            }

            #endregion
        }
        
        /// <summary>
        /// A log stamped with Created and a free-text Comment that owns a list of FirePanelLogEntry
        /// items; the entries are its only child settings and are compared element by element.
        /// </summary>
        public class FirePanelLog : SettingsIdentifiable
        {
            #region Public and private properties

            public DateTime Created { get; set; }

            /// <summary>
            /// Kept out of XML directly: serialization reads and writes _RawComment instead, under
            /// the element name Comment, escaping line breaks on write and restoring them on read.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public string Comment { get; set; }

            [System.Xml.Serialization.XmlElement("Comment")]
            public string _RawComment
            {
                get { return Comment.EscapeLineBreaks(); }
                set { Comment = value.DeEscapeLineBreaks(); }
            }

            private SettingsList<FirePanelLogEntry> mLogEntries;
            public SettingsList<FirePanelLogEntry> LogEntries
            {
                get { return mLogEntries; }
                // Goes through xAssignAndRegCollection with the backing field by ref; the
                // constructor and xCopyFrom both assign through this property, so every new list
                // takes the same path instead of landing in mLogEntries directly.
                set { xAssignAndRegCollection(ref mLogEntries, value); }
            }

            #endregion 

            #region Constructor(s)

            /// <summary>
            /// Created starts at DateTime.MinValue and Comment at an empty string, so _RawComment
            /// has a string to escape on a fresh object, and the entry list starts empty rather
            /// than null.
            /// </summary>
            public FirePanelLog()
            {
                Created = DateTime.MinValue;
                Comment = string.Empty;
                LogEntries = new SettingsList<FirePanelLogEntry>();
            }

            #endregion

            #region Settings Implementation

            protected override ISettings xNew()
            {
                return new FirePanelLog();
            }

            /// <summary>
            /// base.xCopyFrom runs before the type check, so a source that isn't a FirePanelLog
            /// throws InvalidCastException after the base part is already copied. Created and
            /// Comment are assigned directly; the entry list goes through sSafeCopy and the
            /// property setter.
            /// </summary>
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);

                FirePanelLog objTyped = obj as FirePanelLog;
                if (objTyped == null)
                    throw new InvalidCastException();

                Created = objTyped.Created;
                Comment = objTyped.Comment;
                LogEntries = sSafeCopy(objTyped.LogEntries);
            }

            /// <summary>
            /// Checks in order: base, type, Created with Comment, then the entry lists through
            /// AllEquals. The first failing step returns xRetNotEqual, so the list comparison runs
            /// only when everything before it matched.
            /// </summary>
            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return xRetNotEqual();

                FirePanelLog objTyped = obj as FirePanelLog;
                if (objTyped == null)
                    return xRetNotEqual();

                if (!(Created.Equals(objTyped.Created) && Equals(Comment, objTyped.Comment)))
                    return xRetNotEqual();

                return (LogEntries.AllEquals(objTyped.LogEntries)) || xRetNotEqual();
            }

            /// <summary>
            /// Combines the same four parts xEquals compares. XOR ignores order, so the position of
            /// each term doesn't change the result.
            /// </summary>
            protected override int xHashCode()
            {
                return base.xHashCode() ^ Created.GetHashCode() ^ sSafeHash(Comment) ^ Collections.GetHashCode(LogEntries);
            }

            /// <summary>
            /// Lazy iterator: base children come first, then each log entry, and nothing runs until
            /// the caller enumerates.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings setting in base.xEnumerateSubSettings())
                    yield return setting;
                foreach (ISettings setting in sSafeEnumerate(LogEntries))
                    yield return setting;

                yield break;
            }
            #endregion
        }

        /// <summary>
        /// One device line with a type, product code, config text, amount and spur values, plus a
        /// list of FireLCAddable extra products that are its only child settings.
        /// </summary>
        public class FireLCEstDevice : Settings
        {
            #region Properties

            public int DeviceTypeID { get; set; }

            public string ProductCode { get; set; }

            public string Config { get; set; }

            public int Amount {get; set;}

            public int SpurLength { get; set; }

            public int SpurDevicesInAlarm { get; set; }

        
            private SettingsList<FireLCAddable> mExtraProds = null;
            public SettingsList<FireLCAddable> ExtraProds
            {
                get { return mExtraProds; }
                set
                {
                    xAssignAndRegCollection(ref this.mExtraProds, value);
                }
            }


            #endregion // Properties

            #region Constructors

            public FireLCEstDevice()
            {
                DeviceTypeID = 0;
                ProductCode = string.Empty;
                this.Config = string.Empty;
                Amount = 0;
                SpurLength = 0;
                // SpurDevicesInAlarm is the only number here that doesn't start at zero: a new
                // device starts with 2.
                SpurDevicesInAlarm = 2;
                // Set through the property so xAssignAndRegCollection handles the initial list,
                // the same way xCopyFrom handles a copied one.
                ExtraProds = new SettingsList<FireLCAddable>();
            }

            #endregion // Constructors


            #region Interface : Settings

            protected override ISettings xNew()
            {
                return new FireLCEstDevice();
            }

            /// <summary>
            /// Scalars and strings are assigned directly, and ExtraProds goes through sSafeCopy. A
            /// source of another type throws InvalidCastException after base.xCopyFrom has already
            /// run.
            /// </summary>
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);

                FireLCEstDevice objTyped = obj as FireLCEstDevice;
                if (objTyped == null)
                    throw new InvalidCastException();

                DeviceTypeID = objTyped.DeviceTypeID;
                ProductCode = objTyped.ProductCode;
                this.Config = objTyped.Config;
                Amount = objTyped.Amount;
                SpurLength = objTyped.SpurLength;
                SpurDevicesInAlarm = objTyped.SpurDevicesInAlarm;
                ExtraProds = sSafeCopy(objTyped.ExtraProds);
            }

            /// <summary>
            /// All six scalar fields must match before the ExtraProds lists are compared; the
            /// strings use two-argument Equals and the ints use Equals.
            /// </summary>
            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return xRetNotEqual();

                FireLCEstDevice objTyped = obj as FireLCEstDevice;
                if (objTyped == null)
                    return xRetNotEqual();

                if (!(DeviceTypeID.Equals(objTyped.DeviceTypeID) &&
                    Equals(ProductCode, objTyped.ProductCode) &&
                    Equals(Config, objTyped.Config) &&
                    Amount.Equals(objTyped.Amount) &&
                    SpurLength.Equals(objTyped.SpurLength) &&
                    SpurDevicesInAlarm.Equals(objTyped.SpurDevicesInAlarm)))
                    return xRetNotEqual();

                return ExtraProds.AllEquals(objTyped.ExtraProds) || xRetNotEqual();
            }

            /// <summary>
            /// int.GetHashCode returns the value itself, so an Amount of 4 adds 4 into the XOR. The
            /// strings go through sSafeHash and the product list through Collections.GetHashCode,
            /// matching the fields xEquals compares.
            /// </summary>
            protected override int xHashCode()
            {
                return base.xHashCode() 
                    ^ DeviceTypeID.GetHashCode() 
                    ^ sSafeHash(ProductCode) 
                    ^ sSafeHash(Config) 
                    ^ Amount.GetHashCode()
                    ^ SpurLength.GetHashCode()
                    ^ SpurDevicesInAlarm.GetHashCode()
                    ^ Collections.GetHashCode(ExtraProds)
                    ;
            }

            /// <summary>
            /// Yields base children, then each extra product; scalar fields are not settings and
            /// are not yielded.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings setting in (base.xEnumerateSubSettings()))
                    yield return setting;
                foreach (ISettings setting in sSafeEnumerate(ExtraProds))
                    yield return setting;
                yield break;
            }

            #endregion

        }

        /// <summary>
        /// An amount of one product code; it owns no child settings, so it keeps the inherited
        /// xEnumerateSubSettings.
        /// </summary>
        public class FireLCAddable : Settings
        {
            #region Properties

            public int Amount { get; set; }

            public string ProductCode { get; set; }

            #endregion

            #region Constructors

            public FireLCAddable()
            {
                Amount = 0;
                ProductCode = string.Empty;
            }

            #endregion

            #region Interface : Settings

            protected override ISettings xNew()
            {
                return new FireLCAddable();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FireLCAddable objTyped = obj as FireLCAddable;
                if (objTyped == null)
                    throw new InvalidCastException();

                Amount = objTyped.Amount;
                ProductCode = objTyped.ProductCode;
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return xRetNotEqual();

                FireLCAddable objTyped = obj as FireLCAddable;
                if (objTyped == null)
                    return xRetNotEqual();

                // Amount is compared with == and ProductCode with two-argument Equals, and only a
                // mismatch reaches xRetNotEqual.
                return (Amount == objTyped.Amount &&
                    Equals(ProductCode, objTyped.ProductCode)) || xRetNotEqual() ;
            }

            protected override int xHashCode()
            {
                return base.xHashCode()
                    ^ Amount.GetHashCode()
                    ^ sSafeHash(ProductCode)
                    ;
            }

            #endregion
        }

        #region class FireARO

        /// <summary>
        /// Timing and mode settings with a list of zone numbers and a list of slave devices. The
        /// mode fields are plain ints rather than the enums declared inside, so any int is stored
        /// as given.
        /// </summary>
        public class FireARO : SettingsIdentifiable
        {
            /// <summary>
            /// Numbered 0 to 5 with the zone and address forms alternating: even values are by zone
            /// and odd values are by address.
            /// </summary>
            public enum AUTOMATICS_MODE
            {
                DoubleKnockByZone = 0,
                DoubleKnockByAddress = 1,
                FirstFireByZone = 2,
                FirstFireByAddress = 3,
                TripleKnockByZone = 4,
                TripleKnockByAddress = 5,
            }

            public enum ISOLATE_BUTTON_ACTIVATION
            {
                Toggle = 0,
                PressAndHold = 1,
            }

            public enum ACF_ACTIVATION
            {
                AtStage2 = 0,
                AtStage1And2 = 1,
                AtAgentReleaseOutput = 2,
            }

            /// <summary>
            /// Defaults to 0, the same number as DoubleKnockByZone; the property does no range
            /// check.
            /// </summary>
            public int AutomaticsMode { get; set; }

            public int AutomaticsDelaySecs { get; set; }
            public int ManualDelaySecs { get; set; }
            public int DurationSecs { get; set; }
            public int InterlockTimeoutSecs { get; set; }
            public int ACFActivationMode { get; set; }
            public bool SignOutputLatch { get; set; }
            public bool IsolateBtnResetsDelay { get; set; }
            public int IsolateBtnMode { get; set; }
            
            #region Properties

            /// <summary>
            /// Holds plain ints, which are not ISettings, so xEnumerateSubSettings doesn't yield
            /// them, although xEquals and xHashCode include the list.
            /// </summary>
            private SettingsStructList<int> mAddressZones = null;
            public SettingsStructList<int> AddressZones
            {
                get { return mAddressZones; }
                set
                {
                    xAssignAndRegCollection(ref this.mAddressZones, value);
                }
            }

            private SettingsList<FireAROSlave> mSlaves = null;
            public SettingsList<FireAROSlave> Slaves
            {
                get { return mSlaves; }
                set
                {
                    xAssignAndRegCollection(ref this.mSlaves, value);
                }
            }

            #endregion

            #region Constructors

            public FireARO()
            {
                AutomaticsMode = 0;
                AutomaticsDelaySecs = 0;
                ManualDelaySecs = 0;
                DurationSecs = 0;
                // InterlockTimeoutSecs starts at 10 and IsolateBtnResetsDelay at true; every other
                // scalar starts at zero or false.
                InterlockTimeoutSecs = 10;
                ACFActivationMode = 0;
                SignOutputLatch = false;
                IsolateBtnResetsDelay = true;
                IsolateBtnMode = 0;
                AddressZones = new SettingsStructList<int>();
                Slaves = new SettingsList<FireAROSlave>();
            }

            #endregion

            #region Interface : Settings

            protected override ISettings xNew()
            {
                return new FireARO();
            }

            /// <summary>
            /// Copies the nine scalars directly and both lists through sSafeCopy. A source that
            /// isn't a FireARO throws InvalidCastException after base state has been copied.
            /// </summary>
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);

                FireARO objTyped = obj as FireARO;
                if (objTyped == null)
                    throw new InvalidCastException();

                AutomaticsMode = objTyped.AutomaticsMode;
                AutomaticsDelaySecs = objTyped.AutomaticsDelaySecs;
                ManualDelaySecs = objTyped.ManualDelaySecs;
                DurationSecs = objTyped.DurationSecs;
                ACFActivationMode = objTyped.ACFActivationMode;
                SignOutputLatch = objTyped.SignOutputLatch;
                IsolateBtnResetsDelay = objTyped.IsolateBtnResetsDelay;
                IsolateBtnMode = objTyped.IsolateBtnMode;
                InterlockTimeoutSecs = objTyped.InterlockTimeoutSecs;
                AddressZones = sSafeCopy(objTyped.AddressZones);
                Slaves = sSafeCopy(objTyped.Slaves);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return xRetNotEqual();

                FireARO objTyped = obj as FireARO;
                if (objTyped == null)
                    return xRetNotEqual();

                // Any one of the nine scalar fields differing ends the check before either list is
                // compared; AddressZones is then compared before Slaves.
                if ((!AutomaticsMode.Equals(objTyped.AutomaticsMode) ||
                        !AutomaticsDelaySecs.Equals(objTyped.AutomaticsDelaySecs) ||
                        !ManualDelaySecs.Equals(objTyped.ManualDelaySecs) ||
                        !DurationSecs.Equals(objTyped.DurationSecs) ||
                        !ACFActivationMode.Equals(objTyped.ACFActivationMode) ||
                        !SignOutputLatch.Equals(objTyped.SignOutputLatch) ||
                        !IsolateBtnResetsDelay.Equals(objTyped.IsolateBtnResetsDelay) ||
                        !IsolateBtnMode.Equals(objTyped.IsolateBtnMode) ||
                        !InterlockTimeoutSecs.Equals(objTyped.InterlockTimeoutSecs)))
                    return xRetNotEqual();

                if (!AddressZones.AllEquals(objTyped.AddressZones))
                    return xRetNotEqual();

                return (Slaves.AllEquals(objTyped.Slaves)) || xRetNotEqual();
            }

            /// <summary>
            /// Covers the same nine scalars and two lists as xEquals. InterlockTimeoutSecs sits
            /// last, but XOR gives the same value in any order.
            /// </summary>
            protected override int xHashCode()
            {
                return base.xHashCode() 
                    ^ AutomaticsMode.GetHashCode() 
                    ^ AutomaticsDelaySecs.GetHashCode() 
                    ^ ManualDelaySecs.GetHashCode() 
                    ^ DurationSecs.GetHashCode() 
                    ^ ACFActivationMode.GetHashCode()
                    ^ SignOutputLatch.GetHashCode()
                    ^ IsolateBtnResetsDelay.GetHashCode()
                    ^ IsolateBtnMode.GetHashCode()
                    ^ Collections.GetHashCode(AddressZones)
                    ^ Collections.GetHashCode(Slaves)
                    ^ InterlockTimeoutSecs.GetHashCode()
                    ;
            }

            /// <summary>
            /// Yields base children and then each slave; AddressZones is left out because its ints
            /// are not settings.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings setting in (base.xEnumerateSubSettings()))
                    yield return setting;
                foreach (ISettings setting in sSafeEnumerate(Slaves))
                    yield return setting;
                yield break;
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// A slave identified by Address and TypeID, both starting at 0; it has no child settings.
        /// </summary>
        public class FireAROSlave : Settings
        {
            #region Properties

            public int Address { get; set; }

            public int TypeID { get; set; }

            #endregion

            #region Constructors

            public FireAROSlave()
            {
                Address = 0;
                TypeID = 0;
            }

            #endregion

            #region Interface : Settings

            protected override ISettings xNew()
            {
                return new FireAROSlave();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FireAROSlave objTyped = obj as FireAROSlave;
                if (objTyped == null)
                    throw new InvalidCastException();

                Address = objTyped.Address;
                TypeID = objTyped.TypeID;
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return xRetNotEqual();

                FireAROSlave objTyped = obj as FireAROSlave;
                if (objTyped == null)
                    return xRetNotEqual();

                return (Address == objTyped.Address &&
                    TypeID == objTyped.TypeID) || xRetNotEqual();
            }

            protected override int xHashCode()
            {
                return base.xHashCode()
                    ^ Address.GetHashCode()
                    ^ TypeID.GetHashCode()
                    ;
            }

            #endregion
        }

        #region Devices Panel Setup

        #region class FireInputSets

        /// <summary>
        /// Owns the input sets and the counter that numbers them: NextNumber starts at 1 and
        /// advances by one on each AddSet.
        /// </summary>
        public class FireInputSets : SettingsIdentifiable
        {
            private SettingsList<FireInputSet> mSets;
            public SettingsList<FireInputSet> Sets
            {
                get { return mSets; }
                set { xAssignAndRegCollection(ref mSets, value); }
            }

            /// <summary>
            /// Left out of xEquals and xHashCode, so two owners with equal sets but different
            /// counters compare equal, while xCopyFrom still copies it.
            /// </summary>
            public int NextNumber { get; set; }

            public FireInputSets()
            {
                this.Sets = new SettingsList<FireInputSet>();
                this.NextNumber = 1;
            }

            /// <summary>
            /// Adds a new set to the list and sets its new device ID.
            /// </summary>
            public void AddSet(FireInputSet set)
            {
                // Post-increment: with NextNumber at 3, the set gets Number 3 and the counter
                // becomes 4, and removing a set never lowers it. The number and GenerateAllNewIDs
                // are both applied before the set joins the list.
                set.Number = NextNumber++;
                set.GenerateAllNewIDs();
                this.Sets.Add(set);
            }


            public FireInputSet FindSetForDevice(int panel, int loop, int address)
            {
                // Returns the first set, in list order, holding any device that IsSameAddress
                // matches on panel, loop and address. It returns null when none matches, and later
                // sets with the same device are not seen.
                return this.Sets.FirstOrDefault(r => r.Devices.Any(r2 => r2.IsSameAddress(panel, loop, address)));
            }

            public FireInputSet FindSetForZone(int combinedZone)
            {
                // Both conditions must hold: a set whose ZoneNumber is 5 but whose SetZoneName is
                // false is skipped for zone 5, and the search moves on to later sets.
                return this.Sets.FirstOrDefault(r => 
                    r.ZoneNumber.Equals(combinedZone) && r.SetZoneName);
            }


            public void ReAddressPanel(int oldAddress, int newAddress)
            {
                // Changes entries in place across every set, moving each entry whose Panel equals
                // oldAddress to newAddress. When the two addresses are equal, nothing changes.
                foreach (FireInputSet set in this.Sets)
                    foreach (AllocatedEntry entry in set.Devices)
                    {
                        if (entry.Panel == oldAddress)
                            entry.Panel = newAddress;
                    }
            }

            public bool DoesApplyToPanel(int address)
            {
                // True as soon as any set reports a device on this panel; with no sets, or only
                // sets without devices, the answer is false.
                return this.Sets.Any(r => r.DoesApplyToPanel(address));
            }





            #region Interface : Settings

            protected override ISettings xNew()
            {
                return new FireInputSets();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FireInputSets objTyped = obj as FireInputSets;
                if (objTyped == null)
                    throw new InvalidCastException();

                // The counter is copied along with the sets, so numbering on the copy continues
                // from the source's next value.
                NextNumber = objTyped.NextNumber;
                Sets = sSafeCopy(objTyped.Sets);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return xRetNotEqual();
                FireInputSets objTyped = obj as FireInputSets;
                if (objTyped == null)
                    return xRetNotEqual();
                // Only the sets list is compared after the base and type checks.
                return Sets.AllEquals(objTyped.Sets) || xRetNotEqual();
            }

            protected override int xHashCode()
            {
                return base.xHashCode() ^ Collections.GetHashCode(Sets);
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings setting in (base.xEnumerateSubSettings()))
                    yield return setting;

                foreach (ISettings setting in sSafeEnumerate(Sets))
                    yield return setting;

                yield break;
            }
            #endregion
        }

        #endregion // FireInputSets

        #region class FireOutputSets

        /// <summary>
        /// Owns the output sets and their numbering counter, with the same lookup and re-addressing
        /// methods as FireInputSets.
        /// </summary>
        public class FireOutputSets : SettingsIdentifiable
        {
            private SettingsList<FireOutputSet> mSets;
            public SettingsList<FireOutputSet> Sets
            {
                get { return mSets; }
                set { xAssignAndRegCollection(ref mSets, value); }
            }

            public int NextNumber { get; set; }

            public FireOutputSets()
            {
                this.Sets = new SettingsList<FireOutputSet>();
                this.NextNumber = 1;
            }

            /// <summary>
            /// Adds a new set to the list and sets its new device ID.
            /// </summary>
            public void AddSet(FireOutputSet set)
            {
                // Numbers the set as FireInputSets does, then calls CreateMissingStages on its
                // OutputMode before adding it. A set with a null OutputMode throws
                // NullReferenceException here, after Number and NextNumber have already advanced.
                set.Number = NextNumber++;
                set.GenerateAllNewIDs();
                set.OutputMode.CreateMissingStages();
                this.Sets.Add(set);
            }


            /// <summary>
            /// Matches at sub-address level through IsSameSubAddress; the three-argument overload
            /// below matches on address only. Both return the first matching set or null.
            /// </summary>
            public FireOutputSet FindSetForDevice(int panel, int loop, int address, int subAddress)
            {
                return this.Sets.FirstOrDefault(r => r.Devices.Any(r2 => r2.IsSameSubAddress(panel, loop, address, subAddress)));
            }

            public FireOutputSet FindSetForDevice(int panel, int loop, int address)
            {
                return this.Sets.FirstOrDefault(r => r.Devices.Any(r2 => r2.IsSameAddress(panel, loop, address)));
            }

            public FireOutputSet FindSetForZone(int combinedZone)
            {
                // Output sets don't have zones.
                return null;
            }


            /// <summary>
            /// Rewrites the Panel of every matching entry in place, as the input-side version does.
            /// </summary>
            public void ReAddressPanel(int oldAddress, int newAddress)
            {
                foreach (FireOutputSet set in this.Sets)
                    foreach (AllocatedEntry entry in set.Devices)
                    {
                        if (entry.Panel == oldAddress)
                            entry.Panel = newAddress;
                    }
            }

            /// <summary>
            /// False for an empty list; otherwise true when any set has a device on this panel.
            /// </summary>
            public bool DoesApplyToPanel(int address)
            {
                return this.Sets.Any(r => r.DoesApplyToPanel(address));
            }

            #region Interface : Settings

            protected override ISettings xNew()
            {
                return new FireOutputSets();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FireOutputSets objTyped = obj as FireOutputSets;
                if (objTyped == null)
                    throw new InvalidCastException();

                // Copying NextNumber keeps numbering on the copy continuing from the source's
                // counter.
                NextNumber = objTyped.NextNumber;
                Sets = sSafeCopy(objTyped.Sets);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return xRetNotEqual();
                FireOutputSets objTyped = obj as FireOutputSets;
                if (objTyped == null)
                    return xRetNotEqual();
                // NextNumber is not compared, only the sets.
                return Sets.AllEquals(objTyped.Sets) || xRetNotEqual();
            }

            protected override int xHashCode()
            {
                return base.xHashCode() ^ Collections.GetHashCode(Sets);
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings setting in (base.xEnumerateSubSettings()))
                    yield return setting;

                foreach (ISettings setting in sSafeEnumerate(Sets))
                    yield return setting;

                yield break;
            }
            #endregion
        }
        
        #endregion // FireOutputSets

        #region class FireInputSet

        /// <summary>
        /// One numbered input set: a zone, a name, the allocated devices it covers, and its
        /// FireInput mode.
        /// </summary>
        public class FireInputSet : SettingsIdentifiable
        {
            /// <summary>
            /// Zone 0 marks a set with no zone, and new sets start with it.
            /// </summary>
            public const int INVALID_ZONE = 0;

            public int Number { get; set; }

            public int ZoneNumber { get; set; }

            /// <summary>
            /// Starts true; FindSetForZone on the owning collection only returns sets where it is
            /// true.
            /// </summary>
            public bool SetZoneName { get; set; }

            public string Name { get; set; }

            private SettingsList<AllocatedEntry> mDevices;
            public SettingsList<AllocatedEntry> Devices
            {
                get { return mDevices; }
                set { xAssignAndRegCollection(ref mDevices, value); }
            }

            public FireInput InputMode { get; set; }

            public FireInputSet()
            {
                // Number stays -1 until FireInputSets.AddSet assigns one from its counter.
                this.Number = -1;
                this.ZoneNumber = INVALID_ZONE;
                this.SetZoneName = true;
                this.Name = string.Empty;
                this.Devices = new SettingsList<AllocatedEntry>();
                this.InputMode = new FireInput();
            }

            public bool DoesApplyToPanel(int address)
            {
                // True when any allocated device's Panel equals address; a set with no devices is
                // false.
                return this.Devices.Any(r => r.Panel == address);
            }

            #region Interface : Settings

            protected override ISettings xNew()
            {
                return new FireInputSet();
            }

            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FireInputSet objTyped = obj as FireInputSet;
                if (objTyped == null)
                    throw new InvalidCastException();

                Number = objTyped.Number;
                ZoneNumber = objTyped.ZoneNumber;
                SetZoneName = objTyped.SetZoneName;
                Name = objTyped.Name;
                // InputMode and Devices both go through sSafeCopy; the four scalar fields are
                // assigned directly.
                InputMode = sSafeCopy(objTyped.InputMode);
                Devices = sSafeCopy(objTyped.Devices);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                    return xRetNotEqual();

                FireInputSet objTyped = obj as FireInputSet;
                if (objTyped == null)
                    return xRetNotEqual();

                // The four scalar fields and InputMode must all match before the device lists are
                // compared.
                if (!(Number.Equals(objTyped.Number) &&
                    ZoneNumber.Equals(objTyped.ZoneNumber) &&
                    SetZoneName.Equals(objTyped.SetZoneName) &&
                    Equals(Name, objTyped.Name) &&
                    Equals(InputMode, objTyped.InputMode)))
                    return xRetNotEqual();

                return Devices.AllEquals(objTyped.Devices) || xRetNotEqual();
            }

            protected override int xHashCode()
            {
                return base.xHashCode() 
                    ^ Number.GetHashCode() 
                    ^ ZoneNumber.GetHashCode()
                    ^ SetZoneName.GetHashCode()
                    ^ Name.GetHashCode()
                    ^ Collections.GetHashCode(Devices)
                    ^ sSafeHash(InputMode);
            }

            /// <summary>
            /// Yields base children, then InputMode, then each device.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings setting in base.xEnumerateSubSettings())
                    yield return setting;

                // A null InputMode adds nothing to the enumeration.
                if (InputMode != null)
                    yield return InputMode;

                foreach (ISettings setting in sSafeEnumerate(Devices))
                    yield return setting;

                yield break;
            }

            #endregion
        }

        #endregion // FireInputSet

        #region class FireOutputSet

        public partial class FireOutputSet : SettingsIdentifiable
        {
            /// <summary>
            /// Assigned by FireOutputSets.AddSet from its counter.
            /// </summary>
            public int Number { get; set; }

            public string Name { get; set; }

            /// <summary>
            /// Each entry carries a Panel that ReAddressPanel and DoesApplyToPanel in
            /// FireOutputSets read.
            /// </summary>
            private SettingsList<AllocatedEntry> mDevices;
            public SettingsList<AllocatedEntry> Devices
            {
                get { return mDevices; }
                set { xAssignAndRegCollection(ref mDevices, value); }
            }

            /// <summary>
            /// Must be non-null before the set is passed to FireOutputSets.AddSet, which calls
            /// CreateMissingStages on it.
            /// </summary>
            public FireOutput OutputMode { get; set; }
        }

        #endregion 

        #endregion
    }
}
