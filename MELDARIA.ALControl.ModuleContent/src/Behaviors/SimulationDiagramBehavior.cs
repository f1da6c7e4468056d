/*
 * Draws a speaker-stack simulation diagram onto a WPF Canvas and redraws it when the canvas loads
 * or the Material property is replaced. Refresh clears the canvas children, then DrawDiagram adds
 * nested rectangles for the stack, one arrow per enabled beam direction, and one line per enabled
 * audience segment. Distances become pixels by adding the axis offset and multiplying by the
 * per-axis pixel-per-distance factor. Y values are flipped against the canvas ActualHeight so that
 * larger distances appear higher on screen. Nothing is drawn unless the canvas is loaded, Material
 * is set and both scale factors are positive.
 */
using System;
using System.Linq;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Entities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Expression.Shapes;
using System.Windows.Interactivity;

using MELDARIA.ALControl.ModuleContent.Models;

namespace MELDARIA.ALControl.ModuleContent.Behaviors
{
    internal sealed class SimulationDiagramBehavior : Behavior<Canvas>
    {
        /// <summary>
        /// Pixel minimums applied after scaling, so the stack stays visible when the scale factors
        /// are small.
        /// </summary>
        private const double MIN_STACK_HEIGHT = 6;
        private const double MIN_STACK_DEPTH = 2;
        /// <summary>
        /// Speaker dimensions in millimetres, converted to display distance units by SpeakerHeight
        /// and SpeakerDepth.
        /// </summary>
        private const long SPEAKER_HEIGHT_MILLIMETER = 895;
        private const long SPEAKER_DEPTH_MILLIMETER = 255;
        private const double STACK_THICKNESS = 1.0;
        /// <summary>
        /// Sets the audience line width and also the upward shift of each beam arrow in DrawBeam.
        /// </summary>
        private const double AUDIENCE_THICKNESS = 5.0;
        private const double ARROW_HEIGHT = 10;
        private const double ARROW_BODY_SIZE = 0.1;
        /// <summary>
        /// Subtracted from the canvas width to give the beam arrow length.
        /// </summary>
        private const double ARROW_WIDTH_OFFSET = 100;
        private const double ARROWHEAD_ANGLE = 80;

        #region 静的フィールド&プロパティ

        /// <summary>
        /// Brushes are looked up once, when the class is first initialized; a missing resource or a
        /// non-Brush value leaves the field null, and shapes then draw without that stroke or fill.
        /// </summary>
        private static readonly Brush _stackBackground = Application.Current.TryFindResource("Brush_BeamSteeringSimulationStackBackground") as Brush; // スタック背景
        private static readonly Brush _stackStroke = Application.Current.TryFindResource("Brush_BeamSteeringSimulationStackStroke") as Brush;             // スタック輪郭
        private static readonly Brush _audienceStroke = Application.Current.TryFindResource("Brush_BeamSteeringSimulationAudienceStroke") as Brush;          // オデェエンス領域輪郭
        private static readonly Brush _beamStroke = Application.Current.TryFindResource("Brush_BeamSteeringSimulationBeamStroke") as Brush;                // ビーム輪郭
        private static readonly Brush _beamFill = Application.Current.TryFindResource("Brush_BeamSteeringSimulationBeamFill") as Brush;                    // ビーム充填

        /// <summary>
        /// The change callback redraws the diagram, so assigning a different SimulationMaterial
        /// instance repaints the canvas.
        /// </summary>
        private static readonly DependencyProperty MaterialProperty = DependencyProperty.Register(
                "Material", typeof(SimulationMaterial), typeof(SimulationDiagramBehavior), new PropertyMetadata(null, OnMaterialChanged));

        #endregion // 静的フィールド&プロパティ

        #region 公開プロパティ

        /// <summary>
        /// Changing members of the current instance does not redraw, because the dependency
        /// property only reports a change when a new value is assigned.
        /// </summary>
        public SimulationMaterial Material
        {
            get { return GetValue(MaterialProperty) as SimulationMaterial; }
            set { SetValue(MaterialProperty, value); }
        }

        #endregion // 公開プロパティ

