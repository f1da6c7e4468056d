/*
 * Holds the routing parts that stay fixed for a stack (Cobra bundle, Cobra selector and output
 * selector) together with a time stamp. Copy and SetDefault fan out to each part.
 * RoutingConfigure.SetAdvancedParameters reads these parts from an instance of this class.
 */
namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    using System;
    using MELDARIA.ALControlLib.Common;

    /// <summary>
    /// DSP実行パラメータ構成
    /// </summary>
    public sealed class RoutingStaticConfigure
    {
        /// <summary>
        /// タイムスタンプを取得・設定します。
        /// </summary>
        public UInt64 TimeStamp { get; set; }

        public RouteCobraBundleConfigure RouteCobraBundleConfigure { get; private set; }

        public RouteCobraSelectorConfigure RouteCobraSelectorConfigure { get; private set; }

        public RouteOutputSletectorConfigure RouteOutputSletectorConfigure { get; private set; }

        /// <summary>
        /// The parts are created once and kept. Copy and SetDefault change their contents in place.
        /// </summary>
        public RoutingStaticConfigure()
        {
            this.RouteCobraBundleConfigure = new RouteCobraBundleConfigure();
            this.RouteCobraSelectorConfigure = new RouteCobraSelectorConfigure();
            this.RouteOutputSletectorConfigure = new RouteOutputSletectorConfigure();
        }

        /// <summary>
        /// 引数の保護情報クラスとこのインスタンスの内容を等しくします。
        /// </summary>
        /// <param name="parameterClass">保護情報クラス</param>
        /// <returns>true : 成功, false : 失敗</returns>
        public bool Copy(RoutingStaticConfigure parameterClass)
        {
            if (parameterClass == null)
            {
                return false;
            }

            // Parts are copied in order, and the first failure returns false with the earlier
            // parts already updated.
            if (this.RouteCobraBundleConfigure.Copy(parameterClass.RouteCobraBundleConfigure) == false)
            {
                return false;
            }

            if (this.RouteCobraSelectorConfigure.Copy(parameterClass.RouteCobraSelectorConfigure) == false)
            {
                return false;
            }

            if (this.RouteOutputSletectorConfigure.Copy(parameterClass.RouteOutputSletectorConfigure) == false)
            {
                return false;
            }

            // The time stamp is copied last, and only when all three parts were copied.
            this.TimeStamp = parameterClass.TimeStamp;

            return true;
        }

        /// <summary>
        /// この構造体に含まれるフィールドを規定値に設定します。
        /// </summary>
        public void SetDefault()
        {
            // Defaults take the current local time as their stamp, converted by
            // UtilityProcessor.ConvertDateTime2Ulong.
            this.TimeStamp = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
            this.RouteCobraBundleConfigure.SetDefault();
            this.RouteCobraSelectorConfigure.SetDefault();
            this.RouteOutputSletectorConfigure.SetDefault();
        }
    }
}
