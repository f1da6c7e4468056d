using System;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.ImpedimentProcessorSection
{
    /// <summary>
    /// MELDARIA.AlControlLib.ImpedimentProcessorSection.ImpedimentProcessor処理を継承し
    /// API用問い合わせインターフェースを定義するクラス
    /// </summary>
    public interface IImpedimentProcessor
    {
        #region log manager
        /// <summary>
        /// GUI向けログコンテナ公開ゲッター
        /// </summary>
        ImpedimentManager Logs { get; }
        #endregion

        #region impediment logging interface
        /// <summary>
        /// 指定したファイルから異常ログを取り込む
        /// </summary>
        /// <param name="logFileName">ファイルフルパス</param>
        /// <returns>処理結果</returns>
        bool Import(String logFileName);

        /// <summary>
        /// 保持している異常ログをファイルに出力する
        /// </summary>
        /// <param name="logFileName">ファイルフルパス</param>
        /// <returns>処理結果</returns>
        bool Export(String logFileName);

        /// <summary>
        /// ログ情報を作成し、管理対象ログに追加する処理
        /// </summary>
        /// <param name="impediment">異常情報</param>
        /// <param name="mode">異常モード</param>
        /// <param name="stack">スタック番号情報</param>
        /// <param name="speaker">スピーカID</param>
        /// <returns>処理結果</returns>
        bool AddLog(ushort impediment, ushort mode, ushort stack, ushort speaker);
        #endregion

        #region impediment log delete interface
        /// <summary>
        /// 指定したIDのログを削除する処理
        /// </summary>
        /// <param name="id">システム設定情報(ユニークID)</param>
        /// <returns>処理結果</returns>
        bool DeleteImpedimentLog(ulong id);

        /// <summary>
        /// 指定したログエンティティを削除する処理
        /// </summary>
        /// <param name="entity">ログエンティティ</param>
        /// <returns>処理結果</returns>
        bool DeleteSearchedImpedimentLog(ImpedimentEntityManager entity);

        /// <summary>
        /// 登録している全てのログを削除する処理
        /// </summary>
        /// <returns>処理結果</returns>
        bool DeleteAllImpedimentLog();
        #endregion

        #region impediment search interface
        /// <summary>
        /// 指定したキー、検索条件に適合するログを検索する
        /// </summary>
        /// <param name="find_key">検索キー情報</param>
        /// <param name="find_val">検索値情報</param>
        /// <param name="manager">検索結果格納インスタンス</param>
        /// <returns>処理結果</returns>
        bool SearchImpedimentLog(ushort find_key, ulong find_val, ImpedimentEntityManager manager);

        /// <summary>
        /// システム実ログに対する検索を開始する
        /// </summary>
        /// <param name="findKey">検索キー情報</param>
        /// <param name="findVal">検索値情報</param>
        /// <param name="entity">検索結果格納インスタンス</param>
        /// <returns>処理結果</returns>
        bool StartSearch(ushort findKey, ulong findVal, ImpedimentEntityManager entity);

        /// <summary>
        /// システム実ログ検索を中断し、サンプル検索スレッドへ切り替える
        /// </summary>
        void StopSearch();

        /// <summary>
        /// システム実ログ検索結果をサンプル検索用コンテナにコピーする
        /// </summary>
        void UpdateSearchResult();
        #endregion

        #region impediment log filter setter interface
        /// <summary>
        /// ログ出力フィルタリング情報を設定する
        /// </summary>
        /// <param name="logFilter">ログフィルタ情報</param>
        /// <returns>処理結果</returns>
        bool SetImpedimentLogFilter(ImpedimentFilteringParameter logFilter);
        #endregion

    }
}
