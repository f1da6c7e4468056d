/*
 * Groups the five mixer settings of a route (auto-mix, gate, ducker, fader and matrix) and applies
 * copying and resetting to all of them together.
 */
namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    using MELDARIA.ALControlLib.Common;

    public sealed class RouteMixerConfigure
    {
        public MixerAutoMixConfigure MixerAutoMixConfigure { get; private set; }
        public MixerGateConfigure MixerGateConfigure { get; private set; }
        public MixerDuckerConfigure MixerDuckerConfigure { get; private set; }
        public MixerFaderConfigure MixerFaderConfigure { get; private set; }
        public MixerMatrixConfigure MixerMatrixConfigure { get; private set; }

        public RouteMixerConfigure()
        {
            this.MixerAutoMixConfigure = new MixerAutoMixConfigure();
            this.MixerGateConfigure = new MixerGateConfigure();
            this.MixerDuckerConfigure = new MixerDuckerConfigure();
            this.MixerFaderConfigure = new MixerFaderConfigure();
            this.MixerMatrixConfigure = new MixerMatrixConfigure();
        }

        /// <summary>
        /// Maps channels 1 to 6 to indexes 0 to 5; since ch is a byte, the lower test rejects only
        /// 0. Example: 6 gives 5, while 0 or 7 gives -1.
        /// </summary>
        public int GetChIndex(byte ch)
        {
            if ((ch <= 0) || (ch > 6))
            {
                return Constant.INDEX_INVALID;
            }
            return ch - 1;
        }

        /// <summary>
        /// Copies the parts in a fixed order and returns false at the first part that fails, so
        /// parts before it keep their new values and later parts keep their old ones. A null source
        /// changes nothing.
        /// </summary>
        public bool Copy(RouteMixerConfigure parameterClass)
        {
            if (parameterClass == null)
            {
                return false;
            }
            if (this.MixerAutoMixConfigure.Copy(parameterClass.MixerAutoMixConfigure) == false)
            {
                return false;
            }
            if (this.MixerGateConfigure.Copy(parameterClass.MixerGateConfigure) == false)
            {
                return false;
            }
            if (this.MixerDuckerConfigure.Copy(parameterClass.MixerDuckerConfigure) == false)
            {
                return false;
            }
            if (this.MixerFaderConfigure.Copy(parameterClass.MixerFaderConfigure) == false)
            {
                return false;
            }
            if (this.MixerMatrixConfigure.Copy(parameterClass.MixerMatrixConfigure) == false)
            {
                return false;
            }
            return true;
        }

        public void SetDefault()
        {
            this.MixerAutoMixConfigure.SetDefault();
            this.MixerGateConfigure.SetDefault();
            this.MixerDuckerConfigure.SetDefault();
            this.MixerFaderConfigure.SetDefault();
            this.MixerMatrixConfigure.SetDefault();
        }

        /// <summary>
        /// Holds the -1 invalid-index value returned by this class's GetChIndex, matching
        /// MixerFaderConfigure.Constant.
        /// </summary>
        public class Constant
        {
            public const int INDEX_INVALID = -1;
        }
    }
}
