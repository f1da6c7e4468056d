using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SpeakerControlProcessorSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using MELDARIA.SpeakerStandIn;
using Xunit;

namespace ALControl.Tests
{
    // ALControlLib's network jobs against two stand-in units (stubs/SpeakerStandIn) on loopback: UDP goes to
    // 127.n.n.1 by the UdpCommRemoteAddress setting, the units listen on 127.n.n.2 and 127.n.n.3
    // (sync 35301, status 35302, FTP 21).
    // These tests drive the layer the Interface hands each job to,
    // MainControlProcessor.GetInstance().SpeakerControlProcessorInterface, with completion callbacks
    // in place of the engine's, as MainControlProcessorEngine.Prepare wires them (CommunicationTests
    // go through the engine's own).
    [Collection("MainControlProcessor")]
    public partial class NetworkTests : IDisposable
    {
        const string Model = "STANDIN";
        // A loopback subnet of this test process, so that runs side by side do not share ports.
        static readonly int Net = System.Diagnostics.Process.GetCurrentProcess().Id;
        /// <summary>
        /// Host 1 is the address the library's UDP is configured to; the units take hosts 2 and 3,
        /// and host 4 is the target of the IP change.
        /// </summary>
        static readonly IPAddress Pc = Loopback(1);
        static readonly IPAddress Ip2 = Loopback(2);
        static readonly IPAddress Ip3 = Loopback(3);

        static IPAddress Loopback(int host)
        {
            // Second octet is 1..250, third 0..249. For example, process id 12345 gives 1 + 95 =
            // 96 and 49, so 127.96.49.host. Ids equal modulo 62500 map to the same subnet.
            return new IPAddress(new byte[] { 127, (byte)(1 + Net % 250), (byte)(Net / 250 % 250), (byte)host });
        }

        /// <summary>
        /// Static, so ids keep rising across test instances in the process; the first id handed out
        /// is 1001.
        /// </summary>
        static int _requestId = 1000;

        readonly SpeakerStandIn _standIn;
        /// <summary>
        /// Result code and data per request id. Callbacks arrive on library threads, so every
        /// access locks the dictionary.
        /// </summary>
        readonly Dictionary<uint, Tuple<int, byte[]>> _completed = new Dictionary<uint, Tuple<int, byte[]>>();
        /// <summary>
        /// Every detect report is kept, repeats included, since a scan runs more than one round
        /// (NetworkScanCnt).
        /// </summary>
        readonly List<SpeakerStatusConstant.DetectedDeviceTAG> _detected = new List<SpeakerStatusConstant.DetectedDeviceTAG>();
        /// <summary>
        /// Preset number and bytes of each filter parameter report, added under a lock from the
        /// callback thread.
        /// </summary>
        readonly List<Tuple<byte, byte[]>> _received = new List<Tuple<byte, byte[]>>();
        /// <summary>
        /// Set by LinkProjectSpeaker so that Dispose can take it out of the project's speaker list
        /// again.
        /// </summary>
        SpkInformation _projectSpeaker;

        static ISpeakerControlProcessor Speakers
        {
            get { return MainControlProcessor.GetInstance().SpeakerControlProcessorInterface; }
        }

        static ProjectParameter Project
        {
            get { return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter; }
        }

        static ISpeakerUnitProcessor Units
        {
            get { return MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface; }
        }

