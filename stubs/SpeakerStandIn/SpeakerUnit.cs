// Stands in for one networked loudspeaker unit (the device ALControl sets up and controls), which
// we do not have. It listens on the unit's TCP sync port (35301) and status port (35302) and
// answers the AL8W control packets as ALControlLib builds them (TcpControlCommand header,
// CRC-16 of Crc16Processor, TcpSessionManager's request layout, PacketSubCmd command ids). Every
// answer is derived from the request: the parameters a request carries are kept and sent back when
// asked. Firmware arrives by FTP (FtpReceiver). The UDP scan side is in SpeakerStandIn.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.TcpNetworkProcessorSection;

namespace MELDARIA.SpeakerStandIn
{
    /// <summary>
    /// One loudspeaker unit: its identity, the parameters it was sent, and its TCP and FTP servers.
    /// </summary>
    public sealed class SpeakerUnit : IDisposable
    {
        /// <summary>
        /// Request payload: B1..B8, Word, Word2, Uint, Uint2, Ulong (TcpSessionManager), then blocks.
        /// </summary>
        private const int ATTRIBUTE_BLOCK_SIZE = 28;
        /// <summary>
        /// A timestamp the unit has never been given.
        /// </summary>
        private const ulong NO_TIMESTAMP = 0xFFFFFFFFFFFFFFFF;
        /// <summary>
        /// Byte count of one name text of the speaker check answer (2-byte length and 96 bytes).
        /// </summary>
        private const int NAME_SIZE = 96;
        /// <summary>
        /// System data preset record: preset number, reserved byte, name (2-byte length and 96 bytes).
        /// </summary>
        private const int PRESET_RECORD_SIZE = 2 + 2 + NAME_SIZE;
        /// <summary>
        /// System data bundle record: bundle id, category, bundle number (16 bits), name.
        /// </summary>
        private const int BUNDLE_RECORD_SIZE = 4 + 2 + NAME_SIZE;
        /// <summary>
        /// System block header: block id, reserved byte, length (16 bits).
        /// </summary>
        private const int SYSTEM_BLOCK_HEADER_SIZE = 4;
        /// <summary>
        /// Block ids from this one up are static blocks; those below are live (preset mode) blocks.
        /// </summary>
        private const ushort STATIC_BLOCK_ID = 0x8000;
        /// <summary>
        /// The firmware version the program expects (application.cfg); a unit reports it once a firmware is written.
        /// </summary>
        public const ushort CurrentFirmwareVersion = 0x0100;

        private readonly object _lock = new object();
        private readonly List<TcpListener> _listeners = new List<TcpListener>();
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private FtpReceiver _ftp;

        private readonly Dictionary<byte, byte[]> _presets = new Dictionary<byte, byte[]>();
        private readonly ulong[] _presetTimeStamps = Enumerable.Repeat(NO_TIMESTAMP, 32).ToArray();
        private List<byte[]> _current = new List<byte[]>();
        private readonly List<byte[]> _statics = new List<byte[]>();
        // The system data in its parts, as a unit that was never sent any has them.
        private readonly byte[][] _presetRecords = EmptyRecords(32, PRESET_RECORD_SIZE);
        private readonly byte[][] _bundleRecords = EmptyRecords(64, BUNDLE_RECORD_SIZE);
        private byte[] _systemBlock = new byte[SYSTEM_BLOCK_HEADER_SIZE];
        private readonly List<ushort> _commands = new List<ushort>();

        public SpeakerUnit(IPAddress address, ulong macAddress, uint unitId)
        {
            Address = address;
            MacAddress = macAddress;
            UnitId = unitId;
            // A model of the product list that the program ships (application.cfg).
            ModelName = "ALSPEAKER";
            Name = "Unit" + unitId;
            SystemName = "StandIn";
            SubnetMask = IPAddress.Parse("255.0.0.0");
            Gateway = IPAddress.Any;
            WebPort = 80;
            FirmwareVersion = CurrentFirmwareVersion;
            SyncPort = TcpCommConstant.TCP_PORT_SYNC_COMM;
            StatusPort = TcpCommConstant.TCP_PORT_STATUS_COMM;
            FtpPort = 21;
            StackLink = new byte[] { 1, 1, 1, 1, 1, 1 };
            CurrentPresetNo = 1;
            CurrentTimeStamp = NO_TIMESTAMP;
            StaticTimeStamp = NO_TIMESTAMP;
            SystemTimeStamp = NO_TIMESTAMP;
            DriverMutes = new byte[8];
        }

