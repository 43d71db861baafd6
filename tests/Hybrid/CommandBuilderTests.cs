/*
 * Feeds CommandBuilder one byte at a time to check that it recovers after a frame it must reject,
 * one with a bad checksum and one with a zero length, followed by a valid frequency error event.
 * IsComplete may only be true once the good frame has arrived, and ToCommand must then return
 * FERR_EVENT.
 */
using System;
using Lorletor.SI.Hybrid;
using Lorletor.Utils;
using Xunit;

namespace Dallatia.Tests.Hybrid
{
    public class CommandBuilderTests
    {
        [Fact]
        public void FrameWithBadChecksum_IsDropped_AndTheNextFrameIsBuilt()
        {
            Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);
            var builder = new CommandBuilder();
            // A version reply with a damaged checksum, then a frequency error event whose code
            // (0xAA) equals the preamble.
            byte[] bad = { 0xAA, 0x0B, 0x81, 2, 1, 0, 1, 4, 2, 3, 0, 7, 0xB6 };
            byte[] good = { 0xAA, 0x08, 0xAA, 0xDD, 0x01, 0x00, 0x10, 0xFF, 0xF0, 0xC6 };

            foreach (byte b in bad)
                builder.AddByte(b);
            // Once the whole damaged frame has gone in, the builder must have rejected it rather
            // than report it complete.
            Assert.False(builder.IsComplete);

            foreach (byte b in good)
                builder.AddByte(b);
            // The preamble value inside the good frame's payload must not restart framing partway
            // through.
            Assert.True(builder.IsComplete);

            var ferr = Assert.IsType<Command.Resp.FERR_EVENT>(builder.ToCommand());
            Assert.Equal(1, ferr.DeviceTableIndex);
            Assert.Equal(601, ferr.HybridHz);
            Assert.Equal(-601, ferr.DeviceHz);
        }

        [Fact]
        public void FrameWithZeroLength_IsDropped_AndTheNextFrameIsBuilt()
        {
            Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);
            var builder = new CommandBuilder();
            byte[] good = { 0xAA, 0x08, 0xAA, 0xDD, 0x01, 0x00, 0x10, 0xFF, 0xF0, 0xC6 };

            // A preamble followed by a zero length byte must be dropped, so that framing starts
            // again on the next preamble.
            builder.AddByte(0xAA);
            builder.AddByte(0x00);
            foreach (byte b in good)
                builder.AddByte(b);

            Assert.True(builder.IsComplete);
            Assert.IsType<Command.Resp.FERR_EVENT>(builder.ToCommand());
        }
    }
}
