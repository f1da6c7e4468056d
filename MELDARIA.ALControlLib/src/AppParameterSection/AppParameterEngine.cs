/*
 * Keeps one application parameter object and the file I/O processor that fills it, both supplied
 * through the constructor. IoProcessor can be replaced later through its public setter, but
 * Parameter is fixed after construction. Import calls Import on the parameter's DelayConfig and
 * SteeringParameter, then passes the whole parameter to the I/O processor and returns only that
 * processor's result.
 */
namespace MELDARIA.ALControlLib.AppParameterSection
{
    /// <summary>
    /// アプリケーションレベルのパラメーター管理機能エンジンです。
    /// </summary>
    public sealed class AppParameterEngine : IAppParameter
    {
        /// <summary>
        /// アプリケーションレベルのパラメーター本体を表します
        /// </summary>
        public AppParameter Parameter { get; private set; }

        /// <summary>
        /// パラメーターファイル入出力を操作します
        /// </summary>
        public AppParameterIOProcessor IoProcessor { get; set; }

        /// <summary>
        /// AppParameterEngineクラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="ioProcessor"></param>
        /// <param name="appParameter"></param>
        public AppParameterEngine(AppParameterIOProcessor ioProcessor, AppParameter appParameter)
        {
            this.IoProcessor = ioProcessor;
            this.Parameter = appParameter;
        }

        /// <summary>
        /// アプリケーションレベルのパラメーターを全てファイルから読み込みます
        /// </summary>
        /// <returns>取り込み結果</returns>
        public bool Import()
        {
            // 遅延設定値を取り込む
            this.Parameter.DelayConfig.Import();

            // 各種アルゴリズムの設定を取り込む
            this.Parameter.SteeringParameter.Import();

            return IoProcessor.Import(this.Parameter);
        }
    }
}
