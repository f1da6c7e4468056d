/*
 * Runs the DSP flow screen for a selected stack by building one SpeakerFlowInfo per speaker
 * entity, with one command per processing box. Running a command stores a BoxButtonSelectedPayload
 * for that box type, records the selected flow and box for the stack, switches every other box off
 * and publishes BoxButtonSelectedEvent. Detail views then publish RequestEvent with their
 * RequestViewType, and OnRequest answers from the stored payloads on a type-specific response
 * event. UpdateBinding rebuilds everything on stack selection or DspViewResponseEvent, then opens
 * the first flow's EQ and reapplies user and protection levels.
 */
namespace MELDARIA.ALControl.ModuleControl.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using Livet.Commands;
    using MELDARIA.ALControl.Infrastructure.Common;
    using MELDARIA.ALControl.Infrastructure.Events;
    using MELDARIA.ALControl.Infrastructure.Events.Data;
    using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
    using MELDARIA.ALControl.Infrastructure.Events.Data.Control;
    using MELDARIA.ALControl.Infrastructure.Events.Model;
    using MELDARIA.ALControl.Infrastructure.Events.Payloads;
    using MELDARIA.ALControl.Infrastructure.Livet;
    using MELDARIA.ALControl.Infrastructure.Properties;
    using MELDARIA.ALControl.ModuleControl.Models;
    using MELDARIA.CommonLib.Linq;
    using MELDARIA.FaderCtrl.Logic;
    using MELDARIA.FlowView;
    using MELDARIA.MeterPanel;
    using MELDARIA.ALControlLib.Entities;
    using MELDARIA.ALControl.Infrastructure.Models;
    using MELDARIA.DynamicsCtrl.Logic;
    using MELDARIA.EQCtrl.Logic;
    using MELDARIA.DelayCtrl.Logic;
    using MELDARIA.D2K.Data;

    /// <summary>
    /// State is held in three places. FlowInfos and InputSelectorInfo hold the models built for the
    /// current stack, _contentPayloads holds the last payload for each detail view type, and
    /// _currentObjects holds the selected flow index and box property name for each stack key.
    /// Every Show method except ShowInputSelectorView enumerates FlowInfos directly, so those
    /// methods expect UpdateBinding to have set it first.
    /// </summary>
    sealed internal class DspViewModel : ViewModelBase
    {
        /// <summary>
        /// Immutable record of one selection: the position of the flow within FlowInfos and the
        /// name of the member holding the selected box. For example, choosing the third flow's mute
        /// box gives index 2 with the name GetMemberName returns for Mute. Instances are stored per
        /// stack key through the Current property.
        /// </summary>
        private sealed class CurrentInfo
        {
            /// <summary>
            /// 取得に編集対象とするモデルの対象となるプロパティ名。<para>※空の場合は非アクティブ。</para>
            /// </summary>
            public string PropertyName { get; private set; }

            /// <summary>
            /// 選択されている項目の位置。
            /// </summary>
            public int SelectedIndex { get; private set; }

            /// <summary>
            /// インスタンスを構築します。
            /// </summary>
            /// <param name="selectedIndex">選択されている項目の位置。</param>
            /// <param name="propertyName">取得に編集対象とするモデルの対象となるプロパティ名。<para>※空の場合は非アクティブ。</para></param>
            internal CurrentInfo(int selectedIndex, string propertyName)
            {
                // Indices come from the positional Select overload, which starts at 0, so any
                // index produced by the Show methods passes this check.
                if (selectedIndex < 0)
                {
                    throw new ArgumentOutOfRangeException(LinqUtility.GetMemberName(() => selectedIndex), MessageResources.ErrorParameterIsOutOfRange);
                }

                // A blank name is rejected, so a stored CurrentInfo always names something. When a
                // Show method finds no match, FirstOrDefault yields null and no CurrentInfo is
                // built at all.
                if (string.IsNullOrWhiteSpace(propertyName))
                {
                    throw new ArgumentException(MessageResources.ErrorParameterIsNullOrEmpty, LinqUtility.GetMemberName(() => propertyName));
                }

                this.SelectedIndex = selectedIndex;
                this.PropertyName = propertyName;
            }
        }

        /// <summary>
        /// スタック識別子と、現在の選択状態情報の辞書を取得します。
        /// </summary>
        private readonly Dictionary<int, CurrentInfo> _currentObjects = new Dictionary<int, CurrentInfo>();

        /// <summary>
        /// 要求したビューによって渡されたペイロードを格納した辞書を取得します。
        /// </summary>
        private readonly Dictionary<RequestViewType, object> _contentPayloads = new Dictionary<RequestViewType, object>();

        /// <summary>
        /// 現在の選択状態情報を参照するスタック識別子を保持するフィールド。
        /// </summary>
        private int _currentStackId = 0;

        /// <summary>
        /// フローのビューモデルのコレクションを保持するフィールド。
        /// </summary>
        private ReadOnlyCollection<SpeakerFlowInfo> _infos = null;

        /// <summary>
        /// 入力セレクター用モデルを保持するフィールド。
        /// </summary>
        private InputSelectorObj _inputSelectorInfo = null;

        /// <summary>
        /// 入力セレクター用リスナーコマンドを保持するフィールド。
        /// </summary>
        private ListenerCommand<InputSelectorObj> _showInputSelectorViewCommand = null;

        /// <summary>
        /// 入力メーター用リスナーコマンドを保持するフィールド。
        /// </summary>
        private ListenerCommand<LevelStatus> _showInputMeterViewCommand = null;

        /// <summary>
        /// ミュート用リスナーコマンドを保持するフィールド。
        /// </summary>
        private ListenerCommand<MuteObj> _showMuteViewCommand = null;

        /// <summary>
        /// 入力ゲイン用リスナーコマンドを保持するフィールド。
        /// </summary>
        private ListenerCommand<TrimObj> _showGainViewCommand = null;

        /// <summary>
        /// クロスオーバー用リスナーコマンドを保持するフィールド。
        /// </summary>
        private ListenerCommand<XoverChnlObj> _showXoverViewCommand = null;

        /// <summary>
        /// EQ用リスナーコマンドを保持するフィールド。
        /// </summary>
        private ListenerCommand<EQChnlObj> _showEQViewCommand = null;

        /// <summary>
        /// コンプレッサー用リスナーコマンドを保持するフィールド。
        /// </summary>
        private ListenerCommand<CompLevelerObj> _showCompViewCommand = null;

        /// <summary>
        /// バンドコンプレッサー用リスナーコマンドを保持するフィールド。
        /// </summary>
        private ListenerCommand<BandCompLevelerObj> _showBandCompViewCommand = null;

        /// <summary>
        /// 出力メーター用リスナーコマンドを保持するフィールド。
        /// </summary>
        private ListenerCommand<LevelStatus> _showOutputMeterViewCommand = null;

        /// <summary>
        /// ディレイ用リスナーコマンドを保持するフィールド。
        /// </summary>
        private ListenerCommand<DelayObj> _showDelayViewCommand = null;

        /// <summary>
        /// フローのビューモデルのコレクションを取得します。
        /// </summary>
        public ReadOnlyCollection<SpeakerFlowInfo> FlowInfos
        {
            get
            {
                return _infos;
            }
            private set
            {
                // The comparison is by reference. Assigning the same collection instance raises no
                // PropertyChanged, while assigning a new collection or null notifies bindings.
                if (_infos != value)
                {
                    _infos = value;
                    this.RaisePropertyChanged(() => this.FlowInfos);
                }
            }
        }

        /// <summary>
        /// 入力セレクター用モデルを取得します。
        /// </summary>
        public InputSelectorObj InputSelectorInfo
        {
            get
            {
                return _inputSelectorInfo;
            }
            private set
            {
                // Same reference check as FlowInfos, so disposing and clearing the selector in
                // OnUnloaded notifies bindings once.
                if (_inputSelectorInfo != value)
                {
                    _inputSelectorInfo = value;
                    this.RaisePropertyChanged(() => this.InputSelectorInfo);
                }
            }
        }

        /// <summary>
        /// 入力セレクター用リスナーコマンドを取得します。
        /// </summary>
        public ListenerCommand<InputSelectorObj> ShowInputSelectorViewCommand
        {
            get
            {
                // The command is created on first read and cached in its field, so bindings and
                // ShowFlowContentView share one instance. Every command property in this class
                // follows this lazy pattern.
                if (_showInputSelectorViewCommand == null)
                {
                    _showInputSelectorViewCommand = new ListenerCommand<InputSelectorObj>(this.ShowInputSelectorView);
                }
                return _showInputSelectorViewCommand;
            }
        }

        /// <summary>
        /// 入力メーター用リスナーコマンドを取得します。
        /// </summary>
        public ListenerCommand<LevelStatus> ShowInputMeterViewCommand
        {
            get
            {
                if (_showInputMeterViewCommand == null)
                {
                    _showInputMeterViewCommand = new ListenerCommand<LevelStatus>(this.ShowInputMeterView);
                }
                return _showInputMeterViewCommand;
            }
        }

        /// <summary>
        /// ミュート用リスナーコマンドを取得します。
        /// </summary>
        public ListenerCommand<MuteObj> ShowMuteViewCommand
        {
            get
            {
                if (_showMuteViewCommand == null)
                {
                    _showMuteViewCommand = new ListenerCommand<MuteObj>(this.ShowMuteView);
                }
                return _showMuteViewCommand;
            }
        }

        /// <summary>
        /// 入力ゲイン用リスナーコマンドを取得します。
        /// </summary>
        public ListenerCommand<TrimObj> ShowGainViewCommand
        {
            get
            {
                if (_showGainViewCommand == null)
                {
                    _showGainViewCommand = new ListenerCommand<TrimObj>(this.ShowGainView);
                }
                return _showGainViewCommand;
            }
        }

        /// <summary>
        /// クロスオーバー用リスナーコマンドを取得します。
        /// </summary>
        public ListenerCommand<XoverChnlObj> ShowXoverViewCommand
        {
            get
            {
                if (_showXoverViewCommand == null)
                {
                    _showXoverViewCommand = new ListenerCommand<XoverChnlObj>(this.ShowXoverView);
                }
                return _showXoverViewCommand;
            }
        }

        /// <summary>
        /// EQ用リスナーコマンドを取得します。
        /// </summary>
        public ListenerCommand<EQChnlObj> ShowEQViewCommand
        {
            get
            {
                if (_showEQViewCommand == null)
                {
                    _showEQViewCommand = new ListenerCommand<EQChnlObj>(this.ShowEQView);
                }
                return _showEQViewCommand;
            }
        }

        /// <summary>
        /// コンプレッサー用リスナーコマンドを取得します。
        /// </summary>
        public ListenerCommand<CompLevelerObj> ShowCompViewCommand
        {
            get
            {
                if (_showCompViewCommand == null)
                {
                    _showCompViewCommand = new ListenerCommand<CompLevelerObj>(this.ShowCompView);
                }
                return _showCompViewCommand;
            }
        }

        /// <summary>
        /// バンドコンプレッサー用リスナーコマンドを取得します。
        /// </summary>
        public ListenerCommand<BandCompLevelerObj> ShowBandCompViewCommand
        {
            get
            {
                if (_showBandCompViewCommand == null)
                {
                    _showBandCompViewCommand = new ListenerCommand<BandCompLevelerObj>(this.ShowBandCompView);
                }
                return _showBandCompViewCommand;
            }
        }

        /// <summary>
        /// 出力メーター用リスナーコマンドを取得します。
        /// </summary>
        public ListenerCommand<LevelStatus> ShowOutputMeterViewCommand
        {
            get
            {
                if (_showOutputMeterViewCommand == null)
                {
                    _showOutputMeterViewCommand = new ListenerCommand<LevelStatus>(this.ShowOutputMeterView);
                }
                return _showOutputMeterViewCommand;
            }
        }

        /// <summary>
        /// ディレイ用リスナーコマンドを取得します。
        /// </summary>
        public ListenerCommand<DelayObj> ShowDelayViewCommand
        {
            get
            {
                if (_showDelayViewCommand == null)
                {
                    _showDelayViewCommand = new ListenerCommand<DelayObj>(this.ShowDelayView);
                }
                return _showDelayViewCommand;
            }
        }

        /// <summary>
        /// 現在の状態を取得または設定します。
        /// </summary>
        /// <remarks>
        /// <para>取得に使用する値はスタック識別子となります。</para>
        /// </remarks>
        private CurrentInfo Current
        {
            get
            {
                // Returns null when nothing is stored under the current stack key, for example
                // before the first UpdateBinding while the key is still 0, or for a stack whose
                // selection was never set.
                if (_currentObjects == null || _currentObjects.Count == 0 || !_currentObjects.ContainsKey(_currentStackId))
                {
                    return null;
                }

                return _currentObjects[_currentStackId];
            }
            set
            {
                // A null value is ignored rather than stored, so when a Show method finds no
                // matching flow, the previous selection for this stack stays in place. Each stack
                // key keeps its own entry, so a StackEntity with the same hash code finds its last
                // selection again.
                if (_currentObjects != null && value != null)
                {
                    _currentObjects[_currentStackId] = value;
                }
            }
        }

        /// <summary>
        /// インスタンスを構築します。
        /// </summary>
        internal DspViewModel()
        {
        }

        /// <summary>
        /// 読み込み後の処理を実行します。
        /// </summary>
        protected sealed override void OnLoaded()
        {
            // The base handler runs first, then a DspView observe request is published. Building
            // the flow models is left to UpdateBinding, which runs from StackSelectedEvent or
            // DspViewResponseEvent.
            base.OnLoaded();
            this.RequestData();
        }

        /// <summary>
        /// 破棄後の処理を実行します。
        /// </summary>
        protected sealed override void OnUnloaded()
        {
            base.OnUnloaded();
            // Setting FlowInfos to null notifies bindings and makes every handler that checks
            // FlowInfos return early until a new collection is built. UpdateBinding also calls
            // this method to tear down the previous stack before building the next one.
            this.FlowInfos = null;

            if (this.InputSelectorInfo != null)
            {
                // The selector model is disposed before its reference is dropped, so the rebuild
                // in UpdateBinding always starts from a new InputSelectorObj.
                this.InputSelectorInfo.Dispose();
                this.InputSelectorInfo = null;
            }
        }

        /// <summary>
        /// 購読する各種イベントを設定します。
        /// </summary>
        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // Each subscription here has a matching Unsubscribe with the same handler in
            // UnsubscribeEvents. An event added to one list needs its counterpart in the other so
            // the two stay in step.
            this.GetEvent<ConnectionChangedEvent>().Subscribe(this.OnConnectionChanged);
            this.GetEvent<StackSelectedEvent>().Subscribe(this.OnStackSelected);
            this.GetEvent<RequestEvent>().Subscribe(this.OnRequest);
            this.GetEvent<DspViewResponseEvent>().Subscribe(this.OnDspViewResponse);
            this.GetEvent<UserAuthorityChangedEvent>().Subscribe(this.OnUserAuthorityChanged);
            this.GetEvent<ProhibitionLevelChangedEvent>().Subscribe(this.OnProhibitionLevelChanged);
            this.GetEvent<RefreshViewEvent>().Subscribe(this.OnRefreshView);
        }

        /// <summary>
        /// 購読を解除する各種イベントを設定します。
        /// </summary>
        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            this.GetEvent<ConnectionChangedEvent>().Unsubscribe(this.OnConnectionChanged);
            this.GetEvent<StackSelectedEvent>().Unsubscribe(this.OnStackSelected);
            this.GetEvent<RequestEvent>().Unsubscribe(this.OnRequest);
            this.GetEvent<DspViewResponseEvent>().Unsubscribe(this.OnDspViewResponse);
            this.GetEvent<UserAuthorityChangedEvent>().Unsubscribe(this.OnUserAuthorityChanged);
            this.GetEvent<ProhibitionLevelChangedEvent>().Unsubscribe(this.OnProhibitionLevelChanged);
            this.GetEvent<RefreshViewEvent>().Unsubscribe(this.OnRefreshView);
        }

        /// <summary>
        /// 入力セレクター表示要求の処理を行います。
        /// </summary>
        /// <param name="selectedObject">選択に使用したモデル。</param>
        private void ShowInputSelectorView(InputSelectorObj selectedObject)
        {
            // The input selector is a single model outside the flows. Its payload therefore
            // carries an empty list of alternatives, and the selection is recorded with index 0
            // and the InputSelectorInfo name instead of a SpeakerFlowInfo member.
            if (selectedObject == null)
            {
                return;
            }

            var payload = new BoxButtonSelectedPayload<InputSelectorObj>(selectedObject, BoxButtonType.InputSelector, new InputSelectorObj[0]);
            _contentPayloads[RequestViewType.InputSelector] = payload;
            Current = new CurrentInfo(0, LinqUtility.GetMemberName(() => this.InputSelectorInfo));
            // InactivateBox skips the selected model and switches off every other active box in
            // the selector and in all flows. BoxButtonSelectedEvent is published only after that.
            this.InactivateBox(selectedObject);
            this.GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        /// <summary>
        /// 入力メーター表示要求の処理を行います。
        /// </summary>
        /// <param name="selectedObject">選択に使用したモデル。</param>
        private void ShowInputMeterView(LevelStatus selectedObject)
        {
            if (selectedObject == null)
            {
                return;
            }

            // The payload carries the selected meter plus the input meter of every flow, in
            // FlowInfos order. Null entries are kept, so positions line up with flow indices.
            var views = this.FlowInfos.Select(info => info.LevelStatusInput).ToArray();
            var payload = new BoxButtonSelectedPayload<LevelStatus>(selectedObject, BoxButtonType.InputMeter, views);
            _contentPayloads[RequestViewType.InputMeterView] = payload;

            // Pairs each flow with its position and keeps the first flow whose input meter is the
            // same instance as the selected one. With three flows and the second flow's meter
            // selected, this yields index 1 and the name for LevelStatusInput. With no match it
            // yields null, which the Current setter ignores.
            var current = this.FlowInfos.Select((info, index) => new { Index = index, Info = info })
                                        .Where(data => data.Info != null && data.Info.LevelStatusInput == selectedObject)
                                        .Select(data => new CurrentInfo(data.Index, LinqUtility.GetMemberName(() => data.Info.LevelStatusInput)))
                                        .FirstOrDefault();
            Current = current;
            this.InactivateBox(selectedObject);
            this.GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        /// <summary>
        /// ミュート表示要求の処理を行います。
        /// </summary>
        /// <param name="selectedObject">選択に使用したモデル。</param>
        private void ShowMuteView(MuteObj selectedObject)
        {
            if (selectedObject == null)
            {
                return;
            }

            // Same pattern as the input meter: the mute model of every flow goes into the payload,
            // and the index of the flow owning the selected mute becomes the current selection for
            // this stack.
            var views = this.FlowInfos.Select(info => info.Mute).ToArray();
            var payload = new BoxButtonSelectedPayload<MuteObj>(selectedObject, BoxButtonType.Mute, views);
            _contentPayloads[RequestViewType.MuteView] = payload;

            var current = this.FlowInfos.Select((info, index) => new { Index = index, Info = info })
                                        .Where(data => data.Info != null && data.Info.Mute == selectedObject)
                                        .Select(data => new CurrentInfo(data.Index, LinqUtility.GetMemberName(() => data.Info.Mute)))
                                        .FirstOrDefault();
            Current = current;
            this.InactivateBox(selectedObject);
            this.GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        /// <summary>
        /// 入力ゲイン表示要求の処理を行います。
        /// </summary>
        /// <param name="selectedObject">選択に使用したモデル。</param>
        private void ShowGainView(TrimObj selectedObject)
        {
            if (selectedObject == null)
            {
                return;
            }

            // The gain view is keyed as GainView but typed on TrimObj. OnRequest answers that key
            // with GainViewResponseEvent only when the stored payload is a
            // BoxButtonSelectedPayload<TrimObj>.
            var views = this.FlowInfos.Select(info => info.Trim).ToArray();
            var payload = new BoxButtonSelectedPayload<TrimObj>(selectedObject, BoxButtonType.Gain, views);
            _contentPayloads[RequestViewType.GainView] = payload;

            var current = this.FlowInfos.Select((info, index) => new { Index = index, Info = info })
                                        .Where(data => data.Info != null && data.Info.Trim == selectedObject)
                                        .Select(data => new CurrentInfo(data.Index, LinqUtility.GetMemberName(() => data.Info.Trim)))
                                        .FirstOrDefault();
            Current = current;
            this.InactivateBox(selectedObject);
            this.GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        /// <summary>
        /// クロスオーバー表示要求の処理を行います。
        /// </summary>
        /// <param name="selectedObject">選択に使用したモデル。</param>
        private void ShowXoverView(XoverChnlObj selectedObject)
        {
            if (selectedObject == null)
            {
                return;
            }

            // Crossover and EQ payloads list only the selected object as their alternatives. The
            // meter, mute, gain, compressor and delay payloads instead list the matching box of
            // every flow.
            var payload = new BoxButtonSelectedPayload<XoverChnlObj>(selectedObject, BoxButtonType.Xover, new[] { selectedObject });
            _contentPayloads[RequestViewType.XoverView] = payload;

            var current = this.FlowInfos.Select((info, index) => new { Index = index, Info = info })
                                        .Where(data => data.Info != null && data.Info.Xover == selectedObject)
                                        .Select(data => new CurrentInfo(data.Index, LinqUtility.GetMemberName(() => data.Info.Xover)))
                                        .FirstOrDefault();
            Current = current;
            this.InactivateBox(selectedObject);
            this.GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        /// <summary>
        /// EQ表示要求の処理を行います。
        /// </summary>
        /// <param name="selectedObject">選択に使用したモデル。</param>
        private void ShowEQView(EQChnlObj selectedObject)
        {
            if (selectedObject == null)
            {
                return;
            }

            // As with the crossover, the one-element list holds just the selected EQ. This is also
            // the box that ActivateBox opens through ShowFlowContentView after each rebind.
            var payload = new BoxButtonSelectedPayload<EQChnlObj>(selectedObject, BoxButtonType.EQ, new[] { selectedObject });
            _contentPayloads[RequestViewType.EQView] = payload;

            var current = this.FlowInfos.Select((info, index) => new { Index = index, Info = info })
                                        .Where(data => data.Info != null && data.Info.EQ == selectedObject)
                                        .Select(data => new CurrentInfo(data.Index, LinqUtility.GetMemberName(() => data.Info.EQ)))
                                        .FirstOrDefault();
            Current = current;
            this.InactivateBox(selectedObject);
            this.GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        /// <summary>
        /// コンプレッサー表示要求の処理を行います。
        /// </summary>
        /// <param name="selectedObject">選択に使用したモデル。</param>
        private void ShowCompView(CompLevelerObj selectedObject)
        {
            if (selectedObject == null)
            {
                return;
            }

            var views = this.FlowInfos.Select(info => info.CompLeveler).ToArray();
            var payload = new BoxButtonSelectedPayload<CompLevelerObj>(selectedObject, BoxButtonType.Comp, views);
            // One payload is stored under both CompleverView and DynCompView, and OnRequest serves
            // both keys with CompViewResponseEvent, so either view receives the same selection.
            _contentPayloads[RequestViewType.CompleverView] = payload;
            _contentPayloads[RequestViewType.DynCompView] = payload;

            var current = this.FlowInfos.Select((info, index) => new { Index = index, Info = info })
                                        .Where(data => data.Info != null && data.Info.CompLeveler == selectedObject)
                                        .Select(data => new CurrentInfo(data.Index, LinqUtility.GetMemberName(() => data.Info.CompLeveler)))
                                        .FirstOrDefault();
            Current = current;
            this.InactivateBox(selectedObject);
            this.GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        /// <summary>
        /// バンドコンプレッサー表示要求の処理を行います。
        /// </summary>
        /// <param name="selectedObject">選択に使用したモデル。</param>
        private void ShowBandCompView(BandCompLevelerObj selectedObject)
        {
            if (selectedObject == null)
            {
                return;
            }

            var views = this.FlowInfos.Select(info => info.BandCompLeveler).ToArray();
            var payload = new BoxButtonSelectedPayload<BandCompLevelerObj>(selectedObject, BoxButtonType.BandComp, views);
            // The same payload is stored under all three band compressor view keys, and OnRequest
            // answers each of them with BandCompViewResponseEvent.
            _contentPayloads[RequestViewType.BandComp1View] = payload;
            _contentPayloads[RequestViewType.BandComp2View] = payload;
            _contentPayloads[RequestViewType.BandComp3View] = payload;

            var current = this.FlowInfos.Select((info, index) => new { Index = index, Info = info })
                                        .Where(data => data.Info != null)
                                        .Select(data => new CurrentInfo(data.Index, LinqUtility.GetMemberName(() => data.Info.BandCompLeveler)))
                                        .FirstOrDefault();
            Current = current;
            this.InactivateBox(selectedObject);
            this.GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        /// <summary>
        /// 出力メーター表示要求の処理を行います。
        /// </summary>
        /// <param name="selectedObject">選択に使用したモデル。</param>
        private void ShowOutputMeterView(LevelStatus selectedObject)
        {
            if (selectedObject == null)
            {
                return;
            }

            // Mirrors the input meter path but reads LevelStatusOutput. Both meters share the
            // LevelStatus payload type and are kept apart only by their RequestViewType keys and
            // response events.
            var views = this.FlowInfos.Select(info => info.LevelStatusOutput).ToArray();
            var payload = new BoxButtonSelectedPayload<LevelStatus>(selectedObject, BoxButtonType.OutputMeter, views);
            _contentPayloads[RequestViewType.OutputMeterView] = payload;

            var current = this.FlowInfos.Select((info, index) => new { Index = index, Info = info })
                                        .Where(data => data.Info != null && data.Info.LevelStatusOutput == selectedObject)
                                        .Select(data => new CurrentInfo(data.Index, LinqUtility.GetMemberName(() => data.Info.LevelStatusOutput)))
                                        .FirstOrDefault();
            Current = current;
            this.InactivateBox(selectedObject);
            this.GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        /// <summary>
        /// ディレイ表示要求の処理を行います。
        /// </summary>
        /// <param name="selectedObject">選択に使用したモデル。</param>
        private void ShowDelayView(DelayObj selectedObject)
        {
            if (selectedObject == null)
            {
                return;
            }

            // Like every other box handler, this overwrites its DelayView entry. A later request
            // from the delay view is answered with the most recent selection only.
            var views = this.FlowInfos.Select(info => info.Delay).ToArray();
            var payload = new BoxButtonSelectedPayload<DelayObj>(selectedObject, BoxButtonType.Delay, views);
            _contentPayloads[RequestViewType.DelayView] = payload;

            var current = this.FlowInfos.Select((info, index) => new { Index = index, Info = info })
                                        .Where(data => data.Info != null && data.Info.Delay == selectedObject)
                                        .Select(data => new CurrentInfo(data.Index, LinqUtility.GetMemberName(() => data.Info.Delay)))
                                        .FirstOrDefault();
            Current = current;
            this.InactivateBox(selectedObject);
            this.GetEvent<BoxButtonSelectedEvent>().Publish(payload.Type);
        }

        /// <summary>
        /// プロパティに紐づく機能の表示要求の処理を行います。
        /// </summary>
        /// <param name="propertyName">対象とするプロパティ名。</param>
        /// <param name="info">対象とするフローのビューモデル。</param>
        private void ShowFlowContentView(string propertyName, SpeakerFlowInfo info)
        {
            // Opens a box by member name; ActivateBox is the caller shown here. propertyName must
            // name a public property of SpeakerFlowInfo, because GetProperty returns null for an
            // unknown name and the GetValue call would then throw.
            if (string.IsNullOrWhiteSpace(propertyName) || info == null)
            {
                return;
            }

            // The value is read by reflection and must derive from ALControlBase. A missing box or
            // one that is already active is left alone, so a second call for the same active box
            // publishes nothing.
            var target = info.GetType().GetProperty(propertyName).GetValue(info, null) as ALControlBase;
            if (target == null || target.IsActive)
            {
                return;
            }

            // The box is marked active before its command runs. The Show method then passes it to
            // InactivateBox as the ignored model, so it stays active while all others are switched
            // off. A name that matches none of the comparisons below leaves the box active without
            // publishing.
            target.IsActive = true;
            if (propertyName == LinqUtility.GetMemberName(() => info.LevelStatusInput))
            {
                // The `as` cast matches the command's type because the name comparison has already
                // identified which member the value came from.
                this.ShowInputMeterViewCommand.Execute(target as LevelStatus);
                return;
            }

            if (propertyName == LinqUtility.GetMemberName(() => info.Mute))
            {
                this.ShowMuteViewCommand.Execute(target as MuteObj);
                return;
            }

            if (propertyName == LinqUtility.GetMemberName(() => info.Trim))
            {
                this.ShowGainViewCommand.Execute(target as TrimObj);
                return;
            }

            if (propertyName == LinqUtility.GetMemberName(() => info.Xover))
            {
                this.ShowXoverViewCommand.Execute(target as XoverChnlObj);
                return;
            }

            if (propertyName == LinqUtility.GetMemberName(() => info.EQ))
            {
                this.ShowEQViewCommand.Execute(target as EQChnlObj);
                return;
            }

            if (propertyName == LinqUtility.GetMemberName(() => info.CompLeveler))
            {
                this.ShowCompViewCommand.Execute(target as CompLevelerObj);
                return;
            }

            if (propertyName == LinqUtility.GetMemberName(() => info.BandCompLeveler))
            {
                this.ShowBandCompViewCommand.Execute(target as BandCompLevelerObj);
                return;
            }

            if (propertyName == LinqUtility.GetMemberName(() => info.LevelStatusOutput))
            {
                this.ShowOutputMeterViewCommand.Execute(target as LevelStatus);
                return;
            }

            if (propertyName == LinqUtility.GetMemberName(() => info.Delay))
            {
                this.ShowDelayViewCommand.Execute(target as DelayObj);
                return;
            }
        }

        /// <summary>
        /// オンライン/オフラインが切り替わった際の処理を行います。
        /// </summary>
        /// <param name="isOnline">オンラインならtrue。オフラインならfalse。</param>
        private void OnConnectionChanged(bool isOnline)
        {
            if (this.FlowInfos == null)
            {
                return;
            }

            // The isOnline value is not used. Every non-null flow gets NotifyOnlineStatus for both
            // directions of the change.
            foreach (var info in this.FlowInfos.Where(info => info != null))
            {
                info.NotifyOnlineStatus();
            }
        }

        /// <summary>
        /// Stackが選択された際の処理を行います。
        /// </summary>
        /// <param name="stack">選択したStack。</param>
        private void OnStackSelected(MELDARIA.ALControlLib.Entities.StackEntity stack)
        {
            // Stack selection and DspViewResponseEvent both go through UpdateBinding, so the
            // screen reflects whichever of the two arrived last.
            this.UpdateBinding(stack);
        }

        /// <summary>
        /// 各ビューからのデータ要求時の処理を行います。
        /// </summary>
        /// <param name="payload">ペイロード</param>
        private void OnRequest(RequestPayload payload)
        {
            // Answers a detail view asking for its data. The stored payload for the view type is
            // looked up, cast to the payload type that view expects, and published on that view's
            // response event.
            if (payload == null)
            {
                return;
            }

            // Only view types that some Show method has stored are answered. The DspView request
            // this class publishes itself has no entry, so it stops here.
            if (!_contentPayloads.ContainsKey(payload.ViewType))
            {
                return;
            }

            var result = _contentPayloads[payload.ViewType];
            if (result == null)
            {
                return;
            }

            // A failed cast, meaning a payload of another element type under the key, publishes
            // nothing. View types without a case fall to default and are ignored.
            switch (payload.ViewType)
            {
                case RequestViewType.InputSelector:
                    var inputSelector = result as BoxButtonSelectedPayload<InputSelectorObj>;
                    if (inputSelector != null)
                    {
                        this.GetEvent<InputSelectorViewResponseEvent>().Publish(inputSelector);
                    }
                    break;

                case RequestViewType.InputMeterView:
                    var inputMeterView = result as BoxButtonSelectedPayload<LevelStatus>;
                    if (inputMeterView != null)
                    {
                        this.GetEvent<InputMeterViewResponseEvent>().Publish(inputMeterView);
                    }
                    break;

                case RequestViewType.MuteView:
                    var muteView = result as BoxButtonSelectedPayload<MuteObj>;
                    if (muteView != null)
                    {
                        this.GetEvent<MuteViewResponseEvent>().Publish(muteView);
                    }
                    break;

                case RequestViewType.GainView:
                    var gainView = result as BoxButtonSelectedPayload<TrimObj>;
                    if (gainView != null)
                    {
                        this.GetEvent<GainViewResponseEvent>().Publish(gainView);
                    }
                    break;

                case RequestViewType.XoverView:
                    var xoverView = result as BoxButtonSelectedPayload<XoverChnlObj>;
                    if (xoverView != null)
                    {
                        this.GetEvent<XoverViewResponseEvent>().Publish(xoverView);
                    }
                    break;

                case RequestViewType.EQView:
                    var eqView = result as BoxButtonSelectedPayload<EQChnlObj>;
                    if (eqView != null)
                    {
                        this.GetEvent<EQViewResponseEvent>().Publish(eqView);
                    }
                    break;

                case RequestViewType.CompleverView:
                case RequestViewType.DynCompView:
                    var compView = result as BoxButtonSelectedPayload<CompLevelerObj>;
                    if (compView != null)
                    {
                        this.GetEvent<CompViewResponseEvent>().Publish(compView);
                    }
                    break;

                case RequestViewType.BandComp1View:
                case RequestViewType.BandComp2View:
                case RequestViewType.BandComp3View:
                    var bndCompView = result as BoxButtonSelectedPayload<BandCompLevelerObj>;
                    if (bndCompView != null)
                    {
                        this.GetEvent<BandCompViewResponseEvent>().Publish(bndCompView);
                    }
                    break;

                case RequestViewType.OutputMeterView:
                    var outputMeterView = result as BoxButtonSelectedPayload<LevelStatus>;
                    if (outputMeterView != null)
                    {
                        this.GetEvent<OutputMeterViewResponseEvent>().Publish(outputMeterView);
                    }
                    break;

                case RequestViewType.DelayView:
                    var delayView = result as BoxButtonSelectedPayload<DelayObj>;
                    if (delayView != null)
                    {
                        this.GetEvent<DelayViewResponseEvent>().Publish(delayView);
                    }
                    break;

                default:
                    return;
            }
        }

        /// <summary>
        /// 画面の再描画要求が送られてきた際の処理を行います。
        /// </summary>
        /// <param name="payload">再描画要求の理由となる情報。</param>
        private void OnRefreshView(object payload)
        {
            // A refresh re-sends the same DspView observe request as OnLoaded; no models are
            // rebuilt directly here.
            this.RequestData();
        }

        /// <summary>
        /// 機器情報に対するモデルの機器情報が反映されたイベントを受けた際の処理を行います。
        /// </summary>
        /// <param name="data">対象とするモデル。</param>
        private void OnDspViewResponse(StackEntity data)
        {
            this.UpdateBinding(data);
        }

        /// <summary>
        /// ユーザー権限の変更通知が送られてきた際の処理を行います。
        /// </summary>
        /// <param name="userLevel">通知に伴うニューザー権限。</param>
        private void OnUserAuthorityChanged(UserAuthorityChangedEvent.Authority userLevel)
        {
            // The authority in the event is not read. UpdateUserLevelType takes the level from
            // ModelFacade.CurrentUserLevel instead.
            this.UpdateUserLevelType();
        }

        /// <summary>
        /// 保護レベルの変更通知が送られてきた際の処理を行います。
        /// </summary>
        /// <param name="payload">通知に伴う保護レベル。</param>
        private void OnProhibitionLevelChanged(object payload)
        {
            // The payload is not read; the levels come from ModelFacade.SecurityEntity inside
            // UpdateProtectionLevel.
            this.UpdateProtectionLevel();
        }

        /// <summary>
        /// 保護レベルを更新します。
        /// </summary>
        private void UpdateProtectionLevel()
        {
            if (this.FlowInfos == null)
            {
                return;
            }

            // Maps by the enums' underlying value: a SecurityLevel whose numeric value is 2
            // becomes the ProtectionLevel with value 2. Both enums must therefore keep matching
            // numbers.
            Func<SecurityLevel, ProtectionLevel> converter = (security) => (ProtectionLevel)security;

            var security = ModelFacade.SecurityEntity;
            foreach (var flowInfo in this.FlowInfos.Where(item => item != null))
            {
                var speakerLevel = security.SpeakerLevel;
                // Each flow is matched to its speaker security entry by the speaker ID reached
                // through its Trim model. SingleOrDefault gives null when the speaker has no
                // entry, which leaves that flow unchanged, and throws if two entries share the ID.
                var spkrSecurity = speakerLevel.SingleOrDefault(item => item.ID == flowInfo.Trim.SpeakerEntity.ID);
                if (spkrSecurity != null)
                {
                    var spkrFilterLevel = spkrSecurity.SpeakerFilterLevel;

                    // Each category must occur exactly once in the speaker's filter list, since
                    // Single throws on zero or several matches. The meters and the input selector
                    // get no protection level here.
                    flowInfo.Mute.ProtectionLevel = converter(spkrFilterLevel.Single(item => item.Category == SecurityCategory.Mute).Level);
                    flowInfo.Trim.ProtectionLevel = converter(spkrFilterLevel.Single(item => item.Category == SecurityCategory.Gain).Level);
                    flowInfo.Xover.ProtectionLevel = converter(spkrFilterLevel.Single(item => item.Category == SecurityCategory.LpfHpf).Level);
                    flowInfo.EQ.ProtectionLevel = converter(spkrFilterLevel.Single(item => item.Category == SecurityCategory.EQ).Level);
                    flowInfo.CompLeveler.ProtectionLevel = converter(spkrFilterLevel.Single(item => item.Category == SecurityCategory.Comp).Level);
                    flowInfo.BandCompLeveler.ProtectionLevel = converter(spkrFilterLevel.Single(item => item.Category == SecurityCategory.BandComp).Level);
                    flowInfo.Delay.ProtectionLevel = converter(spkrFilterLevel.Single(item => item.Category == SecurityCategory.Delay).Level);
                }
            }
        }

        /// <summary>
        /// ユーザー権限を更新します。
        /// </summary>
        private void UpdateUserLevelType()
        {
            if (this.FlowInfos == null)
            {
                return;
            }

            foreach (var item in this.FlowInfos.Where(item => item != null))
            {
                // All seven editable boxes of each flow take the same current user level. The
                // input and output meters and the input selector are not updated.
                item.Mute.UserLevelType = ModelFacade.CurrentUserLevel;
                item.Trim.UserLevelType = ModelFacade.CurrentUserLevel;
                item.Xover.UserLevelType = ModelFacade.CurrentUserLevel;
                item.EQ.UserLevelType = ModelFacade.CurrentUserLevel;
                item.CompLeveler.UserLevelType = ModelFacade.CurrentUserLevel;
                item.BandCompLeveler.UserLevelType = ModelFacade.CurrentUserLevel;
                item.Delay.UserLevelType = ModelFacade.CurrentUserLevel;
            }
        }

        /// <summary>
        /// 入力セレクターとフローのビューモデルのコレクションを更新します。
        /// </summary>
        /// <param name="data">対象とするモデル。</param>
        private void UpdateBinding(StackEntity data)
        {
            // A null stack, or one with no speakers, leaves the current binding untouched, so the
            // screen keeps showing the previous stack.
            if (data == null || data.SpeakerEntities.Count == 0)
            {
                return;
            }

            // OnUnloaded clears FlowInfos and disposes and clears InputSelectorInfo. The null
            // checks below are therefore true, and both are rebuilt from data on every pass.
            this.OnUnloaded();

            if (this.InputSelectorInfo == null)
            {
                this.InputSelectorInfo = new InputSelectorObj(data);
            }

            if (this.FlowInfos == null)
            {
                // One SpeakerFlowInfo is built per speaker entity, in the order of
                // SpeakerEntities. That order defines the flow indices stored in CurrentInfo and
                // the order of the alternatives in each payload.
                var infos = data.SpeakerEntities.Select(entity => new SpeakerFlowInfo(entity));
                this.FlowInfos = new ReadOnlyCollection<SpeakerFlowInfo>(infos.ToArray());
            }

            // ※このタイミングでスタック識別子を更新。
            _currentStackId = data.GetHashCode();

            // ActivateBox must run after the stack key is updated, so the selection it records
            // lands under the new stack's key. User level and protection levels are then applied
            // to the freshly built models.
            this.ActivateBox();
            this.UpdateUserLevelType();
            this.UpdateProtectionLevel();
        }

        /// <summary>
        /// ビューモデルの使用状態を有効にします。
        /// </summary>
        private void ActivateBox()
        {
            // Opens the first flow's EQ box as the default selection. With no flows, or with a
            // null first entry, nothing is selected.
            if (this.FlowInfos == null || this.FlowInfos.Count == 0)
            {
                return;
            }

            var first = this.FlowInfos.FirstOrDefault();
            if (first == null)
            {
                return;
            }

            // The member name from the EQ expression is resolved by ShowFlowContentView through
            // reflection, and its name comparisons route it to ShowEQViewCommand.
            this.ShowFlowContentView(LinqUtility.GetMemberName(() => first.EQ), first);
        }

        /// <summary>
        /// ビューモデルの使用状態を無効にします。
        /// </summary>
        /// <param name="ignore">処理の対象外とするモデル。</param>
        private void InactivateBox(ALControlBase ignore)
        {
            // The input selector lives outside FlowInfos, so it is checked separately and is
            // switched off even when there are no flows.
            if (this.InputSelectorInfo != null && this.InputSelectorInfo != ignore && this.InputSelectorInfo.IsActive)
            {
                this.InputSelectorInfo.IsActive = false;
            }

            if (this.FlowInfos == null || this.FlowInfos.Count == 0)
            {
                return;
            }

            // Flattens the nine boxes of every flow into one sequence; four flows give 36
            // candidates.
            var targets = this.FlowInfos.SelectMany(info => new ALControlBase[] 
            {
                info.LevelStatusInput, info.Mute, info.Trim, info.Xover, info.EQ, info.CompLeveler, 
                info.BandCompLeveler, info.LevelStatusOutput, info.Delay
            });
            // Null boxes, the ignored model and boxes already inactive are skipped, so IsActive is
            // written only on boxes that actually change.
            var filtered = targets.Where(item => item != null && item != ignore && item.IsActive);
            foreach (var item in filtered)
            {
                item.IsActive = false;
            }
        }

        /// <summary>
        /// データを要求します。
        /// </summary>
        private void RequestData()
        {
            // ※自身向けの要求。
            var payload = new RequestPayload(RequestViewType.DspView, RequestDataType.Observe, null);
            // Publishes a DspView request with Observe and no extra data. OnLoaded and
            // OnRefreshView both start their work through this call.
            this.GetEvent<RequestEvent>().Publish(payload);
        }
    }
}
