/*
 * Drives a password dialog that switches the user to administrator authority. Password is
 * validated by its DataAnnotations attributes (required, 4 to 16 characters). Its setter raises
 * change notifications for IsOkEnabled and Background, both derived from that validation.
 * OnOkClick passes the password to ModelFacade.LoginAdministrator. On success it publishes the
 * authority-changed event and closes the window through the messenger; on failure it shows a
 * message and the dialog stays open.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Windows.Media;
using Livet.Messaging.Windows;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.WpfLib.Common;
using MELDARIA.WpfLib.Linq;

using UIResources = MELDARIA.ALControl.Infrastructure.Properties.UIResources;

namespace MELDARIA.ALControl.ViewModels
{
  /// <summary>
  /// ユーザ変更指示ダイアログのViewModelのクラスです。
  /// </summary>
  internal sealed class UserChangeDialogViewModel : ViewModelBase
  {
    /// <summary>
    /// パスワード
    /// </summary>
    [Required(ErrorMessageResourceName = "ErrorPasswordFieldNeeded", ErrorMessageResourceType = typeof(MessageResources))]
    [StringLength(16, MinimumLength = 4, ErrorMessageResourceName = "ErrorPasswordFieldFrom4To16", ErrorMessageResourceType = typeof(MessageResources))]
    public string Password
    {
      get { return _password; }
      set
      {
        // An unchanged value returns early, so the dependent properties are not re-notified.
        if (_password == value)
          return;
        _password = value;
        RaisePropertyChanged(() => IsOkEnabled);
        RaisePropertyChanged(() => Background);
      }
    }
    private string _password = string.Empty;

    #region 計算プロパティ
    /// <summary>
    /// OK のボタン「Enabled」プロパティの表示用プロパティです。
    /// </summary>
    public bool IsOkEnabled
    {
      get
      {
        // For example, "abc" (3 characters) fails StringLength and disables OK, while any string
        // of 4 to 16 characters enables it.
        return ((IValidationInfo) this).IsValid(() => Password);
      }
    }

    /// <summary>
    /// テキストボックスの背景色プロパティの表示用プロパティです。
    /// </summary>
    public Brush Background
    {
      get
      {
        // The box turns pink whenever the password fails validation.
        return IsOkEnabled ? Brushes.Transparent : Brushes.Pink;
      }
    }
    #endregion

    #region イベント処理メソッド
    /// <summary>
    /// 「OK」ボタンのクリックイベント処理メソッドです。
    /// </summary>
    public void OnOkClick()
    {
      // パスワードのチェックを実施します。
      var isSuccess = ModelFacade.LoginAdministrator(Password);

      // 結果に基づいて、処理をおこないます。
      if (isSuccess)
      {
        // 権限変更を通知し、ダイアログを終了します。
        GetEvent<Infrastructure.Events.UserAuthorityChangedEvent>().Publish(Infrastructure.Events.UserAuthorityChangedEvent.Authority.Administrator);
        // The event is published before the close message is raised. The message key must match
        // the key the view's Livet trigger listens on.
        var wam = new WindowActionMessage("WindowsActionMessage", WindowAction.Close);
        Messenger.Raise(wam);
      }
      else
      {
        // エラーを通知し、ダイアログを表示したままにします。
        var cm = new Livet.Messaging.ConfirmationMessage(MessageResources.InfoConfirmPasswordFail, UIResources.AppTitle, System.Windows.MessageBoxImage.Asterisk, System.Windows.MessageBoxButton.OK, "ConfirmationDialog");
        // The "ConfirmationDialog" key routes this message to the view's message box trigger; the
        // window is not closed here.
        Messenger.Raise(cm);
      }
    }
    #endregion
  }
}
