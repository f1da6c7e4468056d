/*
 * Holds an application-level security code and its length as a serializable settings object. The
 * constructor runs SetDefault, so a new instance starts from the two default constants. SetDefault
 * can be called again later to return an existing instance to that state.
 */
using System;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.AppParameterSection
{
    /// <summary>
    /// アプリケーションレベルのセキュリティ設定を保持します
    /// </summary>
    [Serializable]
    public sealed class AppSecurityConfig
    {
        #region Constants

        // セキュリティコードの長さのデフォルト値
        private const ushort CODE_LENGTH_DEFAULT = 0;

        // セキュリティコードのデフォルト値
        private const string SECURITY_CODE_DEFAULT = "";

        #endregion

        #region Properties

        /// <summary>
        /// セキュリティコードの長さを表します。
        /// </summary>
        public ushort CodeLength { get; set; }

        /// <summary>
        /// セキュリティコードを表します。
        /// </summary>
        public string SecurityCode { get; set; }
        
        #endregion

        #region Constructors

        /// <summary>
        /// AppSecurityConfigクラスの新しいインスタンスを生成します。
        /// </summary>
        public AppSecurityConfig()
        {
            // Reuses SetDefault, so the two constants stay the only place where defaults are
            // defined.
            this.SetDefault();
        }

        #endregion

        #region Methods

        /// <summary>
        /// アプリケーションレベルのセキュリティ設定をデフォルトに戻します。
        /// </summary>
        public void SetDefault()
        {
            // セキュリティコード長を初期化
            this.CodeLength = CODE_LENGTH_DEFAULT;

            // セキュリティコードを初期化
            this.SecurityCode = SECURITY_CODE_DEFAULT;
        }

        #endregion
    }
}