        #region identity (what the UDP report and the speaker check tell)
        public IPAddress Address { get; private set; }
        public ulong MacAddress { get; private set; }
        public string ModelName { get; set; }
        public string Name { get; set; }
        public string SystemName { get; set; }
        public IPAddress SubnetMask { get; set; }
        public IPAddress Gateway { get; set; }
        public ushort WebPort { get; set; }
        public ushort FirmwareVersion { get; set; }
        public int SyncPort { get; set; }
        public int StatusPort { get; set; }
        public int FtpPort { get; set; }
        /// <summary>
        /// Stack link count/index, stack count/index, speaker count/index, as the speaker check
        /// answer reports them.
        /// </summary>
        public byte[] StackLink { get; set; }
        /// <summary>
        /// The unit of its stack's main speaker (null: the unit itself), whose address and name
        /// the speaker check answer reports as the master's and main speaker's.
        /// </summary>
        public SpeakerUnit MainUnit { get; set; }
        /// <summary>
        /// A silent unit accepts connections and requests but never answers.
        /// </summary>
        public bool IsSilent { get; set; }
        /// <summary>
        /// Sends the packages of each answer last first (the receiving side hands them over on
        /// pool threads, so it may take them in any order).
        /// </summary>
        public bool IsAnswerReversed { get; set; }
        #endregion

        #region state kept from the requests
        public uint UnitId { get; private set; }
        /// <summary>
        /// Address written by the IP setting; it takes effect at the reset that follows.
        /// </summary>
        public IPAddress WrittenAddress { get; private set; }
        public byte Led { get; private set; }
        public byte MuteAll { get; private set; }
        public byte MuteStack { get; private set; }
        public byte MuteSpeaker { get; private set; }
        public byte[] DriverMutes { get; private set; }
        public byte CurrentPresetNo { get; private set; }
        public ulong CurrentTimeStamp { get; private set; }
        public ulong StaticTimeStamp { get; private set; }
        public ulong SystemTimeStamp { get; private set; }
        public byte[] FirmwareFile { get; internal set; }
        public string FirmwareFileName { get; internal set; }

        /// <summary>
        /// Command ids received, in order.
        /// </summary>
        public ushort[] ReceivedCommands
        {
            get { lock (_lock) { return _commands.ToArray(); } }
        }

        /// <summary>
        /// The last parameter block with this block id sent to the current parameters or statics.
        /// </summary>
        public byte[] FindBlock(ushort block_id)
        {
            lock (_lock)
            {
                return _current.Concat(_statics).LastOrDefault(block => BlockId(block) == block_id);
            }
        }

        /// <summary>
        /// The parameter blocks kept for a preset (1..32), or null.
        /// </summary>
        public byte[] GetPreset(byte preset_no)
        {
            lock (_lock)
            {
                byte[] preset;
                return _presets.TryGetValue(preset_no, out preset) ? preset : null;
            }
        }

        public ulong GetPresetTimeStamp(byte preset_no)
        {
            lock (_lock) { return _presetTimeStamps[preset_no - 1]; }
        }

        public string GetPresetName(byte preset_no)
        {
            lock (_lock)
            {
                if (preset_no < 1 || preset_no > 32) return null;
                string name;
                return ConvertControlFormatProcessor.ConvertStringFormat2Value(out name, _presetRecords[preset_no - 1], 2) == 0 &&
                       name.Length > 0 ? name : null;
            }
        }

        /// <summary>
        /// The current parameter blocks, concatenated.
        /// </summary>
        public byte[] GetCurrent()
        {
            lock (_lock) { return Concat(_current); }
        }

        /// <summary>
        /// The system data: preset records, bundle records and system block, concatenated.
        /// </summary>
        public byte[] GetSystem()
        {
            lock (_lock) { return Concat(_presetRecords.Concat(_bundleRecords).Concat(new[] { _systemBlock })); }
        }
        #endregion

