/*
 * Prism module found through its MEF export that, when initialized, confirms the region manager
 * was injected and then navigates the control region to the view named after ControlSelectView.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Modularity;
using MELDARIA.ALControl.ModuleControl.Views;
using MELDARIA.ALControl.Infrastructure;
using MELDARIA.ALControl.Infrastructure.Properties;
namespace MELDARIA.ALControl.ModuleControl
{
    [ModuleExport(typeof(ControlModule))]
    public sealed class ControlModule : IModule
    {
        [Import]
        private IRegionManager RegionManager { get; set; }

        public void Initialize()
        {
            // The property is filled by MEF import, so failing here with a clear message avoids a
            // null reference inside the navigation call.
            if (RegionManager == null)
            {
                throw new System.InvalidOperationException(MessageResources.ErrorRegionManagerIsNull);
            }

            RegionManager.RequestNavigate(Resources.RegionControl, typeof(ControlSelectView).Name);
        }
    }
}
