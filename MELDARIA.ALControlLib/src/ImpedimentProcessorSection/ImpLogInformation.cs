/*
 * Models one impediment log record and turns it into one CSV row. A writer can print HeaderString
 * once and then one ToString line per record. The constructor sets every field to zero.
 */
using System;
using System.Text;

namespace MELDARIA.ALControlLib.ImpedimentProcessorSection
{
    // 障害ログ1件分の情報を持つクラス
    public sealed class ImpLogInformation
    {
        // CSV出力時のヘッダ文字列
        public static string HeaderString = "\"ID\",Date,Stack,Speaker,Impediment,Mode";

        // ログID
        public ulong Id
        {
            get;
            set;
        }

        // 発生日時
        public ulong Date
        {
            get;
            set;
        }

        // 障害種別
        public ushort Impediment
        {
            get;
            set;
        }

        // スピーカー
        public ushort Speaker
        {
            get;
            set;
        }

        // スタック
        public ushort Stack
        {
            get;
            set;
        }

        // モード
        public ushort Mode
        {
            get;
            set;
        }

        // constructor
        public ImpLogInformation()
        {
            // フィールド初期化
            Id         = 0ul;
            Date       = 0ul;
            Impediment = 0;
            Mode       = 0;
            Speaker    = 0;
            Stack      = 0;
        }

        // CSV形式の文字列に変換する
        public override string ToString()
        {
            // Date holds a packed ulong timestamp, and the utility turns it back into a DateTime
            // before formatting.
            DateTime        date    = Common.UtilityProcessor.ConvertUlong2DateTime( Date );
            StringBuilder   builder = new StringBuilder();

            // Columns come out in the order Id, date and time, Stack, Speaker, Impediment, Mode,
            // which is the order HeaderString lists. In HeaderString only the ID name is quoted.
            // The date and time share one column, joined by a space, and use the current culture's
            // short date and long time patterns. Numbers are written unquoted.
            builder.Append( Id ).Append( ',' )
                   .Append( date.ToShortDateString() ).Append( ' ' ).Append( date.ToLongTimeString() ).Append( ',' )
                   .Append( Stack ).Append( ',' )
                   .Append( Speaker ).Append( ',' )
                   .Append( Impediment ).Append( ',' )
                   .Append( Mode );

            return builder.ToString();
        }
    }
}
