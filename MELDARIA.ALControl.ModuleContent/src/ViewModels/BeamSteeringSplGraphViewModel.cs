/*
 * Turns beam-steering simulation results into SPL-versus-distance curves, one per audience line,
 * for a graph tab. On load it requests the task settings, and the response builds a
 * SimulationMaterial, hooks change handlers on its audiences and steering, and calls UpdateGraph.
 * UpdateGraph samples the stacked SPL map along each audience line, averages the samples in bins
 * and assigns GraphPoint, whose setter derives the axis ranges and the pixel lines. The copy and
 * paste commands only publish tree-menu notifications, and their enabled state is re-checked
 * whenever WPF suggests a requery.
 */
using Livet;
using Livet.Commands;
using Microsoft.Practices.Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControl.ModuleContent.Models;
using MELDARIA.CommonLib.Linq;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.WpfLib.Linq;

namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
    /// <summary>
    /// SPLグラフ（ビームステアリング）のViewModel
    /// </summary>
    internal sealed class BeamSteeringSplGraphViewModel : ViewModelBase, ITabViewModel
    {
        #region Constants

        /// <summary>
        /// SPL最低基準値
        /// </summary>
        private const double GRAPH_SPL_MIN = 40.0;

        /// <summary>
        /// Y軸最小値レンジ
        /// </summary>
        private const double AXIS_Y_MIN_RANGE = 10.0;

        #endregion

        #region PrivateField

        /// <summary>
        /// X holds the distance range and Y the SPL range; these two fields are changed only in the
        /// GraphPoint setter.
        /// </summary>
        private Point _AxisMin = new Point();
        private Point _AxisMax = new Point();
        private ViewModelCommand _copyBeamSteeringParametersCommand;
        private ViewModelCommand _pasteBeamSteeringParametersCommand;
        /// <summary>
        /// Kept in a field because CommandManager.RequerySuggested holds its handlers weakly: the
        /// field keeps the delegate alive and lets UnsubscribeEvents remove the same instance.
        /// </summary>
        private readonly EventHandler CommandSuggestedEventHandler;
        /// <summary>
        /// The pixel area that the curves in LinePoint are scaled to fill.
        /// </summary>
        private readonly Size _graphSize = new Size(716.0, 278.0);
        private SimulationMaterial _material;
        private ICollection<PointCollection> _graphPoint;
        private ICollection<PointCollection> _linePoint;

        #endregion

        #region PublicProperty

        /// <summary>
        /// <see cref="ITabViewModel.TabHeader" />の情報を取得します。
        /// </summary>
        public string TabHeader { get { return UIResources.TabHeaderBeamSteeringSplGraph; } }


        /// <summary>
        /// オーディエンス1 SPLグラフのタイトル
        /// </summary>
        public string GraphTitle1 { get { return UIResources.ViewSteeringAudience + " 1"; } }

        /// <summary>
        /// オーディエンス2 SPLグラフのタイトル
        /// </summary>
        public string GraphTitle2 { get { return UIResources.ViewSteeringAudience + " 2"; } }

        /// <summary>
        /// 表示グラフデータ
        /// 点数が<c>0</c>となるグラフでもコレクション内には含む（インデックス順を整合するため）
        /// </summary>
        public ICollection<PointCollection> GraphPoint
        {
            get { return _graphPoint; }
            private set
            {
                _graphPoint = value;
                this.RaisePropertyChanged(() => GraphPoint);
                // Both minimums are reset and announced before the new range is computed, and all
                // four bounds are announced again with their final values at the end.
                _AxisMin.X = 0.0;
                _AxisMin.Y = 0.0;
                this.RaisePropertyChanged(() => XAxisMin);
                this.RaisePropertyChanged(() => YAxisMin);

                if (value == null)
                {
                    // With no data, the X axis spans the whole space width, the Y axis falls back
                    // to 40 through 50, and no lines are drawn.
                    _AxisMin.X = 0.0;
                    _AxisMax.X = Material.SpaceWidth;
                    _AxisMin.Y = GRAPH_SPL_MIN;
                    _AxisMax.Y = _AxisMin.Y + AXIS_Y_MIN_RANGE;
                    _linePoint = null;
                }
                else
                {
                    // Empty graphs are filtered out before Min and Max. UpdateGraph assigns a
                    // non-null list only when at least one graph has points, so these aggregates
                    // always have input.
                    _AxisMin.X = value.Where(graph => 0 < graph.Count).Min(graph => graph.Min(point => point.X));
                    _AxisMax.X = value.Where(graph => 0 < graph.Count).Max(graph => graph.Max(point => point.X));
                    _AxisMin.Y = GRAPH_SPL_MIN;
                    // The Y maximum is the highest SPL rounded up, but never less than ten above
                    // the floor. Example: a peak of 63.2 gives 64; a peak of 45 gives 46, which is
                    // raised to 50.
                    _AxisMax.Y = Math.Ceiling(value.Where(graph => 0 < graph.Count).Max(graph => graph.Max(point => point.Y)));
                    _AxisMax.Y = Math.Max(_AxisMax.Y, _AxisMin.Y + AXIS_Y_MIN_RANGE);

                    _linePoint = new List<PointCollection>();
                    foreach (PointCollection graph in value)
                    {
                        if (graph == null || graph.Count == 0)
                        {
                            // A null entry keeps LinePoint index-aligned with GraphPoint and with
                            // the audience order.
                            _linePoint.Add(null);
                            continue;
                        }

                        var linePoint = new PointCollection();
                        _linePoint.Add(linePoint);
                        foreach (Point point in graph)
                        {
                            // X is scaled across the graph width, and Y is inverted so that higher
                            // SPL sits nearer the top. Example: with X from 0 to 10 and Y from 40
                            // to 64, the point (5, 52) becomes (358, 139).
                            double x = (point.X - XAxisMin) / (XAxisMax - XAxisMin) * GraphSize.Width;
                            double y = (1.0 - (point.Y - YAxisMin) / (YAxisMax - YAxisMin)) * GraphSize.Height;
                            linePoint.Add(new Point(x, y));
                        }
                    }
                }

                this.RaisePropertyChanged(() => XAxisMax);
                this.RaisePropertyChanged(() => YAxisMax);
                this.RaisePropertyChanged(() => XAxisMin);
                this.RaisePropertyChanged(() => YAxisMin);
                this.RaisePropertyChanged(() => LinePoint);
            }
        }

        /// <summary>
        /// グラフ線
        /// </summary>
        public ICollection<PointCollection> LinePoint { get { return _linePoint; } }

        /// <summary>
        /// X軸の最小値 (m)
        /// </summary>
        public double XAxisMin { get { return _AxisMin.X; } }

        /// <summary>
        /// X軸の最大値 (m)
        /// </summary>
        public double XAxisMax { get { return _AxisMax.X; } }

        /// <summary>
        /// Y軸の最小値
        /// </summary>
        public double YAxisMin { get { return _AxisMin.Y; } }

        /// <summary>
        /// Y軸の最大値
        /// </summary>
        public double YAxisMax { get { return _AxisMax.Y; } }

        /// <summary>
        /// グラフの大きさ
        /// </summary>
        public Size GraphSize { get { return _graphSize; } }

        /// <summary>
        /// シミュレーション材料
        /// </summary>
        public SimulationMaterial Material
        {
            get { return _material; }
            private set
            {
                // Assigning the same material again raises no change notification.
                if (_material == value)
                {
                    return;
                }

                _material = value;
                this.RaisePropertyChanged(() => Material);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// ビームステアリングパラメータコピーコマンド
        /// </summary>
        public ViewModelCommand CopyBeamSteeringParametersCommand
        {
            get
            {
                // Created on first access and then reused, so RaiseCanExecuteChanged in
                // OnCommandSuggested reaches the instance the view is bound to.
                if (_copyBeamSteeringParametersCommand == null)
                {
                    _copyBeamSteeringParametersCommand = new ViewModelCommand(
                          CopyBeamSteeringParameters
                        , CanCopyBeamSteeringParameters
                    );
                }

                return _copyBeamSteeringParametersCommand;
            }
        }

        /// <summary>
        /// ビームステアリングパラメータペーストコマンド
        /// </summary>
        public ViewModelCommand PasteBeamSteeringParametersCommand
        {
            get
            {
                if (_pasteBeamSteeringParametersCommand == null)
                {
                    _pasteBeamSteeringParametersCommand = new ViewModelCommand(
                          PasteBeamSteeringParameters
                        , CanPasteBeamSteeringParameters
                    );
                }

                return _pasteBeamSteeringParametersCommand;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal BeamSteeringSplGraphViewModel()
            : base()
        {
            this.CommandSuggestedEventHandler = (x, y) => OnCommandSuggested();
        }

        #endregion

        #region Event

        #region Override

        /// <summary>
        /// 機能拡張用のイベント購読メソッドです。
        /// </summary>
        /// <remarks>
        /// 拡張先で実装したイベント購読処理は、<see cref="ViewModelBase.Dispose()" /> メソッド実行時に解除しなければなりません。
        /// </remarks>
        protected sealed override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // Each subscription here is matched by a removal in UnsubscribeEvents.
            CommandManager.RequerySuggested += CommandSuggestedEventHandler;
            GetEvent<BeamSteeringSimulationViewResponseEvent>().Subscribe(OnBeamSteeringSimulationViewResponse);
        }

        /// <summary>
        /// 機能拡張用のイベント購読解除メソッドです。
        /// </summary>
        /// <remarks>
        /// 拡張先で実装したイベント購読処理は、<see cref="ViewModelBase.Dispose()" /> メソッド実行時に解除しなければなりません。
        /// </remarks>
        protected sealed override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            CommandManager.RequerySuggested -= CommandSuggestedEventHandler;
            GetEvent<BeamSteeringSimulationViewResponseEvent>().Unsubscribe(OnBeamSteeringSimulationViewResponse);
        }

        /// <summary>
        /// ビューモデルのロード時処理です。
        /// </summary>
        protected sealed override void OnLoaded()
        {
            base.OnLoaded();

            // シミュレーション材料の情報を読み込む
            var requestPayload = new RequestPayload(
                  RequestViewType.BeamSteeringSimulationView
                , RequestDataType.TaskSetting
            );
            // The reply arrives through BeamSteeringSimulationViewResponseEvent and is handled by
            // OnBeamSteeringSimulationViewResponse.
            GetEvent<RequestEvent>().Publish(requestPayload);
        }

        /// <summary>
        /// ビューモデルのアンロード時処理です。
        /// </summary>
        protected sealed override void OnUnloaded()
        {
            base.OnUnloaded();

            // Passing null unhooks the property-change handlers and clears Material; the last
            // graph values are left as they were.
            UpdateBinding(null);
        }

        #endregion

        #region Receive from Model

        /// <summary>
        /// ビームステアリングシミュレーションビュー応答の受信イベントです。
        /// </summary>
        /// <param name="payload">受信したペイロード</param>
        private void OnBeamSteeringSimulationViewResponse(BeamSteeringSimulationPayload payload)
        {
            // Payloads without an environment or steering are ignored, which leaves the current
            // graph and bindings unchanged.
            if (payload == null || payload.Environment == null || payload.Steering == null)
            {
                return;
            }

            var material = new SimulationMaterial(payload.SpeakerCount, payload.Environment, payload.Steering);
            // Rebinding comes before UpdateGraph because UpdateGraph reads the new Material.
            UpdateBinding(material);
            UpdateGraph();
        }

        #endregion

        #region Notification

        #region CommandSuggested

        private void OnCommandSuggested()
        {
            // Re-evaluates CanExecute on both commands so their enabled state follows the selected
            // stack.
            this.CopyBeamSteeringParametersCommand.RaiseCanExecuteChanged();
            this.PasteBeamSteeringParametersCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #endregion

        #endregion

        #region Function

        private void UpdateBinding(SimulationMaterial material)
        {
            // The old handlers are removed while Material still refers to the old objects, because
            // BindNotifyChanged walks Material; in the other order, the old audiences and steering
            // would keep calling back into this view model.
            if (this.Material != null)
            {
                BindNotifyChanged(isBind: false);
                this.Material = null;
            }
            if (material != null)
            {
                this.Material = material;
                BindNotifyChanged(isBind: true);
            }
        }

        private void BindNotifyChanged(bool isBind)
        {
            if (Material == null)
            {
                return;
            }

            Action<System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.PropertyChangedEventHandler> BindingAction = (target, handler) => target.BindNotifyChanged(this, handler);
            Action<System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.PropertyChangedEventHandler> UnbindingAction = (target, handler) => target.UnBindNotifyChanged(this, handler);
            // One routine serves both binding and unbinding, so exactly the same objects are
            // hooked and unhooked.
            Action<System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.PropertyChangedEventHandler> ActionMethod = isBind ? BindingAction : UnbindingAction;
            if (Material.Environment != null && Material.Environment.Audiences != null)
            {
                // Only the audiences present when binding runs are hooked; later changes to the
                // Audiences collection itself are not observed here.
                foreach (SteeringAudienceEntity item in this.Material.Environment.Audiences.Where(item => item != null))
                {
                    ActionMethod(item, AudiencePropertyChanged);
                }
            }
            if (Material.Steering != null)
            {
                ActionMethod(Material.Steering, SteeringPropertyChanged);
            }
        }

        /// <summary>
        /// オーディエンス設定変更通知
        /// </summary>
        private void AudiencePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change on any hooked audience triggers a full redraw.
            UpdateGraph();
        }

        /// <summary>
        /// ステアリング設定変更通知
        /// </summary>
        private void SteeringPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var steering = sender as SteeringEntity;
            // Steering changes other than StackSplMap are ignored.
            if (steering != null && LinqUtility.GetMemberName(() => steering.StackSplMap) == e.PropertyName)
            {
                UpdateGraph();
            }
        }

        /// <summary>
        /// グラフ更新
        /// </summary>
        private void UpdateGraph()
        {
            if (Material == null || Material.Steering == null || Material.Steering.StackSplMap == null
             || Material.Environment == null || Material.Environment.Audiences == null)
            {
                // Missing inputs clear the graph, and the GraphPoint setter then resets the axes
                // to their defaults.
                this.GraphPoint = null;
                return;
            }

            // xは横、yは縦
            var stackSplMap = Material.Steering.StackSplMap;
            var graphList = new List<PointCollection>();
            foreach (SteeringAudienceEntity item in Material.Environment.Audiences)
            {
                var splPointList = new List<Point>();
                // The graph is added before the skip checks, so a null, disabled or out-of-area
                // audience still holds its slot as an empty graph.
                var graph = new PointCollection();
                graphList.Add(graph);

                if (item == null || !item.IsEnabled)
                {
                    continue;
                }

                Point startPoint;
                Point endPoint;
                // The ends are ordered by X, so sampling runs from left to right and startPoint
                // has the smaller X.
                if (item.BeginX <= item.EndX)
                {
                    startPoint = new Point(item.BeginX, item.BeginY);
                    endPoint = new Point(item.EndX, item.EndY);
                }
                else
                {
                    endPoint = new Point(item.BeginX, item.BeginY);
                    startPoint = new Point(item.EndX, item.EndY);
                }

                // 視聴エリア外となる場合
                if (Material.SpaceWidth < startPoint.X || (Material.SpaceHeight < startPoint.Y && Material.SpaceHeight < endPoint.Y))
                {
                    // A line is skipped when it starts to the right of the space width, or when
                    // both of its ends lie above the space height.
                    continue;
                }

                // XYの距離を求める
                double vectorX = endPoint.X - startPoint.X;
                double vectorY = endPoint.Y - startPoint.Y;
                double distance = Math.Sqrt(vectorX * vectorX + vectorY * vectorY);

                // 測定点
                int measurementPoints = (int)Math.Min(distance / 0.01, 800.0);
                double measurementPos = 0.0;
                // Samples are taken every 0.01 length units, truncated and capped at 800
                // intervals, which gives measurementPoints + 1 samples. Example: a length of 3.0
                // gives 300 intervals of 0.01; a length of 20 gives 2000, capped to 800 intervals
                // of 0.025.
                double splStep = distance / measurementPoints;
                for (int i = 0; i <= measurementPoints; i++)
                {
                    Point offsetPoint = new Point(startPoint.X + vectorX * i / measurementPoints, startPoint.Y + vectorY * i / measurementPoints);
                    // Converts the sample position into map cells, scaling columns by SpaceWidth
                    // and rows by SpaceHeight.
                    Point indexPoint = new Point(stackSplMap.GetLength(1) * offsetPoint.X / Material.SpaceWidth, stackSplMap.GetLength(0) * offsetPoint.Y / Material.SpaceHeight);
                    // The row index is flipped so that Y measured upward maps to rows counted from
                    // the top. Example: with 100 rows and SpaceHeight 10, Y = 2.5 gives row 25,
                    // which becomes row 74.
                    indexPoint.Y = stackSplMap.GetLength(0) - indexPoint.Y - 1;
                    // Samples that fall outside the map are dropped, but measurementPos still
                    // advances, so the samples after them keep their true distance.
                    if (0 <= indexPoint.Y && (int)indexPoint.Y < stackSplMap.GetLength(0) && (int)indexPoint.X < stackSplMap.GetLength(1))
                    {
                        // The stored value is divided by 255 and never drops below the 40 floor.
                        // Example: 15300 gives 60; 7650 gives 30, which is raised to 40.
                        double spl = Math.Max(stackSplMap[(int)indexPoint.Y, (int)indexPoint.X] / 255.0, GRAPH_SPL_MIN);
                        // The X of each sample is its distance along the audience line from
                        // startPoint, not a room coordinate.
                        splPointList.Add(new Point(measurementPos, spl));
                    }
                    measurementPos += splStep;
                }

                // 平均値のグラフ
                if (1 < splPointList.Count)
                {
                    // Averaging needs at least two samples. Bins are 0.2 wide, or two sample steps
                    // if that is wider, and are centred on 0, avgRange, 2·avgRange and so on.
                    // Example: a step of 0.01 gives 0.2-wide bins, the first running from -0.1 up
                    // to 0.1.
                    double avgRange = Math.Max(0.2, splStep * 2);
                    double avgPosition = 0;
                    double avgStart = -avgRange / 2;
                    double avgEnd = avgRange / 2;
                    double maxSplDistance = splPointList.Max(splPoint => splPoint.X);
                    // The loop stops once a bin would start beyond the farthest sample.
                    while (avgStart <= maxSplDistance)
                    {
                        // Empty bins are skipped. Dropped samples can leave a gap wider than a
                        // bin.
                        var binPoints = splPointList.Where(splPoint => avgStart <= splPoint.X && splPoint.X < avgEnd).ToList();
                        if (0 < binPoints.Count)
                        {
                            double splAvg = binPoints.Average(splPoint => splPoint.Y);
                            // Each average is plotted at its bin centre, clamped so that it never
                            // lies past the end of the line.
                            graph.Add(new Point(Math.Min(avgPosition, distance), splAvg));
                        }

                        avgStart += avgRange;
                        avgEnd += avgRange;
                        avgPosition += avgRange;
                    }
                }
            }

            // If every audience produced an empty graph, null is assigned so the axes fall back to
            // their defaults instead of aggregating over no points.
            if (graphList.Sum(graph => graph.Count) > 0)
            {
                this.GraphPoint = graphList;
            }
            else
            {
                this.GraphPoint = null;
            }
        }

        #endregion


        #region ViewLogic

        #region Editing

        #region Copy Beam steering parameters

        /// <summary>
        /// ビームステアリングパラメータコピー(ハンドラ)
        /// </summary>
        private void CopyBeamSteeringParameters()
        {
            // No copying happens here; the request is published for whatever handles system-tree
            // menu notifications.
            GetEvent<SystemTreeMenuNotifiedEvent>().Publish(SystemTreeMenu.CopySelectedStack);
        }

        /// <summary>
        /// ビームステアリングパラメータコピー(Can判定)
        /// </summary>
        private bool CanCopyBeamSteeringParameters()
        {
            // Availability depends on the first stack flagged IsSelected; when no stack is
            // selected, the command is disabled.
            var selectedStack = ModelFacade.StackEntities.FirstOrDefault(stack => stack.IsSelected);
            return selectedStack != null && selectedStack.CanCopy;
        }

        #endregion


        #region Paste Beam steering parameters

        /// <summary>
        /// ビームステアリングパラメータペースト(ハンドラ)
        /// </summary>
        private void PasteBeamSteeringParameters()
        {
            // As with copy, only the notification is published; the paste itself is done by its
            // subscriber.
            GetEvent<SystemTreeMenuNotifiedEvent>().Publish(SystemTreeMenu.PasteSelectedStack);
        }

        /// <summary>
        /// ビームステアリングパラメータペースト(Can判定)
        /// </summary>
        private bool CanPasteBeamSteeringParameters()
        {
            var selectedStack = ModelFacade.StackEntities.FirstOrDefault(stack => stack.IsSelected);
            return selectedStack != null && selectedStack.CanBeamSteeringPaste;
        }

        #endregion

        #endregion

        #endregion
    }
}
