/*
 * Holds six steering EQ band settings as an array of SpkSteeringEqCfgTAG. The constructor creates
 * the array and sets every field to zero. Copy transfers the entries one at a time from another
 * instance.
 */
using System;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// Spkステアリング EQ 設定
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class SpkSteeringEqConfigure
    {
        #region private const
        private const byte TYPE_DEFAULT = 0;
        private const int FREQ_DEFAULT = 0;
        private const Int16 GAIN_DEFAULT = 0;
        private const byte QINDEX_DEFAULT = 0;
        private const byte USE_DEFAULT = 0;
        #endregion
        /// <summary>
        /// The constructor creates six elements, and Copy and SetDefault both index 0 through 5.
        /// Param returns this array itself, so callers can change entries in place.
        /// </summary>
        private MELDARIA.ALControlLib.Common.SpkSteeringEqCfgTAG[] _param;
        /// <summary>
        /// 設定値
        /// </summary>
        public MELDARIA.ALControlLib.Common.SpkSteeringEqCfgTAG[] Param
        {
            get { return _param; }
        }
        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        public SpkSteeringEqConfigure()
        {
            _param = new MELDARIA.ALControlLib.Common.SpkSteeringEqCfgTAG[6];
            SetDefault();
        }
        /// <summary>
        /// インスタンスを複製
        /// </summary>
        /// <param name="parameterClass">複製する設定</param>
        /// <returns>成功した場合はtrue</returns>
        public bool Copy(SpkSteeringEqConfigure parameterClass)
        {
            if (parameterClass == null) { return false; }

            // Copies exactly six entries, so the source's Param must hold at least six elements.
            for (int idx = 0; idx < 6; idx++)
            {
                _param[idx] = parameterClass.Param[idx];
            }
            return true;
        }
        /// <summary>
        /// 既定値を設定
        /// </summary>
        public void SetDefault()
        {
            // Sets type, frequency, gain, Q index and use to zero for all six bands.
            for (int idx = 0; idx < 6; idx++)
            {
                _param[idx]._type = TYPE_DEFAULT;
                _param[idx]._freq = FREQ_DEFAULT;
                _param[idx]._gain = GAIN_DEFAULT;
                _param[idx]._qindex = QINDEX_DEFAULT;
                _param[idx]._use = USE_DEFAULT;
            }
        }
    }
}
