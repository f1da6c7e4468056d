/*
 * Holds a security level together with its display text and detail. Two static checks ask the
 * shared MainControlProcessor's security processor whether a given level is locked. The checks
 * read no ProtectInfo instance and invert the lock answer, so true means allowed.
 */
using System;
using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Models
{
    /// <summary>
    /// 保護情報
    /// </summary>
    public sealed class ProtectInfo
    {
        /// <summary>
        /// セキュリティレベル
        /// </summary>
        public SecurityLevel Security { get; private set; }

        /// <summary>
        /// レベル
        /// </summary>
        public string Level { get; private set; }

        /// <summary>
        /// 詳細
        /// </summary>
        public string Detail { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="security">セキュリティレベル</param>
        /// <param name="level">レベル</param>
        /// <param name="detail">詳細</param>
        public ProtectInfo(SecurityLevel security, string level, string detail)
        {
            Security = security;
            Level = level;
            Detail = detail;
        }

        /// <summary>
        /// 操作を許可しているか
        /// </summary>
        /// <param name="targetLevel">操作セキュリティレベル</param>
        /// <returns>true:許可、false:ロック</returns>
        public static bool IsOperationAllowed(SecurityLevel targetLevel)
        {
            // The level is passed as its numeric UInt16 value, and the processor instance is
            // fetched again on every call.
            return !ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.SecurityProcessor.IsSecurityLocked((UInt16)targetLevel);
        }

        /// <summary>
        /// 設定変更を許可しているか
        /// </summary>
        /// <param name="targetLevel">設定変更セキュリティレベル</param>
        /// <returns>true:許可、false:ロック</returns>
        public static bool IsSecurityChangeAllowed(SecurityLevel targetLevel)
        {
            // Same pattern as IsOperationAllowed, but asks about the lock on changing settings
            // rather than on operations.
            return !ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.SecurityProcessor.IsSecurityChangeLocked((UInt16)targetLevel);
        }
    }
}
