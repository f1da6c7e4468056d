/*
 * Holds seven ushort security levels for SPK connections. The constructor allocates the array once
 * and zeroes it. SetDefault and Copy then overwrite the entries in place, so the array instance
 * never changes for the life of the object.
 */
using System.Runtime.InteropServices;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// SPK接続時のセキュリティーレベル設定
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public sealed class SpkSecurityConfigure
    {
        /// <summary>
        /// セキュリティーレベル
        /// </summary>
        public ushort[] SecurityLevel { get; private set; }

        public SpkSecurityConfigure()
        {
            this.SecurityLevel = new ushort[7];
            SetDefault();
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <param name="parameterClass">パラメータクラス</param>
        /// <returns>コピー結果</returns>
        public bool Copy(SpkSecurityConfigure parameterClass)
        {
            if (parameterClass == null)
            {
                return false;
            }

            // The fixed count of seven matches the constructor's allocation. The setter is
            // private, so both arrays always hold exactly seven entries.
            for (int i = 0; i < 7; i++)
            {
                this.SecurityLevel[i] = parameterClass.SecurityLevel[i];
            }
            return true;
        }

        /// <summary>
        /// デフォルト値
        /// </summary>
        public void SetDefault()
        {
            for (int i = 0; i < 7; i++)
            {
                this.SecurityLevel[i] = 0;
            }
        }
    }
}
