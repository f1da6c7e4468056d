/*
 * Carries the keys for a log search as plain settable properties with no logic of their own: a key
 * kind plus date, user, operation, stack and speaker values.
 */
using System;

namespace MELDARIA.ALControlLib.Interface
{
    // ログ検索条件を持つクラス
    public class SearchLogFactor
    {
        // 検索キーの種別
        public ushort KeyKind
        {
            get;
            set;
        }

        // 日付キー
        public DateTime DateKey
        {
            get;
            set;
        }

        // ユーザーキー
        public ushort UserKey
        {
            get;
            set;
        }

        // 操作キー
        public ushort OperationKey
        {
            get;
            set;
        }

        // スタックキー
        public ushort StackKey
        {
            get;
            set;
        }

        // スピーカーキー
        public ushort SpeakerKey
        {
            get;
            set;
        }
    }
}
