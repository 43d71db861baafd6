// Stand-in for the RF hybrid hub (the radio gateway of part 017) at the far end of a serial cable.
//
// The hybrid tool talks to the hub over a serial port (19200 baud) in frames of
// 0xAA, length, command, payload, checksum (Lorletor.SI.Hybrid.Command). Here the cable is a
// pseudo-terminal pair made with socat:
//
//     socat pty,raw,echo=0,link=/tmp/hub pty,raw,echo=0,link=/tmp/pc &
//     mono HubSim.exe /tmp/hub
//
// and the hybrid tool (or a test) uses /tmp/pc as its port name, so HybridCom runs unchanged over
// Mono's SerialPort. The hub answers every request of Command.cs from its own state (Hub.cs): a
// device table with a few made-up devices, two more devices in radio range waiting to be
// commissioned, signal strength, packet and frequency error readings, device versions, LED test,
// enable/disable, log events, resets, silence and evacuate. It prints "ready <port>" when it
// listens, logs each request it answers on the standard error ("req 0x01 -> 0x81"), and takes
// these lines on the standard input:
//
//     table            one line per commissioned slot: index type serial source disable st1 st2 volctl
//     sys              the system parameters: id freq latchedFaults latchedAlarms tone volume serial
//     fire N / clear N put the device in slot N in alarm / take it out (sends a log event)
//     noise            the next reply goes out with a wrong checksum (as line noise would)
//     split            the next undamaged reply goes out in two writes, 100 ms apart
//     quit
using System;

namespace Dallatia.Stubs.HubSim
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono HubSim.exe <serial port or pty path>");
                return 2;
            }
            using (var hub = new Hub(args[0]))
            {
                hub.Start();
                Console.WriteLine("ready " + args[0]);
                Console.Out.Flush();
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (w.Length == 0)
                        continue;
                    if (w[0] == "quit")
                        break;
                    string answer;
                    try
                    {
                        answer = hub.Command(w[0], w.Length > 1 ? int.Parse(w[1]) : -1);
                    }
                    catch (Exception ex)
                    {
                        answer = "fail " + ex.Message;
                    }
                    Console.WriteLine(answer);
                    Console.Out.Flush();
                }
            }
            return 0;
        }
    }
}
