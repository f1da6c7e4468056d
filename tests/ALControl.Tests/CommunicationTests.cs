using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.ViewModels;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.Interface;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using MELDARIA.SpeakerStandIn;
using Xunit;

namespace ALControl.Tests
{
    // The Communication menu's jobs as the program joins them: the library is prepared as App does
    // (MainControlProcessor's Prepare, which wires the engine's own callbacks and reads the shipped
    // application.cfg, then PrepareOnline), against stand-in units on a loopback subnet of this run.
    // No Application runs here (tests/PresentationFramework), so the entity lists that WpfUtility
    // fills on the UI thread stay empty: the results are read from the library's unit list and the
    // project parameters.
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
            Lib.CreateProject();
        }

        static ProjectParameter Project
        {
            get { return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter; }
        }

        /// <summary>
        /// Starts a job, waits for the completion of its transaction and returns its result.
        /// </summary>
        static int Run(ALControlLibIF.TransactionTypeENUM transaction, Action begin, int seconds = 15)
        {
            int completed = int.MinValue;
            using (var done = new ManualResetEvent(false))
            {
                EngineTransactionCompleteHandler complete = (id, type, result) =>
                {
                    if (type != (uint)transaction) return;
                    completed = result;
                    done.Set();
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
            return completed;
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

        /// <summary>
        /// Two units started together: one stack, unit 1 its main speaker (unit IDs 1 and 2).
        /// </summary>
        static SpeakerStandIn OneStackOfTwoUnits()
        {
            return new SpeakerStandIn(Pc, 35286, new SpeakerUnit(Loopback(11), 0x00A0B0C0D011UL, 1), new SpeakerUnit(Loopback(12), 0x00A0B0C0D012UL, 2));
        }

        /// <summary>
        /// Connects a new project of one stack of two speakers (IDs 1 and 2) as the shell goes:
        /// Online, the connection check (planned units for the project's speakers, which do not
        /// answer), the connection wizard's end (those units deleted from its list, Finish links
        /// the speakers to the units), then the communication dialog's sync check, whose result
        /// is returned.
        /// </summary>
        static int ConnectProjectOfOneStack()
        {
            Assert.True(Lib.CreateProject());
            Lib.AddNewStack("Stack", "Unit1", "Unit2");
            Scan();
            Run(ALControlLibIF.TransactionTypeENUM.Online, () => Assert.False(ModelFacade.BeginOpenConnection()));
            ModelFacade.StartCheckingConnection();
            Assert.True(ModelFacade.MakeSpeakerUnitInformation());
            Run(ALControlLibIF.TransactionTypeENUM.CheckSpeaker, () => Assert.False(ModelFacade.BeginCheckSpeaker()));
            ModelFacade.EndCheckingConnection();
            foreach (SpeakerUnitInformation planned in Units.GetOnlinizeUnitList().Where(unit => unit.JobStatus.UnitCheckStatus == SpeakerStatusConstant.UnitCheckStatusENUM.CommError).ToList())
            {
                ModelFacade.DeleteUnit(planned.SpeakerDeviceId);
            }
            Assert.True(ModelFacade.LinkSpeaker());
            ModelFacade.StartCommunication();
            return Run(ALControlLibIF.TransactionTypeENUM.SynchronizeChecking, () => Assert.False(ModelFacade.BeginSynchronizeCheck()));
        }

        [Fact]
        public void ConnectSynchronizesTheUnitsOfOneStack()
        {
            using (var standIn = OneStackOfTwoUnits())
            {
                standIn.Start();

                Assert.Equal(0, ConnectProjectOfOneStack());

                // The new project differs from the units: the dialog's Refresh sends it, and with
                // nothing left to synchronize the dialog reaches SyncComplete.
                Assert.True(ModelFacade.IsNeedSync());
                Assert.Equal(0, Run(ALControlLibIF.TransactionTypeENUM.Synchronization, () => Assert.False(ModelFacade.BeginSynchronize()), 30));
                Assert.False(ModelFacade.IsNeedSync());
            }
        }

        /// <summary>
        /// Connects and synchronizes the new project of one stack, and closes the communication
        /// dialog with the units online.
        /// </summary>
        static void ConnectAndSynchronizeProjectOfOneStack()
        {
                Assert.Equal(0, ConnectProjectOfOneStack());
                Assert.Equal(0, Run(ALControlLibIF.TransactionTypeENUM.Synchronization, () => Assert.False(ModelFacade.BeginSynchronize()), 30));
                ModelFacade.EndCommunication();
                ModelFacade.IsOnline = true;
        }

        [Fact]
        public void BulkSendThenBulkReceiveBringTheStackAndItsSettingsIntoANewProject()
        {
            using (var standIn = OneStackOfTwoUnits())
            {
                standIn.Start();
                ConnectAndSynchronizeProjectOfOneStack();

                // Bulk send, with settings of preset 1 (the second speaker's DSP, the stack's
                // mixer), a preset name, a bundle and a log filter.
                SpkConfigure preset = Project.SpkManager.ListFind(2).PresetManager.SpkConfig[0];
                preset.SpkGainConfigure.Gain = -70;
                preset.SpkDelayConfigure.Delay = 480;
                FaderOfPreset1().Param[1]._fader = -20;
                Project.CircleManager.GetDefaultCircle().PresetManager.SetPresetName(1, "Hall & <Stage>");
                Project.CobraNetManager.ListFind(3)._bundle = 300;
                Project.CobraNetManager.ListFind(3)._name = "Front";
                Project.LogFilteringParameter._moveStack = 7;
                ModelFacade.StartCommunication();
                Assert.Equal(0, Run(ALControlLibIF.TransactionTypeENUM.BulkUploading, () => Assert.False(ModelFacade.BeginBulkUpload()), 30));
                ModelFacade.EndCommunication();
                Run(ALControlLibIF.TransactionTypeENUM.Offline, () => ModelFacade.BeginCloseConnection());
                ModelFacade.PrepareOnline();

                // Bulk receive into a new project. The UI-thread step that follows each unit's
                // speaker check after the scan (OnFindSpeakerComplete: WpfUtility.Invoke of
                // AddBulkUnitList) does not run without an Application, so it is done here.
                Assert.True(ModelFacade.CreateProject());
                ModelFacade.StartReceiveBulk();
                Run(ALControlLibIF.TransactionTypeENUM.UdpFindSpeaker, () => Assert.True(ModelFacade.BeginGettingReceiveBulkList(Pc)));
                for (int i = 0; i < 100 && Units.GetOnlinizeUnitList().Count(unit => unit.JobStatus.IsUnitCheckCompleted) < 2; i++)
                {
                    Thread.Sleep(100);
                }
                var bulkUnits = (ReceiveBulkEntityManager)typeof(ProjectEntity).GetField("_bulkUnits", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ModelFacade.ProjectEntity);
                foreach (SpeakerUnitInformation unit in Units.GetOnlinizeUnitList())
                {
                    Assert.True(Units.AddBulkUnitList(bulkUnits, unit.SpeakerDeviceId));
                }
                Assert.Equal(2, ModelFacade.ProjectEntity.ReceiveBulkList.Count);
                Assert.Equal(ALControlLibIF.SpeakerInformationState.Normal, ModelFacade.CheckSpeakerInformation());
                Assert.True(ModelFacade.MakeSystemStructure());
                ModelFacade.EndReceiveBulk(true);
                StackInformation stack = Project.StackManager.ListStackInformation.Single();
                Assert.Equal(new ushort[] { 1, 2 }, stack._speaker.Take(stack._speakerCnt));

                ModelFacade.StartCommunication();
                Assert.Equal(0, Run(ALControlLibIF.TransactionTypeENUM.SynchronizeChecking, () => Assert.False(ModelFacade.BeginSynchronizeCheck())));
                Assert.Equal(0, Run(ALControlLibIF.TransactionTypeENUM.BulkDownloading, () => Assert.False(ModelFacade.BeginBulkDownload()), 30));
                Assert.False(ModelFacade.IsNeedSync());
                preset = Project.SpkManager.ListFind(2).PresetManager.SpkConfig[0];
                Assert.Equal((short)-70, preset.SpkGainConfigure.Gain);
                Assert.Equal(480, preset.SpkDelayConfigure.Delay);
                Assert.Equal(-20, FaderOfPreset1().Param[1]._fader);
                Assert.Equal("Hall & <Stage>", Project.CircleManager.GetDefaultCircle().PresetManager.GetPresetName(1));
                Assert.Equal(300, Project.CobraNetManager.ListFind(3)._bundle);
                Assert.Equal("Front", Project.CobraNetManager.ListFind(3)._name);
                Assert.Equal(7, Project.LogFilteringParameter._moveStack);
            }
        }

        static MixerFaderConfigure FaderOfPreset1()
        {
            return Project.StackManager.ListStackInformation.Single().RoutingManager.RoutingPresetManager.RoutingConfigure[0].RouteMixerConfigure.MixerFaderConfigure;
        }

        [Fact]
        public void MixerBundleAndLogEditsOnlineReachTheUnit()
        {
            using (var standIn = OneStackOfTwoUnits())
            {
                standIn.Start();
                ConnectAndSynchronizeProjectOfOneStack();

                // As the editors do: the stack's first input fader and automix gate, bundle 6's number in the
                // bundle dialog, the "store preset" operation log filter.
                FaderEntity fader = Lib.GetStack(Project.StackManager.ListStackInformation.Single()._id).FaderInEntities[0];
                fader.Fader = -12;
                Run(ALControlLibIF.TransactionTypeENUM.RealTimeCommunicating, () => Assert.True(Lib.RequestByControl(fader)));
                AutomixEntity automix = Lib.GetStack(Project.StackManager.ListStackInformation.Single()._id).AutomixInEntities[0];
                automix.GateThresh = -25;
                Run(ALControlLibIF.TransactionTypeENUM.RealTimeCommunicating, () => Assert.True(Lib.RequestByControl(automix)));
                ModelFacade.StartBundleRxEdit()[5].InputNumber = 300;
                Run(ALControlLibIF.TransactionTypeENUM.RealTimeCommunicating, () => Assert.True(ModelFacade.EndBundleRxEdit(true)));
                LogFilterEntity store = ModelFacade.StartOperationLogFilterEdit().Single(filter => filter.FilterID == LogFilterID.SavePreset);
                bool isOutput = !store.IsOutput;
                store.IsOutput = isOutput;
                Run(ALControlLibIF.TransactionTypeENUM.RealTimeCommunicating, () => Assert.True(ModelFacade.EndOperationLogFilterEdit(true)));
                // The security dialog's OK on a filter edit: its requests reach every speaker and the edit ends.
                ModelFacade.StartSecurityEdit();
                Assert.Equal(0, Run(ALControlLibIF.TransactionTypeENUM.RealTimeCommunicating, () => Assert.True(ModelFacade.EndSecurityEdit(true, false, true))));

                // The main speaker's unit holds them, read as the program reads a unit's data.
                var routing = new RoutingConfigure();
                byte[] current = standIn.Units[0].GetCurrent();
                Assert.True(ControlParameterProcessor.ParseParameter(0, new SpkConfigure(), routing, new RoutingStaticConfigure(), new StaticParameterManager(), new SteeringSimulationInformation(), 0, current.Length, current));
                Assert.Equal(-12, routing.RouteMixerConfigure.MixerFaderConfigure.Param[0]._fader);
                Assert.Equal(-25, routing.RouteMixerConfigure.MixerGateConfigure.Param[0]._thresh);
                byte[] system = standIn.Units[0].GetSystem();
                int bundle6 = 32 * 100 + 5 * 102;
                Assert.Equal(300, (system[bundle6 + 2] << 8) | system[bundle6 + 3]);
                Project.LogFilteringParameter._storePreset = (byte)(isOutput ? 0 : 1);
                SystemParameterFormatProcessor.ParseSystemParameter(system, 32 * 100 + 64 * 102);
                Assert.Equal(isOutput ? 1 : 0, Project.LogFilteringParameter._storePreset);
                Run(ALControlLibIF.TransactionTypeENUM.Offline, () => ModelFacade.BeginCloseConnection());
            }
        }

        [Fact]
        public void IpSettingOfTwoScannedUnitsMovesBothAndSucceeds()
        {
            var config = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.NetworkConfig;
            config.IpChangingScanCnt = 2;
            config.IpChangingScanInterval = 300;
            config.IpChangingResetInterval = 300;
            using (var standIn = new SpeakerStandIn(Pc, 35286, new SpeakerUnit(Loopback(13), 0x00A0B0C0D013UL, 13), new SpeakerUnit(Loopback(14), 0x00A0B0C0D014UL, 14)))
            {
                standIn.Start();

                // As the connection wizard's IP page: scan, each unit's IP dialog, then Send.
                ModelFacade.StartIpSetting();
                Scan();
                ModelFacade.ModifyIpSetting(0x00A0B0C0D013UL, Loopback(15), IPAddress.Parse("255.0.0.0"), IPAddress.Any);
                ModelFacade.ModifyIpSetting(0x00A0B0C0D014UL, Loopback(16), IPAddress.Parse("255.0.0.0"), IPAddress.Any);
                Assert.Equal(0, Run(ALControlLibIF.TransactionTypeENUM.IPChanging, () => Assert.True(ModelFacade.SendIpSetting()), 30));
                ModelFacade.EndIpSetting();

                Assert.Equal(Loopback(15), standIn.Units[0].Address);
                Assert.Equal(Loopback(16), standIn.Units[1].Address);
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
