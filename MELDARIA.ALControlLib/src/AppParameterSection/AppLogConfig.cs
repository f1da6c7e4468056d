/*
 * Holds one serializable setting, LogMax. The constructor and SetDefault both set it to 10000, and
 * callers can change it through the public setter.
 */
namespace MELDARIA.ALControlLib.AppParameterSection
{
    using System;
    using MELDARIA.ALControlLib.Entities;
    using MELDARIA.ALControlLib.MainControlProcessorSection;
    using MELDARIA.ALControlLib.ProjectParameterSection;

    [Serializable]
    public sealed class AppLogConfig
    {
        private const uint LOG_MAX_DEFAULT = 10000;
        public uint LogMax { get; set; }

        public AppLogConfig()
        {
            this.SetDefault();
        }

        public void SetDefault()
        {
            this.LogMax = LOG_MAX_DEFAULT;
        }
    }
}
