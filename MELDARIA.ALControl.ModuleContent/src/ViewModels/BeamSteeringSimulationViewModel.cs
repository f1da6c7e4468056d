/*
 * Drives the beam steering simulation tab for one stack. When loaded it publishes a system-layout
 * request, and a view-response event then supplies the stack ID, speaker count, environment and
 * steering entities. These are wrapped in a SimulationMaterial whose entities are watched through
 * property-change handlers. Those handlers rebuild the material, redraw the space and SPL scale
 * lines, or re-query commands as entity values change. Simulate, cancel, apply and clear pass the
 * stored StackID to ModelFacade, while copy and paste publish tree-menu notifications for
 * whichever stack is selected. Apply and clear also need the user's beam steering security level
 * to allow the operation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Livet.Commands;
using Livet.Messaging;
using Microsoft.Practices.Prism.Events;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControl.ModuleContent.Models;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WpfLib.Linq;

namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
    /// <summary>
    /// ビームステアリングシミュレーションの ViewModel クラスです。
    /// このクラスは継承できません。
    /// </summary>
    internal sealed class BeamSteeringSimulationViewModel : ViewModelBase, ITabViewModel
    {
        //--------------------------------------------------
        // Beamsteering Public Property
        //--------------------------------------------------
        #region TabHeader

        public string TabHeader
        {
            // Fixed header text read from the UI resources; nothing in this class changes it.
            get { return UIResources.TabHeaderBeamSteeringSimulation; }
        }
        #endregion
        #region SimulateCommand

        private ViewModelCommand _simulateCommand;

        /// <summary>
        /// シミュレーションコマンドを取得します。
        /// </summary>
        public ViewModelCommand SimulateCommand
        {
            // Created on first access and then reused, so the instance bound in the view is the
            // same one that RaiseCanExecuteChanged later notifies. Unlike Apply and Clear, its
            // can-execute check ignores the security level.
            get { return _simulateCommand == null ? _simulateCommand = new ViewModelCommand(Simulate, CanSimulate) : _simulateCommand; }
        }
        #endregion
        #region CancelCommand

        private ViewModelCommand _cancelCommand;

        /// <summary>
        /// キャンセルコマンドを取得します。
        /// </summary>
        public ViewModelCommand CancelCommand
        {
            // Built without a can-execute predicate, so its CanExecute is always true and
            // OnBeamSteeringSimulationCanceling always forwards to Cancel.
            get { return _cancelCommand == null ? _cancelCommand = new ViewModelCommand(Cancel) : _cancelCommand; }
        }
        #endregion
        #region ApplyCommand

        private ViewModelCommand _applyCommand;

        /// <summary>
        /// 適用コマンドを取得します。
        /// </summary>
        public ViewModelCommand ApplyCommand
        {
            // Enabled only when the steering entity allows applying and IsSecurityAllowed returns
            // true.
            get { return _applyCommand == null ? _applyCommand = new ViewModelCommand(Apply, CanApply) : _applyCommand; }
        }
        #endregion
        #region ClearCommand

        private ViewModelCommand _clearCommand;

        /// <summary>
        /// クリアコマンドを取得します。
        /// </summary>
        public ViewModelCommand ClearCommand
        {
            get { return _clearCommand == null ? _clearCommand = new ViewModelCommand(Clear, CanClear) : _clearCommand; }
        }
        #endregion
        #region Material

        /// <summary>
        /// Null until a view response with a complete payload arrives, and null again after the
        /// view unloads.
        /// </summary>
        private SimulationMaterial _material;

        /// <summary>
        /// シミュレーション材料を取得します。
        /// </summary>
        public SimulationMaterial Material
        {
            get { return _material; }
            private set
            {
                // Assigning the value already held does nothing, so there is no notification and
                // no command re-query.
                if (_material == value)
                {
                    return;
                }

                _material = value;

                RaisePropertyChanged(() => Material);
                // Simulate, Apply and Clear all read Material in their can-execute checks, so
                // every new material, or null, re-queries them.
                RaiseCanExecuteChanged();
            }
        }
        #endregion
        #region VerticalLine - 垂直メモリ線の情報を表します。

        /// <summary>
        /// Rebuilt by UpdateSpaceLine from the material's SpaceHeight and the environment's Y zero
        /// offset.
        /// </summary>
        private ScaleLineInfo _verticalLine;

        /// <summary>
        /// 垂直メモリ線の情報を表します。
        /// </summary>
        public ScaleLineInfo VerticalLine
        {
            get { return _verticalLine; }
            private set
            {
                if (_verticalLine == value)
                {
                    return;
                }

                _verticalLine = value;

                RaisePropertyChanged(() => VerticalLine);
            }
        }
        #endregion
        #region HorizontalLine - 水平メモリ線の情報を表します。

        /// <summary>
        /// Rebuilt by UpdateSpaceLine from the environment's SpaceWidth and X zero offset.
        /// </summary>
        private ScaleLineInfo _horizontalLine;

        /// <summary>
        /// 水平メモリ線の情報を表します。
        /// </summary>
        public ScaleLineInfo HorizontalLine
        {
            get { return _horizontalLine; }
            private set
            {
                if (_horizontalLine == value)
                {
                    return;
                }

                _horizontalLine = value;

                RaisePropertyChanged(() => HorizontalLine);
            }
        }
        #endregion
        #region SplLine - SPL メモリ線の情報を表します。

        /// <summary>
        /// Rebuilt by UpdateSplLine whenever the SPL range values of the steering entity change.
        /// </summary>
        private ScaleLineInfo _splLine;

        /// <summary>
        /// SPL メモリ線の情報を表します。
        /// </summary>
        public ScaleLineInfo SplLine
        {
            get { return _splLine; }
            private set
            {
                if (_splLine == value)
                {
                    return;
                }

                _splLine = value;

                RaisePropertyChanged(() => SplLine);
            }
        }
        #endregion
        #region StackID

        /// <summary>
        /// Set from each view response and passed to every ModelFacade call; the property is
        /// private and raises no change notification.
        /// </summary>
        private ushort _stackID;

        /// <summary>
        /// スタック ID を取得または設定します。
        /// </summary>
        private ushort StackID
        {
            get { return _stackID; }
            set
            {
                if (_stackID == value)
                {
                    return;
                }

                _stackID = value;
            }
        }
        #endregion
        #region CopyCommand

        private ViewModelCommand _copyBeamSteeringParametersCommand;

        /// <summary>
        /// ビームステアリングパラメータのコピーコマンドを取得します。
        /// </summary>
        public ViewModelCommand CopyBeamSteeringParametersCommand
        {
            // Its availability depends on the stack selection held by ModelFacade rather than on
            // Material, so OnCommandSuggested re-queries it instead of RaiseCanExecuteChanged.
            get { return this._copyBeamSteeringParametersCommand == null ? this._copyBeamSteeringParametersCommand = new ViewModelCommand(this.CopyBeamSteeringParameters, this.CanCopyBeamSteeringParameters) : this._copyBeamSteeringParametersCommand; }
        }
        #endregion
        #region PasteCommand

        private ViewModelCommand _pasteBeamSteeringParametersCommand;

        /// <summary>
        /// ビームステアリングパラメータのペーストコマンドを取得します。
        /// </summary>
        public ViewModelCommand PasteBeamSteeringParametersCommand
        {
            // Re-queried the same way as the copy command, on every WPF requery.
            get { return this._pasteBeamSteeringParametersCommand == null ? this._pasteBeamSteeringParametersCommand = new ViewModelCommand(this.PasteBeamSteeringParameters, this.CanPasteBeamSteeringParameters) : this._pasteBeamSteeringParametersCommand; }
        }
        #endregion

        //--------------------------------------------------
        // Beamsteering Event Subscribe
        //--------------------------------------------------
        #region EventSubscribe

        /// <summary>
        /// BeamSteeringSimulationViewModel クラスの新しいインスタンスを初期化します。
        /// </summary>
        internal BeamSteeringSimulationViewModel() : base() 
        {
            // The handler is stored once so that the exact same delegate can be added to and
            // removed from CommandManager.RequerySuggested. Keeping it in a field also keeps it
            // alive, since RequerySuggested holds its handlers weakly.
            this.CommandSuggestedEventHandler = (x, y) => OnCommandSuggested();
        }

        /// <summary>
        /// VisibleEvent が発生した時に呼び出されます。
        /// </summary>
        protected sealed override void OnLoaded()
        {
            base.OnLoaded();

            // RequestEventを通知
            RequestPayload viewpayload = new RequestPayload(RequestViewType.SystemLayout, RequestDataType.None, null);
            // Asks for the system layout view with no data type and no data. This view model
            // itself receives material only through the view-response subscription.
            this.GetEvent<RequestEvent>().Publish(viewpayload);
        }

        /// <summary>
        /// HideEvent が発生した時に呼び出されます。
        /// </summary>
        protected override void OnUnloaded()
        {
            base.OnUnloaded();

            // Detaches every entity handler and clears Material, which disables Simulate, Apply
            // and Clear until a new response arrives.
            this.UpdateBinding(null);
        }

        /// <summary>
        /// 対象のイベントを購読する処理を行います。
        /// </summary>
        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // Copy and paste availability is refreshed on every WPF command requery through this
            // handler.
            CommandManager.RequerySuggested += this.CommandSuggestedEventHandler;

            // ビームステアリング シミュレーション初期化のレスポンス を購読する。
            BeamSteeringSimulationViewResponseEvent bsSimulationViewResponse = this.GetEvent<BeamSteeringSimulationViewResponseEvent>();
            // Every subscription here has a matching Unsubscribe in UnsubscribeEvents, so handlers
            // added here must also be removed there.
            bsSimulationViewResponse.Subscribe(this.OnBeamSteeringSimulationViewResponse);

            // ビームステアリング シミュレーション中断 を購読する。
            BeamSteeringSimulationCancelingEvent bsSimulationCancelingEvent = this.GetEvent<BeamSteeringSimulationCancelingEvent>();
            bsSimulationCancelingEvent.Subscribe(this.OnBeamSteeringSimulationCanceling);

            // ビームステアリング シミュレーション完了 を購読する。
            BeamSteeringSimulationCompletedEvent bsSimulationCompletedEvent = this.GetEvent<BeamSteeringSimulationCompletedEvent>();
            bsSimulationCompletedEvent.Subscribe(this.OnBeamSteeringSimulationCompleted);

            // 利用者の権限変更 を購読する。
            UserAuthorityChangedEvent userAuthorityChangedEvent = this.GetEvent<UserAuthorityChangedEvent>();
            userAuthorityChangedEvent.Subscribe(this.OnUserAuthorityChanged);

            // 禁止レベル変更 を購読する。
            ProhibitionLevelChangedEvent prohibitionLevelChangedEvent = this.GetEvent<ProhibitionLevelChangedEvent>();
            prohibitionLevelChangedEvent.Subscribe(this.OnProhibitionLevelChanged);
        }

        /// <summary>
        /// 対象のイベントを購読解除する処理を行います。
        /// </summary>
        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            // Removes the same delegate instance that SubscribeEvents added. A newly created
            // lambda would not match, and the handler would stay attached.
            CommandManager.RequerySuggested -= this.CommandSuggestedEventHandler;

            // ビームステアリング シミュレーション初期化のレスポンス を購読解除する。
            var bsSimulationViewResponse = this.GetEvent<BeamSteeringSimulationViewResponseEvent>();
            bsSimulationViewResponse.Unsubscribe(this.OnBeamSteeringSimulationViewResponse);

            // ビームステアリング シミュレーション中断 を購読解除する。
            BeamSteeringSimulationCancelingEvent bsSimulationCancelingEvent = this.GetEvent<BeamSteeringSimulationCancelingEvent>();
            bsSimulationCancelingEvent.Unsubscribe(this.OnBeamSteeringSimulationCanceling);

            // ビームステアリング シミュレーション完了 を購読解除する。
            var bsSimulationCompletedEvent = this.GetEvent<BeamSteeringSimulationCompletedEvent>();
            bsSimulationCompletedEvent.Unsubscribe(this.OnBeamSteeringSimulationCompleted);

            // 利用者の権限変更 を購読解除する。
            UserAuthorityChangedEvent userAuthorityChangedEvent = this.GetEvent<UserAuthorityChangedEvent>();
            userAuthorityChangedEvent.Unsubscribe(this.OnUserAuthorityChanged);

            // 禁止レベル変更 を購読解除する。
            ProhibitionLevelChangedEvent prohibitionLevelChangedEvent = this.GetEvent<ProhibitionLevelChangedEvent>();
            prohibitionLevelChangedEvent.Unsubscribe(this.OnProhibitionLevelChanged);
        }
        #endregion
        // ●[イベント購読]ビームステアリング
        #region OnBeamSteeringSimulationViewResponse - ビームステアリング パラメータのビュー要求に対する処理を行います。

        /// <summary>
        /// ビームステアリング パラメータのビュー要求に対する処理を行います。
        /// </summary>
        /// <param name="payload">イベントの引数</param>
        private void OnBeamSteeringSimulationViewResponse(BeamSteeringSimulationPayload payload)
        {
            // An incomplete payload is ignored entirely, so the previous StackID, material and
            // scale lines stay as they were.
            if (payload == null || payload.Environment == null || payload.Steering == null)
            {
                return;
            }

            // スタック ID
            this.StackID = payload.StackID;

            // The speaker count, environment and steering from the payload are combined into one
            // material. StackID is stored just before this, so commands run after this response
            // target the stack from the payload.
            SimulationMaterial material = new SimulationMaterial(payload.SpeakerCount, payload.Environment, payload.Steering);

            // UpdateBinding detaches handlers from the previous material before attaching to this
            // one. The space and SPL line updates that follow read the new Material, so binding
            // has to come first.
            this.UpdateBinding(material);

            // 空間メモリ線
            this.UpdateSpaceLine();

            // SPL メモリ線
            this.UpdateSplLine();
        }
        #endregion
        #region OnBeamSteeringSimulationCompleted - ビームステアリング シミュレーションが完了した時に呼び出されます。

        /// <summary>
        /// ビームステアリング シミュレーションが完了した時に呼び出されます。
        /// </summary>
        /// <param name="payload">イベントの引数</param>
        private void OnBeamSteeringSimulationCompleted(BeamSteeringSimulationCompletedPayload payload)
        {
            if (payload == null)
            {
                return;
            }

            ushort id = payload.StackID;
            ushort self = this.StackID;
        }
        #endregion
        #region OnBeamSteeringSimulationCanceling - ビームステアリング シミュレーションが中断される時に呼び出されます。

        /// <summary>
        /// ビームステアリング シミュレーションが中断される時に呼び出されます。
        /// </summary>
        private void OnBeamSteeringSimulationCanceling(object payload)
        {
            // Runs for each canceling notification while subscribed, including the one Clear
            // publishes, so a clear also calls CancelSteeringSimulation for the current StackID.
            if (this.CancelCommand.CanExecute)
            {
                this.CancelCommand.Execute();
            }
        }
        #endregion
        #region OnUserAuthorityChanged - 利用者の権限が変更された時に呼び出されます。

        /// <summary>
        /// 利用者の権限が変更された時に呼び出されます。
        /// </summary>
        private void OnUserAuthorityChanged(UserAuthorityChangedEvent.Authority userLevel)
        {
            // The new authority level is not read; Simulate, Apply and Clear are re-queried, and
            // Apply and Clear re-evaluate the security check.
            this.RaiseCanExecuteChanged();
        }
        #endregion
        #region OnProhibitionLevelChanged - 禁止レベルが変更された時に呼び出されます。

        /// <summary>
        /// 禁止レベルが変更された時に呼び出されます。
        /// </summary>
        /// <param name="payload">The payload.</param>
        private void OnProhibitionLevelChanged(object payload)
        {
            // The payload is ignored; the change only triggers a re-query of the three
            // material-based commands.
            this.RaiseCanExecuteChanged();
        }
        #endregion
        // ●[利用者権限]操作可否判定

        /// <summary>
        /// 利用者権限から操作が許可されているかどうかを判定するメソッドです。
        /// </summary>
        /// <returns>操作判定結果</returns>
        private bool IsSecurityAllowed()
        {
            //変数宣言
            bool isOperationAllowed = false;

            // Without a security entity the operation is refused, so Apply and Clear stay
            // disabled.
            SecurityEntity security = ModelFacade.SecurityEntity;

            if (security != null)
            {
                SecurityLevel securityLevel = security.BeamSteeringLevel;

                // Only the beam steering security level is considered here.
                isOperationAllowed = ProtectInfo.IsOperationAllowed(securityLevel);
            }

            return isOperationAllowed;
        }
        // ●[標準コマンド]シミュレート

        /// <summary>
        /// シミュレートを行います。
        /// </summary>
        private void Simulate()
        {
            // Starts the simulation for the stack that the last view response named.
            ModelFacade.BeginSteeringSimulation(this.StackID);
        }

        /// <summary>
        /// シミュレートを行えるかどうかを決定します。
        /// </summary>
        /// <returns>操作判定結果</returns>
        private bool CanSimulate()
        {
            // A missing material or steering entity disables simulation; otherwise the steering
            // entity's own CanSimulate flag decides.
            if (this.Material == null || this.Material.Steering == null)
            {
                return false;
            }

            return this.Material.Steering.CanSimulate;
        }
        // ●[標準コマンド]キャンセル

        /// <summary>
        /// キャンセルを行います
        /// </summary>
        private void Cancel()
        {
            // Cancels the simulation for the stored StackID.
            ModelFacade.CancelSteeringSimulation(this.StackID);
        }
        // ●[標準コマンド]適用

        /// <summary>
        /// 適用を行います。
        /// </summary>
        private void Apply()
        {
            // Applies the steering parameters of the stored StackID.
            ModelFacade.ApplySteeringParameter(this.StackID);
        }

        /// <summary>
        /// 適用を行えるかどうかを決定します。
        /// </summary>
        /// <returns>操作判定結果</returns>
        private bool CanApply()
        {
            //変数宣言
            bool isOperationAllowed = IsSecurityAllowed();

            // Both conditions must hold: a material with a steering entity whose CanApply is true,
            // and a permitted security level.
            if (this.Material == null || this.Material.Steering == null)
            {
                return false;
            }

            return this.Material.Steering.CanApply && isOperationAllowed;
        }
        // ●[標準コマンド]クリア

        /// <summary>
        /// クリアを行います。
        /// </summary>
        private void Clear()
        {
            // The confirmation dialog uses a question icon with OK and Cancel buttons, and the
            // text asks whether to discard the edits.
            ConfirmationMessage cm = new ConfirmationMessage();
            cm.Text = MessageResources.InfoSteeringConfirmDiscardEdit;
            cm.Caption = UIResources.AppTitle;
            cm.Image = System.Windows.MessageBoxImage.Question;
            cm.Button = System.Windows.MessageBoxButton.OKCancel;
            // The view must handle this messenger key, because GetResponse returns the answer the
            // view writes back into the message.
            cm.MessageKey = "ConfirmationDialog";
            ConfirmationMessage response = this.Messenger.GetResponse(cm);
            // Clearing goes ahead only when Response is true. A press of Cancel gives false and a
            // dismissed dialog gives null, and both cases return here with nothing changed.
            if (response == null || !response.Response.GetValueOrDefault() || response.Response == null)
            {
                return;
            }
            // Discarding the edits withdraws a running simulation first.
            this.GetEvent<BeamSteeringSimulationCancelingEvent>().Publish(null);

            // The steering data is discarded only after the canceling notification has been
            // published.
            ModelFacade.TrashSteering(StackID);
        }

        /// <summary>
        /// クリアを行えるかどうかを決定します。
        /// </summary>
        /// <returns>操作判定結果</returns>
        private bool CanClear()
        {
            //変数宣言
            bool isOperationAllowed = IsSecurityAllowed();

            // Same rule as CanApply, but using the steering entity's CanClear flag.
            if (this.Material == null || this.Material.Steering == null)
            {
                return false;
            }


            return this.Material.Steering.CanClear && isOperationAllowed;
        }
        //● メモリ線

        /// <summary>
        /// 空間メモリ線の情報を更新します。
        /// </summary>
        private void UpdateSpaceLine()
        {
            // Without an environment both space lines keep their previous values.
            if (this.Material == null || this.Material.Environment == null)
            {
                return;
            }

            double width = this.Material.Environment.SpaceWidth;
            // The zero offset is scaled by the material's horizontal pixel factor. For example, an
            // XZeroOffset of 2 with PixelPerDistanceX of 50 gives an Offset of 100.
            double xOffset = this.Material.Environment.XZeroOffset * this.Material.PixelPerDistanceX;
            this.HorizontalLine = new ScaleLineInfo()
            {
                Minimum = 0.0,
                Maximum = width,
                LineEqually = 4,
                NumericEqually = 4,
                Offset = xOffset,
            };

            // The height comes from the material rather than the environment, so it reflects the
            // values in effect when the material was last built.
            double height = this.Material.SpaceHeight;
            double yOffset = this.Material.Environment.YZeroOffset * this.Material.PixelPerDistanceY;
            // Both space lines pass 4 for LineEqually and NumericEqually and start their range at
            // zero.
            this.VerticalLine = new ScaleLineInfo()
            {
                Minimum = 0.0,
                Maximum = height,
                LineEqually = 4,
                NumericEqually = 4,
                Offset = yOffset,
            };
        }

        /// <summary>
        /// SPL メモリ線の情報を更新します。
        /// </summary>
        private void UpdateSplLine()
        {
            // Without a steering entity the SPL line keeps its previous value.
            if (this.Material == null || this.Material.Steering == null)
            {
                return;
            }

            // The scale ends at SplRangeMax and spans SplRangeVolume below it. For example, a
            // maximum of 100 with a volume of 40 gives a range of 60 to 100.
            double minimum = this.Material.Steering.SplRangeMax - this.Material.Steering.SplRangeVolume;
            double maximum = this.Material.Steering.SplRangeMax;

            // Passes 8 for LineEqually and 4 for NumericEqually with no offset, unlike the space
            // lines, which pass 4 for both.
            this.SplLine = new ScaleLineInfo()
            {
                Minimum = minimum,
                Maximum = maximum,
                LineEqually = 8,
                NumericEqually = 4,
                Offset = 0.0,
            };
        }
        //● シミュレーション材料イベント購読

        /// <summary>
        /// シミュレーション材料が変更された時のバインディング情報を更新します。
        /// </summary>
        /// <param name="material">更新するシミュレーション材料</param>
        private void UpdateBinding(SimulationMaterial material)
        {
            // 前イベントデタッチ
            if (this.Material != null)
            {
                // Unbinding has to run while Material still holds the old value, because
                // BindNotifyChanged reads the entities through this.Material.
                BindNotifyChanged(false);

                // Setting null notifies the view and re-queries the commands before any new
                // material is attached.
                this.Material = null;
            }

            // 材料があれば、新しいイベントをアタッチ
            if (material != null)
            {
                // Material must be set before binding for the same reason: BindNotifyChanged walks
                // this.Material.
                this.Material = material;

                BindNotifyChanged(true);
            }
        }
        #region CommandSuggested

        /// <summary>
        /// Assigned in the constructor and used for both adding and removing the RequerySuggested
        /// handler.
        /// </summary>
        private readonly EventHandler CommandSuggestedEventHandler;

        /// <summary>
        /// コマンド送信時に呼び出されるイベント ハンドラを表します。
        /// </summary>
        private void OnCommandSuggested()
        {
            // Only copy and paste are refreshed here; the material-based commands are re-queried
            // by RaiseCanExecuteChanged instead.
            this.CopyBeamSteeringParametersCommand.RaiseCanExecuteChanged();
            this.PasteBeamSteeringParametersCommand.RaiseCanExecuteChanged();
        }
        #endregion
        #region BindNotifyChanged

        /// <summary>
        /// チェンジイベントを処理します。
        /// </summary>
        private void BindNotifyChanged(bool isBind)
        {
            // One routine serves both attach and detach. Only the extension method chosen here
            // differs, so the set of entities visited is the same in both directions.
            var bindNotifyChanged = new Action<INotifyPropertyChanged, PropertyChangedEventHandler>((target, handler) => target.BindNotifyChanged(this, handler));
            var unbindNotifyChanged = new Action<INotifyPropertyChanged, PropertyChangedEventHandler>((target, handler) => target.UnBindNotifyChanged(this, handler));

            var act = isBind ? bindNotifyChanged : unbindNotifyChanged;

            // 周辺情報
            if (this.Material.Environment != null)
            {
                // Watches the environment and each non-null audience in it. Handlers go to the
                // items present at the time of the call.
                act(this.Material.Environment, this.EnvironmentPropertyChanged);

                if (this.Material.Environment.Audiences != null)
                {
                    // Null entries in the audience collection are skipped rather than passed to
                    // the bind call.
                    foreach (SteeringAudienceEntity item in this.Material.Environment.Audiences.Where(item => item != null))
                    {
                        act(item, this.AudiencePropertyChanged);
                    }
                }
            }

            // 設定情報
            if (this.Material.Steering != null)
            {
                // Watches the steering entity and each non-null direction in the same way.
                act(this.Material.Steering, this.SteeringPropertyChanged);

                if (this.Material.Steering.Directions != null)
                {
                    foreach (SteeringDirectionEntity item in this.Material.Steering.Directions.Where(item => item != null))
                    {
                        act(item, this.DirectionPropertyChanged);
                    }
                }
            }
        }
        #endregion
        #region EnvironmentPropertyChanged

        /// <summary>
        /// 空間情報のプロパティが変更されました。
        /// </summary>
        private void EnvironmentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events from anything other than an environment entity are ignored.
            SteeringEnvironmentEntity item = sender as SteeringEnvironmentEntity;
            if (item == null)
            {
                return;
            }

            // Property names are compared against names taken from property expressions. These
            // setting changes rebuild the material so its pixel-per-distance factors follow, and
            // the method then returns without redrawing the space lines.
            if (LinqUtility.GetMemberName(() => item.SettingX) == e.PropertyName
                || LinqUtility.GetMemberName(() => item.SettingY) == e.PropertyName
                || LinqUtility.GetMemberName(() => item.SettingAngle) == e.PropertyName
                || LinqUtility.GetMemberName(() => item.SettingOrigin) == e.PropertyName)
            {
                // PixelPerDistanceX / PixelPerDistanceY を再計算
                this.RecreateMaterial();
                return;
            }

            // Width and zero-offset changes rebuild the material first, so UpdateSpaceLine reads
            // SpaceHeight and the pixel factors from the new material.
            if (LinqUtility.GetMemberName(() => item.SpaceWidth) == e.PropertyName
                || LinqUtility.GetMemberName(() => item.XZeroOffset) == e.PropertyName
                || LinqUtility.GetMemberName(() => item.YZeroOffset) == e.PropertyName)
            {
                // XZeroOffset / YZeroOffset / SpaceHeight - 空間の高さを再計算
                // メモリ線 - 空間メモリ線の情報を更新
                this.RecreateMaterial();
                this.UpdateSpaceLine();
            }
        }
        #endregion
        #region AudiencePropertyChanged

        /// <summary>
        /// オーディエンス情報のプロパティが変更されました。
        /// </summary>
        private void AudiencePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events from anything other than an audience entity are ignored.
            SteeringAudienceEntity item = sender as SteeringAudienceEntity;
            if (item == null)
            {
                return;
            }

            // Any change to an audience's enabled flag or endpoints rebuilds the material so that
            // it reflects the new audience set.
            if (LinqUtility.GetMemberName(() => item.IsEnabled) == e.PropertyName
                || LinqUtility.GetMemberName(() => item.BeginX) == e.PropertyName
                || LinqUtility.GetMemberName(() => item.BeginY) == e.PropertyName
                || LinqUtility.GetMemberName(() => item.EndX) == e.PropertyName
                || LinqUtility.GetMemberName(() => item.EndY) == e.PropertyName)
            {
                // VisibleAudiences - 可視のオーディエンス群
                this.RecreateMaterial();
            }
        }
        #endregion
        #region SteeringPropertyChanged

        /// <summary>
        /// シミュレーション情報のプロパティが変更されました。
        /// </summary>
        private void SteeringPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events from anything other than a steering entity are ignored.
            SteeringEntity item = sender as SteeringEntity;
            if (item == null)
            {
                return;
            }

            // Each branch returns, so one property change triggers only one action. An SPL range
            // change only redraws the SPL line.
            if (LinqUtility.GetMemberName(() => item.SplRangeMax) == e.PropertyName
                || LinqUtility.GetMemberName(() => item.SplRangeVolume) == e.PropertyName)
            {
                // SPL メモリ線の情報を更新
                this.UpdateSplLine();
                return;
            }

            // A flag change re-queries only its matching command rather than all three.
            if (LinqUtility.GetMemberName(() => item.CanSimulate) == e.PropertyName)
            {
                this.SimulateCommand.RaiseCanExecuteChanged();
                return;
            }

            if (LinqUtility.GetMemberName(() => item.CanApply) == e.PropertyName)
            {
                this.ApplyCommand.RaiseCanExecuteChanged();
                return;
            }

            if (LinqUtility.GetMemberName(() => item.CanClear) == e.PropertyName)
            {
                this.ClearCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion
        #region DirectionPropertyChanged

        /// <summary>
        /// ビーム情報のプロパティが変更されました。
        /// </summary>
        private void DirectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events from anything other than a direction entity are ignored.
            SteeringDirectionEntity item = sender as SteeringDirectionEntity;
            if (item == null)
            {
                return;
            }

            // Any change to a direction's enabled flag, angle, valid distance or width rebuilds
            // the material.
            if (LinqUtility.GetMemberName(() => item.IsEnabled) == e.PropertyName
                || LinqUtility.GetMemberName(() => item.BeamAngle) == e.PropertyName
                || LinqUtility.GetMemberName(() => item.BeamValidDistance) == e.PropertyName
                || LinqUtility.GetMemberName(() => item.BeamWidth) == e.PropertyName)
            {
                // 使用可能なビーム
                this.RecreateMaterial();
            }
        }
        #endregion
        #region RecreateMaterial

        /// <summary>
        /// シミュレーション材料を再作成します。
        /// </summary>
        private void RecreateMaterial()
        {
            // With no material there is nothing to rebuild.
            if (this.Material == null)
            {
                return;
            }

            // The new material is built from the current speaker count, environment and steering
            // and goes through the Material setter, so the view is notified and the commands are
            // re-queried. UpdateBinding is not involved: the handlers stay on the environment,
            // steering and item entities that are passed back in.
            this.Material = new SimulationMaterial(this.Material.SpeakerCount, this.Material.Environment, this.Material.Steering);
        }
        #endregion
        #region RaiseCanExecuteChanged

        /// <summary>
        /// CanExecuteChanged イベントを発生させます。
        /// </summary>
        private void RaiseCanExecuteChanged()
        {
            // Copy and paste are not included; they follow stack selection and are refreshed by
            // OnCommandSuggested.
            this.SimulateCommand.RaiseCanExecuteChanged();
            this.ApplyCommand.RaiseCanExecuteChanged();
            this.ClearCommand.RaiseCanExecuteChanged();
        }
        #endregion
        #region CopyBeamSteeringParameters

        /// <summary>
        /// ビームステアリングパラメータのコピーを行います。
        /// </summary>
        private void CopyBeamSteeringParameters()
        {
            // The copy is requested through a tree-menu notification for the selected stack, not
            // for StackID.
            this.GetEvent<SystemTreeMenuNotifiedEvent>().Publish(SystemTreeMenu.CopySelectedStack);
        }

        /// <summary>
        /// ビームステアリングパラメータのコピー可能判定を行います。
        /// </summary>
        /// <returns>コピー可能な場合はtrue、不可能な場合はfalse</returns>
        private bool CanCopyBeamSteeringParameters()
        {
            // The first stack with IsSelected set decides. With no selected stack the result is
            // false.
            StackEntity selectedStack = ModelFacade.StackEntities.FirstOrDefault(stack => stack.IsSelected);

            return (selectedStack != null && selectedStack.CanCopy);
        }
        #endregion
        #region PasteBeamSteeringParameters - ビームステアリングパラメータのペースト処理を行います。

        /// <summary>
        /// ビームステアリングパラメータのペースト処理を行います。
        /// </summary>
        private void PasteBeamSteeringParameters()
        {
            // Like copy, the paste targets the selected stack through a tree-menu notification.
            this.GetEvent<SystemTreeMenuNotifiedEvent>().Publish(SystemTreeMenu.PasteSelectedStack);
        }

        /// <summary>
        /// ビームステアリングパラメータのペースト可能判定を行います。
        /// </summary>
        private bool CanPasteBeamSteeringParameters()
        {
            StackEntity selectedStack = ModelFacade.StackEntities.FirstOrDefault(stack => stack.IsSelected);

            // Requires a selected stack whose CanBeamSteeringPaste flag is set.
            return (selectedStack != null && selectedStack.CanBeamSteeringPaste);
        }
        #endregion
    }
}
