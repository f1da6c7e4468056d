/*
 * A Prism module discovered through MEF that, on initialization, navigates the content region to
 * the view registered under the ContentView type name. The region manager must already have been
 * imported by MEF; if it was not, Initialize throws InvalidOperationException.
 */
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.ModuleContent.Views;

namespace MELDARIA.ALControl.ModuleContent
{
    /// <summary>
    /// コンテンツモジュール
    /// </summary>
    [ModuleExport(typeof(ContentModule))]
    public sealed class ContentModule : IModule
    {
        /// <summary>
        /// Set by MEF composition, which has to happen before Initialize is called.
        /// </summary>
        [Import]
        private IRegionManager RegionManager { get; set; }

        /// <summary>
        /// モジュールの初期化処理を行います。
        /// </summary>
        public void Initialize()
        {
            if (this.RegionManager == null)
            {
                throw new System.InvalidOperationException(MessageResources.ErrorRegionManagerIsNull);
            }

            // コンテント表示
            this.RegionManager.RequestNavigate(Resources.RegionContent, typeof(ContentView).Name);
        }
    }
}
