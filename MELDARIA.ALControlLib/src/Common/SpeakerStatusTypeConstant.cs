/*
 * Integer connection codes that ConnectionStatusENUM members use as their values.
 */
namespace MELDARIA.ALControlLib.Common
{
    internal static class SpeakerStatusTypeConstant
    {
        public const int DISCONNECTED = 0;
        public const int CONNECTED = 1;
    }
}
