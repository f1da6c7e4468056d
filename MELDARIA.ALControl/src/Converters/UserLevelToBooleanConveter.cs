/*
 * Maps a security level to a bool for bindings: true means authorized, false means the
 * UnAuthorized level. ConvertBack turns true into the Authorized level and false into the
 * UnAuthorized level, both built from UserLevelType values cast through short to SecurityLevel.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Converters
{
    /// <summary>
    /// ユーザーレベルをbool型に変換するコンバーターです
    ///     入力型:UserLevelType
    ///     出力型:Boolean
    /// </summary>
    [ValueConversion(typeof(UserLevelType), typeof(bool))]
    internal sealed class UserLevelToBooleanConveter : IValueConverter
    {
        /// <summary>
        /// 変換処理
        /// </summary>
        /// <param name="value">変換するユーザーレベル</param>
        /// <param name="targetType">ターゲットタイプ</param>
        /// <param name="parameter">アクションパラメータ</param>
        /// <param name="culture">カルチャー情報</param>
        /// <returns>変換後の値</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // Returning UnsetValue makes the binding use its FallbackValue, or the target's
                // default when none is set.
                return DependencyProperty.UnsetValue;
            }

            // Equals on a boxed enum is true only for the same enum type and value. The input must
            // therefore be a SecurityLevel: every other SecurityLevel, including undefined
            // numbers, gives true.
            return !value.Equals((SecurityLevel)(short)UserLevelType.UnAuthorized);
        }

        /// <summary>
        /// 逆方向への変換処理
        /// </summary>
        /// <param name="value">ターゲットの値</param>
        /// <param name="targetType">ターゲットのタイプ</param>
        /// <param name="parameter">アクションパラメータ</param>
        /// <param name="culture">カルチャー情報</param>
        /// <returns>変換後の値</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed bool; null or any other type makes the unboxing cast
            // throw.
            return (bool)value ? (SecurityLevel)(short)UserLevelType.Authorized : (SecurityLevel)(short)UserLevelType.UnAuthorized;
        }
    }
}
