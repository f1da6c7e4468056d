/*
 * Holds one selector entry per input, SYS_COBRA_INPUT_NUM in all. By default each entry is
 * disabled, has physical number 0, and has a bundle channel equal to its 1-based position.
 * GetChIndex turns a 1-based channel into an array index, and Copy takes every entry from another
 * instance.
 */
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    public sealed class RouteCobraSelectorConfigure
    {
        private const byte ENABLE_DEFAULT = (0);
        private const byte PHYSICAL_NO_DEFAULT = (0);
        private const byte BUNDLE_CH_DEFAULT = (1);

        private RouteCobraSelectorTAG[] _ch;
        public RouteCobraSelectorTAG[] Ch { get { return this._ch; } }

        public RouteCobraSelectorConfigure()
        {
            this._ch = new RouteCobraSelectorTAG[Common.Constant.SYS_COBRA_INPUT_NUM];
            this.SetDefault();
        }

        /// <summary>
        /// chに対応するインデックスを返す。範囲外の場合は無効値を返す。
        /// </summary>
        public int GetChIndex(byte ch)
        {
            // Channel 0, and any channel above the input count, give -1. Otherwise channel 1 maps
            // to index 0, channel 2 to index 1, and so on.
            if ((ch <= 0) || (ch > (byte)(Common.Constant.SYS_COBRA_INPUT_NUM)))
            {
                return Constant.INDEX_INVALID;
            }

            return ch - 1;
        }

        public bool Copy(RouteCobraSelectorConfigure parameterClass)
        {
            if (parameterClass == null)
            {
                return false;
            }
            // The source's Ch array must hold at least SYS_COBRA_INPUT_NUM elements.
            for (int loop = 0; loop < Common.Constant.SYS_COBRA_INPUT_NUM; loop++)
            {
                this._ch[loop] = parameterClass.Ch[loop];
            }

            return true;
        }

        public void SetDefault()
        {
            for (int loop = 0; loop < Common.Constant.SYS_COBRA_INPUT_NUM; loop++)
            {
                this._ch[loop]._enable = ENABLE_DEFAULT;
                this._ch[loop]._physicalNo = PHYSICAL_NO_DEFAULT;
                // The bundle channel follows the position, so entry 0 gets 1, entry 1 gets 2, and
                // so on.
                this._ch[loop]._bundleCh = (byte)(loop + 1);
            }
        }

        /// <summary>
        /// INDEX_INVALID is the -1 that GetChIndex returns for an out-of-range channel.
        /// </summary>
        public class Constant
        {
            public const int INDEX_INVALID = -1;
        }
    }
}