        /// <summary>
        /// Converted again on every access; the product of this value and SpeakerCount gives the
        /// stack height in distance units.
        /// </summary>
        private double SpeakerHeight { get { return UtilityProcessor.ConvertMilliMeter2SteeringDispValue(SPEAKER_HEIGHT_MILLIMETER); } }
        private double SpeakerDepth { get { return UtilityProcessor.ConvertMilliMeter2SteeringDispValue(SPEAKER_DEPTH_MILLIMETER); } }

        /// <summary>
        /// Drawing waits for Loaded because Refresh ignores calls made before the canvas is loaded,
        /// including a Material set from XAML.
        /// </summary>
        protected sealed override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject == null) { return; }

            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        protected sealed override void OnDetaching()
        {
            base.OnDetaching();

            if (AssociatedObject == null) { return; }

            AssociatedObject.Loaded -= AssociatedObject_Loaded;
        }

        /// <summary>
        /// Performs the first draw, which covers a Material assigned before the canvas was loaded.
        /// </summary>
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Clear removes every child of the canvas, not only shapes added here, so each redraw
        /// starts from an empty canvas.
        /// </summary>
        private void Refresh()
        {
            if (AssociatedObject == null || !AssociatedObject.IsLoaded) { return; }

            // The try/finally ensures EndInit still runs if drawing throws, so BeginInit and
            // EndInit stay paired.
            AssociatedObject.BeginInit();

            try
            {
                AssociatedObject.Children.Clear();

                DrawDiagram();
            }
            finally
            {
                AssociatedObject.EndInit();
            }
        }

        /// <summary>
        /// The stack and beams are added before the audience lines, so with equal z-index the lines
        /// paint on top.
        /// </summary>
        private void DrawDiagram()
        {
            if (AssociatedObject == null || !AssociatedObject.IsLoaded || Material == null) { return; }

            var ppdX = Material.PixelPerDistanceX;
            var ppdY = Material.PixelPerDistanceY;

            if (ppdX <= 0 || ppdY <= 0) { return; }

            DrawStack(ppdX, ppdY);
            DrawAudienceArea(ppdX, ppdY);
        }

