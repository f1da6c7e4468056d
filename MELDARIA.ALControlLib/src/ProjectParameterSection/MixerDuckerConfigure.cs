/*
 * Holds six ducker parameter slots in a fixed array that the constructor fills with defaults:
 * threshold -40, priority 1, depth -20, and attack, release and use all 0. Copy takes either all
 * six slots from another instance or one slot at a given index, and SetDefault resets either all
 * slots or one.
 */
using System;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    [Serializable]
    public sealed class MixerDuckerConfigure
    {

        private const short THRESH_DEFAULT = -40;
        private const short PRIORITY_DEFAULT = 1;
        private const short DEPTH_DEFAULT = -20;
        private const byte ATACK_DEFAULT = 0;
        private const byte RELEASE_DEFAULT = 0;
        private const byte USE_DEFAULT = 0;
        private MixerDuckerCfgTAG[] _param;
        public MixerDuckerCfgTAG[] Param { get { return this._param; } }

        public MixerDuckerConfigure()
        {
            // The count of 6 is written out here and again in the Copy and SetDefault loops, so
            // all three must change together.
            this._param = new MixerDuckerCfgTAG[6];

            this.SetDefault();
        }

        /// <summary>
        /// @brief   Duckerパラメータの構造体を取り込む
        /// @param   parameterClass 取り込み元
        /// </summary>
        public bool Copy(MixerDuckerConfigure parameterClass)
        {
            if (parameterClass == null)
            {
                return false;
            }
            // The source's Param array must hold at least six elements, or the read throws.
            for (int i = 0; i < 6; i++)
            {
                this._param[i] = parameterClass.Param[i];
            }

            return true;
        }

        /// <summary>
        /// The index must be between 0 and 5, or an IndexOutOfRangeException is thrown; otherwise
        /// this always returns true.
        /// </summary>
        public bool Copy(MixerDuckerCfgTAG parameter, int index)
        {
            this._param[index] = parameter;
            return true;
        }

        public void SetDefault()
        {
            for (int i = 0; i < 6; i++)
            {
                SetDefault(i);
            }
        }


        /// <summary>
        /// Resets a single slot; it takes the same 0 to 5 index range as Copy.
        /// </summary>
        public void SetDefault(int index)
        {
            this._param[index]._thresh = THRESH_DEFAULT;
            this._param[index]._priority = PRIORITY_DEFAULT;
            this._param[index]._depth = DEPTH_DEFAULT;
            this._param[index]._atack = ATACK_DEFAULT;
            this._param[index]._release = RELEASE_DEFAULT;
            this._param[index]._use = USE_DEFAULT;
        }
    }//クラスの定義終わり

}//名前空間終わり