        #region servers
        public void Start()
        {
            lock (_lock)
            {
                Listen(SyncPort, ServeSync);
                Listen(StatusPort, ServeStatus);
                try
                {
                    _ftp = new FtpReceiver(this, Address, FtpPort);
                }
                catch (SocketException)
                {
                    // No FTP where the port cannot be opened (e.g. port 21 without rights).
                    _ftp = null;
                }
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                foreach (var listener in _listeners) listener.Stop();
                _listeners.Clear();
                foreach (var client in _clients) client.Close();
                _clients.Clear();
                if (_ftp != null) _ftp.Dispose();
                _ftp = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void Listen(int port, Action<TcpClient> serve)
        {
            var listener = new TcpListener(Address, port);
            listener.Start();
            _listeners.Add(listener);
            var thread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        // The unit closes connections itself (reload, stop): reset them, so that no
                        // TIME_WAIT keeps its port from being opened again.
                        client.LingerState = new LingerOption(true, 0);
                        lock (_lock) _clients.Add(client);
                        new Thread(() => serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true };
            thread.Start();
        }

        /// <summary>
        /// The status port is held open; this unit sends no status notifications.
        /// </summary>
        private void ServeStatus(TcpClient client)
        {
            try
            {
                var buffer = new byte[256];
                NetworkStream stream = client.GetStream();
                while (stream.Read(buffer, 0, buffer.Length) > 0) { }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        /// <summary>
        /// Reads request packages from the sync port and answers each.
        /// </summary>
        private void ServeSync(TcpClient client)
        {
            var request = new MemoryStream();
            try
            {
                NetworkStream stream = client.GetStream();
                var header = new byte[TcpCommConstant.TCP_HEADER_SIZE];
                while (ReadFully(stream, header, header.Length))
                {
                    ushort seq_id, command_id, length;
                    HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out seq_id, header, TcpCommConstant.TCP_RECEIVE_OFFSET_SEQUENCE_NUMBER);
                    HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out command_id, header, TcpCommConstant.TCP_RECEIVE_OFFSET_COMMAND_ID);
                    HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out length, header, TcpCommConstant.TCP_RECEIVE_OFFSET_PARAM_LENGTH);

                    var package = new byte[TcpCommConstant.TCP_HEADER_SIZE + length + TcpCommConstant.TCP_CRC_SIZE];
                    Array.Copy(header, package, header.Length);
                    if (!ReadFully(stream, package, package.Length - header.Length, header.Length)) break;

                    ushort crc;
                    HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out crc, package, package.Length - TcpCommConstant.TCP_CRC_SIZE);
                    bool isValid = crc == Crc16Processor.GetInstance().Arithmetic(package, 0, package.Length - TcpCommConstant.TCP_CRC_SIZE);

                    if (IsSilent) continue;

                    request.Write(package, TcpCommConstant.TCP_HEADER_SIZE, length);
                    if (isValid && length == TcpCommConstant.TCP_BODY_SIZE)
                    {
                        // A full package is followed by another: acknowledge it and wait.
                        Answer(stream, seq_id, command_id, TcpCommConstant.CommandResultValueENUM.Success, null);
                        continue;
                    }

                    byte[] payload = request.ToArray();
                    request.SetLength(0);
                    if (!isValid)
                    {
                        Answer(stream, seq_id, command_id, TcpCommConstant.CommandResultValueENUM.CommError, null);
                        continue;
                    }

                    byte[] data;
                    TcpCommConstant.CommandResultValueENUM result = Execute(command_id, payload, out data);
                    Answer(stream, seq_id, command_id, result, data);
                    if (command_id == PacketSubCmd.REQ_UNIT_CHECK_FLUSH && data[0] == 1)
                    {
                        // Firmware written: the unit drops the connection to reload (once the
                        // answer has been read, since the reset drops unread data).
                        Thread.Sleep(200);
                        break;
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                client.Close();
            }
        }

        private static bool ReadFully(NetworkStream stream, byte[] buffer, int count, int offset = 0)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, offset + read, count - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        /// <summary>
        /// Sends the answer: result code and data, in packages of at most one body numbered from 0
        /// (package ID); a full package is followed by another (an empty one when the answer fills
        /// the last exactly).
        /// </summary>
        private void Answer(NetworkStream stream, ushort seq_id, ushort command_id,
                            TcpCommConstant.CommandResultValueENUM result, byte[] data)
        {
            var body = new byte[TcpCommConstant.TCP_RESULT_SIZE + (data == null ? 0 : data.Length)];
            HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16((ushort)result, body, 0);
            if (data != null) Array.Copy(data, 0, body, TcpCommConstant.TCP_RESULT_SIZE, data.Length);

            int offset = 0;
            int size;
            byte package_id = 0;
            var packages = new List<TcpControlCommand>();
            do
            {
                size = Math.Min(TcpCommConstant.TCP_BODY_SIZE, body.Length - offset);
                var command = new TcpControlCommand();
                command.CreateHeaderBlock(seq_id, (ushort)TcpCommConstant.CommandTypeENUM.Answer, command_id, package_id++);
                if (size > 0)
                {
                    var part = new byte[size];
                    Array.Copy(body, offset, part, 0, size);
                    command.SetParameterBlock(size, part);
                }
                command.SetFooterField();
                packages.Add(command);
                offset += size;
            } while (size == TcpCommConstant.TCP_BODY_SIZE);
            if (IsAnswerReversed) packages.Reverse();
            lock (stream)
            {
                foreach (TcpControlCommand command in packages) stream.Write(command.Buffer, 0, command.Length);
            }
        }
        #endregion

        #region requests
        /// <summary>
        /// Carries out one request and builds its answer data.
        /// </summary>
        private TcpCommConstant.CommandResultValueENUM Execute(ushort command, byte[] payload, out byte[] data)
        {
            data = null;
            bool hasAttributes = payload.Length >= ATTRIBUTE_BLOCK_SIZE;
            byte b1 = hasAttributes ? payload[0] : (byte)0;
            ushort word = 0;
            ulong timestamp = 0;
            if (hasAttributes)
            {
                HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out word, payload, 8);
                HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out timestamp, payload, 20);
            }
            byte[] blocks = hasAttributes ? payload.Skip(ATTRIBUTE_BLOCK_SIZE).ToArray() : new byte[0];

            lock (_lock)
            {
                _commands.Add(command);

                if (command == PacketSubCmd.REQ_UNIT_SPEAKER_CHECK)
                {
                    data = SpeakerCheckAnswer();
                }
                else if (command == PacketSubCmd.REQ_UNIT_COBRANET_DOMAIN_INFO)
                {
                    data = SyncStateAnswer();
                }
                else if (command == PacketSubCmd.REQ_UNIT_UPDATE_ID)
                {
                    UnitId = word;
                }
                else if (command == PacketSubCmd.REQ_UNIT_PARAMETER_SEND_FILTER ||
                         command == PacketSubCmd.REQ_UNIT_PARAMETER_SEND_ROUTING ||
                         command == PacketSubCmd.REQ_UNIT_PARAMETER_SEND_STATIC2)
                {
                    // Live blocks join the current parameters, static blocks the statics (by the first block id).
                    if (blocks.Length > 0) (BlockId(blocks) < STATIC_BLOCK_ID ? _current : _statics).Add(blocks);
                    if (command == PacketSubCmd.REQ_UNIT_PARAMETER_SEND_STATIC2)
                    {
                        StaticTimeStamp = timestamp;
                        data = new byte[] { ControlParameterSelector.STATICS };
                    }
                    else
                    {
                        CurrentTimeStamp = timestamp;
                    }
                }
                else if (command == PacketSubCmd.REQ_UNIT_PARAMETER_STORE_STATIC)
                {
                    StaticTimeStamp = timestamp;
                }
                else if (command == PacketSubCmd.REQ_UNIT_PARAMETER_SEND_PRESET)
                {
                    if (b1 < 1 || b1 > 32) return TcpCommConstant.CommandResultValueENUM.ParameterError;
                    _presets[b1] = blocks;
                    _presetTimeStamps[b1 - 1] = timestamp;
                    data = new byte[] { b1 };
                }
                else if (command == PacketSubCmd.REQ_UNIT_PARAMETER_SEND_SYSTEM)
                {
                    // Split into 32 preset records and 64 bundle records; the rest is the system block.
                    if (blocks.Length < 32 * PRESET_RECORD_SIZE + 64 * BUNDLE_RECORD_SIZE) return TcpCommConstant.CommandResultValueENUM.ParameterError;
                    int offset = Split(blocks, Split(blocks, 0, _presetRecords, PRESET_RECORD_SIZE), _bundleRecords, BUNDLE_RECORD_SIZE);
                    _systemBlock = blocks.Skip(offset).ToArray();
                    SystemTimeStamp = timestamp;
                    data = new byte[] { ControlParameterSelector.SYSTEM };
                }
                else if (command == PacketSubCmd.REQ_UNIT_PARAMETER_RECEIVE_PRESET)
                {
                    if (b1 < 1 || b1 > 32) return TcpCommConstant.CommandResultValueENUM.ParameterError;
                    data = ParameterAnswer(b1, GetPresetBlocks(b1));
                }
                else if (command == PacketSubCmd.REQ_UNIT_PARAMETER_RECEIVE_STATIC)
                {
                    data = ParameterAnswer(ControlParameterSelector.STATICS, Concat(_statics));
                }
                else if (command == PacketSubCmd.REQ_UNIT_PARAMETER_RECEIVE_SYSTEM)
                {
                    // The system data is answered without a selector, as it was sent.
                    data = GetSystem();
                }
                else if (command == PacketSubCmd.REQ_UNIT_CTRL_MUTE_ALL)
                {
                    MuteAll = b1;
                }
                else if (command == PacketSubCmd.REQ_UNIT_CTRL_MUTE_STACK)
                {
                    MuteStack = b1;
                }
                else if (command == PacketSubCmd.REQ_UNIT_CTRL_MUTE_SPEAKER)
                {
                    MuteSpeaker = b1;
                }
                else if (command == PacketSubCmd.REQ_UNIT_CTRL_MUTE_UNIT)
                {
                    if (hasAttributes) Array.Copy(payload, 0, DriverMutes, 0, DriverMutes.Length);
                }
                else if (command == PacketSubCmd.REQ_UNIT_LOAD_PRESET)
                {
                    // The preset becomes the current parameters; the answer carries them.
                    if (b1 < 1 || b1 > 32) return TcpCommConstant.CommandResultValueENUM.ParameterError;
                    _current = new List<byte[]> { GetPresetBlocks(b1) };
                    CurrentPresetNo = b1;
                    CurrentTimeStamp = _presetTimeStamps[b1 - 1];
                    data = ParameterAnswer(b1, Concat(_current));
                }
                else if (command == PacketSubCmd.REQ_UNIT_STORE_PRESET)
                {
                    if (b1 < 1 || b1 > 32) return TcpCommConstant.CommandResultValueENUM.ParameterError;
                    _presets[b1] = Concat(_current);
                    _presetTimeStamps[b1 - 1] = timestamp;
                    CurrentPresetNo = b1;
                    CurrentTimeStamp = timestamp;
                }
                else if (command == PacketSubCmd.REQ_UNIT_TRASH_PRESET ||
                         command == PacketSubCmd.REQ_UNIT_TRASH_PRESET_INDIV)
                {
                    // The edits of the current parameters are dropped and the preset is reloaded
                    // (as SpkManager.TrashPreset does in the project); the individual variant may
                    // carry the program's current parameters, which then become the current ones.
                    if (b1 < 1 || b1 > 32) return TcpCommConstant.CommandResultValueENUM.ParameterError;
                    bool isCarried = command == PacketSubCmd.REQ_UNIT_TRASH_PRESET_INDIV && blocks.Length > 0;
                    _current = new List<byte[]> { isCarried ? blocks : GetPresetBlocks(b1) };
                    CurrentPresetNo = b1;
                    CurrentTimeStamp = _presetTimeStamps[b1 - 1];
                    data = ParameterAnswer(b1, Concat(_current));
                }
                else if (command == PacketSubCmd.REQ_UNIT_SEND_PRESET_MISMATCH)
                {
                    // The preset number changes; the program's current parameters, if carried,
                    // become the current ones.
                    if (b1 < 1 || b1 > 32) return TcpCommConstant.CommandResultValueENUM.ParameterError;
                    if (blocks.Length > 0) _current = new List<byte[]> { blocks };
                    CurrentPresetNo = b1;
                    data = ParameterAnswer(b1, Concat(_current));
                }
                else if (command == PacketSubCmd.REQ_SPEAKER_EXEC_BLINK_LED)
                {
                    Led = b1;
                }
                else if (command == PacketSubCmd.REQ_UPDATE_SYSTEM_TIMESTAMP ||
                         command == PacketSubCmd.REQ_REGISTER_SYSTEM_PARAMETER)
                {
                    SystemTimeStamp = timestamp;
                }
                else if (command == PacketSubCmd.REQ_TRANSFER_PRESET_NAME)
                {
                    // The name field replaces the one of the preset's record.
                    if (b1 < 1 || b1 > 32 || blocks.Length != 2 + NAME_SIZE) return TcpCommConstant.CommandResultValueENUM.ParameterError;
                    Array.Copy(blocks, 0, _presetRecords[b1 - 1], 2, blocks.Length);
                }
                else if (command == PacketSubCmd.REQ_TRANSFER_BUNDLE_UNITNAME)
                {
                    // The record replaces the bundle record of its id (byte 0).
                    if (blocks.Length != BUNDLE_RECORD_SIZE || blocks[0] < 1 || blocks[0] > 64) return TcpCommConstant.CommandResultValueENUM.ParameterError;
                    _bundleRecords[blocks[0] - 1] = blocks;
                }
                else if (command == PacketSubCmd.REQ_DOWNLOAD_SYSTEM_PARAMETER)
                {
                    if (blocks.Length < SYSTEM_BLOCK_HEADER_SIZE) return TcpCommConstant.CommandResultValueENUM.ParameterError;
                    _systemBlock = blocks;
                }
                else if (command == PacketSubCmd.REQ_UNIT_UPDATE_FIRM)
                {
                    // Update mode entered (0); the firmware then comes by FTP.
                    FirmwareFile = null;
                    data = new byte[] { 0 };
                }
                else if (command == PacketSubCmd.REQ_UNIT_FTP_COMPLETE)
                {
                    if (FirmwareFile == null) return TcpCommConstant.CommandResultValueENUM.CommandFailure;
                }
                else if (command == PacketSubCmd.REQ_UNIT_CHECK_BINARY ||
                         command == PacketSubCmd.REQ_UNIT_CHECK_FLUSH)
                {
                    // 1: the received file checked / written; once written, the unit runs the current version.
                    data = new byte[] { (byte)(FirmwareFile != null && FirmwareFile.Length > 0 ? 1 : 2) };
                    if (command == PacketSubCmd.REQ_UNIT_CHECK_FLUSH && data[0] == 1) FirmwareVersion = CurrentFirmwareVersion;
                }
                // Any other request (setup) is acknowledged.
            }
            return TcpCommConstant.CommandResultValueENUM.Success;
        }

