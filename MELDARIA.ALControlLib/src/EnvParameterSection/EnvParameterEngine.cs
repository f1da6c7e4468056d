/*
 * Holds the network environment parameters passed to the constructor, as an IEnvParameter
 * implementation. Only the constructor assigns the property, so it stays fixed for the object's
 * lifetime.
 */
namespace MELDARIA.ALControlLib.EnvParameterSection
{
    /// <summary>
    /// オブジェクト指向的に環境パラメータを操作するエンジンクラス
    /// </summary>
    public sealed class EnvParameterEngine : IEnvParameter
    {
        /// <summary>
        /// ネットワークの環境パラメータ構造体を取得、設定します。
        /// </summary>
        public NetworkEnvParameter NetworkEnvParameter
        {
            get;
            private set;
        }

        /// <summary>
        /// クラスのコンストラクタです。
        /// </summary>
        /// <param name="nwk_param">アプリケーションを実行しているPCのネットワーク環境パラメータです。</param>
        public EnvParameterEngine(NetworkEnvParameter nwk_param)
        {
            NetworkEnvParameter = nwk_param;
        }
    }
}
