/*
 * Loads Motorola S-record text into a flat byte image that starts at a base address, and writes
 * that image back out as S1, S2 or S3 records. Reading first clears the image to 0xFF. ParseSLine
 * then hex-decodes each line that starts with 'S' and hands data records to the Parse*BitData
 * methods, which verify the record checksum and store the bytes through WriteBuffer. WriteBuffer
 * keeps a running byte sum in m_checksum. Termination records set the execution start address. The
 * writers emit each run of non-0xFF bytes as records of up to 16 data bytes, then one termination
 * record that carries the execution start.
 */
using System;
using System.IO;

namespace Lorletor.Utils {
  public class MotorolaSFile {
    /// <summary>
    /// Address that buffer index 0 stands for; record addresses are reduced by it before indexing.
    /// </summary>
    uint 	m_baseAddr;
    /// <summary>
    /// Memory image in which 0xFF marks an unwritten byte; the writers skip such bytes, so real
    /// 0xFF data is never emitted.
    /// </summary>
    byte[]	m_aBuffer;
    /// <summary>
    /// Sum of every buffer byte as a uint, wrapping on overflow; ClearBuffer and WriteBuffer keep
    /// it in step.
    /// </summary>
    uint	m_checksum;

    /// <summary>
    /// Entry address from the last S7, S8 or S9 record read, written back in the termination
    /// record.
    /// </summary>
    uint	m_executionStart;

    /// <summary>
    /// Leaves the buffer null, so BufferSize must be set before any method that touches the buffer.
    /// </summary>
    public MotorolaSFile() {
    }

    public MotorolaSFile(string filename) {
      // Default image is 1 MiB at 0xF00000, covering addresses 0xF00000 to 0xFFFFFF.
      this.m_baseAddr = 0xF00000;
      this.m_aBuffer = new byte[0x100000];
      this.ClearBuffer();
      this.ReadFile(filename);
    }

    public MotorolaSFile(uint v_baseAddr, uint v_bufferSize) {
      this.m_baseAddr = v_baseAddr;
      this.m_aBuffer = new byte[v_bufferSize];
      this.ClearBuffer();
    }

    public void ClearBuffer() {
      m_executionStart = 0;
      for (int i = 0; i < m_aBuffer.Length; i++)
        m_aBuffer[i] = 0xFF;
      // Matches an all-0xFF image; for 0x100000 bytes this is 0x0FF00000.
      m_checksum = (uint)(m_aBuffer.Length * 0xFF);
    }

    public void ReadFile(string v_fileName) {
      using (FileStream fs = File.OpenRead(v_fileName)) {
        this.ReadStream(fs);
      }
    }

    /// <summary>
    /// The first hex pair after the type is the byte count and sizes aRecord; the later pairs fill
    /// it with address, data and checksum. For "S113..." the count is 0x13 = 19 bytes: 2 address,
    /// 16 data, 1 checksum.
    /// </summary>
    void ParseSLine(string v_line) {
      int position;
      char[] aValue = new char[3];
      aValue[2] = '\0';
      byte[] aRecord = new byte[512];
      int recCounter;
      recCounter = -1;

      position = 2;
      while (position < v_line.Length) {
        aValue[0] = v_line[position];
        aValue[1] = v_line[position + 1];
        // Two characters form one byte, so position advances by 2 each pass.
        byte curVal = (byte)int.Parse(new string(aValue), System.Globalization.NumberStyles.HexNumber);

        if (recCounter < 0) // first byte is the record count
        {
          aRecord = new byte[curVal];
          recCounter = 0;
        }
        else
          aRecord[recCounter++] = curVal;

        position += 2;
      }
      // Character 1 is the record type; types such as S0 or S5 are decoded but then ignored.
      switch (v_line[1]) {
        case '1':
          Parse16BitData(aRecord);
          break;
        case '2':
          Parse24BitData(aRecord);
          break;
        case '3':
          Parse32BitData(aRecord);
          break;

        // S9 carries a 16-bit start address, S8 a 24-bit one and S7 a 32-bit one, each big-endian.
        case '9':
          m_executionStart = (uint)((aRecord[0] << 8) + aRecord[1]);
          break;
        case '8':
          m_executionStart = (uint)((aRecord[0] << 16) + (aRecord[1] << 8) + aRecord[2]);
          break;
        case '7':
          m_executionStart = (uint)((aRecord[0] << 24) + (aRecord[1] << 16) + (aRecord[2] << 8) + aRecord[3]);
          break;
        default:
          break;
      }
    }

