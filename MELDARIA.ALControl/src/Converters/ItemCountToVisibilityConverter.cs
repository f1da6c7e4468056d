/*
 * Maps a numeric count to Visibility for WPF bindings. The binding value is the count and the
 * converter parameter is the threshold. The result is Visible only when both parse as Int32 and
 * the count is at least the threshold. Missing or unparsable input gives Collapsed, and converting
 * back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MELDARIA.ALControl.Converters
{
    /// <summary>アイテムのカウントと<see cref="Visibility"/>間を変換するクラス。</summary>
    [ValueConversion(typeof(int), typeof(Visibility))]
    internal sealed class ItemCountToVisibilityConverter : IValueConverter
    {
        #region Public Method

        /// <summary>ソースの値の変換を試みます。</summary>
        /// <param name="value">バインド ソースによって生成された値。</param>
        /// <param name="targetType">バインド ターゲットのプロパティの型。</param>
        /// <param name="parameter">使用するコンバーター パラメーター。</param>
        /// <param name="culture">コンバーターで使用するカルチャ。</param>
        /// <returns>変換された値。</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a parameter there is no threshold to compare against, so the element stays
            // hidden rather than shown by default.
            if (value == null || parameter == null)
            {
                return Visibility.Collapsed;
            }

            int count;
            // Parsing the ToString text lets the converter accept an int, a boxed number or
            // numeric text. A non-integer such as "2.5" fails here and collapses the element.
            if (Int32.TryParse(value.ToString(), out count) == false)
            {
                return Visibility.Collapsed;
            }

            int threshold;
            if (Int32.TryParse(parameter.ToString(), out threshold) == false)
            {
                return Visibility.Collapsed;
            }

            // The threshold is inclusive: with parameter "1", a count of 1 shows the element and 0
            // hides it.
            return count >= threshold ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>ターゲットの値の変換を試みます。</summary>
        /// <param name="value">ターゲットによって生成された値。</param>
        /// <param name="targetType">返されるオブジェクトの型。</param>
        /// <param name="parameter">使用するコンバーター パラメーター。</param>
        /// <param name="culture">コンバーターで使用するカルチャ。</param>
        /// <returns>変換された値。</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way only, so any binding that writes back through it raises
            // this exception.
            throw new NotSupportedException();
        }

        #endregion
    }
}
