using System;
using System.Collections.Generic;

using Lorletor.Utils;

namespace Lorletor.SI.Hybrid
{
    /// <summary>
    /// Assembles a frame one byte at a time: a 0xAA preamble, a length byte, the command code, the
    /// payload, then a checksum.
    /// </summary>
    public class CommandBuilder
    {
        public bool IsComplete { get { return mIsComplete; } }
        public byte Code { get { if (!IsComplete) return 0; return this.mData[1]; } }
        
        private bool mIsComplete;
        private List<byte> mData;
        private bool mPreambleRecved = false;

        #region Methods

        public CommandBuilder()
        {
            this.Reset();
        }

        /// <summary>
        /// Adds a byte to be tested for completeness.
        /// </summary>
        public void AddByte(byte b)
        {
            if (this.IsComplete)
                return;
            if (!this.mPreambleRecved)
            {
                // Any byte other than 0xAA that arrives before the preamble is discarded.
                this.mPreambleRecved = (b == 0xAA);
                return;
            }
            // The length byte counts itself and the bytes up to the checksum. The byte that
            // arrives once Count equals it is the checksum. E.g. AA 03 10 20 cs: mData =
            // [03,10,20], the checksum covers AA 03 10 20, and Code = 0x10.
            if (this.mData.Count > 0 && this.mData[0] == this.mData.Count)
            {
                // A length of 1 leaves no code byte, so the frame is dropped.
                if (mData.Count < 2)
                {
                    Reset();
                    return;
                }
                List<byte> temp = new List<byte>(this.mData.Count + 1);
                temp.Add(0xAA);
                temp.AddRange(this.mData);
                // The checksum byte is never stored. On a mismatch the whole frame is dropped and
                // the builder waits for a new preamble.
                if (Command.sCalcChecksum(temp.ToArray()) != b)
                {
                    Reset(); // just throw it away and move on...
                    return;
                }
                this.mIsComplete = true;
                return;
            }
            // A length of 0 cannot describe a frame, so it is dropped at once.
            if (this.mData.Count == 0 && b == 0)
            {
                Reset();
                return;
            }
            this.mData.Add(b);
        }


        /// <summary>
        /// Resets this builder to accept a new command.
        /// </summary>
        public void Reset()
        {
            mIsComplete = false;
            mData = new List<byte>();
            this.mPreambleRecved = false;
        }

        /// <summary>
        /// You can get a command out of one that is complete.
        /// </summary>
        public Command ToCommand()
        {
            // Passes the length, code and payload, without the preamble or checksum. Returns null
            // when incomplete or when creation fails.
            if (!IsComplete)
                return null;
            try
            {
                return Reflection.CreateObjectFor<Command, byte>("CODE", this.Code, new object[] { this.mData.ToArray() });
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
