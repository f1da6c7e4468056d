/*
 * Keeps impediment log records in memory in insertion order and hands out sequential IDs for new
 * records. The list is capped at the LogMax setting, which is read from the application parameter
 * singleton on each add. Add, delete, clear and find-by-ID all take _lock. GetRecord and
 * GetRecordCount read the list directly. IdCounter is public, so its value can be set from outside
 * before GetIdCounter continues numbering from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELDARIA.ALControlLib.AppParameterSection;

namespace MELDARIA.ALControlLib.ImpedimentProcessorSection
{
    // 障害ログをリストで管理するクラス
    public sealed class ImpedimentManager
    {
        // 障害ログのリスト
        private readonly List<ImpLogInformation> _impLogInfo;
        // ロック用オブジェクト
        private object _lock;

        // ID採番用カウンター
        public ulong IdCounter
        {
            get;
            set;
        }

        // constructor
        public ImpedimentManager()
        {
            _impLogInfo = new List<ImpLogInformation>();
            _lock       = new object();
        }

        // 障害ログを追加する
        public bool AddImpLog( ImpLogInformation record )
        {
            // A null record is rejected before the lock, and the list is left unchanged.
            if( record == null )
            {
                return false;
            }

            AppParameterManager appParameter;

            // The record is appended first and the list is trimmed after. When the count then
            // exceeds LogMax, only the oldest entry at index 0 is dropped. For example, with
            // LogMax 100 the 101st add leaves 100 entries and the first one is gone.
            lock( _lock )
            {
                _impLogInfo.Add( record );

                // 最大件数を超えた場合は古いものから削除する
                appParameter = AppParameterManager.GetInstance();
                if( _impLogInfo.Count > (long)appParameter.Interface.Parameter.LogConfig.LogMax )
                {
                    _impLogInfo.RemoveAt( 0 );
                }
            }

            return true;
        }

        // 指定したIDの障害ログを削除する
        public bool DeleteImpLog( uint logId )
        {
            lock( _lock )
            {
                try
                {
                    // Matches are copied into a separate list first, so the removal loop does not
                    // change the sequence it is enumerating. Every entry with the ID is removed,
                    // and the method still returns true when none match. The uint argument is
                    // widened to compare against the ulong Id.
                    List<ImpLogInformation> targets = _impLogInfo.Where( log => log.Id == logId ).ToList();
                    foreach( ImpLogInformation target in targets )
                    {
                        _impLogInfo.Remove( target );
                    }
                }
                catch( Exception )
                {
                    return false;
                }
            }

            return true;
        }

        // 全ての障害ログを削除する
        public bool DeleteAllImpLog()
        {
            lock( _lock )
            {
                _impLogInfo.Clear();
            }

            return true;
        }

        // 指定したIDの障害ログを検索する
        public ImpLogInformation FindImpLog( ulong id )
        {
            ImpLogInformation   target;

            lock( _lock )
            {
                // Returns the earliest record with the given ID, or null when there is none.
                target = _impLogInfo.FirstOrDefault( log => log.Id == id );
            }

            return target;
        }

        // 指定した位置の障害ログを取得する
        public ImpLogInformation GetRecord( int counter )
        {
            // The index is zero-based in insertion order, so 0 is the oldest record kept. An index
            // at or past the end returns null.
            if( counter < _impLogInfo.Count )
            {
                return _impLogInfo[ counter ];
            }

            return null;
        }

        // 障害ログの件数を取得する
        public int GetRecordCount()
        {
            return _impLogInfo.Count;
        }

        // 次のIDを採番する
        public ulong GetIdCounter()
        {
            // 最大値に達した場合は0へ戻す
            if( IdCounter == ulong.MaxValue )
            {
                // When the counter is at ulong.MaxValue it wraps to 0, and 0 is returned as the
                // next ID.
                IdCounter = 0ul;
            }
            else
            {
                // The counter is incremented before it is returned, so starting from 0 the first
                // ID handed out is 1.
                IdCounter += 1ul;
            }

            return IdCounter;
        }
    }
}
