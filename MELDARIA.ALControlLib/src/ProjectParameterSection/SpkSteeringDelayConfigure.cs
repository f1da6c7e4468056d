/*
 * Holds eight delay entries that start at zero, with a reset and a copy of every entry from
 * another instance.
 */
namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    using MELDARIA.ALControlLib.Common;

    public sealed class SpkSteeringDelayConfigure
    {
        private const ushort DELAY_DEFAULT = 0;
        private const int ARRAY_COUNT = 8;

        private SpkSteeringDelayCfgTAG[] _param;
        public SpkSteeringDelayCfgTAG[] Param { get { return this._param; } }

        public SpkSteeringDelayConfigure()
        {
            this._param = new SpkSteeringDelayCfgTAG[ARRAY_COUNT];
            this.SetDefault();
        }

        /// <summary>
        /// Assigns element by element into this instance's own array, so two instances never share
        /// one array; a null source returns false with nothing changed.
        /// </summary>
        public bool Copy(SpkSteeringDelayConfigure parameterClass)
        {
            if (parameterClass == null)
            {
                return false;
            }
            for (var index = 0; index < ARRAY_COUNT; index++)
            {
                this._param[index] = parameterClass.Param[index];
            }
            return true;
        }

        public void SetDefault()
        {
            for (var index = 0; index < ARRAY_COUNT; index++)
            {
                this._param[index]._delay = DELAY_DEFAULT;
            }
        }
    }
}
