using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Lorletor.SI.Common;
using Lorletor.SI.Fire;
using Lorletor.Utils;
using Lorletor.Utils.Gfx;
using Xunit;
using S = Lorletor.SI.Config.SISettings;

namespace Dallatia.Tests.FireTrans
{
    /// <summary>
    /// The other serial transfers of the fire site (014) against the panel stand-in: repeater
    /// rules, ARO and loop fan controller settings, logo, firmware and the debug log.
    /// </summary>
    public class FireUnitTransferTests : IClassFixture<PanelSimFixture>
    {
        private readonly PanelSimFixture mSim;

        public FireUnitTransferTests(PanelSimFixture sim)
        {
            mSim = sim;
            // This static value is set again by each test's constructor, because xUnit makes a new
            // instance per test; Version(3, 5, 0, 7) appears in the repeater line as pc=3.5.7,
            // which is major, minor and revision.
            Defines.AppVersion = new Version(3, 5, 0, 7);
        }

        /// <summary>
        /// When SuccessResult is null, the failure result becomes the assertion message, so a
        /// failing transfer shows its reason.
        /// </summary>
        static void sOk(SerialTransfer transfer, string line, string command)
        {
            Assert.True(transfer.Result.SuccessResult != null, transfer.Result.FailureResult as string);
            Assert.StartsWith("ok " + command, line);
        }

        [Fact]
        public void RepeaterRulesUpload()
        {
            var settings = new S.FireRepeater();
            // Two channels with two rules each give the expected rules=4 channels=1,2.
            for (int c = 1; c <= 2; c++)
            {
                var channel = new S.FireRepeaterChannel { Number = c };
                channel.Rules.Add(new S.FireRepeaterRule { InputType = 1, Zone = c });
                channel.Rules.Add(new S.FireRepeaterRule { InputType = 2, Address = 5, Loop = 1 });
                settings.Channels.Add(channel);
            }
            var upload = new RepeaterType.LEDRepeater.LEDUpload(settings);

            string line = mSim.Run(upload, "receive-repeater");

            sOk(upload, line, "receive-repeater");
            Assert.EndsWith("pc=3.5.7 rules=4 channels=1,2", line);
        }

        [Fact]
        public void AroSettingsSentAndRetrievedBack()
        {
            // Every field has a different value, so a field that was swapped or lost on the way
            // back breaks the tuple comparison below.
            var aro = new S.FireARO { AutomaticsMode = 1, AutomaticsDelaySecs = 30, ManualDelaySecs = 10, DurationSecs = 300, InterlockTimeoutSecs = 600, SignOutputLatch = true };
            aro.AddressZones.Add(3);
            aro.AddressZones.Add(10);
            var send = new FireAROTransfer(aro);
            sOk(send, mSim.Run(send, "receive-aro"), "receive-aro");

            var retrieve = new FireAROTransfer();
            sOk(retrieve, mSim.Run(retrieve, "send-aro"), "send-aro");

            var back = retrieve.Settings;
            Assert.Equal((1, 30, 10, 300, 600, true), (back.AutomaticsMode, back.AutomaticsDelaySecs, back.ManualDelaySecs, back.DurationSecs, back.InterlockTimeoutSecs, back.SignOutputLatch));
            Assert.Equal(new[] { 3, 10 }, back.AddressZones.ToArray());
        }

        [Fact]
        public void FanControllerSentAndRetrievedBack()
        {
            var fc = new S.FireLoopFC();
            var slave = new S.FireLoopFCSlave { Address = 4, TypeID = 21 };
            // This gives the slave its channels, which the Channels[0] lookup below depends on.
            slave.CreateMissingChannels();
            fc.Slaves.Add(slave);
            var channel = slave.Channels[0];
            channel.Enabled = true;
            channel.UseTarget = true;
            channel.TargetPanel = 1;
            channel.TargetLoop = 1;
            channel.TargetAddress = 9;
            channel.Text = "Fan A";
            // With the stage count at 1, the stage numbered 1 is the one configured and compared
            // later.
            channel.Output.StageCount = 1;
            var stage = channel.Output.Stages.First(r => r.Number == 1);
            stage.Trigger = Lorletor.SI.FireTrigger.AutoZone;
            stage.Delay = 2;
            stage.Allocated.Add(new S.AllocatedEntry { Zone = 7 });
            var send = new FireFCTransfer.Send(fc);
            sOk(send, mSim.Run(send, "fan-controller"), "fan-controller");

            var retrieve = new FireFCTransfer.Retrieve();
            sOk(retrieve, mSim.Run(retrieve, "fan-controller"), "fan-controller");

            var back = Assert.Single(retrieve.Settings.Slaves);
            var c = back.Channels.First(r => r.Number == 1);
            Assert.Equal((4, true, "Fan A", 1, 1, 9), (back.Address, c.Enabled, c.Text, c.TargetPanel, c.TargetLoop, c.TargetAddress));
            var s = c.Output.Stages.First(r => r.Number == 1);
            Assert.Equal((stage.Trigger, 2, 7), (s.Trigger, s.Delay, Assert.Single(s.Allocated).Zone));
        }

