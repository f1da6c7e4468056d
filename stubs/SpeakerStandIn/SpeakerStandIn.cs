// Stands in for the networked loudspeaker units that ALControl finds by UDP and controls over TCP
// (the device itself is not available). This class hosts the units (SpeakerUnit) and answers the
// UDP device scan protocol on port 35286 as ALControlLib DeviceScanCommandProcessor defines it: Scanning
// (0x90) is answered with one Report (0x91) per unit, WriteIp (0xA0) with WriteIpAck (0xA1) and
// Control (0xB0) with ControlAck (0xB1). Tests start it in-process; Program.cs runs it as a console
// program.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using MELDARIA.ALControlLib.Common;

namespace MELDARIA.SpeakerStandIn
{
    /// <summary>
    /// Block ids and selectors that the device answers carry, as ALControlLib's
    /// ControlParameterFormatProcessor.ControlFilterTypeConstant and the sync state reader
    /// (MainControlProcessorEngine.OnCheckSyncComplete) use them.
    /// </summary>
    internal static class ControlParameterSelector
    {
        public const byte SYSTEM = 0xFD;
        public const byte STATICS = 0xFE;
        public const ushort STEERING_SIMULATION = 32;
        public const int STEERING_SIMULATION_SIZE = 152;
        public const ushort STATIC_COBRA = 32769;
    }

    /// <summary>
    /// A set of stand-in units behind one UDP device scan endpoint.
    /// </summary>
    public sealed class SpeakerStandIn : IDisposable
    {
        private const int UDP_HEADER_SIZE = 7;
        private const int UDP_STRING_SIZE = 32;
        private const byte CONTROL_RESET = 0x00;
        private const byte CONTROL_LED_ON = 0x01;
        private const byte CONTROL_LED_OFF = 0x02;

        private readonly UdpClient _udp;
        private Thread _thread;

        /// <summary>
        /// The units form one stack, as a system set up earlier: unit i is speaker i of n, and the
        /// first is the main speaker and master.
        /// </summary>
        public SpeakerStandIn(IPAddress udp_address, int udp_port, params SpeakerUnit[] units)
        {
            Units = units.ToList().AsReadOnly();
            for (int i = 0; i < units.Length; i++)
            {
                units[i].MainUnit = units[0];
                units[i].StackLink = new byte[] { 1, 1, 1, 1, (byte)units.Length, (byte)(i + 1) };
            }
            _udp = new UdpClient(new IPEndPoint(udp_address, udp_port));
        }

        public IList<SpeakerUnit> Units { get; private set; }

        public void Start()
        {
            foreach (var unit in Units) unit.Start();
            _thread = new Thread(Receive) { IsBackground = true };
            _thread.Start();
        }

        public void Dispose()
        {
            _udp.Close();
            foreach (var unit in Units) unit.Dispose();
        }

