/*
 * Turns an InputGain enum value into its display text for WPF bindings. Each of the three handled
 * members maps to a UIResources string. Null or any other value yields
 * DependencyProperty.UnsetValue, which makes the binding fall back to its fallback value.
 * Converting back is not supported, so bindings that use this converter need to be one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Converters
{
    /// <summary>
    /// <see cref="SpeakerEntity.InputGain"/>を<see cref="String"/>へ変換するためのコンバータです。
    /// </summary>
    [ValueConversion(typeof(MELDARIA.ALControlLib.Entities.InputGain), typeof(String))]
    public sealed class InputGainToStringConverter
        : IValueConverter
    {
        /// <summary>
        /// 指定の<see cref="System.Object"/>から対応する<see cref="System.String"/>へ変換を行います。
        /// </summary>
        /// <param name="value">変換する<see cref="System.Object"/>インスタンス。</param>
        /// <param name="targetType">生成する<see cref="System.Object"/>の型（実際は<see cref="System.String"/>となるはず）。</param>
        /// <param name="parameter">処理に必要なパラメータ。</param>
        /// <param name="culture">ローケーション。</param>
        /// <returns>正常終了した場合、変換後のオブジェクトインスタンス。異常終了した場合、<see cref="DependencyProperty.UnsetValue"/>。</returns>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Null input gives UnsetValue instead of text.
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // A value that is not an InputGain throws InvalidCastException here rather than
            // returning UnsetValue.
            MELDARIA.ALControlLib.Entities.InputGain source = (MELDARIA.ALControlLib.Entities.InputGain)value;
            switch (source)
            {
                case MELDARIA.ALControlLib.Entities.InputGain.Gain0:
                    return UIResources.InputGain0dB;
                case MELDARIA.ALControlLib.Entities.InputGain.Gain6:
                    return UIResources.InputGain6dB;
                case MELDARIA.ALControlLib.Entities.InputGain.Gain12:
                    return UIResources.InputGain12dB;
            }

            // Any other InputGain value, including an undefined numeric one, falls through to
            // here.
            return DependencyProperty.UnsetValue;
        }


        /// <summary>
        /// 逆変換はサポートしません。
        /// </summary>
        /// <param name="value">変換する<see cref="System.String"/>インスタンス。</param>
        /// <param name="targetType">生成する<see cref="System.Object"/>の型。</param>
        /// <param name="parameter">処理に必要なパラメータ。</param>
        /// <param name="culture">ローケーション。</param>
        /// <returns>常に<see cref="NotSupportedException"/>をスローします。</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Always throws, so a two-way binding fails when it tries to write a value back.
            throw new NotSupportedException();
        }
    }
}
