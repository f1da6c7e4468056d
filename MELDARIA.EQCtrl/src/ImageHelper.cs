using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MELDARIA.EQCtrl
{
    /// <summary>
    /// Turns the GDI bitmaps of Properties.Resources into what the WPF point images use
    /// (EQBitmap): the picture itself and the clip shape taken from its mask bitmap.
    /// </summary>
    public static class ImageHelper
    {
        public static BitmapSource ConvertToBitmapSource(System.Drawing.Bitmap bitmap)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;

                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }

        /// <summary>
        /// Mask bitmaps are white where the picture is cut away; every other pixel is kept.
        /// Each row's run of kept pixels becomes one rectangle of the clip.
        /// </summary>
        public static Geometry ConvertToMaskClip(System.Drawing.Bitmap mask)
        {
            StreamGeometry geometry = new StreamGeometry();
            geometry.FillRule = FillRule.Nonzero;
            using (StreamGeometryContext ctx = geometry.Open())
            {
                for (int y = 0; y < mask.Height; y++)
                {
                    int x = 0;
                    while (x < mask.Width)
                    {
                        if (IsMasked(mask.GetPixel(x, y)))
                        {
                            x++;
                            continue;
                        }
                        int start = x;
                        while (x < mask.Width && !IsMasked(mask.GetPixel(x, y)))
                        {
                            x++;
                        }
                        ctx.BeginFigure(new Point(start, y), true, true);
                        ctx.PolyLineTo(new[] { new Point(x, y), new Point(x, y + 1), new Point(start, y + 1) }, false, false);
                    }
                }
            }
            geometry.Freeze();
            return geometry;
        }

        private static bool IsMasked(System.Drawing.Color color)
        {
            return color.R == 255 && color.G == 255 && color.B == 255;
        }
    }
}
