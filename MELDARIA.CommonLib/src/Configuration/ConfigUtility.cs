/*
 * Reads values from the appSettings section of the application configuration and converts them to
 * bool, decimal, float, double, short, int, long or string. Every typed getter goes through
 * GetString or GetStringOrDefault, and both of those end in the single AppSettings lookup in
 * GetStringOrDefault. Each type comes as a pair. The strict member throws on a missing key or on
 * text that does not parse, and the OrDefault member returns a supplied fallback instead. Parsing
 * uses the TryParse overloads without a format provider, so numbers are read with the current
 * culture.
 */
using System;
using System.Configuration;

namespace MELDARIA.CommonLib.Configuration
{
    public static class ConfigUtility
    {
        /// <summary>
        /// A missing key fails inside GetString with ConfigurationErrorsException before any
        /// parsing. Only text that is present but unparsable, such as "yes" or "1", reaches the
        /// FormatException below, because bool.TryParse accepts only true or false in any letter
        /// case.
        /// </summary>
        public static bool GetBoolean(string key)
        {
            string text = GetString(key);

            bool result;

            if (!bool.TryParse(text, out result))
            {
                // A null key is shown as <null> so the message still names the lookup, and the raw
                // text sits in brackets so surrounding spaces in the value stay visible.
                var message = string.Format("appSettings: キー ({0}) の値が Boolean 型で設定されていません。値 = [{1}]", key ?? "<null>", text);
                throw new FormatException(message);
            }

            return result;
        }

        /// <summary>
        /// A missing key and text that does not parse both yield defaultValue, because the lookup
        /// returns null and bool.TryParse of null returns false. With no default supplied, the
        /// result is false.
        /// </summary>
        public static bool GetBooleanOrDefault(string key, bool defaultValue = default(bool))
        {
            string text = GetStringOrDefault(key);

            bool result;

            if (!bool.TryParse(text, out result))
            {
                result = defaultValue;
            }

            return result;
        }

        public static decimal GetDecimal(string key)
        {
            string text = GetString(key);

            decimal result;

            if (!decimal.TryParse(text, out result))
            {
                var message = string.Format("appSettings: キー ({0}) の値が Decimal 型で設定されていません。値 = [{1}]", key ?? "<null>", text);
                throw new FormatException(message);
            }

            return result;
        }

        /// <summary>
        /// The current culture decides the decimal separator, so the same configured text can give
        /// a different value, or fall back to defaultValue, on machines with different regional
        /// settings.
        /// </summary>
        public static decimal GetDecimalOrDefault(string key, decimal defaultValue = default(decimal))
        {
            string text = GetStringOrDefault(key);

            decimal result;

            if (!decimal.TryParse(text, out result))
            {
                result = defaultValue;
            }

            return result;
        }

        public static float GetSingle(string key)
        {
            string text = GetString(key);

            float result = default(float);

            if (!float.TryParse(text, out result))
            {
                var message = string.Format("appSettings: キー ({0}) の値が Single 型で設定されていません。値 = [{1}]", key ?? "<null>", text);
                throw new FormatException(message);
            }

            return result;
        }

        public static float GetSingleOrDefault(string key, float defaultValue = default(float))
        {
            string text = GetStringOrDefault(key);

            float result;

            if (!float.TryParse(text, out result))
            {
                result = defaultValue;
            }

            return result;
        }

        public static double GetDouble(string key)
        {
            string text = GetString(key);

            double result;

            if (!double.TryParse(text, out result))
            {
                var message = string.Format("appSettings: キー ({0}) の値が Double 型で設定されていません。値 = [{1}]", key ?? "<null>", text);
                throw new FormatException(message);
            }

            return result;
        }

        public static double GetDoubleOrDefault(string key, double defaultValue = default(double))
        {
            string text = GetStringOrDefault(key);

            double result;

            if (!double.TryParse(text, out result))
            {
                result = defaultValue;
            }

            return result;
        }

        /// <summary>
        /// The range is enforced by short.TryParse. For example, "40000" is a well-formed number
        /// but overflows Int16, so TryParse fails and this throws FormatException, while
        /// GetInt16OrDefault returns its default for the same text.
        /// </summary>
        public static short GetInt16(string key)
        {
            string text = GetString(key);

            short result;

            if (!short.TryParse(text, out result))
            {
                var message = string.Format("appSettings: キー ({0}) の値が Int16 型で設定されていません。値 = [{1}]", key ?? "<null>", text);
                throw new FormatException(message);
            }

            return result;
        }

        public static short GetInt16OrDefault(string key, short defaultValue = default(short))
        {
            string text = GetStringOrDefault(key);

            short result;

            if (!short.TryParse(text, out result))
            {
                result = defaultValue;
            }

            return result;
        }

        public static int GetInt32(string key)
        {
            string text = GetString(key);

            int result;

            if (!int.TryParse(text, out result))
            {
                var message = string.Format("appSettings: キー ({0}) の値が Int32 型で設定されていません。値 = [{1}]", key ?? "<null>", text);
                throw new FormatException(message);
            }

            return result;
        }

        public static int GetInt32OrDefault(string key, int defaultValue = default(int))
        {
            string text = GetStringOrDefault(key);

            int result;

            if (!int.TryParse(text, out result))
            {
                result = defaultValue;
            }

            return result;
        }

        public static long GetInt64(string key)
        {
            string text = GetString(key);

            long result;

            if (!long.TryParse(text, out result))
            {
                var message = string.Format("appSettings: キー ({0}) の値が Int64 型で設定されていません。値 = [{1}]", key ?? "<null>", text);
                throw new FormatException(message);
            }

            return result;
        }

        public static long GetInt64OrDefault(string key, long defaultValue = default(long))
        {
            string text = GetStringOrDefault(key);

            long result;

            if (!long.TryParse(text, out result))
            {
                result = defaultValue;
            }

            return result;
        }

        /// <summary>
        /// This is the shared gate for all strict getters: a key absent from appSettings gives null
        /// here and becomes ConfigurationErrorsException. A key that is present with an empty value
        /// passes through, and the typed getters then reject it in TryParse.
        /// </summary>
        public static string GetString(string key)
        {
            string result = GetStringOrDefault(key);
            
            if (result == null)
            {
                var message = string.Format("appSettings: キー ({0}) に該当する値が設定されていません。", key ?? "<null>");
                throw new ConfigurationErrorsException(message);
            }

            return result;
        }

        /// <summary>
        /// This is the only place that reads configuration. Because of the ??, a key set to an
        /// empty value returns that empty string rather than defaultValue, and only an absent key
        /// falls back.
        /// </summary>
        public static string GetStringOrDefault(string key, string defaultValue = null)
        {
            return ConfigurationManager.AppSettings[key] ?? defaultValue;
        }
    }
}
