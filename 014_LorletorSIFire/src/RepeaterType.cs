/*
 * Defines the repeater variants the application can configure and builds the serial upload for
 * each. Every concrete RepeaterType subclass gives a numeric TypeID, its output and rule limits,
 * the input types it offers and whether logic or manual rules apply. sTryCreate picks a variant by
 * matching TypeID. Its CreateUpload either hands off to a panel configuration send or returns a
 * RepeaterUpload. The LED and mimic uploads flatten channel rules into checksummed packets, then
 * run handshake, version exchange, a count packet and one packet per rule, waiting for ACK after
 * each step. RepeaterUpload holds the shared ACK checks, version receive and serial settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorletor.Devices.Fire;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.SI.FireTrans;
using Lorletor.SI.Fire.Properties;
using Lorletor.Utils;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// Concrete subclasses are discovered by reflection and built through a parameterless
    /// constructor, so each one needs such a constructor to be found by sTryCreate.
    /// </summary>
    public abstract class RepeaterType
    {
        public abstract int TypeID { get; }
        public abstract int MaxOutputs { get; }
        /// <summary>
        /// Values in the shown variants are 0 for the panel repeater, 5 for the LED repeater and 16
        /// for both mimic-style repeaters.
        /// </summary>
        public abstract int MaxRulesPerRelay { get; }

        /// <summary>
        /// May return null: PanelRepeater does so when the unit fails its sanity check and errors
        /// are not being ignored, so callers must test the result.
        /// </summary>
        public abstract SerialTransfer CreateUpload(FirePanelUnit unit, SISettings.FireSite site, SISettings.FirePanel panel,
            SISettings.FireRepeater settings);

        public abstract InputType[] GetSupportedInputs();
        public abstract bool LogicSupported { get; }
        public abstract bool ManualSupported { get; }

        /// <summary>
        /// Builds a fresh instance of each concrete implementor and returns the first whose TypeID
        /// equals type, or null when none match; for example 4 yields a new BS7273RR and 99 yields
        /// null.
        /// </summary>
        public static RepeaterType sTryCreate(int type)
        {
            foreach (var t in Reflection.ImplementorsOf(new[] { typeof (RepeaterType) }))
            {
                // Abstract types and interfaces cannot be constructed, so they are skipped before
                // GetConstructor is called.
                if (t.IsAbstract || t.IsInterface)
                    continue;

                var creator = t.GetConstructor(Type.EmptyTypes);
                // The as cast gives null for anything that is not a RepeaterType, and such results
                // are passed over rather than returned.
                var result = creator.Invoke(null) as RepeaterType;
                if (result != null && result.TypeID == type)
                    return result;
            }

            return null;
        }

        #region Nested types

        /// <summary>
        /// Wraps either a single raw Repeater.INPUTTYPE or an extended ID that stands for several
        /// raw inputs; both kinds share the TypeId number space, and the one extended value, 256,
        /// lies above the byte range that raw inputs are converted to in upload packets.
        /// </summary>
        public class InputType
        {
            public enum ExtendedInputTypeIds
            {
                FireFaultDisablement = 256
            }

            public bool IsRawInputType { get; }
            public bool IsExtendedType => !IsRawInputType;
            public int TypeId { get; }

            public string Description { get; }

            /// <summary>
            /// True only for the FireFaultDisablement extended type, the one input that expands
            /// into several rules.
            /// </summary>
            public bool IsMultiOrLogicRules => IsExtendedType && TypeId == (int) ExtendedInputTypeIds.FireFaultDisablement;

            /// <summary>
            /// Built once from the enum and used by sCreateFromTypeIdOnly to tell extended IDs from
            /// raw ones.
            /// </summary>
            public static readonly ExtendedInputTypeIds[] ALL_EXTENDED =
                Enum.GetValues(typeof (ExtendedInputTypeIds)).OfType<ExtendedInputTypeIds>().ToArray();

            /// <summary>
            /// Joins the three raw input names with single spaces and no trailing space; any other
            /// extended ID throws ArgumentOutOfRangeException.
            /// </summary>
            public static string sToString(ExtendedInputTypeIds id)
            {
                if (id == ExtendedInputTypeIds.FireFaultDisablement)
                {
                    return string.Format("{0} ", Repeater.sToString(Repeater.INPUTTYPE.FIRE))
                           + string.Format("{0} ", Repeater.sToString(Repeater.INPUTTYPE.FAULT))
                           + string.Format("{0}", Repeater.sToString(Repeater.INPUTTYPE.DISABLEMENT));
                }

                throw new ArgumentOutOfRangeException(nameof(id), id, null);
            }

            /// <summary>
            /// Rebuilds an InputType from a stored number: 256 matches an extended value and
            /// becomes FireFaultDisablement, while every other number is cast straight to
            /// Repeater.INPUTTYPE with no range check.
            /// </summary>
            public static InputType sCreateFromTypeIdOnly(int typeId)
            {
                if (ALL_EXTENDED.Any(r => (int) r == typeId))
                {
                    return new InputType((ExtendedInputTypeIds) typeId);
                }

                return new InputType((Repeater.INPUTTYPE) typeId);
            }

            public InputType(Repeater.INPUTTYPE rawInput)
            {
                IsRawInputType = true;
                TypeId = (int)rawInput;
                Description = Repeater.sToString(rawInput);
            }

            public InputType(ExtendedInputTypeIds typeId)
            {
                IsRawInputType = false;
                TypeId = (int)typeId;
                Description = sToString(typeId);
            }

            /// <summary>
            /// Expands the input into the raw inputs that become separate rule packets: one element
            /// for a raw type, or Fire, Fault and Disablement in that fixed order for
            /// FireFaultDisablement.
            /// </summary>
            public Repeater.INPUTTYPE[] GenerateRawInputs()
            {
	            if (IsRawInputType)
	            {
		            return new[] { (Repeater.INPUTTYPE) TypeId };
	            }

	            if (IsExtendedType)
	            {
		            var type = (ExtendedInputTypeIds) TypeId;
		            switch (type)
		            {
			            case ExtendedInputTypeIds.FireFaultDisablement:
				            // Multi rules, in order
				            return new[]
				            {
					            Repeater.INPUTTYPE.FIRE,
					            Repeater.INPUTTYPE.FAULT,
					            Repeater.INPUTTYPE.DISABLEMENT,
				            };
			            // An extended ID without a case here throws rather than producing no
			            // rules.
			            default:
				            throw new ArgumentOutOfRangeException();
		            }
	            }

	            // Reached only when neither flag holds, which the two constructors never produce
	            // since IsExtendedType is the negation of IsRawInputType.
	            return new Repeater.INPUTTYPE[0];
            }

            public override string ToString() { return Description ?? base.ToString(); }
        }

        /// <summary>
        /// Has no inputs or rules of its own; its upload sends the panel's configuration instead of
        /// a repeater rule table.
        /// </summary>
        public class PanelRepeater : RepeaterType
        {
            public override SerialTransfer CreateUpload(FirePanelUnit unit, SISettings.FireSite site, SISettings.FirePanel panel,
                SISettings.FireRepeater settings)
            {
                // Defines.IgnoreErrors skips the sanity check; otherwise a failed check returns
                // null and nothing is sent.
                if (!Defines.IgnoreErrors && !unit.VerifySanityForSend())
                    return null;
                return new FireConfigTransfer.Send(Defines.AppVersion, string.Format(Resources.SendText, Repeater.sTYPEToString(3)),
                    site, panel, true, false); // Panel repeaters don't send channels - just activate panel's normal output rules!
            }

            /// <summary>
            /// All four variants delegate their channel count to Repeater.sGetMaxChannels keyed by
            /// their own TypeID.
            /// </summary>
            public override int MaxOutputs => Repeater.sGetMaxChannels(TypeID);
            public override int MaxRulesPerRelay => 0;
            public override int TypeID => 3;
            public override string ToString() { return Repeater.sTYPEToString(TypeID); }

            /// <summary>
            /// Returns an empty array, so no input type can be chosen for this variant.
            /// </summary>
            public override InputType[] GetSupportedInputs()
            {
                var result = new List<InputType>();
                return result.ToArray();
            }

            public override bool LogicSupported => false;
            public override bool ManualSupported => false;
        }

        public class LEDRepeater : RepeaterType
        {
            public class LEDUpload : RepeaterUpload
            {
                /// <summary>
                /// Filled by xBuildRules at the start of each transfer, one 7-byte packet per
                /// channel rule, and cleared first so a repeated transfer does not send old rules.
                /// </summary>
                private readonly List<byte[]> mRules = new List<byte[]>();

                public LEDUpload(SISettings.FireRepeater settings)
                    : base(string.Format(Resources.SendText, Repeater.sTYPEToString(1)), settings)
                {
                }

                /// <summary>
                /// Packet layout is channel number, input type, address, loop, zone and panel, with
                /// index 6 left unset before the array goes to Checksums.WriteModulusCheckSumByte.
                /// </summary>
                protected void xBuildRules()
                {
                    mRules.Clear();

                    foreach (var chan in mSettings.Channels)
                    {
                        foreach (var rule in chan.Rules)
                        {
                            // Checked per rule so a cancelled transfer stops while rules are still
                            // being built.
                            mCtrl.EnsureShouldContinue();

                            var data = new byte[7];
                            data[0] = Convert.ToByte(chan.Number);
                            // The input type is written with Convert.ToByte unchanged, so an
                            // extended ID such as 256 would throw OverflowException here; the LED
                            // variant offers only Fire and Fault.
                            data[1] = Convert.ToByte(rule.InputType);
                            // Zero in a filter field is sent as 255; for example Address 0 becomes
                            // 0xFF and Address 12 stays 12, while values above 255 or below zero
                            // make Convert.ToByte throw OverflowException.
                            data[2] = rule.Address == 0 ? (byte) 255 : Convert.ToByte(rule.Address);
                            data[3] = rule.Loop == 0 ? (byte) 255 : Convert.ToByte(rule.Loop);
                            data[4] = rule.Zone == 0 ? (byte) 255 : Convert.ToByte(rule.Zone);
                            data[5] = rule.Panel == 0 ? (byte) 255 : Convert.ToByte(rule.Panel);
                            Checksums.WriteModulusCheckSumByte(data);

                            mRules.Add(data);
                        }
                    }
                }

                protected override void xTransfer()
                {
                    // In debug mode a log is appended to a file on the desktop and passed to the
                    // transfer controller; any failure opening it is swallowed so logging never
                    // stops the upload.
                    if (Defines.AppConfig.DebugMode)
                    {
                        try
                        {
                            var writer =
                                new System.IO.StreamWriter(System.IO.Path.Combine(
                                    Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "ledrepeatertransfersi3.txt"), true);
                            writer.WriteLine("Beginning Transfer at " + DateTime.Now);
                            mCtrl.GiveDebug(writer);
                        }
                        catch
                        {
                        }
                    }

                    mCtrl.RecordTry(Title, true);
                    // Rules are built before any serial traffic so the count packet can carry the
                    // final total.
                    xBuildRules();

                    // This upload sets xByteDelayMS to 10; MimicRRUpload leaves it unchanged.
                    xByteDelayMS = 10;

                    mCtrl.RecordTry(Resources.Handshaking, false);
                    // Blocks with no timeout until the device sends its first byte; anything other
                    // than ACK throws with the no-handshake message.
                    xWaitForOKNoTimeout();
                    mCtrl.Sleep(1);
                    // Clears whatever arrived after the handshake byte before answering, so later
                    // reads start from the device's next reply.
                    xClearRecvBuffer();
                    xSendByte(ACK);

                    mCtrl.StartFirstStage(1, 4);
                    mCtrl.Sleep(500);
                    mCtrl.RecordTry(Resources.ExchangeVersionNumbers, false);
                    // The returned version is not kept; only its arrival is acknowledged before
                    // the application's own version goes out.
                    xReceiveVersionNumber();
                    xSendByte(ACK);
                    mCtrl.Sleep(50);

                    // Major, minor and revision bytes plus checksum; System.Version reports
                    // Revision as -1 when unset, which Convert.ToByte rejects with
                    // OverflowException.
                    var verPacket = new byte[4];
                    verPacket[0] = Convert.ToByte(Defines.AppVersion.Major);
                    verPacket[1] = Convert.ToByte(Defines.AppVersion.Minor);
                    verPacket[2] = Convert.ToByte(Defines.AppVersion.Revision);
                    Checksums.WriteModulusCheckSumByte(verPacket);
                    xSendBytes(verPacket);

                    mCtrl.Sleep(50);
                    xEnsureOK();

                    mCtrl.Sleep(1);
                    mCtrl.RecordTry(Resources.SendingPacketSizes, false);
                    mCtrl.StartNextStage(1);
                    // Leading byte 6, then the rule count high byte first; for example 300 rules
                    // gives 0x01 and 0x2C, and counts above 65535 lose their upper bits.
                    var countPacket = new byte[4];
                    countPacket[0] = 6;
                    countPacket[1] = (byte) ((mRules.Count >> 8) & 0xFF);
                    countPacket[2] = (byte) (mRules.Count & 0xFF);
                    Checksums.WriteModulusCheckSumByte(countPacket);
                    xSendBytes(countPacket);

                    mCtrl.Sleep(50);
                    xEnsureOK();

                    mCtrl.Sleep(1);
                    mCtrl.RecordTry(Resources.SendingRules, false);
                    // One progress step per rule, advanced after each accepted packet.
                    mCtrl.StartNextStage(mRules.Count);

                    // Each packet must be ACKed before the next is sent; a rejection throws with
                    // the reply in hex, and the remaining rules are not sent.
                    foreach (var rule in mRules)
                    {
                        mCtrl.EnsureShouldContinue();

                        xSendBytes(rule);
                        mCtrl.Sleep(50);
                        xEnsureOK();

                        mCtrl.Sleep(1);
                        mCtrl.StartNextStep();
                    }

                    mCtrl.RecordResultSuccess(true);
                }
            }

            public override SerialTransfer CreateUpload(FirePanelUnit unit, SISettings.FireSite site, SISettings.FirePanel panel,
                SISettings.FireRepeater settings)
            {
                // The LED upload needs only the repeater settings; unit, site and panel are not
                // used.
                return new LEDUpload(settings);
            }

            public override int MaxOutputs => Repeater.sGetMaxChannels(TypeID);
            public override int MaxRulesPerRelay => 5;
            public override int TypeID => 1;
            public override string ToString() { return Repeater.sTYPEToString(TypeID); }

            /// <summary>
            /// Only Fire and Fault rules can be set up for this variant.
            /// </summary>
            public override InputType[] GetSupportedInputs()
            {
                var result = new List<InputType>();
                result.Add(new InputType(Repeater.INPUTTYPE.FIRE));
                result.Add(new InputType(Repeater.INPUTTYPE.FAULT));
                return result.ToArray();
            }

            public override bool LogicSupported => false;
            /// <summary>
            /// The only variant shown that allows manual control.
            /// </summary>
            public override bool ManualSupported => true;
        }

        public class MimicRR : RepeaterType
        {
            /// <summary>
            /// Shared by MimicRR (type 2) and BS7273RR (type 4); the type number only picks the
            /// title text.
            /// </summary>
            public class MimicRRUpload : RepeaterUpload
            {
                private List<byte[]> mRules = new List<byte[]>();

                public MimicRRUpload(SISettings.FireRepeater settings, int type)
                    : base(string.Format(Resources.SendText, Repeater.sTYPEToString(type)), settings)
                {
                }

                /// <summary>
                /// Unlike the LED build, each stored rule is expanded through GenerateRawInputs, so
                /// a FireFaultDisablement rule becomes three packets that differ only in byte 1 and
                /// share the address, loop, zone and panel fields.
                /// </summary>
                protected void xBuildRules()
                {
                    mRules.Clear();

                    foreach (var chan in mSettings.Channels)
                    {
                        foreach (var rule in chan.Rules)
                        {
                            var inputTypes = InputType.sCreateFromTypeIdOnly(rule.InputType).GenerateRawInputs();

                            foreach (var inputType in inputTypes)
                            {
                                mCtrl.EnsureShouldContinue();

                                var ruleByte = Convert.ToByte(inputType);
                                // The channel's Logic setting goes into bit 7 of the input byte:
                                // any nonzero Logic sets it, so Fire on a logic channel is sent as
                                // its raw value plus 128.
                                if (chan.Logic == 0)
                                {
                                    // OR with zero leaves the byte unchanged; only the else branch
                                    // alters it.
                                    ruleByte |= 0;
                                }
                                else
                                {
                                    ruleByte |= 128;
                                }

                                var data = new byte[7];
                                data[0] = Convert.ToByte(chan.Number);
                                data[1] = ruleByte;
                                data[2] = rule.Address == 0 ? (byte) 255 : Convert.ToByte(rule.Address);
                                data[3] = rule.Loop == 0 ? (byte) 255 : Convert.ToByte(rule.Loop);
                                data[4] = rule.Zone == 0 ? (byte) 255 : Convert.ToByte(rule.Zone);
                                data[5] = rule.Panel == 0 ? (byte) 255 : Convert.ToByte(rule.Panel);
                                Checksums.WriteModulusCheckSumByte(data);

                                mRules.Add(data);
                            }
                        }
                    }
                }

                /// <summary>
                /// Follows the same sequence as the LED upload but without the fixed sleeps between
                /// steps and without changing the byte delay.
                /// </summary>
                protected override void xTransfer()
                {
                    if (Defines.AppConfig.DebugMode)
                    {
                        try
                        {
                            var writer =
                                new System.IO.StreamWriter(System.IO.Path.Combine(
                                    Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "mimictransfersi3.txt"), true);
                            writer.WriteLine("Beginning Transfer at " + DateTime.Now);
                            mCtrl.GiveDebug(writer);
                        }
                        catch
                        {
                        }
                    }

                    mCtrl.RecordTry(Title, true);
                    xBuildRules();

                    mCtrl.RecordTry(Resources.Handshaking, false);
                    xWaitForOKNoTimeout();
                    xClearRecvBuffer();
                    xSendByte(ACK);

                    mCtrl.StartFirstStage(1, 4);
                    mCtrl.RecordTry(Resources.ExchangeVersionNumbers, false);
                    xReceiveVersionNumber();
                    xSendByte(ACK);

                    var verPacket = new byte[4];
                    verPacket[0] = Convert.ToByte(Defines.AppVersion.Major);
                    verPacket[1] = Convert.ToByte(Defines.AppVersion.Minor);
                    verPacket[2] = Convert.ToByte(Defines.AppVersion.Revision);
                    Checksums.WriteModulusCheckSumByte(verPacket);
                    xSendBytes(verPacket);
                    xEnsureOK();

                    mCtrl.RecordTry(Resources.SendingPacketSizes, false);
                    mCtrl.StartNextStage(1);
                    var countPacket = new byte[4];
                    countPacket[0] = 6;
                    // The masking keeps both halves within 0 to 255, so these conversions cannot
                    // overflow.
                    countPacket[1] = Convert.ToByte((mRules.Count & 0xFF00) >> 8);
                    countPacket[2] = Convert.ToByte(mRules.Count & 0xFF);
                    Checksums.WriteModulusCheckSumByte(countPacket);
                    xSendBytes(countPacket);
                    xEnsureOK();

                    mCtrl.RecordTry(Resources.SendingRules, false);
                    mCtrl.StartNextStage(mRules.Count);

                    foreach (var rule in mRules)
                    {
                        mCtrl.EnsureShouldContinue();

                        xSendBytes(rule);
                        xEnsureOK();
                        mCtrl.StartNextStep();
                    }

                    mCtrl.RecordResultSuccess(true);
                }
            }

            public override SerialTransfer CreateUpload(FirePanelUnit unit, SISettings.FireSite site, SISettings.FirePanel panel,
                SISettings.FireRepeater settings)
            {
                return new MimicRRUpload(settings, 2);
            }

            public override int MaxOutputs => Repeater.sGetMaxChannels(TypeID);
            /// <summary>
            /// Allows 16 rules per relay, against 5 for the LED variant.
            /// </summary>
            public override int MaxRulesPerRelay => 16;
            public override int TypeID => 2;
            public override string ToString() { return Repeater.sTYPEToString(TypeID); }

            /// <summary>
            /// Nine raw input types, all single-rule; the combined Fire, Fault and Disablement
            /// entry is offered only by BS7273RR.
            /// </summary>
            public override InputType[] GetSupportedInputs()
            {
                var result = new List<InputType>();
                result.Add(new InputType(Repeater.INPUTTYPE.FIRE));
                result.Add(new InputType(Repeater.INPUTTYPE.FAULT));
                result.Add(new InputType(Repeater.INPUTTYPE.PREALARM));
                result.Add(new InputType(Repeater.INPUTTYPE.AUX));
                result.Add(new InputType(Repeater.INPUTTYPE.PSU));
                result.Add(new InputType(Repeater.INPUTTYPE.MAINS));
                result.Add(new InputType(Repeater.INPUTTYPE.BATT));
                result.Add(new InputType(Repeater.INPUTTYPE.PAN_BATT));
                result.Add(new InputType(Repeater.INPUTTYPE.DISABLEMENT));
                return result.ToArray();
            }

            public override bool LogicSupported => true;
            public override bool ManualSupported => false;
        }

        /// <summary>
        /// Reuses the mimic upload and limits and adds the combined Fire, Fault and Disablement
        /// input, which the mimic build expands into three rules.
        /// </summary>
        public class BS7273RR : RepeaterType
        {
            public override SerialTransfer CreateUpload(FirePanelUnit unit, SISettings.FireSite site, SISettings.FirePanel panel,
                SISettings.FireRepeater settings)
            {
                // Type 4 is passed only so the upload title names this variant.
                return new MimicRR.MimicRRUpload(settings, 4);
            }

            public override int MaxOutputs => Repeater.sGetMaxChannels(TypeID);
            public override int MaxRulesPerRelay => 16;
            public override int TypeID => 4;
            public override string ToString() { return Repeater.sTYPEToString(TypeID); }

            public override InputType[] GetSupportedInputs()
            {
                var result = new List<InputType>();
                result.Add(new InputType(Repeater.INPUTTYPE.FIRE));
                result.Add(new InputType(Repeater.INPUTTYPE.FAULT));
                result.Add(new InputType(Repeater.INPUTTYPE.PREALARM));
                result.Add(new InputType(Repeater.INPUTTYPE.AUX));
                result.Add(new InputType(Repeater.INPUTTYPE.PSU));
                result.Add(new InputType(Repeater.INPUTTYPE.MAINS));
                result.Add(new InputType(Repeater.INPUTTYPE.BATT));
                result.Add(new InputType(Repeater.INPUTTYPE.PAN_BATT));
                result.Add(new InputType(Repeater.INPUTTYPE.DISABLEMENT));
                result.Add(new InputType(InputType.ExtendedInputTypeIds.FireFaultDisablement)); // Fire + Fault + Disablement combos
                return result.ToArray();
            }

            public override bool LogicSupported { get { return true; } }
            public override bool ManualSupported { get { return false; } }
        }

        #endregion
    }

    /// <summary>
    /// Base for the device rule uploads; holds the repeater settings that the rule builders read
    /// and the reply checks used between packets.
    /// </summary>
    public abstract class RepeaterUpload : SerialTransfer
    {
        /// <summary>
        /// The one byte the device sends to accept a step; every check here compares against it.
        /// </summary>
        protected const byte ACK = 0x4D; // M
        protected const byte NACK = 0x7D; // }

        protected readonly SISettings.FireRepeater mSettings;

        public RepeaterUpload(string title, SISettings.FireRepeater settings)
            : base(title)
        {
            mSettings = settings;
        }

        /// <summary>
        /// Used only for the first handshake, where the wait for the device may last indefinitely.
        /// </summary>
        protected void xWaitForOKNoTimeout()
        {
            if (xRecvByteNoTimout() != ACK)
                throw new Exception(Resources.NoHandShake);
        }

        /// <summary>
        /// Uses the normal timed receive, so a silent device fails within the configured timeout,
        /// and any byte other than ACK raises an error showing it in hex.
        /// </summary>
        protected void xEnsureOK()
        {
            var reply = xRecvByte();
            if (reply != ACK)
                throw new Exception(string.Format(Resources.TransferRejectedWithText, Formatters.Hex(reply)));
        }

        /// <summary>
        /// Reads three version bytes and a checksum byte and compares the checksum with their
        /// integer sum, retrying on mismatch; tries starts at 1 and grows only on a mismatch, so at
        /// most nine reads happen before it reaches 10 and the exception is thrown.
        /// </summary>
        protected Version xReceiveVersionNumber()
        {
            byte[] bytes;
            byte cs;
            var tries = 1;

            do
            {
                bytes = xRecvBytes(3);
                cs = Convert.ToByte(xRecvByte());
            } while (cs != (bytes[0] + bytes[1] + bytes[2]) && ++tries < 10);

            if (tries >= 10)
                throw new Exception(Resources.UnableToGetVerNo);

            // The three bytes fill major, minor and build; this Version has no revision part.
            return new Version(bytes[0], bytes[1], bytes[2]);
        }

        /// <summary>
        /// Every repeater upload opens the port at 38400 baud with a 10000 ms timeout.
        /// </summary>
        protected override SerialConfig xSpawnSerialConfig(string comPort)
        {
            var config = new SerialConfig();
            config.Port = comPort;
            config.TimeOutMS = 10000;
            config.Baud = 38400;
            return config;
        }
    }
}
