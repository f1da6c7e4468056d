/*
 * Holds four delay display settings (an increment delta, a temperature, a distance unit and a
 * temperature scale) and moves them between the object and a per-user registry key. The
 * constructor fills in defaults through SetDefault. Import overwrites them from the registry, and
 * Export writes them back as DWORD values. Import and Export use the same subkey path and value
 * names, so whatever Export writes, Import can read back. Both methods report any failure as false
 * instead of throwing.
 */
using System;
using Microsoft.Win32;

namespace MELDARIA.ALControlLib.AppParameterSection
{
    /// <summary>
    /// アプリケーションのディレイ情報を管理するクラス
    /// </summary>
    [Serializable]
    public sealed class AppDelayConfig
    {
        /// <summary>
        /// このクラスのデフォルト値
        /// </summary>
        public class Constant
        {
            /// <summary>
            /// These values are used by SetDefault, and so by the constructor. They are also what a
            /// property keeps when Import fails before reaching it.
            /// </summary>
            public const int INC_DELTA_DEFAULT = 1;
            public const int TEMPERATURE_DEFAULT = 21000;
            public const DELAYUNIT UNIT_DEFAULT = DELAYUNIT.meters;
            public const TEMPERATURESCALE TEMPERATURE_SCALE_DEFAULT = TEMPERATURESCALE.Centigrade;
        }

        public class RegSubKeyConstant
        {
            /// <summary>
            /// These strings are the registry value names that both Import and Export use. Renaming
            /// one leaves any previously stored value unread, and the property then keeps its
            /// default.
            /// </summary>
            public const string INC_DELTA = "DelayIncDelta";
            public const string TEMPERATURE = "DelayTempearture";
            public const string UNIT = "DelayUnit";
            public const string TEMPERATURE_SCALE = "DelayTemperatureScale";
        }

        /// <summary>
        /// スピーカー移動に伴うディレイ変化用のスピーカーからリスナーまでの距離
        /// </summary>
        public int DelayIncDelta { get; set; }

        /// <summary>
        /// デジタル音の伝達速度補正用の気温
        /// </summary>
        public int DelayTemperature { get; set; }

        /// <summary>
        /// 表示時のスピーカー-リスナー間距離単位
        /// 0 が Meters、 1 が Feet
        /// </summary>
        public DELAYUNIT DelayUnit { get; set; }

        /// <summary>
        /// 表示時の温度単位
        /// 0 が Centigrade、 1 が Fahrenheit
        /// </summary>
        public TEMPERATURESCALE DelayTemperatureScale { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AppDelayConfig()
        {
            // Defaults are set at construction, so a caller that skips Import, or whose Import
            // fails, still has every property set.
            this.SetDefault();
        }

        /// <summary>
        /// レジストリから情報を取り込む
        /// </summary>
        /// <returns>すべてのアプリケーションパラメータを読み取れれば true</returns>
        public bool Import()
        {
            try
            {
                // OpenSubKey opens the key read-only and returns null when the key does not exist.
                // The property accesses on the next lines then throw, and the catch turns that
                // into false.
                using (RegistryKey rkey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL"))
                {
                    // GetValue returns null for a value that is not there, and unboxing null
                    // throws. Assignments run in order, so if the third value is missing, the
                    // first two already hold imported values and the last two keep their earlier
                    // values.
                    DelayIncDelta = (int)rkey.GetValue(RegSubKeyConstant.INC_DELTA);
                    DelayTemperature = (int)rkey.GetValue(RegSubKeyConstant.TEMPERATURE);
                    DelayUnit = (DELAYUNIT)rkey.GetValue(RegSubKeyConstant.UNIT);
                    DelayTemperatureScale = (TEMPERATURESCALE)rkey.GetValue(RegSubKeyConstant.TEMPERATURE_SCALE);

                    return true;
                }
            }
            catch (Exception)
            {
                // Every exception, including a missing key, a missing value or a value of another
                // registry type, is reported only as false.
                return false;
            }
        }

        /// <summary>
        /// フィールド変数内容をレジストリに書き出す
        /// </summary>
        /// <returns>すべてのアプリケーションパラメータを書き込めれば true</returns>
        public bool Export()
        {
            try
            {
                // CreateSubKey creates the key if needed and opens it writable, so Export also
                // works on first run.
                using (RegistryKey rkey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL"))
                {
                    // Each value is written as DWORD, so Import's int and enum casts can unbox
                    // them again.
                    rkey.SetValue(RegSubKeyConstant.INC_DELTA, DelayIncDelta, RegistryValueKind.DWord);
                    rkey.SetValue(RegSubKeyConstant.TEMPERATURE, DelayTemperature, RegistryValueKind.DWord);
                    rkey.SetValue(RegSubKeyConstant.UNIT, DelayUnit, RegistryValueKind.DWord);
                    rkey.SetValue(RegSubKeyConstant.TEMPERATURE_SCALE, DelayTemperatureScale, RegistryValueKind.DWord);

                    return true;
                }
            }
            catch (Exception)
            {
                // A failure partway through leaves the values written so far in the registry.
                return false;
            }
        }

        /// <summary>
        /// このクラスのデフォルト値をセットする
        /// </summary>
        public void SetDefault()
        {
            // Resets all four properties at once. Callers can use it to discard a partial Import.
            this.DelayIncDelta = Constant.INC_DELTA_DEFAULT;
            this.DelayTemperature = Constant.TEMPERATURE_DEFAULT;
            this.DelayUnit = Constant.UNIT_DEFAULT;
            this.DelayTemperatureScale = Constant.TEMPERATURE_SCALE_DEFAULT;
        }
    }
}
