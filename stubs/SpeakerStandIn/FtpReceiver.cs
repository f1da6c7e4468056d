// Stands in for the FTP server of the loudspeaker unit, to which ALControl uploads a firmware file
// (ALControlLib FtpCommProcessor through TcpSessionManager). Only what an upload needs: login, binary type,
// passive mode, STOR. The received file is kept on the SpeakerUnit.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace MELDARIA.SpeakerStandIn
{
    /// <summary>
    /// Serves FTP control connections, each on its own background thread, answering only what a
    /// file upload needs: any login is accepted, PASV or EPSV opens a one-use data listener on a
    /// free port of the same address, and STOR reads that data connection to its end and stores the
    /// bytes, with the name stripped of leading slashes, on the SpeakerUnit. Other verbs get 200,
    /// and Dispose stops the listener, which ends the accept loop.
    /// </summary>
    internal sealed class FtpReceiver : IDisposable
    {
        private readonly SpeakerUnit _unit;
        private readonly IPAddress _address;
        private readonly TcpListener _listener;

        public FtpReceiver(SpeakerUnit unit, IPAddress address, int port)
        {
            _unit = unit;
            _address = address;
            _listener = new TcpListener(address, port);
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    client.LingerState = new LingerOption(true, 0);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            TcpListener passive = null;
            try
            {
                using (client)
                using (var reader = new StreamReader(client.GetStream()))
                using (var writer = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true })
                {
                    writer.WriteLine("220 stand-in unit ready");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string verb = line.Split(' ')[0].ToUpperInvariant();
                        string argument = line.Length > verb.Length ? line.Substring(verb.Length + 1) : string.Empty;
                        switch (verb)
                        {
                            case "USER": writer.WriteLine("331 password please"); break;
                            case "PASS": writer.WriteLine("230 logged in"); break;
                            case "PWD": writer.WriteLine("257 \"/\""); break;
                            case "CWD": writer.WriteLine("250 ok"); break;
                            case "SYST": writer.WriteLine("215 UNIX Type: L8"); break;
                            case "QUIT": writer.WriteLine("221 bye"); return;
                            case "PASV":
                            case "EPSV":
                                if (passive != null) passive.Stop();
                                passive = new TcpListener(_address, 0);
                                passive.Start();
                                int port = ((IPEndPoint)passive.LocalEndpoint).Port;
                                if (verb == "EPSV")
                                {
                                    writer.WriteLine("229 Entering Extended Passive Mode (|||" + port + "|)");
                                }
                                else
                                {
                                    byte[] a = _address.GetAddressBytes();
                                    // The port is sent as high and low bytes: port 50000 becomes
                                    // 195,80 (195 * 256 + 80).
                                    writer.WriteLine("227 Entering Passive Mode (" + a[0] + "," + a[1] + "," + a[2] + "," + a[3] + "," + (port >> 8) + "," + (port & 0xFF) + ")");
                                }
                                break;
                            case "STOR":
                                if (passive == null) { writer.WriteLine("425 use PASV first"); break; }
                                writer.WriteLine("150 ok to send data");
                                using (TcpClient data = passive.AcceptTcpClient())
                                using (var file = new MemoryStream())
                                {
                                    data.GetStream().CopyTo(file);
                                    _unit.FirmwareFileName = argument.TrimStart('/');
                                    _unit.FirmwareFile = file.ToArray();
                                }
                                passive.Stop();
                                passive = null;
                                writer.WriteLine("226 transfer complete");
                                break;
                            default: writer.WriteLine("200 ok"); break;
                        }
                    }
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                if (passive != null) passive.Stop();
            }
        }
    }
}
