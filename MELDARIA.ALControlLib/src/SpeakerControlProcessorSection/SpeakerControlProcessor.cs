/*
 * Provides one process-wide speaker control object whose Interface returns its engine. GetInstance
 * creates it on first call using double-checked locking. The constructor builds a
 * SpeakerControlManager first and passes it to the SpeakerControlProcessorEngine, so the engine
 * and manager are created as a pair. The nested Constant class and enums define reserved sequence
 * and device IDs, the control timeout, and numeric codes for control states, sync sequence steps
 * and sync directions.
 */
using System;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.SpeakerControlProcessorSection
{
    #region SpeakerControlProcessor
    public sealed class SpeakerControlProcessor
    {
        #region 定数など
        /// <summary>
        /// 定数定義
        /// </summary>
        internal static class Constant
        {
            #region Boolean値

            #endregion Boolean値
            #region 値
            public const UInt32 INVALID_REQUEST_ID = uint.MaxValue;         //Uint32.INVALID_REQUEST_ID Reserved for method invocation      未使用

            /// <summary>
            /// Sequence IDs 0 and 65535 are reserved, so valid IDs run from SEQUENCE_ID_MIN (1) to
            /// 65534.
            /// </summary>
            public const UInt16 INVALID_SEQUENCE_ID = UInt16.MaxValue;       //Uint16.INVALID_REQUEST_ID
            public const UInt16 UNKNOWN_SEQUENCE_ID = UInt16.MinValue;       //Uint16.UNKNOWN_REQUEST_ID reserved
            public const UInt16 SEQUENCE_ID_MIN = 1;

            public const UInt16 INVALID_DEVICE_ID = UInt16.MaxValue;       //Uint16.INVALID_DEVICE_ID      未使用
            public const UInt16 INVALID_CONTROL_TYPE = UInt16.MaxValue;       //Uint16.INVALID_CONTROL_TYPE      未使用
            public const UInt16 INVALID_COMMAND_TYPE = UInt16.MaxValue;       //Command Type is not in use    未使用

            public const UInt16 CONTROL_TIMEOUT_SEC = 60;       //制御完了通知受付タイムアウト

            #endregion 値
        }
        #region 構造体
        #endregion 構造体

        #region 列挙
        /// <summary>
        /// FatalError is negative, which keeps it apart from the ordinary outcomes 0 to 2.
        /// </summary>
        internal enum ControlResultENUM
        {
            Success = 0,
            Failure = 1,
            Canceled = 2,
            FatalError = -1
        }

        /// <summary>
        /// 制御状態
        /// </summary>
        internal enum ControlStatus : ushort
        {
            /// <summary>
            /// INVALID shares 0xFFFF (65535) with INVALID_COMMAND_TYPE; the other states run
            /// consecutively from 0x1001 to 0x100A.
            /// </summary>
            INVALID = Constant.INVALID_COMMAND_TYPE,

            UPDATE_FW_PREPARE = 0x1001,
            UPDATE_FW_FTP_TRANSPORT = 0x1002,
            UPDATE_FW_FTP_COMPLETE = 0x1003,
            UPDATE_FW_CHECK_BINARY = 0x1004,
            UPDATE_FW_CHECK_BINARY_INTERVAL = 0x1005,
            UPDATE_FW_CHECK_FLUSH = 0x1006,
            UPDATE_FW_CHECK_FLUSH_INTERVAL = 0x1007,
            UPDATE_FW_DISCONNECT_INTERVAL = 0x1008,
            UPDATE_FW_CONNECT_INTERVAL = 0x1009,
            UPDATE_FW_CHECK_TERMINATE = 0x100a
        }

        internal enum SyncSequenceENUM
        {
            SyncSequenceIdle = 0,
            /// <summary>
            /// The preset steps take the 32 values from Preset1 (1) to PresetLast (32), followed by
            /// the data steps and Complete at 33 to 36.
            /// </summary>
            Preset1 = 1,
            PresetLast = 32,

            CurrentWork = 33,
            Statics = 34,
            SystemParam = 35,
            Complete = 36
        }

        /// <summary>
        /// ？送信方向
        /// </summary>
        internal enum SyncWayENUM
        {
            None = 0,
            PC_to_UNIT = 1,
            UNIT_to_PC = 2,
            BULK_RECEIVE = 3,
            BULK_SEND = 4
        }
        #endregion 列挙
        #endregion 定数など


        #region プロパティ
        /// <summary>
        /// 外部向け制御インターフェース
        /// </summary>
        public ISpeakerControlProcessor Interface
        {
            get
            {
                // Returns the engine typed as the public interface, so callers reach control
                // operations but not the manager.
                return _engine;
            }
        }
        #endregion プロパティ


        #region フィールド

        /// <summary>
        /// 実行部
        /// </summary>
        private readonly SpeakerControlProcessorEngine _engine;

        /// <summary>
        /// 管理部
        /// </summary>
        private readonly SpeakerControlManager _manager;

        /// <summary>
        /// p排他ロック用オブジェクト
        /// </summary>
        private static object _lock = new object();
        #endregion フィールド

        #region コンストラクタ
        /// <summary>
        /// 単一インスタンスの取得
        /// </summary>
        /// <returns>伝送制御フレームクラス</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static SpeakerControlProcessor GetInstance()
        {
            #region スレッドセーフ
            // The first null test skips the lock once the instance exists. The second test, under
            // the lock, stops two threads that both saw null from each creating an instance.
            if (_unique == null)
            {
                lock (_lock)
                {
                    if (_unique == null)
                    {
                        _unique = new SpeakerControlProcessor();
                    }
                }
            }
            #endregion

            return _unique;
        }

        /// <summary>
        /// volatile makes a thread that sees a non-null reference also see the fully constructed
        /// instance.
        /// </summary>
        private static volatile SpeakerControlProcessor _unique;

        private SpeakerControlProcessor()
        {
            // The manager is created first because the engine's constructor receives it.
            this._manager = new SpeakerControlManager();


            this._engine = new SpeakerControlProcessorEngine(this._manager);
        }
        #endregion コンストラクタ
    }

    #endregion SpeakerControlProcessor
}
