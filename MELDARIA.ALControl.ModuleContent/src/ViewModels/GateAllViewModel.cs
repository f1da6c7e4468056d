/*
 * Tab view model that shows the array of automix objects sent back after it asks for the automix
 * output view. Going to the tab runs ViewLoadedCommand and leaving it runs ViewUnloadedCommand.
 * OnLoaded publishes a RequestEvent for RequestViewType.AutomixViewOutput. The response handler is
 * added in SubscribeEvents and removed in UnsubscribeEvents with the same method reference. When
 * an AutomixViewResponseEvent arrives, the handler copies its bound objects into AutomixObjs, and
 * the setter raises change notification for the tab's bindings.
 */
using System;
using System.Linq;
using Microsoft.Practices.Prism.Regions;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.DynamicsCtrl.Logic;

namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
#region Declarations

    /// <summary>
    /// <see cref="GateAllViewModel"/>
    /// </summary>
    internal sealed class GateAllViewModel : ViewModelBase, ITabViewModel
    {

#endregion

#region Properties

        /// <summary>
        /// <see cref="TabHeader"/>
        /// </summary>
        public string TabHeader
        {
            get
            {
                // The header text is read from the shared UI resources each time the property is
                // read.
                return Infrastructure.Properties.UIResources.TabHeaderGateAll;
            }
        }

        /// <summary>
        /// <see cref="AutomixObj"/>
        /// </summary>
        private AutomixObj[] _automixObjs;
        public AutomixObj[] AutomixObjs
        {
            get
            {
                return _automixObjs;
            }

            private set
            {
                // This is a reference comparison. Assigning the same array instance raises no
                // notification, but a new array with equal contents does.
                if (_automixObjs == value)
                {
                    return;
                }

                _automixObjs = value;
                // The lambda supplies the property name, so renaming the property keeps the
                // notification in step.
                RaisePropertyChanged(() => AutomixObjs);
            }
        }

#endregion

#region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GateAllViewModel"/> class.
        /// </summary>
        internal GateAllViewModel()
        {
        }

#endregion

#region Methods

        /// <summary>
        /// <see cref="ViewModelBase.OnNavigatedFrom"/>
        /// </summary>
        public sealed override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            base.OnNavigatedFrom(navigationContext);
            // The base navigation handling runs first, and then the unload command runs for this
            // view. OnNavigatedTo below mirrors this with the load command.
            ViewUnloadedCommand.Execute();
        }

        /// <summary>
        /// <see cref="ViewModelBase.OnNavigatedTo"/>
        /// </summary>
        public sealed override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            ViewLoadedCommand.Execute();
        }

        /// <summary>
        /// <see cref="ViewModelBase.OnLoaded"/>
        /// </summary>
        protected sealed override void OnLoaded()
        {
            base.OnLoaded();

            // The request carries the default data type and no extra argument. This view model
            // reads results only from AutomixViewResponseEvent.
            var payload = new RequestPayload(
                RequestViewType.AutomixViewOutput, RequestDataType.Default, null);
            GetEvent<RequestEvent>().Publish(payload);
        }

        /// <summary>
        /// <see cref="ViewModelBase.SubscribeEvents"/>
        /// </summary>
        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();
            GetEvent<AutomixViewResponseEvent>().Subscribe(OnAutomixViewResponse);
        }

        /// <summary>
        /// <see cref="ViewModelBase.UnsubscribeEvents"/>
        /// </summary>
        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            // The same method group is passed as in SubscribeEvents, so the delegate removed
            // matches the one that was added.
            GetEvent<AutomixViewResponseEvent>().Unsubscribe(OnAutomixViewResponse);
        }

        /// <summary>
        /// Handled when <see cref="AutomixViewResponseEvent"/> has been published.
        /// </summary>
        /// <param name="payload">Event Payload.</param>
        private void OnAutomixViewResponse(BoxButtonSelectedPayload<AutomixObj> payload)
        {
            var objs = payload.BoundObjects;
            // A null or empty list returns early and leaves the previous AutomixObjs in place
            // rather than clearing the tab.
            if (objs == null || objs.Count == 0)
            {
                return;
            }

            // ToArray copies the list into a new array. Each non-empty response therefore sets a
            // new instance, which always passes the setter's reference check and raises
            // notification.
            var automixs = objs.ToArray();
            this.AutomixObjs = automixs;
        }
#endregion
    }
}
