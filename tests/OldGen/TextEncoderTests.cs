using System.Text;
using Lorletor.Panel.ConfigTransfer.UK;
using Xunit;

namespace Dallatia.Tests.OldGen
{
    public class TextEncoderTests
    {
        [Fact]
        public void MappedCharactersBecomeTheirTableBytesAndOthersAQuestionMark()
        {
            Encoding enc = new LoopRepeaterTextEncoder();
            // The euro sign has no table entry and becomes 0x3F. The accented e has an entry.
            Assert.Equal(new byte[] { 0x5A, 0x6F, 0x6E, 0xE9, 0x20, 0x3F, 0x31 }, enc.GetBytes("Zoné €1"));
        }
    }
}