        private byte[] GetPresetBlocks(byte preset_no)
        {
            byte[] preset;
            return _presets.TryGetValue(preset_no, out preset) ? preset : new byte[0];
        }

        /// <summary>
        /// Parameter download answer: the preset number (or selector), a reserved byte, the blocks.
        /// </summary>
        private static byte[] ParameterAnswer(byte preset_no, byte[] blocks)
        {
            return new byte[] { preset_no, 0 }.Concat(blocks).ToArray();
        }

        private static byte[] Concat(IEnumerable<byte[]> blocks)
        {
            return blocks.SelectMany(block => block).ToArray();
        }

        private static ushort BlockId(byte[] block)
        {
            ushort id;
            if (block == null || HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out id, block, 0) != 0) return 0xFFFF;
            return id;
        }

        /// <summary>
        /// Speaker check answer (512 bytes): unit type (1 main speaker, 0 the others), firmware
        /// version (32 bits), unit id (16 bits), stack link position, master and main IP, five
        /// names (master stack, master speaker, stack, main speaker, speaker), as
        /// NotifyCheckSpeaker takes them. The stack is the system name; its main speaker is the
        /// master.
        /// </summary>
        private byte[] SpeakerCheckAnswer()
        {
            SpeakerUnit main = MainUnit ?? this;
            var data = new byte[512];
            int offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16((ushort)(main == this ? 1 : 0), data, 0);
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(FirmwareVersion, data, offset);
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16((ushort)UnitId, data, offset);
            Array.Copy(StackLink, 0, data, offset, 6);
            offset += 6;
            Array.Copy(main.Address.GetAddressBytes(), 0, data, offset, 4);
            offset += 4;
            Array.Copy(main.Address.GetAddressBytes(), 0, data, offset, 4);
            offset += 4;
            foreach (string name in new[] { SystemName, main.Name, SystemName, main.Name, Name })
            {
                offset = ConvertControlFormatProcessor.FormattingStringBlock(NAME_SIZE, name, data, offset);
            }
            return data;
        }

