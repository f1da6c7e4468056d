/*
 * Bundles every per-speaker setting group (security, group sync, mute, gain, filter, EQ,
 * compressor, band compressor, delay, beam steering and Cobra output mute) into one object that
 * can be copied or reset as a whole. Each group object is created once in the constructor and its
 * setter is private, so the references never change, and Copy and SetDefault work on those same
 * objects rather than replacing them. Copy delegates to each group's own Copy in a fixed order and
 * can leave beam steering out, while CopyBeamSteering copies only that group.
 */
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// スピーカ単体の保有する設定群を取りまとめて保持するクラス。
    /// </summary>
    public sealed class SpkConfigure
    {
        #region Public properties

        /// <summary>
        /// SPK単体のセキュリティ設定を保持。
        /// </summary>
        public SpkSecurityConfigure SpkSecurityConfigure { get; private set; }

        /// <summary>
        /// SPK単体グループ同期設定を保持。
        /// </summary>
        public SpkSyncConfigure SpkGroupSyncConfigure { get; private set; }

        /// <summary>
        /// SPK単体Mute設定を保持。
        /// </summary>
        public SpkMuteConfigure SpkMuteConfigure { get; private set; }

        /// <summary>
        /// SPK単体Gain設定を保持。
        /// </summary>
        public SpkGainConfigure SpkGainConfigure { get; private set; }

        /// <summary>
        /// SPK単体フィルタ設定を保持。
        /// </summary>
        public SpkFilterConfigure SpkFilterConfigure { get; private set; }

        /// <summary>
        /// SPK単体イコライザ設定を保持。
        /// </summary>
        public SpkEqConfigure SpkEqConfigure { get; private set; }

        /// <summary>
        /// SPK単体コンプレッサ設定を保持。
        /// </summary>
        public SpkCompConfigure SpkCompConfigure { get; private set; }

        /// <summary>
        /// SPK単体従来型マルチバンドコンプレッサ設定を保持。
        /// </summary>
        public SpkBandCompConfigure SpkBandCompConfigure { get; private set; }

        /// <summary>
        /// SPK単体ディレイ設定を保持。
        /// </summary>
        public SpkDelayConfigure SpkDelayConfigure { get; private set; }

        /// <summary>
        /// SPK単体ビームステアリング設定を保持。
        /// </summary>
        public SpkSteeringConfigure SpkSteeringConfigure { get; private set; }

        /// <summary>
        /// SPK単体Cobra出力mute設定を保持。
        /// </summary>
        public SpkCobraOutputMuteConfigure SpkCobraOutputMuteConfigure { get; private set; }

        #endregion Public properties

        #region Constructor

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public SpkConfigure()
        {
            // All eleven groups must be built here, because the other methods dereference them
            // without null checks.
            this.SpkSecurityConfigure = new SpkSecurityConfigure();
            this.SpkGroupSyncConfigure = new SpkSyncConfigure();
            this.SpkMuteConfigure = new SpkMuteConfigure();
            this.SpkGainConfigure = new SpkGainConfigure();
            this.SpkFilterConfigure = new SpkFilterConfigure();
            this.SpkEqConfigure = new SpkEqConfigure();
            this.SpkCompConfigure = new SpkCompConfigure();
            this.SpkBandCompConfigure = new SpkBandCompConfigure();
            this.SpkDelayConfigure = new SpkDelayConfigure();
            this.SpkSteeringConfigure = new SpkSteeringConfigure();
            this.SpkCobraOutputMuteConfigure = new SpkCobraOutputMuteConfigure();
        }

        #endregion Constructor

        #region Public method

        /// <summary>
        /// 中身のコピー。
        /// PPBへの反映か、受信応答からの書き込みのどちらかは、
        /// 不安定なビームステアリングパラメータが送られてくることがあるので、
        /// デフォルトをtrueとするが、falseのとき受信応答をコピーさせないことを明示する。
        /// </summary>
        /// <param name="parameterClass">設定値。</param>
        /// <param name="is_copy_steering">ビームステアリングパラメータ。</param>
        /// <returns>設定チェック。</returns>
        public bool Copy(SpkConfigure parameterClass, bool is_copy_steering = true)
        {
            // NULL参照チェック。
            if (parameterClass == null)
            {
                // A null source changes nothing and reports false.
                return false;
            }

            // 設定。
            if (!this.SpkSecurityConfigure.Copy(parameterClass.SpkSecurityConfigure))
                return false;

            // Groups are copied in order, and the method returns at the first group whose Copy
            // reports false. The groups before it already hold the source's values and those after
            // it keep their old ones, so a false result can mean a partial copy.
            if (!this.SpkGroupSyncConfigure.Copy(parameterClass.SpkGroupSyncConfigure))
                return false;

            if (!this.SpkMuteConfigure.Copy(parameterClass.SpkMuteConfigure))
                return false;

            if (!this.SpkGainConfigure.Copy(parameterClass.SpkGainConfigure))
                return false;

            if (!this.SpkFilterConfigure.Copy(parameterClass.SpkFilterConfigure))
                return false;

            if (!this.SpkEqConfigure.Copy(parameterClass.SpkEqConfigure))
                return false;

            if (!this.SpkCompConfigure.Copy(parameterClass.SpkCompConfigure))
                return false;

            if (!this.SpkBandCompConfigure.Copy(parameterClass.SpkBandCompConfigure))
                return false;

            if (!this.SpkDelayConfigure.Copy(parameterClass.SpkDelayConfigure))
                return false;

            // With is_copy_steering false, the steering group keeps its current values while all
            // the other groups are copied, so the source's beam steering parameters never
            // overwrite the local ones.
            if (is_copy_steering)
            {
                // A failure at this step is only possible when steering is being copied.
                if (!this.SpkSteeringConfigure.Copy(parameterClass.SpkSteeringConfigure))
                    return false;
            }

            // Cobra output mute is still copied after the steering step, whichever way
            // is_copy_steering is set.
            if (!this.SpkCobraOutputMuteConfigure.Copy(parameterClass.SpkCobraOutputMuteConfigure))
                return false;

            // True only when every attempted group copy succeeded.
            return true;
        }

        /// <summary>
        /// 指定部分のコピー。
        /// </summary>
        /// <param name="parameterClass">設定値。</param>
        /// <returns>設定チェック。</returns>
        public bool CopyBeamSteering(SpkConfigure parameterClass)
        {
            // NULL参照チェック。
            if (parameterClass == null)
            {
                return false;
            }

            // 設定。
            if (!this.SpkSteeringConfigure.Copy(parameterClass.SpkSteeringConfigure))
                return false;

            // Only the steering group is touched here; the other ten groups keep their values.
            return true;
        }

        /// <summary>
        /// デフォルト化。
        /// </summary>
        public void SetDefault()
        {
            // Resets each group in place, so callers holding a reference to a group object see the
            // defaults too.
            this.SpkSecurityConfigure.SetDefault();
            this.SpkGroupSyncConfigure.SetDefault();
            this.SpkMuteConfigure.SetDefault();
            this.SpkGainConfigure.SetDefault();
            this.SpkFilterConfigure.SetDefault();
            this.SpkEqConfigure.SetDefault();
            this.SpkCompConfigure.SetDefault();
            this.SpkBandCompConfigure.SetDefault();
            this.SpkDelayConfigure.SetDefault();
            this.SpkSteeringConfigure.SetDefault();
            this.SpkCobraOutputMuteConfigure.SetDefault();
        }

        #endregion Public method
    }
}
