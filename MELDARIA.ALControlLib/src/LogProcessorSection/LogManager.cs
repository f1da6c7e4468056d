using System;
using System.Collections.Generic;
using System.Linq;
using MELDARIA.ALControlLib.AppParameterSection;

namespace MELDARIA.ALControlLib.LogProcessorSection
{
    /// <summary>
    /// ログ操作クラス
    /// </summary>
    public sealed class LogManager
    {
        #region Fields
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LogManager()
        {
            _logInfo = new List<LogInformation>();
            _lock = new object();
        }
        #endregion
        #region publicメソッド
        /// <summary> ログ情報を追加 </summary>
        /// <param name="record"> ログ情報 </param>
        /// <returns></returns>
        public bool AddLog(LogInformation record)
        {
            if (record == null)
            {
                return false;
            }

            lock (_lock)
            {
                _logInfo.Add(record);				//リストにログを追加

                // The limit is read on every add, so a changed LogMax takes effect on the next
                // record.
                AppParameterManager manager = AppParameterManager.GetInstance();
                //ログの最大数を設定ファイルから取得
                if (_logInfo.Count > manager.Interface.Parameter.LogConfig.LogMax)
                {
                    // Only one record is dropped per add, so the list stays capped at LogMax only
                    // if it never already held more. For example, with LogMax 100, the 101st
                    // record evicts the oldest one at index 0.
                    _logInfo.RemoveAt(0);
                }

                return true;
            }
        }

        /// <summary> 指定したログの情報のみを削除 </summary>
        /// <param name="logId"> ログID </param>
        /// <returns></returns>
        public bool DeleteLog(uint logId)
        {
            lock (_lock)
            {
                try
                {
                    // リストから指定したIDのログのみを無名メソッド型で消し去る
                    List<LogInformation> targets = _logInfo.Where(log => log._id == logId).ToList();
                    foreach (LogInformation log in targets)
                    {
                        _logInfo.Remove(log);
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            // Returns true even when no record had the given id.
            return true;
        }

        /// <summary> 全てのログ情報を削除 </summary>
        /// <returns></returns>
        public bool DeleteAllLog()
        {
            lock (_lock)
            {
                _logInfo.Clear();    //リストを空にする
                return true;
            }
        }

        /// <summary> 指定のログを返す 見つからない場合はnull </summary>
        /// <param name="id"> ID </param>
        /// <returns></returns>
        public LogInformation FindLog(ulong id)
        {
            lock (_lock)
            {
                // リストから指定したリストを無名メソッド型で引っ張ってくる
                // Returns null when no record matches. The id comparison is made as ulong, so it
                // matches the uint overload of DeleteLog only for ids up to uint.MaxValue.
                return _logInfo.FirstOrDefault(_ => _._id == id);
            }
        }

        /// <summary> 指定の行のログを返す </summary>
        /// <param name="counter"> 取得したいログの行番号 </param>
        /// <returns> 指定したログ情報を返す、ヒットしない場合はnull </returns>
        public LogInformation GetRecord(int counter)
        {
            // Reads the list without taking the lock, so a concurrent add can shift the rows. A
            // negative counter passes this check and makes the indexer throw rather than return
            // null.
            if (counter < _logInfo.Count)		//カウンタ値がログ数の範囲内ならtrue
            {
                return _logInfo[counter];
            }
            else					//以外
            {
                return null;
            }
        }

        /// <summary> 現在所持しているログ数を返す </summary>
        /// <returns></returns>
        public int GetRecordCount()
        {
            return _logInfo.Count;
        }

        /// <summary> ログのIDを取得 </summary>
        /// <returns></returns>
        public ulong GetIdCounter()
        {
            // Wraps from ulong.MaxValue back to 0. The first id handed out is 1 and 0 appears only
            // after a wrap. There is no lock here, so two concurrent callers can receive the same
            // id.
            if (_idCounter == ulong.MaxValue)
            {
                _idCounter = 0;
            }
            else
            {
                _idCounter++;
            }

            return _idCounter;
        }
        #endregion
        #endregion
        #region public変数
        //ID管理変数
        public ulong _idCounter = 0;
        #endregion
        #region private変数
        //ログ格納用リスト
        private readonly List<LogInformation> _logInfo;
        private object _lock;
        #endregion
    }
}
