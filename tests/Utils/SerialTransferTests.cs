using System.IO;
using Dallatia.Tests.Hybrid;
using Lorletor.SI.Config;
using Lorletor.SI.Hybrid;
using Lorletor.Utils;
using Xunit;

namespace Dallatia.Tests.Utils
{
    /// <summary>
    /// Serial logs that SerialCom writes (here HybridCom, against the hub stand-in), read back with
    /// SerialLogParser.
    /// </summary>
    public class SerialTransferTests
    {
        /// <summary>
        /// Two requests, two replies (each 0xAA, length, code...): the parser keeps the replies
        /// apart, so ReadDiscard after the first reply's code starts the next read at the second.
        /// </summary>
        [Fact]
        public void SerialLogParser_KeepsTheRepliesOfASerialComLogApart()
        {
            string log = Path.GetTempFileName();
            try
            {
                var settings = new SISettings.HybridSettings();
                settings.CreateDefaultDevices();
                using (var hub = new HubLink())
                using (var com = new HybridCom(settings))
                {
                    com.Log = File.CreateText(log);
                    com.Connect(hub.PcPort);
                    com.RetrVersion();
                    com.RetrSystemParams();
                }

                var parser = new SerialLogParser(log);
                byte b = 0;
                Assert.True(parser.ReadByte(ref b) && b == 0xAA && parser.ReadByte(ref b) && parser.ReadByte(ref b));
                Assert.Equal(Command.Resp.HYBRID_VER.CODE, b);
                parser.ReadDiscard();
                Assert.True(parser.ReadByte(ref b) && b == 0xAA && parser.ReadByte(ref b) && parser.ReadByte(ref b));
                Assert.Equal(Command.Resp.SYS_PARAMS.CODE, b);
            }
            finally
            {
                File.Delete(log);
            }
        }
    }
}
