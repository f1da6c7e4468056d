/*
 * Keeps one shared manager that creates an AppParameter and an AppParameterIOProcessor and hands
 * both to an AppParameterEngine, which callers reach as IAppParameter through Interface;
 * GetInstance creates the shared manager lazily under a lock.
 */
namespace MELDARIA.ALControlLib.AppParameterSection
{
    /// <summary>
    /// アプリケーションパラメータの管理を行うクラスです
    /// </summary>
    public sealed class AppParameterManager
    {
        #region フィールド

        /// <summary>
        /// Volatile so that a thread reading it outside the lock sees the instance only once
        /// construction has been published.
        /// </summary>
        private static volatile AppParameterManager _unique;
        private static object _lock = new object();

        private readonly AppParameterEngine _engine;
        private AppParameterIOProcessor _ioProcessor;
        private AppParameter _parameter;

        #endregion

        public IAppParameter Interface
        {
            get { return _engine; }
        }

        #region コンストラクタ

        /// <summary>
        /// アプリケーションパラメータの管理クラスのインスタンスを初期化します
        /// </summary>
        public AppParameterManager()
        {
            _parameter = new AppParameter();
            _ioProcessor = new AppParameterIOProcessor();
            _engine = new AppParameterEngine(_ioProcessor, _parameter);
        }

        #endregion

        #region シングルトン

        /// <summary>
        /// システム設定のアプリケーションパラメータ管理クラスの唯一のインスタンスを返します
        /// </summary>
        /// <returns>システム設定のアプリケーションパラメータ管理クラスの唯一のインスタンス</returns>
        public static AppParameterManager GetInstance()
        {
            if (_unique == null)
            {
                lock (_lock)
                {
                    // Checked again inside the lock so two threads that both passed the outer
                    // check do not both construct a manager.
                    if (_unique == null) { _unique = new AppParameterManager(); }
                }
            }

            return _unique;
        }

        #endregion

    }
}
