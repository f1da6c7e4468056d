/*
 * Shows the bound mute objects for a tab. Navigating in and out runs ViewLoadedCommand and
 * ViewUnloadedCommand. OnLoaded publishes a RequestEvent for MuteView, and the reply on
 * MuteViewResponseEvent replaces MuteObjs with an array copy of the payload's bound list. Unlike
 * the fader tab, it does not listen for connection changes, so these objects get no status push
 * from here.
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
    #region MuteViewModel

    internal sealed class MuteViewModel : MELDARIA.ALControl.Infrastructure.Livet.ViewModelBase, ITabViewModel
    {
        public string TabHeader
        {
            get { return UIResources.TextMute; }
        }

        #region MuteObjs

        private MuteObj[] _muteObjs;

        public MuteObj[] MuteObjs
        {
            get { return _muteObjs; }
            // Reference comparison applies, and since each accepted response makes a new array,
            // bindings refresh on every non-empty response.
            private set
            {
                if (_muteObjs != value)
                {
                    _muteObjs = value;
                    RaisePropertyChanged(() => MuteObjs);
                }
            }
        }

        #endregion

        #region Constructors

        internal MuteViewModel()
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

            var payload = new RequestPayload(Infrastructure.Common.RequestViewType.MuteView, Infrastructure.Common.RequestDataType.Request);
            GetEvent<RequestEvent>().Publish(payload);
        }

        #endregion

        #region SubscribeEvents

        protected override sealed void SubscribeEvents()
        {
            base.SubscribeEvents();
            GetEvent<MuteViewResponseEvent>().Subscribe(OnMuteViewResponse);
        }

        /// <summary>
        /// This must stay the mirror of SubscribeEvents so the handler is detached using the same
        /// method group.
        /// </summary>
        protected override sealed void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            GetEvent<MuteViewResponseEvent>().Unsubscribe(OnMuteViewResponse);
        }

        #endregion

        #region Event handler

        private void OnMuteViewResponse(BoxButtonSelectedPayload<MuteObj> payload)
        {
            var muteObjs = payload.BoundObjects;

            // A null or empty list keeps the previous array, so the tab does not clear once it has
            // been filled.
            if (muteObjs == null || muteObjs.Count == 0) return;

            MuteObjs = muteObjs.ToArray();
        }

        #endregion
    }

    #endregion
}
