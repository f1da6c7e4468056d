/*
 * Runs one speaker's TCP session. Command turns a request into packages and queues it, and
 * SendNext puts one request at a time in flight on the sync port, sending each further package
 * only after the previous one is answered. OnSyncReceive collects answer packages by package ID
 * and finishes the request through CompleteCurrent, which clears the in-flight slot under the lock
 * and starts the next queued request. OnTimer, driven once a second, fails a request that stays
 * unanswered too long and retries a connection that Close marked for reconnect. Status port
 * notices go straight to the status callback, FTP commands bypass the queue, and all upper-layer
 * callbacks run asynchronously through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.FtpCommProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.TcpCommProcessorSection;

namespace MELDARIA.ALControlLib.TcpNetworkProcessorSection {
    /// <summary>
    /// 1台のスピーカとのTCPセッションを管理するクラスです。
    /// 同期通信ポートで要求(Request)を1つずつ送信して応答(Answer)を待ち、
    /// ステータス通信ポートで受信した通知(Notify)をステータスとして上位へ渡します。
    /// </summary>
    /// <remarks>
    /// Packets are built by TcpControlCommandManager/TcpControlCommand (16-byte header, payload of
    /// at most 1006 bytes, CRC-16). A request payload is the attribute block of
    /// ControlCommandInformation (B1..B8, Word, Word2, Uint, Uint2, Ulong in network order)
    /// followed by one parameter block per ControlFilterInformation, written from the project by
    /// ControlParameterFormatProcessor; a preset send also carries that preset's blocks (with the
    /// stack's routing and steering simulation from its master speaker), an upload of the current
    /// preset the current ones, a preset name or bundle transfer that name or bundle record, and
    /// the system requests the system data of SystemParameterFormatProcessor. An answer
    /// payload begins with a 2-byte result code (TcpCommConstant.CommandResultValueENUM) followed
    /// by the data. Either way a package with a full body (1006 bytes) is followed by another one
    /// of the same sequence; the packages of an answer are numbered from 0 (package ID). Each
    /// request package is answered before the next goes. FTP commands
    /// (TcpNetworkProcessor.FtpCommandENUM) upload the firmware file FwUploadFileName by FTP.
    /// </remarks>
    public sealed class TcpSessionManager : IDisposable {
        #region 定数
        /// <summary>
        /// Header offset of the command type (after the 2-byte sequence number).
        /// </summary>
        private const int HEADER_OFFSET_COMMAND_TYPE = TcpCommConstant.TCP_RECEIVE_OFFSET_SEQUENCE_NUMBER + sizeof( UInt16 );
        /// <summary>
        /// Byte size of a preset name text (a 2-byte length and 96 bytes, 98 in all, as the
        /// system parameter download lays out preset names).
        /// </summary>
        private const int PRESET_NAME_SIZE = 96;
        #endregion 定数

        #region フィールド
        /// <summary>
        /// Set once by Dispose(bool), so repeated Dispose calls do nothing.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Guards the in-flight request, its answer packages, and the timeout and reconnect
        /// counters and flags. The timer, the receive callbacks and Command all touch these from
        /// different threads.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// The request port, which carries requests and their answers. IsConnected reflects only
        /// this port.
        /// </summary>
        private readonly TcpCommProcessor _syncComm;
        /// <summary>
        /// Notices received on this port go to OnStatusReceive without being matched to any
        /// request.
        /// </summary>
        private readonly TcpCommProcessor _statusComm;
        /// <summary>
        /// Holds the requests waiting to be sent. Command pushes onto it, SendNext pops one only
        /// when nothing is in flight, and Close drains it.
        /// </summary>
        private readonly TcpCommQueue _queue;
        private readonly FtpCommProcessor _ftpComm;
        /// <summary>
        /// The command of the latest FTP upload. OnFtpTransferComplete reports it because the
        /// transfer callback does not carry it.
        /// </summary>
        private ushort _ftpCommand;
        /// <summary>
        /// The request in flight (its answer is awaited), or null.
        /// </summary>
        private TcpControlCommandManager _current;
        /// <summary>
        /// The command of the request last put in flight. Timeouts, failed sends and Close report
        /// completion with it, and it is not cleared when the request completes.
        /// </summary>
        private ushort _currentCommand;
        /// <summary>
        /// The bodies of the answer packages to the request package in flight, by package ID.
        /// </summary>
        private Dictionary<byte, byte[]> _answerPackages;
        /// <summary>
        /// True while the package in flight is the request's last one, so that its answer completes
        /// the request instead of releasing the next package.
        /// </summary>
        private bool _isLastPackage;
        /// <summary>
        /// Counts timer ticks since the request was sent or last received an answer package.
        /// OnTimer compares it with SyncCommTimeout.
        /// </summary>
        private int _waitSeconds;
        /// <summary>
        /// Set by Close when asked to reconnect. OnTimer retries while it is set and the sync port
        /// is down, and a successful Connect or Reconnect clears it.
        /// </summary>
        private bool _isRequireReconnect;
        /// <summary>
        /// Counts ticks since Close or the last reconnect attempt. Reconnect resets it before each
        /// attempt, so failed attempts are spaced by ReconnectInterval.
        /// </summary>
        private int _reconnectSeconds;

        /// <summary>
        /// These upper-layer handlers can be replaced at any time. Every use first copies the field
        /// to a local, so a concurrent change cannot null it between the check and the call.
        /// </summary>
        private TcpNetworkCommandCompleteCallback _commandCompleteCallback;
        private TcpNetworkReceiveStatusCallback _receiveStatusCallback;
        private TcpNetworkConnectionStatusCallback _connectionStatusCallback;
        private TcpNetworkCommandErrorCallback _commandErrorCallback;
        #endregion フィールド

        #region プロパティ
        /// <summary>
        /// スピーカID
        /// </summary>
        public UInt16 SpeakerID { get; private set; }
        /// <summary>
        /// 接続先IPアドレス
        /// </summary>
        public IPAddress IpAddr { get; private set; }
        /// <summary>
        /// 同期通信ポートが接続されているか
        /// </summary>
        public bool IsConnected {
            // Only the sync port is checked here. Reconnect also checks the status port before
            // deciding that nothing needs doing.
            get { return this._syncComm.IsConnected(); }
        }
        #endregion プロパティ

        #region コンストラクタ
        /// <summary>
        /// Creates both ports and the FTP processor and wires their callbacks. The two ports share
        /// the send-complete and error handlers but deliver received data to different handlers.
        /// IpAddr stays null until Connect, so Reconnect fails if Connect has never been called.
        /// </summary>
        public TcpSessionManager( UInt16 speaker_id ) {
            this.SpeakerID = speaker_id;
            this.IpAddr = null;
            this._queue = new TcpCommQueue();
            this._ftpComm = new FtpCommProcessor();
            this._ftpComm.SetTransferCompleteCallback( this.OnFtpTransferComplete );

            this._syncComm = new TcpCommProcessor();
            this._syncComm.SetSendCompleteCallback( this.OnSendComplete );
            this._syncComm.SetReceiveCallback( this.OnSyncReceive );
            this._syncComm.SetErrorCallback( this.OnCommError );

            this._statusComm = new TcpCommProcessor();
            this._statusComm.SetSendCompleteCallback( this.OnSendComplete );
            this._statusComm.SetReceiveCallback( this.OnStatusReceive );
            this._statusComm.SetErrorCallback( this.OnCommError );
        }

        /// <summary>
        /// Runs only if Dispose was never called. Dispose(false) then just sets the flag and leaves
        /// the ports and the FTP processor untouched.
        /// </summary>
        ~TcpSessionManager() {
            this.Dispose( false );
        }
        #endregion コンストラクタ

        #region Disposeパターン
        public void Dispose() {
            this.Dispose( true );
            GC.SuppressFinalize( this );
        }
        /// <summary>
        /// Releases the ports and stops FTP once, and only when called from Dispose(). Unlike
        /// Close, it neither fails queued requests nor reports a disconnect.
        /// </summary>
        private void Dispose( bool disposing ) {
            if ( !this._isDisposed ) {
                if ( disposing ) {
                    this._ftpComm.Terminate();
                    this._syncComm.Dispose();
                    this._statusComm.Dispose();
                }
                this._isDisposed = true;
            }
        }
        #endregion Disposeパターン

        #region コールバック設定
        public void SetCommandCompleteCallback( TcpNetworkCommandCompleteCallback callback ) {
            this._commandCompleteCallback = callback;
        }
        public void SetReceiveStatusCallback( TcpNetworkReceiveStatusCallback callback ) {
            this._receiveStatusCallback = callback;
        }
        public void SetConnectionStatusCallback( TcpNetworkConnectionStatusCallback callback ) {
            this._connectionStatusCallback = callback;
        }
        public void SetCommandErrorCallback( TcpNetworkCommandErrorCallback callback ) {
            this._commandErrorCallback = callback;
        }
        #endregion コールバック設定

        #region パブリックメソッド
        /// <summary>
        /// スピーカの同期通信ポートとステータス通信ポートに接続します。
        /// </summary>
        /// <returns>0:成功 0以外:失敗</returns>
        public Int32 Connect( UInt16 spk_id, IPAddress addr ) {
            // A null address fails with 1 before any state changes, so the previous address stays
            // available to Reconnect.
            if ( addr == null ) {
                return 1;
            }
            // The ports and their numbers come from the application's current network settings,
            // read afresh on every call.
            AppParameterSection.AppNetworkConfig config = NetworkConfig;
            lock ( this._lock ) {
                this.SpeakerID = spk_id;
                this.IpAddr = addr;
                // A manual connect cancels any pending timer reconnect.
                this._isRequireReconnect = false;

                // The status port is tried only if the sync port connected.
                int ret = this._syncComm.Connect( addr, config.SyncCommRemotePort );
                if ( ret == 0 ) {
                    ret = this._statusComm.Connect( addr, config.StatusCommRemotePort );
                }
                // Both connects must return 0 and the sync port must report connected. Otherwise
                // both ports are closed so no half-open session remains, and a zero code is
                // replaced by 1 so the caller still sees a failure.
                if ( ret != 0 || !this.IsConnected ) {
                    this._syncComm.Disconnect();
                    this._statusComm.Disconnect();
                    return ( ret != 0 ) ? ret : 1;
                }
            }
            // Raised outside the lock and asynchronously, after the session is usable.
            this.NotifyConnectionStatus( (int)ControlINDStatus.CONNECTION_COMPLETE );
            return 0;
        }

        /// <summary>
        /// 前回の接続先へ再接続します。
        /// </summary>
        /// <returns>0:成功 0以外:失敗</returns>
        public Int32 Reconnect() {
            lock ( this._lock ) {
                // Without a previous Connect there is no address to return to.
                if ( this.IpAddr == null ) {
                    return 1;
                }
                // If the session is already fully connected, this reports success without raising
                // a connection notice.
                if ( this.IsConnected && this._statusComm.IsConnected() ) {
                    return 0;
                }
                // Restarting the count here means that if this attempt fails, OnTimer waits a full
                // ReconnectInterval before the next one, because _isRequireReconnect stays set.
                this._reconnectSeconds = 0;
                int ret = this._syncComm.Reconnect();
                if ( ret == 0 ) {
                    ret = this._statusComm.Reconnect();
                }
                if ( ret != 0 || !this.IsConnected ) {
                    this._syncComm.Disconnect();
                    this._statusComm.Disconnect();
                    return ( ret != 0 ) ? ret : 1;
                }
                // Only a successful reconnect stops the timer retries.
                this._isRequireReconnect = false;
            }
            this.NotifyConnectionStatus( (int)ControlINDStatus.CONNECTION_COMPLETE );
            return 0;
        }

        /// <summary>
        /// 切断します。未応答の要求は失敗として完了させます。
        /// </summary>
        /// <param name="requireReconnect">true:タイマで再接続を試みる</param>
        public void Disconnect( bool requireReconnect ) {
            this.Close( requireReconnect );
        }

        /// <summary>
        /// オフラインによる切断を行います(再接続は行いません。Onlineで再接続されます)。
        /// </summary>
        public void OfflineDisconnect() {
            // Equivalent to Disconnect(false): pending requests are failed and no timer reconnect
            // follows.
            this.Close( false );
        }

        /// <summary>
        /// 1秒周期の処理：応答待ちのタイムアウトと再接続
        /// </summary>
        public void OnTimer() {
            AppParameterSection.AppNetworkConfig config = NetworkConfig;
            bool isTimeout = false;
            bool isReconnect = false;
            lock ( this._lock ) {
                // The counter advances only while a request is in flight. With SyncCommTimeout 5,
                // a request fails on the sixth tick after its last answer package, because every
                // package received resets the counter.
                if ( this._current != null && ++this._waitSeconds > config.SyncCommTimeout ) {
                    isTimeout = true;
                }
                // Short-circuit evaluation means this counter advances only while a reconnect is
                // wanted and the sync port is down. With ReconnectInterval 3, the third such tick
                // triggers the attempt.
                if ( this._isRequireReconnect && !this.IsConnected &&
                     ++this._reconnectSeconds >= config.ReconnectInterval ) {
                    isReconnect = true;
                }
            }
            // Both actions run after the lock is released, because they take the lock again and
            // raise callbacks.
            if ( isTimeout ) {
                // No answer within SyncCommTimeout: the request fails; the engine then drops the
                // session for a reconnect.
                this.CompleteCurrent( (UInt16)EngineProcResultENUM.ERROR_RES_NETWORKING_DISCONNECT, this._currentCommand, null );
            }
            if ( isReconnect ) {
                this.Reconnect();
            }
        }

        /// <summary>
        /// 制御コマンドを送信キューに登録し、送信中でなければ送信を開始します。
        /// </summary>
        /// <returns>0:成功 0以外:失敗</returns>
        public Int32 Command( UInt16 seq_id, UInt16 command, ControlCommandInformation param ) {
            // A disconnected session refuses at once, for FTP commands as well: nothing is queued
            // and no completion callback follows.
            if ( !this.IsConnected ) {
                return (int)EngineProcResultENUM.ERROR_RES_NETWORKING_DISCONNECT;
            }
            // Any id with the 0x1000 bit goes to the FTP upload and skips the request queue,
            // Upload and Download alike.
            if ( ( command & (UInt16)TcpNetworkProcessor.FtpCommandENUM.FtpCommandBit ) != 0 ) {
                return this.FtpUpload( seq_id, command, param );
            }

            // The largest request, the system data, takes 10,244 bytes after the attributes.
            byte[] payload = new byte[TcpCommConstant.TCP_SEND_BUFFER_SIZE * 8];
            // A -1 from FormatRequest, for example an unknown bundle id, fails the command before
            // anything is queued.
            int length = this.FormatRequest( command, param, payload );
            if ( length < 0 ) {
                return (int)EngineProcResultENUM.ERROR_RES_REQUEST_INVALID;
            }

            // The payload is split into packages of at most one body each, all under seq_id. A
            // package with a full body is followed by another one, so the last one is shorter
            // (it is empty when the payload fills the previous ones exactly).
            TcpControlCommandManager manager = this._queue.CreateCommandManager();
            manager.ControlCommand = command;
            int offset = 0;
            int size;
            // With a 1006-byte body, a 1500-byte payload becomes packages of 1006 and 494 bytes,
            // and a 2012-byte payload becomes 1006, 1006 and 0. An empty payload becomes one empty
            // package. The one-byte array only keeps the buffer non-empty while size stays 0.
            do {
                size = Math.Min( TcpCommConstant.TCP_BODY_SIZE, length - offset );
                byte[] part = new byte[Math.Max( size, 1 )];
                Array.Copy( payload, offset, part, 0, size );
                // If any package cannot be added, the manager is dropped without ever being
                // queued.
                if ( manager.AddCommand( seq_id, command, size, part ) != 0 ) {
                    return (int)EngineProcResultENUM.ERROR_RES_REQUEST_INVALID;
                }
                offset += size;
            } while ( size == TcpCommConstant.TCP_BODY_SIZE );

            // SendNext sends at once only when the session is idle. The 0 returned means the
            // request was queued; its result arrives through the command complete callback.
            this._queue.Push( manager );
            this.SendNext();
            return 0;
        }
        #endregion パブリックメソッド

        #region プライベートメソッド
        private static AppParameterSection.AppNetworkConfig NetworkConfig {
            // Fetched from the MainControlProcessor singleton on each use, so changed settings
            // apply to the next call.
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.NetworkConfig; }
        }

        /// <summary>
        /// FTPコマンド：ファームウェアファイル(FwUploadFileName)をスピーカへFTPで転送します。
        /// 転送結果はコマンド完了として通知します。
        /// </summary>
        private Int32 FtpUpload( UInt16 seq_id, UInt16 command, ControlCommandInformation param ) {
            AppParameterSection.AppNetworkConfig config = NetworkConfig;
            byte[] data;
            try {
                // The whole firmware file is read into memory. An unreadable file fails the
                // command before any FTP work starts.
                data = File.ReadAllBytes( config.FwUploadFileName );
            } catch ( Exception ) {
                return (int)EngineProcResultENUM.ERROR_RES_REQUEST_INVALID;
            }
            this._ftpComm.Prepare( config.FtpUser, config.FtpPassword );
            // The target path is the file's own name at this session's address.
            string url = "ftp://" + this.IpAddr + "/" + Path.GetFileName( config.FwUploadFileName );
            // The transfer type is the low 16 bits of UintAttribute, so 0x00010002 becomes 2. A
            // null param gives 0.
            ushort type = ( param == null ) ? (ushort)0 : (ushort)param.UintAttribute;
            // Kept so that OnFtpTransferComplete can report the command, because the transfer
            // callback returns only the sequence id and type.
            this._ftpCommand = command;
            if ( this._ftpComm.Upload( seq_id, type, url, data ) != 0 ) {
                return (int)EngineProcResultENUM.ERROR_RES_REQUEST_INVALID;
            }
            return 0;
        }

        private void OnFtpTransferComplete( ushort seq_id, ushort type, int result ) {
            // An FTP result becomes SUCCESS or ERROR_RES_REQUEST_INVALID with no data. The request
            // queue is never touched, so bus requests keep running during a transfer.
            this.InvokeCommandComplete( ( result == 0 ) ? (UInt16)EngineProcResultENUM.SUCCESS : (UInt16)EngineProcResultENUM.ERROR_RES_REQUEST_INVALID,
                                        seq_id, this._ftpCommand, 0, null );
        }

        /// <summary>
        /// The ports are closed under the lock, but every callback below is raised outside it.
        /// </summary>
        private void Close( bool requireReconnect ) {
            lock ( this._lock ) {
                this._isRequireReconnect = requireReconnect;
                this._reconnectSeconds = 0;
                this._syncComm.Disconnect();
                this._statusComm.Disconnect();
            }
            // Requests still queued or in flight can no longer be answered.
            TcpControlCommandManager manager;
            // Requests that were queued but never sent are failed first, in queue order, and then
            // the request in flight.
            while ( ( manager = this._queue.Pop() ) != null ) {
                this.InvokeCommandComplete( (UInt16)EngineProcResultENUM.ERROR_RES_NETWORKING_DISCONNECT,
                                            manager.SequenceID, manager.ControlCommand, 0, null );
            }
            this.CompleteCurrent( (UInt16)EngineProcResultENUM.ERROR_RES_NETWORKING_DISCONNECT, this._currentCommand, null );
            this.NotifyConnectionStatus( (int)ControlINDStatus.DISCONNECT_COMPLETE );
        }

        /// <summary>
        /// 送信中の要求がなければ、キューの先頭の要求を送信します。
        /// </summary>
        private void SendNext() {
            lock ( this._lock ) {
                // Only one request is in flight at a time. While one is in flight this call does
                // nothing, and CompleteCurrent calls back in once that request finishes.
                if ( this._current != null ) {
                    return;
                }
                TcpControlCommandManager manager = this._queue.Pop();
                if ( manager == null ) {
                    return;
                }
                this._current = manager;
                this._currentCommand = manager.ControlCommand;
                // A fresh package map for each request keeps stale answer packages from an earlier
                // request out of this one.
                this._answerPackages = new Dictionary<byte, byte[]>();
                this._waitSeconds = 0;
                // PrepareFirst selects the first package and returns its index. A single-package
                // request (count 1) is therefore the last package from the start.
                this._isLastPackage = ( manager.PrepareFirst() == manager.MultiPackageCount - 1 );
                this.SendCurrentPackage();
            }
        }

        /// <summary>
        /// 送信中の要求の現在のパッケージを送信します(未接続の場合はタイマのタイムアウトで失敗となります)。
        /// </summary>
        private void SendCurrentPackage() {
            // Called under the lock from SendNext and OnSyncReceive. A failed send comes back
            // through OnSendComplete.
            this._syncComm.Send( this._current.CurrentCommandLength, this._current.CurrentCommandBuffer );
        }

        /// <summary>
        /// 送信中の要求を完了させ、次の要求を送信します。
        /// </summary>
        private void CompleteCurrent( UInt16 result, UInt16 command, byte[] data ) {
            // Taking and clearing _current under the lock ensures a request completes only once.
            // When an answer, a timeout and a disconnect race, the first caller finds the request
            // and the others return at the null check.
            TcpControlCommandManager manager;
            lock ( this._lock ) {
                manager = this._current;
                this._current = null;
                this._answerPackages = null;
            }
            if ( manager == null ) {
                return;
            }
            // The command passed in is reported, not the manager's own, and the length is 0 when
            // there is no data.
            this.InvokeCommandComplete( result, manager.SequenceID, command, ( data == null ) ? 0 : data.Length, data );
            // Completion is what moves the queue on to its next request.
            this.SendNext();
        }

        private void InvokeCommandComplete( UInt16 result, UInt16 seq_id, UInt16 command, int length, byte[] data ) {
            // BeginInvoke runs the handler on a thread-pool thread, so completions of successive
            // requests are not guaranteed to reach it in order.
            TcpNetworkCommandCompleteCallback callback = this._commandCompleteCallback;
            if ( callback != null ) {
                callback.BeginInvoke( result, seq_id, this.SpeakerID, command, length, data, null, null );
            }
        }

        private void NotifyConnectionStatus( int status ) {
            TcpNetworkConnectionStatusCallback callback = this._connectionStatusCallback;
            if ( callback != null ) {
                callback.BeginInvoke( this.SpeakerID, status, null, null );
            }
        }

        /// <summary>
        /// 送信完了：送信できなかったパッケージには応答が来ないので、送信中の要求を失敗として完了させます。
        /// </summary>
        private void OnSendComplete( int result ) {
            // A package that failed to go out will never be answered, so the request fails now
            // instead of waiting for the timeout.
            if ( result != 0 ) {
                this.CompleteCurrent( (UInt16)EngineProcResultENUM.ERROR_RES_NETWORKING_DISCONNECT, this._currentCommand, null );
            }
        }

        /// <summary>
        /// 受信異常(切断を含む)：上位へエラーを通知します(上位が切断・再接続を行います)。
        /// </summary>
        private void OnCommError( int err_code ) {
            // This only reports the error; the session does not disconnect here.
            TcpNetworkCommandErrorCallback callback = this._commandErrorCallback;
            if ( callback != null ) {
                callback.BeginInvoke( this.SpeakerID, err_code, null, null );
            }
        }

        /// <summary>
        /// 同期通信ポートの受信：送信中の要求への応答を集め、揃ったら完了を通知します。
        /// </summary>
        private void OnSyncReceive( int length, byte[] receive_data ) {
            int body;
            // Packages that are too short or fail the CRC are dropped silently. The request keeps
            // waiting and may time out.
            if ( !CheckPackage( length, receive_data, out body ) ) {
                return;
            }
            UInt16 seq_id, command_type, command_id;
            // All header fields are in network byte order.
            HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value( out seq_id, receive_data, TcpCommConstant.TCP_RECEIVE_OFFSET_SEQUENCE_NUMBER );
            HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value( out command_type, receive_data, HEADER_OFFSET_COMMAND_TYPE );
            HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value( out command_id, receive_data, TcpCommConstant.TCP_RECEIVE_OFFSET_COMMAND_ID );
            // Anything other than an answer on the sync port is ignored.
            if ( command_type != (UInt16)TcpCommConstant.CommandTypeENUM.Answer ) {
                return;
            }

            UInt16 result = (UInt16)EngineProcResultENUM.SUCCESS;
            byte[] data = null;
            bool isComplete = false;
            lock ( this._lock ) {
                // An answer to a request that is no longer awaited is dropped.
                if ( this._current == null || this._current.SequenceID != seq_id ) {
                    return;
                }
                // Every matching package restarts the timeout, so a long multi-package answer does
                // not time out while it arrives.
                this._waitSeconds = 0;

                // The packages are handed over on pool threads and may come out of order: the
                // answer is taken by package ID, from 0 to the first package with a short body.
                byte[] package = new byte[body];
                Array.Copy( receive_data, TcpCommConstant.TCP_HEADER_SIZE, package, 0, body );
                // The body is stored under its package ID byte, and a repeated ID overwrites the
                // earlier body.
                this._answerPackages[receive_data[TcpCommConstant.TCP_RECEIVE_OFFSET_PACKAGE_ID]] = package;
                // Stays null until every package up to the closing short one is present.
                byte[] answer = this.AssembleAnswer();
                if ( answer == null ) {
                    return;
                }
                // Cleared so the answer to the next request package is assembled from scratch.
                this._answerPackages.Clear();

                // The answer starts with the result.
                UInt16 code;
                // An answer shorter than the result code, a failed read, or any code other than
                // Success fails the whole request, even if earlier packages were already accepted.
                if ( answer.Length < TcpCommConstant.TCP_RESULT_SIZE ||
                     HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value( out code, answer, 0 ) != 0 ||
                     code != (UInt16)TcpCommConstant.CommandResultValueENUM.Success ) {
                    result = (UInt16)EngineProcResultENUM.ERROR_RES_REQUEST_INVALID;
                    isComplete = true;
                } else if ( !this._isLastPackage ) {
                    // The answer to a package that is followed by more: the next package goes.
                    int index = this._current.PrepareNext();
                    this._isLastPackage = ( index == this._current.MultiPackageCount - 1 );
                    this.SendCurrentPackage();
                } else {
                    isComplete = true;
                    // A result code with nothing after it completes the request with null data.
                    if ( answer.Length > TcpCommConstant.TCP_RESULT_SIZE ) {
                        data = answer.Skip( TcpCommConstant.TCP_RESULT_SIZE ).ToArray();
                    }
                }
            }
            if ( isComplete ) {
                // The command id reported is the one from the answer header.
                this.CompleteCurrent( result, command_id, data );
            }
        }

        /// <summary>
        /// The answer once its packages have come, from package 0 to one with a short body (a
        /// package with a full body is followed by another), or null.
        /// </summary>
        private byte[] AssembleAnswer() {
            // If packages 0 (1006 bytes) and 1 (300 bytes) are present, this returns 1306 bytes.
            // If only package 1 has arrived, or package 0 is full and package 1 is missing, it
            // returns null and waits. The limit of 255 ends the scan when every stored body is
            // full.
            var answer = new MemoryStream();
            byte[] package;
            for ( int id = 0; id <= byte.MaxValue && this._answerPackages.TryGetValue( (byte)id, out package ); id++ ) {
                answer.Write( package, 0, package.Length );
                if ( package.Length < TcpCommConstant.TCP_BODY_SIZE ) {
                    return answer.ToArray();
                }
            }
            return null;
        }

        /// <summary>
        /// ステータス通信ポートの受信：通知をステータスとして上位へ渡します。
        /// </summary>
        private void OnStatusReceive( int length, byte[] receive_data ) {
            int body;
            if ( !CheckPackage( length, receive_data, out body ) ) {
                return;
            }
            // Notices are copied out without the header and CRC and are always reported as
            // SUCCESS. They are not matched against the request in flight.
            byte[] data = new byte[body];
            Array.Copy( receive_data, TcpCommConstant.TCP_HEADER_SIZE, data, 0, body );
            TcpNetworkReceiveStatusCallback callback = this._receiveStatusCallback;
            if ( callback != null ) {
                callback.BeginInvoke( (UInt16)EngineProcResultENUM.SUCCESS, this.SpeakerID, body, data, null, null );
            }
        }

        /// <summary>
        /// 受信パッケージのCRCを確認し、ペイロード長を返します。
        /// </summary>
        private static bool CheckPackage( int length, byte[] receive_data, out int body ) {
            body = 0;
            // A package needs at least a header and a CRC, and a package holding only those yields
            // an empty body.
            if ( receive_data == null || length < TcpCommConstant.TCP_HEADER_SIZE + TcpCommConstant.TCP_CRC_SIZE ) {
                return false;
            }
            UInt16 crc;
            HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value( out crc, receive_data, length - TcpCommConstant.TCP_CRC_SIZE );
            // The CRC covers everything before it, header included, and is stored at the end in
            // network byte order.
            if ( crc != Crc16Processor.GetInstance().Arithmetic( receive_data, 0, length - TcpCommConstant.TCP_CRC_SIZE ) ) {
                return false;
            }
            body = length - TcpCommConstant.TCP_HEADER_SIZE - TcpCommConstant.TCP_CRC_SIZE;
            return true;
        }

        /// <summary>
        /// 要求のペイロードを作成します。
        /// </summary>
        /// <returns>ペイロード長 / -1:作成失敗</returns>
        private int FormatRequest( UInt16 command, ControlCommandInformation param, byte[] buffer ) {
            // No parameters means an empty payload, which is sent as one empty package.
            if ( param == null ) {
                return 0;
            }

            int offset = 0;
            // The attribute block always takes 28 bytes: eight single bytes, two 16-bit words, two
            // 32-bit values and one 64-bit value, each multi-byte value in network order.
            buffer[offset++] = param.ByteAttribute1;
            buffer[offset++] = param.ByteAttribute2;
            buffer[offset++] = param.ByteAttribute3;
            buffer[offset++] = param.ByteAttribute4;
            buffer[offset++] = param.ByteAttribute5;
            buffer[offset++] = param.ByteAttribute6;
            buffer[offset++] = param.ByteAttribute7;
            buffer[offset++] = param.ByteAttribute8;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16( param.WordAttribute, buffer, offset );
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16( param.WordAttribute2, buffer, offset );
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32( param.UintAttribute, buffer, offset );
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32( param.UintAttribute2, buffer, offset );
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64( param.UlongAttribute, buffer, offset );

            // Looked up once and shared by every filter block and by the trailing data.
            SpkInformation spk = this.FindSpkInformation();
            foreach ( ControlFilterInformation cfi in param.ControlFilterParameters ) {
                // One block is written per requested filter, and the first -1 fails the whole
                // request.
                offset = FormatFunction( spk, cfi.FilterID, cfi.ByteAttribute1, cfi.ByteAttribute2, buffer, offset );
                if ( offset < 0 ) {
                    return -1;
                }
            }

            // Without a linked project speaker, the request carries only the attributes and the
            // generic filter blocks.
            if ( spk == null ) {
                return offset;
            }
            ProjectParameter project = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter;
            StackInformation stack = project.StackManager.ListFind( spk._stack );
            // The stack's routing and steering simulation are taken from its master speaker's unit.
            bool isMaster = stack != null && stack._masterSpeaker == spk._idx;
            // ByteAttribute1 also serves as the preset number for the preset send and preset name
            // commands.
            byte preset_no = param.ByteAttribute1;
            // For preset 3, the request takes SpkConfig[2], and for the master speaker also
            // routing and steering simulation entry 2. A preset number out of range appends
            // nothing.
            if ( command == PacketSubCmd.REQ_UNIT_PARAMETER_SEND_PRESET &&
                 preset_no >= 1 && preset_no <= spk.PresetManager.SpkConfig.Length ) {
                // A preset send carries the blocks stored in the project for that preset.
                offset = FormatSpkConfigure( spk.PresetManager.SpkConfig[preset_no - 1], buffer, offset );
                // The stack's other speakers get only their own blocks.
                if ( isMaster ) {
                    offset = FormatRouting( stack.RoutingManager.RoutingPresetManager.RoutingConfigure[preset_no - 1], buffer, offset );
                    offset = ControlParameterFormatProcessor.ControlParameterFormatSteeringSimulation( stack.SteeringSimulationManager.SteeringSimulationInfo[preset_no - 1], buffer, offset, buffer.Length );
                }
            } else if ( command == PacketSubCmd.REQ_UNIT_TRASH_PRESET_INDIV || command == PacketSubCmd.REQ_UNIT_SEND_PRESET_MISMATCH ) {
                // Uploading the current preset carries the project's current parameters.
                offset = FormatSpkConfigure( spk.SpkConfigure, buffer, offset );
                if ( isMaster ) {
                    offset = FormatRouting( stack.RoutingManager.RoutingConfigure, buffer, offset );
                    offset = ControlParameterFormatProcessor.ControlParameterFormatSteeringSimulation( stack.SteeringSimulationManager.CurrentInformation, buffer, offset, buffer.Length );
                }
            } else if ( command == PacketSubCmd.REQ_TRANSFER_PRESET_NAME ) {
                // A preset name transfer carries the name of that preset in the project.
                offset = FormatName( project.CircleManager.ListFind( spk._circle ).PresetManager.GetPresetName( preset_no ), buffer, offset );
            } else if ( command == PacketSubCmd.REQ_TRANSFER_BUNDLE_UNITNAME ) {
                // ByteAttribute1 is the bundle id. If no bundle has that id, FormatBundleRecord
                // returns -1 and the request fails.
                offset = FormatBundleRecord( project.CobraNetManager.ListFind( param.ByteAttribute1 ), buffer, offset );
            } else if ( command == PacketSubCmd.REQ_DOWNLOAD_SYSTEM_PARAMETER ) {
                offset = FormatSystemBlock( buffer, offset );
            } else if ( command == PacketSubCmd.REQ_UNIT_PARAMETER_SEND_SYSTEM ) {
                // The system data: the 32 preset names, the 64 bundle records, then the system block.
                CirclePresetManager presets = project.CircleManager.ListFind( spk._circle ).PresetManager;
                // Each preset entry is a number byte, a zero byte and a 98-byte name, 100 bytes in
                // all. The 32 entries take 3200 bytes, 64 bundle records of 102 bytes take 6528,
                // and the system block takes 516, giving 10,244. The loop stops once a name write
                // returns -1, so the buffer is never indexed at a negative offset.
                for ( ushort preset = 1; preset <= LibConstant.PRESET_FUNC_LEN && offset >= 0; preset++ ) {
                    buffer[offset] = (byte)preset;
                    buffer[offset + 1] = 0;
                    offset = FormatName( presets.GetPresetName( preset ), buffer, offset + 2 );
                }
                // A failure in any record carries -1 on through the remaining records and the
                // system block.
                foreach ( CobraInputInformation bundle in project.CobraNetManager.ListCobraInputInformation ) {
                    offset = FormatBundleRecord( bundle, buffer, offset );
                }
                offset = FormatSystemBlock( buffer, offset );
            }
            return offset;
        }

        /// <summary>
        /// 名称(2バイトの長さと96バイト)を書き込みます。ユニットから読み戻す側は名称をXMLのテキストとして
        /// 読むため、XMLの特殊文字は実体参照で書き込みます。
        /// </summary>
        private static int FormatName( string name, byte[] buffer, int offset ) {
            // A negative offset passes through as -1, so a chain of writes fails as a whole.
            if ( offset < 0 ) {
                return -1;
            }
            // A null name is written as empty. Escaping makes names with special characters
            // longer; for example, & becomes &amp;.
            return ConvertControlFormatProcessor.FormattingStringBlock( PRESET_NAME_SIZE, System.Security.SecurityElement.Escape( name ?? string.Empty ), buffer, offset );
        }

        /// <summary>
        /// バンドル情報(ID、種別、バンドル番号、名称)を書き込みます。
        /// </summary>
        private static int FormatBundleRecord( CobraInputInformation bundle, byte[] buffer, int offset ) {
            // A missing bundle fails the request.
            if ( bundle == null || offset < 0 ) {
                return -1;
            }
            // Each record is a 1-byte id (truncated to a byte), a 1-byte category, a 2-byte bundle
            // number in network order and a 98-byte name, 102 bytes in all.
            buffer[offset++] = (byte)bundle._id;
            buffer[offset++] = 0;   // category: the project's bundles are the input bundles
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16( bundle._bundle, buffer, offset );
            return FormatName( bundle._name, buffer, offset );
        }

        /// <summary>
        /// システムパラメータのブロック1(ブロックID、長さ、セキュリティ・ログフィルタ・故障判定)を書き込みます。
        /// </summary>
        private static int FormatSystemBlock( byte[] buffer, int offset ) {
            const int BLOCK_SIZE = 512;
            // Room for the 4-byte block header and the full 512-byte block is checked up front.
            // Exceptions from the block writer also become -1.
            if ( offset < 0 || offset + 4 + BLOCK_SIZE > buffer.Length ) {
                return -1;
            }
            // The block id is written as the bytes 1 and 0, followed by the block length 512 in
            // network order.
            buffer[offset] = 1;
            buffer[offset + 1] = 0;
            offset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16( BLOCK_SIZE, buffer, offset + 2 );
            try {
                return SystemParameterFormatProcessor.SystemParameterFormatBlock1( buffer, offset );
            } catch ( Exception ) {
                return -1;
            }
        }

        /// <summary>
        /// ルーティングの全ブロックを、案件ファイルと同じ順(オートミキサー、ゲート、ダッカー、フェーダー、
        /// マトリクス、入力選択、コブラ入力選択、コブラ出力選択、コブラバンドル)で書き込みます。
        /// </summary>
        private static int FormatRouting( RoutingConfigure routing, byte[] buffer, int offset ) {
            // The offset is threaded through every call in the order shown. The matrix is written
            // input by input, with every output channel of an input before the next input.
            int max = buffer.Length;
            RouteMixerConfigure mixer = routing.RouteMixerConfigure;
            for ( byte ch = 1; ch <= Constant.SYS_MIXER_CH_NUM; ch++ ) {
                offset = ControlParameterFormatProcessor.ControlParameterFormatAutoMixer( mixer, ch, buffer, offset, max );
            }
            for ( byte ch = 1; ch <= Constant.SYS_MIXER_CH_NUM; ch++ ) {
                offset = ControlParameterFormatProcessor.ControlParameterFormatGate( mixer, ch, buffer, offset, max );
            }
            for ( byte ch = 1; ch <= Constant.SYS_MIXER_CH_NUM; ch++ ) {
                offset = ControlParameterFormatProcessor.ControlParameterFormatDucker( mixer, ch, buffer, offset, max );
            }
            for ( byte ch = 1; ch <= Constant.SYS_MIXER_CH_NUM; ch++ ) {
                offset = ControlParameterFormatProcessor.ControlParameterFormatFader( mixer, (byte)Enums.RouteChannelAreaENUM.MatrixInput, ch, buffer, offset, max );
            }
            for ( byte ch = 1; ch <= Constant.SYS_MIXER_OUTPUT_NUM; ch++ ) {
                offset = ControlParameterFormatProcessor.ControlParameterFormatFader( mixer, (byte)Enums.RouteChannelAreaENUM.MatrixOutput, ch, buffer, offset, max );
            }
            for ( byte in_ch = 1; in_ch <= Constant.SYS_MIXER_CH_NUM; in_ch++ ) {
                for ( byte out_ch = 1; out_ch <= Constant.SYS_MIXER_OUTPUT_NUM; out_ch++ ) {
                    offset = ControlParameterFormatProcessor.ControlParameterFormatMatrix( mixer, in_ch, out_ch, buffer, offset, max );
                }
            }
            offset = ControlParameterFormatProcessor.ControlParameterFormatProcessorInputSelector( routing, buffer, offset, max );
            for ( byte ch = 1; ch <= Constant.SYS_COBRA_INPUT_NUM; ch++ ) {
                offset = ControlParameterFormatProcessor.ControlParameterFormatCobraInputSelector( routing, ch, buffer, offset, max );
            }
            offset = ControlParameterFormatProcessor.ControlParameterFormatCobraOutputSelector( routing, buffer, offset, max );
            // Bundles are written for every port value from RxA up to Tx.
            for ( byte physical = (byte)Enums.CobraPhysicalENUM.RxA; physical <= (byte)Enums.CobraPhysicalENUM.Tx; physical++ ) {
                offset = ControlParameterFormatProcessor.ControlParameterFormatCobraBundle( routing, physical, buffer, offset, max );
            }
            return offset;
        }

        /// <summary>
        /// このセッションのスピーカにリンクしている案件のスピーカ情報を取得します。
        /// </summary>
        private SpkInformation FindSpkInformation() {
            // The first project speaker linked to this session's SpeakerID is used. Any exception
            // while reaching the project gives null, which leaves the request without project
            // data.
            try {
                return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.ListSpkInformation
                    .FirstOrDefault( spk => spk != null && spk.LinkSpkInformation._spkID == this.SpeakerID );
            } catch ( Exception ) {
                return null;
            }
        }

        /// <summary>
        /// スピーカ設定の全ブロックを書き込みます。
        /// </summary>
        private static int FormatSpkConfigure( SpkConfigure spk, byte[] buffer, int offset ) {
            // At most eight EQ blocks are written, even if the configuration holds more.
            int max = buffer.Length;
            offset = ControlParameterFormatProcessor.ControlParameterFormatMute( spk, buffer, offset, max );
            offset = ControlParameterFormatProcessor.ControlParameterFormatGain( spk, buffer, offset, max );
            for ( byte i = 0; i < spk.SpkFilterConfigure.Param.Length; i++ ) {
                offset = ControlParameterFormatProcessor.ControlParameterFormatPf( spk, i, buffer, offset, max );
            }
            for ( byte i = 0; i < spk.SpkEqConfigure.Param.Length && i < 8; i++ ) {
                offset = ControlParameterFormatProcessor.ControlParameterFormatEQ( spk, i, buffer, offset, max );
            }
            offset = ControlParameterFormatProcessor.ControlParameterFormatComp( spk, buffer, offset, max );
            for ( byte i = 0; i < spk.SpkBandCompConfigure.Param.Length; i++ ) {
                offset = ControlParameterFormatProcessor.ControlParameterFormatBandComp( spk, i, buffer, offset, max );
            }
            return ControlParameterFormatProcessor.ControlParameterFormatDelay( spk, buffer, offset, max );
        }

        /// <summary>
        /// 全スタティックブロック(STATIC_ALL)を案件から書き込みます: コブラ設定、スピーカのスタックの
        /// スタティックルーティング(インプット、アウトプット、バンドル)、電源投入時メモリ。
        /// </summary>
        private static int FormatStatics( SpkInformation spkInfo, byte[] buffer, int offset ) {
            // The CobraNet configuration and the power-on memory come from the project-wide
            // statics. The routing statics come from the speaker's stack and are left out when the
            // stack is not found.
            int max = buffer.Length;
            ProjectParameter project = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter;
            StaticParameterManager statics = project.StaticParameterManager;
            offset = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraConfiguration( spkInfo.LinkSpkInformation._spkID, statics.RouteCobraCfg, buffer, offset, max );
            StackInformation stack = project.StackManager.ListFind( spkInfo._stack );
            if ( stack != null ) {
                RoutingStaticConfigure routing = stack.RoutingManager.RoutingPresetManager.RoutingStaticConfigure;
                for ( byte ch = 1; ch <= Constant.SYS_COBRA_INPUT_NUM; ch++ ) {
                    offset = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraInputSelector( routing, ch, buffer, offset, max );
                }
                offset = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraOutputSelector( routing, buffer, offset, max );
                // The physical ports are the receivers (Rx) and then the transmitter.
                for ( byte physical = 0; physical <= routing.RouteCobraBundleConfigure.Rx.Length; physical++ ) {
                    offset = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraBundle( routing, physical, buffer, offset, max );
                }
            }
            return ControlParameterFormatProcessor.ControlParameterFormatStaticPowerOnMemory( statics.PowerOnMemoryConfigure, buffer, offset, max );
        }

        /// <summary>
        /// FormatRoutingFunction: the function is no routing or CobraNet one.
        /// </summary>
        private const int NOT_ROUTING = int.MinValue;

        /// <summary>
        /// ルーティング・CobraNetの機能のブロックを、スピーカのスタックの案件値から書き込みます: プリセット
        /// 側は現在のルーティング、スタティック側はスタティックルーティングとスタティックパラメータから。
        /// </summary>
        /// <returns>次の位置 / -1:作成失敗 / NOT_ROUTING:ルーティングの機能でない</returns>
        private static int FormatRoutingFunction( SpkInformation spkInfo, UInt16 function_id, byte attr1, byte attr2, byte[] buffer, int offset ) {
            // Preset-side routing is taken from the stack's current routing, not from a stored
            // preset.
            int max = buffer.Length;
            ProjectParameter project = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter;
            StackInformation stack = project.StackManager.ListFind( spkInfo._stack );
            // An unknown stack leaves routing, statics and mixer null. They are still handed to
            // the formatters; only ROUTING_ALL turns a null into -1 here.
            RoutingConfigure routing = ( stack == null ) ? null : stack.RoutingManager.RoutingConfigure;
            RoutingStaticConfigure statics = ( stack == null ) ? null : stack.RoutingManager.RoutingPresetManager.RoutingStaticConfigure;
            RouteMixerConfigure mixer = ( routing == null ) ? null : routing.RouteMixerConfigure;
            // The cases mix DeviceFunctionIndex and ControlFilterTypeConstant values. Because
            // DeviceFunctionIndex takes its values from ControlFilterTypeConstant,
            // COBRANET_FILTER_LOAD lands on COBRA_BUNDLE, COBRANET_FILTER_SET on
            // STATIC_COBRA_BUNDLE, and COBRANET_CONFIG_SET on STATIC_COBRA.
            switch ( function_id ) {
                case (UInt16)DeviceFunctionIndex.FUNC_SRD_08_CONTROL_AUTO_MIX:
                    // The automix editor edits the channel's (attr1) automix, gate and ducker.
                    offset = ControlParameterFormatProcessor.ControlParameterFormatAutoMixer( mixer, attr1, buffer, offset, max );
                    offset = ControlParameterFormatProcessor.ControlParameterFormatGate( mixer, attr1, buffer, offset, max );
                    return ControlParameterFormatProcessor.ControlParameterFormatDucker( mixer, attr1, buffer, offset, max );
                case (UInt16)DeviceFunctionIndex.FUNC_SRD_08_MIXER_CONTROL:
                    // attr1 is the channel area and attr2 the channel, in the same order that
                    // FormatRouting passes them.
                    return ControlParameterFormatProcessor.ControlParameterFormatFader( mixer, attr1, attr2, buffer, offset, max );
                case (UInt16)DeviceFunctionIndex.FUNC_SRD_08_MIXER_MATRIX:
                    // attr1 is the input channel and attr2 the output channel.
                    return ControlParameterFormatProcessor.ControlParameterFormatMatrix( mixer, attr1, attr2, buffer, offset, max );
                case ControlParameterFormatProcessor.ControlFilterTypeConstant.ROUTING_ALL:
                    return ( routing == null ) ? -1 : FormatRouting( routing, buffer, offset );
                case ControlParameterFormatProcessor.ControlFilterTypeConstant.PROCESSOR_INPUT_SELECTOR:
                    return ControlParameterFormatProcessor.ControlParameterFormatProcessorInputSelector( routing, buffer, offset, max );
                case ControlParameterFormatProcessor.ControlFilterTypeConstant.COBRA_INPUT_SELECTOR:
                    return ControlParameterFormatProcessor.ControlParameterFormatCobraInputSelector( routing, attr1, buffer, offset, max );
                case ControlParameterFormatProcessor.ControlFilterTypeConstant.COBRA_OUTPUT_SELECTOR:
                    return ControlParameterFormatProcessor.ControlParameterFormatCobraOutputSelector( routing, buffer, offset, max );
                case ControlParameterFormatProcessor.ControlFilterTypeConstant.COBRA_BUNDLE:
                    // attr1 is the physical port.
                    return ControlParameterFormatProcessor.ControlParameterFormatCobraBundle( routing, attr1, buffer, offset, max );
                case ControlParameterFormatProcessor.ControlFilterTypeConstant.STATIC_COBRA:
                    // The linked speaker's id is passed along with the project-wide CobraNet
                    // configuration.
                    return ControlParameterFormatProcessor.ControlParameterFormatStaticCobraConfiguration( spkInfo.LinkSpkInformation._spkID, project.StaticParameterManager.RouteCobraCfg, buffer, offset, max );
                case ControlParameterFormatProcessor.ControlFilterTypeConstant.STATIC_COBRA_INPUT_SELECTOR:
                    return ControlParameterFormatProcessor.ControlParameterFormatStaticCobraInputSelector( statics, attr1, buffer, offset, max );
                case ControlParameterFormatProcessor.ControlFilterTypeConstant.STATIC_COBRA_OUTPUT_SELECTOR:
                    return ControlParameterFormatProcessor.ControlParameterFormatStaticCobraOutputSelector( statics, buffer, offset, max );
                case ControlParameterFormatProcessor.ControlFilterTypeConstant.STATIC_COBRA_BUNDLE:
                    return ControlParameterFormatProcessor.ControlParameterFormatStaticCobraBundle( statics, attr1, buffer, offset, max );
                case (UInt16)ControlFilterType.STATIC_BLOCK_ID:
                    // RX_COBRANET_OUTPUT_SETTING, the CobraNet output edit: the output selector and
                    // the transmitter's bundle.
                    offset = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraOutputSelector( statics, buffer, offset, max );
                    return ControlParameterFormatProcessor.ControlParameterFormatStaticCobraBundle( statics, (byte)Enums.CobraPhysicalENUM.Tx, buffer, offset, max );
            }
            // NOT_ROUTING (int.MinValue) cannot be mistaken for an offset or for -1, so the caller
            // knows to fall back to the generic block.
            return NOT_ROUTING;
        }

        /// <summary>
        /// 機能(DeviceFunctionIndex)のパラメータブロックを案件の現在値から書き込みます。
        /// 案件の値を持たない機能は、機能IDと属性のみを書き込みます。
        /// </summary>
        private static int FormatFunction( SpkInformation spkInfo, UInt16 function_id, byte attr1, byte attr2, byte[] buffer, int offset ) {
            int max = buffer.Length;
            // The project branches need a speaker configuration. With no linked speaker, or no
            // configuration, every function falls back to the generic block.
            SpkConfigure spk = ( spkInfo == null ) ? null : spkInfo.SpkConfigure;
            if ( spk != null ) {
                switch ( function_id ) {
                    case (UInt16)DeviceFunctionIndex.FUNC_SRD_08_INPUT_MUTE:
                        return ControlParameterFormatProcessor.ControlParameterFormatMute( spk, buffer, offset, max );
                    case (UInt16)DeviceFunctionIndex.FUNC_SRD_08_INPUT_GAIN:
                        return ControlParameterFormatProcessor.ControlParameterFormatGain( spk, buffer, offset, max );
                    case (UInt16)DeviceFunctionIndex.FUNC_SRD_08_XOVER_LPF_HPF:
                        return ControlParameterFormatProcessor.ControlParameterFormatPf( spk, attr1, buffer, offset, max );
                    case (UInt16)DeviceFunctionIndex.FUNC_SRD_08_EQ:
                        return ControlParameterFormatProcessor.ControlParameterFormatEQ( spk, attr1, buffer, offset, max );
                    case (UInt16)DeviceFunctionIndex.FUNC_SRD_08_COMP_LIMITTER:
                        return ControlParameterFormatProcessor.ControlParameterFormatComp( spk, buffer, offset, max );
                    case (UInt16)DeviceFunctionIndex.FUNC_SRD_08_LF_COMP_LIMITTER:
                        return ControlParameterFormatProcessor.ControlParameterFormatBandComp( spk, attr1, buffer, offset, max );
                    case (UInt16)DeviceFunctionIndex.FUNC_SRD_08_DELAY:
                        return ControlParameterFormatProcessor.ControlParameterFormatDelay( spk, buffer, offset, max );
                    case (UInt16)DeviceFunctionIndex.FUNC_SRD_08_STEERING_DELAY:
                    case (UInt16)DeviceFunctionIndex.FUNC_SRD_08_STEERING_FILTER:
                        // attr1 is the unit (1..8); 0, as the steering apply sends it, stands for every unit.
                        byte first = ( attr1 == 0 ) ? (byte)1 : attr1;
                        byte last = ( attr1 == 0 ) ? (byte)SteeringProcessorSection.SteeringCommonConstant.UNIT_PER_SPK : attr1;
                        for ( byte ch = first; ch <= last && offset >= 0; ch++ ) {
                            offset = ( function_id == (UInt16)DeviceFunctionIndex.FUNC_SRD_08_STEERING_DELAY )
                                ? ControlParameterFormatProcessor.ControlParameterFormatSteeringDelay( spk, ch, buffer, offset, max )
                                : ControlParameterFormatProcessor.ControlParameterFormatSteeringFilter( spk, ch, buffer, offset, max );
                        }
                        return offset;
                    case ControlParameterFormatProcessor.ControlFilterTypeConstant.STATIC_ALL:
                        return FormatStatics( spkInfo, buffer, offset );
                    case (UInt16)DeviceFunctionIndex.FUNC_SRD_08_POWER_ON_MEMORY_SET:
                        return ControlParameterFormatProcessor.ControlParameterFormatStaticPowerOnMemory(
                            MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.StaticParameterManager.PowerOnMemoryConfigure,
                            buffer, offset, max );
                    // attr1 0x12 and attr2 0x34 name block 0x1234. The SECURITY case below
                    // combines its attributes the same way.
                    case (UInt16)DeviceFunctionIndex.FUNC_SRD_08_GROUP_UNLOCK_GET_STATE:
                        // attr1 and attr2 are the high and low byte of the block the group flag is for.
                        return ControlParameterFormatProcessor.ControlParameterFormatGroup( spk, (UInt16)( ( attr1 << 8 ) | attr2 ), buffer, offset, max );
                    case ControlParameterFormatProcessor.ControlFilterTypeConstant.SECURITY:
                        return ControlParameterFormatProcessor.ControlParameterFormatSecurity( spk, (UInt16)( ( attr1 << 8 ) | attr2 ), buffer, offset, max );
                    // Nothing is written for this selector, so the offset comes back unchanged.
                    case (UInt16)ControlFilterType.PARAM_BLOCK_STATIC:
                        // The statics selector: the command (a static send) says so already, and the
                        // static blocks follow as their own filters.
                        return offset;
                }
                // Any function not handled above is tried as a routing or CobraNet function.
                offset = FormatRoutingFunction( spkInfo, function_id, attr1, attr2, buffer, offset );
                if ( offset != NOT_ROUTING ) {
                    return offset;
                }
            }
            // The generic block is the function id header followed by attr1 and attr2. It yields
            // -1 if the header failed or there is no room for those two bytes.
            offset = ControlParameterFormatProcessor.ControlParameterFormatHeader( function_id, buffer, offset, max );
            if ( offset < 0 || offset + 2 > max ) {
                return -1;
            }
            buffer[offset++] = attr1;
            buffer[offset++] = attr2;
            return offset;
        }
        #endregion プライベートメソッド
    }
}