        /// <summary>
        /// Sync state answer: current preset, 32 preset timestamps, current/static/system
        /// timestamps, mute state, the static cobra block and the 32 steering simulation blocks
        /// (presets 1..32, zero: the program sends none).
        /// </summary>
        private byte[] SyncStateAnswer()
        {
            var data = new List<byte>();
            var word = new byte[8];
            data.Add(CurrentPresetNo);
            foreach (ulong ts in _presetTimeStamps.Concat(new[] { CurrentTimeStamp, StaticTimeStamp, SystemTimeStamp }))
            {
                HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(ts, word, 0);
                data.AddRange(word);
            }
            data.Add(MuteAll);
            data.Add(0);                // talk number
            data.Add(1);                // speaker power
            data.AddRange(DriverMutes);
            data.Add(0);
            data.Add(0);
            // The static cobra block leads the statics sent (ControlParameterFormatStaticCobraConfiguration).
            data.AddRange((FindBlock(ControlParameterSelector.STATIC_COBRA) ?? BlockOf(ControlParameterSelector.STATIC_COBRA, 3)).Take(2 + 3));
            for (byte filter = 1; filter <= 32; filter++)
            {
                data.Add(filter);
                data.Add(0);
                data.AddRange(BlockOf(ControlParameterSelector.STEERING_SIMULATION, ControlParameterSelector.STEERING_SIMULATION_SIZE));
            }
            return data.ToArray();
        }

