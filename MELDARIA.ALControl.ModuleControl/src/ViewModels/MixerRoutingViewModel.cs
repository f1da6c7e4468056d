/*
 * Builds and manages the view model for one mixer routing screen, driven by stack data that
 * arrives over the Prism event aggregator. Loading or a refresh publishes a request, and a routing
 * response or a stack selection rebuilds every bound collection from the received StackEntity.
 * Pressing a box runs one of the Show commands, which stores a BoxButtonSelectedPayload per view
 * type, records the selection for the current stack and leaves only the pressed box active.
 * Content views later ask for data with a RequestEvent, and OnRequest answers from the stored
 * payloads. A rebuild always disposes the previous box objects first and then activates the first
 * input's fader box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using Livet.Commands;

using Microsoft.Practices.Prism.Events;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Data.Control;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.ModuleControl.Models;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.CommonLib.Linq;
using MELDARIA.D2K.Data;
using MELDARIA.DynamicsCtrl.Logic;
using MELDARIA.FaderCtrl.Logic;
using MELDARIA.FlowView;
using MELDARIA.MeterPanel;

namespace MELDARIA.ALControl.ModuleControl.ViewModels
{
    /// <summary>
    /// Keeps only one box active at a time across inputs, out faders, meters and the matrix, and
    /// remembers the last selection for each stack it has shown.
    /// </summary>
    internal sealed class MixerRoutingViewModel : ViewModelBase
    {
        #region Fields

        #region Information Field

        /// <summary>
        /// Key into _currentObjects for the stack now bound; UpdateBinding sets it from the
        /// StackEntity's hash code.
        /// </summary>
        private int _currentStackId;
        /// <summary>
        /// One selection record per stack key, so switching back to a stack finds its own entry;
        /// entries are never removed.
        /// </summary>
        private readonly Dictionary<int, CurrentInfo>
            _currentObjects = new Dictionary<int, CurrentInfo>();
        /// <summary>
        /// Last payload built for each content view type, overwritten by each Show method and read
        /// by OnRequest. Clearing the bindings does not empty it.
        /// </summary>
        private readonly Dictionary<RequestViewType, object>
            _contentPayloads = new Dictionary<RequestViewType, object>();

        #endregion

        #region Core Data Control Field

        /// <summary>
        /// Commands are created lazily by their property getters and then reused.
        /// </summary>
        private ListenerCommand<LevelStatus> _showRmsViewCommand;
        private ListenerCommand<AutomixObj> _showAutoMixViewCommand;
        private ListenerCommand<FaderObj> _showFaderViewCommand;
        private ListenerCommand<FaderObj> _showMixOutFaderViewCommand;
        private ListenerCommand<LevelStatus> _showMixOutMeterViewCommand;
        private ListenerCommand<MatrixObj> _showMixerMatrixViewCommand;

        /// <summary>
        /// Backing fields for the bound collections; UpdateBinding fills them and OnUnloaded
        /// disposes their items and sets them back to null.
        /// </summary>
        private ReadOnlyCollection<MixerRoutingInfo> _routingInfos;
        private ReadOnlyCollection<MixerMatrixEntity> _matrixEntities;
        private ReadOnlyCollection<LevelStatus> _levelStatuses;
        private ReadOnlyCollection<FaderObj> _outFaders;
        private ReadOnlyCollection<LevelStatus> _mixOutMeters;
        private MatrixObj _matrixObj;

        #endregion

        #endregion

        #region Properties

        public ReadOnlyCollection<LevelStatus> LevelStatuses
        {
            get { return _levelStatuses; }
            private set
            {
                // Reference comparison, so assigning the same collection again raises no change
                // notification, while a new collection with equal content does.
                if (_levelStatuses == value) { return; }
                _levelStatuses = value;
                RaisePropertyChanged(() => LevelStatuses);
            }
        }

        public ReadOnlyCollection<MixerRoutingInfo> RoutingInfos
        {
            get { return _routingInfos; }
            private set
            {
                if (_routingInfos == value) { return; }
                _routingInfos = value;
                RaisePropertyChanged(() => RoutingInfos);
            }
        }

        public ReadOnlyCollection<MixerMatrixEntity> MatrixEntities
        {
            get { return _matrixEntities; }
            private set
            {
                if (_matrixEntities == value) { return; }
                _matrixEntities = value;
                RaisePropertyChanged(() => MatrixEntities);
            }
        }

        public ReadOnlyCollection<FaderObj> OutFaders
        {
            get { return _outFaders; }
            private set
            {
                if (_outFaders == value) { return; }
                _outFaders = value;
                RaisePropertyChanged(() => OutFaders);
            }
        }

        public ReadOnlyCollection<LevelStatus> MixOutMeters
        {
            get { return _mixOutMeters; }
            private set
            {
                if (_mixOutMeters == value) { return; }
                _mixOutMeters = value;
                RaisePropertyChanged(() => MixOutMeters);
            }
        }

        public MatrixObj MatrixObj
        {
            get { return _matrixObj; }
            private set
            {
                if (_matrixObj == value) { return; }
                _matrixObj = value;
                RaisePropertyChanged(() => MatrixObj);
            }
        }

        public ListenerCommand<LevelStatus> ShowRmsViewCommand
        {
            get
            {
                if (_showRmsViewCommand == null)
                {
                    _showRmsViewCommand = new ListenerCommand<LevelStatus>(ShowRmsView);
                }
                return _showRmsViewCommand;
            }
        }

        public ListenerCommand<AutomixObj> ShowAutoMixViewCommand
        {
            get
            {
                if (_showAutoMixViewCommand == null)
                {
                    _showAutoMixViewCommand = new ListenerCommand<AutomixObj>(ShowAutoMixView);
                }
                return _showAutoMixViewCommand;
            }
        }

        public ListenerCommand<FaderObj> ShowFaderViewCommand
        {
            get
            {
                if (_showFaderViewCommand == null)
                {
                    _showFaderViewCommand = new ListenerCommand<FaderObj>(ShowFaderView);
                }
                return _showFaderViewCommand;
            }
        }

        public ListenerCommand<FaderObj> ShowMixOutFaderViewCommand
        {
            get
            {
                if (_showMixOutFaderViewCommand == null)
                {
                    _showMixOutFaderViewCommand = new ListenerCommand<FaderObj>(
                        ShowMixOutFaderView
                        );
                }
                return _showMixOutFaderViewCommand;
            }
        }

        public ListenerCommand<LevelStatus> ShowMixOutMeterViewCommand
        {
            get
            {
                if (_showMixOutMeterViewCommand == null)
                {
                    _showMixOutMeterViewCommand = new ListenerCommand<LevelStatus>(
                        ShowMixOutMeterView
                        );
                }
                return _showMixOutMeterViewCommand;
            }
        }

        public ListenerCommand<MatrixObj> ShowMixerMatrixViewCommand
        {
            get
            {
                if (_showMixerMatrixViewCommand == null)
                {
                    _showMixerMatrixViewCommand = new ListenerCommand<MatrixObj>(
                        ShowMixerMatrixView
                        );
                }
                return _showMixerMatrixViewCommand;
            }
        }

        /// <summary>
        /// Selection record for the current stack key: it reads null when nothing is stored for
        /// that key.
        /// </summary>
        private CurrentInfo Current
        {
            get
            {
                // The ContainsKey check avoids a KeyNotFoundException when the current stack has
                // no selection yet.
                if (_currentObjects == null || _currentObjects.Count == 0
                    || !_currentObjects.ContainsKey(_currentStackId))
                {
                    return null;
                }
                return _currentObjects[_currentStackId];
            }
            set
            {
                // Null values are ignored, so when a Show method's FirstOrDefault finds no match,
                // the previous selection for this stack stays in place.
                if (_currentObjects == null || value == null) { return; }
                _currentObjects[_currentStackId] = value;
            }
        }

        #endregion

        #region Constructors

        internal MixerRoutingViewModel() { }

        #endregion

        #region Override Event
        protected sealed override void OnLoaded()
        {
            base.OnLoaded();
            // Loading only publishes the request; the collections are built later, when the
            // response arrives in OnMixerRoutingViewResponse.
            RequestData();
        }

        /// <summary>
        /// Releases every bound box object and clears the properties. UpdateBinding also calls this
        /// before rebuilding, so it must handle properties that are already null.
        /// </summary>
        protected sealed override void OnUnloaded()
        {
            base.OnUnloaded();

            if (LevelStatuses != null)
            {
                // The Where skips null items so one missing entry cannot stop the others from
                // being disposed.
                foreach (var meter in LevelStatuses.Where(item => item != null)) { meter.Dispose(); }
                LevelStatuses = null;
            }

            if (RoutingInfos != null)
            {
                foreach (var info in RoutingInfos.Where(item => item != null)) { info.Dispose(); }
                RoutingInfos = null;
            }

            // Only the reference is dropped here; this collection came from the StackEntity and is
            // not disposed.
            if (MatrixEntities != null) { MatrixEntities = null; }

            if (OutFaders != null)
            {
                foreach (var fader in OutFaders.Where(item => item != null)) { fader.Dispose(); }
                OutFaders = null;
            }

            if (MixOutMeters != null)
            {
                foreach (var meter in MixOutMeters.Where(item => item != null)) { meter.Dispose(); }
                MixOutMeters = null;
            }

            if (MatrixObj != null)
            {
                MatrixObj.Dispose();
                MatrixObj = null;
            }
        }

        /// <summary>
        /// A stack selection and a routing response both lead to UpdateBinding, and a refresh sends
        /// a fresh request. RequestEvent is subscribed so that content views can pull their stored
        /// payloads.
        /// </summary>
        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();
            GetEvent<StackSelectedEvent>().Subscribe(OnStackSelected);
            GetEvent<RequestEvent>().Subscribe(OnRequest);
            GetEvent<MixerRoutingViewResponseEvent>().Subscribe(OnMixerRoutingViewResponse);
            GetEvent<RefreshViewEvent>().Subscribe(OnRefreshView);
        }

        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            GetEvent<StackSelectedEvent>().Unsubscribe(OnStackSelected);
            GetEvent<RequestEvent>().Unsubscribe(OnRequest);
            GetEvent<MixerRoutingViewResponseEvent>().Unsubscribe(OnMixerRoutingViewResponse);
            GetEvent<RefreshViewEvent>().Unsubscribe(OnRefreshView);
        }

        #endregion

        #region Event Control / Publish / Subscribe

        /// <summary>
        /// Stores the payload for the RMS view, records the pressed meter's index in LevelStatuses
        /// as the current selection, deactivates every other box and announces the Rms button type.
        /// </summary>
        private void ShowRmsView(LevelStatus selectedObject)
        {
            // A null argument leaves the stored payload, the selection and the active states
            // unchanged.
            if (selectedObject == null) { return; }
            var meters = LevelStatuses.ToArray();
            var payload = new BoxButtonSelectedPayload<LevelStatus>(
                selectedObject, BoxButtonType.Rms, meters
                );
            _contentPayloads[RequestViewType.RmsView] = payload;
            // Pairs each item with its position so the index of the pressed meter can be recorded.
            // For example, pressing the third meter stores index 2 under the LevelStatuses
            // property name.
            Current = LevelStatuses.Select(
                (info, index) => new
                {
                    Info = info,
                    Index = index,
                }
                ).
                Where(data => data.Info != null && data.Info == selectedObject).
                Select(data => new CurrentInfo(data.Index, LinqUtility.GetMemberName(() => LevelStatuses))).
                FirstOrDefault();

            // This runs after the payload is stored, so anything reacting to the publish below can
            // already request it.
            InactivateBox(selectedObject);
            base.GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        private void ShowAutoMixView(AutomixObj selectedObject)
        {
            if (selectedObject == null) { return; }

            // The list holds the Automix of every routing row in row order, so a receiver can
            // match positions against RoutingInfos.
            var automixObjects = RoutingInfos.Select(flow => flow.Automix).ToArray();
            var payload = new BoxButtonSelectedPayload<AutomixObj>(
                selectedObject, BoxButtonType.Gate, automixObjects
                );
            // One payload serves all three automix view types, so OnRequest answers each of them
            // with the same object.
            _contentPayloads[RequestViewType.AutomixViewInput] = payload;
            _contentPayloads[RequestViewType.AutomixViewOutput] = payload;
            _contentPayloads[RequestViewType.AutomixViewMatrix] = payload;
            // The recorded property name is that of the Automix member rather than the collection,
            // since both Automix and Fader selections index into RoutingInfos.
            Current = RoutingInfos.Select(
                (info, index) => new
                {
                    Info = info,
                    Index = index,
                }
                ).
                Where(data => data.Info != null && data.Info.Automix == selectedObject).
                Select(
                    data => new CurrentInfo(
                        data.Index, LinqUtility.GetMemberName(() => data.Info.Automix)
                        )
                    ).
                FirstOrDefault();

            InactivateBox(selectedObject);
            base.GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        /// <summary>
        /// Same flow as ShowAutoMixView, but for the input fader of a routing row under the Fader
        /// button type.
        /// </summary>
        private void ShowFaderView(FaderObj selectedObject)
        {
            if (selectedObject == null) { return; }
            var faderObjects = RoutingInfos.Select(flow => flow.Fader).ToArray();
            var payload = new BoxButtonSelectedPayload<FaderObj>(
                selectedObject, BoxButtonType.Fader, faderObjects
                );
            _contentPayloads[RequestViewType.FaderView] = payload;
            Current = RoutingInfos.Select(
                (info, index) => new
                {
                    Info = info,
                    Index = index,
                }
                ).
                Where(data => data.Info != null && data.Info.Fader == selectedObject).
                Select(
                    data => new CurrentInfo(data.Index, LinqUtility.GetMemberName(() => data.Info.Fader))
                    ).
                FirstOrDefault();

            InactivateBox(selectedObject);
            base.GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        /// <summary>
        /// Selection among the two mix-out faders; the index recorded is the fader's position in
        /// OutFaders.
        /// </summary>
        private void ShowMixOutFaderView(FaderObj selectedObject)
        {
            if (selectedObject == null) { return; }
            // The identity Select only copies the collection into an array for the payload.
            var faderObjects = OutFaders.Select(flow => flow).ToArray();
            var payload = new BoxButtonSelectedPayload<FaderObj>(
                selectedObject, BoxButtonType.MixOutFader, faderObjects
                );
            _contentPayloads[RequestViewType.MixOutFaderView] = payload;
            Current = OutFaders.Select(
                (info, index) => new
                {
                    Info = info,
                    Index = index,
                }
                ).
                Where(data => data.Info != null && data.Info == selectedObject).
                Select(
                    data => new CurrentInfo(data.Index, LinqUtility.GetMemberName(() => OutFaders))
                    ).
                FirstOrDefault();

            InactivateBox(selectedObject);
            base.GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        /// <summary>
        /// Selection among the two mix-out meters, following the same pattern as ShowRmsView.
        /// </summary>
        private void ShowMixOutMeterView(LevelStatus selectedObject)
        {
            if (selectedObject == null) { return; }
            var statuses = MixOutMeters.ToArray();
            var payload = new BoxButtonSelectedPayload<LevelStatus>(
                selectedObject, BoxButtonType.MixOutMeter, statuses
                );
            _contentPayloads[RequestViewType.MixOutMeterView] = payload;
            Current = MixOutMeters.Select(
                (info, index) => new
                {
                    Info = info,
                    Index = index,
                }
                ).
                Where(data => data.Info != null && data.Info == selectedObject).
                Select(
                    data => new CurrentInfo(data.Index, LinqUtility.GetMemberName(() => MixOutMeters))
                    ).
                FirstOrDefault();

            InactivateBox(selectedObject);
            GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        /// <summary>
        /// The matrix has a single box, so the payload carries no selected item, only all matrix
        /// entities, and the argument is used just to keep that box active.
        /// </summary>
        private void ShowMixerMatrixView(MatrixObj selectedObject)
        {
            var matrixEntities = MatrixEntities.ToArray();
            var payload = new BoxButtonSelectedPayload<MixerMatrixEntity>(
                null, BoxButtonType.MixerMatrix, matrixEntities
                );
            _contentPayloads[RequestViewType.MatrixMixerViewInput] = payload;
            // Index 0 always satisfies CurrentInfo's range check and stands for the whole matrix.
            Current = new CurrentInfo(
                0, LinqUtility.GetMemberName(() => MatrixEntities)
                );

            InactivateBox(selectedObject);
            GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        /// <summary>
        /// Activates the Automix or Fader box of a routing row, given the name of a
        /// MixerRoutingInfo property, by running the matching Show command.
        /// </summary>
        private void ShowRoutingContentView(
            string propertyName, MixerRoutingInfo info
            )
        {
            if (String.IsNullOrWhiteSpace(propertyName) || info == null) { return; }
            var type = info.GetType();

            // The name is resolved by reflection, so it must name a public instance property of
            // the row's runtime type.
            var contentProperty = type.GetProperty(propertyName);
            var contentObject = contentProperty.GetValue(info, null) as ALControlBase;
            // A box that is already active is left alone, so activating it again does not rebuild
            // the payload or publish a second time.
            if (contentObject == null || contentObject.IsActive) { return; }
            contentObject.IsActive = true;
            // IsActive is set before the command runs, and InactivateBox inside the command passes
            // over this object, so it ends as the only active box.
            if (propertyName == LinqUtility.GetMemberName(() => info.Automix))
            {
                ShowAutoMixViewCommand.Execute(contentObject as AutomixObj);
            }
            else if (propertyName == LinqUtility.GetMemberName(() => info.Fader))
            {
                ShowFaderViewCommand.Execute(contentObject as FaderObj);
            }
        }

        // ============================================== Core Data Control Event / Subscribe

        #region Event / Subscribe

        private void OnStackSelected(StackEntity stack) { UpdateBinding(stack); }

        /// <summary>
        /// Answers a content view's request from _contentPayloads: it finds the payload stored for
        /// the view type, checks that it has the expected generic type and republishes it on the
        /// matching response event.
        /// </summary>
        private void OnRequest(RequestPayload payload)
        {
            if (payload == null) { return; }
            // No Show method stores a payload under MixerRoutingView, so this instance's own
            // RequestData request, if delivered here, stops at this check.
            if (!_contentPayloads.ContainsKey(payload.ViewType)) { return; }
            var obj = _contentPayloads[payload.ViewType];
            if (obj == null) { return; }
            switch (payload.ViewType)
            {
                case RequestViewType.RmsView:
                {
                    var content = obj as BoxButtonSelectedPayload<LevelStatus>;
                    if (content == null) { break; }
                    GetEvent<RmsViewResponseEvent>().Publish(content);
                    break;
                }
                // The three automix view types share one stored payload and one response event.
                case RequestViewType.AutomixViewInput:
                case RequestViewType.AutomixViewOutput:
                case RequestViewType.AutomixViewMatrix:
                {
                    var content = obj as BoxButtonSelectedPayload<AutomixObj>;
                    if (content == null) { break; }
                    GetEvent<AutomixViewResponseEvent>().Publish(content);
                    break;
                }
                case RequestViewType.FaderView:
                {
                    var content = obj as BoxButtonSelectedPayload<FaderObj>;
                    if (content == null) { break; }
                    GetEvent<FaderViewResponseEvent>().Publish(content);
                    break;
                }
                case RequestViewType.MixOutFaderView:
                {
                    var content = obj as BoxButtonSelectedPayload<FaderObj>;
                    if (content == null) { break; }
                    GetEvent<MixOutFaderViewResponseEvent>().Publish(content);
                    break;
                }
                case RequestViewType.MixOutMeterView:
                {
                    var content = obj as BoxButtonSelectedPayload<LevelStatus>;
                    if (content == null) { break; }
                    GetEvent<MixOutMeterViewResponseEvent>().Publish(content);
                    break;
                }
                case RequestViewType.MatrixMixerViewInput:
                {
                    var content = obj as BoxButtonSelectedPayload<MixerMatrixEntity>;
                    // A payload of any other type is dropped without a response, as in the other
                    // cases.
                    if (content != null)
                    {
                        GetEvent<MixerMatrixViewResponseEvent>().Publish(content);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// A refresh needs no data of its own; it repeats the request that loading sends.
        /// </summary>
        private void OnRefreshView(object payload) { RequestData(); }

        private void OnMixerRoutingViewResponse(StackEntity data) { UpdateBinding(data); }

        #endregion

        #endregion

        #region Other methods

        /// <summary>
        /// Rebuilds every bound collection for the given stack, clears the previous ones first and
        /// finally activates the first input's fader box.
        /// </summary>
        private void UpdateBinding(StackEntity data)
        {
            if (data == null) { return; }

            // Disposes the boxes of the previous stack before they are replaced; a null stack
            // returns earlier and keeps the current bindings.
            OnUnloaded();

            // Counter shared by the lambda below: each row reads it for its Automix and advances
            // it once for its Fader.
            var inputChannel = ControlEntityBase.ChannelInput.Analog1;
            // Creates one routing row for each InputChannelType value. The lambda runs once per
            // row when ToArray enumerates it below: the first row gets Analog1 for both boxes, and
            // the increment then moves the counter to the next ChannelInput value for the second
            // row.
            var routingInfos = Enum.GetValues(typeof(InputChannelType)).OfType<InputChannelType>().Select(
                (input, index) =>
                {
                    var automix = new AutomixObj(data, inputChannel) { GateStatus = new GateStatusObj() };
                    // Post-increment passes the current channel to this fader, the same channel
                    // its Automix received, and only then advances the counter.
                    var fader = new FaderObj(
                        data, ControlEntityBase.ControlType.FaderIn, inputChannel++
                        );
                    return new MixerRoutingInfo(input, automix, fader);
                }
                );

            // The ToArray call makes the Select run, and it runs only once, so the counter
            // advances once per row; enumerating the query again would keep counting from where it
            // stopped.
            RoutingInfos = new ReadOnlyCollection<MixerRoutingInfo>(routingInfos.ToArray());
            OutFaders = new ReadOnlyCollection<FaderObj>(
                new[]
                {
                    new FaderObj(
                        data, ControlEntityBase.ControlType.FaderOut,
                        ControlEntityBase.ChannelOut.MixOut1
                        ),
                    new FaderObj(
                        data, ControlEntityBase.ControlType.FaderOut,
                        ControlEntityBase.ChannelOut.MixOut2
                        )
                    }
                );
            LevelStatuses = new ReadOnlyCollection<LevelStatus>(
                new[]
                {
                    new LevelStatus(data, ControlEntityBase.ControlType.MixerAnalog1, true),
                    new LevelStatus(data, ControlEntityBase.ControlType.MixerAnalog2, false),
                    new LevelStatus(data, ControlEntityBase.ControlType.MixerCobraNet1, false),
                    new LevelStatus(data, ControlEntityBase.ControlType.MixerCobraNet2, false),
                    new LevelStatus(data, ControlEntityBase.ControlType.MixerCobraNet3, false),
                    new LevelStatus(data, ControlEntityBase.ControlType.MixerCobraNet4, false)
                    }
                );
            // The mix-out meters are built from the stack's own mix-out level statuses, while the
            // mixer meters above are built from the whole stack and a control type.
            MixOutMeters = new ReadOnlyCollection<LevelStatus>(
                new[]
                {
                    new LevelStatus(data.LevelStatusMixOut1, ControlEntityBase.ControlType.MixOut1Level),
                    new LevelStatus(data.LevelStatusMixOut2, ControlEntityBase.ControlType.MixOut2Level)
                }
                );
            // The matrix entities are bound straight from the stack and no copy is made.
            MatrixEntities = data.MixerMatrixEntities;
            MatrixObj = new MatrixObj(data);
            // This is set before ActivateBox, so the selection recorded by the activation below is
            // stored under the new stack's key.
            _currentStackId = data.GetHashCode();

            // Runs last, because InactivateBox walks every collection assigned above.
            ActivateBox();
        }

        /// <summary>
        /// Makes the first routing row's fader box the active one; nothing happens when there are
        /// no rows or the first row is null.
        /// </summary>
        private void ActivateBox()
        {
            if (RoutingInfos == null || RoutingInfos.Count == 0) { return; }

            var firstInfo = RoutingInfos.FirstOrDefault();
            if (firstInfo == null) { return; }

            // The member name of the Fader property is passed so that ShowRoutingContentView can
            // read that property back by reflection.
            ShowRoutingContentView(LinqUtility.GetMemberName(() => firstInfo.Fader), firstInfo);
        }

        /// <summary>
        /// Clears IsActive on every box except the one given, across routing rows, out faders,
        /// mixer meters, mix-out meters and the matrix. Passing null clears all of them.
        /// </summary>
        private void InactivateBox(ALControlBase ignore)
        {
            if (RoutingInfos == null || RoutingInfos.Count == 0) { return; }

            // Flattens each row into its Automix and Fader boxes and keeps only the active ones
            // that are not the box to keep.
            var contentObjects = (
                                     from info in RoutingInfos
                                     from content in new ALControlBase[] { info.Automix, info.Fader }
                                     where content != null
                                     where content != ignore
                                     where content.IsActive
                                     select content
                                 );

            // Each query is evaluated just once, by its foreach loop.
            foreach (var content in contentObjects) { content.IsActive = false; }

            var faders = (
                             from fader in OutFaders
                             where fader != null
                             where fader != ignore
                             where fader.IsActive
                             select fader
                         );
            foreach (var fader in faders) { fader.IsActive = false; }

            var meters = (
                             from meter in LevelStatuses
                             where meter != null
                             where meter != ignore
                             where meter.IsActive
                             select meter
                         );
            foreach (var meter in meters) { meter.IsActive = false; }

            var outMeters = (
                                from meter in MixOutMeters
                                where meter != null
                                where meter != ignore
                                where meter.IsActive
                                select meter
                            );
            foreach (var meter in outMeters) { meter.IsActive = false; }

            // The matrix box is handled separately because it is a single object rather than a
            // collection.
            if (ignore != MatrixObj) { MatrixObj.IsActive = false; }
        }

        /// <summary>
        /// Asks for this view's stack data; the answer comes back through
        /// MixerRoutingViewResponseEvent.
        /// </summary>
        private void RequestData()
        {
            var payload = new RequestPayload(
                RequestViewType.MixerRoutingView, RequestDataType.View, null
                );
            GetEvent<RequestEvent>().Publish(payload);
        }

        #endregion

        /// <summary>
        /// Immutable record of a selection: the position of the chosen box and the name of the
        /// property it was found through.
        /// </summary>
        private sealed class CurrentInfo
        {
            public int SelectedIndex { get; private set; }
            public string PropertyName { get; private set; }

            internal CurrentInfo(int selectedIndex, string propertyName)
            {
                // A negative index or a blank property name throws at construction, so a stored
                // CurrentInfo always holds an index of zero or more and a non-blank name.
                if (selectedIndex < 0)
                {
                    throw new ArgumentOutOfRangeException(
                        LinqUtility.GetMemberName(() => selectedIndex),
                        MessageResources.ErrorParameterIsOutOfRange
                        );
                }
                if (String.IsNullOrWhiteSpace(propertyName))
                {
                    throw new ArgumentException(
                        MessageResources.ErrorParameterIsNullOrEmpty,
                        LinqUtility.GetMemberName(() => propertyName)
                        );
                }
                SelectedIndex = selectedIndex;
                PropertyName = propertyName;
            }
        }
    }
}
