/*
 * Serves as the single access point of the control library, holding one shared instance that
 * connects the library's processing sections. Its constructor collects the instances that other
 * sections hand out through their own GetInstance calls, then builds its own internal processors
 * and a MainControlProcessorEngine that receives them. Callers reach the engine through the
 * Interface property and each section through its matching interface property. EntityManager and
 * TransactionManager are created once and the same objects go to both GroupSyncProcessor and the
 * engine, so both work on shared entity and transaction state. The device scan and TCP network
 * properties return null once their processor reports being disposed.
 */
using MELDARIA.ALControlLib.EnvParameterSection;
using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.LogProcessorSection;
using MELDARIA.ALControlLib.ImpedimentProcessorSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using MELDARIA.ALControlLib.SpeakerControlProcessorSection;
using MELDARIA.ALControlLib.SteeringProcessorSection;
using MELDARIA.ALControlLib.TcpNetworkProcessorSection;
using MELDARIA.ALControlLib.DeviceScanProcessorSection;
using System;
using System.Net;
using System.Collections.Generic;
using MELDARIA.CommonLib;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Interface;
namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    public sealed partial class MainControlProcessor
    {
        //-----------------------------------
        //フィールド
        //-----------------------------------
        private static volatile MainControlProcessor _unique;
        /// <summary>
        /// Guards only the creation step in GetInstance; the volatile _unique field above lets
        /// threads read an already published instance without taking this lock.
        /// </summary>
        private static object _lock = new object();

        //-----------------------------------
        //フィールド - サブクラス - 共通
        //-----------------------------------
        private readonly SecurityProcessor _securityProcessor;
        /// <summary>
        /// These two managers are created once in the constructor and the same references are
        /// handed to both GroupSyncProcessor and the engine, so replacing either in one place would
        /// split their shared state.
        /// </summary>
        private readonly EntityManager _entityManager;
        private readonly TransactionManager _transactionManager;
        private readonly ProjectProcessor _projectProcessor;
        private readonly WorkMemoryManager _workMemoryManager;

        //-----------------------------------
        //フィールド - サブクラス - 横断的機能
        //-----------------------------------
        private readonly GroupSyncProcessor _groupProcessor;

        //-----------------------------------
        //フィールド - サブクラス - エンジン
        //-----------------------------------
        private readonly MainControlProcessorEngine _engine;

        //-----------------------------------
        //フィールド - アプリケーションパラメーター
        //-----------------------------------
        private readonly EnvParameterManager _envParameterManager;
        /// <summary>
        /// Together with the other section fields below, these hold instances obtained from each
        /// section's own GetInstance call rather than objects created here, so their lifetime is
        /// governed by those sections.
        /// </summary>
        private readonly AppParameterManager _appParameterManager;
        private readonly LogProcessor _logManager;
        private readonly ImpedimentProcessor _impedimentManager;
        private readonly ProjectParameterManager _projectParameterManager;
        private readonly SpeakerUnitProcessor _speakerUnitProcessor;

        //-----------------------------------
        //フィールド - デバイス
        //-----------------------------------
        private readonly DeviceScanProcessor _deviceScanProcessor;

        //-----------------------------------
        //フィールド - ネットワーク
        //-----------------------------------
        private readonly TcpNetworkProcessor _tcpNetworkProcessor;

        //-----------------------------------
        //フィールド - 制御
        //-----------------------------------        
        private readonly SpeakerControlProcessor _speakerCtrlProcessor;

        //-----------------------------------
        //フィールド - コマンド
        //-----------------------------------
        private readonly SteeringProcessor _steeringProcessor;

        //-----------------------------------
        //プロパティ
        //-----------------------------------
        public IMainControlProcessor Interface {
            // Returns the engine itself typed as IMainControlProcessor, so every call made through
            // this property runs on the engine built in the constructor.
            get { 
                return this._engine;
            }
        }

        //-----------------------------------
        //プロパティ - アプリケーションパラメーター
        //-----------------------------------
        public MELDARIA.ALControlLib.AppParameterSection.IAppParameter AppParameterInterface {
            get {
                return this._appParameterManager.Interface;
            }
        }
        public MELDARIA.ALControlLib.EnvParameterSection.IEnvParameter EnvParameterInterface {
            get {
                return this._envParameterManager.Interface;
            }
        }
        public MELDARIA.ALControlLib.ProjectParameterSection.IProjectParameter ProjectParameterInterface {
            get {
                return this._projectParameterManager.Interface;
            }
        }
        public MELDARIA.ALControlLib.LogProcessorSection.ILogProcessor LogProcessorInterface {
            get {
                return this._logManager.Interface;
            }
        }
        public MELDARIA.ALControlLib.ImpedimentProcessorSection.IImpedimentProcessor ImpedimentProcessorInterface {
            get {
                return this._impedimentManager.Interface;
            }
        }
        public MELDARIA.ALControlLib.SpeakerUnitProcessorSection.ISpeakerUnitProcessor SpeakerUnitProcessorInterface {
            get {
                return this._speakerUnitProcessor.Interface;
            }
        }
        

        //-----------------------------------
        //プロパティ - デバイス
        //-----------------------------------
        internal MELDARIA.ALControlLib.DeviceScanProcessorSection.IDeviceScanProcessor DeviceScanProcessorInterface {
            get {
                // Returns null instead of the interface once the scanner reports
                // IsAlreadyDisposed, for example after TerminateSystem has run, so callers must
                // check for null before use.
                if(this._deviceScanProcessor.IsAlreadyDisposed) {
                    return null;
                }

                return this._deviceScanProcessor.Interface;
            }
        }


        //-----------------------------------
        //プロパティ - ネットワーク
        //-----------------------------------
        public MELDARIA.ALControlLib.TcpNetworkProcessorSection.ITcpNetworkProcessor TcpNetworkProcessorInterface {
            get {
                // Same null-after-dispose rule as the device scan property: TerminateSystem
                // disposes this processor, after which callers receive null rather than an
                // interface on a disposed object.
                if(this._tcpNetworkProcessor.IsAlreadyDisposed) {
                    return null;
                }

                return this._tcpNetworkProcessor.Interface;
            }
        }


        //-----------------------------------
        //プロパティ - 制御
        //-----------------------------------
        public MELDARIA.ALControlLib.SpeakerControlProcessorSection.ISpeakerControlProcessor SpeakerControlProcessorInterface {
            get {
                return this._speakerCtrlProcessor.Interface;
            }
        }
        

        //-----------------------------------
        //プロパティ - 読み取り専用 - コマンド
        //-----------------------------------
        public MELDARIA.ALControlLib.SteeringProcessorSection.ISteeringProcessor SteeringProcessorInterface {
            get {
                return this._steeringProcessor.Interface;
            }
        }

        //-----------------------------------
        //パブリック メソッド
        //-----------------------------------
        //取得
        [System.Diagnostics.DebuggerStepThrough]
        public static MainControlProcessor GetInstance() {
            // The first check runs without locking, so once the instance exists every later call
            // returns it without contention.
            if(_unique == null) {
                lock(_lock) {
                    // The second check inside the lock matters when two threads both saw null
                    // above: the first one to enter creates the instance and the second finds it
                    // set and skips creation.
                    if(_unique == null) {
                        // Because _unique is volatile, other threads reading it in the unlocked
                        // check see the reference only after this assignment is published.
                        _unique = new MainControlProcessor();
                    }
                }
            }

            return _unique;
        }

        //-----------------------------------
        //プライベート メソッド
        //-----------------------------------

        //構築
        private MainControlProcessor() {
            //---------------------------------------
            //内部クライアントの初期化
            //---------------------------------------
            this._appParameterManager = MELDARIA.ALControlLib
                .AppParameterSection.AppParameterManager.GetInstance();
            // Each section instance is fetched before any internal processor is built, because the
            // properties used further down read these fields.
            this._projectParameterManager = MELDARIA.ALControlLib
                .ProjectParameterSection.ProjectParameterManager.GetInstance();
            this._envParameterManager = MELDARIA.ALControlLib
                .EnvParameterSection.EnvParameterManager.GetInstance();
            this._logManager = MELDARIA.ALControlLib
                .LogProcessorSection.LogProcessor.GetInstance();
            this._impedimentManager = MELDARIA.ALControlLib.ImpedimentProcessorSection.ImpedimentProcessor.GetInstance();
            this._tcpNetworkProcessor = MELDARIA.ALControlLib
                .TcpNetworkProcessorSection.TcpNetworkProcessor.GetInstance();
            this._speakerUnitProcessor = MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitProcessor.GetInstance();
            this._deviceScanProcessor = MELDARIA.ALControlLib
                .DeviceScanProcessorSection.DeviceScanProcessor.GetInstance();

            this._speakerCtrlProcessor = MELDARIA.ALControlLib
                .SpeakerControlProcessorSection.SpeakerControlProcessor.GetInstance();

            this._steeringProcessor = MELDARIA.ALControlLib.SteeringProcessorSection.SteeringProcessor.GetInstance();

            //---------------------------------------
            //内部プロセッサの初期化
            //---------------------------------------
            this._securityProcessor = new SecurityProcessor();

            this._entityManager = new EntityManager();

            this._transactionManager = new TransactionManager();

            // ProjectProcessor receives interfaces through ProjectParameterInterface,
            // LogProcessorInterface and ImpedimentProcessorInterface, which read .Interface on
            // _projectParameterManager, _logManager and _impedimentManager; those fields must
            // already be assigned, or the property access throws a NullReferenceException.
            this._projectProcessor = new ProjectProcessor(
                this.ProjectParameterInterface,
                this.LogProcessorInterface, 
                this.ImpedimentProcessorInterface
            );

            this._workMemoryManager = new WorkMemoryManager();
            
            // GroupSyncProcessor is built before the engine because the engine takes it as an
            // argument; it gets the same entity and transaction managers the engine receives next.
            this._groupProcessor = new GroupSyncProcessor(
                this._entityManager,
                this._transactionManager
            ); 

            //---------------------------------------
            //エンジン
            //---------------------------------------
            this._engine = new MainControlProcessorEngine(
                this._securityProcessor,
                this._entityManager,
                this._transactionManager,
                this._projectProcessor,
                this._workMemoryManager,
                this._groupProcessor
            );
        }

            /// <summary>
            /// Disposes the device scanner first and the TCP network processor second; afterwards
            /// the two matching properties return null whenever the processors report
            /// IsAlreadyDisposed.
            /// </summary>
            private void TerminateSystem() {
            //ネット通信プロセッサの終了
            this._deviceScanProcessor.Dispose();
            this._tcpNetworkProcessor.Dispose();
        }
    }
}

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    #region デリゲート定義（トランザクション用）

    /// <summary>
    /// Every transaction handler signature below takes a uint requestId as its first argument and
    /// returns an int, with further parameters for device ids, addresses, file types or project
    /// paths as each transaction needs.
    /// </summary>
    public delegate int UdpControlSpeakerTransactionHandler(uint requestId, IPAddress localIp, ushort device_id, ALControlLibIF.UdpControlId command_id);
    public delegate int CheckSyncTransactionHandler(uint requestId, ushort device_id);
    public delegate int UploadFwTransactionHandler(uint requestId, ushort device_id, FtpCommConstant.TransFileTypeENUM fileType);
    public delegate int UpdataUnitIdTransactionHandler(uint requestId, ushort device_id, ushort unit_id);
    public delegate int ChangeIPTransactionHandler(uint requestId, IPAddress localIp, ushort device_id);
    public delegate int ExportOperationTransactionHandler(uint requestId);
    public delegate int ImportProjectTransactionHandler(uint requestId, string project_filepath);
    public delegate int ExportProjectTransactionHandler(uint requestId, string project_filepath);
    public delegate int OfflineTransactionHandler(uint requestId);
    public delegate int OnlineTransactionHandler(uint requestId, IPAddress localIp, ushort device_id, IPAddress unitIp);
    public delegate int ChangeIpScanTransactionHandler(uint requestId, IPAddress localIp, List<UInt16> devices);
    public delegate int SearchUnitUdpTransactionHandler(uint requestId, IPAddress localIp);
    public delegate int SearchUnitTcpTransactionHandler(uint requestId, IPAddress localIp, IPAddress targetIp);

    #endregion

}
