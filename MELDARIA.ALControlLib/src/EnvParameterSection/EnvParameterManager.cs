/*
 * Lazily creates one shared manager that builds a network environment parameter object and an
 * engine over it, and hands out the engine as the IEnvParameter interface.
 */
namespace MELDARIA.ALControlLib.EnvParameterSection {
    /// <summary>
    /// 環境パラメータを集約するクラスです。
    /// <para>インスタンスを取得するにはこのクラスのGetInstanceを実行してください。</para>
    /// </summary>
    public sealed class EnvParameterManager {
        #region シングルトンパターン
        private static object _lock = new object();
        /// <summary>
        /// The field is volatile so the unlocked first null check sees a fully published instance;
        /// the second check inside the lock stops two threads from each creating one.
        /// </summary>
        private static volatile EnvParameterManager _unique;

        /// <summary>
        /// インスタンスを取得します。
        /// </summary>
        /// <returns>環境パラメータ管理クラス</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static EnvParameterManager GetInstance() {
            if ( _unique == null ) {
                lock ( _lock ) {
                    if ( _unique == null ) {
                        _unique = new EnvParameterManager();
                    }
                }
            }
            return ( _unique );
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 環境パラメータ制御インターフェースを取得するプロパティです。
        /// </summary>
        public IEnvParameter Interface {
            get {
                return ( this._engine );
            }
        }
        #endregion

        #region フィールド
        private readonly EnvParameterEngine _engine;
        private readonly NetworkEnvParameter _nwkEnvParameter;
        #endregion

        #region 構築・消滅
        /// <summary>
        /// 新しいインスタンスを構築します。
        /// </summary>
        public EnvParameterManager() {
            this._nwkEnvParameter = new NetworkEnvParameter();
            // The network parameter object is built first because the engine takes it in its
            // constructor.
            this._engine = new EnvParameterEngine( this._nwkEnvParameter );
        }
        #endregion
    }
}