        private void Receive()
        {
            try
            {
                while (true)
                {
                    var remote = new IPEndPoint(IPAddress.Any, 0);
                    byte[] request = _udp.Receive(ref remote);
                    foreach (byte[] answer in Answer(request))
                    {
                        _udp.Send(answer, answer.Length, remote);
                    }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        /// <summary>
        /// The answers to one UDP request.
        /// </summary>
        private IEnumerable<byte[]> Answer(byte[] request)
        {
            uint identify;
            ushort version;
            if (request.Length < UDP_HEADER_SIZE ||
                HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out identify, request, 0) != 0 ||
                identify != DeviceScanConstant.UDP_COMM_IDENTIFY_CODE ||
                HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out version, request, 4) != 0 ||
                version != DeviceScanConstant.UDP_COMM_PROTOCOL_VERSION)
            {
                yield break;
            }

            int offset = UDP_HEADER_SIZE;
            ulong mac;
            switch (request[6])
            {
                case DeviceScanConstant.UDP_COMM_COMMAND_ID_SCANNING:
                    foreach (var unit in Units.Where(item => !item.IsSilent))
                    {
                        yield return Report(unit);
                    }
                    break;

                case DeviceScanConstant.UDP_COMM_COMMAND_ID_WRITE:
                {
                    // MAC, DNS flag, IP, mask, gateway, two DNS, web port, name, system name.
                    HostNetByteOrderProcessor.ConvertNetByteOrderBytes2MacAddressValue(out mac, request, offset);
                    SpeakerUnit unit = Units.FirstOrDefault(item => item.MacAddress == mac);
                    if (unit == null) break;
                    offset += 6 + 1;
                    var address = new IPAddress(request.Skip(offset).Take(4).ToArray());
                    var mask = new IPAddress(request.Skip(offset + 4).Take(4).ToArray());
                    var gateway = new IPAddress(request.Skip(offset + 8).Take(4).ToArray());
                    offset += 4 * 5 + 2;
                    unit.WriteAddress(address, mask, gateway, GetString(request, offset), GetString(request, offset + UDP_STRING_SIZE));
                    var ack = Header(DeviceScanConstant.UDP_COMM_COMMAND_ID_WRITE_ACK, 1 + 6);
                    ack[UDP_HEADER_SIZE] = 0;
                    HostNetByteOrderProcessor.GetNetByteOrderBytesMacAddress(mac, ack, UDP_HEADER_SIZE + 1);
                    yield return ack;
                    break;
                }

                case DeviceScanConstant.UDP_COMM_COMMAND_ID_CONTROL:
                {
                    byte control = request[offset];
                    HostNetByteOrderProcessor.ConvertNetByteOrderBytes2MacAddressValue(out mac, request, offset + 1);
                    SpeakerUnit unit = Units.FirstOrDefault(item => item.MacAddress == mac);
                    if (unit == null) break;
                    var ack = Header(DeviceScanConstant.UDP_COMM_COMMAND_ID_CONTROL_ACK, 1 + 1 + 6);
                    ack[UDP_HEADER_SIZE] = control;
                    ack[UDP_HEADER_SIZE + 1] = 0;
                    HostNetByteOrderProcessor.GetNetByteOrderBytesMacAddress(mac, ack, UDP_HEADER_SIZE + 2);
                    yield return ack;
                    // The reset applies the written address after the acknowledgement.
                    if (control == CONTROL_RESET) unit.Reset();
                    else if (control == CONTROL_LED_ON) unit.SetLed(1);
                    else if (control == CONTROL_LED_OFF) unit.SetLed(0);
                    break;
                }
            }
        }

        private static byte[] Header(byte command_id, int size)
        {
            var buffer = new byte[UDP_HEADER_SIZE + size];
            int offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(DeviceScanConstant.UDP_COMM_IDENTIFY_CODE, buffer, 0);
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(DeviceScanConstant.UDP_COMM_PROTOCOL_VERSION, buffer, offset);
            buffer[offset] = command_id;
            return buffer;
        }

        /// <summary>
        /// Report: write mode, MAC, DHCP mode, IP, mask, gateway, DNS flag, two DNS, web port,
        /// model name, name, system name (134 bytes).
        /// </summary>
        private static byte[] Report(SpeakerUnit unit)
        {
            var report = Header(DeviceScanConstant.UDP_COMM_COMMAND_ID_REPORT, 1 + 6 + 1 + 4 * 3 + 1 + 4 * 2 + 2 + UDP_STRING_SIZE * 3);
            int offset = UDP_HEADER_SIZE;
            report[offset++] = 1;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesMacAddress(unit.MacAddress, report, offset);
            report[offset++] = 0;
            foreach (IPAddress address in new[] { unit.Address, unit.SubnetMask, unit.Gateway })
            {
                Array.Copy(address.GetAddressBytes(), 0, report, offset, 4);
                offset += 4;
            }
            report[offset++] = 0;
            offset += 4 * 2;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(unit.WebPort, report, offset);
            foreach (string text in new[] { unit.ModelName, unit.Name, unit.SystemName })
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
                Array.Copy(bytes, 0, report, offset, Math.Min(bytes.Length, UDP_STRING_SIZE));
                offset += UDP_STRING_SIZE;
            }
            return report;
        }

        private static string GetString(byte[] buffer, int offset)
        {
            int length = 0;
            while (length < UDP_STRING_SIZE && offset + length < buffer.Length && buffer[offset + length] != 0) length++;
            return Encoding.UTF8.GetString(buffer, offset, length);
        }
    }
}
