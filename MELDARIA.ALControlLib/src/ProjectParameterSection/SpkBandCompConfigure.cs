/*
 * Holds compressor settings for two speaker bands in a two-element SpkBandCompCfgTAG array, with
 * INDEX_LF (0) for the low band and INDEX_HF (1) for the high band. The constructor allocates the
 * array and gives both entries the same defaults. GetIndex turns a band number into an array
 * position, and Copy overwrites both entries from another instance.
 */
using System;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    [Serializable]
    public  sealed class SpkBandCompConfigure
    {
        public class Constant
        {
            public const byte BAND_LF = 1;
            public const byte BAND_HF = 2;

            public const int INDEX_LF = 0;
            public const int INDEX_HF = 1;
            public const int INDEX_INVALID = -1; 
        }

        private const int FREQ_DEFAULT = 40000000;
	    private const byte TYPE_DEFAULT		= 0;
	    private const short THRESH_DEFAULT = 0;
        private const byte RATIO_DEFAULT	= 0;
	    private const byte KNEETYPE_DEFAULT = 0;
        private const byte ATTACK_DEFAULT	= 9;   // 100ms
        private const byte RELEASE_DEFAULT	= 0x0A;   // 200ms
        private const short GAIN_DEFAULT	= 0;	// 0dB
        private const byte USE_DEFAULT		= 0;	// "USE" or "UNUSED" (0x80)

        private SpkBandCompCfgTAG[] _param;

        /// <summary>
        /// Exposes the live array, so callers can change entries in place. Copy also reads a source
        /// instance through this property.
        /// </summary>
        public SpkBandCompCfgTAG[] Param { get { return this._param; } }

        public SpkBandCompConfigure()
	    {
            _param = new SpkBandCompCfgTAG[2];
            SetDefault();
	    }

        /// <summary>
        /// Band 0 gives INDEX_LF and band 1 gives INDEX_HF. Any other value, such as 2, gives
        /// INDEX_INVALID (-1), which callers must check before indexing Param.
        /// </summary>
        public int GetIndex(byte band)
        {
            switch (band)
            {
                case 0:
                    {
                        return Constant.INDEX_LF;
                    }
                case 1:
                    {
                        return Constant.INDEX_HF;
                    }
                default:
                    break;
            }
            return Constant.INDEX_INVALID;
        }

        /// <summary>
        /// Returns false for null. Otherwise it assigns both entries from the source's Param, which
        /// must hold at least two elements.
        /// </summary>
        public bool Copy(SpkBandCompConfigure parameterClass)
        {
            if (parameterClass == null)
            {
                return false;
            }

            for (int index = 0; index < 2; ++index)
            {
                _param[index] = parameterClass.Param[index];
            }

            return true;
        }

        /// <summary>
        /// Both bands receive identical values, so after a reset nothing distinguishes LF from HF.
        /// </summary>
        public void SetDefault()
        {
            for (int index = 0; index < 2; ++index)
            {
                _param[index]._freq = FREQ_DEFAULT;
                _param[index]._type = TYPE_DEFAULT;
                _param[index]._thresh = THRESH_DEFAULT;
                _param[index]._ratio = RATIO_DEFAULT;
                _param[index]._kneetype = KNEETYPE_DEFAULT;
                _param[index]._attack = ATTACK_DEFAULT;
                _param[index]._release = RELEASE_DEFAULT;
                _param[index]._gain = GAIN_DEFAULT;
                _param[index]._use = USE_DEFAULT;
            }
        }
    }
}
