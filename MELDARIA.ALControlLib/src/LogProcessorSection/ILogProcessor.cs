using System;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.LogProcessorSection
{
    /// <summary>
    /// MELDARIA.AlControlLib.LogProcessorSection.LogProcessor処理を継承し
    /// API用問い合わせインターフェースを定義するクラス
    /// </summary>
    public interface ILogProcessor
    {
        #region log manager
        /// <summary>
        /// This property exposes the log container to the GUI.
        /// </summary>
        LogManager Logs{ get; }
        #endregion

        #region log export / import interface
        /// <summary>
        /// 指定したファイルから操作ログを取り込む
        /// </summary>
        /// <param name="logFileName">ファイルフルパス</param>
        /// <returns>処理結果</returns>
        bool Import(String logFileName);

        /// <summary>
        /// 保持している操作ログをファイルに出力する
        /// </summary>
        /// <param name="logFileName">ファイルフルパス</param>
        /// <returns>処理結果</returns>
        bool Export(String logFileName);

        /// <summary>
        /// ログ情報を作成し、管理対象ログに追加する処理
        /// </summary>
        /// <param name="user">ユーザ情報</param>
        /// <param name="operation">操作情報</param>
        /// <param name="stack">スタック設定情報</param>
        /// <param name="speaker">スピーカ設定情報</param>
        /// <param name="opt1">拡張情報1</param>
        /// <param name="opt2">拡張情報2</param>
        /// <param name="opt3">拡張情報3</param>
        /// <returns>処理結果</returns>
        bool AddLog(ushort user, ushort operation, ushort stack, ushort speaker, ushort opt1, ushort opt2, uint opt3);
        #endregion

        #region log delete interface
        /// <summary>
        /// 指定したIDのログを削除する処理
        /// </summary>
        /// <param name="id">システム設定情報(ユニークID)</param>
        /// <returns>処理結果</returns>
        bool DeleteLog(ulong id);

        /// <summary>
        /// 指定したログエンティティを削除する処理
        /// </summary>
        /// <param name="entity">ログエンティティ</param>
        /// <returns>処理結果</returns>
        bool DeleteSearchedLog(LogEntityManager entity);

        /// <summary>
        /// 登録している全てのログを削除する処理
        /// </summary>
        /// <returns>処理結果</returns>
        bool DeleteAllLog();
        #endregion


        #region log search interface
        /// <summary>
        /// システム実ログに対する検索を開始する
        /// </summary>
        /// <param name="findKey">検索キー情報</param>
        /// <param name="findVal">検索値情報</param>
        /// <param name="entity">検索結果格納インスタンス</param>
        /// <returns>処理結果</returns>
        bool StartSearch(ushort findKey, ulong findVal, LogEntityManager entity);

        /// <summary>
        /// システム実ログ検索を中断し、サンプル検索スレッドへ切り替える
        /// </summary>
        void StopSearch();

        /// <summary>
        /// システム実ログ検索結果をサンプル検索用コンテナにコピーする
        /// </summary>
        void UpdateSearchResult();
        #endregion

        #region log filter setter interface
        /// <summary>
        /// ログフィルタリングを設定する
        /// </summary>
        /// <param name="logFilter">ログフィルタリング有効無効情報</param>
        /// <returns>処理結果</returns>
        bool SetLogFilter(LogFilteringParameter logFilter);
        #endregion

    }
}
