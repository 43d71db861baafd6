namespace Lorletor.Utils
{
    /// <summary>
    /// Walks the buffer of a MotorolaSFile as rows to send to a panel, skipping blocks that are
    /// all 0xFF (blank flash). Each row is: byte count (4 address bytes + data + 1 checksum byte),
    /// 32-bit address (most significant byte first), data, and the ones' complement of the low 8
    /// bits of the sum of all bytes before it. A last row without data (count 5) ends the file;
    /// senders put the jump address in its address bytes.
    /// </summary>
    public class MotorolaRowIterator32
    {
        private readonly MotorolaSFile mFile;
        private int mPosition;
        private bool mDone;

        public MotorolaRowIterator32(MotorolaSFile file)
        {
            mFile = file;
            Reset();
        }

        public void Reset()
        {
            mPosition = 0;
            mDone = false;
        }

        /// <summary>
        /// Gives the next row of at most maxData data bytes, made of whole align-sized blocks
        /// starting on an align boundary; false once the end row has been given.
        /// </summary>
        public bool GetNextRow(ref byte[] row, int maxData, int align)
        {
            if (mDone)
                return false;
            if (align < 1)
                align = 1;
            maxData = System.Math.Max(align, maxData - maxData % align);

            byte[] buf = mFile.Buffer;
            int start = mPosition - mPosition % align;
            while (start < buf.Length && xIsBlank(buf, start, align))
                start += align;

            if (start >= buf.Length)
            {
                mDone = true;
                row = xBuildRow(0, buf, 0, 0);
                return true;
            }

            int end = start;
            while (end < buf.Length && end - start < maxData && !xIsBlank(buf, end, align))
                end += align;

            mPosition = end;
            row = xBuildRow((uint)(mFile.BaseAddress + start), buf, start, end - start);
            return true;
        }

        private static bool xIsBlank(byte[] buf, int start, int len)
        {
            for (int i = start; i < start + len && i < buf.Length; ++i)
            {
                if (buf[i] != 0xFF)
                    return false;
            }
            return true;
        }

        private static byte[] xBuildRow(uint address, byte[] buf, int start, int count)
        {
            var row = new byte[count + 6];
            row[0] = (byte)(count + 5);
            row[1] = (byte)(address >> 24);
            row[2] = (byte)(address >> 16);
            row[3] = (byte)(address >> 8);
            row[4] = (byte)address;
            // A block running past the end of the buffer is padded with blank bytes.
            for (int i = 0; i < count; ++i)
                row[5 + i] = start + i < buf.Length ? buf[start + i] : (byte)0xFF;
            row[row.Length - 1] = Checksums.Mod8_1sComp(new System.ArraySegment<byte>(row, 0, row.Length - 1));
            return row;
        }
    }
}
