/*
 * Shows the bound fader objects of a tab and keeps their online status current. Navigating in and
 * out runs ViewLoadedCommand and ViewUnloadedCommand. OnLoaded publishes a RequestEvent for
 * FaderView, and the reply on FaderViewResponseEvent replaces FaderObjs with the payload's bound
 * list. Each fader is told to notify its online status right after it arrives and again on every
 * ConnectionChangedEvent.
 */
using System.Linq;
using Microsoft.Practices.Prism.Regions;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.FaderCtrl.Logic;
using MELDARIA.ALControl.Infrastructure.Properties;

namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
    #region FaderViewModel

    internal sealed class FaderViewModel : MELDARIA.ALControl.Infrastructure.Livet.ViewModelBase, ITabViewModel
    {
        public string TabHeader
        {
            get { return UIResources.TextFader; }
        }

        #region FaderObj

        private FaderObj[] _faderObjs;

        public FaderObj[] FaderObjs
        {
            get { return _faderObjs; }
            // Reference comparison applies here, and each accepted response produces a new array
            // from ToArray, so PropertyChanged fires even when the same faders come back.
            private set
            {
                if (_faderObjs != value)
                {
                    _faderObjs = value;
                    RaisePropertyChanged(() => FaderObjs);
                }
            }
        }

        #endregion

        #region Constructors

        internal FaderViewModel()
        {
        }

        #endregion

        #region Override

        public override sealed void OnNavigatedFrom(NavigationContext navigationContext)
        {
            base.OnNavigatedFrom(navigationContext);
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

            var payload = new RequestPayload(Infrastructure.Common.RequestViewType.FaderView, Infrastructure.Common.RequestDataType.Request);
            GetEvent<RequestEvent>().Publish(payload);
        }

        #endregion

        #region SubscribeEvents

        protected override sealed void SubscribeEvents()
        {
            base.SubscribeEvents();
            GetEvent<FaderViewResponseEvent>().Subscribe(OnFaderViewResponse);
            GetEvent<ConnectionChangedEvent>().Subscribe(OnConnectionChanged);
        }

        protected override sealed void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            GetEvent<FaderViewResponseEvent>().Unsubscribe(OnFaderViewResponse);
            GetEvent<ConnectionChangedEvent>().Unsubscribe(OnConnectionChanged);
        }

        #endregion

        #region Event handler

        private void OnFaderViewResponse(BoxButtonSelectedPayload<FaderObj> payload)
        {
            var faderObjs = payload.BoundObjects;

            // Null or empty responses are dropped and the last non-empty array is kept, so
            // FaderObjs is either null or has at least one element.
            if (faderObjs == null || faderObjs.Count == 0) return;

            FaderObjs = faderObjs.ToArray();

            // ステータスを初期化
            for (var i = 0; i < FaderObjs.Length; i++)
            {
                // Status is pushed on arrival as well as on connection changes, so a newly loaded
                // list does not wait for the next ConnectionChangedEvent.
                FaderObjs[i].NotifyOnlineStatus();
            }
        }

        private void OnConnectionChanged(bool isOnline)
        {
            // Before the first response the array is null and connection changes are ignored.
            // After that, every held fader re-notifies, so three faders give three calls.
            if (FaderObjs == null) return;

            for (var i = 0; i < FaderObjs.Length; i++)
            {
                FaderObjs[i].NotifyOnlineStatus();
            }
        }

        #endregion
    }

    #endregion
}
