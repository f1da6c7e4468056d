/*
 * Two one-way WPF binding converters that turn model values into display text: one maps a
 * communication status enum to a localized resource string, the other formats a nullable date-time
 * and treats DateTime.MinValue and DateTime.MaxValue as markers with their own resource strings.
 * Neither throws on unexpected input; each returns string.Empty or a placeholder instead. Both
 * throw NotSupportedException from ConvertBack, so they can only be used in bindings that never
 * write back to the source.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControl.Infrastructure.Properties;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.ALControl.Infrastructure.Models;

namespace MELDARIA.ALControl.Converters
{
    //------------------------------------------------------------------------------
    /// <summary>	ステータス種別を文字列に変換するコンバータ。 </summary>
    //------------------------------------------------------------------------------
    [ValueConversion(typeof(CommunicationEntityBase.StatusKind), typeof(string))]
    internal sealed class StatusKindToStringConveter : IValueConverter
    {
        //--------------------------------------------------------------------------
        /// <summary>
        /// 値を変換する。
        /// </summary>
        /// <param name="value">変換する値</param>
        /// <param name="targetType">変換後の型</param>
        /// <param name="parameter">コンバーターパラメータ</param>
        /// <param name="culture">カルチャ情報</param>
        /// <returns>
        /// 変換後の値
        /// </returns>
        //--------------------------------------------------------------------------
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null binding source, such as a property not yet set, shows as empty text rather
            // than failing.
            if (value == null)
            {
                return string.Empty;
            }

            // Parsing the ToString text accepts either a boxed StatusKind, through its member
            // name, or a numeric value. For example, an int 2 becomes "2" and parses to
            // (StatusKind)2 even if no member has that value. Such a value then falls through to
            // the default branch of the switch.
            CommunicationEntityBase.StatusKind status;
            if (!Enum.TryParse<CommunicationEntityBase.StatusKind>(value.ToString(), out status))
            {
                return string.Empty;
            }

            // Only four statuses have display text. Any other value, including a member not listed
            // in this switch, yields an empty string.
            switch (status)
            {
                case CommunicationEntityBase.StatusKind.Completed:
                    return UIResources.DialogCommunicationCompleted;
                case CommunicationEntityBase.StatusKind.Match:
                    return UIResources.DialogCommunicationMatch;
                case CommunicationEntityBase.StatusKind.Unmatch: 
                    return UIResources.DialogCommunicationUnmatch;
                case CommunicationEntityBase.StatusKind.Updating:
                    return UIResources.DialogCommunicationUpdating;
                default:
                    return string.Empty;
            }
        }
        
        //--------------------------------------------------------------------------
        /// <summary>
        /// 値を逆変換する。
        /// </summary>
        /// <exception cref="T:System.NotSupportedException">
        /// サポートされていない場合</exception>
        //--------------------------------------------------------------------------
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one-way: a binding that writes back through this converter gets this
            // exception.
            throw new NotSupportedException();
        }
    }

    //------------------------------------------------------------------------------
    /// <summary>	日時を出力するコンバータ </summary>
    //------------------------------------------------------------------------------
    [ValueConversion(typeof(DateTime?), typeof(string))]
    internal sealed class DateTimeToStringConverter : IValueConverter
    {
        //--------------------------------------------------------------------------
        /// <summary>
        /// 値を変換する。
        /// </summary>
        /// <param name="value">変換する値</param>
        /// <param name="targetType">変換後の型</param>
        /// <param name="parameter">コンバーターパラメータ</param>
        /// <param name="culture">カルチャ情報</param>
        /// <returns>
        /// 変換後の値
        /// </returns>
        //--------------------------------------------------------------------------
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string datetimeString;
            // The as-cast yields null both for a null source and for any value that is not a boxed
            // DateTime, so both cases get the dash placeholder.
            DateTime? target = value as DateTime?;

            if (target == null)
            {
                datetimeString = "--------";
            }
            else if (target == DateTime.MinValue)
            {
                // MinValue and MaxValue are compared before any formatting, so these two extremes
                // never reach the formatter and show their own resource text instead.
                datetimeString = UIResources.DialogCommunicationDateNotSaved;
            }
            else if (target == DateTime.MaxValue)
            {
                datetimeString = UIResources.DialogCommunicationDateIdUpdated;
            }
            else
            {
                // Short date and long time are joined by one space. Both are formatted with the
                // thread's current culture, not with the culture argument passed to Convert.
                datetimeString = target.Value.ToShortDateString() + " " + target.Value.ToLongTimeString();
            }

            return datetimeString;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 値を逆変換する。
        /// </summary>
        /// <exception cref="T:System.NotSupportedException">
        /// サポートされていない場合</exception>
        //--------------------------------------------------------------------------
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
