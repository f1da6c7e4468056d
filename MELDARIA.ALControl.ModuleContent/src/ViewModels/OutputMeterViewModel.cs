/*
 * Tab view model for output level meters. OnLoaded publishes a RequestEvent for
 * RequestViewType.OutputMeterView. When an OutputMeterViewResponseEvent arrives, its bound
 * LevelStatus objects are copied into a new array exposed as LevelStatuses for binding. When
 * ConnectionChangedEvent fires, each non-null level in that array is asked to re-notify its online
 * status. Both handlers are added in SubscribeEvents and removed in UnsubscribeEvents, and
 * navigation to or from the tab runs the view load or unload command.
 */
using System;
using System.Linq;
using Microsoft.Practices.Prism.Regions;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.MeterPanel;

namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
#region Declarations

    /// <summary>
    /// <see cref="OutputMeterViewModel"/>
    /// </summary>
    internal sealed class OutputMeterViewModel : ViewModelBase, ITabViewModel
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
                return Infrastructure.Properties.UIResources.TabHeaderOutputMeter;
            }
        }

        /// <summary>
        /// <see cref="LevelStatus"/>
        /// </summary>
        private LevelStatus[] _levelStatuses;
        public LevelStatus[] LevelStatuses
        {
            get
            {
                return _levelStatuses;
            }

            private set
            {
                // This is a reference comparison. Only a different array instance raises
                // notification.
                if (_levelStatuses == value)
                {
                    return;
                }

                _levelStatuses = value;
                RaisePropertyChanged(() => LevelStatuses);
            }
        }

#endregion

        /// <summary>
        /// The constructor does no work. LevelStatuses stays null until the first non-empty
        /// response.
        /// </summary>
        internal OutputMeterViewModel()
        {
        }

#region Methods

        /// <summary>
        /// <see cref="ViewModelBase.OnNavigatedFrom"/>
        /// </summary>
        public sealed override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            base.OnNavigatedFrom(navigationContext);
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

            // The request carries the default data type and no extra argument. Results are read
            // only from OutputMeterViewResponseEvent.
            var payload = new RequestPayload(
                RequestViewType.OutputMeterView, RequestDataType.Default, null);
            GetEvent<RequestEvent>().Publish(payload);
        }

        /// <summary>
        /// <see cref="ViewModelBase.SubscribeEvents"/>
        /// </summary>
        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();
            GetEvent<OutputMeterViewResponseEvent>().Subscribe(OnOutputMeterViewResponse);
            // A connection change before the first response finds LevelStatuses null and does
            // nothing.
            GetEvent<ConnectionChangedEvent>().Subscribe(OnConnectionChanged);
        }

        /// <summary>
        /// <see cref="ViewModelBase.UnsubscribeEvents"/>
        /// </summary>
        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            GetEvent<OutputMeterViewResponseEvent>().Unsubscribe(OnOutputMeterViewResponse);
            GetEvent<ConnectionChangedEvent>().Unsubscribe(OnConnectionChanged);
        }

        /// <summary>
        /// Handled when <see cref="OutputMeterViewResponseEvent"/> has been published.
        /// </summary>
        /// <param name="payload">Event Payload.</param>
        private void OnOutputMeterViewResponse(BoxButtonSelectedPayload<LevelStatus> payload)
        {
            var levels = payload.BoundObjects;
            // A null or empty list returns early and keeps the previous meters rather than
            // clearing them.
            if (levels == null || levels.Count == 0)
            {
                return;
            }

            // The copy is a new array each time, so a non-empty response always passes the
            // setter's reference check.
            var statuses = levels.ToArray();
            this.LevelStatuses = statuses;
        }

        /// <summary>
        /// Handled when <see cref="ConnectionChangedEvent"/> has been published.
        /// </summary>
        /// <param name="isOnline">True if connected with DSP, otherwise false.</param>
        private void OnConnectionChanged(bool isOnline)
        {
            var levels = this.LevelStatuses;
            // Reading the property once means the check and the loop use the same array.
            if (levels == null)
            {
                return;
            }

            // Null slots in the array are skipped so the call below never runs on a null entry.
            var connectedLevels = from level in levels
                                  where level != null
                                  select level;

            foreach (var level in connectedLevels)
            {
                // The connection flag is not forwarded. The same parameterless call runs for both
                // going online and going offline.
                level.NotifyOnlineStatus();
            }
        }
#endregion
    }
}
