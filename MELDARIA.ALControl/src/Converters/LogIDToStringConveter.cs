/*
 * Turns a log filter ID into its display string for one-way WPF bindings. The value is converted
 * to text, parsed as LogFilterID, and its integer value is used as the key when searching
 * InfraConstant.LogFilterIDs.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControlLib.Entities;



namespace MELDARIA.ALControl.Converters
{
    /// <summary>
    /// ログIDを文字列に変換するコンバーターです
    ///     入力型:LogFilterID
    ///     出力型:String
    /// </summary>
    [ValueConversion(typeof(LogFilterID), typeof(string))]
    internal sealed class LogIDToStringConveter : IValueConverter
    {

        /// <summary>
        /// 変換処理
        /// </summary>
        /// <param name="value">変換するログ</param>
        /// <param name="targetType">ターゲットタイプ</param>
        /// <param name="parameter">アクションパラメータ</param>
        /// <param name="culture">カルチャー情報</param>
        /// <returns>変換後の値(文字列)</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            LogFilterID logID;

            // A null binding value shows as an empty string rather than failing.
            if (value == null)
            {
                return string.Empty;
            }

            // Going through ToString lets both a LogFilterID value and a name or numeric string
            // parse. A number the enum does not define still parses, and it then simply finds no
            // entry.
            if (!Enum.TryParse<LogFilterID>(value.ToString(), out logID))
            {
                return string.Empty;
            }

            // When no pair has the key, SingleOrDefault returns the default of the value type.
            // When more than one pair has the key, it throws.
            return
                InfraConstant.LogFilterIDs
                    .Where(pair => pair.Key == (int)logID)
                    .Select(pair => pair.Value)
                    .SingleOrDefault();
        }

        /// <summary>
        /// 逆方向への変換処理
        /// </summary>
        /// <param name="value">ターゲットの値</param>
        /// <param name="targetType">ターゲットのタイプ</param>
        /// <param name="parameter">アクションパラメータ</param>
        /// <param name="culture">カルチャー情報</param>
        /// <returns>変換後の値(文字列)</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back is not supported, so a two-way binding that pushes a value to the
            // source throws here.
            throw new NotSupportedException();
        }
    }
}
