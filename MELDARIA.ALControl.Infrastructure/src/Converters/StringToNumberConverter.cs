using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MELDARIA.ALControl.Infrastructure.Converters
{
    /// <summary>
    /// <see cref="String"/>を<see cref="Double"/>へ変換するためのコンバータです。
    /// </summary>
    [ValueConversion(typeof(Double), typeof(String))]
    public sealed class StringToNumberConverter
        : IValueConverter
    {
        /// <summary>
        /// 指定の<see cref="Object"/>から対応する<see cref="Double"/>へ変換を行います。
        /// </summary>
        /// <param name="value">変換する<see cref="Object"/>インスタンス。</param>
        /// <param name="targetType">生成する<see cref="Object"/>の型。</param>
        /// <param name="parameter">処理に必要なパラメータ。</param>
        /// <param name="culture">ローケーション。</param>
        /// <returns>正常終了した場合、変換後のオブジェクトインスタンス。異常終了した場合、0。</returns>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // 変換に失敗しても問題ないので、既定値を返す.
            if (value == null)
            {
                // Returned as a Double so the bound target always receives a number, never null.
                return 0.0;
            }

            Double result;
            // A string that cannot be parsed leaves result at 0, so "abc" and "0" both give 0.0;
            // the current thread culture decides the decimal mark, not the culture argument.
            Double.TryParse(value.ToString(), out result);
            return result;
        }


        /// <summary>
        /// 指定の<see cref="Object"/>から対応する<see cref="String"/>へ変換を行います。
        /// </summary>
        /// <param name="value">変換する<see cref="Double" />インスタンス。</param>
        /// <param name="targetType">生成するオブジェクトの型。</param>
        /// <param name="parameter">処理に必要なパラメータ。</param>
        /// <param name="culture">ローケーション。</param>
        /// <returns>正常終了した場合、変換後のオブジェクトインスタンス。異常終了した場合、空文字列。</returns>
        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // 変換に失敗しても問題ないので、既定値を返す.
            if (value == null)
            {
                return String.Empty;
            }

            // Uses the value's own ToString with the current culture, so 1.5 may show as "1,5" on
            // some machines.
            return value.ToString();
        }
    }
}
