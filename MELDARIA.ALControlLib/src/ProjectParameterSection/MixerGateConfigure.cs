/*
 * Holds six gate parameter entries and fills them with fixed defaults at construction. Entries can
 * be reset one at a time or all together, and can be copied in from another instance or set one
 * index at a time. Every index-based member assumes the fixed range 0 to 5.
 */
using System;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    //--------------------------------------------------------------------------------
    [Serializable]
    public sealed class MixerGateConfigure
    {
        /// <summary>
        /// Default values written by SetDefault(int) into each entry.
        /// </summary>
        private const Int16 THRESH_DEFAULT = -40;
        private const Int16 HYSTERSIS_DEFAULT = 0;
        private const Int16 DEPTH_DEFAULT = -20;

        private const byte HOLD_DEFAULT = 0;
        private const byte ATACK_DEFAULT = 0;
        private const byte RELEASE_DEFAULT = 0;
        private const byte USE_DEFAULT = 0;

        //--------------------------------------------------------------------------------
        private MixerGateCfgTAG[] _param;

        public MixerGateCfgTAG[] Param
        {
            get { return _param; }
        }

        //--------------------------------------------------------------------------------
        public MixerGateConfigure()
        {
            // The array size is fixed at six and is never changed afterwards.
            _param = new MixerGateCfgTAG[6];

            SetDefault();
        }

        /// <summary>
        /// パラメータクラスをコピーする
        /// </summary>
        /// <param name="parameterClass">自クラスコピー先</param>
        /// <returns>真：コピー成功</returns>
        public bool Copy(MixerGateConfigure parameterClass)
        {
            if (parameterClass == null)
                return false;

            // Copies all six entries, so the source's Param must hold at least six; any instance
            // built by this constructor does.
            for( int i = 0; i < 6; i++ )
            {
                _param[i] = parameterClass.Param[i];
            }

            return true;
        }

        /// <summary>
        /// パラメータクラスをコピーする
        /// </summary>
        /// <param name="parameter">自パラメータコピー先</param>
        /// <returns>真：コピー成功</returns>
        public bool Copy(MixerGateCfgTAG parameter, int index )
        {
            // There is no bounds check, so an index outside 0 to 5 throws
            // IndexOutOfRangeException; the method always returns true.
            _param[index] = parameter;

            return true;
        }

        //--------------------------------------------------------------------------------
        public void SetDefault()
        {
            for (int i = 0; i < 6; i++)
            {
                SetDefault(i);
            }
        }

        /// <summary>
        /// Resets every field of one entry, so the same index rules as in Copy(parameter, index)
        /// apply.
        /// </summary>
        public void SetDefault( int index )
        {
            _param[index]._thresh = THRESH_DEFAULT;					/**< threshhold level */
            _param[index]._hystersis = HYSTERSIS_DEFAULT;				/**< hystersis */
            _param[index]._depth = DEPTH_DEFAULT;					/**< depth level */
            _param[index]._hold = HOLD_DEFAULT;						/**< hold period */
            _param[index]._atack = ATACK_DEFAULT;						/**< attack period */
            _param[index]._release = RELEASE_DEFAULT;					/**< release period */
            _param[index]._use = USE_DEFAULT;						/**< use or not */
        }
    }
}
