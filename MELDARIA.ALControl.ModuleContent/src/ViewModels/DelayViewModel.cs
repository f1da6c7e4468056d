/*
 * View model for the delay tab that requests delay view data when its view loads and exposes the
 * returned delay objects for binding. Navigating to or away from the tab runs the base
 * ViewLoadedCommand or ViewUnloadedCommand. The response handler subscribes and unsubscribes
 * through paired overrides. A null or empty response leaves the existing array unchanged.
 */
using System;
using System.Linq;

using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;

using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.ViewModels;

using MELDARIA.DelayCtrl.Logic;

namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
    internal sealed class DelayViewModel : ViewModelBase, ITabViewModel
    {
        #region ITabViewModel メンバ

        public string TabHeader { get { return UIResources.TabHeaderDelay; } }

        #endregion // ITabViewModel メンバ

        #region プロパティ

        private DelayObj[] _delayObjs;
        public DelayObj[] DelayObjs
        {
            get { return _delayObjs; }
            private set
            {
                // This is a reference comparison; only a different array instance triggers a
                // PropertyChanged notification.
                if (_delayObjs == value) { return; }
                _delayObjs = value;
                RaisePropertyChanged(() => DelayObjs);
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

            var payload = new RequestPayload(RequestViewType.DelayView, RequestDataType.ViewData);
            GetEvent<RequestEvent>().Publish(payload);
        }

        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();

            GetEvent<DelayViewResponseEvent>().Subscribe(OnDelayViewResponse);
        }

        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            GetEvent<DelayViewResponseEvent>().Unsubscribe(OnDelayViewResponse);
        }

        private void OnDelayViewResponse(BoxButtonSelectedPayload<DelayObj> payload)
        {
            var boundObjects = payload.BoundObjects;

            // A null or empty list is ignored, so the tab keeps showing the last non-empty data.
            if (boundObjects == null || boundObjects.Count == 0) { return; }

            // Copying into a new array gives the property a fresh reference, so a change is raised
            // even when the same list object arrives again.
            var delayObjs = boundObjects.ToArray();

            DelayObjs = delayObjs;
        }

        #endregion // イベントハンドラ

        internal DelayViewModel() { /* Do Nothing */ }
    }
}
