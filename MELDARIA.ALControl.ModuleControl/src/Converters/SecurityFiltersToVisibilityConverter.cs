/*
 * Picks, from a bound list of security filters, the one whose category matches the converter
 * parameter and turns its level into a visibility. The element shows when ProtectInfo does not
 * allow the operation and collapses when it does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.ModuleControl.Converters
{
    /// <summary>
    /// 一連の保護情報からパラメータの種別に対応した可視性を返すコンバーター
    /// </summary>
    [ValueConversion(typeof(IEnumerable<SecurityFilterEntity>), typeof(Visibility))]
    internal sealed class SecurityFiltersToVisibilityConverter : IValueConverter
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
            var filters = value as IEnumerable<SecurityFilterEntity>;
            // A parameter that is not a SecurityCategory leaves targetCategory null.
            var targetCategory = parameter as SecurityCategory?;

            if (filters == null)
            {
                // UnsetValue makes the binding behave as if the converter produced no value, so
                // its fallback or default applies.
                return DependencyProperty.UnsetValue;
            }

            // Single needs exactly one filter with this category; none or several throw
            // InvalidOperationException.
            var targetFilter = filters.Single(filter => filter.Category == targetCategory);
            return ProtectInfo.IsOperationAllowed(targetFilter.Level) ? Visibility.Collapsed : Visibility.Visible;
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
            // Values cannot be converted back, so a binding that writes back gets
            // NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
