/*
 * Backs the security dialogs by editing a SecurityEntity from ModelFacade.StartSecurityEdit in
 * OnLoaded and ending that edit through EndSecurityEdit in OnUnloaded. Subclasses set
 * IsProjectSecurity and IsPresetSecurity, which this class only passes on to EndSecurityEdit. In a
 * password entry step, Password and ConfirmPassword are validated; when the step closes,
 * OnPasswordClosed records the user level and keeps the typed password in _commitedPassword. If
 * OnOKClick was called, OnUnloaded sets that password, or an empty one for an unauthorized level,
 * on the model, and publishes ProhibitionLevelChangedEvent after the edit ends.
 * SpeakerChangedCommand switches which speaker's filter levels are shown.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Media;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WpfLib.Linq;
using Livet.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MELDARIA.ALControl.ViewModels
{
    internal class SecurityDialogViewModel : ViewModelBase
    {
        #region フィールドとプロパティ

        private SecurityEntity _securityEntity;
        private string _password = String.Empty;
        private string _confirmPassword = String.Empty;
        private IEnumerable<SecurityFilterEntity> _currentSpeakerInfos;
        private ListenerCommand<string> _speakerChangedCommand;
        /// <summary>
        /// Holds the password captured when the password step closes. Password is cleared at that
        /// point, so this copy is what OnUnloaded sends to the model.
        /// </summary>
        private String _commitedPassword = String.Empty;
        /// <summary>
        /// Set only by OnOKClick; OnUnloaded uses it to decide whether to set the password, what to
        /// pass to EndSecurityEdit, and whether to publish the event.
        /// </summary>
        private bool _isOk;
        /// <summary>
        /// Set by OnPasswordOKClick and reset by OnPasswordClosed after it has chosen the user
        /// level.
        /// </summary>
        private bool _isPasswordOKClicked;

        /// <summary>
        /// 禁止レベルリストを取得・設定します。
        /// </summary>
        public ReadOnlyCollection<ProtectInfo> Protects
        {
            get
            {
                // ユーザレベルがメンテナンスレベルなら禁止レベルすべてを有効化する
                if (ModelFacade.CurrentUserLevel == UserLevelType.Administrator)
                {
                    // Administrators get the whole shared list; for every other user a new
                    // filtered collection is built on each read.
                    return InfraConstant.Protects;
                }
                // メンテナンスレベル以外は禁止レベルの上限を「設定禁止レベル」にしないとだめ
                else
                {
                    // For non-maintenance users, only levels strictly below High are
                    // offered.
                    return new ReadOnlyCollection<ProtectInfo>
                        (InfraConstant.Protects.Where(item => item.Security < SecurityLevel.High).ToArray());
                }
            }
        }

        /// <summary>
        /// カレントスピーカの情報を取得・設定します。
        /// </summary>
        public IEnumerable<SecurityFilterEntity> CurrentSpeakerInfos
        {
            get
            {
                return _currentSpeakerInfos;
            }
            private set
            {
                _currentSpeakerInfos = value;

                RaisePropertyChanged(() => CurrentSpeakerInfos);
            }
        }

        /// <summary>
        /// セキュリティ情報を取得・設定します。
        /// </summary>
        public SecurityEntity SecurityEntity
        {
            get
            {
                return _securityEntity;
            }
            private set
            {
                _securityEntity = value;
                RaisePropertyChanged(() => SecurityEntity);
                // The three CanChange properties read from the entity, so they are refreshed
                // whenever the entity is replaced.
                RaisePropertyChanged(() => CanChangeOperationLevel);
                RaisePropertyChanged(() => CanChangeChangeNameLevel);
                RaisePropertyChanged(() => CanChangeBeamSteeringLevel);
            }
        }

        /// <summary>
        /// パスワードを取得・設定します。
        /// </summary>
        [Required(ErrorMessageResourceName = "ErrorPasswordFieldNeeded", ErrorMessageResourceType = typeof(MessageResources))]
        [StringLength(16, MinimumLength = 4, ErrorMessageResourceName = "ErrorPasswordFieldFrom4To16", ErrorMessageResourceType = typeof(MessageResources))]
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                if (_password == value)
                {
                    return;
                }

                _password = value;
                // IsOkEnabled and Background depend on both password fields, so both setters
                // notify them.
                RaisePropertyChanged(() => IsOkEnabled);
                RaisePropertyChanged(() => Background);
            }
        }

        /// <summary>
        /// パスワード確認を取得・設定します。
        /// </summary>
        [Required(ErrorMessageResourceName = "ErrorPasswordFieldNeeded", ErrorMessageResourceType = typeof(MessageResources))]
        [StringLength(16, MinimumLength = 4, ErrorMessageResourceName = "ErrorPasswordFieldFrom4To16", ErrorMessageResourceType = typeof(MessageResources))]
        public string ConfirmPassword
        {
            get
            {
                return _confirmPassword;
            }
            set
            {
                if (_confirmPassword == value)
                {
                    return;
                }

                _confirmPassword = value;
                RaisePropertyChanged(() => IsOkEnabled);
                RaisePropertyChanged(() => Background);
            }
        }

        /// <summary>
        /// ユーザレベルを変更できるか否かを取得します。
        /// </summary>
        public bool CanChangeUserLevel
        {
            get
            {
                return ModelFacade.CurrentUserLevel == UserLevelType.Administrator;
            }
        }
        /// <summary>
        /// 動作禁止を変更できるか否かを取得します。
        /// </summary>
        public bool CanChangeOperationLevel
        {
            get
            {
                if (SecurityEntity == null)
                {
                    return false;
                }
                // ProtectInfo decides from the entity's current level whether this setting may be
                // changed; this returns false until an entity has been loaded.
                return ProtectInfo.IsSecurityChangeAllowed(SecurityEntity.OperationStackSpeakerLevel);
            }
        }

        /// <summary>
        /// スタック名・スピーカー名禁止を変更できるか否かを取得します。
        /// </summary>
        public bool CanChangeChangeNameLevel
        {
            get
            {
                if (SecurityEntity == null)
                {
                    return false;
                }
                return ProtectInfo.IsSecurityChangeAllowed(SecurityEntity.ChangeNameStackSpeakerLevel);
            }
        }

        /// <summary>
        /// BeamSteeringを変更できるか否かを取得します。
        /// </summary>
        public bool CanChangeBeamSteeringLevel
        {
            get
            {
                if (SecurityEntity == null)
                {
                    return false;
                }
                return ProtectInfo.IsSecurityChangeAllowed(SecurityEntity.BeamSteeringLevel);
            }
        }

        /// <summary>
        /// OKボタンが押せるか否かを取得・設定します。
        /// </summary>
        public bool IsOkEnabled
        {
            // Each field must pass IsValid, and the two must be equal by ordinal comparison; for
            // example, "abcd" and "abce" fail the match even if each is valid on its own.
            get
            {
                // 入力ﾁｪｯｸをすルロジック。
                bool isInputValidated = this.IsValid(() => Password);
                bool isInputValidated2 = this.IsValid(() => ConfirmPassword);

                // 入力ﾁｪｯｸをしたらﾊﾟｽﾜｰﾄﾞが一致しているかﾁｪｯｸ。
                return isInputValidated && isInputValidated2 && Password == ConfirmPassword;
            }
        }

        /// <summary>
        /// 背景を取得・設定します。
        /// </summary>
        public Brush Background
        {
            get
            {
                // Pink marks the password fields while OK cannot be pressed.
                return IsOkEnabled ? Brushes.Transparent : Brushes.Pink;
            }
        }

        /// <summary>
        /// スピーカーが変更された時の挙動を行うイベントハンドラを取得します。
        /// </summary>
        public ListenerCommand<string> SpeakerChangedCommand
        {
            get
            {
                if (_speakerChangedCommand == null)
                {
                    // Created on first read and reused, so the view always binds to the same
                    // command instance.
                    _speakerChangedCommand = new ListenerCommand<string>(OnSpeakerChanged);
                }

                return _speakerChangedCommand;
            }
        }

        /// <summary>
        /// プロジェクトセキュリティダイアログを開いているのか否かを取得・設定します。
        /// </summary>
        protected bool IsProjectSecurity { private get; set; }

        /// <summary>
        /// プリセットセキュリティダイアログを開いているのか否かを取得・設定します。
        /// </summary>
        protected bool IsPresetSecurity { private get; set; }

        #endregion

        #region イベントハンドラと処理

        /// <summary>
        /// 「OK」が押された時の処理を行います。
        /// </summary>
        public void OnOKClick()
        {
            // Only records the choice; OnUnloaded applies it when the view closes.
            _isOk = true;
        }

        public void OnPasswordOKClick()
        {
            _isPasswordOKClicked = true;
        }

        public void OnPasswordClosed()
        {
            // Closing the step with its OK button marks the entity Authorized; any other close
            // marks it UnAuthorized. The enum value is cast through short into SecurityLevel.
            SecurityEntity.UserLevel = _isPasswordOKClicked ? (SecurityLevel)(short)UserLevelType.Authorized : (SecurityLevel)(short)UserLevelType.UnAuthorized;
            // Raised by hand because changing a member of the entity does not go through the
            // SecurityEntity setter.
            RaisePropertyChanged(() => SecurityEntity);

            // The password is kept before the fields are cleared, so the inputs start empty next
            // time while OnUnloaded can still send it.
            _commitedPassword = Password;
            _isPasswordOKClicked = false;
            Password = string.Empty;
            ConfirmPassword = string.Empty;
        }

        /// <summary>
        /// Viewの読み込み時処理を行います。
        /// セキュリティ編集開始処理、動作禁止スピーカーフィルターの表示を行います。
        /// </summary>
        protected sealed override void OnLoaded()
        {
            base.OnLoaded();

            // Assigning through the property also refreshes the CanChange bindings.
            SecurityEntity = ModelFacade.StartSecurityEdit();
            // Reset so that a password from an earlier opening is not sent.
            _commitedPassword = String.Empty;

            // The filter view starts on the first speaker, when there is one.
            if (SecurityEntity.SpeakerLevel != null && SecurityEntity.SpeakerLevel.Any())
            {
                // 「動作禁止スピーカーフィルター」のスピーカーフィルターの表示を更新する
                CurrentSpeakerInfos = GetSpeakerFilterInfo(SecurityEntity.SpeakerLevel[0].Name);
            }
        }

        /// <summary>
        /// Viewの終了時処理を行います。
        /// セキュリティ編集確定処理、スピーカーフィルター編集確定処理を行います。
        /// </summary>
        protected override void OnUnloaded()
        {
            base.OnUnloaded();

            // An UnAuthorized level clears the authority password. Otherwise a password is sent
            // only if one was committed, so an empty commit leaves the model's password as it was.
            if (_isOk)
            {
                // ダイアログでパスワードを未入力状態でOKを押された場合は認証用Passwordを設定しない。
                if (SecurityEntity.UserLevel == (SecurityLevel)(short)UserLevelType.UnAuthorized)
                {
                    ModelFacade.SetAuthorityPassword(String.Empty);
                }
                else if (_commitedPassword.Length > 0)
                {
                    ModelFacade.SetAuthorityPassword(_commitedPassword);
                }
            }

            // The edit is ended on every unload, with _isOk as the first argument.
            ModelFacade.EndSecurityEdit(_isOk, IsProjectSecurity, IsPresetSecurity);

            if (_isOk)
            {
                // Published only on OK, and only after EndSecurityEdit has returned.
                GetEvent<ProhibitionLevelChangedEvent>().Publish(null);
            }
        }

        #endregion

        #region イベント処理メソッド

        private void OnSpeakerChanged(String speakerName)
        {
            // Called by SpeakerChangedCommand with the name of the selected speaker.
            CurrentSpeakerInfos = GetSpeakerFilterInfo(speakerName);
        }

        private IEnumerable<SecurityFilterEntity> GetSpeakerFilterInfo(String speakerName)
        {
            try
            {
                // A null name returns null, which clears the filter list shown.
                if (speakerName == null)
                {
                    return null;
                }

                // If no speaker has this name, SingleOrDefault gives null and the member access
                // throws; if two speakers share the name, SingleOrDefault throws. The catch turns
                // both cases into null. Filters whose category is Unknown are left out.
                return SecurityEntity.SpeakerLevel
                    .SingleOrDefault(item => item != null && item.Name == speakerName)
                    .SpeakerFilterLevel
                    .Where(filter => filter.Category != SecurityCategory.Unknown);
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
