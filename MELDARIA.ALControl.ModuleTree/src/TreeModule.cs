/*
 * A Prism module, exported through MEF, that navigates the tree region to SystemTreeView when
 * initialized. Initialize depends on MEF having filled RegionManager beforehand. The navigation
 * target is the view type's simple name, so the view has to be known to the region under that
 * name.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.ModuleTree.Views;

namespace MELDARIA.ALControl.ModuleTree
{
    /// <summary>
    /// ツリー表示画面用のモジュールを扱うクラスです。
    /// </summary>
    [ModuleExport(typeof(TreeModule))]
    public sealed class TreeModule : IModule
    {
        #region パブリックプロパティ

        /// <summary>
        /// リージョンマネージャを取得 / 設定します。
        /// </summary>
        [Import]
        private IRegionManager RegionManager { get; set; }

        #endregion // パブリックプロパティ

        #region パブリックメソッド定義

        /// <summary>
        /// モジュールの初期化を実行します。
        /// </summary>
        public void Initialize()
        {
            // Guards against an unsatisfied import, so a missing region manager fails with a clear
            // message instead of a null reference.
            if (RegionManager == null)
            {
                throw new InvalidOperationException(MessageResources.ErrorRegionManagerIsNull);
            }
            RegionManager.RequestNavigate(Resources.RegionTree, typeof(SystemTreeView).Name);
        }

        #endregion // パブリックメソッド定義
    }
}