        public NetworkTests()
        {
            // The config belongs to the shared MainControlProcessor singleton, so each test
            // instance sets it again. Small counts and intervals keep scans and IP changes short.
            var config = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.NetworkConfig;
            config.UdpCommRemoteAddress = Pc.ToString();
            config.NetworkScanCnt = 2;
            config.NetworkScanInterval = 300;
            config.IpChangingScanCnt = 2;
            config.IpChangingScanInterval = 300;
            config.IpChangingResetInterval = 300;

            // Every callback is set before Prepare. Ones the tests do not check get empty
            // handlers, and network status is forwarded to the unit list as connection status.
            Speakers.SetNotifyControlCompleteCallback(OnComplete);
            Speakers.SetNotifyDetectUnitCallback(OnDetect);
            Speakers.SetNotifyTcpDetectUnitCallback((device, ip) => { });
            Speakers.SetNotifyDetectCheckCompleteCallback((result, device, length, data) => { });
            Speakers.SetNotifyNetworkStatusCallback((device, status) => Units.NotifyConnectionStatus(device, status));
            Speakers.SetNotifyReconnectCallback((device, length, data) => { });
            Speakers.SetNotifyStatusCallback((device, status) => { });
            Speakers.SetNotifyFwUpdateStatusCallback((device, status) => { });
            Speakers.SetNotifyFilterParameterCallback((device, preset, length, data) => { lock (_received) _received.Add(Tuple.Create(preset, data)); });
            Speakers.SetNotifySendParameterCallback((device, preset, length, data) => { });
            Speakers.Prepare();
            Speakers.PrepareOnline();
            // An empty unit list at the start means device ids and the Last() of
            // AddUnitByIpConnectsToIt come from this test only.
            Units.ClearSpeakerUnitList();

            // Units get MAC addresses ending 02 and 03 and unit ids 2 and 3;
            // ConnectCheckAndDisconnect expects unit id 2 in Ip2's check answer.
            _standIn = new SpeakerStandIn(Pc, 35286,
                new SpeakerUnit(Ip2, 0x00A0B0C0D002UL, 2) { ModelName = Model },
                new SpeakerUnit(Ip3, 0x00A0B0C0D003UL, 3) { ModelName = Model });
            _standIn.Start();
        }

        public void Dispose()
        {
            if (_projectSpeaker != null) Project.SpkManager.ListSpkInformation.Remove(_projectSpeaker);
            Speakers.ClearTcpSessions();
            Speakers.Offline(NextRequest());
            Units.ClearSpeakerUnitList();
            _standIn.Dispose();
        }

        void OnComplete(int result, uint request_id, ushort device_id, int length, byte[] data)
        {
            // A second completion for the same id replaces the first.
            lock (_completed) _completed[request_id] = Tuple.Create(result, data);
        }

        // The engine's DetectSpeakerUnitCallback registers each reported unit the same way.
        void OnDetect(ref SpeakerStatusConstant.DetectedDeviceTAG info)
        {
            lock (_detected) _detected.Add(info);
            // The MAC check keeps repeated reports from the second scan round from registering a
            // unit twice.
            if (!Units.IsAlreadyDetected(info._mac)) Units.NotifyDetectedDevice(ref info);
        }

        static uint NextRequest()
        {
            // Increment returns the new value, so concurrent callers never get the same id.
            return (uint)Interlocked.Increment(ref _requestId);
        }

        /// <summary>
        /// Waits for the completion of the request and returns its result and data.
        /// </summary>
        Tuple<int, byte[]> WaitComplete(uint request_id, int seconds = 15)
        {
            Tuple<int, byte[]> done = null;
            // TryGetValue runs inside the lock and fills done through the closure. On timeout the
            // assertion throws with the request id, so a returned value is never null.
            Assert.True(WaitFor(() => { lock (_completed) return _completed.TryGetValue(request_id, out done); }, seconds),
                "request " + request_id + " did not complete");
            return done;
        }

