using System;
using System.IO;
using System.Net;
using System.Threading;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.ViewModels;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Interface;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using MELDARIA.SpeakerStandIn;
using Xunit;

namespace ALControl.Tests
{
    // The Communication menu's jobs as the program joins them: the library is prepared as App does
    // (MainControlProcessor's Prepare, which wires the engine's own callbacks and reads the shipped
    // application.cfg, then PrepareOnline), against stand-in units on a loopback subnet of this run.
    // No Application runs here (tests/PresentationFramework), so the entity lists that WpfUtility
    // fills on the UI thread stay empty: the results are read from the library's unit list.
    [Collection("MainControlProcessor")]
    public class CommunicationTests : IDisposable
    {
        static readonly int Net = System.Diagnostics.Process.GetCurrentProcess().Id;
        static readonly IPAddress Pc = Loopback(1);

        static IPAddress Loopback(int host)
        {
            return new IPAddress(new byte[] { 127, (byte)(1 + Net % 250), (byte)(Net / 250 % 250), (byte)host });
        }

        static IMainControlProcessor Lib
        {
            get { return MainControlProcessor.GetInstance().Interface; }
        }

        static ISpeakerUnitProcessor Units
        {
            get { return MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface; }
        }

        public CommunicationTests()
        {
            Lib.Prepare();
            ModelFacade.PrepareOnline();
            var config = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.NetworkConfig;
            config.UdpCommRemoteAddress = Pc.ToString();
            config.NetworkScanCnt = 2;
            config.NetworkScanInterval = 300;
            Units.ClearSpeakerUnitList();
        }

        public void Dispose()
        {
            MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.ClearTcpSessions();
            Units.ClearSpeakerUnitList();
        }

        /// <summary>
        /// Starts a job and waits for the completion of its transaction.
        /// </summary>
        static void Run(ALControlLibIF.TransactionTypeENUM transaction, Action begin, int seconds = 15)
        {
            using (var done = new ManualResetEvent(false))
            {
                EngineTransactionCompleteHandler complete = (id, type, result) =>
                {
                    if (type == (uint)transaction) done.Set();
                };
                Lib.TransactionComplete += complete;
                try
                {
                    begin();
                    Assert.True(done.WaitOne(seconds * 1000), transaction + " did not complete");
                }
                finally
                {
                    Lib.TransactionComplete -= complete;
                }
            }
        }

        /// <summary>
        /// Scans as the connection wizard does.
        /// </summary>
        static void Scan()
        {
            Run(ALControlLibIF.TransactionTypeENUM.UdpNetworkScanning, () => Assert.True(ModelFacade.BeginGettingUnitIPList(Pc)));
        }

        static SpeakerUnitInformation Listed(IPAddress address)
        {
            return Units.FindIpDevice(UtilityProcessor.ConvertIpAddress2UnsignedInteger32(address));
        }

        [Fact]
        public void ScanListsTheStandInByTheShippedProductListAndLeavesOutAnUnknownModel()
        {
            using (var standIn = new SpeakerStandIn(Pc, 35286,
                new SpeakerUnit(Loopback(7), 0x00A0B0C0D007UL, 7),
                new SpeakerUnit(Loopback(8), 0x00A0B0C0D008UL, 8) { ModelName = "UNKNOWN" }))
            {
                standIn.Start();

                Scan();

                Assert.NotNull(Listed(Loopback(7)));
                Assert.Null(Listed(Loopback(8)));
            }
        }

        /// <summary>
        /// Connects as the shell's Connect (false tells that the Online requests are queued), then
        /// checks the units as the check dialog that follows it does.
        /// </summary>
        static SpeakerUnitInformation ConnectAndCheck(IPAddress address)
        {
            Scan();
            Run(ALControlLibIF.TransactionTypeENUM.Online, () => Assert.False(ModelFacade.BeginOpenConnection()));
            Assert.True(MainControlProcessor.GetInstance().TcpNetworkProcessorInterface.IsConnected(Listed(address).SpeakerDeviceId));
            Run(ALControlLibIF.TransactionTypeENUM.CheckSpeaker, () => Assert.False(ModelFacade.BeginCheckSpeaker()));
            return Listed(address);
        }

        [Fact]
        public void ConnectBringsTheScannedUnitOnlineAndChecksIt()
        {
            using (var standIn = new SpeakerStandIn(Pc, 35286, new SpeakerUnit(Loopback(9), 0x00A0B0C0D009UL, 77)))
            {
                standIn.Start();

                SpeakerUnitInformation unit = ConnectAndCheck(Loopback(9));

                Assert.Equal(SpeakerStatusConstant.UnitCheckStatusENUM.CheckCompleted, unit.JobStatus.UnitCheckStatus);
                Assert.Equal(77, unit.UnitIdInfo.UnitId);
            }
        }

        [Fact]
        public void FirmwareUpdateBringsAnOlderUnitToTheCurrentVersion()
        {
            using (var standIn = new SpeakerStandIn(Pc, 35286, new SpeakerUnit(Loopback(10), 0x00A0B0C0D00AUL, 10) { FirmwareVersion = 0x0000 }))
            {
                standIn.Start();
                SpeakerUnitInformation unit = ConnectAndCheck(Loopback(10));
                Assert.Equal(SpeakerStatusConstant.UnitCheckStatusENUM.VersionError, unit.JobStatus.UnitCheckStatus);

                // As the wizard's firmware page: the shipped firmware.dat goes by FTP, is checked and
                // written, and the unit is reconnected after its reload and checked.
                Run(ALControlLibIF.TransactionTypeENUM.FwUploading, () => Assert.False(ModelFacade.BeginUpdateFirmware(unit.SpeakerDeviceId)), 30);
                Assert.Equal(File.ReadAllBytes("firmware.dat"), standIn.Units[0].FirmwareFile);

                Run(ALControlLibIF.TransactionTypeENUM.CheckSpeaker, () => Assert.False(ModelFacade.BeginCheckSpeaker()));
                Assert.Equal(SpeakerStatusConstant.UnitCheckStatusENUM.CheckCompleted, unit.JobStatus.UnitCheckStatus);
            }
        }

        [Fact]
        public void BulkSendIsRefusedWhileOffline()
        {
            var shell = new ShellViewModel();

            Assert.False(ModelFacade.IsOnline);
            Assert.False(shell.BulkTxCommand.CanExecute);
            Assert.False(shell.DisconnectCommand.CanExecute);
            Assert.True(shell.ConnectCommand.CanExecute);
        }
    }
}
