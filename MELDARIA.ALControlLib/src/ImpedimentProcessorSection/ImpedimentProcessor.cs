/*
 * Provides a single lazily created instance that owns an impediment log manager and an IO
 * processor and hands both to one engine. The engine is exposed only through the Interface
 * property. Creation uses double-checked locking: the volatile field lets most calls skip the
 * lock, and the second check inside the lock ensures that racing threads build only one instance.
 */
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.ImpedimentProcessorSection
{
    /// <summary>
    /// 故障処理機能を管理するクラス
    /// </summary>
    public sealed class ImpedimentProcessor
    {
        /// <summary>
        /// このアプリケーションで唯一つのインスタンスオブジェクト
        /// </summary>
        private static volatile ImpedimentProcessor _unique = null;

        /// <summary>
        /// このアプリケーションで有効なインターフェイスクラスへの参照
        /// </summary>
        private readonly ImpedimentProcessorEngine _engine;

        /// <summary>
        /// 故障用コネクタのActive/Standbyを処理するクラスへの参照
        /// </summary>
        private ImpedimentIOProcessor _ioProcessor;

        /// <summary>
        /// 故障ログを管理するクラスへの参照
        /// </summary>
        private ImpedimentManager _impLogs;

        /// <summary>
        /// 故障処理機能のインターフェイスを取得する
        /// </summary>
        public IImpedimentProcessor Interface
        {
            get
            {
                return _engine;
            }
        }

        /// <summary>
        /// A separate static lock object guards only the first creation. Later calls see a non-null
        /// field and never lock.
        /// </summary>
        private static object _lock = new object();

        /// <summary>
        /// 初期化の動作
        /// </summary>
        private ImpedimentProcessor()
        {
            _impLogs = new ImpedimentManager();
            _ioProcessor = new ImpedimentIOProcessor();
            // The log manager and IO processor must exist before the engine, because the engine
            // receives both. No other code here keeps or exposes them.
            _engine = new ImpedimentProcessorEngine(_impLogs, _ioProcessor);
        }

        /// <summary>
        /// このクラスのUniqueインスタンスを取得する
        /// </summary>
        /// <returns>このクラスのUniqueインスタンス</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static ImpedimentProcessor GetInstance() 
        {
            // The first check avoids locking once the instance exists. The second check, inside
            // the lock, stops a thread that waited on the lock from creating another instance.
            if (_unique == null)
            {
                lock (_lock)
                {
                    if (_unique == null)
                    {
                        _unique = new ImpedimentProcessor();
                    }
                }
            }
            return _unique;
        }
    }
}
