/*
 * Paints an Image with a one-pixel-wide vertical strip of the colors in ColorMap, so a color scale
 * can be bound from XAML. The strip is drawn when the image finishes loading and again each time
 * ColorMap changes. A change that arrives before the image is loaded is dropped by Refresh, and
 * the Loaded handler draws the current value later.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MELDARIA.ALControl.ModuleContent.Behaviors
{
    /// <summary>
    /// ColorMapPaintBehavior
    /// </summary>
    internal sealed class ColorMapPaintBehavior : Behavior<Image>
    {
        /// <summary>
        /// Every change of the value runs OnColorMapChanged, which redraws through Refresh.
        /// </summary>
        private static readonly DependencyProperty ColorMapProperty = DependencyProperty.Register("ColorMap"
            , typeof(ReadOnlyCollection<Color>), typeof(ColorMapPaintBehavior)
            , new PropertyMetadata(null, new PropertyChangedCallback(OnColorMapChanged)));

        public ReadOnlyCollection<Color> ColorMap
        {
            get
            {
                return this.GetValue(ColorMapProperty) as ReadOnlyCollection<Color>;
            }
            set
            {
                this.SetValue(ColorMapProperty, value);
            }
        }

        /// <summary>
        /// このビヘイビアの動作を開始する準備をします。
        /// </summary>
        protected sealed override void OnAttached()
        {
            base.OnAttached();

            if (this.AssociatedObject == null)
            {
                return;
            }
            // Drawing waits for Loaded because Refresh and DrawBitmap return early while the image
            // is not loaded.
            this.AssociatedObject.Loaded += this.AssociatedObject_Loaded;
        }

        /// <summary>
        /// ビヘイビアを動作を終了する準備をします。
        /// </summary>
        protected sealed override void OnDetaching()
        {
            base.OnDetaching();

            if (this.AssociatedObject == null)
            {
                return;
            }
            // Removes the handler added in OnAttached, so the image no longer redraws through this
            // behavior.
            this.AssociatedObject.Loaded -= this.AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            this.Refresh();
        }

        private void Refresh()
        {
            if (this.AssociatedObject == null || !this.AssociatedObject.IsLoaded)
            {
                return;
            }

            // Clearing Source and assigning the new bitmap happen inside one BeginInit/EndInit
            // pair, and the finally block makes sure EndInit runs even if drawing throws.
            this.AssociatedObject.BeginInit();
            try
            {
                // Source is cleared first, so when ColorMap is null and DrawBitmap returns without
                // drawing, the image is left empty instead of showing the previous strip.
                this.AssociatedObject.Source = null;
                this.DrawBitmap();
            }
            finally
            {
                this.AssociatedObject.EndInit();
            }
        }

        private void DrawBitmap()
        {
            if (this.AssociatedObject == null || !this.AssociatedObject.IsLoaded || this.ColorMap == null)
            {
                return;
            }

            // カラーマップを作ります
            var bitmapPalette = new BitmapPalette(this.ColorMap);
            // Pixel row i holds palette index i, so the top row shows the first color and the
            // bottom row the last; the byte cast limits the usable indices to 0 through 255.
            var imageBytes = Enumerable.Range(0, bitmapPalette.Colors.Count).Select(i => (byte)i).ToArray();

            // The bitmap is 1 pixel wide and as tall as the color count, with one byte per
            // Indexed8 pixel, which is why the stride passed to WritePixels is 1. Example: 64
            // colors give a 1×64 bitmap.
            WriteableBitmap bitmapSource = new WriteableBitmap(1
                , imageBytes.Length, 96.0, 96.0, PixelFormats.Indexed8, bitmapPalette);
            Int32Rect colorMapRect = new Int32Rect(0, 0, 1, imageBytes.Length);
            bitmapSource.WritePixels(colorMapRect, imageBytes, 1, 0);
            this.AssociatedObject.Source = bitmapSource;
        }

        private static void OnColorMapChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as ColorMapPaintBehavior;
            if (behavior == null)
            {
                return;
            }

            behavior.Refresh();
        }
    }
}
