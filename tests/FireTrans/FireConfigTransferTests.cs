using System;
using System.Linq;
using Dallatia.Tests.Config;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire;
using Lorletor.Panels.FireAll;
using Lorletor.SI.FireTrans;
using Lorletor.Utils.XML;
using Xunit;
using S = Lorletor.SI.Config.SISettings;

namespace Dallatia.Tests.FireTrans
{
    /// <summary>
    /// A fire panel's configuration sent to the panel stand-in and retrieved back (016). A
    /// FireSite's constructor makes its FloorView, whose WPF colours cannot load under Mono, so the
    /// site around the panel is made without running that constructor.
    /// </summary>
    public class FireConfigTransferTests : IClassFixture<PanelSimFixture>
    {
        private static readonly Version PC = new Version(3, 5, 0);
        private readonly PanelSimFixture mSim;

        public FireConfigTransferTests(PanelSimFixture sim)
        {
            mSim = sim;
        }

        static S.FireDevice sAdd(S.FireLoop loop, int address, int zone, string text, int typeID)
        {
            Device d = Device.sCreate(new CF3000().DeviceType, typeID, Device.FAILACTION.THROW);
            return (S.FireDevice)loop.AddDevice(address, zone, text, d, typeID);
        }

        /// <summary>
        /// A CF3000 made from its type as the Site Installer makes one (its panel outputs and
        /// inputs, zone groups), with a zone name only code page 1251 holds, a detector, an I/O
        /// unit with an isolating input and a delayed zone output, a sounder with volume and tone,
        /// a panel output to that sounder and a panel input isolating the I/O unit. The panel lists
        /// its outputs by type, the order the transfer carries them in.
        /// </summary>
        static S.FirePanel sPanel()
        {
            var panel = new S.FirePanel();
            panel.CopyConfigFrom(new CF3000());
            panel.Text = "Main panel";
            panel.Address = 1;
            panel.DayStart = new TimeSpan(7, 30, 0);
            panel.NightStart = new TimeSpan(19, 0, 0);
            panel.RFSerial = 0x563412;
            panel.Zones.Add(new S.FireZone { Number = 1, Text = "Склад" });
            panel.Zones.Add(new S.FireZone { Number = 2, Text = "Office" });
            var loop = new S.FireLoop { Number = 1 };
            panel.Loops.Add(loop);

            sAdd(loop, 1, 1, "Store room", OpticalDetector.TYPEID);
            var io = sAdd(loop, 2, 2, "Door", IoUnit.TYPEID);
            io.Inputs[0].Trigger = (int)S.FireInput.TRIGGERTYPE.IsolateZones;
            io.Inputs[0].Allocated.Add(new S.AllocatedEntry { Zone = 1 });
            var stage = io.Outputs[0].Stages[0];
            stage.Trigger = (int)S.FireOutputStage.TRIGGER.Zones;
            stage.Delay = 2;
            stage.Allocated.Add(new S.AllocatedEntry { Zone = 2 });
            var sounder = sAdd(loop, 3, 1, "Hall sounder", Lorletor.Devices.Fire.Sounder.TYPEID);
            sounder.Sounder.Volume = 3;
            sounder.Sounder.Tone = 5;

            var output = panel.Outputs.First(o => o.Type == (int)FirePanel.OUTPUTTYPE.Sounder1);
            output.Trigger = (int)S.FireOutputStage.TRIGGER.Devices;
            output.Allocated.Add(new S.AllocatedEntry { Address = 3, Loop = 1 });
            var byType = panel.Outputs.OrderBy(o => o.Type).ToList();
            panel.Outputs.Clear();
            panel.Outputs.AddRange(byType);
            var input = panel.Inputs[0];
            input.Trigger = (int)S.FireInput.TRIGGERTYPE.IsolateAddresses;
            input.Allocated.Add(new S.AllocatedEntry { Address = 2, Loop = 1 });

            panel.PostLoadProcessing();
            return panel;
        }

        /// <summary>
        /// A retrieved panel is built anew, so its settings carry new IDs: they are given the
        /// original's, item by item, before the model's own equality compares the rest.
        /// </summary>
        static bool sSameAs(S.FirePanel original, S.FirePanel retrieved)
        {
            var from = new ISettings[] { original }.Concat(original.GetAllSubSettings()).ToList();
            var to = new ISettings[] { retrieved }.Concat(retrieved.GetAllSubSettings()).ToList();
            if (from.Count != to.Count)
                return false;
            for (int i = 0; i < from.Count; i++)
                if (from[i] is ISettingsIdentifiable f && to[i] is ISettingsIdentifiable t)
                    t.ID = f.ID;
            return original.Equals(retrieved);
        }

        string xSend(S.FirePanel panel, string command)
        {
            var send = new FireConfigTransfer.Send(PC, "send", ConfigTests.sSite(panel), panel, false, false);
            string line = mSim.Run(send, command);
            Assert.True(send.Result.SuccessResult != null, send.Result.FailureResult as string);
            return line;
        }

        S.FirePanel xRetrieve(string command, out string line)
        {
            var retrieve = new FireConfigTransfer.Retrieve(PC, "retrieve");
            line = mSim.Run(retrieve, command);
            Assert.True(retrieve.Result.SuccessResult != null, retrieve.Result.FailureResult as string);
            return (S.FirePanel)retrieve.Result.SuccessResult;
        }

        [Fact]
        public void PanelSentAndRetrievedComesBackEqual()
        {
            var panel = sPanel();

            string sent = xSend(panel, "receive-config");
            Assert.StartsWith("ok receive-config panel=1 pc=3.5.0 zones=2 loops=1 devices=3", sent);
            Assert.DoesNotContain("crc=none", sent);

            var back = xRetrieve("send-config", out string line);
            Assert.StartsWith("ok send-config", line);
            Assert.Equal("Склад", back.Zones[0].Text);
            Assert.True(sSameAs(panel, back));
        }

        [Fact]
        public void LineNoiseIsAnsweredWithResendAndRecovered()
        {
            var panel = sPanel();

            // The panel finds the 3rd packet damaged and asks for it again...
            Assert.Contains("resends=1", xSend(panel, "receive-config noise=3"));
            // ...and the PC asks again for the 3rd packet the panel sends with a wrong sum.
            var back = xRetrieve("send-config corrupt=3", out string line);
            Assert.Contains("resends=1", line);
            Assert.True(sSameAs(panel, back));
        }

        [Fact]
        public void PanelFirmwareBefore170EndsAfterTheLoopOutputs()
        {
            var panel = sPanel();

            string line = xSend(panel, "receive-config version=1.60.0");

            Assert.Contains("outputs=4 contexts=0 crc=none", line);
        }
    }
}
