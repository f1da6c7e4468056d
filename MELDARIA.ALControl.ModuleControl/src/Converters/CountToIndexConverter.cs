using System;
using System.Windows.Data;

namespace MELDARIA.ALControl.ModuleControl.Converters
{
    /// <summary>
    /// 総数をインデックスに変換するコンバーター
    /// </summary>
    [ValueConversion(typeof(Int32), typeof(Int32))]
    internal sealed class CountToIndexConverter : IValueConverter
    {
        /// <summary>
        /// Convert コンバート
        /// </summary>
        /// <param name="value">　バインディング値</param>
        /// <param name="targetType">共通タイプ無視</param>
        /// <param name="parameter">共通パラメータ 無視</param>
        /// <param name="culture">共通言語カルチャー 無視</param>
        /// <returns>変換値</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null becomes an empty string, which fails the parse below and so yields -1.
            string valueText = (value ?? string.Empty).ToString();

            int count;

            // Unparseable or negative counts give -1, the "no selection" index for a selector.
            if (!int.TryParse(valueText, out count) || count < 0)
            {
                return -1;
            }

            // Maps a count to the last index, e.g. 5 becomes 4; a count of 0 still gives 0 rather
            // than -1.
            int index = (count > 0) ? count - 1 : 0;

            // A double target (a Slider's Maximum) takes no boxed Int32 from a converter.
            return targetType == typeof(double) ? (object)(double)index : index;
        }

        /// <summary>
        /// ConvertBack 変換値を逆変換
        /// </summary>
        /// <param name="value">バインディング値</param>
        /// <param name="targetType">共通タイプ無視</param>
        /// <param name="parameter">共通パラメータ 無視</param>
        /// <param name="culture">　共通言語カルチャー 無視</param>
        /// <returns>バインディング値</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
