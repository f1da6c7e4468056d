/*
 * Lazily creates one shared instance per process. That instance owns a SpeakerUnitManager and an
 * engine built on top of it. Callers reach the engine only through Interface, which is typed as
 * ISpeakerUnitProcessor.
 */
using System.Diagnostics;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    /// <summary>
    /// ドライバユニットの制御ロジックのシングルトン
    /// </summary>
    public sealed class SpeakerUnitProcessor
    {
        #region シングルトン変数

        private static volatile SpeakerUnitProcessor _unique;
        private static object _lock = new object();
        private readonly SpeakerUnitProcessorEngine _engine;
        private SpeakerUnitManager _manager;

        /// <summary>
        /// アプリケーションプロセスのみに提供する操作の定義
        /// </summary>
        public ISpeakerUnitProcessor Interface { get { return _engine; } }

        [DebuggerStepThrough]
        public static SpeakerUnitProcessor GetInstance()
        {
            // Double-checked locking: the outer check avoids taking the lock once the instance
            // exists. The inner check stops two threads that both passed the outer check from each
            // creating an instance.
            if (_unique == null)
            {
                lock (_lock)
                {
                    if (_unique == null)
                    {
                        _unique = new SpeakerUnitProcessor();
                    }
                }
            }
            return _unique;
        }

        private SpeakerUnitProcessor()
        {
            // The manager must exist first, because the engine is built from it.
            this._manager = new SpeakerUnitManager();
            this._engine = new SpeakerUnitProcessorEngine(this._manager);
        }

        #endregion

    }
}
