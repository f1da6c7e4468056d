/*
 * Shows a single comp object in a tab and refreshes its online state. Navigating in and out runs
 * ViewLoadedCommand and ViewUnloadedCommand. OnLoaded publishes a RequestEvent for CompleverView,
 * and the reply on CompViewResponseEvent sets CompObj from the payload's selected object. The same
 * response event also feeds CompAllViewModel, which reads the bound list instead. A
 * ConnectionChangedEvent makes the held object re-announce its online status.
 */
using Microsoft.Practices.Prism.Regions;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.DynamicsCtrl.Logic;
using MELDARIA.ALControl.Infrastructure.Properties;

namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
    #region CompViewModel

    internal sealed class CompViewModel : MELDARIA.ALControl.Infrastructure.Livet.ViewModelBase, ITabViewModel
    {
        public string TabHeader
        {
            get { return UIResources.TextComp; }
        }

        #region CompObj

        private CompLevelerObj _compObj;

        public CompLevelerObj CompObj
        {
            get { return _compObj; }
            // Reference comparison means that re-sending the same object raises no
            // PropertyChanged, so bindings refresh only for a different instance.
            private set
            {
                if (_compObj != value)
                {
                    _compObj = value;
                    RaisePropertyChanged(() => CompObj);
                }
            }
        }

        #endregion

        #region Constructors

        internal CompViewModel()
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

            var payload = new RequestPayload(Infrastructure.Common.RequestViewType.CompleverView, Infrastructure.Common.RequestDataType.Request);
            GetEvent<RequestEvent>().Publish(payload);
        }

        #endregion

        #region SubscribeEvents

        /// <summary>
        /// Each Subscribe here has a matching Unsubscribe in UnsubscribeEvents, so adding an event
        /// means adding it in both places.
        /// </summary>
        protected override sealed void SubscribeEvents()
        {
            base.SubscribeEvents();    
            GetEvent<CompViewResponseEvent>().Subscribe(OnCompViewResponse);
            GetEvent<ConnectionChangedEvent>().Subscribe(OnConnectionChanged);
        }

        protected override sealed void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            GetEvent<CompViewResponseEvent>().Unsubscribe(OnCompViewResponse);
            GetEvent<ConnectionChangedEvent>().Unsubscribe(OnConnectionChanged);
        }

        #endregion

        #region Event handler

        private void OnCompViewResponse(BoxButtonSelectedPayload<CompLevelerObj> payload)
        {
            var compObj = payload.SelectedObject;

            // A payload with no selection leaves the current object shown rather than blanking the
            // view.
            if (compObj == null) return;

            CompObj = compObj;
        }

        /// <summary>
        /// Before the first response there is no object, so a connection change at that point is
        /// ignored.
        /// </summary>
        private void OnConnectionChanged(bool isOnline)
        {
            if (CompObj == null) return;

            CompObj.NotifyOnlineStatus();
        }

        #endregion
    }

    #endregion
}
