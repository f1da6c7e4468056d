// Console entry of the loudspeaker unit stand-in (see SpeakerStandIn.cs): starts one unit per
// address given, the units forming one stack, e.g. "SpeakerStandIn 127.0.0.2 127.0.0.3",
// answering UDP scans on port 35286 of all local addresses, until Enter is pressed. A first
// argument "fw=0x0000" makes the units report an older firmware version than the program's
// (0x0100), for the firmware update: once a unit has written the firmware file it receives, it
// reports 0x0100.
using System;
using System.Linq;
using System.Net;

namespace MELDARIA.SpeakerStandIn
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: SpeakerStandIn [fw=<firmware version>] <unit IP address>...");
                return 1;
            }
            ushort firmware = SpeakerUnit.CurrentFirmwareVersion;
            if (args[0].StartsWith("fw="))
            {
                firmware = Convert.ToUInt16(args[0].Substring(3), 16);
                args = args.Skip(1).ToArray();
            }
            SpeakerUnit[] units = args.Select((arg, i) => new SpeakerUnit(IPAddress.Parse(arg), 0x0000A0B0C0D00001UL + (ulong)i, (uint)(i + 1)) { FirmwareVersion = firmware }).ToArray();
            using (var standIn = new SpeakerStandIn(IPAddress.Any, 35286, units))
            {
                standIn.Start();
                foreach (var unit in units)
                {
                    Console.WriteLine("unit {0} at {1} (MAC {2:X12})", unit.UnitId, unit.Address, unit.MacAddress);
                }
                Console.WriteLine("Press Enter to stop.");
                Console.ReadLine();
            }
            return 0;
        }
    }
}
