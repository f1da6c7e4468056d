/*
 * Converts a distance in metres, passed as the converter parameter, into a steering display value.
 * The bound value only acts as a gate: conversion happens only when it is a SteeringDistanceUnit.
 * The metres are scaled to millimetres, truncated to a long and handed to UtilityProcessor. The
 * result is then changed to the binding's target type. Any failure yields UnsetValue, and
 * converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControl.Infrastructure.Converters
{
    /// <summary>
    /// メートル距離をステアリング表示値に変換するコンバータクラス
    /// </summary>
    [ValueConversion(typeof(SteeringDistanceUnit), typeof(object))]
    public sealed class MeterToSteeringDispValueConverter : IValueConverter
    {
        /// <summary>
        /// コンバータ
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="targetType">変換タイプ</param>
        /// <param name="parameter">メートル距離</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>変換値</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is SteeringDistanceUnit))
            {
                // Returning UnsetValue makes the binding fall back as if no value was produced.
                return DependencyProperty.UnsetValue;
            }

            try
            {
                // Example: a parameter of 1.5 gives 1500 mm; 0.0015 gives 1.5 mm, which the long
                // cast truncates to 1.
                double mm = System.Convert.ToDouble(parameter) * 1000d; // mを反映.
                double dispVal = UtilityProcessor.ConvertMilliMeter2SteeringDispValue((long)mm);

                Type valueType = targetType;
                // A generic target such as Nullable<double> is reduced to its first type argument,
                // since ChangeType cannot target the nullable type itself.
                if (targetType.IsGenericType)
                {
                    var types = targetType.GetGenericArguments();
                    if (types.Length > 0)
                    {
                        valueType = types[0];
                    }
                }
                return System.Convert.ChangeType(dispVal, valueType);
            }
            catch
            {
                // Any exception from parsing, conversion or the unit conversion ends here, so a
                // bad parameter shows as no value instead of an error.
                return DependencyProperty.UnsetValue;
            }

        }

        /// <summary>
        /// コンバータ ※未使用
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="targetType">変換タイプ</param>
        /// <param name="parameter">空</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>変換値</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
