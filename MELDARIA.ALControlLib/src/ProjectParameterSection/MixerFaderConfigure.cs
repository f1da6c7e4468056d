/*
 * Stores eight fader settings, six mixer input channels followed by the left and right outputs. It
 * provides defaults, whole or single-slot copying, and a lookup from a channel area and a
 * one-based channel to a slot.
 */
namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    using System;
    using MELDARIA.ALControlLib.Common;

    [Serializable]
    public sealed class MixerFaderConfigure
    {
        private const byte GROUP_DEFAULT = 0;
        private const short FADER_DEFAULT = 0;
        private const short GRTRIM_DEFAULT = 0;
        private const byte USE_DEFAULT = 1;

        private const int ARRAY_COUNT = 8; // chの数[ch1~6(Zero Origin)],[OutL,OutR]

        private MixerFaderCfgTAG[] _param;
        public MixerFaderCfgTAG[] Param { get { return this._param; } }

        public MixerFaderConfigure()
        {
            this._param = new MixerFaderCfgTAG[ARRAY_COUNT];
            this.SetDefault();
        }

        /// <summary>
        /// Channel numbers outside 1 to 6 are rejected first, so the MatrixInput branch always maps
        /// ch to ch - 1. MatrixOutput accepts only 1 and 2 and places them after the six inputs.
        /// Examples: MatrixInput ch 3 gives 2, MatrixOutput ch 2 gives 7, and MatrixOutput ch 3 or
        /// any other area gives -1.
        /// </summary>
        public int GetChIndex(byte charea, byte ch)
        {
            if ((ch <= 0) || (ch > 6))
            {
                return Constant.INDEX_INVALID;
            }
            if (charea == (byte)Enums.RouteChannelAreaENUM.MatrixInput)
            {
                if (ch > 6)
                {
                    return Constant.INDEX_INVALID;
                }
                return ch - 1;
            }
            if (charea == (byte)Enums.RouteChannelAreaENUM.MatrixOutput)
            {
                if (ch > 2)
                {
                    return Constant.INDEX_INVALID;
                }
                return Constant.INDEX_OFFSET_MIXER_OUT + (ch - 1);
            }
            return Constant.INDEX_INVALID;
        }

        public bool Copy(MixerFaderConfigure parameterClass)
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

        /// <summary>
        /// There is no bounds check: an index outside 0 to 7 throws IndexOutOfRangeException.
        /// </summary>
        public bool Copy(MixerFaderCfgTAG parameter, int index)
        {
            this._param[index] = parameter;
            return true;
        }

        public void SetDefault()
        {
            for (var index = 0; index < ARRAY_COUNT; index++)
            {
                this.SetDefault(index);
            }
        }

        /// <summary>
        /// Resets one slot to group 0, fader 0, trim 0 and use 1; the index must be 0 to 7.
        /// </summary>
        public void SetDefault(int index)
        {
            this._param[index]._group = GROUP_DEFAULT;
            this._param[index]._fader = FADER_DEFAULT;
            this._param[index]._grtrim = GRTRIM_DEFAULT;
            this._param[index]._use = USE_DEFAULT;
        }

        public class Constant
        {
            public const int INDEX_INVALID = -1;
            public const int INDEX_OFFSET_MIXER_OUT = 6;
        }
    }
}
