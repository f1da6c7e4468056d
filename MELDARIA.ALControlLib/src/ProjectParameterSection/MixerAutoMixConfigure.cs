/*
 * Holds six auto-mix output settings in a fixed array and resets or copies them slot by slot. The
 * constructor allocates the array and then calls SetDefault, which sets each slot's filter byte to
 * 0.
 */
using System;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    #region MixerAutoMixConfigure
    /// <summary>
    /// MixerAutoMix出力周りの設定値
    /// </summary>
    [Serializable]
    public sealed class MixerAutoMixConfigure
    {
        #region プロパティ
        private const Byte FILTER_DEFAULT = 0;

        /// <summary>
        /// Always six elements. Param returns this same array, so changes made through Param affect
        /// these settings.
        /// </summary>
        private MixerAutoMixCfgTAG[] _param;
        /// <summary>
        /// AutoMix設定値
        /// </summary>
        public MixerAutoMixCfgTAG[] Param { get { return this._param; } }


        #endregion プロパティ

        #region コンストラクタ
        public MixerAutoMixConfigure()
        {
            this._param = new MixerAutoMixCfgTAG[6];
            SetDefault();
        }
        #endregion コンストラクタ

        public bool Copy(MixerAutoMixConfigure parameterClass)
        {
            if (parameterClass == null)
            {
                return false;
            }
            else
            {
                // Copies into the existing array instead of replacing it, so an array obtained
                // earlier from Param is still the one in use. parameterClass.Param must have at
                // least six elements.
                for (int outputNo = 0; outputNo < 6; outputNo++)
                {
                    this._param[outputNo] = parameterClass.Param[outputNo];
                }
                return true;
            }
        }

        /// <summary>
        /// index must be 0 to 5, or the array access throws IndexOutOfRangeException; returns true
        /// whenever it does not throw.
        /// </summary>
        public bool Copy(MixerAutoMixCfgTAG parameter, int index)
        {
            this._param[index] = parameter;

            return true;
        }

        public void SetDefault()
        {
            for (int outputNo = 0; outputNo < 6; outputNo++)
            {
                this.SetDefault(outputNo);
            }
        }
        public void SetDefault(int index)
        {
            // Resets only _filter of the given slot; index must be 0 to 5.
            this._param[index]._filter = FILTER_DEFAULT;
        }
    }
    #endregion MixerAutoMixConfigure
}
