/*
 * Puts the localized name of a SteeringDistanceUnit into a format string passed as the
 * ConverterParameter. For example, the parameter "Distance ({0})" with Meter yields "Distance ("
 * followed by UIResources.TextMeters and ")". Conversion works one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.AppParameterSection;

namespace MELDARIA.ALControl.Infrastructure.Converters
{
    /// <summary>
    /// <see cref="SteeringDistanceUnit"/>列挙体の単位を、書式文字列に埋め込んで文字列に変換するコンバータです。
    /// </summary>
    [ValueConversion(typeof(SteeringDistanceUnit), typeof(String))]
    public sealed class UnitToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public Object Convert(Object value,
                              Type targetType,
                              Object parameter,
                              CultureInfo culture)
        {
            // ConverterParameterが書式文字列でなければ、バインディングを正しく構成していない
            var format = parameter as String;
            if (format == null)
            {
                // UnsetValue makes the binding fall back to its FallbackValue or the target's
                // default value instead of showing text.
                return DependencyProperty.UnsetValue;
            }

            // 値が列挙体でなければ、書式文字列をそのまま返す。
            if (!(value is SteeringDistanceUnit))
            {
                return format;
            }




            string unitStr;
            switch ((SteeringDistanceUnit)value)
            {
                case SteeringDistanceUnit.Meter:
                    unitStr = UIResources.TextMeters;
                    break;
                case SteeringDistanceUnit.Feet:
                    unitStr = UIResources.TextFeet;
                    break;
                default:
                    // An unknown unit formats as an empty string, so the "{0}" placeholder simply
                    // disappears from the result.
                    unitStr = String.Empty;
                    break;
            }
            // The format may refer only to index 0; a placeholder such as {1} makes String.Format
            // throw FormatException.
            return String.Format(format, unitStr);
        }

        public Object ConvertBack(Object value,
                                  Type targetType,
                                  Object parameter,
                                  CultureInfo culture)
        {
            // The binding must be one-way, since any attempt to write back throws.
            throw new NotSupportedException();
        }

        #endregion IValueConverter Members
    }
}
