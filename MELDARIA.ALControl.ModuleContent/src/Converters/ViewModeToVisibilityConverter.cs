/*
 * Maps a Boolean view-mode value to Visibility, with the binding parameter choosing the polarity,
 * so one flag can show one element and hide its counterpart.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using MELDARIA.ALControl.ModuleContent;

namespace MELDARIA.ALControl.ModuleContent.Converters
{
	[ValueConversion(typeof (Boolean), typeof (Visibility))]
	internal sealed class ViewModeToVisibilityConverter : IValueConverter
	{
		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			if (value == null || parameter == null)
				return Visibility.Collapsed;
			Boolean returnValue;
			if (!Boolean.TryParse(value.ToString(), out returnValue))
				return Visibility.Collapsed;
			// Parameter "ViewBox" shows the element on true, and any other parameter inverts this;
			// for example, false with "List" gives Visible. Null or unparseable input collapses.
			if ("ViewBox".Equals(parameter.ToString()))
				return returnValue ? Visibility.Visible : Visibility.Collapsed;
			return returnValue ? Visibility.Collapsed : Visibility.Visible;
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
