/*
 * Owns the list of TCP sessions, one per speaker ID, and routes lookup, creation, removal and the
 * online, offline and timer actions through it. Every list access happens under _lock, and the
 * per-session calls in Online, Offline and OnTimer run while that lock is held. RemoveSession and
 * ClearSessions take sessions out of the list and also disconnect and dispose them. Dispose clears
 * the sessions once, while the finalizer only marks the object disposed.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace MELDARIA.ALControlLib.TcpNetworkProcessorSection {
    /// <summary>
    /// スピーカとの接続状態を管理し、アクセスを制御するクラスです。
    /// スピーカとの接続を必要とするアクセスを行う場合には、このクラスを通すべきです。
    /// </summary>
    public sealed class TcpNetworkManager : IDisposable {

        /// <summary>
        /// Set on the first Dispose call so that later calls do nothing.
        /// </summary>
        private bool _isDisposed;
        private object _lock = new object();
        private object _lockReconnect = new object();
        /// <summary>
        /// CreateSession and GetSession add at most one session per speaker ID; the list is read
        /// and changed only under _lock.
        /// </summary>
        private List<TcpSessionManager> _sessions;

        /// <summary>
        /// 既定値でインスタンスを作成します。
        /// </summary>
        public TcpNetworkManager() {
            _isDisposed = false;
            this._sessions = new List<TcpSessionManager>();
            // The list is new and empty, so this only runs the same reset path as a later Clear.
            Clear();
        }

        /// <summary>
        /// ネットワーク管理クラスのデストラクタです。
        /// </summary>
        ~TcpNetworkManager() {
            // Runs Dispose(false), which skips ClearSessions, because during finalization the
            // session objects may already have been finalized.
            this.Dispose( false );
        }

        /// <summary>
        /// 明示的なクラスの解放処理を行うメソッドです。
        /// </summary>
        public void Dispose() {
            this.Dispose( true );
            // After an explicit dispose the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// クラスの解放処理を行うメソッドです。
        /// </summary>
        /// <param name="disposing">自動かどうか</param>
        private void Dispose( bool disposing ) {
            if ( !this._isDisposed ) {
                if ( disposing ) {
                    this.ClearSessions();
                }

                this._isDisposed = true;
            }
        }

        /// <summary>
        /// 各プロパティを既定値にします。
        /// </summary>
        public void Clear() {
            this.ClearSessions();
        }

        /// <summary>
        /// セッションのリストを解放します。
        /// ロックを行うため、別スレッドからの操作を許可します。
        /// </summary>
        public void ClearSessions() {
            lock ( this._lock ) {
                foreach ( TcpSessionManager it in this._sessions ) {
                    // Each session is disconnected with false and disposed before the list is
                    // emptied, all within one lock, so no session can be added midway.
                    it.Disconnect( false );
                    it.Dispose();
                }

                this._sessions.Clear();
            }
        }

        /// <summary>
        /// 指定したスピーカIDを持つセッションを検出します。
        /// ロックを行うため、別スレッドからの操作を許可します。
        /// </summary>
        /// <param name="speaker_id">検出するスピーカID</param>
        /// <returns>検出されたセッションのオブジェクト</returns>
        public TcpSessionManager FindSession( UInt16 speaker_id ) {
            // Linear search that returns the first non-null session with the ID, or null.
            int i, iSize;
            TcpSessionManager it;
            TcpSessionManager result;
            lock ( this._lock ) {
                result = null;
                iSize = this._sessions.Count;
                for ( i = 0; i < iSize; i++ ) {
                    it = this._sessions[i];
                    if ( it != null ) {
                        if ( it.SpeakerID == speaker_id ) {
                            result = it;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 指定したIPアドレスを持つセッションを検出します。
        /// ロックを行うため、別スレッドからの操作を許可します。
        /// </summary>
        /// <param name="addr">検出するIPアドレス</param>
        /// <returns>検出されたセッションのオブジェクト</returns>
        public TcpSessionManager FindSession( IPAddress addr ) {
            int i, iSize;
            TcpSessionManager it;
            TcpSessionManager result;
            lock ( this._lock ) {
                result = null;
                iSize = this._sessions.Count;
                for ( i = 0; i < iSize; i++ ) {
                    it = this._sessions[i];

                    if ( it != null ) {
                        // Sessions without an address are skipped; IPAddress.Equals compares
                        // address values, not references.
                        if ( it.IpAddr != null ) {
                            if ( addr.Equals( it.IpAddr ) ) {
                                result = it;
                                break;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 新しいセッションのオブジェクトを作成します。
        /// ロックを行うため、別スレッドからの操作を許可します。
        /// </summary>
        /// <param name="speaker_id">作成するセッションのスピーカID</param>
        /// <returns>作成されたセッションのオブジェクト</returns>
        public TcpSessionManager CreateSession( UInt16 speaker_id ) {
            lock ( this._lock ) {
                // FindSession re-enters _lock on the same thread, which C# lock allows; an
                // existing ID makes this method return null instead of adding a second session.
                TcpSessionManager result = this.FindSession( speaker_id );
                if ( result != null ) {
                    return null;
                }

                result = new TcpSessionManager( speaker_id );
                this._sessions.Add( result );
                return result;
            }
        }

        /// <summary>
        /// 指定したスピーカIDを持つセッションを検出できた場合はそのセッションのオブジェクトを、
        /// 検出出来なかった場合は新しいセッションのオブジェクトを作成して返却します。
        /// ロックを行うため、別スレッドからの操作を許可します。
        /// </summary>
        /// <param name="speaker_id">作成するセッションのスピーカID</param>
        /// <returns>検出もしくは作成されたセッションのオブジェクト</returns>
        public TcpSessionManager GetSession( UInt16 speaker_id ) {
            lock ( this._lock ) {
                // Find and create run under one lock, so two threads asking for the same ID get
                // the same session.
                TcpSessionManager result = this.FindSession( speaker_id );
                if ( result != null ) {
                    return result;
                }

                result = this.CreateSession( speaker_id );
                return result;
            }
        }

        /// <summary>
        /// 指定したスピーカIDを持つセッションを削除する。
        /// </summary>
        /// <param name="speaker_id">削除するセッションのスピーカID</param>
        public void RemoveSession( UInt16 speaker_id ) {
            // The session is looked up first, then removed, disconnected and disposed under the
            // lock.
            TcpSessionManager target = this.FindSession( speaker_id );
            if ( target == null ) {
                return;
            }

            lock ( this._lock ) {
                this._sessions.Remove( target );
                target.Disconnect( false );
                target.Dispose();
                target = null;
            }
        }
        /// <summary>
        /// 渡されたセッションを削除
        /// </summary>
        /// <param name="session">削除するセッション</param>
        public void RemoveSession( TcpSessionManager session ) {
            // Null is ignored; a session that is not in the list is still disconnected and
            // disposed.
            if ( session == null ) {
                return;
            }
            lock ( this._lock ) {
                this._sessions.Remove( session );
                session.Disconnect( false );
                session.Dispose();
                session = null;
            }
        }

        /// <summary>
        /// オンラインを実行します。
        /// </summary>
        public void Online() {
            int i, iSize;
            TcpSessionManager it;
            lock ( this._lock ) {
                iSize = this._sessions.Count;
                for ( i = 0; i < iSize; i++ ) {
                    it = this._sessions[i];
                    // Sessions whose SpeakerID is UInt16.MaxValue are skipped here, in Offline and
                    // in OnTimer.
                    if ( it != null && it.SpeakerID != UInt16.MaxValue ) {
                        it.Reconnect();
                    }
                }
            }
        }

        /// <summary>
        /// オフラインを実行します。
        /// </summary>
        public void Offline() {
            int i, iSize;
            TcpSessionManager it;
            lock ( this._lock ) {
                iSize = this._sessions.Count;
                for ( i = 0; i < iSize; i++ ) {
                    it = this._sessions[i];
                    if ( it != null && it.SpeakerID != UInt16.MaxValue ) {
                        // OfflineDisconnect is used here, rather than the Disconnect(false) used
                        // on removal.
                        it.OfflineDisconnect();
                    }
                }
            }
        }

        /// <summary>
        /// タイマーからのコール
        /// </summary>
        public void OnTimer() {
            int i, iSize;
            TcpSessionManager it;
            lock ( this._lock ) {
                iSize = this._sessions.Count;
                for ( i = 0; i < iSize; i++ ) {
                    it = this._sessions[i];
                    if ( it != null && it.SpeakerID != UInt16.MaxValue ) {
                        // Forwards the timer tick to each session while _lock is held, so other
                        // calls on this manager wait until the loop finishes.
                        it.OnTimer();
                    }
                }
            }
        }
    }
}
