/*
 * Defines the library-wide text constant NULL, holding <null>.
 */
namespace MELDARIA.CommonLib
{
    public static class Constant
    {
        public const string
            NULL = "<null>";
    }
}
