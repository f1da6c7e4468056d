/*
 * Turns a group number given as an int into one of nine background brushes. No group gets its own
 * brush, and the sixteen groups D01 to D16 share eight brushes, so a group and the group eight
 * places later look the same. The brushes come from the application resources once, when the
 * class's static fields are initialized. A value that is not an int, or an int that matches no
 * Grouping member, gives DependencyProperty.UnsetValue, and converting back is not supported.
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
    /// グループヘッダを変換するコンバータです。
    /// </summary>
    [ValueConversion(typeof(int), typeof(Brush))]
    internal sealed class GroupingBackgroundConverter : IValueConverter
    {
        /// <summary>
        /// グループを背景に変換する。
        /// </summary>
        /// <param name="value">値。</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">パラメータ。</param>
        /// <param name="culture">表示文化情報。</param>
        /// <returns>変換した値。</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast yields null for a null value or for anything that is not a boxed int.
            // That skips the switch and ends in UnsetValue below.
            int? grouping = value as int?;
            if (grouping != null)
            {
                // The cast keeps any integer, whether or not it is named; unnamed values are
                // caught by the default case.
                Grouping enumValue = (Grouping)grouping;
                switch (enumValue)
                {
                    // 何もなし
                    case Grouping.None:
                        return _grouping0;
                    // グループの一番目
                    case Grouping.D01:
                    // Example: a value equal to Grouping.D09 takes this case together with D01 and
                    // gets the first group colour, exactly as D01 does.
                    case Grouping.D09:
                        return _grouping1;
                    // グループの二番目
                    case Grouping.D02:
                    case Grouping.D10:
                        return _grouping2;
                    // グループの三番目
                    case Grouping.D03:
                    case Grouping.D11:
                        return _grouping3;
                    // グループの四番目
                    case Grouping.D04:
                    case Grouping.D12:
                        return _grouping4;
                    // グループの五番目
                    case Grouping.D05:
                    case Grouping.D13:
                        return _grouping5;
                    // グループの六番目
                    case Grouping.D06:
                    case Grouping.D14:
                        return _grouping6;
                    // グループの七番目
                    case Grouping.D07:
                    case Grouping.D15:
                        return _grouping7;
                    // グループの八番目
                    case Grouping.D08:
                    case Grouping.D16:
                        // D08 and D16 complete the cycle of eight colours with the eighth brush.
                        return _grouping8;
                    default:
                        return DependencyProperty.UnsetValue;
                }
            }
            // Reached only when the value was not an int.
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// 背景をグループに変換する。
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

        /// <summary>グループごとの背景ブラシです。</summary>
        readonly static Brush _grouping0 = Application.Current.TryFindResource("Brush_IconGroupBackground0") as Brush;
        /// <summary>
        /// Brush 0 is kept for Grouping.None, and brushes 1 to 8 serve the group pairs. Any of them
        /// is null if its key is missing or the resource is not a Brush, and the target then gets
        /// no background.
        /// </summary>
        readonly static Brush _grouping1 = Application.Current.TryFindResource("Brush_IconGroupBackground1") as Brush;
        readonly static Brush _grouping2 = Application.Current.TryFindResource("Brush_IconGroupBackground2") as Brush;
        readonly static Brush _grouping3 = Application.Current.TryFindResource("Brush_IconGroupBackground3") as Brush;
        readonly static Brush _grouping4 = Application.Current.TryFindResource("Brush_IconGroupBackground4") as Brush;
        readonly static Brush _grouping5 = Application.Current.TryFindResource("Brush_IconGroupBackground5") as Brush;
        readonly static Brush _grouping6 = Application.Current.TryFindResource("Brush_IconGroupBackground6") as Brush;
        readonly static Brush _grouping7 = Application.Current.TryFindResource("Brush_IconGroupBackground7") as Brush;
        readonly static Brush _grouping8 = Application.Current.TryFindResource("Brush_IconGroupBackground8") as Brush;
    }
}
