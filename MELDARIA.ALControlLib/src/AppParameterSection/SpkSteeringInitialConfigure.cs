/*
 * Holds a starting pair of steering settings, one EQ and one compressor, and can push them into a
 * speaker's configuration. The constructor creates both parts. SetDefault resets both parts. Copy
 * pulls values from another instance into this one. SetInitialConfigure goes the other way: it
 * writes this instance's parts into the target's SpkSteeringConfigure. Both copy methods handle EQ
 * first and stop at the first failure, so EQ may already be overwritten when the compressor copy
 * then fails.
 */
using System;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.AppParameterSection
{
    /// <summary>
    /// SpkSteeringInitialConfigureクラス
    /// </summary>
    [Serializable]
    public sealed class SpkSteeringInitialConfigure
    {
        /// <summary>
        /// SpkSteeringEqConfigureの取得
        /// </summary>
        public SpkSteeringEqConfigure SpkSteeringEqConfigure { get; private set; }

        /// <summary>
        /// SpkSteeringCompConfigureの取得
        /// </summary>
        public SpkSteeringCompConfigure SpkSteeringCompConfigure { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SpkSteeringInitialConfigure()
        {
            // Both parts are created here and their setters are private, so the other methods can
            // call into them without null checks.
            SpkSteeringEqConfigure = new SpkSteeringEqConfigure();
            SpkSteeringCompConfigure = new SpkSteeringCompConfigure();
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <param name="parameterClass">コピー元</param>
        /// <returns>True:成功/False:失敗</returns>
        public bool Copy(SpkSteeringInitialConfigure parameterClass)
        {
            if (parameterClass == null)
            {
                return false;
            }
            // If the EQ copy fails, the compressor part is left untouched. If only the compressor
            // copy fails, the EQ part has already taken the source's values.
            if (!SpkSteeringEqConfigure.Copy(parameterClass.SpkSteeringEqConfigure))
            {
                return false;
            }
            if (!SpkSteeringCompConfigure.Copy(parameterClass.SpkSteeringCompConfigure))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 設定値を規定値にする
        /// </summary>
        public void SetDefault()
        {
            SpkSteeringEqConfigure.SetDefault();
            SpkSteeringCompConfigure.SetDefault();
        }

        /// <summary>
        /// SpkConfigure配下の初期設定
        /// </summary>
        /// <param name="targetClass">SpkConfigure</param>
        /// <returns>True:成功/False:失敗</returns>
        public bool SetInitialConfigure(SpkConfigure targetClass)
        {
            // Data flows from this instance into the target, the reverse of Copy. The target's
            // SpkSteeringConfigure and its parts are dereferenced without a check.
            if (targetClass == null)
            {
                return false;
            }

            // EQ
            if (!targetClass.SpkSteeringConfigure.SpkSteeringEqConfigure.Copy(SpkSteeringEqConfigure))
            {
                return false;
            }
            // Comp
            if (!targetClass.SpkSteeringConfigure.SpkSteeringCompConfigure.Copy(SpkSteeringCompConfigure))
            {
                return false;
            }
            return true;
        }
    }
}
