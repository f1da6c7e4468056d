/*
 * Maps a ControlBackground value to one of six brushes for a one-way WPF binding. The brushes are
 * looked up by resource key in the application's resources when the class's static fields are
 * initialized, and every conversion then shares them. A background with no brush, or any value
 * that is not a ControlBackground, yields DependencyProperty.UnsetValue, so the binding falls back
 * to its fallback or default value. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using MELDARIA.ALControl.ModuleControl.Common;

namespace MELDARIA.ALControl.ModuleControl.Converters
{
    /// <summary>
    /// 背景種別をブラシに変換するコンバータです。
    /// </summary>
    [ValueConversion(typeof(ControlBackground), typeof(Brush))]
    internal sealed class ControlBackgroundConverter : IValueConverter
    {
        /// <summary>
        /// 背景種別をブラシに変換する。
        /// </summary>
        /// <param name="value">値。</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">パラメータ。</param>
        /// <param name="culture">表示文化情報。</param>
        /// <returns>変換した値。</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or a value of any other type, such as a plain int, fails this test, so
            // the binding gets UnsetValue instead of an invalid-cast exception.
            if (!(value is ControlBackground))
            {
                return DependencyProperty.UnsetValue;
            }

            ControlBackground background = (ControlBackground)value;
            switch (background)
            {
                case ControlBackground.None:
                    // None gives no brush: UnsetValue leaves the property at the binding's
                    // fallback or default value instead of painting a background.
                    return DependencyProperty.UnsetValue;
                case ControlBackground.Default:
                    return _default;
                case ControlBackground.Stack:
                    return _stack;
                case ControlBackground.Speaker:
                    return _speaker;
                case ControlBackground.StackFailure:
                    return _stackFailure;
                case ControlBackground.SpeakerFailure:
                    return _speakerFailure;
                case ControlBackground.CobraNetRouting:
                    return _cobraNetRouting;
                // An integer cast to the enum that matches no listed member ends up here.
                default:
                    return DependencyProperty.UnsetValue;
            }
        }

        /// <summary>
        /// ブラシを背景種別に変換する。
        /// </summary>
        /// <param name="value">値。</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">パラメータ。</param>
        /// <param name="culture">表示文化情報。</param>
        /// <returns>変換した値。</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>背景種別ごとのブラシです。</summary>
        readonly static Brush _default = Application.Current.TryFindResource("2012C_SemiDarkGrayBrush") as Brush;
        /// <summary>
        /// Each brush is null when its key is missing from the application resources or the
        /// resource is not a Brush, and a null brush reaches the target as no background. The
        /// lookup runs once, so Application.Current must exist by then, and later resource changes
        /// are not picked up.
        /// </summary>
        readonly static Brush _stack = Application.Current.TryFindResource("Brush_BackgroundStackSelected") as Brush;
        readonly static Brush _speaker = Application.Current.TryFindResource("Brush_BackgroundSpeakerSelected") as Brush;
        readonly static Brush _stackFailure = Application.Current.TryFindResource("Brush_BackgroundStackSelectedFailure") as Brush;
        readonly static Brush _speakerFailure = Application.Current.TryFindResource("Brush_BackgroundSpeakerSelectedFailure") as Brush;
        readonly static Brush _cobraNetRouting = Application.Current.TryFindResource("Brush_BackgroundCobraNetRoutingSelected") as Brush;
    }
}
