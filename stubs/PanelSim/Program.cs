// Stand-in for a fire panel, and the units on its loop, at the far end of a serial cable.
//
// The Site Installer talks to the panel over a serial port (38400 8N1). Here the cable is a
// pseudo-terminal pair made with socat:
//
//     socat pty,raw,echo=0,link=/tmp/panel pty,raw,echo=0,link=/tmp/pc &
//     mono PanelSim.exe /tmp/panel
//
// and the Site Installer (or a test) uses /tmp/pc as its port name, so its SerialTransfer code runs
// unchanged over Mono's SerialPort. Mono cannot open a pseudo-terminal on its own (see ptymodem.c):
// a test calls PtyModem.Install() first, a program is started with
// LD_PRELOAD=<this folder's output>/libptymodem.so.
// What a user would pick on the panel's own menu is typed on the standard input, one line per
// session; each session answers the panel side of one protocol and prints one line,
// "ok <command> <what it saw>" or "fail <command> <why>":
//
//     receive-config [version=3.3.53] [noise=N]   take a configuration (FireConfigTransfer.Send)
//     send-config [version=3.3.53] [corrupt=N]    give it back (FireConfigTransfer.Retrieve)
//     receive-repeater [version=1.0.0]            repeater rules (RepeaterUpload)
//     receive-aro / send-aro                      ARO gas extinguishing settings (FireAROTransfer)
//     fan-controller                              loop fan controller send/retrieve (FireFCTransfer)
//     receive-logo                                display logo (FireLogoTransfer)
//     receive-logo-bytestuff [width=160] [height=80]  logo over the byte-stuffed link (ImageUploadByteStuff)
//     receive-firmware                            firmware S-records (FireFirmwareTransfer)
//     send-eventlog                               event log over XModem (Lorletor.Utils.XModem)
//     send-debuglog                               debug log lines (FireLogRecorder)
//     quit
//
// The older UK transfers (Lorletor.Panel.ConfigTransfer.UK) use the same sessions:
// PanelConfig.SaveToPanel and DownloadFromPanel (receive-config, send-config), ImageUploadDF6K
// (receive-logo), ImageUploadByteStuff (receive-logo-bytestuff), FanControllerUpload
// (fan-controller) and S32SerialTransmit (receive-firmware).
// The panel keeps what it was sent and sends that back; it works out every sum, CRC and reply
// from what it receives. noise=N damages the Nth packet received once (as line noise would),
// corrupt=N sends the Nth packet once with a wrong sum. Its event and debug logs list what it has
// done since it started.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dallatia.Stubs.PanelSim
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono PanelSim.exe <serial port or pty path>");
                return 2;
            }
            PtyModem.Install();

            var events = new List<KeyValuePair<DateTime, string>>();
            Action<string> log = text => events.Add(new KeyValuePair<DateTime, string>(DateTime.Now, text));
            log("Panel started");

            using (var link = new Link(args[0]))
            {
                var config = new ConfigPanel(link, log);
                var units = new Units(link, log, events);
                Console.WriteLine("ready " + args[0]);
                Console.Out.Flush();

                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 0)
                        continue;
                    string command = words[0];
                    if (command == "quit")
                        break;
                    var options = words.Skip(1).Select(w => w.Split('=')).Where(w => w.Length == 2).ToDictionary(w => w[0], w => w[1]);
                    Func<string, string, string> option = (name, def) => options.ContainsKey(name) ? options[name] : def;

                    string result;
                    try
                    {
                        switch (command)
                        {
                            case "receive-config": result = config.Receive(Version.Parse(option("version", "3.3.53")), int.Parse(option("noise", "0"))); break;
                            case "send-config": result = config.Send(Version.Parse(option("version", "3.3.53")), int.Parse(option("corrupt", "0"))); break;
                            case "receive-repeater": result = units.ReceiveRepeater(Version.Parse(option("version", "1.0.0"))); break;
                            case "receive-aro": result = units.ReceiveAro(); break;
                            case "send-aro": result = units.SendAro(); break;
                            case "fan-controller": result = units.FanController(); break;
                            case "receive-logo": result = units.ReceiveLogo(); break;
                            case "receive-logo-bytestuff": result = units.ReceiveStuffedLogo(int.Parse(option("width", "160")), int.Parse(option("height", "80"))); break;
                            case "receive-firmware": result = units.ReceiveFirmware(); break;
                            case "send-eventlog": result = units.SendEventLog(); break;
                            case "send-debuglog": result = units.SendDebugLog(); break;
                            default: throw new Exception("unknown command");
                        }
                        Console.WriteLine("ok " + command + " " + result);
                    }
                    catch (Exception ex)
                    {
                        log("Session failed: " + command);
                        Console.WriteLine("fail " + command + " " + ex.Message);
                    }
                    Console.Out.Flush();
                }
            }
            return 0;
        }
    }
}