        // スタックを描画する
        private void DrawStack(double ppdX, double ppdY)
        {
            if (AssociatedObject == null || !AssociatedObject.IsLoaded ||
                Material == null || Material.Environment == null || ppdX <= 0 || ppdY <= 0) { return; }

            var env = Material.Environment; // スタック環境情報
            // Example: four speakers that each convert to 0.5 units at ppdY 4 give 2 units, then 8
            // px, so stackSlice becomes 2 px.
            var stackHeight = Material.SpeakerCount * SpeakerHeight; // スタック高
            var stackWidth = DistanceToPixel(SpeakerDepth, ppdX);

            // Both clamps run before stackSlice is computed, so the slices divide the clamped
            // height.
            if (stackWidth < MIN_STACK_DEPTH) { stackWidth = MIN_STACK_DEPTH; }

            stackHeight = DistanceToPixel(stackHeight, ppdY); // 短形の高さ

            if (stackHeight < MIN_STACK_HEIGHT) { stackHeight = MIN_STACK_HEIGHT; }

            var stackSlice = stackHeight / Material.SpeakerCount; // スタック刻み

            // 角度は原点基準
            var stackLeft = DistanceToPixel(env.SettingX, ppdX, env.XZeroOffset);            // スタック設定位置X座標
            var stackTop = AssociatedObject.ActualHeight - DistanceToPixel(env.SettingY, ppdY, env.YZeroOffset); // スタック設定位置Y座標
            // A positive WPF angle rotates clockwise on a screen whose Y axis points down, so
            // negating the angle turns a positive setting upward.
            var stackAngle = -env.SettingAngle;                                              // スタック設定角度

            var stackAngleTransform = new RotateTransform(stackAngle);
            var stackPositionTransform = new TranslateTransform();
            var stackRenderOriginPoint = new Point();

            // Shapes are placed with their top-left corner on the setting point. The translation
            // then moves the chosen corner onto that point: BackTop moves the bottom-left corner,
            // BackBottom the top-left, FrontTop the bottom-right and FrontBottom the top-right.
            // The relative render origin is set to the same corner, so the rotation pivots there.
            // Any other value behaves like BackBottom.
            switch (env.SettingOrigin)
            {
                case StackSettingOrigin.BackTop:
                    stackPositionTransform.X = 0;
                    stackPositionTransform.Y = -stackHeight;
                    stackRenderOriginPoint.X = 0;
                    stackRenderOriginPoint.Y = 1;
                    break;
                case StackSettingOrigin.BackBottom:
                    stackPositionTransform.X = 0;
                    stackPositionTransform.Y = 0;
                    stackRenderOriginPoint.X = 0;
                    stackRenderOriginPoint.Y = 0;
                    break;
                case StackSettingOrigin.FrontTop:
                    stackPositionTransform.X = -stackWidth;
                    stackPositionTransform.Y = -stackHeight;
                    stackRenderOriginPoint.X = 1;
                    stackRenderOriginPoint.Y = 1;
                    break;
                case StackSettingOrigin.FrontBottom:
                    stackPositionTransform.X = -stackWidth;
                    stackPositionTransform.Y = 0;
                    stackRenderOriginPoint.X = 1;
                    stackRenderOriginPoint.Y = 0;
                    break;
            }

            // Rectangles are drawn from the tallest (slice × SpeakerCount) to the shortest (one
            // slice), so each shorter one paints over the taller ones and their outlines mark the
            // speaker boundaries. No rectangles are drawn when SpeakerCount is below 1.
            for (var i = Material.SpeakerCount; i >= 1; i--)
            {
                // Each rectangle gets its own group, but every group shares the same rotation and
                // position transform instances.
                var stackRenderTransform = new TransformGroup();

                stackRenderTransform.Children.Add(stackAngleTransform);
                stackRenderTransform.Children.Add(stackPositionTransform);   // 左下隅原点にて、設定原点は左下の場合の位置

                switch (env.SettingOrigin)
                {
                    case StackSettingOrigin.BackTop:
                    case StackSettingOrigin.FrontTop:
                        var transform = new TranslateTransform();

                        transform.X = 0;
                        // The position shift was sized for the full height, so this brings the net
                        // shift to -slice*i. For example, with slice 2 and height 8, i = 3 gives 8
                        // - 6 = 2 and a net shift of -6. The bottom corner of each shorter
                        // rectangle then lands on the setting point and the rectangles share a
                        // bottom edge; bottom-origin cases instead share the top edge.
                        transform.Y = stackHeight - stackSlice * i; // 左上隅原点まで移動し、スタックの積み方に従って次の位置まで移動

                        stackRenderTransform.Children.Add(transform);
                        break;
                }

                var stackRect = new Rectangle
                {
                    Width = stackWidth,
                    Height = stackSlice * i,
                    RenderTransformOrigin = stackRenderOriginPoint,
                    RenderTransform = stackRenderTransform,
                    Stroke = _stackStroke,
                    Fill = _stackBackground,
                    StrokeThickness = STACK_THICKNESS
                };

                Canvas.SetLeft(stackRect, stackLeft);
                Canvas.SetTop(stackRect, stackTop);

                AssociatedObject.Children.Add(stackRect);
            }

            {
                // These are the unrotated bounds of the whole stack; for example, FrontTop gives
                // left = stackLeft - width and top = stackTop - height. The rotation is passed on
                // separately.
                var left = stackLeft + stackPositionTransform.X;
                var top = stackTop + stackPositionTransform.Y;
                var stackRect = new Rect(left, top, stackWidth, stackHeight);

                DrawBeam(stackRect, stackAngle, env.SettingOrigin);
            }
        }

