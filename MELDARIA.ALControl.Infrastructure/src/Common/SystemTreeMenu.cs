namespace MELDARIA.ALControl.Infrastructure.Common
{
    /// <summary>
    /// システムツリーのメニュー操作です（<see cref="Events.SystemTreeMenuNotifiedEvent"/>のペイロード）。
    /// </summary>
    public enum SystemTreeMenu
    {
        /// <summary>スタックの追加</summary>
        AddStack,
        /// <summary>スタックの削除</summary>
        DeleteStack,
        /// <summary>スタックの複製</summary>
        CloneStack,
        /// <summary>スタック名の変更</summary>
        ChangeStackName,
        /// <summary>スピーカー名の変更</summary>
        ChangeSpeakerName,
        /// <summary>スタック情報のコピー</summary>
        CopyStackParameters,
        /// <summary>スタック情報のペースト</summary>
        PasteStackParameters,
        /// <summary>スピーカー情報のコピー</summary>
        CopySpeakerParameters,
        /// <summary>スピーカー情報のペースト</summary>
        PasteSpeakerParameters,
        /// <summary>選択スタックのビームステアリングパラメータのコピー</summary>
        CopySelectedStack,
        /// <summary>選択スタックのビームステアリングパラメータのペースト</summary>
        PasteSelectedStack
    }
}
