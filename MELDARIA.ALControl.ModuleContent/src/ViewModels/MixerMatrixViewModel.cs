/*
 * Backs the mixer routing tab. OnLoaded publishes a RequestEvent for the input matrix mixer view,
 * and the reply on MixerMatrixViewResponseEvent supplies the read-only collection of matrix
 * entries the view binds to. Navigating to or from the tab runs the base class's loaded or
 * unloaded command. The response handler is attached and detached in the SubscribeEvents and
 * UnsubscribeEvents overrides.
 */
using System.Collections.ObjectModel;

using Microsoft.Practices.Prism.Regions;

using MELDARIA.ALControlLib.Entities;

using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControl.Infrastructure.Properties;


namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
    internal sealed class MixerMatrixViewModel : ViewModelBase, ITabViewModel
    {
        #region Fields

        /// <summary>
        /// Last non-empty set of matrix entries received; it stays null until the first reply.
        /// </summary>
        private ReadOnlyCollection<MixerMatrixEntity> _matrixEntities;

        #endregion //Fields

        #region Properties

        /// <summary>
        /// Content header for tab view
        /// </summary>
        public string TabHeader
        {
            get { return UIResources.TabHeaderMixerRouting; }
        }

        /// <summary>
        /// Property to get/set MixerMatrixEntities
        /// </summary>
        public ReadOnlyCollection<MixerMatrixEntity> MatrixEntities
        {
            get { return _matrixEntities; }
            private set
            {
                // Only a different collection reference triggers notification; changes inside the
                // same instance are not announced here.
                if (_matrixEntities == value)
                {
                    return;
                }
                _matrixEntities = value;
                RaisePropertyChanged(() => MatrixEntities);
            }
        }

        #endregion //Properties

        #region Constructors

        internal MixerMatrixViewModel()
        {
        }

        #endregion //Constructors

        #region Functions

        public sealed override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            base.OnNavigatedFrom(navigationContext);

            base.ViewUnloadedCommand.Execute();
        }

        public sealed override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            base.ViewLoadedCommand.Execute();
        }
        
        protected sealed override void OnLoaded()
        {
            base.OnLoaded();

            // The request names only the view type and data kind, with no extra argument.
            var requestPayload = new RequestPayload(RequestViewType.MatrixMixerViewInput, RequestDataType.View, null);
            this.GetEvent<RequestEvent>().Publish(requestPayload);
        }

        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();
            this.GetEvent<MixerMatrixViewResponseEvent>().Subscribe(OnMixerMatrixViewResponse);
        }

        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            this.GetEvent<MixerMatrixViewResponseEvent>().Unsubscribe(OnMixerMatrixViewResponse);
        }

        private void OnMixerMatrixViewResponse(BoxButtonSelectedPayload<MixerMatrixEntity> payload)
        {
            var temp = payload.BoundObjects;
            // Null or empty replies are dropped, so the tab keeps its last entries instead of
            // going blank.
            if (temp == null || temp.Count == 0)
            {
                return;
            }

            // The payload's collection is stored as it is, not copied, so a later reply that
            // carries the same instance raises no change notification.
            this.MatrixEntities = payload.BoundObjects;
        }

        #endregion //Functions
    }
}
