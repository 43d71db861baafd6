/*
 * Models the framed binary messages exchanged with the hybrid unit. Each command object wraps a
 * byte array laid out as a length byte, a code byte and a fixed-size payload, and its typed
 * properties read and write payload bytes in place through xGetPLData and xSetPLData. Each nested
 * request and response class fixes its CODE and a minimum payload size, which the base constructor
 * checks against the wrapped array; parameterless constructors start from a zero-filled array made
 * by sGenerateData, while byte[] constructors wrap bytes already received. GeneratePacket frames
 * the array for sending by prefixing PRE_AMBLE and appending a checksum over the preamble and the
 * array. Each response code shown except HYBRID_BUSY's 0x80 equals a request code plus 0x80, for
 * example GET_HYBRID_VER 0x01 and HYBRID_VER 0x81.
 */
using System;

using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.SI.Config;

namespace Lorletor.SI.Hybrid
  {
  #region Base class
  /// <summary>
  /// Holds one message body as mData: byte 0 is the length of the whole body (length byte, code
  /// byte and payload), byte 1 is the message code, and payload byte i sits at mData[2 + i].
  /// Subclasses supply only xReqPayloadLength and typed accessors. Every accessor reads and writes
  /// mData directly, so a property setter changes the packet that the next GeneratePacket call
  /// produces.
  /// </summary>
  public abstract class Command
    {
    /// <summary>
    /// First byte of every framed packet built by GeneratePacket and the first byte fed into the
    /// checksum; it is never stored in mData itself.
    /// </summary>
    public const byte PRE_AMBLE = 0xAA;
    /// <summary>
    /// The array given to the constructor is kept by reference, not copied, so a caller that still
    /// holds it sees every setter change and can change what this object reads.
    /// </summary>
    private readonly byte[] mData;
    /// <summary>
    /// Minimum payload size the constructor demands. Every subclass shown returns its PAYLOADLEN
    /// constant, which gives the right value even though the base constructor calls it before the
    /// subclass constructor body runs, because it depends on no instance state.
    /// </summary>
    protected abstract int xReqPayloadLength { get; }

    /// <summary>
    /// Checks only the array's size: null, fewer than two bytes, or a payload (array length minus
    /// 2) shorter than xReqPayloadLength throws FormatException. The length byte and code byte are
    /// not compared with the array length or with CODE, and a longer payload than required is
    /// accepted, its extra bytes never reached by the fixed-index properties. Example: HYBRID_VER
    /// needs 9, so a 10-byte array (payload 8) throws while an 11-byte one passes.
    /// </summary>
    public Command(byte[] data)
      {
      // Assigned before the check because xPayloadLength reads mData.
      mData = data;
      // The null test comes first so the short-circuiting || stops before xPayloadLength touches a
      // null array; an array of one byte gives a negative payload but is already rejected by the
      // length test.
      if(mData == null ||
        mData.Length < 2 ||
        this.xPayloadLength < this.xReqPayloadLength)
        throw new FormatException();
      }

    /// <summary>
    /// Body length for a payload: the payload plus the length byte and the code byte, so 11 gives
    /// 13 and 0 gives 2. The cast to byte wraps anything above 253, for example 254 becomes 0.
    /// </summary>
    public static byte sCalcPacketLength(int payloadLength)
      {
      return (byte)(payloadLength + 2);
      }

    /// <summary>
    /// Builds a zero-filled body ready for typed setters. With code 0x1A and payload 6 it returns
    /// eight bytes {0x08, 0x1A, 0, 0, 0, 0, 0, 0}. The array is sized from the same byte it stores
    /// in position 0, so the length byte always matches the array it heads.
    /// </summary>
    public static byte[] sGenerateData(byte code, int payloadLength)
      {
      byte packetLength = sCalcPacketLength(payloadLength);
      byte[] data = new byte[packetLength];

      data[0] = packetLength;
      data[1] = code;

      return data;
      }

    /// <summary>
    /// Formats a packet for logging as a direction tag chosen by sent, a tab, the bytes as rendered
    /// by Formatters.HexArray, and a closing parenthesis.
    /// </summary>
    public static String sPacketToText(bool sent, byte[] bytes)
      {
      return
        (sent ? "(Sent:\t" : "(Recv:\t") +
        Formatters.HexArray(bytes) +
        ")"
        ;
      }

    /// <summary>
    /// Checksum used by GeneratePacket, delegated to Checksums.Mod8_1sComp over exactly the bytes
    /// given, so the caller decides what the sum covers.
    /// </summary>
    public static byte sCalcChecksum(byte[] bytes)
      {
      return Checksums.Mod8_1sComp(bytes);
      }

    /// <summary>
    /// Reads sounder control from the top two bits of a byte shared with the volume, for example
    /// 0x95 masks to 0x80. If the masked value is not a defined SounderControl member, the value
    /// 0xC0 is returned in its place.
    /// </summary>
    public static SISettings.DeviceState.SounderControl sGetSounderControl(byte b)
      {
      // Masking leaves only 0x00, 0x40, 0x80 or 0xC0, so only those four can ever be tested for
      // definition.
      SISettings.DeviceState.SounderControl result = (SISettings.DeviceState.SounderControl)(b & 0xC0);
      if(!Enum.IsDefined(typeof(SISettings.DeviceState.SounderControl), result))
        return (SISettings.DeviceState.SounderControl)0xC0;
      return result;
      }

    /// <summary>
    /// Reads the sounder tone from the whole byte, with no masking; any byte that is not a
    /// SounderTone member comes back as the value 1.
    /// </summary>
    public static SISettings.HybridState.SounderTone sGetSounderTone(byte b)
      {
      SISettings.HybridState.SounderTone result = (SISettings.HybridState.SounderTone)b;
      if(!Enum.IsDefined(typeof(SISettings.HybridState.SounderTone), result))
        return (SISettings.HybridState.SounderTone)1;
      return result;
      }

    /// <summary>
    /// Reads the volume from the low six bits, so 0xC5 gives 0x05 whatever the control bits hold;
    /// an undefined result is replaced by the value 0x10.
    /// </summary>
    public static SISettings.HybridState.SounderVolume sGetSounderVolume(byte b)
      {
      SISettings.HybridState.SounderVolume result = (SISettings.HybridState.SounderVolume)(b & 0x3F);
      if(!Enum.IsDefined(typeof(SISettings.HybridState.SounderVolume), result))
        return (SISettings.HybridState.SounderVolume)0x10;
      return result;
      }

    /// <summary>
    /// Writes control into the top two bits and keeps the low six volume bits of currentValue:
    /// current 0x05 with control 0x80 gives 0x85. sc is ORed in unmasked, so it must have no bits
    /// below 0x40 to leave the volume as it was.
    /// </summary>
    public static byte sSetSounderControl(SISettings.DeviceState.SounderControl sc, byte currentValue)
      {
      return (byte)((currentValue & 0x3F) | (byte)sc);
      }

    /// <summary>
    /// Tone owns its byte outright, so unlike the control and volume setters currentValue is not
    /// consulted and the result is simply the enum's value.
    /// </summary>
    public static byte sSetSounderTone(SISettings.HybridState.SounderTone st, byte currentValue)
      {
      return (byte)st;
      }

    /// <summary>
    /// Writes volume into the low six bits and keeps the top two control bits: current 0x85 with
    /// volume 0x10 gives 0x80 | 0x10 = 0x90. sv is not masked, so it must fit in six bits to leave
    /// the control bits unchanged.
    /// </summary>
    public static byte sSetSounderVolume(SISettings.HybridState.SounderVolume sv, byte currentValue)
      {
      return (byte)((currentValue & 0xC0) | (byte)sv);
      }

    /// <summary>
    /// Joins two bytes big-endian with b1 high. The int sum runs from 0 to 65535 and the cast to
    /// short maps the upper half to negatives in an unchecked context: 0x01, 0x2C gives 300, while
    /// 0xFF, 0xFE gives -2.
    /// </summary>
    public static short sGetSHORT(byte b1, byte b2)
      {
      return (short)((b1 << 8) + (b2 << 0));
      }
    /// <summary>
    /// Splits a short big-endian. A negative value is sign-extended to int before masking, so -2
    /// yields b1 0xFF and b2 0xFE, which sGetSHORT turns back into -2.
    /// </summary>
    public static void sSetSHORT(short value, out byte b1, out byte b2)
      {
      b1 = (byte)((value & 0xFF00) >> 8);
      b2 = (byte)((value & 0x00FF) >> 0);
      }

    /// <summary>
    /// Unsigned counterpart of sGetSHORT with b1 high and a range of 0 to 65535, so 0x03, 0xE8
    /// gives 1000 and 0xFF, 0xFE gives 65534.
    /// </summary>
    public static UInt16 sGetUSHORT(byte b1, byte b2)
      {
      return (UInt16)((b1 << 8) + (b2 << 0));
      }
    /// <summary>
    /// Splits a UInt16 big-endian: 1000 gives 0x03 and 0xE8, which sGetUSHORT joins back into 1000.
    /// </summary>
    public static void sSetUSHORT(UInt16 value, out byte b1, out byte b2)
      {
      b1 = (byte)((value & 0xFF00) >> 8);
      b2 = (byte)((value & 0x00FF) >> 0);
      }

    /// <summary>
    /// Frames the body for sending as PRE_AMBLE, then mData unchanged, then a one-byte checksum.
    /// toCheck holds the same bytes without the checksum slot, so the sum covers preamble, length,
    /// code and payload. For GET_HYBRID_VER the body {0x02, 0x01} becomes AA 02 01 followed by the
    /// checksum of AA 02 01. Each call copies mData as it is at that moment, so all setters must
    /// run before this.
    /// </summary>
    public byte[] GeneratePacket()
      {
      // Two bytes longer than the body: one for the leading preamble and one for the trailing
      // checksum.
      byte[] result = new byte[mData.Length + 2];
      // One byte longer than the body, because the preamble is summed but the checksum slot is
      // not.
      byte[] toCheck = new byte[mData.Length + 1];

      result[0] = PRE_AMBLE;
        toCheck[0] = PRE_AMBLE;
      // The body goes in from index 1 in both arrays, right after the preamble, keeping the two
      // arrays identical up to the checksum position.
      Array.Copy(mData, 0, result, 1, mData.Length);
        Array.Copy(mData, 0, toCheck, 1, mData.Length);

      // The checksum takes the last byte, which is why result was sized two past the body rather
      // than one.
      result[result.Length - 1] = sCalcChecksum(toCheck);

      return result;
      }

    /// <summary>
    /// Counts the bytes after the length and code bytes; it is the array length, not the stored
    /// length byte, that decides this value.
    /// </summary>
    protected int xPayloadLength { get { return mData.Length - 2; } }

    /// <summary>
    /// Payload index i maps to body byte 2 + i. The index is not checked against xReqPayloadLength,
    /// so reading past the array throws IndexOutOfRangeException.
    /// </summary>
    protected byte xGetPLData(int index) { return mData[2 + index]; }
    /// <summary>
    /// Writes in place into mData, so the change appears in the next GeneratePacket output and in
    /// any caller still holding the array.
    /// </summary>
    protected void xSetPLData(int index, byte val) { mData[2 + index] = val; }
    #endregion Base class

    #region Derived: Requests
    /// <summary>
    /// Base for the messages sent to the hybrid; every request code in this class lies between 0x01
    /// and 0x2D, with the top bit clear.
    /// </summary>
    public abstract class Req : Command
      {
      public Req(byte[] data) : base(data) { }

      #region GET_HYBRID_VER
      /// <summary>
      /// Zero-payload request with code 0x01. The parameterless form builds the body {0x02, 0x01},
      /// framed for sending as AA 02 01 plus checksum; HYBRID_VER below uses code 0x81.
      /// </summary>
      public class GET_HYBRID_VER : Command.Req
        {
        public const byte CODE = 0x01;
        public const byte PAYLOADLEN = 0;

        /// <summary>
        /// Feeds the base constructor's size check; with 0 any wrapped array of two or more bytes
        /// is accepted.
        /// </summary>
        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public GET_HYBRID_VER() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        /// <summary>
        /// Wraps a received body as is; neither its length byte nor its code byte is compared with
        /// this class.
        /// </summary>
        public GET_HYBRID_VER(byte[] data) : base(data) { }
        }
      #endregion

      #region GET_DEVICE_TABLE
      /// <summary>
      /// Asks for one device-table row, the single payload byte carrying the row index;
      /// SET_DEVICE_TABLE below uses code 0x82.
      /// </summary>
      public class GET_DEVICE_TABLE : Command.Req
        {
        public const byte CODE = 0x02;
        public const byte PAYLOADLEN = 1;

        /// <summary>
        /// Payload byte 0, read and written unchecked, so any byte value can be stored.
        /// </summary>
        public byte DeviceTableIndex
          {
          get { return this.xGetPLData(0); }
          set { this.xSetPLData(0, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        /// <summary>
        /// The base constructor first builds {0x03, 0x02, 0} and checks it, then the setter writes
        /// the index into payload byte 0, so index 5 gives the body {0x03, 0x02, 0x05}.
        /// </summary>
        public GET_DEVICE_TABLE(byte tableIndex) : base(sGenerateData(CODE, PAYLOADLEN))
          {
          DeviceTableIndex = tableIndex;
          }

        /// <summary>
        /// Takes a received body; its index is read from payload byte 0 without further checks.
        /// </summary>
        public GET_DEVICE_TABLE(byte[] data) : base(data) { }
        }
      #endregion

      #region GET_LOG_EVENT
      /// <summary>
      /// Zero-payload request with code 0x03, whose body is {0x02, 0x03}; LOG_EVENT below uses code
      /// 0x83.
      /// </summary>
      public class GET_LOG_EVENT : Command.Req
        {
        public const byte CODE = 0x03;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public GET_LOG_EVENT() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public GET_LOG_EVENT(byte[] data) : base(data) { }
        }
      #endregion

      #region START_COM
      /// <summary>
      /// Request with one state byte that packs three modes into disjoint ranges: 0 to 31 hold a
      /// booster index, 32 is the hybrid value, and 33 to 64 hold a rescan index plus 33. Values
      /// above 64 fall in none of the ranges, so every Is property is false for them.
      /// </summary>
      public class START_COM : Command.Req
        {
        public const byte CODE = 0x04;
        public const byte PAYLOADLEN = 1;

        /// <summary>
        /// Payload byte 0 exactly as stored; the Is properties and SetAs methods below are views
        /// over this one byte.
        /// </summary>
        public byte StateRaw
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        public bool IsViaBooster
          {
          // The lower bound always holds for a byte, so this amounts to StateRaw at most 31.
          get { return StateRaw >= 0 && StateRaw <= 31; }
          }
        public bool IsHybrid
          {
          get { return StateRaw == 32; }
          }
        public bool IsSystemRescan
          {
          get { return StateRaw >= 33 && StateRaw <= 64; }
          }
        /// <summary>
        /// Valid only while IsViaBooster holds; otherwise it throws InvalidOperationException, so
        /// test IsViaBooster first.
        /// </summary>
        public byte BoosterIndex
          {
          get
            {
            if(!IsViaBooster)
              throw new InvalidOperationException();
            return StateRaw;
            }
          }
        /// <summary>
        /// Throws InvalidOperationException unless the raw value lies in 33 to 64.
        /// </summary>
        public byte SystemRescanIndex
          {
          get
            {
            if(!IsSystemRescan)
              throw new InvalidOperationException();
            // Removes the 33 offset added by SetAsSystemRescan, so raw 40 gives index 7 and raw 64
            // gives 31.
            return (byte)(StateRaw - 33);
            }
          }

        public void SetAsHybrid()
          {
          StateRaw = 32;
          }
        /// <summary>
        /// Stores the index unchecked; 32 would read back as IsHybrid and 33 or more as a rescan.
        /// </summary>
        public void SetAsViaBooster(byte index)
          {
          StateRaw = index;
          }
        /// <summary>
        /// Adds the 33 offset, so index 7 stores 40. Index 32 or more gives a raw value past 64
        /// that no Is property recognizes, and 223 or more wraps in the byte cast: 223 + 33 = 256
        /// becomes 0, which reads as booster 0.
        /// </summary>
        public void SetAsSystemRescan(byte index)
          {
          StateRaw = (byte)(index + 33);
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        /// <summary>
        /// A new START_COM holds StateRaw 0, so until a SetAs call it reads as booster index 0.
        /// </summary>
        public START_COM() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_COM(byte[] data) : base(data) { }
        }
      #endregion

      #region GET_COM
      /// <summary>
      /// Zero-payload request with code 0x05 and body {0x02, 0x05}; COM_EVENT below uses code 0x85.
      /// </summary>
      public class GET_COM : Command.Req
        {
        public const byte CODE = 0x05;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public GET_COM() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public GET_COM(byte[] data) : base(data) { }
        }
      #endregion

      #region END_COM
      /// <summary>
      /// Zero-payload request with code 0x06; COM_ENDED below uses code 0x86.
      /// </summary>
      public class END_COM : Command.Req
        {
        public const byte CODE = 0x06;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public END_COM() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public END_COM(byte[] data) : base(data) { }
        }
      #endregion

      #region START_DECOM
      /// <summary>
      /// One state byte with four ranges: 0 to 31 name one device, 32 is the all value, and the
      /// same two with bit 7 set are the forced forms, 128 to 159 for one device and 160 for all.
      /// Values such as 33 to 127 or 161 and up match none of the Is properties.
      /// </summary>
      public class START_DECOM : Command.Req
        {
        public const byte CODE = 0x07;
        public const byte PAYLOADLEN = 1;

        public byte StateRaw
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        public bool IsDecommissionDevice
          {
          // The lower bound always holds for a byte.
          get { return StateRaw >= 0 && StateRaw <= 31; }
          }
        public bool IsForcedDecommissionDevice
          {
          get { return StateRaw >= 128 && StateRaw <= 159; }
          }
        public bool IsDecommissionAll
          {
          get { return StateRaw == 32; }
          }
        public bool IsForcedDecommissionAll
          {
          get { return StateRaw == 160; }
          }

        /// <summary>
        /// Throws InvalidOperationException unless the raw value is 0 to 31.
        /// </summary>
        public byte DecommissionDeviceIndex
          {
          get
            {
            if(!IsDecommissionDevice)
              throw new InvalidOperationException();
            return StateRaw;
            }
          }
        /// <summary>
        /// Throws InvalidOperationException unless the raw value is 128 to 159.
        /// </summary>
        public byte ForcedDecommissionDeviceIndex
          {
          get
            {
            if(!IsForcedDecommissionDevice)
              throw new InvalidOperationException();
            // Clears the 128 offset, so raw 133 gives device 5.
            return (byte)(StateRaw - 128);
            }
          }

        /// <summary>
        /// Stores the index unchecked; index 32 would store the decommission-all value.
        /// </summary>
        public void SetAsDecommissionDevice(byte index)
          {
          StateRaw = index;
          }
        public void SetAsForcedDecommissionDevice(byte index)
          {
          // Index 5 stores 133. Index 32 lands on 160, the forced-all value, and 128 or more wraps
          // in the byte cast, for example 128 + 128 = 256 becomes 0.
          StateRaw = (byte)(index + 128);
          }
        public void SetAsDecommissionAll()
          {
          StateRaw = 32;
          }
        public void SetAsForcedDecommissionAll()
          {
          StateRaw = 160;
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        /// <summary>
        /// A new request holds StateRaw 0, which reads as plain decommission of device 0.
        /// </summary>
        public START_DECOM() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_DECOM(byte[] data) : base(data) { }
        }
      #endregion

      #region GET_DECOM
      /// <summary>
      /// Zero-payload request with code 0x08; DECOM_DONE below uses code 0x88.
      /// </summary>
      public class GET_DECOM : Command.Req
        {
        public const byte CODE = 0x08;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public GET_DECOM() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public GET_DECOM(byte[] data) : base(data) { }
        }
      #endregion

      #region START_LED_ON
      /// <summary>
      /// One state byte: 0 to 31 select a device-table index and 32 is the global value. Values
      /// from 33 up satisfy neither IsIndex nor IsGlobal.
      /// </summary>
      public class START_LED_ON : Command.Req
        {
        public const byte CODE = 0x09;
        public const byte PAYLOADLEN = 1;

        public byte StateRaw
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        public bool IsGlobal
          {
          get { return StateRaw == 32; }
          }
        public bool IsIndex
          {
          // Any value up to 31 counts as an index; no lower check is needed because a byte cannot
          // be negative.
          get { return StateRaw <= 31; }
          }

        /// <summary>
        /// Throws InvalidOperationException when StateRaw is above 31, including the global value
        /// 32.
        /// </summary>
        public byte DeviceTableIndex
          {
          get
            {
            if(!IsIndex)
              throw new InvalidOperationException();
            return StateRaw;
            }
          }

        public void SetAsGlobal()
          {
          StateRaw = 32;
          }
        /// <summary>
        /// Stores the index unchecked; 32 makes IsGlobal true and IsIndex false.
        /// </summary>
        public void SetAsDeviceTableIndex(byte index)
          {
          StateRaw = index;
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        /// <summary>
        /// Defaults to StateRaw 0, which reads as device index 0 until a SetAs method runs.
        /// </summary>
        public START_LED_ON() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_LED_ON(byte[] data) : base(data) { }
        }
      #endregion

      #region START_LED_OFF
      /// <summary>
      /// Same one-byte state layout as START_LED_ON, under code 0x0A: 0 to 31 an index, 32 global.
      /// </summary>
      public class START_LED_OFF : Command.Req
        {
        public const byte CODE = 0x0A;
        public const byte PAYLOADLEN = 1;

        public byte StateRaw
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        public bool IsGlobal
          {
          get { return StateRaw == 32; }
          }
        public bool IsIndex
          {
          get { return StateRaw <= 31; }
          }

        /// <summary>
        /// Throws InvalidOperationException for any raw value above 31.
        /// </summary>
        public byte DeviceTableIndex
          {
          get
            {
            if(!IsIndex)
              throw new InvalidOperationException();
            return StateRaw;
            }
          }

        public void SetAsGlobal()
          {
          StateRaw = 32;
          }
        public void SetAsDeviceTableIndex(byte index)
          {
          StateRaw = index;
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        /// <summary>
        /// A new request reads as index 0 until changed.
        /// </summary>
        public START_LED_OFF() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_LED_OFF(byte[] data) : base(data) { }
        }
      #endregion

      #region START_RSSI
      /// <summary>
      /// Same one-byte state layout as START_LED_ON, under code 0x0B; RSSI_START below uses code
      /// 0x8B.
      /// </summary>
      public class START_RSSI : Command.Req
        {
        public const byte CODE = 0x0B;
        public const byte PAYLOADLEN = 1;

        public byte StateRaw
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        public bool IsGlobal
          {
          get { return StateRaw == 32; }
          }
        public bool IsIndex
          {
          get { return StateRaw <= 31; }
          }

        /// <summary>
        /// Throws InvalidOperationException for any raw value above 31, the global value included.
        /// </summary>
        public byte DeviceTableIndex
          {
          get
            {
            if(!IsIndex)
              throw new InvalidOperationException();
            return StateRaw;
            }
          }

        public void SetAsGlobal()
          {
          StateRaw = 32;
          }
        public void SetAsDeviceTableIndex(byte index)
          {
          StateRaw = index;
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        /// <summary>
        /// A new request reads as index 0 until a SetAs call.
        /// </summary>
        public START_RSSI() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_RSSI(byte[] data) : base(data) { }
        }
      #endregion

      #region GET_RSSI
      /// <summary>
      /// Zero-payload request with code 0x0C; RSSI_EVENT below uses code 0x8C.
      /// </summary>
      public class GET_RSSI : Command.Req
        {
        public const byte CODE = 0x0C;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public GET_RSSI() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public GET_RSSI(byte[] data) : base(data) { }
        }
      #endregion

      #region END_RSSI
      /// <summary>
      /// Zero-payload request with code 0x0D; RSSI_ENDED below uses code 0x8D.
      /// </summary>
      public class END_RSSI : Command.Req
        {
        public const byte CODE = 0x0D;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public END_RSSI() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public END_RSSI(byte[] data) : base(data) { }
        }
      #endregion

      #region START_PERR
      /// <summary>
      /// Same one-byte state layout as START_LED_ON, under code 0x0E: 0 to 31 an index, 32 global.
      /// </summary>
      public class START_PERR : Command.Req
        {
        public const byte CODE = 0x0E;
        public const byte PAYLOADLEN = 1;

        public byte StateRaw
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        public bool IsGlobal
          {
          get { return StateRaw == 32; }
          }
        public bool IsIndex
          {
          get { return StateRaw <= 31; }
          }

        /// <summary>
        /// Throws InvalidOperationException for any raw value above 31.
        /// </summary>
        public byte DeviceTableIndex
          {
          get
            {
            if(!IsIndex)
              throw new InvalidOperationException();
            return StateRaw;
            }
          }

        public void SetAsGlobal()
          {
          StateRaw = 32;
          }
        public void SetAsDeviceTableIndex(byte index)
          {
          StateRaw = index;
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        /// <summary>
        /// A new request reads as index 0 until a SetAs call.
        /// </summary>
        public START_PERR() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_PERR(byte[] data) : base(data) { }
        }
      #endregion

      #region GET_PERR
      /// <summary>
      /// Zero-payload request with code 0x0F; PERR_EVENT below uses code 0x8F.
      /// </summary>
      public class GET_PERR : Command.Req
        {
        public const byte CODE = 0x0F;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public GET_PERR() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public GET_PERR(byte[] data) : base(data) { }
        }
      #endregion

      #region END_PERR
      /// <summary>
      /// Zero-payload request with code 0x10; PERR_ENDED below uses code 0x90.
      /// </summary>
      public class END_PERR : Command.Req
        {
        public const byte CODE = 0x10;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public END_PERR() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public END_PERR(byte[] data) : base(data) { }
        }
      #endregion

      #region START_CLEAR_PERR
      /// <summary>
      /// Same one-byte state layout as START_LED_ON, under code 0x11; CLEAR_PERR_DONE below reports
      /// with 0x20 as its global value, the same number as 32 here.
      /// </summary>
      public class START_CLEAR_PERR : Command.Req
        {
        public const byte CODE = 0x11;
        public const byte PAYLOADLEN = 1;

        public byte StateRaw
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        public bool IsGlobal
          {
          get { return StateRaw == 32; }
          }
        public bool IsIndex
          {
          get { return StateRaw <= 31; }
          }

        /// <summary>
        /// Throws InvalidOperationException for any raw value above 31.
        /// </summary>
        public byte DeviceTableIndex
          {
          get
            {
            if(!IsIndex)
              throw new InvalidOperationException();
            return StateRaw;
            }
          }

        public void SetAsGlobal()
          {
          StateRaw = 32;
          }
        public void SetAsDeviceTableIndex(byte index)
          {
          StateRaw = index;
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        /// <summary>
        /// A new request reads as index 0 until a SetAs call.
        /// </summary>
        public START_CLEAR_PERR() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_CLEAR_PERR(byte[] data) : base(data) { }
        }
      #endregion

      #region GET_CLEAR_PERR
      /// <summary>
      /// Zero-payload request with code 0x12; CLEAR_PERR_DONE below uses code 0x92.
      /// </summary>
      public class GET_CLEAR_PERR : Command.Req
        {
        public const byte CODE = 0x12;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public GET_CLEAR_PERR() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public GET_CLEAR_PERR(byte[] data) : base(data) { }
        }
      #endregion

      #region START_DEVICE_VER
      /// <summary>
      /// Same one-byte state layout as START_LED_ON, under code 0x13: 0 to 31 an index, 32 global.
      /// </summary>
      public class START_DEVICE_VER : Command.Req
        {
        public const byte CODE = 0x13;
        public const byte PAYLOADLEN = 1;

        public byte StateRaw
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        public bool IsGlobal
          {
          get { return StateRaw == 32; }
          }
        public bool IsIndex
          {
          get { return StateRaw <= 31; }
          }

        /// <summary>
        /// Throws InvalidOperationException for any raw value above 31.
        /// </summary>
        public byte DeviceTableIndex
          {
          get
            {
            if(!IsIndex)
              throw new InvalidOperationException();
            return StateRaw;
            }
          }

        public void SetAsGlobal()
          {
          StateRaw = 32;
          }
        public void SetAsDeviceTableIndex(byte index)
          {
          StateRaw = index;
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        /// <summary>
        /// A new request reads as index 0 until a SetAs call.
        /// </summary>
        public START_DEVICE_VER() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_DEVICE_VER(byte[] data) : base(data) { }
        }
      #endregion

      #region GET_DEVICE_VER
      /// <summary>
      /// Zero-payload request with code 0x14; DEVICE_VER_EVENT below uses code 0x94.
      /// </summary>
      public class GET_DEVICE_VER : Command.Req
        {
        public const byte CODE = 0x14;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public GET_DEVICE_VER() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public GET_DEVICE_VER(byte[] data) : base(data) { }
        }
      #endregion

      #region END_DEVICE_VER
      /// <summary>
      /// Zero-payload request with code 0x15; DEVICE_VER_ENDED below uses code 0x95.
      /// </summary>
      public class END_DEVICE_VER : Command.Req
        {
        public const byte CODE = 0x15;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public END_DEVICE_VER() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public END_DEVICE_VER(byte[] data) : base(data) { }
        }
      #endregion

      #region CMD_SOFTRESET
      /// <summary>
      /// Zero-payload request with code 0x16, body {0x02, 0x16}; ACK_SOFTRESET below uses code
      /// 0x96.
      /// </summary>
      public class CMD_SOFTRESET : Command.Req
        {
        public const byte CODE = 0x16;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public CMD_SOFTRESET() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public CMD_SOFTRESET(byte[] data) : base(data) { }
        }
      #endregion

      #region CMD_SILENCE
      /// <summary>
      /// Zero-payload request with code 0x17; ACK_SILENCE below uses code 0x97.
      /// </summary>
      public class CMD_SILENCE : Command.Req
        {
        public const byte CODE = 0x17;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public CMD_SILENCE() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public CMD_SILENCE(byte[] data) : base(data) { }
        }
      #endregion

      #region CMD_EVAC
      /// <summary>
      /// Zero-payload request with code 0x18; ACK_EVACUATE below uses code 0x98.
      /// </summary>
      public class CMD_EVAC : Command.Req
        {
        public const byte CODE = 0x18;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public CMD_EVAC() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public CMD_EVAC(byte[] data) : base(data) { }
        }
      #endregion

      #region GET_SYS_PARAMS
      /// <summary>
      /// Zero-payload request with code 0x19; SYS_PARAMS below uses code 0x99 and repeats these six
      /// fields in its first six bytes.
      /// </summary>
      public class GET_SYS_PARAMS : Command.Req
        {
        public const byte CODE = 0x19;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public GET_SYS_PARAMS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public GET_SYS_PARAMS(byte[] data) : base(data) { }
        }
      #endregion

      #region SET_SYS_PARAMS
      /// <summary>
      /// Six payload bytes: system ID, system frequency, latched-faults flag, latched-alarms flag,
      /// sounder tone and sounder volume. A new request is zero-filled, so both flags read false
      /// and tone and volume read as whatever sGetSounderTone and sGetSounderVolume make of 0.
      /// </summary>
      public class SET_SYS_PARAMS : Command.Req
        {
        public const byte CODE = 0x1A;
        public const byte PAYLOADLEN = 6;

        public byte SystemID
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }
        public byte SystemFreq
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }
        public bool LatchedFaults
          {
          // Only the byte value 1 reads as true, so 2 or 0xFF read as false; the setter writes
          // exactly 1 or 0.
          get { return xGetPLData(2) == 1; }
          set { xSetPLData(2, value ? (byte)1 : (byte)0); }
          }
        public bool LatchedAlarms
          {
          // Same 1-or-0 rule as LatchedFaults, on payload byte 3.
          get { return xGetPLData(3) == 1; }
          set { xSetPLData(3, value ? (byte)1 : (byte)0); }
          }
        public SISettings.HybridState.SounderTone SounderTone
          {
          // Tone owns byte 4 whole; an undefined byte reads back as tone value 1.
          get { return sGetSounderTone(xGetPLData(4)); }
          // The current byte is passed to sSetSounderTone but not used there, so the enum value
          // replaces byte 4 entirely.
          set { xSetPLData(4, sSetSounderTone(value, xGetPLData(4))); }
          }
        public SISettings.HybridState.SounderVolume SounderVolume
          {
          get { return sGetSounderVolume(xGetPLData(5)); }
          // Keeps byte 5's top two bits and replaces its low six with the volume, so a received
          // 0xC5 set to 0x10 becomes 0xD0.
          set { xSetPLData(5, sSetSounderVolume(value, xGetPLData(5))); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public SET_SYS_PARAMS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public SET_SYS_PARAMS(byte[] data) : base(data) { }
        }
      #endregion

      #region START_DISABLE_ALL
      /// <summary>
      /// Zero-payload request with code 0x1B; ACK_DISABLE_ALL below uses code 0x9B.
      /// </summary>
      public class START_DISABLE_ALL : Command.Req
        {
        public const byte CODE = 0x1B;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public START_DISABLE_ALL() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_DISABLE_ALL(byte[] data) : base(data) { }
        }
      #endregion

      #region START_DISABLE_ADDRESS
      /// <summary>
      /// One payload byte holding a device-table index; the index constructor builds {0x03, 0x1C,
      /// index}, so index 4 gives {0x03, 0x1C, 0x04}.
      /// </summary>
      public class START_DISABLE_ADDRESS : Command.Req
        {
        public const byte CODE = 0x1C;
        public const byte PAYLOADLEN = 1;

        public byte DeviceTableIndex
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        /// <summary>
        /// The base constructor has already sized and checked the body, so the setter's write to
        /// payload byte 0 lands inside the array.
        /// </summary>
        public START_DISABLE_ADDRESS(byte index) : base(sGenerateData(CODE, PAYLOADLEN))
          {
          DeviceTableIndex = index;
          }
        public START_DISABLE_ADDRESS(byte[] data) : base(data) { }
        }
      #endregion

      #region START_DISABLE_SOUNDERS
      /// <summary>
      /// Zero-payload request with code 0x1D; ACK_DISABLE_SOUNDERS below uses code 0x9D.
      /// </summary>
      public class START_DISABLE_SOUNDERS : Command.Req
        {
        public const byte CODE = 0x1D;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public START_DISABLE_SOUNDERS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_DISABLE_SOUNDERS(byte[] data) : base(data) { }
        }
      #endregion

      #region START_DISABLE_OUTPUTS
      /// <summary>
      /// Zero-payload request with code 0x1E, body {0x02, 0x1E}; ACK_DISABLE_OUTPUTS below uses
      /// code 0x9E.
      /// </summary>
      public class START_DISABLE_OUTPUTS : Command.Req
        {
        public const byte CODE = 0x1E;
        public const byte PAYLOADLEN = 0;

        public byte DeviceTableIndex
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public START_DISABLE_OUTPUTS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_DISABLE_OUTPUTS(byte[] data) : base(data) { }
        }
      #endregion

      #region START_ENABLE_ALL
      /// <summary>
      /// Zero-payload request with code 0x1F; ACK_ENABLE_ALL below uses code 0x9F.
      /// </summary>
      public class START_ENABLE_ALL : Command.Req
        {
        public const byte CODE = 0x1F;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public START_ENABLE_ALL() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_ENABLE_ALL(byte[] data) : base(data) { }
        }
      #endregion

      #region START_ENABLE_ADDRESS
      /// <summary>
      /// One payload byte holding a device-table index, the enable counterpart of
      /// START_DISABLE_ADDRESS; index 4 gives {0x03, 0x20, 0x04}.
      /// </summary>
      public class START_ENABLE_ADDRESS : Command.Req
        {
        public const byte CODE = 0x20;
        public const byte PAYLOADLEN = 1;

        public byte DeviceTableIndex
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        /// <summary>
        /// Writes the index after the base constructor has built and checked the three-byte body.
        /// </summary>
        public START_ENABLE_ADDRESS(byte index) : base(sGenerateData(CODE, PAYLOADLEN))
          {
          DeviceTableIndex = index;
          }
        public START_ENABLE_ADDRESS(byte[] data) : base(data) { }
        }
      #endregion

      #region START_ENABLE_SOUNDERS
      /// <summary>
      /// Zero-payload request with code 0x21; ACK_ENABLE_SOUNDERS below uses code 0xA1.
      /// </summary>
      public class START_ENABLE_SOUNDERS : Command.Req
        {
        public const byte CODE = 0x21;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public START_ENABLE_SOUNDERS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_ENABLE_SOUNDERS(byte[] data) : base(data) { }
        }
      #endregion

      #region START_ENABLE_OUTPUTS
      /// <summary>
      /// Zero-payload request with code 0x22; ACK_ENABLE_OUTPUTS below uses code 0xA2.
      /// </summary>
      public class START_ENABLE_OUTPUTS : Command.Req
        {
        public const byte CODE = 0x22;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public START_ENABLE_OUTPUTS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_ENABLE_OUTPUTS(byte[] data) : base(data) { }
        }
      #endregion

      #region START_UPLOAD
      /// <summary>
      /// Zero-payload request with code 0x23; ACK_START_UPLOAD below uses code 0xA3.
      /// </summary>
      public class START_UPLOAD : Command.Req
        {
        public const byte CODE = 0x23;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public START_UPLOAD() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_UPLOAD(byte[] data) : base(data) { }
        }
      #endregion

      #region UPLOAD_DEVICE_TABLE
      /// <summary>
      /// Sends one device-table row as 11 payload bytes: 0 index, 1 soft address, 2 source address,
      /// 3 type, 4 to 6 serial, 7 disablement state, 8 and 9 status, and 10 shared by volume (low
      /// six bits) and sounder control (top two bits). SET_DEVICE_TABLE reads the same layout, and
      /// IDeviceStatus is served from bytes 8 and 9.
      /// </summary>
      public class UPLOAD_DEVICE_TABLE : Command.Req, Command.IDeviceStatus
        {
        public const byte CODE = 0x24;
        public const byte PAYLOADLEN = 11;

        public byte DeviceTableIndex
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }
        public byte DeviceSoftAddress
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }
        public byte DeviceSourceAddress
          {
          get { return xGetPLData(2); }
          set { xSetPLData(2, value); }
          }
        public byte DeviceType
          {
          get { return xGetPLData(3); }
          set { xSetPLData(3, value); }
          }
        /// <summary>
        /// RFSerial is built from bytes 4, 5 and 6 in that order, and the setter writes By3Bytes[0]
        /// to [2] back to those same positions.
        /// </summary>
        public RFSerial DeviceSerial
          {
          get { return new RFSerial(xGetPLData(4), xGetPLData(5), xGetPLData(6)); }
          set
            {
            xSetPLData(4, value.By3Bytes[0]);
            xSetPLData(5, value.By3Bytes[1]);
            xSetPLData(6, value.By3Bytes[2]);
            }
          }
        /// <summary>
        /// The byte is cast straight to DISABLESTATE with no defined-value check, so an unknown
        /// byte comes back as an unnamed enum value.
        /// </summary>
        public SISettings.DeviceState.DISABLESTATE DeviceDisablementState
          {
          get { return (SISettings.DeviceState.DISABLESTATE)xGetPLData(7); }
          set { xSetPLData(7, (byte)value); }
          }
        public byte DeviceStatus1
          {
          get { return xGetPLData(8); }
          set { xSetPLData(8, value); }
          }
        public byte DeviceStatus2
          {
          get { return xGetPLData(9); }
          set { xSetPLData(9, value); }
          }
        /// <summary>
        /// Volume and SounderControl both live in byte 10; each setter reads the byte first and
        /// keeps the other field's bits, so they can be set in either order.
        /// </summary>
        public SISettings.HybridState.SounderVolume DeviceVolume
          {
          get { return sGetSounderVolume(xGetPLData(10)); }
          set { xSetPLData(10, sSetSounderVolume(value, xGetPLData(10))); }
          }
        /// <summary>
        /// Top two bits of byte 10; an undefined pair reads back as the value 0xC0.
        /// </summary>
        public SISettings.DeviceState.SounderControl SounderControl
          {
          get { return sGetSounderControl(xGetPLData(10)); }
          set { xSetPLData(10, sSetSounderControl(value, xGetPLData(10))); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        /// <summary>
        /// Starts from a 13-byte zero body {0x0D, 0x24, 0, ...} that the setters then fill in.
        /// </summary>
        public UPLOAD_DEVICE_TABLE() : base(sGenerateData(CODE, PAYLOADLEN))
          {
          DeviceDisablementState = DeviceDisablementState;
          }
        public UPLOAD_DEVICE_TABLE(byte[] data) : base(data)
          {
          DeviceDisablementState = DeviceDisablementState;
          }
        }
      #endregion

      #region END_UPLOAD
      /// <summary>
      /// Zero-payload request with code 0x25; ACK_END_UPLOAD below uses code 0xA5.
      /// </summary>
      public class END_UPLOAD : Command.Req
        {
        public const byte CODE = 0x25;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public END_UPLOAD() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public END_UPLOAD(byte[] data) : base(data) { }
        }
      #endregion

      #region GET_ENABLE_DISABLE
      /// <summary>
      /// Zero-payload request with code 0x26; ENABLE_DISABLE_DONE below uses code 0xA6.
      /// </summary>
      public class GET_ENABLE_DISABLE : Command.Req
        {
        public const byte CODE = 0x26;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public GET_ENABLE_DISABLE() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public GET_ENABLE_DISABLE(byte[] data) : base(data) { }
        }
      #endregion

      #region START_RFSYNC
      /// <summary>
      /// Zero-payload request with code 0x27; RFSYNC_START below uses code 0xA7.
      /// </summary>
      public class START_RFSYNC : Command.Req
        {
        public const byte CODE = 0x27;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public START_RFSYNC() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_RFSYNC(byte[] data) : base(data) { }
        }
      #endregion

      #region GET_RFSYNC
      /// <summary>
      /// Zero-payload request with code 0x28; RFSYNC_STATUS below uses code 0xA8.
      /// </summary>
      public class GET_RFSYNC : Command.Req
        {
        public const byte CODE = 0x28;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public GET_RFSYNC() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public GET_RFSYNC(byte[] data) : base(data) { }
        }
      #endregion

      #region START_FERR
      /// <summary>
      /// Same one-byte state layout as START_LED_ON, under code 0x29; FERR_START below uses code
      /// 0xA9.
      /// </summary>
      public class START_FERR : Command.Req
        {
        public const byte CODE = 0x29;
        public const byte PAYLOADLEN = 1;

        public byte StateRaw
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        public bool IsGlobal
          {
          get { return StateRaw == 32; }
          }
        public bool IsIndex
          {
          get { return StateRaw <= 31; }
          }

        /// <summary>
        /// Throws InvalidOperationException for any raw value above 31.
        /// </summary>
        public byte DeviceTableIndex
          {
          get
            {
            if(!IsIndex)
              throw new InvalidOperationException();
            return StateRaw;
            }
          }

        public void SetAsGlobal()
          {
          StateRaw = 32;
          }
        public void SetAsDeviceTableIndex(byte index)
          {
          StateRaw = index;
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        /// <summary>
        /// A new request reads as index 0 until a SetAs call.
        /// </summary>
        public START_FERR() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public START_FERR(byte[] data) : base(data) { }
        }
      #endregion

      #region GET_FERR
      /// <summary>
      /// Zero-payload request with code 0x2A; FERR_EVENT below uses code 0xAA.
      /// </summary>
      public class GET_FERR : Command.Req
        {
        public const byte CODE = 0x2A;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public GET_FERR() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public GET_FERR(byte[] data) : base(data) { }
        }
      #endregion

      #region END_FERR
      /// <summary>
      /// Zero-payload request with code 0x2B; FERR_ENDED below uses code 0xAB.
      /// </summary>
      public class END_FERR : Command.Req
        {
        public const byte CODE = 0x2B;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public END_FERR() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public END_FERR(byte[] data) : base(data) { }
        }
      #endregion

      #region CMD_HARDRESET
      /// <summary>
      /// Zero-payload request with code 0x2C; ACK_HARDRESET below uses code 0xAC.
      /// </summary>
      public class CMD_HARDRESET : Command.Req
        {
        public const byte CODE = 0x2C;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public CMD_HARDRESET() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public CMD_HARDRESET(byte[] data) : base(data) { }
        }
      #endregion

      #region GET_LED_STATUS
      /// <summary>
      /// Zero-payload request with code 0x2D, the highest request code here; LED_STATUS below uses
      /// code 0xAD.
      /// </summary>
      public class GET_LED_STATUS : Command.Req
        {
        public const byte CODE = 0x2D;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public GET_LED_STATUS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public GET_LED_STATUS(byte[] data) : base(data) { }
        }
      #endregion
      }
    #endregion Requests

    #region Derived: Responses
    /// <summary>
    /// Base for the messages from the hybrid; every response code shown has the top bit set,
    /// ranging from 0x80 to 0xAD. Most subclasses also offer a parameterless constructor that
    /// builds a zero body, so a response can be assembled locally as well as parsed.
    /// </summary>
    public abstract class Resp : Command
      {
      /// <summary>
      /// Named values for a RespStarter's payload byte 0; any other byte still casts to an unnamed
      /// STARTMODE.
      /// </summary>
      public enum STARTMODE : int
        {
        Starting = 0x00,
        Started = 0xDD
        }
      /// <summary>
      /// Named values for a RespStopper's payload byte 0, 0x00 and 0xFF; other bytes cast through
      /// unnamed.
      /// </summary>
      public enum STOPMODE : int
        {
        Stopping = 0x00,
        Stopped = 0xFF
        }

      public Resp(byte[] data) : base(data) { }

      /// <summary>
      /// Puts a STARTMODE sub-code in payload byte 0, so its subclasses place their own fields from
      /// payload byte 1 on and every subclass needs a payload of at least 1. A freshly built body
      /// reads as Starting, the zero value.
      /// </summary>
      public abstract class RespStarter : Command.Resp
        {
        public STARTMODE SubCode
          {
          // The byte is cast without a defined-value check, so 0x01 reads as an unnamed STARTMODE
          // rather than failing.
          get { return (STARTMODE)xGetPLData(0); }
          set { xSetPLData(0, (byte)value); }
          }

        public RespStarter(byte[] data) : base(data) { SubCode = SubCode; }
        }
      /// <summary>
      /// Same shape as RespStarter, with payload byte 0 read as a STOPMODE.
      /// </summary>
      public abstract class RespStopper : Command.Resp
        {
        public STOPMODE SubCode
          {
          get { return (STOPMODE)xGetPLData(0); }
          set { xSetPLData(0, (byte)value); }
          }

        public RespStopper(byte[] data) : base(data) { SubCode = SubCode; }
        }

      #region HYBRID_BUSY
      /// <summary>
      /// Two payload bytes: a mode at 0 and a mode address at 1. Its code 0x80 has no request at
      /// 0x00 in this class.
      /// </summary>
      public class HYBRID_BUSY : Command.Resp
        {
        public const byte CODE = 0x80;
        public const byte PAYLOADLEN = 2;

        public SISettings.HybridState.MODE Mode
          {
          get
            {
            // An undefined mode byte reads as MODE value 0 rather than an unnamed enum value; the
            // setter stores whatever it is given.
            SISettings.HybridState.MODE result = (SISettings.HybridState.MODE)xGetPLData(0);
            if(!Enum.IsDefined(typeof(SISettings.HybridState.MODE), result))
              return (SISettings.HybridState.MODE)0;
            return result;
            }
          set { xSetPLData(0, (byte)value); }
          }
        public byte ModeAddress
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public HYBRID_BUSY() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public HYBRID_BUSY(byte[] data) : base(data) { }
        }
      #endregion

      #region HYBRID_VER
      /// <summary>
      /// Nine payload bytes hold three three-part versions at bytes 0 to 2, 3 to 5 and 6 to 8, each
      /// as major, minor, build. Only the byte[] constructor exists, so instances come only from
      /// received data.
      /// </summary>
      public class HYBRID_VER : Command.Resp
        {
        public const byte CODE = 0x81;
        public const byte PAYLOADLEN = 9;

        public Version LoopMicro
          {
          // Each byte becomes one Version component, so bytes 1, 4, 0 give 1.4.0.
          get { return new Version(xGetPLData(0), xGetPLData(1), xGetPLData(2)); }
          set
            {
            // Components are cast to byte, keeping only their low eight bits; a two-part Version
            // has Build -1, which stores as 0xFF.
            xSetPLData(0, (byte)value.Major);
            xSetPLData(1, (byte)value.Minor);
            xSetPLData(2, (byte)value.Build);
            }
          }
        public Version DisplayMicro
          {
          // Bytes 3, 4 and 5 as major, minor, build.
          get { return new Version(xGetPLData(3), xGetPLData(4), xGetPLData(5)); }
          set
            {
            xSetPLData(3, (byte)value.Major);
            xSetPLData(4, (byte)value.Minor);
            xSetPLData(5, (byte)value.Build);
            }
          }
        public Version RFMicro
          {
          // Bytes 6, 7 and 8 as major, minor, build.
          get { return new Version(xGetPLData(6), xGetPLData(7), xGetPLData(8)); }
          set
            {
            xSetPLData(6, (byte)value.Major);
            xSetPLData(7, (byte)value.Minor);
            xSetPLData(8, (byte)value.Build);
            }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public HYBRID_VER(byte[] data) : base(data) { }
        }
      #endregion

      #region SET_DEVICE_TABLE
      /// <summary>
      /// Device-table row in the same 11-byte layout as UPLOAD_DEVICE_TABLE, at code 0x82, with the
      /// source address and disablement state under different property names.
      /// </summary>
      public class SET_DEVICE_TABLE : Command.Resp, Command.IDeviceStatus
        {
        public const byte CODE = 0x82;
        public const byte PAYLOADLEN = 11;

        public byte DeviceTableIndex
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }
        public byte DeviceSoftAddress
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }
        public byte SourceAddress
          {
          get { return xGetPLData(2); }
          set { xSetPLData(2, value); }
          }
        public byte DeviceType
          {
          get { return xGetPLData(3); }
          set { xSetPLData(3, value); }
          }
        public RFSerial DeviceSerial
          {
          // Serial from bytes 4, 5 and 6 in order; the setter writes By3Bytes[0] to [2] back to
          // the same positions.
          get { return new RFSerial(xGetPLData(4), xGetPLData(5), xGetPLData(6)); }
          set
            {
            xSetPLData(4, value.By3Bytes[0]);
            xSetPLData(5, value.By3Bytes[1]);
            xSetPLData(6, value.By3Bytes[2]);
            }
          }
        public SISettings.DeviceState.DISABLESTATE DisablementStatus
          {
          // Unchecked enum cast of byte 7, so unknown values pass through unnamed.
          get { return (SISettings.DeviceState.DISABLESTATE)xGetPLData(7); }
          set { xSetPLData(7, (byte)value); }
          }
        public byte DeviceStatus1
          {
          get { return xGetPLData(8); }
          set { xSetPLData(8, value); }
          }
        public byte DeviceStatus2
          {
          get { return xGetPLData(9); }
          set { xSetPLData(9, value); }
          }
        /// <summary>
        /// Low six bits of byte 10; SounderControl below uses the top two bits of the same byte.
        /// </summary>
        public SISettings.HybridState.SounderVolume DeviceVolume
          {
          get { return sGetSounderVolume(xGetPLData(10)); }
          set { xSetPLData(10, sSetSounderVolume(value, xGetPLData(10))); }
          }
        public SISettings.DeviceState.SounderControl SounderControl
          {
          // Top two bits of byte 10; each setter keeps the other field's bits.
          get { return sGetSounderControl(xGetPLData(10)); }
          set { xSetPLData(10, sSetSounderControl(value, xGetPLData(10))); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        /// <summary>
        /// Only the received-data constructor exists.
        /// </summary>
        public SET_DEVICE_TABLE(byte[] data) : base(data)
          {
          DisablementStatus = DisablementStatus;
          }
        }
      #endregion

      #region LOG_EVENT
      /// <summary>
      /// Six payload bytes: sub-code, device-table index, two status bytes, mode and mode address.
      /// The status bytes sit at 2 and 3 here, not at 8 and 9 as in the device-table messages,
      /// which IDeviceStatus hides.
      /// </summary>
      public class LOG_EVENT : Command.Resp, Command.IDeviceStatus
        {
        public const byte CODE = 0x83;
        public const byte PAYLOADLEN = 6;

        public enum EVENTMODE : int
          {
          NoLogEvent = 0x00,
          NewLogEvent = 0xDD
          }

        /// <summary>
        /// True only for index 32, the same number the request state bytes use for their hybrid or
        /// global value.
        /// </summary>
        public bool IsHybridStatus { get { return DeviceTableIndex == 32; } }

        public EVENTMODE SubCode
          {
          // Cast without a defined-value check; 0x00 and 0xDD are the named values.
          get { return (EVENTMODE)xGetPLData(0); }
          set { xSetPLData(0, (byte)value); }
          }
        public byte DeviceTableIndex
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }
        public byte DeviceStatus1
          {
          get { return xGetPLData(2); }
          set { xSetPLData(2, value); }
          }
        public byte DeviceStatus2
          {
          get { return xGetPLData(3); }
          set { xSetPLData(3, value); }
          }
        public SISettings.HybridState.MODE Mode
          {
          get
            {
            // Mode byte 4 gets the same undefined-to-0 fallback as HYBRID_BUSY.
            SISettings.HybridState.MODE result = (SISettings.HybridState.MODE)xGetPLData(4);
            if(!Enum.IsDefined(typeof(SISettings.HybridState.MODE), result))
              return (SISettings.HybridState.MODE)0;
            return result;
            }
          set { xSetPLData(4, (byte)value); }
          }
        public byte ModeAddress
          {
          get { return xGetPLData(5); }
          set { xSetPLData(5, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public LOG_EVENT() : base(sGenerateData(CODE, PAYLOADLEN))
          {
          SubCode = SubCode;
          }
        public LOG_EVENT(byte[] data) : base(data)
          {
          SubCode = SubCode;
          }
        }
      #endregion

      #region COM_START
      /// <summary>
      /// RespStarter sub-code at payload 0 and a raw state byte at 1, under code 0x84.
      /// </summary>
      public class COM_START : Command.Resp.RespStarter
        {
        public new const byte CODE = 0x84;
        public const byte PAYLOADLEN = 2;

        public byte StateRaw
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public COM_START() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public COM_START(byte[] data) : base(data) { }
        }
      #endregion

      #region COM_EVENT
      /// <summary>
      /// Twelve payload bytes: the sub-code at 0 shifts a device-table row one position along,
      /// giving index 1, soft and source addresses 2 and 3, type 4, serial 5 to 7, disablement 8,
      /// status 9 and 10, and volume 11. Byte 11 has no SounderControl property here, but the
      /// volume setter still keeps its top two bits.
      /// </summary>
      public class COM_EVENT : Command.Resp, Command.IDeviceStatus
        {
        public const byte CODE = 0x85;
        public const byte PAYLOADLEN = 12;

        /// <summary>
        /// Named sub-code values 0x00, 0xDD and 0xFF for payload byte 0; other bytes cast through
        /// unnamed.
        /// </summary>
        public enum COMMODE : int
          {
          NoNewDevice = 0x00,
          NewDevice = 0xDD,
          CommissionDone = 0xFF
          }

        public COMMODE SubCode
          {
          get { return (COMMODE)xGetPLData(0); }
          set { xSetPLData(0, (byte)value); }
          }
        public byte DeviceTableIndex
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }
        public byte DeviceSoftAddress
          {
          get { return xGetPLData(2); }
          set { xSetPLData(2, value); }
          }
        public byte SourceAddress
          {
          get { return xGetPLData(3); }
          set { xSetPLData(3, value); }
          }
        public byte DeviceType
          {
          get { return xGetPLData(4); }
          set { xSetPLData(4, value); }
          }
        public RFSerial DeviceSerial
          {
          // Serial from bytes 5, 6 and 7, one later than in SET_DEVICE_TABLE because of the
          // sub-code.
          get { return new RFSerial(xGetPLData(5), xGetPLData(6), xGetPLData(7)); }
          set
            {
            xSetPLData(5, value.By3Bytes[0]);
            xSetPLData(6, value.By3Bytes[1]);
            xSetPLData(7, value.By3Bytes[2]);
            }
          }
        public SISettings.DeviceState.DISABLESTATE DisablementStatus
          {
          // Unchecked enum cast of byte 8.
          get { return (SISettings.DeviceState.DISABLESTATE)xGetPLData(8); }
          set { xSetPLData(8, (byte)value); }
          }
        public byte DeviceStatus1
          {
          get { return xGetPLData(9); }
          set { xSetPLData(9, value); }
          }
        public byte DeviceStatus2
          {
          get { return xGetPLData(10); }
          set { xSetPLData(10, value); }
          }
        public SISettings.HybridState.SounderVolume DeviceVolume
          {
          // Low six bits of byte 11, with an undefined value read as 0x10.
          get { return sGetSounderVolume(xGetPLData(11)); }
          set { xSetPLData(11, sSetSounderVolume(value, xGetPLData(11))); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public COM_EVENT() : base(sGenerateData(CODE, PAYLOADLEN))
          {
          DisablementStatus = DisablementStatus;
          }
        public COM_EVENT(byte[] data) : base(data)
          {
          DisablementStatus = DisablementStatus;
          }
        }
      #endregion

      #region COM_ENDED
      /// <summary>
      /// One payload byte read as a source address, under code 0x86.
      /// </summary>
      public class COM_ENDED : Command.Resp
        {
        public const byte CODE = 0x86;
        public const byte PAYLOADLEN = 1;

        public byte SourceAddress
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public COM_ENDED() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public COM_ENDED(byte[] data) : base(data) { }
        }
      #endregion

      #region DECOM_START
      /// <summary>
      /// RespStarter sub-code at payload 0 and a raw state byte at 1, under code 0x87.
      /// </summary>
      public class DECOM_START : Command.Resp.RespStarter
        {
        public new const byte CODE = 0x87;
        public const byte PAYLOADLEN = 2;

        public byte StateRaw
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public DECOM_START() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public DECOM_START(byte[] data) : base(data) { }
        }
      #endregion

      #region DECOM_DONE
      /// <summary>
      /// One raw payload byte under code 0x88; IsActive checks it against 0xFF.
      /// </summary>
      public class DECOM_DONE : Command.Resp
        {
        public const byte CODE = 0x88;
        public const byte PAYLOADLEN = 1;

        public byte StateRaw
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        public bool IsActive
          {
          // True only for 0xFF; a new zero-filled body reads false.
          get { return StateRaw == 0xFF; }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public DECOM_DONE() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public DECOM_DONE(byte[] data) : base(data) { }
        }
      #endregion

      #region LED_ON_START
      /// <summary>
      /// RespStarter sub-code at payload 0 and a raw state byte at 1, under code 0x89.
      /// </summary>
      public class LED_ON_START : Command.Resp.RespStarter
        {
        public new const byte CODE = 0x89;
        public const byte PAYLOADLEN = 2;

        public byte StateRaw
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public LED_ON_START() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public LED_ON_START(byte[] data) : base(data) { }
        }
      #endregion

      #region LED_OFF_START
      /// <summary>
      /// RespStarter sub-code at payload 0 and a raw state byte at 1, under code 0x8A.
      /// </summary>
      public class LED_OFF_START : Command.Resp.RespStarter
        {
        public new const byte CODE = 0x8A;
        public const byte PAYLOADLEN = 2;

        public byte StateRaw
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public LED_OFF_START() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public LED_OFF_START(byte[] data) : base(data) { }
        }
      #endregion

      #region RSSI_START
      /// <summary>
      /// RespStarter sub-code at payload 0 and a raw state byte at 1, under code 0x8B.
      /// </summary>
      public class RSSI_START : Command.Resp.RespStarter
        {
        public new const byte CODE = 0x8B;
        public const byte PAYLOADLEN = 2;

        public byte StateRaw
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public RSSI_START() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public RSSI_START(byte[] data) : base(data) { }
        }
      #endregion

      #region RSSI_EVENT
      /// <summary>
      /// Six payload bytes: sub-code, device-table index, then four readings in the order hybrid
      /// background, hybrid received, device background, device received. The RSSI property groups
      /// the four into one RSSIInt32.
      /// </summary>
      public class RSSI_EVENT : Command.Resp
        {
        public const byte CODE = 0x8C;
        public const byte PAYLOADLEN = 6;

        public enum RSSIMODE : int
          {
          NoRSSI = 0x00,
          CurrentRSSI = 0xDD
          }

        /// <summary>
        /// Cast without a defined-value check; 0x00 and 0xDD are the named values.
        /// </summary>
        public RSSIMODE SubCode
          {
          get { return (RSSIMODE)xGetPLData(0); }
          set { xSetPLData(0, (byte)value); }
          }
        public byte DeviceTableIndex
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }
        public byte RSSIBgHybrid
          {
          get { return xGetPLData(2); }
          set { xSetPLData(2, value); }
          }
        public byte RSSIRxHybrid
          {
          get { return xGetPLData(3); }
          set { xSetPLData(3, value); }
          }
        public byte RSSIBgDevice
          {
          get { return xGetPLData(4); }
          set { xSetPLData(4, value); }
          }
        public byte RSSIRxDevice
          {
          get { return xGetPLData(5); }
          set { xSetPLData(5, value); }
          }
        /// <summary>
        /// The getter builds a new RSSIInt32 on every call, so changing the returned object leaves
        /// the packet untouched; assign it back through the setter to change the bytes.
        /// </summary>
        public SISettings.DeviceState.RSSIInt32 RSSI
          {
          get
            {
            return new SISettings.DeviceState.RSSIInt32()
              {
              BgDevice = RSSIBgDevice,
              BgHybrid = RSSIBgHybrid,
              RecvDevice = RSSIRxDevice,
              RecvHybrid = RSSIRxHybrid
              };
            }
          set
            {
            // Each field is narrowed with a byte cast; the mapping is BgHybrid to byte 2,
            // RecvHybrid to 3, BgDevice to 4 and RecvDevice to 5.
            RSSIBgDevice = (byte)value.BgDevice;
            RSSIBgHybrid = (byte)value.BgHybrid;
            RSSIRxDevice = (byte)value.RecvDevice;
            RSSIRxHybrid = (byte)value.RecvHybrid;
            }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public RSSI_EVENT() : base(sGenerateData(CODE, PAYLOADLEN))
          {
          SubCode = SubCode;
          }
        public RSSI_EVENT(byte[] data) : base(data)
          {
          SubCode = SubCode;
          }
        }
      #endregion

      #region RSSI_ENDED
      /// <summary>
      /// One raw payload byte under code 0x8D.
      /// </summary>
      public class RSSI_ENDED : Command.Resp
        {
        public const byte CODE = 0x8D;
        public const byte PAYLOADLEN = 1;

        public byte StateRaw
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public RSSI_ENDED() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public RSSI_ENDED(byte[] data) : base(data) { }
        }
      #endregion

      #region PERR_START
      /// <summary>
      /// RespStarter sub-code at payload 0 and a raw state byte at 1, under code 0x8E.
      /// </summary>
      public class PERR_START : Command.Resp.RespStarter
        {
        public new const byte CODE = 0x8E;
        public const byte PAYLOADLEN = 2;

        public byte StateRaw
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public PERR_START() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public PERR_START(byte[] data) : base(data) { }
        }
      #endregion

      #region PERR_EVENT
      /// <summary>
      /// Six payload bytes: sub-code, device-table index, then two unsigned big-endian 16-bit
      /// counts at bytes 2 and 3 and bytes 4 and 5.
      /// </summary>
      public class PERR_EVENT : Command.Resp
        {
        public const byte CODE = 0x8F;
        public const byte PAYLOADLEN = 6;

        public enum PERRMODE : int
          {
          NoPERR = 0x00,
          CurrentPERR = 0xDD
          }

        public PERRMODE SubCode
          {
          get { return (PERRMODE)xGetPLData(0); }
          set { xSetPLData(0, (byte)value); }
          }
        public byte DeviceTableIndex
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }
        public int HybridCount
          {
          // Bytes 0x03, 0xE8 read as 1000; the result is always 0 to 65535.
          get { return sGetUSHORT(xGetPLData(2), xGetPLData(3)); }
          // The int is cast to UInt16, so anything outside 0 to 65535 wraps, for example 70000
          // stores as 4464.
          set { byte b1, b2; sSetUSHORT((UInt16)value, out b1, out b2); xSetPLData(2, b1); xSetPLData(3, b2); }
          }
        public int DeviceCount
          {
          // Same unsigned big-endian reading from bytes 4 and 5.
          get { return sGetUSHORT(xGetPLData(4), xGetPLData(5)); }
          set { byte b1, b2; sSetUSHORT((UInt16)value, out b1, out b2); xSetPLData(4, b1); xSetPLData(5, b2); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public PERR_EVENT() : base(sGenerateData(CODE, PAYLOADLEN))
          {
          SubCode = SubCode;
          }
        public PERR_EVENT(byte[] data) : base(data)
          {
          SubCode = SubCode;
          }
        }
      #endregion

      #region PERR_ENDED
      /// <summary>
      /// One raw payload byte under code 0x90.
      /// </summary>
      public class PERR_ENDED : Command.Resp
        {
        public const byte CODE = 0x90;
        public const byte PAYLOADLEN = 1;

        public byte StateRaw
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public PERR_ENDED() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public PERR_ENDED(byte[] data) : base(data) { }
        }
      #endregion

      #region CLEAR_PERR_START
      /// <summary>
      /// RespStarter sub-code at payload 0 and a raw state byte at 1, under code 0x91.
      /// </summary>
      public class CLEAR_PERR_START : Command.Resp.RespStarter
        {
        public new const byte CODE = 0x91;
        public const byte PAYLOADLEN = 2;

        public byte StateRaw
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public CLEAR_PERR_START() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public CLEAR_PERR_START(byte[] data) : base(data) { }
        }
      #endregion

      #region CLEAR_PERR_DONE
      /// <summary>
      /// One raw payload byte under code 0x92, read three ways by IsDone, IsGlobal and Index.
      /// </summary>
      public class CLEAR_PERR_DONE : Command.Resp
        {
        public const byte CODE = 0x92;
        public const byte PAYLOADLEN = 1;

        public byte StateRaw
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        public bool IsDone
          {
          // True for every value except 0xFF, including the global value 0x20 and every index.
          get { return StateRaw != 0xFF; }
          }
        public bool IsGlobal
          {
          get { return StateRaw == 0x20; }
          }
        public byte Index
          {
          get
            {
            // Anything from 0x20 up, the global value and 0xFF included, throws
            // InvalidOperationException; 0x00 to 0x1F are returned unchanged.
            if(StateRaw >= 0x20)
              throw new InvalidOperationException();
            return StateRaw;
            }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public CLEAR_PERR_DONE() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public CLEAR_PERR_DONE(byte[] data) : base(data) { }
        }
      #endregion

      #region DEVICE_VER_START
      /// <summary>
      /// RespStarter sub-code at payload 0 and a raw state byte at 1, under code 0x93.
      /// </summary>
      public class DEVICE_VER_START : Command.Resp.RespStarter
        {
        public new const byte CODE = 0x93;
        public const byte PAYLOADLEN = 2;

        public byte StateRaw
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public DEVICE_VER_START() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public DEVICE_VER_START(byte[] data) : base(data) { }
        }
      #endregion

      #region DEVICE_VER_EVENT
      /// <summary>
      /// Six payload bytes: sub-code, device-table index, host version major and minor at bytes 2
      /// and 3, and RF module version major and minor at bytes 4 and 5.
      /// </summary>
      public class DEVICE_VER_EVENT : Command.Resp
        {
        public const byte CODE = 0x94;
        public const byte PAYLOADLEN = 6;

        /// <summary>
        /// Named sub-code values 0x00, 0xDD and 0xFF; other bytes cast through unnamed.
        /// </summary>
        public enum VERMODE : int
          {
          NoVersion = 0x00,
          CurrentVersion = 0xDD,
          VersionDone = 0xFF
          }

        public VERMODE SubCode
          {
          get { return (VERMODE)xGetPLData(0); }
          set { xSetPLData(0, (byte)value); }
          }
        public byte DeviceTableIndex
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }
        public Version HostVersion
          {
          // Builds a two-part Version, so Build and Revision read as -1; bytes 2, 7 give 2.7.
          get { return new Version(xGetPLData(2), xGetPLData(3)); }
          set
            {
            // Only Major and Minor are stored, each cut to its low eight bits; any Build or
            // Revision is dropped.
            xSetPLData(2, (byte)value.Major);
            xSetPLData(3, (byte)value.Minor);
            }
          }
        public Version RFModuleVersion
          {
          // Same two-part Version from bytes 4 and 5.
          get { return new Version(xGetPLData(4), xGetPLData(5)); }
          set
            {
            xSetPLData(4, (byte)value.Major);
            xSetPLData(5, (byte)value.Minor);
            }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public DEVICE_VER_EVENT() : base(sGenerateData(CODE, PAYLOADLEN))
          {
          SubCode = SubCode;
          }
        public DEVICE_VER_EVENT(byte[] data) : base(data)
          {
          SubCode = SubCode;
          }
        }
      #endregion

      #region DEVICE_VER_ENDED
      /// <summary>
      /// One payload byte read as a device-table index, under code 0x95.
      /// </summary>
      public class DEVICE_VER_ENDED : Command.Resp
        {
        public const byte CODE = 0x95;
        public const byte PAYLOADLEN = 1;

        public byte DeviceTableIndex
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public DEVICE_VER_ENDED() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public DEVICE_VER_ENDED(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_SOFTRESET
      /// <summary>
      /// Zero-payload response with code 0x96, body {0x02, 0x96}.
      /// </summary>
      public class ACK_SOFTRESET : Command.Resp
        {
        public const byte CODE = 0x96;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_SOFTRESET() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_SOFTRESET(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_SILENCE
      /// <summary>
      /// Zero-payload response with code 0x97.
      /// </summary>
      public class ACK_SILENCE : Command.Resp
        {
        public const byte CODE = 0x97;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_SILENCE() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_SILENCE(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_EVACUATE
      /// <summary>
      /// Zero-payload response with code 0x98.
      /// </summary>
      public class ACK_EVACUATE : Command.Resp
        {
        public const byte CODE = 0x98;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_EVACUATE() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_EVACUATE(byte[] data) : base(data) { }
        }
      #endregion

      #region SYS_PARAMS
      /// <summary>
      /// Eleven payload bytes: the first six match SET_SYS_PARAMS byte for byte, then the hybrid
      /// serial at 6 to 8 and the current sync ID and frequency at 9 and 10.
      /// </summary>
      public class SYS_PARAMS : Command.Resp
        {
        public const byte CODE = 0x99;
        public const byte PAYLOADLEN = 11;

        public byte SystemID
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }
        public byte SystemFreq
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }
        public bool LatchedFaults
          {
          // Only the byte value 1 reads as true.
          get { return xGetPLData(2) == 1; }
          set { xSetPLData(2, value ? (byte)1 : (byte)0); }
          }
        public bool LatchedAlarms
          {
          get { return xGetPLData(3) == 1; }
          set { xSetPLData(3, value ? (byte)1 : (byte)0); }
          }
        public SISettings.HybridState.SounderTone SounderTone
          {
          // Tone owns byte 4 whole; an undefined byte reads back as tone value 1.
          get { return sGetSounderTone(xGetPLData(4)); }
          set { xSetPLData(4, sSetSounderTone(value, xGetPLData(4))); }
          }
        public SISettings.HybridState.SounderVolume SounderVolume
          {
          // Low six bits of byte 5, with an undefined value read as 0x10.
          get { return sGetSounderVolume(xGetPLData(5)); }
          set { xSetPLData(5, sSetSounderVolume(value, xGetPLData(5))); }
          }

        public RFSerial HybridSerial
          {
          // Serial from bytes 6, 7 and 8 in order, written back from By3Bytes[0] to [2].
          get { return new RFSerial(xGetPLData(6), xGetPLData(7), xGetPLData(8)); }
          set
            {
            xSetPLData(6, value.By3Bytes[0]);
            xSetPLData(7, value.By3Bytes[1]);
            xSetPLData(8, value.By3Bytes[2]);
            }
          }

        public byte CurrentSyncID
          {
          get { return xGetPLData(9); }
          set { xSetPLData(9, value); }
          }
        public byte CurrentSyncFreq
          {
          get { return xGetPLData(10); }
          set { xSetPLData(10, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public SYS_PARAMS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public SYS_PARAMS(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_SYS_PARAMS
      /// <summary>
      /// Zero-payload response with code 0x9A.
      /// </summary>
      public class ACK_SYS_PARAMS : Command.Resp
        {
        public const byte CODE = 0x9A;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_SYS_PARAMS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_SYS_PARAMS(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_DISABLE_ALL
      /// <summary>
      /// Carries only the RespStarter sub-code in its one payload byte, under code 0x9B.
      /// </summary>
      public class ACK_DISABLE_ALL : Command.Resp.RespStarter
        {
        public new const byte CODE = 0x9B;
        public const byte PAYLOADLEN = 1;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_DISABLE_ALL() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_DISABLE_ALL(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_DISABLE_ADDRESS
      /// <summary>
      /// RespStarter sub-code plus a device-table index at payload byte 1, under code 0x9C.
      /// </summary>
      public class ACK_DISABLE_ADDRESS : Command.Resp.RespStarter
        {
        public new const byte CODE = 0x9C;
        public const byte PAYLOADLEN = 2;

        public byte DeviceTableIndex
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_DISABLE_ADDRESS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_DISABLE_ADDRESS(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_DISABLE_SOUNDERS
      /// <summary>
      /// Only the RespStarter sub-code, under code 0x9D.
      /// </summary>
      public class ACK_DISABLE_SOUNDERS : Command.Resp.RespStarter
        {
        public new const byte CODE = 0x9D;
        public const byte PAYLOADLEN = 1;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_DISABLE_SOUNDERS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_DISABLE_SOUNDERS(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_DISABLE_OUTPUTS
      /// <summary>
      /// Only the RespStarter sub-code, under code 0x9E.
      /// </summary>
      public class ACK_DISABLE_OUTPUTS : Command.Resp.RespStarter
        {
        public new const byte CODE = 0x9E;
        public const byte PAYLOADLEN = 1;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_DISABLE_OUTPUTS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_DISABLE_OUTPUTS(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_ENABLE_ALL
      /// <summary>
      /// Only the RespStarter sub-code, under code 0x9F.
      /// </summary>
      public class ACK_ENABLE_ALL : Command.Resp.RespStarter
        {
        public new const byte CODE = 0x9F;
        public const byte PAYLOADLEN = 1;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_ENABLE_ALL() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_ENABLE_ALL(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_ENABLE_ADDRESS
      /// <summary>
      /// RespStarter sub-code plus a device-table index at payload byte 1, under code 0xA0.
      /// </summary>
      public class ACK_ENABLE_ADDRESS : Command.Resp.RespStarter
        {
        public new const byte CODE = 0xA0;
        public const byte PAYLOADLEN = 2;

        public byte DeviceTableIndex
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_ENABLE_ADDRESS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_ENABLE_ADDRESS(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_ENABLE_SOUNDERS
      /// <summary>
      /// Only the RespStarter sub-code, under code 0xA1.
      /// </summary>
      public class ACK_ENABLE_SOUNDERS : Command.Resp.RespStarter
        {
        public new const byte CODE = 0xA1;
        public const byte PAYLOADLEN = 1;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_ENABLE_SOUNDERS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_ENABLE_SOUNDERS(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_ENABLE_OUTPUTS
      /// <summary>
      /// RespStarter sub-code plus a device-table index at payload byte 1, under code 0xA2, so its
      /// payload is two bytes where ACK_DISABLE_OUTPUTS has one.
      /// </summary>
      public class ACK_ENABLE_OUTPUTS : Command.Resp.RespStarter
        {
        public new const byte CODE = 0xA2;
        public const byte PAYLOADLEN = 2;

        public byte DeviceTableIndex
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_ENABLE_OUTPUTS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_ENABLE_OUTPUTS(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_START_UPLOAD
      /// <summary>
      /// Zero-payload response with code 0xA3.
      /// </summary>
      public class ACK_START_UPLOAD : Command.Resp
        {
        public const byte CODE = 0xA3;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_START_UPLOAD() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_START_UPLOAD(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_UPLOAD_DEVICE_TABLE
      /// <summary>
      /// One payload byte read as a device-table index, under code 0xA4.
      /// </summary>
      public class ACK_UPLOAD_DEVICE_TABLE : Command.Resp
        {
        public const byte CODE = 0xA4;
        public const byte PAYLOADLEN = 1;

        public byte DeviceTableIndex
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_UPLOAD_DEVICE_TABLE() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_UPLOAD_DEVICE_TABLE(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_END_UPLOAD
      /// <summary>
      /// Zero-payload response with code 0xA5.
      /// </summary>
      public class ACK_END_UPLOAD : Command.Resp
        {
        public const byte CODE = 0xA5;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_END_UPLOAD() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_END_UPLOAD(byte[] data) : base(data) { }
        }
      #endregion

      #region LED_STATUS
      /// <summary>
      /// One payload byte read as a device-table index, under code 0xAD.
      /// </summary>
      public class LED_STATUS : Command.Resp
        {
        public const byte CODE = 0xAD;
        public const byte PAYLOADLEN = 1;

        public byte DeviceTableIndex
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        /// <summary>
        /// True only when the byte is 0xFF, so any value from 0 to 31 reads as not active.
        /// </summary>
        public bool IsActive { get { return DeviceTableIndex == 0xFF; } }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public LED_STATUS() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public LED_STATUS(byte[] data) : base(data) { }
        }
      #endregion

      #region RFSYNC_START
      /// <summary>
      /// Only the RespStarter sub-code, under code 0xA7.
      /// </summary>
      public class RFSYNC_START : Command.Resp.RespStarter
        {
        public new const byte CODE = 0xA7;
        public const byte PAYLOADLEN = 1;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public RFSYNC_START() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public RFSYNC_START(byte[] data) : base(data) { }
        }
      #endregion

      #region RFSYNC_STATUS
      /// <summary>
      /// Three payload bytes: sub-code, sync system ID and sync frequency, under code 0xA8.
      /// </summary>
      public class RFSYNC_STATUS : Command.Resp
        {
        public const byte CODE = 0xA8;
        public const byte PAYLOADLEN = 3;

        public enum SYNCMODE : int
          {
          Active = 0x00,
          Done = 0xFF
          }

        public SYNCMODE SubCode
          {
          // Cast without a defined-value check; 0x00 and 0xFF are the named values.
          get { return (SYNCMODE)xGetPLData(0); }
          set { xSetPLData(0, (byte)value); }
          }
        public byte SyncSystemID
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }
        public byte SyncFreq
          {
          get { return xGetPLData(2); }
          set { xSetPLData(2, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public RFSYNC_STATUS() : base(sGenerateData(CODE, PAYLOADLEN))
          {
          SubCode = SubCode;
          }
        public RFSYNC_STATUS(byte[] data) : base(data)
          {
          SubCode = SubCode;
          }
        }
      #endregion

      #region FERR_START
      /// <summary>
      /// RespStarter sub-code at payload 0 and a raw state byte at 1, under code 0xA9.
      /// </summary>
      public class FERR_START : Command.Resp.RespStarter
        {
        public new const byte CODE = 0xA9;
        public const byte PAYLOADLEN = 2;

        public byte StateRaw
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public FERR_START() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public FERR_START(byte[] data) : base(data) { }
        }
      #endregion

      #region FERR_EVENT
      /// <summary>
      /// Six payload bytes: sub-code, device-table index, then two signed big-endian readings at
      /// bytes 2 and 3 and bytes 4 and 5, exposed only as scaled read-only values.
      /// </summary>
      public class FERR_EVENT : Command.Resp
        {
        public const byte CODE = 0xAA;
        public const byte PAYLOADLEN = 6;

        public enum FERRMODE : int
          {
          NoFERR = 0x00,
          CurrentFERR = 0xDD
          }

        /// <summary>
        /// Fixed scale applied to each raw signed reading by HybridHz and DeviceHz.
        /// </summary>
        public const decimal FREQ_MULTIPLY = 37.53662109375M;

        public FERRMODE SubCode
          {
          get { return (FERRMODE)xGetPLData(0); }
          set { xSetPLData(0, (byte)value); }
          }
        public byte DeviceTableIndex
          {
          get { return xGetPLData(1); }
          set { xSetPLData(1, value); }
          }
        public int HybridHz
          {
          // Signed big-endian reading times FREQ_MULTIPLY, rounded to an int: raw 100 gives
          // 3753.662109375 and so 3754, and bytes 0xFF, 0x9C (-100) give -3754. Math.Round on a
          // decimal rounds exact halves to the nearest even integer.
          get { return (int)Math.Round(sGetSHORT(xGetPLData(2), xGetPLData(3)) * FREQ_MULTIPLY); }
          }
        public int DeviceHz
          {
          // Same conversion from bytes 4 and 5.
          get { return (int)Math.Round(sGetSHORT(xGetPLData(4), xGetPLData(5)) * FREQ_MULTIPLY); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public FERR_EVENT() : base(sGenerateData(CODE, PAYLOADLEN))
          {
          SubCode = SubCode;
          }
        public FERR_EVENT(byte[] data) : base(data)
          {
          SubCode = SubCode;
          }
        }
      #endregion

      #region FERR_ENDED
      /// <summary>
      /// One payload byte read as a device-table index, under code 0xAB.
      /// </summary>
      public class FERR_ENDED : Command.Resp
        {
        public const byte CODE = 0xAB;
        public const byte PAYLOADLEN = 1;

        public byte DeviceTableIndex
          {
          get { return xGetPLData(0); }
          set { xSetPLData(0, value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public FERR_ENDED() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public FERR_ENDED(byte[] data) : base(data) { }
        }
      #endregion

      #region ACK_HARDRESET
      /// <summary>
      /// Zero-payload response with code 0xAC.
      /// </summary>
      public class ACK_HARDRESET : Command.Resp
        {
        public const byte CODE = 0xAC;
        public const byte PAYLOADLEN = 0;

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ACK_HARDRESET() : base(sGenerateData(CODE, PAYLOADLEN)) { }
        public ACK_HARDRESET(byte[] data) : base(data) { }
        }
      #endregion

      #region ENABLE_DISABLE_DONE
      /// <summary>
      /// One payload byte holding a sub-code, under code 0xA6.
      /// </summary>
      public class ENABLE_DISABLE_DONE : Command.Resp
        {
        public const byte CODE = 0xA6;
        public const byte PAYLOADLEN = 1;

        public enum DONEMODE : int
          {
          NotDone = 0x00,
          Done = 0xFF
          }

        public DONEMODE SubCode
          {
          // Cast without a defined-value check; 0x00 and 0xFF are the named values.
          get { return (DONEMODE)xGetPLData(0); }
          set { xSetPLData(0, (byte)value); }
          }

        protected override int xReqPayloadLength
          {
          get { return PAYLOADLEN; }
          }

        public ENABLE_DISABLE_DONE() : base(sGenerateData(CODE, PAYLOADLEN))
          {
          SubCode = SubCode;
          }
        public ENABLE_DISABLE_DONE(byte[] data) : base(data)
          {
          SubCode = SubCode;
          }
        }
      #endregion
      }
    #endregion Responses

    #region Misc
    /// <summary>
    /// Gives the two status bytes one interface across message types that store them at different
    /// payload positions: 8 and 9 in UPLOAD_DEVICE_TABLE and SET_DEVICE_TABLE, 2 and 3 in
    /// LOG_EVENT, and 9 and 10 in COM_EVENT.
    /// </summary>
    public interface IDeviceStatus
      {
      byte DeviceStatus1 { get; set; }
      byte DeviceStatus2 { get; set; }
      }
    #endregion Misc
    }
  }