        [Fact]
        public void LogoUploadsItsPixels()
        {
            // A uniquely named temporary PNG is the input for Generate, and it is deleted once the
            // image has been made from it.
            string png = Path.Combine(Path.GetTempPath(), "logo-" + Guid.NewGuid().ToString("N") + ".png");
            using (var bm = new Bitmap(FireLogoTransfer.WIDTH, FireLogoTransfer.HEIGHT))
            {
                using (var g = Graphics.FromImage(bm))
                {
                    g.Clear(Color.White);
                    g.FillRectangle(Brushes.Black, 10, 10, 20, 5);
                }
                bm.Save(png);
            }
            var image = new BlackAndWhiteImage(FireLogoTransfer.WIDTH, FireLogoTransfer.HEIGHT);
            image.Generate(png, false, false, 0.5f);
            File.Delete(png);
            // The expected count is taken from the image Generate produced, not worked out from
            // the 20 by 5 rectangle, so the panel's set count is checked against whatever pixels
            // were actually marked.
            int set = Enumerable.Range(0, image.Width).Sum(x => Enumerable.Range(0, image.Height).Count(y => image.GetPixel(x, y)));
            var upload = new FireLogoTransfer(image);

            string line = mSim.Run(upload, "receive-logo");

            sOk(upload, line, "receive-logo");
            Assert.EndsWith("size=160x80 set=" + set, line);
        }

        [Fact]
        public void FirmwareUploadsEveryRowAndTheFileChecksum()
        {
            // The two writes lie 0x7F0 bytes apart, so the 4 bytes at 0xF00800 cannot share a row
            // with the 100 bytes before them.
            var file = new MotorolaSFile(0xF00000, 0x1000);
            file.WriteBuffer(0xF00010, Enumerable.Range(0, 100).Select(i => (byte)i).ToArray());
            file.WriteBuffer(0xF00800, new byte[] { 1, 2, 3, 4 });
            var upload = new FireFirmwareTransfer(file);

            string line = mSim.Run(upload, "receive-firmware");

            sOk(upload, line, "receive-firmware");
            // Two rows of data (64 and 36 bytes) and one of 4, then the end row.
            Assert.EndsWith($"rows=4 bytes=104 checksum={file.Checksum:X8} resends=0", line);
        }

        [Fact]
        public void DebugLogLinesAreRecorded()
        {
            // The recorder is started on the port directly, not through Run, because it only stops
            // when Stop is called.
            var recorder = new FireLogRecorder(new S.FirePanel { Text = "Main", Address = 1 }, DateTime.Now);
            recorder.SetPort(mSim.PcPort);
            recorder.Start();
            mSim.Command("send-debuglog");
            string line = mSim.Result();
            int lines = int.Parse(line.Substring(line.LastIndexOf('=') + 1));

            var entries = recorder.NewEntries;
            // Polling lasts at most 100 times 50 ms, about 5 seconds, and ends as soon as the
            // expected count has arrived.
            for (int i = 0; i < 100 && entries.Count < lines; i++)
            {
                Thread.Sleep(50);
                entries.AddRange(recorder.NewEntries);
            }
            // Stopping before the asserts keeps entries from arriving while the counts are
            // compared.
            recorder.Stop(TaskControl.STOPREASON.Success);

            Assert.Equal(lines, entries.Count);
            Assert.EndsWith("Panel started", entries[0].Content);
            // The recorder's log must hold the same count as the entries collected from
            // NewEntries.
            Assert.Equal(lines, recorder.Log.LogEntries.Count);
        }
    }
}
