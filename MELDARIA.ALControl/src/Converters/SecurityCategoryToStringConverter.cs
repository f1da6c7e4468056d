using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Converters
{
	/// <summary>
	/// <see cref="SecurityCategory"/>を<see cref="String"/>に値変換するコンバータです。
	/// </summary>
	[ValueConversion(typeof(SecurityCategory), typeof(String))]
	internal sealed class SecurityCategoryToStringConverter : IValueConverter
	{
		/// <summary>
		///  バインド ターゲット プロパティにソースの値を変更する前に ソース値を変更します。
		/// </summary>
		/// <param name="value">バインディング ソースによって作成された値。</param>
		/// <param name="targetType">バインディング ターゲット プロパティの型。</param>
		/// <param name="parameter">使用するコンバーター パラメーター。</param>
		/// <param name="culture">コンバーターで使用するカルチャ。</param>
		/// <returns>変換された値です。 転送に成功しなかった場合は nullNull を返します。</returns>
		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// Anything that is not a SecurityCategory, including null, becomes an empty string.
			var categoryValue = value as SecurityCategory?;
			if (!categoryValue.HasValue)
			{
				return String.Empty;
			}

			try
			{
				// Single throws when there are zero or several matching keys, and the catch turns
				// both cases into an empty string.
				return InfraConstant.CategoryNames
					.Single(x => x.Key == categoryValue)
					.Value;
			}
			catch
			{
				return String.Empty;
			}
		}

		/// <summary>
		///  バインド ターゲット プロパティにソースの値を変更する前に ソース値を変更します。
		/// </summary>
		/// <param name="value">バインディング ターゲットによって作成された値。</param>
		/// <param name="targetType">バインディングのソースの型。</param>
		/// <param name="parameter">使用するコンバーター パラメーター。</param>
		/// <param name="culture">コンバーターで使用するカルチャ。</param>
		/// <returns><see cref="SecurityCategory"/>の値です。</returns>
		/// <exception cref="NotSupportedException">常に発生。</exception>
		public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
