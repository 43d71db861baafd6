/*
 * Defines the settings objects for fire panel outputs and inputs, fire loops, loop zones, zones
 * and fire devices. Every class overrides the same Settings hooks: xCopyFrom, xEquals and
 * xHashCode cover the same fields, and xEnumerateSubSettings yields the base children and then
 * each owned list. Each list property stores its value through xAssignAndRegCollection. FireLoop
 * edits its device list by address, and AddDevice and ChangeDeviceType both rely on
 * FireDevice.Configure to build each device's optional sub-settings and its input and output lists
 * from a device-type description.
 */
namespace Lorletor.SI.Config
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Lorletor.Devices.Common;
    using Lorletor.Utils;
    using Lorletor.Utils.XML;
    using System.Xml.Serialization;
    using System.Runtime.CompilerServices;

    // The idea is to inherit from SettingsIdentifiable as often as possible,
    // so as to avoid -POSSIBLE_DUPLICATE- issues. Certain classes are using
    // pure Settings for their base class to *intentionally* avoid this.
    public partial class SISettings : SettingsIdentifiable
    {
        public partial class FirePanelOutput : SettingsIdentifiable, IRequireAutoZGBuild
        {
            /// <summary>
            /// Each member has an explicit value, 91 through 96, instead of the default numbering
            /// from 0, so casting a member to int gives that number.
            /// </summary>
            public enum NACCADENCE
            {
                On = 91,
                MarchCode = 92,
                ANSI_S_3_41 = 93,
                SingleStrokeBi = 94,
                CaliforniaCode = 95,
                Wheelock = 96
            }

            /// <summary>
            /// Only two values are declared, 1 and 8. C# does not range-check enum casts, so any
            /// other int can still be cast to this type without an error.
            /// </summary>
            public enum TRIGGERTYPE
            {
                AnyZoneGroup2Devices = 1,
                Global = 8,
            }

            /// <summary>
            /// Base fields are copied before the type check. An argument that is not a
            /// FirePanelOutput therefore has its base part copied into this object before
            /// InvalidCastException is thrown.
            /// </summary>
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FirePanelOutput rhs = obj as FirePanelOutput;
                if (rhs == null)
                {
                    throw new InvalidCastException();
                }
                this.Type = rhs.Type;
                this.ULNumber = rhs.ULNumber;
                this.ULSilence = rhs.ULSilence;
                this.ULFire = rhs.ULFire;
                this.ULAux = rhs.ULAux;
                this.ULSupervisory = rhs.ULSupervisory;
                this.ULTrouble = rhs.ULTrouble;
                this.ULCadence = rhs.ULCadence;
                this.Continuous = rhs.Continuous;
                this.DoubleKnock = rhs.DoubleKnock;
                this.Trigger = rhs.Trigger;
                this.Delay = rhs.Delay;
                this.DependencyTypeC = rhs.DependencyTypeC;
                this.MCPOverride = rhs.MCPOverride;
                // Allocated is the only collection copied here. It goes through sSafeCopy instead
                // of being assigned directly like the scalar fields above.
                this.Allocated = sSafeCopy(rhs.Allocated);
                this.HasUserChosenAutoZGMode = rhs.HasUserChosenAutoZGMode;
                this.LastChosenZGWasAutoZGMode = rhs.LastChosenZGWasAutoZGMode;
                this.IsUsingAutomaticZoneGroups = rhs.IsUsingAutomaticZoneGroups;
                this.AreAutomaticZoneGroupsUnpacked = rhs.AreAutomaticZoneGroupsUnpacked;
            }

            /// <summary>
            /// Compares base fields first, then the type, then every scalar field, and the
            /// Allocated collection last. Any field added to xCopyFrom must also be added here and
            /// in xHashCode, or equal objects could hash differently.
            /// </summary>
            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                {
                    return xRetNotEqual();
                }
                FirePanelOutput rhs = obj as FirePanelOutput;
                if (rhs == null)
                {
                    return xRetNotEqual();
                }
                if (!this.Type.Equals(rhs.Type) ||
                    !this.ULNumber.Equals(rhs.ULNumber) ||
                    !this.ULSilence.Equals(rhs.ULSilence) ||
                    !this.ULFire.Equals(rhs.ULFire) ||
                    !this.ULAux.Equals(rhs.ULAux) ||
                    !this.ULSupervisory.Equals(rhs.ULSupervisory) ||
                    !this.ULTrouble.Equals(rhs.ULTrouble) ||
                    !this.ULCadence.Equals(rhs.ULCadence) ||
                    !this.Continuous.Equals(rhs.Continuous) ||
                    !this.DoubleKnock.Equals(rhs.DoubleKnock) ||
                    !this.Trigger.Equals(rhs.Trigger) ||
                    !this.Delay.Equals(rhs.Delay) ||
                    !this.DependencyTypeC.Equals(rhs.DependencyTypeC) ||
                    !this.MCPOverride.Equals(rhs.MCPOverride) ||
                    !this.HasUserChosenAutoZGMode.Equals(rhs.HasUserChosenAutoZGMode) ||
                    !this.LastChosenZGWasAutoZGMode.Equals(rhs.LastChosenZGWasAutoZGMode) ||
                    !this.IsUsingAutomaticZoneGroups.Equals(rhs.IsUsingAutomaticZoneGroups) ||
                    !this.AreAutomaticZoneGroupsUnpacked.Equals(rhs.AreAutomaticZoneGroupsUnpacked))
                {
                    return xRetNotEqual();
                }
                if (!Collections.AllEquals(this.Allocated, rhs.Allocated))
                {
                    return xRetNotEqual();
                }
                return true;
            }

            /// <summary>
            /// XORs each field's hash into the base hash, using the same fields that xEquals
            /// compares, so objects that xEquals accepts produce the same value. XOR does not
            /// depend on order, so Allocated appearing mid-list changes nothing.
            /// </summary>
            protected override int xHashCode()
            {
                int hash = base.xHashCode();
                hash ^= this.Type.GetHashCode();
                hash ^= this.ULNumber.GetHashCode();
                hash ^= this.ULSilence.GetHashCode();
                hash ^= this.ULFire.GetHashCode();
                hash ^= this.ULAux.GetHashCode();
                hash ^= this.ULSupervisory.GetHashCode();
                hash ^= this.ULTrouble.GetHashCode();
                hash ^= this.ULCadence.GetHashCode();
                hash ^= this.Continuous.GetHashCode();
                hash ^= this.DoubleKnock.GetHashCode();
                hash ^= this.Trigger.GetHashCode();
                hash ^= this.Delay.GetHashCode();
                hash ^= this.DependencyTypeC.GetHashCode();
                hash ^= Collections.GetHashCode(this.Allocated);
                hash ^= this.MCPOverride.GetHashCode();
                hash ^= this.HasUserChosenAutoZGMode.GetHashCode();
                hash ^= this.LastChosenZGWasAutoZGMode.GetHashCode();
                hash ^= this.IsUsingAutomaticZoneGroups.GetHashCode();
                hash ^= this.AreAutomaticZoneGroupsUnpacked.GetHashCode();
                return hash;
            }

            /// <summary>
            /// Lazy iterator: the base class's children come first, then each Allocated entry, and
            /// no work happens until the caller enumerates.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings sub in base.xEnumerateSubSettings())
			    {
			        yield return sub;
			    }
                foreach (ISettings item in Settings.sSafeEnumerate(Allocated))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Input counterpart of FirePanelOutput, with only Type, Trigger, DayNight and an Allocated
        /// list. It follows the same copy, equality, hash and child-enumeration pattern.
        /// </summary>
        public class FirePanelInput : SettingsIdentifiable
        {
            /// <summary>
            /// Backing field for Allocated. Write it only through the property so that
            /// xAssignAndRegCollection sees every new list.
            /// </summary>
            private SettingsList<AllocatedEntry> mAllocated;

            /// <summary>
            /// Defaults are Type 4, Trigger 0, DayNight false and an empty, non-null Allocated
            /// list.
            /// </summary>
            public FirePanelInput()
            {
                Type = 4;
                Trigger = 0;
                DayNight = false;
                Allocated = new SettingsList<AllocatedEntry>();
            }
            public int Type { get; set; }
            public int Trigger { get; set; }
            public bool DayNight { get; set; }
            public SettingsList<AllocatedEntry> Allocated
            {
                get { return this.mAllocated; }
                set { this.xAssignAndRegCollection(ref this.mAllocated, value); }
            }

            /// <summary>
            /// Matches on Type alone and ignores Trigger, DayNight and Allocated, unlike xEquals. A
            /// null rhs throws NullReferenceException.
            /// </summary>
            public bool IsSameInput(FirePanelInput rhs)
            {
                return (Type == rhs.Type);
            }

            /// <summary>
            /// Returns a new FirePanelInput so that base Settings code receives an instance of this
            /// concrete type.
            /// </summary>
            protected override ISettings xNew()
            {
                return new FirePanelInput();
            }

            /// <summary>
            /// As in FirePanelOutput, the base copy runs before the cast check. Passing any other
            /// Settings type throws only after the base fields have been overwritten.
            /// </summary>
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FirePanelInput rhs = obj as FirePanelInput;
                if (rhs == null)
                {
                    throw new InvalidCastException();
                }
                Trigger = rhs.Trigger;
                DayNight = rhs.DayNight;
                this.Type = rhs.Type;
                // The list is assigned through the property, so xAssignAndRegCollection handles
                // the copied list.
                this.Allocated = sSafeCopy(rhs.Allocated);
            }

            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                {
                    return xRetNotEqual();
                }
                FirePanelInput rhs = obj as FirePanelInput;
                if (rhs == null)
                {
                    return xRetNotEqual();
                }
                // Scalars are checked before the collection comparison, so a cheap mismatch
                // returns early.
                if (!this.Trigger.Equals(rhs.Trigger) ||
                    !this.DayNight.Equals(rhs.DayNight) ||
                    !this.Type.Equals(rhs.Type))
                {
                    return xRetNotEqual();
                }
                if (!Collections.AllEquals(this.Allocated, rhs.Allocated))
                {
                    return xRetNotEqual();
                }
                return true;
            }

            protected override int xHashCode()
            {
                int hash = base.xHashCode();
                hash ^= this.Trigger.GetHashCode();
                hash ^= this.DayNight.GetHashCode();
                // bool.GetHashCode gives 1 for true and 0 for false. Toggling DayNight therefore
                // flips only the lowest bit of the final hash.
                hash ^= Collections.GetHashCode(this.Allocated);
                hash ^= this.Type.GetHashCode();
                return hash;
            }

            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings sub in base.xEnumerateSubSettings())
                {
                    yield return sub;
                }
                foreach (ISettings item in Settings.sSafeEnumerate(Allocated))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Loop that holds FireDevice entries identified by Address, FireLoopZone entries
        /// identified by Number, and the LC-prefixed loop values. Every device edit below (add,
        /// delete, insert, remove, move) finds its devices by Address.
        /// </summary>
        public class FireLoop : Loop
        {
            /// <summary>
            /// Backing fields for the three list properties. Assign through the properties so
            /// xAssignAndRegCollection runs.
            /// </summary>
            private SettingsList<FireDevice> mDevices;
            private SettingsList<FireLoopZone> mZones;
            private SettingsList<FireLCEstDevice> mLcEstDevices;

            /// <summary>
            /// Starts with empty, non-null lists so that every method below can enumerate without
            /// null checks. LCCableType defaults to 2, LCLEDsIlluminatedInAlarm to 1, and the other
            /// LC numbers to 0.
            /// </summary>
            public FireLoop()
                : base()
            {
                Devices = new SettingsList<FireDevice>();
                this.Zones = new SettingsList<FireLoopZone>();
                LCCableType = 2;
                LCCableImpedance = 0m;
                LCCableLengthToFirst = 0;
                LCEstCableLengthToFirst = 0;
                LCEstCableLengthFromLast = 0;
                LCEstCableLengthTotal = 0;
                LCLEDsIlluminatedInAlarm = 1;
                LCEstDevices = new SettingsList<FireLCEstDevice>();
            }
            
            public SettingsList<FireDevice> Devices
            {
                get { return this.mDevices; }
                set { this.xAssignAndRegCollection(ref this.mDevices, value); }
            }
            public SettingsList<FireLoopZone> Zones
            {
                get { return this.mZones; }
                set { this.xAssignAndRegCollection(ref this.mZones, value); }
            }
            //+ LOOP CONFIG LOCAL
            public int LCCableType { get; set; }
            public decimal LCCableImpedance { get; set; }
            public int LCCableLengthToFirst { get; set; }
            public int LCEstCableLengthToFirst { get; set; }
            public int LCEstCableLengthFromLast { get; set; }
            public int LCEstCableLengthTotal { get; set; }
            public int LCLEDsIlluminatedInAlarm { get; set; }
            public SettingsList<FireLCEstDevice> LCEstDevices
            {
                get { return this.mLcEstDevices; }
                set { this.xAssignAndRegCollection(ref this.mLcEstDevices, value); }
            }
            //- LOOP CONFIG LOCAL
            public override void SortAndRemoveDuplicates()
            {
                // A SortedList keyed by Address keeps the first device seen for each address and
                // skips later ones. The result comes out in ascending address order. For example,
                // devices at 5, 2, 5 become 2 and then the first 5.
                SortedList<int, FireDevice> tempDevices = new SortedList<int, FireDevice>();
                foreach (FireDevice device in Devices)
                {
                    if (!tempDevices.ContainsKey(device.Address))
                    {
                        tempDevices.Add(device.Address, device);
                    }
                }
                // Clearing and refilling keeps the same list object instead of assigning a new one
                // through the Devices setter.
                Devices.Clear();
                Devices.AddRange(tempDevices.Values);
                // Zones are handled the same way but keyed by Number: the first zone with a given
                // number wins, and the list ends up ascending.
                SortedList<int, FireLoopZone> tempZones = new SortedList<int, FireLoopZone>();
                foreach (FireLoopZone zone in Zones)
                {
                    if (!tempZones.ContainsKey(zone.Number))
                    {
                        tempZones.Add(zone.Number, zone);
                    }
                }
                Zones.Clear();
                Zones.AddRange(tempZones.Values);
            }

            /// <summary>
            /// IEnumerable is covariant, so the FireDevice sequence can be returned as Device
            /// without a copy or cast.
            /// </summary>
            public override IEnumerable<Device> EnumerateDevices(bool sort)
            {
                return EnumerateFireDevices(sort);
            }

            /// <summary>
            /// Deferred iterator: Devices is read only when the caller enumerates. With sort false,
            /// items come in list order, which AddDevice leaves unsorted.
            /// </summary>
            public IEnumerable<FireDevice> EnumerateFireDevices(bool sort)
            {
                if (sort)
                {
                    // OrderBy is stable, so devices that share an address keep their relative list
                    // order.
                    foreach (FireDevice device in Devices.OrderBy(r => r.Address))
                    {
                        yield return device;
                    }
                }
                else
                {
                    foreach (FireDevice device in Devices)
                    {
                        yield return device;
                    }
                }
            }

            /// <summary>
            /// Same pattern as EnumerateFireDevices, but for zones and ordered by Number.
            /// </summary>
            public IEnumerable<FireLoopZone> EnumerateFireLoopZone(bool sort)
            {
                if (sort)
                {
                    foreach (FireLoopZone device in Zones.OrderBy(r => r.Number))
                    {
                        yield return device;
                    }
                }
                else
                {
                    foreach (FireLoopZone device in Zones)
                    {
                        yield return device;
                    }
                }
            }

            /// <summary>
            /// Creates a FireDevice at the given address and returns it. The device argument
            /// describes the device type: its interfaces and class decide the sub-settings and the
            /// input and output counts, while deviceTypeID is stored as given.
            /// </summary>
            public override Device AddDevice(int address,
                int zone, string text, Devices.Common.Device device, int deviceTypeID)
            {
                // Any device already at this address is removed first, so AddDevice replaces
                // instead of duplicating.
                DeleteDevices(new List<int>(new int[] { address }));

                // If the type implements neither IInputDevice nor IOutputDevice, the counts stay 0
                // and the new device gets empty Inputs and Outputs lists.
                int maxInputs = 0;
                IInputDevice inputDevice = device as IInputDevice;
                if (inputDevice != null)
                {
                    maxInputs = inputDevice.MaxInputs;
                }

                int maxOutputs = 0;
                IOutputDevice outputDevice = device as IOutputDevice;
                if (outputDevice != null)
                {
                    maxOutputs = outputDevice.MaxOutputs;
                }

                // These are the same flag checks as Configure(Device), in the same order. The
                // GasReleasePanel test feeds the isARO parameter.
                FireDevice extra = new FireDevice(
                    (device is ISounderType),
                    (device is Devices.Fire.FanController),
                    (device is Devices.Fire.Repeater),
                    (device is Devices.Fire.GasReleasePanel),
                    (device is IRFHybridType),
                    maxInputs, maxOutputs);
                extra.Text = text;
                extra.Address = address;
                extra.ZoneNumber = zone;

                extra.TypeID = deviceTypeID;

                // The device is appended to the end, not placed in address order. Use
                // EnumerateFireDevices(true) or SortAndRemoveDuplicates when order matters.
                Devices.Add(extra);

                return extra;
            }

            /// <summary>
            /// The base class handles its own part first. Only a FireDevice then has its
            /// sub-settings and input and output lists reshaped by Configure, and any other Device
            /// gets only the base behavior.
            /// </summary>
            public override void ChangeDeviceType(Device device, Devices.Common.Device toDevice)
            {
                base.ChangeDeviceType(device, toDevice);
                FireDevice fd = device as FireDevice;
                if (fd == null)
                {
                    return;
                }
                fd.Configure(toDevice);
            }

            /// <summary>
            /// Removes every device whose address is listed, including duplicates at the same
            /// address. Listed addresses with no device are ignored.
            /// </summary>
            public override void DeleteDevices(List<int> addresses)
            {
                // ToArray takes a snapshot, so removing from Devices inside the loop does not
                // disturb the enumeration.
                foreach (FireDevice device in Devices.ToArray())
                {
                    if (addresses.Contains(device.Address))
                    {
                        Devices.RemoveByRef(device);
                    }
                }
            }

            public override void DeleteAllDevices()
            {
                Devices.Clear();
            }

            /// <summary>
            /// Opens a gap of count addresses at address by shifting later devices up, then drops
            /// any device pushed beyond maxAddress. For example, with address 10, count 2 and
            /// maxAddress 127, a device at 10 moves to 12, one at 126 moves to 128 and is removed,
            /// and one at 9 is untouched.
            /// </summary>
            public override void InsertDevices(int address, int maxAddress, int count)
            {
                foreach (FireDevice device in Devices.ToArray())
                {
                    if (device.Address >= address)
                    {
                        device.Address += count;
                    }
                    // This test also runs for devices that were not shifted, so any device already
                    // above maxAddress is removed too.
                    if (device.Address > maxAddress)
                    {
                        Devices.RemoveByRef(device);
                    }
                }
            }

            /// <summary>
            /// Changes only ZoneNumber on the existing objects and never alters the list itself, so
            /// enumerating Devices directly is fine here.
            /// </summary>
            public override void MoveToZone(List<int> addresses, int zone)
            {
                foreach (FireDevice device in Devices)
                {
                    if (addresses.Contains(device.Address))
                    {
                        device.ZoneNumber = zone;
                    }
                }
            }

            /// <summary>
            /// Deletes the listed addresses and moves devices above the highest listed address down
            /// by the number of entries. For example, removing 3 and 4 (max 4, count 2) deletes
            /// those two devices, moves 5 to 3, and leaves 2 as it is.
            /// </summary>
            public override void RemoveAddresses(List<int> addresses)
            {
                // With an empty list, max stays -1 and the shift is 0, so no device is removed and
                // none changes address.
                int max = -1;
                foreach (int i in addresses)
                {
                    max = Math.Max(i, max);
                }

                foreach (FireDevice device in Devices.ToArray())
                {
                    if (addresses.Contains(device.Address))
                    {
                        Devices.RemoveByRef(device);
                    }
                    else if (device.Address > max)
                    {
                        device.Address -= addresses.Count;
                    }
                }
            }

            public override int CountDevices()
            {
                return Devices.Count;
            }

            public override int CountZones()
            {
                return Zones.Count;
            }

            /// <summary>
            /// Linear scan that returns the first zone with this number, or null if there is none.
            /// </summary>
            public FireLoopZone FindZone(int number)
            {
                foreach (FireLoopZone zone in Zones)
                {
                    if (zone.Number == number)
                    {
                        return zone;
                    }
                }
                return null;
            }

            /// <summary>
            /// Linear scan that returns the first device at this address, or null. After
            /// SortAndRemoveDuplicates there is at most one.
            /// </summary>
            public FireDevice FindDevice(int address)
            {
                foreach (FireDevice device in Devices)
                {
                    if (device.Address == address)
                    {
                        return device;
                    }
                }
                return null;
            }

            /// <summary>
            /// Lazy filter over the address-sorted devices, so results come in ascending address
            /// order.
            /// </summary>
            public IEnumerable<FireDevice> GetDevicesOnZone(int zone)
            {
                foreach (FireDevice device in EnumerateFireDevices(true))
                {
                    if (device.ZoneNumber == zone)
                    {
                        yield return device;
                    }
                }
            }

            /// <summary>
            /// Wraps each matching device, in address order, with this loop and the given panel. A
            /// new SetFireDevice is built on every enumeration, so enumerating twice gives distinct
            /// wrapper objects.
            /// </summary>
            public IEnumerable<SetFireDevice> GetDeviceSetsOnZone(FirePanel panel, int zone)
            {
                foreach (FireDevice device in EnumerateFireDevices(true))
                {
                    if (device.ZoneNumber == zone)
                    {
                        yield return new SetFireDevice()
                        {
                            Device = device,
                            Loop = this,
                            Panel = panel
                        };
                    }
                }
            }

            /// <summary>
            /// Returns a new FireLoop so that base Settings code receives an instance of this
            /// concrete type.
            /// </summary>
            protected override ISettings xNew()
            {
                return new FireLoop();
            }

            /// <summary>
            /// The base part is copied before the type check. All three lists go through sSafeCopy
            /// and then through their property setters.
            /// </summary>
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FireLoop rhs = obj as FireLoop;
                if (rhs == null)
                {
                    throw new InvalidCastException();
                }
                LCCableType = rhs.LCCableType;
                LCCableImpedance = rhs.LCCableImpedance;
                LCCableLengthToFirst = rhs.LCCableLengthToFirst;
                LCEstCableLengthToFirst = rhs.LCEstCableLengthToFirst;
                LCEstCableLengthFromLast = rhs.LCEstCableLengthFromLast;
                LCEstCableLengthTotal = rhs.LCEstCableLengthTotal;
                LCLEDsIlluminatedInAlarm = rhs.LCLEDsIlluminatedInAlarm;
                this.Devices = sSafeCopy(rhs.Devices);
                this.Zones = sSafeCopy(rhs.Zones);
                this.LCEstDevices = sSafeCopy(rhs.LCEstDevices);
            }

            /// <summary>
            /// Checks base fields, then the LC scalars, then Devices, Zones and LCEstDevices in
            /// that order, and stops at the first mismatch.
            /// </summary>
            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                {
                    return xRetNotEqual();
                }
                FireLoop rhs = obj as FireLoop;
                if (rhs == null)
                {
                    return xRetNotEqual();
                }
                if (!LCCableType.Equals(rhs.LCCableType) ||
                    !LCCableImpedance.Equals(rhs.LCCableImpedance) ||
                    !LCCableLengthToFirst.Equals(rhs.LCCableLengthToFirst) ||
                    !LCEstCableLengthToFirst.Equals(rhs.LCEstCableLengthToFirst) ||
                    !LCEstCableLengthFromLast.Equals(rhs.LCEstCableLengthFromLast) ||
                    !LCEstCableLengthTotal.Equals(rhs.LCEstCableLengthTotal) ||
                    !LCLEDsIlluminatedInAlarm.Equals(rhs.LCLEDsIlluminatedInAlarm))
                {
                    return xRetNotEqual();
                }
                if (!Collections.AllEquals(this.Devices, rhs.Devices))
                {
                    return xRetNotEqual();
                }
                if (!Collections.AllEquals(this.Zones, rhs.Zones))
                {
                    return xRetNotEqual();
                }
                if (!Collections.AllEquals(this.LCEstDevices, rhs.LCEstDevices))
                {
                    return xRetNotEqual();
                }
                return true;
            }

            /// <summary>
            /// Uses the same fields as xEquals, so loops that xEquals accepts hash alike.
            /// </summary>
            protected override int xHashCode()
            {
                int hash = base.xHashCode();
                hash ^= this.LCCableType.GetHashCode();
                hash ^= this.LCCableImpedance.GetHashCode();
                hash ^= this.LCCableLengthToFirst.GetHashCode();
                hash ^= this.LCEstCableLengthToFirst.GetHashCode();
                hash ^= this.LCEstCableLengthFromLast.GetHashCode();
                hash ^= this.LCEstCableLengthTotal.GetHashCode();
                hash ^= this.LCLEDsIlluminatedInAlarm.GetHashCode();
                hash ^= Collections.GetHashCode(this.Devices);
                hash ^= Collections.GetHashCode(this.Zones);
                hash ^= Collections.GetHashCode(this.LCEstDevices);
                return hash;
            }

            /// <summary>
            /// Yields base children first, then every device, every zone and every LCEstDevices
            /// entry, in that order.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings sub in base.xEnumerateSubSettings())
                {
                    yield return sub;
                }
                foreach (ISettings sub in Settings.sSafeEnumerate(this.Devices))
                {
                    yield return sub;
                }
                foreach (ISettings sub in Settings.sSafeEnumerate(this.Zones))
                {
                    yield return sub;
                }
                foreach (ISettings sub in Settings.sSafeEnumerate(this.LCEstDevices))
                {
                    yield return sub;
                }
            }
        }

        /// <summary>
        /// Overrides only xNew, returning a new FireLoopZone. All other behavior is inherited from
        /// LoopZone.
        /// </summary>
        public class FireLoopZone : LoopZone
        {
            protected override ISettings xNew()
            {
                return new FireLoopZone();
            }
        }

        /// <summary>
        /// Overrides only xNew, returning a new FireZone. All other behavior is inherited from
        /// Zone.
        /// </summary>
        public class FireZone : Zone
        {
            protected override ISettings xNew()
            {
                return new FireZone();
            }
        }

        public partial class FireDevice : Device
        {
            /// <summary>
            /// Public bounds for a zone address. The ZoneAddress auto-property does not check them
            /// itself.
            /// </summary>
            public const int MIN_ZONEADDRESS = 1;
            public const int MAX_ZONEADDRESS = 999;
            /// <summary>
            /// Backing fields for the list properties. Assign through the properties so
            /// xAssignAndRegCollection runs.
            /// </summary>
            private SettingsList<FireInput> mInputs;
            private SettingsList<FireOutput> mOutputs;
            private SettingsList<FireLCAddable> mLcExtraProds;

            /// <summary>
            /// Every optional sub-setting starts as null and both lists start empty. The other
            /// constructors chain here, so Configure always finds non-null Inputs and Outputs.
            /// </summary>
            public FireDevice()
                : base()
            {
                this.ZoneAddress = 0;
                this.Sounder = null;
                this.FanController = null;
                this.Repeater = null;
                this.ARO = null;
                this.Hybrid = null;
                this.Inputs = new SettingsList<FireInput>();
                this.Outputs = new SettingsList<FireOutput>();
                DateOfFirstUse = string.Empty;
                DateOfLastIntervention = string.Empty;
                this.Comment = string.Empty;
                LCCableLengthToNext = 0;
                LCProductCode = string.Empty;
                LCSpurLength = 0;
                LCSpurDevicesInAlarm = 2;
                LCExtraProds = new SettingsList<FireLCAddable>();
            }

            /// <summary>
            /// Runs the defaults first, then shapes the device from the type description as
            /// Configure(Device) does.
            /// </summary>
            public FireDevice(Devices.Common.Device device)
                : this()
            {
                Configure(device);
            }

            /// <summary>
            /// Runs the defaults first, then applies the flags and counts directly.
            /// </summary>
            public FireDevice(bool isSounder, bool isFC, bool isRepeater, bool isARO, bool isHybrid, int inputs, int outputs)
                : this()
            {
                Configure(isSounder, isFC, isRepeater, isARO, isHybrid, inputs, outputs);
            }
            
            public int ZoneAddress { get; set; }
            public FireSounder Sounder { get; set; }
            public FireLoopFC FanController { get; set; }
            public FireRepeater Repeater { get; set; }
            public FireARO ARO { get; set; }
            public HybridSettings Hybrid { get; set; }
            public SettingsList<FireInput> Inputs
            {
                get { return this.mInputs; }
                set { this.xAssignAndRegCollection(ref this.mInputs, value); }
            }
            public SettingsList<FireOutput> Outputs
            {
                get { return this.mOutputs; }
                set { this.xAssignAndRegCollection(ref this.mOutputs, value); }
            }
            public string DateOfFirstUse { get; set; }
            public string DateOfLastIntervention { get; set; }
            /// <summary>
            /// Kept out of XML. The serialized form is _RawComment below.
            /// </summary>
            [XmlIgnore]
            public string Comment { get; set; }
            /// <summary>
            /// Appears in XML as the element Comment. Reading it escapes line breaks in Comment,
            /// and setting it stores the de-escaped text back into Comment, so a multi-line comment
            /// survives in a single XML value.
            /// </summary>
            [XmlElement("Comment")]
            public string _RawComment
            {
                get { return Formatters.EscapeLineBreaks(Comment); }
                set { Comment = Formatters.DeEscapeLineBreaks(value); }
            }
            //+ LOOP CONFIG LOCAL
            public int LCCableLengthToNext { get; set; }
            public string LCProductCode { get; set; }
            public int LCSpurLength { get; set; }
            public int LCSpurDevicesInAlarm { get; set; }
            public SettingsList<FireLCAddable> LCExtraProds
            {
                get { return this.mLcExtraProds; }
                set { this.xAssignAndRegCollection(ref this.mLcExtraProds, value); }
            }
            //- LOOP CONFIG LOCAL

            public virtual bool OutputsEqual(FireDevice rhs)
            {
                // Compares Outputs only; inputs and every other field are ignored. A null rhs
                // throws NullReferenceException.
                if (!Collections.AllEquals(this.Outputs, rhs.Outputs))
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Looks up by the Number property, not by position, and returns null if no input has
            /// that number.
            /// </summary>
            public FireInput FindInput(int number)
            {
                foreach (FireInput input in this.Inputs)
                {
                    if (input.Number == number)
                    {
                        return input;
                    }
                }
                return null;
            }

            public FireOutput FindOutput(int number)
            {
                foreach (FireOutput output in this.Outputs)
                {
                    if (output.Number == number)
                    {
                        return output;
                    }
                }
                return null;
            }

            /// <summary>
            /// Converts a device-type description into the flags and counts used by the overload
            /// below. Any type that implements neither IInputDevice nor IOutputDevice gets zero
            /// inputs and zero outputs.
            /// </summary>
            public void Configure(Devices.Common.Device device)
            {
                int inputs = 0;
                if (device is IInputDevice)
                {
                    inputs = ((IInputDevice)device).MaxInputs;
                }
                int outputs = 0;
                if (device is IOutputDevice)
                {
                    outputs = ((IOutputDevice)device).MaxOutputs;
                }
                // The GasReleasePanel check is passed as the isARO argument.
                Configure((device is ISounderType), (device is Devices.Fire.FanController), (device is Devices.Fire.Repeater), (device is Devices.Fire.GasReleasePanel), (device is IRFHybridType), inputs, outputs);
            }

            /// <summary>
            /// Brings the device to match the flags. A needed sub-setting that is missing is
            /// created, one that is present but no longer needed is set to null, and an existing
            /// one that is still needed keeps its settings. Inputs and Outputs are then grown or
            /// trimmed at the end to the given counts.
            /// </summary>
            public void Configure(bool isSounder, bool isFC, bool isRepeater, bool isARO, bool isHybrid, int inputs, int outputs)
            {
                if ((isSounder) && (this.Sounder == null))
                {
                    this.Sounder = new FireSounder();
                }
                else if ((!isSounder) && (this.Sounder != null))
                {
                    this.Sounder = null;
                }

                if ((isFC) && (this.FanController == null))
                {
                    this.FanController = new FireLoopFC();
                }
                else if ((!isFC) && (this.FanController != null))
                {
                    this.FanController = null;
                }

                if ((isRepeater) && (this.Repeater == null))
                {
                    this.Repeater = new FireRepeater();
                }
                else if ((!isRepeater) && (this.Repeater != null))
                {
                    this.Repeater = null;
                }

                if ((isARO) && (this.ARO == null))
                {
                    this.ARO = new FireARO();
                }
                else if ((!isARO) && (this.ARO != null))
                {
                    this.ARO = null;
                }

                // Only a newly created HybridSettings gets its default devices. An existing one is
                // left as it is.
                if ((isHybrid) && (this.Hybrid == null))
                {
                    this.Hybrid = new HybridSettings();
                    Hybrid.CreateDefaultDevices();
                }
                else if ((!isHybrid) && (this.Hybrid != null))
                {
                    this.Hybrid = null;
                }

                // New entries continue numbering from the current count. For example, with 2
                // inputs and inputs set to 4, entries numbered 3 and 4 are appended.
                for (int i = this.Inputs.Count; i < inputs; i++)
                {
                    FireInput fpi = new FireInput();
                    fpi.Number = i + 1;
                    this.Inputs.Add(fpi);
                }
                for (int i = this.Outputs.Count; i < outputs; i++)
                {
                    FireOutput fpo = new FireOutput();
                    fpo.Number = i + 1;
                    // Each new output gets its stages filled in before it is added.
                    fpo.CreateMissingStages();
                    this.Outputs.Add(fpo);
                }

                // Trimming removes from the end, so the lowest-numbered entries survive. A count
                // of 0 or less empties the list.
                while (this.Inputs.Count > inputs)
                {
                    this.Inputs.RemoveAt(this.Inputs.Count - 1);
                }
                while (this.Outputs.Count > outputs)
                {
                    this.Outputs.RemoveAt(this.Outputs.Count - 1);
                }
            }

            /// <summary>
            /// Forwards both input lists by reference to xCopyList together with the two flags.
            /// Both results are then assigned back through the Inputs setters, on this device and
            /// on rhs, so that a list the helper replaced is handled by xAssignAndRegCollection.
            /// </summary>
            public void CopyInputsFrom(FireDevice rhs, bool maintainNumber, bool copyID)
            {
                SettingsList<FireInput> lfi = Inputs;
                SettingsList<FireInput> rfi = rhs.Inputs;
                this.xCopyList(ref lfi, ref rfi, maintainNumber, copyID);
                Inputs = lfi;
                rhs.Inputs = rfi;
            }
        }
    }
}
