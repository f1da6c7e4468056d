/*
 * Converts values between the forms the device data uses and the forms the program uses: an IP
 * address to a 32-bit integer, a date and time to and from a packed value with one byte per field,
 * and millimetre distances to and from the steering display unit. The distance conversions read
 * the unit setting from the application parameters on every call, so a changed setting applies to
 * the next conversion.
 */
using System;
using System.Net;

namespace MELDARIA.ALControlLib.Common
{
    public class UtilityProcessor
    {
        public class Constant
        {
            /// <summary>
            /// Result returned when no address is given.
            /// </summary>
            public const UInt32 INVALID_IP_ADDRESS = 0;

            /// <summary>
            /// Years are stored as an offset from this value, so the one-byte year field covers
            /// 2000 to 2255.
            /// </summary>
            public const int YEAR_ORIGIN = 2000;
        }

        /// <summary>
        /// One yard is 914.4 mm, so one foot is 914.4 / 3 = 304.8 mm; the feet conversions multiply
        /// or divide by 3 around this value.
        /// </summary>
        private const double YardToMilliMeterUnit = 914.4;

        /// <summary>
        /// 単位設定値
        /// </summary>
        private static ALControlLib.AppParameterSection.SteeringDistanceUnit ConvertUnit
        {
            // Read through the main control singleton on every access and never cached.
            get { return ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SteeringParameter.Unit; }
        }

        public static UInt32 ConvertIpAddress2UnsignedInteger32(IPAddress ip_addr)
        {
            UInt32 ret = Constant.INVALID_IP_ADDRESS;

            if (ip_addr == null)
            {
                return ret;
            }

            byte[] ip_buff = ip_addr.GetAddressBytes();


            ret = (UInt32)ip_buff[3];
            ret += (UInt32)ip_buff[2] << 8;
            ret += (UInt32)ip_buff[1] << 16;
            ret += (UInt32)ip_buff[0] << 24;

            return ret;
        }
        
        public static System.DateTime ConvertUlong2DateTime(ulong dt)
        {
            // Byte layout from high to low: year offset, month, day, hour, minute, second; bits
            // above bit 47 are ignored. Fields that form no valid date make the DateTime
            // constructor throw ArgumentOutOfRangeException.
            int year = (int)((dt & 0xFF0000000000) >> 40);
            year += Constant.YEAR_ORIGIN;

            int month = (int)((dt & 0xFF00000000) >> 32);
            int day = (int)((dt & 0xFF000000) >> 24);
            int hour = (int)((dt & 0xFF0000) >> 16);
            int min = (int)((dt & 0xFF00) >> 8);
            int sec = (int)((dt & 0xFF));

            return new System.DateTime(year, month, day, hour, min, sec);
        }
        public static ulong ConvertDateTime2Ulong(System.DateTime dt)
        {
            ulong ret = 0;

            // Each field is masked to one byte and shifted up 8 bits before the next one is added,
            // so 2023-04-05 06:07:08 packs to 0x170405060708. ConvertUlong2DateTime reverses this,
            // and milliseconds are dropped.
            ret = (ulong)(dt.Year - Constant.YEAR_ORIGIN) & 0xFF;
            ret <<= 8;
            ret += (ulong)dt.Month & 0xFF;
            ret <<= 8;
            ret += (ulong)dt.Day & 0xFF;
            ret <<= 8;
            ret += (ulong)dt.Hour & 0xFF;
            ret <<= 8;
            ret += (ulong)dt.Minute & 0xFF;
            ret <<= 8;
            ret += (ulong)dt.Second & 0xFF;

            return ret;
        }

        private static double ConvertMilliMeter2Meter(long mm)
        {
            return (mm / 1000.0);
        }
        private static double ConvertMilliMeter2Feet(long mm)
        {
            // Example: 3048 mm * 3 / 914.4 = 10 feet.
            return (mm * 3L / YardToMilliMeterUnit);
        }

        private static long ConvertMeter2MilliMeter(double meter)
        {
            // Math.Round without a mode rounds an exact midpoint to the even neighbour, so an
            // exact 2.5 mm result becomes 2.
            return (long)System.Math.Round((meter * 1000.0));         
        }

        private static long ConvertFeet2MilliMeter(double feet)
        {
            // Example: 10 feet * 914.4 / 3 = 3048 mm.
            return (long)System.Math.Round((feet * YardToMilliMeterUnit / 3.0));
        }

        public static double ConvertMilliMeter2SteeringDispValue(long mm)
        {
            // Any unit other than Meter or Feet throws ArgumentException, and the reverse
            // conversion below follows the same rule.
            switch (ConvertUnit)
            {
                case AppParameterSection.SteeringDistanceUnit.Meter:
                    return ConvertMilliMeter2Meter(mm);
                case AppParameterSection.SteeringDistanceUnit.Feet:
                    return ConvertMilliMeter2Feet(mm);
                default:
                    throw new System.ArgumentException();
            }
        }

        public static long ConvertSteering2MilliMeter(double value)
        {
            switch (ConvertUnit)
            {
                case AppParameterSection.SteeringDistanceUnit.Meter:
                    return ConvertMeter2MilliMeter(value);
                case AppParameterSection.SteeringDistanceUnit.Feet:
                    return ConvertFeet2MilliMeter(value);
                default:
                    throw new System.ArgumentException();
            }
        }

  
    }
}
