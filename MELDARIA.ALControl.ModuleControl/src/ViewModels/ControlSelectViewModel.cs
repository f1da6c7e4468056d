/*
 * Drives a control panel that shows one of two Prism regions, a single-view area or a
 * multiple-view area, depending on what the user last selected. Event-aggregator handlers cover a
 * stack, a speaker, CobraNet routing, grouping, a deleted stack and a project unload. Each handler
 * clears both regions, navigates to the matching view, switches the Single/Multiple visibility
 * pair, and sets the header name and background. The selected stack or speaker is held as
 * FailureEntity, and its change notifications keep the header name and failure background current.
 * The regions are looked up in OnLoaded and released in OnUnloaded; OnLoaded ends by showing the
 * startup view.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

using Livet;
using Livet.Commands;

using Microsoft.Practices.Prism.Regions;

using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Configuration;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.ModuleControl.Common;
using MELDARIA.ALControl.ModuleControl.Views;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WpfLib.Linq;

namespace MELDARIA.ALControl.ModuleControl.ViewModels
{
    internal sealed class ControlSelectViewModel : ViewModelBase
    {
        /// <summary>
        /// Stored background for the current selection; the getter can override it while the
        /// selected entity reports a failure.
        /// </summary>
        private ControlBackground _backgroundType = ControlBackground.Default;

        public ControlBackground BackgroundType
        {
            // A failure on the watched entity wins over the stored value. For example, after
            // OnStackSelected stores Stack, a stack whose IsFailure is true yields StackFailure,
            // and it yields Stack again once IsFailure turns false.
            get
            {
                StackEntity stack = FailureEntity as StackEntity;
                SpeakerEntity speaker = FailureEntity as SpeakerEntity;

                if (stack != null && stack.IsFailure)
                {
                    return ControlBackground.StackFailure;
                }
                else if (speaker != null && speaker.IsFailure)
                {
                    return ControlBackground.SpeakerFailure;
                }
                else
                {
                    return _backgroundType;
                }
            }
            private set
            {
                // The check compares against the stored field, not the failure-adjusted value the
                // getter returns.
                if (_backgroundType == value)
                {
                    return;
                }

                _backgroundType = value;

                RaisePropertyChanged(() => BackgroundType);
            }
        }

        private string _selectedName;

        public string SelectedName
        {
            get
            {
                return _selectedName;
            }
            private set
            {
                if (_selectedName == value)
                {
                    return;
                }

                _selectedName = value;

                RaisePropertyChanged(() => SelectedName);
                // SelectedNameVisibility is computed from _selectedName, so it is re-raised
                // whenever the name changes.
                RaisePropertyChanged(() => SelectedNameVisibility);
            }
        }

        public Visibility SelectedNameVisibility
        {
            get
            {
                // Whitespace-only or null names collapse the header.
                if (!string.IsNullOrWhiteSpace(_selectedName))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// The stack or speaker whose IsFailure and Name changes feed the header; null when the
        /// selection is CobraNet, grouping or nothing.
        /// </summary>
        private NotificationObject _failureEntity;

        private NotificationObject FailureEntity
        {
            get
            {
                return _failureEntity;
            }
            set
            {
                // The old entity is unbound before the new one is bound, so FailurePropertyChanged
                // only hears from the current selection.
                if (_failureEntity != null)
                {
                    _failureEntity.UnBindNotifyChanged(this, this.FailurePropertyChanged);
                }
                if (value != null)
                {
                    value.BindNotifyChanged(this, this.FailurePropertyChanged);
                }
                _failureEntity = value;
            }
        }

        private Visibility _singleVisibility = Visibility.Collapsed;

        public Visibility SingleVisibility
        {
            get
            {
                return _singleVisibility;
            }
            private set
            {
                if (_singleVisibility == value)
                {
                    return;
                }

                _singleVisibility = value;

                RaisePropertyChanged(() => SingleVisibility);
            }
        }

        private Visibility _multipleVisibility = Visibility.Collapsed;

        public Visibility MultipleVisibility
        {
            get
            {
                return _multipleVisibility;
            }
            private set
            {
                if (_multipleVisibility == value)
                {
                    return;
                }

                _multipleVisibility = value;

                RaisePropertyChanged(() => MultipleVisibility);
            }
        }

        /// <summary>
        /// Region handles are resolved in OnLoaded and set back to null in OnUnloaded; the event
        /// handlers use them directly.
        /// </summary>
        private IRegion _singleRegion;
        private IRegion _multipleRegion;



        protected sealed override void OnLoaded()
        {
            base.OnLoaded();

            // Only a region not held yet and registered under the resource name is looked up,
            // which avoids indexing a name the region manager does not contain.
            if (_singleRegion == null && RegionManager.Regions.ContainsRegionWithName(Resources.RegionControlSingle))
            {
                _singleRegion = RegionManager.Regions[Resources.RegionControlSingle];
            }

            if (_multipleRegion == null && RegionManager.Regions.ContainsRegionWithName(Resources.RegionControlMutiple))
            {
                _multipleRegion = RegionManager.Regions[Resources.RegionControlMutiple];
            }

            // Reuses the unload handler to reset all state and navigate the single area to the
            // startup view.
            OnProjectUnload(null);
        }

        protected sealed override void OnUnloaded()
        {
            base.OnUnloaded();

            if (_singleRegion != null)
            {
                // Clearing and nulling the handles makes the next OnLoaded resolve the regions
                // again.
                _singleRegion.Clear();
                _singleRegion = null;
            }

            if (_multipleRegion != null)
            {
                _multipleRegion.Clear();
                _multipleRegion = null;
            }

            SingleVisibility = Visibility.Collapsed;
            MultipleVisibility = Visibility.Collapsed;

            SelectedName = null;
            FailureEntity = null;

            BackgroundType = ControlBackground.Default;

            // Unloading also hides the shared content view that OnStackSelected may have shown.
            Config.IsContentViewVisible = false;
        }

        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // The same eight handlers are removed in UnsubscribeEvents; a handler added here must
            // be removed there too.
            GetEvent<RequestEvent>().Subscribe(OnRequest);
            GetEvent<StackSelectedEvent>().Subscribe(OnStackSelected);
            GetEvent<SpeakerSelectedEvent>().Subscribe(OnSpeakerSelected);
            GetEvent<CobraNetSelectedEvent>().Subscribe(OnCobraNetSelected);
            GetEvent<AdvancedModeChangedEvent>().Subscribe(OnAdvancedModeChanged);
            GetEvent<GroupingSelectedEvent>().Subscribe(OnGroupingSelected);
            GetEvent<StackDeletedEvent>().Subscribe(OnStackDeleted);
            GetEvent<ProjectUnloadEvent>().Subscribe(OnProjectUnload);
        }

        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            GetEvent<RequestEvent>().Unsubscribe(OnRequest);
            GetEvent<StackSelectedEvent>().Unsubscribe(OnStackSelected);
            GetEvent<SpeakerSelectedEvent>().Unsubscribe(OnSpeakerSelected);
            GetEvent<CobraNetSelectedEvent>().Unsubscribe(OnCobraNetSelected);
            GetEvent<AdvancedModeChangedEvent>().Unsubscribe(OnAdvancedModeChanged);
            GetEvent<GroupingSelectedEvent>().Unsubscribe(OnGroupingSelected);
            GetEvent<StackDeletedEvent>().Unsubscribe(OnStackDeleted);
            GetEvent<ProjectUnloadEvent>().Unsubscribe(OnProjectUnload);
        }

        private void OnRequest(RequestPayload payload)
        {
            if (payload == null)
            {
                return;
            }

            // Only the CobraNet selector request is answered; any other view type is ignored.
            switch (payload.ViewType)
            {
                case RequestViewType.CobraNetSelector:
                    {
                        StackEntity stack;
                        // SingleOrDefault gives null when no stack is flagged and throws when more
                        // than one is; OnCobraNetSelected leaves exactly one flagged in advanced
                        // mode.
                        stack = ModelFacade.StackEntities.SingleOrDefault((p) => p.IsSelectedByCobraNet);
                        GetEvent<CobraNetSelectorViewResponseEvent>().Publish(stack);
                    }
                    break;
                default:
                    break;
            }
        }

        private void OnStackSelected(StackEntity stack)
        {
            if (stack == null)
            {
                return;
            }

            // Watching the stack lets a later IsFailure or Name change update the header without
            // another selection event.
            FailureEntity = stack;
            BackgroundType = ControlBackground.Stack;
            SelectedName = stack.Name;

            _singleRegion.Clear();
            _multipleRegion.Clear();

            // The setter skips equal values, so it is set to false first; this way listeners see a
            // change to true even when it was already true.
            IsDspViewShow = false;
            IsDspViewShow = true;

            // A stack uses a 350 docking height; ShowSteeringView raises it to 480 later.
            Config.DockingHeight = 350;
            Config.IsContentViewVisible = true;

            // Setting the preset filter visible also collapses the CobraNet routing and grouping
            // panels.
            PresetFilterViewVisibility = Visibility.Visible;

            SingleVisibility = Visibility.Collapsed;
            // Stack views go into the multiple area, which the Show*ViewCommand buttons fill
            // through RequestNavigateToMultipleArea.
            MultipleVisibility = Visibility.Visible;

            GC.Collect();
        }

        private void OnSpeakerSelected(SpeakerEntity speaker)
        {
            if (speaker == null)
            {
                return;
            }

            FailureEntity = speaker;
            BackgroundType = ControlBackground.Speaker;
            // The header shows the owning stack and the speaker, e.g. a speaker "S2" under stack
            // "Left" gives "Left -> S2"; FailurePropertyChanged builds the same format.
            SelectedName = string.Format("{0} -> {1}", speaker.Parent.Name, speaker.Name);

            _singleRegion.Clear();
            _multipleRegion.Clear();
            // Both regions were cleared first, so the status view is the only view in the single
            // area.
            _singleRegion.RequestNavigate(typeof(StatusView).Name);

            CobraNetRoutingViewVisibility = Visibility.Collapsed;

            Config.IsContentViewVisible = false;

            SingleVisibility = Visibility.Visible;
            MultipleVisibility = Visibility.Collapsed;

            GC.Collect();
        }

        private void OnCobraNetSelected(object payload)
        {
            // CobraNet routing has no failure entity, so the background stays CobraNetRouting
            // until another selection.
            FailureEntity = null;
            BackgroundType = ControlBackground.CobraNetRouting;
            SelectedName = UIResources.ButtonCobraNetRouting;

            _singleRegion.Clear();
            _multipleRegion.Clear();

            CobraNetRoutingViewVisibility = Visibility.Visible;

            // The project's advanced-mode flag picks the layout: the selector view in the multiple
            // area, or the bundle view in the single area.
            if (ModelFacade.ProjectEntity.DefaultStackLink.IsAdvancedMode)
            {
                _multipleRegion.RequestNavigate(typeof(CobraNetSelectorView).Name);
                SingleVisibility = Visibility.Collapsed;
                MultipleVisibility = Visibility.Visible;

                // All flags are reset before the first stack is flagged, so exactly one stack
                // answers the selector request in OnRequest; indexing [0] needs at least one
                // stack.
                foreach (StackEntity stack in ModelFacade.StackEntities)
                {
                    stack.IsSelectedByCobraNet = false;
                }
                ModelFacade.StackEntities[0].IsSelectedByCobraNet = true;
            }
            else
            {
                _singleRegion.RequestNavigate(typeof(CobraNetBundleView).Name);
                SingleVisibility = Visibility.Visible;
                MultipleVisibility = Visibility.Collapsed;
            }

            Config.IsContentViewVisible = false;

            GC.Collect();
        }

        private void OnAdvancedModeChanged(object payload)
        {
            // The layout is only rebuilt while the CobraNet routing panel is showing; in any other
            // view the new mode takes effect at the next CobraNet selection.
            if (CobraNetRoutingViewVisibility == Visibility.Visible)
            {
                OnCobraNetSelected(null);
            }
        }

        private void OnGroupingSelected(object payload)
        {
            FailureEntity = null;
            // Grouping shares the CobraNetRouting background value.
            BackgroundType = ControlBackground.CobraNetRouting;
            SelectedName = UIResources.ButtonGrouping;

            _singleRegion.Clear();
            _multipleRegion.Clear();

            _singleRegion.RequestNavigate(typeof(GroupingView).Name);

            Config.IsContentViewVisible = false;

            // Making grouping visible collapses the preset filter and CobraNet routing panels.
            GroupingViewVisibility = Visibility.Visible;
            SingleVisibility = Visibility.Visible;
            MultipleVisibility = Visibility.Collapsed;

            GC.Collect();
        }

        private void OnStackDeleted(StackDeletedEvent.Data data)
        {
            if (data == null || data.Stack == null)
            {
                return;
            }

            // When the project is no longer enabled after the deletion, the panel returns to the
            // startup state instead of choosing another stack.
            if (!ModelFacade.IsProjectEnabled)
            {
                OnProjectUnload(null);
                return;
            }

            // A new stack is selected only when the deletion left nothing selected.
            if (!data.IsSelectedExist)
            {
                StackEntity stack;

                // The first stack in collection order whose ID is higher than the deleted one is
                // chosen; if none is higher, the last one is. With IDs 1, 3, 5, deleting 3 selects
                // 5, and deleting 5 selects 3.
                stack = ModelFacade.StackEntities.FirstOrDefault((p) => p.ID > data.Stack.ID);
                if (stack == null)
                {
                    stack = ModelFacade.StackEntities.Last();
                }
                stack.IsSelected = true;
            }
        }

        /// <summary>
        /// Resets the panel to the startup view; it runs on the ProjectUnload event, from OnLoaded,
        /// and from OnStackDeleted when the project is disabled.
        /// </summary>
        private void OnProjectUnload(object payload)
        {
            SelectedName = null;
            FailureEntity = null;

            BackgroundType = ControlBackground.Default;

            _singleRegion.Clear();
            _multipleRegion.Clear();

            // The startup view always goes into the single area, which is then the visible area.
            _singleRegion.RequestNavigate(typeof(StartupView).Name);

            CobraNetRoutingViewVisibility = Visibility.Collapsed;

            Config.IsContentViewVisible = false;

            SingleVisibility = Visibility.Visible;
            MultipleVisibility = Visibility.Collapsed;

            GC.Collect();
        }

        private void FailurePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender is the current FailureEntity, bound in its setter, so it is either a
            // stack or a speaker.
            StackEntity stack = sender as StackEntity;
            SpeakerEntity spk = sender as SpeakerEntity;

            string strFailure = null;
            string strName = null;

            if (stack != null)
            {
                // Property names are taken from expressions rather than string literals, so they
                // follow any rename of IsFailure or Name.
                strFailure = LinqUtility.GetMemberName(() => stack.IsFailure);
                strName = LinqUtility.GetMemberName(() => stack.Name);
            }
            else if (spk != null)
            {
                strFailure = LinqUtility.GetMemberName(() => spk.IsFailure);
                strName = LinqUtility.GetMemberName(() => spk.Name);
            }

            if (strFailure == e.PropertyName)
            {
                // BackgroundType has no stored change to make here; its getter reads IsFailure, so
                // only the notification is raised.
                RaisePropertyChanged(() => BackgroundType);
            }
            if (strName == e.PropertyName)
            {
                if (stack != null)
                {
                    // The name is rebuilt in the same format the selection handlers use: the bare
                    // name for a stack, "parent -> speaker" for a speaker.
                    SelectedName = stack.Name;
                }
                else if (spk != null)
                {
                    SelectedName = string.Format("{0} -> {1}", spk.Parent.Name, spk.Name);
                }
            }
        }

        #region Data段階フィルタ
        private Visibility _presetFilterViewVisibility = Visibility.Collapsed;

        /// <summary>
        /// One of three mutually exclusive panel flags, along with CobraNetRoutingViewVisibility
        /// and GroupingViewVisibility.
        /// </summary>
        public Visibility PresetFilterViewVisibility
        {
            get
            {
                return _presetFilterViewVisibility;
            }
            set
            {
                // Making this panel visible collapses the other two; setting Collapsed changes
                // only this one, so the setters never loop back on each other.
                if (value == Visibility.Visible)
                {
                    CobraNetRoutingViewVisibility = Visibility.Collapsed;
                    GroupingViewVisibility = Visibility.Collapsed;
                }

                // There is no equality check, so every set raises a notification.
                _presetFilterViewVisibility = value;

                RaisePropertyChanged(() => PresetFilterViewVisibility);
            }
        }
        #endregion

        #region CobraNetルーティング
        private Visibility _cobraNetRoutingViewVisibility = Visibility.Collapsed;

        public Visibility CobraNetRoutingViewVisibility
        {
            get
            {
                return _cobraNetRoutingViewVisibility;
            }
            set
            {
                // Same exclusivity rule as the preset filter panel: Visible here collapses the
                // preset filter and grouping panels.
                if (value == Visibility.Visible)
                {
                    PresetFilterViewVisibility = Visibility.Collapsed;
                    GroupingViewVisibility = Visibility.Collapsed;
                }

                _cobraNetRoutingViewVisibility = value;

                RaisePropertyChanged(() => CobraNetRoutingViewVisibility);
            }
        }
        #endregion

        #region グルーピング
        private Visibility _groupingViewVisibility = Visibility.Collapsed;

        public Visibility GroupingViewVisibility
        {
            get
            {
                return _groupingViewVisibility;
            }
            set
            {
                // Same exclusivity rule: Visible here collapses the preset filter and CobraNet
                // routing panels.
                if (value == Visibility.Visible)
                {
                    PresetFilterViewVisibility = Visibility.Collapsed;
                    CobraNetRoutingViewVisibility = Visibility.Collapsed;
                }

                _groupingViewVisibility = value;

                RaisePropertyChanged(() => GroupingViewVisibility);
            }
        }
        #endregion

        #region ミキサールーティング
        private bool _isMixerViewShow = false;

        public bool IsMixerViewShow
        {
            get
            {
                return _isMixerViewShow;
            }
            set
            {
                if (_isMixerViewShow == value)
                {
                    return;
                }

                _isMixerViewShow = value;

                RaisePropertyChanged(() => IsMixerViewShow);
            }
        }

        private ViewModelCommand _showMixerViewCommand;

        public ViewModelCommand ShowMixerViewCommand
        {
            get
            {
                // The command is created on first access and reused afterwards, so bindings always
                // get the same instance.
                if (_showMixerViewCommand == null)
                {
                    _showMixerViewCommand = new ViewModelCommand(ShowMixerView);
                }
                return _showMixerViewCommand;
            }
        }

        private void ShowMixerView()
        {
            // Routes through the helper, which may remove an older view before navigating.
            RequestNavigateToMultipleArea(typeof(MixerRoutingView));
        }
        #endregion

        #region DSP
        private bool _isDspViewShow = false;

        public bool IsDspViewShow
        {
            get
            {
                return _isDspViewShow;
            }
            set
            {
                if (_isDspViewShow == value)
                {
                    return;
                }

                _isDspViewShow = value;

                RaisePropertyChanged(() => IsDspViewShow);
            }
        }

        private ViewModelCommand _showDspViewCommand;

        public ViewModelCommand ShowDspViewCommand
        {
            get
            {
                // Created on first access and cached, like the mixer command.
                if (_showDspViewCommand == null)
                {
                    _showDspViewCommand = new ViewModelCommand(ShowDspView);
                }
                return _showDspViewCommand;
            }
        }

        private void ShowDspView()
        {
            RequestNavigateToMultipleArea(typeof(DspView));
        }
        #endregion

        #region ビームステアリング
        private bool _isSteeringViewShow = false;

        public bool IsSteeringViewShow
        {
            get
            {
                return _isSteeringViewShow;
            }
            set
            {
                if (_isSteeringViewShow == value)
                {
                    return;
                }

                _isSteeringViewShow = value;

                RaisePropertyChanged(() => IsSteeringViewShow);
            }
        }

        private ViewModelCommand _showSteeringViewCommand;

        public ViewModelCommand ShowSteeringViewCommand
        {
            get
            {
                if (_showSteeringViewCommand == null)
                {
                    // Created on first access and cached, like the other Show*ViewCommand
                    // properties.
                    _showSteeringViewCommand = new ViewModelCommand(ShowSteeringView);
                }
                return _showSteeringViewCommand;
            }
        }

        private void ShowSteeringView()
        {
            RequestNavigateToMultipleArea(typeof(BeamSteeringView));
            // The steering view gets a taller dock than the 350 set when a stack is selected.
            Config.DockingHeight = 480;
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Navigates the multiple area to the given view type while keeping the region from
        /// collecting views: when the type is not held and two or more views are, one inactive view
        /// is removed first.
        /// </summary>
        private void RequestNavigateToMultipleArea(Type viewType)
        {
            if (viewType == null)
            {
                throw new ArgumentNullException(LinqUtility.GetMemberName(() => viewType), MessageResources.ErrorParameterIsNull);
            }

            // No region or no view collection means there is nothing to navigate, so the request
            // is dropped silently.
            if (_multipleRegion == null || _multipleRegion.Views == null)
            {
                return;
            }

            bool isExist = false;
            int count = 0;

            // The loop stops at the first view of the requested type; when no view matches, count
            // ends as the total number of views held.
            foreach (var item in _multipleRegion.Views)
            {
                count++;

                if (item != null && item.GetType().Equals(viewType))
                {
                    isExist = true;

                    break;
                }
            }

            // Viewを切り替える
            if (!isExist && count >= 2)
            {
                // Assumes at most one active view; the removed view is the first one that is not
                // active, so the view on screen is never removed.
                object active =_multipleRegion.ActiveViews.SingleOrDefault();
                object first = _multipleRegion.Views.Where((v) => v != active).FirstOrDefault();

                // Example: the region holds DspView (active) and MixerRoutingView, and
                // BeamSteeringView is requested. Count is 2 and nothing matches, so
                // MixerRoutingView is removed, and navigation leaves two views again.
                if (first != null)
                {
                    _multipleRegion.Remove(first);
                }
            }

            // Navigation runs whether or not a view was removed; when a view of this type already
            // exists, nothing is removed beforehand.
            _multipleRegion.RequestNavigate(viewType.Name);
        }
        #endregion
    }
}
