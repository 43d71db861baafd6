/*
 * Holds the behaviour of the fire panel settings object and of its panel output entries. FirePanel
 * checks that a configuration fits reduced panel features by throwing on the first zone group,
 * zone base address, output flag or input trigger that is not at its default. It lists and creates
 * loops and zones for the base Panel API. It passes automatic zone group work to a new
 * AutoZoneGroupBuilder made over the site and this panel. The x-prefixed overrides keep copy,
 * equality, hashing and sub-setting enumeration over one shared field set, and xPostLoadProcessing
 * repairs a freshly loaded object. FirePanelOutput holds one panel output's settings and its zone
 * allocation list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Lorletor.Utils.XML;
using Lorletor.Utils;


namespace Lorletor.SI.Config
{
	public partial class SISettings : SettingsIdentifiable
	{
        public partial class FirePanel : SISettings.Panel
        {
            public enum DATAMODE
            {
                Ask,
                AlwaysSend,
                AlwaysNever
            }
            public enum LCMODE
            {
                UseReal,
                UseEst
            }

            /// <summary>
            /// All three overloads pass ZoneBaseAddress with the zone number to sCalculateZone, so
            /// a zone object and a raw number for the same zone give the same result. Changing
            /// ZoneBaseAddress changes every result.
            /// </summary>
            public int CalculateZone(FireZone zone)
            {
                return sCalculateZone(ZoneBaseAddress, zone.Number);
            }

            public int CalculateZone(FireLoopZone zone)
            {
                return sCalculateZone(ZoneBaseAddress, zone.Number);
            }

            public int CalculateZone(int zone)
            {
                return sCalculateZone(ZoneBaseAddress, zone);
            }

            /// <summary>
            /// Runs lazily as an iterator: Outputs is read and filtered only when the caller
            /// enumerates, so changes made to Outputs before then are seen. Entries come back in
            /// list order.
            /// </summary>
            public IEnumerable<FirePanelOutput> FindOutputs(int type)
            {
                foreach (FirePanelOutput obj in Outputs)
                {
                    if (obj.Type == type)
                    {
                        yield return obj;
                    }
                }
            }

            /// <summary>
            /// Same lazy, order-keeping filter as FindOutputs, applied to Inputs.
            /// </summary>
            public IEnumerable<FirePanelInput> FindInputs(int type)
            {
                foreach (FirePanelInput obj in Inputs)
                {
                    if (obj.Type == type)
                    {
                        yield return obj;
                    }
                }
            }

            /// <summary>
            /// A group is in default mode only when it holds exactly one allocated entry with Panel
            /// 0 and Zone equal to the group's own number. For example, group 5 must be exactly
            /// [{Panel 0, Zone 5}]. Count is tested first, so an empty Allocated list
            /// short-circuits before index 0 is read. The first failing group throws. A null
            /// ZoneGroups passes.
            /// </summary>
            public void EnsureZoneGroupsAreInDefaultMode(bool provideSpecificError)
            {
                if (ZoneGroups == null)
                {
                    return;
                }
                foreach (FireZoneGroup obj in ZoneGroups.Groups)
                {
                    if (obj.Allocated.Count != 1 || obj.Allocated[0].Panel != 0 || obj.Allocated[0].Zone != obj.Number)
                    {
                        // The specific message also carries this panel's address and text. The
                        // other message names only the group number.
                        if (provideSpecificError)
                        {
                            throw new Exception(string.Format(Translations.Format(Properties.Resources.ZoneGroupNotDefault), obj.Number, base.Address, Text));
                        }
                        throw new Exception(string.Format(Translations.Format(Properties.Resources.ZoneGroupsNotSupported), obj.Number));
                    }
                }
            }

            public void EnsureZoneBaseAddressIsDefault()
            {
                // Only a base address of 1 is accepted. Any other value throws, whatever the zones
                // hold.
                if (ZoneBaseAddress != 1)
                {
                    throw new Exception(Translations.Format(Properties.Resources.ZoneBaseAddressNotSupported));
                }
            }

            /// <summary>
            /// Walks loop, then device, then output, skipping any null collection at each level,
            /// and throws on the first output found. T1T2Dependent is tested before
            /// ExcludeFromEvac, so an output failing both reports the T1T2 message.
            /// </summary>
            public void EnsureT1T2DependentIsDefault()
            {
                if (Loops == null)
                {
                    return;
                }
                foreach (FireLoop fireLoop in Loops)
                {
                    if (fireLoop.Devices != null)
                    {
                        foreach (FireDevice fireDevice in fireLoop.Devices)
                        {
                            if (fireDevice.Outputs != null)
                            {
                                foreach (FireOutput fireOutput in fireDevice.Outputs)
                                {
                                    if (!fireOutput.T1T2Dependent)
                                    {
                                        throw new Exception(string.Format(Translations.Format(Properties.Resources.T1T2DependentNotSupported), fireLoop.Number, fireDevice.Address));
                                    }
                                    if (fireOutput.ExcludeFromEvac)
                                    {
                                        throw new Exception(string.Format(Translations.Format(Properties.Resources.ExcludeFromEvacNotSupported), fireLoop.Number, fireDevice.Address));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Throws on the first device that has any input whose Trigger equals 12, naming that
            /// device's loop number and address. Devices with a null Inputs list are skipped.
            /// </summary>
            public void EnsureNoCascadingTimers()
            {
                foreach (FireLoop fireLoop in Loops)
                {
                    foreach (FireDevice fireDevice in fireLoop.Devices)
                    {
                        if (fireDevice.Inputs != null && fireDevice.Inputs.Any((FireInput r) => r.Trigger == 12))
                        {
                            throw new Exception(string.Format(Translations.Format(Properties.Resources.CascadeNotSupported), fireLoop.Number, fireDevice.Address));
                        }
                    }
                }
            }

            /// <summary>
            /// IEnumerable is covariant, so the FireLoop sequence can be returned as the base Loop
            /// sequence without copying.
            /// </summary>
            public override IEnumerable<Loop> EnumerateLoops(bool sort)
            {
                return EnumerateFireLoops(sort);
            }

            /// <summary>
            /// Deferred: nothing runs until the first MoveNext. With sort set, OrderBy reads the
            /// whole Loops list at that point and returns it ordered by Number. OrderBy is stable,
            /// so loops sharing a number keep their list order. Without sort, the list order is
            /// kept.
            /// </summary>
            public IEnumerable<FireLoop> EnumerateFireLoops(bool sort)
            {
                if (sort)
                {
                    using (IEnumerator<FireLoop> enumerator = Loops.OrderBy((FireLoop r) => r.Number).GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            yield return enumerator.Current;
                        }
                    }
                    yield break;
                }
                foreach (FireLoop loops in Loops)
                {
                    yield return loops;
                }
                yield break;
            }

            public override IEnumerable<Zone> EnumerateZones(bool sort)
            {
                return EnumerateFireZones(sort);
            }

            /// <summary>
            /// Works like EnumerateFireLoops, but over Zones ordered by Number.
            /// </summary>
            public IEnumerable<FireZone> EnumerateFireZones(bool sort)
            {
                if (sort)
                {
                    using (IEnumerator<FireZone> enumerator = Zones.OrderBy((FireZone r) => r.Number).GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            yield return enumerator.Current;
                        }
                    }
                    yield break;
                }
                foreach (FireZone zone in Zones)
                {
                    yield return zone;
                }
                yield break;
            }

            public string RFSerialToString()
            {
                // BitConverter lays out the bytes in machine byte order, least significant first
                // on little-endian hardware. For bytes [b0, b1, b2, b3], the next steps keep [b0,
                // b1, b2] and reverse them to [b2, b1, b0], so the most significant kept byte
                // comes first. The count guard leaves shorter arrays whole.
                List<byte> list = new List<byte>(BitConverter.GetBytes(RFSerial));
                if (list.Count > 3)
                {
                    list.RemoveRange(3, list.Count - 3);
                }
                list.Reverse();
                return Formatters.HexName(list).ToUpper();
            }

            /// <summary>
            /// Returns the first entry that matches both ContextID and PacketID. It returns null
            /// when Data is null or nothing matches.
            /// </summary>
            public FirePanelData FindData(int context, int packet)
            {
                if (Data == null)
                {
                    return null;
                }
                return Data.FirstOrDefault((FirePanelData r) => r.ContextID == context && r.PacketID == packet);
            }

            /// <summary>
            /// Only builds the loop and does not add it to Loops. The caller passes it to AddLoop.
            /// </summary>
            public override Loop CreateNewLoop(int number)
            {
                return new FireLoop
                {
                    Number = number
                };
            }

            public override Zone CreateNewZone(int number)
            {
                return new FireZone
                {
                    Number = number
                };
            }

            /// <summary>
            /// The cast throws InvalidCastException if a Loop other than a FireLoop is passed.
            /// </summary>
            public override void AddLoop(Loop loop)
            {
                Loops.Add((FireLoop)loop);
            }

            public override void AddZone(Zone zone)
            {
                Zones.Add((FireZone)zone);
            }

            /// <summary>
            /// Each call makes a new builder, so no builder state carries over between calls. The
            /// builder works on this panel through the reference passed in.
            /// </summary>
            public void ResetAndUnpackAutomaticZoneGroups(FireSite site, Lorletor.Panels.Common.Panel panel, bool allowManualUpgradeIfReq)
            {
                AutoZoneGroupBuilder autoZoneGroupBuilder = new AutoZoneGroupBuilder(site, this);
                autoZoneGroupBuilder.ResetAndUnpack(panel, allowManualUpgradeIfReq);
            }

            public bool AreAnyAutomaticZoneGroupsUnpacked(FireSite site, Lorletor.Panels.Common.Panel panel)
            {
                AutoZoneGroupBuilder autoZoneGroupBuilder = new AutoZoneGroupBuilder(site, this);
                return autoZoneGroupBuilder.AreAnyUnpacked();
            }

            /// <summary>
            /// The error is cleared first, so a successful build leaves LastBuildAutoAGError null.
            /// On failure, the message is stored and the original exception is rethrown with its
            /// stack intact. xPostLoadProcessing and PrepareForSend both call this with force off.
            /// </summary>
            public void BuildAutomaticZoneGroupsIfReq(FireSite site, Lorletor.Panels.Common.Panel panel, bool force)
            {
                LastBuildAutoAGError = null;
                try
                {
                    AutoZoneGroupBuilder autoZoneGroupBuilder = new AutoZoneGroupBuilder(site, this);
                    autoZoneGroupBuilder.BuildIfReq(panel, force);
                }
                catch (Exception ex)
                {
                    LastBuildAutoAGError = ex.Message;
                    throw;
                }
            }

            /// <summary>
            /// Treats only the Zone of each incoming entry as a zone group number. Numbers with no
            /// matching group are skipped. The allocated entries of every matched group are merged,
            /// and duplicates are dropped by Equals. Example: groups 2 → [{0,5},{0,7}] and 3 →
            /// [{0,7},{1,2}] give {0,5},{0,7},{1,2}. The result is ordered by Panel, then Zone. It
            /// is empty when ZoneGroups is null.
            /// </summary>
            public IEnumerable<AllocatedEntry> UnpackZoneGroupsToZones(IEnumerable<AllocatedEntry> zgs)
            {
                List<AllocatedEntry> list = new List<AllocatedEntry>();
                if (ZoneGroups != null)
                {
                    foreach (AllocatedEntry allocatedEntry in zgs)
                    {
                        FireZoneGroup fireZoneGroup = ZoneGroups.FindGroup(allocatedEntry.Zone);
                        if (fireZoneGroup != null)
                        {
                            using (List<AllocatedEntry>.Enumerator enumerator2 = fireZoneGroup.Allocated.GetEnumerator())
                            {
                                while (enumerator2.MoveNext())
                                {
                                    AllocatedEntry agAE = enumerator2.Current;
                                    if (!list.Any((AllocatedEntry r) => r.Equals(agAE)))
                                    {
                                        list.Add(agAE);
                                    }
                                }
                            }
                        }
                    }
                }
                return from r in list
                       orderby r.Panel, r.Zone
                       select r;
            }

            /// <summary>
            /// All three must hold: the flag is on, the panel is a FireAll FirePanel reporting
            /// MaySupportZoneGroups, and this panel is not among the site's panels returned by
            /// GetPanelsEffectedByGridMap, matched by IsSameID.
            /// </summary>
            public bool IsAutomaticZoneGroupMode(FireSite site, Lorletor.Panels.Common.Panel panel)
            {
                Lorletor.Panels.FireAll.FirePanel firePanel = panel as Lorletor.Panels.FireAll.FirePanel;
                return EnableAutomaticZoneGroups && firePanel != null && firePanel.MaySupportZoneGroups && !site.GetPanelsEffectedByGridMap().Any((FirePanel r) => r.IsSameID(this));
            }

            /// <summary>
            /// Both bounds are inclusive. With Start 100 and End 199, zone 199 counts and zone 200
            /// does not.
            /// </summary>
            public bool AreAnyZGsInAutoZGRange(IEnumerable<AllocatedEntry> allocated)
            {
                return allocated.Any((AllocatedEntry r) => r.Zone >= AutomaticZoneGroupsStart && r.Zone <= AutomaticZoneGroupsEnd);
            }

            /// <summary>
            /// Builds automatic zone groups only if the builder judges it needed (force off). Any
            /// build exception reaches the caller, with its message kept in LastBuildAutoAGError.
            /// </summary>
            public void PrepareForSend(FireSite site, Lorletor.Panels.Common.Panel panel)
            {
                BuildAutomaticZoneGroupsIfReq(site, panel, false);
            }

            public override Type GetPanelBaseType()
            {
                // The same type that xPostLoadProcessing passes to Panel.sLoadPanel.
                return typeof(Lorletor.Panels.FireAll.FirePanel);
            }

            protected override ISettings xNew()
            {
                return new FirePanel();
            }

            /// <summary>
            /// The base fields are copied first. Collections and ZoneGroups go through
            /// Settings.sSafeCopy, and the other fields are assigned directly. A new field must be
            /// added here, in xEquals and in xHashCode to keep copy and equality in step.
            /// </summary>
            protected override void xCopyFrom(Settings obj)
            {
                base.xCopyFrom(obj);
                FirePanel firePanel = obj as FirePanel;
                if (firePanel == null)
                {
                    throw new InvalidCastException();
                }
                this.ZoneBaseAddress = firePanel.ZoneBaseAddress;
                this.DataMode = firePanel.DataMode;
                this.RFSerial = firePanel.RFSerial;
                this.RFSystemFreq = firePanel.RFSystemFreq;
                this.RFSystemID = firePanel.RFSystemID;
                this.RFOffsetCalibrationRSSI = firePanel.RFOffsetCalibrationRSSI;
                this.RFOffsetCalibrationFreq = firePanel.RFOffsetCalibrationFreq;
                this.ZoneGroups = Settings.sSafeCopy(firePanel.ZoneGroups);
                this.DayStart = firePanel.DayStart;
                this.NightStart = firePanel.NightStart;
                this.LCProductCode = firePanel.LCProductCode;
                this.LCBatteryIdleTime = firePanel.LCBatteryIdleTime;
                this.LCBatteryAlarmTime = firePanel.LCBatteryAlarmTime;
                this.LCBatteryCap = firePanel.LCBatteryCap;
                this.LCCalculationMode = firePanel.LCCalculationMode;
                this.Loops = Settings.sSafeCopy(firePanel.Loops);
                this.Zones = Settings.sSafeCopy(firePanel.Zones);
                this.Outputs = Settings.sSafeCopy(firePanel.Outputs);
                this.Inputs = Settings.sSafeCopy(firePanel.Inputs);
                this.Data = Settings.sSafeCopy(firePanel.Data);
                this.Logs = Settings.sSafeCopy(firePanel.Logs);
                this.LCConvSounderProds = Settings.sSafeCopy(firePanel.LCConvSounderProds);
                this.LCAuxBoardProds = Settings.sSafeCopy(firePanel.LCAuxBoardProds);
                this.LCAccessoryProds = Settings.sSafeCopy(firePanel.LCAccessoryProds);
                this.EnableAutomaticZoneGroups = firePanel.EnableAutomaticZoneGroups;
                this.AutomaticZoneGroupsStart = firePanel.AutomaticZoneGroupsStart;
                this.AutomaticZoneGroupsEnd = firePanel.AutomaticZoneGroupsEnd;
                // Copied, but xEquals and xHashCode leave it out, so two panels that differ only
                // in their last build error compare equal.
                this.LastBuildAutoAGError = firePanel.LastBuildAutoAGError;
            }

            /// <summary>
            /// Compares base fields, then every scalar field, then each collection in a fixed order
            /// with Collections.AllEquals. It returns on the first mismatch through
            /// base.xRetNotEqual.
            /// </summary>
            protected override bool xEquals(Settings obj)
            {
                if (!base.xEquals(obj))
                {
                    return base.xRetNotEqual();
                }
                FirePanel firePanel = obj as FirePanel;
                if (firePanel == null)
                {
                    return base.xRetNotEqual();
                }
                if (!this.ZoneBaseAddress.Equals(firePanel.ZoneBaseAddress) || !this.DataMode.Equals(firePanel.DataMode) || !this.RFSerial.Equals(firePanel.RFSerial) || !this.RFSystemFreq.Equals(firePanel.RFSystemFreq) || !this.RFSystemID.Equals(firePanel.RFSystemID) || !this.RFOffsetCalibrationRSSI.Equals(firePanel.RFOffsetCalibrationRSSI) || !this.RFOffsetCalibrationFreq.Equals(firePanel.RFOffsetCalibrationFreq) || !object.Equals(this.ZoneGroups, firePanel.ZoneGroups) || !this.DayStart.Equals(firePanel.DayStart) || !this.NightStart.Equals(firePanel.NightStart) || !object.Equals(this.LCProductCode, firePanel.LCProductCode) || !this.LCBatteryIdleTime.Equals(firePanel.LCBatteryIdleTime) || !this.LCBatteryAlarmTime.Equals(firePanel.LCBatteryAlarmTime) || !this.LCBatteryCap.Equals(firePanel.LCBatteryCap) || !this.LCCalculationMode.Equals(firePanel.LCCalculationMode) || !bool.Equals(this.EnableAutomaticZoneGroups, firePanel.EnableAutomaticZoneGroups) || !int.Equals(this.AutomaticZoneGroupsStart, firePanel.AutomaticZoneGroupsStart) || !int.Equals(this.AutomaticZoneGroupsEnd, firePanel.AutomaticZoneGroupsEnd))
                {
                    return base.xRetNotEqual();
                }
                if (!Collections.AllEquals(this.Loops, firePanel.Loops))
                {
                    return base.xRetNotEqual();
                }
                if (!Collections.AllEquals(this.Zones, firePanel.Zones))
                {
                    return base.xRetNotEqual();
                }
                if (!Collections.AllEquals(this.Outputs, firePanel.Outputs))
                {
                    return base.xRetNotEqual();
                }
                if (!Collections.AllEquals(this.Inputs, firePanel.Inputs))
                {
                    return base.xRetNotEqual();
                }
                if (!Collections.AllEquals(this.Data, firePanel.Data))
                {
                    return base.xRetNotEqual();
                }
                if (!Collections.AllEquals(this.Logs, firePanel.Logs))
                {
                    return base.xRetNotEqual();
                }
                if (!Collections.AllEquals(this.LCConvSounderProds, firePanel.LCConvSounderProds))
                {
                    return base.xRetNotEqual();
                }
                if (!Collections.AllEquals(this.LCAuxBoardProds, firePanel.LCAuxBoardProds))
                {
                    return base.xRetNotEqual();
                }
                // Returns true when the last collection matches. Otherwise it returns whatever
                // xRetNotEqual gives, like the earlier branches.
                return Collections.AllEquals(this.LCAccessoryProds, firePanel.LCAccessoryProds) || base.xRetNotEqual();
            }

            protected override int xHashCode()
            {
                // XORs the hashes of the same fields xEquals compares, so objects equal there get
                // equal hashes. XOR ignores order, so the order of the terms does not matter.
                return base.xHashCode() ^ this.ZoneBaseAddress.GetHashCode() ^ Collections.GetHashCode(this.Loops) ^ Collections.GetHashCode(this.Zones) ^ Collections.GetHashCode(this.Outputs) ^ Collections.GetHashCode(this.Inputs) ^ this.DataMode.GetHashCode() ^ this.RFSerial.GetHashCode() ^ this.RFSystemFreq.GetHashCode() ^ this.RFSystemID.GetHashCode() ^ this.RFOffsetCalibrationRSSI.GetHashCode() ^ this.RFOffsetCalibrationFreq.GetHashCode() ^ Settings.sSafeHash(this.ZoneGroups) ^ this.DayStart.GetHashCode() ^ this.NightStart.GetHashCode() ^ Collections.GetHashCode(this.Data) ^ Collections.GetHashCode(this.Logs) ^ Settings.sSafeHash(this.LCProductCode) ^ this.LCBatteryIdleTime.GetHashCode() ^ this.LCBatteryAlarmTime.GetHashCode() ^ this.LCBatteryCap.GetHashCode() ^ this.LCCalculationMode.GetHashCode() ^ Collections.GetHashCode(this.LCConvSounderProds) ^ Collections.GetHashCode(this.LCAuxBoardProds) ^ Collections.GetHashCode(this.LCAccessoryProds) ^ this.EnableAutomaticZoneGroups.GetHashCode() ^ this.AutomaticZoneGroupsStart.GetHashCode() ^ this.AutomaticZoneGroupsEnd.GetHashCode();
            }

            /// <summary>
            /// Yields the base sub-settings, then ZoneGroups when it is set, then each collection's
            /// items in the order listed. sSafeEnumerate is used for every collection.
            /// </summary>
            protected override IEnumerable<ISettings> xEnumerateSubSettings()
            {
                foreach (ISettings settings in base.xEnumerateSubSettings())
                {
                    yield return settings;
                }
                if (this.ZoneGroups != null)
                {
                    yield return this.ZoneGroups;
                }
                foreach (ISettings settings in Settings.sSafeEnumerate(this.Loops))
                {
                    yield return settings;
                }
                foreach (ISettings settings in Settings.sSafeEnumerate(this.Zones))
                {
                    yield return settings;
                }
                foreach (ISettings settings in Settings.sSafeEnumerate(this.Outputs))
                {
                    yield return settings;
                }
                foreach (ISettings settings in Settings.sSafeEnumerate(this.Inputs))
                {
                    yield return settings;
                }
                foreach (ISettings settings in Settings.sSafeEnumerate(this.Data))
                {
                    yield return settings;
                }
                foreach (ISettings settings in Settings.sSafeEnumerate(this.Logs))
                {
                    yield return settings;
                }
                foreach (ISettings settings in Settings.sSafeEnumerate(this.LCConvSounderProds))
                {
                    yield return settings;
                }
                foreach (ISettings settings in Settings.sSafeEnumerate(this.LCAuxBoardProds))
                {
                    yield return settings;
                }
                foreach (ISettings settings in Settings.sSafeEnumerate(this.LCAccessoryProds))
                {
                    yield return settings;
                }
            }

            protected override void xPostLoadProcessing()
            {
                // This runs before anything else so that sLoadPanel below receives the rewritten
                // TypeID 11 rather than 254.
                if (this.TypeID == 254)
                {
                    this.TypeID = 11;
                }
                this.NormalizeZones();
                // Any exception in this block is swallowed, so loading carries on to the zone
                // group and stage repairs below. If a step throws, the later steps in the block
                // are skipped. A failed build, for example, leaves EnableAutomaticZoneGroups
                // unchanged and its message in LastBuildAutoAGError.
                try
                {
                    Lorletor.Panels.FireAll.FirePanel firePanel = Lorletor.Panels.Common.Panel.sLoadPanel(typeof(Lorletor.Panels.FireAll.FirePanel), this.TypeID, default(Lorletor.Devices.Common.Device.FAILACTION)) as Lorletor.Panels.FireAll.FirePanel;
                    this.CreateMissingOutputs(firePanel);
                    FireSite fireSite = base.FindParent<FireSite>();
                    // Automatic groups are built only when the panel sits under a FireSite,
                    // because the builder needs the site.
                    if (fireSite != null)
                    {
                        this.BuildAutomaticZoneGroupsIfReq(fireSite, firePanel, false);
                    }
                    // Can only switch the flag off, never on. It stays on only if the loaded panel
                    // model reports MaySupportZoneGroups.
                    this.EnableAutomaticZoneGroups = (this.EnableAutomaticZoneGroups && firePanel.MaySupportZoneGroups);
                }
                catch
                {
                }
                // ZoneGroups and its Groups list are created when missing, so CreateMissingGroups
                // and later code can use them without null checks.
                if (this.ZoneGroups == null)
                {
                    this.ZoneGroups = new FireZoneGroups();
                }
                if (this.ZoneGroups.Groups == null)
                {
                    this.ZoneGroups.Groups = new SettingsList<FireZoneGroup>();
                }
                this.ZoneGroups.CreateMissingGroups();
                foreach (FireLoop fireLoop in this.Loops)
                {
                    foreach (FireDevice fireDevice in fireLoop.Devices)
                    {
                        foreach (FireOutput fireOutput in fireDevice.Outputs)
                        {
                            fireOutput.CreateMissingStages();
                        }
                        if (fireDevice.FanController != null)
                        {
                            foreach (FireLoopFCSlave fireLoopFCSlave in fireDevice.FanController.Slaves)
                            {
                                // Missing channels are created before Channels is walked, so newly
                                // added channels also get their output stages.
                                fireLoopFCSlave.CreateMissingChannels();
                                foreach (FireLoopFCChannel fireLoopFCChannel in fireLoopFCSlave.Channels)
                                {
                                    fireLoopFCChannel.Output.CreateMissingStages();
                                }
                            }
                        }
                    }
                }
            }
        }

        public partial class FirePanelOutput : SettingsIdentifiable, IRequireAutoZGBuild
		{
			/// <summary>
			/// Together with ULNumber, this identifies the output in IsSameOutput and ToString.
			/// </summary>
			public int Type { get; set; }
			public int ULNumber { get; set; }
			public bool ULSilence { get; set; }
			public bool ULFire { get; set; }
			public bool ULAux { get; set; }
			public bool ULSupervisory { get; set; }
			public bool ULTrouble { get; set; }
			public int ULCadence { get; set; }
			/// <summary>
			/// Worked out from Type, so it is not serialized. It is true for exactly two Type
			/// values.
			/// </summary>
			[XmlIgnore]
			public bool IsUL => Type == 16776960 || Type == 16776961;
			public bool Continuous { get; set; }
			public bool DoubleKnock { get; set; }
			public int Trigger { get; set; }
			public int Delay { get; set; }
			public bool DependencyTypeC { get; set; }
			private SettingsList<AllocatedEntry> mAllocated;
			/// <summary>
			/// The setter goes through xAssignAndRegCollection rather than a plain field write, so
			/// assign Allocated through the property.
			/// </summary>
			public SettingsList<AllocatedEntry> Allocated { get => mAllocated; set => xAssignAndRegCollection(ref mAllocated, value); }
			/// <summary>
			/// Exposes the MAX_ALLOCATION constant of 8 and is not serialized.
			/// </summary>
			[XmlIgnore]
			public int MaxAllocation { get => MAX_ALLOCATION; }
			public bool MCPOverride { get; set; }
			public bool HasUserChosenAutoZGMode { get; set; }
			public bool LastChosenZGWasAutoZGMode { get; set; }
			public bool IsUsingAutomaticZoneGroups { get; set; }
			public bool AreAutomaticZoneGroupsUnpacked { get; set; }
			public const int MAX_ALLOCATION = 8;
			/// <summary>
			/// Maps each listed NACCADENCE value to its resource text. Any other value gives an
			/// empty string.
			/// </summary>
			public static string sToString(NACCADENCE value)
			{
				switch (value)
				{
					case NACCADENCE.On:
						return Properties.Resources.On;
					case NACCADENCE.MarchCode:
						return Properties.Resources.MarchCode;
					case NACCADENCE.CaliforniaCode:
						return Properties.Resources.CaliforniaCode;
					case NACCADENCE.ANSI_S_3_41:
						return Properties.Resources.ANSI_S_3_41;
					case NACCADENCE.Wheelock:
						return Properties.Resources.Wheelock;
					case NACCADENCE.SingleStrokeBi:
						return Properties.Resources.SingleStrokeBi;
					default:
						return string.Empty;
				}
			}
			/// <summary>
			/// Defaults: Continuous is on, Allocated is an empty list, and every other flag is off.
			/// Type, ULCadence and Trigger start at the values set below.
			/// </summary>
			public FirePanelOutput()
			{
				this.Type = 10;
				this.ULNumber = 0;
				this.ULSilence = false;
				this.ULFire = false;
				this.ULAux = false;
				this.ULSupervisory = false;
				this.ULTrouble = false;
				this.ULCadence = 91;
				this.Continuous = true;
				this.DoubleKnock = false;
				this.Trigger = 8;
				this.Delay = 0;
				this.DependencyTypeC = false;
				this.Allocated = new SettingsList<AllocatedEntry>();
				this.MCPOverride = false;
				this.HasUserChosenAutoZGMode = false;
				this.LastChosenZGWasAutoZGMode = false;
				this.IsUsingAutomaticZoneGroups = false;
				this.AreAutomaticZoneGroupsUnpacked = false;
			}
			public override string ToString()
			{
				// Any Type at or above the lower IsUL value takes the overload that includes
				// ULNumber, not only the two values IsUL accepts.
				if (this.Type >= 16776960)
					return Lorletor.Panels.FireAll.FirePanel.sToString((Lorletor.Panels.FireAll.FirePanel.OUTPUTTYPE)this.Type, this.ULNumber);
				return Lorletor.Panels.FireAll.FirePanel.sToString((Lorletor.Panels.FireAll.FirePanel.OUTPUTTYPE)this.Type);
			}
			/// <summary>
			/// Only turns settings down to what the panel output's info supports: Trigger becomes 1
			/// without DK global support, Continuous is forced on without pulsing, and
			/// DependencyTypeC is cleared. It never turns a feature on.
			/// </summary>
			public virtual void CopyConfigFrom(Lorletor.Panels.FireAll.FirePanel.PanelOutput output)
			{
				Lorletor.Panels.FireAll.FirePanel.PanelOutputInfo info = output.CreateInfo();
				if (!info.SupportsDKGlobal)
					this.Trigger = 1;
				if (!info.SupportsPulsing)
					this.Continuous = true;
				if (!info.SupportsDependencyTypeC)
					this.DependencyTypeC = false;
			}
			/// <summary>
			/// Only this output's IsUL is checked. When it is true, ULNumber must also match.
			/// Otherwise Type alone decides, and ULNumber is ignored.
			/// </summary>
			public bool IsSameOutput(FirePanelOutput rhs)
			{
				bool isUl = this.IsUL;
				if (isUl)
					return this.Type == rhs.Type && this.ULNumber == rhs.ULNumber;
				return this.Type == rhs.Type;
			}
			protected override ISettings xNew()
			{
				return new FirePanelOutput();
			}
		}
	}
}
