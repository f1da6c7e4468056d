/*
 * View model for the gate tab that requests automix input view data when its view loads and holds
 * the selected automix object for binding. Navigating to or away from the tab runs the base
 * ViewLoadedCommand or ViewUnloadedCommand. Both the response event and the connection change
 * event call NotifyOnlineStatus on the current object, so its online state stays current after a
 * new selection or a connection change.
 */
using System;

using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;

using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.ViewModels;

using MELDARIA.DynamicsCtrl.Logic;

namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
    internal sealed class GateViewModel : ViewModelBase, ITabViewModel
    {
        #region ITabViewModel メンバ

        public string TabHeader { get { return UIResources.TabHeaderGate; } }

        #endregion // ITabViewModel メンバ

        #region プロパティ

        private AutomixObj _autoMixObj;
        public AutomixObj AutomixObj
        {
            get { return _autoMixObj; }
            private set 
            {
                // This is a reference comparison, so assigning the same object raises no
                // PropertyChanged notification.
                if (_autoMixObj == value) { return; }

                _autoMixObj = value;
                RaisePropertyChanged(() => AutomixObj);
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

            var payload = new RequestPayload(RequestViewType.AutomixViewInput, RequestDataType.ViewData);
            GetEvent<RequestEvent>().Publish(payload);
        }

        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();

            GetEvent<AutomixViewResponseEvent>().Subscribe(OnAutomixViewResponse);
            GetEvent<ConnectionChangedEvent>().Subscribe(OnConnectionChanged);
        }

        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            GetEvent<AutomixViewResponseEvent>().Unsubscribe(OnAutomixViewResponse);
            GetEvent<ConnectionChangedEvent>().Unsubscribe(OnConnectionChanged);
        }

        private void OnAutomixViewResponse(BoxButtonSelectedPayload<AutomixObj> payload)
        {
            // Only the selected object is used, not the full bound list.
            var obj = payload.SelectedObject;

            if (obj == null) { return; }

            AutomixObj = obj;
            // This runs even when the same object arrives again, and in that case the setter
            // returned early without notifying.
            AutomixObj.NotifyOnlineStatus();
        }

        private void OnConnectionChanged(bool isOnline)
        {
            // Connection changes that arrive before any automix object is received are ignored.
            if (AutomixObj == null) { return; }

            AutomixObj.NotifyOnlineStatus();
        }

        #endregion // イベントハンドラ

        internal GateViewModel() { /* Do Nothing */ }
    }
}
