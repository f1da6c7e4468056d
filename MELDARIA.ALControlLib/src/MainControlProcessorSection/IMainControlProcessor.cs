using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.Interface;
using System.Collections.ObjectModel;
using System.Net;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.SpeakerControlProcessorSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    /// <summary>
    /// Handlers for engine notifications and transactions. Each start and completion is keyed by
    /// the same transaction_id and transaction_type, so the two can be paired.
    /// </summary>
    public delegate void EngineNotifyErrorHandler(int error);
    public delegate void EngineNotifyExecSyncHandler(ushort speaker_id);
    public delegate void EngineNotifyInvalidateHandler();
    public delegate void EngineNotifyNetworkStatusHandler(int status);
    public delegate void EngineNotifySteeringSimulationCompleteHandler(int result, ushort stack_id);
    public delegate void EngineTransactionCompleteHandler(uint transaction_id, uint transaction_type, int result);
    public delegate void EngineTransactionStartHandler(uint transaction_id, uint transaction_type);

    public delegate int ControlSpeakerTransactionHandler(uint requestId, ushort device_id, ushort ctrl_type, ControlSpeakerParamTAG attr);
    /// <summary>
    /// The direction is given as a byte, sync_way.
    /// </summary>
    public delegate int ExecSyncTransactionHandler(uint requestId, ushort device_id, byte sync_way);


}

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    /// <summary>
    /// Completion signature for project-level requests; request_id lets a caller match the result
    /// to the request that started it.
    /// </summary>
    public delegate void ProjectProcessorCompleteCallback(int result, uint request_id, int ctrl_type);
    /// <summary>
    /// Raw reply for integration tests: length gives how many bytes of param are valid.
    /// </summary>
    public delegate void IntegrationTestCallback(int result, ushort control_type, int length, byte[] param);

    /// <summary>
    /// Facade over the engine that the UI drives for projects, presets, stacks, unit setup, logs,
    /// security, steering and sync. Methods named Begin start work whose outcome arrives later
    /// through events or callbacks.
    /// </summary>
    public interface IMainControlProcessor
    {
        SecurityProcessor SecurityProcessor { get; }
		event EngineTransactionStartHandler				 TransactionStart;
		event EngineTransactionCompleteHandler			 TransactionComplete;
		event EngineNotifyInvalidateHandler				 NotifyInvalidate;

		/// <summary>
		/// A single handler slot set by method rather than an event, so setting it again replaces
		/// the earlier handler.
		/// </summary>
		void SetNotifySteeringSimulationCompleteHandler(EngineNotifySteeringSimulationCompleteHandler handler);

        /// <summary>
        /// エンジン生成
        /// </summary>
        /// <returns></returns>
        bool Prepare();

        /// <summary>
        /// Engineを終了
        /// </summary>
        void Terminate();

        /// <summary>
        /// プロジェクトを作成する
        /// </summary>
        /// <returns></returns>
        bool CreateProject();

        /// <summary>
        /// プロジェクトファイルを開く
        /// </summary>
        /// <param name="file_name">プロジェクト名と拡張子を含むファイル名</param>
        /// <returns></returns>
        bool BeginOpenProject(string file_name);

        /// <summary>
        /// プロジェクトファイルを保存する
        /// </summary>
        /// <returns></returns>
        bool BeginSaveProject();

        /// <summary>
        /// プロジェクトファイルに名前を付けて保存する
        /// </summary>
        /// <param name="file_name">プロジェクト名と拡張子を含むファイル名</param>
        /// <returns></returns>
        bool BeginSaveProjectAs(string file_name);

        /// <summary>
        /// The params array may be empty, giving a stack with no named speakers.
        /// </summary>
        void AddNewStack(string stack_name, params string[] speaker_name);

        /// <summary>
        /// スタックを削除する
        /// </summary>
        /// <param name="stack_id">喪失IDは指定不可</param>
        /// <returns></returns>
        bool RemoveStack(ushort stack_id);

        //スタックコピー
        void CopyStack(ushort stack_id, bool allFlg);

        //スタックペースト
        void PasteStack(ushort stack_id, bool allFlg);

        //スピーカコピー
        void CopySpeaker(ushort speaker_id);

        //スピーカペースト
        void PasteSpeaker(ushort speaker_id);

        //スタック複製
        bool CloneStack(ushort stack_id, string stack_name);

        /// <summary>
        /// Gives a proposed name for a clone of the stack; pass it or a user edit to CloneStack.
        /// </summary>
        string GetCloneStackName(ushort stack_id);

        //新規スタック名取得
        string GetNewStackName();

        /// <summary>
        /// スタック名を変更する
        /// </summary>
        /// <param name="stack_id">喪失IDは指定不可</param>
        /// <param name="name"></param>
        void SetStackName(ushort stack_id, string name);

        /// <summary>
        /// スタック名の重複を検査する
        /// </summary>
        /// <param name="name">トリムすること!! 空文字はfalseを返却</param>
        /// <returns>true:存在する false:存在しない</returns>
        bool IsExistStackName(string name);

        /// <summary>
        /// スタック名の重複を検査する
        /// </summary>
        /// <param name="name">トリムすること!! 空文字はfalseを返却</param>
        /// <param name="ignore_id">除外するスタックIDを指定する</param>
        /// <returns>true:存在する false:存在しない</returns>
        bool IsExistStackName(string name, ushort ignore_id);

        /// <summary>
        /// スピーカ名を変更する
        /// </summary>
        /// <param name="speaker_id"></param>
        /// <param name="name"></param>
        void SetSpeakerName(ushort speaker_id, string name);


        /// <summary>
        /// スタックがペースト可能かを返す
        /// </summary>
        /// <param name="stack_id"></param>
        /// <param name="allFlg"></param>
        /// <returns></returns>
        bool CanPasteStack(ushort stack_id, bool allFlg);

        /// <summary>
        /// スピーカがペースト可能かを返す
        /// </summary>
        /// <param name="speaker_id"></param>
        /// <param name="is_paste_speaker"></param>
        /// <returns></returns>
        bool CanPasteSpeaker(ushort speaker_id, bool is_paste_speaker = true);

        /// <summary>
        /// 現在指定されているプリセット番号を取得する
        /// </summary>
        /// <returns></returns>
        ushort GetCurrentPresetNumber();

        /// <summary>
        /// プリセットを読み込む
        /// </summary>
        /// <param name="preset_number"></param>
        /// <returns></returns>
        bool LoadPreset(ushort preset_number);

        /// <summary>
        /// プリセットを保存する
        /// </summary>
        /// <param name="preset_number"></param>
        /// <returns></returns>
        bool SavePreset(ushort preset_number);

        /// <summary>
        /// プリセットを破棄する
        /// </summary>
        /// <returns></returns>
        bool TrashPreset();

        /// <summary>
        /// パワーオン時のプリセット番号を保存する
        /// </summary>
        /// <param name="presetNumber"></param>
        /// <returns></returns>
        bool SetPowerOnPresetNumber(int presetNumber);

        /// <summary>
        /// パワーオン時のプリセットを返す
        /// </summary>
        /// <returns></returns>
        int GetPowerOnPresetNumber();

        #region GetEntity
        /// <summary>
        /// プロトコルのとり決め上、
        /// セキュリティの値は一つのコマンドで送らねばならない。
        /// しかし編集時は個別のフラグが必要である。
        /// それを返す
        /// </summary>
        /// <returns></returns>
        SecurityEntity GetSecurityEntity();

        /// <summary>
        /// スタックリンクのリストを返す
        /// </summary>
        /// <returns></returns>
        ReadOnlyObservableCollection<StackLinkEntity> GetStackLinkEntities();

        /// <summary>
        /// スタックのリストを返す
        /// </summary>
        /// <param name="stackLinkNumber"></param>
        /// <returns></returns>
        ReadOnlyObservableCollection<StackEntity> GetStackEntities(int stackLinkNumber);

        /// <summary>
        /// スピーカのリストを返す
        /// </summary>
        /// <param name="stack"></param>
        /// <returns></returns>
        ReadOnlyCollection<SpeakerEntity> GetSpeakerEntities(StackEntity stack);

        /// <summary>
        /// 指定されたスタック指定を取得する
        /// </summary>
        /// <param name="stackId"></param>
        /// <returns></returns>
        StackEntity GetStack(ushort stackId);

        /// <summary>
        /// 指定されたスピーカ指定を取得する
        /// </summary>
        /// <param name="speakerId"></param>
        /// <returns></returns>
        SpeakerEntity GetSpeaker(ushort speakerId);

        /// <summary>
        /// プリセットのリストを返す
        /// </summary>
        /// <returns></returns>
        ReadOnlyCollection<PresetEntity> GetPresets();

        /// <summary>
        /// グループのリストを返す
        /// </summary>
        /// <returns></returns>
        ReadOnlyCollection<GroupingEntity> GetGroupingEntities();

        /// <summary>
        /// アプリケーション指定を返す
        /// </summary>
        /// <returns></returns>
        ApplicationEntity GetApplicationEntity();

		/// <summary>
		/// プロジェクト情報を返す
		/// </summary>
		/// <param></param>
		/// <returns></returns>
		ProjectEntity GetProjectEntity();

        /// <summary>
        /// 重複する名称の数を返す
        /// </summary>
        /// <param name="names"></param>
        /// <returns></returns>
        int CheckDuplicateName(params string[] names);

        /// <summary>
        /// プリセット配列から指定プリセット番号の名前を更新する
        /// </summary>
        /// <param name="presetNumber"></param>
        /// <param name="name"></param>
        void SetPresetName(ushort presetNumber, string name);

        #endregion

        #region 制御

        /// <summary>
        /// エンティティで制御を飛ばす
		/// （分配を合わせて行うやり方）
		/// 
		/// 使うの厳禁
		/// ・EQ、CompRd変更時（⇒RequstBySpeakerを呼ぶこと）
		/// ・LED点滅中時（⇒BeginBlinkLedを呼ぶこと）
		/// ・Unitからの電位通知受信時（⇒BeginRequestImpedimentLogを呼ぶこと）
		/// ・ミュート（⇒RequestMuteAll, RequestMuteStack, RequestMuteSpeaker, RequestMuteSpeakerUnit）
		/// ・InputSelector変更時（⇒RequestMixerMatrixを呼ぶこと）
		/// ・AdvancedMode変更時（⇒RequestMixerMatrixを呼ぶこと）
		/// ・SteeringSimulation変更時（⇒RequestBySteeringSimulationを呼ぶこと？）
		/// ・Unitからの周辺機器状態通知受信時（⇒RequestByPeripheralUnitStatusを呼ぶこと？）
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        bool RequestByControl(ControlEntityBase control);

		/// <summary>
		/// エンティティでMixerにのみ制御を飛ばす
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		bool RequestByMixerControl(ControlEntityBase control);

        /// <summary>
        /// エンティティで各ユニットに制御を飛ばす
        /// </summary>
        /// <param name="spk_entity"></param>
        /// <param name="group_index"></param>
        /// <returns></returns>
        bool RequestBySpeaker(SpeakerEntity spk_entity, int group_index, int value);

        /// <summary>
        /// エンティティでMixerに制御を飛ばす（セレクターなどの専用）
        /// </summary>
        /// <param name="control"></param>
        /// <param name="attribute1">inputNumber</param>
        /// <param name="attribute2">source</param>
        /// <returns></returns>
        bool RequestByMixerMatrix(ControlEntityBase control, int attribute1, int attribute2);

		/// <summary>
		/// サンプリングレートと有効CH変更
		/// </summary>
		void RequestByCobraNetConfigure();

		/// <summary>
		/// パワーオン時のプリセット番号変更
		/// </summary>
		void RequestByPowerOnMemory();

        /// <summary>
        /// バンドル名の変更
        /// </summary>
        /// <param name="member">変更を</param>
		/// <param name="index"></param>
        /// <param name="name">変更する値</param>
        /// <returns></returns>
        bool RequestByBundleName(CobraNetEntityMemberType member, CobraNetBundleType type, int index, string name);

        /// <summary>
        /// バンドルナンバーの変更
        /// </summary>
        /// <param name="member">変更を</param>
		/// <param name="index"></param>
        /// <param name="number">変更する値</param>
        /// <returns></returns>
        bool RequestByBundleNumber(CobraNetEntityMemberType member, CobraNetBundleType type, int index, int number);

        /// <summary>
        /// StackRxの切り分けの変更
        /// </summary>
        /// <param name="member">変更を</param>
		/// <param name="index"></param>
        /// <param name="isBundled">変更する値</param>
        /// <returns></returns>
		bool RequestByBundleStack(CobraNetEntityMemberType member, CobraNetBundleType type, int index, bool isBundled);
   
        /// <summary>
        /// input bundle を変更する
        /// </summary>
        /// <param name="stack"></param>
        /// <returns></returns>
		bool RequestByBundlePrimaryRx(StackEntity stack);


		/// <summary>
		/// Per-channel form of RequestByBundlePrimaryRx; ch picks the receive channel of the stack.
		/// </summary>
		bool RequestByBundleRx(StackEntity stack, int ch);

		/// <summary>
		/// Sends the stack's transmit bundle setting; pair with StartBundleTxEdit and
		/// EndBundleTxEdit.
		/// </summary>
		bool RequestByBundleTx(StackEntity stack);

        /// <summary>
        /// InputBundle切り替え
        /// </summary>
        /// <param name="index"></param>
        /// <param name="inputNumber"></param>
        /// <returns></returns>
        bool RequestByInputBundleNumber(int index, int inputNumber);

		/// <summary>
		/// Switches the CobraNet input routing for one input channel.
		/// </summary>
		bool RequestByCobraNetInput(int inputChannel);

		//プロジェクトパラメータ送信
		bool RequestByProject(StackEntity stack, int ch);

		//アプリケーション送信
		bool RequestByApplication(ApplicationEntityMemberType type, int attribute1, int attribute2);

		/// <summary>
		/// The mute requests are the paths RequestByControl forbids for mute changes, one per
		/// scope: all, stack, speaker and single unit.
		/// </summary>
		bool RequestByMuteAll();

		bool RequestByMuteStack(StackEntity entity);

		bool RequestByMuteSpeaker(SpeakerEntity entity);

		bool RequestByMuteUnit(SpeakerEntity entity);

		/// <summary>
		/// Input selector and advanced mode changes go through these, not RequestByControl, as its
		/// summary requires.
		/// </summary>
		bool RequestByInputSelectorChannel(StackEntity entity);

		bool RequestByAdvancedMode(StackEntity entity, bool is_advanced);

		bool RequestByCobraInputSelector(StackEntity stack, int ch);

		bool RequestByCobraOutputSelector(StackEntity stack);

		/// <summary>
		/// Drives the LED of one speaker from its entity; LED blinking itself goes through
		/// BeginBlinkLed.
		/// </summary>
		bool RequestByLED(SpeakerEntity speaker);

        #endregion

        #region IsMethod

        /// <summary>
        /// オンラインかどうか
        /// </summary>
        /// <returns>true:Online false:Offline</returns>
        bool GetIsOnline();

        /// <summary>
        /// オンライン中にまだ１つでも未接続ユニットが存在しているか
        /// </summary>
        /// <returns></returns>
		bool GetIsConnected();

        /// <summary>
        /// オンライン/オフラインを変更する
        /// </summary>
        /// <param name="isOnline"></param>
        void SetIsOnline(bool isOnline);

        #endregion

        #region 認証

        /// <summary>
        /// ユーザレベル取得
        /// </summary>
        /// <returns></returns>
        UserLevelType GetCurrentUserLevel();

        /// <summary>
        /// 遷移
        /// </summary>
        /// <param name="password"></param>
        /// <returns>true:成功 false:失敗</returns>
        bool ChangeUser(string password);

        /// <summary>
        /// 強制ログアウト
        /// </summary>
        /// <returns></returns>
        bool LogoutAdministrator();

        /// <summary>
        /// 管理者パスワードを再設定する
        /// </summary>
        /// <param name="password"></param>
        void SetAuthorityPassword(string password);

        #endregion

        #region システム設定ゲッター、セッター
        /// <summary>
        /// サンプルレートを返す
        /// </summary>
        /// <returns></returns>
		CobraNetLatencyKind GetCobraNetLatency();

        /// <summary>
        /// サンプルレートをセット
        /// </summary>
        /// <param name="latency"></param>
        void SetCobraNetLatency(CobraNetLatencyKind latency);

		/// <summary>
		/// The name is spelled Cobar here while the setter says Cobra; callers must use each
		/// spelling as it stands.
		/// </summary>
		CobraNetBitLengthKind GetCobraNetBitLength();

		void SetCobraNetBitLength(CobraNetBitLengthKind bitLength);

        /// <summary>
        /// バンドル番号のエンティティを返す(8:RX 8:TX)
        /// </summary>
        /// <returns></returns>
        byte[] GetCobraNetPriority();

        /// <summary>
        /// バンドル番号のエンティティをセットする(8:RX 8:TX)
        /// </summary>
        /// <param name="priority"></param>
        void SetCobraNetPriority(byte[] priority);

        #endregion

        #region セキュリティ

        /// <summary>
        /// セキュリティ設定を開始する
        /// </summary>
        /// <returns></returns>
        SecurityEntity StartSecurityEdit();

        /// <summary>
        /// セキュリティ編集を終了する
        /// </summary>
        /// <param name="isOk"></param>
        /// <param name="isEditSystem">システムのフラグ</param>
        /// <param name="isEditFilter">フィルターのフラグ</param>
        /// <returns></returns>
        bool EndSecurityEdit(bool isOk, bool isEditSystem, bool isEditFilter);

        /// <summary>
        /// Start and End filter edits come in pairs: End with false discards the edit, with true
        /// commits it.
        /// </summary>
        ReadOnlyCollection<LogFilterEntity> StartOperationLogFilterEdit();

        /// <summary>
        /// Ok selects commit or discard of the filter edit begun by StartOperationLogFilterEdit.
        /// </summary>
        bool EndOperationLogFilterEdit(bool Ok);

        /// <summary>
        /// EDIT
        /// </summary>
        /// <returns></returns>
        ReadOnlyCollection<ImpedimentFilterEntity> StartImpedimentLogFilterEdit();

        /// <summary>
        /// Ends the session opened by StartImpedimentLogFilterEdit; false drops the changes.
        /// </summary>
        bool EndImpedimentLogFilterEdit(bool Ok);

		/// <summary>
		/// Returns the preset list for renaming; changes take effect only through
		/// EndPresetNameEdit(true).
		/// </summary>
		ReadOnlyCollection<PresetEntity> StartPresetNameEdit();

        /// <summary>
        /// isOk true keeps the preset names edited since StartPresetNameEdit, false discards them.
        /// </summary>
        bool EndPresetNameEdit(bool isOk);

        /// <summary>
        /// バンドルＲＸ編集を開始する
        /// </summary>
        /// <returns></returns>
        ReadOnlyCollection<CobraNetBundleEntity> StartBundleRxEdit();

        /// <summary>
        /// バンドルＲＸ編集を終了する
        /// </summary>
        /// <param name="isOk"></param>
        /// <returns></returns>
        bool EndBundleRxEdit(bool isOk);

        /// <summary>
        /// バンドルＴＸ編集を開始する
        /// </summary>
        /// <returns></returns>
		ReadOnlyCollection<CobraNetOutputEntity> StartBundleTxEdit();

        /// <summary>
        /// バンドルＴＸ編集を終了する
        /// </summary>
        /// <param name="isOk"></param>
        /// <returns></returns>
        bool EndBundleTxEdit(bool isOk);

        #endregion

        #region UnitIP設定
        /// <summary>
        /// IP setup runs between StartIpSetting and EndIpSetting; the list, blink, modify and send
        /// calls belong inside that window.
        /// </summary>
        void StartIpSetting();
        void EndIpSetting();
        /// <summary>
        /// pcIp selects the local interface used for the UDP search, so hosts with several adapters
        /// must pass the one facing the units.
        /// </summary>
        bool BeginGettingUnitIPList(IPAddress pcIp);
        void TerminateGettingUnitIPList();
        /// <summary>
        /// Units here are named by MAC, as they may not yet have a usable IP; ctrl defaults to
        /// switching the LED on.
        /// </summary>
        bool BeginUdpBlinkLed(IPAddress pcIp, ulong macAddress, ALControlLibIF.UdpControlId ctrl = ALControlLibIF.UdpControlId.LedOn);
        bool SendIpSetting();
        void DeleteUnit(ushort deviceId);
        /// <summary>
        /// Records new addressing for the unit with this MAC; SendIpSetting is what transmits it.
        /// </summary>
        void ModifyIpSetting(ulong macAddress, IPAddress ipAddress, IPAddress subnetMask, IPAddress gateway);
        /// <summary>
        /// Adds a unit directly by IP, for cases a broadcast search cannot reach.
        /// </summary>
        bool BeginAddUnit(IPAddress ipAddress);
        #endregion

        #region ファームウエア
        /// <summary>
        /// Connection and firmware work follows open, act, close; the Begin calls report their
        /// results later.
        /// </summary>
        bool BeginOpenConnection();
        bool BeginCloseConnection();
        bool BeginUpdateFirmware(ushort deviceId);
        bool BeginSendUnitIdSetting();
        /// <summary>
        /// Two overloads pick the unit either by IP or by speaker ID; both default to LED on.
        /// </summary>
        bool BeginBlinkLed(IPAddress ipAddress, ALControlLibIF.ControlLed ctrl = ALControlLibIF.ControlLed.On);
        bool BeginBlinkLed(ushort speakerID, ALControlLibIF.ControlLed ctrl = ALControlLibIF.ControlLed.On);
        /// <summary>
        /// Stores the unit ID locally; BeginSendUnitIdSetting transmits the stored IDs.
        /// </summary>
        void SetUnitId(ushort deviceID, UnitNameEntity unitIdEntity);
        void StartCheckingConnection();
        void EndCheckingConnection();
        #endregion

        #region 送受信UNIT状態確認
        /// <summary>
        /// Brackets the unit status communication screen; every Start needs a matching End.
        /// </summary>
        void StartCommunication();
        void EndCommunication();

        /// <summary>
        /// オンラインにする前に
        /// タイムスタンプ通信、
        /// スピーカーCPUモニター情報取得；
        /// 日時通信を開始するのに必須な処理を行う。
        /// BeginOnlineの中から呼ぶと
        /// 保存などの処理が失敗する
        /// </summary>
        void PrepareOnline();
        #endregion

        #region 送受信Bulk確認
        /// <summary>
        /// Bulk receive works like IP setup: search from pcIp, edit the list, then EndReceiveBulk,
        /// where accepted says whether to keep the result.
        /// </summary>
        bool BeginGettingReceiveBulkList(IPAddress pcIp);
        void TerminateGettingReceiveBulkList();
        void DeleteReceiveBulkUnit(ushort devieceId);
        void StartReceiveBulk();
        void EndReceiveBulk(bool accepted);
        /// <summary>
        /// masterIp names the unit that bulk transfers take as the source.
        /// </summary>
        void SetBulkMaster(IPAddress masterIp);
        bool BeginAddReceiveBulkUnit(IPAddress ipAddress);
        #endregion


        #region ログ
        /// <summary>
        /// Each log view is bracketed by Start and End; search, export and delete belong inside
        /// that bracket.
        /// </summary>
        void StartOperationLog();
        void EndOperationLog();
        bool SearchOperationLog(SearchLogFactor factor);
        void BeginExportOperationLog(string fileName);
        bool DeleteOperationLog();

        void StartImpedimentLog();
        void EndImpedimentLog();
        bool SearchImpedimentLog(SearchImpLogFactor factor);
        void BeginExportImpedimentLog(string fileName);
        bool DeleteImpedimentLog();

        #endregion

        #region グルーピング
        /// <summary>
        /// bOk true commits the grouping edit and false discards it.
        /// </summary>
        void StartGroupingEdit();
        void EndGroupingEdit(bool bOk);
        #endregion

        #region 計算範囲外配置有無判定

        /// <summary>
        /// サブスレッドで指定されたスタック内の全てのアレイを
        /// 計算範囲内に収めるためのステアリングパラメータを計算する。<br />
        /// 
        /// 上記処理が開始されたらtrue。<br />
        /// 上記処理開始時にエラーが起きたときはfalse。<br />
        /// 
        /// スレッドの計算が完了した時点で
        /// SteeringSimulationCompleteCallbackが呼ばれる。
        /// </summary>
        /// <param name="stack_id">計算範囲判定をするスタックのStackID</param>
        /// <returns>スレッド開始成否の真偽値</returns>
        bool BeginSteeringSimulation(ushort stack_id);

        /// <summary>
        /// SimulationInterfaceParameterの生成キャンセル
        /// </summary>
        void CancelSteeringSimulation(ushort stack_id);

        /// <summary>
        /// SimulationParameterのApply
        /// ApplyしたかのフラグをTrueにする
        /// </summary>
        bool ApplySteeringParameter(ushort stack_id);

        /// <summary>
        /// スピーカーボタン押下時、指向調整
        /// </summary>
        /// <param name="stack_id">StackのID</param>
        void AdjustBeamToAudience(ushort stack_id);
        #endregion

        #region チェック

        /// <summary>
        /// ３つのチェックを開始する
        /// </summary>
        /// <returns></returns>
        bool BeginCheckSpeaker();

        #endregion

        #region 同期

        /// <summary>
        /// 同期有無のチェックを開始する
        /// </summary>
        /// <returns></returns>
        bool BeginSynchronizeCheck();

        /// <summary>
        /// 同期を開始する
        /// </summary>
        /// <returns></returns>
        bool BeginSynchronize();

        #endregion

        #region BulkUpload・Download
        /// <summary>
        /// Upload
        /// </summary>
        bool BeginBulkUpload();

        /// <summary>
        /// Download
        /// </summary>
        bool BeginBulkDownload();

        #endregion

		/// <summary>
		/// True only once every unit has passed the connection checks.
		/// </summary>
		bool GetAllUnitCheckCleared();

        /// <summary>
        /// These queries read the results of the latest check or sync pass, so they are meaningful
        /// only after that pass has completed.
        /// </summary>
        bool CanSkipCheckConnection();
        bool GetIsNeedFwUpdate();
        bool GetIsNeedGuiUpdate();
        bool GetIsNeedIDSetting();
        bool GetIsNeedSync();
        bool GetHasSystemStructureMismatch(ushort deviceId);
        bool GetHasStaticFilterMismatch(ushort deviceId);
        bool GetHasFilterMismatch(ushort deviceId, ushort preset);
        bool GetHasMismatch();
        bool GetHasSystemConfigurationMismatch();
        bool GetReceiveSteeringInfo();


		/// <summary>
		/// Skips the connection check; call it only when CanSkipCheckConnection returns true.
		/// </summary>
		void SkipCheckConnection();

		/// <summary>
		/// Links detected units to project speakers; must run after detection and before the
		/// speaker information is built.
		/// </summary>
		bool LinkSpeaker();

		/// <summary>
		/// Builds speaker unit information; CheckSpeakerInformation then rates it.
		/// </summary>
		bool MakeSpeakerUnitInformation();

		ALControlLibIF.SpeakerInformationState CheckSpeakerInformation();

		bool MakeSystemStructure();

		/// <summary>
		/// Discards the steering result kept for the stack.
		/// </summary>
		void TrashSteering(ushort stackID);

    };

}
