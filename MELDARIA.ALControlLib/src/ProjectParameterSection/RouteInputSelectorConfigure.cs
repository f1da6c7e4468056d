using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// ルート入力セレクタの設定クラスです。
    /// </summary>
    public sealed class RouteInputSelectorConfigure
    {
        /// <summary>
        /// 非接続の既定値です。
        /// </summary>
        /// <remarks>
        /// 単位は N/A です。
        /// </remarks>
        private const byte PHYSICAL_DEFAULT = 0;

        /// <summary>
        /// 卓の既定値です。
        /// </summary>
        /// <remarks>
        /// 単位は N/A です。
        /// </remarks>
        private const byte CH_DEFAULT = 1;

        /// <summary>
        /// 0 [db] の既定値です。(max 値)
        /// </summary>
        /// <remarks>
        /// 単位は N/A です。
        /// </remarks>
        private const byte GAIN_DEFAULT = 1;

        #region クラス変数 - ビジネスロジック

        /// <summary>
        /// Field name is spelled as the type declares it; the properties below read and write its
        /// fields directly.
        /// </summary>
        private RouteInputSelecctorTAG _param;
        #endregion

        #region プロパティ - ビジネスロジック

        /// <summary>
        /// ルート入力セレクタから接続された物理ポート番号を取得、設定します。
        /// </summary>
        public byte Physical { get { return _param._physical; } set { _param._physical = value; } }

        /// <summary>
        /// ルート入力セレクタから接続された卓 CH 番号を取得、設定します。
        /// </summary>
        public byte Ch { get { return _param._ch; } set { _param._ch = value; } }

        /// <summary>
        /// Gain code stored as a raw byte; the default of 1 is documented as 0 dB, the maximum.
        /// </summary>
        public byte Gain { get { return _param._gain; } set { _param._gain = value; } }
        #endregion

        /// <summary>
        /// RouteInputSelectorConfigure クラスのコンストラクタです。
        /// </summary>
        public RouteInputSelectorConfigure()
        {
            // Starts from the defaults so a new selector is unconnected, on console channel 1, at
            // 0 dB.
            SetDefault();
        }

        #region メソッド - ビジネスロジック

        /// <summary>
        /// 指定した入力を複製します。
        /// </summary>
        /// <param name="parameterClass">複製元の入力セレクタです。</param>
        /// <returns>複製に成功した場合は true 、それ以外の場合は false を返却します。</returns>
        public bool Copy(RouteInputSelectorConfigure parameterClass)
        {
            // A null source leaves this instance unchanged and reports failure.
            if (parameterClass == null) { return false; }

            // All three fields are copied, so the copy matches the source field for field.
            Physical = parameterClass.Physical;
            Ch = parameterClass.Ch;
            Gain = parameterClass.Gain;

            return true;
        }

        /// <summary>
        /// プロパティおよび制御器の内容を既定値に戻します。
        /// </summary>
        public void SetDefault()
        {
            // Physical port 0 means not connected; Ch and Gain both default to 1.
            Physical = PHYSICAL_DEFAULT;//非接続は0
            Ch = CH_DEFAULT;
            Gain = GAIN_DEFAULT;
        }
        #endregion
    }
}
