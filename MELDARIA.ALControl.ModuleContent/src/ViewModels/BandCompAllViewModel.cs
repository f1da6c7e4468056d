/*
 * View model for a tab that publishes a request for band compressor view data when its view loads
 * and exposes the returned objects for binding. Navigating to or away from the tab runs the base
 * ViewLoadedCommand or ViewUnloadedCommand. Each response flattens every bound band object into
 * its LF and HF entries. An empty response keeps the previously shown array.
 */
using System;
using System.Linq;

using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;

using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.ViewModels;

using MELDARIA.DynamicsCtrl.Logic;

namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
    internal sealed class BandCompAllViewModel : ViewModelBase, ITabViewModel
    {
        #region ITabViewModel メンバ

        public string TabHeader { get { return UIResources.TabHeaderBandCompAll; } }

        #endregion // ITabViewModel メンバ

        #region プロパティ

        private CompLevelerObj[] _compObj;
        public CompLevelerObj[] CompObjs
        {
            get { return _compObj; }
            private set
            {
                // This is a reference comparison, so assigning the same array instance raises no
                // notification.
                if (_compObj == value) { return; }
                _compObj = value;
                RaisePropertyChanged(() => CompObjs);
            }
        }

        #endregion // プロパティ

        #region イベントハンドラ

        public sealed override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            base.OnNavigatedFrom(navigationContext);

            ViewUnloadedCommand.Execute();
        }

        public sealed override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            ViewLoadedCommand.Execute();
        }

        protected sealed override void OnLoaded()
        {
            base.OnLoaded();

            var payload = new RequestPayload(RequestViewType.BandComp3View, RequestDataType.ViewData);
            GetEvent<RequestEvent>().Publish(payload);
        }

        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // Subscribe and Unsubscribe pass the same handler, so the pair stays balanced.
            GetEvent<BandCompViewResponseEvent>().Subscribe(OnBandCompAllViewResponse);
        }

        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            GetEvent<BandCompViewResponseEvent>().Unsubscribe(OnBandCompAllViewResponse);
        }

        private void OnBandCompAllViewResponse(BoxButtonSelectedPayload<BandCompLevelerObj> payload)
        {
            // Two bands become [band0.LF, band0.HF, band1.LF, band1.HF]; ToArray always returns a
            // new array, so a non-empty result always raises a change.
            var compObjs = payload.BoundObjects.SelectMany(obj => new CompLevelerObj[] { obj.LF, obj.HF }).ToArray();

            // With no bands, the result is empty and the current array stays displayed.
            if (compObjs == null || compObjs.Length == 0) { return; }

            CompObjs = compObjs;
        }

        #endregion // イベントハンドラ

        internal BandCompAllViewModel() { /* Do Nothing */ }
    }
}
