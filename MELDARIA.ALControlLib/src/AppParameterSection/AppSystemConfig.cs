using System;

namespace MELDARIA.ALControlLib.AppParameterSection
{
    /// <summary>
    /// システム設定のアプリケーションパラメータ
    /// </summary>
    [Serializable()]
    public sealed class AppSystemConfig
    {
        /// <summary>
        /// アプリケーションのバージョンのデフォルト値
        /// </summary>
        private const ulong VERSION_DEFAULT = 0;

        /// <summary>
        /// 現在のファームウェアのバージョンのデフォルト値
        /// </summary>
        private const ulong FARMWARE_VERSION_DEFAULT = 0;

        /// <summary>
        /// アプリケーションのバージョンを取得/設定します
        /// </summary>
        public ulong Version { get; set; }

        /// <summary>
        /// 現在のファームウェアのバージョンを取得/設定します
        /// </summary>
        public ulong FarmwareVersion { get; set; }

        /// <summary>
        /// システム設定のアプリケーションパラメータのインスタンスを初期化します
        /// </summary>
        public AppSystemConfig()
        {
            // The constructor routes through SetDefault, so a new instance and a reset instance
            // always hold the same values.
            SetDefault();
        }

        /// <summary>
        /// システム設定のアプリケーションパラメータをデフォルト値にリセットします
        /// </summary>
        public void SetDefault()
        {
            Version = VERSION_DEFAULT;
            FarmwareVersion = FARMWARE_VERSION_DEFAULT;
        }
    }
}
