/*
 * Wraps one steering gain entry and exposes its single gain field as a property. The constructor
 * sets the gain to zero through SetDefault, and Copy takes over the gain from another instance.
 */
using System;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    public sealed class SpkSteeringGainConfigure
    {
        //--------------------------------------------------------------------------------
        private const Int16 GAIN_DEFAULT = 0;

        //--------------------------------------------------------------------------------
        private SpkSteeringGainCfgTAG _param;

        //--------------------------------------------------------------------------------
        public Int16 Gain
        {
            // Reads and writes the field of the wrapped entry directly, so no separate gain value
            // is stored.
            get { return _param._gain; }
            set { _param._gain = value; }
        }

        //--------------------------------------------------------------------------------
        public SpkSteeringGainConfigure()
        {
            SetDefault();
        }

        //--------------------------------------------------------- コピー
        /// <summary>
        /// パラメータクラスをコピーする
        /// </summary>
        /// <param name="parameterClass">自クラスコピー先</param>
        /// <returns>真：コピー成功</returns>
        public bool Copy(SpkSteeringGainConfigure parameterClass)
        {
            if (parameterClass == null)
                return false;

            // Copies only the gain, which is the only value this class exposes; the return is
            // false only for a null source.
            Gain = parameterClass.Gain;

            return true;
        }

        //--------------------------------------------------------------------------------
        public void SetDefault()
        {
            Gain = GAIN_DEFAULT;
        }
    }
}
