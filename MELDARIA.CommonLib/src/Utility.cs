using System;
using System.Text;

namespace MELDARIA.CommonLib
{
    public static class Utility
    {
        /// <summary>
        /// Reads an encoding from its name ("utf-8", "shift_jis") or code page ("932"). On failure
        /// the out value is <see cref="Encoding.Default"/> and the result is false.
        /// </summary>
        public static bool TryParseEncoding(string text, out Encoding encoding)
        {
            encoding = Encoding.Default;
            if (string.IsNullOrWhiteSpace(text)) return false;

            try
            {
                int codePage;
                encoding = int.TryParse(text, out codePage)
                    ? Encoding.GetEncoding(codePage)
                    : Encoding.GetEncoding(text.Trim());
                return true;
            }
            catch (ArgumentException)
            {
                encoding = Encoding.Default;
                return false;
            }
            catch (NotSupportedException)
            {
                encoding = Encoding.Default;
                return false;
            }
        }
    }
}
