/*
 * Turns an InputSelectedChannelType value into its localized label from UIResources for display
 * through a WPF binding. Convert maps each of the eight named channel members to its own resource
 * string and maps null to an empty string. ConvertBack turns nothing back into a channel type.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Converters
{
    /// <summary>
    /// <see cref="InputSelectedChannelType"/>を文字列に変換するコンバータです。
    /// </summary>
    [ValueConversion(typeof(InputSelectedChannelType), typeof(String))]
    public sealed class InputSelectedChannelTypeToStringConverter : IValueConverter
    {
        #region IValueConverter メンバー

        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo culture)
        {
            // A null source value, as from an unset binding source, shows as empty text instead of
            // reaching the cast below.
            if (value == null)
            {
                return String.Empty;
            }

            // A non-null value of an unrelated type makes this unboxing cast throw
            // InvalidCastException.
            var channelType = (InputSelectedChannelType)value;

            String str;
            switch (channelType)
            {
                case InputSelectedChannelType.Analog1:
                    str = UIResources.ViewInputSelectorRadioAnalog1;
                    break;

                case InputSelectedChannelType.Analog2:
                    str = UIResources.ViewInputSelectorRadioAnalog2;
                    break;

                case InputSelectedChannelType.CobraNet1:
                    str = UIResources.ViewInputSelectorRadioCobraNet1;
                    break;

                case InputSelectedChannelType.CobraNet2:
                    str = UIResources.ViewInputSelectorRadioCobraNet2;
                    break;

                case InputSelectedChannelType.CobraNet3:
                    str = UIResources.ViewInputSelectorRadioCobraNet3;
                    break;

                case InputSelectedChannelType.CobraNet4:
                    str = UIResources.ViewInputSelectorRadioCobraNet4;
                    break;

                case InputSelectedChannelType.MixOut1:
                    str = UIResources.ViewInputSelectorRadioMixOut1;
                    break;

                case InputSelectedChannelType.MixOut2:
                    str = UIResources.ViewInputSelectorRadioMixOut2;
                    break;

                // Any value outside the eight named members, such as an undefined number cast to
                // the enum, is shown as empty text.
                default:
                    str = String.Empty;
                    break;
            }
            return str;
        }

        public object ConvertBack(Object value,
                                  Type targetType,
                                  Object parameter,
                                  CultureInfo culture)
        {
            // Returns null for every input, so no channel type is ever recovered from the text.
            return null;
        }

        #endregion IValueConverter メンバー
    }
}
