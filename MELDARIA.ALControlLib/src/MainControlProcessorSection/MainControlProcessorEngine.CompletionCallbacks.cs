/*
 * Handles the completion of asynchronous project, device-control and reconnect work for the
 * engine, matching each reply to a pending transaction by its request ID. Work is started under
 * _lockTransaction: request IDs are registered on a transaction, the transaction is marked
 * prepared, and delegates are fired with BeginInvoke. The completion callbacks remove the request
 * ID and run a type-specific handler. Once the transaction reports complete, they run a finalize
 * step, raise TransactionComplete and drop the transaction. Device replies are parsed from a fixed
 * 512-byte layout into stack-link information, while IP changes run as a two-phase
 * changing-then-scanning state kept in _ipTransactionManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Threading;
using System.Xml;
using MELDARIA.ALControlLib.Common;
using TransactionTypeENUM = MELDARIA.ALControlLib.Interface.ALControlLibIF.TransactionTypeENUM;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.LogProcessorSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    /// <summary>
    /// このクラスは、Interfaceクラスのコントロールであり、MainControlprocessorオブジェクト内に具体的に実装する。
    /// </summary>
    public sealed partial class MainControlProcessorEngine : IMainControlProcessor
    {
        #region プロセス

        /// <summary>
        /// 操作ログを保存します。
        /// </summary>
        /// <param name="op_id">操作ID</param>
        /// <param name="stack_id">スタックID</param>
        /// <param name="speaker_id">スピーカID</param>
        /// <param name="opt1">オプション１</param>
        /// <param name="opt2">オプション２</param>
        /// <param name="opt3">オプション３</param>
        /// <param name="saveLog">ログファイルに保存する場合に true を指定する</param>
        internal void LogOperation(
            ushort op_id, ushort stack_id, ushort speaker_id,
            ushort opt1, ushort opt2, ushort opt3, bool saveLog = true
        )
        {

            //ログデータ保存
            MainControlProcessor.GetInstance().LogProcessorInterface.AddLog(
                this._security.CurrentUserMode, op_id, stack_id, speaker_id,
                opt1, opt2, opt3
            );

            // AddLog runs on every call. Only when saveLog is true is a LogExporting transaction
            // also created and the export started.
            if (saveLog == true)
            {
                //操作ログ情報を作成
                lock (this._lockTransaction)
                {
                    // The transaction is built and given its request ID inside _lockTransaction,
                    // the same lock the completion callbacks take, so they cannot find it
                    // half-prepared.
                    TransactionInformation transaction = this._transactionManager.CreateNewTransactionInformation();
                    transaction.TransactionType = (uint)TransactionTypeENUM.LogExporting;

                    uint request_id = this._transactionManager.GetRequestId();
                    transaction.AddRequestId(request_id);
                    // IsPrepareComplete is set only after AddRequestId, so the transaction is
                    // marked prepared once all its request IDs are registered.
                    transaction.IsPrepareComplete = true;

                    //ログ保存実行
                    Func<uint, int> process = this._projectProcessor.ExportOpeartionLog;
                    // BeginInvoke queues ExportOpeartionLog asynchronously and returns at once.
                    // Neither its int result nor the IAsyncResult is kept here.
                    process.BeginInvoke(request_id, null, null);
                }
            }
            return;
        }

        /// <summary>
        /// シミュレーション機能に渡すパラメータを作成する
        /// </summary>
        /// <param name="stack">スタック情報</param>
        /// <param name="steeringInfo">操舵情報</param>
        /// <returns></returns>
        private MELDARIA.ALControlLib.SteeringProcessorSection.SimulationInterfaceParameter
            CreateSimulationInterfaceParameter(
                MELDARIA.ALControlLib.ProjectParameterSection.StackInformation stack,
                MELDARIA.ALControlLib.ProjectParameterSection.SteeringSimulationInformation steeringInfo)
        {
            MELDARIA.ALControlLib.SteeringProcessorSection.SimulationInterfaceParameter parameter =
                new MELDARIA.ALControlLib.SteeringProcessorSection.SimulationInterfaceParameter();

            // Values come from two places: the ID, speaker count and current simulation work
            // parameter of stack, and the environment, multi-steering flag and beams of
            // steeringInfo.
            parameter.StackID = stack._id;
            parameter.SpeakerNum = stack._speakerCnt;
            parameter.Frequency = stack.SteeringSimulationManager.WorkParameter.Frequency;
            parameter.IsEnableCD = stack.SteeringSimulationManager.WorkParameter.IsEnableCD;

            parameter.Space = steeringInfo.EnvInformation.Space;
            parameter.Stack = steeringInfo.EnvInformation.Stack;
            parameter.IsMultiSteering = steeringInfo.IsMultiSteering;

            // BeamSteeringInfo must hold at least two entries; index 0 fills Beam1 and index 1
            // fills Beam2.
            parameter.Beam1._angle = steeringInfo.BeamSteeringInfo[0]._angle;
            parameter.Beam1._band = steeringInfo.BeamSteeringInfo[0]._band;
            parameter.Beam1._vd = steeringInfo.BeamSteeringInfo[0]._validDistance;
            parameter.Beam1._use = steeringInfo.BeamSteeringInfo[0]._use;

            parameter.Beam2._angle = steeringInfo.BeamSteeringInfo[1]._angle;
            parameter.Beam2._band = steeringInfo.BeamSteeringInfo[1]._band;
            parameter.Beam2._vd = steeringInfo.BeamSteeringInfo[1]._validDistance;
            parameter.Beam2._use = steeringInfo.BeamSteeringInfo[1]._use;

            return parameter;
        }

        #endregion

        #region コールバック(共通)

        /// <summary>
        /// ProjectProcessorCompleteCallback
        /// </summary>
        /// <param name="result">実行結果</param>
        /// <param name="request_id">リクエストID</param>
        /// <param name="ctrl_type">送信時の機能</param>
        private void ProjectCompleteCallback(int result, uint request_id, int ctrl_type)
        {
            //パワーオン処理
            if (ctrl_type == (int)MainControlProcessor.ControlCode.ImportProject)
            {
                //認証データを初期化
                this.SecurityProcessor.SetDefault();

                //パワーオン起動のプリセットを取得
                ushort pom = 0x00;
                // The power-on preset is chosen here. A configured Pom other than 0x00 and 0xff is
                // used as is; otherwise the current preset number is kept. Example: Pom 0x03 loads
                // preset 3, while Pom 0x00 or 0xff falls back to GetCurrentPresetNumber().
                ProjectParameter param = this.GetCurrentProjectParameter();
                if (param.StaticParameterManager.PowerOnMemoryConfigure.Pom != 0xff
                    && param.StaticParameterManager.PowerOnMemoryConfigure.Pom != 0x00)
                {
                    //パワーオンメモリを使用予定
                    pom = param.StaticParameterManager.PowerOnMemoryConfigure.Pom;
                }
                else
                {
                    //前回のプリセットを使用
                    pom = this.GetCurrentPresetNumber();
                }

                //プロジェクト情報をバインドベースへコピー
                WpfLib.Common.WpfUtility.Invoke(
                    () =>
                    {
                        // The project is copied into the entity manager on the WPF dispatcher at
                        // Normal priority. This copy happens before the power-on preset is loaded
                        // and the load is logged.
                        this._entityManager.Import(
                            this._projectProcessor.ProjectParameterInterface.Parameter);
                    }, DispatcherPriority.Normal, null
                );

                //パワーオンプリセット呼出し
                this.LoadPresetData(pom);

                //操作ログ
                this.LogOperation(
                    (ushort)Enums.LogOperationTypeENUM.LoadProject,
                    (ushort)0x00, (ushort)0x00, 0x00, 0x00, 0x00);
            }

            // The ImportProject work above runs before the transaction lookup, so it happens even
            // when no transaction matches the request ID.
            lock (this._lockTransaction)
            {
                //トランザクションIDを検索
                TransactionInformation transaction =
                    this._transactionManager.FindTransactionByRequest(request_id);
                // An unknown or already removed request ID is ignored without notifying anyone.
                if (transaction == null)
                {
                    return;
                }

                //リクエストIDを削除し、まだあればリターン
                transaction.RemoveRequestId(request_id);
                // While IsTransactionComplete is false, this reply is not the last one and
                // finalization waits for the remaining request IDs.
                if (transaction.IsTransactionComplete == false)
                {
                    return;
                }

                //Finalize処理
                //---------------------------------------
                // PowerOn/Reloadの場合、処理結果を呼出す
                if (ctrl_type == (int)MainControlProcessor.ControlCode.ImportProject
                    || ctrl_type == (int)MainControlProcessor.ControlCode.ExportProject)
                {
                    // Only import and export notify the caller: result 0 maps to Success and any
                    // other value to -1. Other project transaction types, such as LogExporting,
                    // are removed without a notification.
                    int cResult
                        = (result == 0) ? (int)MELDARIA.ALControlLib.Interface.ALControlLibIF.TransactionResultENUM.Success : -1;
                    if (this.TransactionComplete != null)
                    {
                        //処理結果を通知する
                        this.TransactionComplete(
                            transaction.TransactionID, transaction.TransactionType, cResult);
                    }
                }

                //トランザクションを削除
                this._transactionManager.RemoveTransactionInformation(
                    transaction.TransactionID);
                transaction = null;
            }

            return;
        }

        /// <summary>
        /// ControlCompleteCallback
        /// </summary>
        /// <param name="result">実行結果</param>
        /// <param name="request_id">リクエストID</param>
        /// <param name="device_id">コマンドのコマンドID</param>
        /// <param name="length">受信したバッファサイズ</param>
        /// <param name="receive_data">受信したバッファ</param>
        private void ControlCompleteCallback(
            int result, uint request_id, ushort device_id, int length, byte[] receive_data)
        {
            // All bookkeeping for a control reply, including the handlers called below, runs under
            // _lockTransaction, so replies for the same transaction are processed one at a time.
            lock (this._lockTransaction)
            {
                //トランザクションIDを検索
                TransactionInformation transaction =
                    this._transactionManager.FindTransactionByRequest(request_id);
                if (transaction == null)
                {
                    return;
                }

                transaction.RemoveRequestId(request_id);
                // A nonzero result flags the whole transaction as failed. Some types
                // (CheckSpeaker, FwUploading and IPChanging in its changing phase) still pass the
                // failed reply to their handler.
                bool isSuccess = (result == 0);
                if (!isSuccess)
                {
                    transaction.IsTransactionError = true;
                }

                //送信結果判定・登録処理
                int ret = 0;
                // Types without a case here, such as UdpFindSpeaker, Offline, Online,
                // RealTimeCommunicating and ControlLed, do no per-reply work and leave ret at 0.
                switch (transaction.TransactionType)
                {
                    // For an IP change, any reply while changes are being sent, or a successful
                    // reply during scanning, drives the next step of the IP-change state machine.
                    case (uint)TransactionTypeENUM.IPChanging: //IP変更処理 
                        if (isSuccess || this._ipTransactionManager.TransactionStatus == (ushort)IpChangingTransactionManager.TransactionStatusENUM.IPChanging)
                        {
                            ret = this.OnIpChangingComplete(transaction);
                        }
                        break;

                    case (uint)TransactionTypeENUM.CheckSpeaker:   //機器認識
                        // Device-check and firmware-upload replies are handed on even when they
                        // failed, so the handler can report a check error for that device.
                        ret = this.OnCheckSpeakerComplete(
                            isSuccess, device_id, length, receive_data);
                        break;

                    case (uint)TransactionTypeENUM.FwUploading:       //FWアップロード後処理
                        ret = this.OnCheckFwUploadComplete(
                            isSuccess, device_id, length, receive_data);
                        break;

                    case (uint)TransactionTypeENUM.TcpFindSpeaker:    //機器リスト応答
                        if (isSuccess)
                        {
                            ret = this.OnFindSpeakerComplete(device_id, length, receive_data);
                        }
                        break;

                    case (uint)TransactionTypeENUM.UnitIdUpdating:  //機器ID更新
                        if (isSuccess)
                        {
                            // For unit-ID updates only the device ID is passed on; the reply
                            // payload is not read here.
                            ret = this.OnUnitIdUpdateComplete(device_id);
                        }
                        break;

                    case (uint)TransactionTypeENUM.SynchronizeChecking:      //同期状態取得
                        if (isSuccess)
                        {
                            ret = this.OnCheckSyncComplete(device_id, length, receive_data);
                        }
                        break;

                    case (uint)TransactionTypeENUM.Synchronization:   //個別ダウンロード
                    case (uint)TransactionTypeENUM.BulkDownloading:  //プロジェクトロード
                    case (uint)TransactionTypeENUM.BulkUploading: //同期更新
                        if (isSuccess)
                        {
                            ret = this.OnSyncComplete(device_id);
                        }
                        break;
                }

                // A negative result from a handler also counts as a transaction error; a positive
                // result means more replies are still awaited.
                if (ret < 0)
                {
                    transaction.IsTransactionError = true;
                }

                //完了待ち確認
                if (!transaction.IsTransactionComplete)
                {
                    return;
                }

                //Finalize処理
                //---------------------------------------
                switch (transaction.TransactionType)
                {
                    // UdpFindSpeaker and Offline finalize even after errors. The sync and download
                    // completions run only when no reply failed. RealTimeCommunicating and
                    // ControlLed have nothing to finalize.
                    case (uint)TransactionTypeENUM.UdpFindSpeaker:     //機器リスト検索完了
                        this.OnUdpFindSpeakerComplete();
                        break;

                    case (uint)TransactionTypeENUM.SynchronizeChecking:       //全機器同期状態取得完了
                        if (transaction.IsTransactionError == false)
                        {
                            this.OnCheckSyncAllComplete();
                        }
                        break;

                    case (uint)TransactionTypeENUM.Synchronization:  //同期更新完了
                    case (uint)TransactionTypeENUM.BulkUploading:   //ロード完了
                        if (transaction.IsTransactionError == false)
                        {
                            this.OnSyncAllComplete();
                        }
                        break;

                    case (uint)TransactionTypeENUM.BulkDownloading:   //プロジェクトロード完了
                        if (transaction.IsTransactionError == false)
                        {
                            this.OnBulkDownloadAllComplete();
                        }
                        break;

                    case (uint)TransactionTypeENUM.Offline:          //オフライン化更新
                        this.OnOffline();
                        break;

                    case (uint)TransactionTypeENUM.RealTimeCommunicating:             //ミュート状態一括更新
                        break;

                    case (uint)TransactionTypeENUM.ControlLed:        //VOLUME/EQ値状態一括更新
                        break;
                }

                //処理結果を通知する
                int cResult =
                    (transaction.TransactionType == (uint)TransactionTypeENUM.Online
                    || transaction.TransactionType == (uint)TransactionTypeENUM.Offline)
                    ? (int)MELDARIA.ALControlLib.Interface.ALControlLibIF.TransactionResultENUM.Success
                    // ↑リストアップで、タイムアウト、もしくは、少なくとも一台処理可能な機器があった場合は、成功
                    : (transaction.IsTransactionError == false)
                        ? (int)MELDARIA.ALControlLib.Interface.ALControlLibIF.TransactionResultENUM.Success
                        : -1;
                // Online and Offline always report Success, regardless of errors. Every other type
                // reports Success only when IsTransactionError stayed false, else -1. Example: a
                // Synchronization transaction in which one device replied with result 1 reports
                // -1.
                if (this.TransactionComplete != null)
                {
                    this.TransactionComplete(
                        transaction.TransactionID, transaction.TransactionType,
                        cResult);
                }

                //トランザクションを削除
                this._transactionManager.RemoveTransactionInformation(
                    transaction.TransactionID);
                // Once the transaction is removed, any later reply carrying one of its request IDs
                // finds no match and returns at the null check.
                transaction = null;
            }

            return;
        }

        /// <summary>
        /// 機器オフライン時のデバイスパイプ処理
        /// </summary>
        private void OnOffline()
        {
            // Any exception in these steps is caught and discarded, so the remaining steps are
            // skipped, yet the caller still reports the Offline transaction as Success.
            try
            {
                // The sessions, network status and unit list are reset before the IsOnline
                // notifications below are raised.
                MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.
                    ClearTcpSessions();

                MainControlProcessor.GetInstance().TcpNetworkProcessorInterface.NetworkStatus
                    = (int)Enums.TcpNetworkStatusENUM.OFFLINE;

                lock (this._lockSpeakerUnit)
                {
                    MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.
                        ClearSpeakerUnitList();
                }

                foreach (StackLinkEntity stackLink in this.GetStackLinkEntities())
                {
                    foreach (StackEntity stack in stackLink.StackEntities)
                    {
                        // Each stack and speaker raises its own deferred IsOnline notification.
                        // The lambdas capture the foreach variable, which since C# 5 is a fresh
                        // variable on each iteration.
                        stack.BeginRaisePropertyChanged(() => stack.IsOnline);

                        foreach (SpeakerEntity speaker in stack.SpeakerEntities)
                        {
                            speaker.BeginRaisePropertyChanged(() => speaker.IsOnline);
                        }
                    }
                }

                this.RaiseStatusChanged();
            }
            catch
            {
                // no-op
            }

            return;
        }

        /// <summary>
        /// Reconnectコールバック
        /// </summary>
        /// <param name="device_id">呼出したデバイスID</param>
        /// <param name="length">受信したバッファサイズ</param>
        /// <param name="receive_data">受信したバッファ</param>
        private void ReconnectCallback(
            ushort device_id, int length, byte[] receive_data)
        {
            // The sync-state reply is parsed first. Any nonzero result throws ApplicationException
            // before either transaction is started.
            int ret = this.OnCheckSyncComplete(device_id, length, receive_data);
            if (ret != 0)
            {
                throw new ApplicationException("Reconnect CheckSync Error!");
            }

            // The unit's overall sync status is forced to mismatch before the automatic sync
            // transaction is built for it.
            SpeakerUnitInformation unit
                = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(
                    device_id);
            unit.SyncStatus.CurrentStatus.IsMismatch = true;

            // Two separate transactions are started, each under its own lock: first a
            // SynchronizationAuto sync, then a RealTimeCommunicating batch of mute and LED
            // commands.
            lock (this._lockTransaction)
            {
                //トランザクション情報準備
                TransactionInformation transaction = this._transactionManager.
                    CreateNewTransactionInformation();

                transaction.TransactionType = (uint)
                    TransactionTypeENUM.SynchronizationAuto;

                //開始処理実行
                this.TransactionStart(
                    transaction.TransactionID, transaction.TransactionType);

                //進捗状況
                unit.SyncStatus.ProgressCurrent = 1;

                // => 設定、ミュート(０～３)、サーバーソング、LED、電波強度
                //    をバルクで同期する為、PresetStatus と設定 と NetworkInfo
                unit.SyncStatus.ProgressTotal =
                    (uint)unit.SyncStatus.PresetStatus.Where(item => item.IsMismatch).Count();

                //設定
                if (unit.SyncStatus.SystemStatus.IsMismatch)
                {
                    // ProgressTotal counts the mismatched preset entries plus one each for a
                    // mismatched system status and static status. Example: two mismatched presets
                    // and a mismatched system status give 3, with ProgressCurrent starting at 1.
                    unit.SyncStatus.ProgressTotal += 1;
                }
                //ミュート
                if (unit.SyncStatus.StaticStatus.IsMismatch)
                {
                    unit.SyncStatus.ProgressTotal += 1;
                }

                //スタンバイ同期送信
                uint request_id = this._transactionManager.GetRequestId();
                transaction.AddRequestId(request_id);
                // The sync is sent PC_to_UNIT to the unit's own device ID. The transaction is
                // marked prepared only after this request ID is registered and the call is queued.
                this.ExecSyncHandler.BeginInvoke(
                    request_id, unit.SpeakerDeviceId, (byte)SpeakerControlProcessorSection.SpeakerControlProcessor.SyncWayENUM.PC_to_UNIT,
                    null, null);

                transaction.IsPrepareComplete = true;
            } //lock

            //Pagingコントロール
            lock (this._lockTransaction)
            {
                //トランザクション情報準備
                TransactionInformation transaction =
                    this._transactionManager.CreateNewTransactionInformation();

                transaction.TransactionType =
                    (uint)TransactionTypeENUM.RealTimeCommunicating;

                //開始処理実行
                this.TransactionStart(
                    transaction.TransactionID, transaction.TransactionType);

                //ミュート情報送信開始
                uint request_id;

                // Each mute command gets a fresh request ID added to the transaction before its
                // BeginInvoke. The transaction is marked prepared only after all commands are
                // queued.
                ControlSpeakerParamTAG parameter = new ControlSpeakerParamTAG();
                //ｽﾋﾟｰｶ現在ｽﾃｰﾀｽ#1(手動ﾐｭｰﾄ状態ｾｯﾄ)、1=ﾐｭｰﾄON
                request_id = this._transactionManager.GetRequestId();
                transaction.AddRequestId(request_id);
                // attr1 carries the unit's stored mute-all state. The stack and speaker mute
                // commands below likewise send MuteStackStatus and MuteSpeakerStatus.
                parameter.attr1 = unit.MuteStatus.MuteAllStatus;
                this.ControlSpeakerHandler.
                    BeginInvoke(
                        request_id,
                        unit.SpeakerDeviceId,
                        ControlId.CONTROL_MUTE_ALL,
                        parameter, null, null);

                //ｽｸﾘｰﾝ7(ﾐｭｰﾄ)[念の為同期送信する。]
                request_id = this._transactionManager.GetRequestId();
                transaction.AddRequestId(request_id);
                ControlSpeakerParamTAG parameterManual = new ControlSpeakerParamTAG();
                parameterManual.attr1 = unit.MuteStatus.MuteStackStatus;
                this.ControlSpeakerHandler.
                    BeginInvoke(
                        request_id,
                        unit.SpeakerDeviceId,
                        ControlId.CONTROL_MUTE_STACK,
                        parameterManual, null, null);

                //履歴制御ﾐｭｰﾄ#3[念の為同期送信する。]
                request_id = this._transactionManager.GetRequestId();
                transaction.AddRequestId(request_id);
                ControlSpeakerParamTAG parameterInterval = new ControlSpeakerParamTAG();
                parameterInterval.attr1 = unit.MuteStatus.MuteSpeakerStatus;
                this.ControlSpeakerHandler.
                    BeginInvoke(
                        request_id,
                        unit.SpeakerDeviceId,
                        ControlId.CONTROL_MUTE_SPEAKER,
                        parameterInterval, null, null);

                //ﾒｰﾄﾞ情報送信開始
                request_id = this._transactionManager.GetRequestId();
                transaction.AddRequestId(request_id);
                // The CONTROL_MUTE_UNIT command is sent with a parameter left at its defaults; no
                // unit state is copied into it.
                ControlSpeakerParamTAG parameterMode = new ControlSpeakerParamTAG();
                this.ControlSpeakerHandler.
                    BeginInvoke(
                        request_id,
                        unit.SpeakerDeviceId,
                        ControlId.CONTROL_MUTE_UNIT,
                        parameterMode, null, null);

                //LEDは同期送信
                ControlSpeakerParamTAG parameterLed = new ControlSpeakerParamTAG();
                parameterLed.attr1 = unit.LedStatus;
                this.ControlSpeakerHandler.
                    BeginInvoke(
                        request_id,
                        device_id,
                        ControlId.BLINK_LED,
                        parameterLed, null, null);

                transaction.IsPrepareComplete = true;
            } //lock

            return;
        }

        #endregion

        #region コールバック(UDP制御)

        /// <summary>
        /// IP変更トランザクション管理ロジック
        /// </summary>
        /// <param name="transaction">トランザクション情報(ない場合はnull)</param>
        /// <returns>成功ならば 0、失敗ならば 負の値</returns>
        private int OnIpChangingComplete(TransactionInformation transaction)
        {
            // A null transaction yields -1, which ControlCompleteCallback records as a transaction
            // error.
            if (transaction == null)
            {
                return -1;
            }

            int ret;
            // Dispatches on the phase held in _ipTransactionManager: IPChanging sends the queued
            // changes, Scanning finishes the job, and any other phase fails with -1.
            switch (this._ipTransactionManager.TransactionStatus)
            {
                case (ushort)IpChangingTransactionManager.TransactionStatusENUM.IPChanging:
                    ret = this.OnIpChangingComplete_Changing(transaction);
                    break;

                case (ushort)IpChangingTransactionManager.TransactionStatusENUM.Scanning:
                    ret = this.OnIpChangingComplete_Scanning();
                    break;

                default:
                    ret = -1;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// IP変更トランザクション管理ロジック
        /// </summary>
        /// <param name="transaction">トランザクション情報</param>
        /// <returns>成功ならば 0、次の変更を送信中ならば 1、失敗ならば 負の値</returns>
        private int OnIpChangingComplete_Changing(TransactionInformation transaction)
        {
            //キューの残りがあれば送信実行
            if (this._ipTransactionManager.IsEmpty == false)
            {
                // While changes remain queued, one is popped and sent with its own stored request
                // ID, and 1 keeps the transaction open. Each following reply pops the next change,
                // so changes go out one at a time.
                IpChangingTransactionInformation ipTransaction =
                    this._ipTransactionManager.PopTransaction();

                //IP変更実行
                Func<uint, IPAddress, ushort, int> changeIp =
                    MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.ChangeIP;
                changeIp.BeginInvoke(
                    ipTransaction.RequestId,
                    MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.LocalIpAddress,
                    ipTransaction.DeviceId,
                    null,
                    null);
                return 1; //完了待ち継続
            }

            // With the queue empty, a scan request ID is added and ChangeIpScanning is queued for
            // all TransactionDevices. The caller already holds _lockTransaction, and C# lock may
            // be re-entered on the same thread.
            uint request_id;
            lock (this._lockTransaction)
            {
                request_id = this._transactionManager.GetRequestId();
                transaction.AddRequestId(request_id);

                //送信終了
                transaction.IsPrepareComplete = true;

                //IPアドレス変更完了後の機器認識処理
                Func<uint, IPAddress, List<ushort>, int> changeIpScanning =
                    MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.ChangeIpScanning;
                changeIpScanning.BeginInvoke(
                    request_id, MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.LocalIpAddress,
                    this._ipTransactionManager.TransactionDevices, null, null);
            } //lock

            //IP変更独自トランザクションのステータス変更
            this._ipTransactionManager.TransactionStatus = (ushort)IpChangingTransactionManager.TransactionStatusENUM.Scanning;

            // The phase is now Scanning, so the next successful reply for this transaction is
            // routed to OnIpChangingComplete_Scanning.
            return 0;
        }

        /// <summary>
        /// IP変更トランザクション管理ロジック
        /// </summary>
        /// <returns>成功ならば 0、失敗ならば 負の値</returns>
        private int OnIpChangingComplete_Scanning()
        {
            // If changes are still queued while scanning, -1 is returned, which the caller records
            // as a transaction error.
            if (this._ipTransactionManager.IsEmpty == false)
            {
                return -1; //完了待ち継続
            }

            //編集フラグをクリアする。
            lock (this._lockSpeakerUnit)
            {
                // With the queue empty, the good and bad IP lists on the project entity are
                // rebuilt. Every unit's LAN-settings IsEdit flag is cleared, all under
                // _lockSpeakerUnit.
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.MakeUnitIpList(
                    this._entityManager.ProjectEntityInstance._goodIps,
                    this._entityManager.ProjectEntityInstance._badIps);

                IEnumerable<SpeakerUnitInformation> units
                    = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.GetAllSpeakerUnitList();
                foreach (SpeakerUnitInformation unit in units)
                {
                    unit.UpdateLanInfo.IsEdit = false;
                }
            }

            return 0;
        }

        /// <summary>
        /// 機器認識完了処理
        /// </summary>
        /// <param name="isSuccess">結果</param>
        /// <param name="device_id">deviceid</param>
        /// <param name="length">受信したバッファサイズ</param>
        /// <param name="receive_data">受信したバッファ</param>
        /// <returns>成功ならば 0、失敗ならば 負の値</returns>
        private int OnCheckSpeakerComplete(
            bool isSuccess, ushort device_id, int length, byte[] receive_data)
        {
            // Device-check replies are handled entirely by UpdateUnitCheckInfomation.
            return this.UpdateUnitCheckInfomation(isSuccess, device_id, length, receive_data);
        }

        /// <summary>
        /// 機器認識完了処理
        /// </summary>
        /// <param name="isSuccess">結果</param>
        /// <param name="device_id">deviceid</param>
        /// <param name="length">受信したバッファサイズ</param>
        /// <param name="receive_data">受信したバッファ</param>
        /// <returns>成功ならば 0、失敗ならば 負の値</returns>
        private int OnCheckFwUploadComplete(
            bool isSuccess, ushort device_id, int length, byte[] receive_data)
        {
            // Firmware-upload replies take the same path, so the reply after an upload refreshes
            // unit information exactly as a device check does.
            return this.UpdateUnitCheckInfomation(isSuccess, device_id, length, receive_data);
        }

        /// <summary>
        /// 機器認識完了処理
        /// </summary>
        /// <param name="isSuccess">結果</param>
        /// <param name="device_id">deviceid</param>
        /// <param name="length">受信したバッファサイズ</param>
        /// <param name="receive_data">受信したバッファ</param>
        /// <returns>成功ならば 0、失敗ならば 負の値</returns>
        private int UpdateUnitCheckInfomation(
            bool isSuccess, ushort device_id, int length, byte[] receive_data)
        {
            // 吸い出し失敗か、機器からの応答が失敗の場合、
            // 実機器UNITはそのままにしておき、スコープUNITの情報をリセットする
            int ret = -1;
            // ret starts at -1, so a failed reply skips parsing and is reported as a check error;
            // a reply that fails to parse is reported the same way.
            if (isSuccess)
            {
                ret = this.RegistUnitInfomation(device_id, length, receive_data);
            }

            if (ret != 0)
            {
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyCheckError(device_id);
            }

            // Whatever the outcome, the firmware and unit-ID good/bad lists are rebuilt. The
            // matching connection entity then raises UnitName, Status and VersionNo changes.
            lock (this._lockSpeakerUnit)
            {
                ProjectEntity projEntiy = this._entityManager.ProjectEntityInstance;
                SpeakerUnitInformation unit
                    = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(device_id);

                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.MakeUnitFirmwareList(
                    projEntiy._goodFirmwares, projEntiy._badFirmwares);
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.MakeUnitIdList(
                    projEntiy._goodUnitIds, projEntiy._badUnitIds);

                // Instanceを通知する
                ConnectionEntity commEntity =
                    projEntiy.CheckingConnectionList.SingleOrDefault(
                    entity => entity.ID == device_id
                );
                // SingleOrDefault above throws InvalidOperationException when two connection
                // entities share this ID. When none matches, no notifications are raised.
                if (commEntity != null)
                {
                    commEntity.BeginRaisePropertyChanged(() => commEntity.UnitName);
                    commEntity.BeginRaisePropertyChanged(() => commEntity.Status);
                    commEntity.BeginRaisePropertyChanged(() => commEntity.VersionNo);
                }
            }

            return ret;
        }

        /// <summary>
        /// 機器リスト検出完了処理
        /// </summary>
        /// <param name="device_id">リスト呼出したデバイスID</param>
        /// <param name="length">受信したバッファサイズ</param>
        /// <param name="receive_data">受信したバッファ</param>
        /// <returns>成功ならば 0、失敗ならば 負の値</returns>
        private int OnFindSpeakerComplete(ushort device_id, int length, byte[] receive_data)
        {
            // RegistUnitInfomation takes _lockSpeakerUnit again inside this lock, which is allowed
            // because the lock is reentrant on one thread.
            lock (this._lockSpeakerUnit)
            {
                int ret = this.RegistUnitInfomation(device_id, length, receive_data);
                if (ret == 0)
                {
                    ProjectEntity projEntity = this._entityManager.ProjectEntityInstance;

                    WpfLib.Common.WpfUtility.Invoke(
                        () =>
                        {
                            // AddBulkUnitList runs on the WPF dispatcher. When it returns false,
                            // the device's TCP session is cleared, the device is deleted, and the
                            // captured ret is set to -1.
                            bool isAdd = MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.AddBulkUnitList(
                                projEntity._bulkUnits, device_id);
                            if (!isAdd)
                            {
                                // 足りなかった場合は切断
                                MainControlProcessor.GetInstance().SpeakerControlProcessorInterface.ClearTcpSession(device_id);
                                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.DeleteDevice(device_id);
                                ret = -1;
                            }
                        }, DispatcherPriority.Normal, null
                    );
                }

                return ret;
            }
        }

        #endregion

        #region 共通メソッド
        
        /// <summary>
        /// 機器情報登録
        /// </summary>
        /// <param name="device_id">リスト呼出したデバイスID</param>
        /// <param name="length">受信したバッファサイズ</param>
        /// <param name="receive_data">受信したバッファ</param>
        /// <returns>成功ならば 0、失敗ならば 負の値</returns>
        private int RegistUnitInfomation(ushort device_id, int length, byte[] receive_data)
        {
            if (length <= 0 || receive_data == null)
            {
                return -1;
            }

            //マルチキャスト受信応答レスポンスは512バイト固定
            if (length != 512)
            {
                return -1;
            }

            // The 512-byte reply is read at fixed offsets. It holds port (2 bytes), unit ID (4),
            // firmware (2), six one-byte counts and indexes, and master and main IPv4 addresses (4
            // each), then five names of 98 bytes each. Since 2+4+2+6+4+4 = 22 and 22 + 5 × 98 =
            // 512, the last name ends exactly at the buffer end.
            ushort port;
            uint unit_id;
            ushort firmware;
            byte[] ipBuf = new byte[4];
            string name;
            MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerStackLinkStructInfo info =
                new MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerStackLinkStructInfo();

            XmlDocument xmlDoc = new XmlDocument();
            // The attribute serves only to unescape names: each name is assigned to InnerXml and
            // read back through Value, which turns entity references such as &amp; into plain
            // characters. Text that is not valid attribute content makes InnerXml throw
            // XmlException, which is not caught here.
            XmlAttribute xmlAttr = xmlDoc.CreateAttribute("dummy");

            //受信処理
            int offset = 0;
            // ポート番号。ネットワークオーダ
            int ret = Common.HostNetByteOrderProcessor.
                ConvertNetByteOrderBytes2Unsigned16Value(out port, receive_data, offset);
            // Each converter returns -1 on failure, and the parse then stops with -1 before
            // anything is registered.
            if (ret == -1)
            {
                return -1;
            }
            offset += 2;
            // ユニークID。ネットワークオーダ
            ret = Common.HostNetByteOrderProcessor.
                ConvertNetByteOrderBytes2Unsigned32Value(out unit_id, receive_data, offset);
            if (ret == -1)
            {
                return -1;
            }
            offset += 4;
            // ファームウェアのバージョン。ネットワークオーダ
            ret = Common.HostNetByteOrderProcessor.
                ConvertNetByteOrderBytes2Unsigned16Value(out firmware, receive_data, offset);
            if (ret == -1)
            {
                return -1;
            }
            offset += 2;
            //Stacklink数
            info.StacklinkCount = receive_data[offset++];
            //Stacklink INDEX
            info.StacklinkIndex = receive_data[offset++];
            //機器が属しているスタック数
            info.StackCount = receive_data[offset++];
            //スタックINDEX
            info.StackIndex = receive_data[offset++];
            //スタック内機器数
            info.SpeakerCount = receive_data[offset++];
            //スタック内の機器INDEX
            info.SpeakerIndex = receive_data[offset++];
            //MASTER機器IP情報
            Array.Copy(receive_data, offset, ipBuf, 0, ipBuf.Length);
            // An IPAddress built from a 4-byte array is an IPv4 address with the bytes in order;
            // ipBuf is reused for both the master and main addresses.
            info.MasterSpeakerIP = new IPAddress(ipBuf);
            offset += ipBuf.Length;
            //MAIN機器IP情報
            Array.Copy(receive_data, offset, ipBuf, 0, ipBuf.Length);
            info.MainSpeakerIP = new IPAddress(ipBuf);
            offset += ipBuf.Length;
            //MASTERスタック名称
            ret = Common.ConvertControlFormatProcessor.
                ConvertStringFormat2Value(out name, receive_data, offset);
            if (ret == -1)
            {
                return -1;
            }
            // The offset advances a fixed 98 bytes per name regardless of the decoded string's
            // length, so each name keeps its full slot.
            offset += 98;
            xmlAttr.InnerXml = name;
            info.MasterStackName = xmlAttr.Value;
            //MASTER機器名称
            ret = Common.ConvertControlFormatProcessor.
                ConvertStringFormat2Value(out name, receive_data, offset);
            if (ret == -1)
            {
                return -1;
            }
            offset += 98;
            xmlAttr.InnerXml = name;
            info.MasterSpeakerName = xmlAttr.Value;
            //ｽﾀｯｸ名称 ※MAINの機器が指示したスタック名称
            ret = Common.ConvertControlFormatProcessor.
                ConvertStringFormat2Value(out name, receive_data, offset);
            if (ret == -1)
            {
                return -1;
            }
            offset += 98;
            xmlAttr.InnerXml = name;
            info.StackName = xmlAttr.Value;
            //MAIN機器名称
            ret = Common.ConvertControlFormatProcessor.
                ConvertStringFormat2Value(out name, receive_data, offset);
            if (ret == -1)
            {
                return -1;
            }
            offset += 98;
            xmlAttr.InnerXml = name;
            info.MainSpeakerName = xmlAttr.Value;
            //ｽﾋﾟｰｶ名称 ※指示したスタック内での、当該機器の名称
            ret = Common.ConvertControlFormatProcessor.
                ConvertStringFormat2Value(out name, receive_data, offset);
            if (ret == -1)
            {
                return -1;
            }
            offset += 98;
            xmlAttr.InnerXml = name;
            info.SpeakerName = xmlAttr.Value;

            // The unit is registered only after every field has parsed, so a malformed reply
            // changes nothing. LinkSpeaker runs under the same _lockSpeakerUnit right after
            // NotifyCheckSpeaker.
            lock (this._lockSpeakerUnit)
            {
                //機器登録と機器チェック状態情報の生成
                MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.NotifyCheckSpeaker(
                    device_id, port, unit_id, firmware, info);

                //LAN設定作成用
                this.LinkSpeaker(device_id);
            }
            return 0;
        }

        #endregion
    }
}