        /// <summary>
        /// System data records of a unit that was never sent any, as the system download lays
        /// them out (FilterParameterCallback): numbered 1..count, empty names, zero values.
        /// </summary>
        private static byte[][] EmptyRecords(int count, int size)
        {
            var records = new byte[count][];
            for (int i = 0; i < count; i++)
            {
                records[i] = new byte[size];
                records[i][0] = (byte)(i + 1);
            }
            return records;
        }

        /// <summary>
        /// Fills the records with the data's consecutive parts of this size from the offset;
        /// returns the offset after them.
        /// </summary>
        private static int Split(byte[] data, int offset, byte[][] records, int size)
        {
            for (int i = 0; i < records.Length; i++, offset += size)
            {
                records[i] = new byte[size];
                Array.Copy(data, offset, records[i], 0, size);
            }
            return offset;
        }

        private static byte[] BlockOf(ushort block_id, int size)
        {
            var block = new byte[2 + size];
            HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(block_id, block, 0);
            return block;
        }
        #endregion

        /// <summary>
        /// Applies the written IP address (at the reset after an IP setting).
        /// </summary>
        internal void WriteAddress(IPAddress address, IPAddress mask, IPAddress gateway, string name, string system_name)
        {
            lock (_lock)
            {
                WrittenAddress = address;
                SubnetMask = mask;
                Gateway = gateway;
                Name = name;
                SystemName = system_name;
            }
        }

        internal void Reset()
        {
            IPAddress address;
            lock (_lock) address = WrittenAddress;
            if (address == null || address.Equals(Address)) return;
            Stop();
            Address = address;
            Start();
        }

        internal void SetLed(byte led)
        {
            lock (_lock) Led = led;
        }
    }
}