        static bool WaitFor(Func<bool> condition, int seconds = 15)
        {
            // Polls every 50 ms against the wall clock. The condition is tested before the limit,
            // so one that is already true returns at once, and one that turns true at the last
            // poll still counts.
            DateTime limit = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > limit) return false;
                Thread.Sleep(50);
            }
            return true;
        }

        static ushort Const(string type, string name)
        {
            // Reads a public static field of a library type by name and converts its value to
            // ushort.
            var field = typeof(MainControlProcessor).Assembly.GetType(type).GetField(name);
            return Convert.ToUInt16(field.GetValue(null));
        }

        static ushort ControlId(string name)
        {
            return Const("MELDARIA.ALControlLib.Common.ControlId", name);
        }

        static ushort FunctionIndex(string name)
        {
            var type = typeof(MainControlProcessor).Assembly.GetType("MELDARIA.ALControlLib.Common.DeviceFunctionIndex");
            // Parses the enum member by name and converts its underlying value to ushort, as the
            // control requests expect in attr1.
            return Convert.ToUInt16(Enum.Parse(type, name));
        }

        /// <summary>
        /// A speaker of the project linked to the device, in the default circle.
        /// </summary>
        SpkInformation LinkProjectSpeaker(ushort device)
        {
            // The default circle must exist before GetDefaultCircle is read.
            Project.CircleManager.CreateDefaultCircle();
            _projectSpeaker = new SpkInformation();
            _projectSpeaker._idx = 900;
            // The link is made both ways: the speaker records the device, and the unit list maps
            // the device to speaker index 900.
            _projectSpeaker.LinkSpkInformation._spkID = device;
            Units.LinkDevice2Speaker(device, _projectSpeaker._idx);
            _projectSpeaker._circle = Project.CircleManager.GetDefaultCircle()._id;
            // The DSP and preset tests set values on the returned speaker before sending them.
            Project.SpkManager.ListSpkInformation.Add(_projectSpeaker);
            return _projectSpeaker;
        }

        SpeakerUnit StandIn(IPAddress address)
        {
            // Single throws unless exactly one unit has the address. After an IP change the old
            // address matches none, so IpSettingReachesTheUnit looks the unit up by MAC instead.
            return _standIn.Units.Single(unit => unit.Address.Equals(address));
        }

        /// <summary>
        /// Scans and returns the device id the library gave the unit at the address.
        /// </summary>
        ushort ScanFor(IPAddress address)
        {
            uint request = NextRequest();
            // Zero from SearchUnitUdp means the scan started; the completion's result is the
            // scan's own outcome.
            Assert.Equal(0, Speakers.SearchUnitUdp(request, Pc));
            Assert.Equal(0, WaitComplete(request).Item1);
            // The unit list is keyed by the address as a 32-bit integer, so the IPAddress is
            // converted first.
            SpeakerUnitInformation unit = Units.FindIpDevice(UtilityProcessor.ConvertIpAddress2UnsignedInteger32(address));
            Assert.NotNull(unit);
            return unit.SpeakerDeviceId;
        }

        /// <summary>
        /// Scans and connects the unit at the address (BeginOpenConnection does Online per unit).
        /// </summary>
        ushort Connect(IPAddress address)
        {
            ushort device = ScanFor(address);
            uint request = NextRequest();
            // Online opens the TCP session that IsConnected then reports.
            Assert.Equal(0, Speakers.Online(request, device, address));
            Assert.Equal(0, WaitComplete(request).Item1);
            return device;
        }

        int Control(ushort device, string control_id, ControlSpeakerParamTAG attr, out byte[] data)
        {
            uint request = NextRequest();
            // The control id is looked up by name; the result code and answer data come back
            // through the completion callback.
            Speakers.ControlSpeaker(request, device, ControlId(control_id), attr);
            var done = WaitComplete(request);
            data = done.Item2;
            return done.Item1;
        }

        [Fact]
        public void ScanFindsBothUnits()
        {
            uint request = NextRequest();
            Assert.Equal(0, Speakers.SearchUnitUdp(request, Pc));

            Assert.Equal(0, WaitComplete(request).Item1);
            lock (_detected)
            {
                // Distinct, since both scan rounds may report the same unit.
                var found = _detected.Select(info => info._ip).Distinct().ToList();
                Assert.Contains(UtilityProcessor.ConvertIpAddress2UnsignedInteger32(Ip2), found);
                Assert.Contains(UtilityProcessor.ConvertIpAddress2UnsignedInteger32(Ip3), found);
                Assert.All(_detected, info => Assert.Equal(Model, info._modelName));
            }
        }

        [Fact]
        public void IpSettingReachesTheUnit()
        {
            ushort device = ScanFor(Ip3);
            var update = Units.FindDevice(device).UpdateLanInfo;
            // ChangeIP reads the new address and name from the unit's UpdateLanInfo, so both are
            // set there first.
            update.IpAddress = UtilityProcessor.ConvertIpAddress2UnsignedInteger32(Loopback(4));
            update.SpeakerName = "Renamed";
            // A scan from an address this PC does not have fails at once and does not hold up the change.
            Assert.NotEqual(0, Speakers.SearchUnitUdp(NextRequest(), IPAddress.Parse("192.0.2.1")));

            uint request = NextRequest();
            Assert.Equal(0, Speakers.ChangeIP(request, Pc, device));

            // Written, then the unit is reset to take the new address.
            Assert.Equal(0, WaitComplete(request).Item1);
            SpeakerUnit unit = _standIn.Units.Single(item => item.MacAddress == 0x00A0B0C0D003UL);
            // The address changes only after the reset that follows completion, hence the extra
            // wait of up to 5 seconds.
            Assert.True(WaitFor(() => unit.Address.Equals(Loopback(4)), 5));
            Assert.Equal("Renamed", unit.Name);
        }

        [Fact]
        public void UnitIdSettingReachesTheUnit()
        {
            ushort device = Connect(Ip2);

            uint request = NextRequest();
            Assert.Equal(0, Speakers.UpdataUnitID(request, device, 42));

            Assert.Equal(0, WaitComplete(request).Item1);
            Assert.Equal(42u, StandIn(Ip2).UnitId);
        }

        [Fact]
        public void AddUnitByIpConnectsToIt()
        {
            uint request = NextRequest();
            // Adds a unit by its IP over TCP, with no UDP scan first.
            Speakers.SearchUnitTcp(request, Ip3);

            Assert.Equal(0, WaitComplete(request).Item1);
            // The unit list was emptied in the constructor, so the last entry is the one just
            // added.
            SpeakerUnitInformation added = Units.GetAllSpeakerUnitList().Last();
            Assert.True(MainControlProcessor.GetInstance().TcpNetworkProcessorInterface.IsConnected(added.SpeakerDeviceId));
        }

        [Fact]
        public void RefusedConnectionFailsAddUnit()
        {
            uint request = NextRequest();
            // Nothing listens on host 9, so the connection is refused and the completion result is
            // 1.
            Speakers.SearchUnitTcp(request, Loopback(9));

            Assert.Equal(1, WaitComplete(request).Item1);
        }

        [Fact]
        public void ConnectCheckAndDisconnect()
        {
            ushort device = Connect(Ip2);
            Assert.True(MainControlProcessor.GetInstance().TcpNetworkProcessorInterface.IsConnected(device));

            byte[] data;
            // The check request carries the unit's address as a 32-bit integer.
            var attr = new ControlSpeakerParamTAG { iattr1 = UtilityProcessor.ConvertIpAddress2UnsignedInteger32(Ip2) };
            Assert.Equal(0, Control(device, "CHECK_SPEAKER", attr, out data));
            // The 512-byte speaker check answer carries the 32-bit firmware version after the web
            // port, then the 16-bit unit id.
            Assert.Equal(512, data.Length);
            // Bytes 2 to 5 big-endian; 0x0100 means data[4] = 1 and the other three are 0. Bytes 6
            // and 7 give 2, Ip2's unit id.
            Assert.Equal(0x0100, (data[2] << 24) | (data[3] << 16) | (data[4] << 8) | data[5]);
            Assert.Equal(2, (data[6] << 8) | data[7]);

            // The session closes at once, with no completion to wait for.
            Speakers.ClearTcpSession(device);
            Assert.False(MainControlProcessor.GetInstance().TcpNetworkProcessorInterface.IsConnected(device));
        }

        [Fact]
        public void LedBlinkReachesTheUnit()
        {
            ushort device = Connect(Ip3);

            byte[] data;
            Assert.Equal(0, Control(device, "BLINK_LED", new ControlSpeakerParamTAG { attr1 = 1 }, out data));

            Assert.Equal(1, StandIn(Ip3).Led);
        }

        [Fact]
        public void PresetStoreAndTrashReachTheUnit()
        {
            ushort device = Connect(Ip2);
            byte[] data;

            Assert.Equal(0, Control(device, "STORE_PRESET", new ControlSpeakerParamTAG { attr1 = 3, ulattr = 0x0102030405060708UL }, out data));
            Assert.Equal(0x0102030405060708UL, StandIn(Ip2).GetPresetTimeStamp(3));

            // Trash drops the unit's current edits and reloads the preset.
            Assert.Equal(0, Control(device, "LOAD_PRESET", new ControlSpeakerParamTAG { attr1 = 4 }, out data));
            Assert.Equal(0, Control(device, "TRASH_PRESET", new ControlSpeakerParamTAG { attr1 = 3 }, out data));
            Assert.Equal(3, StandIn(Ip2).CurrentPresetNo);
            Assert.Equal(0x0102030405060708UL, StandIn(Ip2).CurrentTimeStamp);
        }

        [Fact]
        public void UnitThatDoesNotAnswerFailsTheRequest()
        {
            ushort device = Connect(Ip3);
            StandIn(Ip3).IsSilent = true;

            uint request = NextRequest();
            Speakers.ControlSpeaker(request, device, ControlId("BLINK_LED"), new ControlSpeakerParamTAG { attr1 = 1 });

            // SyncCommTimeout (2 s) on the session's one-second timer.
            Assert.Equal(1, WaitComplete(request, 10).Item1);
        }

        [Fact]
        public void DspChangeReachesTheUnit()
        {
            ushort device = Connect(Ip3);
            // The gain is set on the linked speaker's configuration, which the CONTROL_FILTER
            // request for the gain index then sends.
            LinkProjectSpeaker(device).SpkConfigure.SpkGainConfigure.Gain = -123;

            byte[] data;
            var attr = new ControlSpeakerParamTAG { attr1 = FunctionIndex("FUNC_SRD_08_INPUT_GAIN") };
            Assert.Equal(0, Control(device, "CONTROL_FILTER", attr, out data));

            // The gain block: block id, signed gain in network order, polarity.
            byte[] block = StandIn(Ip3).FindBlock(FunctionIndex("FUNC_SRD_08_INPUT_GAIN"));
            Assert.NotNull(block);
            // -123 travels as 0xFF85: block[2] = 0xFF, block[3] = 0x85. Combined as an int that is
            // 65413, and the cast to short gives -123.
            Assert.Equal((short)-123, (short)((block[2] << 8) | block[3]));
        }

        [Fact]
        public void PresetNameAndPowerOnMemoryReachTheUnit()
        {
            ushort device = Connect(Ip2);
            LinkProjectSpeaker(device);
            // Preset 5 of the default circle gets a name, and power-on memory points at preset 5.
            Project.CircleManager.GetDefaultCircle().PresetManager.SetPresetName(5, "Evening");
            Project.StaticParameterManager.PowerOnMemoryConfigure.Pom = 5;
            byte[] data;

            Assert.Equal(0, Control(device, "UPLOAD_PRESET_NAME", new ControlSpeakerParamTAG { attr1 = 5 }, out data));
            Assert.Equal("Evening", StandIn(Ip2).GetPresetName(5));

            // ulattr 77 becomes the unit's static time stamp; block[2] holds the power-on memory
            // preset, 5.
            var attr = new ControlSpeakerParamTAG { attr1 = FunctionIndex("FUNC_SRD_08_POWER_ON_MEMORY_SET"), ulattr = 77 };
            Assert.Equal(0, Control(device, "CONTROL_STATIC", attr, out data));
            byte[] block = StandIn(Ip2).FindBlock(FunctionIndex("FUNC_SRD_08_POWER_ON_MEMORY_SET"));
            Assert.Equal(5, block[2]);
            Assert.Equal(77UL, StandIn(Ip2).StaticTimeStamp);
        }

        /// <summary>
        /// The sync state answer takes six packages; the unit sends them last first, as the
        /// receiving side may hand them over in any order, and the answer is taken by package ID.
        /// </summary>
        [Fact]
        public void AnswerPackagesAreTakenInTheOrderOfTheirPackageId()
        {
            // Set before connecting, so every answer of the session arrives with its packages
            // reversed.
            StandIn(Ip2).IsAnswerReversed = true;
            ushort device = Connect(Ip2);

            uint request = NextRequest();
            Assert.Equal(0, Speakers.CheckSync(request, device));
            Tuple<int, byte[]> done = WaitComplete(request);

            // Current preset, 35 time stamps, mute state, static cobra block, 32 steering blocks.
            Assert.Equal(0, done.Item1);
            // Each steering block is 156 bytes, so the total is 1 + 280 + 3 + 8 + 2 + 5 + 4992 =
            // 5291.
            const int steering = 2 + 2 + 152;
            Assert.Equal(1 + 35 * 8 + 3 + 8 + 2 + 5 + 32 * steering, done.Item2.Length);
            // The first byte, the current preset, reads 1, and the last block's first byte reads
            // 32. Both ends land in place only if the packages were joined by package ID.
            Assert.Equal(1, done.Item2[0]);
            Assert.Equal(32, done.Item2[done.Item2.Length - steering]);
        }
    }
}
