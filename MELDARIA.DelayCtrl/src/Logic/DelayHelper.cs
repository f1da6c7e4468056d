using System;
using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.SteeringProcessorSection;

namespace MELDARIA.DelayCtrl.Logic
{
    /// <summary>
    /// Converts a delay in taps (samples at the device's sampling rate) to time or distance and
    /// back. Distances use the speed of sound at the application's delay temperature, with the
    /// same formula the steering simulation uses (331.5 + 0.61 × °C m/s).
    /// </summary>
    public static class DelayHelper
    {
        private const double METERS_PER_INCH = 0.0254;
        private const double METERS_PER_FOOT = 0.3048;

        /// <summary>
        /// 音速 (m/s) at the temperature set for delays.
        /// </summary>
        public static double GetSoundVelocity()
        {
            double fTemperature = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().DelayCentigradeTemperature;

            return SteeringSimulateParameter.Constant.SOUND_VEROCITY_PARAM_OFFSET_DEFAULT
                 + SteeringSimulateParameter.Constant.SOUND_VEROCITY_PARAM_COEF_DEFAULT * fTemperature;
        }

        /// <summary>
        /// タップ数を指定単位の値に変換します。
        /// </summary>
        public static double GetDelayValue(int nDelayPos, DELAYUNIT nUnit)
        {
            double fSeconds = (double)nDelayPos / SteeringCommonConstant.FS;

            switch (nUnit)
            {
            case DELAYUNIT.meters: return fSeconds * GetSoundVelocity();
            case DELAYUNIT.inches: return fSeconds * GetSoundVelocity() / METERS_PER_INCH;
            case DELAYUNIT.feet:   return fSeconds * GetSoundVelocity() / METERS_PER_FOOT;
            default:               return fSeconds * 1000.0;
            }
        }

        /// <summary>
        /// 指定単位の値をタップ数に変換します (nearest tap, limited to 0..nMaxTap).
        /// </summary>
        public static int GetDelayPos(double fValue, DELAYUNIT nUnit, int nMaxTap)
        {
            double fSeconds;
            switch (nUnit)
            {
            case DELAYUNIT.meters: fSeconds = fValue / GetSoundVelocity(); break;
            case DELAYUNIT.inches: fSeconds = fValue * METERS_PER_INCH / GetSoundVelocity(); break;
            case DELAYUNIT.feet:   fSeconds = fValue * METERS_PER_FOOT / GetSoundVelocity(); break;
            default:               fSeconds = fValue / 1000.0; break;
            }

            int nPos = (int)Math.Round(fSeconds * SteeringCommonConstant.FS);
            if (nPos < 0) nPos = 0;
            if (nPos > nMaxTap) nPos = nMaxTap;

            return nPos;
        }
    }
}
