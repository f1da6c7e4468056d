/*
 * Turns a DirectionKind into its localized label for display. The value is parsed from its string
 * form, so either an enum value or its name such as "PcToUnit" works. A null value, an unparsable
 * value or a kind with no case gives an empty string. Conversion is one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Converters
{
    /// <summary>
    /// 列挙型DirectionKindから文字列に変換するコンバータです。
    /// </summary>
    [ValueConversion(typeof(CommunicationEntityBase.DirectionKind), typeof(string))]
    internal sealed class DirectionKindToStringConveter : IValueConverter
    {
        #region IValueConverter メンバ

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            CommunicationEntityBase.DirectionKind directionKind;
            // TryParse also accepts numeric text, so "1" maps to the member whose value is 1; an
            // undefined number still parses but matches no case and yields the empty text.
            if (!Enum.TryParse<CommunicationEntityBase.DirectionKind>(value.ToString(), out directionKind))
            {
                return string.Empty;
            }

            string text = string.Empty;
            switch (directionKind)
            {
                case CommunicationEntityBase.DirectionKind.None:
                    text = UIResources.DialogCommunicationNoDirection;
                    break;
                case CommunicationEntityBase.DirectionKind.PcToUnit:
                    text = UIResources.DialogCommunicationPcToUnit;
                    break;
                case CommunicationEntityBase.DirectionKind.UnitToPc:
                    text = UIResources.DialogCommunicationUnitToPc;
                    break;
            }
            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter; a two-way binding throws here.
            throw new NotSupportedException();
        }
        #endregion
    }
}
