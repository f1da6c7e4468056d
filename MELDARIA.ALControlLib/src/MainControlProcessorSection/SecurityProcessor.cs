/*
 * Tracks whether the application runs in installer mode (255) or general user mode (0), and
 * answers whether a parameter's security level is locked for that mode. The mode starts as
 * installer. SetDefault drops to user mode when the project's stored password has a non-zero
 * length, Administration restores installer mode on a matching password, and Logout returns to
 * user mode. Both lock checks map the mode to a SecurityLevelENUM value and compare it with the
 * parameter's level. Password data comes from the current project's SecurityManager.
 */
namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    using static MELDARIA.ALControlLib.Common.Enums;
    using MELDARIA.ALControlLib.ProjectParameterSection;

    /// <summary>
    /// セキュリティ情報を取り扱う。
    /// </summary>
    public sealed class SecurityProcessor
    {
        /// <summary>
        /// インストーラ権限のユーザモード
        /// </summary>
        private const ushort AdministratorMode = 255;

        /// <summary>
        /// 一般ユーザのユーザモード
        /// </summary>
        private const ushort UserMode = 0;

        /// <summary>
        /// 現在のユーザレベルを取得する。
        /// </summary>
        public ushort CurrentUserMode { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SecurityProcessor()
        {
            this.CurrentUserMode = AdministratorMode;
        }

        /// <summary>
        /// 現在のDDPの権限情報を取り扱います。
        /// </summary>
        public void SetDefault()
        {
            var secureMgr = this.GetSecurityManager();

            // A stored password with length above zero means starting in user mode. With no
            // password, installer rights are given without a login.
            if (secureMgr.SecurityAdminInformation.password_length > 0)
            {
                this.CurrentUserMode = UserMode;
                return;
            }

            this.CurrentUserMode = AdministratorMode;
            return;
        }

        /// <summary>
        /// インストーラ権限に変更します。
        /// </summary>
        /// <param name="password">パスワード文字列</param>
        /// <returns>True : 成功, False : 失敗</returns>
        public bool Administration(string password)
        {
            var secureMgr = this.GetSecurityManager();
            // CompareTo must return 0 for a match. On a mismatch the mode is left as it was, so a
            // failed attempt does not log out an installer.
            if (secureMgr.SecurityAdminInformation.password.CompareTo(password) == 0)
            {
                this.CurrentUserMode = AdministratorMode;
                return true;
            }

            return false;
        }

        /// <summary>
        /// ログアウトします。
        /// </summary>
        public void Logout()
        {
            this.CurrentUserMode = UserMode;
        }

        /// <summary>
        /// アプリケーションでログインするパスワードを変更します。
        /// </summary>
        /// <param name="password">パスワード文字列</param>
        public void SetAuthorityPassword(string password)
        {
            var secureMgr = this.GetSecurityManager();
            // Only the stored password string is replaced; the current mode does not change.
            secureMgr.SecurityAdminInformation.password = password;
        }

        /// <summary>
        /// 現在のユーザーのレベルでセキュリティが解除可能かどうかを返します。
        /// </summary>
        /// <param name="security_level">パラメータに設定されているセキュリティレベル</param>
        /// <returns>True : 使用不可, False : 使用可能</returns>
        public bool IsSecurityLocked(ushort security_level)
        {
            SecurityLevelENUM userLevel;

            // Installer mode is allowed up to the Mid level, and user mode only up to Off.
            if (this.CurrentUserMode == AdministratorMode)
            {
                userLevel = SecurityLevelENUM.Mid;
            }
            else
            {
                userLevel = SecurityLevelENUM.Off;
            }

            // Locked when the parameter's level is numerically above the allowed level, so the
            // numeric order of the enum values decides the result.
            return security_level > (ushort)userLevel;
        }

        /// <summary>
        /// 現在のユーザーのレベルでセキュリティ解除設定変更が可能かどうかを返します。
        /// </summary>
        /// <param name="security_level">パラメータに設定されているセキュリティレベル</param>
        /// <returns>True : 使用不可, False : 使用可能</returns>
        public bool IsSecurityChangeLocked(ushort security_level)
        {
            SecurityLevelENUM userLevel;

            // Changing a lock setting uses higher limits: High for installer mode and Low for user
            // mode.
            if (this.CurrentUserMode == AdministratorMode)
            {
                userLevel = SecurityLevelENUM.High;
            }
            else
            {
                userLevel = SecurityLevelENUM.Low;
            }

            return security_level > (ushort)userLevel;
        }

        /// <summary>
        /// パラメータ情報を取得する
        /// </summary>
        /// <returns>SecurityManagerクラス</returns>
        public SecurityManager GetSecurityManager()
        {
            // The manager is looked up on every call, so the one belonging to whichever project is
            // current is used.
            return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SecurityManager;
        }
    }
}
