/*
 * Tab view model for an input selector. It shows the selected selector object and its level
 * statuses. OnLoaded publishes a RequestEvent for RequestViewType.InputSelector. When an
 * InputSelectorViewResponseEvent arrives, its selected object is stored in InputSelectorInfo, its
 * StackID is kept in _stackID, and its Levels collection is exposed as LevelStatuses.
 * ConnectionChangedEvent loads no data; it only asks each current level to re-notify its online
 * status. Both handlers are added in SubscribeEvents and removed in UnsubscribeEvents, and
 * navigating to or away from the tab runs the view load or unload command.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.Prism.Regions;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.MeterPanel;
using MELDARIA.FlowView;

namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
#region Declarations

    /// <summary>
    /// <see cref="InputSelectorViewModel"/>
    /// </summary>
    internal sealed class InputSelectorViewModel : ViewModelBase, ITabViewModel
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
                // The header text comes from the shared UI resources.
                return Infrastructure.Properties.UIResources.TabHeaderInputSelector;
            }
        }

        /// <summary>
        /// <see cref="InputSelectorLevelStatus"/>
        /// </summary>
        private ReadOnlyCollection<InputSelectorLevelStatus> _levelStatus;
        public ReadOnlyCollection<InputSelectorLevelStatus> LevelStatuses
        {
            get
            {
                return _levelStatus;
            }

            private set
            {
                // This is a reference check. Setting the same collection instance again raises no
                // notification, even if its items have changed.
                if (_levelStatus == value)
                {
                    return;
                }

                _levelStatus = value;
                RaisePropertyChanged(() => LevelStatuses);
            }
        }

        /// <summary>
        /// <see cref="InputSelectorObj"/>
        /// </summary>
        private InputSelectorObj _inputSelectorInfo;

        /// <summary>
        /// Gets the information of the input selector.
        /// </summary>
        public InputSelectorObj InputSelectorInfo
        {
            get
            {
                return _inputSelectorInfo;
            }

            private set
            {
                // A new InputSelectorObj instance is needed to raise notification. Setting the
                // same object again does nothing.
                if (_inputSelectorInfo == value)
                {
                    return;
                }

                _inputSelectorInfo = value;
                RaisePropertyChanged(() => InputSelectorInfo);
            }
        }

#endregion

#region Fields

        /// <summary>
        /// 制御対象DSPのデバイスID。
        /// </summary>
        private ushort _stackID;

#endregion

        /// <summary>
        /// The constructor does no work. Every piece of state stays null or zero until a response
        /// event fills it.
        /// </summary>
        internal InputSelectorViewModel()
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

            // The request carries the default data type and no extra argument. Data is read back
            // only through InputSelectorViewResponseEvent.
            var payload = new RequestPayload(
                RequestViewType.InputSelector, RequestDataType.Default, null);
            GetEvent<RequestEvent>().Publish(payload);
        }

        /// <summary>
        /// <see cref="ViewModelBase.SubscribeEvents"/>
        /// </summary>
        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();
            GetEvent<InputSelectorViewResponseEvent>().Subscribe(OnInputSelectorViewResponse);
            // The connection handler acts only after a response has supplied LevelStatuses; before
            // that it returns at once.
            GetEvent<ConnectionChangedEvent>().Subscribe(OnConnectionChanged);
        }

        /// <summary>
        /// <see cref="ViewModelBase.UnsubscribeEvents"/>
        /// </summary>
        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            GetEvent<InputSelectorViewResponseEvent>().Unsubscribe(OnInputSelectorViewResponse);
            // The same method groups are removed as were added in SubscribeEvents, so the
            // delegates match.
            GetEvent<ConnectionChangedEvent>().Unsubscribe(OnConnectionChanged);
        }

        /// <summary>
        /// Handled when <see cref="InputSelectorViewResponseEvent"/> has been published.
        /// </summary>
        /// <param name="payload">Event Payload.</param>
        private void OnInputSelectorViewResponse(BoxButtonSelectedPayload<InputSelectorObj> payload)
        {
            var info = payload.SelectedObject;
            // A response without a selected object returns early, leaving the info, stack ID and
            // levels from the last response unchanged.
            if (info == null)
            {
                return;
            }

            this.InputSelectorInfo = info;
            // The StackID is kept next to InputSelectorInfo so both always come from the same
            // selected object.
            _stackID = info.StackID;

            var levels = info.Levels;
            // The Levels collection is assigned directly, not copied. If Levels returns the same
            // instance as before, the setter raises no notification.
            this.LevelStatuses = levels;
        }

        /// <summary>
        /// Handled when <see cref="ConnectionChangedEvent"/> has been published.
        /// </summary>
        /// <param name="isOnline">True if connected with DSP, otherwise false.</param>
        private void OnConnectionChanged(bool isOnline)
        {
            // The property is read once, so the null check and the loop below work on the same
            // collection.
            var levels = this.LevelStatuses;
            if (levels == null)
            {
                return;
            }

            // Null entries are skipped; each remaining level is told to refresh its online state.
            var connectedLevels = from level in levels
                                  where level != null
                                  select level;

            foreach (var level in connectedLevels)
            {
                // The isOnline flag is not passed on. NotifyOnlineStatus is called with no
                // argument whichever way the connection changed.
                level.NotifyOnlineStatus();
            }
        }

#endregion
    }
}
