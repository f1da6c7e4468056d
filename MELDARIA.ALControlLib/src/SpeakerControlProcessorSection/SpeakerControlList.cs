/*
 * Keeps speaker control entries in one list guarded by _lock. Callers can look entries up by
 * control type, device ID, sequence ID or request ID. The public methods take the lock. The
 * private ...Core search helpers do not, and they are called only while the lock is already held.
 * Lookups return the first match in insertion order. Queries for several items return a copied
 * list, so callers can enumerate it after the lock is released.
 */
using System.Collections.Generic;
using System.Linq;

namespace MELDARIA.ALControlLib.SpeakerControlProcessorSection
{
    // Speaker Control情報をリストで管理するクラス
    public sealed class SpeakerControlList
    {
        // ロック用オブジェクト
        private object _lock;
        // Speaker Control Infoの配列
        private List<SpeakerControlInformation> _list;

        // constructor
        public SpeakerControlList()
        {
            // One lock object guards every access to _list in this class.
            _lock = new object();
            _list = new List<SpeakerControlInformation>();
        }

        // 保持しているSpeaker Control Infoの数を取得する
        public int GetListCount()
        {
            // The count is read under the lock but may already be out of date when the caller uses
            // it.
            int count;

            lock( _lock )
            {
                count = _list.Count;
            }

            return count;
        }

        // 保持しているSpeaker Control Info配列を取得する
        public IEnumerable<SpeakerControlInformation> GetItemList( int req_type )
        {
            IEnumerable<SpeakerControlInformation>  info;

            lock( _lock )
            {
                // The filter runs under the lock and the caller receives a snapshot copy.
                info = _list.Where( item => item.ControlType == req_type ).ToList();
            }
            return info;
        }

        // 保持しているSpeaker Control Info配列を取得する
        public IEnumerable<SpeakerControlInformation> GetItemList( ushort device_id )
        {
            IEnumerable<SpeakerControlInformation>  info;

            lock( _lock )
            {
                // Like the request-type overload: the filter runs under the lock and returns a
                // snapshot copy.
                info = _list.Where( item => item.DeviceId == device_id ).ToList();
            }
            return info;
        }

        // リストを初期化する
        public void ClearList()
        {
            lock( _lock )
            {
                _list.Clear();
            }
        }

        // Speaker Control Infoを生成する
        public SpeakerControlInformation Create()
        {
            // Only constructs an entry; it is not in the list until it is passed to Add.
            return new SpeakerControlInformation();
        }

        // Speaker Control Infoをリストに追加する
        public bool Add( SpeakerControlInformation spk_ctrl )
        {
            // Null is rejected. Duplicates are not checked, so two entries with the same sequence
            // or request ID can both exist, and lookups then find the earlier one.
            if( spk_ctrl == null )
            {
                return false;
            }

            lock( _lock )
            {
                _list.Add( spk_ctrl );
            }

            return true;
        }

        // Speaker Control Infoをリストから削除する
        public bool Remove( ushort seq_id )
        {
            // Finding and removing happen in one lock scope, so no other thread can change the
            // list between the two steps. Returns false when the ID is unknown or equals
            // ushort.MaxValue.
            lock( _lock )
            {
                SpeakerControlInformation info;

                // 指定したSequence IDのSpeaker Control Infoを取得する
                info = FindSequenceCore( seq_id );
                if( info == null )
                {
                    return false;
                }

                // List.Remove drops the first element equal to info, which is the entry just
                // found.
                _list.Remove( info );
            }

            return true;
        }

        // 指定したSequence IDに紐づくSPeaker Control Infoを検索する
        public SpeakerControlInformation Find( ushort seq_id )
        {
            SpeakerControlInformation target;

            lock( _lock )
            {
                // Sequence IDからSpeaker Control Infoを検索する
                target = FindSequenceCore( seq_id );
            }

            return target;
        }

        // 指定したリクエスト種別に紐づくSpeaker Control Infoを検索する
        public SpeakerControlInformation FindByType( int req_type )
        {
            lock( _lock )
            {
                // The return inside the lock is fine, because the lock is released as the method
                // exits. Returns null when no entry has that type.
                return _list.FirstOrDefault( item => item.ControlType == req_type );
            }
        }

        // 指定したリクエストIDに紐づくSpeaker Control Infoを検索する
        public SpeakerControlInformation FindByRequest( uint req_id )
        {
            SpeakerControlInformation   target;

            lock( _lock )
            {
                // リクエストIDからSpeaker Control Infoを検索する
                target = FindRequestCore( req_id );
            }

            return target;
        }

        // リクエストIDからSpeakerControlInformationを取得する
        private SpeakerControlInformation FindRequestCore( uint req_id )
        {
            // リクエスト指定が無い場合は
            // 発見不可扱いにする
            if( req_id == uint.MaxValue )
            {
                // uint.MaxValue means "no request" and never matches, even if an entry holds that
                // value.
                return null;
            }

            // リクエスト一致するものを
            // 取得する
            int count;
            int index;
            SpeakerControlInformation   target = null;

            count = _list.Count;
            for( index = 0; index < count; index ++ )
            {
                // Null slots are skipped, and the first entry with the matching request ID is the
                // one returned.
                if( _list[ index ] != null
                 && _list[ index ].RequestId == req_id )
                {
                    target = _list[ index ];
                    break;
                }
            }

            return target;
        }

        // シーケンスIDからSpeakerControlInformationを取得する
        private SpeakerControlInformation FindSequenceCore( ushort seq_id )
        {
            // リクエスト指定が無い場合は
            // 発見不可扱いにする
            if( seq_id == ushort.MaxValue )
            {
                // ushort.MaxValue likewise means "no sequence" and never matches.
                return null;
            }

            // シーケンス一致するものを
            // 取得する
            int count;
            int index;
            SpeakerControlInformation   target = null;

            count = _list.Count;
            for( index = 0; index < count; index ++ )
            {
                // The same linear first-match scan as FindRequestCore, keyed on SequenceId
                // instead.
                if( _list[ index ] != null
                 && _list[ index ].SequenceId == seq_id )
                {
                    target = _list[ index ];
                    break;
                }
            }

            return target;
        }
    }

}
