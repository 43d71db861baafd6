/*
 * Sends a firmware image held in a MotorolaSFile to a panel over a serial port and reports
 * progress through the task base class. Transmit first counts the rows, then prompts the panel to
 * erase its program, waits for it to report readiness, and sends each row, waiting for an
 * acknowledgement byte after every one. The checksum row is rewritten on the way with the file's
 * checksum, and the port is closed even when a step fails.
 */
using System;
using System.IO.Ports;
using Lorletor.Utils;
using Lorletor.Utils.Threads;

namespace Lorletor.Panel.UK.Firmware
{
    // This class encapsulates the functionality of transmitting a firmware hex file
    // across a serial port to a Panel's micro controller.
    public class S32SerialTransmit : LongRunningTaskOld
    {
        private readonly MotorolaSFile sFile;
        public readonly String comPort;
        public uint Checksum
        {
            get { return sFile.Checksum; }
        }
        /// <summary>
        /// Reads a little-endian 32-bit value from offsets 1048312 to 1048315, lowest offset as the
        /// low byte. It can be compared with Checksum, the value Transmit writes into the checksum
        /// row.
        /// </summary>
        public uint StoredChecksum
        {
            get
            {
                return (uint)(sFile.Buffer[1048315] << 24) + (uint)(sFile.Buffer[1048314] << 16) +
                       (uint)(sFile.Buffer[1048313] << 8) + sFile.Buffer[1048312];
            }
        }
        public uint VersionMaj
        {
            get
            {
                return sFile.Buffer[1048311];
            }
        }
        public String VersionString
        {
            get
            {
                uint major, middle, minor, build;
                major = sFile.Buffer[1048311];
                middle = sFile.Buffer[1048310];
                minor = sFile.Buffer[1048309];
                build = sFile.Buffer[1048308];
                // Only major and middle appear in the result: major 3 and middle 7 give "3.07".
                return major.ToString() + "." + middle.ToString("D2");
            }
        }

        public override string JobName
        {
            get
            {
                return Lorletor.Panel.ConfigTransfer.UK.Properties.PanelProg.FirmwareUpload;
            }
        }

        public S32SerialTransmit(MotorolaSFile s, String port)
        {
            this.sFile = s;
            this.comPort = port;
        }

        /// <summary>
        /// Runs synchronously on the calling thread. Any failure propagates after the port is
        /// closed.
        /// </summary>
        public void Transmit()
        {
            SerialPort port = new SerialPort(this.comPort, 38400, Parity.None, 8, StopBits.One);
            try
            {
                MotorolaRowIterator32 iter = new MotorolaRowIterator32(this.sFile);
                int numRows = 0;
                byte[] row = null;

                // A first pass counts rows for the progress bar, and iter.Reset below rewinds for
                // the real send.
                while (iter.GetNextRow(ref row,0x40,4)){numRows++;}

                port.Open();
                port.ReadTimeout = 500;
                port.WriteTimeout = 20000;
                this.NewStage(Lorletor.Panel.ConfigTransfer.UK.Properties.PanelProg.SendingErase);
                // Up to ten tries: write the 0x18 byte, wait for the erase prompt with a 500 ms
                // read timeout, and answer 'Y'. If all ten fail, the code still moves on and the
                // wait below decides whether the upload continues.
                for (int trying = 0; trying < 10; trying++)
                {
                    try
                    {
                        port.Write(new byte[] { 0x18 }, 0, 1);
                        port.ReadTo("Erase program (Y/N)?");
                        port.Write(new char[] { 'Y' }, 0, 1);
                        break;
                    }
                    catch { }
                }
                // Eighty reads of 500 ms each give the panel about 40 seconds to report WAITING
                // FOR PROG. The last failed read rethrows its exception.
                int numWaitAttempts = 80;
                this.AddProgressBar(numWaitAttempts);
                this.NewStage(Lorletor.Panel.ConfigTransfer.UK.Properties.PanelProg.WaitingForGoAhead);
                for (int attempt = 1; attempt <= numWaitAttempts;attempt++)
                {
                    try
                    {
                        this.ProgressMade(attempt);
                        port.ReadTo("WAITING FOR PROG");
                        break;
                    }
                    catch
                    {
                        if (attempt == numWaitAttempts)
                        {
                            throw;
                        }
                    }
                }
                this.ProgressMade(numWaitAttempts);
                // After the prompt, the code pauses briefly, sets a 2-second reply timeout for row
                // acknowledgements and clears the input buffer before the row transfer.
                ThreadWatchdog.sSleep(500);
                port.ReadTimeout = 2000;
                port.DiscardInBuffer();

                int totalBytes = 0;
                int currentRow = 0;
                int maxRow = 0;
                this.AddProgressBar(numRows);
                this.NewStage(Lorletor.Panel.ConfigTransfer.UK.Properties.PanelProg.SendingProgram);
                iter.Reset();
                while (iter.GetNextRow(ref row,0x40,4))
                {
                    /* Replace the checksum with the new one */
                    if (row[0x00] == 0x05)
                    {
                        uint checksum = this.sFile.Checksum;
                        
                        // The file's checksum is written most significant byte first into bytes 1
                        // to 4.
                        row[0x01] = (byte)((checksum & 0xFF000000) >> 24);
                        row[0x02] = (byte)((checksum & 0x00FF0000) >> 16);
                        row[0x03] = (byte)((checksum & 0x0000FF00) >> 8);
                        row[0x04] = (byte)((checksum & 0x000000FF));
                        // Byte 5 becomes the one's complement of the low byte of the sum of bytes
                        // 0 to 4. For checksum 0x12345678 the sum is 0x119, so byte 5 is 0xE6.
                        row[0x05] = (byte)~(row[0x00] +row[0x01] + row[0x02] + row[0x03] +row[0x04]);
                    }
                    this.TransmitRow(row,port);
                    currentRow++;
                    totalBytes += row.Length -6;
                    if (row.Length - 6 > maxRow)
                    {
                        maxRow = row.Length - 6;
                    }
                    this.ProgressMade(currentRow);
                }
            }
            finally
            {
               // Runs on success and on failure, so the port is released either way.
               SerialCom.sCloseDispose(port);
            }
        }

        /* This method transmits a data row to the device being flashed.
         * Character 0xAA acknowledges the row.
         * Characters 0x55 and 0x66 mean the row must be retransmitted after a pause.
         */
        private void TransmitRow(byte[] v_aRow, SerialPort v_port)
        {
            // This function fails to fully transmit a row several times, so needs more internal retries
            int retriesRemaining = 10;
            // Each row gets at most ten sends, counting both paused and immediate resends; only
            // 0xAA returns.
            while (retriesRemaining-- > 0)
            {
                // Stale bytes are dropped so the reply read next belongs to this send.
                v_port.DiscardInBuffer();
                v_port.Write(v_aRow, 0, v_aRow.Length);
                // Waits up to the port's ReadTimeout, which is 2 seconds after Transmit's setup. A
                // timeout exception is not caught here and ends the whole upload.
                byte response = Convert.ToByte(v_port.ReadByte());
                switch (response)
                {
                    case 0x55:
                    case 0x66:
                        {
                            ThreadWatchdog.sSleep(1000);
                            continue;
                        }
                }
                // Any reply other than 0xAA, 0x55 or 0x66 resends at once, without the pause.
                if (response != 0xAA)
                {
                    continue;
                }
                return;
            }
            // Reached only after ten sends without an 0xAA reply.
            throw new Exception(Lorletor.Panel.ConfigTransfer.UK.Properties.PanelProg.UploadFailed);
        }

        public override void Begin()
        {
            Transmit();
        }
    }
}