    public void ReadStream(Stream v_stream) {
      StreamReader sr = new StreamReader(v_stream);
      // Clearing first means the image reflects only this stream, and the execution start is reset
      // to 0 unless a termination record sets it.
      this.ClearBuffer();
      string line;
      while ((line = sr.ReadLine()) != null)
        if (line.Length > 0 && line[0] == 'S')
          this.ParseSLine(line);

    }

    public void WriteFile(string v_fileName) {
      // File.OpenWrite does not truncate, so deleting first stops tail bytes of a longer old file
      // from surviving.
      if (File.Exists(v_fileName)) { File.Delete(v_fileName); }
      FileStream fs = File.OpenWrite(v_fileName);
      try {
        // The extension picks the format: .S24/.s24 gives S2, .S19/.s19 gives S1, and anything
        // else gives S3.
        if (v_fileName.EndsWith(".S24") || v_fileName.EndsWith(".s24")) WriteStreamS2(fs);
        else if (v_fileName.EndsWith(".S19") || v_fileName.EndsWith(".s19")) WriteStreamS1(fs);
        else WriteStreamS3(fs);
      } finally {
        fs.Close();
      }
    }

    public void WriteStreamS3(Stream v_stream) {

      StreamWriter sw = new StreamWriter(v_stream);

      uint	nBytesThisRecord;
      uint	nCheckSum;
      string buffer;
      uint nAddress;

      uint position = 0;
      // Each pass either skips one 0xFF byte or consumes a run of up to 16 non-0xFF bytes into a
      // single record.
      while (position < m_aBuffer.Length) {

        if (m_aBuffer[position] != 0xFF) {

          sw.Write("S3");
          nBytesThisRecord = 0;
          nCheckSum = 0;
          buffer = "";
          nAddress = position + m_baseAddr;

          while ((position < m_aBuffer.Length) && (m_aBuffer[position] != 0xFF) && (nBytesThisRecord < 16)) {
            nBytesThisRecord++;
            nCheckSum += m_aBuffer[position];
            buffer += m_aBuffer[position].ToString("X2");
            position++;
          }
          // The count covers the 4 address bytes, the data and the 1 checksum byte; 16 data bytes
          // give 0x15.
          nBytesThisRecord += 5;
          sw.Write(nBytesThisRecord.ToString("X2"));
          sw.Write(nAddress.ToString("X8"));
          sw.Write(buffer);
          nCheckSum += (byte)(nBytesThisRecord);
          nCheckSum += (byte)(nAddress);
          nCheckSum += (byte)(nAddress >> 8);
          nCheckSum += (byte)(nAddress >> 16);
          nCheckSum += (byte)(nAddress >> 24);
          nCheckSum = (byte)~nCheckSum;
          sw.WriteLine(nCheckSum.ToString("X2"));
        }
        else
          position++;
      }

      //s7
      nBytesThisRecord = 5;
      // The termination record has no data, so its count is 4 address bytes plus the checksum,
      // which is 5.
      sw.Write("S7");
      sw.Write(nBytesThisRecord.ToString("X2"));
      sw.Write(m_executionStart.ToString("X8"));
      nCheckSum = nBytesThisRecord;
      nCheckSum += (byte)(m_executionStart);
      nCheckSum += (byte)(m_executionStart >> 8);
      nCheckSum += (byte)(m_executionStart >> 16);
      nCheckSum += (byte)(m_executionStart >> 24);
      nCheckSum = (byte)~nCheckSum;
      sw.WriteLine(nCheckSum.ToString("X2"));
      // The writer is never disposed, so Flush pushes its pending text into v_stream before the
      // caller closes it.
      sw.Flush();
    }

