/*
 * Holds a stack's routing settings: an advanced-mode flag and five sub-configurations (Cobra
 * bundle, Cobra selector, mixer, input selector and output selector). Copy and SetDefault fan out
 * to the same-named methods of each part in a fixed order. SetAdvancedParameters takes the fixed
 * parts from a RoutingStaticConfigure, copying the bundles, the selector channel assignments and
 * the output physical mapping. It then sets the enable bytes of those three parts from the
 * advanced flag.
 */
namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// スタックが保持するルーティング動作の設定
    /// </summary>
    public sealed class RoutingConfigure
    {
        /// <summary>
        /// 詳細モードで運用されているかどうか
        /// </summary>
        public bool IsAdvancedMode { get; set; }

        public RouteCobraBundleConfigure RouteCobraBundleConfigure { get; private set; }

        public RouteCobraSelectorConfigure RouteCobraSelectorConfigure { get; private set; }

        public RouteMixerConfigure RouteMixerConfigure { get; private set; }

        public RouteInputSelectorConfigure RouteInputSelectorConfigure { get; private set; }

        public RouteOutputSletectorConfigure RouteOutputSletectorConfigure { get; private set; }

        /// <summary>
        /// Every sub-configuration is created here and the setters are private, so the parts are
        /// not null after construction and Copy and SetDefault work on these same objects.
        /// </summary>
        public RoutingConfigure()
        {
            this.IsAdvancedMode = false;
            this.RouteCobraBundleConfigure = new RouteCobraBundleConfigure();
            this.RouteCobraSelectorConfigure = new RouteCobraSelectorConfigure();
            this.RouteMixerConfigure = new RouteMixerConfigure();
            this.RouteInputSelectorConfigure = new RouteInputSelectorConfigure();
            this.RouteOutputSletectorConfigure = new RouteOutputSletectorConfigure();
        }

        /// <summary>
        /// 引数の保護情報クラスとこのインスタンスの内容を等しくします。
        /// </summary>
        /// <param name="parameterClass">保護情報クラス</param>
        /// <returns>true : 成功, false : 失敗</returns>
        public bool Copy(RoutingConfigure parameterClass)
        {
            if (parameterClass == null)
            {
                return false;
            }

            {
                // The flag is copied before the parts. If a later part fails, the parts already
                // copied stay changed, so a false result can leave a mix of old and new values.
                this.IsAdvancedMode = parameterClass.IsAdvancedMode;
                if (this.RouteCobraBundleConfigure.Copy(parameterClass.RouteCobraBundleConfigure) == false)
                {
                    return false;
                }

                if (this.RouteCobraSelectorConfigure.Copy(parameterClass.RouteCobraSelectorConfigure) == false)
                {
                    return false;
                }

                if (this.RouteMixerConfigure.Copy(parameterClass.RouteMixerConfigure) == false)
                {
                    return false;
                }

                if (this.RouteInputSelectorConfigure.Copy(parameterClass.RouteInputSelectorConfigure) == false)
                {
                    return false;
                }

                if (this.RouteOutputSletectorConfigure.Copy(parameterClass.RouteOutputSletectorConfigure) == false)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// この構造体に含まれるフィールドを規定値に設定します。
        /// </summary>
        public void SetDefault()
        {
            // Resets the flag and then each part through its own SetDefault, in the same order as
            // Copy.
            this.IsAdvancedMode = false;
            this.RouteCobraBundleConfigure.SetDefault();
            this.RouteCobraSelectorConfigure.SetDefault();
            this.RouteMixerConfigure.SetDefault();
            this.RouteInputSelectorConfigure.SetDefault();
            this.RouteOutputSletectorConfigure.SetDefault();
        }

        /// <summary>
        /// 詳細設定の状態を切り分けます。
        /// </summary>
        /// <param name="is_advanced">詳細設定が有効かどうか</param>
        /// <param name="static_params">変更しない設定情報</param>
        public void SetAdvancedParameters(bool is_advanced, RoutingStaticConfigure static_params)
        {
            // A null source leaves everything untouched, including the enable bytes.
            if (static_params == null)
            {
                return;
            }

            // 以下、スタック側で指定されてくるパラメータを既に持っているパラメータに当てはめる

            // バンドル
            var tmp = static_params.RouteCobraBundleConfigure.GetBundle(0);
            // Bundles 0 through 4 are copied one by one, five bundles in all.
            this.RouteCobraBundleConfigure.SetBundle(0, tmp);
            tmp = static_params.RouteCobraBundleConfigure.GetBundle(1);
            this.RouteCobraBundleConfigure.SetBundle(1, tmp);
            tmp = static_params.RouteCobraBundleConfigure.GetBundle(2);
            this.RouteCobraBundleConfigure.SetBundle(2, tmp);
            tmp = static_params.RouteCobraBundleConfigure.GetBundle(3);
            this.RouteCobraBundleConfigure.SetBundle(3, tmp);
            tmp = static_params.RouteCobraBundleConfigure.GetBundle(4);
            this.RouteCobraBundleConfigure.SetBundle(4, tmp);

            // Enable bytes are 1 for advanced mode and 0 otherwise. This method does not touch the
            // mixer, the input selector or IsAdvancedMode.
            this.RouteCobraBundleConfigure.Enable = (byte)(is_advanced ? 1 : 0);

            // コブラネットセレクタ
            for (var i = 0; i < Common.Constant.SYS_COBRA_INPUT_NUM; i++)
            {
                // Only the physical number and bundle channel come from the static side. The
                // enable byte follows the flag for every channel up to SYS_COBRA_INPUT_NUM.
                this.RouteCobraSelectorConfigure.Ch[i]._physicalNo = static_params.RouteCobraSelectorConfigure.Ch[i]._physicalNo;
                this.RouteCobraSelectorConfigure.Ch[i]._bundleCh = static_params.RouteCobraSelectorConfigure.Ch[i]._bundleCh;

                this.RouteCobraSelectorConfigure.Ch[i]._enable = (byte)(is_advanced ? 1 : 0);
            }

            // 出力セレクタ
            this.RouteOutputSletectorConfigure.Physical = static_params.RouteOutputSletectorConfigure.Physical;
            // The output selector's enable follows the flag, after its physical mapping has been
            // taken from the static settings.
            this.RouteOutputSletectorConfigure.Enable = (byte)(is_advanced ? 1 : 0);
        }
    }
}
