/*
 * Holds a fixed block of 100 preset numbers that all start at 0; Copy and SetDefault overwrite the
 * slots in place.
 */
using System;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// [レイアウト][プリセット]用データ格納クラス
    /// </summary>
    public sealed class SystemPresetInformation
    {
        // デフォルト値
        private const ushort PRESET_DEFAULT = 0;

        /// <summary>
        /// プリセットNo
        /// </summary>
        public UInt16[] _preset { get; set; }


        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public SystemPresetInformation()
        {
            // The array is created once here, and Copy and SetDefault write into it rather than
            // replacing it; both loops expect exactly 100 slots.
            _preset = new UInt16[100];

            SetDefault();
        }


        /// <summary>
        /// パラメータをコピーします
        /// </summary>
        /// <param name="parameterClass">コピー元になるパラメータ</param>
        public bool Copy(SystemPresetInformation parameterClass)
        {
            // A null source leaves the values unchanged and returns false.
            if (parameterClass == null)
            {
                return false;
            }

            for (int index = 0; index < 100; index++)
            {
                // Copying element by element keeps separate arrays, so later changes to the source
                // do not show up here.
                this._preset[index] = parameterClass._preset[index];
            }

            return true;
        }


        /// <summary>
        /// 設定値をデフォルト値に初期化する
        /// </summary>
        public void SetDefault()
        {
            for (int index = 0; index < 100; index++)
            {
                this._preset[index] = PRESET_DEFAULT;
            }
        }
    }
}