    public void WriteStreamS2(Stream v_stream) {
      StreamWriter sw = new StreamWriter(v_stream);

      uint	nBytesThisRecord;
      uint	nCheckSum;
      string buffer;
      uint nAddress;

      uint position = 0;
      while (position < m_aBuffer.Length) {

        if (m_aBuffer[position] != 0xFF) {

          sw.Write("S2");
          nBytesThisRecord = 0;
          nCheckSum = 0;
          buffer = "";
          nAddress = position + m_baseAddr;
          // Only the start of each run is checked; the image must lie below 0x1000000 for S2
          // output.
          if (nAddress > 0xFFFFFF) throw new Exception("Address does not fit in a 24-bit S2 record.");

          while ((position < m_aBuffer.Length) && (m_aBuffer[position] != 0xFF) && (nBytesThisRecord < 16)) {
            nBytesThisRecord++;
            nCheckSum += m_aBuffer[position];
            buffer += m_aBuffer[position].ToString("X2");
            position++;
          }
          // The count covers 3 address bytes plus 1 checksum byte on top of the data.
          nBytesThisRecord += 4;
          sw.Write(nBytesThisRecord.ToString("X2"));
          sw.Write(nAddress.ToString("X6"));
          sw.Write(buffer);
          nCheckSum += (byte)(nBytesThisRecord);
          nCheckSum += (byte)(nAddress);
          nCheckSum += (byte)(nAddress >> 8);
          nCheckSum += (byte)(nAddress >> 16);
          nCheckSum = (byte)~nCheckSum;
          sw.WriteLine(nCheckSum.ToString("X2"));
        }
        else
          position++;
      }

      //s8
      nBytesThisRecord = 4;
      sw.Write("S8");
      sw.Write(nBytesThisRecord.ToString("X2"));
      sw.Write(m_executionStart.ToString("X6"));
      nCheckSum = nBytesThisRecord;
      nCheckSum += (byte)(m_executionStart);
      nCheckSum += (byte)(m_executionStart >> 8);
      nCheckSum += (byte)(m_executionStart >> 16);
      nCheckSum = (byte)~nCheckSum;
      sw.WriteLine(nCheckSum.ToString("X2"));
      sw.Flush();
    }

    public void WriteStreamS1(Stream v_stream) {
      StreamWriter sw = new StreamWriter(v_stream);

      uint	nBytesThisRecord;
      uint	nCheckSum;
      string buffer;
      uint nAddress;

      uint position = 0;
      while (position < m_aBuffer.Length) {

        if (m_aBuffer[position] != 0xFF) {

          sw.Write("S1");
          nBytesThisRecord = 0;
          nCheckSum = 0;
          buffer = "";
          nAddress = position + m_baseAddr;
          // The S1 form needs every run start at or below 0xFFFF, because its address field is 16
          // bits.
          if (nAddress > 0xFFFF) throw new Exception("Address does not fit in a 16-bit S1 record.");

          while ((position < m_aBuffer.Length) && (m_aBuffer[position] != 0xFF) && (nBytesThisRecord < 16)) {
            nBytesThisRecord++;
            nCheckSum += m_aBuffer[position];
            buffer += m_aBuffer[position].ToString("X2");
            position++;
          }
          // The count covers 2 address bytes plus 1 checksum byte on top of the data.
          nBytesThisRecord += 3;
          sw.Write(nBytesThisRecord.ToString("X2"));
          sw.Write(nAddress.ToString("X4"));
          sw.Write(buffer);
          nCheckSum += (byte)(nBytesThisRecord);
          nCheckSum += (byte)(nAddress);
          nCheckSum += (byte)(nAddress >> 8);
          nCheckSum = (byte)~nCheckSum;
          sw.WriteLine(nCheckSum.ToString("X2"));
        }
        else
          position++;
      }

      //s9
      nBytesThisRecord = 3;
      sw.Write("S9");
      sw.Write(nBytesThisRecord.ToString("X2"));
      sw.Write(m_executionStart.ToString("X4"));
      nCheckSum = nBytesThisRecord;
      nCheckSum += (byte)(m_executionStart);
      nCheckSum += (byte)(m_executionStart >> 8);
      nCheckSum = (byte)~nCheckSum;
      sw.WriteLine(nCheckSum.ToString("X2"));
      sw.Flush();
    }

