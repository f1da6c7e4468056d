/*
 * Holds the route-opening settings: a minimum latency, a resolution and a four-entry priority
 * table with one entry per opening type. The constructor fills every value through SetDefault,
 * which is also what creates the priority array. Copy then overwrites the values of an existing
 * instance from another one, keeping this object's own array.
 */
using System.Runtime.InteropServices;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// COBRA開通パラメータ設定
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public sealed class RouteCobraCfg
    {
        /// <summary>
        /// 最小遅延時間単位のデフォルト値
        /// </summary>
        private const byte LATENCY_DEFAULT = 0;

        /// <summary>
        /// 開通処理時の遅延処理時間のデフォルト値
        /// </summary>
        private const byte RESOLUTION_DEFAULT = 0;

        /// <summary>
        /// 経路設定優先度のデフォルト値
        /// </summary>
        public const byte PRIORITY_DEFAULT = 32;

        /// <summary>
        /// 最小遅延時間
        /// </summary>
        public byte Latency { get; set; }

        /// <summary>
        /// 開通処理時の遅延時間
        /// </summary>
        public byte Resolution { get; set; }

        /// <summary>
        /// 優先度(開通の実行種別に振り分けたパラメータ)
        /// </summary>
        public byte[] Priority { get; private set; }

        public RouteCobraCfg()
        {
            // SetDefault also allocates Priority, so it has to run before Copy or any read of
            // Priority; calling it here guarantees that.
            SetDefault();
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <param name="parameterClass">パラメータクラス</param>
        /// <returns>コピー結果</returns>
        public bool Copy(RouteCobraCfg parameterClass)
        {
            if (parameterClass == null)
            {
                // On null, the current values stay as they are and the caller only sees false.
                return false;
            }

            this.Latency = parameterClass.Latency;
            this.Resolution = parameterClass.Resolution;
            // Copies element by element into this object's array instead of sharing the source's
            // array. Only SetDefault assigns Priority, so both arrays are four long and CopyTo
            // always fits.
            parameterClass.Priority.CopyTo(this.Priority, 0);

            return true;
        }

        /// <summary>
        /// デフォルト値
        /// </summary>
        public void SetDefault()
        {
            Latency = LATENCY_DEFAULT;
            Resolution = RESOLUTION_DEFAULT;

            // Each call replaces the array, so a reference to Priority taken before a reset no
            // longer follows this object.
            Priority = new byte[4];
            for (int i = 0; i < Priority.Length; i++)
            {
                Priority[i] = PRIORITY_DEFAULT;
            }
        }
    }
}
