/*
 * Drives speaker units over the network for the layer above. Most requests reserve a transaction
 * slot in the SpeakerControlManager, send one UDP or TCP command under the slot's sequence ID, and
 * on a send failure free the slot and report 1 through NotifyControlCompleteCallback. Replies come
 * back through handlers registered with the TCP and UDP processors in Prepare. Those handlers find
 * the slot by sequence ID, report to the listener and free it. Firmware updates and sync runs are
 * different: they keep their slot, step a state machine and send each next command under a fresh
 * sequence ID. A one-second timer counts update timeouts down and re-drives the update states that
 * wait on an interval or a reconnect, and _lockControlComplete is taken around slot changes on the
 * request, reply and timer paths.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;
using System.Numerics;
using System.Security.Cryptography;
using static MELDARIA.ALControlLib.Interface.ALControlLibIF;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.TcpNetworkProcessorSection;
using MELDARIA.ALControlLib.DeviceScanProcessorSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using ControlStatus = MELDARIA.ALControlLib.SpeakerControlProcessorSection.SpeakerControlProcessor.ControlStatus;
using SyncWayENUM = MELDARIA.ALControlLib.SpeakerControlProcessorSection.SpeakerControlProcessor.SyncWayENUM;
using SyncSequenceENUM = MELDARIA.ALControlLib.SpeakerControlProcessorSection.SpeakerControlProcessor.SyncSequenceENUM;

namespace MELDARIA.ALControlLib.SpeakerControlProcessorSection
{
    /// <summary>
    /// Sealed engine behind ISpeakerControlProcessor. Its request methods and reply handlers share
    /// the one SpeakerControlManager given to the constructor and the three lock objects below, and
    /// reach the network processors and the unit and project data through the MainControlProcessor
    /// singleton.
    /// </summary>
    public sealed class SpeakerControlProcessorEngine : ISpeakerControlProcessor
    {
        #region メンバー変数
        /// <summary>
        /// Held while transactions are registered, looked up, stepped and released: on caller
        /// threads, on the network processors' callback threads and on the timer thread. Monitor
        /// locks are re-entrant. That matters because TcpCommandErrorCallback calls
        /// TcpCommandCompleteCallback, which can call UpdateFwSequence, and each of these takes
        /// this lock again on the same thread.
        /// </summary>
        private readonly object _lockControlComplete;                       //コントロール完了排除用
        /// <summary>
        /// Only TcpReceiveStatusCallback takes this lock. Status frames are therefore parsed and
        /// forwarded one at a time, without waiting for command replies that hold
        /// _lockControlComplete.
        /// </summary>
        private readonly object _lockReceiveStatus;                         //ステータス受信完了排除用
        /// <summary>
        /// Taken only by UdpDetectUnitCallback, so detection replies are forwarded and matched
        /// against a speaker search one at a time. The TCP check it may start runs on another
        /// thread after this lock is released.
        /// </summary>
        private readonly object _lockDetectUnit;                            //ユニット検索完了排除用

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread every 1000 ms once started. A
        /// tick can therefore begin while an earlier one is still running, which is why the
        /// _timerProcessing flag below exists.
        /// </summary>
        private readonly System.Timers.Timer _1secIntervalTimer = new System.Timers.Timer(1000);   //1秒周期処理のタイマー
        /// <summary>
        /// Set true by a tick before it steps firmware updates, and cleared in a separate lock
        /// block when the stepping is done. A tick that finds it set still counts the timeouts
        /// down, but it steps nothing.
        /// </summary>
        private bool _timerProcessing;                                                              //1秒処理前処理用

        /// <summary>
        /// Holds the UDP and TCP transaction tables. A set call returns the new sequence ID, or
        /// UInt16.MaxValue when no slot could be taken, and command replies are routed back to
        /// their transaction by that ID.
        /// </summary>
        private readonly SpeakerControlManager _manager;

        //コールバック関数
        public SpeakerControlCompleteCallback NotifyControlCompleteCallback;                        //通信処理完了通知
        /// <summary>
        /// Called from TcpCommandCompleteCallback when the automatic check sent after a new
        /// connection succeeds. If this listener throws, that path drops the session with
        /// Disconnect(id, false).
        /// </summary>
        public SpeakerReconnectCallback NotifyReconnectCallback;                                    //別コントローラ再接続通知
        /// <summary>
        /// Called synchronously from TcpReceiveStatusCallback with a freshly parsed status object
        /// for each frame that parses. Like the other listeners here except
        /// NotifyControlCompleteCallback, it is invoked with Invoke and no null check, so it must
        /// be set before the events it serves can arrive.
        /// </summary>
        public NotifySpeakerStatusCallback NotifyStatusCallback;                                    //ステータス受信通知
        /// <summary>
        /// Receives the update stages (transferring, file checking, flash writing, reloading,
        /// result checking) as UpdateFwSequence moves a transaction from state to state.
        /// </summary>
        public NotifySpeakerFwUpdateStatusCallback NotifyFwUpdateStatusCallback;                    //更新処理状態通知
        /// <summary>
        /// Receives every TCP connection-state change, before TcpNetworkStatusCallback reacts to
        /// it.
        /// </summary>
        public SpeakerNetworkStatusCallback NotifyNetworkStatusCallback;                            //TCPネットワーク状態通知
        /// <summary>
        /// Gets each UDP detection reply by ref, before the reply is matched against a running
        /// speaker search.
        /// </summary>
        public SpeakerDetectSpeakerUnitCallback NotifyDetectUnitCallback;                           //ユニット検索応答受信通知
        /// <summary>
        /// Told the new device ID and the target address once SearchUnitTcp or SearchSpeakerTcp has
        /// connected. It runs inside their try block, so an exception from this listener is handled
        /// as a failed search and the new device record is deleted.
        /// </summary>
        public SpeakerTcpDetectSpeakerUnitCallback NotifyTcpDetectUnitCallback;                     //ユニット検索時TCP接続通知
        /// <summary>
        /// Receives the outcome (0 or 1) and the reply data of the speaker check that
        /// CheckDetectUnit sends to a unit found during a UDP speaker search.
        /// </summary>
        public SpeakerDetectCheckCompleteCallback NotifyDetectCheckCompleteCallback;                //スピーカ接続チェック通知
        /// <summary>
        /// Receives each reply of a unit-to-PC or bulk-receive sync step. Preset steps are tagged
        /// with the reply's first byte; the current-work, static and system steps are tagged 0xff,
        /// 0xfe and 0xfd.
        /// </summary>
        public SpeakerFilterParameterCallback NotifyFilterParameterCallback;                        //詳細パラメータ(一括受信)受信通知
        /// <summary>
        /// Receives each reply of a PC-to-unit or bulk-send sync step. For preset steps the tag
        /// comes from the reply's last byte instead of its first.
        /// </summary>
        public SpeakerFilterParameterCallback NotifySendParameterCallback;                          //詳細パラメータ(一括送信)送信終了通知
        #endregion

        /// <summary>
        /// TCPネットワーク処理
        /// </summary>
        private ITcpNetworkProcessor TcpNetwork
        {
            // Read from the singleton on every access, so the engine never keeps its own reference
            // to the TCP processor.
            get { return MainControlProcessor.GetInstance().TcpNetworkProcessorInterface; }
        }

        /// <summary>
        /// UDPデバイス探索処理
        /// </summary>
        private IDeviceScanProcessor UdpNetwork
        {
            // Also fetched on every access. The UDP search, IP-change and control requests all go
            // through whatever processor the singleton holds at that moment.
            get { return MainControlProcessor.GetInstance().DeviceScanProcessorInterface; }
        }


        /// <summary>
        /// Only stores state and wires the timer handler. The timer stays stopped and no network
        /// handler is registered until Prepare runs. Any handler that fires before then would find
        /// the listeners unset.
        /// </summary>
        public SpeakerControlProcessorEngine(SpeakerControlManager manager)
        {
            // A null manager is refused at once because every request and reply path uses _manager
            // without checking it.
            if (null == manager) { throw new System.ArgumentNullException(); }

            //ロックオブジェクトの生成
            _lockControlComplete = new object();
            _lockReceiveStatus = new object();
            _lockDetectUnit = new object();

            //タイマー処理の設定
            _1secIntervalTimer.Elapsed += (x, y) => { OnIntervalTimerFired(); };

            _manager = manager;

            // Listeners start unset. The Set methods below, or direct writes to the public fields,
            // must fill them before the matching event is raised.
            NotifyControlCompleteCallback = null;
            NotifyStatusCallback = null;
            NotifyFwUpdateStatusCallback = null;
            NotifyNetworkStatusCallback = null;
            NotifyDetectUnitCallback = null;
            NotifyDetectCheckCompleteCallback = null;
            NotifyFilterParameterCallback = null;
            NotifySendParameterCallback = null;

            //以降の初期化処理はPrepareで行う
        }

        /// <summary>
        /// 通信処理完了コールバック関数の保持
        /// </summary>
        /// <param name="callback">コールバック関数</param>
        public void SetNotifyControlCompleteCallback(SpeakerControlCompleteCallback callback)
        {
            // Replacing a listener is a plain field write with no lock. A notice already queued on
            // another thread keeps the delegate it was given.
            NotifyControlCompleteCallback = callback;
        }

        /// <summary>
        /// 切断通知コールバック関数の保持
        /// </summary>
        /// <param name="callback">コールバック関数</param>
        public void SetNotifyReconnectCallback(SpeakerReconnectCallback callback)
        {
            NotifyReconnectCallback = callback;
        }

        /// <summary>
        /// RM-R8ステータス通知コールバック関数の保持
        /// </summary>
        /// <param name="callback">コールバック関数</param>
        public void SetNotifyStatusCallback(NotifySpeakerStatusCallback callback)
        {
            NotifyStatusCallback = callback;
        }

        /// <summary>
        /// RM-R8更新処理状態通知コールバック関数の保持
        /// </summary>
        /// <param name="callback">コールバック関数</param>
        public void SetNotifyFwUpdateStatusCallback(NotifySpeakerFwUpdateStatusCallback callback)
        {
            NotifyFwUpdateStatusCallback = callback;
        }

        /// <summary>
        /// ネットワーク接続状態通知コールバック関数の保持
        /// </summary>
        /// <param name="callback">コールバック関数</param>
        public void SetNotifyNetworkStatusCallback(SpeakerNetworkStatusCallback callback)
        {
            NotifyNetworkStatusCallback = callback;
        }

        /// <summary>
        /// UDPユニット発見応答通知コールバック関数の保持
        /// </summary>
        /// <param name="callback">コールバック関数</param>
        public void SetNotifyDetectUnitCallback(SpeakerDetectSpeakerUnitCallback callback)
        {
            NotifyDetectUnitCallback = callback;
        }

        /// <summary>
        /// TCPユニット発見完了通知コールバック関数の保持
        /// </summary>
        /// <param name="callback">コールバック関数</param>
        public void SetNotifyTcpDetectUnitCallback(SpeakerTcpDetectSpeakerUnitCallback callback)
        {
            NotifyTcpDetectUnitCallback = callback;
        }

        /// <summary>
        /// ユニット発見完了通知コールバック関数の保持
        /// </summary>
        /// <param name="callback">コールバック関数</param>
        public void SetNotifyDetectCheckCompleteCallback(SpeakerDetectCheckCompleteCallback callback)
        {
            NotifyDetectCheckCompleteCallback = callback;
        }

        /// <summary>
        /// 詳細パラメータ(一括受信)受信通知コールバック関数の保持
        /// </summary>
        /// <param name="callback">コールバック関数</param>
        public void SetNotifyFilterParameterCallback(SpeakerFilterParameterCallback callback)
        {
            NotifyFilterParameterCallback = callback;
        }

        /// <summary>
        /// 詳細パラメータ(一括送信)送信終了通知コールバック関数の保持
        /// </summary>
        /// <param name="callback">コールバック関数</param>
        public void SetNotifySendParameterCallback(SpeakerFilterParameterCallback callback)
        {
            NotifySendParameterCallback = callback;
        }


        /// <summary>
        /// 使用可能状態にするためのネットワーク機能などの初期化処理
        /// </summary>
        public void Prepare()
        {
            //コールバック関数の登録
            SetTcpNetworkProcessorCallback();
            // Both processors get their handlers before TcpNetwork.Prepare and before the timer
            // starts. Replies, status frames and timer-driven update steps therefore always find a
            // handler in place once things begin to run.
            SetDeviceScanProcessorCallback();

            //Prepareが必須の処理
            TcpNetwork.Prepare();

            //各種タイマの開始
            StartIntervalTimer();
        }

        /// <summary>
        /// 以降、制御系I/Fを呼び出せなくする終了処理
        /// </summary>
        public void Terminate()
        {
            //各種タイマの停止
            StopIntervalTimer();

            //ネットワークの各処理の終了処理
            TcpNetwork.Terminate();
        }

        /// <summary>
        /// データベースオンライン前状態への以降
        /// </summary>
        public void PrepareOnline()
        {
            //TCPセッションを全切断
            TcpNetwork.Clear();
            // All sessions are dropped first and only then is the TCP processor switched online.
            // No connection from an earlier state carries over into the new online period.
            TcpNetwork.Online();
        }


        /// <summary>
        /// データベースオンライン状態化の通知　→　オンライン化
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">接続先のデバイスID</param>
        /// <param name="unitIp">接続先のユニットのIPアドレス</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int Online(uint requestId, ushort device_id, IPAddress unitIp)
        {
            //TCP接続
            int result = TcpNetwork.Connect(device_id, unitIp);
            // Reports completion synchronously, passing the connect result through unchanged. The
            // caller and the listener see the same code, and the device ID lets the listener tell
            // which unit it was.
            NotifyControlCompleteCallback_Invoke(result, requestId, device_id, 0, null);

            return result;
        }
        /// <summary>
        /// データベースオフライン状態への移行
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int Offline(uint requestId)
        {
            //なにもしないが応答する
            TcpNetwork.Offline();
            // The notice is always 0 with no device ID, whatever TcpNetwork.Offline did.
            NotifyControlCompleteCallback_Invoke(0, requestId, 0, 0, null);
            return 0;
        }

        /// <summary>
        /// TCPセッションの全切断
        /// </summary>
        /// <remarks>
        /// TCP接続を開始する前に呼ぶこと
        /// </remarks>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int ClearTcpSessions()
        {
            // Returns 0 without checking anything and sends no completion notice, so callers
            // cannot detect a failed clear here.
            TcpNetwork.ClearSessions();
            return 0;
        }

        /// <summary>
        /// TCPセッションの切断
        /// </summary>
        /// <param name="device_id">切断デバイスのデバイスID</param>
        /// <remarks>
        /// TCP接続を開始する前に呼ぶ
        /// </remarks>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int ClearTcpSession(ushort device_id)
        {
            // As with ClearTcpSessions, the result is always 0 and the listener is not told.
            TcpNetwork.ClearSession(device_id);
            return 0;
        }

        /// <summary>
        /// UDPユニット探索開始
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="localIp">使用する(自分の)IPアドレス</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int SearchUnitUdp(uint requestId, IPAddress localIp)
        {
            // The slot is taken and the scan started under the reply lock. UdpScanCompleteCallback
            // for this sequence ID therefore cannot run until both have finished.
            lock (_lockControlComplete)
            {
                //制御情報格納メモリのフル検索
                    //検索開始情報としての情報取得が目的
                    //検索情報のパラメータ情報を登録しておく(前提条件)
                ushort seq_id = _manager.SetTransactionUdp(requestId, UInt16.MaxValue, (UInt16)ControlTypeConstant.SEARCH_UNITS_UDP);
                // The slot is stored with UInt16.MaxValue as its device, because a scan is not
                // aimed at one unit. A MaxValue sequence ID means the table had no room and
                // nothing was sent.
                if (seq_id == UInt16.MaxValue)
                {
                    //メモリが足りない = 情報登録による準備終了
                    NotifyControlCompleteCallback_Invoke(1, requestId, 0, 0, null);
                    return 1;
                }

                //UDPでユニットの探索
                int result = UdpNetwork.ScanUnit(localIp, seq_id);
                // On success no notice is sent here. The listener hears later from
                // UdpScanCompleteCallback with the scanner's result, or with 2 from
                // TerminateSearchUnit if the scan is cancelled first.
                if (result != 0)
                {
                    _manager.ReleaseTransactionUdp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                    NotifyControlCompleteCallback_Invoke(1, requestId, 0, 0, null);
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// UDPユニット探索終了
        /// </summary>
        public void TerminateSearchUnitUdp()
        {
            TerminateSearchUnit();
        }

        /// <summary>
        /// TCPユニット探索開始
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="targetIp">探索先のユニットのIPアドレス</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int SearchUnitTcp(uint requestId, IPAddress targetIp)
        {
            // Starts as failure and becomes 0 only after both the connection and the listener call
            // have succeeded. Any exception on the way leaves 1 for the single notice at the end.
            int iRet = 1;
            SpeakerUnitProcessorSection.SpeakerUnitInformation spk_unit = null;
            try
            {
                //脱着デバイス情報の新規作成
                spk_unit = MainControlProcessorSection.MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.CreateDevice();

                //TCP接続
                int result = TcpNetwork.Connect(spk_unit.SpeakerDeviceId, targetIp);
                // A failed connect is turned into an exception so that the catch block below
                // removes the device record CreateDevice just made.
                if (result != 0)
                {
                    throw new Exception();
                }

                //GUI通知(TCP接続を通知)
                NotifyTcpDetectUnitCallback.Invoke(spk_unit.SpeakerDeviceId, targetIp);

                iRet = 0;
            }
            catch
            {
                //TCP接続に失敗したので、不用意に作成した脱着情報を消去
                try
                {
                    // If CreateDevice itself threw, spk_unit is still null here. The resulting
                    // exception is absorbed by the inner catch, and there is no record to remove.
                    MainControlProcessorSection.MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.DeleteDevice(spk_unit.SpeakerDeviceId);
                }
                catch
                {
                }
            }
            
            // Runs on both paths, so the listener gets one notice: 0 once connected, 1 after any
            // failure. This search uses no transaction slot.
            NotifyControlCompleteCallback_Invoke(iRet, requestId, 0, 0, null);

            return iRet;
        }

        /// <summary>
        /// SP検出開始 UDP
        /// </summary>
        /// <param name="requestId">要求コード</param>
        /// <param name="localIp">PCのIPアドレス</param>
        /// <returns>0:開始成功、1:開始失敗</returns>
        public int SearchSpeakerUdp(uint requestId, IPAddress localIp)
        {
            // Same flow as SearchUnitUdp but registered as SEARCH_SPEAKER_UDP. That type makes
            // UdpDetectUnitCallback follow each found unit with a TCP speaker check, and
            // TerminateSearchSpeakerUdp cancels it with result 2.
            lock (_lockControlComplete)
            {
                //制御管理構造体の取得
                ushort seq_id = _manager.SetTransactionUdp(requestId, UInt16.MaxValue, (UInt16)ControlTypeConstant.SEARCH_SPEAKER_UDP);
                if (seq_id == UInt16.MaxValue)
                {
                    //メモリが足りない = 情報登録による準備終了
                    NotifyControlCompleteCallback_Invoke(1, requestId, 0, 0, null);
                    return 1;
                }

                //UDPでSPの探索
                int result = UdpNetwork.ScanUnit(localIp, seq_id);
                if (result != 0)
                {
                    _manager.ReleaseTransactionUdp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                    NotifyControlCompleteCallback_Invoke(1, requestId, 0, 0, null);
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// SP検出終了 UDP
        /// </summary>
        public void TerminateSearchSpeakerUdp()
        {
            TerminateSearchUnit();
        }

        /// <summary>
        /// SP検出 TCP
        /// </summary>
        /// <param name="requestId">要求コード</param>
        /// <param name="targetIp">探索先のユニットのIPアドレス</param>
        /// <returns>0:開始成功、1:開始失敗</returns>
        public int SearchSpeakerTcp(uint requestId, IPAddress targetIp)
        {
            // Unlike SearchUnitTcp, success sends no notice from here. The speaker-check command
            // queued below carries requestId, and its reply is reported later by
            // TcpCommandCompleteCallback.
            int iRet = 1;
            SpeakerUnitProcessorSection.SpeakerUnitInformation spk_unit = null;
            try
            {
                //脱着デバイス情報の新規作成
                spk_unit = MainControlProcessorSection.MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.CreateDevice();

                //TCP接続
                int result = TcpNetwork.Connect(spk_unit.SpeakerDeviceId, targetIp);

                if (result != 0)
                {
                    throw new Exception();
                }

                //GUI通知(TCP接続を通知)
                NotifyTcpDetectUnitCallback.Invoke(spk_unit.SpeakerDeviceId, targetIp);

                // The check is registered under the reply lock, as ControlSpeaker does, so its
                // reply cannot be handled before the slot is stored. ControlSpeakerCheckSpeaker
                // registers it as CONTROL_SPEAKER, so the reply goes through the default branch of
                // TcpCommandCompleteCallback to the completion listener.
                lock (_lockControlComplete)
                {
                    result = this.ControlSpeakerCheckSpeaker(requestId, spk_unit.SpeakerDeviceId);
                }

                if (result != 0)
                {
                    // The session opened above is dropped before the failure path deletes the
                    // device record.
                    TcpNetwork.Disconnect(spk_unit.SpeakerDeviceId, false);
                    throw new Exception();
                }

                iRet = 0;   //ここまで来たら成功
            }
            catch
            {
                //TCP接続に失敗したので、不用意に作成した脱着情報を消去
                try
                {
                    // The failure notice sits in the same try as DeleteDevice, so it is sent only
                    // if the delete does not throw.
                    MainControlProcessorSection.MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.DeleteDevice(spk_unit.SpeakerDeviceId);

                    //異常完了通知
                    NotifyControlCompleteCallback_Invoke(iRet, requestId, 0, 0, null);
                }
                catch
                {
                }
            }

            return iRet;
        }

        /// <summary>
        /// ユニット/スピーカ検出終了 共通部
        /// </summary>
        /// <remarks>
        /// SearchUnitUdp、SearchSpeakerUdpから呼び出される
        /// </remarks>
        private void TerminateSearchUnit()
        {
            // Both the unit search and the speaker search are cancelled here, whichever Terminate
            // method was called, because each is looked up by its own control type.
            UdpNetwork.TerminateScanUnit();         //UDPでのユニット探索を止める

            SpeakerControlInformation sci = _manager.GetTransactionUdp((ushort)ControlTypeConstant.SEARCH_UNITS_UDP);       //UDPユニット探索のシーケンス番号を取得

            //キャンセル通知
            if(sci != null)
            {
                // Result 2 marks a cancellation, distinct from the 0 and 1 a finished or failed
                // scan reports. The slot is freed right after, so a late UdpScanCompleteCallback
                // for the same ID finds nothing and returns.
                NotifyControlCompleteCallback_Invoke(2, sci.RequestId, 0, 0, null);
                _manager.ReleaseTransactionUdp(sci.SequenceId);     //探索シーケンスの終了
            }

            sci = _manager.GetTransactionUdp((ushort)ControlTypeConstant.SEARCH_SPEAKER_UDP);       //UDPスピーカ探索のシーケンス番号を取得

            //キャンセル通知
            if (sci != null)
            {
                NotifyControlCompleteCallback_Invoke(2, sci.RequestId, 0, 0, null);
                _manager.ReleaseTransactionUdp(sci.SequenceId);     //探索シーケンスの終了
            }
        }

        /// <summary>
        /// IPアドレスの変更
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="localIp">使用する(自分の)IPアドレス</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        /// <remarks>
        /// ネットワーク構築時に外挿で発見されたユニットに対して使う
        /// </remarks>
        public int ChangeIP(uint requestId, IPAddress localIp, ushort device_id)
        {
            // The target device is stored in the slot, but UdpIpChangingCompleteCallback does not
            // compare it and reports with device ID 0. Only the CHANGE_IP type and the sequence ID
            // tie the reply to this request.
            lock (_lockControlComplete)
            {
                //制御情報格納メモリのフル検索
                    //検索開始情報としての情報取得が目的
                    //検索情報のパラメータ情報を登録しておく(前提条件)
                ushort seq_id = _manager.SetTransactionUdp(requestId, device_id, (ushort)ControlTypeConstant.CHANGE_IP);
                if (seq_id == UInt16.MaxValue)
                {
                    //メモリが足りない = 情報登録による準備終了
                    NotifyControlCompleteCallback_Invoke(1, requestId, device_id, 0, null);
                    return 1;
                }

                //UDPでIPアドレスの変更
                int result = UdpNetwork.ChangeIP(localIp, seq_id, device_id);
                if (result != 0)
                {
                    _manager.ReleaseTransactionUdp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)
                    NotifyControlCompleteCallback_Invoke(1, requestId, device_id, 0, null);
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// IPアドレスの一括変更(DHCP利用)
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="localIp">使用する(自分の)IPアドレス</param>
        /// <param name="devices">対象のデバイスIDのリスト</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        /// <remarks>
        /// ネットワーク構築時に外挿で発見されたユニットに対して使う
        /// </remarks>
        public int ChangeIpScanning(uint requestId, IPAddress localIp, List<ushort> devices)
        {
            // Same CHANGE_IP type as ChangeIP, but with UInt16.MaxValue as the device because one
            // request covers the whole list. The list is passed straight to the UDP processor, and
            // an empty or null list is not checked here.
            lock (_lockControlComplete)
            {
                //制御情報格納メモリのフル検索
                    //検索開始情報としての情報取得が目的
                    //検索情報のパラメータ情報を登録しておく(前提条件)
                ushort seq_id = _manager.SetTransactionUdp(requestId, UInt16.MaxValue, (ushort)ControlTypeConstant.CHANGE_IP);
                if (seq_id == UInt16.MaxValue)
                {
                    //メモリが足りない = 情報登録による準備終了
                    NotifyControlCompleteCallback_Invoke(1, requestId, 0, 0, null);
                    return 1;
                }

                //UDPでIPアドレスの一括変更
                int result = UdpNetwork.ChangeIpScanning(localIp, seq_id, devices);
                if (result != 0)
                {
                    _manager.ReleaseTransactionUdp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)
                    NotifyControlCompleteCallback_Invoke(1, requestId, 0, 0, null);
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// 制御系の実施
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="localIp">使用する(自分の)IPアドレス</param>
        /// <param name="device_id">接続先のデバイスID</param>
        /// <param name="command_id">制御の種類</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int UdpControlCommand(uint requestId, IPAddress localIp, ushort device_id, UdpControlId command_id)
        {
            // Here the slot records device_id, and UdpControlCompleteCallback accepts a reply only
            // if it comes back for that same device.
            lock (_lockControlComplete)
            {
                //制御情報格納メモリのフル検索
                    //検索開始情報としての情報取得が目的
                    //検索情報のパラメータ情報を登録しておく(前提条件)
                ushort seq_id = _manager.SetTransactionUdp(requestId, device_id, (ushort)ControlTypeConstant.UDP_CONTROL);
                if (seq_id == UInt16.MaxValue)
                {
                    //メモリが足りない = 情報登録による準備終了
                    NotifyControlCompleteCallback_Invoke(1, requestId, device_id, 0, null);
                    return 1;
                }

                //UDPで制御コマンドの送信
                int result = UdpNetwork.ControlCommand(localIp, seq_id, device_id, command_id);
                if (result != 0)
                {
                    _manager.ReleaseTransactionUdp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)
                    NotifyControlCompleteCallback_Invoke(1, requestId, device_id, 0, null);
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// ファームウェア送信要求
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="fileType">対象ファイルの種類</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int UploadFW(uint requestId, ushort device_id, FtpCommConstant.TransFileTypeENUM fileType)
        {
            // The slot starts in UPDATE_FW_PREPARE with fileType as its attribute.
            // UpdateFwSequence later hands that attribute to the FTP upload, and every later step
            // of this update reuses this one transaction under fresh sequence IDs.
            lock (_lockControlComplete)
            {
                //制御情報格納メモリのフル検索
                    //検索開始情報としての情報取得が目的
                    //検索情報のパラメータ情報を登録しておく(前提条件)
                    //※制御情報登録の時点で、検索開始が可能だとする
                ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                                (ushort)ControlTypeConstant.UPDATE_FW,
                                                                (ushort)ControlStatus.UPDATE_FW_PREPARE,
                                                                (ushort)fileType);
                if (seq_id == UInt16.MaxValue)
                {
                    //メモリが足りない = 情報登録による準備終了
                    NotifyControlCompleteCallback_Invoke(1, requestId, device_id, 0, null);
                    return 1;
                }

                //TCPでアップロード(すでにTCP接続済みを前提)
                int result = TcpNetwork.RequestCommand(seq_id,
                                                        PacketSubCmd.REQ_UNIT_UPDATE_FIRM,
                                                        device_id, null);

                // Only the first command of the update is sent here. From its reply on,
                // TcpCommandCompleteCallback hands control to UpdateFwSequence, which also sends
                // the final notice.
                if (result != 0)
                {
                    _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                    NotifyControlCompleteCallback_Invoke(1, requestId, device_id, 0, null);
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// ユニットIDを変更する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="unit_id">変更先のユニットID</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int UpdataUnitID(uint requestId, ushort device_id, ushort unit_id)
        {
            // Status MaxValue marks a one-shot command with no state machine. Its reply goes
            // through the default branch of TcpCommandCompleteCallback to the listener, and the
            // slot is then freed.
            lock (_lockControlComplete)
            {
                //制御情報格納メモリのフル検索
                    //検索開始情報としての情報取得が目的
                    //検索情報のパラメータ情報を登録しておく(前提条件)
                    //※制御情報登録の時点で、検索開始が可能だとする
                ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                                (ushort)ControlTypeConstant.CHANGE_UNIT_ID,
                                                                UInt16.MaxValue,
                                                                0);
                if (seq_id == UInt16.MaxValue)
                {
                    //メモリが足りない = 情報登録による準備終了
                    NotifyControlCompleteCallback_Invoke(1, requestId, device_id, 0, null);
                    return 1;
                }

                //TCPでユニットID変更通知コマンドの送信(すでにTCP接続済みを前提)
                ControlCommandInformation cci = new ControlCommandInformation();
                // The new unit ID is the whole payload, carried in WordAttribute.
                cci.WordAttribute = unit_id;

                int result = TcpNetwork.RequestCommand(seq_id,
                                                        PacketSubCmd.REQ_UNIT_UPDATE_ID,
                                                        device_id, cci);

                if (result != 0)
                {
                    _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                    NotifyControlCompleteCallback_Invoke(1, requestId, device_id, 0, null);
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// COBRANETの確立確認
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int CheckSync(uint requestId, ushort device_id)
        {
            // The reply data, not only the result, reaches the listener through the default branch
            // of TcpCommandCompleteCallback. The caller reads the answer to
            // REQ_UNIT_COBRANET_DOMAIN_INFO there.
            lock (_lockControlComplete)
            {
                //制御情報格納メモリのフル検索
                    //検索開始情報としての情報取得が目的
                    //検索情報のパラメータ情報を登録しておく(前提条件)
                    //※制御情報登録の時点で、検索開始が可能だとする
                ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                                (ushort)ControlTypeConstant.CHECK_SYNC,
                                                                UInt16.MaxValue,
                                                                0);
                if (seq_id == UInt16.MaxValue)
                {
                    //メモリが足りない = 情報登録による準備終了
                    NotifyControlCompleteCallback_Invoke(1, requestId, device_id, 0, null);
                    return 1;
                }

                int result = TcpNetwork.RequestCommand(seq_id,
                                                        PacketSubCmd.REQ_UNIT_COBRANET_DOMAIN_INFO,
                                                        device_id, null);

                if (result != 0)
                {
                    _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                    NotifyControlCompleteCallback_Invoke(1, requestId, device_id, 0, null);
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// SPの登録とかを同期検索ますストアコマンド
        /// </summary>
        /// <param name="requestId">要求コード</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="sync_way">
        /// 同期実施方向の指定
        /// UNIT_to_PC    指定したデバイスのメモリをPCのDBに変更
        /// PC_to_UNIT    PCのDBを指定したデバイスのメモリに変更
        /// BULK_RECEIVE  指定したデバイスのメモリをPCのDBに変更(UNIT_to_PCと動きを一緒にする)
        /// BULK_SEND     PCのDBを指定したデバイスのメモリに変更
        /// </param>
        /// <returns>0:開始成功、1:開始失敗</returns>
        public int ExecSync(uint requestId, ushort device_id, byte sync_way)
        {
            // The slot starts at status 0 and keeps sync_way as its attribute. ExecSyncSequence
            // treats the status as a step counter and the attribute as the direction of every
            // step.
            lock (_lockControlComplete)
            {
                ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                                (ushort)ControlTypeConstant.EXEC_SYNC,
                                                                0,
                                                                sync_way);
                if (seq_id == UInt16.MaxValue)
                {
                    //メモリが足りない = 情報登録による準備終了
                    NotifyControlCompleteCallback_Invoke(1, requestId, device_id, 0, null);
                    return 1;
                }

                // The stored object is fetched back because ExecSyncSequence changes its
                // ControlStatus and SequenceId in place. A null here means the registration cannot
                // be found again, and the request fails.
                SpeakerControlInformation sci = _manager.TcpNetworkManager.Find(seq_id);
                if(null == sci)
                {
                    NotifyControlCompleteCallback_Invoke(1, requestId, device_id, 0, null);
                    return 1;
                }

                //同期シーケンスの開始
                this.ExecSyncSequence(0, sci);

                // Returns 0 once the run has been started, even if ExecSyncSequence has already
                // finished it and sent a notice. That happens, for example, when no step shows a
                // mismatch, or when the unit record is missing.
                return 0;
            }
        }

        /// <summary>
        /// SPの制御(RMの制御系の呼び出しは別の口で受ける)
        /// </summary>
        /// <param name="requestId">要求コード</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="ctrl_type"></param>
        /// <param name="attr"></param>
        /// <returns>0:開始成功、1:開始失敗</returns>
        public int ControlSpeaker(uint requestId, ushort device_id, ushort ctrl_type, ControlSpeakerParamTAG attr)
        {
            int ret;
            // Only CHECK_SPEAKER opens a connection first; every other control type expects the
            // session to be connected already. A failed connect is reported here and nothing is
            // registered.
            if (ctrl_type == ControlId.CHECK_SPEAKER)
            {
                //スピーカ接続確認の前にTCP接続する
                //attr.iattr1     ：IPアドレスの格納
                IPAddress ipaddr = new IPAddress(BitConverter.GetBytes(attr.iattr1).Reverse().ToArray());
                ret = TcpNetwork.Connect(device_id, ipaddr);
                if (ret != 0)
                {
                    //接続に失敗したので、エラー通知
                    NotifyControlCompleteCallback_Invoke(1, requestId, device_id, 0, null);
                    return 1;
                }
            }

            // The connect above runs outside the lock, so a slow connect does not hold up replies.
            // Registration and sending happen under it, so a reply cannot be handled before its
            // slot exists.
            lock (_lockControlComplete)
            {
                // Each helper only registers a slot and sends. None reports failure itself, so the
                // single failure notice below covers every branch, and success is reported later
                // when the reply arrives.
                switch (ctrl_type)
                {
                   case ControlId.CHECK_SPEAKER:
                        ret = ControlSpeakerCheckSpeaker(requestId, device_id);
                        break;

                    case ControlId.SETUP_SPEAKER:
                        ret = ControlSpeakerSetup(requestId, device_id);
                        break;

                    case ControlId.CONTROL_FILTER:
                        // attr2 and attr3 are cut to a byte by the helper, so 0x0123 arrives as
                        // 0x23.
                        ret = ControlSpeakerControlFilter(requestId, device_id, attr.attr1, attr.attr2, attr.attr3);
                        break;
                    case ControlId.CONTROL_ROUTING:
                        ret = ControlSpeakerControlRouting(requestId, device_id, attr.attr1, attr.attr2, attr.attr3);
                        break;
                    case ControlId.CONTROL_STATIC:
                        // ulattr carries the PC-side timestamp here, as it does for the static
                        // store, the preset store, the system timestamp and the system store
                        // below.
                        ret = ControlSpeakerControlStatic(requestId, device_id, attr.attr1, attr.attr2, attr.attr3, attr.ulattr);
                        break;
                    case ControlId.CONTROL_STATIC_COBRANET_OUTPUT:
                        ret = ControlSpeakerControlStaticCobraNetOutput(requestId, device_id, attr.ulattr);
                        break;
                    case ControlId.STORE_STATIC:
                        ret = ControlSpeakerStoreStatic(requestId, device_id, attr.ulattr);
                        break;

                    case ControlId.CONTROL_MUTE_ALL:
                        // The mute, preset, LED and upload cases use only the low byte of attr1;
                        // for example 0x0101 becomes 1.
                        ret = ControlSpeakerControlMuteAll(requestId, device_id, (byte)attr.attr1);
                        break;
                    case ControlId.CONTROL_MUTE_STACK:
                        ret = ControlSpeakerControlMuteStack(requestId, device_id, (byte)attr.attr1);
                        break;
                    case ControlId.CONTROL_MUTE_SPEAKER:
                        ret = ControlSpeakerControlMuteSpeaker(requestId, device_id, (byte)attr.attr1);
                        break;
                    case ControlId.CONTROL_MUTE_UNIT:
                        ret = ControlSpeakerControlMuteUnit(requestId, device_id);
                        break;

                    case ControlId.LOAD_PRESET:
                        ret = ControlSpeakerLoadPreset(requestId, device_id, (byte)attr.attr1);
                        break;
                    case ControlId.STORE_PRESET:
                        ret = ControlSpeakerStorePreset(requestId, device_id, (byte)attr.attr1, attr.ulattr);
                        break;
                    case ControlId.TRASH_PRESET:
                        ret = ControlSpeakerTrashPreset(requestId, device_id, (byte)attr.attr1);
                        break;
                    case ControlId.BLINK_LED:
                        ret = ControlSpeakerBlinkLed(requestId, device_id, (byte)attr.attr1);
                        break;

                    case ControlId.UPDATE_SYSTEM_TIMESTAMP:
                        ret = ControlSpeakerUpdateSystemTimestamp(requestId, device_id, attr.ulattr);
                        break;
                    case ControlId.STORE_SYSTEM_PARAM:
                        ret = ControlSpeakerStoreSystemParam(requestId, device_id, attr.ulattr);
                        break;
                    case ControlId.UPLOAD_SYSTEM_PARAM:
                        ret = ControlSpeakerUploadSystemParam(requestId, device_id, (byte)attr.attr1);
                        break;
                    case ControlId.UPLOAD_PRESET_NAME:
                        ret = ControlSpeakerUploadPresetName(requestId, device_id, (byte)attr.attr1);
                        break;

                    case ControlId.UPLOAD_BUNDLE_NAME:
                        ret = ControlSpeakerUploadBundleName(requestId, device_id, (byte)attr.attr1);
                        break;

                    default:
                        // An unknown control type registers and sends nothing, but still gets a
                        // failure notice from the check below.
                        ret = -1;
                        break;
                }

                if(ret != 0)
                {
                    //エラー通知
                    NotifyControlCompleteCallback_Invoke(1, requestId, device_id, 0, null);
                    return 1;
                }

                return 0;
            }//lock
        }

        /// <summary>
        /// TCP制御応答の受信
        /// </summary>
        /// <param name="result">0:返答あり,1:コマンド異常,2:通信異常</param>
        /// <param name="seq_id">シーケンスID</param>
        /// <param name="device_id">デバイスID</param>
        /// <param name="length">応答データ長</param>
        /// <param name="receive_data">応答データ</param>
        private void TcpCommandCompleteCallback(ushort result, ushort seq_id, ushort device_id, int length, byte[] receive_data)
        {
            // All reply handling runs under the reply lock. This also ensures that the request
            // method which registered this sequence ID has finished storing its slot.
            lock (_lockControlComplete)
            {
                //ユニット制御の情報の取得
                SpeakerControlInformation sci = _manager.TcpNetworkManager.Find(seq_id);
                // Replies whose sequence ID is no longer in the table are dropped silently, for
                // example after a cancel, a timeout or a failed step has freed the slot.
                if (sci == null)
                {
                    //取れなかったということは異常(警告ログ出力するべき)
                    return;
                }

                // MaxValue in either field marks an entry that is not in use, so such an entry is
                // ignored.
                if (sci.RequestId == UInt32.MaxValue || sci.SequenceId == UInt16.MaxValue)
                {
                    //一応、、、

                    return;
                }

                // A reply for another device than the slot's owner is dropped, so a reused
                // sequence ID cannot complete another device's request.
                if (sci.DeviceId != device_id)
                {
                    //取れなかったということは異常(警告ログ出力するべき)
                    return;
                }

                // No release happens on this path. UpdateFwSequence frees the slot itself when the
                // update ends, and the slot's SequenceId changes with every step it sends.
                if (sci.ControlType == (ushort)ControlTypeConstant.UPDATE_FW)
                {
                    //FTP転送系のシーケンスの中なので、コマンド完了が来ても、アップデート完了通知にはしない
                    //UpdateFwSequenceの呼び出しで、シーケンスが終了した後に応答を上位に返答している
                    this.UpdateFwSequence(result, sci, length, receive_data);
                    return;
                }

                // A sync step's reply is handed to the receive or send handler only when it
                // succeeded. ExecSyncSequence then decides whether to fail, send the next step or
                // finish, and the slot is not released here either.
                if (sci.ControlType == (ushort)ControlTypeConstant.EXEC_SYNC)
                {
                    //同期検索コマンド中

                    if (result == 0)
                    {
                        //受信状態確認
                        switch ((SyncWayENUM)sci.ControlAttribute)
                        {
                            case SyncWayENUM.UNIT_to_PC:
                            case SyncWayENUM.BULK_RECEIVE:
                                this.ExecSync_ReceieveParams(sci, length, receive_data);    //必要なら受信データ通知
                                break;

                            case SyncWayENUM.PC_to_UNIT:
                            case SyncWayENUM.BULK_SEND:
                                this.ExecSync_SendParams(sci, length, receive_data);        //必要なら送信終端イベント
                                break;
                        }
                    }

                    this.ExecSyncSequence(result, sci);             //シーケンス継続
                    return;
                }

                //呼び出し元によって通知方法が異なる
                int iResult = (result == 0) ? 0 : 1;    //呼び出し元に渡す情報は0,1
                switch (sci.ControlType)
                {
                    case (ushort)ControlTypeConstant.SEARCH_SPEAKER_UDP:
                            // Replies to the speaker check sent by CheckDetectUnit go to the
                            // detection listener instead of the completion listener. That slot was
                            // registered with request ID 0.
                            NotifyDetectCheckCompleteCallback.Invoke(iResult, sci.DeviceId, length, receive_data);
                    break;
                    case (ushort)ControlTypeConstant.CHECK_SYNC_AUTO:
                        // This is the automatic check sent on each new connection while online.
                        // Success hands the reply to the reconnect listener; a failed check drops
                        // the session with Disconnect(id, true); an exception from the listener
                        // drops it with Disconnect(id, false).
                        try
                        {
                            if (result == 0)
                            {
                                //再接続OK＝＞継続処理
                                NotifyReconnectCallback.Invoke(sci.DeviceId, length, receive_data);
                            }
                            else
                            {
                                TcpNetwork.Disconnect(sci.DeviceId, true);
                            }
                        }
                        catch
                        {
                            TcpNetwork.Disconnect(sci.DeviceId, false);
                        }
                        break;
                    default:
                        NotifyControlCompleteCallback_Invoke(iResult, sci.RequestId, sci.DeviceId, length, receive_data);
                        break;
                }

                //制御情報格納メモリの解放
                this._manager.ReleaseTransactionTcp(seq_id);                    //処理が終了したら、完了通知とシーケンスの解放を実施
            }
        }

        /// <summary>
        /// TCPステータスの受信
        /// </summary>
        /// <param name="result">0:返答あり,1:コマンド異常,2:通信異常</param>
        /// <param name="device_id">デバイスID</param>
        /// <param name="length">ステータスデータ長</param>
        /// <param name="receive_data">ステータスデータ</param>
        private void TcpReceiveStatusCallback(ushort result, ushort device_id, int length, byte[] receive_data)
        {
            // Status frames have no transaction behind them. Any non-zero result drops the frame
            // without telling anyone.
            lock (_lockReceiveStatus)
            {
                if (result != 0)
                {
                    return;
                }

                // A new parser per frame means no state carries over between frames or devices. A
                // frame that Parse rejects is dropped, and the listener only ever sees fully
                // parsed statuses.
                SpeakerControlStatusParameterManager scsParaManager = new SpeakerControlStatusParameterManager();

                //受信バイト数チェック
                bool ret = scsParaManager.Parse(length, receive_data);

                if (ret)
                {
                    //正常
                    NotifyStatusCallback.Invoke(device_id, scsParaManager);
                }
            }
        }

        /// <summary>
        /// コマンド送受信エラー通知
        /// </summary>
        /// <param name="device_id">デバイスID</param>
        /// <param name="err_code">エラーコード</param>
        private void TcpCommandErrorCallback(ushort device_id, int err_code)
        {
            // For each of the device's transactions whose ControlAttribute is 3, a completion with
            // result 3 is fed through the normal reply path. A plain request then reports 1 and
            // frees its slot; an update or sync run is failed by its own step method, which also
            // reports and frees.
            lock (_lockControlComplete)
            {
                // The list is copied with ToList because each made-up completion can free a
                // transaction, and so change the manager's table while it is being walked.
                foreach (SpeakerControlInformation sci in _manager.GetTransactionListTcp(device_id).ToList())
                {
                    if (sci.ControlAttribute == 3)
                    {
                        // Re-entering TcpCommandCompleteCallback takes _lockControlComplete again
                        // on this thread, which the re-entrant Monitor lock allows.
                        TcpCommandCompleteCallback(3, sci.SequenceId, device_id, 0, null);
                    }
                }
            }
        }

        /// <summary>
        /// TCP接続状態通知
        /// </summary>
        /// <param name="device_id">デバイスID</param>
        /// <param name="status">
        /// 0:未接続,
        /// 1:接続中,
        /// 2:接続待ち中(タイムアウト),
        /// 3:接続失敗(コネクション数制限)
        /// </param>
        private void TcpNetworkStatusCallback(ushort device_id, int status)
        {
            // The listener hears every state change first and synchronously, before the engine
            // reacts to it.
            NotifyNetworkStatusCallback.Invoke(device_id, status);

            // After a connection completes while the project is online, a CHECK_SYNC_AUTO slot
            // with request ID 0 sends REQ_UNIT_COBRANET_DOMAIN_INFO. Its reply is handled by the
            // CHECK_SYNC_AUTO branch of TcpCommandCompleteCallback. If no slot is free or the send
            // fails, the new session is dropped at once.
            if (status == (int)ControlINDStatus.CONNECTION_COMPLETE &&
                MainControlProcessor.GetInstance().Interface.GetIsOnline())
            {
                //制御情報格納メモリのフル検索
                    //検索開始情報としての情報取得が目的
                    //検索情報のパラメータ情報を登録しておく(前提条件)
                ushort seq_id = _manager.SetTransactionTcp(0, device_id,
                                                                (ushort)ControlTypeConstant.CHECK_SYNC_AUTO,
                                                                UInt16.MaxValue,
                                                                0);
                if (seq_id == UInt16.MaxValue)
                {
                    //接続断
                    this.TcpNetwork.Disconnect(device_id, true);
                    return;
                }

                int result = TcpNetwork.RequestCommand(seq_id,
                                                        PacketSubCmd.REQ_UNIT_COBRANET_DOMAIN_INFO,
                                                        device_id, null);
                if (result != 0)
                {
                    _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)
                    this.TcpNetwork.Disconnect(device_id, true);
                    return;
                }
            }
            else if (status == (int)ControlINDStatus.DISCONNECT_COMPLETE)
            {
                SpeakerControlInformation sci = null;
                // On a disconnect, the update of this device that is waiting in
                // UPDATE_FW_DISCONNECT_INTERVAL is looked up under the lock. Stepping it moves it
                // to UPDATE_FW_CONNECT_INTERVAL, where later timer ticks try to reconnect.
                lock (_lockControlComplete)
                {
                    sci = _manager.GetTransactionListTcp(ControlTypeConstant.UPDATE_FW)
                                        .FirstOrDefault((info) =>
                                            {
                                                return (info.DeviceId == device_id) &&
                                                            (info.ControlStatus == (ushort)ControlStatus.UPDATE_FW_DISCONNECT_INTERVAL);
                                            }
                                    );
                }

                // Disconnects of devices with no waiting update, and updates in any other state,
                // are not touched here; the update timeout countdown still applies to them.
                if (sci != null)
                {
                    //アップデート通知復帰設定
                    this.UpdateFwSequence(0, sci, 0, null);
                }
            }
        }

        /// <summary>
        /// UDP探索完了の受信
        /// </summary>
        /// <param name="result">0:返答あり 0以外異常</param>
        /// <param name="seq_id">シーケンスID</param>
        private void UdpScanCompleteCallback(ushort result, ushort seq_id)
        {
            lock (_lockControlComplete)
            {
                //マネージャーのチェック
                if (null == this._manager.UdpNetworkManager)
                {
                    return; //まだ作られていないので、返す
                }

                //スキャンの相手を探す
                SpeakerControlInformation sci = this._manager.UdpNetworkManager.Find(seq_id);
                if (null == sci)
                {
                    return; //取れなかったので、返す
                }

                if (sci.RequestId == UInt32.MaxValue || sci.SequenceId == UInt16.MaxValue)
                {
                    return; //一応、だめだったら返す
                }

                // IP-change and control replies share the UDP table, so this handler accepts only
                // the two search types and leaves other slots alone.
                if (sci.ControlType != (ushort)ControlTypeConstant.SEARCH_UNITS_UDP &&
                    sci.ControlType != (ushort)ControlTypeConstant.SEARCH_SPEAKER_UDP)
                {
                    return;  //ユニット探索中のものしか対象にしない
                }

                // The scanner's result code is passed on unchanged, unlike the TCP path, which
                // collapses it to 0 or 1.
                NotifyControlCompleteCallback_Invoke(result, sci.RequestId, 0, 0, null);

                //制御情報格納メモリの解放
                _manager.ReleaseTransactionUdp(seq_id);        //探索処理が終了したら、完了通知とシーケンスの解放を実施
            }
        }

        /// <summary>
        /// UDP IPアドレス変更応答の受信
        /// </summary>
        /// <param name="result">0:返答あり 0以外異常</param>
        /// <param name="seq_id">シーケンスID</param>
        /// <param name="device_id">デバイスID</param>
        private void UdpIpChangingCompleteCallback(ushort result, ushort seq_id, ushort device_id)
        {
            lock (_lockControlComplete)
            {
                //マネージャーのチェック
                if (null == this._manager.UdpNetworkManager)
                {
                    return; //まだ作られていないので、返す
                }

                //IPの変更コマンド情報を探す
                SpeakerControlInformation sci = this._manager.UdpNetworkManager.Find(seq_id);
                if (null == sci)
                {
                    return; //取れなかったので、返す
                }

                if (sci.RequestId == UInt32.MaxValue || sci.SequenceId == UInt16.MaxValue)
                {
                    return; //一応、だめだったら返す
                }

                //リクエストを送ったものか
                if (sci.ControlType != (ushort)ControlTypeConstant.CHANGE_IP)
                {
                    return;
                }

                // device_id is not compared with the slot, and the notice carries device ID 0.
                // ChangeIP and ChangeIpScanning requests are therefore completed the same way, and
                // the result is passed through unchanged.
                NotifyControlCompleteCallback_Invoke(result, sci.RequestId, 0, 0, null);

                //制御情報格納メモリの解放
                _manager.ReleaseTransactionUdp(seq_id);        //処理が終了したら、完了通知とシーケンスの解放を実施
            }
        }

        /// <summary>
        /// UDP制御応答の受信
        /// </summary>
        /// <param name="result">0:返答あり 0以外異常</param>
        /// <param name="seq_id">シーケンスID</param>
        /// <param name="device_id">デバイスID</param>
        private void UdpControlCompleteCallback(ushort result, ushort seq_id, ushort device_id)
        {

            lock (_lockControlComplete)
            {
                //マネージャーのチェック
                if (null == this._manager.UdpNetworkManager)
                {
                    return; //まだ作られていないので、返す
                }

                //制御コマンド情報を探す
                SpeakerControlInformation sci = this._manager.UdpNetworkManager.Find(seq_id);
                if (null == sci)
                {
                    return; //取れなかったので、返す
                }

                if (sci.RequestId == UInt32.MaxValue || sci.SequenceId == UInt16.MaxValue)
                {
                    return; //一応、だめだったら返す
                }

                // A slot with MaxValue as its device, or a reply from another device, is ignored.
                // Only the unit a UdpControlCommand was aimed at can complete it.
                if (sci.DeviceId == UInt16.MaxValue ||
                        sci.DeviceId != device_id)
                {
                    return; //一応、だめだったら返す
                }

                //リクエストを送ったものか
                if (sci.ControlType != (ushort)ControlTypeConstant.UDP_CONTROL)
                {
                    return;
                }

                NotifyControlCompleteCallback_Invoke(result, sci.RequestId, device_id, 0, null);

                //制御情報格納メモリの解放
                _manager.ReleaseTransactionUdp(seq_id);        //処理が終了したら、完了通知とシーケンスの解放を実施
            }
        }

        /// <summary>
        /// UDPユニット応答の受信
        /// </summary>
        /// <param name="seq_id">シーケンスID</param>
        /// <param name="info">検出したデバイスの情報</param>
        private void UdpDetectUnitCallback(ushort seq_id, SpeakerStatusConstant.DetectedDeviceTAG info)
        {
            //ロック範囲をユニット情報の探索まで含む
            lock (this._lockDetectUnit)
            {
                // Every reply reaches the listener, even when no search slot matches or the unit
                // is skipped below.
                NotifyDetectUnitCallback.Invoke(ref info);

                //スキャンの相手を探す
                SpeakerControlInformation sci = this._manager.UdpNetworkManager.Find(seq_id);

                //SP検出中であれば、TCPで確認する
                if (sci != null && sci.ControlType == (ushort)ControlTypeConstant.SEARCH_SPEAKER_UDP)
                {
                    //UDPで通知されたユニットをオブジェクトに変換
                    SpeakerUnitInformation spk_unit = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindMacDevice(info._mac);
                    // A MAC with no device record gets no check, and neither does a device that
                    // already has a TCP session. Once a unit's session exists, further replies
                    // from it do not start another connect.
                    if (null == spk_unit)
                    {
                        return;
                    }

                    if (this.TcpNetwork.IsConnected(spk_unit.SpeakerDeviceId))
                    {
                        //接続済み
                        return;
                    }

                    //TCP接続情報の作成に時間がかかるのでスレッドを立ち上げる
                    System.Action act = () =>
                        {
                            this.CheckDetectUnit(sci, spk_unit);
                        };

                    // Action.BeginInvoke runs CheckDetectUnit on a thread-pool thread, so the UDP
                    // handler and this lock are freed before the TCP connect starts. The lambda
                    // captures sci and spk_unit.
                    act.BeginInvoke(null, null);
                }
            }//this._lockDetectUnit
        }

        /// <summary>
        /// ユニットであるか判定する(UDPで見つけたユニットが対象)
        /// </summary>
        /// <param name="sci">探索の制御情報</param>
        /// <param name="spk_unit">UDPで見つけたユニット</param>
        private void CheckDetectUnit(SpeakerControlInformation sci, SpeakerUnitInformation spk_unit)
        {
            // Connects to the address stored for the unit, registers a SEARCH_SPEAKER_UDP TCP slot
            // with request ID 0 and sends REQ_UNIT_SPEAKER_CHECK. The reply goes to
            // NotifyDetectCheckCompleteCallback through TcpCommandCompleteCallback. A failed
            // connect or send deletes the unit's device record, while a full table only drops the
            // session.
            int result = 0;
            ushort seq_id = 0;

            try
            {
                //UDPで見つけたオブジェクトを通じて、TCP接続情報の作成
                result = TcpNetwork.Connect(spk_unit.SpeakerDeviceId, new IPAddress(BitConverter.GetBytes(spk_unit.LanInfo.IpAddress).Reverse().ToArray()));
                // The stored IpAddress is turned into an IPAddress the same byte-reversed way
                // ControlSpeaker builds one from iattr1.
                if (result != 0)
                {
                    throw new Exception();
                }

                // Registration and sending share the reply lock, so the check's reply cannot be
                // handled before its slot exists.
                lock (_lockControlComplete)
                {
                    //制御情報格納メモリのフル検索
                        //検索開始情報としての情報取得が目的
                        //検索情報のパラメータ情報を登録しておく(前提条件)
                    //※制御情報登録の時点で、検索開始が可能だとする
                    seq_id = _manager.SetTransactionTcp(0, spk_unit.SpeakerDeviceId,
                                                                    (ushort)ControlTypeConstant.SEARCH_SPEAKER_UDP,
                                                                    UInt16.MaxValue,
                                                                    0);
                    if (seq_id == UInt16.MaxValue)
                    {
                        //メモリが足りない = 情報登録による準備終了
                        TcpNetwork.Disconnect(spk_unit.SpeakerDeviceId, false);
                        // This return leaves the try normally, so the catch below does not run and
                        // the device record stays.
                        return;
                    }

                    //TCPでスピーカ接続確認(すでにTCP接続済みを前提)
                    result = TcpNetwork.RequestCommand(seq_id,
                                                        PacketSubCmd.REQ_UNIT_SPEAKER_CHECK,
                                                        spk_unit.SpeakerDeviceId, null);
                    if (result != 0)
                    {
                        _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                        //対向片付け　コネクション切断
                        TcpNetwork.Disconnect(spk_unit.SpeakerDeviceId, false);
                    }
                }

                // The failure is thrown only after the lock has been left, so the record is
                // deleted outside _lockControlComplete.
                if (result != 0)
                {
                    throw new Exception();
                }


            }
            catch
            {
                //TCP接続に失敗したので、不用意に作成した脱着情報を消去
                try
                {
                    MainControlProcessorSection.MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.DeleteDevice(spk_unit.SpeakerDeviceId);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// TcpNetworkProcessorのコールバック関数の保持
        /// </summary>
        private void SetTcpNetworkProcessorCallback()
        {
            // If the singleton has no TCP processor yet, registration is skipped silently. No
            // replies, status frames, errors or connection changes then reach this engine.
            ITcpNetworkProcessor tnp = MainControlProcessor.GetInstance().TcpNetworkProcessorInterface;

            if (null == tnp) { return; }

            tnp.SetCommandCompleteCallback(new SpeakerControlCommandCompleteCallback(TcpCommandCompleteCallback));
            tnp.SetReceiveStatusCallback(new SpeakerControlReceiveStatusCallback(TcpReceiveStatusCallback));
            tnp.SetErrorCallback(new SpeakerControlCommandErrorCallback(TcpCommandErrorCallback));
            tnp.SetNotifyNetworkStatusCallback(new SpeakerControlNetworkStatusCallback(TcpNetworkStatusCallback));
        }

        /// <summary>
        /// DeviceScanProcessorのコールバック関数の保持
        /// </summary>
        private void SetDeviceScanProcessorCallback()
        {
            // Likewise, without a UDP processor no scan, IP-change, control or detection reply is
            // ever delivered.
            IDeviceScanProcessor dsp = MainControlProcessor.GetInstance().DeviceScanProcessorInterface;

            if (null == dsp) { return; }

            dsp.SetScanCompleteCallback(new SpeakerControlScanCompleteCallback(UdpScanCompleteCallback));
            dsp.SetIpChangeCompleteCallback(new SpeakerControlIpChangingCompleteCallback(UdpIpChangingCompleteCallback));
            dsp.SetControlCompleteCallback(new SpeakerControlUdpCommandCompleteCallback(UdpControlCompleteCallback));
            dsp.SetDetectSpeakerUnitCallback(new SpeakerControlDetectSpeakerUnitCallback(UdpDetectUnitCallback));
        }

        /// <summary>
        /// 1秒処理前処理タイマを開始させる
        /// </summary>
        private void StartIntervalTimer()
        {
            // Stopping first means the 1000 ms interval is counted from now even if the timer was
            // already running.
            this._1secIntervalTimer.Stop();
            this._1secIntervalTimer.Start();
        }
        /// <summary>
        /// 1秒処理前処理タイマを終了させる
        /// </summary>
        private void StopIntervalTimer()
        {
            this._1secIntervalTimer.Stop();
        }

        #region スピーカ制御メソッド
        //以下のメソッドは実際にスピーカを制御する実体メソッド

        /// <summary>
        /// スピーカ接続確認を実行する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        private int ControlSpeakerCheckSpeaker(uint requestId, ushort device_id)
        {
            // For CONTROL_SPEAKER slots the ControlId is stored as the slot's status, the fourth
            // argument of SetTransactionTcp. The reply path does not read it: it reports and
            // frees. No payload is sent for this check.
            return ControlSpeakerGeneral(requestId, device_id, ControlId.CHECK_SPEAKER, PacketSubCmd.REQ_UNIT_SPEAKER_CHECK);
        }

        /// <summary>
        /// スピーカ登録を実行する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        private int ControlSpeakerSetup(uint requestId, ushort device_id)
        {
            return ControlSpeakerGeneral(requestId, device_id, ControlId.SETUP_SPEAKER, PacketSubCmd.REQ_UNIT_SPEAKER_SETUP);
        }

        /// <summary>
        /// フィルタ係数を設定する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="attr1">パラメータID</param>
        /// <param name="attr2">データ1</param>
        /// <param name="attr3">データ2</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int ControlSpeakerControlFilter(uint requestId, ushort device_id, ushort attr1, ushort attr2, ushort attr3)
        {
            // attr1 becomes the filter entry's ID and the two data words are cut to bytes. The
            // timestamp sent is 0 because ControlSpeakerParameter's attr3 keeps its default.
            return ControlSpeakerParameter(requestId, device_id, ControlId.CONTROL_FILTER, PacketSubCmd.REQ_UNIT_PARAMETER_SEND_FILTER, attr1, (byte)attr2, (byte)attr3);
        }

        /// <summary>
        /// ルーティングを設定する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="attr1">出力CH/NC番号</param>
        /// <param name="attr2">1:Lch 2:Rch 3:Ach 4:Bch</param>
        /// <param name="attr3">入力CH番号</param>
        /// <returns>0:開始成功、1:開始失敗</returns>
        public int ControlSpeakerControlRouting(uint requestId, ushort device_id, ushort attr1, ushort attr2, ushort attr3)
        {
            // Same payload layout as the filter call; only the control ID and the command differ.
            return ControlSpeakerParameter(requestId, device_id, ControlId.CONTROL_ROUTING, PacketSubCmd.REQ_UNIT_PARAMETER_SEND_ROUTING, attr1, (byte)attr2, (byte)attr3);
        }

        /// <summary>
        /// Static設定
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="attr1">パラメータID</param>
        /// <param name="attr2">データ1</param>
        /// <param name="attr3">データ2</param>
        /// <param name="timestamp">PC側のタイムスタンプ</param>
        /// <returns>0:開始成功、1:開始失敗</returns>
        public int ControlSpeakerControlStatic(uint requestId, ushort device_id, ushort attr1, ushort attr2, ushort attr3, ulong timestamp)
        {
            // The timestamp travels in the command's UlongAttribute, next to the single filter
            // entry.
            return ControlSpeakerParameter(requestId, device_id, ControlId.CONTROL_STATIC,
                                                    PacketSubCmd.REQ_UNIT_PARAMETER_SEND_STATIC2, attr1, (byte)attr2, (byte)attr3, timestamp);
        }

        /// <summary>
        /// COBRANET_OUTPUT設定を実行する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="attr1">パラメータのタイムスタンプ</param>
        /// <returns>0:開始成功、1:開始失敗</returns>
        public int ControlSpeakerControlStaticCobraNetOutput(uint requestId, ushort device_id, ulong attr1)
        {
            //制御情報格納メモリのフル検索
            //検索開始情報としての情報取得が目的
            //検索情報のパラメータ情報を登録しておく(前提条件)
            //※制御情報登録の時点で、検索開始が可能だとする
            ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                            (ushort)ControlTypeConstant.CONTROL_SPEAKER,
                                                            ControlId.CONTROL_STATIC,
                                                            (ushort)0);
            // Registered under the CONTROL_STATIC control ID. Unlike the public request methods
            // further up, this method takes no lock itself; ControlSpeaker calls it inside
            // _lockControlComplete. On failure it frees any reserved slot and returns 1 without a
            // notice.
            if (seq_id == UInt16.MaxValue)
            {
                //メモリが足りない = 情報登録による準備終了
                return 1;
            }

            //データ作成
            ControlCommandInformation cci = new ControlCommandInformation();
            cci.UlongAttribute = attr1;

            //TCPで送信(すでにTCP接続済みを前提)
            int result;
            ControlFilterInformation cfi;

            //Static設定要求をフィルタパラメータで実施
            //パラメータID
            cfi = new ControlFilterInformation();
            // Two filter entries are added in this order: first the PARAM_BLOCK_STATIC marker,
            // then STATIC_BLOCK_ID with the RX_COBRANET_OUTPUT_SETTING block number in its first
            // byte attribute. The timestamp rides in UlongAttribute.
            cfi.FilterID = (ushort)ControlFilterType.PARAM_BLOCK_STATIC;
            cci.ControlFilterParameters.Add(cfi);

            //ブロックIDの設定
            cfi = new ControlFilterInformation();
            cfi.FilterID = (ushort)ControlFilterType.STATIC_BLOCK_ID;
            cfi.ByteAttribute1 = (byte)StaticBlockIDEnum.RX_COBRANET_OUTPUT_SETTING;
            cci.ControlFilterParameters.Add(cfi);

            result = TcpNetwork.RequestCommand(seq_id, PacketSubCmd.REQ_UNIT_PARAMETER_SEND_STATIC2, device_id, cci);
            if (result != 0)
            {
                _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                return 1;
            }
            return 0;
        }


        /// <summary>
        /// Staticをストアする(RAM上のStaticを不揮発RAM上のStaticにコピーする)
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="timestamp">PC側のタイムスタンプ</param>
        /// <returns>0:開始成功、1:開始失敗</returns>
        public int ControlSpeakerStoreStatic(uint requestId, ushort device_id, ulong timestamp)
        {
            //制御情報格納メモリのフル検索
                //検索開始情報としての情報取得が目的
                //検索情報のパラメータ情報を登録しておく(前提条件)
                    //※制御情報登録の時点で、検索開始が可能だとする
            ushort seq_id = _manager.SetTransactionTcp( requestId, device_id,
                                                            (ushort)ControlTypeConstant.CONTROL_SPEAKER,
                                                            ControlId.STORE_STATIC,
                                                            (ushort)0);
            // Only the timestamp is sent, with no filter entries. The reply is reported through
            // the default branch like any CONTROL_SPEAKER command.
            if (seq_id == UInt16.MaxValue)
            {
                //メモリが足りない = 情報登録による準備終了
                return 1;
            }


            //TCPで送信(すでにTCP接続済みを前提)
            int result;
            ControlCommandInformation cci = new ControlCommandInformation();

            cci.UlongAttribute = timestamp;
            result = TcpNetwork.RequestCommand(seq_id, PacketSubCmd.REQ_UNIT_PARAMETER_STORE_STATIC, device_id, cci);
            if (result != 0)
            {
                _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 全スピーカユニットミュート設定を実行する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="onoff">0:Unmute 1:Mute</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int ControlSpeakerControlMuteAll(uint requestId, ushort device_id, byte onoff)
        {
            // The three scope mutes differ only in control ID and command; onoff is passed on as
            // the single payload byte.
            return ControlSpeakerControlMute(requestId, device_id, ControlId.CONTROL_MUTE_ALL,
                                                PacketSubCmd.REQ_UNIT_CTRL_MUTE_ALL, onoff);
        }

        /// <summary>
        /// 全スタックミュート設定を実行する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="onoff">0:Unmute 1:Mute</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int ControlSpeakerControlMuteStack(uint requestId, ushort device_id, byte onoff)
        {
            return ControlSpeakerControlMute(requestId, device_id, ControlId.CONTROL_MUTE_STACK,
                                                PacketSubCmd.REQ_UNIT_CTRL_MUTE_STACK, onoff);
        }

        /// <summary>
        /// スピーカ毎ミュート設定を実行する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="onoff">0:Unmute 1:Mute</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int ControlSpeakerControlMuteSpeaker(uint requestId, ushort device_id, byte onoff)
        {
            return ControlSpeakerControlMute(requestId, device_id, ControlId.CONTROL_MUTE_SPEAKER,
                                                PacketSubCmd.REQ_UNIT_CTRL_MUTE_SPEAKER, onoff);
        }

        /// <summary>
        /// 全ユニットミュート設定を実行する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int ControlSpeakerControlMuteUnit(uint requestId, ushort device_id)
        {
            //制御情報格納メモリのフル検索
                //検索開始情報としての情報取得が目的
                //検索情報のパラメータ情報を登録しておく(前提条件)
                    //※制御情報登録の時点で、検索開始が可能だとする
            ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                            (ushort)ControlTypeConstant.CONTROL_SPEAKER,
                                                            ControlId.CONTROL_MUTE_UNIT,
                                                            (ushort)0);
            // Unlike the other mute calls, the eight bytes sent are not given by the caller. They
            // are copied from the device's stored MuteStatus, so that record must exist and hold
            // at least eight driver entries.
            if (seq_id == UInt16.MaxValue)
            {
                //メモリが足りない = 情報登録による準備終了
                return 1;
            }

            //スピーカ情報取得
            SpeakerUnitProcessorSection.SpeakerUnitInformation spk_unit = MainControlProcessorSection.MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(device_id);
            if (spk_unit == null)
            {
                // The slot is already reserved at this point, so it is freed before failure is
                // returned.
                _manager.ReleaseTransactionTcp(seq_id);
                return 1;
            }

            //個別で作成
            ControlCommandInformation cci = new ControlCommandInformation();
            cci.ByteAttribute1 = spk_unit.MuteStatus.MuteDriversStatus[0];
            cci.ByteAttribute2 = spk_unit.MuteStatus.MuteDriversStatus[1];
            cci.ByteAttribute3 = spk_unit.MuteStatus.MuteDriversStatus[2];
            cci.ByteAttribute4 = spk_unit.MuteStatus.MuteDriversStatus[3];
            cci.ByteAttribute5 = spk_unit.MuteStatus.MuteDriversStatus[4];
            cci.ByteAttribute6 = spk_unit.MuteStatus.MuteDriversStatus[5];
            cci.ByteAttribute7 = spk_unit.MuteStatus.MuteDriversStatus[6];
            cci.ByteAttribute8 = spk_unit.MuteStatus.MuteDriversStatus[7];

            //TCPで送信(すでにTCP接続済みを前提)
            int result;

            result = TcpNetwork.RequestCommand(seq_id, PacketSubCmd.REQ_UNIT_CTRL_MUTE_UNIT, device_id, cci);
            if (result != 0)
            {
                _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)
                return 1;
            }
            return 0;
        }


        /// <summary>
        /// プリセットリコールを実行する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="preset_no">プリセット番号(1-32,33-64)</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int ControlSpeakerLoadPreset(uint requestId, ushort device_id, byte preset_no)
        {
            // Load and trash send timestamp 0; only a store sends the PC-side timestamp.
            return ControlSpeakerControlPreset(requestId, device_id, ControlId.LOAD_PRESET,
                                                   PacketSubCmd.REQ_UNIT_LOAD_PRESET, preset_no, 0);
        }

        /// <summary>
        /// プリセット上書きを実行する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="preset_no">プリセット番号(1-32)</param>
        /// <param name="timestamp">PC側のタイムスタンプ</param>
        /// <returns>0:開始成功、1:開始失敗</returns>
        public int ControlSpeakerStorePreset(uint requestId, ushort device_id, byte preset_no, ulong timestamp)
        {
            return ControlSpeakerControlPreset(requestId, device_id, ControlId.STORE_PRESET,
                                                    PacketSubCmd.REQ_UNIT_STORE_PRESET, preset_no, timestamp);
        }

        /// <summary>
        /// プリセット消去を実行する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="preset_no">プリセット番号(1-32)</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int ControlSpeakerTrashPreset(uint requestId, ushort device_id, byte preset_no)
        {
            return ControlSpeakerControlPreset(requestId, device_id, ControlId.TRASH_PRESET,
                                                    PacketSubCmd.REQ_UNIT_TRASH_PRESET, preset_no, 0);
        }

        /// <summary>
        /// スピーカ前面LED点滅ON/OFFを実行する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="onoff">0:OFF, 1:ON</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int ControlSpeakerBlinkLed(uint requestId, ushort device_id, byte onoff)
        {
            //制御情報格納メモリのフル検索
                //検索開始情報としての情報取得が目的
                //検索情報のパラメータ情報を登録しておく(前提条件)
                    //※制御情報登録の時点で、検索開始が可能だとする
            ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                            (ushort)ControlTypeConstant.CONTROL_SPEAKER,
                                                            ControlId.BLINK_LED,
                                                            0);
            if (seq_id == UInt16.MaxValue)
            {
                //メモリが足りない = 情報登録による準備終了
                return 1;
            }

            ControlCommandInformation cci = new ControlCommandInformation();
            // onoff is the whole payload, carried in the first byte attribute.
            cci.ByteAttribute1 = onoff;

            //TCPで送信(すでにTCP接続済みを前提)
            int result = TcpNetwork.RequestCommand(seq_id,
                                                        PacketSubCmd.REQ_SPEAKER_EXEC_BLINK_LED,
                                                        device_id, cci);
            if (result != 0)
            {
                _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                return 1;
            }
            return 0;
        }

        /// <summary>
        /// SP本体のシステム時間設定要求
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="device_id"></param>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public int ControlSpeakerUpdateSystemTimestamp(uint requestId, ushort device_id, ulong timestamp)
        {
            //制御情報格納メモリのフル検索
            //検索開始情報としての情報取得が目的
            //検索情報のパラメータ情報を登録しておく(前提条件)
            //※制御情報登録の時点で、検索開始が可能だとする
            ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                           (ushort)ControlTypeConstant.CONTROL_SPEAKER,
                                                           ControlId.UPDATE_SYSTEM_TIMESTAMP,
                                                           (ushort)0);
            // The timestamp is the whole payload, sent in UlongAttribute.
            if (seq_id == UInt16.MaxValue)
            {
                //メモリが足りない = 情報登録による準備終了
                return 1;
            }

            //TCPで送信(すでにTCP接続済みを前提)
            int result;
            ControlCommandInformation cci = new ControlCommandInformation();
            cci.UlongAttribute = timestamp;
            result = TcpNetwork.RequestCommand(seq_id, PacketSubCmd.REQ_UPDATE_SYSTEM_TIMESTAMP, device_id, cci);
            if (result != 0)
            {
                _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                return 1;
            }
            return 0;
        }

        /// <summary>
        /// システム情報保存要求
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="device_id"></param>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public int ControlSpeakerStoreSystemParam(uint requestId, ushort device_id, ulong timestamp)
        {
            //制御情報格納メモリのフル検索
            //検索開始情報としての情報取得が目的
            //検索情報のパラメータ情報を登録しておく(前提条件)
            //※制御情報登録の時点で、検索開始が可能だとする
            ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                            (ushort)ControlTypeConstant.CONTROL_SPEAKER,
                                                            ControlId.STORE_SYSTEM_PARAM,
                                                            (byte)0);
            // Registered like the other CONTROL_SPEAKER commands, with attribute 0. The timestamp
            // is the only payload.
            if (seq_id == UInt16.MaxValue)
            {
                //メモリが足りない = 情報登録による準備終了
                return 1;
            }
            //TCPで送信(すでにTCP接続済みを前提)
            int result;
            ControlCommandInformation cci = new ControlCommandInformation();
            cci.UlongAttribute = timestamp;
            result = TcpNetwork.RequestCommand(seq_id, PacketSubCmd.REQ_REGISTER_SYSTEM_PARAMETER, device_id, cci);
            if (result != 0)
            {
                _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                return 1;
            }
            return 0;
        }

        /// <summary>
        /// システム情報ダウンロード要求
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="device_id"></param>
        /// <param name="system_param_no"></param>
        /// <returns></returns>
        public int ControlSpeakerUploadSystemParam(uint requestId, ushort device_id, byte system_param_no)
        {
            //制御情報格納メモリのフル検索
            //検索開始情報としての情報取得が目的
            //検索情報のパラメータ情報を登録しておく(前提条件)
            //※制御情報登録の時点で、検索開始が可能だとする
            ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                            (ushort)ControlTypeConstant.CONTROL_SPEAKER,
                                                            ControlId.UPLOAD_SYSTEM_PARAM,
                                                            (byte)0);
            // system_param_no is sent in the first byte attribute. The reply data reaches the
            // listener through the default completion branch.
            if (seq_id == UInt16.MaxValue)
            {
                //メモリが足りない = 情報登録による準備終了
                return 1;
            }
            //TCPで送信(すでにTCP接続済みを前提)
            int result;
            ControlCommandInformation cci = new ControlCommandInformation();
            cci.ByteAttribute1 = system_param_no;
            result = TcpNetwork.RequestCommand(seq_id, PacketSubCmd.REQ_DOWNLOAD_SYSTEM_PARAMETER, device_id, cci);
            if (result != 0)
            {
                _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                return 1;
            }
            return 0;
        }

        /// <summary>
        /// プリセット名称ダウンロード要求
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="device_id"></param>
        /// <param name="preset_no"></param>
        /// <returns></returns>
        public int ControlSpeakerUploadPresetName(uint requestId, ushort device_id, byte preset_no)
        {
            //制御情報格納メモリのフル検索
            //検索開始情報としての情報取得が目的
            //検索情報のパラメータ情報を登録しておく(前提条件)
            //※制御情報登録の時点で、検索開始が可能だとする
            ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                            (ushort)ControlTypeConstant.CONTROL_SPEAKER,
                                                            ControlId.UPLOAD_PRESET_NAME,
                                                            (byte)0);
            // preset_no is sent in the first byte attribute, and the returned name arrives as
            // reply data in the completion notice.
            if (seq_id == UInt16.MaxValue)
            {
                //メモリが足りない = 情報登録による準備終了
                return 1;
            }
            //TCPで送信(すでにTCP接続済みを前提)
            int result;
            ControlCommandInformation cci = new ControlCommandInformation();
            cci.ByteAttribute1 = preset_no;
            result = TcpNetwork.RequestCommand(seq_id, PacketSubCmd.REQ_TRANSFER_PRESET_NAME, device_id, cci);
            if (result != 0)
            {
                _manager.ReleaseTransactionTcp(seq_id);  //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)
                return 1;
            }
            return 0;
        }


        /// <summary>
        /// バンドルユニットネームダウンロード要求
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="device_id"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public int ControlSpeakerUploadBundleName(uint requestId, ushort device_id, byte index)
        {
            //制御情報格納メモリのフル検索
            //検索開始情報としての情報取得が目的
            //検索情報のパラメータ情報を登録しておく(前提条件)
            //※制御情報登録の時点で、検索開始が可能だとする
            ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                            (ushort)ControlTypeConstant.CONTROL_SPEAKER,
                                                            ControlId.UPLOAD_PRESET_NAME,
                                                            (byte)0);
            // Registered under the UPLOAD_PRESET_NAME control ID, like the preset-name request.
            // Only the command REQ_TRANSFER_BUNDLE_UNITNAME and the index in the first byte
            // attribute tell the two apart.
            if (seq_id == UInt16.MaxValue)
            {
                //メモリが足りない = 情報登録による準備終了
                return 1;
            }
            //TCPで送信(すでにTCP接続済みを前提)
            int result;
            ControlCommandInformation cci = new ControlCommandInformation();
            cci.ByteAttribute1 = index;
            result = TcpNetwork.RequestCommand(seq_id, PacketSubCmd.REQ_TRANSFER_BUNDLE_UNITNAME, device_id, cci);
            if (result != 0)
            {
                _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                return 1;
            }
            return 0;
        }

        #endregion

        #region スピーカ制御メソッド内の汎用メソッド
        //以下のメソッドは実際にスピーカを制御する実体メソッド内で呼び出される汎用メソッド

        /// <summary>
        /// スピーカのミュート設定を実行する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="ctrl_spk_type">スピーカ設定の種類</param>
        /// <param name="command">制御の種類</param>
        /// <param name="onoff">0:Unmute 1:Mute</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int ControlSpeakerControlMute(uint requestId, ushort device_id, ushort ctrl_spk_type, ushort command, byte onoff)
        {
            //制御情報格納メモリのフル検索
                //検索開始情報としての情報取得が目的
                //検索情報のパラメータ情報を登録しておく(前提条件)
                    //※制御情報登録の時点で、検索開始が可能だとする
            ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                            (ushort)ControlTypeConstant.CONTROL_SPEAKER,
                                                            ctrl_spk_type,
                                                            (ushort)0);
            // Shared by the three scope mutes. It registers a CONTROL_SPEAKER slot keyed by
            // ctrl_spk_type and sends command with onoff as its only payload byte. On a send
            // failure it frees the slot and returns 1 without a notice.
            if (seq_id == UInt16.MaxValue)
            {
                //メモリが足りない = 情報登録による準備終了
                return 1;
            }

            ControlCommandInformation cci = new ControlCommandInformation();
            cci.ByteAttribute1 = onoff;

            //TCPで送信(すでにTCP接続済みを前提)
            int result = TcpNetwork.RequestCommand(seq_id,
                                                        command,
                                                        device_id, cci);
            if (result != 0)
            {
                _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 指定の制御を実行する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="ctrl_spk_type">スピーカ設定の種類</param>
        /// <param name="command">制御の種類</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int ControlSpeakerGeneral(uint requestId, ushort device_id, ushort ctrl_spk_type, ushort command)
        {
            //制御情報格納メモリのフル検索
                //検索開始情報としての情報取得が目的
                //検索情報のパラメータ情報を登録しておく(前提条件)
                    //※制御情報登録の時点で、検索開始が可能だとする
            ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                            (ushort)ControlTypeConstant.CONTROL_SPEAKER,
                                                            ctrl_spk_type,
                                                            (ushort)0);
            // Registers the slot and sends command with no payload at all. The same register, send
            // and free-on-failure pattern as the other helpers.
            if (seq_id == UInt16.MaxValue)
            {
                //メモリが足りない = 情報登録による準備終了
                return 1;
            }

            //TCPで送信(すでにTCP接続済みを前提)
            int result = TcpNetwork.RequestCommand(seq_id,
                                                        command,
                                                        device_id, null);
            if (result != 0)
            {
                _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                return 1;
            }
            return 0;
        }

        /// <summary>
        /// スピーカのパラメータ設定を実行する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="ctrl_spk_type"></param>
        /// <param name="command">制御の種類</param>
        /// <param name="param_id">パラメータID</param>
        /// <param name="attr1">データ1</param>
        /// <param name="attr2">データ2</param>
        /// <param name="attr3">データ3</param>
        /// <returns>制御の正常終了はゼロ。その他は異常</returns>
        public int ControlSpeakerParameter(uint requestId, ushort device_id, ushort ctrl_spk_type, ushort command,
                                                ushort param_id, byte attr1, byte attr2, ulong attr3=0)
        {
            //制御情報格納メモリのフル検索
                //検索開始情報としての情報取得が目的
                //検索情報のパラメータ情報を登録しておく(前提条件)
                    //※制御情報登録の時点で、検索開始が可能だとする
            ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                            (ushort)ControlTypeConstant.CONTROL_SPEAKER,
                                                            ctrl_spk_type,
                                                            (ushort)0);
            // Builds one filter entry (ID plus two bytes) and puts attr3 in UlongAttribute.
            // Callers that pass no attr3 send 0 there.
            if (seq_id == UInt16.MaxValue)
            {
                //メモリが足りない = 情報登録による準備終了
                return 1;
            }

            ControlFilterInformation cfi;
            ControlCommandInformation cci = new ControlCommandInformation();
            cci.UlongAttribute = attr3;

            cfi = new ControlFilterInformation();
            cfi.FilterID = param_id;
            cfi.ByteAttribute1 = attr1;
            cfi.ByteAttribute2 = attr2;
            cci.ControlFilterParameters.Add(cfi);

            //TCPで送信(すでにTCP接続済みを前提)
            int result = TcpNetwork.RequestCommand(seq_id,
                                                        command,
                                                        device_id, cci);
            if (result != 0)
            {
                _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                return 1;
            }
            return 0;
        }            


        /// <summary>
        /// プリセット処理を実行する
        /// </summary>
        /// <param name="requestId">要求コード(能動的に上げてもらう)</param>
        /// <param name="device_id">対象のデバイスID</param>
        /// <param name="ctrl_spk_type">スピーカ設定の種類</param>
        /// <param name="command">制御の種類</param>
        /// <param name="preset_no">プリセット番号</param>
        /// <param name="timestamp">タイムスタンプ</param>
        /// <returns>0:開始成功、1:開始失敗</returns>
        public int ControlSpeakerControlPreset(uint requestId, ushort device_id, ushort ctrl_spk_type, ushort command,
                                   byte preset_no, ulong timestamp)
        {

            //制御情報格納メモリのフル検索
                //検索開始情報としての情報取得が目的
                //検索情報のパラメータ情報を登録しておく(前提条件)
                    //※制御情報登録の時点で、検索開始が可能だとする
            ushort seq_id = _manager.SetTransactionTcp(requestId, device_id,
                                                            (ushort)ControlTypeConstant.CONTROL_SPEAKER,
                                                            ctrl_spk_type,
                                                            (ushort)preset_no);
            // preset_no is stored as the slot's attribute as well as sent in the payload,
            // alongside the timestamp.
            if (seq_id == UInt16.MaxValue)
            {
                //メモリが足りない = 情報登録による準備終了
                return 1;
            }

            ControlCommandInformation cci = new ControlCommandInformation();
            cci.ByteAttribute1 = preset_no;
            cci.UlongAttribute = timestamp;

            //TCPで送信(すでにTCP接続済みを前提)
            int result = TcpNetwork.RequestCommand(seq_id,
                                                        command,
                                                        device_id, cci);
            if (result != 0)
            {
                _manager.ReleaseTransactionTcp(seq_id);     //探索準備情報の開放(リトライを扱うかもしれないので、ここで実施)

                return 1;
            }
            return 0;
        }

        #endregion

        #region ファームウェア更新用メソッド

        /// <summary>
        /// ファームウェア更新のシーケンス
        /// </summary>
        /// <param name="result">0:返答あり 0以外異常</param>
        /// <param name="sci">制御情報</param>
        /// <param name="length">応答データ長</param>
        /// <param name="receive_data">応答データ</param>
        private void UpdateFwSequence(ushort result, SpeakerControlInformation sci, int length, byte[] receive_data)
        {
            // Advances one firmware update by one step. A sending state takes a new sequence ID,
            // sends the next command and records the state whose reply it expects. A check state
            // reads the reply's first byte: 0 means still busy, 1 means done, anything else is an
            // error. Only an error or completion sends the notice and frees the slot.
            if (sci == null)
            {
                return;
            }

            bool isError = false;       //異常終了
            bool isComplete = false;    //正常終了

            // Any non-zero result ends the update as a failure without looking at the state. This
            // includes the 1 the timer passes when TimeoutCounter reaches 0.
            if (result != 0)
            {
                isError = true;
            }
            else
            {
                // A clean run goes PREPARE, FTP_TRANSPORT, FTP_COMPLETE, CHECK_BINARY,
                // CHECK_FLUSH, DISCONNECT_INTERVAL, CONNECT_INTERVAL, CHECK_TERMINATE, complete.
                // Replies drive most steps; the disconnect event and timer ticks drive the
                // interval states.
                switch ((ControlStatus)sci.ControlStatus)
                {
                    // The reply to REQ_UNIT_UPDATE_FIRM must start with byte 0, and only then is
                    // the FTP upload started. The || stops before the upload if the check fails.
                    case ControlStatus.UPDATE_FW_PREPARE:
                        //アップデートモード突入完了 → FTP転送
                        if (!UpdateFwSequenceOnReceiveUpdateMode(length, receive_data) ||
                            !UpdateFwSequence_FtpTransfer(sci))
                        {
                            isError = true;
                            break;
                        }
                        NotifyFwUpdateStatusCallback.Invoke(sci.DeviceId, SpeakerStatusConstant.UnitCheckStatusENUM.FwTransferring);
                        sci.ControlStatus = (ushort)ControlStatus.UPDATE_FW_FTP_TRANSPORT;
                        break;

                    // The reply arriving in this state answers the FTP upload command. It is
                    // answered in turn by telling the unit the transfer is complete.
                    case ControlStatus.UPDATE_FW_FTP_TRANSPORT:
                        //FTP転送完了の通知
                        if (!UpdateFwSequence_RequestCommand(sci, PacketSubCmd.REQ_UNIT_FTP_COMPLETE))
                        {
                            isError = true;
                            break;
                        }
                        sci.ControlStatus = (ushort)ControlStatus.UPDATE_FW_FTP_COMPLETE;
                        break;

                    // Reached once from FTP_COMPLETE, and again from the timer each time the unit
                    // reported the binary check as still running. Both paths resend
                    // REQ_UNIT_CHECK_BINARY.
                    case ControlStatus.UPDATE_FW_FTP_COMPLETE:
                    case ControlStatus.UPDATE_FW_CHECK_BINARY_INTERVAL:
                        //ファイルチェック要求
                        if (!UpdateFwSequence_RequestCommand(sci, PacketSubCmd.REQ_UNIT_CHECK_BINARY))
                        {
                            isError = true;
                            break;
                        }
                        NotifyFwUpdateStatusCallback.Invoke(sci.DeviceId, SpeakerStatusConstant.UnitCheckStatusENUM.FwFileChecking);
                        sci.ControlStatus = (ushort)ControlStatus.UPDATE_FW_CHECK_BINARY;
                        break;

                    // For example, a reply starting 0 moves to CHECK_BINARY_INTERVAL and the next
                    // tick asks again. A reply starting 1 sends REQ_UNIT_CHECK_FLUSH. An empty
                    // reply gives 0xff and fails the update.
                    case ControlStatus.UPDATE_FW_CHECK_BINARY:
                        {
                            byte check = UpdateFwSequenceOnReceiveCheckBinary(length, receive_data);
                            if (check == 0)
                            {
                                //チェック中なので間隔をおいて再度確認
                                sci.ControlStatus = (ushort)ControlStatus.UPDATE_FW_CHECK_BINARY_INTERVAL;
                                break;
                            }
                            if (check != 1)
                            {
                                isError = true;
                                break;
                            }
                            //書き込み要求
                            if (!UpdateFwSequence_RequestCommand(sci, PacketSubCmd.REQ_UNIT_CHECK_FLUSH))
                            {
                                isError = true;
                                break;
                            }
                            NotifyFwUpdateStatusCallback.Invoke(sci.DeviceId, SpeakerStatusConstant.UnitCheckStatusENUM.FwFlashWriting);
                            sci.ControlStatus = (ushort)ControlStatus.UPDATE_FW_CHECK_FLUSH;
                        }
                        break;

                    // The flash check follows the same 0 / 1 / other rule. On 1 the update waits
                    // for the unit to drop the connection, and TcpNetworkStatusCallback turns that
                    // drop into the next step.
                    case ControlStatus.UPDATE_FW_CHECK_FLUSH:
                        {
                            byte check = UpdateFwSequenceOnReceiveCheckFlush(length, receive_data);
                            if (check == 0)
                            {
                                //書き込み中なので間隔をおいて再度確認
                                sci.ControlStatus = (ushort)ControlStatus.UPDATE_FW_CHECK_FLUSH_INTERVAL;
                                break;
                            }
                            if (check != 1)
                            {
                                isError = true;
                                break;
                            }
                            //書き込み完了 → 切断待ち
                            NotifyFwUpdateStatusCallback.Invoke(sci.DeviceId, SpeakerStatusConstant.UnitCheckStatusENUM.FwReloading);
                            sci.ControlStatus = (ushort)ControlStatus.UPDATE_FW_DISCONNECT_INTERVAL;
                        }
                        break;

                    // Timer-driven retry of the flash check, entered after a reply of 0.
                    case ControlStatus.UPDATE_FW_CHECK_FLUSH_INTERVAL:
                        if (!UpdateFwSequence_RequestCommand(sci, PacketSubCmd.REQ_UNIT_CHECK_FLUSH))
                        {
                            isError = true;
                            break;
                        }
                        NotifyFwUpdateStatusCallback.Invoke(sci.DeviceId, SpeakerStatusConstant.UnitCheckStatusENUM.FwFlashWriting);
                        sci.ControlStatus = (ushort)ControlStatus.UPDATE_FW_CHECK_FLUSH;
                        break;

                    // Entered from TcpNetworkStatusCallback when the disconnect arrives. The
                    // reconnect that follows is left to the timer.
                    case ControlStatus.UPDATE_FW_DISCONNECT_INTERVAL:
                        //切断された → 再接続待ち
                        NotifyFwUpdateStatusCallback.Invoke(sci.DeviceId, SpeakerStatusConstant.UnitCheckStatusENUM.FwReloading);
                        sci.ControlStatus = (ushort)ControlStatus.UPDATE_FW_CONNECT_INTERVAL;
                        break;

                    // Each tick tries Reconnect, and a failure keeps the state so the next tick
                    // tries again until TimeoutCounter runs out. After reconnecting, the reply to
                    // REQ_UNIT_SPEAKER_CHECK is the last one the update waits for.
                    case ControlStatus.UPDATE_FW_CONNECT_INTERVAL:
                        //再接続
                        if (TcpNetwork.Reconnect(sci.DeviceId) != 0)
                        {
                            //接続できなければ再度待つ
                            sci.ControlStatus = (ushort)ControlStatus.UPDATE_FW_CONNECT_INTERVAL;
                            break;
                        }
                        //結果確認
                        if (!UpdateFwSequence_RequestCommand(sci, PacketSubCmd.REQ_UNIT_SPEAKER_CHECK))
                        {
                            isError = true;
                            break;
                        }
                        NotifyFwUpdateStatusCallback.Invoke(sci.DeviceId, SpeakerStatusConstant.UnitCheckStatusENUM.FwResultChecking);
                        sci.ControlStatus = (ushort)ControlStatus.UPDATE_FW_CHECK_TERMINATE;
                        break;

                    // Any successful reply in this state finishes the update, and its data goes to
                    // the listener with result 0.
                    case ControlStatus.UPDATE_FW_CHECK_TERMINATE:
                        isComplete = true;
                        break;

                    // A status that is not part of the update flow fails the update.
                    default:
                        isError = true;
                        break;
                }
            }

            // The lock is taken because the disconnect path calls this method without holding it.
            lock (_lockControlComplete)
            {
                // States that send a command or wait on an interval leave the slot in place. Only
                // the error and completion outcomes report and free here, so an update produces
                // one final notice.
                if (isError)
                {
                    NotifyControlCompleteCallback_Invoke(1, sci.RequestId, sci.DeviceId, length, receive_data);
                    _manager.ReleaseTransactionTcp(sci.SequenceId);
                }
                else if (isComplete)
                {
                    NotifyControlCompleteCallback_Invoke(0, sci.RequestId, sci.DeviceId, length, receive_data);
                    _manager.ReleaseTransactionTcp(sci.SequenceId);
                }
            }
        }

        /// <summary>
        /// データの受信 - アップデートモード突入完了通知
        /// </summary>
        /// <param name="length">長さ</param>
        /// <param name="receive_data">受信データ</param>
        /// <returns>アップデートモード成否判定 成功 true 失敗　false</returns>
        private bool UpdateFwSequenceOnReceiveUpdateMode(int length, byte[] receive_data)
        {
            // True only for a non-empty reply whose first byte is 0. length and null are checked
            // before the array is indexed.
            if (length <= 0)
            {
                return false;
            }

            if (receive_data == null)
            {
                return false;
            }

            if (receive_data[0] != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// データの受信 - ファイルチェック完了 (case:SPEAKERUNIT)
        /// </summary>
        /// <param name="length"></param>
        /// <param name="receive_data"></param>
        /// <returns>受信データの先頭/0xff:エラー</returns>
        private byte UpdateFwSequenceOnReceiveCheckBinary(int length, byte[] receive_data)
        {
            // 0xff stands for no usable reply. The caller treats anything other than 0 or 1 as
            // failure, so an empty reply fails the update.
            if (length <= 0)
            {
                return 0xff;
            }

            if (receive_data == null)
            {
                return 0xff;
            }

            return receive_data[0];
        }

        /// <summary>
        /// データの受信 - アップデート完了通知 (case:SPEAKERUNIT)
        /// </summary>
        /// <param name="length"></param>
        /// <param name="receive_data"></param>
        /// <returns>受信データの先頭/0xff:エラー</returns>
        private byte UpdateFwSequenceOnReceiveCheckFlush(int length, byte[] receive_data)
        {
            // Same rule as the binary check: the first byte, or 0xff for an empty or null reply.
            if (length <= 0)
            {
                return 0xff;
            }

            if (receive_data == null)
            {
                return 0xff;
            }

            return receive_data[0];
        }

        /// <summary>
        /// データ転送のシーケンス - ftp転送
        /// </summary>
        /// <param name="sci"></param>
        /// <returns></returns>
        private bool UpdateFwSequence_FtpTransfer(SpeakerControlInformation sci)
        {
            // A new sequence ID is taken for the upload so its reply is matched to this step; a
            // MaxValue ID means none was free and the step fails. The file type stored by UploadFW
            // goes to the TCP processor in UintAttribute.
            if (sci == null)
            {
                return false;
            }

            //ここに、次のシーケンスのシーケンスIDを取得しておく
            _manager.UpdateSequenceId(sci);
            if (sci.SequenceId == UInt16.MaxValue)
            {
                return false;
            }

            ControlCommandInformation cci = new ControlCommandInformation();
            cci.UintAttribute = sci.ControlAttribute;

            // The request code is the FTP upload command, not a PacketSubCmd value.
            int result = TcpNetwork.RequestCommand(sci.SequenceId,
                            (ushort)TcpNetworkProcessor.FtpCommandENUM.Upload,
                                                    sci.DeviceId, cci);
            if (result != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// データ転送のシーケンス - ファーム更新要求を送出
        /// </summary>
        /// <param name="sci"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        private bool UpdateFwSequence_RequestCommand(SpeakerControlInformation sci, UInt16 command)
        {
            // Same pattern with no payload: a fresh sequence ID, then the command. False on either
            // failure makes UpdateFwSequence end the update.
            if (sci == null)
            {
                return false;
            }

            //ここに、次のシーケンスのシーケンスIDを取得しておく
            _manager.UpdateSequenceId(sci);
            if (sci.SequenceId == UInt16.MaxValue)
            {
                return false;
            }

            int result = TcpNetwork.RequestCommand(sci.SequenceId,
                                                        command,
                                                        sci.DeviceId, null);
            if (result != 0)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region 同期検索用メソッド

        /// <summary>
        /// 同期検索コマンドのシーケンス
        /// </summary>
        /// <param name="result"></param>
        /// <param name="sci"></param>
        private void ExecSyncSequence(ushort result, SpeakerControlInformation sci)
        {
            // Runs the sync as a step counter in ControlStatus: the preset steps up to PresetLast,
            // then CurrentWork, Statics and SystemParam, ending at Complete. Each call moves past
            // the step just answered, skips steps with no mismatch and sends the command for the
            // first mismatched one. That step's reply calls this method again.
            if (sci == null) { return; }

            // Statuses above Complete are ignored without any notice.
            if (sci.ControlStatus < 0 || sci.ControlStatus > (ushort)SyncSequenceENUM.Complete) { return; }

            SpeakerUnitInformation spk_unit = MainControlProcessorSection.MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(sci.DeviceId);
            // A missing device record ends the run as a failure before anything is sent.
            if (spk_unit == null)
            {
                NotifyControlCompleteCallback_Invoke(1, sci.RequestId, sci.DeviceId, 0, null);      //GUI通知
                _manager.ReleaseTransactionTcp(sci.SequenceId);
                return;
            }

            // A failed reply ends the run. The slot is freed so that any later reply for it is
            // dropped.
            if (result != 0) { 
                NotifyControlCompleteCallback_Invoke(1, sci.RequestId, sci.DeviceId, 0, null);      //GUI通知
                _manager.ReleaseTransactionTcp(sci.SequenceId);
                return; 
            }

            // The first call comes from ExecSync with status 0, so this moves it to 1, the first
            // preset step. Later calls move past the step whose reply has just arrived.
            sci.ControlStatus++;    //次にすすめる

            bool bRet = true;
            for (; sci.ControlStatus < (ushort)SyncSequenceENUM.Complete; )
            {
                //プリセットコマンド発行
                if (sci.ControlStatus <= (ushort)SyncSequenceENUM.PresetLast)
                {
                    //不一致がない
                    if (!spk_unit.SyncStatus.PresetStatus[sci.ControlStatus - 1].IsMismatch)
                    {
                        sci.ControlStatus++; //次に進む
                        continue;
                    }

                    // Preset step n reads PresetStatus[n - 1], so step 1 checks index 0. A sync
                    // direction outside the four known ones skips the step instead of failing the
                    // run.
                    UInt16 pc_ctrl_id;
                    switch ((SyncWayENUM)sci.ControlAttribute)
                    {
                        case SyncWayENUM.UNIT_to_PC:
                        case SyncWayENUM.BULK_RECEIVE:
                            pc_ctrl_id = PacketSubCmd.REQ_UNIT_PARAMETER_RECEIVE_PRESET;
                            break;
                        case SyncWayENUM.PC_to_UNIT:
                        case SyncWayENUM.BULK_SEND:
                            pc_ctrl_id = PacketSubCmd.REQ_UNIT_PARAMETER_SEND_PRESET;
                            break;
                        default:
                            sci.ControlStatus++; //次に進む
                            continue;
                    }

                    // The step number itself is sent as the preset number, so step 3 sends preset
                    // 3. The break leaves the loop with ControlStatus still on this step, ready
                    // for its reply.
                    bRet = this.ExecSyncSequence_TransPreset(sci, pc_ctrl_id, (byte)sci.ControlStatus);

                    break;
                }//1-32番
                else if (sci.ControlStatus == (ushort)SyncSequenceENUM.CurrentWork)
                {
                    // This step always sends a command, mismatch or not, based on the unit's
                    // current preset and the PC-side number. For PC-to-unit directions the PC
                    // number comes from the project speaker whose linked ID equals the device ID;
                    // Single throws unless exactly one matches. IsEditedForPreset chooses between
                    // the _INDIV/_MISMATCH commands and plain trash or load.
                    Byte currentPresetNo = spk_unit.SyncStatus.CurrentPresetNo;
                    Byte pc_preset_no;
                    UInt16 pc_ctrl_id;

                    SyncWayENUM command = (SyncWayENUM)sci.ControlAttribute;
                    if (command == SyncWayENUM.PC_to_UNIT ||
                        command == SyncWayENUM.BULK_SEND)
                    {
                        pc_preset_no = (Byte)
                            MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.ListSpkInformation.
                                Single(spkInfo => spkInfo.LinkSpkInformation._spkID == sci.DeviceId)._currentPresetNo;

                        // For example, unit on 5, project on 5 and edited sends
                        // REQ_UNIT_TRASH_PRESET_INDIV with preset 5. Unit on 5, project on 7 and
                        // not edited sends REQ_UNIT_LOAD_PRESET with preset 7.
                        if (MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset)
                        {
                            if (currentPresetNo == pc_preset_no)
                            {
                                pc_ctrl_id = PacketSubCmd.REQ_UNIT_TRASH_PRESET_INDIV;
                            }
                            else
                            {
                                pc_ctrl_id = PacketSubCmd.REQ_UNIT_SEND_PRESET_MISMATCH;
                            }
                        }
                        else
                        {
                            if (currentPresetNo == pc_preset_no)
                            {
                                pc_ctrl_id = PacketSubCmd.REQ_UNIT_TRASH_PRESET;
                            }
                            else
                            {
                                pc_ctrl_id = PacketSubCmd.REQ_UNIT_LOAD_PRESET;
                            }
                        }
                    }
                    else
                    {
                        // For unit-to-PC directions the PC-side number comes from
                        // GetCirclePresetNo for this unit. Equal numbers send
                        // REQ_UNIT_TRASH_PRESET, different ones REQ_UNIT_LOAD_PRESET.
                        pc_preset_no = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetCirclePresetNo(spk_unit);

                        if (currentPresetNo == pc_preset_no)
                        {
                            pc_ctrl_id = PacketSubCmd.REQ_UNIT_TRASH_PRESET;
                        }
                        else
                        {
                            pc_ctrl_id = PacketSubCmd.REQ_UNIT_LOAD_PRESET;
                        }
                    }

                    // The preset byte sent is pc_preset_no, not the unit's current number.
                    bRet = this.ExecSyncSequence_TransPreset(sci, pc_ctrl_id, pc_preset_no);
                    break;
                }//33番目
                else if (sci.ControlStatus == (ushort)SyncSequenceENUM.Statics)
                {
                    //不一致がない
                    if (!spk_unit.SyncStatus.StaticStatus.IsMismatch)
                    {
                        sci.ControlStatus++; //次に進む
                        continue;
                    }

                    // Static and system steps follow the preset pattern. They are skipped when
                    // there is no mismatch; otherwise the direction picks receive or send, and an
                    // unknown direction skips the step.
                    UInt16 pc_ctrl_id;
                    switch ((SyncWayENUM)sci.ControlAttribute)
                    {
                        case SyncWayENUM.UNIT_to_PC:
                        case SyncWayENUM.BULK_RECEIVE:
                            pc_ctrl_id = PacketSubCmd.REQ_UNIT_PARAMETER_RECEIVE_STATIC;
                            break;
                        case SyncWayENUM.PC_to_UNIT:
                        case SyncWayENUM.BULK_SEND:
                            pc_ctrl_id = PacketSubCmd.REQ_UNIT_PARAMETER_SEND_STATIC2;
                            break;
                        default:
                            sci.ControlStatus++; //次に進む
                            continue;
                    }

                    // Both directions send the same payload, built by ExecSyncSequence_TransStatic
                    // with the project's static timestamp.
                    bRet = this.ExecSyncSequence_TransStatic(sci, pc_ctrl_id);
                    break;
                }//34番目
                else if (sci.ControlStatus == (ushort)SyncSequenceENUM.SystemParam)
                {
                    //不一致がない
                    if (!spk_unit.SyncStatus.SystemStatus.IsMismatch)
                    {
                        sci.ControlStatus++; //次に進む
                        continue;
                    }

                    UInt16 pc_ctrl_id;
                    switch ((SyncWayENUM)sci.ControlAttribute)
                    {
                        case SyncWayENUM.UNIT_to_PC:
                        case SyncWayENUM.BULK_RECEIVE:
                            pc_ctrl_id = PacketSubCmd.REQ_UNIT_PARAMETER_RECEIVE_SYSTEM;
                            break;
                        case SyncWayENUM.PC_to_UNIT:
                        case SyncWayENUM.BULK_SEND:
                            pc_ctrl_id = PacketSubCmd.REQ_UNIT_PARAMETER_SEND_SYSTEM;
                            break;
                        default:
                            sci.ControlStatus++; //次に進む
                            continue;
                    }

                    bRet = this.ExecSyncSequence_TransSystem(sci, pc_ctrl_id);
                    break;
                }//35番目

            }//ループ

            //コマンド送出に失敗した場合の処理
            if (!bRet)
            {
                // bRet is false only when the step's sequence ID could not be taken or the send
                // failed. The run then ends with a failure notice and its slot is freed.
                NotifyControlCompleteCallback_Invoke(1, sci.RequestId, sci.DeviceId, 0, null);      //GUI通知
                _manager.ReleaseTransactionTcp(sci.SequenceId);
                return;
            }

            //正常終端
            if (sci.ControlStatus == (ushort)SyncSequenceENUM.Complete)
            {
                // If the loop ran out of steps without sending anything, the run finishes here
                // with success. When a command was sent, the status is below Complete and the
                // method just returns to wait for the reply.
                NotifyControlCompleteCallback_Invoke(0, sci.RequestId, sci.DeviceId, 0, null);
                _manager.ReleaseTransactionTcp(sci.SequenceId);
            }
        }

        /// <summary>
        /// 同期検索コマンドのTransPresetメソッド
        /// </summary>
        /// <param name="sci"></param>
        /// <param name="command"></param>
        /// <param name="preset_no"></param>
        /// <returns></returns>
        private bool ExecSyncSequence_TransPreset(SpeakerControlInformation sci, UInt16 command, byte preset_no)
        {
            // Takes a fresh sequence ID for this step so the reply is matched to it. A MaxValue ID
            // means no ID was free and the step fails.
            if (sci == null)
            {
                return false;
            }

            //ここに、次のシーケンスのシーケンスIDを取得しておく
            _manager.UpdateSequenceId(sci);
            if (sci.SequenceId == UInt16.MaxValue)
            {
                return false;
            }

            //プリセットの変更
            UInt16 device_id = sci.DeviceId;
            ControlCommandInformation cci = new ControlCommandInformation();
            cci.ByteAttribute1 = preset_no;

            //プリセット送信でタイムスタンプを差し込む
            if (command == PacketSubCmd.REQ_UNIT_PARAMETER_SEND_PRESET &&
                preset_no >= 1 && preset_no <= LibConstant.PRESET_FUNC_LEN
                )
            {
                // Only a preset send with a number in 1..PRESET_FUNC_LEN carries a timestamp.
                // Receive, load and trash commands, and the CurrentWork commands, leave
                // UlongAttribute unset.
                cci.UlongAttribute = GetPresetTimeStamp(sci.DeviceId, preset_no);
            }

            int result = TcpNetwork.RequestCommand(sci.SequenceId,
                                                        command, device_id, cci);
            if (result != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 同期検索コマンドのTransStaticメソッド
        /// </summary>
        /// <param name="sci"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        private bool ExecSyncSequence_TransStatic(SpeakerControlInformation sci, UInt16 command)
        {
            if (sci == null)
            {
                return false;
            }

            //ここに、次のシーケンスのシーケンスIDを取得しておく
            _manager.UpdateSequenceId(sci);
            if (sci.SequenceId == UInt16.MaxValue)
            {
                return false;
            }

            ControlFilterInformation cfi;
            ControlCommandInformation cci = new ControlCommandInformation();

            cfi = new ControlFilterInformation();
            // The payload is one filter entry with the PARAM_MS_SYSTEM_CONFIGURATION ID plus the
            // static timestamp, and it goes out for the receive command as well as the send.
            cfi.FilterID = (ushort)ControlFilterType.PARAM_MS_SYSTEM_CONFIGURATION;
            cci.ControlFilterParameters.Add(cfi);

            cci.UlongAttribute = GetStaticTimeStamp(sci.DeviceId);

            //TCPで送信(すでにTCP接続済みを前提)
            int result = TcpNetwork.RequestCommand(sci.SequenceId, command, sci.DeviceId, cci);
            if (result != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 同期検索コマンドのTransSystemメソッド
        /// </summary>
        /// <param name="sci"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        private bool ExecSyncSequence_TransSystem(SpeakerControlInformation sci, UInt16 command)
        {
            if (sci == null)
            {
                return false;
            }

            //ここに、次のシーケンスのシーケンスIDを取得しておく
            _manager.UpdateSequenceId(sci);
            if (sci.SequenceId == UInt16.MaxValue)
            {
                return false;
            }

            ControlCommandInformation cci = new ControlCommandInformation();
            // System steps carry only the project's system timestamp, which is 0 if it cannot be
            // read.
            cci.UlongAttribute = GetSystemTimeStamp();

            //TCPで送信(すでにTCP接続済みを前提)
            int result = TcpNetwork.RequestCommand(sci.SequenceId, command, sci.DeviceId, cci);
            if (result != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 同期検索コマンドのデータ受信メソッド
        /// </summary>
        /// <param name="sci"></param>
        /// <param name="length"></param>
        /// <param name="receive_data"></param>
        /// <returns></returns>
        private bool ExecSync_ReceieveParams(SpeakerControlInformation sci, int length, byte[] receive_data)
        {
            // TcpCommandCompleteCallback ignores the return value. An empty reply only means the
            // listener is not told, and the sync continues.
            if (length <= 0 || receive_data == null)
            {
                return false;
            }

            if (sci.ControlStatus <= (ushort)SyncSequenceENUM.PresetLast)
            {
                // Preset replies are tagged with their own first byte, so a reply starting 0x03 is
                // reported with tag 3.
                NotifyFilterParameterCallback.Invoke(sci.DeviceId, receive_data[0], length, receive_data);
            }//1-32番
            else if (sci.ControlStatus == (ushort)SyncSequenceENUM.CurrentWork)
            {
                NotifyFilterParameterCallback.Invoke(sci.DeviceId, 0xff/*255*/, length, receive_data);
            }//33番目
            else if (sci.ControlStatus == (ushort)SyncSequenceENUM.Statics)
            {
                NotifyFilterParameterCallback.Invoke(sci.DeviceId, 0xfe/*254*/, length, receive_data);
            }//34番目
            else if (sci.ControlStatus == (ushort)SyncSequenceENUM.SystemParam)
            {
                NotifyFilterParameterCallback.Invoke(sci.DeviceId, 0xfd/*253*/, length, receive_data);
            }//35番目

            return true;
        }

        /// <summary>
        /// 同期検索コマンドのデータ送信メソッド
        /// </summary>
        /// <param name="sci"></param>
        /// <param name="length"></param>
        /// <param name="receive_data"></param>
        private bool ExecSync_SendParams(SpeakerControlInformation sci, int length, byte[] receive_data)
        {
            // Only preset steps check for an empty reply, because they read its last byte: a
            // 10-byte reply is tagged with receive_data[9]. The other steps forward the data as
            // given, even null.
            if (sci.ControlStatus <= (ushort)SyncSequenceENUM.PresetLast)
            {
                if (length <= 0 || receive_data == null)
                {
                    return false;
                }

                // length is used as the index base, so it must not be larger than the array that
                // came with it.
                NotifySendParameterCallback.Invoke(sci.DeviceId, receive_data[length - 1], length, receive_data);
            }//1-32番
            else if (sci.ControlStatus == (ushort)SyncSequenceENUM.CurrentWork)
            {
                NotifySendParameterCallback.Invoke(sci.DeviceId, 0xff/*255*/, length, receive_data);
            }//33番目
            else if (sci.ControlStatus == (ushort)SyncSequenceENUM.Statics)
            {
                NotifySendParameterCallback.Invoke(sci.DeviceId, 0xfe/*254*/, length, receive_data);
            }//34番目
            else if (sci.ControlStatus == (ushort)SyncSequenceENUM.SystemParam)
            {
                NotifySendParameterCallback.Invoke(sci.DeviceId, 0xfd/*253*/, length, receive_data);
            }//35番目

            return true;
        }
        #endregion

        /// <summary>
        /// 単位時間の処理
        /// </summary>
        private void OnIntervalTimerFired()
        {
            // Each tick works on a snapshot of the update transactions taken under the lock and
            // counts each one down. Unless an earlier tick is still marked as processing, it then
            // fails those that reached 0 and re-drives those in the three interval states.
            List<SpeakerControlInformation> updFwList;

            // The steps run under the same lock as the replies, so a tick and a reply never move
            // one update at the same time.
            lock (_lockControlComplete)
            {
                //ファームウェア更新シーケンスの取得
                updFwList = _manager.GetTransactionListTcp(ControlTypeConstant.UPDATE_FW)
                                        .ToList();

                foreach (SpeakerControlInformation sci in updFwList)
                {
                    // The subtraction is done in int, so 0 - 1 = -1 is clamped back to 0 instead
                    // of wrapping to 65535. For example, a counter of 2 reads 1 after the first
                    // tick and 0 after the second, and that second tick fails the update.
                    sci.TimeoutCounter = (ushort)Math.Max(0, sci.TimeoutCounter - 1);
                }

                //前処理が遅延していたら何もしない
                if (_timerProcessing)
                {
                    // The countdown above has already been applied, so a skipped tick still brings
                    // a stuck update closer to its timeout.
                    return;
                }

                //前処理開始をオン
                _timerProcessing = true;

                // UpdateFwSequence may free a transaction during this loop. Walking the copied
                // list keeps that from disturbing the iteration.
                foreach (SpeakerControlInformation sci in updFwList)
                {
                    //更新処理
                    if (sci.TimeoutCounter == 0)
                    {
                        //タイムアウト中である場合

                        this.UpdateFwSequence(1, sci, 0, null);
                        continue;
                    }
                    else
                    {
                        //ステータスによって間隔経過後の処理を行うかを判定する
                        switch ((ControlStatus)sci.ControlStatus)
                        {
                            // Only these three waiting states are advanced by time. Every other
                            // state waits for a reply or for the disconnect event, though its
                            // timeout still counts down.
                            case ControlStatus.UPDATE_FW_CHECK_BINARY_INTERVAL:             //ファイルチェック 間隔経過後の処理
                                break;
                            case ControlStatus.UPDATE_FW_CHECK_FLUSH_INTERVAL:              //アップデート完了通知 間隔経過後の処理
                                break;
                            case ControlStatus.UPDATE_FW_CONNECT_INTERVAL:                  //再接続時の処理
                                break;
                            default:
                                //リトライ中以外の間はUpdateFwSequenceに来ない
                                continue;
                        }

                        //UpdateFwSequenceを呼び出して再度ステータスから進める
                        UpdateFwSequence(0, sci, 0, null);
                        continue;
                    }
                }//foreach
            }//lock

            lock (_lockControlComplete)
            {
                // Cleared in its own lock block after the stepping is done. A tick that takes the
                // lock between the two blocks sees the flag still set and only counts down.
                _timerProcessing = false;
            }//lock
        }

        /// <summary>
        /// GUI通知を非同期に実行する
        /// </summary>
        /// <param name="result"></param>
        /// <param name="request_id"></param>
        /// <param name="device_id"></param>
        /// <param name="length"></param>
        /// <param name="receive_data"></param>
        private void NotifyControlCompleteCallback_Invoke(int result, uint request_id, ushort device_id, int length, byte[] receive_data)
        {
            // BeginInvoke queues the listener on a thread-pool thread, so a caller holding
            // _lockControlComplete does not wait for it. A listener that calls back into this
            // engine runs on that other thread instead of re-entering under the caller's lock. The
            // field is read with no null check, so it must be set before any request or reply can
            // be reported.
            NotifyControlCompleteCallback.BeginInvoke(result, request_id, device_id, length, receive_data, null, null);
        }


        /// <summary>
        /// プリセット番号(1-32)タイムスタンプの取得
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="preset_no"></param>
        /// <returns></returns>
        private ulong GetPresetTimeStamp(ushort device_id, byte preset_no)
        {
            //プリセット番号(1-32)
            if (preset_no <= 0 || LibConstant.PRESET_FUNC_LEN < preset_no)
            {
                // Preset numbers outside 1..PRESET_FUNC_LEN, including 0, give timestamp 0.
                return 0;
            }

            ushort speaker_id = this.GetSpeakerId(device_id);     //SPIDを取得しておく

            // MaxValue is GetSpeakerId's marker for a failed lookup.
            if (speaker_id == UInt16.MaxValue)
            {
                return 0;
            }

            ProjectParameterSection.SpkInformation spk;

            try
            {
                //SpeakerIDからSPの情報の取得
                spk = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.ListFind(speaker_id);
            }
            catch (Exception)
            {
                // A failed project lookup also gives 0, so a missing timestamp is sent as 0
                // instead of failing the sync. On success preset n reads _spkTimeStamp[n - 1], so
                // preset 1 reads index 0.
                return 0;
            }

            //案件ファイル内のタイムスタンプを取得するだけ
            return spk.PresetManager._spkTimeStamp[preset_no - 1];
        }

        /// <summary>
        /// Static(プリセットをのぞく) タイムスタンプの取得
        /// </summary>
        /// <param name="device_id"></param>
        /// <returns></returns>
        private ulong GetStaticTimeStamp(ushort device_id)
        {
            try
            {
                // Reads the project-wide static timestamp. Any exception in the chain of lookups
                // gives 0.
                return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.StaticParameterManager._timeStamp;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// システム設定情報 タイムスタンプの取得
        /// </summary>
        /// <returns></returns>
        private ulong GetSystemTimeStamp()
        {
            try
            {
                // Reads the project's system timestamp. Any exception in the lookups gives 0,
                // which is then sent as the step's timestamp.
                return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SystemParameterManager.TimeStamp;
            }
            catch (Exception)
            {
                return 0;
            }
        }


        /// <summary>
        /// デバイスID⇒スピーカユニットID
        /// </summary>
        /// <param name="device_id"></param>
        /// <returns></returns>
        private ushort GetSpeakerId(ushort device_id)
        {
            try
            {
                // Any exception from the conversion becomes UInt16.MaxValue, which
                // GetPresetTimeStamp checks for.
                return MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.DeviceId2SpeakerId(device_id);
            }
            catch (Exception)
            {
                return UInt16.MaxValue;
            }
        }

    }
}