    /// <summary>
    /// Converts the address to a buffer offset and checks bounds, then subtracts the old bytes and
    /// adds the new ones, so m_checksum stays equal to the buffer sum. Overwriting one 0xFF with
    /// 0x12 changes it by 0x12 - 0xFF.
    /// </summary>
    public void WriteBuffer(uint v_address, byte[] v_aData) {
      if (v_address < m_baseAddr) throw new Exception("Invalid address.");
      v_address -= m_baseAddr;
      // Adding a uint to an int produces a long, so a large address cannot wrap past the bounds
      // check.
      if (v_address + v_aData.Length > m_aBuffer.Length) throw new Exception("Attempt to write outside buffer.");
      for (uint n = v_address; n < (uint)((long)v_address + (long)v_aData.Length); n++)
        m_checksum -= m_aBuffer[n];

      foreach (byte b in v_aData)
        m_checksum += b;
      Array.Copy(v_aData, 0, m_aBuffer, v_address, v_aData.Length);
    }

    public uint BaseAddress {
      get { return m_baseAddr; }
      set { m_baseAddr = value; }
    }
    public uint BufferSize {
      get { return (uint)m_aBuffer.Length; }
      // Reallocating discards the image and resets the execution start.
      set { m_aBuffer = new byte[value]; this.ClearBuffer(); }
    }
    public uint Checksum { get { return m_checksum; } }
    /// <summary>
    /// This is the live array, so writes through it bypass m_checksum.
    /// </summary>
    public byte[] Buffer { get { return m_aBuffer; } }

    private void Parse32BitData(byte[] v_record) {

      uint v_address;
      // Seeding with the length includes the count byte, since the count equals the number of
      // bytes that follow it.
      byte v_checkSum = (byte)(v_record.Length);
      // A record shorter than 5 bytes gives a negative size and throws.
      byte[] v_aData = new byte[v_record.Length - 5];

      // get checksum
      for (int n = 0; n < v_record.Length - 1; n++)
        v_checkSum += v_record[n];
      v_checkSum = (byte)~v_checkSum;
      if (v_checkSum != v_record[v_record.Length - 1])
        throw new Exception("Checksum Error");

      v_address = (uint)((v_record[0] << 24) + (v_record[1] << 16) + (v_record[2] << 8) + v_record[3]);

      Array.Copy(v_record, 4, v_aData, 0, v_aData.Length);

      this.WriteBuffer(v_address, v_aData);
    }

    private void Parse24BitData(byte[] v_record) {
      uint v_address;
      byte v_checkSum = (byte)(v_record.Length);
      // Three address bytes and the checksum leave the remaining bytes as data.
      byte[] v_aData = new byte[v_record.Length - 4];

      // get checksum
      for (int n = 0; n < v_record.Length - 1; n++)
        v_checkSum += v_record[n];
      v_checkSum = (byte)~v_checkSum;
      if (v_checkSum != v_record[v_record.Length - 1])
        throw new Exception("Checksum Error");

      v_address = (uint)((v_record[0] << 16) + (v_record[1] << 8) + v_record[2]);

      Array.Copy(v_record, 3, v_aData, 0, v_aData.Length);

      this.WriteBuffer(v_address, v_aData);
    }

    private void Parse16BitData(byte[] v_record) {
      uint v_address;
      byte v_checkSum = (byte)(v_record.Length);
      // Two address bytes and the checksum leave the remaining bytes as data.
      byte[] v_aData = new byte[v_record.Length - 3];

      // get checksum
      for (int n = 0; n < v_record.Length - 1; n++)
        v_checkSum += v_record[n];
      v_checkSum = (byte)~v_checkSum;
      if (v_checkSum != v_record[v_record.Length - 1])
        throw new Exception("Checksum Error");

      v_address = (uint)((v_record[0] << 8) + v_record[1]);

      Array.Copy(v_record, 2, v_aData, 0, v_aData.Length);

      this.WriteBuffer(v_address, v_aData);
    }

  }

}
