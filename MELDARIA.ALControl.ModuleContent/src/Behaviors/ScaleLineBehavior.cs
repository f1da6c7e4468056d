/*
 * Draws a measuring scale on a Canvas: a baseline, evenly spaced tick lines and rounded numeric
 * labels running from Minimum to Maximum, laid out along the top edge or the right edge depending
 * on Orientation. Refresh clears the canvas and rebuilds it through DrawHorizontal or
 * DrawVertical, which call CreateTextInfo for each label. Refresh runs on Loaded, on SizeChanged
 * and whenever a layout property changes. Brush changes go through RefreshTheme instead, which
 * restyles the existing children without rebuilding them. Nothing is drawn until the canvas is
 * loaded, so values set earlier take effect at the Loaded redraw.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Shapes;
using MELDARIA.ALControl.ModuleContent.Linq;
using MELDARIA.CommonLib.Linq;

namespace MELDARIA.ALControl.ModuleContent.Behaviors
{
    internal sealed class ScaleLineBehavior : Behavior<Canvas>
    {
        /// <summary>
        /// Labels are rounded to this many decimals, so a value of 12.34 is shown as 12.3.
        /// </summary>
        private const int SCALE_DECIMALS = 1;
        private const double SCALE_LINE_THICKNESS = 2;
        /// <summary>
        /// Ticks extend this far from the baseline, and labels sit SCALE_NUMERIC_OFFSET further
        /// out, so a horizontal label's top is at 8 + 3 = 11.
        /// </summary>
        private const double SCALE_LINE_LENGTH = 8;
        private const double SCALE_NUMERIC_OFFSET = 3;

        /// <summary>
        /// Default brushes are looked up once, when the type is initialized, in the application
        /// resources; a missing key or a non-brush resource leaves the default null because of the
        /// as-cast.
        /// </summary>
        private static readonly Brush _defaultLineBrush = Application.Current.TryFindResource(@"Brush_LineDefault") as Brush;
        private static readonly Brush _defaultForeground = Application.Current.TryFindResource(@"Brush_TextDefault") as Brush;

        /// <summary>
        /// Minimum defaults to double.MinValue and Maximum to double.MaxValue; changing Minimum
        /// re-coerces Maximum so that Maximum never ends up below it.
        /// </summary>
        private static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof (double), typeof (ScaleLineBehavior),
                                        new PropertyMetadata(double.MinValue, OnMinimumChanged),
                                        IsValidDoubleValue);

        public double Minimum
        {
            get { return (double) GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// WPF runs the validate callback first, then CoerceMaximum lifts any value below Minimum
        /// up to Minimum.
        /// </summary>
        private static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(ScaleLineBehavior),
                                        new PropertyMetadata(double.MaxValue, OnRefreshChanged, CoerceMaximum),
                                        IsValidDoubleValue);

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Offset moves the first tick and label away from the start of the axis while the last
        /// stays at the far edge; CoerceOffset raises negative values to 0.
        /// </summary>
        private static readonly DependencyProperty OffsetProperty =
            DependencyProperty.Register("Offset", typeof (double), typeof (ScaleLineBehavior),
                                        new PropertyMetadata(0.0, OnRefreshChanged, CoerceOffset),
                                        IsValidDoubleValue);

        public double Offset
        {
            get { return (double) GetValue(OffsetProperty); }
            set { SetValue(OffsetProperty, value); }
        }

        /// <summary>
        /// LineEqually is the number of tick intervals, so LineEqually + 1 ticks are drawn;
        /// CoerceLineEqually turns zero or negative values into 1.
        /// </summary>
        private static readonly DependencyProperty LineEquallyProperty =
            DependencyProperty.Register("LineEqually", typeof (int), typeof (ScaleLineBehavior),
                                        new PropertyMetadata(1, OnRefreshChanged, CoerceLineEqually));

        public int LineEqually
        {
            get { return (int) GetValue(LineEquallyProperty); }
            set { SetValue(LineEquallyProperty, value); }
        }

        /// <summary>
        /// NumericEqually is the number of label intervals, giving NumericEqually + 1 labels, and
        /// it is also the divisor for each label's value in CreateTextInfo.
        /// </summary>
        private static readonly DependencyProperty NumericEquallyProperty =
            DependencyProperty.Register("NumericEqually", typeof(int), typeof(ScaleLineBehavior),
                                        new PropertyMetadata(1, OnRefreshChanged, CoerceNumericEqually));

        public int NumericEqually
        {
            get { return (int)GetValue(NumericEquallyProperty); }
            set { SetValue(NumericEquallyProperty, value); }
        }

        /// <summary>
        /// Selects DrawHorizontal, which draws the scale along the top edge, or DrawVertical, which
        /// draws it along the right edge.
        /// </summary>
        private static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ScaleLineBehavior),
                                        new PropertyMetadata(Orientation.Horizontal, OnRefreshChanged));

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Brush properties use OnRefreshThemeChanged, which recolors existing lines and labels
        /// instead of rebuilding the scale.
        /// </summary>
        private static readonly DependencyProperty LineBrushProperty =
            DependencyProperty.Register("LineBrush", typeof (Brush), typeof (ScaleLineBehavior),
                                        new PropertyMetadata(_defaultLineBrush, OnRefreshThemeChanged));

        public Brush LineBrush
        {
            get { return GetValue(LineBrushProperty) as Brush; }
            set { SetValue(LineBrushProperty, value); }
        }

        private static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register("Foreground", typeof(Brush), typeof(ScaleLineBehavior),
                                        new PropertyMetadata(_defaultForeground, OnRefreshThemeChanged));

        public Brush Foreground
        {
            get { return GetValue(ForegroundProperty) as Brush; }
            set { SetValue(ForegroundProperty, value); }
        }

        /// <summary>
        /// FontSize triggers a full rebuild rather than a theme refresh, because label positions
        /// depend on the measured text size.
        /// </summary>
        private static readonly DependencyProperty FontSizeProperty =
            DependencyProperty.Register("FontSize", typeof(double), typeof(ScaleLineBehavior),
                                        new PropertyMetadata(10.0, OnRefreshChanged),
                                        IsValidDoubleValue);

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Absolute span between the limits; with Minimum 10 and Maximum 50 it is 40. When the
        /// limits are equal it is 0, and the draw methods then stop after the baseline.
        /// </summary>
        private double Range
        {
            get
            {
                return Math.Abs(Maximum - Minimum);
            }
        }

        /// <summary>
        /// Redraws are tied to the canvas's Loaded and SizeChanged events because every tick
        /// position is derived from its ActualWidth or ActualHeight.
        /// </summary>
        protected sealed override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject == null)
                return;

            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.SizeChanged += AssociatedObject_SizeChanged;
        }

        /// <summary>
        /// Unhooks the same two handlers, so the detached behavior no longer redraws the canvas.
        /// </summary>
        protected sealed override void OnDetaching()
        {
            base.OnDetaching();

            if (AssociatedObject == null)
                return;

            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            AssociatedObject.SizeChanged -= AssociatedObject_SizeChanged;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            Refresh();
        }

        private void AssociatedObject_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Full rebuild that removes every child of the canvas, including children not created
        /// here, and then draws again for the current Orientation.
        /// </summary>
        private void Refresh()
        {
            if (AssociatedObject == null || !AssociatedObject.IsLoaded)
                return;

            // EndInit sits in the finally block so the canvas leaves its BeginInit state even if
            // drawing throws.
            AssociatedObject.BeginInit();

            try
            {
                AssociatedObject.Children.Clear();

                switch (Orientation)
                {
                    case Orientation.Horizontal:
                        DrawHorizontal();
                        break;
                    case Orientation.Vertical:
                        DrawVertical();
                        break;
                }
            }
            finally
            {
                AssociatedObject.EndInit();
            }
        }

        /// <summary>
        /// Only recolors: each Line child gets LineBrush and each TextBlock child gets Foreground;
        /// other children are left alone and nothing is added or removed.
        /// </summary>
        private void RefreshTheme()
        {
            if (AssociatedObject == null || !AssociatedObject.IsLoaded)
                return;

            AssociatedObject.BeginInit();

            try
            {
                var children = AssociatedObject.Children.OfType<FrameworkElement>().Where(item => item != null);

                foreach (var item in children)
                {
                    item.BeginInit();

                    try
                    {
                        var line = item as Line;

                        if (line != null)
                        {
                            line.Stroke = LineBrush;
                            // A continue inside the try still runs the finally, so every item gets
                            // its EndInit.
                            continue;
                        }
                        
                        var textBlock = item as TextBlock;

                        if (textBlock != null)
                        {
                            textBlock.Foreground = Foreground;
                            continue;
                        }
                    }
                    finally
                    {
                        item.EndInit();
                    }
                }
                
            }
            finally
            {
                AssociatedObject.EndInit();
            }
        }

        /// <summary>
        /// Lays the scale along the top edge: a baseline at y = 0 across the full width, ticks
        /// hanging down SCALE_LINE_LENGTH, and labels centered below their positions.
        /// </summary>
        private void DrawHorizontal()
        {
            // Nothing is drawn when the canvas has no width or Offset leaves no room for a scale;
            // the count checks guard the divisions below, although coercion already keeps both
            // counts at 1 or more.
            if (AssociatedObject == null || !AssociatedObject.IsLoaded ||
                AssociatedObject.ActualWidth <= 0 || 
                AssociatedObject.ActualWidth <= Offset || LineEqually == 0 || NumericEqually == 0)
                return;

            var baseline = new Line
            {
                Stroke = LineBrush,
                StrokeThickness = SCALE_LINE_THICKNESS,
                X1 = 0,
                Y1 = 0,
                X2 = AssociatedObject.ActualWidth,
                Y2 = 0
            };

            AssociatedObject.Children.Add(baseline);

            // The baseline is kept even when the range is zero; only the ticks and labels are
            // skipped.
            double range = Range;

            if (range <= 0)
                return;

            // Positions run from Offset to the right edge, and the last index is pinned to
            // ActualWidth so rounding in interval * index cannot leave it short. Example: width
            // 200, Offset 20 and LineEqually 4 give an interval of 45 and ticks at 20, 65, 110,
            // 155 and 200.
            Func<int, int, double, double> start = (index, equally, interval) => index == equally ? AssociatedObject.ActualWidth : interval * index + Offset;
            double lineInterval = (AssociatedObject.ActualWidth - Offset) / LineEqually;
            double textInterval = (AssociatedObject.ActualWidth - Offset) / NumericEqually;
            double totalTimes = Math.Max(LineEqually, NumericEqually);

            // One loop covers both sets: it runs to the larger count, and each set stops after its
            // own count.
            for (int i = 0; i <= totalTimes; i++)
            {
                if (i <= LineEqually)
                {
                    double lineX = start(i, LineEqually, lineInterval);

                    var tick = new Line
                    {
                        Stroke = LineBrush,
                        StrokeThickness = SCALE_LINE_THICKNESS,
                        X1 = lineX,
                        Y1 = 0,
                        X2 = lineX,
                        Y2 = SCALE_LINE_LENGTH
                    };

                    AssociatedObject.Children.Add(tick);
                }

                if (i <= NumericEqually)
                {
                    Size textSize;
                    TextBlock textBlock;

                    CreateTextInfo(i, range, out textSize, out textBlock);

                    double textX = start(i, NumericEqually, textInterval);
                    // Centers the label on its position by shifting it left by half its measured
                    // width.
                    double left = textX - textSize.Width / 2;
                    const double top = SCALE_LINE_LENGTH + SCALE_NUMERIC_OFFSET;

                    Canvas.SetLeft(textBlock, left);
                    Canvas.SetTop(textBlock, top);

                    AssociatedObject.Children.Add(textBlock);
                }
            }
        }

        /// <summary>
        /// Lays the scale along the right edge: a vertical baseline at x = ActualWidth, ticks
        /// pointing left, and labels right-aligned just left of the ticks.
        /// </summary>
        private void DrawVertical()
        {
            if (AssociatedObject == null || !AssociatedObject.IsLoaded ||
                AssociatedObject.ActualHeight <= 0 || 
                AssociatedObject.ActualHeight <= Offset || LineEqually == 0 || NumericEqually == 0)
                return;

            var baseline = new Line
            {
                Stroke = LineBrush,
                StrokeThickness = SCALE_LINE_THICKNESS,
                X1 = AssociatedObject.ActualWidth,
                Y1 = 0,
                X2 = AssociatedObject.ActualWidth,
                Y2 = AssociatedObject.ActualHeight
            };

            AssociatedObject.Children.Add(baseline);

            var range = Range;

            if (range <= 0)
                return;

            // Values grow upward: index 0 sits Offset above the bottom, and the last index is
            // pinned to the top at y = 0. Example: height 100, Offset 10 and LineEqually 3 give an
            // interval of 30 and ticks at y = 90, 60, 30 and 0.
            Func<int, int, double, double> start = (index, equally, interval) => index == equally ? 0 : AssociatedObject.ActualHeight - (interval * index) - Offset;
            double lineInterval = (AssociatedObject.ActualHeight - Offset) / LineEqually;
            double textInterval = (AssociatedObject.ActualHeight - Offset) / NumericEqually;
            double totalTimes = Math.Max(LineEqually, NumericEqually);

            for (int i = 0; i <= totalTimes; i++)
            {
                if (i <= LineEqually)
                {
                    double lineY = start(i, LineEqually, lineInterval);

                    var tick = new Line
                    {
                        Stroke = LineBrush,
                        StrokeThickness = SCALE_LINE_THICKNESS,
                        X1 = AssociatedObject.ActualWidth,
                        Y1 = lineY,
                        X2 = AssociatedObject.ActualWidth - SCALE_LINE_LENGTH,
                        Y2 = lineY
                    };

                    AssociatedObject.Children.Add(tick);
                }

                if (i <= NumericEqually)
                {
                    Size textSize;
                    TextBlock textBlock;

                    CreateTextInfo(i, range, out textSize, out textBlock);

                    double textY = start(i, NumericEqually, textInterval);
                    // Every label's right edge stops SCALE_NUMERIC_OFFSET short of the tick's
                    // inner end, whatever its text width, and top centers it vertically on its
                    // position.
                    double left = AssociatedObject.ActualWidth - SCALE_LINE_LENGTH - SCALE_NUMERIC_OFFSET - textSize.Width;
                    double top = textY - textSize.Height / 2;

                    Canvas.SetLeft(textBlock, left);
                    Canvas.SetTop(textBlock, top);

                    AssociatedObject.Children.Add(textBlock);
                }
            }
        }

        /// <summary>
        /// Builds one label whose value is Minimum plus index / NumericEqually of the range.
        /// Example: Minimum 0, Maximum 100 and NumericEqually 4 give 0, 25, 50, 75 and 100 for
        /// indexes 0 to 4. textSize comes from the TextSize extension at the same FontSize, and the
        /// callers use it to position the block.
        /// </summary>
        private void CreateTextInfo(int index, double range, out Size textSize, out TextBlock textBlock)
        {
            double numeric = ((index == 0 ? 0 : range * index / NumericEqually) + Minimum);
            // ToString() formats with the current culture, so the decimal separator follows the
            // user's settings.
            var textContent = Math.Round(numeric, SCALE_DECIMALS).ToString();

            textSize = textContent.TextSize(FontSize);
            textBlock = new TextBlock
            {
                Text = textContent,
                FontSize = FontSize,
                Foreground = Foreground
            };
        }

        /// <summary>
        /// Shared callback for layout properties; any owner that is not a ScaleLineBehavior is
        /// ignored.
        /// </summary>
        private static void OnRefreshChanged(DependencyObject d,
                                             DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as ScaleLineBehavior;

            if (behavior == null)
                return;

            behavior.Refresh();
        }

        private static void OnRefreshThemeChanged(DependencyObject d,
                                                  DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as ScaleLineBehavior;

            if (behavior == null)
                return;

            behavior.RefreshTheme();
        }

        /// <summary>
        /// CoerceValue re-runs CoerceMaximum against the new Minimum. If that changes Maximum's
        /// effective value, Maximum's own callback also redraws, so a single Minimum change can
        /// cause two redraws. A Maximum raised earlier by coercion moves back toward its set value
        /// when Minimum drops again.
        /// </summary>
        private static void OnMinimumChanged(DependencyObject d,
                                             DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as ScaleLineBehavior;

            if (behavior == null)
                return;

            behavior.CoerceValue(MaximumProperty);
            behavior.Refresh();
        }

        /// <summary>
        /// Returns the default, double.MaxValue, for a foreign owner or a non-double value.
        /// Otherwise it clamps anything below Minimum up to Minimum: Maximum 5 with Minimum 10
        /// becomes 10.
        /// </summary>
        private static object CoerceMaximum(DependencyObject d,
                                            object value)
        {
            var behavior = d as ScaleLineBehavior;

            if (behavior == null)
                return MaximumProperty.DefaultMetadata.DefaultValue;

            var current = value as double?;

            if (current == null)
                return MaximumProperty.DefaultMetadata.DefaultValue;

            if(current < behavior.Minimum && current.HasValue)
                current = behavior.Minimum;

            return current.Value;
        }

        /// <summary>
        /// Uses the default 0.0 as the lower bound, so an Offset of -5 becomes 0. Larger values
        /// pass unchanged even when they exceed the canvas size, and the draw methods then draw
        /// nothing.
        /// </summary>
        private static object CoerceOffset(DependencyObject d,
                                           object value)
        {
            var behavior = d as ScaleLineBehavior;

            if (behavior == null)
                return OffsetProperty.DefaultMetadata.DefaultValue;

            var current = value as double?;

            if (current == null)
                return OffsetProperty.DefaultMetadata.DefaultValue;

            var defaultValue = (double) OffsetProperty.DefaultMetadata.DefaultValue;

            if (current < defaultValue && current.HasValue)
                current = defaultValue;

            return current.Value;
        }

        /// <summary>
        /// Zero, negative or non-int values fall back to the default 1, so the draw methods never
        /// divide by a zero count.
        /// </summary>
        private static object CoerceLineEqually(DependencyObject d,
                                           object value)
        {
            var behavior = d as ScaleLineBehavior;

            if (behavior == null)
                return LineEquallyProperty.DefaultMetadata.DefaultValue;

            var current = value as int?;

            if (current == null)
                return LineEquallyProperty.DefaultMetadata.DefaultValue;

            if (current <= 0 && current.HasValue)
                return LineEquallyProperty.DefaultMetadata.DefaultValue;

            return current.Value;
        }

        /// <summary>
        /// Follows the same rule as CoerceLineEqually, keeping the label count at 1 or more.
        /// </summary>
        private static object CoerceNumericEqually(DependencyObject d,
                                           object value)
        {
            var behavior = d as ScaleLineBehavior;

            if (behavior == null)
                return NumericEquallyProperty.DefaultMetadata.DefaultValue;

            var current = value as int?;

            if (current == null)
                return NumericEquallyProperty.DefaultMetadata.DefaultValue;

            if (current <= 0 && current.HasValue)
                return NumericEquallyProperty.DefaultMetadata.DefaultValue;

            return current.Value;
        }

        /// <summary>
        /// Rejects any value that is not a double; for a double, the IsValid extension decides. A
        /// rejected value makes SetValue throw ArgumentException.
        /// </summary>
        private static bool IsValidDoubleValue(object value)
        {
            var current = value as double?;

            return current != null && current.Value.IsValid();
        }
    }
}
