/*
 * Converts bundle numbers between the stored ushort form and the number shown in the bundle list.
 * Valid numbers pass through unchanged in both directions, and the invalid case becomes
 * CobraNetBundleEntity.BUNDLE_NONE.
 */
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    /// <summary>
    /// スタックの送信(Tx)バンドル番号と、バンドル一覧に表示する番号との変換
    /// </summary>
    internal static class WorkMemoryCobraBundleManager
    {
        /// <summary>
        /// 格納値を表示用の番号にする。取得できなかった値(BUNDLE_PHYSICAL_INVALID)は未割当。
        /// </summary>
        public static int GetInputBundleNumber(ushort bundle)
        {
            if (bundle == RouteCobraBundleConfigure.Constant.BUNDLE_PHYSICAL_INVALID)
            {
                return CobraNetBundleEntity.BUNDLE_NONE;
            }
            return bundle;
        }

        /// <summary>
        /// 入力された番号を格納値にする。バンドル番号の範囲外は未割当。
        /// </summary>
        public static ushort TryGetOutputBundleNumber(ushort number)
        {
            // Zero and BUNDLE_MAX_MULTI_UNICAST itself pass through unchanged. Any larger number
            // becomes BUNDLE_NONE.
            if (number > CobraNetBundleEntity.BUNDLE_MAX_MULTI_UNICAST)
            {
                return (ushort)CobraNetBundleEntity.BUNDLE_NONE;
            }
            return number;
        }
    }
}