        // ビームを描画する
        private void DrawBeam(Rect stackRect, double stackAngle, StackSettingOrigin settingOrigin)
        {
            if (AssociatedObject == null || !AssociatedObject.IsLoaded ||
                Material == null || Material.Steering == null || Material.Steering.Directions == null ||
                stackRect.Width <= 0 || stackRect.Height <= 0) { return; }

            // Only non-null, enabled directions are drawn, and their count sets the beam spacing.
            var directions = Material.Steering.Directions.Where(item => item != null && item.IsEnabled).ToArray();
            var count = directions.Length;

            if (count <= 0) { return; }

            for (int i = 0; i < count; i++)
            {
                var beamLeft = stackRect.Right;
                // Beams start at the centres of count equal bands across the stack height; for
                // example, height 60 with three beams gives offsets 10, 30 and 50.
                var beamOffset = stackRect.Height / (count * 2) * (i * 2 + 1);
                var beamTop = stackRect.Top + beamOffset;
                var instance = directions[i];
                var beamAngleTransform = new RotateTransform(-instance.BeamAngle);

                var left = 0.0;
                var top = 0.0;

                // These are offsets from the arrow's start point to the stack's setting corner:
                // the left edge for Back origins, the right edge for Front, the bottom for Top and
                // the top for Bottom. Rotating about this point makes the beams swing with the
                // rectangles.
                switch (settingOrigin)
                {
                    case StackSettingOrigin.BackTop:
                        left = stackRect.Left - beamLeft;
                        top = stackRect.Bottom - beamTop;
                        break;
                    case StackSettingOrigin.BackBottom:
                        left = stackRect.Left - beamLeft;
                        top = stackRect.Top - beamTop;
                        break;
                    case StackSettingOrigin.FrontTop:
                        left = 0;
                        top = stackRect.Bottom - beamTop;
                        break;
                    case StackSettingOrigin.FrontBottom:
                        left = 0;
                        top = stackRect.Top - beamTop;
                        break;
                }

                // スタック角度による回転
                var stackAngleTransform = new RotateTransform(stackAngle, left, top);
                var arrowRenderTransform = new TransformGroup();

                // The beam angle is applied first, about the arrow start, and then the stack
                // rotation. This keeps each beam's angle relative to the stack while the beam
                // moves with it.
                arrowRenderTransform.Children.Add(beamAngleTransform);
                arrowRenderTransform.Children.Add(stackAngleTransform);

                var arrow = new BlockArrow
                {
                    Width = Math.Abs(AssociatedObject.ActualWidth - ARROW_WIDTH_OFFSET),
                    Height = ARROW_HEIGHT,
                    RenderTransformOrigin = new Point(0, 0.5),
                    RenderTransform = arrowRenderTransform,
                    ArrowBodySize = ARROW_BODY_SIZE,
                    ArrowheadAngle = ARROWHEAD_ANGLE,
                    Stroke = _beamStroke,
                    Fill = _beamFill
                };

                Canvas.SetLeft(arrow, beamLeft);
                // Shifting up by 5 on a 10-pixel-high arrow puts the vertical centre, where the
                // render origin lies, exactly on beamTop.
                Canvas.SetTop(arrow, beamTop - AUDIENCE_THICKNESS);

                AssociatedObject.Children.Add(arrow);
            }
        }

        // オーディエンス領域を描画する
        private void DrawAudienceArea(double ppdX, double ppdY)
        {
            if (AssociatedObject == null || !AssociatedObject.IsLoaded ||
                Material == null || Material.Environment == null || Material.Environment.Audiences == null ||
                ppdX <= 0 || ppdY <= 0) { return; }

            var env = Material.Environment;

            // Each enabled, non-null audience is drawn as one straight line from its begin point
            // to its end point.
            foreach (var instance in env.Audiences.Where(item => item != null && item.IsEnabled))
            {
                var x1 = DistanceToPixel(instance.BeginX, ppdX, env.XZeroOffset);
                var y1 = DistanceToPixel(instance.BeginY, ppdY, env.YZeroOffset);

                // The Y value is flipped so that distances measure upward from the canvas bottom.
                y1 = AssociatedObject.ActualHeight - y1;

                var x2 = DistanceToPixel(instance.EndX, ppdX, env.XZeroOffset);
                var y2 = DistanceToPixel(instance.EndY, ppdY, env.YZeroOffset);

                y2 = AssociatedObject.ActualHeight - y2;

                var line = new Line
                {
                    X1 = x1,
                    Y1 = y1,
                    X2 = x2,
                    Y2 = y2,
                    Stroke = _audienceStroke,
                    StrokeThickness = AUDIENCE_THICKNESS
                };

                AssociatedObject.Children.Add(line);
            }
        }

        /// <summary>
        /// Equals (distance + offset) × ppd; for example, distance 3, offset 2 and ppd 10 give 50
        /// pixels.
        /// </summary>
        private double DistanceToPixel(double distance, double ppd, double offset = 0)
        {
            return (distance * ppd) + (offset * ppd);
        }

        /// <summary>
        /// Static callback shared by every instance; Refresh itself ignores the call until the
        /// canvas is loaded.
        /// </summary>
        private static void OnMaterialChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as SimulationDiagramBehavior;

            if (behavior == null) { return; }
            
            behavior.Refresh();
        }
    }
}
