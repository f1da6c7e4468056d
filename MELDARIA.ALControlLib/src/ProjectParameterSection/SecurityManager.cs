/*
 * Holds a project's security settings: a security mode flag plus a SecurityConfigure object and a
 * SecurityAdminInformation object, all reset through SetDefault. The constructor creates both
 * objects before calling SetDefault, and Copy overwrites the flag and then delegates to each
 * object's own Copy.
 */
namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    public sealed class SecurityManager
    {
        //-----------------------------------
        //定数
        //-----------------------------------
        const bool SECURITY_MODE_DEFAULT = false;

        //-----------------------------------
        //プロパティ
        //-----------------------------------
        public bool _securityMode {
            get;
            set;
        }

        public SecurityConfigure SecurityConfigure {
            get;
            private set;
        }

        public SecurityAdminInformation SecurityAdminInformation {
            get;
            private set;
        }

        //-----------------------------------
        //パブリック メソッド
        //-----------------------------------
        //コンストラクタ
        public SecurityManager() {
            this.SecurityConfigure = new SecurityConfigure();

            this.SecurityAdminInformation = new SecurityAdminInformation();

            this.SetDefault();
        }

        #region パブリック メソッド - コピー
        /// <summary>
        /// Copies in a fixed order and stops at the first false, so a false result can leave the
        /// mode flag or SecurityConfigure already overwritten while SecurityAdminInformation is
        /// unchanged.
        /// </summary>
        public bool Copy(SecurityManager parameterClass) {
            if (parameterClass == null) {
                return false;
            }

            //このクラス内
            this._securityMode = parameterClass._securityMode;

            //セキュリティ情報クラス
            if (!this.SecurityConfigure.Copy(parameterClass.SecurityConfigure)) {
                return false;
            }

            //セキュリティログイン情報クラス
            if (!this.SecurityAdminInformation.Copy(parameterClass.SecurityAdminInformation)) {
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Sets the mode flag to false and lets each owned object reset itself.
        /// </summary>
        public void SetDefault() {
            this._securityMode = SECURITY_MODE_DEFAULT;

            this.SecurityConfigure.SetDefault();
            this.SecurityAdminInformation.SetDefault();
        }
    }
}
