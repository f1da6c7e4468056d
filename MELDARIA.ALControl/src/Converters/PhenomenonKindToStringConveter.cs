/*
 * One-way WPF converter that turns a PhenomenonKind into its localized label from UIResources. It
 * returns an empty string for null, unparsable or unhandled input.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Converters
{
	/// <summary>
	/// Phenomenon種別からStringにへ変換を行うコンバーター
	/// </summary>
	[ValueConversion(typeof(PhenomenonKind), typeof(string))]
	internal sealed class PhenomenonKindToStringConveter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return string.Empty;
			}

			PhenomenonKind type;

			// Parsing value.ToString() accepts the enum value, its name or a numeric string. A
			// number with no matching member still parses, but it falls through the switch and
			// yields an empty string.
			if (!Enum.TryParse<PhenomenonKind>(value.ToString(), out type))
			{
				return string.Empty;
			}

			// ノードの一致しているものを取得する
			string returnValue = string.Empty;

			switch (type)
			{
				case PhenomenonKind.Generated:
					returnValue = UIResources.TextPhenomenonGenerated;
					break;
				case PhenomenonKind.Recovered:
					returnValue = UIResources.TextPhenomenonRecovered;
					break;
			}

			return returnValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
