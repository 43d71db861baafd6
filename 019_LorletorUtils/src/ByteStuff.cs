/*
 * Frames byte packets for a serial link and parses incoming frames byte by byte.
 * ByteStuff.EncodePacket appends a rolling send counter and an inverted-sum checksum, escapes 0xFF
 * bytes as run-length triples and wraps the result in start and end markers. OnRxByte feeds a
 * state machine that rebuilds packets, checks their checksum, drops exact repeats and prepares an
 * acknowledgement. ByteStuffDaemon drives one ByteStuff over a SerialPort: it feeds each byte it
 * reads into it, answers and hands over completed packets, and sends the next queued packet only
 * after a packet or acknowledgement has arrived. ClearRx must be called after each packet or
 * acknowledgement is consumed.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace Lorletor.Utils
{
    public class ByteStuff
    {
        public ByteStuff()
        {
            m_sendCounter = 0;
            m_aTxPacket = new byte[0];
            m_txCs = 0;

            // The queue must exist before ClearRx runs, because ClearRx clears it.
            m_rxBytes = new Queue<byte>();
            ClearRx();
        }

        public void EncodePacket(byte[] v_aRaw)
        {
            // The counter is a byte, so it wraps from 255 to 0. It makes repeated identical
            // payloads differ, so the receiver's duplicate check does not drop them.
            m_sendCounter++;

            // The two extra slots after the payload hold the counter and the checksum.
            byte[] l_aWithCounter = new byte[v_aRaw.Length + 2];
            Array.Copy(v_aRaw, l_aWithCounter, v_aRaw.Length);

            Queue<byte> l_q = new Queue<byte>();
            // Example: payload 01 02 with counter 1 sums to 4, which inverts to 0xFB, so the frame
            // body is 01 02 01 FB.
            m_txCs = 0;
            foreach (byte l_b in v_aRaw)
            {
                m_txCs += l_b;
            }
            m_txCs += m_sendCounter;
            m_txCs = (byte)~m_txCs; // Use bit flip as checksum (makes checksum NZ even for zero message)

            l_aWithCounter[v_aRaw.Length] = m_sendCounter;
            l_aWithCounter[v_aRaw.Length + 1] = m_txCs;

            // Every frame starts with FF SEND_WITH_ACK, so the receiver always prepares an
            // acknowledgement for frames from this encoder.
            l_q.Enqueue(FF);
            l_q.Enqueue(SEND_WITH_ACK);

            for (int l_i = 0; l_i < l_aWithCounter.Length; l_i++)
            {
                // A run of 0xFF bytes becomes FF FF n, where n is the run length from 1 to 255.
                // For example, AA FF FF BB is sent as AA FF FF 02 BB. Runs longer than 255 are
                // split into several triples.
                if (l_aWithCounter[l_i] == FF)
                {
                    l_q.Enqueue(FF);
                    l_q.Enqueue(FF);
                    int l_ffCount = 1;

                    l_i++;
                    for (; l_i < l_aWithCounter.Length; l_i++)
                    {
                        if (l_aWithCounter[l_i] == FF)
                        {
                            if (l_ffCount < FF)
                            {
                                l_ffCount++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }

                    l_q.Enqueue((byte)l_ffCount);
                    // The inner loop stops one past the run, or on a 256th FF. Stepping back lets
                    // the outer loop's increment land on that byte.
                    l_i--;
                }
                else
                {
                    l_q.Enqueue(l_aWithCounter[l_i]);
                }
            }

            // FF EOT closes the frame. Data 0xFF bytes are always sent as FF FF n, so FF followed
            // by a marker byte cannot appear inside the body.
            l_q.Enqueue(FF);
            l_q.Enqueue(EOT);

            // The encoded frame stays here until the next EncodePacket. m_txCs also stays, so an
            // incoming acknowledgement is checked against the last encoded packet.
            m_aTxPacket = new byte[l_q.Count];
            l_q.CopyTo(m_aTxPacket, 0);
        }

        public byte[] GetTxPacket()
        {
            return m_aTxPacket;
        }

        public void OnRxByte(byte v_byte)
        {
            // Idle waits for FF. Escaped reads the marker that follows FF. Reading buffers body
            // bytes. ExpectingFfCount expands a run of 0xFF. ReceivingAck reads the checksum byte
            // of an acknowledgement.
            switch (m_readState)
            {
                case ReadState.Reading:
                    if (v_byte == FF)
                    {
                        m_readState = ReadState.Escaped;
                    }
                    else
                    {
                        BufferRxByte(v_byte);
                    }
                    break;
                case ReadState.ReceivingAck:
                    // An acknowledgement counts only if its byte equals the checksum of the most
                    // recently encoded packet. The flag stays set until ClearRx.
                    if (m_txCs == v_byte)
                    {
                        m_rxAckReceived = true;
                    }
                    GoToInStateIdle();
                    break;
                case ReadState.ExpectingFfCount:
                    // A count of 0 adds nothing, and a count of n adds n bytes of 0xFF.
                    for (int l_i = 0; l_i < v_byte; l_i++)
                    {
                        BufferRxByte(FF);
                    }
                    m_readState = ReadState.Reading;
                    break;
                case ReadState.Escaped:
                    if (v_byte == FF)
                    {
                        m_readState = ReadState.ExpectingFfCount;
                    }
                    else if (v_byte == SEND)
                    {
                        m_rxAckRequired = false;
                        m_readState = ReadState.Reading;
                    }
                    else if (v_byte == SEND_WITH_ACK)
                    {
                        m_rxAckRequired = true;
                        m_readState = ReadState.Reading;
                    }
                    else if (v_byte == EOT)
                    {
                        // OnEndPacket leaves the state at Idle; RxPacket then tells whether a
                        // valid, new packet arrived.
                        OnEndPacket();
                    }
                    else if (v_byte == ACK)
                    {
                        m_readState = ReadState.ReceivingAck;
                        m_rxAckReceived = false;
                    }
                    else
                    {
                        // Any other byte after FF returns to Idle and resets the running checksum.
                        GoToInStateIdle();
                    }
                    break;
                case ReadState.Idle:
                default:
                    // Bytes outside a frame are ignored until the next FF.
                    if (v_byte == FF)
                    {
                        m_readState = ReadState.Escaped;
                    }
                    break;
            }
        }

        /// <summary>
        /// Must call this to clear Rx state after a packet is successfully received.
        /// </summary>
        public void ClearRx()
        {
            // m_aLastRxPacket is left as it is, so the duplicate check still applies to the next
            // packet.
            m_prevRxByte = 0;

            m_readState = ReadState.Idle;

            m_aAckPacket = null;
            m_aRxPacket = null;
            m_rxBytes.Clear();
            m_rxAckReceived = false;
            m_rxAckRequired = false;
            // Starting at 255 makes the value equal 255 minus the byte sum, which is the sender's
            // inverted sum.
            m_rxCs = 255;
        }

        public bool RxAck()
        {
            return m_rxAckReceived;
        }

        public bool RxPacket()
        {
            return m_aRxPacket != null;
        }

        public byte[] GetRxPacket()
        {
            return m_aRxPacket;
        }

        /// <summary>
        /// Null unless the last accepted frame was marked SEND_WITH_ACK.
        /// </summary>
        public byte[] GetAckPacket()
        {
            return m_aAckPacket;
        }

        private void GoToInStateIdle()
        {
            m_prevRxByte = 0;
            m_rxCs = 255;
            m_readState = ReadState.Idle;
        }

        private void BufferRxByte(byte v_byte)
        {
            m_rxBytes.Enqueue(v_byte);
            // Each byte is subtracted only when the next one is buffered, so at EOT the last byte,
            // the checksum itself, has not been subtracted. Example: body 01 02 01 FB gives
            // 255-1-2-1 = 0xFB, which matches the last byte.
            m_rxCs -= m_prevRxByte;
            m_prevRxByte = v_byte;
        }

        private void OnEndPacket()
        {
            m_aRxPacket = new byte[m_rxBytes.Count];
            m_rxBytes.CopyTo(m_aRxPacket, 0);
            m_rxBytes.Clear();

            // Check checksum.
            if (m_aRxPacket.Length > 2 && m_rxCs == m_aRxPacket[m_aRxPacket.Length - 1])
            {
                // Is not a duplicate packet.
                bool l_isDuplicatePacket = false;
                // A frame that matches the last accepted one byte for byte, counter and checksum
                // included, is treated as a repeat.
                if (m_aLastRxPacket != null && m_aRxPacket.Length == m_aLastRxPacket.Length)
                {
                    l_isDuplicatePacket = true;
                    for (int l_i = 0; l_i < m_aRxPacket.Length; l_i++)
                    {
                        if (m_aLastRxPacket[l_i] != m_aRxPacket[l_i])
                        {
                            l_isDuplicatePacket = false;
                        }
                    }
                }

                if (!l_isDuplicatePacket)
                {
                    if (m_rxAckRequired)
                    {
                        m_aAckPacket = new byte[3];
                        m_aAckPacket[0] = FF;
                        m_aAckPacket[1] = ACK;
                        // The acknowledgement echoes the checksum. The sender compares it with its
                        // own m_txCs in the ReceivingAck state.
                        m_aAckPacket[2] = m_rxCs;
                    }

                    // The copy, which still holds the counter and checksum, is kept for the next
                    // duplicate check. The two trailing bytes are then cut so callers get only the
                    // payload.
                    m_aLastRxPacket = (byte[])m_aRxPacket.Clone();
                    Array.Resize(ref m_aRxPacket, m_aRxPacket.Length - 2);
                }
                else
                {
                    // Don't have to call ClearRx as the RxPacket will be null to indicate wasted packet.
                    // However, do not return RxPacket as it is a duplicate packet.
                    m_aRxPacket = null;
                }
            }
            else
            {
                // Frames with two or fewer bytes or a wrong checksum leave RxPacket false.
                m_aRxPacket = null;
            }

            GoToInStateIdle();
        }

        #region Byte Stuffing Constants
        private const byte FF = 0xff;
        private const byte SEND = 0xfe;
        private const byte SEND_WITH_ACK = 0xfc;
        private const byte EOT = 0xfd;
        private const byte ACK = 0xfb;
        #endregion


        private enum ReadState { Idle, Reading, Escaped, ReceivingAck, ExpectingFfCount, };

        #region Tx fields and properties
        private byte m_sendCounter;
        private byte[] m_aTxPacket;
        private byte m_txCs;
        private ReadState m_readState;
        #endregion

        #region Rx fields and properties
        private Queue<byte> m_rxBytes;
        private byte m_rxCs;

        private byte m_prevRxByte;
        private bool m_rxAckReceived;
        private byte[] m_aRxPacket;
        private byte[] m_aLastRxPacket;
        private byte[] m_aAckPacket;
        private bool m_rxAckRequired;
        #endregion
    }

    public abstract class ByteStuffDaemon
    {
        protected ByteStuffDaemon() { }

        /// <summary>
        /// Blocks while it reads and dispatches bytes until the stream ends, an exception occurs,
        /// or the subclass asks to exit. The port is closed in every case.
        /// </summary>
        public void Run(string portName, int baud)
        {
            SerialPort port = new SerialPort(portName);
            try
            {
                port.BaudRate = baud;
                port.DataBits = 8;
                port.Parity = Parity.None;
                port.StopBits = StopBits.One;
                port.WriteTimeout = (int)(20.0f * 1000);
                port.ReadTimeout = (int)(20.0f * 1000);

                SerialCom.sOpen(port);

                int l_read;
                // If nothing arrives for 20 seconds, ReadByte throws TimeoutException, which ends
                // Run through the finally block.
                while ((l_read = port.ReadByte()) > -1)
                {
                    byte l_b = Convert.ToByte(l_read);
                    bytestuff.OnRxByte(l_b);

                    if (bytestuff.RxPacket())
                    {
                        byte[] l_aPacket = bytestuff.GetAckPacket();
                        // GetAckPacket is null when the sender did not ask for an acknowledgement,
                        // in which case nothing is written.
                        if (l_aPacket != null)
                        {
                            port.Write(l_aPacket, 0, l_aPacket.Length);
                        }

                        // ClearRx must come after ProcessPacket, because it sets the packet that
                        // GetRxPacket returns to null.
                        this.ProcessPacket(bytestuff.GetRxPacket());
                        bytestuff.ClearRx();
                        // SendNext dequeues unconditionally, so it is only called when the
                        // transmit queue is not empty.
                        if (txQueue.Count > 0)
                        {
                            SendNext(port);
                        }
                    }
                    else if (bytestuff.RxAck())
                    {
                        bytestuff.ClearRx();
                        if (txQueue.Count > 0)
                        {
                            SendNext(port);
                        }
                        else if (this.QueueEmptyShallIExit())
                        {
                            // The loop exits only after an acknowledgement, with nothing left to
                            // send and the subclass agreeing to exit.
                            break;
                        }
                    }
                }
            }
            finally
            {
                SerialCom.sCloseDispose(port);
            }
        }

        public abstract void ProcessPacket(byte[] packet);
        public abstract bool QueueEmptyShallIExit();

        private void SendNext(SerialPort port)
        {
            byte[] l_aPacket = txQueue.Dequeue();
            bytestuff.EncodePacket(l_aPacket);
            byte[] l_aEncoded = bytestuff.GetTxPacket();
            port.Write(l_aEncoded, 0, l_aEncoded.Length);
        }

        /// <summary>
        /// This only queues the packet. It is sent after the next packet or acknowledgement is
        /// received.
        /// </summary>
        protected void SendPacket(byte[] packet)
        {
            txQueue.Enqueue(packet);
        }

        /// <summary>
        /// A single ByteStuff holds both the send state and the receive state, so acknowledgements
        /// are checked against the last packet this daemon sent.
        /// </summary>
        private ByteStuff bytestuff = new ByteStuff();
        private Queue<byte[]> txQueue = new Queue<byte[]>();
    }
}
