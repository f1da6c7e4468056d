/*
 * Wraps one CobraNet output routing setting, an enable byte and a physical byte held in a single
 * RouteOutputSelecctorTAG, behind two properties. The constructor sets both to 0 through
 * SetDefault. Copy takes both values from another instance and returns false for null.
 */
using System;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    #region  RouteOutputSletectorConfigure
    /// <summary>
    /// CobraNet出力周りの設定値
    /// </summary>
    public sealed class RouteOutputSletectorConfigure
    {
        #region プロパティ
        private const Byte ENABLE_DEFAULT = 0;
        private const Byte PHYSICAL_DEFAULT = 0;

        /// <summary>
        /// Both properties read and write fields of this one value, and Copy and SetDefault go
        /// through the properties without replacing _param itself.
        /// </summary>
        private RouteOutputSelecctorTAG _param;
        /// <summary>
        /// ルーティング設定
        /// </summary>
        public byte Enable { get { return this._param._enable; } set { this._param._enable = value; } }

        /// <summary>
        /// ルーティング設定
        /// </summary>
        public byte Physical { get { return this._param._physical; } set { this._param._physical = value; } }
        #endregion プロパティ

        #region コンストラクタ
        public RouteOutputSletectorConfigure()
        {
            SetDefault();
        }
        #endregion コンストラクタ

        public bool Copy(RouteOutputSletectorConfigure parameterClass)
        {
            if (parameterClass == null)
            {
                return false;
            }
            else
            {
                // Copies both bytes in turn; a null source leaves this instance unchanged.
                this.Enable = parameterClass.Enable;
                this.Physical = parameterClass.Physical;
                return true;
            }
        }

        public void SetDefault()
        {
            this.Enable = ENABLE_DEFAULT;
            this.Physical = PHYSICAL_DEFAULT;
        }

    }
    #endregion RouteOutputSletectorConfigure
}
