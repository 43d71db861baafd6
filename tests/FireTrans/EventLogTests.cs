using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Dallatia.Stubs.PanelSim;
using Lorletor.Utils;
using Xunit;

namespace Dallatia.Tests.FireTrans
{
    /// <summary>
    /// The panel's event log downloaded over XModem (019), as the log viewer of 014 does.
    /// </summary>
    public class EventLogTests : IClassFixture<PanelSimFixture>
    {
        private readonly PanelSimFixture mSim;

        public EventLogTests(PanelSimFixture sim)
        {
            mSim = sim;
        }

        [Fact]
        public void EventLogDownloadsOverXModem()
        {
            var xmodem = new XModem("Event log");

            string line = mSim.Run(xmodem, "send-eventlog");

            var file = (XModem.RecvFile)xmodem.Result.SuccessResult;
            Assert.StartsWith("ok send-eventlog", line);
            // Whole 128-byte blocks, the last one padded.
            Assert.Equal(0, file.Data.Count % 128);
            string text = Encoding.ASCII.GetString(file.Data.ToArray()).TrimEnd('\x1A');
            Assert.Contains("bytes=" + text.Length + " ", line);
            Assert.Contains("<td>Panel started</td>", text);
        }

        /// <summary>
        /// The panel sends block 1 twice, as it does when the ACK to it is lost on the line, then
        /// block 2. Each XModem receiver acknowledges the resent block, drops it and keeps block 2.
        /// The panel's end is played here, over a pseudo-terminal pair of this test's own.
        /// </summary>
        [Fact]
        public void ResentBlockIsAcknowledgedAndDropped()
        {
            byte[] log = Encoding.ASCII.GetBytes(new string('a', 128) + new string('b', 128));
            var receivers = new Dictionary<string, Func<string, byte[]>>
            {
                { "XModem", port =>
                    {
                        var xmodem = new XModem("Event log");
                        xmodem.SetPort(port);
                        xmodem.Start();
                        StandInLink.WaitFor(() => xmodem.Result != null, 30);
                        return (xmodem.Result?.SuccessResult as XModem.RecvFile)?.Data.ToArray();
                    } },
                { "XModemRecv", port => { var recv = new XModemRecv(port); recv.Begin(); return recv.Content; } },
                { "XModemRecvOld", port => { var recv = new SerialOld.XModemRecvOld(port); recv.Begin(); return recv.Content; } },
            };

            using (var cable = new PtyPair("xmodem"))
            using (var panel = new Link(cable.StandInPort))
            {
                foreach (var receiver in receivers)
                {
                    var send = Task.Run(() =>
                    {
                        panel.Await((byte)'C', 10000);
                        foreach (int number in new[] { 1, 1, 2 })
                        {
                            panel.Write(Units.XModemBlock(log, number));
                            Assert.Equal(6, panel.Read());
                        }
                        panel.Write(4);
                        panel.Await(6, 10000);
                    });
                    byte[] data = receiver.Value(cable.PcPort);
                    send.Wait(TimeSpan.FromSeconds(30));
                    Assert.True(log.SequenceEqual(data ?? new byte[0]), receiver.Key + " kept " + (data == null ? "nothing" : data.Length + " bytes"));
                }
            }
        }
    }
}
