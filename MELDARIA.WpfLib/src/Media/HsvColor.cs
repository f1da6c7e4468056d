/*
 * Holds a colour as a hue in degrees plus byte saturation and value, and converts to and from WPF
 * Color. FromRgb and ToRgb use the six-sector hexcone formulas with S and V scaled to 0–255. Alpha
 * is not kept, and byte truncation can shift a channel by one on a round trip.
 */
using System;
using System.Windows.Media;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WpfLib.Properties;

namespace MELDARIA.WpfLib.Media
{
    #region [Using Directives] !Auto-Generated!

    #endregion [Using Directives]

    /// <summary>
    /// HSV色空間を扱うための構造体
    /// </summary>
    public struct HsvColor
    {
        #region Public Properties

        /// <summary>色相</summary>
        public int H { get; private set; }

        /// <summary>彩度</summary>
        public byte S { get; private set; }

        /// <summary>明度</summary>
        public byte V { get; private set; }

        #endregion Public Properties

        #region Public Function

        /// <summary>HSV値を作成します。</summary>
        /// <param name="h">色相</param>
        /// <param name="s">彩度</param>
        /// <param name="v">明度</param>
        /// <returns>HSV値</returns>
        public static HsvColor FromHsv(int h, byte s, byte v)
        {
            // Hue must be below 360; S and V are bytes and so are already within 0–255.
            if (h >= 360) { throw new ArgumentOutOfRangeException(LinqUtility.GetMemberName(() => h), Resources.ErrorParameterIsOutOfRange); }

            return new HsvColor
            {
                H = h,
                S = s,
                V = v
            };
        }

        /// <summary>RGB色空間からHSV色空間への変換を行います。</summary>
        /// <param name="rgb">RGB値</param>
        /// <returns>HSV値</returns>
        public static HsvColor FromRgb(Color rgb)
        {
            var hsv = new HsvColor
            {
                H = 0,
                S = 0
            };

            double max = Math.Max(Math.Max(rgb.R, rgb.G), rgb.B);
            double min = Math.Min(Math.Min(rgb.R, rgb.G), rgb.B);
            hsv.V = (Byte)max;
            // Grey, where all channels are equal, has hue and saturation 0 and V equal to that
            // channel.
            if (max == min) { return hsv; }
            // Example: (255, 128, 0) has max 255 and min 0, so S = 255 and V = 255.
            hsv.S = (byte)((max - min) * 255 / max);
            hsv.H = 0;
            if (max == rgb.R)
            {
                // For (255, 128, 0), H = 60 × 128 / 255 = 30.1, truncated to 30; (255, 0, 128)
                // gives -30, which becomes 330 below.
                hsv.H = (int)(60 * (rgb.G - rgb.B) / (max - min));
            }
            else if (max == rgb.G)
            {
                hsv.H = (int)(60 * (2 + (rgb.B - rgb.R) / (max - min)));
            }
            else if (max == rgb.B)
            {
                hsv.H = (int)(60 * (4 + (rgb.R - rgb.G) / (max - min)));
            }
            if (hsv.H < 0) { hsv.H += 360; }

            return hsv;
        }

        /// <summary>HSV色空間からRGB色空間への変換を行います。</summary>
        /// <returns>RGB値</returns>
        public Color ToRgb()
        {
            // H / 60 picks one of six 60-degree sectors, and f is the position inside that sector,
            // from 0 up to below 1.
            int sector = (int)Math.Floor(H / 60.0) % 6;
            double f = H / 60.0 - sector;

            // p, q and t are worked out on a 0–1 scale and then scaled back to 0–255; the byte
            // casts below truncate them.
            double p = (V / 255.0) * (1 - (S / 255.0));
            double q = (V / 255.0) * (1 - (f * (S / 255.0)));
            double t = (V / 255.0) * (1 - ((1 - f) * (S / 255.0)));

            p *= 255;
            q *= 255;
            t *= 255;

            var rgb = default(Color);
            switch (sector)
            {
                // From H 30, S 255, V 255: sector 0, f 0.5, p 0, t 127.5, so the colour is (255,
                // 127, 0), one below the (255, 128, 0) it came from.
                case 0: rgb = Color.FromRgb(V, (byte)t, (byte)p); break;
                case 1: rgb = Color.FromRgb((byte)q, V, (byte)p); break;
                case 2: rgb = Color.FromRgb((byte)p, V, (byte)t); break;
                case 3: rgb = Color.FromRgb((byte)p, (byte)q, V); break;
                case 4: rgb = Color.FromRgb((byte)t, (byte)p, V); break;
                case 5: rgb = Color.FromRgb(V, (byte)p, (byte)q); break;
            }
            return rgb;
        }

        /// <summary>HSV値を出力形式に変換します。</summary>
        /// <returns>HSV値を出力形式に変換した文字列</returns>
        public override string ToString()
        {
            return string.Format("HSV [H = {0}, S = {1}, V = {2}]", H, S, V);
        }

        #endregion Public Function
    }
}
