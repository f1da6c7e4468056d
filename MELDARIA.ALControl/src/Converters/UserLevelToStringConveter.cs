/*
 * Turns a user level value into its display caption for WPF bindings: the value's text is parsed
 * as a UserLevelType, its numeric value is looked up among the InfraConstant.UserLevels pairs, and
 * the matching caption is returned; converting back is not supported.
 */
using System;
using System.Linq;
using System.Windows.Data;

using MELDARIA.ALControl.Infrastructure;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Converters
{
   [ValueConversion(typeof(UserLevelType), typeof(string))]
   internal sealed class UserLevelToStringConveter : IValueConverter
   {
      public object Convert(object value, Type targetType,
         object parameter, System.Globalization.CultureInfo culture)
      {
         if (value == null)
            return string.Empty;

         UserLevelType userLevel;
         if (!Enum.TryParse(value.ToString(), out userLevel))
            return string.Empty;

         var captionPair = from pair in InfraConstant.UserLevels
                           where pair.Key == (int)userLevel
                           select pair.Value;
         // SingleOrDefault yields null when no pair has the key and throws if two pairs share it.
         return captionPair.SingleOrDefault();
      }

      public object ConvertBack(object value, Type targetType,
         object parameter, System.Globalization.CultureInfo culture)
      {
         throw new NotSupportedException();
      }
   }
}
