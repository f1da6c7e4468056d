/*
 * Holds the full set of comp objects for a tab and keeps it filled through the event aggregator.
 * Navigating to the view executes ViewLoadedCommand, and navigating away executes
 * ViewUnloadedCommand. OnLoaded publishes a RequestEvent for the DynCompView view type, and the
 * reply arrives on CompViewResponseEvent, whose bound-object list replaces CompObjs.
 * SubscribeEvents and UnsubscribeEvents attach and detach that one handler as a pair, so changing
 * one means changing the other.
 */
using System.Linq;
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
    #region CompAllViewModel

    internal sealed class CompAllViewModel : MELDARIA.ALControl.Infrastructure.Livet.ViewModelBase, ITabViewModel
    {
        public string TabHeader
        {
            get { return UIResources.TabHeaderCompAll; }
        }

        #region CompObjs

        private CompLevelerObj[] _compObjs;

        public CompLevelerObj[] CompObjs
        {
            get { return _compObjs; }
            // Compares by reference, so a new array always raises PropertyChanged even if its
            // contents match the old one, and replacing an element in place raises nothing.
            private set
            {
                if (_compObjs != value)
                {
                    _compObjs = value;
                    RaisePropertyChanged(() => CompObjs);
                }
            }
        }

        #endregion

        #region Constructors

        internal CompAllViewModel()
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

			RequestPayload payLoad = new RequestPayload( Infrastructure.Common.RequestViewType.DynCompView, Infrastructure.Common.RequestDataType.Request );
			GetEvent<RequestEvent>().Publish( payLoad );
        }

        #endregion

        #region SubscribeEvents

        protected override sealed void SubscribeEvents()
        {
            base.SubscribeEvents();
            GetEvent<CompViewResponseEvent>().Subscribe(OnCompAllViewResponse);
        }

        protected override sealed void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            GetEvent<CompViewResponseEvent>().Unsubscribe(OnCompAllViewResponse);
        }

        #endregion

        #region Event handler

        private void OnCompAllViewResponse(BoxButtonSelectedPayload<CompLevelerObj> payload)
        {
            var compObjs = payload.BoundObjects;

            // A null or empty response keeps the previously shown array instead of clearing the
            // view, so CompObjs is only ever null or non-empty.
            if (compObjs == null || compObjs.Count == 0) return;

            CompObjs = compObjs.ToArray();
        }

        #endregion
    }

    #endregion
}
