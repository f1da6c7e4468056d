/*
 * Shows a Livet ConfirmationMessage as a standard MessageBox owned by the window hosting the
 * associated element. The chosen button is written back into the message's Response: Yes or OK
 * gives true, Cancel gives null, and any other result, such as No, gives false. Messages of other
 * types are ignored and get no response.
 */
using Livet.Behaviors.Messaging;
using Livet.Messaging;
using System.Windows;

namespace MELDARIA.ALControl.Infrastructure.Livet
{
    /// <summary>
    /// 確認ダイアログ イベントアクションクラス
    /// </summary>
    public sealed class ConfirmationDialogInteractionMessageAction : InteractionMessageAction<FrameworkElement>
    {
        protected override void InvokeAction(InteractionMessage message)
        {
            var msg = message as ConfirmationMessage;
            if (msg != null)
            {
                var result = MessageBox.Show
                                (Window.GetWindow(this.AssociatedObject), msg.Text, msg.Caption, msg.Button, msg.Image);
                if (result == MessageBoxResult.Yes || result == MessageBoxResult.OK)
                {
                    msg.Response = true;
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    msg.Response = null;
                }
                else
                {
                    msg.Response = false;
                }
            }
        }
    }
}
