using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.ModuleControl.Converters
{
    /// <summary>レイテンシ種別から文字列にコンバートするコンバータです。</summary>
    [ValueConversion(typeof(CobraNetLatencyKind), typeof(string))]
    internal sealed class CobraNetLatencyToStringConveter : IValueConverter
    {
        /// <summary>
        /// レイテンシ種別から文字列に変換します。
        /// </summary>
        /// <param name="value">コンバータに渡されたバインディング ソースの値</param>
        /// <param name="targetType">コンバータがバインディング ソースの値を変換する先の型。</param>
        /// <param name="parameter">プロパティで使用するコンバータ パラメータ。</param>
        /// <param name="culture">コンバータで使用するカルチャ。</param>
        /// <returns>変換された文字列。変換できない場合は空文字列。</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null becomes an empty string, so the label shows blank instead of falling back.
            if (value == null)
            {
                return string.Empty;
            }

            CobraNetLatencyKind outValue;
            // Parsing goes through ToString, so it accepts both enum values and their names as
            // strings; numeric strings also parse, even ones not defined in the enum.
            if (!Enum.TryParse(value.ToString(), out outValue))
            {
                return string.Empty;
            }

            string ret = string.Empty;
            switch (outValue)
            {
                // The cases run from Ms133 (shortest) up; order does not matter because every case ends
                // in break.
                case CobraNetLatencyKind.Ms133:
                    ret = UIResources.DialogCobraNetParameterLength3;
                    break;
                case CobraNetLatencyKind.Ms267:
                    ret = UIResources.DialogCobraNetParameterLength2;
                    break;
                case CobraNetLatencyKind.Ms533:
                    ret = UIResources.DialogCobraNetParameterLength1;
                    break;
                // Any value that parses but is not one of the three listed kinds displays as
                // Ms533 (the first length).
                default:
                    ret = UIResources.DialogCobraNetParameterLength1;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// 文字列からレイテンシ種別に変換します。
        /// </summary>
        /// <param name="value">コンバータ ターゲットから渡されたバインディング ソースの値。</param>
        /// <param name="targetType">コンバータからバインディング ソースの値を変換する対象の型。</param>
        /// <param name="parameter">プロパティで使用するコンバータ パラメータ。</param>
        /// <param name="culture">コンバータで使用するカルチャ。</param>
        /// <returns>サポートされていません。</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding is one-way only; write-back throws.
            throw new NotSupportedException();
        }
    }
}
