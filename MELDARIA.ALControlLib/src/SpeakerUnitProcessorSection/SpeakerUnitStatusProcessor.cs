/*
 * Converts raw meter readings to logarithmic values. Peak, RMS and level use 10·log10(raw) + 20,
 * reduction uses 20·log10(raw), and any reading at or below zero returns the -1000 sentinel
 * instead.
 */
namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    using System;

    public sealed class SpeakerUnitStatusProcessor
    {
        internal static class Constant
        {
            public const float NAN_LEVEL_VALUE = -1000.0F;
            public const float NAN_PEAK_VALUE = -1000.0F;
            public const float NAN_RMS_VALUE = -1000.0F;
            public const float NAN_REDUCTION_VALUE = -1000.0F;
        }

        /// <summary>
        /// The guard avoids Math.Log10 of zero or a negative number, which gives negative infinity
        /// or NaN, but a NaN input passes the guard and returns NaN. Example: 1.0 gives 20 and 0.01
        /// gives 0.
        /// </summary>
        public static float ArithmeticPeak(float rawValue)
        {
            if (rawValue <= 0.0F)
            {
                return Constant.NAN_PEAK_VALUE;
            }
            var value = (double)rawValue;
            return (float)((10.0 * Math.Log10(value)) + 20.0);
        }

        public static float ArithmeticRms(float rawValue)
        {
            if (rawValue <= 0.0F)
            {
                return Constant.NAN_RMS_VALUE;
            }
            var value = (double)rawValue;
            return (float)((10.0 * Math.Log10(value)) + 20.0);
        }

        /// <summary>
        /// Reduction has no +20 offset, so 1.0 gives 0 and 0.5 gives about -6.02.
        /// </summary>
        public static float ArithmeticReduction(float rawValue)
        {
            if (rawValue <= 0.0F)
            {
                return Constant.NAN_REDUCTION_VALUE;
            }
            var value = (double)rawValue;
            return (float)(20.0 * Math.Log10(value));
        }

        public static float ArithmeticLevel(float rawValue)
        {
            if (rawValue <= 0.0F)
            {
                return Constant.NAN_LEVEL_VALUE;
            }
            var value = (double)rawValue;
            return (float)((10.0 * Math.Log10(value)) + 20.0);
        }
    }
}
