/*
 * Shows the mix-out faders as a content tab. Navigating to it runs ViewLoadedCommand and
 * navigating away runs ViewUnloadedCommand. OnLoaded publishes a RequestEvent for MixOutFaderView,
 * and the answer arrives through MixOutFaderViewResponseEvent, whose bound faders are copied into
 * FaderObjs. Each fader is told to announce its online status when the faders arrive and on every
 * ConnectionChangedEvent.
 */
using System.Linq;
using Microsoft.Practices.Prism.Regions;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.FaderCtrl.Logic;
using MELDARIA.ALControl.Infrastructure.Properties;

namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
    /// <summary>
    /// Tab for the mix-out faders; it asks for them when loaded and takes them from
    /// MixOutFaderViewResponseEvent, as FaderViewModel does for the input faders.
    /// </summary>
    internal sealed class MixOutFaderViewModel : MELDARIA.ALControl.Infrastructure.Livet.ViewModelBase, ITabViewModel
    {
        public string TabHeader
        {
            get { return UIResources.TabHeaderMixOutFader; }
        }

        private FaderObj[] _faderObjs;

        public FaderObj[] FaderObjs
        {
            get { return _faderObjs; }
            private set
            {
                if (_faderObjs != value)
                {
                    _faderObjs = value;
                    RaisePropertyChanged(() => FaderObjs);
                }
            }
        }

        internal MixOutFaderViewModel()
        {
        }

        public override sealed void OnNavigatedFrom(NavigationContext navigationContext)
        {
            base.OnNavigatedFrom(navigationContext);
            // Leaving the tab by navigation goes through the same unload command rather than a
            // separate path.
            ViewUnloadedCommand.Execute();
        }

        public override sealed void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            ViewLoadedCommand.Execute();
        }

        protected override sealed void OnLoaded()
        {
            base.OnLoaded();

            // The answer is expected on MixOutFaderViewResponseEvent, which is subscribed in
            // SubscribeEvents.
            var payload = new RequestPayload(Infrastructure.Common.RequestViewType.MixOutFaderView, Infrastructure.Common.RequestDataType.Request);
            GetEvent<RequestEvent>().Publish(payload);
        }

        protected override sealed void SubscribeEvents()
        {
            base.SubscribeEvents();
            // Every handler subscribed here is removed in UnsubscribeEvents; keep the two lists
            // matched so no handler keeps running after unsubscribe.
            GetEvent<MixOutFaderViewResponseEvent>().Subscribe(OnMixOutFaderViewResponse);
            GetEvent<ConnectionChangedEvent>().Subscribe(OnConnectionChanged);
        }

        protected override sealed void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            GetEvent<MixOutFaderViewResponseEvent>().Unsubscribe(OnMixOutFaderViewResponse);
            GetEvent<ConnectionChangedEvent>().Unsubscribe(OnConnectionChanged);
        }

        private void OnMixOutFaderViewResponse(BoxButtonSelectedPayload<FaderObj> payload)
        {
            var faderObjs = payload.BoundObjects;
            // An empty list leaves the previous faders in place rather than clearing the tab.
            if (faderObjs == null || faderObjs.Count == 0) return;

            // ToArray always yields a new array reference, so the setter's inequality check passes
            // and PropertyChanged is raised even for the same faders.
            FaderObjs = faderObjs.ToArray();
            foreach (var fader in FaderObjs)
            {
                // The same call the connection handler makes, so newly bound faders start with a
                // current online status.
                fader.NotifyOnlineStatus();
            }
        }

        private void OnConnectionChanged(bool isOnline)
        {
            // Before the first response FaderObjs is null, so connection changes are ignored until
            // faders arrive.
            if (FaderObjs == null) return;

            foreach (var fader in FaderObjs)
            {
                fader.NotifyOnlineStatus();
            }
        }
    }
}
