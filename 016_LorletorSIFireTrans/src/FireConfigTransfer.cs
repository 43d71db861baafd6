/*
 * Moves a fire panel's configuration between the PC and the panel over a serial link, in either
 * direction. The shared base frames every packet as data plus a trailing checksum byte, retries
 * with single-byte result codes, keeps a running CRC32 over accepted packets from the packet-size
 * stage onward, and caches panel and device type lookups. Retrieve shakes hands, learns the
 * panel's packet sizes and counts, reads each section in a fixed order into a new FirePanel, and
 * can then accept optional context-framed sections. Send walks the same order with fixed packet
 * sizes and counts precomputed by TranPanel and TranLoop. From 3.3.51 panels on, Send closes with
 * a CRC32 that Retrieve checks against its own.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;

using Lorletor.Utils;
using Lorletor.Utils.XML;
using Lorletor.SI.Config;
using static Lorletor.SI.Config.SISettings;
using Lorletor.Panels.Common;
using Lorletor.Panels.FireAll;
using Lorletor.Devices.Common;

using FirePanel = Lorletor.SI.Config.SISettings.FirePanel;
using Device = Lorletor.Devices.Common.Device;
using Panel = Lorletor.Panels.Common.Panel;


namespace Lorletor.SI.FireTrans
{
  /// <summary>
  /// Base for both directions; holds the per-transfer state that the numbered stages fill in and
  /// read back, so one instance serves one transfer sequence.
  /// </summary>
  public abstract class FireConfigTransfer: SerialTransfer
  {
    /// <summary>
    /// Both xRecvAndChecksum and xSendAndChecksum give up after this many attempts at one packet.
    /// </summary>
    public const int RETRYATTEMPTS = 10;

    /// <summary>
    /// Each value goes over the wire as a single byte. The receive path answers with OK, Resend or
    /// Fail, and the send path stops retrying on OK or BadData.
    /// </summary>
    protected enum RESULTCODE
    {
      OK = 'M', Fail = ']', BadData = 'm', Resend = '}',
    }


    /// <summary>
    /// Pairs a FirePanel with the text encoding, the negotiated packet sizes and the counts that
    /// tell the receiver how many packets follow in each stage.
    /// </summary>
    public class TranPanel
    {

      public readonly FirePanel Panel;
      public Encoding           Encoding = Encoding.Default;
      /// <summary>
      /// Reads 0 when no encoding is set; setting it replaces Encoding with the encoding for that
      /// code page.
      /// </summary>
      public int CodePage { get { return Encoding == null ? 0 : Encoding.CodePage; } set { Encoding = Encoding.GetEncoding(value); } }
      /// <summary>
      /// Byte length of each packet kind. Retrieve reads them from the panel, Send fixes them in
      /// xSendPacketSizes, and every packet built or received afterwards is sized from these.
      /// </summary>
      public ushort ZonePacketSize     = 0;
      public ushort DevicePacketSize   = 0;
      public ushort OutputPacketSize   = 0;
      public ushort InputPacketSize    = 0;
      public ushort LoopPacketSize     = 0;
      public ushort PanelPacketSize    = 0;
      public ushort IsolatePacketSize  = 0;
      /// <summary>
      /// Zone and loop counts travel in the panel attribute packet; the input and output counts are
      /// used for the panel-level I/O stages.
      /// </summary>
      public ushort ZoneCount          = 0;
      public ushort LoopCount          = 0;
      public ushort InputCount         = 0;
      public ushort OutputCount        = 0;
      /// <summary>
      /// Set from bit 0 of byte 14 in the received packet-size block; it decides whether Retrieve
      /// reads the context-framed sections at the end.
      /// </summary>
      public bool   DownloadSupportsContextOffers = false;

      public TranPanel(FirePanel panel)
      {
        Panel = panel;
      }

      /// <summary>
      /// Tries the candidate code pages in array order against the panel, zone and device names.
      /// The first one that encodes all of them without loss is kept at once. If every candidate
      /// loses characters, the one losing the fewest wins.
      /// </summary>
      public void AutoSetCodePage()
      {
        Dictionary<ushort, int> charsMissingPerCP = new Dictionary<ushort, int>();
        ushort codepage;
        ushort i = 0;

        // The array order is the order of preference, because the first code page with zero losses
        // returns immediately.
        foreach (int cp in new int [] {1252, 1250, 1251, 1253, 1256, 1258})
        {
          codepage = (ushort)cp;
          Encoding e = Encoding.GetEncoding(codepage);
          int Missing = 0;
          Missing += xCountMissing(Panel.Text, e);
          foreach (FireZone zone in Panel.EnumerateFireZones(false))
            Missing += xCountMissing(zone.Text, e);
          foreach (FireLoop loop in Panel.EnumerateFireLoops(false))
            foreach (FireDevice dev in loop.EnumerateFireDevices(false))
              Missing += xCountMissing(dev.Text, e);

          if (Missing == 0)
          {
            Encoding = e;
            return;
          }
          // Only code pages that lose characters are recorded, so the fallback below picks among
          // failures.
          charsMissingPerCP[codepage] = Missing;
        }

        //they all failed, return the best one
        int best = int.MaxValue;
        // Strict less-than keeps the first minimum met during enumeration. Example: if 1252 loses
        // 3 characters and 1250 loses 1, the panel gets code page 1250.
        foreach (KeyValuePair<ushort,int> kvp in charsMissingPerCP)
          if (kvp.Value < best)
          {
            best = kvp.Value;
            i = kvp.Key;
          }

        CodePage = i;
      }

      /// <summary>
      /// Derives the counts that Send writes into the attribute packet. Outputs flagged IsUL are
      /// left out, matching xSendPanelOutputs, which skips them.
      /// </summary>
      public void CalculateCounts()
      {
        ZoneCount   = (ushort)Panel.Zones.Count;
        LoopCount   = (ushort)Panel.Loops.Count;
        InputCount  = 0;
        OutputCount = 0;
        if (Panel.Inputs != null)
          InputCount += (ushort)Panel.Inputs.Count;
        if (Panel.Outputs != null)
          foreach (FirePanelOutput o in Panel.Outputs)
            if (!o.IsUL)
              OutputCount++;
      }

      /// <summary>
      /// Encodes the text and decodes it again, then counts positions where the result differs from
      /// the input. A character the code page cannot hold comes back replaced, so "Café" through a
      /// code page without "é" gives 1.
      /// </summary>
      protected int xCountMissing(string text, Encoding e)
      {
        int r = 0;
        string v = e.GetString(e.GetBytes(text));
        for (int i = 0; i < v.Length; i++)
          if (v[i] != text[i])
            r++;
        return r;
      }
    }


    /// <summary>
    /// Per-loop counts that announce how many device, input, isolate and output packets belong to
    /// one loop.
    /// </summary>
    public class TranLoop
    {
      /// <summary>
      /// Maps a device type ID to its Device description. CalculateCounts reads
      /// UploadCauseAndEffect from the result, so the delegate must return a Device for every type
      /// on the loop.
      /// </summary>
      public delegate Device GetDevice(int typeID);

      public readonly FireLoop Loop;
      public int AddressCount = 0;
      public int InputCount   = 0;
      public int IsolateCount = 0;
      public int OutputCount  = 0;

      public TranLoop(FireLoop loop)
      {
        Loop = loop;
      }

      //calculates the number of addresses / inputs / isolate packets / outputs on this loop, assuming the Loop has been pumped with Devices from a Panel
      public void CalculateCounts(GetDevice getDevice)
      {
        // Every device counts as an address, but only devices whose type uploads cause and effect
        // add to the other three counts.
        AddressCount = Loop.Devices.Count;
        InputCount   = 0;
        IsolateCount = 0;
        OutputCount  = 0;

        foreach (FireDevice dev in Loop.EnumerateFireDevices(false))
          if (getDevice(dev.TypeID).UploadCauseAndEffect)
          {
            if (dev.Inputs != null)
            {
              InputCount += dev.Inputs.Count;
              foreach (FireInput input in dev.Inputs)
                if (input.Allocated.Count > 0 && input.Trigger != (int)FireInput.TRIGGERTYPE.Cascade)
                  IsolateCount++;
            }
            if (dev.Outputs != null)
              OutputCount += dev.Outputs.Count;
          }
      }
    }




    /// <summary>
    /// Thrown by xSendAndChecksum when the panel answers BadData, which ends the packet at once
    /// with no retries.
    /// </summary>
    public class BadDataException : Exception
    {
      public BadDataException()
        : base(Lorletor.SI.FireTrans.Properties.Resources.BadPacketAborting)
      {
      }
    }


    /// <summary>
    /// PC software version, sent to the panel as three bytes during the handshake.
    /// </summary>
    protected readonly Version mPCVersion;
    protected Lorletor.Panels.FireAll.FirePanel mPanelType;
    protected TranPanel        mTranPanel;
    /// <summary>
    /// Stays null until xResetCRC32 runs. The handshake bytes exchanged before that point are
    /// therefore left out of the checksum.
    /// </summary>
    private Checksums.CRC32    mCRC32           = null;
    /// <summary>
    /// One entry per type ID, so Device.sCreate runs once per type for this transfer object.
    /// </summary>
    private Dictionary<int, Device> mDeviceCache = new Dictionary<int, Device>();
    /// <summary>
    /// Filled by Retrieve from the loop packets; the device, input, isolate and output stages sum
    /// these counts to know how many packets to read.
    /// </summary>
    protected List<TranLoop>   mLoops;


    public FireConfigTransfer(Version pcVersion, string title): base(title)
    {
      mPCVersion       = pcVersion;
      mLoops          = new List<TranLoop>();
    }


    /// <summary>
    /// 38400 baud, 8 data bits, no parity, one stop bit, with a 5000 ms timeout for reads.
    /// </summary>
    protected override SerialConfig xSpawnSerialConfig(string comPort)
    {
      return new SerialConfig() { Port = comPort, TimeOutMS = 5000, Baud = 38400, DataBits = 8, Parity = Parity.None, StopBits = StopBits.One };
    }


    protected void xSendResult(RESULTCODE code)
    {
      xSendByte((Byte)code);
    }

    /// <summary>
    /// Same round-trip comparison as TranPanel.xCountMissing: encode, decode and count the
    /// positions that differ.
    /// </summary>
    protected int xCountMissing(string text, Encoding e)
    {
      int r = 0;
      string v = e.GetString(e.GetBytes(text));
      for (int i = 0; i < v.Length; i++)
        if (v[i] != text[i])
          r++;
      return r;
    }


    /// <summary>
    /// Reads one byte and throws unless it is the OK code; Send uses this after every offer and
    /// message header.
    /// </summary>
    protected void xGetOK()
    {
      if (xRecvByte() != (byte)RESULTCODE.OK)
        throw new Exception(Lorletor.SI.FireTrans.Properties.Resources.DidNotACK);
    }

    protected byte[] xRecvAndChecksum(int bytes)
    {
      return xRecvAndChecksum(bytes, true);
    }


    protected void xSendACK()
    {
      xSendResult(RESULTCODE.OK);
    }


    /// <summary>
    /// Reads a packet of the given length plus one checksum byte and compares the checksum computed
    /// over the data with the received byte. A mismatch asks for a resend until the tenth attempt.
    /// After that, Fail is sent and ChecksumInvalidException is thrown.
    /// </summary>
    protected byte[] xRecvAndChecksum(int bytes, bool autoSendACK)
    {
      int tries = 1;

      while (tries <= RETRYATTEMPTS)
      {
        mCtrl.EnsureShouldContinue();

        byte[] bytResult = xRecvBytes(bytes);
        byte bytSum      = Checksums.Mod8(bytResult);
        byte bytRecv     = xRecvByte();
        // Only accepted packets are acknowledged and appended to the CRC32, so resent copies are
        // never counted twice.
        if (bytSum == bytRecv)
        {
          if (autoSendACK)
            xSendResult(RESULTCODE.OK);
          xApplyDataToCRC32(bytResult);
          return bytResult;
        }
        else if (tries < RETRYATTEMPTS)
          xSendResult(RESULTCODE.Resend);

        // The Resend answer above is skipped on the last attempt, so the panel sees Fail instead.
        tries++;
      }

      //we failed
      xSendResult(RESULTCODE.Fail);
      throw new Checksums.ChecksumInvalidException();
    }


    /// <summary>
    /// A no-op before xResetCRC32 has run; afterwards every accepted packet in either direction
    /// extends the same running CRC.
    /// </summary>
    protected void xApplyDataToCRC32(byte[] data)
    {
      if (mCRC32 != null)
        mCRC32.AppendData(data);
    }


    /// <summary>
    /// xResetCRC32 must have run first, because before that mCRC32 is null.
    /// </summary>
    protected UInt32 xGenerateCRC32()
    {
      return mCRC32.CRC;
    }


    /// <summary>
    /// Both directions call this at the packet-size stage, so PC and panel start the checksum from
    /// the same point.
    /// </summary>
    protected void xResetCRC32()
    {
      mCRC32 = new Checksums.CRC32();
    }


    /// <summary>
    /// Computes the checksum once and sends data plus checksum until the panel answers OK. A
    /// BadData answer throws BadDataException at once. Any other byte, such as Resend, triggers
    /// another attempt, and after ten attempts ChecksumInvalidException is thrown.
    /// </summary>
    protected void xSendAndChecksum(byte[] data)
    {
      byte bytSum = Checksums.Mod8(data);
      int tries = 1;

      while (tries <= RETRYATTEMPTS)
      {
        mCtrl.EnsureShouldContinue();

        xSendBytes(data);
        xSendByte(bytSum);
        // Result bytes that match neither case fall out of the switch and lead to a resend.
        switch ((RESULTCODE)xRecvByte())
        {
          case RESULTCODE.OK:
            // Only acknowledged data enters the CRC32, mirroring xRecvAndChecksum on the panel's
            // side.
            xApplyDataToCRC32(data);
            return;
          case RESULTCODE.BadData:
            throw new BadDataException();
        }

        tries++;
      }

      throw new Checksums.ChecksumInvalidException();
    }


    /// <summary>
    /// Reads seconds at offset, minutes at +1, hours at +2, day at +3, month at +5 and the year
    /// value at +6; byte +4 is not read.
    /// </summary>
    protected DateTime xGetDateTime(byte[] data, int offset)
    {
      return new DateTime(data[offset + 6], data[offset + 5], data[offset + 3], data[offset + 2], data[offset + 1], data[offset]);
    }


    /// <summary>
    /// Builds a time of day from three bytes: hours at offset+2, minutes at +1, seconds at +0.
    /// Bytes 7, 30, 0 there give 00:30:07.
    /// </summary>
    protected TimeSpan xGetDateTime_Time(byte[] data, int offset)
    {
      return new TimeSpan(data[offset + 2], data[offset + 1], data[offset]);
    }

    /// <summary>
    /// Writes seven bytes: second, minute, hour, day, day of week, month, and year minus 2000. For
    /// a 07:30:00 time the bytes at offset..offset+2 are 0, 30, 7.
    /// </summary>
    protected void xSetDateTime(byte[] data, int offset, DateTime dt)
    {
      data[offset + 6] = (byte)(dt.Year - 2000);
      data[offset + 5] = (byte)dt.Month;
      data[offset + 4] = (byte)dt.DayOfWeek;
      data[offset + 3] = (byte)dt.Day;
      data[offset + 2] = (byte)dt.Hour;
      data[offset + 1] = (byte)dt.Minute;
      data[offset]     = (byte)dt.Second;
    }


    /// <summary>
    /// Counts bytes from offset up to the first zero, or to the array end if none. With 'A','B',0
    /// starting at offset 1 the result is 2, so only "AB" is decoded.
    /// </summary>
    protected int xLengthToNull(byte[] data, int offset)
    {
      for (int i = offset; i < data.Length; i++)
        if (data[i] == 0)
          return i - offset;
      return data.Length - offset;
    }

    /// <summary>
    /// Returns null while the panel type is unknown. Otherwise the result for a type ID is cached,
    /// including a null from sCreate, since FAILACTION.NULL is passed.
    /// </summary>
    protected Device xGetDevice(int typeID)
    {
      if (mPanelType == null)
        return null;

      Device result;
      if (mDeviceCache.TryGetValue(typeID, out result))
        return result;

      mDeviceCache[typeID] = result = Device.sCreate(mPanelType.DeviceType, typeID, Device.FAILACTION.NULL);
      return result;
    }


    /// <summary>
    /// The first loaded panel type is kept; later calls return it whatever typeID they pass.
    /// </summary>
    protected Lorletor.Panels.FireAll.FirePanel xGetPanel(int typeID)
    {
      if (mPanelType != null)
        return mPanelType;

      // THROW makes a failed load raise here rather than leave mPanelType null.
      return mPanelType = Panel.sLoadPanel(typeof(Lorletor.Panels.FireAll.FirePanel), typeID, Device.FAILACTION.THROW) as Lorletor.Panels.FireAll.FirePanel;
    }




    /// <summary>
    /// Receives a configuration from the panel into a new FirePanel; each stage uses the sizes and
    /// counts learned in the stages before it.
    /// </summary>
    public class Retrieve: FireConfigTransfer
    {
      /// <summary>
      /// Handler for one context-framed packet. It is called after the id and size bytes are read
      /// and acknowledged, and must read exactly size data bytes plus checksum itself.
      /// </summary>
      protected delegate void PacketAccepter(byte contextID, byte packetID, byte size);


      /// <summary>
      /// The panel being rebuilt from received packets; it is handed to mCtrl.RecordResultSuccess
      /// once all stages succeed.
      /// </summary>
      protected FirePanel  mRecvSettings;
      /// <summary>
      /// Bytes 43 to 50 of each device packet, keyed by device ID, held until xGetInputs can attach
      /// them to the device's inputs.
      /// </summary>
      protected Dictionary<string, byte[]> mCascadeBytes = new Dictionary<string, byte[]>();


      public Retrieve(Version pcVersion, string title)
        : base(pcVersion, title)
      {
      }


      /// <summary>
      /// The stage order must match the panel's send order exactly, since each stage reads a fixed
      /// number of packets. Any exception sends BadData to the panel and is rethrown.
      /// </summary>
      protected override void xTransfer()
      {
        mRecvSettings = new FirePanel();
        mTranPanel    = new TranPanel(mRecvSettings);
        // Receiving starts from an empty panel output list, so only outputs sent by the panel end
        // up in the result.
        mRecvSettings.Outputs.Clear();
        mCascadeBytes.Clear();

        try
        {
          Version panelVersion = xGetVersion();
          xGetPacketSizes();
          xGetPanelAttributes();
          xGetZones();
          xGetLoops();
          xGetDevices();
          xGetInputs();
          xGetIsolateLists();
          // Panels older than 3.3.51 carry pulse durations in the third byte of each output stage,
          // while newer ones carry T1T2/evac flags there.
          xGetOutputs(panelVersion < new Version(3, 3, 51));
          xGetPanelIO();

          if (mTranPanel.DownloadSupportsContextOffers)
            xGetContextualOffers();
        }
        catch
        {
          // Tells the panel the transfer is abandoned before the exception leaves this method.
          xSendResult(RESULTCODE.BadData);
          throw;
        }

        // Runs only after every stage has succeeded, so a failed transfer records no result.
        mRecvSettings.PostLoadProcessing();
        mCtrl.RecordResultSuccess(mRecvSettings);
      }



      /// <summary>
      /// Waits with no timeout for the panel's version, then acknowledges it and sends the PC
      /// version.
      /// </summary>
      private Version xGetVersion()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.AwaitingHandshake, true);
        mCtrl.StartFirstStage(1, 7 + (6));

        // Three version bytes followed by their checksum byte.
        byte[] version     = xRecvBytesNoTimeOut(3); //be patient!
        byte bytePanelSum  = xRecvByteNoTimout();
        // Slides a four-byte window over the stream until the checksum matches and the major
        // version is below 10. Each miss drops the oldest byte: window 0,3,3 with a bad checksum X
        // becomes 3,3,X, and the next byte becomes the checksum to test.
        while (Checksums.Mod8(version) != bytePanelSum || version[0] >= 10)  //sucessful if version number isn't too high
        {
          mCtrl.EnsureShouldContinue();
          version[0] = version[1];
          version[1] = version[2];
          version[2] = bytePanelSum;
          bytePanelSum = xRecvByteNoTimout();
        }

        // The version is acknowledged before the PC version is sent, and xSendAndChecksum then
        // waits for the panel's OK.
        xSendResult(RESULTCODE.OK);
        Version panelVersion = new Version(version[0], version[1], version[2]);

        xSendAndChecksum(new byte[] { (byte)mPCVersion.Major, (byte)mPCVersion.Minor, (byte)mPCVersion.Build });
        return panelVersion; //panel version
      }


      /// <summary>
      /// Reads the 16-byte size block that fixes the length of every later packet kind; the CRC32
      /// is restarted first, so this block is its first input.
      /// </summary>
      private void xGetPacketSizes()
      {
        xResetCRC32();
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.RetrPacketSizes, false);
        mCtrl.StartNextStage(1);

        byte[] packetLens  = xRecvAndChecksum(16);
        // Seven little-endian 16-bit sizes at even offsets 0 to 12: zone, device, output, input,
        // loop, panel and isolate.
        mTranPanel.ZonePacketSize    = BitConverter.ToUInt16(packetLens, 0);
        mTranPanel.DevicePacketSize  = BitConverter.ToUInt16(packetLens, 2);
        mTranPanel.OutputPacketSize  = BitConverter.ToUInt16(packetLens, 4);
        mTranPanel.InputPacketSize   = BitConverter.ToUInt16(packetLens, 6);
        mTranPanel.LoopPacketSize    = BitConverter.ToUInt16(packetLens, 8);
        mTranPanel.PanelPacketSize   = BitConverter.ToUInt16(packetLens, 10);
        mTranPanel.IsolatePacketSize = BitConverter.ToUInt16(packetLens, 12);

        // Only bit 0 of byte 14 is used; byte 15 is ignored.
        mTranPanel.DownloadSupportsContextOffers = (packetLens[14] & 0x1) > 0;

        mCtrl.StartNextStep();
        // A further OK follows the one already sent by xRecvAndChecksum.
        xSendResult(RESULTCODE.OK);
      }


      /// <summary>
      /// The panel's attribute packet length varies, so each optional field is read only when the
      /// packet is long enough to hold it.
      /// </summary>
      private void xGetPanelAttributes()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.RetrPanelAttr, false);
        mCtrl.StartNextStage(1);

        byte[] attributes = xRecvAndChecksum(mTranPanel.PanelPacketSize);

        mRecvSettings.Address = attributes[0];
        // A code page needs bytes 59 and 60, so a packet of at least 61 bytes is required. The
        // code page has to be set before any text is decoded here or in later stages.
        if (attributes.Length >= 61)
          mTranPanel.CodePage = BitConverter.ToInt16(attributes, 59);
        else
          mTranPanel.Encoding = Encoding.Default;
        // The name starts at byte 1 and runs to the first zero byte.
        mRecvSettings.Text        = mTranPanel.Encoding.GetString(attributes, 1, xLengthToNull(attributes, 1)).Trim();

        // These two counts decide how many zone and loop packets xGetZones and xGetLoops read.
        mTranPanel.ZoneCount = attributes[33];
        mTranPanel.LoopCount = attributes[34];

        mRecvSettings.DayStart         = xGetDateTime_Time(attributes, 35);
        mRecvSettings.NightStart       = xGetDateTime_Time(attributes, 42);
        // The panel type ID is at byte 50; loading it lets later stages convert device types and
        // filter panel outputs.
        if (attributes.Length >= 51)
        {
          mRecvSettings.TypeID = attributes[50];
          mPanelType = xGetPanel(mRecvSettings.TypeID);
        }

        if (attributes.Length >= 68)
        {
          // A 24-bit little-endian value: bytes 0x56, 0x34, 0x12 at 61 to 63 give 0x123456.
          mRecvSettings.RFSerial                = ((int)(attributes[63] << 16)) | ((int)(attributes[62] << 8)) | (int)attributes[61];
          mRecvSettings.RFSystemID              = attributes[64];
          mRecvSettings.RFSystemFreq            = attributes[65];
          mRecvSettings.RFOffsetCalibrationFreq = attributes[66];
          mRecvSettings.RFOffsetCalibrationRSSI = attributes[67];
        }

        // A further OK follows the packet's own acknowledgment.
        xSendResult(RESULTCODE.OK);
      }


      /// <summary>
      /// Reads ZoneCount zone packets: the zone number at byte 0, then the name from byte 1 to the
      /// first zero.
      /// </summary>
      private void xGetZones()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.RetrZones, false);
        mCtrl.StartNextStage((int)mTranPanel.ZoneCount);

        for (byte i = 0; i < mTranPanel.ZoneCount; i++)
        {
          mCtrl.EnsureShouldContinue();

          byte[] zoneData = xRecvAndChecksum(mTranPanel.ZonePacketSize);

          int number = zoneData[0];

          // A zone number already present is updated in place rather than added twice.
          FireZone z = mTranPanel.Panel.FindZone(number);
          if (z == null)
          {
            z = new FireZone();
            z.Number   = number;
            mRecvSettings.Zones.Add(z);
          }
          z.Text   = mTranPanel.Encoding.GetString(zoneData, 1, xLengthToNull(zoneData, 1)).Trim();

          mCtrl.StartNextStep();
        }
      }


      /// <summary>
      /// Reads LoopCount loop packets and records each loop's announced counts in mLoops for the
      /// stages that follow.
      /// </summary>
      private void xGetLoops()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.RetrLoops, false);
        mCtrl.StartNextStage((int)mTranPanel.LoopCount);

        for (byte v = 0; v < mTranPanel.LoopCount; v++)
        {
          mCtrl.EnsureShouldContinue();

          byte[] loopData = xRecvAndChecksum(mTranPanel.LoopPacketSize);

          FireLoop   l = new FireLoop();
          TranLoop tL = new TranLoop(l);

          l.Number      = (int)loopData[0];
          // Address count is one byte, while input, isolate and output counts are little-endian
          // 16-bit values at 2, 4 and 6.
          tL.AddressCount = loopData[1]; //Addresses on loop
          tL.InputCount   = BitConverter.ToUInt16(loopData, 2);
          tL.IsolateCount = BitConverter.ToUInt16(loopData, 4);
          tL.OutputCount  = BitConverter.ToUInt16(loopData, 6);

          mRecvSettings.Loops.Add(l);
          mLoops.Add(tL);

          mCtrl.StartNextStep();
        }
      }


      /// <summary>
      /// Reads one packet per address summed over all loops. Packets for loops that were never
      /// announced are still read, keeping the stream in step, but are discarded.
      /// </summary>
      private void xGetDevices()
      {
        int totaladdresses = 0;
        foreach (TranLoop loop in mLoops)
          totaladdresses += loop.AddressCount;

        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.RetrDevices, false);
        mCtrl.StartNextStage(totaladdresses);

        for (int addr = 0; addr < totaladdresses; addr++)
        {
          mCtrl.EnsureShouldContinue();

          byte[] stationData = xRecvAndChecksum(mTranPanel.DevicePacketSize);

          FireLoop  l = mRecvSettings.FindLoop(stationData[2]);
          if (l != null)
          {
            int type = stationData[3];
            // The panel's type number is mapped to this software's type ID before the Device is
            // looked up.
            if (mPanelType != null)
              type = mPanelType.ConvertDevTypeIdForRetrFromPanel(type);
            Device d = xGetDevice(type);
            // Byte 0 is the address and byte 2 the loop number; the name runs from byte 5 to the
            // first zero.
            FireDevice     s = (FireDevice)l.AddDevice(stationData[0], Convert.ToByte(stationData[1] + 1), mTranPanel.Encoding.GetString(stationData, 5, xLengthToNull(stationData, 5)).Trim(), d, type);

            //adding 1 to the byte value in the data matches the station's zone number
            if (s.Sounder != null && d is ISounderType)
            {
              // Volume is the low nibble and tone the high nibble: 0x35 gives volume 5, tone 3.
              s.Sounder.Volume = stationData[4] & 0x0F;
              s.Sounder.Tone   = (stationData[4] & 0xF0) >> 4;
            }

            // Each later field is read only when the negotiated device packet is long enough. The
            // RF serial also needs bit 0 of byte 38 set.
            if (mTranPanel.DevicePacketSize >= 38)
              s.ZoneAddress = (int)stationData[37];
            if (mTranPanel.DevicePacketSize >= 39 && (stationData[38] & 0x01) != 0 && mTranPanel.DevicePacketSize >= 42)
              s.RFSerial = ((int)(stationData[41] << 16)) | ((int)(stationData[40] << 8)) | (int)stationData[39];
            if (mTranPanel.DevicePacketSize >= 43)
              if (stationData[42] != 0)
                s.SourceAddress = stationData[42];
            if (mTranPanel.DevicePacketSize >= 51)
              mCascadeBytes[s.ID] = stationData.Skip(43).Take(8).ToArray(); //first one is delay
          }

          mCtrl.StartNextStep();
        }
      }


      /// <summary>
      /// Reads one packet per input summed over all loops and attaches each to its device, which
      /// must already exist from xGetDevices.
      /// </summary>
      private void xGetInputs()
      {
        int totalinputs = 0;
        foreach (TranLoop loop in mLoops)
          totalinputs += loop.InputCount;

        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.RetrInputs, false);
        mCtrl.StartNextStage(totalinputs);

        for (int t = 0; t < totalinputs; t++)
        {
          mCtrl.EnsureShouldContinue();

          byte[] inputData = xRecvAndChecksum(mTranPanel.InputPacketSize);

          FireInput i     = new FireInput();
          int loop        = inputData[0];
          int addr        = inputData[1];
          i.Number        = inputData[2];
          // The low nibble of byte 3 is the trigger, bit 0x10 is DayNight and bit 0x20 is
          // NonLatching: 0x12 means trigger 2 with DayNight set.
          i.Trigger       = inputData[3] & 0xF;
          i.DayNight      = (inputData[3] & 0x10) > 0;
          i.NonLatching   = (inputData[3] & 0x20) > 0;

          FireDevice s = mRecvSettings.FindDevice(loop, addr);
          if (s != null)
          {
            FireInput existing;
            // Any inputs with the same number are removed first, so the last packet for a number
            // wins.
            while ((existing = s.FindInput(i.Number)) != null)
              s.Inputs.Remove(existing);

            s.Inputs.Add(i);
            byte[] cascadeData;
            // Cascade bytes from the device packet apply only when the input has a Cascade object.
            // Byte 0 is the delay, and for Cascade triggers bytes 1 to 7 are added as addresses.
            if (mCascadeBytes.TryGetValue(s.ID, out cascadeData) && i.Cascade != null && cascadeData.Length >= 8)
            {
              i.Cascade.DelaySecs = cascadeData[0]; //first one is delay
              if (i.Trigger == (int)FireInput.TRIGGERTYPE.Cascade)
                for (int j = 1; j < 8; j++)
                  i.Allocated.Add(new AllocatedEntry(){ Address = cascadeData[j] });
            }
          }

          mCtrl.StartNextStep();
        }
      }


      /// <summary>
      /// Reads the isolate packets: loop, address and input number, then eight allocation bytes
      /// from byte 3.
      /// </summary>
      private void xGetIsolateLists()
      {
        int totalIsolates = 0;
        foreach (TranLoop loop in mLoops)
          totalIsolates += loop.IsolateCount;

        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.RetrIsolateLists, false);
        mCtrl.StartNextStage(totalIsolates);

        for (int t = 0; t < totalIsolates; t++)
        {
          mCtrl.EnsureShouldContinue();

          byte[] isolateData = xRecvAndChecksum(mTranPanel.IsolatePacketSize);

          int loop = isolateData[0];
          int addr = isolateData[1];
          int inp  = isolateData[2];

          FireDevice d = mRecvSettings.FindDevice(loop, addr);
          if (d != null)
          {
            FireInput i = d.FindInput(inp);
            // Cascade inputs keep the allocations taken from the device packet. Others have their
            // list replaced by the non-zero bytes received.
            if (i != null && i.Trigger != (int)FireInput.TRIGGERTYPE.Cascade)
            {
              i.Allocated.Clear();
              for (int a = 0; a < 8; a++)
              {
                // For an IsolateAddresses trigger each byte is an address; for any other trigger
                // it is a zone.
                if (isolateData[a + 3] > 0)
                {
                  AllocatedEntry e = new AllocatedEntry();
                  switch (i.Trigger)
                  {
                    case (int)FireInput.TRIGGERTYPE.IsolateAddresses:
                      e.Address = (int)isolateData[a + 3];
                      break;
                    default:
                      e.Zone = (int)isolateData[a + 3];
                      break;
                  }
                  i.Allocated.Add(e);
                }
              }
            }
          }

          mCtrl.StartNextStep();
        }
      }

      /// <summary>
      /// Output packets hold up to three stages. Stage s uses flag bytes at 3+3s to 5+3s, and its
      /// 16 allocation bytes sit at 12+16s to 27+16s, the last stage ending at byte 59.
      /// </summary>
      private void xGetOutputs(bool stageHasPulseDurations)
      {
        int totaloutputs = 0;
        foreach (TranLoop loop in mLoops)
          totaloutputs += loop.OutputCount;

        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.RetrOutputs, false);
        mCtrl.StartNextStage(totaloutputs);

        for (int o = 0; o < totaloutputs; o++)
        {
          mCtrl.EnsureShouldContinue();

          byte[] outputData = xRecvAndChecksum(mTranPanel.OutputPacketSize);

          FireOutput os   = new FireOutput();
          int loop        = outputData[0];
          int addr        = outputData[1];
          os.Number       = outputData[2];
          // The top two bits of byte 3 hold the stage count minus one, capped at 3: 0x80 gives 3
          // stages and 0xC0 also gives 3. Byte 3 is also stage 1's flag byte.
          os.StageCount   = Math.Min((outputData[3] >> 6) + 1, 3);

          for (int stage = 0; stage < os.StageCount; stage++)
          {
            FireOutputStage ost = new FireOutputStage();
            ost.Number = stage + 1;

            ost.Continuous      = (outputData[stage * 3 + 3] & 0x01) > 0;
            // Continuous is set when bit 0x01 is set or bit 0x02 is clear, so 0x00 reads as
            // continuous and 0x02 does not.
            ost.Continuous      |= (outputData[stage * 3 + 3] & 0x02) == 0;
            ost.DoubleKnock     = (outputData[stage * 3 + 3] & 0x04) > 0;
            ost.DependencyTypeC = (outputData[stage * 3 + 3] & 0x10) > 0;         
            ost.MCPOverride     = (outputData[stage * 3 + 3] & 0x20) > 0;

            ost.Trigger   = outputData[stage * 3 + 4] & 0x0F;
            // The low nibble is the trigger and the high nibble the delay: 0x53 gives trigger 3
            // with delay 5.
            ost.Delay     = (int)(byte)((outputData[stage * 3 + 4] & 0xF0) >> 4);

            //with pulse durations, each stage holds its pulsing;
            //otherwise stage 1 holds T1/T2 dependent and exclude from evac
            if (stageHasPulseDurations)
            {
              ost.PulsingOffDuration = outputData[stage * 3 + 5] & 0x0F;
              ost.PulsingOnDuration  = (outputData[stage * 3 + 5] & 0xF0) >> 4;
              if (stage == 0)
              {
                os.T1T2Dependent   = true;
                os.ExcludeFromEvac = false;
              }
            }
            else
            {
              if (stage == 0)
              {
                os.T1T2Dependent      = (outputData[stage * 3 + 5] & 0x01) > 0;
                os.ExcludeFromEvac    = (outputData[stage * 3 + 5] & 0x02) > 0;
              }
            }

            for (int a = 0; a < 16; a++)
            {
              // Allocation bytes for stage s start at 12+16s, so stage 2's sixteenth byte is at
              // 2*16+15+12 = 59.
              byte data = outputData[stage * 16 + a + 12];
              switch (data)
              {
                // Zero and 0xFF mark empty allocation slots.
                case 0:
                case 0xFF:
                  continue;
              }

              AllocatedEntry e = new AllocatedEntry();
              switch (ost.Trigger)
              {
                case (int)FireOutputStage.TRIGGER.Devices:
                  e.Address = data;
                  break;
                case (int)FireOutputStage.TRIGGER.Zones:
                case (int)FireOutputStage.TRIGGER.AnyZoneGroup2Devices:
                  e.Zone = data;
                  break;
                case (int)FireOutputStage.TRIGGER.Panels:
                  e.Panel = data;
                  break;
                // Global stages still get an entry per non-empty byte, with no field set.
                case (int)FireOutputStage.TRIGGER.Global:
                  // do nothing
                  break;
              }
              ost.Allocated.Add(e);
            }
            os.Stages.Add(ost);
          }

          FireDevice d = mRecvSettings.FindDevice(loop, addr);
          if (d != null)
          {
            FireOutput existing;
            // Outputs with the same number are replaced, and outputs whose device was not found
            // are dropped.
            while ((existing = d.FindOutput(os.Number)) != null)
              d.Outputs.Remove(existing);
            d.Outputs.Add(os);
          }

          mCtrl.StartNextStep();
        }
      }


      /// <summary>
      /// A two-byte packet gives the panel output count at byte 0 and the panel input count at byte
      /// 1; outputs are then read before inputs.
      /// </summary>
      private void xGetPanelIO()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.RetrPanelIOs, false);
        mCtrl.StartNextStage(1);

        byte[] panelIOCounts = xRecvAndChecksum(2);
        mTranPanel.OutputCount = panelIOCounts[0];
        mTranPanel.InputCount  = panelIOCounts[1];

        xGetPanelOutputs();
        xGetPanelInputs();
      }


      private void xGetPanelOutputs()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.RetrPanelOutputs, false);
        mCtrl.StartNextStage(mTranPanel.OutputCount);

        for (int o = 0; o < mTranPanel.OutputCount; o++)
        {
          mCtrl.EnsureShouldContinue();

          // Outside the contextual stage every panel output packet is 19 bytes.
          byte[] outputData = xRecvAndChecksum(19);
          xGetPanelOutput(outputData);
          mCtrl.StartNextStep();
        }
      }


      /// <summary>
      /// Context 0x01 handler: reads a packet of the offered size and parses it like the fixed-size
      /// form.
      /// </summary>
      private void xGetPanelOutput(byte contextID, byte packetID, byte size)
      {
        xGetPanelOutput(xRecvAndChecksum(size));
      }


      /// <summary>
      /// Layout: type at 0, flags at 1, trigger and delay nibbles at 2, eight allocation pairs from
      /// 3, and byte 18 as a marker where 255 means the entry is skipped.
      /// </summary>
      private void xGetPanelOutput(byte[] d)
      {
        if (d[18] != 255)
        {
          FirePanelOutput os = new FirePanelOutput();

          os.Type = d[0];

          //continuous = 0x01; single-stage = 0x02
          os.Continuous      = (d[1] & 0x01) > 0;
          os.DoubleKnock     = (d[1] & 0x04) > 0;
          os.DependencyTypeC = (d[1] & 0x10) > 0;         
          os.MCPOverride     = (d[1] & 0x20) > 0;

          os.Trigger = d[2] & 0x0F;
          os.Delay   = (d[2] & 0xF0) >> 4;

          // For AnyZoneGroup2Devices each pair's first byte is a zone; otherwise it is an address
          // followed by its loop.
          for (int j = 0; j < 8; j++)
          {
            AllocatedEntry ae = new AllocatedEntry();

            if (os.Trigger == (int)FirePanelOutput.TRIGGERTYPE.AnyZoneGroup2Devices)
              ae.Zone = d[j * 2 + 3];
            else
            {
              ae.Address = d[j * 2 + 3];
              ae.Loop    = d[j * 2 + 4];
            }

            //Address 0 is special panel/connect output thats means never to allocate
            if (ae.Address != 0 || ae.Zone != 0)
              os.Allocated.Add(ae);
          }

          // The matches are copied into a list first so that removing them does not disturb the
          // FindOutputs sequence being walked.
          List<FirePanelOutput> existing = new List<FirePanelOutput>(mRecvSettings.FindOutputs(os.Type));
          foreach (FirePanelOutput v in existing)
            mRecvSettings.Outputs.Remove(v);

          Lorletor.Panels.FireAll.FirePanel.PanelOutputInfo info = Lorletor.Panels.FireAll.FirePanel.sGetInfo(os.Type);
          if (info != null)
          {
            // When the output type's info says a feature is unsupported, the received setting is
            // forced to one the type supports.
            if (!info.SupportsDKGlobal && os.Trigger != (int)FirePanelOutput.TRIGGERTYPE.AnyZoneGroup2Devices)
              os.Trigger = (int)FirePanelOutput.TRIGGERTYPE.AnyZoneGroup2Devices; //fix
            if (!info.SupportsDependencyTypeC && os.DependencyTypeC)
              os.DependencyTypeC = false; //fix
          }

          // When the panel type is unknown, every output is kept.
          if (mPanelType == null || mPanelType.SupportedOutputs.Any(r => (int)r == os.Type))
            mRecvSettings.Outputs.Add(os); //only add output if we can handle it or don't know!
        }
        else
          mCtrl.PrintDebugLine("Ignoring default output");
      }


      /// <summary>
      /// Context 0x05 handler: reads the zone group packet of the offered size.
      /// </summary>
      private void xGetZoneGroup(byte contextID, byte packetID, byte size)
      {
        xGetZoneGroup(xRecvAndChecksum(size));
      }


      private void xGetZoneGroup(byte[] d)
      {
        // For an RF panel the packet has already been read and acknowledged, and is now discarded.
        if (xGetPanel(mRecvSettings.TypeID) is RF_Panel)
          return; //shouldnt have an RF config on this panel!

        // The packet must be a group number followed by whole panel/zone pairs: 5 bytes give 2
        // entries, while 4 bytes throw.
        if (d.Length < 1 || (d.Length-1)%2 > 0)
          throw new Exception(Lorletor.SI.FireTrans.Properties.Resources.InvalidZoneGroupPacketSize);

        int index = d[0];
        // Pairs for a group number already seen are appended to that group.
        FireZoneGroup g = mRecvSettings.ZoneGroups.FindGroup(index);
        if (g == null)
        {
          g = new FireZoneGroup();
          g.Number = index;
          mRecvSettings.ZoneGroups.Groups.Add(g);
        }

        for (int i = 1; i < d.Length; i+=2)
        {
          AllocatedEntry e = new AllocatedEntry();
          e.Panel = d[i];
          e.Zone  = d[i + 1];
          g.Allocated.Add(e);
        }
      }


      /// <summary>
      /// Context 0x06 handler: reads one panel's zone base address.
      /// </summary>
      private void xGetZoneBaseAddress(byte contextID, byte packetID, byte size)
      {
        xGetZoneBaseAddress(xRecvAndChecksum(size));
      }


      private void xGetZoneBaseAddress(byte[] d)
      {
        if (d.Length < 3)
          throw new Exception(Lorletor.SI.FireTrans.Properties.Resources.InvalidZoneBase);

        int panel    = d[0];
        // Little-endian 16-bit: 0x10, 0x02 give 0x0210 = 528.
        int baseaddr = unchecked((UInt16)(d[1] + (d[2] << 8)));
        // The panel sends a record per site panel, and only the one whose address matches this
        // panel is kept.
        if (panel == mRecvSettings.Address)
          mRecvSettings.ZoneBaseAddress = baseaddr;
      }


      /// <summary>
      /// Handler for contexts 7 to 9: stores the raw packet body under its context and packet id.
      /// </summary>
      private void xGetPanelData(byte contextID, byte packetID, byte size)
      {
        xGetPanelData(contextID, packetID, xRecvAndChecksum(size));
      }


      private void xGetPanelData(byte contextID, byte packetID, byte[] d)
      {
        FirePanelData pd = new FirePanelData();
        pd.ContextID     = contextID;
        pd.PacketID      = packetID;
        pd.Data          = new SettingsStructList<byte>(d);

        mRecvSettings.Data.Add(pd);
      }


      /// <summary>
      /// Each panel input packet is 18 bytes: type at 0, trigger at 1, then eight address/loop
      /// pairs from byte 2.
      /// </summary>
      private void xGetPanelInputs()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.RetrPanelInputs, false);
        mCtrl.StartNextStage(mTranPanel.InputCount);

        for (int i = 0; i < mTranPanel.InputCount; i++)
        {
          mCtrl.EnsureShouldContinue();

          byte[] inputData = xRecvAndChecksum(18);
          xGetPanelInput(inputData);
          mCtrl.StartNextStep();
        }
      }


      private void xGetPanelInput(byte contextID, byte packetID, byte size)
      {
        xGetPanelInput(xRecvAndChecksum(size));
      }


      private void xGetPanelInput(byte[] d)
      {
        FirePanelInput i = new FirePanelInput();
        i.Type    = d[0];
        i.Trigger = d[1];

        for (int j = 0; j < 8; j++)
        {
          AllocatedEntry ae = new AllocatedEntry();
          ae.Address        = d[j * 2 + 2];
          ae.Loop           = d[j * 2 + 3];
          // Address 0 and 0xFF mark unused slots.
          if (ae.Address != 0 && ae.Address != 0xFF)
            i.Allocated.Add(ae);
        }

        List<FirePanelInput> existing = new List<FirePanelInput>(mRecvSettings.FindInputs(i.Type));
        foreach (FirePanelInput v in existing)
          mRecvSettings.Inputs.Remove(v);
        mRecvSettings.Inputs.Add(i);
      }


      /// <summary>
      /// Runs the context-framed exchange. Each context is a context byte and a count byte, then
      /// packets of id, size and body, ended by 0xFF and a trailing byte. The whole list ends with
      /// 0xFF and a trailing byte. Send's xOfferContext, xOfferAndSendMsg and xSendPanelEnd produce
      /// the same framing.
      /// </summary>
      private void xGetContextualOffers()
      {
        Dictionary<byte, Dictionary<byte, PacketAccepter>> contextsv3_51 = new Dictionary<byte, Dictionary<byte, PacketAccepter>>();

        contextsv3_51[0x01] = new Dictionary<byte, PacketAccepter>();
        contextsv3_51[0x01][0x01] = xGetPanelOutput;
        contextsv3_51[0x02] = new Dictionary<byte, PacketAccepter>();
        contextsv3_51[0x02][0x01] = xGetPanelInput;
        contextsv3_51[0x04] = new Dictionary<byte, PacketAccepter>();
        contextsv3_51[0x04][0x01] = xGetFullCDRChecksum;
        contextsv3_51[0x05] = new Dictionary<byte, PacketAccepter>();
        contextsv3_51[0x05][0x01] = xGetZoneGroup;
        contextsv3_51[0x06] = new Dictionary<byte, PacketAccepter>();
        contextsv3_51[0x06][0x01] = xGetZoneBaseAddress;
        // Contexts 7, 8 and 9 accept every packet id and store the bodies as raw panel data.
        for (byte a = 7; a <= 9; a++)
        {
          PacketAccepter pa = xGetPanelData;
          contextsv3_51[a] = new Dictionary<byte, PacketAccepter>();
          // t is a byte, so t++ after 255 wraps to 0. The t >= 1 test is what ends the loop, since
          // t <= 255 alone holds for every byte value.
          for (byte t = 1; t >= 1 && t <= 255; t++)
            contextsv3_51[a][t] = pa;
        }

        byte context;
        while ((context = xRecvByte()) != 0xFF)
        {
          mCtrl.EnsureShouldContinue();
          // Zone groups get their own progress stage of 250 steps, advanced once per zone group
          // packet below.
          if (context == 5)
          {
            //these could be a while sometimes, so indicate it!
            mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.RetrZoneGroups, false);
            mCtrl.StartNextStage(250);
          }

          xRecvByte(); //ignore count
          // Unknown contexts are refused with Fail, and the panel is expected to move on to its
          // next context byte.
          if (contextsv3_51.ContainsKey(context))
          {
            xSendResult(RESULTCODE.OK);
            //next function gets packet id (0-255)
            byte id = 0;
            while ((id = xRecvByte()) != 0xFF)
            {
              mCtrl.EnsureShouldContinue();
              byte size = xRecvByte();

              // A known id is acknowledged before its handler reads the body; an unknown id gets
              // Fail and its body is not read.
              if (contextsv3_51[context].ContainsKey(id))
              {
                xSendResult(RESULTCODE.OK);
                contextsv3_51[context][id](context, id, size);
                if (context == 5) //for zone group context
                  mCtrl.StartNextStep();
              }
              else
                xSendResult(RESULTCODE.Fail);
            }
            // Consumes the byte after the 0xFF that ends this context's packets.
            xRecvByte(); //ignore count
          }
          else
          {
            //context not on this panel
            xSendResult(RESULTCODE.Fail);
            continue;
          }
        }
        // Consumes the byte after the 0xFF that ends the context list.
        xRecvByte(); //ignore count
      }


      /// <summary>
      /// Context 0x04 handler: compares the panel's CRC32 with the one built from every packet
      /// accepted since xGetPacketSizes.
      /// </summary>
      private void xGetFullCDRChecksum(byte contextID, byte packetID, byte size)
      {
        // Taken before the checksum packet is received, because xRecvAndChecksum appends that
        // packet to the running CRC.
        UInt32 panelComputedVal = mCRC32.CRC;
        byte[] cdrChecksum_o = xRecvAndChecksum(size);
        if (BitConverter.ToUInt32(cdrChecksum_o,0) != panelComputedVal)
          throw new Checksums.ChecksumInvalidException();
      }
    }


    /// <summary>
    /// Sends a FirePanel, with site-wide data from the FireSite, to the panel in the same stage
    /// order Retrieve reads.
    /// </summary>
    public class Send: FireConfigTransfer
    {
      private readonly FireSite  mSiteSettings;
      private readonly FirePanel mSendSettings;
      private readonly List<TranLoop> mTranLoops = new List<TranLoop>();
      private readonly bool mRepeaterMode;
      private readonly bool mSendPanelData;


      /// <summary>
      /// In repeater mode a panel with fewer than four loops is replaced by the object returned by
      /// Clone, and empty loops are added to it. Two loops gain loops numbered 3 and 4.
      /// </summary>
      public Send(Version pcVersion, string title, FireSite siteSettings, FirePanel sendSettings, bool repeaterMode, bool sendPanelData)
        : base(pcVersion, title)
      {
        mSiteSettings  = siteSettings;
        mSendSettings  = sendSettings;
        mRepeaterMode  = repeaterMode;
        mSendPanelData = sendPanelData;
        if (repeaterMode)
          if (mSendSettings.Loops.Count < 4)
          {
            mSendSettings = mSendSettings.Clone() as FirePanel;
            while (mSendSettings.Loops.Count < 4) //repeaters should always at least have 4 loops!
            {
              FireLoop l = new FireLoop();
              l.Number = mSendSettings.Loops.Count + 1;
              mSendSettings.Loops.Add(l);
            }
          }
      }


      /// <summary>
      /// Panel type and counts are prepared before the handshake because the loop, input, isolate
      /// and output counts must equal the packets sent later. Any exception sends BadData and is
      /// rethrown.
      /// </summary>
      protected override void xTransfer()
      {
        mPanelType     = xGetPanel(mSendSettings.TypeID);
        mTranPanel     = new TranPanel(mSendSettings);
        mTranPanel.CalculateCounts();

        // xGetDevice needs mPanelType, so the panel type is loaded above before these counts are
        // taken.
        foreach (FireLoop l in mTranPanel.Panel.EnumerateFireLoops(true))
        {
          TranLoop tempLoop = new TranLoop(l);
          tempLoop.CalculateCounts(xGetDevice);
          mTranLoops.Add(tempLoop);
        }

        try
        {
          // Chosen before any text is encoded; the code page is also sent to the panel in the
          // attribute packet.
          mTranPanel.AutoSetCodePage();
          Version panelVersion = xSendVersion();
          xSendPacketSizes();
          xSendPanelAttributes();
          xSendZones();
          xSendLoops();
          xSendDevices();
          xSendInputs();
          xSendIsolateLists();
          // Panels older than 3.3.51 receive pulse durations in each stage's third byte instead of
          // the T1T2/evac flags.
          xSendOutputs(panelVersion < new Version(3, 3, 51));

          // Panel-level outputs and UL sections are sent only to panels at 1.70 or later, and
          // panel inputs only from 1.76.
          if (panelVersion >= new Version(1, 70))
          {
            xSendPanelOutputs();
            if (panelVersion >= new Version(1, 76))
              xSendPanelInputs();

            xSendPanelULRelays();
            xSendPanelULNacs();
            xSendPanelULCadences();

            if (panelVersion >= new Version(3, 3, 51))
            {
              if (mTranPanel.Panel.TypeID != RF_Panel.TYPEID) //does not support zone groups!
                xSendZoneGroups();
              xSendZoneBaseAddresses();
              if (mSendPanelData)
                xSendPanelData(); //additional data not used elsewhere
            }

            // Sent after all other sections so the CRC covers every packet accepted since
            // xSendPacketSizes. The xSendPanelEnd call that follows closes the list of offered
            // contexts.
            xSendFullCDRChecksum();
            xSendPanelEnd();
          }
        }
        catch
        {
          xSendResult(RESULTCODE.BadData);
          throw;
        }

        mCtrl.RecordResultSuccess(mSendSettings);
      }


      /// <summary>
      /// Waits without timeout for an OK byte, acknowledges it and reads three version bytes plus
      /// checksum. A rejected triple leads to a fresh acknowledgment and another read. The version
      /// is accepted when the checksum matches, the major is below 10, and the major byte is not
      /// the OK code.
      /// </summary>
      private Version xSendVersion()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.AwaitingHandshake, true);
        mCtrl.StartFirstStage(1, 20);

        byte cs = xRecvByteNoTimout();
        byte[] pv = new byte[3];
        int num = 3;
        while (true)
        {
          mCtrl.EnsureShouldContinue();

          // Bytes other than the OK code are discarded while waiting for the panel to start.
          if (cs != (byte)RESULTCODE.OK)
          {
            cs = xRecvByteNoTimout();
            continue;
          }
        
          //received
          xSendResult(RESULTCODE.OK);
          // num is set to 3 before the loop and again after each rejected read, so the three-byte
          // read is the one taken.
          if (num == 3)
            pv = xRecvBytesNoTimeOut(3);
          else if (num == 2)
          {
            pv[1] = xRecvByteNoTimout();
            pv[2] = xRecvByteNoTimout();
          }
          else
            pv[2] = xRecvByteNoTimout();
          byte csec = xRecvByteNoTimout();
          if (Checksums.Mod8(pv) == csec && pv[0] < 10 && pv[0] != (byte)RESULTCODE.OK)
            break;
          num = 3;
        }

        Version panelVersion = new Version(pv[0], pv[1], pv[2]);

        //process incompatibilities
        if (panelVersion < new Version(3, 3, 51))
        {
          // For panels before 3.3.51 the settings are forced to that version's defaults; if that
          // throws, BadData goes to the panel before the exception propagates. Repeater mode skips
          // the adjustment.
          try
          {
            if (!mRepeaterMode)
            {
              mSendSettings.EnsureZoneBaseAddressIsDefault();
              mSendSettings.EnsureZoneGroupsAreInDefaultMode(false);
              mSendSettings.EnsureT1T2DependentIsDefault();
            }
          }
          catch
          {
            xSendResult(RESULTCODE.BadData);
            mCtrl.Sleep(250);
            throw;
          }
        }

        // Panels before 3.3.53 get cascading timers removed, under the same failure handling.
        if (panelVersion < new Version(3, 3, 53))
        {
          try
          {
            if (!mRepeaterMode)
            {
              mSendSettings.EnsureNoCascadingTimers();
            }
          }
          catch
          {
            xSendResult(RESULTCODE.BadData);
            mCtrl.Sleep(250);
            throw;
          }
        }

        // The version is acknowledged only after the compatibility adjustments succeed, and then
        // the PC version is sent.
        xSendACK();
        xSendAndChecksum(new byte[] { (byte)mPCVersion.Major, (byte)mPCVersion.Minor, (byte)mPCVersion.Build }); //pc version
        return panelVersion;
      }


      /// <summary>
      /// Fixes every packet size and sends them as seven little-endian 16-bit values; the CRC32
      /// restarts first so both sides count from this block.
      /// </summary>
      private void xSendPacketSizes()
      {
        xResetCRC32();
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendPacketSizes, false);
        mCtrl.StartNextStage(1);

        byte[] packetLens  = new byte[16];
        // These sizes match the offsets written later: panel attributes end at byte 67, device
        // data at 50, output allocations at 59.
        mTranPanel.ZonePacketSize   = 33;
        mTranPanel.DevicePacketSize = 51;
        mTranPanel.OutputPacketSize = 60;
        mTranPanel.InputPacketSize  = 4;
        mTranPanel.LoopPacketSize   = 8;
        mTranPanel.PanelPacketSize  = 68;
        mTranPanel.IsolatePacketSize  = 11;

        BitConverter.GetBytes(mTranPanel.ZonePacketSize   ).CopyTo(packetLens, 0);
        BitConverter.GetBytes(mTranPanel.DevicePacketSize ).CopyTo(packetLens, 2);
        BitConverter.GetBytes(mTranPanel.OutputPacketSize ).CopyTo(packetLens, 4);
        BitConverter.GetBytes(mTranPanel.InputPacketSize  ).CopyTo(packetLens, 6);
        BitConverter.GetBytes(mTranPanel.LoopPacketSize   ).CopyTo(packetLens, 8);
        BitConverter.GetBytes(mTranPanel.PanelPacketSize  ).CopyTo(packetLens, 10);
        BitConverter.GetBytes(mTranPanel.IsolatePacketSize).CopyTo(packetLens, 12);

        xSendAndChecksum(packetLens);
      }


      /// <summary>
      /// Layout: address 0, name 1-32, zone and loop counts 33-34, day and night start 35-48, site
      /// panel count 49, type 50, current time 51-57, daylight flag 58, code page 59-60, RF fields
      /// 61-67.
      /// </summary>
      private void xSendPanelAttributes()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendPanelAttr, false);
        mCtrl.StartNextStage(1);

        byte[] attributes = new byte[mTranPanel.PanelPacketSize];

        attributes[0]     = (byte)mTranPanel.Panel.Address;
        // The array starts zeroed, so the byte after the name ends it for xLengthToNull on the
        // receiving side.
        mTranPanel.Encoding.GetBytes(mTranPanel.Panel.Text).CopyTo(attributes, 1);

        attributes[33]    = (byte)mTranPanel.ZoneCount;
        attributes[34]    = (byte)mTranPanel.LoopCount;

        // Only the time part is meaningful; today's date fills the other bytes of the seven-byte
        // block.
        xSetDateTime(attributes, 35, DateTime.Today + mTranPanel.Panel.DayStart);
        xSetDateTime(attributes, 42, DateTime.Today + mTranPanel.Panel.NightStart);

        attributes[49]    = (byte)mSiteSettings.Panels.Count;
        attributes[50]    = (byte)mTranPanel.Panel.TypeID;

        xSetDateTime(attributes, 51, DateTime.Now);
        attributes[58]    = Convert.ToByte(DateTime.Now.IsDaylightSavingTime() ? 1 : 0);
        // Convert.ToInt16 throws OverflowException for code pages above 32767; the value is stored
        // little-endian.
        BitConverter.GetBytes(Convert.ToInt16(mTranPanel.CodePage)).CopyTo(attributes, 59);

        // The RF serial is split little-endian over three bytes: 0x123456 becomes 0x56, 0x34,
        // 0x12.
        attributes[61]    = Convert.ToByte(mTranPanel.Panel.RFSerial & 0xFF);
        attributes[62]    = Convert.ToByte((mTranPanel.Panel.RFSerial & 0xFF00) >> 8);
        attributes[63]    = Convert.ToByte((mTranPanel.Panel.RFSerial & 0xFF0000) >> 16);
        attributes[64]    = (byte)mTranPanel.Panel.RFSystemID;
        attributes[65]    = (byte)mTranPanel.Panel.RFSystemFreq;
        attributes[66]    = (byte)mTranPanel.Panel.RFOffsetCalibrationFreq;
        attributes[67]    = (byte)mTranPanel.Panel.RFOffsetCalibrationRSSI;

        xSendAndChecksum(attributes);
      }


      /// <summary>
      /// Sends one packet per zone: number at byte 0 and the encoded name from byte 1, ending at
      /// the first zero byte.
      /// </summary>
      private void xSendZones()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendZones, false);
        mCtrl.StartNextStage((int)mTranPanel.ZoneCount);

        foreach (FireZone z in mTranPanel.Panel.EnumerateFireZones(true))
        {
          mCtrl.EnsureShouldContinue();

          byte[] zoneData = new byte[mTranPanel.ZonePacketSize];

          zoneData[0]     = (byte)z.Number;
          mTranPanel.Encoding.GetBytes(z.Text).CopyTo(zoneData, 1);
          xSendAndChecksum(zoneData);

          mCtrl.StartNextStep();
        }
      }


      /// <summary>
      /// Loops go out in loop-number order, each announcing the device, input, isolate and output
      /// packet counts that follow.
      /// </summary>
      private void xSendLoops()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendLoops, false);
        mCtrl.StartNextStage((int)mTranPanel.LoopCount);

        foreach (TranLoop tempLoop in mTranLoops.OrderBy(r => r.Loop.Number))
        {
          mCtrl.EnsureShouldContinue();

          byte[] loopData         = new byte[mTranPanel.LoopPacketSize];
          loopData[0]             = (byte)tempLoop.Loop.Number;
          // Address count is one byte, while the other three counts are little-endian 16-bit
          // values; Convert.ToInt16 throws above 32767.
          loopData[1]             = (byte)tempLoop.AddressCount;
          BitConverter.GetBytes(Convert.ToInt16(tempLoop.InputCount)).CopyTo(loopData, 2);
          BitConverter.GetBytes(Convert.ToInt16(tempLoop.IsolateCount)).CopyTo(loopData, 4);
          BitConverter.GetBytes(Convert.ToInt16(tempLoop.OutputCount)).CopyTo(loopData, 6);
          xSendAndChecksum(loopData);

          mCtrl.StartNextStep();
        }
      }


      /// <summary>
      /// Device packets follow the same loop and device enumeration used by the later input,
      /// isolate and output stages.
      /// </summary>
      private void xSendDevices()
      {
        int totaladdresses = 0;
        foreach (TranLoop tempLoop in mTranLoops)
          totaladdresses += tempLoop.AddressCount;

        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendDevices, false);
        mCtrl.StartNextStage(totaladdresses);

        foreach (FireLoop l in mTranPanel.Panel.EnumerateFireLoops(true))
          foreach (FireDevice s in l.EnumerateFireDevices(true))
          {
            mCtrl.EnsureShouldContinue();

            byte[] deviceData      = new byte[mTranPanel.DevicePacketSize];

            deviceData[0]          = (byte)s.Address;
            // Sent as stored; Retrieve adds 1 to this byte when it reads it back.
            deviceData[1]          = (byte)(s.ZoneNumber);
            deviceData[2]          = (byte)l.Number;
            // RF panels get the stored type ID; other panels get it converted to the panel's own
            // numbering.
            if (mTranPanel.Panel.TypeID != RF_Panel.TYPEID && mPanelType != null)
              deviceData[3] = (byte)mPanelType.ConvertDevTypeIdForSendToPanel(s.TypeID);
            else
              deviceData[3]        = (byte)s.TypeID;
            // Volume goes in the low nibble and tone in the high nibble: volume 5, tone 3 gives
            // 0x35.
            if (s.Sounder != null)
            {
              deviceData[4]        = (byte)(s.Sounder.Volume & 0x0F);
              deviceData[4]       |= (byte)((s.Sounder.Tone & 0x0F) << 4);
            }
            // The name fills bytes 5 onward, before the zone address at 37.
            mTranPanel.Encoding.GetBytes(s.Text).CopyTo(deviceData, 5);

            deviceData[37]      = (byte)s.ZoneAddress;
            // Bit 0 of byte 38 tells the receiver that bytes 39-41 carry an RF serial.
            deviceData[38]     |= 0x01;
            deviceData[39]      = Convert.ToByte(s.RFSerial & 0xFF);
            deviceData[40]      = Convert.ToByte((s.RFSerial & 0xFF00) >> 8);
            deviceData[41]      = Convert.ToByte((s.RFSerial & 0xFF0000) >> 16);
            deviceData[42]      = unchecked((byte)(s.SourceAddress));

            if (s.Inputs != null && s.Inputs.Count > 0) //only first is supported by now!
            {
              FireInput inp     = s.Inputs.First();
              FireInputCascade cascade = inp.Cascade;
              // Cascade data is written only for a first input with a Cascade trigger: delay at
              // 43, then up to seven addresses at 44-50.
              if (cascade != null && inp.Allocated != null && inp.Trigger == (int)FireInput.TRIGGERTYPE.Cascade)
              {
                deviceData[43]  = unchecked((byte)(cascade.DelaySecs & 0xFF));
                for (int i = 0; i < 7 && i < inp.Allocated.Count; i++)
                  deviceData[44 + i] = unchecked((byte)(inp.Allocated[i].Address));
              }
            }

            xSendAndChecksum(deviceData);
            mCtrl.StartNextStep();
          }
      }


      /// <summary>
      /// Sends one packet per input of each device whose type uploads cause and effect, ordered by
      /// input number, which matches TranLoop.InputCount.
      /// </summary>
      private void xSendInputs()
      {
        int totalinputs = 0;
        foreach (TranLoop tempLoop in mTranLoops)
          totalinputs += tempLoop.InputCount;

        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendInputs, false);
        mCtrl.StartNextStage(totalinputs);

        foreach (FireLoop l in mTranPanel.Panel.EnumerateFireLoops(true))
          foreach (FireDevice s in l.EnumerateFireDevices(true))
          {
            Device d = xGetDevice(s.TypeID);
            if (d.UploadCauseAndEffect)
            {
              foreach (FireInput i in s.Inputs.OrderBy(r => r.Number))
              {
                mCtrl.EnsureShouldContinue();

                byte[] inputData       = new byte[mTranPanel.InputPacketSize];
                inputData[0]           = (byte)l.Number;
                inputData[1]           = (byte)s.Address;
                inputData[2]           = (byte)i.Number;
                inputData[3]           = (byte)i.Trigger;
                // The trigger fills the low bits of byte 3, with DayNight at 0x10 and NonLatching
                // at 0x20.
                if (i.DayNight)    inputData[3] |= 0x10;
                if (i.NonLatching) inputData[3] |= 0x20;
                xSendAndChecksum(inputData);
                mCtrl.StartNextStep();
              }
            }
          }
      }


      /// <summary>
      /// Sends an isolate list for each non-Cascade input with allocations, matching
      /// TranLoop.IsolateCount.
      /// </summary>
      private void xSendIsolateLists()
      {
        int totalIsolates = 0;
        foreach (TranLoop tempLoop in mTranLoops)
          totalIsolates += tempLoop.IsolateCount;

        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendIsolateLists, false);
        mCtrl.StartNextStage(totalIsolates);

        foreach (FireLoop l in mTranPanel.Panel.EnumerateFireLoops(true))
          foreach (FireDevice s in l.EnumerateFireDevices(true))
          {
            Device d = xGetDevice(s.TypeID);
            if (d.UploadCauseAndEffect)
            {
              foreach (FireInput i in s.Inputs.OrderBy(r => r.Number))
              {
                mCtrl.EnsureShouldContinue();

                if (i.Trigger != (int)FireInput.TRIGGERTYPE.Cascade && i.Allocated.Count > 0) //don't send the cascade on the isolate list!
                {
                  byte[] isolateData = new byte[mTranPanel.IsolatePacketSize];

                  isolateData[0] = (byte)l.Number;
                  isolateData[1] = (byte)s.Address;
                  isolateData[2] = (byte)i.Number;

                  // Up to eight allocation bytes fit in bytes 3-10; any further entries are
                  // dropped.
                  int byteNum = 3;
                  foreach (AllocatedEntry ae in i.Allocated)
                  {
                    if (byteNum >= isolateData.Length)
                      break;
                    // Each entry is sent as the sum of its four fields wrapped to a byte, so an
                    // entry with only Zone 5 set sends 5.
                    isolateData[byteNum++] = unchecked((byte)(ae.Address + ae.Loop + ae.Panel + ae.Zone));
                  }
                  xSendAndChecksum(isolateData);
                  mCtrl.StartNextStep();
                }
              }
            }
          }
      }


      /// <summary>
      /// Builds one 60-byte packet per output, up to three stages each, in the layout Retrieve's
      /// xGetOutputs parses.
      /// </summary>
      private void xSendOutputs(bool stageHasPulseDurations)
      {
        int totaloutputs = 0;
        foreach (TranLoop tempLoop in mTranLoops)
          totaloutputs += tempLoop.OutputCount;

        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendOutputs, false);
        mCtrl.StartNextStage(totaloutputs);

        foreach (FireLoop l in mTranPanel.Panel.EnumerateFireLoops(true))
          foreach (FireDevice s in l.EnumerateFireDevices(true))
          {
            Device d = xGetDevice(s.TypeID);
            if (d.UploadCauseAndEffect)
            {
              foreach (FireOutput output in s.Outputs.OrderBy(r => r.Number))
              {
                mCtrl.EnsureShouldContinue();

                byte[] outputData     = new byte[mTranPanel.OutputPacketSize];

                outputData[0]         = (byte)l.Number;
                outputData[1]         = (byte)s.Address;
                outputData[2]         = (byte)output.Number;
                int stages = Math.Min(3, output.StageCount);
                outputData[3]        |= (byte)((stages - 1) << 6); //leftmost two bits hold the number of (1, 2, or 3) held stages, available to hold total of 4

                // Stage s writes flags at 3+3s, trigger/delay at 4+3s, the third byte at 5+3s, and
                // allocations at 12+16s.
                for (int stage = 0; stage < stages; stage++)
                {
                  FireOutputStage ost = output.Stages[stage];

                  //0x01 - continuous flag
                  if (ost.Continuous)
                    outputData[stage * 3 + 3] |= 0x01;
                  //0x02 - one shot, no isolate release
                  if (!ost.Continuous)
                    outputData[stage * 3 + 3] |= 0x02;
                  //0x04 - "double knock", "strobe sync"
                  if (ost.DoubleKnock || ost.Trigger == (int)FireOutputStage.TRIGGER.AnyZoneGroup2Devices)
                    outputData[stage * 3 + 3] |= 0x04;
                  // Bit 0x08 marks a non-zero delay; the delay value itself goes in the high
                  // nibble of the next byte.
                  if (ost.Delay > 0)
                    outputData[stage * 3 + 3] |= 0x08;
                  if (ost.DependencyTypeC)
                    outputData[stage * 3 + 3] |= 0x10;
                  if (ost.MCPOverride)
                    outputData[stage * 3 + 3] |= 0x20; //new in 3.3.45

                  outputData[stage * 3 + 4] = unchecked((byte)(ost.Trigger & 0x0F));
                  // Trigger 3 with delay 5 gives 0x53; only four bits of each fit.
                  outputData[stage * 3 + 4] |= (byte)((ost.Delay << 4) & 0xF0);

                  // With pulse durations, off time fills the low nibble and on time the high
                  // nibble. Otherwise the output-level T1T2 and evac flags are written into every
                  // stage's third byte, and Retrieve reads them from stage 1.
                  if (stageHasPulseDurations)
                  {
                    outputData[stage * 3 + 5] = (byte)(ost.PulsingOffDuration & 0x0F);
                    outputData[stage * 3 + 5] |= (byte)((ost.PulsingOnDuration << 4) & 0xF0);
                  }
                  else //T1T2 Dependent / Exclude from Evac (bits 0 and 1 here)
                  {
                    if (output.T1T2Dependent)
                      outputData[stage * 3 + 5] |= 0x01;
                    if (output.ExcludeFromEvac)
                      outputData[stage * 3 + 5] |= 0x02;
                  }

                  // At most 16 allocations per stage fit; each is packed into one byte by CalcSum.
                  int aLen = Math.Min(ost.Allocated.Count, 16);
                  for (int a = 0; a < aLen; a++)
                    outputData[stage * 16 + a + 12] = unchecked((byte)ost.Allocated[a].CalcSum());
                }

                xSendAndChecksum(outputData);
                mCtrl.StartNextStep();
              }
            }
          }
      }


      /// <summary>
      /// Offers context 0x01 only when outputs exist; outputs flagged IsUL are skipped here and
      /// sent by the UL stages.
      /// </summary>
      private void xSendPanelOutputs()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendPanelOutputs, false);
        mCtrl.StartNextStage(mTranPanel.OutputCount);

        if (mTranPanel.Panel.Outputs.Count > 0)
        {
          xOfferContext(0x01, true);
          foreach (FirePanelOutput o in mTranPanel.Panel.Outputs.OrderBy(r => r.Type))
          {
            mCtrl.EnsureShouldContinue();

            if (!o.IsUL)
            {
              byte[] outputData = new byte[60];

              outputData[0] = unchecked((byte)o.Type);
              // Flag bits match the loop output stage: 0x01 continuous, 0x02 not continuous, 0x04
              // double knock, 0x08 delayed, 0x10 type C, 0x20 MCP override.
              outputData[1] = (byte)((o.Continuous ? 0x01 : 0) | (!o.Continuous ? 0x02 : 0) | (o.DoubleKnock ? 0x04 : 0) | (o.Delay > 0 ? 0x08 : 0) | (o.DependencyTypeC ? 0x10 : 0) | (o.MCPOverride ? 0x20 : 0));
              outputData[2] =  unchecked((byte)(((byte)o.Trigger & 0x0F) | (byte)((o.Delay << 4) & 0xF0)));
              // For AnyZoneGroup2Devices each pair carries a zone in its first byte; otherwise it
              // carries an address and its loop. At most eight pairs are sent.
              for (int a = 0, hi = Math.Min(8, o.Allocated.Count); a < hi; a++)
                if (o.Trigger == (int)FirePanelOutput.TRIGGERTYPE.AnyZoneGroup2Devices)
                  outputData[a * 2 + 3] = unchecked((byte)o.Allocated[a].Zone);
                else
                {
                  outputData[a * 2 + 3] = unchecked((byte)o.Allocated[a].Address);
                  outputData[a * 2 + 4] = unchecked((byte)o.Allocated[a].Loop);
                }

              // The message length byte comes from the array size, 60 here, and Convert.ToByte
              // throws for more than 255.
              xOfferAndSendMsg(0x01, outputData, true);
              mCtrl.StartNextStep();
            }
          }
          xSendPanelEnd();
        }
      }


      /// <summary>
      /// Offers context 0x02 and sends each panel input as an 18-byte message ordered by type.
      /// </summary>
      private void xSendPanelInputs()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendPanelInputs, false);
        mCtrl.StartNextStage(mTranPanel.InputCount);

        if (mTranPanel.Panel.Inputs.Count > 0)
        {
          xOfferContext(0x02, true);
          foreach (FirePanelInput i in mTranPanel.Panel.Inputs.OrderBy(r => r.Type))
          {
            mCtrl.EnsureShouldContinue();

            byte[] inputData  = new byte[18];

            inputData[0]      = unchecked((byte)i.Type);
            inputData[1]      = unchecked((byte)i.Trigger);
            // An IsolateAddresses trigger sends address/loop pairs; other triggers send a zone in
            // each pair's first byte.
            for (int a = 0, hi = Math.Min(8, i.Allocated.Count); a < hi; a++)
              if (i.Trigger == (int)FireInput.TRIGGERTYPE.IsolateAddresses)
              {
                inputData[a * 2 + 2] = unchecked((byte)i.Allocated[a].Address);
                inputData[a * 2 + 3] = unchecked((byte)i.Allocated[a].Loop);
              }
              else
                inputData[a * 2 + 2] = unchecked((byte)i.Allocated[a].Zone);

            xOfferAndSendMsg(0x01, inputData, true);
            mCtrl.StartNextStep();
          }
          xSendPanelEnd();
        }
      }

      /// <summary>
      /// Zone groups go out in context 0x05, one message per group ordered by number.
      /// </summary>
      private void xSendZoneGroups()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendZoneGroups, false);
        mCtrl.StartNextStage(mTranPanel.Panel.ZoneGroups.Groups.Count);

        if (mTranPanel.Panel.ZoneGroups.Groups.Count > 0 && xOfferContext(0x05, true))
        {
          foreach (FireZoneGroup g in mTranPanel.Panel.ZoneGroups.Groups.OrderBy(r => r.Number))
          {
            mCtrl.EnsureShouldContinue();

            // At most 32 entries per group, so a message is at most 1 + 64 = 65 bytes.
            int len = Math.Min(32, g.Allocated.Count);
            byte[] zoneGroupData = new byte[1 + (len * 2)];

            zoneGroupData[0] = unchecked((byte)g.Number);
            for (int a = 0; a < len; a++)
            {
              AllocatedEntry ae = g.Allocated[a];
              zoneGroupData[a * 2 + 1] = unchecked((byte)ae.Panel);
              zoneGroupData[a * 2 + 2] = unchecked((byte)ae.Zone);
            }
            xOfferAndSendMsg(0x01, zoneGroupData, true);
            mCtrl.StartNextStep();
          }
          xSendPanelEnd();
        }
      }


      /// <summary>
      /// Sends a base address record for every panel in the site; Retrieve keeps only the one
      /// matching its own panel address.
      /// </summary>
      private void xSendZoneBaseAddresses()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendZoneBaseAddr, false);
        mCtrl.StartNextStage(mSiteSettings.Panels.Count);

        if (xOfferContext(0x06, true))
        {
          foreach (FirePanel p in mSiteSettings.EnumerateFirePanels(true))
          {
            mCtrl.EnsureShouldContinue();

            byte[] zoneBaseAddr = new byte[3];
            zoneBaseAddr[0] = unchecked((byte)p.Address);
            // Little-endian: 528 becomes 0x10, 0x02.
            zoneBaseAddr[1] = unchecked((byte)((p.ZoneBaseAddress >> 0) & 0xFF));
            zoneBaseAddr[2] = unchecked((byte)((p.ZoneBaseAddress >> 8) & 0xFF));
            xOfferAndSendMsg(0x01, zoneBaseAddr, true);
            mCtrl.StartNextStep();
          }
          xSendPanelEnd();
        }
      }


      /// <summary>
      /// Sends stored raw data, opening a context whenever ContextID changes and closing the
      /// previous one. Contexts 7, 7, 8 give one offer with two messages, then an end and a second
      /// offer.
      /// </summary>
      private void xSendPanelData()
      {
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendPanelData, false);
        mCtrl.StartNextStage(mTranPanel.Panel.Data.Count);

        byte lastcontext = 0;
        foreach (FirePanelData pd in mTranPanel.Panel.Data)
        {
          mCtrl.EnsureShouldContinue();

          if (lastcontext != pd.ContextID)
          {
            if (lastcontext != 0)
            {
              xSendPanelEnd();
              lastcontext = 0;
            }
            if (!xOfferContext((byte)pd.ContextID, true))
            {
              mCtrl.StartNextStep();
              continue;
            }
          }

          // The stored packet id goes out as the message type, so Retrieve can file it under the
          // same id.
          xOfferAndSendMsg((byte)pd.PacketID, pd.Data.ToArray(), true);
          mCtrl.StartNextStep();
          lastcontext = (byte)pd.ContextID;
        }
        if (lastcontext != 0)
          xSendPanelEnd();
      }


      /// <summary>
      /// Counts outputs of type 0xFFFF01 for the progress stage, then sends one 12-byte message per
      /// such output in context 0xAA.
      /// </summary>
      private void xSendPanelULRelays()
      {
        int numrelays = 0;
        foreach (FirePanelOutput o in mTranPanel.Panel.Outputs)
          if (o.Type == 0xFFFF01)
            numrelays++;
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendPanelULRelays, false);
        mCtrl.StartNextStage(numrelays);

        if (numrelays > 0)
        {
          xOfferContext(0xAA, true);
          foreach (FirePanelOutput o in mTranPanel.Panel.Outputs)
          {
            mCtrl.EnsureShouldContinue();

            if (o.Type == 0xFFFF01)
            {
              byte[] relayData = new byte[12];
              // Each flag sets bit ULNumber-1 in its byte, so ULNumber 3 adds 4. Convert.ToByte
              // throws for ULNumber above 8.
              if (o.ULSilence)
                relayData[0]  += Convert.ToByte(Math.Pow(2, o.ULNumber - 1));
              if (o.ULFire)
                relayData[1]  += Convert.ToByte(Math.Pow(2, o.ULNumber - 1));
              if (o.ULSupervisory)
                relayData[5]  += Convert.ToByte(Math.Pow(2, o.ULNumber - 1));
              if (o.ULTrouble)
                relayData[10] += Convert.ToByte(Math.Pow(2, o.ULNumber - 1));
              xOfferAndSendMsg(0x01, relayData, true);
              mCtrl.StartNextStep();
            }
          }
          xSendPanelEnd();
        }
      }


      /// <summary>
      /// NACs are outputs of type 0xFFFF00; each goes out as a 14-byte message with type 0x02 in
      /// its own 0xAA context.
      /// </summary>
      private void xSendPanelULNacs()
      {
        int numnacs = 0;
        foreach (FirePanelOutput o in mTranPanel.Panel.Outputs)
          if (o.Type == 0xFFFF00)
            numnacs++;
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendPanelULNACs, false);
        mCtrl.StartNextStage(numnacs);

        if (numnacs > 0)
        {
          xOfferContext(0xAA, true);
          foreach (FirePanelOutput o in mTranPanel.Panel.Outputs)
          {
            mCtrl.EnsureShouldContinue();

            if (o.Type == 0xFFFF00)
            {
              byte[] relayData = new byte[14];
              if (o.ULSilence)
                relayData[0] += Convert.ToByte(Math.Pow(2, o.ULNumber - 1));
              if (o.ULFire)
                relayData[1]  += Convert.ToByte(Math.Pow(2, o.ULNumber - 1));
              if (o.ULAux)
                relayData[3] += Convert.ToByte(Math.Pow(2, o.ULNumber - 1));
              if (o.ULSupervisory)
                relayData[5] += Convert.ToByte(Math.Pow(2, o.ULNumber - 1));
              xOfferAndSendMsg(0x02, relayData, true);
              mCtrl.StartNextStep();
            }
          }
          xSendPanelEnd();
        }
      }


      /// <summary>
      /// Sends one 4-byte message holding each NAC's cadence at index ULNumber-1; NACs with a
      /// higher number are left out.
      /// </summary>
      private void xSendPanelULCadences()
      {
        int numcadences = 0;
        foreach (FirePanelOutput o in mTranPanel.Panel.Outputs)
          if (o.Type == 0xFFFF00)
            numcadences++;
        mCtrl.RecordTry(Lorletor.SI.FireTrans.Properties.Resources.SendPanelULCadences, false);
        mCtrl.StartNextStage(1);

        if (numcadences > 0)
        {
          xOfferContext(0xAA, true);
          byte[] cadenceData = new byte[4];
          foreach (FirePanelOutput o in mTranPanel.Panel.Outputs)
            if (o.Type == 0xFFFF00 && o.ULNumber <= cadenceData.Length)
              cadenceData[o.ULNumber - 1] = unchecked((byte)o.ULCadence);
          xOfferAndSendMsg(0x03, cadenceData, true);
          xSendPanelEnd();
        }
      }


      /// <summary>
      /// Offered without requiring acceptance, so a panel that refuses context 0x04 simply gets no
      /// checksum.
      /// </summary>
      private void xSendFullCDRChecksum()
      {
        if (xOfferContext(0x04, false)) //this entire method - only happens in a 3.3.51, so don't need to worry about <3.3.51s
        {
          // Covers every packet acknowledged since xSendPacketSizes; the checksum message itself
          // is appended afterwards, after the value has been taken.
          xOfferAndSendMsg(0x01, BitConverter.GetBytes(xGenerateCRC32()), false);
          xSendPanelEnd();
        }
      }


      //For 3.3.51 Panel Contextual Download
      private bool xOfferContext(byte context, bool req)
      {
        // The 0xFF stands in the count position, which Retrieve reads and ignores.
        xSendBytes(new byte[] { context, 0xFF });
        if (req)
        {
          xGetOK();
          return true;
        }

        // Without req, any exception from xGetOK is reported as false; with req it propagates.
        try
        {
          xGetOK();
          return true;
        }
        catch
        {
          return false;
        }
      }


      /// <summary>
      /// Sends the type and length header, waits for OK, and only then the body with its checksum.
      /// When req is false and no OK arrives, the body is not sent.
      /// </summary>
      private void xOfferAndSendMsg(byte msgType, byte[] msg, bool req)
      {
        xSendBytes(new byte[] { msgType, Convert.ToByte(msg.Length) });
        if (req)
          xGetOK();
        else
        {
          try
          {
            xGetOK();
          }
          catch
          {
            return;
          }
        }
        xSendAndChecksum(msg);
      }


      private void xSendPanelEnd()
      {
        // The first 0xFF ends the packet or context list, and the second fills the byte the
        // receiver reads and ignores after it.
        xSendBytes(new byte[] { 0xFF, 0xFF }); //terminate it
        mCtrl.Sleep(50);
      }
    }
  }
}
