/*
 * Stateless static geometry for a speaker stack view. It works out how far a tilted stack reaches
 * behind the origin, where its first driver sits after rotation, a pixels-per-millimetre scale and
 * the sizes derived from it, the screen points of each unit, and a logarithmic frequency index.
 * Angles are given in degrees and turned into radians with SteeringUtilityProcessor.deg2rad. The
 * methods share no state; pixel_per_mm from CalcPixelPerMilliMeter is the factor the later size
 * and position methods divide or multiply by.
 */
using System;
using System.Collections.Generic;
using MELDARIA.ALControlLib.Common;
using System.Windows;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
    /// <summary>
    /// アクティブ設定画面の環境を計算するクラスです
    /// </summary>
    public sealed class EnvProcessor
    {
        #region 公開メソッド

        /// <summary>
        /// 後ろの空白サイズを算出します(mm)
        /// </summary>
        /// <param name="stack">GUI上のスタック情報</param>
        /// <param name="spk_size">スピーカーの大きさの情報</param>
        /// <param name="spk_num">スピーカーの数</param>
        /// <returns>算出した後ろの空白の大きさ(mm)<br />エラー時：0</returns>
        public static Int64 CalcHorizontalBehindSize(SteeringEnvStackTAG stack, ContentsSizeTAG spk_size, int spk_num)
        {
            // Total stack height is one unit's height times the count, for example 300 × 4 = 1200,
            // computed in Int64 so the product cannot overflow int.
            Int64 height = (Int64)spk_size.height * spk_num;
            Int64 bottom_line;
            Int64 behind;

            // Horizontal reach of the tilted stack, |height·sin(angle)|, truncated toward zero;
            // for 1200 at 30° this is 600.
            Int64 v = (Int64)(height * Math.Sin(SteeringUtilityProcessor.deg2rad(stack.angle)));
            v = Math.Abs(v);

            // base_point 0 and 1 start from x_pos minus the unit width, 2 and 3 from x_pos itself;
            // 0 and 2 reach further back only for a negative angle, 1 and 3 only for a positive
            // one.
            switch (stack.base_point)
            {
                case 0:
                    {
                        bottom_line = stack.x_pos - (long)spk_size.width;
                        if (stack.angle >= 0)
                        {
                            behind = bottom_line;
                        }
                        else
                        {
                            behind = bottom_line - v;
                        }
                        break;
                    }
                case 1:
                    {
                        bottom_line = stack.x_pos - (long)spk_size.width;
                        if (stack.angle <= 0)
                        {
                            behind = bottom_line;
                        }
                        else
                        {
                            behind = bottom_line - v;
                        }
                        break;
                    }
                case 2:
                    {
                        bottom_line = stack.x_pos;
                        if (stack.angle >= 0)
                        {
                            behind = bottom_line;
                        }
                        else
                        {
                            behind = bottom_line - v;
                        }
                        break;
                    }
                case 3:
                    {
                        bottom_line = stack.x_pos;
                        if (stack.angle <= 0)
                        {
                            behind = bottom_line;
                        }
                        else
                        {
                            behind = bottom_line - v;
                        }
                        break;
                    }
                default:
                    {
                        // Any other base_point yields no blank.
                        return 0;
                    }
            }

            // Only the part below zero counts: base 0, x_pos 500, width 400 and angle -30° give
            // 100 - 600 = -500 and a result of 500, while a behind of 0 or more gives 0.
            if (behind >= 0) { return 0; }
            else { return (-1) * 1 * behind; }
        }

        /// <summary>
        /// 先頭ユニットの位置を取得します
        /// </summary>
        /// <param name="stack">GUI上のスタック情報</param>
        /// <param name="spk_contents">スピーカーの情報</param>
        /// <param name="unit_num">スタックしているユニット数</param>
        /// <returns>スタックしているユニットの前/下/後/上</returns>
        public static Point CalcFirstDriverUnitPosition(SteeringEnvStackTAG stack, SpeakerUnitContentsParameterTAG spk_contents, int unit_num)
        {
            double x, y;
            // Distance from the first to the last driver, for example 200 × (4 - 1) = 600; the
            // bottom-based cases add it to y.
            double drivers_span = spk_contents.driver_units_distance * (unit_num - 1);
            switch (stack.base_point)
            {
                case 0:
                    x = spk_contents.FrontTopOffset.x_pos;
                    y = spk_contents.FrontTopOffset.y_pos;
                    break;
                case 1:
                    x = spk_contents.FrontBottomOffset.x_pos;
                    y = spk_contents.FrontBottomOffset.y_pos + drivers_span;
                    break;
                case 2:
                    x = spk_contents.BackTopOffset.x_pos;
                    y = spk_contents.BackTopOffset.y_pos;
                    break;
                case 3:
                    x = spk_contents.BackBottomOffset.x_pos;
                    y = spk_contents.BackBottomOffset.y_pos + drivers_span;
                    break;
                default:
                    // A base_point outside 0 to 3 throws instead of returning a value.
                    throw new ArgumentException();
            }

            double angle = SteeringUtilityProcessor.deg2rad(stack.angle);

            // Rotates the offset counter-clockwise by the stack angle; for example (100, 0) at 90°
            // becomes about (0, 100).
            double tmp_x = x * Math.Cos(angle) - y * Math.Sin(angle);
            double tmp_y = x * Math.Sin(angle) + y * Math.Cos(angle);

            // The rotated offset is then moved to the stack origin.
            double ret_x = stack.x_pos + tmp_x;
            double ret_y = stack.y_pos + tmp_y;
            return new Point(ret_x, ret_y);
        }

        /// <summary>
        /// 1mmあたりのピクセル数を算出します
        /// </summary>
        /// <param name="map_horizontal_size">スピーカーマップの横幅(px)</param>
        /// <param name="space_width">スピーカーの周波数特性の横幅</param>
        /// <param name="behind_blank">後ろの空白の大きさ(mm)</param>
        /// <returns>算出した1mmあたりのピクセル数</returns>
        public static double CalcPixelPerMilliMeter(Int64 map_horizontal_size, Int64 space_width, Int64 behind_blank)
        {
            // Returns 0 for bad sizes, and callers dividing by this result then get infinity or
            // NaN.
            if (space_width <= 0 || behind_blank < 0) { return 0; }
            // Example: 1000 px over 4500 mm of space plus 500 mm behind gives 0.2 px per mm.
            return (double)map_horizontal_size / (space_width + behind_blank);
        }

        /// <summary>
        /// 仰角による垂直方向のオフセットを算出します(mm)
        /// </summary>
        /// <param name="pixel_per_mm">1mmあたりのピクセル数</param>
        /// <param name="horizontal_offset_pixels">横方向のオフセット(px)</param>
        /// <returns>算出した垂直方向のオフセット(mm)</returns>
        public static Int64 CalcVirticalOffsetMilliMeter(double pixel_per_mm, Int64 horizontal_offset_pixels)
        {
            // Pixels divided by pixels per millimetre, truncated toward zero; 50 px at 0.2 gives
            // 250.
            return (Int64)(horizontal_offset_pixels / pixel_per_mm);
        }

        /// <summary>
        /// ピクセルから空間高さを算出します(mm)
        /// </summary>
        /// <param name="pixel_per_mm">1mmあたりのピクセル数</param>
        /// <param name="map_virtical_size">垂直方向のスピーカーマップのサイズ(px)</param>
        /// <param name="virtical_offset">垂直方向のオフセット(mm)</param>
        /// <returns>算出した描画サイズ(mm)</returns>
        public static Int64 CalcSpaceHeight(double pixel_per_mm, Int64 map_virtical_size, Int64 virtical_offset)
        {
            // The offset is added to the pixel size before scaling, for example (400 + 50) / 0.2 =
            // 2250.
            return (Int64)((map_virtical_size + virtical_offset) / pixel_per_mm);
        }

        /// <summary>
        /// ユニット座標を算出します
        /// </summary>
        /// <param name="basePoint">ベース座標</param>
        /// <param name="behind_blank">後ろの空白</param>
        /// <param name="map_height">マップの高さ(px)</param>
        /// <param name="pixel_per_mm">1mmあたりのピクセル数</param>
        /// <param name="units_distance">ユニット間の距離</param>
        /// <param name="stack_angle">スタックの角度</param>
        /// <param name="unit_num">ユニット数</param>
        /// <returns>ユニット座標</returns>
        public static List<Point> CalcUnitsPosition(Point basePoint, double behind_blank, double map_height,
            double pixel_per_mm, Int64 units_distance, Int64 stack_angle, int unit_num)
        {
            // With both checks passed, the list always holds at least the base point.
            if (units_distance <= 0 || unit_num <= 0) { throw new ArgumentException(); }

            List<Point> ret_value = new List<Point>();
            //後ろの空白分だけ座標をずらす
            double x = basePoint.X + behind_blank;
            double y = basePoint.Y;

            Point p;

            p = new Point();
            p.X = x * pixel_per_mm;
            p.Y = y * pixel_per_mm;
            // Flips y against map_height so that larger heights end up nearer the top of the map.
            p.Y = map_height - p.Y;

            ret_value.Add(p);
            double d2r = SteeringUtilityProcessor.deg2rad(stack_angle);
            for (int i = 1; i < unit_num; i++)
            {
                Point pt;
                pt = new Point();
                // Unit i sits i × units_distance along the stack direction: x grows with
                // sin(angle) and y drops with cos(angle), so at 0° the units go straight down, for
                // example a distance of 200 gives y, y-200, y-400 before scaling.
                pt.X = (x + units_distance * i * Math.Sin(d2r)) * pixel_per_mm;
                pt.Y = (y - units_distance * i * Math.Cos(d2r)) * pixel_per_mm;
                pt.Y = map_height - pt.Y;
                ret_value.Add(pt);
            }
            return ret_value;
        }

        /// <summary>
        /// 周波数のポイント位置を算出します
        /// </summary>
        /// <param name="freq">周波数</param>
        /// <param name="start_freq">先頭周波数。この周波数が周波数のポイントの先頭となる</param>
        /// <returns>周波数のポイント位置</returns>
        public static int CalcFrequencyIndex(uint freq, int start_freq)
        {
            // Gives 160 index steps per decade of frequency, 160·log10(freq/start_freq), truncated
            // toward zero; 1000 from a start of 100 gives 160, and a freq below start_freq gives a
            // negative index.
            double tmp = 160 * Math.Log10(freq) - 160 * Math.Log10(start_freq);
            return (int)tmp;
        }

        #endregion
    }
}
