/*
 * Backs the gain tab. When loaded it publishes a RequestEvent for the gain view, and the reply on
 * GainViewResponseEvent replaces the TrimObjs array the view binds to. Navigating into or out of
 * the tab runs the base class's loaded or unloaded command. The response handler is attached and
 * detached in the SubscribeEvents and UnsubscribeEvents overrides, so replies reach it only while
 * it is subscribed.
 */
using System;
using System.Linq;
using System.Linq.Expressions;


using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;

using MELDARIA.FaderCtrl.Logic;

using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControl.Infrastructure.Properties;


namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
    internal sealed class GainViewModel : ViewModelBase, ITabViewModel
    {
        #region Fields

        /// <summary>
        /// Last non-empty trim array received; it stays null until the first reply.
        /// </summary>
        private TrimObj[] _trimObj;
            
        #endregion //Fields

        #region Properties

        /// <summary>
        /// Content header for tab view
        /// </summary>
        public string TabHeader
        {
            get { return UIResources.TabHeaderGain; }
        }

        /// <summary>
        /// The property to get/set TrimObj
        /// </summary>
        public TrimObj[] TrimObjs
        {
            get
            {
                return _trimObj;
            }
            private set
            {
                // Compares references, so assigning the same array instance raises no notification
                // even if its elements changed.
                if (_trimObj == value)
                {
                    return;
                }
                _trimObj = value;
                RaisePropertyChanged(() => TrimObjs);
            }
        }

        #endregion //Properties

        #region Constructors

        internal GainViewModel()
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

            // The request carries no extra argument; the view type and data kind alone say what is
            // wanted.
            var requestPayload = new RequestPayload(RequestViewType.GainView,
                                                      RequestDataType.View, null);
            this.GetEvent<RequestEvent>().Publish(requestPayload);
        }

        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();
            this.GetEvent<GainViewResponseEvent>().Subscribe(OnGainViewResponse);
        }

        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            this.GetEvent<GainViewResponseEvent>().Unsubscribe(OnGainViewResponse);
        }

        private void OnGainViewResponse(BoxButtonSelectedPayload<TrimObj> payload)
        {
            var temp = payload.BoundObjects;
            // Null or empty replies are ignored, so the tab keeps the trims it showed before
            // instead of being cleared.
            if (temp == null || temp.Count == 0)
            {
                return;
            }
         
            // Copying into a new array gives a fresh reference, so the setter notifies for every
            // non-empty reply.
            var boundObjs = temp.ToArray();
            this.TrimObjs = boundObjs;
        }
        #endregion //Functions
    }
}
