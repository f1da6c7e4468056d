/*
 * Paints the SplMap grid as the Canvas background. A background task converts each ushort cell
 * into a palette index, and the result becomes an Indexed8 WriteableBitmap, using ColorMap as its
 * palette, wrapped in an ImageBrush. DrawBitmap cancels any earlier conversion before starting a
 * new one. The continuation that builds the bitmap runs on the synchronization context captured at
 * construction. When inputs are missing, the map size differs from the canvas size or the range is
 * empty, the canvas falls back to a resource brush.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MELDARIA.ALControl.ModuleContent.Models;
using PixelFormat = System.Windows.Media.PixelFormat;
using Point = System.Windows.Point;

namespace MELDARIA.ALControl.ModuleContent.Behaviors
{
    internal sealed class SplBitmapPaintBehavior : Behavior<Canvas>
    {
        /// <summary>
        /// Conversions are queued on a LimitedConcurrencyLevelTaskScheduler created with a level of
        /// 1.
        /// </summary>
        private readonly TaskFactory _taskFactory = new TaskFactory(new CommonLib.Threading.Tasks.LimitedConcurrencyLevelTaskScheduler(1));
        /// <summary>
        /// Captured from the current synchronization context, so the behavior must be created on a
        /// thread that has one, or FromCurrentSynchronizationContext throws.
        /// </summary>
        private readonly TaskScheduler _syncContext = TaskScheduler.FromCurrentSynchronizationContext();
        private static readonly Brush _simulationBackground = Application.Current.TryFindResource(@"Brush_BeamSteeringSimulationBackground") as Brush;

        private static readonly DependencyProperty SplMapProperty =
            DependencyProperty.Register("SplMap", typeof(ushort[,]), typeof(SplBitmapPaintBehavior),
                                        new PropertyMetadata(null, OnRefreshChanged));
        
        public ushort[,] SplMap
        {
            get { return GetValue(SplMapProperty) as ushort[,]; }
            set { SetValue(SplMapProperty, value); }
        }

        private static readonly DependencyProperty ColorMapProperty =
            DependencyProperty.Register("ColorMap", typeof(ReadOnlyCollection<Color>), typeof(SplBitmapPaintBehavior),
                                        new PropertyMetadata(null, OnRefreshChanged));

        public ReadOnlyCollection<Color> ColorMap
        {
            get { return GetValue(ColorMapProperty) as ReadOnlyCollection<Color>; }
            set { SetValue(ColorMapProperty, value); }
        }

        private static readonly DependencyProperty SplRangeProperty =
            DependencyProperty.Register("SplRange", typeof (ScaleLineInfo), typeof (SplBitmapPaintBehavior),
                                        new PropertyMetadata(null, OnRefreshChanged));

        public ScaleLineInfo SplRange
        {
            get { return GetValue(SplRangeProperty) as ScaleLineInfo; }
            set { SetValue(SplRangeProperty, value); }
        }

        /// <summary>
        /// Owned by DrawBitmap: it holds the latest conversion's token and is cancelled and
        /// disposed before each new conversion, so a stale result never reaches the background.
        /// </summary>
        private CancellationTokenSource _createBitmapCancellation;

        protected sealed override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject == null)
                return;

            // Only Loaded and changes to the three properties trigger a redraw; resizing the
            // canvas alone does not.
            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        protected sealed override void OnDetaching()
        {
            base.OnDetaching();

            if (AssociatedObject == null)
                return;

            AssociatedObject.Loaded -= AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            Refresh();
        }

        private void Refresh()
        {
            if (AssociatedObject == null || !AssociatedObject.IsLoaded)
                return;

            AssociatedObject.BeginInit();

            try
            {
                DrawBitmap();
            }
            finally
            {
                AssociatedObject.EndInit();
            }
        }

        private void DrawBitmap()
        {
            if (_createBitmapCancellation != null)
            {
                _createBitmapCancellation.Cancel();
                _createBitmapCancellation.Dispose();
                _createBitmapCancellation = null;
            }

            if (AssociatedObject == null || !AssociatedObject.IsLoaded ||
                SplMap == null || ColorMap == null || SplRange == null)
            {
                AssociatedObject.Background = _simulationBackground;
                return;
            }

            // The map must match the canvas exactly, with rows against ActualHeight and columns
            // against ActualWidth, so a 300 x 400 map needs a canvas 400 wide and 300 high; a
            // fractional canvas size never matches.
            var canvasWidth = AssociatedObject.ActualWidth;
            var canvasHeight = AssociatedObject.ActualHeight;
            var height = SplMap.GetLength(0);
            var width = SplMap.GetLength(1);

            // canvas size and SPL-map size does not match
            if (height != canvasHeight || width != canvasWidth)
            {
                AssociatedObject.Background = _simulationBackground;
                return;
            }

            _createBitmapCancellation = new CancellationTokenSource();
            var token = _createBitmapCancellation.Token;
            // Palette index 0 is used for the top of the range and ColorMap.Count - 1 for the
            // bottom.
            var task = CreateBitmapAsync(SplMap,
                                         SplRange.Minimum,
                                         SplRange.Maximum,
                                         0,
                                         (byte)(ColorMap.Count - 1),
                                         token);

            // CreateBitmapAsync returns null instead of a task when the range is empty or
            // inverted.
            if (task == null)
            {
                AssociatedObject.Background = _simulationBackground;
                return;
            }

            // Because the token is passed, the continuation does not run once a newer DrawBitmap
            // has cancelled it; the captured scheduler puts bitmap creation and the Background
            // assignment on the UI thread.
            task.ContinueWith(t =>
            {
                var pixels = t.Result;

                if (pixels == null || AssociatedObject == null || !AssociatedObject.IsLoaded)
                    return;

                var palette = new BitmapPalette(ColorMap);
                // At 96 DPI one pixel spans one device-independent unit, so the bitmap covers the
                // canvas size that was matched above; Indexed8 uses one byte per pixel, which is
                // why the stride equals width.
                var bitmap = new WriteableBitmap(width,
                                                 height,
                                                 96,
                                                 96,
                                                 PixelFormats.Indexed8,
                                                 palette);
                var rect = new System.Windows.Int32Rect(0, 0, width, height);

                bitmap.WritePixels(rect, pixels, width, 0);

                var brush = new ImageBrush(bitmap);

                AssociatedObject.Background = brush;
            }, token, TaskContinuationOptions.ExecuteSynchronously, _syncContext);
        }

        /// <summary>
        /// Each raw value is divided by 255; results at or below splMin take colorBottom, results
        /// at or above splMax take colorTop, and the rest scale linearly between them. Example:
        /// splMin 0, splMax 100, colorBottom 255 and raw 12750 give 50, then (100 - 50) * 255 / 100
        /// = 127.5, truncated to 127.
        /// </summary>
        private Task<byte[]> CreateBitmapAsync(ushort[,] splMap, 
                                               double splMin, 
                                               double splMax, 
                                               byte colorTop, 
                                               byte colorBottom,
                                               CancellationToken token)
        {
            if (splMap == null || splMin >= splMax)
                return null;

            var task = _taskFactory.StartNew(() =>
            {
                var splVolume = Math.Abs(splMax - splMin);
                // OfType enumerates the 2-D array row by row, matching the layout WritePixels
                // expects; TakeWhile stops early on cancellation, and the check below then
                // discards the partial array.
                var colorSplMap = splMap.OfType<ushort>().TakeWhile(spl => !token.IsCancellationRequested).Select(rawSpl =>
                {
                    var normalizedSpl = rawSpl / (double)byte.MaxValue;

                    if (normalizedSpl <= splMin)
                        return colorBottom;
                    if (normalizedSpl >= splMax)
                        return colorTop;

                    return (byte)((splMax - normalizedSpl) * colorBottom / splVolume);
                }).ToArray();


                if (token.IsCancellationRequested)
                    return null;

                return colorSplMap;
            }, token);

            return task;
        }

        private static void OnRefreshChanged(DependencyObject d,
                                             DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as SplBitmapPaintBehavior;

            if (behavior == null)
                return;

            behavior.Refresh();
        }
    }
}
