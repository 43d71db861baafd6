using System.Linq;
using System.Text;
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
    }
}
